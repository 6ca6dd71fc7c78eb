/*
 * Detail popup for a single mission row. It shows the cleaned title and rebuilds the reward rows
 * the same way as the award popup, but it has no special case for group 70002. Its challenge
 * button passes the mission type to the stored element's OnChallengeBtn and then closes the popup.
 * The element is stored by WindowOpen, so the button needs at least one prior open to have a
 * target.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class MissionDetail : MonoBehaviour
{
    [SerializeField] private GameObject Win = null;

    /// <summary>
    /// Receives the mission title with brackets and backslash-n sequences removed.
    /// </summary>
    public Text Detail;
    [SerializeField]
    private MissionAwardItem ItemElement = null;
    public Button ChallengeButton;

    /// <summary>
    /// The MissionElement passed to the latest WindowOpen; it stays null until the first open.
    /// </summary>
    private MissionElement missionData;

    void Start()
    {
        // The listener is added once and reads missionData at click time, so it always acts on the
        // most recently opened element.
        ChallengeButton.onClick.AddListener(() =>
        {
            missionData.OnChallengeBtn(missionData.Mission_Data.MissionType);
            WindowClose();
        });
    }

    public void WindowOpen(MissionElement missionData)
    {
        gameObject.SetActive(true);

        // Unlike the award popup, the open animation starts before the title and rows are filled
        // in.
        PublicMethodStory.SetPopUpOpen(Win);

        this.missionData = missionData;
        Detail.text = missionData.Mission_Data.Title;
        // "Daily [5] wins" becomes "Daily 5 wins", and the two-character backslash-n sequence is
        // removed, not turned into a line break.
        Detail.text = Detail.text.Replace("[", string.Empty).Replace("]", string.Empty).Replace("\\n", string.Empty);


        // Removes rows left by a previous open and keeps children named "ItemFrame". The destroys
        // are deferred to the end of the frame.
        foreach (Transform child in ItemElement.transform.parent)
        {
            if (child.name != "ItemFrame")
            {
                Destroy(child.gameObject);
            }
        }

        // Number of drop rows in the mission's reward group; it sets how many rows are cloned
        // below.
        int ElementCount = fentaNor.SingletonMonoBehaviour<Data.TotalDataManager>.Instance.TakeData.TakeInt("DropTableData", "SequenceNoCount", missionData.Mission_Data.rewardID.ToString());

        // Row numbers start at 1, so 2 entries read drop rows 1 and 2.
        for (int i = 0; i < ElementCount; i++)
        {
            MissionAwardItem Item = Instantiate(ItemElement, ItemElement.transform.parent);
            Item.gameObject.SetActive(true);
            Initialize(Item, missionData.Mission_Data.rewardID, i + 1);
        }
    }

    public void WindowClose()
    {
        PublicMethodStory.SetPopUpClose(Win, () =>
        {
            gameObject.SetActive(false);
        });
    }


    /// <summary>
    /// Same mapping as the award popup for types 0 to 6. Every other type, including 7 to 10, falls
    /// to the default: "-" with the "sr" frame and no icon.
    /// </summary>
    private void Initialize(MissionAwardItem award, int rewardID, int index)
    {
        string Mei = "-";
        string img = string.Empty;
        string Frame = string.Empty;
        Data.TotalDataManager totalData = fentaNor.SingletonMonoBehaviour<Data.TotalDataManager>.Instance;
        int count = totalData.TakeData.TakeInt("DropTableDataByGroupIDandNo", "TargetCount", rewardID.ToString(), index.ToString());
        int tgt_id = totalData.TakeData.TakeInt("DropTableDataByGroupIDandNo", "TargetID", rewardID.ToString(), index.ToString());
        switch (totalData.TakeData.TakeInt("DropTableDataByGroupIDandNo", "DropTypeCode", rewardID.ToString(), index.ToString()))
        {
            case 0:
                Mei = string.Empty;
                break;
            case 1:
                Mei = IFCode.Money1;
                img = "piece";
                Frame = "item_icon_frame_n";
                break;
            case 2:
                Mei = IFCode.Money2;
                img = "rare_piece";
                Frame = "item_icon_frame_sr";
                break;
            case 3:
                Mei = IFCode.Money3;
                img = "crown_star";
                Frame = "item_icon_frame_sr";
                break;
            case 4:
                Mei = "イベントピース";
                Frame = "item_icon_frame_sr";
                break;
            case 5:
                //カードなのでframeは固定、名前と画像を出す準備
                Frame = "card_icon_" + tgt_id;
                Mei = totalData.TakeData.Take("CardTableData", "CardName", tgt_id.ToString());
                int CardRarity = totalData.TakeData.TakeInt("CardTableData", "Rarity", tgt_id.ToString());
                img = "card_frame_" + IFCode.GetCardRarity(CardRarity).ToLower();
                break;
            case 6:
                //家具なのでframeは固定、名前と画像を出す準備
                img = "item_icon_illust_" + tgt_id;
                Mei = totalData.TakeData.Take("ItemTableData", "ItemName", tgt_id.ToString());
                int ItemRarity = totalData.TakeData.TakeInt("ItemTableData", "Rarity", tgt_id.ToString());
                Frame = "item_icon_frame_" + IFCode.GetCardRarity(ItemRarity).ToLower();
                break;
            default:
                Mei = "-";
                // The default still supplies a frame so the row has a border even for unlisted
                // types.
                Frame = "item_icon_frame_sr";
                break;
        }
        award.DataSet(Mei, img, Frame, count);
    }
}
