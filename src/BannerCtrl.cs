/*
 * Runs the home banner carousel in two phases. GetData reads the banner records, appends each
 * banner's file name to the shared sprite list and has BannerSnapCtrlNew create one item per
 * banner. SetData, run after loading, takes the first BannerCount children of BannerContenter,
 * gives each its sprite and a click handler, and restarts the carousel. Clicking a banner acts on
 * its type code through SetLink: a scene change, a scout selection or showing the notification
 * object.
 */
using System.Collections;
using System.Collections.Generic;
using fentaNor;
using Data;
using Network;
using UnityEngine;
using UnityEngine.UI;
using V2Load;

public class BannerCtrl : MonoBehaviour
{
    public int BannerCount;
    public GameObject BannerContenter;
    public BannerSnapCtrlNew Controller;
    public GameObject Notification;

    private List<GameObject> ItemPrefabs;

    private List<Banner> DataList;
    private TotalDataTake TakeData;
    private TotalDataSet DataSet;

    private string NewSceneName = string.Empty;

    public IEnumerator GetData(List<string> SpriteList)
    {
        TakeData = TotalDataManager.Instance.TakeData;
        DataSet = TotalDataManager.Instance.SetData;
        GetBannerData(SpriteList);
        yield return StartCoroutine(SetItem());
    }

    public IEnumerator SetData()
    {
        GetItem();
        SetBannerData();
        yield return StartCoroutine(Controller.ToReStart());
    }

    public IEnumerator ReStart()
    { 
        yield return StartCoroutine(Controller.ToReStart());
    }

    /// <summary>
    /// クラス
    /// </summary>
    public class Banner
    {
        public int BannerID;
        public int BannerStatus;
        public int BannerTypeCode;
        public int BannerTargetId;
        public string BannerOpenedTime = string.Empty;
        public string BannerClosedTime = string.Empty;
        public string BannerFileName = string.Empty;
        public int Bannerpriority;
    }

    //タイプコードが1の場合はスタジオ画面へリンク。targetidはなし 2018-2-21
    //バナータイプコード　1：スタジオ、２：ガチャ、３：表示更新、その他：表示更新
    private void GetBannerData(List<string> SpriteList)
    {
        // The count comes from HomeBannerCount; each banner ID is read by list index, and the
        // other fields are then read by that ID.
        int SortCnt = TakeData.TakeInt("PlayerHomeBannerInfo", "HomeBannerCount");

        DataList = new List<Banner>();

        for (int i = 0; i < SortCnt; i++)
        {
            Banner dataBanner = new Banner();

            dataBanner.BannerID = TakeData.TakeInt("PlayerHomeBannerInfo", "HomeBannerID", i.ToString());
            dataBanner.BannerTypeCode = TakeData.TakeInt("PlayerHomeBannerInfo", "TypeCode",
                dataBanner.BannerID.ToString());
            dataBanner.BannerTargetId = TakeData.TakeInt("PlayerHomeBannerInfo", "TargetID",
                dataBanner.BannerID.ToString());

            dataBanner.BannerFileName =
                TakeData.Take("PlayerHomeBannerInfo", "BannerFileName", dataBanner.BannerID.ToString());
            SpriteList.Add(dataBanner.BannerFileName);


            DataList.Add(dataBanner);
        }

        // BannerCount fixes how many items NewItems creates and how many children GetItem and
        // SetBannerData expect, so it must be set before SetItem runs.
        BannerCount = DataList.Count;
    }

    private IEnumerator SetItem()
    {
        Controller.ItemCount = BannerCount;

        yield return StartCoroutine(Controller.NewItems());
    }

    //あらゆるフェーズでアイテムを持っているかはわからないので先に格納しておく
    private void GetItem()
    {
        ItemPrefabs = new List<GameObject>();

        for (int i = 0; i < BannerCount; i++)
        {
            // Children are taken by index, so BannerContenter needs at least BannerCount children,
            // as made by NewItems; any extra children are ignored.
            ItemPrefabs.Add(BannerContenter.transform.GetChild(i).gameObject);
        }
    }

    //ボタンやイメージなどに対して格納しておいた情報を反映させる
    private void SetBannerData()
    {
        for (int i = 0; i < BannerCount; i++)
        {
            // Values are copied into locals in each pass so every click handler and sprite
            // callback captures its own banner's values.
            int temp_type = DataList[i].BannerTypeCode;
            int temp_targetID = DataList[i].BannerTargetId;

            var filename = DataList[i].BannerFileName;

            Button temp_button = ItemPrefabs[i].GetComponent<Button>();
            Image temp_image = ItemPrefabs[i].GetComponent<Image>();

            V2ResourceManager.Instance.GetSprite(filename, (Sprite Sprite) =>
            {
                // When no sprite comes back, the image keeps whatever sprite it already had.
                if (Sprite)
                {
                    temp_image.sprite = Sprite;
                }
                else
                {
                }
            });

            // Listeners are cleared first so that calling SetData again does not stack several
            // handlers on one button.
            temp_button.onClick.RemoveAllListeners();

            temp_button.onClick.AddListener(() => { SetLink(temp_type, temp_targetID); });
        }
    }

    private void SetLink(int counter, int targetID)
    {
        // counter holds the banner's type code from SetBannerData; targetID is used only by type
        // 2.
        switch (counter)
        {
            case 1:
                NewSceneName = "Studio";
                SECtrl.TapSE_Big_Static();
                // The Studio scene is opened with the ToEventTop flag saved as 1.
                PlayerPrefs.SetInt("ToEventTop", 1);
                StartCoroutine(Next_Scene(NewSceneName));
                break;
            case 2:
                NewSceneName = "Scout";
                SECtrl.TapSE_Big_Static();
                // The target ID is stored as the gacha selection and also set as the scout tab
                // before the scene changes.
                DataSet.InstallInt("SetPlayerData", targetID,
                    "GachaIDSelection");
                     
                ScoutSceneManager.actual_tab_id = targetID;
                StartCoroutine(Next_Scene(NewSceneName));
                break;
            case 3:
                NewSceneName = string.Empty;
                SECtrl.TapSE_Small_Static();

                // Type 3 shows the notification object without changing scene.
                Notification.SetActive(true);
                break;
            default:
                NewSceneName = string.Empty;
                SECtrl.TapSE_Small_Static();
                break;
        }
    }

    private IEnumerator Next_Scene(string newSceneName)
    {
        yield return StartCoroutine(LoadSceneDataManager.Instance.ChangeScene(newSceneName));
    }
}
