/*
 * Holds one mission's category, title ID, mission ID, progress value, status and fixed reward
 * number as private ints, reached only through paired Set and Get methods. The constructor calls
 * Initialize, which does nothing, and then Refresh, which zeroes every field. Refresh can be
 * called again to reuse the object.
 */
namespace Data
{
	public class MissionData
	{
		// members
		private int Category;
		private int TitleID;
		private int MissionID;
		/// <summary>
		/// Only stored here; what the number means is left to the code that sets it.
		/// </summary>
		private int ProgressParam;
		private int MissionStatus;
		private int FixedRewardNo;


		// Constructor
		public MissionData()
		{
			Initialize();
			Refresh();
		}
		// Refresh
		#region Refresh
		public void Refresh()
		{
            Category = 0;
            TitleID = 0;
            MissionID = 0;
            ProgressParam = 0;
            MissionStatus = 0;
            FixedRewardNo = 0;
		}
		#endregion
		public void Initialize()
		{

		}

        #region SetGet
        public void SetCategory(int inCategory) { Category = inCategory; }
		public int GetCategory() { return Category; }
		public void SetTitleID(int inTitleID) { TitleID = inTitleID; }
		public int GetTitleID() { return TitleID; }
		public void SetMissionID(int inMissionID) { MissionID = inMissionID; }
		public int GetMissionID() { return MissionID; }
		public void SetProgressParam(int inProgressParam) { ProgressParam = inProgressParam; }
		public int GetProgressParam() { return ProgressParam; }
		public void SetMissionStatus(int inMissionStatus) { MissionStatus = inMissionStatus; }
		public int GetMissionStatus() { return MissionStatus; }
		public void SetFixedRewardNo(int inFixedRewardNo) { FixedRewardNo = inFixedRewardNo; }
		public int GetFixedRewardNo() { return FixedRewardNo; }
		#endregion SetGet
	}
}
