/*
 * Drives one improvisation session scene as a chain of coroutines. Start collects every sprite
 * name the scene needs and loads them, and only then runs Init. Init restores the fever, happy and
 * euphoria state from takeData, plays the opening effect and loops once per remaining act. Each
 * act spawns five situation icons and waits for a tapped or auto-picked choice. It then calls the
 * act API and reads the refreshed takeData to stage rank-ups, fever and happy starts, and adlib
 * chances with their reward previews. Update counts down the timers that SetInitTimer arms, and
 * auto settings persist through PlayerPrefs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;
using UnityEngine.UI;
using fentaNor;
using Data;
using V2Data;
using V2Load;
using Effect;
using AudioSystem;

/// <summary>
/// Scene controller reached through the Instance property inherited from SingletonMonoBehaviour;
/// the methods below also read their own stageID that way (ImproSceneManager.Instance.stageID), so
/// it must be the only live instance in the scene.
/// </summary>
public class ImproSceneManager : SingletonMonoBehaviour<ImproSceneManager> {

    /// <summary>
    /// Init waits for this starter's StartCheck before it reads any stage or party values, so every
    /// later step runs after that check completes.
    /// </summary>
    [SerializeField]
    ThisSceneStarter thisSceneStarter;


    /// <summary>
    /// Filled in Init from EtudeStageInfo using the current stageID, after stageID has been
    /// settled.
    /// </summary>
    [System.NonSerialized]
    public int episodeId;

    /// <summary>
    /// Read from G1StageID twice: first in situationIconBGLoader while Start gathers sprite names,
    /// then again in Init. Most table lookups in this class key on its string form.
    /// </summary>
    [System.NonSerialized]
    public int stageID;

    /// <summary>
    /// Party number read from G1PartyNo; passed to the pure data setup, the restart API in
    /// CancelEvent and the start API in doapi_start.
    /// </summary>
    [System.NonSerialized]
    public int partyNo;

    [SerializeField]
    string bgmName;

    [SerializeField]
    OpeningStartEffect endEffect;

    [SerializeField]
    public ImproEffectManager effectManager;

    [SerializeField]
    public PlayerRankController rankController;

    [SerializeField]
    public Text remainingCount;

    [SerializeField]
    ImproMenuWindow menuWindow;

    [SerializeField]
    Image m_eventCurrency;


    /// <summary>
    /// Filled by TakeAllSpritesNames in Start and handed to the resource manager, whose completion
    /// callback is what starts Init.
    /// </summary>
    public List<string> necessarySprites_name = new List<string>();

    public string _shareReturnCode = string.Empty;

    /// <summary>
    /// Rank captured before the first act; RankUpCo builds its rank-up window from this value to
    /// the freshly read rank and then stores the new rank here.
    /// </summary>
    private int nowUserRank;

    /// <summary>
    /// Shared data store taken from TotalDataManager in Start. Every table and player value in this
    /// class is read from it with path-like keys, and it is read again after each API call to pick
    /// up the results.
    /// </summary>
    public Data.TotalDataTake takeData;

    /// <summary>
    /// Set when an adlib extension reward applies to euphoria (return type 15 with euphoria status
    /// 2). While true, Update's euphoria expiry keeps the current BGM instead of switching back to
    /// impro_bgm. A failed challenge clears it and restores impro_bgm unless euphoria is running.
    /// </summary>
    public bool isCurrentExtensionTime;

    /// <summary>
    /// Acts still to play after the current one; Init sets it to the total and then to totalCount -
    /// 1 - i inside the act loop.
    /// </summary>
    public int _RemainderAmount = 10;
    /// <summary>
    /// Last fever countdown text written by Update in "MM : SS" form.
    /// </summary>
    public string _leftTimeFever = string.Empty;
    /// <summary>
    /// Last happy countdown text written by Update in "MM : SS" form.
    /// </summary>
    public string _leftTimeHappy = string.Empty;


    /// <summary>
    /// Card level experience gained by the last act, read from EtudeActInfo right after the act API
    /// in DecisionSituation.
    /// </summary>
    [SerializeField]
    public int _rankExpUpAmount;
    /// <summary>
    /// Count of the reward item already held, read for the type 1 adlib reward preview.
    /// </summary>
    public int itemCurrentPossessionCount;
    /// <summary>
    /// String form of the pending adlib reward's ReturnCount, stored alongside _shareluckyValue.
    /// </summary>
    public string _returnCodeShare = string.Empty;
    /// <summary>
    /// Normal challenge cost from the lucky table, shown with a "used" suffix on the challenge
    /// window.
    /// </summary>
    public string costCount = string.Empty;
    /// <summary>
    /// Crystal challenge cost (SPCostCount) from the lucky table, shown the same way.
    /// </summary>
    public string chrystalCount = string.Empty;
    /// <summary>
    /// Display name of the cost currency picked by CostTypeCode; codes other than 1 and 2 fall back
    /// to the piece name.
    /// </summary>
    public string costType = string.Empty;

    /// <summary>
    /// FailureReturnID of the pending lucky entry; on a failed challenge it keys DropTableData to
    /// find the consolation item.
    /// </summary>
    private string failPrize = string.Empty;


    [Header("event")]
    [SerializeField]
    ImproEventResult m_eventChecker;
    /// <summary>
    /// Original local position of the happy timer text; super happy shifts it 25 units right and
    /// expiry in Update puts it back here.
    /// </summary>
    Vector2 m_happyTimeOrgPos;
    /// <summary>
    /// Original local position of the fever timer text; super fever, heaven and euphoria shift it
    /// 28 units right and expiry in Update puts it back here.
    /// </summary>
    Vector2 m_feverTimeOrgPos;


    /// <summary>
    /// Side output of TimeConvertor: the absolute difference between the seconds fields of the two
    /// parsed times, used by SetInitTimer for display and as a fallback.
    /// </summary>
    private int Seconds;

    [SerializeField]
    GameObject startEffectParent;

    [Header("TARO")]
    [SerializeField]
    RectTransform[] _topUIs;
    [SerializeField]
    Image[] _autoNdMenu;
    [SerializeField]
    RectTransform[] _bottomImages;
    [SerializeField]
    CanvasGroup[] m_topUiFades;
    [SerializeField]
    CanvasGroup m_cardDataTable;
    [SerializeField]
    CanvasGroup[] m_hukidashiGroup;

    [SerializeField]
    GameObject[] m_CurrencyADC;

    [SerializeField]
    ImproFail m_failScreen;


    [SerializeField]
    GameObject m_curtain;

    [SerializeField]
    GameObject ipap_lack_win_prefab;


    [SerializeField]
    RectTransform m_spawnParent;

    [SerializeField]
    RectTransform m_rareWordTexture;

    [SerializeField]
    RectTransform m_rareWordTexture2;

    public int achieveIntimicy;


    /// <summary>
    /// Final X positions of the rank gauge and remaining-count UI, recorded in Init before they are
    /// pushed off screen, so jonoInitAnimation can slide them back.
    /// </summary>
    private float _rankDestinationPosX, _remainderDestinationPosX;
    /// <summary>
    /// Final Y of the bottom base and final X of the topic bar, recorded the same way; the topic
    /// bar is slid back in on every act.
    /// </summary>
    private float _bottomBaseDestinationPosY, _bottomTopicDestinationPosX;
    /// <summary>
    /// Speech bubble and name frame X positions; the slide-to values are the originals plus 600.
    /// </summary>
    private float m_originalPosHukidashi, m_originalPosNameFrame, m_slideToPosHukidashi, m_slideToPosNameFrame;

    /// <summary>
    /// True while Update is counting down _feverSeconds. This is separate from isCurrentFeverTime,
    /// which marks the super fever banner, and Update clears both when the countdown ends.
    /// </summary>
    public bool _isCurrentFeverTime;
    /// <summary>
    /// True while Update is counting down _happySeconds; isCurrentHappyTime separately marks the
    /// super happy banner.
    /// </summary>
    public bool _isCurrentHappyTime;
    /// <summary>
    /// Scratch value of SetInitTimer: the remaining time in seconds that it returns.
    /// </summary>
    private float convertToSec;
    /// <summary>
    /// Remaining fever seconds; decremented every frame by Update and recomputed from the end time
    /// when the app resumes.
    /// </summary>
    public float _feverSeconds;
    /// <summary>
    /// Remaining happy seconds, handled the same way as _feverSeconds.
    /// </summary>
    public float _happySeconds;

    /// <summary>
    /// Which card parameter the param-up reward preview targets: 0 for return type 19, 1 for 20, 2
    /// for 21.
    /// </summary>
    public int currentParam;

    /// <summary>
    /// ChoiceSituationMode clears this after the first preview tap and keeps yielding until
    /// SetIsChoiced(true) is called.
    /// </summary>
    bool isChoiced;

    /// <summary>
    /// Seconds auto mode waits before tapping its chosen icon; after such a tap it waits the same
    /// time again before the timer restarts.
    /// </summary>
    [SerializeField]
    float autoChoiceWait;

    [SerializeField]
    S3UIChild programTitleLabel;

    [SerializeField]
    S3UIChild programTitleLight;

    /// <summary>
    /// Reward preview prefabs by index as used below: 0 item, 1 currency, 2 first stamina, 3 rank,
    /// 4 second stamina, 5 fever gauge, 6 happy, 7 intimacy, 8 card exp, 9 card parameter.
    /// </summary>
    [SerializeField]
    GameObject[] _ADCSpawnPrefbas;
    /// <summary>
    /// Holds the stamina total after the reward (current plus return), not the size of the
    /// increase.
    /// </summary>
    public int staminaIncreasedBy;
    /// <summary>
    /// Reward preview instance for the pending adlib chance; handed to the success confirmation,
    /// then destroyed by OccurAdlibChance after the window closes.
    /// </summary>
    GameObject _ADCspawnedObject;
    /// <summary>
    /// Text child reused for upgrade and extension results; OccurAdlibChance empties it after the
    /// chance ends.
    /// </summary>
    Text _ADCresult;

    /// <summary>
    /// Result title images: index 0 marks an extension, 1 an upgrade, 2 a reward. All are hidden
    /// again at the end of OccurAdlibChance.
    /// </summary>
    [SerializeField]
    Image[] _ADCResultTitles;

    //レア演出用変数
    public bool isCurrentRareSituation;
    /// <summary>
    /// Set by SetChallengeType; StartAcCo sends lucky type 2 when true and 1 when false.
    /// </summary>
    private bool isCrystalChallenge;

    [SerializeField]
    RectTransform _ADRewardParent;

    [SerializeField]
    Text _ADSuccessRateText;

    /// <summary>
    /// Lucky type sent with the lucky API: 0 when the chance is declined, 1 for a normal challenge,
    /// 2 for a crystal challenge.
    /// </summary>
    private int luckyTypeCode { get; set; }



    #region Fever

    [SerializeField]
    GameObject _happyBanner;

    /// <summary>
    /// Fever gauge banners; hidden while the fever timer shows and shown again when Update ends the
    /// countdown.
    /// </summary>
    [SerializeField]
    RectTransform[] _FeverBanner;

    /// <summary>
    /// Banner slots used by index: 0 normal fever, 1 normal happy, 2 super fever, 3 super happy, 4
    /// heaven, 5 euphoria, as the reset and set methods below assign them.
    /// </summary>
    [SerializeField]
    CanvasGroup[] m_switchBanner;


    [SerializeField]
    Text _ADChallengeCostAmount;

    [SerializeField]
    Text _ADChallengeCrystalCount;

    public int _currentFeverCount;
    /// <summary>
    /// Return type code of the pending lucky entry; StartAcCo branches on it for the success
    /// effect, and UpdateADCInfo uses it to pick the follow-up presentation.
    /// </summary>
    public int _shareluckyValue;

    #endregion

    [SerializeField]
    Image bgBase;

    /// <summary>
    /// Icon passed to the latest TapSituation call; DecisionSituation takes the cast number from it
    /// and later steps fade it out.
    /// </summary>
    SituationIcon chooseSitu;


    /// <summary>
    /// The five situation icons of the current act; InitSituations overwrites every slot each act,
    /// and the auto selection indexes into them by slot number.
    /// </summary>
    SituationIcon[] situIcons = new SituationIcon[5];


    /// <summary>
    /// Local positions for the five icon slots; InitSituations reads indices 0 through 4, so at
    /// least five entries are needed.
    /// </summary>
    [SerializeField]
    Vector3[] iconPos;

    [SerializeField]
    SituationIcon prefab_situ;

    public Vector3[] getItemPos;

    // このシーン独自イベント
    [SerializeField]
    Text situTitle;

    // このシーン独自イベント
    [SerializeField]
    float waitSituInitTime;

    // このシーン独自イベント
    [SerializeField]
    float durationRotate;

    public Sprite sprTreasureBoxRare1;
    public Sprite sprTreasureBoxRare2;
    public Sprite sprTreasureBoxRare3;
    public Sprite sprTreasureBoxRare4;

    [Header("pure")]
    [SerializeField]
    PureImpro m_pure;
    [SerializeField]
    _pureData _pd;
    [SerializeField]
    RectTransform m_pure_parent;
    [SerializeField]
    pure_shitshow m_effect;
    /// <summary>
    /// True while a pure event may still start in this scene; Init clears it when the saved
    /// isCurrentPure preference is 1, and PureChecker clears it once a pure event starts.
    /// </summary>
    [HideInInspector]
    public bool m_pureIsInit = true;

    /// <summary>
    /// PureChecker waits until this turns false before tearing the pure objects down.
    /// </summary>
    [HideInInspector]
    public bool m_pureContiune;
    public bool m_cancelPure;

    #region レア表演出処理
    //レア演出用変数
    [Header("-レア演出-------------")]
    [SerializeField]
    S3UIChild rareEffectWindow;
    [SerializeField]
    S3UIChild rareEffectFrame;
    [SerializeField]
    Image imgHostElemebase;
    [SerializeField]
    Image imgHostElemeMask;
    [SerializeField]
    Image imgHostChara;
    [SerializeField]
    float wait_RareEffect;
    [SerializeField]
    float duration_RareOccor;
    #endregion

    #region アドリブチャンス処理
    //アドリブチャンス用変数
    [Header("〇アドリブチャンス")]
    [SerializeField]
    S3UIChild ACConfirmation;
    [SerializeField]
    S3UIChild ACWindow;
    [SerializeField]
    S3UIChild ACcurtain;
    [SerializeField]
    RectTransform pos_fever;
    [SerializeField]
    RectTransform pos_happy;
    [SerializeField]
    RectTransform pos_ACchara;
    [SerializeField]
    RectTransform pos_AChukidashi;
    [SerializeField]
    float duration_ACOccor;
    public RectTransform feverFrame;
    public RectTransform happyFrame;
    public RectTransform hukidashi;
    [SerializeField]
    GameObject acAutoCurtain;
    /// <summary>
    /// Resting positions of the fever and happy frames, recorded by SetACPostions so
    /// MoveUI_RareOrAC can return them after a cut-in.
    /// </summary>
    Vector3 pos_FeverStart;
    /// <summary>
    /// Resting happy frame position captured by SetACPostions alongside the fever frame's.
    /// </summary>
    Vector3 pos_HappyStart;
    [SerializeField]
    Button btnAcConfirmOK;
    [SerializeField]
    Button btnAcSuccessOK;

    /// <summary>
    /// True from the start of OccurAdlibChance until CloseAC runs; OccurAdlibChance yields on it,
    /// so every challenge path must end in CloseAC.
    /// </summary>
    bool isDuring_AC;
    private bool isNomalChallenge;
    /// <summary>
    /// Set by ChallengeAC to record whether the confirmation is for a normal or a crystal
    /// challenge.
    /// </summary>
    public bool _isNormal = true;
    /// <summary>
    /// Success rate percentage from the lucky table, shown as "N%" and logged before the result is
    /// read.
    /// </summary>
    private int ADSuccessNumber;

    [SerializeField]
    public RectTransform _SuccessADPopup;

    /// <summary>
    /// Set by a failed challenge; UpdateADCInfo clears it and returns early, so no upgrade
    /// presentation follows a failure.
    /// </summary>
    private bool isFailed;
    #endregion

    #region ランクアップ処理
    //ランクアップ用変数
    [Header("〇ランクアップ")]
    [SerializeField]
    GameObject rankUpParent;
    [SerializeField]
    RankUpWinEffect rankUpWinEffect;
    #endregion

    #region オート機能
    //オート機能用変数
    [Header("〇オート機能")]
    [SerializeField]
    Image autoBtn;
    [SerializeField]
    Sprite sprAutoOn;
    [SerializeField]
    Sprite sprAutoOff;
    /// <summary>
    /// Auto mode flag; toggled and saved by ChangeAudoMode, and switched off by DoG1API for the
    /// duration of each API call.
    /// </summary>
    public bool isAutoMode;
    [SerializeField]
    GameObject prioritizeRareOn;
    [SerializeField]
    GameObject prioritizeRareOff;
    [SerializeField]
    ImproAutoBtn[] autoBtns;
    /// <summary>
    /// Cached situation auto type, where 0 means not loaded yet. The cases are 1 highest total
    /// growth, 2 parameter with most room left, 3 random, and 4, 5, 6 highest growth of a single
    /// parameter.
    /// </summary>
    int autoTypeNum;
    [SerializeField]
    ImproAutoACBtn[] autoAcBtns;
    /// <summary>
    /// Cached adlib auto type, where 0 means not loaded yet. In OccurAdlibChance, 1 starts a normal
    /// challenge, 2 a crystal challenge and 3 declines; isAcAutoMove returns false for 4.
    /// </summary>
    int autoAcTypeNum;
    [SerializeField]
    ImproAutoACCheck[] autoAcChecks;
    #endregion


    /// <summary>
    /// World-space targets for the three happy icons; GetNextHappyIconNum picks which one.
    /// </summary>
    [SerializeField]
    Transform[] pos_happyIcon;

    [SerializeField]
    Transform feverIconFramesParent;

    [SerializeField]
    public Image feverCombineIcon;

    [SerializeField]
    Text feverTime;


    [SerializeField]
    Transform happyIconFramesParent;

    [SerializeField]
    Transform happyIconsParent;

    [SerializeField]
    Text happyTime;

    /// <summary>
    /// Full fever gauge value; fever amounts are divided by 1000 to become Image fillAmount
    /// fractions.
    /// </summary>
    const int FeverMax = 1000;

    [SerializeField]
    FeverHappyIcon happyIcon;
    /// <summary>
    /// Three happy icon slots filled from index 0 upward; ChangeModeHappy clears them when happy
    /// mode starts.
    /// </summary>
    FeverHappyIcon[] happyIcons = new FeverHappyIcon[3];


    /// <summary>
    /// Happy icons collected so far; SetHappyCount seeds it and IncreaseHappyCount adds one per
    /// icon.
    /// </summary>
    public int _currentHappyCount;

    #region カメラ振動用変数
    //カメラ振動用変数
    [SerializeField]
    RectTransform[] _movingCameraEffect;

    [SerializeField]
    Image imgAdditive_FeverGage;

    [SerializeField]
    GameObject[] _feverGage;
    #endregion


    #region 画面切り替え用変数
    [SerializeField]
    Image imgAdditive_HappyGage;
    /// <summary>
    /// Super state flags: the first two mark super fever and super happy banners, the last two mark
    /// euphoria and heaven. Update clears them when the fever countdown ends.
    /// </summary>
    public bool isCurrentFeverTime;
    public bool isCurrentHappyTime;
    public bool isCurrentEuphoria;
    public bool isCurrentHeaven;
    #endregion

    [SerializeField]
    Canvas tutorialCurtain;

    [SerializeField]
    Canvas emphasisObj;

    [SerializeField]
    GameObject tutoChoinceArrow;

    [SerializeField]
    CanvasGroup[] _fadeForADC;

    [SerializeField]
    RectTransform[] hakidashiGroup;


    /// <summary>
    /// Only read in OnApplicationPause, where their difference is logged.
    /// </summary>
    System.DateTime m_currentTime;
    System.DateTime m_unPauseTime;

    /// <summary>
    /// Cache for BasicPureParam: readSpC guards a one-time fill of the event special card IDs and
    /// their bonus rates for the current event.
    /// </summary>
    Data.MST_Event_Sp_Card_Table MstSpCard;
    int tmpcount;
    bool readSpC;
    List<int> eventSpCIDs = new List<int>();
    List<int> eventSpBonus = new List<int>();


    /// <summary>
    /// Entry point of the scene; nothing else here runs until the sprite list has finished loading.
    /// </summary>
    void Start()
    {
        // Must be assigned before TakeAllSpritesNames, which reads stage, cast and event values
        // from it.
        takeData = SingletonMonoBehaviour<Data.TotalDataManager>.Instance.TakeData;
        // Records the untouched timer positions before any super state shifts them.
        m_feverTimeOrgPos = feverTime.gameObject.GetComponent<RectTransform>().localPosition;
        m_happyTimeOrgPos = happyTime.gameObject.GetComponent<RectTransform>().localPosition;

        necessarySprites_name = TakeAllSpritesNames();
        // Init is started only from the load callback, so all listed sprites are available when
        // the act loop begins.
        SingletonMonoBehaviour<V2ResourceManager>.Instance.LoadAllSpritesbyList(0, necessarySprites_name, () =>
        {
            StartCoroutine(Init());
        });
    }

    /// <summary>
    /// Builds the sprite name list: situation buttons and backgrounds for every castable program,
    /// six score images, four element cut-in base and line pairs, the cut-in text, the event
    /// currency icon and the default background.
    /// </summary>
    List<string> TakeAllSpritesNames()
    {
        List <string> images = new List<string>();

        //situation button & background images A to Z
        images = situationIconBGLoader();


        // Adds impro_score_1 through impro_score_6.
        for (int i=1; i <=6;i++)
        {
            string score = "impro_score_" + i;
            images.Add(score);
        }

        // Adds the base and line cut-in images for element numbers 1 to 4, which OccurRareSitu
        // later picks by the host card's element.
        for (int i = 1; i <= 4; i++)
        {
            string host_cutin_base = "host_cutin_base_" + i;
            images.Add(host_cutin_base);
            string host_cutin_line = "host_cutin_line_" + i;
            images.Add(host_cutin_line);
        }

        images.Add("impro_cutin_moji");


        //カレンシーアイコン
        int eventID = takeData.TakeInt("PlayerBasicInfo", "EventID");
        // The currency icon name embeds the event ID; the type 5 adlib reward builds the same name
        // for its icon.
        string currency = "event_" + eventID + "_currency";
        images.Add(currency);


        //エフェクト用画像
        effectManager.PrepareEffect(ImproEffectManager.EffectState.Happy);
        // These calls prepare the happy and fever effects as a side step; they add nothing to the
        // list.
        effectManager.PrepareEffect(ImproEffectManager.EffectState.Fever);

        images.Add("hskyoushitsu_hiru_story_bg");

        return images;
    }

    /// <summary>
    /// Walks every program the stage can offer and every cast in it, adding the button and
    /// background file name for each. A cast that appears in two programs is added twice.
    /// </summary>
    List<string> situationIconBGLoader()
    {
        List<string> situationIconBG = new List<string>();

        // Also sets stageID as a side effect, before Init reads it again.
        stageID = takeData.TakeInt("PlayerGameInfo", "G1StageID");
        int possibleProgramIDCount = takeData.TakeInt("EtudeStageCastInfo", stageID.ToString(), "PossibleProgramIDCount");
        for (int i = 0; i < possibleProgramIDCount; i++)
        {
            int possibleProgramID = takeData.TakeInt("EtudeStageCastInfo", stageID.ToString(), "PossibleProgramID", i.ToString());
            // Cast entries are numbered from 1, so the inner loop runs 1 through CastCount
            // inclusive.
            int castCount = takeData.TakeInt("EtudeCastTableData", possibleProgramID.ToString(), null, "CastCount");
            for (int j = 1; j <= castCount; j++)
            {
                int castID = takeData.TakeInt("EtudeCastTableData", possibleProgramID.ToString(), j.ToString(), "CastID");
                // Cast IDs are padded to two digits, so cast 7 becomes situation_button_07.
                string situImage = "situation_button_" + castID.ToString("00");
                situationIconBG.Add(situImage);

                string situBG = takeData.Take("EtudeCastTableData", possibleProgramID.ToString(), j.ToString(), "BgFileName");
                situationIconBG.Add(situBG);
            }
        }

        return situationIconBG;
    }

    // ゲーム用インターフェイス関係
    IEnumerator Init() {
        //シーンスターターチェック処理
        yield return (StartCoroutine(thisSceneStarter.StartCheck()));

        // Init runs the whole session: intro setup and state restore, one iteration per remaining
        // act, then the end effect and the end API whose callback opens the result.
        stageID = takeData.TakeInt("PlayerGameInfo", "G1StageID");
        partyNo = takeData.TakeInt("PlayerGameInfo", "G1PartyNo");

        // The start sound plays for every stage; the BGM choice below depends on whether the stage
        // is an event stage.
        string initSEFilename = "start_se";
        PlaySE(ref initSEFilename);
        // Non-event stages play impro_bgm. Event stages first check the saved isCurrentPure
        // preference, then play the event's own BGM named after its event ID.
        if (!m_eventChecker.IsEvent(stageID))
        {
            string BGM_Filename = "impro_bgm";
            PlayBGM(ref BGM_Filename);
        }
        else
        {
            // A saved value of 1 means a pure event is already running, so m_pureIsInit goes false
            // and PureChecker will not start another one here.
            bool isCurrentPure = (PlayerPrefs.GetInt("isCurrentPure") == 1) ? true : false;

            if (isCurrentPure)
            {
                Debug.Log("pure is occuring");
                m_pureIsInit = false;
            }
            else
            {
                Debug.Log("pre is currently not occuring");
                m_pureIsInit = true;
            }

            string eventID = takeData.Take("PlayerBasicInfo", "EventID");
            string BGM_event_Filename = "impro_event" + eventID + "_bgm";
            PlayBGM(ref BGM_event_Filename);
        }

        //現在ユーザーランク取得
        nowUserRank = takeData.TakeInt("PlayerBasicInfo", "RankInfo", "Rank");
        
        // Default background uses the sprite preloaded at the end of TakeAllSpritesNames.
        SetDefaultBg();

        // Must run before any cut-in moves the fever and happy frames, since it records their
        // resting positions.
        SetACPostions();

        ImproCardDadaFrame.Instance.Initialize_Scene();

        // Reads the bubble and name frame X positions from their rect transforms, then stores them
        // and the off-screen targets 600 units to the right.
        float hukipos = m_hukidashiGroup[0].GetComponent<RectTransform>().localPosition.x;
        float nameframepos = m_hukidashiGroup[1].GetComponent<RectTransform>().localPosition.x;
        setHukiDashiOriginalPos(ref hukipos, ref nameframepos);

        // Starts the bubbles sliding off and fading out; it is not awaited.
        StartCoroutine(SetPosHukidashiGroup(false));


        // Destinations are recorded before the UI is pushed off screen; jonoInitAnimation slides
        // everything back after the opening effect.
        _rankDestinationPosX = _topUIs[0].anchoredPosition.x;
        _remainderDestinationPosX = _topUIs[1].anchoredPosition.x;

        // Off-screen start points: the rank gauge sits at X 950 and the remaining count at X
        // -1021.
        _topUIs[0].anchoredPosition = new Vector2(950, _topUIs[0].anchoredPosition.y);
        _topUIs[1].anchoredPosition = new Vector2(-1021, _topUIs[1].anchoredPosition.y);

        // Bottom base starts at Y -66, the same value jonoBottomBaseAnimation(false) uses to hide
        // it.
        _bottomBaseDestinationPosY = _bottomImages[0].anchoredPosition.y;
        _bottomImages[0].anchoredPosition = new Vector2(_bottomImages[0].anchoredPosition.x, -66);

        // Topic bar starts at X -1000; DecisionSituation sends it back there after each choice.
        _bottomTopicDestinationPosX = _bottomImages[1].anchoredPosition.x;
        _bottomImages[1].anchoredPosition = new Vector2(-1000, _bottomImages[1].anchoredPosition.y);

        // Auto and menu buttons stay invisible and non-interactive until jonoInitAnimation fades
        // them in.
        for (int i = 0; i < _autoNdMenu.Length; i++)
        {
            _autoNdMenu[i].color = new Color(1, 1, 1, 0);
            _autoNdMenu[i].GetComponent<Button>().interactable = false;
        }


        // A stage ID of 0 is treated as the start API not having run yet.
        bool isDoneG1Start = stageID > 0;


        // Host card of the stage is converted to its character ID for the host greeting voice.
        int hostCardId = takeData.TakeInt("EtudeStageTableData", ImproSceneManager.Instance.stageID.ToString(), "StageCharaCardID");
        int hostCharaId = takeData.TakeInt("CardTableData", "CharaID", hostCardId.ToString());

        StartCoroutine(ImproCharacter.Instance.PlayHostVoice(400, 1, hostCharaId));

        // When stageID is 0 the same two keys are read again and a message is logged.
        if (!isDoneG1Start)
        {
            stageID = takeData.TakeInt("PlayerGameInfo", "G1StageID");
            partyNo = takeData.TakeInt("PlayerGameInfo", "G1PartyNo");
            Debug.Log("多分 g1StartAPI が叩かれてなのので叩く！");
        }



        // Shrinks and fades the card table unless the host is the current character.
        CardTableFade();
        episodeId = takeData.TakeInt("EtudeStageInfo", stageID.ToString(), "EpisodeID");

        partyNo = takeData.TakeInt("PlayerGameInfo", "G1PartyNo");

        // Updates the rank display before the first act, without an API call.
        yield return StartCoroutine(rankController.UpdateUserRankShortNotCallAPI());

        Debug.Log("CURRENT STAGE ! " + stageID);
        // Number of acts left; it fixes the loop count below and the starting remaining-count
        // text.
        int totalCount = takeData.TakeInt("EtudeActInfo", "RemainedActCount");
        Debug.Log("アクト総数は " + totalCount + "回です");
        _RemainderAmount = totalCount;
        remainingCount.text = totalCount.ToString();


        //オート機能初期化
        SetAutoPriortize(GetAutoPrioritize());
        // Auto types are loaded from PlayerPrefs through the getters and written back through the
        // setters, which also refresh button sprites and the menu descriptions.
        SetAutoTypeNum(GetAutoTypeNum());
        SetAutoAcTypeNum(GetAutoAcTypeNum());
        InitAutoAcCheck();
        // ChangeAudoMode flips the flag, so a saved value of 1 turns auto on when the flag starts
        // off.
        if (PlayerPrefs.GetInt("Impro_isAudoMode", 0) == 1)
        {
            ChangeAudoMode();
        }




        // Fever status: 0 none, 1 normal fever, 2 super fever. Any non-zero value restarts the
        // timer; only 2 also swaps in the super banner.
        int isCurrentFever = takeData.TakeInt("PlayerGameInfo", "G1FeverStatusCode"); //0が通常status 1がフィーバー status
        Debug.Log("is it current fever? " + isCurrentFever);
        if (isCurrentFever > 0) //フィーバー中
        {
            // Super fever shows banner 2 plus a happy-side banner: 1 when happy is normal or
            // absent, 3 when happy is super. For example, fever 2 with happy 2 shows banners 2 and
            // 3.
            if (isCurrentFever == 2)
            {
                isCurrentFeverTime = true;

                int switchBannerId_fever = 2;
                bool isOtherBanner_fever = true;
                int otherBannerId_fever = 0;
                int happyStatusCode = takeData.TakeInt("PlayerGameInfo", "G1HappyStatusCode"); //1がノーマル 2がスーパー
                // Moves the fever timer 28 units right of its original spot while a super banner
                // is up.
                feverTime.gameObject.GetComponent<RectTransform>().localPosition = new Vector2(m_feverTimeOrgPos.x + 28, m_feverTimeOrgPos.y);
                Debug.Log("is current happy ? " + isCurrentFever);
                if (happyStatusCode == 1)
                {
                    otherBannerId_fever = 1;
                }
                else if (happyStatusCode == 2)
                {
                    otherBannerId_fever = 3;
                }
                else if (happyStatusCode == 0)
                {
                    otherBannerId_fever = 1;
                }
                setBanner(ref switchBannerId_fever, ref isOtherBanner_fever, ref otherBannerId_fever);
            }

            // The timer text is shown and every fever banner hidden, then SetInitTimer computes
            // the seconds left from the stored end time.
            GameObject[] _turnOn_fever = new GameObject[] { feverTime.gameObject };

            GameObject[] _turnOff_fever = new GameObject[_FeverBanner.Length];
            for (int i = 0; i < _turnOff_fever.Length; i++)
            {
                _turnOff_fever[i] = _FeverBanner[i].gameObject;
            }
            string feverLeftTime = takeData.Take("PlayerGameInfo", "G1FeverEndTime");

            _feverSeconds = SetInitTimer(ref _turnOn_fever, ref _turnOff_fever, ref feverLeftTime, ref feverTime, ref _isCurrentFeverTime);
            // Resumes the fever effect with the seconds that remain.
            effectManager.RestoreEffect(ImproEffectManager.EffectState.Fever, _feverSeconds);
        }

        //フィーバーゲージの設定
        int nowFeverValue = takeData.TakeInt("PlayerGameInfo", "G1FeverValue");
        // Sets the gauge from the stored fever value, which IncreaseFeverCount divides by 1000, so
        // 500 shows a half-filled gauge.
        IncreaseFeverCount(nowFeverValue);


        //ハッピー中かどうかの判定
        int isCurrentHappy = takeData.TakeInt("PlayerGameInfo", "G1HappyStatusCode"); //1がノーマル 2がスーパー


        // Happy status: 0 none, 1 normal, 2 super. Non-zero restarts the happy timer; only 2 swaps
        // in super happy banner 3.
        if (isCurrentHappy > 0)
        {
            if (isCurrentHappy == 2)
            {
                isCurrentHappyTime = true;
                int switchBannerId_happy = 3;
                bool isOtherBanner_happy = true;
                int otherBannerId_happy = 0;
                // Pairs banner 3 with banner 0 when fever is normal or absent and with banner 2
                // when fever is super.
                int feverStatusCode = takeData.TakeInt("PlayerGameInfo", "G1FeverStatusCode"); //1がノーマル 2がスーパー
                // Moves the happy timer 25 units right while the super banner is up.
                happyTime.gameObject.GetComponent<RectTransform>().localPosition = new Vector2(m_happyTimeOrgPos.x + 25, m_happyTimeOrgPos.y);
                if (feverStatusCode == 1)
                {
                    otherBannerId_happy = 0;
                }
                else if (feverStatusCode == 2)
                {
                    otherBannerId_happy = 2;
                }
                else if (feverStatusCode == 0)
                {
                    otherBannerId_happy = 0;
                }
                setBanner(ref switchBannerId_happy, ref isOtherBanner_happy, ref otherBannerId_happy);
            }

            GameObject[] _turnOn_happy = new GameObject[] { happyTime.gameObject };
            // While the happy timer runs, the clover frames and the collected happy icons are
            // hidden.
            GameObject[] _turnOff_happy = new GameObject[] { happyIconFramesParent.gameObject, happyIconsParent.gameObject };
            string happyLeftTime = takeData.Take("PlayerGameInfo", "G1HappyEndTime");

            _happySeconds = SetInitTimer(ref _turnOn_happy, ref _turnOff_happy, ref happyLeftTime, ref happyTime, ref _isCurrentHappyTime);
            effectManager.RestoreEffect(ImproEffectManager.EffectState.Happy, _happySeconds);
        }

        // Euphoria status: 2 euphoria, 1 heaven. Both time off the fever end time through
        // setTimeFever.
        int isCurrentEuphoria = takeData.TakeInt("PlayerGameInfo", "G1EuphoriaStatus");

        // Euphoria shows banner 5 alone, so setBanner hides the happy timer, and it switches to
        // the fever BGM.
        if (isCurrentEuphoria == 2)
        {
            this.isCurrentEuphoria = true;
            int switchBannerId_happy = 5;
            bool isOtherBanner_happy = false;
            int otherBannerId_happy = 0;

            setTimeFever();

            setBanner(ref switchBannerId_happy, ref isOtherBanner_happy, ref otherBannerId_happy);
            string BGM_Filename_fever = "impro_fever_bgm";

            PlayBGM(ref BGM_Filename_fever);

            feverTime.gameObject.GetComponent<RectTransform>().localPosition = new Vector2(m_feverTimeOrgPos.x + 28, m_feverTimeOrgPos.y);

            // The euphoria effect resumes using the fever countdown.
            effectManager.RestoreEffect(ImproEffectManager.EffectState.Euphoria, _feverSeconds);

            Debug.Log("happy time " + _feverSeconds + "EUPHORIA IS PLAYING !! ");
        }
        else if (isCurrentEuphoria == 1)
        {
            // Heaven shows banner 4 alone and resumes both super fever and super happy effects on
            // the fever countdown.
            isCurrentHeaven = true;
            int switchBannerId_happy = 4;
            bool isOtherBanner_happy = false;
            int otherBannerId_happy = 0;

            feverTime.gameObject.GetComponent<RectTransform>().localPosition = new Vector2(m_feverTimeOrgPos.x + 28, m_feverTimeOrgPos.y);
            setTimeFever();

            setBanner(ref switchBannerId_happy, ref isOtherBanner_happy, ref otherBannerId_happy);

            effectManager.RestoreEffect(ImproEffectManager.EffectState.SuperFever, _feverSeconds);
            effectManager.RestoreEffect(ImproEffectManager.EffectState.SuperHappy, _feverSeconds);
        }




        int nowHappyCount = takeData.TakeInt("PlayerGameInfo", "G1HappyValue");

        // Rebuilds the collected happy icons so the clover slots match the stored count.
        SetHappyCount(nowHappyCount);


        // カーテンフェードアウト
        SingletonMonoBehaviour<LoadSceneDataManager>.Instance.FadeCurtainOut();

        //開始エフェクト処理
        yield return StartCoroutine(startEffectCo());


        //URL取得後、情報をセットするため、ここに記述
        menuWindow.SetStageDate();

        // Opens the program title light; ChoiceSituationMode toggles its image each act by the
        // program's rare flag.
        programTitleLight.Open();


        // One iteration per remaining act, each calling the act API through the situation choice.
        for (int i = 0; i < totalCount; i++)
        {
            // カーテンを黒くする
            SetCurtainState(true);

            // 情報更新
            bool isFirst = i == 0;
            // From the second act on there is a 0.2 s gap before the next setup.
            if (!isFirst)
            {
                yield return new WaitForSeconds(0.2f);
            }

            // Refreshes the card frame data for this act before the character swap.
            ImproCardDadaFrame.Instance.SetCardData();

            // Random.Range with integers excludes the upper bound, so this yields 1 to 150.
            int randomNum = UnityEngine.Random.Range(1, 151);
            StartCoroutine(ImproCharacter.Instance.ChangeCharaCo(randomNum, isFirst));
            // シチュエーションの行動
            yield return StartCoroutine(ChoiceSituationMode(false));


            // Hides the speech bubbles after the act's presentation.
            SetFadeHukidashiGroup(0);


            //AC発生時、ネクストエフェクト発生のあおりを受け透明になっていた物を表示
            CardTableFade();


            // Hides the piece and rare piece cost icons that an adlib chance may have switched on.
            for (int j = 0; j < m_CurrencyADC.Length; j++)
            {
                m_CurrencyADC[j].SetActive(false);
            }

            // For example, with 10 acts total the first pass leaves 9 and the last leaves 0.
            _RemainderAmount = totalCount - 1 - i;

            int currentScore = takeData.TakeInt("EtudeActInfo", "ScoreUp");

            // Shows the score gained by this act on the menu window.
            menuWindow.SetScore(ref currentScore);


            // Runs after every act, so a pure event can start right after any act on an event
            // stage.
            yield return StartCoroutine(PureChecker());
        }



        // 終了エフェクト処理
        yield return StartCoroutine(endEffectCo());

        // Prepares the result window's character icons before the end API.
        ImproResultWindow.Instance.SetIntimacy_charaIcons();

        //ターン終了API
        //stage.g1end.post
        yield return StartCoroutine(DoG1API(g1ApiType.g1End, () =>
        {
            // Runs only once CheckEventEnd invokes the callback; for error 50002 that waits until
            // the player confirms the dialog.
            StartCoroutine(ImproResultWindow.Instance.StartResult());
        }));
    }



    /// <summary>
    /// Parses two "year-month-day hour:minute:second" strings by hand and returns the absolute
    /// difference in minutes, fractional part included. If the end is 5 minutes 30 seconds after
    /// now, it returns 5.5.
    /// </summary>
    float TimeConvertor(ref string _date, ref string _current)
    {
        // Year is the text before the first '-'; the date part is then cut at the first space and
        // split again on '-' for month and day.
        string getYear = _date.Substring(0, _date.IndexOf('-'));
        string cutTime = _date.Substring(0, _date.IndexOf(' ') + 1);
        cutTime = cutTime.Substring(cutTime.IndexOf('-') + 1);
        string getMonth = cutTime.Substring(0, cutTime.IndexOf('-'));
        string getDay = cutTime.Substring(cutTime.IndexOf('-') + 1);
        // int.Parse throws on any field that is not plain digits, so the stored strings must
        // follow this layout.
        int y = int.Parse(getYear);
        int m = int.Parse(getMonth);
        int d = int.Parse(getDay);

        string getYearForCurrent = _current.Substring(0, _current.IndexOf('-'));
        string cutTimeForCurrent = _current.Substring(0, _current.IndexOf(' ') + 1);
        cutTimeForCurrent = cutTimeForCurrent.Substring(cutTimeForCurrent.IndexOf('-') + 1);
        string getMonthForCurrent = cutTimeForCurrent.Substring(0, cutTimeForCurrent.IndexOf('-'));
        string getDayForCurrent = cutTimeForCurrent.Substring(cutTimeForCurrent.IndexOf('-') + 1);
        int YDummy = int.Parse(getYearForCurrent);
        int MDummy = int.Parse(getMonthForCurrent);
        int DDummy = int.Parse(getDayForCurrent);


        // Hours and minutes come from the time part split on ':'.
        string getTime = _date.Substring(_date.IndexOf(' ') + 1);
        string getMinutes = getTime.Substring(getTime.IndexOf(':') + 1);
        getMinutes = getMinutes.Substring(0, getMinutes.IndexOf(':'));
        string getHours = getTime.Substring(0, getTime.IndexOf(':'));
        // Seconds are taken as the last two characters of the time part, so they must always be
        // written with two digits.
        string getSeconds = getTime[getTime.Length - 2].ToString() + getTime[getTime.Length - 1].ToString();

        string getCurrent = _current.Substring(_current.IndexOf(' ') + 1);
        string getMinutesDummy = getCurrent.Substring(getCurrent.IndexOf(':') + 1);
        getMinutesDummy = getMinutesDummy.Substring(0, getMinutesDummy.IndexOf(':'));
        string getHoursDummy = getCurrent.Substring(0, getCurrent.IndexOf(':'));
        string getSecondsDummy = getCurrent[getCurrent.Length - 2].ToString() + getCurrent[getCurrent.Length - 1].ToString();

        // Both parsed values become DateTime instances so their difference can be taken as a
        // TimeSpan.
        DateTime timeForLeft = new DateTime(y, m, d, int.Parse(getHours), int.Parse(getMinutes), int.Parse(getSeconds));
        DateTime timeForCurrent = new DateTime(YDummy, MDummy, DDummy, int.Parse(getHoursDummy), int.Parse(getMinutesDummy), int.Parse(getSecondsDummy));

        // Absolute value, so an end time already in the past still gives a positive result.
        float timeLeft = Mathf.Abs((float)(timeForCurrent - timeForLeft).TotalMinutes);
        // Stores only the difference of the seconds fields, e.g. 30 against 00 gives 30, for
        // display and fallback in SetInitTimer.
        this.Seconds = Mathf.Abs(int.Parse(getSeconds) - int.Parse(getSecondsDummy));
        return timeLeft;
    }

    /// <summary>
    /// Shows the timer objects, hides the ones they replace, converts the stored end time into
    /// seconds left, writes a first display text and marks the countdown active through the ref
    /// flag. Update keeps the countdown running from there.
    /// </summary>
    float SetInitTimer(ref GameObject[] _turnOn, ref GameObject[] _turnOff, ref string LeftTime, ref Text _displayTo, ref bool _flag)
    {
        for (int i = 0; i < _turnOn.Length; i++)
        {
            _turnOn[i].SetActive(true);
        }

        for (int i = 0; i < _turnOff.Length; i++)
        {
            _turnOff[i].SetActive(false);
        }

        // The server's current time string is used as "now", so the result does not depend on the
        // device clock.
        string currentTimeForSecond = takeData.Take("PlayerBasicInfo", "NowTime");
        float timeLeft = TimeConvertor(ref LeftTime, ref currentTimeForSecond);
        Debug.Log("timeLeft:" + timeLeft, this);
        // First display before Update takes over; for 5.5 minutes and a seconds difference of 30
        // it shows "5.5:30".
        _displayTo.text = timeLeft.ToString() + ":" + Seconds;
        // Fractional minutes times 60 gives whole seconds, e.g. 5.5 becomes 330.
        convertToSec = (float)timeLeft * 60;
        // A zero minute difference falls back to the seconds-field difference.
        if (convertToSec == 0)
        {
            convertToSec = Seconds;
        }
        // This sets the caller's countdown flag, such as _isCurrentFeverTime, so Update starts
        // decrementing on the next frame.
        _flag = true;
        return convertToSec;
    }

    /// <summary>
    /// Menu sound helpers; each resolves a fixed clip name through PlaySE.
    /// </summary>
    public void PlayOpenMenuSE()
    {
        string _fileName = "menu_open_se";
        PlaySE(ref _fileName);
    }

    public void PlayCloseSE()
    {
        string _fileName = "cancel_se";
        PlaySE(ref _fileName);
    }

    public void PlayTouchSEMenu()
    {
        string _fileName = "tap_small_se";
        PlaySE(ref _fileName);
    }

    public void PlaySubParaUpSE()
    {
        string _fileName = "impro_subpara_up_se";
        PlaySE(ref _fileName);
    }

    /// <summary>
    /// Loads the opening effect prefab and parents it under startEffectParent. It waits for the
    /// effect's finish callback, then slides the HUD into place.
    /// </summary>
    IEnumerator startEffectCo() 
    {
        bool isFinish = false;
        // The finish flag is set inside the effect's completion callback, which only exists once
        // the prefab has loaded, so the wait covers both the load and the effect.
        SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObject("impro_effect_start", (obj) =>
        {
            GameObject _starterObj = Instantiate(obj) as GameObject;
            OpeningStartEffect _effect = _starterObj.GetComponent<OpeningStartEffect>();
            _starterObj.transform.SetParent(startEffectParent.transform, false);
            _effect.InitEffect(true, () =>
            {
                isFinish = true;
            }, 0.003f);
        }, false);

        yield return new WaitUntil(() => isFinish);

        // Runs after the opening effect so the HUD enters only once it has finished.
        jonoInitAnimation();

        yield return null;
    }

    /// <summary>
    /// Plays the finish sound and host voice, starts the pre-bonus rank presentation without
    /// waiting for it, and runs the end effect until its callback fires.
    /// </summary>
    IEnumerator endEffectCo() 
    {
        string finishFileName = "finish_se";
        PlaySE(ref finishFileName);

        // Looks up the host character the same way Init does for the closing voice line.
        int hostCardId = takeData.TakeInt("EtudeStageTableData", ImproSceneManager.Instance.stageID.ToString(), "StageCharaCardID");
        int hostCharaId = takeData.TakeInt("CardTableData", "CharaID", hostCardId.ToString());

        StartCoroutine(ImproCharacter.Instance.PlayHostVoice(440, 1, hostCharaId));

        // 終了演出
        StartCoroutine(rankController.SetImproBonusBefore());


        // Set by the end effect's callback; the coroutine returns only after that.
        bool isFinish = false;

        SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObject("impro_effect_end", (obj) =>
        {
            GameObject _starterObj = Instantiate(obj) as GameObject;
            OpeningStartEffect _effect = _starterObj.GetComponent<OpeningStartEffect>();
            _starterObj.transform.SetParent(startEffectParent.transform, false);
            _effect.InitEffect(false, () =>
            {
                isFinish = true;
            }, 0.003f);
        }, false);

        //残り回数を0にする、達成率などはAPI後の情報に変えます。ここでは「終了処理を行う」だけするように

        remainingCount.text = "0";

        // The remaining count is zeroed before this wait, while the effect plays.
        yield return new WaitUntil(() => isFinish);
    }

    #region api related

    /// <summary>
    /// Entry for other components to start the post-act rank bonus presentation on this
    /// MonoBehaviour.
    /// </summary>
    public void BonusAfterRank()
    {
        StartCoroutine(rankController.GetImproBonus());
    }

    #endregion




    #region UI animation


    /// <summary>
    /// Slides the rank gauge, remaining count and bottom base back to the positions recorded in
    /// Init over 0.3 s.
    /// </summary>
    void jonoInitAnimation()
    {
        //ランクゲージとリマインダーを最終位置へ
        _topUIs[0].DOAnchorPosX(_rankDestinationPosX, 0.3f);
        // Uses the remaining-count destination captured before it was moved off screen.
        _topUIs[1].DOAnchorPosX(_remainderDestinationPosX, 0.3f);
        _bottomImages[0].DOAnchorPosY(_bottomBaseDestinationPosY, 0.3f);

        // Fades the auto and menu buttons in over 0.4 s and makes them clickable again.
        for(int i = 0; i < _autoNdMenu.Length; i++)
        {
            _autoNdMenu[i].DOFade(1f, 0.4f);
            _autoNdMenu[i].GetComponent<Button>().interactable = true;
        }
    }


    /// <summary>
    /// Does nothing while the host is the current character. An amount of 0 shrinks the table to
    /// 0.8 and fades it out; any other amount restores full size, pulses it and fades to that
    /// amount.
    /// </summary>
    public void CardTableFade(float fadeAmount = 0)
    {
        if (ImproCardDadaFrame.Instance.isNowCharaHost)
        {
            return;
        }
        else
        {
            // The scale tweens act on the rect transform of the same object whose CanvasGroup is
            // faded below.
            RectTransform rectTable = m_cardDataTable.GetComponent<RectTransform>();

            if (fadeAmount == 0)
            {
                Vector2 sizeDown = new Vector2(0.8f, 0.8f);
                rectTable.DOScale(sizeDown, 0.2f);
            }
            else
            {
                // Scales to full size over 0.2 s, then yoyos toward 0.98 three times; with an odd
                // loop count the pulse ends at 0.98.
                Vector2 sizeDown = new Vector2(0.98f, 0.98f);
                rectTable.DOScale(Vector2.one, 0.2f).OnComplete(() => { rectTable.DOScale(sizeDown, 0.1f).SetLoops(3, LoopType.Yoyo); });
            }
            // Fade runs in both branches, so a call with 1 both pulses and shows the table.
            m_cardDataTable.DOFade(fadeAmount, 0.2f);
        }


    }

    /// <summary>
    /// Stores the bubble and name frame home positions and derives their slide-out targets.
    /// </summary>
    void setHukiDashiOriginalPos(ref float hukdashi, ref float nameFrame)
    {
        m_originalPosHukidashi = hukdashi;
        m_originalPosNameFrame = nameFrame;
        setHukidashiMovePos();
    }

    void setHukidashiMovePos()
    {
        // Slide-out targets sit 600 units to the right of the home positions.
        m_slideToPosHukidashi = m_originalPosHukidashi + 600;
        m_slideToPosNameFrame = m_originalPosNameFrame + 600;
    }



    /// <summary>
    /// Slides the bubble and name frame home (true) or out (false) over 0.2 s while fading every
    /// bubble group over 0.15 s.
    /// </summary>
    public IEnumerator SetPosHukidashiGroup(bool isOriginal = true)
    {
        // Set by the fade completion callbacks; all fades share the same duration, so the first
        // completion ends the wait.
        bool isFinished = false;

        if (isOriginal)
        {
            m_hukidashiGroup[0].GetComponent<RectTransform>().DOLocalMoveX(m_originalPosHukidashi, 0.2f);
            m_hukidashiGroup[1].GetComponent<RectTransform>().DOLocalMoveX(m_originalPosNameFrame, 0.2f);

            for (int i = 0; i < m_hukidashiGroup.Length; i++)
            {
                m_hukidashiGroup[i].DOFade(1, 0.15f).OnComplete(() => { isFinished = true; });
            }
        }
        else
        {
            m_hukidashiGroup[0].GetComponent<RectTransform>().DOLocalMoveX(m_slideToPosHukidashi, 0.2f);
            m_hukidashiGroup[1].GetComponent<RectTransform>().DOLocalMoveX(m_slideToPosNameFrame, 0.2f);

            for (int i = 0; i < m_hukidashiGroup.Length; i++)
            {
                m_hukidashiGroup[i].DOFade(0, 0.15f).OnComplete(() => { isFinished = true; });
            }
        }

        // Returns after about 0.15 s, before the 0.2 s move tweens have finished.
        yield return new WaitUntil(() => isFinished);
    }

    /// <summary>
    /// Fades every bubble group to the given alpha without moving it.
    /// </summary>
    public void SetFadeHukidashiGroup(float fadeAmount)
    {
        for (int i = 0; i < m_hukidashiGroup.Length; i++)
        {
            m_hukidashiGroup[i].DOFade(fadeAmount, 0.15f);
        }
    }

    /// <summary>
    /// Jumps each bubble group 70 units left of where it stands and tweens it back over 0.2 s,
    /// giving a slide-in from the left.
    /// </summary>
    void SetHukidashiMoveADC()
    {
        for (int i = 0; i < m_hukidashiGroup.Length; i++)
        {
            RectTransform temp = m_hukidashiGroup[i].GetComponent<RectTransform>();
            float posX = temp.localPosition.x;

            temp.localPosition = new Vector2(posX - 70, temp.localPosition.y);
            temp.DOLocalMoveX(posX, 0.2f);
        }
    }

    /// <summary>
    /// Moves the bottom base to its recorded destination when true, or down to Y -66 when false.
    /// </summary>
    void jonoBottomBaseAnimation(bool _flag)
    {
        if (_flag)
        {//あるべき場所へ来る
            _bottomImages[0].DOAnchorPosY(_bottomBaseDestinationPosY, 0.3f);
        }
        
        if (!_flag)
        {
            float dest = -66;
            _bottomImages[0].DOAnchorPosY(dest, 0.3f);
        }


    }
    

    /// <summary>
    /// Fades every top UI group to the given alpha over 0.5 s; OccurAdlibChance calls it with 1 to
    /// bring them back.
    /// </summary>
    public void fadeTopUOs(float fadeAmount = 0)
    {
        for (int i = 0; i < m_topUiFades.Length; i++)
        {
            m_topUiFades[i].DOFade(fadeAmount, 0.5f);
        }
    }

    #endregion

    /// <summary>
    /// Counts down the fever and happy timers each frame, ending the related banner states at zero
    /// and otherwise showing the remaining time.
    /// </summary>
    private void Update()
    {
        // The fever countdown also drives euphoria and heaven, since their timers are started from
        // the fever end time.
        if (_isCurrentFeverTime)
        {
            _feverSeconds -= Time.deltaTime;
            // At zero the countdown stops and any super state riding on it is cleared before the
            // normal fever banners come back.
            if (_feverSeconds <= 0)
            {
                _isCurrentFeverTime = false;
                // Ending euphoria resets all banners and returns to impro_bgm unless an extension
                // is in effect.
                if (isCurrentEuphoria)
                {
                    isCurrentEuphoria = false;
                    resetBanner();
                    if (!isCurrentExtensionTime)
                    {
                        string fileName = "impro_bgm";
                        PlayBGM(ref fileName);
                    }
                }
                if (isCurrentHeaven)
                {
                    isCurrentHeaven = false;
                    resetBanner();
                }
                // Super fever drops back to the normal fever banner through resetFever.
                if (isCurrentFeverTime)
                {
                    isCurrentFeverTime = false;
                    resetFever();
                }

                // Restores the timer text position moved for super states, hides it and shows the
                // gauge banners again.
                feverTime.gameObject.GetComponent<RectTransform>().localPosition = m_feverTimeOrgPos;
                feverTime.gameObject.SetActive(false);
                for (int i = 0; i < _FeverBanner.Length; i++)
                {
                    _FeverBanner[i].gameObject.SetActive(true);
                }
            }
            else
            {
                // TimeSpan.Minutes is only the minutes component, so hours are not shown: 125.4 s
                // reads "02 : 05" and 3700 s reads "01 : 40".
                TimeSpan span = System.TimeSpan.FromSeconds(_feverSeconds);
                _leftTimeFever = string.Format("{0:D2} : {1:D2}",span.Minutes, span.Seconds);
                feverTime.text = _leftTimeFever;
            }
        }

        if (_isCurrentHappyTime) {
            _happySeconds -= Time.deltaTime;
            // At zero the happy timer is hidden, the clover frames and collected icons return, and
            // super happy falls back through resetHappy.
            if (_happySeconds <= 0)
            {
                _isCurrentHappyTime = false;
                happyTime.gameObject.SetActive(false);
                happyIconFramesParent.gameObject.SetActive(true);
                happyIconsParent.gameObject.SetActive(true);
                happyTime.gameObject.GetComponent<RectTransform>().localPosition = m_happyTimeOrgPos;
                if (isCurrentHappyTime)
                {
                    isCurrentHappyTime = false;
                    resetHappy();
                }
            }
            else
            {
                // Same "MM : SS" formatting as the fever branch.
                TimeSpan span = System.TimeSpan.FromSeconds(_happySeconds);
                _leftTimeHappy = string.Format("{0:D2} : {1:D2}", span.Minutes, span.Seconds);
                happyTime.text = _leftTimeHappy;
            }
        }
    }

    /// <summary>
    /// Ends the wait loop in ChoiceSituationMode when called with true.
    /// </summary>
    public void SetIsChoiced(bool b)
    {
        isChoiced = b;
    }

    /// <summary>
    /// Runs one act: shows the program, spawns the icons, waits for a choice and the act API, then
    /// plays whatever the refreshed data reports. That can be a rare cut-in, a rank-up, a fever or
    /// happy start, or an adlib chance with its reward preview.
    /// </summary>
    IEnumerator ChoiceSituationMode(bool isAdlibOccur)
    {
        Debug.Log("my flag inside function " + isAdlibOccur);

        // The program shown for this act comes from G1DispProgramID and supplies both the title
        // text and the rare flag.
        int g1DispProgramID = takeData.TakeInt("PlayerGameInfo", "G1DispProgramID");


        situTitle.text = takeData.Take("EtudeProgramTableData", g1DispProgramID.ToString(), "ProgramName");

        //お題名がレアかどうか
        bool isRareProgram = takeData.TakeInt("EtudeProgramTableData", g1DispProgramID.ToString(), "RareFlag") == 1;
        // The title light image is enabled only for rare programs.
        programTitleLight.GetComponent<Image>().enabled = isRareProgram;


        yield return new WaitForSeconds(0.15f);
        // Slides the topic bar in to the X recorded in Init.
        _bottomImages[1].DOAnchorPosX(_bottomTopicDestinationPosX, 0.25f);
        ImproCardDadaFrame.Instance.SetActivationfWhiteGageAndText(false);

        // Spawns the five icons and waits until their staggered entrance is over.
        yield return StartCoroutine(InitSituations());


        //チュートリアルチェック
        yield return StartCoroutine(Tutorial_Check_Start());



        //IPチェック
        yield return StartCoroutine(CheckIPLack());



        //オートモード選択
        int[] targetAll = new int[] { 0, 1, 2, 3, 4 };
        // The auto pick is computed once per act over all five slots, using the saved auto type
        // and the rare-first preference.
        int autoSelectNum = GetAutoSuitableNum(targetAll, GetAutoTypeNum(), false);

        // The first tap only previews an icon, since it is not in choosing mode yet. Manual play
        // previews slot 0, auto previews its own pick.
        if (!isAutoMode)
        {
            yield return StartCoroutine(TapSituation(situIcons[0]));
        }
        else
        {
            yield return StartCoroutine(TapSituation(situIcons[autoSelectNum]));
        }




        // シチュエーションを選択するまで待つ
        isChoiced = false;
        // isChoiced is cleared after the preview tap so only a decision ends the loop. In auto
        // mode, tapping the previewed pick again takes the deciding branch of TapSituation.
        float autoSelectTime = 0;
        while (!isChoiced)
        {
            yield return null;
            // Touch is enabled each frame while manual, and the auto timer restarts, so switching
            // auto on mid-act waits a full autoChoiceWait before the tap.
            if (!isAutoMode)
            {
                SetCanTouchIcons(true);
                autoSelectTime = 0;
            }
            else
            {
                SetCanTouchIcons(false);
                autoSelectTime += Time.deltaTime;
                // For example, with autoChoiceWait 1.5 the auto tap lands about 1.5 s after the
                // loop starts; the extra wait after it leaves room for the decision to set
                // isChoiced.
                if (autoSelectTime > autoChoiceWait)
                {
                    yield return StartCoroutine(TapSituation(situIcons[autoSelectNum]));
                    yield return new WaitForSeconds(autoChoiceWait);
                    autoSelectTime = 0;
                }
            }
        }

        //選んだアイコンがレアだった場合
        if (chooseSitu.situIconData.rareFlag)
        {
            // Marks the scene as in a rare situation before the rare cut-in plays.
            isCurrentRareSituation = true;

            //レア演出発生
            yield return StartCoroutine(OccurRareSitu());

            // OccurRareSitu faded the card table, bubbles and ADC items, so they are brought back
            // here. When the host and the current character match, the cut-in is skipped but this
            // restore still runs.
            CardTableFade(1.0f);
            SetFadeHukidashiGroup(1.0f);

            FadeADCItems(1.0f, true);

            yield return new WaitForSeconds(0.5f);
        }


        // Runs the white gauge fill on the card frame before the chosen icon is hidden.
        yield return StartCoroutine(ImproCardDadaFrame.Instance.SetWhiteGaugeAndAdd());

        // The icon's fourth child is treated as its particle object and switched off before the
        // icon fades.
        RectTransform _particle = chooseSitu.transform.GetChild(3).GetComponent<RectTransform>();

        if (_particle != null || _particle.gameObject.activeSelf)
        {
            _particle.gameObject.SetActive(false);
        }

        chooseSitu.FadeOut();



        //ランクアップが発生した際の演出
        if (takeData.TakeInt("EtudeActInfo", "PlayerRankUpCount") > 0)
        {
            // A positive PlayerRankUpCount from the act result shows the rank-up window, then
            // refreshes the rank through the API.
            yield return StartCoroutine(RankUpCo());
            yield return StartCoroutine(UpdateURank());
        }

        // Refreshes the rank display for every act, rank-up or not.
        yield return StartCoroutine(rankController.UpdateUserRankShortNotCallAPI());


        // フィバー発生時のチェック
        bool isOccurFever = takeData.TakeInt("PlayerGameInfo", "G1FeverStatusCode") == 1;
        // Status 1 means fever started with this act. The check on _isCurrentFeverTime keeps an
        // already running countdown from being restarted.
        if (isOccurFever&&!_isCurrentFeverTime) // フィバー発生
        {
            GameObject[] _turnOn_fever = new GameObject[] { feverTime.gameObject };

            GameObject[] _turnOff_fever = new GameObject[_FeverBanner.Length];
            for (int i = 0; i < _turnOff_fever.Length; i++)
            {
                _turnOff_fever[i] = _FeverBanner[i].gameObject;
            }
            string feverLeftTime = takeData.Take("PlayerGameInfo", "G1FeverEndTime");

            _feverSeconds = SetInitTimer(ref _turnOn_fever, ref _turnOff_fever, ref feverLeftTime, ref feverTime, ref _isCurrentFeverTime);
            // Plays the gauge-to-timer transition and fever effect, then the one-time fever
            // tutorial.
            yield return StartCoroutine(ChangeModeFever(true));
            yield return StartCoroutine(Tutorial_Check_Fever());
        }

        // ハピー発生時のチェック
        bool isOccurHappy = takeData.TakeInt("PlayerGameInfo", "G1HappyStatusCode") == 1;
        // Happy start follows the same rule: status 1 and no happy countdown running yet.
        if (isOccurHappy && !_isCurrentHappyTime) // ハピー発生
        {
            GameObject[] _turnOn_happy = new GameObject[] { happyTime.gameObject };
            GameObject[] _turnOff_happy = new GameObject[] { happyIconFramesParent.gameObject, happyIconsParent.gameObject };
            string happyLeftTime = takeData.Take("PlayerGameInfo", "G1HappyEndTime");

            _happySeconds = SetInitTimer(ref _turnOn_happy, ref _turnOff_happy, ref happyLeftTime, ref happyTime, ref _isCurrentHappyTime);
            yield return StartCoroutine(ChangeModeHappy(true));
            yield return StartCoroutine(Tutorial_Check_Happy());
        }

            // アドリブチャンスが発生した際の

            int luckyNumber = takeData.TakeInt("EtudeActInfo", "LuckyOccurred");

            // LuckyOccurred equal to 1 means this act produced an adlib chance; everything up to
            // OccurAdlibChance prepares its window.
            bool adOccur = luckyNumber == 1;

            if (adOccur)
            {
                // Particles are paused before the chance effect.
                yield return new WaitForSeconds(0.5f);
                //エフェクトは吹っ飛ぶためあらかじめ一時停止
                ImproCardDadaFrame.Instance.TurOffParticles();



                // The lucky entry is keyed by the stage's lucky group and the occurred lucky
                // number; every field below comes from that row.
                int Lucky_No = takeData.TakeInt("PlayerGameInfo", "G1OccurredLuckyNo");
                int Lucky_GroupID = takeData.TakeInt("EtudeStageTableData", stageID.ToString(), "LuckyGroupID");
                int returnTypeCode = takeData.TakeInt("EtudeLuckyTableData", Lucky_GroupID.ToString(), Lucky_No.ToString(), "ReturnTypeCode");
                int returnCount = takeData.TakeInt("EtudeLuckyTableData", Lucky_GroupID.ToString(), Lucky_No.ToString(), "ReturnCount");
                ADSuccessNumber = takeData.TakeInt("EtudeLuckyTableData", Lucky_GroupID.ToString(), Lucky_No.ToString(), "SuccessRate");

                // Shows the success rate as a percentage, e.g. 35 becomes "35%".
                _ADSuccessRateText.text = (ADSuccessNumber.ToString()) + "%";


                int costTypeCode = takeData.TakeInt("EtudeLuckyTableData", Lucky_GroupID.ToString(), Lucky_No.ToString(), "CostTypeCode");
                // Cost type 1 shows the piece icon and 2 the rare piece icon; any other code shows
                // no icon and uses the piece name.
                switch (costTypeCode)
                {
                    case 1://ピース
                        m_CurrencyADC[0].SetActive(true);
                        costType = "ピース";
                        break;

                    case 2://レアピース
                        m_CurrencyADC[1].SetActive(true);
                        costType = "レアピース";
                        break;

                    default:
                        costType = "ピース";
                        break;
                }

                // Kept for the failure branch in StartAcCo, which resolves it through
                // DropTableData.
                failPrize = takeData.Take("EtudeLuckyTableData", Lucky_GroupID.ToString(), Lucky_No.ToString(), "FailureReturnID");

                costCount = takeData.Take("EtudeLuckyTableData", Lucky_GroupID.ToString(), Lucky_No.ToString(), "CostCount");
                // Both cost texts are filled whichever challenge the player later picks.
                _ADChallengeCostAmount.text = costCount + "個使用";

                chrystalCount = takeData.Take("EtudeLuckyTableData", Lucky_GroupID.ToString(), Lucky_No.ToString(), "SPCostCount");
                _ADChallengeCrystalCount.text = chrystalCount + "個使用";

                _returnCodeShare = returnCount.ToString();
                // The return type stays in _shareluckyValue because StartAcCo and UpdateADCInfo
                // run later and branch on it.
                _shareluckyValue = returnTypeCode;

                // Hides the ADC items and bubbles and drops the curtain so the chance window
                // stands alone.
                FadeADCItems(0);
                SetFadeHukidashiGroup(0);

                SetCurtainState(false);


                // Builds the reward preview for the return type; most cases instantiate a prefab
                // under _ADRewardParent and keep it in _ADCspawnedObject.
                switch (returnTypeCode)
                {

                    // Item reward: the texts are item name, coloured held count, count after
                    // reward and count gained, and the item ID picks the icon.
                    case 1:
                        Debug.Log("【リターンID=アイテムID】のアイテムを【リターン数】獲得");

                        int returnID = takeData.TakeInt("EtudeLuckyTableData", Lucky_GroupID.ToString(), Lucky_No.ToString(), "ReturnID");
                        Debug.Log("ITEM CODE! " + returnID);
                        _ADCResultTitles[2].gameObject.SetActive(true);
                        // Held count is looked up by the reward's item ID in ItemInfo.
                        itemCurrentPossessionCount = takeData.TakeInt("ItemInfo", "PossessionCount", returnID.ToString());


                        string _iname = takeData.Take("ItemTableData", "ItemName", returnID.ToString());
                        int _rarity = takeData.TakeInt("ItemTableData", "Rarity", returnID.ToString());
                        int _upItem = returnCount;

                        Debug.Log("ITEM NAME " + _iname + " ITEM RARITY " + _rarity + " possession count " + itemCurrentPossessionCount + " item adding " + _upItem);

                        GameObject _spawnedObj = Instantiate(_ADCSpawnPrefbas[0], _ADRewardParent) as GameObject;

                        // For example, holding 3 and gaining 2 gives texts name, "held 3", "5" and
                        // "2".
                        string[] _texts = new string[] { _iname, IFCode.ColorStartDarkBlue + "所持数 </color>" + itemCurrentPossessionCount.ToString(), (itemCurrentPossessionCount + _upItem).ToString(), _upItem.ToString() };

                        string _returnIdText = returnID.ToString();
                        _spawnedObj.GetComponent<ImproItemGet>().Init(ref _texts, ref _rarity, ref _returnIdText);
                        _ADCspawnedObject = _spawnedObj;
                        break;


                    // Money1 reward: prefab 1 with kind 0; holding 100 and gaining 50 shows "150"
                    // and "+50".
                    case 2:

                        Debug.Log("通貨1を【リターン数】獲得");
                        _ADCResultTitles[2].gameObject.SetActive(true);
                        int currentPossessedCoin = takeData.TakeInt("PlayerBasicInfo", "Money1");
                        string upCoin = ((returnCount) + currentPossessedCoin).ToString();
                        int _upCoin = returnCount;

                        GameObject _spawnedObjCoin = Instantiate(_ADCSpawnPrefbas[1], _ADRewardParent) as GameObject;
                        string[] _textsCoin = new string[] { "ピース", IFCode.ColorStartDarkBlue + "所持数 </color>" + currentPossessedCoin.ToString(), upCoin, "+" + _upCoin.ToString() };
                        Debug.Log("current coin " + currentPossessedCoin + " achieve Coint ");
                        _spawnedObjCoin.GetComponent<ImproItemCoins>().Init(ref _textsCoin, 0);

                        _ADCspawnedObject = _spawnedObjCoin;
                        break;

                    // Money2 reward: same layout with kind 1 and the rare piece name.
                    case 3:
                        Debug.Log("通貨2を【リターン数】獲得");
                        _ADCResultTitles[2].gameObject.SetActive(true);

                        int currentPossessedPremium = takeData.TakeInt("PlayerBasicInfo", "Money2");
                        string upCoinPremium = ((returnCount) + currentPossessedPremium).ToString();
                        int uPPremiums = returnCount;

                        GameObject _spawnedObjPremium = Instantiate(_ADCSpawnPrefbas[1], _ADRewardParent) as GameObject;
                        string[] _textsCoinPremium = new string[] { "レアピース", IFCode.ColorStartDarkBlue + "所持数 </color>" + currentPossessedPremium.ToString(), upCoinPremium, "+" + uPPremiums.ToString() };
                        Debug.Log("current coin " + currentPossessedPremium + " achieve Coint ");
                        _spawnedObjPremium.GetComponent<ImproItemCoins>().Init(ref _textsCoinPremium, 1);

                        _ADCspawnedObject = _spawnedObjPremium;
                        break;

                    // Money3 reward: kind 2; its held text has no colour tag.
                    case 4:
                        Debug.Log("通貨3を【リターン数】獲得");
                        _ADCResultTitles[2].gameObject.SetActive(true);

                        int currentPossessedSellCoin = takeData.TakeInt("PlayerBasicInfo", "Money3");
                        string upSellCoin = ((returnCount) + currentPossessedSellCoin).ToString();
                        int _uPSellCoins = returnCount;

                        GameObject _spawnedObjSellCoin = Instantiate(_ADCSpawnPrefbas[1], _ADRewardParent) as GameObject;
                        // The held text here is plain, unlike the item, Money1 and Money2 cases.
                        string[] _textsCoinSell = new string[] { "クラウンスター", "所持数 " + currentPossessedSellCoin.ToString(), upSellCoin, "+" + _uPSellCoins.ToString() };

                        Debug.Log("current coin " + currentPossessedSellCoin + " achieve Coint ");
                        _spawnedObjSellCoin.GetComponent<ImproItemCoins>().Init(ref _textsCoinSell, 2);
                        _ADCspawnedObject = _spawnedObjSellCoin;
                        break;

                    // Event point reward: kind 3, the event's point name from the event table, and
                    // the event currency icon preloaded in TakeAllSpritesNames.
                    case 5:
                        Debug.Log("イベント通貨を【リターン数】獲得");
                        _ADCResultTitles[2].gameObject.SetActive(true);

                        int currentPossessedEventCoin = takeData.TakeInt("PlayerBasicInfo", "TotalEventPoint");
                        string upEvent = ((returnCount) + currentPossessedEventCoin).ToString();


                        GameObject _spawnedObjEvent = Instantiate(_ADCSpawnPrefbas[1], _ADRewardParent) as GameObject;

                        // The event point name comes from the event master table row for the
                        // current event ID.
                        Data.MST_Event_Table mstEvent = SingletonMonoBehaviour<Data.TotalDataManager>.Instance.Table_Events;
                        int eventID = takeData.TakeInt("PlayerBasicInfo", "EventID");

                        string[] _textsCoinEvent = new string[] { mstEvent.LineData(eventID).event_point_name, "所持数 " + currentPossessedEventCoin.ToString(), upEvent, "+" + returnCount.ToString() };
                        _spawnedObjEvent.GetComponent<ImproItemCoins>().Init(ref _textsCoinEvent, 3);

                        int _eventID = takeData.TakeInt("PlayerBasicInfo", "EventID");
                        string _currency = "event_" + _eventID + "_currency";

                        _spawnedObjEvent.GetComponent<ImproItemCoins>().SetEventIcon(ref _currency);

                        _ADCspawnedObject = _spawnedObjEvent;
                        break;

                    // First stamina reward: texts are "current/max", "after/max" and "+return".
                    // For example 30/100 plus 20 shows "50/100", and the sum is not capped at the
                    // maximum.
                    case 6:

                        Debug.Log("スタミナ1を【リターン数】獲得");
                        int currentStamina = takeData.TakeInt("PlayerGameInfo", "G1Stamina");
                        string upS_1 = ((returnCount) + currentStamina).ToString();
                        Debug.Log("stamina " + currentStamina + "return amount " + returnCount + " achie stamina " + upS_1);
                        int maxStamina = takeData.TakeInt("PlayerGameInfo", "G1StaminaMax");
                        float stamina_1 = maxStamina;


                        string[] _textsDS_1 = new string[] { currentStamina.ToString() + "/" + takeData.Take("PlayerGameInfo", "G1StaminaMax"), upS_1 + "/" + takeData.Take("PlayerGameInfo", "G1StaminaMax"), "+" + returnCount.ToString() };
                        // Stores the total after the reward, not the amount added.
                        staminaIncreasedBy = int.Parse(upS_1);
                        GameObject _spawnedObj_1 = Instantiate(_ADCSpawnPrefbas[2], _ADRewardParent) as GameObject;

                        _spawnedObj_1.GetComponent<ImproItemStamina>().Init(ref _textsDS_1);
                        // The blinking preview is given the maximum and the current stamina.
                        _spawnedObj_1.GetComponent<ImproItemStamina>().WhiteUpdateBlinkingInformation(ref stamina_1, ref currentStamina);

                        _ADCspawnedObject = _spawnedObj_1;
                        break;

                    // Second stamina reward: same layout using G2 values and prefab 4.
                    case 7:
                        Debug.Log("スタミナ2を【リターン数】獲得");
                        int currentStamina_2 = takeData.TakeInt("PlayerGameInfo", "G2Stamina");
                        string upS_2 = ((returnCount) + currentStamina_2).ToString();
                        int maxStamina_2 = takeData.TakeInt("PlayerGameInfo", "G2StaminaMax");
                        float stamina_2 = maxStamina_2;

                        string[] _textsDS_2 = new string[] { currentStamina_2.ToString() + "/" + maxStamina_2.ToString(), upS_2 + "/" + maxStamina_2.ToString(), "+" + returnCount.ToString() };
                        staminaIncreasedBy = int.Parse(upS_2);
                        GameObject _spawnedObj_2 = Instantiate(_ADCSpawnPrefbas[4], _ADRewardParent) as GameObject;

                        _spawnedObj_2.GetComponent<ImproItemStamina>().Init(ref _textsDS_2);
                        _spawnedObj_2.GetComponent<ImproItemStamina>().WhiteUpdateBlinkingInformation(ref stamina_2, ref currentStamina_2);

                        _ADCspawnedObject = _spawnedObj_2;
                        break;

                    // Fever gauge reward: the current fill is a fraction of 1000. With fill 0.4
                    // and return 200 the preview runs from 400 to 600 of 1000.
                    case 8:
                        Debug.Log("フィーバー値を【リターン数】獲得");

                        float _totalF = FeverMax;
                        float _shareF = feverCombineIcon.fillAmount; //1000で割られた値

                        float _afterF = returnCount + _shareF * FeverMax;
                        GameObject _spawnedObj_3 = Instantiate(_ADCSpawnPrefbas[5], _ADRewardParent) as GameObject;

                        _spawnedObj_3.GetComponent<ImproItemFever>().Init();
                        _spawnedObj_3.GetComponent<ImproItemFever>().WhiteUpdateBlinkingInformation(ref _totalF, ref _shareF, ref _afterF);

                        _ADCspawnedObject = _spawnedObj_3;
                        break;

                    // Upgrade to super fever: no prefab, only the shared text child and the
                    // upgrade title.
                    case 9:
                        Debug.Log("フィーバーをめちゃフィバにUP");

                        Text _textsDS_4 = _ADRewardParent.GetChild(0).GetComponent<Text>();
                        _textsDS_4.text = IFCode.ColorStartPink + "SUPER FEVER</color>にアップ！";
                        _ADCResultTitles[1].gameObject.SetActive(true);

                        _ADCresult = _textsDS_4;
                        break;

                    // Fever extension: returnCount is in seconds and integer division gives whole
                    // minutes, so 90 shows 1 minute.
                    case 10:
                        Debug.Log("(めちゃ)フィーバーの時間を【リターン数】秒延長");

                        Text _textsDS_5 = _ADRewardParent.GetChild(0).GetComponent<Text>();
                        _textsDS_5.gameObject.SetActive(true);

                        int isCurrentFever = takeData.TakeInt("PlayerGameInfo", "G1FeverStatusCode");
                        int zikan = returnCount / 60;

                        // The extension title and text appear only for fever status 1 or 2; any
                        // other status leaves the text empty.
                        if (isCurrentFever == 1) //ふぃーばー
                        {
                            _textsDS_5.text = IFCode.ColorStartPink + "FEVER</color>が" + IFCode.ColorStartPink + zikan.ToString() + "分</color>延長";
                            _ADCResultTitles[0].gameObject.SetActive(true);
                        }
                        else if (isCurrentFever == 2) //すーふぃーばー
                        {
                            _textsDS_5.text = IFCode.ColorStartPink + "SUPER FEVER</color>が" + IFCode.ColorStartPink + zikan.ToString() + "分</color>延長";
                            _ADCResultTitles[0].gameObject.SetActive(true);
                        }

                        _ADCresult = _textsDS_5;

                        break;

                    // Happy reward: counts the filled happy slots and passes that count to the
                    // preview's filler.
                    case 11:
                        Debug.Log("ハッピー値を【リターン数】獲得");
                        int _shareH = 0;
                        for (int i = 0; i < happyIcons.Length; i++)
                        {
                            if (happyIcons[i] == null)
                            {
                                continue;
                            }
                            _shareH++;
                        }

                        GameObject _spawnedObj_5 = Instantiate(_ADCSpawnPrefbas[6], _ADRewardParent) as GameObject;
                        ImproItemHappy _happy = _spawnedObj_5.GetComponent<ImproItemHappy>();

                        _happy.Init();
                        _happy.AddFiller(ref _shareH);

                        _ADCspawnedObject = _spawnedObj_5;
                        break;

                    // Upgrade to super happy, shown through the shared text child with the upgrade
                    // title.
                    case 12:
                        Debug.Log("ハッピーをめちゃハピにUP");

                        Text _textsDS_6 = _ADRewardParent.GetChild(0).GetComponent<Text>();
                        _textsDS_6.gameObject.SetActive(true);
                        _textsDS_6.text = IFCode.ColorStartPink + "SUPER HAPPY</color>にアップ！";
                        _ADCresult = _textsDS_6;
                        _ADCResultTitles[1].gameObject.SetActive(true);
                        break;

                    // Happy extension: minutes by integer division, with text only for happy
                    // status 1 or 2.
                    case 13:
                        Debug.Log("(めちゃ)ハッピーの時間を【リターン数】秒延長");

                        Text _textsHappy = _ADRewardParent.GetChild(0).GetComponent<Text>();
                        _textsHappy.gameObject.SetActive(true);

                        int isCurrentHappy = takeData.TakeInt("PlayerGameInfo", "G1HappyStatusCode");
                        int zikanHappy = returnCount / 60;

                        if (isCurrentHappy == 1) //ハピー
                        {
                            _textsHappy.text = IFCode.ColorStartPink + "HAPPY</color>が" + IFCode.ColorStartPink + zikanHappy + "分</color>延長";
                            _ADCResultTitles[0].gameObject.SetActive(true);
                        }
                        else if (isCurrentHappy == 2) //すーはぴー
                        {
                            _textsHappy.text = IFCode.ColorStartPink + "SUPER HAPPY</color>が" + IFCode.ColorStartPink + zikanHappy + "分</color>延長";
                            _ADCResultTitles[0].gameObject.SetActive(true);
                        }

                        _ADCresult = _textsHappy;

                        break;

                    // Upgrade to euphoria, shown through the shared text child with the upgrade
                    // title.
                    case 14:
                        Debug.Log("トリップをユーフォリアにUP");
                        _ADCResultTitles[1].gameObject.SetActive(true);

                        Text _textsDS_8 = _ADRewardParent.GetChild(0).GetComponent<Text>();
                        _textsDS_8.gameObject.SetActive(true);
                        _textsDS_8.text = IFCode.ColorStartPink + "EUPHORIA</color>にアップ！";
                        _ADCresult = _textsDS_8;
                        break;

                    // Heaven or euphoria extension by status 1 or 2; only the euphoria case marks
                    // extension time, which keeps the fever BGM when euphoria ends.
                    case 15:
                        Debug.Log("トリップ/ユーフォの時間を【リターン数】秒延長");

                        Text _textsEuphoria = _ADRewardParent.GetChild(0).GetComponent<Text>();
                        _textsEuphoria.gameObject.SetActive(true);

                        int isCurrentEuphoria = takeData.TakeInt("PlayerGameInfo", "G1EuphoriaStatus");
                        int zikanEuphoria = returnCount / 60;
                        if (isCurrentEuphoria == 1) //トリップ
                        {
                            _textsEuphoria.text = IFCode.ColorStartPink + "HEAVEN</color>が" + IFCode.ColorStartPink + zikanEuphoria + "分</color>延長";
                            _ADCResultTitles[0].gameObject.SetActive(true);
                        }
                        else if (isCurrentEuphoria == 2) //ユーフォ
                        {
                            _textsEuphoria.text = IFCode.ColorStartPink + "EUPHORIA</color>が" + IFCode.ColorStartPink + zikanEuphoria + "分</color>延長";
                            _ADCResultTitles[0].gameObject.SetActive(true);
                            isCurrentExtensionTime = true;
                        }

                        _ADCresult = _textsEuphoria;

                        break;

                    // Rank exp reward: the gain is returnCount times the current rank, so rank 12
                    // with return 5 adds 60.
                    case 16:
                        Debug.Log("ユーザーランク経験値を下記算出値分獲得 || 現在ランク * 100 * 【リターン数】");

                        int currentExp = takeData.TakeInt("PlayerBasicInfo", "RankInfo", "RankExpFromStart");
                        int currentRank = takeData.TakeInt("PlayerBasicInfo", "RankInfo", "Rank");
                        // RankExpToEnd fills the max slot of both "value/max" texts.
                        int maxRank = takeData.TakeInt("PlayerBasicInfo", "RankInfo", "RankExpToEnd");

                        GameObject _spawnedObj_10 = Instantiate(_ADCSpawnPrefbas[3], _ADRewardParent) as GameObject;

                        int _increasedRank = returnCount * currentRank;
                        Debug.Log("current return number for rank " + returnCount);
                        int _totalRank = _increasedRank + currentExp;
                        string[] _textsDS_10 = new string[] { "RANK " + currentRank.ToString(), currentExp.ToString() + "/" + maxRank.ToString(), _totalRank.ToString() + "/" + maxRank.ToString(), "+" + _increasedRank.ToString() };

                        // The blinking preview gets the max as a float, the current exp and the
                        // gain.
                        float _maxR = maxRank;

                        _spawnedObj_10.GetComponent<ImproItemRank>().Init(ref _textsDS_10);
                        _spawnedObj_10.GetComponent<ImproItemRank>().WhiteUpdateBlinkingInformation(ref _maxR, ref currentExp, ref _increasedRank);
                        _ADCspawnedObject = _spawnedObj_10;
                        break;

                    // Card exp reward built from the card frame's ADCSendDataExp strings: entry 0
                    // is the multiplier, 2 the current exp and 3 the max. With 10, 300, 1000 and
                    // return 5 it shows "350/1000" and "+50".
                    case 17:
                        Debug.Log("カードレベル経験値を下記算出値分獲得 || 対象カードの現在レベル * 500 * 【リターン数】");

                        string[] _textsDS_11 = new string[]
                        {
                            ImproCardDadaFrame.Instance.ADCSendDataExp[0],
                            ImproCardDadaFrame.Instance.ADCSendDataExp[1],
                            ImproCardDadaFrame.Instance.ADCSendDataExp[2] + "/" + ImproCardDadaFrame.Instance.ADCSendDataExp[3],
                            (int.Parse(ImproCardDadaFrame.Instance.ADCSendDataExp[2]) + (returnCount * int.Parse(ImproCardDadaFrame.Instance.ADCSendDataExp[0]))).ToString() + "/" + ImproCardDadaFrame.Instance.ADCSendDataExp[3],
                            "+" + (returnCount * int.Parse(ImproCardDadaFrame.Instance.ADCSendDataExp[0])).ToString()
            };


                        GameObject _spawnedObj_11 = Instantiate(_ADCSpawnPrefbas[8], _ADRewardParent) as GameObject;
                        _spawnedObj_11.GetComponent<ImproItemCtExp>().Init(ref _textsDS_11);

                        // These three values mirror the texts above for the white gauge animation;
                        // int.Parse needs all three entries to be plain numbers.
                        int beforeExps = int.Parse(ImproCardDadaFrame.Instance.ADCSendDataExp[2]);
                        int afters = int.Parse(ImproCardDadaFrame.Instance.ADCSendDataExp[2]) + (returnCount * int.Parse(ImproCardDadaFrame.Instance.ADCSendDataExp[0]));
                        int maxers = int.Parse(ImproCardDadaFrame.Instance.ADCSendDataExp[3]);
                        _spawnedObj_11.GetComponent<ImproItemCtExp>().WhiteUpdate(ref beforeExps, ref afters, ref maxers);

                        _ADCspawnedObject = _spawnedObj_11;
                        break;

                    // Intimacy reward: the total after adding returnCount is stored in
                    // achieveIntimicy as well as shown.
                    case 18:
                        Debug.Log("カード親密度経験値を【リターン数】獲得");

                        int currentIntims = ImproCardDadaFrame.Instance.cardIntimacy;
                        achieveIntimicy = currentIntims + (returnCount);
                        GameObject _spawnedObj_12 = Instantiate(_ADCSpawnPrefbas[7], _ADRewardParent) as GameObject;
                        _spawnedObj_12.GetComponent<ImproItemIntimicy>().Init(ref currentIntims, ref achieveIntimicy);
                        _ADCspawnedObject = _spawnedObj_12;
                        break;

                    // Parameter 1 reward. The white filler is given the uncapped sum while the
                    // texts use the capped one.
                    case 19:

                        Debug.Log("カードパラメータ1を【リターン数】獲得");

                        // Selects parameter slot 0 for Init, Filler and WhiteFiller.
                        currentParam = 0;
                        int current = ImproCardDadaFrame.Instance.voPlusNow;
                        int maxV = ImproCardDadaFrame.Instance.voPlusMax;
                        // The preview caps the displayed gain whenever adding the reward would go
                        // past the max. For example, max 100, current 80 and reward 30: 110 > 100,
                        // so it shows 100 and +20.
                        bool isExceed = current + returnCount > maxV ? true : false;

                        string[] _textsDS_13 = new string[3];
                        _textsDS_13[0] = current.ToString();

                        if (isExceed)
                        {
                            _textsDS_13[1] = maxV.ToString();
                            _textsDS_13[2] = "+" + (maxV - current);
                        }
                        else
                        {
                            _textsDS_13[1] = (current + returnCount).ToString();
                            _textsDS_13[2] = "+" + returnCount;
                        }


                        // All three parameter cases share prefab 9 and differ only in currentParam
                        // and the source values.
                        GameObject _spawnedObj_13 = Instantiate(_ADCSpawnPrefbas[9], _ADRewardParent) as GameObject;
                        _spawnedObj_13.GetComponent<ImproItemParams>().Init(ref currentParam, ref _textsDS_13);
                        _spawnedObj_13.GetComponent<ImproItemParams>().Filler(ref current, ref maxV, ref currentParam);

                        int _upV = current + returnCount;
                        _spawnedObj_13.GetComponent<ImproItemParams>().WhiteFiller(ref _upV, ref maxV, ref currentParam);

                        _ADCspawnedObject = _spawnedObj_13;

                        break;

                    // Parameter 2 reward: same capping rule as case 19 using the Ac values and
                    // slot 1.
                    case 20:

                        Debug.Log("カードパラメータ2を【リターン数】獲得");

                        currentParam = 1;
                        int currentAc = ImproCardDadaFrame.Instance.acPlusNow;
                        int maxA = ImproCardDadaFrame.Instance.acPlusMax;
                        bool isExceedA = currentAc + returnCount > maxA ? true : false;

                        string[] _textsDS_14 = new string[3];
                        _textsDS_14[0] = currentAc.ToString();

                        if (isExceedA)
                        {
                            _textsDS_14[1] = maxA.ToString();
                            _textsDS_14[2] = "+" + (maxA - currentAc);
                        }
                        else
                        {
                            _textsDS_14[1] = (currentAc + returnCount).ToString();
                            _textsDS_14[2] = "+" + returnCount;
                        }



                        GameObject _spawnedObj_14 = Instantiate(_ADCSpawnPrefbas[9], _ADRewardParent) as GameObject;
                        _spawnedObj_14.GetComponent<ImproItemParams>().Init(ref currentParam, ref _textsDS_14);
                        _spawnedObj_14.GetComponent<ImproItemParams>().Filler(ref currentAc, ref maxA, ref currentParam);

                        int _upA = currentAc + returnCount;
                        _spawnedObj_14.GetComponent<ImproItemParams>().WhiteFiller(ref _upA, ref maxA, ref currentParam);

                        _ADCspawnedObject = _spawnedObj_14;

                        break;

                    // Parameter 3 reward: same capping rule using the Se values and slot 2.
                    case 21:

                        Debug.Log("カードパラメータ3を【リターン数】獲得");

                        currentParam = 2;

                        int currentSense = ImproCardDadaFrame.Instance.sePlusNow;
                        int maxSe = ImproCardDadaFrame.Instance.sePlusMax;
                        bool isParamUp = currentSense + returnCount > maxSe ? true : false;

                        string[] _textsDS_15 = new string[3];
                        _textsDS_15[0] = currentSense.ToString();

                        if (isParamUp)
                        {
                            _textsDS_15[1] = maxSe.ToString();
                            _textsDS_15[2] = "+" + (maxSe - currentSense);
                        }
                        else
                        {
                            _textsDS_15[1] = (currentSense + returnCount).ToString();
                            _textsDS_15[2] = "+" + returnCount;
                        }

                        GameObject _spawnedObj_15 = Instantiate(_ADCSpawnPrefbas[9], _ADRewardParent) as GameObject;
                        _spawnedObj_15.GetComponent<ImproItemParams>().Init(ref currentParam, ref _textsDS_15);
                        _spawnedObj_15.GetComponent<ImproItemParams>().Filler(ref currentSense, ref maxSe, ref currentParam);

                        int afterSense = currentSense + returnCount;
                        _spawnedObj_15.GetComponent<ImproItemParams>().WhiteFiller(ref afterSense, ref maxSe, ref currentParam);

                        _ADCspawnedObject = _spawnedObj_15;

                        break;

                    // Unlisted return types only log an error; the chance window still opens
                    // without a preview.
                    default:
                        Debug.LogError("現在リターン値はございません");
                        break;
                }

                // アドリブのチャンス発生演出
                yield return StartCoroutine(OccurAdlibChance());

            }
        

        // Short pause before the act returns to the Init loop.
        yield return new WaitForSeconds(0.5f);
    }


    /// <summary>
    /// Called with true for a crystal challenge and false for a normal one; it then starts the
    /// challenge flow directly.
    /// </summary>
    public void SetChallengeType(bool flag)
    {
        isCrystalChallenge = flag;
        StartAc();
    }

    /// <summary>
    /// Before the choice, opens the stamina recovery window when current stamina is below this
    /// act's cost and waits until that window deactivates itself.
    /// </summary>
    IEnumerator CheckIPLack()
    {
        if (!IsEnoughG1Stamina())
        {
            Debug.Log("IPが足りない！ウィンドウを出す！：");
            // Made the last sibling so it draws above the scene UI under m_spawnParent.
            var win = Instantiate(ipap_lack_win_prefab, m_spawnParent);
            win.GetComponent<RectTransform>().SetAsLastSibling();
            if (win)
            {
                // 初期化処理
                win.GetComponent<IPAPWindowController>().InitializeIPWin(rankController, false);
            }

            Debug.Log("IP回復ウィンドウの処理が終わるまで(非アクティブになるまで)待ちます");
            // The window hides itself when done, and only then does the act continue.
            yield return new WaitUntil(() => !win.activeSelf);
            Debug.Log("IP回復ウィンドウの処理が終わった");
        }

        yield return null;
    }

    /// <summary>
    /// Compares current stamina with the act's StaminaDown; holding 8 against a cost of 10 returns
    /// false.
    /// </summary>
    bool IsEnoughG1Stamina()
    {
        int currentG1Stamina = takeData.TakeInt("PlayerGameInfo", "G1Stamina");
        int selectSituStaminaDown = takeData.TakeInt("EtudeActInfo", "StaminaDown");

        bool isEnough = (currentG1Stamina >= selectSituStaminaDown);

        return isEnough;
    }

    #region アドリブチャンス解載


    /// <summary>
    /// アドリブチャンスへの挑戦
    /// </summary>
    public void ChallengeAC(bool isNormal)
    {
        // Records the challenge kind, then opens the confirmation with its buttons disabled until
        // it enables them.
        _isNormal = isNormal;
        ACConfirmation.GetComponent<ImproACConfirmation>().SetInteractiveButton(false);
        ACConfirmation.Open();
    }


    /// <summary>
    /// Both helpers set the lucky type (1 normal, 2 crystal) and run the lucky API through DoG1API.
    /// </summary>
    public IEnumerator callNormalChallengeAPI()
    {
        Debug.Log("normal challenge  ");
        luckyTypeCode = 1;
        yield return StartCoroutine(DoG1API(g1ApiType.g1Lucky));
    }
    public IEnumerator callCrystalChallengeAPI()
    {
        Debug.Log("crystal challenge ");
        luckyTypeCode = 2;
        yield return StartCoroutine(DoG1API(g1ApiType.g1Lucky));
    }

    /// <summary>
    /// Starts a pure event at most once per scene: the data manager must report the flag as 1,
    /// m_pureIsInit must still be true and the stage must be an event stage.
    /// </summary>
    IEnumerator PureChecker()
    {
        bool isPure = SingletonMonoBehaviour<EtudeDataManager>.Instance.GetPureOccuredFlag() == 1 ? true : false;

        if (isPure && m_pureIsInit && m_eventChecker.IsEvent(stageID))
        {
            // Party number feeds the pure data before the pure screen is built.
            _pd.SetData((int)partyNo);

            string pureStart = "pure_tuika_se";
            PlaySE(ref pureStart);

            // Clearing m_pureIsInit first prevents a second start after later acts; m_pureContiune
            // is what the wait below watches.
            m_pureIsInit = false;
            m_pureContiune = true;
            Debug.Log("PURE発生");

            var improPre = Instantiate(m_pure, m_pure_parent);
            var eff = Instantiate(m_effect, m_pure_parent);
            // Both new objects become first siblings, so they draw behind the other children of
            // m_pure_parent.
            eff.gameObject.transform.SetAsFirstSibling();
            improPre.gameObject.transform.SetAsFirstSibling();
            
            StartCoroutine(eff.PlayAnimation());
            improPre.Init(true);

            // Waits until another component clears m_pureContiune, then refreshes the rank and
            // destroys both objects.
            yield return new WaitUntil(() => m_pureContiune == false);

            yield return StartCoroutine(rankController.UpdateUserRankShortNotCallAPI());

            Destroy(improPre.gameObject);
            Destroy(eff.gameObject);
        }

        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// Uses the synchronous GetSprite overload, which relies on the background having been
    /// preloaded in Start.
    /// </summary>
    void SetDefaultBg()
    {
        bgBase.sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("hskyoushitsu_hiru_story_bg");
    }

    /// <summary>
    /// Sequence number of the decided icon, sent with the act API.
    /// </summary>
    private int decisionCastNo { get; set; }

    /// <summary>
    /// Runs one API coroutine with auto mode suspended. Auto mode is restored, and the optional
    /// callback runs, only when CheckEventEnd invokes the end callback.
    /// </summary>
    IEnumerator DoG1API(g1ApiType apiType, UnityAction callback = null)
    {
        bool isAuto_tmp = false;
        // The current auto flag is saved and cleared so no auto tap can fire while the request is
        // in flight.
        UnityAction callbackStart = () =>
        {
            isAuto_tmp = isAutoMode;
            isAutoMode = false;
        };
        UnityAction callbackEnd = () =>
        {
            // オートを元に戻す
            isAutoMode = isAuto_tmp;
        };

        if (callback != null)
        {
            // Appending keeps the order: auto mode is restored first, then the caller's callback
            // runs.
            callbackEnd += callback;
        }

        callbackStart();


        EtudeDataManager apimanager = SingletonMonoBehaviour<EtudeDataManager>.Instance;

        IEnumerator apiCoroutine = null;
        #region API呼び出し
        // Act sends the decided cast number, lucky sends luckyTypeCode and end sends a fixed 1.
        switch (apiType)
        {
            case g1ApiType.g1Act:
                apiCoroutine = apimanager.CallEtudeActAPI(decisionCastNo);
                break;
            case g1ApiType.g1Lucky:
                apiCoroutine = apimanager.CallEtudeLuckyAPI(luckyTypeCode);
                break;
            case g1ApiType.g1End:
                apiCoroutine = apimanager.CallEtudeResultAPI(1);
                break;
        }
        #endregion

        yield return StartCoroutine(apiCoroutine);
        // Checks the error code the request left in ErrorManager and decides whether the callbacks
        // run.
        yield return StartCoroutine(CheckEventEnd(callbackEnd));
    }

    //イベントが終了しているか判定
    IEnumerator CheckEventEnd(UnityAction callback)
    {
        // Code 0 continues at once; 50002 shows a dialog whose OK loads the Studio scene and then
        // runs the callback; any other code logs and continues.
        int errorCode = SingletonMonoBehaviour<ErrorManager>.Instance.APIErrorCode;

        switch (errorCode)
        {
            case 0:
                Debug.LogWarning("エラーありません");
                // エラーがないとき
                callback();
                break;
            case 50002:
                // イベントが終了していたら
                // イベントが終了したのでスタジオに戻る
                ErrorWinInfo info = new ErrorWinInfo(false);
                info.titleText = "確認";
                info.wintext = "イベントが終了したため、\nスタジオに戻ります";
                info.Button1IsPink = true;
                info.Button1Text = "OK";
                // The callback, including auto restore and any result step, waits for this button;
                // the coroutine itself returns right away.
                info.func1 = () =>
                {
                    SingletonMonoBehaviour<LoadSceneDataManager>.Instance.LoadScene("Studio");
                    callback();
                };
                SingletonMonoBehaviour<ErrorManager>.Instance.InstanceWindow().SetWindow(info);

                break;
            default:
                Debug.LogError("エラーコード。errorCode:" + errorCode);
                callback();
                break;
        }

        yield return null;
    }

    /// <summary>
    /// Spawns this act's five icons from the template, one every waitSituInitTime seconds, then
    /// waits durationRotate and lifts the curtain.
    /// </summary>
    IEnumerator InitSituations()
    {
        // インアウト
        string inFileName = "inout_se";
        PlaySE(ref inFileName);

        yield return new WaitForSeconds(0.1f);

        //ここに来るあるべき場所へ訪れてくるタイミング
        jonoBottomBaseAnimation(true);

        // With waitSituInitTime 0.1, the last icon appears 0.4 s after the first, and the loop's
        // last wait adds another 0.1 s.
        for (int i = 0; i < 5; i++)
        {
            SituationIcon icon = Instantiate(prefab_situ) as SituationIcon;

            situIcons[i] = icon;

            // Copies go under the template's own parent so they share its layout, with positions
            // from iconPos.
            icon.transform.SetParent(prefab_situ.transform.parent, false);
            icon.GetComponent<RectTransform>().localPosition = iconPos[i];

            // Each icon gets its slot index and a 0.35 value for its entrance.
            icon.Initialize(i , 0.35f);
            yield return new WaitForSeconds(waitSituInitTime);
        }

        yield return new WaitForSeconds(durationRotate);

        // The curtain set by the Init loop lifts only after all icons are in place.
        SetCurtainState(false);

        yield return null;
    }

    /// <summary>
    /// First tap on an icon previews it and marks it as the only choosable one. Tapping an icon
    /// that is already choosing locks the icons and runs the decision.
    /// </summary>
    public IEnumerator TapSituation(SituationIcon situ)
    {
        string touchSEFilename = "impro_select_se";
        PlaySE(ref touchSEFilename);

        chooseSitu = situ;


        // Starts a slide-out and a slide-in of the bubbles at once; neither is awaited.
        StartCoroutine(SetPosHukidashiGroup(false));
        StartCoroutine(SetPosHukidashiGroup(true));

        if (!chooseSitu.isChoosing)
        {
            for (int i = 0; i < situIcons.Length; i++)
            {
                // Only the tapped icon gets true, so ChangeMode sets every other icon back.
                bool canChoose = (situIcons[i] == chooseSitu);

                situIcons[i].ChangeMode(canChoose);
            }
            // Shows the previewed situation's data on the card frame before any decision.
            ImproCardDadaFrame.Instance.SetSituData(chooseSitu);
        }
        else {
            // Touch is locked before the decision so no second tap reaches the icons while the API
            // runs.
            SetCanTouchIcons(false);
            yield return StartCoroutine(DecisionSituation());
        }
        yield return null;
    }

    public IEnumerator CancelEvent()
    {
        //イベント終了
        int id = takeData.TakeInt("PlayerBasicInfo", "EventID");
        // Sends the restart API with 0 for the current event and party.
        yield return StartCoroutine(SingletonMonoBehaviour<TotalDataManager>.Instance.CallAPI.CallPuReStartAPI(0, id, (int)partyNo));
    }

    /// <summary>
    /// Commits the chosen icon: covers the screen, plays the character's reaction and sends the act
    /// API. It then applies the results and clears away the other icons.
    /// </summary>
    IEnumerator DecisionSituation()
    {
        Debug.Log("we made a decision!!!");
        SetCurtainState(true);
        StartCoroutine(SetPosHukidashiGroup(false));

        // The API call below sends this value through decisionCastNo.
        decisionCastNo = chooseSitu.situIconData.seqenceNo;

        ImproCharacter.Instance.PlayDecisionVoiceChar();
        ImproCharacter.Instance.GrowingAnimation();

        ImproCardDadaFrame.Instance.DecisionSituData();

        // API呼び出し
        yield return StartCoroutine(DoG1API(g1ApiType.g1Act));

        // Read after the act API, since the results are only in takeData once the call returns.
        _rankExpUpAmount = takeData.TakeInt("EtudeActInfo", "CardLevelExpUp");
        Debug.Log("_rankExpUpAmount after g1 :" + _rankExpUpAmount, this);

        string decideSEFilename = "impro_choice_se";
        PlaySE(ref decideSEFilename);

        ImproCardDadaFrame.Instance.UpdatePlayerCharacterInformation();

        StartCoroutine(SetPosHukidashiGroup(true));

        // フィーバーゲージアップ処理
        int feverUpAmount = takeData.TakeInt("EtudeActInfo", "FeverValueUp");
        Debug.Log("fever up amount " + feverUpAmount);
        // The fever gain is divided by 1000 to become a fill fraction; a gain of 150 adds 0.15.
        IncreaseFeverCount(feverUpAmount);


        yield return StartCoroutine(Tutorial_Check_Choice());


        // Slides the topic bar off screen to X -1000 until the next act.
        _bottomImages[1].DOAnchorPosX(-1000, 0.3f);
        chooseSitu.GetItem();
        // The chosen icon is kept; the others fade out.
        DestorySituations(true);

        yield return null;
    }

    /// <summary>
    /// Applies the same touch state to every one of the five icons.
    /// </summary>
    void SetCanTouchIcons(bool canTouch)
    {
        for (int i = 0; i < situIcons.Length; i++)
        {
            situIcons[i].SetCanTouch(canTouch);
        }
    }

    /// <summary>
    /// Fades out every icon, skipping the chosen one when isExChoosing is true, and hides the
    /// fourth child of each faded icon and of the chosen one.
    /// </summary>
    void DestorySituations(bool isExChoosing)
    {
        for (int i = 0; i < situIcons.Length; i++)
        {
            if (isExChoosing && situIcons[i] == chooseSitu)
            {
                continue;
            }
             
            // The chosen icon's fourth child is hidden on every pass, even when the icon itself is
            // skipped.
            RectTransform _particle = chooseSitu.transform.GetChild(3).GetComponent<RectTransform>();

            if (_particle != null && _particle.gameObject.activeSelf)
            {
                _particle.gameObject.SetActive(false);
            }

            // Empty slots are skipped.
            if (situIcons[i] != null)
            {
                RectTransform _pParticle = situIcons[i].transform.GetChild(3).GetComponent<RectTransform>();

                if (_pParticle != null && _pParticle.gameObject.activeSelf)
                {
                    _pParticle.gameObject.SetActive(false);
                }
                situIcons[i].FadeOut();
            }
        }
        // Ends with the in-out sound and lowers the bottom base to Y -66.
        string fileName = "inout_se";
        PlaySE(ref fileName);


        //効果音と名前フレームを早く消すとこ
        jonoBottomBaseAnimation(false);
    }

    /// <summary>
    /// Plays the host cut-in for a rare situation, unless the host and the current character are
    /// the same person.
    /// </summary>
    IEnumerator OccurRareSitu()
    {
        Debug.Log("レアシチュエーション演出発生！");

        //演出に必要な変数を準備
        //ホストのCharaCardIDを取得し、CharaIDへ変換

        int hostCardId = takeData.TakeInt("EtudeStageTableData", ImproSceneManager.Instance.stageID.ToString(), "StageCharaCardID");
        // Character ID and element are read as strings because they are joined straight into file
        // names.
        string hostCharaId = takeData.Take("CardTableData", "CharaID", hostCardId.ToString());
        string hostCharaEleme = takeData.Take("CardTableData", "Element", hostCardId.ToString());

        // The cut-in picture is named by stage ID, and the line and base images by element, so
        // element 3 uses host_cutin_line_3 and host_cutin_base_3.
        string fileName_hostId = "host_cutin_" + ImproSceneManager.Instance.stageID.ToString();
        Image imgHostElement = rareEffectFrame.GetComponent<Image>();
        string fileName_hostEl = "host_cutin_line_" + hostCharaEleme;
        string fileName_hostBa = "host_cutin_base_" + hostCharaEleme;

        // The current character's card is converted to a character ID so it can be compared with
        // the host's.
        int characterID = takeData.TakeInt("CardTableData", "CharaID", ImproCharacter.Instance.jonsCharacterID.ToString());

        //レア演出発生条件：
        //ホストキャラと選択中キャラのCharacterIDが一致すると演出はスルー（レア演出発生しない）
        if (int.Parse(hostCharaId) == characterID)
        {
            // In this case the coroutine ends here, before any UI is faded.
            Debug.Log("same character");
            yield break;
        }


        string cutInFileName = "cutin_se";
        PlaySE(ref cutInFileName);


        // Hides particles, ADC items, the card table and bubbles so only the cut-in shows.
        ImproCardDadaFrame.Instance.TurOffParticles();

        FadeADCItems(0);

        CardTableFade(0);

        //吹き出しを全て非表示にしておく
        SetFadeHukidashiGroup(0);

        //カットインに必要な画像を読み込む
        ChangeImage(imgHostChara, fileName_hostId);
        // The line image is set on both the frame and the mask.
        ChangeImage(imgHostElement, fileName_hostEl);
        ChangeImage(imgHostElemebase, fileName_hostBa);
        ChangeImage(imgHostElemeMask, fileName_hostEl);

        //カットイン開始
        rareEffectWindow.Open();

        // Moves the fever and happy frames to their cut-in spots over duration_RareOccor, and back
        // after the host voice.
        yield return StartCoroutine(MoveUI_RareOrAC(true, duration_RareOccor));

        // Yields the voice enumerator directly, so the cut-in stays up until the line finishes.
        yield return ImproCharacter.Instance.PlayPairCharacterVoice(410, hostCharaId);

        rareEffectFrame.Close();
        yield return StartCoroutine(MoveUI_RareOrAC(false, duration_RareOccor));
        Debug.Log("レアシチュ演出終了");
        yield return null;
    }

    /// <summary>
    /// Shows the adlib chance window and, in auto mode, plays the challenge or decline through the
    /// same button handlers a player would use. It returns only after CloseAC clears isDuring_AC
    /// and the preview has been removed.
    /// </summary>
    IEnumerator OccurAdlibChance()
    {
        Debug.Log("アドリブチャンスの発生！");


        // Set before anything else so the wait near the end cannot pass early.
        isDuring_AC = true;

        string ADCStartFileName = "impro_ac_start_se";
        PlaySE(ref ADCStartFileName);

        bool isFinish = false;

        // The effect's callback opens the window, plays voice 420 and moves the frames; the
        // isFinish check makes sure this happens once.
        effectManager.GenerateEffect(ImproEffectManager.EffectState.Adlib_chance, () =>
        {
            if (isFinish) return;

            ACWindow.Move(true);
            StartCoroutine(ImproCharacter.Instance.PlayCharacterVoice(420, 1));
            StartCoroutine(MoveUI_RareOrAC(true));

            isFinish = true;
        }
        );

        //エフェクト表示中にタップ時、エフェクトは飛ばしてセリフ表示
        while (isFinish == false)
        {
            // A tap skips the effect and opens the window without the voice line.
            if (Input.GetMouseButtonDown(0))
            {
                effectManager.StopEffect(ImproEffectManager.EffectState.Adlib_chance);

                ACWindow.Move(true);
                StartCoroutine(MoveUI_RareOrAC(true));

                isFinish = true;
            }

            yield return null;
        }

        yield return new WaitUntil(() => isFinish);

        // The one-time adlib tutorial runs after the window opens and before any auto step.
        yield return StartCoroutine(Tutorial_Check_AC());


        Debug.Log("ACオートモード：" + isAcAutoMove());
        // isAcAutoMove decides from the auto settings and the player's holdings whether auto plays
        // this chance.
        if (isAcAutoMove())
        {
            // オート時のウィンドウの動き
            // 演出のカーテン
            acAutoCurtain.SetActive(true);
            // Auto mode covers the window with a curtain and paces its steps with fixed waits.
            yield return new WaitForSeconds(2f);
            switch (GetAutoAcTypeNum())
            {
                case 1:
                    Debug.Log("ACオートタイプ：" + 1);
                    yield return new WaitForSeconds(3f);
                    // Type 1 uses a normal challenge and type 2 a crystal one; after 2 s the
                    // confirmation OK is invoked as if tapped.
                    ChallengeAC(isNormal: true);
                    yield return new WaitForSeconds(2f);

                    btnAcConfirmOK.onClick.Invoke();

                    // Waits 12 s for the result, then presses the success OK only if that button
                    // is visible.
                    yield return new WaitForSeconds(12f);

                    // アドリブの結果
                    if (btnAcSuccessOK.gameObject.activeSelf)
                    {
                        btnAcSuccessOK.onClick.Invoke();
                    }
                    break;
                case 2:
                    Debug.Log("ACオートタイプ：" + 2);
                    yield return new WaitForSeconds(3f);
                    ChallengeAC(isNormal: false);
                    yield return new WaitForSeconds(2f);

                    btnAcConfirmOK.onClick.Invoke();

                    yield return new WaitForSeconds(12f);

                    // アドリブの結果
                    if (btnAcSuccessOK.gameObject.activeSelf)
                    {
                        btnAcSuccessOK.onClick.Invoke();
                    }
                    break;
                case 3:
                    Debug.Log("ACオートタイプ：" + 3);
                    yield return new WaitForSeconds(3f);
                    // Type 3 declines the chance.
                    NotChallengeAC();
                    break;
                case 4:
                default:
                    Debug.Log("ここに来るわけはない");
                    break;
            }
        }
        else
        {
            // オートモードでないので、画面のカーテンを無くす
            acAutoCurtain.SetActive(false);
            // Without auto the curtain is removed and the player answers the window.
            Debug.Log("オートモードではない");
        }

        // ウィンドウが閉じる演出まで処理を止める
        while (isDuring_AC)
        {
            // Holds here until CloseAC ends the chance on any path.
            yield return null;
        }


        if (_ADCspawnedObject != null)
        {
            // Destroys the preview and clears the reference so the next chance starts clean.
            Destroy(_ADCspawnedObject.gameObject);
            _ADCspawnedObject = null;
        }

        // Empties the shared text used by upgrade and extension results.
        if (_ADCresult != null)
        {
            _ADCresult.text = string.Empty;
        }

        // Hides all three result titles for the next chance.
        for (int i = 0; i < _ADCResultTitles.Length; i++)
        {
            _ADCResultTitles[i].gameObject.SetActive(false);
        }


        // After a 1.2 s pause, the top UI and the auto and menu buttons are faded back in.
        yield return new WaitForSeconds(1.2f);

        fadeTopUOs(1);

        FadeForAutoAndMenu();

        Debug.Log("アドリブチャンス演出終了");
        yield return null;
    }
    #endregion


    #region サウンド解載
    // シーン関係
    public void PlayBGM(ref string _bgmFileName_)
    {
        // BGM clips are loaded with loadPerm true; the loaded object is cast to AudioClip.
        SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObject(_bgmFileName_, (obj) =>
        {
            SingletonMonoBehaviour<AudioManager>.Instance.PlayBgm((AudioClip)obj);
        }, loadPerm: true);
    }
    /// <summary>
    /// Sound effects load with loadPerm false; the ref string is only read.
    /// </summary>
    public void PlaySE(ref string _seFileName_)
    {
        SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObject(_seFileName_, (obj) =>
        {
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySe((AudioClip)obj);
        }, loadPerm: false);
    }

    public void StopSE(ref string _stopFilename_)
    {

        // Casts the loaded object to AudioSource rather than AudioClip before stopping it.
        SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObject(_stopFilename_, (obj) =>
        {

            SingletonMonoBehaviour<AudioManager>.Instance.StopSe((AudioSource)obj);
        }, loadPerm: false);
    }

    #endregion

    #region オート機能追加

    // ここから総スキップオートモードの処理
    // 判定系の処理
    public enum ChallengeAcCostType
    {
        /// <summary>
        /// The member names are the PlayerPrefs keys read by GetAcChallengeFlag, so renaming a
        /// member changes which saved setting it reads.
        /// </summary>
        Piece = 0,
        RarePiece = 1,
        IP = 2,
    }

    /// <summary>
    /// Selects which EtudeDataManager call DoG1API runs.
    /// </summary>
    public enum g1ApiType
    {
        g1Act,
        g1Lucky,
        g1End,
    }

    /// <summary>
    /// Decides whether auto mode plays an adlib chance. Type 1 needs a known cost type, the
    /// matching per-currency setting and enough holdings. Type 2 needs only enough holdings, type 3
    /// always plays and type 4 never does.
    /// </summary>
    bool isAcAutoMove()
    {
        // Without auto mode this returns false.
        if (isAutoMode)
        {
            // ピース
            if (GetAutoAcTypeNum() == 1)
            {
                // 消費数と所持数を比較
                var isEnoughCost = GetMyCostCount(GetAcCostTypeCode()) >= GetPayCostCount();
                // Cost type 1 is paid with pieces; the Piece setting must be on and holdings must
                // cover the cost. For example, 5 held against a cost of 3 returns true.
                var hasCostType = GetAcCostTypeCode() == 1;
                var hasSetting = GetAcChallengeFlag(ChallengeAcCostType.Piece);
                if (hasCostType)
                {
                    if (hasSetting)
                    {
                        if (isEnoughCost)
                        {
                            Debug.Log("全てOKオート選択_ピース");
                            return true;
                        }
                        else
                        {
                            Debug.Log("ピースが足りない");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.Log("オートのピース消費にチェック入ってない");
                        return false;
                    }
                }


                // レアピース
                var hasCostType2 = GetAcCostTypeCode() == 2;
                // Cost type 2 is paid with rare pieces and needs the RarePiece setting.
                var hasSetting2 = GetAcChallengeFlag(ChallengeAcCostType.RarePiece);
                if (hasCostType2)
                {
                    if (hasSetting2)
                    {
                        if (isEnoughCost)
                        {
                            Debug.Log("全てOKオート選択_レアピース");
                            return true;
                        }
                        else
                        {
                            Debug.Log("レアピース消費が足りない");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.Log("オートのレアピース消費にチェック入ってない");
                        return false;
                    }
                }

                // IP
                var hasCostType3 = GetAcCostTypeCode() == 7;
                // Cost type 7 is paid with stamina and needs the IP setting.
                var hasSetting3 = GetAcChallengeFlag(ChallengeAcCostType.IP);
                if (hasCostType3)
                {
                    if (hasSetting3)
                    {
                        if (isEnoughCost)
                        {
                            Debug.Log("全てOKオート選択_IP");
                            return true;
                        }
                        else
                        {
                            Debug.Log("オートのIP消費にチェック入ってない");
                            return false;
                        }
                    }
                    else
                    {
                        Debug.Log("オートのIP消費にチェック入ってない");
                        return false;
                    }
                }
            }

            // 手動か自動かで判定
            if (GetAutoAcTypeNum() == 2)
            {
                // 消費数と所持数を比較
                if (GetMyCostCount(GetAcCostTypeCode()) >= GetPayCostCount())
                {
                    // Type 2 ignores the per-currency settings and compares holdings with the cost
                    // only.
                    Debug.Log("所持数が消費数を上回ってる、オートモード");
                    return true;
                }
                else
                {
                    Debug.Log("所持数：" + GetMyCostCount(GetAcCostTypeCode()));
                    Debug.Log("消費数：" + GetPayCostCount());
                    Debug.Log("所持数がたりない、手動モード");
                    return false;
                }
            }

            // 強制的にアドリブチャレンジへ進む
            if (GetAutoAcTypeNum() == 3)
            {
                // Type 3 plays every chance regardless of cost.
                return true;
            }

            // 強制的に通常へ戻る
            if (GetAutoAcTypeNum() == 4)
            {
                // Type 4 never plays; the chance waits for the player.
                return false;
            }

            

        }

        Debug.Log("ここに来るのはオートモードでない");
        
        // Also reached in type 1 when the cost type is none of 1, 2 or 7.
        return false;
    }

    /// <summary>
    /// Reads the cost type of the current lucky entry. It logs an error for 4 to 6 and 8 or above
    /// but returns the code unchanged.
    /// </summary>
    int GetAcCostTypeCode()
    {
        int luckyGroupID = takeData.TakeInt("EtudeStageTableData", stageID.ToString(), "LuckyGroupID");
        int occurredLuckyNo = takeData.TakeInt("PlayerGameInfo", "G1OccurredLuckyNo");
        int costTypeCode = takeData.TakeInt("EtudeLuckyTableData", luckyGroupID.ToString(), occurredLuckyNo.ToString(), "CostTypeCode");


        Debug.Log("costTypeCode：" + costTypeCode);

        if (4 <= costTypeCode && costTypeCode <= 6 || 8 <= costTypeCode)
        {
            Debug.LogError("想定してないコストタイプ。：" + costTypeCode);
        }

        return costTypeCode;
    }

    /// <summary>
    /// Maps a cost type to the amount the player holds: 1 to 3 are Money1 to Money3 and 7 is G1
    /// stamina. Any other code logs and gives 0.
    /// </summary>
    int GetMyCostCount(int costType)
    {
        int myCostCount = 0;
        switch (costType)
        {
            case 1:
                myCostCount = takeData.TakeInt("PlayerBasicInfo", "Money1");
                break;
            case 2:
                myCostCount = takeData.TakeInt("PlayerBasicInfo", "Money2");
                break;
            case 3:
                myCostCount = takeData.TakeInt("PlayerBasicInfo", "Money3");
                break;

            // IP
            case 7:
                // Cost type 7 is paid from G1 stamina.
                myCostCount = takeData.TakeInt("PlayerGameInfo", "G1Stamina");
                break;
            default:
                Debug.LogError("costType：" + costType);
                myCostCount = 0;
                break;
        }


        return myCostCount;
    }

    /// <summary>
    /// Reads the normal cost count of the current lucky entry by the same group and number keys as
    /// GetAcCostTypeCode.
    /// </summary>
    int GetPayCostCount()
    {
        int luckyGroupID = takeData.TakeInt("EtudeStageTableData", stageID.ToString(), "LuckyGroupID");
        int occurredLuckyNo = takeData.TakeInt("PlayerGameInfo", "G1OccurredLuckyNo");
        int costCount = takeData.TakeInt("EtudeLuckyTableData", luckyGroupID.ToString(), occurredLuckyNo.ToString(), "CostCount");
        return costCount;
    }

    #endregion

    /// <summary>
    /// Must run before any cut-in moves the frames, since these become the return positions.
    /// </summary>
    void SetACPostions()
    {
        pos_FeverStart = feverFrame.localPosition;
        pos_HappyStart = happyFrame.localPosition;
    }

    /// <summary>
    /// アドリブチャンス・レア演出ウィンドウを動かす
    /// 時間に0入れると、一瞬で移動させる
    /// </summary>
    /// <param name="isOpen"></param>
    /// <param name="duration"></param>
    /// <returns></returns>
    IEnumerator MoveUI_RareOrAC(bool isOpen, float duration = 0)
    {
        // A duration of 0 snaps the frames into place; otherwise they tween over the duration.
        if (duration == 0)
        {
            feverFrame.localPosition = isOpen ? pos_fever.localPosition : pos_FeverStart;
            happyFrame.localPosition = isOpen ? pos_happy.localPosition : pos_HappyStart;
        }
        else
        {
            feverFrame.DOLocalMove(isOpen == true ? pos_fever.localPosition : pos_FeverStart, duration);
            happyFrame.DOLocalMove(isOpen == true ? pos_happy.localPosition : pos_HappyStart, duration);
        }

        // Waits for the card frame's own adlib movement with the same direction and duration.
        yield return StartCoroutine(ImproCardDadaFrame.Instance.MoveACObjects(isOpen, duration));
        yield return null;
    }


    /// <summary>
    /// 現演出を行わずADC発生
    /// </summary>
    public void NotChallengeAC()
    {
        // Decline path: runs the coroutine that sends lucky type 0 and closes the window.
        StartCoroutine(NotChallengeAcCo());
    }
    /// <summary>
    /// Sends lucky type 0, moves the window and frames back, then calls CloseAC, which releases
    /// OccurAdlibChance.
    /// </summary>
    IEnumerator NotChallengeAcCo()
    {
        luckyTypeCode = 0;
        yield return StartCoroutine(DoG1API(g1ApiType.g1Lucky));
        yield return StartCoroutine(CloseAcWindow());
        CloseAC();
    }

    /// <summary>
    /// ACスタート
    /// </summary>
    public void StartAc()
    {
        if (!ACConfirmation.gameObject.activeSelf)
        {
            ACConfirmation.gameObject.SetActive(false);
        }
        // Covers the screen before the challenge coroutine starts.
        SetCurtainState(true);
        StartCoroutine(StartAcCo());
    }

    /// <summary>
    /// Runs a challenge: closes the chance window, sends the lucky API, plays the reaction and
    /// drumroll, then reads the result. Success and failure each show their screen before
    /// UpdateADCInfo and CloseAC.
    /// </summary>
    IEnumerator StartAcCo()
    {
        Debug.Log("SPチャレンジ: " + !isNomalChallenge);

        yield return StartCoroutine(CloseAcWindow());


        // The type is taken from isCrystalChallenge, which SetChallengeType sets just before this
        // starts.
        luckyTypeCode = isCrystalChallenge ? 2 : 1;
        
        yield return StartCoroutine(DoG1API(g1ApiType.g1Lucky));


        SetCurtainState(true);


        ImproCharacter.Instance.GrowingAnimation();

         // Random.Range with integers gives 1 or 2, which picks both the voice line and its
         // display text.
         int randomVoice =  UnityEngine.Random.Range(1, 3);
        

         int charID = 0;

        // The reacting character is the host when the host is current, otherwise the current
        // character.
        if (ImproCardDadaFrame.Instance.isNowCharaHost)
        {
            int hostCardId = takeData.TakeInt("EtudeStageTableData", ImproSceneManager.Instance.stageID.ToString(), "StageCharaCardID");
            charID = takeData.TakeInt("CardTableData", "CharaID", hostCardId.ToString());
        }
        else
        {
            charID = takeData.TakeInt("CardTableData", "CharaID", ImproCharacter.Instance.jonsCharacterID.ToString());
        }

        // Voice 421 is looked up per character and variant, and its DisplayText is shown in the
        // bubble.
        int voiceID = takeData.TakeInt("VoiceTableData", "VoiceID", 421 .ToString(), charID.ToString(), randomVoice.ToString());
        string displayText = "";
        displayText = takeData.Take("VoiceTableData", "DisplayText", voiceID.ToString());

        ImproCardDadaFrame.Instance.SetSerifuForADC(ref displayText);

        // Shows the bubble group and slides it in from 70 units left.
        SetFadeHukidashiGroup(1);
        SetHukidashiMoveADC();

        //画像表示前のゆとり変更したければここ

        yield return new WaitForSeconds(.8f);

        // After a 0.8 s pause, the hidden bubble groups slide in from the left.
        AnimationHakidashiADC();

        yield return StartCoroutine(ImproCharacter.Instance.PlayCharacterVoice(421, randomVoice));


        string drumRoleFileName = "impro_ac_kekkamati_se";
        PlaySE(ref drumRoleFileName);
        yield return new WaitForSeconds(0.8f);

        // Shakes the view after the drumroll, just before the result is read.
        ShakeCamera();

        yield return new WaitForSeconds(0.3f);

        Debug.Log("success rate " + ADSuccessNumber);


        // API返りを受け取る
        bool isSuccess = takeData.TakeInt("EtudeLuckyInfo", "LuckyOccurredFailure") == 0;

        // Set by the confirmation or failure screen callback; the wait below holds until then.
        bool isFinish = false;



        if (isSuccess == true)
        {
            string successFileName = "impro_ac_success_se";
            PlaySE(ref successFileName);

            StartCoroutine(ImproCharacter.Instance.PlayCharacterVoice(422, 1));

            //ここから演出分岐をする - 特殊

            if ((_shareluckyValue == 9) || (_shareluckyValue == 12) || (_shareluckyValue == 14))
            {
                // Upgrades to super fever, super happy or euphoria prepare their effects first.
                // The success step then continues in successInfo, which calls CloseAC itself.
                switch (_shareluckyValue)
                {
                    case 9: //スーパーフィーバー

                        // Super fever adds the heaven effect when super happy is already showing.
                        effectManager.PrepareEffect(ImproEffectManager.EffectState.SuperFever, () =>
                        {
                            if (isCurrentHappyTime)
                            {
                                effectManager.PrepareEffect(ImproEffectManager.EffectState.Heaven, () =>
                                {
                                    StartCoroutine(successInfo());
                                });
                            }
                            else
                            {
                                StartCoroutine(successInfo());
                            }
                        });
                        break;
                    case 12: //スーパーハッピー

                        // Super happy adds the heaven effect when super fever is already showing.
                        effectManager.PrepareEffect(ImproEffectManager.EffectState.SuperHappy, () =>
                        {
                            if (isCurrentFeverTime)
                            {
                                effectManager.PrepareEffect(ImproEffectManager.EffectState.Heaven, () =>
                                {
                                    StartCoroutine(successInfo());
                                });
                            }
                            else
                            {
                                StartCoroutine(successInfo());
                            }
                        });
                        break;
                    case 14: //ユーフォリア
                        effectManager.PrepareEffect(ImproEffectManager.EffectState.Euphoria, () =>
                        {
                            StartCoroutine(successInfo());
                        });
                        break;
                }
                // This path ends here; successInfo runs UpdateADCInfo and CloseAC instead of the
                // lines below.
                yield break;
            }
            else
            {
                if ((_shareluckyValue != 9) && (_shareluckyValue != 12) && (_shareluckyValue != 14))
                {
                    // Other rewards play the long success effect and then the confirmation showing
                    // the reward preview.
                    effectManager.GenerateEffect(ImproEffectManager.EffectState.Adlib_success_long, () =>
                     {
                         isFinish = false;
                     });
                }
                yield return new WaitForSeconds(1.3f);

                var confirmation = _SuccessADPopup.gameObject.GetComponent<ImproSuccessConfirmation>();

                // The confirmation receives the preview object by reference along with the return
                // type.
                confirmation.SetSpawningObject(ref _ADCspawnedObject);

                confirmation.Init(_shareluckyValue);


                // The confirm press sets isFinish, which releases the wait below.
                StartCoroutine(confirmation.waitTillConfirmIsPressed(() =>
                {
                    isFinish = true;
                }));



                // Auto mode presses OK after 0.6 s.
                if (isAutoMode)
                {
                    yield return new WaitForSeconds(0.6f);
                    confirmation.OnOkTap(); // ここが押されると、下のyield Retrun以下が動き出す
                }
            }


        }
        else
        {
            // Marks failure so UpdateADCInfo skips the upgrade presentation.
            isFailed = true;

            string failFileName = "impro_ac_fail_se";

            // A failed challenge ends extension time and returns to impro_bgm unless euphoria is
            // still running.
            if (isCurrentExtensionTime)
            {
                isCurrentExtensionTime = false;
                if (!isCurrentEuphoria)
                {
                    string fileName = "impro_bgm";
                    PlayBGM(ref fileName);
                }
            }
            PlaySE(ref failFileName);

            //失敗ボイス
            StartCoroutine(ImproCharacter.Instance.PlayCharacterVoice(423, 1));

            //アドリブチャンス失敗演出

            effectManager.GenerateEffect(ImproEffectManager.EffectState.Adlib_fail, () =>
            {
                isFinish = false;
            });


            Debug.Log("you have failed me :" + failPrize, this);

            // The consolation item is resolved in steps: FailureReturnID gives a drop group, the
            // group gives the target item ID, and the count is read by the original ID.
            string failGroupID = takeData.Take("DropTableData", "DropGroupID", failPrize.ToString());
            string targetIDFail = takeData.Take("DropTableData", "TargetID", failGroupID.ToString());
            int failCounter = takeData.TakeInt("DropTableData", "TargetCount", failPrize.ToString());

            string itemName = takeData.Take("ItemTableData", "ItemName", targetIDFail);
            int itemRarity = takeData.TakeInt("ItemTableData", "Rarity", targetIDFail);

            // The failure screen shows the item's image, a frame matching its rarity, its name and
            // the count.
            m_failScreen.Init();
            m_failScreen.SetItemImage(ref targetIDFail);
            m_failScreen.SetItemFrame(ref itemRarity);
            m_failScreen.SetItemName(ref itemName);
            m_failScreen.SetSmallAchieveText(ref failCounter);


            // The confirm press on the failure screen releases the wait below.
            StartCoroutine(m_failScreen.waitTillConfirmIsPressed(() =>
            {
                isFinish = true;
            }));

            Debug.Log("fail :" + targetIDFail + " name " + itemName + " rarity " + itemRarity);


            // Auto mode presses OK on the failure screen after 0.6 s.
            if (isAutoMode)
            {
                yield return new WaitForSeconds(0.6f);
                m_failScreen.OnOkTap();
            }
        }

        // Covers the screen while the follow-up presentation runs, then lifts it before CloseAC.
        SetCurtainState(true);

        yield return new WaitUntil(() => isFinish);


        Debug.Log("UpdateADCInfo()を呼び出す：");
        // After a failure this only refreshes the rank, because isFailed makes it return early.
        yield return StartCoroutine(UpdateADCInfo());
        Debug.Log("UpdateADCInfo()が終わったはず：");

        SetCurtainState(false);
        CloseAC();
    }

    /// <summary>
    /// Finishes an upgrade success: after 0.5 s it plays the short success effect, waits for it,
    /// runs the follow-up and then calls CloseAC.
    /// </summary>
    IEnumerator successInfo()
    {
        yield return new WaitForSeconds(0.5f);

        bool isFinish = false;

        effectManager.GenerateEffect(ImproEffectManager.EffectState.Adlib_success_short, () =>
        {
            isFinish = true;
        });

        yield return new WaitUntil(() => isFinish);

        yield return StartCoroutine(UpdateADCInfo());
        CloseAC();
    }

    /// <summary>
    /// Moves the chance window out and returns the frames to their resting positions over
    /// duration_ACOccor.
    /// </summary>
    IEnumerator CloseAcWindow()
    {
        ACWindow.Move(false);
        yield return StartCoroutine(MoveUI_RareOrAC(false, duration_ACOccor));
    }

    /// <summary>
    /// Removes the auto curtain and clears isDuring_AC, which is what releases OccurAdlibChance.
    /// </summary>
    void CloseAC()
    {
        acAutoCurtain.SetActive(false);
        isDuring_AC = false;
    }


    #region ランクアップ解載
    // update後のランク押し出し
    IEnumerator RankUpCo()
    {
        // Rank is read after the update, so it already holds the new value.
        int newRank = takeData.TakeInt("PlayerBasicInfo", "RankInfo", "Rank");

        Debug.Log("newRank：" + newRank);



        // The window shows the rank held before the act next to the new rank.
        RankUpWinEffect.RankUpInfo rankUpInfo = new RankUpWinEffect.RankUpInfo(nowUserRank, newRank);
        RankUpWinEffect rankUp = Instantiate(rankUpWinEffect);

        bool isFinish = false;

        rankUp.transform.SetParent(rankUpParent.transform, false);
        // Scale is reset to 1 after parenting so the window shows at its authored size.
        rankUp.GetComponent<RectTransform>().localScale = Vector3.one;

        // The close callback is the only thing that ends this coroutine.
        rankUp.Init(rankUpInfo, () => { isFinish = true; });

        // Auto mode closes the window after 3 s.
        if (isAutoMode)
        {
            StartCoroutine(AutoTapRankUp(rankUp));
        }

        // Updated before the wait, so a later rank-up compares against this rank.
        nowUserRank = newRank;

        yield return new WaitUntil(() => isFinish);

        yield return null;
    }


    IEnumerator AutoTapRankUp(RankUpWinEffect effect)
    {
        // Unity's null check also treats a destroyed window as null, so a window the player
        // already closed is not closed again.
        yield return new WaitForSeconds(3);

        if (effect != null)
        {
            effect.CloseWindow();
        }
    }




    // update後のランク押し出し
    public IEnumerator UpdateURank()
    {
        // Starts the rank update with an API call but does not wait for it.
        StartCoroutine(rankController.UpdateUserRankShortCallAPI());

        yield return null;
    }

    #endregion

    #region オート機能解載

    // ここからオート機能
    public void OnAutoBtn()
    {
        // Button handler for the auto toggle.
        ChangeAudoMode();
    }

    void ChangeAudoMode()
    {
        // Flips the flag, swaps the button sprite and saves 1 or 0 under Impro_isAudoMode.
        isAutoMode = !isAutoMode;

        autoBtn.sprite = isAutoMode ? sprAutoOn : sprAutoOff;

        // 設定を保存 1.保存 0.取得
        int isAuto = isAutoMode ? 1 : 0;
        PlayerPrefs.SetInt("Impro_isAudoMode", isAuto);
    }

    /// <summary>
    /// Picks a slot number from targetSituNoArray for the given auto type. When rare-first is on
    /// and any target is rare, it first narrows the targets to the rare ones by a single recursive
    /// call.
    /// </summary>
    int GetAutoSuitableNum(int[] targetSituNoArray, int autoTypeNum, bool isRareRecursive)
    {
        int suitableNum = 0;
        int compareNum = 0;
        int tmp = 0;

        // レアチェック
        List<int> isRareSituList = new List<int>();

        // Records positions within the array, which equal slot numbers on the first call because
        // the targets are 0 to 4. For example, rare slots 1 and 3 give {1, 3}.
        for (int i = 0; i < targetSituNoArray.Length; i++)
        {
            if (situIcons[targetSituNoArray[i]].situIconData.rareFlag)
            {
                isRareSituList.Add(i);
            }
        }

        Debug.Log("isRareSituList.Count：" + isRareSituList.Count);

        if (GetAutoPrioritize())
        {
            if (isRareSituList.Count != 0)
            {
                // The isRareRecursive flag keeps this narrowing to one level.
                if (!isRareRecursive)
                {
                    return GetAutoSuitableNum(isRareSituList.ToArray(), autoTypeNum, true);
                }
                else
                {
                    Debug.Log("レアシチュをターゲットした再起処理の中。その中から選ぶ");
                }
            }
            else
            {
                Debug.Log("レアシチュないので普通の選択");
            }
        }
        else
        {
            Debug.Log("レア優先じゃないので普通の選択");
        }


        switch (autoTypeNum)
        {
            // Type 1 sums all three parameter gains and keeps the first highest. If no sum is
            // above 0 the result stays 0.
            case 1:
                // 総成長量
                for (int i = 0; i < targetSituNoArray.Length; i++)
                {
                    tmp = 0;
                    tmp += situIcons[targetSituNoArray[i]].situIconData.param1up;
                    tmp += situIcons[targetSituNoArray[i]].situIconData.param2up;
                    tmp += situIcons[targetSituNoArray[i]].situIconData.param3up;

                    if (compareNum < tmp)
                    {
                        compareNum = tmp;
                        suitableNum = targetSituNoArray[i];
                    }
                }
                return suitableNum;
            // Type 2 compares, for the displayed card, each parameter's table maximum against its
            // current bonus and reuses type 4, 5 or 6 for the one with most room.
            case 2:
                // 一番成長の余地がある

                // どのパラメータのカードか調べる
                int dispCardID = takeData.TakeInt("PlayerGameInfo", "G1DispMyCardID");
                // The card status ID is converted to the character card ID that keys
                // CardTableData.
                int characterCardID = takeData.TakeInt("CardStatusInfo", "CharacterCardID", dispCardID.ToString());

                // 余地を調べる
                //  レベル4_パラメータ上限到達数値 - レベル0_現在のパラメータ上昇数値
                int voPlusRemain = takeData.TakeInt("CardTableData", "Param1PlusMax", characterCardID.ToString(), "LevelExpToEnd") - takeData.TakeInt("CardStatusInfo", "Param1Plus", dispCardID.ToString());
                // The maximum is read at the LevelExpToEnd entry of each Param PlusMax field.
                int acPlusRemain = takeData.TakeInt("CardTableData", "Param2PlusMax", characterCardID.ToString(), "LevelExpToEnd") - takeData.TakeInt("CardStatusInfo", "Param2Plus", dispCardID.ToString());
                int sePlusRemain = takeData.TakeInt("CardTableData", "Param3PlusMax", characterCardID.ToString(), "LevelExpToEnd") - takeData.TakeInt("CardStatusInfo", "Param3Plus", dispCardID.ToString());

                Debug.Log("成長の余地_Vo:" + voPlusRemain);
                Debug.Log("成長の余地_Ac:" + acPlusRemain);
                Debug.Log("成長の余地_Se:" + sePlusRemain);

                // 余地が大きいパラメータを採用
                if (voPlusRemain >= acPlusRemain)
                {
                    // Vo wins when it is at least both others, Se when Vo is not below Ac but Se
                    // is above Vo, and Ac whenever Ac is above Vo.
                    if (voPlusRemain >= sePlusRemain)
                    {
                        Debug.Log("一番成長の余地がある：Vo");
                        // The recursive call passes false, so the rare narrowing is applied again
                        // inside it.
                        suitableNum = GetAutoSuitableNum(targetSituNoArray, 4, false);
                    }
                    else
                    {
                        Debug.Log("一番成長の余地がある：Se");
                        suitableNum = GetAutoSuitableNum(targetSituNoArray, 6, false);
                    }
                }
                else
                {
                    Debug.Log("一番成長の余地がある：Ac");
                    suitableNum = GetAutoSuitableNum(targetSituNoArray, 5, false);
                }
                return suitableNum;
            case 3:
                // ランダム
                Debug.Log("targetSituNoArray.Length：" + targetSituNoArray.Length);
                // Type 3 picks uniformly among the targets; the integer Range excludes its upper
                // bound.
                return targetSituNoArray[UnityEngine.Random.Range(0, targetSituNoArray.Length)];
            case 4:
                // Voパラのみ上昇量が一番多いのを選択
                suitableNum = targetSituNoArray[0];
                // Types 4 to 6 start from the first target and keep the first entry with the
                // highest single gain, so ties favour the earlier slot.
                for (int i = 0; i < targetSituNoArray.Length; i++)
                {
                    Debug.Log("Vo上昇量_" + (i + 1) + "番目。" + situIcons[targetSituNoArray[i]].situIconData.param1up);
                    tmp = situIcons[targetSituNoArray[i]].situIconData.param1up;

                    if (compareNum < tmp)
                    {
                        compareNum = tmp;
                        suitableNum = targetSituNoArray[i];
                    }
                }
                return suitableNum;
            case 5:
                // Acパラのみ上昇量が一番多いのを選択
                suitableNum = targetSituNoArray[0];
                for (int i = 0; i < targetSituNoArray.Length; i++)
                {
                    Debug.Log("Ac上昇量_" + (i + 1) + "番目。" + situIcons[targetSituNoArray[i]].situIconData.param1up);
                    // Type 5 compares param2up and type 6 param3up; the log lines print param1up.
                    tmp = situIcons[targetSituNoArray[i]].situIconData.param2up;

                    if (compareNum < tmp)
                    {
                        compareNum = tmp;
                        suitableNum = targetSituNoArray[i];
                    }
                }
                return suitableNum;
            case 6:
                // Seパラのみ上昇量が一番多いのを選択
                suitableNum = targetSituNoArray[0];
                for (int i = 0; i < targetSituNoArray.Length; i++)
                {
                    Debug.Log("Se上昇量_" + (i + 1) + "番目。" + situIcons[targetSituNoArray[i]].situIconData.param1up);
                    tmp = situIcons[targetSituNoArray[i]].situIconData.param3up;

                    if (compareNum < tmp)
                    {
                        compareNum = tmp;
                        suitableNum = targetSituNoArray[i];
                    }
                }
                return suitableNum;
            default:
                Debug.Log("オートモードで選択してる値が異常です");
                // Unknown types fall back to slot 1.
                return 1;
        }
    }

    public void ChangeAutoPrioritize()
    {
        // Inverts and saves the rare-first setting.
        SetAutoPriortize(!GetAutoPrioritize());
    }


    void SetAutoPriortize(bool isPrioritize)
    {
        // 設定を保存 1.保存 0.取得
        int num = isPrioritize ? 1 : 0;
        // Saves 1 or 0 under Impro_AutoMode_Prioritize and shows the matching on or off marker.
        PlayerPrefs.SetInt("Impro_AutoMode_Prioritize", num);

        prioritizeRareOn.SetActive(GetAutoPrioritize());
        prioritizeRareOff.SetActive(!GetAutoPrioritize());
    }

    bool GetAutoPrioritize()
    {
        // With no saved value, rare-first counts as on.
        bool numFlag = PlayerPrefs.GetInt("Impro_AutoMode_Prioritize", 1) == 1; // 1はデフォルト
        return numFlag;
    }


    /// <summary>
    /// オートの進行性 AC&レア演出
    /// </summary>
    /// <param name="typeNum"></param>
    public void SetAutoTypeNum(int typeNum)
    {
        // Caches the situation auto type, refreshes the button sprites and the menu description,
        // and saves it under Impro_AutoMode.
        autoTypeNum = typeNum;
        // 設定を切り替える
        SetSpriteBtns();
        // 左側のメニューの下の説明文
        menuWindow.ChangeSituDesc(autoTypeNum);
        
        PlayerPrefs.SetInt("Impro_AutoMode", autoTypeNum);

        Debug.Log("設定する autoTypeNum：" + autoTypeNum);
    }

    /// <summary>
    /// Loads the saved type once, defaulting to 1, while the cache is still 0.
    /// </summary>
    int GetAutoTypeNum()
    {

        if (autoTypeNum == 0)
        {
            autoTypeNum = PlayerPrefs.GetInt("Impro_AutoMode", 1); // 1はデフォルト
        }

        Debug.Log("現在の autoTypeNum：" + autoTypeNum);
       

        return autoTypeNum;
    }

    /// <summary>
    /// Each auto button receives the selected type to pick its sprite.
    /// </summary>
    void SetSpriteBtns()
    {
        for (int i = 0; i < autoBtns.Length; i++)
        {
            autoBtns[i].SetSprite(autoTypeNum);
        }
    }

    /// <summary>
    /// オート機能の進行性 アドリブチャレンジ
    /// </summary>
    /// <param name="typeNum"></param>
    public void SetAutoAcTypeNum(int typeNum)
    {
        // Caches and saves the adlib auto type the same way, under Impro_AutoMode_Ac.
        autoAcTypeNum = typeNum;
        SetSpriteAcBtns();
        menuWindow.ChangeAcChoiceDesc(autoAcTypeNum);
        PlayerPrefs.SetInt("Impro_AutoMode_Ac", autoAcTypeNum);
        Debug.Log("設定する autoAcTypeNum：" + autoAcTypeNum);
    }

    /// <summary>
    /// Lazy load with a default of 1, mirroring GetAutoTypeNum.
    /// </summary>
    int GetAutoAcTypeNum()
    {
        if (autoAcTypeNum == 0)
        {
            autoAcTypeNum = PlayerPrefs.GetInt("Impro_AutoMode_Ac", 1); // 1はデフォルト
        }

        Debug.Log("現在の autoAcTypeNum：" + autoAcTypeNum);
        return autoAcTypeNum;
    }

    /// <summary>
    /// Each adlib auto button receives the selected type to pick its sprite.
    /// </summary>
    void SetSpriteAcBtns()
    {
        for (int i = 0; i < autoAcBtns.Length; i++)
        {
            autoAcBtns[i].SetSprite(autoAcTypeNum);
        }
    }



    // オートの機能追加 チェックボックス
    void InitAutoAcCheck()
    {
        // Lets each adlib cost checkbox set itself up.
        for (int i = 0; i < autoAcChecks.Length; i++)
        {
            autoAcChecks[i].Init();
        }
    }

    /// <summary>
    /// Reads the per-currency auto setting under the enum member's name; a missing value counts as
    /// off.
    /// </summary>
    bool GetAcChallengeFlag(ChallengeAcCostType costType)
    {
        bool numFlag = PlayerPrefs.GetInt(costType.ToString(), 0) == 1; // 0デフォルト
        return numFlag;
    }
    #endregion

    #region フィーバー処理



    /// <summary>
    /// Adds upAmount / 1000 to the fever gauge fill; a gain of 250 adds 0.25, and Image.fillAmount
    /// stays within 0 to 1.
    /// </summary>
    public void IncreaseFeverCount(int upAmount)
    {

        float increasePer = (float)upAmount / 1000;
        Debug.Log("Feverゲージの増加割合：" + increasePer);

        // The end-value argument is an assignment, so fillAmount already holds the new value when
        // the 0.8 s tween is created.
        DOTween.To
        (
            () => feverCombineIcon.fillAmount,//取得
            x => feverCombineIcon.fillAmount = x,//設定
            feverCombineIcon.fillAmount = feverCombineIcon.fillAmount + increasePer, 0.8f
        );
    }

    /// <summary>
    /// Counts one more happy icon and flies it to the next free slot. On arrival it is reparented
    /// under happyIconsParent, keeping its world position, with scale and size reset.
    /// </summary>
    public void IncreaseHappyCount(FeverHappyIcon icon, float duration)
    {
        _currentHappyCount++;
        // The target is read before SetHappyIcon fills the slot, so the movement and the stored
        // slot agree.
        icon.transform.DOMoveY(GetNextHappyIconPos().y, duration).SetEase(Ease.OutBack);
        icon.transform.DOMoveX(GetNextHappyIconPos().x, duration).SetEase(Ease.InSine)
            .OnComplete(() =>
            {
                // 親を別のオブジェクトに変更
                icon.transform.SetParent(happyIconsParent, true);
                // Scale is reset after reparenting, and SetNativeSize sizes the image to its
                // sprite.
                icon.transform.localScale = Vector2.one;
                icon.image.SetNativeSize();
            });
        SetHappyIcon(icon);
    }

    /// <summary>
    /// Fades every banner out, then shows the switch banner and optionally a second banner. Without
    /// a second banner the happy timer is hidden.
    /// </summary>
    void setBanner(ref int _switchID_, ref bool isOtherBanner, ref int otherBannerID)
    {

        for (int i = 0; i < m_switchBanner.Length; i++)
        {
            m_switchBanner[i].GetComponent<CanvasGroup>().DOFade(0, 0.3f);
        }

        // Only the shown banners are activated; the others are faded but stay active.
        m_switchBanner[_switchID_].gameObject.SetActive(true);
        m_switchBanner[_switchID_].GetComponent<CanvasGroup>().DOFade(1, 0.3f);
        if (isOtherBanner)
        {
            m_switchBanner[otherBannerID].gameObject.SetActive(true);
            m_switchBanner[otherBannerID].GetComponent<CanvasGroup>().DOFade(1, 0.3f);
        }
        else
        {
            happyTime.gameObject.SetActive(false);
        }



    }

    /// <summary>
    /// Fades out heaven and euphoria, then returns both sides to their normal banners.
    /// </summary>
    void resetBanner()
    {
        Debug.Log("reset banner ");
        m_switchBanner[4].GetComponent<CanvasGroup>().DOFade(0, 0.3f);
        m_switchBanner[5].GetComponent<CanvasGroup>().DOFade(0, 0.3f);

        resetFever();
        resetHappy();



    }

    /// <summary>
    /// Deactivates super fever banner 2 and shows normal fever banner 0.
    /// </summary>
    void resetFever()
    {
        Debug.Log("reset fever ");
        m_switchBanner[2].gameObject.SetActive(false);
        m_switchBanner[2].GetComponent<CanvasGroup>().DOFade(0, 0.3f).OnComplete(() =>
        {
        });

        m_switchBanner[0].gameObject.SetActive(true);
        m_switchBanner[0].GetComponent<CanvasGroup>().DOFade(1, 0.3f).OnComplete(() =>
        {
        });
    }

    /// <summary>
    /// Deactivates super happy banner 3, shows normal happy banner 1 and reactivates any of its
    /// children that were switched off.
    /// </summary>
    void resetHappy()
    {
        Debug.Log("reset happy ");
        m_switchBanner[3].gameObject.SetActive(false);
        m_switchBanner[3].GetComponent<CanvasGroup>().DOFade(0, 0.3f).OnComplete(() =>
        {
        });

        m_switchBanner[1].gameObject.SetActive(true);
        m_switchBanner[1].GetComponent<CanvasGroup>().DOFade(1, 0.3f).OnComplete(() =>
        {
        });

        // リセットする
        int happyChildCount = m_switchBanner[1].transform.childCount;
        // Children already active are left as they are.
        for (int i = 0; i < happyChildCount; i++)
        {
            Transform child = m_switchBanner[1].transform.GetChild(i);
            if (child == null)
            {
                continue;
            }
            if (child.gameObject.activeSelf)
            {
                continue;
            }
            child.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// The curtain object blocks the screen while active.
    /// </summary>
    public void SetCurtainState(bool flag)
    {
        m_curtain.SetActive(flag);
    }

    /// <summary>
    /// Seeds the happy count and creates one icon per collected clover from the template, placing
    /// each with a zero duration.
    /// </summary>
    public void SetHappyCount(int initHappyCount)
    {
        _currentHappyCount = initHappyCount;
        Debug.Log("init me " + _currentHappyCount);

        for (int i = 0; i < initHappyCount; i++)
        {
            FeverHappyIcon feverhappyIcon = Instantiate(happyIcon);
            feverhappyIcon.transform.SetParent(happyIcon.transform.parent, false);
            feverhappyIcon.gameObject.SetActive(true);
            // Each call also increments _currentHappyCount, so after this loop the count is twice
            // initHappyCount.
            IncreaseHappyCount(feverhappyIcon, 0);
        }
    }

    /// <summary>
    /// 次のHappyアイコンの位置を取得
    /// </summary>
    /// <returns></returns>
    Vector3 GetNextHappyIconPos()
    {
        // Uses the world position of the slot target chosen by GetNextHappyIconNum.
        var pos = pos_happyIcon[GetNextHappyIconNum()].position;
        return pos;

    }

    void SetHappyIcon(FeverHappyIcon happyIcon)
    {
        Debug.Log(GetNextHappyIconNum() + " 番目にハッピーアイコンをセットします");
        // Stores the icon in the first free slot.
        happyIcons[GetNextHappyIconNum()] = happyIcon;
    }

    /// <summary>
    /// Returns the first empty slot after a filled run: slot 0 when empty, otherwise the slot after
    /// the last filled one. For example [a, b, empty] gives 2.
    /// </summary>
    int GetNextHappyIconNum()
    {
        if (happyIcons[0] == null)
        {
            return 0;
        }
        for (int i = 0; i < happyIcons.Length - 1; i++)
        {
            if (happyIcons[i] != null && happyIcons[i + 1] == null)
            {
                return i + 1;
            }
        }
        // When all three slots are filled it logs an error and returns 1.
        Debug.LogError("happyIconNumで異常");
        return 1;
    }

    /// <summary>
    /// フィバーモードの開始や終了を切り替える。
    /// </summary>
    /// <param name="isStart"></param>
    /// <returns></returns>
    public IEnumerator ChangeModeFever(bool isStart)
    {
        // The gauge empties at once; the frame and timer swap happens at the peak of the overlay
        // flash.
        feverCombineIcon.fillAmount = 0;
        imgAdditive_FeverGage.DOFade(1, 0.5f).OnComplete(() =>
        {
            // Starting hides the gauge frames and shows the timer, ending does the opposite, and
            // both hide the gauge pieces.
            feverIconFramesParent.gameObject.SetActive(!isStart);
            feverTime.gameObject.SetActive(isStart);
            imgAdditive_FeverGage.DOFade(0, 0.5f);
            for (int i = 0; i < _feverGage.Length; i++)
            {
                _feverGage[i].gameObject.SetActive(false);
            }


        });
        bool isFinish = false;

        if (isStart)
        {
            Debug.Log("フィーバー状態になった！");

            // The fever effect's first callback ends the wait; the second plays the fever sound
            // and voice 430.
            effectManager.GenerateEffect(ImproEffectManager.EffectState.Fever, () =>
            {
                isFinish = true;
            }, () =>
            {
                string fileName = "fever";
                PlaySE(ref fileName);
                StartCoroutine(ImproCharacter.Instance.PlayCharacterVoice(430, 1));
            }
            );
        }

        yield return new WaitUntil(() => isFinish);


        yield return null;
    }

    /// <summary>
    /// Resumes the happy or fever effect with the seconds still left on its countdown.
    /// </summary>
    public void ResetHappyOrFeverEffect(bool isHappy)
    {
        if (isHappy)
        {
            effectManager.RestoreEffect(ImproEffectManager.EffectState.Happy, _happySeconds);
        }
        else
        {
            effectManager.RestoreEffect(ImproEffectManager.EffectState.Fever, _feverSeconds);
        }
    }

    // アドブを解していざスーパーフィーバーへ

    public void SetSuperFeverBanner()
    {
        // Shows super fever banner 2 paired with banner 1 when happy is normal or absent, or
        // banner 3 when happy is super.
        int _switchID_fever = 2;
        bool isOtherBanner_fever = true;
        int otherBannerId_fever = 0;

        int isCurrentHappy = takeData.TakeInt("PlayerGameInfo", "G1HappyStatusCode");

        // Marks the super fever banner state that Update clears when the countdown ends.
        isCurrentFeverTime = true;

        Debug.Log("is current happy ? " + isCurrentHappy);

        feverTime.gameObject.GetComponent<RectTransform>().localPosition = new Vector2(m_feverTimeOrgPos.x + 28, m_feverTimeOrgPos.y);

        if (isCurrentHappy == 1)
        {
            otherBannerId_fever = 1;
        }
        else if (isCurrentHappy == 2)
        {
            otherBannerId_fever = 3;
        }
        else if (isCurrentHappy == 0)
        {
            otherBannerId_fever = 1;
        }


        // Restarts the fever countdown from the stored end time before the banner changes.
        setTimeFever();

        setBanner(ref _switchID_fever, ref isOtherBanner_fever, ref otherBannerId_fever);

        effectManager.RestoreEffect(ImproEffectManager.EffectState.SuperFever, _feverSeconds);



    }


    /// <summary>
    /// フィーバーゲージの演出
    /// </summary>
    /// <returns></returns>
    public IEnumerator PlaySuperFever(bool isHeaven)
    {
        // Sets the super fever banner and timer first, then plays the effect.
        SetSuperFeverBanner();

        Debug.Log("play super fever");

        bool isFinish = false;

        // Without heaven it waits for the effect and plays voice 432. With heaven it only plays
        // the sound and waits 1 s, since heaven follows.
        if (!isHeaven)
        {

            effectManager.GenerateEffect(ImproEffectManager.EffectState.SuperFever, () =>
            {
                isFinish = true;
            }, () =>
            {
                string fileName = "super_fever";
                PlaySE(ref fileName);
                StartCoroutine(ImproCharacter.Instance.PlayCharacterVoice(432, 1));
            }
            );

            yield return new WaitUntil(() => isFinish);

        }
        else
        {
            effectManager.GenerateEffect(ImproEffectManager.EffectState.SuperFever, () =>
            {
                isFinish = true;
            },() =>
            {
                string fileName = "super_fever";
                PlaySE(ref fileName);
                
            });

            yield return new WaitForSeconds(1);
        }
    }

    // アドブを解していざAHAPPY

    public void SetHeavenBanner()
    {
        // Heaven shows banner 4 alone, which also hides the happy timer.
        isCurrentHeaven = true;

        int _switchID_fever = 4;
        bool isOtherBanner_fever = false;
        int otherBannerId_fever = 0;

        // Heaven times off the fever end time.
        setTimeFever();

        setBanner(ref _switchID_fever, ref isOtherBanner_fever, ref otherBannerId_fever);

        // Both super effects resume on the fever countdown.
        effectManager.RestoreEffect(ImproEffectManager.EffectState.SuperFever, _feverSeconds);
        effectManager.RestoreEffect(ImproEffectManager.EffectState.SuperHappy, _feverSeconds);


    }

    /// <summary>
    /// フィーバーゲージの演出
    /// </summary>
    /// <returns></returns>
    public IEnumerator PlayerHeaven()
    {

        // Sets the heaven banner, then plays the heaven effect with its sound and voice 434 and
        // waits for it to end.
        SetHeavenBanner();

        bool isFinish = false;

        effectManager.GenerateEffect(ImproEffectManager.EffectState.Heaven, () =>
        {
            isFinish = true;
        }, () =>
        {
            string fileName = "heven";
            PlaySE(ref fileName);
            StartCoroutine(ImproCharacter.Instance.PlayCharacterVoice(434, 1));
        }
        );

        yield return new WaitUntil(() => isFinish);
    }


    public void SetSuperHappyBanner()
    {
        // Marks super happy and moves the happy timer 25 units right.
        isCurrentHappyTime = true;
        happyTime.gameObject.GetComponent<RectTransform>().localPosition = new Vector2(m_happyTimeOrgPos.x + 25, m_happyTimeOrgPos.y);

        int _switchID_happy = 3;
        bool isOtherBanner_happy = true;
        int otherBannerId_happy = 0;

        // Banner 3 is paired with 0 when fever is normal or absent and with 2 when fever is super.
        int isCurrentFever = takeData.TakeInt("PlayerGameInfo", "G1FeverStatusCode");

        Debug.Log("is current fever ? " + isCurrentFever);
        if (isCurrentFever == 1)
        {
            otherBannerId_happy = 0;
        }
        else if (isCurrentFever == 2)
        {
            otherBannerId_happy = 2;
        }
        else if (isCurrentFever == 0)
        {
            otherBannerId_happy = 0;
        }

        // Restarts the happy countdown from the stored end time.
        setTimeHappy();

        setBanner(ref _switchID_happy, ref isOtherBanner_happy, ref otherBannerId_happy);

        effectManager.RestoreEffect(ImproEffectManager.EffectState.SuperHappy, _happySeconds);

    }

    /// <summary>
    /// ハッピーゲージの演出
    /// </summary>
    /// <returns></returns>
    public IEnumerator PlaySuperHappy(bool isHeaven)
    {
        Debug.Log("play super happy");

        // Sets the super happy banner first. Without heaven it waits for the effect and plays
        // voice 433, otherwise it waits only 1 s.
        SetSuperHappyBanner();

        bool isFinish = false;

        if (!isHeaven)
        {
            effectManager.GenerateEffect(ImproEffectManager.EffectState.SuperHappy, () =>
            {
                isFinish = true;
            },() =>
            {
                string fileName = "super_happy";
                PlaySE(ref fileName);
                StartCoroutine(ImproCharacter.Instance.PlayCharacterVoice(433, 1));
            }
            );

            yield return new WaitUntil(() => isFinish);
        }
        else
        {
            effectManager.GenerateEffect(ImproEffectManager.EffectState.SuperHappy, () =>
            {
                isFinish = true;
            }, () =>
            {
                string fileName = "super_happy";
                PlaySE(ref fileName);
            }
           );

            yield return new WaitForSeconds(1);
        }
    }

    public void SetEuphoriaBanner()
    {
        // Euphoria shows banner 5 alone on the fever countdown, with the timer text shifted 28
        // units.
        isCurrentEuphoria = true;

        int _switchID_happy = 5;
        bool isOtherBanner_happy = false;
        int otherBannerId_happy = 0;

        feverTime.gameObject.GetComponent<RectTransform>().localPosition = new Vector2(m_feverTimeOrgPos.x + 28, m_feverTimeOrgPos.y);

        setTimeFever();
        setBanner(ref _switchID_happy, ref isOtherBanner_happy, ref otherBannerId_happy);
        effectManager.RestoreEffect(ImproEffectManager.EffectState.Euphoria, _feverSeconds);

    }

    public IEnumerator PlayEuphoria()
    {
        // Sets the euphoria banner, then plays the effect; its start callback also switches to the
        // fever BGM.
        SetEuphoriaBanner();

        bool isFinish = false;

        effectManager.GenerateEffect(ImproEffectManager.EffectState.Euphoria, () =>
        {
            isFinish = true;
        },() =>
        {
            string fileName = "euphoria";
            PlaySE(ref fileName);
            StartCoroutine(ImproCharacter.Instance.PlayCharacterVoice(435, 1));

            string BGM_Filename_fever = "impro_fever_bgm";

            PlayBGM(ref BGM_Filename_fever);
        }
        );

        yield return new WaitUntil(() => isFinish);

    }


    /// <summary>
    /// ハッピーモードの開始や終了を切り替える。
    /// </summary>
    /// <param name="isStart"></param>
    /// <returns></returns>
    public IEnumerator ChangeModeHappy(bool isStart)
    {

        // Clears the three happy slots so later icons start again from slot 0.
        for (int i = 0; i < happyIcons.Length; i++)
        {
            happyIcons[i] = null;
        }

        // Flashes the overlay and, at its peak, swaps the clover frames for the timer (or back)
        // before fading out.
        imgAdditive_HappyGage.DOFade(1, 0.5f).OnComplete(() =>
        {
            happyIconFramesParent.gameObject.SetActive(!isStart);
            happyTime.gameObject.SetActive(isStart);
            imgAdditive_HappyGage.DOFade(0, 0.5f);

        });

        //ハッピー前の画像を削除
        foreach (Transform child in happyIconsParent)
        {
            // Destroys the collected happy icons, which are now children of happyIconsParent.
            Destroy(child.gameObject);

        }

        bool isFinish = false;


        if (isStart)
        {

            // Only a start plays the happy effect; its second callback plays the sound and voice
            // 431.
            effectManager.GenerateEffect(ImproEffectManager.EffectState.Happy, () =>
            {
                isFinish = true;
            }, () =>
            {
                string fileName = "happy";
                PlaySE(ref fileName);
                StartCoroutine(ImproCharacter.Instance.PlayCharacterVoice(431, 1));
            }
            );

        }


        yield return new WaitUntil(() => isFinish);

        yield return null;
    }



    #endregion

    #region 過去ImproSceneManagerの処理

    /// <summary>
    /// 指定したImageの画像を切り替える
    /// </summary>
    /// <param name="image"></param>
    /// <param name="fileName"></param>
    public void ChangeImage(Image image, string fileName, UnityAction callback = null, bool isPreClear = true)
    {
        // With isPreClear the image is set to white both before and after the sprite arrives.
        if (isPreClear)
        {
            image.color = Color.white;
        }
        // The sprite is assigned in the load callback, so the new picture appears only once
        // loading finishes; the callback, if given, runs after that.
        SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite(fileName, (obj) =>
        {
            image.sprite = obj;
            if (isPreClear)
            {
                image.color = Color.white;
            }
            if (callback != null)
            {
                callback();
            }
        });
    }
    #endregion

    // シーンが切り替わるまでしばらく揺らす
    public void ShakeCamera()
    {
        // Moves each target up to local Y 5, then down to -8, then snaps it to the local origin,
        // about 0.2 s in all.
        for (int i = 0; i < _movingCameraEffect.Length; i++)
        {
            // Each callback gets its own copy of the index to use.
            int n = i;
            _movingCameraEffect[n].DOLocalMoveY(5, 0.1f).OnComplete(() =>
            {
                _movingCameraEffect[n].DOLocalMoveY(-8, 0.1f).OnComplete(() =>
                 {
                     // Ends at Vector2.zero, so these targets must rest at their local origin.
                     _movingCameraEffect[n].localPosition = Vector2.zero;
                 });
            });
        }
    }

    #region チュートリアル演出

    // チュートリアルの処理。出現条件の当たり判定　の初期化処理：シーン初期化で
    IEnumerator Tutorial_Check_Start()
    {
        // A saved 0, which is also the default, means the tutorial has not been seen. The flag is
        // saved before it plays, so an interrupted tutorial does not play again.
        bool isDisp = PlayerPrefs.GetInt("Impro_Tutorial_Start", 0) == 0; // 0ならチュートリアル出す。

        if (isDisp)
        {
            PlayerPrefs.SetInt("Impro_Tutorial_Start", 1);

            // 会話劇
            yield return StartCoroutine(Tutorial_Start_01());
            // 本演劇がスライド画像
            yield return StartCoroutine(Tutorial_Start_02());
        }

        yield return null;
    }

    // チュートリアル分①：インプロの説明  
    IEnumerator Tutorial_Start_01()
    {
        // KyaraDialogueInfo is a struct, so each Add stores a copy and reusing dum for the next
        // line does not change earlier entries.
        List<KyaraDialogueInfo> info = new List<KyaraDialogueInfo>();
        KyaraDialogueInfo dum = default(KyaraDialogueInfo);


        dum.kyara_serifu = "おーっす、うまくやってるな？\nいいねぇ\n生徒たちの目が輝いてるぜ";
        dum.kyara_img_name = "tutorial_chara_8";
        dum.kyara_audio_name = "alt_voice_chara_30_8";
        info.Add(dum);

        dum.kyara_serifu = "インプロってのは\n" + IFCode.ReturnColorStringPink("お題だけ決まった、台本のない\n演劇") + "。演技をするにしても\nどんな" + IFCode.ReturnColorStringPink("シチュエーション") + "で演じるか\nが大事になるんだ";
        dum.kyara_img_name = "tutorial_chara_3";
        // An empty audio name is used for lines without voice.
        dum.kyara_audio_name = "";
        info.Add(dum);

        dum.kyara_serifu = "そこでだ。勉強がてら\n特待生が" + IFCode.ReturnColorStringPink("指示") + "してみてほしい。\nなーに\nそんなに難しいことじゃない";
        dum.kyara_img_name = "tutorial_chara_8";
        dum.kyara_audio_name = "alt_voice_chara_30_4";
        info.Add(dum);

        dum.kyara_serifu = "まずは\n下に" + IFCode.ReturnColorStringPink("５つのボタン") + "があるな？\nこれが、生徒たちが即興で\n演じることになる\n" + IFCode.ReturnColorStringPink("シチュエーション") + "だ";
        dum.kyara_img_name = "tutorial_chara_8";
        dum.kyara_audio_name = "";
        info.Add(dum);

        dum.kyara_serifu = "下にある" + IFCode.ReturnColorStringPink("ボタン") + "……\nつまり" + IFCode.ReturnColorStringPink("シチュエーション") + "を\n一つ、\n特待生が指示してくれ";
        dum.kyara_img_name = "tutorial_chara_3";
        dum.kyara_audio_name = "alt_voice_chara_30_10";
        info.Add(dum);

        dum.kyara_serifu = "どの" + IFCode.ReturnColorStringPink("シチュエーション") + "を\n選んでも実力は伸びる。\n安心して、特待生の好きなものを\n選んでいい";
        dum.kyara_img_name = "tutorial_chara_8";
        dum.kyara_audio_name = "alt_voice_chara_30_11";
        info.Add(dum);

        // Waits until the dialogue controller reports it has finished.
        yield return StartCoroutine(OpenSensei(info));
    }

    // チュートリアル分②：インプロの説明
    IEnumerator Tutorial_Start_02()
    {
        // Slides are shown in the order added.
        List<string> slideFileNameList = new List<string>();

        //追加するスライド画像のファイル名を記述
        slideFileNameList.Add("tutorial_impro_3");
        slideFileNameList.Add("tutorial_impro_4");
        slideFileNameList.Add("tutorial_impro_5");

        yield return StartCoroutine(OpenSlide(slideFileNameList));
    }









    /// <summary>
    /// 選択肢をタップした後の進行性とか
    /// </summary>
    /// <returns></returns>
    // チュートリアルの処理。出現条件の当たり判定　の初期化処理：シーン初期化で
    IEnumerator Tutorial_Check_Choice()
    {
        // Shown once, after the first decision, using the same save-before-show rule.
        bool isDisp = PlayerPrefs.GetInt("Impro_Tutorial_Choice", 0) == 0; // 0ならチュートリアル出す。

        if (isDisp)
        {
            PlayerPrefs.SetInt("Impro_Tutorial_Choice", 1);

            // チュートリアル分③：インプロの説明
            yield return StartCoroutine(Tutorial_Choice_01());

            // チュートリアル分④：インプロの信仰。１回ティーチャーの画面を閉じる
            yield return StartCoroutine(Tutorial_Choice_02());
        }
        yield return null;
    }

    // チュートリアル分③：インプロの説明
    IEnumerator Tutorial_Choice_01()
    {
        List<KyaraDialogueInfo> info = new List<KyaraDialogueInfo>();
        KyaraDialogueInfo dum = default(KyaraDialogueInfo);

        dum.kyara_serifu = "よーし、\n順調順調。\nさすが特待生、\n飲み込みが早い";
        dum.kyara_img_name = "tutorial_chara_8";
        dum.kyara_audio_name = "alt_voice_chara_30_11";
        info.Add(dum);

        dum.kyara_serifu = "このあと\n特待生が選んだ\n" + IFCode.ReturnColorStringPink("シチュエーション") + "に合わせて\n生徒が\n" + IFCode.ReturnColorStringPink("即興") + "で役を演じるぞ";
        dum.kyara_img_name = "tutorial_chara_8";
        dum.kyara_audio_name = "";
        info.Add(dum);

        dum.kyara_serifu = "……ん。\n大事なことを\n伝え忘れていた";
        dum.kyara_img_name = "tutorial_chara_3";
        dum.kyara_audio_name = "alt_voice_chara_30_11";
        info.Add(dum);

        dum.kyara_serifu = "生徒の能力を大まかに分けると\n" + IFCode.ReturnColorStringPink("「ボーカル(Vo)」\n「アクター(Ac)」\n「センス(Se)」") + "\nの３種類に分かれている";
        dum.kyara_img_name = "tutorial_chara_3";
        dum.kyara_audio_name = "";
        info.Add(dum);

        dum.kyara_serifu = "ボタンの" + IFCode.ReturnColorStringPink("色") + "は、\n３つの能力のうち、\n" + IFCode.ReturnColorStringPink("最も伸びやすいもの") + "の\n色になっている";
        dum.kyara_img_name = "tutorial_chara_3";
        dum.kyara_audio_name = "";
        info.Add(dum);

        dum.kyara_serifu = "例えば" + IFCode.ReturnColorStringPink("赤色のボタン") + "を選ぶと\n" + IFCode.ReturnColorStringPink("生徒のボーカル") + "の能力が\n伸びやすいんだ。";
        dum.kyara_img_name = "tutorial_chara_3";
        dum.kyara_audio_name = "alt_voice_chara_30_13";
        info.Add(dum);

        dum.kyara_serifu = "要は、選んだ\n" + IFCode.ReturnColorStringPink("シチュエーション") + "によって\n力の伸び方が変わるってこと。";
        dum.kyara_img_name = "tutorial_chara_3";
        dum.kyara_audio_name = "alt_voice_chara_30_11";
        info.Add(dum);

        dum.kyara_serifu = "実践だと思って、\n生徒たちの" + IFCode.ReturnColorStringPink("能力") + "が\n上がるのを見ていってくれ。\nいいな、千里の道も一歩からだ。\nグッドラック！";
        dum.kyara_img_name = "tutorial_chara_3";
        dum.kyara_audio_name = "";
        info.Add(dum);

        // Waits until the dialogue closes before the highlight step.
        yield return StartCoroutine(OpenSensei(info));
    }

    // チュートリアル分④：インプロの説明(選択肢 見方)
    IEnumerator Tutorial_Choice_02()
    {
        // チュートリアルらしく光らせよう
        int tmpCurtainLayer = tutorialCurtain.sortingOrder;
        // Raises the curtain to 9999 and the highlighted object to 10000 so the highlight draws
        // above the curtain.
        tutorialCurtain.sortingOrder = 9999;
        tutorialCurtain.gameObject.SetActive(true);
        tutoChoinceArrow.SetActive(true);
        int tmpObjLayer = emphasisObj.sortingOrder;
        emphasisObj.sortingOrder = 10000;

        // After 1.5 s the original sorting orders are restored and the curtain and arrow hidden.
        yield return new WaitForSeconds(1.5f);
        tutorialCurtain.sortingOrder = tmpCurtainLayer;
        emphasisObj.sortingOrder = tmpObjLayer;

        tutorialCurtain.gameObject.SetActive(false);
        tutoChoinceArrow.SetActive(false);
    }






    #region フィーバー


    // チュートリアルの処理。出現条件の当たり判定　の初期化処理：シーン初期化で
    IEnumerator Tutorial_Check_Fever()
    {
        // Shown once, on the first fever start.
        bool isDisp = PlayerPrefs.GetInt("Impro_Tutorial_Fever", 0) == 0; // 0ならチュートリアル出す。

        if (isDisp)
        {
            PlayerPrefs.SetInt("Impro_Tutorial_Fever", 1);

            // チュートリアル分⑤⑥：インプロの説明
            yield return StartCoroutine(Tutorial_Fever_01());

            yield return StartCoroutine(Tutorial_Fever_02());
        }

        yield return null;
    }

    // チュートリアル分⑤⑥：インプロの説明(フィーバー介入時1発目 会話劇)
    IEnumerator Tutorial_Fever_01()
    {
        // Same struct reuse pattern as the other dialogue builders.
        List<KyaraDialogueInfo> info = new List<KyaraDialogueInfo>();
        KyaraDialogueInfo dum = default(KyaraDialogueInfo);

        dum.kyara_serifu = "おー、よくやった！\n特待生のおかげで\n生徒たちが" + IFCode.ReturnColorStringPink("フィーバー") + "……\n要するにテンションが高い状態に\n入ったようだな";
        dum.kyara_img_name = "tutorial_chara_5";
        dum.kyara_audio_name = "alt_voice_chara_30_8";
        info.Add(dum);

        dum.kyara_serifu = "左上に" + IFCode.ReturnColorStringPink("５つのダイヤ") + "\nがあるだろ？\nこれがインプロ中に溜まると\n" + IFCode.ReturnColorStringPink("フィーバー状態") + "になるんだ";
        dum.kyara_img_name = "tutorial_chara_1";
        dum.kyara_audio_name = "";
        info.Add(dum);

        dum.kyara_serifu = "" + IFCode.ReturnColorStringPink("フィーバーモード") + "では\n生徒の力はぐんぐん伸びるし\n" + IFCode.ReturnColorStringPink("アイテム") + "もたくさんもらえる\nまさにいいことだらけってことだ";
        dum.kyara_img_name = "tutorial_chara_1";
        dum.kyara_audio_name = "alt_voice_chara_30_11";
        info.Add(dum);

        dum.kyara_serifu = "フィーバーの" + IFCode.ReturnColorStringPink("もっと上") + "は\nあるのかって…？\nさっすが特待生、\n目の付けどころが鋭いな…";
        dum.kyara_img_name = "tutorial_chara_3";
        dum.kyara_audio_name = "alt_voice_chara_30_9";
        info.Add(dum);

        dum.kyara_serifu = "" + IFCode.ReturnColorStringPink("フィーバー中") + "に\n" + IFCode.ReturnColorStringPink("特定のアドリブチャンス") + "に\n成功すると、生徒たちの\nテンションも最高潮の\n" + IFCode.ReturnColorStringPink("ユーフォリア") + "が待っている！";
        dum.kyara_img_name = "tutorial_chara_1";
        dum.kyara_audio_name = "";
        info.Add(dum);

        dum.kyara_serifu = "" + IFCode.ReturnColorStringPink("ユーフォリア") + "になると\n能力の上がり方や\nアイテムドロップ率が" + IFCode.ReturnColorStringPink("３倍") + "に…\nま、詳しくは\n" + IFCode.ReturnColorStringPink("なってのお楽しみ") + "だ";
        dum.kyara_img_name = "tutorial_chara_1";
        dum.kyara_audio_name = "alt_voice_chara_30_11";
        info.Add(dum);


        dum.kyara_serifu = "……ただし！\n" + IFCode.ReturnColorStringPink("10分の時間制限") + "があるから\n注意しろよ";
        dum.kyara_img_name = "tutorial_chara_1";
        dum.kyara_audio_name = "";
        info.Add(dum);

        yield return StartCoroutine(OpenSensei(info));
    }

    /// <summary>
    /// Three fever slides follow the dialogue.
    /// </summary>
    IEnumerator Tutorial_Fever_02()
    {
        List<string> slideFileNameList = new List<string>();

        //追加するスライド画像のファイル名を記述
        slideFileNameList.Add("tutorial_impro_6");
        slideFileNameList.Add("tutorial_impro_7");
        slideFileNameList.Add("tutorial_impro_8");

        yield return StartCoroutine(OpenSlide(slideFileNameList));
    }




    #endregion





    #region ハッピー

    // チュートリアルの処理。出現条件の当たり判定　の初期化処理：シーン初期化で
    IEnumerator Tutorial_Check_Happy()
    {
        // Shown once, on the first happy start.
        bool isDisp = PlayerPrefs.GetInt("Impro_Tutorial_Happy", 0) == 0; // 0ならチュートリアル出す。

        if (isDisp)
        {
            PlayerPrefs.SetInt("Impro_Tutorial_Happy", 1);

            // チュートリアル分⑦⑧⑨：インプロの説明
            yield return StartCoroutine(Tutorial_Happy_01());

            yield return StartCoroutine(Tutorial_Happy_02());
        }
        yield return null;
    }

    // チュートリアル分⑦⑧⑨：インプロの説明(ハッピー介入時1発目 会話劇)
    IEnumerator Tutorial_Happy_01()
    {
        // Same struct reuse pattern as the other dialogue builders.
        List<KyaraDialogueInfo> info = new List<KyaraDialogueInfo>();
        KyaraDialogueInfo dum = default(KyaraDialogueInfo);

        dum.kyara_serifu = "さすが、特待生だな\n生徒たちが" + IFCode.ReturnColorStringPink("ハッピー") + "…つまり\n恍惚感でいっぱいの\n状態になったようだぜ";
        dum.kyara_img_name = "tutorial_chara_5";
        dum.kyara_audio_name = "alt_voice_chara_30_4";
        info.Add(dum);

        dum.kyara_serifu = "左上に" + IFCode.ReturnColorStringPink("クローバー") + "があるだろ？\nあれは" + IFCode.ReturnColorStringPink("ハッピークローバー") + "だ。\nインプロ中に、\nこのクローバーが３つ集まると\n" + IFCode.ReturnColorStringPink("ハッピー") + "状態になるんだ";
        dum.kyara_img_name = "tutorial_chara_3";
        dum.kyara_audio_name = "alt_voice_chara_30_10";
        info.Add(dum);

        dum.kyara_serifu = "ハッピーでは、\nインプロで使う体力が減るぞ\n" + IFCode.ReturnColorStringPink("ハッピー中") + "に\n" + IFCode.ReturnColorStringPink("特定のアドリブチャンス") + "に\n成功し続けると";
        dum.kyara_img_name = "tutorial_chara_3";
        dum.kyara_audio_name = "";
        info.Add(dum);

        dum.kyara_serifu = "もっと上…" + IFCode.ReturnColorStringPink("スーパーハッピー") + "や\n" + IFCode.ReturnColorStringPink("ユーフォリア") + "状態になる。\n……しっかし" + IFCode.ReturnColorStringPink("ユーフォリア") + "とは…\n懐かしい響きだな";
        dum.kyara_img_name = "tutorial_chara_5";
        dum.kyara_audio_name = "alt_voice_chara_30_11";
        info.Add(dum);

        yield return StartCoroutine(OpenSensei(info));

    }

    /// <summary>
    /// Three happy slides follow the dialogue.
    /// </summary>
    IEnumerator Tutorial_Happy_02()
    {
        List<string> slideFileNameList = new List<string>();

        //追加するスライド画像のファイル名を記述
        slideFileNameList.Add("tutorial_impro_9");
        slideFileNameList.Add("tutorial_impro_10");
        slideFileNameList.Add("tutorial_impro_11");

        yield return StartCoroutine(OpenSlide(slideFileNameList));
    }




    #endregion





    #region アドリブチャンス

    /// <summary>
    /// Shown once, on the first adlib chance, before any auto step.
    /// </summary>
    IEnumerator Tutorial_Check_AC()
    {
        bool isDisp = PlayerPrefs.GetInt("Impro_Tutorial_AC", 0) == 0; // 0ならチュートリアル出す。

        if (isDisp)
        {
            PlayerPrefs.SetInt("Impro_Tutorial_AC", 1);

            // チュートリアル分⑩⑪: ACの説明
            yield return StartCoroutine(Tutorial_AC_01());

            // チュートリアル分⑬:アドリブチャンスの結果の　見方
            yield return StartCoroutine(Tutorial_AC_02());
        }
        yield return null;
    }

    /// <summary>
    /// Same struct reuse pattern as the other dialogue builders.
    /// </summary>
    IEnumerator Tutorial_AC_01()
    {
        List<KyaraDialogueInfo> info = new List<KyaraDialogueInfo>();
        KyaraDialogueInfo dum = default(KyaraDialogueInfo);

        dum.kyara_serifu = "ん？早速" + IFCode.ReturnColorStringPink("アドリブチャンス") + "が\nまわってきたか";
        dum.kyara_img_name = "tutorial_chara_5";
        dum.kyara_audio_name = "alt_voice_chara_30_9";
        info.Add(dum);

        dum.kyara_serifu = "これはインプロ中の生徒に\nまれに起こる\n特別な" + IFCode.ReturnColorStringPink("チャンス") + "だ";
        dum.kyara_img_name = "tutorial_chara_5";
        dum.kyara_audio_name = "";
        info.Add(dum);

        dum.kyara_serifu = "" + IFCode.ReturnColorStringPink("アドリブ") + "を成功させられたら\n生徒にとっては\n大きな自信になる。\nつまり報酬として\nアイテムなどをゲットできるが…";
        dum.kyara_img_name = "tutorial_chara_1";
        dum.kyara_audio_name = "alt_voice_chara_30_8";
        info.Add(dum);

        dum.kyara_serifu = "……" + IFCode.ReturnColorStringPink("成功率") + "が\n書いてあるから\nしっかりチェックしてみな。\nま、たとえ失敗しても\nその挑戦に" + IFCode.ReturnColorStringPink("価値") + "はあるぜ";
        dum.kyara_img_name = "tutorial_chara_1";
        dum.kyara_audio_name = "alt_voice_chara_30_10";
        info.Add(dum);

        dum.kyara_serifu = "失敗しても必ず\n" + IFCode.ReturnColorStringPink("参加賞のアイテム") + "を\nゲットできるってわけだ";
        dum.kyara_img_name = "tutorial_chara_1";
        dum.kyara_audio_name = "alt_voice_chara_30_11";
        info.Add(dum);

        dum.kyara_serifu = "それから\n" + IFCode.ReturnColorStringPink("フィーバーモード") + "や\n" + IFCode.ReturnColorStringPink("ハッピーモード") + "の\n更に" + IFCode.ReturnColorStringPink("上のモード") + "を目指せるのも\nこのアドリブチャンスだ";
        dum.kyara_img_name = "tutorial_chara_3";
        dum.kyara_audio_name = "alt_voice_chara_30_11";
        info.Add(dum);

        dum.kyara_serifu = "幸運を祈るぜ、特待生";
        dum.kyara_img_name = "tutorial_chara_1";
        dum.kyara_audio_name = "";
        info.Add(dum);

        yield return StartCoroutine(OpenSensei(info));
    }

    /// <summary>
    /// Three slides on reading the adlib result.
    /// </summary>
    IEnumerator Tutorial_AC_02()
    {
        List<string> slideFileNameList = new List<string>();

        //追加するスライド画像のファイル名を記述
        slideFileNameList.Add("tutorial_impro_12");
        slideFileNameList.Add("tutorial_impro_13");
        slideFileNameList.Add("tutorial_impro_14");

        yield return StartCoroutine(OpenSlide(slideFileNameList));
    }

    #endregion

    #region リザルト



    /// <summary>
    /// インプロ以外で見るかも
    /// </summary>
    /// <returns></returns>
    public IEnumerator Tutorial_Check_Result()
    {
        // Public so another flow can show it; the same once-only PlayerPrefs rule applies.
        bool isDisp = PlayerPrefs.GetInt("Impro_Tutorial_Result", 0) == 0; // 0ならチュートリアル出す。

        if (isDisp)
        {
            PlayerPrefs.SetInt("Impro_Tutorial_Result", 1);

            // リザルト(会話劇)
            yield return StartCoroutine(Tutorial_Result_01());

            // リザルト(スライド画像)
            yield return StartCoroutine(Tutorial_Result_02());
        }
        yield return null;
    }

    /// <summary>
    /// Same struct reuse pattern as the other dialogue builders.
    /// </summary>
    IEnumerator Tutorial_Result_01()
    {
        List<KyaraDialogueInfo> info = new List<KyaraDialogueInfo>();
        KyaraDialogueInfo dum = default(KyaraDialogueInfo);

        dum.kyara_serifu = "よーし、よくやった！\n俺のチャチャにも負けず、\nよくここまで成果を出したよ\n花マル、100点だ";
        dum.kyara_img_name = "tutorial_chara_3";
        dum.kyara_audio_name = "alt_voice_chara_30_8";
        info.Add(dum);

        dum.kyara_serifu = "いいな、\n復習だ。\n" + IFCode.ReturnColorStringPink("インプロ") + "は\n生徒たちの基礎レッスン……\nそう、" + IFCode.ReturnColorStringPink("実力アップに一番の近道。") + "";
        dum.kyara_img_name = "tutorial_chara_3";
        dum.kyara_audio_name = "";
        info.Add(dum);

        dum.kyara_serifu = "何をやるか迷ったら\n" + IFCode.ReturnColorStringPink("インプロ") + "を\nどんどん進めてみな";
        dum.kyara_img_name = "tutorial_chara_1";
        dum.kyara_audio_name = "";
        info.Add(dum);

        dum.kyara_serifu = "それから。\nカードの" + IFCode.ReturnColorStringPink("親密度") + "があがれば\n生徒たちの意外な一面…\n" + IFCode.ReturnColorStringPink("オフレコ") + "時の\nストーリーも読めるようになる。";
        dum.kyara_img_name = "tutorial_chara_1";
        dum.kyara_audio_name = "alt_voice_chara_30_12";
        info.Add(dum);

        dum.kyara_serifu = "……それから。\n"+ "" + IFCode.ReturnColorStringPink("インプロ") + "には" + IFCode.ReturnColorStringPink("MVP") + "制度がある。\nMVPをとった生徒は\n成長も早いんだ";
        dum.kyara_img_name = "tutorial_chara_3";
        dum.kyara_audio_name = "alt_voice_chara_30_4";
        info.Add(dum);

        dum.kyara_serifu = "さて、特待生。\n" + "" + IFCode.ReturnColorStringPink("インプロ") + "で生徒を育てたら\n次にやるのは……";
        dum.kyara_img_name = "tutorial_chara_3";
        dum.kyara_audio_name = "alt_voice_chara_30_4";
        info.Add(dum);

        dum.kyara_serifu = "" + IFCode.ReturnColorStringPink("「オーディション」") + "だ。\nま、詳しくは\nオーディションの場で\nまた説明することにしよう";
        dum.kyara_img_name = "tutorial_chara_3";
        dum.kyara_audio_name = "";
        info.Add(dum);

        dum.kyara_serifu = "それから大事なことを\n伝えよう。\n" + IFCode.ReturnColorStringPink("ユーザーランク") + "が上がると\n" + IFCode.ReturnColorStringPink("メインストーリー") + "が\n解放されるぞ";
        dum.kyara_img_name = "tutorial_chara_1";
        dum.kyara_audio_name = "";
        info.Add(dum);

        dum.kyara_serifu = "インプロが\n" + IFCode.ReturnColorStringPink("ユーザーランク") + "を\n上げる近道だ。\nよし、やっぱり迷ったら\nインプロってことだ";
        dum.kyara_img_name = "tutorial_chara_1";
        dum.kyara_audio_name = "";
        info.Add(dum);

        dum.kyara_serifu = "さて、インプロについては\n大体説明が終わったけど\nついてこれたか？\n……スキップしてないな？\nお手柔らかに頼むぜ";
        dum.kyara_img_name = "tutorial_chara_3";
        dum.kyara_audio_name = "alt_voice_chara_30_10";
        info.Add(dum);

        yield return StartCoroutine(OpenSensei(info));
    }


       /// <summary>
       /// Four result slides, shown in the order added.
       /// </summary>
       IEnumerator Tutorial_Result_02()
    {
        List<string> slideFileNameList = new List<string>();

        //追加するスライド画像のファイル名を記述
        slideFileNameList.Add("tutorial_impro_15");
        slideFileNameList.Add("tutorial_impro_16");
        slideFileNameList.Add("tutorial_impro_17");
        slideFileNameList.Add("tutorial_impro_18");

        yield return StartCoroutine(OpenSlide(slideFileNameList));
    }


    IEnumerator Tutorial_Result()
    {


        yield return null;
    }
    #endregion

    // ティーチャー表示
    IEnumerator OpenSensei(List<KyaraDialogueInfo> info)
    {
        // Hands the lines to the dialogue controller and waits for its finish callback.
        bool isFinish = false;
        KyaraOverSceneDialogueController.Instance.Initialize(info, () =>
        {
            isFinish = true;
        });

        yield return new WaitUntil(() => isFinish);

    }

    // スライド表示
    IEnumerator OpenSlide(List<string> slideFileNameList)
    {
        // Hands the slide names to the slide window and waits for its finish callback.
        bool isFinish = false;
        SlideWinController.Instance.Initialize(slideFileNameList, () =>
        {
            isFinish = true;
        });

        yield return new WaitUntil(() => isFinish);
    }




    #endregion


    #region ボタン押下時の処理

    /// <summary>
    /// Replay button: plays the tap sound and calls the start API before reloading the scene.
    /// </summary>
    public void GoScene_Impro()
    {
        string fileName = "tap_big_se";
        PlaySE(ref fileName);
        StartCoroutine(doapi_start());
    }

    IEnumerator doapi_start()
    {
        Debug.Log("stageID：" + stageID);
        Debug.Log("partyNo：" + partyNo);
        Debug.Log("restart ! ");
        // The scene loads only after the start API returns, using the current stage and party.
        yield return StartCoroutine(SingletonMonoBehaviour<EtudeDataManager>.Instance.CallEtudeStartAPI(stageID, partyNo));
        SingletonMonoBehaviour<LoadSceneDataManager>.Instance.LoadScene("Improvisation");
    }

    /// <summary>
    /// Plays the tap sound and loads the Studio scene.
    /// </summary>
    public void GoScene_Studio()
    {
        string fileName = "tap_big_se";
        PlaySE(ref fileName);
        SingletonMonoBehaviour<LoadSceneDataManager>.Instance.LoadScene("Studio");
    }

    public void GoScene_Home()
    {
        string fileName = "tap_big_se";
        PlaySE(ref fileName);

        // Resets the time scale to 1 before loading Studio.
        Time.timeScale = 1f;
        SingletonMonoBehaviour<LoadSceneDataManager>.Instance.LoadScene("Studio");
    }





    #endregion

    #region アドリブチャンス演出


    #region UI補助

    /// <summary>
    /// Entries 0 and 1 are the auto and menu buttons; both fade in over 0.5 s and become clickable.
    /// </summary>
    void FadeForAutoAndMenu()
    {
        _fadeForADC[0].DOFade(1, 0.5f);
        _fadeForADC[1].DOFade(1, 0.5f);
        for (int i = 0; i < 2; i++)
        {
            _fadeForADC[i].GetComponent<Button>().interactable = true;
        }

    }

    /// <summary>
    /// Fades every ADC item to the given alpha over 0.3 s. Entry 4 is hidden at once when the fade
    /// marks an occurrence and the host is the current character.
    /// </summary>
    void FadeADCItems(float _fadeAmount, bool isOccur = false)
    {
        for (int i = 0; i < _fadeForADC.Length; i++)
        {
            // Each tween gets its own index copy.
            int k = i;


            if (isOccur && i == 4 && ImproCardDadaFrame.Instance.isNowCharaHost)
            {
                _fadeForADC[k].DOFade(0, 0f);
            }
            else
            {
                _fadeForADC[k].DOFade(_fadeAmount, 0.3f);
            }
        }

        // A fade to 0 also disables the first two entries' buttons; any other amount enables them.
        if (_fadeAmount == 0)
        {
            for (int i = 0; i < 2; i++)
            {
                _fadeForADC[i].GetComponent<Button>().interactable = false;
            }
        }
        else
        {
            // Auto boardのButtons退避
            for (int i = 0; i < 2; i++)
            {
                _fadeForADC[i].GetComponent<Button>().interactable = true;
            }
        }
    }


    /// <summary>
    /// After a challenge, refreshes the rank and then plays the follow-up for the reward type: the
    /// fever or happy start, super upgrades with an optional heaven step, euphoria, or a rank-up.
    /// </summary>
    public IEnumerator UpdateADCInfo()
    {
        yield return StartCoroutine(rankController.UpdateUserRankShortNotCallAPI());

        // A failed challenge stops here after the rank refresh and clears the flag.
        if (isFailed)
        {
            isFailed = false;
            yield break;
        }

        Debug.Log("shaked lucky value " + _shareluckyValue);

        switch (_shareluckyValue)
        {
            // A fever value of 0 after the gauge reward is read as the gauge having rolled over
            // into fever, so the timer starts and the transition plays.
            case 8://フィーバー
                int _currentFever = takeData.TakeInt("PlayerGameInfo", "G1FeverValue");
                bool isCurrentFever = _currentFever == 0;
                if (isCurrentFever)
                {
                    GameObject[] _turnOn_fever = new GameObject[] { feverTime.gameObject };
                    GameObject[] _turnOff_fever = new GameObject[_FeverBanner.Length];
                    for (int i = 0; i < _turnOff_fever.Length; i++)
                    {
                        _turnOff_fever[i] = _FeverBanner[i].gameObject;
                    }
                    string feverLeftTime = takeData.Take("PlayerGameInfo", "G1FeverEndTime");
                    _feverSeconds = SetInitTimer(ref _turnOn_fever, ref _turnOff_fever, ref feverLeftTime, ref feverTime, ref _isCurrentFeverTime);


                    yield return StartCoroutine(SingletonMonoBehaviour<ImproSceneManager>.Instance.ChangeModeFever(true));
                }

                break;

            // Super fever: the trip flag decides whether the super fever presentation defers to
            // heaven. Heaven plays only when happy status is 2, euphoria status is 1 and the flag
            // is set.
            case 9://スーパーフィーバー
                int isSuperFever = takeData.TakeInt("PlayerGameInfo", "G1HappyStatusCode");

                int iscurrentHeave = takeData.TakeInt("PlayerGameInfo", "G1EuphoriaStatus");

                bool isOccurHeaven = takeData.TakeInt("EtudeLuckyInfo", "LuckyTripOccurred") == 1;
                // Restarts the fever countdown before the upgrade plays.
                setTimeFever();
                yield return StartCoroutine(PlaySuperFever(isOccurHeaven));

                Debug.Log("IS IT CURRENTLY SUPER HAPPY ? ? " + isSuperFever);

                if (isSuperFever == 2 && iscurrentHeave == 1 && isOccurHeaven)
                {
                    yield return StartCoroutine(PlayerHeaven());
                }


                break;


            // A happy value of 0 after the happy reward is read as a happy start, so the timer
            // starts and the transition plays.
            case 11://ハッピー

                int happyCount = takeData.TakeInt("PlayerGameInfo", "G1HappyValue");

                Debug.Log("current happy count " + happyCount);
                bool isCurrentHappy = happyCount == 0;
                if (isCurrentHappy)
                {
                    Debug.Log("we are currently happy!!");
                    GameObject[] _turnOn_happy = new GameObject[] { happyTime.gameObject };
                    GameObject[] _turnOff_happy = new GameObject[] { happyIconFramesParent.gameObject, happyIconsParent.gameObject };
                    string happyLeftTime = takeData.Take("PlayerGameInfo", "G1HappyEndTime");
                    _happySeconds = SetInitTimer(ref _turnOn_happy, ref _turnOff_happy, ref happyLeftTime, ref happyTime, ref _isCurrentHappyTime);
                    yield return StartCoroutine(SingletonMonoBehaviour<ImproSceneManager>.Instance.ChangeModeHappy(true));
                }

                break;


            // Super happy mirrors super fever: heaven plays when fever status is 2, euphoria
            // status is 1 and the trip flag is set.
            case 12:
                int isSuperHappy = takeData.TakeInt("PlayerGameInfo", "G1FeverStatusCode");      
                int iscurrentHeaven = takeData.TakeInt("PlayerGameInfo", "G1EuphoriaStatus");

                bool isOccurHeave = takeData.TakeInt("EtudeLuckyInfo", "LuckyTripOccurred") == 1;

                setTimeHappy();
                yield return StartCoroutine(PlaySuperHappy(isOccurHeave));

                Debug.Log("IS IT CURRENTLY SUPER FEVER ? ? " + isSuperHappy);

                if (isSuperHappy == 2 && iscurrentHeaven == 1 && isOccurHeave)
                {
                    yield return StartCoroutine(PlayerHeaven());
                }

                break;

            // Euphoria restarts the fever countdown and plays its effect.
            case 14://ユーフォリア
                setTimeFever();
                yield return StartCoroutine(PlayEuphoria());

                break;

            case 16:
                //update後のランク押し出し
                if (takeData.TakeInt("EtudeActInfo", "PlayerRankUpCount") > 0)
                {
                    // A rank exp reward that raised the rank shows the rank-up window.
                    yield return StartCoroutine(RankUpCo());
                }
                break;


        }

        Debug.Log("UpdateADCInfoの処理終わった：");

        yield return null;
    }

    /// <summary>
    /// Restarts the happy countdown from the stored end time; SetInitTimer sets the flag to true as
    /// well.
    /// </summary>
    public void setTimeHappy()
    {
        if (!_isCurrentHappyTime)
        {
            _isCurrentHappyTime = true;
        }

        GameObject[] _turnOn_happy = new GameObject[] { happyTime.gameObject };
        GameObject[] _turnOff_happy = new GameObject[] { happyIconFramesParent.gameObject, happyIconsParent.gameObject };
        string happyLeftTime = takeData.Take("PlayerGameInfo", "G1HappyEndTime");

        _happySeconds = SetInitTimer(ref _turnOn_happy, ref _turnOff_happy, ref happyLeftTime, ref happyTime, ref _isCurrentHappyTime);
    }

    /// <summary>
    /// Restarts the fever countdown from the stored end time, which also times euphoria and heaven.
    /// </summary>
    public void setTimeFever()
    {
        if (!_isCurrentFeverTime)
        {
            _isCurrentFeverTime = true;
        }
        GameObject[] _turnOn_fever = new GameObject[] { feverTime.gameObject };

        GameObject[] _turnOff_fever = new GameObject[_FeverBanner.Length];
        for (int i = 0; i < _turnOff_fever.Length; i++)
        {
            _turnOff_fever[i] = _FeverBanner[i].gameObject;
        }
        string feverLeftTime = takeData.Take("PlayerGameInfo", "G1FeverEndTime");

        _feverSeconds = SetInitTimer(ref _turnOn_fever, ref _turnOff_fever, ref feverLeftTime, ref feverTime, ref _isCurrentFeverTime);
    }

    /// <summary>
    /// Slides in and fades up each bubble group that is not active yet; active ones are left as
    /// they are.
    /// </summary>
    public void AnimationHakidashiADC()
    {
        for (int i = 0; i < hakidashiGroup.Length; i++)
        {
            // For example, a group at X 100 is placed at 80 and tweened back to 100 over 0.3 s.
            if (!hakidashiGroup[i].gameObject.activeSelf)
            {
                int btn = i;
                Vector3 orgPos = hakidashiGroup[btn].transform.localPosition;
                hakidashiGroup[btn].transform.localPosition = new Vector2(orgPos.x - 20, orgPos.y);
                hakidashiGroup[btn].DOLocalMoveX(orgPos.x, 0.3f);
                hakidashiGroup[btn].gameObject.SetActive(true);

                // Each group needs a CanvasGroup for the fade.
                hakidashiGroup[btn].GetComponent<CanvasGroup>().DOFade(1, 0.3f);
            }
        }
    }
    #endregion

    #endregion



    // 入った時点でストップするのは、アドリブチャレンジだけだった
    public void CheckAndStopHappy()
    {
        // Stops the normal happy effect while its countdown runs and the super happy effect while
        // that banner is up.
        if (_isCurrentHappyTime)
        {
            effectManager.StopEffect(ImproEffectManager.EffectState.Happy);
        }

        if (isCurrentHappyTime)
        {
            effectManager.StopEffect(ImproEffectManager.EffectState.SuperHappy);
        }
    }

    /// <summary>
    /// On resume, recomputes any running countdown from the device clock and the stored end time. A
    /// value already past is set to 1 so Update ends it on the next frames.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (!pauseStatus)
        {
            Debug.Log("current time " + m_currentTime + " unpause time " + m_unPauseTime);
            var timeDiff = (m_unPauseTime - m_currentTime).TotalSeconds;
            Debug.Log("difference " + timeDiff);

            // Only countdowns still above 0 are recomputed.
            if (_happySeconds > 0)
            {
                _happySeconds = getLeftTimeForImpro(true);
                if (_happySeconds <= 0)
                {
                    _happySeconds = 1;
                }
            }

            if (_feverSeconds > 0)
            {
                _feverSeconds = getLeftTimeForImpro(false);
                if (_feverSeconds <= 0)
                {
                    _feverSeconds = 1;
                }
            }
        }

    }



    /// <summary>
    /// Returns the seconds from the device's local clock to the stored happy or fever end time; a
    /// past end time gives a negative value.
    /// </summary>
    public float getLeftTimeForImpro(bool isHappy)
    {
        string end = string.Empty;


        DateTime now = DateTime.Now;


        if (isHappy)
        {
            end = takeData.Take("PlayerGameInfo", "G1HappyEndTime");
        }
        else
        {
            end = takeData.Take("PlayerGameInfo", "G1FeverEndTime");
        }


        Debug.Log("unpaused wtf" + end);

        // DateTime.Parse follows the device culture, so the stored end time must be in a form that
        // culture accepts.
        DateTime leftDT = DateTime.Parse(end);

        float timeLeft = (float)leftDT.Subtract(now).TotalSeconds;

        return timeLeft;
    }



    /// <summary>
    /// Scores a five-member party for the pure event: per member and parameter, the base value
    /// times (100 + event bonus + element bonus) / 100, plus 3 percent of that parameter's total,
    /// times fl, rounded up and summed.
    /// </summary>
    int BasicPureParam(int[] voice, int[] act, int[] sense, int[] element, int[] carat, int[] rarity, int[] cvcount, int[] charactercardid, int hostelement, int fl)
    {
        int value = 0;

        // The event special card list is cached on first use for the current event ID and reused
        // by later calls.
        if (!readSpC)
        {
            MstSpCard = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Event_Sp_Cards;
            tmpcount = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Event_Sp_Cards.AllData.Count;
            readSpC = true;

            for (int k = 0; k < tmpcount; k++)
            {
                // Entries for other events are skipped, so the two lists stay aligned index by
                // index.
                if (MstSpCard.AllData[k].event_id != SingletonMonoBehaviour<MemberDataManager>.Instance.GetEventID()) continue;
                eventSpCIDs.Add(MstSpCard.AllData[k].character_card_id);
                eventSpBonus.Add(MstSpCard.AllData[k].sp_up_rate);
            }
        }

        int[] ogbonus = new int[5], elemebonus = new int[5];
        // Expects at least five entries in every array. Members not in the list get no event
        // bonus, and IndexOf uses the first match for a repeated card ID.
        for (int i = 0; i < 5; i++)
        {
            ogbonus[i] = eventSpCIDs.Contains(charactercardid[i]) ? eventBonus(eventSpBonus[eventSpCIDs.IndexOf(charactercardid[i])], rarity[i], carat[i], cvcount[i]) : 0;//character_card_idをキーにid取ってそれのbonus
            // A member whose element matches the host's gains 20 percent.
            elemebonus[i] = element[i] == hostelement ? 20 : 0;
        }

        int vfinal = 0;
        for (int i = 0; i < 5; i++)
        {
            // For example, voice 200 with bonuses 10 and 20 gives 260, plus 3 percent of a 1000
            // total (30), times fl 1, for 290.
            vfinal += Mathf.CeilToInt((voice[i] * (100f + ogbonus[i] + elemebonus[i]) / 100f + SingletonMonoBehaviour<EtudeDataManager>.Instance.GetTotalParam1() * 0.03f) * fl);
        }

        int afinal = 0;
        for (int i = 0; i < 5; i++)
        {
            afinal += Mathf.CeilToInt((act[i] * (100f + ogbonus[i] + elemebonus[i]) / 100f + SingletonMonoBehaviour<EtudeDataManager>.Instance.GetTotalParam2() * 0.03f) * fl);
        }

        int sfinal = 0;
        for (int i = 0; i < 5; i++)
        {
            sfinal += Mathf.CeilToInt((sense[i] * (100f + ogbonus[i] + elemebonus[i]) / 100f + SingletonMonoBehaviour<EtudeDataManager>.Instance.GetTotalParam3() * 0.03f) * fl);
        }

        // The result is the sum of the three parameter totals.
        value = vfinal + afinal + sfinal;
        return value;
    }
    /// <summary>
    /// Event bonus: the base rate plus the carat bracket and the CV count, multiplied by a rarity
    /// factor.
    /// </summary>
    int eventBonus(int bonus, int rarity, int carat, int cvcount)
    {
        int total = 0;

        // Carat brackets: below 20 is 0, below 40 is 1, below 60 is 2, below 80 is 3, below 99 is
        // 4, otherwise 5.
        int catBonus = carat < 20 ? 0 : carat < 40 ? 1 : carat < 60 ? 2 : carat < 80 ? 3 : carat < 99 ? 4 : 5;
        // Rarity below 3 multiplies by 1, exactly 3 by 2, above 3 by 3.
        int rBonus = rarity < 3 ? 1 : rarity == 3 ? 2 : 3;

        // For example, bonus 10, carat 45, rarity 4 and CV count 1 give 10 + (2 + 1) * 3 = 19.
        total = bonus + (catBonus + cvcount) * rBonus;

        return total;
    }
}
