using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Placeholder component. Relocate does nothing.
/// </summary>
public class RelocateController : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}

	public void Relocate () {
	}
}
