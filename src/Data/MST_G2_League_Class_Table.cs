/*
 * Loads the league class CSV into a dictionary keyed by LeagueClassID and answers class lookups
 * for the league logic. ParseAllLines treats the first row as the header and lets SetupPrimitives
 * turn column names into the names the row type's LinkData expects. Each later row becomes one
 * line object, and rows with Status 0 are dropped. Lookups other than by ID rebuild the shared
 * TmpClassList from the dictionary on every call. That list is sorted by weighted ID (group × 1000
 * + class), and each lookup scans it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using System.Linq;

namespace Data
{
	public	class	MST_G2_League_Class_Table : BaseTableData
	{
		/// <summary>
		/// Holds only rows with nonzero Status. If the CSV repeats a LeagueClassID, Dictionary.Add
		/// throws during parsing.
		/// </summary>
		public Dictionary<int,MST_G2_League_Class_TableLineData>		MST_G2_League_Class_TableData;

		/// <summary>
		/// Set to each row as it is added, so after parsing it is the last active row in file
		/// order.
		/// </summary>
		public	MST_G2_League_Class_TableLineData	LastData;

		public	MST_G2_League_Class_Table( MonoBehaviour master ) : base(master)
		{
			FileName = "mst_g2_league_class.csv";
			// The base constructor runs first, so this appends the file name to the CSVURL value
			// that constructor left.
			CSVURL += FileName;

			MST_G2_League_Class_TableData = new Dictionary<int, MST_G2_League_Class_TableLineData>();
		}

		public void Refresh()
		{
			MST_G2_League_Class_TableData.Clear();
		}

		public	MST_G2_League_Class_TableLineData		GetLeagueClassDataByLeagueClassID( int LeagueClassID )
		{
			MST_G2_League_Class_TableLineData temp = null;

			// Returns null for an ID that is absent or that was skipped for Status 0.
			if(MST_G2_League_Class_TableData.TryGetValue(LeagueClassID,out temp))
			{
				return temp;
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Each recognised column adds one primitive, in header order, and unrecognised columns add
		/// none. The primitive names must match the LinkData cases in
		/// MST_G2_League_Class_TableLineData.
		/// </summary>
		override public	void	SetupPrimitives(string[] header)
		{
			int		i;

			ClearPrimitive();

			for( i = 0 ; i < header.Length;i++)
			{

				switch(header[i])
				{
					case "row_id":
						AddPrimitive(TableDataType.Integer,	"LeagueClassID");
						break;
					case "class_group_id":
						AddPrimitive(TableDataType.Integer,	"ClassGroupID");
						break;
					case "sequence_no":
						// The sequence_no column is stored as Class, which feeds the weighted ID.
						AddPrimitive(TableDataType.Integer,	"Class");
						break;
					case "status_code":
						AddPrimitive(TableDataType.Integer,	"Status");
						break;
					case "class_start_point":
						AddPrimitive(TableDataType.Integer,	"ClassStartPoint");
						break;
					case "class_up_reward_id":
						AddPrimitive(TableDataType.Integer,	"ClassUpRewardID");
						break;
					case "last_class_reward_id":
						AddPrimitive(TableDataType.Integer,	"LastClassRewardID");
						break;
				}

			}
		}
		
		public override	void	ParseAllLines()
		{
			MST_G2_League_Class_TableLineData	work;
			int	r;
			int	i;
			string[] element;
			
			// Clearing first makes a second parse replace the earlier rows instead of adding to
			// them.
			MST_G2_League_Class_TableData.Clear();

			//	Check header
			element = GetToken(RowData[0],0);
			SetupPrimitives(element);
			
			// Starts at 1 because row 0 is the header.
			for( i = 1 ; i < RowData.Length ; i++ )
			{
				work = new MST_G2_League_Class_TableLineData();
				r = work.ParseLineAndLinkData(Primitives,RowData[i]);
				
				// A return of 1 stops the whole parse. Rows added before it stay in the
				// dictionary, and later rows are not read.
				if( r == 1 )
				{
					Debug.Log("<color=\"Red\">MST_G2_League_Class_Table.ParseAllLines Failed item count not enough </color>") ;
					break;
				}
				
				// Rows with Status 0 never reach the dictionary, so no lookup can return them.
				if(work.GetStatus() == 0)
				{
					continue;
				}

				MST_G2_League_Class_TableData.Add(work.GetLeagueClassID(),work);
				LastData = work;
			}
		}

		public	string[]	Print()
		{
			string[] str = null;

			// RowData.Length counts the header row too, so a full parse of n active rows logs n
			// against n + 1. The method always returns null.
			Debug.Log(FileName + "-Total Check, now[" + MST_G2_League_Class_TableData.Count + "] parsed,[" + RowData.Length + "] row :");
			foreach(MST_G2_League_Class_TableLineData work in MST_G2_League_Class_TableData.Values)
			{
				work.Print();
			}

			return	str;
		}

		/// <summary>
		/// Scratch list shared by every lookup. RefreshList replaces it on each call, so a caller
		/// must not keep it across calls.
		/// </summary>
		List<MST_G2_League_Class_TableLineData>	TmpClassList = new List<MST_G2_League_Class_TableLineData>();

		public void CheckList()
		{
			int i;

			RefreshList();
			
			for(i = 0 ; i < TmpClassList.Count;i++)
			{
				Debug.Log("group=" + TmpClassList[i].GetClassGroupID() + ", Class=" + TmpClassList[i].GetClass() + ", Start =" + TmpClassList[i].GetClassStartPoint() + ",");
			}
		}

		public void RefreshList()
		{
			TmpClassList.Clear();
			foreach(MST_G2_League_Class_TableLineData work in MST_G2_League_Class_TableData.Values)
			{
				TmpClassList.Add(work);
			}

			// OrderBy builds a new list, which replaces the field. While Class stays in 0..999
			// this orders rows by group, then by class.
			TmpClassList = TmpClassList.OrderBy(o=>o.GetWeightedID()).ToList();
		}
		
		/// <summary>
		/// Must use the same formula as GetWeightedID in the row type, or the lookups below find
		/// nothing. For example, group 2 and class 3 give 2003.
		/// </summary>
		public int CreateWeightedID(int InputGroupID,int InputClass)
		{
			return InputGroupID * 1000 + InputClass;
		}


		public	MST_G2_League_Class_TableLineData		GetClassDataByGroupIDAndClass(int GroupID,int Class)
		{
			return GetCurrentClassDataByWeightedID(CreateWeightedID(GroupID,Class));
		}

		/// <summary>
		/// Rebuilds the sorted list and returns the first row with an equal weighted ID, or null if
		/// there is none.
		/// </summary>
		public	MST_G2_League_Class_TableLineData		GetCurrentClassDataByWeightedID(int WeightedID)
		{
			int i;
			MST_G2_League_Class_TableLineData work = null;

			RefreshList();
			
			for(i = 0 ; i < TmpClassList.Count;i++)
			{
				if(TmpClassList[i].GetWeightedID() == WeightedID)
				{
					return TmpClassList[i];
				}
			}
			
			return work;
		}

		/// <summary>
		/// Within the group, each row whose start point is at or below Point overwrites work. The
		/// result is therefore the last such row in class order. For example, with start points 0,
		/// 100 and 300, Point 150 returns the class starting at 100. A Point below every start
		/// point, or an unknown group, returns null.
		/// </summary>
		public	MST_G2_League_Class_TableLineData	GetCurrentClassDataByGroupAndPoint(int ClassGroupID,int Point)
		{
			int i;
			MST_G2_League_Class_TableLineData work = null;
			
			RefreshList();

			for(i = 0 ; i < TmpClassList.Count;i++)
			{
				if(TmpClassList[i].GetClassGroupID() != ClassGroupID)
				{
					continue;
				}
				
				if(Point >= TmpClassList[i].GetClassStartPoint())
				{
					work = TmpClassList[i];
				}
			}
			
			return work;
		}

		/// <summary>
		/// Keeps the row with the largest ClassStartPoint in the group. Because the test uses
		/// &lt;=, a tie goes to the later row in class order. An unknown group returns null.
		/// </summary>
		public	MST_G2_League_Class_TableLineData	GetLastClassDataByGroup(int ClassGroupID)
		{
			int i;
			MST_G2_League_Class_TableLineData work = null;

			RefreshList();
			
			for(i = 0 ; i < TmpClassList.Count;i++)
			{
				if(TmpClassList[i].GetClassGroupID() != ClassGroupID)
				{
					continue;
				}

				if(work == null)
				{
					work = TmpClassList[i];
				}
				else if(work.GetClassStartPoint() <= TmpClassList[i].GetClassStartPoint())
				{
					work = TmpClassList[i];
				}
			}

			return work;
		}
		
		public	MST_G2_League_Class_TableLineData	GetNextClassDataByGroupAndPoint(int ClassGroupID,int Point)
		{
			MST_G2_League_Class_TableLineData work = null;
			MST_G2_League_Class_TableLineData current = null;
			int	iWeightedID;

			current = GetCurrentClassDataByGroupAndPoint(ClassGroupID,Point);
			
			if(current == null)
			{
				return null;
			}

			// Adding 1 to the weighted ID asks for the next class number in the same group. For
			// example, 1002 becomes 1003. The result is null when no class has that number.
			iWeightedID = current.GetWeightedID() + 1;

			work = GetCurrentClassDataByWeightedID(iWeightedID);
			
			return work;
		}

		/// <summary>
		/// Reads the dictionary directly rather than TmpClassList. It returns a new list sorted by
		/// Class, which is empty if the group has no active rows.
		/// </summary>
		public	List<MST_G2_League_Class_TableLineData>	GetClassDataListByClassGroup(int groupid)
		{
			List<MST_G2_League_Class_TableLineData> List = new List<MST_G2_League_Class_TableLineData>();
			List.Clear();

			foreach(MST_G2_League_Class_TableLineData work in MST_G2_League_Class_TableData.Values)
			{
				if(work.GetClassGroupID() == groupid)
				{
					List.Add(work);
				}
			}

			List = List.OrderBy(o=>o.GetClass()).ToList();
			return List;
		}
	}
}
