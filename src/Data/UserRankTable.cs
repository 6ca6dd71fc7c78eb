/*
 * Loads the user rank CSV into a dictionary keyed by rank and answers experience-based rank
 * lookups. ParseAllLines, called by the base loader, maps the header through SetupPrimitives,
 * parses each row into a UserRankTableLineData and keeps rows whose status is not 0. It also
 * records the last row object in LastData. The experience queries all work on GetOrderedList, a
 * copy of the stored rows sorted by rank, and assume start experience rises with rank.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;


namespace Data
{
	public class UserRankTable : BaseTableData
	{
		public Dictionary<int,UserRankTableLineData> UserRankTableData;
		/// <summary>
		/// A completed ParseAllLines sets this to the last row object created, whether or not its
		/// status let it into the dictionary; an early return leaves the previous value.
		/// </summary>
		public UserRankTableLineData LastData;


		public UserRankTable( MonoBehaviour master ) :base( master )
		{
			FileName = "mst_rank.csv";
			CSVURL += FileName;
			UserRankTableData = new Dictionary<int, UserRankTableLineData>();
		}
		
		public void Refresh()
		{
			UserRankTableData.Clear();

		}

		public UserRankTableLineData GetUserRankDataByRank(int rank)
		{
			UserRankTableLineData target;
			if (UserRankTableData.TryGetValue(rank, out target))
			{
				return target;
			}
			else
			{
				return null;
			}
		}
		/// <summary>
		/// Unlike the voice table, unknown headers become String primitives named Unknown, so every
		/// column keeps a primitive and token counts still match; LinkData ignores them.
		/// </summary>
		public override void SetupPrimitives(string[] header)
		{
			ClearPrimitive();
			for (int count = 0; count < header.Length; count++)
			{
				switch(header[count])
				{
				case "row_id":
					AddPrimitive(TableDataType.Integer, "Rank");
					break;
				case "status_code":
					AddPrimitive(TableDataType.Integer, "Status");
					break;
				case "rank_start_exp":
					AddPrimitive(TableDataType.Integer, "RankStartExp");
					break;
				case "friend_count_max":
					AddPrimitive(TableDataType.Integer, "FriendCountMax");
					break;
				case "g1_stamina_max":
					AddPrimitive(TableDataType.Integer, "G1StaminaMax");
					break;
				case "release_scenario_id":
					AddPrimitive(TableDataType.Integer, "ReleaseScenarioID");
					break;
				case "release_story_no":
					AddPrimitive(TableDataType.Integer, "ReleaseStoryNo");
					break;
				case "rank_up_reward_id":
					AddPrimitive(TableDataType.Integer, "RankUpRewardID");
					break;
				default:
					AddPrimitive(TableDataType.String, "Unknown");
					break;
				}

			}
		}
			
		public override void ParseAllLines()
		{
			UserRankTableData.Clear();
			
			UserRankTableLineData data = null;
			int check = 0;

			// The header row is split without null padding, and data rows start at index 1.
			string[] RowHeader = GetToken(RowData[0]);
			SetupPrimitives(RowHeader);
			for (int count = 1; count < RowData.Length; count++)
			{
				data = new UserRankTableLineData();
				check = data.ParseLineAndLinkData(Primitives, RowData[count]);

				// The first unparseable row, such as an empty line, ends parsing and skips setting
				// LastData.
				if (check == 1)
				{
					Debug.Log("<color=\"Red\">UserRankTable.ParseAllLines Failed item count not enough </color>");
					return;
				}
 
 				if(data.GetStatus() == 0)
 				{
 					continue;
 				}
 
 				// row_id is stored as Rank, so it is the key. A duplicate throws, and
 				// LoadFromCache logs it without running the callback.
 				UserRankTableData.Add( data.GetRank(), data);
			}

			LastData = data;
		}

		public string[] Print()
		{
			string[] ret = null;
			Debug.Log(FileName + "-Total Check, now["+ UserRankTableData.Count + "] parsed,[" + RowData.Length + "] row :" );

			foreach (UserRankTableLineData data in UserRankTableData.Values)
			{
				data.Print();
			}

			return ret;
		}

		/// <summary>
		/// Returns a new list on each call, sorted ascending by rank, so callers can change it
		/// without touching the dictionary.
		/// </summary>
		public List<Data.UserRankTableLineData> GetOrderedList()
		{
			List<Data.UserRankTableLineData> tempList = new List<Data.UserRankTableLineData>();
			tempList.Clear();

			foreach (Data.UserRankTableLineData data in UserRankTableData.Values)
			{
				tempList.Add(data);
			}

			tempList = tempList.OrderBy(o => o.GetRank()).ToList();
			return tempList;
		}

		/// <summary>
		/// Keeps the last row whose start exp is at most Exp and stops at the first row above it.
		/// With start exps 0, 100 and 300 for ranks 1 to 3, Exp 150 gives rank 2. Exp below the
		/// first threshold gives null.
		/// </summary>
		public UserRankTableLineData GetUserRankTableLineData_Current_ByExp(float Exp)
		{
			UserRankTableLineData result = null;
			List<Data.UserRankTableLineData> orderedlist = GetOrderedList();

			if (orderedlist.Count == 0)
			{
				return null;
			}
			for (int rankcount = 0; rankcount < orderedlist.Count; rankcount++)
			{
				if (orderedlist[rankcount].GetRankStartExp() <= Exp)
				{
					result = orderedlist[rankcount];
				}
				else
				{
					break;
				}
			}

			return result;
		}

		/// <summary>
		/// Returns the first row whose start exp is above Exp. With start exps 0, 100 and 300, Exp
		/// 150 gives rank 3, while Exp 300 or more gives null because no row is above it.
		/// </summary>
		public UserRankTableLineData GetUserRankTableLineData_Next_ByExp(float Exp)
		{
			UserRankTableLineData result = null;
			List<Data.UserRankTableLineData> orderedlist = GetOrderedList();

			if (orderedlist.Count == 0)
			{
				return null;
			}
			for (int rankcount = 0; rankcount < orderedlist.Count; rankcount++)
			{
				if (orderedlist[rankcount].GetRankStartExp() <= Exp)
				{
					continue;
				}
				else
				{
					if (rankcount > orderedlist.Count - 1)
					{
						return null;
					}
					result = orderedlist[rankcount];
					break;
				}
			}

			return result;
		}

		/// <summary>
		/// Gives the highest rank, or null for an empty table.
		/// </summary>
		public UserRankTableLineData GetUserRankTableLineData_MAX()
		{

			List<Data.UserRankTableLineData> orderedlist = GetOrderedList();
			if (orderedlist.Count == 0)
			{
				return null;
			}

			return orderedlist[orderedlist.Count - 1];
		}

		/// <summary>
		/// StoryNo of 0 or below gives null. Otherwise the rank of the first row matching both
		/// values is returned as text, or null when none matches.
		/// </summary>
		public string GetUserRankByScenarioIDandStoryNo(int ScenarioID, int StoryNo)
		{
			if (StoryNo <= 0) 
			{ 
				return null; 
			}

			foreach (Data.UserRankTableLineData data in UserRankTableData.Values)
			{
				if(StoryNo == data.GetReleaseStoryNo() && ScenarioID == data.GetReleaseScenarioID())
				{
					return data.GetRank().ToString();
				}
			}
			return null;
		}
	}
}
