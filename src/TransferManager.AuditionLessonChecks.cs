/*
 * Runs two on-screen test flows that call the game's data-manager APIs and print the values those
 * calls leave in the shared TakeData store into one text element. StartTest launches either flow
 * by its coroutine's name. Test_Audition_Progress steps through card list, etude list, audition
 * ready, start and end calls. After each call it builds a report string, shows it with SetText and
 * waits so it stays readable. It stops early when a flag read after ready, start or end says the
 * flow cannot continue. Test_CVLesson_Progress refreshes home and card data, then reports one
 * card's status, items and lesson requirements.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public partial class TransferManager : MonoBehaviour
{
    /// <summary>
    /// Text target for every report in both tests. It is also handed to the etude list, audition
    /// ready, start and end API coroutines, while the home and card list calls get null instead.
    /// </summary>
    [SerializeField] private TextController TransferMessage;
    private int Count;

    // The scene's test buttons start a test by its coroutine's name.
    public void StartTest(string test)
    {
        // Unity's string overload looks up an IEnumerator method with this exact name on this
        // MonoBehaviour, so the button argument must match it exactly, for example
        // "Test_Audition_Progress". A name that matches nothing starts no coroutine.
        StartCoroutine(test);
    }

    /// <summary>
    /// Audition flow: ready, start and end run in that order, and each later stage reads keys that
    /// only the earlier calls fill. The one Message string is reset at each stage header and grown
    /// by concatenation. Waits of a few seconds between stages keep each report on screen before
    /// the next SetText replaces it.
    /// </summary>
    public IEnumerator Test_Audition_Progress ()
    {
        string Message = "User Audition Test 状態確認： \n";
        // Both references come from the same TotalDataManager singleton and are fetched once.
        // Every later read goes through this TakeData, so what it returns depends on the API calls
        // that have finished by then.
        Data.TotalDataTake TakeData = fentaNor.SingletonMonoBehaviour<Data.TotalDataManager>.Instance.TakeData;
        Data.APICall Caller = fentaNor.SingletonMonoBehaviour<Data.TotalDataManager>.Instance.CallAPI;

        // Yielding on the nested StartCoroutine pauses this flow until the card list call
        // completes. This makes sure the card data is loaded before anything else runs.
        yield return StartCoroutine(Caller.CallCardListAPI(null));

        //----------------------------------------------------------
        //一覧状態取得 -------------------------------------------------
        //----------------------------------------------------------
        Message = "Audition Ready API 状態確認：(League情報も欲しいため、EtudeListも呼ぶ) \n";
        // Assignment rather than append, so the header built at the start of the method is dropped
        // before anything is shown.
        TransferMessage.SetText(Message);
        yield return new WaitForSeconds(2.56f);

        // The etude list call must finish before the report below, because the EtudeListStatusInfo
        // keys and the league ID used for the table lookups come from it.
        yield return StartCoroutine(fentaNor.SingletonMonoBehaviour<Data.EtudeDataManager>.Instance.CallEtudeListAPI(TransferMessage));
        yield return new WaitForSeconds(0.56f);


        // Fixed league ID sent to the ready call and reused later for the start call, so changing
        // it here changes both requests.
        int TargetLeagueID = 4;
        yield return StartCoroutine(fentaNor.SingletonMonoBehaviour<Data.AuditionDataManager>.Instance.CallAuditionReadyAPI(TargetLeagueID, TransferMessage));

        //WaitForSeconds
        yield return new WaitForSeconds(2.56f);

        Message = "Audition Ready API DATA確認： \n";

        // TakeInt gives the flag as a number. Only the value 1 ends the test here; any other
        // value, including 0, lets the flow continue.
        int FlagLeagueClosed = TakeData.TakeInt("AuditionReadyBasicInfo", "FlagLeagueClosed");
        Message = Message + "FlagLeagueClosed: " + FlagLeagueClosed + " \n";

        if (FlagLeagueClosed == 1) {
            Message = Message + "ERROR: FlagLeagueClosed == 1 END! \n";

            TransferMessage.SetText(Message);
            yield break;
        }

        //まずEtudeList内容
        {
            Message = Message + " \n";

            // The league ID is read back as text from the etude data, not taken from
            // TargetLeagueID. That text keys G2LeagueTableData for the name and class group. The
            // class group plus LeagueClass then key G2LeagueClassTableData for the up-reward.
            string TargetLeagueIDText = TakeData.Take("EtudeListStatusInfo", "LeagueID");          
            string LeaguePoint = TakeData.Take("EtudeListStatusInfo", "LeaguePoint");
            string LeagueClass = TakeData.Take("EtudeListStatusInfo", "ClassInfo", "Class");
            string ClassGroupID = TakeData.Take("G2LeagueTableData", "ClassGroupID", TargetLeagueIDText);
            Message = Message + "LeagueID: "+TargetLeagueIDText+"(Name="+TakeData.Take("G2LeagueTableData", "LeagueName", TargetLeagueIDText)+"),Point:"+LeaguePoint+"(Class="+LeagueClass+",status ="+TakeData.Take("EtudeListStatusInfo", "ClassInfo", "ClassPointStatus")+"),UpReward:"+TakeData.Take("G2LeagueClassTableData", "ClassUpRewardID", ClassGroupID, LeagueClass)+" \n";
            Message = Message + "League Class Info: ,FromStart = " + TakeData.Take("EtudeListStatusInfo", "ClassInfo", "ClassPointFromStart") + ",ToEnd = " + TakeData.Take("EtudeListStatusInfo", "ClassInfo", "ClassPointToEnd") + ",remain = " + TakeData.Take("EtudeListStatusInfo", "ClassInfo", "ClassPointRemained") + ",toMAX = " + TakeData.Take("EtudeListStatusInfo", "ClassInfo", "ClassPointToMaxClass") + " \n";

        }

        //Param確認
        Message = Message + "Self Param確認： \n";

        // Fixed episode and party, reused as arguments to the start call. Here they are turned
        // into strings because TakeData keys are strings. The party number keys both totals, and
        // the episode ID is an extra key only for AuditionTotalParam.
        int TargetEpisodeID = 2;
        int PartyNo = 1;
        Message = Message + "OriginalTotalParam:" + TakeData.Take("PartyStatusInfo", "OriginalTotalParam","Audition",PartyNo.ToString()) + ",";
        Message = Message + "AuditionTotalParam:" + TakeData.Take("PartyStatusInfo", "AuditionTotalParam", "Audition", PartyNo.ToString(), TargetEpisodeID.ToString()) + " \n";

        //ライバル情報
        Message = Message + "Audition Ready API Rival確認： \n";
        // Rivals are keyed "1" to "3" and each rival's cards "1" to "5", so this builds fifteen
        // card lines in one string. The loops are bounded by fixed counts, not by anything the
        // ready call returned.
        for (int i = 1; i <= 3; i++) {
            Message = Message + "RivalName:" + TakeData.Take("AuditionReadyRivalInfo", i.ToString(), "RivalUserName") + ",";
            Message = Message + "Rank:" + TakeData.Take("AuditionReadyRivalInfo", i.ToString(),"RivalUserName") + ",";
            Message = Message + "Class:" + TakeData.Take("AuditionReadyRivalInfo", i.ToString(),"RivalLeagueClass") + ",";
            Message = Message + "RivalTotalParam:" + TakeData.Take("AuditionReadyRivalInfo", i.ToString(),"RivalTotalParam") + ",";
            Message = Message + " \n";

            Message = Message + "Card確認: \n";
            for (int k = 1; k <= 5; k++) {
                Message = Message + "CardID:" + TakeData.Take("AuditionReadyRivalInfo", i.ToString(), "CardInfo", k.ToString(), "CardID") + ",";
                Message = Message + "SkillLevel:" + TakeData.Take("AuditionReadyRivalInfo", i.ToString(), "CardInfo", k.ToString(), "SkillLevel") + ",";
                Message = Message + "Param1Prac:" + TakeData.Take("AuditionReadyRivalInfo", i.ToString(), "CardInfo", k.ToString(), "Param1Prac") + ",";
                Message = Message + "Param2Prac:" + TakeData.Take("AuditionReadyRivalInfo", i.ToString(), "CardInfo", k.ToString(), "Param2Prac") + ",";
                Message = Message + "Param3Prac:" + TakeData.Take("AuditionReadyRivalInfo", i.ToString(), "CardInfo", k.ToString(), "Param3Prac") + ",";
                Message = Message + "CVStatusCode:" + TakeData.Take("AuditionReadyRivalInfo", i.ToString(), "CardInfo", k.ToString(), "CVStatusCode") + ",";

                Message = Message + " \n";
            }
            Message = Message + " \n";
        }
        // The whole ready report, including self params and all rivals, is shown in one SetText.
        // It then stays on screen for the 5.56 second wait.
        TransferMessage.SetText(Message);

        //WaitForSeconds
        yield return new WaitForSeconds(5.56f);

        //----------------------------------------------------------
        //実行 -------------------------------------------------
        //----------------------------------------------------------


        Message = "Audition Start API 状態確認： \n";
        // Message is reset so the start stage begins on a clean screen.
        TransferMessage.SetText(Message);

        //WaitForSeconds
        yield return new WaitForSeconds(2.56f);


        // Arguments are positional: league, episode, party, the autoplay value 1, and the text
        // target. Each must line up with CallAuditionStartAPI's own parameter order.
        yield return StartCoroutine(fentaNor.SingletonMonoBehaviour<Data.AuditionDataManager>.Instance.CallAuditionStartAPI(TargetLeagueID, TargetEpisodeID, PartyNo, /*AutoPlay*/1, TransferMessage));

        //WaitForSeconds
        yield return new WaitForSeconds(0.56f);
        Message = Message + "Audition Start API 状態確認： \n";
        // FlagLeagueClosed is reused, but now read from AuditionStartInfo. The check after it
        // stops on any non-zero value of either flag, unlike the ready check, which stops only on
        // 1.
        FlagLeagueClosed = TakeData.TakeInt("AuditionStartInfo", "FlagLeagueClosed");
        int FlagNoStamina = TakeData.TakeInt("AuditionStartInfo", "FlagNoStamina");
        Message = Message + "FlagLeagueClosed=" + FlagLeagueClosed + ", FlagNoStamina=" + FlagNoStamina + " \n";

        if (FlagLeagueClosed  != 0 ||
            FlagNoStamina != 0) {
            Message = Message + "TEST FLOW Closed by Flag";
            TransferMessage.SetText(Message);            
            yield break;
        }

        //代表情報
        Message = Message + "LEADER情報： \n";
        // The leader is taken from match index "0". This is the same entry the match loop below
        // reports first.
        int MyLeaderCardID = TakeData.TakeInt("AuditionMatchInfo", "0", "MyCardID");
        int RivalLeaderCardID = TakeData.TakeInt("AuditionMatchInfo", "0", "RivalCardID");
        int MyLeaderCharaID = TakeData.TakeInt("AuditionMatchInfo", "0", "MyCharaID");
        int RivalLeaderCharaID = TakeData.TakeInt("AuditionMatchInfo", "0", "RivalCharaID");
        // CharaTableData is looked up with null as the third key and the chara ID as the fourth.
        // This is a different key layout from CardTableData, which takes the card ID as the third
        // key.
        Message = Message + "MyUID/CardID/CharaID=" + TakeData.TakeInt("AuditionMatchInfo", "0", "MyUID") + "," + MyLeaderCardID + "," + MyLeaderCharaID + ",(" + TakeData.Take("CharaTableData", "CharacterName",null,MyLeaderCharaID.ToString()) + ")," +
            "RivalCardID/CharaID=" + RivalLeaderCardID + "," + RivalLeaderCharaID + ",(" + TakeData.Take("CharaTableData", "CharacterName", null, RivalLeaderCharaID.ToString()) + ") \n";
        
        // Leader skill fields are keyed by card ID in CardTableData. The two ints are reused for
        // the rival leader just below.
        int LeaderSkillTypeCode = TakeData.TakeInt("CardTableData","LeaderSkillTypeCode", MyLeaderCardID.ToString());
        int LeaderSkillContent = TakeData.TakeInt("CardTableData","LeaderSkillContent", MyLeaderCardID.ToString());
        Message = Message + "MyLeaderSkill:Name:" + TakeData.Take("CardTableData", "LeaderSkillName", MyLeaderCardID.ToString()) + ",TypeCode:"+ LeaderSkillTypeCode + ",Content:" + LeaderSkillContent
            +",Disp:" + TakeData.Take("CardTableData", "LeaderSkillDescription", MyLeaderCardID.ToString()) + ", \n";

        LeaderSkillTypeCode = TakeData.TakeInt("CardTableData", "LeaderSkillTypeCode", RivalLeaderCardID.ToString());
        LeaderSkillContent = TakeData.TakeInt("CardTableData", "LeaderSkillContent", RivalLeaderCardID.ToString());
        Message = Message + "RivalLeaderSkill:Name:" + TakeData.Take("CardTableData", "LeaderSkillName", RivalLeaderCardID.ToString()) + ",TypeCode:" + LeaderSkillTypeCode + ",Content:" + LeaderSkillContent
            + ",Disp:" + TakeData.Take("CardTableData", "LeaderSkillDescription", RivalLeaderCardID.ToString()) + ", \n";


        Message = Message + "Audition Match API 状態確認： \n";
        TransferMessage.SetText(Message);

        // Five matches, indices 0 to 4, each shown after a 3.5 second pause. Message is reset at
        // the top of each pass, so only the current match stays on screen and the leader info is
        // replaced by match 0.
        for (int i = 0; i < 5; i++) {
            yield return new WaitForSeconds(3.5f);

            Message = "Match["+i+"]=> \n";
            // These card and chara IDs drive the character name and skill lookups further down.
            // For example, MyCardID keys the CardTableData skill name, type and content.
            int MyCardID = TakeData.TakeInt("AuditionMatchInfo", i.ToString(), "MyCardID");
            int RivalCardID = TakeData.TakeInt("AuditionMatchInfo", i.ToString(), "RivalCardID");
            int MyCharaID = TakeData.TakeInt("AuditionMatchInfo", i.ToString(), "MyCharaID");
            int RivalCharaID = TakeData.TakeInt("AuditionMatchInfo", i.ToString(), "RivalCharaID");
            Message = Message + "MyUID/CardID/CharaID=" + TakeData.TakeInt("AuditionMatchInfo", i.ToString(), "MyUID") + "," + TakeData.TakeInt("AuditionMatchInfo", i.ToString(), "MyCardID") + "," + TakeData.TakeInt("AuditionMatchInfo", i.ToString(), "MyCharaID") + ",(" + TakeData.Take("CharaTableData", "CharacterName", null, MyCharaID.ToString()) + ")," +
                "RivalCardID/CharaID=" + TakeData.TakeInt("AuditionMatchInfo", i.ToString(), "RivalCardID") + "," + TakeData.TakeInt("AuditionMatchInfo", i.ToString(), "RivalCharaID") + ",(" + TakeData.Take("CharaTableData", "CharacterName", null, RivalCharaID.ToString()) + ")," +
                "MYUPDOWN=" + TakeData.Take("AuditionMatchInfo", i.ToString(), "MyUpDown") + ",," +
                "RVUPDOWN=" + TakeData.Take("AuditionMatchInfo", i.ToString(), "RivalUpDown") + ", \n";

            // Parameter triples are keyed "1", "2" and "3" under each param group. The same layout
            // repeats for the CP, skill and friendship values below.
            Message = Message + "MyParams.Basic=(" + TakeData.TakeInt("AuditionMatchInfo", i.ToString(), "MyParam_Basic", "1") + "," + TakeData.TakeInt("AuditionMatchInfo", i.ToString(), "MyParam_Basic", "2") + "," + TakeData.TakeInt("AuditionMatchInfo", i.ToString(), "MyParam_Basic", "3") + ")," +
                "RivalParams.Basic=(" + TakeData.TakeInt("AuditionMatchInfo", i.ToString(), "RivalParam_Basic", "1") + "," + TakeData.TakeInt("AuditionMatchInfo", i.ToString(), "RivalParam_Basic", "2") + "," + TakeData.TakeInt("AuditionMatchInfo", i.ToString(), "RivalParam_Basic", "3") + "), \n";

            Message = Message + "チェックポイント情報："
                +"ParamCode:"+ TakeData.TakeInt("AuditionMatchInfo", i.ToString(), "CheckPointInfo", "ParamCode") + ",CPRateTypeCode:" + TakeData.TakeInt("AuditionMatchInfo", i.ToString(), "CheckPointInfo", "CPRateTypeCode") + ", \n";

            Message = Message + "MyParams.CP=(" + TakeData.TakeInt("AuditionMatchInfo", i.ToString(), "MyParam_CP", "1") + "," + TakeData.TakeInt("AuditionMatchInfo", i.ToString(), "MyParam_CP", "2") + "," + TakeData.TakeInt("AuditionMatchInfo", i.ToString(), "MyParam_CP", "3") + ")," +
                "RivalParams.CP=(" + TakeData.TakeInt("AuditionMatchInfo", i.ToString(), "RivalParam_CP", "1") + "," + TakeData.TakeInt("AuditionMatchInfo", i.ToString(), "RivalParam_CP", "2") + "," + TakeData.TakeInt("AuditionMatchInfo", i.ToString(), "RivalParam_CP", "3") + "), \n";

            Message = Message + "審査スキル情報：";
            int SkillTypeCode = TakeData.TakeInt("CardTableData", "SkillTypeCode", MyCardID.ToString());
            int SkillContent = TakeData.TakeInt("CardTableData", "SkillContent", MyCardID.ToString());
            Message = Message + "MySkill:Name:" + TakeData.Take("CardTableData", "SkillName", MyCardID.ToString()) + ",TypeCode:" + SkillTypeCode + ",Content:" + SkillContent
                + ",Disp:" + TakeData.Take("CardTableData", "SkillDescription", MyCardID.ToString()) + ", \n";

            SkillTypeCode = TakeData.TakeInt("CardTableData", "SkillTypeCode", RivalCardID.ToString());
            SkillContent = TakeData.TakeInt("CardTableData", "SkillContent", RivalCardID.ToString());
            Message = Message + "RivalSkill:Name:" + TakeData.Take("CardTableData", "SkillName", RivalCardID.ToString()) + ",TypeCode:" + SkillTypeCode + ",Content:" + SkillContent
                + ",Disp:" + TakeData.Take("CardTableData", "SkillDescription", RivalCardID.ToString()) + ", \n";

            Message = Message + "MyParams.Skill=(" + TakeData.TakeInt("AuditionMatchInfo", i.ToString(), "MyParam_Skill", "1") + "," + TakeData.TakeInt("AuditionMatchInfo", i.ToString(), "MyParam_Skill", "2") + "," + TakeData.TakeInt("AuditionMatchInfo", i.ToString(), "MyParam_Skill", "3") + ")," +
                "RivalParams.Skill=(" + TakeData.TakeInt("AuditionMatchInfo", i.ToString(), "RivalParam_Skill", "1") + "," + TakeData.TakeInt("AuditionMatchInfo", i.ToString(), "RivalParam_Skill", "2") + "," + TakeData.TakeInt("AuditionMatchInfo", i.ToString(), "RivalParam_Skill", "3") + "), \n";



            Message = Message + "友情出演情報：";
            // FriendshipCastCount bounds the inner loop, so a count of 0 prints no friend entries.
            // FriendshipCastCount2 is only printed, not used as a bound.
            int FriendshipCount = TakeData.TakeInt("AuditionMatchInfo", i.ToString(), "FriendshipCastCount");
            Message = Message + ",友情出演数：" + FriendshipCount + "," + TakeData.TakeInt("AuditionMatchInfo", i.ToString(), "FriendshipCastCount2") + " \n";
            for (int j = 0; j < FriendshipCount; j++) {
                // The friend UID is keyed with null before the index. The friendship params
                // instead put the parameter number before the index j.
                Message = Message + ".FriendCastUID=(" + TakeData.TakeInt("AuditionMatchInfo", i.ToString(), "FriendshipCastUID", null, j.ToString()) + ")";


                Message = Message + "MyParams.Friend=(" + TakeData.TakeInt("AuditionMatchInfo", i.ToString(), "MyParam_Friendship", "1", j.ToString()) + "," + TakeData.TakeInt("AuditionMatchInfo", i.ToString(), "MyParam_Friendship", "2", j.ToString()) + "," + TakeData.TakeInt("AuditionMatchInfo", i.ToString(), "MyParam_Friendship", "3", j.ToString()) + "), \n";
            }

            // Each match line ends with the match evaluation code. The blank line and SetText that
            // follow show this match before the next pause.
            Message = Message + "試合評価コード：" + TakeData.TakeInt("AuditionMatchInfo", i.ToString(), "MatchEvalCode") + " \n";


            Message = Message + " \n";
            TransferMessage.SetText(Message);
        }

        Message = Message + " \n";

        //WaitForSeconds
        yield return new WaitForSeconds(4.56f);

        //----------------------------------------------------------
        //結果整頓 -------------------------------------------------
        //----------------------------------------------------------
        Message = "Audition End API 状態確認： \n";
        TransferMessage.SetText(Message);

        //WaitForSeconds
        yield return new WaitForSeconds(2.56f);

        // The end call receives the literal 2, not TargetEpisodeID, so changing that variable does
        // not change this argument.
        yield return StartCoroutine(fentaNor.SingletonMonoBehaviour<Data.AuditionDataManager>.Instance.CallAuditionEndAPI(2, TransferMessage));


        //WaitForSeconds
        yield return new WaitForSeconds(0.56f);
        // Reset again, replacing the end-stage header set above.
        Message = "Audition End API 状態確認： \n";

        int FlagUnplayable = TakeData.TakeInt("AuditionEndInfo", "FlagUnplayable");
        Message = Message + "FlagUnplayable=" + FlagUnplayable + " \n";

        // Any non-zero value ends the flow before the result and league sections are read.
        if (FlagUnplayable != 0) {
            Message = Message + "TEST FLOW FlagUnplayable = 1";
            TransferMessage.SetText(Message);
            yield break;
        }

        Message = Message + "Result情報：,LevelExpUp=" + TakeData.TakeInt("AuditionEndInfo", "LevelExpUp") + 
            ",Money1Up=" + TakeData.TakeInt("AuditionEndInfo", "Money1Up") + 
            ",OccurredFeverStatusCode=" + TakeData.TakeInt("AuditionEndInfo", "OccurredFeverStatusCode") + " \n";

        Message = Message + "League情報\b: \n";
        // Old and new league ID, point, class and status are printed side by side. This lets the
        // change caused by this audition be compared in one screen.
        Message = Message + "OLD League ID=" + TakeData.TakeInt("AuditionEndInfo", "LeagueIDOld") +
            ",Point =" + TakeData.TakeInt("AuditionEndInfo", "LeaguePointOld") +
            ",Class =" + TakeData.TakeInt("AuditionEndInfo", "OldClassInfo","Class") +
            ",Status =" + TakeData.TakeInt("AuditionEndInfo", "OldClassInfo", "ClassPointStatus") + " \n";
        Message = Message + "New League ID=" + TakeData.TakeInt("AuditionEndInfo", "LeagueIDNew") +
            ",Point =" + TakeData.TakeInt("AuditionEndInfo", "LeaguePointNew") +
            ",Class =" + TakeData.TakeInt("AuditionEndInfo", "NewClassInfo", "Class") +
            ",Status =" + TakeData.TakeInt("AuditionEndInfo", "NewClassInfo", "ClassPointStatus") + " \n";



        Message = Message + "ResultDrop情報\b: \n";
        // ResultDropNoCount bounds the drop loop. Each drop number is written with a leading
        // comma, so a count of 2 prints "(,a,b)" and a count of 0 prints "()".
        int ResultDropCount = TakeData.TakeInt("AuditionEndInfo", "ResultDropNoCount");
        Message = Message + "ResultDropCount:" + ResultDropCount;
        Message = Message + "(";
        for (int i = 0; i < ResultDropCount; i++) {
            Message = Message + "," + TakeData.TakeInt("AuditionEndInfo", "ResultDropNo",i.ToString());
        }
        Message = Message + ") \n";


        Message = Message + "Result Match情報\b: \n";
        // Five end-match entries keyed "0" to "4". Each has its own class-up and offreco-up
        // counts, which bound the nested lists written in the same leading-comma form as the
        // drops.
        for (int i = 0; i < 5; i++) {
            Message = Message + ", MatchEvalCode:" + TakeData.TakeInt("AuditionEndMatchInfo", i.ToString(), "MatchEvalCode");
            Message = Message + ", IntimacyUp:" + TakeData.TakeInt("AuditionEndMatchInfo", i.ToString(), "IntimacyUp");
            int LeagueClassUpCount = TakeData.TakeInt("AuditionEndMatchInfo", i.ToString(), "LeagueClassUpCount");
            Message = Message + ", LeagueClassUpCount:" + LeagueClassUpCount;
            Message = Message + "(";
            for (int j = 0; j < LeagueClassUpCount; j++) {
                Message = Message + "," + TakeData.TakeInt("AuditionEndMatchInfo", i.ToString(), "LeagueClassUp", j.ToString());
            }
            Message = Message + ")";
            Message = Message + ", LeaguePointUp:" + TakeData.TakeInt("AuditionEndMatchInfo", i.ToString(), "LeaguePointUp");
            int OffrecoUpCount = TakeData.TakeInt("AuditionEndMatchInfo", i.ToString(), "OffrecoUpCount");
            Message = Message + ", OffrecoUpCount:" + OffrecoUpCount;
            Message = Message + "(";
            for (int j = 0; j < OffrecoUpCount; j++) {
                Message = Message + "," + TakeData.TakeInt("AuditionEndMatchInfo", i.ToString(), "OffrecoUp", j.ToString());
            }
            Message = Message + ")";
            Message = Message + " \n";
        }

        Message = Message + " \n";
        // The final result report is shown once and the coroutine then ends, leaving it on screen.
        TransferMessage.SetText(Message);
    }

        /// <summary>
        /// Lesson check for one card: refreshes home and card data first, then builds one report
        /// from the cached values. It shows the report with a single SetText at the end.
        /// </summary>
        public IEnumerator Test_CVLesson_Progress ()
    {
        Data.APICall Caller = fentaNor.SingletonMonoBehaviour<Data.TotalDataManager>.Instance.CallAPI;
        Data.TotalDataTake TakeData = fentaNor.SingletonMonoBehaviour<Data.TotalDataManager>.Instance.TakeData;

        // Shared by both item listings. It is reassigned from MyItemCount before each loop, so the
        // second listing does not reuse the first count.
        int ItemTypeCount = 0;

        string Message = "User Lesson Test 状態確認： \n";
        //----------------------------------------------------------
        //軽い情報取得 -------------------------------------------------
        //----------------------------------------------------------
        yield return StartCoroutine(Caller.CallHomeAPI(null));
        // Home and card list calls run one after the other, each awaited to completion before the
        // reads below. Both are passed null as their text target.
        yield return StartCoroutine(Caller.CallCardListAPI(null));

        //----------------------------------------------------------
        //Before状態確認 -------------------------------------------------
        //----------------------------------------------------------
        {
            // Fixed card UID. Its string form keys every CardStatusInfo and CVLessonCheckInfo read
            // in this block.
            int TargetUID = 296;

            Message = Message + "Before API 状態確認： :  \n";
            Message = Message + "Before API EXP : " + TakeData.Take("CardStatusInfo", "Exp", TargetUID.ToString());
            Message = Message + "Before API CVLessonCount : " + TakeData.Take("CardStatusInfo", "CVLessonCount", TargetUID.ToString());

            Message = Message + "Before API Param1Prac : " + TakeData.Take("CardStatusInfo", "Param1Prac", TargetUID.ToString());
            Message = Message + "Before API Param2Prac : " + TakeData.Take("CardStatusInfo", "Param2Prac", TargetUID.ToString());
            Message = Message + "Before API Param3Prac : " + TakeData.Take("CardStatusInfo", "Param3Prac", TargetUID.ToString());

            Message = Message + "Before API Param1Plus : " + TakeData.Take("CardStatusInfo", "Param1Plus", TargetUID.ToString());
            Message = Message + "Before API Param2Plus : " + TakeData.Take("CardStatusInfo", "Param2Plus", TargetUID.ToString());
            Message = Message + "Before API Param3Plus : " + TakeData.Take("CardStatusInfo", "Param3Plus", TargetUID.ToString());

            Message = Message + " \n";

            Message = Message + "Before API Item確認： :  \n";

            // MyItemCount bounds the loop over positions "0" to count−1. When the count is 0, the
            // listing prints just "{}".
            ItemTypeCount = TakeData.TakeInt("ItemInfo", "MyItemCount");
            Message = Message + "ItemCount: " + ItemTypeCount + "{";
            for (int i = 0; i < ItemTypeCount; i++) {
                // ItemInfo/ItemID is keyed by list position. The returned ID then keys both the
                // item name and PossessionCount, so the count lookup is by ID, not by position.
                string ItemID = TakeData.Take("ItemInfo", "ItemID", i.ToString());

                Message = Message + "(ID:" + ItemID + ",Name:" + TakeData.Take("ItemTableData", "ItemName", ItemID) + ",Count:" + TakeData.Take("ItemInfo", "PossessionCount", ItemID) + "),";
            }
            Message = Message + "} \n";

            Message = Message + "要求確認： :  \n";
            // Requirements for the next lesson level come from CVLessonCheckInfo for the same UID.
            // They include up to three item ID and count pairs and the FlagCVLesson value.
            Message = Message + " ,NextCVLevel : " + TakeData.Take("CVLessonCheckInfo", "NextCVLevel", TargetUID.ToString());
            Message = Message + " ,Status : " + TakeData.Take("CVLessonCheckInfo", "Status", TargetUID.ToString());
            Message = Message + " ,Item1ID : " + TakeData.Take("CVLessonCheckInfo", "Item1ID", TargetUID.ToString());
            Message = Message + " ,Item1Count : " + TakeData.Take("CVLessonCheckInfo", "Item1Count", TargetUID.ToString());
            Message = Message + " ,Item2ID : " + TakeData.Take("CVLessonCheckInfo", "Item2ID", TargetUID.ToString());
            Message = Message + " ,Item2Count : " + TakeData.Take("CVLessonCheckInfo", "Item2Count", TargetUID.ToString());
            Message = Message + " ,Item3ID : " + TakeData.Take("CVLessonCheckInfo", "Item3ID", TargetUID.ToString());
            Message = Message + " ,Item3Count : " + TakeData.Take("CVLessonCheckInfo", "Item3Count", TargetUID.ToString());
            Message = Message + " \n";
            Message = Message + " ,FlagCVLesson : " + TakeData.Take("CVLessonCheckInfo", "FlagCVLesson", TargetUID.ToString());
            Message = Message + " \n";
            Message = Message + " \n";
            Message = Message + "After API 状態確認： :  \n";
            Message = Message + "After API EXP : " + TakeData.Take("CardStatusInfo", "Exp", TargetUID.ToString());
            Message = Message + "After API CVLessonCount : " + TakeData.Take("CardStatusInfo", "CVLessonCount", TargetUID.ToString());

            Message = Message + "After API Param1Prac : " + TakeData.Take("CardStatusInfo", "Param1Prac", TargetUID.ToString());
            Message = Message + "After API Param2Prac : " + TakeData.Take("CardStatusInfo", "Param2Prac", TargetUID.ToString());
            Message = Message + "After API Param3Prac : " + TakeData.Take("CardStatusInfo", "Param3Prac", TargetUID.ToString());

            Message = Message + "After API Param1Plus : " + TakeData.Take("CardStatusInfo", "Param1Plus", TargetUID.ToString());
            Message = Message + "After API Param2Plus : " + TakeData.Take("CardStatusInfo", "Param2Plus", TargetUID.ToString());
            Message = Message + "After API Param3Plus : " + TakeData.Take("CardStatusInfo", "Param3Plus", TargetUID.ToString());
            Message = Message + " \n";

            Message = Message + "After API Item確認： :  \n";

            ItemTypeCount = TakeData.TakeInt("ItemInfo", "MyItemCount");
            Message = Message + "ItemCount: " + ItemTypeCount + "{";
            for (int i = 0; i < ItemTypeCount; i++) {
                string ItemID = TakeData.Take("ItemInfo", "ItemID", i.ToString());

                Message = Message + "(ID:" + ItemID + ",Name:" + TakeData.Take("ItemTableData", "ItemName", ItemID) + ",Count:" + TakeData.Take("ItemInfo", "PossessionCount", ItemID) + "),";
            }
            Message = Message + "} \n";

            // The report appears only after both API calls have finished. This coroutine has no
            // timed waits, so nothing is shown until then.
            TransferMessage.SetText(Message);
        }
    }
}
