using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using fentaNor;
using System;

namespace Data
{
	/// <summary>
	/// Holds the enabled rows of the spot-talk CSV, keyed by row id, and builds conversation script
	/// file names from them.
	/// </summary>
	public class MST_Spot_Talk_Table : BaseTableData
	{
		
		public Dictionary<int, MST_Spot_Talk_TableLineData> MST_Spot_Talk_TableData;		
        
		public MST_Spot_Talk_Table(MonoBehaviour master) : base(master)
		{

			FileName = "mst_spot_talk.csv";
			// Appends the file name to the base URL, so this must run once per instance or the
			// name repeats in the URL.
			this.CSVURL += this.FileName;
			MST_Spot_Talk_TableData = new Dictionary<int, MST_Spot_Talk_TableLineData>();
		}

		public void Refresh()
		{
			MST_Spot_Talk_TableData.Clear();
		}

		public MST_Spot_Talk_TableLineData GetSpotTalkDataByID(int ID)
		{
			MST_Spot_Talk_TableLineData tableData;
			return MST_Spot_Talk_TableData.TryGetValue(ID, out tableData) ? tableData : null;
		}

		/// <summary>
		/// Scans every row on each call; the result order follows dictionary enumeration, not id
		/// order, and is empty when no row matches.
		/// </summary>
		public List<string> GetSpotTalkFileNamesByAreaCode(int AreaCode)
		{
			List<string> fileNames = new List<string>();

			foreach (var tableData in MST_Spot_Talk_TableData.Values)
			{
				if (AreaCode == tableData.GetAreaCode())
				{
					fileNames.Add(tableData.CreateFileName());
				}
			}
			return fileNames;
		}
		/// <summary>
		/// A row matches when the character is in either slot; a row with the same id in both slots
		/// is still added only once.
		/// </summary>
		public List<string> GetSpotTalkFileNamesByCharaID(int CharaID)
		{
			List<string> fileNames = new List<string>();

			foreach (var tableData in MST_Spot_Talk_TableData.Values)
			{
				if (CharaID == tableData.GetCharaID1() || CharaID == tableData.GetCharaID2())
				{
					fileNames.Add(tableData.CreateFileName());
				}
			}
			return fileNames;
		}

		/// <summary>
		/// Primitives are added in header order, so primitive i lines up with column i; unknown
		/// headers add nothing and shift the later columns' indexes.
		/// </summary>
		public override void SetupPrimitives(string[] header)
		{
			this.ClearPrimitive();
			for (int i = 0; i < header.Length; ++i)
			{
				switch (header[i])
				{
					case "row_id": this.AddPrimitive(TableDataType.Integer, "ID"); break; //ID //ID
					case "status_code": this.AddPrimitive(TableDataType.Integer, "Status"); break; //Status Code //ステータス
					case "opened_time": this.AddPrimitive(TableDataType.String, "OpenedTime"); break; //Opened Time //公開の時間
					case "closed_time": this.AddPrimitive(TableDataType.String, "ClosedTime"); break; //Closed Time //閉じる時間
					case "area_code": this.AddPrimitive(TableDataType.Integer, "AreaCode"); break; //Area Code //エリアコード
					case "character_id_1": this.AddPrimitive(TableDataType.Integer, "CharaID1"); break; //Character ID1 //キャラクターID1
					case "character_id_2": this.AddPrimitive(TableDataType.Integer, "CharaID2"); break; //Character ID2 //キャラクターID2
					case "character_pair_id": this.AddPrimitive(TableDataType.Integer, "PairID"); break; //Character Pair ID //キャラクターペアID
					case "character_talk_no": this.AddPrimitive(TableDataType.Integer, "TalkNo"); break; //Character talk No. //キャラクター会話番号
				}
			}
		}

		/// <summary>
		/// The first row is the header and sets the column layout; the data rows start at index 1.
		/// </summary>
		public override void ParseAllLines()
		{
			this.MST_Spot_Talk_TableData.Clear();
			MST_Spot_Talk_TableLineData line;

			int ret = 0;

			string[] tokens = this.GetToken(this.RowData[0],0);
			this.SetupPrimitives(tokens);
			for (int i = 1; i < this.RowData.Length; ++i)
			{
				line = new MST_Spot_Talk_TableLineData();
				ret = line.ParseLineAndLinkData(this.Primitives, RowData[i]);
				// A short row stops the whole parse, leaving only the rows read before it in the
				// table.
				if(ret == 1)
				{
					Debug.Log("<color=\"Red\">MST_Spot_Talk_Table.ParseAllLines Failed item count not enough </color>");
					return;
				}
				// Rows with status 0 are dropped, so lookups never see disabled records.
				if(line.GetStatus() == 0) continue;
				// Add throws on a repeated id, which aborts the parse at that row.
				MST_Spot_Talk_TableData.Add(line.GetID(), line);
			}
		}
        
		public string[] Print()
		{
			string[] retStr = null;
			Debug.Log(FileName + "-Total Check, now[" + MST_Spot_Talk_TableData.Count + "] parsed,[" + this.RowData.Length + "] row :");
			foreach (MST_Spot_Talk_TableLineData line in MST_Spot_Talk_TableData.Values)
			{
				line.Print();
			}
			return retStr;
		}
	}

