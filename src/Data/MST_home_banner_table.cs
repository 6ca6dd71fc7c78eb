/*
 * Loads the home-banner CSV into a dictionary of banner rows keyed by banner ID, and lets callers
 * fetch one row by that ID. The constructor adds the file name to the inherited CSVURL.
 * ParseAllLines then treats RowData[0] as the header, and SetupPrimitives turns each recognized
 * column into a named, typed primitive. Each later row goes into a new line object through
 * ParseLineAndLinkData. The line's LinkData copies values into fields by matching primitive names,
 * so the names passed to AddPrimitive and the case labels in LinkData must stay identical. Rows
 * with status 0 are dropped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;

namespace Data
{
    public class MST_Home_Banner_Table : BaseTableData
    {
        /// <summary>
        /// Holds only rows whose Status was nonzero when parsed. It is emptied by Refresh and again
        /// at the start of every ParseAllLines.
        /// </summary>
        public Dictionary<int, MST_Home_Banner_TableLineData> MST_Home_Banner_TableData;

        public MST_Home_Banner_Table(MonoBehaviour master) : base(master)
        {
            FileName    = "mst_home_banner.csv";
            // The base constructor runs before this body, so the file name is added to whatever
            // CSVURL holds after it.
            CSVURL     += FileName;
            
            MST_Home_Banner_TableData = new Dictionary<int, MST_Home_Banner_TableLineData>();
        }

        /// <summary>
        /// Clears only the parsed rows; the primitive list and RowData are not touched here.
        /// </summary>
        public void Refresh()
        {
            MST_Home_Banner_TableData.Clear();
        }
        
        /// <summary>
        /// Returns null instead of throwing when the ID is absent, which includes IDs whose row was
        /// skipped for status 0.
        /// </summary>
        public MST_Home_Banner_TableLineData GetHomeBannerDataByID(int ID)
        {
            MST_Home_Banner_TableLineData linedata;
            if (MST_Home_Banner_TableData.TryGetValue(ID, out linedata))
            {
                return linedata;
            }

            return null;
        }

        /// <summary>
        /// Adds one primitive per recognized column, in header order, and ignores any other column
        /// name. For example, the header "row_id,memo,priority" yields HomeBannerID then Priority
        /// and nothing for memo. The second argument is the key that LinkData switches on.
        /// </summary>
        public override void SetupPrimitives(string[] header)
        {
            ClearPrimitive();
            
            for (var i = 0; i < header.Length; ++i)
            {
                switch (header[i])
                {
                    case "row_id":
                        AddPrimitive(TableDataType.Integer, "HomeBannerID");
                        break;
                    case "status_code":
                        AddPrimitive(TableDataType.Integer, "Status");
                        break;
                    // Opening and closing times are stored as the raw column text; nothing here
                    // parses them as dates.
                    case "opened_time":
                        AddPrimitive(TableDataType.String, "OpenedTime");
                        break;
                    case "closed_time":
                        AddPrimitive(TableDataType.String, "ClosedTime");
                        break;
                    case "home_banner_type_code":
                        AddPrimitive(TableDataType.Integer, "HomeBannerType");
                        break;
                    case "tgt_id":
                        AddPrimitive(TableDataType.Integer, "TargetID");
                        break;
                    case "priority":
                        AddPrimitive(TableDataType.Integer, "Priority");
                        break;
                    case "banner_filename":
                        AddPrimitive(TableDataType.String, "BannerFileName");
                        break;
                }
            }
        }
        
        /// <summary>
        /// The primitives are rebuilt from the header on each call, so a header with reordered
        /// columns still maps by name. A file holding only a header leaves the dictionary empty. A
        /// return of 1 from a row logs the error and stops the parse at that row, keeping the rows
        /// already added.
        /// </summary>
        public override void ParseAllLines()
        {
            MST_Home_Banner_TableData.Clear();
            MST_Home_Banner_TableLineData newLine;
            
            var ret = 0;
            //parse TableLine to MST_Home_Banner_TableData
            var headerArray = GetToken(RowData[0], 0);
            SetupPrimitives(headerArray);
            
            // Starts at 1 because RowData[0] was used as the header.
            for (var row = 1; row < RowData.Length; ++row)
            {
                newLine = new MST_Home_Banner_TableLineData();
                ret = newLine.ParseLineAndLinkData(Primitives, RowData[row]);
                if (ret == 1)
                {
                    Debug.Log("<color=\"Red\">MST_Home_Banner_Table.ParseAllLines Failed item count not enough </color>");
                    return;
                }
                
                // A file with no status_code column leaves Status at the 0 set by Refresh, so
                // every row would be skipped.
                if(newLine.GetStatus() == 0) //status set to Skip
                    continue;
       
                // Dictionary.Add throws ArgumentException when two kept rows share an ID, which
                // ends the parse at that row.
                MST_Home_Banner_TableData.Add(newLine.GetHomeBannerID(), newLine);
            }
        }

        /// <summary>
        /// The logged row count is RowData.Length, which includes the header and skipped rows, so
        /// it can exceed the parsed count. The method then logs each kept row and returns null.
        /// </summary>
        public string[] Print()
        {
            string[] ret = null;
            Debug.Log(string.Concat(FileName, "-Total Check, now[", MST_Home_Banner_TableData.Count, "] parsed,[", RowData.Length, "] row :"));

            foreach (var lineData in MST_Home_Banner_TableData.Values)
            {
                lineData.Print();
            }

            return ret;
        }      
    }

    #region MST_Home_Banner_TableLineData

        /// <summary>
        /// One banner row. Each field starts from the default Refresh sets and changes only when
        /// the header had the matching column.
        /// </summary>
        public class MST_Home_Banner_TableLineData : TableLine
        {
            private int      HomeBannerID = 0;
            private int      Status = 0;
            private string      OpenedTime = String.Empty;
            private string      ClosedTime = String.Empty;
            private int      HomeBannerType = 0;
            private int      TargetID = 0;
            private int      Priority = 0;
            private string      BannerFileName = String.Empty;

            public MST_Home_Banner_TableLineData()
            {
                Refresh();
            }

            /// <summary>
            /// Builds "&gt;&gt; " followed by every field, each with a trailing comma, in
            /// declaration order. For example, ID 5 and status 1 start the line as "&gt;&gt; 5,1,".
            /// It logs the string and also returns it.
            /// </summary>
            public string Print()
            {
                var retStr = String.Empty;
                retStr = ">> ";   

                retStr += HomeBannerID + ",";   
                retStr += Status + ",";   
                retStr += OpenedTime + ",";   
                retStr += ClosedTime + ",";   
                retStr += HomeBannerType + ",";   
                retStr += TargetID + ",";   
                retStr += Priority + ",";   
                retStr += BannerFileName + ",";   

                Debug.Log(retStr);
                return retStr;
            }  
            
            /// <summary>
            /// Resets every field to 0 or an empty string. The constructor relies on this, so a new
            /// field needs a reset added here.
            /// </summary>
            public void Refresh()
            {
                HomeBannerID = 0;
                Status = 0;
                OpenedTime = String.Empty;
                ClosedTime = String.Empty;
                HomeBannerType = 0;
                TargetID = 0;
                Priority = 0;
                BannerFileName = String.Empty;

            }
            
            /// <summary>
            /// Walks the primitives by index and reads Items at that same index, so Items has to
            /// line up with the primitive list. A primitive name with no case is ignored, and the
            /// method returns 0 in every case.
            /// </summary>
            public override int LinkData(List<TablePrimitive> Primitives)
            {
                var iParser = 0;
                for (iParser = 0; iParser < Primitives.Count; ++iParser)
                {
                    switch (Primitives[iParser].Name)
                    {
                        case "HomeBannerID":
                            HomeBannerID = Items[iParser].Take<int>();
                            break;
                        case "Status":
                            Status = Items[iParser].Take<int>();
                            break;
                        case "OpenedTime":
                            OpenedTime = Items[iParser].Take<string>();
                            break;
                        case "ClosedTime":
                            ClosedTime = Items[iParser].Take<string>();
                            break;
                        case "HomeBannerType":
                            HomeBannerType = Items[iParser].Take<int>();
                            break;
                        case "TargetID":
                            TargetID = Items[iParser].Take<int>();
                            break;
                        case "Priority":
                            Priority = Items[iParser].Take<int>();
                            break;
                        case "BannerFileName":
                            BannerFileName = Items[iParser].Take<string>();
                            break;
                    }
                }

                return 0;
            }




            /// <summary>
            /// Changing the ID through this setter does not re-key the entry already stored under
            /// the old ID in the table's dictionary.
            /// </summary>
            public void SetHomeBannerID(int inHomeBannerID)
            {
                HomeBannerID = inHomeBannerID;
            }
            public int GetHomeBannerID()
            {
                return HomeBannerID;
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
            public void SetHomeBannerType(int inHomeBannerType)
            {
                HomeBannerType = inHomeBannerType;
            }
            public int GetHomeBannerType()
            {
                return HomeBannerType;
            }
            public void SetTargetID(int inTargetID)
            {
                TargetID = inTargetID;
            }
            public int GetTargetID()
            {
                return TargetID;
            }
            public void SetPriority(int inPriority)
            {
                Priority = inPriority;
            }
            public int GetPriority()
            {
                return Priority;
            }
            public void SetBannerFileName(string inBannerFileName)
            {
                BannerFileName = inBannerFileName;
            }
            public string GetBannerFileName()
            {
                return BannerFileName;
            }
        }

        #endregion
}
