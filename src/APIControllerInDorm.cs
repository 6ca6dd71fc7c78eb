/*
 * Loads dorm-screen data in a fixed order when the scene starts: an optional rank refresh, then
 * the scenario list, then the item list. Each API call is awaited before the component that reads
 * its result is loaded.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Data;


public class APIControllerInDorm : MonoBehaviour
{
    Data.APICall Caller;


    public CardListDirector _CardListDirector;
    public UnitEditor _UnitEditor;
    public DormItemManager _DormItemManager;

    // Start is called before the first frame update
    void Start()
    {
        Caller = TotalDataManager.Instance.CallAPI;
        StartCoroutine(CallAPI());
    }


    IEnumerator CallAPI()
    {
        { 
            var CtrlRank = new PlayerRankController();
            CtrlRank = GetComponent<PlayerRankController>();
            // The rank refresh runs only when a PlayerRankController is on this same GameObject,
            // and it ends before any API call starts.
            if (null != CtrlRank)
            {
                // Modal
                yield return StartCoroutine(CtrlRank.UpdateUserRankShortNotCallAPI());
            }
        }

        /* ********** BEGIN Data ********** */

        //シナリオ情報の取得
        yield return StartCoroutine(Caller.CallScenarioListAPI());
        _UnitEditor.Load();

        // Card preload is started but not awaited, so it runs alongside the item list request.
        StartCoroutine(_CardListDirector.preload());

        

        //家具情報の取得(家具情報取得は(家具購入で画面動きがる時)だけ必要)
        yield return StartCoroutine(Caller.CallItemListAPI());
        _DormItemManager.LoadItems();
    }

}
