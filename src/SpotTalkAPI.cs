/*
 * Runs a spot-talk map screen: it labels nine areas, reads the player's spot talks from TakeData,
 * and shows character art, round icons and New markers for talks whose table status is 1.
 * Initialization runs SetUnitRank, then GetSpotData, then fills area 1's speech text. SetUnitRank
 * takes player and per-unit rank snapshots before and after an optional start-API call and rank
 * refresh, then lists the units whose exp changed. ShowUnitRank animates those panels through
 * LevelUp, which opens RankUpCo for the player bar or SetUnitRelease for unit bars. GetSpotData
 * fills parallel lists that PlaySpotTalkVoice and SetSpotTalkID later search by area code.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Effect;
using DG.Tweening;
using fentaNor;
using Data;
using AudioSystem;
using V2Load;
using UnityEngine.UI;
using System;
using DG.Tweening.Core;


public class SpotTalkAPI : SingletonMonoBehaviour<SpotTalkAPI>
{

    //API
    TotalDataTake TakeData;
    /// <summary>
    /// Both are taken from TotalDataManager in Awake, so Awake must run before any coroutine here.
    /// </summary>
    APICall Caller;

    //API


    public GameObject[] AreaMap = new GameObject[9];
    /// <summary>
    /// Six unit badge sprites indexed by unit code minus 1; endLoadSprites fills them and
    /// ShowUnitRank picks one for each changed unit.
    /// </summary>
    public Sprite[] UnitRank = new Sprite[6];
    /// <summary>
    /// Area labels indexed by area code minus 1; Initialization writes them into NameNewObject in
    /// order.
    /// </summary>
    static string[] SpotName = new string[]{"宝石が丘学園","校舎内","たからハンバーガー","中等部","学生寮","学生寮内","都会","郊外","温泉"};
    public GameObject BGMap;
    public GameObject PopUp;
    public HomeSnap homesnap;

    public GameObject HomeMapParent;
    public GameObject NameNewParent;
    public GameObject AreaTalk;

    /// <summary>
    /// Filled in Awake from HomeMapParent and NameNewParent; like the other per-area arrays, they
    /// are indexed by area code minus 1.
    /// </summary>
    List<GameObject> HomeMapObject;
    List<GameObject> NameNewObject;
    /// <summary>
    /// Fixed at 9 to match SpotName and the nine-slot arrays; Initialization expects NameNewObject
    /// to hold at least this many entries.
    /// </summary>
    private int SpotCount = 9;
    /// <summary>
    /// Set by both SetUnitRank and GetSpotData from PlayerSpotTalkInfo, and bounds every loop over
    /// the talk lists.
    /// </summary>
    private int SpotTalkCount;
    /// <summary>
    /// CharaIDList1 gets one entry per talk, but CharaIDList2 only gets one for a shown talk with a
    /// second character, so its indexes don't line up with the other lists.
    /// </summary>
    List<int> CharaIDList1 = new List<int>();
    List<int> CharaIDList2 = new List<int>();
    /// <summary>
    /// StatusCodeList, SpotTalkIDList, AreaCodeList and TalkStatusCodeList share one index per
    /// talk, in PlayerSpotTalkInfo order.
    /// </summary>
    List<int> StatusCodeList = new List<int>();
    List<int> SpotTalkIDList = new List<int>();
    List<int> AreaCodeList = new List<int>();
    List<int> TalkStatusCodeList = new List<int>();

    /// <summary>
    /// B lists hold per-unit values read before the rank update and A lists hold values read after
    /// it; both follow UnitArray order.
    /// </summary>
    List<int> BUnitRankList = new List<int>();
    List<int> BUnitRankExpStatusList = new List<int>();
    List<int> BUnitRankExpList = new List<int>();
    List<int> AUnitRankList = new List<int>();
    List<int> AUnitRankExpStatusList = new List<int>();
    List<int> AUnitRankExpList = new List<int>();

    /// <summary>
    /// Unit codes whose exp differs between the two snapshots; when it is empty, ShowUnitRank shows
    /// nothing.
    /// </summary>
    List<int> RankUpUnitList = new List<int>();
    List<GameObject> UnitRankObjList = new List<GameObject>();

    [SerializeField] GameObject UnitRankTemp;


    /// <summary>
    /// Position i holds the unit code UnitChangeToFront returns for i+1, so
    /// UnitChangeToServer(code) - 1 gives back the list index. Example: code 4 → 2 → index 1, and
    /// UnitArray[1] is 4.
    /// </summary>
    int[] UnitArray = {2,4,5,1,3,6};
    int CurrentSpotID;
    string OpenTime;
    string CloseTime;

    /// <summary>
    /// Set true once GetSpotData places at least one status-1 talk; nothing here sets it back.
    /// </summary>
    public bool IfGetData;

    /// <summary>
    /// Player-wide snapshots: B before the optional update, A after it. RankExpStatus is shown as a
    /// percent and wraps at 100 in LevelUp.
    /// </summary>
    int BRank;
    int ARank;
    int BRankStatus;
    int ARankStatus;
    int BRankExp;
    int ARankExp;
    public PlayerRankController rankController;
    public GameObject[] MaruChara = new GameObject[9];
    public GameObject[] SDChara = new GameObject[9];

    /// <summary>
    /// Copy of the area-talk read flag taken in SetUnitRank; 1 means an area scenario has just been
    /// read.
    /// </summary>
    public int IfReturnMap;

    /// <summary>
    /// Rank last shown in a rank-up window; Awake reads it and RankUpCo advances it.
    /// </summary>
    int nowUserRank;

    #region ランクアップ

    /// <summary>
    /// Every new sequence overwrites these fields, so only the last one stays referenced.
    /// </summary>
    Sequence sqe;
    Sequence sqeRank;

    [Header("〇ランクアップ")]
    [SerializeField]
    GameObject rankUpParent;

    [SerializeField]
    PlayerRankController PlayerData;

    [SerializeField] RankUpWinEffect rankUpWinEffect;
    #endregion

    /// <summary>
    /// Caches data access and the child lists; Initialization indexes NameNewObject, so this must
    /// run first.
    /// </summary>
    void Awake() {
        TakeData = TotalDataManager.Instance.TakeData;
        Caller = TotalDataManager.Instance.CallAPI;
        HomeMapObject = PublicMethodStory.GetNextOnly(HomeMapParent);
        NameNewObject = PublicMethodStory.GetNextOnly(NameNewParent);
        nowUserRank = TakeData.TakeInt("PlayerBasicInfo","RankInfo","Rank");
        
    }
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// SetUnitRank may call the start API and refresh player data, so it runs before GetSpotData,
    /// which then reads talk data after any such update.
    /// </summary>
    public IEnumerator Initialization(){

        for(int a = 0; a < SpotCount; a++){
            NameNewObject[a].transform.Find("Name").GetComponent<Text>().text = SpotName[a];
        }

        yield return StartCoroutine(SetUnitRank());

        yield return StartCoroutine(GetSpotData());

        // Only area 1's bubble gets text here; the other areas get theirs from PlaySpotTalkVoice
        // when their page plays. Talks of any status match.
        for(int a = 0; a < SpotTalkCount; a++){
            if(AreaCodeList[a] == 1){
                int VoiceID = TakeData.TakeInt("VoiceTableData", "VoiceIDByParam3", 250.ToString(), SpotTalkIDList[a].ToString());
                string DisplayText = TakeData.Take("VoiceTableData", "DisplayText", VoiceID.ToString());

                SDChara[AreaCodeList[a] - 1].transform.Find("Image/Text").GetComponent<Text>().text = DisplayText;
            }
        }
    }

    public IEnumerator GetSpotData(){
        // Yielding the assigned int only pauses the coroutine for one frame in Unity; the count
        // itself is kept in the field.
        yield return SpotTalkCount = TakeData.TakeInt("PlayerSpotTalkInfo", "SpotTalkCount");

        for(int a = 0;a < SpotTalkCount; a++){
            // Position a gives the talk ID, and every later lookup is keyed by that ID rather than
            // by position.
            int SpotTalkID = TakeData.TakeInt("PlayerSpotTalkInfo", "SpotTalkID", a.ToString());
            int TalkStatusCode = TakeData.TakeInt("PlayerSpotTalkInfo", "TalkStatusCode", SpotTalkID.ToString());
            int StatusCode = TakeData.TakeInt("SpotTalkTableData", "Status", SpotTalkID.ToString());
            int AreaCode = TakeData.TakeInt("SpotTalkTableData", "AreaCode", SpotTalkID.ToString());

            int CharaID1 = TakeData.TakeInt("SpotTalkTableData", "CharaID1", SpotTalkID.ToString());
            int CharaID2 = TakeData.TakeInt("SpotTalkTableData", "CharaID2", SpotTalkID.ToString());

            StatusCodeList.Add(StatusCode);
            SpotTalkIDList.Add(SpotTalkID);
            AreaCodeList.Add(AreaCode);
            TalkStatusCodeList.Add(TalkStatusCode);

            CharaIDList1.Add(CharaID1);

            // Only talks with table status 1 are placed on the map; others are still added to the
            // lists, so voice lookups can still match them by area code.
            if(StatusCode == 1){
                // Area codes are 1-based, so a code outside 1..9 would index past the nine-slot
                // arrays.
                SDChara[AreaCode - 1].transform.Find("Character/Left").gameObject.SetActive(true);
                SDChara[AreaCode - 1].transform.Find("Image").gameObject.SetActive(true);
                MaruChara[AreaCode - 1].SetActive(true);

                if(CharaID2 != 0){
                    // With two characters, the first round icon shifts left to -56 to make room
                    // for Character2.
                    MaruChara[AreaCode - 1].transform.Find("Character1").localPosition = new Vector3(-56,0,0);
                    CharaIDList2.Add(CharaID2);
                    // Sprites arrive through callbacks and may be set after this loop ends;
                    // AreaCode is declared inside the loop, so each callback keeps its own value.
                    SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("chara_sd_" + CharaID2 + "_normal",(Sprite Sprite) => {
                            SDChara[AreaCode - 1].transform.Find("Character/Right").GetComponent<Image>().sprite = Sprite; 
                        }
                    );

                    SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("chara_sd_maru_icon_" + CharaID2, (Sprite Sprite) => {
                        // Round-icon images are reached by child index: 2 for the first character,
                        // 3 for the second.
                        MaruChara[AreaCode - 1].transform.GetChild(3).GetComponent<Image>().sprite = Sprite;
                    });

                    SDChara[AreaCode - 1].transform.Find("Character/Right").gameObject.SetActive(true);
                    MaruChara[AreaCode - 1].transform.Find("Character2").gameObject.SetActive(true);

                }

                SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("chara_sd_" + CharaID1 + "_normal",(Sprite Sprite) => {
                    SDChara[AreaCode - 1].transform.Find("Character/Left").GetComponent<Image>().sprite = Sprite;
                });

                SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("chara_sd_maru_icon_" + CharaID1, (Sprite Sprite) => {
                    MaruChara[AreaCode - 1].transform.GetChild(2).GetComponent<Image>().sprite = Sprite;
                });

                
                // TalkStatusCode 0 marks a talk as unread and turns on the New marker on that
                // area's round icon, name label and home snap icon; any other code hides them.
                MaruChara[AreaCode - 1].transform.Find("New").gameObject.SetActive(TalkStatusCode == 0);

                NameNewObject[AreaCode - 1].transform.Find("New").gameObject.SetActive(TalkStatusCode == 0);
                homesnap.transform.parent.Find("Icon").GetChild(AreaCode - 1).Find("Image").gameObject.SetActive(TalkStatusCode == 0);

                IfGetData = true;
            }
            else{
                // Talks with any other status are only logged and leave the map unchanged.
                Debug.Log("<color=Cyan> StatusCode is :" + StatusCode + "</color>");
            }
        }
    }

    /// <summary>
    /// Set true by PlayAltVoice once its clip loads; nothing here sets it back to false.
    /// </summary>
    bool IfVoicePlayed;

    public IEnumerator SetUnitRank(){

        int MapFlag = SingletonMonoBehaviour<ScenarioDataManager>.Instance.GetFlag_ReadScenarioAreaTalk();
        IfReturnMap = MapFlag;
        if(MapFlag == 1){
            // AreaTalk is only ever switched on here, never off.
            AreaTalk.SetActive(MapFlag == 1);
        }

        int ThisTalkID = SingletonMonoBehaviour<ScenarioDataManager>.Instance.GetTargetAreaTalkID();

        // Stays -1 when the target talk isn't in the player's list, which skips the API call
        // below.
        int ThisTalkStatusCode = -1;
        
        yield return SpotTalkCount = TakeData.TakeInt("PlayerSpotTalkInfo", "SpotTalkCount");

        for(int a = 0;a < SpotTalkCount; a++){
            int SpotTalkID = TakeData.TakeInt("PlayerSpotTalkInfo", "SpotTalkID", a.ToString());
            int TalkStatusCode = TakeData.TakeInt("PlayerSpotTalkInfo", "TalkStatusCode", SpotTalkID.ToString());

            if(SpotTalkID == ThisTalkID){
                ThisTalkStatusCode = TalkStatusCode;
            }
        }

        // Before-snapshot of the player rank, taken ahead of any update.
        BRank = TakeData.TakeInt("PlayerBasicInfo", "RankInfo", "Rank");
        BRankExp = TakeData.TakeInt("PlayerBasicInfo", "RankExp");
        BRankStatus = TakeData.TakeInt("PlayerBasicInfo", "RankInfo", "RankExpStatus");

        for(int i = 0; i < 6; i++){

            int UnitID = UnitArray[i];

            // These locals shadow the fields of the same name, so per-unit values go only into the
            // lists.
            int BRank = TakeData.TakeInt("PlayerBasicInfo", "UnitRankInfo", "Rank", UnitID.ToString());
            int BRankExpStatus = TakeData.TakeInt("PlayerBasicInfo", "UnitRankInfo", "RankExpStatus", UnitID.ToString());
            int BRankExp = TakeData.TakeInt("PlayerBasicInfo", "UnitRankExp", UnitID.ToString());

            BUnitRankList.Add(BRank);
            BUnitRankExpList.Add(BRankExp);
            BUnitRankExpStatusList.Add(BRankExpStatus);
        }

        //ランク更新API（変化前）

        if(MapFlag == 1){   //エリアシナリオ開き終わり後&&ランク更新API未実行の場合

            // Only an unread target talk (status 0) triggers the start API and rank refresh;
            // otherwise the after-snapshot is read with no update in between.
            if(ThisTalkStatusCode == 0){

                yield return StartCoroutine(Caller.CallSpotTalkStartAPI(ThisTalkID));

                yield return StartCoroutine(rankController.UpdateUserRankShortNotCallAPI());
            }
            
        }


        // After-snapshot; comparing it with the B values gives the gains shown on the panels.
        ARank = TakeData.TakeInt("PlayerBasicInfo", "RankInfo", "Rank");
        ARankExp = TakeData.TakeInt("PlayerBasicInfo", "RankExp");
        ARankStatus = TakeData.TakeInt("PlayerBasicInfo", "RankInfo", "RankExpStatus");

        for(int i = 0; i < 6; i++){

            int UnitID = UnitArray[i];

            int ARank = TakeData.TakeInt("PlayerBasicInfo", "UnitRankInfo", "Rank", UnitID.ToString());
            int ARankExpStatus = TakeData.TakeInt("PlayerBasicInfo", "UnitRankInfo", "RankExpStatus", UnitID.ToString());
            int ARankExp = TakeData.TakeInt("PlayerBasicInfo", "UnitRankExp", UnitID.ToString());
            AUnitRankList.Add(ARank);
            AUnitRankExpList.Add(ARankExp);
            AUnitRankExpStatusList.Add(ARankExpStatus);

            // A unit is listed when its exp changes, even with no level change. Example: exp 40 →
            // 65 lists it, and its panel shows +25.
            if((AUnitRankExpList[i] - BUnitRankExpList[i]) != 0){
                RankUpUnitList.Add(UnitArray[i]);
            }
        }

        //ランク更新API（変化後）

        SingletonMonoBehaviour<ScenarioDataManager>.Instance.ResetFlag_ReadScenarioAreaTalk();

        // Started without waiting, so Initialization moves on to GetSpotData while the panels
        // animate. The read flag is cleared just before this, so the next visit skips the update.
        StartCoroutine(ShowUnitRank());
    }

    /// <summary>
    /// Maps 1..6 to the UnitArray value at that position; any other input gives -1.
    /// </summary>
    public int UnitChangeToFront(int UnitCode){
        int FrontCode = -1;

        if(UnitCode == 1){
            FrontCode = 2;
        }
        else if(UnitCode == 2){
            FrontCode = 4;
        }
        else if(UnitCode == 3){
            FrontCode = 5;
        }
        else if(UnitCode == 4){
            FrontCode = 1;
        }
        else if(UnitCode == 5){
            FrontCode = 3;
        }
        else if(UnitCode == 6){
            FrontCode = 6;
        }

        return FrontCode;
    }

    /// <summary>
    /// Inverse of UnitChangeToFront, for example 4 → 2. ShowUnitRank subtracts 1 from the result to
    /// index the B and A lists.
    /// </summary>
    public int UnitChangeToServer(int UnitCode){
        int ServerCode = -1;

        if(UnitCode == 2){
            ServerCode = 1;
        }
        else if(UnitCode == 4){
            ServerCode = 2;
        }
        else if(UnitCode == 5){
            ServerCode = 3;
        }
        else if(UnitCode == 1){
            ServerCode = 4;
        }
        else if(UnitCode == 3){
            ServerCode = 5;
        }
        else if(UnitCode == 6){
            ServerCode = 6;
        }

        return ServerCode;
    }

    public IEnumerator ShowUnitRank(){

        // Nothing is shown when no unit's exp changed, even if the player rank changed.
        if(RankUpUnitList.Count > 0){
            yield return new WaitForSeconds(0.5f);

            // The player panel is the first child of AreaTalk's second child; it starts from the
            // before values plus the exp gained.
            GameObject Rankobj = AreaTalk.transform.GetChild(1).GetChild(0).gameObject;
            Rankobj.transform.Find("Percent").GetComponent<Text>().text = BRankStatus + "%";
            Rankobj.transform.Find("Slider").GetComponent<Slider>().value = BRankStatus;
            Rankobj.transform.Find("Level").GetComponent<Text>().text = BRank.ToString();
            Rankobj.transform.Find("Plus").GetComponent<Text>().text = "+" + (ARankExp - BRankExp);
            Rankobj.SetActive(true);

            for(int i = 0; i < RankUpUnitList.Count; i++){

                // One panel is cloned beside the template for each changed unit and stacked 110
                // apart downward, so i = 2 sits at y -220.
                GameObject UnitRankObj = Instantiate(UnitRankTemp, UnitRankTemp.transform.parent);
                UnitRankObjList.Add(UnitRankObj);

                UnitRankObj.transform.Find("Percent").GetComponent<Text>().text = BUnitRankExpStatusList[UnitChangeToServer(RankUpUnitList[i]) - 1] + "%";
                UnitRankObj.transform.Find("Slider").GetComponent<Slider>().value = BUnitRankExpStatusList[UnitChangeToServer(RankUpUnitList[i]) - 1];
                UnitRankObj.transform.Find("Level").GetComponent<Text>().text = BUnitRankList[UnitChangeToServer(RankUpUnitList[i]) - 1].ToString();
                UnitRankObj.transform.Find("Plus").GetComponent<Text>().text = "+" + (AUnitRankExpList[UnitChangeToServer(RankUpUnitList[i]) - 1] - BUnitRankExpList[UnitChangeToServer(RankUpUnitList[i]) - 1]);
                UnitRankObj.SetActive(true);

                UnitRankObj.transform.localPosition = new Vector3(273,-110 * i,0);
                // The badge is chosen by unit code minus 1, not by list position.
                UnitRankObj.GetComponent<Image>().sprite = UnitRank[RankUpUnitList[i] - 1];


            }
            sqeRank = DOTween.Sequence();
            // Fades and slides the panel in to x -123, then fades in its Plus text.
            sqeRank.Append(Rankobj.GetComponent<CanvasGroup>().DOFade(1.0f, 0.5f)).SetDelay(0.0f)
                .Join(Rankobj.transform.DOLocalMoveX(-123f,0.5f)).SetEase(Ease.OutQuad)
                        .Append(Rankobj.transform.Find("Plus").GetComponent<Text>().DOFade(1.0f,0.5f))
                        .SetDelay(0.5f);

            // A 0.3 s stagger against 0.5 s tweens makes consecutive panels overlap as they slide
            // in.
            yield return new WaitForSeconds(0.3f);

            for(int i = 0; i < RankUpUnitList.Count; i++){
                sqe = DOTween.Sequence();
                sqe.Append(UnitRankObjList[i].GetComponent<CanvasGroup>().DOFade(1.0f, 0.5f)).SetDelay(0.0f)
                    .Join(UnitRankObjList[i].transform.DOLocalMoveX(-123f,0.5f)).SetEase(Ease.OutQuad)
                        .Append(UnitRankObjList[i].transform.Find("Plus").GetComponent<Text>().DOFade(1.0f,0.5f))
                        .SetDelay(0.5f);

                yield return new WaitForSeconds(0.3f);
            }
            
            var RankPreStatus = BRankStatus;
            var RankAfterStatus =  ARankStatus;
            var RankUpSize = ARank - BRank;
            var RankNowLevel = BRank;
            var RankPercent = Rankobj.transform.Find("Percent").GetComponent<Text>();
            var RankBarvalue = Rankobj.transform.Find("Slider").GetComponent<Slider>();
            var RankRank = Rankobj.transform.Find("Level").GetComponent<Text>();

            // All LevelUp coroutines run in parallel; this method just waits a fixed 3 s after
            // starting them.
            StartCoroutine(LevelUp(RankPreStatus,RankAfterStatus,RankUpSize,RankNowLevel,RankPercent,RankBarvalue,RankRank,true,0));


            for(int i = 0; i < RankUpUnitList.Count; i++){
                int UnitPreStatus = BUnitRankExpStatusList[UnitChangeToServer(RankUpUnitList[i]) - 1];
                int UnitAfterStatus = AUnitRankExpStatusList[UnitChangeToServer(RankUpUnitList[i]) - 1];
                // Levels gained; 0 makes LevelUp only move the bar within the current level.
                int UnitUpSize = AUnitRankList[UnitChangeToServer(RankUpUnitList[i]) - 1] - BUnitRankList[UnitChangeToServer(RankUpUnitList[i]) - 1];
                int UnitNowLevel = BUnitRankList[UnitChangeToServer(RankUpUnitList[i]) - 1];
                var UnitPercent = UnitRankObjList[i].transform.Find("Percent").GetComponent<Text>();
                var UnitBarvalue = UnitRankObjList[i].transform.Find("Slider").GetComponent<Slider>();
                var UnitRank = UnitRankObjList[i].transform.Find("Level").GetComponent<Text>();

                int RankUpUnitID = RankUpUnitList[i];

                Debug.Log("<color=Cyan> UnitID is :" + RankUpUnitID + "</color>");
                Debug.Log("<color=Cyan> PreStatus is :" + UnitPreStatus + "</color>");
                Debug.Log("<color=Cyan> AfterStatus is :" + UnitAfterStatus + "</color>");
                Debug.Log("<color=Cyan> UpSize is :" + UnitUpSize + "</color>");
                Debug.Log("<color=Cyan> NowLevel is :" + UnitNowLevel + "</color>");
                StartCoroutine(LevelUp(UnitPreStatus,UnitAfterStatus,UnitUpSize,UnitNowLevel,UnitPercent,UnitBarvalue,UnitRank,false, RankUpUnitID));


            }

            yield return new WaitForSeconds(3f);

            // Slides the panels back out to x 273, staggered the same way as on entry.
            sqeRank = DOTween.Sequence();
            sqeRank.Append(Rankobj.GetComponent<CanvasGroup>().DOFade(0f, 0.5f)).SetDelay(0.0f)
                    .Join(Rankobj.transform.DOLocalMoveX(273f,0.5f)).SetEase(Ease.InQuad);

            yield return new WaitForSeconds(0.3f);

            for(int i = 0; i < RankUpUnitList.Count; i++){
                sqe = DOTween.Sequence();
                sqe.Append(UnitRankObjList[i].GetComponent<CanvasGroup>().DOFade(0f, 0.5f)).SetDelay(0.0f)
                    .Join(UnitRankObjList[i].transform.DOLocalMoveX(273f,0.5f)).SetEase(Ease.InQuad);

                yield return new WaitForSeconds(0.3f);
            }
        }
    }

    /// <summary>
    /// CurrentPage is 0-based, so page 0 matches area code 1. Each matching talk gets its bubble
    /// text and voice, and the loop waits until IfVoicePlayed is true before moving on.
    /// </summary>
    public IEnumerator PlaySpotTalkVoice(int CurrentPage){
        for(int i = 0; i < SpotTalkCount; i++){

            if(CurrentPage + 1 == AreaCodeList[i]){
                int VoiceID = TakeData.TakeInt("VoiceTableData", "VoiceIDByParam3", 250.ToString(), SpotTalkIDList[i].ToString());
                string FileName = TakeData.Take("VoiceTableData", "FileName", VoiceID.ToString());
                string DisplayText = TakeData.Take("VoiceTableData", "DisplayText", VoiceID.ToString());

                SDChara[AreaCodeList[i] - 1].transform.Find("Image/Text").GetComponent<Text>().text = DisplayText;

                PlayAltVoice(FileName);

                yield return new WaitUntil(() => IfVoicePlayed == true);
            }
        }
    }

    /// <summary>
    /// Index is an area code; only the talk shown in that area (the last one with status 1)
    /// starts a story, with a single scene load.
    /// </summary>
    public void SetSpotTalkID(int index){
        // When several talks match, the last one in list order wins.
        bool IfFound = false;
        for(int i = 0; i < SpotTalkCount; i++){
            if(AreaCodeList[i] == index && StatusCodeList[i] == 1){
                CurrentSpotID = SpotTalkIDList[i];
                IfFound = true;
            }
        }

        if(IfFound){
            // 0 is passed on as IfVoice.
            DetectStoryDelay(0);
        }

        
    }

    /// <summary>
    /// Plays the tap sound, then starts the story scene for CurrentSpotID, which SetSpotTalkID must
    /// set first.
    /// </summary>
    public void DetectStoryDelay(int IfVoice){
        PlayTapBig();
        StartCoroutine(ScenarioDataManager.Instance.GoToStorySceneByAreaTalkID(CurrentSpotID, IfVoice));
    }

    /// <summary>
    /// Runs 100 fixed-update steps, each adding ceil(total gain / 100). Example: Pre 80, After 30,
    /// UpSize 1 gives a total of 50 and a step of 1; the bar climbs to 100, wraps to 0 with the
    /// level text +1, then stops at 30.
    /// </summary>
    public IEnumerator LevelUp(int PreStatus, int AfterStatus,int UpSize, int NowLevel, Text Percent, Slider Barvalue, Text Rank, bool ifRank, int UnitID){
        
        int CurrentStatus = PreStatus;
        int StatusUp = 0;
        int LevelCount = 0;

        bool IsUpOver = false;

        int FPS = 100;


        for(int i = 0; i < FPS; i++){

            if(!IsUpOver){
                if(UpSize == 0){
                    StatusUp = AfterStatus - PreStatus;

                    // Ceil keeps any positive gain moving by at least 1 per step; this branch has
                    // no clamp, so the last step can pass AfterStatus.
                    CurrentStatus += Mathf.CeilToInt((float)StatusUp / (float)FPS);
                    Percent.text = Mathf.RoundToInt(CurrentStatus) + "%";
                    Barvalue.value = Mathf.RoundToInt((float)CurrentStatus);
                    if(CurrentStatus >= AfterStatus){
                        IsUpOver = true;
                    }
                }else if(UpSize > 0){
                    StatusUp = AfterStatus + UpSize * 100 - PreStatus;

                    CurrentStatus += Mathf.CeilToInt((float)StatusUp / (float)FPS);

                    // Reaching 100 wraps the bar to 0 and counts one level; any amount above 100
                    // is dropped.
                    if(LevelCount < UpSize && CurrentStatus >= 100){
                        CurrentStatus = 0;

                        LevelCount++;
                        Rank.text = (NowLevel + LevelCount).ToString();

                        // The player bar opens a rank-up window, while a unit bar checks for a
                        // release scenario at its new rank.
                        if(ifRank){
                            StartCoroutine(RankUpCo());
                        }else{
                            SetUnitRelease(NowLevel + LevelCount,UnitID);
                        }
                    }

                    // Clamps only after the final level, so the bar ends exactly on AfterStatus.
                    if(LevelCount == UpSize && CurrentStatus > AfterStatus){
                        CurrentStatus = AfterStatus;
                    }

                    Percent.text = Mathf.RoundToInt((float)CurrentStatus) + "%";
                    Barvalue.value = Mathf.RoundToInt((float)CurrentStatus);

                    if(LevelCount == UpSize && CurrentStatus >= AfterStatus){
                        IsUpOver = true;
                    }
                }
            }

            // One step per physics tick, so the animation speed follows the fixed timestep.
            yield return new WaitForFixedUpdate();
        }

    }

    /// <summary>
    /// A release ID above 0 for this rank and unit opens the CheckUnitStory popup; any other value
    /// is only logged.
    /// </summary>
    public void SetUnitRelease(int UnitRank, int UnitID){
        int UnitReleseID = TakeData.TakeInt("UnitRankTableData","ReleaseScenarioID", UnitRank.ToString(),UnitID.ToString());

        if(UnitReleseID > 0){
            PublicMethodStory.SetPopUpOpen(PopUp.transform.Find("CheckUnitStory").gameObject);
        }else{
            Debug.Log("<color=Cyan> ReleaseScenarioID is *************:" + UnitReleseID + "</color>");
        }
    }

    /// <summary>
    /// AreaMap is indexed with the same i, so it needs at least as many entries as HomeMapObject.
    /// </summary>
    public void endLoadSprites(){

        BGMap.GetComponent<Image>().sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("sptalk_map");

        for(int i = 0; i < HomeMapObject.Count; i++){
            HomeMapObject[i].GetComponent<Image>().sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("home_sptalk_bg_" + (i + 1));
            
            AreaMap[i].GetComponent<Image>().sprite = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("sptalk_icon_place_" + (i + 1));
        }

        for(int i = 0; i < 6; i++){
            // Base sprites 1..6 go to slots 0..5, matching the unit-code-minus-1 lookup.
            UnitRank[i] = SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite("sptalk_unit_lank_up_base_" + (i + 1));
        }
    }
    /// <summary>
    /// Shows a window going from nowUserRank to the rank stored now, then waits for its finish
    /// callback plus one frame.
    /// </summary>
    public IEnumerator RankUpCo()
    {
        int GotUpRank = TakeData.TakeInt("PlayerBasicInfo", "RankInfo", "Rank");
        RankUpWinEffect.RankUpInfo rankUpInfo = new RankUpWinEffect.RankUpInfo(nowUserRank, GotUpRank);

        var rankUp = Instantiate(rankUpWinEffect);
        bool isFinish = false;
        rankUp.transform.SetParent(rankUpParent.transform, false);
        rankUp.GetComponent<RectTransform>().localScale = Vector3.one;
        rankUp.Init(rankUpInfo, () => { isFinish = true; });
        // Updated before waiting, so a window started while this one is open begins from
        // GotUpRank.
        nowUserRank = GotUpRank;
        yield return new WaitUntil(() => isFinish);
        yield return null;



    }

    /// <summary>
    /// Loads the clip by name and plays it as a voice; IfVoicePlayed is set inside the callback,
    /// after play starts.
    /// </summary>
    public void PlayAltVoice(string FileName){

        SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObject(FileName, (UnityEngine.Object obj) =>
        {
            fentaNor.SingletonMonoBehaviour<AudioManager>.Instance.PlayVoice((AudioClip)obj);
            IfVoicePlayed = true;
        }, true);
    }

    /// <summary>
    /// Loads the tap sound and plays it as a sound effect once it arrives.
    /// </summary>
    public void PlayTapBig() {

        SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObject("tap_big_se", (UnityEngine.Object obj) =>
        {
            Debug.Log("AudioClip したはず： tap_big_se");
            fentaNor.SingletonMonoBehaviour<AudioManager>.Instance.PlaySe((AudioClip)obj);
        }, true);
    }

    /// <summary>
    /// Uses the same load-then-play path with the carat-up sound.
    /// </summary>
    public void PlayRankBar() {

        SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObject("impro_caratup_se", (UnityEngine.Object obj) =>
        {
            Debug.Log("AudioClip したはず： impro_caratup_se");
            fentaNor.SingletonMonoBehaviour<AudioManager>.Instance.PlaySe((AudioClip)obj);
        }, true);
    }
}
