/*
 * Tracks which of five deck slots is selected: the chosen frame is drawn on top, its number hidden
 * and its party name shown. SelectChange derives that slot from the slider banner's middle
 * position through a remap table. SelectNoChange asks the banner to scroll by the distance to a
 * requested slot.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DeckChangeController:MonoBehaviour
{
    public SliderBannerDeck DeckSliderBanner;
    /// <summary>
    /// Maps a banner middle position to a one-based slot number. For example, middle 0 gives 4, so
    /// slot index 3 is selected.
    /// </summary>
    private int[] RightArray = { 4, 5, 1, 2, 3 };

    public GameObject[] DeckFrame = new GameObject[5];
    public GameObject[] DeckNumber = new GameObject[5];
    public int CurrentIndex;
    private float CurrentDuration;
    public GameObject[] DetailContent = new GameObject[5];
    public Text[] PartyName = new Text[5];
    public void SelcetNo(int index)
    {
        //选中结果设置前置
        DeckFrame[index].transform.SetSiblingIndex(4);
        // Resets every slot to number shown and name hidden before only the chosen one is flipped.
        for(int i = 0; i < DeckNumber.Length; i++)
        {
            DeckNumber[i].SetActive(true);
            PartyName[i].gameObject.SetActive(false);
        }
        DeckNumber[index].SetActive(false);
        PartyName[index].gameObject.SetActive(true);
        CurrentIndex = index;
    }
    public void SelectChange()
    {
        int middle = DeckSliderBanner.MiddleNumber;
        SelcetNo(RightArray[middle] - 1);
    }
    public void SelectNoChange(int index)
    {
        // Offset from the currently centred zero-based slot. For example, index 2 with middle 2
        // gives 2 - 1 + 1 = 2.
        var MoveNo = index - RightArray[DeckSliderBanner.MiddleNumber] + 1;
        DeckSliderBanner.LeftRightChange(MoveNo);
    }
    public void DetailChange(int index)
    {
        for (int i = 0; i < DeckFrame.Length; i++)
        {
            DeckNumber[i].SetActive(true);
            DetailContent[i].SetActive(false);
        }
        DeckNumber[index].SetActive(false);
        DetailContent[index].SetActive(true);
    }

}
