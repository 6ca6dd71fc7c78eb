/*
 * Base class for mission list windows. DataSet stores the shared data and calls Initialize, which
 * creates an empty missionList only when data is present. MissionDataTake builds one MissionData
 * from the info, status, mission and title tables, keyed by category and by the mission id found
 * first. MissionRecieve takes a position in missionList and runs the receive API for that
 * mission's id in a coroutine. DoAPI_MissionReceive invokes its callback after the API call
 * finishes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ミッションメニュー系スクリプト
/// </summary>
public class MissionWindow : MonoBehaviour
{


    [SerializeField]
    protected MissionAward RecieveWindow = null;


    /// <summary>
    /// APIで受け取ったすべてのデータ
    /// </summary>
    protected Data.TotalDataTake takeData;
    /// <summary>
    /// Table names passed to TotalDataTake lookups; each lookup pairs a table with a column and one
    /// or more key strings.
    /// </summary>
    protected const string MISSION_INFO = "MissionInfo";
    protected const string MISSION_STATUS_INFO = "MissionStatusInfo";
    protected const string MISSION_TABLE_DATA = "MissionTableData";
    protected const string MISSION_TITLE_TABLE_DATA = "MissionTitleTableData";


    /// <summary>
    /// Created by Initialize and filled by subclasses; MissionRecieve indexes it by row position.
    /// </summary>
    protected List<MissionData> missionList;

    /// <summary>
    /// Assigned by MissionWindowController to refresh the player rank display.
    /// </summary>
    public System.Action updatePlayerBar;

    //遷移ミッションタイプによる画面処理
    public System.Action<int> OnChallengeBtn;

    /// <summary>
    /// 設定データ受け取りのセットアップ
    /// </summary>
    public virtual void DataSet(Data.TotalDataTake Data)
    {
        takeData = Data;
        Initialize();
    }

    /// <summary>
    /// ミッション配置やボタン挙動のセットアップ
    /// </summary>
    public virtual void Initialize()
    {
        // Without data the method returns early and missionList keeps its previous value.
        if (takeData == null)
        {
            return;
        }
        missionList = new List<MissionData>();
    }


    /// <summary>
    /// カテゴリとミッションの並び順番号からミッションデータを格納（入力数が規定値なら受け取るべき報酬の数）
    /// </summary>
    /// <param name="category"></param>
    /// <param name="no"></param>
    /// <returns></returns>
    protected MissionData MissionDataTake(string category, int no)
    {
        MissionData data = new MissionData();
        // The mission id is found from the category and display number. Every later lookup uses
        // that id as its key, together with the category for status-table reads.
        data.Id = takeData.TakeInt(MISSION_INFO, "MissionID", category, no.ToString());
        string Id = data.Id.ToString();
        data.Status = takeData.TakeInt(MISSION_STATUS_INFO, "MissionStatus", category, Id);
        // The title id is read as a string and used as the key into the title table for Category
        // and, in category "4", the two time fields.
        string titleId = takeData.Take(MISSION_STATUS_INFO, "TitleID", category, Id);
        data.Category = takeData.TakeInt(MISSION_TITLE_TABLE_DATA, "Category", titleId);
        data.MissionType = takeData.TakeInt(MISSION_TABLE_DATA, "MissionType", Id);
        //期間限定ミッションの初回表示リセット問題対策
        if (category == "4")
        {
            // Only category "4" reads EndTime and ClosedTime; in other categories these fields
            // keep their defaults.
            data.CharangeDay = takeData.Take(MISSION_TITLE_TABLE_DATA, "EndTime", titleId);
            data.EndDay = takeData.Take(MISSION_TITLE_TABLE_DATA, "ClosedTime", titleId);
        }

        data.rewardID = takeData.TakeInt(MISSION_TABLE_DATA, "RewardID", Id);
        data.Title = takeData.Take(MISSION_TABLE_DATA, "MissionName", Id);
        data.NowProgress = takeData.TakeInt(MISSION_STATUS_INFO, "ProgressParam", category, Id);
        data.MaxProgress = takeData.TakeInt(MISSION_TABLE_DATA, "TargetProgressParam", Id);
        return data;
    }

    /// <summary>
    /// 報酬受け取りの処理。
    /// 非同期呼び出しをまとめてコルーチンで実行させて、コールバックで呼び出し終了後のUI変更実行
    /// </summary>
    /// <param name="ID"></param>
    /// <param name="callback"></param>
    public virtual void MissionRecieve(int ID, Func<MissionElement> callback = null)
    {
        // ID is a position in missionList, not a mission id; the mission id sent to the API is
        // read from that entry.
        StartCoroutine(DoAPI_MissionReceive(new int[] { missionList[ID].Id },
            () =>
            {
            }));
    }

    protected IEnumerator DoAPI_MissionReceive(int[] receiveID_List, Action callback = null)
    {

        Data.APICall Caller = fentaNor.SingletonMonoBehaviour<Data.TotalDataManager>.Instance.CallAPI;
        // Waits for the API coroutine to finish before the callback runs.
        yield return StartCoroutine(Caller.CallMissionReceiveAPI(receiveID_List, null));


        callback?.Invoke();

    }

    /// <summary>
    /// 詳細表示用
    /// </summary>
    /// <param name="callback"></param>
    public virtual void MissionDetail(Func<MissionElement> callback = null)
    {

    }










}
