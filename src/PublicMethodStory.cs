/*
 * Provides static helpers for story scenes: collecting child GameObjects, null-checked activation,
 * DOTween pop-up scale animations with tap sounds, and replacing a Button's listeners. The two
 * pop-up methods mirror each other, growing from or shrinking to IFCode.PopUpPercent.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;

public class PublicMethodStory : MonoBehaviour
{
	public static List<GameObject> GetNextOnly(GameObject obj)
	{
		List<GameObject> allChildren = new List<GameObject>();
		GetChildrenNextOnly(obj, ref allChildren);
		return allChildren;
	}
	
	public static void GetChildrenNextOnly(GameObject obj, ref List<GameObject> allChildren)
	{
		// The search includes the object itself, so this is obj's own Transform, and only its
		// direct children are added.
		Transform parentTransform = obj.GetComponentInChildren<Transform>();
		if (parentTransform.childCount == 0)
		{
			return;
		}
		
		foreach (Transform childTransform in parentTransform)
		{
			allChildren.Add(childTransform.gameObject);
		}
	}

	public static void SetActiveIfExists(GameObject Obj, bool Status){
		if (Obj != null){
			Obj.SetActive(Status);
		}
	}

	public static List<GameObject> GetAll(GameObject obj)
	{
		List<GameObject> allChildren = new List<GameObject>();
		GetChildren(obj, ref allChildren);
		return allChildren;
	}
	
	public static void GetChildren(GameObject obj, ref List<GameObject> allChildren)
	{
		Transform parentTransform = obj.GetComponentInChildren<Transform>();
		if (parentTransform.childCount == 0)
		{
			return;
		}
		
		foreach (Transform childTransform in parentTransform)
		{
			allChildren.Add(childTransform.gameObject);
			// Recursing right after each add gives depth-first pre-order, so a child comes just
			// before its own descendants.
			GetChildren(childTransform.gameObject, ref allChildren);
		}
	}

	public static void SetPopUpOpen(GameObject Obj){

		if (Obj != null){
			SECtrl.TapSE_Small_Static();
			// The object starts shrunk to PopUpPercent, then tweens to full scale over 0.5 s with
			// a decelerating ease.
			Obj.transform.localScale = new Vector3(IFCode.PopUpPercent, IFCode.PopUpPercent, 1f);
			SetActiveIfExists(Obj,true);


			Obj.transform.DOScale(1f,0.5f).SetEase(Ease.OutCubic);


		}else{
			Debug.Log ("NULL!");
		}
	}

	public static void SetPopUpClose(GameObject Obj, Action callback = null){
		if (Obj != null){
			// The object is deactivated only when the 0.2 s shrink finishes, and the cancel sound
			// plays only when no callback is given.
			Obj.transform.DOScale(IFCode.PopUpPercent,0.2f).SetEase(Ease.InCubic).OnComplete(() => {
				SetActiveIfExists(Obj,false);
				if(callback != null){
					callback();
				}else{
					SECtrl.TapSE_Cancel_Static();
				}
			});
		}else{
			Debug.Log ("NULL!");
		}
	}

	public static void ResetButtonListeners(UnityEngine.UI.Button btn, Action callback = null){
		if (btn != null){
			btn.gameObject.SetActive(true);
			// Every existing listener is replaced by one that calls callback, so a null callback
			// leaves a button that does nothing.
			btn.onClick.RemoveAllListeners ();
			btn.onClick.AddListener (() => {
				if (callback != null){
					callback();
				}
			});
		}else{
			Debug.Log ("NULL!");
		}
	}
}
