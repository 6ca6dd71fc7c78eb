/*
 * Runs the scout (gacha) screen: it reads player currency, ticket counts and gacha tables from the
 * shared TakeData, builds one tab per usable gacha title with its buttons, loads every needed
 * sprite in one batch, and then either builds the tab UI or the tutorial unit picker. Tapping a
 * button checks cost against what the player holds and opens a confirm or shortage window.
 * Confirming calls the gacha start API and moves to the GachaEffect scene. Static fields carry the
 * selected tab and a show-result flag across that scene change, so when this scene loads again
 * Start reopens the same tab and shows the draw result on top.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using AudioSystem;
using UnityEngine.UI;
using Data;
using V2Load;
using fentaNor;
using UnityEngine.Events;
using UnityEngine.SceneManagement;


public class ScoutSceneManager : MonoBehaviour
{
    /// <summary>
    /// Static so it survives the trip to GachaEffect and back; ChangeScene sets it, and Start
    /// clears it once the result window has opened.
    /// </summary>
    public static bool isDispResult = false;                        //結果を表示するか

    /// <summary>
    /// Set from step-privilege code 1 during DoAPI_GachaStartCo; when non-null after returning,
    /// Start also opens the present popup and then clears it.
    /// </summary>
    static int? presentsGroupID = null;
    public static ScoutSceneManager Instance;


    //変数
    Data.TotalDataTake takeData;
    [SerializeField] ScoutGachaResultDisplayer GachaResultWindow;
    [SerializeField] PlayerRankController rank_controller;

    [SerializeField] Image gacha_title_base_img;

    [SerializeField] WebViewInitializer webView = null;
    [SerializeField] GameObject shousai_button = null;

    bool isTutorial = false;
    bool end_load = false;                                          //画像がセットし終わったか
    bool reset_gacha_title = false;                                 //次に戻った際に先頭のタブを持ってくるかどうか

    [SerializeField] private ScoutPopUpWindow window = null;
    [SerializeField] private Text musyo_star_text = null;
    [SerializeField] private Text yusyo_star_text = null;
    [SerializeField] private Text other_money_text = null;
    [SerializeField] private Image money_banner_image = null;
    [SerializeField] private GameObject musyo_star_go = null;
    [SerializeField] private GameObject yusyo_star_go = null;
    [SerializeField] private GameObject other_money_go = null;
    [SerializeField] private GameObject GachaTabPrefab = null;
    [SerializeField] private Transform ScrollViewParent = null;
    [SerializeField] private Image bg_image = null;
    [SerializeField] private Image kyara_image = null;
    [SerializeField] private Image postcard_image;
    [SerializeField] private Image detail_image;
    [SerializeField] private ScoutButton[] scout_gacha_buttons = null;

    List<string> necessarySprites = new List<string>();
    Dictionary<int, int> gachaTicketDict = new Dictionary<int, int>();
    Dictionary<int, int> itemCodeTypePossDict = new Dictionary<int, int>();                     //ガチャボタンに表示する所持アイテムの個数
    Dictionary<int, ScoutTab> tab_dict = new Dictionary<int, ScoutTab>();
    readonly Vector3 tab_child_fade_pos = new Vector3(0, 23, 0);

    public struct GachaTabInfo
    {
        public int id;
        public bool isActive;
        public bool isNew;
        public Sprite tab_spr;
        public Sprite bg_sprite;
        public Sprite kyara_sprite;
        public Sprite postcard_sprite;
        public Sprite detail_sprite;
        public string tab_sprite_name;
        public string bg_sprite_name;
        public string kyara_sprite_name;
        public string postcard_sprite_name;
        public string detail_sprite_name;                          //imageのファイル名保持用
        public TabButton[] button;
    }

    public struct TabButton
    {
        public int gacha_id;
        public Sprite sprite;
        public Sprite detail_spr;
        public string sprite_name;                              //imageのファイル名用
        public string detail_spr_name;                          //詳細画像のファイル名用
        public int cost_id;
        public int cost_type_code;
        public int cost_count;
        public int scout_num;
        public int limit_count;
        public bool isActive;
    }

    /// <summary>
    /// Singleton guard: the first instance becomes Instance and any later one is destroyed.
    /// </summary>
    private ScoutSceneManager()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(this);
        }
    }

    #region 【開始処理】Start()

    /// <summary>
    /// Start's order matters. StartSystem fills tab_info and begins the sprite load. The result
    /// branch then waits for end_load, which InitializeScoutTab sets, before it reads tab_info for
    /// the result window.
    /// </summary>
    IEnumerator Start()
    {
        //BGM
        V2ResourceManager.Instance.GetObject("gacha1_bgm", delegate (UnityEngine.Object obj)
        {
            AudioManager.Instance.PlayBgm((AudioClip)obj, false);
        }, loadPerm: true);

        // Tutorial stage 3 builds the tutorial picker through StartSystem; stage 4 (written by
        // ChangeScene) skips it and only shows the draw result.
        int tutorialver = PlayerPrefs.GetInt("tutorial");
        if (tutorialver == 3 || tutorialver == 4)
        {
            isTutorial = true;
        }

        takeData = TotalDataManager.Instance.TakeData;

        // needCardApi is true only when this load comes back from GachaEffect; InitializeScoutTab
        // uses it to reselect the saved tab, and ChangeScene uses it to ask for a card list
        // refresh.
        needCardApi = isDispResult;
        if (!isTutorial || (isTutorial && tutorialver == 3))
        {
            yield return StartCoroutine(StartSystem());
        }

        if (isDispResult)
        {
            yield return StartCoroutine(rank_controller.UpdateUserRankShortNotCallAPI());
            if (!isTutorial)
            {
                // Non-tutorial runs wait here until InitializeScoutTab has finished, so tab_info
                // sprites and buttons exist before the result window uses them.
                while (!end_load)
                {
                    yield return null;
                }
            }

            var dummy = (TabButton[])null;
            // The saved tab's buttons go to the result window only if the saved index still points
            // at a title with the same id and GetAllInfos did not reset the selection; otherwise
            // the window gets null.
            if (!isTutorial && tab_info != null && tab_info.Length > actual_tab_index && !reset_gacha_title && tab_info[actual_tab_index].id == actual_tab_id)
            {
                dummy = tab_info[actual_tab_index].button;
            }
            GachaResultWindow.Load(presentsGroupID);
            // Result card icons and frames must be loaded before the displayer opens, so the open,
            // the popup, the static resets and the curtain fade all run in the load callback.
            LoadIconSprite(() =>
            {
                GachaResultWindow.OpenDisplayer(dummy, isTutorial);

                if (presentsGroupID != null)
                {
                    GachaResultWindow.OpenPresentPopup();
                }

                isDispResult = false;
                presentsGroupID = null;
                LoadSceneDataManager.Instance.FadeCurtainOut();
            });

        }
    }
    #endregion

    #region API通信 ＆ シーン移動処理
    //####################################################
    //  APIを呼ぶ処理＆シーン移動処理

    public void TapScoutButton(int Index)
    {
        // Goes straight to CheckButtonInfo, which validates the index and opens the right window.
        CheckButtonInfo(Index);
    }

    IEnumerator DoAPI_GachaStartCo()
    {
        // Uses the tab and button picked by ChangeTab and CheckButtonInfo (or SelectTutorialUnit
        // in the tutorial), so one of them must run first.
        int gachaTitleId = tab_info[actual_tab_index].id;
        int gachaId = tab_info[actual_tab_index].button[actual_button_index].gacha_id;
        Debug.Log("gachaTitleId:" + gachaTitleId);
        Debug.Log("gachaId:" + gachaId);
        yield return StartCoroutine(GachaDataManager.Instance.CallGachaStartAPI(gachaTitleId, gachaId, null));

        //ガチャ結果にプレゼント入ってればダイスの数などを表示する
        int stepGroupID = takeData.TakeInt("GachaTableData", "GachaStepGroupID", gachaId.ToString());
        // Step gachas cycle through their step rows; for example, 5 steps and a TotalGachaCount of
        // 7 give stepIndex 7 % 5 + 1 = 3.
        if (stepGroupID >= 1)
        {
            var stepCount = TotalDataManager.Instance.Table_Gacha_Steps.GetGachaStepDataCountByGroupID(stepGroupID);
            int totalGachaCount = takeData.TakeInt("GachaListInfo", "TotalGachaCount", gachaId.ToString());
            var stepIndex = totalGachaCount % stepCount + 1;        //今回のガチャが何回目にあたるか
            var stepType = takeData.TakeInt("GachaStepTableData", "StepPrivilegeCode", stepIndex.ToString());

            // Only step-privilege code 1 sets presentsGroupID; other codes leave it null.
            if (stepType == 1)
            {
                presentsGroupID = takeData.TakeInt("GachaStepTableData", "StepPrivilegePRM1", stepIndex.ToString());
            }
        }

        // The scene changes only when the API left no error code; otherwise the player stays on
        // this screen.
        if (ErrorManager.Instance.APIErrorCode == 0)
        {
            SceneChange_GoGacha();
        }
        yield return null;
    }

    /// <summary>
    /// ホームへ
    /// </summary>
    public void SceneChange_GoHome()
    {
        ChangeScene("Home");
    }

    /// <summary>
    /// ガチャ結果へ
    /// </summary>
    public void SceneChange_GoGacha()
    {
        ChangeScene("GachaEffect");
    }

    /// <summary>
    /// 寮へ
    /// </summary>
    public void SceneChange_GoDorm()
    {
        ChangeScene("Dorm");
    }
    #endregion

    //############################################
    #region 【処理実行系処理】

    IEnumerator StartSystem()
    {
        // GetAllInfos must finish first because it fills necessarySprites; the batch load then
        // calls InitializeScoutTab or KyaraTutorialSelect once every listed sprite is ready.
        yield return StartCoroutine(GetAllInfos());
        if (!isTutorial)
        {
            V2ResourceManager.Instance.LoadAllSpritesbyList(
                0,
                necessarySprites,
                InitializeScoutTab,
                false
            );
        }
        else
        {
            V2ResourceManager.Instance.LoadAllSpritesbyList(
                0,
                necessarySprites,
                KyaraTutorialSelect,
                false
            );
        }
    }

    /// <summary>
    /// 星の個数を更新
    /// </summary>
    public void RefreshStar()
    {
        // Overwrites keys 3–5 through the indexer, so it can run any number of times after
        // GetAllInfos has created them. The two labels get the Free and Paid values, as in
        // GetAllInfos.
        var musyo_star = takeData.TakeInt("PlayerBasicInfo", "Money3");
        var yusyo_star = takeData.TakeInt("PlayerBasicInfo", "Money3Paid");
        var everyday_star = takeData.TakeInt("PlayerBasicInfo", "Money3Free");
        itemCodeTypePossDict[3] = musyo_star;
        itemCodeTypePossDict[4] = yusyo_star;
        itemCodeTypePossDict[5] = everyday_star;
        musyo_star_text.text = everyday_star.ToString();
        yusyo_star_text.text = yusyo_star.ToString();
    }


    #endregion


    /// <summary>
    /// Builds all the data the screen needs. It fills the currency and ticket dictionaries, queues
    /// sprite names, and turns each gacha title into a GachaTabInfo, dropping disabled titles and
    /// titles without tickets, then stores the kept ones in tab_info.
    /// </summary>
    IEnumerator GetAllInfos()
    {
        int Money1 = takeData.TakeInt("PlayerBasicInfo", "Money1");
        int Money2 = takeData.TakeInt("PlayerBasicInfo", "Money2");
        int Money3 = takeData.TakeInt("PlayerBasicInfo", "Money3");
        int Money3Paid = takeData.TakeInt("PlayerBasicInfo", "Money3Paid");
        int Money3Free = takeData.TakeInt("PlayerBasicInfo", "Money3Free");
        // Add throws on duplicate keys, so this method can only run once per instance; keys 1–5
        // are the cost type codes that buttons look up later.
        itemCodeTypePossDict.Add(1, Money1);
        itemCodeTypePossDict.Add(2, Money2);
        itemCodeTypePossDict.Add(3, Money3);
        itemCodeTypePossDict.Add(4, Money3Paid);
        itemCodeTypePossDict.Add(5, Money3Free);
        musyo_star_text.text = Money3Free.ToString();
        yusyo_star_text.text = Money3Paid.ToString();

        // The two sprite sets are mutually exclusive: shop banners and money icons for the normal
        // screen, five unit pictures and backgrounds for the tutorial picker.
        if (!isTutorial)
        {
            necessarySprites.Add("gacha_money_1");
            necessarySprites.Add("gacha_money_3");

            necessarySprites.Add("gacha_money_40001");
            necessarySprites.Add("gacha_money_40002");
            necessarySprites.Add("gacha_money_40003");

            necessarySprites.Add("gacha_base");
        }
        else
        {
            necessarySprites.Add("tutorial_unit_select_1");
            necessarySprites.Add("tutorial_unit_select_2");
            necessarySprites.Add("tutorial_unit_select_3");
            necessarySprites.Add("tutorial_unit_select_4");
            necessarySprites.Add("tutorial_unit_select_5");

            necessarySprites.Add("download_unit_bg_1");
            necessarySprites.Add("download_unit_bg_2");
            necessarySprites.Add("download_unit_bg_3");
            necessarySprites.Add("download_unit_bg_4");
            necessarySprites.Add("download_unit_bg_5");
        }


        var itemInfoCount = takeData.TakeInt("ItemInfo", "MyItemCount");
        for (int i = 0; i < itemInfoCount; i++)
        {
            int itemID = takeData.TakeInt("ItemInfo", "ItemID", i.ToString());
            // Only item IDs from 40000 to 49999 are kept as gacha tickets; later code looks them
            // up by a button's cost_id when its cost_type_code is 6.
            if (40000 <= itemID && itemID <= 49999)
            {
                int possessionCount = takeData.TakeInt("ItemInfo", "PossessionCount", itemID.ToString());
                gachaTicketDict.Add(itemID, possessionCount);
            }
        }

        yield return null;

        //API通信
        int gachaTitleIdCountInfo = takeData.TakeInt("GachaListTotalInfo", "GachaTitleIDCount");
        if (gachaTitleIdCountInfo > 0)
        {
            //タブのInfoをセットする
            //TabInfoとtab_dictの生成

            bool there_is_tab = false;
            List<GachaTabInfo> tempList = new List<GachaTabInfo>();
            for (int i = 0; i < gachaTitleIdCountInfo; i++)
            {
                // Each title is wrapped on its own, so a data error in one title is logged and
                // only that title is left out.
                try
                {
                    int gachaTitleId = takeData.TakeInt("GachaListTotalInfo", "GachaTitleID", i.ToString());
                    string gacha_title = gachaTitleId.ToString();

                    // The tutorial sees only title 100001, and the normal screen sees every title
                    // except it.
                    if (isTutorial && gachaTitleId != 100001) continue;
                    else if (!isTutorial && gachaTitleId == 100001) continue;

                    GachaTabInfo t_info = new GachaTabInfo();
                    t_info.id = gachaTitleId;
                    t_info.isActive = true;
                    t_info.isNew = true;
                    t_info.tab_spr = null;
                    // Only names are stored here; InitializeScoutTab turns them into sprites after
                    // the batch load. Suffixes _1 to _4 feed the bg, kyara, postcard and detail
                    // images.
                    t_info.tab_sprite_name = "gacha_banner_" + gacha_title;
                    t_info.bg_sprite = null;
                    t_info.bg_sprite_name = "gacha_background_" + gacha_title + "_1";
                    t_info.kyara_sprite = null;
                    t_info.kyara_sprite_name = "gacha_background_" + gacha_title + "_2";
                    t_info.postcard_sprite_name = "gacha_background_" + gacha_title + "_3";
                    t_info.detail_sprite = null;
                    t_info.detail_sprite_name = "gacha_background_" + gacha_title + "_4";

                    int t_id_status = takeData.TakeInt("GachaTitleTableData", "Status", gacha_title);
                    if (t_id_status == 0)
                    {
                        t_info.isActive = false;
                        // A disabled title stops filling its buttons and is not added to the list;
                        // continue only leaves this title, the outer loop goes on to the next one.
                        continue;
                    }
                    // This count sizes the button array, and it also bounds the per-button loop
                    // below.
                    int gachaCountByTitleIDCount = takeData.TakeInt("GachaListTotalInfo", "GachaCountByTitleID", gacha_title);  //GachaTitleごとのガチャ回数

                    t_info.button = new TabButton[gachaCountByTitleIDCount];

                    for (int gacha_btn_no = 0; gacha_btn_no < gachaCountByTitleIDCount; gacha_btn_no++)
                    {
                        //GachaTitleIDに対するGachaIDを取得
                        int gachaID = takeData.TakeInt("GachaListTotalInfo", "GachaID", gacha_title, gacha_btn_no.ToString());   //gacha_btn_1:0,gacha_btn_2:1, 1：0, 2:1

                        string gachaID_str = gachaID.ToString();

                        int TotalGachaCount = takeData.TakeInt("GachaListInfo", "TotalGachaCount", gachaID_str);
                        int TodayGachaCount = takeData.TakeInt("GachaListInfo", "TodayGachaCount", gachaID_str);

                        // SequenceNo is 1-based and picks the button slot. If it would fall
                        // outside the array, the loop index is used instead; for example, 2
                        // buttons and SequenceNo 5 give 4, which is replaced by gacha_btn_no.
                        int gacha_id = takeData.TakeInt("GachaTableData", "GachaID", gachaID_str);
                        int sq_no = takeData.TakeInt("GachaTableData", "SequenceNo", gachaID_str);
                        sq_no--;
                        if (sq_no >= gachaCountByTitleIDCount) sq_no = gacha_btn_no;
                        int gacha_status = takeData.TakeInt("GachaTableData", "Status", gachaID_str);
                        int gacha_cost_count = takeData.TakeInt("GachaTableData", "CostCount", gachaID_str);
                        int gacha_limit_count = takeData.TakeInt("GachaTableData", "LimitCount", gachaID_str);
                        int todayLimitCount = takeData.TakeInt("GachaTableData", "TodayLimitCount", gachaID_str);
                        int gacha_cost_type_code = takeData.TakeInt("GachaTableData", "CostTypeCode", gachaID_str);
                        int gacha_cost_id = takeData.TakeInt("GachaTableData", "CostID", gachaID_str);
                        int gacha_scout_num = takeData.TakeInt("GachaTableData", "ReturnCount", gachaID_str);
                        string gacha_detail_spr_name = takeData.Take("GachaTableData", "AddedFileName", gachaID_str);

                        int gachaStepGroupID = takeData.TakeInt("GachaTableData", "GachaStepGroupID", gachaID_str);
                        // For step gachas the current step can cut the cost and replace the detail
                        // image name.
                        if (gachaStepGroupID >= 1)
                        {
                            var stepCount = TotalDataManager.Instance.Table_Gacha_Steps.GetGachaStepDataCountByGroupID(gachaStepGroupID);
                            var stepIndex = TotalGachaCount % stepCount + 1;        //今回のガチャが何回目にあたるか
                            var stepType = takeData.TakeInt("GachaStepTableData", "StepPrivilegeCode", stepIndex.ToString());
                            if (stepType == 3)        //討伐時間短縮の場合
                            {
                                var value = takeData.TakeInt("GachaStepTableData", "StepPrivilegePRM1", stepIndex.ToString());
                                if (value != int.MinValue)
                                {
                                    // Percentage discount with integer division; cost 300 at 20
                                    // gives 300 - 60 = 240, and cost 150 at 33 gives 150 - 49 =
                                    // 101. The int.MinValue check skips a missing value.
                                    gacha_cost_count -= (gacha_cost_count * value) / 100;
                                }
                            }

                            gacha_detail_spr_name = takeData.Take("GachaStepTableData", "AddedFilename", stepIndex.ToString());
                        }

                        //gacha_cost_type_codeが6の時は、チケットを1枚も持っていない時点でガチャ表示をしない
                        if (gacha_cost_type_code == 6)
                        {
                            if (gachaTicketDict.ContainsKey(gacha_cost_id))
                            {
                                if (gachaTicketDict[gacha_cost_id] <= 0)
                                {
                                    Debug.Log("gachaTitleId：" + gacha_title + ", ガチャチケ不足。枚数：" + gachaTicketDict[gacha_cost_id]);
                                    t_info.isActive = false;
                                    // break ends this title's button loop, and because isActive is
                                    // now false the title is not added below.
                                    break;
                                }
                                else
                                {
                                    Debug.Log("gachaTitleId：" + gacha_title + ", ガチャチケ足りている" + gachaTicketDict[gacha_cost_id]);
                                    // The ticket's banner and icon are queued only when at least
                                    // one is held; UpdateViewButton and GetGachaTicketSprite
                                    // request these names.
                                    necessarySprites.Add("gacha_money_" + gacha_cost_id);                               //ガチャチケ
                                    necessarySprites.Add("gacha_icon_" + gacha_cost_id);
                                }
                            }
                            else
                            {
                                Debug.Log("gachaTitleId：" + gacha_title + ", ガチャチケ自体持ってない");
                                t_info.isActive = false;
                                break;
                            }
                        }

                        // isNew stays true only if no button of the title has ever been drawn,
                        // today or in total.
                        if (TotalGachaCount > 0 || TodayGachaCount > 0)     //どっちかが0より大きければ、もう回してる
                        {
                            t_info.isNew = false;
                        }

                        // A limit of 0 means no limit; for example, todayLimitCount 1 with
                        // TodayGachaCount 1 turns the button off.
                        if ((todayLimitCount > 0 && TodayGachaCount >= todayLimitCount) || (gacha_limit_count > 0 && TotalGachaCount >= gacha_limit_count))          //どっちかが0より大きく、合計で 回数超えてたら非アクティブ
                        {
                            gacha_status = 0;
                        }

                        // Only codes 1 and 2 are checked against holdings here. Tickets are
                        // checked in InitializeScoutTab, and codes 3–5 at tap time in
                        // CheckButtonInfo.
                        if (gacha_cost_type_code == 1 || gacha_cost_type_code == 2)         //お金やメダルだけここで非アクティブにしたろ
                        {
                            if (itemCodeTypePossDict[gacha_cost_type_code] < gacha_cost_count)
                            {
                                gacha_status = 0;
                            }
                        }

                        // The stored limit_count is the larger of the two limits, e.g. today 3 and
                        // total 0 gives 3.
                        if (todayLimitCount > gacha_limit_count) gacha_limit_count = todayLimitCount;

                        // A detail name of empty or "なし" means no detail image, so nothing is
                        // queued; the tutorial loads no detail images.
                        if (!isTutorial && !string.IsNullOrEmpty(gacha_detail_spr_name) && gacha_detail_spr_name != "なし")
                        {
                            necessarySprites.Add(gacha_detail_spr_name);
                        }

                        t_info.button[sq_no].gacha_id = gacha_id;
                        t_info.button[sq_no].detail_spr_name = gacha_detail_spr_name;
                        t_info.button[sq_no].cost_id = gacha_cost_id;
                        t_info.button[sq_no].cost_type_code = gacha_cost_type_code;
                        t_info.button[sq_no].cost_count = gacha_cost_count;
                        t_info.button[sq_no].scout_num = gacha_scout_num;
                        t_info.button[sq_no].limit_count = gacha_limit_count;
                        // Only status 1 makes the button active; any limit or money check above
                        // that set status to 0 turns it off.
                        t_info.button[sq_no].isActive = gacha_status == 1 ? true : false;
                    }

                    // Only active titles reach tab_info; there_is_tab records whether the tab
                    // saved from a previous visit is still present.
                    if ((object)t_info != null && t_info.isActive == true)
                    {
                        if (actual_tab_id == t_info.id)
                        {
                            there_is_tab = true;
                        }

                        tempList.Add(t_info);

                        if (!isTutorial)
                        {
                            necessarySprites.Add(t_info.tab_sprite_name);
                            necessarySprites.Add(t_info.bg_sprite_name);
                            necessarySprites.Add(t_info.kyara_sprite_name);
                            necessarySprites.Add(t_info.postcard_sprite_name);
                            necessarySprites.Add(t_info.detail_sprite_name);
                        }
                    }
                }
                catch (Exception e)
                {
                    Debug.LogError("ScoutScene Data Error " + e);
                }
            }

            // Copies the kept titles in their original order, so tab_info indexes match the i
            // passed to tab creation and ChangeTab.
            tab_info = new GachaTabInfo[tempList.Count];
            for (int i = 0; i < tempList.Count; i++)
            {
                tab_info[i] = tempList[i];

                // If the saved tab id no longer exists, the selection falls back to none (0) and
                // reset_gacha_title tells Start not to reuse the old buttons.
                if (!there_is_tab)
                {
                    actual_tab_id = 0;
                    reset_gacha_title = true;
                }
            }


        }
    }


    #region 【マスターデータからスカウト画面にガチャ情報の受け渡し】
    /// <summary>
    /// ガチャ情報
    /// </summary>
    public GachaTabInfo[] tab_info
    {
        set
        {
            tabInfo_ = value;
            Debug.Log("tabInfo.Length：" + tabInfo_.Length);
        }
        get { return tabInfo_; }
    }
    /// <summary>
    /// Backing store for tab_info; it stays null when the data lists no titles, which
    /// InitializeScoutTab handles.
    /// </summary>
    private GachaTabInfo[] tabInfo_;

    /// <summary>
    /// actual_tab_id and actual_tab_index are static so the chosen tab survives a trip to
    /// GachaEffect; 0 as the id means no tab is chosen. actual_button_index is per instance and set
    /// when a button is tapped.
    /// </summary>
    public static int actual_tab_id;
    private static int actual_tab_index;
    private int actual_button_index;
    #endregion

    #region 【スカウトのタブを生成】＆【画像を張り付け】
    /// <summary>
    /// スカウトのタブを生成
    /// </summary>
    private void InitializeScoutTab()
    {
        // Runs as the batch-load callback, so GetSprite here returns sprites that are already
        // loaded. A missing base sprite hides its image instead of showing an empty box.
        gacha_title_base_img.sprite = V2ResourceManager.Instance.GetSprite("gacha_base");
        if (gacha_title_base_img.sprite)
        {
            gacha_title_base_img.SetNativeSize();
        }
        else
        {
            gacha_title_base_img.gameObject.SetActive(false);
        }
        // With no titles there are no tabs to build, but end_load and the curtain fade still
        // happen so Start and the scene don't wait forever.
        if (tab_info == null)
        {
            end_load = true;
            if (!isDispResult)
            {
                LoadSceneDataManager.Instance.FadeCurtainOut();
            }
            return;
        }

        bool isSet = false;
        Debug.Log("tab_info.Length：" + tab_info.Length);
        for (int i = 0; i < tab_info.Length; ++i)
        {
            Debug.Log("(object)tab_info[i] != null：" + ((object)tab_info[i] != null));
            Debug.Log("(object)tab_info[i] != null：" + ((object)tab_info[i] != null));
            Debug.Log("tab_info[i].id             ：" + tab_info[i].id);
            // Resolves the five names stored by GetAllInfos into sprites in place, then creates
            // one ScoutTab per title; a title whose id is already in tab_dict gets no data.
            if ((object)tab_info[i] != null && tab_info[i].isActive)
            {
                //スプライトをセット
                tab_info[i].tab_spr = V2ResourceManager.Instance.GetSprite(tab_info[i].tab_sprite_name);
                tab_info[i].bg_sprite = V2ResourceManager.Instance.GetSprite(tab_info[i].bg_sprite_name);
                tab_info[i].kyara_sprite = V2ResourceManager.Instance.GetSprite(tab_info[i].kyara_sprite_name);
                tab_info[i].postcard_sprite = V2ResourceManager.Instance.GetSprite(tab_info[i].postcard_sprite_name);
                tab_info[i].detail_sprite = V2ResourceManager.Instance.GetSprite(tab_info[i].detail_sprite_name);

                var newScoutTab = UnityEngine.Object.Instantiate(GachaTabPrefab, ScrollViewParent);
                if (newScoutTab)
                {
                    //インスタンス化したPrefabからスカウトタブを取得
                    var tab = newScoutTab.GetComponent<ScoutTab>();
                    //スカウトタブのデータをセット
                    if ((tab != null) && !tab_dict.ContainsKey(tab_info[i].id))
                    {
                        if (tab_info[i].button != null)
                        {
                            for (int btn_no = 0; btn_no < tab_info[i].button.Length; ++btn_no)
                            {
                                if (!string.IsNullOrEmpty(tab_info[i].button[btn_no].detail_spr_name) &&
                                    tab_info[i].button[btn_no].detail_spr_name != "なし")
                                {
                                    tab_info[i].button[btn_no].detail_spr = V2ResourceManager.Instance.GetSprite(tab_info[i].button[btn_no].detail_spr_name);
                                }

                                // Tickets are finally compared with the button's cost; holding 1
                                // ticket for a cost of 2 disables that button.
                                if (tab_info[i].button[btn_no].cost_type_code == 6)     //cost_type_code:6 はガチャチケット
                                {
                                    if (gachaTicketDict[tab_info[i].button[btn_no].cost_id] < tab_info[i].button[btn_no].cost_count)
                                    {
                                        tab_info[i].button[btn_no].isActive = false;
                                    }
                                }
                            }
                        }

                        bool isFirstTime = false;
                        // On a fresh visit the tab at index 0 is chosen when nothing is saved.
                        // When returning from a result, the first tab is chosen if the saved id is
                        // 0, and otherwise the tab whose id matches the saved one.
                        if ((!needCardApi && (i == 0 && actual_tab_id == 0)) || (needCardApi && actual_tab_id == 0))
                        {
                            actual_tab_id = tab_info[i].id;
                            actual_tab_index = 0;
                            isFirstTime = true;
                        }
                        else if (needCardApi && actual_tab_id != 0 && actual_tab_id == tab_info[i].id)
                        {
                            isFirstTime = true;
                        }
                        tab.Initialize(tab_info[i], i, isFirstTime);
                        // The tab must be in tab_dict before ChangeTab runs, because ChangeTab
                        // returns early for ids it cannot find.
                        tab_dict.Add(tab_info[i].id, tab);

                        // isSet makes sure only the first tab that qualifies triggers ChangeTab.
                        if (isFirstTime && !isSet)
                        {
                            isSet = true;
                            ChangeTab(tab_info[i].id, i);
                        }
                    }
                }
            }
        }

        //最初のタブに設定されたのが見つからなかったら、タブ配列のインデックス0で初期化しておく
        if (!isSet)
        {
            // Fallback when no tab qualified: tab 0 is marked as first and selected.
            if (tab_info.Length > 0 && (object)tab_info[0] != null)
            {
                tab_dict[tab_info[0].id].Initialize(tab_info[0], 0, true);
                ChangeTab(tab_info[0].id, 0);
            }
        }
        // end_load releases the wait in Start. When a result is pending, Start fades the curtain
        // after the result window opens.
        end_load = true;
        if (!isDispResult)
        {
            LoadSceneDataManager.Instance.FadeCurtainOut();
        }
    }

    /// <summary>
    /// Copies one tab's buttons onto the fixed UI buttons and sets the currency strip for that tab.
    /// The strip follows the tab's first button.
    /// </summary>
    private void UpdateViewButton(TabButton[] button)
    {
        if (button == null)
        {
            return;
        }

        int btn_count = scout_gacha_buttons.Length;
        int tab_btn_cnt = button.Length;

        for (int i = 0; i < btn_count; ++i)
        {
            if (scout_gacha_buttons[i] != null)
            {
                scout_gacha_buttons[i].Reset();
            }
        }

        // Tab buttons fill the last UI slots; for example, 3 UI buttons and 2 tab buttons give
        // start 1, so slots 1 and 2 show tab buttons 0 and 1. Slot 0 stays in its reset state.
        int start = btn_count - tab_btn_cnt;

        int tabBtnIndex = 0;
        int ticket_id = 0;
        int itemType = 0;
        bool ticketFlag = false;
        for (int i = start; i < scout_gacha_buttons.Length; ++i)
        {
            if (scout_gacha_buttons[i] != null)
            {
                scout_gacha_buttons[i].Initialize(button[tabBtnIndex], tabBtnIndex);

                // Only the first tab button decides the currency display: star labels for codes
                // 3–5, the single counter for anything else.
                if (tabBtnIndex == 0)
                {
                    if (button[tabBtnIndex].cost_type_code == 3 ||
                        button[tabBtnIndex].cost_type_code == 4 ||
                        button[tabBtnIndex].cost_type_code == 5)
                    {
                        musyo_star_go.SetActive(true);
                        yusyo_star_go.SetActive(true);
                        other_money_go.SetActive(false);
                    }
                    else
                    {
                        musyo_star_go.SetActive(false);
                        yusyo_star_go.SetActive(false);
                        other_money_go.SetActive(true);

                        int count = 0;
                        if (button[tabBtnIndex].cost_type_code == 6)
                        {
                            count = gachaTicketDict[button[tabBtnIndex].cost_id];
                            ticket_id = button[tabBtnIndex].cost_id;
                            Debug.Log("ticket num " + ticket_id);
                        }
                        else if (itemCodeTypePossDict.ContainsKey(button[tabBtnIndex].cost_type_code))
                        {
                            count = itemCodeTypePossDict[button[tabBtnIndex].cost_type_code];
                            itemType = button[tabBtnIndex].cost_type_code;
                        }

                        other_money_text.text = count.ToString();
                    }
                }
                ++tabBtnIndex;
            }
        }

        // A ticket banner loads by its callback, so the image stays transparent until the sprite
        // arrives, which avoids showing the previous banner.
        if (ticket_id > 0)
        {
            ticketFlag = true;

            money_banner_image.color = Vector4.zero;
            V2ResourceManager.Instance.GetSprite("gacha_money_" + ticket_id, delegate (Sprite spr)
           {
               money_banner_image.sprite = spr;
               money_banner_image.color = Vector4.one;
           });
        }
        else
        {
            // itemType is nonzero only when the first button costs code 1 or 2; star costs fall to
            // the default banner. Codes 1 and 2 share one sprite, but only code 1 hides the detail
            // button.
            switch (itemType)
            {
                case 1:
                    ticketFlag = true;
                    money_banner_image.sprite = V2ResourceManager.Instance.GetSprite("gacha_money_1");
                    break;
                case 2:
                    money_banner_image.sprite = V2ResourceManager.Instance.GetSprite("gacha_money_1");
                    break;
                default:
                    money_banner_image.sprite = V2ResourceManager.Instance.GetSprite("gacha_money_3");  //3 4 5
                    break;
            }
        }


        // The detail button is hidden for ticket and code-1 tabs and shown otherwise.
        shousai_button.SetActive(!ticketFlag);
        money_banner_image.SetNativeSize();
    }

    public void TapScoutTab(int tabID, int index)
    {
        // Tapping the current tab does nothing, with no sound and no refade.
        if (actual_tab_id == tabID)
        {
            return;
        }

        V2ResourceManager.Instance.GetObject("tap_small_se", delegate (UnityEngine.Object obj)
        {
            AudioManager.Instance.PlaySe((AudioClip)obj);
        });

        ChangeTab(tabID, index);
    }

    /// <summary>
    /// Both the new id and the current actual_tab_id must be in tab_dict, or nothing changes. The
    /// current tab's highlight is then switched off before the new one is switched on, so with the
    /// same id the highlight ends on.
    /// </summary>
    private void ChangeTab(int tabID, int index)
    {
        if (!tab_dict.ContainsKey(tabID) || !tab_dict.ContainsKey(actual_tab_id))
        {
            return;
        }

        tab_dict[actual_tab_id].ChangeFlashy(false);
        tab_dict[tabID].ChangeFlashy(true);
        actual_tab_id = tabID;
        actual_tab_index = index;

        // Killing the running tweens stops a previous switch's callbacks from writing old sprites
        // after this one. Each image fades out for 0.2s, swaps its sprite, then fades in with its
        // own delay.
        bg_image.DOKill();
        kyara_image.DOKill();
        postcard_image.DOKill();
        detail_image.DOKill();
        postcard_image.transform.DOKill();
        detail_image.transform.DOKill();

        bg_image.DOFade(0, 0.2f).OnComplete(() =>
        {
            bg_image.sprite = tab_info[index].bg_sprite;
            checkImage(bg_image);
            bg_image.DOFade(1f, 0.5f);
        });

        kyara_image.DOFade(0, 0.2f).OnComplete(() =>
        {
            kyara_image.sprite = tab_info[index].kyara_sprite;
            checkImage(kyara_image);
            kyara_image.DOFade(1f, 1f).SetDelay(0.3f);
        });

        postcard_image.DOFade(0, 0.2f).OnComplete(() =>
        {
            postcard_image.sprite = tab_info[index].postcard_sprite;
            // Postcard and detail start 23 units above their place and slide down while fading in,
            // one after the other (0.6s and 0.8s delays).
            postcard_image.transform.localPosition = tab_child_fade_pos;
            checkImage(postcard_image);
            postcard_image.DOFade(1, 0.7f).SetDelay(0.5f);
            postcard_image.transform.DOLocalMove(Vector3.zero, 0.7f).SetDelay(0.6f);
        });
        detail_image.DOFade(0, 0.2f).OnComplete(() =>
        {
            detail_image.sprite = tab_info[index].detail_sprite;
            detail_image.transform.localPosition = tab_child_fade_pos;
            checkImage(detail_image);
            detail_image.DOFade(1, 0.7f).SetDelay(0.7f);
            detail_image.transform.DOLocalMove(Vector3.zero, 0.7f).SetDelay(0.8f);
        });


        // Buttons update at once, not after the fades, so taps act on the new tab straight away.
        UpdateViewButton(tab_info[index].button);
    }

    /// <summary>
    /// With no sprite the image is sized to zero, so a missing asset leaves no white box.
    /// </summary>
    private void checkImage(Image img)
    {
        if (img.sprite)
        {
            img.SetNativeSize();
        }
        else
        {
            img.rectTransform.sizeDelta = Vector2.zero;
        }
    }

    #endregion


    #region 【ガチャを回すための初回情報を渡す処理】＆【ガチャのボタンかチュートリアルのボタンを押したら、メインの処理に行く】

    /// <summary>
    /// Checks a tapped button before anything is spent. It reads holdings from the ticket or
    /// currency dictionaries. Enough holdings open the confirm window; a star shortfall opens the
    /// shortage window, and other shortfalls or unknown cost codes do nothing.
    /// </summary>
    private void CheckButtonInfo(int index)
    {
        if (index > tab_info[actual_tab_index].button.Length - 1)
        {
            Debug.LogError("Scout Button error");
            return;
        }

        TabButton button = tab_info[actual_tab_index].button[index];

        if ((object)button != null)
        {
            actual_button_index = index;
            int cost = button.cost_count;
            int possession = 0;
            Sprite sprite_id = null;
            if (button.cost_type_code == 6)
            {
                possession = gachaTicketDict[button.cost_id];
                sprite_id = GetGachaTicketSprite(button.cost_id);
            }
            else if (itemCodeTypePossDict.ContainsKey(button.cost_type_code))
            {
                possession = itemCodeTypePossDict[button.cost_type_code];
                sprite_id = GetGachaItemSprite(button.cost_type_code);
            }
            else
            {
                return;
            }

            // answer is the balance after the draw; holding 50 with a cost of 30 gives 20 and
            // opens the confirm window with 50 before and 20 after.
            int answer = possession - cost;
            if (answer >= 0)
            {
                Open_GachaConfirm(button.cost_type_code, cost, possession, answer, button.scout_num, sprite_id);
            }
            else if (button.cost_type_code == 3 || button.cost_type_code == 4 || button.cost_type_code == 5)
            {
                Open_GachaFusokuWin(button.cost_type_code, possession, answer, sprite_id);
            }
        }
    }
    /// <summary>
    /// gacha 入力アイコンマージ
    /// </summary>
    /// <param name="item_code"></param>
    /// <returns></returns>
    public Sprite GetGachaItemSprite(int item_code)
    {
        // The item code picks item_spr[code - 1], so code 3 uses item_spr[2]; negative codes are
        // treated as 1.
        Sprite spr = null;
        if (item_code < 0) item_code = 1;

        spr = item_spr[item_code - 1];
        return spr;
    }

    /// <summary>
    /// ガチャチケットスプライト
    /// </summary>
    /// <param name="tickect_id"></param>
    /// <returns></returns>
    public Sprite GetGachaTicketSprite(int tickect_id)
    {
        Debug.Log("GetGachaTicketSpriteです！：");
        Sprite spr = null;
        // Tickets 40001–40003 use fixed entries of item_spr in reverse order, 40004–40007 use
        // their own fields, and any other ID loads "gacha_icon_" plus the ID, which GetAllInfos
        // queued for held tickets.
        switch (tickect_id)
        {
            case 40001:
                spr = item_spr[7];
                break;
            case 40002:
                spr = item_spr[6];
                break;
            case 40003:
                spr = item_spr[5];
                break;
            case 40004:
                spr = item_spr_40004;
                break;
            case 40005:
                spr = item_spr_40005;
                break;
            case 40006:
                spr = item_spr_40006;
                break;
            case 40007:
                spr = item_spr_40007;
                break;
            default:
                spr = V2ResourceManager.Instance.GetSprite("gacha_icon_" + tickect_id);
                break;
        }
        return spr;
    }

    [SerializeField] private Sprite[] item_spr = null;

    [SerializeField] private Sprite item_spr_40004;
    [SerializeField] private Sprite item_spr_40005;
    [SerializeField] private Sprite item_spr_40006;
    [SerializeField] private Sprite item_spr_40007;

    public void Open_GachaConfirm(int itemType, int itemCount, int beforeItemCount, int afterItemCount, int getCount, Sprite itemSprite)
    {
        window.openConfirmWindow(itemType, itemCount, beforeItemCount, afterItemCount, getCount, itemSprite);        //確認ウインドウを開く
    }
    //####################################################
    //確定
    bool gacha_api = false;

    public void OnOk_GachaConfirm()
    {
        // Guards against double taps: the first confirm starts the API coroutine, and nothing in
        // this class clears the flag, so later calls return at once.
        if (gacha_api)
        {
            return;
        }

        gacha_api = true;
        V2ResourceManager.Instance.GetObject("tap_small_se", delegate (UnityEngine.Object obj)
        {
            AudioManager.Instance.PlaySe((AudioClip)obj);
        });

        StartCoroutine(DoAPI_GachaStartCo());
    }

    public void Open_GachaFusokuWin(int itemType, int beforeItemCount, int afterItemCount, Sprite itemSprite)
    {
        window.OpenLackStar(itemType, beforeItemCount, afterItemCount, itemSprite);
    }

    #endregion


    #region 【公式サイトへのボタン】

    //公式サイトボタン
    public void OpenWebView()
    {
        V2ResourceManager.Instance.GetObject("menu_open_se", delegate (UnityEngine.Object obj)
        {
            AudioManager.Instance.PlaySe((AudioClip)obj);
        });
        Debug.Log(" link " + Util.FileURL + "gacha_detail/" + actual_tab_id + ".html");
        // The page is chosen by the current tab id, e.g. tab 12 opens gacha_detail/12.html under
        // Util.FileURL.
        webView.Initialize(Util.FileURL + "gacha_detail/" + actual_tab_id + ".html");

    }
    #endregion

    #region 【チュートリアルで使う処理】

    [SerializeField] GameObject tutorial_unit_select_win = null;

    [SerializeField] private Image tutorial_unit_bg_img = null;
    [SerializeField] private Image tutorial_unit_kyara_img = null;
    [SerializeField] private CanvasGroup unit_select_canvas_group = null;
    /// <summary>
    /// Picker position from 1 to 5 as shown to the player; GetRealGroupOrder turns it into the
    /// group number used for sprites and the button index.
    /// </summary>
    int actual_tutorial_unit = 1;
    bool selected_unit = false;


    #region【チュートリアル用会話】

    /// <summary>
    /// 生主説明
    /// </summary>
    void KyaraTutorialSelect()
    {
        // Callback of the tutorial sprite batch load. SlideKyara(0) shows the current unit without
        // moving, then the curtain fades and the dialogue starts.
        tutorial_unit_select_win.SetActive(true);
        SlideKyara(0);
        LoadSceneDataManager.Instance.FadeCurtainOut();
        OpenSenseiHelp();
    }

    /// <summary>
    /// ユニット選択時の会話
    /// </summary>
    void OpenSenseiHelp()
    {
        // Six dialogue entries are queued in order, each with a portrait and voice name; the fifth
        // has no voice.
        List<KyaraDialogueInfo> infos = new List<KyaraDialogueInfo>();
        KyaraDialogueInfo info = new KyaraDialogueInfo();
        info.kyara_serifu = "ん、来たな。台風の目\n……女子は何年ぶりかな";
        info.kyara_img_name = "tutorial_chara_3";
        info.kyara_audio_name = "alt_voice_chara_30_11";
        infos.Add(info);
        info.kyara_serifu = "ここからは俺、\n宝石が丘講師の" + IFCode.ColorStartPink + "荒木</color>が預かろう";
        info.kyara_img_name = "tutorial_chara_1";
        info.kyara_audio_name = "alt_voice_chara_30_12";
        infos.Add(info);
        info.kyara_serifu = "まずは" + IFCode.ColorStartPink + "宝石が丘</color>合格おめでとう\n……まだ信じられない\nみたいだな";
        info.kyara_img_name = "tutorial_chara_1";
        info.kyara_audio_name = "alt_voice_chara_30_8";
        infos.Add(info);
        info.kyara_serifu = "ま、無理もない\nうちの倍率知ってるだろ？\n\n……よくがんばったな";
        info.kyara_img_name = "tutorial_chara_3";
        info.kyara_audio_name = "alt_voice_chara_30_4";
        infos.Add(info);
        info.kyara_serifu = "さて、早速だが\n入学祝いだ\nまずは学園を代表する\n生徒たちの中から、気になる\nユニットを選んで欲しい";
        info.kyara_img_name = "tutorial_chara_3";
        info.kyara_audio_name = string.Empty;
        infos.Add(info);
        info.kyara_serifu = "選んだユニットの生徒を含む\n" + IFCode.ColorStartPink + "10人</color>の生徒が\nスカウトされることになる";
        info.kyara_img_name = "tutorial_chara_8";
        info.kyara_audio_name = "alt_voice_chara_30_4";
        infos.Add(info);
        KyaraOverSceneDialogueController.Instance.Initialize(infos, null);
    }
    #endregion

    /// <summary>
    /// チュートリアルで選択した時の処理
    /// </summary>
    public void SelectTutorialUnit()
    {
        // Only the first selection counts. It picks tab 0, the single tutorial title, and the
        // mapped button, then goes straight to the API call, skipping the confirm window and the
        // cost check.
        if (selected_unit) return;
        selected_unit = true;
        actual_tab_index = 0;
        // Buttons are 0-based, so picker position 1 maps to group 2 and uses button index 1.
        actual_button_index = GetRealGroupOrder(actual_tutorial_unit) - 1;
        OnOk_GachaConfirm();
        V2ResourceManager.Instance.GetObject("tap_small_se", delegate (UnityEngine.Object obj)
        {
            AudioManager.Instance.PlaySe((AudioClip)obj);
        });
    }

    /// <summary>
    /// 指定した画像に切り替える処理
    /// </summary>
    /// <param name="i">スライドさせたい画像</param>
    public void SlideKyara(int i)
    {
        V2ResourceManager.Instance.GetObject("slide_se", delegate (UnityEngine.Object obj)
        {
            AudioManager.Instance.PlaySe((AudioClip)obj);
        });
        // Position wraps around 1–5: moving -1 from 1 gives 5, and +1 from 5 gives 1.
        actual_tutorial_unit += i;
        if (actual_tutorial_unit < 1)
        {
            actual_tutorial_unit = 5;
        }
        else if (actual_tutorial_unit > 5)
        {
            actual_tutorial_unit = 1;
        }

        // The mapped group number picks the sprite names, matching the five tutorial sprites
        // GetAllInfos queued.
        int real_index = GetRealGroupOrder(actual_tutorial_unit);
        tutorial_unit_bg_img.DOKill();
        tutorial_unit_kyara_img.DOKill();
        unit_select_canvas_group.DOKill();
        tutorial_unit_bg_img.DOFade(0f, 0.25f).OnComplete(() =>
        {
            tutorial_unit_bg_img.sprite = V2ResourceManager.Instance.GetSprite("download_unit_bg_" + real_index);
            tutorial_unit_bg_img.DOFade(1f, 0.25f);
        });
        tutorial_unit_kyara_img.DOFade(0f, 0.25f).OnComplete(() =>
        {
            tutorial_unit_kyara_img.sprite = V2ResourceManager.Instance.GetSprite("tutorial_unit_select_" + real_index);
            tutorial_unit_kyara_img.DOFade(1f, 0.4f).SetDelay(0.15f);
        });

        // The canvas group fades out and back in with the images, so the picker UI stays hidden
        // while the sprites change.
        unit_select_canvas_group.DOFade(0, 0.25f).OnComplete(() =>
        {
            unit_select_canvas_group.DOFade(1, 0.25f).SetDelay(0.35f);
        });
    }

    /// <summary>
    /// インデックスを基にして、分かりやすい順序に並び替える処理
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    int GetRealGroupOrder(int index)
    {
        // Fixed mapping from picker position to group: 1→2, 2→4, 3→5, 4→1, 5→3; any other value
        // gives 1.
        int ret = 1;
        switch (index)
        {
            case 1:
                ret = 2;
                break;
            case 2:
                ret = 4;
                break;
            case 3:
                ret = 5;
                break;
            case 4:
                ret = 1;
                break;
            case 5:
                ret = 3;
                break;
            default:
                break;
        }
        return ret;
    }
    #endregion




    #region 【ガチャの結果にアイコンが映ってるから、それの画像をロードする処理】

    void LoadIconSprite(UnityAction callback)
    {
        List<string> sprites = new List<string>();
        // Fetches takeData here too because this can run without Start having set it.
        if (takeData == null)
        {
            takeData = TotalDataManager.Instance.TakeData;
        }

        sprites.Add("gacha_scout_result_bg");
        sprites.Add("card_frame_n");
        sprites.Add("card_frame_r");
        sprites.Add("card_frame_sr");
        sprites.Add("card_frame_ssr");

        // One icon per card in the last draw result, plus the background and the four frame
        // sprites, all loaded in one batch before the callback runs.
        var resultCount = takeData.TakeInt("GachaResultInfo", "ResultCount");
        for (int i = 0; i < resultCount; ++i)
        {
            int cardID = takeData.TakeInt("GachaResultInfo", "CardID", i.ToString());
            sprites.Add("card_icon_" + cardID);
        }

        V2ResourceManager.Instance.LoadAllSpritesbyList(
            0,
            sprites,
            callback,
            false
        );
    }
    #endregion


    public bool needCardApi;

    /// <summary>
    /// Whatever the target, tutorial progress is saved as 4, so the next load skips the tutorial
    /// picker. GachaEffect sets the result flag and keeps the tab; other scenes play the cancel
    /// sound and clear the saved tab.
    /// </summary>
    public void ChangeScene(string sceneName)
    {
        if (isTutorial)
        {
            PlayerPrefs.SetInt("tutorial", 4);
            PlayerPrefs.Save();
        }
        if (sceneName == "GachaEffect")
        {
            isDispResult = true;
        }
        else
        {
            V2ResourceManager.Instance.GetObject("cancel_se", delegate (UnityEngine.Object obj)
            {
                AudioManager.Instance.PlaySe((AudioClip)obj);
            });
            actual_tab_id = 0;
            if (needCardApi)
            {
                LoadSceneDataManager.Instance.callCardListApi = true;
            }
        }

        LoadSceneDataManager.Instance.LoadScene(sceneName);
    }
}
