/*
 * Edits the five-card units shown on the unit screen, keeping all 55 member slots in flat arrays:
 * indices 0–24 for the five "Etude" parties, 25–49 for the five "Audition" parties and 50–54 for
 * the single "Favorite" party. UpdateUnitList fills these arrays from TakeData and loads their
 * icons; cards are then either swapped one at a time (UnitCardSelected, then UnitListImageChange)
 * or picked as a full set of five (UnitCardSelectAll, then UnitCardsSelectOK). Both paths end in
 * SaveUnitChange, which sends the current unit's UIDs to the party API. Selection state
 * (SelectedCardNum, selectCount and the Temp lists) is shared with the card list director, which
 * owns the selection frames and the locks. Which unit is being edited is set by currentUnitType
 * (0, 1 or 2) and currentUnitNo (0–4).
 */
using AudioSystem;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using fentaNor;
using V2Load;
using V2Data;
using Data;

/// <summary>
/// Unit editing screen; it is used both inside the dorm and, with inDorm false, from a screen that
/// ignores the Favorite slots 50–54.
/// </summary>
public class UnitEditor : MonoBehaviour
{
    /// <summary>
    /// Shared data reader taken in Start; every TakeData call in this class needs Start to have run
    /// first.
    /// </summary>
    Data.TotalDataTake TakeData;
    /// <summary>
    /// Owns the card list. The "thisCard" and "ci" indices used here point into its CIDini, UIDini
    /// and cardInfo lists, which run in parallel.
    /// </summary>
    public CardListDirector _CardListDirector;
    public UnitNameInput _UnitNameInput;
    /// <summary>
    /// One display component per unit slot, indexed the same 0–54 way as UnitMemberCard.
    /// </summary>
    public UnitCard[] _UnitCards;

    public Sprite[] FrameSprites;
    public Sprite[] ElementSprites;
    public Sprite[] GroupSprites;

    public GameObject TopCharacter;
    public Image TopImage;
    public Text CommentText;
    public Text NameText;
    public int topCharaCID = 0;
    public GameObject ImageStore;

    public GameObject LargeFrame;
    public GameObject UnitButtons;
    public GameObject UnitNameInput;
    public GameObject SortButton;
    public GameObject OrderButton;
    public GameObject PossessNumImage;
    public GameObject ShowBase;
    public GameObject OuterFrames;
    public GameObject UnitScrollView;
    public GameObject InFrame;
    public GameObject BackButton1;
    public GameObject BackButton2;
    public GameObject FavoriteFrame;
    public GameObject BonusFrame;

    public GameObject ImproPlayingPanel;
    public GameObject[] PlayingTabs;

    public Button OKButton;
    public Button ClearButton;

    public Button selectAllButton;
    public Button autoButton;
    public Button inputButton;

    /// <summary>
    /// Five icons in the selection bar. Slot i shows SelectedCardNum[i], and only the first
    /// selectCount of them are active.
    /// </summary>
    public GameObject[] SelectedCardImages;
    public SelectedCardIcon[] _SelectedCardIcon;

    /// <summary>
    /// Set by Load when a game is recorded as in progress and the screen is in the dorm;
    /// ChangeUnitNo checks it before calling PlayedJudge.
    /// </summary>
    bool g1IsPlayed;
    /// <summary>
    /// Number of cards currently picked, 0 to 5. It is kept equal to SelectedCardNum.Count, and OK
    /// is enabled only at 5.
    /// </summary>
    public int selectCount;
    /// <summary>
    /// Position in SelectedCardNum of the card being removed, saved before the removal so that
    /// later slots can be shifted down.
    /// </summary>
    int unselect;
    /// <summary>
    /// 1-based number of the Etude party that is in play, or 0 when none is. Comparisons subtract 1
    /// to match currentUnitNo.
    /// </summary>
    int g1PlayingUnit;
    /// <summary>
    /// Card-list indices of the picked cards, in slot order. UnitCardSelectAll appends to it,
    /// UnitCardUnselect removes from it and ReplaceCards swaps within it.
    /// </summary>
    public List<int> SelectedCardNum;
    /// <summary>
    /// Used only when currentUnitType is 1. It holds the CIDs and UIDs of the picked cards so the
    /// temporary locks can be rebuilt after each change.
    /// </summary>
    public List<int> TempSelectedCIDs;
    public List<int> TempSelectedUIDs;

    public GameObject[] ColoredFrames;
    public int currentUnitType = 0;
    public int currentUnitNo = 0;
    /// <summary>
    /// Previous and new unit numbers, passed to ChangeOuterFrame to move the highlight.
    /// </summary>
    int pageBefore;
    int pageAfter;

    /// <summary>
    /// Flat slot index is currentUnitType*25 + currentUnitNo*5 + position. For example, type 1,
    /// unit 2, position 3 gives 25+10+3 = 38. Favorite slots always start at 50.
    /// </summary>
    public GameObject[] UnitMemberCard = new GameObject[55];
    /// <summary>
    /// UID and CID of the card in each slot, filled by UpdateUnitList and overwritten whenever a
    /// slot changes.
    /// </summary>
    public int[] UnitMemberCardUID = new int[55];
    public int[] UnitMemberCardCID = new int[55];
    /// <summary>
    /// Slot index remembered by UnitCardSelected. UnitListImageChange reads it to find the UID
    /// being replaced, so the two must be called in that order.
    /// </summary>
    int unselectTargetNum;

    /// <summary>
    /// World positions of the five selection-bar icons, cached in Start. ChangeCardAlignment uses
    /// them as drop targets, each with a tolerance of permRange.
    /// </summary>
    float[] selectedCardsPosX = new float[5];
    float selectedCardsPosY;
    float permRange;

    /// <summary>
    /// When false, the Favorite slots 50–54 are not drawn or updated, the top character is not set
    /// up, and a single swap closes the party-change panel instead of restoring the dorm layout.
    /// </summary>
    [SerializeField]
    bool inDorm = true;

    /// <summary>
    /// Indexed by the character ID read from the card table to build the top character's sprite
    /// name. Index 0 is null, so valid IDs start at 1.
    /// </summary>
    string[] fileCharaNames = new string[] { null, "arata", "yuna", "shin", "mamoru", "inori", "tsubaki", "ren", "kasumi", "ohta", "rin", "chihiro", "aoi", "momose", "nanao", "hotaru", "mikado", "rikka", "shiroh", "sora", "cosmo2", "midori", "sawa", "azuki", "haruto", "ramma", "rei", "sairi", "tomoe", "ann", "sae" };

    /// <summary>
    /// Rectangle in world coordinates. A selected icon dropped inside it is removed from the
    /// selection.
    /// </summary>
    float unselectUpperLimX;
    float unselectLowerLimX;
    float unselectUpperLimY;
    float unselectLowerLimY;

    /// <summary>
    /// Unit names in GetUnitNames order: 0–4 for Etude, 5–9 for Audition and 10 for Favorite.
    /// UnitCardsSelectComplete sends the matching entry with the party.
    /// </summary>
    public string[] unitName = new string[11];

    public Image[] SubUnitImages;
    public SubUnitCard[] _SubUnitCards;
    public Text SubUnitVoiceText;
    public Text SubUnitActText;
    public Text SubUnitSenseText;

