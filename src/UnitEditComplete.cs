/*
 * Waits for the editor's top-image coroutine on click, then back buttons swap panels and refresh
 * the unit list, shown unit and voice.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UnitEditComplete : MonoBehaviour {
	public UnitEditor _UnitEditor;
	public GameObject[] appear, disappear;
	public ShownUnitResetter _ShownUnitResetter;

	/// <summary>
	/// When false, a click only updates the top image.
	/// </summary>
	[SerializeField] bool IsBackButton;

	public void OnClick() {
		StartCoroutine(ClickEffect());
	}

	IEnumerator ClickEffect() {
		yield return StartCoroutine(_UnitEditor.SetTopImage());
		if (IsBackButton) {
			foreach (GameObject self in disappear) { self.SetActive(false); }
			foreach (GameObject self in appear) { self.SetActive(true); }
			_UnitEditor.UnitListUpdate();
			_ShownUnitResetter.ResetShownUnit();
			_UnitEditor.PlayTopCharaVoice();
		}
	}
}
