/*
 * Shows a card's rarity frame, rarity stars and element icon. A press held for more than 60 frames
 * opens the card detail view for the stored card.
 */
using UnityEngine;
using UnityEngine.UI;

public class BaseCard : MonoBehaviour
{
    public GameObject[] RarityFrames;
    public GameObject[] RarityStars;
    public GameObject[] Elements;
    public CardDetailManager _CardDetailManager;
    private int thiscard;

    /// <summary>
    /// Counts consecutive Update frames while pressed; reset to 0 whenever the press ends.
    /// </summary>
    private int longTap;

    private bool pressed;


    /* ************************* PUBLIC ***************************** */
   public void ShowInfo(int rarity, int element, int thisCard){

        foreach (GameObject fr in RarityFrames){
            fr.SetActive(false);
        }

        foreach (GameObject st in RarityStars)
        {
            st.SetActive(false);
        }

        // Rarity is 1-based: rarity 3 turns on the third frame and star set, at index 2.
        RarityFrames[rarity-1].SetActive(true);
        RarityStars[rarity-1].SetActive(true);

        // An element of 0 or less leaves the element icons as they were.
        if (element > 0)
        {
            foreach (GameObject el in Elements)
            {
                el.SetActive(false);
            }
            Elements[element - 1].SetActive(true);
        }

        thiscard = thisCard;
    }

    public void PointerDown()
    {
        pressed = true;
    }

    public void PointerUp()
    {
        pressed = false;
    }

    public void PointerExit()
    {
        pressed = false;
    }

    private void Update()
    {
        // Release and pointer exit both clear pressed, so leaving the card cancels the long tap.
        if(pressed)
        {
            longTap++;
        } else
            {
            longTap = 0;
        }

        // The detail view opens on the 61st held frame, about one second at 60 fps. Clearing
        // pressed and the counter makes one hold open it only once.
        if (longTap > 60)
        {
            pressed = false;
            longTap = 0;
            _CardDetailManager.ShowCardDetail(thiscard, true);
        }
    }
}
