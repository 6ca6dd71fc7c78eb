/*
 * Stores the results of one audition match as plain values, read and written through paired
 * Set/Get methods. It holds card, chara and UID numbers for both sides, three Params groups per
 * side, a friendship list, league and intimacy results, and two int lists. The constructor runs
 * Initialize, which creates every Params object and list. It then runs Refresh, which sets every
 * int field to -1 and empties or refreshes those same objects in place, so one instance can be
 * reset and reused. The list getters return the stored lists themselves, so callers share them
 * with this object.
 */
namespace Data
{
    /// <summary>
    /// Fill an instance by calling setters after construction or after Refresh; any int that was
    /// never set reads back as -1.
    /// </summary>
    public class AuditionMatchData {

        //========================
        // instance variables
        //========================

        private int MyUID;
        private int MyCardID;
        private int MyCharaID;
        private int RivalCardID;
        private int RivalCharaID;
        private int MyUpDown;
        private int RivalUpDown;
        /// <summary>
        /// Each Params group holds three ints. They are reached only through the flattened Set/Get
        /// ..._ParamN methods below, one pair per group and value, and no method hands out the
        /// Params object itself.
        /// </summary>
        private Params MyParam_UD;
        private Params RivalParam_UD;
        private int CheckPointID;
        private Params MyParam_CP;
        private Params RivalParam_CP;
        private int SkillMyCardID;
        private int SkillMySkillLevel;
        private int SkillRivalCardID;
        private int SkillRivalLevel;
        private Params MyParam_Skill;
        private Params RivalParam_Skill;

        //友情ボーナス
        private System.Collections.Generic.List< int > FriendshipCastUIDList = null;
        /// <summary>
        /// Filled separately from FriendshipCastUIDList, each by its own Add method, so nothing
        /// keeps the two the same length. GetFriendshipCastCount and GetFriendshipCastCount2 report
        /// each length on its own.
        /// </summary>
        private System.Collections.Generic.List< Params > MyParam_Friendship = null;

        private int MatchEvalCode;
        private int LeaguePointUp;
        /// <summary>
        /// Both lists are filled one value at a time through their Add methods, keep duplicates in
        /// call order, and are read back by index as strings.
        /// </summary>
        private System.Collections.Generic.List< int > LeagueClassUpList = null;
        private System.Collections.Generic.List< int > OffrecoUpList = null;
        private int IntimacyUp;

        //========================
        // public functions
        //========================

        //コンストラクタ
        public AuditionMatchData()
        {
            // Order matters here. Refresh calls Clear on the lists, which are still null until
            // Initialize creates them, so calling Refresh first would throw
            // NullReferenceException.
            this.Initialize();
            this.Refresh();
        }

        //初期化
        public void Refresh()
        {
            // -1 marks an int as unset, and getters return it until a setter runs. No setter
            // checks ranges, so callers cannot tell a stored -1 from an unset value.
            this.MyUID = -1;
            this.MyCardID = -1;
            this.MyCharaID = -1;
            this.RivalCardID = -1;
            this.RivalCharaID = -1;
            this.MyUpDown = -1;
            this.RivalUpDown = -1;
            this.MyParam_UD.Refresh();
            this.RivalParam_UD.Refresh();
            this.CheckPointID = -1;
            this.MyParam_CP.Refresh();
            this.RivalParam_CP.Refresh();
            this.MyParam_Skill.Refresh();
            this.RivalParam_Skill.Refresh();
            this.SkillMyCardID = -1;
            this.SkillMySkillLevel = -1;
            this.SkillRivalCardID = -1;
            this.SkillRivalLevel = -1;
            
            // Clear keeps the same List instances, so a list obtained earlier from a getter
            // becomes empty as well.
            this.FriendshipCastUIDList.Clear();
            this.MyParam_Friendship.Clear();

            this.MatchEvalCode = -1;
            this.LeaguePointUp = -1;
            this.LeagueClassUpList.Clear();
            this.OffrecoUpList.Clear ();
            this.IntimacyUp = -1;
        }

