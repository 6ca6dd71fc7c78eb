/*
 * Caches this object's UI Image at Start for other code.
 */
using UnityEngine;

public class FeverHappyIcon : MonoBehaviour {

	/// <summary>
	/// Set only at runtime, so it stays null before Start.
	/// </summary>
	[System.NonSerialized]public	UnityEngine.UI.Image	image;

	void Start()	{
		image	= GetComponent<UnityEngine.UI.Image>();
	}
}
