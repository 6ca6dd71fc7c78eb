using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using fentaNor;
using Data;
using V2Data;
using V2Load;

/// <summary>
/// The card list that Studio, Stroll and NewDorm share. It holds the owned cards (MemberDataManager's cards, in
/// UID order: a card's place in cardInfo, UIDini and CIDini is its number, thisCard/CiNo, for the whole scene),
/// shows them sorted and narrowed as the sort window and the order button set them for the current screen
/// (contentID; kept by SortInfoDepository, the sort in PlayerPrefs), and keeps what each screen marks on them:
/// selection numbers, temporary locks, the single selection, unit membership and the event bonus.
/// The list shows a window of rows of tiles (ListCard) that CardListScrollController moves as the content
/// scrolls.
/// Sort types (the 15 sort buttons): 0 name, 1 voice, 2 act, 3 sense, 4 unit, 5 total, 6 level, 7 element,
/// 8 acquisition, 9 rarity, 10 intimacy, 11 skill level, 12 CV lessons, 13 character, 14 lucky; 0, 4, 7, 8, 9
/// and 13 label a card with its card number, the others with the value sorted by.
/// Narrow conditions (the 15 checkboxes): 0-3 rarity N to SSR, 4-7 the four elements, 8-14 the seven units.
/// </summary>
public class CardListDirector : MonoBehaviour
{
    public ListCard ListCardPrefab;
    public RectTransform Content;
    public CardListScrollController _CardListScrollController;
    public Text PossessNumText;
    public Text VoiceText;
    public Text ActText;
    public Text SenseText;
    public Text TotalText;
    public Sprite[] ElementSprites;
    public Sprite[] GroupSprites;

    public List<CardInfo> cardInfo = new List<CardInfo>();
    public List<int> UIDini = new List<int>();
    public List<int> CIDini = new List<int>();

    public int currentSort = 8;
    public bool[] currentNarrowCondition = Enumerable.Repeat(true, NarrowCount).ToArray();
    public int showCount;
    public int SelectedUnitCardNum;
    public int auditionID;
    public int ObtainPoint;

    const int NarrowCount = 15;
    const int PoolRows = 6;
    const float RowHeight = 115f;
    static readonly int[] LabelSorts = { 0, 4, 7, 8, 9, 13 };
    // Rare pieces that retaking a card gives, by rarity (N, R, SR, SSR).
    static readonly int[] RetakePieces = { 0, 1, 5, 20, 50 };

    int content = 1;
    int order = 1;
    int upperRow;
    int layout = 1;
    int upper;
    int lessonBase = -1;
    bool loaded;
    bool bonusHidden;
    bool remainsOff;
    bool inPuReSelect;
    readonly List<int> charaIDs = new List<int>();
    readonly List<int> shown = new List<int>();
    readonly List<ListCard> tiles = new List<ListCard>();

    TotalDataTake TakeData { get { return SingletonMonoBehaviour<TotalDataManager>.Instance.TakeData; } }

    /// <summary>The screen the list serves (0 retake, 1 list, 2 lesson base, 3 lesson partners, 4 unit member,
    /// 5 unit select, 6 CV lesson, 7 gift, 8 walk); a new screen brings its own sort, order and narrowing.</summary>
    public int contentID
    {
        get { return content; }
        set
        {
            bool changed = value != content;
            content = value;
            if (changed && loaded) ApplyContent();
        }
    }

    /// <summary>The narrow conditions of every screen, as SortInfoDepository keeps them.</summary>
    public bool[,] narrowCondition
    {
        get { return SingletonMonoBehaviour<SortInfoDepository>.Instance.NarrowCondition; }
    }

    /// <summary>
    /// Reads the cards and their icons. The lists are filled before the first yield, so callers can read them at
    /// once; the tiles show once the icons are loaded.
    /// </summary>
    public IEnumerator preload()
    {
        cardInfo.Clear();
        UIDini.Clear();
        CIDini.Clear();
        charaIDs.Clear();
        foreach (int uid in SingletonMonoBehaviour<MemberDataManager>.Instance.Cards.Keys.OrderBy(u => u))
        {
            AddCard(uid);
        }
        yield return LoadIcons();
        loaded = true;
        ApplyContent();
    }

