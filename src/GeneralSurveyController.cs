/*
 * Handles clicks on cards in a list. In organize mode it marks the clicked card by disabling its
 * Frame button and dimming its CardIconSmall image, and it restores the card marked before.
 * Outside organize mode it opens the Detail panel. EnableOrganize switches to organize mode.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GeneralSurveyController : MonoBehaviour
{
    public GameObject[] CardFrame = new GameObject[98];
    public string s = "Card1";
    public Sprite[] RareFrame = new Sprite[4];
    public Text[] StatusNumberText = new Text[13];
    public int i;
    public int x;
    public GameObject Root;
    public string s1;
    public string s2;
    public GameObject Detail;
    public Image CardIllust;
    public bool Organize;
    public PartyOrganizeController Other;
    /// <summary>
    /// Starts at 0, so the first organize click restores card 0 before marking the new card.
    /// </summary>
    public int PreButtonNumber;

    private void Start()
    {
        x = 0;
        i = 0;
        while (i < x)
        {
            CardFrame[i] = Root.transform.Find(s).gameObject;
            CardFrame[i].SetActive(true);
            s1 = string.Empty + (i + 1);
            s2 = string.Empty + (i + 2);
            s = s.Replace(s1, s2);
            i++;
        }
    }

    public void GeneralSurveyCardOnClick(int ButtonNumber)
    {
        if (Organize)
        {
            (CardFrame[PreButtonNumber].transform.Find("Frame").gameObject.GetComponent(typeof(Button)) as Button).interactable = true;
            (CardFrame[PreButtonNumber].transform.Find("CardIconSmall").gameObject.GetComponent(typeof(Image)) as Image).color = new Color(1f, 1f, 1f, 1f);
            // Stored before the new card is changed so the next click can undo this one. Clicking
            // the same card twice leaves it dimmed.
            PreButtonNumber = ButtonNumber;
            (CardFrame[ButtonNumber].transform.Find("Frame").gameObject.GetComponent(typeof(Button)) as Button).interactable = false;
            (CardFrame[ButtonNumber].transform.Find("CardIconSmall").gameObject.GetComponent(typeof(Image)) as Image).color = new Color(0.784f, 0.784f, 0.784f, 0.5f);
        }
        else
        {
            this.Detail.SetActive(true);
        }
    }

    public void EnableOrganize()
    {
        this.Organize = true;
    }
}
