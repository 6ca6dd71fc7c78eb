/*
 * Runs one full Etude session against the server APIs as a scripted test and writes each step's
 * returned data to TransferMessage as text. It first fetches the card list and the Etude list,
 * then prints the league, every episode and every stage with its cast and clear status. Next it
 * starts stage 6 and plays up to that stage's TotalCount acts, showing per act the score, drops,
 * rank and card exp, fever, happy and lucky outcomes, and it calls the lucky API when a lucky
 * occurs. Finally it snapshots the party, calls the result API, and either stops on the stop flag
 * or prints the party again with drops and missions. Every value is read through TakeData only
 * after the matching Caller coroutine has finished, and fixed WaitForSeconds pauses keep each text
 * on screen long enough to read.
 */
using UnityEngine;
using Data;
using fentaNor;

public partial class TransferManager : MonoBehaviour
{
    /// <summary>
    /// Must be driven by StartCoroutine, because it yields nested API coroutines and timed waits;
    /// it ends early either on the stop flag after the result call or when the last result lists
    /// have been shown.
    /// </summary>
    public System.Collections.IEnumerator Test_Etude_Progress()
    {
        // Both handles come from the TotalDataManager singleton: the Caller coroutines fill the
        // data, and TakeData reads it back by table name plus string keys, so each read below
        // depends on the API call before it having completed.
        var Caller = SingletonMonoBehaviour<TotalDataManager>.Instance.CallAPI;
        var TakeData = SingletonMonoBehaviour<TotalDataManager>.Instance.TakeData;

        // The card list is loaded first so that later lookups by card UID or card ID
        // (CardTableData, CardStatusInfo, CharaTableDataByCardUID) have data to read.
        yield return StartCoroutine(Caller.CallCardListAPI());

        string Message = "Now Start Test_Etude_Progress.... \n";
        Message += "実際にEtudeの全フェーズを一回プレーして、APIとCSVをテストします、文字だけ \n";
        TransferMessage.SetText(Message);
        // These waits only hold the text on screen; they do not wait for any data or state.
        yield return new WaitForSeconds(1.35f);

        // These hold RankExpStatus before and after an act so each report can print an old=>new
        // pair; they stay -1 until the first read just before the act loop.
        int  Status_OLD = -1, Status_NEW = -1;
        var player = SingletonMonoBehaviour<TotalDataManager>.Instance.playerdatamanager;

        //まずリストからSTATUSを見ておこう
        yield return StartCoroutine(Caller.CallEtudeListAPI());
        yield return new WaitForSeconds(2.35f);

        Message = "Etude List API 状態確認： \n";
        Message += "（1）g1List 時点 Player 情報確認： \n";
        TransferMessage.SetText(Message);
        yield return new WaitForSeconds(2.56f);
        if (player.GetG1PlayingFlag() == 1)
        {
        }

        Message = "（1）g1List 時点 Player 情報確認： \n";
        // Take returns the stored value as text and TakeInt returns it as a number; both are
        // concatenated into the message unchanged.
        Message += "Nowtime" + TakeData.Take("PlayerBasicInfo", "NowTime") + ", NOW PLAYING?:"
                                 + TakeData.TakeInt("PlayerGameInfo", "G1PlayingFlag") + " \n";
        Message += "Stam1:(" + TakeData.Take("PlayerGameInfo", "G1Stamina")
                            + "/" + TakeData.Take("PlayerGameInfo", "G1StaminaMax")
                            + "(" + TakeData.Take("PlayerGameInfo", "G1StaminaStatus")
                            + ",next=" + TakeData.Take("PlayerGameInfo", "G1NextRecoveryTime") + ")),";
        Message += "FeverSt:(" + TakeData.Take("PlayerGameInfo", "G1FeverStatusCode") + ",Val:" + TakeData.Take("PlayerGameInfo", "G1FeverValue") + ")";
        Message += "HappySt:(" + TakeData.Take("PlayerGameInfo", "G1HappyStatusCode") + ",Val:" + TakeData.Take("PlayerGameInfo", "G1HappyValue") + ")";
        Message += " \n";
        // A playing flag of 1 at list time means a session is already marked as active, so the
        // report adds an extra warning line for it.
        if (TakeData.TakeInt("PlayerGameInfo", "G1PlayingFlag") == 1)
        {
            Message += "G1PlayingFlag is 1 NOW in g1List!!!： \n";
            Message += " \n";
        }
        Message += "\n";

        Message += "（2）League確認： \n";
        // League ID and point come from the list status filled by the Etude list call above.
        Message += "LeagueID:" + TakeData.Take("EtudeListStatusInfo", "LeagueID") + ",";
        Message += "LeaguePoint:" + TakeData.Take("EtudeListStatusInfo", "LeaguePoint")+",";
        Message += " \n";

        Message += "（3）全Episode確認： \n";
        int EtudeEpisodeCount = 0;
        // EpisodeCount bounds the episode loop; when it is 0 the report shows only the count line.
        EtudeEpisodeCount = TakeData.TakeInt("EtudeListStatusInfo", "EpisodeCount");
        Message += "Episode Count：" + EtudeEpisodeCount + " \n";
        int i = 0;
        for (i = 0; i < EtudeEpisodeCount; i++)
        {
            int epID = 0;
            // List entries are keyed by their index converted to a string; the same pattern is
            // used below for StageID, ArchievedMission, G1DispCastNo and the drop lists.
            epID = TakeData.TakeInt("EtudeListStatusInfo", "EpisodeID", i.ToString());
            Message += "Name：" + TakeData.Take("EtudeEpisodeTableData", epID.ToString(), "EpisodeName") + ",";
            Message += ("ID：" + epID) + ",";
            // Per-player episode data (EtudeEpisodeInfo) gives the stage count and stage IDs,
            // while EtudeEpisodeTableData gives the static name and group code.
            int stCount = TakeData.TakeInt("EtudeEpisodeInfo", epID.ToString(), "StageCount");
            Message += ("stageCount：" + stCount) + ",";
            Message += " \n";
            Message += "\t\tStage：[";
            for (int j = 0; j < stCount; j++)
            {
                // Each stage ID keys both the static EtudeStageTableData and the per-player
                // EtudeStageInfo.
                int stID = TakeData.TakeInt("EtudeEpisodeInfo", epID.ToString(), "StageID", j.ToString());

                Message += ("stID:" + stID) + ",";
                Message += "EpisodeName：" + TakeData.Take("EtudeEpisodeTableData", epID.ToString(), "EpisodeName") + ",";
                Message += "GroupCode:" + TakeData.Take("EtudeEpisodeTableData", epID.ToString(), "GroupCode") + ",";
                Message += "LuckyRate=:" + TakeData.Take("EtudeStageTableData", stID.ToString(), "LuckyOccurRate") + "),";
                //Cast info
                int cast_card_id = TakeData.TakeInt("EtudeStageTableData", stID.ToString(), "StageCharaCardID");
                // The cast is resolved in a chain: stage card ID → CardTableData name and CharaID
                // → CharaTableData name; note that the CardTableData key order is field then ID,
                // while CharaTableData passes null in one key slot before the ID.
                Message += "CardName=:" + TakeData.Take("CardTableData", "CardName", cast_card_id.ToString()) + "),";
                int cast_char_id = TakeData.TakeInt("CardTableData", "CharaID", cast_card_id.ToString());
                Message += "CharaName=:" + TakeData.Take("CharaTableData", "CharacterName", null, cast_char_id.ToString()) + "),";
                //Status info
                int StageStatus = TakeData.TakeInt("EtudeStageInfo", stID.ToString(), "StageStatus");
                Message += ("StageStatus:" + StageStatus) + ",";
                // Only a stage with status 1 gets proficiency, high score evaluation and achieved
                // missions; any other status prints just its number.
                if (StageStatus == 1)
                {
                    //get r
                    Message += "prof:" + TakeData.Take("EtudeStageInfo", stID.ToString(), "Proficiency") + ",";
                    Message += "(" + TakeData.Take("EtudeStageInfo", stID.ToString(), "HighScoreEvaluation") + ")";
                    //mission list
                    int MissionCount = TakeData.TakeInt("EtudeStageInfo", stID.ToString(), "ArchievedMissionCount");
                    Message += "archivedmissionCount=:" + MissionCount + ":";
                    Message += "(";
                    // With MissionCount 0 this prints an empty "()" pair.
                    for (int m = 0; m < MissionCount; m++)
                    {
                        string MissionID = TakeData.Take("EtudeStageInfo", stID.ToString(), "ArchievedMission", m.ToString());
                        Message += MissionID + ",";
                    }
                    Message += ")";
                }
                Message += " \n";
            }
            Message += "]";
            Message += " \n";

        }
        // The whole list report is shown in a single SetText and held for 8.56 seconds.
        TransferMessage.SetText(Message);
        yield return new WaitForSeconds(8.56f);

        //Etudeを始めよう
        int Player_Exp_Old= player.GetTotalExp();
        // Card exp before an act, used for the "EXP change" line; -1 means no card is known.
        int Exp_Old = -1;
        // Appended to the list report rather than replacing it, so the start notice appears under
        // the episode dump.
        Message += "（1）g1Start 始めろう! g1StartAPI でデータをReSet \n";
        TransferMessage.SetText(Message);
        yield return new WaitForSeconds(1.56f);
        // The same stage ID also drives the TotalCount and LuckyGroupID lookups later, so changing
        // it changes the act count and lucky group as well.
        int TEST_StageID = 6;
        // The session state read below (PlayerGameInfo G1 fields) is filled by this start call.
        yield return StartCoroutine(Caller.CallEtudeStartAPI(TEST_StageID,1));
        yield return new WaitForSeconds(0.35f);
        // PartyNo is read once after the start and reused as the key for both party snapshots
        // around the result call.
        var PartyNo =  TakeData.Take("PlayerGameInfo", "G1PartyNo");

        //動作状態確認
        Message = "（1）g1Start 時点 Player 情報確認： \n";
        Message += "Nowtime" + TakeData.Take("PlayerBasicInfo", "NowTime") + ", NOW PLAYING?:"
                                 + TakeData.TakeInt("PlayerGameInfo", "G1PlayingFlag") + " \n";
        Message += "Stam1:(" + TakeData.Take("PlayerGameInfo", "G1Stamina")
                            + "/" + TakeData.Take("PlayerGameInfo", "G1StaminaMax")
                            + "(" + TakeData.Take("PlayerGameInfo", "G1StaminaStatus")
                            + ",next=" + TakeData.Take("PlayerGameInfo", "G1NextRecoveryTime") + ")),";
        Message += "FeverSt:(" + TakeData.Take("PlayerGameInfo", "G1FeverStatusCode") + ",Val:" + TakeData.Take("PlayerGameInfo", "G1FeverValue") + ")";
        Message += "HappySt:(" + TakeData.Take("PlayerGameInfo", "G1HappyStatusCode") + ",Val:" + TakeData.Take("PlayerGameInfo", "G1HappyValue") + ")";
        // When the playing flag is 1 after the start, Message is reassigned, so the stamina, fever
        // and happy text built just above is replaced by the stage, program and cast section.
        if (player.GetG1PlayingFlag() == 1)
        {
            Message = "（2）g1Start 時点 Player g1P 情報確認： \n";
            // The stage and program IDs are kept as strings and used directly as keys into
            // EtudeProgramTableData and EtudeCastTableData.
            string StageID= TakeData.Take("PlayerGameInfo", "G1StageID");
            string ProgramID =
                TakeData.Take("PlayerGameInfo", "G1DispProgramID");
            Message += "NowStageID:" + StageID;
            Message += ", NowProgram:((" + ProgramID + ")";
            Message += TakeData.Take("EtudeProgramTableData", ProgramID, "ProgramName") + "_r:" + TakeData.Take("EtudeProgramTableData", ProgramID, "RareFlag") + ")";
            // cast_count bounds the cast loop; each displayed cast number together with ProgramID
            // keys the cast name.
            int cast_count=TakeData.TakeInt("PlayerGameInfo", "G1DispCastNoCount");
            Message += "Cast:[";
            for (i = 0; i < cast_count; i++)
            {
                string cast_no= TakeData.Take("PlayerGameInfo", "G1DispCastNo", i.ToString());
                Message += cast_no + "-" + TakeData.Take("EtudeCastTableData", ProgramID, cast_no,"CastName") + ",";
            }
            Message += "]";

            Message += "StartのMYカード情報：";
            string CardUID = TakeData.Take("PlayerGameInfo", "G1DispMyCardID", i.ToString());
            Message += "UID:" + CardUID + ",";
                Message += "CardName:" + TakeData.Take("CardTableDataByCardUID", "CardName",CardUID) + ",";
                Message += "EXP:" + TakeData.Take("CardStatusInfo", "Exp", CardUID) + ",";
                // This card exp becomes the baseline for the first act's "EXP change" line.
                Exp_Old =  TakeData.TakeInt("CardStatusInfo", "Exp", CardUID);
            }
        Message += "\n";
        TransferMessage.SetText(Message);
        yield return new WaitForSeconds(4.56f);

        //Act を複数からしてみよう
        Player_Exp_Old = TakeData.TakeInt("PlayerBasicInfo", "RankExp");
        Status_OLD = TakeData.TakeInt("PlayerBasicInfo", "RankInfo", "RankExpStatus");

        Message = "（1）g1Act Act Test始まろう \n";
        TransferMessage.SetText(Message);
        yield return new WaitForSeconds(1.56f);

        // TotalCount from the stage table is the maximum number of acts; the loop can end earlier
        // on the no-stamina flag.
        int TotalActCount = TakeData.TakeInt("EtudeStageTableData", TEST_StageID.ToString(), "TotalCount");
        //チェックDatas
        int CurrentScore = 0;

        for (int o = 0; o < TotalActCount; o++)
        {
            // Message is reset at the start of every act, so each act gets its own report.
            Message = "（1）g1Act Act [" + o + "]-th times \n";
            TransferMessage.SetText(Message);
            yield return new WaitForSeconds(1.56f);

            //act前CARDを見ておこう
            var CardID = TakeData.TakeInt("PlayerGameInfo", "G1DispMyCardID", i.ToString());
            Message += "（2）before ActAPI,the Exp of ：" + CardID + " is "
                    + TakeData.Take("CardStatusInfo", "Exp", CardID.ToString()) + " \n";
            // The cast number at display position "0" is passed to the act API together with
            // TransferMessage.
            int CastID_Pos0 = TakeData.TakeInt("PlayerGameInfo", "G1DispCastNo", "0");
            yield return StartCoroutine(Caller.CallEtudeActAPI(CastID_Pos0, TransferMessage));
            yield return new WaitForSeconds(0.35f);

            Message += "（2）g1Act[" + o + "] 時点 情報確認： \n";
            // ScoreUp is read after the act call returns, so it reflects this act only.
            CurrentScore += TakeData.TakeInt("EtudeActInfo", "ScoreUp");
            Message += "Current Score:(" + CurrentScore + ")";

            // G1ActDropNoCount is the number of drops gathered so far in the session, while
            // ActDropCount below counts only this act's drops.
            int CurrentDropCount = TakeData.TakeInt("PlayerGameInfo", "G1ActDropNoCount");
            Message += "今溜まったActDropItemの数:(" + CurrentDropCount + "):{";
            for (int n = 0; n < CurrentDropCount; n++)
                Message += TakeData.TakeInt("PlayerGameInfo", "G1ActDropRowID", n.ToString()) + ",";
            Message += "}";

            int ActDropCount = TakeData.TakeInt("EtudeActInfo", "ActDropCount");
            Message += "今回のActで貰ったDropItemの数:(" + ActDropCount + "):{";
            for (int n = 0; n < ActDropCount; n++)
                Message += TakeData.TakeInt("EtudeActInfo", "ActDropRowID", n.ToString()) + ",";
            Message += "}";
            Message += " \n";
            // Compares the session act counter and the remaining acts against the stage
            // TotalCount.
            Message += "Playerg1ActCount/TotalCount:(" + TakeData.TakeInt("PlayerGameInfo", "G1ActCount") + "/" + TotalActCount + ")";
            Message += ",残りのACT:(" + TakeData.TakeInt("EtudeActInfo", "RemainedActCount") + "/" + TotalActCount + ")";

            Message += "（2-0）Act Player情報： \n";
            // After the old and new pair is printed, both baselines are moved forward so the next
            // act compares against this one.
            Status_NEW = TakeData.TakeInt("PlayerBasicInfo", "RankInfo", "RankExpStatus");
            Message += "Player経験値:(" + Player_Exp_Old + "<" + Status_OLD + "%>=>"
                    + TakeData.TakeInt("PlayerBasicInfo", "RankExp") + "<" + Status_NEW + "%>)";
            Player_Exp_Old = player.GetTotalExp();
            Status_OLD = Status_NEW;

            Message += "（2-1）ActResult 情報： \n";
            Message += "StamDown:(" + TakeData.TakeInt("EtudeActInfo", "StaminaDown") + "),NoStamFlag:(" + TakeData.TakeInt("EtudeActInfo", "FlagNoStamina") + ")";
            // On FlagNoStamina 1 the partial report is shown and the loop ends without the usual
            // 3.56-second wait, going straight to the result phase.
            if (TakeData.TakeInt("EtudeActInfo", "FlagNoStamina") == 1)
            {
                Message += "NO Stamina!! BREAK!";
                TransferMessage.SetText(Message);
                break;
            }
            Message += "ScoreUp:(" + TakeData.TakeInt("EtudeActInfo", "ScoreUp") + "), UserExpUp:(" + TakeData.TakeInt("EtudeActInfo", "LevelExpUp") + ")";
            Message += "UserRankChange[";
            // The rank-up count is re-read as the loop bound on every pass, and the loop reuses i.
            for (i = 0; i < TakeData.TakeInt("EtudeActInfo", "PlayerRankUpCount"); i++)
            {
                Message += TakeData.TakeInt("EtudeActInfo", "PlayerRankUp", i.ToString()) + ",";
            }
            Message += "]";
            Message += "CardExpUp:(" + TakeData.TakeInt("EtudeActInfo", "LevelExpUp") + ")";
            Message += "CardLevelChange[";
            for (i = 0; i < TakeData.TakeInt("EtudeActInfo", "CardRankUpCount"); i++)
            {
                Message += TakeData.TakeInt("EtudeActInfo", "CardRankUp", i.ToString()) + ",";
            }
            Message += "]";
            Message += " \n";
            Message += "今回ACTでのカード変化情報：";
            // A previous-card UID of 0 or less means there is no card to report; otherwise the exp
            // change is printed from Exp_Old, the baseline from the start or the previous act.
            int card_previous_UID = TakeData.TakeInt("PlayerGameInfo", "G1DispMyCardID_Previous");
            if (0 < card_previous_UID)
            {
                Message += "UID=" + card_previous_UID
                                  +",cardID="+ TakeData.Take("CardStatusInfo", "CharacterCardID", card_previous_UID.ToString())
                            +","+ TakeData.Take("CharaTableDataByCardUID", "CharacterName", card_previous_UID.ToString())
                            +",EXP変化="+Exp_Old+"=>"+ TakeData.Take("CardStatusInfo", "Exp", card_previous_UID.ToString());
            }
            else
            {
                Message += "情報なし";
            }
            Message += " \n";
            Message += "今ACTで貰ったの新しいカード情報：";
            // The current card's exp is stored as Exp_Old for the next act; with no card it
            // becomes -1, so the next act prints -1 as the old value.
            int card_current_UID = TakeData.TakeInt("PlayerGameInfo", "G1DispMyCardID");
            if (0 < card_current_UID)
            {
                Message += "UID=" + card_current_UID
                           + ",cardID=" + TakeData.Take("CardStatusInfo", "CharacterCardID", card_current_UID.ToString())
                            +","+TakeData.Take("CharaTableDataByCardUID", "CharacterName", card_current_UID.ToString());
                Exp_Old = TakeData.TakeInt("CardStatusInfo", "Exp", card_current_UID.ToString());
            }
            else
            {
                Exp_Old = -1;
                Message += "情報なし";
            }
            Message += " \n";

            // The per-act increase comes from EtudeActInfo, while the running value and status
            // code come from PlayerGameInfo.
            Message += "Fever：[Up:(" + TakeData.TakeInt("EtudeActInfo", "FeverValueUp") + "),Value:(" + TakeData.TakeInt("PlayerGameInfo", "G1FeverValue")
                                       + "),Status:(" + TakeData.TakeInt("PlayerGameInfo", "G1FeverStatusCode")
                                       + "),Occured:" + TakeData.TakeInt("EtudeActInfo", "FeverOccurred") + ")]";
            Message += " \n";
            // FeverOccurred greater than 0 adds a separate "Fever occurred" line.
            if (TakeData.TakeInt("EtudeActInfo", "FeverOccurred") > 0)
            {
                Message += "ACTでFever発生しました！";
                Message += " \n";
            }
            Message += "Happy：[Up:(" + TakeData.TakeInt("EtudeActInfo", "HappyValueUp") + "),Value:(" + TakeData.TakeInt("PlayerGameInfo", "G1HappyValue")
                                       + "),Status:(" + TakeData.TakeInt("PlayerGameInfo", "G1HappyStatusCode")
                                       + "),Occured:" + TakeData.TakeInt("EtudeActInfo", "HappyOccurred") + ")]";
            Message += " \n";
            if (TakeData.TakeInt("EtudeActInfo", "HappyOccurred") > 0)
            {
                Message += "ACTでHappy発生しました！";
                Message += " \n";
            }
            Message += "Lucky情報：";
            Message += " \n";
            // A lucky number greater than 0 means a lucky occurred on this act, which starts a
            // challenge through the lucky API.
            int Lucky_No = TakeData.TakeInt("PlayerGameInfo", "G1OccurredLuckyNo");
            Message += "Lucky[No:(" + Lucky_No + ")]";
            if (Lucky_No >0)
            {
                Message += "Lucky発生した！：適当に挑戦しよう！";

                int Lucky_GroupID = TakeData.TakeInt("EtudeStageTableData", TEST_StageID.ToString(), "LuckyGroupID");
                // The lucky ID is found through the stage's LuckyGroupID plus the lucky number,
                // and its ReturnTypeCode is printed both raw and as text from Constant_Table.
                int Lucky_ID_before = TakeData.TakeInt("EtudeLuckyTableData", Lucky_GroupID.ToString(), Lucky_No.ToString(), "LuckyID");
                Message += "今のLucky情報：(ID/GroupID/No)="+ Lucky_ID_before + ","+ Lucky_GroupID+ ","+ Lucky_No
                                    +"),Type=("+ TakeData.TakeInt("EtudeLuckyTableDataByLuckyID", Lucky_ID_before.ToString(), null, "ReturnTypeCode") 
                                    +"):"+ Constant_Table.GetLuckyReturnTypeStringByTypeCode(TakeData.TakeInt("EtudeLuckyTableDataByLuckyID",
                                                                                                         Lucky_ID_before.ToString(), 
                                                                                                        null,
                                                                                                        "ReturnTypeCode"));
                Message += " \n";
                yield return new WaitForSeconds(0.25f);
                // The challenge result is read from EtudeLuckyInfo after this call returns.
                yield return StartCoroutine(Caller.CallEtudeLuckyAPI(1));
                yield return new WaitForSeconds(0.35f);

                // There are three outcomes: LuckyOccurredNoCost 1 (not enough cost),
                // LuckyOccurredFailure 1 (rate failure), or success; player exp is shown again
                // only in the last two cases.
                if (TakeData.TakeInt("EtudeLuckyInfo", "LuckyOccurredNoCost") == 1) //Cost 足りてない！
                {
                    Message += "Lucky挑戦失敗：Cost足りてない";
                    Message += " \n";
                }
                else
                {
                    if (TakeData.TakeInt("EtudeLuckyInfo", "LuckyOccurredFailure") == 1) //Lucky rate の原因、失敗
                    {
                        Message += "Lucky挑戦失敗：運が悪い";
                        Message += " \n";
                    }
                    else 
                    {
                        Message += "Lucky挑戦成功！LuckyAPI結果情報：";
                        Message += " \n";
                        // The challenged lucky ID is read back from the API result and printed on
                        // its own line, separately from the ID looked up before the call.
                        int Lucky_ID_after = TakeData.TakeInt("EtudeLuckyInfo", "ChallengeLuckyID");
                        Message += "今のLucky情報：(ID)=" + Lucky_ID_after + ")" 
                                +",Type=("+ TakeData.TakeInt("EtudeLuckyTableDataByLuckyID", Lucky_ID_after.ToString(), null, "ReturnTypeCode")
                                + "):"+ Constant_Table.GetLuckyReturnTypeStringByTypeCode(TakeData.TakeInt("EtudeLuckyTableDataByLuckyID", Lucky_ID_after.ToString(), null, "ReturnTypeCode"));
                        Message += ", Return=" + TakeData.TakeInt("EtudeLuckyTableDataByLuckyID", Lucky_ID_after.ToString(), null, "ReturnCount");
                        Message += " \n";
                    }

                    Message += "Luckyの後Player情報確認：";
                    Status_NEW = TakeData.TakeInt("PlayerBasicInfo", "RankInfo", "RankExpStatus");
                    Message += "Player経験値:(" + Player_Exp_Old + "<" + Status_OLD + "%>=>"
                            + TakeData.TakeInt("PlayerBasicInfo", "RankExp") + "<" + Status_NEW + "%>)";
                    Player_Exp_Old = player.GetTotalExp();
                    Status_OLD = Status_NEW;
                    Message += " \n";
                }
            }
            //Act を　card/program/carecast/luck/playerの変化を確認してみよう

            Message += " \n";
            // Each act's report is shown as one SetText and held for 3.56 seconds.
            TransferMessage.SetText(Message);
            yield return new WaitForSeconds(3.56f);
        }

        yield return new WaitForSeconds(0.25f);
        // After this notice is shown, the party snapshot is appended but only appears at the next
        // SetText, either on the stop path or with the final report.
        Message = "g1EndAPIに移動....";
        TransferMessage.SetText(Message);

        //EndAPIの前に情報
        Message += "Before g1EndAPI PartyInfo: " + PartyNo;
        Message += " \n";
        // Five party slots, indexes 0 to 4, keyed by "Etude" and PartyNo.
        for (i=0;i<5;i++)
        {
            // The member UID string keys every card lookup; CardRuntimeInfo holds the gains from
            // this session.
            string MemberCardUID = TakeData.Take("PartyStatusInfo", "MemberCardUID", "Etude", PartyNo, i.ToString());
            Message += "[UID:" + MemberCardUID +","+ TakeData.Take("CharaTableDataByCardUID", "CharacterName", MemberCardUID) + "]";
            Message += "[Rare:" + TakeData.Take("CardTableDataByCardUID", "Rarity", MemberCardUID) + "]";
            Message += "[LV:" + TakeData.Take("CardStatusLevelInfo", "Level", MemberCardUID) + "]";
            Message += "[EXP =" + TakeData.Take("CardStatusInfo", "Exp", MemberCardUID) + "]";
            Message += "[E_Up=" + TakeData.Take("CardRuntimeInfo", "CardLevelExpUp", MemberCardUID) + "]";
            Message += "[Intimacy =" + TakeData.Take("CardStatusInfo", "Intimacy", MemberCardUID) + "]";
            Message += "[I_Up = " + TakeData.Take("CardRuntimeInfo", "IntimacyUp", MemberCardUID) + "]";
            // Rank-up and offreco lists are printed only when their counts are above 0.
            int lvupCount = TakeData.TakeInt("CardRuntimeInfo", "CardRankUpCount", MemberCardUID);
            if (lvupCount > 0)
            {
                Message += "{LVup:";
                for(int j=0;j< lvupCount; j++)
                    Message += "," + TakeData.Take("CardRuntimeInfo", "CardRankUp", MemberCardUID, j.ToString());
                Message += "}";
            }
            int offCount = TakeData.TakeInt("CardRuntimeInfo", "OffrecoUpCount", MemberCardUID);
            if (offCount > 0)
            {
                Message += "{OFup:";
                for (int j = 0; j < offCount; j++)
                    Message += "," + TakeData.Take("CardRuntimeInfo", "OffrecoUp", MemberCardUID, j.ToString());
                Message += "}";
            }
            Message += " \n";
        }
        Message += " \n";

        yield return new WaitForSeconds(1.25f);
        // The result data (EtudeResultInfo and the updated card data) is filled by this call.
        yield return StartCoroutine(Caller.CallEtudeResultAPI(1));
        yield return new WaitForSeconds(0.35f);

        // Stop flag 1 from EtudeDataManager shows the pre-result snapshot with a no-result line
        // and ends the coroutine.
        if (SingletonMonoBehaviour<EtudeDataManager>.Instance.GetFlagEtudeStopOrShutDown() == 1)
        {
            Message += "g1End 途中END 結果なし";
            TransferMessage.SetText(Message);
            yield break;
        }

        Message += "g1End 結果を確認....";
        Message += "Score:("+TakeData.TakeInt("EtudeResultInfo", "ResultScore");
        Message += " \n";
        Message += "Playerg1ActCount/TotalCount:(" + TakeData.TakeInt("PlayerGameInfo", "G1ActCount") + "/" + TotalActCount + ")";
        Message += "（2-0）End Player情報： \n";
        // Player_Exp_Old here is the last value set during the act loop.
        Message += "Player経験値:(" + Player_Exp_Old + "=>"
               + TakeData.TakeInt("PlayerBasicInfo", "RankExp") + ")";
        Message += " \n";
        Message += "MVPID:("+TakeData.TakeInt("EtudeResultInfo", "MVPID")+ "),RankExpUp:(" + TakeData.TakeInt("EtudeResultInfo", "LevelExpUp") + ")";
        Message += "After g1EndAPI PartyInfo: " + PartyNo;
        Message += " \n";
        // The same party snapshot is repeated after the result so that it can be compared with the
        // one taken before.
        for (i=0;i<5;i++)
        {
            string MemberCardUID = TakeData.Take("PartyStatusInfo", "MemberCardUID", "Etude", PartyNo, i.ToString());
            Message += "[UID:" + MemberCardUID +","+ TakeData.Take("CharaTableDataByCardUID", "CharacterName", MemberCardUID) + "]";
            Message += "[Rare:" + TakeData.Take("CardTableDataByCardUID", "Rarity", MemberCardUID) + "]";
            Message += "[LV:" + TakeData.Take("CardStatusLevelInfo", "Level", MemberCardUID) + "]";
            Message += "[EXP =" + TakeData.Take("CardStatusInfo", "Exp", MemberCardUID) + "]";
            Message += "[E_Up=" + TakeData.Take("CardRuntimeInfo", "CardLevelExpUp", MemberCardUID) + "]";
            Message += "[Intimacy =" + TakeData.Take("CardStatusInfo", "Intimacy", MemberCardUID) + "]";
            Message += "[I_Up = " + TakeData.Take("CardRuntimeInfo", "IntimacyUp", MemberCardUID) + "]";
            int lvupCount = TakeData.TakeInt("CardRuntimeInfo", "CardRankUpCount", MemberCardUID);
            if (lvupCount > 0)
            {
                Message += "{LVup:";
                for(int j=0;j< lvupCount; j++)
                    Message += "," + TakeData.Take("CardRuntimeInfo", "CardRankUp", MemberCardUID, j.ToString());
                Message += "}";
            }
            int offCount = TakeData.TakeInt("CardRuntimeInfo", "OffrecoUpCount", MemberCardUID);
            if (offCount > 0)
            {
                Message += "{OFup:";
                for (int j = 0; j < offCount; j++)
                    Message += "," + TakeData.Take("CardRuntimeInfo", "OffrecoUp", MemberCardUID, j.ToString());
                Message += "}";
            }
            Message += " \n";
        }
        Message += " \n";

        //---RESULT
        int Count = TakeData.TakeInt("EtudeResultInfo", "ActDropCount");
        Message += "ActDrop:";
        for (i = 0; i < Count; i++)
            Message += TakeData.TakeInt("EtudeResultInfo", "ActDrop", i.ToString()) + ",";
        Message += " \n";

        Count = TakeData.TakeInt("EtudeResultInfo", "StageDropCount");
        Message += "StageDrop:";
        for (i = 0; i < Count; i++)
            Message += TakeData.TakeInt("EtudeResultInfo", "StageDrop", i.ToString()) + ",";
        Message += " \n";

        Count = TakeData.TakeInt("EtudeResultInfo", "ResultAddedAchievedMissionNoCount");
        Message += "ResultAddedAchievedMissionNo:";
        for (i = 0; i < Count; i++)
            Message += TakeData.TakeInt("EtudeResultInfo", "ResultAddedAchievedMissionNo", i.ToString()) + ",";
        Message += " \n";

        Count = TakeData.TakeInt("EtudeResultInfo", "ResultAddedAchievementNoCount");
        Message += "ResultAddedAchievementNo:";
        for (i = 0; i < Count; i++)
            Message += TakeData.TakeInt("EtudeResultInfo", "ResultAddedAchievementNo", i.ToString()) + ",";
        Message += " \n";

        Message += " \n";
        // The whole end report, including both party snapshots, is shown in this final SetText.
        TransferMessage.SetText(Message);
        yield break;
    }
}
