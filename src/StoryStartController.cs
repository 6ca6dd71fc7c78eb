/*
 * Reopens story screens from saved state. UpdateStoryStart checks PlayerPrefs and the scenario
 * manager's read flag, then takes one of three paths: restore a scenario through StoryRestartAPI,
 * open the event list through OpenEventStory, or reset the remembered position. StoryRestartAPI
 * reads the saved scenario and story number and passes them to the StoryAPI entry picked by the
 * scenario type code. It then builds the sprite names that screen needs and starts loading them.
 * The matching panel under SafeAreaObject is switched on only in the load callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 各ストーリーのスタートコントローラー
/// 新しくストーリーシークレット機能を実装する場合、このクラスにアドオン方式で追加する事
/// </summary>
public class StoryStartController : MonoBehaviour
{
    public APIGetterStory[] StoryAPI;
    public GameObject UnitStoryContenter;
    public GameObject SafeAreaObject;

    private Data.TotalDataTake TakeData;

    [HideInInspector]
    public int LastScenarioID = 1;
    [HideInInspector]
    public int LastStoryNo = 1;

    private int ScenarioTypeCode;

    private int StoryCountUnit = 1;
    private int StoryCountOff = 1;
    private int StoryCountEvent = 1;

    private int TempStoryCount = 1;

    private List<string> SpriteList;

    private Data.APICall Caller;

    void Awake()
    {
        // These values replace the field initializers and size the sprite-name loops in
        // StoryRestartAPI. StoryCountEvent is overwritten later from TakeData.
        StoryCountUnit = 6;  //ユニットストーリー総数
        StoryCountOff = 30;  //オフレ総数
        StoryCountEvent = 1;  //イベント総数
    }

    /// <summary>
    ///  各ストーリー用APICaller 大元
    ///  各ストーリー呼び出し後、下に記載されたストーリースタートコントローラーを呼んで処理
    /// </summary>
    /// <returns></returns>
    public IEnumerator UpdateStoryStart(Data.TotalDataTake APITakeData)
    {
        TakeData = Data.TotalDataManager.Instance.TakeData;
        // A missing tutorial key, or a value of 0, 2 or 3, skips every branch, so only the short
        // wait below runs. Any other value lets the read flag and IsFromEventTop decide.
        if (!PlayerPrefs.HasKey("StorySelect_tutorial")
            || PlayerPrefs.GetInt("StorySelect_tutorial") == 0
            || PlayerPrefs.GetInt("StorySelect_tutorial") == 2
            || PlayerPrefs.GetInt("StorySelect_tutorial") == 3)
        {
        }
        else if (Data.ScenarioDataManager.Instance.GetFlag_ReadScenario() == 1)
        {
            // GetComponent expects APICallerStory on this same GameObject, and its ifNotJump is
            // cleared before restoring.
            APICallerStory caller = this.gameObject.GetComponent<APICallerStory>();
            caller.ifNotJump = false;
            yield return StartCoroutine(StoryRestartAPI());
            Data.ScenarioDataManager.Instance.ResetFlag_ReadScenario();
        }
        else if (PlayerPrefs.GetInt("IsFromEventTop") == 1)
        {
            yield return StartCoroutine(OpenEventStory());
            // Cleared after use so the next entry to this screen does not reopen the event list.
            PlayerPrefs.SetInt("IsFromEventTop", 0);
        }
        else
        {
            //ストーリー未選択状態初期化
            LastScenarioID = 1;
            LastStoryNo = 1;
        }
        yield return new WaitForSeconds(0.1f);
    }

    public IEnumerator StoryRestartAPI()
    {
        LastScenarioID = TakeData.TakeInt("ScenarioSettingInfo", "LastScenarioID");
        LastStoryNo = TakeData.TakeInt("ScenarioSettingInfo", "LastStoryNo");
        // Values of zero or below fall back to 1, the same default the last branch of
        // UpdateStoryStart sets.
        if (LastScenarioID <= 0)
        {
            LastScenarioID = 1;
        }
        if (LastStoryNo <= 0)
        {
            LastStoryNo = 1;
        }
        Debug.Log("<color=Cyan> LastScenarioID: " + LastScenarioID + " </color>");
        Debug.Log("<color=Cyan> LastStoryNo: " + LastStoryNo + " </color>");
        yield return ScenarioTypeCode = TakeData.TakeInt(
            "ScenarioTableData",
            "ScenarioTypeCode",
            LastScenarioID.ToString());
        Debug.Log("<color=Cyan> ScenarioTypeCode: " + ScenarioTypeCode + " </color>");

        // Only the iteration with i == ScenarioTypeCode - 1 does any work, so codes 1 to 4 select
        // StoryAPI[0] to StoryAPI[3]. Any other code changes nothing, not even LastScenarioID or
        // LastStoryNo.
        for (int i = 0; i < 4; i++) //イベント用の一時変数　対象外ならスキップ
        {
            if (ScenarioTypeCode == i + 1)
            {
                // The target is copied into the chosen StoryAPI entry here because LastScenarioID
                // and LastStoryNo are reset to 1 at the end of this block.
                StoryAPI[i].tempIfJump = true;
                StoryAPI[i].tempScenarioID = LastScenarioID;
                StoryAPI[i].tempStoryNo = LastStoryNo;
                SafeAreaObject.transform.Find("StorySelect").gameObject.SetActive(false);
                SpriteList = new List<string>();

                //ストーリー数
                TempStoryCount = TakeData.TakeInt(
                    "StoryInfo",
                    "StoryCount",
                    LastScenarioID.ToString());

                switch (ScenarioTypeCode)
                {
                    case 1:
                        for (int j = 1; j <= TempStoryCount; j++)
                        {
                            SpriteList.Add("main_story_button_" + j);
                        }
                        break;
                    case 2:
                        // Code 2 adds six select/logo pairs (12 names), then one button per story
                        // under the scenario's GroupCode. For example, GroupCode 2 with 3 stories
                        // adds unit_story_button_2_1 to unit_story_button_2_3.
                        for (int j = 1; j <= StoryCountUnit; j++)
                        {
                            SpriteList.Add("unit_story_select_" + j);
                            SpriteList.Add("unit_story_logo_" + j);
                        }
                        var GroupNo = TakeData.TakeInt(
                            "ScenarioTableData", 
                            "GroupCode", 
                            LastScenarioID.ToString());
                        for (int j = 1; j <= TempStoryCount; j++)
                        {
                            SpriteList.Add("unit_story_button_" + GroupNo + "_" + j);
                        }
                        break;

                    case 3:
                        for (int j = 1; j <= StoryCountOff; j++)
                        {
                            SpriteList.Add("offreco_story_" + j);
                        }
                        for (int j = 1; j <= 6; j++)
                        {
                            SpriteList.Add("host_studio_name_base_" + j);
                            SpriteList.Add("unit_logo_" + j);
                        }
                        SpriteList.Add("host_studio_name_base_14");
                        SpriteList.Add("unit_logo_7");


                        // i is 2 here, so GetCharaID reads the same StoryAPI entry that
                        // GetCardLoadList hardcodes.
                        var CharaID = GetCharaID(LastScenarioID, i);
                        StoryAPI[i].tempCharaID = CharaID;
                        SpriteList.Add(IFCode.GetCharaNameWhenIllust(CharaID) + "_" + IFCode.ClothType + "_" + IFCode.FaceType);
                        //カードテーブルに登録されているストーリーの個数ループ

                        GetCardLoadList(CharaID);

                        break;

                    case 4:
                        var ScenarioTypeCodeCount = TakeData.TakeInt(
                                "ScenarioInfo", 
                                "ScenarioCount", 
                                ScenarioTypeCode.ToString());
                        for (int j = 1; j <= ScenarioTypeCodeCount; j++)
                        {
                            SpriteList.Add("event_select_button_" + j);
                        }
                        // StoryCountEvent now holds this scenario's story count, not the type-4
                        // scenario count used just above.
                        StoryCountEvent = TakeData.TakeInt(
                            "StoryInfo",
                            "StoryCount",
                            LastScenarioID.ToString());
                        var Table = Data.TotalDataManager.Instance.Table_Event_Achievement;
                        var EventID = Table.SearchEventID(LastScenarioID);
                        for (int j = 1; j <= StoryCountEvent; j++)
                        {
                            SpriteList.Add("event_story_button_" + EventID + "_" + j);
                        }
                        break;
                }

                // The panel choice in the callback reads the ScenarioTypeCode field, which the
                // reset below does not touch.
                V2Load.V2ResourceManager.Instance.LoadAllSpritesbyList(0, SpriteList, () =>
                {
                    switch(ScenarioTypeCode)
                    {
                        case 1:
                            SafeAreaObject.transform.Find("MainStory").gameObject.SetActive(true);
                            break;
                        case 2:
                            SafeAreaObject.transform.Find("UnitStorySub").gameObject.SetActive(true);
                            break;
                        case 3:
                            SafeAreaObject.transform.Find("OffRecordStorySub").gameObject.SetActive(true);
                            SafeAreaObject.transform.Find("OffRecordStorySubStory").gameObject.SetActive(true);
                            break;
                        case 4:
                            SafeAreaObject.transform.Find("EventStorySub").gameObject.SetActive(true);
                            break;
                        default:
                            break;
                    }
                }, true, false);
                
                //ストーリー情報を初期化
                LastScenarioID = 1;
                LastStoryNo = 1;

            }

        }

    }

    /// <summary>
    /// シナリオから呼ぶキャラクターIDを取得
    /// </summary>
    /// <returns></returns>
    int GetCharaID(int scenarioID, int APIi)
    {
        // The scan never stops early, so when several ScenarioID values match, the last index
        // wins. CharaID is read at that same index.
        int scenarioNum = -1;
        int charaIDNum = -1;
        //desrdata内データ検索
        for (int z = 0; z < StoryAPI[APIi].ScenarioCount; z++)
        {
            if (scenarioID == StoryAPI[APIi].ScenarioID[z])
            {
                scenarioNum = z;
            }
        }

        charaIDNum = StoryAPI[APIi].CharaID[scenarioNum];
        return charaIDNum;

    }

    /// <summary>
    /// オフレの場合、カードテーブルにて登録されているキャラクターカード立ち絵を取得
    /// </summary>
    /// <returns></returns>
    void GetCardLoadList(int CharaID)
    {
        var StoryCount = 0;
        List<int> StoryCountList = new List<int>();

        // Collects every index in StoryAPI[2] whose CharaID matches, so StoryCount always equals
        // StoryCountList.Count.
        for (int z = 0; z < StoryAPI[2].ScenarioCount; z++)
        {
            var tempChara = StoryAPI[2].CharaID[z];
            if (tempChara == CharaID)
            {
                StoryCountList.Add(z);
                StoryCount++;
            }
        }

        for (int z = 0; z < StoryCount; z++)
        {
            var num = StoryCountList[z];

            var cardid = StoryAPI[2].CardID[num];
            var classup = StoryAPI[2].CardClassUpFlag[num];
            var sotuginka = StoryAPI[2].CardObtainedFlag[num];

            // Only obtained cards add their illustration, and the class-up name is added only on
            // top of that. For example, with matches at 4 and 9, where index 4 is obtained and
            // classed up and index 9 is not obtained, two names come from index 4 and none from
            // index 9.
            if (sotuginka == 1)
            {
                SpriteList.Add("offreco_story_card_illust_" + cardid);

                if (classup == 1)
                {
                     SpriteList.Add("offreco_story_card_illust_" + cardid + "_class_up");
                }
            }


        }

    }

    IEnumerator OpenEventStory()
    {
        // The select-button count comes from the ScenarioCount of type code 4. StorySelect is
        // hidden and EventStory shown only in the load callback, while this coroutine just yields
        // one frame.
        StoryCountEvent = TakeData.TakeInt(
            "ScenarioInfo",
            "ScenarioCount",
            "4");
        SpriteList = new List<string>();
        for (int j = 1; j <= StoryCountEvent; j++)
        {
            SpriteList.Add("event_select_button_" + j);
        }
        V2Load.V2ResourceManager.Instance.LoadAllSpritesbyList(0, SpriteList, () => {
            SafeAreaObject.transform.Find("StorySelect").gameObject.SetActive(false);
            SafeAreaObject.transform.Find("EventStory").gameObject.SetActive(true);

        }, true, false);
        yield return null;
    }

}
