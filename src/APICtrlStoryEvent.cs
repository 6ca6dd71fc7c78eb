/*
 * Builds the grid of event-story buttons each time the object is enabled and destroys it on
 * disable. StartContenter sizes the container and instantiates one prefab per scenario reported by
 * EventStoryAPI. It gathers each scenario's flags and open time into EventStory records, sorts
 * them newest first, and fills each button from the record at the same position. Rows that are
 * both new and on air get a looping crossfade: SetImageStart arms it, and Update drives
 * ToChangeStatus every frame through phases held in NowStatus. A click loads that event's
 * story-button sprites and then switches to the sub scene.
 */
using Data;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class APICtrlStoryEvent : MonoBehaviour
{
    /// <summary>
    /// Display data for one scenario; IsNow is true while its ranking end flag is 0, and EventTime
    /// is the parsed open time used for sorting.
    /// </summary>
    public class EventStory
    {
        public int ScenarioID;
        public bool IsNow;
        public bool IsNew;
        public String EventTimeString = String.Empty;
        public DateTime EventTime = DateTime.Now;
    }

    private delegate int SortMethod(EventStory a, EventStory b);

    private TotalDataTake TakeData;

    public GameObject EventStoryScene;
    public GameObject EventStorySubScene;

    public GameObject EventStoryContenter;

    public APIGetterStory EventStoryAPI;

    public GameObject EventStoryPrefabs;

    /// <summary>
    /// Positions in EventList and EventStoryList of the rows that crossfade; ImageNew and ImageNow
    /// are filled in this same order.
    /// </summary>
    private List<int> ChangeStatus;
    private List<GameObject> EventList;

    private List<EventStory> EventStoryList;

    /// <summary>
    /// One crossfade phase shared by every animated row: 0 inactive, 1 fading New out, 2 fading
    /// OnAirNow in, 3 fading OnAirNow out, 4 fading New in.
    /// </summary>
    [SerializeField] private int NowStatus;

    private List<Image> ImageNew;
    private List<Image> ImageNow;

    private List<string> SpriteList;

    /// <summary>
    /// Alpha change per second; at 0.5, a fade from 1 down to 0.02 takes about 1.96 seconds.
    /// </summary>
    public float ChangeSpeed = 0.5f;

    private void Update()
    {
        // Stays 0 until SetImageStart runs, so no image is touched before ImageNew and ImageNow
        // exist.
        if (NowStatus != 0)
        {
            if (ChangeStatus.Count > 0)
            {
                for (int i = 0; i < ChangeStatus.Count; i++)
                {
                    // i is a position in ChangeStatus, which is also the index into ImageNew and
                    // ImageNow.
                    ToChangeStatus(i);
                }
            }
        }
    }

    void OnEnable()
    {
        StartContenter();
    }

    void OnDisable()
    {
        // Removes the buttons built by StartContenter so the next enable rebuilds them from
        // current data.
        for (int i = 0; i < EventStoryContenter.transform.childCount; i++)
        {
            Destroy(EventStoryContenter.transform.GetChild(i).gameObject);
        }
    }

    public void StartContenter()
    {
        TakeData = Data.TotalDataManager.Instance.TakeData;
        // The lists are recreated on each call, so rows from an earlier enable are dropped.
        ChangeStatus = new List<int>();
        EventList = new List<GameObject>();
        EventStoryList = new List<EventStory>();
        var count = EventStoryAPI.ScenarioCount;
        // Rows of three, rounded up: 7 scenarios give (7 + 2) / 3 = 3 rows and a height of 660.
        var column = (count + 2) / 3;

        var xSize = EventStoryContenter.GetComponent<RectTransform>().sizeDelta.x;
        var ySize = 220 * column;
        EventStoryContenter.GetComponent<RectTransform>().sizeDelta = new Vector2(xSize, ySize);

        MST_Event_Achievement_Table EventClass = TotalDataManager.Instance.Table_Event_Achievement;
        for (int i = 0; i < count; i++)
        {
            var Instans = Instantiate(EventStoryPrefabs, Vector3.zero, Quaternion.identity, EventStoryContenter.transform);
            Instans.transform.localPosition = new Vector3(0, 0, 0);
        }

        // EventList must match the order of the instantiated buttons, because the button at
        // position i gets the record at position i below.
        EventList = EventStoryContenter.GetNextOnly();

        for (int count2 = 0; count2 < count; count2++)
        {
            var count4 = count2;
            EventStory EventStoryContent = new EventStory();
            EventStoryContent.ScenarioID = EventStoryAPI.ScenarioID[count4];
            EventStoryContent.IsNew = EventStoryAPI.IsScenarioNew[count4];
            // A ranking end flag of 0 marks the event as currently running.
            EventStoryContent.IsNow = EventStoryAPI.RankingEndFlag[count4] == 0 ? true : false;
            EventStoryContent.EventTime = ToParseDate.ParseDate(EventStoryAPI.OpenedTime[count4]);
            EventStoryContent.EventTimeString = EventStoryContent.EventTime.ToString("yyyy年MM月dd日～");
            EventStoryList.Add(EventStoryContent);
        }

        var sortMethod = 1;

        // Sorting happens before the buttons are filled, so button order follows the sort, not the
        // API order.
        Sort_DispList(sortMethod);

        for (int count3 = 0; count3 < count; count3++)
        {
            // The per-iteration copy gives each click listener its own index; the for variable
            // itself is shared across iterations and would hold count by the time of a click.
            var count2 = count3;
            EventList[count2].transform.Find("TimeText").GetComponent<Text>().text = EventStoryList[count2].EventTimeString;
            if (EventStoryList[count2].IsNew)
            {
                EventList[count2].transform.Find("New").gameObject.SetActiveIfExists(true);
            }
            if (EventStoryList[count2].IsNow)
            {
                EventList[count2].transform.Find("BackgroundOnAirNow").gameObject.SetActiveIfExists(true);
                EventList[count2].transform.Find("OnAirNow").gameObject.SetActiveIfExists(true);
            }

            if (EventStoryList[count2].IsNew && EventStoryList[count2].IsNow)
            {
                ChangeStatus.Add(count2);
            }

            Button ButtonEvent = EventList[count2].transform.Find("EventButton").GetComponent<Button>();
            ButtonEvent.onClick.AddListener(() =>
              {
                  // The list is read at click time, so EventStoryList must not be reordered after
                  // this loop.
                  GotoEventStory(EventStoryList[count2].ScenarioID);
              }
            );

            Image ImageEvent = EventList[count2].transform.Find("EventImage").GetComponent<Image>();
            int EventID = EventClass.SearchEventID(EventStoryList[count2].ScenarioID);
            // The button art is looked up by event ID, not scenario ID, and must already be
            // loaded.
            ImageEvent.sprite = V2Load.V2ResourceManager.Instance.GetSprite("event_select_button_" + EventID);
        }
        if (ChangeStatus != null && ChangeStatus.Count > 0)
        {
            SetImageStart();
        }
    }

    private void GotoEventStory(int scenarioID)
    {
        SECtrl.TapSE_Small_Static();
        // Stored on the API object so the sub scene knows which scenario was picked.
        EventStoryAPI.tempScenarioID = scenarioID;

        MST_Event_Achievement_Table EventClass = TotalDataManager.Instance.Table_Event_Achievement;
        var EventID = EventClass.SearchEventID(scenarioID);
        var count = TakeData.TakeInt("StoryInfo", "StoryCount", scenarioID.ToString());
        SpriteList = new List<string>();
        // One sprite per story in the scenario: event ID 12 with 3 stories gives
        // event_story_button_12_1 to event_story_button_12_3; a count of 0 gives an empty list.
        for (int j = 1; j <= count; j++)
        {
            SpriteList.Add("event_story_button_" + EventID + "_" + j);
        }
        // The scene swap waits until those sprites have finished loading.
        V2Load.V2ResourceManager.Instance.LoadAllSpritesbyList(0, SpriteList, () =>
        {
            EventStoryScene.SetActiveIfExists(false);
            EventStorySubScene.SetActiveIfExists(true);
        });
    }

    void Sort_DispList(int sortType)
    {
        SortMethod func;
        if (sortType == 1)
        {
            func = (a, b) =>
            {
                // Comparing b to a gives descending order, so later open times come first.
                var compResult = b.EventTime.CompareTo(a.EventTime);

                if (compResult == 0)
                    compResult = b.ScenarioID - a.ScenarioID;

                return compResult;
            };
        }
        else
        {
            Debug.Log("error");
            // Any other sort type logs an error and orders by scenario ID alone, highest first.
            func = (a, b) => { return b.ScenarioID - a.ScenarioID; };
        }

        EventStoryList.Sort((a, b) => { return func(a, b); });
    }

    void SetImageStart()
    {
        NowStatus = 1;
        ImageNew = new List<Image>();
        ImageNow = new List<Image>();
        for (int count = 0; count < ChangeStatus.Count; count++)
        {
            var count2 = ChangeStatus[count];
            Image ItemImageNew = EventList[count2].transform.Find("New").GetComponent<Image>();
            Image ItemImageNow = EventList[count2].transform.Find("OnAirNow").GetComponent<Image>();

            // Each animated row starts with New fully shown and OnAirNow hidden, which matches
            // phase 1.
            ItemImageNew.color = new Color(ItemImageNew.color.r, ItemImageNew.color.g, ItemImageNew.color.b, 1);
            ItemImageNow.color = new Color(ItemImageNow.color.r, ItemImageNow.color.g, ItemImageNow.color.b, 0);
            ImageNew.Add(ItemImageNew);
            ImageNow.Add(ItemImageNow);
        }
    }

    void ToChangeStatus(int count)
    {
        float alfa = 0;
        // Phase changes run before the fade step: New reaching 0.98 returns to phase 1 and hides
        // OnAirNow, and OnAirNow reaching 0.98 moves to phase 3 and hides New.
        if (ImageNew[count].color.a >= 0.98f)
        {
            NowStatus = 1;
            ImageNow[count].color = new Color(ImageNow[count].color.r, ImageNow[count].color.g, ImageNow[count].color.b, alfa);
        }
        if (ImageNow[count].color.a >= 0.98f)
        {
            NowStatus = 3;
            ImageNew[count].color = new Color(ImageNew[count].color.r, ImageNew[count].color.g, ImageNew[count].color.b, alfa);
        }

        // When both images are near transparent, phase 1 moves on to 2 and phase 3 moves on to 4,
        // and both alphas are set to 0.
        if (ImageNew[count].color.a <= 0.02f)
        {
            if (ImageNow[count].color.a <= 0.02f)
            {
                if (NowStatus == 1)
                {
                    NowStatus = 2;
                }
                else if (NowStatus == 3)
                {
                    NowStatus = 4;
                }
                ImageNew[count].color = new Color(ImageNew[count].color.r, ImageNew[count].color.g, ImageNew[count].color.b, alfa);
                ImageNow[count].color = new Color(ImageNow[count].color.r, ImageNow[count].color.g, ImageNow[count].color.b, alfa);
            }
        }

        // Applies one frame of fade to the image that the current phase controls.
        switch (NowStatus)
        {
            case 1:
                alfa = ImageNew[count].color.a - Time.deltaTime * ChangeSpeed;
                ImageNew[count].color = new Color(ImageNew[count].color.r, ImageNew[count].color.g, ImageNew[count].color.b, alfa);
                break;
            case 2:
                alfa = ImageNow[count].color.a + Time.deltaTime * ChangeSpeed;
                ImageNow[count].color = new Color(ImageNow[count].color.r, ImageNow[count].color.g, ImageNow[count].color.b, alfa);
                break;
            case 3:
                alfa = ImageNow[count].color.a - Time.deltaTime * ChangeSpeed;
                ImageNow[count].color = new Color(ImageNow[count].color.r, ImageNow[count].color.g, ImageNow[count].color.b, alfa);
                break;
            case 4:
                alfa = ImageNew[count].color.a + Time.deltaTime * ChangeSpeed;
                ImageNew[count].color = new Color(ImageNew[count].color.r, ImageNew[count].color.g, ImageNew[count].color.b, alfa);
                break;
        }
    }
}
