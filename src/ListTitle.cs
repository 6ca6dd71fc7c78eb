/*
 * Forwards a click on this list entry, with its place and ID, to the TitlesChange component on the
 * assigned button.
 */
using UnityEngine;

public class ListTitle : MonoBehaviour {
    public int titlePlace;
    public int titleID;
    public GameObject TitleChangeButton;
    // Use this for initialization
    void Start () {

    }

    //ボタンがクリックされた時
    public void OnClick(){
        TitleChangeButton.GetComponent<TitlesChange>().ListTitleSelected(titlePlace,titleID);
    }
}
