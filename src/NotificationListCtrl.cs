/*
 * Drives the notice list screen. GetData reads every notice from TotalDataManager into InfoList
 * and InfoBannerList, builds and fills one list row per notice, and has BannerController create
 * banner items. SetData then collects those banner objects, loads their sprites and wires their
 * clicks, so it must follow GetData. Four tab buttons filter rows by type code, with tab 0 showing
 * everything. A row or banner click opens SubWindow's NotificationDetailCtrl for that notice.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Data;
using UnityEngine;
using UnityEngine.UI;
using fentaNor;
using Rect = UnityEngine.Rect;
using System;
using V2Load;

public class NotificationListCtrl : MonoBehaviour
{
    public int InfoCount;
    public int InfoBannerCount;
    public BannerSnapCtrlNew BannerController;
    public GameObject BannerContenter;
    public Scrollbar Bar;
    public GameObject InfoPrefab;
    public GameObject SubWindow;
    public GameObject ButtonContenter;
    /// <summary>
    /// Set when any notice opened on the current business day. GetAllData never sets it back to
    /// false.
    /// </summary>
    public bool IfNewToday;

    /// <summary>
    /// Replaced in GetAllData by the count from the data store.
    /// </summary>
    int NoticeCount = 1;

    /// <summary>
    /// Number of filter tabs. Each tab is a child of ButtonContenter, in tab order, with a child
    /// named "Selected".
    /// </summary>
    int ButtonCount = 4;

    GameObject[] ButtonNotSelect;
    GameObject[] ButtonSelected;

    List<GameObject> NotificationList;
    List<GameObject> BannerList;
    List<NoticeElement> InfoList;
    List<NoticeElement> InfoBannerList;

    TotalDataTake TakeData;
    TotalDataSet DataSet;

    string NewSceneName = string.Empty;


    private void Awake()
    {
        SetButtons();
        NotificationList = new List<GameObject>();
    }

    private void OnEnable()
    {
        // Each time the screen opens, the detail window is closed and the all tab is selected.
        SubWindow.SetActive(false);
        SetList(0);
        // Banner rotation restarts only once rows exist, which happens after GetData has built
        // them.
        if (NotificationList.Count > 0)
        {
            StartCoroutine(BannerController.ToReStart());
        }

        Bar.value = 1f;    //お知らせリストのスクロールバーを一番上に設定する。
    }

    private void OnDisable()
    {
        Bar.value = 1f;    //お知らせリストのスクロールバーを一番上に設定する。
    }
    /// <summary>
    /// Order matters: rows are created before being filled, and banner items are created last.
    /// </summary>
    public IEnumerator GetData(List<string> SpriteList)
    {
        TakeData = TotalDataManager.Instance.TakeData;
        DataSet = TotalDataManager.Instance.SetData;
        GetAllData();
        SetDetailItem();
      
        SetDetailData();

        // Completes only when BannerController has created the banner children that SetData later
        // reads.
        yield return StartCoroutine(SetBannerItem());
    }
    public void SetData()
    {
        GetBannerItem();
        SetBannerData();
    }
    /// <summary>
    /// ボタンを取得しコールバックを追加
    /// </summary>
    void SetButtons()
    {
        ButtonNotSelect = new GameObject[ButtonCount];
        ButtonSelected = new GameObject[ButtonCount];

        for (int i = 0; i < ButtonCount; i++)
        {
            // Per-iteration copy, so each listener keeps its own index instead of the loop's final
            // value.
            int temp = i;
            ButtonNotSelect[i] = ButtonContenter.transform.GetChild(i).gameObject;
            ButtonSelected[i] = ButtonNotSelect[i].transform.Find("Selected").gameObject;

            //イベントを一度リセットする
            ButtonNotSelect[i].SetActive(true);
            ButtonSelected[i].SetActive(false);
            ButtonNotSelect[i].GetComponent<Button>().onClick.AddListener(() => SetListWithSE(temp));
        }
    }

    /// <summary>
    /// データを取得しInfoList,InfoBannerListに格納
    /// </summary>
    void GetAllData()
    {
        NoticeCount = TakeData.TakeInt("PlayerNoticeInfo", "NoticeCount");
        var nowtimeStr = TakeData.Take("PlayerBasicInfo", "NowTime");
        var today = ToParseDate.ParseDate(nowtimeStr);
        // This business-day string is compared below against each notice's yyyyMMdd date.
        var todayStr = ToParseDate.ReturnBusinessDayYYYYMMDD(today);

        InfoList = new List<NoticeElement>();
        InfoBannerList = new List<NoticeElement>();
        //-1なのは、初期値のiDが0なので
        for (int i = NoticeCount - 1; i > -1; i--)
        {
            // Indices run from NoticeCount-1 down to 0, so InfoList holds notices in reverse index
            // order. Every other field is keyed by the NoticeID stored at that index.
            NoticeElement eleInfo = new NoticeElement();
            eleInfo.NoticeID = TakeData.TakeInt("PlayerNoticeInfo", "NoticeID", i.ToString());

            eleInfo.NoticeOpenedTime = TakeData.Take("PlayerNoticeInfo", "OpenedTime", eleInfo.NoticeID.ToString());                              //通知開始時間

            eleInfo.NoticeTypeCode = TakeData.TakeInt("PlayerNoticeInfo", "TypeCode", eleInfo.NoticeID.ToString());                               // 通知種別

            // Codes outside 1 to 3 become 3, so every notice falls under exactly one of tabs 1 to
            // 3.
            if (eleInfo.NoticeTypeCode > 3 || eleInfo.NoticeTypeCode <= 0)  // 受け取った種別が範囲外
                eleInfo.NoticeTypeCode = 3; // その他

            eleInfo.NoticeTitle = TakeData.Take("PlayerNoticeInfo", "Title", eleInfo.NoticeID.ToString());                                        //通知見出し
            eleInfo.NoticeContent = TakeData.Take("PlayerNoticeInfo", "Content", eleInfo.NoticeID.ToString());                                   //通知文章

            eleInfo.BannerFileName = TakeData.Take("PlayerNoticeInfo", "BannerFileName", eleInfo.NoticeID.ToString());                           //バナーファイル名

            if (!string.IsNullOrEmpty(eleInfo.BannerFileName))
                eleInfo.IfNoticeBanner = true;

            //NEWかどうかを確認する
            var noticeDate = ToParseDate.ParseDate(eleInfo.NoticeOpenedTime);
            // TimeSpan.Days truncates. A notice opened 2 days 23 hours before now still counts as
            // new, while one opened 3 full days ago does not. A date after now gives a negative
            // value and is new as well.
            if ((today - noticeDate).Days <= 2)
                eleInfo.IfNoticeNew = true;

            if (noticeDate.ToString("yyyyMMdd").Equals(todayStr))
                IfNewToday = true;

            //お知らせリストに追加する
            InfoList.Add(eleInfo);
            if (eleInfo.IfNoticeBanner)
            {
                InfoBannerList.Add(eleInfo);
            }
        }

        //表示する通知数を授受する
        InfoCount = InfoList.Count;
        InfoBannerCount = InfoBannerList.Count;
    }

    /// <summary>
    /// お知らせリストのアイテム生成
    /// </summary>
    void SetDetailItem()
    {
        // The scene prefab becomes row 0, and one clone is added per further notice. With no
        // notices the template row still stays in the list.
        NotificationList.Add(InfoPrefab);
        Transform InfoPrefabParent = InfoPrefab.transform.parent;

        for (int i = 1; i < InfoCount; i++)
        {
            GameObject Info0 = Instantiate(InfoPrefab);
            // After SetParent, the clone's scale and position are reset so it sits in the layout
            // like the template.
            Info0.transform.SetParent(InfoPrefabParent);
            Info0.transform.localScale = new Vector3(1f, 1f, 1f);
            Info0.transform.localPosition = new Vector3(0f, 0f, 0f);
            Info0.gameObject.SetActive(true);
            NotificationList.Add(Info0);
        }
    }

    /// <summary>
    /// お知らせリストのアイテム情報更新
    /// </summary>
    void SetDetailData()
    {
        for (int i = 0; i < InfoCount; i++)
        {
            // Each row needs children named New, Date and Title. Row i shows InfoList[i].
            GameObject New = NotificationList[i].transform.Find("New").gameObject;
            GameObject Date = NotificationList[i].transform.Find("Date").gameObject;
            GameObject Title = NotificationList[i].transform.Find("Title").gameObject;
            New.SetActive(InfoList[i].IfNoticeNew);
            Date.GetComponent<Text>().text = ToParseDate.ParseDate(InfoList[i].NoticeOpenedTime).ToString("yyyy/MM/dd");
            Title.GetComponent<Text>().text = InfoList[i].NoticeTitle;

            // The NoticeID is captured and resolved back to a list index at click time.
            int temp = InfoList[i].NoticeID;
            Button button = NotificationList[i].GetComponent<Button>();
            // Clearing first stops a refill from stacking listeners.
            button.onClick.RemoveAllListeners();
            button.onClick.AddListener(() => OpenInfoDetail(temp));
        }
    }
    /// <summary>
    /// バナーのItemを生成する。表示がバラバラになるため。
    /// </summary>
    IEnumerator SetBannerItem()
    {
        BannerController.ItemCount = InfoBannerCount;
        yield return StartCoroutine(BannerController.NewItems());
    }

    /// <summary>
    /// バナーのGameObjectを取得する。
    /// </summary>
    void GetBannerItem()
    {
        // The first InfoBannerCount children of BannerContenter are taken as banners, matched by
        // index to InfoBannerList.
        BannerList = new List<GameObject>();
        for (int i = 0; i < InfoBannerCount; i++)
        {
            BannerList.Add(BannerContenter.transform.GetChild(i).gameObject);
        }
    }
    /// <summary>
    /// バナーを表示する。
    /// </summary>
    void SetBannerData()
    {
        for (int i = 0; i < InfoBannerCount; i++)
        {
            int temp = InfoBannerList[i].NoticeID;
            var filename = InfoBannerList[i].BannerFileName;
            var button = BannerList[i].GetComponent<Button>();
            var temp_image = BannerList[i].GetComponent<Image>();
            SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite(filename, (Sprite) =>
            {
                // A missing sprite leaves the banner's current image in place.
                if (Sprite)
                {
                    temp_image.sprite = Sprite;
                }
            }, false);


            button.onClick.RemoveAllListeners();
            button.onClick.AddListener(() => OpenInfoDetail(temp));
        }
    }

    /// <summary>
    /// ボタンクリック後SEを再生してからリストをセットする
    /// </summary>
    void SetListWithSE(int type)
    {
        SECtrl.TapSE_Small_Static();
        SetList(type);
    }
    /// <summary>
    /// タイプに沿ってリストを表示させる。0は全表示
    /// </summary>
    void SetList(int type)
    {
        for (int i = 0; i < ButtonCount; i++)
        {
            ButtonSelected[i].SetActive(false);
        }
        // type indexes the tab arrays, so it must be between 0 and 3.
        ButtonSelected[type].SetActive(true);

        for (int i = 0; i < NotificationList.Count; i++)
        {
            // Tab 0 shows every row; other tabs show rows whose notice type code equals the tab
            // index. The i < InfoList.Count check hides rows with no notice behind them, such as
            // the template when there are no notices.
            if (type == 0)
            {
                NotificationList[i].SetActive(true);
            }
            else if (i < InfoList.Count && type == InfoList[i].NoticeTypeCode)
            {
                NotificationList[i].SetActive(true);
            }
            else
            {
                NotificationList[i].SetActive(false);
            }
        }
        Bar.value = 1f;    //お知らせリストのスクロールバーを一番上に設定する。
    }

    /// <summary>
    ///　SubWindowを表示してnoticeIDのお知らせのデータをセットする
    /// </summary>
    void OpenInfoDetail(int infoID)
    {
        SECtrl.TapSE_MenuOpen_Static();
        SubWindow.SetActive(true);
        NotificationDetailCtrl NDCtrl = SubWindow.GetComponent<NotificationDetailCtrl>();
        // Looks up the notice by id, since list order differs from id order.
        NDCtrl.DataSet(InfoList[GetCountFromID(infoID)]);
    }

    /// <summary>
    /// infoIDからInfoList参照のためのカウントを返す
    /// </summary>
    int GetCountFromID(int infoID)
    {
        // Linear search by NoticeID. An unknown id falls back to index 0, which opens the first
        // notice.
        for (int i = 0; i < InfoCount; i++)
        {
            if (InfoList[i].NoticeID == infoID)
            {
                return i;
            }
        }
        return 0;
    }

    /// <summary>
    /// Counter 1 plays the tap sound, stores targetID as the gacha selection, sets the scout tab
    /// and loads the Scout scene. Any other counter only clears the scene name.
    /// </summary>
    void SetLink(int counter, int targetID)
    {
        //targetIDが有効であれば移動する
        if (counter == 1)
        {
            SECtrl.TapSE_Big_Static();
            NewSceneName = "Scout";
            DataSet.InstallInt("SetPlayerData", targetID, "GachaIDSelection");
            ScoutSceneManager.actual_tab_id = targetID;
            StartCoroutine(Next_Scene(NewSceneName));
        }
        else
        {
            NewSceneName = string.Empty;
        }

    }

    IEnumerator Next_Scene(string newSceneName)
    {
        // Waits for the scene loader to finish the change.
        yield return StartCoroutine(LoadSceneDataManager.Instance.ChangeScene(newSceneName));
    }
}
