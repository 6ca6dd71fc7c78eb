/*
 * Row of the normal mission list. Init installs the click rule: status 2 disables the button and
 * asks the owner to receive this row's reward, and status 1 forwards the mission type to the
 * challenge handler. DataSet fills the base fields, clears the sprites and picks the button sprite
 * and blackout by status. It then starts DataSetOnCo, which loads the count and sprites for drop
 * row 1 over later frames.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NormalMissionElement : MissionElement
{
    /// <summary>
    /// Frame, count and blackout overlay drawn on top of the base row.
    /// </summary>
    public Image ItemFrame;
    public Text ItemCount;
    public Image BlackOut;

    /// <summary>
    /// Button sprites chosen in DataSet: challenge for statuses other than 2 and 3, get for 2, end
    /// for 3.
    /// </summary>
    public Sprite ChallengeButtonSprite;
    public Sprite GetButtonSprite;

    public Sprite MissionEndSprite;

    public override void Init(MissionWindow owner)
    {
        base.Init(owner);

        // The lambda reads Status at click time, so it follows the latest DataSet. Status values
        // other than 1 and 2 make a click do nothing.
        elementBtnClick = () =>
        {
            Debug.Log(Status);
            if (Status == 2)
            {
                // Disabled before the request so another click on this row cannot send it again;
                // the next DataSet turns it back on.
                MissionButton.enabled = false;
                // ElementCount is the index given to DataSet, which MissionRecieve uses as the
                // position in missionList.
                owner.MissionRecieve(ElementCount, () => this);
            }
            else if (Status == 1)
            {
                OnChallengeBtn(this.missionData.MissionType);
            }
        };


    }

    public override void DataSet(MissionData data, int index)
    {
        base.DataSet(data, index);

        // Placeholder; DataSetOnCo overwrites it with the drop-table count.
        ItemCount.text = data.ItemCount.ToString();

        /// 報酬一部ロードとセットアップ
        ItemIcon.sprite = null;
        // Both sprites are cleared so a row that is set again does not keep the old reward's
        // images while the new ones load.
        ItemFrame.sprite = null;
        MissionButton.enabled = true;

        // The list row uses drop row 1 only, even when the reward group has more entries.
        StartCoroutine(DataSetOnCo(data, 1));

        //clear
        if (data.Status == 3)
        {
            // Status 3 darkens the row and shows the end sprite, status 2 shows the get sprite,
            // and any other value shows the challenge sprite.
            BlackOut.gameObject.SetActive(true);
            MissionButton.image.sprite = MissionEndSprite;
        }
        //reward
        else if (data.Status == 2)
        {
            BlackOut.gameObject.SetActive(false);
            MissionButton.image.sprite = GetButtonSprite;
        }
        else
        {
            BlackOut.gameObject.SetActive(false);
            MissionButton.image.sprite = ChallengeButtonSprite;
        }
    }

    private IEnumerator DataSetOnCo(MissionData data, int index)
    {
        Data.TotalDataManager totalData = fentaNor.SingletonMonoBehaviour<Data.TotalDataManager>.Instance;
        int count = totalData.TakeData.TakeInt("DropTableDataByGroupIDandNo", "TargetCount", data.rewardID.ToString(), index.ToString());
        int tgt_id = totalData.TakeData.TakeInt("DropTableDataByGroupIDandNo", "TargetID", data.rewardID.ToString(), index.ToString());
        //種類例外処理
        int DropTypeCode = totalData.TakeData.TakeInt("DropTableDataByGroupIDandNo", "DropTypeCode", data.rewardID.ToString(), index.ToString());

        // The count is written for every drop type, including those that load no sprite.
        ItemCount.text = count.ToString();

        int Rarity = 0;

        // Types 0, 7, 9 and 10 load no sprites, so the cleared icon and frame stay empty.
        switch (DropTypeCode)
        {
            case 0:
                break;
            case 1:
                // Each GetSprite result is yielded, so the loads in one case run one after
                // another.
                yield return fentaNor.SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite("piece", (img) =>
                {
                    ItemIcon.sprite = img;
                });
                yield return fentaNor.SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite("item_icon_frame_n", (img) =>
                {
                    ItemFrame.sprite = img;
                });
                break;
            case 2:
                yield return fentaNor.SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite("rare_piece", (img) =>
                {
                    ItemIcon.sprite = img;
                });
                yield return fentaNor.SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite("item_icon_frame_sr", (img) =>
                {
                    ItemFrame.sprite = img;
                });
                break;
            case 3:
                yield return fentaNor.SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite("crown_star", (img) =>
                {
                    ItemIcon.sprite = img;
                });
                yield return fentaNor.SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite("item_icon_frame_sr", (img) =>
                {
                    ItemFrame.sprite = img;
                });
                break;
            case 4:
                // Type 4 loads only a frame, so the icon stays cleared.
                yield return fentaNor.SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite("item_icon_frame_sr", (img) =>
                {
                    ItemFrame.sprite = img;
                });
                break;
            case 5:
                //カードなのでframeは固定、名前と画像を出す準備
                yield return fentaNor.SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite("card_icon_" + tgt_id, (img) =>
                {
                    ItemFrame.sprite = img;
                });
                // Rarity is read between the two loads; GetCardRarity's string is lower-cased into
                // the frame name.
                Rarity = totalData.TakeData.TakeInt("CardTableData", "Rarity", tgt_id.ToString());
                yield return fentaNor.SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite("card_frame_" + IFCode.GetCardRarity(Rarity).ToLower(), (img) =>
                {
                    ItemIcon.sprite = img;
                });
                break;
            case 6:
                //家具なのでframeは固定、名前と画像を出す準備
                yield return fentaNor.SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite("item_icon_illust_" + tgt_id, (img) =>
                {
                    // Furniture uses the illustration as the icon and a rarity frame, for example
                    // target 7 gives "item_icon_illust_7".
                    ItemIcon.sprite = img;
                });
                Rarity = totalData.TakeData.TakeInt("ItemTableData", "Rarity", tgt_id.ToString());
                yield return fentaNor.SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite("item_icon_frame_" + IFCode.GetCardRarity(Rarity).ToLower(), (img) =>
                {
                    ItemFrame.sprite = img;
                });
                break;
            case 7:
                break;
            case 8: // This is BGID

                 Data.MST_Background_TableLineData BackgroundTableData = null;
                  
                // The background id comes from the present table's target id for the same group
                // and row.
                Data.MST_Present_TableLineData PresentTableData =
                    fentaNor.SingletonMonoBehaviour<Data.TotalDataManager>.Instance.Table_Presents.GetDataByGroupIDAndNo( data.rewardID, index);

                BackgroundTableData =
                    fentaNor.SingletonMonoBehaviour<Data.TotalDataManager>.Instance.Table_Backgrounds.GetBackgroundDataByID( PresentTableData.GetTargetID());

                // An unknown id logs an error and ends the coroutine, leaving the icon and frame
                // cleared.
                if (BackgroundTableData == null)
                {
                    Debug.Log( "<color=\"red\">SetUpPresentInformation ERROR: Wrong BGID="+PresentTableData.GetTargetID()+",At GroupID/No="+data.rewardID+","+index+" </color>");
                    
                    yield break;
                }

                // A background file name "park" gives the icon name "park_hiru_story_bg".
                string     BackgroundIconName = BackgroundTableData.GetFileName() + "_hiru_story_bg";
                string     BackgroundFrameName = "item_frame_frame_sr"; // By default all the items are rarity "sr"
                             
                yield return fentaNor.SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite(BackgroundIconName, (img) =>
                {
                    ItemIcon.sprite = img;
                });
                yield return fentaNor.SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite(BackgroundFrameName, (img) =>
                {
                    ItemFrame.sprite = img;
                });

                
                
                break;

            case 9: // This is bgm ID
                break;
            case 10: // This is titile ID            
                break;
        }
    }
}
