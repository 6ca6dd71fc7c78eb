/*
 * Toggles one card's selected state, showing or hiding the Select marker and reporting the change
 * to CardSelectCount.
 */
using UnityEngine;

public class CardButtonOnClick : MonoBehaviour
{
    public GameObject Select;
    public CardSelectCount other;
    public bool Click;
    public CardButtonOnClick()
    {
    }
    private void Start()
    {
        Click = false;
    }
    public void CardButtonOnClickFunction()
    {
        if (Click)
        {
            Click = false;
            Select.SetActive(false);
            // A one-frame delta that CardSelectCount.Update adds to the total and then clears.
            other.CountChange = -1;
        }
        else
        {
            Click = true;
            Select.SetActive(true);
            other.CountChange = 1;
        }
    }
}
