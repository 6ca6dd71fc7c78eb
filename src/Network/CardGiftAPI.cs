/*
 * Handles the cardGiftAPI reply. It resets the gift result, stores offreco increases from the gift
 * node and item data from the player node when each is non-null, then passes the whole reply to
 * lordetecCardtest. The debug message lists each card's UID, card ID and CV lesson count.
 */
using LitJson;
using UnityEngine;


using fentaNor;


using V2Data;




namespace Network
{
	public class CardGiftAPI :CardBasicAPI
	{
		public CardGiftAPI (MonoBehaviour master) : base (master)
		{
			Header = APIHeader.UID;
			APIName = "cardGiftAPI";
		}//public CardCVLessonAPI(MonoBehaviour master):base(master){


		//ここにデバッグメッセージを記載する
		public override void SetDebugMessage ()
		{
			DebugMessage += "Check cardGiftAPI  ; \n";


			DebugMessage += "CardList......id/cardid: \n";
			foreach(CardData t4 in fentaNor.SingletonMonoBehaviour<MemberDataManager> .Instance.Cards.Values) { //for cards 
				DebugMessage  += "("+t4.GetUID()+","+t4.GetCardID()+"),CVCount="+t4.GetCVLessonCount();

			}//for cards


			DebugMessage += " \n";
		}//	public override void SetDebugMessage()



		public override void APICallback (LitJson.JsonData data)
		{
			fentaNor.SingletonMonoBehaviour<MemberDataManager>.Instance.RefreshCardGiftResult();
			if(data["gift"]!=null ){
				UpdateMemberData_OffrecoUp (data ["gift"]);
			}
			if(data["player"]!=null ){
				UpdatePlayerData_Item (data ["player"], 1);
			}

			lordetecCardtest (data, true);

		}//public override void APICallback(SimpleJSON.JSONNode data)
	}//public class CardGiftAPI :BaseAPI
}//namespace
