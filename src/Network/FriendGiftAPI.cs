/*
 * Calls friendGiftAPI; when the response has a non-empty "player" node, it runs the G1 and Friend1
 * player updates from it. Nothing else in the response is read.
 */
using UnityEngine;
using LitJson;

using Data;
using fentaNor;

namespace Network
{
	public class FriendGiftAPI : FriendBaseAPI
	{
		public FriendGiftAPI (MonoBehaviour master) : base (master)
		{
			Header = APIHeader.UID;
			APIName = "friendGiftAPI";
		}

		public override void SetDebugMessage ()
		{
			DebugMessage = "Get FriendGiftAPI Test\n";
		}

		public override void APICallback (SimpleJSON.JSONNode data)
		{


			if (!string.IsNullOrEmpty (data ["player"].ToString ())) {
				UpdatePlayerData_G1 (data ["player"]);
				UpdatePlayerData_Friend1 (data ["player"]);
			}
		}
	}
}
