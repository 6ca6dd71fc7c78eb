using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Data;
using V2Load;

/// <summary>
/// One tab of the Story scene: main, unit, off-record or event stories (StoryAPI's kind). ToStart,
/// once the stories are read, makes the tab's button on the story select screen load the tab's
/// sprites and open its screen. This object is the list of one scenario's stories, built each time
/// it shows: the main scenario's, the unit's chosen on the unit screen, the event's chosen on the
/// event screen (StoryAPI.tempScenarioID). A story that is open asks voice on or off
/// (ReadStoryWindow) and starts in StoryV3. The off-record stories are listed by APICtrlStoryOff*.
/// </summary>
public class OpenStory : MonoBehaviour
{
    public APIGetterStory StoryAPI;
    public Button TabButton;
    public GameObject StorySelect;
    public GameObject StoryScene;
    // The unit screen's buttons, one a unit scenario (unit stories only).
    public GameObject ScenarioContenter;
    public GameObject ScenarioPrefabs;
    // The list: one button a story, with a "StoryName" text and a "New" mark.
    public GameObject StoryContenter;
    public GameObject StoryPrefabs;
    public GameObject ReadStoryWindow;

    [HideInInspector]
    public int StoryCountMain;
    [HideInInspector]
    public int StoryCountEvent;

    private int ScenarioID;
    private int SelectedStoryNo;

    public void ToStart()
    {
        TabButton.onClick.RemoveAllListeners();
        TabButton.onClick.AddListener(OpenTab);
    }

    /// <summary>
    /// Loads what the tab's screen shows (the same sprites StoryStartController loads to resume a
    /// story of that kind), then leaves the select screen for it.
    /// </summary>
    public void OpenTab()
    {
        SECtrl.TapSE_Small_Static();
        List<string> SpriteList = new List<string>();
        switch (StoryAPI.ScenarioTypeCode)
        {
            case (int)ScenarioType.MainStory:
                StoryAPI.tempScenarioID = StoryAPI.ScenarioCount > 0 ? StoryAPI.ScenarioID[0] : 0;
                for (int j = 1; j <= StoryCountMain; j++) SpriteList.Add("main_story_button_" + j);
                break;
            case (int)ScenarioType.UnitStory:
                for (int j = 1; j <= 6; j++)
                {
                    SpriteList.Add("unit_story_select_" + j);
                    SpriteList.Add("unit_story_logo_" + j);
                }
                SetScenarioButtons();
                break;
            case (int)ScenarioType.CardStory:
                for (int j = 1; j <= 30; j++) SpriteList.Add("offreco_story_" + j);
                for (int j = 1; j <= 7; j++)
                {
                    SpriteList.Add("host_studio_name_base_" + j);
                    SpriteList.Add("unit_logo_" + j);
                }
                SpriteList.Add("host_studio_name_base_14");
                break;
            case (int)ScenarioType.EventStory:
                for (int j = 1; j <= StoryCountEvent; j++) SpriteList.Add("event_select_button_" + j);
                break;
        }
        V2ResourceManager.Instance.LoadAllSpritesbyList(0, SpriteList, () =>
        {
            StorySelect.SetActiveIfExists(false);
            StoryScene.SetActiveIfExists(true);
        }, true, false);
    }

