/*
 * Loads everything the story-select screen needs, then reveals it. Awake starts StoryAPI, which
 * runs its steps in strict order: the rank update, each entry of StoryAPIs fetching its story
 * data, the character data, the "new" badges and finally a sprite batch load. The loader's
 * callback, BeforeToFadeCurtainOut, passes story counts to the OpenStory panels and starts
 * ToFadeCurtainOut. That coroutine fetches the story-start data, reads the "StorySelect_tutorial"
 * PlayerPrefs step and decides whether a tutorial opens after the curtain fades. SpriteList is
 * shared across these steps and is filled in this order.
 */
using Data;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using V2Load;
using UnityEngine.Events;
using fentaNor;

public class APICallerStory : MonoBehaviour
{
    /// <summary>
    /// Taken once in Awake and passed to every data fetch on this screen.
    /// </summary>
    private TotalDataTake TakeData;

    /// <summary>
    /// Index order matters: index 0 feeds StoryMain and index 3 feeds StoryEvent in
    /// BeforeToFadeCurtainOut, and each index pairs with the same index in News.
    /// </summary>
    public GameObject[] StoryAPIs = new GameObject[4];
    public GameObject[] News = new GameObject[4];
    public GameObject StoryStartAPI;

    public List<string> SpriteList;

    public SubCharacterController CharaController;
    public BackgroundCtrl backgroundController;
    public OpenStory StoryMain;
    public OpenStory StoryUnit;
    public OpenStory StoryOffRecord;
    public OpenStory StoryEvent;
    public GameObject PublicParts;

    private int tutorialFlag = 0;
    /// <summary>
    /// Set to false whenever a tutorial step is chosen, so the voiced character update is skipped;
    /// it is reset to true right after that check.
    /// </summary>
    public bool ifNotJump = true;

    private void Awake()
    {
        TakeData = TotalDataManager.Instance.TakeData;
        SpriteList = new List<string>();
        StartCoroutine(StoryAPI());
    }

    public IEnumerator StoryAPI()
    {
        {
            PlayerRankController CtrlRank = GetComponent<PlayerRankController>();
            if (null != CtrlRank)
            {
                // Awaited first, so the story fetches start only after the rank update ends.
                yield return StartCoroutine(CtrlRank.UpdateUserRankShortNotCallAPI());
            }
        }
        // Each fetch is awaited before the next one starts; entries without an APIGetterStory are
        // skipped.
        for (int count = 0; count < StoryAPIs.Length; count++)
        {
            APIGetterStory CtrlStory = new APIGetterStory();
            CtrlStory = StoryAPIs[count].GetComponent<APIGetterStory>();
            if (null != CtrlStory)
            {
                yield return StartCoroutine(CtrlStory.UpdateStoryData(TakeData));
            }
        }
        // The background file name goes in first, and the five character sprite names appended
        // later follow it.
        SpriteList.Add(backgroundController.GetFileName());
        yield return CharaController.StartCharaData();
        yield return SetNew();
        yield return SetSpriteList();
    }

    IEnumerator SetNew()
    {
        for (int count = 0; count < StoryAPIs.Length; count++)
        {
            APIGetterStory StoryAPI = new APIGetterStory();
            StoryAPI = StoryAPIs[count].GetComponent<APIGetterStory>();
            if (null != StoryAPI && StoryAPI.IsTypeNew)
            {
                // Shows the badge at the same index as its story source, so News needs at least as
                // many entries as StoryAPIs.
                News[count].SetActiveIfExists(true);
            }
        }
        yield return null;
    }
    IEnumerator SetSpriteList()
    {
        // The integer overload of Random.Range excludes the upper bound, so CardId is 0 to 4.
        CharaController.CardId = UnityEngine.Random.Range(0, 5);
        // Reads CharaID[0] to CharaID[4], so CharaID needs at least five entries; all five names
        // use the same ClothType and FaceType.
        for (int count = 0; count < 5; count++)
        {
            SpriteList.Add(IFCode.GetCharaNameWhenIllust(CharaController.CharaID[count]) + "_" + IFCode.ClothType + "_" + IFCode.FaceType);
        }
        // BeforeToFadeCurtainOut runs as the callback of this load, not when this coroutine
        // returns.
        V2ResourceManager.Instance.LoadAllSpritesbyList(0, SpriteList, BeforeToFadeCurtainOut);
        yield return null;
    }

    void BeforeToFadeCurtainOut()
    {
        backgroundController.SetImage();
        StoryMain.StoryCountMain = StoryAPIs[0].GetComponent<APIGetterStory>().StoryCount[0];
        StoryEvent.StoryCountEvent = StoryAPIs[3].GetComponent<APIGetterStory>().ScenarioCount;
        StoryMain.ToStart();
        StoryUnit.ToStart();
        StoryOffRecord.ToStart();
        StoryEvent.ToStart();
        StartCoroutine(ToFadeCurtainOut());
    }

    IEnumerator ToFadeCurtainOut()
    {
        {
            StoryStartController CtrlStory = new StoryStartController();
            CtrlStory = StoryStartAPI.GetComponent<StoryStartController>();
            if (null != CtrlStory)
            {
                yield return StartCoroutine(CtrlStory.UpdateStoryStart(TakeData));
            }
        }
        // A missing key and steps 0, 2 and 3 all restart at step 0 and queue the first tutorial.
        if (!PlayerPrefs.HasKey("StorySelect_tutorial") || PlayerPrefs.GetInt("StorySelect_tutorial") == 0 || PlayerPrefs.GetInt("StorySelect_tutorial") == 2 || PlayerPrefs.GetInt("StorySelect_tutorial") == 3)
        {
            PlayerPrefs.SetInt("StorySelect_tutorial", 0);
            tutorialFlag = 1;
            ifNotJump = false;
            CharaController.SetCharaDataWithoutVoice();
            PublicParts.SetActiveIfExists(false);
        }
        // These checks run in order within one pass: a stored 1 is rewritten to 10 here, then
        // matched by the 10 check below, so OpenTutorialSlides10 opens on this same pass.
        if (PlayerPrefs.GetInt("StorySelect_tutorial") == 1)
        {
            PlayerPrefs.SetInt("StorySelect_tutorial", 10);
        }

        if (PlayerPrefs.GetInt("StorySelect_tutorial") == 4)
        {
            tutorialFlag = 2;
            ifNotJump = false;
            CharaController.SetCharaDataWithoutVoice();
        }
        if (PlayerPrefs.GetInt("StorySelect_tutorial") == 10)
        {
            tutorialFlag = 3;
            ifNotJump = false;
            CharaController.SetCharaDataWithoutVoice();
        }
        // Any tutorial branch above skips the voiced character update; ifNotJump is reset so the
        // next pass starts from true.
        if (ifNotJump)
        {
            yield return CharaController.UpdateCharaData();
        }
        else
        {
            ifNotJump = true;
        }
        // A tutorial opens only after the curtain fade has started.
        LoadSceneDataManager.Instance.FadeCurtainOut();
        if (tutorialFlag == 1)
        {
            StorySelectTutorial.Instance.StorySelectTutorial1();
        }
        else if (tutorialFlag == 2)
        {
            StorySelectTutorial.Instance.StorySelectTutorial4();
        }
        else if (tutorialFlag == 3)
        {
            StorySelectTutorial.Instance.OpenTutorialSlides10();
        }
    }
}