    public GameObject SkillLinkPrefab;
    /// <summary>
    /// Rows created by ShowLinkSkill. Each call destroys the previous rows and rebuilds the list.
    /// </summary>
    List<GameObject> SkillLinks;
    public GameObject SkillLinkContent;
    public Sprite[] SkillLinkRaritySprite;

    public Image LeaderImage;
    public Image LeaderRarityImage;
    public Text LeaderSkillName;
    public Text LeaderSkillExp;

    /// <summary>
    /// Voice started by PlayTopCharaVoice. It is kept so that a new tap can stop the previous clip
    /// first.
    /// </summary>
    public AudioSource playingVoiceSource;
    public bool eventHeld = false;
    /// <summary>
    /// Last studio type given to SetStudioType. The bonus icons are refreshed only when a call
    /// changes it.
    /// </summary>
    public bool inRegularStudio = false;

    /// <summary>
    /// Caches references and the slot positions of the five selection icons. These must be read
    /// from the scene before any drag is tested in ChangeCardAlignment.
    /// </summary>
    void Start()
    {
        TakeData = SingletonMonoBehaviour<TotalDataManager>.Instance.TakeData;
        SkillLinks = new List<GameObject>();
        SelectedCardNum = new List<int>();
        selectCount = 0;
        currentUnitType = 0;
        currentUnitNo = 0;

        selectedCardsPosY = SelectedCardImages[0].transform.position.y;

        for(int i =0; i < 5; i ++)
        {
            selectedCardsPosX[i] = SelectedCardImages[i].transform.position.x;
        }
        // A drop counts as landing on a selection slot when it is less than 0.5 from that slot's
        // centre on both axes.
        permRange = 0.5f;

        unselectLowerLimX = -7.2f;
        unselectUpperLimX = 7.2f;
        unselectLowerLimY = -1.2f;
        unselectUpperLimY = 2.7f;
    }

    public void SetBonusLabel(bool eventheld)
    {
        BonusFrame.SetActive(eventheld);
    }

    //総合画面の押下中にユニット画面を開いたとき、総合でプレイ中かどうかのフラグを取得する。
    public void Load()
    {
        // 総合のプレイ中か判定
        if (TakeData.TakeInt("PlayerGameInfo", "G1PlayingFlag", null) == 1 && inDorm)
        {
            // The in-play party's five card buttons sit at (g1PlayingUnit-1)*5 to +4. For example,
            // party 2 gives slots 5–9, which are made non-interactive so the party can't be
            // changed.
            g1IsPlayed = true;
            g1PlayingUnit = TakeData.TakeInt("PlayerGameInfo", "G1PartyNo", null);
            for(int i = 0; i < 5; i ++)
            {
                UnitMemberCard[(g1PlayingUnit - 1) * 5 + i].GetComponent<Button>().interactable = false;
            }
            // Party 1 is unit 0, which Start selects, so the edit buttons and the in-play panel
            // are applied straight away. Other parties are handled when PlayedJudge runs after a
            // page change.
            if(g1PlayingUnit == 1)
            {
                selectAllButton.interactable = false;
                autoButton.interactable = false;
                inputButton.interactable = false;
                ImproPlayingPanel.SetActive(true);
                PlayingTabs[0].SetActive(true);
            }
        }
        else
        {
            g1IsPlayed = false;
            g1PlayingUnit = 0;
        }

        // Reloads all 55 slots from TakeData. This runs as a coroutine, so the card sprites appear
        // only after loading finishes.
        UnitListUpdate();

        if (inDorm)
        {
            // The top character is picked from the Favorite slots, which are only used in the
            // dorm.
            StartCoroutine(SetTopImage());
        }
    }

    /// <summary>
    /// Disables the selection, auto and input buttons and shows the in-play tab only when the Etude
    /// unit being viewed is the one in play; any other unit gets them back. PlayingTabs is indexed
    /// by currentUnitNo.
    /// </summary>
    public void PlayedJudge()
    {
        if (currentUnitType == 0 && currentUnitNo == g1PlayingUnit - 1)
        {
            selectAllButton.interactable = false;
            autoButton.interactable = false;
            inputButton.interactable = false;
            ImproPlayingPanel.SetActive(true);
            PlayingTabs[currentUnitNo].SetActive(true);
        }
        else
        {
            selectAllButton.interactable = true;
            autoButton.interactable = true;
            inputButton.interactable = true;
            ImproPlayingPanel.SetActive(false);
        }
    }

    //ユニット名の表示
    public void GetUnitNames()
    {
        // ロビバ
        for(int i = 0; i < 5; i ++)
        {
            // Party numbers in the data keys are 1-based, so slot i is read with the key i+1.
            unitName[i] = TakeData.Take("PartyStatusInfo", "Name", "Etude", (i + 1).ToString());
        }
        // オデュレ
        for(int i = 0; i < 5; i ++)
        {
            unitName[i + 5] = TakeData.Take("PartyStatusInfo", "Name", "Audition", (i + 1).ToString());
        }
        // お気に入り
        unitName[10] = TakeData.Take("PartyStatusInfo", "Name", "Favorite", "1");
    }

    /// <summary>
    /// Picks all five current members as the starting selection. Favorite uses party 1, so for type
    /// 2 the base is 50. The member UIDs are turned into card-list indices with IndexOf.
    /// </summary>
    public void PreUnitCardSelectAll()
    {
        int targetUnit = currentUnitType == 2 ? 1 : currentUnitNo + 1;
        for (int i = 0; i < 5; i++)
        {
            UnitCardSelectAll(_CardListDirector.UIDini.IndexOf(UnitMemberCardUID[currentUnitType * 25 + (targetUnit - 1) * 5 + i]));
        }
    }

    /// <summary>
    /// Updates the selection-bar icon of every slot that holds thisCard. A flag of 1 picks the
    /// "_class_up" sprite and any other value picks the plain one. This call reads the sprite
    /// synchronously, unlike the callbacks used elsewhere.
    /// </summary>
    public void SwitchCUImage(int thiscard, int flag)
    {
        for(int i = 0; i < SelectedCardNum.Count; i++)
        {
            if(SelectedCardNum[i] == thiscard)
            {
                SelectedCardImages[i].GetComponent<Image>().sprite = flag == 1 ? SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("card_icon_" + _CardListDirector.CIDini[thiscard] + "_class_up") : SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("card_icon_" + _CardListDirector.CIDini[thiscard]);
            }
        }
    }