    /// <summary>After a card API: re-reads every card (a card no longer owned is removed, a new one added) and
    /// shows the list again. uid is the card the screen works on (-1 none); it stays at its place.</summary>
    public IEnumerator ReloadCardList(int uid)
    {
        var cards = SingletonMonoBehaviour<MemberDataManager>.Instance.Cards;
        for (int i = 0; i < cardInfo.Count; i++)
        {
            if (cards.ContainsKey(UIDini[i]))
            {
                ReadCard(cardInfo[i]);
            }
            else
            {
                cardInfo[i].RemovedFlag = 1;
                cardInfo[i].SelectFrameNum = 0;
                cardInfo[i].TmpLocked = false;
            }
        }
        foreach (int newUid in cards.Keys.Where(u => !UIDini.Contains(u)).OrderBy(u => u).ToList())
        {
            AddCard(newUid);
        }
        yield return LoadIcons();
        if (uid >= 0 && UIDini.IndexOf(uid) >= 0 && cardInfo[UIDini.IndexOf(uid)].RemovedFlag == 1)
        {
            Debug.Log("CardListDirector: card " + uid + " is no longer owned");
        }
        RebuildShown();
        Bind(0);
        ShowPossessNum();
    }

    // What the cards show besides their own values: unit membership, the dorm's size, the icons (loaded).
    IEnumerator LoadIcons()
    {
        CountUnitMembers();
        upper = TakeData.TakeInt("PlayerCardInfo", "CardPossession");
        bool done = false;
        SingletonMonoBehaviour<V2ResourceManager>.Instance.LoadAllSpritesbyList(0, IconNames(), () => { done = true; }, false, false);
        while (!done)
        {
            yield return null;
        }
    }

    void AddCard(int uid)
    {
        var info = new CardInfo { CiNo = cardInfo.Count, UID = uid };
        cardInfo.Add(info);
        UIDini.Add(uid);
        CIDini.Add(0);
        charaIDs.Add(0);
        ReadCard(info);
    }

    void ReadCard(CardInfo info)
    {
        var card = SingletonMonoBehaviour<MemberDataManager>.Instance.GetCard(info.UID);
        string uid = info.UID.ToString();
        info.CID = card.GetCardID();
        string cid = info.CID.ToString();
        CIDini[info.CiNo] = info.CID;
        charaIDs[info.CiNo] = TakeData.TakeInt("CardTableData", "CharaID", cid);
        info.Name = TakeData.Take("CardTableData", "CardName", cid);
        info.Rarity = TakeData.TakeInt("CardTableData", "Rarity", cid);
        info.Element = TakeData.TakeInt("CardTableData", "Element", cid);
        info.RetakeTypeCode = TakeData.TakeInt("CardTableData", "RetakeTypeCode", cid);
        info.GroupCode = TakeData.TakeInt("CharaTableData", "GroupCode", null, charaIDs[info.CiNo].ToString());
        info.CharaOrder = TakeData.TakeInt("CharaTableDataByCardUID", "ReOrderedCharaID", null, uid);
        info.Carat = TakeData.TakeInt("CardStatusLevelInfo", "Level", uid);
        info.Voice = card.GetParam1Prac();
        info.Act = card.GetParam2Prac();
        info.Sense = card.GetParam3Prac();
        info.VoicePlus = card.GetParam1Plus();
        info.ActPlus = card.GetParam2Plus();
        info.SensePlus = card.GetParam3Plus();
        info.Total = info.Voice + info.Act + info.Sense;
        info.Intimacy = card.GetIntimacy();
        info.SkillLevel = card.GetSkillLevel();
        info.LockFlag = card.GetFlagLock();
        info.Fever = card.GetFeverRaise();
        info.Lucky = card.GetLuckyValue();
        info.CvCount = card.GetCVLessonCount();
        info.CuFlag = card.GetClassUpDesignFlag();
        DateTime created;
        info.CreatedTime = DateTime.TryParse(card.GetCreatedTime(), out created) ? created : DateTime.MinValue;
        // A card that has been trained (levelled, CV lessons, skill) is "raised": giving it up asks first.
        info.IsRaised = info.Carat > 1 || info.CvCount > 0 || info.SkillLevel > 1;
        info.EventBonus = EventBonus(info.CID);
        info.RemovedFlag = 0;
    }

