/*
 * Handles the staminaRecoveryAPI response by updating the player's G1 values, G2 values and items
 * from the player section, in that order. Nothing is updated when the player section is missing.
 */
using UnityEngine;
using SimpleJSON;

using fentaNor;
using Data;

namespace Network
{
    public class StaminaRecoveryAPI : BaseAPI
    {
        public StaminaRecoveryAPI(MonoBehaviour master) : base(master)
        {
            Header = APIHeader.UID;
            APIName = "staminaRecoveryAPI";
        }

        override public void SetDebugMessage()
        {
            base.DebugMessage = "Get staminaRecoveryAPI infomation with UID :" + SingletonMonoBehaviour<TotalDataManager>.Instance.playerdatamanager.GetPlayerUID() + " \n";
        }

        override public void APICallback(SimpleJSON.JSONNode data)
        {
            if (CheckJsonDataNullOrEmpty(data["player"]) == 0)
            {
                UpdatePlayerData_G1(data["player"]);
                UpdatePlayerData_G2(data["player"]);
                // Passes 1 as the second argument, where the shop purchase response passes 0.
                UpdatePlayerData_Item(data["player"], 1);
            }
        }

    }
}
