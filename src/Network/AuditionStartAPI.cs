/*
 * Handles the reply to the g2StartAPI request that starts an audition. The callback refreshes the
 * audition state and checks the status code and the league-closed flag. It then copies the
 * sub-party bonus params, link-skill IDs and link params for both the player side and the rival
 * side into the AuditionDataManager singleton. Last, it parses five numbered matches. Any early
 * return leaves every later section unread.
 */
using System;
using UnityEngine;

using LitJson;

using fentaNor;

using Data;


namespace Network {
	public class AuditionStartAPI : AuditionBaseAPI {

		public AuditionStartAPI (MonoBehaviour master) : base(master) {
			Header = APIHeader.UID;
			APIName = "g2StartAPI";
		}

		//ここにデバッグメッセージを記載する
		public override void SetDebugMessage()
		{
			DebugMessage = "Get g2StartAPI infomation with UID :" + SingletonMonoBehaviour<TotalDataManager> .Instance.playerdatamanager.GetPlayerUID () + " \n";
		}

		/// <summary>
		/// RefreshStart runs before any status check, so a stamina failure or an unknown code still
		/// returns after the refresh.
		/// </summary>
		public override void APICallback(SimpleJSON.JSONNode data)
		{
			SimpleJSON.JSONNode tempData = null;
			//適当な一時的な値を格納する変数
			int temp = -1;

			//審査のリフレッシュ
			SingletonMonoBehaviour<AuditionDataManager>.Instance.RefreshStart();


			//ここでError の検査を行います
			if (string.Compare((string)data["status"], "20001") == 0) //スタミナの不足 
			{
				// Status "20001" sets the no-stamina flag to 1 and returns before any start data
				// is read.
				SingletonMonoBehaviour<AuditionDataManager> .Instance.SetFlagNoStamina (1);
				Debug.Log ("<color=\"Red\"> g2StartAPI Warning: Stamina not Enough: Set Flag and Return  </color>");
				return;
			}
			else if (string.Compare((string)data["status"], "0") == 0) //正常終了
			{
				SingletonMonoBehaviour<AuditionDataManager>.Instance.SetFlagNoStamina (0);
			}
			else
			{
				Debug.Log ("<color=\"Red\"> g2StartAPI Warning: Unknown Error Code: Return  </color>");
				return;
			}


			//ここでリーグ終了フラグを見る
			SingletonMonoBehaviour<AuditionDataManager>.Instance.SetFlagLeagueClosed(TryReadSingleDataInteger((string)data ["closedLeagueFlag"], "closedLeagueFlag"));
			// A closed league (flag 1) returns here, so no bonus, link or match data is parsed;
			// any other flag value goes on.
			if (SingletonMonoBehaviour<AuditionDataManager>.Instance.GetFlagLeagueClosed() == 1) { //リーグが終わっている時は帰る
				Debug.Log ("<color=Red>g2StartAPI Error: The League is Closed Now! </color>");
				return;
			}





			tempData = data ["start"] ["subPartyBonus"];
			ParseWholeParams (tempData ["mParam"], SingletonMonoBehaviour<AuditionDataManager> .Instance.MySubParams);
			ParseWholeParams (tempData ["rParam"], SingletonMonoBehaviour<AuditionDataManager> .Instance.RivalSubParams);


			tempData = data ["start"] ["linkSkill"];

			SingletonMonoBehaviour<AuditionDataManager>.Instance.MyLinkIDs.Clear ();
			// Each side's ID list is cleared first and refilled only when the list's string form
			// is non-empty. Entries that don't parse as int are skipped, so "7", "x", "9" gives
			// IDs 7 and 9.
			if (!string.IsNullOrEmpty ((String)tempData ["mLinkIdList"].AsArray))
			{	
				foreach (SimpleJSON.JSONNode tempDataElement in tempData ["mLinkIdList"].AsArray)
				{
					//適当一時的な値を格納する変数に入れます
					if (int.TryParse ((String)tempDataElement, out temp))
					{
						SingletonMonoBehaviour<AuditionDataManager>.Instance.MyLinkIDs.Add (temp);
					}
				}
			}
			//敵側の方です
			SingletonMonoBehaviour<AuditionDataManager>.Instance.RivalLinkIDs.Clear ();
			if (!string.IsNullOrEmpty ((string)tempData ["rLinkIdList"].AsArray)) {
				foreach (SimpleJSON.JSONNode tempDataElement in tempData ["rLinkIdList"].AsArray)
				{
					if (int.TryParse ((string)tempDataElement, out temp))
					{
						SingletonMonoBehaviour<AuditionDataManager>.Instance.RivalLinkIDs.Add (temp);
					}
				}
			}
			ParseWholeParams (tempData ["mParam"], SingletonMonoBehaviour<AuditionDataManager>.Instance.MyLinkParams);
			ParseWholeParams (tempData ["rParam"], SingletonMonoBehaviour<AuditionDataManager>.Instance.RivalLinkParams);





			tempData = data ["start"] ["match"];
			int RetFlag = 0;
			// Matches are keyed "1" to "5". A nonzero return from ParseSingleMatch returns at
			// once, so InstallIDForEachMatch runs only after all five return 0.
			for (int i = 1; i <= 5; i++)
			{
				RetFlag = ParseSingleMatch (tempData [i.ToString ()]);
				if (RetFlag != 0) { //エラーの時はリターンしてやりなおし
					return;
				}
			}
			SingletonMonoBehaviour<AuditionDataManager>.Instance.InstallIDForEachMatch ();

		}

	}//public class  AuditionStartAPI 
} //namespace Network