    // The bonus (%) that the open event's special cards give (mst_event_sp_card).
    static int EventBonus(int cid)
    {
        int eventID = SingletonMonoBehaviour<MemberDataManager>.Instance.GetEventID();
        foreach (var sp in SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Event_Sp_Cards.AllData)
        {
            if (sp.event_id == eventID && sp.character_card_id == cid) return sp.sp_up_rate;
        }
        return 0;
    }

    // How many units each card is in, for the mark the list shows on unit members.
    void CountUnitMembers()
    {
        foreach (var info in cardInfo) info.GroupedCount = 0;
        foreach (var party in SingletonMonoBehaviour<MemberDataManager>.Instance.Parties.Values)
        {
            for (int i = 0; i < party.GetCardsCount(); i++)
            {
                int ci = UIDini.IndexOf(party.GetCardID(i));
                if (ci >= 0) cardInfo[ci].GroupedCount++;
            }
        }
    }

    string IconName(int ci)
    {
        return "card_icon_" + CIDini[ci] + (cardInfo[ci].CuFlag == 1 ? "_class_up" : "");
    }

    List<string> IconNames()
    {
        return Enumerable.Range(0, cardInfo.Count).Where(ci => cardInfo[ci].RemovedFlag == 0).Select(IconName).Distinct().ToList();
    }

    /* ************************* sort, narrow, order ***************************** */

    /// <summary>Shows the list for the screen n from its top, with that screen's sort, order and narrowing.</summary>
    public void CardListUpdate(int n)
    {
        content = n;
        layout = n;
        if (loaded) ApplyContent();
    }

    void ApplyContent()
    {
        var depository = SingletonMonoBehaviour<SortInfoDepository>.Instance;
        currentSort = depository.SortCondition[content];
        order = depository.OrderCondition[content];
        for (int i = 0; i < NarrowCount; i++) currentNarrowCondition[i] = depository.NarrowCondition[content, i];
        layout = content;
        RebuildShown();
        ContentPositionChange();
        ShowPossessNum();
    }

    /// <summary>Narrows the list to the cards whose rarity, element and unit are all checked; kept for this screen.</summary>
    public void NarrowList(bool[] condition)
    {
        SingletonMonoBehaviour<SortInfoDepository>.Instance.SaveNarrowCondition(content, condition);
        for (int i = 0; i < NarrowCount; i++) currentNarrowCondition[i] = condition[i];
        RebuildShown();
        ContentPositionChange();
    }

    /// <summary>Sorts the list by sort type sortID; kept for this screen (PlayerPrefs).</summary>
    public void SortList(int sortID)
    {
        currentSort = sortID;
        SingletonMonoBehaviour<SortInfoDepository>.Instance.SaveSortCondition(content, sortID);
        RebuildShown();
        ContentPositionChange();
    }

    /// <summary>1 descending, 0 ascending; kept for this screen.</summary>
    public void ChangeOrder(int orderNum)
    {
        order = orderNum;
        SingletonMonoBehaviour<SortInfoDepository>.Instance.SaveOrderCondition(content, orderNum);
        RebuildShown();
        ContentPositionChange();
    }

    bool Narrowed(CardInfo info)
    {
        return Checked(info.Rarity - 1, 0, 4) && Checked(info.Element - 1, 4, 4) && Checked(info.GroupCode - 1, 8, 7);
    }

    // A code outside its boxes is never narrowed out.
    bool Checked(int index, int first, int count)
    {
        return index < 0 || index >= count || currentNarrowCondition[first + index];
    }

    IComparable SortKey(CardInfo info)
    {
        switch (currentSort)
        {
            case 0: return info.Name ?? string.Empty;
            case 1: return info.Voice;
            case 2: return info.Act;
            case 3: return info.Sense;
            case 4: return info.GroupCode;
            case 5: return info.Total;
            case 6: return info.Carat;
            case 7: return info.Element;
            case 9: return info.Rarity;
            case 10: return info.Intimacy;
            case 11: return info.SkillLevel;
            case 12: return info.CvCount;
            case 13: return info.CharaOrder;
            case 14: return info.Lucky;
            default: return info.CreatedTime;
        }
    }

