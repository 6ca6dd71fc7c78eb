/*
 * Loads the stage CSV into a dictionary keyed by StageID and looks stages up by ID. ParseAllLines
 * reads the first row as the header and calls SetupPrimitives to map up to sixteen known columns
 * to names. Those names must match the LinkData cases in MST_G3_Stage_TableLineData. Each later
 * row becomes a new line object, kept only when its Status is nonzero. Unrecognised columns add no
 * primitive.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

namespace Data
{
	public	class	MST_G3_Stage_Table : BaseTableData
	{
		/// <summary>
		/// Holds only rows with nonzero Status. If the CSV repeats a StageID, Dictionary.Add
		/// throws.
		/// </summary>
		public Dictionary<int,MST_G3_Stage_TableLineData>		MST_G3_Stage_TableData;
		
		public	MST_G3_Stage_Table( MonoBehaviour master ) : base(master)
		{
			FileName = "mst_g3_stage.csv";
			// Appends the file name to the CSVURL value set by the base constructor.
			CSVURL += FileName;
			
			MST_G3_Stage_TableData = new Dictionary<int, MST_G3_Stage_TableLineData>();
		}
		
		public void Refresh()
		{
			MST_G3_Stage_TableData.Clear();
		}
		
		public	MST_G3_Stage_TableLineData		GetStageDataByID( int ID )
		{
			MST_G3_Stage_TableLineData temp = null;
			
			// Returns null for unknown IDs and for rows dropped for Status 0.
			if(MST_G3_Stage_TableData.TryGetValue(ID,out temp))
			{
				return temp;
			}
			else
			{
				return null;
			}
		}
		
		/// <summary>
		/// Each recognised header adds one primitive, in header order. The second argument is the
		/// name that LinkData switches on.
		/// </summary>
		override public	void	SetupPrimitives(string[] header)
		{
			int		i;
			
			ClearPrimitive();
			
			for( i = 0 ; i < header.Length;i++)
			{
				
				switch(header[i])
				{
					// row_id becomes StageID, the dictionary key.
					case "row_id":
						AddPrimitive(TableDataType.Integer,	"StageID");
						break;
					case "status_code":
						AddPrimitive(TableDataType.Integer,	"Status");
						break;
					case "opened_time":
						AddPrimitive(TableDataType.String,	"OpenedTime");
						break;
					case "closed_time":
						AddPrimitive(TableDataType.String,	"ClosedTime");
						break;
					case "key_scenario_id":
						AddPrimitive(TableDataType.Integer,	"KeyScenarioID");
						break;
					case "key_story_no":
						AddPrimitive(TableDataType.Integer,	"KeyStoryNo");
						break;
					case "stage_name":
						AddPrimitive(TableDataType.String,	"StageName");
						break;
					case "stage_desc":
						// The stage_desc column is stored under the longer name StageDescription.
						AddPrimitive(TableDataType.String,	"StageDescription");
						break;
					case "required_minutes":
						AddPrimitive(TableDataType.Integer,	"RequiredMinutes");
						break;
					case "rank_exp_up":
						AddPrimitive(TableDataType.Integer,	"RankExpUp");
						break;
					// The minimum and maximum are read as two separate columns. Nothing here
					// checks that min ≤ max.
					case "money1_up_min":
						AddPrimitive(TableDataType.Integer,	"Money1UpMin");
						break;
					case "money1_up_max":
						AddPrimitive(TableDataType.Integer,	"Money1UpMax");
						break;
					case "card_level_exp_up":
						AddPrimitive(TableDataType.Integer,	"CardLevelExpUp");
						break;
					case "intimacy_up":
						AddPrimitive(TableDataType.Integer,	"IntimacyUp");
						break;
					case "result_drop_id":
						AddPrimitive(TableDataType.Integer,	"ResultDropID");
						break;
					case "result_drop_drawing_count":
						AddPrimitive(TableDataType.Integer,	"ResultDropDrawingCount");
						break;
				}
				
			}
		}
		
		public override	void	ParseAllLines()
		{
			MST_G3_Stage_TableLineData	work;
			int	r;
			int	i;
			string[] element;
			
			// Clearing first makes a reparse replace the earlier rows.
			MST_G3_Stage_TableData.Clear();

			//	Check header
			element = GetToken(RowData[0],0);
			SetupPrimitives(element);
			
			// Starts at 1 to skip the header in RowData[0].
			for( i = 1 ; i < RowData.Length ; i++ )
			{
				work = new MST_G3_Stage_TableLineData();
				r = work.ParseLineAndLinkData(Primitives,RowData[i]);
				
				// A return of 1 stops the loop. Rows already added stay, and the rest of the file
				// is not read.
				if( r == 1 )
				{
					Debug.Log("<color=\"Red\">MST_G3_Stage_Table.ParseAllLines Failed item count not enough </color>") ;
					break;
				}
				
				// Rows with Status 0 are excluded and cannot be found by GetStageDataByID.
				if(work.GetStatus() == 0)
				{
					continue;
				}
				
				MST_G3_Stage_TableData.Add(work.GetStageID(),work);
			}
		}
		
		public	string[]	Print()
		{
			string[] str = null;
			
			// The row count includes the header. The method logs each kept stage and returns null.
			Debug.Log(FileName + "-Total Check, now[" + MST_G3_Stage_TableData.Count + "] parsed,[" + RowData.Length + "] row :");
			foreach(MST_G3_Stage_TableLineData work in MST_G3_Stage_TableData.Values)
			{
				work.Print();
			}
			
			return	str;
		}
	}
}
