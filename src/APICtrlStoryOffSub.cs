/*
 * Shows one character's cards as a sortable list. On enable it reads the character ID left in the
 * shared APIGetterStory, creates one panel per scenario entry of that character (StartContenter),
 * builds and sorts a Card model for each (SetCardList), then writes model i into panel i
 * (SetContenter); each step needs the counts and lists the one before it fills. The sort buttons
 * move between four sort states and rewrite the same panels in place. Tapping a panel stores its
 * scenario ID for the story popup, and disabling destroys the panels.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using fentaNor;
using Data;
using DG.Tweening;
using MessagePack;
using V2Load;

public class APICtrlStoryOffSub : MonoBehaviour
{
    public GameObject OffRecordStoryScene;
    public GameObject OffRecordStorySubScene;
    public GameObject OffRecordStorySubStorySelectScene;
    public GameObject OffRecordStorySubContenter;
    public APIGetterStory OffRecordStoryAPI;
    public GameObject CardPrefabs;
    public GameObject Buttons;
    // Sort用
    private Button Sort1;
    private Button Sort2;
    private Button Sort3;
    private Button Sort4;

    // cardprefab複製保存
    private List<GameObject> Cards;
    // class弄ったりもするので
    private List<Card> CardList;
    // データ保存
    [HideInInspector]
    public int CharaID = 1; // 決め打ち
    /// <summary>
    /// ScenarioCounter holds the indexes into the APIGetterStory arrays for this character, and
    /// CharaCardCount is its length.
    /// </summary>
    private int CharaCardCount;
    List<int> ScenarioCounter;

    // Sort用
    public ScrollRect Scroller;
    private delegate int SortMethod(Card a, Card b);
    /// <summary>
    /// Values 1 to 4 are the cases of Sort_DispList: 1 higher CardID first, 2 lower CardID first, 3
    /// rarity high to low, 4 rarity low to high.
    /// </summary>
    private int ListSortNow = 1;
    List<GameObject> setButtons;

    // キャラ表示
    public GameObject CharacterImage;


    void OnEnable()
    {
        // セットする
        CharaID = OffRecordStoryAPI.tempCharaID;
        StartContenter();
        // Reset before SetCardList, which sorts by it, and it matches the default button images
        // SetButtons shows.
        ListSortNow = 1;    // ボタン切り替わっていない状態が１　ただし図が切り替わる程度
        SetCardList();
        SetButtons();
        SetContenter();
        // 上に表示
        Scroller.verticalNormalizedPosition = 1f;
        // 表示
        CharacterImage.GetComponent<Image>().sprite = V2ResourceManager.Instance.GetSprite(IFCode.GetCharaNameWhenIllust(CharaID) + "_" + IFCode.ClothType + "_" + IFCode.FaceType);
        int BaseHeight = 170;
        float ratio = 1.5f;
        // Example: a height of 160 gives 1.5 × 10 = 15; a height of 175 gives -7.5, which the int
        // cast truncates to -7.
        int YPos = (int)(ratio * (BaseHeight - IFCode.GetCharaHeight(CharaID)));
        Debug.Log("<color=yellow> positionChange = " + YPos + "</color>");
        CharacterImage.transform.localPosition = new Vector3(CharacterImage.transform.localPosition.x, YPos, CharacterImage.transform.localPosition.z);
        Debug.Log("<color=yellow> CharaImage.transform.localPosition.y = " + CharacterImage.transform.localPosition.y + "</color>");
    }

	private void OnDisable()
	{
        EndContenter();
    }

	void SetButtons()
	{
        // Buttons must have at least six children. Indexes 0–3 choose date or rarity and 4–5 toggle
        // the order, with 1, 3, 4 and 5 being clickable.
        setButtons = PublicMethodStory.GetNextOnly(Buttons);
        // 初期設定
        PublicMethodStory.SetActiveIfExists(setButtons[0], true);
        PublicMethodStory.SetActiveIfExists(setButtons[1], false);
        PublicMethodStory.SetActiveIfExists(setButtons[2], false);
        PublicMethodStory.SetActiveIfExists(setButtons[3], true);
        PublicMethodStory.SetActiveIfExists(setButtons[4], false);
        PublicMethodStory.SetActiveIfExists(setButtons[5], true);

        // イベント作成
        Sort1 = setButtons[1].GetComponent<Button>();
        Sort2 = setButtons[3].GetComponent<Button>();
        Sort3 = setButtons[4].GetComponent<Button>();
        Sort4 = setButtons[5].GetComponent<Button>();
        // OnEnable runs on every reopen: the listeners added last time are removed first.
        foreach (var sort in new[] { Sort1, Sort2, Sort3, Sort4 }) sort.onClick.RemoveAllListeners();
        Sort1.onClick.AddListener(() => SetSort(1));
        Sort2.onClick.AddListener(() => SetSort(2));
        Sort3.onClick.AddListener(() => SetSort(3));
        Sort4.onClick.AddListener(() => SetSort(4));
    }

    /// <summary>
    /// Buttons 1 and 2 switch between CardID and rarity sorting and keep the direction, while 3 and
    /// 4 switch the direction and keep the key; a press with no transition from the current state
    /// leaves it unchanged, but the list is still re-sorted and redrawn.
    /// </summary>
    void SetSort(int ButtonID)
	{
        // SE
        SECtrl.TapSE_Small_Static();

        // 画像切り替え
		#region 画像切り替え
		if ( ListSortNow == 1 )
		{
            if( ButtonID == 2 )
			{
                // Example: from state 1, button 2 gives state 3 (rarity high to low) and button 4
                // gives state 2 (lower CardID first).
                ListSortNow = 3;
			}
            if (ButtonID == 4)
            {
                ListSortNow = 2;
            }
        }
        else if( ListSortNow == 2 )
		{
            if (ButtonID == 2)
            {
                ListSortNow = 4;
            }
            if (ButtonID == 3)
            {
                ListSortNow = 1;
            }
        }
        else if( ListSortNow == 3 )
		{
            if (ButtonID == 1)
            {
                ListSortNow = 1;
            }
            if (ButtonID == 4)
            {
                ListSortNow = 4;
            }
        }
        else if( ListSortNow == 4)
		{
            if (ButtonID == 1)
            {
                ListSortNow = 2;
            }
            if (ButtonID == 3)
            {
                ListSortNow = 3;
            }
        }
        #endregion

        // リスト切り替え
        Sort_DispList(ListSortNow);
        
        // 表示切り替え
        SetContenter();
        
        // ボタン切り替え
        if( ButtonID == 1)
		{
            // Buttons 1 and 2 flip the pairs 0/1 and 2/3, so one image of each pair shows after
            // either press; buttons 3 and 4 do the same for the pair 4/5.
            PublicMethodStory.SetActiveIfExists(setButtons[0], true);
            PublicMethodStory.SetActiveIfExists(setButtons[1], false);
            PublicMethodStory.SetActiveIfExists(setButtons[2], false);
            PublicMethodStory.SetActiveIfExists(setButtons[3], true);
        }
        if (ButtonID == 2)
        {
            PublicMethodStory.SetActiveIfExists(setButtons[0], false);
            PublicMethodStory.SetActiveIfExists(setButtons[1], true);
            PublicMethodStory.SetActiveIfExists(setButtons[2], true);
            PublicMethodStory.SetActiveIfExists(setButtons[3], false);
        }
        if (ButtonID == 3)
        {
            PublicMethodStory.SetActiveIfExists(setButtons[4], false);
            PublicMethodStory.SetActiveIfExists(setButtons[5], true);
        }
        if (ButtonID == 4)
        {
            PublicMethodStory.SetActiveIfExists(setButtons[4], true);
            PublicMethodStory.SetActiveIfExists(setButtons[5], false);
        }
    }

    void Sort_DispList( int sortType )
	{
        SortMethod method;
        switch ( sortType )
        {
            case 1: // 更新日時　-> 新しい順
                // The subtraction gives the comparer's sign; this orders by CardID, highest first.
                method = (a, b) => b.CardID - a.CardID;
                break;
            case 2: // 更新日時　->　古い順
                method = (a, b) => a.CardID - b.CardID;
                break;
            case 3: // レア度順高->低
                method = (a, b) =>
                {
                    // Equal rarities fall back to higher CardID first in both rarity orders;
                    // rarity 3 IDs 10 and 12 with rarity 2 ID 11 sort 12, 10, 11 here and 11, 12,
                    // 10 in case 4.
                    int result = b.CardRarity - a.CardRarity;
                    if (result == 0)
                        result = b.CardID - a.CardID;
                    return result;
                };
                break;
            case 4: // レア度順低->高
                method = (a, b) =>
                {
                    int result = a.CardRarity - b.CardRarity;
                    if (result == 0)
                        result = b.CardID - a.CardID;
                    return result;
                };
                break;
            default:    // 念のため
                Debug.Log("error");
                method = (a, b) => b.CardID - a.CardID;
                break;
        }
        // Sorts CardList in place; the panels change only when SetContenter runs.
        CardList.Sort(new Comparison<Card>((a, b) => { return method(a, b); }));
    }

    void EndContenter()
	{
        // Destroy takes effect at the end of the frame, so childCount and GetChild(i) stay valid
        // while the loop runs.
        for (int i = 0; i < OffRecordStorySubContenter.transform.childCount; i++)
        {
            Destroy(OffRecordStorySubContenter.transform.GetChild(i).gameObject);
        }
    }

    // 表示上書き
    void SetContenter()
    {
        // Runs on enable and again after every sort, setting every element it touches on each
        // panel so nothing from the previous card remains.
        for( int i = 0; i < CharaCardCount; i++)
        {
            // 装画2枚分かで分ける
            if( CardList[i].CardImageCount == 1)
			{
                Cards[i].transform.Find("1Card").gameObject.SetActive(true);
                Cards[i].transform.Find("2Card").gameObject.SetActive(false);
                if( CardList[i].CardGet > 0 )
                {
                    // Art is shown only for obtained cards; otherwise the Card image is hidden.
                    Cards[i].transform.Find("1Card/CardBefore/Card").gameObject.SetActive(true);
                    Image Card = Cards[i].transform.Find("1Card/CardBefore/Card").gameObject.GetComponent<Image>();
                    Card.sprite = V2ResourceManager.Instance.GetSprite("offreco_story_card_illust_" + CardList[i].CardID);
                }
				else
				{
                    Cards[i].transform.Find("1Card/CardBefore/Card").gameObject.SetActive(false);
                }
			}
			else
			{
                Cards[i].transform.Find("2Card").gameObject.SetActive(true);
                Cards[i].transform.Find("1Card").gameObject.SetActive(false);
                if (CardList[i].CardGet > 0)
                {
                    Cards[i].transform.Find("2Card/CardBefore/Card").gameObject.SetActive(true);
                    Image Card = Cards[i].transform.Find("2Card/CardBefore/Card").gameObject.GetComponent<Image>();
                    Card.sprite = V2ResourceManager.Instance.GetSprite("offreco_story_card_illust_" + CardList[i].CardID);
                }
                else
                {
                    Cards[i].transform.Find("2Card/CardBefore/Card").gameObject.SetActive(false);
                }
                // Class-up art appears only in the two-image layout and only when the class-up
                // flag is set.
                if (CardList[i].CardEvoluted > 0)
                {
                    Cards[i].transform.Find("2Card/CardAfter/Card").gameObject.SetActive(true);
                    Image Card = Cards[i].transform.Find("2Card/CardAfter/Card").gameObject.GetComponent<Image>();
                    Card.sprite = V2ResourceManager.Instance.GetSprite("offreco_story_card_illust_" + CardList[i].CardID + "_class_up");
                }
                else
                {
                    Cards[i].transform.Find("2Card/CardAfter/Card").gameObject.SetActive(false);
                }
            }
            // レアリティ
            Cards[i].transform.Find("Level/N").gameObject.SetActive(false);
            Cards[i].transform.Find("Level/R").gameObject.SetActive(false);
            Cards[i].transform.Find("Level/SR").gameObject.SetActive(false);
            Cards[i].transform.Find("Level/SSR").gameObject.SetActive(false);
            Cards[i].transform.Find("Level/" + IFCode.GetCardRarity(CardList[i].CardRarity)).gameObject.SetActive(true);
            // 新規獲得
            if ( CardList[i].IsNew == true )
			{
                Cards[i].transform.Find("New").gameObject.SetActive(true);
            }
			else
			{
                Cards[i].transform.Find("New").gameObject.SetActive(false);
            }
            // カード名前
            Text CardName = Cards[i].transform.Find("CardName").GetComponent<Text>();
            CardName.text = CardList[i].CardName;
            // 解放数
            Text CardReadable = Cards[i].transform.Find("Readable").GetComponent<Text>();
            // Example: 1 readable story of 3 shows 解放  1 / 3.
            CardReadable.text = "解放  " + CardList[i].CardStoryReadableCount + " / " + CardList[i].CardStoryTotalCount;
            // 選択後処理
            int temp = i;
            Button tempButton = Cards[temp].GetComponent<Button>();
            // 既に付いているリスナを削除します
            tempButton.onClick.RemoveAllListeners();
            // The lambda reads CardList[temp] at click time, so it gives the card now in that
            // slot.
            tempButton.onClick.AddListener(() => OpenStorySelect(CardList[temp].ScenarioID));
        }
    }

    /// <summary>
    /// Must run before SetCardList, which reads ScenarioCounter and CharaCardCount.
    /// </summary>
    void StartContenter()
    {
        Cards = new List<GameObject>();
        CardList = new List<Card>();
        ScenarioCounter = new List<int>();
        CharaCardCount = 0;
        for (int i = 0; i < OffRecordStoryAPI.ScenarioCount; i++)
        {
            int tempCharaID = OffRecordStoryAPI.CharaID[i];
            if (tempCharaID == CharaID)
            {
                ScenarioCounter.Add(i);
                CharaCardCount += 1;
            }
        }
        // 縦幅の調整
        float x = OffRecordStorySubContenter.GetComponent<RectTransform>().sizeDelta.x;
        float y1 = CardPrefabs.GetComponent<RectTransform>().sizeDelta.y;
        // Example: a prefab 120 units tall and 5 cards make the content 600 tall.
        float y = y1 * CharaCardCount;
        OffRecordStorySubContenter.GetComponent<RectTransform>().sizeDelta = new Vector2(x, y);
        // スプライトを作る
        for ( int i = 0; i < CharaCardCount; i++ )
        {
            GameObject Panel = Instantiate(CardPrefabs, Vector3.zero, Quaternion.identity, OffRecordStorySubContenter.transform);
            Panel.transform.localPosition = new Vector3(0, 0, 0);
            Cards.Add(Panel);
        }
    }

    /// <summary>
    /// One card's display data copied from the API arrays; CardGet and CardEvoluted hold the
    /// obtained and class-up flags, and a value above 0 counts as set.
    /// </summary>
    public class Card
    {
        public int CardID = 1;
        public int CardRarity = 1;
        public int CardImageCount = 1;
        public string CardName = string.Empty;
        public int CardGet = 0;
        public int CardEvoluted = 0;
        public bool IsNew = false;
        public int CardStoryTotalCount = 0;
        public int CardStoryReadableCount = 0;
        public int ScenarioID = 0;
    }

    void SetCardList()
    {
        CardList = new List<Card>();
        for( int i = 0; i < CharaCardCount; i++)
        {
            Card tempData = new Card();
            int temp_i = ScenarioCounter[i];

            tempData.ScenarioID = OffRecordStoryAPI.ScenarioID[temp_i];
            tempData.CardID = OffRecordStoryAPI.CardID[temp_i];
            tempData.CardRarity = OffRecordStoryAPI.CardRarity[temp_i];
            tempData.CardStoryTotalCount = OffRecordStoryAPI.StoryCount[temp_i];
            // The image count depends only on rarity and chooses the panel layout in SetContenter.
            tempData.CardImageCount = IFCode.GetCardImageCount(tempData.CardRarity);
            tempData.CardEvoluted = OffRecordStoryAPI.CardClassUpFlag[temp_i];
            tempData.CardGet = OffRecordStoryAPI.CardObtainedFlag[temp_i];
            tempData.CardName = OffRecordStoryAPI.CardName[temp_i];
            tempData.IsNew = OffRecordStoryAPI.IsScenarioNew[temp_i];

            // 既入手を補填
            for ( int j = 0; j < tempData.CardStoryTotalCount; j++ )
			{
                if( OffRecordStoryAPI.StoryStatus[temp_i][j] == (int)APIGetterStory.StoryType.t未解放 )
				{
                    continue;
                }
                else if( OffRecordStoryAPI.StoryStatus[temp_i][j] == (int)APIGetterStory.StoryType.t未読解放可 )
				{
                    tempData.CardStoryReadableCount += 1;
                }
                else if( OffRecordStoryAPI.StoryStatus[temp_i][j] == (int)APIGetterStory.StoryType.t未読解放済 )
                {
                    tempData.CardStoryReadableCount += 1;
                }
                else if( OffRecordStoryAPI.StoryStatus[temp_i][j] == (int)APIGetterStory.StoryType.t既読 )
                {
                }
            }

            CardList.Add(tempData);
		}

        // 初回に一度
        Sort_DispList(ListSortNow);
    }


    // ストーリー選択ウィンドウへ
    void OpenStorySelect( int scenarioID)
    {
        // センドしてください
        OffRecordStoryAPI.tempScenarioID = scenarioID;

        // ポップアップ起動
        PublicMethodStory.SetPopUpOpen(OffRecordStorySubStorySelectScene);
    }
}
