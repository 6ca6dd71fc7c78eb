/*
 * Runs the stage result screen as a chain of coroutines, starting from StartResult. A header
 * coroutine shows the host, the background and the fever and happy banners, and it runs alongside
 * the first result page. That page shows missions, act drops placed into treasure-box slots, the
 * score and rank tweens, and then the reward popups. For the current event, StartResult then fills
 * m_eventResult with event points, bonuses, the next reward preview and the ranking, and shows
 * story and item popups. The second page reveals the party icons, picks the MVP cut-in and voice,
 * and opens the scene buttons.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using LitJson;
using UnityEngine.Events;
using Data;
using V2Load;
using fentaNor;
using AudioSystem;

/// <summary>
/// Only one instance exists, through SingletonMonoBehaviour. takeData and manager are assigned only
/// in StartResult, so every other coroutine and helper here assumes StartResult has already run.
/// Several waits depend on the public flags isEventStory, isEventItem and the isUpdate* trio. This
/// class sets those flags to true but never clears them afterwards, so something else has to reset
/// them before those waits can end.
/// </summary>
public class ImproResultWindow : fentaNor.SingletonMonoBehaviour<ImproResultWindow>
{
    private TotalDataTake takeData;
    private ImproSceneManager manager;

    [SerializeField] GameObject m_rankParent;

    [SerializeField] private ImproEventResult m_eventResult;
    [SerializeField] private Sprite[] m_currency;
    [SerializeField] private Sprite m_storyIcon;
    [HideInInspector] public Sprite bgImageFromHome;
    [SerializeField] private RectTransform m_eventParent;
    [SerializeField] private cardFrameFactory m_cardFrame;
    [HideInInspector] public bool isEventStory;
    [HideInInspector] public bool isEventItem;

    /// <summary>
    /// Fallback MVP card id, set in Init_Common. It holds the host's StageCharaCardID when
    /// EtudeResultInfo.MVPID is 0, and MVPID itself otherwise. Process_Result2 uses it only when no
    /// party icon reports m_shareMVP.
    /// </summary>
    private int MvpCardId = 0;

    [Header("〇Common")]
    [SerializeField] private S3UIChild commonWindow;
    [SerializeField] private Image hostCharaIcon;
    [SerializeField] private Text txtHostCharaName;
    [SerializeField] private Image bgsprite;
    [SerializeField] private Sprite[] m_currencyImg;


    [Header("〇リザルト１")]
    [SerializeField] private S3UIChild result1_Window;
    [SerializeField] private ImproMissionIcon missionIconPrefab;
    [SerializeField] private Text txtProficiency;
    [SerializeField] private Text txtScore;
    [SerializeField] private Image imgEvaluation;
    [SerializeField] private popupMission m_missionPopUp;
    /// <summary>
    /// Popup for achievement rewards whose evaluation code is 6 or less. popUps creates it when it
    /// reaches the first matching reward entry, so it stays unassigned when no such entry exists.
    /// </summary>
    private popupMission m_spawnedMission;
    /// <summary>
    /// Popup for mission rewards earned in this run. popUps creates it on the first reward entry of
    /// the first achieved mission.
    /// </summary>
    private popupMission m_spawnedMissionAchieved;
    /// <summary>
    /// Popup for achievement rewards whose evaluation code is above 6. popUps creates it once, the
    /// first time such an entry is met.
    /// </summary>
    private popupMission m_spawnedAchieve;


    [SerializeField] private itemFactory m_itemFactory;

    [SerializeField] private RectTransform m_frameParent;

    /// <summary>
    /// popUps sets each flag to false when it starts and to true while its matching popup has
    /// items. popUps and waitForClick both block until the flags are false again, and this class
    /// never sets them back to false after that.
    /// </summary>
    [HideInInspector] public bool isUpdateScore;
    [HideInInspector] public bool isUpdateMission;
    [HideInInspector] public bool isUpdateNeshin;

    /// <summary>
    /// Running totals of TargetCount for drops with type codes 2, 3 and 4, summed in
    /// Process_Result1. SpawnItem reads them later from a delayed tween callback. By then the whole
    /// drop loop has finished, so the counter shows the complete sum rather than a partial one.
    /// </summary>
    private int totalCountCurrency2;
    private int totalCountCurrency3;
    private int totalCountCurrency4;

    /// <summary>
    /// Sprite names preloaded in Init_Result1: the large card icon of each party member, followed
    /// by the event currency and logo names built from EventID.
    /// </summary>
    private List<string> necessarySprites_result = new List<string>();



    [Header("〇リザルト２")]
    [SerializeField] private S3UIChild result2_Window;
    [SerializeField] private ImproResultCharaIcon[] charaIcon;
    [SerializeField] private S3UIChild mvpChara;
    [SerializeField] private S3UIChild sceneBtns;
    [SerializeField] private Text m_costOfStamina;

    [Header("ジョン〇")]
    [SerializeField] GameObject[] m_dropItemParents;
    [SerializeField] Image[] m_dropItemImages;
    [SerializeField] Image[] m_treasureBoxes;
    [SerializeField] Image[] m_itemCounter;
    [SerializeField] Text m_characterName;
    [SerializeField] Text m_characterSerihu;
    [SerializeField] Image m_highscore;
    [SerializeField] GameObject[] m_banner;
    [SerializeField] GameObject[] m_timerBanner;
    [SerializeField] Text[] m_time;
    [SerializeField] GameObject m_hostBanner;
    [SerializeField] Sprite[] m_frameSprites;

    [System.NonSerialized] public GameObject m_HappybannerObj;
    [System.NonSerialized] public GameObject m_feverBanner;

    [SerializeField] private GameObject m_SuperfeverBanner;
    [SerializeField] private GameObject m_SuperHappyBanner;
    [SerializeField] private GameObject m_HeavenBanner;
    [SerializeField] private GameObject m_EuphoriaBanner;

    /// <summary>
    /// A single cached WaitForSeconds reused by every loop of UpdateFerverTime. This avoids
    /// allocating a new yield instruction each second.
    /// </summary>
    WaitForSeconds waitForSecond1s = new WaitForSeconds(1f);
    /// <summary>
    /// Base local positions of the fever and happy time labels. Init_Common moves a label 36 units
    /// right for the super and special modes; for example, the fever label goes from x 17.40242 to
    /// 53.40242 while y stays at 319.5.
    /// </summary>
    Vector2 m_feverTimeOrgPos = new Vector2(17.40242f, 319.5f);
    Vector2 m_happyTimeOrgPos = new Vector2(-13.42407f, 280.5f);
    /// <summary>
    /// Item code to the summed TargetCount of every drop of that item. Only items (drop type 6) are
    /// entered, in SetupTreasureBox. addCounterItem grows the entry on repeats, and SpawnItem shows
    /// a counter only when the total is above 1.
    /// </summary>
    Dictionary<string, int> m_itemCountResult = new Dictionary<string, int>(); // track amount count 
    /// <summary>
    /// Item code to the treasure-box slot index first assigned to it. SpawnItem uses it to find the
    /// right m_itemCounter even though the counter lookup is keyed by code.
    /// </summary>
    Dictionary<string, int> m_itemCountPlaceHolder = new Dictionary<string, int>(); // track storage slot 
    /// <summary>
    /// Every drop code seen in this result, currencies and items alike, mapped to its slot index.
    /// IsDouble fills it, addResultCount reads it back, and Init_Result1 clears it so slot reuse
    /// starts fresh for each result.
    /// </summary>
    private Dictionary<string, int> m_itemDic = new Dictionary<string, int>();
    /// <summary>
    /// Entry point of the whole screen. It caches takeData and the scene manager, switches to the
    /// result BGM, and starts the time label updater. It then runs the first result page to
    /// completion, optionally runs the event summary, and finally awaits the second page. The
    /// caller must yield on it, because each step depends on the previous step having finished.
    /// </summary>
    public IEnumerator StartResult()
    {
        takeData = fentaNor.SingletonMonoBehaviour<TotalDataManager>.Instance.TakeData;
        manager = fentaNor.SingletonMonoBehaviour<ImproSceneManager>.Instance;

        // These are the scene's own fever and happy frame objects. Init_Common clones them into
        // the banner slots, so they must be assigned before DispCommon runs.
        m_feverBanner = manager.feverFrame.gameObject;
        m_HappybannerObj = manager.happyFrame.gameObject;
        // Started without a yield and never stopped here. It keeps copying the remaining fever and
        // happy time strings into m_time for as long as this MonoBehaviour's coroutines stay
        // alive.
        StartCoroutine(UpdateFerverTime());

        //---◆演出：隠す
        manager.SetCurtainState(false);

        //---◆BGM：リザルトに変更
        string resultBGMfilename ="result_bgm";
        manager.PlayBGM(ref resultBGMfilename);


        // Adds a Canvas to the rank parent and turns on overrideSorting on the "UI" sorting layer.
        // The rank group then sorts independently of its parent canvas order. AddComponent adds a
        // new Canvas on every call, so StartResult is expected to run once per object.
        m_rankParent.AddComponent<Canvas>();
        Canvas rankCanvas = m_rankParent.GetComponent<Canvas>();
        rankCanvas.overrideSorting = true;
        rankCanvas.sortingLayerName = "UI";

        // The header coroutine started below is not yielded on, so it runs at the same time as
        // DispResult1. StartResult does wait for DispResult1, including its closing animation,
        // before checking the event branch.
        manager.CheckAndStopHappy();

        //---【表示】共通
        StartCoroutine(DispCommon());

        //---【表示】リザルト１
        yield return StartCoroutine(DispResult1());


        // Runs only when m_eventResult reports that the stage belongs to the current event.
        // Otherwise control goes straight to DispResult2.
        if (m_eventResult.IsCurrentEvent(manager.stageID))
        {
            Debug.Log("is current event");
            // Stores 0 when manager.m_pureIsInit is true and 1 otherwise, under the
            // "isCurrentPure" PlayerPrefs key, so the value survives into later scenes.
            int occureFlag = manager.m_pureIsInit ? 0 : 1;
            PlayerPrefs.SetInt("isCurrentPure", occureFlag);       //アイコンの選択状態はセーブして次飛んだ時も保持している
            EtudeDataManager etudeManager = fentaNor.SingletonMonoBehaviour<EtudeDataManager>.Instance;
            MST_Event_Achievement_Table table = fentaNor.SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Event_Achievement;


            // The player's accumulated event points. This value drives both the displayed currency
            // amount and the search below for the next reward threshold.
            int totalEventPoint = takeData.TakeInt("PlayerBasicInfo", "TotalEventPoint");
            MST_Event_Table MstEvent = fentaNor.SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Events;
            int EventID = takeData.TakeInt("PlayerBasicInfo", "EventID");
            string eventName = MstEvent.LineData(EventID).event_point_name;
            m_eventResult.SetEventName(ref eventName);

            // Each bonus figure from EtudeDataManager is turned into a string first, because the
            // m_eventResult setters take strings by ref rather than numbers.
            string bonusPer = etudeManager.GetSpUpRateSum().ToString();
            m_eventResult.SetBonusPercentage(ref bonusPer);

            string clearnBonus = etudeManager.GetEStageBonus().ToString();
            m_eventResult.SetClearnBonusAmount(ref clearnBonus);

            string clearBonusExtra = etudeManager.GetEStageBonusPlus().ToString();
            m_eventResult.SetClearBonusExtra(ref clearBonusExtra);

            string clearDrop = etudeManager.GetEDropBonus().ToString();
            m_eventResult.SetClearBonusPer(ref clearDrop);

            string clearDropExtra = etudeManager.GetEDropBonusPlus().ToString();
            m_eventResult.SetDropBonusExtra(ref clearDropExtra);


            string currencyAmount = totalEventPoint.ToString();
            m_eventResult.SetEventCurrencyAmount(ref currencyAmount);

            int eventID = takeData.TakeInt("PlayerBasicInfo", "EventID");
            // Asset names are built from the event id; for example, event 12 gives
            // "event_12_currency" and "event_12_logo". These are the same names Init_Result1 added
            // to its preload list.
            string currencyName = "event_" + eventID + "_currency";
            m_eventResult.SetCurrencyImg(ref currencyName);

            string currencyBanner = "event_" + eventID + "_logo";
            m_eventResult.SetBannerImg(ref currencyBanner);



            // Counts the rewards unlocked in this run. For each sequence number in eventUpList,
            // every achievement row of this event with that sequence number is checked. A positive
            // reward_id is an item reward, zero is a story unlock, and negative ids are not
            // counted.
            List<int> eventUpList = etudeManager.GetEventUpList();
            int storyCounter = 0;
            int itemCounter = 0;
            List<int> itemList = new List<int>();

            // The cost is eventUpList.Count times the table size. A duplicate sequence number in
            // eventUpList counts its rows twice.
            for (int i = 0; i < eventUpList.Count; i++)
            {
                for (int j = 0; j < table.AllData.Count; j++)
                {
                    if (table.AllData[j].event_id == eventID && table.AllData[j].sequence_no == eventUpList[i])
                    {
                        int id = table.AllData[j].reward_id;
                        Debug.Log("reward id " + id);
                        if (id > 0)
                        {
                            itemList.Add(id);
                            itemCounter++;
                        }
                        else if (id == 0)
                        {
                            storyCounter++;
                        }
                    }
                }
            }

            // Finds the next threshold to reach. Rows of other events are skipped, and the first
            // row in table order whose achieved_event_point is above the player's total provides
            // both the remaining-points text and the reward preview.
            for (int i = 0; i < table.AllData.Count; i++)
            {
                if (table.LineData(i + 1).event_id != eventID)
                {
                    continue;
                }

                int eventPoint = table.LineData(i + 1).achieved_event_point;
                // Worked example: if this event's rows need 100, 300 and 600 points and the total
                // is 350, the loop passes the first two rows, stops at 600, and shows 250 as the
                // amount still needed.
                if (totalEventPoint < eventPoint)
                {
                    string nextAchieve = (eventPoint - totalEventPoint).ToString();
                    m_eventResult.SetNextAchieveAmount(ref nextAchieve);


                    int rewardID = table.AllData[i].reward_id;
                    // SequenceNoCount is the number of entries in the reward group. Entries are
                    // numbered from 1, so the loop asks for entry j + 1. Every entry writes into
                    // the same single preview slot of m_eventResult.
                    int temp = takeData.TakeInt("PresentTableData", "SequenceNoCount", rewardID.ToString());
                    Debug.Log("achi " + temp);
                    for (int j = 0; j < temp; j++)
                    {
                        int increm = j + 1;
                        int dropTypeCode = takeData.TakeInt("PresentTableDataByGroupIDandNo", "DropTypeCode", rewardID.ToString(), increm.ToString());
                        int targetID = takeData.TakeInt("PresentTableDataByGroupIDandNo", "TargetID", rewardID.ToString(), increm.ToString());
                        Debug.Log("dropt type code " + dropTypeCode + " targetID " + targetID + " next event ");

                        // Drop types 1 to 4 take a fixed sprite from m_currency at index code
                        // minus 1. Type 1 gets frame 1, and types 2 to 4 get frame 3.
                        if (dropTypeCode == 1)
                        {
                            int itemReturnCount = takeData.TakeInt("PresentTableDataByGroupIDandNo", "TargetCount", rewardID.ToString(), increm.ToString());
                            string drop0 = itemReturnCount.ToString();
                            m_eventResult.SetItemReturnCount(ref drop0);
                            m_eventResult.SetItemFrame(1);
                            m_eventResult.SetItemImg(ref m_currency[0]);
                        }
                        else if (dropTypeCode == 2)
                        {
                            int itemReturnCount = takeData.TakeInt("PresentTableDataByGroupIDandNo", "TargetCount", rewardID.ToString(), increm.ToString());
                            string drop1 = itemReturnCount.ToString();
                            m_eventResult.SetItemReturnCount(ref drop1);
                            m_eventResult.SetItemFrame(3);
                            m_eventResult.SetItemImg(ref m_currency[1]);
                        }
                        else if (dropTypeCode == 3)
                        {
                            int itemReturnCount = takeData.TakeInt("PresentTableDataByGroupIDandNo", "TargetCount", rewardID.ToString(), increm.ToString());
                            string drop2 = itemReturnCount.ToString();
                            m_eventResult.SetItemReturnCount(ref drop2);
                            m_eventResult.SetItemFrame(3);
                            m_eventResult.SetItemImg(ref m_currency[2]);
                        }
                        else if (dropTypeCode == 4)
                        {
                            int itemReturnCount = takeData.TakeInt("PresentTableDataByGroupIDandNo", "TargetCount", rewardID.ToString(), increm.ToString());
                            string drop3 = itemReturnCount.ToString();
                            m_eventResult.SetItemReturnCount(ref drop3);
                            m_eventResult.SetItemFrame(3);
                            m_eventResult.SetItemImg(ref m_currency[3]);
                        }
                        else if (dropTypeCode == 6)
                        {
                            int itemReturnCount = takeData.TakeInt("PresentTableDataByGroupIDandNo", "TargetCount", rewardID.ToString(), increm.ToString());
                            string drop4 = itemReturnCount.ToString();
                            m_eventResult.SetItemReturnCount(ref drop4);

                            int itemRarity = takeData.TakeInt("ItemTableData", "Rarity", targetID.ToString());
                            m_eventResult.SetItemFrame(itemRarity);


                            string itemIcon = "item_icon_illust_" + targetID;
                            SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite(itemIcon,
                             (Jon) =>
                             {
                                 m_eventResult.SetItemImg(ref Jon);
                             }
                             , false);
                        }
                        else if (dropTypeCode == 5)
                        {
                            string drop5 = "1";
                            m_eventResult.SetItemReturnCount(ref drop5);

                            int cardRarity = takeData.TakeInt("CardTableData", "Rarity", targetID.ToString());
                            int cardElement = takeData.TakeInt("CardTableData", "Element", targetID.ToString());

                            cardFrameFactory tempFrame = Instantiate(m_cardFrame, m_eventResult.GetItemImg());
                            tempFrame.CreateFrame(cardRarity);
                            tempFrame.CreateAttribute(cardElement);
                            tempFrame.SetScaleSize(0.6f);
                            m_eventResult.SetItemFrameActivation(false);

                            string cardIcon = "card_icon_" + targetID;
                            SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite(cardIcon,
                            (Jon) =>
                            {
                                m_eventResult.SetItemImg(ref Jon);
                            }
                            , false);
                        }
                        else if (dropTypeCode == 8)
                        {
                            string drop8 = "1";
                            m_eventResult.SetItemReturnCount(ref drop8);
                            m_eventResult.SetItemFrame(3);

                            string backgroundIcon = "bg_icon_" + targetID;
                            SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite(backgroundIcon,
                            (Jon) =>
                            {
                                m_eventResult.SetItemImg(ref Jon);
                            }
                            , false);
                        }
                    }

                    // A reward group id of 0 stands for a story unlock, so the preview shows
                    // m_storyIcon with a count of 1 instead of any present entries.
                    if (rewardID == 0)
                    {
                        string drop6 = "1";
                        m_eventResult.SetItemReturnCount(ref drop6);
                        m_eventResult.SetItemImg(ref m_storyIcon);
                        m_eventResult.SetItemFrame(3);
                    }
                    // Stops at the first unreached threshold, so later rows never overwrite the
                    // preview.
                    break;
                }
                else if (i == table.AllData.Count - 1)
                {
                    if (totalEventPoint >= eventPoint)
                    {
                        if (table.LineData(i + 1).event_id != eventID)
                        {
                            continue;
                        }

                        Debug.Log("GOT EVERYTHING BRO");
                        // get repeat
                        MST_Event_Table eventTable = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Events;
                        // The repeat cycle starts at the threshold of the last row in the table.
                        // The remaining amount is repeat_point minus the points earned beyond that
                        // threshold, taken modulo repeat_point.
                        int nextToClaim = table.AllData.Count - 1;
                        int currentEvent = takeData.TakeInt("PlayerBasicInfo", "EventID");
                        int repeatPoint = eventTable.LineData(currentEvent).repeat_point;
                        // Worked example: with repeat_point 1000, a last threshold of 5000 and a
                        // total of 7300, the excess is 2300; 2300 % 1000 = 300, so 1000 - 300 =
                        // 700 points are still needed.
                        int inPercent = repeatPoint - ((totalEventPoint - table.AllData[nextToClaim].achieved_event_point) % repeatPoint);
                        if (inPercent == 0)
                        {
                            string next0 = repeatPoint.ToString();
                            m_eventResult.SetNextAchieveAmount(ref next0);
                        }
                        else
                        {
                            string next1 = inPercent.ToString();
                            m_eventResult.SetNextAchieveAmount(ref next1);
                        }
                        // The repeating reward is the reward group of the last table row. Its
                        // entries go through the same drop-type handling as the threshold preview
                        // above.
                        int rewardID = table.AllData[nextToClaim].reward_id;
                        int temp = takeData.TakeInt("PresentTableData", "SequenceNoCount", rewardID.ToString());

                        for (int j = 0; j < temp; j++)
                        {
                            int increm = j + 1;
                            int dropTypeCode = takeData.TakeInt("PresentTableDataByGroupIDandNo", "DropTypeCode", rewardID.ToString(), increm.ToString());
                            int targetID = takeData.TakeInt("PresentTableDataByGroupIDandNo", "TargetID", rewardID.ToString(), increm.ToString());
                            Debug.Log("dropt type code " + dropTypeCode + " targetID " + targetID + " next event ");

                            if (dropTypeCode == 1)
                            {
                                int itemReturnCount = takeData.TakeInt("PresentTableDataByGroupIDandNo", "TargetCount", rewardID.ToString(), increm.ToString());
                                string drop0 = itemReturnCount.ToString();
                                m_eventResult.SetItemReturnCount(ref drop0);
                                m_eventResult.SetItemFrame(1);
                                m_eventResult.SetItemImg(ref m_currency[0]);
                            }
                            else if (dropTypeCode == 2)
                            {
                                int itemReturnCount = takeData.TakeInt("PresentTableDataByGroupIDandNo", "TargetCount", rewardID.ToString(), increm.ToString());
                                string drop1 = itemReturnCount.ToString();
                                m_eventResult.SetItemReturnCount(ref drop1);
                                m_eventResult.SetItemFrame(3);
                                m_eventResult.SetItemImg(ref m_currency[1]);
                            }
                            else if (dropTypeCode == 3)
                            {
                                int itemReturnCount = takeData.TakeInt("PresentTableDataByGroupIDandNo", "TargetCount", rewardID.ToString(), increm.ToString());
                                string drop2 = itemReturnCount.ToString();
                                m_eventResult.SetItemReturnCount(ref drop2);
                                m_eventResult.SetItemFrame(3);
                                m_eventResult.SetItemImg(ref m_currency[2]);
                            }
                            else if (dropTypeCode == 4)
                            {
                                int itemReturnCount = takeData.TakeInt("PresentTableDataByGroupIDandNo", "TargetCount", rewardID.ToString(), increm.ToString());
                                string drop3 = itemReturnCount.ToString();
                                m_eventResult.SetItemReturnCount(ref drop3);
                                m_eventResult.SetItemFrame(3);
                                m_eventResult.SetItemImg(ref m_currency[3]);
                            }
                            else if (dropTypeCode == 6)
                            {
                                int itemReturnCount = takeData.TakeInt("PresentTableDataByGroupIDandNo", "TargetCount", rewardID.ToString(), increm.ToString());
                                string drop4 = itemReturnCount.ToString();
                                m_eventResult.SetItemReturnCount(ref drop4);

                                int itemRarity = takeData.TakeInt("ItemTableData", "Rarity", targetID.ToString());
                                m_eventResult.SetItemFrame(itemRarity);

                                string itemIcon = "item_icon_illust_" + targetID;
                                SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite(itemIcon,
                                (Jon) =>
                                {
                                    m_eventResult.SetItemImg(ref Jon);
                                }
                                , false);
                            }
                            else if (dropTypeCode == 5)
                            {
                                // For a card, the plain item frame is hidden before the card frame
                                // is built. Unlike the threshold branch, this frame keeps its
                                // default scale.
                                m_eventResult.SetItemFrameActivation(false);
                                string drop5 = "1";
                                m_eventResult.SetItemReturnCount(ref drop5);

                                int cardRarity = takeData.TakeInt("CardTableData", "Rarity", targetID.ToString());
                                int cardElement = takeData.TakeInt("CardTableData", "Element", targetID.ToString());

                                cardFrameFactory tempFrame = Instantiate(m_cardFrame, m_eventResult.GetItemImg());
                                tempFrame.CreateFrame(cardRarity);
                                tempFrame.CreateAttribute(cardElement);

                                string cardIcon = "card_icon_" + targetID;
                                SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite(cardIcon,
                                (Jon) =>
                                {
                                    m_eventResult.SetItemImg(ref Jon);
                                }
                                , false);
                            }
                            else if (dropTypeCode == 8)
                            {
                                string drop8 = "1";
                                m_eventResult.SetItemReturnCount(ref drop8);
                                m_eventResult.SetItemFrame(3);

                                string backgroundIcon = "bg_icon_" + targetID;
                                SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite(backgroundIcon,
                                (Jon) =>
                                {
                                    m_eventResult.SetItemImg(ref Jon);
                                }
                                , false);
                            }
                        }

                        if (rewardID == 0)
                        {
                            string drop5 = "1";
                            m_eventResult.SetItemReturnCount(ref drop5);
                            m_eventResult.SetItemImg(ref m_storyIcon);
                            m_eventResult.SetItemFrame(3);
                        }
                    }
                }
            }

            // A negative ranking from EtudeDataManager means there is no rank, and "--" is shown
            // in its place.
            string ranking = string.Empty;
            if (etudeManager.GetEventRanking() < 0)
            {
                ranking = "--";
            }
            else
            {
                ranking = etudeManager.GetEventRanking().ToString();
            }

            string currentRank = ranking;
            m_eventResult.SetCurrentRank(ref currentRank);
            // The story popup, then the item popup, then a click, in strict order. Each popup
            // coroutine returns only after its flag has been cleared elsewhere, and the 0.3 s and
            // 0.5 s waits give each popup's animation time before the next step.
            yield return StartCoroutine(popUpStoryEvent(storyCounter));
            yield return new WaitForSeconds(.3f);
            yield return StartCoroutine(popUpItemEvent(itemCounter, itemList, eventUpList));
            // wait till pop up appears then next add
            yield return new WaitForSeconds(.5f);
            yield return StartCoroutine(m_eventResult.WaitTillMouseClick());

            // The close animation is started but not awaited, so DispResult2 begins while the
            // event panel is still closing.
            StartCoroutine(m_eventResult.CloseAnimation());
        }

        //---【表示】リザルト２
        yield return StartCoroutine(DispResult2());

        yield return null;
    }

    /// <summary>
    /// Shows a single story-unlock popup when at least one story reward was counted. It then waits
    /// for isEventStory to be false. If there is no story reward the flag is not set here, so the
    /// wait passes as soon as the flag is already false.
    /// </summary>
    private IEnumerator popUpStoryEvent(int storyCounter)
    {

        if (storyCounter > 0)
        {
            isEventStory = true;
            popupMission achieved = Instantiate(m_missionPopUp, m_eventParent);
            achieved.transform.SetAsLastSibling();
            achieved.SetAnimation(true);
            achieved.SetButtonFunction();
            string titleStr = "イベントストーリー解放";
            achieved.SetTitle(ref titleStr);
            achieved.SetStoryUnlock();
        }
        yield return new WaitUntil(() => { return !isEventStory; });

    }

    /// <summary>
    /// Builds one reward popup holding one itemFactory per unlocked item reward group, then waits
    /// for isEventItem to be false. itemList must hold at least itemCounter entries, because it is
    /// indexed by k up to itemCounter - 1.
    /// </summary>
    private IEnumerator popUpItemEvent(int itemCounter, List<int> itemList, List<int> rewardIDList)
    {

        if (itemCounter > 0)
        {
            isEventItem = true;
            int quantity = 0;
            popupMission item = Instantiate(m_missionPopUp, m_eventParent);
            item.transform.SetAsLastSibling();

            item.SetAnimation(true);
            item.SetButtonFunction();
            string titleStr = "報酬獲得";
            item.SetTitle(ref titleStr);
            for (int k = 0; k < itemCounter; k++)
            {
                // The slot count itemCounter is passed to SetParent so the popup can lay out every
                // factory. Each reward group gets one factory, created before its entries are
                // read.
                itemFactory factoryItem = Instantiate(m_itemFactory, item.SetParent(itemCounter));

                int times = takeData.TakeInt("PresentTableData", "SequenceNoCount", itemList[k].ToString());
                // Every entry of the group is applied to the same factory in turn. The counter,
                // frame and item are set again on each pass, so a group with several entries ends
                // up showing its last entry.
                for (int j = 0; j < times; j++)
                {
                    int it = j + 1;
                    quantity = takeData.TakeInt("PresentTableDataByGroupIDandNo", "TargetCount", itemList[k].ToString(), it.ToString());
                    int dropTypeCode = takeData.TakeInt("PresentTableDataByGroupIDandNo", "DropTypeCode", itemList[k].ToString(), it.ToString());
                    int targetID = takeData.TakeInt("PresentTableDataByGroupIDandNo", "TargetID", itemList[k].ToString(), it.ToString());
                    Debug.Log("target ID " + targetID + " droptypecode " + dropTypeCode + " itemlist " + itemList[k]);
                    factoryItem.SetCounter(quantity);

                    // Types 1 to 4 and 8 use fixed frames: 1 for type 1 and 3 for the others. Type
                    // 6 uses the item's Rarity.
                    if (dropTypeCode == 1)
                    {
                        // setting frame
                        factoryItem.SetFrame(1);
                    }
                    else if (dropTypeCode == 2)
                    {
                        // setting frame
                        factoryItem.SetFrame(3);
                    }
                    else if (dropTypeCode == 3)
                    {
                        // setting frame
                        factoryItem.SetFrame(3);
                    }
                    else if (dropTypeCode == 4)
                    {
                        // setting frame
                        factoryItem.SetFrame(3);
                    }
                    else if (dropTypeCode == 6)
                    {
                        // setting frame
                        int rarity = takeData.TakeInt("ItemTableData", "Rarity", targetID.ToString());
                        factoryItem.SetFrame(rarity);
                    }
                    else if (dropTypeCode == 5)
                    {
                        // setting frame
                        int cardRarity = takeData.TakeInt("CardTableData", "Rarity", targetID.ToString());
                        int cardElement = takeData.TakeInt("CardTableData", "Element", targetID.ToString());

                        // For a card, a card frame is built under the factory's own RectTransform
                        // from the card's rarity and element, instead of calling SetFrame.
                        cardFrameFactory tempFrame = Instantiate(m_cardFrame, factoryItem.GetComponent<RectTransform>());
                        tempFrame.CreateFrame(cardRarity);
                        tempFrame.CreateAttribute(cardElement);

                    }
                    else if (dropTypeCode == 8)
                    {
                        // setting frame
                        factoryItem.SetFrame(3);
                    }
                    // SetItem receives the drop type together with the target id as text, so the
                    // factory can choose the icon. The factory is scaled to 0.9 to fit the popup.
                    factoryItem.SetItem(dropTypeCode, targetID.ToString());
                    factoryItem.SetScale(.9f);
                }
            }
        }
        yield return new WaitUntil(() => { return !isEventItem; });

    }

    /// <summary>
    /// Returns the file-name suffix "_class_up" or an empty string. The suffix needs the rarity to
    /// pass the gate, a nonzero uid, CVLessonCount (classup) of at least 5, and designerFlag equal
    /// to 1. Example: card-frame mode with rarity 3, uid 120, classup 5 and flag 1 returns
    /// "_class_up"; the same values with classup 4 return an empty string.
    /// </summary>
    public string localShit(int rarity, int classup, int designerFlag, int uid, bool isCardFrame = false)
    {
        // Card frames reject only rarity 1. Other sprites reject rarity 2 and below, so a rarity
        // of 0 always gives an empty suffix.
        if (isCardFrame)
        {
            if (rarity == 1)
            {
                return string.Empty;
            }
        }
        else
        {
            if (rarity <= 2)
            {
                return string.Empty;
            }
        }

        // A uid of 0 means there is no owned card to check, so the base sprite name is used.
        if (uid == 0)
        {
            return string.Empty;
        }


        bool classChecker = false;
        if (classup >= 5)
        {
            classChecker = true;
        }

        if (classChecker)
        {
            if (designerFlag == 1)
            {
                return "_class_up";
            }
        }

        return string.Empty;


    }
    /// <summary>
    /// Builds the large card icon name for each member of the selected Etude party. Members are
    /// read by 0-based index up to PartyCount, and each uid is resolved to its card id, rarity,
    /// lesson count and design flag.
    /// </summary>
    private List<string> GetPartySprites()
    {
        List<string> temp = new List<string>();
        int PartyCount = takeData.TakeInt("PartyBasicInfo", "PartyCount", "Etude");
        int selectedParty = takeData.TakeInt("PlayerGameInfo", "G1PartyNo");

        for (int i = 0; i < PartyCount; i++)
        {
            int MemberCardUID = takeData.TakeInt("PartyStatusInfo", "MemberCardUID", "Etude", selectedParty.ToString(), i.ToString());
            int CharaCardID = takeData.TakeInt("CardStatusInfo", "CharacterCardID", MemberCardUID.ToString());
            int cardRarity = takeData.TakeInt("CardTableData", "Rarity", CharaCardID.ToString());

            int classUpCheck = takeData.TakeInt("CardStatusInfo", "CVLessonCount", MemberCardUID.ToString());
            int designFlag = takeData.TakeInt("CardStatusInfo", "ClassUpDesignFlag", MemberCardUID.ToString());

            string header = "card_icon_l_";
            // Example: card 2031 with the class-up suffix gives "card_icon_l_2031_class_up".
            // Without the suffix it is just "card_icon_l_2031".
            string iconFileName = header + CharaCardID + localShit(cardRarity, classUpCheck, designFlag, MemberCardUID, true);
            Debug.Log("iconFileName result :" + iconFileName, this);
            temp.Add(iconFileName);
        }

        return temp;
    }

    /// <summary>
    /// Blocks until all three popup flags are false, then until a new left mouse press.
    /// GetMouseButtonDown is true only in the frame of the press, so a click made before the flags
    /// clear does not count.
    /// </summary>
    private IEnumerator waitForClick()
    {
        yield return new WaitUntil(() => !isUpdateMission && !isUpdateScore && !isUpdateNeshin);
        yield return new WaitUntil(() => Input.GetMouseButtonDown(0));
    }

    /// <summary>
    /// Prepares the header, opens its window and runs its main step in order. StartResult does not
    /// wait for this coroutine.
    /// </summary>
    private IEnumerator DispCommon()
    {
        //---初期処理
        yield return StartCoroutine(Init_Common());

        //---表示
        yield return StartCoroutine(commonWindow.OpenCoroutine());

        //---メイン処理
        yield return StartCoroutine(Process_Common());

        yield return null;
    }
    /// <summary>
    /// Fills the header with the host icon, the host name and the background passed in from the
    /// home scene, records the fallback MVP card, and picks which fever and happy banners and
    /// timers to show. It reads the manager's mode flags once, when it starts.
    /// </summary>
    private IEnumerator Init_Common()
    {
        int hostCardId = takeData.TakeInt("EtudeStageTableData", manager.stageID.ToString(), "StageCharaCardID");
        // MVPID 0 means the host is the MVP, so MvpCardId takes the stage's host card id;
        // otherwise it takes MVPID directly.
        bool isHostMvp = (takeData.TakeInt("EtudeResultInfo", "MVPID") == 0) ? true : false;
        MvpCardId = (isHostMvp) ? hostCardId : takeData.TakeInt("EtudeResultInfo", "MVPID");

        // The host icon name is per stage; for example, stage 5 gives "impro_result_host_5". The
        // sprite is assigned from the asynchronous load callback.
        string fileName_icon = "impro_result_host_" + manager.stageID.ToString();


        Debug.Log("host card id " + hostCardId);
        SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite(fileName_icon,
        (Jon) =>
        {
            hostCharaIcon.sprite = Jon;
        }
        , false);


        bgsprite.sprite = bgImageFromHome;

        // Goes from the host card to its CharaID and then to the character name. Both lookups
        // return strings, so the id is passed through as text.
        string hostCharaId = takeData.Take("CardTableData", "CharaID", hostCardId.ToString());
        string hostcharaName = takeData.Take("CharaTableData", "CharacterName", null, hostCharaId);
        Debug.Log("host name " + hostcharaName);
        txtHostCharaName.text = "ホスト ： " + hostcharaName;


        // check heaven superfever
        bool islocalheaven = manager.isCurrentHeaven;
        bool islocaleuphoria = manager.isCurrentEuphoria;
        bool islocalsuperfever = manager.isCurrentFeverTime;
        bool islocalsuperHappy = manager.isCurrentHappyTime;
        bool islocalfever = manager._isCurrentFeverTime;
        bool islocalhappy = manager._isCurrentHappyTime;
        // Euphoria has top priority. It turns off the super and heaven flags, shows its banner and
        // the fever timer shifted 36 units right, and leaves the coroutine, so no fever or happy
        // banner is placed.
        if (islocaleuphoria)
        {
            Debug.Log("is current euphoria");
            islocalsuperfever = false;
            islocalsuperHappy = false;
            islocalheaven = false;
            m_EuphoriaBanner.SetActive(true);
            m_time[1].gameObject.SetActive(true);
            m_time[1].gameObject.GetComponent<RectTransform>().localPosition = new Vector2(m_feverTimeOrgPos.x + 36f, m_feverTimeOrgPos.y);
            // Exits the coroutine early, so the banner setup below never runs for euphoria.
            yield break;
        }

        // Heaven comes second. It shows its banner and the shifted fever timer and also exits
        // early.
        if (islocalheaven)
        {
            Debug.Log("is current heaven");
            islocalsuperfever = false;
            islocalsuperHappy = false;
            m_HeavenBanner.SetActive(true);
            m_time[1].gameObject.SetActive(true);
            m_time[1].gameObject.GetComponent<RectTransform>().localPosition = new Vector2(m_feverTimeOrgPos.x + 36f, m_feverTimeOrgPos.y);
            yield break;

        }

        // Super fever turns off the plain fever flag. Because of that, the non-active fever banner
        // copy below is still created in slot 0 alongside the super fever banner.
        if (islocalsuperfever)
        {
            islocalfever = false;
            m_SuperfeverBanner.SetActive(true);
            m_time[1].gameObject.SetActive(true);
            m_time[1].gameObject.GetComponent<RectTransform>().localPosition = new Vector2(m_feverTimeOrgPos.x + 36f, m_feverTimeOrgPos.y);
            Debug.Log("is current super fever");
        }

        // Super happy turns off the plain happy flag and shows the happy timer shifted 36 units
        // right, so the happy copy below is also created.
        if (islocalsuperHappy)
        {
            Debug.Log("is current super happy");
            islocalhappy = false;
            m_time[0].gameObject.SetActive(true);
            m_time[0].gameObject.GetComponent<RectTransform>().localPosition = new Vector2(m_happyTimeOrgPos.x + 36f, m_happyTimeOrgPos.y);
            m_SuperHappyBanner.SetActive(true);
        }

        // An active fever shows its timer banner and time label. Otherwise a copy of the scene's
        // fever frame is placed at the origin of banner slot 0.
        if (islocalfever)
        {
            Debug.Log("is current active fever");
            m_timerBanner[1].gameObject.SetActive(true);
            m_time[1].gameObject.SetActive(true);
        }
        else
        {
            Debug.Log("is current fever");
            GameObject banner = Instantiate(m_feverBanner, m_banner[0].GetComponent<RectTransform>());
            banner.GetComponent<Image>().sprite.bounds.center.Normalize();
            banner.transform.localPosition = Vector2.zero;
        }

        // The same choice for happy: an active happy shows timer banner 0 and label 0, and
        // otherwise the scene's happy frame is cloned into banner slot 1.
        if (islocalhappy)
        {
            Debug.Log("is current active happy");
            m_timerBanner[0].gameObject.SetActive(true);
            m_time[0].gameObject.SetActive(true);
        }
        else
        {
            Debug.Log("is current happy");
            GameObject banner = Instantiate(m_HappybannerObj, m_banner[1].GetComponent<RectTransform>());
            banner.GetComponent<Image>().sprite.bounds.center.Normalize();
            banner.transform.localPosition = Vector2.zero;
        }
        yield return null;
    }


    /// <summary>
    /// Once a second, copies the manager's remaining-time strings into the labels. m_time[1] takes
    /// fever time for plain, super, heaven or euphoria, and m_time[0] takes happy time for plain or
    /// super. The loop has no exit, so it ends only when Unity stops this behaviour's coroutines.
    /// </summary>
    private IEnumerator UpdateFerverTime()
    {
        while (true)
        {
            if (manager._isCurrentFeverTime)
            {
                m_time[1].text = manager._leftTimeFever;
            }

            if (manager.isCurrentFeverTime || manager.isCurrentHeaven || manager.isCurrentEuphoria)
            {
                m_time[1].text = manager._leftTimeFever;
            }

            if (manager._isCurrentHappyTime)
            {
                m_time[0].text = manager._leftTimeHappy;
            }

            if (manager.isCurrentHappyTime)
            {
                m_time[0].text = manager._leftTimeHappy;
            }
            yield return waitForSecond1s;
        }
    }

    /// <summary>
    /// Only logs and yields one frame. DispCommon still calls it so the header keeps the same init,
    /// open, process sequence as the result pages.
    /// </summary>
    private IEnumerator Process_Common()
    {
        Debug.Log("Process_Commonです");

        yield return null;
    }




    /// <summary>
    /// First result page: load data, open the window, run missions, drops and score, pause, show
    /// the reward popups, then wait for the flags and a click before closing. Each step is awaited,
    /// so StartResult resumes only after the window has finished closing.
    /// </summary>
    private IEnumerator DispResult1()
    {
        //---初期処理
        yield return StartCoroutine(Init_Result1());

        //---表示
        yield return StartCoroutine(result1_Window.OpenCoroutine());

        //---メイン処理
        yield return StartCoroutine(Process_Result1());

        // The 3-second pause is longer than the 1-second score tweens and the roughly 1-second
        // SpawnItem reveals, so those finish before the reward popups appear.
        yield return new WaitForSeconds(3f);

        yield return StartCoroutine(popUps());


        yield return new WaitForSeconds(1f);
        yield return waitForClick();

        //---閉じる
        yield return StartCoroutine(result1_Window.CloseCoroutine());
        yield return new WaitForSeconds(0.5f);

        yield return null;
    }


    /// <summary>
    /// Resets the duplicate-drop map, shows the stored proficiency before it is tweened, and
    /// preloads the party and event sprites. Process_Result1 runs only after this preload has
    /// completed.
    /// </summary>
    private IEnumerator Init_Result1()
    {
        m_itemDic.Clear();

        //---◆スキルおよび評価の表示用データ取得
        int oldProficiency = takeData.TakeInt("EtudeStageInfo", manager.stageID.ToString(), "Proficiency");
        // Shows the stored stage proficiency as a percentage. Process_Result1 later tweens this
        // label to the result value.
        txtProficiency.text = oldProficiency.ToString() + "%";


        //---◆プレロード可能な画像をロード

        //---必須：パーティ画像
        necessarySprites_result = GetPartySprites();   //パーティ画像取得

        //---イベント物
        int id = takeData.TakeInt("PlayerBasicInfo", "EventID");
        string eventCurrency = "event_" + id + "_currency";
        necessarySprites_result.Add(eventCurrency);

        string eventBanner = "event_" + id + "_logo";
        necessarySprites_result.Add(eventBanner);

        //---◆プレロード
        yield return StartCoroutine(SingletonMonoBehaviour<V2ResourceManager>.Instance.PreLoadImageList(necessarySprites_result));



        //---【完了】
        Debug.Log("Init_Result1です");
        yield return null;
    }


    /// <summary>
    /// Builds the mission icons, lays out the act drops in treasure-box slots with counters, tweens
    /// the proficiency and score labels, and picks the rank image, SE and host voice. Most effects
    /// are tweens or coroutines that are started but not awaited, so this coroutine returns after
    /// about one frame.
    /// </summary>
    private IEnumerator Process_Result1()
    {
        int stageId = manager.stageID;

        //==================================================
        // ミッション
        //==================================================
        int missionGroupID = takeData.TakeInt("EtudeStageTableData", stageId.ToString(), "MissionGroupID");
        int missionCount = takeData.TakeInt("EtudeMissionTableData", "MissionCount", missionGroupID.ToString());
        Debug.Log("ミッショングループID:" + missionGroupID);
        Debug.Log("ミッショングループIDカウント（このミッショングループIDに総数いくつのミッションがあるか）:" + missionCount);

        // 達成済みのミッションを取得する
        var alreadyArchievedMissionNoList = new List<int>();
        // 今回において達成したミッションを取得する
        var resultArchievedMissionNoList = new List<int>();

        // 達成済みのミッション数をローカル変数に格納する
        int alreadyArchievedMissionCount = takeData.TakeInt("EtudeStageInfo", stageId.ToString(), "ArchievedMissionCount");
        Debug.Log("達成ミッションの数：" + alreadyArchievedMissionCount);
        // The already-achieved list is read from takeData before this run's missions are recorded.
        // The icons can therefore tell earlier achievements apart from new ones.
        for (int i = 0; i < alreadyArchievedMissionCount; i++)
        {
            // 達成済みのミッションをリストにぶち込む
            int alreadyArchievedMissionNo = takeData.TakeInt("EtudeStageInfo", stageId.ToString(), "ArchievedMission", i.ToString());
            alreadyArchievedMissionNoList.Add(alreadyArchievedMissionNo);
        }


        // 今回に達成したミッションをローカル変数に格納する
        int resultArchievedMissionNoCount = takeData.TakeInt("EtudeResultInfo", "ResultAddedAchievedMissionNoCount");
        Debug.Log("今回達成ミッションの数:" + resultArchievedMissionNoCount);
        // Each mission achieved in this run is listed, and AddMissionClearData also records it in
        // the stage data of EtudeDataManager.
        for (int i = 0; i < resultArchievedMissionNoCount; i++)
        {
            // 今回達成したミッションをリストにぶち込む
            int resultArchievedMissionNo = takeData.TakeInt("EtudeResultInfo", "ResultAddedAchievedMissionNo", i.ToString());
            int missionType = takeData.TakeInt("EtudeMissionTableData", "MissionType", missionGroupID.ToString(), resultArchievedMissionNo.ToString());
            int sequenceNumber = takeData.TakeInt("EtudeMissionTableData", "SequenceNo", missionGroupID.ToString(), resultArchievedMissionNo.ToString());

            int rewardID = takeData.TakeInt("EtudeMissionTableData", "RewardID", missionGroupID.ToString(), resultArchievedMissionNo.ToString());

            Debug.Log("resultArchievedMissionNo :" + resultArchievedMissionNo + " missionType " + missionType + " reward ID " + rewardID + " sequence NO " + sequenceNumber);

            resultArchievedMissionNoList.Add(resultArchievedMissionNo);

            AddMissionClearData(stageId, resultArchievedMissionNo);
        }




        // 全てのミッション数の分だけ回す
        for (int i = 0; i < missionCount; i++)
        {
            // 達成済みのミッションかどうかを判定する
            bool isAlreadyArchieved = alreadyArchievedMissionNoList.Contains(i + 1);
            // 今回達成したミッションかどうかを判定する
            bool isResultArchieved = resultArchievedMissionNoList.Contains(i + 1);

            // ミッションの系列番号を取得する
            int sequenceNumber = takeData.TakeInt("EtudeMissionTableData", "SequenceNo", missionGroupID.ToString(), (i + 1).ToString());

            // 隠しミッションかどうかを判定する
            bool isHidden = takeData.TakeInt("EtudeMissionTableData", "HiddenFlag", missionGroupID.ToString(), sequenceNumber.ToString()) == 1 ? true : false;

            // ミッションの内容を取得する
            string missionDesc = GetMissionDesc(missionGroupID, i + 1);

            // アイコンを生成する
            var classObj = Instantiate<ImproMissionIcon>(missionIconPrefab);
            // Each icon becomes a sibling of the prefab under the prefab's own parent. Passing
            // false keeps the local layout instead of preserving world position.
            classObj.transform.SetParent(missionIconPrefab.transform.parent, false);
            classObj.Initialize(missionDesc, isAlreadyArchieved, isResultArchieved, isHidden);
        }

        //==================================================
        // アイテム
        //==================================================
        int itemCount = takeData.TakeInt("EtudeResultInfo", "ActDropCount");
        int pieceCount = 0;
        int rareCount = 0;
        int crownCount = 0;
        int itemACount = 0;
        Debug.Log("actによる入手数: " + itemCount);
        int dropItemsCount = 0;

        for (int i = 0; i < itemCount; i++)
        {
            int itemId = takeData.TakeInt("EtudeResultInfo", "ActDrop", i.ToString());
            Debug.Log("actによる入手アイテムID: " + itemId);
            int actDropId = takeData.TakeInt("EtudeStageTableData", manager.stageID.ToString(), "ActDropID");
            int drop = takeData.TakeInt("DropTableDataByGroupIDandNo", "DropTypeCode", actDropId.ToString(), itemId.ToString());
            Debug.Log("event : drop type code " + drop + " dropGroupID " + actDropId);

            // Currency drops (types 2, 3 and 4) share one slot per currency. The first drop takes
            // a new slot with box and frame index 2 and starts its reveal; later drops only bump
            // the slot counter. Every drop adds its TargetCount to that currency's total.
            if (drop == 2)
            {
                string itemCode = "rareCurrency";
                // IsDouble also registers the code with the current slot index when it is new. It
                // must run before dropItemsCount is incremented, so the slot recorded matches the
                // slot being filled.
                if (!IsDouble(ref itemCode, ref dropItemsCount))
                {
                    int tempID = 2;
                    SetupTreasureBox(ref tempID, ref dropItemsCount);
                    StartCoroutine(SpawnItem(dropItemsCount, itemCode, false));
                    dropItemsCount++;
                }
                else
                {
                    addResultCount(ref itemCode);
                }
                int count = takeData.TakeInt("DropTableDataByGroupIDandNo", "TargetCount", actDropId.ToString(), itemId.ToString());
                totalCountCurrency2 += count;
            }

            if (drop == 3)
            {
                string itemCode = "crownCurrency";
                if (!IsDouble(ref itemCode, ref dropItemsCount))
                {
                    int tempID = 2;
                    SetupTreasureBox(ref tempID, ref dropItemsCount);
                    StartCoroutine(SpawnItem(dropItemsCount, itemCode, false));
                    dropItemsCount++;
                }
                else
                {
                    addResultCount(ref itemCode);
                }
                int count = takeData.TakeInt("DropTableDataByGroupIDandNo", "TargetCount", actDropId.ToString(), itemId.ToString());
                totalCountCurrency3 += count;
            }
            if (drop == 4)
            {
                Debug.Log("drop result 4 event currency ");
                string itemCode = "eventCurrency";
                if (!IsDouble(ref itemCode, ref dropItemsCount))
                {
                    int tempID = 2;
                    SetupTreasureBox(ref tempID, ref dropItemsCount);
                    StartCoroutine(SpawnItem(dropItemsCount, itemCode, false));
                    dropItemsCount++;
                }
                else
                {
                    addResultCount(ref itemCode);
                }
                int count = takeData.TakeInt("DropTableDataByGroupIDandNo", "TargetCount", actDropId.ToString(), itemId.ToString());
                totalCountCurrency4 += count;
            }

            // Item drops (type 6) are keyed by their target id formatted as four digits. The box
            // and frame index is the item rarity minus 1, and rarities outside 1 to 3 get no slot.
            if (drop == 6)
            {
                int sendData = 0;
                itemACount++;
                int temp = takeData.TakeInt("DropTableDataByGroupIDandNo", "TargetID", actDropId.ToString(), itemId.ToString());
                int rarity = takeData.TakeInt("ItemTableData", "Rarity", temp.ToString());
                int infoSend = takeData.TakeInt("DropTableDataByGroupIDandNo", "TargetID", actDropId.ToString(), itemId.ToString());

                // Example: target id 12 becomes "0012". This key is used for the dictionaries and
                // in the icon name "item_icon_illust_0012".
                string code = infoSend.ToString("0000");
                int total = takeData.TakeInt("DropTableDataByGroupIDandNo", "TargetCount", actDropId.ToString(), itemId.ToString());

                Debug.Log("item count rarity " + rarity + "sendinfo " + code);

                // This is called before SetupTreasureBox, so the first drop of a code finds no
                // entry and adds nothing; SetupTreasureBox then stores its count. Example: a first
                // drop of 3 stores 3, and a later drop of 2 of the same code makes it 5.
                addCounterItem(code, total);
                if (rarity == 1)
                {
                    if (!IsDouble(ref code, ref dropItemsCount))
                    {
                        sendData = 0;
                        SetupTreasureBox(ref sendData, ref dropItemsCount, total, code);
                        StartCoroutine(SpawnItem(dropItemsCount, code));
                        dropItemsCount++;
                    }
                    else
                    {
                        addResultCount(ref code);
                    }

                }
                else if (rarity == 2)
                {
                    if (!IsDouble(ref code, ref dropItemsCount))
                    {
                        sendData = 1;
                        SetupTreasureBox(ref sendData, ref dropItemsCount, total, code);
                        StartCoroutine(SpawnItem(dropItemsCount, code));
                        dropItemsCount++;
                    }
                    else
                    {
                        addResultCount(ref code);
                    }

                }
                else if (rarity == 3)
                {
                    if (!IsDouble(ref code, ref dropItemsCount))
                    {
                        sendData = 2;
                        SetupTreasureBox(ref sendData, ref dropItemsCount, total, code);
                        StartCoroutine(SpawnItem(dropItemsCount, code));
                        dropItemsCount++;
                    }
                    else
                    {
                        addResultCount(ref code);
                    }

                }

            }
        }

        Debug.Log("piece count " + pieceCount);
        Debug.Log("rare count " + rareCount);
        Debug.Log("crown count " + crownCount);
        Debug.Log("item count " + itemACount);

        //==================================================
        // ストーリー
        //==================================================
        int storyCount = takeData.TakeInt("EtudeResultInfo", "StageDropCount");
        Debug.Log("ステージクリアによる入手数: " + storyCount);
        for (int i = 0; i < storyCount; i++)
        {
            int itemId = takeData.TakeInt("EtudeResultInfo", "StageDrop", i.ToString());
            Debug.Log("ステージクリアによる入手アイテムID: " + itemId);
        }

        AudioSource testAudio = new AudioSource();
        //スコア増減
        //---【イージング、効果音】経験値
        int oldScore = takeData.TakeInt("EtudeResultInfo", "Proficiency");
        DOTween.To(() => takeData.TakeInt("EtudeStageInfo", manager.stageID.ToString(), "Proficiency")
         , (it) => { txtProficiency.text = it.ToString() + "%"; }
         , oldScore, 1f);

        // スコア獲得の増え方↓
        //---【イージング、効果音】獲得スコア
        int resultScore = takeData.TakeInt("EtudeResultInfo", "ResultScore");
        DOTween.To(() => takeData.TakeInt("EtudeStageInfo", manager.stageID.ToString(), "Proficiency"),
         (it) => { txtScore.text = it.ToString(); },
         resultScore, 1f)
        .OnStart(() =>
        {
            string seFilePath = "scoreup_se";
            SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObject(
                seFilePath,
                (UnityEngine.Object obj) =>
                {
                    // testAudio is captured by both callbacks and reassigned when the clip loads,
                    // so OnComplete stops the source that actually played the sound.
                    testAudio = SingletonMonoBehaviour<AudioSystem.AudioManager>.Instance.PlaySe(obj as AudioClip);
                },
                false);
        })
        .OnComplete(() =>
        {
            SingletonMonoBehaviour<AudioSystem.AudioManager>.Instance.StopSe(testAudio);
            // A ResultHighScoreFlag of 1 plays the record SE and fills m_highscore from its
            // current fill amount to 1 over half a second.
            int highScore = takeData.TakeInt("EtudeResultInfo", "ResultHighScoreFlag");
            if (highScore == 1)
            {
                string audioString = "impro_newrecord_se";
                manager.PlaySE(ref audioString);
                StartCoroutine(FadeImageFloat(m_highscore, m_highscore.fillAmount, 1, .5f));
            }
        });

        int thresHoldB = takeData.TakeInt("EtudeStageTableData", manager.stageID.ToString(), "ScoreThreshold_B");
        int thresHoldA = takeData.TakeInt("EtudeStageTableData", manager.stageID.ToString(), "ScoreThreshold_A");
        int thresHoldS = takeData.TakeInt("EtudeStageTableData", manager.stageID.ToString(), "ScoreThreshold_S");
        int thresHoldSS = takeData.TakeInt("EtudeStageTableData", manager.stageID.ToString(), "ScoreThreshold_SS");
        int thresHoldSSS = takeData.TakeInt("EtudeStageTableData", manager.stageID.ToString(), "ScoreThreshold_SSS");


        string strEva = string.Empty;
        int voiceReact = 4;
        // Each rank needs a score strictly above its threshold. Example: with B 1000, A 2000 and S
        // 3000, a score of exactly 3000 fails the S test and passes A, so it gets "3" and voice
        // reaction 4. Ranks 1 to 3 all use reaction 4.
        if (resultScore > thresHoldSSS)
        {
            strEva = "6";
            voiceReact = 1;

        }
        else if (resultScore > thresHoldSS)
        {
            strEva = "5";
            voiceReact = 2;

        }
        else if (resultScore > thresHoldS)
        {
            strEva = "4";
            voiceReact = 3;
        }
        else if (resultScore > thresHoldA)
        {
            strEva = "3";
            voiceReact = 4;

        }
        else if (resultScore > thresHoldB)
        {
            strEva = "2";
            voiceReact = 4;

        }
        else
        {
            strEva = "1";
            voiceReact = 4;
        }

        int stageCharaCardId = takeData.TakeInt("EtudeStageTableData", manager.stageID.ToString(), "StageCharaCardID");
        int charaId = takeData.TakeInt("CardTableData", "CharaID", stageCharaCardId.ToString());
        // Plays the host's reaction voice: the voice group 450 with the reaction number chosen
        // above, for the host card's character.
        StartCoroutine(ImproCharacter.Instance.PlayHostVoice(
            450, voiceReact, charaId));

        // The rank number selects the image; for example, "4" loads "impro_score_4". The sprite is
        // set from the load callback.
        string fileName_evaImaging = "impro_score_" + strEva;

        SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite(
            fileName_evaImaging,
            (Sprite jon) =>
            {
                imgEvaluation.sprite = jon;
            },
            false);

        // The rank image starts at 1.3 times its size and shrinks to normal over 0.5 s. Its SE
        // plays when the shrink finishes.
        imgEvaluation.gameObject.transform.localScale = new Vector2(1.3f, 1.3f);
        imgEvaluation.gameObject.SetActive(true);
        imgEvaluation.gameObject.transform.DOScale(Vector2.one, .5f).OnComplete(() =>
        {
            // Ranks 6, 5 and 4 map to score SEs 1, 2 and 3. Every lower rank shares score SE 4.
            int temp = int.Parse(strEva);
            string audioEffect = string.Empty;
            switch (temp)
            {
                case 6:
                    audioEffect = "impro_score1_se";
                    break;
                case 5:
                    audioEffect = "impro_score2_se";
                    break;
                case 4:
                    audioEffect = "impro_score3_se";
                    break;
                default:
                    audioEffect = "impro_score4_se";
                    break;
            }
            manager.PlaySE(ref audioEffect);
        });

        yield return null;
    }

    /// <summary>
    /// Shows up to three reward popups in a fixed order: mission rewards, achievements with an
    /// evaluation code above 6, and achievements with a code of 6 or less. Each stage waits for its
    /// flag to clear before the next one starts. A stage with no entries leaves its flag false, so
    /// its wait passes immediately.
    /// </summary>
    IEnumerator popUps()
    {
        int achievementGroupID = takeData.TakeInt("EtudeStageTableData", manager.stageID.ToString(), "AchievementGroupID");
        int achievementCount = takeData.TakeInt("EtudeResultInfo", "ResultAddedAchievementNoCount");
        int achieveCounterScore = 0;
        int kAchiveScore = 0;

        int achieveCounterNeshin = 0;
        int kAchiveNeshin = 0;
        // The flags are reset first, so a stage without rewards cannot block on a value left over
        // from an earlier result.
        isUpdateMission = false;
        isUpdateNeshin = false;
        isUpdateScore = false;

        Debug.Log("achievementCount :" + achievementCount, this);

        int missionGroupID = takeData.TakeInt("EtudeStageTableData", manager.stageID.ToString(), "MissionGroupID");
        int resultArchievedMissionNoCount = takeData.TakeInt("EtudeResultInfo", "ResultAddedAchievedMissionNoCount");
        Debug.Log("今回達成ミッションの数:" + resultArchievedMissionNoCount);
        bool isInitMission = true;
        // Each achieved mission's reward group is expanded into one itemFactory per entry, all
        // inside a single popup.
        for (int i = 0; i < resultArchievedMissionNoCount; i++)
        {
            isUpdateMission = true;

            int resultArchievedMissionNo = takeData.TakeInt("EtudeResultInfo", "ResultAddedAchievedMissionNo", i.ToString());
            int missionType = takeData.TakeInt("EtudeMissionTableData", "MissionType", missionGroupID.ToString(), resultArchievedMissionNo.ToString());
            int sequenceNumber = takeData.TakeInt("EtudeMissionTableData", "SequenceNo", missionGroupID.ToString(), resultArchievedMissionNo.ToString());

            int rewardID = takeData.TakeInt("EtudeMissionTableData", "RewardID", missionGroupID.ToString(), resultArchievedMissionNo.ToString());

            Debug.Log("resultArchievedMissionNo :" + resultArchievedMissionNo + " missionType " + missionType + " reward ID " + rewardID + " sequence NO " + sequenceNumber);

            int tempLength = takeData.TakeInt("PresentTableData", "SequenceNoCount", rewardID.ToString());

            for (int j = 0; j < tempLength; j++)
            {
                int dropTypeCode = takeData.TakeInt("PresentTableDataByGroupIDandNo", "DropTypeCode", rewardID.ToString(), (j + 1).ToString());
                int targetID = takeData.TakeInt("PresentTableDataByGroupIDandNo", "TargetID", rewardID.ToString(), (j + 1).ToString());
                int quantity = takeData.TakeInt("PresentTableDataByGroupIDandNo", "TargetCount", rewardID.ToString(), (j + 1).ToString());

                // The popup is created once, at the first reward entry of the first achieved
                // mission. If there are no entries the popup is never created and isUpdateMission
                // still becomes true.
                if (isInitMission)
                {
                    isInitMission = false;
                    m_spawnedMissionAchieved = Instantiate(m_missionPopUp, m_frameParent);
                    m_spawnedMissionAchieved.transform.SetAsLastSibling();
                    m_spawnedMissionAchieved.SetAnimation(true);
                    m_spawnedMissionAchieved.SetButtonFunction();
                    string titleStr = "ミッション達成報酬";
                    m_spawnedMissionAchieved.SetTitle(ref titleStr);

                }

                // SetParent receives the number of achieved missions, so the popup's layout is
                // sized by missions rather than by reward entries.
                itemFactory item = Instantiate(m_itemFactory, m_spawnedMissionAchieved.SetParent(resultArchievedMissionNoCount));
                item.SetCounter(quantity);

                // Every non-item drop gets frame 3 and is passed to SetItem without an id. Items
                // (type 6) get their rarity frame and their target id.
                if (dropTypeCode != 6)
                {
                    if (dropTypeCode == 3)
                    {
                        // setting frame
                        item.SetFrame(3);
                    }
                    else
                    {
                        item.SetFrame(3);
                    }
                    item.SetItem(dropTypeCode, string.Empty);
                }
                else if (dropTypeCode == 6)
                {
                    // setting frame
                    int rarity = takeData.TakeInt("ItemTableData", "Rarity", targetID.ToString());
                    item.SetFrame(rarity);
                    item.SetItem(dropTypeCode, targetID.ToString());

                }
                item.SetScale(.9f);
            }



        }

        yield return new WaitUntil(() => !isUpdateMission);

        bool isInitNeshin = true;
        // The second stage covers achievements whose evaluation code is above 6. The popup and its
        // item count are prepared once, at the first matching entry.
        for (int i = 0; i < achievementCount; i++)
        {
            int resultAddedAchievementNo = takeData.TakeInt("EtudeResultInfo", "ResultAddedAchievementNo", i.ToString());
            int evaluationCode = takeData.TakeInt("EtudeAchievementTableData", "EvaluationCode", achievementGroupID.ToString(), resultAddedAchievementNo.ToString());
            int rewardID = takeData.TakeInt("EtudeAchievementTableData", "RewardID", achievementGroupID.ToString(), resultAddedAchievementNo.ToString());
            int sequenceNoCount = takeData.TakeInt("PresentTableData", "SequenceNoCount", rewardID.ToString());
            Debug.Log("rewardID :" + rewardID + " sequenceNoCount " + sequenceNoCount, this);

            if (evaluationCode > 6)
            {
                for (int j = 0; j < sequenceNoCount; j++)
                {
                    int dropTypeCode = takeData.TakeInt("PresentTableDataByGroupIDandNo", "DropTypeCode", rewardID.ToString(), (j + 1).ToString());
                    int targetID = takeData.TakeInt("PresentTableDataByGroupIDandNo", "TargetID", rewardID.ToString(), (j + 1).ToString());
                    int quantity = takeData.TakeInt("PresentTableDataByGroupIDandNo", "TargetCount", rewardID.ToString(), (j + 1).ToString());
                    // missionPopUp
                    isUpdateNeshin = true;
                    if (isInitNeshin)
                    {
                        m_spawnedAchieve = Instantiate(m_missionPopUp, m_frameParent);
                        m_spawnedAchieve.transform.SetAsLastSibling();
                        m_spawnedAchieve.SetAnimation(true);
                        m_spawnedAchieve.SetButtonFunction();
                        string titleStr = "熟練度達成報酬";
                        m_spawnedAchieve.SetTitle(ref titleStr);

                        // Counts every achievement with a code above 6, including ones that come
                        // later in the list. The count is computed once and then passed to
                        // SetParent for every item of this popup.
                        for (int neshinCount = 0; neshinCount < achievementCount; neshinCount++)
                        {
                            int resultCount = takeData.TakeInt("EtudeResultInfo", "ResultAddedAchievementNo", neshinCount.ToString());
                            int evaCode = takeData.TakeInt("EtudeAchievementTableData", "EvaluationCode", achievementGroupID.ToString(), resultCount.ToString());

                            if (evaCode > 6)
                            {
                                achieveCounterNeshin++;
                            }
                        }
                        kAchiveNeshin = achieveCounterNeshin;

                        isInitNeshin = false;
                    }

                    itemFactory item = Instantiate(m_itemFactory, m_spawnedAchieve.SetParent(kAchiveNeshin));
                    item.SetCounter(quantity);

                    if (dropTypeCode != 6)
                    {
                        if (dropTypeCode == 3)
                        {
                            // setting frame
                            item.SetFrame(3);
                        }
                        else
                        {
                            item.SetFrame(3);
                        }
                        item.SetItem(dropTypeCode, string.Empty);
                    }
                    else if (dropTypeCode == 6)
                    {
                        // setting frame
                        int itemRarity = takeData.TakeInt("ItemTableData", "Rarity", targetID.ToString());
                        Debug.Log("itemRarity: " + itemRarity, this);
                        item.SetFrame(itemRarity);
                        item.SetItem(dropTypeCode, targetID.ToString());

                    }
                    item.SetScale(.9f);

                }
            }
        }

        // The third stage starts only after the second popup's flag has been cleared.
        yield return new WaitUntil(() => !isUpdateNeshin);

        bool isInitScore = true;
        // The third stage mirrors the second for evaluation codes of 6 or less, with its own popup
        // and count.
        for (int i = 0; i < achievementCount; i++)
        {
            int resultAddedAchievementNo = takeData.TakeInt("EtudeResultInfo", "ResultAddedAchievementNo", i.ToString());
            int evaluationCode = takeData.TakeInt("EtudeAchievementTableData", "EvaluationCode", achievementGroupID.ToString(), resultAddedAchievementNo.ToString());
            int rewardID = takeData.TakeInt("EtudeAchievementTableData", "RewardID", achievementGroupID.ToString(), resultAddedAchievementNo.ToString());
            int sequenceNoCount = takeData.TakeInt("PresentTableData", "SequenceNoCount", rewardID.ToString());
            Debug.Log("rewardID :" + rewardID + " sequenceNoCount " + sequenceNoCount, this);

            if (evaluationCode <= 6)
            {
                for (int j = 0; j < sequenceNoCount; j++)
                {
                    int dropTypeCode = takeData.TakeInt("PresentTableDataByGroupIDandNo", "DropTypeCode", rewardID.ToString(), (j + 1).ToString());
                    int targetID = takeData.TakeInt("PresentTableDataByGroupIDandNo", "TargetID", rewardID.ToString(), (j + 1).ToString());
                    int quantity = takeData.TakeInt("PresentTableDataByGroupIDandNo", "TargetCount", rewardID.ToString(), (j + 1).ToString());
                    // missionPopUp
                    isUpdateScore = true;
                    if (isInitScore)
                    {
                        m_spawnedMission = Instantiate(m_missionPopUp, m_frameParent);
                        m_spawnedMission.transform.SetAsLastSibling();
                        m_spawnedMission.SetAnimation(true);
                        m_spawnedMission.SetButtonFunction();
                        string titleStr = "スコアランク達成報酬";
                        m_spawnedMission.SetTitle(ref titleStr);

                        for (int j2 = 0; j2 < achievementCount; j2++)
                        {
                            int resultCount = takeData.TakeInt("EtudeResultInfo", "ResultAddedAchievementNo", j2.ToString());
                            int evaCode = takeData.TakeInt("EtudeAchievementTableData", "EvaluationCode", achievementGroupID.ToString(), resultCount.ToString());

                            if (evaCode <= 6)
                            {
                                achieveCounterScore++;
                            }
                        }
                        kAchiveScore = achieveCounterScore;
                        Debug.Log("kAchiveScore:" + kAchiveScore, this);

                        isInitScore = false;
                    }

                    itemFactory item = Instantiate(m_itemFactory, m_spawnedMission.SetParent(kAchiveScore));
                    item.SetCounter(quantity);

                    if (dropTypeCode != 6)
                    {
                        if (dropTypeCode == 3)
                        {
                            // setting frame
                            item.SetFrame(3);
                        }
                        else
                        {
                            item.SetFrame(3);
                        }
                        item.SetItem(dropTypeCode, string.Empty);
                    }
                    else if (dropTypeCode == 6)
                    {
                        // setting frame
                        int itemRarity = takeData.TakeInt("ItemTableData", "Rarity", targetID.ToString());
                        item.SetFrame(itemRarity);
                        item.SetItem(dropTypeCode, targetID.ToString());

                    }

                    item.SetScale(.9f);
                }
            }
        }
        // popUps returns only when the last stage's flag is false. DispResult1 then waits again,
        // for all flags and a click.
        yield return new WaitUntil(() => !isUpdateScore);
    }

    /// <summary>
    /// Plays the parameter SE, then fills the image linearly from start to end over time seconds.
    /// It updates once per frame, at the end of the frame, and sets the exact end value once the
    /// elapsed time reaches time.
    /// </summary>
    public IEnumerator FadeImageFloat(Image _img, float start, float end, float time)
    {
        string upParamFileName = "cardpara_se";
        manager.PlaySE(ref upParamFileName);
        _img.fillAmount = start;
        //開始時間を保管しておく
        float startTime = Time.time;

        //目標値との差を計算しておく
        float deltaValue = end - start;

        //イージングが終わるまで処理をループ
        float time_difference = 0f;
        while (time_difference < time)
        {
            yield return new WaitForEndOfFrame();

            //最初から何秒経過したか
            time_difference = Time.time - startTime;

            // Example: with start 0, end 1 and time 0.5, the fill is 0.5 at 0.25 s, and any frame
            // at or after 0.5 s sets exactly 1.
            if (time_difference > 0f)
            {
                //終始値に至るまでの値（０～１）
                float t = (time_difference / time);

                //元の値に加算して代入（実際の処理）
                float val = start + (deltaValue * t);

                //経過秒数が終了秒数を超えていたら終了値を代入
                if (time_difference >= time) val = end;

                //表示に反映する
                _img.fillAmount = val;
            }
        }
    }

    /// <summary>
    /// Turns a 1-based mission number into its sequence number and returns that entry's
    /// MissionMessage from the mission table.
    /// </summary>
    private string GetMissionDesc(int missionGroupID, int renban)
    {
        Debug.Log("missionGroupID：" + missionGroupID + ", renban:" + renban);

        //系列番号取得
        int sequenceNo = takeData.TakeInt("EtudeMissionTableData", "SequenceNo", missionGroupID.ToString(), renban.ToString());
        return takeData.Take("EtudeMissionTableData", "MissionMessage", missionGroupID.ToString(), sequenceNo.ToString());
    }

    /// <summary>
    /// Builds a mission sentence from the mission type and its parameters. Types 1 to 4 insert a
    /// looked-up card, character, unit or element name, and type 14 reads a cast name through the
    /// displayed program id. Unknown types log an error and return an empty string.
    /// </summary>
    private string GetMissinDesc(int missionType, int indexID, int indexCount, int indexStartTime = 0, int indexEndTime = 0)
    {
        switch (missionType)
        {
            case 1:
                return "1ステージの間に、" + GetCardNameFromCardID(indexID) + "のカードで" + indexCount + "回アクトする";
            case 2:
                return GetCharaNameFromCharaID(indexID) + "で" + indexCount + "回アクトする";
            case 3:
                return "1ステージの間に、" + GetUnitNameFromUnitId(indexID) + "の所属グループのカードで" + indexCount + "回アクトする";
            case 4:
                return "1ステージの間に、" + GetEleNameFromEleId(indexID) + "の属性のカードで" + indexCount + "回アクトする";
            case 5:
                return "1ステージの間に、FEVERを" + indexCount + "回発動する";
            case 6:
                return "1ステージの間に、HAPPYを" + indexCount + "回発動する";
            case 7:
                return "1ステージの間に、SUPER FEVERを" + indexCount + "回発動する";
            case 8:
                return "1ステージの間に、SUPER HAPPYを" + indexCount + "回発動する";
            case 9:
                return "1ステージの間に、HEAVENを" + indexCount + "回発動する";
            case 10:
                return "1ステージの間に、EUPHORIAを" + indexCount + "回発動する";
            case 11:
                return "スコア" + indexCount + "を達成する";
            case 12:
                return "1ステージの間に、アドリブチャンスで" + indexCount + "回成功する";
            case 13:
                return "1ステージの間に、レアシチュエーションで" + indexCount + "回アクトする";
            case 14:
                int dispProgramId = takeData.TakeInt("PlayerGameInfo", "G1DispProgramID");

                int castName = takeData.TakeInt("EtudeCastTableData", dispProgramId.ToString(), indexID.ToString(), "CastName");

                string textForCast = "1ステージの間に、" + castName + "の配役で" + indexCount + "回アクトする";
                return textForCast;
            case 15:
                // Type 15 uses the start and end arguments, which default to 0. Every other type
                // ignores them.
                return "ステージを" + indexStartTime + "～" + indexEndTime + "の間に" + indexCount + "回クリアする";
            case 16:
                return "ステージを" + indexCount + "回クリアする";
            default:
                Debug.LogError("異常なmissionType：" + missionType);
                return string.Empty;
        }
    }

    // 名前を返する
    private string GetCharaNameFromCharaID(int charaId)
    {
        // The CharacterName column is keyed with an empty string before the character id, unlike
        // the card lookup below.
        return takeData.Take("CharaTableData", "CharacterName", string.Empty, charaId.ToString());
    }

    private string GetCardNameFromCardID(int cardId)
    {
        return takeData.Take("CardTableData", "CardName", cardId.ToString());
    }

    /// <summary>
    /// Maps unit ids 1 to 7 to fixed group names. Any other id gives an empty string.
    /// </summary>
    private string GetUnitNameFromUnitId(int unitId)
    {
        switch (unitId)
        {
            case 1:
                return "MAISY";
            case 2:
                return "Hot-Blood";
            case 3:
                return "Prid\'s";
            case 4:
                return "Re:Fly";
            case 5:
                return "エメ☆カレ";
            case 6:
                return "drop";
            case 7:
                return "先生枠";
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Maps element ids 1 to 4 to fixed names. Any other id gives an empty string.
    /// </summary>
    private string GetEleNameFromEleId(int eleId)
    {
        switch (eleId)
        {
            case 1:
                return "エース";
            case 2:
                return "キング";
            case 3:
                return "クイーン";
            case 4:
                return "ジャック";
            default:
                return string.Empty;
        }
    }



    /// <summary>
    /// Turns on slot _currentCount and gives it the treasure box sprite and frame sprite at index
    /// _id. An empty item key (currencies) skips count tracking. Otherwise the key is added to both
    /// dictionaries, and Add requires the key to be new.
    /// </summary>
    private void SetupTreasureBox(ref int _id, ref int _currentCount, int _itemCount = -1, string _itemKey = "")
    {
        m_dropItemParents[_currentCount].SetActive(true);
        m_dropItemImages[_currentCount].sprite = m_treasureBoxes[_id].sprite;
        m_dropItemParents[_currentCount].GetComponent<Image>().sprite = m_frameSprites[_id];
        if (_itemKey != string.Empty)
        {
            Debug.Log("_current count " + _currentCount + " _itemCount " + _itemCount);
            m_itemCountResult.Add(_itemKey, _itemCount);
            m_itemCountPlaceHolder.Add(_itemKey, _currentCount);
        }
    }

    /// <summary>
    /// Adds _total to the stored count only when the key is already tracked. A new key is left
    /// alone for SetupTreasureBox to add.
    /// </summary>
    private void addCounterItem(string _key, int _total)
    {
        if (m_itemCountResult.ContainsKey(_key))
        {
            int tempVal = m_itemCountResult[_key];
            int totalCounter = tempVal + _total;
            m_itemCountResult[_key] = totalCounter;
        }
    }

    /// <summary>
    /// After a 0.5 s delay, shrinks the slot's box image to zero over 0.5 s, swaps in the item or
    /// currency sprite, and scales it back up. The counter and the open SE are handled when that
    /// grow tween starts.
    /// </summary>
    private IEnumerator SpawnItem(int _counter_, string _itemCode_, bool _isItem_ = true)
    {
        yield return new WaitForSeconds(.5f);
        int x = _counter_;
        string currencyCode = _itemCode_;
        m_dropItemImages[_counter_].GetComponent<RectTransform>().DOScale(Vector2.zero, .5f).OnComplete(() =>
        {
            if (_isItem_)
            {
                string itemIcon = "item_icon_illust_" + _itemCode_;
                SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite(itemIcon,
                (Jon) =>
                {
                    string itemID = currencyCode;
                    m_dropItemImages[x].sprite = Jon;
                    m_dropItemImages[x].GetComponent<RectTransform>().DOScale(Vector2.one, .5f).OnStart(() =>
                    {
                        // Both dictionaries hold itemID because SetupTreasureBox registered it
                        // when the slot was created. The counter under the slot recorded for that
                        // code appears only when the summed count is above 1.
                        if (m_itemCountResult[itemID] > 1)
                        {
                            Text temp = m_itemCounter[m_itemCountPlaceHolder[itemID]].gameObject.transform.GetChild(0).GetComponent<Text>();
                            if (!m_itemCounter[m_itemCountPlaceHolder[itemID]].gameObject.activeSelf)
                            {
                                m_itemCounter[m_itemCountPlaceHolder[itemID]].gameObject.SetActive(true);
                            }
                            Debug.Log("child count " + temp.text);
                            temp.text = m_itemCountResult[itemID].ToString();
                        }
                        string audioString = "item_open_se";
                        manager.PlaySE(ref audioString);
                    });
                }
                , false);
            }

            else
            {
                // For currencies, the counter is always shown and set to the accumulated total,
                // replacing whatever addResultCount wrote. The slot index is used directly instead
                // of a dictionary lookup.
                int safeDropItemID = x;
                int safeChecker = getCurrencyIDImg(ref currencyCode);
                m_dropItemImages[x].sprite = m_currencyImg[getCurrencyIDImg(ref currencyCode)];
                m_dropItemImages[x].GetComponent<RectTransform>().DOScale(Vector2.one, .5f).OnStart(() =>
                {
                    Debug.Log("we are in the danger zone " + safeChecker + " " + totalCountCurrency2 + " " + safeDropItemID);
                    Text temp = m_itemCounter[safeDropItemID].gameObject.transform.GetChild(0).GetComponent<Text>();
                    if (!m_itemCounter[safeDropItemID].gameObject.activeSelf)
                    {
                        m_itemCounter[safeDropItemID].gameObject.SetActive(true);
                    }
                    // Image index 0 is the rare currency (type 2 total), index 1 is the event
                    // currency (type 4 total), and index 2 is the crown currency (type 3 total).
                    switch (safeChecker)
                    {
                        case 0:
                            Debug.Log("safe 0 : " + totalCountCurrency2.ToString());
                            temp.text = totalCountCurrency2.ToString();
                            break;
                        case 1:
                            Debug.Log("safe 0 : " + totalCountCurrency4.ToString());
                            temp.text = totalCountCurrency4.ToString();
                            break;
                        case 2:
                            Debug.Log("safe 0 : " + totalCountCurrency3.ToString());
                            temp.text = totalCountCurrency3.ToString();
                            break;
                    }
                    string audioString = "item_open_se";
                    manager.PlaySE(ref audioString);
                });
            }
        });
    }

    /// <summary>
    /// Maps the three currency codes to m_currencyImg indices 0, 1 and 2. Any other name also
    /// returns 0.
    /// </summary>
    int getCurrencyIDImg(ref string _curerncyName_)
    {
        switch (_curerncyName_)
        {
            case "rareCurrency":
                return 0;
            case "eventCurrency":
                return 1;
            case "crownCurrency":
                return 2;
            default:
                break;
        }
        return 0;
    }

    /// <summary>
    /// Returns true when the code has already been seen this result. Otherwise it records the code
    /// with the given slot index and returns false. With an empty map the loop body is skipped and
    /// the code is added right away.
    /// </summary>
    private bool IsDouble(ref string _check, ref int _id)
    {
        for (int i = 0; i < m_itemDic.Count; i++)
        {
            if (m_itemDic.ContainsKey(_check))
            {
                return true;
            }
        }
        m_itemDic.Add(_check, _id);
        return false;

    }

    /// <summary>
    /// Bumps the visible counter of the slot first used by this code. The counter starts hidden, so
    /// the second drop shows "2", and each later drop parses the text and adds 1; for example, a
    /// third drop shows "3".
    /// </summary>
    private void addResultCount(ref string _itemCode)
    {
        int itemID = m_itemDic[_itemCode];
        Debug.Log("adding result ID " + itemID + " item name " + _itemCode);
        Text temp = m_itemCounter[itemID].gameObject.transform.GetChild(0).GetComponent<Text>();
        if (!m_itemCounter[itemID].gameObject.activeSelf)
        {
            Debug.Log("change to 2");
            temp.text = "2";
            m_itemCounter[itemID].gameObject.SetActive(true);
        }
        else
        {
            int myAdd = int.Parse(temp.text.ToString());
            Debug.Log("add from 2  + count  " + myAdd);
            temp.text = (myAdd += 1).ToString();
        }
    }


    /// <summary>
    /// Records a newly achieved mission number on the stage object that EtudeDataManager returns
    /// for this stage id.
    /// </summary>
    private void AddMissionClearData(int stageId, int missionNo)
    {
        EtudeStage stageClass = SingletonMonoBehaviour<EtudeDataManager>.Instance.GetStageByStageID(stageId);
        stageClass.AddArchievedMissions(missionNo);
        Debug.Log("達成済みミッションに追加。stageId:" + stageId + ", missionNo:" + missionNo);
    }

    private IEnumerator DispResultEvent()
    {
        yield return null;
    }

    private IEnumerator Init_ResultEvent()
    {
        yield return null;
    }

    /// <summary>
    /// Second result page: an init step, opening the window, the MVP and party display, and then
    /// the manager's tutorial check, each awaited in turn.
    /// </summary>
    private IEnumerator DispResult2()
    {
        //---初期処理
        yield return StartCoroutine(Init_Result2());

        //---表示
        yield return StartCoroutine(result2_Window.OpenCoroutine());

        //---メイン処理
        yield return StartCoroutine(Process_Result2());

        yield return StartCoroutine(manager.Tutorial_Check_Result());

        yield return null;
    }

    private IEnumerator Init_Result2()
    {
        Debug.Log("Init_Result2");
        yield return null;
    }

    /// <summary>
    /// Applies the manager's post-rank bonus, shows the stamina cost, reveals the party icons one
    /// by one, then fills the MVP name, line, voice and cut-in, and finally opens the footer
    /// buttons.
    /// </summary>
    private IEnumerator Process_Result2()
    {
        int mvpJonCardID = -1;
        string charname = string.Empty;
        string displayText = string.Empty;

        manager.BonusAfterRank();

        //---表示：消費スタミナ
        int staminaOne = takeData.TakeInt("EtudeStageTableData", manager.stageID.ToString(), "StaminaDown");
        int numberOfTurns = takeData.TakeInt("EtudeStageTableData", manager.stageID.ToString(), "TotalCount");
        m_costOfStamina.text = (staminaOne * numberOfTurns).ToString();

        //---キャラアイコンを順に表示
        {
            int flag = 0;
            // Opens and initializes one icon every 0.2 s, in array order. After the last one there
            // is a 0.5 s pause.
            while (flag < charaIcon.Length)
            {
                yield return new WaitForSeconds(.2f);
                charaIcon[flag].GetComponent<S3UIChild>().Open();
                charaIcon[flag].Initialize();
                flag++;
            }
        }

        yield return new WaitForSeconds(0.5f);

        //　実際のデータを格納し始める
        int mvpUID = 0;
        int mvpRarity = 0;
        int mvpClassup = 0;
        int mvpDesignFlag = 0;

        // The first icon with m_shareMVP supplies the MVP card, name, line and the values needed
        // for the cut-in suffix. Later icons are not checked.
        for (int i = 0; i < charaIcon.Length; i++)
        {
            if (charaIcon[i].m_shareMVP)
            {
                charaIcon[i].DispMvp();
                mvpJonCardID = charaIcon[i].m_charaID;
                charname = charaIcon[i].m_charName;
                displayText = charaIcon[i].m_displayText;
                mvpUID = charaIcon[i].GetMVPUI();
                mvpRarity = charaIcon[i].GetMVPRarity();
                mvpClassup = charaIcon[i].GetMVPClassUp();
                mvpDesignFlag = charaIcon[i].GetMVPDesignFlag();
                break;
            }
        }
        Debug.Log("mvpcardID " + MvpCardId);

        // With no MVP icon, the fallback card from Init_Common is used. Rarity and uid stay 0, so
        // localShit returns an empty suffix and the plain cut-in is used.
        if (mvpJonCardID == -1)
        {
            mvpJonCardID = MvpCardId;
        }

        // Example: card 2031 with the class-up suffix loads "card_sozai_2031_class_up".
        string fileName_cutin = "card_sozai_" + mvpJonCardID.ToString() + localShit(mvpRarity, mvpClassup, mvpDesignFlag, mvpUID);


        // A non-empty name means an icon supplied the MVP. Its line has "<endl>" replaced by
        // newlines, and voice 451, variant 1, of that card's character plays once loaded.
        if (!string.IsNullOrEmpty(charname))
        {
            string temp = displayText.Replace("<endl>", "\n");
            m_characterName.text = charname;
            m_characterSerihu.text = temp;
            int charaID = takeData.TakeInt("CardTableData", "CharaID", mvpJonCardID.ToString());

            string voiceFILE = AudioSystem.AudioManager.GetVoiceFileName(451, charaID, 1);
            Debug.Log("character voice " + voiceFILE);
            V2ResourceManager.Instance.GetObject(
            voiceFILE,
            (obj) =>
            {
                AudioSystem.AudioManager.Instance.PlayVoice(obj as AudioClip);
            },
            false);
        }
        else
        {
            // With no MVP name, the host's name and its line from voice 451, variant 1, are shown
            // instead, the host voice plays, and the host banner is turned on.
            int stageCharaCardId = takeData.TakeInt("EtudeStageTableData", manager.stageID.ToString(), "StageCharaCardID");
            string charaID = takeData.Take("CardTableData", "CharaID", stageCharaCardId.ToString());
            string getName = takeData.Take("CharaTableData", "CharacterName", null, charaID);
            int voiceID = takeData.TakeInt("VoiceTableData", "VoiceID", 451.ToString(), (charaID).ToString(), 1.ToString());
            string getSerihu = takeData.Take("VoiceTableData", "DisplayText", voiceID.ToString());

            int temp = int.Parse(charaID);

            StartCoroutine(ImproCharacter.Instance.PlayHostVoice(
            451, 1, temp));


            m_characterName.text = getName;
            string temp1 = getSerihu.Replace("<endl>", "\n");
            m_characterSerihu.text = temp1;
            m_hostBanner.SetActive(true);
        }

        // Loads the cut-in into the MVP image through the manager, then opens it.
        Image imgMvpChara = mvpChara.GetComponent<Image>();
        manager.ChangeImage(imgMvpChara, fileName_cutin);
        mvpChara.Open();

        //---表示：フッター
        yield return StartCoroutine(sceneBtns.OpenCoroutine());

        yield return null;
    }

    /// <summary>
    /// Calls SetIntimacy(false) on every party icon on the second page.
    /// </summary>
    public void SetIntimacy_charaIcons()
    {
        for (int i = 0; i < charaIcon.Length; i++)
        {
            charaIcon[i].SetIntimacy(false);
        }
    }
}
