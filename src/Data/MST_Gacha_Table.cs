using System.Collections.Generic;
using UnityEngine;

namespace Data
{
    /// <summary>
    /// Holds the active rows of mst_gacha.csv keyed by row_id; a row refers to a title by
    /// gacha_title_id and to a step group by gacha_step_group_id.
    /// </summary>
    public class MST_Gacha_Table : BaseTableData
    {
        // row_id
        // gacha_title_id
        // sequence_no
        // status_code
        // cost_type_code
        // cost_id
        // cost_count
        // return_count
        // gacha_step_group_id
        // limit_count
        // todays_limit_count
        // fixed_gacha_r_group_id
        // added_filename

        public Dictionary<int, MST_Gacha_TableLineData> MST_Gacha_TableData;

        public MST_Gacha_Table(MonoBehaviour master) : base(master)
        {
            FileName = "mst_gacha.csv";
            // Appends to whatever the base constructor put in CSVURL.
            CSVURL += FileName;
            MST_Gacha_TableData = new Dictionary<int, MST_Gacha_TableLineData>();
        }


        public void Refresh()
        {
            MST_Gacha_TableData.Clear();
        }


        public MST_Gacha_TableLineData GetGachaDataByID(int ID)
        {
            MST_Gacha_TableLineData _GachaData = null;
            // Null for unknown ids and for rows dropped because their status was 0.
            if (MST_Gacha_TableData.TryGetValue(ID, out _GachaData))
                return _GachaData;

            return null;
        }

        /// <summary>
        /// Scans every row; the first active match for the title and sequence pair is returned, and
        /// duplicates give no defined choice.
        /// </summary>
        public MST_Gacha_TableLineData GetGachaDataByTitleIDandNo(int TitleID , int No)
        {
            foreach (MST_Gacha_TableLineData _data in MST_Gacha_TableData.Values)
            {
                if(TitleID == _data.GetGachaTitleID() && No == _data.GetSequenceNo())
                {
                    return _data;
                }
            }
            return null;
        }

        /// <summary>
        /// Each recognised header adds one primitive in column order, keeping primitive indexes
        /// aligned with item indexes in each row.
        /// </summary>
        public override void SetupPrimitives(string[] header)
        {

            ClearPrimitive();

            for (int i = 0; i < header.Length; i++)
            {

                switch (header[i])
                {
                    case "row_id":
                        AddPrimitive(TableDataType.Integer, "GachaID");
                        break;
                    case "gacha_title_id":
                        AddPrimitive(TableDataType.Integer, "GachaTitleID");
                        break;
                    case "sequence_no":
                        AddPrimitive(TableDataType.Integer, "SequenceNo");
                        break;
                    case "status_code":
                        AddPrimitive(TableDataType.Integer, "Status");
                        break;
                    case "cost_type_code":
                        AddPrimitive(TableDataType.Integer, "CostTypeCode");
                        break;
                    case "cost_id":
                        AddPrimitive(TableDataType.Integer, "CostID");
                        break;
                    case "cost_count":
                        AddPrimitive(TableDataType.Integer, "CostCount");
                        break;
                    case "return_count":
                        AddPrimitive(TableDataType.Integer, "ReturnCount");
                        break;
                    case "gacha_step_group_id":
                        AddPrimitive(TableDataType.Integer, "GachaStepGroupID");
                        break;
                    case "limit_count":
                        AddPrimitive(TableDataType.Integer, "LimitCount");
                        break;
                    case "todays_limit_count":
                        // The header todays_limit_count maps to TodayLimitCount; LinkData must use
                        // this same name.
                        AddPrimitive(TableDataType.Integer, "TodayLimitCount");
                        break;
                    case "fixed_gacha_r_group_id":
                        AddPrimitive(TableDataType.Integer, "FixedGachaReturnGroupID");
                        break;
                    case "added_filename":
                        // Spelled AddedFileName here, unlike AddedFilename in the step table; each
                        // LinkData matches only its own table's spelling.
                        AddPrimitive(TableDataType.String, "AddedFileName");
                        break;

                    default: break;
                }
            }
        }


        public override void ParseAllLines()
        {
            // Clearing first makes a reparse replace, not merge.
            MST_Gacha_TableData.Clear();

            int result = 0;
            MST_Gacha_TableLineData _line;

            // Row 0 supplies the header that fixes the column to field mapping for all later rows.
            string[] tobuPrimitiveARR = GetToken(RowData[0], 0);

            SetupPrimitives(tobuPrimitiveARR);

            for (int r = 1; r < RowData.Length; ++r)
            {
                _line = new MST_Gacha_TableLineData();
                result = _line.ParseLineAndLinkData(Primitives, RowData[r]);

                // A short row ends parsing at once, leaving the dictionary holding only the rows
                // before it.
                if (result == 1)
                {
                    Debug.Log("<color=\"Red\">MST_Gacha_Table.ParseAllLines Failed item count not enough </color>");
                    return;
                }
                else
                {
                    // Inactive rows with status 0 are skipped and can never be looked up.
                    if (_line.GetStatus() == 0)
                    {
                        continue;
                    }

                    // A repeated row_id among active rows throws here.
                    MST_Gacha_TableData.Add(_line.GetGachaID(), _line);

                }
            }
        }

        public string[] Print()
        {
            string[] result = null;

            // RowData.Length counts the header and skipped rows, so it is at least one more than
            // the parsed count.
            Debug.Log("" + FileName + "-Total Check, now[" + MST_Gacha_TableData.Count + "] parsed,[" + RowData.Length + "] row :");

            foreach (MST_Gacha_TableLineData line in MST_Gacha_TableData.Values)
            {
                line.Print();
            }

            return result;
        }
    }
}
