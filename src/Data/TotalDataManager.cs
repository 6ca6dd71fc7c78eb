/*
 * Holds every master data table and the per-feature data managers in one singleton, and loads the
 * tables in sequence. Awake builds the managers and the API caller and resets the debug flags.
 * Start then builds most table objects, handing each one this manager, while the event and Twi
 * tables are created as field initializers. The loading coroutines collect tables into a list and
 * hand it to LoadOneByOneTables, which starts each load only from the previous table's callback
 * and raises the shared table_end flag at the end, while the coroutine polls that flag once per
 * frame.
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using System.Collections.Generic;
using fentaNor;

namespace Data
{
    /// <summary>
    /// Public fields expose every table and manager; they stay null until Awake or Start assigns
    /// them, except the event and Twi tables, which are created with the object.
    /// </summary>
    public class TotalDataManager : SingletonMonoBehaviour<TotalDataManager>
    {
        public PlayerDataManager playerdatamanager;
        public FriendDataManager friendDataManager;
        public MissionDataManager missionDataManager;

        public TotalDataTake TakeData;
        public TotalDataSet SetData;
        public DataConst ConstData;
        public APICall CallAPI;

        /// <summary>
        /// Assigned in Start, not here, so they are null between Awake and Start, and a load
        /// started before Start would read null entries.
        /// </summary>
        public MST_Character_Card_Table Table_Cards;
        public MST_Episode_Table Table_Episodes;
        public UserRankTable Table_UserRanks;
        public MST_Character_Table Table_Characters;
        public MST_Level_Table Table_CardLevels;

        public MST_G1_Stage_Table Table_G1Stages;
        public MST_G1_Program_Group_Table Table_G1ProgramGroups;
        public MST_G1_Program_Table Table_G1Programs;
        public MST_G1_Cast_Table Table_G1Casts;
        public MST_G1_Lucky_Table Table_G1Luckys;
        public MST_G1_Mission_Table Table_G1Missions;
        public MST_G1_Achievement_Table Table_G1Achievements;
        public MST_Character_Pair_Table Table_CharacterPairs;
        public MST_G3_Stage_Table Table_G3Stages;
        public MST_Drop_Table Table_Drops;
        public MST_G2_League_Table Table_G2Leagues;
        public MST_G2_League_Class_Table Table_G2LeagueClass;
        public MST_G2_CP_Table Table_G2CP;

        public MST_Item_Table Table_Items;
        public MST_CV_Lesson_Table Table_CVLessons;
        public MST_Scenario_Table Table_Scenarios;
        public MST_Story_Table Table_Stories;
        public MST_Gacha_Title_Table Table_Gacha_Titles;
        public MST_Gacha_Table Table_Gachaes;
        public MST_Gacha_Step_Table Table_Gacha_Steps;
        public MST_Logbo_Daily_Table Table_Logbo_Dailys;
        public MST_Logbo_Period_Title_Table Table_Logbo_Period_Titles;
        public MST_Logbo_Period_Table Table_Logbo_Periods;

        public MST_U_Rank_Table Table_U_Ranks;
        public MST_Background_Table Table_Backgrounds;
        public MST_Bgm_Table Table_Bgms;

        public MST_Mission_Table Table_Missions;
        public MST_Mission_Title_Table Table_Mission_Titles;
        public MST_Shop_Table Table_Shops;
        public MST_Shop_Product_Table Table_Shop_Products;
        public MST_Spot_Talk_Table Table_Spot_Talks;
        public MST_Player_Title_Table Table_Player_Titles;
        public MST_Present_Table Table_Presents;
        public MST_Voice_Table Table_Voices;
        public MST_Character_Link_Table Table_Character_Links;
        public MST_Skill_Level_Table Table_Skill_Levels;

        /// <summary>
        /// Unlike the tables above, these exist as soon as the object is created, so they are never
        /// null; LoadAllCSVTable loads them through chained callbacks rather than through the
        /// shared list.
        /// </summary>
        public MST_Event_Table Table_Events = new MST_Event_Table();
        public MST_Event_Achievement_Table Table_Event_Achievement = new MST_Event_Achievement_Table();
        public MST_Event_Ranking_Table Table_Event_Rankings = new MST_Event_Ranking_Table();
        public MST_Event_Sp_Card_Table Table_Event_Sp_Cards = new MST_Event_Sp_Card_Table();

        public MST_Event_PU_RE_Table Table_Event_Pu_Re = new MST_Event_PU_RE_Table();
        public MST_Event_PU_RE_A_Table Table_Event_Pu_Re_A = new MST_Event_PU_RE_A_Table();
        public MST_Event_PU_RE_CHARA_Table Table_Event_Pu_Re_Chara = new MST_Event_PU_RE_CHARA_Table();
        public MST_Event_PU_RE_COM_Table Table_Event_Pu_Re_Com = new MST_Event_PU_RE_COM_Table();
        public MST_Event_PU_RE_2_CHARA_Table Table_Event_Pu_Re_2_Chara = new MST_Event_PU_RE_2_CHARA_Table();
        /// <summary>
        /// Loaded as their own two-step chain in LoadAllCSVTable, with the post table first.
        /// </summary>
        public MST_Twi_Chara_Table Table_Twi_Chara = new MST_Twi_Chara_Table();
        public MST_Twi_Post_Table Table_Twi_Post = new MST_Twi_Post_Table();

        public int staminaRecoveryCostCount = 10;

        /// <summary>
        /// Integer switches rather than bools; InitializeGlobalFlag sets all five to 0 during
        /// Awake, so values set in the Unity inspector do not survive startup.
        /// </summary>
        public int Flag_No_Scenario_Sound;
        public int Flag_TestStory;
        public int Flag_TestStory_Online;
        public int Flag_TestStory_OnlineArea;
        public int Flag_Debug_Story_Only_PC;

        public TotalDataManager GetSelf()
        {
            return this;
        }

        /// <summary>
        /// AssetBundleフオーマットのテーブル＆CSVデータ読み込み
        /// CSVデータのみをロードします
        /// </summary>
        public IEnumerator LoadCSVandABTables()
        {
            // Runs LoadAllCSVTable as a nested coroutine, so the caller's yield finishes only
            // after the list tables and the event chain have loaded.
            yield return StartCoroutine(LoadAllCSVTable());
        }

        /// <summary>
        /// 対戦テスト系のテーブル（アイテム、テキスト、セリフ報酬）を読み込む
        /// </summary>
        /// <returns>The area test related tables.</returns>
        public IEnumerator LoadAreaTestRelatedTables()
        {
            // Finishes once the five area test tables have loaded; it shares table_end with
            // LoadAllCSVTable, so the two must not run at the same time.
            yield return StartCoroutine(LoadAreaTestRelatedCSVTable());
        }

        /// <summary>
        /// Master関連のcsvをひたすら読み込んでいくコルーチン用CSVリスト
        /// </summary>
        public IEnumerator LoadAllCSVTable()
        {
            // The order of this list is the order of loading, one table at a time; a table added
            // here must already be built in Start, or its Load call hits a null.
            List<BaseTableData> tableList = new List<BaseTableData>();

            tableList.Add(Table_Cards);
            tableList.Add(Table_Episodes);
            tableList.Add(Table_UserRanks);
            tableList.Add(Table_Characters);
            tableList.Add(Table_CardLevels);
            tableList.Add(Table_G1Stages);
            tableList.Add(Table_G1ProgramGroups);
            tableList.Add(Table_G1Programs);
            tableList.Add(Table_G1Casts);
            tableList.Add(Table_G1Luckys);
            tableList.Add(Table_G1Missions);
            tableList.Add(Table_G1Achievements);
            tableList.Add(Table_CharacterPairs);
            tableList.Add(Table_G3Stages);
            tableList.Add(Table_Drops);
            tableList.Add(Table_G2Leagues);
            tableList.Add(Table_G2LeagueClass);
            tableList.Add(Table_G2CP);
            tableList.Add(Table_Items);
            tableList.Add(Table_CVLessons);
            tableList.Add(Table_Scenarios);
            tableList.Add(Table_Stories);
            tableList.Add(Table_Gacha_Titles);
            tableList.Add(Table_Gachaes);
            tableList.Add(Table_Gacha_Steps);
            tableList.Add(Table_Logbo_Dailys);
            tableList.Add(Table_Logbo_Period_Titles);
            tableList.Add(Table_Logbo_Periods);
            tableList.Add(Table_U_Ranks);
            tableList.Add(Table_Backgrounds);
            tableList.Add(Table_Bgms);
            tableList.Add(Table_Missions);
            tableList.Add(Table_Mission_Titles);
            tableList.Add(Table_Shops);
            tableList.Add(Table_Shop_Products);
            tableList.Add(Table_Spot_Talks);
            tableList.Add(Table_Player_Titles);
            tableList.Add(Table_Presents);
            tableList.Add(Table_Voices);
            tableList.Add(Table_Character_Links);
            tableList.Add(Table_Skill_Levels);

            // Each event table starts loading only from the previous one's callback, so they load
            // in this fixed order. The coroutine waits below until the last table in this chain
            // has loaded.
            bool events_end = false;
            // Started before the list load below; neither chain waits on the other, and only the
            // two flags tie them to the end of the coroutine.
            Table_Events.Load(() =>
            {
                Table_Event_Sp_Cards.Load(() =>
                {
                    Table_Event_Rankings.Load(() =>
                    {
                        Table_Event_Achievement.Load(() =>
                        {
                            Table_Event_Pu_Re.Load(() =>
                            {
                                Table_Event_Pu_Re_A.Load(() =>
                                {
                                    Table_Event_Pu_Re_Chara.Load(() =>
                                    {
                                        Table_Event_Pu_Re_Com.Load(() =>
                                        {
                                            Table_Event_Pu_Re_2_Chara.Load(() =>
                                            {
                                                events_end = true;
                                            });
                                        });
                                    });
                                });
                            });
                        });
                    });
                });
            });


            // The post table loads before the character table; this chain sets no flag, and the
            // waits at the end cover only the list and the event chain.
            Table_Twi_Post.Load(() =>
            {
                Table_Twi_Chara.Load(() =>
                {
                    Debug.LogError("Load完了！");
                });
            });

            // Reset before starting, since an earlier load leaves it true and the wait below would
            // then pass at once.
            table_end = false;
            // Starts at index 0; the loop that follows yields one frame at a time until
            // LoadOneByOneTables reaches the end of the list, then waits the same way for the
            // event chain.
            LoadOneByOneTables(0, tableList);
            while (!table_end) yield return null;
            while (!events_end) yield return null;

        }

        /// <summary>
        /// 対戦テスト系のCSVを読み込む
        /// </summary>
        public IEnumerator LoadAreaTestRelatedCSVTable()
        {
            // Five tables that also appear in the full list, loaded in this order through the same
            // one-at-a-time path.
            List<BaseTableData> tableList = new List<BaseTableData>();

            tableList.Add(Table_Items);
            tableList.Add(Table_Scenarios);
            tableList.Add(Table_Stories);
            tableList.Add(Table_Spot_Talks);
            tableList.Add(Table_Presents);

            // Same reset as in LoadAllCSVTable; without it a finished earlier load would end the
            // wait before these tables load.
            table_end = false;
            LoadOneByOneTables(0, tableList);
            while (!table_end) yield return null;
        }


        /// <summary>
        /// Completion flag for LoadOneByOneTables, shared by both loading coroutines; it turns true
        /// only once the last table in the current list has called back.
        /// </summary>
        bool table_end = false;
        /// <summary>
        /// Recursive call function that loads all table files one by one
        /// </summary>
        void LoadOneByOneTables(int i, List<BaseTableData> list)
        {
            // Example with three tables: index 0 loads and its callback calls this with 1, then 2,
            // then 3; at 3 the index equals Count and table_end becomes true. An empty list sets
            // the flag at once. If any Load never invokes its callback, the flag stays false and
            // the waiting coroutine never ends.
            if (i < list.Count)
            {
                list[i].Load(() =>
                {
                    // Each call has its own i, so this changes only the value passed on to the
                    // next table.
                    i++;
                    LoadOneByOneTables(i, list);
                }
                );
            }
            else
            {
                table_end = true;
            }
        }

        /// <summary>
        /// 各テーブルの初期化/実体化
        /// CSVファイル参照テーブルもAssetBundleテーブルも、検索能力はここで付与する
        /// </summary>
        void Start()
        {
            // Unity runs Start after Awake, so the tables are built after the managers and
            // APICall, and each table receives this manager. A table left out here stays null and
            // breaks LoadAllCSVTable when that method adds it to its list.
            Table_Cards = new MST_Character_Card_Table(this);
            Table_Episodes = new MST_Episode_Table(this);
            Table_UserRanks = new UserRankTable(this);
            Table_Characters = new MST_Character_Table(this);
            Table_CardLevels = new MST_Level_Table(this);
            Table_G1Stages = new MST_G1_Stage_Table(this);
            Table_G1ProgramGroups = new MST_G1_Program_Group_Table(this);
            Table_G1Programs = new MST_G1_Program_Table(this);
            Table_G1Casts = new MST_G1_Cast_Table(this);
            Table_G1Luckys = new MST_G1_Lucky_Table(this);
            Table_G1Missions = new MST_G1_Mission_Table(this);
            Table_G1Achievements = new MST_G1_Achievement_Table(this);
            Table_CharacterPairs = new MST_Character_Pair_Table(this);
            Table_G3Stages = new MST_G3_Stage_Table(this);
            Table_Drops = new MST_Drop_Table(this);
            Table_G2Leagues = new MST_G2_League_Table(this);
            Table_G2LeagueClass = new MST_G2_League_Class_Table(this);
            Table_G2CP = new MST_G2_CP_Table(this);
            Table_Items = new MST_Item_Table(this);
            Table_CVLessons = new MST_CV_Lesson_Table(this);
            Table_Scenarios = new MST_Scenario_Table(this);
            Table_Stories = new MST_Story_Table(this);
            Table_Gacha_Titles = new MST_Gacha_Title_Table(this);
            Table_Gachaes = new MST_Gacha_Table(this);
            Table_Gacha_Steps = new MST_Gacha_Step_Table(this);
            Table_Logbo_Dailys = new MST_Logbo_Daily_Table(this);
            Table_Logbo_Period_Titles = new MST_Logbo_Period_Title_Table(this);
            Table_Logbo_Periods = new MST_Logbo_Period_Table(this);
            Table_U_Ranks = new MST_U_Rank_Table(this);
            Table_Backgrounds = new MST_Background_Table(this);
            Table_Bgms = new MST_Bgm_Table(this);
            Table_Missions = new MST_Mission_Table(this);
            Table_Mission_Titles = new MST_Mission_Title_Table(this);
            Table_Shops = new MST_Shop_Table(this);
            Table_Shop_Products = new MST_Shop_Product_Table(this);
            Table_Spot_Talks = new MST_Spot_Talk_Table(this);
            Table_Player_Titles = new MST_Player_Title_Table(this);
            Table_Presents = new MST_Present_Table(this);
            Table_Voices = new MST_Voice_Table(this);
            Table_Character_Links = new MST_Character_Link_Table(this);
            Table_Skill_Levels = new MST_Skill_Level_Table(this);
        }

        /// <summary>
        /// Main Constructor
        /// </summary>
        void Awake()
        {
            // Awake runs before Start, so the managers, data helpers and API caller exist before
            // any table is built or loaded; the flags are reset first.
            InitializeGlobalFlag();

            playerdatamanager = new PlayerDataManager();
            friendDataManager = new FriendDataManager();
            missionDataManager = new MissionDataManager();

            TakeData = new TotalDataTake();
            SetData = new TotalDataSet();

            ConstData = new DataConst();

            // API
            CallAPI = new APICall(this);
        }

        /// <summary>
        /// Global Flag
        /// </summary>
        public void InitializeGlobalFlag()
        {
            // Zeroes every debug story flag; it is called from Awake and is public, so it can be
            // run again later.
            Flag_Debug_Story_Only_PC = 0;
            Flag_No_Scenario_Sound = 0;
            Flag_TestStory = 0;
            Flag_TestStory_Online = 0;
            Flag_TestStory_OnlineArea = 0;
        }

    }


    /// <summary>
    /// Holds constants only; UnitNumber is a compile-time constant, so code that uses it gets the
    /// value built in.
    /// </summary>
    public class DataConst
    {
        public const int UnitNumber = 6;

    }
}
