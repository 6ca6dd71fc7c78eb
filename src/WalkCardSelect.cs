/*
 * Handles choosing a single card for a walk pair. Start puts the director in mode 8, and SetInfo
 * records which slot is being filled. SelectCard moves the single-select flag and frame to the
 * tapped card, then writes its UID into that slot of the controller's pair.
 */
using UnityEngine;
using UnityEngine.UI;

public class WalkCardSelect : MonoBehaviour
{
    public CardListDirector _CardListDirector;
    public WalkAPIController WAC;
    public Button OKButton;
    int index;
    int selectedcardCiNo;
    int selectedCardUID;

    void Start(){
        _CardListDirector.contentID = 8;
        _CardListDirector.CardMove(8);
    }

    public void SetInfo(int indx, int charaorder){
        OKButton.interactable = false;
        index = indx;
        _CardListDirector.TmpLockPartnerCharaCards(charaorder);
        _CardListDirector.OffSingleSelect();
    }
    public void SelectCard(int thiscard){
        OKButton.interactable = true;
        selectedCardUID = _CardListDirector.UIDini[thiscard];
        // selectedcardCiNo starts at 0, so the first call clears the flag on card 0.
        _CardListDirector.cardInfo[selectedcardCiNo].SingleSelected = false;
        _CardListDirector.cardInfo[thiscard].SingleSelected = true;
        selectedcardCiNo = thiscard;
        _CardListDirector.MoveSingleSelectFrame(thiscard);

        // index 0 replaces the first UID and 1 the second; any other index leaves the pair
        // unchanged.
        if(index == 0){
            WAC.SetPair(selectedCardUID, WAC.CardUID2);
        }
        else if(index == 1){
            WAC.SetPair(WAC.CardUID1, selectedCardUID);
        }
    }

    public int SelectedUID(){
        return selectedCardUID;
    }
}
