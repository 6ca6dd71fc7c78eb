/*
 * Handles the backgroundListAPI reply. When the player node is present, it updates the player's
 * now-time and then the background player data; otherwise nothing changes.
 */
using UnityEngine;


using LitJson;



namespace Network {
	public class BackgroundListAPI : BaseAPI {
			
		public BackgroundListAPI (MonoBehaviour master) : base(master) {
			Header = APIHeader.UID;
			APIName = "backgroundListAPI"; 
		}
		//デバッグメッセージを記入	
		//ここにデバッグメッセージを記載する
		public override void SetDebugMessage()
		{
			DebugMessage = "Get BackgroundListAPI Test\n";
		}

		public override void APICallback(SimpleJSON.JSONNode data)
			{
			if (CheckJsonDataNullOrEmpty (data ["player"]) == 0) {
				BaseAPIUpdatePlayerInformationNowTimePart(data);
				UpdatePlayerData_BG(data ["player"]);
			} //プレイヤーが取れている時

		}
	}//public class BackgroundListAPI : BaseAPI

}
