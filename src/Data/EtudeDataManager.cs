/*
 * Holds the client-side state of the lesson (etude) flow in one component: the episodes and stages
 * known by ID, the stage, party and program being played, and three groups of results for a single
 * act, a lucky challenge and the final result. Five coroutines each build a request object from
 * the Network namespace, give it this manager, add their parameters and wait for it to finish.
 * Each result group has its own Refresh method that zeroes it. The three rank-up lists belong to
 * both the act and lucky groups, so either refresh empties them. Episode type filtering and score
 * grading read rows from TotalDataManager's Episode and G1 stage tables, and EtudeEpisode groups
 * its stages and averages their proficiency.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Data
{
	//レッスンデータ保持クラス
	public class EtudeDataManager : fentaNor.SingletonMonoBehaviour<Data.EtudeDataManager>
	{

		// 最後にクリアしたエピソードID
		public int LastEpisodeID;

		// リーグID
		public int LeagueID;

		/// <summary>
		/// No constructor line or Refresh method touches this or LastClassRewardID, so both keep
		/// the int default 0 until their setters write them.
		/// </summary>
		public int LastLeagueID;

		public int LastClassRewardID;

		public int LeaguePoint;

		/// <summary>
		/// Stored as an int flag like the other flags here; the class only stores and returns it
		/// and never tests it.
		/// </summary>
		public int PureOccuredFlag;

		// タイプ
		public int TypeCode;

		/// <summary>
		/// Kept as the raw string it is set with; the constructor starts it empty and nothing in
		/// this class parses it.
		/// </summary>
		public string EndTime;

		// レベル
		public int Level;

		public int Deposit;

		// 合格ライン
		public int SuccessHurdle;

		// パラメータ
		public int TotalParam1;

		// パラメータ
		public int TotalParam2;

		// パラメータ
		public int TotalParam3;

		/// <summary>
		/// Created empty by the constructor and reached only through the public field, since the
		/// class has no accessor for it.
		/// </summary>
		public List<int> PossibleCastIDs;

		// イベントの順位
		public int EventRanking;

		public int RankingEndFlag;

		/// <summary>
		/// Unlike EndTime, neither this nor ClosedTime is set in the constructor, so both are null,
		/// not empty, until their setters are called.
		/// </summary>
		public string RankingEndTime;

		// クローズ時刻
		public string ClosedTime;

		// key:エピソードID
		public Dictionary<int, EtudeEpisode> TotalEpisodes;

		// key:ステージID
		public Dictionary<int, EtudeStage> TotalEtudeStages;

		/// <summary>
		/// None of the Refresh methods resets this; it changes only through SetPauseFlag or a
		/// direct write.
		/// </summary>
		public int PauseFlag;

		/// <summary>
		/// Belongs to the per-act state: RefreshActResult sets it back to 0 along with the act
		/// results.
		/// </summary>
		public int FlagEtudeStopOrShutDown;

		// ステージID
		public int CurrentStageID;

		// パーティナンバー
		public int PlayPartyNo;

		public int DisplayCardID;

		// 編成プログラムID
		public int ProgramID;

		// 編成プログラムタイトル
		public string ProgramName;

		// 編成プログラムのレア度フラグ
		public int ProgramRareFlag;

		/// <summary>
		/// GetCasts hands out this list itself, so changes a caller makes to it are seen by GetCast
		/// and GetCastCount.
		/// </summary>
		public List<EtudeProgramCast> ProgramCasts;

		// ステージプログレス
		public int StageProgress;

		/////////ここから下は1ACTの結果です

		// ステージ内のアクト回数
		public int ActCount;

		// ステージの残りアクト回数
		public int RemainingActCount;

		/// <summary>
		/// The running score; no Refresh method clears it, unlike ResultScore, which
		/// RefreshResultAPIResult resets and GetResultScoreEvaluation grades.
		/// </summary>
		public int Score;

		// ステージ開始直後のレベルの時のスコアが入る
		public int CurrentLevelStartScore;

		// ステージ開始直後のレベルの次のレベルが上がるスコアが入る
		public int NextLevelStartScore;

		/// <summary>
		/// This and the act fields below it, through LuckyOccurred, are the set that
		/// RefreshActResult zeroes or empties.
		/// </summary>
		public int StaminaDown;

		// スタミナ不足フラグ
		public int FlagNoStamina;

		public int ScoreUp;

		public int LevelExpUp;

		/// <summary>
		/// Shared by the act and lucky groups: RefreshActResult and RefreshLuckyResult both clear
		/// it, as they do CardRankUpList and OffrecoUpList, so the later refresh discards the
		/// earlier rank-ups.
		/// </summary>
		public List<int> PlayerRankUpList;

		public int Money1Up;

		public int CardLevelExpUp;

		public List<int> CardRankUpList;

		public int IntimacyUp;

		public List<int> OffrecoUpList;

		public int Param1PlusUp;

		public int Param2PlusUp;

		public int Param3PlusUp;

		public int FeverValueUp;

		public int FeverOccurred;

		/// <summary>
		/// Drops from one act; the stage-level drops live apart in StageDropList, which only
		/// RefreshResultAPIResult empties.
		/// </summary>
		public List<int> ActDropList;

		public int HappyValueUp;

		public int HappyOccurred;

		public int LuckyOccurred;

		//////ここから下はLuckyで使われます

		public int ChallengeLuckyID;

		/// <summary>
		/// This and the lucky flags below are zeroed only by RefreshLuckyResult, never by
		/// RefreshActResult.
		/// </summary>
		public int LuckyOccurredNoCost;

		public int LuckyOccurredFailure;

		public int LuckyFeverOccurred;

		public int LuckyHappyOccurred;

		public int LuckyTripOccurred;

		/////////ここから下はResultで使われる

		public int MVPID;

		// 既に達成したミッションリストに追加されるミッションNoリスト
		public List<int> ResultAddedAchievedMissionNo;

		// 既に達成した任務リストに追加される任務Noリスト
		public List<int> ResultAddedAchievementNo;

		/// <summary>
		/// The score graded by GetResultScoreEvaluation; starts at 0 and is reset by
		/// RefreshResultAPIResult.
		/// </summary>
		public int ResultScore;

		public List<int> StageDropList;

		// ハイスコアフラグ
		public int ResultHighScoreFlag;

		// 前回のマスタリー
		public int LastProficiency;

		// 今回のレッスンの値
		public int Proficiency;

		/// <summary>
		/// No Refresh method resets this or the four EStage/EDrop bonus fields, so each keeps its
		/// last value until its setter runs again.
		/// </summary>
		public int SpUpRateSum;

		public int EStageBonus;

		public int EStageBonusPlus;

		public int EDropBonus;

		public int EDropBonusPlus;

		public List<int> EventUpList;

		/// <summary>
		/// RefreshResultAPIResult empties EventUpList but leaves this ranking as it was.
		/// </summary>
		public int ResultEventRanking;

		//デフォルトコンストラクタ
		public EtudeDataManager()
		{
			// Every list and dictionary is created here, so the accessors and Refresh methods can
			// call Count, Clear and TryGetValue on them without null checks; EndTime and
			// ProgramName start as empty strings.
			LastEpisodeID = 0;

			LeagueID = 0;

			LeaguePoint = 0;

			PureOccuredFlag = 0;

			TypeCode = 0;

			EndTime = string.Empty;

			Level = 0;

			Deposit = 0;

			SuccessHurdle = 0;

			TotalParam1 = 0;

			TotalParam2 = 0;

			TotalParam3 = 0;

			PossibleCastIDs = new List<int>();

			TotalEpisodes = new Dictionary<int, EtudeEpisode>();

			TotalEtudeStages = new Dictionary<int, EtudeStage>();

			PauseFlag = 0;

			FlagEtudeStopOrShutDown = 0;

			CurrentStageID = 0;

			PlayPartyNo = 0;

			DisplayCardID = 0;

			ProgramID = 0;

			ProgramName = string.Empty;

			ProgramRareFlag = 0;

			ProgramCasts = new List<EtudeProgramCast>();

			StageProgress = 0;

			ActCount = 0;

			RemainingActCount = 0;

			Score = 0;

			CurrentLevelStartScore = 0;

			NextLevelStartScore = 0;

			StaminaDown = 0;

			FlagNoStamina = 0;

			ScoreUp = 0;

			LevelExpUp = 0;

			PlayerRankUpList = new List<int>();

			Money1Up = 0;

			CardLevelExpUp = 0;

			CardRankUpList = new List<int>();

			IntimacyUp = 0;

			OffrecoUpList = new List<int>();

			Param1PlusUp = 0;

			Param2PlusUp = 0;

			Param3PlusUp = 0;

			FeverValueUp = 0;

			FeverOccurred = 0;

			ActDropList = new List<int>();

			HappyValueUp = 0;

			HappyOccurred = 0;

			LuckyOccurred = 0;

			ChallengeLuckyID = 0;

			LuckyOccurredNoCost = 0;

			LuckyOccurredFailure = 0;

			LuckyFeverOccurred = 0;

			LuckyHappyOccurred = 0;

			LuckyTripOccurred = 0;

			MVPID = 0;

			StageDropList = new List<int>();

			ResultScore = 0;

			ResultHighScoreFlag = 0;

			Proficiency = 0;

			LastProficiency = 0;

			SpUpRateSum = 0;

			EStageBonus = 0;

			EStageBonusPlus = 0;

			EDropBonus = 0;

			EDropBonusPlus = 0;

			EventUpList = new List<int>();

			ResultEventRanking = 0;

			ResultAddedAchievedMissionNo = new List<int>();

			ResultAddedAchievementNo = new List<int>();
		}

		public EtudeDataManager GetSelf()
		{
			// Returns the same instance, not a copy, so writes through the result change this
			// manager.
			return this;
		}

		public void ClearTotalEpisodes()
		{
			TotalEpisodes.Clear();
		}

		public void ClearTotalEtudeStages()
		{
			TotalEtudeStages.Clear();
		}

		public void ClearTotalEpisodesAndStages()
		{
			// Clears both lookup tables; each EtudeEpisode keeps its own Stages list, so stages
			// already held by episodes are not removed by this.
			TotalEpisodes.Clear();
			TotalEtudeStages.Clear();
		}

		//ACT毎のAPI結果のデータを初期化
		public void RefreshActResult()
		{
			// Zeroes the per-act results so values from the previous act are not shown if the next
			// response leaves a field unset; Score, ActCount and RemainingActCount are kept.
			FlagEtudeStopOrShutDown = 0;
			StaminaDown = 0;
			FlagNoStamina = 0;
			ScoreUp = 0;
			LevelExpUp = 0;
			PlayerRankUpList.Clear();
			Money1Up = 0;
			CardLevelExpUp = 0;
			CardRankUpList.Clear();
			IntimacyUp = 0;
			OffrecoUpList.Clear();
			Param1PlusUp = 0;
			Param2PlusUp = 0;
			Param3PlusUp = 0;
			FeverValueUp = 0;
			FeverOccurred = 0;
			ActDropList.Clear();
			HappyValueUp = 0;
			HappyOccurred = 0;
			LuckyOccurred = 0;
		}

		public void RefreshLuckyResult()
		{
			// Empties the three rank-up lists it shares with RefreshActResult, then zeroes the
			// lucky-only fields; the act counters such as FeverOccurred are left alone.
			PlayerRankUpList.Clear();
			CardRankUpList.Clear();
			OffrecoUpList.Clear();
			ChallengeLuckyID = 0;
			LuckyOccurredNoCost = 0;
			LuckyOccurredFailure = 0;
			LuckyFeverOccurred = 0;
			LuckyHappyOccurred = 0;
			LuckyTripOccurred = 0;
		}

		public void RefreshResultAPIResult()
		{
			// Resets the final-result group; SpUpRateSum, the bonus fields and ResultEventRanking
			// are outside it and survive.
			MVPID = 0;
			StageDropList.Clear();
			EventUpList.Clear();
			ResultScore = 0;
			ResultHighScoreFlag = 0;
			LastProficiency = 0;
			Proficiency = 0;
			ResultAddedAchievedMissionNo.Clear();
			ResultAddedAchievementNo.Clear();
		}

		public IEnumerator CallEtudeListAPI(TextController tc = null)
		{
			// The caller is given this manager; its outgoing data is reset before the request is
			// sent, and the list request adds no parameters.
			Network.EtudeListAPI Caller = new Network.EtudeListAPI(this);
			Caller.RenewDataSentToAPIServer();
			// Waiting on the started coroutine means the debug text below is read only after
			// CallAPIProcess has finished.
			yield return StartCoroutine(Caller.CallAPIProcess(0));
			if (null != tc)
			{
				tc.SetText(Caller.DebugMessage);
			}
		}

		public IEnumerator CallEtudeStartAPI(int StageID, int PartyNo = 0, TextController tc = null)
		{
			Network.EtudeStartAPI Caller = new Network.EtudeStartAPI(this);
			Caller.RenewDataSentToAPIServer();
			Caller.AddDataSentToAPIServerInt("stageId", StageID);
			// A PartyNo of 0 is sent as an empty "partyNo" string rather than the integer 0; for
			// example, PartyNo 3 sends 3, while the default sends "".
			if (PartyNo == 0)
			{
				Caller.AddDataSentToAPIServer("partyNo", string.Empty);
			}
			else
			{
				Caller.AddDataSentToAPIServerInt("partyNo", PartyNo);
			}
			yield return StartCoroutine(Caller.CallAPIProcess(0));
			if (null != tc)
			{
				tc.SetText(Caller.DebugMessage);
			}
		}

		public IEnumerator CallEtudeActAPI(int CastNo, TextController tc = null)
		{
			Network.EtudeActAPI Caller = new Network.EtudeActAPI(this);
			Caller.RenewDataSentToAPIServer();
			// The act request carries only the cast number; stage and party come from whatever the
			// request object reads from this manager.
			Caller.AddDataSentToAPIServerInt("castNo", CastNo);
			yield return StartCoroutine(Caller.CallAPIProcess(0));
			if (null != tc)
			{
				tc.SetText(Caller.DebugMessage);
			}
		}

		public IEnumerator CallEtudeLuckyAPI(int TypeCode, TextController tc = null)
		{
			Network.EtudeLuckyAPI Caller = new Network.EtudeLuckyAPI(this);
			Caller.RenewDataSentToAPIServer();
			// The TypeCode parameter hides the field of the same name, so the value sent is the
			// argument, not the stored TypeCode.
			Caller.AddDataSentToAPIServerInt("typeCode", TypeCode);
			yield return StartCoroutine(Caller.CallAPIProcess(0));
			if (null != tc)
			{
				tc.SetText(Caller.DebugMessage);
			}
		}

		public IEnumerator CallEtudeResultAPI(int TypeCode, TextController tc = null)
		{
			Network.EtudeResultAPI Caller = new Network.EtudeResultAPI(this);
			Caller.RenewDataSentToAPIServer();
			// As in CallEtudeLuckyAPI, the sent typeCode is the argument; the stored TypeCode
			// field is neither read nor written here.
			Caller.AddDataSentToAPIServerInt("typeCode", TypeCode);
			yield return StartCoroutine(Caller.CallAPIProcess(0));
			if (null != tc)
			{
				tc.SetText(Caller.DebugMessage);
			}
		}

		/////////////////////
		// Setter / Getter //
		/////////////////////

		public void SetPauseFlag(int inPauseFlag)
		{
			PauseFlag = inPauseFlag;
		}

		public int GetPauseFlag()
		{
			return PauseFlag;
		}

		public void SetFlagEtudeStopOrShutDown(int inFlagEtudeStopOrShutDown)
		{
			FlagEtudeStopOrShutDown = inFlagEtudeStopOrShutDown;
		}

		public int GetFlagEtudeStopOrShutDown()
		{
			return FlagEtudeStopOrShutDown;
		}

		public void SetLastEpisodeID(int inLastEpisodeID)
		{
			LastEpisodeID = inLastEpisodeID;
		}

		public int GetLastEpisodeID()
		{
			return LastEpisodeID;
		}

		public void SetPureOccuredFlag(int inPureOccuredFlag)
		{
			PureOccuredFlag = inPureOccuredFlag;
		}

		public int GetPureOccuredFlag()
		{
			return PureOccuredFlag;
		}

		public void SetTypeCode(int inTypeCode)
		{
			TypeCode = inTypeCode;
		}

		public int GetTypeCode()
		{
			return TypeCode;
		}

		public void SetEndTime(string inEndTime)
		{
			EndTime = inEndTime;
		}

		public string GetEndTime()
		{
			return EndTime;
		}

		public void SetLevel(int inLevel)
		{
			Level = inLevel;
		}

		public int GetLevel()
		{
			return Level;
		}

		public void SetDeposit(int inDeposit)
		{
			Deposit = inDeposit;
		}

		public int GetDeposit()
		{
			return Deposit;
		}

		public void SetSuccessHurdle(int inSuccessHurdle)
		{
			SuccessHurdle = inSuccessHurdle;
		}

		public int GetSuccessHurdle()
		{
			return SuccessHurdle;
		}

		public void SetTotalParam1(int inTotalParam1)
		{
			TotalParam1 = inTotalParam1;
		}

		public int GetTotalParam1()
		{
			return TotalParam1;
		}

		public void SetTotalParam2(int inTotalParam2)
		{
			TotalParam2 = inTotalParam2;
		}

		public int GetTotalParam2()
		{
			return TotalParam2;
		}

		public void SetTotalParam3(int inTotalParam3)
		{
			TotalParam3 = inTotalParam3;
		}

		public int GetTotalParam3()
		{
			return TotalParam3;
		}

		public void SetLeagueID(int inLeagueID)
		{
			LeagueID = inLeagueID;
		}

		public int GetLeagueID()
		{
			return LeagueID;
		}

		public void SetEventRanking(int inEventRanking)
		{
			EventRanking = inEventRanking;
		}

		public int GetEventRanking()
		{
			return EventRanking;
		}

		public void SetRankingEndFlag(int inRankingEndFlag)
		{
			RankingEndFlag = inRankingEndFlag;
		}

		public int GetRankingEndFlag()
		{
			return RankingEndFlag;
		}

		public void SetRankingEndTime(string inRankingEndTime)
		{
			RankingEndTime = inRankingEndTime;
		}

		public string GetRankingEndTime()
		{
			return RankingEndTime;
		}

		public void SetClosedTime(string inClosedTime)
		{
			ClosedTime = inClosedTime;
		}

		public string GetClosedTime()
		{
			return ClosedTime;
		}

		public void SetLastLeagueID(int inLastLeagueID)
		{
			LastLeagueID = inLastLeagueID;
		}

		public int GetLastLeagueID()
		{
			return LastLeagueID;
		}

		public void SetLastClassRewardID(int inLastClassRewardID)
		{
			LastClassRewardID = inLastClassRewardID;
		}

		public int GetLastClassRewardID()
		{
			return LastClassRewardID;
		}

		public void SetLeaguePoint(int inLeaguePoint)
		{
			LeaguePoint = inLeaguePoint;
		}

		public int GetLeaguePoint()
		{
			return LeaguePoint;
		}

		// EtudeEpisode関連

		public List<EtudeEpisode> GetTotalEpisodes()
		{
			// Builds a new list, so adding or removing entries does not change TotalEpisodes,
			// though the episode objects themselves are shared.
			List<EtudeEpisode> ReturnEpisodes = new List<EtudeEpisode>();
			ReturnEpisodes.Clear();
			foreach (EtudeEpisode Ep in TotalEpisodes.Values)
			{
				ReturnEpisodes.Add(Ep);
			}
			return ReturnEpisodes;
		}

		/// <summary>
		/// Filters by the TypeCode of each episode's Episode table row; episodes whose ID has no
		/// row in that table are left out rather than failing.
		/// </summary>
		public List<EtudeEpisode> GetTotalEpisodesByType(int x)
		{
			List<EtudeEpisode> ReturnEpisodes = new List<EtudeEpisode>();
			MST_Episode_TableLineData TableDataEp = null;
			ReturnEpisodes.Clear();
			foreach (EtudeEpisode Ep in TotalEpisodes.Values)
			{
				TableDataEp = Ep.GetEpisodeTableData();
				if (null != TableDataEp)
				{
					if (TableDataEp.GetTypeCode() == x)
					{
						ReturnEpisodes.Add(Ep);
					}
				}
			}
			return ReturnEpisodes;
		}

		public EtudeEpisode GetEpisodeByEpisodeID(int ID)
		{
			EtudeEpisode ReturnEp;
			// An ID that is not in the dictionary gives null, so callers must check before use.
			if (true == TotalEpisodes.TryGetValue(ID, out ReturnEp))
			{
				return ReturnEp;
			}
			return null;
		}

		public int GetEpisodeCount()
		{
			return TotalEpisodes.Count;
		}

		public int GetEpisodeCountWithType(int Type)
		{
			int Count = 0;
			MST_Episode_TableLineData TableDataEp;
			foreach (EtudeEpisode Ep in TotalEpisodes.Values)
			{
				// Does the same table lookup as EtudeEpisode.GetEpisodeTableData; episodes with no
				// table row are not counted.
				TableDataEp = fentaNor.SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Episodes.GetEpisodeDataByEpisodeID(Ep.GetEpisodeID());
				if (null != TableDataEp)
				{
					if (Type == TableDataEp.GetTypeCode())
					{
						Count++;
					}
				}
			}
			return Count;
		}

		public EtudeEpisode GetEpisodeWithTypeAndPos(int Type, int Pos)
		{
			MST_Episode_TableLineData TableDataEp;
			List<EtudeEpisode> Ep_List = new List<EtudeEpisode>();
			Ep_List.Clear();
			foreach (EtudeEpisode Ep in TotalEpisodes.Values)
			{
				TableDataEp = fentaNor.SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Episodes.GetEpisodeDataByEpisodeID(Ep.GetEpisodeID());
				if (null != TableDataEp)
				{
					if (Type == TableDataEp.GetTypeCode())
					{
						Ep_List.Add(Ep);
					}
				}
			}
			// Pos indexes the filtered list in dictionary enumeration order; if episodes of types
			// 1, 2, 1 are enumerated, Type 1 with Pos 1 gives the third one and Pos 2 gives null.
			if ((Pos < 0) || (Pos >= Ep_List.Count))
			{
				return null;
			}
			return Ep_List[Pos];
		}

		// EtudeStage関連

		public List<EtudeStage> GetTotalEtudeStages()
		{
			// Like GetTotalEpisodes, returns a fresh list of the stored stage objects.
			List<EtudeStage> StageList = new List<EtudeStage>();
			StageList.Clear();
			foreach (EtudeStage x in TotalEtudeStages.Values)
			{
				StageList.Add(x);
			}
			return StageList;
		}

		public EtudeStage GetStageByStageID(int ID)
		{
			EtudeStage ReturnStage;
			if (true == TotalEtudeStages.TryGetValue(ID, out ReturnStage))
			{
				return ReturnStage;
			}
			return null;
		}

		public int GetStageCount()
		{
			return TotalEtudeStages.Count;
		}

		public void SetCurrentStageID(int inCurrentStageID)
		{
			CurrentStageID = inCurrentStageID;
		}

		public int GetCurrentStageID()
		{
			return CurrentStageID;
		}

		public void SetPlayPartyNo(int inPlayPartyNo)
		{
			PlayPartyNo = inPlayPartyNo;
		}

		public int GetPlayPartyNo()
		{
			return PlayPartyNo;
		}

		public void SetDisplayCardID(int inDisplayCardID)
		{
			DisplayCardID = inDisplayCardID;
		}

		public int GetDisplayCardID()
		{
			return DisplayCardID;
		}

		public void SetProgramID(int inProgramID)
		{
			ProgramID = inProgramID;
		}

		public int GetProgramID()
		{
			return ProgramID;
		}

		public void SetProgramName(string inProgramName)
		{
			ProgramName = inProgramName;
		}

		public string GetProgramName()
		{
			return ProgramName;
		}

		public void SetProgramRareFlag(int inProgramRareFlag)
		{
			ProgramRareFlag = inProgramRareFlag;
		}

		public int GetProgramRareFlag()
		{
			return ProgramRareFlag;
		}

		public List<EtudeProgramCast> GetCasts()
		{
			// Returns the live ProgramCasts list rather than a copy.
			return ProgramCasts;
		}

		public EtudeProgramCast GetCast(int x)
		{
			// An index below 0 or at or past the end gives null instead of an exception.
			if ((x >= ProgramCasts.Count) || (x < 0))
			{
				return null;
			}
			return ProgramCasts[x];
		}

		public int GetCastCount()
		{
			return ProgramCasts.Count;
		}

		public void SetStageProgress(int inStageProgress)
		{
			StageProgress = inStageProgress;
		}

		public int GetStageProgress()
		{
			return StageProgress;
		}

		public void SetActCount(int inActCount)
		{
			ActCount = inActCount;
		}

		public int GetActCount()
		{
			return ActCount;
		}

		public void SetRemainingActCount(int inRemainingActCount)
		{
			RemainingActCount = inRemainingActCount;
		}

		public int GetRemainingActCount()
		{
			return RemainingActCount;
		}

		public void SetScore(int inScore)
		{
			Score = inScore;
		}

		public int GetScore()
		{
			return Score;
		}

		public void SetCurrentLevelStartScore(int inCurrentLevelStartScore)
		{
			CurrentLevelStartScore = inCurrentLevelStartScore;
		}

		public int GetCurrentLevelStartScore()
		{
			return CurrentLevelStartScore;
		}

		public void SetNextLevelStartScore(int inNextLevelStartScore)
		{
			NextLevelStartScore = inNextLevelStartScore;
		}

		public int GetNextLevelStartScore()
		{
			return NextLevelStartScore;
		}

		public void SetStaminaDown(int inStaminaDown)
		{
			StaminaDown = inStaminaDown;
		}

		public int GetStaminaDown()
		{
			return StaminaDown;
		}

		public void SetFlagNoStamina(int inFlagNoStamina)
		{
			FlagNoStamina = inFlagNoStamina;
		}

		public int GetFlagNoStamina()
		{
			return FlagNoStamina;
		}

		public void SetScoreUp(int inScoreUp)
		{
			ScoreUp = inScoreUp;
		}

		public int GetScoreUp()
		{
			return ScoreUp;
		}

		public void SetLevelExpUp(int inLevelExpUp)
		{
			LevelExpUp = inLevelExpUp;
		}

		public int GetLevelExpUp()
		{
			return LevelExpUp;
		}

		public List<int> GetPlayerRankUpList()
		{
			return PlayerRankUpList;
		}

		/// <summary>
		/// Returns the entry as a string, or null when out of range; for a list of 3 and 5, x = 1
		/// gives "5" and x = 2 gives null. The drop, mission and event getters below work the same
		/// way.
		/// </summary>
		public string GetPlayerRankUp(int x)
		{
			if ((x < 0) || (x >= PlayerRankUpList.Count))
			{
				return null;
			}
			return PlayerRankUpList[x].ToString();
		}

		public int GetPlayerRankUpCount()
		{
			return PlayerRankUpList.Count;
		}

		public void SetMoney1Up(int inMoney1Up)
		{
			Money1Up = inMoney1Up;
		}

		public int GetMoney1Up()
		{
			return Money1Up;
		}

		public void SetCardLevelExpUp(int inCardLevelExpUp)
		{
			CardLevelExpUp = inCardLevelExpUp;
		}

		public int GetCardLevelExpUp()
		{
			return CardLevelExpUp;
		}

		public List<int> GetCardRankUpList()
		{
			return CardRankUpList;
		}

		public string GetCardRankUp(int x)
		{
			if ((x < 0) || (x >= CardRankUpList.Count))
			{
				return null;
			}
			return CardRankUpList[x].ToString();
		}

		public int GetCardRankUpCount()
		{
			return CardRankUpList.Count;
		}

		public void SetIntimacyUp(int inIntimacyUp)
		{
			IntimacyUp = inIntimacyUp;
		}

		public int GetIntimacyUp()
		{
			return IntimacyUp;
		}

		public List<int> GetOffrecoUpList()
		{
			return OffrecoUpList;
		}

		public string GetOffrecoUp(int x)
		{
			if ((x < 0) || (x >= OffrecoUpList.Count))
			{
				return null;
			}
			return OffrecoUpList[x].ToString();
		}

		public int GetOffrecoUpCount()
		{
			return OffrecoUpList.Count;
		}

		public void SetParam1PlusUp(int inParam1PlusUp)
		{
			Param1PlusUp = inParam1PlusUp;
		}

		public int GetParam1PlusUp()
		{
			return Param1PlusUp;
		}

		public void SetParam2PlusUp(int inParam2PlusUp)
		{
			Param2PlusUp = inParam2PlusUp;
		}

		public int GetParam2PlusUp()
		{
			return Param2PlusUp;
		}

		public void SetParam3PlusUp(int inParam3PlusUp)
		{
			Param3PlusUp = inParam3PlusUp;
		}

		public int GetParam3PlusUp()
		{
			return Param3PlusUp;
		}

		public void SetFeverValueUp(int inFeverValueUp)
		{
			FeverValueUp = inFeverValueUp;
		}

		public int GetFeverValueUp()
		{
			return FeverValueUp;
		}

		public void SetFeverOccurred(int inFeverOccurred)
		{
			FeverOccurred = inFeverOccurred;
		}

		public int GetFeverOccurred()
		{
			return FeverOccurred;
		}

		public void SetHappyValueUp(int inHappyValueUp)
		{
			HappyValueUp = inHappyValueUp;
		}

		public int GetHappyValueUp()
		{
			return HappyValueUp;
		}

		public void SetHappyOccurred(int inHappyOccurred)
		{
			HappyOccurred = inHappyOccurred;
		}

		public int GetHappyOccurred()
		{
			return HappyOccurred;
		}

		public void SetLuckyOccurred(int inLuckyOccurred)
		{
			LuckyOccurred = inLuckyOccurred;
		}

		public int GetLuckyOccurred()
		{
			return LuckyOccurred;
		}

		public List<int> GetActDropList()
		{
			return ActDropList;
		}

		public string GetActDrop(int x)
		{
			if ((x < 0) || (x >= ActDropList.Count))
			{
				return null;
			}
			return ActDropList[x].ToString();
		}

		public int GetActDropCount()
		{
			return ActDropList.Count;
		}

		public void SetChallengeLuckyID(int inChallengeLuckyID)
		{
			ChallengeLuckyID = inChallengeLuckyID;
		}

		public int GetChallengeLuckyID()
		{
			return ChallengeLuckyID;
		}

		public void SetLuckyOccurredNoCost(int inLuckyOccurredNoCost)
		{
			LuckyOccurredNoCost = inLuckyOccurredNoCost;
		}
		public int GetLuckyOccurredNoCost()
		{
			return LuckyOccurredNoCost;
		}

		public void SetLuckyOccurredFailure(int inLuckyOccurredFailure)
		{
			LuckyOccurredFailure = inLuckyOccurredFailure;
		}
		public int GetLuckyOccurredFailure()
		{
			return LuckyOccurredFailure;
		}

		public void SetLuckyFeverOccurred(int inLuckyFeverOccurred)
		{
			LuckyFeverOccurred = inLuckyFeverOccurred;
		}
		public int GetLuckyFeverOccurred()
		{
			return LuckyFeverOccurred;
		}

		public void SetLuckyHappyOccurred(int inLuckyHappyOccurred)
		{
			LuckyHappyOccurred = inLuckyHappyOccurred;
		}
		public int GetLuckyHappyOccurred()
		{
			return LuckyHappyOccurred;
		}

		public void SetLuckyTripOccurred(int inLuckyTripOccurred)
		{
			LuckyTripOccurred = inLuckyTripOccurred;
		}
		public int GetLuckyTripOccurred()
		{
			return LuckyTripOccurred;
		}

		public void SetMVPID(int inMVPID)
		{
			MVPID = inMVPID;
		}
		public int GetMVPID()
		{
			return MVPID;
		}

		public void SetLastProficiency(int inLastProficiency)
		{
			LastProficiency = inLastProficiency;
		}
		public int GetLastProficiency()
		{
			return LastProficiency;
		}
		public void SetProficiency(int inProficiency)
		{
			Proficiency = inProficiency;
		}
		public int GetProficiency()
		{
			return Proficiency;
		}

		public List<int> GetStageDropList()
		{
			return StageDropList;
		}

		public int GetStageDropCount()
		{
			return StageDropList.Count;
		}

		public string GetStageDrop(int x)
		{
			if ((x < 0) || (x >= StageDropList.Count))
			{
				return null;
			}
			return StageDropList[x].ToString();
		}

		public void SetResultScore(int inResultScore)
		{
			ResultScore = inResultScore;
		}
		public int GetResultScore()
		{
			return ResultScore;
		}

		public string GetResultScoreEvaluation()
		{
			// ランク C からスタート
			string Evaluation = "C";
			MST_G1_Stage_TableLineData TableDataStage = null;
			// Grades against the G1 stage row found by the player's current G1 stage ID from
			// playerdatamanager, not against CurrentStageID.
			TableDataStage = fentaNor.SingletonMonoBehaviour<TotalDataManager>.Instance.Table_G1Stages.GetG1StageDataByID(fentaNor.SingletonMonoBehaviour<TotalDataManager>.Instance.playerdatamanager.GetG1StageID());
			if (null == TableDataStage)
			{
				// When no row matches that ID the grade is "?", so no exception is raised for an
				// unknown stage.
				Evaluation = "?";
			}
			else
			{
				Evaluation = TableDataStage.GetScoreEvaluationByScore(GetResultScore());
			}
			return Evaluation;
		}

		public void SetResultHighScoreFlag(int inResultHighScoreFlag)
		{
			ResultHighScoreFlag = inResultHighScoreFlag;
		}

		public int GetResultHighScoreFlag()
		{
			return ResultHighScoreFlag;
		}

		/// <summary>
		/// The parameterless overload returns the live list; the int overload below returns one
		/// entry as a string, or null when out of range.
		/// </summary>
		public List<int> GetResultAddedAchievedMissionNo()
		{
			return ResultAddedAchievedMissionNo;
		}

		public int GetResultAddedAchievedMissionNoCount()
		{
			return ResultAddedAchievedMissionNo.Count;
		}

		public string GetResultAddedAchievedMissionNo(int x)
		{
			if ((x < 0) || (x >= ResultAddedAchievedMissionNo.Count))
			{
				return null;
			}
			return ResultAddedAchievedMissionNo[x].ToString();
		}

		public List<int> GetResultAddedAchievementNo()
		{
			return ResultAddedAchievementNo;
		}

		public int GetResultAddedAchievementNoCount()
		{
			return ResultAddedAchievementNo.Count;
		}

		public string GetResultAddedAchievementNo(int x)
		{
			if ((x < 0) || (x >= ResultAddedAchievementNo.Count))
			{
				return null;
			}
			return ResultAddedAchievementNo[x].ToString();
		}

		public void SetSpUpRateSum(int inSpUpRateSum)
		{
			SpUpRateSum = inSpUpRateSum;
		}

		public int GetSpUpRateSum()
		{
			return SpUpRateSum;
		}

		public void SetEStageBonus(int inEStageBonus)
		{
			EStageBonus = inEStageBonus;
		}

		public int GetEStageBonus()
		{
			return EStageBonus;
		}

		public void SetEStageBonusPlus(int inEStageBonusPlus)
		{
			EStageBonusPlus = inEStageBonusPlus;
		}

		public int GetEStageBonusPlus()
		{
			return EStageBonusPlus;
		}

		public void SetEDropBonus(int inEDropBonus)
		{
			EDropBonus = inEDropBonus;
		}

		public int GetEDropBonus()
		{
			return EDropBonus;
		}

		public void SetEDropBonusPlus(int inEDropBonusPlus)
		{
			EDropBonusPlus = inEDropBonusPlus;
		}

		public int GetEDropBonusPlus()
		{
			return EDropBonusPlus;
		}

		public List<int> GetEventUpList()
		{
			return EventUpList;
		}

		public string GetEventUp(int x)
		{
			if ((x < 0) || (x >= EventUpList.Count))
			{
				return null;
			}
			return EventUpList[x].ToString();
		}

		public int GetEventUpListCount()
		{
			return EventUpList.Count;
		}

		public void SetResultEventRanking(int inResultEventRanking)
		{
			ResultEventRanking = inResultEventRanking;
		}

		public int GetResultEventRanking()
		{
			return ResultEventRanking;
		}
	}


	//エピソード保持クラス
	public class EtudeEpisode
	{
		// エピソードID EpisodeTable の EpisodeID と同じです
		public int EpisodeID;

		// ステージデータ
		public List<EtudeStage> Stages;

		/// <summary>
		/// Only current after ComputeAverageProficiency runs; GetAverageProficiency recomputes it
		/// each time it is called.
		/// </summary>
		public int AverageProficiency;

		//デフォルトコンストラクタ
		public EtudeEpisode()
		{
			EpisodeID = 0;

			Stages = new List<EtudeStage>();

			AverageProficiency = 0;
		}

		/// <summary>
		/// Looks the row up by this episode's ID on every call and returns whatever the table gives
		/// for it, which GetTotalEpisodesByType treats as missing when null.
		/// </summary>
		public MST_Episode_TableLineData GetEpisodeTableData()
		{
			return fentaNor.SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Episodes.GetEpisodeDataByEpisodeID(GetEpisodeID());
		}

		public List<EtudeStage> GetStages()
		{
			return Stages;
		}

		public EtudeStage GetStages(int x)
		{
			// Out-of-range indexes return null, matching GetCast in the manager.
			if ((x >= Stages.Count) || (x < 0))
			{
				return null;
			}
			return Stages[x];
		}

		public int GetStagesCount()
		{
			return Stages.Count;
		}

		/////////////////////
		// Setter / Getter //
		/////////////////////

		public void SetEpisodeID(int inEpisodeID)
		{
			EpisodeID = inEpisodeID;
		}

		public int GetEpisodeID()
		{
			return EpisodeID;
		}

		public void ComputeAverageProficiency()
		{
			int Sum = 0;
			// An episode with no stages averages to 0, which also avoids dividing by zero.
			if (Stages.Count <= 0)
			{
				AverageProficiency = 0;
			}
			else
			{
				for (int i = 0; i < Stages.Count; i++)
				{
					Sum += Stages[i].GetProficiency();
				}
				// Integer division truncates: stage proficiencies 70, 80 and 85 sum to 235, and
				// 235 / 3 gives 78.
				AverageProficiency = Sum / Stages.Count;
			}
		}

		public int GetAverageProficiency()
		{
			// Recomputing here keeps the result in step with the Stages list even if stages were
			// added since the last call.
			ComputeAverageProficiency();
			return AverageProficiency;
		}
	}
}
