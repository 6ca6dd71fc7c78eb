using System;
using LitJson;
using UnityEngine;


using System.Collections;
using System.Collections.Generic;

using fentaNor;


using V2Data;



namespace Network
{
	/// <summary>
	/// Reply handler for the card list: cards, parties, player card data and the event ID.
	/// </summary>
	public class CardListAPI :CardBasicAPI
	{
		public CardListAPI (MonoBehaviour master) : base (master)
		{
			Header = APIHeader.UID;
			APIName = "cardListAPI";
		}//public CardListAPI(MonoBehaviour master):base(master){


		//ここにデバッグメッセージを記載する
		public override void SetDebugMessage ()
		{
			DebugMessage += "Check Card List API ; \n";
			foreach(PartyData tempParty in fentaNor.SingletonMonoBehaviour<MemberDataManager> .Instance.Parties.Values) { //for parties
				DebugMessage += "Party_no[" + tempParty.GetNo () + "]name[" + tempParty.GetName () + "].id/type : " + tempParty.GetUID () + ", " + tempParty.GetTypeCode () + "<";
				// Every party is printed with exactly five card slots, from 0 to 4.
				for (int i = 0; i < 5; i++) { //for card in party
					DebugMessage += tempParty.GetCardID (i) + ",";
				}//for card in party
				DebugMessage += "> \n";
			}//for party in Parties .Values)

			DebugMessage += "CardList......id/cardid: \n";
			foreach(CardData t4 in fentaNor.SingletonMonoBehaviour<MemberDataManager>.Instance.Cards.Values) {//for cards 
				DebugMessage  += "("+t4.GetUID()+","+t4.GetCardID()+")";
			}//for cards


			DebugMessage += " \n";
		}//	public override void SetDebugMessage()


		  public override void APICallback (LitJson.JsonData data)
		  {
			lordetecCardtest (data, true);
			CardBasicAPICatchPartyDataCommon ( "party",data,1);
			CardBasicAPICatchPartyDataTypeA ( "party",data);
			// Runs after the cards and parties have been stored from this reply.
			fentaNor.SingletonMonoBehaviour<MemberDataManager>.Instance.UpdateCardList (null);
			if(LitJsonData_ContainsKey(data, "player")==true){
				UpdatePlayerData_Card (data ["player"]);
			}
			// The event ID falls back to 0 both when the key is missing and when its value is
			// null; otherwise it is read through TryReadSingleDataInteger.
			if (LitJsonData_ContainsKey ( data,"eventId")  == true) { //eventId が入っていたときは
				if(data ["eventId"] != null){ //しかも null ではないとき
					Debug.Log ("LitJsonでキーを持ってます");
					Debug.Log ("data[eventId]:" + data ["eventId"].ToString() );
					fentaNor.SingletonMonoBehaviour<MemberDataManager>.Instance .SetEventID ( TryReadSingleDataInteger(data ["eventId"] .ToString() ,"eventId"));

				}else{ //null の時は
					fentaNor.SingletonMonoBehaviour<MemberDataManager>.Instance .SetEventID ( 0);
					Debug.Log ("LitJsonで EventId が null です！");
				}//if(data ["eventId"] == null){
			} else {
				fentaNor.SingletonMonoBehaviour<MemberDataManager>.Instance .SetEventID (0);
				Debug.Log ("LitJsonでキーを持っていない！");
			}//if (data.ContainsKey("PropertyDec"))

		}//public override void APICallback(SimpleJSON.JSONNode data)



		//カードAPI
		public void APICallbackSasa(SimpleJSON.JSONNode data){
		}//public override void APICallback(SimpleJSON.JSONNode data)

		//Dictionaryにキーを持っているかチェックする。　(新規メンバーフラグ対応(一時的措置)中古い活動記録を消してすっきりしたら消しても可。
		private bool LitJsonData_ContainsKey(LitJson.JsonData data,string key){
			// Returns false for null data, for data that is not a JSON object, and when the key is
			// missing; a key whose value is null still returns true.
			bool retBool = false;
			if (data == null) {
				return retBool;
			}
			if (data.IsObject == false) {
				return retBool;
			}
			System.Collections.IDictionary tempDictionary = data as System.Collections.IDictionary;
			if (tempDictionary == null) { //キャスト失敗はありえないはず・・
				return retBool;
			}
			if (tempDictionary.Contains (key) == true) {
				retBool = true;
			}
			return retBool;
		}//private bool LitJsonData_ContainsKey(LitJson.JsonData data,string key)

	}//public class CardListAPI :BaseAPI{}
}//namespace