    //ユニットのカード全埋めメソッド
    public void UnitCardSelectAll(int thisCard) //thisCardはCMのカードナンバー
    {
        // Adds a card to the next free slot. A sixth card is ignored because of the selectCount
        // guard, so the bar never holds more than five.
        if (selectCount < 5)
        {
            SelectedCardNum.Add(thisCard);
            selectCount++;

            // Passes the 1-based slot number, so the list shows the card's position in the
            // selection.
            _CardListDirector.SetSelectFrame(thisCard,selectCount);

            //オデュレのみの処理
            if(currentUnitType == 1)
            {
                TempSelectedCIDs.Add(_CardListDirector.CIDini[thisCard]);
                TempSelectedUIDs.Add(_CardListDirector.UIDini[thisCard]);

                // Locks every card that shares a character with any picked card. It then unlocks
                // the picked cards themselves, so the same character can't be picked twice while
                // the picked cards stay movable.
                foreach(int cid in TempSelectedCIDs)
                {
                    foreach(int i in _CardListDirector.CiNosFromCID(cid))
                    {
                        _CardListDirector.AddTempLockedCard(i);
                    }
                }

                foreach(int uid in TempSelectedUIDs)
                {
                    _CardListDirector.RemoveTempLockedCard(uid);
                }

                _CardListDirector.LockAllCards();   //オデュレカードドラッグアップの場合,UpdateForFrameの直後にLockAllしているので、選択時に動かないようにここでの処理を行う。
            }

            // The sprite may arrive frames later, after more cards were added, so the callback
            // keeps the slot of this card rather than reading selectCount when it runs.
            int slot = selectCount - 1;
            if (_CardListDirector.cardInfo[thisCard].CuFlag == 1)
            {
                SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("card_icon_" + _CardListDirector.CIDini[thisCard] + "_class_up", (obj) =>
                    {
                        SelectedCardImages[slot].GetComponent<Image>().sprite = obj;
                    });
            }
            else
            {
                SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("card_icon_" + _CardListDirector.CIDini[thisCard], (obj) =>
                {
                    SelectedCardImages[slot].GetComponent<Image>().sprite = obj;
                });
            }

            // Uses the slot just filled, which is selectCount-1 after the increment. The icon
            // stores its UID, rarity and card index so it can be swapped or shifted later.
            SelectedCardImages[selectCount - 1].SetActive(true);
            _SelectedCardIcon[selectCount - 1].uid = _CardListDirector.UIDini[thisCard];
            _SelectedCardIcon[selectCount - 1].rarity = _CardListDirector.cardInfo[thisCard].Rarity;
            _SelectedCardIcon[selectCount - 1].thiscard = thisCard;
            _SelectedCardIcon[selectCount - 1].ChangeRarityFrame();

            // OK requires a full set of five, while Clear is useful as soon as one card is picked.
            if (selectCount == 5) OKButton.interactable = true;
            ClearButton.interactable = true;
        }
    }

    /// <summary>
    /// Removes a card and closes the gap. With four picked and slot 1 removed, the loop copies
    /// slots 2 and 3 down into 1 and 2, and image 3 is hidden. selectCount is decreased only after
    /// the loop, so the loop bound uses the old count.
    /// </summary>
    public void UnitCardUnselect(int thisCard)
    {                   //オデュレのとき,一番初めはTempLockedCardUnlockによる表示がないが、全選択のメソッド内で表示があるため安心。
        unselect = SelectedCardNum.IndexOf(thisCard);

        _CardListDirector.SetSelectFrame(thisCard, 0);

        SelectedCardNum.Remove(thisCard);
        // The last visible slot is hidden because every card after the removed one moves forward
        // by one.
        SelectedCardImages[selectCount - 1].SetActive(false);

        //後方の選択済みカードの番号を前進させる
        _CardListDirector.ChangeSelectNumFrames(unselect, SelectedCardNum);

        for(int i = unselect; i < selectCount - 1; i ++)
        {
            _SelectedCardIcon[i].uid = _SelectedCardIcon[i + 1].uid;
            _SelectedCardIcon[i].rarity = _SelectedCardIcon[i + 1].rarity;
            _SelectedCardIcon[i].thiscard = _SelectedCardIcon[i + 1].thiscard;

            // SelectedCardNum has already lost the removed card here, so SelectedCardNum[i] is the
            // card that moves into slot i. The sprite may arrive after the loop has moved on, so
            // the callback keeps its own copy of the slot.
            int slot = i;
            if(_CardListDirector.cardInfo[SelectedCardNum[i]].CuFlag == 1)
            {
                SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("card_icon_" + _CardListDirector.CIDini[SelectedCardNum[i]] + "_class_up", (obj) =>
                {
                    SelectedCardImages[slot].GetComponent<Image>().sprite = obj;
                });

            }
            else
            {
                SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("card_icon_" + _CardListDirector.CIDini[SelectedCardNum[i]], (obj) =>
                {
                    SelectedCardImages[slot].GetComponent<Image>().sprite = obj;
                });
            }

            _SelectedCardIcon[i].ChangeRarityFrame();
        }

        selectCount--;

        //オデュレの場合の処理
        if (currentUnitType == 1)
        {
            // For Audition, all temporary locks are cleared and rebuilt from the remaining picks.
            // The removed card's character becomes selectable again, and the other picks keep
            // their locks.
            TempSelectedCIDs.Remove(_CardListDirector.CIDini[thisCard]);
            TempSelectedUIDs.Remove(_CardListDirector.UIDini[thisCard]);

            _CardListDirector.TempLockedCardUnlock();

            foreach (int cid in TempSelectedCIDs)
            {
                foreach (int i in _CardListDirector.CiNosFromCID(cid))
                {
                    _CardListDirector.AddTempLockedCard(i);
                }
            }

            foreach (int uid in TempSelectedUIDs)
            {
                _CardListDirector.RemoveTempLockedCard(uid);
            }

            _CardListDirector.LockAllCards();   //オデュレカードドラッグアウトの場合,UpdateForFrameの直後にLockAllしているので、解除時に動くようにここでの処理を行う。
        }

        // The bar now holds fewer than five cards, so OK is always disabled here.
        OKButton.interactable = false;
        if (selectCount == 0) ClearButton.interactable = false;
    }

    /// <summary>
    /// Clears each picked card's frame before SelectedCardNum is emptied, because the loop reads
    /// it. For Audition, both the temporary locks and the general locks are released.
    /// </summary>
    public void ClearAllButtonOnClick()
    {
        for (int i = 0; i < selectCount; i++)
        {
            _CardListDirector.SetSelectFrame(SelectedCardNum[i], 0);

            SelectedCardImages[i].SetActive(false);
        }

        SelectedCardNum.Clear();
        selectCount = 0;

        if (currentUnitType == 1)
        {
            TempSelectedCIDs.Clear();
            TempSelectedUIDs.Clear();

            _CardListDirector.TempLockedCardUnlock();
            _CardListDirector.UnLockCards();
        }

        OKButton.interactable = false;
        ClearButton.interactable = false;
    }

    //カードリストからユニットのカードを選んだときの処理
    public void UnitCardSelected(int unitCardNum)
    {
        // half is the unit this slot belongs to. For example, slot 27 gives half 5, so the other
        // members at 25, 26, 28 and 29 are locked. In Audition units, every card of those members'
        // characters is locked too, so the replacement can't duplicate a character.
        int half = unitCardNum / 5;

        unselectTargetNum = unitCardNum;

        for (int i = half * 5; i < unitCardNum; i++)
        {
            _CardListDirector.AddTempLockedCard(_CardListDirector.UIDini.IndexOf(UnitMemberCardUID[i]) );

            if (currentUnitType == 1)
            {
                foreach (int ci in _CardListDirector.CiNosFromCID(UnitMemberCardCID[i]))
                {
                    _CardListDirector.AddTempLockedCard(ci);
                }
            }
        }

        for (int i = unitCardNum + 1; i < half * 5 + 5; i++)
        {
            _CardListDirector.AddTempLockedCard(_CardListDirector.UIDini.IndexOf(UnitMemberCardUID[i]) );

            if (currentUnitType == 1)
            {
                foreach (int ci in _CardListDirector.CiNosFromCID(UnitMemberCardCID[i]))
                {
                    _CardListDirector.AddTempLockedCard(ci);
                }
            }
        }

        // Slots 25 and above are Audition or Favorite, and the bonus display is hidden for them.
        if (unitCardNum > 24) _CardListDirector.HideBonus();

        _CardListDirector.CardMove(1);
    }

