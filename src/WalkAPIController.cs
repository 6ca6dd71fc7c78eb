/*
 * Drives the walk screen. At start it loads the stage and frame sprites, restores the saved card
 * pair, and fills each stage's spot, lock or new mark, story condition, time and six drop slots
 * from TotalDataTake lookups. A pair is changed through SetInfo and SelectCard, then closed by
 * CanclePairChange or StpairAPI. StpairAPI commits the card UIDs, reloads both characters' SD
 * sprites and sends the pair through APICall. Choosing a stage runs SetStageDetail, which sets
 * CurrentStageID and redraws compatibility arrows and bonuses through SetEnvironment. Starting or
 * resuming a walk hides the prepare UI and fills the walk and result pages with stage text, earned
 * drops, rank, coin, card levels and intimacy hearts.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using fentaNor;
using Data;
using UniRx;

/// <summary>
/// Needs a PlayerRankController on the same GameObject, because WalkListAPI, UpdateURank and
/// GetResult fetch it with GetComponent. Nearly all UI is reached by Transform.Find paths, so
/// renaming a child in the scene breaks the matching lookup at run time.
/// </summary>
public class WalkAPIController : MonoBehaviour
{
    /// <summary>
    /// Pair holds the two card slots, names, compatibility and bonus texts. Spot has one child per
    /// stage list position, named Image1, Image2 and so on. Stage holds the scrolling row of stage
    /// buttons.
    /// </summary>
    [Header("WalkPrepare")]
    public GameObject Pair;
    public GameObject Spot;
    public GameObject Stage;
    /// <summary>
    /// Panel for the currently selected stage, refilled by SetStageDetail each time a stage is
    /// chosen.
    /// </summary>
    public GameObject StageDetail;
    /// <summary>
    /// Gets its sprite from ChangeBackground and is hidden once a walk starts or resumes.
    /// </summary>
    [SerializeField] Image Background;

    public GameObject WalkGamePrepare;

    /// <summary>
    /// Indexed by a compatibility value plus one: -1 picks slot 0, 0 picks slot 1 and 1 picks slot
    /// 2. So only those three values are valid.
    /// </summary>
    public Sprite[] UpDown = new Sprite[3];
    /// <summary>
    /// Indexed by the card's Element minus one in SetPair, so elements 1 to 4 map to slots 0 to 3.
    /// </summary>
    public Sprite[] Zokusei = new Sprite[4];
    /// <summary>
    /// StageButton and StageIcon are parallel arrays indexed by stage list position. StageControll
    /// uses the same index on both, and endLoadSprites reads the first ten entries.
    /// </summary>
    public GameObject[] StageButton = new GameObject[10];
    /// <summary>
    /// Scale given to the highlighted stage button; StageControll resets every other button to 1.
    /// </summary>
    private Vector3 StageScale = new Vector3(1.1f, 1.1f, 1.1f);
    /// <summary>
    /// DropFrame is indexed by item rarity minus one in SetItem, and IconFrame by card rarity minus
    /// one in SetPair. endLoadSprites fills both once the sprite batch has loaded.
    /// </summary>
    public Sprite[] DropFrame = new Sprite[4];
    public Sprite[] IconFrame = new Sprite[4];

    public GameObject[] StageIcon = new GameObject[10];
    public UnityEngine.UI.Button Chara1Button;
    public UnityEngine.UI.Button Chara2Button;
    public WalkStartController WSC;

    public CardListDirector _cardlistdirector;
    /// <summary>
    /// Seq1 and Sqe2 animate the first card's arrow for compatibility -1 and +1, and Sqe3 and Sqe4
    /// do the same for the second card. SetEnvironment kills all four before building new ones, so
    /// the looping tweens never stack on the same arrow.
    /// </summary>
    public Sequence Seq1;
    public Sequence Sqe2;
    public Sequence Sqe3;
    public Sequence Sqe4;

    /// <summary>
    /// Walk progress values, read from the WalkTime data in SetWalkGame.
    /// </summary>
    public int PassTime;
    public int RemainTime;
    public int TotalTime;
    public int CurrentStageMinute;
    public int PairID;
    /// <summary>
    /// Starts at 1. It is overwritten by SetStageDetail when a stage is chosen, or by the saved
    /// G3StageID when a running walk is resumed.
    /// </summary>
    public int CurrentStageID = 1;
    public int StageID;
    public int StageCount;
    /// <summary>
    /// The committed pair. Only SetPairDelay and SetPairAPIDelay assign these. Previews in
    /// SelectCard pass selectedCardUID to SetPair without changing them, which is how
    /// CanclePairChange can restore the old pair.
    /// </summary>
    public int CardUID1;
    public int CardUID2;
    /// <summary>
    /// Each value must be -1, 0 or 1, because SetEnvironment uses it plus one as the UpDown index
    /// and picks an arrow animation from it.
    /// </summary>
    public int CharaCompatibilityOnStage1;
    public int CharaCompatibilityOnStage2;
    public int BonusOnStage;
    public int PairBonus;
    public int AnimationType1;
    public int AnimationType2;

    public UnityEngine.UI.Button OKButton;

    private int[] CardPair;
    /// <summary>
    /// Pair slot being replaced, 0 for the first card and 1 for the second. SetInfo sets it;
    /// SelectCard and SetPairAPIDelay read it. Any other value leaves both cards unchanged in those
    /// methods.
    /// </summary>
    private int index;
    /// <summary>
    /// Card list position of the currently highlighted card, so that the next SelectCard can clear
    /// its flag. It starts at 0.
    /// </summary>
    private int selectedcardCiNo;
    private int selectedCardUID;
    public int CardID1;
    public int CardID2;
    public int CharaID1;
    public int CharaID2;
    private int G3ResultDropNo;
    private int G3ResultDropNoCount;
    private int PossibleDropRate;
    private int ItemRarity;
    private int StageStatus;
    private int PlayingFlag;
    /// <summary>
    /// The order of these suffixes fixes the indices of SDSprite1 and SDSprite2. Index 5,
    /// "_normal", is the pose SetPair puts on every character image.
    /// </summary>
    string[] SDMotion = new string[] { "_angry", "_smile", "_star", "_cry", "_sleep", "_normal" };
    public Sprite[] SDSprite1 = new Sprite[6];
    public Sprite[] SDSprite2 = new Sprite[6];

    public string Message;
    /// <summary>
    /// Both come from TotalDataManager in Awake. Every other method here reads through them, so
    /// none may run before Awake.
    /// </summary>
    private TotalDataTake TakeData;
    private APICall Caller;

    [Header("WalkMain")]
    public GameObject MainPage;

    public GameObject WalkGame;
    public GameObject ResultPage;

    /// <summary>
    /// Result-page values that GetResult loads into fields and SetExp then writes to the ResultPage
    /// texts and sliders.
    /// </summary>
    public int RankExp;
    public int RankNO;
    public int RankExpStatus;
    public int RankExpFromStart;
    public int RankExpToEnd;
    public int RankExpRemained;
    public int Money1;
    public int CardLevel1;
    public int CardLevel2;
    public int LevelExpFromStart1;
    public int LevelExpFromStart2;
    public int LevelExpToEnd1;
    public int LevelExpToEnd2;
    public int Intimacy1;
    public int Intimacy2;
    public int LevelExpStatus1;
    public int LevelExpStatus2;
    /// <summary>
    /// True when the character's SDCharaDirection equals 2; set for both cards in SetPair.
    /// </summary>
    public bool isleft1;
    public bool isleft2;
    public int G1Stamina;
    private int CVLessonCount1;
    private int CVLessonCount2;
    private int CardRarity1;
    private int CardRarity2;
    /// <summary>
    /// Templates that SetIntimacy clones under the same parent. The templates themselves are not
    /// moved or shown by that method.
    /// </summary>
    public GameObject Heart1;
    public GameObject Heart2;

    [SerializeField]
    GameObject PrepareTutorial;

    [SerializeField]
    GameObject PairTemp;
    [SerializeField]
    GameObject StageTemp;


    /// <summary>
    /// Runs before Start, so TakeData and Caller are already set when WalkListAPI begins.
    /// </summary>
    void Awake()
    {
        TakeData = SingletonMonoBehaviour<TotalDataManager>.Instance.TakeData;
        Caller = SingletonMonoBehaviour<TotalDataManager>.Instance.CallAPI;

    }

    private void Start()
    {
        // Kicks off the whole screen setup as one coroutine chain.
        StartCoroutine(WalkListAPI());
    }

    /// <summary>
    /// Starts the rank refresh without waiting for it, then yields a single frame.
    /// </summary>
    private IEnumerator UpdateURank()
    {
        StartCoroutine(GetComponent<PlayerRankController>().UpdateUserRankShortNotCallAPI());
        yield return null;
    }

    /// <summary>
    /// Setup order matters here. SetStageImage must finish before SetPairDelay, because SetPair
    /// indexes IconFrame, which the sprite callback fills. SetPairDelay must finish before
    /// SetStageDetail(0) reads CardUID1 and CardUID2. CheckWalking and the tutorial are started
    /// without waiting and run alongside the per-stage loop.
    /// </summary>
    public IEnumerator WalkListAPI()
    {
        StartCoroutine(ChangeBackground(null));

        StartCoroutine(GetComponent<PlayerRankController>().UpdateUserRankShortNotCallAPI());

        // Points the card list at content 8, starts its preload without waiting, and moves it into
        // place.
        _cardlistdirector.contentID = 8;
        StartCoroutine(_cardlistdirector.preload());
        _cardlistdirector.CardMove(8);

        yield return StartCoroutine(SetStageImage());

        yield return StartCoroutine(SetPairDelay());

        StartCoroutine(CheckWalking());

        StartCoroutine(WalkTutorial1());

        // Inside the loop, i is the stage's list position and StageID is its data ID. Spot
        // children and StageButton use i + 1 or i, while the StageView and StageDetail children
        // are named by StageID.
        StageCount = TakeData.TakeInt("Walk", "StageCount", null, null, null, null);
        Debug.Log("StageCount is *****" + StageCount);

        // 宣告每個章節的Level, 0表示"Lock" 1表示 "New" ,2表示"NoNew"
        for (int i = 0; i < StageCount; i++)
        {
            StageID = TakeData.TakeInt("Walk", "StageID", i.ToString());
            StageStatus = TakeData.TakeInt("WalkStage", "StageStatus", StageID.ToString());

            Debug.Log("StageID is********: " + StageID);

            // A status other than 0, 1 or 2 leaves every mark on that stage unchanged.
            switch (StageStatus)
            {
                case 2: //Opened
                    Debug.Log("Stage" + StageID.ToString() + "is Opened!!");
                    Spot.transform.Find("Image" + (i + 1) + "/Detail").gameObject.SetActive(true);
                    break;
                case 0: //Lock
                    StageButton[i].transform.Find("Lock").gameObject.SetActive(true);
                    // Besides the lock images, a locked stage has the Button component on its list
                    // entry disabled, so it cannot be clicked.
                    MainPage.transform.Find("Menu/TabBase/StageDetail/Main/StageView/ScrollView/Viewport/Content/Stage" + StageID.ToString() + "/Lock").gameObject.SetActive(true);
                    Spot.transform.Find("Image" + (i + 1) + "/Mask").gameObject.SetActive(true);
                    MainPage.transform.Find("Menu/TabBase/StageDetail/Main/StageView/ScrollView/Viewport/Content/Stage" + StageID.ToString()).GetComponent<Button>().enabled = false;
                    break;
                case 1: //New
                    StageButton[i].transform.Find("New").gameObject.SetActive(true);
                    // The New badge fades to transparent over 0.7 seconds and back, repeating
                    // forever, because of the Yoyo loop with count -1.
                    StageButton[i].transform.Find("New").GetComponent<Image>().DOColor(new Vector4(1f, 1f, 1f, 0f), 0.7f).SetLoops(-1, LoopType.Yoyo);
                    Spot.transform.Find("Image" + (i + 1) + "/Detail").gameObject.SetActive(true);
                    break;
            }

            // 設定進章節前必須去閱讀的劇情的部分
            int WalkStageKeyStoryNo = TakeData.TakeInt("WalkStage", "KeyStoryNo", StageID.ToString());
            // Builds the unlock condition shown on the stage mask. KeyStoryNo 1 uses the fixed
            // prologue text; any other value shows that number minus one, so KeyStoryNo 3 shows 2.
            if (WalkStageKeyStoryNo == 1)
            {
                Spot.transform.Find("Image" + (i + 1).ToString() + "/Mask/Base/Condition").GetComponent<Text>().text = "メインストーリープロローグを読む";
            }
            else
            {
                Spot.transform.Find("Image" + (i + 1).ToString() + "/Mask/Base/Condition").GetComponent<Text>().text = "メインストーリー第" + (WalkStageKeyStoryNo - 1) + "話を読む";
            }

            // 顯示章節名
            Spot.transform.Find("Image" + (i + 1).ToString() + "/Detail/Name/Text").GetComponent<Text>().text = TakeData.Take("WalkStage", "StageName", StageID.ToString());

            //　顯示章節時間
            Spot.transform.Find("Image" + (i + 1).ToString() + "/Detail/Base/BaseTime").GetComponent<Text>().text = TakeData.Take("WalkStage", "RequiredMinutes", StageID.ToString()) + "分";

            // 下方章節專屬介面
            //　操作章節名
            MainPage.transform.Find("Menu/TabBase/StageDetail/Main/StageDetail/" + StageID + "/Spot/Name").GetComponent<Text>().text = TakeData.Take("WalkStage", "StageName", StageID.ToString());

            //　操作章節說明
            string Description = TakeData.Take("WalkStage", "StageDescription", StageID.ToString());
            MainPage.transform.Find("Menu/TabBase/StageDetail/Main/StageDetail/" + StageID + "/Spot/Text").GetComponent<Text>().text = Description;

            //　操作章節時間
            MainPage.transform.Find("Menu/TabBase/StageDetail/Main/StageDetail/" + StageID + "/Time/Text").GetComponent<Text>().text = TakeData.Take("WalkStage", "RequiredMinutes", StageID.ToString()) + "  分";

            //　操作掉落獎勵
            for (int j = 0; j < 6; j++)
            {
                // Drop info is keyed by the 1-based slot number, so j = 0 reads slot "1". All six
                // slots are activated first, and SetItem then hides the frame for an unknown drop
                // type.
                int WalkStageDropType = TakeData.TakeInt("WalkStage", "WalkStageDropInfo", StageID.ToString(), "DropTypeCode", (j + 1).ToString());
                int WalkStageDropID = TakeData.TakeInt("WalkStage", "WalkStageDropInfo", StageID.ToString(), "TargetID", (j + 1).ToString());
                int WalkStageDropCount = TakeData.TakeInt("WalkStage", "WalkStageDropInfo", StageID.ToString(), "TargetCount", (j + 1).ToString());

                Transform SettedFrame = MainPage.transform.Find("Menu/TabBase/StageDetail/Main/StageDetail/" + StageID + "/MainDrop/Item" + (j + 1));
                Transform SettedIcon = MainPage.transform.Find("Menu/TabBase/StageDetail/Main/StageDetail/" + StageID + "/MainDrop/Item" + (j + 1) + "/Icon");

                SettedFrame.gameObject.SetActive(true);
                // Passing false makes SetItem write the item name under the frame instead of a
                // count badge.
                SetItem(WalkStageDropType, WalkStageDropID, WalkStageDropCount, SettedIcon, SettedFrame, false);
            }
        }
        // Selects the first stage in the list. The next line lifts that stage's button by 15,
        // matching what StageControll does to a highlighted button.
        SetStageDetail(0);
        Stage.transform.Find("Container/S1/1").GetComponent<RectTransform>().DOAnchorPosY(15, .2f);

    }

    /// <summary>
    /// Resets every button's scale, height, icon and interactable state, then highlights only the
    /// button at index. The highlighted button becomes non-interactable, so clicking it again does
    /// nothing. An index outside the array throws.
    /// </summary>
    public void StageControll(int index)
    {
        for (int i = 0; i < StageButton.Length; i++)
        {
            StageButton[i].transform.localScale = new Vector3(1, 1, 1);
            StageButton[i].GetComponent<RectTransform>().DOAnchorPosY(0, .2f);
            StageIcon[i].SetActive(false);
            StageButton[i].GetComponent<Button>().interactable = true;
        }
        StageButton[index].transform.localScale = StageScale;
        StageButton[index].GetComponent<RectTransform>().DOAnchorPosY(15, .2f);
        StageIcon[index].SetActive(true);
        StageButton[index].GetComponent<Button>().interactable = false;
        Debug.Log("Stage Animation is Successful!!!!");
    }

    /// <summary>
    /// ID1 and ID2 are card UIDs. They are mapped to card IDs, then to character IDs, and six
    /// motion sprites per character are requested: 12 names in total. The coroutine waits on a flag
    /// set in the load callback, so it never ends if that callback is not called.
    /// </summary>
    public IEnumerator SetSDImage(int ID1, int ID2)
    {

        CardID1 = TakeData.TakeInt("CardStatusInfo", "CharacterCardID", ID1.ToString());
        Debug.Log("CardID1 is ***************:" + CardID1);
        CardID2 = TakeData.TakeInt("CardStatusInfo", "CharacterCardID", ID2.ToString());
        Debug.Log("CardID2 is ***************:" + CardID2);
        CharaID1 = TakeData.TakeInt("CardTableData", "CharaID", CardID1.ToString());
        Debug.Log("CharaID1 is ***************:" + CharaID1);
        CharaID2 = TakeData.TakeInt("CardTableData", "CharaID", CardID2.ToString());
        Debug.Log("CharaID2 is ***************:" + CharaID2);

        List<string> necessarySprites = new List<string>();

        for (int i = 0; i < 6; i++)
        {
            necessarySprites.Add("chara_sd_" + CharaID1 + SDMotion[i]);
            necessarySprites.Add("chara_sd_" + CharaID2 + SDMotion[i]);
        }

        bool isFinish = false;

        SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.LoadAllSpritesbyList(0, necessarySprites, () =>
        {
            for (int i = 0; i < 6; i++)
            {
                SDSprite1[i] = SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite("chara_sd_" + CharaID1 + SDMotion[i]);
                SDSprite2[i] = SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite("chara_sd_" + CharaID2 + SDMotion[i]);
            }
            isFinish = true;
        });

        yield return new WaitUntil(() => isFinish);
    }
    /// <summary>
    /// Requests seven sprites for each of the ten stages plus seven frame sprites, 77 names in all.
    /// It then waits until the load callback has run endLoadSprites and set the flag.
    /// </summary>
    public IEnumerator SetStageImage()
    {

        List<string> necessarySprites = new List<string>();

        for (int i = 0; i < 10; i++)
        {
            necessarySprites.Add("walk_bg_" + (i + 1) + "_hiru");
            necessarySprites.Add("walk_window_stage_button_off_" + (i + 1));
            necessarySprites.Add("walk_window_stage_button_on_" + (i + 1));
            necessarySprites.Add("walk_window_stage_button_shiouette_" + (i + 1));
            necessarySprites.Add("walk_window_stage_base_silhouette_" + (i + 1));
            necessarySprites.Add("walk_stage_icon_" + (i + 1));
            necessarySprites.Add("walk_stage_silhouelte_" + (i + 1));
        }

        necessarySprites.Add("item_icon_frame_n");
        necessarySprites.Add("item_icon_frame_r");
        necessarySprites.Add("item_icon_frame_sr");
        necessarySprites.Add("card_frame_n");
        necessarySprites.Add("card_frame_r");
        necessarySprites.Add("card_frame_sr");
        necessarySprites.Add("card_frame_ssr");
        bool isFlag = false;
        SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.LoadAllSpritesbyList(0, necessarySprites, () =>
        {
            endLoadSprites();
            isFlag = true;
        });

        yield return new WaitUntil(() => isFlag);
    }
    /// <summary>
    /// Assumes ten stage entries under each parent, named 1 to 10, and fetches each sprite by the
    /// same name requested in SetStageImage. DropFrame slots 2 and 3 receive the same sprite, so
    /// rarity 3 and rarity 4 drops show the same frame.
    /// </summary>
    void endLoadSprites()
    {
        for (int i = 0; i < 10; i++)
        {
            Spot.transform.Find("Image" + (i + 1).ToString() + "/Image").GetComponent<Image>().sprite = SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite("walk_bg_" + (i + 1) + "_hiru");
            StageButton[i].GetComponent<Image>().sprite = SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite("walk_stage_icon_" + (i + 1));
            StageButton[i].transform.Find("Lock").GetComponent<Image>().sprite = SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite("walk_stage_silhouelte_" + (i + 1));
            MainPage.transform.Find("Menu/TabBase/StageDetail/Main/StageView/ScrollView/Viewport/Content/Stage" + (i + 1).ToString()).GetComponent<Image>().sprite = SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite("walk_window_stage_button_off_" + (i + 1));
            MainPage.transform.Find("Menu/TabBase/StageDetail/Main/StageView/ScrollView/Viewport/Content/Stage" + (i + 1).ToString() + "/On").GetComponent<Image>().sprite = SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite("walk_window_stage_button_on_" + (i + 1));
            MainPage.transform.Find("Menu/TabBase/StageDetail/Main/StageView/ScrollView/Viewport/Content/Stage" + (i + 1).ToString() + "/Lock").GetComponent<Image>().sprite = SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite("walk_window_stage_button_shiouette_" + (i + 1));
            MainPage.transform.Find("Menu/TabBase/StageDetail/Main/StageDetail/" + (i + 1).ToString() + "/Base").GetComponent<Image>().sprite = SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite("walk_window_stage_base_silhouette_" + (i + 1));
        }
        DropFrame[0] = SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite("item_icon_frame_n");
        DropFrame[1] = SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite("item_icon_frame_r");
        DropFrame[2] = SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite("item_icon_frame_sr");
        DropFrame[3] = SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite("item_icon_frame_sr");

        IconFrame[0] = SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite("card_frame_n");
        IconFrame[1] = SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite("card_frame_r");
        IconFrame[2] = SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite("card_frame_sr");
        IconFrame[3] = SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite("card_frame_ssr");
    }

    /// <summary>
    /// First step of changing a pair. Both character buttons are disabled until the change is
    /// confirmed or cancelled. index records which slot is being replaced, and the card list locks
    /// cards belonging to the other slot's character.
    /// </summary>
    public void SetInfo(int indx, int charaorder)
    {
        Chara1Button.enabled = false;
        Chara2Button.enabled = false;

        index = indx;
        _cardlistdirector.TmpLockPartnerCharaCards(charaorder);
        _cardlistdirector.OffSingleSelect();
    }
    /// <summary>
    /// thiscard is a card list position, and UIDini maps it to a card UID. The old highlight is
    /// cleared and the new one set. The pair is then redrawn with the candidate card in slot index,
    /// but nothing is committed.
    /// </summary>
    public void SelectCard(int thiscard)
    {
        selectedCardUID = _cardlistdirector.UIDini[thiscard];
        OKButton.interactable = true;
        _cardlistdirector.cardInfo[selectedcardCiNo].SingleSelected = false;
        _cardlistdirector.cardInfo[thiscard].SingleSelected = true;
        selectedcardCiNo = thiscard;
        _cardlistdirector.MoveSingleSelectFrame(thiscard);

        if (index == 0)
        {
            SetPair(selectedCardUID, CardUID2);
        }
        else if (index == 1)
        {
            SetPair(CardUID1, selectedCardUID);
        }
    }
    /// <summary>
    /// Re-enables the character buttons and redraws the committed pair, discarding the preview.
    /// </summary>
    public void CanclePairChange()
    {
        Chara1Button.enabled = true;
        Chara2Button.enabled = true;
        OKButton.interactable = false;
        SetPair(CardUID1, CardUID2);

    }
    /// <summary>
    /// Confirms the change. The OK button is turned off until another card is selected.
    /// </summary>
    public void StpairAPI()
    {
        Chara1Button.enabled = true;
        Chara2Button.enabled = true;
        OKButton.interactable = false;
        StartCoroutine(SetPairAPIDelay());
    }

    /// <summary>
    /// The selected card first replaces the chosen slot's UID. SD sprites must load before SetPair,
    /// because SetPair reads SDSprite1[5] and SDSprite2[5]. The server call comes last, after the
    /// UI already shows the new pair.
    /// </summary>
    public IEnumerator SetPairAPIDelay()
    {
        if (index == 0)
        {
            CardUID1 = selectedCardUID;
        }
        else if (index == 1)
        {
            CardUID2 = selectedCardUID;
        }
        CardPair = new int[2] { CardUID1, CardUID2 };

        yield return StartCoroutine(SetSDImage(CardUID1, CardUID2));
        SetPair(CardUID1, CardUID2);
        yield return StartCoroutine(Caller.CallWalkPairAPI(CardPair));
    }

    /// <summary>
    /// Card1 and Card2 are card UIDs. The method reads pair, card and character data, then sets
    /// images, frames, names and bonuses across the Pair, MainPage and ResultPage panels. Icons
    /// come through asynchronous callbacks, so they may appear after this method returns.
    /// </summary>
    public void SetPair(int Card1, int Card2)
    {
        PairID = TakeData.TakeInt("PairInfoByCardUID", "PairID", Card1.ToString(), Card2.ToString());
        CardID1 = TakeData.TakeInt("CardStatusInfo", "CharacterCardID", Card1.ToString());
        CardID2 = TakeData.TakeInt("CardStatusInfo", "CharacterCardID", Card2.ToString());
        CharaID1 = TakeData.TakeInt("CardTableData", "CharaID", CardID1.ToString());
        CharaID2 = TakeData.TakeInt("CardTableData", "CharaID", CardID2.ToString());
        AnimationType1 = TakeData.TakeInt("CharaTableData", "AnimationType", null, CharaID1.ToString());
        AnimationType2 = TakeData.TakeInt("CharaTableData", "AnimationType", null, CharaID2.ToString());
        int CharDicection1 = TakeData.TakeInt("CharaTableData", "SDCharaDirection", null, CharaID1.ToString());
        int CharaDicection2 = TakeData.TakeInt("CharaTableData", "SDCharaDirection", null, CharaID2.ToString());
        // Direction code 2 marks the character as left-facing; any other code is treated as not
        // left.
        if (CharDicection1 == 2)
        {
            isleft1 = true;
        }
        else
        {
            isleft1 = false;
        }
        if (CharaDicection2 == 2)
        {
            isleft2 = true;
        }
        else
        {
            isleft2 = false;
        }
        // Index 5 is the "_normal" pose from SDMotion, and the same pose is put on every character
        // image on both pages.
        ResultPage.transform.Find("Character1").GetComponent<Image>().sprite = SDSprite1[5];
        MainPage.transform.Find("Character1/C1/Character1").GetComponent<Image>().sprite = SDSprite1[5];
        MainPage.transform.Find("Character3/C3/Character3").GetComponent<Image>().sprite = SDSprite1[5];
        MainPage.transform.Find("MainPart/Body/C1").GetComponent<Image>().sprite = SDSprite1[5];
        ResultPage.transform.Find("Character2").GetComponent<Image>().sprite = SDSprite2[5];
        MainPage.transform.Find("Character2/C2/Character2").GetComponent<Image>().sprite = SDSprite2[5];
        MainPage.transform.Find("Character4/C4/Character4").GetComponent<Image>().sprite = SDSprite2[5];
        MainPage.transform.Find("MainPart/Body/C2").GetComponent<Image>().sprite = SDSprite2[5];

        int ClassUpDesignFlag1 = TakeData.TakeInt("CardStatusInfo", "ClassUpDesignFlag", Card1.ToString());
        int ClassUpDesignFlag2 = TakeData.TakeInt("CardStatusInfo", "ClassUpDesignFlag", Card2.ToString());

        // These locals only feed the frame choice here. The CardRarity1 and CardRarity2 fields
        // used for the hearts are filled in GetResult.
        int CardRarity1 = TakeData.TakeInt("CardTableData", "Rarity", CardID1.ToString());
        int CardRarity2 = TakeData.TakeInt("CardTableData", "Rarity", CardID2.ToString());

        // Rarity is 1-based, so rarity 4 picks IconFrame[3], the ssr frame. A rarity of 0 or above
        // 4 throws.
        Pair.transform.Find("Character/Chara1/Chara/Frame").GetComponent<Image>().sprite = IconFrame[CardRarity1 - 1];
        Pair.transform.Find("Character/Chara2/Chara/Frame").GetComponent<Image>().sprite = IconFrame[CardRarity2 - 1];
        ResultPage.transform.Find("Frame/C1Information/Chara1/Icon/Frame").GetComponent<Image>().sprite = IconFrame[CardRarity1 - 1];
        ResultPage.transform.Find("Frame/C2Information/Chara2/Icon/Frame").GetComponent<Image>().sprite = IconFrame[CardRarity2 - 1];
        // Flag 0 requests the base card icon and flag 1 the class-up icon. Any other flag leaves
        // the previous icon in place.
        if (ClassUpDesignFlag1 == 0)
        {
            SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite("card_icon_" + CardID1, (Sprite Sprite) =>
             {
                 Pair.transform.Find("Character/Chara1/Chara").GetComponent<Image>().sprite = Sprite;
                 ResultPage.transform.Find("Frame/C1Information/Chara1/Icon/Image").GetComponent<Image>().sprite = Sprite;
             });
        }
        else if (ClassUpDesignFlag1 == 1)
        {
            SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite("card_icon_" + CardID1 + "_class_up", (Sprite Sprite) =>
             {
                 Pair.transform.Find("Character/Chara1/Chara").GetComponent<Image>().sprite = Sprite;
                 ResultPage.transform.Find("Frame/C1Information/Chara1/Icon/Image").GetComponent<Image>().sprite = Sprite;
             });
        }
        if (ClassUpDesignFlag2 == 0)
        {
            SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite("card_icon_" + CardID2, (Sprite Sprite) =>
            {
                Pair.transform.Find("Character/Chara2/Chara").GetComponent<Image>().sprite = Sprite;
                ResultPage.transform.Find("Frame/C2Information/Chara2/Icon/Image").GetComponent<Image>().sprite = Sprite;
            });
        }
        else if (ClassUpDesignFlag2 == 1)
        {
            SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite("card_icon_" + CardID2 + "_class_up", (Sprite Sprite) =>
            {
                Pair.transform.Find("Character/Chara2/Chara").GetComponent<Image>().sprite = Sprite;
                ResultPage.transform.Find("Frame/C2Information/Chara2/Icon/Image").GetComponent<Image>().sprite = Sprite;
            });
        }

        SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite("chara_sd_maru_icon_" + CharaID1, (Sprite Sprite) =>
       {
           MainPage.transform.Find("Menu/TabBase/Stage/Main/Pair/Character/Chara1/Chara").GetComponent<Image>().sprite = Sprite;
       });
        SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite("chara_sd_maru_icon_" + CharaID2, (Sprite Sprite) =>
        {
            MainPage.transform.Find("Menu/TabBase/Stage/Main/Pair/Character/Chara2/Chara").GetComponent<Image>().sprite = Sprite;
        });

        Pair.transform.Find("Character/Chara1/Attribute").GetComponent<Image>().sprite = Zokusei[TakeData.TakeInt("CardTableData", "Element", CardID1.ToString()) - 1];
        Pair.transform.Find("Character/Chara2/Attribute").GetComponent<Image>().sprite = Zokusei[TakeData.TakeInt("CardTableData", "Element", CardID2.ToString()) - 1];

        // For character ID 23, the character at index 3 is removed from the name, but only in the
        // Pair panel. The MainPage name further down shows the full name.
        if (CharaID1 == 23)
        {
            Pair.transform.Find("Character/Chara1/Name").GetComponent<Text>().text = TakeData.Take("CharaTableData", "CharacterName", null, CharaID1.ToString()).Remove(3, 1);
        }
        else
        {
            Pair.transform.Find("Character/Chara1/Name").GetComponent<Text>().text = TakeData.Take("CharaTableData", "CharacterName", null, CharaID1.ToString());
        }

        if (CharaID2 == 23)
        {
            Pair.transform.Find("Character/Chara2/Name").GetComponent<Text>().text = TakeData.Take("CharaTableData", "CharacterName", null, CharaID2.ToString()).Remove(3, 1);
        }
        else
        {
            Pair.transform.Find("Character/Chara2/Name").GetComponent<Text>().text = TakeData.Take("CharaTableData", "CharacterName", null, CharaID2.ToString());
        }

        Pair.transform.Find("Character/Chara1/Text").GetComponent<Text>().text = "[" + TakeData.Take("CardTableData", "CardName", CardID1.ToString()) + "]";
        Pair.transform.Find("Character/Chara2/Text").GetComponent<Text>().text = "[" + TakeData.Take("CardTableData", "CardName", CardID2.ToString()) + "]";


        MainPage.transform.Find("Menu/TabBase/Stage/Main/Pair/Character/Chara1/Name").GetComponent<Text>().text = TakeData.Take("CharaTableData", "CharacterName", null, CharaID1.ToString());
        MainPage.transform.Find("Menu/TabBase/Stage/Main/Pair/Character/Chara2/Name").GetComponent<Text>().text = TakeData.Take("CharaTableData", "CharacterName", null, CharaID2.ToString());


        // The compatibility sprite name ends with the PairInfo Compatibility value for the current
        // PairID.
        SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite("walk_window_compatibility_" + TakeData.TakeInt("PairInfo", "Compatibility", PairID.ToString()), (Sprite Sprite) =>
        {
            Pair.transform.Find("Compatibility").GetComponent<Image>().sprite = Sprite;
            MainPage.transform.Find("Menu/TabBase/Stage/Main/Pair/Compatibility").GetComponent<Image>().sprite = Sprite;
        });

        // Compatibility is looked up for the current stage. SetEnvironment then reads these values
        // and PairID, so it must run after both are set.
        CharaCompatibilityOnStage1 = TakeData.TakeInt("CharaTableDataByCardUID", "CharaCompatibilityOnStage", null, Card1.ToString(), CurrentStageID.ToString());
        CharaCompatibilityOnStage2 = TakeData.TakeInt("CharaTableDataByCardUID", "CharaCompatibilityOnStage", null, Card2.ToString(), CurrentStageID.ToString());
        SetEnvironment();

        Pair.transform.Find("PairName/Text").GetComponent<Text>().text = TakeData.Take("PairInfo", "PairName", PairID.ToString());
        MainPage.transform.Find("Menu/TabBase/Stage/Main/Pair/Character/PairName").GetComponent<Text>().text = TakeData.Take("PairInfo", "PairName", PairID.ToString());
    }

    /// <summary>
    /// Loads the saved pair from PlayerGameInfo. Yielding an int in a Unity coroutine just waits
    /// one frame. SD sprites are loaded before SetPair, for the same reason as in SetPairAPIDelay.
    /// </summary>
    public IEnumerator SetPairDelay()
    {
        yield return PairID = TakeData.TakeInt("PlayerGameInfo", "G3PairID", null, null, null, null);
        Debug.Log("PairId is ************:" + PairID);

        CardUID1 = TakeData.TakeInt("PlayerGameInfo", "G3MyCardID_1", null, null, null, null);
        Debug.Log("CardUID1 is ***************:" + CardUID1);
        CardUID2 = TakeData.TakeInt("PlayerGameInfo", "G3MyCardID_2", null, null, null, null);
        Debug.Log("CardUID2 is ***************:" + CardUID2);
        CardPair = new int[2] { CardUID1, CardUID2 };

        yield return StartCoroutine(SetSDImage(CardUID1, CardUID2));
        SetPair(CardUID1, CardUID2);
    }

    /// <summary>
    /// Swaps the icon when a pair card's class-up flag changes. Flag 1 selects the class-up icon
    /// and any other flag the base icon. This uses the GetSprite overload that returns the sprite
    /// directly. A uid that matches neither card changes nothing.
    /// </summary>
    public void ChangeCUFlag(int uid, int flag)
    {
        if (CardUID1 == uid)
        {
            Pair.transform.Find("Character/Chara1/Chara").GetComponent<Image>().sprite = (flag == 1) ? SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite("card_icon_" + CardID1 + "_class_up") : SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite("card_icon_" + CardID1);
            ResultPage.transform.Find("Frame/C1Information/Chara1/Icon/Image").GetComponent<Image>().sprite = (flag == 1) ? SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite("card_icon_" + CardID1 + "_class_up") : SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite("card_icon_" + CardID1);
        }
        else if (CardUID2 == uid)
        {
            Pair.transform.Find("Character/Chara2/Chara").GetComponent<Image>().sprite = (flag == 1) ? SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite("card_icon_" + CardID2 + "_class_up") : SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite("card_icon_" + CardID2);
            ResultPage.transform.Find("Frame/C2Information/Chara2/Icon/Image").GetComponent<Image>().sprite = (flag == 1) ? SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite("card_icon_" + CardID2 + "_class_up") : SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite("card_icon_" + CardID2);
        }
    }

    /// <summary>
    /// Rebuilds the per-stage arrows and bonus texts for the current pair and CurrentStageID.
    /// Killing with false stops each tween where it is, without jumping to its end.
    /// </summary>
    public void SetEnvironment()
    {
        Seq1.Kill(false);
        Sqe2.Kill(false);
        Sqe3.Kill(false);
        Sqe4.Kill(false);
        // Puts both arrows back at their start position and full opacity, because a killed tween
        // leaves them wherever it stopped.
        Pair.transform.Find("Character/Chara1/UpDown").localPosition = new Vector3(-35, 20, 0);
        Pair.transform.Find("Character/Chara2/UpDown").localPosition = new Vector3(-35, 20, 0);
        Pair.transform.Find("Character/Chara1/UpDown").GetComponent<Image>().color = new Vector4(1, 1, 1, 1);
        Pair.transform.Find("Character/Chara2/UpDown").GetComponent<Image>().color = new Vector4(1, 1, 1, 1);
        // Compatibility -1 slides the arrow from y 20 down to 0 while fading out; +1 slides it up
        // to 40. Both restart every 0.7 seconds. With 0 the arrow stays still.
        if (CharaCompatibilityOnStage1 == -1)
        {
            Seq1 = DOTween.Sequence();
            Seq1
            .Append(Pair.transform.Find("Character/Chara1/UpDown").DOLocalMoveY(0, .7f))
            .Join(Pair.transform.Find("Character/Chara1/UpDown").GetComponent<Image>().DOColor(new Vector4(1, 1, 1, 0), 0.7f)).SetLoops(-1, LoopType.Restart);
        }
        else if (CharaCompatibilityOnStage1 == 1)
        {
            Sqe2 = DOTween.Sequence();
            Sqe2
            .Append(Pair.transform.Find("Character/Chara1/UpDown").DOLocalMoveY(40, 0.7f))
            .Join(Pair.transform.Find("Character/Chara1/UpDown").GetComponent<Image>().DOColor(new Vector4(1, 1, 1, 0), 0.7f)).SetLoops(-1, LoopType.Restart);
        }

        if (CharaCompatibilityOnStage2 == -1)
        {
            Sqe3 = DOTween.Sequence();
            Sqe3
            .Append(Pair.transform.Find("Character/Chara2/UpDown").DOLocalMoveY(0, .7f))
            .Join(Pair.transform.Find("Character/Chara2/UpDown").GetComponent<Image>().DOColor(new Vector4(1, 1, 1, 0), 0.7f)).SetLoops(-1, LoopType.Restart);
        }
        else if (CharaCompatibilityOnStage2 == 1)
        {
            Sqe4 = DOTween.Sequence();
            Sqe4
            .Append(Pair.transform.Find("Character/Chara2/UpDown").DOLocalMoveY(40, 0.7f))
            .Join(Pair.transform.Find("Character/Chara2/UpDown").GetComponent<Image>().DOColor(new Vector4(1, 1, 1, 0), 0.7f)).SetLoops(-1, LoopType.Restart);
        }
        Pair.transform.Find("Character/Chara1/UpDown").GetComponent<Image>().sprite = UpDown[CharaCompatibilityOnStage1 + 1];
        Pair.transform.Find("Character/Chara2/UpDown").GetComponent<Image>().sprite = UpDown[CharaCompatibilityOnStage2 + 1];
        BonusOnStage = TakeData.TakeInt("PairInfo", "TotalBonusOnStage", PairID.ToString(), CurrentStageID.ToString());
        PairBonus = TakeData.TakeInt("PairInfo", "PairBonus", PairID.ToString());
        // A positive bonus is shown in one color with a leading plus sign. Zero or a negative
        // bonus uses the other color and the number's own sign.
        if (PairBonus > 0)
        {
            Pair.transform.Find("Effect/Time/Text").GetComponent<Text>().text = "<color=#FF2B8AFF>+" + PairBonus.ToString() + "%</color>";
            MainPage.transform.Find("Menu/TabBase/Stage/Main/WalkTime/PlusTime").GetComponent<Text>().text = "<color=#FF2B8AFF>+" + PairBonus.ToString() + "%</color>";
        }
        else
        {
            Pair.transform.Find("Effect/Time/Text").GetComponent<Text>().text = "<color=#267FFFFF>" + PairBonus.ToString() + "%</color>";
            MainPage.transform.Find("Menu/TabBase/Stage/Main/WalkTime/PlusTime").GetComponent<Text>().text = "<color=#267FFFFF>" + PairBonus.ToString() + "%</color>";
        }
        if (BonusOnStage > 0)
        {
            Pair.transform.Find("Effect/Item/Text").GetComponent<Text>().text = "<color=#FF2B8AFF>+" + BonusOnStage.ToString() + "%</color>";
        }
        else
        {
            Pair.transform.Find("Effect/Item/Text").GetComponent<Text>().text = "<color=#267FFFFF>" + BonusOnStage.ToString() + "%</color>";
        }
        // 這邊是章節時間描述文的過渡
        int T1 = TakeData.TakeInt("WalkStage", "RequiredMinutes", CurrentStageID.ToString());
        int T2 = (T1 * PairBonus) / 100;
        if(T2 > 0)
        {
            Spot.transform.Find("Image" + CurrentStageID + "/Detail/Base/PlusTime").GetComponent<Text>().text = "+" + T2 + "分";
        }
        else if(T2 == 0)
        {
            Spot.transform.Find("Image" + CurrentStageID + "/Detail/Base/PlusTime").GetComponent<Text>().text = string.Empty;
        }
        else
        {
            Spot.transform.Find("Image" + CurrentStageID + "/Detail/Base/PlusTime").GetComponent<Text>().text = T2 + "分";
        }
    }
    /// <summary>
    /// StageIndex is a list position, mapped to the stage ID that becomes CurrentStageID.
    /// Compatibility is recomputed against the committed UIDs before SetEnvironment runs. The six
    /// drop slots are filled as in WalkListAPI, but into the StageDetail panel.
    /// </summary>
    public void SetStageDetail(int StageIndex)
    {
        CurrentStageID = TakeData.TakeInt("Walk", "StageID", StageIndex.ToString());
        StageDetail.transform.Find("WalkSpot/Name").GetComponent<Text>().text = TakeData.Take("WalkStage", "StageName", CurrentStageID.ToString());
        string Description = TakeData.Take("WalkStage", "StageDescription", CurrentStageID.ToString());
        StageDetail.transform.Find("WalkSpot/Text").GetComponent<Text>().text = Description;
        CurrentStageMinute = TakeData.TakeInt("WalkStage", "RequiredMinutes", CurrentStageID.ToString());
        CharaCompatibilityOnStage1 = TakeData.TakeInt("CharaTableDataByCardUID", "CharaCompatibilityOnStage", null, CardUID1.ToString(), CurrentStageID.ToString());
        CharaCompatibilityOnStage2 = TakeData.TakeInt("CharaTableDataByCardUID", "CharaCompatibilityOnStage", null, CardUID2.ToString(), CurrentStageID.ToString());
        SetEnvironment();
        for (int j = 0; j < 6; j++)
        {
            int WalkStageDropType = TakeData.TakeInt("WalkStage", "WalkStageDropInfo", CurrentStageID.ToString(), "DropTypeCode", (j + 1).ToString());
            int WalkStageDropID = TakeData.TakeInt("WalkStage", "WalkStageDropInfo", CurrentStageID.ToString(), "TargetID", (j + 1).ToString());
            int WalkStageDropCount = TakeData.TakeInt("WalkStage", "WalkStageDropInfo", CurrentStageID.ToString(), "TargetCount", (j + 1).ToString());

            Transform SettedFrame = StageDetail.transform.Find("MainDrop/Item" + (j + 1).ToString());
            Transform SettedIcon = StageDetail.transform.Find("MainDrop/Item" + (j + 1).ToString() + "/Icon");

            SettedFrame.gameObject.SetActive(true);
            SetItem(WalkStageDropType, WalkStageDropID, WalkStageDropCount, SettedIcon, SettedFrame, false);
        }
    }

    /// <summary>
    /// Button handler; the clicked button is passed on so it can be locked while the start request
    /// runs.
    /// </summary>
    public void WalkStart(UnityEngine.UI.Button button)
    {
        StartCoroutine(SetWalkStart(button));
    }

    /// <summary>
    /// The button stays disabled until the start API and background change finish, so repeated
    /// clicks cannot send the request twice. WSC takes a zero-based stage index, hence
    /// CurrentStageID - 1.
    /// </summary>
    public IEnumerator SetWalkStart(UnityEngine.UI.Button button)
    {
        button.enabled = false;
        yield return StartCoroutine(Caller.CallWalkStartAPI(CurrentStageID));
        yield return StartCoroutine(WSC.ChangeBackground(CurrentStageID - 1));

        WalkGamePrepare.SetActive(false);
        Background.gameObject.SetActive(false);
        button.enabled = true;
        yield return StartCoroutine(SetWalkGame());

    }

    /// <summary>
    /// PlayingFlag 0 means no walk is running: the curtain fades out and the prepare screen stays.
    /// Flag 1 resumes the saved stage, skips the start title and opens the walk page. Any other
    /// value does neither, so the curtain is not faded here.
    /// </summary>
    public IEnumerator CheckWalking()
    {
        yield return PlayingFlag = TakeData.TakeInt("PlayerGameInfo", "G3PlayingFlag", null, null, null, null);

        if (PlayingFlag == 0)
        {
            SingletonMonoBehaviour<LoadSceneDataManager>.Instance.FadeCurtainOut();

            yield return 0;
        }
        else if (PlayingFlag == 1)
        {
            CurrentStageID = TakeData.TakeInt("PlayerGameInfo", "G3StageID", null, null, null, null);
            yield return StartCoroutine(WSC.ChangeBackground(CurrentStageID - 1));
            WalkGamePrepare.SetActive(false);
            Background.gameObject.SetActive(false);
            WalkGame.transform.Find("StartTitle").gameObject.SetActive(false);
            yield return StartCoroutine(SetWalkGame());
        }
    }
    /// <summary>
    /// Both the start and resume paths reach this only after SetPairDelay has finished, so
    /// GetResult, started here without waiting, reads a loaded pair.
    /// </summary>
    public IEnumerator SetWalkGame()
    {
        yield return PassTime = TakeData.TakeInt("WalkTime", "PassedTime", null, null, null, null);
        RemainTime = TakeData.TakeInt("WalkTime", "RemainingTime", null, null, null, null);
        TotalTime = TakeData.TakeInt("WalkTime", "TotalTime", null, null, null, null);
        Debug.Log("RemainTime is *************:" + RemainTime);
        Debug.Log("TotalTime is *************:" + TotalTime);
        Debug.Log("PassTime is *************:" + PassTime);

        StartCoroutine(GetResult());
        WalkGame.SetActive(true);

        MainPage.transform.Find("Menu/TabBase/Stage/Main/WalkSpot/Name").GetComponent<Text>().text = TakeData.Take("WalkStage", "StageName", CurrentStageID.ToString());
        ResultPage.transform.Find("Frame/Title/Text").GetComponent<Text>().text = TakeData.Take("WalkStage", "StageName", CurrentStageID.ToString());

        //　操作章節說明
        string Desword = TakeData.Take("WalkStage", "StageDescription", CurrentStageID.ToString());
        MainPage.transform.Find("Menu/TabBase/Stage/Main/WalkSpot/Introduction").GetComponent<Text>().text = Desword;

        //　操作章節時間
        MainPage.transform.Find("Menu/TabBase/Stage/Main/WalkTime/Time").GetComponent<Text>().text = TakeData.Take("WalkStage", "RequiredMinutes", CurrentStageID.ToString()) + "  分";
        // Marks the running stage in the stage list by showing its detail panel and its On
        // overlay.
        MainPage.transform.Find("Menu/TabBase/StageDetail/Main/StageDetail/" + CurrentStageID.ToString()).gameObject.SetActive(true);
        MainPage.transform.Find("Menu/TabBase/StageDetail/Main/StageView/ScrollView/Viewport/Content/Stage" + CurrentStageID.ToString() + "/On").gameObject.SetActive(true);

        // Each G3ResultDropNo is a 1-based drop slot of the current stage, so it keys
        // WalkStageDropInfo just like j + 1 does elsewhere. The i-th result goes into result Item
        // i + 1, with a count badge because IfText is true.
        yield return G3ResultDropNoCount = TakeData.TakeInt("PlayerGameInfo", "G3ResultDropNoCount", null, null, null, null);
        for (int i = 0; i < G3ResultDropNoCount; i++)
        {


            G3ResultDropNo = TakeData.TakeInt("PlayerGameInfo", "G3ResultDropNo", i.ToString(), null, null, null);

            int WalkStageDropType = TakeData.TakeInt("WalkStage", "WalkStageDropInfo", CurrentStageID.ToString(), "DropTypeCode", G3ResultDropNo.ToString());
            int WalkStageDropID = TakeData.TakeInt("WalkStage", "WalkStageDropInfo", CurrentStageID.ToString(), "TargetID", G3ResultDropNo.ToString());
            int WalkStageDropCount = TakeData.TakeInt("WalkStage", "WalkStageDropInfo", CurrentStageID.ToString(), "TargetCount", G3ResultDropNo.ToString());

            Transform SettedFrame = ResultPage.transform.Find("Frame/Drop/Content/Part3/Item" + (i + 1) + "/Item");
            Transform SettedIcon = ResultPage.transform.Find("Frame/Drop/Content/Part3/Item" + (i + 1) + "/Item/Icon");

            SettedFrame.gameObject.SetActive(true);
            SetItem(WalkStageDropType, WalkStageDropID, WalkStageDropCount, SettedIcon, SettedFrame, true);
        }
    }

    /// <summary>
    /// Button handler that ends the walk and then changes scene.
    /// </summary>
    public void StopWalk(string SceneName)
    {
        StartCoroutine(CallWalkEnd(SceneName));
    }

    /// <summary>
    /// The scene loads only after the end API coroutine has finished.
    /// </summary>
    private IEnumerator CallWalkEnd(string SceneName)
    {
        yield return StartCoroutine(Caller.CallWalkEndAPI(0));
        SingletonMonoBehaviour<LoadSceneDataManager>.Instance.LoadScene(SceneName);
    }
    /// <summary>
    /// Copies rank, coin, card level, experience and intimacy values into fields. CardID1 and
    /// CardID2 must already be set by SetPair, since rarity is looked up by card ID. It then adds
    /// the hearts and starts SetExp without waiting.
    /// </summary>
    public IEnumerator GetResult()
    {
        RankNO = TakeData.TakeInt("PlayerBasicInfo", "RankInfo", "Rank");
        G1Stamina = GetComponent<PlayerRankController>().GetG1StaminaMax();
        RankExp = TakeData.TakeInt("PlayerBasicInfo", "RankExp");
        RankExpStatus = TakeData.TakeInt("PlayerBasicInfo", "RankInfo", "RankExpStatus");
        RankExpFromStart = TakeData.TakeInt("PlayerBasicInfo", "RankInfo", "RankExpFromStart");
        RankExpToEnd = TakeData.TakeInt("PlayerBasicInfo", "RankInfo", "RankExpToEnd");
        RankExpRemained = TakeData.TakeInt("PlayerBasicInfo", "RankInfo", "RankExpRemained");
        Debug.Log("RankExpRemained is ***********:" + RankExpRemained);


        Money1 = TakeData.TakeInt("PlayerBasicInfo", "Money1");

        CVLessonCount1 = TakeData.TakeInt("CardStatusInfo", "CVLessonCount", CardUID1.ToString());

        CVLessonCount2 = TakeData.TakeInt("CardStatusInfo", "CVLessonCount", CardUID2.ToString());
        CardRarity1 = TakeData.TakeInt("CardTableData", "Rarity", CardID1.ToString());
        CardRarity2 = TakeData.TakeInt("CardTableData", "Rarity", CardID2.ToString());


        CardLevel1 = TakeData.TakeInt("CardStatusLevelInfo", "Level", CardUID1.ToString());
        CardLevel2 = TakeData.TakeInt("CardStatusLevelInfo", "Level", CardUID2.ToString());
        Debug.Log("CardLevel1 is **************: " + CardLevel1);
        Debug.Log("CardLevel2 is **************: " + CardLevel2);
        LevelExpStatus1 = TakeData.TakeInt("CardStatusLevelInfo", "LevelExpStatus", CardUID1.ToString());
        LevelExpStatus2 = TakeData.TakeInt("CardStatusLevelInfo", "LevelExpStatus", CardUID2.ToString());
        LevelExpFromStart1 = TakeData.TakeInt("CardStatusLevelInfo", "LevelExpFromStart", CardUID1.ToString());
        LevelExpFromStart2 = TakeData.TakeInt("CardStatusLevelInfo", "LevelExpFromStart", CardUID2.ToString());
        LevelExpToEnd1 = TakeData.TakeInt("CardStatusLevelInfo", "LevelExpToEnd", CardUID1.ToString());
        LevelExpToEnd2 = TakeData.TakeInt("CardStatusLevelInfo", "LevelExpToEnd", CardUID2.ToString());

        Intimacy1 = TakeData.TakeInt("CardStatusInfo", "Intimacy", CardUID1.ToString());
        yield return Intimacy2 = TakeData.TakeInt("CardStatusInfo", "Intimacy", CardUID2.ToString());
        Debug.Log("Intimacy1 is ********:" + Intimacy1);
        Debug.Log("Intimacy2 is ********:" + Intimacy2);

        SetIntimacy(CVLessonCount1, CardRarity1, Heart1);
        SetIntimacy(CVLessonCount2, CardRarity2, Heart2);
        StartCoroutine(SetExp());
    }


    /// <summary>
    /// Each yield spreads the result-page updates one frame apart. RankExpStatus and the
    /// LevelExpStatus values are shown as percent text and also used directly as slider values.
    /// </summary>
    public IEnumerator SetExp()
    {
        string TextName = RankNO.ToString();
        ResultPage.transform.Find("Frame/Rank/RankLevel").GetComponent<Text>().text = TextName;
        yield return TextName;
        TextName = RankExpStatus.ToString() + "%";
        ResultPage.transform.Find("Frame/Rank/Percent").GetComponent<Text>().text = TextName;
        yield return TextName;
        TextName = Money1.ToString();
        ResultPage.transform.Find("Frame/Coin/Text").GetComponent<Text>().text = TextName;
        yield return TextName;

        //調整UserLV滑桿進度
        float value;
        value = RankExpStatus;
        ResultPage.transform.Find("Frame/Rank/Slider").GetComponent<UnityEngine.UI.Slider>().value = value;
        yield return value;

        //C1卡片實際等級
        TextName = CardLevel1.ToString();
        ResultPage.transform.Find("Frame/C1Information/CT./CTLevel/Text1").GetComponent<Text>().text = TextName;
        yield return TextName;

        //C2卡片實際等級
        TextName = CardLevel2.ToString();
        ResultPage.transform.Find("Frame/C2Information/CT./CTLevel/Text1").GetComponent<Text>().text = TextName;
        yield return TextName;

        //調整右側C1卡片滑桿進度
        value = LevelExpStatus1;
        ResultPage.transform.Find("Frame/C1Information/CT./Slider").GetComponent<UnityEngine.UI.Slider>().value = value;
        yield return value;

        //調整右側C2卡片滑桿進度
        value = LevelExpStatus2;
        ResultPage.transform.Find("Frame/C2Information/CT./Slider").GetComponent<UnityEngine.UI.Slider>().value = value;
        yield return value;
    }

    /// <summary>
    /// Clones the heart template Rarity times when CVLesson is below 5, and Rarity + 1 times when
    /// it equals 5. Above 5 no hearts are added. Clones sit 30 apart starting at x -30, so rarity 3
    /// gives x -30, 0 and 30. Calling it again adds more clones without removing earlier ones.
    /// </summary>
    public void SetIntimacy(int CVLesson, int Rarity, GameObject obj)
    {
        if (CVLesson < 5)
        {
            for (int i = 0; i < Rarity; i++)
            {
                GameObject obj2 = GameObject.Instantiate(obj, obj.transform.parent);
                obj2.SetActive(true);
                obj2.transform.localPosition = new Vector3(-30 + (30 * i), -26);
            }

        }
        else if (CVLesson == 5)
        {
            for (int i = 0; i < Rarity + 1; i++)
            {
                GameObject obj2 = GameObject.Instantiate(obj, obj.transform.parent);
                obj2.SetActive(true);
                obj2.transform.localPosition = new Vector3(-30 + (30 * i), -26);

            }
        }
    }

    /// <summary>
    /// The sprite name is always "jhsgaikan", then the time-of-day suffix, then "_story_bg". The
    /// coroutine waits until the load callback has set the sprite.
    /// </summary>
    public IEnumerator ChangeBackground(string Index)
    {
        Index = "_story_bg";
        bool IsFinish = false;
        SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite(SetFileName("jhsgaikan", Index), (Sprite Sprite) =>
         {
             Background.sprite = Sprite;
             IsFinish = true;
         });

        yield return new WaitUntil(() => IsFinish);
    }

    /// <summary>
    /// Picks a suffix from the server's NowTime: hours 5 to 15 give "_hiru", 16 to 18 "_yu", and 19
    /// to 4 "_yoru". At 17:30, for example, Place "jhsgaikan" and Index "_story_bg" give
    /// "jhsgaikan_yu_story_bg". DateTime.Parse throws if NowTime cannot be parsed.
    /// </summary>
    public string SetFileName(string Place, string Index)
    {
        string FileName;
        string Time;
        DateTime CurTime = DateTime.Parse(TakeData.Take("PlayerBasicInfo", "NowTime"));


        switch (CurTime.Hour)
        {
            case 5:
            case 6:
            case 7:
            case 8:
            case 9:
            case 10:
            case 11:
            case 12:
            case 13:
            case 14:
            case 15:
                Time = "_hiru";
                break;
            case 16:
            case 17:
            case 18:
                Time = "_yu";
                break;
            case 0:
            case 1:
            case 2:
            case 3:
            case 4:
            case 19:
            case 20:
            case 21:
            case 22:
            case 23:
                Time = "_yoru";
                break;
            default:
                Debug.Log("TimeError");
                Time = "_hiru";
                break;

        }
        FileName = Place + Time + Index;
        return FileName;

    }

    /// <summary>
    /// The drop type decides the icon, rarity and name. Type 0 only logs and uses rarity 1. Types 1
    /// to 3 use fixed icons and currency names. Types 4 and 5 set rarity 3 with no icon or name.
    /// Type 6 reads the item table by TargetID. Any other type hides the frame and uses rarity 4.
    /// </summary>
    public void SetItem(int DropTypeCode, int TargetID, int TargetCount, Transform Icon, Transform Frame, bool IfText)
    {
        int ItemRarity = 0;
        string Itemname = string.Empty;
        switch (DropTypeCode)
        {
            case (0):
                Debug.Log("<color=Cyan>DropTypeCode is : " + DropTypeCode + " Please Ask Directors!!!</color>");
                ItemRarity = 1;

                break;
            case (1):
                SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite("piece", (Sprite Sprite) =>
                {
                    Icon.GetComponent<Image>().sprite = Sprite;
                });

                ItemRarity = 1;
                Itemname = IFCode.Money1;

                break;

            case (2):
                SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite("rare_piece", (Sprite Sprite) =>
                {
                    Icon.GetComponent<Image>().sprite = Sprite;
                });

                ItemRarity = 3;
                Itemname = IFCode.Money2;

                break;


            case (3):
                SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite("crown_star", (Sprite Sprite) =>
                {
                    Icon.GetComponent<Image>().sprite = Sprite;
                });

                ItemRarity = 3;
                Itemname = IFCode.Money3;

                break;

            case (4):
                ItemRarity = 3;

                break;


            case (5):
                ItemRarity = 3;

                break;

            case (6):
                SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite("item_icon_illust_" + TargetID, (Sprite Sprite) =>
                {
                    Icon.GetComponent<Image>().sprite = Sprite;
                });
                ItemRarity = TakeData.TakeInt("ItemTableData", "Rarity", TargetID.ToString());
                Itemname = TakeData.Take("ItemTableData", "ItemName", TargetID.ToString());

                break;

            default:
                ItemRarity = 4;
                Frame.gameObject.SetActive(false);
                break;

        }
        // Rarity is 1-based here, so type 2, with rarity 3, picks DropFrame[2]. An item-table
        // rarity outside 1 to 4 throws.
        Frame.GetComponent<Image>().sprite = DropFrame[ItemRarity - 1];

        // With IfText, a count of 1 hides the number badge and any other count is written into it.
        // Without IfText, the item name goes under the frame, and it stays empty for types 0, 4, 5
        // and unknown types.
        if (IfText)
        {
            if (TargetCount == 1)
            {
                Icon.transform.Find("Number").gameObject.SetActive(false);
            }
            else
            {
                Icon.transform.Find("Number/Text").GetComponent<Text>().text = TargetCount.ToString();
            }
        }
        else
        {
            Frame.transform.Find("Text").GetComponent<Text>().text = Itemname;
        }

    }

    /// <summary>
    /// Runs when the preference key is missing or 0. It writes 0 so the key exists, waits one
    /// second for the screen to settle, then opens the dialogue.
    /// </summary>
    public IEnumerator WalkTutorial1()
    {
        if (!PlayerPrefs.HasKey("WalkPrepare_tutorial") || PlayerPrefs.GetInt("WalkPrepare_tutorial") == 0)
        {
            PlayerPrefs.SetInt("WalkPrepare_tutorial", 0);

            yield return new WaitForSeconds(1.0f);
            OpenSenseiHelp1();


        }

    }

    /// <summary>
    /// Queues three dialogue entries for the tutorial character. When the dialogue closes, its
    /// callback opens the tutorial slides.
    /// </summary>
    private void OpenSenseiHelp1()
    {
        List<KyaraDialogueInfo> AllDialogues = new List<KyaraDialogueInfo>();
        KyaraDialogueInfo NewInfo;

        NewInfo = new KyaraDialogueInfo();
        NewInfo.kyara_serifu = "どーしたー、こんなところで\n特待生、また一つ特別任務を課す\n生徒たちの大事な息抜き…\n" +IFCode.ColorStartPink + "散策</color>をサポートしてくれ";
        NewInfo.kyara_img_name = "tutorial_chara_3";
        NewInfo.kyara_audio_name = "alt_voice_chara_30_4";
        AllDialogues.Add(NewInfo);

        NewInfo.kyara_serifu = "任務ばっかりで\n" + IFCode.ColorStartPink + "「先生は鬼」</color>だって？\nうん、鬼だ。\nだが俺はいいほうの鬼だぜ\nしっかり案内してやるからな";
        NewInfo.kyara_img_name = "tutorial_chara_3";
        NewInfo.kyara_audio_name = "";
        AllDialogues.Add(NewInfo);

        NewInfo.kyara_serifu = "まずはペアを組ませるんだ\nペアによっては" +  IFCode.ColorStartPink  + "相性</color>もあったり\n" + IFCode.ColorStartPink  + "得意なエリア</color>もあるから\nしっかり特待生の目で\n見極めてほしい";
        NewInfo.kyara_img_name = "tutorial_chara_3";
        NewInfo.kyara_audio_name = "alt_voice_chara_30_11";
        AllDialogues.Add(NewInfo);

        SingletonMonoBehaviour<KyaraOverSceneDialogueController>.Instance.Initialize(AllDialogues, () => OpenTutorialSlides1());
    }

    /// <summary>
    /// Shows five walk tutorial slides. On close, horizontal stage scrolling is turned off, the
    /// tutorial overlay is shown, and the pair and stage panels are raised with their own sorting.
    /// </summary>
    private void OpenTutorialSlides1()
    {
        List<string> SlideList = new List<string>();

        SlideList.Add("tutorial_walk_1");
        SlideList.Add("tutorial_walk_2");
        SlideList.Add("tutorial_walk_3");
        SlideList.Add("tutorial_walk_4");
        SlideList.Add("tutorial_walk_5");
        SingletonMonoBehaviour<SlideWinController>.Instance.Initialize(SlideList, () =>
        {
            Stage.GetComponent<ScrollRect>().horizontal = false;
            PrepareTutorial.SetActive(true);
            
            Onsortlevel(PairTemp);
            Onsortlevel(StageTemp);
            
        });
    }
    /// <summary>
    /// Returns the object to its parent canvas's sorting; it needs a Canvas component on Obj.
    /// </summary>
    public void Offsortlevel(GameObject Obj)
    {
        Obj.GetComponent<UnityEngine.Canvas>().overrideSorting = false;
    }

    /// <summary>
    /// Lets Obj's Canvas use its own sorting order, which Onsortlevel applies to PairTemp and
    /// StageTemp during the tutorial.
    /// </summary>
    public void Onsortlevel(GameObject Obj)
    {
        Obj.GetComponent<UnityEngine.Canvas>().overrideSorting = true;
    }

}
