/*
 * Holds one row of a unit rank table as eight integer fields. LinkData copies values out of the
 * already parsed Items by matching each primitive name, so columns can arrive in any order and
 * unknown names are ignored; the rest is field access, a debug dump and a combined key built from
 * unit and rank.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;

namespace Data
{
	public class MST_U_Rank_TableLineData : TableLine
	{
		private int UnitRankID;
		private int UnitID;
		private int UnitRank;
		private int Status;
		private int UnitRankStartExp;
		private int ReleaseScenarioID;
		private int ReleaseStoryNo;
		private int UnitRankUpRewardID;
		
		public MST_U_Rank_TableLineData()
		{
			Refresh();
		}

		/// <summary>
		/// Builds a comma-joined line of every field in declaration order, with a trailing comma,
		/// writes it to the Unity log and returns it.
		/// </summary>
		public string Print()
		{
			string ret = string.Empty;
			ret = ">> ";
			ret += UnitRankID + ",";
			ret += UnitID + ",";
			ret += UnitRank + ",";
			ret += Status + ",";
			ret += UnitRankStartExp + ",";
			ret += ReleaseScenarioID + ",";
			ret += ReleaseStoryNo + ",";
			ret += UnitRankUpRewardID + ",";
			Debug.Log(ret);
			return ret;
		}

		public void Refresh()
		{
			UnitRankID = 0;
			Status = 0;
			UnitRankStartExp = 0;
			ReleaseScenarioID = 0;
			ReleaseStoryNo = 0;
			UnitRankUpRewardID = 0;
		}

		/// <summary>
		/// Primitives and Items share indexes because ParseLine builds Items from the same list, so
		/// the value for a named column is read from the same position. A primitive whose name has
		/// no case leaves its field untouched. It always returns 0, so the result of
		/// ParseLineAndLinkData is decided by ParseLine alone.
		/// </summary>
		public override int LinkData(List<TablePrimitive> Primitives)
		{
			int linkedItem = 0;
			// 테이블의 여러 필드중, 미리 정의해둔 타입에 맞는 필드만 골라서 클래스 멤버로 지정한다.
			for (linkedItem = 0; linkedItem < Primitives.Count; linkedItem++)
			{
				switch (Primitives[linkedItem].Name)
				{
				case "UnitRankID":
					UnitRankID = Items[linkedItem].Take<int>();
					break;
				case "UnitID":
					UnitID = Items[linkedItem].Take<int>();
					break;
				case "UnitRank":
					UnitRank = Items[linkedItem].Take<int>();
					break;
				case "Status":
					Status = Items[linkedItem].Take<int>();
					break;
				case "UnitRankStartExp":
					UnitRankStartExp = Items[linkedItem].Take<int>();
					break;
				case "ReleaseScenarioID":
					ReleaseScenarioID = Items[linkedItem].Take<int>();
					break;
				case "ReleaseStoryNo":
					ReleaseStoryNo = Items[linkedItem].Take<int>();
					break;
				case "UnitRankUpRewardID":
					UnitRankUpRewardID = Items[linkedItem].Take<int>();
					break;
				}
			}
			return 0;
		}
		
		public void SetUnitRankID( int inUnitRankID ){ UnitRankID = inUnitRankID; }		
		public int GetUnitRankID(){ return UnitRankID; }		
		public void SetUnitID( int inUnitID ){ UnitID = inUnitID; }
		public int GetUnitID(){ return UnitID; }		
		public void SetUnitRank( int inUnitRank ){ UnitRank = inUnitRank; }
		public int GetUnitRank(){ return UnitRank; }		
		public void SetStatus( int inStatus ){ Status = inStatus; }		
		public int GetStatus(){ return Status; }
		public void SetUnitRankStartExp( int inUnitRankStartExp ){ UnitRankStartExp = inUnitRankStartExp; }
		public int GetUnitRankStartExp(){ return UnitRankStartExp; }		
		public void SetReleaseScenarioID( int inReleaseScenarioID ){ ReleaseScenarioID = inReleaseScenarioID; }
		public int GetReleaseScenarioID(){ return ReleaseScenarioID; }		
		public void SetReleaseStoryNo( int inReleaseStoryNo ){ ReleaseStoryNo = inReleaseStoryNo; }		
		public int GetReleaseStoryNo(){ return ReleaseStoryNo; }		
		public void SetUnitRankUpRewardID( int inUnitRankUpRewardID ){ UnitRankUpRewardID = inUnitRankUpRewardID; }		
		public int GetUnitRankUpRewardID(){ return UnitRankUpRewardID; }		

		/// <summary>
		/// Packs unit and rank into one int: UnitID 12 and UnitRank 3 give 12003. Keys stay
		/// distinct only while UnitRank is between 0 and 999.
		/// </summary>
		public int GetWeightedID()
		{
			return (UnitID * 1000) + (UnitRank); ;
		}

	}
}
