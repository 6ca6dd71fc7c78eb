/*
 * Runs the lesson screen for one card. ShowBaseInfos copies the card's stats, required items and
 * eligibility into the base* fields and fills the before/after panels. It then starts a looping
 * flash on a heart frame and on the next jewel. EndSelect fills the confirm dialog, and
 * StartCVLesson runs the server call and the effect sequence as two parallel coroutines;
 * EndAnimation and StartResultAnimation finish the result screen. Every later step reads the base*
 * fields, so ShowBaseInfos must run before any of them. A lesson count of 4 is the step whose
 * results show the rarity going up one, with a class-up view when rarity is above 1.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using fentaNor;
using Data;
using DG.Tweening;
using Effect;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using V2Load;

public class CVLessonManager : MonoBehaviour
{
    public CardListDirector _CardListDirector;

    public DormitoryEffectManager _DormitoryEffectManager;

    public GameObject DEffectManager;

    /// <summary>
    /// Fully opaque white; StopAnimation restores both flashing images to this so a killed sequence
    /// does not leave them half faded.
    /// </summary>
    private Color ColorOn = new Color(1f, 1f, 1f, 1f);

    /// <summary>
    /// Transparent white; each flash cycle starts from this.
    /// </summary>
    private Color ColorOff = new Color(1f, 1f, 1f, 0f);

    public GameObject[] HeartFrames;

    public GameObject[] Jewels;

    public GameObject[] Hearts_max;

    public Image[] Hearts;

    public Image[] HeartFrameImages;

    public Image[] JewelImages;

    /// <summary>
    /// Set by StartAnimation and reused by StopAnimation; stays null until the first ShowBaseInfos.
    /// </summary>
    private Image FlashHeartFrame;

    private Image FlashJewel;

    public Text UpperctBeforeText;

    public Text UpperctAfterText;

    public Text SkillBeforeText;

    public Text SkillAfterText;

    public Text VoiceText;

    public Text VoiceAfterText;

    public Text ActText;

    public Text ActAfterText;

    public Text SenseText;

    public Text SenseAfterText;

    public Text NameText;

    public Text CardNameText;

    public Text Item1Text;

    public Text Item2Text;

    public Text Item3Text;

    public Text Item1PosText;

    public Text Item2PosText;

    public Text Item3PosText;

    public GameObject ParamsAfter;

    public GameObject ShowArea;

    public GameObject ResultFrame;

    public GameObject ResultChara;

    public Button OKButton;

    public ImageChange _ImageChange;

    public GameObject ConfirmCard;

    public GameObject ConfirmCardAfter;

    public Image ConfirmClassupCardImage;

    public GameObject[] ClassupRarityStars;

    public Image ClassupCardFrame;

    public GameObject HidingImage;

    public GameObject Alert;

    public Image ConfirmRarityFrame;

    public Sprite[] rarityFrames;

    public GameObject[] RarityStars;

    public BaseCard _CVLessonBaseCard;

    public GameObject[] ResultHeartFrames;

    public GameObject[] ResultJewels;

    public GameObject[] ResultHearts_max;

    public Image[] ResultHearts;

    public Text ResultUpperctBeforeText;

    public Text ResultUpperctAfterText;

    public Text ResultSkillBeforeText;

    public Text ResultSkillAfterText;

    public Text ResultVoiceText;

    public Text ResultVoiceAfterText;

    public Text ResultActText;

    public Text ResultActAfterText;

    public Text ResultSenseText;

    public Text ResultSenseAfterText;

    public Text ResultNameText;

    public Text ResultCardNameText;

    /// <summary>
    /// Snapshot of the selected card taken in ShowBaseInfos; the dialog, lesson coroutines and
    /// result animation all read these values rather than asking again.
    /// </summary>
    private int baseUID;

    private int baseCID;

    private int baseRarity;

    private int baseCVCount;

    private int baseSkillLevel;

    private int baseVoice;

    private int baseAct;

    private int baseSense;

    private int baseIntimacy;

    /// <summary>
    /// Post-lesson parameters computed in ShowAfterCVLessonInfo and passed on later by
    /// StartResultAnimation.
    /// </summary>
    private int baseVoiceAfter;

    private int baseActAfter;

    private int baseSenseAfter;

    /// <summary>
    /// True only when the card's FlagCVLesson entry equals 1; it decides whether OKButton can be
    /// pressed.
    /// </summary>
    private bool canCVLesson;

    /// <summary>
    /// Set true by the first StartAnimation and never cleared here, so every later ShowBaseInfos
    /// kills the previous flash sequence first.
    /// </summary>
    private bool animated;

    /// <summary>
    /// Item IDs whose icon sprites have already been requested, so showing the same requirements
    /// again does not reload them.
    /// </summary>
    private List<int> LoadedIDs;

    public Transform Anm;

    public Transform InitDEM;

    public Transform Squares;

    public Transform ResultAmMask;

    public GameObject[] itemIcon;

    public Image[] ItemRarityFrames;

    public Image[] ItemImages;

    public Image CVLessonCharaImage;

    public Image ClassupCharaImage;

    public Image ResultCharaImage;

    public Sprite[] ItemRaritySprite;

    /// <summary>
    /// needItemID, needItemNum and possessItemNum are parallel three-slot arrays; an ID of 0 marks
    /// an empty slot.
    /// </summary>
    private int[] needItemID = new int[3];

    private int[] needItemNum = new int[3];

    private int[] possessItemNum = new int[3];

    private UnityAction Callback;

    public CharaMove _Charamove;

    /// <summary>
    /// Animation file name chosen in StartCVLessonAnimation and used by EndAnimation.
    /// </summary>
    private string fileName;

    /// <summary>
    /// IDs of cards that have already been through class-up; EndSelect uses it to choose between
    /// the alert and the hidden preview.
    /// </summary>
    private List<int> ClassUpCardIDs;

    public GameObject UP;

    /// <summary>
    /// pos1 centres the single confirm card, and pos2 shifts it left to make room for the class-up
    /// card beside it.
    /// </summary>
    private Vector3 pos1 = new Vector3(0f, 30f, 0f);

    private Vector3 pos2 = new Vector3(-170f, 30f, 0f);

    public CVLessonResultAnimation _CVLessonResultAnimation;

    public Image DetailImage;

    public GameObject ItemDetail;

    public Text DetailNameText;

    public Text DetailText;

    public Text DetailPossessText;

    public TmpCurtain _tmpCurtain;

    private Sequence seq;

    /// <summary>
    /// Colour for an item count the player can cover; a shortfall is shown in gray.
    /// </summary>
    private Color Pink = new Color(1f, 0.2f, 0.5f, 1f);

    private TotalDataTake TakeData;

    private APICall Caller;

    private void Start()
    {
        TakeData = SingletonMonoBehaviour<TotalDataManager>.Instance.TakeData;
        Caller = SingletonMonoBehaviour<TotalDataManager>.Instance.CallAPI;
        LoadedIDs = new List<int>();
        ClassUpCardIDs = new List<int>();
        int num = TakeData.TakeInt("PlayerCardInfo", "ClassUpCardIDCount");
        for (int i = 0; i < num; i++)
        {
            ClassUpCardIDs.Add(TakeData.TakeInt("PlayerCardInfo", "ClassUpCardID", i.ToString()));
        }
    }

    /// <summary>
    /// Entry point when a card is picked: stores its values, draws hearts, jewels, stats and item
    /// requirements, computes the after values and enables OK only for eligible cards.
    /// </summary>
    public void ShowBaseInfos(int uid, int cid, int rarity, int cvCount, int skillLevel, int voice, int act, int sense, int intimacy)
    {
        // Kill the previous flash first, because StartAnimation below reassigns FlashHeartFrame
        // and FlashJewel.
        if (animated)
        {
            StopAnimation();
        }
        ShowArea.SetActive(value: true);
        _CVLessonBaseCard.ShowInfo(rarity, 0, _CardListDirector.UIDini.IndexOf(uid));
        baseUID = uid;
        baseCID = cid;
        baseRarity = rarity;
        baseCVCount = cvCount;
        baseSkillLevel = skillLevel;
        baseVoice = voice;
        baseAct = act;
        baseSense = sense;
        baseIntimacy = intimacy;
        NameText.text = TakeData.Take("CharaTableDataByCardUID", "CharacterName", null, uid.ToString());
        CardNameText.text = TakeData.Take("CardTableData", "CardName", cid.ToString());
        // One heart frame per rarity level out of five slots, so rarity must lie in 1..5.
        for (int i = 0; i < rarity; i++)
        {
            HeartFrames[i].SetActive(value: true);
        }
        for (int j = rarity; j < 5; j++)
        {
            HeartFrames[j].SetActive(value: false);
        }
        // Each 1000 intimacy fills one heart. Example: intimacy 2350 at rarity 3 gives hearts 0
        // and 1 maxed, heart 2 filled to 0.35, and no remaining empty hearts.
        for (int k = 0; k < intimacy / 1000; k++)
        {
            Hearts[k].fillAmount = 0f;
            Hearts_max[k].SetActive(value: true);
        }
        // Skipped when intimacy already fills every shown heart, which also keeps the index inside
        // the rarity range.
        if (intimacy / 1000 < rarity)
        {
            Hearts[intimacy / 1000].fillAmount = (float)(intimacy % 1000) / 1000f;
            Hearts_max[intimacy / 1000].SetActive(value: false);
        }
        for (int l = intimacy / 1000 + 1; l < rarity; l++)
        {
            Hearts[l].fillAmount = 0f;
            Hearts_max[l].SetActive(value: false);
        }
        // Jewels show the lesson count out of five slots.
        for (int m = 0; m < cvCount; m++)
        {
            Jewels[m].SetActive(value: true);
        }
        for (int n = cvCount; n < 5; n++)
        {
            Jewels[n].SetActive(value: false);
        }
        // The displayed upper limit is rarity times 20, e.g. 60 at rarity 3.
        UpperctBeforeText.text = rarity * 20 + "";
        SkillBeforeText.text = skillLevel.ToString();
        VoiceText.text = voice.ToString();
        ActText.text = act.ToString();
        SenseText.text = sense.ToString();
        needItemID[0] = TakeData.TakeInt("CVLessonCheckInfo", "Item1ID", uid.ToString());
        needItemID[1] = TakeData.TakeInt("CVLessonCheckInfo", "Item2ID", uid.ToString());
        needItemID[2] = TakeData.TakeInt("CVLessonCheckInfo", "Item3ID", uid.ToString());
        needItemNum[0] = TakeData.TakeInt("CVLessonCheckInfo", "Item1Count", uid.ToString());
        needItemNum[1] = TakeData.TakeInt("CVLessonCheckInfo", "Item2Count", uid.ToString());
        needItemNum[2] = TakeData.TakeInt("CVLessonCheckInfo", "Item3Count", uid.ToString());
        possessItemNum[0] = TakeData.TakeInt("ItemInfo", "PossessionCount", needItemID[0].ToString());
        possessItemNum[1] = TakeData.TakeInt("ItemInfo", "PossessionCount", needItemID[1].ToString());
        possessItemNum[2] = TakeData.TakeInt("ItemInfo", "PossessionCount", needItemID[2].ToString());
        LoadCVLessonItemSprite(needItemID);
        Item1Text.text = "×" + needItemNum[0];
        Item2Text.text = "×" + needItemNum[1];
        Item3Text.text = "×" + needItemNum[2];
        // Gray marks a required count above what the player owns; an exact match counts as enough.
        Item1Text.color = ((needItemNum[0] > possessItemNum[0]) ? Color.gray : Pink);
        Item2Text.color = ((needItemNum[1] > possessItemNum[1]) ? Color.gray : Pink);
        Item3Text.color = ((needItemNum[2] > possessItemNum[2]) ? Color.gray : Pink);
        // Counts above 99 are capped as "99+" to fit the slot.
        Item1PosText.text = (possessItemNum[0] > 99) ? "99+" : possessItemNum[0].ToString();
        Item2PosText.text = ((possessItemNum[1] > 99) ? "99+" : possessItemNum[1].ToString());
        Item3PosText.text = ((possessItemNum[2] > 99) ? "99+" : possessItemNum[2].ToString());
        canCVLesson = ((TakeData.TakeInt("CVLessonCheckInfo", "FlagCVLesson", uid.ToString()) == 1) ? true : false);
        // Must run after the base fields above are set; it also starts the flash animation.
        ShowAfterCVLessonInfo();
        ParamsAfter.SetActive(value: true);
        OKButton.interactable = canCVLesson;
    }

    /// <summary>
    /// Requests icons only for non-empty, not yet requested IDs, then fills the slots in
    /// OnEndLoadSprites.
    /// </summary>
    private void LoadCVLessonItemSprite(int[] ids)
    {
        List<string> list = new List<string>();
        foreach (int id in ids)
        {
            if (id != 0 && !LoadedIDs.Contains(id))
            {
                LoadedIDs.Add(id);
                list.Add("item_icon_illust_" + id);
            }
        }
        SingletonMonoBehaviour<V2ResourceManager>.Instance.LoadAllSpritesbyList(0, list, OnEndLoadSprites, true, false);
        // With nothing new to load, the slots are filled straight away from sprites already
        // loaded.
        if (list.Count == 0)
        {
            OnEndLoadSprites();
        }
    }

    /// <summary>
    /// Fills each of the three slots: empty IDs hide the icon, otherwise the sprite, rarity frame
    /// and tint are set.
    /// </summary>
    private void OnEndLoadSprites()
    {
        for (int i = 0; i < 3; i++)
        {
            if (needItemID[i] == 0)
            {
                itemIcon[i].SetActive(value: false);
                continue;
            }
            itemIcon[i].SetActive(value: true);
            ItemImages[i].sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("item_icon_illust_" + needItemID[i], null, false);
            // Item rarity is 1-based, so rarity 1 maps to the first frame sprite.
            ItemRarityFrames[i].sprite = ItemRaritySprite[TakeData.TakeInt("ItemTableData", "Rarity", needItemID[i].ToString()) - 1];
            ItemImages[i].color = ((needItemNum[i] > possessItemNum[i]) ? Color.gray : Color.white);
            ItemRarityFrames[i].color = ((needItemNum[i] > possessItemNum[i]) ? Color.gray : Color.white);
        }
    }

    /// <summary>
    /// num is a slot index 0..2 into the requirements from the last ShowBaseInfos. The possession
    /// line prints the full count, not the "99+" cap.
    /// </summary>
    public void ShowItemDetail(int num, Sprite icon)
    {
        DetailImage.sprite = icon;
        DetailNameText.text = TakeData.Take("ItemTableData", "ItemName", needItemID[num].ToString());
        DetailText.text = TakeData.Take("ItemTableData", "Description", needItemID[num].ToString());
        DetailPossessText.text = "所持数：" + possessItemNum[num];
        ItemDetail.SetActive(value: true);
    }

    /// <summary>
    /// Predicts the result of one more lesson. Skill goes up one, with a cap at 10.
    /// </summary>
    private void ShowAfterCVLessonInfo()
    {
        SkillAfterText.text = ((baseSkillLevel == 10) ? baseSkillLevel.ToString() : (baseSkillLevel + 1).ToString());
        // Each ParamNCVLessonMax is stored times 100, so 250 becomes a factor of 2.5.
        float num = (float)TakeData.TakeInt("CardTableData", "Param1CVLessonMax", baseCID.ToString()) / 100f;
        float num2 = (float)TakeData.TakeInt("CardTableData", "Param2CVLessonMax", baseCID.ToString()) / 100f;
        float num3 = (float)TakeData.TakeInt("CardTableData", "Param3CVLessonMax", baseCID.ToString()) / 100f;
        Debug.Log(TakeData.TakeInt("CardTableData", "Param1CVLessonMax", baseCID.ToString()) + " : " + TakeData.TakeInt("CardTableData", "Param2CVLessonMax", baseCID.ToString()) + " : " + TakeData.TakeInt("CardTableData", "Param3CVLessonMax", baseCID.ToString()));
        // The lessons reach cumulative 14, 31, 51, 74 and 100 parts of the factor. Each step adds
        // the truncated cumulative value minus the previous truncated one, so the five gains add
        // up to exactly (int)(100 × factor). With factor 2.5 the gains are 35, 42, 50, 58 and 65,
        // totalling 250. Counts outside 0..4 leave the after fields untouched.
        switch (baseCVCount)
        {
            case 0:
                UpperctAfterText.text = UpperctBeforeText.text;
                baseVoiceAfter = baseVoice + (int)(14f * num);
                baseActAfter = baseAct + (int)(14f * num2);
                baseSenseAfter = baseSense + (int)(14f * num3);
                VoiceAfterText.text = baseVoiceAfter.ToString();
                ActAfterText.text = baseActAfter.ToString();
                SenseAfterText.text = baseSenseAfter.ToString();
                break;
            case 1:
                UpperctAfterText.text = UpperctBeforeText.text;
                baseVoiceAfter = baseVoice + (int)(31f * num) - (int)(14f * num);
                baseActAfter = baseAct + (int)(31f * num2) - (int)(14f * num2);
                baseSenseAfter = baseSense + (int)(31f * num3) - (int)(14f * num3);
                VoiceAfterText.text = baseVoiceAfter.ToString();
                ActAfterText.text = baseActAfter.ToString();
                SenseAfterText.text = baseSenseAfter.ToString();
                break;
            case 2:
                UpperctAfterText.text = UpperctBeforeText.text;
                baseVoiceAfter = baseVoice + (int)(51f * num) - (int)(31f * num);
                baseActAfter = baseAct + (int)(51f * num2) - (int)(31f * num2);
                baseSenseAfter = baseSense + (int)(51f * num3) - (int)(31f * num3);
                VoiceAfterText.text = baseVoiceAfter.ToString();
                ActAfterText.text = baseActAfter.ToString();
                SenseAfterText.text = baseSenseAfter.ToString();
                break;
            case 3:
                UpperctAfterText.text = UpperctBeforeText.text;
                baseVoiceAfter = baseVoice + (int)(74f * num) - (int)(51f * num);
                baseActAfter = baseAct + (int)(74f * num2) - (int)(51f * num2);
                baseSenseAfter = baseSense + (int)(74f * num3) - (int)(51f * num3);
                VoiceAfterText.text = baseVoiceAfter.ToString();
                ActAfterText.text = baseActAfter.ToString();
                SenseAfterText.text = baseSenseAfter.ToString();
                break;
            case 4:
                // Only the fifth lesson raises the limit, to the next rarity's limit; at rarity 4
                // it becomes 99. Example: rarity 2 goes to 60.
                UpperctAfterText.text = ((baseRarity == 4) ? "99" : ((baseRarity + 1) * 20 + ""));
                baseVoiceAfter = baseVoice + (int)(100f * num) - (int)(74f * num);
                baseActAfter = baseAct + (int)(100f * num2) - (int)(74f * num2);
                baseSenseAfter = baseSense + (int)(100f * num3) - (int)(74f * num3);
                VoiceAfterText.text = baseVoiceAfter.ToString();
                ActAfterText.text = baseActAfter.ToString();
                SenseAfterText.text = baseSenseAfter.ToString();
                break;
        }
        StartAnimation();
    }

    /// <summary>
    /// Flashes the heart frame at index rarity−1 together with the jewel at index cvCount, the one
    /// this lesson would add. cvCount must be 0..4.
    /// </summary>
    private void StartAnimation()
    {
        FlashHeartFrame = HeartFrameImages[baseRarity - 1];
        FlashJewel = JewelImages[baseCVCount];
        Jewels[baseCVCount].SetActive(value: true);
        animated = true;
        // For the fifth lesson, the next heart frame is also shown, empty, to preview the extra
        // heart.
        if (baseCVCount == 4)
        {
            HeartFrames[baseRarity].SetActive(value: true);
            Hearts[baseRarity].fillAmount = 0f;
        }
        FlashHeartFrame.color = ColorOff;
        FlashJewel.color = ColorOff;
        // Each cycle waits 1 s, fades both images in over 0.5 s, waits 0.5 s and fades them out;
        // SetLoops(-1) repeats it until Kill.
        seq = DOTween.Sequence();
        seq.Append(FlashHeartFrame.DOFade(1f, 0.5f).SetDelay(1f));
        seq.Join(FlashJewel.DOFade(1f, 0.5f));
        seq.Append(FlashHeartFrame.DOFade(0f, 0.5f).SetDelay(0.5f));
        seq.Join(FlashJewel.DOFade(0f, 0.5f));
        seq.SetLoops(-1);
    }

    /// <summary>
    /// Restore full opacity before killing, because Kill leaves the images at whatever alpha they
    /// had reached.
    /// </summary>
    private void StopAnimation()
    {
        FlashHeartFrame.color = ColorOn;
        FlashJewel.color = ColorOn;
        seq.Kill();
    }

    /// <summary>
    /// Fills the confirm dialog. A fifth lesson on a card above rarity 1 also shows a class-up card
    /// beside the current one.
    /// </summary>
    public void EndSelect()
    {
        if (baseCVCount == 4 && baseRarity != 1)
        {
            ConfirmCardAfter.SetActive(value: true);
            ConfirmCard.transform.localPosition = pos2;
            // The class-up preview is covered until the card appears in ClassUpCardIDs.
            HidingImage.SetActive(!ClassUpCardIDs.Contains(baseCID));
            GameObject[] classupRarityStars = ClassupRarityStars;
            foreach (GameObject gameObject in classupRarityStars)
            {
                gameObject.SetActive(value: false);
            }
            // Both star sets and frames are picked by rarity−1, so baseRarity must be at least 1.
            ClassupRarityStars[baseRarity - 1].SetActive(value: true);
            ClassupCardFrame.sprite = rarityFrames[baseRarity - 1];
            SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("card_icon_" + baseCID + "_class_up", delegate (Sprite obj)
            {
                ConfirmClassupCardImage.sprite = obj;
            }, false);
        }
        else
        {
            ConfirmCardAfter.SetActive(value: false);
            ConfirmCard.transform.localPosition = pos1;
        }
        StartCoroutine(_ImageChange.CVLessonImageChange(baseCID));
        ConfirmRarityFrame.sprite = rarityFrames[baseRarity - 1];
        GameObject[] rarityStars = RarityStars;
        foreach (GameObject gameObject2 in rarityStars)
        {
            gameObject2.SetActive(value: false);
        }
        RarityStars[baseRarity - 1].SetActive(value: true);
        // The alert is shown only for cards that have already been through class-up.
        Alert.SetActive(ClassUpCardIDs.Contains(baseCID));
    }

    /// <summary>
    /// Fills the result panel from the snapshot. The heart bound is baseRarity + baseCVCount/4, and
    /// integer division makes that one extra slot only when the count is 4.
    /// </summary>
    public void ShowCVLessonResultInfo()
    {
        ResultNameText.text = TakeData.Take("CharaTableDataByCardUID", "CharacterName", null, baseUID.ToString());
        ResultCardNameText.text = TakeData.Take("CardTableData", "CardName", baseCID.ToString());
        for (int i = 0; i < baseRarity; i++)
        {
            ResultHeartFrames[i].SetActive(value: true);
        }
        for (int j = baseRarity; j < 5; j++)
        {
            ResultHeartFrames[j].SetActive(value: false);
        }
        for (int k = 0; k < baseIntimacy / 1000; k++)
        {
            ResultHearts[k].fillAmount = 0f;
            ResultHearts_max[k].SetActive(value: true);
        }
        // Example: rarity 2, count 4, intimacy 2500 gives bound 3, so heart 2 is filled to 0.5.
        if (baseIntimacy / 1000 < baseRarity + baseCVCount / 4)
        {
            ResultHearts[baseIntimacy / 1000].fillAmount = (float)(baseIntimacy % 1000) / 1000f;
            ResultHearts_max[baseIntimacy / 1000].SetActive(value: false);
        }
        for (int l = baseIntimacy / 1000 + 1; l < baseRarity + baseCVCount / 4; l++)
        {
            ResultHearts[l].fillAmount = 0f;
            ResultHearts_max[l].SetActive(value: false);
        }
        for (int m = 0; m < baseCVCount; m++)
        {
            ResultJewels[m].SetActive(value: true);
        }
        for (int n = baseCVCount; n < 5; n++)
        {
            ResultJewels[n].SetActive(value: false);
        }
        // Both before and after texts copy the pre-lesson values; the after values reach the
        // result animation separately through StartResultAnimation.
        ResultUpperctBeforeText.text = UpperctBeforeText.text;
        ResultUpperctAfterText.text = UpperctBeforeText.text;
        ResultSkillBeforeText.text = SkillBeforeText.text;
        ResultSkillAfterText.text = SkillBeforeText.text;
        ResultVoiceText.text = VoiceText.text;
        ResultVoiceAfterText.text = VoiceText.text;
        ResultActText.text = ActText.text;
        ResultActAfterText.text = ActText.text;
        ResultSenseText.text = SenseText.text;
        ResultSenseAfterText.text = SenseText.text;
    }

    /// <summary>
    /// Closes the lesson panel and disables OK. baseCVCount still holds the pre-lesson count, so
    /// after a fifth lesson the card is not shown again.
    /// </summary>
    public void UpdateBaseCardInfo()
    {
        ShowArea.SetActive(value: false);
        OKButton.interactable = false;
        if (baseCVCount == 4)
        {
            ShowArea.SetActive(value: false);
        }
        else
        {
            _CardListDirector.ShowCVLessonBaseInfo(baseCID, baseUID);
        }
    }

    /// <summary>
    /// Runs the lesson call and then reloads the card list, one after the other. After a fifth
    /// lesson it also rebuilds ClassUpCardIDs from the reloaded data and, above rarity 1, tells the
    /// list director about the class-up.
    /// </summary>
    private IEnumerator CVLessonCard()
    {
        yield return StartCoroutine(Caller.CallCardCVLessonAPI(baseUID, null));
        yield return StartCoroutine(_CardListDirector.ReloadCardList(baseUID));
        if (baseCVCount == 4)
        {
            ClassUpCardIDs = new List<int>();
            int num = TakeData.TakeInt("PlayerCardInfo", "ClassUpCardIDCount");
            for (int i = 0; i < num; i++)
            {
                ClassUpCardIDs.Add(TakeData.TakeInt("PlayerCardInfo", "ClassUpCardID", i.ToString()));
            }
            if (baseRarity > 1)
            {
                _CardListDirector.OnClassUp(baseUID);
            }
        }
    }

    /// <summary>
    /// Loads the sprites the effect needs behind a curtain, waiting on each callback flag in turn.
    /// It then shows the result panel and starts the effect with EndAnimation as its callback.
    /// </summary>
    private IEnumerator StartCVLessonAnimation()
    {
        _tmpCurtain.ShowCurtain();
        bool isFinisf = false;
        SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("card_illust_" + baseCID, delegate (Sprite obj)
        {
            CVLessonCharaImage.sprite = obj;
            isFinisf = true;
        }, false);
        yield return new WaitUntil(() => isFinisf);
        // The class-up illustration is loaded only when the effect will show the class-up form.
        if (baseCVCount == 4 && baseRarity > 1)
        {
            isFinisf = false;
            SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("card_illust_" + baseCID + "_class_up", delegate (Sprite obj)
            {
                ClassupCharaImage.sprite = obj;
                isFinisf = true;
            }, false);
            yield return new WaitUntil(() => isFinisf);
        }
        bool isFinish = false;
        // At rarity 3 and above a fifth lesson uses the class-up result art. At rarity 1–2 it uses
        // the normal art with the class-up animation file. Other lessons use the normal lesson
        // animation file.
        if (baseCVCount == 4 && baseRarity > 2)
        {
            SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("card_sozai_" + baseCID + "_class_up", delegate (Sprite obj)
            {
                ResultCharaImage.sprite = obj;
                isFinish = true;
            }, false);
            fileName = "dormitory_class_up_chara_" + TakeData.Take("CardTableData", "CharaID", baseCID.ToString()) + "_1";
        }
        else if (baseCVCount == 4 && baseRarity < 3)
        {
            SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("card_sozai_" + baseCID, delegate (Sprite obj)
            {
                ResultCharaImage.sprite = obj;
                isFinish = true;
            }, false);
            fileName = "dormitory_class_up_chara_" + TakeData.Take("CardTableData", "CharaID", baseCID.ToString()) + "_1";
        }
        else
        {
            SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("card_sozai_" + baseCID, delegate (Sprite obj)
            {
                ResultCharaImage.sprite = obj;
                isFinish = true;
            }, false);
            fileName = "dormitory_cvlesson_chara_" + TakeData.Take("CardTableData", "CharaID", baseCID.ToString()) + "_1";
        }
        yield return new WaitUntil(() => isFinish);
        ResultFrame.SetActive(value: true);
        _tmpCurtain.HideCurtain();
        ShowCVLessonResultInfo();
        // The effect object is moved under Anm for the sequence; EndAnimation puts it back under
        // InitDEM.
        DEffectManager.transform.SetParent(Anm);
        _Charamove.ResetCharaPosition();
        UP.SetActive(value: false);
        Callback = delegate
        {
            EndAnimation();
        };
        // Counts the non-empty item slots and takes sprites from that many leading slots, so the
        // count matches only when the filled slots come first.
        int num = 0;
        int[] array = needItemID;
        foreach (int num2 in array)
        {
            if (num2 != 0)
            {
                num++;
            }
        }
        Sprite[] array2 = new Sprite[num];
        for (int j = 0; j < num; j++)
        {
            array2[j] = ItemImages[j].sprite;
        }
        // The second character sprite stays null unless the effect includes the class-up form.
        Sprite[] array3 = new Sprite[2]
        {
            CVLessonCharaImage.sprite,
            null
        };
        if (baseCVCount == 4 && baseRarity > 1)
        {
            array3[1] = ClassupCharaImage.sprite;
        }
        DormitoryEffectManager.ShinkaInfo lessonInfo = new DormitoryEffectManager.ShinkaInfo
        {
            items = array2,
            kyara_fullSprite = array3
        };
        _DormitoryEffectManager.InitShinka(lessonInfo, Callback, baseCVCount == 4 && baseRarity > 1);
        SingletonMonoBehaviour<DormBGMManager>.Instance.PlayBGMFromStart();
    }

    /// <summary>
    /// The two coroutines run side by side: the effect does not wait for the server call or the
    /// list reload, and they do not wait for the effect.
    /// </summary>
    public void StartCVLesson()
    {
        StartCoroutine(StartCVLessonAnimation());
        StartCoroutine(CVLessonCard());
    }

    /// <summary>
    /// Effect callback: moves Squares into the result mask at x 146, returns the effect object to
    /// its start parent, and plays the character move named in fileName.
    /// </summary>
    private void EndAnimation()
    {
        Squares.SetParent(ResultAmMask);
        Squares.transform.localPosition = new Vector3(146f, 0f, 0f);
        DEffectManager.transform.SetParent(InitDEM);
        _Charamove.MoveCharaPosition(fileName, 1);
    }

    /// <summary>
    /// Passes before/after limit, rarity and stat pairs to the result animation. The after limit
    /// follows the rule in ShowAfterCVLessonInfo, e.g. rarity 3 with count 4 gives 80, and rarity
    /// rises by one only on the fifth lesson.
    /// </summary>
    public void StartResultAnimation()
    {
        int afterIntimaacy = ((baseCVCount == 4) ? ((baseRarity == 4) ? 99 : ((baseRarity + 1) * 20)) : (baseRarity * 20));
        int num = ((baseCVCount == 4) ? (baseRarity + 1) : baseRarity);
        int num2 = ((baseSkillLevel == 10) ? 10 : (baseSkillLevel + 1));
        int[] lessonResults = new int[8]
        {
            baseSkillLevel,
            num2,
            baseVoice,
            baseVoiceAfter,
            baseAct,
            baseActAfter,
            baseSense,
            baseSenseAfter
        };
        _CVLessonResultAnimation.StartAnimation(baseRarity * 20, afterIntimaacy, baseRarity, num, lessonResults, baseCVCount);
        if (baseCVCount == 4 && baseRarity > 1)
        {
            // Marks the local copy of the card as class-up at once, matching what the reload in
            // CVLessonCard also brings in.
            _CardListDirector.cardInfo[_CardListDirector.UIDini.IndexOf(baseUID)].CuFlag = 1;
        }
    }

    public void PlayBGMFromStart()
    {
        SingletonMonoBehaviour<DormBGMManager>.Instance.PlayBGMFromStart();
    }

    public int BaseUID()
    {
        return baseUID;
    }
}
