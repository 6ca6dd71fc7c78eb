/*
 * Saves the issued transfer ID and friend ID to PlayerPrefs under Title_transferId and
 * Home_frendId. Each is written only when present, so an absent one keeps the previously saved
 * value.
 */
using UnityEngine;
using LitJson;

using Data;
using fentaNor;

namespace Network
{
	public class IssuedAPI : BaseAPI
	{
		public IssuedAPI (MonoBehaviour master) : base (master)
		{
			Header = APIHeader.UID;
			APIName = "issuedAPI";
		}

		public override void SetDebugMessage ()
		{
			DebugMessage = "Get IssuedAPI Test\n";
		
		}

		public override void APICallback (SimpleJSON.JSONNode data)
		{

			if (CheckJsonDataNullOrEmpty (data ["issued"] ["transferId"]) == 0) {
				PlayerPrefs.SetString ("Title_transferId", (string)data ["issued"] ["transferId"]);
			}


			if (CheckJsonDataNullOrEmpty (data ["issued"] ["friendId"]) == 0) {
				PlayerPrefs.SetString ("Home_frendId", (string)data ["issued"] ["friendId"]);
			}
		}


	}
}
