/*
 * Holds a flag entry and a held value; Refresh sets them to null and -1, the unset state.
 */
using UnityEngine;
using fentaNor;

namespace Story
{
	///<summary>
	/// 条件構造体
	///</summary>
	public class S3StoryV3Condition
	{
		public S3StoryV3TableDef_Flags TargetFlag;
		public int Flag_ConditionHold;
		public S3StoryV3Condition()
		{
			Refresh();
		}
		public void Refresh()
		{
			TargetFlag = null;
			Flag_ConditionHold = -1;
		}
	}
}
