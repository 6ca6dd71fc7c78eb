/*
 * Sets up the off-record story unit screen. On Awake it fills each unit's background, logo and
 * character portraits from the parallel arrays in APIGetterStory, wires each portrait to
 * GotoCharaStory, and reorders units and characters by their order values. On enable it reads the
 * last viewed unit and starts the banner on that unit's page. Tapping a character stores its ID on
 * the shared APIGetterStory instance, preloads the character and obtained card sprites, and only
 * then swaps to the sub scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using fentaNor;
using Data;
using DG.Tweening;
using MessagePack;
using V2Load;

public class APICtrlStoryOffRecord : MonoBehaviour
{
    public GameObject OffRecordStoryScene;
    public GameObject OffRecordStorySubScene;
    public APIGetterStory OffRecordStoryAPI;

    public GameObject OffRecordStoryContenter;
    public GameObject OffRecordStoryBackContenter;
    public BannerSnapController ControllerBanner; // バナー管理クラス
    /// <summary>
    /// Turns one-based order values into zero-based sibling and page indexes, so an order of 1
    /// becomes index 0.
    /// </summary>
    static int COUNTER = 1; // TEXT用の番号が1で始まる都合，調整用に使う

    int StartUnitID;
    List<string> SpriteList;

	private void Awake()
	{
        // 最初に必要なImageをセットしておく
        List<GameObject> Units = new List<GameObject>();
        // Units, UnitsBack and APIGetterStory.UnitTIDs are read in parallel by index, so the i-th
        // entry of each must describe the same unit; the lists are taken before any reordering, so
        // their indexes follow the data rather than the screen order.
        Units = PublicMethodStory.GetNextOnly(OffRecordStoryContenter);
        List<GameObject> UnitsBack = new List<GameObject>();
        UnitsBack = PublicMethodStory.GetNextOnly(OffRecordStoryBackContenter);
        // CharaIDs is one flat array for all units, and this counter walks it through every unit
        // in turn, so its entries must be grouped by unit in the same order as Units and each
        // unit's character objects.
        int CharaCounter = 0;
        for (int i = 0; i < Units.Count; i++)
        {
            List<GameObject> TempCharas = PublicMethodStory.GetNextOnly(Units[i]);
            Image UnitImg = UnitsBack[i].gameObject.GetComponent<Image>();
            int tempID = APIGetterStory.UnitTIDs[i];
            // *2023版対応* 支援機関が、（所属ユニットが０の状態で）「Idol Land 学園」世代になっても、それっぽい図柄になるように対応
            if( tempID == 7 )
            {
                tempID = 14;    // Idol Land 学園
            }
            // The remap to 14 changes only the base image; the logo below still uses the unmapped
            // ID.
            UnitImg.sprite = V2ResourceManager.Instance.GetSprite("host_studio_name_base_" + tempID);

            // ユニットマーク
            Image UnitLogo = UnitsBack[i].transform.Find("Logo").gameObject.GetComponent<Image>();
            UnitLogo.sprite = V2ResourceManager.Instance.GetSprite("unit_logo_" + APIGetterStory.UnitTIDs[i]);

            for (int j = 0; j < TempCharas.Count; j++)
            {
                Image TempCharaImg = TempCharas[j].gameObject.GetComponent<Image>();
                TempCharaImg.sprite = V2ResourceManager.Instance.GetSprite("offreco_story_" + APIGetterStory.CharaIDs[CharaCounter]);
                CharaCounter += 1;
            }
        }

        // 次にボタンを作る
        int CounterDelete = 0;      
        for (int i = 0; i < Units.Count; i++)
		{
            int j = i;
            List<GameObject> TempCharas = PublicMethodStory.GetNextOnly(Units[j]);
            int tempTOrder = APIGetterStory.UnitTOrder[j];
            // Starting at 99, this finds the smallest CharaOrder in the unit so its characters are
            // placed from sibling index 0; orders of 99 or more never lower it.
            int minOrder = 99;
            // 前のスプライトの辻褄合わせ
            int CounterDeleteInside = CounterDelete;
            for (int k = 0; k < TempCharas.Count; k++)
			{
                int p = k;
                int CharaID = APIGetterStory.CharaIDs[CounterDelete];
                int tempOrder = APIGetterStory.CharaOrder[CounterDelete];
                if( minOrder > tempOrder )
                {
                    minOrder = tempOrder;
                }
                // New表記決定
                if (OffRecordStoryAPI.IsCharaNew[CounterDelete] == true)
				{
                    TempCharas[p].transform.Find("New").gameObject.SetActive(true);
                }
                Button tempChara = TempCharas[p].GetComponent<Button>();
                // CharaID is a new local on each pass, so each listener keeps its own character.
                tempChara.onClick.AddListener(() => GotoCharaStory(CharaID));
                CounterDelete += 1;
			}
            // リストにセットするとgameObjectがnullになるためです
            for (int j2 = 0; j2 < TempCharas.Count; j2++)
            {
                int p2 = j2;
                // Example: orders 3, 5 and 4 give minOrder 3 and sibling indexes 0, 2 and 1.
                TempCharas[p2].transform.SetSiblingIndex(APIGetterStory.CharaOrder[CounterDeleteInside + p2] - minOrder);
            }
            // The unit and its background get the same index so they stay paired; an order of 2
            // becomes index 1.
            Units[j].transform.SetSiblingIndex(tempTOrder - COUNTER);
            UnitsBack[j].transform.SetSiblingIndex(tempTOrder - COUNTER);
        }
	}

	// Use this for initialization
	void OnEnable()
    {
        // 始まる値を獲得
        int StartUnit = 0;
        StartUnitID = TotalDataManager.Instance.TakeData.TakeInt("ScenarioSettingInfo", "LastOffRecordUnit");

        // エラー除き
        if (StartUnitID == -1)
        {
            StartUnit = 0;
        }
        else
        {
            StartUnit = GetUnitCounter(StartUnitID);
        }
      
        // Bannerスタート地点設定
        SetStoryStart(StartUnit);
    }

    // キャラ選択枠
    void GotoCharaStory(int CharaID)
    {
        // SE
        SECtrl.TapSE_Small_Static();
        // APICtrlStoryOffSub.OnEnable reads this field, and it is set here before the sprite load
        // and the scene swap.
        OffRecordStoryAPI.tempCharaID = CharaID;

        // サムネたち
        SpriteList = new List<string>();
        // Built the same way as the name APICtrlStoryOffSub passes to GetSprite for its character
        // image.
        SpriteList.Add(IFCode.GetCharaNameWhenIllust(CharaID) + "_" + IFCode.ClothType + "_" + IFCode.FaceType);
        GetCardLoadList(CharaID);
        // The scene swap happens only in the callback passed to LoadAllSpritesbyList, not right
        // after this call.
        V2ResourceManager.Instance.LoadAllSpritesbyList(0, SpriteList, () => {
            // ウィンドウ開く
            PublicMethodStory.SetActiveIfExists(OffRecordStoryScene, false);
            PublicMethodStory.SetActiveIfExists(OffRecordStorySubScene, true);
        }, true, false);
    }


    // Bannerスタート位置決定
    void SetStoryStart(int center)
    {
        ControllerBanner.Startpage = center;
        ControllerBanner.toStart();
    }

    // 番号変換関数
    int GetUnitCounter(int unitID)
    {
        int temp = -1;
        int tempTOrder = -1;
        // unitID must appear in UnitTIDs; if it appears more than once, the last match is used.
        for (int i = 0; i < APIGetterStory.UnitTIDs.Length; i++)
        {
            if (unitID == APIGetterStory.UnitTIDs[i])
            {
                temp = i;
            }
        }
        // Example: a unit at index 2 with UnitTOrder 4 gives page 3.
        tempTOrder = APIGetterStory.UnitTOrder[temp] - COUNTER;
        return tempTOrder;
    }


    // カード装画のセットプレップ
    void GetCardLoadList( int CharaID)
    {
        // 人数決定(同時にorderでセットする)
        int Counting = 0;
        List<int> ScenarioCounter = new List<int>();
        for (int i = 0; i < OffRecordStoryAPI.ScenarioCount; i++)
        {
            int tempCharaID = OffRecordStoryAPI.CharaID[i];
            if (tempCharaID == CharaID)
            {
                ScenarioCounter.Add(i);
                Counting += 1;
            }
        }
        for( int i =0; i < Counting; i++ )
        {
            int tempCounter = ScenarioCounter[i];
            int CardID = OffRecordStoryAPI.CardID[tempCounter];
            int CardClassUpFlag = OffRecordStoryAPI.CardClassUpFlag[tempCounter];
            int CardObtainedFlag = OffRecordStoryAPI.CardObtainedFlag[tempCounter];
            int Rarity = OffRecordStoryAPI.CardRarity[tempCounter];

            // カードが存在する場合だけ追加
            if (CardObtainedFlag == 1)
            {
                SpriteList.Add("offreco_story_card_illust_" + CardID);
                // Example: card 120, obtained, class-up flag 1 and rarity 3 adds
                // offreco_story_card_illust_120 and offreco_story_card_illust_120_class_up; at
                // rarity 1 only the first is added.
                if( CardClassUpFlag == 1 && Rarity > 1 )
                {
                    SpriteList.Add("offreco_story_card_illust_" + CardID + "_class_up");
                }
            }
        }
    }

}
