using LitJson;
using UnityEngine;


using fentaNor;


using V2Data;




namespace Network
{
	/// <summary>
	/// Reply handler for the card CV lesson; the debug text lists each card with its CV lesson
	/// count.
	/// </summary>
	public class CardCVLessonAPI :CardBasicAPI
	{
		public CardCVLessonAPI (MonoBehaviour master) : base (master)
		{
			Header = APIHeader.UID;
			APIName = "cardCvLessonAPI";
		}//public CardCVLessonAPI(MonoBehaviour master):base(master){


		//ここにデバッグメッセージを記載する
		public override void SetDebugMessage ()
		{
			// Appends with +=, so text from an earlier call is kept unless DebugMessage is reset
			// elsewhere.
			DebugMessage += "Check Card CV Lesson API ; \n";


			DebugMessage += "CardList......id/cardid: \n";
			foreach(CardData t4 in fentaNor.SingletonMonoBehaviour<MemberDataManager> .Instance.Cards.Values) { //for cards 
				DebugMessage  += "("+t4.GetUID()+","+t4.GetCardID()+"),CVCount="+t4.GetCVLessonCount();

			}//for cards


			DebugMessage += " \n";
		}//	public override void SetDebugMessage()



		public override void APICallback (LitJson.JsonData data)
		{
			// Items are updated only when the reply holds "player"; the card data is read either
			// way.
			if(data["player"]!=null ){
				UpdatePlayerData_Item (data ["player"], 1);
			}

			lordetecCardtest (data, true);

		}//public override void APICallback(SimpleJSON.JSONNode data)
	}//public class CardCVLessonAPI :BaseAPI
}//namespace
