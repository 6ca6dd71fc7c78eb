/*
 * Turns a Button on the same GameObject into a scene switch. A click plays the big tap sound and
 * picks the scene name. The name is Target when it is set, otherwise the button's string form with
 * its last 30 characters cut off. The name is then passed to LoadSceneDataManager.LoadScene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections.Generic;

public class SceneChangeCtrl : MonoBehaviour {
    private Button button;
	public string Target = string.Empty;
	private UnityAction preSceneChangeCallBack;

	public void SetPreSceneChangeCallBack(UnityAction callback)
	{
		preSceneChangeCallBack = callback;
	}

	public UnityAction GetPreSceneChangeCallBack()
	{
		return preSceneChangeCallBack;
	}
        
    // Use this for initialization
    void Start () {
		// Requires a Button on this GameObject; without one GetComponent returns null and
		// AddListener throws.
		button = gameObject.GetComponent<Button>();
        button.onClick.AddListener(OnClick);
    }
	
	void OnClick()
	{
		SECtrl.TapSE_Big_Static();
		var NowButtonName = button.ToString();
		if (Target == string.Empty)
		{
			// Remove throws ArgumentOutOfRangeException if the button's string form is shorter
			// than 30 characters.
			NowButtonName = NowButtonName.Remove(NowButtonName.Length-30, 30);
		}
		else
		{
			NowButtonName = Target;
		}

        fentaNor.SingletonMonoBehaviour<Data.LoadSceneDataManager>.Instance.LoadScene(NowButtonName);
	}
}
