/*
 * Defines the UID-headed twiLikeAPI request; its callback refreshes the player's Twiine data only
 * when the response carries a player node and ignores everything else.
 */
using UnityEngine;
using fentaNor;
using Data;
using SimpleJSON;

namespace Network
{
    public class TwiLikeAPI : TwiineBaseAPI
    {
        public TwiLikeAPI(MonoBehaviour master) : base(master)
        {
            this.Header = APIHeader.UID;
            this.APIName = "twiLikeAPI";
        }

        public override void APICallback(JSONNode data)
        {
            //player
            if (this.CheckJsonDataNullOrEmpty(data["player"]) == 0)
            {
                this.UpdatePlayerData_Twiine(data["player"]);
            }
        }

    }
}
