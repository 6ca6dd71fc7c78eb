/*
 * Drives a screen that gives some quantity of one item to a card. ShowCardInfo reads the card's
 * current intimacy and three bonus stats from CardListDirector and draws them. SelectUseNumber and
 * the plus/minus handlers change the quantity, and each change has UpdateAfterPresentinfo
 * recompute the projected values and restart a looping flash over the preview. StartPresent runs
 * two coroutines side by side: one snapshots the pre-gift values, calls the gift API, updates
 * stock, clears the quantity and reloads the card, while the other loads the character sprite and
 * starts the dormitory effect. Intimacy is kept in thousandths of a heart, so 2500 is two full
 * hearts and a half-filled third.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using fentaNor;
using Data;
using DG.Tweening;
using UnityEngine.Events;
using System.Collections.Generic;
using AudioSystem;
using System;
using V2Load;
using Effect;

public class PresentManager : MonoBehaviour
{
    public CardListDirector _CardListDirector;
    public DormitoryEffectManager _DormitoryEffectManager;
    public ItemContentDragController _ItemContentDragController;
    public DormItemManager _DormItemManager;
    public PresentResultAnimation _PresentResultAnimation;
    public Transform Anm;
    public Transform InitDEM;
    public Transform Squares;
    public Transform ResultAmMask;
    public GameObject ItemDetail;
    public Image DetailImage;
    public Text DetailNameText;
    public Text DetailText;
    public Text DetailPossessText;        
    public GameObject DEffectManager;
    public GameObject Panel;
    public GameObject ConfirmFrame;
    public GameObject AnimationFrame;
    public Image ConfirmItemImage;
    public Image ResultCharaImage;
    /// <summary>
    /// Wraps EndAnimation and is handed to InitPresent in StartPresentAnimation.
    /// </summary>
    private UnityAction Callback;

	public CharaMove _Charamove;
    public GameObject[] HeartFrames;
    public GameObject[] HeartsMax;
    public Image[] Hearts;
    public Image[] HeartsPlus;
    public Image[] HeartsPlusMax;
    public Image VoiceGage;
    public Image ActGage;
    public Image SenseGage;
    public Image VoiceGagePlus;
    public Image ActGagePlus;
    public Image SenseGagePlus;
    public Text voiceBefore;
    public Text actBefore;
    public Text senseBefore;
    public Text voiceAfter;
    public Text actAfter;
    public Text senseAfter;
    public Text NameText;
    public Text CardNameText;
    public BaseCard _PresentBaseCard;
    public GameObject[] ResultHeartFrames;
    public Image[] ResultHearts;
    public Image[] ResultHeartsMax;
    public Image ResultVoiceGage;
    public Image ResultActGage;
    public Image ResultSenseGage;
    public Text resultVoiceBefore;
    public Text resultVoiceAfter;
    public Text resultActBefore;
    public Text resultActAfter;
    public Text resultSenseBefore;
    public Text resultSenseAfter;
    public Text resultName;
    public Text resultCardName;
    public GameObject UseFrame;
    public GameObject Icon;
    public Image IconIllust;
    public Image IconFrame;
    public Text useNumText;
    public Text posNumText;
    public GameObject Alert;
    /// <summary>
    /// Set and cleared by the long-press begin/end handlers of the plus and minus buttons; Update
    /// polls them every frame.
    /// </summary>
    private bool pButtonLongTapped;
    private bool mButtonLongTapped;
    /// <summary>
    /// Frame counter for long-press repeat; each End handler resets it to 0.
    /// </summary>
    private int span;
    public Button OKButton;
    public Button ClearButton;
    /// <summary>
    /// Stays -1 until SelectUseNumber picks an item.
    /// </summary>
    private int itemID = -1;
    /// <summary>
    /// Quantity chosen for the gift; 0 means nothing chosen, and only ClearUseNum sets it back to
    /// 0.
    /// </summary>
    private int useNum;
    private int possessNum;
    public int baseCID;
    public int baseUID;
    public int baseThisCard;
    public int baseVoicePlus;
    public int baseActPlus;
    public int baseSensePlus;
    public int baseIntimacy;
    /// <summary>
    /// Heart frames the card can fill, infos[1] + infos[2]; projected intimacy is capped at this
    /// times 1000.
    /// </summary>
    public int baseUpperHeartFrame;
    private int voicePlusMax;
    private int actPlusMax;
    private int sensePlusMax;
    private int intimacyAfter;
    private int voicePlusAfter;
    private int actPlusAfter;
    private int sensePlusAfter;
    /// <summary>
    /// Pre-gift values copied by PresentItems before the card is reloaded, so StartResultAnimation
    /// still has the starting point after ShowCardInfo overwrites the base fields.
    /// </summary>
    private int baseIntimacytmp;
    private int voiceplustmp;
    private int actplustmp;
    private int senseplustmp;
    private Color ColorOn = new Color(1f,1f,1f,1f);
    private List<int> FavItemIDs;
    /// <summary>
    /// Gift multiplier: 1 for ordinary items, 1.5 when the item is in FavItemIDs.
    /// </summary>
    private float magni;
    /// <summary>
    /// Array from PresentCardInfo: index 0 intimacy, 1 and 2 summed as heart frames, 3 to 5 the
    /// stat bonuses, 6 and 7 passed to ShowInfo, 8 the card UID.
    /// </summary>
    private int[] infos;

    public TmpCurtain _tmpCurtain;

    private TotalDataTake TakeData;
    private APICall Caller;

    /// <summary>
    /// Caches the shared data reader and API caller that the other methods use.
    /// </summary>
    void Start()
    {
        TakeData = TotalDataManager.Instance.TakeData;
        Caller = TotalDataManager.Instance.CallAPI;
    }

    /// <summary>
    /// Repeats a plus or minus step while a button is held: the first step fires once span passes
    /// 20 frames, then span drops to 18 so each further step comes every 3 frames. Plus is checked
    /// first if both flags are set.
    /// </summary>
    void Update()
    {
        if (pButtonLongTapped)
        {
            span++;

            if (span > 20)
            {
                AddUseNum();
                span = 18;
            }
        }

        else if (mButtonLongTapped)
        {
            span++;

            if (span > 20)
            {
                ReduceUseNum();
                span = 18;
            }
        }
    }

    /// <summary>
    /// Loads the card's state into the base fields, draws current hearts and gauges, previews the
    /// result for the current quantity, then rebuilds the favorite list. PresentItems calls it
    /// again after a gift to show the reloaded card.
    /// </summary>
    public void ShowCardInfo(int cid, int thiscard)
    {
        _ItemContentDragController.ResetContentPosition();

        infos = _CardListDirector.PresentCardInfo(thiscard);
        
        baseCID = cid;
        baseUID = infos[8];
        baseThisCard = thiscard;
        baseVoicePlus = infos[3];
        baseActPlus = infos[4];
        baseSensePlus = infos[5];

        // The loops below toggle frames 0 to 4, hiding those from this total up to index 4.
        baseUpperHeartFrame = infos[1] + infos[2];

        baseIntimacy = infos[0];

        voicePlusMax = TakeData.TakeInt("CardTableData", "Param1PlusMax", cid.ToString(), null, null, null);
        actPlusMax =  TakeData.TakeInt("CardTableData", "Param2PlusMax", cid.ToString(), null, null, null);
        sensePlusMax =  TakeData.TakeInt("CardTableData", "Param3PlusMax", cid.ToString(), null, null, null);

        _PresentBaseCard.ShowInfo(infos[1], infos[6], infos[7]);

        for (int i = 0; i < infos[1] + infos[2]; i++)
        {
            HeartFrames[i].SetActive(true);
        }

        for (int i = infos[1] + infos[2]; i < 5; i++)
        {
            HeartFrames[i].SetActive(false);
        }

        // Hearts are drawn in three ranges: full ones below intimacy/1000 (HeartsMax shown, fill
        // 0), one partial heart at that index, and empty ones after. Example: 2500 with 4 frames
        // gives hearts 0 and 1 full, heart 2 at 0.5 fill, heart 3 empty.
        for (int i = 0; i < infos[0] / 1000; i++)
        {
            Hearts[i].fillAmount = 0;
            HeartsMax[i].SetActive(true);
        }

        // Skipped when intimacy already fills every frame, since that index would be past the last
        // frame.
        if (infos[0] / 1000 < infos[1] + infos[2])
        {
            Hearts[infos[0] / 1000].fillAmount = (infos[0] % 1000) / (float)1000;
            HeartsMax[infos[0] / 1000].SetActive(false);
        }

        for (int i = infos[0] / 1000 + 1; i < infos[1] + infos[2]; i++)
        {
            Hearts[i].fillAmount = 0;
            HeartsMax[i].SetActive(false);
        }

        // Each gauge shows the bonus as a fraction of the card's per-stat maximum read above.
        VoiceGage.fillAmount = infos[3] / (float)voicePlusMax;
        ActGage.fillAmount = infos[4] / (float)actPlusMax;
        SenseGage.fillAmount = infos[5] / (float)sensePlusMax;
        voiceBefore.text = infos[3].ToString();
        actBefore.text = infos[4].ToString();
        senseBefore.text = infos[5].ToString();
        CardNameText.text = TakeData.Take("CardTableData", "CardName", cid.ToString(), null, null, null);
        NameText.text = TakeData.Take("CharaTableDataByCardUID", "CharacterName", null, baseUID.ToString(), null, null);
        // Uses whatever useNum and magni are current when the card is shown.
        UpdateAfterPresentinfo();

        // FavoriteItemIDCount entries are read by index from the character table; SelectUseNumber
        // checks picked items against this list.
        FavItemIDs = new List<int>();
        for (int i = 0; i < TakeData.TakeInt("CharaTableDataByCardUID", "FavoriteItemIDCount", null, baseUID.ToString(), null, null); i++)
        {
            FavItemIDs.Add(TakeData.TakeInt("CharaTableDataByCardUID", "FavoriteItemID", i.ToString(), baseUID.ToString(), null, null));
        }
    }

    /// <summary>
    /// Swaps the card thumbnail between the normal and class-up icon, only when thiscard is the
    /// card now shown; flag 1 picks the class-up sprite.
    /// </summary>
    public void SwitchCUImage(int thiscard, int flag)
    {
        if (baseThisCard == thiscard)
        {
            GameObject.Find("Canvas/SafeArea/Present/ItemSelect/CardInfo/CardImg").GetComponent<Image>().sprite = flag == 1 ?                     
            V2ResourceManager.Instance.GetSprite("card_icon_" + _CardListDirector.CIDini[thiscard] + "_class_up", null, false) :
            V2ResourceManager.Instance.GetSprite("card_icon_" + _CardListDirector.CIDini[thiscard], null, false);
        }
    }

    /// <summary>
    /// Projects each value as base + item parameter × useNum × magni, truncated to int and clamped
    /// to its maximum. Example: base 1200, parameter 300, 2 items, favorite 1.5 gives 1200 + 900 =
    /// 2100. With useNum 0 every projection equals its base and the stat after texts are blank.
    /// </summary>
    void UpdateAfterPresentinfo()
    {
        intimacyAfter = baseIntimacy + (int)(TakeData.TakeInt("ItemTableData", "ItemTypeParam4", itemID.ToString(), null, null, null) * (float)useNum * magni);
        if (intimacyAfter > baseUpperHeartFrame * 1000) intimacyAfter = baseUpperHeartFrame * 1000;

        voicePlusAfter = baseVoicePlus + (int)(TakeData.TakeInt("ItemTableData", "ItemTypeParam1", itemID.ToString(), null, null, null) * (float)useNum * magni);
        if (voicePlusAfter > voicePlusMax) voicePlusAfter = voicePlusMax;
        voiceAfter.text = useNum > 0 ? voicePlusAfter.ToString() : string.Empty;

        actPlusAfter = baseActPlus + (int)(TakeData.TakeInt("ItemTableData", "ItemTypeParam2", itemID.ToString(), null, null, null) * (float)useNum * magni);
        if (actPlusAfter > actPlusMax) actPlusAfter = actPlusMax;
        actAfter.text = useNum > 0 ? actPlusAfter.ToString() : string.Empty;

        sensePlusAfter = baseSensePlus + (int)(TakeData.TakeInt("ItemTableData", "ItemTypeParam3", itemID.ToString(), null, null, null) * (float)useNum * magni);
        if (sensePlusAfter > sensePlusMax) sensePlusAfter = sensePlusMax;
        senseAfter.text = useNum > 0 ? sensePlusAfter.ToString() : string.Empty;

        // Same three-range drawing as ShowCardInfo, on the HeartsPlus layer.
        for(int i = 0; i < intimacyAfter / 1000; i++)
        {
            HeartsPlus[i].fillAmount = 0;
            HeartsMax[i].SetActive(true);
        }

        if (intimacyAfter / 1000 < baseUpperHeartFrame)
        {
            HeartsPlus[intimacyAfter / 1000].fillAmount = (intimacyAfter % 1000) / (float)1000;
            HeartsMax[intimacyAfter / 1000].SetActive(false);
        }

        for (int i = intimacyAfter / 1000 + 1; i < baseUpperHeartFrame; i++)
        {
            HeartsPlus[i].fillAmount = 0;
            HeartsMax[i].SetActive(false);
        }

        VoiceGagePlus.fillAmount = voicePlusAfter / (float)voicePlusMax;
        ActGagePlus.fillAmount = actPlusAfter / (float)actPlusMax;
        SenseGagePlus.fillAmount = sensePlusAfter / (float)sensePlusMax;

        // Restarted on every change so the flash matches the new projected range.
        StartFlash();
    }

    Sequence seq;
    bool isFlashing;
    /// <summary>
    /// Builds a looping sequence: after 1 s the plus gauges and gained hearts fade out over 1 s,
    /// then after 0.5 s fade back in over 0.5 s, repeating until StopFlash kills it.
    /// </summary>
    void StartFlash()
    {
        StopFlash();
        // Index of the last heart holding projected intimacy: an exact multiple of 1000 points at
        // the heart just filled, so 3000 gives 2 and 2500 also gives 2; 0 gives 0.
        int heartsEnd = intimacyAfter == 0 ? 0 : intimacyAfter % 1000 == 0 ? intimacyAfter / 1000 - 1 : intimacyAfter / 1000;
        int heartsEndBefore = baseIntimacy / 1000;

        isFlashing = true;
        seq = DOTween.Sequence();
        seq.Append(VoiceGagePlus.DOFade(0, 1).SetDelay(1));
        seq.Join(ActGagePlus.DOFade(0, 1));
        seq.Join(SenseGagePlus.DOFade(0, 1));
        // Hearts fully filled between the current and projected values flash on the HeartsPlusMax
        // layer; the final heart flashes on HeartsPlus.
        for (int i = heartsEndBefore; i < heartsEnd; i++)
        {
            seq.Join(HeartsPlusMax[i].DOFade(0, 1));
        }
        seq.Join(HeartsPlus[heartsEnd].DOFade(0, 1));
        seq.Append(VoiceGagePlus.DOFade(1,0.5f).SetDelay(0.5f));
        seq.Join(ActGagePlus.DOFade(1, 0.5f));
        seq.Join(SenseGagePlus.DOFade(1, 0.5f));
        for (int i = heartsEndBefore; i < heartsEnd; i++)
        {
            seq.Join(HeartsPlusMax[i].DOFade(1, 0.5f));
        }
        seq.Join(HeartsPlus[heartsEnd].DOFade(1, 0.5f));
        seq.SetLoops(-1);
    }

    /// <summary>
    /// Kills the sequence and restores full opacity on every flash image, so a kill mid-fade does
    /// not leave them faded.
    /// </summary>
    void StopFlash()
    {
        if (isFlashing)
        {
            seq.Kill();
            isFlashing = false;
            foreach (Image heart in HeartsPlus)
            {
                heart.color = ColorOn;
            }
            foreach (Image heartMax in HeartsPlusMax)
            {
                heartMax.color = ColorOn;
            }
            VoiceGagePlus.color = ColorOn;
            ActGagePlus.color = ColorOn;
            SenseGagePlus.color = ColorOn;
        }
    }

    /// <summary>
    /// Called when an item is picked: moves the icon to pos, stores the item and stock, sets magni
    /// from the favorites and adds one to the quantity if stock allows. useNum is not reset here,
    /// so repeated picks keep adding up to possessNum. Stock over 99 shows as 99+.
    /// </summary>
    public void SelectUseNumber(Vector3 pos, int itemId, int possessnum, Sprite sprt, Sprite raritysprt)
    {
        Icon.transform.position = pos;
        Icon.GetComponent<Image>().sprite = raritysprt;
        IconFrame.sprite = raritysprt;
        IconIllust.sprite = sprt;
        ConfirmItemImage.sprite = sprt;
        itemID = itemId;
        possessNum = possessnum;
        posNumText.text = possessNum > 99 ? "99+" : possessNum.ToString();
        UseFrame.SetActive(true);
        ClearButton.interactable = true;

        magni = 1f;
        foreach (int favid in FavItemIDs)
        {
            if (itemId == favid)
            {
                magni = 1.5f;
                break;
            }
        }

        if (possessNum > useNum)
        {
            useNum++;
            ChangeUseText();
            UpdateAfterPresentinfo();
        }
    }

    /// <summary>
    /// Stops at possessNum; the tap sound plays only when the count changes.
    /// </summary>
    public void AddUseNum()
    {
        if (possessNum > useNum)
        {
            useNum++;
            ChangeUseText();
            UpdateAfterPresentinfo();
            V2ResourceManager.Instance.GetObject("tap_small_se", (UnityEngine.Object obj) => { AudioManager.Instance.PlaySe((AudioClip)obj, null); }, false);
        }
    }

    /// <summary>
    /// Floor here is 1; only ClearUseNum reaches 0.
    /// </summary>
    public void ReduceUseNum()
    {
        if (useNum > 1)
        {
            useNum--;
            ChangeUseText();
            UpdateAfterPresentinfo();
            V2ResourceManager.Instance.GetObject("tap_small_se", (UnityEngine.Object obj) => { AudioManager.Instance.PlaySe((AudioClip)obj, null); }, false);
        }
    }


    public void BeginPButtonLongTap()
    {
        pButtonLongTapped = true;
    }

    public void BiginMButtonLongTap()
    {
        mButtonLongTapped = true;
    }

    public void EndPButtonLongTap()
    {
        pButtonLongTapped = false;
        span = 0;
    }

    public void EndMButtonLongTap()
    {
        mButtonLongTapped = false;
        span = 0;
    }

    /// <summary>
    /// Back to 0 blanks the after texts and, through ChangeUseText, disables OK; the quantity frame
    /// is hidden.
    /// </summary>
    public void ClearUseNum()
    {
        useNum = 0;
        ChangeUseText();
        UpdateAfterPresentinfo();
        UseFrame.SetActive(false);
        ClearButton.interactable = false;
    }

    public void ChangeUseText()
    {
        useNumText.text = useNum + string.Empty;

        OKButton.interactable = useNum > 0 ? true : false;
    }

    /// <summary>
    /// Shows Alert when the gift would change none of the four values, for example when all are
    /// already at their maximums.
    /// </summary>
    public void CheckAlert()
    {
        Alert.SetActive(baseIntimacy == intimacyAfter && baseVoicePlus == voicePlusAfter && baseActPlus == actPlusAfter && baseSensePlus == sensePlusAfter);
    }

    /// <summary>
    /// The gift request and the animation run as separate coroutines with no ordering between them.
    /// </summary>
    public void StartPresent()
    {
        StartCoroutine(PresentItems());
        StartCoroutine(StartPresentAnimation());
    }

    /// <summary>
    /// Uses the plain sprite when CuFlag is 0 or Rarity is 2, otherwise the class-up one, and waits
    /// for the asynchronous load before switching frames and starting the effect.
    /// </summary>
    IEnumerator StartPresentAnimation()
    {
        bool isFinish = false;

        

        if(_CardListDirector.cardInfo[baseThisCard].CuFlag == 0 || _CardListDirector.cardInfo[baseThisCard].Rarity == 2)
        {
            V2ResourceManager.Instance.GetSprite("card_sozai_" + baseCID, (Sprite obj) =>
            {
                ResultCharaImage.GetComponent<Image>().sprite = obj;
                isFinish = true;
            }, false);
        }
        else
        {
            V2ResourceManager.Instance.GetSprite("card_sozai_" + baseCID + "_class_up", (Sprite obj) =>
            {
                ResultCharaImage.GetComponent<Image>().sprite = obj;
                isFinish = true;
            }, false);
        }


        yield return new WaitUntil(() => isFinish);

        Panel.SetActive(false);
        ConfirmFrame.SetActive(false);
        AnimationFrame.SetActive(true);
        _tmpCurtain.HideCurtain();
        // Moved under Anm for the animation; EndAnimation returns it to InitDEM.
        DEffectManager.transform.SetParent(Anm);
        _Charamove.ResetCharaPosition();
        Callback = () => EndAnimation();
        _DormitoryEffectManager.InitPresent(ResultCharaImage.sprite, IconIllust.sprite, Callback);
        DormBGMManager.Instance.PlayBGMFromStart();
    }

    /// <summary>
    /// Runs through Callback: moves Squares into the result mask, restores the effect's parent and
    /// builds a voice name from the card's CharaID for the character move.
    /// </summary>
    private void EndAnimation()
    {
        Squares.SetParent(ResultAmMask);
        Squares.localPosition = new Vector3(146, 0, 0);
        DEffectManager.transform.SetParent(InitDEM);
        string nickname = "dormitory_present_chara_" + TakeData.Take("CardTableData", "CharaID", baseCID.ToString(), null, null, null) + "_voice_1";
        _Charamove.MoveCharaPosition(nickname, 2);
    }

    /// <summary>
    /// Snapshot and result panel come from the base fields before the API call, because ClearUseNum
    /// and the reload followed by ShowCardInfo overwrite them afterwards.
    /// </summary>
    IEnumerator PresentItems()
    {
        baseIntimacytmp = baseIntimacy;
        voiceplustmp = baseVoicePlus;
        actplustmp = baseActPlus;
        senseplustmp = baseSensePlus;

        _tmpCurtain.ShowCurtain();
        StopFlash();
        ShowResultInfo();

        // Stock and card list are updated only after the API coroutine returns.
        yield return StartCoroutine(Caller.CallCardGiftAPI(baseUID, itemID, useNum, null));
        _DormItemManager.UpdateItemNum(useNum, itemID);
        ClearUseNum();
        yield return StartCoroutine(_CardListDirector.ReloadCardList(baseUID));
        ShowCardInfo(baseCID, baseThisCard);

        
    }

    /// <summary>
    /// Draws the result panel at the pre-gift state, so before and after texts both show the base
    /// values. Full hearts here use ResultHeartsMax fill 1 rather than toggling objects.
    /// </summary>
    void ShowResultInfo()
    {
        resultCardName.text = TakeData.Take("CardTableData", "CardName", baseCID.ToString(), null, null, null);
        resultName.text = TakeData.Take("CharaTableDataByCardUID", "CharacterName", null, baseUID.ToString(), null, null);

        for (int i = 0; i < baseUpperHeartFrame; i++)
        {
            ResultHeartFrames[i].SetActive(true);
        }

        for (int i = baseUpperHeartFrame; i < 5; i++)
        {
            ResultHeartFrames[i].SetActive(false);
        }

        for (int i = 0; i < baseIntimacy / 1000; i++)
        {
            ResultHearts[i].fillAmount = 0;
			ResultHeartsMax[i].fillAmount = 1;
        }

        if (baseIntimacy / 1000 < baseUpperHeartFrame)
        {
            ResultHearts[baseIntimacy / 1000].fillAmount = (baseIntimacy % 1000) / (float)1000;
			ResultHeartsMax[baseIntimacy / 1000].fillAmount = 0;
        }

        for (int i = baseIntimacy / 1000 + 1; i < baseUpperHeartFrame; i++)
        {
            ResultHearts[i].fillAmount = 0;
            ResultHeartsMax[i].fillAmount = 0;
        }

        ResultVoiceGage.fillAmount = baseVoicePlus / (float)voicePlusMax;
        ResultActGage.fillAmount = baseActPlus / (float)actPlusMax;
        ResultSenseGage.fillAmount = baseSensePlus / (float)sensePlusMax;
        resultVoiceBefore.text = baseVoicePlus.ToString();
        resultVoiceAfter.text = baseVoicePlus.ToString();
        resultActBefore.text = baseActPlus.ToString();
        resultActAfter.text = baseActPlus.ToString();
        resultSenseBefore.text = baseSensePlus.ToString();
        resultSenseAfter.text = baseSensePlus.ToString();
    }

    /// <summary>
    /// After PresentItems ends, useNum is 0, so the after fields equal the reloaded card values and
    /// the animation runs from the snapshot to the new state. Packed as max, start, end for voice,
    /// act and sense in that order.
    /// </summary>
    public void StartResultAnimation()
    {
        int[] infos = new int[] { voicePlusMax, voiceplustmp, voicePlusAfter, actPlusMax, actplustmp, actPlusAfter, sensePlusMax, senseplustmp, sensePlusAfter };
        _PresentResultAnimation.StartAnimation(baseIntimacytmp, intimacyAfter, infos);
    }

    /// <summary>
    /// Returns itemID and useNum; itemID is -1 before any pick.
    /// </summary>
    public int[] SelectedItemInfo()
    {
        return new int[] { itemID, useNum };
    }


    /// <summary>
    /// Detail for any listed item, with the stock passed in.
    /// </summary>
    public void ShowItemDetail(int itemid, Sprite icon, int possessnum)
    {        
        DetailImage.sprite = icon;
        DetailNameText.text = TakeData.Take("ItemTableData", "ItemName", itemid.ToString(), null, null, null);
        DetailText.text = TakeData.Take("ItemTableData", "Description", itemid.ToString(), null, null, null);
        DetailPossessText.text = "所持数：" + possessnum;
        ItemDetail.SetActive(true);
    }

    /// <summary>
    /// Detail for the selected item; stock is read from ItemInfo rather than possessNum.
    /// </summary>
    public void ShowItemDetail()
    {
        DetailImage.sprite = IconIllust.sprite;
        DetailNameText.text = TakeData.Take("ItemTableData", "ItemName", itemID.ToString(), null, null, null);
        DetailText.text = TakeData.Take("ItemTableData", "Description", itemID.ToString(), null, null, null);
        DetailPossessText.text = "所持数：" + TakeData.Take("ItemInfo", "PossessionCount", itemID.ToString(), null, null, null);
        ItemDetail.SetActive(true);
    }
}
