/*
 * Opens the mission screen and routes challenge buttons. Open caches the shared data, activates
 * the object and runs the mission list API. When that call finishes, a nonzero mission count in
 * category "1" selects the beginner window; otherwise the normal window is used. The chosen window
 * gets the updatePlayerBar and goChallenge delegates before its data, and NowWindow records it so
 * goChallenge can hide it later. The static isMissionsAllClear flag is read in Awake to reopen the
 * beginner window directly.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;





public class MissionWindowController : MonoBehaviour
{

    /// <summary>
    /// Set in Open; it stays null until the first open.
    /// </summary>
    private Data.TotalDataTake takeData;


    [SerializeField]
    private NormalMissionWindow NormalWindow = null;
    [SerializeField]
    private BeginnerMissionWindow BeginnerWindow = null;
    [SerializeField]
    private PlayerRankController playerRankController = null;

    /// <summary>
    /// ミッションウィンドウの再表示状態チェック用フラグ
    /// </summary>
    public static bool isMissionsAllClear = false;


    // 前に開いているミッションフレームを消すためのもの
    GameObject NowWindow;

    // ミッションウィンドウを開いた時に一緒に閉じる
    [SerializeField]
    private GameObject HomeMainBlock = default;

    // ミッションウィンドウを開いた時に一緒に閉じる
    [SerializeField]
    private GameObject PublicBlock = default;

    /// <summary>
    /// Panel shown by goChallenge for mission types 60 and 61.
    /// </summary>
    [SerializeField]
    private GameObject Freind = default;

    /// <summary>
    /// Panel shown by goChallenge for mission type 70.
    /// </summary>
    [SerializeField]
    private GameObject AreaTalk = default;

    private void Awake()
    {
        // When the flag is set, the beginner window is shown with its startChara coroutine and
        // both home blocks are hidden, without calling the list API.
        if (isMissionsAllClear)
        {
            this.BeginnerWindow.gameObject.SetActive(true);

            StartCoroutine(BeginnerWindow.startChara());

            this.PublicBlock.SetActive(false);

            this.HomeMainBlock.SetActive(false);
        }
    }

    /// <summary>
    /// ミッションウィンドウを開く処理
    /// </summary>
    public void Open()
    {
        // Fetched before the coroutine starts, because DoAPI_MissionList reads takeData after the
        // API returns.
        takeData = fentaNor.SingletonMonoBehaviour<Data.TotalDataManager>.Instance.TakeData;
        gameObject.SetActive(true);
        StartCoroutine(OpenCo());
    }



    private IEnumerator OpenCo()
    {
        // Yields on the list coroutine, so anything added after it here runs only once the window
        // is set up.
        yield return StartCoroutine(DoAPI_MissionList());
    }

    /// <summary>
    /// ミッションカテゴリ：遷移種別 のケースと処理を記述する処理スクリプト
    /// </summary>
    /// <param name="missiontype"></param>
    private void goChallenge(int missiontype)
    {
        // Types 10-14, 20-23 and 80 load Studio, 30 loads Stroll, 40 loads Story and 50-53 load
        // NewDorm. Types 60 and 61 switch to the friend panel and 70 to area talk with the home
        // blocks shown. Any other value does nothing.
        switch (missiontype)
        {
            case 10:
            case 11:
            case 12:
            case 13:
            case 20:
            case 21:
            case 22:
            case 23:
                fentaNor.SingletonMonoBehaviour<Data.LoadSceneDataManager>.Instance.LoadScene("Studio");
                break;
            case 30:
                fentaNor.SingletonMonoBehaviour<Data.LoadSceneDataManager>.Instance.LoadScene("Stroll");
                break;
            case 40:
                fentaNor.SingletonMonoBehaviour<Data.LoadSceneDataManager>.Instance.LoadScene("Story");
                break;
            case 50:
            case 51:
            case 52:
            case 53:
                fentaNor.SingletonMonoBehaviour<Data.LoadSceneDataManager>.Instance.LoadScene("NewDorm");
                break;
            case 60:
            case 61:
                // NowWindow is assigned in DoAPI_MissionList, so these branches depend on the list
                // having been opened first.
                NowWindow.SetActive(false);
                HomeMainBlock.SetActive(false);
                PublicBlock.SetActive(false);
                Freind.SetActive(true);
                break;
            case 70:
                NowWindow.SetActive(false);
                HomeMainBlock.SetActive(true);
                PublicBlock.SetActive(true);
                AreaTalk.SetActive(true);
                break;
            case 14:
            case 80:
                fentaNor.SingletonMonoBehaviour<Data.LoadSceneDataManager>.Instance.LoadScene("Studio");
                break;
        }
    }

    /// <summary>
    /// プレイヤーのランクやHPの適切な書き換え処理
    /// </summary>
    private void updatePlayerBar()
    {
        // Refreshes rank from cached data; the method name says it does not call the API.
        StartCoroutine(playerRankController.UpdateUserRankShortNotCallAPI());
    }


    /// <summary>
    /// ミッション一覧のAPI呼び出し
    /// </summary>
    /// <returns></returns>
    private IEnumerator DoAPI_MissionList()
    {
        Data.APICall Caller = fentaNor.SingletonMonoBehaviour<Data.TotalDataManager>.Instance.CallAPI;

        yield return StartCoroutine(Caller.CallMissionListAPI());

        // Reads the count after the API call has refreshed the data. A category "1" count of 3
        // selects the beginner window and a count of 0 selects the normal one.
        if (takeData.TakeInt("MissionInfo", "MissionCount", "1") != 0)
        {
            NowWindow = BeginnerWindow.gameObject;
            NowWindow.SetActive(true);
            // The delegates are set before DataSet, so they are already in place while the window
            // initializes its rows.
            BeginnerWindow.updatePlayerBar = this.updatePlayerBar;
            BeginnerWindow.OnChallengeBtn = this.goChallenge;
            BeginnerWindow.DataSet(takeData);
            // The beginner window hides both home blocks, while the normal branch keeps
            // PublicBlock visible.
            PublicBlock.SetActive(false);
            HomeMainBlock.SetActive(false);
        }
        else
        {
            NowWindow = NormalWindow.gameObject;
            NowWindow.SetActive(true);
            NormalWindow.updatePlayerBar = this.updatePlayerBar;
            NormalWindow.OnChallengeBtn = this.goChallenge;
            NormalWindow.DataSet(takeData);
            HomeMainBlock.SetActive(false);
            PublicBlock.SetActive(true);
        }
    }

    private void LogMission(int category)
    {
        // Logs each mission of one category, using positions 0 to MissionCount-1 as keys into
        // MissionInfo.
        int MissionCount = takeData.TakeInt("MissionInfo", "MissionCount", category.ToString());

        for (int i = 0; i < MissionCount; i++)
        {
            int missionId = takeData.TakeInt("MissionInfo", "MissionID", category.ToString(), i.ToString());
            int titleId = takeData.TakeInt("MissionStatusInfo", "TitleID", category.ToString(), missionId.ToString());
            int progressParam = takeData.TakeInt("MissionStatusInfo", "ProgressParam", category.ToString(), missionId.ToString());
            int missionStatus = takeData.TakeInt("MissionStatusInfo", "MissionStatus", category.ToString(), missionId.ToString());

            Debug.Log("カテゴリ：" +  category + "、missionId：" + missionId + "、titleId：" + titleId + "、progressParam：" + progressParam + "、missionStatus：" + missionStatus);

            // The reward id is used directly as the key into ItemInfo and ItemTableData for the
            // logged item fields.
            int itemId = takeData.TakeInt("MissionTableData", "RewardID", missionId.ToString());
            int itemCount = takeData.TakeInt("ItemInfo", "PossessionCount", itemId.ToString());
            string itemName = takeData.Take("ItemTableData", "ItemName", itemId.ToString());
            string itemDesc = takeData.Take("ItemTableData", "Description", itemId.ToString());
            int itemRarity = takeData.TakeInt("ItemTableData", "Rarity", itemId.ToString());
            int itemTypeCode = takeData.TakeInt("ItemTableData", "ItemTypeCode", itemId.ToString());

            Debug.Log("itemId: " + itemId + "、itemName" +itemName + "、posseCount" + itemCount + "、desc" + itemDesc + "、rarity" + itemRarity + "、itemTypeCode" + itemTypeCode);
        }
    }


    private IEnumerator DoAPI_MissionReceive()
    {

        // Sends a receive request for the fixed ids 1 through 5 and waits for it.
        var testClearMissionArray = new int[5] { 1, 2, 3, 4, 5 };

        Data.APICall Caller = fentaNor.SingletonMonoBehaviour<Data.TotalDataManager>.Instance.CallAPI;
        yield return StartCoroutine(Caller.CallMissionReceiveAPI(testClearMissionArray, null));
    }
}
