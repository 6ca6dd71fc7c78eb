/*
 * Sets the last-read scenario and story values on the ScenarioDataManager singleton. With TypeCode
 * SetScenario, Arg1 names the value and Input supplies the integer.
 */
using System;
using UnityEngine;

namespace Data
{
	public class ScenarioDataSet: BasicDataTake
	{
		private ScenarioDataManager Manager;

		public ScenarioDataSet()
		{
			LinkData();
		}

		public void LinkData()
		{
			Manager = fentaNor.SingletonMonoBehaviour<ScenarioDataManager>.Instance.GetSelf();
		}

		/* 입력된 데이터에 따라 Manager를 변경 */
		public override string Install(string Input = null, string Arg1 = null, string Arg2 = null, string Arg3 = null)
		{
			int PK = 0;

			switch (TypeCode)
			{
				case "SetScenario":
					// Input is parsed before Arg1 is checked, so a non-numeric Input returns the
					// error even when Arg1 names nothing known.
					if (!int.TryParse(Input, out PK))
					{
						return Error_SetDataFailedByArg(Input);
					}

					switch (Arg1)
					{
						case "LastScenarioID":
							Manager.SetLastScenarioID(PK);
							return null;
						case "LastStoryNo":
							Manager.SetLastStoryNo(PK);
							return null;
						// The flag is passed as a plain int, so any parsed number reaches the
						// manager, not just 0 or 1.
						case "FlagLastScenarioStartAPISucceed":
							Manager.SetFlagLastScenarioStartAPISucceed(PK);
							return null;
						case "LastMainStoryNo":
							Manager.SetLastMainStoryNo(PK);
							return null;
						case "LastUnitScenarioID":
							Manager.SetLastUnitScenarioID(PK);
							return null;
						case "LastUnitStoryNo":
							Manager.SetLastUnitStoryNo(PK);
							return null;
						case "LastAffrecoScenarioID":
							Manager.SetLastAffrecoScenarioID(PK);
							return null;
						case "LastAffrecoStoryNo":
							Manager.SetLastAffrecoStoryNo(PK);
							return null;
						case "LastEventScenarioID":
							Manager.SetLastEventScenarioID(PK);
							return null;
						case "LastEventStoryNo":
							Manager.SetLastEventStoryNo(PK);
							return null;
						case "LastOffRecordUnit":
							Manager.SetLastOffRecordUnit(PK);
							return null;
					}
					// An unknown Arg1 falls through to null, as does any TypeCode other than
					// SetScenario.
					break;
			}
			return null;
		}
	}
}
