/*
 * Refreshes only the parts of player data that PlayerDataManager.KeyList names. When the response
 * has a "player" node, the now-time part is updated first. Each KeyList entry is then matched
 * against known section names and dispatched to its UpdatePlayerData_* method. Unknown names are
 * ignored, a repeated name runs its update again, and without a player node nothing is updated.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using Data;
using fentaNor;

namespace Network
{
	public class PlayerAPI : BaseAPI
	{

		private static Dictionary<string, int> exceptSetKeys;
		public PlayerAPI (MonoBehaviour master) : base (master)
		{
			Header = APIHeader.UID;
			APIName = "playerAPI";
		}

		public override void SetDebugMessage ()
		{
			DebugMessage = "Get PlayerAPI Test\n";
		}


		public override void APICallback (SimpleJSON.JSONNode data)
		{
			if (CheckJsonDataNullOrEmpty (data ["player"]) == 0) {
				// Receives the whole response, not just the player node.
				BaseAPIUpdatePlayerInformationNowTimePart (data);

			}
			// The same check as above decides the early return, so the time update and the section
			// updates happen together or not at all.
			if (CheckJsonDataNullOrEmpty (data ["player"]) != 0) {
				return;
			}
			PlayerDataManager PDM = TotalDataManager.Instance.playerdatamanager;



			// KeyList order sets the update order; for example, a list of "prm", "item" runs
			// UpdatePlayerData_PRM, then UpdatePlayerData_Item with mode 1.
			for (int i = 0; i < PDM.KeyList.Count; ++i) {
				// Names handled here include present_1 to present_3 and mission_1 and mission_2
				// but no g3; other names fall through to default and are skipped.
				switch (PDM.KeyList [i]) {
				case "background":
					UpdatePlayerData_BG (data ["player"]);
					break;
				case "item":
					UpdatePlayerData_Item (data ["player"], 1);
					break;
				case "hBanner":
					UpdatePlayerData_HomeBanner (data ["player"]);
					break;
				case "notice":
					UpdatePlayerData_Notice (data ["player"]);
					break;
				case "present_1":
					UpdatePlayerData_Present1 (data ["player"]);
					break;
				case "present_2":
					UpdatePlayerData_Present2 (data ["player"]);
					break;    
				case "present_3":
					UpdatePlayerData_Present3 (data ["player"]);
					break;       
				case "friend_1":
					UpdatePlayerData_Friend1 (data ["player"]);
					break;         
				case "spot":
					UpdatePlayerData_SpotTalk (data ["player"]);
					break;
				case "bgm":
					UpdatePlayerData_BGM (data ["player"]);
					break;
				case "title":
					UpdatePlayerData_Title (data ["player"]);
					break;
				case "card":
					UpdatePlayerData_Card (data ["player"]);
					break;
				case "mission_1":
					UpdatePlayerData_Mission1 (data ["player"]);
					break;   
				case "mission_2":
					UpdatePlayerData_Mission2 (data ["player"]);
					break;
				case "prm":
					UpdatePlayerData_PRM (data ["player"]);
					break;
				case "data":
					UpdatePlayerData_Data (data ["player"]);
					break;
				case "g1":
					UpdatePlayerData_G1 (data ["player"]);
					break;    
				case "g2":
					UpdatePlayerData_G2 (data ["player"]);
					break;
				case "event":
					UpdatePlayerData_Event (data ["player"]);
					break;    
				case "twi":
					UpdatePlayerData_Twiine (data ["player"]);
					break;
				default:
					break;
				}
			}
		}
	}
}
