/*
 * Loads the story master CSV into a dictionary of line objects keyed by story ID, and answers
 * lookups on it. ParseAllLines reads the first row as the header, and SetupPrimitives turns each
 * known column name into a named primitive. Each later row becomes an MST_Story_TableLineData,
 * whose LinkData copies the values into fields by those names. Rows with status 0 are dropped, so
 * lookups only ever see rows with a non-zero status. The lookups read the dictionary filled by the
 * last ParseAllLines call and return null when nothing matches.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using fentaNor;

namespace Data
{
	public class MST_Story_Table : BaseTableData
	{
		
		/// <summary>
		/// Keyed by StoryID (from the row_id column); it holds only the rows whose status was not 0
		/// at the last parse.
		/// </summary>
		public Dictionary<int, MST_Story_TableLineData> MST_Story_TableData;		
        
		public MST_Story_Table(MonoBehaviour master) : base(master)
		{

			FileName = "mst_story.csv";
			// Appends the file name to whatever CSVURL holds after the base constructor has run.
			this.CSVURL += this.FileName;
			MST_Story_TableData = new Dictionary<int, MST_Story_TableLineData>();
		}

		/// <summary>
		/// Empties the parsed rows; every lookup returns null until ParseAllLines runs again.
		/// </summary>
		public void Refresh()
		{
			MST_Story_TableData.Clear();
		}

		public MST_Story_TableLineData GetStoryDataByID(int ID)
		{
			MST_Story_TableLineData tableData;
			return MST_Story_TableData.TryGetValue(ID, out tableData) ? tableData : null;
		}
		/// <summary>
		/// A linear scan matching SequenceNo (not StoryID) together with ScenarioID. If several
		/// rows match, the first in dictionary enumeration order wins, and null comes back when
		/// none does.
		/// </summary>
		public MST_Story_TableLineData GetStoryDataByScenarioIDandStoryNo(int ScenarioID, int StoryNo)
		{
			foreach(MST_Story_TableLineData data in MST_Story_TableData.Values)
			{
				if (ScenarioID == data.GetScenarioID()
							&& StoryNo == data.GetSequenceNo())
				{
					return data;
				}
			}
			return null;
		}

		/// <summary>
		/// Maps CSV column names to the primitive names that LinkData switches on. The two sets of
		/// strings must stay identical, or the field silently keeps its Refresh default. Columns
		/// not listed here add no primitive.
		/// </summary>
		public override void SetupPrimitives(string[] header)
		{
			this.ClearPrimitive();
			for (int i = 0; i < header.Length; ++i)
			{
				switch (header[i])
				{
					case "row_id": this.AddPrimitive(TableDataType.Integer, "StoryID"); break; //Story ID //物語ID
					case "scenario_id": this.AddPrimitive(TableDataType.Integer, "ScenarioID"); break; //Scenario ID //シナリオID
					case "sequence_no": this.AddPrimitive(TableDataType.Integer, "SequenceNo"); break; //Story Number in the scenario.
					case "status_code": this.AddPrimitive(TableDataType.Integer, "Status"); break; //Status Code //ステータス
					case "story_name": this.AddPrimitive(TableDataType.String, "StoryName"); break; //Story Name //物語名
					case "story_desc": this.AddPrimitive(TableDataType.String, "StoryDescription"); break; //Story Description //ストーリー　概要
					case "read_reward_id": this.AddPrimitive(TableDataType.Integer, "ReadRewardID"); break; //Read Reward ID //リード報酬ID
					case "side_story_flag": this.AddPrimitive(TableDataType.Integer, "SideStoryFlag"); break; //Side Story Flag //サイドストーリーフラグ
					case "side_read_reward_id": this.AddPrimitive(TableDataType.Integer, "SideReadRewardID"); break; //Side Read Reward ID //サイドリード報酬ID
				}
			}
		}

		/// <summary>
		/// Rebuilds the dictionary from RowData: row 0 is the header, and rows 1 onward are
		/// records.
		/// </summary>
		public override void ParseAllLines()
		{
			this.MST_Story_TableData.Clear();
			MST_Story_TableLineData line;

			int ret = 0;

			string[] tokens = this.GetToken(this.RowData[0],0);
			this.SetupPrimitives(tokens);
			for (int i = 1; i < this.RowData.Length; ++i)
			{
				line = new MST_Story_TableLineData();
				ret = line.ParseLineAndLinkData(this.Primitives, RowData[i]);
				// A result of 1 aborts the whole parse; rows already added stay in the dictionary,
				// and later rows are never read.
				if(ret == 1)
				{
					Debug.Log("<color=\"Red\">MST_Story_Table.ParseAllLines Failed item count not enough </color>");
					return;
				}
				// Status 0 marks an unused row, so it is skipped before it can claim its ID in the
				// dictionary.
				if(line.GetStatus() == 0) continue;
				// Dictionary.Add throws on a repeated StoryID, and nothing here catches it, so a
				// duplicate ends the parse with an exception.
				MST_Story_TableData.Add(line.GetStoryID(), line);
			}
		}
        
		/// <summary>
		/// Logs the number of kept rows against the raw row count, then logs each row; the return
		/// value is always null.
		/// </summary>
		public string[] Print()
		{
			string[] retStr = null;
			Debug.Log(FileName + "-Total Check, now[" + MST_Story_TableData.Count + "] parsed,[" + this.RowData.Length + "] row :");
			foreach (MST_Story_TableLineData line in MST_Story_TableData.Values)
			{
				line.Print();
			}
			return retStr;
		}
	}

	/// <summary>
	/// One story row. Every field starts at its Refresh value (0 or an empty string) and is
	/// overwritten only for columns that appear in the header.
	/// </summary>
	public class MST_Story_TableLineData : TableLine
	{
		// Story ID
		private int StoryID;
		// Scenario ID
		private int ScenarioID;
		// Story Number in the scenario.
		private int SequenceNo;
		// Status Code
		private int Status;
		// Story Name
		private string StoryName;
		// Story Description
		private string StoryDescription;
		// Read Reward ID
		private int ReadRewardID;
		// Side Story Flag
		private int SideStoryFlag;
		// Side Read Reward ID
		private int SideReadRewardID;

		public MST_Story_TableLineData()
		{
			this.Refresh();
		}
        
		public string Print()
		{
			string ret = string.Empty;
			ret = ">> ";
			ret+=StoryID + ",";
			ret+=ScenarioID + ",";
			ret+=SequenceNo + ",";
			ret+=Status + ",";
			ret+=StoryName + ",";
			ret+=StoryDescription + ",";
			ret+=ReadRewardID + ",";
			ret+=SideStoryFlag + ",";
			ret+=SideReadRewardID + ",";
			Debug.Log(ret);
			return ret;
		}
        
		public void Refresh()
		{
			this.StoryID = 0;
			this.ScenarioID = 0;
			this.SequenceNo = 0;
			this.Status = 0;
			this.StoryName = string.Empty;
			this.StoryDescription = string.Empty;
			this.ReadRewardID = 0;
			this.SideStoryFlag = 0;
			this.SideReadRewardID = 0;
		}
        
		/// <summary>
		/// Index i walks Primitives and reads Items at the same index; the return value is always
		/// 0.
		/// </summary>
		public override int LinkData(List<TablePrimitive> Primitives)
		{
			int i = 0;
			for (i = 0; i < Primitives.Count; ++i)
			{
				switch (Primitives[i].Name)
				{
					case "StoryID": this.StoryID = Items[i].Take<int>(); break; // Story ID
					case "ScenarioID": this.ScenarioID = Items[i].Take<int>(); break; // Scenario ID
					case "SequenceNo": this.SequenceNo = Items[i].Take<int>(); break; // Story Number in the scenario.
					case "Status": this.Status = Items[i].Take<int>(); break; // Status Code
					case "StoryName": this.StoryName = Items[i].Take<string>(); break; // Story Name
					case "StoryDescription": this.StoryDescription = Items[i].Take<string>(); break; // Story Description
					case "ReadRewardID": this.ReadRewardID = Items[i].Take<int>(); break; // Read Reward ID
					case "SideStoryFlag": this.SideStoryFlag = Items[i].Take<int>(); break; // Side Story Flag
					case "SideReadRewardID": this.SideReadRewardID = Items[i].Take<int>(); break; // Side Read Reward ID
				}
			}
			return 0;			
		}

		public void SetStoryID(int inStoryID) { this.StoryID = inStoryID; }
		public int GetStoryID() { return this.StoryID; }
		public void SetScenarioID(int inScenarioID) { this.ScenarioID = inScenarioID; }
		public int GetScenarioID() { return this.ScenarioID; }
		public void SetSequenceNo(int inSequenceNo) { this.SequenceNo = inSequenceNo; }
		public int GetSequenceNo() { return this.SequenceNo; }
		public void SetStatus(int inStatus) { this.Status = inStatus; }
		public int GetStatus() { return this.Status; }
		public void SetStoryName(string inStoryName) { this.StoryName = inStoryName; }
		public string GetStoryName() { return this.StoryName; }
		public void SetStoryDescription(string inStoryDescription) { this.StoryDescription = inStoryDescription; }
		public string GetStoryDescription() { return this.StoryDescription; }
		public void SetReadRewardID(int inReadRewardID) { this.ReadRewardID = inReadRewardID; }
		public int GetReadRewardID() { return this.ReadRewardID; }
		public void SetSideStoryFlag(int inSideStoryFlag) { this.SideStoryFlag = inSideStoryFlag; }
		public int GetSideStoryFlag() { return this.SideStoryFlag; }
		public void SetSideReadRewardID(int inSideReadRewardID) { this.SideReadRewardID = inSideReadRewardID; }
		public int GetSideReadRewardID() { return this.SideReadRewardID; }
	}
}
