/*
 * Wraps the Dropdown on the same GameObject, caching it in Awake and reading or writing its
 * selected index.
 */
using UnityEngine;
using UnityEngine.UI;

public class DropdownController : MonoBehaviour {


    public Dropdown dd;
    int value;

    // Use this for initialization
    void Awake () {
        dd = this.GetComponent<Dropdown>();
    }


    public int GetValue(){
        return dd.value;
    }


    public void SetValue(int vv){
        dd.value = vv;
    }




}
