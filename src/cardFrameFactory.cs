/*
 * Turns on card frame and attribute objects chosen by 1-based rarity and attribute numbers, can
 * hide a frame's first child, and scales the card uniformly.
 */
using UnityEngine;
using UnityEngine.UI;
using fentaNor;
using UniRx;

public class cardFrameFactory : MonoBehaviour
{
	[SerializeField]
	private GameObject[] m_frame;

	[SerializeField]
	private GameObject[] m_attribute;

	public void CreateFrame(int rarity)
	{
		// Rarity 1 selects m_frame[0]; 0 or a value above the array length throws. Frames already
		// on stay on.
		int index = rarity - 1;
		m_frame[index].SetActive(value: true);
	}

	public void EraseDiamonds(int rarity)
	{
		int index = rarity - 1;
		// Hides only the first child of the selected frame, so that frame must have at least one
		// child.
		Transform child = m_frame[index].transform.GetChild(0);
		child.gameObject.SetActive(value: false);
	}

	public void CreateAttribute(int attribute)
	{
		int index = attribute - 1;
		m_attribute[index].SetActive(value: true);
	}

	public void SetScaleSize(float size)
	{
		// The Vector2 converts to a Vector3 with z set to 0, so the z scale becomes 0.
		base.gameObject.GetComponent<RectTransform>().localScale = new Vector2(size, size);
	}
}
