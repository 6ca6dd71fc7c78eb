/*
 * Defines the UID-headed g3EndAPI request that closes a walk. Its callback resets the end state in
 * WalkDataManager and refreshes player and party data. It then copies the result node's rewards
 * (clear pair, drops, obtained items, rank experience and rank-ups, money, per-card gains) into
 * WalkDataManager and the matching card records. SetDebugMessage only reads the same managers to
 * build a log string. Both methods reach the WalkDataManager, TotalDataManager and
 * MemberDataManager singletons, which must exist before a response arrives.
 */
using System;
using UnityEngine;
using fentaNor;
using Data;
using SimpleJSON;

namespace Network
{
    public class WalkEndAPI : BaseAPI
    {
        public WalkEndAPI(MonoBehaviour master) : base(master)
        {
            this.Header = APIHeader.UID;
            this.APIName = "g3EndAPI";
        }

        /// <summary>
        /// Concatenates the player's stored g3 session fields and the result values already in
        /// WalkDataManager into DebugMessage; it changes no state, so it shows whatever the
        /// managers hold when it is called.
        /// </summary>
        public override void SetDebugMessage()
        {
            this.DebugMessage = "Get WalkEndAPI infomation/ Also renew PlayerData with UID :" + TotalDataManager.Instance.playerdatamanager.GetPlayerUID() + " \n";
            this.DebugMessage = this.DebugMessage + "), g3PlayingFlag:(" + TotalDataManager.Instance.playerdatamanager.GetG3PlayingFlag();
            this.DebugMessage = this.DebugMessage + "), g3StartTime:(" + TotalDataManager.Instance.playerdatamanager.GetG3StartTime();
            this.DebugMessage = this.DebugMessage + "), g3ScheduledEndTime:(" + TotalDataManager.Instance.playerdatamanager.GetG3ScheduledEndTime();
            this.DebugMessage = this.DebugMessage + "), g3MyCardId_1:(" + TotalDataManager.Instance.playerdatamanager.GetG3MyCardId_1();
            this.DebugMessage = this.DebugMessage + "), g3MyCardId_2:(" + TotalDataManager.Instance.playerdatamanager.GetG3MyCardId_2();
            this.DebugMessage = this.DebugMessage + "), g3StageId:(" + TotalDataManager.Instance.playerdatamanager.GetG3StageID();
            this.DebugMessage = this.DebugMessage + "), g3ResultDropNo:(" + TotalDataManager.Instance.playerdatamanager.GetG3ResultDropNo();
            this.DebugMessage = this.DebugMessage + "), g3ClearPairIds:(" + TotalDataManager.Instance.playerdatamanager.GetG3ClearPairIDs();

            this.DebugMessage = this.DebugMessage + "\n";
            this.DebugMessage = this.DebugMessage + "Test Result Part:";
            this.DebugMessage = this.DebugMessage + "), rankExpUp:(" + WalkDataManager.Instance.GetLevelExpUp();
            this.DebugMessage = this.DebugMessage + "), money1Up:(" + WalkDataManager.Instance.GetMoney1Up();
            this.DebugMessage = this.DebugMessage + "), addedClearPairId:(" + WalkDataManager.Instance.GetAddedClearPairID();
            this.DebugMessage = this.DebugMessage + "), addedObtainedItemIds:(" + WalkDataManager.Instance.GetAddedClearPairID();
            this.DebugMessage = this.DebugMessage + "\n";
        }