    void RebuildShown()
    {
        foreach (var info in cardInfo) info.Narrowed = info.RemovedFlag == 0 && Narrowed(info);
        var kept = cardInfo.Where(info => info.Narrowed);
        var sorted = order == 1
            ? kept.OrderByDescending(SortKey, Comparer<IComparable>.Create(CompareKeys)).ThenByDescending(info => info.UID)
            : kept.OrderBy(SortKey, Comparer<IComparable>.Create(CompareKeys)).ThenBy(info => info.UID);
        shown.Clear();
        shown.AddRange(sorted.Select(info => info.CiNo));
        showCount = shown.Count;
    }

    static int CompareKeys(IComparable a, IComparable b)
    {
        var sa = a as string;
        if (sa != null) return string.CompareOrdinal(sa, (string)b);
        return a.CompareTo(b);
    }

    /* ************************* showing ***************************** */

    /// <summary>Moves the list into place for screen n (its columns) and shows it from the top.</summary>
    public void CardMove(int n)
    {
        layout = n;
        ContentPositionChange();
    }

    /// <summary>Scrolls the list back to its top.</summary>
    public void ContentPositionChange()
    {
        if (Content != null)
        {
            Content.localPosition = new Vector3(Content.localPosition.x, 0f, Content.localPosition.z);
        }
        if (_CardListScrollController != null && _CardListScrollController.ContentRect != null)
        {
            _CardListScrollController.AdjustContentHeight(layout, showCount);
        }
        Bind(0);
    }

    public void ChangeCardPos(int upperRowBefore, int upperRowAfter, bool move_flag)
    {
        Bind(upperRowAfter);
    }

    public void ScrollAroundBottom(int upperRowBefore, int upperRowAfter)
    {
        Bind(upperRowAfter);
    }

    int Columns()
    {
        return (layout == 3 || layout == 6 || layout == 8) ? 6 : 8;
    }

    void Redraw()
    {
        Bind(upperRow);
    }

    // Shows the rows from upper on in the tiles: tile i shows the card at place (upper + i / columns) * columns + i % columns.
    void Bind(int upper)
    {
        upperRow = upper;
        if (!loaded) return;
        int columns = Columns();
        while (tiles.Count < PoolRows * 8)
        {
            var tile = Instantiate(ListCardPrefab, Content != null ? (Transform)Content : transform);
            var button = tile.GetComponent<Button>() ?? tile.gameObject.AddComponent<Button>();
            button.onClick.AddListener(tile.OnClick);
            tiles.Add(tile);
        }
        if (ListCardPrefab.gameObject.activeSelf && !tiles.Contains(ListCardPrefab)) ListCardPrefab.gameObject.SetActive(false);
        for (int i = 0; i < tiles.Count; i++)
        {
            int place = (upper + i / columns) * columns + i % columns;
            if (i >= PoolRows * columns || place >= shown.Count)
            {
                tiles[i].gameObject.SetActive(false);
                continue;
            }
            tiles[i].name = "ListCard" + place;
            tiles[i].transform.localPosition = new Vector3(10f + (i % columns) * RowHeight, -(10f + (place / columns) * RowHeight), 0f);
            tiles[i].gameObject.SetActive(true);
            Draw(tiles[i], shown[place]);
        }
    }

    void Draw(ListCard tile, int ci)
    {
        var info = cardInfo[ci];
        tile.thisCard = ci;
        tile.GetComponent<Image>().sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite(IconName(ci), null);
        if (ElementSprites != null && info.Element >= 1 && info.Element <= ElementSprites.Length) tile.ElementImage.sprite = ElementSprites[info.Element - 1];
        if (GroupSprites != null && info.GroupCode >= 1 && info.GroupCode <= GroupSprites.Length) tile.GroupImage.sprite = GroupSprites[info.GroupCode - 1];
        if (bonusHidden) tile.HideBonus(); else tile.ShowBonusAgain();
        tile.ShowInfo(info.Rarity, info.Element, info.GroupCode, info.LockFlag, info.EventBonus, info.Intimacy, info.CvCount);
        if (currentSort == 10) tile.ShowIntimacy();
        else if (currentSort == 12) tile.ShowCVCount();
        else if (LabelSorts.Contains(currentSort)) tile.SwitchInfo(ConfirmBottomText(ci));
        else tile.SwitchInfo(ConfirmBottomNum(ci));
        tile.Select(info.SelectFrameNum);
        tile.SingleSelect(info.SingleSelected);
        tile.SwitchSelectedMark(info.GroupedCount, info.EventBonus > 0);
        tile.GetComponent<Button>().interactable = !Locked(ci) && !(remainsOff && info.SelectFrameNum == 0);
    }

