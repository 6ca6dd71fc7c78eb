/*
 * Loads the league CSV into a dictionary keyed by LeagueID and looks leagues up by ID.
 * ParseAllLines reads the first row as the header. SetupPrimitives maps each known column to a
 * name that MST_G2_League_TableLineData.LinkData recognises. Each later row is parsed into a new
 * line object, and the object is kept only when its Status is nonzero.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

namespace Data
{
	public	class	MST_G2_League_Table : BaseTableData
	{
		/// <summary>
		/// Holds only rows with nonzero Status. If the CSV repeats a LeagueID, Dictionary.Add
		/// throws.
		/// </summary>
		public Dictionary<int,MST_G2_League_TableLineData>		MST_G2_League_TableData;
		
		public	MST_G2_League_Table( MonoBehaviour master ) : base(master)
		{
			FileName = "mst_g2_league.csv";
			// Appends the file name to the CSVURL value left by the base constructor, which runs
			// first.
			CSVURL += FileName;
			
			MST_G2_League_TableData = new Dictionary<int, MST_G2_League_TableLineData>();
		}
		
		public void Refresh()
		{
			MST_G2_League_TableData.Clear();
		}
		
		public	MST_G2_League_TableLineData		GetG2LeagueDataByID( int ID )
		{
			MST_G2_League_TableLineData temp = null;
			
			// Returns null both for unknown IDs and for rows dropped for Status 0.
			if(MST_G2_League_TableData.TryGetValue(ID,out temp))
			{
				return temp;
			}
			else
			{
				return null;
			}
		}
		
		override public	void	SetupPrimitives(string[] header)
		{
			int		i;
			
			ClearPrimitive();
			
			for( i = 0 ; i < header.Length;i++)
			{
				
				switch(header[i])
				{
					case "row_id":
						AddPrimitive(TableDataType.Integer,	"LeagueID");
						break;
					case "status_code":
						AddPrimitive(TableDataType.Integer,	"Status");
						break;
					// The two time columns are kept as strings. Nothing here parses them.
					case "opened_time":
						AddPrimitive(TableDataType.String,	"OpenedTime");
						break;
					case "closed_time":
						AddPrimitive(TableDataType.String,	"ClosedTime");
						break;
					case "league_name":
						AddPrimitive(TableDataType.String,	"LeagueName");
						break;
					case "class_group_id":
						AddPrimitive(TableDataType.Integer,	"ClassGroupID");
						break;
					case "last_league_id":
						AddPrimitive(TableDataType.Integer,	"LastLeagueID");
						break;
				}
				
			}
		}
		
		public override	void	ParseAllLines()
		{
			MST_G2_League_TableLineData	work;
			int	r;
			int	i;
			string[] element;
			
			// Clearing first makes a reparse replace the earlier rows.
			MST_G2_League_TableData.Clear();

			//	Check header
			element = GetToken(RowData[0],0);
			SetupPrimitives(element);
			
			for( i = 1 ; i < RowData.Length ; i++ )
			{
				work = new MST_G2_League_TableLineData();
				r = work.ParseLineAndLinkData(Primitives,RowData[i]);
				
				// A return of 1 ends parsing at this row. Rows already added remain, and later
				// rows are skipped.
				if( r == 1 )
				{
					Debug.Log("<color=\"Red\">MST_G2_League_Table.ParseAllLines Failed item count not enough </color>") ;
					break;
				}
				
				// Status 0 marks rows that are excluded from the dictionary.
				if(work.GetStatus() == 0)
				{
					continue;
				}
				
				MST_G2_League_TableData.Add(work.GetLeagueID(),work);
			}
		}
		
		public	string[]	Print()
		{
			string[] str = null;
			
			// The row count includes the header. The method returns null after logging each kept
			// row.
			Debug.Log(FileName + "-Total Check, now[" + MST_G2_League_TableData.Count + "] parsed,[" + RowData.Length + "] row :");
			foreach(MST_G2_League_TableLineData work in MST_G2_League_TableData.Values)
			{
				work.Print();
			}
			
			return	str;
		}
	}
}
