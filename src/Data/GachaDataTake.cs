/*
 * Answers gacha text queries of two kinds: live state held by the gacha manager (title list,
 * per-gacha counts, latest draw results) and master rows from the gacha, gacha title and gacha
 * step tables on the TotalDataManager singleton. Take branches on TypeCode, then on Arg1 as the
 * field name, parsing Arg2 and Arg3 as integer IDs or positions. The two cases keyed by a pair of
 * numbers resolve a row, switch the type code and call Take again, so the field lookup of the
 * matching ID-keyed case is reused. Parse failures and missing rows return an error helper's
 * string; unknown fields return null.
 */
using UnityEngine;

namespace Data
{
	public class GachaDataTake : BasicDataTake
	{
		/// <summary>
		/// Gacha manager bound by LinkData; used by the GachaListTotalInfo, GachaListInfo and
		/// GachaResultInfo branches, while the table branches go through TotalDataManager.
		/// </summary>
		GachaDataManager Manager;

		public GachaDataTake()
		{
			LinkData ();
		}

		/// <summary>
		/// Unlike the friend and item readers, this takes the manager from the GachaDataManager
		/// singleton itself rather than through TotalDataManager.
		/// </summary>
		public void LinkData()
		{
			Manager = fentaNor.SingletonMonoBehaviour<GachaDataManager>.Instance.GetSelf ();
		}

