/*
 * Test coroutines that run game features against the server and print the resulting state as text.
 * Most of them first start one or more request coroutines on TotalDataManager's CallAPI and wait
 * for each with yield return StartCoroutine. They then read the refreshed values back through
 * TakeData, using string keys: a category, a field, and index or ID arguments turned into strings
 * with ToString. Each method builds one Message string and pushes it to TransferMessage.SetText,
 * sometimes several times, so each call replaces what was shown before. The friend test also
 * stages request inputs through SetData, and WaitForSeconds pauses separate the stages.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using fentaNor;
using Data;
using DG.Tweening;

public partial class TransferManager : MonoBehaviour
{

    /// <summary>
    /// -------- ゲーム状態チェック TEST   用途　> ログイン設定一覧 
    /// </summary>
    public IEnumerator Test_LogBo_Progress()
    {

        // CallAPI runs the server requests and TakeData reads back what is stored. Both are
        // fetched once from the TotalDataManager singleton and reused for every lookup below.
        var Caller = TotalDataManager.Instance.CallAPI;
        var TakeData = TotalDataManager.Instance.TakeData;

        // The header is shown before the request, so only this label is on screen while
        // CallHomeAPI runs. The full report replaces it at the end.
        string Message = "User LogBo Test 状態確認： \n";
        TransferMessage.SetText(Message);

        // Login bonus values are read only after this coroutine finishes, because yield return
        // StartCoroutine suspends this method until the home request completes.
        yield return StartCoroutine(Caller.CallHomeAPI());

        int PeriodCount;
        // The period bonus count bounds the loop below. A count of 0 skips the loop, and the
        // report then shows only the birthday flag line.
        PeriodCount= TakeData.TakeInt("LoginBonusInfo","PeriodBonusCount"); 
        Message += "期間限定ログボの数[" + PeriodCount + "]:";
        Message += "\n";

        for (int i = 0; i < PeriodCount; i++)
        {
            Message += "  >>";
            // Per-bonus fields are addressed by the loop index passed as a string, so "0" reads
            // the first period bonus entry, "1" the second, and so on.
            int TitleID= TakeData.TakeInt("LoginBonusInfo","PeriodBonus","PeriodBonusTitleID", i.ToString() );
            Message += "タイトルID[" + TitleID + "],";
            int LogFlag= TakeData.TakeInt("LoginBonusInfo","PeriodBonus","PeriodBonusFlag", i.ToString() );
            Message += "受取フラグ[" + LogFlag + "],";
            int DaysCount= TakeData.TakeInt("LoginBonusInfo","PeriodBonus","PeriodBonusDaysCount", i.ToString() );
            Message += "累積ログイン日数[" + DaysCount + "],";

            // Start and end times come from the title table, keyed by the TitleID just read rather
            // than by the loop index.
            string SDate = TakeData.Take("LogboPeriodTitleTableData", "OpenedTime", TitleID.ToString());
            string EDate = TakeData.Take("LogboPeriodTitleTableData", "ClosedTime", TitleID.ToString());
            Message += "期間[" + SDate + "=>" + EDate + "],";

            // The character line is keyed by both the title and the accumulated day count. For
            // example, a title with DaysCount 3 reads that title's entry for "3".
            string DispText= TakeData.Take("LogboPeriodTableData","CharaDispText",TitleID.ToString(),DaysCount.ToString());
            Message += "キャラ表示セリフ["+ DispText + "],";

            Message += "\n";
        }
        Message += "\n";

        int LogFlag2;
        // The birthday flag is a single value outside the period list, so it is read once after
        // the loop.
        LogFlag2 = TakeData.TakeInt("LoginBonusInfo", "BirthDayPeriodBonusFlag");
        Message += "誕生日ログボ受取フラグ[" + LogFlag2 + "],";

        Message += "\n";

        // This replaces the header-only text shown while the request was running.
        TransferMessage.SetText(Message);



        yield break;
    }


    /// <summary>
    /// -------- ゲーム状態チェック TEST  用途 >ユーザーカード表示リスト
    /// </summary>
    public IEnumerator Test_FilterCardList_Progress()
    {
        var Caller = TotalDataManager.Instance.CallAPI;
        var TakeData = TotalDataManager.Instance.TakeData;

        // CardCount is read only after the card list request completes, so both counts below
        // reflect that response.
        yield return StartCoroutine(Caller.CallCardListAPI());
        
        string Message = "User Filter Card List Test 状態確認： \n";

        // The unfiltered total is printed next to the filtered count, so the effect of the filter
        // can be compared.
        int TotalCardCount = TakeData.TakeInt("CardMemberInfo", "CardCount");
        Message += "TotalCardCount[" + TotalCardCount + "],";

        // The filter text is written as field:comma-separated values, with groups split by
        // semicolons. Here it selects units 1 and 2, rarities 2 and 4, and elements 3 and 4.
        string Filter = "Unit:1,2;Rarity:2,4;Element:3,4";
        // The same field is read again with the filter passed as the named Arg2 argument, and the
        // result bounds the loop below.
        int FilteredCardCount = TakeData.TakeInt("CardMemberInfo", "CardCount", Arg2: Filter );
        Message += "FilteredCardCount[" + FilteredCardCount + "],";

        Message += "\n";
        Message += "Check Card....";
        Message += "\n";

        for (int i=  0; i < FilteredCardCount; i++)
        {

            // Index FilteredCardCount - i - 1 walks the filtered positions from last to first:
            // with 3 matches the reads use "2", "1", "0". The CVLesson argument and the same
            // Filter string are passed so the index refers to the list selected by those
            // arguments.
            int UID = TakeData.TakeInt("CardStatusInfo", "UID" , (FilteredCardCount - i - 1).ToString() , "CVLesson" , Filter );

            Message += "UID[" + UID + "],";

            // The card tables are keyed by the UID returned above, so every field printed in this
            // iteration belongs to the same card.
            int Rarity= TakeData.TakeInt("CardTableDataByCardUID", "Rarity",UID.ToString());
            Message += "Rarity[" + Rarity + "],";

            int Element = TakeData.TakeInt("CardTableDataByCardUID", "Element", UID.ToString());
            Message += "Element[" + Element + "],";

            // Here null goes in the third key position and the UID in the fourth, unlike the
            // neighbouring card lookups that pass the UID third.
            int Group= TakeData.TakeInt("CharaTableDataByCardUID", "GroupCode",null, UID.ToString());
            Message += "Unit[" + Group + "],";

            // Status values are keyed by UID alone, not by the filtered index.
            int Exp =TakeData.TakeInt("CardStatusInfo", "Exp",UID.ToString());
            Message += "Exp[" + Exp + "],";
            int Fever =TakeData.TakeInt("CardStatusInfo", "FeverRaise",UID.ToString());
            Message += "Fever[" + Fever + "],";

            int CV = TakeData.TakeInt("CardStatusInfo", "CVLessonCount", UID.ToString() );
            Message +="CV[" + CV + "],";


            Message += "\n";
        }
        // SetText is called only here, so nothing is shown while the card list request runs.
        TransferMessage.SetText(Message);


        
        yield break;
    }



    //ガチャ
    public IEnumerator Test_Gacha_Progress()
    {

        var Caller = TotalDataManager.Instance.CallAPI;
        var TakeData = TotalDataManager.Instance.TakeData;
        string Message = "User Gacha Test 状態確認： \n";
        TransferMessage.SetText(Message);

        //ホーム
        yield return StartCoroutine(Caller.CallHomeAPI());

        //ガチャリスト
        yield return StartCoroutine(Caller.CallGachaListAPI());
        
        // Both requests have finished before this read. The title count bounds the outer loop.
        int GachaTitleIDCount = TakeData.TakeInt("GachaListTotalInfo", "GachaTitleIDCount");
        Message += "Total GachaTitleIDCount ：" + GachaTitleIDCount + " \n";
        for (int i=0 ; i< GachaTitleIDCount; i++)
        {
            // Titles are read by position. The per-title gacha count and the tab file name are
            // then keyed by the returned title ID, not by i.
            int GTitleID = TakeData.TakeInt("GachaListTotalInfo", "GachaTitleID", i.ToString() );
            int GCount = TakeData.TakeInt("GachaListTotalInfo", "GachaCountByTitleID", GTitleID.ToString() );
            Message += "GachaTitleID[" + GTitleID + "] Gacha Count ：" + GCount + ",";

            string TabName = TakeData.Take("GachaTitleTableData","TabFileName", GTitleID.ToString()  );
            Message += "TabFileName[" + TabName + "],";

            Message += "\n";
            Message += "  >>> ";
            for (int j = 0; j < GCount; j++)
            {
                // Each gacha ID is addressed by title ID plus the inner index j. The walk has two
                // levels: title i, then gacha j within that title, e.g. j from 0 to 2 when GCount
                // is 3.
                int GID = TakeData.TakeInt("GachaListTotalInfo", "GachaID", GTitleID.ToString(), j.ToString() );
                Message += " ...ID[" + GID + "],";

                // The values below come from two sources, GachaListInfo and GachaTableData, both
                // keyed by the same GID, and are printed side by side on one line.
                int GTitle = TakeData.TakeInt("GachaListInfo", "GachaTitleID", GID.ToString() );
                Message += "TitleID[" + GTitle + "],";

                int GSeq = TakeData.TakeInt("GachaTableData", "SequenceNo", GID.ToString() );
                Message += "No[" + GSeq + "],";


                int GCost = TakeData.TakeInt("GachaTableData", "CostCount", GID.ToString() );
                Message += "Cost[" + GCost + "],";
                int GRet = TakeData.TakeInt("GachaTableData", "ReturnCount", GID.ToString() );
                Message += "Return[" + GRet + "],";

                int GTGacha = TakeData.TakeInt("GachaListInfo", "TotalGachaCount", GID.ToString() );
                Message += "TotalGacha[" + GTGacha + "],";
                int GTodayGacha = TakeData.TakeInt("GachaListInfo", "TodayGachaCount", GID.ToString() );
                Message += "TodayGacha[" + GTodayGacha + "],";

                int GStepGroupID = TakeData.TakeInt("GachaTableData", "GachaStepGroupID", GID.ToString() );
                Message += "StepGroupID[" + GStepGroupID + "]=";

                int GStepID = TakeData.TakeInt("GachaListInfo", "GachaStepID", GID.ToString() );
                Message += "GachaStepID[" + GStepID + "]:";

                // A step ID of 0 takes the no-step branch, so nothing is read from the step table
                // for that gacha.
                if (GStepID == 0)
                {
                    Message += "...NO STEP!";
                }
                else
                {
                    // The code and both parameters are read from the step table, keyed by the
                    // current step ID.
                    int StepCode = TakeData.TakeInt("GachaStepTableData", "StepPrivilegeCode", GStepID.ToString());
                    int Prm1 = TakeData.TakeInt("GachaStepTableData", "StepPrivilegePRM1", GStepID.ToString());
                    int Prm2 = TakeData.TakeInt("GachaStepTableData", "StepPrivilegePRM2", GStepID.ToString());

                    Message += "...STEP("+StepCode+"):";
                    /*カテゴリにより読み取りが違う*/
                    GachaStepType Cat = CodeDefManager.Instance.GetGachaStepTypeFromIntCode(StepCode);

                    // CodeDefManager turns the integer code into a GachaStepType, then builds the
                    // appended text from that type with Prm1 and Prm2.
                    Message += CodeDefManager.Instance.GetFullExplanationFromGachaStepType(Cat, Prm1, Prm2);
                }

                Message += "\n";

            }

            Message += "\n";
        }



        // The full list stays on screen for 7.56 seconds. After that, Message is reassigned and
        // the draw report replaces it.
        TransferMessage.SetText(Message);
        yield return new WaitForSeconds(7.56f);

        //ガチャ引く
        Message = "User Gacha Start状態確認： \n";
        TransferMessage.SetText(Message);
        int OldMoney3 = TakeData.TakeInt("PlayerBasicInfo", "Money3");
        // The draw request takes two fixed arguments here. Its results are read only after it
        // completes.
        yield return StartCoroutine(Caller.CallGachaStartAPI(4, 15));


        // The result count bounds the loop. Each result's order, card ID and new flag are read by
        // the same position string.
        int GachaResultCount = TakeData.TakeInt("GachaResultInfo", "ResultCount");
        Message += "GachaResultCount[" + GachaResultCount + "]:";
        Message += "\n";
        for (int i = 0; i < GachaResultCount; i++)
        {
            int order = TakeData.TakeInt("GachaResultInfo", "Order", i.ToString() );
            Message += "Order[" + order + "],";

            int GachaCardID = TakeData.TakeInt("GachaResultInfo", "CardID", i.ToString() );
            Message += "CardID[" + GachaCardID + "],";

            int GachaNew = TakeData.TakeInt("GachaResultInfo", "NewFlag", i.ToString() );
            Message += "NewFlag[" + GachaNew + "],";
            Message += "\n";
        }

        int NewMoney3 = TakeData.TakeInt("PlayerBasicInfo", "Money3");
        // Prints before and after in one bracket, e.g. 3000 then 2700 gives "[3000 => 2700]".
        Message += "User Money Change:[" + OldMoney3 + " => " + NewMoney3 + "]";



        TransferMessage.SetText(Message);

        yield break;
    }



    //ショップ
    public IEnumerator Test_Shop_Progress()
    {

        var Caller = TotalDataManager.Instance.CallAPI;
        var TakeData = TotalDataManager.Instance.TakeData;
        string Message = "User Shop Test 状態確認： \n";
        TransferMessage.SetText(Message);

        //ホーム
        yield return StartCoroutine(Caller.CallHomeAPI());

        int Money1_OLD = TakeData.TakeInt("PlayerBasicInfo", "Money1");
        int Money2_OLD = TakeData.TakeInt("PlayerBasicInfo", "Money2");
        int Money3f_OLD = TakeData.TakeInt("PlayerBasicInfo", "Money3Free");
        int Money3p_OLD = TakeData.TakeInt("PlayerBasicInfo", "Money3Paid");

        // A 2.56 second pause between the home refresh and the shop list request.
        yield return new WaitForSeconds(2.56f);

        //どんな商品があんの？
        yield return StartCoroutine(Caller.CallShopListAPI());
        // Message is reassigned here, dropping the earlier header. The shop list and later the
        // purchase report are both appended to this one string.
        Message = "User ShopList API 状態確認： \n";
        // The shop count bounds the outer loop. A count of 0 leaves only the total line.
        int SCount = TakeData.TakeInt("ShopListInfo", "ShopCount");
        Message += "Total Shop Count ：" + SCount + " \n";

        for (int i=0;i< SCount;i++)
        {
            // Shops are read by position, and the returned ShopID keys the product count, the shop
            // name and every product lookup for that shop.
            int ShopID = TakeData.TakeInt("ShopListInfo","ShopID",i.ToString() );
            int ProductCount = TakeData.TakeInt("ShopProductListInfo", "ShopProductCount", ShopID.ToString());
            string ShopName = TakeData.Take("ShopTableData", "ShopName", ShopID.ToString());
            // The label prints the loop index i, not ShopID, so S_ID[0] is always the first listed
            // shop whatever its ID.
            Message += "S_ID[" + i + "](" + ShopName + ") Product Count ：" + ProductCount + " \n";

            for (int j = 0; j < ProductCount; j++)
            {
                // Product IDs are addressed by ShopID and position j. The purchase count is keyed
                // by ShopID and the product ID, not by j.
                int ShopProdID= TakeData.TakeInt("ShopProductListInfo", "ShopProductID", ShopID.ToString(), j.ToString());
                Message += ", P_ID:" + ShopProdID;

                int PCount = TakeData.TakeInt("ShopProductListInfo","TotalPurchaseCount", ShopID.ToString(),ShopProdID.ToString());
                Message += ", TPC:" + PCount;

                // The description comes from the product table, keyed only by product ID. Entries
                // in one shop are separated by "   ;  " on a single line.
                string Desc = TakeData.Take("ShopProductTableData", "ProductDesc", ShopProdID.ToString());
                Message += ", desc:["+Desc;

                Message += "]";

                Message += "   ;  ";


            }
            Message += " \n";
        }

        // The shop list is shown for 2.56 seconds before the purchase request runs.
        TransferMessage.SetText(Message);
        yield return new WaitForSeconds(2.56f);



        //商品購入
        yield return StartCoroutine(Caller.CallShopBuyAPI(1, 1,1));

        // Appended rather than reset, so the final text holds the shop list followed by the
        // purchase report.
        Message += "User ShopBuy API 状態確認： \n";

        int Money1_NEW = TakeData.TakeInt("PlayerBasicInfo", "Money1");
        int Money2_NEW = TakeData.TakeInt("PlayerBasicInfo", "Money2");
        int Money3f_NEW = TakeData.TakeInt("PlayerBasicInfo", "Money3Free");
        int Money3p_NEW = TakeData.TakeInt("PlayerBasicInfo", "Money3Paid");

        // Each balance prints as old then new; for example, Money1 of 100 before and 80 after
        // gives "Money1：(100)=>(80),".
        Message += "Money1：("+Money1_OLD + ")=>(" + Money1_NEW + "),";
        Message += "Money2：(" + Money2_OLD + ")=>(" + Money2_NEW + "),";
        Message += "Money3f：(" + Money3f_OLD + ")=>(" + Money3f_NEW + "),";
        Message += "Money3p：(" + Money3p_OLD + ")=>(" + Money3p_NEW + "),";

        Message += " \n";

        
        // The purchase count is reread with both the shop key and the product key set to "1".
        int PCount2 = TakeData.TakeInt("ShopProductListInfo", "TotalPurchaseCount", 1.ToString(), 1.ToString());
        Message+= "Purchace 状態確認：" + PCount2 ;
        
        TransferMessage.SetText(Message);

        yield break;
    }

    //アイテムメソッド
    public IEnumerator Test_Item_Progress()
    {

        var Caller = TotalDataManager.Instance.CallAPI;
        var TakeData = TotalDataManager.Instance.TakeData;
        string Message = "User Item LIST 状態確認： \n";
        // Only the header is shown during the pause and the item list request.
        TransferMessage.SetText(Message);



        yield return new WaitForSeconds(2.56f);

        //アイテムリスト実行
        yield return StartCoroutine(Caller.CallItemListAPI());

        //表示確認_・・・・　実際にはゲットされている
        int ListCount = 0;
        int ID = 0;
        // The item count bounds the loop. Each item ID is read by position, and that ID then keys
        // the possession count and the name lookup.
        ListCount = TakeData.TakeInt("ItemInfo", "MyItemCount");
        {

            Message += "Item Count：" + ListCount + " \n";

            for (int i = 0; i < ListCount; i++)
            {
                ID = TakeData.TakeInt("ItemInfo", "ItemID", i.ToString());
                Message += ",ID[" + ID + "]";
                int count = TakeData.TakeInt("ItemInfo", "PossessionCount", ID.ToString());
                Message += ",count[" + count + "]";
                string RealName = TakeData.Take("ItemTableData", "ItemName", ID.ToString());
                Message += ",name[" + RealName + "]";
                // Items are separated by an underscore marker rather than a newline, so all
                // entries run on after the count line.
                Message += "__________ __________";
            }

        }


        // The single SetText after the request replaces the header with the whole item list.
        TransferMessage.SetText(Message);



        yield break;
    }


    //ミッションメソッド
    public IEnumerator Test_Mission_Progress()
    {

        var Caller = TotalDataManager.Instance.CallAPI;
        var TakeData = TotalDataManager.Instance.TakeData;
        string Message = "User Mission  状態確認： \n";
        TransferMessage.SetText(Message);


        yield return new WaitForSeconds(2.56f);
        //ホーム実行
        yield return StartCoroutine(Caller.CallHomeAPI());
        // AchievedCount comes from the home request and is read before the mission list request
        // starts.
        int AcCount	= TakeData.TakeInt("PlayerMissionInfo", "AchievedCount");
        Message += "ホーム：AchievedCount：" + AcCount + " \n";
        //ミッションメソッド　表示確認
        yield return StartCoroutine(Caller.CallMissionListAPI());

        // These are the categories queried in both passes. Only these five values are reported; 5
        // through 8 are not in the list.
        int[] CategoryList = new int[]
        {
            1,
            2,
            3,
            4,
            9
        };

        for (int i = 0; i < CategoryList.Length; i++)
        {
            // The mission count is per category and bounds the inner loop for that category.
            int MCount = TakeData.TakeInt("MissionInfo", "MissionCount", CategoryList[i].ToString());
            Message += "Category[" + CategoryList[i] + "]" + "  MissionCount:" + MCount + " \n";

            for (int j = 0; j < MCount; j++)
            {
                // Mission IDs are addressed by category and position. MissionStatusInfo is keyed
                // by category plus MID, the name by MID alone, and the end time by the title ID
                // read from the status.
                int MID= TakeData.TakeInt("MissionInfo", "MissionID", CategoryList[i].ToString(), j.ToString());

                //入り口はMID数値
                int TID = TakeData.TakeInt("MissionStatusInfo", "TitleID", CategoryList[i].ToString(), MID.ToString());
                Message += "MissionID[" + MID ;
                Message += "]";
                Message += "TitleID[" + TID ;
                Message += "]";
                int MST = TakeData.TakeInt("MissionStatusInfo", "MissionStatus", CategoryList[i].ToString(), MID.ToString());
                Message += "st.:" + MST;
                Message += ",";
                string MName = TakeData.Take("MissionTableData", "MissionName", MID.ToString());
                Message += "name.:" + MName;
                Message += ",";
                // The end time comes from the title table, so missions sharing a TitleID print the
                // same EndTime.
                string MTime = TakeData.Take("MissionTitleTableData","EndTime" , TID.ToString());
                Message += "EndTime.:" + MTime;
                Message += ",";
                Message += " \n";
            }
            
        }

            // A one-element ID array is passed to the receive request, with null as its second
            // argument.
            int[] IDs = new int[1]
            {
                3
            };
        //ミッションぽちっと送信
        yield return StartCoroutine(Caller.CallMissionReceiveAPI(IDs,null));


        //受け取り後
        for (int i = 0; i < CategoryList.Length; i++)
        {
            // The second pass repeats the first exactly but runs after the receive request. Both
            // passes are appended to the same Message, so statuses before and after can be
            // compared.
            int MCount = TakeData.TakeInt("MissionInfo", "MissionCount", CategoryList[i].ToString());
            Message += "Category[" + CategoryList[i] + "]" + "  MissionCount:" + MCount + " \n";

            for (int j = 0; j < MCount; j++)
            {
                int MID = TakeData.TakeInt("MissionInfo", "MissionID", CategoryList[i].ToString(), j.ToString());

                //入り口はMID数値
                int TID = TakeData.TakeInt("MissionStatusInfo", "TitleID", CategoryList[i].ToString(), MID.ToString());
                Message += "MissionID[" + MID;
                Message += "]";
                Message += "TitleID[" + TID;
                Message += "]";
                int MST = TakeData.TakeInt("MissionStatusInfo", "MissionStatus", CategoryList[i].ToString(), MID.ToString());
                Message += "st.:" + MST;
                Message += ",";
                string MName = TakeData.Take("MissionTableData", "MissionName", MID.ToString());
                Message += "name.:" + MName;
                Message += ",";
                string MTime = TakeData.Take("MissionTitleTableData", "EndTime", TID.ToString());
                Message += "EndTime.:" + MTime;
                Message += ",";
                Message += " \n";
            }
        }

        // The only SetText after the header, so nothing but the header is shown during all three
        // requests.
        TransferMessage.SetText(Message);

        yield break;
    }






    //フレンド管理 リスト表示
    public IEnumerator Test_Friend_Progress()
    {

        var Caller = TotalDataManager.Instance.CallAPI;
        var TakeData = TotalDataManager.Instance.TakeData;
        // SetData stages inputs in the SetFriend category before the search and add requests
        // below.
        var SetData = TotalDataManager.Instance.SetData;

        string Message = "User Friend LIST 状態確認： \n";
        TransferMessage.SetText(Message);

        yield return new WaitForSeconds(2.56f);
        /*******************リストコール・・・・　誰かいるかどうか不明*/
        yield return StartCoroutine(Caller.CallFriendAPI(0));

        //リスト描画
        int ListCount = 0;

        // The count is read after the list request. Each entry below is read by position with the
        // LoginTime key.
        ListCount = TakeData.TakeInt("FriendListInfo", "FriendCount");
        Message += "Friend Count：" + ListCount + " \n";

        // The same sort key is passed with every positional lookup, so index i refers to the list
        // selected by that key.
        string SortType = "LoginTime";
        for (int i = 0; i < ListCount; i++)
        {
            // The returned ID is a string and keys every FriendInfo and FriendCardInfo lookup for
            // this entry.
            string frid = TakeData.Take("FriendListInfo", "FriendID", i.ToString(), SortType);
            Message += "ID[" + frid + "]";
            Message += "Status[" + TakeData.Take("FriendInfo", "FriendDispStatus", frid) + "]";
            Message += "ok[" + TakeData.Take("FriendInfo", "FriendOKTime", frid) + "]";
            Message += "log[" + TakeData.Take("FriendInfo", "LoginTime", frid) + "]";
            Message += "Rank[" + TakeData.Take("FriendInfo", "Rank", frid) + "]";
            Message += "Title[" + TakeData.Take("FriendInfo", "Title", frid) + "]";

            Message += "uRank:";
            // Ranks are read for keys "1" through "6" inclusive, six values per friend. The later
            // passes read only key "2".
            for(int j=1;j<=6;j++)
            {
                Message +="["+ TakeData.Take("FriendInfo", "URank", frid, j.ToString())+"]";
            }

            // The card count bounds the card loop. Cards are addressed by friend ID and position.
            int CardCount = TakeData.TakeInt("FriendInfo", "CardsCount", frid);
            Message += "card(" + CardCount + "):";
            for (int j = 0; j < CardCount; j++)
            {
                Message += TakeData.Take("FriendCardInfo", "CardID", frid, j.ToString()) + ",";
            }
            Message += " \n";
        }

        // The friend list is then shown for 15.56 seconds before the search results are appended.
        TransferMessage.SetText(Message);

        /*▲▲▲▲▲▲▲▲▲▲▲▲ここまでfriendList ▲▲▲▲▲▲▲▲▲▲▲　*/
        //▼▼▼▼▼▼▼▼▼▼▼▼▼▼ここから　search▼▼▼▼▼▼▼▼▼▼▼▼
        //リストか検索か　2
        yield return new WaitForSeconds(15.56f);

        // Search results are appended after a separator, so Message keeps the friend list above
        // them.
        Message += "*************************************************** \n";
        Message += "User Friend Search 指定ID 状態確認： \n";
        string IDserched = "840716618";
        // The search ID is written into SetFriend under SetSearchID before CallFriendSearchAPI(2)
        // starts, so it is in place when that request runs.
        SetData.Install("SetFriend", IDserched, "SetSearchID");

        yield return StartCoroutine(Caller.CallFriendSearchAPI(2)); //2は指定IDで検索

        // FriendListInfo is read again after the search, so ListCount now holds the search result
        // count rather than the friend list count.
        ListCount = TakeData.TakeInt("FriendListInfo", "FriendCount");
        Message += "Result Count：" + ListCount + " \n";

        SortType = "LoginTime";
        for (int i = 0; i < ListCount; i++)
        {
            string frid = TakeData.Take("FriendListInfo", "FriendID", i.ToString(), SortType);
            Message += "ID[" + frid + "]";
            Message += "Status[" + TakeData.Take("FriendInfo", "FriendDispStatus", frid) + "]";
            Message += "ok[" + TakeData.Take("FriendInfo", "FriendOKTime", frid) + "]";
            Message += "log[" + TakeData.Take("FriendInfo", "LoginTime", frid) + "]";
            Message += "Rank[" + TakeData.Take("FriendInfo", "Rank", frid) + "]";

            // Only rank key "2" is printed for search results.
            Message += "uRank_2[" + TakeData.Take("FriendInfo", "URank", frid,"2") + "]";


            int CardCount = TakeData.TakeInt("FriendInfo", "CardsCount", frid);
            Message += "card(" + CardCount + "):";
            for (int j = 0; j < CardCount; j++)
            {
                Message += TakeData.Take("FriendCardInfo", "CardID", frid, j.ToString()) + ",";
            }
            Message += " \n";
        }

        TransferMessage.SetText(Message);




        /*▲▲▲▲▲▲▲▲▲▲▲▲ここまでfriendsearch▲▲▲▲▲▲▲▲▲▲▲　*/
        //▼▼▼▼▼▼▼▼▼▼▼▼▼▼ここから　search（ランダム）▼▼▼▼▼▼▼▼▼▼▼▼
        //　フレンド検索実施　１は　ランダム
        string AddingFriendID = string.Empty;
        Message += "*************************************************** \n";
        Message += "User Friend Search Random 状態確認： \n";

        // The random search reuses the same FriendListInfo fields, so the lookups below read its
        // results.
        yield return StartCoroutine(Caller.CallFriendSearchAPI(1));//1はランダム検索

        ListCount = TakeData.TakeInt("FriendListInfo", "FriendCount");
        Message += "Result List Count：" + ListCount + " \n";

        SortType = "LoginTime";
        for (int i = 0; i < ListCount; i++)
        {
            string frid = TakeData.Take("FriendListInfo", "FriendID", i.ToString(), SortType);
            Message += "ID[" + frid + "]";
            Message += "Status[" + TakeData.Take("FriendInfo", "FriendDispStatus", frid) + "]";
            Message += "ok[" + TakeData.Take("FriendInfo", "FriendOKTime", frid) + "]";
            Message += "log[" + TakeData.Take("FriendInfo", "LoginTime", frid) + "]";
            Message += "Rank[" + TakeData.Take("FriendInfo", "Rank", frid) + "]";
            Message += "uRank_2[" + TakeData.Take("FriendInfo", "URank", frid, "2") + "]";

            int CardCount = TakeData.TakeInt("FriendInfo", "CardsCount", frid);
            Message += "card(" + CardCount + "):";
            for (int j = 0; j < CardCount; j++)
            {
                Message += TakeData.Take("FriendCardInfo", "CardID", frid, j.ToString()) + ",";
            }
            Message += " \n";

            // AddingFriendID is overwritten on every iteration, so after the loop it holds the
            // last listed result. With 0 results it stays the empty string set above.
            AddingFriendID = frid;
        }

        TransferMessage.SetText(Message);

        /*▲▲▲▲▲▲▲▲▲▲▲▲ここまでSearchBlank▲▲▲▲▲▲▲▲▲▲▲　*/

        //▼▼▼▼▼▼▼▼▼▼▼▼▼▼ここからフレンド追加試行▼▼▼▼▼▼▼▼▼▼▼▼
        Message += "*************************************************** \n";
        Message += "User Friend API 試してFriend 追加：" + AddingFriendID + " \n";

        // The selection is cleared and then given the one chosen ID, so the staged selection holds
        // only that ID. If the random search returned nothing, the ID installed is the empty
        // string.
        SetData.Install("SetFriend", null, "ClearFriendIDSelection");
        SetData.Install("SetFriend", AddingFriendID, "AddFriendIDSelection");


        // After the add request, ListCount is reread and the full list printed again with the same
        // fields as the search passes.
        yield return  StartCoroutine(Caller.CallFriendAPI(1));//1は追加
        ListCount = TakeData.TakeInt("FriendListInfo", "FriendCount");
        Message += "Friend Count：" + ListCount + " \n";

        SortType = "LoginTime";
        for (int i = 0; i < ListCount; i++)
        {
            string frid = TakeData.Take("FriendListInfo", "FriendID", i.ToString(), SortType);
            Message += "ID[" + frid + "]";
            Message += "Status[" + TakeData.Take("FriendInfo", "FriendDispStatus", frid) + "]";
            Message += "ok[" + TakeData.Take("FriendInfo", "FriendOKTime", frid) + "]";
            Message += "log[" + TakeData.Take("FriendInfo", "LoginTime", frid) + "]";
            Message += "Rank[" + TakeData.Take("FriendInfo", "Rank", frid) + "]";
            Message += "uRank_2[" + TakeData.Take("FriendInfo", "URank", frid, "2") + "]";

            int CardCount = TakeData.TakeInt("FriendInfo", "CardsCount", frid);
            Message += "card(" + CardCount + "):";
            for (int j = 0; j < CardCount; j++)
            {
                Message += TakeData.Take("FriendCardInfo", "CardID", frid, j.ToString()) + ",";
            }
            Message += " \n";
            AddingFriendID = frid;
        }
        TransferMessage.SetText(Message);

        // The final text stays on screen for 5.56 seconds before the coroutine ends.
        yield return new WaitForSeconds(5.56f);



        yield break;
    }



    //収集メソッドテスト
    public IEnumerator Test_Scenario3_Progress()
    {
        // Only TakeData is used and no request runs, so the value comes from whatever scenario
        // data is already stored.
        var TakeData = TotalDataManager.Instance.TakeData;
        string Message = "User Test_Scenario3_Progress Unlock Test 状態確認： \n";

        int UnitScenarioID;
        int UnitScenarioNo;




        UnitScenarioID = 2;
        UnitScenarioNo = 2;
        // The criterion is keyed by scenario ID 2 and scenario number 2, both passed as strings.
        int Point = TakeData.TakeInt("UnitScenarioInfo", "UnitRankCriteria", UnitScenarioID.ToString(), UnitScenarioNo.ToString());
        Message += "Unit Story Check ScenarioID：" + UnitScenarioID + ",ScenarioNo:" + UnitScenarioNo + ",UnitRankCriteria:" + Point +" \n";


        TransferMessage.SetText(Message);

        yield return new WaitForSeconds(5.56f);

        yield break;
    }
    //ScenarioCard
    public IEnumerator Test_ScenarioCard_Progress()
    {

        var Caller = TotalDataManager.Instance.CallAPI;

        var TakeData = TotalDataManager.Instance.TakeData;
        string Message = "User Test_Scenario3_Progress Unlock Test 状態確認： \n";


        // ユーザーのデータ最新化
        yield return StartCoroutine(Caller.CallHomeAPI());
        // Home, card list and scenario list are refreshed in this order, each finishing before the
        // next starts and before any scenario lookup.
        yield return StartCoroutine(Caller.CallCardListAPI());
        yield return StartCoroutine(Caller.CallScenarioListAPI());


        /*  カードシナリオの解禁状態を確認する
            これ　IDじゃなくて編成番号で聞かないとだめ
            CardID / IsUnlocked*/

        for (int i = -1; i < 5 ; i++)
        {
            // i runs from -1 through 4, six lookups, each keyed by i as a string, with one line
            // per key.
            int SenarioSiori = TakeData.TakeInt("ScenarioInfoByCardID", "ScenarioID", i.ToString());
            Message += "cardID " + i + " ScenarioID：" + SenarioSiori + " \n";

        }

        /*  キャラシナリオの解禁状態を確認する
          これ　IDじゃなくて編成番号で聞かないとだめ
          CardID / IsUnlocked*/

        for (int i = -1; i < 32; i++)
        {
            // i runs from -1 through 31, 33 lookups. Entries are separated by spaces with no
            // newline, so they all run together after the card lines.
            int OpenedCount = TakeData.TakeInt("ScenarioInfoByCharaID", "OpenedScenarioCount", i.ToString());
            Message += "charaID " + i + " ScenarioOpenedCount" + OpenedCount+ "         " ;

        }


        // The single SetText shows both loops together. The text then stays on screen for 5.56
        // seconds.
        TransferMessage.SetText(Message);

        yield return new WaitForSeconds(5.56f);

        yield break;
    }

    //scenariocard2部
    public IEnumerator Test_SpotTalk2_Progress()
    {
        var Caller = TotalDataManager.Instance.CallAPI;
        var TakeData = TotalDataManager.Instance.TakeData;
        string Message = "User Test_SpotTalk_Progress Unlock Test 状態確認： \n";

        // The same three refreshes as the previous test run before the lookup.
        yield return StartCoroutine(Caller.CallHomeAPI());
        yield return StartCoroutine(Caller.CallCardListAPI());
        yield return StartCoroutine(Caller.CallScenarioListAPI());



        // One voice ID is read from VoiceTableData, with two parameter strings passed as keys, and
        // only that single value is printed.
        int voice1 = TakeData.TakeInt("VoiceTableData", "VoiceIDByParam3", "250", "312");

        Message += "ID:"+ voice1;

        TransferMessage.SetText(Message);

        yield return new WaitForSeconds(5.56f);
        
        yield break;
    }
}
