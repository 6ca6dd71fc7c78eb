/*
 * Defines the UID-headed g3PairAPI request; its callback only refreshes the player's g3 fields
 * when a player node is present, and SetDebugMessage leaves DebugMessage unchanged.
 */
using UnityEngine;
using fentaNor;
using Data;
using SimpleJSON;

namespace Network
{
    public class WalkPairAPI : BaseAPI
    {
        public WalkPairAPI(MonoBehaviour master) : base(master)
        {
            this.Header = APIHeader.UID;
            this.APIName = "g3PairAPI";
        }
        public override void SetDebugMessage()
        {
        }

        public override void APICallback(JSONNode data)
        {
            //player
            if (this.CheckJsonDataNullOrEmpty(data["player"]) == 0)
            {
                this.UpdatePlayerData_G3(data["player"]);
            }
        }
    }
}
