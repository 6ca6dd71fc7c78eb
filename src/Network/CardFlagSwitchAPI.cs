using LitJson;
using UnityEngine;


using fentaNor;


using V2Data;




namespace Network
{
	/// <summary>
	/// Reply handler for switching a card flag; only the card data in the reply is read.
	/// </summary>
	public class CardFlagSwitchAPI :CardBasicAPI
	{
		public CardFlagSwitchAPI (MonoBehaviour master) : base (master)
		{
			Header = APIHeader.UID;
			APIName = "cardFlagSwitchAPI";
		}//public CardCVLessonAPI(MonoBehaviour master):base(master){


		//ここにデバッグメッセージを記載する
		public override void SetDebugMessage ()
		{
			DebugMessage += "Check cardFlagSwitchAPI ; \n";


			DebugMessage += "CardList......id/cardid: \n";
			foreach(CardData t4 in fentaNor.SingletonMonoBehaviour<MemberDataManager> .Instance.Cards.Values) { //for cards 
				DebugMessage  += "("+t4.GetUID()+","+t4.GetCardID()+"),CVCount="+t4.GetCVLessonCount();

			}//for cards


			DebugMessage += " \n";
		}//	public override void SetDebugMessage()



		public override void APICallback (LitJson.JsonData data)
		{
			lordetecCardtest (data, true);

		}//public override void APICallback(SimpleJSON.JSONNode data)
	}//public class CardFlagSwitchAPI :BaseAPI
}//namespace
