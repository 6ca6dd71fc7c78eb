/*
 * Three request classes share one pattern: the constructor sets a UID header and an endpoint name,
 * SetDebugMessage builds debug text from the current manager state, and APICallback parses the
 * JSON reply. EtudeStartAPI passes its whole reply to a parser in the base class. EtudeLuckyAPI
 * and EtudeResultAPI read a status or a result block and write flags, scores and lists into the
 * EtudeDataManager singleton. EtudeResultAPI also updates the per-card growth data held by
 * MemberDataManager. The Lucky and Result callbacks both fill the same manager lists,
 * PlayerRankUpList and EventUpList, so a later reader sees whatever the most recent callback left
 * in them.
 */
using fentaNor;
using Data;
using SimpleJSON;
using System;
using UniRx;
using UnityEngine;
using V2Data;

namespace Network
{
    /// <summary>
    /// Sends the lucky request for the current stage and copies its outcome into EtudeDataManager
    /// flags and lists.
    /// </summary>
    public class EtudeLuckyAPI : EtudeBaseAPI
    {
        public EtudeLuckyAPI(MonoBehaviour master) : base(master)
        {
            Header = APIHeader.UID;
            APIName = "g1LuckyAPI";
        }

        /// <summary>
        /// Appends to DebugMessage rather than replacing it, so earlier text stays. It reports the
        /// stage, the program and both lucky flags as they are currently stored in the manager.
        /// </summary>
        public override void SetDebugMessage()
        {
            DebugMessage += "EtudeLuckyAPI Current Stage:["
                + SingletonMonoBehaviour<EtudeDataManager>.Instance.GetCurrentStageID()
                + ","
                + SingletonMonoBehaviour<EtudeDataManager>.Instance.GetProgramName()
                + " \n";

            // Both flags are read back from the manager. After a callback with a cost shortfall,
            // this line shows noCost as 1.
            DebugMessage += "noCostFlag/failureFlag:["
                + SingletonMonoBehaviour<EtudeDataManager>.Instance.GetLuckyOccurredNoCost()
                + ","
                + SingletonMonoBehaviour<EtudeDataManager>.Instance.GetLuckyOccurredFailure()
                + "] \n";
        }
        /// <summary>
        /// Reads the status first and stops early on anything other than success, so player, party
        /// and result data are only touched for status 0. On success it refreshes the lucky result
        /// and stores the challenge id and the failure flag. Only when the failure flag is not 1
        /// does it read the fever, happy and trip flags and the four growth arrays.
        /// </summary>
        public override void APICallback(JSONNode data)
        {
            Debug.Log("check Lucky data: " + data.ToString());

            // Error Handling
            if (String.Compare((string)data["status"], "20001") == 0)
            {
                // Status 20001 sets the no-cost flag to 1 and returns before RefreshLuckyResult or
                // any result setter runs, so this call sets no lucky result fields.
                SingletonMonoBehaviour<EtudeDataManager>.Instance.SetLuckyOccurredNoCost(1);
                Debug.Log("<color=\"Red\"> EtudeLucky API Warning: Cost not Enough: Set Flag and Return  </color>");
                return;
            }
            else if (String.Compare((string)data["status"], "0") == 0)
            {
                // Success clears the no-cost flag, so a shortfall recorded by an earlier call does
                // not carry over into this one.
                SingletonMonoBehaviour<EtudeDataManager>.Instance.SetLuckyOccurredNoCost(0);
            }
            else
            {
                // Any other status, including a missing one, leaves the no-cost flag unchanged and
                // returns without reading the body.
                Debug.Log("<color=\"Red\"> EtudeLucky API Warning: Unknown Error Code: Return  </color>");
                return;
            }

            //Player Data:
            if (CheckJsonDataNullOrEmpty(data["player"]) == 0)
            {
                // These four updates run only when CheckJsonDataNullOrEmpty returns 0 for the
                // player node. A missing player block skips all four, but the party and result
                // parsing below still runs.
                UpdatePlayerData_PRM(data["player"]);//PRM first
                UpdatePlayerData_Event(data["player"]);
                UpdatePlayerData_G1(data["player"]);
                UpdatePlayerData_G2(data["player"]);
            }

            //Party:
            CardBasicAPICatchPartyDataTypeB(data["party"]);

            // The party call above runs whether or not a player block was present.
            // RefreshLuckyResult is called before every setter below, so whatever it resets
            // happens first and cannot undo the values written afterwards.
            SingletonMonoBehaviour<EtudeDataManager>.Instance.RefreshLuckyResult();
            // challengeLuckyId is read from luckyResult on both the success and the failure path.
            SingletonMonoBehaviour<EtudeDataManager>.Instance.SetChallengeLuckyID(
                TryReadSingleDataInteger((string)data["luckyResult"]["challengeLuckyId"], "ChallengeLuckyID")
                );

            // The failure flag is stored first and then read back through the getter, so the
            // branch below follows the stored value. Only exactly 1 counts as failure; 0, 2 or any
            // other parsed value takes the success path.
            SingletonMonoBehaviour<EtudeDataManager>.Instance.SetLuckyOccurredFailure(
            TryReadSingleDataInteger((string)data["luckyResult"]["failureFlag"], "failureFlag")
            );
            if (SingletonMonoBehaviour<EtudeDataManager>.Instance.GetLuckyOccurredFailure() == 1)
            {
                // On failure, this method neither sets the fever, happy and trip flags nor adds
                // anything to the four lists.
                Debug.Log("g1Lucky: FAILED");
            }
            else
            {
                Debug.Log("g1Lucky: SUCCESS");
                // The three occurrence flags are set only on the success path.
                SingletonMonoBehaviour<EtudeDataManager>.Instance.SetLuckyFeverOccurred(
                    TryReadSingleDataInteger((string)data["luckyResult"]["feverOccurred"], "feverOccurred")
                    );
                SingletonMonoBehaviour<EtudeDataManager>.Instance.SetLuckyHappyOccurred(
                    TryReadSingleDataInteger((string)data["luckyResult"]["happyOccurred"], "happyOccurred")
                    );
                SingletonMonoBehaviour<EtudeDataManager>.Instance.SetLuckyTripOccurred(
                    TryReadSingleDataInteger((string)data["luckyResult"]["tripOccurred"], "tripOccurred")
                    );

                // Shared out-parameter for the four TryParse loops below. Each loop adds only
                // entries that parse as Int32, so an array like ["4","x","7"] adds 4 and 7 and
                // drops "x" silently.
                int tempInt;
                //EtudeLuckyAPI Get RankUp
                if (CheckJsonDataNullOrEmpty(data["luckyResult"]["rankUp"]) == 0)
                {
                    // Each array is read only when CheckJsonDataNullOrEmpty returns 0 for it.
                    // Entries are appended to the manager's list: this method never clears
                    // PlayerRankUpList, CardRankUpList, OffrecoUpList or EventUpList itself.
                    Debug.Log("EtudeLucky Get RankUp:" + data["luckyResult"]["rankUp"].ToString());
                    foreach (JSONNode tempNode in data["luckyResult"]["rankUp"].AsArray)
                    {
                        if (Int32.TryParse((string)tempNode, out tempInt))
                            SingletonMonoBehaviour<EtudeDataManager>.Instance.PlayerRankUpList.Add(tempInt);
                    }
                }
                // EtudeLuckyAPI Get CardLevelUp
                if (CheckJsonDataNullOrEmpty(data["luckyResult"]["cardLevelUp"]) == 0)
                {
                    Debug.Log("EtudeLucky Get cardLevelUp:" + data["luckyResult"]["cardLevelUp"].ToString());
                    // cardLevelUp values go into the manager's CardRankUpList, not into per-card
                    // lists as they do in the result callback.
                    foreach (JSONNode tempNode in data["luckyResult"]["cardLevelUp"].AsArray)
                    {
                        if (Int32.TryParse((string)tempNode, out tempInt))
                            SingletonMonoBehaviour<EtudeDataManager>.Instance.CardRankUpList
                                .Add(tempInt);
                    }
                }

                // EtudeLuckyAPI get offrecoUp
                if (CheckJsonDataNullOrEmpty(data["luckyResult"]["offrecoUp"]) == 0)
                {
                    // offrecoUp and eventUp use the same parse-and-append pattern, filling
                    // OffrecoUpList and EventUpList.
                    Debug.Log("EtudeAct Get offrecoUp:" + data["luckyResult"]["offrecoUp"].ToString());
                    foreach (JSONNode tempNode in data["luckyResult"]["offrecoUp"].AsArray)
                    {
                        if (Int32.TryParse((string)tempNode, out tempInt))
                            SingletonMonoBehaviour<EtudeDataManager>.Instance.OffrecoUpList.Add(tempInt);
                    }
                }

                // EtudeLuckyAPI get eventUp
                if (CheckJsonDataNullOrEmpty(data["luckyResult"]["eventUp"]) == 0)
                {
                    Debug.Log("EtudeAct Get eventUp:" + data["luckyResult"]["eventUp"].ToString());
                    foreach (JSONNode tempNode in data["luckyResult"]["eventUp"].AsArray)
                    {
                        if (Int32.TryParse((string)tempNode, out tempInt))
                            SingletonMonoBehaviour<EtudeDataManager>.Instance.EventUpList.Add(tempInt);
                    }
                }
            }
        }

    }


