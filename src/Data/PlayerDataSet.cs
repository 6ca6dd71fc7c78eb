/*
 * Routes integer setting commands to three managers. SetPlayerData goes to the player manager
 * reached through TotalDataManager, SetAuditionData goes to AuditionDataManager.Instance, and
 * SetWalkData goes to WalkDataManager.Instance. TotalDataSet sets TypeCode to the category, and
 * Arg1 names the field. Input must parse as an int, otherwise the error string is returned.
 * Success returns null, and so does any unmatched name.
 */
using System;
using UnityEngine;

namespace Data
{
	public class PlayerDataSet: BasicDataTake
	{
		/// <summary>
		/// Only the SetPlayerData branch uses this cached reference; the audition and walk branches
		/// look up their singletons on each call.
		/// </summary>
		private PlayerDataManager Manager;

		public PlayerDataSet()
		{
			LinkData();
		}

		public void LinkData()
		{
			// The player manager is reached as a member of the TotalDataManager singleton, not
			// through its own singleton.
			Manager = fentaNor.SingletonMonoBehaviour<TotalDataManager>.Instance.playerdatamanager.GetSelf();
		}

		/* 입력된 데이터에 따라 Manager를 변경 */
		public override string Install(string Input = null, string Arg1 = null, string Arg2 = null, string Arg3 = null)
		{
			int PK = 0;

			switch (TypeCode)
			{
				case "SetPlayerData":
					switch (Arg1)
					{
						case "G1StaminaTmp":
							if (!int.TryParse(Input, out PK))
							{
								return Error_SetDataFailedByArg(Input);
							}
							Manager.SetG1StaminaTmp(PK);
							return null;
						case "G2StaminaTmp":
							if (!int.TryParse(Input, out PK))
							{
								return Error_SetDataFailedByArg(Input);
							}
							Manager.SetG2StaminaTmp(PK);
							return null;
						case "GachaIDSelection":
							if (!int.TryParse(Input, out PK))
							{
								return Error_SetDataFailedByArg(Input);
							}
							Manager.SetGachaIDSelection(PK);
							return null;
					}
					break;
				case "SetAuditionData":
					switch (Arg1)
					{
						case "LeagueIDSetting":
							if (!int.TryParse(Input, out PK))
							{
								return Error_SetDataFailedByArg(Input);
							}
							// The audition values skip the cached Manager and go to the
							// AuditionDataManager singleton instead.
							AuditionDataManager.Instance.SetLeagueIDSetting(PK);
							return null;
						case "EpisodeIDSetting":
							if (!int.TryParse(Input, out PK))
							{
								return Error_SetDataFailedByArg(Input);
							}
							AuditionDataManager.Instance.SetEpisodeIDSetting(PK);
							return null;
						case "PartyNoSetting":
							if (!int.TryParse(Input, out PK))
							{
								return Error_SetDataFailedByArg(Input);
							}
							AuditionDataManager.Instance.SetPartyNoSetting(PK);
							return null;
						case "RivalNoSetting":
							if (!int.TryParse(Input, out PK))
							{
								return Error_SetDataFailedByArg(Input);
							}
							AuditionDataManager.Instance.SetRivalNoSetting(PK);
							return null;
					}
					break;
				case "SetWalkData":
					switch (Arg1)
					{
						case "G3PreviousObtainedItemCount":
							if (!int.TryParse(Input, out PK))
							{
								return Error_SetDataFailedByArg(Input);
							}
							// Input is parsed only to check it and is passed on as a string again,
							// so " +7" arrives as "7" and "007" arrives as "7".
							WalkDataManager.Instance.SetG3PreviousObtainedItemCount(PK.ToString());
							return null;
					}
					break;
			}
			return null;
		}
	}
}
