/*
 * Loads the present master CSV into a dictionary keyed by row ID and answers lookups over it.
 * ParseAllLines takes the header from RowData[0], and SetupPrimitives turns the recognised column
 * names into a typed primitive list. Each later row then becomes an MST_Present_TableLineData
 * whose LinkData copies items into fields by primitive name. Rows with status 0 are dropped, and
 * the first row reported short stops the parse. The lookup methods read only the dictionary, so
 * before ParseAllLines has run they find nothing.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Data
{
    public class MST_Present_Table : BaseTableData
    {
        /// <summary>
        /// Keyed by each row's ID. It holds only rows whose status was non-zero when parsed, and
        /// each ParseAllLines call clears and refills it.
        /// </summary>
        public Dictionary<int, MST_Present_TableLineData> MST_Present_TableData;

        public MST_Present_Table(MonoBehaviour master) : base(master)
        {
            // The load address is built by appending FileName to whatever CSVURL holds after the
            // base constructor has run.
            FileName = "mst_present.csv";
            CSVURL = CSVURL + FileName;
            MST_Present_TableData = new Dictionary<int, MST_Present_TableLineData>();
        }

        /// <summary>
        /// Empties only the parsed rows; the primitive list from the last header stays until the
        /// next SetupPrimitives call.
        /// </summary>
        public void Refresh()
        {
            MST_Present_TableData.Clear();
        }

        public MST_Present_TableLineData GetDataByID(int ID)
        {
            var returnValue = default(MST_Present_TableLineData);
            // TryGetValue leaves returnValue null on a miss, so both an unknown ID and the ID of a
            // row skipped for status 0 give null.
            return MST_Present_TableData.TryGetValue(ID, out returnValue) ? returnValue : null;
        }

        /// <summary>
        /// Scans every stored row on each call; for example, stored group IDs 5, 5 and 7 give 2 for
        /// GroupID 5 and 0 for any other group.
        /// </summary>
        public int GetCountByGroupID(int GroupID)
        {
            var Counter = 0;

            foreach (var TableData in MST_Present_TableData.Values)
            {
                if (GroupID == TableData.GetGroupID()) Counter++;
            }

            return Counter;
        }

        /// <summary>
        /// Returns the first row matching both group and sequence number, or null; if several rows
        /// share the pair, which one comes back depends on dictionary enumeration order, which is
        /// not specified.
        /// </summary>
        public MST_Present_TableLineData GetDataByGroupIDAndNo(int GroupID, int No)
        {
            foreach (var TableData in MST_Present_TableData.Values)
            {
                if (GroupID == TableData.GetGroupID() && No == TableData.GetNo()) return TableData;
            }

            return null;
        }

        /// <summary>
        /// Maps exact, case-sensitive header names to primitive names in column order, and headers
        /// with any other name add no primitive. A name given here must equal a case label in
        /// MST_Present_TableLineData.LinkData for its value to reach a field.
        /// </summary>
        public override void SetupPrimitives(string[] header)
        {
            // Clearing first keeps a second parse from appending a second set of primitives.
            ClearPrimitive();

            for (var i = 0; i < header.Length; ++i)
            {
                if (header[i] == "row_id")
                    AddPrimitive(TableDataType.Integer, "ID");
                else if (header[i] == "present_group_id")
                    AddPrimitive(TableDataType.Integer, "GroupID");
                else if (header[i] == "sequence_no")
                    AddPrimitive(TableDataType.Integer, "No");
                else if (header[i] == "status_code")
                    AddPrimitive(TableDataType.Integer, "Status");
                else if (header[i] == "drop_type_code")
                    AddPrimitive(TableDataType.Integer, "DropTypeCode");
                else if (header[i] == "tgt_id")
                    AddPrimitive(TableDataType.Integer, "TargetID");
                else if (header[i] == "tgt_count")
                    AddPrimitive(TableDataType.Integer, "TargetCount");
                else if (header[i] == "present_name")
                    AddPrimitive(TableDataType.String, "PresentName");
            }
        }

        public override void ParseAllLines()
        {
            // Clearing first makes a reparse replace the data; if a later row fails, the rows
            // added before it stay.
            MST_Present_TableData.Clear();

            var tableData = default(MST_Present_TableLineData);
            var parseCheckValue = 0;

            // Row 0 is the header, so RowData must hold at least one row or this index throws;
            // data rows start at index 1.
            var header = GetToken(RowData[0], 0); //First row
            SetupPrimitives(header);

            for (var i = 1; i < RowData.Length; ++i)
            {
                tableData = new MST_Present_TableLineData();

                // The row is parsed against the primitives just built from this header; a result
                // of 1 is treated as a row with too few items.
                parseCheckValue = tableData.ParseLineAndLinkData(Primitives, RowData[i]);

                if (parseCheckValue == 1)
                {
                    Debug.Log(
                        "<color=\"Red\">MST_Present_Table.ParseAllLines Failed item count not enough </color>");
                    // Returning here leaves the failing row and every row after it unloaded.
                    return;
                }

                // A status-0 row is parsed but never stored, so every lookup treats it as absent.
                if (tableData.GetStatus() == 0) continue;
                // Dictionary.Add throws ArgumentException if a second stored row has the same ID,
                // which also ends the parse part way through.
                MST_Present_TableData.Add(tableData.GetID(), tableData);
            }
        }

        public string[] Print()
        {
            var returnToken = default(string[]);

            // The parsed count leaves out skipped rows, but RowData.Length counts the header; for
            // example, 10 rows made of one header and 2 status-0 rows log now[7] parsed,[10] row.
            Debug.Log(FileName + "-Total Check, now[" + MST_Present_TableData.Count + "] parsed,[" +
                      RowData.Length + "] row :");

            foreach (var tableData in MST_Present_TableData.Values)
            {
                tableData.Print();
            }

            return returnToken;
        }
    }

    /// <summary>
    /// One row of the present table; fields start at the Refresh defaults and are filled by
    /// LinkData.
    /// </summary>
    public class MST_Present_TableLineData : TableLine
    {
        private int ID;
        private int GroupID;
        private int No;
        private int Status;
        private int DropTypeCode;
        private int TargetID;
        private int TargetCount;
        private string PresentName;

        public MST_Present_TableLineData()
        {
            Refresh();
        }

        /// <summary>
        /// Writes "&gt;&gt; " and then every field followed by a comma, logs the line and returns
        /// it; ID 3, group 1 and No 2 start the line as "&gt;&gt; 3,1,2," and it ends with a
        /// trailing comma.
        /// </summary>
        public string Print()
        {
            var returnToken = string.Empty;

            returnToken = ">> ";
            returnToken = returnToken + ID + ",";
            returnToken = returnToken + GroupID + ",";
            returnToken = returnToken + No + ",";
            returnToken = returnToken + Status + ",";
            returnToken = returnToken + DropTypeCode + ",";
            returnToken = returnToken + TargetID + ",";
            returnToken = returnToken + TargetCount + ",";
            returnToken = returnToken + PresentName + ",";

            Debug.Log(returnToken);
            return returnToken;
        }

        /// <summary>
        /// Resets each field to 0 or the empty string, which is what a field keeps when its column
        /// is missing from the header.
        /// </summary>
        public void Refresh()
        {
            ID = 0;
            GroupID = 0;
            No = 0;
            Status = 0;
            DropTypeCode = 0;
            TargetID = 0;
            TargetCount = 0;
            PresentName = string.Empty;
        }

        /// <summary>
        /// Pairs primitive i with Items[i] and stores the value in the field whose case label
        /// matches the primitive name. Names with no case are ignored, and the method always
        /// returns 0.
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

                    case ("DropTypeCode"):
                        DropTypeCode = Items[i].Take<int>();
                        break;

                    case ("TargetID"):
                        TargetID = Items[i].Take<int>();
                        break;

                    case ("TargetCount"):
                        TargetCount = Items[i].Take<int>();
                        break;

                    case ("PresentName"):
                        PresentName = Items[i].Take<string>();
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

        public void SetDropTypeCode(int inDropTypeCode)
        {
            DropTypeCode = inDropTypeCode;
        }

        public int GetDropTypeCode()
        {
            return DropTypeCode;
        }

        public void SetTargetID(int inTargetID)
        {
            TargetID = inTargetID;
        }

        public int GetTargetID()
        {
            return TargetID;
        }

        public void SetTargetCount(int inTargetCount)
        {
            TargetCount = inTargetCount;
        }

        public int GetTargetCount()
        {
            return TargetCount;
        }

        public void SetPresentName(string inPresentName)
        {
            PresentName = inPresentName;
        }

        public string GetPresentName()
        {
            return PresentName;
        }
    }
}
