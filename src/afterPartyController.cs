/*
 * Runs a Unity UI party mini-game in which party members jump one at a time from a trampoline
 * toward a randomly chosen goal shop. Start picks the goal and places the shops. The player fills
 * five party slots, using a phone scene if any slot is empty. For each member a pendulum swings
 * across a gauge until the jump button stops it. The stop position is split into a distance band
 * and a side, which choose the outcome (arrive, late or really late), the background scroll
 * target, the shop a marker image lands in, and the points taken from event-table amounts.
 * Coroutines chain the sequence canGoToUchiage → flow_additional → partyTimeStartAnimation →
 * mainFlow → resultBanner/result; parallel animations are joined through completion callbacks or
 * shared flags such as m_canFly and m_canContinue.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Data;
using fentaNor;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using V2Load;

/// <summary>
/// Callers are expected to set the type code, host id, noruma count, delete objects and party slots
/// before canGoToUchiage(true), because initInformation and norumaScene read those values once the
/// party sequence starts.
/// </summary>
public class afterPartyController : MonoBehaviour
{
    /// <summary>
    /// Number of party slots. It sizes m_members and m_partyMembersIds and is the start value of
    /// mainFlow's countdown over jumpers.
    /// </summary>
    private const int k_requiredMembers = 5;

    #region const
    /// <summary>
    /// Band edges for the pendulum's absolute X: [0,80) is band 0, [80,160) band 1, [160,240) band
    /// 2, [240,325) band 3. The last entry is also the ±325 point where doStartMovePendulum
    /// reverses the swing; a stop at 325 or beyond matches no band and stays at band 0.
    /// </summary>
    private static readonly float[] k_pendulumGuageParams = new float[5] { 0, 80, 160, 240, 325 };
    /// <summary>
    /// Background X for each shop index 0–3. It is the scroll target when a jump arrives or is
    /// late, and the opening position of the goal shop.
    /// </summary>
    private static readonly float[] k_backgroundGoalMoveToPos = new float[4] { -12f, -460f, -880f, -1220f };
    /// <summary>
    /// Background X for a really-late landing: entry 0 when the pendulum stopped on the negative
    /// (left) side, entry 1 on the right.
    /// </summary>
    private static readonly float[] k_backgroundReallyLateToPos = new float[2] { 688f, -1573f };
    private static readonly float[] k_backgroundLateToPos = new float[3] { -227f, -667f, -1041f };

    /// <summary>
    /// Local X of each shop slot. SetShop moves shops and the goal banner to these values with
    /// zero-duration tweens.
    /// </summary>
    private static readonly float[] k_cacheShopPos = new float[4] { 35, 485, 900, 1260 };
    /// <summary>
    /// Gauge-mark X for each goal. Each value lies in the band and on the side that getArrivePos
    /// counts as arrival for that goal: goal 0 at -125 is band 1 on the left, goal 1 at -45 is band
    /// 0 on the left, goal 2 at 45 is band 0 on the right.
    /// </summary>
    private static readonly float[] k_cachePendulumPos = new float[4] { -125, -45, 45, 125 };
    /// <summary>
    /// X targets that allForOneExpand hands out in order through m_allForOnePosCounter, one per
    /// member it places.
    /// </summary>
    private static readonly float[] k_cacheArrivePosAllForOne = new float[4] { 130, -70, 245, -185 };

    private static readonly float[] k_cacheSuccessPosX = new float[6] { -400, -200, -310, -520, -90, 15 };
    private static readonly float[] k_cacheSuccessPosY = new float[6] { 100, 100, -40, -40, -40, 100 };
    private static readonly float[] k_cacheFailPosX = new float[5] { 310, 200, 510, 420, 600 };
    private static readonly float[] k_cacheFailPosY = new float[5] { 100, -40, 100, -40, -40 };

    #endregion

    #region global

    /// <summary>
    /// m_typeCode and the player's event id together select the event-table row in initInformation.
    /// </summary>
    [Header("global")]
    int m_typeCode;

    /// <summary>
    /// Outcome of the latest jump. It stays init until getArrivePos first sets it; the switches in
    /// playPressedEffect, getJumpResult and changeFacial do nothing for init.
    /// </summary>
    public enum jumpResult
    {
        init,
        arrive,
        late,
        reallyLate
    }

    /// <summary>
    /// Destroyed when canGoToUchiage(true) starts the party. SetDeleteObjs must be called first,
    /// because a foreach over a null array throws.
    /// </summary>
    private GameObject[] m_deleteObjects;

    /// <summary>
    /// Background X that hostSpeechScene scrolls to before the first jump.
    /// </summary>
    private float m_backgroundOPX = 1640;

    [Header("Members")]
    [SerializeField]
    private afterPartyMember[] m_members = new afterPartyMember[k_requiredMembers];
    /// <summary>
    /// Party slots holding character ids, with -1 marking an empty slot. initInformation copies
    /// them into m_members in reverse order, so slot 0 feeds m_members[4].
    /// </summary>
    private int[] m_partyMembersIds = new int[k_requiredMembers] { -1, -1, -1, -1, -1 };

    private List<isoMainAnim> m_charIcons = new List<isoMainAnim>();

    private Vector2 m_charaOrgPos = Vector2.zero;
    private Vector2 m_trampolineOrgPos = Vector2.zero;
    [SerializeField]
    private List<isoMainAnim> m_allForOneJumpers = new List<isoMainAnim>();
    /// <summary>
    /// Factor getScore applies to base points. It is 1 for single jumps; allForOneJump recomputes
    /// it for the all-for-one jump.
    /// </summary>
    private int m_pointMultiplier = 1;

    /// <summary>
    /// Resting position of the currency popup, captured in Start so setDisplayAmount can snap the
    /// popup back after each rise.
    /// </summary>
    private Vector2 m_eventCurrencyOGPos = Vector2.zero;

    /// <summary>
    /// Base points for arrive, late and really late. These are defaults until SetGoalAmount or
    /// initInformation replaces them.
    /// </summary>
    private int m_arriveAmount = 100;
    private int m_lateAmount = 50;
    private int m_reallyLateAmount = 10;

    /// <summary>
    /// Game objects sorted by outcome in addToResultList. hostSpeechScene also adds the host to the
    /// success list.
    /// </summary>
    private List<GameObject> m_successMembers = new List<GameObject>();
    private List<GameObject> m_faillMembers = new List<GameObject>();
    #endregion

    #region Download 
    [Header("Download")]
    private List<string> m_necessarySprites_name = new List<string>();

    private int[] testcharIDs = new int[5] { 30, 29, 25, 26, 28 };
    private int[] shopIds = new int[5] { 10, 5, 3, 4, 6 };


    #endregion

    #region Unity methods

    /// <summary>
    /// Order matters: takeData must be cached before any table read, and the original positions of
    /// character, trampoline and currency popup are recorded so introNewChar and setDisplayAmount
    /// can restore them. SetShop then draws m_goalID, which OpeningAnimation and getArrivePos read.
    /// </summary>
    private void Start()
    {
        takeData = TotalDataManager.Instance.TakeData;

        m_charaOrgPos = m_char.localPosition;
        m_trampolineOrgPos = m_trampoline.localPosition;
        m_eventCurrencyOGPos = m_eventCurrency.localPosition;

        SetShop(shopIds);
    }


    #endregion

    #region Main sequence


    public void SetInit()
    {
    }

    public void SetTypeCode(int _typecode)
    {
        m_typeCode = _typecode;

    }

    /// <summary>
    /// These amounts are later multiplied by m_pointMultiplier in getScore; initInformation calls
    /// this again with table values when it finds a matching row.
    /// </summary>
    public void SetGoalAmount(int _arrive, int _late, int _reallyLate)
    {
        m_arriveAmount = _arrive;
        m_lateAmount = _late;
        m_reallyLateAmount = _reallyLate;
    }

    public void SetStores(string[] _storeNames)
    {
        for (int i = 0; i < m_shops.Length; i++)
        {
        }
    }

    /// <summary>
    /// Expects at least five entries, in this order: phone wait, phone call, in front of shop,
    /// alone result, normal result. A shorter array throws IndexOutOfRangeException.
    /// </summary>
    public void SetHostSpeechs(ref string[] _speechs)
    {
        m_host.SetPhoneWaitSpeech(_speechs[0]);
        m_host.SetPhoneCallSpeech(_speechs[1]);
        m_host.SetInfrontOfShopSpeech(_speechs[2]);
        m_host.SetAloneResultSpeech(_speechs[3]);
        m_host.SetNormalResultSpeech(_speechs[4]);
    }

    public void SetHostID(int _id)
    {
        m_host.SetCharID(_id);
    }

    /// <summary>
    /// Loads every sprite named in m_necessarySprites_name through the resource manager; only after
    /// the load callback does it end the loading visualizer.
    /// </summary>
    public void DownloadNecessaryImages()
    {
        V2ResourceManager.Instance.LoadAllSpritesbyList(0, m_necessarySprites_name, () =>
        {
            LoadSceneDataManager.Instance.GetVisualizer().End(() =>
            {
            });

        }, true, false);
    }

    public void SetDeleteObjs(GameObject[] _objs)
    {
        m_deleteObjects = _objs;
    }

    [Header("Occur")]

    [SerializeField]
    private GameObject m_occurParent;
    [SerializeField]
    private GameObject[] m_arrows;
    [SerializeField]
    private isoMainAnim[] m_occurCharAnimations;
    [SerializeField]
    private isoMainAnim[] m_occurBannerAnimation;
    [SerializeField]
    private isoMainAnim m_occurPopUp;

    [Header("Animation")]

    [SerializeField]
    private isoMainAnim[] m_animations;

    [Header("Background")]

    [SerializeField]
    private RectTransform m_background;

    [Header("Host")]

    [SerializeField]
    private afterPartyHost m_host;

    /// <summary>
    /// Shows the "occur" intro. Banner and character clips start in parallel without being awaited,
    /// and the background jumps straight to the goal shop's X, so m_goalID from SetShop must
    /// already be set.
    /// </summary>
    public IEnumerator OpeningAnimation()
    {

        //Move backround to opening position
        m_occurParent.SetActive(true);
        Debug.Log("goal id " + m_goalID + " pos " + k_backgroundGoalMoveToPos[m_goalID]);
        // Each banner plays two clips. When its seq_band finishes, the pop-up plays and three
        // copies of playOccureBannerAnimation start, so with n banners, 3n copies toggle the same
        // arrows at once.
        for (int i = 0; i < m_occurBannerAnimation.Length; ++i)
        {
            StartCoroutine(m_occurBannerAnimation[i].PlayAnimation("seq_Occur_bandend", null, () => { }));
            StartCoroutine(m_occurBannerAnimation[i].PlayAnimation("seq_Occur_band", null, () =>
            {
                StartCoroutine(m_occurPopUp.PlayAnimation("clip_popUp_Go"));
                for (int a = 0; a < 3; ++a)
                {
                    StartCoroutine(playOccureBannerAnimation());
                }
            }));

        }

        for (int i = 0; i < m_occurCharAnimations.Length; ++i)
        {
            StartCoroutine(m_occurCharAnimations[i].PlayAnimation("clip_chara_scale"));
            StartCoroutine(m_occurCharAnimations[i].PlayAnimation("seq_char"));
            StartCoroutine(m_occurCharAnimations[i].PlayAnimation("clip_chara_rotate"));
        }

        // Keeps the current Y and sets only X, with no tween.
        float y = m_background.localPosition.y;
        m_background.localPosition = new Vector2(k_backgroundGoalMoveToPos[ m_goalID ], y);

        yield return null;

    }
    public void Init()
    {

    }

    /// <summary>
    /// Fills the first empty slot. Duplicate ids are not checked, and when all five slots are taken
    /// the id is dropped silently. The send button is left alone; CheckSendButton or
    /// IsSufficientMembers update it.
    /// </summary>
    public void SetMembers(int _id)
    {
        for (int i = 0; i < k_requiredMembers; ++i)
        {
            if (m_partyMembersIds[i] == -1)
            {
                m_partyMembersIds[i] = _id;
                break;
            }
        }
    }


    [Header("Phone Scene")]

    [SerializeField]
    private Button m_sendMessageBttn;

    /// <summary>
    /// Clears only the first slot holding the id and disables the send button, since the party is
    /// then short. An id found in no slot changes nothing, the button included.
    /// </summary>
    public void DeleteMember(int _id)
    {
        for (int i = 0; i < k_requiredMembers; ++i)
        {
            if (m_partyMembersIds[i] == _id)
            {
                m_sendMessageBttn.interactable = false;
                m_partyMembersIds[i] = -1;
                break;
            }
        }
    }

    /// <summary>
    /// Performs the same scan as CheckSendButton and also returns whether all five slots are
    /// filled; flow_additional uses the result to decide whether the phone scene is needed.
    /// </summary>
    public bool IsSufficientMembers()
    {
        for (int i = 0; i < k_requiredMembers; ++i)
        {
            if (m_partyMembersIds[i] == -1)
            {
                m_sendMessageBttn.interactable = false;
                return false;
            }
        }

        m_sendMessageBttn.interactable = true;
        return true;

    }

    public void CheckSendButton()
    {
        for (int i = 0; i < k_requiredMembers; ++i)
        {
            if (m_partyMembersIds[i] == -1)
            {
                m_sendMessageBttn.interactable = false;
                return;
            }
        }

        m_sendMessageBttn.interactable = true;
    }

    /// <summary>
    /// Random.Range with int arguments excludes the upper bound, so the goal is 0, 1 or 2. The goal
    /// banner goes to the goal's shop X, the loop positions the other shops by index and skips the
    /// goal index, image 5 of m_currentlyInShop moves under the goal shop, and the gauge mark moves
    /// to the matching pendulum position.
    /// </summary>
    public void SetShop(int[] _ids)
    {
        m_goalID = UnityEngine.Random.Range(0, 3);

        m_shops[0].GetComponent<RectTransform>().DOLocalMoveX(k_cacheShopPos[m_goalID], 0);
        m_goalBanner.DOLocalMoveX(k_cacheShopPos[m_goalID], 0);
        for (int i = 0; i < m_shops.Length; ++i)
        {
            if (i == m_goalID)
                continue;

            m_shops[i].GetComponent<RectTransform>().DOLocalMoveX(k_cacheShopPos[i], 0);
        }
        Debug.Log("shop ID " + m_goalID);

        m_currentlyInShop[5].transform.SetParent(m_shops[m_goalID].transform);
        setGoalGuage(m_goalID);
    }

    //For Phone scnee

    [SerializeField]
    private GameObject m_phoneSceneObj;

    [SerializeField]
    isoMainAnim[] m_phoneEntranceAnimations;
    [SerializeField]
    afterPartyCellMember[] m_phoneMembers;
    [SerializeField]
    isoMainAnim[] m_conversationAnimation;

    [SerializeField]
    isoMainAnim[] m_loadingAnimation;
    [SerializeField]
    isoMainAnim m_loadingStart;
    [SerializeField]
    isoMainAnim[] m_finishAndGoLoad;
    [SerializeField]
    isoMainAnim m_doneMark;


    private int m_norumaCount;
    [SerializeField]
    private isoMainAnim m_norumaPhase1;
    [SerializeField]
    private isoMainAnim m_norumaPhase2;
    [SerializeField]
    private isoMainAnim m_norumaParentFinishAnim;


    private bool m_canContinue;

    /// <summary>
    /// Shown by norumaScene in m_norumaCountText when the party starts.
    /// </summary>
    public void SetNorumaCount(int _id)
    {
        m_norumaCount = _id;
    }

    /// <summary>
    /// true starts the party: the listed objects are destroyed, unreferenced assets are unloaded
    /// and a collection is forced before the finish clip and flow_additional run. false leaves the
    /// scene, choosing the target from a saved player flag.
    /// </summary>
    public void canGoToUchiage(bool isUchiage)
    {
        if (isUchiage)
        {
            foreach (var i in m_deleteObjects)
            {
                Destroy(i);
            }
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
            StartCoroutine(m_norumaParentFinishAnim.PlayAnimation("clip_start_Finish", null, () =>
            {
                m_norumaParentFinishAnim.gameObject.SetActive(false);
            }));
            StartCoroutine(flow_additional());
        }
        else
        {
            // A flag value of 1 sends the player to the Improvisation scene; any other value,
            // including 0, goes to Studio.
            int miniq = takeData.TakeInt("PlayerGameInfo", "G1PlayingFlag");
            if (miniq == 1)
            {
                LoadSceneDataManager.Instance.ChangeScene("Improvisation");
            }
            else
            {
                LoadSceneDataManager.Instance.ChangeScene("Studio");
            }

        }
    }
    //button
    public void CallAdditionalMemberButton()
    {
        // Phone-scene button handler. It closes the phone and runs loadingScene, whose chain ends
        // in endPhoneScene setting m_canContinue, the flag flow_additional is waiting on.
        StartCoroutine(m_phoneEntranceAnimations[0].PlayAnimation("clip_PhoneFinish"));
        StartCoroutine(loadingScene());
    }


    //shop declaration
    [Header("Shop")]
    [SerializeField]
    private afterPartyShop[] m_shops;

    [SerializeField]
    private RectTransform m_goalBanner;

    /// <summary>
    /// Marker images parented under shops. Index 5 goes under the goal shop in SetShop, and
    /// putInShop moves the image at index m_remainingAllForOneAmount, so at least six entries are
    /// needed.
    /// </summary>
    [SerializeField]
    private Image[] m_currentlyInShop;


    //pendulum declaration
    [Header("Guage")]
    [SerializeField] private RectTransform m_goalGuageMark;

    [SerializeField]
    private RectTransform m_pendulum;

    [SerializeField]
    private Text m_currentScoreText;

    [SerializeField]
    private Sprite[] m_effectTitles;
    [SerializeField]
    private Image m_effectTitle;
    [SerializeField]
    private isoMainAnim[] m_pressedEffectAnimation;
    /// <summary>
    /// Running total over all jumps, updated only through setScore.
    /// </summary>
    private int m_currentScore;

    //Get and Control currency

    [Header("currency")]
    [SerializeField]
    private Transform m_refParent;
    [SerializeField]
    private RectTransform m_eventCurrency;
    [SerializeField]
    private Text m_currencyAmount;


    /// <summary>
    /// Copies party slots into the member views, then pulls point amounts and host and member lines
    /// from the event tables. It must run before any bubble is shown, because the speech getters
    /// read what it sets.
    /// </summary>
    private void initInformation()
    {
        int counter = 0;
        // counter runs up while i runs down. With slots {30, 29, 25, 26, 28}, m_members[4] gets 30
        // and m_members[0] gets 28.
        for (int i = k_requiredMembers - 1; i >= 0; --i)
        {
            m_members[i].SetCharID(m_partyMembersIds[counter]);
            ++counter;
        }
        var eventData = TotalDataManager.Instance.Table_Event_Pu_Re;
        int miniEventiD = takeData.TakeInt("PlayerBasicInfo", "EventID");

        List<MST_Event_PU_RE_Data> allTable = eventData.AllData;

        int sendRowID = 0;
        // Every row matching both the event id and m_typeCode overwrites the amounts, so the last
        // match wins; with no match the amounts keep their earlier values.
        for (int i = 0; i < allTable.Count; i++)
        {
            if (allTable[i].event_id == miniEventiD
                && allTable[i].pu_re_type_code == m_typeCode)
            {
                sendRowID = allTable[i].row_id;
                int arriveAmount = eventData.LineData(sendRowID).pu_re_2_event_point_up_1;
                int lateAmount = eventData.LineData(sendRowID).pu_re_2_event_point_up_2;
                int reallyLateAmount = eventData.LineData(sendRowID).pu_re_2_event_point_up_3;

                SetGoalAmount(arriveAmount, lateAmount, reallyLateAmount);
            }
        }

        var hostData = TotalDataManager.Instance.Table_Event_Pu_Re_Chara;

        Debug.Log("m_host.GetCharID() " + m_host.GetCharID());

        // Host lines are looked up by the host's character id, four from this table and the
        // normal-result line from the second table.
        string phoneWaitSpeech = hostData.LineData(m_host.GetCharID()).pu_re_2_display_text_1;
        string phoneCallSpeech = hostData.LineData(m_host.GetCharID()).pu_re_2_display_text_2;
        string infrontOfSpeech = hostData.LineData(m_host.GetCharID()).pu_re_2_display_text_4;
        string bymyselfSpeech = hostData.LineData(m_host.GetCharID()).pu_re_2_display_text_9;

        var hostResultData = TotalDataManager.Instance.Table_Event_Pu_Re_2_Chara;

        string normalResultSpeech = hostResultData.LineData(m_host.GetCharID()).pu_re_2_display_text;


        Debug.Log("phoneWait " + phoneWaitSpeech);
        Debug.Log("phoneCall" + phoneCallSpeech);
        Debug.Log("infrontOfSpeech" + infrontOfSpeech);
        Debug.Log("bymyselfSpeech" + bymyselfSpeech);
        m_host.SetPhoneWaitSpeech(phoneWaitSpeech);
        m_host.SetPhoneCallSpeech(phoneCallSpeech);
        m_host.SetInfrontOfShopSpeech(infrontOfSpeech);
        m_host.SetAloneResultSpeech(bymyselfSpeech);
        m_host.SetNormalResultSpeech(normalResultSpeech);

        // Per-member lines come from the same table keyed by each member's character id. The call
        // line is given as both call quote and fly quote, which is what flyQuote later shows.
        for (int i = 0; i < m_members.Length; i++)
        {
            string callSpeech = hostData.LineData(
                m_members[i].GetCharID()).pu_re_2_display_text_3;
            string selfDecide = hostData.LineData(
                m_members[i].GetCharID()).pu_re_2_display_text_5;
            string successQ = hostData.LineData(
                m_members[i].GetCharID()).pu_re_2_display_text_6;
            string lateQ = hostData.LineData(
                m_members[i].GetCharID()).pu_re_2_display_text_7;
            string reallyLateQ = hostData.LineData(
                m_members[i].GetCharID()).pu_re_2_display_text_8;

            Debug.Log("call quote " + callSpeech);

            m_members[i].SetCallQuote(callSpeech);
            m_members[i].SetFlyQuote(callSpeech);
            m_members[i].SetSuccessQuote(successQ);
            m_members[i].SetLateQuote(lateQ);
            m_members[i].SetReallyLateQuote(reallyLateQ);
        }


    }

    /// <summary>
    /// Element 0 plays the phone clip, elements 2–9 the icons and element 10 the UI parent, so the
    /// array needs at least 11 entries; element 1 is not played here.
    /// </summary>
    private IEnumerator smartPhoneAnimation()
    {

        StartCoroutine(m_phoneEntranceAnimations[0].PlayAnimation("clip_Phone"));
        m_host.SetPhoneScene();

        for (int i = 2; i < 10; ++i)
        {
            StartCoroutine(m_phoneEntranceAnimations[i].PlayAnimation("clip_icon"));
        }
        StartCoroutine(m_phoneEntranceAnimations[10].PlayAnimation("seq_inPhoneUI_Parent"));

        yield return null;
    }



    [Header("Main")]
    [SerializeField]
    isoMainAnim[] m_startMainAnimation;
    [SerializeField]
    GameObject m_oneForAllButton;
    [SerializeField]
    isoMainAnim[] m_afterJump;

    [SerializeField]
    Text m_partyRemaining;

    [SerializeField]
    RectTransform m_char;

    [SerializeField]
    RectTransform m_trampoline;

    [SerializeField]
    private isoMainAnim[] m_charIcon0;
    [SerializeField]
    private Image[] m_charIcon0_reset;
    [SerializeField]
    private isoMainAnim[] m_charIcon1;
    [SerializeField]
    private Image[] m_charIcon1_reset;
    [SerializeField]
    private isoMainAnim[] m_charIcon2;
    [SerializeField]
    private Image[] m_charIcon2_reset;
    [SerializeField]
    private isoMainAnim[] m_charIcon3;
    [SerializeField]
    private Image[] m_charIcon3_reset;
    [SerializeField]
    private isoMainAnim[] m_charIcon4;
    [SerializeField]
    private Image[] m_charIcon4_reset;


    /// <summary>
    /// Counts completed single jumps; mainFlow's single branch increments it. allForOneJump
    /// subtracts it from the multiplier, and putInShop uses it to pick which marker image to move.
    /// </summary>
    int m_remainingAllForOneAmount = 0;

    //allForOne
    bool m_isOneForAll = false;
    /// <summary>
    /// Toggles all-for-one mode, which mainFlow checks after the next pendulum stop. Turning it on
    /// shows the button and animates the icons of every other remaining member; turning it off
    /// resets those icons.
    /// </summary>
    public void SetAllForOne()
    {
        m_isOneForAll = m_isOneForAll ? false : true;
        if (m_isOneForAll)
        {
            m_oneForAllButton.SetActive(true);
            // The flag skips index 0 whether or not that slot is null. playAnimationIcon and
            // resetIcon only handle indices 1–5.
            bool init = true;
            for (int i = 0; i < m_flyMembers.Length; ++i)
            {
                if (m_flyMembers[i] != null
                    && !init)
                {
                    playAnimationIcon(i);
                }
                init = false;
            }

        }
        else
        {
            m_oneForAllButton.SetActive(false);
            bool init = true;
            for (int i = 0; i < m_flyMembers.Length; ++i)
            {
                if (m_flyMembers[i] != null
                    && !init
                    )
                {
                    resetIcon(i);
                }
                init = false;
            }
        }


    }


    private bool m_canFly = false;
    /// <summary>
    /// Jump button handler. Setting m_canFly ends the swing loop in doStartMovePendulum. The flag
    /// stays true until resetToInit clears it, and the button stays disabled until introNewChar
    /// re-enables it.
    /// </summary>
    public void doFly()
    {
        m_canFly = true;
        m_buttonJump.interactable = false;
    }

    /// <summary>
    /// Hides all arrows, shows them one by one every 0.5 s, hides them one by one every 0.2 s, then
    /// shows them again. With four arrows that is 2 + 0.2 + 0.8 + 0.2 + 2 = 5.2 s.
    /// </summary>
    private IEnumerator playOccureBannerAnimation()
    {
        for (int i = 0; i < m_arrows.Length; i++)
        {
            m_arrows[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < m_arrows.Length; i++)
        {
            m_arrows[i].gameObject.SetActive(true);
            yield return new WaitForSeconds(0.5f);
        }
        yield return new WaitForSeconds(0.2f);


        for (int i = 0; i < m_arrows.Length; i++)
        {
            m_arrows[i].gameObject.SetActive(false);
            yield return new WaitForSeconds(0.2f);
        }

        yield return new WaitForSeconds(0.2f);

        for (int i = 0; i < m_arrows.Length; i++)
        {
            m_arrows[i].gameObject.SetActive(true);
            yield return new WaitForSeconds(0.5f);
        }

        yield return null;

    }

    private void jumpAnimation()
    {
        StartCoroutine(m_startMainAnimation[7].PlayAnimation("seq_charaJump"));
    }

    /// <summary>
    /// Starts the host and conversation bubbles, plays one call bubble per chosen phone member,
    /// then schedules endPhoneScene. m_conversationAnimation needs at least seven entries, since
    /// indices 5 and 6 are fixed.
    /// </summary>
    private void playPhoneSceneAnimation()
    {
        //play animation
        StartCoroutine(m_conversationAnimation[5].PlayAnimation("clip_hostHukidashi"));
        StartCoroutine(m_conversationAnimation[6].PlayAnimation("clip_conversationParent"));

        int currentMembers = 0;
        for (int i = 0; i < m_phoneMembers.Length; ++i)
        {
            if (m_phoneMembers[i].GetChosenFlag())
            {
                ++currentMembers;

            }
        }
        for (int i = 0; i < currentMembers; ++i)
        {

            StartCoroutine(m_conversationAnimation[i].PlayAnimation("clip_callHukidashi"));
        }

        // Two seconds plus half a second per caller, e.g. three chosen members give 2 + 1.5 = 3.5
        // s.
        float endAnimTime = 2f + (0.5f) * currentMembers;
        StartCoroutine(endPhoneScene(endAnimTime));
    }
    /// <summary>
    /// Maps a jumper slot number to an icon set: 5 → m_charIcon0, 4 → m_charIcon1, down to 1 →
    /// m_charIcon4. Because mainFlow counts down from 5, the first jumper uses m_charIcon0. Any
    /// other value does nothing.
    /// </summary>
    private void playAnimationIcon(int _index)
    {
        switch (_index)
        {
            case 5:
                for (int i = 0; i < m_charIcon0.Length; ++i)
                {
                    StartCoroutine(m_charIcon0[i].PlayAnimation("seq_charLogo"));
                }
                break;
            case 4:
                for (int i = 0; i < m_charIcon1.Length; ++i)
                {
                    StartCoroutine(m_charIcon1[i].PlayAnimation("seq_charLogo"));
                }
                break;
            case 3:
                for (int i = 0; i < m_charIcon2.Length; ++i)
                {
                    StartCoroutine(m_charIcon2[i].PlayAnimation("seq_charLogo"));
                }
                break;
            case 2:
                for (int i = 0; i < m_charIcon3.Length; ++i)
                {
                    StartCoroutine(m_charIcon3[i].PlayAnimation("seq_charLogo"));
                }
                break;
            case 1:
                for (int i = 0; i < m_charIcon4.Length; ++i)
                {
                    StartCoroutine(m_charIcon4[i].PlayAnimation("seq_charLogo"));
                }
                break;
        }
    }
    /// <summary>
    /// Stops a slot's icon animations without recoloring; SetAllForOne uses it when the mode is
    /// turned off.
    /// </summary>
    private void resetIcon(int _index)
    {
        switch (_index)
        {
            case 5:
                for (int i = 0; i < m_charIcon0.Length; ++i)
                {
                    m_charIcon0[i].ResetAnim();
                }
                break;
            case 4:
                for (int i = 0; i < m_charIcon1.Length; ++i)
                {
                    m_charIcon1[i].ResetAnim();
                }
                break;
            case 3:
                for (int i = 0; i < m_charIcon2.Length; ++i)
                {
                    m_charIcon2[i].ResetAnim();
                }
                break;
            case 2:
                for (int i = 0; i < m_charIcon3.Length; ++i)
                {
                    m_charIcon3[i].ResetAnim();
                }
                break;
            case 1:
                for (int i = 0; i < m_charIcon4.Length; ++i)
                {
                    m_charIcon4[i].ResetAnim();
                }
                break;
        }
    }

    /// <summary>
    /// After a single jump, stops that slot's icon animations and recolors its reset images. Each
    /// color is assigned only when TryParseHtmlString succeeds.
    /// </summary>
    private void resetAnimationIcon(int _index)
    {
        Color col = Color.grey;
        Debug.Log("index reset " + _index);

        switch (_index)
        {
            case 5:
                for (int i = 0; i < m_charIcon0.Length; ++i)
                {
                    m_charIcon0[i].ResetAnim();
                }

                for (int i = 0; i < m_charIcon0_reset.Length; ++i)
                {
                    if (ColorUtility.TryParseHtmlString("#5E5E5E", out col))
                        m_charIcon0_reset[i].color = col;
                }
                break;
            case 4:
                for (int i = 0; i < m_charIcon1.Length; ++i)
                {
                    m_charIcon1[i].ResetAnim();
                }

                for (int i = 0; i < m_charIcon1_reset.Length; ++i)
                {
                    if (ColorUtility.TryParseHtmlString("#5E5E5E", out col))
                        m_charIcon1_reset[i].color = col;
                }
                break;
            case 3:
                for (int i = 0; i < m_charIcon2.Length; ++i)
                {
                    m_charIcon2[i].ResetAnim();
                }

                for (int i = 0; i < m_charIcon2_reset.Length; ++i)
                {
                    if (ColorUtility.TryParseHtmlString("#5E5E5E", out col))
                        m_charIcon2_reset[i].color = col;
                }
                break;
            case 2:
                for (int i = 0; i < m_charIcon3.Length; ++i)
                {
                    m_charIcon3[i].ResetAnim();
                }

                for (int i = 0; i < m_charIcon3_reset.Length; ++i)
                {
                    if (ColorUtility.TryParseHtmlString("#5E5E5E", out col))
                        m_charIcon3_reset[i].color = col;
                }
                break;
            case 1:
                for (int i = 0; i < m_charIcon4.Length; ++i)
                {
                    m_charIcon4[i].ResetAnim();
                }

                for (int i = 0; i < m_charIcon4_reset.Length; ++i)
                {
                    if (ColorUtility.TryParseHtmlString("#5E5E5E", out col))
                        m_charIcon4_reset[i].color = col;
                }
                break;
        }
    }

    /// <summary>
    /// Waits the given time, then fades the phone scene's CanvasGroup over 0.3 s. Only when the
    /// fade completes is the object hidden and m_canContinue set. The object must carry a
    /// CanvasGroup.
    /// </summary>
    private IEnumerator endPhoneScene(float time)
    {
        yield return new WaitForSeconds(time);
        m_phoneSceneObj.GetComponent<CanvasGroup>().DOFade(0, 0.3f).OnComplete(() =>
        {
            m_phoneSceneObj.SetActive(false);
            m_canContinue = true;

        });
    }



    /// <summary>
    /// Started without being awaited, so after 0.6 s the four finish clips run alongside the
    /// background scroll.
    /// </summary>
    private IEnumerator moveUIsForJump()
    {
        yield return new WaitForSeconds(0.6f);

        StartCoroutine(m_afterJump[0].PlayAnimation("clip_ui_finish"));
        StartCoroutine(m_afterJump[1].PlayAnimation("clip_trampoline_finish"));
        StartCoroutine(m_afterJump[2].PlayAnimation("clip_gageBY_finish"));
        StartCoroutine(m_afterJump[3].PlayAnimation("clip_pushButton_finish"));
    }


    /// <summary>
    /// Skips the phone scene when all five slots are full. Otherwise it shows the phone, waits
    /// until the player's call chain sets m_canContinue, then runs the start animation either way
    /// before launching mainFlow.
    /// </summary>
    private IEnumerator flow_additional()
    {
        bool sufficient = IsSufficientMembers();
        if (sufficient)
        {
            yield return StartCoroutine(partyTimeStartAnimation());
        }
        else
        {
            //set character Id
            for (int i = 1; i < 8; ++i)
            {
                // Phone members 1–7 get ids equal to their index and element 0 is left untouched,
                // so m_phoneMembers needs at least eight entries.
                m_phoneMembers[i].SetCharId(i);
            }
            m_phoneSceneObj.SetActive(true);
            StartCoroutine(smartPhoneAnimation());
            yield return new WaitUntil(() => m_canContinue);

            yield return StartCoroutine(partyTimeStartAnimation());
            Debug.Log("guage start");
        }

        // mainFlow is started, not awaited, so this coroutine ends right after launching it.
        StartCoroutine(mainFlow());
        yield return null;

    }

    /// <summary>
    /// Host bubble for 1 s, then the bubble closes and the host image fades over 0.3 s. After a 0.5
    /// s wait the background scrolls to m_backgroundOPX over 0.5 s, and the scroll's completion
    /// gates the return. The host is then counted as a success.
    /// </summary>
    private IEnumerator hostSpeechScene()
    {
        m_host.SetMainScene();
        string speech = m_host.getSpeech(afterPartyHost.talkTypeScene.entrance);

        Debug.Log("speech " + speech);

        m_host.SetSpeechBubble(ref speech);

        yield return new WaitForSeconds(1.0f);

        Debug.Log("background OP " + m_backgroundOPX);

        m_host.CloseSpeech();
        m_host.GetComponent<Image>().DOFade(0, 0.3f);

        yield return new WaitForSeconds(0.5f);

        bool isAnimeDone = false;
        m_background.DOLocalMoveX(m_backgroundOPX, 0.5f).OnComplete(() =>
        {
            isAnimeDone = true;
        });

        yield return new WaitUntil(() => isAnimeDone);


        m_successMembers.Add(m_host.gameObject);

        yield return null;
    }

    [SerializeField]
    private isoMainAnim[] m_resetToInitAnim;

    /// <summary>
    /// Loads table data, plays the host scene, then starts the trampoline, gauge and UI entrance
    /// clips in parallel. norumaScene is started but not awaited.
    /// </summary>
    private IEnumerator partyTimeStartAnimation()
    {
        initInformation();

        yield return StartCoroutine(hostSpeechScene());
        yield return new WaitForSeconds(0.3f);
        int id = 4;

        // Slot 4 is the top slot, the first one mainFlow sends to jump (as slot number 5).
        StartCoroutine(m_flyMembers[id].PlayBlinkingAnimation(true));

        StartCoroutine(norumaScene());
        bool isAnimationFinished = false;
        for (int i = 0; i < 5; i++)
        {
            StartCoroutine(m_startMainAnimation[i].PlayAnimation("clip_contact_area"));
        }

        StartCoroutine(m_startMainAnimation[5].PlayAnimation("clip_trampoline"));
        StartCoroutine(m_startMainAnimation[6].PlayAnimation("seq_trampoline"));
        StartCoroutine(m_startMainAnimation[7].PlayAnimation("clip_charaEntrance"));
        StartCoroutine(m_startMainAnimation[8].PlayAnimation("clip_gageBY"));
        StartCoroutine(m_startMainAnimation[9].PlayAnimation("clip_pushButton"));

        // The wait ends when element 14's seq_base completes, whatever state the other clips are
        // in. m_startMainAnimation needs at least 16 entries.
        for (int i = 10; i < 15; ++i)
        {

            if (i == 14)
            {
                StartCoroutine(m_startMainAnimation[i].PlayAnimation("seq_base", null, () =>
                {
                    isAnimationFinished = true;
                }));
            }
            else
            {
                StartCoroutine(m_startMainAnimation[i].PlayAnimation("seq_base"));
            }
        }
        StartCoroutine(m_startMainAnimation[15].PlayAnimation("clip_ui"));

        yield return new WaitUntil(() => isAnimationFinished);

    }


    [Header("Noruma")]
    [SerializeField]
    private GameObject m_norumaParent;
    [SerializeField]
    private Text m_norumaCountText;

    /// <summary>
    /// Shows the noruma count, plays phase 1 for 2 s and phase 2 for 0.7 s, resetting each, then
    /// hides the overlay, about 2.7 s in all.
    /// </summary>
    private IEnumerator norumaScene()
    {
        m_norumaCountText.text = m_norumaCount.ToString();
        m_norumaParent.SetActive(true);
        StartCoroutine(m_norumaPhase1.PlayAnimation("clip_norumaPhase1"));
        yield return new WaitForSeconds(2f);
        m_norumaPhase1.ResetAnim();
        StartCoroutine(m_norumaPhase2.PlayAnimation("clip_norumaPhase2"));
        yield return new WaitForSeconds(0.7f);
        m_norumaPhase2.ResetAnim();
        m_norumaParent.SetActive(false);
    }

    [Header("Hukidashi")]

    [SerializeField]
    private Image m_speechBubble;
    [SerializeField]
    private Sprite[] m_mainHukidashi;
    [SerializeField]
    private Text m_mainHukidashiText;

    private Data.TotalDataTake takeData;
    /// <summary>
    /// Starts the load clips, runs two loading rounds one after another, closes the load clip and,
    /// after 0.2 s, plays the conversation, which in turn schedules endPhoneScene.
    /// </summary>
    private IEnumerator loadingScene()
    {
        StartCoroutine(m_loadingStart.PlayAnimation("clip_loadStart"));
        for (int i = 0; i < m_finishAndGoLoad.Length; ++i)
        {
            StartCoroutine(m_finishAndGoLoad[i].PlayAnimation("seq_loadFinish"));
        }

        for (int i = 0; i < 2; ++i)
        {
            yield return StartCoroutine(loadingSceneAnimation());

        }

        StartCoroutine(m_loadingStart.PlayAnimation("clip_loadStart_Finish", () =>
        {
            StartCoroutine(m_doneMark.PlayAnimation("seq_loading"));
        }));
        yield return new WaitForSeconds(0.2f);

        playPhoneSceneAnimation();
    }
    //call this sequentially

    private IEnumerator loadingSceneAnimation()
    {
        // Only the last element gets the completion callback. With an empty array, max is -1,
        // nothing sets the flag and the wait never ends. Afterwards each element is reset and
        // moved back to its local origin, so the second round starts from the same place.
        bool isAnimationFinish = false;
        int max = m_loadingAnimation.Length - 1;
        for (int i = 0; i < m_loadingAnimation.Length; ++i)
        {
            if (i != max)
            {
                StartCoroutine(m_loadingAnimation[i].PlayAnimation("seq_loading"));
            }
            else
            {
                StartCoroutine(m_loadingAnimation[i].PlayAnimation("seq_loading", null, () =>
                {
                    isAnimationFinish = true;
                }));
            }
        }

        yield return new WaitUntil(() => isAnimationFinish);
        yield return new WaitForSeconds(0.3f);
        for (int i = 0; i < m_loadingAnimation.Length; ++i)
        {
            m_loadingAnimation[i].ResetAnim();
            m_loadingAnimation[i].GetComponent<RectTransform>().localPosition = Vector2.zero;
        }
        yield return new WaitForSeconds(0.2f);
        yield return null;
    }

    /// <summary>
    /// One iteration per jump. i is a slot number from 5 down to 1, and member arrays are read at
    /// i-1. The pendulum stop decides the outcome, the jump and scroll play, and the outcome is
    /// displayed. A single jump consumes one slot; all-for-one consumes all of them and ends the
    /// loop.
    /// </summary>
    private IEnumerator mainFlow()
    {

        yield return new WaitForEndOfFrame();
        for (int i = k_requiredMembers; i > 0; --i)
        {
            playAnimationIcon(i);
            StartCoroutine(m_referenceMember.PlayBlinkingAnimation(true));

            //start move
            yield return StartCoroutine(doStartMovePendulum());
            yield return StartCoroutine(flyQuote(i));
            yield return new WaitForEndOfFrame();


            // convertPendulumPosToBGpos also sets m_jumpResult and starts putInShop, so it must
            // run before playPressedEffect, which switches on that result.
            float curPosOfPendulum = m_pendulum.localPosition.x;
            float moveCanvasPos = convertPendulumPosToBGpos(curPosOfPendulum);
            yield return StartCoroutine(playPressedEffect());
            if (m_isOneForAll)
            {
                // With i at 0, addToResultList(0) adds every remaining member, getJumpResult(0)
                // speaks for m_members[0] and the label shows 0.
                i = 0;
                //Used all four member for jump
                yield return StartCoroutine(allForOneJump());

                changeFacialCry();
                jumpAnimation();
                addToResultList(i);
                StartCoroutine(moveUIsForJump());

                yield return StartCoroutine(doCanvasTo(moveCanvasPos));
                yield return StartCoroutine(allForOneExpand());


            }
            else
            {
                changeFacialCry();
                jumpAnimation();
                StartCoroutine(moveUIsForJump());

                yield return StartCoroutine(doCanvasTo(moveCanvasPos));

                resetAnimationIcon(i);

                // Moves m_flyMembers[i-1] into the success or fail list and nulls that slot, so
                // later all-for-one scans treat it as gone. It has to run before the decrement
                // below.
                addToResultList(i);

                // This extra decrement is undone before the loop's own --i, so one single jump uses
                // up one slot. After this, getJumpResult and the remaining-count label see the next
                // index.
                --i;
                // After two single jumps this is 2, which lowers allForOneJump's multiplier by
                // two.
                ++m_remainingAllForOneAmount;
            }



            // Not awaited; it waits 0.5 s itself before switching the face by outcome.
            StartCoroutine(changeFacial());

            //show the result
            StartCoroutine(getJumpResult(i));

            // After the first single jump, from i = 5, this shows 4; after the last one, from i =
            // 1, or after all-for-one, it shows 0.
            m_partyRemaining.text = i.ToString();
            // At 0 the UI is not reset for another jumper and i is not raised, so the loop
            // condition i > 0 fails and the result sequence follows.
            if (i != 0)
            {
                resetEffectAnimation();
                StartCoroutine(resetToInit());
                ++i;
            }
            yield return new WaitForEndOfFrame();

            //back to init cycle
        }

        //party end
        yield return StartCoroutine(resultBanner());
        yield return StartCoroutine(result());

        yield return null;
    }

    /// <summary>
    /// The pre-decrement turns slot number 1–5 into member index 0–4, and the next line uses the
    /// decremented value. The bubble shows for 0.5 s; its 0.2 s shrink is started and covered by
    /// the 0.3 s wait.
    /// </summary>
    private IEnumerator flyQuote(int _index)
    {
        string flyQ = m_members[--_index].GetFlyQuote();
        Debug.Log("successQ " + flyQ);
        displaySpeechBubble(m_members[_index].GetCharID(), ref flyQ);

        yield return new WaitForSeconds(0.5f);
        StartCoroutine(resetSpeechBubble());
        yield return new WaitForSeconds(0.3f);
        yield return null;
    }
    /// <summary>
    /// Picks a color tag and bubble sprite by id range: 1–5 → 0, 6–10 → 1, 11–15 → 2, 16–20 → 3,
    /// 21–25 → 4, 26–29 → 5, 30 → 6; e.g. id 27 uses sprite 5. Any other id leaves charIndex at -1,
    /// and indexing the sprite array with it throws.
    /// </summary>
    private void displaySpeechBubble(int _chaID, ref string _displayText)
    {
        int charIndex = -1;
        string karaMode = string.Empty;
        if (_chaID > 0 && _chaID <= 5)
        {
            karaMode = "<color=#f28a1c>";
            charIndex = 0;
        }
        else if (_chaID > 5 && _chaID <= 10)
        {
            karaMode = "<color=#db121c>";
            charIndex = 1;

        }
        else if (_chaID > 10 && _chaID <= 15)
        {
            karaMode = "<color=#b29b00>";
            charIndex = 2;
        }
        else if (_chaID > 15 && _chaID <= 20)
        {
            karaMode = "<color=#404bd2>";
            charIndex = 3;
        }
        else if (_chaID > 20 && _chaID <= 25)
        {
            karaMode = "<color=#4fac8e>";
            charIndex = 4;
        }
        else if (_chaID > 25 && _chaID <= 29)
        {
            karaMode = "<color=#7fa8a8>";
            charIndex = 5;
        }
        else if (_chaID == 30)
        {
            karaMode = "<color=#555eaa>";
            charIndex = 6;
        }

        m_speechBubble.sprite = m_mainHukidashi[charIndex];
        m_speechBubble.GetComponent<RectTransform>().DOScale(Vector2.one, 0.3f);
        // Strips every space character, then wraps the text in the chosen color tag and a closing
        // </color>, which Text renders when rich text is on.
        string modifiedText = _displayText.Replace(" ", string.Empty);
        string markingText = karaMode + modifiedText + "</color>";

        m_mainHukidashiText.text = markingText;
    }
    /// <summary>
    /// Multiplier = jumper count − single jumps done + 1; with four entries in m_allForOneJumpers
    /// and one single jump done, it is 4 − 1 + 1 = 4. The first non-null slot from the top is the
    /// trampoline jumper and is skipped; the others play their entrance.
    /// </summary>
    private IEnumerator allForOneJump()
    {
        m_pointMultiplier = m_allForOneJumpers.Count - m_remainingAllForOneAmount + 1;

        bool isinit = true;
        for (int i = k_requiredMembers - 1; i >= 0; --i)
        {
            if (m_flyMembers[i] != null)
            {
                if (isinit)
                {
                    isinit = false;
                    continue;
                }
                StartCoroutine(m_flyMembers[i].GetComponent<isoMainAnim>().PlayAnimation("seq_charaEntrance"));

            }
            // The wait runs for every index, null or not, so the coroutine always takes 5 × 0.3 +
            // 0.7 = 2.2 s.
            yield return new WaitForSeconds(0.3f);
        }

        yield return new WaitForSeconds(0.7f);

    }

    /// <summary>
    /// After the scroll, fades in every remaining member except the top one and slides each from a
    /// shared start point to the next X in k_cacheArrivePosAllForOne, with 0.2 s between slots.
    /// </summary>
    private IEnumerator allForOneExpand()
    {
        Vector2 pos = new Vector2(38, -220);
        bool isinit = true;
        for (int i = k_requiredMembers - 1; i >= 0; --i)
        {
            if (m_flyMembers[i] != null)
            {
                if (isinit)
                {
                    isinit = false;

                    continue;
                }

                // The move happens in the fade's OnStart, and each started fade advances
                // m_allForOnePosCounter, so members take successive X entries. At most four are
                // placed, matching the four entries.
                m_flyMembers[i].GetComponent<Image>().DOFade(1f, 0.2f).OnStart(() =>
                {
                    int w = i;
                    m_flyMembers[w].GetComponent<RectTransform>().DOLocalMove(pos, 0);
                    m_flyMembers[w].GetComponent<RectTransform>().DOLocalMoveX(k_cacheArrivePosAllForOne[m_allForOnePosCounter], 0.3f);
                    ++m_allForOnePosCounter;
                });

            }
            yield return new WaitForSeconds(0.2f);
        }

        yield return new WaitForSeconds(0.5f);

    }

    /// <summary>
    /// Clears m_canFly so the next pendulum loop runs, waits 2.5 s for the result display, shrinks
    /// the bubble, then plays the init clips. introNewChar starts when the push-button clip
    /// finishes, and the character's CanvasGroup is made opaque when its clip ends.
    /// </summary>
    private IEnumerator resetToInit()
    {
        m_canFly = false;
        yield return new WaitForSeconds(2.5f);

        yield return StartCoroutine(resetSpeechBubble());
        StartCoroutine(m_resetToInitAnim[0].PlayAnimation("clip_ui_init"));
        StartCoroutine(m_resetToInitAnim[1].PlayAnimation("clip_gageBY_init"));
        StartCoroutine(m_resetToInitAnim[2].PlayAnimation("clip_pushButton_init", () =>
        {
            StartCoroutine(introNewChar());
        }));
        StartCoroutine(m_resetToInitAnim[3].PlayAnimation("clip_background_init"));
        StartCoroutine(m_resetToInitAnim[4].PlayAnimation("clip_char_init", null, () =>
        {

            m_resetToInitAnim[4].GetComponent<CanvasGroup>().DOFade(1f, 0f);
        }));
        yield return null;
    }

    private IEnumerator resetSpeechBubble()
    {
        bool isFinish = false;
        Debug.Log("wtf is this called?");
        m_speechBubble.GetComponent<RectTransform>().DOScale(Vector2.zero, 0.2f).OnComplete(() =>
        {
            isFinish = true;
        });

        yield return new WaitUntil(() => isFinish);

        yield return null;
    }

    /// <summary>
    /// Restores the trampoline and character to the positions captured in Start and replays their
    /// entrance. The jump button becomes usable only after seq_trampoline completes, and the result
    /// banners are reset for the next jump.
    /// </summary>
    private IEnumerator introNewChar()
    {
        m_trampoline.localPosition = m_trampolineOrgPos;
        m_char.localPosition = m_charaOrgPos;

        StartCoroutine(m_startMainAnimation[7].PlayAnimation("clip_charaEntrance"));
        StartCoroutine(m_startMainAnimation[5].PlayAnimation("clip_trampoline"));
        StartCoroutine(m_startMainAnimation[6].PlayAnimation("seq_trampoline",
        null,
        () =>
        {
            m_buttonJump.interactable = true;
        }));

        for (int i = 0; i < m_jumpResultBannerAnimation.Length; ++i)
        {
            m_jumpResultBannerAnimation[i].ResetAnim();
        }

        yield return null;
    }

    /// <summary>
    /// Swings the pendulum each frame until m_canFly is set, reversing at ±325 local X. Translate
    /// moves by 2.5 world units per second, while the bounds are checked in local coordinates.
    /// </summary>
    private IEnumerator doStartMovePendulum()
    {
        bool right = true;
        float y = m_pendulum.localPosition.y;
        while (!m_canFly)
        {
            float movePosRight = m_pendulum.localPosition.x;
            if (right)
            {
                m_pendulum.Translate(Vector3.right * 2.5f * Time.deltaTime);
                if (m_pendulum.localPosition.x >= k_pendulumGuageParams[4])
                {
                    right = false;
                }
            }
            else
            {
                m_pendulum.Translate(Vector3.left * 2.5f * Time.deltaTime);
                if (m_pendulum.localPosition.x <= -k_pendulumGuageParams[4])
                {
                    right = true;
                }
            }
            yield return null;
        }

        // When the loop exits, m_canFly is already true, so this wait is satisfied at once.
        yield return new WaitUntil(() => m_canFly);
    }

    //control list

    private void addToResultList(int _index)
    {
        // Sorts jumpers into the success or fail list by m_jumpResult; late and really late both
        // count as fail.
        Debug.Log("current index " + _index);
        // Index 0 means all-for-one. Slots are added from 0 upward and the method stops at the
        // first null; after two single jumps, slots 3 and 4 are null, so slots 0–2 are added.
        // These slots are not nulled.
        if (_index == 0)
        {
            for (int i = 0; i < m_flyMembers.Length; ++i)
            {
                if (m_flyMembers[i] == null)
                {
                    return;

                }
                if (m_jumpResult == jumpResult.late
                || m_jumpResult == jumpResult.reallyLate)
                {
                    m_faillMembers.Add(m_flyMembers[i].gameObject);
                }
                else
                {
                    m_successMembers.Add(m_flyMembers[i].gameObject);
                }
            }
            return;
        }

        if (m_jumpResult == jumpResult.late
        || m_jumpResult == jumpResult.reallyLate)
        {
            // The pre-decrement maps slot number to array index, e.g. 5 → m_flyMembers[4]; the
            // nulling below uses the same decremented index.
            m_faillMembers.Add(m_flyMembers[--_index].gameObject);
        }
        else
        {
            m_successMembers.Add(m_flyMembers[--_index].gameObject);
        }
        m_flyMembers[_index] = null;
    }

    /// <summary>
    /// Arrive plays every pressed effect, late skips element 2, and really late plays only elements
    /// 0, 1 and 5, so the array needs at least six entries.
    /// </summary>
    private void playJustAnimation()
    {
        m_effectTitle.sprite = m_effectTitles[0];
        for (int i = 0; i < m_pressedEffectAnimation.Length; ++i)
        {
            StartCoroutine(m_pressedEffectAnimation[i].PlayAnimation("seq_Press"));
        }
    }

    private void playGoodAnimation()
    {
        m_effectTitle.sprite = m_effectTitles[1];
        for (int i = 0; i < m_pressedEffectAnimation.Length; ++i)
        {
            if (i == 2)
                continue;

            StartCoroutine(m_pressedEffectAnimation[i].PlayAnimation("seq_Press"));
        }
    }
    private void playBadAnimation()
    {
        m_effectTitle.sprite = m_effectTitles[2];
        StartCoroutine(m_pressedEffectAnimation[0].PlayAnimation("seq_Press"));
        StartCoroutine(m_pressedEffectAnimation[1].PlayAnimation("seq_Press"));

        StartCoroutine(m_pressedEffectAnimation[5].PlayAnimation("seq_Press"));
    }

    private void resetEffectAnimation()
    {
        for (int i = 0; i < m_pressedEffectAnimation.Length; ++i)
        {
            m_pressedEffectAnimation[i].ResetAnim();
        }
    }

    /// <summary>
    /// Shows the pressed-effect title and clips for the outcome just set, then holds 0.5 s. init
    /// plays nothing but still waits.
    /// </summary>
    private IEnumerator playPressedEffect()
    {
        switch (m_jumpResult)
        {
            case jumpResult.arrive:
                playJustAnimation();
                break;
            case jumpResult.late:
                playGoodAnimation();
                break;
            case jumpResult.reallyLate:
                playBadAnimation();
                break;
        }

        yield return new WaitForSeconds(0.5f);
    }


    [Header("Result")]
    [SerializeField]
    private GameObject m_resultBannerParent;

    [SerializeField]
    private isoMainAnim[] m_finishBanner;

    [SerializeField]
    private isoMainAnim m_finishBannerClip;

    [SerializeField]
    private isoMainAnim[] m_finishInit;

    [SerializeField]
    private isoMainAnim[] m_resultAnimation;


    /// <summary>
    /// After 2.5 s plays the finish banners and waits for the last one's callback, then the finish
    /// clip and init clips, waiting again for the last callback. Each array needs at least one
    /// entry, or its wait never ends.
    /// </summary>
    private IEnumerator resultBanner()
    {
        yield return new WaitForSeconds(2.5f);
        bool canContinue = false;
        int max = m_finishBanner.Length - 1;
        for (int i = 0; i < m_finishBanner.Length; ++i)
        {
            if (i != max)
            {
                StartCoroutine(m_finishBanner[i].PlayAnimation("seq_finishBanner"));
            }
            else
            {
                StartCoroutine(m_finishBanner[i].PlayAnimation("seq_finishBanner", null,
                () =>
                {
                    canContinue = true;
                }));
            }
        }

        yield return new WaitUntil(() => canContinue);
        yield return new WaitForSeconds(1f);

        canContinue = false;
        max = m_finishInit.Length - 1;
        StartCoroutine(m_finishBannerClip.PlayAnimation("clip_finish_Banner"));

        for (int i = 0; i < m_finishInit.Length; ++i)
        {
            if (i != max)
            {
                StartCoroutine(m_finishInit[i].PlayAnimation("seq_finishInit"));
            }
            else
            {
                StartCoroutine(m_finishInit[i].PlayAnimation("seq_finishInit", null,
                () =>
                {
                    canContinue = true;
                }));
            }
        }

        yield return new WaitUntil(() => canContinue);
        yield return new WaitForSeconds(1f);
        yield return null;
    }

    /// <summary>
    /// Base × multiplier, added to the running total; e.g. a late jump with base 50 and multiplier
    /// 3 adds 150.
    /// </summary>
    private int getScore(int _baseAmount)
    {
        Debug.Log("multiplier " + m_pointMultiplier);
        int score = _baseAmount * m_pointMultiplier;
        setScore(score);
        return score;
    }

    /// <summary>
    /// Adds to the total and shows it followed by a fixed suffix string.
    /// </summary>
    private void setScore(int _score)
    {
        m_currentScore += _score;

        m_currentScoreText.text = m_currentScore.ToString() + "　個枚";
    }

    /// <summary>
    /// Starts the result clip on every element without waiting for any of them.
    /// </summary>
    private IEnumerator result()
    {
        int max = m_resultAnimation.Length - 1;
        for (int i = 0; i < m_resultAnimation.Length; ++i)
        {
            StartCoroutine(m_resultAnimation[i].PlayAnimation("seq_result"));
        }

        yield return null;
    }

    /// <summary>
    /// After 0.7 s the background dips to Y -95 over 1 s and, 0.3 s after that, rises to 110 over
    /// 0.3 s, while X moves linearly to the target over 1.5 s. Only the X move gates the return, so
    /// the Y return (ending at 1.6 s) can still be running.
    /// </summary>
    private IEnumerator doCanvasTo(float _destination)
    {
        bool isAnimationFinished = false;
        yield return new WaitForSeconds(0.7f);
        m_background.DOLocalMoveY(-95, 1f).OnComplete(() =>
        {
            m_background.DOLocalMoveY(110, 0.3f).SetDelay(0.3f);
        });

        m_background.DOLocalMoveX(_destination, 1.5f).SetEase(Ease.Linear).OnComplete(() =>
        {
            isAnimationFinished = true;
        });

        yield return new WaitUntil(() => isAnimationFinished);
    }


    /// <summary>
    /// Splits the stop into side and band; e.g. X = -100 gives absolute value 100, band 1, left
    /// side. getArrivePos turns that into an outcome and scroll target.
    /// </summary>
    private float convertPendulumPosToBGpos(float _pendulumPos)
    {
        //convert pos to abs
        bool isPositive = _pendulumPos >= 0 ? true : false;
        float convertToAbsPos = Mathf.Abs(_pendulumPos);
        int stoppedID = 0;
        Debug.Log("convertToAbsPos " + convertToAbsPos);

        if (convertToAbsPos >= k_pendulumGuageParams[0]
            && convertToAbsPos < k_pendulumGuageParams[1])
        {
            stoppedID = 0;
        }
        else if (convertToAbsPos >= k_pendulumGuageParams[1]
            && convertToAbsPos < k_pendulumGuageParams[2])
        {
            stoppedID = 1;
        }
        else if (convertToAbsPos >= k_pendulumGuageParams[2]
            && convertToAbsPos < k_pendulumGuageParams[3])
        {
            stoppedID = 2;
        }
        else if (convertToAbsPos >= k_pendulumGuageParams[3]
            && convertToAbsPos < k_pendulumGuageParams[4])
        {
            stoppedID = 3;
        }

        return getArrivePos(stoppedID, isPositive);
    }

    /// <summary>
    /// After 7 s moves a marker image under the shop matching the landing. Band 3 moves nothing.
    /// Band 1 left → shop 0, band 0 left → 1, band 0 right → 2, band 1 right → 3; band 2 keeps the
    /// default shop 0.
    /// </summary>
    private IEnumerator putInShop(int _stoppedID, bool _isRight)
    {

        if (_stoppedID == 3)
            yield break;

        int shopID = 0;

        if (_stoppedID == 1
            && !_isRight)
        {
            shopID = 0;
        }
        else if (_stoppedID == 0
            && !_isRight)
        {
            shopID = 1;
        }
        else if (_stoppedID == 0
            && _isRight)
        {
            shopID = 2;
        }
        else if (_stoppedID == 1
            && _isRight)
        {
            shopID = 3;
        }

        // Finds the highest non-null fly slot; the value is only logged.
        int jumperId = 0;
        for (int i = k_requiredMembers - 1; i >= 0; --i)
        {
            if (m_flyMembers[i] != null)
            {
                jumperId = i;
                break;
            }
        }
        Debug.Log("jumper ID " + jumperId);


        yield return new WaitForSeconds(7f);

        // The index is read after the 7 s wait, so it reflects m_remainingAllForOneAmount at that
        // moment, not at the time of the jump.
        m_currentlyInShop[m_remainingAllForOneAmount].transform.SetParent(m_shops[shopID].transform);

        yield return null;
    }

    /// <summary>
    /// Bands 2–3 are really late. For bands 0–1, arrive when band and side match the goal's gauge
    /// mark, otherwise late, and both scroll to the shop that band and side point at. E.g. band 1
    /// on the left is arrive for goal 0 (X -12) and late for goal 2 (also -12).
    /// </summary>
    private float getArrivePos(int _stoppedID, bool _isRight)
    {
        Debug.Log("stopped ID " + _stoppedID + "  " + _isRight);
        StartCoroutine(putInShop(_stoppedID, _isRight));

        if (_stoppedID > 1)
        {
            m_jumpResult = jumpResult.reallyLate;
            return !_isRight ? k_backgroundReallyLateToPos[0] : k_backgroundReallyLateToPos[1];
        }
        else if (m_goalID == 0
            && !_isRight
            && _stoppedID == 1)
        {
            m_jumpResult = jumpResult.arrive;
            return k_backgroundGoalMoveToPos[0];
        }
        else if (m_goalID == 1
            && !_isRight
            && _stoppedID == 0)
        {
            m_jumpResult = jumpResult.arrive;
            return k_backgroundGoalMoveToPos[1];
        }
        else if (m_goalID == 2
            && _isRight
            && _stoppedID == 0)
        {
            m_jumpResult = jumpResult.arrive;
            return k_backgroundGoalMoveToPos[2];
        }
        else if (m_goalID == 3
            && _isRight
            && _stoppedID == 1)
        {
            m_jumpResult = jumpResult.arrive;
            return k_backgroundGoalMoveToPos[3];
        }
        else
        {
            m_jumpResult = jumpResult.late;
            if (!_isRight && _stoppedID == 1)
            {
                return k_backgroundGoalMoveToPos[0];
            }
            else if (!_isRight && _stoppedID == 0)
            {
                return k_backgroundGoalMoveToPos[1];
            }
            else if (_isRight && _stoppedID == 0)
            {
                return k_backgroundGoalMoveToPos[2];
            }
            else if (_isRight && _stoppedID == 1)
            {
                return k_backgroundGoalMoveToPos[3];
            }

        }

        return 0;
    }

    /// <summary>
    /// Set in SetShop to 0, 1 or 2. It indexes the shop, gauge and background tables.
    /// </summary>
    private int m_goalID;
    /// <summary>
    /// Index into k_cacheArrivePosAllForOne, advanced once for each member allForOneExpand places.
    /// </summary>
    private int m_allForOnePosCounter;

    /// <summary>
    /// Moves the gauge mark at once to the pendulum X that counts as arrival for the given goal.
    /// </summary>
    private void setGoalGuage(int _id)
    {
        float pos = k_cachePendulumPos[_id];
        m_goalGuageMark.DOLocalMoveX(pos, 0);
    }


    private jumpResult m_jumpResult = jumpResult.init;


    [Header("Jump")]
    [SerializeField]
    private Sprite[] m_jumpBannerArrive;
    [SerializeField]
    private Sprite[] m_jumpBannerLate;
    [SerializeField]
    private Sprite[] m_jumpBannerReallyLate;
    /// <summary>
    /// Result banner images. The result methods fill six of them, so at least six are needed.
    /// </summary>
    [SerializeField]
    private Image[] m_jumpRef;
    [SerializeField]
    private isoMainAnim[] m_jumpResultBannerAnimation;
    [SerializeField]
    private Button m_buttonJump;


    /// <summary>
    /// _index is the member index 0–4 after mainFlow's adjustment, the same member that flyQuote
    /// spoke for; all-for-one passes 0.
    /// </summary>
    private IEnumerator getJumpResult(int _index)
    {
        switch (m_jumpResult)
        {
            case jumpResult.arrive:
                successJumpResult(ref _index);
                break;
            case jumpResult.late:
                lateJumpResult(ref _index);
                break;
            case jumpResult.reallyLate:
                reallyLateJumpResult(ref _index);
                break;
        }

        yield return null;
    }

    private IEnumerator successSpeechCharacter(int _index)
    {
        yield return new WaitForSeconds(1f);
        string successQ = m_members[_index].GetArriveQuote(jumpResult.arrive);
        Debug.Log("successQ " + successQ);
        displaySpeechBubble(m_members[_index].GetCharID(), ref successQ);

    }
    private void successJumpResult(ref int _index)
    {
        StartCoroutine(successSpeechCharacter(_index));
        setDisplayAmount(m_arriveAmount);

        m_jumpRef[0].sprite = m_jumpBannerArrive[1];
        m_jumpRef[1].sprite = m_jumpBannerArrive[1];
        m_jumpRef[2].sprite = m_jumpBannerArrive[1];
        m_jumpRef[3].sprite = m_jumpBannerArrive[0];
        m_jumpRef[4].sprite = m_jumpBannerArrive[0];
        m_jumpRef[5].sprite = m_jumpBannerArrive[2];

        playJumpResultAnimation();
    }

    private IEnumerator lateSpeechCharacter(int _index)
    {
        yield return new WaitForSeconds(1f);
        string lateQ = m_members[_index].GetArriveQuote(jumpResult.late);
        Debug.Log("late Q " + lateQ);
        displaySpeechBubble(m_members[_index].GetCharID(), ref lateQ);
    }

    private void lateJumpResult(ref int _index)
    {
        StartCoroutine(lateSpeechCharacter(_index));
        setDisplayAmount(m_lateAmount);

        m_jumpRef[0].sprite = m_jumpBannerLate[1];
        m_jumpRef[1].sprite = m_jumpBannerLate[1];
        m_jumpRef[2].sprite = m_jumpBannerLate[1];
        m_jumpRef[3].sprite = m_jumpBannerLate[0];
        m_jumpRef[4].sprite = m_jumpBannerLate[0];
        m_jumpRef[5].sprite = m_jumpBannerLate[2];

        playJumpResultAnimation();
    }

    private IEnumerator reallylateSpeechCharacter(int _index)
    {
        yield return new WaitForSeconds(1f);
        string reallylateQ = m_members[_index].GetArriveQuote(jumpResult.reallyLate);
        Debug.Log("reallylateQ " + reallylateQ);
        displaySpeechBubble(m_members[_index].GetCharID(), ref reallylateQ);
    }
    private void reallyLateJumpResult(ref int _index)
    {
        StartCoroutine(reallylateSpeechCharacter(_index));

        setDisplayAmount(m_reallyLateAmount);

        m_jumpRef[0].sprite = m_jumpBannerReallyLate[1];
        m_jumpRef[1].sprite = m_jumpBannerReallyLate[1];
        m_jumpRef[2].sprite = m_jumpBannerReallyLate[1];
        m_jumpRef[3].sprite = m_jumpBannerReallyLate[0];
        m_jumpRef[4].sprite = m_jumpBannerReallyLate[0];
        m_jumpRef[5].sprite = m_jumpBannerReallyLate[2];

        playJumpResultAnimation();
    }

    private void playJumpResultAnimation()
    {
        for (int i = 0; i < m_jumpResultBannerAnimation.Length; ++i)
        {
            StartCoroutine(m_jumpResultBannerAnimation[i].PlayAnimation("seq_jumpResult"));
        }
    }

    /// <summary>
    /// Raises the currency popup 100 units over 1 s, fading in over 0.2 s and out over 0.8 s, then
    /// snaps it back to its resting position. The label is set immediately, and getScore adds to
    /// the total as a side effect, so each call here scores the jump.
    /// </summary>
    private void setDisplayAmount(int _amount)
    {
        m_eventCurrency.DOLocalMoveY(m_eventCurrencyOGPos.y + 100, 1f, false).OnStart(() =>
        {
            m_eventCurrency.GetComponent<CanvasGroup>().DOFade(1f, 0.2f).OnComplete(() =>
            {
                m_eventCurrency.GetComponent<CanvasGroup>().DOFade(0f, 0.8f);
            });
        }).OnComplete(() =>
        {
            m_eventCurrency.DOLocalMove(m_eventCurrencyOGPos, 0, false);
        });

        m_currencyAmount.text = "+　" + getScore(_amount).ToString();
    }

    [Header("Emotion")]
    [SerializeField]
    private PuReEmotion m_emotions;

    [Header("fly members")]
    [SerializeField]
    private afterPartyMember[] m_flyMembers;

    /// <summary>
    /// The character on the trampoline whose face changeFacial and the changeFacial* helpers
    /// switch.
    /// </summary>
    [SerializeField]
    private afterPartyMember m_referenceMember;

    /// <summary>
    /// Waits 0.5 s, then stops the blinking and plays the happy, cry or angry face together with
    /// the matching emotion effect; init changes nothing.
    /// </summary>
    private IEnumerator changeFacial()
    {
        yield return new WaitForSeconds(0.5f);
        switch (m_jumpResult)
        {
            case jumpResult.arrive:
                playHappyEmotion();
                break;
            case jumpResult.late:
                playCryEmotion();
                break;
            case jumpResult.reallyLate:
                playAngryEmotion();
                break;
        }

    }

    private void playHappyEmotion()
    {
        changeFacialHappy();
        m_emotions.PlayHappy();
    }

    private void changeFacialHappy()
    {
        StartCoroutine(m_referenceMember.PlayBlinkingAnimation(false));
        StartCoroutine(m_referenceMember.playSmileAnimation());
    }

    private void playCryEmotion()
    {
        changeFacialCry();
        m_emotions.PlayShock();
    }

    /// <summary>
    /// mainFlow calls this before every jump; changeFacial later replaces the face according to the
    /// outcome.
    /// </summary>
    private void changeFacialCry()
    {
        StartCoroutine(m_referenceMember.PlayBlinkingAnimation(false));
        StartCoroutine(m_referenceMember.playCryAnimation());
    }

    private void playAngryEmotion()
    {
        changeAngryCry();
        m_emotions.PlayAngry();
    }

    private void changeAngryCry()
    {
        StartCoroutine(m_referenceMember.PlayBlinkingAnimation(false));
        StartCoroutine(m_referenceMember.playAngryAnimation());
    }
    #endregion
}