	/// <summary>
	/// One spot-talk row; every field starts at 0 or an empty string until LinkData fills it.
	/// </summary>
	public class MST_Spot_Talk_TableLineData : TableLine
	{
		// The sequential number unique to each record.
		private int ID;
		// Defines whether the record is used or not. [ 1:used, 0:unused ].
		private int Status;
		// The time of opening.
		private string OpenedTime;
		// The time of closing.
		private string ClosedTime;
		// Defines the number of area.  area_code=エリアコード
		private int AreaCode;
		// Defines the identification code of the character1.
		private int CharaID1;
		// Defines the identification code of the character2.
		private int CharaID2;
		// Specifies the pair of the character.
		private int PairID;
		// Defines the number of the talk.
		private int TalkNo;

		public MST_Spot_Talk_TableLineData()
		{
			this.Refresh();
		}
        
		public string Print()
		{
			string ret = string.Empty;
			ret = ">> ";
			ret+=ID + ",";
			ret+=Status + ",";
			ret+=OpenedTime + ",";
			ret+=ClosedTime + ",";
			ret+=AreaCode + ",";
			ret+=CharaID1 + ",";
			ret+=CharaID2 + ",";
			ret+=PairID + ",";
			ret+=TalkNo + ",";
			Debug.Log(ret);
			return ret;
		}
        
		public void Refresh()
		{
			this.ID = 0;
			this.Status = 0;
			this.OpenedTime = string.Empty;
			this.ClosedTime = string.Empty;
			this.AreaCode = 0;
			this.CharaID1 = 0;
			this.CharaID2 = 0;
			this.PairID = 0;
			this.TalkNo = 0;
		}
        
		/// <summary>
		/// Columns are matched by primitive name, not position, so a header missing from the CSV
		/// leaves its field at the default.
		/// </summary>
		public override int LinkData(List<TablePrimitive> Primitives)
		{
			int i = 0;
			for (i = 0; i < Primitives.Count; ++i)
			{
				switch (Primitives[i].Name)
				{
					case "ID": this.ID = Items[i].Take<int>(); break; // The sequential number unique to each record.
					case "Status": this.Status = Items[i].Take<int>(); break; // Defines whether the record is used or not. [ 1:used, 0:unused ].
					case "OpenedTime": this.OpenedTime = Items[i].Take<string>(); break; // The time of opening.
					case "ClosedTime": this.ClosedTime = Items[i].Take<string>(); break; // The time of closing.
					case "AreaCode": this.AreaCode = Items[i].Take<int>(); break; // Defines the number of area.  area_code=エリアコード
					case "CharaID1": this.CharaID1 = Items[i].Take<int>(); break; // Defines the identification code of the character1.
					case "CharaID2": this.CharaID2 = Items[i].Take<int>(); break; // Defines the identification code of the character2.
					case "PairID": this.PairID = Items[i].Take<int>(); break; // Specifies the pair of the character.
					case "TalkNo": this.TalkNo = Items[i].Take<int>(); break; // Defines the number of the talk.
				}
			}
			return 0;
		}

		public void SetID(int inID) { this.ID = inID; }
		public int GetID() { return this.ID; }
		public void SetStatus(int inStatus) { this.Status = inStatus; }
		public int GetStatus() { return this.Status; }
		public void SetOpenedTime(string inOpenedTime) { this.OpenedTime = inOpenedTime; }
		public string GetOpenedTime() { return this.OpenedTime; }
		public void SetClosedTime(string inClosedTime) { this.ClosedTime = inClosedTime; }
		public string GetClosedTime() { return this.ClosedTime; }
		public void SetAreaCode(int inAreaCode) { this.AreaCode = inAreaCode; }
		public int GetAreaCode() { return this.AreaCode; }
		public void SetCharaID1(int inCharaID1) { this.CharaID1 = inCharaID1; }
		public int GetCharaID1() { return this.CharaID1; }
		public void SetCharaID2(int inCharaID2) { this.CharaID2 = inCharaID2; }
		public int GetCharaID2() { return this.CharaID2; }
		public void SetPairID(int inPairID) { this.PairID = inPairID; }
		public int GetPairID() { return this.PairID; }
		public void SetTalkNo(int inTalkNo) { this.TalkNo = inTalkNo; }
		public int GetTalkNo() { return this.TalkNo; }

		/// <summary>
		/// A PairID of 0 means a solo talk named by the first character; any other value names a
		/// pair talk by PairID.
		/// </summary>
		public string CreateFileName()
		{
			//エリア会話
			string retStr;

			// Pads single digits to two places: TalkNo 3 gives "03", 12 stays "12"; a negative
			// number is not padded.
			string talkNo = (TalkNo < 10) ? "0" + TalkNo.ToString() : TalkNo.ToString();
			//ソロ会話
			if (PairID == 0)
			{
				retStr = "area_soro"
						+"_"
						+SingletonMonoBehaviour<CodeDefManager>.Instance.GetCharaScenarioEnglishNameByCharaID(CharaID1)
						+"_story_"
						+talkNo;
			}
			//ペア会話
			else
			{
				retStr = "area_pair"
						+"_"
						+PairID
						+"_story_"
						+talkNo;
			}
			return retStr;
		}
    }
}