        public override void APICallback(JSONNode data)
        {
            // The reset runs first so the fields filled below start from the end-of-walk baseline,
            // and the obtained-item counter is zeroed before any player data is applied.
            WalkDataManager.Instance.RefreshEnd();
            WalkDataManager.Instance.SetG3PreviousObtainedItemCount("0");
            //player
            if (this.CheckJsonDataNullOrEmpty(data["player"]) == 0)
            {
                this.UpdatePlayerData_G3(data["player"]);
                this.UpdatePlayerData_PRM(data["player"]);
            }
            // The whole response, not a sub-node, is handed to the party reader, so this runs
            // whenever the payload itself passes the check.
            if (this.CheckJsonDataNullOrEmpty(data) == 0)
            {
                this.CardBasicAPICatchPartyDataTypeB(data);
            }
            //result
            if (this.CheckJsonDataNullOrEmpty(data["result"]) != 0)
            {
                Debug.Log("WalkEnd Warning: result NULL. End");
                return;
            }
            WalkDataManager.Instance.SetAddedClearPairID( TryReadSingleDataInteger(data["result"]["addedClearPairId"], "addedClearPairId"));
            // key is shared by every TryParse loop below; each parse overwrites it, so no value
            // carries over between lists.
            int key=0;
            if (this.CheckJsonDataNullOrEmpty(data["result"]["resultDropNo"]) == 0)
            {
                Debug.Log("WalkEnd Get resultDropNo:" + data["result"]["resultDropNo"].ToString());
                // Each entry is parsed as text and non-integers are skipped silently, e.g.
                // ["3","x","5"] adds 3 and 5; this list is appended to, not cleared, in this
                // method.
                foreach (JSONNode id2 in data["result"]["resultDropNo"].AsArray)
                {
                    if (Int32.TryParse(id2, out key))
                    {
                        WalkDataManager.Instance.ResultDropNoList.Add(key);//add id
                    }
                }
            }
            if (this.CheckJsonDataNullOrEmpty(data["result"]["addedObtainedItemId"]) == 0)
            {
                Debug.Log("WalkEnd Get addedObtainedItemId:" + data["result"]["addedObtainedItemId"].ToString());
                // Same parse-and-append rule as the drop list: unparsable IDs are dropped and
                // nothing here clears the list first.
                foreach (JSONNode value in data["result"]["addedObtainedItemId"].AsArray)
                {
                    if (Int32.TryParse(value, out key))
                    {
                        WalkDataManager.Instance.AddedObtainedItemIDList.Add(key);//add id
                    }
                }
            }
            WalkDataManager.Instance.SetLevelExpUp(TryReadSingleDataInteger(data["result"]["rankExpUp"], "rankExpUp"));
            // Unlike the drop and item lists, the rank-up list is cleared before filling, so it
            // holds only this response's values.
            WalkDataManager.Instance.PlayerRankUpList.Clear();
            if (this.CheckJsonDataNullOrEmpty(data["result"]["rankUp"]) == 0)
            {
                Debug.Log("WalkEnd Get RankUp:" + data["result"]["rankUp"].ToString());
                foreach (JSONNode value2 in data["result"]["rankUp"].AsArray)
                {
                    if (Int32.TryParse(value2, out key))
                    {
                        WalkDataManager.Instance.PlayerRankUpList.Add(key);//add id
                    }
                }
            }
            WalkDataManager.Instance.SetMoney1Up(TryReadSingleDataInteger(data["result"]["money1Up"], "money1Up"));
            if (this.CheckJsonDataNullOrEmpty(data["result"]["cardUp"]) == 0)
            {
                V2Data.CardData cardData;
                // Each cardUp entry is matched to a member card by myCardId; entries with no
                // matching card are skipped without logging.
                foreach (JSONNode value3 in data["result"]["cardUp"].AsArray)
                {
                    cardData = V2Data.MemberDataManager.Instance.GetCard( TryReadSingleDataInteger(value3["myCardId"], "myCardId"));
                    if (cardData != null)
                    {
                        // Runtime data is refreshed before any gain is written, so the setters and
                        // list appends below apply on top of that refreshed state.
                        cardData.RefreshRuntimeData();
                        cardData.SetExpUp(TryReadSingleDataInteger(value3["cardLevelExpUp"], "cardLevelExpUp"));
                        if (this.CheckJsonDataNullOrEmpty(value3["cardLevelUp"]) == 0)
                        {
                            Debug.Log("EtudeAct Get cardLevelUp:" + value3["cardLevelUp"].ToString());
                            // cardLevelUp values are appended after parsing and non-integer
                            // entries are ignored; the same rule applies to cardOffrecoUp below.
                            foreach (JSONNode value4 in value3["cardLevelUp"].AsArray)
                            {
                                if (Int32.TryParse(value4, out key))
                                {
                                    cardData.LevelUpList.Add(key);//add id
                                }
                            }
                        }
                        cardData.SetIntimacyUp(TryReadSingleDataInteger(value3["intimacyUp"], "intimacyUp"));
                        if (this.CheckJsonDataNullOrEmpty(value3["cardOffrecoUp"]) == 0)
                        {
                            Debug.Log("EtudeAct Get cardOffrecoUp:" + value3["cardOffrecoUp"].ToString());
                            foreach (JSONNode value5 in value3["cardOffrecoUp"].AsArray)
                            {
                                if (Int32.TryParse(value5, out key))
                                {
                                    cardData.OffrecoUpList.Add(key);//add id
                                }
                            }
                        }
                    }
                }
            }

        }
    }
}
