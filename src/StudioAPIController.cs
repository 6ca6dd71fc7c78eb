/*
 * Drives the studio hub screen: it reads keyed data through TakeData, fills the stage list, stage
 * details, audition rival panels, league rewards and skill windows, and loads the play or audition
 * scene. Start takes the three data services from TotalDataManager. SetStartDelay then awaits the
 * episode list, the rank update and sprite preloading in that order, because later steps read
 * EpisodeID, NowEventID and the sprite arrays those fill. Buff timers are seeded by SetNowTime or
 * BGReturn into shared minute and second fields, which the self-restarting TimeCounter coroutines
 * count down once per second. Many methods share per-selection fields such as StageID,
 * StaminaDown, RivalID and PartyNo, so a detail or rival view has to be opened before the start
 * action that reads them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Data;
using fentaNor;
using V2Data;
using V2Load;
using DG.Tweening;

/// <summary>
/// Scene controller that owns the UI references below. It also expects a PlayerRankController on
/// the same GameObject, because SetStartDelay fetches one with GetComponent.
/// </summary>
public class StudioAPIController : MonoBehaviour
{
    public GameObject EtudeButton;
    /// <summary>
    /// EventConfirm starts its SetEvent coroutine only when an event episode is active.
    /// </summary>
    [SerializeField] EventController eventController;
    /// <summary>
    /// PureConfirm starts its GetDeckData coroutine during SetStartDelay.
    /// </summary>
    [SerializeField] PuReDeckController pureController;
    /// <summary>
    /// Hidden by EventConfirm when no event runs. EventBase holds the Completed progress text and
    /// the Button/Mark that FeverHappyDecision turns on.
    /// </summary>
    [SerializeField] GameObject EventButton;
    [SerializeField] Image EventBase;
    public GameObject StudioList;
    public GameObject EventGameobject;
    public Image Background;
    public Image TopBG;
    public Image RankingBG;
    /// <summary>
    /// Countdown labels come in three copies. Mtext1/3/5 with Stext1/3/5 show the G1 fever timer
    /// written by TimeDisplay1, and Mtext2/4/6 with Stext2/4/6 show the happy timer written by
    /// TimeDisplay2.
    /// </summary>
    public Text Mtext1;
    public Text Stext1;
    public Text Mtext2;
    public Text Stext2;
    public Text Mtext3;
    public Text Stext3;
    public Text Mtext4;
    public Text Stext4;
    public Text Mtext5;
    public Text Stext5;
    public Text Mtext6;
    public Text Stext6;
    /// <summary>
    /// MtextA/StextA show the audition fever timer. The MtextP pair and the MtextP1 pair both show
    /// the PuRe timer.
    /// </summary>
    public Text MtextA;
    public Text StextA;
    public Text MtextP;
    public Text StextP;
    public Text MtextP1;
    public Text StextP1;
    public CardListDirector CardListdirector;
    public UnitEditor Uniteditor;
    public UnitNameInput Unitnameinput;
    /// <summary>
    /// Supplies current stamina to G1Start, ReStartImpro and AuditionStart, and is passed on to the
    /// shortage window.
    /// </summary>
    [SerializeField] PlayerRankController PlayerData;
    /// <summary>
    /// Party display widgets; SetlastParty1 and SetlastParty2 show the last party number stored for
    /// G1 and G2.
    /// </summary>
    [SerializeField] UnitTab2 G1partySet;
    [SerializeField] UnitTab2 G2partySet;
    /// <summary>
    /// EpisodeCount1 bounds the regular-episode loop in SetEtudeListAPI, so it must stay within the
    /// 8 slots of EpisodeID and the 10 slots of Episode and EpisodeIDList.
    /// </summary>
    int EpisodeCount1;
    int EpisodeCount2;
    int EpisodeCount3;
    /// <summary>
    /// Loop values in the weekly loop of SetEtudeListAPI. WeekCode indexes the seven WeekEpisode
    /// and WeekButton entries, so it must be 0–6.
    /// </summary>
    int WeekCode;
    int WeekID;
    //日付用変数
    string NowTime;        //現在日時、フルを代入
    /// <summary>
    /// NowTime and all four end-time strings go through DateTime.Parse and are subtracted from
    /// NowTime, so they must share a parsable format.
    /// </summary>
    string G1FeverEndTime;       //フィーバー終了日時
    string G1HappyEndTime;       //ハピタイ終了時刻
    string G2FeverEndTime;      //フィーバー終了時刻
    string PuReEndTime;   //PuRe終了時刻
    string EpisodeName;        //エピソ名
    /// <summary>
    /// Set by SetStageAPI from EpisodeID[EpisodeIndex] and reused by StageDetailSet to look up the
    /// chosen stage, so a stage list must be opened before any stage detail.
    /// </summary>
    int CurrentImpro1;           //現在活性化エピ
    /// <summary>
    /// These status codes are 1-based indexes into IFeverbuff, IHappybuff and Abuff; 0 leaves the
    /// matching mark hidden.
    /// </summary>
    int G1FeverStatusCode; //エピフィーバー状態
    int G1HappyStatusCode; //エピ本番状態
    int G2FeverStatusCode; //オーディフィーバー状態
    /// <summary>
    /// SetNowTime and BGReturn write these remaining-time fields and the TimeCounter coroutines
    /// count them down. Rewriting them resynchronises counters that are already running without
    /// restarting them.
    /// </summary>
    int Minute1;                   //分
    int Second1;                   //秒
    int Minute2;
    int Second2;
    int MinuteA;
    int SecondA;
    int MinuteP;
    int SecondP;
    /// <summary>
    /// A nonzero value takes over the G1 marks in FeverHappyDecision and indexes IHavenbuff
    /// 1-based.
    /// </summary>
    int G1EuphoriaStatus;          //エピ絶頂
    /// <summary>
    /// A value of 0 lets G1PlayingConfirmDelay open the stage list; 1 shows the resume confirmation
    /// instead.
    /// </summary>
    public int G1PlayingFlag;             //イベント内でプレイ中フラグ
    public int G1PartyNo;                 //イベント内編成番号
    int GroupCode;
    int G2WinsCount;
    /// <summary>
    /// After SetEtudeListAPI the leading slots hold the remapped regular episodes, slot 6 the first
    /// weekly episode and slot 7 the event episode. The code treats a value of 15 or more in slot 7
    /// as a running event.
    /// </summary>
    int[] EpisodeID = { 2, 4, 5, 1, 3, 6, 7, 8 };                      //データベースからエピソIDを取得
    /// <summary>
    /// 1-based positions read for each regular episode; each one picks an entry from the initial
    /// EpisodeID table.
    /// </summary>
    int[] EpisodeIDList = new int[10];                            //現在解放されたスタジオステージをリスト化
    /// <summary>
    /// Episode ID of the chosen audition. CallAuditionReadyAPI sets it, and SetAuditionDataStart
    /// sends it as EpisodeIDSetting.
    /// </summary>
    public int CurrentAudition = 2;
    /// <summary>
    /// Five group sprites filled by endLoadSprites. They are indexed directly by a rival's group
    /// code, so codes must be 0–4.
    /// </summary>
    [SerializeField] Sprite[] AuditionBox = new Sprite[5];
    
    /// <summary>
    /// The Episode rows below are filled by SetEtudeListAPI and indexed like the regular-episode
    /// slots of EpisodeID.
    /// </summary>
    [HeaderAttribute("StudioSelection")]
    public GameObject[] Episode = new GameObject[10];

    /// <summary>
    /// One looping DOTween sequence per audition deck, built by LeaderBonusAnimation.
    /// </summary>
    DG.Tweening.Sequence[] seq = new DG.Tweening.Sequence[5];

    /// <summary>
    /// endLoadSprites gives slots 0–13 the icons studio_icon_1 to studio_icon_14 and slot 14 the
    /// icon of the event episode in EpisodeID[7].
    /// </summary>
    public Image[] EpisodeIcon = new Image[15];

    /// <summary>
    /// Indexed by WeekCode. Only slots that have a weekly episode are activated, together with the
    /// matching WeekButton.
    /// </summary>
    public GameObject[] WeekEpisode = new GameObject[7];

    public GameObject[] WeekButton = new GameObject[7];

    /// <summary>
    /// SetStageAPI indexes these three arrays by episode ID minus 1, with IDs above 14 clamped to
    /// slot 13. endLoadSprites fills them from asset numbers that do not match the slot order.
    /// </summary>
    public Sprite[] BaseSprite = new Sprite[13];

    public Sprite[] IconSprite = new Sprite[13];

    public Sprite[] NameSprite = new Sprite[13];

    /// <summary>
    /// Banner for normal stage IDs 1–30, stored at StageID-1.
    /// </summary>
    public Sprite[] HostButtonSpriteNormal = new Sprite[30];

    /// <summary>
    /// Banner for weekly stage IDs from 10001, stored at StageID-10001.
    /// </summary>
    public Sprite[] HostButtonSpriteWeek = new Sprite[22];

    /// <summary>
    /// The current event's four banners, stored at StageID minus that event's first stage ID.
    /// </summary>
    public Sprite[] HostButtonSpriteEvent = new Sprite[10];

    /// <summary>
    /// Card frames for rarities 1–4, stored at rarity-1.
    /// </summary>
    public Sprite[] CardFrame = new Sprite[4];

    /// <summary>
    /// Item frames at rarity-1; SetItem's fallback case picks index 3.
    /// </summary>
    public Sprite[] itemFrame = new Sprite[4];

    /// <summary>
    /// Audition fever mark sprites, indexed by G2FeverStatusCode-1, so codes 1–3.
    /// </summary>
    public Sprite[] Abuff = new Sprite[3];

    /// <summary>
    /// This array and the two below each hold two sprites, for status codes 1 and 2.
    /// </summary>
    public Sprite[] IFeverbuff = new Sprite[2];

    public Sprite[] IHappybuff = new Sprite[2];

    public Sprite[] IHavenbuff = new Sprite[2];

    /// <summary>
    /// When an audition opens, every element gets ShowBonusFlag(CurrentAudition), so all 25 must be
    /// assigned.
    /// </summary>
    public UnitCard[] _UnitCard = new UnitCard[25];

    /// <summary>
    /// Member card UIDs of the five Etude parties, five slots each, filled by StageDetailSet.
    /// </summary>
    int[,] DeckMemberID = new int[5, 5];

    /// <summary>
    /// The stage list panel below has rows Main/ScrollView/Viewport/Content/StageN, with N starting
    /// at 1, which SetStageAPI fills.
    /// </summary>
    [HeaderAttribute("StageSelection")]
    public GameObject EtudeList1;

    /// <summary>
    /// SetStageAPI overwrites the per-stage fields from here down for every row, then
    /// StageDetailSet overwrites them for the chosen stage. G1Start relies on the StageID and
    /// StaminaDown left by the last detail view.
    /// </summary>
    int StageCount;

    int StageID;

    int StageStatus;

    int Proficiency;

    int ClearCount;

    int HighScore;

    int TotalCount;

    int ArchievedMissionsCount;

    int ArchievedMission;

    int CharaCardID;

    int StaminaDown;

    int ElementCode;

    string HighScoreEvaluation;

    string HostName;

    /// <summary>
    /// Grade sprites. A, B, C, S, SS and SSS map to indices 0, 1, 2, 3, 4 and 5.
    /// </summary>
    public Sprite[] BestScore = new Sprite[6];

    /// <summary>
    /// Element icons stored at ElementCode-1, so codes must be 1–4.
    /// </summary>
    public Sprite[] Attribute = new Sprite[4];

    public Text[] AuditionLevel = new Text[10];

    public Slider[] AuditionSlider = new Slider[10];

    public Text[] AuditionExp = new Text[10];

    public Text[] AuditionProficiency = new Text[10];

    /// <summary>
    /// Each rival array holds three slots; slot i belongs to rival i+1.
    /// </summary>
    public Text[] RivalRank = new Text[3];

    public Text[] LeagueClass = new Text[3];

    public Image[] LeagueGroup = new Image[3];

    public Text[] RivalParamTotal = new Text[3];

    public Text[] NickName = new Text[3];

    public Image[] RivalIcon = new Image[3];

    /// <summary>
    /// SetAuditionDataReady picks one of these five labels per rival by league class: up to 4 gives
    /// index 0, 5–9 gives 1, 10–14 gives 2, 15–19 gives 3, and 20 or more gives 4.
    /// </summary>
    string[] ClassName = { "ジュニア", "レギュラー", "エース", "スター", "クラウン" };

    /// <summary>
    /// Rival parameter totals; only the first three of the five slots are written.
    /// </summary>
    int[] TotalParam = new int[5];

    /// <summary>
    /// Five card icons per side, filled by TeamInformation.
    /// </summary>
    public Image[] PlayerImage = new Image[5];

    public Image[] RivalImage = new Image[5];

    /// <summary>
    /// Written by SetAuditionDataReady and read back by TeamInformation at RivalIndex-1.
    /// </summary>
    int[] RivalLeagueClass = new int[3];

    /// <summary>
    /// Indexed by a link skill's ParamCode 0–3. Each entry ends with a space so the effect value
    /// can follow it directly.
    /// </summary>
    string[] LinkSkillParam = { "全て ", "Voice ", "Act ", "Sense " };

    /// <summary>
    /// The detail panel below is shown by StageDetailSet and hidden again on reset.
    /// </summary>
    [HeaderAttribute("StageDetail")]
    public GameObject EtudeList2;

    /// <summary>
    /// Keys that BGReturn passes to CallPlayerAPI.
    /// </summary>
    List<string> Params = new List<string>();

    /// <summary>
    /// These lists hold audition party data for PlayerSkilllDelay, which clears and refills them on
    /// each call. PuReSkilllDelay and RivalSkillDelay use local arrays with the same names instead.
    /// </summary>
    List<int> SkillCardUID= new List<int>();

    List<int> SkillCardID = new List<int>();

    List<int> SkillCharaID = new List<int>();

    List<int> SkillClassUp = new List<int>();

    /// <summary>
    /// G1Start disables it once a start request is sent.
    /// </summary>
    [SerializeField] Button G1StartBtn;

    /// <summary>
    /// currentPage is zero-based; adding 1 gives the 1-based Etude party number.
    /// </summary>
    public PageChange PageChangeEtude;

    /// <summary>
    /// Lucky occurrence percentage shown in the stage detail.
    /// </summary>
    int LuckyRate;

    int CurrentPartyNo;

    /// <summary>
    /// The audition page below has MainPage/Deck/.../DeckN children that LeaderBonusAnimation
    /// animates.
    /// </summary>
    [HeaderAttribute("AuditionReady")]
    public GameObject StudioPVP;

    /// <summary>
    /// Five class badges, chosen by the same class ranges as ClassName.
    /// </summary>
    [SerializeField] Sprite[] ClassSprite = new Sprite[5];

    /// <summary>
    /// Five reward groups. Each needs at least twelve children for SetGroupReward, and
    /// SetLeagueAhcieve creates twelve.
    /// </summary>
    [SerializeField] GameObject[] GroupContainer = new GameObject[5];

    [SerializeField] Image[] GroupIcon = new Image[5];

    /// <summary>
    /// The five result drop group IDs of the chosen audition episode, rebuilt by SetGroupReward.
    /// </summary>
    List<int> DropGroupID = new List<int>();

    public GameObject RivalConfirm;

    /// <summary>
    /// Read in SetEtudeListAPI. A value of 0 or less makes SetLeagueAhcieve return without building
    /// rewards.
    /// </summary>
    int LeagueID;

    int LastLeagueID;

    int LeaguePoint;

    /// <summary>
    /// The player's league class, compared against classes 1–20 by SetLeagueAhcieve.
    /// </summary>
    int Class;

    /// <summary>
    /// A value of 1 means the league has closed: the audition entry is covered and TestLeagueID
    /// does not start an audition.
    /// </summary>
    int FlagLeagueClosed;

    public GameObject Popup;

    /// <summary>
    /// The 1-based rival chosen in TeamInformation; RivalSkillDelay reads it and
    /// SetAuditionDataStart sends it.
    /// </summary>
    int RivalID;

    /// <summary>
    /// 1-based party number, taken from whichever PageChange the last caller used.
    /// </summary>
    int PartyNo;

    int RivalsCount;

    int PartyCount;

    public PageChange PageChangeAudition;

    public Text PlayerTotalText;

    public Text RivalTotalText;

    /// <summary>
    /// The chosen rival's league class; it selects the league icon in TeamInformation.
    /// </summary>
    int RivalLeagueclass;

    /// <summary>
    /// Instantiated under this object whenever stamina is too low; its IPAPWindowController is then
    /// set up for IP or AP.
    /// </summary>
    public GameObject ipap_lack_win_prefab;
    [SerializeField]
    ScrollSnapDeck ScrollSnap;

    /// <summary>
    /// Read only when EpisodeID[7] is 15 or more, otherwise it stays 0. It goes into event sprite
    /// names and sets how many studio icons are loaded.
    /// </summary>
    int NowEventID;

    /// <summary>
    /// TakeData, Caller and SetData are assigned from the TotalDataManager singleton in Start and
    /// must be set before any other method here runs.
    /// </summary>
    TotalDataTake TakeData;

    APICall Caller;

    TotalDataSet SetData;
    
    /// <summary>
    /// Limits the PuReOver popup to one opening per controller instance.
    /// </summary>
    bool PuReOverFlage;

    [SerializeField] Image RivalBG;
    [SerializeField] Image PlayerBase;
    [SerializeField] Image RivalBase;

    /// <summary>
    /// Last stamina values read before a start check.
    /// </summary>
    int RemainedIP = 0;
    int RemainedAP = 0;

    /// <summary>
    /// Sums of the sub-unit Prac parameters from SubUnitDelay, reset to 0 on each call.
    /// </summary>
    public int TotalP1;
    public int TotalP2;
    public int TotalP3;

    /// <summary>
    /// Template rows. Each skill coroutine hides every child of its template's parent, the template
    /// included, and adds one active copy per link skill.
    /// </summary>
    [SerializeField] GameObject PuReSkill;
    [SerializeField] GameObject RivalSkill;
    [SerializeField] GameObject Skill;
    /// <summary>
    /// Locked while CallAuditionReadyAPIwait refreshes rivals and for four seconds after.
    /// </summary>
    [SerializeField] Button ResetButton;
    /// <summary>
    /// Templates that SetLeagueAhcieve copies 20 times each, once per league class.
    /// </summary>
    [SerializeField] GameObject OverBarTemp;
    [SerializeField] GameObject AchievedBarTemp;
    /// <summary>
    /// Template copied twelve times into each GroupContainer.
    /// </summary>
    [SerializeField] GameObject ItemBase;
    /// <summary>
    /// Active while FlagLeagueClosed is 1.
    /// </summary>
    [SerializeField] GameObject AuditionCover;
    [SerializeField] GameObject LeaguOverWindow;

    /// <summary>
    /// Takes the three data services first, because every coroutine started from SetStartDelay
    /// reads through them.
    /// </summary>
    void Start()
    {
        Caller = SingletonMonoBehaviour<TotalDataManager>.Instance.CallAPI;
        TakeData = SingletonMonoBehaviour<TotalDataManager>.Instance.TakeData;
        SetData = SingletonMonoBehaviour<TotalDataManager>.Instance.SetData;
        StartCoroutine(SetStartDelay());
    }

    /// <summary>
    /// Runs the opening sequence. SetNowTime and ChangeBackground start without being awaited. The
    /// episode list, the rank update and sprite preloading are awaited in order, because later
    /// steps read the EpisodeID values and sprite arrays they fill.
    /// </summary>
    public IEnumerator SetStartDelay(){
        StartCoroutine(SetNowTime());
        StartCoroutine(ChangeBackground(null));
        yield return StartCoroutine(SetEtudeListAPI());
        // GetComponent needs a PlayerRankController on this same GameObject.
        yield return StartCoroutine(GetComponent<PlayerRankController>().UpdateUserRankShortNotCallAPI());
        FromDorm();
        LeaderBonusAnimation();
        Unitnameinput.GetUnitName();
        // After SetEtudeListAPI, EpisodeID[7] holds the event episode; below 15, NowEventID stays
        // 0.
        if(EpisodeID[7] >= 15) NowEventID = TakeData.TakeInt("PlayerBasicInfo", "EventID");
        // Awaited before EventConfirm because the sprites it loads include event banners and
        // backgrounds built from EpisodeID[7] and NowEventID.
        yield return StartCoroutine(SetStageImage());
        // The same threshold of 15 decides whether the event button is hidden.
        EventConfirm(EpisodeID[7] < 15);
        PureConfirm();
        SetLeagueAhcieve();
        StartCoroutine(StudioTutorial());
    }

    //編成画面へ、ドームより
    public void FromDorm(){
        // contentID is set before preload starts, so the coroutine sees the new value on its first
        // run, which happens inside StartCoroutine. preload is not awaited.
        CardListdirector.contentID = 4;
        Uniteditor.Load();
        StartCoroutine(CardListdirector.preload());
        Uniteditor.UpdateShownInfos();
        Uniteditor.inRegularStudio = true;
        // The card list hides its bonus display only while an event is held.
        if(Uniteditor.eventHeld) CardListdirector.HideBonus();
    }

    public void SetlastParty1() {
        int No = TakeData.TakeInt("PlayerGameInfo", "G1PartyNo");
        G1partySet.SetUpShownUnit(No);
    }

    public void SetlastParty2() {
        int No = TakeData.TakeInt("PlayerGameInfo", "G2PartyNo");
        G2partySet.SetUpShownUnit(No);
    }

    // Event Button Setup

    public void EventConfirm(bool IsEventClosed) {
        // IsEventClosed comes from EpisodeID[7] < 15. When it is true the button is hidden and
        // nothing else runs.
        if (IsEventClosed) {
            EventButton.SetActive(false);
        }
        else {
            // ToEventTop works as a one-shot request: a value of 1 opens the event top, and
            // resetting it to 0 makes the next visit open the normal list.
            if (PlayerPrefs.GetInt("ToEventTop") == 1) {
                ToeventTop();
                PlayerPrefs.SetInt("ToEventTop" ,0);
            }
            // The event episode's progress value is shown with a percent sign appended.
            string Completed = TakeData.Take("EtudeEpisodeInfo", EpisodeID[7].ToString(), "Progress");
            EventBase.transform.Find("Completed").GetComponent<Text>().text = Completed + "%";
            StartCoroutine(eventController.SetEvent());
        }
    }

    public void ToeventTop() {
        // Swaps the studio list for the event page. G1PlayingConfirmDelay restores the MainButton
        // and Rank siblings hidden here.
        EventGameobject.SetActive(true);
        RankingBG.gameObject.SetActive(true);
        StudioList.SetActive(false);
        StudioList.transform.parent.Find("MainButton").gameObject.SetActive(false);
        StudioList.transform.parent.Find("Rank").gameObject.SetActive(false);
    }

    // PuRe Deck Setup

    public void PureConfirm() {
        // The deck data loads in its own coroutine and is not awaited.
        StartCoroutine(pureController.GetDeckData());
    }

    //スタジオステージ情報のバック

    public IEnumerator SetEtudeListAPI(){
        // Reads the episode list status, runs the audition-ready request once per
        // AuditionDataManager flag, then fills the regular and weekly episode rows. Nearly every
        // later step reads the EpisodeID slots written here, which is why SetStartDelay awaits
        // this coroutine first.
        EpisodeCount1 = TakeData.TakeInt("EtudeListStatusInfo","EpisodeCountWithTypeCode",null,"1");
        Class = TakeData.TakeInt("EtudeListStatusInfo","ClassInfo","Class");
        G2WinsCount = TakeData.TakeInt("PlayerGameInfo", "G2WinsCount");
        // Capped so the wins text stays within four digits; for example, 12000 is shown as 9999.
        if(G2WinsCount > 9999) G2WinsCount = 9999;
        LeagueID = TakeData.TakeInt("EtudeListStatusInfo","LeagueID");
        // The AuditionReady request runs only while the manager's flag is 0. Setting it to 1
        // afterwards stops later visits from repeating it; those visits only log the flag.
        if(SingletonMonoBehaviour<AuditionDataManager>.Instance.GetG2ReadyAPIFlag() == 0){
            yield return StartCoroutine(Caller.CallAuditionReadyAPI(LeagueID));
            SingletonMonoBehaviour<AuditionDataManager>.Instance.SetG2ReadyAPIFlag(1);
        }
        else{
            Debug.LogError("Have gone Studio!!! Flag is:"
                        + SingletonMonoBehaviour<AuditionDataManager>.Instance.GetG2ReadyAPIFlag(), this);
        }
        G1PlayingFlag = TakeData.TakeInt("PlayerGameInfo","G1PlayingFlag");
        G1PartyNo = TakeData.TakeInt("PlayerGameInfo","G1PartyNo");
        FlagLeagueClosed = TakeData.TakeInt("AuditionReadyBasicInfo","FlagLeagueClosed");
        // Covers the audition entry while the league is closed.
        AuditionCover.SetActive(FlagLeagueClosed == 1);
        Debug.Log("LeagueID : " + LeagueID);
        Debug.Log("EpisodeCount1 is :" + EpisodeCount1);

        // A copy of the initial table. Reading from it keeps remapped values written earlier in
        // this loop from feeding later lookups.
        int[] baseEpisodeID = (int[])EpisodeID.Clone();
        for(int i = 0; i < EpisodeCount1; i++){
            // With the initial table {2,4,5,1,3,6,7,8}, a position of 4 in slot 0 gives
            // EpisodeID[0] = baseEpisodeID[3] = 1.
            EpisodeIDList[i] = TakeData.TakeInt("EtudeListStatusInfo", "EpisodeIDWithTypeCode", "" + i, "1");
            // Each slot i takes the value the original table held at position
            // EpisodeIDList[i]-1, so the result does not depend on the server's order. An index
            // above 8 leaves the array.
            EpisodeID[i] = baseEpisodeID[EpisodeIDList[i] - 1];
            Debug.Log("EpisodeID is " + EpisodeID[i]);
            Debug.Log("EpisodeName is : " + TakeData.Take("EtudeEpisodeTableData","" + EpisodeID[i],"EpisodeName"));
            string Compelete = TakeData.Take("EtudeEpisodeInfo",EpisodeID[i].ToString(),"Progress");
            // The episode's group code selects which unit rank appears on its row.
            GroupCode = TakeData.TakeInt("EtudeEpisodeTableData","" + EpisodeID[i],"GroupCode");
            Episode[i].transform.Find("UnitRank").GetComponent<Text>().text = TakeData.Take("PlayerBasicInfo", "UnitRankInfo", "Rank", "" + GroupCode);
            Episode[i].transform.Find("Completed").GetComponent<Text>().text = Compelete + "%";
        }
        // Slots 6 and 7 are overwritten with the first weekly (type 2) and first event (type 3)
        // episode IDs. Slot 7 then decides the event branch in SetStartDelay.
        EpisodeID[6] = TakeData.TakeInt("EtudeListStatusInfo","EpisodeIDWithTypeCode","0","2");
        EpisodeID[7] = TakeData.TakeInt("EtudeListStatusInfo","EpisodeIDWithTypeCode","0","3");
        Debug.Log("<color=Cyan>EpisodeID is " + EpisodeID[7] + "</color>");

        EpisodeCount2 = TakeData.TakeInt("EtudeListStatusInfo","EpisodeCountWithTypeCode",null,"2");

        // Each weekly episode turns on the fixed slot given by its WeekCode. Slots with no weekly
        // episode keep their scene state.
        for(int i = 0; i < EpisodeCount2; i++){
            WeekID = TakeData.TakeInt("EtudeListStatusInfo","EpisodeIDWithTypeCode",""+i,"2");
            WeekCode = TakeData.TakeInt("EtudeEpisodeTableData",WeekID.ToString(),"WeekCode");
            Debug.Log("WeekID  is " + WeekID);
            Debug.Log("WeekCode is " + WeekCode);
            // Each weekly entry shows the progress of the WeekID just read.
            string WeekCompelete = TakeData.Take("EtudeEpisodeInfo",WeekID.ToString(),"Progress");
            WeekEpisode[WeekCode].GetComponentInChildren<Text>().text = WeekCompelete + "%";
            WeekEpisode[WeekCode].SetActive(true);
            WeekButton[WeekCode].SetActive(true);
        }
    }

    public void SetStage(int EpisodeIndex) {
        // Runs the list fill as a coroutine so button handlers can call it directly.
        StartCoroutine(SetStageAPI(EpisodeIndex));
    }

    /// <summary>
    /// Fills the stage list of the episode at EpisodeIndex and records that episode in
    /// CurrentImpro1 for the detail view. Each StageN row gets its banner, element, host, grade,
    /// proficiency, missions, count and IP cost, and is shown only when its StageStatus is 1.
    /// </summary>
    public IEnumerator SetStageAPI(int EpisodeIndex) {
        CurrentImpro1 = EpisodeID[EpisodeIndex];

        StageCount = TakeData.TakeInt("EtudeEpisodeInfo", CurrentImpro1.ToString(), "StageCount");
        // Yielding a non-null value such as an int pauses for one frame in Unity.
        yield return StageCount;
        EtudeList1.transform.Find("Main/AchievingRate/Text").GetComponent<Text>().text =
            TakeData.TakeInt("EtudeEpisode", CurrentImpro1.ToString(), "AverageProficiency").ToString();
        EtudeList1.transform.Find("Main/Title/Text").GetComponent<Text>().text = TakeData.Take("EtudeEpisodeTableData", CurrentImpro1.ToString(), "EpisodeName");
        
        // Episode IDs above 14 share sprite slot 13, which endLoadSprites fills with the _15
        // assets; for example, event episode 17 uses BaseSprite[13].
        int tempCurrentImpro1 = CurrentImpro1;
        if(tempCurrentImpro1 > 14) tempCurrentImpro1 = 14;
        EtudeList1.transform.Find("StudioInfo/Base").GetComponent<Image>().sprite = BaseSprite[tempCurrentImpro1 - 1];
        EtudeList1.transform.Find("StudioInfo/Base/Icon").GetComponent<Image>().sprite = IconSprite[tempCurrentImpro1 - 1];
        EtudeList1.transform.Find("StudioInfo/Text").GetComponent<Image>().sprite = NameSprite[tempCurrentImpro1 - 1];

        for(int i = 0; i < StageCount; i++){
            StageID = TakeData.TakeInt("EtudeEpisodeInfo", CurrentImpro1.ToString(), "StageID", i.ToString());
            StageStatus = TakeData.TakeInt("EtudeStageInfo",StageID.ToString(),"StageStatus");
            // Stage IDs fall into three ranges: up to 30 is normal, 10000–20000 is weekly and
            // above 20000 is event. Event banners are offset from the event's first stage, 20001 +
            // (EpisodeID[7]-15)*4; with EpisodeID[7] = 17 that is 20009, so stage 20011 uses
            // HostButtonSpriteEvent[2]. IDs from 31 to 9999 set no banner.
            if(StageID <= 30) EtudeList1.transform.Find("Main/ScrollView/Viewport/Content/Stage" + (i+1).ToString()).GetComponent<Image>().sprite = HostButtonSpriteNormal[StageID-1];
            else if(StageID >= 10000 && StageID <= 20000) EtudeList1.transform.Find("Main/ScrollView/Viewport/Content/Stage" + (i+1).ToString()).GetComponent<Image>().sprite = HostButtonSpriteWeek[StageID-10001];
            else if(StageID > 20000) EtudeList1.transform.Find("Main/ScrollView/Viewport/Content/Stage" + (i+1).ToString()).GetComponent<Image>().sprite = HostButtonSpriteEvent[StageID - (20001 + (EpisodeID[7] - 15) * 4)];
            Proficiency = TakeData.TakeInt("EtudeStageInfo",StageID.ToString(),"Proficiency");
            ClearCount = TakeData.TakeInt("EtudeStageInfo",StageID.ToString(),"ClearCount");
            HighScore = TakeData.TakeInt("EtudeStageInfo",StageID.ToString(),"HighScore");
            HighScoreEvaluation = TakeData.Take("EtudeStageInfo",StageID.ToString(),"HighScoreEvaluation");
            ArchievedMissionsCount = TakeData.TakeInt("EtudeStageInfo",StageID.ToString(),"ArchievedMissionCount");
            TotalCount = TakeData.TakeInt("EtudeStageTableData",StageID.ToString(),"TotalCount");
            CharaCardID = TakeData.TakeInt("EtudeStageTableData",StageID.ToString(),"StageCharaCardID");
            StaminaDown = TakeData.TakeInt("EtudeStageTableData",StageID.ToString(),"StaminaDown");
            // The host card's element code picks the attribute icon at ElementCode-1.
            ElementCode = TakeData.TakeInt("CardTableData","Element",CharaCardID.ToString());
            EtudeList1.transform.Find("Main/ScrollView/Viewport/Content/Stage" + (i+1).ToString() + "/Chara/Icon").GetComponent<Image>().sprite = Attribute[ElementCode-1];
            // Each row shows the host of its own stage.
            int RowCharaID = TakeData.TakeInt("CardTableData","CharaID",CharaCardID.ToString());
            string RowHostName = TakeData.Take("CharaTableData","CharacterName",null,RowCharaID.ToString());
            EtudeList1.transform.Find("Main/ScrollView/Viewport/Content/Stage" + (i+1).ToString() + "/Chara/Text").GetComponent<Text>().text = RowHostName;
            // The grade string selects a BestScore sprite. An unknown string only logs and leaves
            // the row's previous sprite in place.
            switch(HighScoreEvaluation){
                case "A":
                    EtudeList1.transform.Find("Main/ScrollView/Viewport/Content/Stage" + (i+1).ToString() + "/Detail/BestScore/Image").GetComponent<Image>().sprite = BestScore[0];
                    break;
                case "B":
                    EtudeList1.transform.Find("Main/ScrollView/Viewport/Content/Stage" + (i+1).ToString() + "/Detail/BestScore/Image").GetComponent<Image>().sprite = BestScore[1];
                    break;
                case "C":
                    EtudeList1.transform.Find("Main/ScrollView/Viewport/Content/Stage" + (i+1).ToString() + "/Detail/BestScore/Image").GetComponent<Image>().sprite = BestScore[2];
                    break;
                case "?":
                    EtudeList1.transform.Find("Main/ScrollView/Viewport/Content/Stage" + (i+1).ToString() + "/Detail/BestScore/Image").GetComponent<Image>().sprite = BestScore[6]; 
                    break;
                case "S":
                    EtudeList1.transform.Find("Main/ScrollView/Viewport/Content/Stage" + (i+1).ToString() + "/Detail/BestScore/Image").GetComponent<Image>().sprite = BestScore[3];
                    break;
                case "SS":
                    EtudeList1.transform.Find("Main/ScrollView/Viewport/Content/Stage" + (i+1).ToString() + "/Detail/BestScore/Image").GetComponent<Image>().sprite = BestScore[4];
                    break;
                case "SSS":
                    EtudeList1.transform.Find("Main/ScrollView/Viewport/Content/Stage" + (i+1).ToString() + "/Detail/BestScore/Image").GetComponent<Image>().sprite = BestScore[5];
                    break;
                default:
                    Debug.Log("There is no BestScore Information!");
                    break;
            }
            EtudeList1.transform.Find("Main/ScrollView/Viewport/Content/Stage" + (i+1).ToString() + "/Detail/Proficiency/Text").GetComponent<Text>().text = Proficiency.ToString() + "%";
            // Achieved mission numbers are used to build names from Image1 to Image4, so each must
            // be 1–4.
            for(int j = 0; j < ArchievedMissionsCount; j++){
                ArchievedMission = TakeData.TakeInt("EtudeStageInfo",StageID.ToString(),"ArchievedMission",j.ToString());
                EtudeList1.transform.Find("Main/ScrollView/Viewport/Content/Stage" + (i+1).ToString() + "/Detail/Mission/Image" + ArchievedMission.ToString()).gameObject.SetActive(true);
            }
            Debug.Log("Stage Data is " + StageID + " " + Proficiency + " " + ClearCount + " " + HighScore + " " + ArchievedMissionsCount + " " + HighScoreEvaluation);
            EtudeList1.transform.Find("Main/ScrollView/Viewport/Content/Stage" + (i+1).ToString() + "/Detail/EtudeNumber/Text").GetComponent<Text>().text = TotalCount.ToString();
            // Rows are shown only when StageStatus is 1, and the Clear badge appears only on shown
            // rows that have never been cleared.
            EtudeList1.transform.Find("Main/ScrollView/Viewport/Content/Stage" + (i+1).ToString()).gameObject.SetActive(StageStatus == 1 );
            EtudeList1.transform.Find("Main/ScrollView/Viewport/Content/Stage" + (i+1).ToString() + "/Clear").gameObject.SetActive(StageStatus == 1 && ClearCount == 0);
            // The cost is the per-play StaminaDown times TotalCount; for example, 10 × 3 shows 30.
            string CostIP = (StaminaDown * TotalCount).ToString();
            EtudeList1.transform.Find("Main/ScrollView/Viewport/Content/Stage" + (i+1).ToString() + "/Detail/CostE/Text").GetComponent<Text>().text = CostIP;
            yield return CostIP;
        }

    }

    //スタジオステージのリセット

    public void StageAPIReset() {
        // Hides the mission marks, rows and Clear badges for the StageCount rows of the last
        // SetStageAPI call, so switching episodes leaves nothing from the previous list.
        // StageCount must still hold that list's count.
        for (int i = 0; i < StageCount; i++) {
            for (int j = 0; j < 4; j++) {
                EtudeList1.transform.Find("Main/ScrollView/Viewport/Content/Stage" + (i+1).ToString() + "/Detail/Mission/Image" + (j+1).ToString()).gameObject.SetActive(false);
                EtudeList1.transform.Find("Main/ScrollView/Viewport/Content/Stage" + (i+1).ToString()).gameObject.SetActive(false);
                EtudeList1.transform.Find("Main/ScrollView/Viewport/Content/Stage" + (i+1).ToString() + "/Clear").gameObject.SetActive(false);
            }
        }
    }

    //スタジオステージ詳細

    public void StageDetailOnclick(int StageIndex) {
        // Runs the detail fill as a coroutine so button handlers can call it.
        StartCoroutine(StageDetailSet(StageIndex));
    }

    /// <summary>
    /// Builds the detail view for the stage at StageIndex within CurrentImpro1, then swaps the list
    /// for the detail panel. It stores StageID, StaminaDown and the other per-stage fields that
    /// G1Start and MissionGroup read later. The masks and checks it turns on are only turned off by
    /// StageDetailReset, so that must run before another stage is shown.
    /// </summary>
    public IEnumerator StageDetailSet(int StageIndex){

        //スタジオステージ詳細画面の初期化
        Popup.transform.Find("Deck/TotalPoint").gameObject.SetActive(false);
        // Deck widgets are hidden and the viewport is moved to y 120; StageDetailReset shows the
        // widgets again and moves the viewport to y 140.
        Popup.transform.Find("Deck/SubUnitButton").gameObject.SetActive(false);
        Popup.transform.Find("Deck/SkillReviewButton").gameObject.SetActive(false);
        Popup.transform.Find("Deck/Viewport").localPosition = new Vector3(-350,120,0);
        Popup.transform.Find("RecomondImpro/Frame/Text").GetComponent<Text>().text = "レアリティが高く\nインプロ値がMAXに近い声優を\n優先して編成します\nよろしいですか？";

        StageID = TakeData.TakeInt("EtudeEpisodeInfo",CurrentImpro1.ToString(),"StageID",StageIndex.ToString());
        yield return StageID;
        StageStatus = TakeData.TakeInt("EtudeStageInfo",StageID.ToString(),"StageStatus");
        Proficiency = TakeData.TakeInt("EtudeStageInfo",StageID.ToString(),"Proficiency");
        ClearCount = TakeData.TakeInt("EtudeStageInfo",StageID.ToString(),"ClearCount");
        HighScore = TakeData.TakeInt("EtudeStageInfo",StageID.ToString(),"HighScore");
        HighScoreEvaluation = TakeData.Take("EtudeStageInfo",StageID.ToString(),"HighScoreEvaluation");
        // Must be read here before MissionGroup runs, because MissionGroup uses this field rather
        // than reading the count itself.
        ArchievedMissionsCount = TakeData.TakeInt("EtudeStageInfo",StageID.ToString(),"ArchievedMissionCount");
        TotalCount = TakeData.TakeInt("EtudeStageTableData",StageID.ToString(),"TotalCount");
        CharaCardID = TakeData.TakeInt("EtudeStageTableData",StageID.ToString(),"StageCharaCardID");
        int CharaID = TakeData.TakeInt("CardTableData","CharaID",CharaCardID.ToString());
        StaminaDown = TakeData.TakeInt("EtudeStageTableData",StageID.ToString(),"StaminaDown");
        ElementCode = TakeData.TakeInt("CardTableData","Element",CharaCardID.ToString());
        HostName = TakeData.Take("CharaTableData","CharacterName",null,CharaID.ToString());
        // Shifts the host art according to character height before the name is shown.
        ChangeCharaPosition(CharaID);
        string CharaName  = HostName;
        EtudeList2.transform.Find("Host/Name").GetComponent<Text>().text = CharaName;
        // Yielding the string inserts a one-frame pause between fill steps.
        yield return CharaName;

        string BestScore10 = HighScore.ToString();
        Popup.transform.Find("Detail/Frame/Score/Containt/BestScore/No").GetComponent<Text>().text = BestScore10;
        yield return BestScore10;

        // Each grade masks its own reward and every lower one; for example, S masks C, B, A and S.
        // The "?" grade masks none.
        switch(HighScoreEvaluation){
            case "A":
                EtudeList2.transform.Find("Host/Rarity").GetComponent<Image>().sprite = BestScore[0];
                Popup.transform.Find("Detail/Frame/Score/Containt/BestScore/ScoreIcon").GetComponent<Image>().sprite = BestScore[0];
                Popup.transform.Find("Detail/Frame/Score/Containt/C/Mask").gameObject.SetActive(true);
                Popup.transform.Find("Detail/Frame/Score/Containt/B/Mask").gameObject.SetActive(true);
                Popup.transform.Find("Detail/Frame/Score/Containt/A/Mask").gameObject.SetActive(true);
                break;
            case "B":
                EtudeList2.transform.Find("Host/Rarity").GetComponent<Image>().sprite = BestScore[1];
                Popup.transform.Find("Detail/Frame/Score/Containt/BestScore/ScoreIcon").GetComponent<Image>().sprite = BestScore[1];
                Popup.transform.Find("Detail/Frame/Score/Containt/C/Mask").gameObject.SetActive(true);
                Popup.transform.Find("Detail/Frame/Score/Containt/B/Mask").gameObject.SetActive(true);
                break;
            case "C":
                EtudeList2.transform.Find("Host/Rarity").GetComponent<Image>().sprite = BestScore[2];
                Popup.transform.Find("Detail/Frame/Score/Containt/BestScore/ScoreIcon").GetComponent<Image>().sprite = BestScore[2];
                Popup.transform.Find("Detail/Frame/Score/Containt/C/Mask").gameObject.SetActive(true);
                break;
            case "?":
                EtudeList2.transform.Find("Host/Rarity").GetComponent<Image>().sprite = BestScore[6];
                Popup.transform.Find("Detail/Frame/Score/Containt/BestScore/ScoreIcon").GetComponent<Image>().sprite =BestScore[6];
                break;
            case "S":
                EtudeList2.transform.Find("Host/Rarity").GetComponent<Image>().sprite = BestScore[3];
                Popup.transform.Find("Detail/Frame/Score/Containt/BestScore/ScoreIcon").GetComponent<Image>().sprite = BestScore[3];
                Popup.transform.Find("Detail/Frame/Score/Containt/C/Mask").gameObject.SetActive(true);
                Popup.transform.Find("Detail/Frame/Score/Containt/B/Mask").gameObject.SetActive(true);
                Popup.transform.Find("Detail/Frame/Score/Containt/A/Mask").gameObject.SetActive(true);
                Popup.transform.Find("Detail/Frame/Score/Containt/S/Mask").gameObject.SetActive(true);
                break;
            case "SS":
                EtudeList2.transform.Find("Host/Rarity").GetComponent<Image>().sprite = BestScore[4];
                Popup.transform.Find("Detail/Frame/Score/Containt/BestScore/ScoreIcon").GetComponent<Image>().sprite =BestScore[4];
                Popup.transform.Find("Detail/Frame/Score/Containt/C/Mask").gameObject.SetActive(true);
                Popup.transform.Find("Detail/Frame/Score/Containt/B/Mask").gameObject.SetActive(true);
                Popup.transform.Find("Detail/Frame/Score/Containt/A/Mask").gameObject.SetActive(true);
                Popup.transform.Find("Detail/Frame/Score/Containt/S/Mask").gameObject.SetActive(true);
                Popup.transform.Find("Detail/Frame/Score/Containt/SS/Mask").gameObject.SetActive(true);
                break;
            case "SSS":
                EtudeList2.transform.Find("Host/Rarity").GetComponent<Image>().sprite = BestScore[5];
                Popup.transform.Find("Detail/Frame/Score/Containt/BestScore/ScoreIcon").GetComponent<Image>().sprite =BestScore[5];
                Popup.transform.Find("Detail/Frame/Score/Containt/C/Mask").gameObject.SetActive(true);
                Popup.transform.Find("Detail/Frame/Score/Containt/B/Mask").gameObject.SetActive(true);
                Popup.transform.Find("Detail/Frame/Score/Containt/A/Mask").gameObject.SetActive(true);
                Popup.transform.Find("Detail/Frame/Score/Containt/S/Mask").gameObject.SetActive(true);
                Popup.transform.Find("Detail/Frame/Score/Containt/SS/Mask").gameObject.SetActive(true);
                Popup.transform.Find("Detail/Frame/Score/Containt/SSS/Mask").gameObject.SetActive(true);
                break;
            default:
                Debug.Log("There is no BestScore Information!");
                break;
        }
        EtudeList2.transform.Find("Host/Proficiency").GetComponent<Text>().text = Proficiency + "%";
        Popup.transform.Find("Detail/Frame/Proficiency/Containt/Text").GetComponent<Text>().text = Proficiency + "% 達成";
        // The nested thresholds mask every milestone reached: 65% masks 20, 40 and 60, and only
        // exactly 100 masks the 100 milestone.
        if (Proficiency >= 20)
        {
            Popup.transform.Find("Detail/Frame/Proficiency/Containt/20/Mask").gameObject.SetActive(true);
            if (Proficiency >= 40)
            {
                Popup.transform.Find("Detail/Frame/Proficiency/Containt/40/Mask").gameObject.SetActive(true);
                if (Proficiency >= 60)
                {
                    Popup.transform.Find("Detail/Frame/Proficiency/Containt/60/Mask").gameObject.SetActive(true);
                    if (Proficiency >= 80)
                    {
                        Popup.transform.Find("Detail/Frame/Proficiency/Containt/80/Mask").gameObject.SetActive(true);
                        if (Proficiency == 100)
                        {
                            Popup.transform.Find("Detail/Frame/Proficiency/Containt/100/Mask").gameObject.SetActive(true);
                        }
                    }
                }
            }
        }
        EtudeList2.transform.Find("Host/Property").GetComponent<Image>().sprite = Attribute[ElementCode-1];
        // Uses the same cost formula as the list rows.
        string Cost = (TotalCount * StaminaDown).ToString();
        EtudeList2.transform.Find("CostIP/Text").GetComponent<Text>().text = Cost;

        // Loads all five Etude parties with five members each. Party numbers are 1-based and
        // member slots are 0-based.
        for(int i = 0;i < 5;i++){
            for(int j = 0;j < 5;j++){
                DeckMemberID[i,j] = TakeData.TakeInt("PartyStatusInfo", "MemberCardUID", "Etude", "" + (i+1), "" + j);
            }
        }

        // Missions, achievement rewards and drops are all looked up from the stage ID.
        // MissionGroup also reads the ArchievedMissionsCount set above.
        MissionGroup(StageID);

        AchievementGroup(StageID);

        DropGroup(StageID);

        EpisodeName = TakeData.Take("EtudeEpisodeTableData",CurrentImpro1.ToString(),"EpisodeName");
        // The lucky rate is shown as a percentage next to the host's element.
        LuckyRate = TakeData.TakeInt("EtudeStageTableData",StageID.ToString(),"LuckyOccurRate");
        Popup.transform.Find("Detail/Frame/Stage/Containt/Line/Name").GetComponent<Text>().text = EpisodeName;
        Popup.transform.Find("Detail/Frame/Stage/Containt/Line1/Name").GetComponent<Text>().text = CharaName;
        Popup.transform.Find("Detail/Frame/Stage/Containt/Line2/Percent").GetComponent<Text>().text = LuckyRate + "%";
        Sprite Element = Attribute[ElementCode - 1];
        Popup.transform.Find("Detail/Frame/Stage/Containt/Line2/Image").GetComponent<Image>().sprite = Element;
        yield return Element;
        bool ifLoadOver = false;
        // The cut-in sprite arrives through a callback. The coroutine waits on ifLoadOver, so the
        // list stays on screen until the callback has set both images.
        SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("host_cutin_" + StageID.ToString(), (UnityEngine.Sprite Sprite)  =>
        {
            EtudeList2.transform.Find("HostCharacter").GetComponent<Image>().sprite = Sprite;
            Popup.transform.Find("Detail/Frame/Stage/Containt/Base1/Chara").GetComponent<Image>().sprite = Sprite;
            ifLoadOver = true;
        });
        yield return new WaitUntil(() => ifLoadOver);
        // The panels swap only after the sprite is in place, and the last G1 party is shown after
        // that.
        EtudeList1.SetActive(false);
        PageChangeEtude.gameObject.SetActive(true);
        EtudeList2.SetActive(true);
        SetlastParty1();
    }

    /// <summary>
    /// Fills mission rows 1 to MissionCount with a reward and a text, then marks the achieved ones.
    /// Missions whose HiddenFlag is not 0 show "????". An achieved mission 4 gets its real message
    /// back even if it was hidden.
    /// </summary>
    public void MissionGroup(int StageID){
        int MissionGroupID = TakeData.TakeInt("EtudeStageTableData",StageID.ToString(),"MissionGroupID");
        int MissionCount = TakeData.TakeInt("EtudeMissionTableData","MissionCount",""+MissionGroupID);
        for(int i = 1; i < MissionCount + 1; i ++){
            int RewardID = TakeData.TakeInt("EtudeMissionTableData","RewardID",""+MissionGroupID,""+i);
            int MissionConfirm = TakeData.TakeInt("EtudeMissionTableData","HiddenFlag",""+MissionGroupID,""+i);
            string MissionConTest = TakeData.Take("EtudeMissionTableData","MissionMessage",""+MissionGroupID,""+i);
            // Only the first entry (No 1) of each reward group is shown per mission.
            int DropTypeCode = TakeData.TakeInt("PresentTableDataByGroupIDandNo","DropTypeCode",""+RewardID,1+"");
            int TargetID = TakeData.TakeInt("PresentTableDataByGroupIDandNo","TargetID",""+RewardID,1+"");
            int TargetCount = TakeData.TakeInt("PresentTableDataByGroupIDandNo","TargetCount",""+RewardID,1+"");
            // Row names run from Mission1 upward and match i, which starts at 1.
            Transform Frame = Popup.transform.Find("Detail/Frame/Mission/Containt/Mission" + i.ToString() + "/Item");
            Transform Icon = Popup.transform.Find("Detail/Frame/Mission/Containt/Mission" + i.ToString() + "/Item/Image");
            SetItem(DropTypeCode,TargetID,TargetCount,Icon,Frame,true);
            if(MissionConfirm == 0) Popup.transform.Find("Detail/Frame/Mission/Containt/Mission" + i.ToString() + "/Text").GetComponent<Text>().text = MissionConTest;//ミッション文言
            else Popup.transform.Find("Detail/Frame/Mission/Containt/Mission" + i.ToString() + "/Text").GetComponent<Text>().text = "????";
        }

        // Uses the ArchievedMissionsCount from the caller's last read, not a count fetched for the
        // StageID parameter.
        for(int i = 0; i < ArchievedMissionsCount; i++){
            ArchievedMission = TakeData.TakeInt("EtudeStageInfo",StageID.ToString(),"ArchievedMission",i.ToString());
            EtudeList2.transform.Find("Host/Check/" + ArchievedMission.ToString()).gameObject.SetActive(true);
            Popup.transform.Find("Detail/Frame/Mission/Containt/Mission" + ArchievedMission.ToString() + "/Mark").gameObject.SetActive(true);
            Popup.transform.Find("Detail/Frame/Mission/Containt/Mission" + ArchievedMission.ToString() + "/Mask").gameObject.SetActive(true);
            if(ArchievedMission == 4){
                Popup.transform.Find("Detail/Frame/Mission/Containt/Mission" + ArchievedMission.ToString() + "/Text").GetComponent<Text>().text = TakeData.Take("EtudeMissionTableData","MissionMessage",""+MissionGroupID,""+ArchievedMission);
            }
        }
    }

    /// <summary>
    /// Places each achievement reward on a score or proficiency milestone by EvaluationCode. Codes
    /// 1–6 go to score child code-1 and codes 7 and up go to proficiency child code-7; for example,
    /// code 8 lands on the second proficiency milestone. Codes of 0 or less place nothing, and only
    /// the first reward of each group is shown.
    /// </summary>
    public void AchievementGroup(int StageID){
        int AchievementGroupID = TakeData.TakeInt("EtudeStageTableData",StageID.ToString(),"AchievementGroupID");
        int AchievementCount = TakeData.TakeInt("EtudeAchievementTableData","AchievementCount",""+AchievementGroupID);
        for(int i = 1;i < AchievementCount + 1; i++){
            int EvaluationCode  = TakeData.TakeInt("EtudeAchievementTableData","EvaluationCode",""+AchievementGroupID,""+i);
            int RewardID = TakeData.TakeInt("EtudeAchievementTableData","RewardID",""+AchievementGroupID,""+i);
            int DropTypeCode = TakeData.TakeInt("PresentTableDataByGroupIDandNo","DropTypeCode",""+RewardID,1+"");
            int TargetID = TakeData.TakeInt("PresentTableDataByGroupIDandNo","TargetID",""+RewardID,1+"");
            int TargetCount = TakeData.TakeInt("PresentTableDataByGroupIDandNo","TargetCount",""+RewardID,1+"");
            // The popup root is a default only; SetItem is called only in the two branches below,
            // which replace it.
            Transform Frame = Popup.transform;
            Transform Icon = Popup.transform;
            if (EvaluationCode >= 1 && EvaluationCode < 7)
            {
                Frame = Popup.transform.Find("Detail/Frame/Score/Containt").GetChild(EvaluationCode - 1).Find("Item");
                Icon = Popup.transform.Find("Detail/Frame/Score/Containt").GetChild(EvaluationCode - 1).Find("Item/Image");
                SetItem(DropTypeCode,TargetID,TargetCount,Icon,Frame,true);
            }
            else if(EvaluationCode >= 7)
            {
                Frame = Popup.transform.Find("Detail/Frame/Proficiency/Containt").GetChild(EvaluationCode - 7).Find("Item");
                Icon = Popup.transform.Find("Detail/Frame/Proficiency/Containt").GetChild(EvaluationCode - 7).Find("Item/Image");
                SetItem(DropTypeCode,TargetID,TargetCount,Icon,Frame,true);
            }
        }
    }

    /// <summary>
    /// Fills Drop1 to Drop8 from the stage's ActDropID group, one slot per drop number, and shows
    /// item names rather than counts. Every slot is activated first; SetItem's fallback case hides
    /// it again for unknown drop types.
    /// </summary>
    public void DropGroup(int StageID){
        int DropGroupID = TakeData.TakeInt("EtudeStageTableData",StageID.ToString(),"ActDropID");
        for(int i = 1; i < 9; i++){
            int DropTypeCode = TakeData.TakeInt("DropTableDataByGroupIDandNo","DropTypeCode",""+DropGroupID,""+i);
            int TargetID = TakeData.TakeInt("DropTableDataByGroupIDandNo","TargetID",""+DropGroupID,""+i);
            int TargetCount = TakeData.TakeInt("DropTableDataByGroupIDandNo","TargetCount",""+DropGroupID,""+i);
            Transform Frame = Popup.transform.Find("Detail/Frame/Drop/Containt/Drop" + i.ToString());
            Frame.gameObject.SetActive(true);
            Transform Icon = Popup.transform.Find("Detail/Frame/Drop/Containt/Drop" + i.ToString() + "/Image");
            SetItem(DropTypeCode, TargetID, TargetCount, Icon, Frame, false);
        }
    }

    //スタジオステージ詳細の初期化
    public void StageDetailReset(){
        // Undoes what StageDetailSet and MissionGroup turn on. It restores the art to its base y,
        // shows the deck widgets again, and clears the four mission checks and masks, the six
        // score masks and the five proficiency masks, then hides the detail page control.
        EtudeList2.transform.Find("HostCharacter").localPosition = new Vector3(390,-321,0);
        Popup.transform.Find("Detail/Frame/Stage/Containt/Base1/Chara").localPosition = new Vector3(28,-291,0);
        Popup.transform.Find("Deck/TotalPoint").gameObject.SetActive(true);
        Popup.transform.Find("Deck/SubUnitButton").gameObject.SetActive(true);
        Popup.transform.Find("Deck/SkillReviewButton").gameObject.SetActive(true);
        Popup.transform.Find("Deck/Viewport").localPosition = new Vector3(-350,140,0);
        for (int i = 0; i < 4; i++)
        {
            EtudeList2.transform.Find("Host/Check/" + (i+1).ToString()).gameObject.SetActive(false);
            Popup.transform.Find("Detail/Frame/Mission/Containt/Mission" + (i+1).ToString() + "/Mark").gameObject.SetActive(false);
            Popup.transform.Find("Detail/Frame/Mission/Containt/Mission" + (i+1).ToString() + "/Mask").gameObject.SetActive(false);
        }
        Popup.transform.Find("Detail/Frame/Score/Containt/C/Mask").gameObject.SetActive(false);
        Popup.transform.Find("Detail/Frame/Score/Containt/B/Mask").gameObject.SetActive(false);
        Popup.transform.Find("Detail/Frame/Score/Containt/A/Mask").gameObject.SetActive(false);
        Popup.transform.Find("Detail/Frame/Score/Containt/S/Mask").gameObject.SetActive(false);
        Popup.transform.Find("Detail/Frame/Score/Containt/SS/Mask").gameObject.SetActive(false);
        Popup.transform.Find("Detail/Frame/Score/Containt/SSS/Mask").gameObject.SetActive(false);
        Popup.transform.Find("Detail/Frame/Proficiency/Containt/20/Mask").gameObject.SetActive(false);
        Popup.transform.Find("Detail/Frame/Proficiency/Containt/40/Mask").gameObject.SetActive(false);
        Popup.transform.Find("Detail/Frame/Proficiency/Containt/60/Mask").gameObject.SetActive(false);
        Popup.transform.Find("Detail/Frame/Proficiency/Containt/80/Mask").gameObject.SetActive(false);
        Popup.transform.Find("Detail/Frame/Proficiency/Containt/100/Mask").gameObject.SetActive(false);
        PageChangeEtude.gameObject.SetActive(false);
    }

    //アプリのBGが長くなった場合の処置
    public void OnApplicationPause(bool pauseStatus)
    {
        // On resume (pauseStatus false) it re-reads the times so countdowns catch up with the time
        // spent in the background; pausing does nothing.
        if (pauseStatus)
        {
        }
        else
        {
            StartCoroutine(BGReturn()); 
        }
    }

    /// <summary>
    /// Runs the same refresh as resuming the app.
    /// </summary>
    public void Test(){
        StartCoroutine(BGReturn()); 
    }

    /// <summary>
    /// Refreshes the g1 and g2 player data, then recomputes every remaining-time field from the new
    /// NowTime. Running counters read these fields each tick, so they jump to the new values;
    /// counters that were never started stay stopped.
    /// </summary>
    public IEnumerator BGReturn()
    {
        Params.Add("g1");
        Params.Add("g2");
        yield return StartCoroutine(Caller.CallPlayerAPI(Params));
        PuReEndTime = SingletonMonoBehaviour<EtudeDataManager>.Instance.GetEndTime();
        NowTime = TakeData.Take("PlayerBasicInfo", "NowTime",null,null);
        G2FeverEndTime = TakeData.Take("PlayerGameInfo", "G2FeverEndTime",null,null);
        G1FeverEndTime = TakeData.Take("PlayerGameInfo", "G1FeverEndTime",null,null);
        G1HappyEndTime = TakeData.Take("PlayerGameInfo", "G1HappyEndTime",null,null);
        yield return G1HappyEndTime;
        // The cast applies to TotalSeconds before the division, so whole seconds are split; for
        // example, 125.7 s gives 2 minutes and 5 seconds. A past end time gives negative values,
        // which the counters treat as finished.
        DateTime nowtime = DateTime.Parse(NowTime);
        Minute1 = (int)(DateTime.Parse(G1FeverEndTime) - nowtime).TotalSeconds / 60;
        Second1 = (int)(DateTime.Parse(G1FeverEndTime) - nowtime).TotalSeconds % 60;
        Minute2 = (int)(DateTime.Parse(G1HappyEndTime) - nowtime).TotalSeconds / 60;
        Second2 = (int)(DateTime.Parse(G1HappyEndTime) - nowtime).TotalSeconds % 60;
        MinuteA = (int)(DateTime.Parse(G2FeverEndTime) - nowtime).TotalSeconds / 60;
        SecondA = (int)(DateTime.Parse(G2FeverEndTime) - nowtime).TotalSeconds % 60;
        MinuteP = (int)(DateTime.Parse(PuReEndTime) - nowtime).TotalSeconds / 60;
        SecondP = (int)(DateTime.Parse(PuReEndTime) - nowtime).TotalSeconds % 60;
    }

    /// <summary>
    /// Turns on buff marks from the status codes and starts the matching countdowns. PuRe marks the
    /// event button. The G1 fever and happy marks appear on all three studio buttons only while
    /// G1EuphoriaStatus is 0; a nonzero euphoria status puts its own sprite in the Fever slot and
    /// drives TimeCounter1. G2 fever marks the audition button.
    /// </summary>
    public IEnumerator FeverHappyDecision()
    {
        int PureOccureFlag = SingletonMonoBehaviour<EtudeDataManager>.Instance.GetPureOccuredFlag();
        G1FeverStatusCode = TakeData.TakeInt("PlayerGameInfo","G1FeverStatusCode");
        G2FeverStatusCode = TakeData.TakeInt("PlayerGameInfo","G2FeverStatusCode");
        G1EuphoriaStatus = TakeData.TakeInt("PlayerGameInfo","G1EuphoriaStatus");
        G1HappyStatusCode = TakeData.TakeInt("PlayerGameInfo","G1HappyStatusCode");
        // A one-frame pause after reading the codes.
        yield return G1HappyStatusCode;

        // Only flag 1 shows the PuRe mark and starts its countdown.
        if(PureOccureFlag == 0)
        {
        }
        else if(PureOccureFlag == 1)
        {
            EventBase.transform.Find("Button/Mark").gameObject.SetActive(true);
            EventBase.transform.Find("Button/Mark/Fever").gameObject.SetActive(true);
            StartCoroutine(TimeCounterP());
        }

        if (G1FeverStatusCode == 0)
        {
        }
        else if (G1EuphoriaStatus == 0)
        {
            StudioList.transform.Find("EtudeButton/Normal/Mark").gameObject.SetActive(true);
            StudioList.transform.Find("EtudeButton/Week/Mark").gameObject.SetActive(true);
            StudioList.transform.Find("EtudeButton/Event/Mark").gameObject.SetActive(true);
            StudioList.transform.Find("EtudeButton/Normal/Mark/Fever").gameObject.SetActive(true);
            // Status codes are 1-based; code 1 picks IFeverbuff[0].
            StudioList.transform.Find("EtudeButton/Normal/Mark/Fever").GetComponent<Image>().sprite = IFeverbuff[G1FeverStatusCode - 1];
            StudioList.transform.Find("EtudeButton/Week/Mark/Fever").gameObject.SetActive(true);
            StudioList.transform.Find("EtudeButton/Week/Mark/Fever").GetComponent<Image>().sprite = IFeverbuff[G1FeverStatusCode - 1];
            StudioList.transform.Find("EtudeButton/Event/Mark/Fever").gameObject.SetActive(true);
            StudioList.transform.Find("EtudeButton/Event/Mark/Fever").GetComponent<Image>().sprite = IFeverbuff[G1FeverStatusCode - 1];
            StartCoroutine(TimeCounter1());
        }

        if (G1HappyStatusCode == 0)
        {
        }
        else if (G1EuphoriaStatus == 0)
        {
            StudioList.transform.Find("EtudeButton/Normal/Mark").gameObject.SetActive(true);
            StudioList.transform.Find("EtudeButton/Week/Mark").gameObject.SetActive(true);
            StudioList.transform.Find("EtudeButton/Event/Mark").gameObject.SetActive(true);
            StudioList.transform.Find("EtudeButton/Normal/Mark/Happy").gameObject.SetActive(true);
            StudioList.transform.Find("EtudeButton/Normal/Mark/Happy").GetComponent<Image>().sprite = IHappybuff[G1HappyStatusCode - 1];
            StudioList.transform.Find("EtudeButton/Week/Mark/Happy").gameObject.SetActive(true);
            StudioList.transform.Find("EtudeButton/Week/Mark/Happy").GetComponent<Image>().sprite = IHappybuff[G1HappyStatusCode - 1];
            StudioList.transform.Find("EtudeButton/Event/Mark/Happy").gameObject.SetActive(true);
            StudioList.transform.Find("EtudeButton/Event/Mark/Happy").GetComponent<Image>().sprite = IHappybuff[G1HappyStatusCode - 1];
            StartCoroutine(TimeCounter2());
        }

        // Euphoria reuses the Fever slot and the fever timer fields, so its remaining time comes
        // from G1FeverEndTime.
        if (G1EuphoriaStatus == 0)
        {
        }
        else
        {
            StudioList.transform.Find("EtudeButton/Normal/Mark").gameObject.SetActive(true);
            StudioList.transform.Find("EtudeButton/Week/Mark").gameObject.SetActive(true);
            StudioList.transform.Find("EtudeButton/Event/Mark").gameObject.SetActive(true);
            StudioList.transform.Find("EtudeButton/Normal/Mark/Fever").gameObject.SetActive(true);
            StudioList.transform.Find("EtudeButton/Normal/Mark/Fever").GetComponent<Image>().sprite = IHavenbuff[G1EuphoriaStatus-1];
            StudioList.transform.Find("EtudeButton/Week/Mark/Fever").gameObject.SetActive(true);
            StudioList.transform.Find("EtudeButton/Week/Mark/Fever").GetComponent<Image>().sprite = IHavenbuff[G1EuphoriaStatus-1];
            StudioList.transform.Find("EtudeButton/Event/Mark/Fever").gameObject.SetActive(true);
            StudioList.transform.Find("EtudeButton/Event/Mark/Fever").GetComponent<Image>().sprite = IHavenbuff[G1EuphoriaStatus - 1];
            StartCoroutine(TimeCounter1());
        }

        if(G2FeverStatusCode == 0)
        {
        }
        else
        {
            StudioList.transform.Find("AuditionButton/Normal/Mark").gameObject.SetActive(true);
            StudioList.transform.Find("AuditionButton/Normal/Mark/Fever").gameObject.SetActive(true);
            // Codes 1–3 index the three Abuff sprites.
            StudioList.transform.Find("AuditionButton/Normal/Mark/Fever").GetComponent<Image>().sprite = Abuff[G2FeverStatusCode - 1];
            StartCoroutine(TimeCounterA());
        }
        
    }

    /// <summary>
    /// Computes the first remaining times the same way as BGReturn, from the data already held and
    /// without an API call, then starts FeverHappyDecision, so marks and counters appear only after
    /// the times are set. An unparsable time string makes DateTime.Parse throw, which ends this
    /// coroutine before the marks are decided.
    /// </summary>
    public IEnumerator SetNowTime()
    {
        NowTime = TakeData.Take("PlayerBasicInfo","NowTime");
        PuReEndTime = SingletonMonoBehaviour<EtudeDataManager>.Instance.GetEndTime();
        G2FeverEndTime = TakeData.Take("PlayerGameInfo","G2FeverEndTime");
        G1FeverEndTime = TakeData.Take("PlayerGameInfo","G1FeverEndTime");
        G1HappyEndTime = TakeData.Take("PlayerGameInfo","G1HappyEndTime");
        // Yielding a string pauses for one frame.
        yield return G1HappyEndTime;
        DateTime no_t = DateTime.Parse(NowTime);
        Minute1 = (int)(DateTime.Parse(G1FeverEndTime) - no_t).TotalSeconds / 60;
        Second1 = (int)(DateTime.Parse(G1FeverEndTime) - no_t).TotalSeconds % 60;
        Minute2 = (int)(DateTime.Parse(G1HappyEndTime) - no_t).TotalSeconds / 60;
        Second2 = (int)(DateTime.Parse(G1HappyEndTime) - no_t).TotalSeconds % 60;
        MinuteA = (int)(DateTime.Parse(G2FeverEndTime) - no_t).TotalSeconds / 60;
        SecondA = (int)(DateTime.Parse(G2FeverEndTime) - no_t).TotalSeconds % 60;
        MinuteP = (int)(DateTime.Parse(PuReEndTime) - no_t).TotalSeconds / 60;
        SecondP = (int)(DateTime.Parse(PuReEndTime) - no_t).TotalSeconds % 60;
        StartCoroutine(FeverHappyDecision());
    }

    //経過時間算出、毎秒
    public IEnumerator TimeCounter1()
    {
        // Ticks once per second and ends by starting a fresh copy of itself, so it keeps running
        // while the object is active. Seconds count down to 0, then a minute is taken and seconds
        // reset to 59. When both reach 0, the containers of the three fever labels are hidden each
        // tick, and their shared parent is hidden too.
        yield return new WaitForSeconds(1);
        if (Second1 > 0)
        {
            Second1--;
            TimeDisplay1();
        }
        else
        {
            if (Minute1 > 0)
            {
                Minute1--;
                Second1 = 59;
                TimeDisplay1();
                if (Minute1 < 1)
                {
                }
            }
            else
            {
                Mtext1.gameObject.transform.parent.gameObject.SetActive(false);
                Mtext3.gameObject.transform.parent.gameObject.SetActive(false);
                Mtext5.gameObject.transform.parent.gameObject.SetActive(false);
                // Looks at the first two children of the shared parent. The whole mark is hidden
                // only when neither is active, so another running timer keeps it visible.
                if (!Mtext1.gameObject.transform.parent.parent.GetChild(0).gameObject.activeInHierarchy
                    && !Mtext1.gameObject.transform.parent.parent.GetChild(1).gameObject.activeInHierarchy){
                    Mtext1.gameObject.transform.parent.parent.gameObject.SetActive(false);
                    Mtext3.gameObject.transform.parent.parent.gameObject.SetActive(false);
                    Mtext5.gameObject.transform.parent.parent.gameObject.SetActive(false);
                }
            }
        }
        StartCoroutine(TimeCounter1());
    }

    
    /// <summary>
    /// Same countdown as TimeCounter1, using the happy timer fields Minute2 and Second2 and the
    /// labels Mtext2, Mtext4 and Mtext6.
    /// </summary>
    public IEnumerator TimeCounter2()
    {
        yield return new WaitForSeconds(1);
        if (Second2 > 0)
        {
            Second2--;
            TimeDisplay2();
        }
        else
        {
            if (Minute2 > 0)
            {
                Minute2--;
                Second2 = 59;
                TimeDisplay2();
                if (Minute2 < 1)
                {
                }
            }
            else
            {
                Mtext2.gameObject.transform.parent.gameObject.SetActive(false);
                Mtext4.gameObject.transform.parent.gameObject.SetActive(false);
                Mtext6.gameObject.transform.parent.gameObject.SetActive(false);
                if (!Mtext2.gameObject.transform.parent.parent.GetChild(0).gameObject.activeInHierarchy
                    && !Mtext2.gameObject.transform.parent.parent.GetChild(1).gameObject.activeInHierarchy)
                {
                    Mtext2.gameObject.transform.parent.parent.gameObject.SetActive(false);
                    Mtext4.gameObject.transform.parent.parent.gameObject.SetActive(false);
                    Mtext6.gameObject.transform.parent.parent.gameObject.SetActive(false);
                }
            }
        }
        StartCoroutine(TimeCounter2());        
    }

    /// <summary>
    /// Countdown for audition fever; at zero it hides the container of the single MtextA label.
    /// </summary>
    public IEnumerator TimeCounterA()
    {
        yield return new WaitForSeconds(1);
        if (SecondA > 0)
        {
            SecondA--;
            TimeDisplayA();
        }
        else
        {
            if (MinuteA > 0)
            {
                MinuteA--;
                SecondA = 59;
                TimeDisplayA();
                if (MinuteA < 1)
                {
                }
            }
            else
            {
                MtextA.gameObject.transform.parent.gameObject.SetActive(false);
                if (!MtextA.gameObject.transform.parent.parent.GetChild(0).gameObject.activeInHierarchy
                    && !MtextA.gameObject.transform.parent.parent.GetChild(1).gameObject.activeInHierarchy)
                {
                    MtextA.gameObject.transform.parent.parent.gameObject.SetActive(false);
                }
            }
        }
        StartCoroutine(TimeCounterA());        
    }

    //プレイリュドラカウンター

    public IEnumerator TimeCounterP()
    {
        // PuRe countdown. Once its mark is fully hidden it also opens the PuReOver popup, only
        // once, guarded by PuReOverFlage.
        yield return new WaitForSeconds(1);
        if (SecondP > 0)
        {
            SecondP--;
            TimeDisplayP();
        }
        else
        {
            if (MinuteP > 0)
            {
                MinuteP--;
                SecondP = 59;
                TimeDisplayP();
                if (MinuteP < 1)
                {
                }
            }
            else
            {
                MtextP.gameObject.transform.parent.gameObject.SetActive(false);
                if (!MtextP.gameObject.transform.parent.parent.GetChild(0).gameObject.activeInHierarchy
                    && !MtextP.gameObject.transform.parent.parent.GetChild(1).gameObject.activeInHierarchy)
                {
                    MtextP.gameObject.transform.parent.parent.gameObject.SetActive(false);
                    if (!PuReOverFlage)
                    {
                        Popup.transform.Find("PuReOver").gameObject.SetActive(true);
                        PuReOverFlage = true;
                    }
                }
            }
        }
        StartCoroutine(TimeCounterP());
    }

    //フィーバー達成時計時、秒処理
    public void TimeDisplay1()
    {
        // Clamps negative values to 0 and writes a zero-padded minute and a colon-prefixed second
        // to all three label pairs; for example, 7 min 5 s shows "07" and ":05", and 125 min shows
        // "125".
        Second1 = Mathf.Max(Second1, 0);
        Minute1 = Mathf.Max(Minute1, 0);
        if (Minute1 < 10)
        {
            Mtext1.text = "0" + Minute1.ToString();
            Mtext3.text = "0" + Minute1.ToString();
            Mtext5.text = "0" + Minute1.ToString();
        }
        else
        {
            Mtext1.text = Minute1.ToString();
            Mtext3.text = Minute1.ToString();
            Mtext5.text = Minute1.ToString();
        }

        if (Second1 < 10)
        {
            Stext1.text = ":0" + Second1.ToString();
            Stext3.text = ":0" + Second1.ToString();
            Stext5.text = ":0" + Second1.ToString();
        }
        else
        {
            Stext1.text = ":" + Second1.ToString();
            Stext3.text = ":" + Second1.ToString();
            Stext5.text = ":" + Second1.ToString();
        }
    }

    /// <summary>
    /// Same formatting, for the happy timer labels.
    /// </summary>
    public void TimeDisplay2()
    {
        Second2 = Mathf.Max(Second2, 0);
        Minute2 = Mathf.Max(Minute2, 0);
        if (Minute2 < 10)
        {
            Mtext2.text = "0" + Minute2.ToString();
            Mtext4.text = "0" + Minute2.ToString();
            Mtext6.text = "0" + Minute2.ToString();
        }
        else
        {
            Mtext2.text = Minute2.ToString();
            Mtext4.text = Minute2.ToString();
            Mtext6.text = Minute2.ToString();
        }

        if (Second2 < 10)
        {
            Stext2.text = ":0" + Second2.ToString();
            Stext4.text = ":0" + Second2.ToString();
            Stext6.text = ":0" + Second2.ToString();
        }
        else
        {
            Stext2.text = ":" + Second2.ToString();
            Stext4.text = ":" + Second2.ToString();
            Stext6.text = ":" + Second2.ToString();
        }
    }

    /// <summary>
    /// Same formatting, for the audition fever labels.
    /// </summary>
    public void TimeDisplayA()
    {
        SecondA = Mathf.Max(SecondA, 0);
        MinuteA = Mathf.Max(MinuteA, 0);
        if (MinuteA < 10)
        {
            MtextA.text = "0" + MinuteA.ToString();
        }
        else
        {
            MtextA.text = MinuteA.ToString();
        }

        if (SecondA < 10)
        {
            StextA.text = ":0" + SecondA.ToString();
        }
        else
        {
            StextA.text = ":" + SecondA.ToString();
        }
    }

    /// <summary>
    /// Same formatting, written to both PuRe label pairs.
    /// </summary>
    public void TimeDisplayP()
    {
        SecondP = Mathf.Max(SecondP, 0);
        MinuteP = Mathf.Max(MinuteP, 0);
        if (MinuteP < 10)
        {
            MtextP.text = "0" + MinuteP.ToString();
            MtextP1.text = "0" + MinuteP.ToString();
        }
        else
        {
            MtextP.text = MinuteP.ToString();
            MtextP1.text = MinuteP.ToString();
        }

        if (SecondP < 10)
        {
            StextP.text = ":0" + SecondP.ToString();
            StextP1.text = ":0" + SecondP.ToString();
        }
        else
        {
            StextP.text = ":" + SecondP.ToString();
            StextP1.text = ":" + SecondP.ToString();
        }
    }

    /// <summary>
    /// Collects every sprite name this screen needs, loads them in one batch, and resumes only
    /// after the completion callback has run endLoadSprites, so callers that await it can use the
    /// sprite arrays.
    /// </summary>
    public IEnumerator SetStageImage(){
        // Create Necessary Image list
        List<string> necessarySprites = new List<string>();
        // The studio icon count is 14 plus NowEventID; for example, event 3 loads studio_icon_1 to
        // studio_icon_17, and with no event only 14 are loaded.
        int tempNowEventID = NowEventID + 14;
        for(int i = 0;i < 15;i++){
            necessarySprites.Add("host_studio_name_" + (i+1));
        }
        for(int i = 0;i < 6;i++){
            necessarySprites.Add("host_studio_name_base_" + (i+1));
            necessarySprites.Add("unit_logo_" + (i+1));
        }
        for(int i = 0;i < tempNowEventID;i++){
            necessarySprites.Add("studio_icon_" + (i+1));
        }
        for(int i = 0;i < 30;i++){
            necessarySprites.Add("host_banner_" + (i+1));
        }
        for(int i = 0;i < 18;i++){
            necessarySprites.Add("host_banner_" + (i + 10001));
        }
        // Four event banners starting at 20001 + (EpisodeID[7]-15)*4, the same base SetStageAPI
        // subtracts.
        for(int i = 0;i < 4;i++){
            necessarySprites.Add("host_banner_" + (i + 20001 + (EpisodeID[7] - 15) * 4));
        }
        for(int i = 0;i < 5;i++){
            necessarySprites.Add("audition_takarabako_star" + (i+1));
        }
        necessarySprites.Add("host_banner_10019");
        necessarySprites.Add("host_banner_10022");
        necessarySprites.Add("host_studio_name_base_14");
        necessarySprites.Add("host_studio_name_base_15");
        necessarySprites.Add("card_frame_n");
        necessarySprites.Add("card_frame_r");
        necessarySprites.Add("card_frame_sr");
        necessarySprites.Add("card_frame_ssr");
        necessarySprites.Add("item_icon_frame_n");
        necessarySprites.Add("item_icon_frame_r");
        necessarySprites.Add("item_icon_frame_sr");
        necessarySprites.Add("event_" + NowEventID + "_top_bg");
        necessarySprites.Add("event_" + NowEventID + "_rank_bg");
        necessarySprites.Add("rival_bg");
        necessarySprites.Add("player_base");
        necessarySprites.Add("rival_base");

        // Start Loading 
        bool IsFinished = false;
        // The flag is set inside the callback after endLoadSprites has run, so WaitUntil cannot
        // resume while the arrays are half filled.
        SingletonMonoBehaviour<V2ResourceManager>.Instance.LoadAllSpritesbyList(0, necessarySprites, () =>{
            endLoadSprites();
            IsFinished = true;
        }, true);
        yield return new WaitUntil(() => IsFinished);
    }

    /// <summary>
    /// Copies the loaded sprites into the arrays that SetStageAPI and the other fills use, then
    /// fades the loading curtain out, so the screen is revealed only once these are set.
    /// </summary>
    void endLoadSprites(){
        // Slots 0–13 get name sprites 1–14; slot 13 is overwritten below with the _15 name for
        // episodes above 14.
        for(int i = 0;i < 14;i++){
            NameSprite[i] = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("host_studio_name_" + (i+1));
        }
        for(int i = 0;i < 6;i++){
            BaseSprite[i] = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("host_studio_name_base_" + (i+1));
            IconSprite[i] = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("unit_logo_" + (i+1));
        }
        for(int i = 0;i < 15;i++){
            // Slot 14 shows the event episode's icon, which must be among the studio_icon names
            // that SetStageImage loaded (1 to NowEventID+14).
            if(i < 14)EpisodeIcon[i].sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("studio_icon_" + (i+1));
            else EpisodeIcon[i].sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("studio_icon_" + EpisodeID[7]);
        }
        for(int i = 0;i < 30;i++){
            HostButtonSpriteNormal[i] = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("host_banner_" + (i+1));
        }
        for(int i = 0;i < 18;i++){
            HostButtonSpriteWeek[i] = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("host_banner_" + (i + 10001));
        }
        // Weekly banners 10019 and 10022 sit at StageID-10001, indices 18 and 21.
        HostButtonSpriteWeek[18] = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("host_banner_" + (10019));
        HostButtonSpriteWeek[21] = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("host_banner_" + (10022));
        for (int i = 0;i < 4;i++){
            int tempEventID = (i + 20001 + (EpisodeID[7] - 15) * 4);
            HostButtonSpriteEvent[i] = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("host_banner_" + tempEventID);
        }
        for(int i = 0;i < 5;i++){
            AuditionBox[i] = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("audition_takarabako_star" + (i+1));
        }

        TopBG.sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("event_" + NowEventID + "_top_bg");
        RankingBG.sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("event_" + NowEventID + "_rank_bg");
        RivalBG.sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("rival_bg");
        PlayerBase.sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("player_base");
        RivalBase.sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("rival_base");
        // Slots 6–13 take bases 14, 3, 2, 4, 5, 1, 6 and 15; SetStageAPI's ID-1 index reaches them
        // for episode IDs 7 to 14, and above 14 through the clamp.
        BaseSprite[6] = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("host_studio_name_base_14");
        BaseSprite[7] = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("host_studio_name_base_3");
        BaseSprite[8] = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("host_studio_name_base_2");
        BaseSprite[9] = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("host_studio_name_base_4");
        BaseSprite[10] = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("host_studio_name_base_5");
        BaseSprite[11] = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("host_studio_name_base_1");
        BaseSprite[12] = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("host_studio_name_base_6");
        BaseSprite[13] = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("host_studio_name_base_15");
        NameSprite[13] = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("host_studio_name_15");
        CardFrame[0] = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("card_frame_n");
        CardFrame[1] = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("card_frame_r");
        CardFrame[2] = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("card_frame_sr");
        CardFrame[3] = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("card_frame_ssr");
        itemFrame[0] = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("item_icon_frame_n");
        itemFrame[1] = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("item_icon_frame_r");
        itemFrame[2] = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("item_icon_frame_sr");
        itemFrame[3] = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("item_icon_frame_sr");

        SingletonMonoBehaviour<LoadSceneDataManager>.Instance.FadeCurtainOut();
    }

    public  void G1PlayingConfirm(int EpisodeIndex){
        // Runs the check as a coroutine so a button can call it.
        StartCoroutine(G1PlayingConfirmDelay(EpisodeIndex));
    }

    /// <summary>
    /// Reads the G1 playing flag. A value of 0 leaves the event page, restores the main buttons and
    /// opens the stage list for EpisodeIndex once it is filled. A value of 1 opens the confirmation
    /// popup for a play already in progress, and any other value does nothing.
    /// </summary>
    public IEnumerator G1PlayingConfirmDelay(int EpisodeIndex){
        G1PlayingFlag = TakeData.TakeInt("PlayerGameInfo","G1PlayingFlag");
        yield return G1PlayingFlag;
        if(G1PlayingFlag == 0){
            StudioList.SetActive(false);
            RankingBG.gameObject.SetActive(false);
            EventGameobject.SetActive(false);
            StudioList.transform.parent.Find("MainButton").gameObject.SetActive(true);
            StudioList.transform.parent.Find("Rank").gameObject.SetActive(true);
            SingletonMonoBehaviour<StudioAudioController>.Instance.PlayTapSmall();
            // The list is activated only after SetStageAPI has filled its rows.
            yield return StartCoroutine(SetStageAPI(EpisodeIndex)); 
            EtudeList1.SetActive(true);
        }
        else if(G1PlayingFlag == 1){
            SingletonMonoBehaviour<StudioAudioController>.Instance.PlayOpen();
            Popup.transform.Find("ImproConfirm").gameObject.SetActive(true);
        }
    }

    //再調整開始
    public void ReStartImpro() {
        // Resumes the play recorded as G1StageID. It loads the play scene when current stamina
        // covers that stage's StaminaDown, and otherwise shows the IP shortage window; for
        // example, 25 stamina against a StaminaDown of 30 opens the window.
        int stageID = TakeData.TakeInt("PlayerGameInfo", "G1StageID");
        RemainedIP = PlayerData.GetG1Stamina();
        int staminaDown = TakeData.TakeInt("EtudeStageTableData", "" + stageID, "StaminaDown");
        if (RemainedIP >= staminaDown) {
            LoadScene_Impro();
            SingletonMonoBehaviour<StudioAudioController>.Instance.PlayTapBig();
        }
        else {
            // The window is parented to this object and set up for IP.
            GameObject lackWinObj = Instantiate(ipap_lack_win_prefab, this.transform);

            if (lackWinObj) {
                var lackWin = lackWinObj.GetComponent<IPAPWindowController>();
                lackWin.InitializeIPWin(PlayerData, false);
            }
        }
    }

    //調整の終了

    public void StopImpro(){
        // Ends the current play without the drop summary.
        StartCoroutine(StopImproDelay());
    }

    //結果画面の予告

    public void DropConfirm()
    {
        // Counts the drops already earned in the current play as gold, silver and copper before
        // stopping. Drop types 1, 2 and 3 add to copper, silver and gold; type 6 items add by
        // their Rarity of 1, 2 or 3; other types are not counted. With no drops it stops at once
        // without the summary.
        int ActDropCount = TakeData.TakeInt("PlayerGameInfo", "G1ActDropNoCount");
        if (ActDropCount == 0)
        {
            StartCoroutine(StopImproDelay());
        }
        else if (ActDropCount != 0)
        {
            int Bcount = 0; int Scount = 0; int Ccount = 0;
            for (int i = 0; i < ActDropCount; i++)
            {
                int DropID = TakeData.TakeInt("PlayerGameInfo","G1ActDropRowID",""+i);
                int DropTypeCode = TakeData.TakeInt("DropTableData","DropTypeCode",""+DropID);
                int TargetID = TakeData.TakeInt("DropTableData","TargetID",""+DropID);
                switch(DropTypeCode){
                    case 0:
                        break;
                    case 1:
                        Ccount++;
                        break;
                    case 2:
                        Scount++;
                        break;
                    case 3:
                        Bcount++;
                        break;
                    case 4:
                        break;
                    case 5:
                        break;
                    case 6:
                        int ItemRarity = TakeData.TakeInt("ItemTableData","Rarity",TargetID.ToString());
                        switch(ItemRarity){
                            case 1:
                                Ccount++;
                                break;
                            case 2:
                                Scount++;
                                break;
                            case 3:
                                Bcount++;
                                break;
                            default:
                                break;
                        }
                        break;
                    case 7:
                        break;
                    case 8:
                        break;
                    case 9:
                        break;
                    default:
                        break;
                }
            }
            // Bcount goes to Gold, Scount to Silver and Ccount to Copper, and the summary replaces
            // the stop confirmation.
            Popup.transform.Find("ItemConfirm/Image/Item/Gold/Text").GetComponent<Text>().text = Bcount.ToString();
            Popup.transform.Find("ItemConfirm/Image/Item/Silver/Text").GetComponent<Text>().text = Scount.ToString();
            Popup.transform.Find("ItemConfirm/Image/Item/Copper/Text").GetComponent<Text>().text = Ccount.ToString();
            Popup.transform.Find("ItemConfirm").gameObject.SetActive(true);
            Popup.transform.Find("StopConfirm").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Sends the result request with 0 and closes both confirmations only after the request
    /// finishes.
    /// </summary>
    public IEnumerator StopImproDelay(){
        yield return StartCoroutine(Caller.CallEtudeResultAPI(0));
        Popup.transform.Find("StopConfirm").gameObject.SetActive(false);
        Popup.transform.Find("ItemConfirm").gameObject.SetActive(false);
    }

    //スタート関連

    public void G1Start(){
        // Starts the chosen stage when current IP covers StaminaDown, the per-play value stored by
        // the last StageDetailSet. The button is disabled first so another tap cannot send a
        // second start. Otherwise the IP shortage window opens.
        RemainedIP = PlayerData.GetG1Stamina();
        if (RemainedIP >= StaminaDown) {
            G1StartBtn.enabled = false;
            // currentPage is zero-based, so page 0 sends party 1.
            StartCoroutine(G1StartDelay(StageID, PageChangeEtude.currentPage + 1));
            SingletonMonoBehaviour<StudioAudioController>.Instance.PlayTapBig();
        }
        else{
            GameObject lackWinObj = Instantiate(ipap_lack_win_prefab, this.transform);

            if (lackWinObj) {
                var lackWin = lackWinObj.GetComponent<IPAPWindowController>();
                lackWin.InitializeIPWin(PlayerData, false);
            }
        }
    }


    /// <summary>
    /// Yielding the API IEnumerator makes Unity run it as a nested coroutine and wait, so the scene
    /// loads only after the start request completes.
    /// </summary>
    public IEnumerator G1StartDelay(int StageID,int currentPage){
        yield return Caller.CallEtudeStartAPI(StageID,currentPage);
        LoadScene_Impro();        
    }

    public void LoadScene_Impro()
    {
        // Leaves the studio scene for the play scene.
        SingletonMonoBehaviour<LoadSceneDataManager>.Instance.LoadScene("Improvisation");
    }
    //オーディション--------------------------------------------------------

    //オーディション
    public IEnumerator SetAuditionDataReady(int EpisodeID){
        // Fills the league close time and the three rival cards from the AuditionReady data.
        string opentime = TakeData.Take("G2LeagueTableData","ClosedTime",LeagueID.ToString());
        // Trims the close time for display: it drops the last three and the first five characters,
        // swaps '-' for '/' and adds a suffix, so a value shaped YYYY-MM-DD hh:mm:ss becomes MM/DD
        // hh:mm. Strings shorter than eight characters make Substring or Remove throw.
        string closetime = opentime.Substring(0,opentime.Length - 3).Remove(0,5).Replace("-","/") + " まで";
        Popup.transform.Find("LeagueInformation/LeagueIntroduction/OpenTime/Text").GetComponent<Text>().text = closetime;
        yield return closetime;
        
        // The rival count is fixed at three, matching the three-entry rival arrays.
        RivalsCount = 3;
        yield return RivalsCount;
        
        for (int i = 0; i < RivalsCount; i++)
        {
            RivalLeagueClass[i] = TakeData.TakeInt("AuditionReadyRivalInfo","" + (i+1),"RivalLeagueClass");
            // AuditionDataManager's Rivals is indexed from 1 here, while the UI arrays use i.
            int LeagueGroup0 = SingletonMonoBehaviour<AuditionDataManager>.Instance.Rivals[i + 1].GetRivalGroupCode();
            // The league class picks the label; for example, 3 gives ClassName[0], 12 gives
            // ClassName[2], and 20 or more gives ClassName[4].
            if (RivalLeagueClass[i] <= 4){
                LeagueClass[i].text = ClassName[0];
            } else if (RivalLeagueClass[i] > 4 && RivalLeagueClass[i] <= 9){
                LeagueClass[i].text = ClassName[1];
            } else if(RivalLeagueClass[i] > 9 && RivalLeagueClass[i] <= 14){
                LeagueClass[i].text = ClassName[2];
            } else if(RivalLeagueClass[i] > 14 && RivalLeagueClass[i] <= 19){
                LeagueClass[i].text = ClassName[3];
            } else if(RivalLeagueClass[i] >= 20){
                LeagueClass[i].text = ClassName[4];
            }
            LeagueGroup[i].sprite = AuditionBox[LeagueGroup0];
            NickName[i].text = TakeData.Take("AuditionReadyRivalInfo",""+(i+1),"RivalUserName");
            RivalRank[i].text = TakeData.Take("AuditionReadyRivalInfo",""+(i+1),"RivalUserRank");
            TotalParam[i] = 0;
            TotalParam[i] = TakeData.TakeInt("AuditionReadyRivalInfo",""+(i+1),"RivalTotalParam");
            RivalParamTotal[i].text = TotalParam[i].ToString();
            int CardID = TakeData.TakeInt("AuditionReadyRivalInfo",""+(i+1),"CardInfo","1","CardID");
            int CvLessonCount = TakeData.TakeInt("AuditionReadyRivalInfo", "" + (i + 1), "CardInfo", "1", "CVLessonCount");
            // A per-iteration copy of i for the callback; capturing i itself would read its final
            // value when the sprite arrives later.
            int temp = i;
            // Cards with five or more CV lessons use the class-up icon.
            if (CvLessonCount < 5)
            {
                SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("card_icon_" + CardID, (UnityEngine.Sprite Sprite) =>
                {
                    RivalIcon[temp].sprite = Sprite;
                });
            }
            else
            {
                SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("card_icon_" + CardID + "_class_up", (UnityEngine.Sprite Sprite) =>
                {
                    RivalIcon[temp].sprite = Sprite;
                });
            }
            
            int RarityCode = TakeData.TakeInt("CardTableData","Rarity",CardID.ToString());
            // The frame is set immediately, while the icon may arrive later through the callback.
            RivalIcon[i].transform.Find("Frame").GetComponent<Image>().sprite = CardFrame[RarityCode - 1];            
        }
    }

    //挑戦カード詳細

    public IEnumerator TeamInformation(int RivalIndex){
        // Opens the confirmation for the rival at RivalIndex (1-based) against the current
        // audition party. It stores RivalID and PartyNo, which RivalSkillDelay and
        // SetAuditionDataStart read later, and shows both five-card lineups, the two parameter
        // totals, and the rival's group and class.
        RivalID = RivalIndex;
        PartyNo = PageChangeAudition.currentPage + 1;
        RivalLeagueclass = RivalLeagueClass[RivalIndex - 1];
        int DropGroupCode = SingletonMonoBehaviour<AuditionDataManager>.Instance.Rivals[RivalID].GetRivalGroupCode();
        for(int i = 0;i < 5;i++){
            // Rival cards are numbered 1–5 in CardInfo, while the player's party slots are 0–4.
            int RivalCardID = TakeData.TakeInt("AuditionReadyRivalInfo",RivalID.ToString(),"CardInfo",(i+1).ToString(),"CardID");
            int RivalCvLessonCount = TakeData.TakeInt("AuditionReadyRivalInfo", RivalID.ToString(), "CardInfo", (i + 1).ToString(), "CVLessonCount");
            int PlayerCardUID = TakeData.TakeInt("PartyStatusInfo","MemberCardUID","Audition",PartyNo.ToString(),i.ToString());
            int PlayerCardID = TakeData.TakeInt("CardStatusInfo","CharacterCardID",PlayerCardUID.ToString());
            int PlayerRarity = TakeData.TakeInt("CardTableData","Rarity",PlayerCardID.ToString());
            int RivalRarity = TakeData.TakeInt("CardTableData","Rarity",RivalCardID.ToString());
            int ClassUpFlag = TakeData.TakeInt("CardStatusInfo","ClassUpDesignFlag",PlayerCardUID.ToString());
            PlayerImage[i].transform.Find("Frame").GetComponent<Image>().sprite = CardFrame[PlayerRarity-1];
            RivalImage[i].transform.Find("Frame").GetComponent<Image>().sprite = CardFrame[RivalRarity-1];
            int temp = i;
            if(RivalCvLessonCount < 5)
            {
                SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("card_icon_" + RivalCardID, (UnityEngine.Sprite Sprite) =>
                {
                    RivalImage[temp].sprite = Sprite;
                });
            }
            else
            {
                SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("card_icon_" + RivalCardID + "_class_up", (UnityEngine.Sprite Sprite) =>
                {
                    RivalImage[temp].sprite = Sprite;
                });
            }
            // Player icons are loaded synchronously by class-up flag; rival icons follow the
            // lesson-count rule and arrive through a callback.
            if (ClassUpFlag == 0){
                PlayerImage[i].sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("card_icon_" + PlayerCardID);
            }else{
                PlayerImage[i].GetComponent<Image>().sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("card_icon_" + PlayerCardID + "_class_up");
            }
        }
        SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("audition_league_icon_" + RivalLeagueclass, (UnityEngine.Sprite Sprite) =>
        {
            Popup.transform.Find("RIvalConfirm/Rival/Title").GetComponent<Image>().sprite = Sprite;
        });
        int RivalTotalParam = TakeData.TakeInt("AuditionReadyRivalInfo",RivalID.ToString(),"RivalTotalParam");
        // The player total is looked up for the current party and the audition episode in
        // CurrentAudition.
        int PlayerTotalParam = TakeData.TakeInt("PartyStatusInfo","AuditionTotalParam", "Audition",PartyNo.ToString(),CurrentAudition.ToString());
        RivalTotalText.text = RivalTotalParam.ToString();
        PlayerTotalText.text = PlayerTotalParam.ToString();
        Popup.transform.Find("RIvalConfirm/Rival/Type").GetComponent<Image>().sprite = AuditionBox[DropGroupCode];
        Popup.transform.Find("RIvalConfirm/Player/Name").GetComponent<Text>().text = TakeData.Take("PlayerBasicInfo","NickName");
        string RivalName = TakeData.Take("AuditionReadyRivalInfo",RivalID.ToString(),"RivalUserName");
        Popup.transform.Find("RIvalConfirm/Rival/Name").GetComponent<Text>().text = RivalName;
        yield return RivalName;

        // Shown after a one-frame pause, once all the text is set.
        RivalConfirm.SetActive(true);
    }

    //サブユニット表示
    //オーディション会場、スケジュールともに対応
    public void SubUnit(bool isAudition){
        // Runs the sub-unit fill as a coroutine so a button can call it.
        StartCoroutine(SubUnitDelay(isAudition));
    }

    /// <summary>
    /// Shows the sub-unit of the current Etude or Audition party and sums its Prac parameters into
    /// TotalP1–TotalP3, which are also stored in EtudeDataManager. For example, two sub cards with
    /// Voice 100 and 150 give TotalP1 = 250.
    /// </summary>
    public IEnumerator SubUnitDelay(bool isAudition){
        string StudioType = String.Empty;
        if(isAudition){
            PartyNo = PageChangeAudition.currentPage + 1;
            StudioType = "Audition";
        }
        else{
            PartyNo = PageChangeEtude.currentPage +1;
            StudioType = "Etude";
        }
        int SubCardUIDCount = TakeData.TakeInt("PartyStatusInfo","SubCardUIDCount",StudioType,PartyNo.ToString());
        TotalP1 = 0; TotalP2 = 0; TotalP3 = 0;
        for(int i = 0;i < SubCardUIDCount; i++){
            Popup.transform.Find("SubUnit/BackGround/Icon/" + i).gameObject.SetActive(true);
            int CardUID = TakeData.TakeInt("PartyStatusInfo","SubCardUID",StudioType,PartyNo.ToString(),i.ToString());
            int ClassUpFlag = TakeData.TakeInt("CardStatusInfo", "ClassUpDesignFlag", CardUID.ToString());
            int ChaCardID = TakeData.TakeInt("CardStatusInfo","CharacterCardID",CardUID.ToString());
            int Rarity = TakeData.TakeInt("CardTableData","Rarity",ChaCardID.ToString());
            Popup.transform.Find("SubUnit/BackGround/Icon/" + i).GetComponent<Image>().sprite = CardFrame[Rarity - 1];
            int param1 = TakeData.TakeInt("CardStatusInfo","Param1Prac",CardUID.ToString());
            int param2 = TakeData.TakeInt("CardStatusInfo","Param2Prac",CardUID.ToString());
            int param3 = TakeData.TakeInt("CardStatusInfo","Param3Prac",CardUID.ToString());
            TotalP1 += param1;
            TotalP2 += param2;
            TotalP3 += param3;
            if (ClassUpFlag == 0){
                Popup.transform.Find("SubUnit/BackGround/Icon/" + i + "/Image").GetComponent<Image>().sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("card_icon_" + ChaCardID);
            }else{
                Popup.transform.Find("SubUnit/BackGround/Icon/" + i + "/Image").GetComponent<Image>().sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("card_icon_" + ChaCardID + "_class_up");
            }
        }

        SingletonMonoBehaviour<EtudeDataManager>.Instance.SetTotalParam1(TotalP1);
        SingletonMonoBehaviour<EtudeDataManager>.Instance.SetTotalParam2(TotalP2);
        SingletonMonoBehaviour<EtudeDataManager>.Instance.SetTotalParam3(TotalP3);
        Popup.transform.Find("SubUnit/BackGround/Ability/Vo/Text").GetComponent<Text>().text = TotalP1.ToString();
        Popup.transform.Find("SubUnit/BackGround/Ability/Ac/Text").GetComponent<Text>().text = TotalP2.ToString();
        Popup.transform.Find("SubUnit/BackGround/Ability/Se/Text").GetComponent<Text>().text = TotalP3.ToString();

        yield return null;
    }
    //スキル表示
    //試合、ステージ共通
    public void SkillDetail(int index){
        // Index 0 shows the player's audition party skills, 1 the current rival's, and 2 the Etude
        // party's; other values do nothing.
        if(index == 0){
            StartCoroutine(PlayerSkilllDelay());
        }else if(index ==1){
            StartCoroutine(RivalSkillDelay());
        }else if(index == 2){
            StartCoroutine(PuReSkilllDelay());
        }
    }

    /// <summary>
    /// Builds one link-skill row per active link of the current Etude party, as reported by
    /// MemberDataManager after UpdateLinkID. Earlier rows and the template are hidden rather than
    /// destroyed, then fresh copies are stacked at y = -76 - 110*i (i = 2 gives -296). Each row
    /// shows one icon per linked character at x = 350 - 80*j.
    /// </summary>
    public IEnumerator PuReSkilllDelay(){
        PartyNo = PageChangeEtude.currentPage + 1;
        int[] SkillCardUID = new int[5];
        int[] SkillCardID = new int[5];
        int[] SkillCharaID = new int[5];
        int[] SkillClassUp = new int[5];
        for(int i = 0;i < 5;i++){
            SkillCardUID[i] = TakeData.TakeInt("PartyStatusInfo","MemberCardUID","Etude",PartyNo.ToString(),i.ToString());
            SkillCardID[i] = TakeData.TakeInt("CardStatusInfo","CharacterCardID",SkillCardUID[i].ToString());
            SkillCharaID[i] = TakeData.TakeInt("CardTableData","CharaID",SkillCardID[i].ToString());
            SkillClassUp[i] = TakeData.TakeInt("CardStatusInfo","ClassUpDesignFlag",SkillCardUID[i].ToString());
        }
        // Link IDs are refreshed before the count is read, so the count and the IDs match the
        // party as it is now.
        SingletonMonoBehaviour<MemberDataManager>.Instance.GetEtudeParty(PartyNo).UpdateLinkID();
        int LinkSkillCount = SingletonMonoBehaviour<MemberDataManager>.Instance.GetEtudeParty(PartyNo).GetLinkIDCount();
        foreach(Transform skillContainer in PuReSkill.transform.parent){
            skillContainer.gameObject.SetActive(false);
        }
        for(int i = 0; i < LinkSkillCount; i++){
            GameObject LinkSkillWin = GameObject.Instantiate(PuReSkill, PuReSkill.transform.parent);
            LinkSkillWin.SetActive(true);
            LinkSkillWin.transform.localPosition = new Vector3(315,-76 - 110 * i,0);
            int LinkID = SingletonMonoBehaviour<MemberDataManager>.Instance.GetEtudeParty(PartyNo).GetLinkID(i);
            string LinkSkillName = TakeData.Take("CharacterLinkTableData","LinkSkillName",""+LinkID);
            int ParamCode = TakeData.TakeInt("CharacterLinkTableData","ParamCode",""+LinkID);
            int UpValue = TakeData.TakeInt("CharacterLinkTableData","EffectValue",""+LinkID);
            int CharaCount = TakeData.TakeInt("CharacterLinkTableData","CharaCount",""+LinkID);
            // ParamCode 0–3 picks the stat prefix; for example, code 1 with value 10 gives "Voice
            // 10% up!".
            string LinkSkill = LinkSkillParam[ParamCode] + UpValue + "% up!";
            LinkSkillWin.transform.Find("Name").GetComponent<Text>().text = LinkSkillName;
            LinkSkillWin.transform.Find("Ability").GetComponent<Text>().text = LinkSkill;
            // The row's copied card children are hidden so only the new icons show.
            for(int j = 0; j < LinkSkillWin.transform.Find("Card").childCount; j++){
                LinkSkillWin.transform.Find("Card").GetChild(j).gameObject.SetActive(false);
            }
            for(int j = 0; j < CharaCount; j++)
            {
                GameObject LinkSkillCardWin = GameObject.Instantiate(LinkSkillWin.transform.Find("Card/Card").gameObject, LinkSkillWin.transform.Find("Card"));
                LinkSkillCardWin.SetActive(true);
                LinkSkillCardWin.transform.localPosition = new Vector3(350 - 80 * j, 2, 0);
                int LinkCharaID = TakeData.TakeInt("CharacterLinkTableData","CharaID",""+LinkID,j.ToString());
                int CardID = 0;
                int ClassUpFlag = 0;
                // Finds the party member with this character to pick its card and class-up icon.
                // With no match, CardID stays 0 and the icon sprite is left unset.
                for(int k = 0; k < 5; k++){
                    if(LinkCharaID == SkillCharaID[k]){
                        CardID = SkillCardID[k];
                        ClassUpFlag = SkillClassUp[k];
                        if(ClassUpFlag == 0)
                        {
                            LinkSkillCardWin.GetComponent<Image>().sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("card_icon_" + CardID);
                        }
                        else
                        {
                            LinkSkillCardWin.GetComponent<Image>().sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("card_icon_" + CardID + "_class_up");
                        }
                    }
                }
                int CardRarean = TakeData.TakeInt("CardTableData","Rarity",CardID.ToString());
                LinkSkillCardWin.transform.Find("Frame").GetComponent<Image>().sprite = CardFrame[CardRarean - 1];
            }
        }
        yield return null;
    }

    /// <summary>
    /// Uses the same row layout as PuReSkilllDelay for the current audition party, with link IDs
    /// read from PartyLinkInfo, followed by the leader skill of the slot-0 card. The field lists
    /// are cleared first, so each call works only on the five members read here.
    /// </summary>
    public IEnumerator PlayerSkilllDelay(){
        PartyNo = PageChangeAudition.currentPage + 1;
        int LeaderCardUID = TakeData.TakeInt("PartyStatusInfo","MemberCardUID","Audition",PartyNo.ToString(),0.ToString());
        int LeaderCardID = TakeData.TakeInt("CardStatusInfo","CharacterCardID",LeaderCardUID.ToString());
        int LeaderRarity = TakeData.TakeInt("CardTableData","Rarity",LeaderCardID.ToString());
        int ClassUpFlag = TakeData.TakeInt("CardStatusInfo", "ClassUpDesignFlag", LeaderCardUID.ToString());
        SkillCardUID.Clear();
        SkillCardID.Clear();
        SkillCharaID.Clear();
        SkillClassUp.Clear();
        for (int i = 0; i < 5; i++)
        {
            SkillCardUID.Add(TakeData.TakeInt("PartyStatusInfo","MemberCardUID","Audition",PartyNo.ToString(),i.ToString()));
            SkillCardID.Add(TakeData.TakeInt("CardStatusInfo","CharacterCardID",SkillCardUID[i].ToString()));
            SkillCharaID.Add(TakeData.TakeInt("CardTableData","CharaID",SkillCardID[i].ToString()));
            SkillClassUp.Add(TakeData.TakeInt("CardStatusInfo", "ClassUpDesignFlag", SkillCardUID[i].ToString()));
        }
        string LeaderSkillName = TakeData.Take("CardTableData","LeaderSkillName",LeaderCardID.ToString());
        int Update = TakeData.TakeInt("PartyLinkInfo","Update",PartyNo.ToString());
        int LinkSkillCount = TakeData.TakeInt("PartyLinkInfo","LinkSkillCount",PartyNo.ToString());
        foreach (Transform skillContainer in Skill.transform.parent){
            skillContainer.gameObject.SetActive(false);
        }
        for (int i = 0;i < LinkSkillCount; i++){
            GameObject LinkSkillWin = GameObject.Instantiate(Skill, Skill.transform.parent);
            LinkSkillWin.SetActive(true);
            LinkSkillWin.transform.localPosition = new Vector3(315, -76 - 110 * i, 0);
            int LinkID = TakeData.TakeInt("PartyLinkInfo","LinkID",PartyNo.ToString(),i.ToString());
            string LinkSkillName = TakeData.Take("CharacterLinkTableData","LinkSkillName",LinkID.ToString());
            int ParamCode = TakeData.TakeInt("CharacterLinkTableData","ParamCode",LinkID.ToString());
            int UpValue = TakeData.TakeInt("CharacterLinkTableData","EffectValue",LinkID.ToString());
            int CharaCount = TakeData.TakeInt("CharacterLinkTableData","CharaCount",LinkID.ToString());
            string LinkSkill = LinkSkillParam[ParamCode] + UpValue + "% up!";
            Debug.Log("<color=Cyan> LinkID is: " + LinkID +"</color>");
            Debug.Log("<color=Cyan> CharaCount is: " + CharaCount + "</color>");
            LinkSkillWin.transform.Find("Name").GetComponent<Text>().text = LinkSkillName;
            LinkSkillWin.transform.Find("Ability").GetComponent<Text>().text = LinkSkill;
            for(int j = 0; j < LinkSkillWin.transform.Find("Card").childCount; j++){
                LinkSkillWin.transform.Find("Card").GetChild(j).gameObject.SetActive(false);
            }
            for(int j = 0; j < CharaCount; j++)
            {
                GameObject LinkSkillCardWin = GameObject.Instantiate(LinkSkillWin.transform.Find("Card/Card").gameObject, LinkSkillWin.transform.Find("Card"));
                LinkSkillCardWin.SetActive(true);
                LinkSkillCardWin.transform.localPosition = new Vector3(350 - 80 * j, 2, 0);
                int LinkCharaID = TakeData.TakeInt("CharacterLinkTableData","CharaID",LinkID.ToString(),j.ToString());
                int CardID = 0;
                int ClassUP = 0;
                for(int k = 0; k < 5; k++){
                    if(LinkCharaID == SkillCharaID[k]){
                        CardID = SkillCardID[k];
                        ClassUP = SkillClassUp[k];
                        if (ClassUP == 0)
                        {
                            LinkSkillCardWin.GetComponent<Image>().sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("card_icon_" + CardID);
                        }
                        else
                        {
                            LinkSkillCardWin.GetComponent<Image>().sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("card_icon_" + CardID + "_class_up");
                        }
                    }
                }
                int CardRarean = TakeData.TakeInt("CardTableData","Rarity",CardID.ToString());
                LinkSkillCardWin.transform.Find("Frame").GetComponent<Image>().sprite = CardFrame[CardRarean - 1];
            }
        }
        // The leader skill text comes from GetLeaderSkillDesc, using the leader card's type code
        // and three parameters.
        int leaderSkillTypeCode = TakeData.TakeInt("CardTableData","LeaderSkillTypeCode",LeaderCardID.ToString());
        int leaderSkillTypeParam1 = TakeData.TakeInt("CardTableData", "LeaderSkillTypeParam1", LeaderCardID.ToString());
        int leaderSkillTypeParam2 = TakeData.TakeInt("CardTableData", "LeaderSkillTypeParam2", LeaderCardID.ToString());
        int leaderSkillTypeParam3 = TakeData.TakeInt("CardTableData", "LeaderSkillTypeParam3", LeaderCardID.ToString());
        Popup.transform.Find("LinkSkill/PlyerScroll View/Viewport/Content/LeaderSkill/Skill/Ability").GetComponent<Text>().text = GetLeaderSkillDesc(leaderSkillTypeCode, leaderSkillTypeParam1, leaderSkillTypeParam2, leaderSkillTypeParam3);
        Popup.transform.Find("LinkSkill/PlyerScroll View/Viewport/Content/LeaderSkill/Skill/Name").GetComponent<Text>().text = LeaderSkillName;
        if (ClassUpFlag == 0) Popup.transform.Find("LinkSkill/PlyerScroll View/Viewport/Content/LeaderSkill/Skill/Card").GetComponent<Image>().sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("card_icon_" + LeaderCardID);
        else Popup.transform.Find("LinkSkill/PlyerScroll View/Viewport/Content/LeaderSkill/Skill/Card").GetComponent<Image>().sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("card_icon_" + LeaderCardID +"_class_up");
        Popup.transform.Find("LinkSkill/PlyerScroll View/Viewport/Content/LeaderSkill/Skill/Card/Frame").GetComponent<Image>().sprite = CardFrame[LeaderRarity - 1];
        yield return null;
    }

    /// <summary>
    /// Shows the link and leader skills of the rival chosen in TeamInformation, so it depends on
    /// the RivalID set there. Rival cards use the class-up icon when their CV lesson count is 5 or
    /// more, the same rule as in the rival lineup.
    /// </summary>
    public IEnumerator RivalSkillDelay(){
        int LeaderCardID = TakeData.TakeInt("AuditionReadyRivalInfo",RivalID.ToString(),"CardInfo",1.ToString(),"CardID");
        int CVLessonCount = TakeData.TakeInt("AuditionReadyRivalInfo", RivalID.ToString(), "CardInfo", 1.ToString(), "CVLessonCount");
        int LeaderRarity = TakeData.TakeInt("CardTableData","Rarity",LeaderCardID.ToString());
        int[] SkillCardID = new int[5];
        int[] SkillCharaID = new int[5];
        int[] SkillCVLessonCount = new int[5];
        for(int i = 0;i < 5;i++){
            SkillCardID[i] = TakeData.TakeInt("AuditionReadyRivalInfo",RivalID.ToString(),"CardInfo",(i+1).ToString(),"CardID");
            SkillCVLessonCount[i] = TakeData.TakeInt("AuditionReadyRivalInfo", RivalID.ToString(), "CardInfo", (i + 1).ToString(), "CVLessonCount");
            SkillCharaID[i] = TakeData.TakeInt("CardTableData","CharaID",SkillCardID[i].ToString());
        }
        string LeaderSkillName = TakeData.Take("CardTableData","LeaderSkillName",LeaderCardID.ToString());
        int LinkSkillCount = TakeData.TakeInt("RivalLinkInfo","LinkSkillCount",RivalID.ToString());
        foreach (Transform skillContainer in RivalSkill.transform.parent){
            skillContainer.gameObject.SetActive(false);
        }
        for (int i = 0; i < LinkSkillCount; i++){
            GameObject LinkSkillWin = GameObject.Instantiate(RivalSkill, RivalSkill.transform.parent);
            LinkSkillWin.SetActive(true);
            LinkSkillWin.transform.localPosition = new Vector3(315, -76 - 110 * i, 0);
            int LinkID = TakeData.TakeInt("RivalLinkInfo","LinkID",RivalID.ToString(),i.ToString());
            string LinkSkillName = TakeData.Take("CharacterLinkTableData","LinkSkillName",LinkID.ToString());
            int ParamCode = TakeData.TakeInt("CharacterLinkTableData","ParamCode",LinkID.ToString());
            int UpValue = TakeData.TakeInt("CharacterLinkTableData","EffectValue",LinkID.ToString());
            int CharaCount = TakeData.TakeInt("CharacterLinkTableData","CharaCount",LinkID.ToString());
            string LinkSkill = LinkSkillParam[ParamCode] + UpValue + "% up!";
            LinkSkillWin.transform.Find("Name").GetComponent<Text>().text = LinkSkillName;
            LinkSkillWin.transform.Find("Ability").GetComponent<Text>().text = LinkSkill;
            for(int j = 0; j < LinkSkillWin.transform.Find("Card").childCount; j++){
                LinkSkillWin.transform.Find("Card").GetChild(j).gameObject.SetActive(false);
            }
            for(int j = 0; j < CharaCount; j++)
            {
                GameObject LinkSkillCardWin = GameObject.Instantiate(LinkSkillWin.transform.Find("Card/Card").gameObject, LinkSkillWin.transform.Find("Card"));
                LinkSkillCardWin.SetActive(true);
                LinkSkillCardWin.transform.localPosition = new Vector3(350 - 80 * j, 2, 0);
                int LinkCharaID = TakeData.TakeInt("CharacterLinkTableData","CharaID",LinkID.ToString(),j.ToString());
                int CardID = 0;
                int MemberCVLessonCount = 0;
                for(int k = 0; k < 5; k++){
                    if(LinkCharaID == SkillCharaID[k]){
                        CardID = SkillCardID[k];
                        MemberCVLessonCount = SkillCVLessonCount[k];
                        if(MemberCVLessonCount < 5)
                        {
                            LinkSkillCardWin.GetComponent<Image>().sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("card_icon_" + CardID);
                        }
                        else
                        {
                            LinkSkillCardWin.GetComponent<Image>().sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("card_icon_" + CardID + "_class_up");
                        } 
                    }
                }
                int CardRarean = TakeData.TakeInt("CardTableData","Rarity",CardID.ToString());
                LinkSkillCardWin.transform.Find("Frame").GetComponent<Image>().sprite = CardFrame[CardRarean - 1];
            }
        }
        int leaderSkillTypeCode = TakeData.TakeInt("CardTableData", "LeaderSkillTypeCode", LeaderCardID.ToString());
        int leaderSkillTypeParam1 = TakeData.TakeInt("CardTableData", "LeaderSkillTypeParam1", LeaderCardID.ToString());
        int leaderSkillTypeParam2 = TakeData.TakeInt("CardTableData", "LeaderSkillTypeParam2", LeaderCardID.ToString());
        int leaderSkillTypeParam3 = TakeData.TakeInt("CardTableData", "LeaderSkillTypeParam3", LeaderCardID.ToString());
        Popup.transform.Find("LinkSkill/RivalScroll View/Viewport/Content/LeaderSkill/Skill/Ability").GetComponent<Text>().text = GetLeaderSkillDesc(leaderSkillTypeCode, leaderSkillTypeParam1, leaderSkillTypeParam2, leaderSkillTypeParam3);
        Popup.transform.Find("LinkSkill/RivalScroll View/Viewport/Content/LeaderSkill/Skill/Name").GetComponent<Text>().text = LeaderSkillName;
        if(CVLessonCount < 5)
        {
            Popup.transform.Find("LinkSkill/RivalScroll View/Viewport/Content/LeaderSkill/Skill/Card").GetComponent<Image>().sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("card_icon_" + LeaderCardID);
        }
        else
        {
            Popup.transform.Find("LinkSkill/RivalScroll View/Viewport/Content/LeaderSkill/Skill/Card").GetComponent<Image>().sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("card_icon_" + LeaderCardID + "_class_up");
        }
        Popup.transform.Find("LinkSkill/RivalScroll View/Viewport/Content/LeaderSkill/Skill/Card/Frame").GetComponent<Image>().sprite = CardFrame[LeaderRarity - 1];
        yield return null;
    }

    /// <summary>
    /// Builds the leader skill text from a subject, a stat and a percentage. Type 1 uses a fixed
    /// all-members subject, Param1 as the stat and Param2 as the percent. Types 2 and 3 take the
    /// subject from Param1, the stat from Param2 and the percent from Param3, and type 3 adds a
    /// suffix after the subject. Stat codes 0–3 map as in LinkSkillParam; for example, type 1 with
    /// 2 and 15 ends in "Act 15% up!". Unknown codes log an error and leave that part empty, and an
    /// unknown type returns a fixed text.
    /// </summary>
    private string GetLeaderSkillDesc(int leaderSkillTypeCode,int leaderSkillTypeParam1,int leaderSkillTypeParam2,int leaderSkillTypeParam3){
        string desc = string.Empty;
        string subject = string.Empty;
        string param1 = string.Empty;
        string param2 = string.Empty;

        switch(leaderSkillTypeCode){
            case 1:
                subject = @"全員";
                switch(leaderSkillTypeParam1){
                    case 0:
                        param1 = @"全て";
                        break;
                    case 1:
                        param1 = @"Voice";
                        break;
                    case 2:
                        param1 = @"Act";
                        break;
                    case 3:
                        param1 = @"Sense";
                        break;
                    default:
                        Debug.LogError(@"異常な値。leaderSkillTypeParam1：" + leaderSkillTypeParam1);
                        break;
                }
                param2 = leaderSkillTypeParam2.ToString();
                desc = subject + " " + param1 + " " + param2 + @"% up!";
                break;
            case 2:
                switch(leaderSkillTypeParam1){
                    case 1:
                        subject = @"MAISY";
                        break;
                    case 2:
                        subject = @"Hot-Blood";
                        break;
                    case 3:
                        subject = "Prid's";
                        break;
                    case 4:
                        subject = "Re:Fly";
                        break;
                    case 5:
                        subject = @"エメ☆カレ";
                        break;
                    case 6:
                        subject = @"drop";
                        break;
                    case 7:
                        subject = @"先生";
                        break;
                    default:
                        Debug.LogError(@"異常な番号leaderSkillTypeParam1：" + leaderSkillTypeParam1);
                        break;
                }
                switch(leaderSkillTypeParam2){
                    case 0:
                        param1 = @"全て";
                        break;
                    case 1:
                        param1 = @"Voice";
                        break;
                    case 2:
                        param1 = @"Act";
                        break;
                    case 3:
                        param1 = @"Sense";
                        break;
                    default:
                        Debug.LogError(@"異常な値。leaderSkillTypeParam2：" + leaderSkillTypeParam2);
                        break;
                }
                param2 = leaderSkillTypeParam3.ToString();
                desc = subject + " " + param1 + " " + param2 + @"% up!";
                break;
            case 3:
                switch(leaderSkillTypeParam1){
                    case 1:
                        subject = @"エース";
                        break;
                    case 2:
                        subject = @"キング";
                        break;
                    case 3:
                        subject = @"クイーン";
                        break;
                    case 4:
                        subject = @"ジャック";
                        break;
                    default:
                        Debug.LogError(@"異常な番号leaderSkillTypeParam1：" + leaderSkillTypeParam1);
                        break;
                }
                switch(leaderSkillTypeParam2){
                    case 0:
                        param1 = @"全て";
                        break;
                    case 1:
                        param1 = @"Voice";
                        break;
                    case 2:
                        param1 = @"Act";
                        break;
                    case 3:
                        param1 = @"Sense";
                        break;
                    default:
                        Debug.LogError(@"異常な値。leaderSkillTypeParam2：" + leaderSkillTypeParam2);
                        break;
                }
                param2 = leaderSkillTypeParam3.ToString();
                desc = subject + @"属性 " + param1 + " " + param2 + @"% up!";
                break;
            default:
                desc = @"ジャック属性 VOICE 10% UP";
                Debug.LogError(@"異常な値。leaderSkillTypeCode：" + leaderSkillTypeCode);
                break;
        }
        return desc;
    }

    //挑戦相手の更新

    public void ResetRival(){
        // Starts the rival refresh as a coroutine so the reset button can call it.
        StartCoroutine(CallAuditionReadyAPIwait());
    }

    /// <summary>
    /// Opens the audition page for the episode in slot EpisodeIndex of EpisodeID. It sends no
    /// request itself: it marks unit bonuses, shows the last G2 party, recalculates parameters for
    /// this audition, and starts the rival, league and reward fills.
    /// </summary>
    public void CallAuditionReadyAPI(int EpisodeIndex) {
        CurrentAudition = EpisodeID[EpisodeIndex];
        foreach (UnitCard unitCard in _UnitCard) {
            unitCard.ShowBonusFlag(CurrentAudition);
        }
        StudioList.SetActive(false);
        StudioPVP.SetActive(true);
        SetlastParty2();
        // auditionID is set before UnitParamCalc so the calculation uses this audition.
        CardListdirector.auditionID = CurrentAudition;
        CardListdirector.UnitParamCalc();
        StartCoroutine(SetAuditionDataReady(CurrentAudition));
        StartCoroutine(LeagueIDSetting());
        SetGroupReward(CurrentAudition);
    }

    //boonusアニメーション
    public void LeaderBonusAnimation()
    {
        // Starts one endless DOTween loop per audition deck 1–5 that alternates the leader frame
        // image and the bonus badge. After 2 s the image fades out over 0.5 s and the badge fades
        // in; after 2 s more the badge fades out and the image fades back, about 6 s per cycle.
        // Colours are reset first so each loop starts with the image shown and the badge hidden.
        for (int i = 1; i < 6; i++)
        {
            StudioPVP.transform.Find("MainPage/Deck/Viewport/Content/Deck" + i.ToString() + "/C1Frame/Image").GetComponent<Image>().color = new Vector4(1, 1, 1, 1);
            StudioPVP.transform.Find("MainPage/Deck/Viewport/Content/Deck" + i.ToString() + "/C1Frame/Card1/Bonus").GetComponent<Image>().color = new Vector4(1, 1, 1, 0);
            seq[i - 1] = DOTween.Sequence();
            seq[i - 1]
                .Append(StudioPVP.transform.Find("MainPage/Deck/Viewport/Content/Deck" + i.ToString() + "/C1Frame/Image").GetComponent<Image>().DOFade(0f, 0.5f).SetDelay(2))
                .Append(StudioPVP.transform.Find("MainPage/Deck/Viewport/Content/Deck" + i.ToString() + "/C1Frame/Card1/Bonus").GetComponent<Image>().DOFade(1f, 0.5f))
                .Append(StudioPVP.transform.Find("MainPage/Deck/Viewport/Content/Deck" + i.ToString() + "/C1Frame/Card1/Bonus").GetComponent<Image>().DOFade(0f, 0.5f).SetDelay(2))
                .Append(StudioPVP.transform.Find("MainPage/Deck/Viewport/Content/Deck" + i.ToString() + "/C1Frame/Image").GetComponent<Image>().DOFade(1, 0.5f))
                .SetLoops(-1);
        }
    }

    /// <summary>
    /// Fills the league panel. League title and class icons load through callbacks, the win count
    /// capped earlier at 9999 goes into two texts, and the class point slider gets ClassPointStatus
    /// with a from/to label such as 30/100.
    /// </summary>
    public IEnumerator LeagueIDSetting(){
        SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("audition_league_name_" + LeagueID, (UnityEngine.Sprite Sprite) =>
        {
            Popup.transform.Find("LeagueInformation/LeagueIntroduction/Title").GetComponent<Image>().sprite = Sprite;
        });
        Popup.transform.Find("RIvalConfirm/Win/Text").GetComponent<Text>().text = G2WinsCount.ToString();
        string WinsCount = G2WinsCount.ToString();
        Popup.transform.Find("LeagueInformation/LeagueIntroduction/Win/Text").GetComponent<Text>().text = WinsCount;
        yield return WinsCount;
        SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("audition_league_icon_" + Class, (UnityEngine.Sprite Sprite) =>
        {
            Popup.transform.Find("RIvalConfirm/Player/Title").GetComponent<Image>().sprite = Sprite;
            Popup.transform.Find("LeagueInformation/LeagueIntroduction/Class").GetComponent<Image>().sprite = Sprite;
        });
        int ClassPointStatus = TakeData.TakeInt("EtudeListStatusInfo","ClassInfo","ClassPointStatus");
        int ClassPointFromStart = TakeData.TakeInt("EtudeListStatusInfo","ClassInfo","ClassPointFromStart");
        int ClassPointToEnd = TakeData.TakeInt("EtudeListStatusInfo","ClassInfo","ClassPointToEnd");
        Popup.transform.Find("LeagueInformation/LeagueIntroduction/LeagueLevel").GetComponent<Slider>().value = ClassPointStatus;
        Popup.transform.Find("LeagueInformation/LeagueIntroduction/LeagueLevel/Text").GetComponent<Text>().text = ClassPointFromStart + "/" + ClassPointToEnd;
    }

    /// <summary>
    /// Builds the league reward list at startup. For each class 1–20 it copies the over and
    /// achieved bar templates, lights the reached classes, and lists the rewards whose Status is 1.
    /// It then adds twelve item slots to each of the five group containers for SetGroupReward. With
    /// no league it returns before any of this.
    /// </summary>
    public void SetLeagueAhcieve()
    {
        if(LeagueID <= 0){
            return;
        }
        int classGroupID = TakeData.TakeInt("G2LeagueTableData", "ClassGroupID", "" + LeagueID);
        for (int i = 0; i < 20; i++){
            int j = i + 1;
            int ClassUpReward = TakeData.TakeInt("G2LeagueClassTableData","ClassUpRewardID","" + classGroupID,"" + j);
            int LastClassReward = TakeData.TakeInt("G2LeagueClassTableData","LastClassRewardID","" + classGroupID,"" + j);
            int ClassRewardCount = TakeData.TakeInt("PresentTableData","SequenceNoCount","" + ClassUpReward);
            int FinalRewardCount = TakeData.TakeInt("PresentTableData","SequenceNoCount","" + LastClassReward);
            GameObject OverBar = Instantiate(OverBarTemp, OverBarTemp.transform.parent);
            GameObject AchievedBar = Instantiate(AchievedBarTemp, AchievedBarTemp.transform.parent);
            OverBar.SetActive(true);
            AchievedBar.SetActive(true);
            // Achieved bars light for every class up to the current one, while the over bar lights
            // only at the current class; with Class 7, achieved bars 1–7 and over bar 7 light.
            AchievedBar.transform.Find("Image").gameObject.SetActive((j <= Class));
            AchievedBar.transform.Find("Level/Number").GetComponent<Text>().text = j.ToString();
            OverBar.transform.Find("Image").gameObject.SetActive(Class == j);
            OverBar.transform.Find("Level/Number").GetComponent<Text>().text = j.ToString();
            // Uses the same class ranges as the rival labels: 1–4, 5–9, 10–14, 15–19, and 20.
            if (j <= 4){
                OverBar.transform.Find("Level").GetComponent<Image>().sprite = ClassSprite[0];
                AchievedBar.transform.Find("Level").GetComponent<Image>().sprite = ClassSprite[0];
            }else if (j > 4 && j <= 9){
                OverBar.transform.Find("Level").GetComponent<Image>().sprite = ClassSprite[1];
                AchievedBar.transform.Find("Level").GetComponent<Image>().sprite = ClassSprite[1];
            }else if(j > 9 && j <= 14){
                OverBar.transform.Find("Level").GetComponent<Image>().sprite = ClassSprite[2];
                AchievedBar.transform.Find("Level").GetComponent<Image>().sprite = ClassSprite[2];
            }else if(j > 14 && j <=19){
                OverBar.transform.Find("Level").GetComponent<Image>().sprite = ClassSprite[3];
                AchievedBar.transform.Find("Level").GetComponent<Image>().sprite = ClassSprite[3];
            }else if(j >= 20){
                OverBar.transform.Find("Level").GetComponent<Image>().sprite = ClassSprite[4];
                AchievedBar.transform.Find("Level").GetComponent<Image>().sprite = ClassSprite[4];
            }
            // The class's final rewards are numbered from 1. Each one kept is placed at x = 181 -
            // 87*k, so the third sits at 7.
            for(int k = 0; k < FinalRewardCount; k++){
                int RewardIndex = k + 1;

                GameObject FinalItemBase = Instantiate(OverBar.transform.Find("Item").gameObject, OverBar.transform);
                int DropTypeCode = TakeData.TakeInt("PresentTableDataByGroupIDandNo","DropTypeCode","" + LastClassReward,"" + RewardIndex);
                int TargetID = TakeData.TakeInt("PresentTableDataByGroupIDandNo","TargetID","" + LastClassReward,"" + RewardIndex);
                int TargetCount = TakeData.TakeInt("PresentTableDataByGroupIDandNo","TargetCount","" + LastClassReward, "" + RewardIndex);
                int RewardStatus = TakeData.TakeInt("PresentTableDataByGroupIDandNo", "Status", "" + LastClassReward, "" + RewardIndex);
                if(RewardStatus == 1)
                {
                    FinalItemBase.SetActive(true);
                    FinalItemBase.transform.localPosition = new Vector3(181 - 87 * k,0,0);
                    SetItem(DropTypeCode,TargetID,TargetCount,FinalItemBase.transform.Find("Icon"),FinalItemBase.transform,true);
                }
            }
            for(int k = 0; k < ClassRewardCount; k++){
                int RewardIndex = k + 1;
                GameObject ClassRewardItemBase = Instantiate(AchievedBar.transform.Find("Content/Item").gameObject, AchievedBar.transform.Find("Content"));
                int DropTypeCode = TakeData.TakeInt("PresentTableDataByGroupIDandNo","DropTypeCode","" + ClassUpReward,""+RewardIndex);
                int TargetID = TakeData.TakeInt("PresentTableDataByGroupIDandNo","TargetID",""+ClassUpReward,""+RewardIndex);
                int TargetCount = TakeData.TakeInt("PresentTableDataByGroupIDandNo","TargetCount",""+ClassUpReward,""+RewardIndex);
                int RewardStatus = TakeData.TakeInt("PresentTableDataByGroupIDandNo", "Status","" + ClassUpReward,""+RewardIndex);
                if(RewardStatus == 1)
                {
                    ClassRewardItemBase.SetActive(true);
                    ClassRewardItemBase.transform.localPosition = new Vector3(181 - 87 * k,0,0);
                    SetItem(DropTypeCode,TargetID,TargetCount,ClassRewardItemBase.transform.Find("Icon"),ClassRewardItemBase.transform,true);
                }
            }
        }
        // Each of the five containers gets its group sprite and twelve empty slots; SetGroupReward
        // reaches these children by index.
        for (int i = 0; i < 5; i++){
            GroupIcon[i].sprite = AuditionBox[i];
            for(int j = 0;j < 12;j++){
                GameObject RewardItemBase = Instantiate(ItemBase, GroupContainer[i].transform);
                RewardItemBase.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Shows the five result drop groups of the audition episode. All twelve slots of each
    /// container are blanked first, then the first SequenceNoCount slots are filled, so a group
    /// with 4 rewards leaves slots 4–11 blank.
    /// </summary>
    public void SetGroupReward(int EpisodeID){
        MST_Episode_TableLineData tableData = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Episodes.GetEpisodeDataByEpisodeID(EpisodeID);
        DropGroupID.Clear();
        DropGroupID.Add(tableData.GetG2ResultDropID());
        DropGroupID.Add(tableData.GetG2ResultDropID1());
        DropGroupID.Add(tableData.GetG2ResultDropID2());
        DropGroupID.Add(tableData.GetG2ResultDropID3());
        DropGroupID.Add(tableData.GetG2ResultDropID4());
        for(int i = 0; i < 5; i++){
            int RewardCount = TakeData.TakeInt("DropTableData","SequenceNoCount",""+DropGroupID[i]);
            for(int k = 0;k < 12; k++){
                GroupContainer[i].transform.GetChild(k).GetComponent<Image>().sprite = null;
                GroupContainer[i].transform.GetChild(k).GetChild(0).GetComponent<Image>().sprite = null;
            }
            for(int j = 0; j < RewardCount; j++){
                int DropTypeCode = TakeData.TakeInt("DropTableDataByGroupIDandNo","DropTypeCode",""+DropGroupID[i],""+(j+1));
                int TargetID = TakeData.TakeInt("DropTableDataByGroupIDandNo","TargetID",""+DropGroupID[i],""+(j+1));
                int TargetCount = TakeData.TakeInt("DropTableDataByGroupIDandNo","TargetCount",""+DropGroupID[i],""+(j+1));
                Transform Frame = GroupContainer[i].transform.GetChild(j).transform;
                Transform Icon = (GroupContainer[i].transform.GetChild(j).GetChild(0)).transform;
                SetItem(DropTypeCode,TargetID,TargetCount,Icon,Frame,false);
            }
        }
    }

    /// <summary>
    /// Refreshes the rivals. The reset button stays locked through the request, the redraw and four
    /// more seconds, so refreshes are at least that far apart.
    /// </summary>
    public IEnumerator CallAuditionReadyAPIwait()
    {
        ResetButton.interactable = false;
        yield return StartCoroutine(Caller.CallAuditionReadyAPI(LeagueID));
        yield return StartCoroutine(SetAuditionDataReady(CurrentAudition));
        yield return new WaitForSeconds(4f);
        ResetButton.interactable = true;
    }

    /// <summary>
    /// Runs the rival confirmation as a coroutine so a rival button can call it.
    /// </summary>
    public void SetRivalConfirm(int RivalIndex) {
        StartCoroutine(TeamInformation(RivalIndex));
    }

    //更新ストッパー
    public void AuditionStartDetect(){
        // Checks the league state before an audition can start.
        StartCoroutine(TestLeagueID());
    }
    /// <summary>
    /// Checks the league flag before starting. A value of 1 sends the player back to the studio
    /// list with a closed-league notice naming the last league, re-requests the episode list
    /// without waiting, and covers the audition entry. A value of 0 goes on to AuditionStart, and
    /// other values do nothing.
    /// </summary>
    public IEnumerator TestLeagueID(){
        FlagLeagueClosed = TakeData.TakeInt("AuditionReadyBasicInfo","FlagLeagueClosed");
        yield return FlagLeagueClosed;
        Debug.Log("FlagLeagueClosed is : " + FlagLeagueClosed);
        if (FlagLeagueClosed == 1){
            Debug.Log("The League is over time!!!!!");
            LastLeagueID = TakeData.TakeInt("EtudeListStatusInfo", "LastLeagueID");
            string closedAuditionText = TakeData.Take("G2LeagueTableData", "LeagueName", LastLeagueID.ToString()) + "は終了しました";
            Popup.transform.Find("LeagueOver/Frame/Text").GetComponent<Text>().text = closedAuditionText;
            StartCoroutine(Caller.CallEtudeListAPI());
            RivalConfirm.SetActive(false);
            StudioPVP.SetActive(false);
            StudioList.SetActive(true);
            LeaguOverWindow.SetActive(true);
            SingletonMonoBehaviour<StudioAudioController>.Instance.PlayOpen();
            AuditionCover.SetActive(true);
        }
        else if (FlagLeagueClosed == 0){
            AuditionStart();
        }
    }

    //オーディション開始
    public IEnumerator SetAuditionDataStart(){
        // Stores the league, episode, party and rival in SetAuditionData before loading the
        // audition scene; PartyNo and RivalID come from the last TeamInformation call.
        SetData.InstallInt("SetAuditionData",LeagueID,"LeagueIDSetting");
        SetData.InstallInt("SetAuditionData",CurrentAudition,"EpisodeIDSetting");
        SetData.InstallInt("SetAuditionData",PartyNo,"PartyNoSetting");
        SetData.InstallInt("SetAuditionData",RivalID,"RivalNoSetting");
        yield return null;
        SingletonMonoBehaviour<LoadSceneDataManager>.Instance.LoadScene("Audition");
    }

    /// <summary>
    /// Requires at least one AP; with none it opens the AP shortage window instead.
    /// </summary>
    public void AuditionStart() {
        RemainedAP = PlayerData.GetG2Stamina();
        if (0 < RemainedAP) {
            StartCoroutine(SetAuditionDataStart());
            SingletonMonoBehaviour<StudioAudioController>.Instance.PlayTapBig();
        } else {
            GameObject lackWinObj = Instantiate(ipap_lack_win_prefab, this.transform);

            if (lackWinObj) {
                var lackWin = lackWinObj.GetComponent<IPAPWindowController>();
                lackWin.InitializeAPWin(PlayerData, false);
            }
        }
    }

    //この下に、キャラの高さを考慮してキャラの位置を動かす関数を描く
    private void ChangeCharaPosition(int CharaID)
    {
        // Lowers the host art for shorter characters: the shift is 4 × (175 − height) and is added
        // to each base y. A height of 160 gives 60, moving the panel art from -321 to -261.
        // StageDetailReset restores the base positions.
        int maxHeight = 175;
        int scale = 4; //それぞれのキャラ絵のスケールが4倍となっているため
        int distHeight = scale * (maxHeight - IFCode.GetCharaHeight(CharaID));
        EtudeList2.transform.Find("HostCharacter").localPosition = new Vector3(390, -321 + distHeight, 0);
        Popup.transform.Find("Detail/Frame/Stage/Containt/Base1/Chara").localPosition = new Vector3(28, -291 + distHeight, 0);
    }

    //報酬アイコンとフレームの設定
    public void SetItem(int DropTypeCode, int TargetID, int TargetCount, Transform Icon, Transform Frame, bool IfText)
    {
        // Sets an item's icon, frame and label from its drop type. Types 1–4 are currencies with
        // fixed rarities; 5 is a card with a card frame, 0.9 scale and a bracketed name; 6 is an
        // item whose rarity and name come from the item table. Type 0 gets rarity 1 and no icon,
        // and any other type gets rarity 4 with its frame hidden. The frame sprite is taken at
        // rarity-1, and IfText chooses the count over the name, so 3 shows "3".
        int Rarity = 0;
        string ItemName = string.Empty;
        bool IsCard = false;
        switch(DropTypeCode){
            case 0:
                Rarity = 1;
                break;
            case 1:
                SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("piece", (UnityEngine.Sprite Sprite) =>
                {
                    Icon.GetComponent<Image>().sprite = Sprite;
                });
                Rarity = 1;
                ItemName = IFCode.Money1;
                break;
            case 2:
                SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("rare_piece", (UnityEngine.Sprite Sprite) =>
                {
                    Icon.GetComponent<Image>().sprite = Sprite;
                });
                Rarity = 3;
                ItemName = IFCode.Money2;
                break;
            case 3:
                SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("crown_star", (UnityEngine.Sprite Sprite) =>
                {
                    Icon.GetComponent<Image>().sprite = Sprite;
                });
                Rarity = 3;
                ItemName = IFCode.Money3;
                break;
            case 4:
                // The event currency icon uses NowEventID, while its name comes from
                // PlayerBasicInfo's EventID.
                SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("event_" + NowEventID + "_currency", (UnityEngine.Sprite Sprite) =>
                {
                    Icon.GetComponent<Image>().sprite = Sprite;
                });
                Rarity = 3;
                int EventID = TakeData.TakeInt("PlayerBasicInfo", "EventID");
                ItemName = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Events.LineData(EventID).event_point_name;
                break;
            case 5:
                IsCard = true;
                SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("card_icon_" + TargetID, (UnityEngine.Sprite Sprite) =>
                {
                    Icon.GetComponent<Image>().sprite = Sprite;
                });
                Icon.localScale = new Vector3(0.9f, 0.9f, 1f);
                Rarity = TakeData.TakeInt("CardTableData", "Rarity", TargetID.ToString());
                ItemName = "[" + TakeData.Take("CardTableData", "CardName", TargetID.ToString()) + "]";
                break;
            case 6:
                SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("item_icon_illust_" + TargetID, (UnityEngine.Sprite Sprite) =>
                {
                    Icon.GetComponent<Image>().sprite = Sprite;
                });
                Rarity = TakeData.TakeInt("ItemTableData", "Rarity", TargetID.ToString());
                ItemName = TakeData.Take("ItemTableData", "ItemName", TargetID.ToString());
                break;
            default:
                Rarity = 4;
                Frame.gameObject.SetActive(false);
                break;
        }
        // Cards take their frame from CardFrame and everything else from itemFrame, both at
        // rarity-1.
        if(IsCard) Frame.GetComponent<Image>().sprite = CardFrame[Rarity - 1];
        else Frame.GetComponent<Image>().sprite = itemFrame[Rarity - 1];
        if(IfText) Frame.Find("Base/Number").GetComponent<Text>().text = TargetCount.ToString();
        else Frame.Find("Base/Number").GetComponent<Text>().text = ItemName;
    }

    /// <summary>
    /// Loads the time-of-day lesson background. The Index argument is overwritten with "_story_bg"
    /// before use, and the coroutine ends once the sprite callback has run.
    /// </summary>
    public IEnumerator ChangeBackground(string Index)
    {
        Index = "_story_bg";
        bool IsFinish = false;
        SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite(SetFileName("hslesson",Index), (UnityEngine.Sprite Sprite) =>
        {
            Background.sprite = Sprite;
            IsFinish = true;
        });
        yield return new WaitUntil(() => IsFinish);
    }

    //Indexには_eveなどの付加する文字を突っ込んでください
    public string SetFileName(string Place, string Index)
    {
        // Builds Place + time-of-day + Index from the stored NowTime, not the device clock. Hours
        // 5–15 give "_hiru", 16–18 give "_yu", and 0–4 and 19–23 give "_yoru"; for example, 17:30
        // gives "hslesson_yu_story_bg".
        string FileName;
        string Time;
        string dt = TakeData.Take("PlayerBasicInfo","NowTime",null,null);
        DateTime now = DateTime.Parse(dt);
        switch (now.Hour)
        {
            case 5: case 6: case 7: case 8: case 9:
            case 10: case 11: case 12: case 13: case 14: case 15:
                Time = "_hiru";
                break;
            case 16: case 17: case 18:
                Time = "_yu";
                break;
            case 1: case 2: case 3: case 4: case 0:
            case 19: case 20: case 21: case 22: case 23:
                Time = "_yoru";
                break;
            default:
                Debug.Log("TimeError");
                Time = "_hiru"; //エラー用でもよし
                break;
        }
        FileName = Place + Time + Index;
        return FileName;
    }

    /// <summary>
    /// Shows the tutorial slides when the key is missing or 0. Only the slide controller's
    /// completion callback sets it to 1, so until then the tutorial opens on each visit.
    /// </summary>
    public IEnumerator StudioTutorial(){
        if (!PlayerPrefs.HasKey("Studio_tutorial") || PlayerPrefs.GetInt("Studio_tutorial") == 0){
            PlayerPrefs.SetInt("Studio_tutorial", 0);
            yield return null;
            OpenTutorialSlides();
        }
    }
    /// <summary>
    /// Hands five slide names to the shared slide window, with a callback that marks the tutorial
    /// as seen.
    /// </summary>
    private void OpenTutorialSlides(){
        List<string> tutorialStudios = new List<string>();
        tutorialStudios.Add("tutorial_studio_1");
        tutorialStudios.Add("tutorial_studio_2");
        tutorialStudios.Add("tutorial_studio_3");
        tutorialStudios.Add("tutorial_studio_4");
        tutorialStudios.Add("tutorial_studio_5");
        SingletonMonoBehaviour<SlideWinController>.Instance.Initialize(tutorialStudios, () =>{
            PlayerPrefs.SetInt("Studio_tutorial", 1);
        });
    }
}
