/*
 * Holds one owned card's stored stats plus per-session values for showing gains, and derives the
 * card's level from its experience. The stored fields are set and read through plain accessors.
 * ExpUp, IntimacyUp and the two public lists are runtime data that RefreshRuntimeData resets
 * without touching the stats. GetLevel runs ComputeLevel, which loads the card's level table once
 * through TotalDataManager and then picks the level from the rows whose start experience the card
 * has reached. Refresh zeroes the stats, drops the cached table and clears the runtime data.
 */
using fentaNor;
using Data;
using System.Collections.Generic;

namespace V2Data
{
    public class CardData
    {
        // members
        #region CardData
        private int UID;
        private string CreatedTime;
        private int CardID;
        private int Level;
        private int Exp;
        private int Intimacy;
        private int SkillLevel;
        private int Param1Prac;
        private int Param2Prac;
        private int Param3Prac;
        private int Param1Plus;
        private int Param2Plus;
        private int Param3Plus;
        private int CVLessonCount;
        private int ClassUpDesignFlag;
        private int FeverRaise;
        private int LuckyValue;
        private int FlagLock;
        #endregion


        // runtime members
        #region mRuntimeData
        private int ExpUp = 0;
        private int IntimacyUp = 0;
        /// <summary>
        /// Created by the field initializer, which runs before the constructor body, so Refresh can
        /// clear it. It is public and also returned by GetLevelUpList, so every holder shares and
        /// can change the same list.
        /// </summary>
        public List<int> LevelUpList = new List<int>();
        public List<int> OffrecoUpList = new List<int>();
        /// <summary>
        /// Cached level rows for this card's level group. Null means not loaded yet, or the card
        /// lookup failed.
        /// </summary>
        private List<MST_Level_TableLineData> LevelTableList = null;
        private MST_Character_Card_TableLineData TableLineData = null;
		#endregion


        // Constructor
        public CardData(int uid = -1)
        {
            // Refresh sets UID to 0, so the argument is applied afterwards; a card made without an
            // argument has UID -1.
            Refresh();
            UID = uid;
        }

        public void RefreshRuntimeData()
        {
            IntimacyUp = 0;
            ExpUp = 0;
            LevelUpList.Clear();
            OffrecoUpList.Clear();
        }

		// Refresh
		#region Refresh
		public void Refresh()
        {
            // Level is not reset here because GetLevel recomputes it on every call.
            UID = 0;
            CreatedTime = string.Empty;
            CardID = 0;
            Exp = 0;
            Intimacy = 0;
            SkillLevel = 0;
            Param1Prac = 0;
            Param2Prac = 0;
            Param3Prac = 0;
            Param1Plus = 0;
            Param2Plus = 0;
            Param3Plus = 0;
            CVLessonCount = 0;
            ClassUpDesignFlag = 0;
            FeverRaise = 0;
            LuckyValue = 0;
            FlagLock = 0; 
            // Dropping the cached table lets the next GetLevel reload it for whatever CardID is
            // set by then.
            SetUpLevelRelatedData();
            RefreshRuntimeData();
        }
        #endregion

