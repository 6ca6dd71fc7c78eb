/*
 * Answers string queries about scenarios and stories: TypeCode selects a branch, Arg1 names the
 * field, and Arg2 and Arg3 carry integer ids, positions or story numbers as text. Runtime scenario
 * state comes from the ScenarioDataManager cached in Manager, master rows come from
 * TotalDataManager.Instance tables, and card rarity rules come from CodeDefManager and
 * Constant_Table. One branch resolves a scenario ID and story number to a story ID, calls
 * SetTypeCode and re-enters Take. Unknown type codes or keys return null; parse and lookup
 * failures return the results of the base class error helpers.
 */
using fentaNor;

namespace Data
{
	public class StoryDataTake : BasicDataTake
	{
		/// <summary>
		/// Set by LinkData from the constructor and read by most runtime branches. The
		/// AffrecoScenarioReadableCount query fetches the ScenarioDataManager singleton again
		/// directly instead of using this field.
		/// </summary>
		private ScenarioDataManager Manager;
		
		public StoryDataTake()
		{
			LinkData();
		}
		
		public void LinkData()
		{
			Manager = SingletonMonoBehaviour<ScenarioDataManager>.Instance.GetSelf();
		}
		
		/// <summary>
		/// A null or non-numeric Arg2 or Arg3 makes int.TryParse return false, and the branch
		/// returns Error_IntParamterFailed before any lookup.
		/// </summary>
		public override string Take(string Arg1 = null, string Arg2 = null, string Arg3 = null, string Arg4 = null, string Arg5 = null)
		{
			var typeCode = TypeCode;
			if (typeCode == "ScenarioInfo")
			{
				var key = Arg1;
				if (key == "FlagNewStory")
				{
					// UpdateFlagNewStory runs on every FlagNewStory query, before the flag is
					// read, so asking for this value also triggers that update.
					Manager.UpdateFlagNewStory();
					int flag = Manager.GetFlagNewStory();
					return flag.ToString();
				}
				else if (key == "ScenarioCount")
				{
					int ScenarioTypeCode = -1;
					if (!int.TryParse(Arg2, out ScenarioTypeCode)) 
					{
						return Error_IntParamterFailed();
					}
					// Arg2 is a scenario type code. The ScenarioID key below uses the same code,
					// with a position in Arg3.
					int ret = Manager.GetScenarioCountByScenarioTypeCode(ScenarioTypeCode);
					return ret.ToString();
				}
				else if (key == "ScenarioID")
				{
					ScenarioData scenidat = null;
					int ScenarioTypeCode = -1;
					if (!int.TryParse(Arg2, out ScenarioTypeCode)) 
					{
						return Error_IntParamterFailed();
					}
					int pos = 0;
					if (!int.TryParse(Arg3, out pos)) 
					{
						return Error_IntParamterFailed();
					}
					// Example: Arg2 "1" and Arg3 "4" return the ID of the scenario at position 4
					// among those with type code 1. If none exists, the returned error is built
					// from the type code, not the position.
					scenidat = Manager.GetScenarioByTypeCodeAndPos(ScenarioTypeCode, pos);
					if (scenidat == null)
					{
						Error_DataParseFailedByIntParamter(pos);
						return Error_DataParseFailedByIntParamter(ScenarioTypeCode);
					}
					
					int ret = scenidat.GetID();
					return ret.ToString();
				}
				else
				{
					return default(string);
				}
			}
			else if (typeCode == "ScenarioInfoByCardID")
			{
				var key = Arg1;
				if (key == "ScenarioID")
				{
					ScenarioData scenidat = null;
					int CardID = -1;
					if (!int.TryParse(Arg2, out CardID)) 
					{
						return Error_IntParamterFailed();
					}
					scenidat = Manager.GetScenarioByCardID(CardID);
					if (scenidat == null)
					{
						return Error_DataParseFailedByIntParamter(CardID);
					}
					
					int ret = scenidat.GetID();
					return ret.ToString();
				}
				else
				{
					return default(string);
				}
			}
			else if (typeCode == "ScenarioInfoByCharaID")
			{
				var key = Arg1;
				if (key == "OpenedScenarioCount")
				{
					int charaid = -1;
					if (!int.TryParse(Arg2, out charaid)) 
					{
						return Error_IntParamterFailed();
					}
					// Arg2 is parsed as a character ID and passed to the manager's opened-scenario
					// count.
					int ret = Manager.GetOpenedScenarioCountByCharaID(charaid);
					return ret.ToString();
				}
				else
				{
					return default(string);
				}
			}
			else if (typeCode == "StoryInfo")
			{
				ScenarioData scenario = null;
				int carid = -1;
				if (!int.TryParse(Arg2, out carid)) 
				{
					return Error_IntParamterFailed();
				}
				// carid holds a scenario ID taken from Arg2. The scenario is fetched before the
				// key switch, so an unknown scenario yields an error for every key, including
				// unrecognised ones.
				scenario = Manager.GetScenarioByScenarioID(carid);
				if (scenario == null)
				{
					return Error_DataParseFailedByIntParamter(carid);
				}
				
				var key = Arg1;
				switch (key)
				{
					case "StoryCount":
						int ret = scenario.GetStoryCount();
						return ret.ToString();
					case "GroupCode":
						int gce = scenario.GetGroupCode();
						return gce.ToString();
					case "CardID":
						int cardid = scenario.GetCardID();
						return cardid.ToString();
					case "ObtainedFlag":
						int ObtainedFlag = scenario.GetObtainedFlag();
						return ObtainedFlag.ToString();
					case "ClassUpFlag":
						int ClassUpFlag = scenario.GetClassUpFlag();
						return ClassUpFlag.ToString();
					case "EventID":
						int EventID = scenario.GetEventID();
						return EventID.ToString();
					case "OpenedTime":
						string data = scenario.GetOpenedTime().ToString();
						return data.ToString();
					case "OpeningFlag":
						int OpeningFlag = scenario.GetOpeningFlag();
						return OpeningFlag.ToString();
					case "RankingEndFlag":
						int RankingEndFlag = scenario.GetRankingEndFlag();
						return RankingEndFlag.ToString();
					case "StoryNo":
					{
						StoryData storyDat = null;
						int pos = -1;
						if (!int.TryParse(Arg3, out pos)) 
						{
							return Error_IntParamterFailed();
						}
						// StoryNo takes Arg3 as a position in the scenario's story list and
						// returns that story's number. StoryStatus and SideStoryStatus below take
						// Arg3 as a story number, so a caller can feed this result into those
						// keys.
						storyDat = scenario.GetStoryByPos(pos);
						if (storyDat == null)
						{
							Error_DataParseFailedByIntParamter(pos);
							return Error_DataParseFailedByIntParamter(carid);
						}
						
						int storyNo = storyDat.GetNo();
						return storyNo.ToString();
					}
					case "StoryStatus":
					{
						StoryData updat = null;
						int pos = -1;
						if (!int.TryParse(Arg3, out pos)) 
						{
							return Error_IntParamterFailed();
						}
						// Lookup by story number, not position: Arg3 "3" means the story whose
						// number is 3 in this scenario; a missing story returns the error built
						// from carid.
						updat = scenario.GetStoryByStoryNo(pos);
						if (updat == null)
						{
							Error_DataParseFailedByIntParamter(pos);
							return Error_DataParseFailedByIntParamter(carid);
						}
						
						int StoryStatus = updat.GetStatus();
						return StoryStatus.ToString();
					}
					case "SideStoryStatus":
					{
						StoryData def = null;
						int pos = -1;
						if (!int.TryParse(Arg3, out pos)) 
						{
							return Error_IntParamterFailed();
						}
						def = scenario.GetStoryByStoryNo(pos);
						if (def == null)
						{
							Error_DataParseFailedByIntParamter(pos);
							return Error_DataParseFailedByIntParamter(carid);
						}
						
						int cetStatus = def.GetSideStoryStatus();
						return cetStatus.ToString();
					}
				}
				return default(string);
			}
			else if (typeCode == "ScenarioSettingInfo")
			{
				var key = Arg1;
				if (key == "LastScenarioID")
				{
					// Every ScenarioSettingInfo key ignores Arg2 to Arg5 and returns one Manager
					// value as text.
					int data = Manager.GetLastScenarioID();
					return data.ToString();
				}
				else if (key == "LastStoryNo")
				{
					string data = Manager.GetLastStoryNo().ToString();
					return data.ToString();
				}
				else if (key == "FlagLastScenarioStartAPISucceed")
				{
					string data = Manager.GetFlagLastScenarioStartAPISucceed().ToString();
					return data.ToString();
				}
				else if (key == "LastMainStoryNo")
				{
					string data = Manager.GetLastMainStoryNo().ToString();
					return data.ToString();
				}
				else if (key == "LastUnitScenarioID")
				{
					string data = Manager.GetLastUnitScenarioID().ToString();
					return data.ToString();
				}
				else if (key == "LastUnitStoryNo")
				{
					string data = Manager.GetLastUnitStoryNo().ToString();
					return data.ToString();
				}
				else if (key == "LastUnitStoryGroupCode")
				{
					string data = Manager.GetLastUnitStoryGroupCode().ToString();
					return data.ToString();
				}
				else if (key == "LastAffrecoScenarioID")
				{
					string data = Manager.GetLastAffrecoScenarioID().ToString();
					return data.ToString();
				}
				else if (key == "LastAffrecoStoryNo")
				{
					string data = Manager.GetLastAffrecoStoryNo().ToString();
					return data.ToString();
				}
				else if (key == "LastEventScenarioID")
				{
					string data = Manager.GetLastEventScenarioID().ToString();
					return data.ToString();
				}
				else if (key == "LastEventStoryNo")
				{
					string data = Manager.GetLastEventStoryNo().ToString();
					return data.ToString();
				}
				else if (key == "LastOffRecordUnit")
				{
					string data = Manager.GetLastOffRecordUnit().ToString();
					return data.ToString();
				}
				else
				{
					return default(string);
				}
			}
			else if (typeCode == "ScenarioTableData")
			{
				MST_Scenario_TableLineData dat = null;
				int id = -1;
				if (!int.TryParse(Arg2, out id)) 
				{
					return Error_IntParamterFailed();
				}
				// Unlike the runtime branches, a failed master table lookup in this branch and the
				// next two returns Error_CSVTable_Error_WithIntegerParam.
				dat = TotalDataManager.Instance.Table_Scenarios.GetScenarioDataByID(id);
				if (dat == null)
				{
					return Error_CSVTable_Error_WithIntegerParam(id);
				}
				
				var key = Arg1;
				switch (key)
				{
					case "ScenarioID":
						int ScenarioID = dat.GetScenarioID();
						return ScenarioID.ToString();
					case "ScenarioTypeCode":
						int ScenarioTypeCode = dat.GetScenarioTypeCode();
						return ScenarioTypeCode.ToString();
					case "GroupCode":
						int GroupCode = dat.GetGroupCode();
						return GroupCode.ToString();
					case "CardID":
						int CardID = dat.GetCardID();
						return CardID.ToString();
					case "EventID":
						int EventID = dat.GetEventID();
						return EventID.ToString();
					case "Status":
						int Status = dat.GetStatus();
						return Status.ToString();
					case "OpenedTime":
						string OpenedTime = dat.GetOpenedTime().ToString();
						return OpenedTime.ToString();
					case "ClosedTime":
						string ClosedTime = dat.GetClosedTime().ToString();
						return ClosedTime.ToString();
					case "ScenarioName":
						string ScenarioName = dat.GetScenarioName().ToString();
						return ScenarioName.ToString();
				}
				return default(string);
			}
			else if (typeCode == "StoryTableData")
			{
				MST_Story_TableLineData dat = null;
				int id = -1;
				if (!int.TryParse(Arg2, out id)) 
				{
					return Error_IntParamterFailed();
				}
				dat = TotalDataManager.Instance.Table_Stories.GetStoryDataByID(id);
				if (dat == null)
				{
					return Error_CSVTable_Error_WithIntegerParam(id);
				}
				
				var key = Arg1;
				switch (key)
				{
					// Arg2 is the StoryID that keys the story table; the
					// StoryTableDataByScenarioIDandStoryNo branch reaches this switch with the ID
					// it resolved.
					case "StoryID":
						int StoryID = dat.GetStoryID();
						return StoryID.ToString();
					case "ScenarioID":
						string ScenarioID = dat.GetScenarioID().ToString();
						return ScenarioID.ToString();
					case "SequenceNo":
						string SequenceNo = dat.GetSequenceNo().ToString();
						return SequenceNo.ToString();
					case "Status":
						string Status = dat.GetStatus().ToString();
						return Status.ToString();
					case "StoryName":
						string StoryName = dat.GetStoryName().ToString();
						return StoryName.ToString();
					case "StoryDescription":
						string StoryDescription = dat.GetStoryDescription().ToString();
						return StoryDescription.ToString();
					case "ReadRewardID":
						string ReadRewardID = dat.GetReadRewardID().ToString();
						return ReadRewardID.ToString();
					case "SideStoryFlag":
						string SideStoryFlag = dat.GetSideStoryFlag().ToString();
						return SideStoryFlag.ToString();
					case "SideReadRewardID":
						string SideReadRewardID = dat.GetSideReadRewardID().ToString();
						return SideReadRewardID.ToString();
				}
				return default(string);
			}
			else if (typeCode == "StoryTableDataByScenarioIDandStoryNo")
			{
				MST_Story_TableLineData dat = null;
				int scanid = -1;
				if (!int.TryParse(Arg2, out scanid)) 
				{
					return Error_IntParamterFailed();
				}
				int strno = -1;
				if (!int.TryParse(Arg3, out strno)) 
				{
					return Error_IntParamterFailed();
				}
				// Both Arg2 (scenario ID) and Arg3 (story number) must parse; if no row matches,
				// the error names the scenario ID only.
				dat = TotalDataManager.Instance.Table_Stories.GetStoryDataByScenarioIDandStoryNo(scanid, strno);
				if (dat == null)
				{
					return Error_CSVTable_Error_WithIntegerParam(scanid);
				}
				
				// Delegates the field read: SetTypeCode is called with StoryTableData so that the
				// recursive Take goes to that branch, with Arg1 unchanged and the found StoryID as
				// Arg2. Example: Arg1 "StoryName", Arg2 "10" and Arg3 "2" find the row for
				// scenario 10, story 2, and then return its StoryName through its StoryID. The
				// type code set here is not restored afterwards.
				SetTypeCode("StoryTableData");
				return Take(Arg1, dat.GetStoryID().ToString());
			}
			else if (typeCode == "CardScenarioInfo")
			{
				int cardid = -1;
				if (!int.TryParse(Arg2, out cardid)) 
				{
					return Error_IntParamterFailed();
				}
				MST_Character_Card_TableLineData carddat = null;
				// The card master row supplies the rarity code, which CodeDefManager maps to a
				// CardRarity. This happens before the key is checked, so an unknown card ID fails
				// every key.
				carddat = TotalDataManager.Instance.Table_Cards.GetCardDataByCardID(cardid);
				if (carddat == null)
				{
					return Error_DataParseFailedByIntParamter(cardid);
				}
				
				CardRarity crar = SingletonMonoBehaviour<CodeDefManager>.Instance.GetCardRarityFromIntCode(carddat.GetRarity());
				var key = Arg1;
				if (key == "AffrecoScenarioCount")
				{
					// The count comes from a rarity-based constant table, not from the runtime
					// scenarios.
					return Constant_Table.GetOffrecoStoryCountByRarity(crar).ToString();
				}
				else if (key == "AffrecoScenarioReadableCount")
				{
					// A card with no matching scenario returns the error built from the card ID.
					ScenarioData scenidat = SingletonMonoBehaviour<ScenarioDataManager>.Instance.GetAffurecoScenarioWithCertainCardID(cardid);
					if (scenidat == null)
					{
						return Error_DataParseFailedByIntParamter(cardid);
					}
					
					return scenidat.GetReadableCount().ToString();
				}
				else if (key == "AffrecoIntimacyCriteria")
				{
					int bystrno = -1;
					if (!int.TryParse(Arg3, out bystrno)) 
					{
						return Error_IntParamterFailed();
					}
					// Arg3 is a story number; the criterion depends on both the card's rarity and
					// that number.
					return Constant_Table.GetOffrecoRequestByStoryNo(crar, bystrno).ToString();
				}
				else
				{
					return default(string);
				}
			}
			else if (typeCode == "MainScenarioInfo")
			{
				int storyid = -1;
				int storyno = -1;
				// Both Arg2 and Arg3 must parse before the key is examined, here and in the unit
				// and event branches.
				if (!int.TryParse(Arg2, out storyid)) 
				{
					return Error_IntParamterFailed();
				}
				if (!int.TryParse(Arg3, out storyno)) 
				{
					return Error_IntParamterFailed();
				}
				
				var key = Arg1;
				if (key == "UserRankCriteria")
				{
					// The table result is already a string and is returned without further
					// formatting.
					string re = TotalDataManager.Instance.Table_UserRanks.GetUserRankByScenarioIDandStoryNo(storyid, storyno);
					return re;
				}
				else
				{
					return default(string);
				}
			}
			else if (typeCode == "UnitScenarioInfo")
			{
				int storyid = -1;
				int storyno = -1;
				if (!int.TryParse(Arg2, out storyid)) 
				{
					return Error_IntParamterFailed();
				}
				if (!int.TryParse(Arg3, out storyno)) 
				{
					return Error_IntParamterFailed();
				}
				
				var key = Arg1;
				if (key == "UnitRankCriteria")
				{
					string re = TotalDataManager.Instance.Table_U_Ranks.GetUnitRankByScenarioIDandStoryNo(storyid, storyno);
					return re;
				}
				else
				{
					return default(string);
				}
			}
			else if (typeCode == "EventScenarioInfo")
			{
				int storyid = -1;
				int storyno = -1;
				if (!int.TryParse(Arg2, out storyid)) 
				{
					return Error_IntParamterFailed();
				}
				if (!int.TryParse(Arg3, out storyno)) 
				{
					return Error_IntParamterFailed();
				}
				
				var key = Arg1;
				if (key == "EventRankCriteria")
				{
					// Arg2 is passed to SearchEventID as the search key, and the result is
					// converted to text.
					string re = TotalDataManager.Instance.Table_Event_Achievement.SearchEventID(storyid).ToString();
					return re;
				}
				else
				{
					return default(string);
				}
			}
			else
			{
				return default(string);
			}
		}
	}
}
