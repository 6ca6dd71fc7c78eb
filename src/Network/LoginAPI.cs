/*
 * Logs in and stores the returned uid, last login time and server number (sno) in the player data
 * manager.
 */
using UnityEngine;
using LitJson;
using Data;
using fentaNor;

namespace Network
{
	public class LoginAPI : BaseAPI
	{
		public LoginAPI (MonoBehaviour master) : base (master)
		{
			// Unlike the other calls shown, this one sends the DID header; its response provides
			// the uid.
			Header = APIHeader.DID;
			APIName = "loginAPI";
		}

		public override void SetDebugMessage ()
		{
		}

		public override void APICallback (SimpleJSON.JSONNode data)
		{
			TotalDataManager.Instance.playerdatamanager.SetPlayerUID (TryReadSingleDataString (data ["uid"], "uid"));
			TotalDataManager.Instance.playerdatamanager.SetLastLoginTime (TryReadSingleDataString (data ["lastLoginTime"], "lastLoginTime"));
			TotalDataManager.Instance.playerdatamanager.SetServerNumber (TryReadSingleDataInteger (data ["sno"], "sno"));
			Debug.Log ("<color=\"yellow\">Server: " + TotalDataManager.Instance.playerdatamanager.GetServerNumber () + "!</color>");
		}
	}
}
