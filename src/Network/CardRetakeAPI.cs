/*
 * Handles the cardRetakeAPI reply. Player params are updated only when the player key exists and
 * is non-null. The whole reply then goes to lordetecCardtest and to both party parsers under the
 * "party" key.
 */
using LitJson;
using UnityEngine;


using fentaNor;


using V2Data;




namespace Network
{
	public class CardRetakeAPI:CardBasicAPI
	{
		public CardRetakeAPI (MonoBehaviour master) : base (master)
		{
			Header = APIHeader.UID;
			APIName = "cardRetakeAPI";
		}//public CardCVLessonAPI(MonoBehaviour master):base(master){


		//ここにデバッグメッセージを記載する
		public override void SetDebugMessage ()
		{
			DebugMessage += "Check Card Retake API ; \n";
			DebugMessage += "CardList......id/cardid: \n";
			foreach(CardData t4 in fentaNor.SingletonMonoBehaviour<MemberDataManager> .Instance.Cards.Values) { //for cards 
				DebugMessage  += "("+t4.GetUID()+","+t4.GetCardID()+"),CVCount="+t4.GetCVLessonCount();

			}//for cards


			DebugMessage += " \n";
		}//	public override void SetDebugMessage()



		public override void APICallback (LitJson.JsonData data)
		{
			// The dictionary Contains check comes first, so a reply with no player key skips the
			// update without indexing a missing key.
			if(((System.Collections.IDictionary)data).Contains("player") && data["player"]!=null ){
				UpdatePlayerData_PRM (data ["player"]);
			}

			lordetecCardtest (data, true);
			CardBasicAPICatchPartyDataCommon ( "party",data,1);
			CardBasicAPICatchPartyDataTypeA ( "party",data);

		}//public override void APICallback(SimpleJSON.JSONNode data)
	}//public class CardCVLessonAPI :BaseAPI
}//namespace
