/*
 * Holds the client's scenario and story progress and turns a request to read a story into a file
 * name, a folder and flags before switching to the StoryV3 scene. Scenarios maps an int key to
 * ScenarioData, each holding StoryData by story number. The list API caller is given this manager,
 * and the per-character opened counts are rebuilt right after it finishes. GoToStorySceneByIDandNo
 * takes one of three paths: ID 0 for the prologue, -1 for an area talk, any other ID for a
 * table-driven scenario whose type picks the naming rule. Last* fields remember the most recent
 * read per category.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Network;
using UnityEngine;
using UnityEngine.SceneManagement;
using fentaNor;

namespace Data
{
    public class ScenarioDataManager : SingletonMonoBehaviour<ScenarioDataManager>
    {
        /// <summary>
        /// What a story read from the card scene passes as Flag_NoSound: with voice, or without.
        /// </summary>
        public enum type { BACK_CHARACTER_SELECT = 0, GO_NOVEL_AND_BACK_CHARACTER_SELECT = 1 }

        //========================================================
        //==========================Flags=========================
        //========================================================
        private int FlagNewStory;

        //--最終的な読みたいデータに関するフラグ--
        private int Flag_Previous_Scenario_Auto_Mode;
        /// <summary>
        /// Only GoToStorySceneByAreaTalkID writes this. The -1 branch of GoToStorySceneByIDandNo
        /// does not set it, so calling that branch directly leaves the previous value.
        /// </summary>
        private int TargetAreaTalkID;

        /// <summary>
        /// Each of the three paths in GoToStorySceneByIDandNo sets this to 1. The table-driven path
        /// does so before its type check, so it can read 1 even when that path then stops on an
        /// unsupported type. ResetStoryFlag clears it.
        /// </summary>
        private int Flag_LoadScenarioOnline;
        /// <summary>
        /// Every write to this field in this class stores 0.
        /// </summary>
        private int Flag_TestOnlineStory;
        /// <summary>
        /// Raised to 1 when the prologue or a table-driven story is about to load, and lowered only
        /// by ResetFlag_ReadScenario. Area talks raise Flag_ReadScenarioAreaTalk instead.
        /// </summary>
        private int Flag_ReadScenario;
        private int Flag_ReadScenarioAreaTalk;

        //========================================================
        private int TargetScenraioID = -1;
        /// <summary>
        /// -1 means no target yet. For area talks it holds the talk number from the spot talk
        /// table, not the area talk ID.
        /// </summary>
        private int TargetStoryNo = -1;
        /// <summary>
        /// Only the table-driven path writes this. The prologue and area-talk paths leave whatever
        /// was there before.
        /// </summary>
        private int TargetStorySideFlag = -1;

        /// <summary>
        /// Folder part of the story to load: prologue, area, main, unit, card or event, depending
        /// on the path taken.
        /// </summary>
        private string TargetScenarioFilePath = string.Empty;
        /// <summary>
        /// Stored without an extension. The naming rules for each path are built up in
        /// GoToStorySceneByIDandNo.
        /// </summary>
        private string TargetScenarioFileName = string.Empty;

        /// <summary>
        /// Stays -1 until a table-driven story is started, which always sets it to 1.
        /// </summary>
        private int ScenarioChapter = -1;
        /// <summary>
        /// Type code of the last table-driven scenario, read from the scenario table rather than
        /// from the server data.
        /// </summary>
        private int ScenarioTypeCode = -1;
        /// <summary>
        /// Name of the scene that was active when a story was requested. It is not overwritten
        /// while already inside StoryV3, so going from one story into another keeps the first
        /// scene.
        /// </summary>
        public string SourceScene = string.Empty;

        /// <summary>
        /// Keyed by an int that GetScenarioByScenarioID treats as the scenario ID. Initialize
        /// creates it, so it is null before that.
        /// </summary>
        public Dictionary<int, ScenarioData> Scenarios;

        /// <summary>
        /// Maps a character ID to the number of opened or recently opened stories on cards of that
        /// character. It is only filled by CreateOpenedScenarioCountByCharaID.
        /// </summary>
        private Dictionary<int, int> CharaIDScenarioOpenedCount;

        /// <summary>
        /// The Last* fields below hold -1 after Refresh_Info, except LastUnitStoryGroupCode, which
        /// Refresh_Info does not reset.
        /// </summary>
        private int LastScenarioID;
        private int LastStoryNo;
        /// <summary>
        /// Holds a FunctionCallResult value. CallScenarioStartAPI sets it to fcrFail before each
        /// request.
        /// </summary>
        private int FlagLastScenarioStartAPISucceed;

        private int LastMainStoryNo;
        private int LastMainStoryIfSide;

        private int LastUnitScenarioID;
        private int LastUnitStoryNo;
        private int LastUnitStoryGroupCode;

        /// <summary>
        /// Refresh_Info resets these, but no method in this class other than their own setters
        /// writes them. The card-story path records into the unit fields.
        /// </summary>
        private int LastAffrecoScenarioID;
        private int LastAffrecoStoryNo;

        private int LastEventScenarioID;
        private int LastEventStoryNo;

        private int LastOffRecordUnit;

        /// <summary>
        /// Initialize must come first, because it creates both dictionaries that Refresh would
        /// otherwise call Clear on while null. Initialize already runs Refresh and Refresh_Info
        /// once itself.
        /// </summary>
        public ScenarioDataManager() : base()
        {
            Initialize();
            Refresh();
            Refresh_Info();
        }

        public ScenarioDataManager GetSelf()
        {
            return this;
        }

        /// <summary>
        /// Sets the flag to 1 if any story in any scenario has the opened status, otherwise 0. The
        /// break only leaves the inner loop, which does not change the result. Recently-opened
        /// stories do not count here.
        /// </summary>
        public void UpdateFlagNewStory()
        {
            FlagNewStory = 0;

            foreach (ScenarioData sc in Scenarios.Values)
            {
                foreach (StoryData st in sc.Stories.Values)
                {
                    if (st.GetStatus() == (int)ScenarioStatus.ScenarioOpend)
                    {
                        FlagNewStory = 1;
                        break;
                    }
                }
            }
        }
        public int GetFlagNewStory()
        {
            return FlagNewStory;
        }

        /// <summary>
        /// The caller is constructed with this manager. Once its coroutine finishes, the
        /// per-character counts are rebuilt so they match the scenarios held at that moment. The
        /// optional text controller receives the call's debug message.
        /// </summary>
        public IEnumerator CallScenarioListAPI(TextController tc = null)
        {
            ScenarioListAPI Caller = new ScenarioListAPI(this);

            Caller.RenewDataSentToAPIServer();

            yield return StartCoroutine(Caller.CallAPIProcess(0));

            if (null != tc)
            {
                tc.SetText(Caller.DebugMessage);
            }

            CreateOpenedScenarioCountByCharaID();
        }

        /// <summary>
        /// Records the target as the last scenario and story, then marks the start result as failed
        /// before the request. The flag therefore reads fcrFail unless something changes it during
        /// the call. The three values are sent as scenarioId, storyNo and sideStoryFlag.
        /// </summary>
        public IEnumerator CallScenarioStartAPI(int ScenarioID, int StoryNo, int StorySideFlag, TextController tc = null)
        {
            ScenarioStartAPI Caller = new ScenarioStartAPI(this);

            SetLastScenarioID(ScenarioID);
            SetLastStoryNo(StoryNo);

            SetFlagLastScenarioStartAPISucceed((int)FunctionCallResult.fcrFail);

            Caller.RenewDataSentToAPIServer();

            Caller.AddDataSentToAPIServerInt("scenarioId", ScenarioID);
            Caller.AddDataSentToAPIServerInt("storyNo", StoryNo);
            Caller.AddDataSentToAPIServerInt("sideStoryFlag", StorySideFlag);

            yield return StartCoroutine(Caller.CallAPIProcess(0));

            if (null != tc)
            {
                tc.SetText(Caller.DebugMessage);
            }
        }


        public void SetFlag_Previous_Scenario_Auto_Mode(int inFlag_Previous_Scenario_Auto_Mode)
        {
            Flag_Previous_Scenario_Auto_Mode = inFlag_Previous_Scenario_Auto_Mode;
        }
        public int GetFlag_Previous_Scenario_Auto_Mode()
        {
            return Flag_Previous_Scenario_Auto_Mode;
        }

        public int GetFlag_ReadScenario()
        {
            return Flag_ReadScenario;
        }

        public void ResetFlag_ReadScenario()
        {
            Flag_ReadScenario = 0;
        }

        public int GetFlag_ReadScenarioAreaTalk()
        {
            return Flag_ReadScenarioAreaTalk;
        }

        public void ResetFlag_ReadScenarioAreaTalk()
        {
            Flag_ReadScenarioAreaTalk = 0;
        }

        /// <summary>
        /// Clears the load and test flags together. The two read flags have their own reset
        /// methods.
        /// </summary>
        public void ResetStoryFlag()
        {
            Flag_LoadScenarioOnline = 0;
            Flag_TestOnlineStory = 0;
        }

        public int GetTargetAreaTalkID()
        {
            return TargetAreaTalkID;
        }

        public int GetTargetScenraioID()
        {
            return TargetScenraioID;
        }

        public int GetTargetStoryNo()
        {
            return TargetStoryNo;
        }

        public int GetTargetStorySideFlag()
        {
            return TargetStorySideFlag;
        }
        public int GetFlag_LoadScenarioOnline()
        {
            return Flag_LoadScenarioOnline;
        }

        public string GetTargetScenarioFileName()
        {
            return TargetScenarioFileName;
        }

        public string GetTargetScenarioFilePath()
        {
            return TargetScenarioFilePath;
        }


        public int GetFlag_TestOnlineStory()
        {
            return Flag_TestOnlineStory;
        }

        public int GetScenarioChapter()
        {
            return ScenarioChapter;
        }

        public int GetScenarioTypeCode()
        {
            return ScenarioTypeCode;
        }

        /// <summary>
        /// Maps a group enum value to its code in the second enum, which unit file names use as
        /// gs&lt;code&gt;. Any value outside the seven listed groups maps to 0, giving names such
        /// as gs0_1_story_01.
        /// </summary>
        public int GetReorderedGroupCode(int OriginCode)
        {
            switch (OriginCode)
            {
                case (int)CharaGroupEnum.Maisy:
                    return (int)CharaGroupEnumCode.Maisy;
                case (int)CharaGroupEnum.Hotblood:
                    return (int)CharaGroupEnumCode.Hotblood;
                case (int)CharaGroupEnum.Celesteer:
                    return (int)CharaGroupEnumCode.Celesteer;
                case (int)CharaGroupEnum.Refly:
                    return (int)CharaGroupEnumCode.Refly;
                case (int)CharaGroupEnum.EmeCary:
                    return (int)CharaGroupEnumCode.EmeCary;
                case (int)CharaGroupEnum.drop:
                    return (int)CharaGroupEnumCode.drop;
                case (int)CharaGroupEnum.Academy:
                    return (int)CharaGroupEnumCode.Academy;
            }

            return 0;
        }

        /// <summary>
        /// Display label for a group. Unknown codes give an empty string.
        /// </summary>
        public string GetOriginGroupName(int OriginCode)
        {
            switch (OriginCode)
            {
                case (int)CharaGroupEnum.Maisy:
                    return "MAISY";
                case (int)CharaGroupEnum.Hotblood:
                    return "Hot-Blood";
                case (int)CharaGroupEnum.Celesteer:
                    return "Prid's";
                case (int)CharaGroupEnum.Refly:
                    return "Re:Fly";
                case (int)CharaGroupEnum.EmeCary:
                    return "エメ☆カレ";
                case (int)CharaGroupEnum.drop:
                    return "drop";
                case (int)CharaGroupEnum.Academy:
                    return "先生";
            }

            return string.Empty;
        }

        /// <summary>
        /// Stores the area talk ID, then delegates with scenario ID -1, which selects the area-talk
        /// path. The ID travels there as the story number.
        /// </summary>
        public IEnumerator GoToStorySceneByAreaTalkID(int AreaTalkID = 0, int Flag_NoSound = 0)
        {
            TargetAreaTalkID = AreaTalkID;
            yield return GoToStorySceneByIDandNo(-1, AreaTalkID, Flag_NoSound, 0);
        }

        /// <summary>
        /// On any lookup failure this coroutine logs in red and stops without changing scene, but
        /// the target fields already written stay changed. Flag_NoSound is copied to the total data
        /// manager on each path that reaches its scene change. Flag_IsSide only affects file names
        /// for the main, unit and event types.
        /// </summary>
        public IEnumerator GoToStorySceneByIDandNo(int ScenarioID = 0, int StoryNo = 0, int Flag_NoSound = 0, int Flag_IsSide = 0)
        {
            string SceneName = SceneManager.GetActiveScene().name;

            // Going from one story straight into another keeps the scene recorded before the first
            // story.
            if (string.Compare(SceneName, "StoryV3") != 0)
            {
                SingletonMonoBehaviour<ScenarioDataManager>.Instance.SourceScene = SceneName;
            }

            //----------------------------
            //通常ダイアログ
            if (ScenarioID == 0)
            {
                // Prologue path: the story number is appended without padding, so StoryNo 3 gives
                // main_1_story_01_3 in the prologue folder.
                TargetScenraioID = ScenarioID;
                TargetStoryNo = StoryNo;

                TargetScenarioFileName = "main_1_story_01_" + StoryNo;
                TargetScenarioFilePath = "prologue";

                SetLastScenarioID(ScenarioID);
                SetLastStoryNo(StoryNo);
                SetLastMainStoryNo(StoryNo);
                SetLastMainStoryIfSide(Flag_IsSide);

                // Only this path and the table-driven path raise Flag_ReadScenario.
                Flag_ReadScenario = 1;

                Flag_TestOnlineStory = 0;
                Flag_LoadScenarioOnline = 1;

                SingletonMonoBehaviour<TotalDataManager>.Instance.Flag_No_Scenario_Sound = Flag_NoSound;

                //ユーザー名を取得（required）
                if (0 == string.Compare("(ユーザーの名前)", SingletonMonoBehaviour<TotalDataManager>.Instance.playerdatamanager.GetFirstName()))
                {
                    // Runs only when the first name still equals the literal above, so the player
                    // data is fetched before the story scene loads.
                    yield return StartCoroutine(SingletonMonoBehaviour<TotalDataManager>.Instance.CallAPI.CallPlayerAPI("data", null));
                }

                yield return StartCoroutine(SingletonMonoBehaviour<LoadSceneDataManager>.Instance.ChangeScene("StoryV3"));

                yield break;
            }

            //----------------------------
            //エリアトーク
            if (ScenarioID == -1)
            {
                // Area-talk path: StoryNo carries the area talk ID, which is looked up in the spot
                // talk table. The file name comes from that row and the folder is area. No Last*
                // field is touched on this path.
                TargetScenraioID = -1;

                int AreaTalkID = StoryNo;

                //TableDataから情報集める
                MST_Spot_Talk_TableLineData SpotTalkTableData = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Spot_Talks.GetSpotTalkDataByID(AreaTalkID);

                // An unknown area talk ID logs and stops before any read flag or the sound flag is
                // set.
                if (null == SpotTalkTableData)
                {
                    Debug.Log("<color=red> GoToStorySceneByIDandNo Error cannot not find table item by spot talk id:" + AreaTalkID + "</color>");
                    yield break;
                }

                TargetStoryNo = SpotTalkTableData.GetTalkNo();
                TargetScenarioFileName = SpotTalkTableData.CreateFileName();
                TargetScenarioFilePath = "area";

                Flag_ReadScenarioAreaTalk = 1;

                Flag_TestOnlineStory = 0;
                Flag_LoadScenarioOnline = 1;

                SingletonMonoBehaviour<TotalDataManager>.Instance.Flag_No_Scenario_Sound = Flag_NoSound;

                yield return StartCoroutine(SingletonMonoBehaviour<LoadSceneDataManager>.Instance.ChangeScene("StoryV3"));

                yield break;
            }

            //ストーリーから
            TargetScenraioID = ScenarioID;
            // Table-driven path: any ID other than 0 and -1 lands here.
            TargetStoryNo = StoryNo;
            TargetStorySideFlag = Flag_IsSide;

            // Pads single-digit numbers only: 3 becomes 03, while 12 stays 12.
            string FullStoryNo = TargetStoryNo < 10 ? "0" + TargetStoryNo.ToString() : TargetStoryNo.ToString();

            MST_Scenario_TableLineData ScenarioTableData = null;

            ScenarioTableData = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Scenarios.GetScenarioDataByID(TargetScenraioID);

            if (null == ScenarioTableData)
            {
                Debug.Log("<color=red> GoToStorySceneByIDandNo Error cannot not find scenario by id:" + TargetScenraioID + "</color>");
                yield break;
            }

            // The chapter is always 1 here, so main file names start with main_1_ and unit ones
            // with gs<code>_1_.
            ScenarioChapter = 1;

            Flag_TestOnlineStory = 0;
            Flag_LoadScenarioOnline = 1;

            SingletonMonoBehaviour<TotalDataManager>.Instance.Flag_No_Scenario_Sound = Flag_NoSound;

            // These are written through the singleton instance. LastMainStoryIfSide is set for
            // every scenario type here, not only for main.
            SingletonMonoBehaviour<ScenarioDataManager>.Instance.SetLastScenarioID(ScenarioID);
            SingletonMonoBehaviour<ScenarioDataManager>.Instance.SetLastStoryNo(StoryNo);
            SingletonMonoBehaviour<ScenarioDataManager>.Instance.SetLastMainStoryIfSide(Flag_IsSide);

            ScenarioTypeCode = ScenarioTableData.GetScenarioTypeCode();

            switch (ScenarioTypeCode)
            {
                // Main: story 3 with side flag 1 gives main_1_story_03_side in folder main. Within
                // this switch, only this type updates LastMainStoryNo.
                case (int)ScenarioSaveFileOffsetPerType.Main:     //"main": 本編
                    TargetScenarioFileName = "main_" + ScenarioChapter + "_story_" + FullStoryNo;
                    if (Flag_IsSide == 1)
                    {
                        TargetScenarioFileName += "_side";
                    }

                    TargetScenarioFilePath = "main";
                    SingletonMonoBehaviour<ScenarioDataManager>.Instance.SetLastMainStoryNo(StoryNo);

                    break;

                // Unit: the group code from the table row is reordered for the name, so a group
                // that maps to code 2 gives gs2_1_story_03. LastUnitStoryGroupCode keeps the raw,
                // unreordered code.
                case (int)ScenarioSaveFileOffsetPerType.Unit:     //"unit": ユニット
                    TargetScenarioFileName = "gs" + GetReorderedGroupCode(ScenarioTableData.GetGroupCode()) + "_" + ScenarioChapter + "_story_" + FullStoryNo;
                    if (Flag_IsSide == 1)
                    {
                        TargetScenarioFileName += "_side";
                    }

                    TargetScenarioFilePath = "unit";

                    SingletonMonoBehaviour<ScenarioDataManager>.Instance.SetLastUnitScenarioID(ScenarioID);
                    SingletonMonoBehaviour<ScenarioDataManager>.Instance.SetLastUnitStoryNo(StoryNo);
                    SingletonMonoBehaviour<ScenarioDataManager>.Instance.SetLastUnitStoryGroupCode(ScenarioTableData.GetGroupCode());
                    break;

                // Card story: a missing card row stops the coroutine before the scene change.
                case (int)ScenarioSaveFileOffsetPerType.Affureco:     //"card": アフレコ
                    MST_Character_Card_TableLineData CardData = null;
                    CardData = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Cards.GetCardDataByCardID(ScenarioTableData.GetCardID());

                    if (null == CardData)
                    {
                        Debug.Log("<color=red> GoToStorySceneByIDandNo Error cannot not find card[" + ScenarioTableData.GetCardID() + "]by id:" + TargetScenraioID + "and story no:" + TargetStoryNo + "</color>");
                        yield break;
                    }

                    // The character-based name piece and the rarity suffix form names such as
                    // <cardId>_story_<name>_sr_04.
                    string Collor = SingletonMonoBehaviour<CodeDefManager>.Instance.GetCharaScenarioEnglishNameByCharaID(CardData.GetCharaID());
                    string Level = string.Empty;

                    // A rarity outside N, R, SR and SSR leaves Level empty, which puts two
                    // underscores in a row in the file name.
                    switch (CardData.GetRarity())
                    {
                        case (int)CharaPanelLabelCode.N:
                            Level = "n";
                            break;
                        case (int)CharaPanelLabelCode.R:
                            Level = "r";
                            break;
                        case (int)CharaPanelLabelCode.SR:
                            Level = "sr";
                            break;
                        case (int)CharaPanelLabelCode.SSR:
                            Level = "ssr";
                            break;
                    }

                    //cs_chara_s_yuki_ssr_01    urafr_s_01_chara_s_yuki_ssr_01
                    TargetScenarioFileName = ScenarioTableData.GetCardID() + "_story_" + Collor + "_" + Level + "_" + FullStoryNo;
                    TargetScenarioFilePath = "card";

                    // This type records into the unit Last* fields and never adds a side suffix.
                    SingletonMonoBehaviour<ScenarioDataManager>.Instance.SetLastUnitScenarioID(ScenarioID);
                    SingletonMonoBehaviour<ScenarioDataManager>.Instance.SetLastUnitStoryNo(StoryNo);
                    break;

                // Event: the event number comes from GetEventIDByScenarioID, which falls back to 1
                // when nothing matches. An unmatched scenario's story 2 therefore loads
                // event1_story_02.
                case (int)ScenarioSaveFileOffsetPerType.Event:     //"event": イベント
                    TargetScenarioFileName = "event" + GetEventIDByScenarioID(ScenarioID) + "_story_" + FullStoryNo;
                    if (Flag_IsSide == 1)
                    {
                        TargetScenarioFileName += "_side";
                    }

                    TargetScenarioFilePath = "event";

                    SingletonMonoBehaviour<ScenarioDataManager>.Instance.SetLastEventScenarioID(ScenarioID);
                    SingletonMonoBehaviour<ScenarioDataManager>.Instance.SetLastEventStoryNo(StoryNo);
                    break;
                // Make-debut uses the unit naming and folder but ignores the side flag and does
                // not record a group code.
                case (int)ScenarioSaveFileOffsetPerType.MakeDebut:     //"makedebut": ２００番台以降のユニットイベント　デビュー
                    TargetScenarioFileName = "gs" + GetReorderedGroupCode(ScenarioTableData.GetGroupCode()) + "_" + ScenarioChapter + "_story_" + FullStoryNo;
                    TargetScenarioFilePath = "unit";

                    SingletonMonoBehaviour<ScenarioDataManager>.Instance.SetLastUnitScenarioID(ScenarioID);
                    SingletonMonoBehaviour<ScenarioDataManager>.Instance.SetLastUnitStoryNo(StoryNo);
                    break;
                // Unsupported type: logs and stops. By this point the sound flag, the load flags
                // and the general Last* fields above have already been written.
                default:
                    Debug.Log("<color=red> GoToStorySceneByIDandNo Error Scenario Type Not Support:" + ScenarioTableData.GetScenarioTypeCode() + "</color>");
                    yield break;
            }

            // Set only after the type switch succeeds, so a missing card or an unsupported type
            // leaves it unchanged.
            Flag_ReadScenario = 1;

            //ユーザー名を取得（required）
            if (0 == string.Compare("(ユーザーの名前)", SingletonMonoBehaviour<TotalDataManager>.Instance.playerdatamanager.GetFirstName()))
            {
                yield return StartCoroutine(SingletonMonoBehaviour<TotalDataManager>.Instance.CallAPI.CallPlayerAPI("data", null));
            }

            yield return StartCoroutine(SingletonMonoBehaviour<LoadSceneDataManager>.Instance.ChangeScene("StoryV3"));
        }



        public int GetScenarioCount()
        {
            return Scenarios.Count;
        }
        /// <summary>
        /// Returns null for an absent key instead of throwing.
        /// </summary>
        public ScenarioData GetScenarioByScenarioID(int ID)
        {
            ScenarioData ret = null;

            if (Scenarios.TryGetValue(ID, out ret))
            {
                return ret;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Counts by the type code the server sent, not by the scenario table's type.
        /// </summary>
        public int GetScenarioCountByScenarioTypeCode(int TypeCode)
        {
            int count = 0;

            foreach (ScenarioData D in Scenarios.Values)
            {
                if (D.GetTypeFromServer() == TypeCode)
                {
                    count++;
                }
            }

            return count;
        }

        /// <summary>
        /// Filters by server type, checks Pos against the filtered count, then sorts by ID
        /// ascending. With matching IDs 30, 10 and 20, Pos 1 gives ID 20 and Pos 3 gives null.
        /// </summary>
        public ScenarioData GetScenarioByTypeCodeAndPos(int TypeCode, int Pos)
        {
            List<ScenarioData> TmpList = new List<ScenarioData>();
            TmpList.Clear();

            foreach (ScenarioData D in Scenarios.Values)
            {
                if (D.GetTypeFromServer() == TypeCode)
                {
                    TmpList.Add(D);
                }
            }

            if (Pos < 0 || Pos >= TmpList.Count)
            {
                return null;
            }

            TmpList = TmpList.OrderBy(o => o.GetID()).ToList();

            return TmpList[Pos];
        }

        /// <summary>
        /// Returns the first match in dictionary enumeration order, or null when none matches. That
        /// order is not defined, so if two scenarios share a card ID, either one may come back.
        /// </summary>
        public ScenarioData GetScenarioByCardID(int CardID)
        {
            foreach (ScenarioData D in Scenarios.Values)
            {
                if (D.GetCardID() == CardID)
                {
                    return D;
                }
            }

            return null;
        }

        /// <summary>
        /// Rebuilds the counts from scratch. Scenarios with card ID 0 or with no card row are
        /// skipped, and each opened or recently opened story adds one to its card's character. Two
        /// cards of one character with 2 and 3 such stories give that character 5.
        /// </summary>
        public void CreateOpenedScenarioCountByCharaID()
        {
            CharaIDScenarioOpenedCount.Clear();

            foreach (ScenarioData D in Scenarios.Values)
            {
                if (0 == D.GetCardID())
                {
                    continue;
                }

                MST_Character_Card_TableLineData CardData = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Cards.GetCardDataByCardID(D.GetCardID());

                if (null == CardData)
                {
                    continue;
                }

                // GetStoryByPos sorts the stories on each call, so position j follows ascending
                // story number.
                for (int j = 0; j < D.GetStoryCount(); j++)
                {
                    if (D.GetStoryByPos(j).GetStatus() == (int)ScenarioStatus.ScenarioOpend || D.GetStoryByPos(j).GetStatus() == (int)ScenarioStatus.ScenarioRecently)
                    {
                        if (CharaIDScenarioOpenedCount.ContainsKey(CardData.GetCharaID()))
                        {
                            CharaIDScenarioOpenedCount[CardData.GetCharaID()]++;
                        }
                        else
                        {
                            CharaIDScenarioOpenedCount[CardData.GetCharaID()] = 1;
                        }

                    }
                }


            }
        }

        /// <summary>
        /// Returns 0 for an unknown character, or for any character before the first rebuild.
        /// </summary>
        public int GetOpenedScenarioCountByCharaID(int CharaID)
        {
            if (CharaIDScenarioOpenedCount.ContainsKey(CharaID))
            {
                return CharaIDScenarioOpenedCount[CharaID];
            }

            return 0;
        }

        /// <summary>
        /// Looks up each held scenario's table row by its ID and returns the event ID of the one
        /// whose table scenario ID matches. Returns 1 when none matches or no held scenario has a
        /// table row.
        /// </summary>
        public int GetEventIDByScenarioID(int ScenarioID)
        {
            MST_Scenario_TableLineData ScenarioTableData = null;

            foreach (ScenarioData D in Scenarios.Values)
            {
                ScenarioTableData = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Scenarios.GetScenarioDataByID(D.GetID());

                if (null == ScenarioTableData)
                {
                    continue;
                }

                if (ScenarioTableData.GetScenarioID() == ScenarioID)
                {
                    return D.GetEventID();
                }
            }

            return 1;
        }


        /// <summary>
        /// Empties the scenario dictionary only. The per-character counts and the Last* fields are
        /// kept.
        /// </summary>
        public void Refresh()
        {
            Scenarios.Clear();
        }
        public void Refresh_Info()
        {
            FlagLastScenarioStartAPISucceed = (int)FunctionCallResult.fcrFail;

            LastScenarioID = -1;
            LastStoryNo = -1;

            LastMainStoryNo = -1;
            LastMainStoryIfSide = -1;

            LastUnitScenarioID = -1;
            LastUnitStoryNo = -1;

            LastAffrecoScenarioID = -1;
            LastAffrecoStoryNo = -1;

            LastEventScenarioID = -1;
            LastEventStoryNo = -1;

            LastOffRecordUnit = -1;
        }

        /// <summary>
        /// Logs each scenario ID followed by its stories as number_status, in dictionary order.
        /// </summary>
        public void print()
        {
            foreach (ScenarioData D in Scenarios.Values)
            {
                Debug.Log("Find Scenario:" + D.GetID());

                foreach (StoryData St in D.Stories.Values)
                {
                    Debug.Log("Find Story:" + St.GetNo() + "_" + St.GetStatus());
                }
            }
        }


        /// <summary>
        /// Unlike GetScenarioCountByScenarioTypeCode, this filters by the scenario table's type
        /// code for the converted enum. Scenarios with no table row are dropped, and the result is
        /// sorted by ID.
        /// </summary>
        public List<ScenarioData> GetScenarioListWithCertainType(ScenarioType Type)
        {
            int Code = SingletonMonoBehaviour<CodeDefManager>.Instance.GetIntCodeFromScenarioType(Type);

            List<ScenarioData> ret = new List<ScenarioData>();
            MST_Scenario_TableLineData ScenarioTableData = null;

            ret.Clear();

            foreach (ScenarioData D in Scenarios.Values)
            {
                ScenarioTableData = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Scenarios.GetScenarioDataByID(D.GetID());

                if (null == ScenarioTableData)
                {
                    continue;
                }

                if (ScenarioTableData.GetScenarioTypeCode() == Code)
                {
                    ret.Add(D);
                }
            }

            ret = ret.OrderBy(o => o.GetID()).ToList();

            return ret;
        }

        /// <summary>
        /// Needs both the card-story type from the table and the card ID to match. A scenario with
        /// no table row never matches, and the first hit in dictionary order is returned.
        /// </summary>
        public ScenarioData GetAffurecoScenarioWithCertainCardID(int CardID)
        {
            int Code = SingletonMonoBehaviour<CodeDefManager>.Instance.GetIntCodeFromScenarioType(ScenarioType.CardStory); //アフレコは決まるタイプのシナリオである。 
            MST_Scenario_TableLineData ScenarioTableData = null;

            foreach (ScenarioData D in Scenarios.Values)
            {
                ScenarioTableData = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Scenarios.GetScenarioDataByID(D.GetID());

                if (null == ScenarioTableData)
                {
                    continue;
                }

                if (ScenarioTableData.GetScenarioTypeCode() == Code && D.GetCardID() == CardID)
                {
                    return D;
                }
            }

            return null;
        }

        /// <summary>
        /// Replaces both dictionaries with new ones, dropping any held data, then resets contents
        /// and the Last* fields.
        /// </summary>
        public void Initialize()
        {
            Scenarios = new Dictionary<int, ScenarioData>();
            CharaIDScenarioOpenedCount = new Dictionary<int, int>();

            Refresh();
            Refresh_Info();
        }
        public void SetLastScenarioID(int inLastScenarioID)
        {
            LastScenarioID = inLastScenarioID;
        }
        public int GetLastScenarioID()
        {
            return LastScenarioID;
        }
        public void SetLastStoryNo(int inLastStoryNo)
        {
            LastStoryNo = inLastStoryNo;
        }
        public int GetLastStoryNo()
        {
            return LastStoryNo;
        }
        public void SetFlagLastScenarioStartAPISucceed(int inFlagLastScenarioStartAPISucceed)
        {
            FlagLastScenarioStartAPISucceed = inFlagLastScenarioStartAPISucceed;
        }
        public int GetFlagLastScenarioStartAPISucceed()
        {
            return FlagLastScenarioStartAPISucceed;
        }
        public void SetLastMainStoryNo(int inLastMainStoryNo)
        {
            LastMainStoryNo = inLastMainStoryNo;
        }
        public int GetLastMainStoryNo()
        {
            return LastMainStoryNo;
        }
        public void SetLastMainStoryIfSide(int inLastMainStoryIfSide)
        {
            LastMainStoryIfSide = inLastMainStoryIfSide;
        }
        public int GetLastMainStoryIfSide()
        {
            return LastMainStoryIfSide;
        }
        public void SetLastUnitScenarioID(int inLastUnitScenarioID)
        {
            LastUnitScenarioID = inLastUnitScenarioID;
        }
        public int GetLastUnitScenarioID()
        {
            return LastUnitScenarioID;
        }
        public void SetLastUnitStoryNo(int inLastUnitStoryNo)
        {
            LastUnitStoryNo = inLastUnitStoryNo;
        }
        public int GetLastUnitStoryNo()
        {
            return LastUnitStoryNo;
        }
        public void SetLastUnitStoryGroupCode(int inLastUnitStoryGroupCode)
        {
            LastUnitStoryGroupCode = inLastUnitStoryGroupCode;
        }
        public int GetLastUnitStoryGroupCode()
        {
            return LastUnitStoryGroupCode;
        }
        public void SetLastAffrecoScenarioID(int inLastAffrecoScenarioID)
        {
            LastAffrecoScenarioID = inLastAffrecoScenarioID;
        }
        public int GetLastAffrecoScenarioID()
        {
            return LastAffrecoScenarioID;
        }
        public void SetLastAffrecoStoryNo(int inLastAffrecoStoryNo)
        {
            LastAffrecoStoryNo = inLastAffrecoStoryNo;
        }
        public int GetLastAffrecoStoryNo()
        {
            return LastAffrecoStoryNo;
        }
        public void SetLastEventScenarioID(int inLastEventScenarioID)
        {
            LastEventScenarioID = inLastEventScenarioID;
        }
        public int GetLastEventScenarioID()
        {
            return LastEventScenarioID;
        }
        public void SetLastEventStoryNo(int inLastEventStoryNo)
        {
            LastEventStoryNo = inLastEventStoryNo;
        }
        public int GetLastEventStoryNo()
        {
            return LastEventStoryNo;
        }
        public void SetLastOffRecordUnit(int inLastOffRecordUnit)
        {
            LastOffRecordUnit = inLastOffRecordUnit;
        }
        public int GetLastOffRecordUnit()
        {
            return LastOffRecordUnit;
        }
    }

    /// <summary>
    /// Status values are compared against ScenarioStatus codes in this file. All three fields are
    /// -1 after Refresh.
    /// </summary>
    public class StoryData
    {
        private int No;
        private int Status;
        private int SideStoryStatus;

        public StoryData()
        {
            Refresh();
        }

        public void Refresh()
        {
            No = -1;
            Status = -1;
            SideStoryStatus = -1;
        }
        public void SetNo(int inNo)
        {
            No = inNo;
        }
        public int GetNo()
        {
            return No;
        }
        public void SetStatus(int inStatus)
        {
            Status = inStatus;
        }
        public int GetStatus()
        {
            return Status;
        }
        public void SetSideStoryStatus(int inSideStoryStatus)
        {
            SideStoryStatus = inSideStoryStatus;
        }
        public int GetSideStoryStatus()
        {
            return SideStoryStatus;
        }
    }

    /// <summary>
    /// Per-scenario record whose Stories dictionary is keyed by an int that GetStoryByStoryNo
    /// treats as the story number.
    /// </summary>
    public class ScenarioData
    {
        private int TypeFromServer;
        private int ID;
        private int GroupCode;
        private int CardID;
        private int ObtainedFlag;
        private int ClassUpFlag;
        private int EventID;
        private string OpenedTime;
        private int OpeningFlag;
        private int RankingEndFlag;

        public Dictionary<int, StoryData> Stories;


        /// <summary>
        /// Initialize must run before Refresh, which calls Clear on Stories.
        /// </summary>
        public ScenarioData() : base()
        {
            Initialize();
            Refresh();
        }

        public int GetStoryCount()
        {
            return Stories.Count;
        }

        /// <summary>
        /// Counts stories whose status is opened or recently opened. Other statuses, including the
        /// -1 default, are not counted.
        /// </summary>
        public int GetReadableCount()
        {
            int count = 0;

            foreach (StoryData D in Stories.Values)
            {
                if (D.GetStatus() == (int)ScenarioStatus.ScenarioOpend || D.GetStatus() == (int)ScenarioStatus.ScenarioRecently)
                {
                    count++;
                }
            }

            return count;
        }

        public StoryData GetStoryByStoryNo(int No)
        {
            StoryData ret = null;

            if (Stories.TryGetValue(No, out ret))
            {
                return ret;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Checks Pos before sorting. Each call copies and sorts all stories by number, so stories
        /// 7, 2 and 5 at Pos 0 give story 2.
        /// </summary>
        public StoryData GetStoryByPos(int Pos)
        {
            List<StoryData> TmpList = new List<StoryData>();

            if (Pos < 0 || Pos >= Stories.Count)
            {
                return null;
            }

            TmpList = Stories.Values.ToList().OrderBy(o => o.GetNo()).ToList();

            return TmpList[Pos];
        }

        public void Initialize()
        {
            Stories = new Dictionary<int, StoryData>();
        }

        /// <summary>
        /// Zeroes every field rather than using -1 as StoryData does, and empties Stories while
        /// keeping the same dictionary object.
        /// </summary>
        public void Refresh()
        {
            TypeFromServer = 0;
            ID = 0;
            GroupCode = 0;
            CardID = 0;
            ObtainedFlag = 0;
            ClassUpFlag = 0;
            EventID = 0;
            OpenedTime = string.Empty;
            OpeningFlag = 0;
            RankingEndFlag = 0;

            Stories.Clear();
        }
        public void SetTypeFromServer(int inTypeFromServer)
        {
            TypeFromServer = inTypeFromServer;
        }
        public int GetTypeFromServer()
        {
            return TypeFromServer;
        }
        public void SetID(int inID)
        {
            ID = inID;
        }
        public int GetID()
        {
            return ID;
        }
        public void SetGroupCode(int inGroupCode)
        {
            GroupCode = inGroupCode;
        }
        public int GetGroupCode()
        {
            return GroupCode;
        }
        public void SetCardID(int inCardID)
        {
            CardID = inCardID;
        }
        public int GetCardID()
        {
            return CardID;
        }
        public void SetObtainedFlag(int inObtainedFlag)
        {
            ObtainedFlag = inObtainedFlag;
        }
        public int GetObtainedFlag()
        {
            return ObtainedFlag;
        }
        public void SetClassUpFlag(int inClassUpFlag)
        {
            ClassUpFlag = inClassUpFlag;
        }
        public int GetClassUpFlag()
        {
            return ClassUpFlag;
        }
        public void SetEventID(int inEventID)
        {
            EventID = inEventID;
        }
        public int GetEventID()
        {
            return EventID;
        }
        public void SetOpenedTime(string inOpenedTime)
        {
            OpenedTime = inOpenedTime;
        }
        public string GetOpenedTime()
        {
            return OpenedTime;
        }
        public void SetOpeningFlag(int inOpeningFlag)
        {
            OpeningFlag = inOpeningFlag;
        }
        public int GetOpeningFlag()
        {
            return OpeningFlag;
        }
        public void SetRankingEndFlag(int inRankingEndFlag)
        {
            RankingEndFlag = inRankingEndFlag;
        }
        public int GetRankingEndFlag()
        {
            return RankingEndFlag;
        }
    }
}
