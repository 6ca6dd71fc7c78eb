/*
 * Coroutines that call card and party APIs against the logged-in player's data and write a
 * plain-text before/after report into TransferMessage. Each one gets the shared APICall,
 * TotalDataTake and (where it stages a request) TotalDataSet from TotalDataManager.Instance. It
 * reads some values, stages parameters under a "Set..." key starting with "Clear", waits on the
 * API coroutine through StartCoroutine, then reads the same values again so the change can be
 * seen. Staged values are read back through a matching "...SettingInfo" key before the call. The
 * report is set only once, at the end, after every yield has finished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Data;

public partial class TransferManager : MonoBehaviour
{
    // login以後
    public IEnumerator Test_Gift_Progress()
    {
        // シリアライズデータが取れる燃料のインスタンス作成.
        APICall Caller = TotalDataManager.Instance.CallAPI;
        // データ取得用にインスタンスを作成.
        TotalDataTake TakeData = TotalDataManager.Instance.TakeData;
        // Item
        int ItemTypeCount = 0;

        // 戻るインスタンス
        string Message = "User Gif Test 状態確認： \n";

        // A fixed card UID. Every CardStatusInfo read below is keyed by its string form, "20".
        int TargetUID = 20 ;

        // Field values are joined with no separator or newline between them. The report only
        // breaks lines where " \n" is added explicitly, so the eight values from here to the
        // Param3Plus read share one line.
        Message += "Before API 状態確認： :  \n";
        Message += "Before API EXP : " + TakeData.Take("CardStatusInfo", "Exp", TargetUID.ToString()) ;
        Message += "Before API CVLessonCount : " + TakeData.Take("CardStatusInfo", "CVLessonCount", TargetUID.ToString()) ;
        Message += "Before API Param1Prac : " + TakeData.Take("CardStatusInfo", "Param1Prac", TargetUID.ToString()) ;
        Message += "Before API Param2Prac : " + TakeData.Take("CardStatusInfo", "Param2Prac", TargetUID.ToString()) ;
        Message += "Before API Param3Prac : " + TakeData.Take("CardStatusInfo", "Param3Prac", TargetUID.ToString()) ;
        Message += "Before API Param1Plus : " + TakeData.Take("CardStatusInfo", "Param1Plus", TargetUID.ToString()) ;
        Message += "Before API Param2Plus : " + TakeData.Take("CardStatusInfo", "Param2Plus", TargetUID.ToString()) ;
        Message += "Before API Param3Plus : " + TakeData.Take("CardStatusInfo", "Param3Plus", TargetUID.ToString()) ;
        Message += " \n";
        Message += "Before API Intimacy : " + TakeData.Take("CardStatusInfo", "Intimacy", TargetUID.ToString()) ;
        Message += " \n";

        Message += "Before API Item確認： :  \n";
        // Itemの数
        ItemTypeCount = TakeData.TakeInt("ItemInfo", "MyItemCount") ;
        // MyItemCount bounds the loop that follows. If it is zero, this section prints "ItemCount:
        // 0{} " and nothing else.
        Message += "ItemCount: " + ItemTypeCount + "{" ;
        for (int i = 0; i < ItemTypeCount; i++)
        {
            // The loop index is only a position in the owned-item list. The ItemID it yields is
            // what keys both the item table name lookup and the PossessionCount lookup.
            string TmpItemID = TakeData.Take("ItemInfo", "ItemID", i.ToString());
            Message += "(ID:" + TmpItemID ;
            Message += ",Name:" + TakeData.Take("ItemTableData", "ItemName", TmpItemID) ;
            Message += ",Count:" + TakeData.Take("ItemInfo", "PossessionCount",TmpItemID) ;
            Message += ")," ;
        }
        Message += "} \n";

        // == アイテムを使用する == //
        yield return StartCoroutine(Caller.CallCardGiftAPI(TargetUID,13,2));

        // The yield on the gift coroutine suspends this method until that coroutine has finished.
        // The reads from here on therefore see whatever the gift call left in the shared data.
        Message += " \n";
        Message += "After API 状態確認： :  \n";
        Message += "After API EXP : " + TakeData.Take("CardStatusInfo", "Exp", TargetUID.ToString()) ;
        Message += "After API CVLessonCount : " + TakeData.Take("CardStatusInfo", "CVLessonCount", TargetUID.ToString()) ;
        Message += "After API Param1Prac : " + TakeData.Take("CardStatusInfo", "Param1Prac", TargetUID.ToString()) ;
        Message += "After API Param2Prac : " + TakeData.Take("CardStatusInfo", "Param2Prac", TargetUID.ToString()) ;
        Message += "After API Param3Prac : " + TakeData.Take("CardStatusInfo", "Param3Prac", TargetUID.ToString()) ;
        Message += "After API Param1Plus : " + TakeData.Take("CardStatusInfo", "Param1Plus", TargetUID.ToString()) ;
        Message += "After API Param2Plus : " + TakeData.Take("CardStatusInfo", "Param2Plus", TargetUID.ToString()) ;
        Message += "After API Param3Plus : " + TakeData.Take("CardStatusInfo", "Param3Plus", TargetUID.ToString()) ;

        Message += " \n";
        Message += "After API Intimacy : " + TakeData.Take("CardStatusInfo", "Intimacy", TargetUID.ToString()) ;
        Message += " \n";

        Message += "After API Item確認： :  \n";
        // Itemの数
        ItemTypeCount = TakeData.TakeInt("ItemInfo", "MyItemCount") ;
        // The count is read again instead of reusing the earlier value, so the loop length follows
        // any item types the gift call added or used up.
        Message += "ItemCount: " + ItemTypeCount + "{" ;
        for (int i = 0; i < ItemTypeCount; i++)
        {
            string TmpItemID = TakeData.Take("ItemInfo", "ItemID", i.ToString());
            Message += "(ID:" + TmpItemID ;
            Message += ",Name:" + TakeData.Take("ItemTableData", "ItemName", TmpItemID) ;
            Message += ",Count:" + TakeData.Take("ItemInfo", "PossessionCount",TmpItemID) ;
            Message += ")," ;
        }
        Message += "} \n";

        // This is the only place the report is shown, so the display stays unchanged while the API
        // call is in flight.
        TransferMessage.SetText(Message);
    }

    // login以後
    public IEnumerator Test_Retake_Progress()
    {
        // シリアライズデータが取れる燃料のインスタンス作成.
        APICall Caller = TotalDataManager.Instance.CallAPI;
        // データ取得用にインスタンスを作成.
        TotalDataTake TakeData = TotalDataManager.Instance.TakeData;
        // SetData stages the request parameters. TakeData is used to read them back and to read
        // player state.
        TotalDataSet SetData = TotalDataManager.Instance.SetData;


        // 戻るインスタンス
        string Message = "User Lesson Test 状態確認： \n";

        // The two card UIDs queued for the retake request.
        int TargetUID1 = 1120 ;
        int TargetUID2 = 1121 ;

        // Currency values are read with only two keys and no index, then printed before the call
        // for comparison.
        Message += "Before API Money1 : " + TakeData.Take("PlayerBasicInfo","Money1") ;
        Message += "Before API Money2 : " + TakeData.Take("PlayerBasicInfo","Money2") ;
        Message += "Before API Money3 : " + TakeData.Take("PlayerBasicInfo","Money3") ;
        // Card names are looked up by UID in CardTableDataByCardUID, both before and after the
        // call.
        Message += "Before API Target1 Name : " + TakeData.Take("CardTableDataByCardUID","CardName",TargetUID1.ToString()) ;
        Message += "Before API Target2 Name : " + TakeData.Take("CardTableDataByCardUID","CardName",TargetUID2.ToString()) ;
        Message += " \n";

        // 設定
        SetData.Install("SetCardRetake", null, "Clear");
        // Clear on the line above discards anything staged by an earlier run. Each
        // AddCardRetakeUID then appends one UID, so the list read back below is in add order:
        // 1120, then 1121.
        SetData.InstallInt("SetCardRetake", TargetUID1, "AddCardRetakeUID");
        SetData.InstallInt("SetCardRetake", TargetUID2, "AddCardRetakeUID");

        // CardRetakeUIDCount bounds the read-back loop. Each staged UID is printed by its index,
        // followed by a comma.
        int MaterialCount = TakeData.TakeInt("RetakeSettingInfo", "CardRetakeUIDCount") ;
        Message += "MaterialUID=(" + MaterialCount + ")[" ;
        for (int i = 0; i < MaterialCount; i++)
        {
            Message += TakeData.Take("RetakeSettingInfo", "CardRetakeUID", i.ToString()) + "," ;
        }
        Message += "]" ;
        Message += " \n";

        // 実行
        yield return StartCoroutine(Caller.CallCardRetakeAPI());

        // The same five fields are read again once the retake coroutine has finished, so money and
        // name lines can be compared with the before section.
        Message += " \n";
        Message += "After API Money1 : " + TakeData.Take("PlayerBasicInfo","Money1") ;
        Message += "After API Money2 : " + TakeData.Take("PlayerBasicInfo","Money2") ;
        Message += "After API Money3 : " + TakeData.Take("PlayerBasicInfo","Money3") ;
        Message += "After API Target1 Name : " + TakeData.Take("CardTableDataByCardUID","CardName",TargetUID1.ToString()) ;
        Message += "After API Target2 Name : " + TakeData.Take("CardTableDataByCardUID","CardName",TargetUID2.ToString()) ;
        Message += " \n";


        TransferMessage.SetText(Message);
    }
    // login以後
    public IEnumerator Test_FlagSwitch_Progress()
    {
        // シリアライズデータが取れる燃料のインスタンス作成.
        APICall Caller = TotalDataManager.Instance.CallAPI;
        // データ取得用にインスタンスを作成.
        TotalDataTake TakeData = TotalDataManager.Instance.TakeData;
        TotalDataSet SetData = TotalDataManager.Instance.SetData;


        // 戻るインスタンス
        string Message = "User FlagSwitch Test 状態確認： \n";

        // Two cards are queued for the lock switch and two for the graph switch.
        int LockUID1 = 6 ;
        int LockUID2 = 7 ;
        int GraphUID1 = 9 ;
        int GraphUID2 = 11 ;

        // ResultCheck holds all four UIDs in one list. The after-call loop can then report every
        // card involved, whichever switch list it was staged in.
        List<int> ResultCheck = new List<int>();
        ResultCheck.Add(LockUID1);
        ResultCheck.Add(LockUID2);
        ResultCheck.Add(GraphUID1);
        ResultCheck.Add(GraphUID2);

        // 設定
        SetData.Install("SetCardFlagSwitch", null, "Clear");
        // Lock and graph UIDs go into separate lists under the same SetCardFlagSwitch setting,
        // which was cleared just before.
        SetData.InstallInt("SetCardFlagSwitch", LockUID1, "AddCardLockSwitchUID");
        SetData.InstallInt("SetCardFlagSwitch", LockUID2, "AddCardLockSwitchUID");
        SetData.InstallInt("SetCardFlagSwitch", GraphUID1, "AddCardGraphSwitchUID");
        SetData.InstallInt("SetCardFlagSwitch", GraphUID2, "AddCardGraphSwitchUID");


        // The staged lock list count bounds the loop below.
        int LockCount = TakeData.TakeInt("FlagSwitchSettingInfo", "CardLockSwitchUIDCount") ;
        Message += "CardGraphSwitchUIDCount=(" + LockCount + ")[ \n" ;
        for (int i = 0; i < LockCount; i++)
        {
            // Each staged UID is printed with its card name and its current LockFlag and
            // ClassUpDesignFlag values, before the switch call runs.
            string TmpUID = TakeData.Take("FlagSwitchSettingInfo", "CardLockSwitchUID", i.ToString()) ;
            Message += TmpUID + "," + TakeData.Take("CardTableDataByCardUID", "CardName", TmpUID) + ",Lock=" +  TakeData.Take("CardStatusInfo", "LockFlag", TmpUID) + ",Graph=" + TakeData.Take("CardStatusInfo", "ClassUpDesignFlag", TmpUID)+ " \n";
        }

        Message += "CardLockSwitchUIDCount=(" + LockCount + ")[ \n" ;
        for (int i = 0; i < LockCount; i++)
        {
            // Entries are read from the staged graph list by index, and printed in the same format
            // as the lock entries.
            string TmpUID = TakeData.Take("FlagSwitchSettingInfo", "CardGraphSwitchUID", i.ToString()) ;
            Message += TmpUID + "," + TakeData.Take("CardTableDataByCardUID", "CardName", TmpUID) + ",Lock=" +  TakeData.Take("CardStatusInfo", "LockFlag", TmpUID) + ",Graph=" + TakeData.Take("CardStatusInfo", "ClassUpDesignFlag", TmpUID)+ " \n";
        }
        Message += "]" ;
        Message += " \n";

        // The switch call is awaited here. The flags printed below are read only after it
        // completes.
        yield return StartCoroutine(Caller.CallCardFlagSwitchAPI());

        Message += " \n";
        // The four UIDs are reported in insertion order (6, 7, 9, 11), with LockFlag and
        // ClassUpDesignFlag read again.
        Message += "Check count=(" + ResultCheck.Count + ")[ \n" ;
        for (int i = 0; i < ResultCheck.Count; i++)
        {
            string TmpUID = ResultCheck[i].ToString();
            Message += TmpUID + "," + TakeData.Take("CardTableDataByCardUID", "CardName", TmpUID) + ",Lock=" +  TakeData.Take("CardStatusInfo", "LockFlag", TmpUID) + ",Graph=" + TakeData.Take("CardStatusInfo", "ClassUpDesignFlag", TmpUID)+ " \n";
        }
        Message += " \n";

        TransferMessage.SetText(Message);
    }

    // 所持アイテム確認用
    public IEnumerator Test_Lesson_MyItem_Progress()
    {
        // シリアライズデータが取れる燃料のインスタンス作成.
        APICall Caller = TotalDataManager.Instance.CallAPI;

        // 戻るインスタンス
        string Message = "User Lesson Test 状態確認： \n";

        // Homeの情報を取得：Itemの更新
        yield return StartCoroutine(Caller.CallHomeAPI());

        // 所持Item数確認
        int ItemTypeCount = TotalDataManager.Instance.playerdatamanager.GetItemsCount();
        // Items are counted and listed through playerdatamanager directly, not through TakeData.
        // This happens only after the Home call has finished.
        Message += "Now Current ItemType = " + ItemTypeCount ;
        Message += " \n";

        // 中身をリストで取得してしまう
        foreach (PlayerItemData TmpPlayerData in TotalDataManager.Instance.playerdatamanager.GetItems().Values)
        {
            // 中身を入れていく
            Message += "(" + TmpPlayerData.GetItemID() + ","  + TmpPlayerData.GetPossessionCount() + "),";
        }

        // The loop above writes each held item as "(ItemID,PossessionCount),", in the enumeration
        // order of the GetItems values.
        TransferMessage.SetText(Message);    
    }



    // lesson Only．  ItemTypeUPが発生しない設定にしたいときに使う
    // login以後
    public IEnumerator Test_Lesson_ItemOnly_Progress()
    {
        // シリアライズデータが取れる燃料のインスタンス作成.
        APICall Caller = TotalDataManager.Instance.CallAPI;
        // データ取得用にインスタンスを作成.
        TotalDataTake TakeData = TotalDataManager.Instance.TakeData;
        // SetData is used to stage the SetCardLesson parameters further down.
        TotalDataSet SetData = TotalDataManager.Instance.SetData;


        // 戻るインスタンス
        string Message = "User Lesson Test 状態確認： \n";

        // Homeの情報を取得：Itemの更新
        yield return StartCoroutine(Caller.CallHomeAPI());

        // cardデータを取得：EXP更新．
        yield return StartCoroutine(Caller.CallCardListAPI());

        // The target card UID. Home and CardList were both awaited above, before it is used.
        int TargetUID = 7;

        // 設定
        SetData.Install("SetCardLesson", null, "Clear");
        // The lesson target is set right after Clear, so the target is the only thing carried into
        // the following item-count calls.
        SetData.InstallInt("SetCardLesson", TargetUID, "LessonTargetUID");
        // Resource item slot 1 gets a count of 1 and slots 2 and 3 get 0. No AddLessonTrainingUID
        // is staged in this variant, so the lesson is fed by items alone.
        SetData.InstallInt("SetCardLesson", 1, "LessonResourceItemCount_1");
        SetData.InstallInt("SetCardLesson", 0, "LessonResourceItemCount_2");
        SetData.InstallInt("SetCardLesson", 0, "LessonResourceItemCount_3");

        // 設定_取得
        string TestGet = TakeData.Take("LessonSettingInfo", "LessonTargetUID");
        // Staged values are read back under LessonSettingInfo, a different key from the
        // SetCardLesson key used to write them.
        Message += "TargetUID:" +  TakeData.Take("LessonSettingInfo", "LessonTargetUID") + ",";
        Message += "Item_1:" +  TakeData.Take("LessonSettingInfo", "LessonResourceItemCount_1") + ",";
        Message += "Item_2:" +  TakeData.Take("LessonSettingInfo", "LessonResourceItemCount_2") + ",";
        Message += "Item_3:" +  TakeData.Take("LessonSettingInfo", "LessonResourceItemCount_3") + ",";

        // LessonTrainingUIDCount bounds the material loop. With no training UIDs added, the loop
        // body does not run for a zero count.
        int MaterialCount = TakeData.TakeInt("LessonSettingInfo", "LessonTrainingUIDCount") ;
        Message += "MaterialUID=[" ;
        for (int i = 0; i < MaterialCount; i++)
        {
            Message += TakeData.Take("LessonSettingInfo", "LessonTrainingUID", i.ToString()) + "," ;
        }
        Message += "]" ;
        Message += " \n";

        // The before snapshot: the card's Exp, plus the three LessonItemCount values from
        // LessonSelectionInfo.
        Message += "Before API EXP : " + TakeData.Take("CardStatusInfo", "Exp", TargetUID.ToString()) ;
        Message += ",Item1 Count : " + TakeData.Take("LessonSelectionInfo", "LessonItemCount_1") ;
        Message += ",Item2 Count : " + TakeData.Take("LessonSelectionInfo", "LessonItemCount_2") ;
        Message += ",Item3 Count : " + TakeData.Take("LessonSelectionInfo", "LessonItemCount_3") ;
        Message += " \n";
        // ExpUpPrediction is read before the call, so it can be set against the actual Exp change
        // printed afterwards.
        Message += "ExpUpPrediction:" + TakeData.Take("LessonSelectionInfo", "ExpUpPrediction") ;
        Message += " \n";

        Message += "Prediction :";
        // The predicted Level and LevelExpStatus are read from LessonSelectionInfo, keyed by the
        // target UID.
        Message += ", Level : " + TakeData.Take("LessonSelectionInfo", "Level",TargetUID.ToString()) ;
        Message += ", LevelExpStatus : " + TakeData.Take("LessonSelectionInfo", "LevelExpStatus",TargetUID.ToString()) ;
        Message += " \n";

        // The lesson call runs only after staging and the before snapshot are complete.
        yield return StartCoroutine(Caller.CallCardLessonAPI());

        Message += " \n";
        // Exp and the item counts are read again, so each can be compared with its before value.
        Message += "After API EXP : " + TakeData.Take("CardStatusInfo", "Exp", TargetUID.ToString()) ;
        Message += ",Item1 Count : " + TakeData.Take("LessonSelectionInfo", "LessonItemCount_1") ;
        Message += ",Item2 Count : " + TakeData.Take("LessonSelectionInfo", "LessonItemCount_2") ;
        Message += ",Item3 Count : " + TakeData.Take("LessonSelectionInfo", "LessonItemCount_3") ;
        Message += " \n";

        TransferMessage.SetText(Message);
    }

    // card chargeMode
    public IEnumerator Test_Lesson_CardOnly_Progress()
    {
        // シリアライズデータが取れる燃料のインスタンス作成.
        APICall Caller = TotalDataManager.Instance.CallAPI;
        // データ取得用にインスタンスを作成.
        TotalDataTake TakeData = TotalDataManager.Instance.TakeData;
        // SetData is used to stage a card-only lesson.
        TotalDataSet SetData = TotalDataManager.Instance.SetData;


        // 戻るインスタンス
        string Message = "User Lesson Test 状態確認： \n";

        // Homeの情報を取得：Itemの更新
        yield return StartCoroutine(Caller.CallHomeAPI());

        // cardデータを取得：EXP更新．
        yield return StartCoroutine(Caller.CallCardListAPI());

        // The target card UID for this variant.
        int TargetUID = 61 ;

        // 設定
        SetData.Install("SetCardLesson", null, "Clear");
        SetData.InstallInt("SetCardLesson", TargetUID, "LessonTargetUID");
        // A single material card, UID 1755, is added. No LessonResourceItemCount is set, so the
        // Item_1 to Item_3 values printed below reflect only the Clear.
        SetData.InstallInt("SetCardLesson", 1755, "AddLessonTrainingUID");


        // 設定_取得
        string TestGet = TakeData.Take("LessonSettingInfo", "LessonTargetUID");
        // The staged target and item counts are read back through LessonSettingInfo.
        Message += "TargetUID:" +  TakeData.Take("LessonSettingInfo", "LessonTargetUID") + ",";
        Message += "Item_1:" +  TakeData.Take("LessonSettingInfo", "LessonResourceItemCount_1") + ",";
        Message += "Item_2:" +  TakeData.Take("LessonSettingInfo", "LessonResourceItemCount_2") + ",";
        Message += "Item_3:" +  TakeData.Take("LessonSettingInfo", "LessonResourceItemCount_3") + ",";

        // The read-back material list should show the one UID added above.
        int MaterialCount = TakeData.TakeInt("LessonSettingInfo", "LessonTrainingUIDCount") ;
        Message += "MaterialUID=[" ;
        for (int i = 0; i < MaterialCount; i++)
        {
            Message += TakeData.Take("LessonSettingInfo", "LessonTrainingUID", i.ToString()) + "," ;
        }
        Message += "]" ;
        Message += " \n";


        // The current Level and LevelExpStatus are read from CardStatusLevelInfo. This lets them
        // be compared with the predicted values read from LessonSelectionInfo further down.
        Message += "Before API EXP : " + TakeData.Take("CardStatusInfo", "Exp", TargetUID.ToString()) ;
        Message += ", Level : " + TakeData.Take("CardStatusLevelInfo", "Level",TargetUID.ToString()) ;
        Message += ", LevelExpStatus : " + TakeData.Take("CardStatusLevelInfo", "LevelExpStatus",TargetUID.ToString()) ;
        Message += " \n";
        Message += " \n";
        
        // The predicted Exp gain for the staged lesson, read before the call.
        Message += "ExpUpPrediction:" + TakeData.Take("LessonSelectionInfo", "ExpUpPrediction") ;
        Message += " \n";

        Message += "Prediction :";
        // The predicted Level and LevelExpStatus, keyed by the target UID.
        Message += ", Level : " + TakeData.Take("LessonSelectionInfo", "Level",TargetUID.ToString()) ;
        Message += ", LevelExpStatus : " + TakeData.Take("LessonSelectionInfo", "LevelExpStatus",TargetUID.ToString()) ;
        Message += " \n";

        // The lesson call is awaited before the after values are read.
        yield return StartCoroutine(Caller.CallCardLessonAPI());

        Message += " \n";
        // Exp and the CardStatusLevelInfo level fields are read again, so they can be set against
        // both the before values and the prediction.
        Message += "After API EXP : " + TakeData.Take("CardStatusInfo", "Exp", TargetUID.ToString()) ;
        Message += ", Level : " + TakeData.Take("CardStatusLevelInfo", "Level",TargetUID.ToString()) ;
        Message += ", LevelExpStatus : " + TakeData.Take("CardStatusLevelInfo", "LevelExpStatus",TargetUID.ToString()) ;
        Message += " \n";

        TransferMessage.SetText(Message);
    }

    // login以後
    public IEnumerator Test_Lesson_Progress()
    {
        // シリアライズデータが取れる燃料のインスタンス作成.
        APICall Caller = TotalDataManager.Instance.CallAPI;
        // データ取得用にインスタンスを作成.
        TotalDataTake TakeData = TotalDataManager.Instance.TakeData;
        // SetData is used to stage a lesson that uses both training cards and item counts.
        TotalDataSet SetData = TotalDataManager.Instance.SetData;


        // 戻るインスタンス
        string Message = "User Lesson Test 状態確認： \n";

        // The target card UID for this lesson.
        int TargetUID = 17 ;

        // The target's Exp is read before staging, which leaves the staging steps out of the
        // before value.
        Message += "Before API EXP : " + TakeData.Take("CardStatusInfo", "Exp", TargetUID.ToString()) ;
        Message += " \n";

        // 設定
        SetData.Install("SetCardLesson", null, "Clear");
        // Two training cards, 1113 and 1114, are added in order. All three resource item counts
        // are then set to 0.
        SetData.InstallInt("SetCardLesson", TargetUID, "LessonTargetUID");
        SetData.InstallInt("SetCardLesson", 1113, "AddLessonTrainingUID");
        SetData.InstallInt("SetCardLesson", 1114, "AddLessonTrainingUID");
        SetData.InstallInt("SetCardLesson", 0, "LessonResourceItemCount_1");
        SetData.InstallInt("SetCardLesson", 0, "LessonResourceItemCount_2");
        SetData.InstallInt("SetCardLesson", 0, "LessonResourceItemCount_3");

        // 設定_取得
        string TestGet = TakeData.Take("LessonSettingInfo", "LessonTargetUID");
        // The staged target and item counts are read back through LessonSettingInfo.
        Message += "TargetUID:" +  TakeData.Take("LessonSettingInfo", "LessonTargetUID") + ",";
        Message += "Item_1:" +  TakeData.Take("LessonSettingInfo", "LessonResourceItemCount_1") + ",";
        Message += "Item_2:" +  TakeData.Take("LessonSettingInfo", "LessonResourceItemCount_2") + ",";
        Message += "Item_3:" +  TakeData.Take("LessonSettingInfo", "LessonResourceItemCount_3") + ",";

        // The staged training UID count bounds the loop that prints them.
        int MaterialCount = TakeData.TakeInt("LessonSettingInfo", "LessonTrainingUIDCount") ;
        Message += "MaterialUID=[" ;
        for (int i = 0; i < MaterialCount; i++)
        {
            Message += TakeData.Take("LessonSettingInfo", "LessonTrainingUID", i.ToString()) + "," ;
        }
        Message += "]" ;
        Message += " \n";

        // The lesson call is awaited, and only then is Exp read again.
        yield return StartCoroutine(Caller.CallCardLessonAPI());

        Message += " \n";
        // The after value is printed on its own line, for comparison with the before Exp.
        Message += "After API EXP : " + TakeData.Take("CardStatusInfo", "Exp", TargetUID.ToString()) ;
        Message += " \n";

        TransferMessage.SetText(Message);
    }

    // login以後
    public IEnumerator Test_Party_Progress()
    {
        // シリアライズデータが取れる燃料のインスタンス作成.
        APICall Caller = TotalDataManager.Instance.CallAPI;

        // login以後
        // cardデータを取得：EXP更新．
        yield return StartCoroutine(Caller.CallCardListAPI());

        // 戻るインスタンス
        string Message = "User Party Test 状態確認： \n";

        // データ取得用にインスタンスを作成.
        TotalDataTake TakeData = TotalDataManager.Instance.TakeData;

        // Both logs read the Exp of card UID 6 with identical arguments, one right after the
        // other.
        Debug.Log("XXX TEST 1 " + TakeData.Take("CardStatusInfo", "Exp", 6.ToString()));
        Debug.Log("XXX TEST 2 " + TakeData.Take("CardStatusInfo", "Exp", 6.ToString()));

        // The three party categories. Each string is the key passed to PartyCount and to every
        // PartyStatusInfo read.
        string[] NowType = { "Etude", "Audition", "Favorite" };
        for (int m = 0; m < NowType.Length; m++)
        {
            // The number of parties in the current category, which bounds the inner loop.
            int PartyCount = TakeData.TakeInt("PartyBasicInfo", "PartyCount", NowType[m]);

            Message += NowType[m] + " Party数: " + PartyCount + " \n";
            
            // Party numbers are 1-based. The loop runs i from 1 to PartyCount inclusive and passes
            // it as a string, so a count of 3 gives "1", "2" and "3".
            for (int i = 1; i <= PartyCount; i++)
            {
                // TypeCode, No and Name are read by category and party number.
                Message += "TypeCode:" +  TakeData.Take("PartyStatusInfo", "TypeCode", NowType[m], i.ToString()) + ",";
                Message += "No:" +  TakeData.Take("PartyStatusInfo", "No", NowType[m], i.ToString()) + ",";
                // The TypeCode and No are also written to the debug log, one entry per party.
                Debug.Log("Test Now Code=" + TakeData.Take("PartyStatusInfo", "TypeCode", NowType[m], i.ToString())
                    + ", No=" + TakeData.Take("PartyStatusInfo", "No", NowType[m], i.ToString())  + ",");
                Message += "Name:" +  TakeData.Take("PartyStatusInfo", "Name", NowType[m], i.ToString()) + ",";
                Message += "Member:[";
                // Main members are read for five fixed slots, 0 to 4, whatever the party holds.
                // Sub members are instead bounded by SubCardUIDCount.
                for (int j = 0; j < 5; j++)
                {
                    // メンバー
                    string CardUID = TakeData.Take("PartyStatusInfo", "MemberCardUID", NowType[m], i.ToString(), j.ToString());
                    Message += "(" + CardUID + ")";
                    // The character name lookup passes null as the third key and the card UID as
                    // the fourth.
                    Message += TakeData.Take("CharaTableDataByCardUID","CharacterName",null,CardUID) + ",";
                }
                Message += "]";
                Message += " \n";

                Message += "SubMemeber:[";
                // SubCardUIDCount is read per party. If it is zero, the sub member section prints
                // "[]".
                int SubCount = TakeData.TakeInt("PartyStatusInfo", "SubCardUIDCount", NowType[m], i.ToString());
                for (int j = 0; j < SubCount; j++)
                {
                    // サブメンバー
                    string CardUID = TakeData.Take("PartyStatusInfo", "SubCardUID", NowType[m], i.ToString(), j.ToString());
                    Message += "(" + CardUID + ")";
                    Message += TakeData.Take("CharaTableDataByCardUID","CharacterName",null,CardUID) + ",";
                }
                Message += "]";
                Message += " \n";

            }
            // Each category's block ends with a blank line.
            Message += " \n";
        }


        
        // The full report for all three categories is shown at once.
        TransferMessage.SetText(Message);      
    }

    
    // login以後
    public IEnumerator Test_Card_Offreco_Progress()
    {
        // シリアライズデータが取れる燃料のインスタンス作成.
        APICall Caller = TotalDataManager.Instance.CallAPI;
        // データ取得用にインスタンスを作成.
        TotalDataTake TakeData = TotalDataManager.Instance.TakeData;

        // Home and then CardList are awaited, in that order, before any card data is read.
        yield return StartCoroutine(Caller.CallHomeAPI());

        // login以後
        // cardデータを取得：EXP更新．
        yield return StartCoroutine(Caller.CallCardListAPI());

        // 戻るインスタンス
        string Message = "User Card_Offreco Test 状態確認： \n";

        // カードを何種類持っているか
        int CardCount = TakeData.TakeInt("CardMemberInfo", "CardCount");

        // CardCount is the number of cards the player holds, and it is printed first.
        Message += "Test Card 数: " + CardCount + " \n";

        Message += "UID:  \n";
        // 確認
        for (int i = 0; i < 5; i++)
        {
            // The index CardCount-1-i is combined with the extra "Intimacy" key, so the UIDs are
            // taken counting back from the end of that list. With CardCount 10, the loop reads
            // positions 9, 8, 7, 6 and 5.
            string TmpUID = TakeData.Take("CardStatusInfo", "UID", (CardCount - 1 - i).ToString(), "Intimacy");
            Message += "UID:[" + TmpUID ;
            // Rarity comes from the card table and Intimacy from the card status. Both are keyed
            // by the UID just read.
            string Rarity = TakeData.Take("CardTableDataByCardUID", "Rarity",TmpUID);
            Message += "r=" + Rarity + ", ";
            string Intimacy = TakeData.Take("CardStatusInfo", "Intimacy",TmpUID);
            Message += "i=" + Intimacy + ", ";
            Message += "]" ;
        }

        
        // Five entries are printed, all on one line.
        TransferMessage.SetText(Message);      
    }

    /// <summary>
    /// Measures how long three card data phases take: the CardList call, the UID reads and the
    /// per-card stat reads. Each timing is logged and appended to the report.
    /// </summary>
    public IEnumerator Test_CardSimple_Progress()
    {
        // シリアライズデータが取れる燃料のインスタンス作成.
        APICall Caller = TotalDataManager.Instance.CallAPI;
        // データ取得用にインスタンスを作成.
        TotalDataTake TakeData = TotalDataManager.Instance.TakeData;

        // Homeだけは呼ぶ
        yield return StartCoroutine(Caller.CallHomeAPI());

        // 戻るインスタンス
        string Message = "User CardSimple Test 状態確認： \n";

        // LastTimer marks the start of each measured phase. It is reset before every phase that
        // follows.
        System.DateTime LastTimer = System.DateTime.Now;

        // cardデータを取得：EXP更新．
        yield return StartCoroutine(Caller.CallCardListAPI());

        System.DateTime CurrentTimer = System.DateTime.Now;
        System.TimeSpan Differ = CurrentTimer.Subtract(LastTimer);
        // The line is wrapped in a Unity rich-text color tag, so it stands out in the console.
        string DebugLine = "<color=\"yellow\">" +"CardList spend  Time =" + Differ.TotalSeconds + " s" + "</color>";
        Debug.Log(DebugLine);
        Message += DebugLine + " \n";

        List<int> UIDs = new List<int>();

        int CardCount = TakeData.TakeInt("CardMemberInfo", "CardCount") ;
        
        // The number of cards processed is capped at 500. For example, 1200 cards gives 500, and
        // 300 gives 300.
        int MaxCount = CardCount > 500 ? 500 : CardCount ;
        LastTimer = System.DateTime.Now;

        // The return value is not used. The call is made once, just before the indexed UID reads
        // below.
        TakeData.Take("CardUIDInfo", "UIDSort", "Exp");

        for (int i = 0; i < MaxCount; i++)
        {
            // Positions 0 to MaxCount-1 are read into UIDs, in order.
            int UID = TakeData.TakeInt("CardUIDInfo", "UID", i.ToString());
            UIDs.Add(UID);
        }
        CurrentTimer = System.DateTime.Now;
        Differ = CurrentTimer.Subtract(LastTimer);
        // The elapsed time covers only the UID reads.
        DebugLine = "<color=\"yellow\">" +"CardCount[" + MaxCount + "] UID spend  Time =" + Differ.TotalSeconds + " s" + "</color>";
        Debug.Log(DebugLine);
        Message += DebugLine + " \n";

        LastTimer = System.DateTime.Now;

        // The list is walked backwards, from the last collected UID to the first.
        for (int i = MaxCount - 1; i >= 0; i--)
        {
            // Exp is read per UID, and the time is measured over all MaxCount reads.
            int Exp = TakeData.TakeInt("CardStatusInfo", "Exp", UIDs[i].ToString());
            Message += "(" + Exp + "), ";
        }
        CurrentTimer = System.DateTime.Now;
        Differ = CurrentTimer.Subtract(LastTimer);
        DebugLine = "<color=\"yellow\">" +"CardCount[" + MaxCount + "] Exp spend  Time =" + Differ.TotalSeconds + " s" + "</color>";
        Debug.Log(DebugLine);
        Message += DebugLine + " \n";
        
        LastTimer = System.DateTime.Now;
        
        for (int i = MaxCount - 1; i >= 0; i--)
        {
            // Level is read per UID from CardStatusLevelInfo, in the same reverse order.
            int Level = TakeData.TakeInt("CardStatusLevelInfo", "Level", UIDs[i].ToString());
            Message += "(" + Level + "), ";
        }

        CurrentTimer = System.DateTime.Now;
        Differ = CurrentTimer.Subtract(LastTimer);
        // This timing covers only the Level reads.
        DebugLine = "<color=\"yellow\">" +"CardCount[" + MaxCount + "] Level spend  Time =" + Differ.TotalSeconds + " s" + "</color>";
        Debug.Log(DebugLine);
        Message += DebugLine + " \n";
        // The report holds all three timings plus the Exp and Level values, and is shown only once
        // everything has been read.
        TransferMessage.SetText(Message);      
    }
}