    /// <summary>
    /// Sends the stage-end request and unpacks stageResult into EtudeDataManager and into the cards
    /// held by MemberDataManager. stageResult carries the score, MVP, experience, per-card growth,
    /// drops, missions and event bonuses.
    /// </summary>
    public class EtudeResultAPI : EtudeBaseAPI
    {
        public EtudeResultAPI(MonoBehaviour master) : base(master)
        {
            Header = APIHeader.UID;
            APIName = "g1EndAPI";
        }

        /// <summary>
        /// Appends the stage, the program and money1Up, then the stored result score with its
        /// high-score flag, then the running score from GetScore.
        /// </summary>
        public override void SetDebugMessage()
        {
            DebugMessage += "EtudeResultAPI Current Stage:["
                + SingletonMonoBehaviour<EtudeDataManager>.Instance.GetCurrentStageID()
                + ","
                + SingletonMonoBehaviour<EtudeDataManager>.Instance.GetProgramName()
                + "] with money1Up :"
                + SingletonMonoBehaviour<EtudeDataManager>.Instance.GetMoney1Up()
                + " \n";

            DebugMessage += "FinalScore:["
                + SingletonMonoBehaviour<EtudeDataManager>.Instance.GetResultScore()
                + ","
                + SingletonMonoBehaviour<EtudeDataManager>.Instance.GetResultHighScoreFlag()
                + "] \n";
            DebugMessage += "NewScore:["
                + SingletonMonoBehaviour<EtudeDataManager>.Instance.GetScore()
                + ",] \n";
        }

