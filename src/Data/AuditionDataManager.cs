/*
 * Keeps the state of one audition match session in a singleton manager: the rivals and their
 * cards, the two sides' sub and link rate parameters, the per-match list, the result values, a
 * snapshot taken before promotion, and the settings for the next preparation. The ready, start and
 * end coroutines each build a request, hand this manager to an API caller object, and wait on that
 * caller's process. Separate refresh methods reset each group: ready, start, end, the
 * pre-promotion snapshot, and the next-preparation settings. Initialize must run before the
 * refresh methods, because they clear collections that only Initialize creates.
 * InstallIDForEachMatch reads the party and rival numbers stored by CallAuditionStartAPI, and it
 * also needs Matches to be filled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using fentaNor;
using Network;

namespace Data
{
/// <summary>
/// One rival's profile values, its cards keyed by number, and the link IDs derived from those
/// cards. The constructor creates Cards before it calls Refresh, because Refresh calls
/// Cards.Clear().
/// </summary>
public class RivalData
{
    private int             RivalNo;                //リバルNo      （1～4)
    private string          RivalUserName;          //対戦ユーザー名
    private int             RivalUserRank;          //対戦ユーザーのライセンス
    private int             RivalLeagueClass;       //リバルリーグのクラス
    private int             RivalGroupCode;         //リバルグループコード
    

    /// <summary>
    /// InstallIDForEachMatch reads key i+1 for match index i, so match 0 uses key 1.
    /// </summary>
    public Dictionary<int, RivalCardData> Cards;    //IdxNo＝１のカード情報
    /// <summary>
    /// Null means the IDs have not been computed or the computation failed. Both getters then act
    /// as if the list were empty.
    /// </summary>
    public List<int> LinkIDs;                       //リンクID達
    public RivalData()
    {
        Cards = new Dictionary<int, RivalCardData>();
        this.Refresh();
    }
    /// <summary>
    /// Maps each card to a chara ID through the card table, then asks the link table for the link
    /// IDs of that whole array. If any single card lookup fails, LinkIDs becomes null and no
    /// partial result is kept. The chara IDs follow the dictionary's enumeration order, which is
    /// not sorted by key.
    /// </summary>
    public void UpdateLinkID()
    {        
        int[] charaids;
        // One slot per card. With no cards the array is empty and is still passed to the link
        // table.
        charaids = new int[Cards.Count];
        MST_Character_Card_TableLineData cardData;
        int i = 0;
        foreach( RivalCardData card in Cards.Values )
        {
            //キャラIDを取得
            cardData = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Cards.GetCardDataByCardID(card.GetCardID());
            //キャラIDが見つからなかった
            if (cardData==null)
            {
                Debug.Log("<color=\"Red\">xxxxxx UpdateLinkID Failed xxxxxx CardID=" + card.GetCardID() + " </color>");
                // Null here makes GetLinkIDCount return 0, so the list from an earlier successful
                // run is not left behind.
                LinkIDs = null;
                return;
            }
            charaids[i] = cardData.GetCharaID();
            i++;
        }
        //デバッグ表示
        string debugtext = "Debug UpdateLinkID:";
        // With chara IDs 10 and 22 the log reads "Debug UpdateLinkID:10,22," and keeps the
        // trailing comma.
        for (i = 0; i < charaids.Length; i++)
        {
            debugtext += charaids[i] + ",";
        }
        Debug.Log(debugtext);

        //リンクID算出
        LinkIDs = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Character_Links.GetLinkIDsByCharaIDs(charaids);
    }
    public int GetLinkIDCount()
    {
        if (LinkIDs == null) return 0;
        return LinkIDs.Count;
    }
    /// <summary>
    /// Returns 0 when the list is null or x lies outside 0..Count-1. For example, with 3 IDs both
    /// x=3 and x=-1 give 0.
    /// </summary>
    public int GetLinkID(int x)
    {
        if (LinkIDs == null) return 0;
        if (x < 0 || x >= LinkIDs.Count) return 0;
        return LinkIDs[x];
    }
    /// <summary>
    /// Clears the existing Cards dictionary in place, so anyone holding it through GetCards sees it
    /// empty. LinkIDs goes back to null until UpdateLinkID runs again.
    /// </summary>
    public void Refresh()
    {
        RivalNo = 0;
        RivalUserName = string.Empty;
        RivalUserRank = 0;
        RivalLeagueClass = 0;
        RivalGroupCode = 0;

        Cards.Clear();
        LinkIDs = null;
    }          //リフレッシュ
    public void SetRivalNo(int inRivalNo)                                   { RivalNo = inRivalNo; }
    public int GetRivalNo()                                                 { return RivalNo; }
    public void SetRivalUserName(string inRivalUserName)                    { RivalUserName = inRivalUserName; }
    public string GetRivalUserName()                                        { return RivalUserName; }
    public void SetRivalUserRank(int inRivalUserRank)                       { RivalUserRank = inRivalUserRank; }
    public int GetRivalUserRank()                                           { return RivalUserRank; }
    public void SetRivalLeagueClass(int inRivalLeagueClass)                 { RivalLeagueClass = inRivalLeagueClass; }
    public int GetRivalLeagueClass()                                        { return RivalLeagueClass; }
    public void SetRivalGroupCode(int inRivalGroupCode)                     { RivalGroupCode = inRivalGroupCode; }
    public int GetRivalGroupCode()                                          { return RivalGroupCode; }

    /// <summary>
    /// Returns the live dictionary itself, so changes made by a caller change this rival's cards.
    /// </summary>
    public Dictionary<int, RivalCardData> GetCards()                        { return Cards; }     
    /// <summary>
    /// Gives null when no card is stored under key x.
    /// </summary>
    public RivalCardData GetRivalCardInfoByNo(int x)                        
    {
        RivalCardData ret= null;
        if (Cards.TryGetValue(x, out ret)) return ret;
        return null;
    }

}

/// <summary>
/// Plain holder for one rival card's values. Refresh sets every field to 0.
/// </summary>
public class RivalCardData
{
    private int No;                 //0: Undefined 1:Skill 2:Vo 3:Tech 4:Face
    private int CardID;             //カードID
    private int SkillLevel;         //スキルレベル
    private int Param1Prac;         //Vo育成
    private int Param2Prac;         //Tec育成
    private int Param3Prac;         //Fac育成
    private int CVLessonCount;      //レッスン回数
    public RivalCardData()
    {
        this.Refresh();
    }
    public void Refresh()
    {
        No = 0;
        CardID = 0;
        SkillLevel = 0;
        Param1Prac = 0;
        Param2Prac = 0;
        Param3Prac = 0;
        CVLessonCount = 0;
    }      //リフレッシュ
    public void SetNo(int inNo)                     { No = inNo; }
    public int GetNo()                              { return No; }
    public void SetCardID(int inCardID)             { CardID = inCardID; }
    public int GetCardID()                          { return CardID; }
    public void SetSkillLevel(int inSkillLevel)     { SkillLevel = inSkillLevel; }
    public int GetSkillLevel()                      { return SkillLevel; }
    public void SetParam1Prac(int inParam1Prac)     { Param1Prac = inParam1Prac; }
    public int GetParam1Prac()                      { return Param1Prac; }
    public void SetParam2Prac(int inParam2Prac)     { Param2Prac = inParam2Prac; }
    public int GetParam2Prac()                      { return Param2Prac; }
    public void SetParam3Prac(int inParam3Prac)     { Param3Prac = inParam3Prac; }
    public int GetParam3Prac()                      { return Param3Prac; }
    public void SetCVLessonCount(int inCVLessonCount) { CVLessonCount = inCVLessonCount; }
    public int GetCVLessonCount() { return CVLessonCount; }
}

/// <summary>
/// Holder for three integers, all set to 0 by Refresh. The manager keeps 5-element arrays of these
/// for the sub and link rate parameters of both sides.
/// </summary>
public class Params 
{
    private int Param1;
    private int Param2;
    private int Param3;
    public Params()
    {
        this.Refresh();
    }
    public void Refresh()
    {
        Param1 = 0;
        Param2 = 0;
        Param3 = 0;
    }

    public void SetParam1(int inParam1) { Param1 = inParam1; }
    public int GetParam1() { return Param1; }

    public void SetParam2(int inParam2) { Param2 = inParam2; }
    public int GetParam2() { return Param2; }

    public void SetParam3(int inParam3) { Param3 = inParam3; }
    public int GetParam3() { return Param3; }
}


/// <summary>
/// Item drop numbers for one result-screen group, plus the group ID.
/// </summary>
public class ResultDropGroup
{
    public List<int> ResultDropNoList;
    public int GroupID;

    public ResultDropGroup()
    {
        this.Refresh();
    }
    public void Refresh()
    {
        // Refresh creates a new list instead of clearing the old one, so a list taken earlier
        // through GetResultDropNoList is no longer connected to this group.
        ResultDropNoList = new List<int>();
        GroupID = 0;
    }
    public List<int> GetResultDropNoList() { return ResultDropNoList; }
    /// <summary>
    /// Returns the drop number as a string. An index outside 0..Count-1 gives null.
    /// </summary>
    public string GetResultDropNo(int x)
    {
        if (x < 0 || x >= ResultDropNoList.Count) return null;
        return ResultDropNoList[x].ToString();
    }
    public void SetGroupID(int inGroupID) 
    { 
        GroupID = inGroupID;
        // Each assignment of the group ID is also written to the log.
        Debug.Log("GroupID：" + GroupID);
    }
    public int GetGroupID() { return GroupID; }
}
}


namespace Data
{
    /// <summary>
    /// Singleton manager that holds the audition state for the ready, start and end API calls,
    /// along with the accessors that the screens use.
    /// </summary>
    public class AuditionDataManager : SingletonMonoBehaviour<AuditionDataManager>
    {
        /// <summary>
        /// Set to 1 by SetFlag_Comeback_FromAuditionEnd and to 0 by
        /// ResetFlag_Comeback_FromAuditionEnd. No refresh method touches it, so it stays set until
        /// it is reset explicitly.
        /// </summary>
        private int Flag_Comeback_FromAuditionEnd;         //オーディション終了時の遷移先戻り場所フラグ
        private int FlagLeagueClosed;                      //リーグ閉鎖中フラグ             0:正常  1:メンテ中 2:ランキング閉鎖中
        /// <summary>
        /// Public, and also reachable through SetG2ReadyAPIFlag and GetG2ReadyAPIFlag. RefreshReady
        /// sets it back to 0.
        /// </summary>
        public int G2ReadyAPIFlag;                        //G2対戦準備APIを読んだかフラグ　0:未読み込み　1：読んだ且つ正常　－1：読んだが対戦に関する制限で自動帰還 
        public Dictionary<int, RivalData> Rivals;            //Key=リバルNo　（1～4)
        private int FlagNoStamina;                         //スタミナ不足      0:正常  1:不足
        /// <summary>
        /// RefreshStart allocates this as a new 5-element array each time, so only Pos 0..4 is
        /// valid in GetMySubParams.
        /// </summary>
        public Params[] MySubParams;                     //自分の特技の発動率パラメータ
        public Params[] RivalSubParams;                  //リバルの特技の発動率パラメータ
        public List<int> MyLinkIDs;                        //自分のリンクIDたち
        public List<int> RivalLinkIDs;                     //リバルのリンクIDたち
        public Params[] MyLinkParams;                    //自分のリンクの発動率パラメータ
        public Params[] RivalLinkParams;                 //リバルのリンクの発動率パラメータ
        /// <summary>
        /// GetMatchData returns at most the first five entries, indexes 0..4.
        /// </summary>
        public List<AuditionMatchData> Matches;            //Key=ＩｄｘNo（０～）
        private int FlagUnplayable;                        //オーディション類不可フラグ　0:正常　1:プレイ不可
        private int LevelExpUp;                            //プレイヤー経験値UP
        private int UnitExpUp;                             //ユニット経験値UP
        public List<int> PlayerRankUpList;                 //プレイヤーレベルが上がったときのレベル一覧
        public List<int> PlayerUnitRankUpList;             //プレイヤーユニットレベルが上がったときのレベル一覧
        private int Money1Up;                              //メダルアップ
        private int EpisodeExpUp;                          //エピソード
        public List<int> EpisodeLevelUpList;               //エピソードが上がったときのレベル一覧
        private int OccurredFeverStatusCode;               //発生したフィーババーのタイプ
        
        /// <summary>
        /// Captured by CallAuditionStartAPI before the request is sent. Null, like -1 in the two
        /// fields below, means no snapshot has been taken since RefreshEndOld.
        /// </summary>
        public EtudeEpisode EpisodeDataOld;                //所属エピソード研究による進行状況（昇格処理前）
        public int LeagueIDOld;                            //所属リーグ（昇格処理前）
        public int LeaguePointOld;                         //所属リーグ内での順位（昇格処理前）
        
        /// <summary>
        /// RefreshEnd clears this in place, but Initialize replaces it with a new dictionary.
        /// </summary>
        public Dictionary<int, ResultDropGroup> ResultDropGroups;    //結果画面アイテムドロップ
        
        //対戦準備設定
        private int CurrentEpisodeID;                       //現在進行中のエピソード
        /// <summary>
        /// CurrentEpisodeID, CurrentPartyNo and CurrentRivalNo are assigned only in
        /// CallAuditionStartAPI. InstallIDForEachMatch reads the party and rival numbers.
        /// </summary>
        private int CurrentPartyNo;                         //選択中のパーティNo
        private int CurrentRivalNo;                         //選択中のリバルNo

        private int FinalEpisodeID;                         //ファイナルの最終エピソードID

        //次回の対戦準備設定
        private int LeagueIDSetting;                        //選択中のリーグID　（外部公開API:読み込み)
        private int EpisodeIDSetting;                       // 〃　[30D-2nd-00-0053] エピソードID
        private int PartyNoSetting;                         // 〃　[30D-2nd-00-0056] パーティNO
        private int RivalNoSetting;                         // 〃　[30D-2nd-00-0052] リバルNO

        /// <summary>
        /// Initialize has to come first. RefreshReady, RefreshEnd and RefreshStart clear Rivals,
        /// the result lists and Matches, which would throw on null without it. In RefreshStart the
        /// exception would be caught and logged.
        /// </summary>
        public AuditionDataManager()
        {
            this.Initialize();
            this.RefreshReady();
            this.RefreshStart();
            this.RefreshEnd();
            this.RefreshEndOld();
            this.RefreshSetting();
        }              

        public AuditionDataManager GetSelf()
        {
            return this;
        }

        /// <summary>
        /// Sends leagueId and waits on the caller's process as a nested coroutine, so whoever
        /// starts this coroutine resumes only after the request has finished. When tc is given, it
        /// then shows the caller's debug message.
        /// </summary>
        public IEnumerator CallAuditionReadyAPI( int LeagueID, TextController tc = null )
        {
            AuditionReadyAPI Caller = new AuditionReadyAPI( this );

            Caller.RenewDataSentToAPIServer();
            Caller.AddDataSentToAPIServerInt( "leagueId", LeagueID );
            yield return StartCoroutine(Caller.CallAPIProcess( 0 ));

            if( null != tc )
            {
                tc.SetText( Caller.DebugMessage );
            }
        }

        /// <summary>
        /// Stores the episode, party and rival numbers and the last episode ID before the request.
        /// They are set even if the call later fails.
        /// </summary>
        public IEnumerator CallAuditionStartAPI( int LeagueID, int EpisodeID, int PartyNo, int RivalNo, TextController tc = null )
        {
            AuditionStartAPI Caller = new AuditionStartAPI( this );

            CurrentEpisodeID = EpisodeID;
            CurrentPartyNo = PartyNo;
            CurrentRivalNo = RivalNo;
            SingletonMonoBehaviour<EtudeDataManager>.Instance.SetLastEpisodeID( EpisodeID );
            //初期化しないと前回のデータを参照する
            this.RefreshEndOld();

            //API呼び出し元でキャッシュされたエピソード情報をコピーしておく
            LeagueIDOld = SingletonMonoBehaviour<EtudeDataManager>.Instance.GetLeagueID();
            // The league ID and league point come from EtudeDataManager's cached values at call
            // time, before any promotion processing.
            LeaguePointOld = SingletonMonoBehaviour<EtudeDataManager>.Instance.GetLeaguePoint();
            EtudeEpisode episode = null;
            // A missing episode ID leaves EpisodeDataOld null instead of holding an earlier value.
            if( SingletonMonoBehaviour<EtudeDataManager>.Instance.TotalEpisodes.TryGetValue( EpisodeID, out episode ) )
            {
                EpisodeDataOld = episode;
            }
            else
            {
                EpisodeDataOld = null;
            }

		    // The request carries four integer fields: leagueId, episodeId, partyNo and rivalNo.
		    Caller.RenewDataSentToAPIServer();
            Caller.AddDataSentToAPIServerInt( "leagueId", LeagueID );
		    Caller.AddDataSentToAPIServerInt( "episodeId", EpisodeID );
		    Caller.AddDataSentToAPIServerInt( "partyNo", PartyNo );
		    Caller.AddDataSentToAPIServerInt( "rivalNo", RivalNo );
            yield return StartCoroutine(Caller.CallAPIProcess(0));			

            if( null != tc )
            {
                tc.SetText( Caller.DebugMessage );
            }
        }

        /// <summary>
        /// Sends typeCode. If the player data's G2 playing flag is 1, the last episode ID is first
        /// replaced with the G2 episode ID stored in player data.
        /// </summary>
        public IEnumerator CallAuditionEndAPI( int TypeCode, TextController tc = null )
        {
            AuditionEndAPI Caller = new AuditionEndAPI( this );

			//ファイナル再開対応
			if(1==SingletonMonoBehaviour<TotalDataManager>.Instance.playerdatamanager.GetG2PlayingFlag())
			{
				//研究のスキップ状態にあわせ更新している
				SingletonMonoBehaviour<EtudeDataManager>.Instance.SetLastEpisodeID(SingletonMonoBehaviour<TotalDataManager>.Instance.playerdatamanager.GetG2EpisodeID());
			}

            Caller.RenewDataSentToAPIServer();
            Caller.AddDataSentToAPIServerInt( "typeCode", TypeCode );
            yield return StartCoroutine(Caller.CallAPIProcess(0));

            if( null != tc )
            {
                tc.SetText( Caller.DebugMessage );
            }
        }

        public void SetFlag_Comeback_FromAuditionEnd()
        {
            Flag_Comeback_FromAuditionEnd = 1;
        }

        public int GetFlag_Comeback_FromAuditionEnd()
        {
            return Flag_Comeback_FromAuditionEnd;
        }

        public void ResetFlag_Comeback_FromAuditionEnd()
        {
            Flag_Comeback_FromAuditionEnd = 0;
        }

        public void ClearRivals()
        {
            Rivals.Clear();
        }

        /// <summary>
        /// Resets only the league-closed flag, the G2 ready flag and the rival list. The stamina,
        /// start-phase and result values are left as they are.
        /// </summary>
        public void RefreshReady()
        {
            FlagLeagueClosed = 0;
            G2ReadyAPIFlag = 0;
            Rivals.Clear();
        }

        /// <summary>
        /// Valid Pos is 0..4 after RefreshStart; Pos 5 returns null. The same check guards the
        /// three getters below.
        /// </summary>
        public Params GetMySubParams(int Pos)
        {
            if( Pos < 0 || Pos >= MySubParams.Length )
                return null;

            return MySubParams[Pos];
        }
        public Params GetRivalSubParams(int Pos)
        {
            if (Pos < 0 || Pos >= RivalSubParams.Length)
                return null;

            return RivalSubParams[Pos];
        }
        public Params GetMyLinkParams(int Pos)
        {
            if( Pos < 0 || Pos >= MyLinkParams.Length )
                return null;

            return MyLinkParams[Pos];
        }
        public Params GetRivalLinkParams(int Pos)
        {
            if( Pos < 0 || Pos >= RivalLinkParams.Length )
                return null;

            return RivalLinkParams[Pos];
        }
        /// <summary>
        /// Counts the list that RefreshStart created, which starts empty.
        /// </summary>
        public int GetMyLinkIDCount()
        {
            return MyLinkIDs.Count;
        }
        /// <summary>
        /// Returns the link ID as a string, or null when Pos lies outside 0..Count-1.
        /// </summary>
        public string GetMyLinkID(int Pos)
        {
            if( Pos < 0 || Pos >= MyLinkIDs.Count )
                return null;

            return MyLinkIDs[Pos].ToString();
        }
        public int GetRivalLinkIDCount()
        {
            return RivalLinkIDs.Count;
        }
        public string GetRivalLinkID(int Pos)
        {
            if( Pos < 0 || Pos >= RivalLinkIDs.Count )
                return null;

            return RivalLinkIDs[Pos].ToString();
        }

        /// <summary>
        /// Requires x to be both within 0..4 and below Count. With 6 matches, x=5 returns null;
        /// with 2 matches, x=3 also returns null.
        /// </summary>
        public AuditionMatchData GetMatchData( int x )
        {
            if( x < 0 || x > 4 || x >= Matches.Count )
            {
                return null;
            }
            return Matches[ x ];
        }

        /// <summary>
        /// Each call makes new arrays and lists, so any Params objects or lists obtained earlier
        /// are no longer this manager's. Every array slot is filled with a zeroed Params.
        /// Exceptions are logged, not rethrown.
        /// </summary>
        public void RefreshStart()
        {
            MySubParams = new Params[5];
            RivalSubParams = new Params[5];
            MyLinkIDs = new List< int >();
            RivalLinkIDs = new List< int >();
            MyLinkParams = new Params[5];
            RivalLinkParams = new Params[5];

            try
            {
                for( int i = 0; i < MySubParams.Length; i++ )
                {
                    MySubParams[i] = new Params();
                }
                for( int i = 0; i < RivalSubParams.Length; i++ )
                {
                    RivalSubParams[i] = new Params();
                }
                MyLinkIDs.Clear();
                RivalLinkIDs.Clear();
                for( int i = 0; i < MyLinkParams.Length; i++ )
                {
                    MyLinkParams[i] = new Params();
                }
                for( int i = 0; i < RivalLinkParams.Length; i++ )
                {
                    RivalLinkParams[i] = new Params();
                }
                // -1 here is the unset state, separate from 0 for normal and 1 for insufficient
                // stamina.
                FlagNoStamina = -1;
                // Matches is emptied in place rather than replaced, so it keeps the instance that
                // Initialize created.
                Matches.Clear();
            }catch( Exception e )
            {
                Debug.Log("エラー:" + e.ToString());
            }
        }

        /// <summary>
        /// Sets the scalar results to -1, meaning not received yet, and clears the lists in place.
        /// References that callers hold through the list getters therefore see them empty.
        /// </summary>
        public void RefreshEnd()
        {
            FlagUnplayable = -1;
            LevelExpUp = -1;
            UnitExpUp = -1;
            PlayerRankUpList.Clear();
            PlayerUnitRankUpList.Clear();
            Money1Up = -1;
            EpisodeExpUp = -1;
            EpisodeLevelUpList.Clear();
            OccurredFeverStatusCode = -1;
            ResultDropGroups.Clear();
        }
        /// <summary>
        /// Puts the pre-promotion snapshot back to its unset values: null for the episode and -1
        /// for the league ID and point.
        /// </summary>
        public void RefreshEndOld()
        {
            EpisodeDataOld = null;
            LeagueIDOld = -1;
            LeaguePointOld = -1;
         }

        public int GetCurrentEpisodeID() { return CurrentEpisodeID; }
        public int GetCurrentPartyNo() { return CurrentPartyNo; }
        public int GetCurrentRivalNo() { return CurrentRivalNo; }
        public void SetFinalEpisodeID(int inFinalEpisodeID) { FinalEpisodeID = inFinalEpisodeID; }
        public int GetFinalEpisodeID() { return FinalEpisodeID; }

        /// <summary>
        /// Sets all four next-preparation settings to -1, meaning not chosen.
        /// </summary>
        public void RefreshSetting()
        {
            LeagueIDSetting = -1;
            EpisodeIDSetting = -1;
            PartyNoSetting = -1;
            RivalNoSetting = -1;
        }
        /// <summary>
        /// Creates the shared collections. Calling it again replaces them, which drops their
        /// contents and disconnects any references handed out earlier.
        /// </summary>
        public void Initialize()
        {
            Rivals = new Dictionary<int, RivalData>();
            Matches = new List<AuditionMatchData>();
            PlayerRankUpList = new List<int>();
            PlayerUnitRankUpList = new List<int>();
            EpisodeLevelUpList = new List<int>();

            ResultDropGroups = new Dictionary<int, ResultDropGroup>();
        }


        //対戦データに使用するマスターデータ（ここでやるべきではない）
        public void InstallIDForEachMatch()
        {
            // For each match index i, fills in my member UID from party slot i, my card ID from
            // that member's card, the rival card from rival key i+1, and both chara IDs from the
            // card table. Any failed lookup stores -1. GetAuditionParty must return a party for
            // CurrentPartyNo.
            MST_Character_Card_TableLineData card = null;
            V2Data.CardData ccard = null;
            V2Data.PartyData party = null;
            RivalCardData rcard = null;

            RivalData rivaldata = null;
            // If CurrentRivalNo has no entry, rivaldata stays null and every rival card ID becomes
            // -1.
            if (Rivals.TryGetValue(CurrentRivalNo, out rivaldata) == false) rivaldata = null;

            //自分のデータから補充
            party = SingletonMonoBehaviour<V2Data.MemberDataManager>.Instance.GetAuditionParty(CurrentPartyNo);
            for (int i = 0; i < Matches.Count; i++)
            {
                // Party slot i supplies the member UID for match i.
                Matches[i].SetMyUID(party.GetCardID(i));

                //自分のカード
                ccard = SingletonMonoBehaviour<V2Data.MemberDataManager>.Instance.GetCard(Matches[i].GetMyUID() );
                // If no member card exists for that UID, the card ID is stored as -1.
                Matches[i].SetMyCardID(ccard == null ? -1 : ccard.GetCardID());

                //リバルのカード
                rcard = (rivaldata == null) ? null : rivaldata.GetRivalCardInfoByNo(i+1);
                // For example, match 0 takes the card stored under key 1. If that key is missing,
                // -1 is stored.
                Matches[i].SetRivalCardID(rcard == null ? -1 : rcard.GetCardID());

                //自分のキャラと特技をとる
                card = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Cards.GetCardDataByCardID( Matches[i].GetMyCardID() );
                // The lookup may run with -1 as the card ID. If the table returns null, the chara
                // ID is stored as -1.
                Matches[i].SetMyCharaID( card == null ? -1 : card.GetCharaID() );
                


                //相手のキャラと特技をとる
                card = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Cards.GetCardDataByCardID(Matches[i].GetRivalCardID());
                // Works the same way for the rival side, using the rival card ID stored just
                // above.
                Matches[i].SetRivalCharaID(card == null ? -1 : card.GetCharaID());
            }

        }

        public void SetFlagLeagueClosed( int inFlagLeagueClosed )
        {
            FlagLeagueClosed = inFlagLeagueClosed;
        }

        public int GetFlagLeagueClosed()
        {
            return FlagLeagueClosed;
        }

        /// <summary>
        /// Writes the same public field that RefreshReady resets to 0.
        /// </summary>
        public void SetG2ReadyAPIFlag( int inG2ReadyAPIFlag )
        {
            G2ReadyAPIFlag = inG2ReadyAPIFlag;
        }

        public int GetG2ReadyAPIFlag()
        {
            return G2ReadyAPIFlag;
        }

        /// <summary>
        /// Returns the live dictionary, so callers that add or remove entries change the rival list
        /// seen by InstallIDForEachMatch.
        /// </summary>
        public Dictionary<int, RivalData> GetRivals()
        {
            return Rivals;
        }
        /// <summary>
        /// Returns null when no rival is stored under number x.
        /// </summary>
        public RivalData GetRivalByNo(int x)
        {
            RivalData ret = null;
            if (Rivals.TryGetValue(x,out ret)) return ret;
            return null;
        }

        public void SetFlagNoStamina( int inFlagNoStamina )
        {
            FlagNoStamina = inFlagNoStamina;
        }

        /// <summary>
        /// Returns -1 after RefreshStart until a value has been set.
        /// </summary>
        public int GetFlagNoStamina()
        {
            return FlagNoStamina;
        }

        public void SetFlagUnplayable( int inFlagUnplayable )
        {
            FlagUnplayable = inFlagUnplayable;
        }

        /// <summary>
        /// Returns -1 after RefreshEnd until a value has been set, as do the experience, money,
        /// episode and fever getters below.
        /// </summary>
        public int GetFlagUnplayable()
        {
            return FlagUnplayable;
        }

        public void SetLevelExpUp( int inLevelExpUp )
        {
            LevelExpUp = inLevelExpUp;
        }

        public int GetLevelExpUp()
        {
            return LevelExpUp;
        }

        public void SetUnitExpUp( int inUnitExpUp )
        {
            UnitExpUp = inUnitExpUp;
        }

        public int GetUnitExpUp()
        {
            return UnitExpUp;
        }
        public void ClearPlayerRankUpList()
        {
            PlayerRankUpList.Clear();
        }

        /// <summary>
        /// Adds to the end of the list, so levels are read back in the order they were added.
        /// </summary>
        public void AddPlayerRankUp( int x )
        {
            PlayerRankUpList.Add( x );

        }
        public List<int> GetPlayerRankUpList()
        {
            return PlayerRankUpList;
        }

        /// <summary>
        /// Returns the level as a string, or null when x lies outside 0..Count-1.
        /// </summary>
        public string GetPlayerRankUp( int x )
        {
            if( x < 0 || x >= PlayerRankUpList.Count )
            {
                return null;
            }
            return PlayerRankUpList[ x ].ToString();
        }

        public int GetPlayerRankUpCount()
        {
            return PlayerRankUpList.Count;
        }

        public void ClearPlayerUnitRankUpList()
        {
            PlayerUnitRankUpList.Clear();
        }
        public void AddPlayerUnitRankUp( int x )
        {
            PlayerUnitRankUpList.Add( x );
        }

        public List<int> GetPlayerUnitRankUpList()
        {
            return PlayerUnitRankUpList;
        }

        /// <summary>
        /// Uses the same bounds rule as GetPlayerRankUp, returning null outside 0..Count-1.
        /// </summary>
        public string GetPlayerUnitRankUp( int x )
        {
            if( x < 0 || x >= PlayerUnitRankUpList.Count )
            {
                return null;
            }
            return PlayerUnitRankUpList[ x ].ToString();
        }
        
        public int GetPlayerUnitRankUpCount()
        {
            return PlayerUnitRankUpList.Count;
        }

        public void SetMoney1Up( int inMoney1Up )
        {
            Money1Up = inMoney1Up;
        }

        public int GetMoney1Up()
        {
            return Money1Up;
        }

        public void SetEpisodeExpUp( int inEpisodeExpUp )
        {
            EpisodeExpUp = inEpisodeExpUp;
        }

        public int GetEpisodeExpUp()
        {
            return EpisodeExpUp;
        }

        public void ClearEpisodeLevelUpList()
        {
            EpisodeLevelUpList.Clear();
        }

        /// <summary>
        /// Adds to the end of the list, in the order in which the levels are received.
        /// </summary>
        public void AddEpisodeLevelUp( int x )
        {
            EpisodeLevelUpList.Add( x );

        }

        public List<int> GetEpisodeLevelUpList()
        {
            return EpisodeLevelUpList;
        }

        /// <summary>
        /// Returns the level as a string, or null for an index out of range.
        /// </summary>
        public string GetEpisodeLevelUp( int x )
        {
            if( x < 0 || x >= EpisodeLevelUpList.Count )
            {
                return null;
            }
            return EpisodeLevelUpList[ x ].ToString();
        }

        public int GetEpisodeLevelUpCount()
        {
            return EpisodeLevelUpList.Count;
        }

        public void SetOccurredFeverStatusCode( int inOccurredFeverStatusCode )
        {
            OccurredFeverStatusCode = inOccurredFeverStatusCode;
        }

        public int GetOccurredFeverStatusCode()
        {
            return OccurredFeverStatusCode;
        }

        /// <summary>
        /// Overwrites the snapshot that CallAuditionStartAPI took from EtudeDataManager.
        /// </summary>
        public void SetLeagueIDOld( int inLeagueIDOld )
        {
            LeagueIDOld = inLeagueIDOld;
        }

        public int GetLeagueIDOld()
        {
            return LeagueIDOld;
        }

        /// <summary>
        /// Overwrites the league point that CallAuditionStartAPI captured as well.
        /// </summary>
        public void SetLeaguePointOld( int inLeaguePointOld )
        {
            LeaguePointOld = inLeaguePointOld;
        }

        public int GetLeaguePointOld()
        {
            return LeaguePointOld;
        }
        
        public void SetLeagueIDSetting( int inLeagueIDSetting )
        {
            LeagueIDSetting = inLeagueIDSetting;
        }
        /// <summary>
        /// Returns -1 until a value has been set after RefreshSetting, as do the episode, party and
        /// rival setting getters below.
        /// </summary>
        public int GetLeagueIDSetting()
        {
            return LeagueIDSetting;
        }
        public void SetEpisodeIDSetting( int inEpisodeIDSetting )
        {
            EpisodeIDSetting = inEpisodeIDSetting;
        }
        public int GetEpisodeIDSetting()
        {
            return EpisodeIDSetting;
        }
        
        public void SetPartyNoSetting( int inPartyNoSetting )
        {
            PartyNoSetting = inPartyNoSetting;
        }
        public int GetPartyNoSetting()
        {
            return PartyNoSetting;
        }
        public void SetRivalNoSetting( int inRivalNoSetting )
        {
            RivalNoSetting = inRivalNoSetting;
        }
        public int GetRivalNoSetting()
        {
            return RivalNoSetting;
        }
    }
}
