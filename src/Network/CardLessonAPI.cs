/*
 * Handles the cardLessonAPI reply. The lesson result in MemberDataManager is reset first. Then the
 * lesson node's bonus flag, skill level-up flag and cardLevelUp list are read, followed by player
 * params and items, lordetecCardtest and two party passes. RefreshTotalLessonRelated runs after
 * all of them.
 */
using LitJson;
using UnityEngine;


using fentaNor;


using V2Data;




namespace Network
{
	public class CardLessonAPI :CardBasicAPI
	{
		public CardLessonAPI (MonoBehaviour master) : base (master)
		{
			Header = APIHeader.UID;
			APIName = "cardLessonAPI";
		}//public CardCVLessonAPI(MonoBehaviour master):base(master){


		//ここにデバッグメッセージを記載する
		public override void SetDebugMessage ()
		{
			DebugMessage += "Check Card Lesson API ; \n";
			DebugMessage += "CardList......id/cardid: \n";
			foreach(CardData t4 in fentaNor.SingletonMonoBehaviour<MemberDataManager> .Instance.Cards.Values) { //for cards 
				DebugMessage  += "("+t4.GetUID()+","+t4.GetCardID()+")";
			}//for cards
			DebugMessage += " \n";
		}//	public override void SetDebugMessage()


		public override void APICallback (LitJson.JsonData data)
		{
			fentaNor.SingletonMonoBehaviour<MemberDataManager>.Instance.RefreshLessonResult ();

			//bigBonusFlag/skillLevelUpFlag/cardLevelUp CL用の処理
			if (data ["lesson"] != null) {
				if(data["lesson"]["bigBonusFlag"]!=null ){
					int tempInt=0;
					// A flag that is present but doesn't parse as int is stored as a fixed
					// negative value, not the 0 default, so it stays distinct from a real 0.
					if(!int.TryParse( data ["lesson"]["bigBonusFlag"].ToString(), out tempInt)){
						tempInt=- 2126786;
					}
					fentaNor.SingletonMonoBehaviour<MemberDataManager>.Instance.SetBigBonusFlag (tempInt);
				}//if(data["lesson"]["bigBonusFlag"]!=null ){
				if(data["lesson"]["skillLevelUpFlag"]!=null ){
					int tempInt=0;
					if(!int.TryParse( data ["lesson"]["skillLevelUpFlag"].ToString(), out tempInt)){
						tempInt=- 2126786;
					}
					fentaNor.SingletonMonoBehaviour<MemberDataManager>.Instance.SetSkillLevelUpFlag (tempInt);
				}//if(data["lesson"]["skillLevelUpFlag"]!=null ){
				if(data["lesson"]["cardLevelUp"]!=null ){
					Debug.Log("EtudeAct Get cardLevelUp:"+data ["lesson"] ["cardLevelUp"].ToString() );
					int tempInt=0;
					// Each cardLevelUp entry that parses as int is appended to CardRankUpList and
					// the rest are dropped, so [3, "a", 5] adds 3 and 5.
					foreach (JsonData tempData in data ["lesson"] ["cardLevelUp"])
					{
						if (int.TryParse (tempData.ToString(), out tempInt))
						{
							fentaNor.SingletonMonoBehaviour<MemberDataManager>.Instance.CardRankUpList.Add (tempInt);
						}
					}
				}//if(data["lesson"]["cardLevelUp"]!=null ){
			}//if (data ["lesson"] != null) {



			//ここからプレイヤーとかそのほかの処理
			if(data["player"]!=null ){
				UpdatePlayerData_PRM (data ["player"]);
				UpdatePlayerData_Item (data ["player"], 1);
			}//if(data["player"]!=null ){

			lordetecCardtest (data, true);
			CardBasicAPICatchPartyDataCommon ( "party",data,1);
			CardBasicAPICatchPartyDataTypeA ( "party",data);

			fentaNor.SingletonMonoBehaviour<MemberDataManager>.Instance.RefreshTotalLessonRelated();
		}//public override void APICallback(SimpleJSON.JSONNode data)
	}//public class CardLessonAPI :BaseAPI
}//namespace