		public override string Take
		(
			string Arg1 = null,
			string Arg2 = null,
			string Arg3 = null,
			string Arg4 = null,
			string Arg5 = null
		)
		{
			// Shared by every branch; each branch parses Arg2 into it before use.
			int intArg2;
			switch (TypeCode)
			{
				case "GachaListTotalInfo":
				{
					// GachaTitleIDCount needs no arguments; every other field here parses Arg2
					// first.
					switch (Arg1)
					{
						case "GachaTitleIDCount":
						{
							int count = Manager.GetGachaTitleIDCount ();
							return count.ToString ();
						}
						// Arg2 is a position in the title ID list; GetGachaTitleIDByPos already
						// returns a string, returned as is.
						case "GachaTitleID":
						{
							if (!int.TryParse (Arg2, out intArg2))
							{
								return Error_IntParamterFailed ();
							}

							return Manager.GetGachaTitleIDByPos (intArg2);
						}
						// Arg2 is a title ID; the result is how many gachas the manager holds
						// under it.
						case "GachaCountByTitleID":
						{
							if (!int.TryParse (Arg2, out intArg2))
							{
								return Error_IntParamterFailed ();
							}

							int gachaCount = Manager.GetGachaCountWithTitleID (intArg2);
							return gachaCount.ToString ();
						}

						// Arg2 is a title ID and Arg3 the position of a gacha within that title;
						// both must parse.
						case "GachaID":
						{
							if (!int.TryParse (Arg2, out intArg2))
							{
								return Error_IntParamterFailed ();
							}
							int intArg3 = -1;
							if (!int.TryParse (Arg3, out intArg3))
							{
								return Error_IntParamterFailed ();
							}

							GachaData gachaData = null;
							gachaData = Manager.GetGachaWithTitleIDAndPos (intArg2, intArg3);
							if (gachaData == null)
							{
								Error_DataParseFailedByIntParamter (intArg3);
								// On a miss the returned error carries the title ID from Arg2.
								return Error_DataParseFailedByIntParamter (intArg2);
							}

							int gachaID = gachaData.GetGachaID();
							return gachaID.ToString();
						}

						default: return null;
					}
				}

				// Arg2 is a gacha ID; the manager's record must exist before any field below is
				// read.
				case "GachaListInfo":
				{
					GachaData gachaData = null;
					if (!int.TryParse (Arg2, out intArg2))
					{
						return Error_IntParamterFailed ();
					}

					gachaData = Manager.GetGachaByGachaID (intArg2);
					if (gachaData == null)
					{
						return Error_DataParseFailedByIntParamter(intArg2);
					}

					switch (Arg1)
					{
						case "GachaTitleID":
						{
							int gachaTitleID = gachaData.GetGachaTitleID();
							return gachaTitleID.ToString();
						}

						case "TotalGachaCount":
						{
							int totalGachaCount = gachaData.GetTotalGachaCount();
							return totalGachaCount.ToString();
						}

						case "TodayGachaCount":
						{
							int todayGachaCount = gachaData.GetTodayGachaCount();
							return todayGachaCount.ToString();
						}
						// Works out the step the next draw falls on by cycling through the step
						// group attached to this gacha's master row.
						case "GachaStepID":
						{
							if (0 > gachaData.GetTotalGachaCount())
							{
								return null;
							}
							MST_Gacha_TableLineData gachaTableData = null;
							// The master gacha row is read by this gacha's ID only to find its
							// step group.
							gachaTableData	= fentaNor.SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Gachaes.GetGachaDataByID(gachaData.GetGachaID());
							if (gachaTableData == null)
							{
								return Error_CSVTable_Error_WithIntegerParam(gachaData.GetGachaID());
							}

							// A gacha with no step group (ID zero or below) reports step "0".
							if(0 >= gachaTableData.GetGachaStepGroupID())
							{
								return "0";
							}

							MST_Gacha_Step_TableLineData gachaStepTableData = null;
							int stepCount = fentaNor.SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Gacha_Steps.GetGachaStepDataCountByGroupID (gachaTableData.GetGachaStepGroupID());
							// Zero steps also return "0"; this check keeps the modulo below from
							// dividing by zero.
							if(0 >= stepCount)
							{
								return "0";
							}
							// Example: with 3 steps, totals 0, 1, 2, 3 give steps 1, 2, 3, 1, and
							// a total of 5 gives 5 % 3 + 1 = 3.
							int step = gachaData.GetTotalGachaCount() % stepCount +1; // 1부터 시작하기 때문에 +1을 해준다.
							gachaStepTableData = fentaNor.SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Gacha_Steps.GetGachaStepDataByGroupIDandNo(gachaTableData.GetGachaStepGroupID(),step);
							// A missing step row for the computed number reports the gacha ID, not
							// the step number.
							if (gachaStepTableData == null)
							{
								return Error_CSVTable_Error_WithIntegerParam(gachaData.GetGachaID());
							}

							int gachaStepID = gachaStepTableData.GetGachaStepID ();
							return gachaStepID.ToString ();
						}

						default: return null;
					}
				}

				// Arg2 is a title ID in the gacha title table; its fields are six numbered
				// return-group ID and rate pairs, open and close times, and file names.
				case "GachaTitleTableData":
				{
					MST_Gacha_Title_TableLineData gachaData = null;
					if (!int.TryParse (Arg2, out intArg2))
					{
						return Error_IntParamterFailed ();
					}

					gachaData = fentaNor.SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Gacha_Titles.GetGachaTitleDataByID(intArg2);
					if (gachaData == null)
					{
						return Error_CSVTable_Error_WithIntegerParam(intArg2);
					}

					switch (Arg1)
					{
						case "Status":
						{
							int status = gachaData.GetStatus();
							return status.ToString();
						}
						case "OpenedTime":
						{
							return gachaData.GetOpenedTime().ToString();
						}
						case "ClosedTime":
						{
							return gachaData.GetClosedTime().ToString();
						}
						case "GachaReturnGroupID1":
						{
							int GachaReturnGroupID1 = gachaData.GetGachaReturnGroupID1();
							return GachaReturnGroupID1.ToString();
						}
						case "GachaReturnGroupRate1":
						{
							 int GachaReturnGroupRate1= gachaData.GetGachaReturnGroupRate1();
							return GachaReturnGroupRate1.ToString();
						}
						case "GachaReturnGroupID2":
						{
							 int GachaReturnGroupID2 = gachaData.GetGachaReturnGroupID2();
							return GachaReturnGroupID2.ToString();
						}
						case "GachaReturnGroupRate2":
						{
							 int GachaReturnGroupRate2 = gachaData.GetGachaReturnGroupRate2();
							return GachaReturnGroupRate2.ToString();
						}
						case "GachaReturnGroupID3":
						{
							 int GachaReturnGroupID3 = gachaData.GetGachaReturnGroupID3();
							return GachaReturnGroupID3.ToString();
						}
						case "GachaReturnGroupRate3":
						{
							 int GachaReturnGroupRate3 = gachaData.GetGachaReturnGroupRate3();
							return GachaReturnGroupRate3.ToString();
						}
						case "GachaReturnGroupID4":
						{
							 int GachaReturnGroupID4 = gachaData.GetGachaReturnGroupID4();
							return GachaReturnGroupID4.ToString();
						}
						case "GachaReturnGroupRate4":
						{
							 int GachaReturnGroupRate4 = gachaData.GetGachaReturnGroupRate4();
							return GachaReturnGroupRate4.ToString();
						}
						case "GachaReturnGroupID5":
						{
							 int GachaReturnGroupID5 = gachaData.GetGachaReturnGroupID5();
							return GachaReturnGroupID5.ToString();
						}
						case "GachaReturnGroupRate5":
						{
							 int GachaReturnGroupRate5 = gachaData.GetGachaReturnGroupRate5();
							return GachaReturnGroupRate5.ToString();
						}
						case "GachaReturnGroupID6":
						{
							 int GachaReturnGroupID6 = gachaData.GetGachaReturnGroupID6();
							return GachaReturnGroupID6.ToString();
						}
						case "GachaReturnGroupRate6":
						{
							 int GachaReturnGroupRate6 = gachaData.GetGachaReturnGroupRate6();
							return GachaReturnGroupRate6.ToString();
						}
						case "TabFileName":
						{
							return gachaData.GetTabFileName().ToString();
						}
						case "BgFileName":
						{
							return gachaData.GetBgFileName().ToString();
						}
						case "DetailFileName":
						{
							return gachaData.GetDetailFileName().ToString();
						}

						default: return null;
					}
				}

				// Arg2 is a title ID and Arg3 a sequence number within that title.
				case "GachaTableDataByTitleIDandNo":
				{
					MST_Gacha_TableLineData gachaData = null;
					if (!int.TryParse (Arg2, out intArg2))
					{
						return Error_IntParamterFailed ();
					}
					int intArg3 = -1;
					if (!int.TryParse (Arg3, out intArg3))
					{
						return Error_IntParamterFailed ();
					}

					gachaData = fentaNor.SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Gachaes.GetGachaDataByTitleIDandNo(intArg2, intArg3);
					if (gachaData == null)
					{
						return Error_CSVTable_Error_WithIntegerParam(intArg2);
					}

					// Redirects to the GachaTableData case: the resolved gacha ID becomes Arg2 of
					// the recursive call and Arg1 passes through, so that case's field names apply
					// here too; Arg3 to Arg5 are cleared.
					SetTypeCode ("GachaTableData");
					return Take (Arg1, gachaData.GetGachaID().ToString(), null, null, null);
				}

				// Arg2 is a gacha ID in the gacha master table.
				case "GachaTableData":
				{
					MST_Gacha_TableLineData gachaData = null;
					if (!int.TryParse (Arg2, out intArg2))
					{
						return Error_IntParamterFailed ();
					}

					gachaData = fentaNor.SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Gachaes.GetGachaDataByID(intArg2);
					if (gachaData == null)
					{
						return Error_CSVTable_Error_WithIntegerParam(intArg2);
					}

					switch (Arg1)
					{
						case "GachaID":
						{
							int gachaID = gachaData.GetGachaID();
							return gachaID.ToString();
						}
						case "GachaTitleID":
						{
							return gachaData.GetGachaTitleID().ToString();
						}
						case "SequenceNo":
						{
							return gachaData.GetSequenceNo().ToString();
						}
						case "Status":
						{
							return gachaData.GetStatus().ToString();
						}
						case "CostTypeCode":
						{
							return gachaData.GetCostTypeCode().ToString();
						}
						case "CostID":
						{
							return gachaData.GetCostID().ToString();
						}
						case "CostCount":
						{
							return gachaData.GetCostCount().ToString();
						}
						case "ReturnCount":
						{
							return gachaData.GetReturnCount().ToString();
						}
						case "GachaStepGroupID":
						{
							return gachaData.GetGachaStepGroupID().ToString();
						}
						case "TodayLimitCount":
						{
							return gachaData.GetTodayLimitCount().ToString();
						}
						case "LimitCount":
						{
							return gachaData.GetLimitCount().ToString();
						}
						case "FixedGachaReturnGroupID":
						{
							return gachaData.GetFixedGachaReturnGroupID().ToString();
						}
						case "AddedFileName":
						{
							return gachaData.GetAddedFileName().ToString();
						}

						default: return null;
					}
				}

				// Arg2 is a step ID in the gacha step table.
				case "GachaStepTableData":
				{
					MST_Gacha_Step_TableLineData gachaData = null;
					if (!int.TryParse (Arg2, out intArg2))
					{
						return Error_IntParamterFailed ();
					}

					gachaData = fentaNor.SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Gacha_Steps.GetGachaStepDataByID(intArg2);
					if (gachaData == null)
					{
						return Error_CSVTable_Error_WithIntegerParam(intArg2);
					}

					switch (Arg1)
					{
						case "GachaStepID":
						{
							int gachaStepID = gachaData.GetGachaStepID();
							return gachaStepID.ToString();
						}
						case "GachaStepGroupID":
						{
							return gachaData.GetGachaStepGroupID().ToString();
						}
						case "SequenceNo":
						{
							return gachaData.GetSequenceNo().ToString();
						}
						case "Status":
						{
							return gachaData.GetStatus().ToString();
						}
						case "StepPrivilegeCode":
						{
							return gachaData.GetStepPrivilegeCode().ToString();
						}
						case "StepPrivilegePRM1":
						{
							return gachaData.GetStepPrivilegePRM1().ToString();
						}
						case "StepPrivilegePRM2":
						{
							return gachaData.GetStepPrivilegePRM2().ToString();
						}
						case "StepPrivilegePRM3":
						{
							return gachaData.GetStepPrivilegePRM3().ToString();
						}
						// String cases are case-sensitive, so this field must be requested as
						// "AddedFilename", not the "AddedFileName" accepted by GachaTableData.
						case "AddedFilename":
						{
							return gachaData.GetAddedFilename();
						}

						default: return null;
					}
				}

				// Arg2 is a step group ID and Arg3 a step number, the same pair the GachaStepID
				// field computes.
				case "GachaStepTableDataByGroupIDandNo":
				{
					MST_Gacha_Step_TableLineData gachaData = null;
					if (!int.TryParse (Arg2, out intArg2))
					{
						return Error_IntParamterFailed ();
					}
					int intArg3 = -1;
					if (!int.TryParse (Arg3, out intArg3))
					{
						return Error_IntParamterFailed ();
					}

					gachaData = fentaNor.SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Gacha_Steps.GetGachaStepDataByGroupIDandNo(intArg2, intArg3);
					if (gachaData == null)
					{
						Error_CSVTable_Error_WithIntegerParam(intArg3);
						// On a miss the returned error carries the group ID from Arg2.
						return Error_CSVTable_Error_WithIntegerParam(intArg2);
					}

					// Same redirect as above, now keyed by the resolved step ID into
					// GachaStepTableData.
					SetTypeCode ("GachaStepTableData");
					return Take (Arg1, gachaData.GetGachaStepID().ToString(), null, null, null);
				}

				// Reads the manager's latest draw results; ResultCount needs no argument, while
				// Order, CardID and NewFlag take a position in the result list as Arg2.
				case "GachaResultInfo":
				{
					switch (Arg1)
					{
						case "ResultCount":
						{
							int resultCount = Manager.GetGachaResultCount();
							return resultCount.ToString();
						}

						case "Order":
						{
							if (!int.TryParse (Arg2, out intArg2))
							{
								return Error_IntParamterFailed ();
							}

							GachaResult gachaResult = null;
							// A null result at position Arg2 returns the error with that position.
							gachaResult = Manager.GetGachaResultCountWithPos(intArg2);
							if (gachaResult == null)
							{
								return Error_DataParseFailedByIntParamter(intArg2);
							}

							int gachaOrder = gachaResult.GetOrder();
							return gachaOrder.ToString();
						}

						case "CardID":
						{
							if (!int.TryParse (Arg2, out intArg2))
							{
								return Error_IntParamterFailed ();
							}

							GachaResult gachaResult = null;
							gachaResult = Manager.GetGachaResultCountWithPos(intArg2);
							if (gachaResult == null)
							{
								return Error_DataParseFailedByIntParamter(intArg2);
							}

							int gachaCartID = gachaResult.GetCardID();
							return gachaCartID.ToString();
						}

						case "NewFlag":
						{
							if (!int.TryParse (Arg2, out intArg2))
							{
								return Error_IntParamterFailed ();
							}

							GachaResult gachaResult = null;
							gachaResult = Manager.GetGachaResultCountWithPos(intArg2);
							if (gachaResult == null)
							{
								return Error_DataParseFailedByIntParamter(intArg2);
							}

							int gachaNewFlag = gachaResult.GetNewFlag();
							return gachaNewFlag.ToString();
						}

						default: return null;
					}
				}
			}
			// Reached only when TypeCode matches no case.
			return null;
		}
	}
}
