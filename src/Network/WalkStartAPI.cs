/*
 * Defines the UID-headed g3StartAPI request that begins a walk: the callback zeroes the stored
 * previous obtained-item count, then refreshes the player's g3 session fields from the response's
 * player node. SetDebugMessage builds a log string from those same player fields.
 */
using UnityEngine;
using fentaNor;
using Data;
using SimpleJSON;

namespace Network
{
    public class WalkStartAPI : BaseAPI
    {
        public WalkStartAPI(MonoBehaviour master) : base(master)
        {
            this.Header = APIHeader.UID;
            this.APIName = "g3StartAPI";
        }

        public override void SetDebugMessage()
        {
            // Values are read at call time, so calling this before the callback shows the session
            // fields as they were before the start.
            this.DebugMessage = "Get WalkStartAPI infomation/ Also renew PlayerData with UID :" + TotalDataManager.Instance.playerdatamanager.GetPlayerUID() + " \n";
            this.DebugMessage = this.DebugMessage + "), g3PlayingFlag:(" + TotalDataManager.Instance.playerdatamanager.GetG3PlayingFlag();
            this.DebugMessage = this.DebugMessage + "), g3StartTime:(" + TotalDataManager.Instance.playerdatamanager.GetG3StartTime();
            this.DebugMessage = this.DebugMessage + "), g3ScheduledEndTime:(" + TotalDataManager.Instance.playerdatamanager.GetG3ScheduledEndTime();
            this.DebugMessage = this.DebugMessage + "), g3MyCardId_1:(" + TotalDataManager.Instance.playerdatamanager.GetG3MyCardId_1();
            this.DebugMessage = this.DebugMessage + "), g3MyCardId_2:(" + TotalDataManager.Instance.playerdatamanager.GetG3MyCardId_2();
            this.DebugMessage = this.DebugMessage + "), g3StageId:(" + TotalDataManager.Instance.playerdatamanager.GetG3StageID();
            this.DebugMessage = this.DebugMessage + "), g3ResultDropNo:(" + TotalDataManager.Instance.playerdatamanager.GetG3ResultDropNo();
            this.DebugMessage = this.DebugMessage + "), g3ClearPairIds:(" + TotalDataManager.Instance.playerdatamanager.GetG3ClearPairIDs();

            this.DebugMessage = this.DebugMessage + "\n";
        }

        public override void APICallback(JSONNode data)
        {
            // The counter is reset even when the response has no player node, so a start with an
            // empty player section still clears it; it is passed as the string "0".
            WalkDataManager.Instance.SetG3PreviousObtainedItemCount("0");
            //player
            if (this.CheckJsonDataNullOrEmpty(data["player"]) == 0)
            {
                this.UpdatePlayerData_G3(data["player"]);
            }
        }
    }
}