        //初期化
        public void Initialize()
        {
            // Assigns fresh objects on every call. Calling it on a filled instance drops all
            // stored Params values and list entries but leaves the int fields as they were. Pair
            // it with Refresh, as the constructor does, to reset everything.
            MyParam_Skill = new Params();
            RivalParam_Skill = new Params();
            MyParam_UD = new Params();
            RivalParam_UD = new Params();
            MyParam_CP = new Params();
            RivalParam_CP = new Params();

            this.FriendshipCastUIDList = new System.Collections.Generic.List< int >();
            this.MyParam_Friendship = new System.Collections.Generic.List< Params >();

            this.LeagueClassUpList = new System.Collections.Generic.List< int >();
            this.OffrecoUpList = new System.Collections.Generic.List< int >();
        }

        public void SetMyUID( int inMyUID ) { MyUID = inMyUID; }
        public int GetMyUID( ) { return MyUID; }

        public void SetMyCardID( int inMyCardID ) { MyCardID = inMyCardID; }
        public int GetMyCardID( ) { return MyCardID; }

        public void SetMyCharaID( int inMyCharaID ) { MyCharaID = inMyCharaID; }
        public int GetMyCharaID( ) { return MyCharaID; }

        public void SetRivalCardID( int inRivalCardID ) { RivalCardID = inRivalCardID; }
        public int GetRivalCardID( ) { return RivalCardID; }

        public void SetRivalCharaID( int inRivalCharaID ) { RivalCharaID = inRivalCharaID; }
        public int GetRivalCharaID( ) { return RivalCharaID; }

        public void SetMyUpDown( int inMyUpDown ) { MyUpDown = inMyUpDown; }
        public int GetMyUpDown( ) { return MyUpDown; }

        public void SetRivalUpDown( int inRivalUpDown ) { RivalUpDown = inRivalUpDown; }
        public int GetRivalUpDown( ) { return RivalUpDown; }

        /// <summary>
        /// Writes go straight into the MyParam_UD object. The value stays until the next setter
        /// call, Refresh or Initialize.
        /// </summary>
        public void SetMyParam_UD_Param1( int inMyParam_UD_Param1 ) { MyParam_UD.SetParam1( inMyParam_UD_Param1 ); }
        public int GetMyParam_UD_Param1( ) { return MyParam_UD.GetParam1( ); }

        public void SetMyParam_UD_Param2( int inMyParam_UD_Param2 ) { MyParam_UD.SetParam2( inMyParam_UD_Param2 ); }
        public int GetMyParam_UD_Param2( ) { return MyParam_UD.GetParam2( ); }

        public void SetMyParam_UD_Param3( int inMyParam_UD_Param3 ) { MyParam_UD.SetParam3( inMyParam_UD_Param3 ); }
        public int GetMyParam_UD_Param3( ) { return MyParam_UD.GetParam3( ); }

        public void SetRivalParam_UD_Param1( int inRivalParam_UD_Param1 ) { RivalParam_UD.SetParam1( inRivalParam_UD_Param1 ); }
        public int GetRivalParam_UD_Param1( ) { return RivalParam_UD.GetParam1( ); }

        public void SetRivalParam_UD_Param2( int inRivalParam_UD_Param2 ) { RivalParam_UD.SetParam2( inRivalParam_UD_Param2 ); }
        public int GetRivalParam_UD_Param2( ) { return RivalParam_UD.GetParam2( ); }

        public void SetRivalParam_UD_Param3( int inRivalParam_UD_Param3 ) { RivalParam_UD.SetParam3( inRivalParam_UD_Param3 ); }
        public int GetRivalParam_UD_Param3( ) { return RivalParam_UD.GetParam3( ); }

        public void SetCheckPointID( int inCheckPointID ) { CheckPointID = inCheckPointID; }
        public int GetCheckPointID( ) { return CheckPointID; }

        public void SetMyParam_CP_Param1( int inMyParam_CP_Param1 ) { MyParam_CP.SetParam1( inMyParam_CP_Param1 ); }
        public int GetMyParam_CP_Param1( ) { return MyParam_CP.GetParam1( ); }

        public void SetMyParam_CP_Param2( int inMyParam_CP_Param2 ) { MyParam_CP.SetParam2( inMyParam_CP_Param2 ); }
        public int GetMyParam_CP_Param2( ) { return MyParam_CP.GetParam2( ); }

