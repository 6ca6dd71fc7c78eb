/*
 * Answers text queries for the etude screens. A caller sets the inherited TypeCode and passes up
 * to five string arguments to Take, which returns one value as a string, or null. Each TypeCode
 * branch reads one of two sources: the live state of the EtudeDataManager singleton, linked in the
 * constructor, or rows of the TotalDataManager master tables. Most branches first parse an ID from
 * Arg1, then pick the field named by Arg2 or Arg3. Lookup and parse failures return strings built
 * by the inherited Error_ helpers. A few branches derive values, such as an episode progress
 * figure and a high-score rank letter, and one branch fills and reuses a cast ID list kept on the
 * manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using fentaNor;

namespace Data
{
    /// <summary>
    /// Holds no state besides the manager link. The constants below are the key strings Take
    /// compares its arguments against, and every answer is built fresh on each call from the
    /// manager or the master tables.
    /// </summary>
    public class EtudeDataTake
    : BasicDataTake
    {
        /// <summary>
        /// Set by LinkData from the EtudeDataManager singleton. Every manager-backed branch of Take
        /// reads through this reference, so it must be linked before Take runs.
        /// </summary>
        EtudeDataManager Manager;

        //タイプコード
        const string TYPECODE_STUDIO_STATUS_INFO = "StudioStatusInfo";
        /// <summary>
        /// Each TYPECODE_ value is matched against the inherited TypeCode in Take's outer switch. A
        /// TypeCode that matches none of them makes Take fall through to its final return of null.
        /// </summary>
        const string TYPECODE_ETUDE_LIST_STATUS_INFO = "EtudeListStatusInfo";
        const string TYPECODE_ETUDE_EPISODE_INFO = "EtudeEpisodeInfo";
        const string TYPECODE_ETUDE_EPISODE_TABLEDATA = "EtudeEpisodeTableData";
        const string TYPECODE_ETUDE_MISSION_TABLEDATA = "EtudeMissionTableData";
        const string TYPECODE_ETUDE_ACHIEVEMENT_TABLEDATA = "EtudeAchievementTableData";
        const string TYPECODE_ETUDE_STAGECAST_INFO = "EtudeStageCastInfo";
        const string TYPECODE_ETUDE_STAGE_INFO = "EtudeStageInfo";
        const string TYPECODE_ETUDE_STAGE_TABLEDATA = "EtudeStageTableData";
        const string TYPECODE_ETUDE_PROGRAM_TABLEDATA = "EtudeProgramTableData";
        const string TYPECODE_ETUDE_CAST_TABLEDATA = "EtudeCastTableData";
        const string TYPECODE_ETUDE_ACT_INFO = "EtudeActInfo";
        const string TYPECODE_ETUDE_LUCKY_TABLEDATA = "EtudeLuckyTableData";
        const string TYPECODE_ETUDE_LUCKY_TABLEDATA_BY_LUCKYID = "EtudeLuckyTableDataByLuckyID";
        const string TYPECODE_ETUDE_LUCKY_INFO = "EtudeLuckyInfo";
        const string TYPECODE_ETUDE_RESULT_INFO = "EtudeResultInfo";

        //StudioStatusInfo で使用するパラメータ文字列
        const string PARAM_LAST_EPISODE_ID = "LastEpisodeID";

        //EtudeListStatusInfo で使用するパラメータ文字列
        const string PARAM_LEAGUE_ID = "LeagueID";
        const string PARAM_LEAGUE_POINT = "LeaguePoint";
        const string PARAM_LAST_LEAGUE_ID = "LastLeagueID";
        const string PARAM_LAST_CLASSREWARD_ID = "LastClassRewardID";
        const string PARAM_EVENT_RANKING = "EventRanking";
        const string PARAM_RANKING_END_FLAG = "RankingEndFlag";
        const string PARAM_RANKING_END_TIME = "RankingEndTime";
        const string PARAM_CLOSED_TIME = "ClosedTime";
        const string PARAM_CLASS_INFO = "ClassInfo";
            /// <summary>
            /// These sub-keys are read from Arg2 only when Arg1 is ClassInfo. Each selects one
            /// figure derived from the player's league points and the league class table.
            /// </summary>
            const string PARAM_CLASSINFO_CLASS = "Class";
            const string PARAM_CLASSINFO_CLASS_POINT_TO_MAXCLASS = "ClassPointToMaxClass";
            const string PARAM_CLASSINFO_CLASS_POINT_STATUS = "ClassPointStatus";
            const string PARAM_CLASSINFO_CLASS_POINT_FROM_START = "ClassPointFromStart";
            const string PARAM_CLASSINFO_CLASS_POINT_TO_END = "ClassPointToEnd";
            const string PARAM_CLASSINFO_CLASS_POINT_REMAINED = "ClassPointRemained";
        /// <summary>
        /// EpisodeCount and EpisodeID work on the manager's full episode list. The WithTypeCode
        /// pair take a type code from Arg3 and work on the episodes of that type.
        /// </summary>
        const string PARAM_EPISODE_COUNT = "EpisodeCount";
        const string PARAM_EPISODE_ID = "EpisodeID";
        const string PARAM_EPISODE_COUNT_WITH_TYPECODE = "EpisodeCountWithTypeCode";
        const string PARAM_EPISODE_ID_WITH_TYPECODE = "EpisodeIDWithTypeCode";

        //EtudeEpisodeInfo, EtudeEpisodeTableData, EtudeStageTableData で使用するパラメータ文字列
        const string PARAM_EPISODE_PROGRESS = "Progress";
        /// <summary>
        /// These are Arg2 keys under EtudeEpisodeInfo, where the episode comes from the manager by
        /// the episode ID in Arg1.
        /// </summary>
        const string PARAM_EPISODE_STAGECOUNT = "StageCount";
        const string PARAM_EPISODE_STAGEINFO = "StageID";

        /// <summary>
        /// Arg2 keys for EtudeEpisodeTableData. Each returns one column of the episode master row
        /// found by the ID in Arg1, with no derivation.
        /// </summary>
        const string PARAM_EPISODE_INFO_STATUS = "Status";
        const string PARAM_EPISODE_INFO_OPENED_TIME = "OpenedTime";
        const string PARAM_EPISODE_INFO_CLOSED_TIME = "ClosedTime";
        const string PARAM_EPISODE_INFO_TYPE_CODE = "TypeCode";
        const string PARAM_EPISODE_INFO_WEEK_CODE = "WeekCode";
        const string PARAM_EPISODE_INFO_EVENT_ID = "EventID";
        const string PARAM_EPISODE_INFO_EPISODE_NAME = "EpisodeName";
        const string PARAM_EPISODE_INFO_GROUP_CODE = "GroupCode";
        const string PARAM_EPISODE_INFO_G2_RANK_EXP_UP = "G2RankExpUp";
        const string PARAM_EPISODE_INFO_G2_UNIT_RANK_EXP_UP = "G2UnitRankExpUp";
        const string PARAM_EPISODE_INFO_G2_MONEY_UP = "G2Money1Up";
        const string PARAM_EPISODE_INFO_G2_Intimacy_Up = "G2IntimacyUp";
        const string PARAM_EPISODE_INFO_G2_CP_GROUPID = "G2CPGroupID";
        const string PARAM_EPISODE_INFO_G2_RESULT_DROPID = "G2ResultDropID";
        const string PARAM_EPISODE_INFO_G2_RESULT_DROP_COUNT = "G2ResultDropDrawingCount";

        /// <summary>
        /// Arg2 keys for EtudeStageTableData, each returning one column of the stage master row
        /// whose ID is in Arg1. Several strings repeat keys from other groups, which works because
        /// each key set is only compared inside its own TypeCode branch.
        /// </summary>
        const string PARAM_STAGE_INFO_EPISODE_ID = "EpisodeID";
        const string PARAM_STAGE_INFO_SEQUENCE_NO = "SequenceNo";
        const string PARAM_STAGE_INFO_STATUS = "Status";
        const string PARAM_STAGE_INFO_OPENED_TIME = "OpenedTime";
        const string PARAM_STAGE_INFO_CLOSED_TIME = "ClosedTime";
        const string PARAM_STAGE_INFO_KEY_SCENARIO_ID = "KeyScenarioID";
        const string PARAM_STAGE_INFO_KEY_STORY_NO = "KeyStoryNo";
        const string PARAM_STAGE_INFO_TOTAL_COUNT = "TotalCount";
        const string PARAM_STAGE_INFO_TARGET_CLEAR_COUNT = "TargetClearCount";
        const string PARAM_STAGE_INFO_STAGE_CHAR_ID = "StageCharaCardID";
        const string PARAM_STAGE_INFO_STAMINA_DOWN = "StaminaDown";
        const string PARAM_STAGE_INFO_SCORE_UP = "ScoreUp";
        const string PARAM_STAGE_INFO_SCORE_THRESHOLD_B = "ScoreThreshold_B";
        const string PARAM_STAGE_INFO_SCORE_THRESHOLD_A = "ScoreThreshold_A";
        const string PARAM_STAGE_INFO_SCORE_THRESHOLD_S = "ScoreThreshold_S";
        const string PARAM_STAGE_INFO_SCORE_THRESHOLD_SS = "ScoreThreshold_SS";
        const string PARAM_STAGE_INFO_SCORE_THRESHOLD_SSS = "ScoreThreshold_SSS";
        const string PARAM_STAGE_INFO_RANK_EXP_UP_ACT = "RankExpUp_Act";
        const string PARAM_STAGE_INFO_MONEY1_UP_ACT = "Money1Up_Act";
        const string PARAM_STAGE_INFO_CARD_LEVEL_EXP_UP_ACT = "CardLevelExpUp_Act";
        const string PARAM_STAGE_INFO_CARD_INTIMACY_UP_ACT = "CardIntimacyUp_Act";
        const string PARAM_STAGE_INFO_RANK_EXP_UP_CLEAR = "RankExpUp_Clear";
        const string PARAM_STAGE_INFO_MONEY1_UP_CLEAR = "Money1Up_Clear";
        const string PARAM_STAGE_INFO_CARD_LEVEL_EXP_UP_CLEAR = "CardLevelExpUp_Clear";
        const string PARAM_STAGE_INFO_CARD_INTIMACY_UP_CLEAR = "CardIntimacyUp_Clear";
        const string PARAM_STAGE_INFO_LUCKY_OCCUR_RATE = "LuckyOccurRate";
        const string PARAM_STAGE_INFO_LUCKY_VALUE = "LuckyValue";
        const string PARAM_STAGE_INFO_LUCKY_GROUPID = "LuckyGroupID";
        const string PARAM_STAGE_INFO_FEVER_COEFFICIENT = "FeverCoefficient";
        const string PARAM_STAGE_INFO_FEVER_RAISE = "FeverRaise";
        const string PARAM_STAGE_INFO_ACT_DROPID = "ActDropID";
        const string PARAM_STAGE_INFO_ACT_DROP_COUNT = "ActDropDrawingCount";
        const string PARAM_STAGE_INFO_STAGE_DROPID = "StageDropID";
        const string PARAM_STAGE_INFO_STAGE_DROP_COUNT = "StageDropDrawingCount";
        const string PARAM_STAGE_INFO_MISSION_GROUP = "MissionGroupID";
        const string PARAM_STAGE_INFO_ACHIEVEMENT_GROUP = "AchievementGroupID";
        

        //EtudeActInfo, EtudeLuckyInfo, EtudeResultInfo で使用するパラメータ文字列
        const string PARAM_RESULT_STAMINA_DOWN = "StaminaDown";
        /// <summary>
        /// Arg1 keys for EtudeActInfo. The per-index keys PlayerRankUp, CardRankUp, OffrecoUp,
        /// ActDrop and ActDropRowID also read an index from Arg2.
        /// </summary>
        const string PARAM_RESULT_FLAGNOSTAMINA = "FlagNoStamina";
        const string PARAM_RESULT_REMAINED_ACT_COUNT = "RemainedActCount";
        const string PARAM_RESULT_SCORE_UP = "ScoreUp";
        const string PARAM_RESULT_LEVEL_EXP_UP = "LevelExpUp";
        const string PARAM_RESULT_PLAYER_RANK_UP_COUNT = "PlayerRankUpCount";
        const string PARAM_RESULT_PLAYER_RANK_UP = "PlayerRankUp";
        const string PARAM_RESULT_MONEY1_UP = "Money1Up";
        const string PARAM_RESULT_CARD_LEVEL_EXP_UP = "CardLevelExpUp";
        const string PARAM_RESULT_CARD_RANK_UP_COUNT = "CardRankUpCount";
        const string PARAM_RESULT_CARD_RANK_UP = "CardRankUp";
        const string PARAM_RESULT_INTIMACY_UP = "IntimacyUp";
        const string PARAM_RESULT_OFFRECO_UP_COUNT = "OffrecoUpCount";
        const string PARAM_RESULT_OFFRECO_UP = "OffrecoUp";
        const string PARAM_RESULT_PARAM1_PLUS_UP = "Param1PlusUp";
        const string PARAM_RESULT_PARAM2_PLUS_UP = "Param2PlusUp";
        const string PARAM_RESULT_PARAM3_PLUS_UP = "Param3PlusUp";
        const string PARAM_RESULT_FEVER_VALUE_UP = "FeverValueUp";
        const string PARAM_RESULT_FEVER_OCCURRED = "FeverOccurred";
        const string PARAM_RESULT_ACT_DROP_COUNT = "ActDropCount";
        const string PARAM_RESULT_ACT_DROP = "ActDrop";
        const string PARAM_RESULT_ACT_DROP_ROWID = "ActDropRowID";
        const string PARAM_RESULT_HAPPY_VALUE_UP = "HappyValueUp";
        const string PARAM_RESULT_HAPPY_OCCURRED = "HappyOccurred";
        const string PARAM_RESULT_LUCKY_OCCURRED = "LuckyOccurred";

        /// <summary>
        /// Arg1 keys for EtudeLuckyInfo, which reads the manager's lucky outcome flags. That branch
        /// also accepts the rank-up, intimacy and offreco keys defined above.
        /// </summary>
        const string PARAM_RESULT_CHALLENGE_LUCKY_ID = "ChallengeLuckyID";
        const string PARAM_RESULT_LUCKY_OCCURRED_NO_COST = "LuckyOccurredNoCost";
        const string PARAM_RESULT_LUCKY_OCCURRED_FAILURE = "LuckyOccurredFailure";
        const string PARAM_RESULT_LUCKY_FEVER_OCCURRED = "LuckyFeverOccurred";
        const string PARAM_RESULT_LUCKY_HAPPY_OCCURRED = "LuckyHappyOccurred";
        const string PARAM_RESULT_LUCKY_TRIP_OCCURRED = "LuckyTripOccurred";

        /// <summary>
        /// Arg1 keys for EtudeResultInfo. Some strings equal EtudeActInfo keys, such as LevelExpUp
        /// and Money1Up, and both branches then read the same manager getter.
        /// </summary>
        const string PARAM_RESULT_MVP_ID = "MVPID";
        const string PARAM_RESULT_LEVELEXP_UP = "LevelExpUp";
        const string PARAM_RESULT_PLAYERRANKUP_COUNT = "PlayerRankUpCount";
        const string PARAM_RESULT_PLAYERRANKUP = "PlayerRankUp";
        const string PARAM_RESULT_MONEY1_UP_RSLT = "Money1Up";
        const string PARAM_RESULT_ACTDROP_COUNT = "ActDropCount";
        const string PARAM_RESULT_ACTDROP = "ActDrop";
        const string PARAM_RESULT_STAGEDROP_COUNT = "StageDropCount";
        const string PARAM_RESULT_STAGEDROP = "StageDrop";
        const string PARAM_RESULT_ADDED_MISSIONCOUNT = "ResultAddedAchievedMissionNoCount";
        const string PARAM_RESULT_ADDED_MISSION = "ResultAddedAchievedMissionNo";
        const string PARAM_RESULT_SCORE = "ResultScore";
        const string PARAM_RESULT_HIGH_SCORE = "ResultHighScoreFlag";
        const string PARAM_RESULT_PROFICIENCY = "Proficiency";
        const string PARAM_RESULT_ADDED_ACHIEVEMENT_COUNT = "ResultAddedAchievementNoCount";
        const string PARAM_RESULT_ADDED_ACHIEVEMENT = "ResultAddedAchievementNo";

        //EtudeStageInfo で使用するパラメータ文字列
        const string PARAM_STAGE_EPISODE_ID = "EpisodeID";
        const string PARAM_STAGE_STAGE_STATUS = "StageStatus";
        const string PARAM_STAGE_PROFICIENCY = "Proficiency";
        const string PARAM_STAGE_CLEAR_COUNT = "ClearCount";
        const string PARAM_STAGE_HIGH_SCORE = "HighScore";
        const string PARAM_STAGE_HIGH_SCORE_EVALUATION = "HighScoreEvaluation";
        const string PARAM_STAGE_ARCHIEVED_MISSION_COUNT = "ArchievedMissionCount";
        const string PARAM_STAGE_ARCHIEVED_MISSION = "ArchievedMission";

        /// <summary>
        /// Rank strings returned by HighScoreEvaluation: "?" for a stored high score of zero, then
        /// C up to SSS by threshold.
        /// </summary>
        const string DATA_HIGHSCORE_RANK_UNKNOWN = "?";
        const string DATA_HIGHSCORE_RANK_SSS = "SSS";
        const string DATA_HIGHSCORE_RANK_SS = "SS";
        const string DATA_HIGHSCORE_RANK_S = "S";
        const string DATA_HIGHSCORE_RANK_A = "A";
        const string DATA_HIGHSCORE_RANK_B = "B";
        const string DATA_HIGHSCORE_RANK_C = "C";

        //EtudeProgramTableData で使用するパラメータ文字列
        const string PARAM_PROGRAM_STATUS = "Status";
        /// <summary>
        /// Arg2 keys for EtudeProgramTableData, each reading one column of the program master row
        /// whose ID is in Arg1.
        /// </summary>
        const string PARAM_PROGRAM_NAME = "ProgramName";
        const string PARAM_PROGRAM_RARE = "RareFlag";

        //EtudeStageCastInfo, EtudeCastTableData で使用するパラメータ文字列
        const string PARAM_CAST_POSSIBLE_CASTID_COUNT = "PossibleCastIDCount";
        /// <summary>
        /// Arg2 keys for EtudeStageCastInfo. They give the count and the indexed entries of two
        /// lists: the program IDs linked to a stage, and the cast IDs reachable from those
        /// programs.
        /// </summary>
        const string PARAM_CAST_POSSIBLE_PROGRAMID_COUNT = "PossibleProgramIDCount";
        const string PARAM_CAST_POSSIBLE_CASTID = "PossibleCastID";
        const string PARAM_CAST_POSSIBLE_PROGRAMID = "PossibleProgramID";

        /// <summary>
        /// Arg3 keys for EtudeCastTableData. CastCount switches the branch to a count by program
        /// ID; the other keys read one column of a cast row found by program ID and sequence
        /// number.
        /// </summary>
        const string PARAM_CAST_COUNT = "CastCount";
        const string PARAM_CAST_STATUS = "Status";
        const string PARAM_CAST_NAME = "CastName";
        const string PARAM_CAST_RARE = "RareFlag";
        const string PARAM_CAST_RATE = "AppearanceRate";
        const string PARAM_CAST_PARAM1 = "Param1PlusUp";
        const string PARAM_CAST_PARAM2 = "Param2PlusUp";
        const string PARAM_CAST_PARAM3 = "Param3PlusUp";
        const string PARAM_CAST_DISPLAY_TEXT1 = "CastDisplayText1";
        const string PARAM_CAST_DISPLAY_TEXT2 = "CastDisplayText2";
        const string PARAM_CAST_DISPLAY_TEXT3 = "CastDisplayText3";
        const string PARAM_CAST_BG_FILENAME = "BgFileName";

        /// <summary>
        /// CastID is also an Arg3 key of EtudeCastTableData and returns the cast row's cast ID.
        /// </summary>
        const string PARAM_STAGECAST_ID = "CastID";

        //EtudeLuckyTableData, EtudeLuckyTableDataByLuckyID で使用するパラメータ文字列
        const string PARAM_LUCKY_ID = "LuckyID";
        /// <summary>
        /// Arg3 keys shared by both lucky table branches; the two branches differ only in how they
        /// find the row.
        /// </summary>
        const string PARAM_LUCKY_GROUPID = "LuckyGroupID";
        const string PARAM_LUCKY_SEQUENCE_NO = "SequenceNo";
        const string PARAM_LUCKY_STATUS = "Status";
        const string PARAM_LUCKY_OCCUR_RATE = "OccurRate";
        const string PARAM_LUCKY_SUCCESS_RATE = "SuccessRate";
        const string PARAM_LUCKY_COST_TYPE_CODE = "CostTypeCode";
        const string PARAM_LUCKY_COST_COUNT = "CostCount";
        const string PARAM_LUCKY_SP_COST_COUNT = "SPCostCount";
        const string PARAM_LUCKY_RETURN_TYPE_CODE = "ReturnTypeCode";
        const string PARAM_LUCKY_RETURN_ID = "ReturnID";
        const string PARAM_LUCKY_RETURN_COUNT = "ReturnCount";
        const string PARAM_LUCKY_FAILURE_RETURN_ID = "FailureReturnID";

        // achievement
        const string PARAM_ACHIEVEMENT_COUNT = "AchievementCount";
            /// <summary>
            /// With AchievementCount in Arg1, the branch counts the rows of the group in Arg2. The
            /// keys below are placed in Arg1 and read one column of the row found by the group in
            /// Arg2 and the sequence number in Arg3.
            /// </summary>
            const string PARAM_ACHIEVEMENT_INFO_ID = "ID";
            const string PARAM_ACHIEVEMENT_INFO_GROUPID = "GroupID";
            const string PARAM_ACHIEVEMENT_INFO_SEQUENCE_NO = "SequenceNo";
            const string PARAM_ACHIEVEMENT_INFO_STATUS = "Status";
            const string PARAM_ACHIEVEMENT_INFO_EVALUATION_CODE = "EvaluationCode";
            const string PARAM_ACHIEVEMENT_INFO_REWARD_ID = "RewardID";

        // mission
        const string PARAM_MISSION_COUNT = "MissionCount";
            /// <summary>
            /// Same layout as achievements. MissionCount in Arg1 counts a group; these keys in Arg1
            /// read one column of the row found by the group in Arg2 and the number in Arg3.
            /// </summary>
            const string PARAM_MISSION_ID = "ID";
            const string PARAM_MISSION_GROUPID = "MissionGroupID";
            const string PARAM_MISSION_SEQUENCE_NO = "SequenceNo";
            const string PARAM_MISSION_STATUS = "Status";
            const string PARAM_MISSION_TYPE = "MissionType";
            const string PARAM_MISSION_HIDDENFLAG = "HiddenFlag";
            const string PARAM_MISSION_INDEXID = "IndexID";
            const string PARAM_MISSION_INDEXCOUNT = "IndexCount";
            const string PARAM_MISSION_INDEX_STARTTIME = "IndexStartTime";
            const string PARAM_MISSION_INDEX_ENDTIME = "IndexEndTime";
            const string PARAM_MISSION_REWARDID = "RewardID";
            const string PARAM_MISSION_MESSAGE = "MissionMessage";

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public EtudeDataTake()
        {
            // Because linking happens in the constructor, the EtudeDataManager singleton must
            // already exist when this object is created.
            this.LinkData();
        }

        /// <summary>
        /// Manager クラスへのリンク
        /// </summary>
        public void LinkData()
        {
            // The reference is taken from the singleton's Instance through GetSelf. The method is
            // public, so a caller can take the reference again after construction.
            Manager = SingletonMonoBehaviour<EtudeDataManager>.Instance.GetSelf();
        }

        #region Data Take

        /// <summary>
        /// タイプコードで決められた関数を実行
        /// </summary>
        /// <param name="Arg1">申し訳程度の文字列その１</param>
        /// <param name="Arg2">申し訳程度の文字列その２</param>
        /// <param name="Arg3">申し訳程度の文字列その３</param>
        /// <param name="Arg4">申し訳程度の文字列その４</param>
        /// <param name="Arg5">申し訳程度の文字列その５</param>
        /// <returns>HTMLのvalueに入る文字列</returns>
        public override string Take(string Arg1 = null, string Arg2 = null, string Arg3 = null, string Arg4 = null, string Arg5 = null)
        {
            // Shared parse targets reused by every branch. A later TryParse in the same branch
            // overwrites ParameterInt, as the StageID key does after Arg1 has already been used to
            // find the episode.
            int ParameterInt, ParameterTemp;
            // The outer switch picks a data source by TypeCode. Inside, Arg1 to Arg3 carry IDs,
            // positions or the key naming the wanted field, and their roles differ from branch to
            // branch.
            switch (TypeCode)
            {
            case TYPECODE_STUDIO_STATUS_INFO:
                switch (Arg1)
                {
                case PARAM_LAST_EPISODE_ID:
                    // The last episode ID is the only value answered for this type code. Any other
                    // Arg1, including null, reaches the default and gives null.
                    return Manager.GetLastEpisodeID().ToString();
                default:
                    return null;
                }

            case TYPECODE_ETUDE_LIST_STATUS_INFO:
                if (Arg1 != null)
                {
                    switch (Arg1)
                    {
                    case PARAM_LEAGUE_ID:
                        // League ID, points and the ranking fields are plain manager reads
                        // formatted with ToString. ClassInfo and the episode keys below need the
                        // extra arguments.
                        return Manager.GetLeagueID().ToString();
                    case PARAM_LEAGUE_POINT:
                        return Manager.GetLeaguePoint().ToString();
                    case PARAM_LAST_LEAGUE_ID:
                        return Manager.GetLastLeagueID().ToString();
                    case PARAM_LAST_CLASSREWARD_ID:
                        return Manager.GetLastClassRewardID().ToString();
                    case PARAM_EVENT_RANKING:
                        return Manager.GetEventRanking().ToString();
                    case PARAM_RANKING_END_FLAG:
                        return Manager.GetRankingEndFlag().ToString();
                    case PARAM_RANKING_END_TIME:
                        return Manager.GetRankingEndTime().ToString();
                    case PARAM_CLOSED_TIME:
                        return Manager.GetClosedTime().ToString();
                    case PARAM_CLASS_INFO:
                        MST_G2_League_TableLineData LeagueData = null;
                        // The league master row is found by the manager's league ID. Its class
                        // group ID is what ties the player's points to rows of the class table.
                        LeagueData = TotalDataManager.Instance.Table_G2Leagues.GetG2LeagueDataByID(Manager.GetLeagueID());
                        if (LeagueData == null)
                        {
                            return Error_CSVTable_Error_WithIntegerParam(Manager.GetLeagueID());
                        }

                        MST_G2_League_Class_TableLineData CurrentData, NextData, LastData;
                        CurrentData = NextData = LastData = null;

                        // An empty class table is reported as a table error before any per-group
                        // class lookup runs.
                        if (TotalDataManager.Instance.Table_G2LeagueClass.MST_G2_League_Class_TableData.Count == 0)
                        {
                            return Error_CSVTable_Error();
                        }

                        // The current class is the row of the league's class group that matches
                        // the player's league points. Without it none of the Arg2 values can be
                        // built, so the error returns whatever Arg2 asks for.
                        CurrentData = TotalDataManager.Instance.Table_G2LeagueClass.GetCurrentClassDataByGroupAndPoint(LeagueData.GetClassGroupID(), Manager.GetLeaguePoint());
                        if (CurrentData == null)
                        {
                            return Error_EXP_CurrentLevelData_Loss_WithGroup(LeagueData.GetClassGroupID(), Manager.GetLeaguePoint());
                        }

                        // NextData may be null here and is passed to ParseLineData as it is.
                        // LastData, the group's final class, must exist because the distance to
                        // the top class needs its start point.
                        NextData = TotalDataManager.Instance.Table_G2LeagueClass.GetNextClassDataByGroupAndPoint(LeagueData.GetClassGroupID(), Manager.GetLeaguePoint());
                        LastData = TotalDataManager.Instance.Table_G2LeagueClass.GetLastClassDataByGroup(LeagueData.GetClassGroupID());
                        if (LastData == null)
                        {
                            return Error_EXP_MAXLevelData_Loss();
                        }

                        // All these lookups run before Arg2 is examined, so even a plain Class
                        // request fails if the last class row is missing.
                        DataStatusComputer PointStatus = new DataStatusComputer();
                        PointStatus.ParseLineData(Manager.GetLeaguePoint(), CurrentData, NextData);

                        switch (Arg2)
                        {
                        case PARAM_CLASSINFO_CLASS:
                            return CurrentData.GetClass().ToString();
                        case PARAM_CLASSINFO_CLASS_POINT_TO_MAXCLASS:
                            // Gives the points still needed to reach the group's last class. With
                            // a last-class start of 5000 and 3200 league points this is 1800, and
                            // it turns negative once the points pass that start.
                            return (LastData.GetClassStartPoint() - Manager.GetLeaguePoint()).ToString();
                        case PARAM_CLASSINFO_CLASS_POINT_STATUS:
                            // Status, FromStart, ToEnd and Remained come from the
                            // DataStatusComputer after ParseLineData has received the points and
                            // the current and next rows. ToEnd reads GetCurrentCage.
                            return PointStatus.GetStatus().ToString();
                        case PARAM_CLASSINFO_CLASS_POINT_FROM_START:
                            return PointStatus.GetFromStart().ToString();
                        case PARAM_CLASSINFO_CLASS_POINT_TO_END:
                            return PointStatus.GetCurrentCage().ToString();
                        case PARAM_CLASSINFO_CLASS_POINT_REMAINED:
                            return PointStatus.GetRemained().ToString();
                        default:
                            return null;
                        }
                    case PARAM_EPISODE_COUNT:
                        return Manager.GetEpisodeCount().ToString();
                    case PARAM_EPISODE_ID:
                        EtudeEpisode EpData = null;
                        // Arg2 is a zero-based position in the manager's whole episode list, not
                        // an episode ID. The value returned is the ID found at that position.
                        if (!Int32.TryParse(Arg2, out ParameterInt))
                        {
                            return Error_IntParamterFailed();
                        }
                        // Positions below zero, or at or past GetEpisodeCount, are rejected before
                        // indexing. The range check therefore relies on that count agreeing with
                        // the list that GetTotalEpisodes returns.
                        if ((ParameterInt < 0) || (ParameterInt >= Manager.GetEpisodeCount()))
                        {
                            return Error_DataParseFailedByIntParamter(ParameterInt);
                        }
                        EpData = Manager.GetTotalEpisodes()[ParameterInt];
                        // A null slot in the list is reported with the position that led to it.
                        if (EpData == null)
                        {
                            return Error_DataParseFailedByIntParamter(ParameterInt);
                        }
                        // The episode ID, not the position, is returned, so it can be passed on as
                        // Arg1 of EtudeEpisodeInfo.
                        return EpData.GetEpisodeID().ToString();
                    case PARAM_EPISODE_COUNT_WITH_TYPECODE:
                        // Here the type code is read from Arg3, not Arg2. This matches
                        // EpisodeIDWithTypeCode below, where Arg3 is also the type and Arg2 the
                        // position.
                        if (!Int32.TryParse(Arg3, out ParameterInt))
                        {
                            return Error_IntParamterFailed();
                        }
                        // Counts only the episodes of the type given in Arg3.
                        return Manager.GetEpisodeCountWithType(ParameterInt).ToString();
                    case PARAM_EPISODE_ID_WITH_TYPECODE:
                        EtudeEpisode TypeEpData = null;
                        if (!Int32.TryParse(Arg2, out ParameterInt))
                        {
                            return Error_IntParamterFailed();
                        }
                        if (!Int32.TryParse(Arg3, out ParameterTemp))
                        {
                            return Error_IntParamterFailed();
                        }
                        // Arguments go in as type code first, then position within that type; that
                        // is, Arg3 before Arg2.
                        TypeEpData = Manager.GetEpisodeWithTypeAndPos(ParameterTemp, ParameterInt);
                        // A null from GetEpisodeWithTypeAndPos is the only range check this method
                        // makes for the position on this path.
                        if (TypeEpData == null)
                        {
                            // Both values are passed to the error helper. The first call's string
                            // is dropped, and only the one built for the position is returned.
                            Error_DataParseFailedByIntParamter(ParameterTemp);
                            return Error_DataParseFailedByIntParamter(ParameterInt);
                        }
                        return TypeEpData.GetEpisodeID().ToString();
                    default:
                        return null;
                    }
                }
                return null;

            // EtudeEpisodeInfo answers per-episode questions from the manager's episode objects
            // rather than from the episode master table.
            case TYPECODE_ETUDE_EPISODE_INFO:
                EtudeEpisode EpInfo = null;
                // Arg1 is an episode ID looked up among the manager's episodes. This differs from
                // EpisodeID under EtudeListStatusInfo, which takes a position.
                if (!Int32.TryParse(Arg1, out ParameterInt))
                {
                    return Error_IntParamterFailed();
                }
                EpInfo = Manager.GetEpisodeByEpisodeID(ParameterInt);
                if (EpInfo == null)
                {
                    return Error_DataParseFailedByIntParamter(ParameterInt);
                }

                switch (Arg2)
                {
                case PARAM_EPISODE_STAGECOUNT:
                    // Stage count of the manager's episode; it also bounds the StageID position
                    // below.
                    return EpInfo.GetStagesCount().ToString();
                case PARAM_EPISODE_STAGEINFO:
                    EtudeStage StageInfo = null;
                    // Arg3 is a zero-based stage position within this episode. Reusing
                    // ParameterInt is harmless here because the episode has already been found.
                    if (!Int32.TryParse(Arg3, out ParameterInt))
                    {
                        return Error_IntParamterFailed();
                    }
                    if ((ParameterInt < 0) || (ParameterInt >= EpInfo.GetStagesCount()))
                    {
                        return Error_DataParseFailedByIntParamter(ParameterInt);
                    }
                    StageInfo = EpInfo.GetStages()[ParameterInt];
                    if (StageInfo == null)
                    {
                        return Error_DataParseFailedByIntParamter(ParameterInt);
                    }
                    // Returns the stage ID at that position, which EtudeStageInfo and
                    // EtudeStageTableData accept as Arg1.
                    return StageInfo.GetStageID().ToString();
                // Progress is the mean of three parts on a 0–100 scale: achieved missions over all
                // missions of the episode's stages, the clear share per stage averaged over
                // stages, and a high-score band value per stage averaged over stages.
                case PARAM_EPISODE_PROGRESS:
                    int Progress = 0;
                    int TotalMissionCount = 0;
                    int ArchievedMissionCount = 0;
                    int TotalClearCount = 0;
                    int ClearCount = 0;
                    int HighScoreData = 0;
                    MST_G1_Stage_TableLineData DefaultData = null;
                    // An episode with no stages reports 0. This also keeps the later divisions by
                    // StageCount from seeing zero.
                    if (EpInfo.GetStagesCount() == 0)
                    {
                        return "0";
                    }
                    int StageCount = EpInfo.GetStagesCount();
                    int TotalThreePoints = 0;
                    for (int i = 0; i < StageCount; i++)
                    {
                        EtudeStage BaseData = EpInfo.GetStages()[i];
                        // Each stage's master row supplies its mission group, target clear count
                        // and score thresholds. If any stage has no master row, the whole episode
                        // reports 0 rather than a partial figure.
                        DefaultData = TotalDataManager.Instance.Table_G1Stages.GetG1StageDataByID(BaseData.GetStageID());
                        if (DefaultData == null)
                        {
                            return "0";
                        }
                        int MissionGroup = DefaultData.GetMissionGroupID();
                        // Achieved missions are counted only for FIXED stages, while the mission
                        // total counts every stage's group. Stages that are not FIXED therefore
                        // lower the mission share.
                        if (BaseData.GetStageStatus() == (int)EtudeStage.StageStatus.FIXED)
                        {
                            ArchievedMissionCount += BaseData.GetArchievedMissionCount();
                        }
                        TotalMissionCount += TotalDataManager.Instance.Table_G1Missions.GetMissionCountByGroupID(MissionGroup);
                        // ClearCount is reset for each stage, so a stage that is not FIXED
                        // contributes 0 instead of the previous stage's count.
                        ClearCount = 0;
                        if (BaseData.GetStageStatus() == (int)EtudeStage.StageStatus.FIXED)
                        {
                            ClearCount = BaseData.GetClearCount();
                        }
                        TotalClearCount = DefaultData.GetTargetClearCount();

                        // Each stage's clear share is capped at 100 and truncated to an int before
                        // summing: 4 of 10 gives 40, 1 of 3 gives 33, and 15 of 10 is capped to
                        // 100.
                        float ClearedCount = 100.0f * ClearCount / TotalClearCount;
                        if (ClearedCount > 100.0f)
                        {
                            ClearedCount = 100.0f;
                        }
                        // The sum is later divided by StageCount, so each stage weighs the same
                        // whatever its target clear count.
                        TotalThreePoints += (int)ClearedCount;

                        // Score bands add: 0 for a zero score, 25 below B, 40 below A, 55 below S,
                        // 70 below SS, 85 below SSS, and 100 at SSS or above. Stages that are not
                        // FIXED add nothing. With thresholds 1000, 2000, 3000, 4000 and 5000, a
                        // high score of 2500 adds 55.
                        if (BaseData.GetStageStatus() == (int)EtudeStage.StageStatus.FIXED)
                        {
                            if (BaseData.GetHighScore() == 0)
                            {
                                HighScoreData += 0;
                            }
                            else if (BaseData.GetHighScore() < DefaultData.GetScoreThreshold_B())
                            {
                                HighScoreData += 25;
                            }
                            else if (BaseData.GetHighScore() < DefaultData.GetScoreThreshold_A())
                            {
                                HighScoreData += 40;
                            }
                            else if (BaseData.GetHighScore() < DefaultData.GetScoreThreshold_S())
                            {
                                HighScoreData += 55;
                            }
                            else if (BaseData.GetHighScore() < DefaultData.GetScoreThreshold_SS())
                            {
                                HighScoreData += 70;
                            }
                            else if (BaseData.GetHighScore() < DefaultData.GetScoreThreshold_SSS())
                            {
                                HighScoreData += 85;
                            }
                            else
                            {
                                HighScoreData += 100;
                            }
                        }
                    }
                    // If the stages' mission groups hold no missions at all, the result is 0, even
                    // when clears and scores alone would give a non-zero figure.
                    if (TotalMissionCount == 0)
                    {
                        return "0";
                    }
                    // Example: two stages, each with 5 missions. Stage one is FIXED with 3
                    // missions achieved, 4 of 10 clears and a score adding 55; stage two is not
                    // FIXED. Then missions give 30, clears (40+0)/2 = 20, scores 55/2 = 27.5, and
                    // Progress is (30+20+27.5)/3 = 25.83, truncated to 25.
                    float MissionProgress = 100.0f * ArchievedMissionCount / TotalMissionCount;
                    // The clear and score parts are averages per stage, while the mission part
                    // pools all missions, so stages with more missions weigh more in that part.
                    float ClearProgress = (float) TotalThreePoints / StageCount;
                    float HighScoreProgress = (float) HighScoreData / StageCount;
                    // The mean is truncated to an int, and ToString yields only the digits, with
                    // no percent sign.
                    Progress = (int)((MissionProgress + ClearProgress + HighScoreProgress) / 3.0f);
                    return Progress.ToString();
                default:
                    return null;
                }

            // EtudeEpisodeTableData reads the episode master row by the ID in Arg1. Unlike
            // EtudeEpisodeInfo, it does not need the episode to be present in the manager.
            case TYPECODE_ETUDE_EPISODE_TABLEDATA:
                MST_Episode_TableLineData EpisodeTableData = null;
                if (!Int32.TryParse(Arg1, out ParameterInt))
                {
                    return Error_IntParamterFailed();
                }
                EpisodeTableData = TotalDataManager.Instance.Table_Episodes.GetEpisodeDataByEpisodeID(ParameterInt);
                if (EpisodeTableData == null)
                {
                    return Error_CSVTable_Error_WithIntegerParam(ParameterInt);
                }
                switch (Arg2)
                {
                case PARAM_EPISODE_INFO_STATUS:
                    // Every Arg2 key here calls one getter on the row, formatted by that value's
                    // own ToString.
                    return EpisodeTableData.GetStatus().ToString();
                case PARAM_EPISODE_INFO_OPENED_TIME:
                    return EpisodeTableData.GetOpenedTime().ToString();
                case PARAM_EPISODE_INFO_CLOSED_TIME:
                    return EpisodeTableData.GetClosedTime().ToString();
                case PARAM_EPISODE_INFO_TYPE_CODE:
                    return EpisodeTableData.GetTypeCode().ToString();
                case PARAM_EPISODE_INFO_WEEK_CODE:
                    return EpisodeTableData.GetWeekCode().ToString();
                case PARAM_EPISODE_INFO_EVENT_ID:
                    return EpisodeTableData.GetEventID().ToString();
                case PARAM_EPISODE_INFO_EPISODE_NAME:
                    return EpisodeTableData.GetEpisodeName().ToString();
                case PARAM_EPISODE_INFO_GROUP_CODE:
                    return EpisodeTableData.GetGroupCode().ToString();
                case PARAM_EPISODE_INFO_G2_RANK_EXP_UP:
                    return EpisodeTableData.GetG2RankExpUp().ToString();
                case PARAM_EPISODE_INFO_G2_UNIT_RANK_EXP_UP:
                    return EpisodeTableData.GetG2UnitRankExpUp().ToString();
                case PARAM_EPISODE_INFO_G2_MONEY_UP:
                    return EpisodeTableData.GetG2Money1Up().ToString();
                case PARAM_EPISODE_INFO_G2_Intimacy_Up:
                    return EpisodeTableData.GetG2IntimacyUp().ToString();
                case PARAM_EPISODE_INFO_G2_CP_GROUPID:
                    return EpisodeTableData.GetG2CPGroupID().ToString();
                case PARAM_EPISODE_INFO_G2_RESULT_DROPID:
                    return EpisodeTableData.GetG2ResultDropID().ToString();
                case PARAM_EPISODE_INFO_G2_RESULT_DROP_COUNT:
                    return EpisodeTableData.GetG2ResultDropDrawingCount().ToString();
                default:
                    return null;
                }

            case TYPECODE_ETUDE_ACHIEVEMENT_TABLEDATA:
                int AddedAchievementInfoCount = 0;
                int AchievementInfoNumber = 0;
                // AchievementCount in Arg1 turns Arg2 into a group ID and returns the row count of
                // that group, and a bad Arg2 here returns null instead of an error string.
                // String.Compare treats a null Arg1 as unequal, so a null Arg1 falls through to
                // the row lookup.
                if (String.Compare(PARAM_ACHIEVEMENT_COUNT, Arg1) == 0)
                {
                    if (Int32.TryParse(Arg2, out AddedAchievementInfoCount) == false)
                    {
                        return null;
                    }
                    // Counts rows in the achievement master table for the group ID parsed from
                    // Arg2.
                    return TotalDataManager.Instance.Table_G1Achievements.GetCountByGroupID(AddedAchievementInfoCount).ToString();
                }
                // For field requests, Arg2 is the group ID and Arg3 the number within the group,
                // whatever the variable names suggest.
                if (!Int32.TryParse(Arg2, out AddedAchievementInfoCount))
                {
                    return Error_IntParamterFailed();
                }
                if (!Int32.TryParse(Arg3, out AchievementInfoNumber))
                {
                    return Error_IntParamterFailed();
                }
                MST_G1_Achievement_TableLineData Achievement = null;
                Achievement = TotalDataManager.Instance.Table_G1Achievements.GetDataByGroupIDAndNo(AddedAchievementInfoCount, AchievementInfoNumber);
                if (Achievement == null)
                {
                    // Both values are handed to the error helper, and the string built for the
                    // number from Arg3 is the one returned.
                    Error_DataParseFailedByIntParamter(AddedAchievementInfoCount);
                    return Error_DataParseFailedByIntParamter(AchievementInfoNumber);
                }
                // Arg1 is matched only after the row has been found, so an unknown key still
                // performs the lookup and then gives null.
                switch (Arg1)
                {
                case PARAM_ACHIEVEMENT_INFO_ID:
                    return Achievement.GetID().ToString();
                case PARAM_ACHIEVEMENT_INFO_GROUPID:
                    return Achievement.GetGroupID().ToString();
                case PARAM_ACHIEVEMENT_INFO_SEQUENCE_NO:
                    return Achievement.GetNo().ToString();
                case PARAM_ACHIEVEMENT_INFO_STATUS:
                    return Achievement.GetStatus().ToString();
                case PARAM_ACHIEVEMENT_INFO_EVALUATION_CODE:
                    return Achievement.GetEvaluationCode().ToString();
                case PARAM_ACHIEVEMENT_INFO_REWARD_ID:
                    return Achievement.GetRewardID().ToString();
                default:
                    return null;
                }

            // EtudeStageCastInfo answers questions about the programs linked to a stage and the
            // casts reachable from them.
            case TYPECODE_ETUDE_STAGECAST_INFO:
                MST_G1_Stage_TableLineData StageData = null;
                if (!Int32.TryParse(Arg1, out ParameterInt))
                {
                    return Error_IntParamterFailed();
                }
                // Arg1 is a stage ID that must exist in the stage master table, even though only
                // the program group table is used afterwards.
                StageData = TotalDataManager.Instance.Table_G1Stages.GetG1StageDataByID(ParameterInt);
                if (StageData == null)
                {
                    return Error_DataParseFailedByIntParamter(ParameterInt);
                }
                List<int> ProgramIDList = null;
                
                // The program IDs linked to the stage drive both the program answers and the cast
                // ID list. A null or empty list is reported as a parse failure for the stage ID.
                ProgramIDList = TotalDataManager.Instance.Table_G1ProgramGroups.GetProgramIDListByStageID(ParameterInt);

                if ((ProgramIDList == null) || (ProgramIDList.Count == 0))
                {
                    return Error_DataParseFailedByIntParamter(ParameterInt);
                }

                switch (Arg2)
                {
                case PARAM_CAST_POSSIBLE_CASTID_COUNT:
                    // The cast ID list lives on the manager and is built from this stage's
                    // programs only while it is empty. Once filled, it is returned unchanged on
                    // later calls, whatever stage ID Arg1 carries, until the list is emptied
                    // again.
                    if (Manager.PossibleCastIDs.Count == 0)
                    {
                        Manager.PossibleCastIDs = TotalDataManager.Instance.Table_G1Casts.GetAllPossibleCastIDByProgramIDList(ProgramIDList);
                    }
                    return Manager.PossibleCastIDs.Count.ToString();
                case PARAM_CAST_POSSIBLE_CASTID:
                    if (!Int32.TryParse(Arg3, out ParameterInt))
                    {
                        return Error_IntParamterFailed();
                    }
                    if (Manager.PossibleCastIDs.Count == 0)
                    {
                        Manager.PossibleCastIDs = TotalDataManager.Instance.Table_G1Casts.GetAllPossibleCastIDByProgramIDList(ProgramIDList);
                    }
                    // Indices in Arg3 outside the list give null rather than an error string.
                    if ((ParameterInt >= 0) && (ParameterInt < (Manager.PossibleCastIDs.Count)))
                    {
                        return Manager.PossibleCastIDs[ParameterInt].ToString();
                    }
                    return null;
                case PARAM_CAST_POSSIBLE_PROGRAMID_COUNT:
                    // Program answers always come straight from ProgramIDList for the stage in
                    // Arg1; they are not cached.
                    return ProgramIDList.Count.ToString();
                case PARAM_CAST_POSSIBLE_PROGRAMID:
                    if (!Int32.TryParse(Arg3, out ParameterInt))
                    {
                        return Error_IntParamterFailed();
                    }
                    if ((ParameterInt >= 0) && (ParameterInt < (ProgramIDList.Count)))
                    {
                        // Negative or out-of-range positions give null, as for cast IDs.
                        return ProgramIDList[ParameterInt].ToString();
                    }
                    return null;
                default:
                    return null;
                }

            // EtudeStageInfo reads the player's per-stage values from the manager, not from the
            // master table.
            case TYPECODE_ETUDE_STAGE_INFO:
                EtudeStage CastStageData = null;
                if (!Int32.TryParse(Arg1, out ParameterInt))
                {
                    return Error_IntParamterFailed();
                }
                // The stage is found in the manager by the stage ID in Arg1; a stage the manager
                // does not hold gives a parse failure for that ID.
                CastStageData = Manager.GetStageByStageID(ParameterInt);
                if (CastStageData == null)
                {
                    return Error_DataParseFailedByIntParamter(ParameterInt);
                }

                switch (Arg2)
                {
                case PARAM_STAGE_EPISODE_ID:
                    // These keys return stored player values directly. Only HighScoreEvaluation
                    // also consults the stage master table.
                    return CastStageData.GetEpisodeID().ToString();
                case PARAM_STAGE_STAGE_STATUS:
                    return CastStageData.GetStageStatus().ToString();
                case PARAM_STAGE_PROFICIENCY:
                    return CastStageData.GetProficiency().ToString();
                case PARAM_STAGE_CLEAR_COUNT:
                    return CastStageData.GetClearCount().ToString();
                case PARAM_STAGE_HIGH_SCORE:
                    return CastStageData.GetHighScore().ToString();
                case PARAM_STAGE_HIGH_SCORE_EVALUATION:
                    // The rank letter compares the stored high score with the stage's master
                    // thresholds from SSS downward, so the first threshold at or below the score
                    // wins. With thresholds of 1000 for B up to 5000 for SSS, 3500 gives S and 999
                    // gives C.
                    MST_G1_Stage_TableLineData DefaultData = null;
                    DefaultData = TotalDataManager.Instance.Table_G1Stages.GetG1StageDataByID(CastStageData.GetStageID());
                    if (DefaultData == null)
                    {
                        // A stage the manager holds but the master table lacks gives a table error
                        // for its stage ID.
                        return Error_CSVTable_Error_WithIntegerParam(CastStageData.GetStageID());
                    }
                    // A high score of 0 is reported as unknown before any threshold is consulted,
                    // so a threshold of 0 never turns an unplayed stage into a rank.
                    if (CastStageData.GetHighScore() == 0)
                    {
                        return DATA_HIGHSCORE_RANK_UNKNOWN;
                    }
                    if (DefaultData.GetScoreThreshold_SSS() <= CastStageData.GetHighScore())
                    {
                        return DATA_HIGHSCORE_RANK_SSS;
                    }
                    if (DefaultData.GetScoreThreshold_SS() <= CastStageData.GetHighScore())
                    {
                        return DATA_HIGHSCORE_RANK_SS;
                    }
                    if (DefaultData.GetScoreThreshold_S() <= CastStageData.GetHighScore())
                    {
                        return DATA_HIGHSCORE_RANK_S;
                    }
                    if (DefaultData.GetScoreThreshold_A() <= CastStageData.GetHighScore())
                    {
                        return DATA_HIGHSCORE_RANK_A;
                    }
                    if (DefaultData.GetScoreThreshold_B() <= CastStageData.GetHighScore())
                    {
                        return DATA_HIGHSCORE_RANK_B;
                    }
                    // C covers any non-zero score below the B threshold.
                    return DATA_HIGHSCORE_RANK_C;
                case PARAM_STAGE_ARCHIEVED_MISSION_COUNT:
                    return CastStageData.GetArchievedMissionCount().ToString();
                case PARAM_STAGE_ARCHIEVED_MISSION:
                    // Arg3 is passed straight to GetArchievedMission as an index; this method
                    // makes no range check on it.
                    if (!Int32.TryParse(Arg3, out ParameterInt))
                    {
                        return Error_IntParamterFailed();
                    }
                    return CastStageData.GetArchievedMission(ParameterInt).ToString();
                default:
                    return null;
                }

            case TYPECODE_ETUDE_PROGRAM_TABLEDATA:
                MST_G1_Program_TableLineData ProgramData = null;
                if (!Int32.TryParse(Arg1, out ParameterInt))
                {
                    return Error_IntParamterFailed();
                }

                // Arg1 is a program ID in the program master table; an unknown ID comes back as a
                // table error.
                ProgramData = TotalDataManager.Instance.Table_G1Programs.GetG1ProgramDataByID(ParameterInt);
                if (ProgramData == null)
                {
                    return Error_CSVTable_Error_WithIntegerParam(ParameterInt);
                }

                // Unknown Arg2 keys give null, after the row lookup has run.
                switch (Arg2)
                {
                case PARAM_PROGRAM_STATUS:
                    return ProgramData.GetStatus().ToString();
                    
                case PARAM_PROGRAM_NAME:
                    return ProgramData.GetProgramName().ToString();

                case PARAM_PROGRAM_RARE:
                    return ProgramData.GetRareFlag().ToString();

                default:
                    return null;
                }

            case TYPECODE_ETUDE_CAST_TABLEDATA :
                // CastCount in Arg3 is checked first, so Arg2 need not be a number for a count
                // request. Arg1 is the program ID in both forms.
                if (!String.IsNullOrEmpty(Arg3) && String.Compare(Arg3, PARAM_CAST_COUNT) == 0)
                {
                    if (!Int32.TryParse(Arg1, out ParameterInt))
                    {
                        return Error_IntParamterFailed();
                    }
                    // Counts the cast rows that belong to the program in Arg1.
                    return TotalDataManager.Instance.Table_G1Casts.GetG1CastCountByProgramID(ParameterInt).ToString();
                }

                MST_G1_Cast_TableLineData Cast;
                Cast = null;
                if (!Int32.TryParse(Arg1, out ParameterInt))
                {
                    return Error_IntParamterFailed();
                }
                if (!Int32.TryParse(Arg2, out ParameterTemp))
                {
                    return Error_IntParamterFailed();
                }
                // Cast rows are keyed by the program ID from Arg1 and the sequence number from
                // Arg2. A missing row is reported with the program ID only.
                Cast = TotalDataManager.Instance.Table_G1Casts.GetG1CastDataByProgramIDandSequenceNo(ParameterInt, ParameterTemp);
                if (Cast == null)
                {
                    return Error_CSVTable_Error_WithIntegerParam(ParameterInt);
                }

                switch (Arg3)
                {
                case PARAM_STAGECAST_ID:
                    return Cast.GetCastID().ToString();
                    
                case PARAM_CAST_STATUS:
                    return Cast.GetStatus().ToString();
                    
                case PARAM_CAST_NAME:
                    return Cast.GetCastName().ToString();
                    
                case PARAM_CAST_RATE:
                    return Cast.GetAppearanceRate().ToString();
                    
                case PARAM_CAST_RARE:
                    return Cast.GetRareFlag().ToString();
                    
                case PARAM_CAST_PARAM1:
                    return Cast.GetParam1PlusUp().ToString();
                    
                case PARAM_CAST_PARAM2:
                    return Cast.GetParam2PlusUp().ToString();
                    
                case PARAM_CAST_PARAM3:
                    return Cast.GetParam3PlusUp().ToString();
                    
                case PARAM_CAST_DISPLAY_TEXT1:
                    return Cast.GetCastDisplayText1().ToString();
                    
                case PARAM_CAST_DISPLAY_TEXT2:
                    return Cast.GetCastDisplayText2().ToString();
                    

                case PARAM_CAST_DISPLAY_TEXT3:
                    return Cast.GetCastDisplayText3().ToString();

                case PARAM_CAST_BG_FILENAME:
                    return Cast.GetBgFileName().ToString();

                default:
                    return null;
                }

            // EtudeStageTableData only reads columns of the stage master row by the ID in Arg1; no
            // player data is involved.
            case TYPECODE_ETUDE_STAGE_TABLEDATA:
                MST_G1_Stage_TableLineData StageDefData = null;
                if (!Int32.TryParse(Arg1, out ParameterInt))
                {
                    return Error_IntParamterFailed();
                }

                StageDefData = TotalDataManager.Instance.Table_G1Stages.GetG1StageDataByID(ParameterInt);
                if (StageDefData == null)
                {
                    return Error_CSVTable_Error_WithIntegerParam(ParameterInt);
                }

                switch (Arg2)
                {
                case PARAM_STAGE_INFO_EPISODE_ID:
                    return StageDefData.GetEpisodeID().ToString();

                case PARAM_STAGE_INFO_SEQUENCE_NO:
                    return StageDefData.GetSequenceNo().ToString();

                case PARAM_STAGE_INFO_STATUS:
                    return StageDefData.GetStatus().ToString();
                    
                case PARAM_STAGE_INFO_OPENED_TIME:
                    return StageDefData.GetOpenedTime().ToString();

                case PARAM_STAGE_INFO_CLOSED_TIME:
                    return StageDefData.GetClosedTime().ToString();

                case PARAM_STAGE_INFO_KEY_SCENARIO_ID:
                    return StageDefData.GetKeyScenarioID().ToString();

                case PARAM_STAGE_INFO_KEY_STORY_NO:
                    return StageDefData.GetKeyStoryNo().ToString();

                case PARAM_STAGE_INFO_TOTAL_COUNT:
                    return StageDefData.GetTotalCount().ToString();

                case PARAM_STAGE_INFO_TARGET_CLEAR_COUNT:
                    return StageDefData.GetTargetClearCount().ToString();

                case PARAM_STAGE_INFO_STAGE_CHAR_ID:
                    return StageDefData.GetStageCharaCardID().ToString();

                case PARAM_STAGE_INFO_STAMINA_DOWN:
                    return StageDefData.GetStaminaDown().ToString();

                case PARAM_STAGE_INFO_SCORE_UP:
                    return StageDefData.GetScoreUp().ToString();

                case PARAM_STAGE_INFO_SCORE_THRESHOLD_B:
                    return StageDefData.GetScoreThreshold_B().ToString();

                case PARAM_STAGE_INFO_SCORE_THRESHOLD_A:
                    return StageDefData.GetScoreThreshold_A().ToString();

                case PARAM_STAGE_INFO_SCORE_THRESHOLD_S:
                    return StageDefData.GetScoreThreshold_S().ToString();

                case PARAM_STAGE_INFO_SCORE_THRESHOLD_SS:
                    return StageDefData.GetScoreThreshold_SS().ToString();

                case PARAM_STAGE_INFO_SCORE_THRESHOLD_SSS:
                    return StageDefData.GetScoreThreshold_SSS().ToString();

                case PARAM_STAGE_INFO_RANK_EXP_UP_ACT:
                    return StageDefData.GetRankExpUp_Act().ToString();

                case PARAM_STAGE_INFO_MONEY1_UP_ACT:
                    return StageDefData.GetMoney1Up_Act().ToString();

                case PARAM_STAGE_INFO_CARD_LEVEL_EXP_UP_ACT:
                    return StageDefData.GetCardLevelExpUp_Act().ToString();

                case PARAM_STAGE_INFO_CARD_INTIMACY_UP_ACT:
                    return StageDefData.GetCardIntimacyUp_Act().ToString();

                case PARAM_STAGE_INFO_RANK_EXP_UP_CLEAR:
                    return StageDefData.GetRankExpUp_Clear().ToString();

                case PARAM_STAGE_INFO_MONEY1_UP_CLEAR:
                    return StageDefData.GetMoney1Up_Clear().ToString();

                case PARAM_STAGE_INFO_CARD_LEVEL_EXP_UP_CLEAR:
                    return StageDefData.GetCardLevelExpUp_Clear().ToString();

                case PARAM_STAGE_INFO_CARD_INTIMACY_UP_CLEAR:
                    return StageDefData.GetCardIntimacyUp_Clear().ToString();

                case PARAM_STAGE_INFO_LUCKY_OCCUR_RATE:
                    return StageDefData.GetLuckyOccurRate().ToString();

                case PARAM_STAGE_INFO_LUCKY_VALUE:
                    return StageDefData.GetLuckyValue().ToString();

                case PARAM_STAGE_INFO_LUCKY_GROUPID:
                    return StageDefData.GetLuckyGroupID().ToString();

                case PARAM_STAGE_INFO_FEVER_COEFFICIENT:
                    return StageDefData.GetFeverCoefficient().ToString();

                case PARAM_STAGE_INFO_FEVER_RAISE:
                    return StageDefData.GetFeverRaise().ToString();

                case PARAM_STAGE_INFO_ACT_DROPID:
                    return StageDefData.GetActDropID().ToString();

                case PARAM_STAGE_INFO_ACT_DROP_COUNT:
                    return StageDefData.GetActDropDrawingCount().ToString();

                case PARAM_STAGE_INFO_STAGE_DROPID:
                    return StageDefData.GetStageDropID().ToString();

                case PARAM_STAGE_INFO_STAGE_DROP_COUNT:
                    return StageDefData.GetStageDropDrawingCount().ToString();

                case PARAM_STAGE_INFO_MISSION_GROUP:
                    return StageDefData.GetMissionGroupID().ToString();

                case PARAM_STAGE_INFO_ACHIEVEMENT_GROUP:
                    return StageDefData.GetAchievementGroupID().ToString();

                default:
                    return null;
                }

            case TYPECODE_ETUDE_MISSION_TABLEDATA:
                int AddedMissionInfoCount;
                int AddedMissionInfoNumber;
                AddedMissionInfoCount = 0;
                AddedMissionInfoNumber = 0;
                // MissionCount in Arg1 makes Arg2 a mission group ID and returns how many missions
                // that group holds. Unlike the achievement count, a bad Arg2 here gives the
                // integer-parse error string.
                if ((String.Compare(PARAM_MISSION_COUNT, Arg1) == 0))
                {
                    if (Int32.TryParse(Arg2, out AddedMissionInfoCount) == false)
                    {
                        return Error_IntParamterFailed();
                    }
                    return TotalDataManager.Instance.Table_G1Missions.GetMissionCountByGroupID(AddedMissionInfoCount).ToString();
                }

                // Otherwise Arg2 is the mission group ID and Arg3 the sequence number within that
                // group, whatever the variable names suggest.
                if (!Int32.TryParse(Arg2, out AddedMissionInfoCount))
                {
                    return Error_IntParamterFailed();
                }

                if (!Int32.TryParse(Arg3, out AddedMissionInfoNumber))
                {
                    return Error_IntParamterFailed();
                }

                MST_G1_Mission_TableLineData Mission = null;
                // Looks up the mission row by group and number.
                Mission = TotalDataManager.Instance.Table_G1Missions.GetMissionDataByGroupIDAndNo(AddedMissionInfoCount, AddedMissionInfoNumber);
                if (Mission == null)
                {
                    // Both values reach the error helper, and the string built for the number from
                    // Arg3 is returned.
                    Error_DataParseFailedByIntParamter(AddedMissionInfoCount);
                    return Error_DataParseFailedByIntParamter(AddedMissionInfoNumber);
                }

                // A null Arg1 still passes the count check and the row lookup above, and only here
                // does it give null.
                if (Arg1 != null)
                {
                    switch (Arg1)
                    {
                    case PARAM_MISSION_ID:
                        return Mission.GetID().ToString();
                    case PARAM_MISSION_GROUPID:
                        return Mission.GetMissionGroupID().ToString();
                    case PARAM_MISSION_SEQUENCE_NO:
                        return Mission.GetSequenceNo().ToString();
                    case PARAM_MISSION_STATUS:
                        return Mission.GetStatus().ToString();
                    case PARAM_MISSION_TYPE:
                        return Mission.GetMissionType().ToString();
                    case PARAM_MISSION_HIDDENFLAG:
                        return Mission.GetHiddenFlag().ToString();
                    case PARAM_MISSION_INDEXID:
                        return Mission.GetIndexID().ToString();
                    case PARAM_MISSION_INDEXCOUNT:
                        return Mission.GetIndexCount().ToString();
                    case PARAM_MISSION_INDEX_STARTTIME:
                        return Mission.GetIndexStartTime().ToString();
                    case PARAM_MISSION_INDEX_ENDTIME:
                        return Mission.GetIndexEndTime().ToString();
                    case PARAM_MISSION_REWARDID:
                        return Mission.GetRewardID().ToString();
                    case PARAM_MISSION_MESSAGE:
                        // The MissionMessage key maps to GetMissionContent, so the key string and
                        // the getter name differ.
                        return Mission.GetMissionContent().ToString();
                    default:
                        return null;
                    }
                }

                return null;

            case TYPECODE_ETUDE_ACT_INFO:
                // Most keys read the manager's state for the latest act. The index-taking keys
                // parse Arg2 and pass it to the manager getter as it is.
                if (Arg1 != null)
                {
                    switch (Arg1)
                    {
                    case PARAM_RESULT_STAMINA_DOWN:
                        // StaminaDown and FlagNoStamina come from the manager, while
                        // RemainedActCount below is computed from master and player data.
                        return Manager.GetStaminaDown().ToString();
                    case PARAM_RESULT_FLAGNOSTAMINA:
                        return Manager.GetFlagNoStamina().ToString();
                    case PARAM_RESULT_REMAINED_ACT_COUNT:
                        MST_G1_Stage_TableLineData Stage = null;
                        // Remaining acts are the stage's TotalCount minus the player's act count,
                        // for the player's current G1 stage ID. For example, 10 total with 3 done
                        // gives 7; the difference is returned unclamped.
                        Stage = TotalDataManager.Instance.Table_G1Stages.GetG1StageDataByID(TotalDataManager.Instance.playerdatamanager.GetG1StageID());
                        if (Stage == null)
                        {
                            // If the current stage ID has no master row, a table error for that ID
                            // is returned.
                            return Error_CSVTable_Error_WithIntegerParam(TotalDataManager.Instance.playerdatamanager.GetG1StageID());
                        }
                        int TotalCount = Stage.GetTotalCount();
                        int CurrentCount = TotalDataManager.Instance.playerdatamanager.GetG1ActCount();
                        return (TotalCount - CurrentCount).ToString();
                    case PARAM_RESULT_SCORE_UP:
                        return Manager.GetScoreUp().ToString();
                    case PARAM_RESULT_LEVEL_EXP_UP:
                        return Manager.GetLevelExpUp().ToString();
                    case PARAM_RESULT_PLAYER_RANK_UP_COUNT:
                        return Manager.GetPlayerRankUpCount().ToString();
                    case PARAM_RESULT_PLAYER_RANK_UP:
                        if (!Int32.TryParse(Arg2, out ParameterInt))
                        {
                            return Error_IntParamterFailed();
                        }
                        // The index from Arg2 goes to the manager getter with no range check in
                        // this method.
                        return Manager.GetPlayerRankUp(ParameterInt).ToString();
                    case PARAM_RESULT_MONEY1_UP:
                        return Manager.GetMoney1Up().ToString();
                    case PARAM_RESULT_CARD_LEVEL_EXP_UP:
                        return Manager.GetCardLevelExpUp().ToString();
                    case PARAM_RESULT_CARD_RANK_UP_COUNT:
                        return Manager.GetCardRankUpCount().ToString();
                    case PARAM_RESULT_CARD_RANK_UP:
                        if (!Int32.TryParse(Arg2, out ParameterInt))
                        {
                            return Error_IntParamterFailed();
                        }
                        return Manager.GetCardRankUp(ParameterInt).ToString();
                    case PARAM_RESULT_INTIMACY_UP:
                        return Manager.GetIntimacyUp().ToString();
                    case PARAM_RESULT_OFFRECO_UP_COUNT:
                        return Manager.GetOffrecoUpCount().ToString();
                    case PARAM_RESULT_OFFRECO_UP:
                        if (!Int32.TryParse(Arg2, out ParameterInt))
                        {
                            return Error_IntParamterFailed();
                        }
                        return Manager.GetOffrecoUp(ParameterInt).ToString();
                    case PARAM_RESULT_PARAM1_PLUS_UP:
                        return Manager.GetParam1PlusUp().ToString();
                    case PARAM_RESULT_PARAM2_PLUS_UP:
                        return Manager.GetParam2PlusUp().ToString();
                    case PARAM_RESULT_PARAM3_PLUS_UP:
                        return Manager.GetParam3PlusUp().ToString();
                    case PARAM_RESULT_FEVER_VALUE_UP:
                        return Manager.GetFeverValueUp().ToString();
                    case PARAM_RESULT_FEVER_OCCURRED:
                        return Manager.GetFeverOccurred().ToString();
                    case PARAM_RESULT_ACT_DROP_COUNT:
                        return Manager.GetActDropCount().ToString();
                    case PARAM_RESULT_ACT_DROP:
                        if (!Int32.TryParse(Arg2, out ParameterInt))
                        {
                            return Error_IntParamterFailed();
                        }
                        return Manager.GetActDrop(ParameterInt).ToString();
                    // ActDropRowID turns the drop at index Arg2 into a drop table row ID. The
                    // manager's drop entry must parse as an integer, which is then used as the
                    // sequence number within the current stage's ActDropID group.
                    case PARAM_RESULT_ACT_DROP_ROWID:
                        if (!Int32.TryParse(Arg2, out ParameterInt))
                        {
                            return Error_IntParamterFailed();
                        }
                        int Param = -1;
                        int DropID = -1;
                        int StageID = -1;
                        // GetActDrop yields a string here, since it is parsed. Param stays the
                        // parsed drop number for the drop table lookup below.
                        if (!Int32.TryParse(Manager.GetActDrop(ParameterInt), out Param))
                        {
                            // A drop entry that is not an integer is reported with the raw entry
                            // string.
                            return Error_DataParseFailedByArg(Manager.GetActDrop(ParameterInt));
                        }
                        // The drop group comes from the stage at the player's current G1 stage ID,
                        // not from anything stored with the drop entry.
                        StageID = SingletonMonoBehaviour<TotalDataManager>.Instance.playerdatamanager.GetG1StageID();
                        MST_G1_Stage_TableLineData DefaultStageData = null;
                        DefaultStageData = TotalDataManager.Instance.Table_G1Stages.GetG1StageDataByID(StageID);
                        if (DefaultStageData == null)
                        {
                            return Error_DataParseFailedByIntParamter(StageID);
                        }
                        DropID = DefaultStageData.GetActDropID();
                        MST_Drop_TableLineData DefaultDropData = null;
                        // The drop row is found by group (the stage's ActDropID) and number (the
                        // parsed drop entry).
                        DefaultDropData = TotalDataManager.Instance.Table_Drops.GetDropDataByDropGroupIDAndNo(DropID, Param);
                        if (DefaultDropData == null)
                        {
                            // Both values reach the error helper, and the string for the drop
                            // group ID is returned.
                            Error_DataParseFailedByIntParamter(Param);
                            return Error_DataParseFailedByIntParamter(DropID);
                        }
                        // The row ID of the matching drop row is what returns, not the drop entry
                        // itself.
                        return DefaultDropData.GetDropRowID().ToString();

                    case PARAM_RESULT_HAPPY_VALUE_UP:
                        return Manager.GetHappyValueUp().ToString();
                    case PARAM_RESULT_HAPPY_OCCURRED:
                        return Manager.GetHappyOccurred().ToString();
                    case PARAM_RESULT_LUCKY_OCCURRED:
                        return Manager.GetLuckyOccurred().ToString();
                    default:
                        return null;
                    }
                }
                return null;

            case TYPECODE_ETUDE_LUCKY_TABLEDATA:
                MST_G1_Lucky_TableLineData Lucky = null;
                if (!Int32.TryParse(Arg1, out ParameterInt))
                {
                    return Error_IntParamterFailed();
                }
                if (!Int32.TryParse(Arg2, out ParameterTemp))
                {
                    return Error_IntParamterFailed();
                }
                // Arg1 is the lucky group ID, Arg2 the sequence number within it, and Arg3 names
                // the field.
                Lucky = TotalDataManager.Instance.Table_G1Luckys.GetG1LuckyDataByGroupIDAndNo(ParameterInt, ParameterTemp);
                if (Lucky == null)
                {
                    // A missing row is reported with the group ID only.
                    return Error_CSVTable_Error_WithIntegerParam(ParameterInt);
                }

                switch (Arg3)
                {
                case PARAM_LUCKY_ID:
                    return Lucky.GetLuckyID().ToString();
                case PARAM_LUCKY_GROUPID:
                    return Lucky.GetLuckyGroupID().ToString();
                case PARAM_LUCKY_SEQUENCE_NO:
                    return Lucky.GetSequenceNo().ToString();
                case PARAM_LUCKY_STATUS:
                    return Lucky.GetStatus().ToString();
                case PARAM_LUCKY_OCCUR_RATE:
                    return Lucky.GetOccurRate().ToString();
                case PARAM_LUCKY_SUCCESS_RATE:
                    return Lucky.GetSuccessRate().ToString();
                case PARAM_LUCKY_COST_TYPE_CODE:
                    return Lucky.GetCostTypeCode().ToString();
                case PARAM_LUCKY_COST_COUNT:
                    return Lucky.GetCostCount().ToString();
                case PARAM_LUCKY_SP_COST_COUNT:
                    return Lucky.GetSPCostCount().ToString();
                case PARAM_LUCKY_RETURN_TYPE_CODE:
                    return Lucky.GetReturnTypeCode().ToString();
                case PARAM_LUCKY_RETURN_ID:
                    return Lucky.GetReturnID().ToString();
                case PARAM_LUCKY_RETURN_COUNT:
                    return Lucky.GetReturnCount().ToString();
                case PARAM_LUCKY_FAILURE_RETURN_ID:
                    return Lucky.GetFailureReturnID().ToString();
                default:
                    return null;
                }

            case TYPECODE_ETUDE_LUCKY_TABLEDATA_BY_LUCKYID:
                MST_G1_Lucky_TableLineData Lucky2 = null;
                if (!Int32.TryParse(Arg1, out ParameterInt))
                {
                    return Error_IntParamterFailed();
                }
                // Looks up the row by the lucky ID in Arg1. Arg2 is ignored, and the field is
                // still read from Arg3, as in the group-based branch.
                Lucky2 = TotalDataManager.Instance.Table_G1Luckys.GetG1LuckyDataByID(ParameterInt);
                if (Lucky2 == null)
                {
                    return Error_CSVTable_Error_WithIntegerParam(ParameterInt);
                }

                switch (Arg3)
                {
                case PARAM_LUCKY_ID:
                    return Lucky2.GetLuckyID().ToString();
                case PARAM_LUCKY_GROUPID:
                    return Lucky2.GetLuckyGroupID().ToString();
                case PARAM_LUCKY_SEQUENCE_NO:
                    return Lucky2.GetSequenceNo().ToString();
                case PARAM_LUCKY_STATUS:
                    return Lucky2.GetStatus().ToString();
                case PARAM_LUCKY_OCCUR_RATE:
                    return Lucky2.GetOccurRate().ToString();
                case PARAM_LUCKY_SUCCESS_RATE:
                    return Lucky2.GetSuccessRate().ToString();
                case PARAM_LUCKY_COST_TYPE_CODE:
                    return Lucky2.GetCostTypeCode().ToString();
                case PARAM_LUCKY_COST_COUNT:
                    return Lucky2.GetCostCount().ToString();
                case PARAM_LUCKY_SP_COST_COUNT:
                    return Lucky2.GetSPCostCount().ToString();
                case PARAM_LUCKY_RETURN_TYPE_CODE:
                    return Lucky2.GetReturnTypeCode().ToString();
                case PARAM_LUCKY_RETURN_ID:
                    return Lucky2.GetReturnID().ToString();
                case PARAM_LUCKY_RETURN_COUNT:
                    return Lucky2.GetReturnCount().ToString();
                case PARAM_LUCKY_FAILURE_RETURN_ID:
                    return Lucky2.GetFailureReturnID().ToString();
                default:
                    return null;
                }

            case TYPECODE_ETUDE_LUCKY_INFO:
                // Lucky keys read the manager's outcome of the latest lucky challenge. The
                // rank-up, intimacy and offreco keys repeat the EtudeActInfo handling against the
                // same getters.
                if (Arg1 != null)
                {
                    switch (Arg1)
                    {
                    case PARAM_RESULT_CHALLENGE_LUCKY_ID:
                        return Manager.GetChallengeLuckyID().ToString();
                    case PARAM_RESULT_LUCKY_OCCURRED_NO_COST:
                        return Manager.GetLuckyOccurredNoCost().ToString();
                    case PARAM_RESULT_LUCKY_OCCURRED_FAILURE:
                        return Manager.GetLuckyOccurredFailure().ToString();
                    case PARAM_RESULT_LUCKY_FEVER_OCCURRED:
                        return Manager.GetLuckyFeverOccurred().ToString();
                    case PARAM_RESULT_LUCKY_HAPPY_OCCURRED:
                        return Manager.GetLuckyHappyOccurred().ToString();
                    case PARAM_RESULT_LUCKY_TRIP_OCCURRED:
                        return Manager.GetLuckyTripOccurred().ToString();
                    case PARAM_RESULT_PLAYER_RANK_UP_COUNT:
                        return Manager.GetPlayerRankUpCount().ToString();
                    case PARAM_RESULT_PLAYER_RANK_UP:
                        if (!Int32.TryParse(Arg2, out ParameterInt))
                        {
                            return Error_IntParamterFailed();
                        }
                        return Manager.GetPlayerRankUp(ParameterInt).ToString();
                    case PARAM_RESULT_CARD_RANK_UP_COUNT:
                        return Manager.GetCardRankUpCount().ToString();
                    case PARAM_RESULT_CARD_RANK_UP:
                        if (!Int32.TryParse(Arg2, out ParameterInt))
                        {
                            return Error_IntParamterFailed();
                        }
                        return Manager.GetCardRankUp(ParameterInt).ToString();
                    case PARAM_RESULT_INTIMACY_UP:
                        return Manager.GetIntimacyUp().ToString();
                    case PARAM_RESULT_OFFRECO_UP_COUNT:
                        return Manager.GetOffrecoUpCount().ToString();
                    case PARAM_RESULT_OFFRECO_UP:
                        if (!Int32.TryParse(Arg2, out ParameterInt))
                        {
                            return Error_IntParamterFailed();
                        }
                        return Manager.GetOffrecoUp(ParameterInt).ToString();
                    default:
                        return null;
                    }
                }
                return null;

            case TYPECODE_ETUDE_RESULT_INFO:
                // Result keys read the manager's stored stage result.
                if (Arg1 != null)
                {
                    switch (Arg1)
                    {
                    case PARAM_RESULT_MVP_ID:
                        // MVPID and the score fields are single manager values. PlayerRankUp,
                        // ActDrop, StageDrop and the added mission and achievement entries take an
                        // index from Arg2, passed on with no range check.
                        return Manager.GetMVPID().ToString();
                    case PARAM_RESULT_LEVELEXP_UP:
                        return Manager.GetLevelExpUp().ToString();
                    case PARAM_RESULT_PLAYERRANKUP_COUNT:
                        return Manager.GetPlayerRankUpCount().ToString();
                    case PARAM_RESULT_PLAYERRANKUP:
                        if (!Int32.TryParse(Arg2, out ParameterInt))
                        {
                            return Error_IntParamterFailed();
                        }
                        return Manager.GetPlayerRankUp(ParameterInt).ToString();
                    case PARAM_RESULT_MONEY1_UP_RSLT:
                        return Manager.GetMoney1Up().ToString();
                    case PARAM_RESULT_ACTDROP_COUNT:
                        return Manager.GetActDropCount().ToString();
                    case PARAM_RESULT_ACTDROP:
                        if (!Int32.TryParse(Arg2, out ParameterInt))
                        {
                            return Error_IntParamterFailed();
                        }
                        return Manager.GetActDrop(ParameterInt).ToString();
                    case PARAM_RESULT_STAGEDROP_COUNT:
                        return Manager.GetStageDropCount().ToString();
                    case PARAM_RESULT_STAGEDROP:
                        if (!Int32.TryParse(Arg2, out ParameterInt))
                        {
                            return Error_IntParamterFailed();
                        }
                        // StageDrop entries are returned as the manager gives them, without the
                        // drop-row lookup that ActDropRowID performs for act drops.
                        return Manager.GetStageDrop(ParameterInt).ToString();
                    case PARAM_RESULT_ADDED_MISSIONCOUNT:
                        return Manager.GetResultAddedAchievedMissionNoCount().ToString();
                    case PARAM_RESULT_ADDED_MISSION:
                        if (!Int32.TryParse(Arg2, out ParameterInt))
                        {
                            return Error_IntParamterFailed();
                        }
                        return Manager.GetResultAddedAchievedMissionNo(ParameterInt).ToString();
                    case PARAM_RESULT_SCORE:
                        return Manager.GetResultScore().ToString();
                    case PARAM_RESULT_HIGH_SCORE:
                        return Manager.GetResultHighScoreFlag().ToString();
                    case PARAM_RESULT_PROFICIENCY:
                        return Manager.GetProficiency().ToString();
                    case PARAM_RESULT_ADDED_ACHIEVEMENT_COUNT:
                        return Manager.GetResultAddedAchievementNoCount().ToString();
                    case PARAM_RESULT_ADDED_ACHIEVEMENT:
                        if (!Int32.TryParse(Arg2, out ParameterInt))
                        {
                            return Error_IntParamterFailed();
                        }
                        return Manager.GetResultAddedAchievementNo(ParameterInt).ToString();
                    default:
                        return null;
                    }
                }
                return null;
            }
            // Reached only when TypeCode matches no case, so an unknown type code gives null.
            return null;
        }

        #endregion

    }
}
