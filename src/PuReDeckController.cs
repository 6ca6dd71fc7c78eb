/*
 * Drives the deck screen for an event recording mode. GetDeckData reads the event id and the
 * level, deposit, hurdle, type and occurrence values, looks up the host row, and then SetStatus
 * fills the right panel once the host sprite has loaded. ToPuReDeck and LeavePuReDeck switch
 * between the list view and the deck view. PureStart checks stamina against Rate, gathers the
 * party's character ids, calls the start API and loads the Recording scene. SetrateDelay,
 * PlayGage2Animation and PlayFlash animate the gauge from SumpointOld to Deposit plus TotalPoint
 * with DOTween sequences that are killed before each restart. TakeData and Caller are set in
 * Start, so Start must run before any data coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Data;
using DG.Tweening;
using System;
using fentaNor;


public class PuReDeckController : MonoBehaviour
{
    private TotalDataTake TakeData;

    private APICall Caller;

    public Button PuReStartButton;
    public Button PuReStopButton;
    public Button PuReButton;
    public Button StopPopButton;
    public GameObject Listobj;
    public GameObject PuReobj;
    public GameObject Deck;
    public StudioEnterSelect _Studioenterselect;
    /// <summary>
    /// Its zero-based currentPage plus 1 is used as the party number.
    /// </summary>
    [SerializeField] private PageChange pageChange;
    [SerializeField] private GameObject RightBase;
    [SerializeField] private GameObject StartBanner;
    [SerializeField] private GameObject Gage2;
    /// <summary>
    /// Indexed by typeCode - 1, so type codes run from 1 to 4.
    /// </summary>
    [SerializeField] private Sprite[] TypeSprite = new Sprite[4];
    /// <summary>
    /// Indexed by Rate - 1, one button for each rate from 1 to 5.
    /// </summary>
    [SerializeField] private GameObject[] RateButton = new GameObject[5];

    public StudioAPIController SAC;

    public CardListDirector _cardlistdirector;

    /// <summary>
    /// 全員を合わせた数値(集計によって追加されるはず)
    /// </summary>
    public int TotalPoint;

    /// <summary>
    /// X中ユニット代表キャラのCharacterID
    /// </summary>
    public int HostCharaID;

    /// <summary>
    /// 公開レコーディング開催中のEventID
    /// </summary>
    private int EventID = -1;

    /// <summary>
    /// 現在公開レコーディング中か
    /// </summary>
    private int PureOccuredFlag = -1;

    /// <summary>
    /// 公開レコーディングのレート(デフォルトは1)
    /// </summary>
    private int Rate = 1;

    /// <summary>
    /// ユニットのNo.
    /// </summary>
    private int PartyNo = -1;

    /// <summary>
    /// X中ユニットの属性
    /// </summary>
    public int ElementCode;

    /// <summary>
    /// 代表キャラの名前
    /// </summary>
    private string HostName;

    /// <summary>
    /// Filled by GetHostCharaID from the matching event table row.
    /// </summary>
    private string PuReName;

    /// <summary>
    /// Stamina read just before starting. The start goes ahead only if this is at least Rate.
    /// </summary>
    private int RemainAP;

    /// <summary>
    /// プレイヤーのレベル
    /// </summary>
    private int Level = -1;

    /// <summary>
    /// デポ
    /// </summary>
    private int Deposit = -1;

    /// <summary>
    /// 一定以上で勝利
    /// </summary>
    private int SuccessHurdle = -1;

    /// <summary>
    /// One-based. It selects both the TypeSprite and the event table row.
    /// </summary>
    private int typeCode = -1;

    /// <summary>
    /// Remaining points to the hurdle, computed once in GetDeckData.
    /// </summary>
    private int NextAchievement = -1;

    //ここからRateアニメーション

    [Header("ジョン！")]
    [SerializeField] private _pureData _pd;

    //ここからまで変数

    private int rowID;

    /// <summary>
    /// PuReOver only changes the UI while this is true.
    /// </summary>
    private bool isPuRePage = false;

    /// <summary>
    /// seq flashes the selected rate button, seq1 loops the gauge glow and seq2 runs the counters.
    /// SetrateDelay kills all three before restarting them.
    /// </summary>
    Sequence seq;
    Sequence seq1;
    Sequence seq2;

    //アニメーションスタート時のポイント
    private int SumpointOld = 0;
    //終了時のポイント
    private int SumpointNew = 0;
    #region death

    /// <summary>
    /// EventID and typeCode must be read before GetHostCharaID, because it matches table rows on
    /// both. SumpointOld is seeded with Deposit as the gauge's starting point.
    /// </summary>
    public IEnumerator GetDeckData()
    {
        EventID = TakeData.TakeInt("PlayerBasicInfo", "EventID");
        Level = EtudeDataManager.Instance.GetLevel();
        Deposit = EtudeDataManager.Instance.GetDeposit();
        SuccessHurdle = EtudeDataManager.Instance.GetSuccessHurdle();
        typeCode = EtudeDataManager.Instance.GetTypeCode();
        PureOccuredFlag = EtudeDataManager.Instance.GetPureOccuredFlag();
        GetHostCharaID();
        SumpointOld = Deposit;
        NextAchievement = SuccessHurdle - Deposit;

        PlayerPrefs.SetInt("isCurrentPure", PureOccuredFlag);

        yield return StartCoroutine(SetStatus());
    }

    public IEnumerator SetStatus()
    {
        // Any other flag value leaves the panel untouched.
        if(PureOccuredFlag == 1)
        {
            // Resets the rate to 1 and refreshes its cost label each time the status is shown.
            SetRate(1);
            PuReButton.enabled = true;
            PuReButton.GetComponent<Image>().color = new Vector4(1.0f,1.0f,1.0f,1.0f);
            RightBase.transform.Find("Mark").GetComponent<Image>().sprite = TypeSprite[typeCode - 1];
            Debug.LogError("ElementCode is :"+ ElementCode);
            // ElementCode is one-based and comes from GetHostCharaID.
            RightBase.transform.Find("NameBase/Element").GetComponent<Image>().sprite = SAC.Attribute[ElementCode-1];
            RightBase.transform.Find("NameBase/Name").GetComponent<Text>().text = HostName;
            RightBase.transform.Find("PuReName").GetComponent<Text>().text = PuReName;
            RightBase.transform.Find("Level").GetComponent<Text>().text = ("Lv. " + Level);
            // For example, Deposit 300 with SuccessHurdle 1200 fills 0.25 of the gauge.
            Gage2.transform.parent.GetChild(3).GetComponent<Image>().fillAmount = (float)Deposit / (float)SuccessHurdle;
            bool ifLoadOver = false;
            // The sprite arrives through a callback, so ifLoadOver lets the coroutine wait until
            // the image is in place.
            V2Load.V2ResourceManager.Instance.GetSprite(String.Format("event_pure_host_{0}", rowID), (Sprite) =>
            {
                RightBase.transform.Find("Host").GetComponent<Image>().sprite = Sprite;
                ifLoadOver = true;
            });
            yield return new WaitUntil(()=>{
                return ifLoadOver;    
            });
            
            if(PlayerPrefs.GetInt("ToPuReDeck") == 1)
            {
                ToPuReDeck();
                // One-shot flag: it is cleared so later visits do not open the deck by themselves.
                PlayerPrefs.SetInt("ToPuReDeck",0);
            }
        }
    }

    #endregion

    /// <summary>
    /// Sets isPuRePage, which PuReOver depends on, and switches SAC's unit editor and card list
    /// into this mode.
    /// </summary>
    public void ToPuReDeck()
    {
        isPuRePage = true;
        PuReobj.SetActive(true);
        Listobj.SetActive(false);
        Deck.SetActive(true);

        SAC.Uniteditor.SetStudioType(false);
        SAC.SetlastParty1();//ユニット操作するためのものです
        SAC.CardListdirector.SetinPuReSelect(true);
        SAC.Popup.transform.Find("RecomondImpro/Frame/Text").GetComponent<Text>().text = "この公開収録においてTotalの値が\n高い声優を優先して編成します\nよろしいですか？";
        _Studioenterselect.ResetInputText(0);
    }

    public void LeavePuReDeck()
    {
        isPuRePage = false;
        PuReobj.SetActive(false);
        Listobj.SetActive(true);
        Deck.SetActive(false);

        SAC.CardListdirector.SetinPuReSelect(false);
    }

    /// <summary>
    /// With old 300, new 900 and hurdle 1200, the percent goes from 25 to 75, the fill from 0.25 to
    /// 0.75 and the points needed from 900 to 300, over 0.4 s. The values are clamped at 100, 1.0
    /// and 0.
    /// </summary>
    public void PlayGage2Animation()
    {
        seq1 = DOTween.Sequence();
        seq2 = DOTween.Sequence();

        int startInt1 = Mathf.FloorToInt(100f * SumpointOld / SuccessHurdle);
        float startInt2 = (float)SumpointOld / (float)SuccessHurdle;
        int startInt3 = SuccessHurdle - SumpointOld;

        // Integer arithmetic here, so 100*900/1200 is 75 with any fraction dropped.
        int finishInt1 = Mathf.FloorToInt(100 * SumpointNew / SuccessHurdle);
        float finishInt2 = (float)SumpointNew / (float)SuccessHurdle;
        int finishInt3 = SuccessHurdle - SumpointNew;

        // Loops forever (yoyo, -1) until SetrateDelay kills seq1.
        seq1.Join(Gage2.transform.GetChild(0).GetComponent<Image>().DOFade(0.2f, 0.4f))
            .SetLoops(-1, LoopType.Yoyo);

        seq2.Join(
                DOTween.To(() => startInt1 = startInt1 >= 100 ? 100 : startInt1, num => {
                    Gage2.transform.parent.GetChild(0).GetComponent<Text>().text = Mathf.FloorToInt(num).ToString() +"%";
                },(finishInt1 = finishInt1 >= 100 ? 100 : finishInt1), 0.4f)
            )
            .SetEase(Ease.OutQuad)
            .Join(
                DOTween.To(() => startInt2 = startInt2 >= 1.0f ? 1.0f : startInt2, num => {
                    Gage2.transform.GetComponent<Image>().fillAmount = num;
                    Gage2.transform.GetChild(0).GetComponent<Image>().fillAmount = num;
                }, (finishInt2 = finishInt2 >= 1.0f ? 1.0f : finishInt2), 0.4f)
            )
            .SetEase(Ease.OutQuad)
            .Join(
                DOTween.To(()=> startInt3 = startInt3 <= 0 ? 0 : startInt3, num=> {
                    RightBase.transform.Find("NeedPoint").GetComponent<Text>().text = "達成まで　" + Mathf.FloorToInt(num).ToString() + " pt";
                },(finishInt3 = finishInt3 <= 0? 0:finishInt3), 0.4f)
            )
            .SetEase(Ease.OutQuad);
    }

    void Start()
    {
        Caller = TotalDataManager.Instance.CallAPI;
        TakeData = TotalDataManager.Instance.TakeData;
    }

    /// <summary>
    /// Rebuilds the shared SBJonList in slot order 0 to 4. Each slot's member card UID is looked up
    /// as a character card id, and that is looked up as a character id. All lookups are
    /// synchronous, so isOver is already true on the last pass and the wait returns at once.
    /// </summary>
    public IEnumerator SetPartyCharaID()
    {
        bool isOver = false;

        PuReDataManager.Instance.SBJonList.Clear();

        PuReDataManager.Instance.SetmutiplierCode(Rate);

        for (int i = 0; i < 5; i++)
        {
            int myCardID = TakeData.TakeInt("PartyStatusInfo", "MemberCardUID", "Etude", PartyNo.ToString(), i.ToString());
            int charaCardID = TakeData.TakeInt("CardStatusInfo", "CharacterCardID", myCardID.ToString());
            int cardID = TakeData.TakeInt("CardTableData", "CharaID", charaCardID.ToString());
            PuReDataManager.Instance.SBJonList.Add(cardID);

            if (i == 4)
            {
                isOver = true;

            }
        };
        yield return new WaitUntil(() => { return isOver; });
    }

    public IEnumerator PuReStartDelay()
    {
        // The party number is taken from the visible page just before starting.
        PartyNo = pageChange.currentPage+1;

        _pd.SetData(PartyNo);

        RemainAP = this.GetComponent<PlayerRankController>().GetG2Stamina();

        // For example, Rate 3 with 2 stamina left opens the lack window instead.
        if (RemainAP >= Rate)
        {
            StudioAudioController.Instance.PlayTapBig();

            yield return StartCoroutine(SetPartyCharaID());

            // Kept disabled during the API call so it cannot be pressed again while the call is in
            // flight.
            PuReStartButton.enabled = false;

            yield return StartCoroutine(Caller.CallPuReStartAPI(Rate, EventID, PartyNo));
            
            Debug.LogError("Rate is :" + Rate);
            Debug.LogError("partyNo is :" + PartyNo);
            // These sums only feed the log lines below.
            int sum1 = 0;
            int sum2 = 0;
            for(int i=0;i<PuReDataManager.Instance.DepositUps.Count;i++)
            {
                sum1 += PuReDataManager.Instance.DepositUps[i + 1].GetUp_1();
                sum2 += PuReDataManager.Instance.DepositUps[i + 1].GetUp_2();
            }
            Debug.LogError("Up_1 is :" + sum1);
            Debug.LogError("Up_2 is :" + sum2);
            
            PuReStartButton.enabled = true;

            LoadSceneDataManager.Instance.LoadScene("Recording");

        }
        else
        {
            StudioAudioController.Instance.PlayOpen();
            // The window is a child of this object. It is initialized only if the instantiation
            // returned an object.
            GameObject lackwin = GameObject.Instantiate(SAC.ipap_lack_win_prefab, transform);
            if (lackwin)
            {
                lackwin.GetComponent<IPAPWindowController>().InitializeAPWin(GetComponent<PlayerRankController>());
            }
        }
    }

    public void PureStart()
    {
        StartCoroutine(PuReStartDelay());
    }

    /// <summary>
    /// Rate is used by the stamina check, the multiplier code, CalTotalParam and the RateButton
    /// index.
    /// </summary>
    public void SetRate(int rate)
    {
        Rate = rate;
        StartBanner.transform.Find("APCost").GetComponent<Text>().text = Rate.ToString();
    }

    /// <summary>
    /// The parameter hides the TotalPoint field. The new total is Deposit plus this value, not
    /// SumpointOld plus it. For example, 300 + 600 gives 900.
    /// </summary>
    public IEnumerator SetrateDelay(int TotalPoint)
    {
        seq.Kill();
        seq1.Kill();
        seq2.Kill();

        RateButton[Rate - 1].GetComponent<Button>().enabled = false;

        SumpointNew = Deposit + TotalPoint;

        for (int i=0;i<5; i++)
        {
            // Lays the buttons out in a row 85 units apart and hides their overlays before the
            // selected one flashes again.
            RateButton[i].transform.localPosition = new Vector3(85 * i, 0, 0);
            RateButton[i].transform.GetChild(0).GetComponent<Image>().color = new Vector4(1, 1, 1, 0);
        }
        Gage2.transform.GetChild(0).GetComponent<Image>().color = new Vector4(1.0f, 1.0f, 1.0f, 0.0f);
        // Snaps the gauge back to the old fill so the animation always starts from SumpointOld.
        Gage2.transform.GetComponent<Image>().fillAmount = (float)SumpointOld / (float)SuccessHurdle;
        Gage2.transform.GetChild(0).GetComponent<Image>().fillAmount = (float)SumpointOld / (float)SuccessHurdle;
        PlayGage2Animation();
        PlayFlash(RateButton[Rate - 1].transform);
        // Saves the new total as the starting point for the next rate change.
        SumpointOld = SumpointNew;
        yield return null;

        // After one frame, every button except the selected rate is re-enabled.
        for (int i = 0; i < 5; i++)
        {
            if (i != Rate-1)
            {
                RateButton[i].GetComponent<Button>().enabled = true;
            }
        };
    }

    public void StopPuRe()
    {
        StartCoroutine(StopPuReDelay());
    }

    /// <summary>
    /// Stops the recording by calling the start API with rate 0. The local flag is cleared before
    /// the call.
    /// </summary>
    public IEnumerator StopPuReDelay()
    {
        PartyNo = pageChange.currentPage + 1;

        StopPopButton.enabled = false;

        StudioAudioController.Instance.PlayTapBig();

        PlayerPrefs.SetInt("isCurrentPure", 0);

        yield return StartCoroutine(Caller.CallPuReStartAPI(0, EventID, PartyNo));

        PuReOver();
        Debug.LogError("Rate is :" + Rate);
        Debug.LogError("partyNo is :" + PartyNo);

        StopPopButton.enabled = true;

        yield break;
    }

    /// <summary>
    /// Greys the button out (0.678 grey) and returns to the list, but only while the deck page is
    /// open.
    /// </summary>
    public void PuReOver()
    {
        if (isPuRePage)
        {
            PuReButton.enabled = false;
            PuReButton.GetComponent<Image>().color = new Vector4(0.678f, 0.678f, 0.678f, 1.0f);
            PuReobj.SetActive(false);
            SAC.Popup.transform.Find("Deck").gameObject.SetActive(false);
            PuReButton.transform.Find("Mark").gameObject.SetActive(false);
            Listobj.SetActive(true);
        }
    }

    /// <summary>
    /// Linear search that stops at the first row matching both EventID and typeCode. If no row
    /// matches, the host fields keep their earlier values.
    /// </summary>
    public void GetHostCharaID()
    {
        var TotalData = TotalDataManager.Instance;
        Data.MST_Event_PU_RE_Table EventPuRe = TotalData.Table_Event_Pu_Re;
        List<MST_Event_PU_RE_Data> eventPuRes = EventPuRe.AllData;

        for(int i = 0;i < eventPuRes.Count; i++)
        {
            if(eventPuRes[i].event_id == EventID && eventPuRes[i].pu_re_type_code == typeCode)
            {
                rowID = eventPuRes[i].row_id;
                HostCharaID = EventPuRe.LineData(rowID).mc_character_id;
                ElementCode = EventPuRe.LineData(rowID).element_code;
                PuReName = EventPuRe.LineData(rowID).pu_re_name;
                HostName = TakeData.Take("CharaTableData", "CharacterName", string.Empty, HostCharaID.ToString());
                break;
            }
        }
    }

    /// <summary>
    /// Multipliers are 1, 2.5, 4.5, 7 and 10, rounded up. For example, 123.2 at rate 3 gives 554.4,
    /// which becomes 555. Rate 0 and any rate outside 1 to 5 return 0.
    /// </summary>
    public int CalTotalParam(float sub)
    {
        int temp = 0;
        switch (Rate)
        {
            case 0:Debug.LogError("Rate is 0"); return temp = 0;
            case 1:return temp= Mathf.CeilToInt(sub);
            case 2:return temp= Mathf.CeilToInt(sub * 2.5f);
            case 3:return temp = Mathf.CeilToInt(sub * 4.5f);
            case 4:return temp = Mathf.CeilToInt(sub * 7f);
            case 5:return temp = Mathf.CeilToInt(sub * 10f);
            default:return temp = 0;    
        }
    }

    public void SetTotalPoint(int intotalpoint)
    {
        TotalPoint = intotalpoint;
    }

    /// <summary>
    /// First re-enables the cover-free state and all five member buttons of Deck1 to Deck5. If G1
    /// is running with this party, it shows the cover child indexed by that party number, hides
    /// both change buttons and locks that deck's five buttons.
    /// </summary>
    public void ConfirmImproParty(int partyNo)
    {
        SAC.G1PlayingFlag = TakeData.TakeInt("PlayerGameInfo", "G1PlayingFlag");

        for(int i = 1;i < 6;i++)
        {
            SAC.Popup.transform.Find("Deck/Cover").gameObject.SetActive(false);
            SAC.Popup.transform.Find("Deck/Cover").GetChild(i).gameObject.SetActive(false);
            SAC.Popup.transform.Find("Deck/Buttons/SuggestChange").gameObject.SetActive(true);
            SAC.Popup.transform.Find("Deck/Buttons/AllChange").gameObject.SetActive(true);
           
            for(int j = 0;j < 5; j++)
            {
                SAC.Popup.transform.Find("Deck/Viewport/Content/Deck" + i).GetChild(j).GetChild(0).GetComponent<Button>().enabled =true;
            }
        }
        if(SAC.G1PlayingFlag == 1 && partyNo == SAC.G1PartyNo)
        {
            SAC.Popup.transform.Find("Deck/Cover").gameObject.SetActive(true);
            SAC.Popup.transform.Find("Deck/Cover").GetChild(SAC.G1PartyNo).gameObject.SetActive(true);
            SAC.Popup.transform.Find("Deck/Buttons/SuggestChange").gameObject.SetActive(false);
            SAC.Popup.transform.Find("Deck/Buttons/AllChange").gameObject.SetActive(false);

            for(int i =0; i < 5; i++)
            {
                SAC.Popup.transform.Find("Deck/Viewport/Content/Deck" + SAC.G1PartyNo).GetChild(i).GetChild(0).GetComponent<Button>().enabled = false;
            }
        }
    }

    /// <summary>
    /// Bounces the target to local y 10 and fades its overlay to 0.2, forever. It is stored in seq
    /// so SetrateDelay can kill it.
    /// </summary>
    public void PlayFlash(Transform target)
    {
        seq = DOTween.Sequence();

        //中央強調ボタン点滅
        seq.Join(target.DOLocalMoveY(10f, 0.4f))
            .Join(target.GetChild(0).GetComponent<Image>().DOFade(0.2f, 0.4f))
            .SetLoops(-1, LoopType.Yoyo);
    }
}
