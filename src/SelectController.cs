/*
 * Runs an all-select toggle over CardMax cards. OnClickAllSelect selects or deselects every card
 * and passes the CardSelectCount the change to apply through CountChange. Update shows the
 * Selected marker only while the counted total equals CardMax and clears Click whenever it does
 * not.
 */
using UnityEngine;
using UnityEngine.UI;
public class SelectController : MonoBehaviour
{
    public Button AllSelect;
    public GameObject Selected;
    private bool Click;
    public int CardMax;
    public CardButtonOnClick[] Card;
    public CardSelectCount other;

    private int i;
    // Start is called before the first frame update
    void Start()
    {
        Click = false;
    }
    public void OnClickAllSelect()
    {
        if(Click)
        {
            Click = false;
            other.CountChange = -other.Count;
            for (i = 0; i < CardMax; i++)
            {
                Card[i].Click = false;
                Card[i].Select.SetActive(false);
            }
        }
        else
        {
            Click = true;
            // Example: with CardMax 10 and 4 already counted, CountChange is 6, the amount needed
            // to reach 10; deselecting uses minus the current count to reach zero.
            other.CountChange = CardMax - other.Count;
            for (i = 0; i < CardMax; i++)
            {
                Card[i].Click = true;
                Card[i].Select.SetActive(true);
            }
        }
    }
    // Update is called once per frame
    void Update()
    {
        if(other.Count != CardMax)
        {
            Click = false;
            Selected.SetActive(false);
        }
        else
        {
            Selected.SetActive(true);
        }
    }
}
