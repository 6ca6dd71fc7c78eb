/*
 * Calls missionGetAPI; APICallback is empty, so the response is never read and no local data
 * changes.
 */
using UnityEngine;
using LitJson;

using Data;
using fentaNor;

namespace Network
{
	public class MissionGetAPI : MissionBaseAPI
	{
		public MissionGetAPI (MonoBehaviour master) : base (master)
		{
			Header = APIHeader.UID;
			APIName = "missionGetAPI";

		}

		public override void SetDebugMessage ()
		{
			DebugMessage = "Get MissionGetAPI Test\n";
		}

		public override void APICallback (SimpleJSON.JSONNode data)
		{
		}
	}
}
