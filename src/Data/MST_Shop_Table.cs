/*
 * Loads the shop master CSV into a dictionary keyed by row ID and looks shops up by that ID.
 * ParseAllLines reads the header row, SetupPrimitives builds typed primitives from the recognised
 * names, and each data row becomes an MST_Shop_TableLineData filled by LinkData. Status-0 rows are
 * left out, and the first row reported short ends the parse.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Data
{
    public class MST_Shop_Table : BaseTableData
    {
        /// <summary>
        /// Keyed by shop ID; holds only non-zero-status rows and is rebuilt by each ParseAllLines
        /// call.
        /// </summary>
        public Dictionary<int, MST_Shop_TableLineData> MST_Shop_TableData;

        public MST_Shop_Table(MonoBehaviour master):base(master)
        {
            FileName = "mst_shop.csv";
            CSVURL = CSVURL + FileName;
            MST_Shop_TableData = new Dictionary<int, MST_Shop_TableLineData>();
        }

        /// <summary>
        /// Clears the stored shops only; primitives from the last header remain.
        /// </summary>
        public void Refresh()
        {
            MST_Shop_TableData.Clear();
        }

        public MST_Shop_TableLineData GetShopDataByID(int ID)
        {
            var returnValue = default(MST_Shop_TableLineData);
            // A miss leaves returnValue null, so unknown and skipped IDs both return null.
            return MST_Shop_TableData.TryGetValue(ID, out returnValue) ? returnValue : null;
        }

        /// <summary>
        /// Exact, case-sensitive header matches add primitives in column order. The cost_type_code
        /// column is registered as "CostType", and that name, not the header, is what LinkData
        /// matches. Other headers are ignored.
        /// </summary>
        public override void SetupPrimitives(string[] header)
        {
            ClearPrimitive();

            for(var i = 0 ; i < header.Length ; ++i)
            {
                if (header[i] == "row_id")
                    AddPrimitive(TableDataType.Integer,"ID");
                else if (header[i] == "status_code")
                    AddPrimitive(TableDataType.Integer,"Status");
                else if (header[i] == "opened_time")
                    AddPrimitive(TableDataType.String,"OpenedTime");
                else if (header[i] == "closed_time")
                    AddPrimitive(TableDataType.String,"ClosedTime");
                else if (header[i] == "shop_name")
                    AddPrimitive(TableDataType.String,"ShopName");
                else if (header[i] == "cost_type_code")
                    AddPrimitive(TableDataType.Integer,"CostType");
                else if (header[i] == "cost_id")
                    AddPrimitive(TableDataType.Integer,"CostID");
            }
        }

        public override void ParseAllLines()
        {
            // Clearing first lets a reparse replace old shops; rows added before a failing row are
            // kept.
            MST_Shop_TableData.Clear();

            var tableData = default(MST_Shop_TableLineData);
            var parseCheckValue = 0;

            // Row 0 must exist because it is read as the header; shop rows begin at index 1.
            var header = GetToken(RowData[0], 0);
            SetupPrimitives(header);

            for (var i = 1; i < RowData.Length; ++i)
            {
                tableData = new MST_Shop_TableLineData();

                // A return value of 1 is treated as a row with fewer items than expected.
                parseCheckValue = tableData.ParseLineAndLinkData(Primitives, RowData[i]);

                if (parseCheckValue == 1)
                {
                    Debug.Log(
                        "<color=\"Red\">MST_Shop_Table.ParseAllLines Failed item count not enough </color>");
                    // The parse stops at the first short row, so later rows are not loaded.
                    return;
                }

                // Status-0 shops are parsed but never stored.
                if (tableData.GetStatus() == 0) continue;
                // Add throws ArgumentException on a repeated ID, which ends the parse part way
                // through.
                MST_Shop_TableData.Add(tableData.GetID(), tableData);
            }
        }

        public string[] Print()
        {
            var returnToken = default(string[]);

            // The parsed count excludes skipped rows; the row count includes the header line.
            Debug.Log(FileName + "-Total Check, now[" + MST_Shop_TableData.Count + "] parsed,[" + RowData.Length +
                      "] row :");

            foreach (var tableData in MST_Shop_TableData.Values)
            {
                tableData.Print();
            }

            return returnToken;
        }
    }

    /// <summary>
    /// One shop row; fields keep their Refresh defaults until assigned.
    /// </summary>
    public class MST_Shop_TableLineData : TableLine
    {
        private int ID;
        private int Status;
        private string OpenedTime;
        private string ClosedTime;
        private string ShopName;
        private int CostType;
        private int CostID;

        public MST_Shop_TableLineData()
        {
            Refresh();
        }

        /// <summary>
        /// Returns and logs "&gt;&gt; " followed by all seven fields, each ending in a comma.
        /// </summary>
        public string Print()
        {
            var returnToken = string.Empty;

            returnToken = ">> ";
            returnToken = returnToken + ID + ",";
            returnToken = returnToken + Status + ",";
            returnToken = returnToken + OpenedTime + ",";
            returnToken = returnToken + ClosedTime + ",";
            returnToken = returnToken + ShopName + ",";
            returnToken = returnToken + CostType + ",";
            returnToken = returnToken + CostID + ",";

            Debug.Log(returnToken);
            return returnToken;
        }

        /// <summary>
        /// Zero and empty-string defaults; a field whose column is missing keeps them after
        /// parsing.
        /// </summary>
        public void Refresh()
        {
            ID = 0;
            Status = 0;
            OpenedTime = string.Empty;
            ClosedTime = string.Empty;
            ShopName = string.Empty;
            CostType = 0;
            CostID = 0;
        }

        /// <summary>
        /// Copies Items[i] into the field named by primitive i, skips names with no case, and
        /// always returns 0.
        /// </summary>
        public override int LinkData(List<TablePrimitive> Primitives)
        {
            var i = 0;

            for(i = 0 ; i < Primitives.Count ; ++i)
            {
                switch (Primitives[i].Name)
                {
                    case ("ID"):
                        ID = Items[i].Take<int>();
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

                    case ("ShopName"):
                        ShopName = Items[i].Take<string>();
                        break;

                    case ("CostType"):
                        CostType = Items[i].Take<int>();
                        break;

                    case ("CostID"):
                        CostID = Items[i].Take<int>();
                        break;
                } // end switch (Primitives[i].Name)
            } // end for(i = 0 ; i < Primitives.Count ; ++i)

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

        public void SetShopName(string inShopName)
        {
            ShopName = inShopName;
        }

        public string GetShopName()
        {
            return ShopName;
        }

        public void SetCostType(int inCostType)
        {
            CostType = inCostType;
        }

        public int GetCostType()
        {
            return CostType;
        }

        public void SetCostID(int inCostID)
        {
            CostID = inCostID;
        }

        public int GetCostID()
        {
            return CostID;
        }
    }
}
