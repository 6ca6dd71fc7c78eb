/*
 * Shows a popup that lists the rewards of one mission. WindowOpen writes the cleaned title and
 * deletes the reward rows built by an earlier open. It then clones the row template once per entry
 * of the mission's drop group, or exactly once for group 70002, using a row number read from the
 * mission status data. Initialize reads one drop row's count, target id and type from the shared
 * data singleton and maps them to a label and two sprite names for MissionAwardItem.DataSet.
 * WindowClose plays the close animation and hides the object and fires OnClose only when that
 * animation reports completion.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// ミッション報酬表示画面
/// </summary>
public class MissionAward : MonoBehaviour
{

    /// <summary>
    /// Panel handed to the shared popup open and close helpers, which animate it.
    /// </summary>
    [SerializeField] private GameObject Win = null;
    [SerializeField] private Text Title = null;
    /// <summary>
    /// Row template; every reward row is a clone of it, placed under the template's parent.
    /// </summary>
    [SerializeField] private MissionAwardItem ItemElement = null;

    /// <summary>
    /// Invoked from the close-animation callback, so listeners run after the popup is hidden, not
    /// when WindowClose is called.
    /// </summary>
    public Action OnClose;

    public void WindowOpen(MissionData missionData)
    {
        gameObject.SetActive(true);
        //インフォメーションの入力
        Title.text = missionData.Title;
        // Strips square brackets and the two-character sequence backslash-n, so "Clear [3]
        // stages\\nnow" becomes "Clear 3 stagesnow".
        Title.text = Title.text.Replace("[", string.Empty).Replace("]", string.Empty).Replace("\\n", string.Empty);
        //項目子オブジェクトの全削除
        foreach (Transform child in ItemElement.transform.parent)
        {
            // Every child except those named "ItemFrame" is destroyed. Unity's Destroy takes
            // effect at the end of the frame, so old rows still exist while the new rows are added
            // in this same call.
            if (child.name != "ItemFrame")
            {
                Destroy(child.gameObject);
            }
        }
        //ミッションの報酬名と報酬数取得
        int ElementCount = fentaNor.SingletonMonoBehaviour<Data.TotalDataManager>.Instance.TakeData.TakeInt("DropTableData", "SequenceNoCount", missionData.rewardID.ToString());
        //フラグ関連のミッションだけは手動で報酬セット
        if (missionData.rewardID == 70002)
        {
            // Group 70002 gets a single row whose drop row number is the FixedRewardNo stored for
            // this mission id under key "1", rather than one row per drop entry.
            MissionAwardItem Item = Instantiate(ItemElement, ItemElement.transform.parent);
            Item.gameObject.SetActive(true);
            //ミッションIDと指で個別報酬を選択
            int SelectionCount = fentaNor.SingletonMonoBehaviour<Data.TotalDataManager>.Instance.TakeData.TakeInt("MissionStatusInfo", "FixedRewardNo", "1", missionData.Id.ToString());
            Initialize(Item, 70002, SelectionCount);
        }
        else
        {
            // Drop row numbers are 1-based, so an ElementCount of 3 reads rows 1, 2 and 3; a count
            // of 0 builds no rows.
            for (int i = 0; i < ElementCount; i++)
            {
                MissionAwardItem Item = Instantiate(ItemElement, ItemElement.transform.parent);
                Item.gameObject.SetActive(true);
                Initialize(Item, missionData.rewardID, i + 1);
            }
        }


        gameObject.SetActive(true);
        // The open animation starts after the rows are built, so it shows the filled list.
        PublicMethodStory.SetPopUpOpen(Win);
    }

    public void WindowClose()
    {
        // The object stays active until the helper calls back; only then is it hidden and OnClose
        // raised.
        PublicMethodStory.SetPopUpClose(Win, () =>
        {
            gameObject.SetActive(false);
            OnClose?.Invoke();
        });
    }


    //報酬項目の情報セット
    private void Initialize(MissionAwardItem award, int rewardID, int index)
    {
        // Defaults used when a drop type sets no sprite: Mei stays "-" and both sprite names stay
        // empty and are passed on as they are.
        string Mei = "-";
        string img = string.Empty;
        string Frame = string.Empty;
        Data.TotalDataManager totalData = fentaNor.SingletonMonoBehaviour<Data.TotalDataManager>.Instance;
        //報酬の数、IDを取得
        int count = totalData.TakeData.TakeInt("DropTableDataByGroupIDandNo", "TargetCount", rewardID.ToString(), index.ToString());
        int tgt_id = totalData.TakeData.TakeInt("DropTableDataByGroupIDandNo", "TargetID", rewardID.ToString(), index.ToString());
        // Types 1 to 3 get fixed currency labels and sprites, 4 gets a fixed label and frame, 5
        // and 6 look up name and rarity by target id, and 7 to 10 set only a label. Any other
        // value shows "-".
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
            case 7:
                Mei = "ハッピー値";
                break;
            case 8:
                Mei = "/ホーム背景";
                break;
            case 9:
                Mei = "/BGM";
                break;
            case 10:
                Mei = "/称号";
                break;
            default:
                Mei = "-";
                break;
        }
        // The drop count is passed unchanged, including for types that show no sprite.
        award.DataSet(Mei, img, Frame, count);
    }
}
