/*
 * After an item is used, updates item data (mode 1) from the "player" node. The G1 and G2 groups
 * are updated only when the response includes g1 or g2 under player.
 */
using UnityEngine;
using LitJson;

using Data;
using fentaNor;

namespace Network
{
	public class ItemUseAPI : BaseAPI
	{

		public ItemUseAPI (MonoBehaviour master) : base (master)
		{
			Header = APIHeader.UID;
			APIName = "itemUseAPI";
		}

		public override void SetDebugMessage ()
		{
			DebugMessage = "Get ItemUseAPI infomation/ Also renew PlayerData with UID :" + TotalDataManager.Instance.playerdatamanager.GetPlayerUID () + " \n";

		}

		public override void APICallback (SimpleJSON.JSONNode data)
		{
			if (CheckJsonDataNullOrEmpty (data ["player"]) == 0) {
				UpdatePlayerData_Item (data ["player"], 1);

				if (data ["player"] ["g1"] != null) {
					UpdatePlayerData_G1 (data ["player"]);
				}
				if (data ["player"] ["g2"] != null) {
					UpdatePlayerData_G2 (data ["player"]);
				}
			}
		}
	}
}
