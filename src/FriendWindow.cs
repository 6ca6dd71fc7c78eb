/*
 * Drives the friend screen. It shows four tabs of rows built from data that the API layer leaves
 * in TotalDataManager: friends (status 3), entries with a cancel action (status 1), entries with
 * accept and refuse actions (status 2), and search results. It also drives a profile panel,
 * confirm and result popups, an ID search, and IP sending. OnEnable starts CallFriendStartAPI,
 * which fills the FriendElement lists through GetFriendDataListAll, sorts the visible list with
 * SetOrderMethod and draws rows with SetFriendDataList once sprites are loaded. Row and footer
 * actions follow one chain: confirm window, SetIDToSetData, an API call, a result window, then
 * ResetFriendList on success. NowList, NowOrder and the HaveToUpdate flags are shared state that
 * decide whether a redraw calls the API or only rebuilds lists from data already held.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Video;
using fentaNor;
using V2Load;
using Data;

/// <summary>
/// Awake and SetButtonsAwake look up many children by path with transform.Find. If a child under
/// ButtonsHeader, ButtonsFooter, NoFriend, SearchFriends or the row template is renamed, Find
/// returns null and the following member access throws before the screen can work.
/// </summary>
public class FriendWindow : MonoBehaviour
{
    [Header("Public")]
    public SubCharacterController CharaController;
    /// <summary>
    /// FriendView and FriendProfile swap places: ToOpenFriendProfile hides the view, and the
    /// result-window callbacks hide the profile and show the view again.
    /// </summary>
    public GameObject FriendView;
    public GameObject FriendProfile;
    /// <summary>
    /// WindowSmall is the confirmation popup and WindowMiddle the result or error popup; their
    /// button listeners are removed and re-added for every use, so only the latest action is ever
    /// bound.
    /// </summary>
    public GameObject WindowSmall;
    public GameObject WindowMiddle;
    [SerializeField]
    private PlayerRankController rankController;
    [Header("FriendView")]
    public GameObject FriendListContent;
    /// <summary>
    /// Row template that also serves as row 0 of the pool; SetFriendDataList clones it into its own
    /// parent when more rows are needed.
    /// </summary>
    public GameObject FriendInfo;
    public GameObject NoFriend;
    /// <summary>
    /// Shown while data is fetched; only SetFriendDataList hides it again, so a path that never
    /// reaches a draw leaves it covering the list.
    /// </summary>
    public GameObject LoadingCover;
    public GameObject ButtonsHeader;
    public GameObject ButtonsOrder1;
    public GameObject ButtonsOrder2;
    public GameObject ButtonsFooter;
    public Scrollbar Scrollbar;
    public GameObject SearchFriends;
    public GameObject SearchFriends2;
    public InputField searchID;
    /// <summary>
    /// Order1_1, Order1_2 and Order1_3 mark the sort key chosen by NowOrder (login time, Rank,
    /// FriendOKTime); Order2_1 and Order2_2 mark ascending or reversed direction.
    /// </summary>
    public Sprite Order1_1;
    public Sprite Order1_2;
    public Sprite Order1_3;
    public Sprite Order2_1;
    public Sprite Order2_2;
    [Header("FriendProfile")]
    public Image Title;
    public Text Rank;
    public Text UserName;
    public Text Comment;
    public GameObject UnitRanks;
    public GameObject Characters;
    public GameObject ButtonListForProfile;
    [Header("WindowSmall")]
    public Text WindowSmallTitle;
    public Text WindowSmallMessage;
    public Button WindowSmallOK;
    public Button WindowSmallCancel;
    public Button WindowSmallClose;
    /// <summary>
    /// Turned on when a confirm OK is tapped and off only after WindowSmall has closed in
    /// CheckErrorAfterCallFriendAPI, covering the popup while the API call runs.
    /// </summary>
    public GameObject WindowSmallSafePanel;
    [Header("WindowMiddle")]
    public Text WindowMiddleTitle;
    public Text WindowMiddleMessage;
    public Button WindowMiddleOK;
    public Button WindowMiddleCancel;
    public Button WindowMiddleClose;
    [Header("ReturnHome")]
    public List<GameObject> ToOpenObjects;
    public List<GameObject> ToCloseObjects;
    /// <summary>
    /// Pool of row GameObjects, index-aligned with the visible list; it only grows, and rows past
    /// the current count are hidden rather than destroyed.
    /// </summary>
    private List<GameObject> FriendsListObjects;
    /// <summary>
    /// FriendDataList1 holds status-3 entries and feeds tab 1, bulk IP sending and the friend
    /// count.
    /// </summary>
    private List<FriendElement> FriendDataList1;
    /// <summary>
    /// FriendDataList2 holds status-1 entries and feeds tab 2 and the bulk action of type 4.
    /// </summary>
    private List<FriendElement> FriendDataList2;
    /// <summary>
    /// FriendDataList3 holds status-2 entries and feeds tab 3, the request badges and the bulk
    /// actions of types 2 and 3.
    /// </summary>
    private List<FriendElement> FriendDataList3;
    /// <summary>
    /// FriendDataList4 holds search results, each forced to status 4 when built.
    /// </summary>
    private List<FriendElement> FriendDataList4;
    /// <summary>
    /// Assigned in GetFriendDataListAll; OpenFriendSearchSecond and ToCallFriendGiftAPI read it
    /// without reassigning, so they rely on at least one earlier fetch, which OnEnable always
    /// starts.
    /// </summary>
    private TotalDataTake TakeData;
    private TotalDataSet SetData;
    private APICall Caller;
    /// <summary>
    /// Time read from PlayerBasicInfo during each fetch; the relative last-login text and the New
    /// marker both measure against it rather than the device clock.
    /// </summary>
    private DateTime NowTime;
    /// <summary>
    /// Sprite names to load before rows are drawn; each fetch appends icon and title names, and
    /// DownloadSpriteListImage drops duplicates before loading.
    /// </summary>
    private List<string> DownloadSpriteList;
    private GameObject ButtonNotSelect1;
    private GameObject ButtonSelected1;
    private GameObject ButtonNotSelect2;
    private GameObject ButtonSelected2;
    private GameObject ButtonNotSelect3;
    private GameObject ButtonSelected3;
    private GameObject ButtonNotSelect4;
    private GameObject ButtonSelected4;
    private Text RequestCount1;
    private Text RequestCount2;
    private Text FriendCount;
    private GameObject IPPresentAll;
    private GameObject CancelAll;
    private GameObject RefuseAll;
    private GameObject Search;
    private GameObject Update;
    /// <summary>
    /// The request button of the search row last tapped; ResetFriendList makes it non-interactable
    /// and clears it once the list is rebuilt.
    /// </summary>
    private Button AddFriendButton;
    private string myID;
    private int NowUserRank;
    /// <summary>
    /// Current tab, 1 to 4; other values fall into the default branches, which behave like tab 1.
    /// </summary>
    private int NowList = 1;
    /// <summary>
    /// Sort mode 1 to 6: 1 to 3 are the three keys in base direction, 4 to 6 the same keys
    /// reversed.
    /// </summary>
    private int NowOrder = 1;
    /// <summary>
    /// Set after a type-1 friend action; the next switch to tabs 1 to 3 calls the friend API once
    /// and clears it.
    /// </summary>
    private bool HaveToUpdateFriendAPI;
    /// <summary>
    /// Set when a type-1 result window closes; ResetFriendList on tab 4 clears it and reloads
    /// sprites along with the search call.
    /// </summary>
    private bool HaveToUpdateFriendSearchAPI;
    /// <summary>
    /// When true, the next visit to tab 4 calls the search API instead of rebuilding
    /// FriendDataList4 from data already held.
    /// </summary>
    private bool HaveToUpdateFriendSearchAPIinList;
    /// <summary>
    /// Stamina read just before sending IP; the result message subtracts it from the value after
    /// the gift API to show the gain.
    /// </summary>
    private int G1StaminaBefore;
    private List<string> SendIPList;
    /// <summary>
    /// Set after any gift API attempt, so that leaving the screen first calls the Home API to
    /// refresh data.
    /// </summary>
    private bool isIPSent;
    /// <summary>
    /// Read from PlayerGameInfo during each fetch; SendIP refuses to send when stamina is already
    /// at or above it.
    /// </summary>
    private int G1StaminaMax;
    private Text NoFriendText;
    /// <summary>
    /// Custom comparison delegate; it is not convertible to Comparison&lt;FriendElement&gt;, which
    /// is why SetOrderMethod wraps it in a lambda for List.Sort.
    /// </summary>
    private delegate int SortMethod (FriendElement a, FriendElement b);
    private static UnityAction bul;

    // Start()の前に呼ばれる事が多い
	private void Awake ()
	{
        // The template row is put into the pool first so that it is reused as the first row and
        // never duplicated.
        FriendsListObjects = new List<GameObject>();
        FriendsListObjects.Add(FriendInfo);
        FriendDataList1 = new List<FriendElement>();
        FriendDataList2 = new List<FriendElement>();
        FriendDataList3 = new List<FriendElement>();
        FriendDataList4 = new List<FriendElement>();
        DownloadSpriteList = new List<string>();
        // Frame, star and attribute sprites needed by every row; card icons and titles are
        // appended per friend during fetches.
        DownloadSpriteList.Add("card_frame_n");
        DownloadSpriteList.Add("card_frame_r");
        DownloadSpriteList.Add("card_frame_sr");
        DownloadSpriteList.Add("card_frame_ssr");
        DownloadSpriteList.Add("card_frame_star_n");
        DownloadSpriteList.Add("card_frame_star_r");
        DownloadSpriteList.Add("card_frame_star_sr");
        DownloadSpriteList.Add("card_frame_star_ssr");
        DownloadSpriteList.Add("card_attribute_ace");
        DownloadSpriteList.Add("card_attribute_king");
        DownloadSpriteList.Add("card_attribute_queen");
        DownloadSpriteList.Add("card_attribute_jack");
        // Must run before anything that touches the tab and footer fields, including OnDisable and
        // the first OnEnable, which would otherwise hit null references.
        SetButtonsAwake();
        CharaController.StartCharaDataWithoutWait();
        // Own friend ID from PlayerPrefs, empty if never stored; it is shown in the search window
        // and copied by CopyMyID.
        myID = PlayerPrefs.GetString("Home_frendId", string.Empty);
        SearchFriends.transform.Find("Window/ImageID/ID").GetComponent<Text>().text = myID;
        // APICall
        Caller = SingletonMonoBehaviour<TotalDataManager>.Instance.CallAPI;
	}

    // 再度オブジェクトが有効になった時の処理
    private void OnEnable()
    {
        // Runs each time the screen is shown, before the data refresh coroutine starts.
        CharaController.UpdateCharaRandom();

        // 初期の状態
        NowList = 1;
        NowOrder = 1;
        // Onではないが,一度も呼ばれていない事がわかっているのでTrue
        HaveToUpdateFriendSearchAPIinList = true;
        // Coroutines on this component stop when it is disabled, so a SetUpdateButtonStatus cut
        // off mid-wait would leave the button off; it is re-enabled here.
        Update.GetComponent<Button>().interactable = true;
        // ロードカバー表示
        LoadingCover.SetActive(true);
        NoFriend.SetActive(true);

        // Hidden at start; in the editor its sprite is cleared and it is tinted white at 0.1
        // alpha, so it is faintly visible when it activates.
        WindowSmallSafePanel.SetActive(false);
        if(Util.isEditor)
        {
            WindowSmallSafePanel.GetComponent<Image>().sprite = null;
            WindowSmallSafePanel.GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, 0.1f);
        }

        // Runs the fetch, sort and draw sequence; LoadingCover stays up until SetFriendDataList
        // finishes.
        StartCoroutine(CallFriendStartAPI());
    }

    // オブジェクトが無効になる時の処理
    private void OnDisable()
    {
        // Leaves the loading cover on so that the next enable shows it until fresh data is drawn.
        LoadingCover.SetActive(true);

        // Resets tab buttons and sort sprites to tab 1 and mode 1 so the screen never briefly
        // shows the previous state when reopened.
        SetButtonsMeisaiList(1);

        ButtonsOrder1.GetComponent<Image>().sprite = Order1_1;
        ButtonsOrder2.GetComponent<Image>().sprite = Order2_1;
        NowOrder = 1;

        // Hides every pooled row, template included; SetFriendDataList turns needed rows back on.
        for (int i = 0, max = FriendsListObjects.Count; i < max; i++)
        {
            FriendsListObjects[i].SetActive(false);
        }
    }

    // ----------------------- Buttons -----------------------

    // TOPに戻る
    public void ToCallHomeAPI()
    {
        // 決定音の再生
        SECtrl.TapSE_Cancel_Static();

        // Runs as a coroutine because it may wait for the Home API and the rank update before
        // switching screens.
        StartCoroutine(StartToCallHomeAPI());
    }
    // HomeAPIを呼び出して，表示を戻す
    private IEnumerator StartToCallHomeAPI()
    {
        // Only calls the Home API when IP was sent during this visit; the flag is cleared first so
        // a repeated tap does not call it twice.
        if (isIPSent)
        {
            isIPSent = false;

            yield return StartCoroutine(Caller.CallHomeAPI());
        }

        // The rank display is refreshed before the screen switch; this wait happens even when no
        // Home API call was made.
        yield return StartCoroutine(rankController.UpdateUserRankShortNotCallAPI());

        // The open list runs before the close list, and neither loop yields, so both complete in
        // the same frame.
        for (int i = 0, max = ToOpenObjects.Count; i < max; i++)
        {
            PublicMethodStory.SetActiveIfExists(ToOpenObjects[i], true);
        }

        for (int i = 0, max = ToCloseObjects.Count; i < max; i++)
        {
            PublicMethodStory.SetActiveIfExists(ToCloseObjects[i], false);
        }
    }

    // --------------------- functions ---------------------

    // ---------- private ----------
    // リストボタンたちのAwakeSet
    private void SetButtonsAwake()
    {
        // Each tab has a NotSelect and a Selected object; SetButtonsMeisaiList shows exactly one
        // of each pair.
        ButtonNotSelect1 = ButtonsHeader.transform.Find("Button1/NotSelect").gameObject;
        ButtonSelected1 = ButtonsHeader.transform.Find("Button1/Selected").gameObject;
        ButtonNotSelect2 = ButtonsHeader.transform.Find("Button2/NotSelect").gameObject;
        ButtonSelected2 = ButtonsHeader.transform.Find("Button2/Selected").gameObject;
        ButtonNotSelect3 = ButtonsHeader.transform.Find("Button3/NotSelect").gameObject;
        ButtonSelected3 = ButtonsHeader.transform.Find("Button3/Selected").gameObject;
        ButtonNotSelect4 = ButtonsHeader.transform.Find("Button4/NotSelect").gameObject;
        ButtonSelected4 = ButtonsHeader.transform.Find("Button4/Selected").gameObject;
        // Tab 3 has a request badge in both states; both texts are kept in step by
        // SetFriendDataList.
        RequestCount1 = ButtonsHeader.transform.Find("Button3/NotSelect/CountBackground/Count").GetComponent<Text>();
        RequestCount2 = ButtonsHeader.transform.Find("Button3/Selected/CountBackground/Count").GetComponent<Text>();
        FriendCount = ButtonsFooter.transform.Find("FriendCount").GetComponent<Text>();
        IPPresentAll = ButtonsFooter.transform.Find("IPPresentAll").gameObject;
        CancelAll = ButtonsFooter.transform.Find("CancelAll").gameObject;
        RefuseAll = ButtonsFooter.transform.Find("RefuseAll").gameObject;
        Search = ButtonsFooter.transform.Find("Search").gameObject;
        Update = ButtonsFooter.transform.Find("Update").gameObject;
        NoFriendText = NoFriend.transform.Find("NoFriend").GetComponent<Text>();
        // 各ボタンのコンポーネントの入手
        ButtonNotSelect1.GetComponent<Button>().onClick.AddListener(delegate { SetFriendList(1); });
        ButtonNotSelect2.GetComponent<Button>().onClick.AddListener(delegate { SetFriendList(2); });
        ButtonNotSelect3.GetComponent<Button>().onClick.AddListener(delegate { SetFriendList(3); });
        ButtonNotSelect4.GetComponent<Button>().onClick.AddListener(delegate { SetFriendList(4); });
        IPPresentAll.GetComponent<Button>().onClick.AddListener(delegate { SendIP(); });
        // Footer bulk actions call ToOpenFirstWindowForOne without a user ID, which makes
        // SetIDToSetData select the whole matching list: type 4 uses FriendDataList2 and type 3
        // uses FriendDataList3.
        CancelAll.GetComponent<Button>().onClick.AddListener(delegate { ToOpenFirstWindowForOne(4); });
        RefuseAll.GetComponent<Button>().onClick.AddListener(delegate { ToOpenFirstWindowForOne(3); });
        Search.GetComponent<Button>().onClick.AddListener(delegate { OpenFriendSearchFirst(); });
        // Update passes 5, which SetFriendList turns into a forced search refresh that then shows
        // tab 4.
        Update.GetComponent<Button>().onClick.AddListener(delegate { SetFriendList(5); });
        ButtonsOrder1.GetComponent<Button>().onClick.AddListener(delegate { SetOrderType(); });
        ButtonsOrder2.GetComponent<Button>().onClick.AddListener(delegate { SetOrderReverse(); });
        // SearchFriends
        Button SFClose = SearchFriends.transform.Find("Window/Close").GetComponent<Button>();
        // Closing the first search window also closes the result window, since both may be open at
        // once.
        SFClose.onClick.AddListener(delegate { PublicMethodStory.SetPopUpClose(SearchFriends, null); });
        SFClose.onClick.AddListener(delegate { PublicMethodStory.SetPopUpClose(SearchFriends2, null); });
        Button SFCopy = SearchFriends.transform.Find("Window/Copy").GetComponent<Button>();
        SFCopy.onClick.AddListener(delegate { CopyMyID(); });
        Button SFSearch = SearchFriends.transform.Find("Window/Search").GetComponent<Button>();
        SFSearch.onClick.AddListener(delegate { SearchOneFriend(); });

        // 新規追加，2020/10/09
        WindowMiddleCancel.gameObject.SetActive(false);
        WindowMiddleCancel.onClick.RemoveAllListeners();
    }
    // リストボタンたちのOnEnableSet
    private void SetButtonsMeisaiList(int type)
    {
        // Every tab and footer control is hidden first and the chosen tab then shows its own, so
        // no state from the previous tab survives.
        ButtonNotSelect1.SetActive(false);
        ButtonNotSelect2.SetActive(false);
        ButtonNotSelect3.SetActive(false);
        ButtonNotSelect4.SetActive(false);
        ButtonSelected1.SetActive(false);
        ButtonSelected2.SetActive(false);
        ButtonSelected3.SetActive(false);
        ButtonSelected4.SetActive(false);
        FriendCount.gameObject.SetActive(false);
        IPPresentAll.SetActive(false);
        CancelAll.SetActive(false);
        RefuseAll.SetActive(false);
        Search.SetActive(false);
        Update.SetActive(false);
        ButtonsOrder1.SetActive(true);
        ButtonsOrder2.SetActive(true);

        // Example for type 2: Button1, 3 and 4 show NotSelect, Button2 shows Selected, and
        // CancelAll is the only footer control.
        switch (type)
        {
            case 1:
                ButtonSelected1.SetActive(true);
                ButtonNotSelect2.SetActive(true);
                ButtonNotSelect3.SetActive(true);
                ButtonNotSelect4.SetActive(true);
                FriendCount.gameObject.SetActive(true);
                IPPresentAll.SetActive(true);
                break;
            case 2:
                ButtonNotSelect1.SetActive(true);
                ButtonSelected2.SetActive(true);
                ButtonNotSelect3.SetActive(true);
                ButtonNotSelect4.SetActive(true);
                CancelAll.SetActive(true);
                break;
            case 3:
                ButtonSelected3.SetActive(true);
                ButtonNotSelect1.SetActive(true);
                ButtonNotSelect2.SetActive(true);
                ButtonNotSelect4.SetActive(true);
                RefuseAll.SetActive(true);
                break;
            // The search tab shows Search and Update instead of the order buttons, so sort mode
            // cannot be changed there.
            case 4:
                ButtonSelected4.SetActive(true);
                ButtonNotSelect1.SetActive(true);
                ButtonNotSelect2.SetActive(true);
                ButtonNotSelect3.SetActive(true);
                Search.SetActive(true);
                Update.SetActive(true);
                ButtonsOrder1.SetActive(false);
                ButtonsOrder2.SetActive(false);
                break;
            // Unknown types get the tab 1 layout.
            default: // any exception
                ButtonSelected1.SetActive(true);
                ButtonNotSelect2.SetActive(true);
                ButtonNotSelect3.SetActive(true);
                ButtonNotSelect4.SetActive(true);
                FriendCount.gameObject.SetActive(true);
                IPPresentAll.SetActive(true);
                break;
        }
    }
    // functionの追加
    // 起動時に，フレンドリストを取ってくる用の関数
    private IEnumerator CallFriendStartAPI()
    {
        // Cached here for SearchOneFriendCallAPI, which uses it without fetching it again.
        SetData = SingletonMonoBehaviour<TotalDataManager>.Instance.SetData;

        SetButtonsMeisaiList(NowList);
        ButtonsOrder1.GetComponent<Image>().sprite = Order1_1;
        ButtonsOrder2.GetComponent<Image>().sprite = Order2_1;
        // キャラの更新
        yield return StartCoroutine(CharaController.UpdateCharaData());
        // フレンド情報の入手
        yield return StartCoroutine(GetFriendDataListAll(NowList));
        // コールされた情報の並び変え
        yield return StartCoroutine(SetOrderMethod());

        // リストの並び変え
        DownloadSpriteListImage(delegate
        {
            SetFriendDataList(NowList);
        });
    }
    // SpriteDownload関数まとめ
    private void DownloadSpriteListImage(UnityAction callback)
    {
        // Distinct keeps the first occurrence of each name in order, so repeated fetches do not
        // request the same sprite twice in one load.
        var tempSortList = DownloadSpriteList.Distinct();
        List<string> tempImageList = tempSortList.ToList();

        // The callback runs after V2ResourceManager has handled the list, which is when rows can
        // draw the sprites by name.
        SingletonMonoBehaviour<V2ResourceManager>.Instance.
        LoadAllSpritesbyList(0, tempImageList, callback);
    }
    // フレンドを表示するリストボタンの設定
    private void SetFriendList(int type)
    {
        // SE再生追加，2020/04/07現状!
        SECtrl.TapSE_Small_Static();

        // 5の時はフレンド情報を強制更新しつつ->4の表示を行う
        if(type == 5)
        {
            StartCoroutine(SetUpdateButtonStatus());
            HaveToUpdateFriendSearchAPIinList = true;
            type = 4;
        }
        
        // ボタンのサイズ変更
        NowList = type;
        SetButtonsMeisaiList(type);
        
        if(type == 4)
        {
            // APIコール＋4の表示
            if (HaveToUpdateFriendSearchAPIinList)
            {
                // The flag is cleared before the coroutine starts, so a second tap during the call
                // takes the cheaper dataType 4 path.
                HaveToUpdateFriendSearchAPIinList = false;
                    
                StartCoroutine(GetFriendDataListAll(3, delegate
                    {
                        DownloadSpriteListImage(delegate
                        {
                            SetFriendDataList(type);
                        });
                    })
                );
            }
            // 4の表示
            else
            {
                // dataType 4 rebuilds FriendDataList4 from data already held without calling the
                // search API.
                StartCoroutine(GetFriendDataListAll(4, delegate
                    {
                        DownloadSpriteListImage(delegate
                        {
                            SetFriendDataList(type);
                        });
                    })
                );
            }
        }
        else
        {
            // APIコール＋表示
            if (HaveToUpdateFriendAPI)
            {
                // The flag is consumed here, so only the first switch after a type-1 action
                // refetches; LoadingCover covers the list until the draw.
                HaveToUpdateFriendAPI = false;
                LoadingCover.SetActive(true);

                // dataType 1 refreshes all three friend lists through the API and then sorts the
                // list of the new tab.
                StartCoroutine(GetFriendDataListAll(1, delegate
                    {
                        StartCoroutine(SetOrderMethod(delegate
                        {
                            SetFriendDataList(type);
                        }));
                    })
                );
            }
            // 表示
            else
            {
                // No API call: only the current list is re-sorted with NowOrder and redrawn.
                StartCoroutine(SetOrderMethod(delegate
                {
                    SetFriendDataList(type);
                }));
            }
        }
    }

    // 追加2020/04/09 フレンド数ゼロの時，更新ボタンを押しまくると落ちる，専用ボタン状態で時間をおいて復活
    private IEnumerator SetUpdateButtonStatus()
    {
        // Blocks repeated taps on Update for five seconds of scaled time; Time.timeScale stretches
        // or shortens this wait.
        Update.GetComponent<Button>().interactable = false;

        yield return new WaitForSeconds(5);

        Update.GetComponent<Button>().interactable = true;

        yield return null;
    }

    // APIのコールと，APIのデータをリストにする関数
    private IEnumerator ResetFriendList(bool sendIPFlag = false)
    {
        // 開かれているページがフレンド検索の時
        if (NowList == 4)
        {
            // ロードカバー表示
            LoadingCover.SetActive(true);

            // Stops a second tap on the row that just sent a request before the list is redrawn.
            if(AddFriendButton != null)
            {
                AddFriendButton.interactable = false;
                AddFriendButton = null;
            }

            // APIコール後，リスト表示
            if (HaveToUpdateFriendSearchAPI)
            {
                HaveToUpdateFriendSearchAPI = false;

                yield return StartCoroutine(GetFriendDataListAll(3, delegate
                    {
                        DownloadSpriteListImage(delegate
                        {
                            SetFriendDataList(NowList);
                        });
                    })
                );
            }
            // リスト表示
            else
            {
                // The search call is still made, but sprites are not reloaded, so rows draw with
                // sprites loaded before.
                yield return StartCoroutine(GetFriendDataListAll(3, delegate
                    {
                        SetFriendDataList(NowList);
                    })
                );
            }
        }
        // 開かれているページがフレンド検索以外の時
        else
        {
            // IP送付を行ったかどうか，実施すると新しいレベルを得ているので判定を取る
            // IP送付時
            if(sendIPFlag)
            {
                yield return StartCoroutine(GetFriendDataListAll(1));
            }
            // IP送付時以外，フレンド拒否，フレンド取消，主にフレンド申請取消や，フレンド検索時，
            else
            {
                yield return StartCoroutine(GetFriendDataListAll(2));
            }

            // 出た配列の並び変え
            yield return StartCoroutine(SetOrderMethod());

            // リストボタンの状態更新
            SetButtonsMeisaiList(NowList);
            // 表示
            SetFriendDataList(NowList);
        }
    }
    // フレンド情報をリストにする関数
    private IEnumerator GetFriendDataListAll(int dataType, UnityAction callback = null)
    {
        // 現在，データコールで回収できないフレンドリストを強制的に入手できるので，それを使って配列情報の作成を行う，昔はAPIコールもできたので，強制的に使用していないだけ

        // リストの初期化
        // フレンドリスト取得時
        if (dataType == 1)
        {
            FriendDataList1 = new List<FriendElement>();
            FriendDataList2 = new List<FriendElement>();
            FriendDataList3 = new List<FriendElement>();
            // API呼出時，フレンドリストを表示する
            SetData.Install("SetFriend", null, "ClearFriendIDSelection", null, null);

            yield return StartCoroutine(Caller.CallFriendAPI(0));
        }
        // 検索->4以外時
        else if (dataType == 2)
        {
            FriendDataList1 = new List<FriendElement>();
            FriendDataList2 = new List<FriendElement>();
            FriendDataList3 = new List<FriendElement>();
        }
        // 取得時
        else if (dataType == 3)
        {
            FriendDataList4 = new List<FriendElement>();

            // OverWriteRequestList is passed so the search call replaces the list data read below.
            yield return StartCoroutine(Caller.CallFriendSearchAPI(GetFriendSearchType.OverWriteRequestList));
        }
        else
        {
            FriendDataList4 = new List<FriendElement>();
        }

        // The data store is re-read after any API call so the loop sees the new values together
        // with time, rank and stamina cap.
        TakeData = SingletonMonoBehaviour<TotalDataManager>.Instance.TakeData;
        NowTime = ToParseDate.ParseDate(TakeData.Take("PlayerBasicInfo", "NowTime"));
        NowUserRank = TakeData.TakeInt("PlayerBasicInfo", "RankInfo", "Rank");
        G1StaminaMax = TakeData.TakeInt("PlayerGameInfo", "G1StaminaMax");

        // Both friend and search builds loop over FriendListInfo; only the final placement depends
        // on dataType.
        int MyFriendCount = TakeData.TakeInt("FriendListInfo", "FriendCount");
        // 今のフレンドリストの全部をなめていくループ
        // 数ループ(0~MAX)
        for (int i = 0; i < MyFriendCount; i++)
        {
            FriendElement tempElement = new FriendElement(false);
            // Each index resolves to a friend ID; all other fields are then looked up by that ID.
            tempElement.FriendID = TakeData.Take("FriendListInfo", "FriendID", i.ToString(), "LoginTime");
            tempElement.FriendDispStatus = TakeData.TakeInt("FriendInfo", "FriendDispStatus", tempElement.FriendID);
            string tempFriendApplyTime = TakeData.Take("FriendInfo", "FriendApplyTime", tempElement.FriendID);
            string tempFriendOKTime = TakeData.Take("FriendInfo", "FriendOKTime", tempElement.FriendID);
            string tempLoginTime = TakeData.Take("FriendInfo", "LoginTime", tempElement.FriendID);
            tempElement.FriendApplyTime = ToParseDate.ParseDate(tempFriendApplyTime);
            tempElement.FriendOKTime = ToParseDate.ParseDate(tempFriendOKTime);
            tempElement.LoginTime = ToParseDate.ParseDate(tempLoginTime);
            tempElement.NickName = TakeData.Take("FriendInfo", "NickName", tempElement.FriendID);
            tempElement.Comment = TakeData.Take("FriendInfo", "Comment", tempElement.FriendID);
            tempElement.Title = TakeData.Take("FriendInfo", "Title", tempElement.FriendID);
            tempElement.IPSentFlag = TakeData.TakeInt("FriendInfo", "IPSentFlag", tempElement.FriendID);
            tempElement.Rank = TakeData.TakeInt("FriendInfo", "Rank", tempElement.FriendID);
            tempElement.CardsCount = TakeData.TakeInt("FriendInfo", "CardsCount", tempElement.FriendID);
            // URank1 to URank6 read unit keys in the order 2, 4, 5, 1, 3, 6, and the profile shows
            // them in that order in slots Unit1 to Unit6.
            tempElement.URank1 = TakeData.TakeInt("FriendInfo", "URank", tempElement.FriendID, "2");
            tempElement.URank2 = TakeData.TakeInt("FriendInfo", "URank", tempElement.FriendID, "4");
            tempElement.URank3 = TakeData.TakeInt("FriendInfo", "URank", tempElement.FriendID, "5");
            tempElement.URank4 = TakeData.TakeInt("FriendInfo", "URank", tempElement.FriendID, "1");
            tempElement.URank5 = TakeData.TakeInt("FriendInfo", "URank", tempElement.FriendID, "3");
            tempElement.URank6 = TakeData.TakeInt("FriendInfo", "URank", tempElement.FriendID, "6");

            // order1 to order3 are the sort keys used by SetOrderMethod; order4 is the tie-breaker
            // when two keys are equal.
            tempElement.order1 = tempElement.LoginTime;
            tempElement.order2 = tempElement.Rank;
            tempElement.order3 = tempElement.FriendOKTime;
            tempElement.order4 = TakeData.TakeInt("FriendListInfo", "FriendID", i.ToString(), "LoginTime");

            tempElement.CardList = new List<FriendCardElement>();
            // A friend with CardsCount 0 gets an empty CardList and leaves the FirstCard fields at
            // their defaults.
            for (int j = 0; j < tempElement.CardsCount; j++)
            {
                FriendCardElement tempCardElement = new FriendCardElement(false);
                tempCardElement.CardCID = TakeData.TakeInt("FriendCardInfo", "CardID", tempElement.FriendID, j.ToString());
                tempCardElement.CardRarity = TakeData.TakeInt("CardTableData", "Rarity", tempCardElement.CardCID.ToString());
                tempCardElement.CardElement = TakeData.TakeInt("CardTableData", "Element", tempCardElement.CardCID.ToString());
                tempCardElement.CardCVLessonCount = TakeData.TakeInt("FriendCardInfo", "CVLessonCount", tempElement.FriendID, j.ToString());

                tempCardElement.CardClassUpFlag = 0;
                // Example: CVLessonCount 5 with rarity 2 gives flag 1 and the class_up icon; the
                // same count with rarity 1, or count 4 at any rarity, gives flag 0.
                if (tempCardElement.CardCVLessonCount >= 5 && tempCardElement.CardRarity > 1)
                {
                    tempCardElement.CardClassUpFlag = 1;
                }

                tempElement.CardList.Add(tempCardElement);

                // とりあえず最初の情報だけ保持しておく
                if (j == 0)
                {
                    tempElement.FirstCardCID = tempCardElement.CardCID;
                    tempElement.FirstCardRarity = tempCardElement.CardRarity;
                    tempElement.FirstCardElement = tempCardElement.CardElement;
                    tempElement.FirstCardClassUpFlag = tempCardElement.CardClassUpFlag;

                    // ダウンロードリスト変更，2020/05/11
                    if(tempElement.FirstCardClassUpFlag == 1)
                    {
                        DownloadSpriteList.Add("card_icon_" + tempElement.FirstCardCID + "_class_up");
                    }
                    else
                    {
                        DownloadSpriteList.Add("card_icon_" + tempElement.FirstCardCID);
                    }
                    DownloadSpriteList.Add("player_title_" + tempElement.Title);
                }
            }

            // フレンド情報の挿入（新規フレンド申請中，直接の申請中，フレンド）
            if (dataType == 1 || dataType == 2)
            {
                if (tempElement.FriendDispStatus == 1)
                {
                    FriendDataList2.Add(tempElement);
                }
                else if (tempElement.FriendDispStatus == 2)
                {
                    FriendDataList3.Add(tempElement);
                }
                // フレンド
                else if (tempElement.FriendDispStatus == 3)
                {
                    FriendDataList1.Add(tempElement);
                }
            }
            // フレンド情報の挿入（検索時）
            else
            {
                // Search results are forced to status 4 so that the profile panel shows the
                // request button for them.
                tempElement.FriendDispStatus = 4;
                FriendDataList4.Add(tempElement);
            }
        }

        // フレンド申請の数を取得して，扱えるリストのLoad数を更新する
        if (dataType == 1 || dataType == 2)
        {
            // Runs only after lists 1 to 3 were rebuilt, since the count reads FriendDataList1 and
            // NowUserRank.
            UpdateFriendCount();
        }

        // コールバックが存在する場合
        yield return null;
        if (callback != null)
        {
            callback();
        }
    }
    // DataFunction作成(渡されてきた情報をリストにまとめる)
    private void SetFriendDataList(int type)
    {
        // Clones are parented beside the template so they appear in the same scroll content.
        Transform FriendListTransform = FriendInfo.transform.parent;
        int tempLoopCount = 0;

        // The NoFriend text is chosen here even for non-empty lists; it only becomes visible when
        // the list is empty and the tab is not 4.
        switch (type)
        {
            case 1:
                tempLoopCount = FriendDataList1.Count;
                NoFriendText.text = FriendCode.NoFriend1;
                break;
            case 2:
                tempLoopCount = FriendDataList2.Count;
                NoFriendText.text = FriendCode.NoFriend2;
                break;
            case 3:
                tempLoopCount = FriendDataList3.Count;
                NoFriendText.text = FriendCode.NoFriend3;
                break;
            case 4:
                tempLoopCount = FriendDataList4.Count;
                NoFriendText.text = string.Empty;
                break;
            default:
                tempLoopCount = 0;
                NoFriendText.text = FriendCode.NoFriendError;
                break;
        }

        // ファンにIPの送付を行うボタンの状態をリセットする
        if(FriendDataList1.Count == 0)
        {
            IPPresentAll.GetComponent<Button>().interactable = false;
        }
        else
        {
            IPPresentAll.GetComponent<Button>().interactable = true;
        }
        // フレンド依頼の付き合いを取りやめるボタンの状態をリセットする
        if (FriendDataList2.Count == 0)
        {
            CancelAll.GetComponent<Button>().interactable = false;
        }
        else
        {
            CancelAll.GetComponent<Button>().interactable = true;
        }
        // フレンド承認にかかわる数
        RequestCount1.text = FriendDataList3.Count.ToString();
        RequestCount2.text = FriendDataList3.Count.ToString();
        if(FriendDataList3.Count == 0)
        {
            RefuseAll.GetComponent<Button>().interactable = false;
            RequestCount1.transform.parent.gameObject.SetActive(false);
            RequestCount2.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            RefuseAll.GetComponent<Button>().interactable = true;
            RequestCount1.transform.parent.gameObject.SetActive(true);
            RequestCount2.transform.parent.gameObject.SetActive(true);
        }

        // Counts tab 1 friends with IPSentFlag 0; on other tabs it stays 0, which leaves
        // IPPresentAll non-interactable while it is hidden there.
        int tempCount = 0;

        for (int i = 0; i < tempLoopCount; i++)
        {
            // リストにGameObjectを追加して，ここのリストを増幅する必要がある．
            if (i < FriendsListObjects.Count)
            {
                FriendsListObjects[i].SetActive(true);
            }
            else
            {
                GameObject tempGameObject = GameObject.Instantiate(FriendInfo);
                tempGameObject.transform.SetParent(FriendListTransform);
                tempGameObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                tempGameObject.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
                tempGameObject.gameObject.SetActive(true);
                FriendsListObjects.Add(tempGameObject);
            }

            // Declared inside the loop, so each row's listener captures its own element instead of
            // the last one.
            FriendElement tempElement;

            switch (type)
            {
                case 1:
                    tempElement = FriendDataList1[i];

                    if (tempElement.IPSentFlag == 0)
                    {
                        tempCount++;
                    }

                    break;
                case 2:
                    tempElement = FriendDataList2[i];
                    break;
                case 3:
                    tempElement = FriendDataList3[i];
                    break;
                case 4:
                    tempElement = FriendDataList4[i];
                    break;
                default:
                    tempElement = FriendDataList1[i];
                    break;
            }

            // Every row reached here is set up afresh, because a pooled row may last have shown
            // another tab with other buttons and comments.
            GameObject FriendInfoRow = FriendsListObjects[i];
            Text UserName = FriendInfoRow.transform.Find("UserName").GetComponent<Text>();
            Text UserRank = FriendInfoRow.transform.Find("UserRank").GetComponent<Text>();
            Text CommentForIP = FriendInfoRow.transform.Find("CommentL").GetComponent<Text>();
            Text CommentNoIP = FriendInfoRow.transform.Find("CommentS").GetComponent<Text>();
            Text CommentWithIP = FriendInfoRow.transform.Find("CommentM").GetComponent<Text>();
            Text LastLogin = FriendInfoRow.transform.Find("LastLogin").GetComponent<Text>();

            UserName.text = tempElement.NickName;
            UserRank.text = tempElement.Rank.ToString();
            CommentForIP.text = tempElement.Comment;
            CommentWithIP.text = tempElement.Comment;
            CommentNoIP.text = tempElement.Comment;

            // 最終ログイン
            TimeSpan tempTimeSpan = NowTime - tempElement.LoginTime;
            if (tempTimeSpan.Days > 0)
            {
                LastLogin.text = "最終ログイン  " + tempTimeSpan.Days.ToString() + " 日前";
            }
            else if (tempTimeSpan.Hours > 0)
            {
                LastLogin.text = "最終ログイン  " + tempTimeSpan.Hours.ToString() + " 時間前";
            }
            else
            {
                LastLogin.text = "最終ログイン  " + tempTimeSpan.Minutes.ToString() + " 分前";
            }

            // --- Data更新のクールタイムが存在する場合時間を変換することが可能-> 今はいじるわけではないので１日前一気に反映されたものとして考える ---
            GameObject FriendNewFlag = FriendInfoRow.transform.Find("New").gameObject;
            // The New marker shows until a full day has passed since FriendOKTime: 23 hours 59
            // minutes still shows it, 24 hours hides it.
            if ((NowTime - tempElement.FriendOKTime).Days >= 1)
            {
                FriendNewFlag.SetActive(false);
            }
            else
            {
                FriendNewFlag.SetActive(true);
            }

            // --- 画像情報入手(画像がないときは，ファイルを引っ張ってくる！) ---
            Image UserTitle = FriendInfoRow.transform.Find("Title").gameObject.GetComponent<Image>();
            Image CardImage = FriendInfoRow.transform.Find("Card").gameObject.GetComponent<Image>();
            Image CardRarityFrame = FriendInfoRow.transform.Find("Card/Frame").gameObject.GetComponent<Image>();
            Image CardRarityStar = FriendInfoRow.transform.Find("Card/Star").gameObject.GetComponent<Image>();
            Image CardElementImage = FriendInfoRow.transform.Find("Card/Attribute").gameObject.GetComponent<Image>();

            // These GetSprite calls return sprites by the names queued in DownloadSpriteList, so
            // the draw depends on DownloadSpriteListImage having run for these names.
            UserTitle.GetComponent<Image>().sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite(
                "player_title_" + tempElement.Title
            );

            if(tempElement.FirstCardClassUpFlag == 1)
            {
                CardImage.GetComponent<Image>().sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite(
                    "card_icon_" + tempElement.FirstCardCID + "_class_up",
                    null,
                    false
                );
            }
            else
            {
                CardImage.GetComponent<Image>().sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite(
                    "card_icon_" + tempElement.FirstCardCID,
                    null,
                    false
                );
            }

            // Frame and star names are built from IFCode's rarity text in lower case, and the
            // attribute name from IFCode's attribute text.
            CardRarityFrame.GetComponent<Image>().sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite(
                "card_frame_" + IFCode.GetCardRarity(tempElement.FirstCardRarity).ToLower(),
                null,
                false
            );

            CardRarityStar.GetComponent<Image>().sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite(
                "card_frame_star_" + IFCode.GetCardRarity(tempElement.FirstCardRarity).ToLower(),
                null,
                false
            );

            CardElementImage.GetComponent<Image>().sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite(
                "card_attribute_" + IFCode.GetCardAttribute(tempElement.FirstCardElement),
                null,
                false
            );

            // Buttonのon
            Button FriendButtonRefuse = FriendInfoRow.transform.Find("Button1").gameObject.GetComponent<Button>();
            Button FriendButtonOK = FriendInfoRow.transform.Find("Button2-1").gameObject.GetComponent<Button>();
            Button FriendButtonRequest = FriendInfoRow.transform.Find("Button2-2").gameObject.GetComponent<Button>();
            Button FriendButtonCancel = FriendInfoRow.transform.Find("Button2-3").gameObject.GetComponent<Button>();
            Button FriendButtonProf = FriendInfoRow.transform.Find("Button3").gameObject.GetComponent<Button>();
            // ID and name are copied into locals so the listeners below keep the values of this
            // row.
            string tempFriendID = tempElement.FriendID;
            string tempFriendName = tempElement.NickName;
            // 表示ボタンの状態のリセット
            FriendButtonRefuse.gameObject.SetActive(false);
            FriendButtonOK.gameObject.SetActive(false);
            FriendButtonRequest.gameObject.SetActive(false);
            FriendButtonCancel.gameObject.SetActive(false);
            FriendButtonProf.gameObject.SetActive(true);

            // 忘却することと，入力すること
            FriendButtonRefuse.onClick.RemoveAllListeners();
            FriendButtonOK.onClick.RemoveAllListeners();
            FriendButtonRequest.onClick.RemoveAllListeners();
            FriendButtonCancel.onClick.RemoveAllListeners();
            FriendButtonProf.onClick.RemoveAllListeners();
            FriendButtonProf.onClick.AddListener(delegate
            {
                ToOpenFriendProfile(tempElement);
            });

            switch (type)
            {
                // Each tab shows one of the three comment texts: CommentL on tab 1, CommentM on
                // tabs 2 and 4, CommentS on tab 3.
                case 1:
                    CommentForIP.gameObject.SetActive(true);
                    CommentWithIP.gameObject.SetActive(false);
                    CommentNoIP.gameObject.SetActive(false);
                    break;
                case 2:
                    CommentForIP.gameObject.SetActive(false);
                    CommentWithIP.gameObject.SetActive(true);
                    CommentNoIP.gameObject.SetActive(false);
                    FriendButtonCancel.gameObject.SetActive(true);
                    FriendButtonCancel.onClick.AddListener(delegate
                    {
                        ToOpenFirstWindowForOne(4, tempFriendID, tempFriendName);
                    });
                    break;
                case 3:
                    CommentForIP.gameObject.SetActive(false);
                    CommentWithIP.gameObject.SetActive(false);
                    CommentNoIP.gameObject.SetActive(true);
                    FriendButtonRefuse.gameObject.SetActive(true);
                    FriendButtonRefuse.onClick.AddListener(delegate
                    {
                        ToOpenFirstWindowForOne(3, tempFriendID, tempFriendName);
                    });
                    FriendButtonOK.gameObject.SetActive(true);
                    FriendButtonOK.onClick.AddListener(delegate
                    {
                        ToOpenFirstWindowForOne(2, tempFriendID, tempFriendName);
                    });
                    break;
                case 4:
                    CommentForIP.gameObject.SetActive(false);
                    CommentWithIP.gameObject.SetActive(true);
                    CommentNoIP.gameObject.SetActive(false);
                    FriendButtonRequest.gameObject.SetActive(true);
                    // ResetFriendList may have made this button non-interactable, so it is
                    // re-enabled each time a search row is drawn.
                    FriendButtonRequest.interactable = true;
                    FriendButtonRequest.onClick.AddListener(delegate
                    {
                        // The tapped button is remembered so that ResetFriendList can disable it
                        // after the request.
                        AddFriendButton = FriendButtonRequest;
                        ToOpenFirstWindowForOne(1, tempFriendID, tempFriendName);
                    });
                    break;
                default:
                    break;
            }
        }

        // とりあえずのリストの空白を埋める.
        for (int i = tempLoopCount; i < FriendsListObjects.Count; i++)
        {
            FriendsListObjects[i].SetActive(false);
        }

        // Scroll position is reset to the 1.0 end on every draw, so a redraw after sorting or an
        // action does not keep the previous offset.
        Scrollbar.value = 1.0f;

        // When no friend can still receive IP, bulk sending is disabled even though the list is
        // not empty.
        if (tempCount == 0)
        {
            IPPresentAll.GetComponent<Button>().interactable = false;
        }

        // フレンドがまだ存在しないときに"NoFriend"という文字が存在していたらTRUE
        if ((type != 4) && (tempLoopCount == 0))
        {
            NoFriend.SetActive(true);
        }
        else
        {
            NoFriend.SetActive(false);
        }

        // ロードカバー非表示
        LoadingCover.SetActive(false);
    }


    // フレンド詳細情報の表示関数
    private void ToOpenFriendProfile(FriendElement tempElement)
    {
        // SE再生追加，2020/04/08
        SECtrl.TapSE_MenuOpen_Static();

        // The list view is hidden at once, while the profile panel appears only after card sprites
        // have loaded in ToOpenFriendProfileAfter.
        FriendView.SetActive(false);

        // 他のプレイヤーのステータスのの称号を表示する，情報
        Title.GetComponent<Image>().sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite(
            "player_title_" + tempElement.Title
        );
        Rank.text = tempElement.Rank.ToString();
        UserName.text = tempElement.NickName;
        Comment.text = tempElement.Comment;
        // Unit slots show URank1 to URank6 in order; see the key order in GetFriendDataListAll.
        UnitRanks.transform.Find("Unit1/UnitRank").gameObject.GetComponent<Text>().text = tempElement.URank1.ToString();
        UnitRanks.transform.Find("Unit2/UnitRank").gameObject.GetComponent<Text>().text = tempElement.URank2.ToString();
        UnitRanks.transform.Find("Unit3/UnitRank").gameObject.GetComponent<Text>().text = tempElement.URank3.ToString();
        UnitRanks.transform.Find("Unit4/UnitRank").gameObject.GetComponent<Text>().text = tempElement.URank4.ToString();
        UnitRanks.transform.Find("Unit5/UnitRank").gameObject.GetComponent<Text>().text = tempElement.URank5.ToString();
        UnitRanks.transform.Find("Unit6/UnitRank").gameObject.GetComponent<Text>().text = tempElement.URank6.ToString();


        // The profile has slots Card1..Card5, so at most five cards are shown. Extra cards are
        // ignored, and slots beyond the friend's card count are hidden.
        int tempCardCount = tempElement.CardList.Count;
        if (tempCardCount > 5)
        {
            tempCardCount = 5;
        }

        // Icon names for up to five cards are collected and loaded before filling the slots, since
        // the list fetch only queued the first card's icon.
        List<string> tempList = new List<string>();
        for (int i = 0; i < tempCardCount; i++)
        {
            FriendCardElement tempCardElement;
            tempCardElement = tempElement.CardList[i];

            if (tempCardElement.CardClassUpFlag == 1)
            {
                tempList.Add("card_icon_" + tempCardElement.CardCID + "_class_up");
            }
            else
            {
                tempList.Add("card_icon_" + tempCardElement.CardCID);
            }

        }

        var tempSortList = tempList.Distinct();
        List<string> tempImageList = tempSortList.ToList();

        // Loading ends with ToOpenFriendProfileAfter, which fills the card slots and shows the
        // panel.
        SingletonMonoBehaviour<V2ResourceManager>.Instance.
        LoadAllSpritesbyList(0, tempImageList, delegate
        {
            ToOpenFriendProfileAfter(tempElement);
        });
    }
    // フレンド詳細情報を開いた後の処理
    private void ToOpenFriendProfileAfter(FriendElement tempElement)
    {
        int tempCardCount = tempElement.CardList.Count;
        if (tempCardCount > 5)
        {
            tempCardCount = 5;
        }

        for (int i = 0; i < tempCardCount; i++)
        {
            FriendCardElement tempCardElement;
            tempCardElement = tempElement.CardList[i];

            // Slot names are Card1 to Card5; each slot is enabled again because an earlier profile
            // with fewer cards may have hidden it.
            Image tempCard = Characters.transform.Find("Card" + (i + 1)).GetComponent<Image>();
            Image tempCardFrame = Characters.transform.Find("Card" + (i + 1) + "/Frame").GetComponent<Image>();
            Image tempCardStar = Characters.transform.Find("Card" + (i + 1) + "/Star").GetComponent<Image>();
            Image tempCardAttribute = Characters.transform.Find("Card" + (i + 1) + "/Attribute").GetComponent<Image>();
            tempCard.gameObject.SetActive(true);

            // GetSprite here hands the sprite to a callback, and each callback writes to the Image
            // captured for its own slot.
            if (tempCardElement.CardClassUpFlag == 1)
            {
                SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite(
                    "card_icon_" + tempCardElement.CardCID + "_class_up",
                    delegate (Sprite Sprite)
                    {
                        tempCard.sprite = Sprite;
                    },
                    false
                );
            }
            else
            {
                SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite(
                    "card_icon_" + tempCardElement.CardCID,
                    delegate (Sprite Sprite)
                    {
                        tempCard.sprite = Sprite;
                    },
                    false
                );
            }

            SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite(
                "card_frame_" + IFCode.GetCardRarity(tempCardElement.CardRarity).ToLower(),
                delegate (Sprite Sprite)
                {
                    tempCardFrame.sprite = Sprite;
                },
                false
            );

            SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite(
                "card_frame_star_" + IFCode.GetCardRarity(tempCardElement.CardRarity).ToLower(),
                delegate (Sprite Sprite)
                {
                    tempCardStar.sprite = Sprite;
                },
                false
            );

            SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite(
                "card_attribute_" + IFCode.GetCardAttribute(tempCardElement.CardElement),
                delegate (Sprite Sprite)
                {
                    tempCardAttribute.sprite = Sprite;
                },
                false
            );
        }

        // Slots past the friend's card count are hidden; with two cards, Card3 to Card5 are turned
        // off.
        for (int i = tempCardCount; i < 5; i++)
        {
            Characters.transform.Find("Card" + (i + 1)).gameObject.SetActive(false);
        }

        GameObject ButtonInvite = ButtonListForProfile.transform.Find("Button1").gameObject;
        GameObject ButtonIP = ButtonListForProfile.transform.Find("Button2").gameObject;
        GameObject ButtonApply = ButtonListForProfile.transform.Find("Button3").gameObject;
        GameObject ButtonDelete = ButtonListForProfile.transform.Find("Button4").gameObject;
        GameObject ButtonRefuse = ButtonListForProfile.transform.Find("Button5").gameObject;
        GameObject ButtonOK = ButtonListForProfile.transform.Find("Button6").gameObject;

        string tempFriendID = tempElement.FriendID;
        string tempFriendName = tempElement.NickName;

        // Every profile button is hidden and stripped first, so only the buttons for this friend's
        // status stay active with current listeners.
        ButtonInvite.SetActive(false);
        ButtonIP.SetActive(false);
        ButtonApply.SetActive(false);
        ButtonDelete.SetActive(false);
        ButtonRefuse.SetActive(false);
        ButtonOK.SetActive(false);
        ButtonInvite.GetComponent<Button>().onClick.RemoveAllListeners();
        ButtonIP.GetComponent<Button>().onClick.RemoveAllListeners();
        ButtonApply.GetComponent<Button>().onClick.RemoveAllListeners();
        ButtonDelete.GetComponent<Button>().onClick.RemoveAllListeners();
        ButtonRefuse.GetComponent<Button>().onClick.RemoveAllListeners();
        ButtonOK.GetComponent<Button>().onClick.RemoveAllListeners();
        // Buttons follow status: 3 gets action 5 and IP sending, 1 gets action 4, 2 gets actions 3
        // and 2, 4 gets action 1; each action goes through ToOpenFirstWindowForOne.
        switch (tempElement.FriendDispStatus)
        {
            case 3:
                // フレンド申請取消
                ButtonInvite.SetActive(true);
                ButtonInvite.GetComponent<Button>().onClick.AddListener(delegate
                {
                    ToOpenFirstWindowForOne(5, tempFriendID, tempFriendName);
                });
                ButtonIP.SetActive(true);
                ButtonIP.GetComponent<Button>().onClick.AddListener(delegate
                {
                    SendIP(tempFriendID, tempFriendName);
                });
                // The IP button stays visible but cannot be tapped when IPSentFlag is 1.
                if (tempElement.IPSentFlag == 1)
                {
                    ButtonIP.GetComponent<Button>().interactable = false;
                }
                else
                {
                    ButtonIP.GetComponent<Button>().interactable = true;
                }
                break;
            case 1:
                // 申請キャンセル
                ButtonApply.SetActive(true);
                ButtonApply.GetComponent<Button>().onClick.AddListener(delegate
                {
                    ToOpenFirstWindowForOne(4, tempFriendID, tempFriendName);
                });
                break;
            case 2:
                // フレンド申請拒否，2020/08/05
                ButtonDelete.SetActive(true);
                ButtonDelete.GetComponent<Button>().onClick.AddListener(delegate
                {
                    ToOpenFirstWindowForOne(3, tempFriendID, tempFriendName);
                });
                // フレンド申請OK，2020/08/05
                ButtonRefuse.SetActive(true);
                ButtonRefuse.GetComponent<Button>().onClick.AddListener(delegate
                {
                    ToOpenFirstWindowForOne(2, tempFriendID, tempFriendName);
                });
                break;
            case 4:
                // 申請する
                ButtonOK.SetActive(true);
                ButtonOK.GetComponent<Button>().onClick.AddListener(delegate
                {
                    ToOpenFirstWindowForOne(1, tempFriendID, tempFriendName);
                });
                break;
            // Other statuses show Button1 and Button2 without listeners, since all listeners were
            // removed above.
            default:
                ButtonInvite.SetActive(true);
                ButtonIP.SetActive(true);
                break;
        }

        FriendProfile.SetActive(true);
    }


    // フレンド送受信ウィンドウ-基本(フレンド押下時)
    private void ToOpenFirstWindowForOne(int type, string userID = null, string userName = null)
    {
        // SE再生追加，2020/04/07現状!
        SECtrl.TapSE_Small_Static();

        // A user ID means a single-user action, whose title and message use the For One texts with
        // the name in front; null means a bulk action using the For All texts.
        if (userID != null)
        {
            WindowSmallTitle.text = FriendCode.GetFriendWindowFirstTitleForOne(type);
            WindowSmallMessage.text = userName + FriendCode.GetFriendWindowFirstMessageForOne(type);
        }
        else
        {
            WindowSmallTitle.text = FriendCode.GetFriendWindowFirstTitleForAll(type);
            WindowSmallMessage.text = FriendCode.GetFriendWindowFirstMessageForAll(type);
        }

        // Listeners are replaced each time so an OK tap acts only on the type and user of the
        // latest window.
        WindowSmallOK.onClick.RemoveAllListeners();
        WindowSmallCancel.onClick.RemoveAllListeners();
        WindowSmallClose.onClick.RemoveAllListeners();

        WindowSmallOK.onClick.AddListener(delegate
        {
            // OK raises the safe panel, selects the IDs, then starts the API call; the window
            // itself is closed later by CheckErrorAfterCallFriendAPI.
            WindowSmallSafePanel.SetActive(true);
            SetIDToSetData(type, userID);
            ReadyToCallFriendAPIChangeFriend(type, userName);
        });
        WindowSmallCancel.onClick.AddListener(delegate
        {
            PublicMethodStory.SetPopUpClose(WindowSmall);
        });
        WindowSmallClose.onClick.AddListener(delegate
        {
            PublicMethodStory.SetPopUpClose(WindowSmall);
        });

        // Opening happens after the listeners are in place, so the window never shows with stale
        // actions.
        PublicMethodStory.SetPopUpOpen(WindowSmall);
    }

    // SetDataのフレンド処理対象IDを入れてあげる関数
    private void SetIDToSetData(int type, string userID)
    {
        SetData = SingletonMonoBehaviour<TotalDataManager>.Instance.SetData;
        
        // リストをすべてクリアする
        SetData.Install("SetFriend", null, "ClearFriendIDSelection", null, null);
        
        // IDが存在する場合
        if (userID != null)
        {
            SetData.Install("SetFriend", userID, "AddFriendIDSelection", null, null);
        }
        // IDが存在しない場合
        else
        {
            // For bulk actions, types 2 and 3 select every entry of FriendDataList3; type 4 and
            // any other type select FriendDataList2.
            int loopCount = 0;
            switch (type)
            {
                case 2:
                    loopCount = FriendDataList3.Count;
                    break;
                case 3:
                    loopCount = FriendDataList3.Count;
                    break;
                case 4:
                    loopCount = FriendDataList2.Count;
                    break;
                default:
                    loopCount = FriendDataList2.Count;
                    break;
            }

            // フレンド数ループ
            for (int i = 0; i < loopCount; i++)
            {
                FriendElement tempElement;
                // The same type-to-list choice as above is repeated per element, so loopCount
                // always matches the list being read.
                switch (type)
                {
                    case 2:
                        tempElement = FriendDataList3[i];
                        break;
                    case 3:
                        tempElement = FriendDataList3[i];
                        break;
                    case 4:
                        tempElement = FriendDataList2[i];
                        break;
                    default:
                        tempElement = FriendDataList2[i];
                        break;
                }
                SetData.Install("SetFriend", tempElement.FriendID, "AddFriendIDSelection", null, null);
            }
        }
    }

    // フレンド表示順序方法を指定する
    private void SetOrderType()
    {
        // SE再生追加，2020/04/07現状!
        SECtrl.TapSE_Small_Static();

        // Each tap moves to the next key in the same direction: 1→2→3→1 and 4→5→6→4, and Order1
        // changes sprite while Order2 stays.
        switch (NowOrder)
        {
            case 1:
                NowOrder = 2;
                ButtonsOrder1.GetComponent<Image>().sprite = Order1_2;
                ButtonsOrder2.GetComponent<Image>().sprite = Order2_1;
                break;
            case 2:
                NowOrder = 3;
                ButtonsOrder1.GetComponent<Image>().sprite = Order1_3;
                ButtonsOrder2.GetComponent<Image>().sprite = Order2_1;
                break;
            case 3:
                NowOrder = 1;
                ButtonsOrder1.GetComponent<Image>().sprite = Order1_1;
                ButtonsOrder2.GetComponent<Image>().sprite = Order2_1;
                break;
            case 4:
                NowOrder = 5;
                ButtonsOrder1.GetComponent<Image>().sprite = Order1_2;
                ButtonsOrder2.GetComponent<Image>().sprite = Order2_2;
                break;
            case 5:
                NowOrder = 6;
                ButtonsOrder1.GetComponent<Image>().sprite = Order1_3;
                ButtonsOrder2.GetComponent<Image>().sprite = Order2_2;
                break;
            case 6:
                NowOrder = 4;
                ButtonsOrder1.GetComponent<Image>().sprite = Order1_1;
                ButtonsOrder2.GetComponent<Image>().sprite = Order2_2;
                break;
            default:
                NowOrder = 1;
                ButtonsOrder1.GetComponent<Image>().sprite = Order1_1;
                ButtonsOrder2.GetComponent<Image>().sprite = Order2_1;
                break;
        }

        // Sorting also redraws the current list.
        StartCoroutine(SetOrderMethod());
    }
    private void SetOrderReverse()
    {
        // SE再生追加，2020/04/07現状!
        SECtrl.TapSE_Small_Static();

        // Reversing switches direction and keeps the key: 1↔4, 2↔5, 3↔6, and Order2 changes sprite
        // while Order1 stays.
        switch (NowOrder)
        {
            case 1:
                NowOrder = 4;
                ButtonsOrder1.GetComponent<Image>().sprite = Order1_1;
                ButtonsOrder2.GetComponent<Image>().sprite = Order2_2;
                break;
            case 2:
                NowOrder = 5;
                ButtonsOrder1.GetComponent<Image>().sprite = Order1_2;
                ButtonsOrder2.GetComponent<Image>().sprite = Order2_2;
                break;
            case 3:
                NowOrder = 6;
                ButtonsOrder1.GetComponent<Image>().sprite = Order1_3;
                ButtonsOrder2.GetComponent<Image>().sprite = Order2_2;
                break;
            case 4:
                NowOrder = 1;
                ButtonsOrder1.GetComponent<Image>().sprite = Order1_1;
                ButtonsOrder2.GetComponent<Image>().sprite = Order2_1;
                break;
            case 5:
                NowOrder = 2;
                ButtonsOrder1.GetComponent<Image>().sprite = Order1_2;
                ButtonsOrder2.GetComponent<Image>().sprite = Order2_1;
                break;
            case 6:
                NowOrder = 3;
                ButtonsOrder1.GetComponent<Image>().sprite = Order1_3;
                ButtonsOrder2.GetComponent<Image>().sprite = Order2_1;
                break;
            default:
                NowOrder = 1;
                ButtonsOrder1.GetComponent<Image>().sprite = Order1_1;
                ButtonsOrder2.GetComponent<Image>().sprite = Order2_1;
                break;
        }

        StartCoroutine(SetOrderMethod());
    }
    // フレンド表示順序を指定して配列を並び替える
    private IEnumerator SetOrderMethod(UnityAction callback = null)
    {
        // ソートメソッド指定用メソッド
        SortMethod method;

        // メソッド挿入
        switch (NowOrder)
        {
            //----------

            // ログイン直近ユーザー順
            case 1:
                // Newer login first: b is compared with a on DateTime, and equal times fall back
                // to ascending order4.
                method = delegate (FriendElement a, FriendElement b)
                {
                    int result = b.order1.CompareTo(a.order1);
                    if (result == 0)
                        result = a.order4 - b.order4;
                    return result;
                }; break;

            // ランキング上位ユーザー順
            case 2:
                // Ascending Rank: with ranks 12 and 30, 12 - 30 = -18, so the rank-12 entry comes
                // first.
                method = delegate (FriendElement a, FriendElement b)
                {
                    int result = a.order2 - b.order2;
                    if (result == 0)
                        result = a.order4 - b.order4;
                    return result;
                }; break;

            // 申請開始ユーザー順
            case 3:
                // Newer FriendOKTime first, ties by ascending order4.
                method = delegate (FriendElement a, FriendElement b)
                {
                    int result = b.order3.CompareTo(a.order3);
                    if (result == 0)
                        result = a.order4 - b.order4;
                    return result;
                }; break;

            //----------

            // ログイン直近ユーザー逆順
            case 4:
                // Older login first, the reverse of mode 1; ties still use ascending order4.
                method = delegate (FriendElement a, FriendElement b)
                {
                    int result = a.order1.CompareTo(b.order1);
                    if (result == 0)
                        result = a.order4 - b.order4;
                    return result;
                }; break;

            // ランキング上位ユーザー逆順
            case 5:
                // Descending Rank, the reverse of mode 2: with 12 and 30, 30 - 12 = 18, so the
                // rank-30 entry comes first.
                method = delegate (FriendElement a, FriendElement b)
                {
                    int result = b.order2 - a.order2;
                    if (result == 0)
                        result = a.order4 - b.order4;
                    return result;
                }; break;

            // 申請開始ユーザー逆順
            case 6:
                // Older FriendOKTime first, the reverse of mode 3.
                method = delegate (FriendElement a, FriendElement b)
                {
                    int result = a.order3.CompareTo(b.order3);
                    if (result == 0)
                        result = a.order4 - b.order4;
                    return result;
                }; break;

            // 予備
            default:
                // Modes outside 1 to 6 sort by descending Rank without a tie-breaker.
                Debug.Log("error");
                method = delegate (FriendElement a, FriendElement b)
                {
                    return b.order2 - a.order2;
                }; break;
        }

        // List.Sort is not stable, so entries equal on both the key and order4 may change places
        // between sorts.
        switch (NowList)
        {
            case 1:
                // The lambda adapts the custom delegate to the Comparison<FriendElement> that
                // List.Sort takes.
                FriendDataList1.Sort((a, b) => method(a, b));
                break;
            case 2:
                FriendDataList2.Sort((a, b) => method(a, b));
                break;
            case 3:
                FriendDataList3.Sort((a, b) => method(a, b));
                break;
            case 4:
                FriendDataList4.Sort((a, b) => method(a, b));
                break;
            default:
                FriendDataList1.Sort((a, b) => method(a, b));
                break;
        }
        // The sorted list is drawn here on every call, so callers that also draw afterwards draw
        // twice.
        SetFriendDataList(NowList);

        yield return null;
    }

    // functionの追加
    // フレンド変更用APIコール関数
    private void ReadyToCallFriendAPIChangeFriend(int type, string userName = null)
    {
        // Wraps the coroutine so it can be started from button listeners.
        StartCoroutine(CallFriendAPIChangeFriend(type, userName));
    }
    // フレンド変更用APIを呼ぶ関数
    private IEnumerator CallFriendAPIChangeFriend(int type, string userName)
    {
        // APIコールの実施
        yield return StartCoroutine(Caller.CallFriendAPI(type));
        yield return StartCoroutine(CheckErrorAfterCallFriendAPI(type, userName));
    }
    // フレンドAPIコール後ウィンドウ切り替え
    private IEnumerator CheckErrorAfterCallFriendAPI(int type, string userName)
    {
        // Success is read from ErrorManager right after the call; this value also decides whether
        // ResetFriendList runs when the result window closes.
        bool isSuccess = SingletonMonoBehaviour<ErrorManager>.Instance.APIErrorCode == ErrorCode.Success;
        
        if(isSuccess)
        {
            if (userName != null)
            {
                WindowMiddleTitle.text = FriendCode.GetFriendWindowSecondTitleForOne(type);
                WindowMiddleMessage.text = userName + FriendCode.GetFriendWindowSecondMessageForOne(type);
            }
            else
            {
                WindowMiddleTitle.text = FriendCode.GetFriendWindowSecondTitleForAll(type);
                WindowMiddleMessage.text = userName + FriendCode.GetFriendWindowSecondMessageForAll(type);
            }
        }
        else
        {
            // On failure the message comes from FriendCode for the API error code.
            WindowMiddleTitle.text = "フレンド申請エラー";
            WindowMiddleMessage.text = FriendCode.GetFriendWindowErrorMessage(SingletonMonoBehaviour<ErrorManager>.Instance.APIErrorCode);
        }

        // APIエラーを参照して成功パターンと失敗パターンを切り分け
        UnityAction todoAfterWindowClose = delegate
        {
            // フレンド申請の時
            if (type == 1)
            {
                // Set before ResetFriendList so that, on tab 4, the rebuild also reloads sprites
                // for new rows.
                HaveToUpdateFriendSearchAPI = true;
            }

            // Profile and second search window are closed so the refreshed list is what the user
            // sees next.
            if (FriendProfile.activeSelf)
            {
                FriendProfile.SetActive(false);
                FriendView.SetActive(true);
            }

            // フレンド画面を開いていた時
            if(SearchFriends2.activeSelf)
            {
                SearchFriends2.SetActive(false);
                searchID.text = string.Empty;
            }

            // フレンド取得APIが正常に呼ばれているならば
            if (isSuccess)
            {
                // Only a successful call refreshes the lists; on failure the lists keep their
                // current contents.
                StartCoroutine(ResetFriendList());
            }
        };

        WindowMiddleOK.onClick.RemoveAllListeners();
        WindowMiddleClose.onClick.RemoveAllListeners();

        WindowMiddleOK.onClick.AddListener(delegate
        {
            PublicMethodStory.SetPopUpClose(WindowMiddle, delegate
            {
                todoAfterWindowClose();
            });
        });
        WindowMiddleClose.onClick.AddListener(delegate
        {
            PublicMethodStory.SetPopUpClose(WindowMiddle, delegate
            {
                todoAfterWindowClose();
            });
        });

        // The confirmation window is closed first, and only then is the safe panel dropped and the
        // result window opened, so the two popups never show together.
        PublicMethodStory.SetPopUpClose(WindowSmall, delegate
        {
            WindowSmallSafePanel.SetActive(false);
            PublicMethodStory.SetPopUpOpen(WindowMiddle);
        });

        // After a type-1 action, the next switch to tabs 1 to 3 calls the friend API again,
        // whether or not the call succeeded.
        if (type == 1)
        {
            HaveToUpdateFriendAPI = true;
        }

        yield return null;
    }
    // フレンド検索ページを開く
    private void OpenFriendSearchFirst()
    {
        // The search field is cleared each time the search window opens.
        searchID.text = string.Empty;
        PublicMethodStory.SetPopUpOpen(SearchFriends);
    }
    // 自身のIDのコピー
    private void CopyMyID()
    {
        // SE再生追加，2020/04/07現状!
        SECtrl.TapSE_Small_Static();

        // Copies the ID loaded in Awake to the system clipboard.
        UniClipboard.SetText(myID);
    }
    // フレンド検索実施関数（検索ボタン押下）
    private void SearchOneFriend()
    {
        string tempID = searchID.text.ToString();

        // 文字の変換処理
        int i = 0;
        // Input must parse as an int and be exactly nine characters: "123456789" passes, while
        // "12345678" or "12345678a" opens the error window without an API call.
        if (!(int.TryParse(tempID, out i) && tempID.Length == 9))
        {
            // ウィンドウ表示
            WindowMiddleTitle.text = "フレンド申請エラー";
            WindowMiddleMessage.text = "存在しないIDです。";

            WindowMiddleOK.onClick.RemoveAllListeners();
            WindowMiddleClose.onClick.RemoveAllListeners();

            UnityAction todoAfterWindowClose = delegate
            {
                searchID.text = string.Empty;
            };

            WindowMiddleOK.onClick.AddListener(delegate
            {
                PublicMethodStory.SetPopUpClose(WindowMiddle, delegate
                {
                    todoAfterWindowClose();
                });
            });
            WindowMiddleClose.onClick.AddListener(delegate
            {
                PublicMethodStory.SetPopUpClose(WindowMiddle, delegate
                {
                    todoAfterWindowClose();
                });
            });

            PublicMethodStory.SetPopUpOpen(WindowMiddle);
        }
        else
        {
            // Valid input goes on to the search API; the first search window stays open behind the
            // result.
            StartCoroutine(SearchOneFriendCallAPI(tempID));
        }
    }
    // フレンド検索用APIをコールする処理
    private IEnumerator SearchOneFriendCallAPI(string userID)
    {
        // フレンド処理対象IDを入れなおす
        SetData.Install("SetFriend", userID, "SetSearchID", null, null);

        // APIコールの実施
        // NoSearchSingle追加，2020/09/13
        yield return StartCoroutine(Caller.CallFriendSearchAPI(GetFriendSearchType.NoSearchSingle));

        bool isSuccess = SingletonMonoBehaviour<ErrorManager>.Instance.APIErrorCode == ErrorCode.Success;
        // On success the result is read from TakeData and drawn in SearchFriends2.
        if (isSuccess)
        {
            OpenFriendSearchSecond(userID);
        }
        else
        {
            // ウィンドウ表示
            // ERROR AREA
            WindowMiddleTitle.text = "フレンド申請エラー";
            WindowMiddleMessage.text = FriendCode.GetFriendWindowErrorMessage(SingletonMonoBehaviour<ErrorManager>.Instance.APIErrorCode);

            WindowMiddleOK.onClick.RemoveAllListeners();
            WindowMiddleClose.onClick.RemoveAllListeners();

            UnityAction todoAfterWindowClose = delegate
            {
                searchID.text = string.Empty;
            };

            WindowMiddleOK.onClick.AddListener(delegate
            {
                PublicMethodStory.SetPopUpClose(WindowMiddle, delegate
                {
                    todoAfterWindowClose();
                });
            });
            WindowMiddleClose.onClick.AddListener(delegate
            {
                PublicMethodStory.SetPopUpClose(WindowMiddle, delegate
                {
                    todoAfterWindowClose();
                });
            });

            // Both a close of WindowSmall with a reopen and a direct open of WindowMiddle are
            // issued here.
            PublicMethodStory.SetPopUpClose(WindowSmall, delegate
            {
                PublicMethodStory.SetPopUpOpen(WindowMiddle);
            });
            PublicMethodStory.SetPopUpOpen(WindowMiddle);
        }
    }
    // フレンド検索結果画面を開くメソッド
    private void OpenFriendSearchSecond(string userID)
    {
        // The element is built only for the second search window and is not added to
        // FriendDataList4.
        FriendElement tempFriend = new FriendElement(false);
        GameObject thisFriend = SearchFriends2.transform.Find("Window/FriendInfo").gameObject;

        tempFriend.FriendID = userID;
        tempFriend.FriendDispStatus = TakeData.TakeInt("FriendInfo", "FriendDispStatus", tempFriend.FriendID);
        // 最終ログイン時間
        string tempLoginTime = TakeData.Take("FriendInfo", "LoginTime", tempFriend.FriendID);
        tempFriend.LoginTime = ToParseDate.ParseDate(tempLoginTime);

        tempFriend.NickName = TakeData.Take("FriendInfo", "NickName", tempFriend.FriendID);
        tempFriend.Comment = TakeData.Take("FriendInfo", "Comment", tempFriend.FriendID);
        tempFriend.Title = TakeData.Take("FriendInfo", "Title", tempFriend.FriendID);
        tempFriend.Rank = TakeData.TakeInt("FriendInfo", "Rank", tempFriend.FriendID);
        tempFriend.CardsCount = TakeData.TakeInt("FriendInfo", "CardsCount", tempFriend.FriendID);

        // 先頭のカード表示しか行わないので（読み込んだ中で）
        tempFriend.FirstCardCID = TakeData.TakeInt("FriendCardInfo", "CardID", tempFriend.FriendID, "0");
        tempFriend.FirstCardRarity = TakeData.TakeInt("CardTableData", "Rarity", tempFriend.FirstCardCID.ToString());
        tempFriend.FirstCardElement = TakeData.TakeInt("CardTableData", "Element", tempFriend.FirstCardCID.ToString());
        int tempCardCVLessonCount = TakeData.TakeInt("FriendCardInfo", "CVLessonCount", tempFriend.FriendID, "0");
        tempFriend.FirstCardClassUpFlag = 0;
        // Same class-up rule as in GetFriendDataListAll: at least 5 lessons and rarity above 1.
        if (tempCardCVLessonCount >= 5 && tempFriend.FirstCardRarity > 1)
        {
            tempFriend.FirstCardClassUpFlag = 1;
        }

        // ダウンロードリスト変更，2020/05/11
        if(tempFriend.FirstCardClassUpFlag == 1)
        {
            DownloadSpriteList.Add("card_icon_" + tempFriend.FirstCardCID + "_class_up");
        }
        else
        {
            DownloadSpriteList.Add("card_icon_" + tempFriend.FirstCardCID);

        }
        DownloadSpriteList.Add("player_title_" + tempFriend.Title);

        // The window is filled and opened only after sprites have loaded, so GetSprite can find
        // the new icon.
        DownloadSpriteListImage(delegate
        {
            Text UserName = thisFriend.transform.Find("UserName").GetComponent<Text>();
            Text UserRank = thisFriend.transform.Find("UserRank").GetComponent<Text>();
            Text UserComment = thisFriend.transform.Find("CommentL").GetComponent<Text>();
            Text LastLogin = thisFriend.transform.Find("LastLogin").GetComponent<Text>();

            UserName.text = tempFriend.NickName;
            UserRank.text = tempFriend.Rank.ToString();
            UserComment.text = tempFriend.Comment;
            // Same relative login text as the rows, measured against NowTime from the last list
            // fetch.
            TimeSpan tempTimeSpan = NowTime - tempFriend.LoginTime;
            if (tempTimeSpan.Days > 0)
            {
                LastLogin.text = "最終ログイン  " + tempTimeSpan.Days.ToString() + " 日前";
            }
            else if (tempTimeSpan.Hours > 0)
            {
                LastLogin.text = "最終ログイン  " + tempTimeSpan.Hours.ToString() + " 時間前";
            }
            else
            {
                LastLogin.text = "最終ログイン  " + tempTimeSpan.Minutes.ToString() + " 分前";
            }

            // --- 画像情報入手(画像がないときは，ファイルを引っ張ってくる！) ---
            Image UserTitle = thisFriend.transform.Find("Title").gameObject.GetComponent<Image>();
            Image CardImage = thisFriend.transform.Find("Card").gameObject.GetComponent<Image>();
            Image CardRarityFrame = thisFriend.transform.Find("Card/Frame").gameObject.GetComponent<Image>();
            Image CardRarityStar = thisFriend.transform.Find("Card/Star").gameObject.GetComponent<Image>();
            Image CardElementImage = thisFriend.transform.Find("Card/Attribute").gameObject.GetComponent<Image>();

            UserTitle.GetComponent<Image>().sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite(
                "player_title_" + tempFriend.Title
            );

            if(tempFriend.FirstCardClassUpFlag == 1)
            {
                CardImage.GetComponent<Image>().sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite(
                    "card_icon_" + tempFriend.FirstCardCID + "_class_up",
                    null,
                    false
                );
            }
            else
            {
                CardImage.GetComponent<Image>().sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite(
                    "card_icon_" + tempFriend.FirstCardCID,
                    null,
                    false
                );
            }

            CardRarityFrame.GetComponent<Image>().sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite(
                "card_frame_" + IFCode.GetCardRarity(tempFriend.FirstCardRarity).ToLower(),
                null,
                false
            );

            CardRarityStar.GetComponent<Image>().sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite(
                "card_frame_star_" + IFCode.GetCardRarity(tempFriend.FirstCardRarity).ToLower(),
                null,
                false
            );

            CardElementImage.GetComponent<Image>().sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite(
                "card_attribute_" + IFCode.GetCardAttribute(tempFriend.FirstCardElement),
                null,
                false
            );

            // フレンド申請を行うボタンの用意
            Button SFApproval = SearchFriends2.transform.Find("Window/Approval").gameObject.GetComponent<Button>();
            Button SFCancel = SearchFriends2.transform.Find("Window/Cancel").gameObject.GetComponent<Button>();
            Button SFClose = SearchFriends2.transform.Find("Window/Close").gameObject.GetComponent<Button>();

            SFApproval.onClick.RemoveAllListeners();
            SFCancel.onClick.RemoveAllListeners();
            SFClose.onClick.RemoveAllListeners();

            UnityAction todoAfterWindowClose = delegate
            {
                searchID.text = string.Empty;
            };

            // Approval goes straight to the type-1 request without the confirmation window, using
            // this friend's ID and name.
            SFApproval.onClick.AddListener(delegate
            {
                int type = 1;
                SetIDToSetData(type, tempFriend.FriendID);
                ReadyToCallFriendAPIChangeFriend(type, tempFriend.NickName);
            });
            // Close and Cancel both close the window and then clear the search field.
            SFClose.onClick.AddListener(delegate
            {
                PublicMethodStory.SetPopUpClose(SearchFriends2, delegate
                {
                    todoAfterWindowClose();
                });
            });
            SFCancel.onClick.AddListener(delegate
            {
                PublicMethodStory.SetPopUpClose(SearchFriends2, delegate
                {
                    todoAfterWindowClose();
                });
            });

            PublicMethodStory.SetPopUpOpen(SearchFriends2);
        });
    }

    // IP送付関数
    private void SendIP(string userID = null, string userName = null)
    {
        // SE再生追加，2020/04/07現状!
        SECtrl.TapSE_Small_Static();

        // IPを送付するユーザーID郡の配列
        SendIPList = new List<string>();
        // ユーザーIDを指定して決めていく場合
        if (userID != null)
        {
            SendIPList.Add(userID);
        }
        // ユーザーIDを指定せず全部のフレンドを参照する場合
        else
        {
            // Bulk sending lists every entry of FriendDataList1, including friends whose
            // IPSentFlag is already 1.
            int count = FriendDataList1.Count;
            for (int i = 0; i < count; i++)
            {
                FriendElement tempElement = FriendDataList1[i];
                SendIPList.Add(tempElement.FriendID);
            }
        }

        // IP送付される段階で，アイドルポイントが満タンの場合は送付ができないようにする
        // APIを送り付ける前に，自身が持っているステータスを確認して，そのステータス内でIP送付の状態を確認する．
        G1StaminaBefore = rankController.GetG1Stamina();
        if (G1StaminaBefore >= G1StaminaMax)
        {
            WindowMiddleTitle.text = "IP送付失敗";
            WindowMiddleMessage.text = FriendCode.IPSendError;

            WindowMiddleOK.onClick.RemoveAllListeners();
            WindowMiddleClose.onClick.RemoveAllListeners();

            // The error window's close action does nothing further.
            UnityAction todoAfterWindowClose = delegate
            {
                // PASS!
            };

            WindowMiddleOK.onClick.AddListener(delegate
            {
                PublicMethodStory.SetPopUpClose(WindowMiddle, delegate
                {
                    todoAfterWindowClose();
                });
            });
            WindowMiddleClose.onClick.AddListener(delegate
            {
                PublicMethodStory.SetPopUpClose(WindowMiddle, delegate
                {
                    todoAfterWindowClose();
                });
            });

            PublicMethodStory.SetPopUpOpen(WindowMiddle);
        }
        else
        {
            // ウィンドウ表示
            if (userID != null)
            {
                WindowSmallTitle.text = "IP送付";
                WindowSmallMessage.text = userName + FriendCode.IPSendFirstToOne;
            }
            else
            {
                WindowSmallTitle.text = "IP一括送付";
                WindowSmallMessage.text = FriendCode.IPSendFirstToAll;
            }

            WindowSmallOK.onClick.RemoveAllListeners();
            WindowSmallCancel.onClick.RemoveAllListeners();
            WindowSmallClose.onClick.RemoveAllListeners();

            // OK closes the confirmation first and then starts the gift call, so the result window
            // does not open over it.
            WindowSmallOK.onClick.AddListener(delegate
            {
                PublicMethodStory.SetPopUpClose(WindowSmall, delegate
                {
                    ReadyToCallFriendGiftAPI(SendIPList);
                });
            });
            WindowSmallCancel.onClick.AddListener(delegate
            {
                PublicMethodStory.SetPopUpClose(WindowSmall);
            });
            WindowSmallClose.onClick.AddListener(delegate
            {
                PublicMethodStory.SetPopUpClose(WindowSmall);
            });

            PublicMethodStory.SetPopUpOpen(WindowSmall);
        }
    }
    /// IPを送付してアイドルポイントを上げる関数
    /// 開始型
    private void ReadyToCallFriendGiftAPI(List<string> userIDList)
    {
        // Wraps the coroutine so it can be started from a popup callback.
        StartCoroutine(ToCallFriendGiftAPI(userIDList));
    }
    /// IPを送付してアイドルポイントを上げる関数
    /// 内容，引数はIPを送付する先の配列
    private IEnumerator ToCallFriendGiftAPI(List<string> userIDList)
    {
        yield return StartCoroutine(Caller.CallFriendGiftAPI(userIDList));

        bool isSuccess = SingletonMonoBehaviour<ErrorManager>.Instance.APIErrorCode == ErrorCode.Success;
        // IP送付判定
        int G1StaminaAfter = TakeData.TakeInt("PlayerGameInfo", "G1Stamina");

        if (isSuccess)
        {
            // YES IP消費があった場合
            if (userIDList.Count == 1)
            {
                WindowMiddleTitle.text = "IP送付";
            }
            else
            {
                WindowMiddleTitle.text = "IP一括送付";
            }
            // Example: stamina 40 before and 55 after gives a gain of 15 and the line "IP40 → 55".
            WindowMiddleMessage.text = "IPを送付しました。" + "\n" + "IPが " + (G1StaminaAfter - G1StaminaBefore) + " 回復しました。" +
                                        "\n" + "IP" + G1StaminaBefore + " → " + G1StaminaAfter;
        }
        else
        {
            // NO IP消費しなかった場合
            WindowMiddleTitle.text = "IP送付失敗";
            WindowMiddleMessage.text = FriendCode.IPSendError;
        }

        // After the result window closes, the profile is hidden and, on success, lists are
        // refetched with the friend API because of the true flag.
        UnityAction todoAfterWindowClose = delegate
        {
            // フレンド個別情報ページを開いていたとき
            if (FriendProfile.activeSelf)
            {
                FriendProfile.SetActive(false);
                FriendView.SetActive(true);
            }
            if (isSuccess)
            {
                StartCoroutine(ResetFriendList(isSuccess));
            }
        };

        WindowMiddleOK.onClick.RemoveAllListeners();
        WindowMiddleClose.onClick.RemoveAllListeners();

        WindowMiddleOK.onClick.AddListener(delegate
        {
            PublicMethodStory.SetPopUpClose(WindowMiddle, delegate
            {
                todoAfterWindowClose();
            });
        });
        WindowMiddleClose.onClick.AddListener(delegate
        {
            PublicMethodStory.SetPopUpClose(WindowMiddle, delegate
            {
                todoAfterWindowClose();
            });
        });

        PublicMethodStory.SetPopUpOpen(WindowMiddle);

        // Set whether or not the call succeeded, so leaving the screen always calls the Home API
        // after an attempt.
        isIPSent = true;

        yield return null;
    }

    // フレンド申請数を更新する関数
    private void UpdateFriendCount()
    {
        // The shown count is FriendDataList1's size, so this must run after that list has been
        // rebuilt.
        int tempNowFriendCount = FriendDataList1.Count;
        int tempMaxFriendCount = 0;

        // マックス値を指定する
        double tempMaxFriendCount2 = ((NowUserRank - 1.0) / 5.0) + 10.0;
        tempMaxFriendCount = (int)(Math.Ceiling(tempMaxFriendCount2));
        // Clamped to 10 to 20: rank 60 gives ceil(21.8) = 22, which becomes 20, and a rank of 0 or
        // below gives a value under 10, which becomes 10.
        if (tempMaxFriendCount > 20)
        {
            tempMaxFriendCount = 20;
        }
        else if (tempMaxFriendCount < 10)
        {
            tempMaxFriendCount = 10;
        }

        // The cap is only displayed here.
        FriendCount.text = "フレンド人数  " + tempNowFriendCount + " /  " + tempMaxFriendCount + "  人";
    }
}
