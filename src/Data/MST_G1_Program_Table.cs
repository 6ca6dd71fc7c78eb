using System.Collections.Generic;
using fentaNor;
using UnityEngine;

namespace Data
{
    //! maintable
    public class MST_G1_Program_Table : BaseTableData
    {
        /// <summary>
        /// Keyed by ProgramID, which is the row_id column.
        /// </summary>
        public Dictionary<int, MST_G1_Program_TableLineData> MST_G1_Program_TableData;
        public MST_G1_Program_Table(MonoBehaviour master) : base(master)
        {
            FileName = "mst_g1_program.csv";
            CSVURL += FileName;

            MST_G1_Program_TableData = new Dictionary<int, MST_G1_Program_TableLineData>();
        }

        public void Refresh()
        {
            MST_G1_Program_TableData.Clear();
        }

        //! 番組データをIDで取得する
        public MST_G1_Program_TableLineData GetG1ProgramDataByID(int ID)
        {
            MST_G1_Program_TableLineData stageData;
            if (MST_G1_Program_TableData.TryGetValue(ID, out stageData)) return stageData;

            return null;
        }

        //! データ パーサー設定 各行の要素のみ
        public override void SetupPrimitives(string[] header)
        {
            ClearPrimitive();

            for (int j = 0; j < header.Length; j++)
            {
                switch (header[j])
                {
                    // row_id maps to ProgramID, so the lookup ID is the CSV row ID.
                    case "row_id": AddPrimitive(TableDataType.Integer, "ProgramID"); break;
                    case "status_code": AddPrimitive(TableDataType.Integer, "Status"); break;
                    case "program_name": AddPrimitive(TableDataType.String, "ProgramName"); break;
                    case "rare_flag": AddPrimitive(TableDataType.Integer, "RareFlag"); break;
                    default: break;
                }
            }
        }

        //! パース
        public override void ParseAllLines()
        {
            MST_G1_Program_TableData.Clear();

            MST_G1_Program_TableLineData data;
            int HeaderColumCount = 0;
            int i = 0;

            // Data の生成
            string[] Names = GetToken(RowData[0], 0);// 最初は見出し
            SetupPrimitives(Names);

            // ・行のパース
            for (i = 1; i < RowData.Length; i++) //先頭に見出しあるので
            {
                data = new MST_G1_Program_TableLineData();

                // A return of 1 means too few columns. Parsing stops at that row and keeps only
                // the earlier rows.
                HeaderColumCount = data.ParseLineAndLinkData(Primitives, RowData[i]);
                if (HeaderColumCount == 1)
                {
                    Debug.Log("<color=\"Red\">MST_G1_Program_Table.ParseAllLines Failed item count not enough </color>");
                    return;
                }

                //ステータスが0なら何もしない
                if (data.GetStatus() == 0)
                {
                    continue;
                }

                // A duplicate ProgramID throws from Add and ends the parse.
                MST_G1_Program_TableData.Add(data.GetProgramID(), data);
            }
        }

        //! debug用
        public string[] Print()
        {
            string[] Data = null;

            // トータルのログ
            Debug.Log(FileName + "-Total Check, now[" + MST_G1_Program_TableData.Count + "] parsed,[" + RowData.Length + "] row :");
            foreach (MST_G1_Program_TableLineData Row in MST_G1_Program_TableData.Values)
            {
                Row.Print();
            }

            return Data;
        }
    }
}
