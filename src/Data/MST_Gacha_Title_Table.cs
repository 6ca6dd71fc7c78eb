using System.Collections.Generic;
using UnityEngine;

namespace Data
{
    /// <summary>
    /// Holds the active rows of mst_gacha_title.csv keyed by row_id, with open and close times as
    /// raw strings and up to six group and rate pairs.
    /// </summary>
    public class MST_Gacha_Title_Table : BaseTableData
    {
        // row_id
        // status_code
        // opened_time
        // closed_time
        // gacha_r_group_id_1
        // gacha_r_group_rate_1
        // gacha_r_group_id_2
        // gacha_r_group_rate_2
        // gacha_r_group_id_3
        // gacha_r_group_rate_3
        // gacha_r_group_id_4
        // gacha_r_group_rate_4
        // gacha_r_group_id_5
        // gacha_r_group_rate_5
        // gacha_r_group_id_6
        // gacha_r_group_rate_6
        // tab_filename
        // bg_filename
        // detail_filename

        public Dictionary<int, MST_Gacha_Title_TableLineData> MST_Gacha_Title_TableData;

        public MST_Gacha_Title_Table(MonoBehaviour master) : base(master)
        {
            FileName = "mst_gacha_title.csv";
            // Appends to the base CSVURL, so the base constructor must run first.
            CSVURL += FileName;
            MST_Gacha_Title_TableData = new Dictionary<int, MST_Gacha_Title_TableLineData>();
        }


        public void Refresh()
        {
            MST_Gacha_Title_TableData.Clear();
        }


        public MST_Gacha_Title_TableLineData GetGachaTitleDataByID(int ID)
        {
            MST_Gacha_Title_TableLineData _TitleData = null;
            // Null for unknown ids and for titles skipped because their status was 0.
            if (MST_Gacha_Title_TableData.TryGetValue(ID, out _TitleData))
                return _TitleData;

            return null;
        }

        /// <summary>
        /// Primitives follow header order, so column order in the file can change freely, but every
        /// row must have one item per recognised column.
        /// </summary>
        public override void SetupPrimitives(string[] header)
        {

            ClearPrimitive();

            for (int i = 0; i < header.Length; i++)
            {

                switch (header[i])
                {
                    case "row_id":
                        AddPrimitive(TableDataType.Integer, "GachaTitleID");
                        break;
                    case "status_code":
                        AddPrimitive(TableDataType.Integer, "Status");
                        break;
                    case "opened_time":
                        // The times stay strings here; nothing in this table checks or parses
                        // their format.
                        AddPrimitive(TableDataType.String, "OpenedTime");
                        break;
                    case "closed_time":
                        AddPrimitive(TableDataType.String, "ClosedTime");
                        break;
                    // The six group and rate pairs are separate columns; a missing pair leaves
                    // both values at 0.
                    case "gacha_r_group_id_1":
                        AddPrimitive(TableDataType.Integer, "GachaReturnGroupID1");
                        break;
                    case "gacha_r_group_rate_1":
                        AddPrimitive(TableDataType.Integer, "GachaReturnGroupRate1");
                        break;
                    case "gacha_r_group_id_2":
                        AddPrimitive(TableDataType.Integer, "GachaReturnGroupID2");
                        break;
                    case "gacha_r_group_rate_2":
                        AddPrimitive(TableDataType.Integer, "GachaReturnGroupRate2");
                        break;
                    case "gacha_r_group_id_3":
                        AddPrimitive(TableDataType.Integer, "GachaReturnGroupID3");
                        break;
                    case "gacha_r_group_rate_3":
                        AddPrimitive(TableDataType.Integer, "GachaReturnGroupRate3");
                        break;
                    case "gacha_r_group_id_4":
                        AddPrimitive(TableDataType.Integer, "GachaReturnGroupID4");
                        break;
                    case "gacha_r_group_rate_4":
                        AddPrimitive(TableDataType.Integer, "GachaReturnGroupRate4");
                        break;
                    case "gacha_r_group_id_5":
                        AddPrimitive(TableDataType.Integer, "GachaReturnGroupID5");
                        break;
                    case "gacha_r_group_rate_5":
                        AddPrimitive(TableDataType.Integer, "GachaReturnGroupRate5");
                        break;
                    case "gacha_r_group_id_6":
                        AddPrimitive(TableDataType.Integer, "GachaReturnGroupID6");
                        break;
                    case "gacha_r_group_rate_6":
                        AddPrimitive(TableDataType.Integer, "GachaReturnGroupRate6");
                        break;
                    case "tab_filename":
                        AddPrimitive(TableDataType.String, "TabFileName");
                        break;
                    case "bg_filename":
                        AddPrimitive(TableDataType.String, "BgFileName");
                        break;
                    case "detail_filename":
                        AddPrimitive(TableDataType.String, "DetailFileName");
                        break;

                    default: break;
                }
            }
        }

        public override void ParseAllLines()
        {
            // Clearing first keeps a reparse from mixing old and new rows.
            MST_Gacha_Title_TableData.Clear();

            int result = 0;
            MST_Gacha_Title_TableLineData _line;

            // Row 0 is the header, so data parsing starts at index 1.
            string[] tobuPrimitiveARR = GetToken(RowData[0], 0);

            SetupPrimitives(tobuPrimitiveARR);

            for (int r = 1; r < RowData.Length; ++r)
            {
                _line = new MST_Gacha_Title_TableLineData();
                result = _line.ParseLineAndLinkData(Primitives, RowData[r]);

                // A short row stops the parse, keeping only the titles before it.
                if (result == 1)
                {
                    Debug.Log("<color=\"Red\">MST_Gacha_Title_Table.ParseAllLines Failed item count not enough </color>");
                    return;
                }
                else
                {
                    // Titles with status 0 are dropped even if gacha rows still refer to them, so
                    // GetGachaTitleDataByID returns null for those.
                    if (_line.GetStatus() == 0)
                    {
                        continue;
                    }

                    // Throws if two active rows share a row_id.
                    MST_Gacha_Title_TableData.Add(_line.GetGachaTitleID(), _line);

                }
            }
        }

        public string[] Print()
        {
            string[] result = null;

            // The row count includes the header and inactive rows.
            Debug.Log("" + FileName + "-Total Check, now[" + MST_Gacha_Title_TableData.Count + "] parsed,[" + RowData.Length + "] row :");

            foreach (MST_Gacha_Title_TableLineData line in MST_Gacha_Title_TableData.Values)
            {
                line.Print();
            }

            return result;
        }
    }
}
