/*
 * Processes the home-screen response, the broadest refresh of player state shown. A non-empty
 * "player" node feeds a fixed sequence of UpdatePlayerData_* calls. The stamina recovery cost
 * count and unread story count are then parsed, and keep their old values when absent or not
 * numeric. New title IDs and the daily, period and birthday login bonuses are reset before being
 * filled. At the end, elapsed time is logged and the local notification controller is told the
 * home data was refreshed.
 */
using UnityEngine;
using LitJson;
using SimpleJSON;
using System;

using Data;
using fentaNor;
using DG.Tweening;

namespace Network
{
	public class HomeAPI : BaseAPI
	{

		public HomeAPI (MonoBehaviour master) : base (master)
		{
			Header = APIHeader.UID;
			APIName = "homeAPI";
			FlagUseLoadingCover = 0;
		}

		public override void SetDebugMessage ()
		{
			// Appends with += rather than assigning, so each call adds these lines to whatever
			// DebugMessage already holds.
			DebugMessage += "GetHome infomation with UID :" + TotalDataManager.Instance.playerdatamanager.GetPlayerUID () + " \n";
			DebugMessage += "Get Nickname : " + TotalDataManager.Instance.playerdatamanager.GetNickName () + " \n";
		}

		public override void APICallback (SimpleJSON.JSONNode data)
		{
			System.Diagnostics.Stopwatch A = new System.Diagnostics.Stopwatch ();
			A.Start ();


			PlayerDataManager PDM = TotalDataManager.Instance.playerdatamanager.GetSelf ();


			if (!string.IsNullOrEmpty (data ["player"].ToString ())) {
				UpdatePlayerData_Data (data ["player"]);
				UpdatePlayerData_PRM (data ["player"]);

				UpdatePlayerData_Event (data ["player"]);
				UpdatePlayerData_G1 (data ["player"]);
				UpdatePlayerData_G2 (data ["player"]);
				UpdatePlayerData_G3 (data ["player"]);
				UpdatePlayerData_HomeBanner (data ["player"]);
				UpdatePlayerData_Notice (data ["player"]);
				UpdatePlayerData_Present1 (data ["player"]);
				UpdatePlayerData_SpotTalk (data ["player"]);
				UpdatePlayerData_Friend1 (data ["player"]);
				UpdatePlayerData_Mission1 (data ["player"]);
			}

			if (!string.IsNullOrEmpty (data ["staminaRecoveryCostCount"].ToString ())) {
				// int.Parse throws on non-numeric text; the exception is logged and the previous
				// value stays.
				try {
					TotalDataManager.Instance.staminaRecoveryCostCount = int.Parse ((string)data ["staminaRecoveryCostCount"]);
				} catch (Exception e) {
					Debug.LogError (e);
				}
			}

			if (!string.IsNullOrEmpty (data ["unreadStoryCount"].ToString ())) {
				try {
					// Same guarded parse as above: bad text is logged and the old unreadStoryCount
					// kept.
					PDM.unreadStoryCount = int.Parse ((string)data ["unreadStoryCount"]);
				} catch (Exception e) {
					Debug.LogError (e);
				}
			}


			// RefreshNewTitleIDs runs before the node check, so it applies even when newTitleList
			// is absent; array items that fail int.TryParse are dropped.
			PDM.RefreshNewTitleIDs ();
			if (CheckJsonDataNullOrEmpty (data ["newTitleList"]) == 0) {
				int temp = 0;
				foreach (SimpleJSON.JSONNode item in data["newTitleList"].AsArray) {
					if (int.TryParse (item, out temp)) {
						PDM.NewTitleIDs.Add (temp);
					}
				}
			}

			#region LoginBanus Part
			if (!string.IsNullOrEmpty (data ["loginBonus"].ToString ())) {
				
				LoginBonusData LB = null;

				int Flag_temp = 0;

				PDM.GetDailyBonusData().Refresh();
				// The daily flag is only ever set to 1 here; any other value leaves whatever
				// Refresh left.
				Flag_temp = TryReadSingleDataInteger (data ["loginBonus"] ["daily"] ["logboFlag"], "daily_logboFlag");
				if (Flag_temp == 1) {
					PDM.GetDailyBonusData().SetFlag (1);
				}
				PDM.GetDailyBonusData().SetDaysCount (TryReadSingleDataInteger (data ["loginBonus"] ["daily"] ["loginDaysCount"], "daily_loginDaysCount"));


			

				// Period bonuses are reset, then rebuilt from keys that are title IDs; the null
				// check skips a title already present, so a repeated key keeps its first entry.
				PDM.ResetPeriodBonusData();
				SimpleJSON.JSONNode period_temp = data ["loginBonus"] ["period"];
				SimpleJSON.JSONNode pe_temp = null;
				if (!string.IsNullOrEmpty (period_temp.ToString ())) {
					int titleid = -1;
					foreach (string key in period_temp.KeyofChilds) {
						if (!int.TryParse (key, out titleid)) {
							Debug.Log ("<color=Red>Home API Error: Wrong Login Period ID!" + key + "</color>");
							continue;
						}

						pe_temp = period_temp [key];
						if (PDM.GetPeriodBonusDataByTitleID (titleid) == null) {
							LB = new LoginBonusData ();
						
							LB.SetTitleID (titleid);

							// Any flag other than 1, including a failed read, is stored as 0.
							Flag_temp = TryReadSingleDataInteger (pe_temp ["logboFlag"], "preriod_logboFlag_ID" + titleid);
							if (Flag_temp == 1) {
								LB.SetFlag (1);
							} else {
								LB.SetFlag (0);
							}
							LB.SetDaysCount (TryReadSingleDataInteger (pe_temp ["loginDaysCount"], "preriod_loginDaysCount_ID" + titleid));



							PDM.PeriodBonusDatas.Add (titleid, LB);
						}

					}
				}


				// The birthday bonus has only a flag, set the same way as the daily one; no day
				// count is read.
				PDM.GetBirthDayBonusData().Refresh();
				Flag_temp = TryReadSingleDataInteger (data ["loginBonus"] ["birthday"] ["logboFlag"], "birth_logboFlag");
				if (Flag_temp == 1) {
					PDM.GetBirthDayBonusData().SetFlag (1);
				}

			}
			#endregion

			A.Stop ();
			Debug.LogWarning ("APIIIII HOME TIME + " + A.ElapsedMilliseconds);

			// Runs on every callback, whether or not any section above was present.
			LocalNotificationController.Instance.OnRefreshHomeApi ();
		}
	}

}
