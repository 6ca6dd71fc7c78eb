using LitJson;
using UnityEngine;



namespace Network
{
	/// <summary>
	/// Reply handler for adding card possession; it only updates player data.
	/// </summary>
	public class CardPossessionAddAPI : CardBasicAPI
	{
		public CardPossessionAddAPI (MonoBehaviour master) : base (master)
		{
			Header = APIHeader.UID;
			APIName = "cardPossessionAddAPI";
		}//public CardLessonAPI(MonoBehaviour master):base(master){

		//ここにデバッグメッセージを記載する
		public override void SetDebugMessage ()
		{
			DebugMessage += "Check Card possession add API ; \n";

			DebugMessage += " \n";
		}//	public override void SetDebugMessage()

		public override void APICallback (SimpleJSON.JSONNode data)
		{
			// Only a "player" node that is present and not empty is read; otherwise the reply is
			// ignored.
			if (CheckJsonDataNullOrEmpty (data ["player"]) == 0) { //無かったら無視するようにした。//方針・サーバーから帰ってきてるかどうかで分岐する。
				UpdatePlayerData_PRM (data ["player"]);
				UpdatePlayerData_Card(data ["player"]);
			}

		}//public override void APICallback(SimpleJSON.JSONNode data)
	}//public class CardLessonAPI :BaseAPI
}
