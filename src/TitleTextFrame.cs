/*
 * Switches between two title tabs. It acts only when this tab is not already selected: it shows
 * this tab's marker and list and hides the other tab's.
 */
using UnityEngine;

public class TitleTextFrame : MonoBehaviour
{
    public GameObject ThisTitleSelected;
    public GameObject ThisTitleScroll;
    public GameObject AnotherTitleSelected;
    public GameObject AnotherTitleScroll;
   public void OnClick()
    {
        if (ThisTitleSelected.activeSelf == false) {
            ThisTitleSelected.SetActive(true);
            ThisTitleScroll.SetActive(true);
            AnotherTitleSelected.SetActive(false);
            AnotherTitleScroll.SetActive(false);
        }
    }
}
