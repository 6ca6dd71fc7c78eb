/*
 * Loads the unit rank master CSV into a dictionary keyed by rank row ID and answers rank queries
 * for a unit. The lookups share the private list TmpRankList: RefreshList refills it from the
 * dictionary, optionally filtered to one unit, and sorts it by UnitRank. Each query method calls
 * RefreshList before scanning, so the list reflects only the latest query. The experience lookups
 * assume that UnitRankStartExp grows with UnitRank within a unit.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using fentaNor;


namespace Data
{
    public class MST_U_Rank_Table : BaseTableData
    {
		public Dictionary<int, MST_U_Rank_TableLineData> MST_U_Rank_TableData;
		/// <summary>
		/// A scratch list rebuilt by every RefreshList call; its contents belong to whichever query
		/// ran last.
		/// </summary>
		private List<MST_U_Rank_TableLineData> TmpRankList = new List<MST_U_Rank_TableLineData>();

		public MST_U_Rank_Table(MonoBehaviour master) : base(master)
		{
			FileName = "mst_u_rank.csv";
			this.CSVURL += this.FileName;
			MST_U_Rank_TableData = new Dictionary<int, MST_U_Rank_TableLineData>();
		}

		public void Refresh()
		{
			MST_U_Rank_TableData.Clear();
		}

		public MST_U_Rank_TableLineData GetUnitRankDataByID(int ID)
		{
			MST_U_Rank_TableLineData tableData;
			return MST_U_Rank_TableData.TryGetValue(ID, out tableData) ? tableData : null;
		}
		  

	
		// Init all primitives
		public override void SetupPrimitives(string[] header)
        {
			this.ClearPrimitive();
			for (int i = 0; i < header.Length; ++i)
			{
				switch (header[i])
				{
					case "row_id": this.AddPrimitive(TableDataType.Integer, "UnitRankID"); break; //The identification number. //識別番号。
					case "group_code": this.AddPrimitive(TableDataType.Integer, "UnitID"); break; //Unit ID. //ユニットID。
					case "sequence_no": this.AddPrimitive(TableDataType.Integer, "UnitRank"); break; //Unit Rank. //ユニットの等級。
					case "status_code": this.AddPrimitive(TableDataType.Integer, "Status"); break; //Status Code //ステータス
					case "u_rank_start_exp": this.AddPrimitive(TableDataType.Integer, "UnitRankStartExp"); break; //The amount of value for beginning rank.
					case "release_scenario_id": this.AddPrimitive(TableDataType.Integer, "ReleaseScenarioID"); break; //Release scenario ID. //リリースシナリオID。
					case "release_story_no": this.AddPrimitive(TableDataType.Integer, "ReleaseStoryNo"); break; //Release story No. //リリースストーリーNo。
					case "u_rank_up_reward_id": this.AddPrimitive(TableDataType.Integer, "UnitRankUpRewardID"); break; //Refer to the reward table. //報酬表を参照してください。
				}
			}
        }
        
		public override void ParseAllLines()
        {
			MST_U_Rank_TableData.Clear();
			MST_U_Rank_TableLineData line;

			int ret = 0;

			// Any exception while parsing, such as one from Dictionary.Add on a repeated
			// UnitRankID, is logged and swallowed, leaving the rows added before it in place.
			try
			{
				string[] tokens = this.GetToken(this.RowData[0],0);
				this.SetupPrimitives(tokens);
				for (int i = 1; i < this.RowData.Length; ++i)
				{
					line = new MST_U_Rank_TableLineData();
					ret = line.ParseLineAndLinkData(this.Primitives, RowData[i]);
					if(ret == 1)
					{
						Debug.Log("<color=\"Red\">MST_U_Rank_Table.ParseAllLines Failed item count not enough </color>");
						return;
					}
					// Rows with status 0 are dropped before insertion, so no query can return
					// them.
					if(line.GetStatus() == 0) continue;
					MST_U_Rank_TableData.Add(line.GetUnitRankID(), line);
				}
			}
			catch (System.Exception err)
			{
				Debug.LogError(err);
			}

			return;
		}
        
		public string[] Print()
		{
			string[] retStr = null;
			Debug.Log(FileName + "-Total Check, now[" + MST_U_Rank_TableData.Count + "] parsed,[" + this.RowData.Length + "] row :");
			foreach (MST_U_Rank_TableLineData line in MST_U_Rank_TableData.Values)
			{
				line.Print();
			}
			return retStr;
		}
		public void CheckList()
		{
			RefreshList();
			for (int i = 0; i < TmpRankList.Count; i++)
			{
				Debug.Log(", UnitRank=" + TmpRankList[i].GetUnitRank()
						+ ", Start =" + TmpRankList[i].GetUnitRankStartExp()
						+ ",");
			}
		}
		/// <summary>
		/// A UnitID of -1 means all units. The result is ordered by UnitRank ascending, and OrderBy
		/// keeps dictionary order among rows with equal ranks.
		/// </summary>
		public void RefreshList(int UnitID = -1)
		{
			TmpRankList.Clear();

			if (UnitID == -1)
			{
				foreach (MST_U_Rank_TableLineData data in MST_U_Rank_TableData.Values)
				{
					TmpRankList.Add(data);
				}
			}
			else
			{
				foreach (MST_U_Rank_TableLineData data in MST_U_Rank_TableData.Values)
				{
					if (data.GetUnitID() != UnitID) continue;
					TmpRankList.Add(data);
				}
			}
			TmpRankList = TmpRankList.OrderBy(o => o.GetUnitRank()).ToList();
		}
		/// <summary>
		/// Packs an ID and a rank into one number: ID 12 and rank 3 give 12003. Ranks of 1000 or
		/// more would overlap the next ID, since 1*1000+1000 equals 2*1000+0.
		/// </summary>
		public int CreateWeightedID(int ID, int Rank)
		{
			return ID * 1000 + Rank;
		}
		public MST_U_Rank_TableLineData GetUnitRankDataByGroupIDAndUnitRank(int GroupID, int UnitRank)
		{
			return GetCurrentUnitRankDataByWeightedID(CreateWeightedID(GroupID, UnitRank));
		}

		/// <summary>
		/// Scans the rows of all units and returns the first whose GetWeightedID equals the
		/// argument, or null if none does.
		/// </summary>
		public MST_U_Rank_TableLineData GetCurrentUnitRankDataByWeightedID(int WeightedID)
		{
			MST_U_Rank_TableLineData retData = null;
			RefreshList();
			for (int i = 0; i < TmpRankList.Count; i++)
			{
				if (TmpRankList[i].GetWeightedID() != WeightedID) continue;
				return TmpRankList[i];
			}
			return retData;
		}

		public MST_U_Rank_TableLineData GetCurrentUnitRankDataByRank(int UnitID, int Rank)
		{
			MST_U_Rank_TableLineData retData = null;
			RefreshList(UnitID);
			for (int i = 0; i < TmpRankList.Count; i++)
			{
				if (TmpRankList[i].GetUnitRank() != Rank) continue;
				return TmpRankList[i];
			}
			return retData;

		}
		/// <summary>
		/// Walks the ranks in ascending order and keeps the last one whose start exp is at or below
		/// Exp. With start exps 0, 100 and 250, Exp 180 returns the rank starting at 100; an Exp
		/// below the first start returns null.
		/// </summary>
		public MST_U_Rank_TableLineData GetCurrentUnitRankDataByExp(int UnitID, int Exp)
		{
			MST_U_Rank_TableLineData retData = null;
			RefreshList(UnitID);
			for (int i = 0; i < TmpRankList.Count; i++)
			{
				if (Exp >= TmpRankList[i].GetUnitRankStartExp())
				{
					retData = TmpRankList[i];
				}
				else
				{
					break;
				}
			}
			return retData;
		}
		/// <summary>
		/// Follows the sorted ranks while the start exp does not decrease and returns the last one
		/// reached; a unit with no rows gives null.
		/// </summary>
		public MST_U_Rank_TableLineData GetLastUnitRankData(int UnitID)
		{
			MST_U_Rank_TableLineData retData = null;
			RefreshList(UnitID);
			for (int i = 0; i < TmpRankList.Count; i++)
			{
				if (retData == null)
				{
					retData = TmpRankList[i];
				}
				else if (retData.GetUnitRankStartExp() <= TmpRankList[i].GetUnitRankStartExp())
				{
					retData = TmpRankList[i];
				}
				else
				{
					break;
				}
			}
			return retData;
		}
		/// <summary>
		/// Returns the row for the rank number one above the current rank for Exp. It gives null
		/// when Exp is below the first rank or no row has that next rank number.
		/// </summary>
		public MST_U_Rank_TableLineData GetNextUnitRankDataByExp(int UnitID, int Exp)
		{
			MST_U_Rank_TableLineData retData = null;
			MST_U_Rank_TableLineData rankData = null;
			rankData = GetCurrentUnitRankDataByExp(UnitID, Exp);
			if (rankData == null) return null;

			int rank = rankData.GetUnitRank();
			retData = GetCurrentUnitRankDataByRank(UnitID, rank+ 1);
			return retData;
		}

		/// <summary>
		/// マスターを参照して引数のシナリオIDとストーリーNoと一致するRankを返します。
		/// <para>ストーリーNoが0以下の場合、または該当が無い場合はnullを返します。</para>
		/// </summary>
		public string GetUnitRankByScenarioIDandStoryNo(int ScenarioID, int StoryNo)
		{
			if (StoryNo <= 0) return null;

			// The first match in dictionary enumeration order wins, and the rank is returned as a
			// string.
			foreach (MST_U_Rank_TableLineData data in MST_U_Rank_TableData.Values)
			{
				if (StoryNo == data.GetReleaseStoryNo()
							&& ScenarioID == data.GetReleaseScenarioID())
				{
					string ret = data.GetUnitRank().ToString();
					return ret;
				}
			}
			return null;
		}
	}
}
