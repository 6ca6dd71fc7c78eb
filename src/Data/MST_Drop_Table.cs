//自動生成TableBuilder
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

namespace Data {
	/// <summary>
	/// Holds the active rows of the drop CSV, keyed by DropRowID. Lookups work by row ID, by drop
	/// group, or by group plus sequence number.
	/// </summary>
	public class MST_Drop_Table : BaseTableData {
        public Dictionary<int,MST_Drop_TableLineData> MST_Drop_TableData;
		public MST_Drop_Table(MonoBehaviour master) : base(master) {
			FileName = "mst_drop.csv";
			CSVURL += FileName;
			MST_Drop_TableData = new Dictionary<int,MST_Drop_TableLineData>();
		}
		public void Refresh(){
            MST_Drop_TableData.Clear();
        }

//===自定義===//
		public MST_Drop_TableLineData GetDropDataByID(int ID)
		{
			// An unknown ID returns null instead of throwing.
			if (MST_Drop_TableData.ContainsKey(ID))
				return MST_Drop_TableData[ID];
			return null;
		}

		/// <summary>
		/// Collects every row of the group and sorts by SequenceNo ascending. OrderBy is stable, so
		/// rows with equal SequenceNo keep the dictionary's enumeration order. It returns an empty
		/// list when the group has no rows.
		/// </summary>
		public List<MST_Drop_TableLineData> GetDropDataListByDropGroupID(int DropGroupID)
		{
			List<MST_Drop_TableLineData> ret = new List<MST_Drop_TableLineData>();
			MST_Drop_TableLineData item=null;
			foreach( MST_Drop_TableLineData pair in MST_Drop_TableData.Values)
			{
				if( DropGroupID == pair.GetDropGroupID())
				{
					item = pair;
					ret.Add(item);
				}
			}
			ret = ret.OrderBy(o=>o.GetSequenceNo()).ToList();
			return ret;
		}
		/// <summary>
		/// Uses the same filter as above without sorting. It returns the group's row count, or 0
		/// for an unknown group.
		/// </summary>
		public int GetDropDataListCountByDropGroupID(int DropGroupID)
		{
			List<MST_Drop_TableLineData> ret = new List<MST_Drop_TableLineData>();
			MST_Drop_TableLineData item=null;
			foreach( MST_Drop_TableLineData pair in MST_Drop_TableData.Values)
			{
				if( DropGroupID == pair.GetDropGroupID())
				{
					item = pair;
					ret.Add(item);
				}
			}
			return ret.Count;
		}
		/// <summary>
		/// Same as GetDropDataListByDropGroupID, but it keeps only rows whose DropTypeCode is 6.
		/// </summary>
		public List<MST_Drop_TableLineData> GetDropDataItemListByDropGroupID(int DropGroupID)
		{
			List<MST_Drop_TableLineData> ret = new List<MST_Drop_TableLineData>();
			MST_Drop_TableLineData item=null;
			foreach( MST_Drop_TableLineData pair in MST_Drop_TableData.Values)
			{
				if( (DropGroupID == pair.GetDropGroupID()) && pair.GetDropTypeCode()==6)
				{
					item = pair;
					ret.Add(item);
				}
			}
			ret = ret.OrderBy(o=>o.GetSequenceNo()).ToList();
			return ret;
		}
		/// <summary>
		/// Scans the sorted group list and returns the first row whose SequenceNo equals No, or
		/// null. With duplicate SequenceNo values, the earlier row in sorted order wins.
		/// </summary>
		public MST_Drop_TableLineData GetDropDataByDropGroupIDAndNo(int DropGroupID , int No)
		{
			List<MST_Drop_TableLineData> templist = GetDropDataListByDropGroupID(DropGroupID);
			MST_Drop_TableLineData ret=null;
			foreach( MST_Drop_TableLineData pair in templist)
			{
				if(No== pair.GetSequenceNo())
				{
					ret = pair ;
					break;
				}
			}
			return ret;
		}
//===自定義===//

		public override void SetupPrimitives(string[] header){
			ClearPrimitive();
			// Every header column adds exactly one primitive. Unlisted headers become a String
			// primitive named "Unknown", which LinkData ignores, so primitive positions always
			// line up with column positions.
			for(int i=0;i<header.Length;i++){
				switch(header[i]){
				case "row_id":
					AddPrimitive(TableDataType.Integer , "DropRowID");
					break;	
				case "drop_group_id":
					AddPrimitive(TableDataType.Integer , "DropGroupID");
					break;	
				case "sequence_no":
					AddPrimitive(TableDataType.Integer , "SequenceNo");
					break;	
				case "status_code":
					AddPrimitive(TableDataType.Integer , "Status");
					break;	
				case "drop_type_code":
					AddPrimitive(TableDataType.Integer , "DropTypeCode");
					break;	
				case "tgt_id":
					AddPrimitive(TableDataType.Integer , "TargetID");
					break;	
				case "tgt_count":
					AddPrimitive(TableDataType.Integer , "TargetCount");
					break;	
				case "tgt_rate":
					AddPrimitive(TableDataType.Integer , "TargetRate");
					break;	
				default:
					AddPrimitive(TableDataType.String , "Unknown");
					break;

				}
			}

		}

		public override void ParseAllLines(){
			MST_Drop_TableData.Clear();
			MST_Drop_TableLineData item;
			int ret=0;
			// The first row is the header. An empty RowData throws here.
			string[] tstr =GetToken(RowData [0], 0);
			SetupPrimitives(tstr);

			for(int i=1;i<RowData.Length;i++){
				item = new MST_Drop_TableLineData();
				ret = item.ParseLineAndLinkData(Primitives, RowData[i]);
				// A result of 1 ends parsing at this row, keeping the rows added before it.
				if(ret==1){
					Debug.Log("<color=\"Red\">MST_Drop_Table.ParseAllLines Failed item count not enough </color>");
					return;
				}
				// Rows with Status 0 are not stored.
				if(item.GetStatus() == 0)continue;
				// Keys by DropRowID. Two active rows with the same row_id make Dictionary.Add
				// throw ArgumentException.
				MST_Drop_TableData.Add(item.GetDropRowID(),item);
			}
		}
		public string[] Print(){
			string[] allstr= null;
			// The row count includes the header and skipped rows, so it is at least one more than
			// the parsed count.
			Debug.Log( FileName+ "-Total Check, now["+MST_Drop_TableData.Count+"] parsed,["+RowData.Length +"] row :" );
			foreach (MST_Drop_TableLineData item in MST_Drop_TableData.Values){
				item.Print();
			}

			return allstr;
		}
	}
}
