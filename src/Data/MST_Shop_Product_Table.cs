/*
 * Loads the shop product master CSV into a dictionary keyed by row ID. ParseAllLines takes column
 * names from the header row, SetupPrimitives turns the recognised ones into a typed primitive
 * list, and each later row becomes an MST_Shop_Product_TableLineData through ParseLineAndLinkData
 * and LinkData. Rows whose status is 0 are left out, and the first row reported short stops the
 * load. Products are indexed only by their own ID, so finding products by ShopID means scanning
 * the dictionary values.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Data
{
    public class MST_Shop_Product_Table : BaseTableData
    {
        /// <summary>
        /// Keyed by product ID; only rows with non-zero status are present, and ParseAllLines
        /// clears and refills it.
        /// </summary>
        public Dictionary<int, MST_Shop_Product_TableLineData> MST_Shop_Product_TableData;

        public MST_Shop_Product_Table(MonoBehaviour master):base(master)
        {
            // The CSV address is the CSVURL left by the base constructor with this file name
            // appended.
            FileName = "mst_shop_product.csv";
            CSVURL = CSVURL + FileName;
            MST_Shop_Product_TableData = new Dictionary<int, MST_Shop_Product_TableLineData>();
        }

        /// <summary>
        /// Drops the parsed products but keeps the current primitive list.
        /// </summary>
        public void Refresh()
        {
            MST_Shop_Product_TableData.Clear();
        }

        public MST_Shop_Product_TableLineData GetShopProductDataByID(int ID)
        {
            var returnValue = default(MST_Shop_Product_TableLineData);
            // Returns null when the ID was never stored, including products skipped for status 0.
            return MST_Shop_Product_TableData.TryGetValue(ID, out returnValue) ? returnValue : null;
        }

        /// <summary>
        /// Header names must match exactly and case-sensitively. Six columns are registered as
        /// integers and six as strings, in the order they appear in the header. The opened and
        /// closed times are kept as strings, so nothing in this table parses or compares them as
        /// times. Unknown headers add no primitive.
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
                else if (header[i] == "shop_id")
                    AddPrimitive(TableDataType.Integer,"ShopID");
                else if (header[i] == "product_name")
                    AddPrimitive(TableDataType.String,"ProductName");
                else if (header[i] == "product_desc")
                    AddPrimitive(TableDataType.String,"ProductDesc");
                else if (header[i] == "icon_filename")
                    AddPrimitive(TableDataType.String,"IconFileName");
                else if (header[i] == "icon_frame_filename")
                    AddPrimitive(TableDataType.String,"IconFrameFileName");
                else if (header[i] == "cost_count")
                    AddPrimitive(TableDataType.Integer,"CostCount");
                else if (header[i] == "purchase_limit_count")
                    AddPrimitive(TableDataType.Integer,"PurchaseLimitCount");
                else if (header[i] == "reward_id")
                    AddPrimitive(TableDataType.Integer,"RewardID");
            }
        }

        public override void ParseAllLines()
        {
            // Clearing first means a reparse replaces old products; rows added before a failing
            // row remain.
            MST_Shop_Product_TableData.Clear();

            var tableData = default(MST_Shop_Product_TableLineData);
            var parseCheckValue = 0;

            // RowData[0] is the header, so RowData must contain at least that row; product rows
            // start at index 1.
            var header = GetToken(RowData[0], 0);
            SetupPrimitives(header);

            for (var i = 1; i < RowData.Length; ++i)
            {
                tableData = new MST_Shop_Product_TableLineData();

                // Each row is parsed against the primitives from the header above; a result of 1
                // means too few items.
                parseCheckValue = tableData.ParseLineAndLinkData(Primitives, RowData[i]);

                if (parseCheckValue == 1)
                {
                    Debug.Log(
                        "<color=\"Red\">MST_Shop_Product_Table.ParseAllLines Failed item count not enough </color>");
                    // The load ends at the first short row, leaving it and all following rows out.
                    return;
                }

                // A product with status 0 is parsed but not stored, so lookups never see it.
                if (tableData.GetStatus() == 0) continue;
                // A repeated product ID among stored rows makes Add throw ArgumentException,
                // stopping the load part way through.
                MST_Shop_Product_TableData.Add(tableData.GetID(), tableData);
            }
        }

        public string[] Print()
        {
            var returnToken = default(string[]);

            // Stored count versus raw row count including the header; for example, 4 rows with one
            // header and 1 status-0 product log now[2] parsed,[4] row.
            Debug.Log(FileName + "-Total Check, now[" + MST_Shop_Product_TableData.Count + "] parsed,[" +
                      RowData.Length + "] row :");

            foreach (var tableData in MST_Shop_Product_TableData.Values)
            {
                tableData.Print();
            }

            return returnToken;
        }
    }

    /// <summary>
    /// One shop product row; fields hold the Refresh defaults until LinkData or a setter assigns
    /// them.
    /// </summary>
    public class MST_Shop_Product_TableLineData : TableLine
    {
        private int ID;
        private int Status;
        /// <summary>
        /// Raw text from the CSV; no conversion or validation is applied here.
        /// </summary>
        private string OpenedTime;
        private string ClosedTime;
        private int ShopID;
        private string ProductName;
        private string ProductDesc;
        /// <summary>
        /// Stored exactly as read from the CSV, without path handling in this class.
        /// </summary>
        private string IconFileName;
        private string IconFrameFileName;
        private int CostCount;
        private int PurchaseLimitCount;
        private int RewardID;

        public MST_Shop_Product_TableLineData()
        {
            Refresh();
        }

        /// <summary>
        /// Logs and returns "&gt;&gt; " then all twelve fields in declaration order, each followed
        /// by a comma, so empty strings show as consecutive commas.
        /// </summary>
        public string Print()
        {
            var returnToken = string.Empty;

            returnToken = ">> ";
            returnToken = returnToken + ID + ",";
            returnToken = returnToken + Status + ",";
            returnToken = returnToken + OpenedTime + ",";
            returnToken = returnToken + ClosedTime + ",";
            returnToken = returnToken + ShopID + ",";
            returnToken = returnToken + ProductName + ",";
            returnToken = returnToken + ProductDesc + ",";
            returnToken = returnToken + IconFileName + ",";
            returnToken = returnToken + IconFrameFileName + ",";
            returnToken = returnToken + CostCount + ",";
            returnToken = returnToken + PurchaseLimitCount + ",";
            returnToken = returnToken + RewardID + ",";

            Debug.Log(returnToken);
            return returnToken;
        }

        /// <summary>
        /// Puts every integer at 0 and every string at the empty string, the values a field keeps
        /// if its column is absent.
        /// </summary>
        public void Refresh()
        {
            ID = 0;
            Status = 0;
            OpenedTime = string.Empty;
            ClosedTime = string.Empty;
            ShopID = 0;
            ProductName = string.Empty;
            ProductDesc = string.Empty;
            IconFileName = string.Empty;
            IconFrameFileName = string.Empty;
            CostCount = 0;
            PurchaseLimitCount = 0;
            RewardID = 0;
        }

        /// <summary>
        /// Primitive i is paired with Items[i], and the value goes to the field whose case label
        /// equals the primitive name.
        /// </summary>
        public override int LinkData(List<TablePrimitive> Primitives)
        {
            var i = 0;

            // The loop follows the primitive list, so a field with no primitive is never assigned;
            // the method always returns 0.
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

                    case ("ShopID"):
                        ShopID = Items[i].Take<int>();
                        break;

                    case ("ProductName"):
                        ProductName = Items[i].Take<string>();
                        break;

                    case ("ProductDesc"):
                        ProductDesc = Items[i].Take<string>();
                        break;

                    case ("IconFileName"):
                        IconFileName = Items[i].Take<string>();
                        break;

                    case ("IconFrameFileName"):
                        IconFrameFileName = Items[i].Take<string>();
                        break;

                    case ("CostCount"):
                        CostCount = Items[i].Take<int>();
                        break;

                    case ("PurchaseLimitCount"):
                        PurchaseLimitCount = Items[i].Take<int>();
                        break;

                    case ("RewardID"):
                        RewardID = Items[i].Take<int>();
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

        public void SetShopID(int inShopID)
        {
            ShopID = inShopID;
        }

        public int GetShopID()
        {
            return ShopID;
        }

        public void SetProductName(string inProductName)
        {
            ProductName = inProductName;
        }

        public string GetProductName()
        {
            return ProductName;
        }

        public void SetProductDesc(string inProductDesc)
        {
            ProductDesc = inProductDesc;
        }

        public string GetProductDesc()
        {
            return ProductDesc;
        }

        public void SetIconFileName(string inIconFileName)
        {
            IconFileName = inIconFileName;
        }

        public string GetIconFileName()
        {
            return IconFileName;
        }

        public void SetIconFrameFileName(string inIconFrameFileName)
        {
            IconFrameFileName = inIconFrameFileName;
        }

        public string GetIconFrameFileName()
        {
            return IconFrameFileName;
        }

        public void SetCostCount(int inCostCount)
        {
            CostCount = inCostCount;
        }

        public int GetCostCount()
        {
            return CostCount;
        }

        public void SetPurchaseLimitCount(int inPurchaseLimitCount)
        {
            PurchaseLimitCount = inPurchaseLimitCount;
        }

        public int GetPurchaseLimitCount()
        {
            return PurchaseLimitCount;
        }

        public void SetRewardID(int inRewardID)
        {
            RewardID = inRewardID;
        }

        public int GetRewardID()
        {
            return RewardID;
        }
    }
}