    public void UnitListUpdate()
    {
        StartCoroutine(UpdateUnitList());
    }

    /// <summary>
    /// Reads all 55 slots from party data. Each slot's key is the party type, the 1-based party
    /// number and the position i%5. For example, i=37 reads "Audition", "3", "2". It collects one
    /// "card_icon_m_" sprite name per slot in slot order, waits for a single batch load, and then
    /// assigns the sprites.
    /// </summary>
    IEnumerator UpdateUnitList()
    {
        List<string> necessarySprites = new List<string>();
        int[] unitCardNums = new int[55];

        for (int i = 0; i < 55; i++)
        {
            if (i < 5)
            {
                UnitMemberCardUID[i] = TakeData.TakeInt("PartyStatusInfo", "MemberCardUID", "Etude", "1", i.ToString());
            }
            else if (i < 10)
            {
                UnitMemberCardUID[i] = TakeData.TakeInt("PartyStatusInfo", "MemberCardUID", "Etude", "2", (i % 5).ToString());
            }
            else if (i < 15)
            {
                UnitMemberCardUID[i] = TakeData.TakeInt("PartyStatusInfo", "MemberCardUID", "Etude", "3", (i % 5).ToString());
            }
            else if (i < 20)
            {
                UnitMemberCardUID[i] = TakeData.TakeInt("PartyStatusInfo", "MemberCardUID", "Etude", "4", (i % 5).ToString());
            }
            else if (i < 25)
            {
                UnitMemberCardUID[i] = TakeData.TakeInt("PartyStatusInfo", "MemberCardUID", "Etude", "5", (i % 5).ToString());
            }
            else if (i < 30)
            {
                UnitMemberCardUID[i] = TakeData.TakeInt("PartyStatusInfo", "MemberCardUID", "Audition", "1", (i % 5).ToString());
            }
            else if (i < 35)
            {
                UnitMemberCardUID[i] = TakeData.TakeInt("PartyStatusInfo", "MemberCardUID", "Audition", "2", (i % 5).ToString());
            }
            else if (i < 40)
            {
                UnitMemberCardUID[i] = TakeData.TakeInt("PartyStatusInfo", "MemberCardUID", "Audition", "3", (i % 5).ToString());
            }
            else if (i < 45)
            {
                UnitMemberCardUID[i] = TakeData.TakeInt("PartyStatusInfo", "MemberCardUID", "Audition", "4", (i % 5).ToString());
            }
            else if (i < 50)
            {
                UnitMemberCardUID[i] = TakeData.TakeInt("PartyStatusInfo", "MemberCardUID", "Audition", "5", (i % 5).ToString());
            }
            else
            {
                UnitMemberCardUID[i] = TakeData.TakeInt("PartyStatusInfo", "MemberCardUID", "Favorite", "1", (i % 5).ToString());
            }

            // The CID is looked up from the UID in the card status data and kept alongside it for
            // sprite names and character checks.
            UnitMemberCardCID[i] = TakeData.TakeInt("CardStatusInfo", "CharacterCardID", UnitMemberCardUID[i].ToString());

            if(TakeData.TakeInt("CardStatusInfo", "ClassUpDesignFlag", UnitMemberCardUID[i].ToString()) == 1)
            {
                necessarySprites.Add("card_icon_m_" + UnitMemberCardCID[i].ToString() + "_class_up");
            }
            else
            {
                necessarySprites.Add("card_icon_m_" + UnitMemberCardCID[i].ToString());
            }

            unitCardNums[i] = i;
        }

        bool finishload = false;

        // The coroutine checks the completion flag once per frame. If the callback never fires,
        // the sprites are never assigned.
        SingletonMonoBehaviour<V2ResourceManager>.Instance.LoadAllSpritesbyList(0, necessarySprites, () => { finishload = true; });
        
        while (!finishload)
        {
            yield return null;
        }

        // unitCardNums[i] and necessarySprites[i] refer to the same slot, which
        // ChangeUnitCardSprites relies on.
        ChangeUnitCardSprites(unitCardNums, necessarySprites);
    }

    /// <summary>
    /// Assigns already-loaded sprites by name. Outside the dorm a full 55-slot list is cut to 50,
    /// so the Favorite slots are skipped. A 5-slot list from CompleteUnitSelectAll is left as it
    /// is.
    /// </summary>
    void ChangeUnitCardSprites(int[] unitcardnums, List<string> necessarysprites)
    {
        if (inDorm)
        {
            for (int i = 0; i < unitcardnums.Length; i++)
            {
                UnitMemberCard[unitcardnums[i]].GetComponent<Image>().sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite(necessarysprites[i]);
            }
        }
        else
        {
            int len = unitcardnums.Length;

            if (len == 55) len = 50;

            for (int i = 0; i < len; i++)
            {
                UnitMemberCard[unitcardnums[i]].GetComponent<Image>().sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite(necessarysprites[i]);
            }
        }

    }

    //_UnitCards[unitCardNum].UpdateShownInfo(_CardListDirector.CUInfos);のうち、MUI以外が実行された直後に使うメソッド。
    public void UnitListImageChange(int uid, int cid, int unitnum)
    {
        // Finishes a single-card swap: the unit slot unitnum gets card uid/cid, with the class-up
        // sprite chosen from the card's CuFlag. The slot's icon is loaded asynchronously and set
        // when it arrives.
        if( _CardListDirector.cardInfo[_CardListDirector.UIDini.IndexOf(uid)].CuFlag == 1 )
        {
            SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("card_icon_m_" + cid + "_class_up", (obj) => { UnitMemberCard[unitnum].GetComponent<Image>().sprite = obj; });
        }
        else
        {
            SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("card_icon_m_" + cid, (obj) => { UnitMemberCard[unitnum].GetComponent<Image>().sprite = obj; });
        }

        // Reads the old UID at unselectTargetNum before the arrays below are overwritten, so the
        // list can move its in-unit flags from the old card to the new one.
        _CardListDirector.SwitchUnitFlags( uid, UnitMemberCardUID[unselectTargetNum] );

        _UnitCards[unitnum].UpdateShownInfo(_CardListDirector.UnitCardInfos(uid));

        UnitMemberCardUID[unitnum] = uid;
        UnitMemberCardCID[unitnum] = cid;

        // Closes the card list controls and brings the unit view back. Outside the dorm the
        // party-change panel is found by its scene path and hidden.
        LargeFrame.SetActive(false);
        SortButton.SetActive(false);
        OrderButton.SetActive(false);
        PossessNumImage.SetActive(false);
        BackButton2.SetActive(false);

        if (inDorm)
        {
            UnitButtons.SetActive(true);
            UnitNameInput.SetActive(true);
            ShowBase.SetActive(true);
            OuterFrames.SetActive(true);
            UnitScrollView.SetActive(true);
            InFrame.SetActive(true);
            BackButton1.SetActive(true);

        }
        else
        {
            GameObject.Find("MainCanvas/SafeArea/PartyChange/Panel").SetActive(false);
        }

        // Temporary locks from UnitCardSelected are released before saving, so the next swap
        // starts clean.
        _CardListDirector.TempLockedCardUnlock();
        SaveUnitChange();

        if (inDorm)
        {
            FavFrameReOpen();
        }
    }

