/*
 * After a mission reward is received, updates PRM, Mission2 and then Mission1 data from the
 * "player" node. It derives from BaseAPI, not MissionBaseAPI.
 */
using UnityEngine;
using LitJson;

using Data;
using fentaNor;

namespace Network
{
	public class MissionReceiveAPI : BaseAPI
	{
		public MissionReceiveAPI (MonoBehaviour master) : base (master)
		{
			Header = APIHeader.UID;
			APIName = "missionReceiveAPI";

		}

		public override void SetDebugMessage ()
		{
			DebugMessage = "Get MissionReceiveAPI Test\n";
		}

		public override void APICallback (SimpleJSON.JSONNode data)
		{
			if (CheckJsonDataNullOrEmpty (data ["player"]) == 0) {
				UpdatePlayerData_PRM(data ["player"]);
				UpdatePlayerData_Mission2(data ["player"]);
				UpdatePlayerData_Mission1(data ["player"]);
			}
		}
	}
}
