//自動生成TableBuilder
using UnityEngine;
using System.Collections.Generic;

namespace Data {
	/// <summary>
	/// One row of the CV lesson CSV, held as ten integers. Fields are filled by LinkData from the
	/// parsed primitives.
	/// </summary>
	public class MST_CV_Lesson_TableLineData : TableLine{
		int CVLessonID;
		int CVLessonGroupID;
		int CVLevel;
		int Status;
		int Item1ID;
		int Item1Count;
		int Item2ID;
		int Item2Count;
		int Item3ID;
		int Item3Count;
		/// <summary>
		/// Nothing is initialised here. The int fields still start at 0, so any column missing from
		/// the header reads as 0.
		/// </summary>
		public MST_CV_Lesson_TableLineData(){
		}
		/// <summary>
		/// Builds "&gt;&gt; " followed by every field and a comma, in declaration order, for
		/// example "&gt;&gt; 101,3,5,1,0,0,0,0,0,0,". It logs the string and also returns it.
		/// </summary>
		public string Print(){
			string ret=string.Empty;
			ret = ">> ";
			ret = ret + this.CVLessonID+",";
			ret = ret + this.CVLessonGroupID+",";
			ret = ret + this.CVLevel+",";
			ret = ret + this.Status+",";
			ret = ret + this.Item1ID+",";
			ret = ret + this.Item1Count+",";
			ret = ret + this.Item2ID+",";
			ret = ret + this.Item2Count+",";
			ret = ret + this.Item3ID+",";
			ret = ret + this.Item3Count+",";

			Debug.Log(ret);
			return ret;
		}
		/// <summary>
		/// Sets every field back to 0, the same values a new instance starts with.
		/// </summary>
		public void Refresh(){
			this.CVLessonID=0;
			this.CVLessonGroupID=0;
			this.CVLevel=0;
			this.Status=0;
			this.Item1ID=0;
			this.Item1Count=0;
			this.Item2ID=0;
			this.Item2Count=0;
			this.Item3ID=0;
			this.Item3Count=0;
		}


		/// <summary>
		/// Walks the primitives by index, matches each name to a field, and reads Items at the same
		/// index. Names not listed, such as "Unknown", are skipped. It always returns 0.
		/// </summary>
		public override int LinkData(List<TablePrimitive> Primitives){
			int c=0;
			for(c=0;c<Primitives.Count;c++){
				switch(Primitives[c].Name){
				case "CVLessonID":
					this.CVLessonID=Items[c].Take<int>();
					break;
				case "CVLessonGroupID":
					this.CVLessonGroupID=Items[c].Take<int>();
					break;
				case "CVLevel":
					// CVLevel comes from the sequence_no column, as mapped in the table's
					// SetupPrimitives.
					this.CVLevel=Items[c].Take<int>();
					break;
				case "Status":
					// Status decides whether ParseAllLines keeps this row: 0 means the row is
					// skipped.
					this.Status=Items[c].Take<int>();
					break;
				case "Item1ID":
					this.Item1ID=Items[c].Take<int>();
					break;
				case "Item1Count":
					this.Item1Count=Items[c].Take<int>();
					break;
				case "Item2ID":
					this.Item2ID=Items[c].Take<int>();
					break;
				case "Item2Count":
					this.Item2Count=Items[c].Take<int>();
					break;
				case "Item3ID":
					this.Item3ID=Items[c].Take<int>();
					break;
				case "Item3Count":
					this.Item3Count=Items[c].Take<int>();
					break;

				default:
					break;
				}
			}
			return 0;
		}
		public void SetCVLessonID(int inCVLessonID){
			this.CVLessonID=inCVLessonID;
		}
		public int GetCVLessonID(){
			return this.CVLessonID;
		}
		public void SetCVLessonGroupID(int inCVLessonGroupID){
			this.CVLessonGroupID=inCVLessonGroupID;
		}
		public int GetCVLessonGroupID(){
			return this.CVLessonGroupID;
		}
		public void SetCVLevel(int inCVLevel){
			this.CVLevel=inCVLevel;
		}
		public int GetCVLevel(){
			return this.CVLevel;
		}
		public void SetStatus(int inStatus){
			this.Status=inStatus;
		}
		public int GetStatus(){
			return this.Status;
		}
		public void SetItem1ID(int inItem1ID){
			this.Item1ID=inItem1ID;
		}
		public int GetItem1ID(){
			return this.Item1ID;
		}
		public void SetItem1Count(int inItem1Count){
			this.Item1Count=inItem1Count;
		}
		public int GetItem1Count(){
			return this.Item1Count;
		}
		public void SetItem2ID(int inItem2ID){
			this.Item2ID=inItem2ID;
		}
		public int GetItem2ID(){
			return this.Item2ID;
		}
		public void SetItem2Count(int inItem2Count){
			this.Item2Count=inItem2Count;
		}
		public int GetItem2Count(){
			return this.Item2Count;
		}
		public void SetItem3ID(int inItem3ID){
			this.Item3ID=inItem3ID;
		}
		public int GetItem3ID(){
			return this.Item3ID;
		}
		public void SetItem3Count(int inItem3Count){
			this.Item3Count=inItem3Count;
		}
		public int GetItem3Count(){
			return this.Item3Count;
		}

		/// <summary>
		/// Group times 1000 plus level; for example, group 12 level 3 gives 12003. It must match
		/// CreateWeightedID, or GetClassDataByGroupIDAndLevel will find nothing.
		/// </summary>
		public int GetWeightedID(){
			return this.CVLessonGroupID*1000+CVLevel;	
		}
	}
}
