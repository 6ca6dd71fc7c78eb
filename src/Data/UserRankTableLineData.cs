/*
 * Holds one parsed row of the user rank table as eight integer fields. After TableLine.ParseLine
 * has filled Items by column type, LinkData copies each item into the field named by the primitive
 * at the same index. UserRankTable keys rows by Rank and reads Status, RankStartExp and the
 * release fields.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;

namespace Data
{
	public class UserRankTableLineData : TableLine
	{
		//row.id	status_code	rank_start_exp	friend_count_max	g1_stamina_max	release_scenario_id	release_story_no	rank_up_reward_id
		private int Rank;
		private int Status;
		private int RankStartExp;
		private int FriendCountMax;
		private int G1StaminaMax;
		private int ReleaseScenarioID;
		private int ReleaseStoryNo;
		private int RankUpRewardID;

		/// <summary>
		/// Fields start at 0 from their int defaults; Refresh is not called here.
		/// </summary>
		public UserRankTableLineData()
		{

		}
		
		/// <summary>
		/// Unlike the other line types, the logged and returned text has no trailing comma.
		/// </summary>
		public string Print()
		{
			string ret =">> " + Rank + "," + Status + "," + RankStartExp + "," + FriendCountMax + "," + G1StaminaMax + "," + ReleaseScenarioID + "," + ReleaseStoryNo + "," + RankUpRewardID;
			Debug.Log(ret);
			return ret;
		}

		public void Refresh()
		{
			Rank = 0;
			Status = 0;
			RankStartExp = 0;
			FriendCountMax = 0;
			G1StaminaMax = 0;
			ReleaseScenarioID = 0;
			ReleaseStoryNo = 0;
			RankUpRewardID = 0;

			
		}

		/// <summary>
		/// Primitive names come from UserRankTable.SetupPrimitives. Names with no case here, such
		/// as Unknown, are skipped, and the result is always 0.
		/// </summary>
		public override int LinkData(List<TablePrimitive> Primitives)
		{
			int linkedItem = 0;
			// 테이블의 여러 필드중, 미리 정의해둔 타입에 맞는 필드만 골라서 클래스 멤버로 지정한다.
			for (linkedItem = 0; linkedItem < Primitives.Count; linkedItem++)
			{
				switch (Primitives[linkedItem].Name)
				{
				case "Rank":
					Rank = Items[linkedItem].Take<int>();
					break;
				case "Status":
					Status = Items[linkedItem].Take<int>();
					break;
				case "RankStartExp":
					RankStartExp = Items[linkedItem].Take<int>();
					break;
				case "FriendCountMax":
					FriendCountMax = Items[linkedItem].Take<int>();
					break;
				case "G1StaminaMax":
					G1StaminaMax = Items[linkedItem].Take<int>();
					break;
				case "ReleaseScenarioID":
					ReleaseScenarioID = Items[linkedItem].Take<int>();
					break;
				case "ReleaseStoryNo":
					ReleaseStoryNo = Items[linkedItem].Take<int>();
					break;
				case "RankUpRewardID":
					RankUpRewardID = Items[linkedItem].Take<int>();
					break;
				}
			}
			return 0;
		}
		
		public void SetRank( int inRank ){ Rank = inRank; }		
		public int GetRank(){ return Rank; }		
		public void SetStatus( int inStatus ){ Status = inStatus; }		
		public int GetStatus(){ return Status; }		
		public void SetRankStartExp( int inRankStartExp ){ RankStartExp = inRankStartExp; }		
		public int GetRankStartExp(){ return RankStartExp; }		
		public void SetFriendCountMax( int inFriendCountMax ){ FriendCountMax = inFriendCountMax; }		
		public int GetFriendCountMax(){ return FriendCountMax; }		
		public void SetG1StaminaMax( int inG1StaminaMax ){ G1StaminaMax = inG1StaminaMax; }		
		public int GetG1StaminaMax(){ return G1StaminaMax; }		
		public void SetReleaseScenarioID( int inReleaseScenarioID ){ ReleaseScenarioID = inReleaseScenarioID; }		
		public int GetReleaseScenarioID(){ return ReleaseScenarioID; }		
		public void SetReleaseStoryNo( int inReleaseStoryNo ){ ReleaseStoryNo = inReleaseStoryNo; }		
		public int GetReleaseStoryNo(){ return ReleaseStoryNo; }		
		public void SetRankUpRewardID( int inRankUpRewardID ){ RankUpRewardID = inRankUpRewardID; }		
		public int GetRankUpRewardID(){ return RankUpRewardID; }
	}
}