        /// <summary>
        /// Player and party data are applied before the stop flag is decided, so they update even
        /// when stageResult is missing. Most lists are cleared just before they are refilled, so an
        /// absent array leaves the list empty rather than stale. EventUpList is the exception: this
        /// method clears it only when the event block exists.
        /// </summary>
        public override void APICallback(JSONNode data)
        {
            // Player Data:
            if (CheckJsonDataNullOrEmpty(data["player"]) == 0)
            {
                // Order here is Event, PRM, G1, then UpdateLastEpisodeData_By_G1. The last one is
                // called only inside this block, after the G1 update.
                UpdatePlayerData_Event(data["player"]);
                UpdatePlayerData_PRM(data["player"]);
                UpdatePlayerData_G1(data["player"]);
                UpdateLastEpisodeData_By_G1();
            }

            // Party/cast Data:
            CardBasicAPICatchPartyDataTypeB(data["party"]);

            // The stop flag is reset to 0 on every response and raised to 1 only when stageResult
            // is null or empty, so it reflects this response alone.
            SingletonMonoBehaviour<EtudeDataManager>.Instance.SetFlagEtudeStopOrShutDown(0);

            if (CheckJsonDataNullOrEmpty(data["stageResult"]) == 1)
            {
                // Returns before RefreshResultAPIResult, so on this path this method neither
                // resets nor refills any of the result fields or lists below.
                SingletonMonoBehaviour<EtudeDataManager>.Instance.SetFlagEtudeStopOrShutDown(1);
                DebugMessage += "EtudeResultAPI stageResult NULL";
                Debug.Log("g1Result: 中止：ActCount!=ClearCount");
                return;
            }
            // StageResult
            SingletonMonoBehaviour<EtudeDataManager>.Instance.RefreshResultAPIResult();
            // RefreshResultAPIResult runs before every result setter, so its reset happens first
            // and does not overwrite the values written here.
            SingletonMonoBehaviour<EtudeDataManager>.Instance.SetMVPID(
                TryReadSingleDataInteger((string)data["stageResult"]["mvpId"], "mvpId")
                );
            SingletonMonoBehaviour<EtudeDataManager>.Instance.SetLevelExpUp(
                        TryReadSingleDataInteger((string)data["stageResult"]["rankExpUp"], "rankExpUp")
                        );
            // Cleared here, unlike in the lucky callback, so rank-ups from this stage replace any
            // entries left in the list.
            SingletonMonoBehaviour<EtudeDataManager>.Instance.PlayerRankUpList.Clear();
            int tempdata;
            //EtudeActAPI Get RankUp
            if (CheckJsonDataNullOrEmpty(data["stageResult"]["rankUp"]) == 0)
            {
                Debug.Log("EtudeAct Get RankUp:" + data["stageResult"]["rankUp"].ToString());
                foreach (JSONNode tempNode in data["stageResult"]["rankUp"].AsArray)
                {
                    if (Int32.TryParse((string)tempNode, out tempdata))
                        SingletonMonoBehaviour<EtudeDataManager>.Instance.PlayerRankUpList.Add(tempdata);
                }
            }

            // StageResult.money1Up
            SingletonMonoBehaviour<EtudeDataManager>.Instance.SetMoney1Up(TryReadSingleDataInteger((string)data["stageResult"]["money1Up"], "money1Up"));
            //myCard.
            if (CheckJsonDataNullOrEmpty(data["stageResult"]["partyUp"]) == 0)
            {
                // party
                V2Data.CardData cardData = null;
                // Each partyUp entry names a card by myCardId. The card object returned by
                // MemberDataManager is updated directly.
                foreach (JSONNode tempNode in data["stageResult"]["partyUp"].AsArray)
                {
                    cardData = SingletonMonoBehaviour<MemberDataManager>.Instance.GetCard(
                        TryReadSingleDataInteger((string)tempNode["myCardId"], "myCardId")
                        );
                    // Entries whose card id is not found are skipped without a log, and the rest
                    // of the array is still processed.
                    if (cardData == null)
                        continue;

                    // RefreshRuntimeData runs before the growth values are set, so this stage's
                    // entries are added to whatever state it leaves behind.
                    cardData.RefreshRuntimeData();
                    cardData.SetExpUp(TryReadSingleDataInteger((string)tempNode["cardLevelExpUp"], "cardLevelExpUp"));
                    if (CheckJsonDataNullOrEmpty(tempNode["cardLevelUp"]) == 0)
                    {
                        Debug.Log("EtudeAct Get actDropNo:" + tempNode["cardLevelUp"].ToString());
                        // cardLevelUp entries go into this card's LevelUpList; entries that do not
                        // parse as integers are dropped.
                        foreach (JSONNode tempNode2 in tempNode["cardLevelUp"].AsArray)
                        {
                            if (Int32.TryParse((string)tempNode2, out tempdata))
                                cardData.LevelUpList.Add(tempdata);
                        }
                    }
                    // intimacyUp and offrecoUp come next. offrecoUp fills the card's own
                    // OffrecoUpList rather than the manager's.
                    cardData.SetIntimacyUp(TryReadSingleDataInteger((string)tempNode["intimacyUp"], "intimacyUp"));
                    if (CheckJsonDataNullOrEmpty(tempNode["offrecoUp"]) == 0)
                    {
                        Debug.Log("EtudeAct Get offrecoUp:" + tempNode["offrecoUp"].ToString());
                        foreach (JSONNode tempNode2 in tempNode["offrecoUp"].AsArray)
                        {
                            if (Int32.TryParse((string)tempNode2, out tempdata))
                                cardData.OffrecoUpList.Add(tempdata);
                        }
                    }

                }
            }

            
            // ActDropList, StageDropList and the two mission lists are each cleared and then
            // filled from their array; when the array is absent, the list stays empty.
            SingletonMonoBehaviour<EtudeDataManager>.Instance.ActDropList.Clear();
            // actDropNo
            if (CheckJsonDataNullOrEmpty(data["stageResult"]["actDropNo"]) == 0)
            {
                Debug.Log("EtudeAct Get actDropNo:" + data["stageResult"]["actDropNo"].ToString());
                foreach (JSONNode tempNode in data["stageResult"]["actDropNo"].AsArray)
                {
                    if (Int32.TryParse((string)tempNode, out tempdata))
                        SingletonMonoBehaviour<EtudeDataManager>.Instance.ActDropList
                            .Add(tempdata);
                }
            }
            SingletonMonoBehaviour<EtudeDataManager>.Instance.StageDropList.Clear();
            // stageDropNo
            if (CheckJsonDataNullOrEmpty(data["stageResult"]["stageDropNo"]) == 0)
            {
                Debug.Log("EtudeAct Get stageDropNo:" + data["stageResult"]["stageDropNo"].ToString());
                foreach (JSONNode tempNode in data["stageResult"]["stageDropNo"].AsArray)
                {
                    if (Int32.TryParse((string)tempNode, out tempdata))
                        SingletonMonoBehaviour<EtudeDataManager>.Instance.StageDropList
                            .Add(tempdata);
                }
            }

            // Mission: addedAchievedMissionNo
            SingletonMonoBehaviour<EtudeDataManager>.Instance.ResultAddedAchievedMissionNo.Clear();
            // Mission numbers newly achieved in this stage, parsed the same way and skipping
            // non-integer entries.
            if (CheckJsonDataNullOrEmpty(data["stageResult"]["addedAchievedMissionNo"]) == 0)
            {
                Debug.Log("EtudeAct Get addedAchievedMissionNo:" + data["stageResult"]["addedAchievedMissionNo"].ToString());
                foreach (JSONNode tempNode in data["stageResult"]["addedAchievedMissionNo"].AsArray)
                {
                    if (Int32.TryParse((string)tempNode, out tempdata))
                        SingletonMonoBehaviour<EtudeDataManager>.Instance.ResultAddedAchievedMissionNo.Add(tempdata);
                }
            }
            // Mission: addedAchievementNo
            SingletonMonoBehaviour<EtudeDataManager>.Instance.ResultAddedAchievementNo.Clear();
            if (CheckJsonDataNullOrEmpty(data["stageResult"]["addedAchievementNo"]) == 0)
            {
                Debug.Log("EtudeAct Get addedAchievementNo:" + data["stageResult"]["addedAchievementNo"].ToString());
                foreach (JSONNode tempNode in data["stageResult"]["addedAchievementNo"].AsArray)
                {
                    if (Int32.TryParse((string)tempNode, out tempdata))
                        SingletonMonoBehaviour<EtudeDataManager>.Instance.ResultAddedAchievementNo.Add(tempdata);
                }
            }

            // StageResult.event
            if (CheckJsonDataNullOrEmpty(data["stageResult"]["event"]) == 0)
            {
                // The event block holds six integer bonuses and the eventUp array. None of these
                // setters run when the block is absent.
                JSONNode eventData = null;
                eventData = data["stageResult"]["event"];
                SingletonMonoBehaviour<EtudeDataManager>.Instance.SetSpUpRateSum(
                    TryReadSingleDataInteger((string)eventData["spUpRateSum"], "spUpRateSum"));
                SingletonMonoBehaviour<EtudeDataManager>.Instance.SetEStageBonus(
                    TryReadSingleDataInteger((string)eventData["eStageBonus"], "eStageBonus"));
                SingletonMonoBehaviour<EtudeDataManager>.Instance.SetEStageBonusPlus(
                    TryReadSingleDataInteger((string)eventData["eStageBonusPlus"], "eStageBonusPlus"));
                SingletonMonoBehaviour<EtudeDataManager>.Instance.SetEDropBonus(
                    TryReadSingleDataInteger((string)eventData["eDropBonus"], "eDropBonus"));
                SingletonMonoBehaviour<EtudeDataManager>.Instance.SetEDropBonusPlus(
                    TryReadSingleDataInteger((string)eventData["eDropBonusPlus"], "eDropBonusPlus"));
                SingletonMonoBehaviour<EtudeDataManager>.Instance.SetEventRanking(
                    TryReadSingleDataInteger((string)eventData["eventRanking"], "eventRanking"));

                //Event: eventUp
                SingletonMonoBehaviour<EtudeDataManager>.Instance.EventUpList.Clear();
                // EventUpList is cleared here only when the event block exists; otherwise this
                // method does not clear it.
                if (CheckJsonDataNullOrEmpty(eventData["eventUp"]) == 0)
                {
                    Debug.Log("EtudeAct Get actDropNo:" + eventData["eventUp"].ToString());
                    foreach (JSONNode tempNode in eventData["eventUp"].AsArray)
                    {
                        if (Int32.TryParse((string)tempNode, out tempdata))
                            SingletonMonoBehaviour<EtudeDataManager>.Instance.EventUpList.Add(tempdata);
                    }
                }

            }
            
            // ResultScore
            SingletonMonoBehaviour<EtudeDataManager>.Instance.SetResultScore(
                TryReadSingleDataInteger((string)data["stageResult"]["score"], "score")
                );
            // Score, high-score flag and proficiency are read last, after the event block, and are
            // set on every response that has a stageResult.
            SingletonMonoBehaviour<EtudeDataManager>.Instance.SetResultHighScoreFlag(
                TryReadSingleDataInteger((string)data["stageResult"]["highScoreFlag"], "HighScoreFlag")
                );
            SingletonMonoBehaviour<EtudeDataManager>.Instance.SetProficiency(
                TryReadSingleDataInteger((string)data["stageResult"]["proficiency"], "proficiency")
                );
        }

    }

