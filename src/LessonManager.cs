/*
 * Runs a lesson screen where a base card gains experience in one of two modes: partner cards
 * picked from a card list, or lesson items of three sizes worth 50, 100 and 400 exp each.
 * ShowBaseInfos must run first. It records the base card, works out its level cap and resets the
 * "SetCardLesson" data to name only that card. Each later change to the item counts or the card
 * selection is written to SetData under "SetCardLesson" keys. Item changes then flow through
 * ChangeUseNum, which refreshes the add limits, the level preview (ChangeBaseInfos) and the piece
 * cost. LessonButtonOnClick builds the confirm view and its alert checkboxes. AlertOKButtonOnClick
 * starts LessonCards, which calls the lesson API, reloads the card list, plays the effect
 * animation and then resets the selection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

using Effect;
using Data;
using V2Load;
using V2Data;
using AudioSystem;

/// <summary>
/// Scene component whose public fields are wired up in the inspector; the rest of its state is the
/// current selection, the base card, and values kept for the result animation.
/// </summary>
public class LessonManager : MonoBehaviour
{
    public CardListDirector _CardListDirector;
    public ImageChange _ImageChange;
    public GameObject ImageStore;
    public GameObject LessonConfirmContent;
    public GameObject AnimationFrame;
    public GameObject PartnerMiddleFrame;
    public GameObject ItemMiddleFrame;
    public GameObject CheckSR;
    public GameObject CheckRaised;
    public GameObject CheckOver;
    /// <summary>
    /// Number of alert checkboxes on the confirm view that are still unchecked. LessonButton is
    /// only made interactable when this is exactly zero.
    /// </summary>
    public int remainAlertNum = 0;
    public ConfirmCheckBox[] _ConfirmCheckBoxes;

    /// <summary>
    /// Exp ceiling for the current selection. Item adds stop once the item total reaches it, the
    /// Max button fills up to it, and card selection switches the rest of the list off when it is
    /// met. Nothing in this class assigns it.
    /// </summary>
    public int remainExp = 0;
    /// <summary>
    /// Item counts chosen so far for each size. Each one stays between 0 and its max*Num
    /// counterpart below.
    /// </summary>
    int smallNum;
    int middleNum;
    int largeNum;
    /// <summary>
    /// Owned item counts for each size, read from LessonSelectionInfo by GetItemPossessions.
    /// </summary>
    int maxSmallNum;
    int maxMiddleNum;
    int maxLargeNum;

    /// <summary>
    /// Gates for OnClickPlusButton. ChangeUseNum sets a gate false once its size runs out or the
    /// exp ceiling is reached.
    /// </summary>
    bool smallCanAdd;
    bool middleCanAdd;
    bool largeCanAdd;
    /// <summary>
    /// Hold-to-repeat state. Update reads these flags, and longTappedItemNo says which size a held
    /// button repeats on.
    /// </summary>
    bool pButtonLongTapped = false;
    bool mButtonLongTapped = false;
    int longTappedItemNo;
    /// <summary>
    /// Frame counter for the hold-to-repeat timing in Update. The End*LongTap methods reset it to
    /// 0.
    /// </summary>
    int span = 0;
    public Text SMaxText;
    public Text MMaxText;
    public Text LMaxText;
    public Text SUseText;
    public Text MUseText;
    public Text LUseText;
    public GameObject[] OuterFrames;
    public Image SIcon;
    public Image MIcon;
    public Image LIcon;
    public Text LessonExpText;
    public GameObject SPiece;
    public GameObject MPiece;
    public GameObject LPiece;
    public Text useSText;
    public Text useMText;
    public Text useLText;

    public Image LessonCharaImage;
    public GameObject DEffectManager;
    public DormitoryEffectManager _DormitoryEffectManager;
    UnityEngine.Events.UnityAction Callback;
    /// <summary>
    /// Local positions for the alert checkboxes. Rows sit at y -80, -130 and -180. The x moves from
    /// -180 (_ori) to -35 (_over) or 40 (_limit) when enough cards are selected that the confirm
    /// grid would overlap the default column.
    /// </summary>
    Vector3 CheckboxPos_1_ori = new Vector3(-180,-80,0);
    Vector3 CheckboxPos_2_ori = new Vector3(-180,-130,0);
    Vector3 CheckboxPos_3_ori = new Vector3(-180,-180,0);
    Vector3 CheckboxPos_1_over = new Vector3(-35,-80,0);
    Vector3 CheckboxPos_2_over = new Vector3(-35,-130,0);
    Vector3 CheckboxPos_1_limit = new Vector3(40,-80,0);
    Vector3 CheckboxPos_2_limit = new Vector3(40,-130,0);

    public CharaMove _Charamove;

    public GameObject ImagePrefab;

    public Button OKButton;
    public Button LessonButton;
    public Button ClearButton;
    public Button ItemTab;

    public Text currentPieceText;
    public Text pieceText;
    public Text usedPieceText;
    public Text ctBeforeText;
    public Text ctAfterText;
    public Text expStatusText;
    public Text SLBeforText;
    public Text SLAfterText;
    public Text percentText;
    public Text NameText;
    public Text CardNameText;
    public Image expGage;
    public Image resultExpGage;


    /// <summary>
    /// Base card values captured by ShowBaseInfos and read again by the preview, the lesson call
    /// and the result animation.
    /// </summary>
    int baseUID;
    int baseCID;
    int baseCarat;
    int baseMaxCarat;
    int baseSkillLevel;
    int LevelExpStatus;
    int LevelExpFromStart;
    int LevelExpToEnd;
    int totalExp;

    /// <summary>
    /// successRate is capped at 100 for display, while successRateSub keeps the raw value so
    /// CheckAlertAppear can detect a rate above 100.
    /// </summary>
    int successRate;
    int successRateSub;

    /// <summary>
    /// True while the card list's unselected cards are switched off through SetRemainsOff, so
    /// SetRemainsOn is only called to undo it.
    /// </summary>
    bool remainsoff = false;

    /// <summary>
    /// Piece balance. Every cost check compares against it, and a negative remainder disables
    /// OKButton.
    /// </summary>
    public int currentPiece = 0;
    /// <summary>
    /// Kept equal to SelectedCardNum.Count by the select, unselect and clear methods. Capped at 20.
    /// </summary>
    int selectCount = 0;
    int unselect;
    public List<int> SelectedCardNum;
    public List<int> SelectedCardsUID;
    /// <summary>
    /// Confirm-view card instances, built in the same order as SelectedCardNum so that index i in
    /// both refers to the same card.
    /// </summary>
    GameObject[] SelectedCardCopy;
    /// <summary>
    /// Flags read from LessonResultInfo after the lesson API. bonusFlag also scales the exp passed
    /// to the result animation.
    /// </summary>
    int bonusFlag = 0;
    int SLUpFlag = 0;
    public bool withPartner = false;
    /// <summary>
    /// ExpAdd holds the latest preview exp from ChangeBaseInfos. ExpAddTmp is its snapshot taken
    /// when the lesson starts, so later resets don't change what the result animation shows.
    /// </summary>
    int ExpAdd;
    int ExpAddTmp;

    /// <summary>
    /// Stat values before and after the lesson, paired up by StartResultAnimation.
    /// </summary>
    int baseVoiceBefore;
    int baseActBefore;
    int baseSenseBefore;
    int baseFeverBefore;
    int baseLuckyBefore;

    int baseVoiceAfter;
    int baseActAfter;
    int baseSenseAfter;
    int baseFeverAfter;
    int baseLuckyAfter;
    int baseSkillAfter;

    public Text ResultctBeforeText;
    public Text ResultctAfterText;
    public Text ResultSkillBeforeText;
    public Text ResultSkillAfterText;
    public Text ResultExpText;
    public Text ResultVoiceText;
    public Text ResultVoiceAfterText;
    public Text ResultActText;
    public Text ResultActAfterText;
    public Text ResultSenseText;
    public Text ResultSenseAfterText;
    public Text ResultNameText;
    public Text ResultCardNameText;
    public Text ResultFeverText;
    public Text ResultFeverAfterText;
    public Text ResultLuckyText;
    public Text ResultLuckyAfterText;

    public GameObject MAX;
    public GameObject NotMAX;

    public Transform Anm;
    public Transform InitDEM;
    public Transform Squares;
    public Transform ResultAmMask;

    public LessonResultAnimation _LessonResultAnimation;
    public Button LessonAgainButton;
    public TmpCurtain _tmpCurtain;

    TotalDataSet SetData;
    TotalDataTake TakeData;

    private void Start()
    {
        // The data handles must be assigned before GetItemPossessions, because that method reads
        // through TakeData.
        SetData = TotalDataManager.Instance.SetData;
        TakeData = TotalDataManager.Instance.TakeData;
        GetItemPossessions();
    }

    /// <summary>
    /// Auto-repeats a held plus or minus button. span rises once per frame, the first repeat fires
    /// when it passes 20 (21 frames in), and the reset to 18 makes later repeats fire every 3
    /// frames. Plus wins if both flags are set.
    /// </summary>
    private void Update()
    {
        if (pButtonLongTapped)
        {
            span++;
            if (span > 20)
            {
                OnClickPlusButton(longTappedItemNo);
                span = 18;
            }
        }
        else if (mButtonLongTapped)
        {
            span++;
            if (span > 20)
            {
                OnClickMinusButton(longTappedItemNo);
                span = 18;
            }
        }

    }

    /// <summary>
    /// Reloads owned counts, clears the chosen counts to zero and refreshes both labels.
    /// LessonCards also calls it in item mode after a lesson.
    /// </summary>
    public void GetItemPossessions()
    {
        maxSmallNum = TakeData.TakeInt("LessonSelectionInfo", "LessonItemCount_1");
        maxMiddleNum = TakeData.TakeInt("LessonSelectionInfo", "LessonItemCount_2");
        maxLargeNum = TakeData.TakeInt("LessonSelectionInfo", "LessonItemCount_3");

        smallNum = 0;
        middleNum = 0;
        largeNum = 0;

        // With nothing chosen yet, a size can be added only if at least one of it is owned.
        smallCanAdd = (maxSmallNum > smallNum) ? true : false;
        middleCanAdd = (maxMiddleNum > middleNum) ? true : false;
        largeCanAdd = (maxLargeNum > largeNum) ? true : false;
        Debug.Log(smallNum + ":max" + maxSmallNum);

        ChangeMaxNum();
        ChangeUseNum();
    }

    public void ChangeMaxNum()
    {
        SMaxText.text = maxSmallNum.ToString();
        MMaxText.text = maxMiddleNum.ToString();
        LMaxText.text = maxLargeNum.ToString();
    }

    /// <summary>
    /// Drops every chosen item and resets the lesson request to just the base card, highlighting
    /// the small-item frame.
    /// </summary>
    public void ClearUseNum()
    {
        smallNum = 0;
        middleNum = 0;
        largeNum = 0;

        // "Clear" is followed straight away by reinstalling the target UID, so the cleared request
        // still names the base card.
        SetData.Install("SetCardLesson", null, "Clear");
        SetData.InstallInt("SetCardLesson", baseUID, "LessonTargetUID");
        ChangeUseNum();
        ChangeShownFrame(0);
    }

    /// <summary>
    /// Recomputes everything that depends on the item counts. The exp total is 50·small +
    /// 100·middle + 400·large, and that total drives the gates, the preview and the piece cost.
    /// </summary>
    public void ChangeUseNum()
    {
        SUseText.text = smallNum.ToString();
        MUseText.text = middleNum.ToString();
        LUseText.text = largeNum.ToString();

        // Once the total reaches remainExp, all three gates close even if items remain. For
        // example, with remainExp 420, one large (400) still allows an add, and adding a small
        // (450) then blocks every size.
        bool overFlg = (((50 * smallNum) + (100 * middleNum) + (400 * largeNum)) >= remainExp);

        smallCanAdd = (smallNum < maxSmallNum && !overFlg);
        middleCanAdd = (middleNum < maxMiddleNum && !overFlg);
        largeCanAdd = (largeNum < maxLargeNum && !overFlg);
        // Item mode passes a success rate of 0, so percentText shows 0% here.
        ChangeBaseInfos((50 * smallNum) + (100 * middleNum) + (400 * largeNum), 0);

        // Only disables. The call to ChangePieceText_ItemUse at the end is what re-enables OK when
        // the exp is positive and the pieces cover it.
        if (smallNum == 0 && middleNum == 0 && largeNum == 0)
        {
            OKButton.interactable = false;
        }

        ClearButton.interactable = (smallNum == 0 && middleNum == 0 && largeNum == 0) ? false : true;
 

        ChangePieceText_ItemUse((50 * smallNum) + (100 * middleNum) + (400 * largeNum));
    }

    /// <summary>
    /// itemNo 0, 1 and 2 mean small, middle and large, and the same number indexes OuterFrames. A
    /// click past a gate changes nothing but still refreshes the display, so held-button repeats at
    /// the limit are harmless.
    /// </summary>
    public void OnClickPlusButton(int itemNo)
    {
        switch (itemNo)
        {
            case 0:
                if (smallCanAdd)
                {
                    smallNum++;
                    SetData.InstallInt("SetCardLesson", smallNum, "LessonResourceItemCount_1");
                    // The sound effect is fetched through a callback, so it plays whenever the
                    // resource arrives, independent of the count update below.
                    V2ResourceManager.Instance.GetObject("tap_small_se", (obj) =>
                    {
                        AudioManager.Instance.PlaySe(obj as AudioClip);
                    });
                }
                break;
            case 1:
                if (middleCanAdd)
                {
                    middleNum++;
                    SetData.InstallInt("SetCardLesson", middleNum, "LessonResourceItemCount_2");
                    V2ResourceManager.Instance.GetObject("tap_small_se", (obj) =>
                    {
                        AudioManager.Instance.PlaySe(obj as AudioClip);
                    });
                }
                break;
            case 2:
                if (largeCanAdd)
                {
                    largeNum++;
                    SetData.InstallInt("SetCardLesson", largeNum, "LessonResourceItemCount_3");
                    V2ResourceManager.Instance.GetObject("tap_small_se", (obj) =>
                    {
                        AudioManager.Instance.PlaySe(obj as AudioClip);
                    });
                }
                break;
        }
        ChangeUseNum();
        ChangeShownFrame(itemNo);
    }

    /// <summary>
    /// Starts a hold on a plus button. span is not reset here, since EndPButtonLongTap already
    /// leaves it at 0.
    /// </summary>
    public void BeginPButtonLongTap(int itemNo)
    {
        pButtonLongTapped = true;
        longTappedItemNo = itemNo;
    }

    public void EndPButtonLongTap()
    {
        pButtonLongTapped = false;
        span = 0;
    }
    public void BeginMButtonLongTap(int itemNo)
    {
        mButtonLongTapped = true;
        longTappedItemNo = itemNo;
    }

    public void EndMButtonLongTap()
    {
        mButtonLongTapped = false;
        span = 0;
    }

    /// <summary>
    /// Mirror of OnClickPlusButton with a floor of 0 instead of the gates. Lowering a count reopens
    /// the gates through ChangeUseNum.
    /// </summary>
    public void OnClickMinusButton(int itemNo)
    {
        switch (itemNo)
        {
            case 0:
                if (smallNum > 0)
                {
                    smallNum--;
                    SetData.InstallInt("SetCardLesson", smallNum, "LessonResourceItemCount_1");
                    V2ResourceManager.Instance.GetObject("tap_small_se", (obj) =>
                    {
                        AudioManager.Instance.PlaySe(obj as AudioClip);
                    });
                }
                break;
            case 1:
                if (middleNum > 0)
                {
                    middleNum--;
                    SetData.InstallInt("SetCardLesson", middleNum, "LessonResourceItemCount_2");
                    V2ResourceManager.Instance.GetObject("tap_small_se", (obj) =>
                    {
                        AudioManager.Instance.PlaySe(obj as AudioClip);
                    });
                }
                break;
            case 2:
                if (largeNum > 0)
                {
                    largeNum--;
                    SetData.InstallInt("SetCardLesson", largeNum, "LessonResourceItemCount_3");
                    V2ResourceManager.Instance.GetObject("tap_small_se", (obj) =>
                    {
                        AudioManager.Instance.PlaySe(obj as AudioClip);
                    });
                }
                break;
        }
        ChangeUseNum();
        ChangeShownFrame(itemNo);
    }

    /// <summary>
    /// Fills one size toward the exp ceiling. remain is the exp still missing, and when it is 0 or
    /// less only the highlighted frame changes.
    /// </summary>
    public void OnClickMaxButton(int itemNo)
    {
        int remain = remainExp - (50 * smallNum) - (100 * middleNum) - (400 * largeNum);
        if(remain > 0)
        {
            switch (itemNo)
            {
                case 0:
                    // If every remaining owned item fits within remain, all of them are added;
                    // otherwise the ceiling of remain/50 is added, so the total just reaches or
                    // passes remainExp. Example: remain 1000 with 30 smalls left adds 20. Because
                    // 50·left > remain in that branch, the ceiling never exceeds the items left.
                    smallNum += ((50 * (maxSmallNum - smallNum)) <= remain ? (maxSmallNum - smallNum) : ((remain % 50 == 0 ? remain / 50 : remain / 50 + 1)));
                    SetData.InstallInt("SetCardLesson", smallNum, "LessonResourceItemCount_1");
                    break;
                case 1:
                    // Same rule in steps of 100. Example: remain 130 with 5 middles left gives 130
                    // % 100 = 30, so 130/100 + 1 = 2 are added, for a total of 200 ≥ 130.
                    middleNum += ((100 * (maxMiddleNum - middleNum)) <= remain ? (maxMiddleNum - middleNum) : ((remain % 100 == 0 ? remain / 100 : remain / 100 + 1)));
                    SetData.InstallInt("SetCardLesson", middleNum, "LessonResourceItemCount_2");
                    break;
                case 2:
                    largeNum += ((400 * (maxLargeNum - largeNum)) <= remain ? (maxLargeNum - largeNum) : ((remain % 400 == 0 ? remain / 400 : remain / 400 + 1)));
                    SetData.InstallInt("SetCardLesson", largeNum, "LessonResourceItemCount_3");
                    break;
            }
            ChangeUseNum();
        }
        ChangeShownFrame(itemNo);
    }

    /// <summary>
    /// Greedy pick that aims at remainexp, trying large items first, then middle, then small. Each
    /// step is undone and its loop stopped if the piece cost (exp·8/10) would exceed currentPiece.
    /// All counts restart from zero.
    /// </summary>
    public void AutoLessonItemSelect(int remainexp)
    {
        smallNum = 0;
        middleNum = 0;
        largeNum = 0;
        int exp = 0;

        for (int i = 0; i < maxLargeNum; i++)
        {
            // Large items stop early once the remaining gap is 300 or less and the owned smalls
            // and middles could cover it. Example: target 950 with 3 large, 5 middle and 10 small
            // gives 400, then 800, then stops (gap 150 ≤ 300 and 500 + 500 ≥ 150).
            if (exp >= remainexp || (remainexp - exp <= 300 && maxSmallNum * 50 + maxMiddleNum * 100 >= remainexp - exp))
            {
                break;
            }
            exp += 400;
            largeNum++;
            if ((exp * 8) / 10 > currentPiece)
            {
                exp -= 400;
                largeNum--;
                break;
            }
        }

        for (int i = 0; i < maxMiddleNum; i++)
        {
            // Middles stop when the gap is 50 or less and a small exists. Continuing the example,
            // one middle brings the total to 900, the gap of 50 then stops the loop, and one small
            // finishes at exactly 950 (cost 760 pieces).
            if (exp >= remainexp || (remainexp - exp <= 50 && maxSmallNum > 0 ))
            {
                break;
            }
            exp += 100;
            middleNum++;
            if ((exp * 8) / 10 > currentPiece)
            {
                exp -= 100;
                middleNum--;
                break;
            }
        }

        for (int i = 0; i < maxSmallNum; i++)
        {
            if (exp >= remainexp)
            {
                break;
            }
            exp += 50;
            smallNum++;
            if ((exp * 8) / 10 > currentPiece)
            {
                exp -= 50;
                smallNum--;
                break;
            }
        }

        SetData.InstallInt("SetCardLesson", smallNum, "LessonResourceItemCount_1");
        SetData.InstallInt("SetCardLesson", middleNum, "LessonResourceItemCount_2");
        SetData.InstallInt("SetCardLesson", largeNum, "LessonResourceItemCount_3");
        ChangeUseNum();
    }

    /// <summary>
    /// Exactly one outline is shown: every frame is hidden first, then the one for itemNo is shown.
    /// </summary>
    public void ChangeShownFrame(int itemNo)
    {
        foreach (GameObject f in OuterFrames)
        {
            f.SetActive(false);
        }
        OuterFrames[itemNo].SetActive(true);
    }

    /// <summary>
    /// Returns a fresh array ordered small, middle, large, so callers cannot change the counts
    /// through it.
    /// </summary>
    public int[] SelectedItemNum()
    {
        int[] temp ={ smallNum, middleNum, largeNum };
        return temp;
    }

    /// <summary>
    /// Adds a card, given as an index into the card list director's arrays, unless 20 are already
    /// chosen. The list frame shows its 1-based order of selection.
    /// </summary>
    public void LessonCardSelect(int thisCard)
    {
        if (selectCount < 20)
        {
            
            SelectedCardNum.Add(thisCard);
            SetData.InstallInt("SetCardLesson", (int)_CardListDirector.UIDini[thisCard], "AddLessonTrainingUID");
            selectCount++;
            _CardListDirector.SetSelectFrame(thisCard, selectCount);
            if (selectCount > 0)
            {
                OKButton.interactable = true;
                ClearButton.interactable = true;
            }
            // At the cap of 20, the remaining cards in the list are switched off so no more can be
            // tapped.
            if (selectCount == 20)
            {
                _CardListDirector.SetRemainsOff(SelectedCardNum);
                remainsoff = true;
            }
            _CardListDirector.LessonExpPointCalc(SelectedCardNum);
            // Reads ExpAdd and successRate, which only ChangeBaseInfos assigns in this class,
            // right after LessonExpPointCalc runs. Once the ceiling is met at 100%, the remaining
            // cards are switched off as at the cap.
            if (ExpAdd >= remainExp && successRate == 100 && !remainsoff)
            {
                _CardListDirector.SetRemainsOff(SelectedCardNum);
                remainsoff = true;
            }
            ChangePieceText();
        }
    }

    /// <summary>
    /// Removes a card. An index that is not selected returns with no change.
    /// </summary>
    public void LessonCardUnselect(int thisCard)
    {
        unselect = SelectedCardNum.IndexOf(thisCard);
        if (unselect == -1)
        {
            return;
        }
        else
        {
            _CardListDirector.SetSelectFrame(thisCard, 0);
            SelectedCardNum.Remove(thisCard);
            SetData.InstallInt("SetCardLesson", (int)_CardListDirector.UIDini[thisCard], "RemoveLessonTrainingUID");
            // Passes the removed position so that the cards after it can be renumbered.
            _CardListDirector.ChangeSelectNumFrames(unselect, SelectedCardNum);
            // Any removal drops below both the cap and the target condition, so cards switched off
            // earlier are switched back on.
            if (remainsoff)
            {
                _CardListDirector.SetRemainsOn();
                remainsoff = false;
            }
            selectCount--;
            if (selectCount == 0)
            {
                OKButton.interactable = false;
                ClearButton.interactable = false;
            }
            _CardListDirector.LessonExpPointCalc(SelectedCardNum);
            ChangePieceText();
        }
    }

    /// <summary>
    /// Clears the frame of each selected card, turns the list back on and resets the request to
    /// just the base card. Then it recomputes so the preview and the piece text go back to zero
    /// use.
    /// </summary>
    public void LessonClearButtonOnClick()
    {
        for (int i = 0; i < selectCount; i++)
        {
            _CardListDirector.SetSelectFrame(SelectedCardNum[i], 0);
        }
        if (remainsoff)
        {
            _CardListDirector.SetRemainsOn();
            remainsoff = false;
        }
        SelectedCardNum.Clear();
        selectCount = 0;
        OKButton.interactable = false;
        ClearButton.interactable = false;
        SetData.Install("SetCardLesson", null, "Clear");
        SetData.InstallInt("SetCardLesson", baseUID, "LessonTargetUID");
        _CardListDirector.LessonExpPointCalc(SelectedCardNum);
        ChangePieceText();
    }
    /// <summary>
    /// Builds the confirm view. Partner mode shows an icon per chosen card and the alert
    /// checkboxes. Item mode shows one icon per item size in use, with no alerts.
    /// </summary>
    public void LessonButtonOnClick()
    {
        
        if (withPartner)
        {
            PartnerMiddleFrame.SetActive(true);
            ItemMiddleFrame.SetActive(false);

            // Earlier confirm icons are destroyed, and Unity removes them at the end of the frame,
            // so the new copies are appended after them until then.
            foreach (Transform n in LessonConfirmContent.transform)
            {
                Destroy(n.gameObject);
            }
            SelectedCardCopy = new GameObject[selectCount];

            for (int i = 0; i < selectCount; i++)
            {
                SelectedCardCopy[i] = Instantiate(ImagePrefab, LessonConfirmContent.transform);
                // A CuFlag of 1 selects the "_class_up" icon variant, the same rule SwitchCUImage
                // applies later.
                if (_CardListDirector.cardInfo[SelectedCardNum[i]].CuFlag == 1)
                {
                    SelectedCardCopy[i].GetComponent<Image>().sprite = V2ResourceManager.Instance.GetSprite(
                        "card_icon_" + _CardListDirector.CIDini[SelectedCardNum[i]] + "_class_up");
                }
                else
                {
                    SelectedCardCopy[i].GetComponent<Image>().sprite = V2ResourceManager.Instance.GetSprite(
                        "card_icon_" + _CardListDirector.CIDini[SelectedCardNum[i]]);
                }

                // In sort modes 0, 4, 7, 8, 9 and 13 the caption under each icon is text from
                // ConfirmBottomText; in every other mode it is the number from ConfirmBottomNum.
                if (_CardListDirector.currentSort == 0 ||
                    _CardListDirector.currentSort == 4 ||
                    _CardListDirector.currentSort == 7 ||
                    _CardListDirector.currentSort == 8 ||
                    _CardListDirector.currentSort == 9 ||
                    _CardListDirector.currentSort == 13)
                {
                    SelectedCardCopy[i].GetComponent<ChosenCard>().ShowInfo(
                        _CardListDirector.cardInfo[SelectedCardNum[i]].Rarity,
                        _CardListDirector.cardInfo[SelectedCardNum[i]].Element,
                        0, -1,
                        _CardListDirector.ConfirmBottomText(SelectedCardNum[i]),
                        SelectedCardNum[i]
                        );
                }
                else
                {
                    SelectedCardCopy[i].GetComponent<ChosenCard>().ShowInfo(
                        _CardListDirector.cardInfo[SelectedCardNum[i]].Rarity,
                        _CardListDirector.cardInfo[SelectedCardNum[i]].Element,
                        0, -1,
                        _CardListDirector.ConfirmBottomNum(SelectedCardNum[i]),
                        SelectedCardNum[i]
                        );
                }

            }
            CheckAlertAppear();
            // Every alert checkbox shown must be checked through ChangeRemainAlertNum before the
            // lesson can start.
            LessonButton.interactable = (remainAlertNum == 0 ? true : false);
        }
        else
        {
            if (smallNum > 0)
            {
                SPiece.SetActive(true);
                useSText.text = "×" + smallNum;
            }
            else
            {
                SPiece.SetActive(false);
            }
            if (middleNum > 0)
            {
                MPiece.SetActive(true);
                useMText.text = "×" + middleNum;
            }
            else
            {
                MPiece.SetActive(false);
            }
            if (largeNum > 0)
            {
                LPiece.SetActive(true);
                useLText.text = "×" + largeNum;
            }
            else
            {
                LPiece.SetActive(false);
            }
            // Only the sizes with a count above zero are shown, and they are centered by count.
            AdjustItemIconPosition((smallNum > 0), (middleNum > 0), (largeNum > 0));
            PartnerMiddleFrame.SetActive(false);
            ItemMiddleFrame.SetActive(true);
            CheckSR.SetActive(false);
            CheckRaised.SetActive(false);
            CheckOver.SetActive(false);
            LessonButton.interactable = true;
        }

    }
    /// <summary>
    /// Swaps one confirm icon between its normal and class-up sprite. It does nothing unless the
    /// confirm copies still match the current selection count.
    /// </summary>
    public void SwitchCUImage(int thiscard, int flag)
    {
        if (selectCount != SelectedCardCopy.Length)
        {
            return;
        }
        else
        {
            for (int i = 0; i < SelectedCardCopy.Length; i++)
            {
                // Copy i and SelectedCardNum[i] refer to the same card because LessonButtonOnClick
                // builds the copies in selection order.
                if (SelectedCardCopy[i].GetComponent<ChosenCard>().thisCard == thiscard)
                {
                    if (flag == 1)
                    {
                        SelectedCardCopy[i].GetComponent<Image>().sprite = V2ResourceManager.Instance.GetSprite(
                            "card_icon_" + _CardListDirector.CIDini[SelectedCardNum[i]] + "_class_up");
                    }
                    else
                    {
                        SelectedCardCopy[i].GetComponent<Image>().sprite = V2ResourceManager.Instance.GetSprite(
                            "card_icon_" + _CardListDirector.CIDini[SelectedCardNum[i]]);
                    }
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Lays out the visible item icons on y = 30: three at x -200, 0 and 200, two at -100 and 100,
    /// one at 0. If none is visible, nothing is moved.
    /// </summary>
    private void AdjustItemIconPosition(bool i_1, bool i_2, bool i_3)
    {
        if (i_1 && i_2 && i_3)
        {
            SPiece.transform.localPosition = new Vector3(-200, 30, 0);
            MPiece.transform.localPosition = new Vector3(0, 30, 0);
            LPiece.transform.localPosition = new Vector3(200, 30, 0);
        }
        else if (i_1 && i_2 && !i_3)
        {
            SPiece.transform.localPosition = new Vector3(-100, 30, 0);
            MPiece.transform.localPosition = new Vector3(100, 30, 0);
        }
        else if (i_1 && !i_2 && i_3)
        {
            SPiece.transform.localPosition = new Vector3(-100, 30, 0);
            LPiece.transform.localPosition = new Vector3(100, 30, 0);
        }
        else if (!i_1 && i_2 && i_3)
        {
            MPiece.transform.localPosition = new Vector3(-100, 30, 0);
            LPiece.transform.localPosition = new Vector3(100, 30, 0);
        }
        else if (i_1 && !i_2 && !i_3)
        {
            SPiece.transform.localPosition = new Vector3(0, 30, 0);
        }
        else if (!i_1 && i_2 && !i_3)
        {
            MPiece.transform.localPosition = new Vector3(0, 30, 0);
        }
        else if (!i_1 && !i_2 && i_3)
        {
            LPiece.transform.localPosition = new Vector3(0, 30, 0);
        }
    }

    /// <summary>
    /// Packs three alerts into decimal digits: the rarity alert in the ones, the raised alert in
    /// the tens, and a success rate over 100 in the hundreds. Each case shows the matching
    /// checkboxes unchecked and sets remainAlertNum to how many there are.
    /// </summary>
    private void CheckAlertAppear()
    {
        int temp = 0;
        int tempMaxed = (successRateSub > 100) ? 100 : 0;
        temp = _CardListDirector.RarityAlertAppear(SelectedCardNum)
             + (_CardListDirector.RaisedAlertAppear(SelectedCardNum) * 10)
             + tempMaxed;

        // Any sum not listed falls into default, which leaves the checkboxes and remainAlertNum as
        // they were.
        switch (temp)
        {
            case 0:
                CheckSR.SetActive(false);
                CheckRaised.SetActive(false);
                CheckOver.SetActive(false);
                remainAlertNum = 0;
                LessonButton.interactable = true;
                break;
            case 1:
                CheckSR.SetActive(true);
                CheckRaised.SetActive(false);
                CheckOver.SetActive(false);
                _ConfirmCheckBoxes[0].Uncheck();
                remainAlertNum = 1;
                // Position depends on how many card rows fill the confirm view. For example, 5
                // cards give _1_ori, 15 give _2_ori, 19 give _2_over and 20 give _2_limit.
                CheckSR.transform.localPosition = (selectCount < 11 ? CheckboxPos_1_ori :
                                                  (selectCount < 18 ? CheckboxPos_2_ori :
                                                  (selectCount < 20 ? CheckboxPos_2_over : CheckboxPos_2_limit)));
                break;
            case 10:
                CheckSR.SetActive(false);
                CheckRaised.SetActive(true);
                CheckOver.SetActive(false);
                _ConfirmCheckBoxes[1].Uncheck();
                remainAlertNum = 1;
                CheckRaised.transform.localPosition = (selectCount < 11 ? CheckboxPos_1_ori :
                                                  (selectCount < 18 ? CheckboxPos_2_ori :
                                                  (selectCount < 20 ? CheckboxPos_2_over : CheckboxPos_2_limit)));
                break;
            case 11:
                CheckSR.SetActive(true);
                CheckRaised.SetActive(true);
                CheckOver.SetActive(false);
                _ConfirmCheckBoxes[0].Uncheck();
                _ConfirmCheckBoxes[1].Uncheck();
                remainAlertNum = 2;
                // With two alerts shown, the first uses row 1 and the second row 2, shifting right
                // from 18 cards.
                CheckSR.transform.localPosition = (selectCount < 18 ? CheckboxPos_1_ori :
                                                  (selectCount < 20 ? CheckboxPos_1_over : CheckboxPos_1_limit));
                CheckRaised.transform.localPosition = (selectCount < 18 ? CheckboxPos_2_ori :
                                                  (selectCount < 20 ? CheckboxPos_2_over : CheckboxPos_2_limit));
                break;
            case 100:
                CheckSR.SetActive(false);
                CheckRaised.SetActive(false);
                CheckOver.SetActive(true);
                _ConfirmCheckBoxes[2].Uncheck();
                remainAlertNum = 1;
                // The over alert moves down a row as the selection grows and never shifts right:
                // row 1 below 11 cards, row 2 below 18, row 3 otherwise.
                CheckOver.transform.localPosition = (selectCount < 11 ? CheckboxPos_1_ori :
                                                  (selectCount < 18 ? CheckboxPos_2_ori : CheckboxPos_3_ori));
                break;
            case 101:
                CheckSR.SetActive(true);
                CheckRaised.SetActive(false);
                CheckOver.SetActive(true);
                _ConfirmCheckBoxes[0].Uncheck();
                _ConfirmCheckBoxes[2].Uncheck();
                remainAlertNum = 2;
                CheckSR.transform.localPosition = (selectCount < 18 ? CheckboxPos_1_ori :
                                                   CheckboxPos_2_limit);
                CheckOver.transform.localPosition = (selectCount < 18 ? CheckboxPos_2_ori : CheckboxPos_3_ori);
                break;
            case 110:
                CheckSR.SetActive(false);
                CheckRaised.SetActive(true);
                CheckOver.SetActive(true);
                _ConfirmCheckBoxes[1].Uncheck();
                _ConfirmCheckBoxes[2].Uncheck();
                remainAlertNum = 2;
                CheckRaised.transform.localPosition = (selectCount < 18 ? CheckboxPos_1_ori :
                                                       CheckboxPos_2_limit);
                CheckOver.transform.localPosition = (selectCount < 18 ? CheckboxPos_2_ori : CheckboxPos_3_ori);
                break;
            case 111:
                CheckSR.SetActive(true);
                CheckRaised.SetActive(true);
                CheckOver.SetActive(true);
                _ConfirmCheckBoxes[0].Uncheck();
                _ConfirmCheckBoxes[1].Uncheck();
                _ConfirmCheckBoxes[2].Uncheck();
                remainAlertNum = 3;
                CheckSR.transform.localPosition = (selectCount < 18 ? CheckboxPos_1_ori :
                                                   CheckboxPos_1_limit);
                CheckRaised.transform.localPosition = (selectCount < 18 ? CheckboxPos_2_ori :
                                                       CheckboxPos_2_limit);
                CheckOver.transform.localPosition = CheckboxPos_3_ori;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Adds addnum to the unchecked-alert count, and LessonButton turns on only when the count is
    /// exactly zero.
    /// </summary>
    public void ChangeRemainAlertNum(int addnum)
    {
        remainAlertNum += addnum;
        LessonButton.interactable = (remainAlertNum == 0 ? true : false);
    }

    /// <summary>
    /// Runs the lesson from start to finish. The order matters: pre-lesson stats are read before
    /// the API changes them, and the list is reloaded before the result values are read.
    /// </summary>
    public IEnumerator LessonCards()
    {
        // Snapshots the preview exp before LessonClearButtonOnClick at the end recomputes it.
        ExpAddTmp = ExpAdd;
        _tmpCurtain.ShowCurtain();
        ShowBeforeLessonInfo();
        // The API call takes no argument here and works from the "SetCardLesson" data built up
        // during selection.
        yield return StartCoroutine(MemberDataManager.Instance.CallCardLessonAPI(null));
        bonusFlag = TakeData.TakeInt("LessonResultInfo", "BigBonusFlag");
        SLUpFlag = TakeData.TakeInt("LessonResultInfo", "SkillLevelUpFlag");
        _CardListDirector.TempLockedCardUnlock();
        _CardListDirector.SetRemovedFlagOn(SelectedCardNum);
        yield return StartCoroutine(_CardListDirector.ReloadCardList(baseUID));
        // "Lesson again" stays available unless the card is at its max level. In partner mode it
        // also needs skill level 10 to be disabled, since cards can still raise the skill.
        if (withPartner)
        {
            LessonAgainButton.interactable =
                !((TakeData.TakeInt("CardStatusLevelInfo", "Level", baseUID.ToString()) == baseMaxCarat &&
                  TakeData.TakeInt("CardStatusInfo", "SkillLevel", baseUID.ToString()) == 10));
        }
        else
        {
            LessonAgainButton.interactable =
                !((TakeData.TakeInt("CardStatusLevelInfo", "Level", baseUID.ToString()) == baseMaxCarat));
        }

        // ChangeImages starts the effect and returns without waiting for it to finish, so the
        // selection below is cleared while the animation plays. The sprites are gathered inside
        // ChangeImages, before the clear.
        yield return StartCoroutine(ChangeImages());

        LessonClearButtonOnClick();
        if (!withPartner)
        {
            GetItemPossessions();
        }
    }

    /// <summary>
    /// Gathers the sprites fed into the effect: the confirm-copy icons in partner mode, or the
    /// icons of the item sizes used in the order small, middle, large.
    /// </summary>
    private IEnumerator ChangeImages()
    {
        Sprite[] sprites;
        if (withPartner)
        {
            sprites = new Sprite[selectCount];
            for (int i = 0; i < selectCount; i++)
            {
                sprites[i] = SelectedCardCopy[i].GetComponent<Image>().sprite;
            }
        }
        else
        {
            List<Sprite> spriteList = new List<Sprite>();
            if (smallNum > 0)
            {
                spriteList.Add(SIcon.sprite);
            }
            if (middleNum > 0)
            {
                spriteList.Add(MIcon.sprite);
            }
            if (largeNum > 0)
            {
                spriteList.Add(LIcon.sprite);
            }
            sprites = new Sprite[spriteList.Count];
            for (int i = 0; i < spriteList.Count; i++)
            {
                sprites[i] = spriteList[i];
            }
        }

        // The character image is swapped first. Only then is the curtain lifted and the result
        // info filled.
        yield return StartCoroutine(_ImageChange.LessonImageChange(baseCID, baseUID));

        AnimationFrame.SetActive(true);
        _tmpCurtain.HideCurtain();

        ShowLessonResultInfo();
        // The effect manager is moved under Anm for the animation, and EndAnimation moves it back
        // under InitDEM.
        DEffectManager.transform.SetParent(Anm);
        _Charamove.ResetCharaPosition();

        Callback = (() =>
        {
            EndAnimation();
        });

        // The effect gets the bonus and skill-up flags as bools, and EndAnimation runs through the
        // callback when it finishes.
        _DormitoryEffectManager.InitKyoka(LessonCharaImage.sprite, sprites, Callback, bonusFlag == 1, SLUpFlag == 1);
        DormBGMManager.Instance.PlayBGMFromStart();
    }

    /// <summary>
    /// Restores the layout after the effect: the squares move under the result mask at x 146 and
    /// the effect manager goes back to InitDEM. Then the character's voice, named from its CharaID,
    /// is played.
    /// </summary>
    private void EndAnimation()
    {

        Squares.SetParent(ResultAmMask);
        Squares.transform.localPosition = new Vector3(146, 0, 0);
        DEffectManager.transform.SetParent(InitDEM);
        string voicename = "dormitory_lesson_chara_" + TakeData.Take("CardTableData", "CharaID", baseCID.ToString()) + "_voice_1";
        _Charamove.MoveCharaPosition(voicename, 0);
    }

    public void AlertOKButtonOnClick()
    {
        // Runs on this component, so Unity stops the coroutine if this object is deactivated
        // mid-lesson.
        StartCoroutine(LessonCards());
    }

    /// <summary>
    /// Card-mode piece display: remaining = currentPiece − cost. A negative remainder disables OK;
    /// otherwise OK is enabled only when cards are selected. Disabling for an empty selection is
    /// left to the callers.
    /// </summary>
    private void ChangePieceText()
    {
        pieceText.text = (currentPiece - _CardListDirector.LessonUsePieceCalc()).ToString();
        usedPieceText.text = _CardListDirector.LessonUsePieceCalc().ToString();
        if ((currentPiece - _CardListDirector.LessonUsePieceCalc()) < 0)
        {
            OKButton.interactable = false;
        }
        else
        {
            if (selectCount > 0)
            {
                OKButton.interactable = true;
            }
        }
    }

    /// <summary>
    /// Item-mode piece display. Cost is 80% of the item exp, truncated. For example, 2 small plus 1
    /// middle is 200 exp, costing 160, and with currentPiece 150 the remainder is −10, so OK is
    /// disabled.
    /// </summary>
    private void ChangePieceText_ItemUse(int exp)
    { 
        int piece = (int)(exp * 0.8f);
        pieceText.text = (currentPiece - piece).ToString();
        usedPieceText.text = piece.ToString();
        if ((currentPiece - piece) < 0)
        {
            OKButton.interactable = false;
        }
        else
        {
            if (exp > 0)
            {
                OKButton.interactable = true;
            }
        }
    }

    /// <summary>
    /// Shows the full balance as the remainder, with no cost taken off.
    /// </summary>
    public void ChangeCurrentPieceText()
    {
        currentPieceText.text = currentPiece.ToString();
        pieceText.text = currentPiece.ToString();
    }

    /// <summary>
    /// Sets the base card for a new lesson and resets the request to just that card. Every preview
    /// and result method reads the fields set here.
    /// </summary>
    public void ShowBaseInfos(int baseuid, int basecid, int basecarat,
                              int baserarity, int basecvcount,
                              int baseskilllevel)
    {
        baseUID = baseuid;
        baseCID = basecid;
        baseCarat = basecarat;
        baseSkillLevel = baseskilllevel;
        SetData.Install("SetCardLesson", null, "Clear");
        SetData.InstallInt("SetCardLesson", baseUID, "LessonTargetUID");

        // Level cap by rarity is 20, 40, 60 or 80, raised to 40, 60, 80 or 99 when basecvcount is
        // 5. Any other rarity leaves baseMaxCarat from the previous call.
        switch (baserarity)
        {
            case 1:
                baseMaxCarat = (basecvcount == 5 ? 40 : 20);
                break;
            case 2:
                baseMaxCarat = (basecvcount == 5 ? 60 : 40);
                break;
            case 3:
                baseMaxCarat = (basecvcount == 5 ? 80 : 60);
                break;
            case 4:
                baseMaxCarat = (basecvcount == 5 ? 99 : 80);
                break;
        }
        // A card already at its cap cannot use items. Example: rarity 3 with basecvcount 5 gives
        // cap 80, so at level 80 the tab is off, the exp text reads "0/0" and the gauge is full.
        ItemTab.interactable = (basecarat == baseMaxCarat) ? false : true;

        totalExp = TakeData.TakeInt("CardStatusInfo", "Exp", baseUID.ToString());
        LevelExpStatus = TakeData.TakeInt("CardStatusLevelInfo", "LevelExpStatus", baseUID.ToString());
        LevelExpFromStart = TakeData.TakeInt("CardStatusLevelInfo", "LevelExpFromStart", baseUID.ToString());
        LevelExpToEnd = TakeData.TakeInt("CardStatusLevelInfo", "LevelExpToEnd", baseUID.ToString());
        CardNameText.text = TakeData.Take("CardTableData", "CardName", baseCID.ToString());
        NameText.text = TakeData.Take("CharaTableDataByCardUID", "CharacterName", null, baseUID.ToString());
        ctBeforeText.text = baseCarat + "/" + baseMaxCarat;
        ctAfterText.text = baseCarat + "/" + baseMaxCarat;
        expStatusText.text = baseCarat == baseMaxCarat ? "0/0" : LevelExpFromStart + "/" + LevelExpToEnd;
        expGage.fillAmount = baseCarat == baseMaxCarat ? 1 : (float)LevelExpStatus / 100f;

        // Below skill level 10 the next level is previewed at 0%; at 10 only the MAX marker is
        // shown.
        if (baseskilllevel < 10)
        {
            SLBeforText.text = baseskilllevel.ToString();
            SLAfterText.text = (baseskilllevel + 1).ToString();
            percentText.text = "0%";
            MAX.SetActive(false);
            NotMAX.SetActive(true);
        }
        else
        {
            MAX.SetActive(true);
            NotMAX.SetActive(false);
        }
    }

    /// <summary>
    /// Updates the level preview for expadd. If it stays within the current level (expadd &lt;
    /// LevelExpToEnd − LevelExpFromStart), the preview is built from the stored base values;
    /// otherwise it comes from LessonSelectionInfo. Example: LevelExpFromStart 30, LevelExpToEnd
    /// 100 and expadd 50 show "80/100".
    /// </summary>
    public void ChangeBaseInfos(int expadd, int sucrate)
    {
        if (expadd < LevelExpToEnd - LevelExpFromStart)
        {
            ctAfterText.text = baseCarat + "/" + baseMaxCarat;
            expGage.fillAmount = (float)LevelExpStatus / 100f + expadd / ((float)LevelExpFromStart + (float)LevelExpToEnd);
            expStatusText.text = (LevelExpFromStart + expadd) + "/" + LevelExpToEnd;
        }
        else
        {
            ctAfterText.text = TakeData.TakeInt("LessonSelectionInfo", "Level") + "/" + baseMaxCarat;
            expGage.fillAmount = (float)TakeData.TakeInt("LessonSelectionInfo", "LevelExpStatus") / 100f;
            expStatusText.text = TakeData.TakeInt("LessonSelectionInfo", "LevelExpFromStart")
                                 + "/" + TakeData.TakeInt("LessonSelectionInfo", "LevelExpToEnd");
        }

        // Whichever branch ran, a preview level at or above the cap is shown as max, with a full
        // gauge and "0/0".
        if (TakeData.TakeInt("LessonSelectionInfo", "Level") >= baseMaxCarat)
        {
            ctAfterText.text = baseMaxCarat + "/" + baseMaxCarat;
            expGage.fillAmount = 1;
            expStatusText.text = "0/0";
        }


        ExpAdd = expadd;
        successRate = sucrate;
        // The raw rate is kept for the over-100 alert, while the display is capped. Example: 130
        // shows "100%" and successRateSub stays 130.
        successRateSub = sucrate;
        if (successRate > 100)
        {
            successRate = 100;
        }
        percentText.text = successRate + "%";
        LessonExpText.text = expadd.ToString();
    }

    /// <summary>
    /// Must run before the lesson API so these fields hold the pre-lesson values.
    /// </summary>
    private void ShowBeforeLessonInfo()
    {
        ResultctBeforeText.text = TakeData.Take("CardStatusLevelInfo", "Level", baseUID.ToString());
        resultExpGage.fillAmount = LevelExpStatus / 100f;
        ResultSkillBeforeText.text = SLBeforText.text;
        baseVoiceBefore = TakeData.TakeInt("CardStatusInfo", "Param1Prac", baseUID.ToString());
        ResultVoiceText.text = baseVoiceBefore.ToString();
        baseActBefore = TakeData.TakeInt("CardStatusInfo", "Param2Prac", baseUID.ToString());
        ResultActText.text = baseActBefore.ToString();
        baseSenseBefore = TakeData.TakeInt("CardStatusInfo", "Param3Prac", baseUID.ToString());
        ResultSenseText.text = baseSenseBefore.ToString();
        baseFeverBefore = TakeData.TakeInt("CardStatusInfo", "FeverRaise", baseUID.ToString());
        ResultFeverText.text = baseFeverBefore.ToString();
        baseLuckyBefore = TakeData.TakeInt("CardStatusInfo", "LuckyValue", baseUID.ToString());
        ResultLuckyText.text = baseLuckyBefore.ToString();
    }

    /// <summary>
    /// Runs after the list reload, so the *After fields get the post-lesson values for
    /// StartResultAnimation. The after texts are first filled with the before values.
    /// </summary>
    private void ShowLessonResultInfo()
    {
        ResultNameText.text = NameText.text;
        ResultCardNameText.text = CardNameText.text;
        ResultctAfterText.text = ResultctBeforeText.text;
        ResultExpText.text = TakeData.TakeInt("CardStatusLevelInfo", "LevelExpFromStart", baseUID.ToString())
                             + "/" + TakeData.TakeInt("CardStatusLevelInfo", "LevelExpToEnd", baseUID.ToString());
        ResultSkillBeforeText.text = SLBeforText.text;
        baseSkillAfter = TakeData.TakeInt("CardStatusInfo", "SkillLevel", baseUID.ToString());
        ResultSkillAfterText.text = ResultSkillBeforeText.text;
        baseVoiceAfter = TakeData.TakeInt("CardStatusInfo", "Param1Prac", baseUID.ToString());
        ResultVoiceAfterText.text = baseVoiceBefore.ToString();
        baseActAfter = TakeData.TakeInt("CardStatusInfo", "Param2Prac", baseUID.ToString());
        ResultActAfterText.text = baseActBefore.ToString();
        baseSenseAfter = TakeData.TakeInt("CardStatusInfo", "Param3Prac", baseUID.ToString());
        ResultSenseAfterText.text = baseSenseBefore.ToString();
        baseFeverAfter = TakeData.TakeInt("CardStatusInfo", "FeverRaise", baseUID.ToString());
        ResultFeverAfterText.text = baseFeverBefore.ToString();
        baseLuckyAfter = TakeData.TakeInt("CardStatusInfo", "LuckyValue", baseUID.ToString());
        ResultLuckyAfterText.text = baseLuckyBefore.ToString();
    }

    public void StartResultAnimation()
    {
        int[] baseNums ={baseSkillLevel, baseSkillAfter,
                         baseVoiceBefore, baseVoiceAfter,
                         baseActBefore, baseActAfter,
                         baseSenseBefore, baseSenseAfter,
                         baseFeverBefore, baseFeverAfter,
                         baseLuckyBefore, baseLuckyAfter};
        // The exp passed is ExpAddTmp·(2 + bonusFlag)/2 in integer math, so a bonus gives 1.5×.
        // For example, 450 becomes 675, and 451 becomes 676.
        _LessonResultAnimation.StartAnimation(baseUID, totalExp, LevelExpFromStart, LevelExpToEnd, ExpAddTmp * (2 + bonusFlag) / 2, baseCarat, baseNums);
    }
}
