/*
 * Builds an in-memory item lookup from the item master CSV, keyed by item ID. The table class
 * combines the inherited CSVURL with its own file name. ParseAllLines reads the header row, and
 * SetupPrimitives maps each known column to a named primitive. Each data row then becomes an
 * MST_Item_TableLineData through ParseLineAndLinkData, which feeds the row's values into LinkData
 * by primitive index. Rows with status 0 never reach the dictionary. Parsing must happen before
 * GetItemDataByID can find anything.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;

namespace Data
{
    public class MST_Item_Table : BaseTableData
    {
        /// <summary>
        /// Keyed by ItemID. It is cleared by Refresh and at the start of ParseAllLines, so a
        /// reparse replaces the previous contents.
        /// </summary>
        public Dictionary<int, MST_Item_TableLineData> MST_Item_TableData;

        public MST_Item_Table(MonoBehaviour master) : base(master)
        {
            FileName    = "mst_item.csv";
            // The name is added to the CSVURL value left by the base constructor, which has
            // already run at this point.
            CSVURL     += FileName;
            
            MST_Item_TableData = new Dictionary<int, MST_Item_TableLineData>();
        }

        /// <summary>
        /// Only the dictionary is cleared; the primitives and RowData from the last parse remain.
        /// </summary>
        public void Refresh()
        {
            MST_Item_TableData.Clear();
        }
        
        /// <summary>
        /// Returns null for an unknown ID, and also for an ID whose row had status 0, since such
        /// rows are never stored.
        /// </summary>
        public MST_Item_TableLineData GetItemDataByID(int ID)
        {
            MST_Item_TableLineData linedata;
            if (MST_Item_TableData.TryGetValue(ID, out linedata))
            {
                return linedata;
            }

            return null;
        }

        /// <summary>
        /// Maps header names to primitives in the order they appear; unrecognized names add
        /// nothing. For a header of "row_id,item_name,foo,rarity_code" the list is ItemID,
        /// ItemName, Rarity. Each primitive's name must match a case in LinkData, or its column is
        /// never stored.
        /// </summary>
        public override void SetupPrimitives(string[] header)
        {
            ClearPrimitive();
            
            for (var i = 0; i < header.Length; ++i)
            {
                switch (header[i])
                {
                    case "row_id":
                        AddPrimitive(TableDataType.Integer, "ItemID");
                        break;
                    case "status_code":
                        AddPrimitive(TableDataType.Integer, "Status");
                        break;
                    case "item_name":
                        AddPrimitive(TableDataType.String, "ItemName");
                        break;
                    case "item_desc":
                        AddPrimitive(TableDataType.String, "Description");
                        break;
                    case "rarity_code":
                        AddPrimitive(TableDataType.Integer, "Rarity");
                        break;
                    case "item_type_code":
                        AddPrimitive(TableDataType.Integer, "ItemTypeCode");
                        break;
                    // The five numbered parameter columns are read as plain integers; what they
                    // mean is not decided in this file.
                    case "item_type_prm_1":
                        AddPrimitive(TableDataType.Integer, "ItemTypeParam1");
                        break;
                    case "item_type_prm_2":
                        AddPrimitive(TableDataType.Integer, "ItemTypeParam2");
                        break;
                    case "item_type_prm_3":
                        AddPrimitive(TableDataType.Integer, "ItemTypeParam3");
                        break;
                    case "item_type_prm_4":
                        AddPrimitive(TableDataType.Integer, "ItemTypeParam4");
                        break;
                    case "item_type_prm_5":
                        AddPrimitive(TableDataType.Integer, "ItemTypeParam5");
                        break;
                }
            }
        }
        
        /// <summary>
        /// Sets up primitives from RowData[0], then parses every later row into a fresh line
        /// object. A result of 1 logs and ends the parse at that row, and the items already added
        /// stay in the dictionary. With a header alone, the dictionary stays empty.
        /// </summary>
        public override void ParseAllLines()
        {
            MST_Item_TableData.Clear();
            MST_Item_TableLineData newLine;
            
            var ret = 0;
            //parse TableLine to MST_Item_TableData
            var headerArray = GetToken(RowData[0], 0);
            SetupPrimitives(headerArray);
            
            // Row 0 is the header, so data rows start at index 1.
            for (var row = 1; row < RowData.Length; ++row)
            {
                newLine = new MST_Item_TableLineData();
                ret = newLine.ParseLineAndLinkData(Primitives, RowData[row]);
                if (ret == 1)
                {
                    Debug.Log("<color=\"Red\">MST_Item_Table.ParseAllLines Failed item count not enough </color>");
                    return;
                }
                
                // Without a status_code column, Status stays at the 0 set by Refresh, and every
                // item is then skipped.
                if(newLine.GetStatus() == 0) //status set to Skip
                    continue;
       
                // The key comes from the parsed ItemID. A second kept row with the same ID makes
                // Dictionary.Add throw and ends the parse.
                MST_Item_TableData.Add(newLine.GetItemID(), newLine);
            }
        }

        /// <summary>
        /// Compares the number of stored items with RowData.Length, which also counts the header
        /// and skipped rows, then logs each stored item and returns null.
        /// </summary>
        public string[] Print()
        {
            string[] ret = null;
            Debug.Log(string.Concat(FileName, "-Total Check, now[", MST_Item_TableData.Count, "] parsed,[", RowData.Length, "] row :"));

            foreach (var lineData in MST_Item_TableData.Values)
            {
                lineData.Print();
            }

            return ret;
        }      
    }

    #region MST_Item_TableLineData

        /// <summary>
        /// One item row. The constructor calls Refresh, so fields hold 0 or an empty string until
        /// LinkData fills the columns the header provided.
        /// </summary>
        public class MST_Item_TableLineData : TableLine
        {
            private int      ItemID = 0;
            private int      Status = 0;
            private string      ItemName = String.Empty;
            private string      Description = String.Empty;
            private int      Rarity = 0;
            private int      ItemTypeCode = 0;
            private int      ItemTypeParam1 = 0;
            private int      ItemTypeParam2 = 0;
            private int      ItemTypeParam3 = 0;
            private int      ItemTypeParam4 = 0;
            private int      ItemTypeParam5 = 0;

            public MST_Item_TableLineData()
            {
                Refresh();
            }

            /// <summary>
            /// Produces "&gt;&gt; " plus every field followed by a comma, in declaration order; an
            /// item with ID 12 and status 1 begins "&gt;&gt; 12,1,". The string is logged and
            /// returned.
            /// </summary>
            public string Print()
            {
                var retStr = String.Empty;
                retStr = ">> ";   

                retStr += ItemID + ",";   
                retStr += Status + ",";   
                retStr += ItemName + ",";   
                retStr += Description + ",";   
                retStr += Rarity + ",";   
                retStr += ItemTypeCode + ",";   
                retStr += ItemTypeParam1 + ",";   
                retStr += ItemTypeParam2 + ",";   
                retStr += ItemTypeParam3 + ",";   
                retStr += ItemTypeParam4 + ",";   
                retStr += ItemTypeParam5 + ",";   

                Debug.Log(retStr);
                return retStr;
            }  
            
            /// <summary>
            /// Sets each field back to its default. A field added to the class needs a line here as
            /// well, or a new instance would keep its initializer value instead.
            /// </summary>
            public void Refresh()
            {
                ItemID = 0;
                Status = 0;
                ItemName = String.Empty;
                Description = String.Empty;
                Rarity = 0;
                ItemTypeCode = 0;
                ItemTypeParam1 = 0;
                ItemTypeParam2 = 0;
                ItemTypeParam3 = 0;
                ItemTypeParam4 = 0;
                ItemTypeParam5 = 0;

            }
            
            /// <summary>
            /// Reads Items[iParser] for the primitive at the same index, so the two sequences must
            /// be aligned. Names with no case are ignored, and the method always returns 0.
            /// </summary>
            public override int LinkData(List<TablePrimitive> Primitives)
            {
                var iParser = 0;
                for (iParser = 0; iParser < Primitives.Count; ++iParser)
                {
                    switch (Primitives[iParser].Name)
                    {
                        case "ItemID":
                            ItemID = Items[iParser].Take<int>();
                            break;
                        case "Status":
                            Status = Items[iParser].Take<int>();
                            break;
                        case "ItemName":
                            ItemName = Items[iParser].Take<string>();
                            break;
                        case "Description":
                            Description = Items[iParser].Take<string>();
                            break;
                        case "Rarity":
                            Rarity = Items[iParser].Take<int>();
                            break;
                        case "ItemTypeCode":
                            ItemTypeCode = Items[iParser].Take<int>();
                            break;
                        case "ItemTypeParam1":
                            ItemTypeParam1 = Items[iParser].Take<int>();
                            break;
                        case "ItemTypeParam2":
                            ItemTypeParam2 = Items[iParser].Take<int>();
                            break;
                        case "ItemTypeParam3":
                            ItemTypeParam3 = Items[iParser].Take<int>();
                            break;
                        case "ItemTypeParam4":
                            ItemTypeParam4 = Items[iParser].Take<int>();
                            break;
                        case "ItemTypeParam5":
                            ItemTypeParam5 = Items[iParser].Take<int>();
                            break;
                    }
                }

                return 0;
            }

            /// <summary>
            /// ItemID has no setter, unlike the other fields, so it can only come from parsing.
            /// </summary>
            public int GetItemID()
            {
                return ItemID;
            }
            /// <summary>
            /// Changing Status after parsing does not remove the row from the table or put it back.
            /// </summary>
            public void SetStatus(int inStatus)
            {
                Status = inStatus;
            }
            public int GetStatus()
            {
                return Status;
            }
            public void SetItemName(string inItemName)
            {
                ItemName = inItemName;
            }
            public string GetItemName()
            {
                return ItemName;
            }
            public void SetDescription(string inDescription)
            {
                Description = inDescription;
            }
            public string GetDescription()
            {
                return Description;
            }
            public void SetRarity(int inRarity)
            {
                Rarity = inRarity;
            }
            public int GetRarity()
            {
                return Rarity;
            }
            public void SetItemTypeCode(int inItemTypeCode)
            {
                ItemTypeCode = inItemTypeCode;
            }
            public int GetItemTypeCode()
            {
                return ItemTypeCode;
            }
            public void SetItemTypeParam1(int inItemTypeParam1)
            {
                ItemTypeParam1 = inItemTypeParam1;
            }
            public int GetItemTypeParam1()
            {
                return ItemTypeParam1;
            }
            public void SetItemTypeParam2(int inItemTypeParam2)
            {
                ItemTypeParam2 = inItemTypeParam2;
            }
            public int GetItemTypeParam2()
            {
                return ItemTypeParam2;
            }
            public void SetItemTypeParam3(int inItemTypeParam3)
            {
                ItemTypeParam3 = inItemTypeParam3;
            }
            public int GetItemTypeParam3()
            {
                return ItemTypeParam3;
            }
            public void SetItemTypeParam4(int inItemTypeParam4)
            {
                ItemTypeParam4 = inItemTypeParam4;
            }
            public int GetItemTypeParam4()
            {
                return ItemTypeParam4;
            }
            public void SetItemTypeParam5(int inItemTypeParam5)
            {
                ItemTypeParam5 = inItemTypeParam5;
            }
            public int GetItemTypeParam5()
            {
                return ItemTypeParam5;
            }
        }

        #endregion
}
