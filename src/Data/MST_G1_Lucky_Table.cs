/*
 * Loads mst_g1_lucky.csv into a dictionary keyed by LuckyID and looks rows up either by ID or by
 * group and sequence number. ParseAllLines builds primitives from the header with SetupPrimitives
 * and parses each later row into a MST_G1_Lucky_TableLineData. It skips rows whose status is 0 and
 * stops at the first row whose parse returns 1. Exceptions are not caught here, so a duplicate
 * LuckyID or an empty RowData reaches the caller.
 */
using System.Collections.Generic;
using UnityEngine;


namespace Data
{ 
    public class MST_G1_Lucky_Table : BaseTableData
    {
    
        //Table Data 
        public Dictionary<int, MST_G1_Lucky_TableLineData> MST_G1_Lucky_TableData;

        public MST_G1_Lucky_Table(MonoBehaviour master) : base(master)
        {
            //CSV File name & CSVURL
            this.FileName = "mst_g1_lucky.csv";
            // The file name is appended to the base-class CSVURL, so FileName must be set first.
            CSVURL += FileName;


            //Dictionary
            MST_G1_Lucky_TableData = new Dictionary<int, MST_G1_Lucky_TableLineData>();
        }

        public void Refresh()
        {
            //Clear Table Data
            MST_G1_Lucky_TableData.Clear();
        }

        /// <summary>
        /// Keyed lookup that returns null for missing IDs, including rows dropped during parsing
        /// because their Status was 0.
        /// </summary>
        public MST_G1_Lucky_TableLineData GetG1LuckyDataByID(int ID)
        {
            MST_G1_Lucky_TableLineData retval;

            if(MST_G1_Lucky_TableData.TryGetValue(ID, out retval))
            {
                return retval;
            }

            return null;
        }

	    /// <summary>
	    /// Scans all rows and returns the first, in enumeration order, whose SequenceNo equals No
	    /// and whose LuckyGroupID equals GroupID, or null otherwise. For example, GroupID 3 with No
	    /// 2 matches only a row with lucky_group_id 3 and sequence_no 2.
	    /// </summary>
	    public MST_G1_Lucky_TableLineData GetG1LuckyDataByGroupIDAndNo(int GroupID, int No)
	    {
            MST_G1_Lucky_TableLineData retval = null;
            

            foreach (MST_G1_Lucky_TableLineData item in MST_G1_Lucky_TableData.Values)
            {
                if (No == item.GetSequenceNo() &&
                    GroupID == item.GetLuckyGroupID())
                {
                    retval = item;
                    break;
                }
            }
            return retval;
        }

	    /// <summary>
	    /// Every listed header is typed Integer, including the rates, costs and return fields.
	    /// Headers not in the switch add no primitive.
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
	                    this.AddPrimitive(TableDataType.Integer, "LuckyID");
	                    break;
	               
	                case "lucky_group_id":
	                    this.AddPrimitive(TableDataType.Integer, "LuckyGroupID");
	                    break;
	                
	                case "sequence_no":
	                    this.AddPrimitive(TableDataType.Integer, "SequenceNo");
	                    break;
	                
	                case "status_code":
	                    this.AddPrimitive(TableDataType.Integer, "Status");
	                    break;
	                
	                case "occur_rate":
	                    this.AddPrimitive(TableDataType.Integer, "OccurRate");
	                    break;
	                
                    case "success_rate":
                        this.AddPrimitive(TableDataType.Integer, "SuccessRate");
		                break;
	                
	                case "cost_type_code":
	                    this.AddPrimitive(TableDataType.Integer, "CostTypeCode");
	                    break;
	                
	                case "cost_count":
	                    this.AddPrimitive(TableDataType.Integer, "CostCount");
	                    break;
	                
	                case "sp_cost_count":
	                    this.AddPrimitive(TableDataType.Integer, "SPCostCount");
	                    break;
	                
	                case "return_type_code":
	                    this.AddPrimitive(TableDataType.Integer, "ReturnTypeCode");
	                    break;
	                
	                case "return_id":
	                    this.AddPrimitive(TableDataType.Integer, "ReturnID");
	                    break;
	                
	                case "return_count":
	                    this.AddPrimitive(TableDataType.Integer, "ReturnCount");
	                    break;
	                
	                case "failure_return_id":
	                    this.AddPrimitive(TableDataType.Integer, "FailureReturnID");
	                    break;
	            }
	            
	        }
	    }

        /// <summary>
        /// The header is processed before any row because each row is parsed against the Primitives
        /// list that SetupPrimitives has just rebuilt.
        /// </summary>
        public override void ParseAllLines()
        {
            //Clear Before Parsing
            MST_G1_Lucky_TableData.Clear();
            int sts;

            MST_G1_Lucky_TableLineData tdata;

            //Set Table Primitives by table header
            string[] token = GetToken(RowData[0], 0);
            SetupPrimitives(token);
        
            //Start with 1, (we gonna skip table header)
            for (int i = 1; i < RowData.Length; i++)
            {
                tdata = new MST_G1_Lucky_TableLineData();
                sts = tdata.ParseLineAndLinkData(Primitives, RowData[i]);

                // A status of 1 aborts the parse. Rows stored so far are kept, and later rows are
                // not read.
                if (sts == 1)
                {
                    Debug.Log("<color=\"Red\">MST_G1_Lucky_Table.ParseAllLines Failed item count not enough </color>");
                    return;
                }

                if (tdata.GetStatus() == 0) { continue; };

                // Add throws on a duplicate LuckyID. With no catch here, the exception propagates
                // and ends the parse.
                MST_G1_Lucky_TableData.Add(tdata.GetLuckyID(), tdata);
                
            }
        }

        /// <summary>
        /// Logs the counts, then each stored row through its own Print. The raw count includes the
        /// header line, and the method always returns null.
        /// </summary>
        public string[] Print()
        {
            string[] retArray = null;

            Debug.Log(FileName + "-Total Check, now[" + MST_G1_Lucky_TableData.Count + "] parsed,[" + RowData.Length + "] row :");

            foreach (MST_G1_Lucky_TableLineData val in MST_G1_Lucky_TableData.Values)
            {
                val.Print();
            }

            return retArray;
        }
    }
}
