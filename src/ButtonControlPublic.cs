/*
 * Sets up a configurable click handler for a UI Button. Start attaches BtnAction to the Button on
 * the same GameObject. Each click plays at most one tap sound, then runs the enabled steps in a
 * fixed order: hide the parent, close objects, open objects, optionally drop all listeners, then
 * swap button sets. PublicMethodStory handles the null-checked activation and the pop-up tweens.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonControlPublic : MonoBehaviour
{
	public bool DoCloseParent;
	public bool DoClose;
	public bool DoClosePopUp;
	public bool DoOpen;
	public bool DoOpenPopUp;
	public bool DoOnceTime;
	public bool DoChangeButtonStatus;

	public GameObject[]CloseObject = new GameObject[1];
	public GameObject[]OpenObject = new GameObject[1];

	public GameObject[]ChangeOnButtons = new GameObject[1];
	public GameObject[]ChangeOffButtons = new GameObject[1];

	private UnityEngine.UI.Button ButtonNow;

	public bool SE_Cancel;
	public bool SE_Big;
	public bool SE_Small;
	public bool SE_MenuOpen;
	public bool SE_Slide;

	void Start ()
	{
		ButtonNow = gameObject.GetComponent<UnityEngine.UI.Button>();
		ButtonNow.onClick.AddListener (() => BtnAction ());
	}

	private void BtnAction ()
	{
		if (SE_Cancel){
			SECtrl.TapSE_Cancel_Static();
		}else if (SE_Big){
			SECtrl.TapSE_Big_Static();
		}else if (SE_Small){
			SECtrl.TapSE_Small_Static();
		}else if (SE_MenuOpen){
			SECtrl.TapSE_MenuOpen_Static();
		}else if (SE_Slide){
			SECtrl.TapSE_Slide_Static();
		}

		if (DoCloseParent){
			Transform parentTransform =gameObject.transform.parent;
			parentTransform.gameObject.SetActive(false);
		}

		if (DoClose){
			for (var i=0;i<CloseObject.Length;i++){
				// Only the first entry uses the pop-up shrink; every later entry is hidden at
				// once.
				if (DoClosePopUp && i == 0){
					PublicMethodStory.SetPopUpClose(CloseObject[i]);
				}else{
					PublicMethodStory.SetActiveIfExists(CloseObject[i],false);
				}
			}
		}

		if (DoOpen){
			for (var i=0;i<OpenObject.Length;i++){
				if (DoOpenPopUp){
					PublicMethodStory.SetPopUpOpen(OpenObject[i]);
				}else{
					PublicMethodStory.SetActiveIfExists(OpenObject[i],true);
				}
			}
		}

		// This removes every listener, including this handler, so later clicks do nothing, but the
		// rest of this click still runs.
		if (DoOnceTime){
			this.RemoveBtnAction();
		}

		if (DoChangeButtonStatus){
			for (var i=0;i<ChangeOnButtons.Length;i++){
				PublicMethodStory.SetActiveIfExists(ChangeOnButtons[i],true);
			}
			for (var i=0;i<ChangeOffButtons.Length;i++){
				PublicMethodStory.SetActiveIfExists(ChangeOffButtons[i],false);
			}
		}
	}

	private void RemoveBtnAction(){
		ButtonNow.onClick.RemoveAllListeners ();
	}
}
