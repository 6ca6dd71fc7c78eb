/*
 * Makes clicks on this object's Image register only where the pixel alpha is at least ImageAlpha.
 */
using UnityEngine;
using UnityEngine.UI;


public class ButtonAlpha : MonoBehaviour {
	public float ImageAlpha = 0.5f;
	// Use this for initialization
	void Awake () {
		//activeFalse番対策のため
		Image TargetImage = gameObject.GetComponent<Image>();
		if(TargetImage) TargetImage.alphaHitTestMinimumThreshold = ImageAlpha;
	}
}
