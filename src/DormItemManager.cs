/*
 * Builds and manages the dorm screen's list of usable items. LoadItems reads the player's owned
 * items from the data tables, keeps those with type code 4 and a positive count, spawns one icon
 * per kept item and then loads their illustrations asynchronously. PresentItemIDs, itemInfos,
 * PresentItemIcons, _presentItenIcons and PresentIllusts are parallel collections sharing one
 * index, and each ItemInfo stores that index in infoNo so sorted results can find their icon.
 * SortItem reorders existing icons by sibling position rather than rebuilding them, UpdateItemNum
 * lowers counts after use, and UpdateFavitemIDs supplies the favourite list behind the liked flag
 * used by sort 7 and dimming.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using V2Load;
using DG.Tweening;
using fentaNor;
using Data;

public class DormItemManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start; LoadItems and UpdateFavitemIDs read through it, so they need Start to
    /// have run first.
    /// </summary>
    private TotalDataTake TakeData;

    private int itemCount;
    private List<int> PresentItemIDs;
    private List<ItemInfo> itemInfos;

    /// <summary>
    /// Stays null until UpdateFavitemIDs runs; AddItemInfos(7) reads it.
    /// </summary>
    private List<int> FavItemIDs;

    /// <summary>
    /// Rebuilt on every SortItem call; it stays empty when currentSort is outside 1–8, so no icon
    /// moves.
    /// </summary>
    private List<ItemInfo> SortedItemInfo;

    public Transform PresentItemContent;
    public GameObject ItemIconPrefab;
    private GameObject[] PresentItemIcons;
    private Image[] PresentIllusts;
    private PresentItemIcon[] _presentItenIcons;

    public ItemOrderButton _ItemOrderButton;
    public ItemSortManager _ItemSortManager;

    public Sprite[] RarityFrames;

    /// <summary>
    /// Inspector defaults only; Start replaces both with the saved conditions. For the order, 0
    /// means ascending and any other value descending.
    /// </summary>
    [SerializeField]
    private int currentSort = 1;
    [SerializeField]
    private int currentOrder = 1;

    /// <summary>
    /// Multiplies image colors down to about 59% on each channel while keeping them fully opaque.
    /// </summary>
    private Color grayoutColor = new Color(150 / 255f, 150 / 255f, 150 / 255f, 1);

    /// <summary>
    /// Restores the saved sort type and order and shows them on the buttons, but does not sort, so
    /// the first SortItem call applies them.
    /// </summary>
    void Start()
    {
        TakeData = SingletonMonoBehaviour<TotalDataManager>.Instance.TakeData;
        currentSort = SingletonMonoBehaviour<SortInfoDepository>.Instance.ItemSortConditions[0];
        currentOrder = SingletonMonoBehaviour<SortInfoDepository>.Instance.ItemSortConditions[1];
        _ItemOrderButton.SetOrder(currentOrder);

        _ItemSortManager.SetSortButtonSprite(currentSort);
    }

    public void LoadItems()
    {
        // Count of entries in the player's item list; each index 0 to count-1 is then looked up
        // for an item ID.
        itemCount = TakeData.TakeInt("ItemInfo", "MyItemCount");
        Debug.Log(itemCount + "itemcooooount");
        PresentItemIDs = new List<int>();
        itemInfos = new List<ItemInfo>();

        for (int i = 0; i < itemCount; i++)
        {
            int itemID = TakeData.TakeInt("ItemInfo", "ItemID", i.ToString());
            // アイテムタイプが4(アイテム)(ギフトではない)のアイテムのみリストに追加　→　所持数が１以上のアイテムのみリストに追加
            if (TakeData.TakeInt("ItemTableData", "ItemTypeCode", itemID.ToString()) == 4 && TakeData.TakeInt("ItemInfo", "PossessionCount", itemID.ToString()) > 0)
            {
                PresentItemIDs.Add(itemID);
                // Blank placeholder that keeps both lists the same length; the AddItemInfos calls
                // below fill its fields.
                itemInfos.Add(new ItemInfo());
            }
        }


        // Only ID, rarity, possession and index are filled here; the stat and liked fields used by
        // sorts 2–7 keep 0 until AddItemInfos is called with those types. Type 9 must run before
        // any sort, because SortItem maps results back to icons through infoNo.
        AddItemInfos(0);
        AddItemInfos(1);
        AddItemInfos(8);
        AddItemInfos(9);

        PresentItemIcons = new GameObject[PresentItemIDs.Count];
        _presentItenIcons = new PresentItemIcon[PresentItemIDs.Count];
        PresentIllusts = new Image[PresentItemIDs.Count];

        List<string> illustNameList = new List<string>();

        for (int i = 0; i < PresentItemIDs.Count; i++)
        {
            PresentItemIcons[i] = Instantiate(ItemIconPrefab, PresentItemContent);
            _presentItenIcons[i] = PresentItemIcons[i].GetComponent<PresentItemIcon>();
            _presentItenIcons[i].itemID = PresentItemIDs[i];
            _presentItenIcons[i].possessNum = itemInfos[i].possession;
            _presentItenIcons[i].SetRef();
            // RarityFrames is indexed from zero, so rarity 3 picks RarityFrames[2].
            PresentItemIcons[i].GetComponent<Image>().sprite = RarityFrames[itemInfos[i].rarity - 1];
            PresentIllusts[i] = PresentItemIcons[i].transform.Find("Illust").GetComponent<Image>();
            illustNameList.Add("item_icon_illust_" + PresentItemIDs[i]);
        }

        // Sprite names are built from item IDs, so ID 105 becomes item_icon_illust_105;
        // OnEndLoadSprites, passed as the callback, assigns them back by the same index.
        SingletonMonoBehaviour<V2ResourceManager>.Instance.LoadAllSpritesbyList(0, illustNameList, OnEndLoadSprites, true, false);

    }

    void OnEndLoadSprites()
    {
        for (int i = 0; i < PresentItemIDs.Count; i++)
        {
            PresentIllusts[i].sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("item_icon_illust_" + PresentItemIDs[i], null, false);
        }
        // When the read-scenario flag equals 1, the canvas is relocated and the fade curtain
        // opened, then the flag is reset so later loads skip this block.
        if (SingletonMonoBehaviour<Data.ScenarioDataManager>.Instance.GetFlag_ReadScenario() == 1)
        {
            GameObject.Find("Canvas").GetComponent<RelocateController>().Relocate();
            SingletonMonoBehaviour<Data.LoadSceneDataManager>.Instance.FadeCurtainOut();
            SingletonMonoBehaviour<ScenarioDataManager>.Instance.ResetFlag_ReadScenario();
        }
    }

    /// <summary>
    /// Subtracts a used amount from the first icon whose itemID matches and from the matching
    /// ItemInfo, so later possession sorts see the new count; if no icon matches, nothing changes.
    /// With possession 3 and usenum 3 the count reaches 0 and UsedAll runs, but it runs only when
    /// the count lands exactly on zero.
    /// </summary>
    public void UpdateItemNum(int usenum, int itemid)
    {
        foreach (PresentItemIcon g in _presentItenIcons)
        {
            if (g.itemID == itemid)
            {
                g.possessNum -= usenum;
                Debug.Log("posssssssss" + g.possessNum);
                itemInfos[PresentItemIDs.IndexOf(itemid)].possession -= usenum;
                g.ShowPossessnNum();
                if (g.possessNum == 0)
                {
                    g.UsedAll();
                }
                break;
            }
        }
    }

    /// <summary>
    /// A positive sortType becomes the current sort and is saved with the current order; 0 or a
    /// negative value re-sorts with the stored type. Ties on the main key fall through to the
    /// ThenBy keys and finally to item ID, all in the same direction as the main key.
    /// </summary>
    public void SortItem(int sortType)
    {
        if (sortType > 0)
        {
            currentSort = sortType;
            SingletonMonoBehaviour<SortInfoDepository>.Instance.SaveItemSortConditions(sortType, currentOrder);
        }

        SortedItemInfo = new List<ItemInfo>();

        if (this.currentOrder == 0)
        {
            switch (currentSort)
            {
                case 1:
                    SortedItemInfo = itemInfos.OrderBy(n => n.rarity).ThenBy(n => n.itemID).ToList();
                    break;
                case 2:
                    SortedItemInfo = itemInfos.OrderBy(n => n.intimacyIncrease).ThenBy(n => n.totalIncrease).ThenBy(n => n.itemID).ToList();
                    break;
                case 3:
                    SortedItemInfo = itemInfos.OrderBy(n => n.voiceIncrease).ThenBy(n => n.totalIncrease).ThenBy(n => n.itemID).ToList();
                    break;
                case 4:
                    SortedItemInfo = itemInfos.OrderBy(n => n.actIncrease).ThenBy(n => n.totalIncrease).ThenBy(n => n.itemID).ToList();
                    break;
                case 5:
                    SortedItemInfo = itemInfos.OrderBy(n => n.senseIncrease).ThenBy(n => n.totalIncrease).ThenBy(n => n.itemID).ToList();
                    break;
                case 6:
                    SortedItemInfo = itemInfos.OrderBy(n => n.totalIncrease).ThenBy(n => n.intimacyIncrease).ThenBy(n => n.itemID).ToList();
                    break;
                case 7:
                    // liked is 0 or 1, so ascending puts non-favourites first and descending puts
                    // favourites first.
                    SortedItemInfo = itemInfos.OrderBy(n => n.liked).ThenBy(n => n.totalIncrease).ThenBy(n => n.intimacyIncrease).ThenBy(n => n.itemID).ToList();
                    break;
                case 8:
                    SortedItemInfo = itemInfos.OrderBy(n => n.possession).ThenBy(n => n.itemID).ToList();
                    break;
                default:
                    break;
            }
        }
        else
        {
            switch (currentSort)
            {
                case 1:
                    SortedItemInfo = itemInfos.OrderByDescending(n => n.rarity).ThenByDescending(n => n.itemID).ToList();
                    break;
                case 2:
                    SortedItemInfo = itemInfos.OrderByDescending(n => n.intimacyIncrease).ThenByDescending(n => n.totalIncrease).ThenByDescending(n => n.itemID).ToList();
                    break;
                case 3:
                    SortedItemInfo = itemInfos.OrderByDescending(n => n.voiceIncrease).ThenByDescending(n => n.totalIncrease).ThenByDescending(n => n.itemID).ToList();
                    break;
                case 4:
                    SortedItemInfo = itemInfos.OrderByDescending(n => n.actIncrease).ThenByDescending(n => n.totalIncrease).ThenByDescending(n => n.itemID).ToList();
                    break;
                case 5:
                    SortedItemInfo = itemInfos.OrderByDescending(n => n.senseIncrease).ThenByDescending(n => n.totalIncrease).ThenByDescending(n => n.itemID).ToList();
                    break;
                case 6:
                    SortedItemInfo = itemInfos.OrderByDescending(n => n.totalIncrease).ThenByDescending(n => n.intimacyIncrease).ThenByDescending(n => n.itemID).ToList();
                    break;
                case 7:
                    SortedItemInfo = itemInfos.OrderByDescending(n => n.liked).ThenByDescending(n => n.totalIncrease).ThenByDescending(n => n.intimacyIncrease).ThenByDescending(n => n.itemID).ToList();
                    break;
                case 8:
                    SortedItemInfo = itemInfos.OrderByDescending(n => n.possession).ThenByDescending(n => n.itemID).ToList();
                    break;
                default:
                    break;
            }
        }


        // Sort 7 dims non-favourites, while any other sort restores full color.
        DarkenItems(this.currentSort == 7);
        // Moving each icon to the end in sorted order leaves the children in that order: sorted
        // [B, A, C] ends as B, then A, then C.
        foreach (ItemInfo i in SortedItemInfo)
        {
            PresentItemIcons[i.infoNo].transform.SetAsLastSibling();
        }

    }

    /// <summary>
    /// Because currentSort is passed, a positive stored type also saves the new order along with
    /// re-sorting.
    /// </summary>
    public void ChangeOrder(int order)
    {
        this.currentOrder = order;
        SortItem(currentSort);
    }

    /// <summary>
    /// Looks up the card's character, then reads that character's favourite item IDs into a fresh
    /// list; AddItemInfos(7) must run afterwards for the liked flags to change.
    /// </summary>
    public void UpdateFavitemIDs(int cardid)
    {
        string CharaID = TakeData.Take("CardTableData", "CharaID", cardid.ToString());
        FavItemIDs = new List<int>();
        // The count is read from the table again on every check of the loop condition.
        for (int i = 0; i < TakeData.TakeInt("CharaTableData", "FavoriteItemIDCount", null, CharaID); i++)
        {
            FavItemIDs.Add(TakeData.TakeInt("CharaTableData", "FavoriteItemID", i.ToString(), CharaID.ToString()));
        }

    }

    // 好みのアイテム以外を薄暗くするメソッド
    private void DarkenItems(bool dk)
    {
        Debug.Log(this.PresentItemIcons.Length + ":" + Color.gray);
        if (dk)
        {
            // Reads itemInfos in load order, not sorted order, which lines up with
            // PresentItemIcons because both share the same index.
            for (int i = 0; i < PresentItemIDs.Count; i++)
            {
                PresentItemIcons[i].GetComponent<Image>().color = (itemInfos[i].liked == 1) ? Color.white : grayoutColor;
                PresentItemIcons[i].transform.Find("Illust").GetComponent<Image>().color = (itemInfos[i].liked == 1) ? Color.white : grayoutColor;
            }
        }
        else
        {
            foreach(GameObject g in PresentItemIcons)
            {
                g.GetComponent<Image>().color = Color.white;
                g.transform.Find("Illust").GetComponent<Image>().color = Color.white;
            }
        }
    }

    /// <summary>
    /// Fills one field of every ItemInfo per call; types 1–8 match SortItem's sort numbers, while 0
    /// fills itemID and 9 fills infoNo. Cases 0, 1, 8 and 9 read PresentItemIDs by index, but cases
    /// 2–6 read m.itemID, so case 0 must have run before them.
    /// </summary>
    public void AddItemInfos(int sortType)
    {
        switch (sortType)
        {
            case 0:
                for (int i = 0; i < itemInfos.Count; i++)
                {
                    itemInfos[i].itemID = PresentItemIDs[i];
                }
                break;
            case 1://レアリティ
                for (int i = 0; i < itemInfos.Count; i++)
                {
                    itemInfos[i].rarity = TakeData.TakeInt("ItemTableData", "Rarity", PresentItemIDs[i].ToString());
                }
                break;
            case 2://親密度アップ
                foreach (ItemInfo m in itemInfos)
                {
                    // Favourite items get 1.5 times the table value, truncated, so 15 becomes 22.
                    // liked must already be set by case 7, or every item counts as not liked.
                    m.intimacyIncrease = (m.liked == 1) ? (int)(TakeData.TakeInt("ItemTableData", "ItemTypeParam4", m.itemID.ToString()) * 1.5f)
                    : TakeData.TakeInt("ItemTableData", "ItemTypeParam4", m.itemID.ToString());
                }
                break;
            case 3://だれめボ
                foreach (ItemInfo m in itemInfos)
                {
                    m.voiceIncrease = (m.liked == 1) ? (int)(TakeData.TakeInt("ItemTableData", "ItemTypeParam1", m.itemID.ToString()) * 1.5f)
                    : TakeData.TakeInt("ItemTableData", "ItemTypeParam1", m.itemID.ToString());
                }
                break;
            case 4://あくめボ
                foreach (ItemInfo m in itemInfos)
                {
                    m.actIncrease = (m.liked == 1) ? (int)(TakeData.TakeInt("ItemTableData", "ItemTypeParam2", m.itemID.ToString()) * 1.5f)
                    : TakeData.TakeInt("ItemTableData", "ItemTypeParam2", m.itemID.ToString());
                }
                break;
            case 5://せんめボ
                foreach (ItemInfo m in itemInfos)
                {
                    m.senseIncrease = (m.liked == 1) ? (int)(TakeData.TakeInt("ItemTableData", "ItemTypeParam3", m.itemID.ToString()) * 1.5f)
                    : TakeData.TakeInt("ItemTableData", "ItemTypeParam3", m.itemID.ToString());
                }
                break;
            case 6://アビリティボーナス
                foreach (ItemInfo m in itemInfos)
                {
                    // Each of the three parameters is scaled and truncated separately before
                    // adding: a liked item with 3, 5 and 7 gives 4 + 7 + 10 = 21, not the 22 from
                    // scaling their sum of 15.
                    m.totalIncrease = (m.liked == 1) ? (int)(TakeData.TakeInt("ItemTableData", "ItemTypeParam1", m.itemID.ToString()) * 1.5f) + (int)(TakeData.TakeInt("ItemTableData", "ItemTypeParam2", m.itemID.ToString()) * 1.5f) + (int)(TakeData.TakeInt("ItemTableData", "ItemTypeParam3", m.itemID.ToString()) * 1.5f)
                    : TakeData.TakeInt("ItemTableData", "ItemTypeParam1", m.itemID.ToString()) + TakeData.TakeInt("ItemTableData", "ItemTypeParam2", m.itemID.ToString()) + TakeData.TakeInt("ItemTableData", "ItemTypeParam3", m.itemID.ToString());
                }
                break;
            case 7://好み
                foreach (ItemInfo m in itemInfos)
                {
                    m.liked = (FavItemIDs.Contains(m.itemID)) ? 1 : 0;
                }
                break;
            case 8://所持数
                for (int i = 0; i < itemInfos.Count; i++)
                {
                    itemInfos[i].possession = TakeData.TakeInt("ItemInfo", "PossessionCount", PresentItemIDs[i].ToString());
                }
                break;
            case 9:
                for(int i = 0; i< itemInfos.Count; i++)
                {
                    itemInfos[i].infoNo = i;
                }
                break;

            default:
                break;
        }
    }
}

/// <summary>
/// Sort keys for one item, held in plain properties that default to 0 until AddItemInfos fills
/// them.
/// </summary>
public class ItemInfo
{
    /// <summary>
    /// Index of this item in the manager's parallel collections, used to find its icon after
    /// sorting.
    /// </summary>
    public int infoNo { get; set; }
    public int itemID { get; set; }
    public int rarity { get; set; }
    public int intimacyIncrease { get; set; }
    public int voiceIncrease { get; set; }
    public int actIncrease { get; set; }
    public int senseIncrease { get; set; }
    public int totalIncrease { get; set; }
    public int liked { get; set; }
    public int possession { get; set; }
}