    /// <summary>
    /// Favorite is type 2, and only that view has the extra frame to show again.
    /// </summary>
    public void FavFrameReOpen()
    {
        if (currentUnitType == 2) FavoriteFrame.SetActive(true);
    }

    //ユニットのカード変更の完了処理。現在の画面より一つ後戻り。
    public void UnitCardsSelectOK()
    {
        // Runs as a coroutine because the five new icons must finish loading before they are
        // shown.
        StartCoroutine(CompleteUnitSelectAll());
    }

    /// <summary>
    /// Writes the five picked cards into the current unit's slots, in selection order. The base is
    /// 50 for Favorite, otherwise type*25 + unit*5; for example, type 0 unit 3 starts at 15. It
    /// relies on exactly five picks, which is the only case where OK is enabled.
    /// </summary>
    IEnumerator CompleteUnitSelectAll()
    {
        int startNum = 50;

        if (currentUnitType != 2) startNum = currentUnitType * 25 + currentUnitNo * 5;

        List<string> necessarySprites = new List<string>();
        int[] unitCardNums = new int[5];
        //各スプライト名の取得
        for (int i = 0; i < 5; i++)
        {
            if (_CardListDirector.cardInfo[SelectedCardNum[i]].CuFlag == 1)
            {
                necessarySprites.Add("card_icon_m_" + _CardListDirector.CIDini[SelectedCardNum[i]] + "_class_up");
            }
            else
            {
                necessarySprites.Add("card_icon_m_" + _CardListDirector.CIDini[SelectedCardNum[i]]);
            }

            unitCardNums[i] = startNum + i;

            // Flags are switched while the slot still holds the outgoing UID, which is overwritten
            // on the next line.
            _CardListDirector.SwitchUnitFlags(_CardListDirector.UIDini[SelectedCardNum[i]], UnitMemberCardUID[startNum + i]);

            UnitMemberCardUID[startNum + i] = _CardListDirector.UIDini[SelectedCardNum[i]];  //ユニットリストのUID更新
            UnitMemberCardCID[startNum + i] = _CardListDirector.CIDini[SelectedCardNum[i]];  //ユニットリストのCID更新

            //ユニットカードスクリプト群の更新
            _UnitCards[startNum + i].UpdateShownInfo(_CardListDirector.UnitCardInfos(UnitMemberCardUID[startNum + i]));
        }

        bool finishload = false;

        SingletonMonoBehaviour<V2ResourceManager>.Instance.LoadAllSpritesbyList(0, necessarySprites, () => { finishload = true; });

        while (!finishload)
        {
            yield return null;
            Debug.Log("w");
        }

        //各ユニットの画像の更新
        ChangeUnitCardSprites(unitCardNums, necessarySprites);

        // The selection is cleared only after the unit arrays have been updated, because the loop
        // above reads SelectedCardNum.
        for (int i = 0; i < selectCount; i ++)
        {
            SelectedCardImages[i].SetActive(false);
            _CardListDirector.SetSelectFrame(SelectedCardNum[i], 0);
        }

        SelectedCardNum.Clear();
        selectCount = 0;

        if(currentUnitType == 1)
        {
            TempSelectedCIDs.Clear();
            TempSelectedUIDs.Clear();
            _CardListDirector.TempLockedCardUnlock();
            _CardListDirector.UnLockCards();
        }

        // Saving starts a separate coroutine and is not awaited here.
        SaveUnitChange();
    }

    //変更後のユニットをパーティAPIに送信して保存する
    public IEnumerator UnitCardsSelectComplete()
    {
        // Sends the current unit's five UIDs to the party API and then recalculates the displayed
        // parameters. The party type sent is currentUnitType+1. The name index matches
        // GetUnitNames: type 1 unit 2 gives 2+5 = 7, and Favorite gives 10.
        List<int> SendList = new List<int>();

        int partyNum = currentUnitType == 2 ? 1 : currentUnitNo + 1;
        int unitnameNo = currentUnitType == 2 ? 10 : currentUnitNo + currentUnitType * 5;

        for (int i = 0; i < 5; i++)
        {
            SendList.Add(UnitMemberCardUID[currentUnitType * 25 + ((partyNum - 1) * 5) + i]);
        }

        // UnitParamCalc runs only after the API coroutine has finished.
        yield return StartCoroutine(SingletonMonoBehaviour<MemberDataManager>.Instance.CallPartyAPI(currentUnitType + 1, partyNum, unitName[unitnameNo] , SendList, null ));
        _CardListDirector.UnitParamCalc();
    }

    //変更時の保存処理。
    public void SaveUnitChange()
    {
        StartCoroutine(UnitCardsSelectComplete());
    }

    //ユニットの何番目か、を変更する
    public void ChangeUnitNo(int addNum)
    {
        // Steps the page with wrap-around. From 0 with -1 it gives (0-1+5)%5 = 4, and from 4 with
        // +1 it gives 10%5 = 0. The result stays in 0–4 for any addNum of -5 or more.
        pageBefore = currentUnitNo;
        currentUnitNo = (currentUnitNo + addNum + 5) % 5;
        pageAfter = currentUnitNo;

        //今までの黄枠を消し、新しい黄枠を表示する。
        ChangeOuterFrame(pageBefore, pageAfter);

        if (g1IsPlayed)
        {
            PlayedJudge();
        }

        // Refreshes the name field and the parameter totals for the newly shown unit.
        _UnitNameInput.ChangeInputText();
        _CardListDirector.UnitParamCalc();

        //新しくロビバをプレイした場合、Buttonのinteractableは更新されないため修正する。
        if (currentUnitType == 0 && currentUnitNo == g1PlayingUnit - 1)
        {
            selectAllButton.interactable = false;
            autoButton.interactable = false;
            inputButton.interactable = false;
        }
    }

    /// <summary>
    /// Jumps straight to a page. Selecting the current page returns early, so the frame is never
    /// switched off and on again.
    /// </summary>
    public void ChangeUnitNoByTarget(int targetNo)
    {
        if (currentUnitNo == targetNo)
        {
            return;
        }

        pageBefore = currentUnitNo;
        currentUnitNo = targetNo % 5;
        pageAfter = currentUnitNo;

        //今までの黄枠を消し、新しい黄枠を表示する。
        ChangeOuterFrame(pageBefore, pageAfter);

        if (g1IsPlayed)
        {
            PlayedJudge();
        }

        _UnitNameInput.ChangeInputText();
        _CardListDirector.UnitParamCalc();

        //新しくロビバをプレイした場合、Buttonのinteractableは更新されないため修正する。
        if (currentUnitType == 0 && currentUnitNo == g1PlayingUnit - 1)
        {
            selectAllButton.interactable = false;
            autoButton.interactable = false;
            inputButton.interactable = false;
        }
    }

    /// <summary>
    /// Turns off the old highlight before turning on the new one. When both are the same index, the
    /// highlight ends up shown.
    /// </summary>
    void ChangeOuterFrame(int beforeUnitNo, int afterUnitNo)
    {
        ColoredFrames[beforeUnitNo].SetActive(false);
        ColoredFrames[afterUnitNo].SetActive(true);
    }

