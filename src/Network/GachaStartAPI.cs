/*
 * Handles a gacha draw. Results are parsed first, then gacha counts are merged without a refresh,
 * and PRM and item data (mode 1) are updated when a "player" node is present.
 */
using UnityEngine;
using LitJson;

using Data;
using fentaNor;

namespace Network
{
	public class GachaStartAPI : GachaBaseAPI
	{
		public GachaStartAPI (MonoBehaviour master) : base (master)
		{
			Header = APIHeader.UID;
			APIName = "gachaStartAPI";
		}

		public override void SetDebugMessage ()
		{
			DebugMessage = "Get gachaStartAPI Test\n";
		}

		public override void APICallback (SimpleJSON.JSONNode data)
		{
			ParseGachaResultData (data);
			ParseTotalGachaData (data);


			if (CheckJsonDataNullOrEmpty (data["player"]) == 0) {
				UpdatePlayerData_PRM (data ["player"]);
				UpdatePlayerData_Item (data ["player"], 1);
			}
		}
	}
}
