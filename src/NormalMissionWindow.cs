/*
 * Builds the mission screen from the shared data store. Initialize reads mission counts per
 * category and fills missionList. It then updates three tab badges and picks the category to show.
 * MissionDisp fills a pooled list of NormalMissionElement rows for that category. DataSet must run
 * first, because Initialize does nothing until takeData is set. A reward claim goes through the
 * receive API and then opens RecieveWindow, whose close hook re-runs Initialize so the counts and
 * rows refresh.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Data;
using System.Linq;

/// <summary>
/// 各種ミッション画面
/// </summary>
public class NormalMissionWindow : MissionWindow
{
    /// <summary>
    /// 通常ミッションのコンテンツ余白調整
    /// </summary>    
    [SerializeField] private ScrollRect rect;

    /// <summary>
    /// 元になるPrefab
    /// </summary>
    [SerializeField] NormalMissionElement Element;
    /// <summary>
    /// ミッションカテゴリ
    /// </summary>
    string[] Category = { "2", "3", "4","9" };
    /// <summary>
    /// 生成したOBJを保管
    /// </summary>
    List<NormalMissionElement> ObjectList = new List<NormalMissionElement>();
    /// <summary>
    /// 現在表示中のカテゴリー
    /// </summary>
    int NowDisplayCategory = 2;
    /// <summary>
    /// 各カテゴリーの数
    /// </summary>
    [SerializeField] Text DailyMissionCount;
    /// <summary>
    /// 各カテゴリーの数
    /// </summary>
    [SerializeField] Text WeeklyMissionCount;
    /// <summary>
    /// 各カテゴリーの数
    /// </summary>
    [SerializeField] Text EventMissionCount;
    /// <summary>
    /// イベント期間
    /// </summary>
    [SerializeField] Text EventDeadline;
    /// <summary>
    /// イベントボタン
    /// </summary>
    [SerializeField] GameObject EventButton;

    /// <summary>
    /// 使用キャラクター
    /// </summary>
    [SerializeField] SubCharacterController CharaController;

    /// <summary>
    /// 背景枠
    /// </summary>
    [SerializeField] Image border;
    /// <summary>
    /// Initialize assigns categories 2, 3 and 4 to indices 0 to 2. MissionDisp picks the border
    /// sprite by the same index, so borderImg must line up with this array.
    /// </summary>
    [SerializeField] NormalMissionTabButton[] tabBTN;
    [SerializeField] Sprite[] borderImg;

    private void Awake()
    {
        // Closing the reward window rebuilds the lists, so the badges and rows reflect the claimed
        // mission.
        RecieveWindow.OnClose = Initialize;
    }
    public override void DataSet(TotalDataTake Data)
    {
        takeData = Data;
        // StartCoroutine returns at the first yield, so the character setup carries on over later
        // frames while Initialize runs right away.
        StartCoroutine(startChara());
        Initialize();
    }

    IEnumerator startChara()
    {
        // The three steps run strictly in order: load character data, pick a random one, then
        // apply it.
        yield return StartCoroutine(CharaController.StartCharaData());
        CharaController.UpdateCharaRandom();
        yield return StartCoroutine(CharaController.UpdateCharaData());
    }

    /// <summary>
    /// 初期化処理
    /// </summary>
    override public void Initialize()
    {
        // Guards close-hook calls made before DataSet has provided data.
        if (takeData == null)
            return;

        // Rebuilt from scratch on every call, so entries never accumulate across refreshes.
        missionList = new List<MissionData>();

        //ミッションデータを生成
        for (int i = 0; i < Category.Length; i++)
        {
            // The count is read per category string. For example, category "3" with a count of 5
            // adds indices 0 to 4. Category 9 missions are loaded too, but none of the three tabs
            // is assigned that category.
            int MissionCount = takeData.TakeInt(MISSION_INFO,
                         "MissionCount", Category[i]);

            for (int j = 0; j < MissionCount; j++)
            {
                missionList.Add(MissionDataTake(Category[i], j));
            }
        }

        //プレイヤーデイリーミッション      
        int data = missionList.Where(x => x.Status == 2 && x.Category == 2).Count();
        // The badges count only missions whose Status is 2.
        tabBTN[0].Category = 2;
        tabBTN[0].SetMissionCount(data);
        // プレイヤーウィークリーミッション
        data = missionList.Where(x => x.Status == 2 && x.Category == 3).Count();
        tabBTN[1].Category = 3;
        tabBTN[1].SetMissionCount(data);

        // With no category 4 missions at all, the event tab is disabled and its Category is not
        // assigned here.
        int Maxdata = missionList.Where(x => x.Category == 4).Count();
        if (Maxdata == 0)
            tabBTN[2].Disable();
        else
        {
            // プレイヤーイベントミッション
            data = missionList.Where(x => x.Status == 2 && x.Category == 4).Count();
            tabBTN[2].Category = 4;
            tabBTN[2].SetMissionCount(data);
        }

        // Shows the first of categories 2, 3 and 4 that has a status-2 mission. For example, none
        // in 2 but one in 3 opens category 3. Otherwise the last shown category, initially 2, is
        // kept.
        if (missionList.Where(x => x.Status == 2 && x.Category == 2).Count() > 0)
            MissionDisp(2);
        else if (missionList.Where(x => x.Status == 2 && x.Category == 3).Count() > 0)
            MissionDisp(3);
        else if (missionList.Where(x => x.Status == 2 && x.Category == 4).Count() > 0)
            MissionDisp(4);
        else
            MissionDisp(NowDisplayCategory);
    }
    public void MissionDisp(int Category)
    {
        // Scrolls back to the top on every tab change.
        rect.verticalNormalizedPosition = 1f;

        MissionData[] DisplayMission = missionList.Where(x => x.Category == Category).ToArray();

        // The deadline label belongs to category 4 only. If that category has no missions, the
        // label keeps its previous state.
        if (Category != 4)
        {
            EventDeadline.gameObject.SetActive(false);
        }
        else if (DisplayMission.Length > 0)
        {
            EventDeadline.gameObject.SetActive(true);

            // Takes the part before the first space of the first mission's CharangeDay and splits
            // it on '-'. A value shaped Y-M-D h:m:s is shown as Y/M/D. At least three
            // dash-separated parts are needed.
            string[] Div = DisplayMission[0].CharangeDay.Split(' ')[0].Split('-');
            // 実行期限:2021/11/26
            EventDeadline.text = "実行期限:" + Div[0] + "/" + Div[1] + "/" + Div[2];
        }

        NowDisplayCategory = Category;

        // タブ移動のアニメーション
        for (int i = 0; i < tabBTN.Length; i++)
        {
            // The tab whose Category matches opens and takes its frame sprite from borderImg at
            // the same index; every other tab closes.
            if (tabBTN[i].Category == NowDisplayCategory)
            {
                tabBTN[i].OpenTap();
                border.sprite = borderImg[i];
            }
            else
            {
                tabBTN[i].CloseTap();
            }
        }

        // Declared outside the loop so the hiding loop below continues from the first unused row.
        int j = 0;

        for (j = 0; j < DisplayMission.Length; j++)
        {
            // Pool index j matches DisplayMission index j. The first row is the Element template
            // itself; later rows reuse earlier entries or are cloned.
            if (ObjectList.Count == 0)
            {
                //既に生成したOBJがない場合
                ObjectList.Add(Element);
                // Init runs only when a row enters the pool, so each row is bound to this window
                // once.
                Element.Init(this);
                Element.DataSet(DisplayMission[j], j);
            }
            else if (ObjectList.Count > j)
            {
                //生成済のOBJを利用できるとき
                ObjectList[j].gameObject.SetActive(true);
                ObjectList[j].DataSet(DisplayMission[j], j);
            }
            else
            {
                //新規生成
                var clone = Instantiate(Element);
                clone.Init(this);
                // Passing false keeps the clone's local layout values rather than its world
                // position under the new parent.
                clone.transform.SetParent(Element.transform.parent,false);
                clone.DataSet(DisplayMission[j], j);
                ObjectList.Add(clone);
            }
        }
        // Rows beyond the shown count stay pooled but hidden. For example, 8 pooled rows and 5
        // missions hide rows 5 to 7.
        for (; j < ObjectList.Count; j++)
        {
            //使用したかったOBJは非表示化
            ObjectList[j].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 報酬受け取り処理
    /// </summary>
    public override void MissionRecieve(int ID,System.Func<MissionElement> callback= null)
    {
        //クリアステータスを設定
        int[] num = new int[] { ObjectList[ID].Mission_Data.Id, };
        // ID is a row index into ObjectList, not a mission id. The row's mission Id is sent to the
        // receive API. When that completes, the callback supplies the element whose data the
        // reward window shows.
        StartCoroutine(DoAPI_MissionReceive(num, () => {
            var missionElement = callback();
            StartCoroutine(RecieveWindowOnCo(missionElement));
        }));
    }

    private IEnumerator RecieveWindowOnCo(MissionElement missionElement)
    {
        // Refreshes the player bar before the reward window opens; this is skipped when no handler
        // is set.
        if (updatePlayerBar != null)
            updatePlayerBar();
        RecieveWindow.WindowOpen(missionElement.Mission_Data);
        yield return null;
    }
}
