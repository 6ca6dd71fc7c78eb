/*
 * Coroutines that run server calls through TotalDataManager's APICall or the Etude and Audition
 * data managers, read the stored results back with TotalDataTake by table and key path, and build
 * a text report shown in TransferMessage. Each method keeps its report in a local string. Each API
 * call is awaited with StartCoroutine before its results are read, so the values come from the
 * data that call left behind. The WaitForSeconds pauses keep each stage on screen long enough to
 * read. Apart from TransferMessage and the singletons, the methods share no state, so they can be
 * started alone in any order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using fentaNor;
using Data;
using Network;
//--------------------------------------------------
public partial class TransferManager : MonoBehaviour
{
    // Method
    //--------------------------------------------------
    public System.Collections.IEnumerator Test_StaminaRecovery_Progress()
    {
        // The caller runs the requests and TakeData reads what they stored, so every read below
        // comes after the yield on the matching call.
        APICall Caller = TotalDataManager.Instance.CallAPI;
        TotalDataTake TakeData = TotalDataManager.Instance.TakeData;
        string Message = "User StaminaRecovery Test 状態確認： \n";
        // The home call gives the baseline IP/AP pair, so each recovery step after it can be
        // compared with the line before it.
        yield return StartCoroutine(Caller.CallHomeAPI());
        int IP = TakeData.TakeInt("PlayerGameInfo", "G1Stamina");
        int AP = TakeData.TakeInt("PlayerGameInfo", "G2Stamina");
        Message += "IP/AP :" + IP + "," + AP + " \n";
        // Four recovery calls run in sequence with their arguments passed as written, and both
        // stamina values are read again after each one, so the report ends up with five IP/AP
        // lines.
        yield return StartCoroutine(Caller.CallStaminaRecoveryAPI(3, 0, 0));
        IP = TakeData.TakeInt("PlayerGameInfo", "G1Stamina");
        AP = TakeData.TakeInt("PlayerGameInfo", "G2Stamina");
        Message += "IP/AP :" + IP + "," + AP + " \n";
        yield return StartCoroutine(Caller.CallStaminaRecoveryAPI(2, 0, 0));
        IP = TakeData.TakeInt("PlayerGameInfo", "G1Stamina");
        AP = TakeData.TakeInt("PlayerGameInfo", "G2Stamina");
        Message += "IP/AP :" + IP + "," + AP + " \n";
        yield return StartCoroutine(Caller.CallStaminaRecoveryAPI(1, 50001, 1));
        IP = TakeData.TakeInt("PlayerGameInfo", "G1Stamina");
        AP = TakeData.TakeInt("PlayerGameInfo", "G2Stamina");
        Message += "IP/AP :" + IP + "," + AP + " \n";
        yield return StartCoroutine(Caller.CallStaminaRecoveryAPI(1, 50004, 1));
        IP = TakeData.TakeInt("PlayerGameInfo", "G1Stamina");
        AP = TakeData.TakeInt("PlayerGameInfo", "G2Stamina");
        Message += "IP/AP :" + IP + "," + AP + " \n";
        // The text is set only once, after every call has finished, so nothing shows while the
        // requests are in flight.
        TransferMessage.SetText(Message);
        yield break;
    }

    public System.Collections.IEnumerator Test_G1Archieve_Progress()
    {
        TotalDataTake TakeData = TotalDataManager.Instance.TakeData;
        string Message = "User Test_G1Archieve_Progress Test 状態確認： \n";
        // The extra key narrows the count lookup to one entry of the achievement table rather than
        // the whole table.
        int AchievementCount = TakeData.TakeInt("EtudeAchievementTableData", "AchievementCount", "11");
        Message += "AchievementCount :" + AchievementCount + " \n";
        // The FPS is the reciprocal of the last frame time, so a deltaTime of 0.0167 reads about
        // 60; a zero deltaTime would give float Infinity rather than an exception.
        Message += "FPS :" + 1f / Time.deltaTime + " \n";
        // Fifteen one-second samples follow, so the report holds sixteen FPS lines over about
        // fifteen seconds.
        for (int Count = 0; Count < 15; Count++)
        {
            Message += "FPS :" + 1f / Time.deltaTime + " \n";
            // After the wait, deltaTime belongs to the frame that resumes the coroutine, so each
            // sample is a single frame and not an average over the second.
            yield return new WaitForSeconds(1);

            TransferMessage.SetText(Message);
        }

        // This repeats the last in-loop update, so the final text equals what the last iteration
        // already showed.
        TransferMessage.SetText(Message);
        yield break;
    }
    // Cache進捗テスト
    public System.Collections.IEnumerator Test_Cache_Progress()
    {
        string Message = "User Test_Cache_Progress Test 状態確認： \n";
        // The cache path is printed so the FPS samples below can be read against where cached data
        // is stored.
        Message += NetworkManager.Instance.pathmanager.NetworkGetCachePath() + " \n";
        Message += "DeltaTime :" + Time.deltaTime + " \n";
        Message += "FPS :" + 1f / Time.deltaTime + " \n";
        for (int Count = 0; Count < 15; Count++)
        {
            Message += "FPS :" + 1f / Time.deltaTime + " \n";
            yield return new WaitForSeconds(1);

            TransferMessage.SetText(Message);
        }

        TransferMessage.SetText(Message);
        yield break;
    }

    //--------------------------------------------------
    public System.Collections.IEnumerator Test_Scenario2_Progress()
    {
        APICall Caller = TotalDataManager.Instance.CallAPI;
        TotalDataTake TakeData = TotalDataManager.Instance.TakeData;
        string Message = "User Scenario Unlock Test 状態確認： \n";
        TransferMessage.SetText(Message);
        // The status header is shown first, and the pause keeps it visible before the home and
        // card-list calls fill the data that is read next.
        yield return new WaitForSeconds(2.56f);
        yield return StartCoroutine(Caller.CallHomeAPI());
        yield return StartCoroutine(Caller.CallCardListAPI());
        Message += "Main Scenario Unlock info： \n";
        // ScenarioID stays 1 for both rank tables, so only the rank key changes from one lookup to
        // the next.
        int ScenarioID = 1;
        // i runs from 1 to 9, giving nine (scenario, rank:Rank_n) entries on a single line.
        for (int i = 1; i < 10; i++)
        {
            int Rank = i;
            int UserRank = TakeData.TakeInt("MainScenarioInfo", "UserRankCriteria",
                ScenarioID.ToString(), Rank.ToString());
            Message += "(" + ScenarioID + "," + Rank + ":Rank_" + UserRank + "),";
        }
        Message += " \n";


        Message += " \n";
        Message += "Unit Scenario Unlock info： \n";
        for (int i = 1; i < 10; i++)
        {
            int Rank = i;
            int UserRank = TakeData.TakeInt("MainScenarioInfo", "UserRankCriteria",
                ScenarioID.ToString(), Rank.ToString());
            Message += "(" + ScenarioID + "," + Rank + ":Rank_" + UserRank + "),";
        }
        Message += " \n";


        Message += " \n";
        Message += "CardID Scenario Unlock info： \n";
        // Card IDs 1 to 150 are checked inclusively, with one report line per card.
        for (int Serial = 1; Serial <= 150; Serial++)
        {
            int CardID = Serial;
            {
                // The count drives the criteria loop, so a card with a count of 0 prints empty
                // braces "{}" but still shows its highest intimacy.
                int Count = TakeData.TakeInt("CardScenarioInfo", "AffrecoScenarioCount", CardID.ToString());

                Message += "CardID(" + CardID + ",ScenarioCount:(" + Count + ")retuest:{";
                for (int i = 0; i < Count; i++)
                {
                    // Criteria are keyed by card ID and a zero-based index, so a count of 3 reads
                    // indices 0, 1 and 2.
                    Message += TakeData.TakeInt("CardScenarioInfo", "AffrecoIntimacyCriteria", CardID.ToString(), i.ToString()) + ",";
                }
                Message += "},";
                int AffectionLevel = TakeData.TakeInt("SharedCardInfo", "HighestIntimacy", CardID.ToString());
                Message += "現時点一番高い親密度:" + AffectionLevel;
                Message += " \n";
            }
        }
        Message += " \n";


        TransferMessage.SetText(Message);
        // The wait keeps the long card report on screen before the coroutine ends.
        yield return new WaitForSeconds(5.56f);
    }

    public System.Collections.IEnumerator Test_Scenario_Progress()
    {
        APICall Caller = TotalDataManager.Instance.CallAPI;
        TotalDataTake TakeData = TotalDataManager.Instance.TakeData;
        string Message = "User Scenario Test 状態確認： \n";
        TransferMessage.SetText(Message);
        yield return new WaitForSeconds(2.56f);
        yield return StartCoroutine(Caller.CallHomeAPI());

        // These are declared once outside the loops and overwritten for each scenario and story,
        // so after the loops they hold the last values read.
        int ScenarioID = -1;
        string ScenarioName = null;
        int StoryNo = -1;
        int StoryStatus = -1;
        string StoryName = null;
        // The scenario list call must finish before the loops, because every ScenarioInfo and
        // StoryInfo read below depends on it.
        yield return StartCoroutine(Caller.CallScenarioListAPI());
        {
            // Types 1 to 4 are walked inclusively, and each one opens with a header giving its
            // scenario count.
            for (int ScenarioType = 1; ScenarioType <= 4; ScenarioType++)
            {
                {
                    int Count = TakeData.TakeInt("ScenarioInfo", "ScenarioCount", ScenarioType.ToString());
                    Message += ">>>>> Scenario Type [：" + ScenarioType + "] has " + Count + " Scenarios <<<<< \n";

                    for (int Serial = 0; Serial < Count; Serial++)
                    {
                        // Only the first ten scenarios of each type are listed; a type with 25
                        // prints serials 0 to 9 and skips the rest, though its header still shows
                        // 25.
                        if (Serial >= 10)
                        {
                            break;
                        }

                        {
                            ScenarioID = TakeData.TakeInt("ScenarioInfo", "ScenarioID", ScenarioType.ToString(), Serial.ToString());
                            // The ID read by type and serial is then used as the key for the
                            // scenario name and every StoryInfo lookup.
                            ScenarioName = TakeData.Take("ScenarioTableData", "ScenarioName", ScenarioID.ToString());

                            Message += "  ; S_ID[" + ScenarioID + ", " + ScenarioName + "], ";
                            // Each type adds its own StoryInfo fields: type 1 adds none, type 2
                            // the group code, type 3 the card and flag fields, type 4 the event,
                            // time and opening flag.
                            switch (ScenarioType)
                            {
                                case 1:
                                    break;
                                case 2:
                                    {
                                        Message += "  Unit(" + TakeData.Take("StoryInfo", "GroupCode", ScenarioID.ToString()) + "), ";
                                    }
                                    break;
                                case 3:
                                    {
                                        Message += "  CardID(" + TakeData.Take("StoryInfo", "CardID", ScenarioID.ToString()) + "), ";
                                        Message += "  ObtainedFlag(" + TakeData.Take("StoryInfo", "ObtainedFlag", ScenarioID.ToString()) + "), ";
                                        Message += "  ClassUpFlag(" + TakeData.Take("StoryInfo", "ClassUpFlag", ScenarioID.ToString()) + "), ";
                                    }
                                    break;
                                case 4:
                                    {
                                        Message += "  EventID(" + TakeData.Take("StoryInfo", "EventID", ScenarioID.ToString()) + "), ";
                                        Message += "  time(" + TakeData.Take("StoryInfo", "OpenedTime", ScenarioID.ToString()) + "), ";
                                        Message += "  flag(" + TakeData.Take("StoryInfo", "OpeningFlag", ScenarioID.ToString()) + "), ";
                                    }
                                    break;
                            }
                            Message += "  ; story: ";
                            // The story count caps the index loop, so a scenario with no stories
                            // prints only the "; story:" label.
                            int StoryCount = TakeData.TakeInt("StoryInfo", "StoryCount", ScenarioID.ToString());
                            for (int StoryIndex = 0; StoryIndex < StoryCount; StoryIndex++)
                            {
                                {
                                    StoryNo = TakeData.TakeInt("StoryInfo", "StoryNo", ScenarioID.ToString(), StoryIndex.ToString());
                                    // Status is keyed by the story number just read, not by the
                                    // loop index, so it depends on StoryNo matching the status
                                    // keys.
                                    StoryStatus = TakeData.TakeInt("StoryInfo", "StoryStatus", ScenarioID.ToString(), StoryNo.ToString());
                                    StoryName = "XX";
                                    Message += " (" + StoryNo + "," + StoryStatus + "," + StoryName + "), ";
                                }
                            }
                        }
                    }
                }
                // Each scenario type ends with a line break, so the four types appear as separate
                // blocks.
                Message += " \n";
            }

            // The report is shown and held after all four types are listed; the same text is shown
            // again and held once more below.
            TransferMessage.SetText(Message);
            yield return new WaitForSeconds(5.56f);
        }

        TransferMessage.SetText(Message);
        yield return new WaitForSeconds(5.56f);
    }

    // Audition Progress 2
    public System.Collections.IEnumerator Test_Audition2_Progress()
    {
        string Message = "User Audition2 Test 状態確認： \n";
        TotalDataTake TakeData = TotalDataManager.Instance.TakeData;
        APICall Caller = TotalDataManager.Instance.CallAPI;

        // The card list call runs before the audition calls, so card data is loaded before the
        // ready and start requests.
        yield return StartCoroutine(Caller.CallCardListAPI());

        Message = "Audition Ready API 状態確認：(League情報も欲しいため、EtudeListも呼ぶ) \n";
        TransferMessage.SetText(Message);
        yield return new WaitForSeconds(2.56f);
        // The Etude list call is made to load the league status read later, and it is given
        // TransferMessage so it can write to the same text.
        yield return StartCoroutine(EtudeDataManager.Instance.CallEtudeListAPI(TransferMessage));
        yield return new WaitForSeconds(0.56f);
        int TargetLeagueID = 4;
        // League 4 is reused later for the start call, so the ready and start requests target the
        // same league.
        yield return StartCoroutine(AuditionDataManager.Instance.CallAuditionReadyAPI(TargetLeagueID, TransferMessage));
        yield return new WaitForSeconds(2.56f);
        Message = "Audition Ready API DATA確認： \n";
        int FlagLeagueClosed = TakeData.TakeInt("AuditionReadyBasicInfo","FlagLeagueClosed");
        Message += "FlagLeagueClosed: " + FlagLeagueClosed + " \n";
        // A closed league ends the coroutine here with the error text, so the league, party and
        // rival sections are never built.
        if (FlagLeagueClosed == 1)
        {
            Message += "ERROR: FlagLeagueClosed == 1 END! \n";
            TransferMessage.SetText(Message);
            yield break;
        }         
        Message += " \n";
        // LeagueID comes back as a string and is used directly as the key into the league table
        // for the name and class group.
        string LeagueID = TakeData.Take("EtudeListStatusInfo", "LeagueID");
        string LeaguePoint = TakeData.Take("EtudeListStatusInfo", "LeaguePoint");
        string LeagueClass = TakeData.Take("EtudeListStatusInfo", "ClassInfo", "Class");
        // The class group from the league table and the player's current class together form the
        // key for the class-up reward lookup.
        string ClassGroupID = TakeData.Take("G2LeagueTableData", "ClassGroupID", LeagueID);
        Message += "LeagueID: " + LeagueID 
            + "(Name=" + TakeData.Take("G2LeagueTableData", "LeagueName", LeagueID) 
            + "),Point:" + LeaguePoint 
            + "(Class=" + LeagueClass + ",status =" + TakeData.Take("EtudeListStatusInfo", "ClassInfo", "ClassPointStatus")
            + "),UpReward:" + TakeData.Take("G2LeagueClassTableData", "ClassUpRewardID", ClassGroupID, LeagueClass)
            + " \n";
        // The four class point fields come from the ClassInfo node of the Etude list status and
        // show where the player sits within the class.
        Message += "League Class Info: "
            + ",FromStart = " + TakeData.Take("EtudeListStatusInfo", "ClassInfo", "ClassPointFromStart")
            + ",ToEnd = " + TakeData.Take("EtudeListStatusInfo", "ClassInfo", "ClassPointToEnd")
            + ",remain = " + TakeData.Take("EtudeListStatusInfo", "ClassInfo", "ClassPointRemained")
            + ",toMAX = " + TakeData.Take("EtudeListStatusInfo", "ClassInfo", "ClassPointToMaxClass")
            + " \n";

        Message += "Self Param確認： \n";
        // Episode 2 and party 1 select the audition party values here and are passed again to the
        // start call, so both refer to the same setup.
        int TargetEpisodeID = 2;
        int PartyNo = 1;
        Message += "OriginalTotalParam:" + TakeData.Take("PartyStatusInfo", "OriginalTotalParam","Audition", PartyNo.ToString()) + ",";
        Message += "AuditionTotalParam:" + TakeData.Take("PartyStatusInfo", "AuditionTotalParam","Audition", PartyNo.ToString(), TargetEpisodeID.ToString()) + " \n";

        Message += "Audition Ready API Rival確認： \n";
        // Rivals 1 to 3 each get a summary line followed by five card lines, each holding ID,
        // skill level, three practice params and CV status.
        for (int Serial = 1; Serial <= 3; Serial++)
        {
            Message += "RivalName:" + TakeData.Take("AuditionReadyRivalInfo", Serial.ToString(), "RivalUserName") + ",";
            Message += "Rank:" + TakeData.Take("AuditionReadyRivalInfo", Serial.ToString(), "RivalUserName") + ",";
            Message += "Class:" + TakeData.Take("AuditionReadyRivalInfo", Serial.ToString(), "RivalLeagueClass") + ",";
            Message += "RivalTotalParam:" + TakeData.Take("AuditionReadyRivalInfo", Serial.ToString(), "RivalTotalParam") + ",";
            Message += " \n";

            Message += "Card確認: \n";
            for (int CardNo = 1; CardNo <= 5; CardNo++)
            {
                Message += "CardID:" + TakeData.Take("AuditionReadyRivalInfo", Serial.ToString(), "CardInfo", CardNo.ToString(), "CardID") + ",";
                Message += "SkillLevel:" + TakeData.Take("AuditionReadyRivalInfo", Serial.ToString(), "CardInfo", CardNo.ToString(), "SkillLevel") + ",";
                Message += "Param1Prac:" + TakeData.Take("AuditionReadyRivalInfo", Serial.ToString(), "CardInfo", CardNo.ToString(), "Param1Prac") + ",";
                Message += "Param2Prac:" + TakeData.Take("AuditionReadyRivalInfo", Serial.ToString(), "CardInfo", CardNo.ToString(), "Param2Prac") + ",";
                Message += "Param3Prac:" + TakeData.Take("AuditionReadyRivalInfo", Serial.ToString(), "CardInfo", CardNo.ToString(), "Param3Prac") + ",";
                Message += "CVStatusCode:" + TakeData.Take("AuditionReadyRivalInfo", Serial.ToString(), "CardInfo", CardNo.ToString(), "CVStatusCode") + ",";
                Message += " \n";
            }
            Message += " \n";
        }
        // The ready report is held for about 5.56 seconds before the start stage replaces it.
        TransferMessage.SetText(Message);
        yield return new WaitForSeconds(5.56f);

        Message = "Audition Start API 状態確認： \n";
        TransferMessage.SetText(Message);
        yield return new WaitForSeconds(2.56f);

        // The start call gets the league, episode and party used above plus a literal 1, and the
        // bonus and link data read below come from it.
        yield return StartCoroutine(AuditionDataManager.Instance.CallAuditionStartAPI(TargetLeagueID, TargetEpisodeID, PartyNo, 1, TransferMessage));
        yield return new WaitForSeconds(0.56f);

        Message += "Audition Start API 状態確認： \n";
        Message += "SubPartyBonus MY{";
        // Bonus values are read for indices 0 to 4 and serials 1 to 3, so each side prints five
        // bracketed groups of serial values.
        for(int Index = 0; Index < 5; Index ++)
        {
            Message += "[";
            for (int Serial = 1; Serial <= 3; Serial++)
            {
                Message += TakeData.Take("AuditionSubPartyBonusInfo", "MyParams", Index.ToString(), Serial.ToString()) + ",";
                Message += TakeData.Take("AuditionSubPartyBonusInfo", "MyParams", Index.ToString(), Serial.ToString()) + ",";
                Message += TakeData.Take("AuditionSubPartyBonusInfo", "MyParams", Index.ToString(), Serial.ToString()) + ",";
                Message += ",";
            }
            Message += "]";
        }
        Message += "}";
        Message += " \n";

        Message += "SubPartyBonus R{";
        for (int Index = 0; Index < 5; Index++)
        {
            Message += "[";
            for (int Serial = 1; Serial <= 3; Serial++)
            {
                Message += TakeData.Take("AuditionSubPartyBonusInfo", "RivalParams", Index.ToString(), Serial.ToString()) + ",";
                Message += TakeData.Take("AuditionSubPartyBonusInfo", "RivalParams", Index.ToString(), Serial.ToString()) + ",";
                Message += TakeData.Take("AuditionSubPartyBonusInfo", "RivalParams", Index.ToString(), Serial.ToString()) + ",";
                Message += ",";
            }
            Message += "]";
        }
        Message += "}";
        Message += " \n";

        // The stored link count sets how many link IDs are read, so a count of 0 prints "[]"; the
        // rival count is read separately below.
        int LinkCount = TakeData.TakeInt("AuditionLinkSkillInfo", "MyLinkCount");
        Message += "Link MY[";
        for (int Index = 0; Index < LinkCount; Index++)
        {
            Message += TakeData.Take("AuditionLinkSkillInfo", "MyLinkID", Index.ToString()) + ",";
        }
        Message += "]";
        Message += " \n";

        LinkCount = TakeData.TakeInt("AuditionLinkSkillInfo", "RivalLinkCount");
        Message += "Link R[";
        for (int Index = 0; Index < LinkCount; Index++)
        {
            Message += TakeData.Take("AuditionLinkSkillInfo", "RivalLinkID", Index.ToString()) + ",";
        }
        Message += "]";
        Message += " \n";


        // The link bonus grids use the same 5-by-3 index and serial layout as the sub-party bonus
        // grids above.
        Message += "LinkBonus MY{";
        for (int Index = 0; Index < 5; Index++)
        {
            Message += "[";
            for (int Serial = 1; Serial <= 3; Serial++)
            {
                Message += TakeData.Take("AuditionLinkBonusInfo", "MyParams", Index.ToString(), Serial.ToString()) + ",";
                Message += TakeData.Take("AuditionLinkBonusInfo", "MyParams", Index.ToString(), Serial.ToString()) + ",";
                Message += TakeData.Take("AuditionLinkBonusInfo", "MyParams", Index.ToString(), Serial.ToString()) + ",";
                Message += ",";
            }
            Message += "]";
        }
        Message += "}";
        Message += " \n";

        Message += "LinkBonus R{";
        for (int Index = 0; Index < 5; Index++)
        {
            Message += "[";
            for (int Serial = 1; Serial <= 3; Serial++)
            {
                Message += TakeData.Take("AuditionLinkBonusInfo", "RivalParams", Index.ToString(), Serial.ToString()) + ",";
                Message += TakeData.Take("AuditionLinkBonusInfo", "RivalParams", Index.ToString(), Serial.ToString()) + ",";
                Message += TakeData.Take("AuditionLinkBonusInfo", "RivalParams", Index.ToString(), Serial.ToString()) + ",";
                Message += ",";
            }
            Message += "]";
        }
        Message += "}";
        Message += " \n";
        TransferMessage.SetText(Message);
        // The final wait holds the full start report for about thirty seconds before the coroutine
        // finishes.
        yield return new WaitForSeconds(30.56f);
    }
}
