using UnityEngine;

public class BillBoard : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Copies the camera's rotation instead of aiming at its position, so the sprite stays
        // parallel to the view plane. Camera.main must exist every frame.
        transform.rotation = Camera.main.transform.rotation;
    }
}