    /// <summary>
    /// The unit screen: a button a unit scenario, that loads the unit's story buttons and opens
    /// its list.
    /// </summary>
    void SetScenarioButtons()
    {
        foreach (Transform old in ScenarioContenter.transform) Destroy(old.gameObject);
        TotalDataTake TakeData = TotalDataManager.Instance.TakeData;
        for (int s = 0; s < StoryAPI.ScenarioCount; s++)
        {
            int id = StoryAPI.ScenarioID[s];
            int StoryCount = StoryAPI.StoryCount[s];
            int GroupCode = TakeData.TakeInt("ScenarioTableData", "GroupCode", id.ToString());
            GameObject Unit = Instantiate(ScenarioPrefabs, ScenarioContenter.transform);
            Unit.name = "Unit" + GroupCode;
            Unit.SetActive(true);
            Unit.GetComponent<Image>().sprite = V2ResourceManager.Instance.GetSprite("unit_story_select_" + GroupCode, null);
            Unit.transform.Find("New").gameObject.SetActive(StoryAPI.IsScenarioNew[s]);
            Unit.GetComponent<Button>().onClick.AddListener(() =>
            {
                SECtrl.TapSE_Small_Static();
                StoryAPI.tempScenarioID = id;
                List<string> SpriteList = new List<string>();
                for (int j = 1; j <= StoryCount; j++) SpriteList.Add("unit_story_button_" + GroupCode + "_" + j);
                V2ResourceManager.Instance.LoadAllSpritesbyList(0, SpriteList, () =>
                {
                    StoryScene.SetActiveIfExists(false);
                    gameObject.SetActive(true);
                }, true, false);
            });
        }
    }

    void OnEnable()
    {
        if (StoryAPI.ScenarioTypeCode == (int)ScenarioType.CardStory) return;
        ScenarioID = StoryAPI.tempScenarioID;
        int s = System.Array.IndexOf(StoryAPI.ScenarioID, ScenarioID);
        if (s < 0) return;
        TotalDataTake TakeData = TotalDataManager.Instance.TakeData;
        for (int i = 0; i < StoryAPI.StoryCount[s]; i++)
        {
            int no = StoryAPI.StoryNo[s][i];
            int status = StoryAPI.StoryStatus[s][i];
            GameObject Story = Instantiate(StoryPrefabs, StoryContenter.transform);
            Story.name = "Story" + no;
            Story.SetActive(true);
            Story.GetComponent<Image>().sprite = V2ResourceManager.Instance.GetSprite(ButtonSpriteName(TakeData, no), null);
            Story.transform.Find("StoryName").GetComponent<Text>().text = StoryAPI.StoryName[s][i];
            Story.transform.Find("New").gameObject.SetActive(status == (int)APIGetterStory.StoryType.t未読解放可);
            Button button = Story.GetComponent<Button>();
            // A locked story is shown and cannot be read.
            button.interactable = status != (int)APIGetterStory.StoryType.t未解放;
            button.onClick.AddListener(() => OpenReadStoryWindow(no));
        }
    }

    void OnDisable()
    {
        foreach (Transform Story in StoryContenter.transform) Destroy(Story.gameObject);
    }

    string ButtonSpriteName(TotalDataTake TakeData, int no)
    {
        switch (StoryAPI.ScenarioTypeCode)
        {
            case (int)ScenarioType.UnitStory:
                return "unit_story_button_" + TakeData.TakeInt("ScenarioTableData", "GroupCode", ScenarioID.ToString()) + "_" + no;
            case (int)ScenarioType.EventStory:
                return "event_story_button_" + TotalDataManager.Instance.Table_Event_Achievement.SearchEventID(ScenarioID) + "_" + no;
            default:
                return "main_story_button_" + no;
        }
    }

    void OpenReadStoryWindow(int no)
    {
        SelectedStoryNo = no;
        PublicMethodStory.SetPopUpOpen(ReadStoryWindow);
        Button VoiceOff = ReadStoryWindow.transform.Find("VoiceOff").GetComponent<Button>();
        Button VoiceOn = ReadStoryWindow.transform.Find("VoiceOn").GetComponent<Button>();
        VoiceOff.onClick.RemoveAllListeners();
        VoiceOn.onClick.RemoveAllListeners();
        VoiceOff.onClick.AddListener(() => ReadStory(1));
        VoiceOn.onClick.AddListener(() => ReadStory(0));
    }

    /// <summary>
    /// Flag_NoSound: 0 with voice, 1 without (as ScenarioDataManager.type numbers them).
    /// </summary>
    void ReadStory(int Flag_NoSound)
    {
        SECtrl.TapSE_Small_Static();
        StartCoroutine(ScenarioDataManager.Instance.GoToStorySceneByIDandNo(ScenarioID, SelectedStoryNo, Flag_NoSound, 0));
    }
}
