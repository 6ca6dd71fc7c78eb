/*
 * Applies text commands to the MemberDataManager singleton for card lessons, retakes and flag
 * switches. TotalDataSet sets TypeCode to the category just before each Install call, Arg1 then
 * picks the action, and Input carries an integer read with int.TryParse. The manager reference is
 * taken once, in the constructor, and reused by every later call. A successful action returns
 * null, and so does an unmatched category or Arg1; only a non-numeric Input returns the value from
 * Error_SetDataFailedByArg.
 */
using System;
using UnityEngine;

using V2Data;

namespace Data
{
	public class LessonDataSet: BasicDataTake
		{
			/// <summary>
			/// Cached by LinkData; every branch of Install acts through this reference.
			/// </summary>
			private MemberDataManager Manager;

			public LessonDataSet()
			{
				LinkData();
			}

			/// <summary>
			/// The constructor calls this once; calling it again fetches the singleton reference
			/// anew.
			/// </summary>
			public void LinkData()
			{
				Manager = fentaNor.SingletonMonoBehaviour<MemberDataManager>.Instance.GetSelf();
			}

			/* 입력된 데이터에 따라 Manager를 변경 */
			public override string Install(string Input = null, string Arg1 = null, string Arg2 = null, string Arg3 = null)
			{
				// TryParse sets PK to 0 when parsing fails, but every failing branch returns
				// before PK is used.
				int PK = 0;

				switch (TypeCode)
				{
					case "SetCardLesson":
						switch (Arg1)
						{
							// Clear ignores Input, so it succeeds even when Input is null or not a
							// number.
							case "Clear":
								Manager.RefreshLesson();
								return null;
							case "LessonTargetUID":
								// For example, Input "12" sets target 12, while "abc" or null
								// fails here and returns the error without touching the manager.
								if (!int.TryParse(Input, out PK))
								{
									return Error_SetDataFailedByArg(Input);
								}
								Manager.SetLessonTargetUID(PK);
								return null;
							case "AddLessonTrainingUID":
								if (!int.TryParse(Input, out PK))
								{
									return Error_SetDataFailedByArg(Input);
								}
								Manager.AddLessonTrainingUID(PK);
								return null;
							case "RemoveLessonTrainingUID":
								if (!int.TryParse(Input, out PK))
								{
									return Error_SetDataFailedByArg(Input);
								}
								Manager.RemoveLessonTrainingUID(PK);
								return null;
							case "LessonResourceItemCount_1":
								if (!int.TryParse(Input, out PK))
								{
									return Error_SetDataFailedByArg(Input);
								}
								Manager.SetLessonResourceItemCount_1(PK);
								return null;
							case "LessonResourceItemCount_2":
								if (!int.TryParse(Input, out PK))
								{
									return Error_SetDataFailedByArg(Input);
								}
								Manager.SetLessonResourceItemCount_2(PK);
								return null;
							case "LessonResourceItemCount_3":
								if (!int.TryParse(Input, out PK))
								{
									return Error_SetDataFailedByArg(Input);
								}
								Manager.SetLessonResourceItemCount_3(PK);
								return null;
						}
						// An unmatched Arg1 leaves the switch and reaches the final null, the same
						// value a successful action returns.
						break;
					case "SetCardRetake":
						switch (Arg1)
						{
							case "Clear":
								Manager.RefreshRetake();
								return null;
							case "AddCardRetakeUID":
								if (!int.TryParse(Input, out PK))
								{
									return Error_SetDataFailedByArg(Input);
								}
								Manager.AddCardRetakeUID(PK);
								return null;
							case "RemoveCardRetakeUID":
								if (!int.TryParse(Input, out PK))
								{
									return Error_SetDataFailedByArg(Input);
								}
								Manager.RemoveCardRetakeUID(PK);
								return null;
						}
						break;
					case "SetCardFlagSwitch":
						switch (Arg1)
						{
							case "Clear":
								Manager.RefreshFlagSWitch();
								return null;
							case "AddCardGraphSwitchUID":
								if (!int.TryParse(Input, out PK))
								{
									return Error_SetDataFailedByArg(Input);
								}
								Manager.AddCardGraphSwitchUID(PK);
								return null;
							case "RemoveCardGraphSwitchUID":
								if (!int.TryParse(Input, out PK))
								{
									return Error_SetDataFailedByArg(Input);
								}
								Manager.RemoveCardGraphSwitchUID(PK);
								return null;
							case "AddCardLockSwitchUID":
								if (!int.TryParse(Input, out PK))
								{
									return Error_SetDataFailedByArg(Input);
								}
								Manager.AddCardLockSwitchUID(PK);
								return null;
							case "RemoveCardLockSwitchUID":
								if (!int.TryParse(Input, out PK))
								{
									return Error_SetDataFailedByArg(Input);
								}
								Manager.RemoveCardLockSwitchUID(PK);
								return null;
						}
						break;
				}
				// Reached for unmatched categories and actions, so the return value alone cannot
				// tell success from a command that matched nothing.
				return null;
			}
		}
}
