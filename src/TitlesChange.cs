/*
 * Title selection for the upper and lower titles. Each title's condition code decides what a tap
 * does: 0 means selectable, 1 means currently worn, 2 means locked. Selecting swaps the 0 and 1
 * codes, moves the selection marker through SelectedButtonChange and updates the worn ID.
 */
using UnityEngine;
using UnityEngine.UI;

public class TitlesChange : MonoBehaviour
{
    public GameObject TitleSelectFrame;
    public GameObject Panel;
    public GameObject ProfileManager;
    public GameObject Panel2;
    public GameObject RequireFrame;

    public Text UpperTitle;
    public Text LowerTitle;

    public int UpperTitleID;
    public int LowerTitleID;
    public int[] UpperTitleCondition;
    public int[] LowerTitleCondition;
    public GameObject[] SelectedUpperTitle;
    public GameObject[] SelectedLowerTitle;
    public GameObject[] GrayUpperTitle;
    public GameObject[] GrayLowerTitle;
    // Start is called before the first frame update
    void Start()
    {
        // Both slots start on title 1; its code of 1 in each condition array marks it as worn.
        UpperTitleID = 1;
        LowerTitleID = 1;

        // Condition arrays hold 7 entries, so title IDs must be from 0 to 6. Gray overlays mark
        // the locked entries: upper 4, and lower 3 and 5.
        UpperTitleCondition = new int[7] { 0, 1, 0, 0, 2, 0, 0 };
        GrayUpperTitle[4].SetActive(true);
        
        LowerTitleCondition = new int[7] { 0, 1, 0, 2, 0, 2, 0 };
        GrayLowerTitle[3].SetActive(true);
        GrayLowerTitle[5].SetActive(true);

        UpperTitle.text = "ルビー";
        LowerTitle.text = "親衛隊";
        SelectedUpperTitle[UpperTitleID].SetActive(true);
        SelectedLowerTitle[LowerTitleID].SetActive(true);

    }

    public void EditButtonOnClick()
    {
        TitleSelectFrame.SetActive(true);
        Panel.SetActive(true);
    }

    public void ListTitleSelected(int titlePlace, int titleID)
    {
        int condition;
        // titlePlace 0 means the upper slot; any other value means the lower slot.
        if (titlePlace == 0)
        {
            condition = UpperTitleCondition[titleID];
        } else
        {
            condition = LowerTitleCondition[titleID];
        }

        switch (condition) {
            case 0:
                if (titlePlace == 0)
                {
                UpperTitle.text = $"上称号ID: {titleID}";
                // The new title is marked 1 before the old ID is cleared. Case 0 is never reached
                // for the worn title, so the two indexes always differ. Example: worn 1, tap 2:
                // code 2 becomes 1, code 1 becomes 0, then the marker moves and the worn ID
                // becomes 2.
                UpperTitleCondition[titleID] = 1;
                UpperTitleCondition[UpperTitleID] = 0;
                } else
                {
                LowerTitle.text = $"下称号ID: {titleID}";
                LowerTitleCondition[titleID] = 1;
                LowerTitleCondition[LowerTitleID] = 0;
                }
                SelectedButtonChange(titlePlace, titleID);
                break;

            // Tapping the title already worn does nothing.
            case 1:
                break;

            // A locked title shows the requirement panel and changes nothing else.
            case 2:
                Panel2.SetActive(true);
                RequireFrame.SetActive(true);
                break;
        }
        
    }

    /// <summary>
    /// The worn ID must still hold the old value here so its marker can be hidden; only then is it
    /// replaced.
    /// </summary>
    public void SelectedButtonChange(int titlePlace, int titleID)
    {
        if (titlePlace == 0)
        { 
            SelectedUpperTitle[UpperTitleID].SetActive(false);
            SelectedUpperTitle[titleID].SetActive(true);
            UpperTitleID = titleID;
        } else {
            SelectedLowerTitle[LowerTitleID].SetActive(false);
            SelectedLowerTitle[titleID].SetActive(true);
            LowerTitleID = titleID;
        }
    }
}