        public void SetMyParam_CP_Param3( int inMyParam_CP_Param3 ) { MyParam_CP.SetParam3( inMyParam_CP_Param3 ); }
        public int GetMyParam_CP_Param3( ) { return MyParam_CP.GetParam3( ); }

        public void SetRivalParam_CP_Param1( int inRivalParam_CP_Param1 ) { RivalParam_CP.SetParam1( inRivalParam_CP_Param1 ); }
        public int GetRivalParam_CP_Param1() { return RivalParam_CP.GetParam1(); }

        public void SetRivalParam_CP_Param2( int inRivalParam_CP_Param2 ) { RivalParam_CP.SetParam2( inRivalParam_CP_Param2 ); }
        public int GetRivalParam_CP_Param2() { return RivalParam_CP.GetParam2(); }

        public void SetRivalParam_CP_Param3( int inRivalParam_CP_Param3 ) { RivalParam_CP.SetParam3( inRivalParam_CP_Param3 ); }
        public int GetRivalParam_CP_Param3() { return RivalParam_CP.GetParam3(); }

        public void SetSkillMyCardID( int inSkillMyCardID ) { SkillMyCardID = inSkillMyCardID; }
        public int GetSkillMyCardID() { return SkillMyCardID; }

        public void SetSkillMySkillLevel( int inSkillMySkillLevel ) { SkillMySkillLevel = inSkillMySkillLevel; }
        public int GetSkillMySkillLevel() { return SkillMySkillLevel; }

        public void SetSkillRivalCardID( int inSkillRivalCardID ) { SkillRivalCardID = inSkillRivalCardID; }
        public int GetSkillRivalCardID() { return SkillRivalCardID; }

        public void SetSkillRivalLevel( int inSkillRivalLevel ) { SkillRivalLevel = inSkillRivalLevel; }
        public int GetSkillRivalLevel() { return SkillRivalLevel; }

        public void SetMyParam_Skill_Param1( int inMyParam_Skill_Param1 ) { MyParam_Skill.SetParam1( inMyParam_Skill_Param1 ); }
        public int GetMyParam_Skill_Param1() { return MyParam_Skill.GetParam1(); }

        public void SetMyParam_Skill_Param2( int inMyParam_Skill_Param2 ) { MyParam_Skill.SetParam2( inMyParam_Skill_Param2 ); }
        public int GetMyParam_Skill_Param2() { return MyParam_Skill.GetParam2(); }

        public void SetMyParam_Skill_Param3( int inMyParam_Skill_Param3 ) { MyParam_Skill.SetParam3( inMyParam_Skill_Param3 ); }
        public int GetMyParam_Skill_Param3() { return MyParam_Skill.GetParam3(); }

        public void SetRivalParam_Skill_Param1( int inRivalParam_Skill_Param1 ) { RivalParam_Skill.SetParam1( inRivalParam_Skill_Param1 ); }
        public int GetRivalParam_Skill_Param1() { return RivalParam_Skill.GetParam1(); }

        public void SetRivalParam_Skill_Param2( int inRivalParam_Skill_Param2 ) { RivalParam_Skill.SetParam2( inRivalParam_Skill_Param2 ); }
        public int GetRivalParam_Skill_Param2() { return RivalParam_Skill.GetParam2(); }

        public void SetRivalParam_Skill_Param3( int inRivalParam_Skill_Param3 ) { RivalParam_Skill.SetParam3( inRivalParam_Skill_Param3 ); }
        public int GetRivalParam_Skill_Param3() { return RivalParam_Skill.GetParam3(); }

        public int GetFriendshipCastCount()
        {
            return this.FriendshipCastUIDList.Count;
        }

        public int GetFriendshipCastCount2()
        {
            return this.MyParam_Friendship.Count;
        }

        public void AddFriendshipCastUIDList( int x )
        {
            this.FriendshipCastUIDList.Add( x );
        }

        /// <summary>
        /// Returns the stored list, not a copy. Adding or removing through it changes this object's
        /// data, and a later Refresh empties the list the caller holds.
        /// </summary>
        public System.Collections.Generic.List< int > GetFriendshipCastUIDList()
        {
            return this.FriendshipCastUIDList;
        }

