/*
 * Loads the skill level master CSV into a dictionary keyed by row ID and supports lookup by ID or
 * by group and sequence number. ParseAllLines reads the header row, SetupPrimitives registers
 * integer primitives for the five recognised columns, and each data row becomes an
 * MST_Skill_Level_TableLineData filled by LinkData. Status-0 rows are skipped, and the first row
 * reported short stops the parse.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Data
{
    public class MST_Skill_Level_Table : BaseTableData
    {
        /// <summary>
        /// Keyed by row ID; holds only non-zero-status rows and is cleared at the start of each
        /// ParseAllLines call.
        /// </summary>
        public Dictionary<int, MST_Skill_Level_TableLineData> MST_Skill_Level_TableData;

        public MST_Skill_Level_Table(MonoBehaviour master):base(master)
        {
            FileName = "mst_skill_level.csv";
            CSVURL = CSVURL + FileName;
            MST_Skill_Level_TableData = new Dictionary<int, MST_Skill_Level_TableLineData>();
        }

        public void Refresh()
        {
            MST_Skill_Level_TableData.Clear();
        }

        /// <summary>
        /// Returns null for IDs never stored, including rows skipped for status 0.
        /// </summary>
        public MST_Skill_Level_TableLineData GetDataByID(int ID)
        {
            var returnValue = default(MST_Skill_Level_TableLineData);
            return MST_Skill_Level_TableData.TryGetValue(ID, out returnValue) ? returnValue : null;
        }

        /// <summary>
        /// Counts matching rows by scanning all stored values; for example, groups 2, 2, 2 and 4
        /// give 3 for GroupID 2.
        /// </summary>
        public int GetCountByGroupID(int GroupID)
        {
            var Counter = 0;

            foreach (var TableData in MST_Skill_Level_TableData.Values)
            {
                if (GroupID == TableData.GetGroupID())
                    Counter++;
            }

            return Counter;
        }

        /// <summary>
        /// Returns the first stored row with both the given group and sequence number, or null.
        /// With duplicates, the one returned depends on dictionary enumeration order.
        /// </summary>
        public MST_Skill_Level_TableLineData GetDataByGroupIDAndNo(int GroupID, int No)
        {
            foreach (var TableData in MST_Skill_Level_TableData.Values)
            {
                if (GroupID == TableData.GetGroupID() && No == TableData.GetNo())
                    return TableData;
            }

            return null;
        }

        /// <summary>
        /// Every recognised column is an integer. Headers must match exactly and case-sensitively,
        /// and unmatched headers add no primitive.
        /// </summary>
        public override void SetupPrimitives(string[] header)
        {
            ClearPrimitive();

            for (var i = 0; i < header.Length; ++i)
            {
                if (header[i] == "row_id")
                    AddPrimitive(TableDataType.Integer, "ID");
                else if (header[i] == "skill_level_group_id")
                    AddPrimitive(TableDataType.Integer, "GroupID");
                else if (header[i] == "sequence_no")
                    AddPrimitive(TableDataType.Integer, "No");
                else if (header[i] == "status_code")
                    AddPrimitive(TableDataType.Integer, "Status");
                else if (header[i] == "effect_value")
                    AddPrimitive(TableDataType.Integer, "EffectValue");
            }
        }

        public override void ParseAllLines()
        {
            // Clearing first makes reparsing replace old rows; rows added before a failing row
            // stay.
            MST_Skill_Level_TableData.Clear();

            var tableData = default(MST_Skill_Level_TableLineData);
            var parseCheckValue = 0;

            // RowData must hold the header at index 0, or this line throws.
            var header = GetToken(RowData[0], 0); //First row
            SetupPrimitives(header);

            for (var i = 1; i < RowData.Length; ++i)
            {
                tableData = new MST_Skill_Level_TableLineData();

                // A result of 1 is treated as a row with too few items, and the parse stops there.
                parseCheckValue = tableData.ParseLineAndLinkData(Primitives, RowData[i]);

                if (parseCheckValue == 1)
                {
                    Debug.Log(
                        "<color=\"Red\">MST_Skill_Level_Table.ParseAllLines Failed item count not enough </color>");
                    return;
                }

                // Rows with status 0 are excluded, so group counts and lookups ignore them.
                if (tableData.GetStatus() == 0) continue;
                // Add throws ArgumentException on a duplicate ID, stopping the parse part way
                // through.
                MST_Skill_Level_TableData.Add(tableData.GetID(), tableData);
            }
        }

        public string[] Print()
        {
            var returnToken = default(string[]);

            // Compares the stored count with RowData.Length, which includes the header row.
            Debug.Log(FileName + "-Total Check, now[" + MST_Skill_Level_TableData.Count + "] parsed,[" +
                      RowData.Length + "] row :");

            foreach (var tableData in MST_Skill_Level_TableData.Values)
            {
                tableData.Print();
            }

            return returnToken;
        }
    }

    /// <summary>
    /// One skill level row whose five integer fields start at 0.
    /// </summary>
    public class MST_Skill_Level_TableLineData : TableLine
    {
        private int ID;
        private int GroupID;
        private int No;
        private int Status;
        private int EffectValue;

        public MST_Skill_Level_TableLineData()
        {
            Refresh();
        }

        /// <summary>
        /// Logs and returns "&gt;&gt; " plus the five fields, each followed by a comma; for
        /// example, "&gt;&gt; 1,2,3,1,50,".
        /// </summary>
        public string Print()
        {
            var returnToken = string.Empty;

            returnToken = ">> ";
            returnToken = returnToken + ID + ",";
            returnToken = returnToken + GroupID + ",";
            returnToken = returnToken + No + ",";
            returnToken = returnToken + Status + ",";
            returnToken = returnToken + EffectValue + ",";

            Debug.Log(returnToken);
            return returnToken;
        }

        public void Refresh()
        {
            ID = 0;
            GroupID = 0;
            No = 0;
            Status = 0;
            EffectValue = 0;
        }

        /// <summary>
        /// Stores Items[i] into the field named by primitive i; fields with no primitive stay 0,
        /// and the method always returns 0.
        /// </summary>
        public override int LinkData(List<TablePrimitive> Primitives)
        {
            var i = 0;

            for (i = 0; i < Primitives.Count; ++i)
            {
                switch (Primitives[i].Name)
                {
                    case ("ID"):
                        ID = Items[i].Take<int>();
                        break;

                    case ("GroupID"):
                        GroupID = Items[i].Take<int>();
                        break;

                    case ("No"):
                        No = Items[i].Take<int>();
                        break;

                    case ("Status"):
                        Status = Items[i].Take<int>();
                        break;

                    case ("EffectValue"):
                        EffectValue = Items[i].Take<int>();
                        break;
                } // end switch (Primitives[i].Name)
            } // end for (i = 0 ; i < Primitives.Count ; ++i)

            return 0;
        }

        public void SetID(int inID)
        {
            ID = inID;
        }

        public int GetID()
        {
            return ID;
        }

        public void SetGroupID(int inGroupID)
        {
            GroupID = inGroupID;
        }

        public int GetGroupID()
        {
            return GroupID;
        }

        public void SetNo(int inNo)
        {
            No = inNo;
        }

        public int GetNo()
        {
            return No;
        }

        public void SetStatus(int inStatus)
        {
            Status = inStatus;
        }

        public int GetStatus()
        {
            return Status;
        }

        public void SetEffectValue(int inEffectValue)
        {
            EffectValue = inEffectValue;
        }

        public int GetEffectValue()
        {
            return EffectValue;
        }
    }
}
