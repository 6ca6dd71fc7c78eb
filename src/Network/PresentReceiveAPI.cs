/*
 * After presents are received, stores cardCountIsOver on every callback. When a "player" node is
 * present, it also updates G1, Present2, Present1 and PRM data.
 */
using UnityEngine;
using LitJson;

using Data;
using fentaNor;

namespace Network
{
	public class PresentReceiveAPI : BaseAPI
	{
		public PresentReceiveAPI (MonoBehaviour master) : base (master)
		{
			Header = APIHeader.UID;
			APIName = "presentReceiveAPI";
		}

		public override void SetDebugMessage ()
		{
			DebugMessage = "Get PresentReceiveAPI Test\n";
		}

		public override void APICallback (SimpleJSON.JSONNode data)
		{
            TotalDataManager.Instance.playerdatamanager.SetCardCountIsOver (TryReadSingleDataInteger (data ["cardCountIsOver"], "cardCountIsOver"));	

            if (CheckJsonDataNullOrEmpty (data ["player"]) == 0) {
            	UpdatePlayerData_G1 (data ["player"]);
				UpdatePlayerData_Present2 (data ["player"]);
				UpdatePlayerData_Present1 (data ["player"]);
				UpdatePlayerData_PRM(data["player"]);
			}
		}



	

	}
}
