/*
 * Fills the story selection popup for one card. On enable it finds the APIGetterStory entry whose
 * ScenarioID matches tempScenarioID, shows the window variant for the card's image count with its
 * art and name, and instantiates one row per story, styled by that story's status. Tapping a
 * readable row records the row and opens the read window, whose two buttons start the story
 * through ScenarioDataManager with or without voice, using the same entry and row. Disabling hides
 * the window and destroys the rows.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using fentaNor;
using Data;
using DG.Tweening;
using MessagePack;
using V2Load;

public class APICtrlStoryOffSubStory : MonoBehaviour
{
    public GameObject OffRecordStorySubStorySelectScene;
    public APIGetterStory OffRecordStoryAPI;
    [HideInInspector]
    public int ScenarioID = 1;
    /// <summary>
    /// Index of the chosen entry in the APIGetterStory arrays; it is kept after OnEnable so the
    /// read buttons use the same entry.
    /// </summary>
    int counter = 0;
    public GameObject CardStoryPrefabs;
    public GameObject HeartPrefabs;
    GameObject StoryContenter;
    List<Button> StoryReadList;

    // ストーリー選択窓
    GameObject Window;
    public GameObject ReadStoryWindow;  // 選択時表示するウィンドウ
    Button VoiceOff;
    Button VoiceOn;
    /// <summary>
    /// Row index into StoryNo[counter], set when a row is tapped.
    /// </summary>
    int SelectedStory = 1;
    public int PointToHeart = 1000;   // 取得された好感度に対するハートの分割単価

    private void Awake()
    {
    }


    private void OnEnable()
    {
        StoryReadList = new List<Button>();
        // カード情報を取得(1カードのはずなので、CharaCardScenarioで最初に見つかったものだけで良い)
        ScenarioID = OffRecordStoryAPI.tempScenarioID;
        // Scans every entry; if several share the ScenarioID, the last one is used.
        for (int i = 0; i < OffRecordStoryAPI.ScenarioCount; i++)
        {
            int tempID = OffRecordStoryAPI.ScenarioID[i];
            if (tempID == ScenarioID)
            {
                // 処理すべき件を補足
                counter = i;
            }
        }

        int CardID = OffRecordStoryAPI.CardID[counter];
        int Rarity = OffRecordStoryAPI.CardRarity[counter];
        string RarityString = IFCode.GetCardRarity(Rarity);
        int Slot = IFCode.GetCardImageCount(Rarity);
        string CharaName = OffRecordStoryAPI.CharacterName[counter];
        int CardObtainedFlag = OffRecordStoryAPI.CardObtainedFlag[counter];
        int CardClassUpFlag = OffRecordStoryAPI.CardClassUpFlag[counter];
        string CardName = OffRecordStoryAPI.CardName[counter];

        // カード装画
        Window = OffRecordStorySubStorySelectScene.transform.Find("SelectStory" + Slot).gameObject;
        PublicMethodStory.SetActiveIfExists(Window, true);
        GameObject StatusBefore = Window.transform.Find("CardBeforeBase/CardBefore").gameObject;
        // An unobtained card hides both art slots; class-up art shows only when the card is
        // obtained, the window has two slots and the class-up flag is set.
        if (CardObtainedFlag == 0)
        {
            PublicMethodStory.SetActiveIfExists(StatusBefore, false);
            if( Slot == 2 )
            {
                GameObject StatusAfter = Window.transform.Find("CardAfterBase/CardAfter").gameObject;
                PublicMethodStory.SetActiveIfExists(StatusAfter, false);
            }
        }
        else
        {
            PublicMethodStory.SetActiveIfExists(StatusBefore, true);
            StatusBefore.GetComponent<Image>().sprite = V2ResourceManager.Instance.GetSprite("offreco_story_card_illust_" + CardID);
            if (Slot == 2)
            {
                GameObject StatusAfter = Window.transform.Find("CardAfterBase/CardAfter").gameObject;
                if (CardClassUpFlag == 0)
                {
                    PublicMethodStory.SetActiveIfExists(StatusAfter, false);
                }
                else
                {
                    PublicMethodStory.SetActiveIfExists(StatusAfter, true);
                    StatusAfter.GetComponent<Image>().sprite = V2ResourceManager.Instance.GetSprite("offreco_story_card_illust_" + CardID + "_class_up");
                }
            }
        }

        // カード名前
        Window.transform.Find("CardName").GetComponent<Text>().text = RarityString + " " + CharaName + " 【" +CardName + "】";

        // ストーリー
        StoryContenter = Window.transform.Find("Story").gameObject;
        int StoryCount = OffRecordStoryAPI.StoryCount[counter];
        GameObject[] Story = new GameObject[StoryCount];
        for (int i = 0; i < StoryCount; i++)
        {
            Story[i] = Instantiate(CardStoryPrefabs, Vector3.zero, Quaternion.identity, StoryContenter.transform);
            Story[i].transform.localPosition = new Vector3(0, 0, 0);
            Story[i].transform.Find("StoryName").GetComponent<Text>().text = OffRecordStoryAPI.StoryName[counter][i];
            // 選択後処理
            int tempCounter = i;
            Button temp = Story[tempCounter].transform.Find("Readable").GetComponent<Button>();
            temp.onClick.AddListener(() => OpenReadStoryWindow( tempCounter ));
            // Every row's button is added, whatever its status.
            StoryReadList.Add(temp);
            // 表示切り替え、PGでやらないといけない場合、ここでするように
            if ( OffRecordStoryAPI.StoryStatus[counter][i] == (int)APIGetterStory.StoryType.t未解放 )
            {
                PublicMethodStory.SetActiveIfExists(Story[i].transform.Find("Readable").gameObject, false);
                PublicMethodStory.SetActiveIfExists(Story[i].transform.Find("Unreadable1").gameObject, true);
                // ハートを出せるように個数を決めてとか
                GameObject Hearts = Story[i].transform.Find("Unreadable1/hearts").gameObject;
                // Integer division: a criteria of 2500 with PointToHeart 1000 gives 2 hearts,
                // anything under 1000 gives none, and PointToHeart must not be 0.
                int HeartVol = OffRecordStoryAPI.AffrecoIntimacyCriteria[counter][i] / PointToHeart;
                for ( int j = 0; j < HeartVol; j++)
				{
                    GameObject Heart = Instantiate(HeartPrefabs, Vector3.zero, Quaternion.identity, Hearts.transform);
                    Heart.transform.localPosition = new Vector3(0, 0, 0);
                }
            }
            else if( OffRecordStoryAPI.StoryStatus[counter][i] == (int)APIGetterStory.StoryType.t未読解放可 )
            {
                PublicMethodStory.SetActiveIfExists(Story[i].transform.Find("New").gameObject, true);
            }
            else if (OffRecordStoryAPI.StoryStatus[counter][i] == (int)APIGetterStory.StoryType.t未読解放済)
            {
                // This status keeps the prefab's default look.
                continue;
            }
            else if (OffRecordStoryAPI.StoryStatus[counter][i] == (int)APIGetterStory.StoryType.t既読)
            {
                PublicMethodStory.SetActiveIfExists(Story[i].transform.Find("Readable").gameObject, false);
                PublicMethodStory.SetActiveIfExists(Story[i].transform.Find("Unreadable2").gameObject, true);
                // Unreadable2 shows the previous story's name; the first row has none, so its text
                // stays as in the prefab.
                if ( i - 1 >= 0 )
				{
                    string storyName = OffRecordStoryAPI.StoryName[counter][i - 1];
                    Story[i].transform.Find("Unreadable2").GetComponent<Text>().text = storyName;
                }
            }
        }
    }

	/// <summary>
	/// Rows are rebuilt on every enable, so they are destroyed here; Destroy is deferred to the end
	/// of the frame, which keeps the index loop valid, and Window is the variant chosen by the last
	/// OnEnable.
	/// </summary>
	private void OnDisable()
    {
        PublicMethodStory.SetActiveIfExists(Window, false);
        for (int i = 0; i < StoryContenter.transform.childCount; i++)
        {
            Destroy(StoryContenter.transform.GetChild(i).gameObject);
        }
    }

    #region 以下、ストーリー選択ウィンドウを開いて、スタートさせるまで
    public void OpenReadStoryWindow(int tempCounter)
    {
        // SelectedStory is set before the buttons are wired, and the buttons read it only when
        // pressed.
        if (ReadStoryWindow != null)
        {
            // 選んだストーリーが分からないといけない
            SelectedStory = tempCounter;

            PublicMethodStory.SetPopUpOpen(ReadStoryWindow);
            StartReadStoryWindow();
        }
    }

    private void StartReadStoryWindow()
    {
        // Runs on every open, so the old listeners are removed first and each press makes one
        // call.
        VoiceOff = ReadStoryWindow.transform.Find("VoiceOff").GetComponent<Button>();
        VoiceOn = ReadStoryWindow.transform.Find("VoiceOn").GetComponent<Button>();

        // 既に付いているリスナを削除します
        VoiceOff.onClick.RemoveAllListeners();
        VoiceOn.onClick.RemoveAllListeners();
        VoiceOff.onClick.AddListener(() => DoReadScenarioWithoutSound());
        VoiceOn.onClick.AddListener(() => DoReadScenarioWithSound());
    }
    #endregion

    /// <summary>
    /// cardsceneで読んでいたシナリオを再読（音声付き）
    /// </summary>
    public void DoReadScenarioWithSound()
    {
        SECtrl.TapSE_Small_Static();
        // Uses the entry chosen in OnEnable and the story number of the tapped row; it differs
        // from the voiceless version only in the ScenarioDataManager.type value passed, and the
        // coroutine runs on this component.
        StartCoroutine(ScenarioDataManager.Instance.GoToStorySceneByIDandNo(OffRecordStoryAPI.ScenarioID[counter], OffRecordStoryAPI.StoryNo[counter][SelectedStory], (int)ScenarioDataManager.type.BACK_CHARACTER_SELECT, 0));
    }

    /// <summary>
    /// cardsceneで読んでいたシナリオを再読（音声なし）
    /// </summary>
    public void DoReadScenarioWithoutSound()
    {
        SECtrl.TapSE_Small_Static();
        StartCoroutine(ScenarioDataManager.Instance.GoToStorySceneByIDandNo(OffRecordStoryAPI.ScenarioID[counter], OffRecordStoryAPI.StoryNo[counter][SelectedStory], (int)ScenarioDataManager.type.GO_NOVEL_AND_BACK_CHARACTER_SELECT, 0));
    }
}