    // A card the screen may not take: temporarily locked; on the screens that give cards up (retake, lesson
    // partners) also a locked card, a unit member and the lesson's own card.
    bool Locked(int ci)
    {
        var info = cardInfo[ci];
        if (info.TmpLocked) return true;
        if (content == 0 || content == 3)
        {
            return info.LockFlag == 1 || info.GroupedCount > 0 || (content == 3 && ci == lessonBase);
        }
        return false;
    }

    /// <summary>The card number under a card when the sort labels cards.</summary>
    public string ConfirmBottomText(int thiscard)
    {
        return "No." + CIDini[thiscard];
    }

    /// <summary>The value the list is sorted by, under a card.</summary>
    public int ConfirmBottomNum(int thiscard)
    {
        var info = cardInfo[thiscard];
        switch (currentSort)
        {
            case 1: return info.Voice;
            case 2: return info.Act;
            case 3: return info.Sense;
            case 5: return info.Total;
            case 10: return info.Intimacy;
            case 11: return info.SkillLevel;
            case 12: return info.CvCount;
            case 14: return info.Lucky;
            default: return info.Carat;
        }
    }

    void ShowPossessNum()
    {
        if (PossessNumText != null) PossessNumText.text = cardInfo.Count(info => info.RemovedFlag == 0) + "/" + upper;
    }

    /// <summary>The dorm holds upper cards now.</summary>
    public void ChangeUpperCardsCount(int upper)
    {
        this.upper = upper;
        ShowPossessNum();
    }

    public void HideBonus()
    {
        bonusHidden = true;
        foreach (var tile in tiles) tile.HideBonus();
    }

    public void ShowBonusAgain()
    {
        bonusHidden = false;
        Redraw();
    }

    /* ************************* selection ***************************** */

    /// <summary>n is the card's place in the selection (from 1); 0 unselects it.</summary>
    public void SetSelectFrame(int thiscard, int n)
    {
        cardInfo[thiscard].SelectFrameNum = n;
        Redraw();
    }

    /// <summary>After a card left the selection at place from, the cards behind it move up one.</summary>
    public void ChangeSelectNumFrames(int from, List<int> selected)
    {
        for (int i = Math.Max(from, 0); i < selected.Count; i++)
        {
            cardInfo[selected[i]].SelectFrameNum = i + 1;
        }
        Redraw();
    }

    /// <summary>Two selected cards swapped places a and b.</summary>
    public void ReplaceSelectFrameNums(int cardA, int a, int cardB, int b)
    {
        cardInfo[cardA].SelectFrameNum = a + 1;
        cardInfo[cardB].SelectFrameNum = b + 1;
        Redraw();
    }

    /// <summary>The selection is full: the cards not in it can't be tapped until SetRemainsOn.</summary>
    public void SetRemainsOff(List<int> selected)
    {
        remainsOff = true;
        Redraw();
    }

    public void SetRemainsOn()
    {
        remainsOff = false;
        Redraw();
    }

    public List<int> TargetCardsUID(List<int> thiscards)
    {
        return thiscards.Select(ci => UIDini[ci]).ToList();
    }

    /// <summary>The cards of the same character as card ID cid.</summary>
    public List<int> CiNosFromCID(int cid)
    {
        int chara = TakeData.TakeInt("CardTableData", "CharaID", cid.ToString());
        return Enumerable.Range(0, cardInfo.Count).Where(ci => charaIDs[ci] == chara && cardInfo[ci].RemovedFlag == 0).ToList();
    }

    public void AddTempLockedCard(int thiscard)
    {
        if (thiscard >= 0 && thiscard < cardInfo.Count) cardInfo[thiscard].TmpLocked = true;
    }

