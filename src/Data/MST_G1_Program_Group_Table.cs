using System.Collections.Generic;
using fentaNor;
using UnityEngine;

namespace Data
{
    //! maintable
    public class MST_G1_Program_Group_Table : BaseTableData
    {
        /// <summary>
        /// Keyed by ProgramGroupID, which is the row_id column. Rows with Status 0 are excluded.
        /// </summary>
        public Dictionary<int, MST_G1_Program_Group_TableLineData> MST_G1_Program_Group_TableData;
        public MST_G1_Program_Group_Table(MonoBehaviour master) : base(master)
        {
            FileName = "mst_g1_program_group.csv";
            CSVURL += FileName;

            MST_G1_Program_Group_TableData = new Dictionary<int, MST_G1_Program_Group_TableLineData>();
        }

        public void Refresh()
        {
            MST_G1_Program_Group_TableData.Clear();
        }

        //! ID
        public MST_G1_Program_Group_TableLineData GetG1ProgramGroupDataByID(int ID)
        {
            MST_G1_Program_Group_TableLineData stageData;
            if (MST_G1_Program_Group_TableData.TryGetValue(ID, out stageData)) return stageData;

            return null;
        }

        //! ID
        public List<int> GetProgramIDListByStageID(int StageID)
        {
            List<int> DataList = new List<int>();
            DataList.Clear();

            foreach (MST_G1_Program_Group_TableLineData Data in MST_G1_Program_Group_TableData.Values)
            {
                if (Data.GetStageID() == StageID && Data.GetStatus() == 1)
                {
                    DataList.Add(Data.GetProgramID());
                }
            }

            return DataList;
        }

        public override void SetupPrimitives(string[] header)
        {
            ClearPrimitive();

            for (int j = 0; j < header.Length; j++)
            {
                switch (header[j])
                {
                    // row_id becomes ProgramGroupID, the dictionary key.
                    case "row_id": AddPrimitive(TableDataType.Integer, "ProgramGroupID"); break;
                    case "stage_id": AddPrimitive(TableDataType.Integer, "StageID"); break;
                    case "sequence_no": AddPrimitive(TableDataType.Integer, "SequenceNo"); break;
                    case "status_code": AddPrimitive(TableDataType.Integer, "Status"); break;
                    case "program_id": AddPrimitive(TableDataType.Integer, "ProgramID"); break;
                    case "appearance_rate": AddPrimitive(TableDataType.Integer, "AppearanceRate"); break;
                    default: AddPrimitive(TableDataType.String, "Unknown"); break;
                }
            }
        }

        /// <summary>
        /// Same flow as the other tables: the header comes first, a short row aborts the whole
        /// parse, and a duplicate row_id makes Add throw.
        /// </summary>
        public override void ParseAllLines()
        {
            MST_G1_Program_Group_TableData.Clear();

            MST_G1_Program_Group_TableLineData data;
            int HeaderColumCount = 0;
            int i = 0;

            string[] Names = GetToken(RowData[0], 0);
            SetupPrimitives(Names);

            for (i = 1; i < RowData.Length; i++)
            {
                data = new MST_G1_Program_Group_TableLineData();

                HeaderColumCount = data.ParseLineAndLinkData(Primitives, RowData[i]);
                if (HeaderColumCount == 1)
                {
                    Debug.Log("<color=\"Red\">MST_G1_Program_Group_Table.ParseAllLines Failed item count not enough </color>");
                    return;
                }

                if (data.GetStatus() == 0)
                {
                    continue;
                }

                // AppearanceRate is stored but not used by any lookup in this class.
                MST_G1_Program_Group_TableData.Add(data.GetProgramGroupID(), data);
            }
        }

        //! debug
        public string[] Print()
        {
            string[] Data = null;

            Debug.Log(FileName + "-Total Check, now[" + MST_G1_Program_Group_TableData.Count + "] parsed,[" + RowData.Length + "] row :");
            foreach (MST_G1_Program_Group_TableLineData Row in MST_G1_Program_Group_TableData.Values)
            {
                Row.Print();
            }

            return Data;
        }
    }
}
