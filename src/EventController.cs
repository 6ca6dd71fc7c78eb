/*
 * Drives an event screen by reading the player's event status and the event master tables. It
 * fills the top summary, builds the point-reward and ranking-reward lists, and fills ranking rows
 * from what EventDataManager holds after the ranking and reward API calls. SetEvent is the entry
 * point: it fills parallel lists of this event's achievement and ranking rows, then starts
 * SetTotalPoint, which builds bars from those lists and sets RepeatPoint. SetRanking and SetReward
 * run when their tabs are chosen, fetch fresh data at most once per ten seconds, and reuse the
 * bars built earlier. SetItem is the shared routine that dresses one reward frame from a drop
 * type, target ID and count.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
using AudioSystem;
using Data;
using fentaNor;

public class EventController : MonoBehaviour
{
  /// <summary>
  /// Step, in event points, at which rewards repeat after the last achievement. It is set from the
  /// event master row inside SetTotalPoint and read by SetEvent and SetItem.
  /// </summary>
  public int RepeatPoint;
  /// <summary>
  /// Player's accumulated event points, read from PlayerBasicInfo in SetEvent and compared against
  /// each achievement threshold.
  /// </summary>
  public int TotalEventPoint;
  /// <summary>
  /// Reward row last read by SetReward; it is reassigned for every bar shown.
  /// </summary>
  private EventReward eventReward;

  /// <summary>
  /// Selected-state tab graphics. EventButton1 to 3 use indices 0 to 2, so this array needs at
  /// least three entries.
  /// </summary>
  [SerializeField]
  private GameObject[] Base;

  /// <summary>
  /// Unselected-state counterparts of Base, shown for every tab except the chosen one; also needs
  /// three entries.
  /// </summary>
  [SerializeField]
  private GameObject[] Off;

  /// <summary>
  /// Pages switched with the tabs, indexed the same way as Base and Off.
  /// </summary>
  [SerializeField]
  private GameObject[] RankPage;

  [SerializeField]
  private GameObject StudioList;

  [SerializeField]
  private GameObject Event;

  [SerializeField]
  private TopGameobject TopObj;

  [SerializeField]
  private RankandAchievementGameobject RAObj;

  [SerializeField]
  private Text DeadLine;

  /// <summary>
  /// Template cloned once per ranking row in SetTotalPoint; its Content/Frame child is itself
  /// cloned for each reward item.
  /// </summary>
  [SerializeField]
  private GameObject AchievementBar;

  /// <summary>
  /// Template cloned once per achievement row, starting from the last table row.
  /// </summary>
  [SerializeField]
  private GameObject TotalPointBar;

  /// <summary>
  /// Template for rows in the player's ranking window; clones are added under the same parent and
  /// cleared on refresh.
  /// </summary>
  [SerializeField]
  private GameObject MyRankBar;

  /// <summary>
  /// Template for top-list rows; clones are added under the same parent and cleared on refresh.
  /// </summary>
  [SerializeField]
  private GameObject Top50Bar;

  /// <summary>
  /// Indexed by rank minus 1, so it needs at least three sprites, for ranks 1 to 3.
  /// </summary>
  [SerializeField]
  private Sprite[] RankBanner;

  /// <summary>
  /// Supplies the CardFrame and itemFrame sprite arrays, which are indexed by rarity minus 1.
  /// </summary>
  [SerializeField]
  private StudioAPIController SAC;

  [SerializeField]
  private Sprite StoryIcon;

  [SerializeField]
  private Text EventPlace1;

  [SerializeField]
  private Text EventPlace2;

  [SerializeField]
  private Button EventButton;

  [SerializeField]
  private Button ImproButton;

  private TotalDataTake TakeData;
  private Data.APICall Caller;
  private Data.MST_Event_Table MstEvent;
  private Data.MST_Event_Achievement_Table MstEventAchievement;
  private Data.MST_Event_Ranking_Table MstEventRanking;
  /// <summary>
  /// Current event, read in SetEvent. Every master-table filter and asset key in this class uses
  /// it.
  /// </summary>
  public int EventID;

  /// <summary>
  /// Stays true during a ten-second cool-down after a ranking fetch, so repeated tab presses reuse
  /// the last data instead of calling the API again; RewardFlag does the same for rewards.
  /// </summary>
  bool RankingFlag;
  bool RewardFlag;

  /// <summary>
  /// AchievementBarList holds one bar per ranking row; it is built in SetTotalPoint and read by
  /// SetReward. The other two lists hold the rows built in SetRanking.
  /// </summary>
  private List<GameObject> AchievementBarList = new List<GameObject> { };
  private List<GameObject> MyRankBarList = new List<GameObject> { };
  private List<GameObject> Top50BarList = new List<GameObject> { };

  /// <summary>
  /// Parallel lists with one entry per achievement row of the current event, in table order, so
  /// index i refers to the same row in each. They are only ever appended to, so SetEvent is meant
  /// to run once per controller.
  /// </summary>
  private List<int> AchievementStatusCodeList = new List<int> { };
  private List<int> AchievementEventPointList = new List<int> { };
  private List<int> AchievementScenarioIDList = new List<int> { };
  private List<int> AchievementStoryIDList = new List<int> { };
  private List<int> AchievementRewardIDList = new List<int> { };
  /// <summary>
  /// Displayed rank per row, where tied rows share the rank of the row above. SetRanking rebuilds
  /// both lists on each call.
  /// </summary>
  private List<int> Top50RankNo = new List<int> { };
  private List<int> MyRankNo = new List<int> { };
  /// <summary>
  /// Parallel lists with one entry per ranking row of the current event, in table order.
  /// </summary>
  private List<int> RankingStatusCodeList = new List<int> { };
  private List<int> RankingBorderList = new List<int> { };
  private List<int> RankingRewardIDList = new List<int> { };

  [SerializeField] private WebViewInitializer webView;

  /// <summary>
  /// Caches the master tables, API caller and data reader from TotalDataManager; SetEvent and
  /// everything after it assume this has already run.
  /// </summary>
  private void Awake()
  {
    MstEvent = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Events;
    MstEventAchievement = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Event_Achievement;
    MstEventRanking = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Event_Rankings;
    Caller = SingletonMonoBehaviour<TotalDataManager>.Instance.CallAPI;
    TakeData = SingletonMonoBehaviour<TotalDataManager>.Instance.TakeData;
  }

  /// <summary>
  /// Fills the top summary and both side panels from stored status data, gathers this event's
  /// achievement and ranking rows, and starts building their bars. Its only yield is at the end, so
  /// all the work happens on the first step.
  /// </summary>
  public IEnumerator SetEvent()
  {
    int RankingEndFlag = TakeData.TakeInt("EtudeListStatusInfo", "RankingEndFlag");
    string RankingEndTime = TakeData.Take("EtudeListStatusInfo", "RankingEndTime");
    string ClosedTime = TakeData.Take("EtudeListStatusInfo", "ClosedTime");
    int EventRanking = TakeData.TakeInt("EtudeListStatusInfo", "EventRanking");
    EventID = TakeData.TakeInt("PlayerBasicInfo", "EventID");
    Debug.Log("<color=Cyan>EventID is " + EventID + "</color>");
    TotalEventPoint = TakeData.TakeInt("PlayerBasicInfo", "TotalEventPoint");
    String EventName = MstEvent.LineData(EventID).event_name;
    String CurrentRank = String.Empty;
    // An EventRanking of -1 means the player has no rank yet, which is shown as dashes.
    if (EventRanking == -1)
    {
      CurrentRank = "--";
    }
    else
    {
      CurrentRank = EventRanking.ToString();
    }
    EventPlace1.text = EventName.ToString();
    EventPlace2.text = EventName.ToString();
    int NextRequrie = 0;
    int ScenarioID = 0;
    int StoryID = 3;
    int RewardID = 0;

    // Flag 0 means the event is running, so the ranking end time is shown. Flag 1 means the
    // results period: the closing time is shown and both play buttons are disabled and greyed. For
    // a string shaped YYYY-MM-DD hh:mm:ss, dropping the last three and first five characters and
    // turning dashes into slashes leaves MM/DD hh:mm.
    if (RankingEndFlag == 0)
    {
      DeadLine.text = "開催期間：" + RankingEndTime.Substring(0, RankingEndTime.Length - 3).Remove(0, 5).Replace("-", "/") + " まで";
      TopObj.DeadLine.text = "開催期間：" + RankingEndTime.Substring(0, RankingEndTime.Length - 3).Remove(0, 5).Replace("-", "/") + " まで";
    }
    else if (RankingEndFlag == 1)
    {
      DeadLine.text = "結果発表期間：" + ClosedTime.Substring(0, ClosedTime.Length - 3).Remove(0, 5).Replace("-", "/") + " まで";
      TopObj.DeadLine.text = "結果発表期間：" + ClosedTime.Substring(0, ClosedTime.Length - 3).Remove(0, 5).Replace("-", "/") + " まで";
      EventButton.enabled = false;
      // Scaling white by 0.678 gives the grey tint used for an unavailable button.
      EventButton.GetComponent<Image>().color = new Vector4(1 * 0.678f, 1 * 0.678f, 1 * 0.678f, 1);
      ImproButton.enabled = false;
      ImproButton.GetComponent<Image>().color = new Vector4(1 * 0.678f, 1 * 0.678f, 1 * 0.678f, 1);
    }
    else
    {
      Debug.Log("<color=Cyan>RankingEndFlag is " + RankingEndFlag + "</color>");
    }

    // Table rows are addressed from 1, hence LineData(i + 1). Rows for all events are scanned, and
    // only those matching EventID are kept, in table order.
    for (int i = 0; i < MstEventRanking.AllData.Count; i++)
    {
      if (MstEventRanking.LineData(i + 1).event_id == EventID)
      {
        RankingStatusCodeList.Add(MstEventRanking.LineData(i + 1).status_code);
        RankingBorderList.Add(MstEventRanking.LineData(i + 1).ranking_border);
        RankingRewardIDList.Add(MstEventRanking.LineData(i + 1).ranking_reward_id);
      }
    }
    for (int i = 0; i < MstEventAchievement.AllData.Count; i++)
    {
      if (MstEventAchievement.LineData(i + 1).event_id == EventID)
      {
        AchievementStatusCodeList.Add(MstEventAchievement.LineData(i + 1).status_code);
        AchievementEventPointList.Add(MstEventAchievement.LineData(i + 1).achieved_event_point);
        AchievementScenarioIDList.Add(MstEventAchievement.LineData(i + 1).release_scenario_id);
        AchievementStoryIDList.Add(MstEventAchievement.LineData(i + 1).release_story_no);
        AchievementRewardIDList.Add(MstEventAchievement.LineData(i + 1).reward_id);
      }
    }

    // SetTotalPoint does its work before its only yield, so by the time StartCoroutine returns,
    // the bars exist and RepeatPoint has been read. The repeat calculation below relies on that
    // value.
    StartCoroutine(SetTotalPoint());

    // Picks the first achievement whose threshold is still above the player's points. With
    // thresholds 100, 300, 600 and 350 points, index 2 is chosen and 250 remain. Once the points
    // reach the last threshold, the last row is shown and the remainder counts towards the next
    // repeat step.
    for (int i = 0; i < AchievementStatusCodeList.Count; i++)
    {
      if (TotalEventPoint < AchievementEventPointList[i])
      {
        int revimer = AchievementRewardIDList[i];
        int scetmer = AchievementScenarioIDList[i];
        int steptmer = AchievementStoryIDList[i];
        RewardID = revimer;
        ScenarioID = scetmer;
        StoryID = steptmer;
        NextRequrie = AchievementEventPointList[i] - TotalEventPoint;
        Debug.Log("ScenarioID :" + ScenarioID);
        break;
      }
      else if (TotalEventPoint >= AchievementEventPointList[AchievementStatusCodeList.Count - 1])
      {
        Debug.Log("You have got All of Achievement!!!!");
        int revimer = AchievementRewardIDList[AchievementStatusCodeList.Count - 1];
        int scetmer = AchievementScenarioIDList[AchievementStatusCodeList.Count - 1];
        int steptmer = AchievementStoryIDList[AchievementStatusCodeList.Count - 1];
        RewardID = revimer;
        ScenarioID = scetmer;
        StoryID = steptmer;
        // With a last threshold of 1000, a RepeatPoint of 100 and 1250 points, (1250 - 1000) % 100
        // = 50, so 50 remain. At exactly 1300 the remainder is 0 and the full 100 is shown.
        NextRequrie = RepeatPoint - (TotalEventPoint - AchievementEventPointList[AchievementStatusCodeList.Count - 1]) % RepeatPoint;
      }
    }
    // A ScenarioID of 0, which is also the starting value, means the next reward is items, drawn
    // through SetItem in the top frame. Any other value makes the top show the story episode
    // number instead.
    if (ScenarioID == 0)
    {
      TopObj.StoryIcon.gameObject.SetActive(false);
      TopObj.StoryNo.gameObject.SetActive(false);
      TopObj.ItemFrame.gameObject.SetActive(true);
      TopObj.ItemName.gameObject.SetActive(true);
      // A reward group has SequenceNoCount entries numbered from 1, and only entries with Status 1
      // are drawn. All of them draw into the same frame, so text from later entries overwrites
      // earlier ones.
      int SeqCount = TakeData.TakeInt("PresentTableData", "SequenceNoCount", RewardID.ToString());
      for (int i = 0; i < SeqCount; i++)
      {
        int j = i + 1;
        Transform Frame = TopObj.ItemFrame.transform;
        Transform Icon = TopObj.ItemIcon.transform;
        int DropTypeCode = TakeData.TakeInt("PresentTableDataByGroupIDandNo", "DropTypeCode",
                RewardID.ToString(), j.ToString());
        int TargetID = TakeData.TakeInt("PresentTableDataByGroupIDandNo", "TargetID",
                RewardID.ToString(), j.ToString());
        int TargetCount = TakeData.TakeInt("PresentTableDataByGroupIDandNo", "TargetCount",
                RewardID.ToString(), j.ToString());
        int Status = TakeData.TakeInt("PresentTableDataByGroupIDandNo", "Status",
                RewardID.ToString(), j.ToString());
        if (Status == 1)
        {
          SetItem(DropTypeCode, TargetID, TargetCount, Icon, Frame, true);
        }
      }
    }
    else
    {
      TopObj.StoryIcon.gameObject.SetActive(true);
      TopObj.StoryNo.gameObject.SetActive(true);
      TopObj.ItemFrame.gameObject.SetActive(false);
      TopObj.ItemName.gameObject.SetActive(false);
      TopObj.StoryNo.text = "イベントストーリー第" + StoryID + "話";
    }

    TopObj.NextRequire.text = "あと  " + NextRequrie + " 個";
    TopObj.NowRank.text = CurrentRank + "*";
    TopObj.TotalNumber.text = TotalEventPoint + "  個";
    RAObj.NowRank.text = CurrentRank + "*";
    RAObj.TotalNumber.text = TotalEventPoint + "個";

    // Sprites arrive through callbacks, so the currency icons and logo may appear after this
    // coroutine has finished.
    SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite("event_" + EventID + "_currency", (Sprite) =>
    {
      TopObj.MoneyIcon.GetComponent<Image>().sprite = Sprite;
      TopObj.MoneyIcon1.GetComponent<Image>().sprite = Sprite;
      RAObj.MoneyIcon.GetComponent<Image>().sprite = Sprite;
    });
    SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite("event_" + EventID + "_logo", (Sprite) =>
    {
      TopObj.EventLogo.sprite = Sprite;
    });


    yield return null;
  }

  /// <summary>
  /// Fills the top-50 list and the player's ranking window. The first call in a ten-second window
  /// destroys the old rows, calls the ranking API and clones one bar per entry. Later calls in that
  /// window only refill the existing bars from the data already held.
  /// </summary>
  public IEnumerator SetRanking()
  {

    if (RankingFlag == false)
    {
      RankingFlag = true;
      Debug.Log("EventDataManager.Instance.Top50s.Count is:" + SingletonMonoBehaviour<EventDataManager>.Instance.Top50s.Count);
      for (int i = 0; i < SingletonMonoBehaviour<EventDataManager>.Instance.Top50s.Count; i++)
      {
        // Removal starts at child index 1, leaving child 0 in place. The counts come from the data
        // held before the new fetch, which matches the bars built last time.
        if (!string.IsNullOrEmpty(Top50Bar.transform.parent.GetChild(i + 1).gameObject.ToString()))
        {
          Destroy(Top50Bar.transform.parent.GetChild(i + 1).gameObject);
        }
      }
      for (int i = 0; i < SingletonMonoBehaviour<EventDataManager>.Instance.EventRankings.Count; i++)
      {
        if (!string.IsNullOrEmpty(MyRankBar.transform.parent.GetChild(i + 1).gameObject.ToString()))
        {
          Destroy(MyRankBar.transform.parent.GetChild(i + 1).gameObject);
        }
      }
      // Waits for the ranking API to finish before cloning, so the new bar counts match the
      // refreshed Top50s and EventRankings.
      yield return StartCoroutine(Caller.CallEventRankingAPI());
      Top50BarList.Clear();
      MyRankBarList.Clear();
      for (int i = 0; i < SingletonMonoBehaviour<EventDataManager>.Instance.Top50s.Count; i++)
      {
        GameObject Obj = UnityEngine.Object.Instantiate(Top50Bar, Top50Bar.transform.parent);
        Top50BarList.Add(Obj);
      }
      for (int i = 0; i < SingletonMonoBehaviour<EventDataManager>.Instance.EventRankings.Count; i++)
      {
        GameObject Obj = UnityEngine.Object.Instantiate(MyRankBar, MyRankBar.transform.parent);
        MyRankBarList.Add(Obj);
      }
      StartCoroutine(ResetRankingFlag());
    }

    // RankingForm is the rank of the first row in the player's window. PlayerIndex is the player's
    // position within that window, or -1 when the player is unranked.
    int RankingForm = SingletonMonoBehaviour<EventDataManager>.Instance.GetRankingForm();
    int PlayerIndex = SingletonMonoBehaviour<EventDataManager>.Instance.GetPlayerIndex();
    Top50RankNo.Clear();
    MyRankNo.Clear();
    // Top50s is keyed from 1, so entry i + 1 fills bar i, and Top50s[i] is the row above it.
    for (int i = 0; i < SingletonMonoBehaviour<EventDataManager>.Instance.Top50s.Count; i++)
    {
      GameObject Bar = Top50BarList[i];
      string PlayerName = SingletonMonoBehaviour<EventDataManager>.Instance.Top50s[i + 1].GetNickName();
      int CardID = SingletonMonoBehaviour<EventDataManager>.Instance.Top50s[i + 1].GetCharacterCardID();
      int IfKakusei = SingletonMonoBehaviour<EventDataManager>.Instance.Top50s[i + 1].GetClassUpDesignFlag();
      int Rank = SingletonMonoBehaviour<EventDataManager>.Instance.Top50s[i + 1].GetRank();
      int TotalPoint = SingletonMonoBehaviour<EventDataManager>.Instance.Top50s[i + 1].GetTotalEventPoint();
      string Word = SingletonMonoBehaviour<EventDataManager>.Instance.Top50s[i + 1].GetComment();
      int Title = SingletonMonoBehaviour<EventDataManager>.Instance.Top50s[i + 1].GetTitleID();
      int Rarity = TakeData.TakeInt("CardTableData", "Rarity", CardID.ToString());
      int RankNum = i + 1;

      Bar.SetActive(true);
      // Highlights the bar at the player's overall place, which is RankingForm + PlayerIndex
      // counted from 1.
      Bar.transform.Find("Frame").gameObject.SetActive(i == RankingForm + PlayerIndex - 1);
      // Rows with equal points share the rank of the row above; otherwise RankNum stays at i + 1.
      // Points of 900, 900, 800 give ranks 1, 1, 3.
      if (i > 0 && TotalPoint == SingletonMonoBehaviour<EventDataManager>.Instance.Top50s[i].GetTotalEventPoint())
      {
        RankNum = Top50RankNo[i - 1];
        Top50RankNo.Add(RankNum);
        if (RankNum <= 3)
        {
          Bar.transform.Find("Base").GetComponent<Image>().sprite = RankBanner[RankNum - 1];
        }
        else if (RankNum > 3)
        {
          Bar.transform.Find("Base/Number").gameObject.SetActive(true);
          Bar.transform.Find("Base/Number").GetComponent<Text>().text = RankNum + "*";
        }
      }
      else
      {
        Top50RankNo.Add(RankNum);
        // Here i of 0 to 2 equals RankNum 1 to 3, which get banner sprites; lower ranks show a
        // number instead.
        if (i <= 2)
        {
          Bar.transform.Find("Base").GetComponent<Image>().sprite = RankBanner[RankNum - 1];
        }
        else if (i > 2)
        {
          Bar.transform.Find("Base/Number").gameObject.SetActive(true);
          Bar.transform.Find("Base/Number").GetComponent<Text>().text = RankNum + "*";
        }
      }


      // The frame sprite is chosen by the card's rarity from the card table, minus 1.
      Bar.transform.Find("Detail/Icon/Frame").GetComponent<Image>().sprite = SAC.CardFrame[Rarity - 1];
      // A flag of 1 loads the class-up card art and 0 the normal art; any other value leaves the
      // icon unchanged.
      if (IfKakusei == 1)
      {
        SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite("card_icon_" + CardID + "_class_up", (Sprite) =>
        {
          Bar.transform.Find("Detail/Icon").GetComponent<Image>().sprite = Sprite;
        });
      }
      else if (IfKakusei == 0)
      {
        SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite("card_icon_" + CardID, (Sprite) =>
        {
          Bar.transform.Find("Detail/Icon").GetComponent<Image>().sprite = Sprite;
        });
      }


      SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite("player_title_" + Title, (Sprite) =>
      {
        Bar.transform.Find("Title").GetComponent<Image>().sprite = Sprite;
      });
      Bar.transform.Find("Detail/Title").GetComponent<Text>().text = PlayerName;
      Bar.transform.Find("Detail/Rank/Number").GetComponent<Text>().text = Rank.ToString();
      Bar.transform.Find("Detail/ItemCount").GetComponent<Text>().text = TotalPoint + "個";
      Bar.transform.Find("Detail/OneWord").GetComponent<Text>().text = Word;

    }
    // Unranked players get dashes, and the window rows are not refilled.
    if (PlayerIndex == -1)
    {
      TopObj.NowRank.text = "--     *";
      RAObj.NowRank.text = "--*";
    }
    else
    {
      for (int i = 0; i < SingletonMonoBehaviour<EventDataManager>.Instance.EventRankings.Count; i++)
      {
        GameObject Bar = MyRankBarList[i];
        string PlayerName = SingletonMonoBehaviour<EventDataManager>.Instance.EventRankings[i + 1].GetNickName();
        int CardID = SingletonMonoBehaviour<EventDataManager>.Instance.EventRankings[i + 1].GetCharacterCardID();
        int IfKakusei = SingletonMonoBehaviour<EventDataManager>.Instance.EventRankings[i + 1].GetClassUpDesignFlag();
        int Rank = SingletonMonoBehaviour<EventDataManager>.Instance.EventRankings[i + 1].GetRank();
        int TotalPoint = SingletonMonoBehaviour<EventDataManager>.Instance.EventRankings[i + 1].GetTotalEventPoint();
        string Word = SingletonMonoBehaviour<EventDataManager>.Instance.EventRankings[i + 1].GetComment();
        int Title = SingletonMonoBehaviour<EventDataManager>.Instance.EventRankings[i + 1].GetTitleID();
        // Ranks in the window count up from RankingForm, so with a RankingForm of 48 the rows read
        // 48, 49, 50 unless tied.
        int RankNum = RankingForm + i;
        int Rarity = TakeData.TakeInt("CardTableData", "Rarity", CardID.ToString());
        Bar.SetActive(true);
        Bar.transform.Find("Frame").gameObject.SetActive(i == PlayerIndex);
        if (i > 0 && TotalPoint == SingletonMonoBehaviour<EventDataManager>.Instance.EventRankings[i]
                .GetTotalEventPoint())
        {
          RankNum = MyRankNo[i - 1];
          MyRankNo.Add(RankNum);
          if (RankNum <= 3)
          {
            Bar.transform.Find("Base").GetComponent<Image>().sprite = RankBanner[RankNum - 1];
          }
          else if (RankNum > 3)
          {
            Bar.transform.Find("Base/Number").gameObject.SetActive(true);
            Bar.transform.Find("Base/Number").GetComponent<Text>().text = RankNum + "*";
          }
        }
        else
        {
          MyRankNo.Add(RankNum);
          if (RankNum <= 3)
          {
            Bar.transform.Find("Base").GetComponent<Image>().sprite = RankBanner[RankNum - 1];
          }
          else if (RankNum > 3)
          {
            Bar.transform.Find("Base/Number").gameObject.SetActive(true);
            Bar.transform.Find("Base/Number").GetComponent<Text>().text = RankNum + "*";
          }
        }

        Bar.transform.Find("Detail/Icon/Frame").GetComponent<Image>().sprite = SAC.CardFrame[Rarity - 1];
        if (IfKakusei == 1)
        {
          SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite("card_icon_" + CardID + "_class_up", (Sprite) =>
            {
              Bar.transform.Find("Detail/Icon").GetComponent<Image>().sprite = Sprite;
            });
        }
        else if (IfKakusei == 0)
        {
          SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite("card_icon_" + CardID, (Sprite) =>
            {
              Bar.transform.Find("Detail/Icon").GetComponent<Image>().sprite = Sprite;
            });
        }

        SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite("player_title_" + Title, (Sprite) =>
        {
          Bar.transform.Find("Title").GetComponent<Image>().sprite = Sprite;
        });
        Bar.transform.Find("Detail/Title").GetComponent<Text>().text = PlayerName;
        Bar.transform.Find("Detail/Rank/Number").GetComponent<Text>().text = Rank.ToString();
        Bar.transform.Find("Detail/ItemCount").GetComponent<Text>().text = TotalPoint + "個";
        Bar.transform.Find("Detail/OneWord").GetComponent<Text>().text = Word;

      }
      // The displayed rank is the tie-adjusted value at PlayerIndex, so PlayerIndex must fall
      // within the window rows.
      TopObj.NowRank.text = MyRankNo[PlayerIndex] + "     *";
      RAObj.NowRank.text = MyRankNo[PlayerIndex] + "*";
    }

  }

  /// <summary>
  /// Fills the ranking-reward bars built by SetTotalPoint with current border points, fetching
  /// fresh data at most once per ten seconds, like SetRanking. It relies on SetEvent having filled
  /// the ranking lists. EventRewards is keyed from 1 and must have no more entries than there are
  /// ranking rows.
  /// </summary>
  public IEnumerator SetReward()
  {
    if (RewardFlag == false)
    {
      RewardFlag = true;
      yield return StartCoroutine(Caller.CallEventRewardAPI());
      StartCoroutine(ResetRewardFlag());
    }
    Debug.Log("<color=Cyan>RankingStatusCodeList.Count is " + RankingStatusCodeList.Count + "</color>");
    for (int i = 0; i < SingletonMonoBehaviour<EventDataManager>.Instance.EventRewards.Count; i++)
    {
      GameObject Bar = AchievementBarList[i];
      int StatusCode = RankingStatusCodeList[i];
      // Rows with status 0 keep their built state and get no text.
      if (StatusCode == 0)
      {
        continue;
      }
      int Border = RankingBorderList[i];
      eventReward = SingletonMonoBehaviour<EventDataManager>.Instance.EventRewards[i + 1];
      Bar.SetActive(true);

      // A border point of -1 means there is no current value, which is shown as dashes.
      if (eventReward.GetBorderPoint() == -1)
      {
        Bar.transform.Find("Detail/ItemCount").GetComponent<Text>().text = "ーー個";
      }
      else
      {
        Bar.transform.Find("Detail/ItemCount").GetComponent<Text>().text = eventReward.GetBorderPoint() + "  個";
      }

      // The first row shows its single border, and later rows show the span starting at the
      // previous border plus one. Borders of 1, 10, 100 read 1位, 2位〜10位, 11位〜100位.
      if (i == 0)
      {
        Bar.transform.Find("Detail/Range").GetComponent<Text>().text = Border + "位";
        Bar.transform.Find("Detail/Last").GetComponent<Text>().text = "現在の" + Border + "位:";
      }
      else
      {
        int LastBorder = RankingBorderList[i - 1];
        Bar.transform.Find("Detail/Range").GetComponent<Text>().text = LastBorder + 1 + "位〜" + Border + "位";
        Bar.transform.Find("Detail/Last").GetComponent<Text>().text = "現在の" + Border + "位:";
      }
    }
  }

  /// <summary>
  /// Ends the reward cool-down started in SetReward, after which the next SetReward fetches again.
  /// </summary>
  public IEnumerator ResetRewardFlag()
  {
    yield return new WaitForSeconds(10);
    RewardFlag = false;
  }

  /// <summary>
  /// Ends the ranking cool-down started in SetRanking.
  /// </summary>
  public IEnumerator ResetRankingFlag()
  {
    yield return new WaitForSeconds(10);
    RankingFlag = false;
  }

  /// <summary>
  /// Builds the ranking-reward bars and the achievement bars from the lists SetEvent filled, and
  /// reads RepeatPoint. It first empties the stored top-50 and window data, so SetRanking's removal
  /// loops find nothing to remove until fresh data arrives.
  /// </summary>
  public IEnumerator SetTotalPoint()
  {
    SingletonMonoBehaviour<EventDataManager>.Instance.Top50s.Clear();
    SingletonMonoBehaviour<EventDataManager>.Instance.EventRankings.Clear();
    for (int i = 0; i < RankingStatusCodeList.Count; i++)
    {
      // A bar is cloned even for status-0 rows. This keeps AchievementBarList aligned by index
      // with the ranking lists, which SetReward relies on.
      GameObject Bar = UnityEngine.Object.Instantiate(AchievementBar, AchievementBar.transform.parent);
      AchievementBarList.Add(Bar);
      int StatusCode = RankingStatusCodeList[i];
      if (StatusCode == 0)
      {
        continue;
      }
      int RewID = RankingRewardIDList[i];
      int SeqCounter = TakeData.TakeInt("PresentTableData", "SequenceNoCount", RewID.ToString());
      for (int j = 0; j < SeqCounter; j++)
      {
        int k = j + 1;
        int DropTypeCode = TakeData.TakeInt("PresentTableDataByGroupIDandNo", "DropTypeCode",
                        RewID.ToString(), k.ToString());
        int TargetID = TakeData.TakeInt("PresentTableDataByGroupIDandNo", "TargetID",
                        RewID.ToString(), k.ToString());
        int TargetCount = TakeData.TakeInt("PresentTableDataByGroupIDandNo", "TargetCount",
                        RewID.ToString(), k.ToString());
        int Status = TakeData.TakeInt("PresentTableDataByGroupIDandNo", "Status",
                        RewID.ToString(), k.ToString());

        if (Status == 1)
        {
          GameObject GameObject = UnityEngine.Object.Instantiate(Bar.transform.Find("Content/Frame").gameObject, Bar.transform.Find("Content"));
          Transform Icon = GameObject.transform.Find("Icon");
          GameObject.SetActive(true);
          // Items are placed 160 units apart from x = -322 by sequence position, so entries 1, 2,
          // 3 sit at -322, -162 and -2. Skipped entries leave gaps.
          GameObject.transform.localPosition = new Vector3(-322 + 160 * j, -20, 0);
          SetItem(DropTypeCode, TargetID, TargetCount, Icon, GameObject.transform, true);
        }
      }

    }
    // Walks the achievements from the last row to the first, so the last table row is built first
    // and appears first under the parent.
    for (int i = 0; i < AchievementStatusCodeList.Count; i++)
    {
      GameObject TPBar = UnityEngine.Object.Instantiate(TotalPointBar, TotalPointBar.transform.parent);
      TPBar.SetActive(true);
      int StatusCode = AchievementStatusCodeList[AchievementStatusCodeList.Count - 1 - i];
      if (StatusCode == 0)
      {
        continue;
      }
      int TotalPoint = AchievementEventPointList[AchievementStatusCodeList.Count - 1 - i];
      // Reread from the event master row on each pass; SetEvent's repeat calculation depends on
      // this having run.
      RepeatPoint = MstEvent.LineData(EventID).repeat_point;
      int RewID = AchievementRewardIDList[AchievementStatusCodeList.Count - 1 - i];

      // A reward ID of 0 marks a story-unlock row, shown with the story icon and episode number
      // instead of items.
      if (RewID == 0)
      {
        int SceneID = AchievementScenarioIDList[AchievementStatusCodeList.Count - 1 - i];
        int StoryID = AchievementStoryIDList[AchievementStatusCodeList.Count - 1 - i];

        TPBar.transform.Find("Story").gameObject.SetActive(true);
        TPBar.transform.Find("Story/Icon").GetComponent<Image>().sprite = StoryIcon;
        TPBar.transform.Find("Story/ItemName").GetComponent<Text>().text = "イベントストーリー第" + StoryID + "話";


      }
      else
      {
        int SeqCounter = TakeData.TakeInt("PresentTableData", "SequenceNoCount", RewID.ToString());

        for (int j = 0; j < SeqCounter; j++)
        {
          int k = j + 1;
          Transform Frame = TPBar.transform.Find("Frame");
          Frame.gameObject.SetActive(true);
          Transform Icon = Frame.Find("Icon");
          int DropTypeCode = TakeData.TakeInt("PresentTableDataByGroupIDandNo", "DropTypeCode",
                              RewID.ToString(), k.ToString());
          int TargetID = TakeData.TakeInt("PresentTableDataByGroupIDandNo", "TargetID",
                              RewID.ToString(), k.ToString());
          int TargetCount = TakeData.TakeInt("PresentTableDataByGroupIDandNo", "TargetCount",
                              RewID.ToString(), k.ToString());
          int Status = TakeData.TakeInt("PresentTableDataByGroupIDandNo", "Status",
                              RewID.ToString(), k.ToString());
          if (Status == 1)
          {
            SetItem(DropTypeCode, TargetID, TargetCount, Icon, Frame, true);
          }

          // An i of 0 is the last achievement row. It is drawn a second time with IfText false, so
          // its name caption carries the repeat text built from RepeatPoint.
          if (i == 0)
          {
            SetItem(DropTypeCode, TargetID, TargetCount, Icon, Frame, false);
          }
        }
      }
      TPBar.transform.Find("Detail/ItemCount").GetComponent<Text>().text = TotalPoint + "  個";
      // The Panel overlay marks thresholds the player has already reached.
      if (TotalEventPoint >= TotalPoint)
      {
        TPBar.transform.Find("Panel").gameObject.SetActive(true);
      }
    }

    yield return null;
  }

  /// <summary>
  /// Plays the menu sound once its clip loads, and opens this event's detail page, chosen by
  /// EventID, in the web view.
  /// </summary>
  public void OpenWebView()
  {
    SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetObject("menu_open_se", (obj) =>
    {
      SingletonMonoBehaviour<AudioManager>.Instance.PlaySe((AudioClip)obj, null);
    });
    webView.Initialize(Util.FileURL + "event_tokkou_detail/event_" + EventID + ".html");
  }

  /// <summary>
  /// Shows the eleven event tutorial slides in order; the close callback does nothing.
  /// </summary>
  public void OpenTutorialSlides()
  {
    List<string> tutorialSlidesID = new List<string>();
    tutorialSlidesID.Add("tutorial_event_1");
    tutorialSlidesID.Add("tutorial_event_2");
    tutorialSlidesID.Add("tutorial_event_3");
    tutorialSlidesID.Add("tutorial_event_4");
    tutorialSlidesID.Add("tutorial_event_5");
    tutorialSlidesID.Add("tutorial_event_6");
    tutorialSlidesID.Add("tutorial_event_7");
    tutorialSlidesID.Add("tutorial_event_8");
    tutorialSlidesID.Add("tutorial_event_9");
    tutorialSlidesID.Add("tutorial_event_10");
    tutorialSlidesID.Add("tutorial_event_11");
    SingletonMonoBehaviour<SlideWinController>.Instance.Initialize(tutorialSlidesID, () => { });
  }

  public void ToStoryscene()
  {
    StartCoroutine(ToStorysceneDelay());
  }

  /// <summary>
  /// Stores 1 under IsFromEventTop so the next scene can tell where it was opened from, then waits
  /// one frame before loading the Story scene.
  /// </summary>
  public IEnumerator ToStorysceneDelay()
  {
    int FromEventTop = 1;

    PlayerPrefs.SetInt("IsFromEventTop", FromEventTop);
    yield return null;
    SingletonMonoBehaviour<LoadSceneDataManager>.Instance.LoadScene("Story");
  }

  public void ToMenuscene()
  {
    StartCoroutine(ToMenusceneDelay());
  }

  /// <summary>
  /// Sets the same flag and waits one frame like ToStorysceneDelay, then loads the Menu scene.
  /// </summary>
  public IEnumerator ToMenusceneDelay()
  {
    int FromEventTop = 1;

    PlayerPrefs.SetInt("IsFromEventTop", FromEventTop);
    yield return null;
    SingletonMonoBehaviour<LoadSceneDataManager>.Instance.LoadScene("Menu");
  }



  /// <summary>
  /// Ranking tab: starts the ranking refresh, shows Base and RankPage 0, and puts the other two
  /// tabs in the off state.
  /// </summary>
  public void EventButton1()
  {
    StartCoroutine(SetRanking());

    Base[0].SetActive(true);
    Base[1].SetActive(false);
    Base[2].SetActive(false);
    Off[0].SetActive(false);
    Off[1].SetActive(true);
    Off[2].SetActive(true);
    RankPage[0].SetActive(true);
    RankPage[1].SetActive(false);
    RankPage[2].SetActive(false);

  }

  /// <summary>
  /// Reward tab: starts SetReward and shows set 1 in the same way.
  /// </summary>
  public void EventButton2()
  {
    StartCoroutine(SetReward());

    Base[1].SetActive(true);
    Base[0].SetActive(false);
    Base[2].SetActive(false);
    Off[1].SetActive(false);
    Off[0].SetActive(true);
    Off[2].SetActive(true);
    RankPage[1].SetActive(true);
    RankPage[0].SetActive(false);
    RankPage[2].SetActive(false);

  }

  /// <summary>
  /// Third tab: only switches the visible set and loads no data.
  /// </summary>
  public void EventButton3()
  {
    Base[2].SetActive(true);
    Base[0].SetActive(false);
    Base[1].SetActive(false);
    Off[2].SetActive(false);
    Off[0].SetActive(true);
    Off[1].SetActive(true);
    RankPage[2].SetActive(true);
    RankPage[0].SetActive(false);
    RankPage[1].SetActive(false);

  }

  /// <summary>
  /// Dresses one reward frame. It chooses the icon sprite, rarity and display name by drop type,
  /// picks the frame sprite by rarity, then writes either the count and name or, with IfText false,
  /// a repeat caption. Icon sprites arrive through callbacks after this method returns.
  /// </summary>
  public void SetItem(int DropTypeCode, int TargetID, int TargetCount, Transform Icon, Transform Frame, bool IfText)
  {

    int Rarity = 0;
    string ItemName = string.Empty;
    switch (DropTypeCode)
    {
      // NULL（ドメイン外系）
      case 0:
        Debug.Log("<color=Cyan>DropTypeCode is : " + DropTypeCode + " Please Ask Directors!!!</color>");
        Rarity = 1;
        break;
      // メダルP(Comm)
      case 1:
        SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite("piece", (Sprite) =>
          {
            Icon.GetComponent<Image>().sprite = Sprite;
          });
        Rarity = 1;
        ItemName = IFCode.Money1;
        break;
      // レアメダルP(Rare)
      case 2:
        SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite("rare_piece", (Sprite) =>
          {
            Icon.GetComponent<Image>().sprite = Sprite;
          });
        Rarity = 3;
        ItemName = IFCode.Money2;
        break;
      // スターP
      case 3:
        SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite("crown_star", (Sprite) =>
          {
            Icon.GetComponent<Image>().sprite = Sprite;
          });
        Rarity = 3;
        ItemName = IFCode.Money3;
        break;
      // Type 4 sets only a rarity: the icon is left as it is, and the name written below is empty.
      case 4:
        Rarity = 3;
        break;
      // キャラ
      case 5:
        SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite("card_icon_" + TargetID, (Sprite) =>
          {
            Icon.GetComponent<Image>().sprite = Sprite;
          });
        Icon.localScale = new Vector3(0.9f, 0.9f, 1f);
        Rarity = TakeData.TakeInt("CardTableData", "Rarity", TargetID.ToString());
        ItemName = "[" + TakeData.Take("CardTableData", "CardName",
                      TargetID.ToString()) + "]";
        break;
      // アイテム
      case 6:
        SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite("item_icon_illust_" + TargetID, (Sprite) =>
          {
            Icon.GetComponent<Image>().sprite = Sprite;
          });
        Rarity = TakeData.TakeInt("ItemTableData", "Rarity", TargetID.ToString());
        ItemName = TakeData.Take("ItemTableData", "ItemName", TargetID.ToString());
        break;
      // スタジオ
      case 8:
        SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite("bg_icon_" + TargetID, (Sprite) =>
          {
            Icon.GetComponent<Image>().sprite = Sprite;
          });
        Icon.localScale = new Vector3(0.9f, 0.9f, 1f);
        Rarity = 3;
        ItemName = TakeData.Take("BackgroundTableData", "JPNName", TargetID.ToString());
        // Studio and title rewards hide the Base child, which holds the count.
        Frame.Find("Base").gameObject.SetActive(false);
        break;
      // タイトル
      case 10:
        SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite("symbol", (Sprite) =>
          {
            Icon.GetComponent<Image>().sprite = Sprite;
          });
        ItemName = "称号[" + TakeData.Take("PlayerTitleTableData", "Name",
                    TargetID.ToString()) + "]";
        Rarity = 3;
        Frame.Find("Base").gameObject.SetActive(false);
        break;
      // Unknown types use rarity 4 and hide the frame entirely.
      default:
        Rarity = 4;
        Frame.gameObject.SetActive(false);
        break;
    }
    // Cards and studios take card frames, and everything else takes item frames. Either way,
    // Rarity minus 1 indexes the array, so Rarity must be 1 or more.
    if (DropTypeCode == 5 || DropTypeCode == 8)
    {
      Frame.GetComponent<Image>().sprite = SAC.CardFrame[Rarity - 1];
    }
    else
    {
      Frame.GetComponent<Image>().sprite = SAC.itemFrame[Rarity - 1];
    }

    if (IfText == true)
    {
      Frame.Find("Base/Number").GetComponent<Text>().text = TargetCount.ToString();
      Frame.Find("ItemName").GetComponent<Text>().text = ItemName;
    }
    else
    {
      // The repeat caption is the name, then a line built from RepeatPoint, then the name again.
      Frame.Find("ItemName").GetComponent<Text>().text = ItemName + "\n以降" + RepeatPoint + "個ごとに\n" + ItemName;
    }


  }

}