    public void RemoveTempLockedCard(int uid)
    {
        int ci = UIDini.IndexOf(uid);
        if (ci >= 0) cardInfo[ci].TmpLocked = false;
    }

    public void TempLockedCardUnlock()
    {
        foreach (var info in cardInfo) info.TmpLocked = false;
        Redraw();
    }

    /// <summary>Shows the temporary locks.</summary>
    public void LockAllCards()
    {
        Redraw();
    }

    public void UnLockCards()
    {
        foreach (var info in cardInfo) info.TmpLocked = false;
        remainsOff = false;
        Redraw();
    }

    /// <summary>Walk: the cards of the partner's character can't be paired with it.</summary>
    public void TmpLockPartnerCharaCards(int charaorder)
    {
        foreach (var info in cardInfo) info.TmpLocked = info.CharaOrder == charaorder;
        Redraw();
    }

    public void OffSingleSelect()
    {
        foreach (var info in cardInfo) info.SingleSelected = false;
        Redraw();
    }

    public void MoveSingleSelectFrame(int thiscard)
    {
        Redraw();
    }

    /// <summary>Cards given up (lesson partners, retake): gone from the list until it is reloaded.</summary>
    public void SetRemovedFlagOn(List<int> thiscards)
    {
        foreach (int ci in thiscards)
        {
            cardInfo[ci].RemovedFlag = 1;
            cardInfo[ci].SelectFrameNum = 0;
        }
    }

    /* ************************* card state ***************************** */

    public void ChangeLockFlag(int thiscard, int flag)
    {
        cardInfo[thiscard].LockFlag = flag;
        Redraw();
    }

    /// <summary>The class-up design switched: the list and the open screen show the other icon.</summary>
    public void ChangeCuFlag(int thiscard, int flag)
    {
        cardInfo[thiscard].CuFlag = flag;
        SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite(IconName(thiscard), (sprite) => { Redraw(); });
        var unitEditor = FindObjectOfType<UnitEditor>();
        if (unitEditor != null) unitEditor.SwitchCUImage(thiscard, flag);
        var presentManager = FindObjectOfType<PresentManager>();
        if (presentManager != null && content == 7) presentManager.SwitchCUImage(thiscard, flag);
        var walk = FindObjectOfType<WalkAPIController>();
        if (walk != null) walk.ChangeCUFlag(UIDini[thiscard], flag);
    }

    /// <summary>The fifth CV lesson classed the card up.</summary>
    public void OnClassUp(int uid)
    {
        int ci = UIDini.IndexOf(uid);
        if (ci < 0) return;
        cardInfo[ci].CuFlag = 1;
        cardInfo[ci].IsRaised = true;
        SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite(IconName(ci), (sprite) => { Redraw(); });
    }

    /// <summary>UID, CID, voice, act, sense, level, intimacy, rarity, skill level, fever, lucky, CV lessons,
    /// element, lock, unit, voice/act/sense plus, class-up design.</summary>
    public int[] SendCardDetailInfo(int thiscard)
    {
        var c = cardInfo[thiscard];
        return new int[] { c.UID, c.CID, c.Voice, c.Act, c.Sense, c.Carat, c.Intimacy, c.Rarity, c.SkillLevel, c.Fever, c.Lucky,
            c.CvCount, c.Element, c.LockFlag, c.GroupCode, c.VoicePlus, c.ActPlus, c.SensePlus, c.CuFlag };
    }

    /// <summary>Intimacy, rarity, extra hearts (a fifth CV lesson), voice/act/sense plus, element, the card's number, UID.</summary>
    public int[] PresentCardInfo(int thiscard)
    {
        var c = cardInfo[thiscard];
        return new int[] { c.Intimacy, c.Rarity, c.CvCount / 5, c.VoicePlus, c.ActPlus, c.SensePlus, c.Element, thiscard, c.UID };
    }

    /// <summary>Level, rarity, element, unit, CV lessons, intimacy, event bonus of a unit member.</summary>
    public List<int> UnitCardInfos(int uid)
    {
        var c = cardInfo[UIDini.IndexOf(uid)];
        return new List<int> { c.Carat, c.Rarity, c.Element, c.GroupCode, c.CvCount, c.Intimacy, c.EventBonus };
    }

