//自動生成TableBuilder
using UnityEngine;
using System.Collections.Generic;

namespace Data {
	/// <summary>
	/// One row of the drop CSV, held as eight integers that LinkData fills from the parsed
	/// primitives.
	/// </summary>
	public class MST_Drop_TableLineData : TableLine{
		int DropRowID;
		int DropGroupID;
		int SequenceNo;
		int Status;
		int DropTypeCode;
		int TargetID;
		int TargetCount;
		int TargetRate;
		public MST_Drop_TableLineData(){
			// Zeroes every field, so a column absent from the header leaves its field at 0.
			Refresh();
		}
		/// <summary>
		/// Produces "&gt;&gt; " plus each field followed by a comma, for example "&gt;&gt;
		/// 7,20,1,1,6,300,2,50,". It logs the string and returns it.
		/// </summary>
		public string Print(){
			string ret=string.Empty;
			ret = ">> ";
			ret = ret + this.DropRowID+",";
			ret = ret + this.DropGroupID+",";
			ret = ret + this.SequenceNo+",";
			ret = ret + this.Status+",";
			ret = ret + this.DropTypeCode+",";
			ret = ret + this.TargetID+",";
			ret = ret + this.TargetCount+",";
			ret = ret + this.TargetRate+",";

			Debug.Log(ret);
			return ret;
		}
		public void Refresh(){
			this.DropRowID=0;
			this.DropGroupID=0;
			this.SequenceNo=0;
			this.Status=0;
			this.DropTypeCode=0;
			this.TargetID=0;
			this.TargetCount=0;
			this.TargetRate=0;
		}


		/// <summary>
		/// Matches primitives by name and reads Items at the same index. The "Unknown" primitives
		/// added for unlisted headers fall through to the default case. It always returns 0.
		/// </summary>
		public override int LinkData(List<TablePrimitive> Primitives){
			int c=0;
			for(c=0;c<Primitives.Count;c++){
				switch(Primitives[c].Name){
				case "DropRowID":
					this.DropRowID=Items[c].Take<int>();
					break;
				case "DropGroupID":
					this.DropGroupID=Items[c].Take<int>();
					break;
				case "SequenceNo":
					// SequenceNo is the sort key for every group list in MST_Drop_Table.
					this.SequenceNo=Items[c].Take<int>();
					break;
				case "Status":
					this.Status=Items[c].Take<int>();
					break;
				case "DropTypeCode":
					// DropTypeCode is the value GetDropDataItemListByDropGroupID compares with 6.
					this.DropTypeCode=Items[c].Take<int>();
					break;
				case "TargetID":
					this.TargetID=Items[c].Take<int>();
					break;
				case "TargetCount":
					this.TargetCount=Items[c].Take<int>();
					break;
				case "TargetRate":
					this.TargetRate=Items[c].Take<int>();
					break;

				default:
					break;
				}
			}
			return 0;
		}
		public void SetDropRowID(int inDropRowID){
			this.DropRowID=inDropRowID;
		}
		public int GetDropRowID(){
			return this.DropRowID;
		}
		public void SetDropGroupID(int inDropGroupID){
			this.DropGroupID=inDropGroupID;
		}
		public int GetDropGroupID(){
			return this.DropGroupID;
		}
		public void SetSequenceNo(int inSequenceNo){
			this.SequenceNo=inSequenceNo;
		}
		public int GetSequenceNo(){
			return this.SequenceNo;
		}
		public void SetStatus(int inStatus){
			this.Status=inStatus;
		}
		public int GetStatus(){
			return this.Status;
		}
		public void SetDropTypeCode(int inDropTypeCode){
			this.DropTypeCode=inDropTypeCode;
		}
		public int GetDropTypeCode(){
			// Read by the table's item-list filter for every row in a group.
			return this.DropTypeCode;
		}
		public void SetTargetID(int inTargetID){
			this.TargetID=inTargetID;
		}
		public int GetTargetID(){
			return this.TargetID;
		}
		public void SetTargetCount(int inTargetCount){
			this.TargetCount=inTargetCount;
		}
		public int GetTargetCount(){
			return this.TargetCount;
		}
		public void SetTargetRate(int inTargetRate){
			this.TargetRate=inTargetRate;
		}
		public int GetTargetRate(){
			// TargetRate is stored exactly as read from tgt_rate; nothing here scales or checks
			// it.
			return this.TargetRate;
		}

	}
}
