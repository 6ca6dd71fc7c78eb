/*
 * Runs the timed walk screen and its result screen. It reads the walk's remaining, total and
 * passed seconds from the shared data store and counts a Minute/Second clock down once per second.
 * The total time is split into G3ResultDropNoCount+1 equal segments, and each finished segment
 * reveals one found box. Start runs SetMainOn (intro effect, paired voice lines, character
 * animations) and GetNowTime (clock, restored boxes, progress tweens) side by side; after that,
 * Update polls WithTimeChanging on every frame while the walk runs. A walk ends in one of two
 * ways: the clock reaches zero and the server confirms it, or SpeedUp spends crown stars to finish
 * early. Either way, SetWalkFinish and SetResult then step the rank, card and coin displays toward
 * their new values.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Effect;
using V2Load;
using System;

public class WalkController : MonoBehaviour
{
    /// <summary>
    /// MainPage holds the running walk UI. Its Time/Minute and Time/Second texts, MenuButton,
    /// HomeButton, Character1 to Character4 and the SpeedUpConfirm and NoCrown dialogs are all
    /// looked up by path beneath it, so renaming those children breaks the Find calls.
    /// </summary>
    [Header("MainPage")]
    public GameObject MainPage;
    /// <summary>
    /// Drop is the pop-up shown while a newly found box is announced. SetBoxImage swaps its Box
    /// child's sprite, and the pop-up is hidden again after DropWait seconds.
    /// </summary>
    public GameObject Drop;

    /// <summary>
    /// Menu holds the found-box tallies under TabBase/Stage/Main/FoundBox, which CountBox rewrites.
    /// SpeedUp hides the whole menu for the finishing animation.
    /// </summary>
    public GameObject Menu;
    /// <summary>
    /// MainPart carries the progress strip children Mask, Arrow and Body, which MoveSmallCharacter
    /// places and tweens.
    /// </summary>
    public GameObject MainPart;
    public GameObject SpeedAir;
    /// <summary>
    /// Minute and Second are the displayed countdown. TimeCounter decrements them, and
    /// WithTimeChanging rebuilds elapsed seconds from them, so they also act as the clock that
    /// times the drops.
    /// </summary>
    int Minute;
    int Second;
    /// <summary>
    /// CurrentTime is elapsed seconds. TotalTime, PassedTime and RemainTime are copied from the
    /// WalkTime data in GetNowTime and BGReturn.
    /// </summary>
    float CurrentTime;
    float TotalTime;
    float PassedTime;
    float LastTime;
    float RemainTime;
    //Drop
    public Sprite[] CloseBoxSprite = new Sprite[3]; //Copper,Sliver,Gold
    public Sprite[] OpenBoxSprite = new Sprite[3]; //Copper,Sliver,Gold
    /// <summary>
    /// There is one closed and one open image slot per drop. SetInitialization switches on the
    /// first G3ResultDropNoCount slots and picks their sprites by rarity.
    /// </summary>
    public Image[] CloseBoxImage = new Image[12];
    public Image[] OpenBoxImage = new Image[12];
    /// <summary>
    /// There is one effect per box tier, indexed 0 to 2. SetEffectOn switches one on, and all three
    /// are switched off again after each announced drop.
    /// </summary>
    public GameObject[] BoxEffect = new GameObject[3];
    /// <summary>
    /// G3ResultDropNoCount is how many drops this walk yields in total. G3PreviousDropCount is how
    /// many had already been announced, read back from the value that SetInitialization and
    /// SetCloseBoxMove store after each announcement.
    /// </summary>
    int G3ResultDropNoCount;
    int G3PreviousDropCount;
    int G3DropNo;
    /// <summary>
    /// These tallies start at zero on each load. SetInitialization rebuilds them from the drop
    /// list, and later drops add to them through CountBox.
    /// </summary>
    int GoldCount;
    int SilverCount;
    int CopperCount;
    /// <summary>
    /// DropWait is how long the drop pop-up stays up. MainOverWait lets the MainPage closing
    /// animation play before the page is hidden. FinishWait covers the end effect before the result
    /// page appears.
    /// </summary>
    readonly float DropWait = 1.5f;
    readonly float MainOverWait = 0.5f;
    readonly float FinishWait = 4.0f;
    /// <summary>
    /// MovingStart is set only at the end of GetNowTime, after PerTime is computed and earlier
    /// drops are restored. Until then, Update does not start WithTimeChanging.
    /// </summary>
    bool MovingStart;
    float[] GetTime;
    /// <summary>
    /// DropNow is the segment index already handled on this screen. SetCloseBoxMove acts only when
    /// the newly computed index differs from it.
    /// </summary>
    int DropNow;
    int value;
    int CurrentStage;
    /// <summary>
    /// PerTime is seconds per drop segment, that is TotalTime divided by G3ResultDropNoCount + 1.
    /// </summary>
    float PerTime;
    /// <summary>
    /// IsNormalEnd latches once the timed end has been sent to the server. IsFlag blocks
    /// overlapping end checks while one is waiting on the server.
    /// </summary>
    bool IsNormalEnd;
    bool IsFlag;
    /// <summary>
    /// FPS is the number of steps that the result bars and the coin count are split into. A step is
    /// taken per Update call or per SetMoneyUp pass, so this is a step count, not a measured frame
    /// rate.
    /// </summary>
    int FPS = 50;

    /// <summary>
    /// Awake overwrites these three references with children found under ResultPage.
    /// </summary>
    public GameObject SliderObject;
    public GameObject RankLevelObject;
    public GameObject Percent;

    /// <summary>
    /// startEffectParent and endEffectParent are the containers that startEffectCo parents the
    /// instantiated start and end effects to.
    /// </summary>
    [SerializeField]
    private GameObject startEffectParent;

    [SerializeField]
    private GameObject endEffectParent;

    /// <summary>
    /// Chara1 and Chara2 are the character images whose sprites are swapped on drops and taps. Each
    /// frame, their local positions place C1Frame and C2Frame.
    /// </summary>
    [SerializeField]
    private GameObject Chara1;
    [SerializeField]
    private GameObject Chara2;

    /// <summary>
    /// WalkAPI supplies the values from before the walk ended (rank, rank exp, card levels and exp,
    /// Money1), plus character IDs, pair ID, sprites and heart objects. SetResult compares these
    /// with fresh data-store values.
    /// </summary>
    public PlayerRankController PlayerData;
    public WalkAPIController WalkAPI;
    public Scroll BGScroll;

    [Header("ResultPage")]
    public GameObject ResultPage;

    /// <summary>
    /// CurrentMoney is the coin value being animated, and Money1Up is the coin gain it climbs by.
    /// </summary>
    float CurrentExp;
    float NowRankExp;
    float IncreaseExp;
    float CurrentMoney;
    float Money1Up;


    /// <summary>
    /// These hold the post-walk rank, rank exp and money read in SetResult.
    /// </summary>
    int RankNO;
    int RankExpStatus;
    int Money1;
    /// <summary>
    /// RankUpCount is the number of ranks gained. LevelCount1 to LevelCount3 count the bar wraps
    /// already animated for the rank bar, card 1 and card 2.
    /// </summary>
    int RankUpCount;
    int LevelCount1;
    int LevelCount2;
    int LevelCount3;

    int CardLevel1;
    int CardLevel2;
    int LevelExpStatus1;
    int LevelExpStatus2;
    int LevelExpFromStart1;
    int LevelExpFromStart2;
    int LevelExpToEnd1;
    int LevelExpToEnd2;
    int Intimacy1;
    int Intimacy2;
    /// <summary>
    /// LevelUp1 and LevelUp2 are card levels gained, which is the number of bar wraps each card bar
    /// animates.
    /// </summary>
    int LevelUp1;
    int LevelUp2;
    int[] TotalExp;
    bool IsMainOver;
    bool IsMain;
    bool IsResult;
    /// <summary>
    /// Each latch is set when its bar reaches the target, after which the per-frame LevelUp calls
    /// leave that bar alone.
    /// </summary>
    bool IsUpOver1, IsUpOver2, IsUpOver3;
    /// <summary>
    /// These are the animated bar values (0 to 100) for the rank bar, card 1 and card 2. SetResult
    /// seeds them from the pre-walk exp status before IsResult lets Update move them.
    /// </summary>
    int CurrentStatus1;
    int CurrentStatus2;
    int CurrentStatus3;
    /// <summary>
    /// SetMoneyUp sets this flag when the coin count stops climbing. SetResult waits on it before
    /// writing the exact final coin text.
    /// </summary>
    bool IsMoneyUpFinished;

    /// <summary>
    /// Heart[1] is assigned to the partly filled heart in SetIntimacy.
    /// </summary>
    public Sprite[] Heart = new Sprite[2];

    /// <summary>
    /// TakeData reads, SetData writes and Caller runs the server calls. All three come from
    /// TotalDataManager in Awake, and the coroutines started in Start rely on that having happened.
    /// </summary>
    Data.TotalDataTake TakeData;
    Data.TotalDataSet SetData;
    Data.APICall Caller;

    /// <summary>
    /// These are offsets of the speech frames from their characters, added to the character
    /// positions on every Update.
    /// </summary>
    Vector3 ArrangePosition1 = new Vector3(-128.0f, 400.0f, 0.0f);
    Vector3 ArrangePosition2 = new Vector3(138.0f, 400.0f, 0.0f);

    [SerializeField]
    private GameObject C1Frame;
    [SerializeField]
    private GameObject C2Frame;

    Sequence seqWord1;
    Sequence seqWord2;

    /// <summary>
    /// This array is passed by reference to AnimationPlayer.InitCharacter before each pair of
    /// character animations starts.
    /// </summary>
    [SerializeField]
    private GameObject[] _currentMovingCharacetrs;

    /// <summary>
    /// Returns Money3 when it is positive and 0 otherwise, so a zero or negative balance counts as
    /// no stars in the speed-up cost checks and dialog texts.
    /// </summary>
    private int crown_star_num
    {
        get
        {
            int money3 = 0;
            if (TakeData.TakeInt("PlayerBasicInfo", "Money3") > 0)
            {
                money3 = TakeData.TakeInt("PlayerBasicInfo", "Money3");
            }
            return money3;
        }
    }
    /// <summary>
    /// Returns G1StaminaMax when it is positive and 0 otherwise.
    /// </summary>
    private int IpMax
    {
        get
        {
            int ipStamina = 0;
            if (TakeData.TakeInt("PlayerGameInfo", "G1StaminaMax") > 0)
            {
                ipStamina = TakeData.TakeInt("PlayerGameInfo", "G1StaminaMax");
            }
            return ipStamina;
        }
    }

    /// <summary>
    /// Caches the data-store accessors and finds the result page's rank slider, rank level text and
    /// percent text by path. Those paths must exist under ResultPage, because a missing child makes
    /// Find return null and the .gameObject access throw. It also writes 1 to the
    /// WalkPrepare_tutorial preference each time this component wakes.
    /// </summary>
    void Awake()
    {
        PlayerPrefs.SetInt("WalkPrepare_tutorial", 1);
        TakeData = Data.TotalDataManager.Instance.TakeData;
        SetData = Data.TotalDataManager.Instance.SetData;
        Caller = Data.TotalDataManager.Instance.CallAPI;
        SliderObject = ResultPage.transform.Find("Frame/Rank/Slider").gameObject;
        RankLevelObject = ResultPage.transform.Find("Frame/Rank/RankLevel").gameObject;
        Percent = ResultPage.transform.Find("Frame/Rank/Percent").gameObject;

    }

    /// <summary>
    /// The intro presentation and the clock-and-box setup run as two parallel coroutines that do
    /// not wait on each other.
    /// </summary>
    void Start()
    {
        StartCoroutine(SetMainOn());
        StartCoroutine(GetNowTime());
    }
    /// <summary>
    /// Each frame, this polls the walk clock while the walk runs, advances the result bars once the
    /// results are in, and keeps both speech frames attached to their characters.
    /// </summary>
    void Update()
    {
        if (MovingStart)
        {
            // While the walk runs, a new WithTimeChanging coroutine starts every frame. It turns
            // the clock into a segment index and lets SetCloseBoxMove decide whether a new box
            // appears.
            StartCoroutine(WithTimeChanging());
            if (Minute % 5 == 0 && Second == 0 && WalkAPI.CurrentStageMinute - Minute > 2)
            {
            }
        }
        // IsResult is set by SetResult only after the CurrentStatus, level and exp fields are
        // filled. Each call then moves the rank bar and both card bars one step until their
        // IsUpOver latch is set.
        if (IsResult)
        {
            LevelUp(WalkAPI.RankExpStatus, RankExpStatus, RankUpCount, WalkAPI.RankNO, Percent.GetComponent<Text>(), SliderObject.GetComponent<Slider>(), RankLevelObject.GetComponent<Text>());
            LevelUpCard1(WalkAPI.LevelExpStatus1, LevelExpStatus1, LevelUp1, WalkAPI.CardLevel1, ResultPage.transform.Find("Frame/C1Information/CT./Slider").GetComponent<Slider>(), ResultPage.transform.Find("Frame/C1Information/CT./CTLevel/Text1").GetComponent<Text>());
            LevelUpCard2(WalkAPI.LevelExpStatus2, LevelExpStatus2, LevelUp2, WalkAPI.CardLevel2, ResultPage.transform.Find("Frame/C2Information/CT./Slider").GetComponent<Slider>(), ResultPage.transform.Find("Frame/C2Information/CT./CTLevel/Text1").GetComponent<Text>());
        }
        C1Frame.transform.localPosition = Chara1.transform.localPosition + ArrangePosition1;
        C2Frame.transform.localPosition = Chara2.transform.localPosition + ArrangePosition2;
    }

    /// <summary>
    /// Plays the two lines stored under key 610 for the current pair, three seconds apart. The
    /// first line goes to C1Frame when CharaID1 &gt; CharaID2, and the second line goes to C2Frame
    /// in that same case, so the two lines land on different frames whenever the IDs differ.
    /// </summary>
    private IEnumerator PlayHouchiVoice()
    {
        ///////////////////Voice
        int VoiceID1 = TakeData.TakeInt("VoiceTableData", "VoiceIDByParam3AndOrderNo", 610.ToString(), WalkAPI.PairID.ToString(), 1.ToString());
        string FileName1 = TakeData.Take("VoiceTableData", "FileName", VoiceID1.ToString());
        string DisplayText1 = TakeData.Take("VoiceTableData", "DisplayText", VoiceID1.ToString());
        StrollAudioController.Instance.PlayAltVoice(FileName1);
        if (WalkAPI.CharaID1 > WalkAPI.CharaID2)
        {
            C1Frame.transform.Find("Word").GetComponent<Text>().text = DisplayText1;
            C1Frame.GetComponent<Animator>().Play("CharaText");
        }
        else
        {
            C2Frame.transform.Find("Word").GetComponent<Text>().text = DisplayText1;
            C2Frame.GetComponent<Animator>().Play("Chara2Text");
        }
        yield return new WaitForSeconds(3f);
        int VoiceID2 = TakeData.TakeInt("VoiceTableData", "VoiceIDByParam3AndOrderNo", 610.ToString(), WalkAPI.PairID.ToString(), 2.ToString());
        string FileName2 = TakeData.Take("VoiceTableData", "FileName", VoiceID2.ToString());
        string DisplayText2 = TakeData.Take("VoiceTableData", "DisplayText", VoiceID2.ToString());
        StrollAudioController.Instance.PlayAltVoice(FileName2);
        if (WalkAPI.CharaID2 < WalkAPI.CharaID1)
        {
            C2Frame.transform.Find("Word").GetComponent<Text>().text = DisplayText2;
            C2Frame.GetComponent<Animator>().Play("Chara2Text");
        }
        else
        {
            C1Frame.transform.Find("Word").GetComponent<Text>().text = DisplayText2;
            C1Frame.GetComponent<Animator>().Play("CharaText");
        }
    }
    /// <summary>
    /// Runs the intro: it loads the start effect, shows the main page, plays the opening voice
    /// lines with their speech frames and character animations, and then re-enables character
    /// tapping. A fresh walk (PassTime 0) and a resumed walk use different voice keys and speaker
    /// rules.
    /// </summary>
    public IEnumerator SetMainOn()
    {
        // The effect asset arrives through a callback that starts startEffectCo. This coroutine
        // continues without waiting for the effect to finish.
        V2ResourceManager.Instance.GetObject("sansaku_effect_start", (startEffect) =>
        {
            StartCoroutine(startEffectCo(startEffect, startEffectParent));
        }, false);
        // A fresh walk waits four seconds before the main page appears, which leaves the start
        // effect on screen alone. A resumed walk shows the page immediately.
        if (WalkAPI.PassTime == 0)
        {
            yield return new WaitForSeconds(4.0f);
        }
        MainPage.SetActive(true);

        // Until Walking1_tutorial is set to a nonzero value, the Menu and Home buttons stay
        // disabled; WalkTutorial2_2 re-enables them.
        if (!PlayerPrefs.HasKey("Walking1_tutorial") || PlayerPrefs.GetInt("Walking1_tutorial") == 0)
        {
            MainPage.transform.Find("MenuButton").GetComponent<Button>().enabled = false;
            MainPage.transform.Find("HomeButton").GetComponent<Button>().enabled = false;
        }

        // Character tap buttons are disabled for the whole intro and re-enabled at its end, so a
        // tap line cannot overwrite an intro line in the speech frames.
        C1Frame.transform.Find("Button").GetComponent<Button>().enabled = false;
        C2Frame.transform.Find("Button").GetComponent<Button>().enabled = false;
        yield return new WaitForSeconds(1.5f);
        // From here on, the character images are driven by AnimationPlayer and direct sprite
        // assignments rather than by their own Animators.
        Chara1.GetComponent<Animator>().enabled = false;
        Chara2.GetComponent<Animator>().enabled = false;
        // Fresh-walk branch: the two lines come from key 600 for the pair. Each PlayStart
        // coroutine is awaited, so the second line starts only after the first has finished.
        if (WalkAPI.PassTime == 0)
        {
            int VoiceID1 = TakeData.TakeInt("VoiceTableData", "VoiceID", 600.ToString(), WalkAPI.PairID.ToString(), 1.ToString());
            int VoiceID2 = TakeData.TakeInt("VoiceTableData", "VoiceID", 600.ToString(), WalkAPI.PairID.ToString(), 2.ToString());
            ///////////////////Voice
            string FileName1 = TakeData.Take("VoiceTableData", "FileName", VoiceID1.ToString());
            string FileName2 = TakeData.Take("VoiceTableData", "FileName", VoiceID2.ToString());
            string DisplayText1 = TakeData.Take("VoiceTableData", "DisplayText", VoiceID1.ToString());
            string DisplayText2 = TakeData.Take("VoiceTableData", "DisplayText", VoiceID2.ToString());

            int OrderNo1 = TakeData.TakeInt("VoiceTableData", "OrderNo", VoiceID1.ToString());
            int OrderNo2 = TakeData.TakeInt("VoiceTableData", "OrderNo", VoiceID2.ToString());
            // The line with the lower OrderNo is spoken first. For example, OrderNo1 = 1 and
            // OrderNo2 = 2 takes this branch: it shows DisplayText1, plays FileName1 to the end,
            // then shows DisplayText2 and plays FileName2. The else branch does the same with the
            // lines swapped.
            if (OrderNo2 > OrderNo1)
            {
                // The first line goes to C1Frame when CharaID1 < CharaID2, and the second line
                // goes to C1Frame when CharaID1 > CharaID2. When the IDs differ, each frame
                // therefore gets one line.
                if (WalkAPI.CharaID1 < WalkAPI.CharaID2)
                {
                    C1Frame.transform.Find("Word").GetComponent<Text>().text = DisplayText1;
                    C1Frame.GetComponent<Animator>().Play("CharaText");
                }
                else
                {
                    C2Frame.transform.Find("Word").GetComponent<Text>().text = DisplayText1;
                    C2Frame.GetComponent<Animator>().Play("Chara2Text");
                }
                // AnimationType1 and AnimationType2 are 1-based indexes into the available
                // animations and must be at least 1. The shared _sendingAnimationPackage array is
                // filled in place and then handed by reference to InitAnimation.
                AnimationPlayer.AnimationTypes[] cacheAnimations = AnimationPlayer.Instance._sendingAnimationPackage;
                cacheAnimations[0] = AnimationPlayer.Instance._currentAnimationsAvailable[WalkAPI.AnimationType1 - 1];
                cacheAnimations[1] = AnimationPlayer.Instance._currentAnimationsAvailable[WalkAPI.AnimationType2 - 1];
                AnimationPlayer.Instance.InitCharacter(ref _currentMovingCharacetrs);
                AnimationPlayer.Instance.InitAnimation(ref cacheAnimations);
                AnimationPlayer.Instance.PlayBothAnimation();
                yield return StartCoroutine(StrollAudioController.Instance.PlayStart(FileName1));
                if (WalkAPI.CharaID1 > WalkAPI.CharaID2)
                {
                    C1Frame.transform.Find("Word").GetComponent<Text>().text = DisplayText2;
                    C1Frame.GetComponent<Animator>().Play("CharaText");
                }
                else
                {
                    C2Frame.transform.Find("Word").GetComponent<Text>().text = DisplayText2;
                    C2Frame.GetComponent<Animator>().Play("Chara2Text");
                }
                yield return StartCoroutine(StrollAudioController.Instance.PlayStart(FileName2));
            }
            else
            {
                if (WalkAPI.CharaID1 > WalkAPI.CharaID2)
                {
                    C1Frame.transform.Find("Word").GetComponent<Text>().text = DisplayText2;
                    C1Frame.GetComponent<Animator>().Play("CharaText");
                }
                else
                {
                    C2Frame.transform.Find("Word").GetComponent<Text>().text = DisplayText2;
                    C2Frame.GetComponent<Animator>().Play("Chara2Text");
                }
                AnimationPlayer.AnimationTypes[] cacheAnimations = AnimationPlayer.Instance._sendingAnimationPackage;
                cacheAnimations[0] = AnimationPlayer.Instance._currentAnimationsAvailable[WalkAPI.AnimationType1 - 1];
                cacheAnimations[1] = AnimationPlayer.Instance._currentAnimationsAvailable[WalkAPI.AnimationType2 - 1];
                AnimationPlayer.Instance.InitCharacter(ref _currentMovingCharacetrs);
                AnimationPlayer.Instance.InitAnimation(ref cacheAnimations);
                AnimationPlayer.Instance.PlayBothAnimation();
                yield return StartCoroutine(StrollAudioController.Instance.PlayStart(FileName2));
                if (WalkAPI.CharaID1 < WalkAPI.CharaID2)
                {
                    C1Frame.transform.Find("Word").GetComponent<Text>().text = DisplayText1;
                    C1Frame.GetComponent<Animator>().Play("CharaText");
                }
                else
                {
                    C2Frame.transform.Find("Word").GetComponent<Text>().text = DisplayText1;
                    C2Frame.GetComponent<Animator>().Play("Chara2Text");
                }
                yield return StartCoroutine(StrollAudioController.Instance.PlayStart(FileName1));
            }
            // The first tutorial dialogue is considered only after both fresh-walk lines have
            // finished.
            StartCoroutine(WalkTutorial2_1());
        }
        else
        {
            int VoiceID1 = TakeData.TakeInt("VoiceTableData", "VoiceIDByParam3AndOrderNo", 610.ToString(), WalkAPI.PairID.ToString(), 1.ToString());
            int FakeCharaID1 = TakeData.TakeInt("VoiceTableData", "VoiceTypeParam1", VoiceID1.ToString());
            ///////////////////Voice
            string FileName1 = TakeData.Take("VoiceTableData", "FileName", VoiceID1.ToString());
            string DisplayText1 = TakeData.Take("VoiceTableData", "DisplayText", VoiceID1.ToString());
            StrollAudioController.Instance.PlayAltVoice(FileName1);

            Debug.Log("<color=Cyan>WalkAPI.CharaID1 is *************:" + WalkAPI.CharaID1 + "</color>");
            Debug.Log("<color=Cyan>FakeCharaID1 is *************:" + FakeCharaID1 + "</color>");
            if (WalkAPI.CharaID1 == FakeCharaID1)
            {
                C1Frame.transform.Find("Word").GetComponent<Text>().text = DisplayText1;
                C1Frame.GetComponent<Animator>().Play("CharaText");
            }
            else
            {
                C2Frame.transform.Find("Word").GetComponent<Text>().text = DisplayText1;
                C2Frame.GetComponent<Animator>().Play("Chara2Text");
            }
            AnimationPlayer.AnimationTypes[] cacheAnimations = AnimationPlayer.Instance._sendingAnimationPackage;
            cacheAnimations[0] = AnimationPlayer.Instance._currentAnimationsAvailable[WalkAPI.AnimationType1 - 1];
            cacheAnimations[1] = AnimationPlayer.Instance._currentAnimationsAvailable[WalkAPI.AnimationType2 - 1];
            AnimationPlayer.Instance.InitCharacter(ref _currentMovingCharacetrs);
            AnimationPlayer.Instance.InitAnimation(ref cacheAnimations);
            AnimationPlayer.Instance.PlayBothAnimation();
            yield return new WaitForSeconds(3f);
            int VoiceID2 = TakeData.TakeInt("VoiceTableData", "VoiceIDByParam3AndOrderNo", 610.ToString(), WalkAPI.PairID.ToString(), 2.ToString());
            int FakeCharaID2 = TakeData.TakeInt("VoiceTableData", "VoiceTypeParam1", VoiceID2.ToString());
            string FileName2 = TakeData.Take("VoiceTableData", "FileName", VoiceID2.ToString());
            string DisplayText2 = TakeData.Take("VoiceTableData", "DisplayText", VoiceID2.ToString());

            Debug.Log("<color=Cyan>VoiceID2 is *************:" + VoiceID2 + "</color>");
            Debug.Log("<color=Cyan>DisplayText2 is *************:" + DisplayText2 + "</color>");
            StrollAudioController.Instance.PlayAltVoice(FileName2);
            if (WalkAPI.CharaID2 == FakeCharaID2)
            {
                C2Frame.transform.Find("Word").GetComponent<Text>().text = DisplayText2;
                C2Frame.GetComponent<Animator>().Play("Chara2Text");
            }
            else
            {
                C1Frame.transform.Find("Word").GetComponent<Text>().text = DisplayText2;
                C1Frame.GetComponent<Animator>().Play("CharaText");
            }
        }
        // Sprite index 5 is the resting sprite that TouchChara and SetCloseBoxMove also restore
        // after their temporary sprite changes.
        C1Frame.transform.Find("Button").GetComponent<Button>().enabled = true;
        C2Frame.transform.Find("Button").GetComponent<Button>().enabled = true;
        Chara1.GetComponent<Image>().sprite = WalkAPI.SDSprite1[5];
        Chara2.GetComponent<Image>().sprite = WalkAPI.SDSprite2[5];
    }

    /// <summary>
    /// Only resuming (pauseStatus false) triggers a resync. Pausing does nothing here.
    /// </summary>
    public void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            return;
        }
        StartCoroutine(BGReturn());
    }
    /// <summary>
    /// Asks the server for the current time, then re-reads the WalkTime values and rebuilds Minute
    /// and Second. The TimeCounter chain already running keeps ticking from these new values. For
    /// example, RemainTime 125 gives 2 minutes 5 seconds; a negative value shows 0:00.
    /// </summary>
    public IEnumerator BGReturn()
    {
        yield return StartCoroutine(Caller.CallNowTimeAPI());
        RemainTime = TakeData.TakeInt("WalkTime", "RemainingTime");
        TotalTime = TakeData.TakeInt("WalkTime", "TotalTime");
        // Yielding the assigned value assigns PassedTime and resumes the coroutine on the next
        // frame.
        yield return PassedTime = TakeData.TakeInt("WalkTime", "PassedTime");
        CurrentTime = PassedTime;

        if (RemainTime >= 0)
        {
            Minute = (int)RemainTime / 60;
            Second = (int)RemainTime % 60;
        }
        else
        {
            Minute = 0;
            Second = 0;
        }
    }

    /// <summary>
    /// Sets up the clock from the WalkTime values already in the data store, without a server call.
    /// It then starts the per-second counter, restores the drop state and only after that lets
    /// Update poll the clock and starts the progress-strip tweens.
    /// </summary>
    public IEnumerator GetNowTime()
    {
        RemainTime = TakeData.TakeInt("WalkTime", "RemainingTime");
        TotalTime = TakeData.TakeInt("WalkTime", "TotalTime");
        yield return PassedTime = TakeData.TakeInt("WalkTime", "PassedTime");
        CurrentTime = PassedTime;
        if (RemainTime >= 0)
        {
            Minute = (int)RemainTime / 60;
            Second = (int)RemainTime % 60;
        }
        else
        {
            Minute = 0;
            Second = 0;
        }
        // The countdown starts before SetInitialization, so the clock keeps running while a
        // pending drop is being shown.
        StartCoroutine(TimeCounter());
        Debug.Log("TotalTime is *************************:" + TotalTime);
        TimeDisplay();

        yield return StartCoroutine(SetInitialization());
        MovingStart = true;
        // Elapsed seconds are passed as PassTime so the strip starts at the walk's current
        // progress.
        MoveSmallCharacter(RemainTime, CurrentTime);
    }

    /// <summary>
    /// Rebuilds drop state when the screen opens. It announces at most one drop that was earned
    /// while away, recounts the tallies for every earned drop, and sets up one box slot per drop of
    /// the walk.
    /// </summary>
    public IEnumerator SetInitialization()
    {
        // CurrentStage must be set before any WalkStageDropInfo lookup, because those rows are
        // keyed by stage.
        yield return CurrentStage = TakeData.TakeInt("PlayerGameInfo", "G3StageID");
        G3ResultDropNoCount = TakeData.TakeInt("PlayerGameInfo", "G3ResultDropNoCount");
        G3PreviousDropCount = TakeData.TakeInt("Walk", "G3PreviousObtainedItemCount");
        // Example: TotalTime 3600 with 5 drops gives PerTime 600, so drops fall at 600, 1200,
        // 1800, 2400 and 3000 seconds, and the last 600 seconds bring none.
        PerTime = (TotalTime / (G3ResultDropNoCount + 1));
        int ValueNow;
        // At or past the total, the value is clamped to the full drop count instead of dividing, so the
        // index stays inside the G3ResultDropNo list.
        if (PassedTime >= TotalTime)
        {
            ValueNow = G3ResultDropNoCount;
        }
        else
        {
            // Example: PassedTime 1300 with PerTime 600 gives 2.17, which floors to 2 earned
            // drops.
            ValueNow = Mathf.FloorToInt(PassedTime / PerTime);
        }
        // Only the newest unannounced drop (index ValueNow - 1) is animated, even if several were
        // earned since the last announcement; the others are still counted below. For example, a
        // stored count of 0 and ValueNow 2 shows only drop 1.
        if (ValueNow > G3PreviousDropCount)
        {
            int Rarity = 0;
            Drop.SetActive(true);
            StrollAudioController.Instance.PlayGetItem();
            int DropNo = TakeData.TakeInt("PlayerGameInfo", "G3ResultDropNo", (ValueNow - 1).ToString());
            int DropTypeCode = TakeData.TakeInt("WalkStage", "WalkStageDropInfo", CurrentStage.ToString(), "DropTypeCode", DropNo.ToString());
            int TargetID = TakeData.TakeInt("WalkStage", "WalkStageDropInfo", CurrentStage.ToString(), "TargetID", DropNo.ToString());
            Rarity = RarityDetect(DropTypeCode, TargetID);
            SetBoxImage(Rarity - 1);
            SetEffectOn(Rarity - 1);
            yield return new WaitForSeconds(DropWait);
            for (int i = 0; i < 3; i++)
            {
                BoxEffect[i].SetActive(false);
            }
            Drop.SetActive(false);
            // Storing ValueNow means reopening the screen will not announce this drop again.
            SetData.InstallInt("SetWalkData", ValueNow, "G3PreviousObtainedItemCount");
        }
        // DropNow seeds SetCloseBoxMove's baseline, so drops restored here are not announced a
        // second time.
        DropNow = ValueNow;
        // The tallies start at zero on each load, so recounting drops 0 to ValueNow - 1 gives the
        // full totals.
        for (int i = 0; i < ValueNow; i++)
        {
            int Rarity = 0;
            G3DropNo = TakeData.TakeInt("PlayerGameInfo", "G3ResultDropNo", i.ToString());
            int Code = G3DropNo;
            int DropTypeCode = TakeData.TakeInt("WalkStage", "WalkStageDropInfo", CurrentStage.ToString(), "DropTypeCode", Code.ToString());
            int TargetID = TakeData.TakeInt("WalkStage", "WalkStageDropInfo", CurrentStage.ToString(), "TargetID", Code.ToString());
            Rarity = RarityDetect(DropTypeCode, TargetID);
            CountBox(Rarity);

        }
        // Every drop of the walk gets a slot, earned or not. Mathf.Min clamps rarity 4 to the last
        // sprite, index 2, which matches CountBox adding rarity 4 to gold.
        for (int i = 0; i < G3ResultDropNoCount; i++)
        {
            CloseBoxImage[i].gameObject.SetActive(true);
            OpenBoxImage[i].gameObject.SetActive(true);
            int Rarity = 0;
            int G3DropNo = TakeData.TakeInt("PlayerGameInfo", "G3ResultDropNo", i.ToString());//取得產生的物件DropNo
            int GetTypeCode = TakeData.TakeInt("WalkStage", "WalkStageDropInfo", CurrentStage.ToString(), "DropTypeCode", G3DropNo.ToString());
            int GetTargetID = TakeData.TakeInt("WalkStage", "WalkStageDropInfo", CurrentStage.ToString(), "TargetID", G3DropNo.ToString());
            Rarity = RarityDetect(GetTypeCode, GetTargetID);
            Debug.Log("<color=Cyan>Rarity is : " + Rarity + "</color>");
            CloseBoxImage[i].sprite = CloseBoxSprite[Mathf.Min(Rarity, CloseBoxSprite.Length) - 1];
            OpenBoxImage[i].sprite = OpenBoxSprite[Mathf.Min(Rarity, OpenBoxSprite.Length) - 1];
        }
    }
    /// <summary>
    /// Ticks once per second and continues by starting a fresh copy of itself after each tick, so a
    /// single chain runs for the life of the component; at 0:00 it only waits. For example, 1:00
    /// becomes 0:59, and 0:05 becomes 0:04.
    /// </summary>
    public IEnumerator TimeCounter()
    {
        {
            yield return new WaitForSeconds(1f);
            if (Second > 0)
            {
                Second--;
                TimeDisplay();
            }
            else if (Minute > 0)
            {
                Minute--;
                Second = 59;
                TimeDisplay();
                if (Minute < 1)
                {
                }
            }
            StartCoroutine(TimeCounter());
        }
    }
    /// <summary>
    /// Negative values are clamped to zero before display. Seconds are padded to two digits (7
    /// shows as "07"), while minutes are not padded.
    /// </summary>
    public void TimeDisplay()
    {
        Second = Mathf.Max(Second, 0);
        Minute = Mathf.Max(Minute, 0);
        MainPage.transform.Find("Time").Find("Minute").GetComponent<Text>().text = Minute.ToString();
        if (Second < 10)
        {
            MainPage.transform.Find("Time").Find("Second").GetComponent<Text>().text = "0" + Second.ToString();
        }
        else
        {
            MainPage.transform.Find("Time").Find("Second").GetComponent<Text>().text = Second.ToString();
        }
    }

    /// <summary>
    /// Rebuilds elapsed time from the clock and maps it to a segment. Example: TotalTime 3600 at
    /// 49:50 remaining gives 3600 - 2990 = 610 elapsed seconds, and 610 / 600 floors to segment 1,
    /// the first box.
    /// </summary>
    public IEnumerator WithTimeChanging()
    {
        CurrentTime = TotalTime - Minute * 60 - Second;
        value = Mathf.FloorToInt(CurrentTime / PerTime);

        yield return StartCoroutine(SetCloseBoxMove(value));
        // At 0:00 the server decides whether the walk is over. IsFlag stops the copies that Update
        // starts on later frames from asking again during the request and for three seconds after
        // it. If time still remains, the flag clears and the check repeats; IsNormalEnd stops it
        // for good once the walk has ended.
        if (Minute == 0 && Second == 0 && !IsNormalEnd && !IsFlag)
        {
            IsFlag = true;
            int CurrentRemaintime = 0;
            yield return StartCoroutine(Caller.CallNowTimeAPI());
            yield return CurrentRemaintime = TakeData.TakeInt("WalkTime", "RemainingTime");
            if (CurrentRemaintime <= 0)
            {
                IsNormalEnd = true;
                // A timed end passes 1 to the end API, while SpeedUp passes 2. Setting
                // Walking1_tutorial to 3 marks this tutorial stage past the item step, and
                // callCardListApi asks for the card list to be reloaded.
                yield return StartCoroutine(Caller.CallWalkEndAPI(1));
                PlayerPrefs.SetInt("Walking1_tutorial", 3);
                Data.LoadSceneDataManager.Instance.callCardListApi = true;
                yield return StartCoroutine(SetWalkFinish());
            }
            yield return new WaitForSeconds(3f);
            IsFlag = false;
        }
    }
    /// <summary>
    /// Places the strip at the current progress fraction and tweens it to the end. Example:
    /// TotalTime 600 and PassTime 150 give fraction 0.25, so the mask fill is 0.75, the Arrow x is
    /// -254 + 437 × 0.25 = -144.75, and the Body x is -330 + 438 × 0.25 = -220.5.
    /// </summary>
    public void MoveSmallCharacter(float RemainTime, float PassTime)
    {
        MainPart.transform.Find("Mask").GetComponent<Image>().fillAmount = 1 - PassTime / TotalTime;
        MainPart.transform.Find("Arrow").GetComponent<RectTransform>().localPosition = new Vector3(-254 + (437) * PassTime / TotalTime, -23, 0);
        MainPart.transform.Find("Body").GetComponent<RectTransform>().localPosition = new Vector3(-330 + (438) * PassTime / TotalTime, -6, 0);
        // Each tween lasts RemainTime seconds, so the strip arrives as the clock reaches zero. The
        // targets 183 and 108 equal the start offsets plus the full spans (-254 + 437 and -330 +
        // 438), so the set positions and the tweens agree.
        MainPart.transform.Find("Mask").GetComponent<Image>().DOFillAmount(0, RemainTime);
        MainPart.transform.Find("Arrow").GetComponent<RectTransform>().DOLocalMoveX(183, RemainTime);
        MainPart.transform.Find("Body").GetComponent<RectTransform>().DOLocalMoveX(108, RemainTime);
    }

    /// <summary>
    /// Announces one drop: it looks up the drop's type and target for the current stage, sets the
    /// pop-up box sprite and effect by rarity, shows the character sprites at index rarity - 1 and
    /// adds the drop to the tallies. Unlike the box sprite, the character sprite index is not
    /// clamped.
    /// </summary>
    public void SetBox(int DropNo)
    {
        int Rarity = 0;
        int TypeCode = TakeData.TakeInt("WalkStage", "WalkStageDropInfo", CurrentStage.ToString(), "DropTypeCode", DropNo.ToString());
        int TargetID = TakeData.TakeInt("WalkStage", "WalkStageDropInfo", CurrentStage.ToString(), "TargetID", DropNo.ToString());
        Rarity = RarityDetect(TypeCode, TargetID);
        SetBoxImage(Rarity - 1);
        SetEffectOn(Rarity - 1);
        Chara1.GetComponent<Image>().sprite = WalkAPI.SDSprite1[Rarity - 1];
        Chara2.GetComponent<Image>().sprite = WalkAPI.SDSprite2[Rarity - 1];
        CountBox(Rarity);
    }

    /// <summary>
    /// BoxIndex is rarity - 1 and is clamped to the last sprite, so rarity 4 gives index 3, which
    /// is clamped to 2.
    /// </summary>
    public void SetBoxImage(int BoxIndex)
    {
        Drop.transform.Find("Box").GetComponent<Image>().sprite = CloseBoxSprite[Mathf.Min(BoxIndex, CloseBoxSprite.Length - 1)];
    }
    /// <summary>
    /// Clamped the same way as SetBoxImage, so rarities 3 and 4 both light the third effect.
    /// </summary>
    public void SetEffectOn(int EffectIndex)
    {
        BoxEffect[Mathf.Min(EffectIndex, BoxEffect.Length - 1)].SetActive(true);
    }
    /// <summary>
    /// Rarity 1 is copper, 2 is silver, and 3 or 4 is gold; any other value is not counted. Each
    /// case also rewrites its tally text.
    /// </summary>
    private void CountBox(int Rarity)
    {
        switch (Rarity)
        {
            case 1:
                CopperCount++;
                Menu.transform.Find("TabBase/Stage/Main/FoundBox/Copper").GetComponentInChildren<Text>().text = CopperCount.ToString();
                break;
            case 2:
                SilverCount++;
                Menu.transform.Find("TabBase/Stage/Main/FoundBox/Silver").GetComponentInChildren<Text>().text = SilverCount.ToString();
                break;
            case 3:
            case 4:
                GoldCount++;
                Menu.transform.Find("TabBase/Stage/Main/FoundBox/Gold").GetComponentInChildren<Text>().text = GoldCount.ToString();
                break;
        }
    }
    /// <summary>
    /// Announces a newly reached segment: it plays the key 620 voice pair around the drop pop-up,
    /// counts any drops skipped between two polls, shows the reached drop, and stores the new
    /// announced count.
    /// </summary>
    private IEnumerator SetCloseBoxMove(int value)
    {

        // When value equals DropNow, nothing happens. Example: DropNow 1 and value 3 make the skip
        // loop count drop index 1, and SetBox then counts index 2.
        if (value != DropNow)
        {
            // Example: with 5 drops, the final segment gives value 6, which is not below 6 and is
            // ignored.
            if (value < G3ResultDropNoCount + 1)//當DropNow==G3ResultDropNoCount代表已經其他大於value的都會被忽略
            {
                // DropNow is updated before the first wait, so copies started on later frames see
                // value == DropNow and do nothing while this pop-up is showing.
                int PreviousDropNow = DropNow;
                DropNow = value;
                Drop.SetActive(true);
                StrollAudioController.Instance.PlayGetItem();
                int VoiceID1 = TakeData.TakeInt("VoiceTableData", "VoiceIDByParam3AndOrderNo", 620.ToString(), WalkAPI.PairID.ToString(), 1.ToString());
                int VoiceID2 = TakeData.TakeInt("VoiceTableData", "VoiceIDByParam3AndOrderNo", 620.ToString(), WalkAPI.PairID.ToString(), 2.ToString());
                int FakeCharaID2 = TakeData.TakeInt("VoiceTableData", "VoiceTypeParam1", VoiceID2.ToString());
                string FileName1 = TakeData.Take("VoiceTableData", "FileName", VoiceID1.ToString());
                string FileName2 = TakeData.Take("VoiceTableData", "FileName", VoiceID2.ToString());
                string DisplayText1 = TakeData.Take("VoiceTableData", "DisplayText", VoiceID1.ToString());
                string DisplayText2 = TakeData.Take("VoiceTableData", "DisplayText", VoiceID2.ToString());

                StrollAudioController.Instance.PlayAltVoice(FileName1);
                if (WalkAPI.CharaID2 == FakeCharaID2)
                {
                    C1Frame.transform.Find("Word").GetComponent<Text>().text = DisplayText1;
                    C1Frame.GetComponent<Animator>().Play("CharaText");
                }
                else
                {
                    C2Frame.transform.Find("Word").GetComponent<Text>().text = DisplayText1;
                    C2Frame.GetComponent<Animator>().Play("Chara2Text");
                }
                G3DropNo = TakeData.TakeInt("PlayerGameInfo", "G3ResultDropNo", (value - 1).ToString());//取得產生的物件DropNo
                for (int j = PreviousDropNow; j < value - 1; j++)
                {
                    int SkippedDropNo = TakeData.TakeInt("PlayerGameInfo", "G3ResultDropNo", j.ToString());
                    int SkippedTypeCode = TakeData.TakeInt("WalkStage", "WalkStageDropInfo", CurrentStage.ToString(), "DropTypeCode", SkippedDropNo.ToString());
                    int SkippedTargetID = TakeData.TakeInt("WalkStage", "WalkStageDropInfo", CurrentStage.ToString(), "TargetID", SkippedDropNo.ToString());
                    CountBox(RarityDetect(SkippedTypeCode, SkippedTargetID));
                }
                SetBox(G3DropNo);
                // After DropWait the second line plays, both characters return to sprite index 5,
                // all effects and the pop-up are hidden, and DropNow is stored as the announced
                // count.
                yield return new WaitForSeconds(DropWait);
                StrollAudioController.Instance.PlayAltVoice(FileName2);
                if (WalkAPI.CharaID2 == FakeCharaID2)
                {
                    C2Frame.transform.Find("Word").GetComponent<Text>().text = DisplayText2;
                    C2Frame.GetComponent<Animator>().Play("Chara2Text");
                }
                else
                {
                    C1Frame.transform.Find("Word").GetComponent<Text>().text = DisplayText2;
                    C1Frame.GetComponent<Animator>().Play("CharaText");
                }
                Chara1.GetComponent<Image>().sprite = WalkAPI.SDSprite1[5];
                Chara2.GetComponent<Image>().sprite = WalkAPI.SDSprite2[5];

                for (int i = 0; i < 3; i++)
                {
                    BoxEffect[i].SetActive(false);
                }
                Drop.SetActive(false);

                SetData.InstallInt("SetWalkData", DropNow, "G3PreviousObtainedItemCount");
            }
        }
    }

    /// <summary>
    /// This button entry point starts SpeedUp. IfTutorial 1 makes finishing free.
    /// </summary>
    public void SetSpeedUp(int IfTutorial)
    {
        StartCoroutine(SpeedUp(IfTutorial));
    }
    /// <summary>
    /// This button entry point fills the crown-star dialogs through SetCrownStarDelay.
    /// </summary>
    public void SetCrownStar(int IfTutorial)
    {
        StartCoroutine(SetCrownStarDelay(IfTutorial));
    }

    public void GotoShop()
    {
        ShopManager.Instance.Open();
    }

    /// <summary>
    /// Refreshes the walk list from the server, then writes the star cost and the before and after
    /// balances into both dialogs. Example: RemainTime 250 gives 250 / 120 = 2.08, which rounds up
    /// to 3 stars, and a balance of 5 then shows 2 after. IfTutorial values other than 0 and 1
    /// leave both the cost and the after balance at 0.
    /// </summary>
    public IEnumerator SetCrownStarDelay(int IfTutorial)
    {
        yield return StartCoroutine(Caller.CallWalkListAPI(default(TextController)));
        RemainTime = TakeData.TakeInt("WalkTime", "RemainingTime");
        int NeedStone = 0;
        int Aftermoney3 = 0;
        if (IfTutorial == 0)
        {
            NeedStone = Mathf.CeilToInt(RemainTime / 120);
            Aftermoney3 = (crown_star_num - Mathf.CeilToInt(RemainTime / 120));
        }
        else if (IfTutorial == 1)
        {
            NeedStone = 0;
            Aftermoney3 = crown_star_num;
        }
        string paragraph1 = IFCode.ColorStartPink + "クラウンスター</color>を" + IFCode.ColorStartPink + "" + NeedStone + "個使用</color>して、 " + IFCode.ColorStartPink + "散策を完了</color>させます。";
        string paragraph2 = IFCode.ColorStartPink + "<size=22>残り時間分のアイテムもGETできます。</size></color>";
        string kuhaku = " ";
        string paragraph3 = IFCode.ColorStartPink + "クラウンスター</color>を" + IFCode.ColorStartPink + "" + NeedStone + "個使用</color>して、";
        string paragraph4 = IFCode.ColorStartPink + "散策を完了</color>させます。";
        string paragraph5 = IFCode.ColorStartPink + "<size=22>残り時間分のアイテムもGETできます。</size></color>";

        MainPage.transform.Find("SpeedUpConfirm/BG/Introduction").GetComponent<Text>().text =
            paragraph1 + '\n' + kuhaku + '\n' + paragraph2;
        MainPage.transform.Find("NoCrown/BG/Introduction").GetComponent<Text>().text =
            paragraph3 + '\n' + paragraph4 + '\n' + kuhaku + '\n' + paragraph5;

        MainPage.transform.Find("SpeedUpConfirm/BG/CrownStar/Before").GetComponent<Text>().text = crown_star_num.ToString();
        MainPage.transform.Find("NoCrown/BG/CrownStar/Before").GetComponent<Text>().text = crown_star_num.ToString();
        MainPage.transform.Find("SpeedUpConfirm/BG/CrownStar/After").GetComponent<Text>().text = Aftermoney3.ToString();
        MainPage.transform.Find("NoCrown/BG/CrownStar/After").GetComponent<Text>().text = Aftermoney3.ToString();
    }
    /// <summary>
    /// Recomputes the cost from freshly fetched remaining time at the moment of confirming, using
    /// the same rule as SetCrownStarDelay. With enough stars, it plays the jump and fast-scroll
    /// animation and ends the walk early. Otherwise, it swaps the confirm dialog for the NoCrown
    /// dialog.
    /// </summary>
    public IEnumerator SpeedUp(int IfTutorial)
    {
        yield return StartCoroutine(Caller.CallWalkListAPI(default(TextController)));
        int NeedStone = 0;
        RemainTime = TakeData.TakeInt("WalkTime", "RemainingTime");
        if (IfTutorial == 0)
        {
            NeedStone = Mathf.CeilToInt(RemainTime / 120);
        }
        else if (IfTutorial == 1)
        {
            NeedStone = 0;
        }
        if (crown_star_num >= NeedStone)
        {
            Menu.SetActive(false);
            MainPage.transform.Find("HomeButton").GetComponent<Button>().enabled = false;
            MainPage.transform.Find("MenuButton").GetComponent<Button>().enabled = false;
            MainPage.transform.Find("Character1").gameObject.SetActive(false);
            MainPage.transform.Find("Character2").gameObject.SetActive(false);
            MainPage.transform.Find("Character3").gameObject.SetActive(true);
            MainPage.transform.Find("Character4").gameObject.SetActive(true);
            // isleft1 and isleft2 choose the turned jump clip, so each jumping character faces the
            // side its walking character used.
            if (WalkAPI.isleft1)
            {
                MainPage.transform.Find("Character3/C3/Character3").GetComponent<Animator>().Play("C4JumpTurn");
            }
            else
            {
                MainPage.transform.Find("Character3/C3/Character3").GetComponent<Animator>().Play("C4Jump");
            }
            if (WalkAPI.isleft2)
            {
                MainPage.transform.Find("Character4/C4/Character4").GetComponent<Animator>().Play("C4JumpTurn");
            }
            else
            {
                MainPage.transform.Find("Character4/C4/Character4").GetComponent<Animator>().Play("C4Jump");
            }
            SpeedAir.SetActive(true);
            // The background scrolls fast for three seconds, then the sound stops, and after half
            // a second the scroll Animator takes over for one more second before the jumping
            // characters are hidden.
            BGScroll.RightSpeed = 10.0f;
            StrollAudioController.Instance.PlaySpeedUp();
            yield return new WaitForSeconds(3f);
            StrollAudioController.Instance.PlaySpeedStop();
            yield return new WaitForSeconds(0.5f);
            BGScroll.gameObject.GetComponent<Animator>().enabled = true;
            yield return new WaitForSeconds(1.0f);
            SpeedAir.SetActive(false);
            MainPage.transform.Find("Character3").gameObject.SetActive(false);
            MainPage.transform.Find("Character4").gameObject.SetActive(false);
            // The early end passes 2 to the end API, and the result sequence then runs just as for
            // a timed end.
            yield return StartCoroutine(Caller.CallWalkEndAPI(2));
            Data.LoadSceneDataManager.Instance.callCardListApi = true;
            yield return StartCoroutine(SetWalkFinish());
        }
        else
        {
            MainPage.transform.Find("SpeedUpConfirm").gameObject.SetActive(false);
            MainPage.transform.Find("NoCrown").gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Plays the finish transition in a fixed order: hide the walkers, play the MainPage animation,
    /// hide the page after MainOverWait, load the end effect, wait FinishWait, and show the result
    /// page. SetResult must finish before the result tutorial is considered.
    /// </summary>
    private IEnumerator SetWalkFinish()
    {
        MainPage.transform.Find("Character1").gameObject.SetActive(false);
        MainPage.transform.Find("Character2").gameObject.SetActive(false);
        MainPage.GetComponent<Animator>().Play("MainPage");
        yield return new WaitForSeconds(MainOverWait);
        MainPage.SetActive(false);
        V2ResourceManager.Instance.GetObject("sansaku_effect_end", (endEffect) =>
        {
            StartCoroutine(startEffectCo(endEffect, endEffectParent));
        }, false);
        yield return new WaitForSeconds(FinishWait);
        ResultPage.SetActive(true);
        StrollAudioController.Instance.PlayFinish(WalkAPI.CharaID1);
        yield return StartCoroutine(SetResult());

        //Kyara_Dialog
        StartCoroutine(WalkTutorial3());
    }
    /// <summary>
    /// Fills the result page from the post-walk data and compares it with WalkAPI's pre-walk
    /// values. It then seeds the bar animations, shows hearts and animates the coin count. IsResult
    /// is set only after every field that Update reads has been filled.
    /// </summary>
    public IEnumerator SetResult()
    {
        ResultPage.transform.Find("Frame/Rank/PlusExp").GetComponent<Text>().text = "+" + TakeData.TakeInt("WalkStage", "RankExpUp", CurrentStage.ToString());
        ResultPage.transform.Find("Frame/C1Information/CT./CTExp/PlusExp").GetComponent<Text>().text = "+" + TakeData.TakeInt("WalkStage", "CardLevelExpUp", CurrentStage.ToString());
        ResultPage.transform.Find("Frame/C2Information/CT./CTExp/PlusExp").GetComponent<Text>().text = "+" + TakeData.TakeInt("WalkStage", "CardLevelExpUp", CurrentStage.ToString());
        ResultPage.transform.Find("Frame/Coin/PlusCoin").GetComponent<Text>().text = "+" + TakeData.TakeInt("Walk", "Money1Up");
        // PlayerRankUpCount is the number of rank wraps LevelUp animates; each wrap starts
        // RankUpOn.
        yield return RankUpCount = TakeData.TakeInt("Walk", "PlayerRankUpCount");
        RankNO = TakeData.TakeInt("PlayerBasicInfo", "RankInfo", "Rank");
        RankExpStatus = TakeData.TakeInt("PlayerBasicInfo", "RankInfo", "RankExpStatus");
        // Each bar starts from its pre-walk exp status and climbs toward the post-walk status read
        // just above.
        CurrentStatus1 = WalkAPI.RankExpStatus;

        CurrentMoney = WalkAPI.Money1;
        Money1 = TakeData.TakeInt("PlayerBasicInfo", "Money1");
        // For example, 1000 coins before and 1500 after give Money1Up 500.
        Money1Up = Money1 - WalkAPI.Money1;


        CardLevel1 = TakeData.TakeInt("CardStatusLevelInfo", "Level", WalkAPI.CardUID1.ToString());
        CardLevel2 = TakeData.TakeInt("CardStatusLevelInfo", "Level", WalkAPI.CardUID2.ToString());
        LevelExpStatus1 = TakeData.TakeInt("CardStatusLevelInfo", "LevelExpStatus", WalkAPI.CardUID1.ToString());
        LevelExpStatus2 = TakeData.TakeInt("CardStatusLevelInfo", "LevelExpStatus", WalkAPI.CardUID2.ToString());
        CurrentStatus2 = WalkAPI.LevelExpStatus1;
        CurrentStatus3 = WalkAPI.LevelExpStatus2;
        // For example, card level 12 before and 14 after give LevelUp1 = 2, so the card 1 bar
        // wraps twice.
        LevelUp1 = CardLevel1 - WalkAPI.CardLevel1;
        LevelUp2 = CardLevel2 - WalkAPI.CardLevel2;

        yield return Intimacy1 = TakeData.TakeInt("CardStatusInfo", "Intimacy", WalkAPI.CardUID1.ToString());
        yield return Intimacy2 = TakeData.TakeInt("CardStatusInfo", "Intimacy", WalkAPI.CardUID2.ToString());
        Debug.Log("<color=Cyan>Intimacy1 is *************:" + Intimacy1 + "</color>");
        Debug.Log("<color=Cyan>Intimacy2 is *************:" + Intimacy2 + "</color>");

        SetIntimacy(Intimacy1, Intimacy2);
        IsResult = true;
        StartCoroutine(SetMoneyUp());
        yield return new WaitUntil(() => IsMoneyUpFinished == true);
        // The final text is written exactly because the animated count can overshoot. For example,
        // with a gain of 500 from 1000, steps of 10 reach 1500, then 1510 is shown before the
        // count stops, and this line corrects it to 1500.
        ResultPage.transform.Find("Frame/Coin/Text").GetComponent<Text>().text = Money1.ToString();

    }

    /// <summary>
    /// Each 1000 points of intimacy fills one heart, and the remainder partly fills the next heart.
    /// Example: 2350 gives full 2 and remainder 350, so children 1 and 2 are filled and child 3
    /// shows 0.35 with Heart[1]. For 500, full is 0: child 1 is first filled and then set to 0.5.
    /// </summary>
    public void SetIntimacy(int Index1, int Index2)
    {
        Sequence heart1Sequence = DOTween.Sequence();
        Sequence heart2Sequence = DOTween.Sequence();

        int full1 = Index1 / 1000;
        int remainder1 = Index1 % 1000;
        int full2 = Index2 / 1000;
        int remainder2 = Index2 % 1000;
        int For1 = -1;
        int For2 = -1;
        if (full1 == 0)
        {
            For1 = 2;
        }
        else
        {
            For1 = full1 + 1;
        }
        if (full2 == 0)
        {
            For2 = 2;
        }
        else
        {
            For2 = full2 + 1;
        }
        // Children 1 to full are filled, and child 0 is never touched. The pulse is appended once
        // per loop pass while a remainder exists, so with full 2 it plays twice in a row.
        for (int i = 1; i < For1; i++)
        {
            WalkAPI.Heart1.transform.parent.GetChild(i).Find("Image").GetComponent<Image>().fillAmount = 1;
            if (remainder1 > 0)
            {
                WalkAPI.Heart1.transform.parent.GetChild(full1 + 1).Find("Image").GetComponent<Image>().fillAmount = (remainder1 / 1000f);
                WalkAPI.Heart1.transform.parent.GetChild(full1 + 1).Find("Image").GetComponent<Image>().sprite = Heart[1];
                heart1Sequence.Append(WalkAPI.Heart1.transform.parent.GetChild(full1 + 1).DOScale(Vector3.one, 0.3f))
                        .Join(WalkAPI.Heart1.transform.parent.GetChild(full1 + 1).GetComponent<RectTransform>().DOLocalMoveZ(-1, 0.3f))
                        .SetLoops(2, LoopType.Yoyo)
                        .SetEase(Ease.OutQuad);
            }
        }
        for (int i = 1; i < For2; i++)
        {
            WalkAPI.Heart2.transform.parent.GetChild(i).Find("Image").GetComponent<Image>().fillAmount = 1;
            if (remainder2 > 0)
            {
                WalkAPI.Heart2.transform.parent.GetChild(full2 + 1).Find("Image").GetComponent<Image>().fillAmount = (remainder2 / 1000f);
                WalkAPI.Heart2.transform.parent.GetChild(full2 + 1).Find("Image").GetComponent<Image>().sprite = Heart[1];
                heart2Sequence.Append(WalkAPI.Heart2.transform.parent.GetChild(full2 + 1).DOScale(Vector3.one, 0.3f))
                        .Join(WalkAPI.Heart2.transform.parent.GetChild(full2 + 1).GetComponent<RectTransform>().DOLocalMoveZ(-1, 0.3f))
                        .SetLoops(2, LoopType.Yoyo)
                        .SetEase(Ease.OutQuad);
            }
        }
    }

    /// <summary>
    /// Moves the rank bar one step per call toward the post-walk status, with a step of ceil(total
    /// distance / FPS). UpSize is the number of ranks gained. Example without rank-up: going from
    /// 20 to 70 is a distance of 50, so the bar moves 1 per call and finishes after 50 calls.
    /// </summary>
    public void LevelUp(int PreStatus, int AfterStatus, int UpSize, int NowLevel, Text Percent, Slider Barvalue, Text Rank)
    {
        int StatusValue = 0;
        if (!IsUpOver1)
        {
            if (UpSize == 0)
            {
                StatusValue = AfterStatus - PreStatus;
                CurrentStatus1 += Mathf.CeilToInt((float)StatusValue / FPS);
                Percent.text = Mathf.RoundToInt(CurrentStatus1) + "%";
                Barvalue.value = Mathf.RoundToInt(CurrentStatus1);
                if (CurrentStatus1 >= AfterStatus)
                {
                    IsUpOver1 = true;
                }
            }
            else if (UpSize > 0)
            {
                // The distance includes 100 per wrap. Example: from 80 to 30 with one rank gained
                // is 30 + 100 - 80 = 50, so the bar rises to 100, resets to 0, updates the rank
                // text and starts the rank-up effect, then climbs to 30.
                StatusValue = AfterStatus + UpSize * 100 - PreStatus;
                CurrentStatus1 += Mathf.CeilToInt((float)StatusValue / FPS);
                if (CurrentStatus1 >= 100)
                {
                    CurrentStatus1 = 0;
                    LevelCount1++;
                    Rank.text = (NowLevel + LevelCount1).ToString();
                    StartCoroutine(RankUpOn());
                }
                Percent.text = Mathf.RoundToInt(CurrentStatus1) + "%";
                Barvalue.value = Mathf.RoundToInt(CurrentStatus1);
                // Reaching 100 always resets the bar to 0, so after the last wrap a target of
                // exactly 100 is treated as 0 and the animation can finish.
                if (AfterStatus == 100 && LevelCount1 == UpSize)
                {
                    AfterStatus = 0;
                }
                if (LevelCount1 == UpSize && CurrentStatus1 >= AfterStatus)
                {
                    IsUpOver1 = true;
                }
            }
            else
            {
                Debug.LogError("Rank error!");
            }
        }
    }

    /// <summary>
    /// Steps the card 1 exp bar exactly as LevelUp steps the rank bar, using CurrentStatus2 and
    /// LevelCount2, but with no percent text and no rank-up effect.
    /// </summary>
    public void LevelUpCard1(int PreStatus, int AfterStatus, int UpSize, int NowLevel, Slider Barvalue, Text Rank)
    {
        int StatusValue = 0;
        if (!IsUpOver2)
        {
            if (UpSize == 0)
            {
                StatusValue = AfterStatus - PreStatus;
                CurrentStatus2 += Mathf.CeilToInt((float)StatusValue / FPS);
                Barvalue.value = Mathf.RoundToInt(CurrentStatus2);
                if (CurrentStatus2 >= AfterStatus)
                {
                    IsUpOver2 = true;
                }
            }
            else if (UpSize > 0)
            {
                StatusValue = AfterStatus + UpSize * 100 - PreStatus;
                CurrentStatus2 += Mathf.CeilToInt((float)StatusValue / FPS);
                if (CurrentStatus2 >= 100)
                {
                    CurrentStatus2 = 0;
                    LevelCount2++;
                    Rank.text = (NowLevel + LevelCount2).ToString();
                }
                Barvalue.value = Mathf.RoundToInt(CurrentStatus2);
                if (AfterStatus == 100 && LevelCount2 == UpSize)
                {
                    AfterStatus = 0;
                }
                if (LevelCount2 == UpSize && CurrentStatus2 >= AfterStatus)
                {
                    IsUpOver2 = true;
                }
            }
            else
            {
                Debug.LogError("Rank error!");
            }
        }
    }

    /// <summary>
    /// Steps the card 2 exp bar the same way, using CurrentStatus3 and LevelCount3.
    /// </summary>
    public void LevelUpCard2(int PreStatus, int AfterStatus, int UpSize, int NowLevel, Slider Barvalue, Text Rank)
    {
        int StatusValue = 0;
        if (!IsUpOver3)
        {
            if (UpSize == 0)
            {
                StatusValue = AfterStatus - PreStatus;
                CurrentStatus3 += Mathf.CeilToInt((float)StatusValue / FPS);
                Barvalue.value = Mathf.RoundToInt(CurrentStatus3);
                if (CurrentStatus3 >= AfterStatus)
                {
                    IsUpOver3 = true;
                }
            }
            else if (UpSize > 0)
            {
                StatusValue = AfterStatus + UpSize * 100 - PreStatus;
                CurrentStatus3 += Mathf.CeilToInt((float)StatusValue / FPS);
                if (CurrentStatus3 >= 100)
                {
                    CurrentStatus3 = 0;
                    LevelCount3++;
                    Rank.text = (NowLevel + LevelCount3).ToString();
                }
                Barvalue.value = Mathf.RoundToInt(CurrentStatus3);
                if (AfterStatus == 100 && LevelCount3 == UpSize)
                {
                    AfterStatus = 0;
                }
                if (LevelCount3 == UpSize && CurrentStatus3 >= AfterStatus)
                {
                    IsUpOver3 = true;
                }
            }
            else
            {
                Debug.LogError("Rank error!");
            }
        }
    }


    /// <summary>
    /// Each pass adds one FPS-th of the gain while the count has not passed the final value; for
    /// example, a gain of 500 adds 10 per pass. Otherwise it sets IsMoneyUpFinished. It then chains
    /// another pass, so SetResult's wait ends as soon as the flag is set.
    /// </summary>
    public IEnumerator SetMoneyUp()
    {
        if (CurrentMoney <= Money1 && Money1Up > 0)
        {
            CurrentMoney += Money1Up / FPS;
            ResultPage.transform.Find("Frame/Coin/Text").GetComponent<Text>().text = Mathf.FloorToInt(CurrentMoney).ToString();
        }
        else
        {
            IsMoneyUpFinished = true;
        }
        Invoke("SetMoneyUp", 1 / FPS);
        yield return new WaitForSeconds(1 / FPS);
        StartCoroutine(SetMoneyUp());
    }

    /// <summary>
    /// This public flag is set true when a rank-up effect starts.
    /// </summary>
    public bool ifRankUp = false;
    public IEnumerator RankUpOn()
    {
        ifRankUp = true;
        yield return StartCoroutine(RankUpCo());
    }

    /// <summary>
    /// Maps a drop to rarity 1 to 4. Drop type 1 is always 1, type 6 takes the Rarity of its target
    /// item from ItemTableData, and every other type, including unknown ones, is 3.
    /// </summary>
    public int RarityDetect(int DropTypeCode, int TargetID)
    {
        switch (DropTypeCode)
        {
            case 0:
                return 3;
            case 1:
                return 1;
            case 2:
                return 3;
            case 3:
                return 3;
            case 4:
                return 3;
            case 5:
                return 3;
            case 6:
                {
                    Debug.Log("<color=Cyan>TargetID is : " + TargetID + "</color>");
                    return TakeData.TakeInt("ItemTableData", "Rarity", TargetID.ToString());
                }
            default:
                return 3;
        }
    }

    /// <summary>
    /// rankUpParent holds instantiated rank-up effects, and rankUpWinEffect is the prefab that
    /// RankUpCo copies.
    /// </summary>
    [Header("〇ランクアップ")]
    [SerializeField]
    private GameObject rankUpParent;
    [SerializeField]
    private RankUpWinEffect rankUpWinEffect;

    /// <summary>
    /// Instantiates a loaded effect under the given parent, keeping local layout
    /// (worldPositionStays false), and starts it. The coroutine ends one frame after the effect's
    /// completion callback fires.
    /// </summary>
    private IEnumerator startEffectCo(UnityEngine.Object startEffect, GameObject startEffectParent)
    {

        GameObject startEffObj = Instantiate(startEffect) as GameObject;
        startEffObj.transform.SetParent(startEffectParent.transform, false);
        startEffObj.gameObject.SetActive(true);
        bool isFinish = false;

        startEffObj.GetComponent<Effect.OpeningStartEffect>().InitEffect(true, () =>
        {
            isFinish = true;
        }, 0.003f);

        yield return new WaitUntil(() => isFinish);
        yield return null;
    }

    /// <summary>
    /// Shows one rank-up window, from WalkAPI's pre-walk rank to the post-walk RankNO. It first
    /// waits for the short rank-update API call on the PlayerRankController two levels up the
    /// hierarchy, then waits for the window's finish callback.
    /// </summary>
    public IEnumerator RankUpCo()
    {
        RankUpWinEffect.RankUpInfo rankUpInfo =
            new RankUpWinEffect.RankUpInfo(WalkAPI.RankNO, RankNO);

        RankUpWinEffect rankUp = Instantiate(rankUpWinEffect);
        bool isFinish = false;
        rankUp.transform.SetParent(rankUpParent.transform, false);
        rankUp.GetComponent<RectTransform>().localScale = Vector3.one;

        rankUp.Init(rankUpInfo, () =>
        {
            isFinish = true;
        });


        // If this object is not two levels below a PlayerRankController, GetComponent returns null
        // and the call fails.
        PlayerRankController rankcontroller = transform.parent.parent.GetComponent<PlayerRankController>();
        yield return StartCoroutine(rankcontroller.UpdateUserRankShortCallAPI());
        yield return new WaitUntil(() => isFinish);
    }

    /// <summary>
    /// Plays the rank-up window directly with the current rank fields, without any bar animation.
    /// </summary>
    public void Testeffect()
    {
        StartCoroutine(RankUpCo());
    }

    /// <summary>
    /// Plays a random tap line for character 1. Random.Range with integers excludes the upper
    /// bound, so the line number is 1 to 4; it selects both the key 640 voice row and sprite index
    /// 0 to 3. The tap button stays disabled until ReChangeSprite restores sprite 5.
    /// </summary>
    public void TouchChara1()
    {
        C1Frame.transform.Find("Button").GetComponent<Button>().enabled = false;
        int RandomVoice = UnityEngine.Random.Range(1, 5);
        StrollAudioController.Instance.PlayTapChara(WalkAPI.CharaID1, RandomVoice);
        int VoiceID = TakeData.TakeInt("VoiceTableData", "VoiceID", 640.ToString(), WalkAPI.CharaID1.ToString(), RandomVoice.ToString());
        string DisplayText = TakeData.Take("VoiceTableData", "DisplayText", VoiceID.ToString());
        C1Frame.transform.Find("Word").GetComponent<Text>().text = DisplayText;
        C1Frame.GetComponent<Animator>().Play("CharaText");
        Chara1.GetComponent<Image>().sprite = WalkAPI.SDSprite1[RandomVoice - 1];
        StartCoroutine(ReChangeSprite(Chara1, WalkAPI.SDSprite1[5], C1Frame.transform.Find("Button").GetComponent<Button>()));
    }
    /// <summary>
    /// Same as TouchChara1, for character 2 and its frame.
    /// </summary>
    public void TouchChara2()
    {
        C2Frame.transform.Find("Button").GetComponent<Button>().enabled = false;
        int RandomVoice = UnityEngine.Random.Range(1, 5);
        StrollAudioController.Instance.PlayTapChara(WalkAPI.CharaID2, RandomVoice);
        int VoiceID = TakeData.TakeInt("VoiceTableData", "VoiceID", 640.ToString(), WalkAPI.CharaID2.ToString(), RandomVoice.ToString());
        string DisplayText = TakeData.Take("VoiceTableData", "DisplayText", VoiceID.ToString());
        C2Frame.transform.Find("Word").GetComponent<Text>().text = DisplayText;
        C2Frame.GetComponent<Animator>().Play("Chara2Text");
        Chara2.GetComponent<Image>().sprite = WalkAPI.SDSprite2[RandomVoice - 1];
        StartCoroutine(ReChangeSprite(Chara2, WalkAPI.SDSprite2[5], C2Frame.transform.Find("Button").GetComponent<Button>()));
    }
    /// <summary>
    /// After three seconds, this restores the given sprite and re-enables the tap button, which
    /// allows one tap line at a time per character.
    /// </summary>
    private IEnumerator ReChangeSprite(GameObject Chara, Sprite CharaSprite, Button button)
    {
        yield return new WaitForSeconds(3f);
        Chara.GetComponent<Image>().sprite = CharaSprite;
        button.enabled = true;
    }
    /// <summary>
    /// Runs the result-screen tutorial only while WalkResult_tutorial is missing or 0. The flag
    /// becomes 1 only when the slides close, so leaving earlier replays the tutorial next time.
    /// </summary>
    public IEnumerator WalkTutorial3()
    {
        if (!PlayerPrefs.HasKey("WalkResult_tutorial") || PlayerPrefs.GetInt("WalkResult_tutorial") == 0)
        {
            PlayerPrefs.SetInt("WalkResult_tutorial", 0);
            yield return new WaitForSeconds(1f);
            OpenSenseiHelp3();
        }
    }

    /// <summary>
    /// Queues four dialogue entries in order, some with an empty audio name. When the dialogue
    /// closes, the slides open.
    /// </summary>
    private void OpenSenseiHelp3()
    {
        List<KyaraDialogueInfo> infoList = new List<KyaraDialogueInfo>();

        KyaraDialogueInfo info;
        info = new KyaraDialogueInfo();
        info.kyara_serifu = "やけに急いで" + '\n' + "帰って来たようだな" + '\n' + "" + IFCode.ColorStartPink + "プレゼント</color>をイチ早く" + '\n' + "特待生に渡したかったのかね";
        info.kyara_img_name = "tutorial_chara_5";
        info.kyara_audio_name = "alt_voice_chara_30_11";
        infoList.Add(info);

        info.kyara_serifu = "……ん？" + '\n' + "持ち帰ったアイテムはみんな、" + '\n' + "特待生へプレゼント" + '\n' + "してくれるぞ" + '\n' + "しっかり受け取っておくことだな";
        info.kyara_img_name = "tutorial_chara_3";
        info.kyara_audio_name = "";
        infoList.Add(info);

        info.kyara_serifu = "しかし無事に帰ってきて" + '\n' + "良かったな。" + '\n' + "……ま、俺だって生徒たちが心配" + '\n' + "なんだよ";
        info.kyara_img_name = "tutorial_chara_3";
        info.kyara_audio_name = "";
        infoList.Add(info);

        info.kyara_serifu = "以上！" + '\n' + "俺がコッソリ後をつけていた事は" + '\n' + "寮で言いふらさないように！";
        info.kyara_img_name = "tutorial_chara_4";
        info.kyara_audio_name = "alt_voice_chara_30_10";
        infoList.Add(info);

        KyaraOverSceneDialogueController.Instance.Initialize(infoList, OpenTutorialSlides3);
    }

    /// <summary>
    /// Shows three tutorial slides and marks the result tutorial done when they close.
    /// </summary>
    private void OpenTutorialSlides3()
    {
        List<string> urlList = new List<string>();
        urlList.Add("tutorial_walk_6");
        urlList.Add("tutorial_walk_7");
        urlList.Add("tutorial_walk_8");

        SlideWinController.Instance.Initialize(urlList, () =>
        {
            PlayerPrefs.SetInt("WalkResult_tutorial", 1);
        });
    }

    /// <summary>
    /// This is the first walk-tutorial stage. Walking1_tutorial moves from 0 to 1 after this
    /// dialogue, to 2 after the item dialogue, and to 3 at a timed end. Waiting one frame comes
    /// before the dialogue opens.
    /// </summary>
    public IEnumerator WalkTutorial2_1()
    {
        if (!PlayerPrefs.HasKey("Walking1_tutorial") || PlayerPrefs.GetInt("Walking1_tutorial") == 0)
        {
            PlayerPrefs.SetInt("Walking1_tutorial", 0);
            MainPage.transform.Find("MenuButton").GetComponent<Button>().enabled = false;
            MainPage.transform.Find("HomeButton").GetComponent<Button>().enabled = false;
            yield return null;
            OpenSenseiHelp2_1();
        }
    }

    /// <summary>
    /// Closing this dialogue records stage 1 and starts the drop demonstration in WalkTutorial2_2.
    /// </summary>
    private void OpenSenseiHelp2_1()
    {
        List<KyaraDialogueInfo> infoList = new List<KyaraDialogueInfo>();

        KyaraDialogueInfo info;
        info = new KyaraDialogueInfo();
        info.kyara_serifu = "ちょっ、ちょっ…、" + '\n' + "さすが特待生だな、おい" + '\n' + "この二人を組ませるなんて" + '\n' + "目が冴えてるな";
        info.kyara_img_name = "tutorial_chara_5";
        info.kyara_audio_name = "alt_voice_chara_30_11";
        infoList.Add(info);

        info.kyara_serifu = "この二人の間でしか見れない" + '\n' + "会話もしっかり" + '\n' + "チェックしておきな。" + '\n' + "じゃ、しっかり" + '\n' + "送り出してあげてほしい";
        info.kyara_img_name = "tutorial_chara_3";
        info.kyara_audio_name = "";
        infoList.Add(info);


        KyaraOverSceneDialogueController.Instance.Initialize(infoList, () =>
        {
            PlayerPrefs.SetInt("Walking1_tutorial", 1);
            StartCoroutine(WalkTutorial2_2());
        });
    }
    /// <summary>
    /// ItemConfirmTutorial is shown after the item dialogue, and DropTemp is the sample drop pop-up
    /// used in the demonstration.
    /// </summary>
    [SerializeField]
    private GameObject ItemConfirmTutorial;
    [SerializeField]
    private GameObject DropTemp;
    /// <summary>
    /// Shows the sample drop pop-up with the item sound for two seconds, then opens the item
    /// dialogue.
    /// </summary>
    public IEnumerator WalkTutorial2_2()
    {
        yield return new WaitForSeconds(1f);
        DropTemp.SetActive(true);
        StrollAudioController.Instance.PlayGetItem();
        yield return new WaitForSeconds(2f);
        OpenSenseiHelp2_2();
        DropTemp.SetActive(false);
        // The Menu and Home buttons are re-enabled right after the dialogue opens, not when it
        // closes.
        MainPage.transform.Find("MenuButton").GetComponent<Button>().enabled = true;
        MainPage.transform.Find("HomeButton").GetComponent<Button>().enabled = true;

    }

    /// <summary>
    /// Closing this dialogue records stage 2 and shows the item confirmation tutorial.
    /// </summary>
    private void OpenSenseiHelp2_2()
    {
        List<KyaraDialogueInfo> infoList = new List<KyaraDialogueInfo>();

        KyaraDialogueInfo info;
        info = new KyaraDialogueInfo();
        info.kyara_serifu = "うおっと、特待生、" + '\n' + "いつからいた？" + '\n' + "俺も心配で" + '\n' + "コッソリついて来ちまったが" + '\n' + "特待生、お前もか……";
        info.kyara_img_name = "tutorial_chara_5";
        info.kyara_audio_name = "alt_voice_chara_30_4";
        infoList.Add(info);

        info.kyara_serifu = "生徒たちは散策する場所ごとに" + '\n' + "いろんな" + IFCode.ColorStartPink + "アイテム</color>を" + '\n' + "ゲットしてくる" + '\n' + "まー、変なものを拾って" + '\n' + "来ないといいな？";
        info.kyara_img_name = "tutorial_chara_3";
        info.kyara_audio_name = "";
        infoList.Add(info);


        KyaraOverSceneDialogueController.Instance.Initialize(infoList, () =>
        {
            PlayerPrefs.SetInt("Walking1_tutorial", 2);
            ItemConfirmTutorial.SetActive(true);
        });
    }
}
