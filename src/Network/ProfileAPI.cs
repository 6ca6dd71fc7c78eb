/*
 * Handles the profile response. It marks the last scenario start as succeeded on every callback,
 * and when a "player" node is present it updates the player's data section and logs the first
 * name.
 */
using UnityEngine;
using LitJson;

using Data;
using fentaNor;

namespace Network
{
	public class ProfileAPI : ScenarioBaseAPI
	{

		public ProfileAPI (MonoBehaviour master) : base (master)
		{
			Header = APIHeader.UID;
			APIName = "profileAPI";
		}

		public override void SetDebugMessage ()
		{
			DebugMessage = "Get ProfileAPI Test\n";
		}
			

		public override void APICallback (SimpleJSON.JSONNode data)
		{

			SingletonMonoBehaviour<ScenarioDataManager>.Instance.SetFlagLastScenarioStartAPISucceed(1);


			if (CheckJsonDataNullOrEmpty (data ["player"]) == 0) {
				UpdatePlayerData_Data (data ["player"]);
				Debug.Log("XXXXXXXXX  FirstName:" + TotalDataManager.Instance.playerdatamanager.GetFirstName());
			}
		}

	
	}
}
