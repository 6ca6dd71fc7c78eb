//自動生成TableBuilder
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

namespace Data {
	/// <summary>
	/// Holds the active rows of the CV lesson CSV, keyed by CVLessonID. Lookups work by lesson ID,
	/// by group and level through a weighted ID, or by group alone.
	/// </summary>
	public class MST_CV_Lesson_Table : BaseTableData {
        public Dictionary<int,MST_CV_Lesson_TableLineData> MST_CV_Lesson_TableData;
		/// <summary>
		/// Set to each row as it is added in ParseAllLines, so after a parse it holds the last row
		/// with a non-zero Status. Refresh does not reset it.
		/// </summary>
		public MST_CV_Lesson_TableLineData LastData;
		/// <summary>
		/// Scratch list that RefreshList rebuilds from the dictionary. Every weighted or group
		/// lookup rebuilds it first, so its contents match the dictionary only as of that call.
		/// </summary>
		private List<MST_CV_Lesson_TableLineData> TmpLevelList = new List<MST_CV_Lesson_TableLineData>();
		//==============================================
		public MST_CV_Lesson_Table(MonoBehaviour master) : base(master) {
			FileName = "mst_cv_lesson.csv";
			// Appends the file name to whatever CSVURL holds after the base constructor has run.
			CSVURL += FileName;
			MST_CV_Lesson_TableData = new Dictionary<int,MST_CV_Lesson_TableLineData>();
		}
		public void Refresh(){
            // Empties only the dictionary; LastData and TmpLevelList keep their values until the
            // next parse or RefreshList.
            MST_CV_Lesson_TableData.Clear();
        }

//===自定義===//
		public MST_CV_Lesson_TableLineData GetCVLessonDataByCVLessonID(int CVLessonID)
		{
			// The ContainsKey check makes an unknown ID return null instead of throwing
			// KeyNotFoundException.
			if (MST_CV_Lesson_TableData.ContainsKey(CVLessonID))
				return MST_CV_Lesson_TableData[CVLessonID];
			return null;
		}
//===自定義===//

		public override void SetupPrimitives(string[] header){
			ClearPrimitive();
			// Each recognised header adds one Integer primitive, in column order. A header that
			// matches no case here adds nothing, so the primitive list can be shorter than the
			// header.
			for(int i=0;i<header.Length;i++){
				switch(header[i]){
				// row_id becomes CVLessonID, which ParseAllLines uses as the dictionary key.
				case "row_id":
					AddPrimitive(TableDataType.Integer , "CVLessonID");
					break;	
				case "cv_lesson_group_id":
					AddPrimitive(TableDataType.Integer , "CVLessonGroupID");
					break;	
				// sequence_no is stored as CVLevel and, together with the group ID, forms the
				// weighted ID used by the lookups below.
				case "sequence_no":
					AddPrimitive(TableDataType.Integer , "CVLevel");
					break;	
				case "status_code":
					AddPrimitive(TableDataType.Integer , "Status");
					break;	
				case "item_id_1":
					AddPrimitive(TableDataType.Integer , "Item1ID");
					break;	
				case "item_count_1":
					AddPrimitive(TableDataType.Integer , "Item1Count");
					break;	
				case "item_id_2":
					AddPrimitive(TableDataType.Integer , "Item2ID");
					break;	
				case "item_count_2":
					AddPrimitive(TableDataType.Integer , "Item2Count");
					break;	
				case "item_id_3":
					AddPrimitive(TableDataType.Integer , "Item3ID");
					break;	
				case "item_count_3":
					AddPrimitive(TableDataType.Integer , "Item3Count");
					break;	

				}
			}

		}

