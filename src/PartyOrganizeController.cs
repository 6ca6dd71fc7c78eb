/*
 * Drives a party organization screen. Start shows the first type panel and sums StatusAmount into
 * the status and total texts. The recommended and clear buttons overwrite the five card slots and
 * the status texts with fixed values, and Clear records that the icons were hidden so the
 * recommended button can show them again. Changing a card opens the GeneralSurvey panel with its
 * buttons and sets Other.Organize; TeamCardChangeEnd closes them, re-enables the card Other last
 * picked and, when OK was pressed, recomputes the totals.
 */
using UnityEngine;
using UnityEngine.UI;

public class PartyOrganizeController : MonoBehaviour
{
    public int[] StatusAmount = new int[3];
    public int MainPartyNumber;
    /// <summary>
    /// This public field is the shared loop counter for every method here, so none of these loops
    /// may be nested or interleaved.
    /// </summary>
    public int i;
    public int StatusTotalAmount;
    public GameObject[] OrganizeBackground = new GameObject[3];
    public Text[] StatusText = new Text[3];
    public Text[] CardInfo;
    public int TypeNumberCopy;
    public int PosCopy;
    public Image[] CardFrame = new Image[5];
    public Image[] CardIcon = new Image[5];
    public Sprite[] RareFrame = new Sprite[4];
    public bool Clear;
    public int OrganizeCardChangeReturnNumber;
    public GameObject GeneralSurvey;
    public GameObject OkButton;
    public GameObject CancelButton;
    public GameObject SlimBackground;
    public Text StatusTotal;

    public GeneralSurveyController Other;

    // Start is called before the first frame update
    void Start()
    {
        Clear = false;
        TypeButtonOnClick(0);
        Init();
    }
    private void Init()
    {
        StatusTotalAmount = 0;
        for(i =0;i<3;i++)
        {
            // Example: amounts 100, 200 and 300 give a total of 600.
            StatusTotalAmount += StatusAmount[i];
            StatusText[i].text = string.Empty + StatusAmount[i].ToString();
        }
        StatusTotal.text = string.Empty + StatusTotalAmount.ToString();
    }
    public void RecommendedTeamButtonOnClick()
    {
        for(i=0;i<5;i++)
        {
            CardInfo[i].text = "Level: 99";
            CardFrame[i].sprite = RareFrame[3];
            // Icon alpha is restored only after a clear, because ClearButtonOnClick made the icons
            // fully transparent.
            if (Clear)
                CardIcon[i].color = new Color(1f,1f,1f,1f);
        }
        for(i=0;i<3;i++)
        {
            StatusText[i].text = "9999";
        }
        StatusTotal.text = "29997";
        Clear = false;
    }
    public void ClearButtonOnClick()
    {
        Clear = true;
        for (i = 0; i < 5; i++)
        {
            CardInfo[i].text = string.Empty;
            CardFrame[i].sprite = RareFrame[0];
            CardIcon[i].color = new Color(1f, 1f, 1f, 0f);
        }
        for (i = 0; i < 3; i++)
        {
            StatusText[i].text = "0";
        }
        StatusTotal.text = "0";
    }
    public void TypeButtonOnClick(int TypeNumber)
    {
        TypeNumberCopy = TypeNumber;
        switch (TypeNumber)
        {
            case 0:
                break;
            case 1:
                break;
            case 2:
                MainPartyNumber = 1;

                break;
        }
        for (i = 0; i < 3; i++)
        {
            OrganizeBackground[i].SetActive(false);
        }
        // TypeNumber must be 0 to 2 to index OrganizeBackground; every panel is hidden first so
        // that only this one is visible.
        OrganizeBackground[TypeNumber].SetActive(true);
    }
    public void TeamCardChangeButtonOnClick(int Pos)
    {
        PosCopy = Pos;
        Other.Organize = true;
        GeneralSurvey.SetActive(true);
        OkButton.SetActive(true);
        CancelButton.SetActive(true);
        SlimBackground.SetActive(true);
    }
    public void TeamCardChangeEnd(bool OKButton)
    {
        if(OKButton)
        {
            Init();
        }
        // Other.PreButtonNumber locates the card frame picked in the survey, whose "Frame" button
        // becomes clickable and whose "CardIconSmall" icon becomes opaque again; both child names
        // must exist.
        Other.CardFrame[Other.PreButtonNumber].transform.Find("Frame").gameObject.GetComponent<Button>().interactable = true;
        Other.CardFrame[Other.PreButtonNumber].transform.Find("CardIconSmall").gameObject.GetComponent<Image>().color = new Color(1f,1f,1f,1f);

        PosCopy = 0;
        OrganizeCardChangeReturnNumber = 0;
        GeneralSurvey.SetActive(false);
        OkButton.SetActive(false);
        CancelButton.SetActive(false);
        SlimBackground.SetActive(false);
    }

}
