/*
 * Loads the checkpoint master table from a CSV into a dictionary keyed by checkpoint ID, dropping
 * rows whose status is 0. It serves lookups either by that ID or by a pair of group ID and
 * sequence number. ParseAllLines reads row 0 as the header, builds primitives through
 * SetupPrimitives and links each later row into a line object. The same dictionary feeds both
 * lookups and Print.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Data {
    public class MST_G2_CP_Table : BaseTableData {

        public Dictionary<int, MST_G2_CP_TableLineData> MST_G2_CP_TableData;

        public MST_G2_CP_Table(MonoBehaviour master) : base(master) {
            FileName = "mst_g2_cp.csv";
            CSVURL += FileName;

            MST_G2_CP_TableData = new Dictionary<int, MST_G2_CP_TableLineData>();
        }

        public void Refresh() {
            MST_G2_CP_TableData.Clear();
        }

        public MST_G2_CP_TableLineData GetG2CPDataByID(int ID) {
            MST_G2_CP_TableLineData Ret;
            if (MST_G2_CP_TableData.TryGetValue(ID, out Ret)) return Ret;
            return null;
        }

        /// <summary>
        /// Scans every stored row and returns the first whose SequenceNo and CPGroupID both match,
        /// or null if none do, so the cost grows with table size. If two rows share the pair, which
        /// one is returned depends on Dictionary enumeration order, which is not a defined order.
        /// </summary>
        public MST_G2_CP_TableLineData GetG2LuckyDataByGroupIDAndNo(int GroupID, int No) {
            MST_G2_CP_TableLineData NeedData = null;

            foreach (var CPTable in MST_G2_CP_TableData.Values) {
                if (No == CPTable.GetSequenceNo() && GroupID == CPTable.GetCPGroupID()) {
                    NeedData = CPTable;
                    break;
                }
            }

            return NeedData;
        }

#region SETUP PARSING
        /// <summary>
        /// Seven header names are recognised, with row_id becoming CheckPointID; any other column
        /// adds no primitive.
        /// </summary>
        public override void SetupPrimitives(string[] header) {
            ClearPrimitive();

            for (var n = 0; n < header.Length; ++n) {
                switch (header[n]) {
                    case "row_id":
                        AddPrimitive(TableDataType.Integer, "CheckPointID");
                        break;
                    case "cp_group_id":
                        AddPrimitive(TableDataType.Integer, "CPGroupID");
                        break;
                    case "sequence_no":
                        AddPrimitive(TableDataType.Integer, "SequenceNo");
                        break;
                    case "status_code":
                        AddPrimitive(TableDataType.Integer, "Status");
                        break;
                    case "param_code":
                        AddPrimitive(TableDataType.Integer, "ParamCode");
                        break;
                    case "cp_rate_type_code":
                        AddPrimitive(TableDataType.Integer, "CPRateTypeCode");
                        break;
                    case "appearance_rate":
                        AddPrimitive(TableDataType.Integer, "AppearanceRate");
                        break;
                }
            }
        }
#endregion

#region ACCESS DATA

        public override void ParseAllLines() {
            MST_G2_CP_TableData.Clear();
            MST_G2_CP_TableLineData NewLine;
            
            int ret = 0;

            string[] myLine = GetToken(RowData[0], 0);
            SetupPrimitives(myLine);

            
            for (int n = 1; n < RowData.Length; ++n) {
                NewLine = new MST_G2_CP_TableLineData();
                // A result of 1 stops parsing and keeps the rows added so far. A repeated
                // CheckPointID makes Add throw.
                ret = NewLine.ParseLineAndLinkData(Primitives, RowData[n]);
                if (ret == 1) {
                    Debug.Log("<color=\"Red\">MST_G2_CP_Table.ParseAllLines Failed item count not enough </color>");
                    return;
                }

                if (NewLine.GetStatus() == 0)
                    continue;

                MST_G2_CP_TableData.Add(NewLine.GetCheckPointID(), NewLine);
            }
        }

        /// <summary>
        /// The printed row count includes the header row, and the returned array is null.
        /// </summary>
        public string[] Print() {
            string[] ResLog = null;
            Debug.LogFormat("{0}-Total Check, now[{1}] parsed,[{2}] row :", FileName, MST_G2_CP_TableData.Count, RowData.Length);
            foreach (var res in MST_G2_CP_TableData.Values) {
                res.Print();
            }
            return ResLog;
        }

#endregion
    }
}
