/*
 * Calls friendSearchAPI and loads the returned friends through ParseFriendListData, which
 * refreshes the friend manager before adding them; the return code is ignored.
 */
using UnityEngine;
using LitJson;

using Data;
using fentaNor;

namespace Network
{
	public class FriendSearchAPI : FriendBaseAPI
	{
		public FriendSearchAPI (MonoBehaviour master) : base (master)
		{
			Header = APIHeader.UID;
			APIName = "friendSearchAPI";
		}

		public override void SetDebugMessage ()
		{
			DebugMessage = "Get friendSearchAPI Test\n";
		}

		public override void APICallback (SimpleJSON.JSONNode data)
		{
			ParseFriendListData (data);
		}
	}
}
