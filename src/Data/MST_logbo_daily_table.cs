/*
 * Loads the daily login-bonus CSV into a dictionary keyed by daily ID, and answers how many
 * entries remain until the next special one. The constructor adds the file name to the inherited
 * CSVURL. ParseAllLines maps header columns to primitives and fills one line object per data row
 * through LinkData, dropping rows with status 0. GetCountToNextSpecialDaily sorts the kept rows by
 * ID and counts forward to the next row flagged special. That count depends on which rows survived
 * parsing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;

namespace Data
{
    public class MST_Logbo_Daily_Table : BaseTableData
    {
        /// <summary>
        /// Keyed by DailyLogboID. It is cleared by Refresh and at the start of each parse.
        /// </summary>
        public Dictionary<int, MST_Logbo_Daily_TableLineData> MST_Logbo_Daily_TableData;

        public MST_Logbo_Daily_Table(MonoBehaviour master) : base(master)
        {
            FileName    = "mst_logbo_daily.csv";
            // The file name is appended to the CSVURL left by the base constructor.
            CSVURL     += FileName;
            
            MST_Logbo_Daily_TableData = new Dictionary<int, MST_Logbo_Daily_TableLineData>();
        }

        public void Refresh()
        {
            MST_Logbo_Daily_TableData.Clear();
        }
        
        /// <summary>
        /// Returns null for a missing ID or for a row dropped for status 0.
        /// </summary>
        public MST_Logbo_Daily_TableLineData GetLogboDailyDataByID(int ID)
        {
            MST_Logbo_Daily_TableLineData linedata;
            if (MST_Logbo_Daily_TableData.TryGetValue(ID, out linedata))
            {
                return linedata;
            }

            return null;
        }
        
        /// <summary>
        /// Counts positions, not ID differences, from CurrentID to the next later row whose
        /// SpecialFlag is 1. With IDs 1 to 7 and specials at 4 and 7, ID 2 gives 2, ID 4 gives 3
        /// and ID 7 gives 0.
        /// </summary>
        public int GetCountToNextSpecialDaily(int CurrentID)
        {
            // Sorted by ID because the order of a Dictionary's values is not defined.
            var list = MST_Logbo_Daily_TableData.Values.ToList<MST_Logbo_Daily_TableLineData>().OrderBy(o => o.GetDailyLogboID()).ToList<MST_Logbo_Daily_TableLineData>(); 
                   

            int i = 0;
            for (; i < list.Count; ++i)
            {
                if (CurrentID == list[i].GetDailyLogboID() )
                {
                    break;   
                }
            }

            // Reaching the end means CurrentID is not among the kept rows, or the table is empty.
            // That returns 0, the same value as having no special ahead.
            if (i == list.Count)
                return 0;

            int retCount = 0;
            // Starts after the current row, so the current row never counts even when it is
            // special itself. Skipped IDs are not counted: with IDs 1, 2 and 5 and 5 special, ID 1
            // gives 2.
            for (int j = i+1; j < list.Count; ++j)
            {
                retCount ++;
                if (list[j].GetSpecialFlag() == 1)
                {
                    return retCount;
                }
            }

            return 0;
        }

        /// <summary>
        /// Builds primitives in header order from recognized names only; an unknown column adds
        /// nothing.
        /// </summary>
        public override void SetupPrimitives(string[] header)
        {
            ClearPrimitive();
            
            for (var i = 0; i < header.Length; ++i)
            {
                switch (header[i])
                {
                    case "row_id":
                        AddPrimitive(TableDataType.Integer, "DailyLogboID");
                        break;
                    case "status_code":
                        AddPrimitive(TableDataType.Integer, "Status");
                        break;
                    case "reward_id":
                        AddPrimitive(TableDataType.Integer, "RewardID");
                        break;
                    case "special_flag":
                        AddPrimitive(TableDataType.Integer, "SpecialFlag");
                        break;
                    case "chara_pic_filename":
                        AddPrimitive(TableDataType.String, "CharaPicFileName");
                        break;
                    case "sd_chara_filename":
                        AddPrimitive(TableDataType.String, "SDCharaFileName");
                        break;
                    case "voice_id":
                        AddPrimitive(TableDataType.Integer, "VoiceID");
                        break;
                }
            }
        }
        
        /// <summary>
        /// Uses RowData[0] as the header and parses from index 1. A result of 1 logs and ends the
        /// parse, keeping earlier rows.
        /// </summary>
        public override void ParseAllLines()
        {
            MST_Logbo_Daily_TableData.Clear();
            MST_Logbo_Daily_TableLineData newLine;
            
            var ret = 0;
            //parse TableLine to MST_Logbo_Daily_TableData
            var headerArray = GetToken(RowData[0], 0);
            SetupPrimitives(headerArray);
            
            for (var row = 1; row < RowData.Length; ++row)
            {
                newLine = new MST_Logbo_Daily_TableLineData();
                ret = newLine.ParseLineAndLinkData(Primitives, RowData[row]);
                if (ret == 1)
                {
                    Debug.Log("<color=\"Red\">MST_Logbo_Daily_Table.ParseAllLines Failed item count not enough </color>");
                    return;
                }
                
                // Rows skipped here are also absent from the count in GetCountToNextSpecialDaily.
                if(newLine.GetStatus() == 0) //status set to Skip
                    continue;
       
                // A repeated DailyLogboID among kept rows makes Dictionary.Add throw.
                MST_Logbo_Daily_TableData.Add(newLine.GetDailyLogboID(), newLine);
            }
        }

        /// <summary>
        /// Logs the stored count against RowData.Length, header included, then each row, and
        /// returns null.
        /// </summary>
        public string[] Print()
        {
            string[] ret = null;
            Debug.Log(string.Concat(FileName, "-Total Check, now[", MST_Logbo_Daily_TableData.Count, "] parsed,[", RowData.Length, "] row :"));

            foreach (var lineData in MST_Logbo_Daily_TableData.Values)
            {
                lineData.Print();
            }

            return ret;
        }      
    }

    #region MST_Logbo_Daily_TableLineData

        /// <summary>
        /// One daily bonus row. SpecialFlag is compared with 1 by GetCountToNextSpecialDaily.
        /// </summary>
        public class MST_Logbo_Daily_TableLineData : TableLine
        {
            private int      DailyLogboID = 0;
            private int      Status = 0;
            private int      RewardID = 0;
            private int      SpecialFlag = 0;
            private string      CharaPicFileName = String.Empty;
            private string      SDCharaFileName = String.Empty;
            private int      VoiceID = 0;

            public MST_Logbo_Daily_TableLineData()
            {
                Refresh();
            }

            /// <summary>
            /// Produces "&gt;&gt; " plus every field with a trailing comma, then logs and returns
            /// it.
            /// </summary>
            public string Print()
            {
                var retStr = String.Empty;
                retStr = ">> ";   

                retStr += DailyLogboID + ",";   
                retStr += Status + ",";   
                retStr += RewardID + ",";   
                retStr += SpecialFlag + ",";   
                retStr += CharaPicFileName + ",";   
                retStr += SDCharaFileName + ",";   
                retStr += VoiceID + ",";   

                Debug.Log(retStr);
                return retStr;
            }  
            
            /// <summary>
            /// Resets every field to 0 or an empty string; the constructor depends on it.
            /// </summary>
            public void Refresh()
            {
                DailyLogboID = 0;
                Status = 0;
                RewardID = 0;
                SpecialFlag = 0;
                CharaPicFileName = String.Empty;
                SDCharaFileName = String.Empty;
                VoiceID = 0;

            }
            
            /// <summary>
            /// Reads Items at each primitive's index, ignores names with no case, and always
            /// returns 0.
            /// </summary>
            public override int LinkData(List<TablePrimitive> Primitives)
            {
                var iParser = 0;
                for (iParser = 0; iParser < Primitives.Count; ++iParser)
                {
                    switch (Primitives[iParser].Name)
                    {
                        case "DailyLogboID":
                            DailyLogboID = Items[iParser].Take<int>();
                            break;
                        case "Status":
                            Status = Items[iParser].Take<int>();
                            break;
                        case "RewardID":
                            RewardID = Items[iParser].Take<int>();
                            break;
                        case "SpecialFlag":
                            SpecialFlag = Items[iParser].Take<int>();
                            break;
                        case "CharaPicFileName":
                            CharaPicFileName = Items[iParser].Take<string>();
                            break;
                        case "SDCharaFileName":
                            SDCharaFileName = Items[iParser].Take<string>();
                            break;
                        case "VoiceID":
                            VoiceID = Items[iParser].Take<int>();
                            break;
                    }
                }

                return 0;
            }

            public void SetDailyLogboID(int inDailyLogboID)
            {
                DailyLogboID = inDailyLogboID;
            }
            public int GetDailyLogboID()
            {
                return DailyLogboID;
            }
            public void SetStatus(int inStatus)
            {
                Status = inStatus;
            }
            public int GetStatus()
            {
                return Status;
            }
            public void SetRewardID(int inRewardID)
            {
                RewardID = inRewardID;
            }
            public int GetRewardID()
            {
                return RewardID;
            }
            public void SetSpecialFlag(int inSpecialFlag)
            {
                SpecialFlag = inSpecialFlag;
            }
            public int GetSpecialFlag()
            {
                return SpecialFlag;
            }
            public void SetCharaPicFileName(string inCharaPicFileName)
            {
                CharaPicFileName = inCharaPicFileName;
            }
            public string GetCharaPicFileName()
            {
                return CharaPicFileName;
            }
            public void SetSDCharaFileName(string inSDCharaFileName)
            {
                SDCharaFileName = inSDCharaFileName;
            }
            public string GetSDCharaFileName()
            {
                return SDCharaFileName;
            }
            public void SetVoiceID(int inVoiceID)
            {
                VoiceID = inVoiceID;
            }
            public int GetVoiceID()
            {
                return VoiceID;
            }
        }

        #endregion
}
