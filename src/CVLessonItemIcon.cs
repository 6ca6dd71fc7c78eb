/*
 * Forwards an icon click to the lesson manager with this icon's serialized ID and its Image
 * sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class CVLessonItemIcon : MonoBehaviour
{
	[SerializeField]
	private int iconID;

	public CVLessonManager _CVLessonManager;

	public void OnClick()
	{
		_CVLessonManager.ShowItemDetail(iconID, base.gameObject.GetComponent<Image>().sprite);
	}
}
