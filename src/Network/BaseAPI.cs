/*
 * Turns game-server responses into game state and builds the requests sent to the server. A caller
 * adds request parameters to DataSent with the Add and Install methods, then runs CallAPIProcess
 * as a coroutine. CallAPIProcess posts a form to Util.APIURL plus APIName through V2APICall, which
 * retries on timeouts and errors and passes the parsed body to the virtual APICallback overload
 * that matches the parser used. The UpdatePlayerData_, CardBasicAPICatch and similar helpers copy
 * response fields into the TotalDataManager, MemberDataManager and MissionDataManager singletons.
 * Each failed read through the TryReadSingleData helpers adds to LostDataCount and, when tagged,
 * to LostDataList, and only initialize resets them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Data;
using LitJson;
using Network;
using SimpleJSON;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using V2Data;
using V2Load;

namespace Network
{
    public class BaseAPI
    {
        //API Name variable
        protected APIHeader Header;
        public int FlagUseLoadingCover;             //Control if display loadingCover or not
        protected int FlagIsRunning;
        protected int FlagIsFailed;

        //Process Pass In Objects
        public MonoBehaviour Master;   //Pass in the caller object for StartCoroutine
        public string DebugMessage;    //Direct pass in debug message for further decision
        public TextController DebugMessageSlot;

        //Data Check
        public int LostDataCount;
        /// <summary>
        /// Gets the tag of each failed TryReadSingleData call that passed a non-empty tag.
        /// Duplicates are kept, so a field missing from two updates is listed twice.
        /// </summary>
        public List<string> LostDataList;

        //For APICall
        protected string APIName;
        /// <summary>
        /// Holds the request parameters. CallAPIProcess serializes them into the form's params
        /// field, the Add and Install methods write into them, and RenewDataSentToAPIServer
        /// replaces the whole object.
        /// </summary>
        private JsonData DataSent;
        private JsonData DataRecieved;

        /// <summary>
        /// These are the record and field separators for the packed myCard string in lordetecCardtest.
        /// </summary>
        private readonly char[] sasa_letter = new[] { '.', ',' };
        /// <summary>
        /// API names whose responses V2APICall parses with LitJson and passes to the JsonData
        /// overload of APICallback. Every other name is parsed with SimpleJSON and goes to the
        /// JSONNode overload. The match is exact and case-sensitive.
        /// </summary>
        private readonly string[] sasaApi = new[]
        {
            "cardCvLessonAPI",
            "cardFlagSwitchAPI",
            "cardGiftAPI",
            "cardLessonAPI",
            "cardListAPI",
            "cardRetakeAPI",
        };

        public BaseAPI(MonoBehaviour master)
        {
            initialize(master);
        }

        /// <summary>
        /// Resets the instance so it can be reused: it clears the lost-data counters, gives
        /// DataSent a fresh object and sets APIName back to null. APIName has to be set again
        /// before CallAPIProcess runs; with a null name the request URL is just Util.APIURL.
        /// </summary>
        public void initialize(MonoBehaviour master)
        {
            Master = master;
            DebugMessage = string.Empty;
            LostDataCount = 0;
            LostDataList = new List<string>();
            DataSent = new JsonData();
            // Writing through LitJson's string indexer turns the new JsonData into an object.
            // DataSent therefore always serializes as a JSON object holding one entry with an
            // empty name, even when no parameter is added.
            DataSent[string.Empty] = (JsonData)string.Empty;
            DataRecieved = new JsonData();
            APIName = null;

            FlagUseLoadingCover = 1;
        }

        //Read Single Data//

        public APIReadSingleDataStatus ReadSingleData(string dataIn, APIDataPackage dataOut)
        {
            // Parses one text value into the field of dataOut that its Type selects, and returns a
            // status saying why it failed. Null is tested before IsNullOrEmpty so that null and
            // empty input give different statuses. For Float and Integer, TryParse writes straight
            // into the package field, which is 0 after a failed parse. Both parses use the current
            // culture's number format.
            if (dataIn == null)
                return APIReadSingleDataStatus.Failed_DataInNull;
            if (dataOut == null)
                return APIReadSingleDataStatus.Failed_DataOutNull;
            if (string.IsNullOrEmpty(dataIn))
                return APIReadSingleDataStatus.Failed_DataInEmpty;

            switch (dataOut.Type)
            {
                case APIDataType.Float:
                    return float.TryParse(dataIn, out dataOut.DataFloat) ? APIReadSingleDataStatus.Succeeded : APIReadSingleDataStatus.Failed_Float;
                case APIDataType.Integer:
                    return int.TryParse(dataIn, out dataOut.DataInt) ? APIReadSingleDataStatus.Succeeded : APIReadSingleDataStatus.Failed_Int;
                case APIDataType.String:
                    dataOut.DataString = dataIn;
                    return APIReadSingleDataStatus.Succeeded;
                default:
                    // A Type other than Float, Integer or String is reported as unknown and
                    // dataOut is left as it was.
                    return APIReadSingleDataStatus.Failed_UnknownType;
            }
        }

        /// <summary>
        /// Wraps ReadSingleData for callers that want a value instead of a status. Any failure
        /// (null, empty or unparsable text) adds one to LostDataCount, records the tag if one is
        /// given, and returns -1. For example, "abc" tagged "rankExp" returns -1 and appends
        /// "rankExp". Some update methods apply only results that are &gt;= 0 because -1 is the
        /// failure value.
        /// </summary>
        public int TryReadSingleDataInteger(string dataIn, string tag = null)
        {
            var apiDataPackage = new APIDataPackage();
            apiDataPackage.Reset(APIDataType.Integer);

            //Data Error
            if (ReadSingleData(dataIn, apiDataPackage) != APIReadSingleDataStatus.Succeeded)
            {
                LostDataCount++;
                if (!string.IsNullOrEmpty(tag)) LostDataList.Add(tag);
                return -1;
            }

            return apiDataPackage.DataInt;
        }

        /// <summary>
        /// Follows the same rules as the integer reader and returns -1f on failure.
        /// </summary>
        public float TryReadSingleDataFloat(string dataIn, string tag = null)
        {
            var apiDataPackage = new APIDataPackage();
            apiDataPackage.Reset(APIDataType.Float);

            //Data Error
            if (ReadSingleData(dataIn, apiDataPackage) != APIReadSingleDataStatus.Succeeded)
            {
                LostDataCount++;
                if (!string.IsNullOrEmpty(tag)) LostDataList.Add(tag);
                return -1;
            }

            return apiDataPackage.DataFloat;
        }

        /// <summary>
        /// A failure returns an empty string, never null, so setters always get a non-null string.
        /// Empty input is counted as lost data and also comes back empty.
        /// </summary>
        public string TryReadSingleDataString(string dataIn, string tag = null)
        {
            var apiDataPackage = new APIDataPackage();
            apiDataPackage.Reset(APIDataType.String);

            //Data Error
            if (ReadSingleData(dataIn, apiDataPackage) != APIReadSingleDataStatus.Succeeded)
            {
                LostDataCount++;
                if (!string.IsNullOrEmpty(tag)) LostDataList.Add(tag);
                return string.Empty;
            }

            return apiDataPackage.DataString;
        }

        /// <summary>
        /// Returns 1 when a node is unusable and 0 when it holds data; callers act only on 0. A
        /// node is unusable when it is a null reference, compares equal to 1 under SimpleJSON's ==
        /// operator, prints as empty text, or prints exactly as the quoted word null, which is how
        /// a JSON string "null" prints.
        /// </summary>
        public int CheckJsonDataNullOrEmpty(JSONNode data)
        {
            if (data == null) return 1;
            if (data == 1) return 1;
            if (string.IsNullOrEmpty(data.ToString()) || string.Compare("\"null\"", data.ToString()) == 0) return 1;
            return 0;
        }

        /// <summary>
        /// Stores data["nowTime"] as the player's now time when the node's text is non-empty. It
        /// reads nowTime at the top level of the node it gets, while the JsonData overload and
        /// BaseAPIUpdatePlayerInformationNowTimePart read it under player. The JSONNode update
        /// methods that call it pass the whole response, not their sub-node.
        /// </summary>
        public void UpdatePlayerData_NowTime(JSONNode data)
        {
            JSONNode player = null;

            player = data["nowTime"];
            if (!string.IsNullOrEmpty(player.ToString()))
            {
                TotalDataManager.Instance.playerdatamanager.SetNowTime(TryReadSingleDataString(player, "nowTime"));
            }
        }

        /// <summary>
        /// Reads player.nowTime. Any exception while indexing is caught and logged as a warning,
        /// and the stored time keeps its value.
        /// </summary>
        public void UpdatePlayerData_NowTime(JsonData data)
        {
            try
            {
                if (data["player"]["nowTime"] != null)
                {
                    TotalDataManager.Instance.playerdatamanager.SetNowTime(data["player"]["nowTime"].ToString());
                }
            }
            catch (Exception)
            {
                Debug.LogWarning("No now time in api");
            }
        }
        
        /// <summary>
        /// Copies the profile fields under data into the player record after refreshing now time.
        /// Results are not filtered: a missing string field stores an empty string, a missing title
        /// stores -1, and each miss counts as lost data.
        /// </summary>
        public void UpdatePlayerData_Data(JSONNode data)
        {
            JSONNode player_data = null;
            PlayerDataManager pdm = TotalDataManager.Instance.playerdatamanager.GetSelf();
            player_data = data["data"];

            UpdatePlayerData_NowTime(data);

            pdm.SetBirthDay(TryReadSingleDataString(player_data["birthDay"], "birthDay"));
            pdm.SetBirthMonth(TryReadSingleDataString(player_data["birthMonth"], "birthMonth"));
            pdm.SetFirstName(TryReadSingleDataString(player_data["firstName"], "firstName"));
            pdm.SetLastName(TryReadSingleDataString(player_data["lastName"], "lastName"));
            pdm.SetNickName(TryReadSingleDataString(player_data["nickname"], "nickname"));
            pdm.SetComment(TryReadSingleDataString(player_data["comment"], "comment"));
            pdm.SetTitle(TryReadSingleDataInteger(player_data["title"], "title"));
        }

        /// <summary>
        /// Applies rank experience, per-unit experience and the four money amounts from prm. A
        /// value is stored only when it reads as &gt;= 0. A missing or bad field keeps the previous
        /// value but still counts as lost data.
        /// </summary>
        public void UpdatePlayerData_PRM(JSONNode data)
        {
            JSONNode player_data = null; //Temp Var
            PlayerDataManager pdm = TotalDataManager.Instance.playerdatamanager.GetSelf();
            player_data = data["prm"];


            UpdatePlayerData_NowTime(data);

            int tmp;
            tmp = TryReadSingleDataInteger(player_data["rankExp"], "rankExp");
            if (tmp >= 0) pdm.SetTotalExp(tmp);

            PlayerUnitData uData;
            // Units are numbered 1 to 6 and read from keys uRankExp_1 to uRankExp_6. When
            // GetUnitData returns null for a unit, it is skipped and LostDataCount is not touched.
            for (int i = 1; i <= 6; i++)
            {
                uData = pdm.GetUnitData(i);
                if (uData == null) continue;
                string keyName = "uRankExp_" + i;
                tmp = TryReadSingleDataInteger(player_data[keyName], keyName);
                if (tmp >= 0) uData.SetTotalExp(tmp);
            }

            tmp = 0;
            tmp = TryReadSingleDataInteger(player_data["money_1"], "money_1");
            if (tmp >= 0) pdm.SetMoney1(tmp);
            tmp = TryReadSingleDataInteger(player_data["money_2"], "money_2");
            if (tmp >= 0) pdm.SetMoney2(tmp);
            tmp = TryReadSingleDataInteger(player_data["freeMoney_3"], "freeMoney_3");
            if (tmp >= 0) pdm.SetMoney3Free(tmp);
            tmp = TryReadSingleDataInteger(player_data["paidMoney_3"], "paidMoney_3");
            if (tmp >= 0) pdm.SetMoney3Paid(tmp);
        }

        /// <summary>
        /// Applies the same fields as the JSONNode overload but parses with int.TryParse directly,
        /// so failures are not counted in LostDataCount. A field is read only when its node is not
        /// null.
        /// </summary>
        public void UpdatePlayerData_PRM(JsonData data)
        {
            JsonData player_data = null; //Temp Var
            PlayerDataManager pdm = TotalDataManager.Instance.playerdatamanager.GetSelf();
            player_data = data["prm"];


            UpdatePlayerData_NowTime(data);

            if (player_data["rankExp"] != null)
            {
                int tmp = 0;
                // An unparsable value becomes -2126786. That fails the tmp >= 0 test, so
                // SetTotalExp is not called.
                if (!int.TryParse(player_data["rankExp"].ToString(), out tmp)) tmp = -2126786;
                if (tmp >= 0) pdm.SetTotalExp(tmp);
            }

            PlayerUnitData uData;
            for (int i = 1; i <= 6; i++)
            {
                uData = pdm.GetUnitData(i);
                if (uData == null) continue;
                string keyName = "uRankExp_" + i;
                if (player_data[keyName] != null)
                {
                    int tmp = 0;
                    if (!int.TryParse(player_data[keyName].ToString(), out tmp)) tmp = -2126786;
                    if (tmp >= 0) uData.SetTotalExp(tmp);
                }
            }

            if (player_data["money_1"] != null)
            {
                int tmp = 0;
                // The money fields check only that TryParse succeeds. A negative amount that
                // parses is therefore stored, while the experience values above also drop negative
                // results.
                if (int.TryParse(player_data["money_1"].ToString(), out tmp)) pdm.SetMoney1(tmp);
            }
            if (player_data["money_2"] != null)
            {
                int tmp = 0;
                if (int.TryParse(player_data["money_2"].ToString(), out tmp)) pdm.SetMoney2(tmp);
            }
            if (player_data["freeMoney_3"] != null)
            {
                int tmp = 0;
                if (int.TryParse(player_data["freeMoney_3"].ToString(), out tmp)) pdm.SetMoney3Free(tmp);
            }
            if (player_data["paidMoney_3"] != null)
            {
                int tmp = 0;
                if (int.TryParse(player_data["paidMoney_3"].ToString(), out tmp)) pdm.SetMoney3Paid(tmp);
            }

        }

        /// <summary>
        /// Works out the last episode from the stored G1 stage ID, not from a response. It looks
        /// the stage up in the G1 stage table and stores its episode ID, or 0 when the table has no
        /// such stage. The result depends on the stage ID being current when this is called.
        /// </summary>
        public void UpdateLastEpisodeData_By_G1()
        {
            int lastG1StageID = TotalDataManager.Instance.playerdatamanager.GetG1StageID();
            MST_G1_Stage_TableLineData temp = TotalDataManager.Instance.Table_G1Stages.GetG1StageDataByID(lastG1StageID);
            if (temp == null)
            {
                EtudeDataManager.Instance.SetLastEpisodeID(0);
            }
            else
            {
                EtudeDataManager.Instance.SetLastEpisodeID(temp.GetEpisodeID());
			}
        }

        /// <summary>
        /// Sets each event field only when its node compares unequal to null. Unlike most updates
        /// here, it does not refresh now time.
        /// </summary>
        public void UpdatePlayerData_Event(JSONNode data)
        {
            JSONNode eventdata = null; //Temp Var
            PlayerDataManager pdm = TotalDataManager.Instance.playerdatamanager.GetSelf();
            eventdata = data["event"];

            if (eventdata["eventId"] != null) pdm.SetEventID(TryReadSingleDataInteger(eventdata["eventId"], "eventId"));

            if (eventdata["eventPoint"] != null) pdm.SetEventPoint(TryReadSingleDataInteger(eventdata["eventPoint"], "eventPoint"));

            if (eventdata["totalEventPoint"] != null) pdm.SetTotalEventPoint(TryReadSingleDataInteger(eventdata["totalEventPoint"], "totalEventPoint"));
        }

        /// <summary>
        /// Always reads stamina, recovery, fever, happy and euphoria state, playing flag, stage and
        /// party number; each failed read stores -1 or an empty string. It then stops unless the
        /// playing flag just stored is 1. So the display, score and drop fields change only during
        /// play and otherwise keep their last values.
        /// </summary>
        public void UpdatePlayerData_G1(JSONNode data)
        {
            JSONNode g1stat = null; //Temp Var
            PlayerDataManager pdm = TotalDataManager.Instance.playerdatamanager.GetSelf();
            g1stat = data["g1"];

            UpdatePlayerData_NowTime(data);

            pdm.SetG1Stamina(TryReadSingleDataInteger(g1stat["g1Stamina"], "G1Stamina"));

            pdm.SetG1NextRecoveryTime(TryReadSingleDataString(g1stat["g1NextRecoveryTime"], "G1NextRecoveryTime"));

            pdm.SetG1FeverStatusCode(TryReadSingleDataInteger(g1stat["g1FeverStatusCode"], "G1FeverStatusCode"));

            pdm.SetG1FeverEndTime(TryReadSingleDataString(g1stat["g1FeverEndTime"], "G1FeverEndTime"));

            pdm.SetG1FeverValue(TryReadSingleDataInteger(g1stat["g1FeverValue"], "G1FeverValue"));

            pdm.SetG1HappyStatusCode(TryReadSingleDataInteger(g1stat["g1HappyStatusCode"], "G1HappyStatusCode"));

            pdm.SetG1HappyEndTime(TryReadSingleDataString(g1stat["g1HappyEndTime"], "G1HappyEndTime"));

            pdm.SetG1HappyValue(TryReadSingleDataInteger(g1stat["g1HappyValue"], "G1HappyValue"));

            pdm.SetG1EuphoStatusCode(TryReadSingleDataInteger(g1stat["g1EuphoStatusCode"], "G1EuphoriaStatusCode"));

            pdm.SetG1PlayingFlag(TryReadSingleDataInteger(g1stat["g1PlayingFlag"], "G1PlayingFlag"));

            pdm.SetG1StageID(TryReadSingleDataInteger(g1stat["g1StageId"], "G1StageID"));

            pdm.SetG1PartyNo(TryReadSingleDataInteger(g1stat["g1PartyNo"], "G1PartyNo"));

            if (pdm.GetG1PlayingFlag() != 1) return;
            // The current display card ID is copied to the previous slot before it is overwritten.
            // Reversing these two calls would leave both slots holding the new ID.
            pdm.SetG1DispMyCardID_Previous(pdm.GetG1DispMyCardID());
            pdm.SetG1DispMyCardID(TryReadSingleDataInteger(g1stat["g1DispMyCardId"], "G1DispMyCardID"));

            pdm.SetG1DispProgramID(TryReadSingleDataInteger(g1stat["g1DispProgramId"], "G1DispProgramID"));

            pdm.SetG1DispCastNos(TryReadSingleDataString(g1stat["g1DispCastNoGroup"], "g1DispCastNoGroup"));

            pdm.SetG1ActCount(TryReadSingleDataInteger(g1stat["g1ActCount"], "G1ActCount"));

            pdm.SetG1OccurredLuckyNo(TryReadSingleDataInteger(g1stat["g1OccurredLuckyNo"], "G1OccurredLuckyNo"));

            pdm.SetG1Score(TryReadSingleDataInteger(g1stat["g1Score"], "G1Score"));
            
            pdm.SetG1ActDropNo(TryReadSingleDataString(g1stat["g1ActDropNoGroup"], "g1ActDropNoGroup"));
        }

        /// <summary>
        /// Reads G2 stamina, recovery time, fever, win count, playing flag, league, episode and
        /// party number. Each failed read stores -1 or an empty string and counts as lost data.
        /// </summary>
        public void UpdatePlayerData_G2(JSONNode data)
        {
            JSONNode g2stat = null; //Temp Var
            PlayerDataManager pdm = TotalDataManager.Instance.playerdatamanager.GetSelf();
            g2stat = data["g2"];

            UpdatePlayerData_NowTime(data);

            pdm.SetG2Stamina(TryReadSingleDataInteger(g2stat["g2Stamina"], "G2Stamina"));

            pdm.SetG2NextRecoveryTime(TryReadSingleDataString(g2stat["g2NextRecoveryTime"], "G2NextRecoveryTime"));

            pdm.SetG2FeverStatusCode(TryReadSingleDataInteger(g2stat["g2FeverStatusCode"], "G2FeverStatusCode"));

            pdm.SetG2FeverEndTime(TryReadSingleDataString(g2stat["g2FeverEndTime"], "G2FeverEndTime"));

            pdm.SetG2WinsCount(TryReadSingleDataInteger(g2stat["g2WinsCount"], "G2WinsCount"));

            pdm.SetG2PlayingFlag(TryReadSingleDataInteger(g2stat["g2PlayingFlag"], "G2PlayingFlag"));

            pdm.SetG2LeagueID(TryReadSingleDataInteger(g2stat["g2LeagueId"], "g2LeagueID"));

            pdm.SetG2EpisodeID(TryReadSingleDataInteger(g2stat["g2EpisodeId"], "g2EpisodeID"));

            pdm.SetG2PartyNo(TryReadSingleDataInteger(g2stat["g2PartyNo"], "g2PartyNo"));

            if (pdm.GetG2PlayingFlag() != 1) return;
        }

        /// <summary>
        /// Always stores the two card IDs, the cleared pair group string and the playing flag.
        /// Start time, scheduled end time, stage and result drop group are read only when the
        /// playing flag is 1; otherwise they keep their earlier values.
        /// </summary>
        public void UpdatePlayerData_G3(JSONNode data)
        {
            JSONNode g3stat = null; //Temp Var
            PlayerDataManager pdm = TotalDataManager.Instance.playerdatamanager.GetSelf();
            g3stat = data["g3"];

            UpdatePlayerData_NowTime(data);

            pdm.SetG3MyCardId_1(TryReadSingleDataInteger(g3stat["g3MyCardId_1"], "G3MyCardId_1"));

            pdm.SetG3MyCardId_2(TryReadSingleDataInteger(g3stat["g3MyCardId_2"], "G3MyCardId_2"));

            pdm.SetG3ClearPairIDs(TryReadSingleDataString(g3stat["g3ClearPairIdGroup"], "g3ClearPairIdGroup"));

            pdm.SetG3PlayingFlag(TryReadSingleDataInteger(g3stat["g3PlayingFlag"], "G3PlayingFlag"));

            if (pdm.GetG3PlayingFlag() != 1) return;
            pdm.SetG3StartTime(TryReadSingleDataString(g3stat["g3StartTime"], "G3StartTime"));


            pdm.SetG3ScheduledEndTime(TryReadSingleDataString(g3stat["g3ScheduledEndTime"], "G3ScheduledEndTime"));


            pdm.SetG3StageID(TryReadSingleDataInteger(g3stat["g3StageId"], "G3StageID"));


            pdm.SetG3ResultDropNo(TryReadSingleDataString(g3stat["g3ResultDropNoGroup"], "g3ResultDropNoGroup"));
        }

        /*
         * Data packer
         */
        public void UpdateMemberData_OffrecoUp(JsonData indata)
        {
            // Serializes the LitJson data and parses it again with SimpleJSON so the SimpleJSON
            // array handling can be used. Each array element that parses as an int is appended to
            // OffrecoUpList. The list is not cleared first, so calling this twice with [3, 5]
            // leaves 3, 5, 3, 5.
            JSONNode data = JSONNode.Parse(indata.ToJson());
            if (CheckJsonDataNullOrEmpty(data["offrecoUp"]) == 0)
            {
                int Tval;
                foreach (JSONNode nd in data["offrecoUp"].AsArray)
                {
                    if (int.TryParse(nd, out Tval)) MemberDataManager.Instance.OffrecoUpList.Add(Tval);
                }
            }
        }

        /// <summary>
        /// With Flag_Clear 1, the default, the item list is emptied before the response is applied;
        /// any other value merges into it. Each child key of item is read as an item ID and its
        /// possessionCount is stored. The sorted list is rebuilt once after the loop. Unlike most
        /// updates, this does not refresh now time.
        /// </summary>
        public void UpdatePlayerData_Item(JSONNode data, int Flag_Clear = 1)
        {
            int intTempKeyValue = -1;
            PlayerItemData playerItemDataTemp = null;
            JSONNode item_data = null; //Temp Var
            JSONNode itemDataSingle = null;
            PlayerDataManager pdm = TotalDataManager.Instance.playerdatamanager.GetSelf();
            Debug.Log("Check data:" + data.ToString());
            item_data = data["item"];

            if (Flag_Clear == 1) pdm.RefreshItem();
            if (!string.IsNullOrEmpty(item_data.ToString()))
            {
                foreach (string tempKeyString in item_data.KeyofChilds)
                {
                    // A key that is not an integer is logged and skipped: a key "abc" adds
                    // nothing, while "12" becomes item 12.
                    if (!int.TryParse(tempKeyString, out intTempKeyValue))
                    {
                        Debug.Log("<color=Red>BaseAPIUpdatePlayerInformationItemPart Error: Wrong IDName!" + tempKeyString +
                                  "</color>");
                        continue;
                    }

                    itemDataSingle = item_data[tempKeyString];
                    playerItemDataTemp = new PlayerItemData();
                    playerItemDataTemp.SetItemID(intTempKeyValue);
                    playerItemDataTemp.SetPossessionCount(TryReadSingleDataInteger(itemDataSingle["possessionCount"],
                        "possessionCount"));
                    pdm.AddOrUpdatePlayerItemData(playerItemDataTemp);
                }

                // The sort runs only when item had text, and only after every entry has been
                // added.
                pdm.ComputeSortedItemList();
            }
        }

        /// <summary>
        /// Converts the LitJson data to SimpleJSON by serializing and parsing it again, so both
        /// overloads share one code path. The whole object is converted on every call.
        /// </summary>
        public void UpdatePlayerData_Item(JsonData data, int Flag_Clear = 1)
        {
            UpdatePlayerData_Item(JSONNode.Parse(data.ToJson()), Flag_Clear);
        }

        /// <summary>
        /// Always clears the stored banners first, so a response with an empty hBanner leaves none.
        /// Each numeric key becomes a banner ID with its type code, target ID and file name, and
        /// the list is sorted once at the end.
        /// </summary>
        public void UpdatePlayerData_HomeBanner(JSONNode data)
        {
            int intTempKeyValue = -1;
            PlayerHomeBannerData playerHomeBannerDataTemp = null;
            JSONNode hbanner_data = null; //Temp Var
            JSONNode hBannerDataSingle = null; //Temp Var
            PlayerDataManager pdm = TotalDataManager.Instance.playerdatamanager.GetSelf();
            hbanner_data = data["hBanner"];

            UpdatePlayerData_NowTime(data);

            pdm.RefreshHomeBanner();
            if (!string.IsNullOrEmpty(hbanner_data.ToString()))
            {
                foreach (string tempKeyString in hbanner_data.KeyofChilds)
                {
                    //Check id
                    if (!int.TryParse(tempKeyString, out intTempKeyValue))
                    {
                        Debug.Log("<color=Red>BaseAPIUpdatePlayerInformationHomeBannerPart Error: Wrong IDName!" + tempKeyString +
                                  "</color>");
                        continue;
                    }

                    //Start Setting
                    hBannerDataSingle = hbanner_data[tempKeyString];
                    playerHomeBannerDataTemp = new PlayerHomeBannerData();

                    playerHomeBannerDataTemp.SetHomeBannerID(intTempKeyValue);

                    playerHomeBannerDataTemp.SetTypeCode(TryReadSingleDataInteger(hBannerDataSingle["hBannerTypeCode"],
                        "hBannerTypeCode"));

                    playerHomeBannerDataTemp.SetTargetID(TryReadSingleDataInteger(hBannerDataSingle["tgtId"], "tgtId"));

                    playerHomeBannerDataTemp.SetBannerFileName(TryReadSingleDataString(hBannerDataSingle["bannerFilename"], "bannerFilename"));


                    //Add or Replace
                    pdm.AddOrUpdatePlayerHomeBannerData(playerHomeBannerDataTemp);
                }

                //sort it
                pdm.ComputeSortedHomeBannerList();
            }
        }

        /// <summary>
        /// Uses the same clear-then-fill steps as the banners. Each notice is keyed by its numeric
        /// ID and carries opened time, type code, title, content and banner file name.
        /// </summary>
        public void UpdatePlayerData_Notice(JSONNode data)
        {
            int intTempKeyValue = -1;
            PlayerNoticeData playerNoticeDataTemp = null;
            JSONNode notice_data = null; //Temp Var
            JSONNode noticeDataSingle = null;
            PlayerDataManager pdm = TotalDataManager.Instance.playerdatamanager.GetSelf();
            notice_data = data["notice"];
            UpdatePlayerData_NowTime(data);
            pdm.RefreshNotice();
            if (!string.IsNullOrEmpty(notice_data.ToString()))
            {
                foreach (string tempKeyString in notice_data.KeyofChilds)
                {
                    if (!int.TryParse(tempKeyString, out intTempKeyValue))
                    {
                        Debug.Log("<color=Red>BaseAPIUpdatePlayerInformationNoticePart Error: Wrong IDName!" + tempKeyString +
                                  "</color>");
                        continue;
                    }

                    noticeDataSingle = notice_data[tempKeyString];
                    playerNoticeDataTemp = new PlayerNoticeData();

                    playerNoticeDataTemp.SetNoticeID(intTempKeyValue);

                    playerNoticeDataTemp.SetOpenedTime(TryReadSingleDataString(noticeDataSingle["openedTime"], "openedTime"));

                    playerNoticeDataTemp.SetTypeCode(TryReadSingleDataInteger(noticeDataSingle["noticeTypeCode"], "noticeTypeCode"));

                    playerNoticeDataTemp.SetTitle(TryReadSingleDataString(noticeDataSingle["noticeTitle"], "noticeTitle"));

                    playerNoticeDataTemp.SetContent(TryReadSingleDataString(noticeDataSingle["noticeContent"], "noticeContent"));

                    playerNoticeDataTemp.SetBannerFileName(TryReadSingleDataString(noticeDataSingle["bannerFilename"], "bannerFilename"));
                    pdm.AddOrUpdatePlayerNoticeData(playerNoticeDataTemp);
                }

                pdm.ComputeSortedNoticeList();
            }
        }


        /// <summary>
        /// Stores only the not-received and ending-soon present counts from present_1. When
        /// present_1 prints as empty, nothing changes apart from now time.
        /// </summary>
        public void UpdatePlayerData_Present1(JSONNode data)
        {
            JSONNode present_data = null; //Temp Var
            PlayerDataManager pdm = TotalDataManager.Instance.playerdatamanager.GetSelf();
            present_data = data["present_1"];

            UpdatePlayerData_NowTime(data);

            if (!string.IsNullOrEmpty(present_data.ToString()))
            {
                pdm.SetNotRecieveCount(TryReadSingleDataInteger(present_data["notReceiveCount"], "notReceiveCount"));
                pdm.SetEndTimeSoonCount(TryReadSingleDataInteger(present_data["endTimeSoonCount"], "endTimeSoonCount"));
                Debug.Log("Check notReceiveCount:" + pdm.GetNotRecieveCount());
            }
        }

        /// <summary>
        /// Handles two separate sections of present_2: the present list under present and the IP
        /// list under ip. Each section clears its stored list, fills it from numeric keys and sorts
        /// it, so one empty section does not affect the other.
        /// </summary>
        public void UpdatePlayerData_Present2(JSONNode data)
        {
            int intTempKeyValue = -1;
            PlayerPresentData playerPresentDataTemp = null;
            JSONNode present_data = null; //Temp Var
            JSONNode presentDataSingle = null;
            PlayerDataManager pdm = TotalDataManager.Instance.playerdatamanager.GetSelf();
            present_data = data["present_2"]["present"];
            UpdatePlayerData_NowTime(data);
            pdm.RefreshPresent();
            if (!string.IsNullOrEmpty(present_data.ToString()))
            {
                foreach (string tempKeyString in present_data.KeyofChilds)
                {
                    if (!int.TryParse(tempKeyString, out intTempKeyValue))
                    {
                        Debug.Log("<color=Red>BaseAPIUpdatePlayerInformationPresentPart Error: Wrong IDName!" + tempKeyString +
                                  "</color>");
                        continue;
                    }

                    presentDataSingle = present_data[tempKeyString];
                    playerPresentDataTemp = new PlayerPresentData();

                    playerPresentDataTemp.SetPresentID(intTempKeyValue);

                    playerPresentDataTemp.SetDropTypeCode(TryReadSingleDataInteger(presentDataSingle["dropTypeCode"], "dropTypeCode"));

                    playerPresentDataTemp.SetTargetID(TryReadSingleDataInteger(presentDataSingle["tgtId"], "tgtId"));

                    playerPresentDataTemp.SetTargetCount(TryReadSingleDataInteger(presentDataSingle["tgtCount"], "tgtCount"));

                    playerPresentDataTemp.SetPresentName(TryReadSingleDataString(presentDataSingle["presentName"], "presentName"));

                    playerPresentDataTemp.SetMessage(TryReadSingleDataString(presentDataSingle["message"], "message"));

                    playerPresentDataTemp.SetCreatedTime(TryReadSingleDataString(presentDataSingle["createdTime"], "createdTime"));

                    playerPresentDataTemp.SetEndTime(TryReadSingleDataString(presentDataSingle["endTime"], "endTime"));

                    pdm.AddOrUpdatePlayerPresentData(playerPresentDataTemp);
                }

                pdm.ComputeSortedPresentList();
            }

            PlayerIPData playerIPDataTemp = null;
            // This is the second section; present_data and presentDataSingle are reused for the ip
            // entries.
            present_data = data["present_2"]["ip"];
            pdm.RefreshIP();
            if (!string.IsNullOrEmpty(present_data.ToString()))
            {
                foreach (string tempKeyString in present_data.KeyofChilds)
                {
                    if (!int.TryParse(tempKeyString, out intTempKeyValue))
                    {
                        Debug.Log("<color=Red>BaseAPIUpdatePlayerInformationIPPart Error: Wrong IDName!" + tempKeyString +
                                  "</color>");
                        continue;
                    }

                    presentDataSingle = present_data[tempKeyString];
                    playerIPDataTemp = new PlayerIPData();

                    playerIPDataTemp.SetIPID(intTempKeyValue);

                    playerIPDataTemp.SetFromUserNickName(TryReadSingleDataString(presentDataSingle["fromUserNickname"], "fromUserNickname"));

                    playerIPDataTemp.SetFromCardID(TryReadSingleDataInteger(presentDataSingle["fromCharacterCardId"], "fromCharacterCardId"));

                    playerIPDataTemp.SetCreatedTime(TryReadSingleDataString(presentDataSingle["createdTime"], "createdTime"));

                    playerIPDataTemp.SetEndTime(TryReadSingleDataString(presentDataSingle["endTime"], "endTime"));

                    pdm.AddOrUpdatePlayerIPData(playerIPDataTemp);
                }

                pdm.ComputeSortedIPList();
            }
        }

        /// <summary>
        /// Reads only the present list under present_3, with the same fields and clear-then-fill
        /// steps as the present half of UpdatePlayerData_Present2. The IP list is not touched.
        /// </summary>
        public void UpdatePlayerData_Present3(JSONNode data)
        {
            int intTempKeyValue = -1;
            PlayerPresentData playerPresentDataTemp = null;
            JSONNode present_data = null; //Temp Var
            JSONNode presentDataSingle = null;
            PlayerDataManager pdm = TotalDataManager.Instance.playerdatamanager.GetSelf();
            present_data = data["present_3"]["present"];
            UpdatePlayerData_NowTime(data);
            pdm.RefreshPresent();
            if (!string.IsNullOrEmpty(present_data.ToString()))
            {
                foreach (string tempKeyString in present_data.KeyofChilds)
                {
                    if (!int.TryParse(tempKeyString, out intTempKeyValue))
                    {
                        Debug.Log("<color=Red>BaseAPIUpdatePlayerInformationPresentPart Error: Wrong IDName!" + tempKeyString +
                                  "</color>");
                        continue;
                    }

                    presentDataSingle = present_data[tempKeyString];
                    playerPresentDataTemp = new PlayerPresentData();

                    playerPresentDataTemp.SetPresentID(intTempKeyValue);

                    playerPresentDataTemp.SetDropTypeCode(TryReadSingleDataInteger(presentDataSingle["dropTypeCode"], "dropTypeCode"));

                    playerPresentDataTemp.SetTargetID(TryReadSingleDataInteger(presentDataSingle["tgtId"], "tgtId"));

                    playerPresentDataTemp.SetTargetCount(TryReadSingleDataInteger(presentDataSingle["tgtCount"], "tgtCount"));

                    playerPresentDataTemp.SetPresentName(TryReadSingleDataString(presentDataSingle["presentName"], "presentName"));

                    playerPresentDataTemp.SetMessage(TryReadSingleDataString(presentDataSingle["message"], "message"));

                    playerPresentDataTemp.SetCreatedTime(TryReadSingleDataString(presentDataSingle["createdTime"], "createdTime"));

                    playerPresentDataTemp.SetEndTime(TryReadSingleDataString(presentDataSingle["endTime"], "endTime"));

                    pdm.AddOrUpdatePlayerPresentData(playerPresentDataTemp);
                }

                pdm.ComputeSortedPresentList();
            }
        }


        /// <summary>
        /// Stores the applied and sendable counts from friend_1 when it prints as non-empty.
        /// </summary>
        public void UpdatePlayerData_Friend1(JSONNode data)
        {
            JSONNode friend_data = null; //Temp Var
            PlayerDataManager pdm = TotalDataManager.Instance.playerdatamanager.GetSelf();
            friend_data = data["friend_1"];

            UpdatePlayerData_NowTime(data);

            if (!string.IsNullOrEmpty(friend_data.ToString()))
            {
                pdm.SetAppliedCount(TryReadSingleDataInteger(friend_data["appliedCount"], "appliedCount"));
                pdm.SetSendableCount(TryReadSingleDataInteger(friend_data["sendableCount"], "sendableCount"));
            }
        }


        /// <summary>
        /// Rebuilds the spot talk list from spot and stores each entry's talk status code.
        /// Non-numeric keys are skipped without a log line, unlike the other keyed lists.
        /// </summary>
        public void UpdatePlayerData_SpotTalk(JSONNode data)
        {
            int intTempKeyValue = -1;
            PlayerSpotTalkData playerSpotTalkDataTemp = null;
            JSONNode temp_data = null; //Temp Var
            JSONNode dataSingle = null;

            PlayerDataManager pdm = TotalDataManager.Instance.playerdatamanager.GetSelf();
            temp_data = data["spot"];

            UpdatePlayerData_NowTime(data);

            pdm.RefreshSpotTalk();
            if (!string.IsNullOrEmpty(temp_data.ToString()))
            {
                foreach (string tempKeyString in temp_data.KeyofChilds)
                {
                    if (!int.TryParse(tempKeyString, out intTempKeyValue))
                    {
                        continue;
                    }

                    dataSingle = temp_data[tempKeyString];
                    playerSpotTalkDataTemp = new PlayerSpotTalkData();

                    playerSpotTalkDataTemp.SetSpotTalkID(intTempKeyValue);

                    playerSpotTalkDataTemp.SetTalkStatusCode(TryReadSingleDataInteger(dataSingle["talkStatusCode"], "talkStatusCode"));

                    pdm.AddOrUpdatePlayerSpotTalkData(playerSpotTalkDataTemp);
                }

                pdm.ComputeSortedSpotTalkList();
            }
        }

        /// <summary>
        /// Clears the owned background IDs, then adds each element of the background array that
        /// parses as an int. Other elements are dropped without a log line, so ["4", "x", 9] gives
        /// 4 and 9.
        /// </summary>
        public void UpdatePlayerData_BG(JSONNode data)
        {
            int intTempValue;

            UpdatePlayerData_NowTime(data);
            TotalDataManager.Instance.playerdatamanager.MyBgIDs.Clear();
            if (CheckJsonDataNullOrEmpty(data["background"]) == 0)
            {
                foreach (JSONNode nd in data["background"].AsArray)
                {
                    if (int.TryParse(nd, out intTempValue))
                    {
                        TotalDataManager.Instance.playerdatamanager.MyBgIDs.Add(intTempValue);
                    }
                }
            }
        }

        /// <summary>
        /// Follows the same steps as the background update, for the bgm array and MyBgmIDs.
        /// </summary>
        public void UpdatePlayerData_BGM(JSONNode data)
        {
            int intTempValue;

            UpdatePlayerData_NowTime(data);

            TotalDataManager.Instance.playerdatamanager.MyBgmIDs.Clear();
            if (CheckJsonDataNullOrEmpty(data["bgm"]) == 0)
            {
                foreach (JSONNode nd in data["bgm"].AsArray)
                {
                    if (int.TryParse(nd, out intTempValue))
                    {
                        TotalDataManager.Instance.playerdatamanager.MyBgmIDs.Add(intTempValue);
                    }
                }
            }
        }

        /// <summary>
        /// Follows the same steps as the background update, for the title array and MyTitleIDs.
        /// </summary>
        public void UpdatePlayerData_Title(JSONNode data)
        {
            int intTempValue = -1;

            UpdatePlayerData_NowTime(data);

            TotalDataManager.Instance.playerdatamanager.MyTitleIDs.Clear();

            if (CheckJsonDataNullOrEmpty(data["title"]) == 0)
            {
                foreach (JSONNode nd in data["title"].AsArray)
                {
                    if (int.TryParse(nd, out intTempValue))
                    {
                        TotalDataManager.Instance.playerdatamanager.MyTitleIDs.Add(intTempValue);
                    }
                }
            }
        }

        /// <summary>
        /// Always refreshes the card part, then, if card holds data, stores the possession count
        /// and the two ID group strings. Each Compute call comes straight after its matching Set,
        /// so it runs on the string this update just stored.
        /// </summary>
        public void UpdatePlayerData_Card(JSONNode data)
        {
            PlayerDataManager pdm = TotalDataManager.Instance.playerdatamanager.GetSelf();

            UpdatePlayerData_NowTime(data);

            pdm.RefreshCardPart();
            if (CheckJsonDataNullOrEmpty(data["card"]) == 0)
            {
                pdm.SetCardPossession(TryReadSingleDataInteger(data["card"]["cardPossession"], "cardPossession"));

                pdm.SetObtainedCardIDGroupString(TryReadSingleDataString(data["card"]["obtainedCardIdGroup"],
                    "obtainedCardIdGroup"));
                pdm.ComputeObtainedCardIDGroup();

                pdm.SetClassUpCardIDGroupString(TryReadSingleDataString(data["card"]["classUpCardIdGroup"],
                    "classUpCardIdGroup"));
                pdm.ComputeClassUpCardIDGroup();
            }
        }

        /// <summary>
        /// Reads the same three card fields as text through LitJson's ToString. The values still go
        /// through the TryReadSingleData helpers, so failures are counted. Only the card node is
        /// tested for null; the three keys under it are read directly.
        /// </summary>
        public void UpdatePlayerData_Card(JsonData data)
        {
            PlayerDataManager pdm = TotalDataManager.Instance.playerdatamanager.GetSelf();

            UpdatePlayerData_NowTime(data);

            pdm.RefreshCardPart();
            if (data["card"] != null)
            {
                pdm.SetCardPossession(TryReadSingleDataInteger(data["card"]["cardPossession"].ToString(), "cardPossession"));

                pdm.SetObtainedCardIDGroupString(TryReadSingleDataString(data["card"]["obtainedCardIdGroup"].ToString(),
                    "obtainedCardIdGroup"));
                pdm.ComputeObtainedCardIDGroup();

                pdm.SetClassUpCardIDGroupString(TryReadSingleDataString(data["card"]["classUpCardIdGroup"].ToString(),
                    "classUpCardIdGroup"));
                pdm.ComputeClassUpCardIDGroup();
            }
        }

        /// <summary>
        /// Refreshes mission 1 state, then stores the achieved count when mission_1 holds data.
        /// </summary>
        public void UpdatePlayerData_Mission1(JSONNode data)
        {
            MissionDataManager mdm = TotalDataManager.Instance.missionDataManager.GetSelf();

            UpdatePlayerData_NowTime(data);

            mdm.Refresh_Mission1();
            if (CheckJsonDataNullOrEmpty(data["mission_1"]) == 0)
            {
                mdm.SetAchievedCount(TryReadSingleDataInteger(data["mission_1"]["achievedCount"], "achievedCount"));
            }
        }

        /// <summary>
        /// Walks mission_2 as three nested levels of numeric keys: category, then title, then
        /// mission ID. A category is used only if the mission manager already has a dictionary for
        /// it. Missions are created in that dictionary the first time they appear; then each gets
        /// its category, title, progress, status and fixed reward number. For example,
        /// {"2":{"7":{"105":{...}}}} updates mission 105 in category 2's dictionary with title 7.
        /// </summary>
        public void UpdatePlayerData_Mission2(JSONNode data)
        {
            int intTempKeyParentValue;
            int intTempKeyChildValue1;
            int intTempKeyChildValue2;
            Data.MissionData missionDataTemp = null;
            Dictionary<int, Data.MissionData> temp_Dic = null;

            JSONNode temp_data; //Temp Var
            MissionDataManager mdm = TotalDataManager.Instance.missionDataManager.GetSelf();

            UpdatePlayerData_NowTime(data);

            mdm.Refresh_Mission2();
            // When mission_2 is missing, the method returns right after the refresh, so the
            // refreshed state is what remains.
            if (CheckJsonDataNullOrEmpty(data["mission_2"]) != 0) return;

            temp_data = data["mission_2"];

            JSONNode EachCategory = null;

            if (!string.IsNullOrEmpty(temp_data.ToString()))
                foreach (string tempKeyString in temp_data.KeyofChilds)
                {
                    //Each Cetegory
                    if (!int.TryParse(tempKeyString, out intTempKeyParentValue))
                    {
                        Debug.Log("<color=Red>Mission API Error: Wrong Category!" + tempKeyString + "</color>");
                        continue;
                    }

                    temp_Dic = mdm.GetMissionListByCategory(intTempKeyParentValue);
                    // A category the manager has no dictionary for is skipped without a log line.
                    if (temp_Dic == null)
                        continue;
                    EachCategory = temp_data[tempKeyString]; //Get All Title In Each Category

                    JSONNode EachTitle = null;

                    foreach (string tempKeyString2 in EachCategory.KeyofChilds)
                    {
                        //Each Title
                        if (!int.TryParse(tempKeyString2, out intTempKeyChildValue1))
                        {
                            Debug.Log("<color=Red>Mission API Error: Wrong TitleIDName!" + tempKeyString2 + "</color>");
                            continue;
                        }

                        EachTitle = EachCategory[tempKeyString2];

                        JSONNode missionDataSingle = null;

                        foreach (string tempKeyString3 in EachTitle.KeyofChilds)
                        {
                            //Each Mission In Each Title;
                            if (!int.TryParse(tempKeyString3, out intTempKeyChildValue2))
                            {
                                Debug.Log("<color=Red>Mission API Error: Wrong MissionIDName!" + tempKeyString3 + "</color>");
                                continue;
                            }

                            missionDataSingle = EachTitle[tempKeyString3];

                            // A missing mission is created and added under its ID, so new and
                            // existing missions go through the same setters below.
                            if (!temp_Dic.TryGetValue(intTempKeyChildValue2, out missionDataTemp))
                            {
                                missionDataTemp = new Data.MissionData();
                                missionDataTemp.SetMissionID(intTempKeyChildValue2);
                                temp_Dic.Add(missionDataTemp.GetMissionID(), missionDataTemp);
                                missionDataTemp = temp_Dic[missionDataTemp.GetMissionID()];
                            }

                            missionDataTemp.SetCategory(intTempKeyParentValue);
                            missionDataTemp.SetTitleID(intTempKeyChildValue1);

                            missionDataTemp.SetProgressParam(TryReadSingleDataInteger(missionDataSingle["progressParam"], "progressParam"));

                            missionDataTemp.SetMissionStatus(TryReadSingleDataInteger(missionDataSingle["missionStatusCode"], "missionStatusCode"));

                            missionDataTemp.SetFixedRewardNo(TryReadSingleDataInteger(missionDataSingle["fixedRewardNo"], "fixedRewardNo"));
                        }
                    }
                }
        }

        //Friend API
        public void UpdatePlayerData_Twiine(JSONNode data)
        {
            // Turns the comma-separated likedPostIdGroup into a list of ints and always stores it,
            // as an empty list when the field is missing. Pieces that do not parse are dropped, so
            // "3,,7,x" gives [3, 7].
            int temp1 = 0;
            string[] str_array = null;
            PlayerDataManager pdm = TotalDataManager.Instance.playerdatamanager.GetSelf();
            string streTemp = TryReadSingleDataString(data["likedPostIdGroup"], "likedPostIdGroup");
            var tempList = new List<int>();
            if (streTemp != string.Empty && streTemp != null)
            {
                str_array = streTemp.Split(',');
                for (int i = 0; i < str_array.Length; i++)
                {
                    if (int.TryParse(str_array[i], out temp1)) tempList.Add(temp1);
                }
            }

            pdm.SetLikedPostIDGroup(tempList);
        }

        /// <summary>
        /// Reads nowTime under player, the same path the JsonData now-time overload uses, and
        /// stores it only when CheckJsonDataNullOrEmpty accepts the node.
        /// </summary>
        public void BaseAPIUpdatePlayerInformationNowTimePart(JSONNode data)
        {
            //NowTime
            if (CheckJsonDataNullOrEmpty(data["player"]["nowTime"]) == 0)
            {
                TotalDataManager.Instance.playerdatamanager.SetNowTime(TryReadSingleDataString(data["player"]["nowTime"], "NowTime"));
            }
        }

        //Cards!
        public int CardBasicAPICatchCardDataCommon(string prefix, JSONNode data, int FlagInitialize)
        {
            // Creates or updates MemberDataManager cards from the array at data[prefix], keyed by
            // myCardId. FlagInitialize 1 empties the card dictionary first; any other value
            // merges. An element whose ID reads as 0 or less, including a missing ID (-1), is
            // skipped. Returns 1 if at least one new card was created, otherwise 0. The level,
            // intimacy and parameter fields are always set, so a missing field stores -1.
            CardData tempCard = null;
            int intTemp;
            int anyCardCreate = 0;
            if (FlagInitialize == 1)
                MemberDataManager.Instance.Cards.Clear();

            if (CheckJsonDataNullOrEmpty(data[prefix]) == 0)
            {
                foreach (JSONNode nd in data[prefix].AsArray)
                {
                    intTemp = TryReadSingleDataInteger(nd["myCardId"], "myCardId");
                    if (0 >= intTemp) continue; //Error
                    if (!MemberDataManager.Instance.Cards.TryGetValue(intTemp, out tempCard))
                    {
                        MemberDataManager.Instance.Cards.Add(intTemp, new CardData(intTemp));
                        anyCardCreate = 1;
                        tempCard = MemberDataManager.Instance.Cards[intTemp];
                    }

                    tempCard.SetExp(TryReadSingleDataInteger(nd["cardLevelExp"], "cardLevelExp"));
                    tempCard.SetIntimacy(TryReadSingleDataInteger(nd["intimacy"], "intimacy"));
                    tempCard.SetParam1Prac(TryReadSingleDataInteger(nd["paramPrac1"], "paramPrac1"));
                    tempCard.SetParam2Prac(TryReadSingleDataInteger(nd["paramPrac2"], "paramPrac2"));
                    tempCard.SetParam3Prac(TryReadSingleDataInteger(nd["paramPrac3"], "paramPrac3"));
                    tempCard.SetParam1Plus(TryReadSingleDataInteger(nd["paramPlus1"], "paramPlus1"));
                    tempCard.SetParam2Plus(TryReadSingleDataInteger(nd["paramPlus2"], "paramPlus2"));
                    tempCard.SetParam3Plus(TryReadSingleDataInteger(nd["paramPlus3"], "paramPlus3"));
                    tempCard.SetFeverRaise(TryReadSingleDataInteger(nd["feverRaise"], "feverRaise"));
                    tempCard.SetLuckyValue(TryReadSingleDataInteger(nd["luckyValue"], "luckyValue"));
                }
            }

            return anyCardCreate;
        }

        /// <summary>
        /// Sets creation time, card ID, skill level, CV lesson count, class-up design flag and lock
        /// flag, but only for cards already in the dictionary. Unknown IDs are skipped, so
        /// CardBasicAPICatchCardDataCommon must run first for new cards to get these fields. Always
        /// returns 0.
        /// </summary>
        public int CardBasicAPICatchCardDataTypeA(string prefix, JSONNode data)
        {
            CardData tempCard = null;
            int intTemp;
            if (CheckJsonDataNullOrEmpty(data[prefix]) == 0)
            {
                foreach (JSONNode nd in data[prefix].AsArray)
                {
                    intTemp = TryReadSingleDataInteger(nd["myCardId"], "myCardId");
                    if (0 >= intTemp) continue; //Error
                    if (!MemberDataManager.Instance.Cards.TryGetValue(intTemp, out tempCard))
                        continue;

                    tempCard.SetCreatedTime(TryReadSingleDataString(nd["createdTime"], "createdTime"));
                    tempCard.SetCardID(TryReadSingleDataInteger(nd["characterCardId"], "characterCardId"));
                    tempCard.SetSkillLevel(TryReadSingleDataInteger(nd["skillLevel"], "skillLevel"));
                    tempCard.SetCVLessonCount(TryReadSingleDataInteger(nd["cvLessonCount"], "cvLessonCount"));
                    tempCard.SetClassUpDesignFlag(TryReadSingleDataInteger(nd["classUpDesignFlag"], "classUpDesignFlag"));
                    tempCard.SetFlagLock(TryReadSingleDataInteger(nd["lockFlag"], "lockFlag"));
                }
            }

            return 0;
        }

        /// <summary>
        /// Reads every card from one packed string in myCard instead of a JSON array.
        /// FlagInitialize true empties the card dictionary first. Records are split on the first
        /// separator and fields on the second. For "5,...,0.8,...,1." the split gives three pieces,
        /// which is two records, for cards 5 and 8.
        /// </summary>
        public bool lordetecCardtest(JsonData data, bool FlagInitialize)
        {
            if (FlagInitialize)
            {
                MemberDataManager.Instance.Cards.Clear();
            }

            bool anyCardCreate = false;
            try
            {
                var b = data["myCard"].ToString();
                var split = b.Split(sasa_letter[0]);
                // split.Length - 1 leaves out the piece after the last record separator. A string
                // with no record separator gives zero records.
                var length = split.Length - 1;
                CardData tempCard = null;
                // Each record needs 17 fields in a fixed order. Index 0 is the card key; 1 to 10
                // are the values CardBasicAPICatchCardDataCommon reads; 11 is the creation time,
                // 12 the card ID, 13 the CV lesson count, 14 the class-up design flag, 15 the lock
                // flag and 16 the skill level.
                for (int i = 0; i < length; i++)
                {
                    var sp_in = split[i].Split(sasa_letter[1]);
                    // int.Parse throws on a bad or missing field. There is one try around the
                    // whole loop, so one bad record stops all later records. Cards already
                    // processed, and any fields set on the current card before the throw, keep
                    // their new values.
                    var myid = int.Parse(sp_in[0]);
                    if (myid <= 0)
                    {
                        Debug.LogWarning("myCard id Error" + myid);
                        continue; //Error
                    }

                    if (!MemberDataManager.Instance.Cards.TryGetValue(myid, out tempCard))
                    {
                        MemberDataManager.Instance.Cards.Add(myid, new CardData(myid));
                        anyCardCreate = true;
                        tempCard = MemberDataManager.Instance.Cards[myid];
                    }

                    tempCard.SetExp(int.Parse(sp_in[1]));
                    tempCard.SetIntimacy(int.Parse(sp_in[2]));
                    tempCard.SetParam1Prac(int.Parse(sp_in[3]));
                    tempCard.SetParam2Prac(int.Parse(sp_in[4]));
                    tempCard.SetParam3Prac(int.Parse(sp_in[5]));
                    tempCard.SetParam1Plus(int.Parse(sp_in[6]));
                    tempCard.SetParam2Plus(int.Parse(sp_in[7]));
                    tempCard.SetParam3Plus(int.Parse(sp_in[8]));
                    tempCard.SetFeverRaise(int.Parse(sp_in[9]));
                    tempCard.SetLuckyValue(int.Parse(sp_in[10]));
                    tempCard.SetCreatedTime(sp_in[11]);
                    tempCard.SetCardID(int.Parse(sp_in[12]));
                    tempCard.SetCVLessonCount(int.Parse(sp_in[13]));
                    tempCard.SetClassUpDesignFlag(int.Parse(sp_in[14]));
                    tempCard.SetFlagLock(int.Parse(sp_in[15]));
                    tempCard.SetSkillLevel(int.Parse(sp_in[16]));
                }
            }
            catch (Exception e)
            {
                Debug.Log("card List sasa error " + e);
            }

            // Returns true when any card was newly created, even if parsing stopped early.
            return anyCardCreate;
        }

        /// <summary>
        /// Creates PartyData entries keyed by (1 + partyTypeCode) * 10 + partyNo, so type 0 party 3
        /// gets key 13 and type 2 party 1 gets key 31. If the type fails to read it becomes -1 and
        /// the key is just partyNo. If partyNo fails the key is one below the type's base, so type
        /// 2 gives 29. FlagInitialize 1 clears Parties first. Returns 1 if any party was created.
        /// </summary>
        public int CardBasicAPICatchPartyDataCommon(string prefix, JSONNode data, int FlagInitialize)
        {
            PartyData tempPtDatan = null;
            int intTemp;
            int anyCardCreate = 0;

            if (FlagInitialize == 1)
                MemberDataManager.Instance.Parties.Clear();

            if (CheckJsonDataNullOrEmpty(data[prefix]) == 0)
            {
                foreach (JSONNode nd in data[prefix].AsArray)
                {
                    intTemp = (1 + TryReadSingleDataInteger(nd["partyTypeCode"], "partyTypeCode")) * 10 +
                              TryReadSingleDataInteger(nd["partyNo"], "partyNo");
                    if (!MemberDataManager.Instance.Parties.TryGetValue(intTemp, out tempPtDatan))
                    {
                        MemberDataManager.Instance.Parties.Add(intTemp, new PartyData(intTemp));
                        anyCardCreate = 1;
                        tempPtDatan = MemberDataManager.Instance.Parties[intTemp];
                    }

                    tempPtDatan.SetUID(intTemp);
                    tempPtDatan.SetTypeCode(TryReadSingleDataInteger(nd["partyTypeCode"], "partyTypeCode"));
                    tempPtDatan.SetNo(TryReadSingleDataInteger(nd["partyNo"], "partyNo"));
                }
            }

            return anyCardCreate;
        }

        /// <summary>
        /// Uses the same keying as the JSONNode overload. An element missing either field is
        /// skipped, failures are not counted in LostDataCount, and a field that fails to parse
        /// becomes -2718291, which makes the key a large negative number.
        /// </summary>
        public int CardBasicAPICatchPartyDataCommon(string prefix, JsonData data, int FlagInitialize)
        {
            PartyData tempPtDatan = null;
            int intTemp;
            int anyCardCreate = 0;

            if (FlagInitialize == 1)
                MemberDataManager.Instance.Parties.Clear();

            if (data[prefix] != null)
            {
                foreach (JsonData nd in data[prefix])
                {
                    if (nd["partyTypeCode"] == null || nd["partyNo"] == null) continue;
                    int tempPartyTypeCode = 0;
                    int tempPartyNoCode = 0;
                    if (!int.TryParse(nd["partyTypeCode"].ToString(), out tempPartyTypeCode))
                        tempPartyTypeCode = -2718291;
                    if (!int.TryParse(nd["partyNo"].ToString(), out tempPartyNoCode))
                        tempPartyNoCode = -2718291;
                    intTemp = (1 + tempPartyTypeCode) * 10 + tempPartyNoCode;
                    if (!MemberDataManager.Instance.Parties.TryGetValue(intTemp, out tempPtDatan))
                    {
                        MemberDataManager.Instance.Parties.Add(intTemp, new PartyData(intTemp));
                        anyCardCreate = 1;
                        tempPtDatan = MemberDataManager.Instance.Parties[intTemp];
                    }

                    tempPtDatan.SetUID(intTemp);

                    tempPtDatan.SetTypeCode(tempPartyTypeCode);

                    tempPtDatan.SetNo(tempPartyNoCode);
                }
            }

            return anyCardCreate;
        }

        /// <summary>
        /// Applies each array element through the single-element overload, which only updates
        /// parties that already exist. The results for each element are not kept, and the method
        /// always returns 0.
        /// </summary>
        public int CardBasicAPICatchPartyDataTypeA(string prefix, JSONNode data)
        {
            int rValue = 0;

            if (CheckJsonDataNullOrEmpty(data[prefix]) == 0)
            {
                foreach (JSONNode nd in data[prefix].AsArray)
                {
                    rValue = CardBasicAPICatchPartyDataTypeASingle(nd);
                }
            }

            rValue = 0;
            return rValue;
        }

        /// <summary>
        /// Runs the same loop on LitJson data; foreach over a JsonData goes through its elements.
        /// </summary>
        public int CardBasicAPICatchPartyDataTypeA(string prefix, JsonData data)
        {
            int rValue = 0;
            if (data[prefix] != null)
            {
                foreach (JsonData nd in data[prefix])
                {
                    rValue = CardBasicAPICatchPartyDataTypeASingle(nd);
                }
            }

            rValue = 0;
            return rValue;
        }

        /// <summary>
        /// Computes the same key as the Common methods. It returns 1 without changes when the key
        /// is 0 or less, or when no such party exists. For example, with both fields missing the
        /// key is (1 + -1) * 10 + -1 = -1. Otherwise it sets the name and the five card slots,
        /// myCardId1 to myCardId5 going into indexes 0 to 4, and rebuilds the sub-card list.
        /// </summary>
        public int CardBasicAPICatchPartyDataTypeASingle(JSONNode data)
        {
            PartyData tempPtDatan = null;

            int intTemp =
                (1 + TryReadSingleDataInteger(data["partyTypeCode"], "partyTypeCode")) * 10 + TryReadSingleDataInteger(data["partyNo"], "partyNo");
            if (0 >= intTemp) return 1; //Error
            if (!MemberDataManager.Instance.Parties.TryGetValue(intTemp, out tempPtDatan))
                return 1;

            tempPtDatan.SetName(TryReadSingleDataString(data["partyName"], "partyName"));
            string myCardKey;
            // All five slots are always written, so a missing myCardIdN stores -1 in its slot.
            for (int i = 0; i < 5; i++)
            {
                myCardKey = "myCardId" + (i + 1);
                tempPtDatan.SetCardID(TryReadSingleDataInteger(data[myCardKey],myCardKey), i);
            }

            // The sub-card list is cleared before it is refilled, so an absent subMyCardId leaves
            // the party with no sub cards.
            tempPtDatan.SubCardUIDs.Clear();
            if (CheckJsonDataNullOrEmpty(data["subMyCardId"]) == 0)
            {
                int tempSubID;
                foreach (JSONNode nd in data["subMyCardId"].AsArray)
                {
                    // An entry that is null, prints as empty, or is the quoted word null is
                    // skipped; any other entry that parses as an int is added.
                    if (null == nd || string.IsNullOrEmpty(nd.ToString()) || nd.ToString() == "\"null\"")
                        continue;
                    if (int.TryParse(nd, out tempSubID))
                    {
                        tempPtDatan.SubCardUIDs.Add(tempSubID);
                    }
                }
            }

            return 0;
        }

        /// <summary>
        /// Does the same update for LitJson data, with these differences. A missing name or card
        /// slot keeps its old value instead of getting -1. A card ID that fails to parse becomes
        /// -2718291. Failures are not counted in LostDataCount. If either key field is absent,
        /// nothing changes and 0 is returned.
        /// </summary>
        public int CardBasicAPICatchPartyDataTypeASingle(JsonData data)
        {
            PartyData tempPtDatan = null;

            if (data["partyTypeCode"] != null && data["partyNo"] != null)
            {
                int tempPartyTypeCode = 0;
                int tempPartyNoCode = 0;
                if (!int.TryParse(data["partyTypeCode"].ToString(), out tempPartyTypeCode))
                    tempPartyTypeCode = -2718291;
                if (!int.TryParse(data["partyNo"].ToString(), out tempPartyNoCode))
                    tempPartyNoCode = -2718291;
                int intTemp = (1 + tempPartyTypeCode) * 10 + tempPartyNoCode;
                if (0 >= intTemp) return 1; //Error
                if (!MemberDataManager.Instance.Parties.TryGetValue(intTemp, out tempPtDatan))
                    return 1;

                if (data["partyName"] != null)
                {
                    tempPtDatan.SetName(data["partyName"].ToString());
                }

                string myCardKey;
                for (int i = 0; i < 5; i++)
                {
                    myCardKey = "myCardId" + (i + 1);
                    if (data[myCardKey] == null) continue;
                    int cardIDValue = 0;
                    if (!int.TryParse(data[myCardKey].ToString(), out cardIDValue))
                        cardIDValue = -2718291;
                    tempPtDatan.SetCardID(cardIDValue, i);
                }

                tempPtDatan.SubCardUIDs.Clear();
                if (data["subMyCardId"] != null)
                {
                    int tempSubID;
                    foreach (JsonData nd in data["subMyCardId"])
                    {
                        if (null == nd || string.IsNullOrEmpty(nd.ToString()) || nd.ToString() == "\"null\"")
                            continue;
                        if (int.TryParse(nd.ToString(), out tempSubID))
                        {
                            tempPtDatan.SubCardUIDs.Add(tempSubID);
                        }
                    }
                }
            }

            return 0;
        }

        /// <summary>
        /// Merges card data from myCard into the existing card dictionary, with FlagInitialize 0,
        /// and ignores whether new cards were created. It reads no party fields and always returns
        /// 0.
        /// </summary>
        public int CardBasicAPICatchPartyDataTypeB( JSONNode data)
        {
            int rValue = 0;
            Debug.Log("CardBasicAPICatchPartyDataTypeB x1");
            CardBasicAPICatchCardDataCommon("myCard",data,0);

            return rValue;
        }

        public void SetDebugMessageSlot(TextController tc)
        {
            DebugMessageSlot = tc;
        }

        //For APICall
        public void RenewDataSentToAPIServer()
        {
            // Replaces DataSent with a fresh object set up as in initialize, dropping every
            // parameter of the previous request. On a reused instance, call it before adding the
            // parameters of a new request.
            DataSent = new JsonData();
            DataSent[string.Empty] = (JsonData)string.Empty;
        }

        /// <summary>
        /// Set this field if you don't need param(s) for this API. (This field must be called)
        /// </summary>
        public void AddDataSentToAPIServerNull()
        {
            // This overwrites the existing empty-named entry, so calling it more than once still
            // leaves a single entry.
            DataSent[string.Empty] = (JsonData)string.Empty;
        }

        /// <summary>
        /// Each list method replaces whatever was stored under ParamName with a new array, so a
        /// second call with the same name keeps only the second list. SetJsonType marks the value
        /// as an array before any element is added, so it is an array even when Params is empty.
        /// </summary>
        public void AddDataListSentByIntegerList(string ParamName, List<int> Params)
        {
            DataSent[ParamName] = new JsonData();
            DataSent[ParamName].SetJsonType(JsonType.Array);
            for (int i = 0; i < Params.Count; i++) DataSent[ParamName].Add(Params[i]);
        }

        public void AddDataListSentByIntegerList(string ParamName, int[] Params)
        {
            DataSent[ParamName] = new JsonData();
            DataSent[ParamName].SetJsonType(JsonType.Array);
            for (int i = 0; i < Params.Length; i++) DataSent[ParamName].Add(Params[i]);
        }

        public void AddDataListSentByStringList(string ParamName, List<string> Params)
        {
            DataSent[ParamName] = new JsonData();
            DataSent[ParamName].SetJsonType(JsonType.Array);
            for (int i = 0; i < Params.Count; i++) DataSent[ParamName].Add(Params[i]);
        }

        public void AddDataListSentByStringList(string ParamName, string[] Params)
        {
            DataSent[ParamName] = new JsonData();
            DataSent[ParamName].SetJsonType(JsonType.Array);
            for (int i = 0; i < Params.Length; i++) DataSent[ParamName].Add(Params[i]);
        }

        /// <summary>
        /// Assign a data pair value to DataSent.
        /// </summary>
        /// <param name="index">Name of data pair</param>
        /// <param name="value">Assigned value</param>
        public void AddDataSentToAPIServer(string index, string value)
        {
            DataSent[index] = (JsonData)value;
        }

        public void AddDataSentToAPIServerInt(string index, int value)
        {
            DataSent[index] = (JsonData)value;
        }

        public void AddDataSentToAPIServerIntList(string index, List<int> list)
        {
            DataSent[index] = new JsonData();
            DataSent[index].SetJsonType(JsonType.Array);
            for (int i = 0; i < list.Count; i++)
            {
                DataSent[index].Add(list[i]);
            }
        }

        /// <summary>
        /// Writes the party type, number, name and the card list as myCardId. Entries already in
        /// DataSent under other names are kept.
        /// </summary>
        public void InstallDataSentPartyAPI(int PartyTypeCode, int PartyNo, string PartyName, List<int> CardUIDList)
        {
            DataSent["partyTypeCode"] = (JsonData)PartyTypeCode;
            DataSent["partyNo"] = (JsonData)PartyNo;
            DataSent["partyName"] = (JsonData)PartyName;
            DataSent["myCardId"] = new JsonData();
            DataSent["myCardId"].SetJsonType(JsonType.Array);
            for (int i = 0; i < CardUIDList.Count; i++) DataSent["myCardId"].Add(CardUIDList[i]);
        }

        /// <summary>
        /// Sends the lesson target as myCardId, the cards used up as usedMyCardIdList, and the
        /// three item counts, all read from the manager.
        /// </summary>
        public void InstallDataSentCardLessonAPI(MemberDataManager Manager)
        {
            DataSent["myCardId"] = Manager.GetLessonTargetUID();
            DataSent["usedMyCardIdList"] = new JsonData();
            DataSent["usedMyCardIdList"].SetJsonType(JsonType.Array);
            List<int> tempList = Manager.GetLessonTrainingUIDList();
            for (int i = 0; i < tempList.Count; i++)
            {
                DataSent["usedMyCardIdList"].Add(tempList[i]);
            }
            DataSent["usedItemCount_1"] = Manager.GetLessonResourceItemCount_1();
            DataSent["usedItemCount_2"] = Manager.GetLessonResourceItemCount_2();
            DataSent["usedItemCount_3"] = Manager.GetLessonResourceItemCount_3();
        }

        /// <summary>
        /// Sends the manager's retake card list as usedMyCardIdList.
        /// </summary>
        public void InstallDataSentCardRetakeAPI(MemberDataManager Manager)
        {
            DataSent["usedMyCardIdList"] = new JsonData();
            DataSent["usedMyCardIdList"].SetJsonType(JsonType.Array);
            List<int> tempList = Manager.GetCardRetakeUIDList();
            for (int i = 0; i < tempList.Count; i++)
            {
                DataSent["usedMyCardIdList"].Add(tempList[i]);
            }
        }

        /// <summary>
        /// Sends two arrays: myCardIdList_1 from the graph switch list and myCardIdList_2 from the
        /// lock switch list. Both are created before they are filled, so each one is sent even when
        /// empty.
        /// </summary>
        public void InstallDataSentCardFlagSwitchAPI(MemberDataManager Manager)
        {
            DataSent["myCardIdList_1"] = new JsonData();
            DataSent["myCardIdList_1"].SetJsonType(JsonType.Array);
            DataSent["myCardIdList_2"] = new JsonData();
            DataSent["myCardIdList_2"].SetJsonType(JsonType.Array);
            List<int> tempList = Manager.GetCardGraphSwitchUIDList();
            for (int i = 0; i < tempList.Count; i++)
            {
                DataSent["myCardIdList_1"].Add(tempList[i]);
            }

            tempList = Manager.GetCardLockSwitchUIDList();
            for (int i = 0; i < tempList.Count; i++)
            {
                DataSent["myCardIdList_2"].Add(tempList[i]);
            }
        }

        //Friend API
        public void InstallDataSentfriendAPI(int Status, FriendDataManager Manager)
        {
            // Sends the selected friend IDs as strings in friendIdList together with the
            // friendStatus value, then logs the full parameter JSON.
            DataSent["friendIdList"] = new JsonData();
            DataSent["friendIdList"].SetJsonType(JsonType.Array);
            List<string> tempList = Manager.GetSelectedFriendIDs();
            for (int i = 0; i < tempList.Count; i++)
            {
                DataSent["friendIdList"].Add(tempList[i]);
            }

            DataSent["friendStatus"] = (JsonData)Status;
            Debug.Log(" InstallDataSentfriendAPI: " + DataSent.ToJson());
        }


        public void InstallDataSentPlayerAPI(PlayerDataManager Manager)
        {
            // Sends each entry of the manager's KeyList, in order, as the key array.
            DataSent["key"] = new JsonData();
            DataSent["key"].SetJsonType(JsonType.Array);
            for (int i = 0; i < Manager.KeyList.Count; i++)
            {
                DataSent["key"].Add(Manager.KeyList[i]);
            }

            Debug.Log(" player API: " + DataSent.ToJson());
        }

        public JsonData GetDataRecievedFromAPIServer()
        {
            return DataRecieved;
        }

        /// <summary>
        /// Returns 0 for loginAPI, transferAPI and transferSettingAPI, and 1 for any other name. A
        /// null APIName also gives 1, because string.Compare puts null before every string.
        /// </summary>
        public int IsNormalAPI()
        {
            if (string.Compare(APIName, "loginAPI") == 0) return 0;
            if (string.Compare(APIName, "transferAPI") == 0) return 0;
            if (string.Compare(APIName, "transferSettingAPI") == 0) return 0;

            return 1;
        }

        /// <summary>
        /// Sends the request built in DataSent. Unless APIName is paymentBuyAPI, it stops without
        /// sending when LoadSceneDataManager reports a date change. The form carries did or uid
        /// depending on Header (neither for any other Header value), the server number as sno, and
        /// DataSent serialized as params, so every parameter must be added before this runs. It
        /// then waits on V2APICall, started on Master.
        /// </summary>
        public IEnumerator CallAPIProcess(int FlagRep = 0)
        {  
            if (APIName != "paymentBuyAPI" && LoadSceneDataManager.Instance.DateChangeCheck()) yield break;
            
            WWWForm form = new WWWForm(); //create a form

            //set the form headers
            switch (Header)
            {
                case APIHeader.DID:
                    form.AddField("did", TotalDataManager.Instance.playerdatamanager.GetPlayerDID()); //must set all the time
                    break;
                case APIHeader.UID:
                    form.AddField("uid", TotalDataManager.Instance.playerdatamanager.GetPlayerUID()); //must set all the time
                    break;
            }

            form.AddField("sno", TotalDataManager.Instance.playerdatamanager.GetServerNumber()); //must set all the time

            form.AddField("params", DataSent.ToJson());

            yield return Master.StartCoroutine(V2APICall(form));
        }

        /// <summary>
        /// Empty hooks that V2APICall calls with the parsed body on success or on a personal error.
        /// APIs listed in sasaApi get the JsonData overload; all others get the JSONNode overload.
        /// </summary>
        public virtual void APICallback(JSONNode data)
        {
        }
        public virtual void APICallback(JsonData data)
        {
        }

        public virtual void SetDebugMessage()
        {
        }

        //total api check
        private int GetJsonStatus(JSONNode data)
        {
            // Returns the integer status field, or -1 when it is absent or unusable. A status that
            // fails to parse also comes back as -1 from TryReadSingleDataInteger and counts as
            // lost data.
            int iStatus;
            if (CheckJsonDataNullOrEmpty(data["status"]) == 0)
            {
                iStatus = TryReadSingleDataInteger(data["status"], "status");
            }
            else
            {
                return -1;
            }

            return iStatus;
        }

        /// <summary>
        /// LitJson's explicit int cast throws when status is not an int, for example the string
        /// "0". The exception is caught and logged, and -1 is returned.
        /// </summary>
        private int GetJsonStatus(JsonData data)
        {
            var iStatus = -1;

            try
            {
                if (data["status"] != null)
                {
                    iStatus = (int)data["status"];
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }

            return iStatus;
        }

        //V2 API call func
        public IEnumerator V2APICall(WWWForm form)
        {
            // Posts form to Util.APIURL plus APIName and loops until the call ends. Each pass
            // sends the same form, waits with a timeout and parses the body. It then either hands
            // the body to APICallback and stops, or shows an error and tries again. The loop also
            // stops when ErrorManager sets needInterruptUselessCoroutine after an error, or on a
            // timeout in the Scout scene.
            JSONNode jsonData = null;
            JsonData jsonDataLit = null;
            // Seconds allowed for each attempt, measured with Time.time from just before sending
            // and checked once per frame while polling.
            float waittime = 8f;
            V2ResourceManager.Instance.ApiShowLoading(true);
            // Counts only timeouts, across all attempts, and is never reset, so only the first
            // timeout can be retried without an error dialog.
            int errorCount = 0;
            while (true)
            {
                Debug.Log("<color=\"red\">V2 Call API: " + Util.APIURL + APIName + "</color>");
                var time = Time.time;
                var timeout = false;
                UnityWebRequest request = UnityWebRequest.Post(Util.APIURL + APIName, form);
                UnityWebRequestAsyncOperation operation = request.SendWebRequest();
                while (!operation.isDone)
                {
                    // Yields one frame between polls so the game keeps running while the request
                    // is in flight.
                    yield return null;
                    if (Time.time - time > waittime)
                    {
                        request.Abort();
                        V2ResourceManager.Instance.ApiShowLoading(false);
                        Debug.LogWarning("timeout");
                        timeout = true;
                        errorCount++;
                        // The first timeout retries without a dialog, outside the Scout scene and
                        // for any API other than paymentBuyAPI. Every later timeout, and any
                        // timeout in Scout or for paymentBuyAPI, shows the error dialog first.
                        // After the dialog, the Scout scene ends the call and any other scene
                        // retries.
                        if (errorCount == 1 && LoadSceneDataManager.Instance.actualScene != "Scout" && APIName != "paymentBuyAPI")
                        {
                            break;
                        }
                        yield return Master.StartCoroutine(ErrorManager.Instance.UnaspectedErrorCor(null, "00001", "通信エラーが発生しました\n電波状況を確認し再度お試しください"));
                        if (LoadSceneDataManager.Instance.actualScene == "Scout") yield break;
                        Debug.LogWarning("break");
                        break;
                    }
                }

                // After a timeout nothing below runs and the loop starts a new attempt with the
                // same form.
                if (timeout)
                {
                    continue;
                }

                // The body is parsed only when the response has no HTTP or network error.
                // Membership in sasaApi chooses the parser.
                if (!request.isHttpError && !request.isNetworkError)
                {
                    var sasacheck = false;
                    for (int i = 0; i < sasaApi.Length; i++)
                    {
                        if (sasaApi[i] == APIName)
                        {
                            // A body that is not JSON (an error page, say) leaves the result null, as
                            // SimpleJSON does, so it gets the no-JSON error dialog below and the retry.
                            try
                            {
                                jsonDataLit = LitJson.JsonMapper.ToObject(request.downloadHandler.text);
                            }
                            catch (JsonException)
                            {
                                jsonDataLit = null;
                            }
                            sasacheck = true;
                            break;
                        }
                    }

                    if (!sasacheck)
                    {
                        jsonData = JSONNode.Parse(request.downloadHandler.text);
                    }
                }

                Debug.Log("data \n" + request.downloadHandler.text);
                int StatusCheck = -1;
                // The status comes from whichever parser gave a result. StatusCheck stays -1 when
                // neither did.
                if (null != jsonData)
                {
                    Debug.Log("jsonnode \n" + jsonData.ToString());
                    StatusCheck = GetJsonStatus(jsonData);
                }
                else if (jsonDataLit != null)
                {
                    Debug.Log("lit \n" + jsonDataLit.ToString());
                    StatusCheck = GetJsonStatus(jsonDataLit);
                }

                // ErrorManager gets the status even when it is -1, meaning there was no response
                // body, a body that is not JSON, or no status field.
                ErrorManager.Instance.APIErrorCode = StatusCheck;

                // The error text, error flags and response code are copied out before Dispose,
                // because the request cannot be read once it is disposed.
                string error = request.error;
                bool bool_error = request.isHttpError || request.isNetworkError;
                long responseCode = request.responseCode;
                Debug.LogWarning("response code : " + responseCode);

                request.Dispose();
                V2ResourceManager.Instance.ApiShowLoading(false);

                // Transport failures are checked before the body. A 404 is reported with error
                // code 00004 and any other HTTP or network failure with 00005, then the loop
                // retries.
                if (bool_error)
                {
                    Debug.LogError(error);

                    string err = "00005";
                    if (responseCode == 404)
                    {
                        err = "00004";
                    }

                    yield return Master.StartCoroutine(ErrorManager.Instance.UnaspectedErrorCor(null, err, "通信エラーが発生しました\n電波状況を確認し再度お試しください"));
                }
                else if (null == jsonData && null == jsonDataLit)
                {
                    // A response that arrived without a parsed body is reported with code 00006
                    // and retried.
                    Debug.Log("API Json NULL");
                    yield return Master.StartCoroutine(ErrorManager.Instance.UnaspectedErrorCor(null, "00006", "通信エラーが発生しました\n電波状況を確n電波状況を確認し再度お試しください"));
                }
                else if (StatusCheck != 0)
                {
                    // ErrorManager looks up the nonzero status. A personal error still goes to
                    // APICallback and ends the call. Any other status shows its error window, and
                    // the loop retries.
                    APIStatusCheckData errorWinInfo = ErrorManager.Instance.CheckApiStatusCode(jsonDataLit, jsonData);
                    if (errorWinInfo.isPersonalError)
                    {
                        if (jsonDataLit != null)
                        {
                            APICallback(jsonDataLit);
                        }
                        else
                        {
                            APICallback(jsonData);
                        }

                        yield break;
                    }
                    else
                    {
                        yield return Master.StartCoroutine(ErrorManager.Instance.InstanceWindowCor(errorWinInfo.winInfo));
                    }
                }
                else
                {
                    // Status 0 means success: the parsed body goes to the matching APICallback
                    // overload and the coroutine ends.
                    if (jsonDataLit != null)
                    {
                        APICallback(jsonDataLit);
                    }
                    else
                    {
                        APICallback(jsonData);
                    }

                    yield break;
                }

                // Reached only after an error dialog or window. Unless ErrorManager asks the
                // coroutine to stop, the loop sends the same form again.
                if (ErrorManager.Instance.needInterruptUselessCoroutine)
                {
                    yield break;
                }
            }
        }
    }
}
