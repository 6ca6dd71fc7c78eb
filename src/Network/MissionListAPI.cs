/*
 * Calls missionListAPI; APICallback is empty, so the response is never read and no local data
 * changes.
 */
using UnityEngine;
using LitJson;

using Data;
using fentaNor;

namespace Network
{
	public class MissionListAPI : MissionBaseAPI
	{
		public MissionListAPI (MonoBehaviour master) : base (master)
		{
			Header = APIHeader.UID;
			APIName = "missionListAPI";

		}

		public override void SetDebugMessage ()
		{
			DebugMessage = "Get MissionListAPI Test\n";
		}

		public override void APICallback (SimpleJSON.JSONNode data)
		{
		}
	}
}