    /// <summary>Card newUid took the unit place of card oldUid.</summary>
    public void SwitchUnitFlags(int newUid, int oldUid)
    {
        int ci = UIDini.IndexOf(newUid);
        if (ci >= 0) cardInfo[ci].GroupedCount++;
        ci = UIDini.IndexOf(oldUid);
        if (ci >= 0 && cardInfo[ci].GroupedCount > 0) cardInfo[ci].GroupedCount--;
        Redraw();
    }

    /* ************************* units ***************************** */

    /// <summary>The shown unit's voice, act and sense, and its total (an audition unit's as the audition counts it).</summary>
    public void UnitParamCalc()
    {
        var unitEditor = FindObjectOfType<UnitEditor>();
        if (unitEditor == null || cardInfo.Count == 0) return;
        int type = unitEditor.currentUnitType;
        int no = type == 2 ? 1 : unitEditor.currentUnitNo + 1;
        int voice = 0, act = 0, sense = 0;
        for (int i = 0; i < 5; i++)
        {
            int ci = UIDini.IndexOf(unitEditor.UnitMemberCardUID[type * 25 + (no - 1) * 5 + i]);
            if (ci < 0) continue;
            voice += cardInfo[ci].Voice;
            act += cardInfo[ci].Act;
            sense += cardInfo[ci].Sense;
        }
        VoiceText.text = voice.ToString();
        ActText.text = act.ToString();
        SenseText.text = sense.ToString();
        TotalText.text = (type == 1 && auditionID > 0)
            ? TakeData.Take("PartyStatusInfo", "AuditionTotalParam", "Audition", no.ToString(), auditionID.ToString())
            : (voice + act + sense).ToString();
    }

    /// <summary>The producer race deck: the recommended unit counts the event bonus.</summary>
    public void SetinPuReSelect(bool inPuRe)
    {
        inPuReSelect = inPuRe;
    }

    /// <summary>The recommended studio unit: the five cards of the highest total.</summary>
    public void AutoImproUnitSelect(int unitCount)
    {
        AutoUnitSelect(false);
    }

    /// <summary>The recommended audition unit: the five cards of the highest total, one a character, the
    /// audition's unit counted as the audition counts it.</summary>
    public void AutoAuditionUnitSelect()
    {
        AutoUnitSelect(true);
    }

    void AutoUnitSelect(bool audition)
    {
        var unitEditor = FindObjectOfType<UnitEditor>();
        var episode = audition && auditionID > 0 ? SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Episodes.GetEpisodeDataByEpisodeID(auditionID) : null;
        int auditionGroup = episode != null ? episode.GetGroupCode() : 0;
        var picked = new List<int>();
        var charas = new List<int>();
        foreach (var info in cardInfo.Where(c => c.RemovedFlag == 0).OrderByDescending(c => AutoScore(c, auditionGroup)).ThenBy(c => c.UID))
        {
            if (audition && charas.Contains(charaIDs[info.CiNo])) continue;
            picked.Add(info.CiNo);
            charas.Add(charaIDs[info.CiNo]);
            if (picked.Count == 5) break;
        }
        if (picked.Count < 5) return;
        unitEditor.ClearAllButtonOnClick();
        foreach (int ci in picked) unitEditor.UnitCardSelectAll(ci);
        unitEditor.UnitCardsSelectOK();
    }

    float AutoScore(CardInfo c, int auditionGroup)
    {
        float score = c.Total;
        if (auditionGroup > 0 && c.GroupCode == auditionGroup) score *= 1.2f;
        if (inPuReSelect) score = score * (100 + c.EventBonus) / 100f;
        return score;
    }

    /* ************************* lessons ***************************** */

