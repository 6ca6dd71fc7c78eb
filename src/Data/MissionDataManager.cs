/*
 * Keeps the player's missions in five dictionaries, one per MissionCategoryType case handled here,
 * plus an achieved count. Callers take the live dictionary for a category and fill it themselves,
 * then read it back by key or by position in a list sorted by mission ID. Initialize creates the
 * dictionaries, Refresh_Mission1 resets the count and Refresh_Mission2 empties the dictionaries in
 * place. A category number outside the five handled cases gives null from every accessor.
 */
using System.Collections.Generic;
using System.Linq; // OrderByメソッドをつかうのに使った

namespace Data
{
	public class MissionDataManager
	{
		// members
		private int AchievedCount;
		private Dictionary<int, MissionData> DailyMissions;
		private Dictionary<int, MissionData> WeeklyMissions;
		private Dictionary<int, MissionData> EventMissions;
		private Dictionary<int, MissionData> FirstMissions;

		private Dictionary<int, MissionData> OtherMissions;


		/// <summary>
		/// Initialize sets AchievedCount to 0 and Refresh_Mission1 then sets it to -1, so a new
		/// manager reports -1 until SetAchievedCount is called.
		/// </summary>
		public MissionDataManager()
		{
			Initialize();
			Refresh_Mission1();
			Refresh_Mission2();
		}

		/// <summary>
		/// Returns this same instance, not a copy.
		/// </summary>
		public MissionDataManager GetSelf()
		{
			return this;
		}

		public void Refresh_Mission1()
		{
			AchievedCount = -1;
		}
		public void Refresh_Mission2()
		{
			// Clears in place, so dictionaries already handed out by GetMissionListByCategory are
			// still the ones in use and simply become empty. Initialize instead creates new
			// dictionaries, and references taken earlier are no longer seen by the manager.
			DailyMissions.Clear();
			WeeklyMissions.Clear();
			EventMissions.Clear();
			FirstMissions.Clear();
			OtherMissions.Clear();
		}
		public void Initialize()
		{
			AchievedCount = 0;
			DailyMissions = new Dictionary<int, MissionData>();
			WeeklyMissions = new Dictionary<int, MissionData>();
			EventMissions = new Dictionary<int, MissionData>();
			FirstMissions = new Dictionary<int, MissionData>();
			OtherMissions = new Dictionary<int, MissionData>();
			DailyMissions.Clear();
			WeeklyMissions.Clear();
			EventMissions.Clear();
			FirstMissions.Clear();
			OtherMissions.Clear();
		}

        public void SetAchievedCount(int inAchievedCount) { AchievedCount = inAchievedCount; }
        public int GetAchievedCount() { return AchievedCount; }
        /// <summary>
        /// Returns the stored dictionary itself, so adding to it changes the manager.
        /// </summary>
        public Dictionary<int, MissionData> GetMissionListByCategory(int Category)
        {
            switch (Category)
            {
                case (int)MissionCategoryType.DailyMission: return DailyMissions;
                case (int)MissionCategoryType.WeeklyMission: return WeeklyMissions;
                case (int)MissionCategoryType.EventMission: return EventMissions;
                case (int)MissionCategoryType.FirstMission: return FirstMissions;
                case (int)MissionCategoryType.OtherMission: return OtherMissions;
            }
            return null;
        }
        /// <summary>
        /// Builds a new list on each call, ordered by GetMissionID ascending. OrderBy is stable, so
        /// equal IDs keep their dictionary enumeration order.
        /// </summary>
        public List<MissionData> GetMissionSortedListByCategory(int Category)
        {
            switch (Category)
            {
                case (int)MissionCategoryType.DailyMission: return DailyMissions.Values.ToList().OrderBy(o => o.GetMissionID()).ToList();
                case (int)MissionCategoryType.WeeklyMission: return WeeklyMissions.Values.ToList().OrderBy(o => o.GetMissionID()).ToList();
                case (int)MissionCategoryType.EventMission: return EventMissions.Values.ToList().OrderBy(o => o.GetMissionID()).ToList();
                case (int)MissionCategoryType.FirstMission: return FirstMissions.Values.ToList().OrderBy(o => o.GetMissionID()).ToList();
                case (int)MissionCategoryType.OtherMission: return OtherMissions.Values.ToList().OrderBy(o => o.GetMissionID()).ToList();
            }
            return null;
        }
        /// <summary>
        /// Pos indexes the sorted list: with mission IDs 30, 10 and 20 stored, Pos 0 gives ID 10
        /// and Pos 2 gives ID 30, while Pos 3 or -1 gives null. The list is sorted again on each
        /// call.
        /// </summary>
        public MissionData GetMissionByCategoryAndPos(int Category, int Pos)
        {
            List<MissionData> Missions = GetMissionSortedListByCategory(Category);
            if (Missions == null) return null; // need an return here, because i didnt want to use default on above switch
            if (Pos < 0 || Pos >= Missions.Count) return null;
            return Missions[Pos];
        }
        /// <summary>
        /// Looks up by dictionary key, which is whatever key the caller inserted under. A missing
        /// key or an unknown category gives null.
        /// </summary>
        public MissionData GetMissionByCategoryAndID(int Category, int ID)
        {
            MissionData Data = null;
            Dictionary<int, MissionData> MissionList = GetMissionListByCategory(Category);
            if (MissionList == null) return null;
            bool Found = MissionList.TryGetValue(ID, out Data);
            if (Found) return Data;
            return null;
        }
	}
}
