/*
 * Loads mst_g1_cast.csv into a dictionary keyed by cast ID and serves lookups by ID, by program
 * and sequence number, and by a list of programs. ParseAllLines maps the header row to primitives
 * via SetupPrimitives, builds one MST_G1_Cast_TableLineData per later row and stores only rows
 * whose status is not 0. The program-based queries walk every stored row. Exceptions raised while
 * parsing are caught and logged inside ParseAllLines, so the dictionary may hold only the rows
 * read before the error.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Data
{   
    public class MST_G1_Cast_Table : BaseTableData
    {
    
        //Table Data 
        public Dictionary<int, MST_G1_Cast_TableLineData> MST_G1_Cast_TableData;

        public MST_G1_Cast_Table(MonoBehaviour master) : base(master)
        {
            //CSV File name & CSVURL
            this.FileName = "mst_g1_cast.csv";
            // Appends the file name to the base-class CSVURL, which needs FileName to be set on
            // the line before.
            CSVURL += FileName;


            //Dictionary
            MST_G1_Cast_TableData = new Dictionary<int, MST_G1_Cast_TableLineData>();
        }

        public void Refresh()
        {
            //Clear Table Data
            MST_G1_Cast_TableData.Clear();
        }

        public MST_G1_Cast_TableLineData GetG1CastDataByID(int ID)
        {
            MST_G1_Cast_TableLineData retval;

            if (MST_G1_Cast_TableData.TryGetValue(ID, out retval))
            {
                return retval;
            }

            return null;
        }

        /// <summary>
        /// Returns the first row, in dictionary enumeration order, whose ProgramID and SequenceNo
        /// both match; returns null when none matches.
        /// </summary>
        public MST_G1_Cast_TableLineData GetG1CastDataByProgramIDandSequenceNo(int ProgramID, int SequenceNo)
        {
            MST_G1_Cast_TableLineData retval = null;

            foreach (var item in MST_G1_Cast_TableData.Values)
            {
                if (ProgramID == item.GetProgramID() &&
                    SequenceNo == item.GetSequenceNo())
                {
                    retval = item;
                    break;
                }
            }
            return retval;
        }

        /// <summary>
        /// Counts one program's rows with a full scan. An unknown ProgramID yields 0.
        /// </summary>
        public int GetG1CastCountByProgramID(int ProgramID)
        {
            int cnt = 0;

            foreach (var item in MST_G1_Cast_TableData.Values)
            {
                if (ProgramID == item.GetProgramID())
                    cnt++;
            }
            return cnt;
        }

        /// <summary>
        /// For each stored cast, checks whether its ProgramID is in ProgramIDList; the break adds
        /// each CastID at most once. For example, casts 10, 11 and 12 in programs 1, 2 and 3 with
        /// the list [1, 3, 1] give [10, 12], in dictionary order. An empty list gives an empty
        /// result.
        /// </summary>
        public List<int> GetAllPossibleCastIDByProgramIDList(List<int> ProgramIDList)
        {
            List<int> retList = new List<int>();
            
            retList.Clear();

            foreach (var item in MST_G1_Cast_TableData.Values)
            {
                for (int i = 0; i < ProgramIDList.Count; i++)
                {
                    if (ProgramIDList[i] == item.GetProgramID())
                    {
                        retList.Add(item.GetCastID());
                        break;
                    }
                }
            }
            return retList;
        }
    

        /// <summary>
        /// Maps each known header to a primitive. Name, text and file-name columns are typed
        /// String, so LinkData can take them as strings. Unknown headers add nothing.
        /// </summary>
        public override void SetupPrimitives(string[] header)
        {
            ClearPrimitive();

            for (int i = 0; i < header.Length; i++)
            {
                /* Add Table primitives */
                switch (header[i])
                {
                    case "row_id":
                        this.AddPrimitive(TableDataType.Integer, "CastID");
                        break;

                    case "program_id":
                        this.AddPrimitive(TableDataType.Integer, "ProgramID");
                        break;

                    case "sequence_no":
                        this.AddPrimitive(TableDataType.Integer, "SequenceNo");
                        break;

                    case "status_code":
                        this.AddPrimitive(TableDataType.Integer, "Status");
                        break;
                    
                    case "appearance_rate":
                        this.AddPrimitive(TableDataType.Integer, "AppearanceRate");
                        break;

                    case "rare_flag":
                        this.AddPrimitive(TableDataType.Integer, "RareFlag");
                        break;

                    case "param_plus_up_1":
                        this.AddPrimitive(TableDataType.Integer, "Param1PlusUp");
                        break;

                    case "param_plus_up_2":
                        this.AddPrimitive(TableDataType.Integer, "Param2PlusUp");
                        break;

                    case "param_plus_up_3":
                        this.AddPrimitive(TableDataType.Integer, "Param3PlusUp");
                        break;

                    case "cast_name":
                        this.AddPrimitive(TableDataType.String, "CastName");
                        break;

                    case "cast_display_text_1":
                        this.AddPrimitive(TableDataType.String, "CastDisplayText1");
                        break;

                    case "cast_display_text_2":
                        this.AddPrimitive(TableDataType.String, "CastDisplayText2");
                        break;

                    case "cast_display_text_3":
                        this.AddPrimitive(TableDataType.String, "CastDisplayText3");
                        break;

                    case "bg_filename":
                        this.AddPrimitive(TableDataType.String, "BgFileName");
                        break;
                }
            }
        }

        public override void ParseAllLines()
        {
            //Clear Before Parsing
            MST_G1_Cast_TableData.Clear();
            int sts;

            MST_G1_Cast_TableLineData tdata;


            // The try covers the header setup and every row, so an exception at any point ends the
            // parse.
            try
            {

                //Set Table Primitives by table header
                string[] token = GetToken(RowData[0], 0);
                SetupPrimitives(token);



                //Start with 1, (we gonna skip table header)
                for (int i = 1; i < RowData.Length; i++)
                {
                    tdata = new MST_G1_Cast_TableLineData();
                    sts = tdata.ParseLineAndLinkData(Primitives, RowData[i]);

                    // A status of 1 logs the short-row message and returns at once. Rows parsed
                    // before it stay stored.
                    if (sts == 1)
                    {
                        Debug.Log("<color=\"Red\">MST_G1_Cast_Table.ParseAllLines Failed item count not enough </color>");
                        return;
                    }

                    if (tdata.GetStatus() == 0) { continue; };

                    // A repeated CastID makes Dictionary.Add throw. The catch below logs it, and
                    // parsing stops at that row.
                    MST_G1_Cast_TableData.Add(tdata.GetCastID(), tdata);

                }
            }
            catch (Exception e)
            {
                // Logs through Debug.LogError and does not rethrow, including when RowData is
                // empty and RowData[0] fails. Callers get back a table that may be only partly
                // filled.
                Debug.LogError(e);
            }

        }

        /// <summary>
        /// The logged row count includes the header line. The method always returns null.
        /// </summary>
        public string[] Print()
        {
            string[] retArray = null;

            Debug.Log(FileName + "-Total Check, now[" + MST_G1_Cast_TableData.Count + "] parsed,[" + RowData.Length + "] row :");

            foreach (MST_G1_Cast_TableLineData val in MST_G1_Cast_TableData.Values)
            {
                val.Print();
            }

            return retArray;
        }
    }
}
