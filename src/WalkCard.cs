/*
 * Handles a tap on a walk partner slot. It looks up the character of the card in the other slot,
 * locks that character's cards in the list, and passes the slot and character to the walk
 * controller. TakeData is set in Start, so taps rely on Start having run.
 */
using UnityEngine;
using V2Load;
using Data;
using fentaNor;

public class WalkCard : MonoBehaviour
{
    [SerializeField]
    int order;
    int charaorder;
    public WalkAPIController _WalkAPIController;

    private TotalDataTake TakeData;

    private void Start(){
        TakeData = SingletonMonoBehaviour<TotalDataManager>.Instance.TakeData;
    }

    public void OnClick()
    {
        ResetCharaOrder();
        GameObject.Find("Canvas/SafeArea/CardList/CardListDirector").GetComponent<CardListDirector>().TmpLockPartnerCharaCards(charaorder);
        _WalkAPIController.SetInfo(order, charaorder); 
    }

    //ここエラー処理なし
    public void ResetCharaOrder(){
        // order 0 reads G3MyCardID_2 and any other order reads G3MyCardID_1, so the card in the
        // opposite slot decides charaorder.
        charaorder = (order == 0) ? TakeData.TakeInt("CharaTableDataByCardUID", "ReOrderedCharaID", null, TakeData.Take("PlayerGameInfo", "G3MyCardID_2")) : TakeData.TakeInt("CharaTableDataByCardUID", "ReOrderedCharaID", null, TakeData.Take("PlayerGameInfo", "G3MyCardID_1"));
        Debug.Log("order:" + charaorder);
    }
}
