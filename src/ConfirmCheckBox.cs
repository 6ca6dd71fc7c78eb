/*
 * Toggles a confirmation checkbox, recoloring its label and telling the linked retake or lesson
 * manager about each change: a tick removes one remaining alert and an untick adds one back.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConfirmCheckBox : MonoBehaviour {
	public GameObject Checked;
	public Text mainText;
	public RetakeManager _RetakeManager;
	public LessonManager _LessonManager;
	public bool IsChecked;

	[SerializeField] bool InRetakeConfirm;
	[SerializeField] bool InLessonConfirm;

	public void OnClick () {
		if(IsChecked) {
			Uncheck();

			// If both flags are set, only the retake manager is told.
			if(InRetakeConfirm) {
				_RetakeManager.ChangeRemainAlertNum(1);
			}
			else if(InLessonConfirm) {
				_LessonManager.ChangeRemainAlertNum(1);
			}
		}
		else {
			Checked.SetActive(true);
			IsChecked = true;
			mainText.color = new Color(1f, 40f / 255f, 160f / 255f, 1f);
			if(InRetakeConfirm) {
				_RetakeManager.ChangeRemainAlertNum(-1);
			}
			else if(InLessonConfirm) {
				_LessonManager.ChangeRemainAlertNum(-1);
			}
		}
		
		// SE.Play「tap_small_se」
		V2Load.V2ResourceManager.Instance.GetObject(
			"tap_small_se",
			(obj) => {
				AudioSystem.AudioManager.Instance.PlaySe(((AudioClip)obj));
			}
		);
	}

	/// <summary>
	/// Resets the box without telling any manager, so a caller that resets boxes this way must set
	/// the alert count itself.
	/// </summary>
	public void Uncheck() {
		Checked.SetActive(false);
		IsChecked = false;
		mainText.color = new Color(0f, 0f, 0f, 140f / 255f);
	}
}
