/*
 * Handles the spotTalkStartAPI response: when a player section is present, it updates the PRM
 * fields and then the spot-talk fields, and otherwise it stores nothing.
 */
using UnityEngine;
using SimpleJSON;

using fentaNor;
using Data;


namespace Network
{
    public class SpotTalkStartAPI : BaseAPI
    {
        public SpotTalkStartAPI(MonoBehaviour master) : base(master)
        {
            Header = APIHeader.UID;
            APIName = "spotTalkStartAPI";
        }

        override public void SetDebugMessage()
        {
            base.DebugMessage = "Get SpotTalkStartAPI Test\n";

        }

        override public void APICallback(SimpleJSON.JSONNode data)
        {
            if (CheckJsonDataNullOrEmpty(data["player"]) == 0)
            {
                UpdatePlayerData_PRM(data["player"]);
                UpdatePlayerData_SpotTalk(data["player"]);
            }
        }

    }
}
