/*
 * Handles the reply to g1ActAPI, one act in an etude stage. After the status check, the act result
 * in EtudeDataManager is reset. Each scalar in actResult (stamina, score, experience, money, card
 * experience, intimacy, params, fever, happy, lucky) is then read through
 * TryReadSingleDataInteger, while each array field appends parsed ints to its list. PuRe data,
 * player data and last-episode levels follow, and the party node is read last. The debug message
 * prints stage, fever, act and score values from the same manager.
 */
using UnityEngine;

using LitJson;

using fentaNor;

using Data;



namespace Network {
	public class EtudeActAPI : EtudeBaseAPI {

			

		public EtudeActAPI (MonoBehaviour master) : base(master) {
			Header = APIHeader.UID;
			APIName = "g1ActAPI"; 
		}

		//ここにデバッグメッセージを記載する
		public override void SetDebugMessage()
		{
			DebugMessage += "EtudeActAPI Current Stage:[" + SingletonMonoBehaviour<EtudeDataManager> .Instance.GetCurrentStageID () + "," + SingletonMonoBehaviour<EtudeDataManager> .Instance.GetProgramName () + "] with money1Up :" + SingletonMonoBehaviour<EtudeDataManager> .Instance.GetMoney1Up () + " \n";
			DebugMessage += "FeverValueUp/Flag:[" + SingletonMonoBehaviour<EtudeDataManager> .Instance.GetFeverValueUp () + "," + SingletonMonoBehaviour<EtudeDataManager> .Instance.GetFeverOccurred () + "] \n";
			DebugMessage += "CurrentAct/RemainAct:[" + SingletonMonoBehaviour<EtudeDataManager> .Instance.GetActCount ()+ "," + SingletonMonoBehaviour<EtudeDataManager> .Instance.GetRemainingActCount () + "] \n";
			DebugMessage += "NewScore:[" + SingletonMonoBehaviour<EtudeDataManager> .Instance.GetScore ()  + ",] \n";
			DebugMessage += "] \n";

			DebugMessage += "Now Time:[" + SingletonMonoBehaviour<TotalDataManager>.Instance.playerdatamanager.GetNowTime () + "] \n";
		}