    /// <summary>
    /// Handles the drop of selection icon n at world position pos. A drop inside the unselect
    /// rectangle removes the card. A drop within permRange of the selection row's y and of another
    /// filled slot's x swaps the two. Any other drop leaves the selection unchanged.
    /// </summary>
    public void ChangeCardAlignment(int n , Vector3 pos)
    {
        if (pos.x > unselectLowerLimX && pos.x < unselectUpperLimX && pos.y > unselectLowerLimY && pos.y < unselectUpperLimY)
        {
            //ユニット計算画面から外されたことを知らせて、戻る処理を記述。
            //pos.x,yでそれぞれ-7.2 ~ 7.2, -1.2 ~ 2.7の範囲内にあるかどうか。そいつを判定すればおｋ

            UnitCardUnselect(SelectedCardNum[n]);
        }
        else if (pos.y > selectedCardsPosY - permRange && pos.y < selectedCardsPosY + permRange)
        {
            // Only filled slots are tested, and the icon's own slot is skipped, so dropping an
            // icon back in place does nothing.
            for (int i = 0; i < selectCount; i ++)
            {
                if (n != i && pos.x > selectedCardsPosX[i] - permRange && pos.x < selectedCardsPosX[i] + permRange)
                {
                    ReplaceCards(i, n);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Swaps slots a and b in SelectedCardNum and the list's frame numbers. It then reloads both
    /// icons from their new cards and swaps the stored UID, rarity and card index, so the icon data
    /// stays matched to SelectedCardNum.
    /// </summary>
    void ReplaceCards(int a, int b)
    {
        //a, bは入れ替え先。要素を入れ替える

        int temp = SelectedCardNum[a];
        SelectedCardNum[a] = SelectedCardNum[b];
        SelectedCardNum[b] = temp;

        _CardListDirector.ReplaceSelectFrameNums(SelectedCardNum[a], a, SelectedCardNum[b], b);

        //a,bの配置通りに要素を入れ替える
        //その後、a,bの配置通りに画像を入れ替える

        if (_CardListDirector.cardInfo[SelectedCardNum[a]].CuFlag == 1)
        {
            SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("card_icon_" + _CardListDirector.CIDini[SelectedCardNum[a]] + "_class_up", (obj) => { SelectedCardImages[a].GetComponent<Image>().sprite = obj; });
        }
        else
        {
            SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("card_icon_" + _CardListDirector.CIDini[SelectedCardNum[a]], (obj) => { SelectedCardImages[a].GetComponent<Image>().sprite = obj;});
        }

        if (_CardListDirector.cardInfo[SelectedCardNum[b]].CuFlag == 1)
        {
            SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("card_icon_" + _CardListDirector.CIDini[SelectedCardNum[b]] + "_class_up", (obj) => { SelectedCardImages[b].GetComponent<Image>().sprite = obj; });
        }
        else
        {
            SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("card_icon_" + _CardListDirector.CIDini[SelectedCardNum[b]], (obj) => { SelectedCardImages[b].GetComponent<Image>().sprite = obj; });
        }

        temp = _SelectedCardIcon[a].uid;
        _SelectedCardIcon[a].uid = _SelectedCardIcon[b].uid;
        _SelectedCardIcon[b].uid = temp;

        temp = _SelectedCardIcon[a].rarity;
        _SelectedCardIcon[a].rarity = _SelectedCardIcon[b].rarity;
        _SelectedCardIcon[b].rarity = temp;

        _SelectedCardIcon[a].ChangeRarityFrame();
        _SelectedCardIcon[b].ChangeRarityFrame();

        temp = _SelectedCardIcon[a].thiscard;
        _SelectedCardIcon[a].thiscard = _SelectedCardIcon[b].thiscard;
        _SelectedCardIcon[b].thiscard = temp;
    }

    //オデュレのサブユニットを示す
    public void ShowSubUnit()
    {
        // Shows the sub-members stored for the current Audition party. Slots from the stored count
        // up to 9 are hidden. The three practice parameters of the shown cards are summed into the
        // totals.
        int num = TakeData.TakeInt("PartyStatusInfo", "SubCardUIDCount", "Audition", (currentUnitNo + 1).ToString());

        // Ten sub slots are assumed, so a count above 10 would go past _SubUnitCards.
        for(int i = num; i < 10; i ++)
        {
            _SubUnitCards[i].HideCard();
        }

        int vsum = 0;
        int asum = 0;
        int ssum = 0;

        for (int i = 0; i < num; i ++)
        {
            int suid = TakeData.TakeInt("PartyStatusInfo", "SubCardUID", "Audition", (currentUnitNo + 1).ToString(), i.ToString());
            int scid = TakeData.TakeInt("CardStatusInfo", "CharacterCardID", suid.ToString());
            int sRarity = TakeData.TakeInt("CardTableData", "Rarity", scid.ToString());

            vsum += TakeData.TakeInt("CardStatusInfo", "Param1Prac", suid.ToString());
            asum += TakeData.TakeInt("CardStatusInfo", "Param2Prac", suid.ToString());
            ssum += TakeData.TakeInt("CardStatusInfo", "Param3Prac", suid.ToString());

            // A callback may run after the loop has moved on, so it keeps its own copy of the slot.
            int slot = i;
            if (_CardListDirector.cardInfo[_CardListDirector.UIDini.IndexOf(suid)].CuFlag == 1)
            {
                SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("card_icon_" + scid + "_class_up", (obj) => { SubUnitImages[slot].GetComponent<Image>().sprite = obj; });
            }
            else
            {
                SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("card_icon_" + scid , (obj) => { SubUnitImages[slot].GetComponent<Image>().sprite = obj; });
            }
            

            _SubUnitCards[i].SetFrame(sRarity);
        }

        // Adding string.Empty turns each total into its text form.
        SubUnitVoiceText.text = vsum + string.Empty;
        SubUnitActText.text = asum + string.Empty;
        SubUnitSenseText.text = ssum + string.Empty;
    }

    //そのユニットに設定されているリンクスキルを表示する
    public int ShowLinkSkill()
    {
        //リーダーの情報を書く
        if (_CardListDirector.cardInfo[_CardListDirector.UIDini.IndexOf(UnitMemberCardUID[25 + currentUnitNo * 5])].CuFlag == 1)
        {
            // The leader is always the first card of the current Audition unit, at slot 25 +
            // unit*5.
            LeaderImage.sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("card_icon_" + UnitMemberCardCID[25 + currentUnitNo * 5] + "_class_up");
        }
        else
        {
            LeaderImage.sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("card_icon_" + UnitMemberCardCID[25 + currentUnitNo * 5]);
        }

        // Rarity is 1-based and the sprite array is 0-based, so rarity 1 uses element 0.
        LeaderRarityImage.sprite = SkillLinkRaritySprite[_CardListDirector.cardInfo[_CardListDirector.UIDini.IndexOf(UnitMemberCardUID[25 + currentUnitNo * 5])].Rarity - 1];
        LeaderSkillName.text = TakeData.Take("CardTableData", "LeaderSkillName", UnitMemberCardCID[25 + currentUnitNo * 5].ToString());

        int lskillTypeCode = TakeData.TakeInt("CardTableData", "LeaderSkillTypeCode", UnitMemberCardCID[25 + currentUnitNo * 5].ToString());
        int lskillTypeparam1 = TakeData.TakeInt("CardTableData", "LeaderSkillTypeParam1", UnitMemberCardCID[25 + currentUnitNo * 5].ToString());
        int lskillTypeparam2 = TakeData.TakeInt("CardTableData", "LeaderSkillTypeParam2", UnitMemberCardCID[25 + currentUnitNo * 5].ToString());
        int lskillTypeparam3 = TakeData.TakeInt("CardTableData", "LeaderSkillTypeParam3", UnitMemberCardCID[25 + currentUnitNo * 5].ToString());

        // The leader skill code and its three parameters from the card table are turned into
        // readable text by LeaderSkillType.
        LeaderSkillExp.text = LeaderSkillType(lskillTypeCode, lskillTypeparam1, lskillTypeparam2, lskillTypeparam3);

        // Called with the same party key before the link count and IDs are read. Its return value
        // is not used.
        TakeData.Take("PartyLinkInfo", "Update", (currentUnitNo + 1).ToString());
        int linkIDAmount = TakeData.TakeInt("PartyLinkInfo", "LinkSkillCount", (currentUnitNo + 1).ToString());
        int[] iD = new int[linkIDAmount];

        for(int i = 0; i < linkIDAmount; i ++)
        {
            iD[i] = TakeData.TakeInt("PartyLinkInfo", "LinkID", (currentUnitNo + 1).ToString(), i.ToString());
        }

        //リストに設定されている数リンクが設定されているので、リンクの名前、リンクの効果、発動対象、発動対象の画像、発動対象のレア度の順で書き込んでいく
        foreach (GameObject a in SkillLinks)
        {
            // Rows from the previous call are destroyed and the list is replaced, so only this
            // unit's links remain.
            Destroy(a);
        }

        SkillLinks = new List<GameObject>();

        for (int i = 0; i < linkIDAmount; i++)   //スキルごと
        {
            //スキル欄の生成
            SkillLinks.Add(MonoBehaviour.Instantiate(SkillLinkPrefab, SkillLinkContent.transform));

            //スキル欄の座標調整
            SkillLinks[i].transform.localPosition = new Vector3(422, -300- 105 * i , 0);

            //リンクスキル名の書き込み
            SkillLinks[i].transform.Find("SkillName").GetComponent<Text>().text = TakeData.Take("CharacterLinkTableData", "LinkSkillName", iD[i].ToString());

            //発動条件の書き込み
            int typeCode = TakeData.TakeInt("CharacterLinkTableData", "ParamCode", iD[i].ToString());
            int typeVal = TakeData.TakeInt("CharacterLinkTableData", "EffectValue", iD[i].ToString());
            SkillLinks[i].transform.Find("Exp").GetComponent<Text>().text = LinkSkillType(typeCode, typeVal);
            
            //対象人数
            int charaAmount = TakeData.TakeInt("CharacterLinkTableData", "CharaCount", iD[i].ToString());

            //対象CharaID
            int[] id = new int[charaAmount];
            for(int j = 0; j < charaAmount; j ++)
            {
                id[j] = TakeData.TakeInt("CharacterLinkTableData", "CharaID", iD[i].ToString(), j.ToString());
            }

            //キャラクターごとにUIDを格納しなおす
            //UIDList -> linkUIDList \ コードの簡易化のため

            List<int> linkUIDList = new List<int>();
            List<int> linkCIDList = new List<int>();

            // For each character the link targets, every unit member whose card has that character
            // is collected. Matches are added in link order, then member order.
            foreach(int thisid in id)
            {
                for(int j = 0; j < 5; j ++)
                {
                    if(TakeData.TakeInt("CardTableData", "CharaID", UnitMemberCardCID[25 + currentUnitNo * 5 + j].ToString()) == thisid)
                    {
                        linkUIDList.Add(UnitMemberCardUID[25 + currentUnitNo * 5 + j]);
                        linkCIDList.Add(UnitMemberCardCID[25 + currentUnitNo * 5 + j]);
                    }
                }
            }

            //UIDとIDは対応しているはず。

            //UIDList.Countが0のとき、何も書き込まず、UID.Countが0になった時点で下のforの意味がなくなり、icon0から順番に消していく。
            for (int k = 0; k < linkUIDList.Count; k++)
            {
                //キャラクタの順番ごと

                //選ばれたキャラのUIDの数だけ表示する
                //5人いて、2人しか選ばれていなかった場合を想定。
                //0~1目にしか表示できないため、linkUIDList.Countでカウントすると、
                //配列をopenしていない場合にバグを起こしてしまう。
                SkillLinks[i].transform.Find("icon" + k.ToString()).gameObject.SetActive(true);

                // Icons are filled from the end of the match list, so icon0 shows the last match.
                if (_CardListDirector.cardInfo[_CardListDirector.UIDini.IndexOf(linkUIDList[linkUIDList.Count - 1 - k])].CuFlag == 1)
                {
                    SkillLinks[i].transform.Find("icon" + k.ToString()).gameObject.GetComponent<Image>().sprite
                    = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("card_icon_" + linkCIDList[linkUIDList.Count - 1 - k].ToString() + "_class_up");
                }
                else
                {
                    SkillLinks[i].transform.Find("icon" + k.ToString()).gameObject.GetComponent<Image>().sprite
                    = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("card_icon_" + linkCIDList[linkUIDList.Count - 1 - k].ToString());
                }
                    
                SkillLinks[i].transform.Find("icon" + k.ToString()).transform.Find("Rarity").gameObject.GetComponent<Image>().sprite
                    = SkillLinkRaritySprite[_CardListDirector.cardInfo[_CardListDirector.UIDini.IndexOf(linkUIDList[linkUIDList.Count - 1 - k])].Rarity - 1];
            }

            // Icons after the last match, up to icon4, are hidden. A row rebuilt with fewer
            // matches therefore shows no leftover icons.
            for (int k = linkUIDList.Count; k < 5; k++)
            {
                SkillLinks[i].transform.Find("icon" + k.ToString()).gameObject.SetActive(false);
            }
        }

        // Returns the number of link skills shown.
        return linkIDAmount;
    }

    /// <summary>
    /// Builds the leader skill text from fixed text fragments. Code 1 applies to all members, code
    /// 2 picks a group from param1 (1–6), and code 3 picks an attribute from param1 (1–4). The stat
    /// is chosen by param1 for code 1 and by param2 otherwise: 0 for all, 1 Voice, 2 Act, 3 Sense.
    /// The last parameter becomes the percentage; for example, code 1 with params 2 and 10 gives
    /// "全員の" + "Actを" + "10%up!". An unknown code returns an empty string, and an unknown parameter
    /// only drops its fragment.
    /// </summary>
    string LeaderSkillType(int skilltypecode, int skillTypeparam1, int skillTypeparam2, int skillTypeparam3)
    {
        string exp = string.Empty;

        switch (skilltypecode)
        {
            case 1:
                exp += "全員の";
                switch (skillTypeparam1)
                {
                    case 0:
                        exp += "全パラメータを";
                        break;
                    case 1:
                        exp += "Voiceを";
                        break;
                    case 2:
                        exp += "Actを";
                        break;
                    case 3:
                        exp += "Senseを";
                        break;
                    default:
                        break;
                }
                exp += skillTypeparam2 + "%up!";
                break;
            case 2:
                switch(skillTypeparam1)
                {
                    case 1:
                        exp += "MAISYの";
                        break;
                    case 2:
                        exp += "Hot-Bloodの";
                        break;
                    case 3:
                        exp += "Prid'sの";
                        break;
                    case 4:
                        exp += "Re:Flyの";
                        break;
                    case 5:
                        exp += "エメ☆カレの";
                        break;
                    case 6:
                        exp += "dropの";
                        break;
                    default:
                        break;
                }
                switch (skillTypeparam2)
                {
                    case 0:
                        exp += "全パラメータを";
                        break;
                    case 1:
                        exp += "Voiceを";
                        break;
                    case 2:
                        exp += "Actを";
                        break;
                    case 3:
                        exp += "Senseを";
                        break;
                    default:
                        break;
                }
                exp += skillTypeparam3 + "%up!";
                break;
            case 3:
                switch (skillTypeparam1)
                {
                    case 1:
                        exp += "エース属性の";
                        break;
                    case 2:
                        exp += "キング属性の";
                        break;
                    case 3:
                        exp += "クイーン属性の";
                        break;
                    case 4:
                        exp += "ジャック属性の";
                        break;
                    default:
                        break;
                }
                switch (skillTypeparam2)
                {
                    case 0:
                        exp += "全パラメータを";
                        break;
                    case 1:
                        exp += "Voiceを";
                        break;
                    case 2:
                        exp += "Actを";
                        break;
                    case 3:
                        exp += "Senseを";
                        break;
                    default:
                        break;
                }
                exp += skillTypeparam3 + "%up!";
                break;
        }

        return exp;
    }

    /// <summary>
    /// Same stat mapping as the leader text, with 0 for all, 1 Voice, 2 Act and 3 Sense, followed
    /// by val as the percentage. For example, (3, 5) gives "Senseを5%up!".
    /// </summary>
    string LinkSkillType(int skillTypeparam1, int val)
    {
        string exp = string.Empty;
        switch (skillTypeparam1)
        {
            case 0:
                exp += "全パラメータを";
                break;
            case 1:
                exp += "Voiceを";
                break;
            case 2:
                exp += "Actを";
                break;
            case 3:
                exp += "Senseを";
                break;
            default:
                break;
        }
        exp += val + "%up!";

        return exp;
    }

    /// <summary>
    /// Runs two passes: first every slot's info is refreshed, then each slot switches its displayed
    /// info. Outside the dorm each loop stops after slot 49, so the Favorite slots are left
    /// untouched.
    /// </summary>
    public void UpdateShownInfos()   //大体のものがUnitListをいじった後に使うメソッド。
    {
        for (int i = 0; i < 55; i ++)
        {
            _UnitCards[i].UpdateShownInfo(_CardListDirector.UnitCardInfos(UnitMemberCardUID[i]));

            //ギャラリーのユニット計算画面では50後を無視してOK
            if (!inDorm && i == 49)
            {
                break;
            }
        }

        for (int i = 0; i < 55; i ++)
        {
            _UnitCards[i].SwitchInfos();

            if (!inDorm && i == 49)
            {
                break;
            }
        }
    }

    /// <summary>
    /// Stops the animations on all 55 slots, whether or not the screen is in the dorm.
    /// </summary>
    public void StopAnimations()    //カード編成周りのアニメをストップさせる(リストへの遷移タイミングで用いる)
    {
        for (int i = 0; i < 55; i ++)
        {
            _UnitCards[i].StopAnimation();
        }
    }

    /// <summary>
    /// Shows uid's info in a single slot without changing UnitMemberCardUID.
    /// </summary>
    public void UpdateSingleShonwInfo(int unitnum, int uid)
    {
        _UnitCards[unitnum].UpdateShownInfo(_CardListDirector.UnitCardInfos(uid));
    }

    /// <summary>
    /// Picks one of the five Favorite members at random (slots 50–54) as the top character. It sets
    /// that character's main sprite, name and a line of voice text, then shifts the image
    /// vertically by height. The sprite name is built from fileCharaNames using the character ID.
    /// </summary>
    public IEnumerator SetTopImage()
    {
        int rnd = 50 + Random.Range(0, 5);
        topCharaCID = UnitMemberCardCID[rnd];
        int topCharaID = TakeData.TakeInt("CardTableData", "CharaID", topCharaCID.ToString());

        SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite(fileCharaNames[topCharaID] + "_ki_main", (obj) => { TopImage.GetComponent<Image>().sprite = obj;});
        NameText.text = TakeData.Take("CharaTableDataByCardUID", "CharacterName", null, UnitMemberCardUID[rnd].ToString());

        // Waits one frame before showing the character and changing its position.
        yield return null;
        TopCharacter.SetActive(true);

        ///////////////////
        //追加位置調整
        ///////////////////

        Debug.Log("<color=Cyan> TopImage.transform.localPosition.y old : " + TopImage.transform.localPosition.y + " </color>");
        int AverageHeight = 170;
        float positionChangeRitu = 1.5f;
        // Offset = 1.5 × (170 − height). A height of 160 gives 15 and a height of 180 gives −15,
        // so shorter characters are raised and taller ones lowered.
        int positionChange = (int)(positionChangeRitu * (AverageHeight - IFCode.GetCharaHeight(topCharaID)));
        TopImage.transform.localPosition = new Vector3(TopImage.transform.localPosition.x , positionChange , TopImage.transform.localPosition.z );
        Debug.Log("<color=Cyan> TopImage.transform.localPosition.y new : " + TopImage.transform.localPosition.y + " </color>");

        ///////////////////

        string voiceid = TakeData.Take("VoiceTableData", "VoiceID", "700", topCharaID.ToString() , "1");
        CommentText.text = TakeData.Take("VoiceTableData", "DisplayText", voiceid);
    }

    /// <summary>
    /// Plays the voice of the current top character. Any clip still playing is stopped first. The
    /// new clip is loaded asynchronously, so playingVoiceSource is set only when the callback runs,
    /// while the caption text changes straight away.
    /// </summary>
    public void PlayTopCharaVoice()
    {
        int topCharaID = TakeData.TakeInt("CardTableData", "CharaID", topCharaCID.ToString());
        
        if(playingVoiceSource != null)
        {
            SingletonMonoBehaviour<AudioManager>.Instance.StopVoice(playingVoiceSource);
            playingVoiceSource = null;
        }
        SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObject("dormitory_home_chara_" + topCharaID + "_1", (obj) => {
            playingVoiceSource = SingletonMonoBehaviour<AudioManager>.Instance.PlayVoice((AudioClip)obj);
        });

        string voiceid = TakeData.Take("VoiceTableData", "VoiceID", "700", topCharaID.ToString(), "1");
        CommentText.text = TakeData.Take("VoiceTableData", "DisplayText", voiceid);
    }

    /// <summary>
    /// Reacts only when the studio type changes. The event bonus icons are refreshed on the 25
    /// Etude slots, and the list's bonus display is hidden for the regular studio and shown for the
    /// event one.
    /// </summary>
    public void SetStudioType(bool IsRegular)   // trueで正規、falseでイベント
    {
        // ユニットカードが存在する場合は、プロデューサーレベルのボーナスアイコンの切り替え処理を行う。
        if (IsRegular != inRegularStudio)
        {
            for (int i = 0; i < 25; i++)
            {
                _UnitCards[i].UpdateBonusInStudio(_CardListDirector.cardInfo[_CardListDirector.UIDini.IndexOf(UnitMemberCardUID[i])].EventBonus);
            }

            if (IsRegular)
            {
                _CardListDirector.HideBonus();
            }
            else
            {
                _CardListDirector.ShowBonusAgain();
            }
        }

        inRegularStudio = IsRegular;
    }
}
