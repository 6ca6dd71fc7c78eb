/*
 * Loads the scenario master CSV into a dictionary keyed by ScenarioID and answers lookups by that
 * key. ParseAllLines reads the header row and has SetupPrimitives build a typed primitive list
 * from the recognised column names. It then turns each data row into an MST_Scenario_TableLineData
 * through ParseLineAndLinkData and LinkData. Rows with status 0 are skipped, and the first row
 * reported short ends the parse.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Data
{
    public class MST_Scenario_Table : BaseTableData
    {
        /// <summary>
        /// Keyed by ScenarioID, which comes from the row_id column. It holds only rows with
        /// non-zero status and is cleared and refilled by each ParseAllLines call.
        /// </summary>
        public Dictionary<int, MST_Scenario_TableLineData> MST_Scenario_TableData;

        public MST_Scenario_Table(MonoBehaviour master) : base(master)
        {
            // CSVURL becomes the value left by the base constructor with FileName appended.
            FileName = "mst_scenario.csv";
            CSVURL = CSVURL + FileName;
            MST_Scenario_TableData = new Dictionary<int, MST_Scenario_TableLineData>();
        }

        /// <summary>
        /// Clears only the stored rows; the primitive list from the last header is untouched.
        /// </summary>
        public void Refresh()
        {
            MST_Scenario_TableData.Clear();
        }

        public MST_Scenario_TableLineData GetScenarioDataByID(int ID)
        {
            var returnValue = default(MST_Scenario_TableLineData);
            // On a miss, returnValue stays null, so unknown IDs and IDs of skipped status-0 rows
            // both return null.
            return MST_Scenario_TableData.TryGetValue(ID, out returnValue) ? returnValue : null;
        }

        /// <summary>
        /// Compares header names exactly and case-sensitively, adding primitives in column order.
        /// The row_id column is registered as "ScenarioID", so LinkData's "ScenarioID" case
        /// receives it. Columns with unlisted headers get no primitive.
        /// </summary>
        public override void SetupPrimitives(string[] header)
        {
            ClearPrimitive();

            for (var i = 0; i < header.Length; ++i)
            {
                if (header[i] == "row_id")
                    AddPrimitive(TableDataType.Integer, "ScenarioID");
                else if (header[i] == "scenario_type_code")
                    AddPrimitive(TableDataType.Integer, "ScenarioTypeCode");
                else if (header[i] == "group_code")
                    AddPrimitive(TableDataType.Integer, "GroupCode");
                else if (header[i] == "character_card_id")
                    AddPrimitive(TableDataType.Integer, "CardID");
                else if (header[i] == "event_id")
                    AddPrimitive(TableDataType.Integer, "EventID");
                else if (header[i] == "status_code")
                    AddPrimitive(TableDataType.Integer, "Status");
            }
        }

        public override void ParseAllLines()
        {
            // Clearing first makes a reparse replace earlier data; rows added before a failing row
            // are kept.
            MST_Scenario_TableData.Clear();

            var tableData = default(MST_Scenario_TableLineData);
            var parseCheckValue = 0;

            // RowData[0] is taken as the header, so an empty RowData throws here; data starts at
            // index 1.
            var header = GetToken(RowData[0], 0); //First row
            SetupPrimitives(header);

            for (var i = 1; i < RowData.Length; ++i)
            {
                tableData = new MST_Scenario_TableLineData();

                // A return value of 1 is handled as a row holding fewer items than the header
                // expects.
                parseCheckValue = tableData.ParseLineAndLinkData(Primitives, RowData[i]);

                if (parseCheckValue == 1)
                {
                    Debug.Log(
                        "<color=\"Red\">MST_Scenario_Table.ParseAllLines Failed item count not enough </color>");
                    // Stops at the first short row, so that row and all later rows are not loaded.
                    return;
                }

                // Status-0 rows are dropped after parsing, so GetScenarioDataByID returns null for
                // them.
                if (tableData.GetStatus() == 0) continue;
                // Add throws ArgumentException when a ScenarioID is already stored, ending the
                // parse part way through.
                MST_Scenario_TableData.Add(tableData.GetScenarioID(), tableData);
            }
        }

        public string[] Print()
        {
            var returnToken = default(string[]);

            // The first count excludes skipped rows, while the second includes the header row; 5
            // rows with one header and no skips log now[4] parsed,[5] row.
            Debug.Log(FileName + "-Total Check, now[" + MST_Scenario_TableData.Count + "] parsed,[" +
                      RowData.Length + "] row :");

            foreach (var tableData in MST_Scenario_TableData.Values)
            {
                tableData.Print();
            }

            return returnToken;
        }
    }

    /// <summary>
    /// One row of the scenario table; its fields start at the Refresh defaults and are filled by
    /// LinkData.
    /// </summary>
    public class MST_Scenario_TableLineData : TableLine
    {
        private int ScenarioID;
        private int ScenarioTypeCode;
        private int GroupCode;
        private int CardID;
        private int EventID;
        private int Status;
        private string OpenedTime;
        private string ClosedTime;
        private string ScenarioName;

        public MST_Scenario_TableLineData()
        {
            Refresh();
        }

        /// <summary>
        /// Logs and returns "&gt;&gt; " followed by every field and a comma each, in declaration
        /// order, including empty strings as empty slots.
        /// </summary>
        public string Print()
        {
            var returnToken = string.Empty;

            returnToken = ">> ";
            returnToken = returnToken + ScenarioID + ",";
            returnToken = returnToken + ScenarioTypeCode + ",";
            returnToken = returnToken + GroupCode + ",";
            returnToken = returnToken + CardID + ",";
            returnToken = returnToken + EventID + ",";
            returnToken = returnToken + Status + ",";
            returnToken = returnToken + OpenedTime + ",";
            returnToken = returnToken + ClosedTime + ",";
            returnToken = returnToken + ScenarioName + ",";

            Debug.Log(returnToken);
            return returnToken;
        }

        /// <summary>
        /// Sets the integers to 0 and the strings to the empty string; these are the values kept by
        /// any field that LinkData does not assign.
        /// </summary>
        public void Refresh()
        {
            ScenarioID = 0;
            ScenarioTypeCode = 0;
            GroupCode = 0;
            CardID = 0;
            EventID = 0;
            Status = 0;
            OpenedTime = string.Empty;
            ClosedTime = string.Empty;
            ScenarioName = string.Empty;
        }

        /// <summary>
        /// For each primitive i, stores Items[i] into the field whose case label equals the
        /// primitive's name. Only fields whose names appear in the primitive list are filled, the
        /// rest keep their Refresh values, and the method always returns 0.
        /// </summary>
        public override int LinkData(List<TablePrimitive> Primitives)
        {
            var i = 0;

            for (i = 0; i < Primitives.Count; ++i)
                switch (Primitives[i].Name)
                {
                    case ("ScenarioID"):
                        ScenarioID = Items[i].Take<int>();
                        break;

                    case ("ScenarioTypeCode"):
                        ScenarioTypeCode = Items[i].Take<int>();
                        break;

                    case ("GroupCode"):
                        GroupCode = Items[i].Take<int>();
                        break;

                    case ("CardID"):
                        CardID = Items[i].Take<int>();
                        break;

                    case ("EventID"):
                        EventID = Items[i].Take<int>();
                        break;

                    case ("Status"):
                        Status = Items[i].Take<int>();
                        break;

                    case ("OpenedTime"):
                        OpenedTime = Items[i].Take<string>();
                        break;

                    case ("ClosedTime"):
                        ClosedTime = Items[i].Take<string>();
                        break;

                    case ("ScenarioName"):
                        ScenarioName = Items[i].Take<string>();
                        break;
                } // end switch (Primitives[i].Name)

            return 0;
        }

        public void SetScenarioID(int inScenarioID)
        {
            ScenarioID = inScenarioID;
        }

        public int GetScenarioID()
        {
            return ScenarioID;
        }

        public void SetScenarioTypeCode(int inScenarioTypeCode)
        {
            ScenarioTypeCode = inScenarioTypeCode;
        }

        public int GetScenarioTypeCode()
        {
            return ScenarioTypeCode;
        }

        public void SetGroupCode(int inGroupCode)
        {
            GroupCode = inGroupCode;
        }

        public int GetGroupCode()
        {
            return GroupCode;
        }

        public void SetCardID(int inCardID)
        {
            CardID = inCardID;
        }

        public int GetCardID()
        {
            return CardID;
        }

        public void SetEventID(int inEventID)
        {
            EventID = inEventID;
        }

        public int GetEventID()
        {
            return EventID;
        }

        public void SetStatus(int inStatus)
        {
            Status = inStatus;
        }

        public int GetStatus()
        {
            return Status;
        }

        public void SetOpenedTime(string inOpenedTime)
        {
            OpenedTime = inOpenedTime;
        }

        public string GetOpenedTime()
        {
            return OpenedTime;
        }

        public void SetClosedTime(string inClosedTime)
        {
            ClosedTime = inClosedTime;
        }

        public string GetClosedTime()
        {
            return ClosedTime;
        }

        public void SetScenarioName(string inScenarioName)
        {
            ScenarioName = inScenarioName;
        }

        public string GetScenarioName()
        {
            return ScenarioName;
        }
    }
}
