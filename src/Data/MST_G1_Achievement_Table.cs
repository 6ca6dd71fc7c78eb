/*
 * Loads mst_g1_achievement.csv into a dictionary keyed by row ID and answers lookups over it.
 * ParseAllLines turns the first row into primitives through SetupPrimitives. It then parses each
 * later row into a MST_G1_Achievement_TableLineData and keeps only rows whose status is not 0.
 * GetDataByID is a keyed lookup, while the group-based queries scan every stored row. RowData must
 * hold at least the header row before ParseAllLines runs.
 */
using System.Collections.Generic;
using UnityEngine;


namespace Data
{   
	public class MST_G1_Achievement_Table : BaseTableData
	{
    
	    //Table Data 
	    public Dictionary<int, MST_G1_Achievement_TableLineData> MST_G1_Achievement_TableData;

	    public MST_G1_Achievement_Table(MonoBehaviour master) : base(master)
	    {
            //CSV File name & CSVURL
            this.FileName = "mst_g1_achievement.csv";
	    	// Appends the file name to the CSVURL value held by the base class, so FileName has to
	    	// be assigned first.
	    	CSVURL += FileName;


            //Dictionary
            MST_G1_Achievement_TableData = new Dictionary<int, MST_G1_Achievement_TableLineData>();
	    }

        public void Refresh()
        {
            //Clear Table Data
            MST_G1_Achievement_TableData.Clear();
        }

	    public MST_G1_Achievement_TableLineData GetDataByID(int ID)
	    {
            MST_G1_Achievement_TableLineData retval;

            if(MST_G1_Achievement_TableData.TryGetValue(ID, out retval))
            {
                return retval;
            }

            return null;
	    }

        /// <summary>
        /// Counts matches with a full scan of the stored rows. An unknown group gives 0.
        /// </summary>
        public int GetCountByGroupID(int GroupID)
        {
            int cnt = 0;

            foreach (MST_G1_Achievement_TableLineData val in MST_G1_Achievement_TableData.Values)
            {
                if(GroupID == val.GetGroupID())
                {
                    cnt++;
                }
            }

            return cnt;
	    }

        /// <summary>
        /// Returns the first row, in dictionary enumeration order, that matches both GroupID and
        /// No, or null when none does.
        /// </summary>
        public MST_G1_Achievement_TableLineData GetDataByGroupIDAndNo(int GroupID, int No)
        {
            foreach (MST_G1_Achievement_TableLineData val in MST_G1_Achievement_TableData.Values)
            {
                if (GroupID == val.GetGroupID() && No == val.GetNo())
                {
                    return val;
                }
            }
            return null;
        }

        /// <summary>
        /// Maps CSV header names to the primitive names that
        /// MST_G1_Achievement_TableLineData.LinkData switches on; for example, 'row_id' becomes
        /// 'ID'. Header names not listed add no primitive.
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
	                    this.AddPrimitive(TableDataType.Integer, "ID");
	                    break;
	               
	                case "achievement_group_id":
	                    this.AddPrimitive(TableDataType.Integer, "GroupID");
	                    break;
	                
	                case "sequence_no":
	                    this.AddPrimitive(TableDataType.Integer, "No");
	                    break;

                    case "status_code":
	                    this.AddPrimitive(TableDataType.Integer, "Status");
	                    break;

	                case "evaluation_code":
	                    this.AddPrimitive(TableDataType.Integer, "EvaluationCode");
	                    break;
	               
	                case "reward_id":
	                    this.AddPrimitive(TableDataType.Integer, "RewardID");
	                    break;
	            default:
                        break;
                }
            }
	    }

        public override void ParseAllLines()
        {
            //Clear Before Parsing
            MST_G1_Achievement_TableData.Clear();
            int sts;

            MST_G1_Achievement_TableLineData tdata;

            //Set Table Primitives by table header
            string[] token = GetToken(RowData[0], 0);
            SetupPrimitives(token);
        
            //Start with 1, (we gonna skip table header)
            for (int i = 1; i < RowData.Length; i++)
            {
                // Each row gets a new line object, because every stored row is kept in the
                // dictionary by reference.
                tdata = new MST_G1_Achievement_TableLineData();
                sts = tdata.ParseLineAndLinkData(Primitives, RowData[i]);

                // A status of 1 stops the whole parse at that row. Rows already added stay in the
                // dictionary, and later rows are never read.
                if (sts == 1)
                {
                    Debug.Log("<color=\"Red\">MST_G1_Achievement_Table.ParseAllLines Failed item count not enough </color>");
                    return;
                }

                // Rows with Status 0 are dropped, so GetDataByID returns null for their IDs.
                if (tdata.GetStatus() == 0) { continue; };

                // Dictionary.Add throws on a repeated ID. There is no catch here, so the exception
                // reaches the caller with the table only partly filled.
                MST_G1_Achievement_TableData.Add(tdata.GetID(), tdata);
                
            }
        }

        /// <summary>
        /// Logs the parsed count against the raw row count, then each stored row. The raw count
        /// includes the header: for 11 rows with 10 active data rows, it logs [10] parsed, [11]
        /// row. The returned array is always null.
        /// </summary>
        public string[] Print()
        {
            string[] retArray = null;

            Debug.Log(FileName + "-Total Check, now[" + MST_G1_Achievement_TableData.Count + "] parsed,[" + RowData.Length + "] row :");

            foreach (MST_G1_Achievement_TableLineData val in MST_G1_Achievement_TableData.Values)
            {
                val.Print();
            }

            return retArray;
        }
    }
}
