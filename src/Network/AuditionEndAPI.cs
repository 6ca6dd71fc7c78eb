/*
 * Handles the reply of the g2EndAPI endpoint by storing the audition's end-of-run results in
 * AuditionDataManager, then refreshing player and party data. End-of-run state is reset first. A
 * reply with an empty "result" stops there, and a set league-closed flag stops before any result
 * is read. Otherwise it stores league, episode and rival data from the optional returnData, then
 * match results, experience, rank-ups, money, episode levels, fever status and reward drop groups.
 * After that come the top-level league and episode data, the player fields and the party data.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using fentaNor;
using V2Load;
using Data;
using SimpleJSON;

namespace Network
{
	public class AuditionEndAPI : AuditionBaseAPI
	{
		public AuditionEndAPI(MonoBehaviour master) : base(master)
		{
			Header = APIHeader.UID;
			APIName = "g2EndAPI";
		}

        /// <summary>
        /// Builds the debug text from the player UID held by TotalDataManager.
        /// </summary>
        public override void SetDebugMessage()
        {
            DebugMessage = "Get g2EndAPI infomation with UID :" + SingletonMonoBehaviour<TotalDataManager>.Instance.playerdatamanager.GetPlayerUID() + " \n";
        }

        /// <summary>
        /// The early returns skip the player and party updates at the end, so those keep their
        /// previous values when there is no result or the league is closed.
        /// </summary>
        public override void APICallback(JSONNode data)
        {
            SingletonMonoBehaviour<AuditionDataManager>.Instance.RefreshEnd();
            int resultDropGroupID;
            ResultDropGroup rdg;
            int tempResultDropGroupIDCounter = 0;

            if (string.IsNullOrEmpty(data["result"].ToString()))
            {
                Debug.Log("<color=Red>g2EndAPI Warning: No Result Now! This messafe should only appear when TypeCode = 0 </color>");
                return;
            }

            SingletonMonoBehaviour<AuditionDataManager>.Instance.SetFlagUnplayable(TryReadSingleDataInteger(data["result"]["unplayableFlag"], "unplayableFlag"));

            // Reads the league-closed flag stored by AuditionReadyAPI's callback, not the
            // unplayable flag set just above.
            if (SingletonMonoBehaviour<AuditionDataManager>.Instance.GetFlagLeagueClosed() == 1)
            {
                Debug.Log("<color=Red>g2EndAPI Error: The G1 is Unplayable Now! </color>");
                return;
            }

            if (!string.IsNullOrEmpty(data["result"].ToString()))
            {
                Debug.Log("data[result].ToString():" + data["result"].ToString());

                #region "null"以外 パース開始
                // A result that is the JSON string "null" counts as present but skips every result
                // field and goes straight to the common updates after this block.
                if(data["result"].ToString() != "\"null\"")
                {
                    Debug.Log("data[result].ToString():" + data["result"].ToString() + ", \"null\"");
                    if(!string.IsNullOrEmpty(data["result"]["returnData"].ToString()))
                    {
                        // Each helper receives the returnData object. The league and episode
                        // helpers are called again later with the whole reply and a 0 argument.
                        ParseLeagueDataforEndAPI(data["result"]["returnData"],1);
                        ParseSingleEpisodeDataForEndAPI(data["result"]["returnData"],1);
                        ParseRivalForEndAPI(data["result"]["returnData"]);
                    }
                
                    ParseMatchFinalResult(data["result"]);

                    int pInfoTemp;
                    SimpleJSON.JSONNode temp = null;
                    SimpleJSON.JSONNode temp2 = null;
                    SingletonMonoBehaviour<AuditionDataManager>.Instance.SetLevelExpUp(TryReadSingleDataInteger(data["result"]["rankExpUp"], "rankExpUp"));

                    // The rank-up, unit rank-up and episode level-up lists take only integer
                    // entries; other entries are skipped without logging.
                    if (CheckJsonDataNullOrEmpty(data["result"]["rankUp"]) == 0)
                    {
                        foreach (JSONNode rankUpDatum in data["result"]["rankUp"].AsArray)
                        {
                            if (int.TryParse(rankUpDatum, out pInfoTemp))
                            {
                                SingletonMonoBehaviour<AuditionDataManager>.Instance.AddPlayerRankUp(pInfoTemp);
                            }
                        }
                    }
                    SingletonMonoBehaviour<AuditionDataManager>.Instance.SetUnitExpUp(TryReadSingleDataInteger(data["result"]["uRankExpUp"], "uRankExpUp"));
                    if (CheckJsonDataNullOrEmpty(data["result"]["uRankUp"]) == 0)
                    {
                        foreach (JSONNode uRankUpDatum in data["result"]["uRankUp"].AsArray)
                        {
                            if (int.TryParse(uRankUpDatum, out pInfoTemp))
                            {
                                SingletonMonoBehaviour<AuditionDataManager>.Instance.AddPlayerUnitRankUp(pInfoTemp);
                            }
                        }
                    }

                    SingletonMonoBehaviour<AuditionDataManager>.Instance.SetMoney1Up(TryReadSingleDataInteger(data["result"]["money1Up"], "money1Up"));
                    SingletonMonoBehaviour<AuditionDataManager>.Instance.SetEpisodeExpUp(TryReadSingleDataInteger(data["result"]["episodeLevelExpUp"], "episodeLevelExpUp"));
                    if (CheckJsonDataNullOrEmpty(data["result"]["episodeLevelUp"]) == 0)
                    {
                        foreach (JSONNode episodeLevelUpDatum in data["result"]["episodeLevelUp"].AsArray)
                        {
                            if (int.TryParse(episodeLevelUpDatum, out pInfoTemp))
                            {
                                SingletonMonoBehaviour<AuditionDataManager>.Instance.AddEpisodeLevelUp(pInfoTemp);
                            }
                        }
                    }

                    SingletonMonoBehaviour<AuditionDataManager>.Instance.SetOccurredFeverStatusCode(TryReadSingleDataInteger(data["result"]["occurredFeverStatus"], "occurredFeverStatus"));
                    #region ResultDrop

                    temp = data["result"]["resultDrop"];
                    if (CheckJsonDataNullOrEmpty(temp) == 0)
                    {

                        // Each numeric key of resultDrop becomes one group stored under a running
                        // counter that starts at 1, not under the key itself, and the key is kept
                        // as the group ID. For keys "12", "abc" and "7", "abc" is logged and
                        // skipped, giving entry 1 with ID 12 and entry 2 with ID 7.
                        foreach (string key in temp.KeyofChilds)
                        {


                            if (!int.TryParse(key, out resultDropGroupID))
                            {
                                Debug.LogError("IDName:" + key);
                                continue;
                            }else
                            {
                                Debug.Log("IDName:" + key);
                            }

                            tempResultDropGroupIDCounter ++;
                            temp2 = temp[key];

                            SingletonMonoBehaviour<AuditionDataManager>.Instance.ResultDropGroups.Add(tempResultDropGroupIDCounter, new Data.ResultDropGroup());
                            rdg = SingletonMonoBehaviour<AuditionDataManager>.Instance.ResultDropGroups[tempResultDropGroupIDCounter];
                            rdg.SetGroupID(resultDropGroupID);


                            // Each group's value is an array of drop numbers, and non-integer
                            // entries are skipped.
                            foreach (JSONNode pieceOfRewardDatum in temp2.AsArray)
                            {
                                if (int.TryParse(pieceOfRewardDatum, out pInfoTemp))
                                {
                                    rdg.ResultDropNoList.Add(pInfoTemp);

                                }
                            }
                        }
                    }
                    #endregion ResultDrop
                }
                #endregion
            }//notnull result

            ParseLeagueDataforEndAPI(data, 0);
            ParseSingleEpisodeDataForEndAPI(data, 0);

            // Player data is updated only when the reply has a player section, but the party
            // section is always passed on.
            if (CheckJsonDataNullOrEmpty(data["player"]) == 0)
            {
                UpdatePlayerData_PRM(data["player"]);
                UpdatePlayerData_G2(data["player"]);
            }

            CardBasicAPICatchPartyDataTypeB(data["party"]);

        }
	}
}