        public string GetFriendshipCastUID( int x )
        {
            string ans = null;
            // Out-of-range indexes, negative ones included, give null instead of throwing. For a
            // list [101, 205], x = 1 yields "205" and x = 2 yields null.
            if ( 0 <= x && x < this.FriendshipCastUIDList.Count )
            {
                ans = this.FriendshipCastUIDList[ x ].ToString();
            }
            return ans;
        }

        public void MyParam_Friendship_Add( Params inParam )
        {
            // Stores a new Params holding the three values read from inParam, not inParam itself,
            // so later changes to the caller's object do not reach the stored entry.
            Params tmpParam = new Params();
            tmpParam.SetParam1( inParam.GetParam1() );
            tmpParam.SetParam2( inParam.GetParam2() );
            tmpParam.SetParam3( inParam.GetParam3() );
            
            this.MyParam_Friendship.Add( tmpParam );
        }

        public int GetMyParam_Friendship_Param1( int pos )
        {
            // An out-of-range pos returns -1, which is the same value Refresh uses for unset ints,
            // so a stored -1 and a missing entry look alike. With two entries, pos 0 and 1 read
            // values and pos 2 returns -1.
            if ( pos < 0 || pos >= MyParam_Friendship.Count )
            {
                return -1;
            }
            return MyParam_Friendship[ pos ].GetParam1();
        }

        public int GetMyParam_Friendship_Param2( int pos )
        {
            if ( pos < 0 || pos >= MyParam_Friendship.Count )
            {
                return -1;
            }
            return MyParam_Friendship[ pos ].GetParam2();
        }

        public int GetMyParam_Friendship_Param3( int pos )
        {
            if ( pos < 0 || pos >= MyParam_Friendship.Count )
            {
                return -1;
            }
            return MyParam_Friendship[ pos ].GetParam3();
        }

        public void SetMatchEvalCode( int inMatchEvalCode ) { MatchEvalCode = inMatchEvalCode; }
        public int GetMatchEvalCode() { return MatchEvalCode; }

        public void SetLeaguePointUp( int inLeaguePointUp ) { LeaguePointUp = inLeaguePointUp; }
        public int GetLeaguePointUp() { return LeaguePointUp; }

        /// <summary>
        /// Empties only this list and leaves the other results alone. Refresh does the same as part
        /// of a full reset.
        /// </summary>
        public void ClearLeagueClassUpList()
        {
            this.LeagueClassUpList.Clear();
        }
        
        public void AddLeagueClassUpList( int x )
        {
            this.LeagueClassUpList.Add( x );
        }
        
        /// <summary>
        /// Returns the live list, like GetFriendshipCastUIDList, so changes made by the caller
        /// affect this object.
        /// </summary>
        public System.Collections.Generic.List< int > GetLeagueClassUpList()
        {
            return this.LeagueClassUpList;
        }
        
        public string GetLeagueClassUp( int x )
        {
            string ans = null;
            // Returns the entry as a string, or null when x is outside 0 to Count-1.
            if ( 0 <= x && x < this.LeagueClassUpList.Count )
            {
                ans = this.LeagueClassUpList[ x ].ToString();
            }
            return ans;
        }

        public int GetLeagueClassUpCount()
        {
            return this.LeagueClassUpList.Count;
        }

        public void SetIntimacyUp( int inIntimacyUp ) { IntimacyUp = inIntimacyUp; }
        public int GetIntimacyUp() { return IntimacyUp; }

        //オフレコのフラグ
        public void ClearOffrecoUpList()
        {
            OffrecoUpList.Clear ();
        }
        /// <summary>
        /// Values are appended in call order and duplicates are kept, and GetOffrecoUp(x) reads
        /// them back in that order.
        /// </summary>
        public void AddOffrecoUpList( int x )
        {
            OffrecoUpList.Add(x);
        }
        public System.Collections.Generic.List< int > GetOffrecoUpList()
        {
            return OffrecoUpList;
        }
        public string GetOffrecoUp( int x )
        {
            // Gives null rather than throwing for a negative x or one at or past Count.
            string ans = null;
            if ( 0 <= x && x < OffrecoUpList.Count )
            {
                ans = OffrecoUpList[ x ].ToString();
            }
            return ans;
        }
        public int GetOffrecoUpCount()
        {
            return OffrecoUpList.Count;
        }
    }
}
