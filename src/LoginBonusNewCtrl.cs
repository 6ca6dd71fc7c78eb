/*
 * Loads the player's daily, period-event and birthday login bonuses from the shared data store,
 * builds their screens and reward popups, and plays them one after another. GetLoginBonusData must
 * run first. It reads the three bonus kinds into fields and lists, clones one event screen per
 * active period bonus and one reward popup per bonus, then fills them, appending sprite names for
 * the caller to load into the given list. ToStart then shows the first bonus present, in the order
 * daily, events, birthday. Each screen's button opens its popup, and closing that popup fades the
 * screen out and starts the next, until the last close hides everything and runs the callback
 * passed to ToStart.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The reward popups in ItemObjectList are used in the same order as the screens are shown: the
/// daily one first, then one per event in list order, then the birthday one. SetData fills them in
/// that order with a local counter, and AllNowCount is the shared cursor that LoginStart and
/// CloseObject use to reach the popup of the screen now showing.
/// </summary>
public class LoginBonusNewCtrl : MonoBehaviour
{
    /// <summary>
    /// When true, GetData1, GetData2 and GetData3 force the daily flag, every period bonus's flag
    /// and the birthday flag to 1, so each kind is built and shown whatever the stored data says.
    /// </summary>
    private bool TestLoginBonusFlag = false;

    /// <summary>
    /// Screen kinds passed to LoginStart; any other value falls to its default branch, which logs
    /// and wires close type 0.
    /// </summary>
    private const int NORMAL = 1;
    private const int SPECIAL = 2;
    private const int BIRTHDAY = 3;
    /// <summary>
    /// Seconds waited once, before the first screen fades in, by whichever of StartNormalLogin or
    /// StartSpecialLogin runs first; CheckWait is cleared after that use.
    /// </summary>
    private const float WaitForFirstTime = .5f;

    /// <summary>
    /// Outermost root of the feature, hidden by whichever close ends the chain.
    /// </summary>
    [Header("Public"), SerializeField] private GameObject LoginBonus;
    [SerializeField] private GameObject LoginBonusSub;
    /// <summary>
    /// Template reward popup: it is entry 0 of ItemObjectList, and CreateLoginsBonusItems places
    /// its copies under the same parent.
    /// </summary>
    [SerializeField] private GameObject GetItem;
    /// <summary>
    /// Backdrop whose material ToStart sets fully opaque; only an EndCor call with IfEnd true fades
    /// it out.
    /// </summary>
    [SerializeField] private Image WhiteBack;
    /// <summary>
    /// One source plays every screen's voice, so each new clip stops the previous one first.
    /// </summary>
    [SerializeField] private AudioSource CharaVoice;

    [Header("NormalBonus"), SerializeField] private GameObject NormalBonus;
    /// <summary>
    /// Four daily slots; LoadDailyBonus must not exceed this length, since SetData indexes these by
    /// slot. Slot 0 is the day before the current count, slot 1 the current day's reward, and slots
    /// 2 and 3 the days after.
    /// </summary>
    [SerializeField] private GameObject[] NormalBonusDailies = new GameObject[4];
    [SerializeField] private Text NormalBonusDaysAfter;
    [SerializeField] private Image NormalBonusSDChara;
    [SerializeField] private Image NormalBonusChara;
    [SerializeField] private Text NormalBonusCharaName;
    [SerializeField] private Text NormalBonusCharaMessage;
    [SerializeField] private Image SmallCharacter;
    /// <summary>
    /// Jump height passed to DOJump for the small character in StartNormalLogin.
    /// </summary>
    [SerializeField] private float JumpPower = 2;
    [SerializeField] private GameObject JumpEndItem;
    [SerializeField] private Image NormalBackground;
    /// <summary>
    /// Target of the jump, built in StartNormalLogin from JumpEndItem's x and the character's own y
    /// and z, so the jump travels only sideways.
    /// </summary>
    private Vector3 JumpEndValue;
    /// <summary>
    /// Seconds StartNormalLogin waits after starting the item's rise before its coroutine ends.
    /// </summary>
    [SerializeField] private float NormalBonusWait = 2f;
    /// <summary>
    /// Opens the daily popup; its listener is added in LoginStart and removes itself when clicked.
    /// </summary>
    [SerializeField] private Button NormalLoginButton;

    /// <summary>
    /// Template event screen and entry 0 of SpecialLogins. It and its copies must have the child
    /// paths looked up in GetLoginBonusData, SetData and StartSpecialLogin.
    /// </summary>
    [Header("SpecialBonus"), SerializeField] private GameObject SpecialBonus;
    [SerializeField] private float SpecialBonusWait = 2f;

    [Header("Birthday"), SerializeField] private GameObject BirthdayBonus;
    [SerializeField] private Text UserName;
    [SerializeField] private Text UserBirthday;
    [SerializeField] private Image UserBirthdayBackground;
    /// <summary>
    /// Opens the birthday popup; its listener is added in LoginStart and removes itself when
    /// clicked.
    /// </summary>
    [SerializeField] private Button BirthdayButton;

    [Header("Item"), SerializeField] private Image ImageItemBack;
    [SerializeField] private Image ImageItem;
    [SerializeField] private Text TextItemCount;
    [SerializeField] private Text TextItemName;

    //ログインボーナスで使う全体
    private int DailyBonusFlag;                                 //毎日ログインボーナスをもらってるかもらってないか/ボーナスがもらえるかもらえないか
    /// <summary>
    /// Also the lookup key for CountToNextSpecialDaily and the start of the four-slot window in
    /// GetData1.
    /// </summary>
    private int DailyBonusDaysCount;                            //連続ログイン日数
    /// <summary>
    /// Counts only period bonuses whose flag is non-zero, incremented in GetData2. It sizes the
    /// event screens, bounds the indexes into list2, list3 and SpecialLogins, and decides whether
    /// events follow the daily screen.
    /// </summary>
    private int PeriodBonusCountNotRead;                        //本来のイベント時期ログインボーナス
    private int BirthDayPeriodBonusFlag;                        //誕生日だったらfavoriteCharaIDで使う

    /// <summary>
    /// Advanced in LoginStart, not in CloseObject, when another event follows; that is why close
    /// type 5 treats SpecialNowCount - 1 as the screen being closed.
    /// </summary>
    private int SpecialNowCount;                                //今立ち上がってるのが何番目か
    /// <summary>
    /// Index into ItemObjectList and ItemListCounters of the popup for the screen now showing;
    /// CloseObject advances it and clamps it to IfLoginBonus - 1.
    /// </summary>
    private int AllNowCount;                                    //全体の中で今回っているのが何番目かを一応保存しておく

    //ユーザーデータ
    private int FavoriteCharaID;

    //baseの日付
    private int CountToNextSpecialDaily;

    /// <summary>
    /// True until the first normal or event screen has taken its one-time wait.
    /// </summary>
    private bool CheckWait = true;
    /// <summary>
    /// Number of daily slots read in GetData1 and filled in SetData.
    /// </summary>
    private int LoadDailyBonus = 4;
    /// <summary>
    /// Text for the birthday card: the month and day words joined by three tabs. GetData3 builds it
    /// only when the birthday flag is set.
    /// </summary>
    private string BirthDayFull = string.Empty;
    private string NickName = string.Empty;
    /// <summary>
    /// Voice asset name for the current day's daily reward; SetData takes it from slot 1 and
    /// StartNormalLogin loads it.
    /// </summary>
    private string NormalBonusCharaMessageFileName = string.Empty;

    /// <summary>
    /// Entry point that must finish before ToStart. Every list is recreated here, so a second call
    /// starts from empty lists. The scene's own SpecialBonus screen and GetItem popup are added as
    /// entry 0, so the Create methods only need to add count - 1 clones. The GetData steps only
    /// read data and name sprites. CreateSpecialLogins and CreateLoginsBonusItems must run before
    /// SetData, which indexes the cloned screens and popups.
    /// </summary>
    public IEnumerator GetLoginBonusData(List<string> SpriteList) {
        list1 = new List<Present_Daily>();
        list2 = new List<Present_Special_Total>();
        list3 = new List<List<Present_Special>>();
        SpecialLogins = new List<GameObject>();
        ItemObjectList = new List<GameObject>();
        ItemListCounters = new List<bool>();
        SpecialLoginButtons = new List<Button>();
        ImageItemTodoList = new List<Image>();
        
        // 予定されている特殊ログインボーナスがない場合に必要
        // 初期のものは最初から存在しているので、それをリストに加える。2つめ以降はPeriodBonusCountNotReadが1以上の場合で追加される。
        Button TempButton = SpecialBonus.transform.Find("OnClickEndButton").gameObject.GetComponent<Button>();
        SpecialLogins.Add(SpecialBonus);
        SpecialLoginButtons.Add(TempButton);
        ItemObjectList.Add(GetItem);
        // False marks this popup as not yet opened; ThisSetPopUpOpen sets it true.
        ItemListCounters.Add(false);
        
        // ログインボーナスの各データを取得
        TakeData = fentaNor.SingletonMonoBehaviour<Data.TotalDataManager>.Instance.TakeData;
        // Each step is awaited so the flags and counts it sets are ready for the next step and for
        // the clone counts below.
        yield return StartCoroutine(GetData1(SpriteList));
        yield return StartCoroutine(GetData2(SpriteList));
        yield return StartCoroutine(GetData3(SpriteList));

        // マシュマシュするための準備
        yield return StartCoroutine(CreateSpecialLogins(PeriodBonusCountNotRead));
        // One popup per bonus shown. For example, a daily bonus, two active events and a birthday
        // give 1 + 2 + 1 = 4, so three copies of GetItem are added to the original. The daily and
        // birthday flags are summed as read, so each counts as one popup only when it is 0 or 1.
        IfLoginBonus = DailyBonusFlag + PeriodBonusCountNotRead + BirthDayPeriodBonusFlag;
        // Must run before SetData, which fills popups by index up to this count.
        yield return StartCoroutine(CreateLoginsBonusItems(IfLoginBonus));
        yield return StartCoroutine(SetData());
    }

    /// <summary>
    /// Shows the first bonus present, checked in the order daily, events, birthday; later screens
    /// are chained from CloseObject. Before anything is shown, the white backdrop is reset to
    /// opaque with the mask not inverted, and the daily background's alpha is set to 0. When no
    /// bonus is present, the stored callback is cleared and the given callback runs at once.
    /// </summary>
    public IEnumerator ToStart(UnityAction callback) {
        WhiteBack.material.SetFloat("_FadeRange",    0.79f);
        WhiteBack.material.SetFloat("INVERT_MASK",   0f);
        WhiteBack.material.SetFloat("_AlphaValue",   1f);
        NormalBackground.material.SetFloat("_AlphaValue", 0f);
        thisCallBack = callback;

        //最初に出すボーナスを決める
        if (DailyBonusFlag != 0) {
            // LoginBonusSub is turned on only when a screen will be shown; the closing screen's
            // final fade turns it and LoginBonus off.
            LoginBonusSub.gameObject.SetActive(true);
            yield return StartCoroutine(StartNormalLogin());
        }
        else if (PeriodBonusCountNotRead != 0) {
            LoginBonusSub.gameObject.SetActive(true);
            yield return StartCoroutine(StartSpecialLogin(0));
        }
        else if (BirthDayPeriodBonusFlag != 0) {
            LoginBonusSub.gameObject.SetActive(true);
            yield return StartCoroutine(StartBirthdayCard());
        }
        else {
            thisCallBack = null;
            callback();
        }
    }

    /// <summary>
    /// Data store for every lookup; each Take or TakeInt call names a table or section, a column
    /// and key values.
    /// </summary>
    private Data.TotalDataTake TakeData;
    /// <summary>
    /// Daily slots from GetData1, in slot order, with LoadDailyBonus entries when the daily flag is
    /// set.
    /// </summary>
    private List<Present_Daily> list1;
    /// <summary>
    /// One summary per active period bonus; list2[k] and list3[k] describe the same event, and k is
    /// also the index of its screen in SpecialLogins.
    /// </summary>
    private List<Present_Special_Total> list2;
    /// <summary>
    /// For each event, its day rows in sequence order starting from day 1.
    /// </summary>
    private List<List<Present_Special>> list3;
    /// <summary>
    /// One GET stamp per event screen, added in SetData for the event's current day and animated in
    /// StartSpecialLogin by event index. This relies on each event's PeriodBonusDaysCount falling
    /// between 1 and its day count.
    /// </summary>
    private List<Image> ImageItemTodoList;                      //保存をしておく特別なやつ
    private List<GameObject> SpecialLogins;
    private List<Button> SpecialLoginButtons;
    private List<GameObject> ItemObjectList;                    //ログインするアイテムのリストたち
    private List<bool> ItemListCounters;                        //ログインするアイテムが起動したかしてないかのカウンター

    /// <summary>
    /// Voice asset names, one per event screen in the same order as SpecialLogins, filled in
    /// SetData.
    /// </summary>
    private List<string> SpecialBonusCharaMessageFileName;
    /// <summary>
    /// Total number of popups, set in GetLoginBonusData; CloseObject keeps AllNowCount below it.
    /// </summary>
    public int IfLoginBonus;
    /// <summary>
    /// Callback from ToStart, run by whichever close ends the chain.
    /// </summary>
    private UnityAction thisCallBack;
    /// <summary>
    /// Reads the daily state and, when a daily bonus is due, one row per slot into list1. Slot k
    /// gets DayCount = DailyBonusDaysCount + k - 1. With DailyBonusDaysCount 5, the slots hold days
    /// 4, 5, 6 and 7, so slot 1 is the current day. On the first day, slot 0 would be day 0, so it
    /// is added blank and SetData hides it. Each filled row finds its daily table entry by
    /// DayCount, then its reward, voice, character and text through the IDs that entry returns.
    /// </summary>
    public IEnumerator GetData1(List<string> addSpriteList) {
        DailyBonusFlag       = TakeData.TakeInt("LoginBonusInfo", "DailyBonusFlag");        //毎日ログインボーナスがもらえるか否か
        DailyBonusDaysCount  = TakeData.TakeInt("LoginBonusInfo", "DailyBonusDaysCount");   //連続ログイン日数

        // Keyed by the raw day count; SetData shows it as the days-after text.
        CountToNextSpecialDaily = TakeData.TakeInt("LogboDailyTableData", "CountToNextSpecialDaily", DailyBonusDaysCount.ToString());

        if (TestLoginBonusFlag) {
            DailyBonusFlag = 1;
        }
        if (DailyBonusFlag != 0) {
            // Reads LoadDailyBonus consecutive rows, starting one day before the current count.
            for (int i = DailyBonusDaysCount; i < DailyBonusDaysCount + LoadDailyBonus; i++) {
                Present_Daily p = new Present_Daily();
                p.DayCount = (i - 1);

                if(DailyBonusDaysCount == 1 && i == DailyBonusDaysCount) {
                    list1.Add(p);
                }
                else {
                    // The daily table row is found by DayCount, and the other columns by the
                    // DailyLogboID it returns.
                    p.DailyLogboID = TakeData.TakeInt("LogboDailyTableData", "DailyLogboID", p.DayCount.ToString());
                    p.Status = TakeData.TakeInt("LogboDailyTableData", "Status", p.DailyLogboID.ToString());
                    p.RewardID = TakeData.TakeInt("LogboDailyTableData", "RewardID", p.DailyLogboID.ToString());
                    p.SpecialFlag = TakeData.TakeInt("LogboDailyTableData", "SpecialFlag", p.DailyLogboID.ToString());
                    p.CharaPicFileName = TakeData.Take("LogboDailyTableData", "CharaPicFileName", p.DailyLogboID.ToString());
                    p.SDCharaFileName = TakeData.Take("LogboDailyTableData", "SDCharaFileName", p.DailyLogboID.ToString());
                    p.VoiceID = TakeData.TakeInt("LogboDailyTableData", "VoiceID", p.DailyLogboID.ToString());
                    // Only the reward group's entry numbered 1 is read for target, count and drop
                    // type.
                    p.TargetID = TakeData.TakeInt("PresentTableDataByGroupIDandNo", "TargetID", p.RewardID.ToString(), "1");
                    p.TargetCount = TakeData.TakeInt("PresentTableDataByGroupIDandNo", "TargetCount", p.RewardID.ToString(), "1");
                    p.DropTypeCode = TakeData.TakeInt("PresentTableDataByGroupIDandNo", "DropTypeCode", p.RewardID.ToString(), "1");

                    // The voice's first type parameter serves as the character ID for the name
                    // lookup.
                    p.CharaID = TakeData.TakeInt("VoiceTableData", "VoiceTypeParam1", p.VoiceID.ToString());
                    p.CharaName = TakeData.Take("CharaTableData", "CharacterName", null, p.CharaID.ToString());
                    p.CharaVoiceFilename = TakeData.Take("VoiceTableData", "FileName", p.VoiceID.ToString());
                    p.CharaDispText = TakeData.Take("VoiceTableData", "DisplayText", p.VoiceID.ToString());

                    // Drop types 1, 2 and 3 use fixed currency names, icons and rarities. Type 5
                    // looks the target up as a card, with the card icon as the back image and the
                    // rarity frame as the cover, the reverse of the item layout. Type 6 and any
                    // other code look it up as an item.
                    switch (p.DropTypeCode) {
                        case 1: {
                            p.Rarity                                            = 1;
                            p.ItemName                                          = IFCode.Money1;
                            p.TargetFileNameCover                               = "piece";
                            p.TargetFileNameBack                                = "item_icon_frame_" + IFCode.GetCardRarity(p.Rarity).ToLower();
                            break;
                        }
				        case 2: {
                            p.Rarity                                            = 3;
                            p.ItemName                                          = IFCode.Money2;
                            p.TargetFileNameCover                               = "rare_piece";
                            p.TargetFileNameBack                                = "item_icon_frame_" + IFCode.GetCardRarity(p.Rarity).ToLower();
                            break;
                        }
				        case 3: {
                            p.Rarity                                            = 3;
                            p.ItemName                                          = IFCode.Money3;
                            p.TargetFileNameCover                               = "crown_star";
                            p.TargetFileNameBack                                = "item_icon_frame_" + IFCode.GetCardRarity(p.Rarity).ToLower();
                            break;
                        }
				        case 5: {
                            p.Rarity                                            = TakeData.TakeInt("CardTableData", "Rarity", p.TargetID.ToString());
                            p.ItemName                                          = TakeData.Take("CardTableData", "CardName",  p.TargetID.ToString());
                            p.TargetFileNameBack                                = "card_icon_" + p.TargetID;
                            p.TargetFileNameCover                               = "card_frame_" + IFCode.GetCardRarity(p.Rarity).ToLower();
                            break;
                        }
                        case 6: {
				            p.Rarity                                            = TakeData.TakeInt("ItemTableData", "Rarity", p.TargetID.ToString());
				            p.ItemName                                          = TakeData.Take("ItemTableData", "ItemName",  p.TargetID.ToString());
                            p.TargetFileNameCover                               = "item_icon_illust_" + p.TargetID;
                            p.TargetFileNameBack                                = "item_icon_frame_" + IFCode.GetCardRarity(p.Rarity).ToLower();
                            break;
                        }
                        default: {
				            p.Rarity                                            = TakeData.TakeInt("ItemTableData", "Rarity", p.TargetID.ToString());
				            p.ItemName                                          = TakeData.Take("ItemTableData", "ItemName",  p.TargetID.ToString());
                            p.TargetFileNameCover                               = "item_icon_illust_" + p.TargetID;
                            p.TargetFileNameBack                                = "item_icon_frame_" + IFCode.GetCardRarity(p.Rarity).ToLower();
                            break;
                        }
			        }
                    list1.Add(p);
                }
            }
            // Queued for the caller to load; SetData later fetches it by the same name.
            addSpriteList.Add("daily_bg");                                              
        }

        yield return null;
    }

    /// <summary>
    /// Walks every period bonus in LoginBonusInfo but keeps only those whose flag is non-zero. As a
    /// result, list2, list3 and PeriodBonusCountNotRead skip inactive bonuses, and index k means
    /// the k-th active bonus, not i. For each kept bonus, it queues four sprites and loads days 1
    /// through SequenceNoCount. It then copies the character and reward of the day equal to
    /// PeriodBonusDaysCount onto the summary, which is what the screen and popup show.
    /// </summary>
    public IEnumerator GetData2(List<string> addSpriteList) {
        int PeriodBonusCount = TakeData.TakeInt("LoginBonusInfo", "PeriodBonusCount");       //イベント時期ログインボーナスがもらえるか否か
        for (int i = 0; i < PeriodBonusCount; i++) {
            List<Present_Special> TempList1 = new List<Present_Special>();
            Present_Special_Total s = new Present_Special_Total();
            s.PeriodBonusTitleID = TakeData.TakeInt("LoginBonusInfo", "PeriodBonus", "PeriodBonusTitleID", i.ToString());
            s.PeriodBonusFlag = TakeData.TakeInt("LoginBonusInfo", "PeriodBonus", "PeriodBonusFlag", i.ToString());
            s.PeriodBonusDaysCount = TakeData.TakeInt("LoginBonusInfo", "PeriodBonus", "PeriodBonusDaysCount", i.ToString());

            s.Status = TakeData.TakeInt("LogboPeriodTitleTableData", "Status", s.PeriodBonusTitleID.ToString());
            s.OpenedTime = TakeData.Take("LogboPeriodTitleTableData", "OpenedTime", s.PeriodBonusTitleID.ToString());
            s.ClosedTime = TakeData.Take("LogboPeriodTitleTableData", "ClosedTime", s.PeriodBonusTitleID.ToString());
            s.TitleFileName = TakeData.Take("LogboPeriodTitleTableData", "TitleFileName", s.PeriodBonusTitleID.ToString());
            s.BGFileName = TakeData.Take("LogboPeriodTitleTableData", "BGFileName", s.PeriodBonusTitleID.ToString());
            // Both dates are reformatted for the screen's date-range text.
            s.OpenedTime = ToParseDate.ParseDateToMMdd5(s.OpenedTime);
            s.ClosedTime = ToParseDate.ParseDateToMMdd5(s.ClosedTime);

            s.SequenceNoCount = TakeData.TakeInt("LogboPeriodTableData", "SequenceNoCount", s.PeriodBonusTitleID.ToString());
            // A bonus with at most one day is treated as a character birthday. SetData then hides
            // its schedule board and day labels and resizes its board and title.
            if(s.SequenceNoCount <= 1) {
                s.IsCharaBirthday = true;
            }

            if(TestLoginBonusFlag) {
                s.PeriodBonusFlag = 1;
            }

            if (s.PeriodBonusFlag != 0) {
                addSpriteList.Add(s.TitleFileName);
                addSpriteList.Add(s.BGFileName);
                addSpriteList.Add("event_login_board_" + s.PeriodBonusTitleID);
                addSpriteList.Add("event_login_schedule_" + s.PeriodBonusTitleID);

                // Counted only for kept bonuses, so it equals the final length of list2 and list3.
                PeriodBonusCountNotRead++;
                // Days are numbered from 1, matching the sequence key of LogboPeriodTableData.
                for (int j = 1; j <= s.SequenceNoCount; j++) {
                    Present_Special p = new Present_Special();
                    p.Status = TakeData.TakeInt("LogboPeriodTableData", "Status", s.PeriodBonusTitleID.ToString(), j.ToString());
                    p.RewardID = TakeData.TakeInt("LogboPeriodTableData", "RewardID", s.PeriodBonusTitleID.ToString(), j.ToString());
                    p.VoiceID = TakeData.TakeInt("LogboPeriodTableData", "VoiceID", s.PeriodBonusTitleID.ToString(), j.ToString());
                    p.TargetID = TakeData.TakeInt("PresentTableDataByGroupIDandNo", "TargetID", p.RewardID.ToString(), "1");
                    p.TargetCount = TakeData.TakeInt("PresentTableDataByGroupIDandNo", "TargetCount", p.RewardID.ToString(), "1");
                    p.DropTypeCode = TakeData.TakeInt("PresentTableDataByGroupIDandNo", "DropTypeCode", p.RewardID.ToString(), "1");
                    
                    switch (p.DropTypeCode) {
                        case 1: {
                            p.Rarity                                            = 1;
                            p.ItemName                                          = IFCode.Money1;
                            p.TargetFileNameCover                               = "piece";
                            p.TargetFileNameBack                                = "item_icon_frame_" + IFCode.GetCardRarity(p.Rarity).ToLower();
                            break;
                        }
				        case 2: {
                            p.Rarity                                            = 3;
                            p.ItemName                                          = IFCode.Money2;
                            p.TargetFileNameCover                               = "rare_piece";
                            p.TargetFileNameBack                                = "item_icon_frame_" + IFCode.GetCardRarity(p.Rarity).ToLower();
                            break;
                        }
				        case 3: {
                            p.Rarity                                            = 3;
                            p.ItemName                                          = IFCode.Money3;
                            p.TargetFileNameCover                               = "crown_star";
                            p.TargetFileNameBack                                = "item_icon_frame_" + IFCode.GetCardRarity(p.Rarity).ToLower();
                            break;
                        }
				        case 5: {
                            p.Rarity                                            = TakeData.TakeInt("CardTableData", "Rarity", p.TargetID.ToString());
                            p.ItemName                                          = TakeData.Take("CardTableData", "CardName",  p.TargetID.ToString());
                            p.TargetFileNameBack                                = "card_icon_" + p.TargetID;
                            p.TargetFileNameCover                               = "card_frame_" + IFCode.GetCardRarity(p.Rarity).ToLower();
                            break;
                        }
                        case 6: {
				            p.Rarity                                            = TakeData.TakeInt("ItemTableData", "Rarity", p.TargetID.ToString());
				            p.ItemName                                          = TakeData.Take("ItemTableData", "ItemName",  p.TargetID.ToString());
                            p.TargetFileNameCover                               = "item_icon_illust_" + p.TargetID;
                            p.TargetFileNameBack                                = "item_icon_frame_" + IFCode.GetCardRarity(p.Rarity).ToLower();
                            break;
                        }
                        default: {
				            p.Rarity                                            = TakeData.TakeInt("ItemTableData", "Rarity", p.TargetID.ToString());
				            p.ItemName                                          = TakeData.Take("ItemTableData", "ItemName",  p.TargetID.ToString());
                            p.TargetFileNameCover                               = "item_icon_illust_" + p.TargetID;
                            p.TargetFileNameBack                                = "item_icon_frame_" + IFCode.GetCardRarity(p.Rarity).ToLower();
                            break;
                        }
			        }

                    p.DayCount = j;

                    if (p.DayCount == s.PeriodBonusDaysCount) {                               //誕生日かそれ以下の日数だったら使う
                        s.CharaID = TakeData.TakeInt("VoiceTableData", "VoiceTypeParam1", p.VoiceID.ToString());
                        s.CharaName = TakeData.Take("CharaTableData", "CharacterName", null, s.CharaID.ToString());
                        s.CharaVoiceFilename = TakeData.Take("VoiceTableData", "FileName", p.VoiceID.ToString());
                        s.CharaDispText = TakeData.Take("VoiceTableData", "DisplayText", p.VoiceID.ToString());
                    
                        // If no day equals PeriodBonusDaysCount, the summary's character and
                        // reward fields keep their defaults of null or zero.
                        s.TargetFileNameCover                                   = p.TargetFileNameCover;
                        s.TargetFileNameBack                                    = p.TargetFileNameBack;
                        s.ItemName                                              = p.ItemName;
                        s.TargetCount                                           = p.TargetCount;
                    }
                    TempList1.Add(p);
                }

                list3.Add(TempList1);
                // Added together after the days, so list2 and list3 keep the same length and
                // order.
                list2.Add(s);
            }
        }
        yield return null;
    }

    /// <summary>
    /// Reward group read for the birthday popup, whatever the birthday flag.
    /// </summary>
    int tempRewardID = 60000;
    /// <summary>
    /// Reads the birthday flag and, only when it is set, the player's birth date, nickname and
    /// favorite character. The favorite is traced in three steps: the member card in favorite party
    /// slot 1, that card's character card ID, and that card's character ID. The birthday reward is
    /// resolved from tempRewardID even when the flag is zero. Drop types other than 1, 2 and 3 are
    /// read from the item table here, since this switch has no card case.
    /// </summary>
    public IEnumerator GetData3(List<string> addSpriteList) {
        //ここから誕生日ボーナス
        BirthDayPeriodBonusFlag  = TakeData.TakeInt("LoginBonusInfo", "BirthDayPeriodBonusFlag");        //誕生日ログインボーナスがもらえるか否か
        if (TestLoginBonusFlag) {
            BirthDayPeriodBonusFlag = 1;
        }

        if(BirthDayPeriodBonusFlag != 0) {
            int BirthMonth	                    = TakeData.TakeInt("PlayerBasicInfo", "BirthMonth");                                            //ユーザー生年月日
            int BirthDay                        = TakeData.TakeInt("PlayerBasicInfo", "BirthDay");
            BirthDayFull						= IFCode.GetMonthEnglish(BirthMonth)+ "\t\t\t"+ IFCode.GetDayEnglish(BirthDay);
            NickName                            = TakeData.Take("PlayerBasicInfo", "NickName");

            int MemberCardUID                   = TakeData.TakeInt("PartyStatusInfo", "MemberCardUID", "Favorite", "1", "0");                  //PartyIDのお気に入り番号1のMemberCardUID
            int CharacterCardID                 = TakeData.TakeInt("CardStatusInfo", "CharacterCardID", MemberCardUID.ToString());              //お気に入りにしてるCharacterCardIDのID
            FavoriteCharaID                     = TakeData.TakeInt("CardTableData", "CharaID", CharacterCardID.ToString());                     //お気に入りにしてるCharacterのID
        }

        //ログインボーナス
        BirthdayTargetID                        = TakeData.TakeInt("PresentTableDataByGroupIDandNo", "TargetID", tempRewardID.ToString(), "1");
        BirthdayTargetCount                     = TakeData.TakeInt("PresentTableDataByGroupIDandNo", "TargetCount", tempRewardID.ToString(), "1");
        BirthdayDropTypeCode                    = TakeData.TakeInt("PresentTableDataByGroupIDandNo", "DropTypeCode", tempRewardID.ToString(), "1");

        switch (BirthdayDropTypeCode) {
            case 1: {
                BirthdayRarity                                                      = 1;
                BirthdayItemName                                                    = IFCode.Money1;
                BirthdayTargetFileNameCover                                         = "piece";
                BirthdayTargetFileNameBack                                          = "item_icon_frame_" + IFCode.GetCardRarity(BirthdayRarity).ToLower();
                break;
            }
			case 2: {
                BirthdayRarity                                                      = 3;
                BirthdayItemName                                                    = IFCode.Money2;
                BirthdayTargetFileNameCover                                         = "rare_piece";
                BirthdayTargetFileNameBack                                          = "item_icon_frame_" + IFCode.GetCardRarity(BirthdayRarity).ToLower();
                break;
            }
			case 3: {
                BirthdayRarity                                                      = 3;
                BirthdayItemName                                                    = IFCode.Money3;
                BirthdayTargetFileNameCover                                         = "crown_star";
                BirthdayTargetFileNameBack                                          = "item_icon_frame_" + IFCode.GetCardRarity(BirthdayRarity).ToLower();
                break;
            }
            default: {
                BirthdayRarity                                                      = TakeData.TakeInt("ItemTableData", "Rarity", BirthdayTargetID.ToString());
                BirthdayItemName                                                    = TakeData.Take("ItemTableData", "ItemName",  BirthdayTargetID.ToString());
                BirthdayTargetFileNameCover                                         = "item_icon_illust_" + BirthdayTargetID;
                BirthdayTargetFileNameBack                                          = "item_icon_frame_" + IFCode.GetCardRarity(BirthdayRarity).ToLower();
                break;
            }
        }
        yield return null;
    }

    /// <summary>
    /// Birthday reward display data from GetData3, copied into the last popup by SetData.
    /// </summary>
    private int BirthdayTargetID;
    private int BirthdayTargetCount;
    private int BirthdayDropTypeCode;
    private int BirthdayRarity;
    private string BirthdayItemName;
    private string BirthdayTargetFileNameCover;
    private string BirthdayTargetFileNameBack;

    /// <summary>
    /// Writes all loaded data into the screens and popups. ItemCounter walks ItemObjectList in
    /// showing order: the daily popup, then one per event, then the birthday one, matching the
    /// order in which AllNowCount later reaches them. Sprites are requested by name and assigned in
    /// callbacks, so each callback captures its own copy of the loop index and row. A missing
    /// sprite leaves the image unchanged, and for some images the missing name is logged.
    /// </summary>
    public IEnumerator SetData() {
        //指定したログインボーナスの奴にだけ情報を入れてく
        int ItemCounter = 0;
        if(DailyBonusFlag != 0) {
            
            // Sets the background from the name queued in GetData1.
            fentaNor.SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite("daily_bg", delegate (Sprite sprite)
            {
                if (sprite)
                {
                    NormalBackground.sprite = sprite;
                }
                else
                {
                    Debug.Log("<color=Cyan> Lost File Name: daily_bg </color>");
                }
            });

            for (int i = 0; i < LoadDailyBonus; i++) {
                // Per-iteration copy for the callbacks below; the shared loop variable i would
                // hold its final value if a callback ran after the loop.
                int tempi = i;
                // The first-day blank slot from GetData1: its stamp, day label and item are
                // hidden, and list1[0] is never read.
                if (DailyBonusDaysCount == 1 && i == 0) {
                    NormalBonusDailies[tempi].transform.Find("GET").gameObject.SetActive(false);
                    NormalBonusDailies[tempi].transform.Find("Day").gameObject.SetActive(false);
                    NormalBonusDailies[tempi].transform.Find("ItemBack").gameObject.SetActive(false);
                }
                else {
                    Present_Daily temp = list1[tempi];
                    fentaNor.SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite(temp.TargetFileNameCover, delegate (Sprite sprite)
                    {
                        if (sprite)
                        {
                            NormalBonusDailies[tempi].transform.Find("ItemBack/Item").GetComponent<Image>().sprite  = sprite;
                        }
                        else
                        {
                            Debug.Log("<color=Cyan> Lost File Name: "+temp.TargetFileNameCover+" </color>");
                        }
                    });
                    fentaNor.SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite(temp.TargetFileNameBack, delegate (Sprite sprite)
                    {
                        if (sprite)
                        {
                            NormalBonusDailies[tempi].transform.Find("ItemBack").GetComponent<Image>().sprite  = sprite;
                        }
                        else
                        {
                            Debug.Log("<color=Cyan> Lost File Name: "+temp.TargetFileNameBack+" </color>");
                        }
                    });

                    // The special marker shows for any slot flagged special except slot 1, the
                    // current day.
                    if (temp.SpecialFlag == 1 && i != 1) {
                        NormalBonusDailies[tempi].transform.Find("SpecialBase").gameObject.SetActive(true);
                    }

                    // The count and day label come straight from the row; a day label reads as the
                    // day number followed by the day suffix.
                    NormalBonusDailies[tempi].transform.Find("ItemBack/Item/Count/Count").GetComponent<Text>().text = (temp.TargetCount).ToString();
                    NormalBonusDailies[tempi].transform.Find("Day/DayText").GetComponent<Text>().text = (temp.DayCount) + " 日目";

                    // Slot 1 is the current day's reward. It supplies the character art, name,
                    // message and voice, and fills the first popup, the daily one.
                    if (tempi == 1) {
                        fentaNor.SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite(temp.SDCharaFileName, delegate (Sprite sprite) {
                            if (sprite) {
                                NormalBonusSDChara.sprite                           = sprite;
                            }
                        });
                        fentaNor.SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite(temp.CharaPicFileName,delegate (Sprite sprite) {
                            if (sprite) {
                                NormalBonusChara.sprite                             = sprite;
                            }
                        });
                        NormalBonusCharaName.text                                   = temp.CharaName;
                        NormalBonusCharaMessage.text                                = temp.CharaDispText;
                        NormalBonusCharaMessageFileName                             = temp.CharaVoiceFilename;

                        //GetBox変更のやつ
                        {
                            Image tempImageItemBack                                 = ItemObjectList[ItemCounter].transform.Find("SelectVoice/ItemBack").GetComponent<Image>();
                            Image tempImageItem                                     = ItemObjectList[ItemCounter].transform.Find("SelectVoice/ItemBack/Item").GetComponent<Image>();
                            Text tempText                                           = ItemObjectList[ItemCounter].transform.Find("SelectVoice/ItemBack/Count/Count").GetComponent<Text>();
                            Text tempText2                                          = ItemObjectList[ItemCounter].transform.Find("SelectVoice/ItemBack/TextItem").GetComponent<Text>();

                            fentaNor.SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite(temp.TargetFileNameBack,delegate (Sprite sprite) {
                                if (sprite) {
                                    tempImageItemBack.sprite                        = sprite;
                                }
                            });
                            fentaNor.SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite(temp.TargetFileNameCover,delegate (Sprite sprite) {
                                if (sprite) {
                                    tempImageItem.sprite                            = sprite;
                                }
                            });
                            tempText.text                                           = temp.TargetCount.ToString();
                            tempText2.text                                          = temp.ItemName;
                        }
                        ItemCounter++;
                    }
                }
            }
            // Shows the value read in GetData1 for the current day count.
            NormalBonusDaysAfter.text                                               = CountToNextSpecialDaily.ToString();
        }

        // Recreated on each call; StartSpecialLogin reads it by event screen index.
        SpecialBonusCharaMessageFileName                                            = new List<string>();
        //SpecialBonusが0じゃないなら行う、それ以外は何もしない

        //持ってるスペシャルデイでそれぞれのGetBoxまで出してやるやつ
        if (PeriodBonusCountNotRead > 0) {
            Transform ParentTransform = SpecialBonus.transform.parent;
            for (int i = 0; i < PeriodBonusCountNotRead; i++) {
                // Event k uses summary list2[k], days list3[k] and screen SpecialLogins[k].
                // CreateSpecialLogins has made a screen for every k below PeriodBonusCountNotRead.
                Present_Special_Total tempSpecialTotal = list2[i];
                List<Present_Special> TempList1 = list3[i];

                //まずははじめの決まり文句
                Image background                                                    = SpecialLogins[i].transform.Find("Background").GetComponent<Image>();
                fentaNor.SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite(tempSpecialTotal.BGFileName, delegate (Sprite sprite) {
                        if (sprite) {
                            background.sprite                                       = sprite;
                        }
                        else {
                            Debug.Log("<color=Cyan> Lost File Name: "+tempSpecialTotal.BGFileName+" </color>");
                        }
                    }
                    );

                Image title                                                         = SpecialLogins[i].transform.Find("SpecialBonusTitle").GetComponent<Image>();
                fentaNor.SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite(tempSpecialTotal.TitleFileName, delegate (Sprite sprite) {
                        if (sprite) {
                            title.sprite = sprite;
                        }
                        else {
                            Debug.Log("<color=Cyan> Lost File Name: "+tempSpecialTotal.TitleFileName+" </color>");
                        }
                    }
                    );

                Text times                                                          = SpecialLogins[i].transform.Find("Bonus/CountDown/CountDownDate").GetComponent<Text>();
                // Shows the opened and closed dates, joined by a wave dash.
                times.text                                                          = tempSpecialTotal.OpenedTime + " ～ " + tempSpecialTotal.ClosedTime;

                //メッセージ
                Text Message                                                        = SpecialLogins[i].transform.Find("Message/Message").GetComponent<Text>();
                Text Name                                                           = SpecialLogins[i].transform.Find("Message/Name/Name").GetComponent<Text>();
                Message.text                                                        = tempSpecialTotal.CharaDispText;
                Name.text                                                           = tempSpecialTotal.CharaName;
                // Added once per event, so index k here matches SpecialLogins[k].
                SpecialBonusCharaMessageFileName.Add(tempSpecialTotal.CharaVoiceFilename);

                Image board                                                         = SpecialLogins[i].transform.Find("BonusBackground").GetComponent<Image>();
                Image timeboard                                                     = SpecialLogins[i].transform.Find("Bonus/CountDown").GetComponent<Image>();
                fentaNor.SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite("event_login_board_" + tempSpecialTotal.PeriodBonusTitleID, delegate (Sprite sprite) {
                        if (sprite) {
                            board.sprite = sprite;
                        }
                    }
                );
                fentaNor.SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite("event_login_schedule_" + tempSpecialTotal.PeriodBonusTitleID, delegate (Sprite sprite) {
                        if (sprite) {
                            timeboard.sprite = sprite;
                        }
                    }
                );

                // Birthday-type events drop the schedule board and use a larger board and title at
                // fixed sizes and positions.
                if (tempSpecialTotal.IsCharaBirthday) {
                    PublicMethodStory.SetActiveIfExists(timeboard.gameObject, false);
                    RectTransform boardrt = board.gameObject.GetComponent<RectTransform>();
                    boardrt.sizeDelta = new Vector2(592, 392);
                    boardrt.localPosition = new Vector2(225, -23);

                    RectTransform titlert = title.gameObject.GetComponent<RectTransform>();
                    titlert.sizeDelta = new Vector2(540, 300);
                    titlert.localPosition = new Vector2(230, 220);
                }

                // All day cells are created before any is filled, so every copy is taken from the
                // template before its text and stamp are set. The template Present cell serves as
                // day 1, and one copy per further day goes under the same Content parent.
                List<GameObject> TempClonedObject = new List<GameObject>();
                for (int j = 0; j < TempList1.Count; j++) {
                    // Copies get Unity's (Clone) suffix in their names, so this path lookup keeps
                    // returning the template on every pass.
                    GameObject tempObject = SpecialLogins[i].transform.Find("Bonus/ScrollView/Viewport/Content/Present").gameObject;
                    Transform tempTransform = tempObject.transform.parent;

                    if (j == 0) {
                        TempClonedObject.Add(tempObject);
                    } else {
                        GameObject clonedObject = Instantiate(tempObject) as GameObject;

                        clonedObject.transform.SetParent(tempTransform);                                              //元々のやつに表示できるようにする
                        clonedObject.transform.localScale = new Vector3(1, 1, 1);
                        clonedObject.transform.localPosition = new Vector3(0, 0, 0);
                        clonedObject.gameObject.SetActive(true);

                        TempClonedObject.Add(clonedObject);
                    }
                }

                for (int j = 0; j < TempList1.Count; j++) {
                    Present_Special temp = TempList1[j];

                    //次にほしい日以前の情報はTrueにしておく
                    Image GetImage = TempClonedObject[j].transform.Find("GET").GetComponent<Image>();
                    // Days before the current one show the GET stamp. The current day's stamp is
                    // kept but made fully transparent so StartSpecialLogin can animate it in, and
                    // later days are hidden. With PeriodBonusDaysCount 3, cells 0 and 1 are
                    // stamped, cell 2 is transparent and stored, and cells from 3 on are hidden.
                    if (j < (tempSpecialTotal.PeriodBonusDaysCount - 1)){
                        GetImage.gameObject.SetActive(true);
                    }
                    if (j >= (tempSpecialTotal.PeriodBonusDaysCount - 1)) {
                        GetImage.gameObject.SetActive(false);
                    }
                    if (j == (tempSpecialTotal.PeriodBonusDaysCount - 1)) {
                        ImageItemTodoList.Add(GetImage);
                        GetImage.gameObject.SetActive(true);
                        GetImage.color = new Color(GetImage.color.r, GetImage.color.g, GetImage.color.b, 0);
                    }

                    TempClonedObject[j].transform.Find("ItemBack/Item/Count/Count").GetComponent<Text>().text                   = temp.TargetCount.ToString();
                    TempClonedObject[j].transform.Find("Day/DayText").GetComponent<Text>().text                                 = temp.DayCount + " 日目";

                    // Birthday-type events have no day label.
                    if (tempSpecialTotal.IsCharaBirthday) {
                        PublicMethodStory.SetActiveIfExists(TempClonedObject[j].transform.Find("Day").gameObject, false);
                    }

                    //情報を入れていくところ
                    Image tempImageItem                                                                                         = TempClonedObject[j].transform.Find("ItemBack/Item").GetComponent<Image>();
                    Image tempImageItemBack                                                                                     = TempClonedObject[j].transform.Find("ItemBack").GetComponent<Image>();

                    fentaNor.SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite(temp.TargetFileNameCover,delegate (Sprite sprite) {
                        if (sprite) {
                            tempImageItem.sprite                                                                                = sprite;
                        }
                    });
                    fentaNor.SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite(temp.TargetFileNameBack,delegate (Sprite sprite) {
                        if (sprite) {
                            tempImageItemBack.sprite                                                                            = sprite;
                        }
                    });
                    
                }
                //ここは変更が存在
                {
                    // This event's popup shows the summary reward taken from its current day in
                    // GetData2.
                    Image tempImageItemBack                                                                                             = ItemObjectList[ItemCounter].transform.Find("SelectVoice/ItemBack").GetComponent<Image>();
                    Image tempImageItem                                                                                                 = ItemObjectList[ItemCounter].transform.Find("SelectVoice/ItemBack/Item").GetComponent<Image>();
                    Text tempText                                                                                                       = ItemObjectList[ItemCounter].transform.Find("SelectVoice/ItemBack/Count/Count").GetComponent<Text>();
                    Text tempText2                                                                                                      = ItemObjectList[ItemCounter].transform.Find("SelectVoice/ItemBack/TextItem").GetComponent<Text>();

                    fentaNor.SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite(tempSpecialTotal.TargetFileNameBack,delegate (Sprite sprite) {
                        if (sprite) {
                            tempImageItemBack.sprite                                                                                    = sprite;
                        }
                    });
                    fentaNor.SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite(tempSpecialTotal.TargetFileNameCover,delegate (Sprite sprite) {
                        if (sprite) {
                            tempImageItem.sprite                                                                                        = sprite;
                        }
                    });
                    tempText.text                                                                                                       = tempSpecialTotal.TargetCount.ToString();
                    tempText2.text                                                                                                      = tempSpecialTotal.ItemName;
                }
                ItemCounter++;
            }
        }

        //誕生日だったら最後にやる
        if (BirthDayPeriodBonusFlag > 0 && FavoriteCharaID > 0){
            UserName.text                                                       = NickName + " へ";
            UserBirthday.text                                                   = BirthDayFull;
            // The card background is chosen per favorite character; a missing sprite only logs the
            // ID.
            fentaNor.SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite("birthday_login_message_" + FavoriteCharaID, delegate (Sprite sprite) {
                    if (sprite) {
                        UserBirthdayBackground.GetComponent<Image>().sprite     = sprite;
                    }
                    else{
                        Debug.Log("<color=Cyan> FavoriteCharaID = " + FavoriteCharaID + "</color>");
                    }
                }
            );
            //ここからはいつもの所にSetする
            {
                Image tempImageItemBack                                             = ItemObjectList[ItemCounter].transform.Find("SelectVoice/ItemBack").GetComponent<Image>();
                Image tempImageItem                                                 = ItemObjectList[ItemCounter].transform.Find("SelectVoice/ItemBack/Item").GetComponent<Image>();
                Text tempText                                                       = ItemObjectList[ItemCounter].transform.Find("SelectVoice/ItemBack/Count/Count").GetComponent<Text>();
                Text tempText2                                                      = ItemObjectList[ItemCounter].transform.Find("SelectVoice/ItemBack/TextItem").GetComponent<Text>();

                fentaNor.SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite(BirthdayTargetFileNameBack, delegate (Sprite sprite) {
                    if (sprite) {
                        tempImageItemBack.sprite = sprite;
                    }
                });
                fentaNor.SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite(BirthdayTargetFileNameCover, delegate (Sprite sprite) {
                    if (sprite) {
                        tempImageItem.sprite = sprite;
                    }
                });
                tempText.text = BirthdayTargetCount.ToString();
                tempText2.text = BirthdayItemName;

                ItemCounter++;
            }
        }
        yield return null;
    }

    /// <summary>
    /// Adds count - 1 copies of the scene's SpecialBonus, since the original is already entry 0; a
    /// count of 0 or 1 adds none. Copies go under the same parent, 19 units lower, and stay hidden
    /// until their turn. Each copy's end button is appended so SpecialLoginButtons stays parallel
    /// to SpecialLogins.
    /// </summary>
    public IEnumerator CreateSpecialLogins(int count) {
        for (int i = 1; i < count; i++) {
            GameObject clonedObject                                             = Instantiate(SpecialBonus) as GameObject;
            clonedObject.transform.SetParent(SpecialBonus.transform.parent);
            clonedObject.transform.localScale                                   = new Vector3(1, 1, 1);
            clonedObject.transform.localPosition                                = new Vector3(0, -19, 0);
            clonedObject.gameObject.SetActive(false);
            SpecialLogins.Add(clonedObject);

            Button tempButton                                                   = clonedObject.transform.Find("OnClickEndButton").gameObject.GetComponent<Button>();
            SpecialLoginButtons.Add(tempButton);
        }
        yield return null;
    }

    /// <summary>
    /// Follows the same pattern for reward popups: count - 1 hidden copies of GetItem beside it,
    /// each with a not-yet-opened counter. ItemObjectList and ItemListCounters therefore both end
    /// up with the larger of count and 1 entries.
    /// </summary>
    public IEnumerator CreateLoginsBonusItems(int count) {
        for (int i = 1; i < count; i++) {
            GameObject clonedObject                                             = Instantiate(GetItem) as GameObject;
            clonedObject.transform.SetParent(GetItem.transform.parent);
            clonedObject.transform.localScale                                   = new Vector3(1, 1, 1);
            clonedObject.transform.localPosition                                = new Vector3(0, 0, 0);
            clonedObject.gameObject.SetActive(false);
            ItemObjectList.Add(clonedObject);

            ItemListCounters.Add(false);
        }
        yield return null;
    }

    //ボーナスのスタート処理
    public IEnumerator StartNormalLogin() {
        // Plays the daily screen. LoginStart wires its buttons, the first screen shown takes the
        // one-time wait, then the curtain and canvas fade in and the current day's voice is
        // requested. Once the screen is visible, the small character jumps once across to the item
        // in one second. The item then rises over one second with an ease-in, and the coroutine
        // ends NormalBonusWait seconds after that rise starts.
        int Temp                                                                        = AllNowCount;
        yield return LoginStart(NORMAL);
        if (CheckWait) {
            CheckWait                                                                   = false;
            yield return new WaitForSeconds(WaitForFirstTime);
        }
        CanvasGroup tempCanvas                                                          = NormalBonus.GetComponent<CanvasGroup>();
        yield return StartCoroutine(InitCor(NormalBackground, tempCanvas));
        // The voice stops before any new clip plays, and stops without replacement if the asset is
        // not found, so an earlier screen's voice does not continue under this one.
        fentaNor.SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetObject(NormalBonusCharaMessageFileName, delegate (Object obj) {
            if (obj) {
                CharaVoice.Stop();
                CharaVoice.clip                                                         = (AudioClip)obj;
                CharaVoice.outputAudioMixerGroup                                        = fentaNor.SingletonMonoBehaviour<AudioSystem.AudioManager>.Instance.GetMixerVoice();
                CharaVoice.Play();
            }
            else {
                CharaVoice.Stop();
            }
        });

        JumpEndValue                                                                    = new Vector3(JumpEndItem.transform.position.x, SmallCharacter.transform.position.y, SmallCharacter.transform.position.z);
        // One jump over one second; the wait that follows matches it, so the item rises only after
        // the landing.
        SmallCharacter.transform.DOJump(JumpEndValue,JumpPower,1,1f);
        yield return new WaitForSeconds(1f);
        // The target is world-space Y 7, not an offset from the item's start.
        JumpEndItem.transform.DOMoveY(7, 1).SetEase(Ease.InSine);
        yield return new WaitForSeconds(NormalBonusWait);
    }

    /// <summary>
    /// Plays event screen periodBonusCount the same way as the daily one, using that screen's own
    /// Background image as the curtain and its entry in the voice list. The current day's GET
    /// stamp, stored transparent by SetData, then shrinks from double size to normal while fading
    /// to opaque over one second. The coroutine ends SpecialBonusWait seconds later.
    /// </summary>
    public IEnumerator StartSpecialLogin(int periodBonusCount) {
        int Temp                                                                        = AllNowCount;

        yield return LoginStart(SPECIAL);
        if (CheckWait) {
            CheckWait                                                                   = false;
            yield return new WaitForSeconds(WaitForFirstTime);
        }

        CanvasGroup tempCanvas                                                          = SpecialLogins[periodBonusCount].GetComponent<CanvasGroup>();
        Image tempImage                                                                 = SpecialLogins[periodBonusCount].transform.Find("Background").GetComponent<Image>();
        yield return StartCoroutine(InitCor(tempImage, tempCanvas));
        fentaNor.SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetObject(SpecialBonusCharaMessageFileName[periodBonusCount], delegate (Object obj) {
            if (obj) {
                CharaVoice.Stop();
                CharaVoice.clip                                                         = (AudioClip)obj;
                CharaVoice.outputAudioMixerGroup                                        = fentaNor.SingletonMonoBehaviour<AudioSystem.AudioManager>.Instance.GetMixerVoice();
                CharaVoice.Play();
            }
            else {
                CharaVoice.Stop();
            }
        });

        ImageItemTodoList[periodBonusCount].transform.localScale                        = new Vector3(2, 2, 2);
        ImageItemTodoList[periodBonusCount].transform.DOScale(Vector3.one, 1);
        // Only the alpha changes; the stamp's colour channels are kept.
        ImageItemTodoList[periodBonusCount].DOColor(new Color(ImageItemTodoList[periodBonusCount].color.r, ImageItemTodoList[periodBonusCount].color.g, ImageItemTodoList[periodBonusCount].color.b, 1), 1);
        yield return new WaitForSeconds(SpecialBonusWait);
    }

    /// <summary>
    /// Shows the birthday card, using its background image as the curtain. It takes no first-time
    /// wait and plays no voice, so when the birthday is the only bonus, the card fades in at once.
    /// </summary>
    public IEnumerator StartBirthdayCard() {
        CanvasGroup tempCanvas                                                          = BirthdayBonus.GetComponent<CanvasGroup>();

        yield return LoginStart(BIRTHDAY);
        yield return StartCoroutine(InitCor(UserBirthdayBackground, tempCanvas));
    }

    /// <summary>
    /// Wires the buttons for the screen about to show and decides what its close leads to. Temp
    /// freezes the current popup index into the listeners, so later changes to AllNowCount do not
    /// redirect them. The popup's OK and Close buttons are cleared, then both call CloseObject with
    /// the chosen type. The screen's own button opens the popup through ThisSetPopUpOpen. Close
    /// types: 1 daily ends, 2 daily then event, 3 daily then birthday, 4 event ends, 5 event then
    /// next event, 6 event then birthday, 7 birthday ends.
    /// </summary>
    private IEnumerator LoginStart(int type) {
        int Temp                                                                        = AllNowCount;
        Button OKButton                                                                 = ItemObjectList[Temp].transform.Find("SelectVoice/OK").gameObject.GetComponent<Button>();
        Button CloseButton                                                              = ItemObjectList[Temp].transform.Find("SelectVoice/Close").gameObject.GetComponent<Button>();
        OKButton.onClick.RemoveAllListeners();
        CloseButton.onClick.RemoveAllListeners();

        int CloseType = 0;
        switch (type) {
            case NORMAL:
                NormalBonus.SetActive(true);
                NormalLoginButton.onClick.AddListener(delegate {
                    ThisSetPopUpOpen(Temp, ItemObjectList[Temp]);
                    NormalLoginButton.onClick.RemoveAllListeners();
                });

                //次がスペシャルだったら
                if(PeriodBonusCountNotRead != 0) {
                    CloseType = 2;
                }
                //次が誕生日だったら
                else if (BirthDayPeriodBonusFlag != 0) {
                    CloseType = 3;
                }
                //終わり
                else {
                    CloseType = 1;
                }
                break;
            case SPECIAL:
                SpecialLogins[SpecialNowCount].SetActive(true);
                SpecialLoginButtons[SpecialNowCount].onClick.AddListener(delegate {
                    ThisSetPopUpOpen(Temp, ItemObjectList[Temp]);
                    SpecialLoginButtons[SpecialNowCount].onClick.RemoveAllListeners();
                });

                //次もスペシャルだったら
                if (PeriodBonusCountNotRead > (SpecialNowCount + 1))
                    {
                    CloseType = 5;
                    SpecialNowCount++;
                }
                //次が誕生日だったら
                else if (BirthDayPeriodBonusFlag != 0){
                    CloseType = 6;
                }
                else{
                    CloseType = 4;
                }
                break;
            case BIRTHDAY:
                BirthdayBonus.SetActive(true);
                BirthdayButton.onClick.AddListener(delegate {
                    ThisSetPopUpOpen(Temp, ItemObjectList[Temp]);
                    BirthdayButton.onClick.RemoveAllListeners();
                });

                CloseType = 7;
                break;
            default:
                Debug.Log("Error");
                CloseType = 0;
                break;
        }
        OKButton.onClick.AddListener(delegate {
            CloseObject(CloseType);
        });
        CloseButton.onClick.AddListener(delegate {
            CloseObject(CloseType);
        });
        yield return null;
    }

    /// <summary>
    /// Runs when the popup's OK or Close is pressed. Everything else happens inside the callback
    /// handed to SetPopUpClose: AllNowCount advances, then EndCor fades out the current screen.
    /// Types 1, 4 and 7 and the fallback also fade the white backdrop and then hide the screen,
    /// LoginBonusSub and LoginBonus and run the stored callback. The other types hide the current
    /// screen and start the next screen's coroutine, whose LoginStart picks up the advanced
    /// AllNowCount.
    /// </summary>
    private void CloseObject(int type) {
        PublicMethodStory.SetPopUpClose(ItemObjectList[AllNowCount],delegate {
            AllNowCount++;
            // Clamped so the last popup's index stays valid: with IfLoginBonus 3, a third close
            // leaves it at 2 instead of 3.
            if(AllNowCount >= IfLoginBonus) {
                AllNowCount = (IfLoginBonus - 1);
            }
            //処理
            {
                CanvasGroup UseGroup                                                = null;
                Image UseScene                                                = null;
                //今のやつ
                switch (type) {
                    case 1:
                        UseGroup                                                    = NormalBonus.GetComponent<CanvasGroup>();
                        StartCoroutine(EndCor(NormalBackground, UseGroup, true, delegate
                        {
                            NormalBonus.SetActive(false);
                            LoginBonusSub.SetActive(false);
                            LoginBonus.SetActive(false);
                            if(thisCallBack != null) {
                                thisCallBack();
                            }
                        }));
                        break;

                    // The event screen at SpecialNowCount is index 0 here, since only an event
                    // screen advances that index.
                    case 2:
                        UseGroup                                                    = NormalBonus.GetComponent<CanvasGroup>();
                        StartCoroutine(EndCor(NormalBackground, UseGroup, false, delegate
                        {
                            NormalBonus.SetActive(false);
                            SpecialLogins[SpecialNowCount].SetActive(true);
                            StartCoroutine(StartSpecialLogin(SpecialNowCount));
                        }));
                        break;

                    case 3:
                        UseGroup                                                    = NormalBonus.GetComponent<CanvasGroup>();
                        StartCoroutine(EndCor(NormalBackground, UseGroup, false, delegate
                        {
                            NormalBonus.SetActive(false);
                            BirthdayBonus.SetActive(true);
                            StartCoroutine(StartBirthdayCard());
                        }));
                        break;

                    //スペシャルの処理
                    case 4:
                        UseGroup                                                    = SpecialLogins[SpecialNowCount].GetComponent<CanvasGroup>();
                        UseScene                                              = SpecialLogins[SpecialNowCount].transform.Find("Background").GetComponent<Image>();
                        StartCoroutine(EndCor(UseScene, UseGroup, true, delegate
                        {
                            SpecialLogins[SpecialNowCount].SetActive(false);
                            LoginBonusSub.SetActive(false);
                            LoginBonus.SetActive(false);
                            if(thisCallBack != null) {
                                thisCallBack();
                            }
                        }));
                        break;

                    // The closing event is SpecialNowCount - 1 because LoginStart already advanced
                    // the index; the new SpecialNowCount is the next event.
                    case 5:
                        UseGroup                                                    = SpecialLogins[SpecialNowCount-1].GetComponent<CanvasGroup>();
                        UseScene                                              = SpecialLogins[SpecialNowCount-1].transform.Find("Background").GetComponent<Image>();
                        StartCoroutine(EndCor(UseScene, UseGroup, false, delegate
                        {
                            SpecialLogins[SpecialNowCount - 1].SetActive(false);
                            SpecialLogins[SpecialNowCount].SetActive(true);
                            StartCoroutine(StartSpecialLogin(SpecialNowCount));
                        }));
                        break;

                    case 6:
                        UseGroup                                                    = SpecialLogins[SpecialNowCount].GetComponent<CanvasGroup>();
                        UseScene                                              = SpecialLogins[SpecialNowCount].transform.Find("Background").GetComponent<Image>();
                        StartCoroutine(EndCor(UseScene, UseGroup, false, delegate
                        {
                            SpecialLogins[SpecialNowCount].SetActive(false);
                            BirthdayBonus.SetActive(true);
                            StartCoroutine(StartBirthdayCard());
                        }));
                        break;

                    case 7:
                        UseGroup                                                    = BirthdayBonus.GetComponent<CanvasGroup>();
                        StartCoroutine(EndCor(UserBirthdayBackground, UseGroup, true, delegate
                        {
                            BirthdayBonus.SetActive(false);
                            LoginBonusSub.SetActive(false);
                            LoginBonus.SetActive(false);
                            if(thisCallBack != null) {
                                thisCallBack();
                            }
                        }));
                        break;
                    default:
                        UseGroup                                                    = NormalBonus.GetComponent<CanvasGroup>();
                        StartCoroutine(EndCor(NormalBackground, UseGroup, true, delegate
                        {
                            NormalBonus.SetActive(false);
                            LoginBonusSub.SetActive(false);
                            LoginBonus.SetActive(false);
                            if(thisCallBack != null) {
                                thisCallBack();
                            }
                        }));
                        break;
                }
            }
        });
    }

    /// <summary>
    /// Opens a popup at most once. An index outside ItemListCounters is ignored, and a popup
    /// already marked open is not reopened, so pressing a screen button again does nothing more.
    /// </summary>
    private void ThisSetPopUpOpen(int temp, GameObject Obj) {
        if (temp < ItemListCounters.Count) {
            if (ItemListCounters[temp] == false) {
                PublicMethodStory.SetPopUpOpen(Obj);
                ItemListCounters[temp] = true;
            }
        }
    }

    /// <summary>
    /// Fade-in shared by all three screens. The curtain image is turned on with the mask inverted,
    /// and running tweens on the canvas group are killed so an earlier fade on it stops where it
    /// is. The group then fades to opaque over 0.5 seconds after a 0.15-second delay. The coroutine
    /// waits only for the curtain's _AlphaValue to go from 0 to 1 over 0.5 seconds, so it can end
    /// before the group's delayed fade completes.
    /// </summary>
    private IEnumerator InitCor(Image sceneCurtain, CanvasGroup group) {
        sceneCurtain.gameObject.SetActive(true);
        sceneCurtain.material.SetFloat("_FadeRange",    0.79f);
        sceneCurtain.material.SetFloat("INVERT_MASK",   1f);
        DOTween.Kill(group, false);
        group.DOFade(1f, .5f).SetDelay(0.15f);
        yield return StartCoroutine(FadeImageFloat(sceneCurtain, "_AlphaValue", 0, 1, .5f));
    }

    /// <summary>
    /// Fade-out counterpart of InitCor. The mask is not inverted, tweens on the group are killed,
    /// the group fades to 0 over 0.15 seconds, and the curtain's _AlphaValue goes from 1 to 0 over
    /// 0.5 seconds before the callback runs. When IfEnd is true, the white backdrop fades from 1 to
    /// 0 over the same half second; that fade is started alongside the curtain's, not awaited.
    /// </summary>
    private IEnumerator EndCor(Image sceneCurtain, CanvasGroup group, bool IfEnd, UnityAction callback) {
        sceneCurtain.material.SetFloat("_FadeRange",    0.79f);
        sceneCurtain.material.SetFloat("INVERT_MASK",   0f);
        DOTween.Kill(group, false);
        group.DOFade(0f, .15f);
        if (IfEnd) {
            WhiteBack.material.SetFloat("_FadeRange",   0.79f);
            WhiteBack.material.SetFloat("INVERT_MASK",  0f);
            StartCoroutine(FadeImageFloat(WhiteBack, "_AlphaValue", 1, 0, .5f));
        }
        yield return StartCoroutine(FadeImageFloat(sceneCurtain, "_AlphaValue", 1, 0, .5f));
        callback();
    }

    /// <summary>
    /// Moves one float property of an Image's material linearly from start to end over time
    /// seconds, after an optional delay. Each step waits for the end of a frame and sets start +
    /// (end - start) × elapsed / time, measured with Time.time, so it follows the time scale. The
    /// step that reaches or passes time writes end exactly; for example, 0 to 1 over 0.5 seconds
    /// gives 0.5 at 0.25 seconds. A null image skips all writes, and a time of 0 or less writes
    /// only start.
    /// </summary>
    public IEnumerator FadeImageFloat(Image img, string value_name, float start, float end, float time, float waitStartTime = 0f) {
		yield return new WaitForSeconds(waitStartTime);

		//value_nameはImageによって名前が変わる
		if (img) {
			img.material.SetFloat (value_name, start);

			// Start time is taken after the delay and after start is written, so the fade lasts
			// time seconds from here.
			float startTime = Time.time;
			float deltaValue = end - start;
			float time_difference = 0f;

			while (time_difference < time) {

				yield return new WaitForEndOfFrame();
				time_difference = Time.time - startTime;

				// A frame with no elapsed time writes nothing.
				if (time_difference > 0) {

					float rate = time_difference / time;
					float BlendValue = start + deltaValue * rate;

					if(time_difference >= time) {
						BlendValue = end;
					}
					img.material.SetFloat(value_name, BlendValue);
				}
			}
		}
	}

    /// <summary>
    /// One daily slot as read in GetData1. The first-day blank slot has only DayCount set, with
    /// every other field at its default, and SetData skips it.
    /// </summary>
    public class Present_Daily {
        public int DailyLogboID;
        public int Status;
        public int RewardID;
        public int SpecialFlag;	
        public string CharaPicFileName;
        public string SDCharaFileName;
        public int VoiceID;

        //共通
        public int TargetID;
        public int TargetCount;
        public int DropTypeCode;

        public int Rarity;
        public string ItemName;
        public string TargetFileNameCover;
        public string TargetFileNameBack;

        public int CharaID;
        public string CharaName;
        public string CharaVoiceFilename;
        public string CharaDispText;

        /// <summary>
        /// Shown as the day label. It equals DailyBonusDaysCount + slot - 1, so slot 1 is the
        /// current day.
        /// </summary>
        public int DayCount;
    }

    /// <summary>
    /// Summary of one active period bonus from GetData2: its title data, its dates as reformatted
    /// for display, and the character and reward of the day equal to PeriodBonusDaysCount. Its
    /// screen and popup show this summary.
    /// </summary>
    public class Present_Special_Total {
        //イベント用のファイルを置いておくところ
        public int PeriodBonusTitleID;
        public int PeriodBonusFlag;
        /// <summary>
        /// The event's current day, counted from 1; cells before it are stamped, and its own stamp
        /// is animated in.
        /// </summary>
        public int PeriodBonusDaysCount;

        public int Status;
        public string OpenedTime;	
        public string ClosedTime;	
        public string TitleFileName;
        public string BGFileName;

        public int SequenceNoCount;

        //キャラのバースデーをやる場合に必要なやつ
        public int CharaID;
        public string CharaName;
        public string CharaVoiceFilename;
        public string CharaDispText;

        //共通
        public string TargetFileNameCover;
        public string TargetFileNameBack;
        public string ItemName;
        public int TargetCount;

        /// <summary>
        /// Set when SequenceNoCount is at most 1.
        /// </summary>
        public bool IsCharaBirthday;
    }

    /// <summary>
    /// One day of a period bonus, with DayCount running from 1 in sequence order.
    /// </summary>
    public class Present_Special {
        public int Status;
        public int RewardID;
        public int VoiceID;	

        //共通
        public int TargetID;	
        public int TargetCount;
        public int DropTypeCode;
        public int Rarity;
        public string ItemName;
        public string TargetFileNameCover;
        public string TargetFileNameBack;
        public int DayCount;
    }
}