        // Get/Set Functions
        #region Access Func
        public void SetUID(int inUID) { UID = inUID; }
        public int GetUID() { return UID; }
        public void SetCreatedTime(string inCreatedTime) { CreatedTime = inCreatedTime; }
        public string GetCreatedTime() { return CreatedTime; }
        /// <summary>
        /// A new ID keeps any level table already cached for the previous ID; only Refresh clears
        /// that cache.
        /// </summary>
        public void SetCardID(int inCardID) { CardID = inCardID; }
        public int GetCardID() { return CardID; }
        public void SetExp(int inExp) { Exp = inExp; }
        public int GetExp() { return Exp; }
        public void SetIntimacy(int inIntimacy) { Intimacy = inIntimacy; }
        public int GetIntimacy() { return Intimacy; }
        public void SetSkillLevel(int inSkillLevel) { SkillLevel = inSkillLevel; }
        public int GetSkillLevel() { return SkillLevel; }
        public void SetParam1Prac(int inParam1Prac) { Param1Prac = inParam1Prac; }
        public int GetParam1Prac() { return Param1Prac; }
        public void SetParam2Prac(int inParam2Prac) { Param2Prac = inParam2Prac; }
        public int GetParam2Prac() { return Param2Prac; }
        public void SetParam3Prac(int inParam3Prac) { Param3Prac = inParam3Prac; }
        public int GetParam3Prac() { return Param3Prac; }
        public void SetParam1Plus(int inParam1Plus) { Param1Plus = inParam1Plus; }
        public int GetParam1Plus() { return Param1Plus; }
        public void SetParam2Plus(int inParam2Plus) { Param2Plus = inParam2Plus; }
        public int GetParam2Plus() { return Param2Plus; }
        public void SetParam3Plus(int inParam3Plus) { Param3Plus = inParam3Plus; }
        public int GetParam3Plus() { return Param3Plus; }
        public void SetCVLessonCount(int inCVLessonCount) { CVLessonCount = inCVLessonCount; }
        public int GetCVLessonCount() { return CVLessonCount; }
        public void SetClassUpDesignFlag(int inClassUpDesignFlag) { ClassUpDesignFlag = inClassUpDesignFlag; }
        public int GetClassUpDesignFlag() { return ClassUpDesignFlag; }
        public void SetFeverRaise(int inFeverRaise) { FeverRaise = inFeverRaise; }
        public int GetFeverRaise() { return FeverRaise; }
        public void SetLuckyValue(int inLuckyValue) { LuckyValue = inLuckyValue; }
        public int GetLuckyValue() { return LuckyValue; }
        public void SetFlagLock(int inFlagLock) { FlagLock = inFlagLock; }
        public int GetFlagLock() { return FlagLock; }
        #endregion


        // Runtime Data methods
        #region MemberFuncImages
        public void SetExpUp(int inExpUp) { ExpUp = inExpUp; }
        public int GetExpUp() { return ExpUp; }
        public void SetIntimacyUp(int inIntimacyUp) { IntimacyUp = inIntimacyUp; }
        public int GetIntimacyUp() { return IntimacyUp; }

        public List<int> GetLevelUpList() { return LevelUpList; }
        public int GetLevelUpCount() { return LevelUpList.Count; }
        /// <summary>
        /// Returns the entry as text, or null for an index outside the list.
        /// </summary>
        public string GetLevelUp(int x)
        {
            if (x >= 0 && x < LevelUpList.Count)
                return LevelUpList[x].ToString();
            return null;
        }

        public List<int> GetOffrecoUpList() { return OffrecoUpList; }
        public int GetOffrecoUpCount() { return OffrecoUpList.Count; }
        public string GetOffrecoUp(int x)
        {
            if (x >= 0 && x < OffrecoUpList.Count)
                return OffrecoUpList[x].ToString();
            return null;
        }
        #endregion

        private void SetUpLevelRelatedData()
        {
            LevelTableList = null;
            TableLineData = null;
        }
        /// <summary>
        /// Loads only while the cache is empty. If the card master has no row for CardID, both
        /// fields stay null and the lookup runs again on the next call.
        /// </summary>
        public void LoadLevelList()
        {
            if (LevelTableList == null)
            {
                TableLineData = TotalDataManager.Instance.Table_Cards.GetCardDataByCardID(CardID);
                if (TableLineData != null)
                {
                    LevelTableList = TotalDataManager.Instance.Table_CardLevels.GetCardLevelDataListByLevelGroup(TableLineData.GetLevelGroupID());
                }
            }
        }
        public void ComputeLevel()
        {
            LoadLevelList();
            // -9 remains when no table could be loaded or when Exp is below every row's start
            // experience.
            Level = -9; // Error
            if (LevelTableList == null) return;
            // Each row whose start experience has been reached overwrites Level, so the last such
            // row wins. With rows in ascending order, start values 0, 100 and 250 for levels 1, 2
            // and 3, and Exp 120, rows 1 and 2 qualify and Level ends at 2.
            for (int i=0;i< LevelTableList.Count;i++)
            {
                if (Exp >= LevelTableList[i].GetLevelStartExp())
                {
                    Level = LevelTableList[i].GetLevel();
                }
            }
        }

        /// <summary>
        /// Recomputes on every call, so a changed Exp shows at once.
        /// </summary>
        public int GetLevel()
        {
            ComputeLevel();
            return Level;
        }

    }
}