		/// <summary>
		/// Status "20001" sets the no-stamina flag to 1 and returns; "0" clears it and goes on. Any
		/// other code returns without touching EtudeDataManager.
		/// </summary>
		public override void APICallback(SimpleJSON.JSONNode data)
		{
			//ここでError の検査を行います
			if (string.Compare((string)data ["status"], "20001") == 0) //スタミナの不足
			{
				SingletonMonoBehaviour<EtudeDataManager>.Instance.SetFlagNoStamina (1);
				Debug.Log ("<color=\"Red\"> EtudeAct API Warning: Stamina not Enough: Set Flag and Return  </color>");
				return;
			}
			else if (string.Compare((string)data ["status"], "0") == 0) //正常終了
			{
				SingletonMonoBehaviour<EtudeDataManager>.Instance.SetFlagNoStamina (0);
			}
			else
			{
				Debug.Log ("<color=\"Red\"> EtudeAct API Warning: Unknown Error Code: Return  </color>");
				return;
			}


			//親ActResultの下にあるものを拾う
			SingletonMonoBehaviour<EtudeDataManager>.Instance.RefreshActResult ();

			SingletonMonoBehaviour<EtudeDataManager>.Instance.SetStaminaDown(TryReadSingleDataInteger((string)data ["actResult"]["staminaDown"], "staminaDown"));
			SingletonMonoBehaviour<EtudeDataManager>.Instance.SetScoreUp (TryReadSingleDataInteger ((string)data ["actResult"] ["scoreUp"], "scoreUp"));

			SingletonMonoBehaviour<EtudeDataManager>.Instance.SetLevelExpUp (TryReadSingleDataInteger ((string)data ["actResult"] ["rankExpUp"], "rankExpUp"));
			int intTemp;
			// An array is read only when CheckJsonDataNullOrEmpty returns 0. Each element that
			// parses as int is appended, so ["2","b"] adds only 2 to PlayerRankUpList.
			if (CheckJsonDataNullOrEmpty (data ["actResult"] ["rankUp"]) == 0) { //存在しないかから配列を避ける

				Debug.Log ("EtudeAct Get RankUp:" + data ["actResult"] ["rankUp"].ToString ());
				foreach (SimpleJSON.JSONNode tempData in data ["actResult"] ["rankUp"].AsArray) {
					if (int.TryParse ((string)tempData, out intTemp)) {
						SingletonMonoBehaviour<EtudeDataManager>.Instance.PlayerRankUpList.Add (intTemp);
					} 
				}
			}


			SingletonMonoBehaviour<EtudeDataManager>.Instance.SetMoney1Up (TryReadSingleDataInteger ((string)data ["actResult"] ["money1Up"], "money1Up"));

			SingletonMonoBehaviour<EtudeDataManager>.Instance.SetCardLevelExpUp (TryReadSingleDataInteger ((string)data ["actResult"] ["cardLevelExpUp"], "cardLevelExpUp"));


			// cardLevelUp and offrecoUp follow the same rule, feeding CardRankUpList and
			// OffrecoUpList.
			if (CheckJsonDataNullOrEmpty (data ["actResult"] ["cardLevelUp"]) == 0) { //無し配列の場合は実行しない
				Debug.Log ("EtudeAct Get cardLevelUp:" + data ["actResult"] ["cardLevelUp"].ToString ());
				foreach (SimpleJSON.JSONNode tempData in data ["actResult"] ["cardLevelUp"].AsArray) {
					if (int.TryParse ((string)tempData, out intTemp)) {
						SingletonMonoBehaviour<EtudeDataManager>.Instance.CardRankUpList.Add (intTemp);
					} 
				}
			}
			SingletonMonoBehaviour<EtudeDataManager>.Instance.SetIntimacyUp (TryReadSingleDataInteger ((string)data ["actResult"] ["intimacyUp"], "intimacyUp"));
			if (CheckJsonDataNullOrEmpty (data ["actResult"] ["offrecoUp"]) == 0) { //無し配列の場合は実行しない
				Debug.Log ("EtudeAct Get offrecoUp:" + data ["actResult"] ["offrecoUp"].ToString ());
				foreach (SimpleJSON.JSONNode tempData in data ["actResult"] ["offrecoUp"].AsArray) {
					if (int.TryParse ((string)tempData, out intTemp)) {
						SingletonMonoBehaviour<EtudeDataManager>.Instance.OffrecoUpList.Add (intTemp);
					} 
				}
			}

			SingletonMonoBehaviour<EtudeDataManager>.Instance.SetParam1PlusUp (TryReadSingleDataInteger ((string)data ["actResult"] ["paramPlusUp_1"], "paramPlusUp_1"));
			SingletonMonoBehaviour<EtudeDataManager>.Instance.SetParam2PlusUp (TryReadSingleDataInteger ((string)data ["actResult"] ["paramPlusUp_2"], "paramPlusUp_2"));
			SingletonMonoBehaviour<EtudeDataManager>.Instance.SetParam3PlusUp (TryReadSingleDataInteger ((string)data ["actResult"] ["paramPlusUp_3"], "paramPlusUp_3"));

			SingletonMonoBehaviour<EtudeDataManager>.Instance.SetFeverValueUp (TryReadSingleDataInteger ((string)data ["actResult"] ["feverValueUp"], "feverValueUp"));
			SingletonMonoBehaviour<EtudeDataManager>.Instance.SetFeverOccurred(TryReadSingleDataInteger((string)data ["actResult"] ["feverOccurred"], "feverOccurred"));

			SingletonMonoBehaviour<EtudeDataManager>.Instance.SetHappyValueUp (TryReadSingleDataInteger ((string)data ["actResult"] ["happyValueUp"], "HappyValueUp"));
			SingletonMonoBehaviour<EtudeDataManager>.Instance.SetHappyOccurred (TryReadSingleDataInteger ((string)data ["actResult"] ["happyOccurred"], "happyOccurred"));
			SingletonMonoBehaviour<EtudeDataManager>.Instance.SetLuckyOccurred (TryReadSingleDataInteger ((string)data ["actResult"] ["luckyOccurred"], "luckyOccurred"));

			// addedActDropNo entries go to ActDropList: a missing or empty array is skipped and
			// non-numeric entries are dropped.
			if (CheckJsonDataNullOrEmpty (data ["actResult"] ["addedActDropNo"]) == 0) { //無し配列の場合は実行しない。/
				foreach (SimpleJSON.JSONNode tempData in data ["actResult"] ["addedActDropNo"].AsArray) {
					if (int.TryParse ((string)tempData, out intTemp)) {
						SingletonMonoBehaviour<EtudeDataManager>.Instance.ActDropList.Add (intTemp);
					} 
				}
			}

			ParsePuReData (data);


			// The player updates run together only when the player node exists.
			// UpdateLastEpisodeData_By_G1 comes after UpdatePlayerData_G1 in the same block, so it
			// follows the G1 data just stored.
			if (CheckJsonDataNullOrEmpty (data ["player"]) == 0) {
				UpdatePlayerData_Event (data ["player"]);
				UpdatePlayerData_PRM (data ["player"]);
				UpdatePlayerData_G1(data ["player"]);
				UpdateLastEpisodeData_By_G1 ();
			}

			// The party node is passed on whether or not the player block ran.
			CardBasicAPICatchPartyDataTypeB ( data ["party"]);

		}

	}//public class EtudeActAPI : EtudeBaseAPI
}
