/*
 * Wraps the InputField on the same GameObject, caching it in Awake and reading or replacing its
 * text.
 */
using UnityEngine;
using UnityEngine.UI;

public class InputFieldController : MonoBehaviour {


    public InputField infd;

	// Use this for initialization
	void Awake () {
        infd = this.GetComponent<InputField>();
	}

    public string GetInput(){
        return infd.text;
    }

    public void SetInput(string ss){
        infd.text = ss;
    }

}
