/*
 * Defines the UID-headed g3ListAPI request that rebuilds the walk stage table. The callback
 * refreshes WalkDataManager's totals and adds one WalkStage per response entry to both the Stages
 * dictionary and SortedStageIDList, then sorts that list. SetDebugMessage reads the same manager
 * to print the player's g3 fields and each stage's obtained items.
 */
using UnityEngine;
using fentaNor;
using Data;
using SimpleJSON;

namespace Network
{
    public class WalkListAPI : BaseAPI
    {
        public WalkListAPI(MonoBehaviour master) : base(master)
        {
            this.Header = APIHeader.UID;
            this.APIName = "g3ListAPI";
        }

        public override void SetDebugMessage()
        {
            this.DebugMessage = "Get WalkListAPI infomation/ Also renew PlayerData with UID :" + TotalDataManager.Instance.playerdatamanager.GetPlayerUID() + " \n";
            this.DebugMessage = this.DebugMessage + "), g3PlayingFlag:(" + TotalDataManager.Instance.playerdatamanager.GetG3PlayingFlag();
            this.DebugMessage = this.DebugMessage + "), g3StartTime:(" + TotalDataManager.Instance.playerdatamanager.GetG3StartTime();
            this.DebugMessage = this.DebugMessage + "), g3ScheduledEndTime:(" + TotalDataManager.Instance.playerdatamanager.GetG3ScheduledEndTime();
            this.DebugMessage = this.DebugMessage + "), g3MyCardId_1:(" + TotalDataManager.Instance.playerdatamanager.GetG3MyCardId_1();
            this.DebugMessage = this.DebugMessage + "), g3MyCardId_2:(" + TotalDataManager.Instance.playerdatamanager.GetG3MyCardId_2();
            this.DebugMessage = this.DebugMessage + "), g3StageId:(" + TotalDataManager.Instance.playerdatamanager.GetG3StageID();
            this.DebugMessage = this.DebugMessage + "), g3ResultDropNo:(" + TotalDataManager.Instance.playerdatamanager.GetG3ResultDropNo();
            this.DebugMessage = this.DebugMessage + "), g3ClearPairIds:(" + TotalDataManager.Instance.playerdatamanager.GetG3ClearPairIDs();

            this.DebugMessage = this.DebugMessage + "\n";
            this.DebugMessage = this.DebugMessage + "Test Stage Part:";
            this.DebugMessage = this.DebugMessage + "\n";
            // Iterates Stages.Values, so the printed order is the dictionary's, not that of
            // SortedStageIDList.
            foreach (WalkStage value in WalkDataManager.Instance.Stages.Values)
            {
                this.DebugMessage += "StageID[" + value.GetStageID() + "]:";
                this.DebugMessage = this.DebugMessage + ",obtained:(" + value.GetObtainedItemIDs() + ")";
                this.DebugMessage = this.DebugMessage + "\n";
            }
        }

        public override void APICallback(JSONNode data)
        {
            // Totals are refreshed before any stage is read, so the duplicate check below sees the
            // state that refresh leaves.
            WalkDataManager.Instance.RefreshTotal();
            //list
            if (!string.IsNullOrEmpty(data["list"].ToString()))
            {
                
                int key;
                WalkStage value;
                //if jsonarray
                foreach (JSONNode value2 in data["list"].AsArray)
                {
                    // A stage whose id is already in Stages is logged and skipped, so the first
                    // entry for an id wins and later duplicates are neither added nor updated.
                    key = TryReadSingleDataInteger(value2["stageId"], "stageId");

                    if (WalkDataManager.Instance.Stages.TryGetValue(key, out value))
                    {
                        Debug.Log("<color=Red>WalkListAPI Error: stage with id[" + (string)value2["stageId"] + "(parse as [" + key + "] ) + ], ignore it </color>");
                        continue;
                    }
                    // The dictionary and the ID list are kept in step: every stage added here gets
                    // its id appended, and the list is sorted once after the loop.
                    WalkDataManager.Instance.Stages.Add(key, new WalkStage(key));
                    WalkDataManager.Instance.SortedStageIDList.Add(key);
                    value = WalkDataManager.Instance.Stages[key];
                    value.SetStageStatus(TryReadSingleDataInteger(value2["stageStatus"], "stageStatus"));
                    // A stage with status 0 stays registered in both collections but skips reading
                    // obtainedItemIdGroup, so its obtained items keep whatever new WalkStage(key)
                    // set.
                    if (value.GetStageStatus() == 0)
                    {
                        Debug.Log("<color=green>WalkListAPI Warning: stage[" + key + "]: StageStatus=0 </color>");
                        continue;
                    }
                    value.SetObtainedItemIDs(TryReadSingleDataString(value2["obtainedItemIdGroup"], "obtainedItemIdGroup"));
                }
                WalkDataManager.Instance.SortStageIDList();

            }
            
            
            
        }

    }
}