    /// <summary>The lesson's own card was chosen (screen 2): the lesson shows it and what it may take.</summary>
    public void LessonListReupdate(int thiscard, int cid)
    {
        var lesson = FindObjectOfType<LessonManager>();
        var info = cardInfo[thiscard];
        foreach (var c in cardInfo) c.SingleSelected = false;
        info.SingleSelected = true;
        lessonBase = thiscard;
        lesson.ShowBaseInfos(info.UID, cid, info.Carat, info.Rarity, info.CvCount, info.SkillLevel);
        lesson.remainExp = Math.Max(TakeData.TakeInt("CardStatusLevelInfo", "LevelExpToMaxLevel", info.UID.ToString()), 0);
        lesson.currentPiece = TakeData.TakeInt("PlayerBasicInfo", "Money1");
        lesson.ChangeCurrentPieceText();
        lesson.GetItemPossessions();
        LessonExpPointCalc(new List<int>());
        Redraw();
    }

    /// <summary>After a lesson: the same card again, as it is now.</summary>
    public void LessonBaseReupdate()
    {
        if (lessonBase >= 0) LessonListReupdate(lessonBase, CIDini[lessonBase]);
    }

    /// <summary>The exp that the chosen partners (and items) give the lesson's card, and the chance of a skill
    /// level up (a partner of the same card: 100 % each).</summary>
    public void LessonExpPointCalc(List<int> selected)
    {
        var lesson = FindObjectOfType<LessonManager>();
        int exp = lessonBase >= 0 ? TakeData.TakeInt("LessonSelectionInfo", "ExpUpPrediction") : 0;
        ObtainPoint = Math.Max(exp, 0);
        int rate = 0;
        if (lessonBase >= 0 && cardInfo[lessonBase].SkillLevel < 10)
        {
            rate = 100 * selected.Count(ci => CIDini[ci] == CIDini[lessonBase]);
        }
        if (lesson != null) lesson.ChangeBaseInfos(ObtainPoint, rate);
    }

    /// <summary>The pieces the lesson costs: 80 % of its exp.</summary>
    public int LessonUsePieceCalc()
    {
        return ObtainPoint * 8 / 10;
    }

    /// <summary>Chooses partners for the lesson: the plainest cards first, until the card would reach its
    /// highest level or the pieces run out.</summary>
    public void AutoLessonSelect()
    {
        var lesson = FindObjectOfType<LessonManager>();
        lesson.LessonClearButtonOnClick();
        foreach (int ci in shown.Where(ci => !Locked(ci) && !cardInfo[ci].IsRaised && cardInfo[ci].Rarity < 3)
                     .OrderBy(ci => cardInfo[ci].Rarity).ThenBy(ci => cardInfo[ci].Carat).ThenBy(ci => ci).ToList())
        {
            if (ObtainPoint >= lesson.remainExp || lesson.SelectedCardNum.Count >= 20) break;
            lesson.LessonCardSelect(ci);
            if (LessonUsePieceCalc() > lesson.currentPiece)
            {
                lesson.LessonCardUnselect(ci);
                break;
            }
        }
    }

    public void AutoLessonItemSelect()
    {
        var lesson = FindObjectOfType<LessonManager>();
        lesson.AutoLessonItemSelect(lesson.remainExp);
    }

    /// <summary>The pieces the chosen cards' retake gives.</summary>
    public int ObtainRarePiece(List<int> selected)
    {
        return selected.Sum(ci => RetakePieces[Mathf.Clamp(cardInfo[ci].Rarity, 0, 4)]);
    }

    /// <summary>1 when a chosen card is SR or rarer.</summary>
    public int RarityAlertAppear(List<int> selected)
    {
        return selected.Any(ci => cardInfo[ci].Rarity >= 3) ? 1 : 0;
    }

    /// <summary>1 when a chosen card has been raised.</summary>
    public int RaisedAlertAppear(List<int> selected)
    {
        return selected.Any(ci => cardInfo[ci].IsRaised) ? 1 : 0;
    }

    /// <summary>1 when a chosen card gives the event's bonus.</summary>
    public int BonusAlertAppear(List<int> selected)
    {
        return selected.Any(ci => cardInfo[ci].EventBonus > 0) ? 1 : 0;
    }

    /// <summary>The CV lesson shows the card chosen for it.</summary>
    public void ShowCVLessonBaseInfo(int cid, int uid)
    {
        var info = cardInfo[UIDini.IndexOf(uid)];
        FindObjectOfType<CVLessonManager>().ShowBaseInfos(uid, cid, info.Rarity, info.CvCount, info.SkillLevel, info.Voice, info.Act, info.Sense, info.Intimacy);
    }
}
