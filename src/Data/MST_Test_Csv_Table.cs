/*
 * Loads a CSV with a row ID, a status and six test columns into a dictionary keyed by row ID,
 * logging at each step. ParseAllLines takes the first row as the header, and SetupPrimitives maps
 * its known column names to primitive names. Each following row becomes an
 * MST_Test_Csv_TableLineData, whose LinkData fills public fields by those names. Rows whose status
 * code is 0 are left out.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using fentaNor;

namespace Data
{
    public class MST_Test_Csv_Table : BaseTableData
    {
		/// <summary>
		/// Keyed by RowId; only rows with a non-zero status code are stored.
		/// </summary>
		public Dictionary<int, MST_Test_Csv_TableLineData> MST_Test_Csv_TableData;		
        
		public MST_Test_Csv_Table(MonoBehaviour master) : base(master)
        {
			FileName = "mst_test_csv.csv";
			this.CSVURL += this.FileName;
			MST_Test_Csv_TableData = new Dictionary<int, MST_Test_Csv_TableLineData>();
        }

		/// <summary>
		/// Logs the requested ID and every stored key at error level before the lookup, so each
		/// call writes one log line per stored row. It returns null for an unknown ID.
		/// </summary>
		public MST_Test_Csv_TableLineData GetItemDataByID(int ID)
		{
			Debug.LogError("CsvTest.ID:" + ID);
			foreach(KeyValuePair<int, MST_Test_Csv_TableLineData> item in MST_Test_Csv_TableData)
			{
				Debug.LogError("CsvTest.tableData.Key" + item.Key);
			}
			MST_Test_Csv_TableLineData tableData;
			return MST_Test_Csv_TableData.TryGetValue(ID, out tableData) ? tableData : null;
		}

        public override void ParseAllLines()
		{
			Debug.Log("CsvTest.ParseAllLinesします！：");
			this.MST_Test_Csv_TableData.Clear();
			MST_Test_Csv_TableLineData line;

			int ret = 0;

			// Each header token is logged before SetupPrimitives sees it.
			string[] tokens = this.GetToken(this.RowData[0],0);
			for(int test = 0; test < tokens.Length; test++)
			{
				Debug.Log("CsvTest.ついにここです。 tokens[i]：" + tokens[test]);
			}
			this.SetupPrimitives(tokens);
			Debug.Log("CsvTest.ParseAllLinesのなか１。RowData.Length" + this.RowData.Length);
			for (int i = 1; i < this.RowData.Length; ++i)
			{
				line = new MST_Test_Csv_TableLineData();
				ret = line.ParseLineAndLinkData(this.Primitives, RowData[i]);
				// A result of 1 stops parsing at this row; rows added earlier remain stored.
				if(ret == 1)
				{
					Debug.Log("<color=\"Red\">MST_Test_Csv_Table.ParseAllLines Failed item count not enough </color>");
					return;
				}
				if(line.GetStatus() == 0) continue;
				Debug.Log("LineData.GetRowId()" + line.GetRowId() + ", LineData:" + line);
				// Add throws on a repeated RowId, and the exception leaves ParseAllLines.
				MST_Test_Csv_TableData.Add(line.GetRowId(), line);
			}
			Debug.Log("CsvTest.ParseAllLinesしました！：");
		}

		/// <summary>
		/// Only the eight listed column names produce primitives, and TestStatus_6 is the only
		/// string column among them.
		/// </summary>
		public override void SetupPrimitives(string[] header)
        {
			Debug.Log("CsvTest.header.Length：" + header.Length);
			for (int i = 0; i < header.Length; ++i)
			{
				switch (header[i])
				{
					case "row_id" : this.AddPrimitive(TableDataType.Integer, "RowId"); break;
					case "status_code" : this.AddPrimitive(TableDataType.Integer, "StatusCode"); break;
					case "test_status_1" : this.AddPrimitive(TableDataType.Integer, "TestStatus_1"); break;
					case "test_status_2" : this.AddPrimitive(TableDataType.Integer, "TestStatus_2"); break;
					case "test_status_3" : this.AddPrimitive(TableDataType.Integer, "TestStatus_3"); break;
					case "test_status_4" : this.AddPrimitive(TableDataType.Integer, "TestStatus_4"); break;
					case "test_status_5" : this.AddPrimitive(TableDataType.Integer, "TestStatus_5"); break;
					case "test_status_6" : this.AddPrimitive(TableDataType.String, "TestStatus_6"); break;
				}
			}
        }
    }

    /// <summary>
    /// One record with public fields. The constructor does nothing, so fields that are never linked
    /// keep their C# defaults (0, or null for TestStatus_6).
    /// </summary>
    public class MST_Test_Csv_TableLineData : TableLine
    {
		public int RowId;
		public int StatusCode;
		public int TestStatus_1;
		public int TestStatus_2;
		public int TestStatus_3;
		public int TestStatus_4;
		public int TestStatus_5;
		public string TestStatus_6;

        public MST_Test_Csv_TableLineData()
        {
        }

        /// <summary>
        /// Copies Items[i] into the field named by Primitives[i].Name, logging each name. It always
        /// returns 0, so this method by itself never reports a short row.
        /// </summary>
        public override int LinkData(List<TablePrimitive> Primitives)
        {
			Debug.Log("CsvTest.LinkDataします！：");
			int i = 0;
			for (i = 0; i < Primitives.Count; ++i)
			{
				Debug.Log("CsvTest.Primitives[i].Name：" + Primitives[i].Name);
				switch (Primitives[i].Name)
				{
					case "RowId": this.RowId = Items[i].Take<int>(); break;
					case "StatusCode": this.StatusCode = Items[i].Take<int>(); break;
					case "TestStatus_1": this.TestStatus_1 = Items[i].Take<int>(); break;
					case "TestStatus_2": this.TestStatus_2 = Items[i].Take<int>(); break;
					case "TestStatus_3": this.TestStatus_3 = Items[i].Take<int>(); break;
					case "TestStatus_4": this.TestStatus_4 = Items[i].Take<int>(); break;
					case "TestStatus_5": this.TestStatus_5 = Items[i].Take<int>(); break;
					case "TestStatus_6": this.TestStatus_6 = Items[i].Take<string>(); break;
				}
			}
			Debug.Log("CsvTest.LinkDataしました！：");
			return 0;
        }

		public void SetRowId(int inRowId) { this.RowId = inRowId; }
		public int GetRowId() { return this.RowId; }
		/// <summary>
		/// This status accessor pair is named SetStatus/GetStatus but reads and writes StatusCode,
		/// which ParseAllLines uses to skip rows.
		/// </summary>
		public void SetStatus(int inStatusCode) { this.StatusCode = inStatusCode; }
		public int GetStatus() { return this.StatusCode; }
		public void SetTestStatus1(int inTestStatus_1) { this.TestStatus_1 = inTestStatus_1; }
		public int GetTestStatus1() { return this.TestStatus_1; }
		public void SetTestStatus2(int inTestStatus_2) { this.TestStatus_2 = inTestStatus_2; }
		public int GetTestStatus2() { return this.TestStatus_2; }
		public void SetTestStatus3(int inTestStatus_3) { this.TestStatus_3 = inTestStatus_3; }
		public int GetTestStatus3() { return this.TestStatus_3; }
		public void SetTestStatus4(int inTestStatus_4) { this.TestStatus_4 = inTestStatus_4; }
		public int GetTestStatus4() { return this.TestStatus_4; }
		public void SetTestStatus5(int inTestStatus_5) { this.TestStatus_5 = inTestStatus_5; }
		public int GetTestStatus5() { return this.TestStatus_5; }
		public void SetTestStatus6(string inTestStatus_6) { this.TestStatus_6 = inTestStatus_6; }
		public string GetTestStatus6() { return this.TestStatus_6; }
    }
}
