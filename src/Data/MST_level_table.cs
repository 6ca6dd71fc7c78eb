/*
 * Loads card-level rows from the level CSV, keyed by row ID, and answers level queries within a
 * level group. Parsing works like the other tables: header to primitives, each data row to a line
 * object through LinkData, and status-0 rows dropped. Most group queries begin with RefreshList,
 * which copies the dictionary values into TmpCardLevelList and sorts them by weighted ID (group ×
 * 1000 + level), so rows within a group appear in level order. GetNextCardLevelDataByGroupAndExp
 * is built on the current-level and weighted-ID lookups. The per-group list method sorts its own
 * copy instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;

namespace Data
{
    public class MST_Level_Table : BaseTableData
    {
        /// <summary>
        /// Keyed by CardLevelID, not by group and level; group lookups go through the weighted ID
        /// instead.
        /// </summary>
        public Dictionary<int, MST_Level_TableLineData> MST_Level_TableData;

        public MST_Level_Table(MonoBehaviour master) : base(master)
        {
            FileName    = "mst_level.csv";
            CSVURL     += FileName;
            
            MST_Level_TableData = new Dictionary<int, MST_Level_TableLineData>();
        }

        public void Refresh()
        {
            MST_Level_TableData.Clear();
        }
        
        /// <summary>
        /// Looks up by row ID only, and returns null when the row is missing or was skipped for
        /// status 0.
        /// </summary>
        public MST_Level_TableLineData GetCardLevelDataByID(int ID)
        {
            MST_Level_TableLineData linedata;
            if (MST_Level_TableData.TryGetValue(ID, out linedata))
            {
                return linedata;
            }

            return null;
        }

        /// <summary>
        /// Adds a primitive for each recognized header name, in header order; the level number
        /// comes from the sequence_no column.
        /// </summary>
        public override void SetupPrimitives(string[] header)
        {
            ClearPrimitive();
            
            for (var i = 0; i < header.Length; ++i)
            {
                switch (header[i])
                {
                    case "row_id":
                        AddPrimitive(TableDataType.Integer, "CardLevelID");
                        break;
                    case "level_group_id":
                        AddPrimitive(TableDataType.Integer, "LevelGroupID");
                        break;
                    case "sequence_no":
                        AddPrimitive(TableDataType.Integer, "Level");
                        break;
                    case "status_code":
                        AddPrimitive(TableDataType.Integer, "Status");
                        break;
                    case "card_level_start_exp":
                        AddPrimitive(TableDataType.Integer, "LevelStartExp");
                        break;
                }
            }
        }
        
        /// <summary>
        /// Rebuilds the primitives from RowData[0], then parses rows from index 1. A result of 1
        /// logs and stops the parse, keeping earlier rows.
        /// </summary>
        public override void ParseAllLines()
        {
            MST_Level_TableData.Clear();
            MST_Level_TableLineData newLine;
            
            var ret = 0;
            //parse TableLine to MST_Level_TableData
            var headerArray = GetToken(RowData[0], 0);
            SetupPrimitives(headerArray);
            
            for (var row = 1; row < RowData.Length; ++row)
            {
                newLine = new MST_Level_TableLineData();
                ret = newLine.ParseLineAndLinkData(Primitives, RowData[row]);
                if (ret == 1)
                {
                    Debug.Log("<color=\"Red\">MST_Level_Table.ParseAllLines Failed item count not enough </color>");
                    return;
                }
                
                // Without a status_code column, every row keeps Status 0 and is skipped.
                if(newLine.GetStatus() == 0) //status set to Skip
                    continue;
       
                // A repeated CardLevelID among kept rows makes Dictionary.Add throw.
                MST_Level_TableData.Add(newLine.GetCardLevelID(), newLine);
            }
        }

        /// <summary>
        /// Logs the stored count against RowData.Length, which includes the header, then logs each
        /// row and returns null.
        /// </summary>
        public string[] Print()
        {
            string[] ret = null;
            Debug.Log(string.Concat(FileName, "-Total Check, now[", MST_Level_TableData.Count, "] parsed,[", RowData.Length, "] row :"));

            foreach (var lineData in MST_Level_TableData.Values)
            {
                lineData.Print();
            }

            return ret;
        }      
        
        /// <summary>
        /// A scratch copy that every lookup below rebuilds, so it reflects the dictionary only as
        /// of the most recent call.
        /// </summary>
        List< MST_Level_TableLineData > TmpCardLevelList = new List< MST_Level_TableLineData >();

        public void RefreshList()
        {
            TmpCardLevelList.Clear();
            foreach (var val in MST_Level_TableData.Values)
            {
                TmpCardLevelList.Add(val);
            }

            // OrderBy returns a new sorted list, which replaces the field. For example, group 2
            // level 5 (2005) sorts before group 3 level 1 (3001).
            TmpCardLevelList = TmpCardLevelList.OrderBy(o => o.GetWeightedID()).ToList();
        }


        /// <summary>
        /// Uses the same formula as GetWeightedID on the line. Keys stay distinct only while the
        /// level stays within 0 to 999; group 1 level 1000 and group 2 level 0 both give 2000.
        /// </summary>
        public int CreateWeightedID(int InputGroupID, int InputLevel)
        {
            return InputGroupID * 1000 + InputLevel;
        }

        public MST_Level_TableLineData GetCardLevelDataByGroupIDAndLevel(int GroupID, int Level)
        {
            return GetCurrentCardLevelDataByWeightedID(CreateWeightedID(GroupID, Level));
        }
		
		/// <summary>
		/// Rebuilds and sorts the list, then scans it in a line and returns the first row with that
		/// weighted ID, or null.
		/// </summary>
		public MST_Level_TableLineData GetCurrentCardLevelDataByWeightedID(int WeightedID)
        {
            RefreshList();

            for (int i = 0; i < TmpCardLevelList.Count; ++i)
            {
                if (TmpCardLevelList[i].GetWeightedID() == WeightedID)
                {
                    return TmpCardLevelList[i];
                }
            }
            return null;
        }
        /// <summary>
        /// Keeps the last row, in level order, whose start exp is at or below Exp, so it assumes
        /// start exp rises with level. With levels 1, 2, 3 starting at 0, 100 and 250, Exp 180
        /// gives level 2 and Exp 250 gives level 3. An Exp below every start, or a group with no
        /// rows, gives null.
        /// </summary>
        public MST_Level_TableLineData GetCurrentCardLevelDataByGroupAndExp(int LevelGroupID, int Exp)
        {
            MST_Level_TableLineData returnVal = null;
            RefreshList();

            for (int i = 0; i < TmpCardLevelList.Count; ++i)
            {
                if (TmpCardLevelList[i].GetLevelGroupID() != LevelGroupID)
                    continue;

                if (Exp >= TmpCardLevelList[i].GetLevelStartExp())
                {
                    returnVal = TmpCardLevelList[i];
                }
            }
            return returnVal;
        }
        /// <summary>
        /// Chooses the group's row with the largest start exp. Because the comparison uses &lt;=, a
        /// tie goes to the later row in level order. An empty group gives null.
        /// </summary>
        public MST_Level_TableLineData GetLastCardLevelDataByGroup(int LevelGroupID)
        {
            MST_Level_TableLineData returnVal = null;
            RefreshList();

            for (int i = 0; i < TmpCardLevelList.Count; ++i)
            {
                if (TmpCardLevelList[i].GetLevelGroupID() != LevelGroupID)
                    continue;

                if (returnVal == null)
                {
                    returnVal = TmpCardLevelList[i];
                }
                else if(returnVal.GetLevelStartExp() <= TmpCardLevelList[i].GetLevelStartExp())
                {
                    returnVal = TmpCardLevelList[i];
                }
            }
            return returnVal;
        }
        /// <summary>
        /// Finds the current level, then looks for weighted ID + 1, so the next level must be
        /// numbered exactly one higher. With levels 1, 2 and 4, a current level of 2 gives null, as
        /// does the top level. Level 999 would point to the next group's level 0.
        /// </summary>
        public MST_Level_TableLineData GetNextCardLevelDataByGroupAndExp(int LevelGroupID, int Exp)
        {
            MST_Level_TableLineData TargetCardLevelData = null;
            MST_Level_TableLineData CurrentCardLevelData = null;

            CurrentCardLevelData = GetCurrentCardLevelDataByGroupAndExp(LevelGroupID, Exp);
            if (CurrentCardLevelData == null)
                return null;

            int TargetWeightedID = CurrentCardLevelData.GetWeightedID() + 1;
            TargetCardLevelData = GetCurrentCardLevelDataByWeightedID(TargetWeightedID);

            return TargetCardLevelData;
        }
        
        /// <summary>
        /// Reads the dictionary directly and leaves TmpCardLevelList alone. An unknown group gives
        /// an empty list.
        /// </summary>
        public List<MST_Level_TableLineData> GetCardLevelDataListByLevelGroup(int groupid)
        {
            List<MST_Level_TableLineData> list = new List<MST_Level_TableLineData>();
            list.Clear();

            foreach (var linedata in MST_Level_TableData.Values)
            {
                if (linedata.GetLevelGroupID() == groupid)
                {
                    list.Add(linedata);
                }
            }

            // 레벨순으로 정렬된 채로 반환되도록 함
            list = list.OrderBy(o => o.GetLevel()).ToList<MST_Level_TableLineData>();

            return list;
        }
    }

    #region MST_Level_TableLineData

        /// <summary>
        /// One card-level row. Fields are reset by the constructor and filled by LinkData from the
        /// columns the header provided.
        /// </summary>
        public class MST_Level_TableLineData : TableLine
        {
            private int      CardLevelID = 0;
            private int      LevelGroupID = 0;
            private int      Level = 0;
            private int      Status = 0;
            private int      LevelStartExp = 0;

            public MST_Level_TableLineData()
            {
                Refresh();
            }

            /// <summary>
            /// Builds "&gt;&gt; " followed by each field and a comma, logs the string and returns
            /// it.
            /// </summary>
            public string Print()
            {
                var retStr = String.Empty;
                retStr = ">> ";   

                retStr += CardLevelID + ",";   
                retStr += LevelGroupID + ",";   
                retStr += Level + ",";   
                retStr += Status + ",";   
                retStr += LevelStartExp + ",";   

                Debug.Log(retStr);
                return retStr;
            }  
            
            public void Refresh()
            {
                CardLevelID = 0;
                LevelGroupID = 0;
                Level = 0;
                Status = 0;
                LevelStartExp = 0;

            }
            
            /// <summary>
            /// Reads Items at the same index as each primitive; unmatched names are ignored, and
            /// the method always returns 0.
            /// </summary>
            public override int LinkData(List<TablePrimitive> Primitives)
            {
                var iParser = 0;
                for (iParser = 0; iParser < Primitives.Count; ++iParser)
                {
                    switch (Primitives[iParser].Name)
                    {
                        case "CardLevelID":
                            CardLevelID = Items[iParser].Take<int>();
                            break;
                        case "LevelGroupID":
                            LevelGroupID = Items[iParser].Take<int>();
                            break;
                        case "Level":
                            Level = Items[iParser].Take<int>();
                            break;
                        case "Status":
                            Status = Items[iParser].Take<int>();
                            break;
                        case "LevelStartExp":
                            LevelStartExp = Items[iParser].Take<int>();
                            break;
                    }
                }

                return 0;
            }

            public void SetCardLevelID(int inCardLevelID)
            {
                CardLevelID = inCardLevelID;
            }
            public int GetCardLevelID()
            {
                return CardLevelID;
            }
            public void SetLevelGroupID(int inLevelGroupID)
            {
                LevelGroupID = inLevelGroupID;
            }
            public int GetLevelGroupID()
            {
                return LevelGroupID;
            }
            public void SetLevel(int inLevel)
            {
                Level = inLevel;
            }
            public int GetLevel()
            {
                return Level;
            }
            public void SetStatus(int inStatus)
            {
                Status = inStatus;
            }
            public int GetStatus()
            {
                return Status;
            }
            public void SetLevelStartExp(int inLevelStartExp)
            {
                LevelStartExp = inLevelStartExp;
            }
            public int GetLevelStartExp()
            {
                return LevelStartExp;
            }

            /// <summary>
            /// Group 4 at level 7 gives 4007. This value must match CreateWeightedID for the
            /// lookups to find rows.
            /// </summary>
            public int GetWeightedID()
            {
                return LevelGroupID * 1000 + Level;
            }
        }

        #endregion
}