    /// <summary>
    /// Sends the stage-start request and hands the whole reply to the shared base parser.
    /// </summary>
    public class EtudeStartAPI : EtudeBaseAPI
    {
        public EtudeStartAPI(MonoBehaviour master) : base(master)
        {
            Header = APIHeader.UID;
            APIName = "g1StartAPI";
        }

        /// <summary>
        /// Looks up the current stage first. If it cannot be found, it appends only a failure note
        /// and returns without listing casts or player status.
        /// </summary>
        public override void SetDebugMessage()
        {
            EtudeStage currstage = SingletonMonoBehaviour<EtudeDataManager>.Instance.GetStageByStageID(SingletonMonoBehaviour<EtudeDataManager>.Instance.GetCurrentStageID());
            if (currstage == null)
            {
                DebugMessage += "Open Current Stage Failed!";
                return;
            }
            DebugMessage += "EtudeStartAPI Current Stage:["
            + SingletonMonoBehaviour<EtudeDataManager>.Instance.GetCurrentStageID()
            + "," + SingletonMonoBehaviour<EtudeDataManager>.Instance.GetProgramName()
            + "]  \n";
            DebugMessage += "Current cast:[";
            // Each cast name is followed by a comma, so two casts A and B give [A,B,].
            foreach (EtudeProgramCast currcast in SingletonMonoBehaviour<EtudeDataManager>.Instance.GetCasts())
            {
                DebugMessage += currcast.GetName() + ",";
            }
            DebugMessage += "] \n";
            // Adds the player's G1 fever status code and the current time, both taken from the
            // player data manager.
            DebugMessage += "Current player: feverend_nowtime["
                + SingletonMonoBehaviour<Data.TotalDataManager>.Instance.playerdatamanager
                .GetG1FeverStatusCode()
                + ","
                + SingletonMonoBehaviour<Data.TotalDataManager>.Instance.playerdatamanager
                .GetNowTime()
                + " \n";
        }
        public override void APICallback(JSONNode data)
        {
            // This class does no parsing of its own; the whole reply goes to
            // EtudeBaseCatchingStartDataNoPrefix.
            EtudeBaseCatchingStartDataNoPrefix(data);
        }
    }
}
