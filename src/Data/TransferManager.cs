/*
 * Runs diagnostic coroutines that call game server APIs, read the resulting values back from a
 * shared key-based data store, and print them as a text report. Each coroutine gets the API caller
 * and the data reader from `TotalDataManager.Instance`. It yields on `StartCoroutine` for each API
 * call before reading, because the values it reads are the ones present in the store once that
 * call has finished. Reports are built by string concatenation and pushed to `TransferMessage`
 * with `SetText`. A later `SetText` replaces the earlier text, so some tests show a header first
 * and the full report after a wait.
 */
using Data;
	using System.Collections.Generic;
	using System;
	using UnityEngine;
	using UnityEngine.UI;
	using DG.Tweening;


using System.Collections;


    public partial class TransferManager : MonoBehaviour
    {
        public IEnumerator Test_Card_Progress()
        {
            string Message = $"User Card Test 状態確認： \n";
            var TakeData = TotalDataManager.Instance.TakeData;
            var Caller = TotalDataManager.Instance.CallAPI;

            // Waits for the card list call to complete so that `CardCount` and the per-card keys
            // below are read from the data that call left in the store.
            yield return StartCoroutine(Caller.CallCardListAPI());

            int CardCount = TakeData.TakeInt("CardMemberInfo", "CardCount");
            Message += $"Test Card 数: {CardCount} \n";

            int TestCount = 1;
            // Four passes with i = 1..4 read sort positions `CardCount - i - 1`. With `CardCount`
            // 10 that gives positions 8, 7, 6, 5, so the last position (9) is not read. With
            // `CardCount` below 5 some positions are negative, e.g. `CardCount` 3 gives 1, 0, -1,
            // -2.
            for (int i = TestCount; i < TestCount + 4; i++)
            {
                TakeData.Take("CardUIDInfo", "UIDSort", (CardCount - i - 1).ToString(), "Exp");

                // The sort position is turned into a card UID here. That UID, not the position, is
                // the key for every `CardStatusInfo`, `CardStatusLevelInfo` and
                // `CardLevelTableDataByCardUID` lookup in this pass.
                string CardUID = TakeData.Take("CardUIDInfo", "UID", (CardCount - i - 1).ToString());

                string CardLevel = TakeData.Take("CardStatusLevelInfo", "Level", CardUID);
                // Lookups chain across tables: card UID gives the character card ID, which keys
                // `CardTableData`. The character card ID then gives `CharaID`, which keys
                // `CharaTableData`.
                string CharaCardID = TakeData.Take("CardStatusInfo", "CharacterCardID", CardUID);
                string CharaID = TakeData.Take("CardTableData", "CharaID", CharaCardID);

                Message += $"UID: {CardUID}," + $"CardID: {CharaCardID}," + $"CharaID: {CharaID}," + $" \n";

                Message += $"CardName: " + TakeData.Take("CardTableData", "CardName", CharaCardID) + ",";
                Message += $"LevelGroupID: " + TakeData.Take("CardTableData", "LevelGroupID", CharaCardID) + ",";
                Message += $"LeaderSkillName: " + TakeData.Take("CardTableData", "LeaderSkillName", CharaCardID) + ",";
                Message += $"SkillName: " + TakeData.Take("CardTableData", "SkillName", CharaCardID) + ",";
                // `CharaTableData` lookups pass null in the third key position and `CharaID` in
                // the fourth, unlike the card tables, which take their key third.
                Message += $"CharacterName: " + TakeData.Take("CharaTableData", "CharacterName", null, CharaID) + ",";

                // `UpCharaCount` bounds the inner loop. When it is zero, only the
                // `UpCharaIDCount:` label is appended, followed directly by the `Exp` field.
                int UpCharaCount = TakeData.TakeInt("CharaTableData", "UpCharaIDCount", null, CharaID);
                Message += $"UpCharaIDCount: ";
                for (int k = 0; k < UpCharaCount; k++)
                {
                    Message += TakeData.Take("CharaTableData", "UpCharaID", k.ToString(), CharaID) + ",";
                }

                Message += $"Exp: " + TakeData.Take("CardStatusInfo", "Exp", CardUID) + " \n";

                Message += $"Level: " + CardLevel + ",";
                Message += $" \n";

                // These two values come from a table reached through the card UID rather than
                // through the level or character card ID read above.
                Message += $"LevelStartExp: " + TakeData.Take("CardLevelTableDataByCardUID", "LevelStartExp", CardUID) + ",";
                Message += $"ExpToNextRank: " + TakeData.Take("CardLevelTableDataByCardUID", "ExpToNextRank", CardUID) + ",";
                Message += $" \n";

                Message += $"Intimacy: " + TakeData.Take("CardStatusInfo", "Intimacy", CardUID) + ",";
                Message += $"Param1Prac: " + TakeData.Take("CardStatusInfo", "Param1Prac", CardUID) + ",";
                Message += $"Param2Prac: " + TakeData.Take("CardStatusInfo", "Param2Prac", CardUID) + ",";
                Message += $"Param3Prac: " + TakeData.Take("CardStatusInfo", "Param3Prac", CardUID) + ",";
                Message += $"Param1Plus: " + TakeData.Take("CardStatusInfo", "Param1Plus", CardUID) + ",";
                Message += $"Param2Plus: " + TakeData.Take("CardStatusInfo", "Param2Plus", CardUID) + ",";
                Message += $"Param3Plus: " + TakeData.Take("CardStatusInfo", "Param3Plus", CardUID) + ",";
                Message += $"FeverRaise: " + TakeData.Take("CardStatusInfo", "FeverRaise", CardUID) + ",";
                Message += $"LuckyValue: " + TakeData.Take("CardStatusInfo", "LuckyValue", CardUID) + ",";
                Message += $"CreatedTime: " + TakeData.Take("CardStatusInfo", "CreatedTime", CardUID) + ",";
                Message += $"CharacterCardID: " + CharaCardID + ",";
                Message += $"SkillLevel: " + TakeData.Take("CardStatusInfo", "SkillLevel", CardUID) + ",";
                Message += $"CVStatusCode: " + TakeData.Take("CardStatusInfo", "CVStatusCode", CardUID) + ",";
                Message += $"LockFlag: " + TakeData.Take("CardStatusInfo", "LockFlag", CardUID) + ",";
                Message += $" \n";
                Message += $" \n";
            }

            // The report for all four cards is set once, after the loop, so nothing is shown while
            // the lookups run.
            TransferMessage.SetText(Message);
        }

        public IEnumerator Test_UserRank_Progress()
        {
            // `i` is 0 and never changes, so the header always ends with 0.
            int i = 0;
            string Message = $"User Rank Test 状態確認：" + i + $" \n";

            var TakeData = TotalDataManager.Instance.TakeData;
            var Caller = TotalDataManager.Instance.CallAPI;
            // Every `PlayerBasicInfo` and `PlayerGameInfo` value below is read after the home call
            // has completed.
            yield return StartCoroutine(Caller.CallHomeAPI());

            string Exp = TakeData.Take("PlayerBasicInfo", "RankExp");
            // `Rank` is kept as a string because it is reused as the row key into the `PlayerRank`
            // table further down.
            string Rank = TakeData.Take("PlayerBasicInfo", "RankInfo", "Rank");
            string RankExpStatus = TakeData.Take("PlayerBasicInfo", "RankInfo", "RankExpStatus");
            string RankExpFromStart = TakeData.Take("PlayerBasicInfo", "RankInfo", "RankExpFromStart");
            string RankExpToEnd = TakeData.Take("PlayerBasicInfo", "RankInfo", "RankExpToEnd");
            string RankExpRemained = TakeData.Take("PlayerBasicInfo", "RankInfo", "RankExpRemained");
            string RankExpToMaxLevel = TakeData.Take("PlayerBasicInfo", "RankInfo", "RankExpToMaxLevel");

            Message += $"Test 経験: " + Exp + $", rank="+ Rank + $",Status="+ RankExpStatus+ $",Fr="+ RankExpFromStart + $",To="+ RankExpToEnd+ $",rm="+ RankExpRemained+ $",toM="+ RankExpToMaxLevel + $" \n";

            Message += $"Test Stamina1 : {TakeData.Take("PlayerGameInfo", "G1Stamina")},";
            Message += $"Stamina1 MAX : {TakeData.Take("PlayerGameInfo", "G1StaminaMax")},";
            Message += $"Stamina1 Status : {TakeData.Take("PlayerGameInfo", "G1StaminaStatus")} \n";
            Message += $"Test Stamina2 : {TakeData.Take("PlayerGameInfo", "G2Stamina")},";
            Message += $"Stamina2 MAX : {TakeData.Take("PlayerGameInfo", "G2StaminaMax")},";
            Message += $"Stamina2 Status : {TakeData.Take("PlayerGameInfo", "G2StaminaStatus")} \n";


            Message += $"User Rank CSV 状態確認： \n";
            // Prints the `PlayerRank` table row for the rank reported above, so the server's rank
            // fields and the table's values for that rank appear side by side.
            Message += $"Rank: " + Rank + $"," + $"Status: " + TakeData.Take("PlayerRank", "Status", Rank) + ",";
            Message += $"RankStartExp: " + TakeData.Take("PlayerRank", "RankStartExp", Rank) + ",";
            Message += $"ExpToNextRank: " + TakeData.Take("PlayerRank", "ExpToNextRank", Rank) + ",";
            Message += $"FriendCountMax: " + TakeData.Take("PlayerRank", "FriendCountMax", Rank) + ",";
            Message += $"G1StaminaMax: " + TakeData.Take("PlayerRank", "G1StaminaMax", Rank) + "\n";
            TransferMessage.SetText(Message);
        }
        public IEnumerator Test_NowTime_Progress()
        {
            var Caller = TotalDataManager.Instance.CallAPI;

            // The time is read only after the call finishes, so the printed `NowTime` is the value
            // stored by this call.
            yield return StartCoroutine(Caller.CallNowTimeAPI());

            var TakeData = TotalDataManager.Instance.TakeData;

            string Message = $"Timer Test： NowTime Time:" + TakeData.Take("PlayerBasicInfo", "NowTime") + $" \n";
            TransferMessage.SetText(Message);
        }
        public IEnumerator Test_Walk2_Progress()
        {
            var TakeData = TotalDataManager.Instance.TakeData;
            var Caller = TotalDataManager.Instance.CallAPI;

            // The card list is loaded first because the pair and character lookups below are all
            // keyed by card UIDs.
            yield return StartCoroutine(Caller.CallCardListAPI());

            string Message = $"Test_Walk2_Progress API 状態確認： \n";
            // Two fixed card UIDs, 1001 and 36, are used as inputs for every lookup in this test.
            int Card1 = 1001;
            int Card2 = 36;
            // The pair table is looked up by the two card UIDs together, giving one `PairID` for
            // the pair.
            int PairID = TakeData.TakeInt("PairInfoByCardUID", "PairID", Card1.ToString(), Card2.ToString());
            Message += $"CardUID = {Card1},{Card2}; PairID={PairID}" + $"\n";

            int CharaID1 = TakeData.TakeInt("CardTableDataByCardUID", "CharaID", Card1.ToString());
            int CharaID2 = TakeData.TakeInt("CardTableDataByCardUID", "CharaID", Card2.ToString());

            // Character IDs are read twice: per card at the lines above, and from the pair record
            // here. This lets the report show whether both routes give the same two characters.
            int CharaID1p = TakeData.TakeInt("PairInfo", "CharacterID1", PairID.ToString());
            int CharaID2p = TakeData.TakeInt("PairInfo", "CharacterID2", PairID.ToString());
            Message += $"CharaID = {CharaID1},{CharaID2}; CharaID from PairID={CharaID1p},{CharaID2p}" + $"\n";

            int StageID = 1;
            // The stage-specific compatibility lookup passes null third, then the card UID, then
            // the stage ID (1).
            int CharaCompatibilityOnStage1 = TakeData.TakeInt("CharaTableDataByCardUID", "CharaCompatibilityOnStage", null, Card1.ToString(), StageID.ToString());
            int CharaCompatibilityOnStage2 = TakeData.TakeInt("CharaTableDataByCardUID", "CharaCompatibilityOnStage", null, Card2.ToString(), StageID.ToString());
            Message += $"CharaCompatibilityOnStage = {CharaCompatibilityOnStage1},{CharaCompatibilityOnStage2}" + $"\n";

            // Repeats the same `PairID` lookup with the same keys as above, so `PairID` holds the
            // same value it had before.
            PairID = TakeData.TakeInt("PairInfoByCardUID", "PairID", Card1.ToString(), Card2.ToString());
            int PairBonus = TakeData.TakeInt("PairInfo", "PairBonus", PairID.ToString());
            // `TotalBonusOnStage` is keyed by both the pair and the stage, while `PairBonus` is
            // keyed by the pair alone.
            int TotalBonusOnStage = TakeData.TakeInt("PairInfo", "TotalBonusOnStage", PairID.ToString(), StageID.ToString());
            Message += $"PairID = {PairID}," + $"PairBonus={PairBonus}," + $"TotalBonusOnStage= {TotalBonusOnStage}" + $"\n";
            TransferMessage.SetText(Message);
        }
        public IEnumerator Test_Walk_Progress()
        {
            var TakeData = TotalDataManager.Instance.TakeData;
            var Caller = TotalDataManager.Instance.CallAPI;

            yield return StartCoroutine(Caller.CallCardListAPI());

            string Message = $"Walk List API 状態確認： \n";
            // The header is shown before the 2.56 second wait, so the screen has text while the
            // walk list is being fetched.
            TransferMessage.SetText(Message);
            yield return new WaitForSeconds(2.56f);

            // Passes `TransferMessage` into the walk list call along with three zero arguments, so
            // that call receives the same text target this report uses.
            yield return StartCoroutine(WalkDataManager.Instance.CallWalkListAPI(0, 0, 0, TransferMessage));
            yield return new WaitForSeconds(2.56f);
            // `Message` is reset so the next `SetText` replaces the header instead of appending to
            // it.
            Message = $"Walk List API 状態確認： \n";

            int StageCount = TakeData.TakeInt("Walk", "StageCount");
            Message += $"WalkStage Count:{StageCount}" + ",Stage詳細確認： \n";
            // `StageCount` bounds the loop, and each index is turned into a stage ID. All
            // `WalkStage` lookups are keyed by that stage ID, not by the loop index.
            for (int i = 0; i < StageCount; i++)
            {
                int StageID = TakeData.TakeInt("Walk", "StageID", i.ToString());
                Message += $"ID[{StageID}],";
                Message += $"Status[" + TakeData.Take("WalkStage", "StageStatus", StageID.ToString()) + "],";
                int ObtainedCount = TakeData.TakeInt("WalkStage", "ObtainedItemIDsCount", StageID.ToString());
                Message += $"obtained({ObtainedCount})[";
                Debug.Log($"Current StageID[" + StageID + $"]has ObtainedItemIDsCount=" + ObtainedCount);
                for (int j = 0; j < ObtainedCount; j++)
                {
                    // Obtained item IDs are keyed by stage ID and then by position within that
                    // stage, for positions 0 to `ObtainedCount - 1`.
                    Message += TakeData.TakeInt("WalkStage", "ObtainedItemID", StageID.ToString(), j.ToString()) + ",";
                }
                Message += $"],";

                Message += $"Name[{TakeData.Take("WalkStage", "StageName", StageID.ToString())}]," + $"ReqMin[" + TakeData.Take("WalkStage", "RequiredMinutes", StageID.ToString()) + "],";
                Message += $" \n";
            }
            TransferMessage.SetText(Message);
            yield return new WaitForSeconds(0.56f);

            // Starts a new report, so the stage list shown 0.56 seconds earlier is replaced.
            Message = $"Walk List API 時点　Player G3状態確認： \n";

            Message += $" \n";
            Message += $"Pair Test： g3Card1:" + TakeData.Take("PlayerGameInfo", "G3MyCardID_1") + $" \n";
            Message += $"Pair Test： g3Card2:" + TakeData.Take("PlayerGameInfo", "G3MyCardID_2") + $" \n";
            Message += $"Pair Test： g3PairID:" + TakeData.Take("PlayerGameInfo", "G3PairID") + $" \n";
            // Shows the three pair lines at once. The timer lines appended after this only appear
            // with the `SetText` at the end.
            TransferMessage.SetText(Message);
            Message += $"Timer Test： Start Time:" + TakeData.Take("PlayerGameInfo", "G3StartTime") + $" \n";
            Message += $"Timer Test： End Time:" + TakeData.Take("PlayerGameInfo", "G3ScheduledEndTime") + $" \n";
            Message += $"Timer Test： NowTime Time:" + TakeData.Take("PlayerBasicInfo", "NowTime") + $" \n";
            Message += $"Timer Test： TotalTimeState:" + TakeData.Take("WalkTime", "TotalTimeState") + $" \n";
            Message += $"Timer Test： TotalTime:" + TakeData.Take("WalkTime", "TotalTime") + $" \n";
            Message += $"Timer Test： PassedTimeState:" + TakeData.Take("WalkTime", "PassedTimeState") + $" \n";
            Message += $"Timer Test： PassedTime:" + TakeData.Take("WalkTime", "PassedTime") + $" \n";
            Message += $"Timer Test： RemainingTimeState:" + TakeData.Take("WalkTime", "RemainingTimeState") + $" \n";
            Message += $"Timer Test： RemainingTime:" + TakeData.Take("WalkTime", "RemainingTime") + $" \n";
            Message += $"Timer Test： TimeProgress:" + TakeData.Take("WalkTime", "TimeProgress") + $" \n";
            TransferMessage.SetText(Message);
            // Holds the coroutine for 8.56 seconds after the final text is shown, before it
            // completes.
            yield return new WaitForSeconds(8.56f);
        }
        //API
        public IEnumerator Test_APIErrorType1_Progress()
        {
            var Caller = TotalDataManager.Instance.CallAPI;
            // Only starts the call and waits for it. Nothing is written to `TransferMessage` here,
            // so whatever appears on screen comes from the call itself.
            yield return StartCoroutine(Caller.CallFakeAPI());
        }
        public IEnumerator Test_APIErrorType2_Progress()
        {
            var Caller = TotalDataManager.Instance.CallAPI;
            // Calls the etude start API with the fixed arguments 123 and 456, and, like the test
            // above, writes no report of its own.
            yield return StartCoroutine(Caller.CallEtudeStartAPI(123,456));
        }

        //Etude
        public IEnumerator Test_EtudeDropCheck_Progress()
        {
            var Caller = TotalDataManager.Instance.CallAPI;
            var TakeData = TotalDataManager.Instance.TakeData;
            string Message = $"Now Start Test_EtudeDropCheck_Progress.... \n";
            TransferMessage.SetText(Message);

            // The home call is awaited before reading, because the stage ID and drop data below
            // are read from `PlayerGameInfo`.
            yield return StartCoroutine(Caller.CallHomeAPI());
            int StageID = TakeData.TakeInt("PlayerGameInfo", "G1StageID");
            Message += $"STAGE_ID:" + StageID + " \n";
            // `EtudeStageTableData` takes the stage ID second and the field name third, the
            // reverse of most lookups in this file.
            int StageDropGroupID = TakeData.TakeInt("EtudeStageTableData", StageID.ToString(), "ActDropID");
            Message += $"StageDropGroupID:" + StageDropGroupID + " \n";
            // `ActCount` bounds the loop that reads one drop row ID per index from 0 to `ActCount
            // - 1`.
            int ActCount = TakeData.TakeInt("PlayerGameInfo", "G1ActDropNoCount");
            Message += $"ActCount:" + ActCount + " \n";
            for ( int i = 0; i < ActCount; i ++)
            {
                int DropRowID = TakeData.TakeInt("PlayerGameInfo", "G1ActDropRowID", i.ToString());
                Message += "(" +  ActCount + "," + DropRowID + "),";
            }
            TransferMessage.SetText(Message);
            // Keeps the coroutine running for 1.35 seconds after the drop report is shown.
            yield return new WaitForSeconds(1.35f);
        }

        public IEnumerator Test_EtudeTimeCheck_Progress()
        {
            var Caller = TotalDataManager.Instance.CallAPI;
            var TakeData = TotalDataManager.Instance.TakeData;
            string Message = $"Now Start Test_EtudeTimeCheck_Progress.... \n";
            Message += $"Etude g1 Stamina RECOVER Time Check" + $" \n";

            TransferMessage.SetText(Message);

            // Home and card list data are loaded before the etude starts, and then a 1.35 second
            // wait follows before stage 1 is started.
            yield return StartCoroutine(Caller.CallHomeAPI());
            yield return StartCoroutine(Caller.CallCardListAPI());
            yield return new WaitForSeconds(1.35f);

            int TEST_StageID = 1;
            // Starts stage 1 with second argument 1. The displayed cast at position "0" is then
            // read from the state stored after the start call completes.
            yield return StartCoroutine(Caller.CallEtudeStartAPI(TEST_StageID, 1));
            int CastID_Pos0 = TakeData.TakeInt("PlayerGameInfo", "G1DispCastNo", "0");
            // The first act uses that cast number. The time, stamina and next recovery time read
            // after it show the state following this action.
            yield return StartCoroutine(Caller.CallEtudeActAPI(CastID_Pos0));

            Message += $"After First Action" + $" \n";
            Message += $"Nowtime" + TakeData.Take("PlayerBasicInfo", "NowTime") + $" \n";
            Message += $"Stam1:(" + TakeData.Take("PlayerGameInfo", "G1Stamina")
                    + "/"
                    + TakeData.Take("PlayerGameInfo", "G1StaminaMax") + $" \n";
            Message += $"G1NextRecoveryTime:[" + TakeData.Take("PlayerGameInfo", "G1NextRecoveryTime") + $"] \n";

            // Waits 5 seconds and then re-reads the cast at position "0", so the second act uses
            // the value stored after the first act rather than the earlier one.
            yield return new WaitForSeconds(5.0f);
            CastID_Pos0 = TakeData.TakeInt("PlayerGameInfo", "G1DispCastNo", "0");
            yield return StartCoroutine(Caller.CallEtudeActAPI(CastID_Pos0));
            Message += $"Wait 5 second: After Secnd Action" + $" \n";
            Message += $"Nowtime" + TakeData.Take("PlayerBasicInfo", "NowTime") + $" \n";
            Message += $"Stam1:(" + TakeData.Take("PlayerGameInfo", "G1Stamina")
                    + "/"
                    + TakeData.Take("PlayerGameInfo", "G1StaminaMax") + $" \n";
            Message += $"G1NextRecoveryTime:[" + TakeData.Take("PlayerGameInfo", "G1NextRecoveryTime") + $"] \n";

            // The full before-and-after report is set only here. Until then the screen keeps the
            // two-line header set at the start.
            TransferMessage.SetText(Message);

            yield return new WaitForSeconds(1.35f);
        }

        public IEnumerator Test_EtudeProgress_Progress()
        {
            var Caller = TotalDataManager.Instance.CallAPI;
            var TakeData = TotalDataManager.Instance.TakeData;

            yield return StartCoroutine(Caller.CallCardListAPI());
            string Message = $"Now Start Test_EtudeProgress_Progress.... \n";
            TransferMessage.SetText(Message);

            yield return new WaitForSeconds(1.35f);

            // The etude list is fetched after the card list, with waits of 1.35 and 2.35 seconds
            // around it.
            yield return StartCoroutine(Caller.CallEtudeListAPI());
            yield return new WaitForSeconds(2.35f);

            // `Message` is reset here, so the starting header is replaced by the list report.
            Message = $"Etude List API 状態確認： \n";

            Message += "（2）League確認： \n";
            Message += "LeagueID:" + TakeData.Take("EtudeListStatusInfo", "LeagueID") + ",";
            Message += "LeaguePoint:" + TakeData.Take("EtudeListStatusInfo", "LeaguePoint") + ",";
            Message += $" \n";

            Message += "（3）全Episode確認： \n";
            //全Episode確認

            int EtudeEpisodeCount = 0;
            // The episode count bounds the outer loop. Each index gives an episode ID, and the ID
            // keys both the episode table data and the episode status lookups.
            EtudeEpisodeCount = TakeData.TakeInt("EtudeListStatusInfo", "EpisodeCount");
            Message += "Episode Count：" + EtudeEpisodeCount + $" \n";

            for (int i = 0; i < EtudeEpisodeCount; i++)
            {
                int EtudeID = 0;
                EtudeID = TakeData.TakeInt("EtudeListStatusInfo", "EpisodeID", i.ToString());
                Message += "Name：" + TakeData.Take("EtudeEpisodeTableData", EtudeID.ToString(), "EpisodeName") + ",";
                Message += "ID：" + EtudeID + ",";

                int Progress = TakeData.TakeInt("EtudeEpisodeInfo", EtudeID.ToString(), "Progress");
                Message += "Progress：" + Progress + ",";

                // `StageCount` is per episode and bounds the inner loop. Each index within the
                // episode gives a stage ID.
                int StageCount = TakeData.TakeInt("EtudeEpisodeInfo", EtudeID.ToString(), "StageCount");
                Message += "stageCount：" + StageCount + ",";
                Message += $" \n";

                Message += "\t\tStage：[";
                for (int j = 0; j < StageCount; j++)
                {
                    int StageID = TakeData.TakeInt("EtudeEpisodeInfo", EtudeID.ToString(), "StageID", j.ToString());
                    Message += "stID:" + StageID + ",";
                    int StageStatus = TakeData.TakeInt("EtudeStageInfo", StageID.ToString(), "StageStatus");
                    Message += "StageStatus:" + StageStatus + ",";

                    // Only stages whose `StageStatus` is 1 get proficiency, high score and
                    // achieved mission details. Any other status prints only the stage's total
                    // mission count.
                    if (StageStatus == 1) {
                        int StageTmpMission = 0;
                        //全Mission確認
                        int SPro = TakeData.TakeInt("EtudeStageInfo", StageID.ToString(), "Proficiency");
                        int SCou = TakeData.TakeInt("EtudeStageInfo", StageID.ToString(), "ClearCount");
                        // Proficiency is shown as the stage's clear count over the target clear
                        // count from the stage table, for example (3/10).
                        int STarCou = TakeData.TakeInt("EtudeStageTableData", StageID.ToString(), "TargetClearCount");
                        Message += "熟練度:[" + SPro + "(" + SCou + "/" + STarCou + ")],";
                        int SHigSco = TakeData.TakeInt("EtudeStageInfo", StageID.ToString(), "HighScore");
                        string SHigScoEva = TakeData.Take("EtudeStageInfo", StageID.ToString(), "HighScoreEvaluation");
                        Message += "ハイスコア:[" + SHigSco + "(" + SHigScoEva + ":)],";
                        // `EtudeMissionTableData` takes the field name second and the stage ID
                        // third, unlike `EtudeStageInfo`, which takes the stage ID second.
                        StageTmpMission = TakeData.TakeInt("EtudeMissionTableData", "MissionCount", StageID.ToString());
                        int SArchiMisCou = TakeData.TakeInt("EtudeStageInfo", StageID.ToString(), "ArchievedMissionCount");
                        Message += "Mission:[(" + SArchiMisCou + "/" + StageTmpMission + ")],";
                        Message += "(";
                        // Lists only the achieved missions, indexes 0 to `SArchiMisCou - 1`. The
                        // total from the mission table is shown only as the denominator.
                        for (int k = 0; k < SArchiMisCou; k++)
                        {
                            Message += TakeData.Take("EtudeStageInfo", StageID.ToString(), "ArchievedMission", k.ToString()) + ",";
                        }
                        Message += ")";
                    }
                    else
                    {
                        // The mission count lookup here uses the same keys as in the status-1
                        // branch above.
                        int StageTmpMission = 0;

                        StageTmpMission = TakeData.TakeInt("EtudeMissionTableData", "MissionCount", StageID.ToString());
                        Message += "未解放！MissionCount[" + StageTmpMission + ")],";
                    }
                    Message += $" \n";
                }

                Message += "]";
                
                Message += $" \n";

            }
            // The whole episode and stage report is set once, after both loops, followed by an
            // 8.56 second hold before the coroutine ends.
            TransferMessage.SetText(Message);
            yield return new WaitForSeconds(8.56f);
        }
    }