		public override void ParseAllLines(){
			MST_CV_Lesson_TableData.Clear();
			MST_CV_Lesson_TableLineData item;
			int ret=0;
			// RowData[0] is taken as the header row. An empty RowData throws
			// IndexOutOfRangeException here, before anything is parsed.
			string[] tstr =GetToken(RowData [0], 0);
			SetupPrimitives(tstr);

			// Data rows start at index 1, after the header. Each row gets a fresh line object.
			for(int i=1;i<RowData.Length;i++){
				item = new MST_CV_Lesson_TableLineData();
				ret = item.ParseLineAndLinkData(Primitives, RowData[i]);
				// A result of 1 stops the whole parse at this row. Rows already added stay in the
				// dictionary, and later rows are never read.
				if(ret==1){
					Debug.Log("<color=\"Red\">MST_CV_Lesson_Table.ParseAllLines Failed item count not enough </color>");
					return;
				}
				// Rows with Status 0 are dropped. They never reach the dictionary or LastData.
				if(item.GetStatus() == 0)continue;
				// Dictionary.Add throws ArgumentException if two active rows share a CVLessonID.
				MST_CV_Lesson_TableData.Add(item.GetCVLessonID(),item);
				LastData=item;
			}
		}
		public string[] Print(){
			string[] allstr= null;
			// The logged count compares kept rows with RowData.Length. RowData.Length includes the
			// header and any skipped rows, so the two numbers differ whenever rows were filtered.
			Debug.Log( FileName+ "-Total Check, now["+MST_CV_Lesson_TableData.Count+"] parsed,["+RowData.Length +"] row :" );
			foreach (MST_CV_Lesson_TableLineData item in MST_CV_Lesson_TableData.Values){
				item.Print();
			}

			return allstr;
		}
		public void CheckList(){
			// Logs group and level for every row in weighted-ID order, which shows the order the
			// weighted lookups scan in.
			RefreshList();
			for(int i=0;i<TmpLevelList.Count;i++){
				Debug.Log("group="+TmpLevelList[i].GetCVLessonGroupID()+", Level=" + TmpLevelList[i].GetCVLevel());
			}
		}

		public void RefreshList(){
			TmpLevelList.Clear();
			foreach (MST_CV_Lesson_TableLineData item in MST_CV_Lesson_TableData.Values){
				TmpLevelList.Add(item);
			}
			// Sorting by weighted ID orders rows by group, then by level. For example, group 2
			// level 7 (2007) comes before group 3 level 1 (3001). ToList replaces the field with a
			// new list.
			TmpLevelList=TmpLevelList.OrderBy(o=>o.GetWeightedID()).ToList();
		}
		/// <summary>
		/// For example, group 3 and level 5 give 3005. Distinct group/level pairs give distinct IDs
		/// only while levels stay between 0 and 999. This formula must stay identical to
		/// GetWeightedID on the line data.
		/// </summary>
		public int CreateWeightedID(int InputGroupID,int InputLevel){
			return InputGroupID* 1000 +InputLevel;

		}

		public MST_CV_Lesson_TableLineData GetClassDataByGroupIDAndLevel(int GroupID,int Level){
			int WeightedID = CreateWeightedID(GroupID,Level);
			return GetCurrentLevelDataByWeightedID (WeightedID);
		}
		/// <summary>
		/// Rebuilds and sorts the list on every call, then scans linearly. It returns the first row
		/// whose weighted ID matches, or null when none does.
		/// </summary>
		public MST_CV_Lesson_TableLineData GetCurrentLevelDataByWeightedID(int WeightedID){
			int c = 0;
			MST_CV_Lesson_TableLineData ret = null;
            RefreshList();

			for(c=0;c<TmpLevelList.Count;c++){

				if(TmpLevelList[c].GetWeightedID()==WeightedID){
					return TmpLevelList[c];
				}
			}
			return ret;
		}

		/// <summary>
		/// Returns the highest-level row of the group, or null if the group has no rows. Because
		/// the test is &lt;=, a later row with an equal level replaces the earlier one. For
		/// example, sorted levels 1, 4, 4 return the second level-4 row.
		/// </summary>
		public MST_CV_Lesson_TableLineData GetLastLevelDataByGroup(int Group){
			int c = 0;
			MST_CV_Lesson_TableLineData ret = null;
			RefreshList();

			for(c=0;c<TmpLevelList.Count;c++){
				if(TmpLevelList[c].GetCVLessonGroupID() == Group){
					if(ret==null)
					{
						ret = TmpLevelList[c];
					}else if(ret.GetCVLevel() <= TmpLevelList[c].GetCVLevel()){
						ret = TmpLevelList[c];
					}
				}
			}
			return ret;
		}



		/// <summary>
		/// Filters the dictionary directly instead of using TmpLevelList, then sorts by CVLevel
		/// alone. It returns an empty list when no row has this group.
		/// </summary>
		public List<MST_CV_Lesson_TableLineData> GetClassDataListByClassGroup(int groupid){
			List<MST_CV_Lesson_TableLineData> ret = new List<MST_CV_Lesson_TableLineData>();
			ret.Clear();
			foreach( MST_CV_Lesson_TableLineData item in MST_CV_Lesson_TableData.Values){
				if(item.GetCVLessonGroupID()==groupid){
					ret.Add(item);
				}
			}
			ret = ret.OrderBy(o=>o.GetCVLevel()).ToList();
			return ret;
		}
	}
}
