/*
 * Runs one audition scene from entry to exit. On a fresh entry it calls the start API, downloads
 * the card art, plays the opening effect and any first-time tutorial, then steps through the
 * link-skill window and five rounds of battle, skill, friend and win-or-lose windows. On a resumed
 * entry it calls the end API at once and skips straight to the closing stage. In both cases
 * PerfectFlow, started in parallel, waits for isGoPerfect and then shows the perfect window, the
 * closing effect and the result before loading the studio scene. All steps read from the shared
 * TotalDataTake store, and the Member and LinkSkill data built once in SetMemberData is reused by
 * the windows and by the win-streak (fever) countdown.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using fentaNor;
using V2Load;
using Data;
using AudioSystem;
using Effect;
using DG.Tweening;
using System;

/// <summary>
/// A singleton, so nested types such as LinkSkill can reach the live member arrays through
/// Instance; the window fields are inspector references driven one after another by Start.
/// </summary>
public class AuditionSceneManager : SingletonMonoBehaviour<AuditionSceneManager>
{
    [Header("〇シーンの流れ")]
    public Image bg;
    public const string bgFileName = "hsshuroku_hiru_story_bg";
    [SerializeField] private ThisSceneStarter thisSceneStarter;
    [SerializeField] private AuditionLinkSkillWindow linkSkillWindow;
    public AuditionButtleWindow buttleWindow;
    [SerializeField] private AuditionSkillWindow skillWindow;
    [SerializeField] private AuditionFriendWindow friendWindow;
    [SerializeField] private AuditionWinOrLoseWindow winOrLoseWindow;
    [SerializeField] private AuditionPerfectWindow windowPerfect;
    public AuditionResult windowResult;
    /// <summary>
    /// The ids come either from the audition settings or, when resumed, from the stored G2 game
    /// info, and they feed both the API calls and the Member lookups.
    /// </summary>
    int leagueID;
    [NonSerialized] public int episodeID;
    int partyID;
    int rivalID;
    /// <summary>
    /// Counts the finished rounds of the five-round loop in Start; it is public so other code can
    /// read which round is running.
    /// </summary>
    [NonSerialized] public int matchNum = 0;
    /// <summary>
    /// Set once by SetIsResumption from a PlayerPrefs flag; on resume the rival members, checkpoint
    /// data and link skills are never built.
    /// </summary>
    bool isResumption = false;
    TotalDataTake takeData;
    #region チュートリアルを再生するための変数たち
    [SerializeField] private Canvas tutorialCurtain;
    [SerializeField] private Canvas emphasisObj;
    [SerializeField] private Canvas emphasisObj2;
    #endregion
    [Header("〇連勝演出")]
    [SerializeField] private AuditionVideoPlayer auditionVideo;
    [SerializeField] private float wait_SeriesWinPerfect;
    [SerializeField] private float wait_SeriesWinStart;

    [Header("〇開始・終了演出")]
    [SerializeField] private GameObject effectParent;
    /// <summary>
    /// Both teams have this many slots, and every per-member loop and array in this class uses this
    /// size.
    /// </summary>
    private const int memberNum = 5;

    /// <summary>
    /// Indexed by slot 0 to 4; rivalMember stays null when the scene is resumed.
    /// </summary>
    public Member[] ourMember = new Member[memberNum];
    public Member[] rivalMember = new Member[memberNum];
    /// <summary>
    /// Checkpoint data per slot, filled only on a fresh start; cpParamType is forced to 0 whenever
    /// the rate type is 0.
    /// </summary>
    public int[] cpRateType = new int[memberNum];
    public int[] cpParamType = new int[memberNum];
    /// <summary>
    /// Holds the numeric value of an AuditionVideoPlayer.Type; EndSeriesWin resets it to 0 and
    /// StartSeriesWinEff replaces it with the newly occurred fever type.
    /// </summary>
    public int feverStatusCode = 0;
    /// <summary>
    /// The cached fever end time that CountDownText subtracts the current time from each second.
    /// </summary>
    public DateTime winningEndDate;
    public LinkSkill[] ourLinkSkillList;
    public LinkSkill[] rivalLinkSkillList;
    /// <summary>
    /// The pre/aft pairs are snapshots taken before and after the end API call (rank, rank progress
    /// as a fraction, and Money1), so the result screen can compare them.
    /// </summary>
    public int preApi_UserRank;
    public int aftApi_UserRank;
    public float preApi_UserRankRate;
    public float aftApi_UserRankRate;
    public int preApi_ObtainPiece;
    public int aftApi_ObtainPiece;
    /// <summary>
    /// Becomes true as soon as IfNotAlready_DoAPI_g2End starts, so the second call (from
    /// PerfectFlow after Start already called it on resume) returns at once.
    /// </summary>
    private bool isNotAlready_g2EndAPI;

    [Header("〇スタミナ不足")]
    [SerializeField] GameObject staminaLackWindow;

    [Header("〇デバッグオーディションスタート")]
    [SerializeField] int debugLeagueId;
    [SerializeField] int debugEpisodeId;
    [SerializeField] int debugPartyNo;
    [SerializeField] int debugRivalNo;
    /// <summary>
    /// Gate for PerfectFlow; Start sets it after the last round, and the public setter lets it be
    /// raised earlier.
    /// </summary>
    public bool isGoPerfect { get; set; }

    /// <summary>
    /// The live streak count changed by UpdateSeriesVictory; the _final copy is the precomputed
    /// streak after all five results, from GetFinalSeriesWin.
    /// </summary>
    int seriesVictoryCount;
    int seriesVictoryCount_final;
    /// <summary>
    /// Text components registered by the UI that get the capped streak number and the fever
    /// countdown respectively.
    /// </summary>
    List<Text> txtSeriesVictory = new List<Text>();
    List<Text> txtCountDown = new List<Text>();

    /// <summary>
    /// Order matters here: ids and API data first, then member data (needed for sprite names), then
    /// downloads, then the background, and only then the curtain fades out.
    /// </summary>
    private IEnumerator Start()
    {
        takeData = TotalDataManager.Instance.TakeData;
        // Must run before any branch, since it both reads and clears the resume flag.
        SetIsResumption();
        if (!isResumption)
        {
            leagueID = takeData.TakeInt("AuditionSettingInfo", "LeagueIDSetting");
            episodeID = takeData.TakeInt("AuditionSettingInfo", "EpisodeIDSetting");
            partyID = takeData.TakeInt("AuditionSettingInfo", "PartyNoSetting");
            rivalID = takeData.TakeInt("AuditionSettingInfo", "RivalNoSetting");
            // On a fresh start the start API fills AuditionStartInfo and AuditionMatchInfo, which
            // SetMemberData and IsStaminaLack read later.
            yield return StartCoroutine(DoAPI_AuditionStart());
        }
        else
        {
            //取得データがg1FinishAPIのものに上書きされている可能性があるから必要。
            leagueID = takeData.TakeInt("PlayerGameInfo", "G2LeagueID");
            // rivalID is not reloaded here, because on resume no rival members or rival link
            // skills are built.
            episodeID = takeData.TakeInt("PlayerGameInfo", "G2EpisodeID");
            partyID = takeData.TakeInt("PlayerGameInfo", "G2PartyNo");
            // On resume the end API runs now, so the match results read by SetMemberData come from
            // its response.
            yield return StartCoroutine(IfNotAlready_DoAPI_g2End());
        }

        int lastLeagueID = takeData.TakeInt("EtudeListStatusInfo", "LastLeagueID");
        #region リークしているログ
        Debug.Log("last_OpenedTime:" + takeData.Take("G2LeagueTableData", "OpenedTime", lastLeagueID.ToString()));
        Debug.Log("last_ClosedTime:" + takeData.Take("G2LeagueTableData", "ClosedTime", lastLeagueID.ToString()));
        Debug.Log("last_LeagueName:" + takeData.Take("G2LeagueTableData", "LeagueName", lastLeagueID.ToString()));

        Debug.Log("now_OpenedTime:" + takeData.Take("G2LeagueTableData", "OpenedTime", leagueID.ToString()));
        Debug.Log("now_ClosedTime:" + takeData.Take("G2LeagueTableData", "ClosedTime", leagueID.ToString()));
        Debug.Log("now_LeagueName:" + takeData.Take("G2LeagueTableData", "LeagueName", leagueID.ToString()));
        #endregion

        // The fever code is compared with the enum's numeric value, which GetHashCode yields for
        // an enum; only the STARDUST fever type switches to the fever BGM.
        bool isStarDust = takeData.TakeInt("PlayerGameInfo", "G2FeverStatusCode") == AuditionVideoPlayer.Type.STARDUST_FEVER.GetHashCode();
        if (!isStarDust)
        {
            StartBGM("audition_bgm");
        }
        else
        {
            StartBGM("audition_fever_bgm");
        }

        // Must come before DlResources, because TakeAllSpritesNames reads the file names stored on
        // each Member.
        SetMemberData();
        yield return StartCoroutine(DlResources());
        StartSeriesLoopEff();

        bool isFinishBg = false;
        // The callback sets the flag, and the WaitUntil below holds the flow until the sprite is
        // assigned, so the curtain never opens on an empty background.
        SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite(bgFileName, (obj) =>
        {
            bg.sprite = obj;
            isFinishBg = true;
        }, false);
        yield return new WaitUntil(() => { return isFinishBg; });

        // The curtain fades only after everything the first window needs has loaded.
        LoadSceneDataManager.Instance.FadeCurtainOut();

        // With too little stamina the coroutine ends here, so PerfectFlow is never started and the
        // only way out is the stamina window's OK button.
        if (IsStaminaLack())
        {
            OpenStaminaLackWin();
            yield break;
        }

        // Runs in parallel and idles until isGoPerfect is true; on resume the block below is
        // skipped, so the flag is raised at once and the closing stage follows directly.
        StartCoroutine(PerfectFlow());

        if (!isResumption)
        {
            yield return StartCoroutine(Effect_StartEff());
            string fileName = "start_se";
            SingletonMonoBehaviour<AuditionSceneManager>.Instance.PlaySe(fileName);

            yield return StartCoroutine(Check_Start_Tutorial());

            yield return StartCoroutine(linkSkillWindow.WindowFlow());

            // Each round runs the four windows in a fixed order, and each window coroutine must
            // finish before the next starts; five rounds match the five member slots.
            matchNum = 0;
            while (matchNum < 5)
            {
                yield return StartCoroutine(buttleWindow.WindowFlow());
                yield return StartCoroutine(skillWindow.WindowFlow());
                yield return StartCoroutine(friendWindow.WindowFlow());
                yield return StartCoroutine(winOrLoseWindow.WindowFlow());
                matchNum++;
            }
        }

        //ケースによって、先に到達し、待機（15分の連勝中のリロード)
        isGoPerfect = true;
    }

    /// <summary>
    /// Reads the one-shot "Audition_isReturn" flag and resets it to 0, so only the entry right
    /// after it was set to 1 counts as a resumption.
    /// </summary>
    private void SetIsResumption()
    {
        isResumption = (PlayerPrefs.GetInt("Audition_isReturn", 0) == 1) ? true : false;
        PlayerPrefs.SetInt("Audition_isReturn", 0);
    }
    /// <summary>
    /// The closing stage: end API (if not yet called), perfect window, finish sound, end effect,
    /// result window, then the move to the studio scene.
    /// </summary>
    private IEnumerator PerfectFlow()
    {
        // Waits on the flag set by Start; the end API guard below makes the call a no-op when
        // Start already ran it for a resumed scene.
        yield return new WaitUntil(() => isGoPerfect);

        // APIでは連勝設定から終えているケースが起こなり得るため
        yield return StartCoroutine(IfNotAlready_DoAPI_g2End());

        UnityEngine.Debug.Log("リザルト表示します");
        bool isSeriesVictore = true;
        // Passes true for the streak flag on every run through this path.
        yield return StartCoroutine(windowPerfect.WindowFlow(isSeriesVictore));

        string fileName = "finish_se";
        SingletonMonoBehaviour<AuditionSceneManager>.Instance.PlaySe(fileName);

        yield return StartCoroutine(Effect_EndEff());

        // The result window must complete before GoStudioScene, which leaves the scene.
        yield return StartCoroutine(windowResult.WindowFlow());


        Debug.Log("シーン無事完了");
        GoStudioScene();
        yield return null;
    }
    /// <summary>
    /// Fetches the clip by name and plays it as BGM inside the load callback, so the music changes
    /// only once the download completes; the method itself returns at once.
    /// </summary>
    public void StartBGM(string fileName)
    {
        Debug.Log("BGM変えます。fileName:" + fileName, this);
        SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObject(fileName, (obj) =>
        {
            Debug.Log("BGMのDL。");
            SingletonMonoBehaviour<AudioManager>.Instance.PlayBgm((AudioClip)obj);
        }, true);
    }

    /// <summary>
    /// Fire-and-forget: the clip plays when its load callback runs, and nothing waits for it.
    /// </summary>
    public void PlaySe(string fileName)
    {
        SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObject(fileName, (obj) =>
        {

            SingletonMonoBehaviour<AudioManager>.Instance.PlaySe((AudioClip)obj);
        }, false);
    }
    /// <summary>
    /// The "Audition_Tutorial" key moves 0 → 1 here and 1 → 2 in Check_Result_Tutorial, so each
    /// tutorial appears on one run only.
    /// </summary>
    private IEnumerator Check_Start_Tutorial()
    {
        // A missing key reads as 0, so a first-time player sees the start tutorial; the key is
        // written before the tutorial runs, so leaving midway does not replay it.
        bool isDisp = (PlayerPrefs.GetInt("Audition_Tutorial", 0) == 0);
        if (isDisp)
        {
            PlayerPrefs.SetInt("Audition_Tutorial", 1);
            yield return StartCoroutine(OpenStartSensei());
            yield return StartCoroutine(OpenStartSlide());
        }
        else
        {
            Debug.Log("チュートリアルを既にみたユーザ：");
        }
        Debug.Log("開始のチュートリアル処理が終わった");
    }
    /// <summary>
    /// Builds the dialogue pages and hands them to the shared dialogue controller, which calls back
    /// when the player has read through them.
    /// </summary>
    private IEnumerator OpenStartSensei()
    {
        List<KyaraDialogueInfo> info = new List<KyaraDialogueInfo>();
        KyaraDialogueInfo dum;
        #region ページ1
        dum = new KyaraDialogueInfo();
        dum.kyara_serifu = "どーしたー、いよいよ始まるな\n" +
                            "ひと言アドバイスしてやるなら、\n" +
                            "そうだなあ…";
        dum.kyara_img_name = "tutorial_chara_3";
        dum.kyara_audio_name = "alt_voice_chara_30_11";
        info.Add(dum);
        #endregion
        #region ページ2
        dum.kyara_serifu = IFCode.ReturnColorStringPink("『スキル』") + "と\n" +
                            IFCode.ReturnColorStringPink("『チェックポイント』") + "に注目しな\n" +
                            "わかったか？　はい、復唱！";
        dum.kyara_img_name = "tutorial_chara_3";
        dum.kyara_audio_name = "";
        info.Add(dum);
        #endregion

        // The completion callback sets this flag, and the coroutine yields until the dialogue
        // closes.
        bool isFinish = false;
        KyaraOverSceneDialogueController.Instance.Initialize(info, () =>
        {
            isFinish = true;
        });
        yield return new WaitUntil(() => { return isFinish; });
    }
    /// <summary>
    /// Shows the listed slide images in order through the slide window and waits for its completion
    /// callback.
    /// </summary>
    private IEnumerator OpenStartSlide()
    {
        #region チュートリアル用のスライドファイル名追加
        List<string> slideFileNameList = new List<string>();
        slideFileNameList.Add("tutorial_audition_5");
        slideFileNameList.Add("tutorial_audition_6");
        slideFileNameList.Add("tutorial_audition_7");
        slideFileNameList.Add("tutorial_audition_8");
        slideFileNameList.Add("tutorial_audition_9");
        slideFileNameList.Add("tutorial_audition_10");
        #endregion
        bool isFinish = false;
        SlideWinController.Instance.Initialize(slideFileNameList, () =>
        {
            isFinish = true;
        });
        yield return new WaitUntil(() => { return isFinish; });
    }
    /// <summary>
    /// Shows the result tutorials only while the key is 1; its default here is 1, so a player who
    /// resumed without ever seeing the start tutorial still gets it, and the key then moves to 2.
    /// </summary>
    public IEnumerator Check_Result_Tutorial()
    {
        bool isDisp = (PlayerPrefs.GetInt("Audition_Tutorial", 1) == 1);
        if (isDisp)
        {
            PlayerPrefs.SetInt("Audition_Tutorial", 2);
            yield return StartCoroutine(OpenResultTuto_1());
            yield return StartCoroutine(OpenResultTuto_2());
            yield return StartCoroutine(OpenResultTuto_3());
            yield return StartCoroutine(OpenResultTuto_4());
            yield return StartCoroutine(OpenResultTuto_5());
        }
        else
        {
            Debug.Log("終了チュートリアルを既にみたユーザ：");
        }
        Debug.Log("終了のチュートリアル処理が終わった");
    }
    /// <summary>
    /// Same pattern as OpenStartSensei: dialogue pages for the result tutorial, waiting on the
    /// controller's completion callback.
    /// </summary>
    private IEnumerator OpenResultTuto_1()
    {
        List<KyaraDialogueInfo> info = new List<KyaraDialogueInfo>();
        KyaraDialogueInfo dum;
        #region ページ1
        dum = new KyaraDialogueInfo();
        dum.kyara_serifu = "おーっす、\n" +
                            "よく頑張ったな。\n" +
                            "早速オーディションを\n" +
                            "終えたか";
        dum.kyara_img_name = "tutorial_chara_3";
        dum.kyara_audio_name = "alt_voice_chara_30_8";
        info.Add(dum);
        #endregion
        #region ページ2
        dum.kyara_serifu = "オーディションの\n" +
                            "評価によっては\n" +
                            IFCode.ReturnColorStringPink("Brilliant") + "などのボーナスが\n" +
                            "つくぞ";
        dum.kyara_img_name = "tutorial_chara_3";
        dum.kyara_audio_name = "";
        info.Add(dum);
        #endregion
        #region ページ3
        dum.kyara_serifu = "そうそう。\n" +
                            "もし勝てなくなったら\n" +
                            IFCode.ReturnColorStringPink("インプロ") + "で\n" +
                            "生徒たちを\n" +
                            IFCode.ReturnColorStringPink("育成") + "し直すのも手だ";
        dum.kyara_img_name = "tutorial_chara_1";
        dum.kyara_audio_name = "alt_voice_chara_30_11";
        info.Add(dum);
        #endregion


        bool isFinish = false;
        KyaraOverSceneDialogueController.Instance.Initialize(info, () =>
        {
            isFinish = true;
        });
        yield return new WaitUntil(() => { return isFinish; });
    }
    /// <summary>
    /// Raises a dark curtain above the UI and one emphasized canvas above the curtain for one
    /// second, then puts both sort orders back.
    /// </summary>
    private IEnumerator OpenResultTuto_2()
    {
        int tmpCurtainLayer = tutorialCurtain.sortingOrder;
        // The curtain at 9999 and the emphasized canvas at 10000 make the canvas draw on top while
        // everything else stays below the curtain.
        tutorialCurtain.sortingOrder = 9999;
        tutorialCurtain.gameObject.SetActive(true);

        int tmpObjLayer = emphasisObj.sortingOrder;
        emphasisObj.sortingOrder = 10000;
        yield return new WaitForSeconds(1f);

        // Restoring the saved orders returns both canvases to their normal layering, so later
        // windows draw as before.
        tutorialCurtain.sortingOrder = tmpCurtainLayer;
        emphasisObj.sortingOrder = tmpObjLayer;
        tutorialCurtain.gameObject.SetActive(false);
    }
    private IEnumerator OpenResultTuto_3()
    {
        List<KyaraDialogueInfo> info = new List<KyaraDialogueInfo>();
        KyaraDialogueInfo dum;
        #region ページ1
        dum = new KyaraDialogueInfo();
        dum.kyara_serifu = "そうだ。１つ大事なことを\n" +
                            "言い忘れていた。\n" +
                            "オーディションに勝ち続けると\n" +
                            IFCode.ReturnColorStringPink("連勝フィーバー") + "状態になる。";
        dum.kyara_img_name = "tutorial_chara_3";
        dum.kyara_audio_name = "alt_voice_chara_30_11";
        info.Add(dum);
        #endregion
        #region ページ2
        dum.kyara_serifu = "階級が上がりやすくなるから\n" +
                            "頑張って連勝して\n" +
                            "さらなる高みを目指すといい";
        dum.kyara_img_name = "tutorial_chara_6";
        dum.kyara_audio_name = "";
        info.Add(dum);
        #endregion
        #region ページ3
        dum.kyara_serifu = "勝てなくなったら\n" +
                            "もう一度" + IFCode.ReturnColorStringPink("インプロ") + "で\n" +
                            "生徒の実力を伸ばしてから挑む。\n" +
                            "いいな？";
        dum.kyara_img_name = "tutorial_chara_3";
        dum.kyara_audio_name = "alt_voice_chara_30_4";
        info.Add(dum);
        #endregion

        bool isFinish = false;
        KyaraOverSceneDialogueController.Instance.Initialize(info, () =>
        {
            isFinish = true;
        });
        yield return new WaitUntil(() => { return isFinish; });
    }
    /// <summary>
    /// Same as OpenResultTuto_2 but highlights emphasisObj2 instead.
    /// </summary>
    private IEnumerator OpenResultTuto_4()
    {
        int tmpCurtainLayer = tutorialCurtain.sortingOrder;
        tutorialCurtain.sortingOrder = 9999;
        tutorialCurtain.gameObject.SetActive(true);

        int tmpObjLayer = emphasisObj2.sortingOrder;
        emphasisObj2.sortingOrder = 10000;
        yield return new WaitForSeconds(1f);

        tutorialCurtain.sortingOrder = tmpCurtainLayer;
        emphasisObj2.sortingOrder = tmpObjLayer;
        tutorialCurtain.gameObject.SetActive(false);
    }
    /// <summary>
    /// Final slides of the result tutorial, shown the same way as OpenStartSlide.
    /// </summary>
    private IEnumerator OpenResultTuto_5()
    {
        #region チュートリアル用のスライドファイル名追加
        List<string> slideFileNameList = new List<string>();
        slideFileNameList.Add("tutorial_audition_11");
        slideFileNameList.Add("tutorial_audition_12");
        slideFileNameList.Add("tutorial_audition_13");
        #endregion
        bool isFinish = false;
        SlideWinController.Instance.Initialize(slideFileNameList, () =>
        {
            isFinish = true;
        });
        yield return new WaitUntil(() => { return isFinish; });
    }

    /// <summary>
    /// Requests the start and end effect prefabs and all card sprites in parallel, then waits for
    /// the start effect and the sprite batch.
    /// </summary>
    private IEnumerator DlResources()
    {
        //必要なオブジェクトもとってくる。
        bool startDlFinish = false;
        V2ResourceManager.Instance.GetObject("audition_effect_start", (obj) =>
        {
            startDlFinish = true;

        }, false);
        // The end effect is requested with an empty callback and is not waited for; Effect_EndEff
        // requests it again when it is needed.
        V2ResourceManager.Instance.GetObject("audition_effect_end", (obj) =>
        {
        }, false);

        #region スプライトの全部読み込み
        bool isFinish_Spr = false;
        List<string> necessarySprites_name = TakeAllSpritesNames();
        // The list comes from TakeAllSpritesNames, so SetMemberData must have filled ourMember
        // (and rivalMember on a fresh start) first.
        V2ResourceManager.Instance.LoadAllSpritesbyList(0, necessarySprites_name, () =>
        {
            isFinish_Spr = true;
        }, true);
        #endregion

        // ここで、必要なスプライトを全部取得
        yield return new WaitUntil(() => startDlFinish && startDlFinish && isFinish_Spr);
        yield return null;
    }
    /// <summary>
    /// Collects sprite names per slot: body art and large icon for our member, plus body art for
    /// the rival. A fresh start gives 15 names; a resumed one gives 10.
    /// </summary>
    private List<string> TakeAllSpritesNames()
    {
        List<string> spriteNames = new List<string>();
        for (int i = 0; i < memberNum; i++)
        {
            #region 味方スプライト
            spriteNames.Add(ourMember[i].fileName_Sozai);
            spriteNames.Add(ourMember[i].fileName_IconL);
            #endregion
            #region 対戦相手スプライト
            // 再開した場合、取得できないので飛ばす
            if (!isResumption)
            {
                // Skipped on resume because rivalMember entries are null then.
                spriteNames.Add(rivalMember[i].fileName_Sozai);
            }
            #endregion
        }
        return spriteNames;
    }
    /// <summary>
    /// Starts the looping fever video when the player is already in a fever state on entering the
    /// scene.
    /// </summary>
    private void StartSeriesLoopEff()
    {
        feverStatusCode = takeData.TakeInt("PlayerGameInfo", "G2FeverStatusCode");

        // UNKNOWN marks "no fever"; any other code is cast back to the enum and used to pick the
        // video.
        if (feverStatusCode != AuditionVideoPlayer.Type.UNKNOWN.GetHashCode())
        {
            auditionVideo.SetType((AuditionVideoPlayer.Type)feverStatusCode);
            auditionVideo.PlayLoop();
        }
    }
    /// <summary>
    /// ロードだけしておく
    /// </summary>
    public void SetSeriesWinEff()
    {
        // Only preloads the video for the fever type that the end API reports as newly occurred;
        // StartSeriesWinEff plays it later.
        int occurFeverType = takeData.TakeInt("AuditionEndInfo", "OccurredFeverStatusCode");
        Debug.Log("feverStatusCode:" + feverStatusCode);
        Debug.Log("occurFeverType:" + occurFeverType);
        if (occurFeverType != AuditionVideoPlayer.Type.UNKNOWN.GetHashCode())
        {
            auditionVideo.SetType((AuditionVideoPlayer.Type)occurFeverType);
            auditionVideo.Prepare();
        }
    }
    /// <summary>
    /// Plays the fever-start sequence when the end API reports an occurred fever, and updates the
    /// stored fever state and countdown to match.
    /// </summary>
    public IEnumerator StartSeriesWinEff()
    {
        int occurFeverType = takeData.TakeInt("AuditionEndInfo", "OccurredFeverStatusCode");
        Debug.Log("feverStatusCode:" + feverStatusCode);
        Debug.Log("occurFeverType:" + occurFeverType);
        // The old loop is stopped only when the new fever type differs from the current one, so
        // entering the same fever keeps the loop running.
        if (feverStatusCode != occurFeverType && occurFeverType != AuditionVideoPlayer.Type.UNKNOWN.GetHashCode())
        {
            auditionVideo.StopLoop();
            Debug.Log("連勝演出止める:");
        }

        // Inside this branch UpdateRemainTime first re-reads the fever end time (the end API may
        // have moved it), then the sequence waits, plays, plays the matching sound and waits
        // again.
        if (occurFeverType != AuditionVideoPlayer.Type.UNKNOWN.GetHashCode())
        {
            //連勝演出の時だけ、更新
            UpdateRemainTime();

            // Both waits are inspector-set delays that space the video around the perfect window.
            yield return new WaitForSeconds(wait_SeriesWinPerfect);
            auditionVideo.PlaySequence();
            if ((AuditionVideoPlayer.Type)occurFeverType == AuditionVideoPlayer.Type.STEADY_FEVER)
            {
                PlaySe("audition_steady_se");
            }
            else if ((AuditionVideoPlayer.Type)occurFeverType == AuditionVideoPlayer.Type.GROOVY_FEVER)
            {
                PlaySe("audition_groovy_se");
            }
            else if ((AuditionVideoPlayer.Type)occurFeverType == AuditionVideoPlayer.Type.STARDUST_FEVER)
            {
                PlaySe("audition_stardust_se");
                // Only STARDUST fever also switches the BGM, which matches the BGM choice made in
                // Start.
                StartBGM("audition_fever_bgm");
            }
            // Recording the new type means a later call with the same type will not stop the loop.
            feverStatusCode = occurFeverType;
            yield return new WaitForSeconds(wait_SeriesWinStart);
        }
    }
    /// <summary>
    /// Called when the fever time runs out; it only restores the normal BGM while the result screen
    /// is not showing.
    /// </summary>
    private void StopSeriesWinEff()
    {
        auditionVideo.StopLoop();
        if (!windowResult.isResultTime) StartBGM("audition_bgm");
    }
    /// <summary>
    /// Instantiates the start effect under effectParent (keeping its local layout) and waits until
    /// the effect reports that it has finished.
    /// </summary>
    private IEnumerator Effect_StartEff()
    {
        UnityEngine.Debug.Log("Effect_StartEffします！");
        bool isFinish = false;
        V2ResourceManager.Instance.GetObject("audition_effect_start", (obj) =>
        {
            GameObject eff = Instantiate(obj) as GameObject;
            OpeningStartEffect effect = eff.GetComponent<OpeningStartEffect>();
            // SetParent with false keeps the prefab's local position and scale rather than its
            // world position.
            eff.transform.SetParent(effectParent.transform, false);

            effect.InitEffect(true, () =>
            {
                isFinish = true;
            });
        }, false);
        yield return new WaitUntil(() => isFinish);
        yield return null;
    }

    /// <summary>
    /// Same as Effect_StartEff but passes false to InitEffect for the closing effect.
    /// </summary>
    private IEnumerator Effect_EndEff()
    {
        bool isFinish = false;
        V2ResourceManager.Instance.GetObject("audition_effect_end", (obj) =>
        {
            GameObject eff = Instantiate(obj) as GameObject;
            OpeningStartEffect effect = eff.GetComponent<OpeningStartEffect>();
            eff.transform.SetParent(effectParent.transform, false);

            effect.InitEffect(false, () =>
            {
                isFinish = true;
            });
        }, false);
        yield return new WaitUntil(() => isFinish);
        yield return null;
    }

    /// <summary>
    /// Builds both teams, the checkpoint data, the link skills and the streak counts from
    /// TotalDataTake; on resume only our members are built.
    /// </summary>
    private void SetMemberData()
    {

        TotalDataTake takeData = TotalDataManager.Instance.TakeData;
        feverStatusCode = takeData.TakeInt("PlayerGameInfo", "G2FeverStatusCode");
        // Parses the fever end time and starts the countdown loop, so the countdown runs from the
        // moment the data exists.
        UpdateRemainTime();

        for (int i = 0; i < memberNum; ++i)
        {
            ourMember[i] = new Member(isResumption, true, partyID, i, rivalID);

            if (!isResumption)
            {
                // Rival members are only available from the start API data, so on resume these
                // slots stay null.
                rivalMember[i] = new Member(isResumption, false, partyID, i, rivalID);
            }

            if (!isResumption)
            {
                cpRateType[i] = takeData.TakeInt("AuditionMatchInfo", i.ToString(), "CheckPointInfo", "CPRateTypeCode");
                // Example: a slot with CPRateTypeCode 0 gets cpParamType 0 without reading
                // ParamCode; a non-zero rate type reads ParamCode.
                cpParamType[i] = (cpRateType[i] != 0) ? takeData.TakeInt("AuditionMatchInfo", i.ToString(), "CheckPointInfo", "ParamCode") : 0;
            }
        }
        takeData.TakeInt("PartyLinkInfo", "Update", partyID.ToString());

        if (!isResumption)
        {
            // リンクスキルリストの作成
            int ourLinkCount = takeData.TakeInt("PartyLinkInfo", "LinkSkillCount", partyID.ToString());
            // Must come after the member loop, because each LinkSkill constructor searches the
            // member arrays through the singleton.
            ourLinkSkillList = new LinkSkill[ourLinkCount];
            for (int i = 0; i < ourLinkCount; ++i)
            {
                int ourLinkId = takeData.TakeInt("PartyLinkInfo", "LinkID", partyID.ToString(), i.ToString());
                ourLinkSkillList[i] = new LinkSkill(ourLinkId, true);
            }
            int rivalLinkCount = takeData.TakeInt("RivalLinkInfo", "LinkSkillCount", rivalID.ToString());
            rivalLinkSkillList = new LinkSkill[rivalLinkCount];
            for (int i = 0; i < rivalLinkCount; ++i)
            {
                int rivalLinkId = takeData.TakeInt("RivalLinkInfo", "LinkID", rivalID.ToString(), i.ToString());
                rivalLinkSkillList[i] = new LinkSkill(rivalLinkId, false);
            }

        }
        seriesVictoryCount = takeData.TakeInt("PlayerGameInfo", "G2WinsCount");
        // Needs the members' matchEvalCode, so it runs after the member loop.
        seriesVictoryCount_final = GetFinalSeriesWin();

    }

    /// <summary>
    /// Parses a timestamp by fixed character positions (year 0-3, month 5-6, day 8-9, hour 11-12,
    /// minute 14-15, second 17-18), so each field must be zero-padded at those offsets; any
    /// time-zone suffix is ignored and the result is compared with local DateTime.Now.
    /// </summary>
    private DateTime ConvertApiDataToDateTime(string apiDateTime)
    {

        Debug.Log("dateApiData:" + apiDateTime);

        //2018-5-31T12:31:30+09:00）
        int year = int.Parse(apiDateTime.Substring(0, 4));
        Debug.Log("year:" + year);
        int month = int.Parse(apiDateTime.Substring(5, 2));
        Debug.Log("month:" + month);
        int day = int.Parse(apiDateTime.Substring(8, 2));
        Debug.Log("day:" + day);
        int hour = int.Parse(apiDateTime.Substring(11, 2));
        Debug.Log("hour:" + hour);
        int minute = int.Parse(apiDateTime.Substring(14, 2));
        Debug.Log("minute:" + minute);
        int second = int.Parse(apiDateTime.Substring(17, 2));
        Debug.Log("second:" + second);

        // Any value that does not parse as an int, or an out-of-range date part, throws instead of
        // returning a value.
        return new DateTime(year, month, day, hour, minute, second);
    }

    /// <summary>
    /// Replays the five match results on top of the stored streak: a positive matchEvalCode adds
    /// one and anything else resets to 0. Example: stored 3 with results [1,1,0,1,1] goes 4,5,0,1,2
    /// and returns 2.
    /// </summary>
    private int GetFinalSeriesWin()
    {
        int array_SeriesWin = seriesVictoryCount;
        for (int i = 0; i < memberNum; i++)
        {
            if (ourMember[i].matchEvalCode > 0) array_SeriesWin++;
            else array_SeriesWin = 0;
        }
        return array_SeriesWin;

    }

    /// <summary>
    /// Linear search by card UID; rival members all have uId -1, so searching the rival side only
    /// matches -1.
    /// </summary>
    public Member GetMemberFromUid(int uid, bool isOur)
    {
        Member[] members = isOur ? ourMember : rivalMember;
        for (int i = 0; i < members.Length; i++)
        {
            if (members[i].uId == uid)
            {
                return members[i];
            }
        }
        Debug.LogError("異常発生_uid:" + uid);
        // When no UID matches, an error is logged and a placeholder Member built from fixed ids
        // (party 1, slot 1, rival 1) is returned instead of null.
        return new Member(false, true, 1, 1, 1);
    }

    /// <summary>
    /// A link skill's name, parameter code and effect value from the link table, plus the slot
    /// indexes of the members it applies to.
    /// </summary>
    public class LinkSkill
    {
        public int linkId;
        public string linkSkillName;
        public int paramCode;
        public int effectValue;
        public int[] memberNum;
        public int[] memberNoArray;

        /// <summary>
        /// Reads the member arrays of the live scene manager, so the members must be built before
        /// any LinkSkill is created.
        /// </summary>
        public LinkSkill(int _linkId, bool isOur)
        {
            TotalDataTake takeData = TotalDataManager.Instance.TakeData;
            AuditionSceneManager ASMgr = SingletonMonoBehaviour<AuditionSceneManager>.Instance;

            linkId = _linkId;
            linkSkillName = takeData.Take("CharacterLinkTableData", "LinkSkillName", linkId.ToString());
            paramCode = takeData.TakeInt("CharacterLinkTableData", "ParamCode", linkId.ToString());
            effectValue = takeData.TakeInt("CharacterLinkTableData", "EffectValue", linkId.ToString());

            int charaIdCount = takeData.TakeInt("CharacterLinkTableData", "CharaCount", linkId.ToString());
            Member[] MemberList = isOur ? ASMgr.ourMember : ASMgr.rivalMember;
            UnityEngine.Debug.Log("charaIdCount:" + charaIdCount);
            List<int> memberList = new List<int>();
            // For each character id listed in the link table, every slot whose member has that
            // charaId is added, so memberNoArray is ordered by link entry and then by slot, and
            // may repeat a slot if its character is listed twice.
            for (int j = 0; j < charaIdCount; ++j)
            {
                Debug.Log("j:" + j);
                int charaId = takeData.TakeInt("CharacterLinkTableData", "CharaID", linkId.ToString(), j.ToString());
                for (int i = 0; i < MemberList.Length; i++)
                {
                    if (MemberList[i].charaId == charaId)
                    {
                        memberList.Add(i);
                        Debug.Log(i + " 番目のキャラが対象です");
                    }
                }
            }
            // An empty array results when none of the link's characters are on the team.
            memberNoArray = memberList.ToArray();

        }
    }

    /// <summary>
    /// One card's display and battle data for one slot, read from TotalDataTake in the constructor.
    /// </summary>
    public class Member
    {
        public int uId;
        public int cardId;
        public string cardName;
        public int charaId;
        public string charaName;
        public int rarity;
        public int intimacy;
        public bool isRankUpped;
        public bool isClassUpDesign;

        public string fileName_Icon;
        public string fileName_Sozai;
        public string fileName_IconL;
        public string fileName_CutIn;
        public string leaderSkillName;
        public string leaderSkillDesc;

        public int upDown;
        public int param_Basic_1, param_Basic_2, param_Basic_3;
        public int param_CP_1, param_CP_2, param_CP_3;
        public int param_UpDown_1, param_UpDown_2, param_UpDown_3;

        public string skillName;
        public string skillDesc;
        public int param_Skill_1, param_Skill_2, param_Skill_3;

        public int friendShipCount;
        public int[] friendCardUids;
        public int[] friendShipCardIds;
        public string[] friendShipCardNames;
        public string[] friendShipCharaNames;
        public int[] friendShipCharaIds;
        public string[] friendShipsSkillDescs;
        public int[] param_friend_1, param_friend_2, param_friend_3;
        public int[] param_friend_total;

        public int matchEvalCode;

        /// <summary>
        /// Card identity comes from the match info on a fresh start or from the player's card
        /// status on resume; names, art, skills and battle parameters are then read the same way
        /// for both teams.
        /// </summary>
        public Member(bool _isResumption, bool _isOur, int _partyID, int _memberNum, int _rivalId)
        {
            TotalDataTake takeData = TotalDataManager.Instance.TakeData;
            // Only our side has a card UID; rivals get -1, which is why GetMemberFromUid cannot
            // find rivals by UID.
            uId = _isOur ? takeData.TakeInt("PartyStatusInfo", "MemberCardUID", "Audition", _partyID.ToString(), _memberNum.ToString()) : -1;
            // The resumed branch rebuilds card and character ids from the UID, because the match
            // info of the start call is not available there.
            if (!_isResumption)
            {
                if (_isOur)
                {
                    cardId = takeData.TakeInt("AuditionMatchInfo", _memberNum.ToString(), "MyCardID");
                    charaId = takeData.TakeInt("AuditionMatchInfo", _memberNum.ToString(), "MyCharaID");
                    intimacy = takeData.TakeInt("CardStatusInfo", "Intimacy", uId.ToString());

                    // A card counts as ranked up once CVLessonCount reaches 5.
                    isRankUpped = takeData.TakeInt("CardStatusInfo", "CVLessonCount", uId.ToString()) >= 5;
                    isClassUpDesign = takeData.TakeInt("CardStatusInfo", "ClassUpDesignFlag", uId.ToString()) == 1;
                }
                else
                {
                    cardId = takeData.TakeInt("AuditionMatchInfo", _memberNum.ToString(), "RivalCardID");
                    charaId = takeData.TakeInt("AuditionMatchInfo", _memberNum.ToString(), "RivalCharaID");

                    isRankUpped = takeData.TakeInt("AuditionReadyRivalInfo", _rivalId.ToString(), "CardInfo", _memberNum.ToString(), "CVLessonCount") >= 5;
                    // Rivals have no class-up flag in the data, so their ranked-up state is used
                    // for it.
                    isClassUpDesign = isRankUpped;
                }
            }
            else
            {
                if (_isOur)
                {
                    cardId = takeData.TakeInt("CardStatusInfo", "CharacterCardID", uId.ToString());
                    charaId = takeData.TakeInt("CardTableData", "CharaID", cardId.ToString());
                    intimacy = takeData.TakeInt("CardStatusInfo", "Intimacy", uId.ToString());

                    isRankUpped = takeData.TakeInt("CardStatusInfo", "CVLessonCount", uId.ToString()) >= 5;
                    isClassUpDesign = takeData.TakeInt("CardStatusInfo", "ClassUpDesignFlag", uId.ToString()) == 1;
                }
                else
                {
                    Debug.LogError("復帰の場合相手のカード情報は取得しないため、ここにはこない");
                }
            }
            cardName = takeData.Take("CardTableData", "CardName", cardId.ToString());
            charaName = takeData.Take("CharaTableData", "CharacterName", null, charaId.ToString());
            rarity = takeData.TakeInt("CardTableData", "Rarity", cardId.ToString());

            // The "_class_up" suffix needs the class-up flag plus rarity ≥ 2 for icons and cut-in
            // but rarity ≥ 3 for the body art. Example: card 120, rarity 2, class-up gives
            // "card_icon_120_class_up" but "card_sozai_120".
            fileName_Icon = "card_icon_" + cardId + ((isClassUpDesign && rarity >= 2) ? "_class_up" : "");
            fileName_Sozai = "card_sozai_" + cardId + ((isClassUpDesign && rarity >= 3) ? "_class_up" : "");
            fileName_IconL = "card_icon_l_" + cardId + ((isClassUpDesign && rarity >= 2) ? "_class_up" : "");
            fileName_CutIn = "card_cutin_" + cardId + ((isClassUpDesign && rarity >= 2) ? "_class_up" : "");

            leaderSkillName = takeData.Take("CardTableData", "LeaderSkillName", cardId.ToString());
            int leaderSkillTypeCode = takeData.TakeInt("CardTableData", "LeaderSkillTypeCode", cardId.ToString());
            int leaderSkillTypeParam1 = takeData.TakeInt("CardTableData", "LeaderSkillTypeParam1", cardId.ToString());
            int leaderSkillTypeParam2 = takeData.TakeInt("CardTableData", "LeaderSkillTypeParam2", cardId.ToString());
            int leaderSkillTypeParam3 = takeData.TakeInt("CardTableData", "LeaderSkillTypeParam3", cardId.ToString());
            UnityEngine.Debug.Log("isOur：" + _isOur + ", leaderSkillTypeCode:" + leaderSkillTypeCode);
            UnityEngine.Debug.Log("isOur：" + _isOur + ", leaderSkillTypeParam1:" + leaderSkillTypeParam1);
            UnityEngine.Debug.Log("isOur：" + _isOur + ", leaderSkillTypeParam2:" + leaderSkillTypeParam2);
            UnityEngine.Debug.Log("isOur：" + _isOur + ", leaderSkillTypeParam3:" + leaderSkillTypeParam3);
            // The text is built from the type code and three parameters by GetLeaderSkillDesc.
            leaderSkillDesc = GetLeaderSkillDesc(leaderSkillTypeCode, leaderSkillTypeParam1, leaderSkillTypeParam2, leaderSkillTypeParam3);

            // Each parameter group reads a different key for our side ("My…") and the rival
            // ("Rival…"), always indexed by slot and parameter number 1 to 3.
            upDown = takeData.TakeInt("AuditionMatchInfo", _memberNum.ToString(), _isOur ? "MyUpDown" : "RivalUpDown");
            param_Basic_1 = takeData.TakeInt("AuditionLinkBonusInfo", _isOur ? "MyParams" : "RivalParams", _memberNum.ToString(), "1");
            param_Basic_2 = takeData.TakeInt("AuditionLinkBonusInfo", _isOur ? "MyParams" : "RivalParams", _memberNum.ToString(), "2");
            param_Basic_3 = takeData.TakeInt("AuditionLinkBonusInfo", _isOur ? "MyParams" : "RivalParams", _memberNum.ToString(), "3");
            UnityEngine.Debug.Log("param_Basic_1：" + param_Basic_1);
            UnityEngine.Debug.Log("param_Basic_2：" + param_Basic_2);
            UnityEngine.Debug.Log("param_Basic_3：" + param_Basic_3);

            param_UpDown_1 = takeData.TakeInt("AuditionMatchInfo", _memberNum.ToString(), _isOur ? "MyParam_UD" : "RivalParam_UD", (1).ToString());
            param_UpDown_2 = takeData.TakeInt("AuditionMatchInfo", _memberNum.ToString(), _isOur ? "MyParam_UD" : "RivalParam_UD", (2).ToString());
            param_UpDown_3 = takeData.TakeInt("AuditionMatchInfo", _memberNum.ToString(), _isOur ? "MyParam_UD" : "RivalParam_UD", (3).ToString());

            param_CP_1 = takeData.TakeInt("AuditionMatchInfo", _memberNum.ToString(), _isOur ? "MyParam_CP" : "RivalParam_CP", (1).ToString());
            param_CP_2 = takeData.TakeInt("AuditionMatchInfo", _memberNum.ToString(), _isOur ? "MyParam_CP" : "RivalParam_CP", (2).ToString());
            param_CP_3 = takeData.TakeInt("AuditionMatchInfo", _memberNum.ToString(), _isOur ? "MyParam_CP" : "RivalParam_CP", (3).ToString());


            skillName = takeData.Take("CardTableData", "SkillName", cardId.ToString());
            skillDesc = takeData.Take("CardTableData", "SkillDescription", cardId.ToString());
            skillDesc = GetSubSkillDesc(_memberNum, _isOur, cardId);

            param_Skill_1 = takeData.TakeInt("AuditionMatchInfo", _memberNum.ToString(), _isOur ? "MyParam_Skill" : "RivalParam_Skill", "1");
            param_Skill_2 = takeData.TakeInt("AuditionMatchInfo", _memberNum.ToString(), _isOur ? "MyParam_Skill" : "RivalParam_Skill", "2");
            param_Skill_3 = takeData.TakeInt("AuditionMatchInfo", _memberNum.ToString(), _isOur ? "MyParam_Skill" : "RivalParam_Skill", "3");


            // Friend support exists only for our members; rivals get a count of 0, so all friend
            // arrays below are empty for them.
            friendShipCount = _isOur ? takeData.TakeInt("AuditionMatchInfo", _memberNum.ToString(), "FriendshipCastCount") : 0;
            UnityEngine.Debug.Log("friendShipCount:" + friendShipCount);

            friendCardUids = new int[friendShipCount];
            friendShipCardIds = new int[friendShipCount];
            friendShipCardNames = new string[friendShipCount];
            friendShipCharaNames = new string[friendShipCount];
            friendShipCharaIds = new int[friendShipCount];
            friendShipsSkillDescs = new string[friendShipCount];
            param_friend_1 = new int[friendShipCount];
            param_friend_2 = new int[friendShipCount];
            param_friend_3 = new int[friendShipCount];
            param_friend_total = new int[friendShipCount];
            for (int i = 0; i < friendShipCount; ++i)
            {
                friendCardUids[i] = takeData.TakeInt("AuditionMatchInfo", _memberNum.ToString(), "FriendshipCastUID", null, i.ToString());
                friendShipCardIds[i] = takeData.TakeInt("CardStatusInfo", "CharacterCardID", friendCardUids[i].ToString());

                friendShipCardNames[i] = takeData.Take("CardTableData", "CardName", friendShipCardIds[i].ToString());

                int friendShipCharaId = takeData.TakeInt("CardTableData", "CharaID", friendShipCardIds[i].ToString());
                friendShipCharaNames[i] = takeData.Take("CharaTableData", "CharacterName", null, friendShipCharaId.ToString());
                friendShipCharaIds[i] = takeData.TakeInt("CardTableData", "CharaID", friendShipCardIds[i].ToString());
                friendShipsSkillDescs[i] = takeData.Take("CardTableData", "SkillDescription", friendShipCardIds[i].ToString());

                param_friend_1[i] = takeData.TakeInt("AuditionMatchInfo", _memberNum.ToString(), "MyParam_Friendship", "1", i.ToString());
                param_friend_2[i] = takeData.TakeInt("AuditionMatchInfo", _memberNum.ToString(), "MyParam_Friendship", "2", i.ToString());
                param_friend_3[i] = takeData.TakeInt("AuditionMatchInfo", _memberNum.ToString(), "MyParam_Friendship", "3", i.ToString());
                // The total is the plain sum of the three friend parameters for that friend.
                param_friend_total[i] = param_friend_1[i] + param_friend_2[i] + param_friend_3[i];
            }

            // A positive value counts as a win for this slot in GetFinalSeriesWin.
            matchEvalCode = takeData.TakeInt("AuditionMatchInfo", _memberNum.ToString(), "MatchEvalCode");

        }
        /// <summary>
        /// リーダースキルの説明文取得
        /// </summary>
        /// <param name="leaderSkillTypeCode">リーダースキルタイプコード</param>
        /// <param name="leaderSkillTypeParam1">リーダースキルタイプパラメータ1</param>
        /// <param name="leaderSkillTypeParam2">リーダースキルタイプパラメータ2</param>
        /// <param name="leaderSkillTypeParam3">リーダースキルタイプパラメータ3</param>
        /// <returns>リーダースキルの説明文</returns>
        private string GetLeaderSkillDesc(int leaderSkillTypeCode, int leaderSkillTypeParam1, int leaderSkillTypeParam2, int leaderSkillTypeParam3)
        {
            string desc = string.Empty;
            string memberTxt = string.Empty;
            string typeTxt = string.Empty;
            string effectTxt = string.Empty;
            // Code 1 means all members, code 2 a named group and code 3 an attribute; for codes 2
            // and 3 the second parameter picks the stat and the third the percent. Unknown
            // sub-codes leave their part empty and only log an error.
            switch (leaderSkillTypeCode)
            {
                // Here the first parameter picks the stat and the second the percent. Example:
                // param1 2, param2 10 gives "全員 Act 10% up!".
                case 1:
                    memberTxt = "全員";
                    switch (leaderSkillTypeParam1)
                    {
                        case 0:
                            typeTxt = "全て";
                            break;
                        case 1:
                            typeTxt = "Voice";
                            break;
                        case 2:
                            typeTxt = "Act";
                            break;
                        case 3:
                            typeTxt = "Sense";
                            break;
                        default:
                            Debug.LogError("異常な値。leaderSkillTypeParam1：" + leaderSkillTypeParam1);
                            break;
                    }
                    effectTxt = leaderSkillTypeParam2.ToString();
                    desc = memberTxt + " " + typeTxt + " " + effectTxt + "% up!";
                    break;
                // Example: param1 4, param2 1, param3 15 gives "Re:Fly Voice 15% up!".
                case 2:
                    switch (leaderSkillTypeParam1)
                    {
                        case 1:
                            memberTxt = "MAISY";
                            break;
                        case 2:
                            memberTxt = "Hot-Blood";
                            break;
                        case 3:
                            memberTxt = "Prid's";
                            break;
                        case 4:
                            memberTxt = "Re:Fly";
                            break;
                        case 5:
                            memberTxt = "エメ☆カレ";
                            break;
                        case 6:
                            memberTxt = "drop";
                            break;
                        case 7:
                            memberTxt = "先生";
                            break;
                        default:
                            Debug.LogError("異常な番号leaderSkillTypeParam1：" + leaderSkillTypeParam1);
                            break;
                    }

                    switch (leaderSkillTypeParam2)
                    {
                        case 0:
                            typeTxt = "全て";
                            break;
                        case 1:
                            typeTxt = "Voice";
                            break;
                        case 2:
                            typeTxt = "Act";
                            break;
                        case 3:
                            typeTxt = "Sense";
                            break;
                        default:
                            Debug.LogError("異常な値。leaderSkillTypeParam2：" + leaderSkillTypeParam2);
                            break;
                    }
                    effectTxt = leaderSkillTypeParam3.ToString();
                    desc = memberTxt + " " + typeTxt + " " + effectTxt + "% up!";
                    break;
                // Same layout as code 2, but the name gets the "属性" suffix.
                case 3:
                    switch (leaderSkillTypeParam1)
                    {
                        case 1:
                            memberTxt = "エース";
                            break;
                        case 2:
                            memberTxt = "キング";
                            break;
                        case 3:
                            memberTxt = "クイーン";
                            break;
                        case 4:
                            memberTxt = "ジャック";
                            break;
                        default:
                            Debug.LogError("異常な番号leaderSkillTypeParam1：" + leaderSkillTypeParam1);
                            break;
                    }

                    switch (leaderSkillTypeParam2)
                    {
                        case 0:
                            typeTxt = "全て";
                            break;
                        case 1:
                            typeTxt = "Voice";
                            break;
                        case 2:
                            typeTxt = "Act";
                            break;
                        case 3:
                            typeTxt = "Sense";
                            break;
                        default:
                            Debug.LogError("異常な値。leaderSkillTypeParam2：" + leaderSkillTypeParam2);
                            break;
                    }
                    effectTxt = leaderSkillTypeParam3.ToString();
                    desc = memberTxt + "属性 " + typeTxt + " " + effectTxt + "% up!";
                    break;
                // An unknown code returns a fixed text and logs an error instead of throwing.
                default:
                    desc = "ジャック属性 VOICE 10% UP";
                    Debug.LogError("異常な値。leaderSkillTypeCode：" + leaderSkillTypeCode);
                    break;
            }
            return desc;
        }

        /// <summary>
        /// Builds the skill text from the stat picked by SkillTypeParam1 and the effect value at
        /// this member's current skill level. Example: param 2 with effect "20" gives "Actを20%up!".
        /// </summary>
        private string GetSubSkillDesc(int memberNum, bool isOur, int cardId)
        {
            TotalDataTake takeData = TotalDataManager.Instance.TakeData;
            int skillTypeParam1 = takeData.TakeInt("CardTableData", "SkillTypeParam1", cardId.ToString());
            string memberTxt = string.Empty;
            switch (skillTypeParam1)
            {
                case 0:
                    memberTxt = "全パラメータを";
                    break;
                case 1:
                    memberTxt = "Voiceを";
                    break;
                case 2:
                    memberTxt = "Actを";
                    break;
                case 3:
                    memberTxt = "Senseを";
                    break;
                default:
                    Debug.LogError("異常。skillTypeParam1：" + skillTypeParam1);
                    break;
            }

            string groupId = takeData.Take("CardTableData", "SkillLevelGroupID", cardId.ToString());
            string level = takeData.Take("AuditionMatchInfo", memberNum.ToString(), isOur ? "SkillMySkillLevel" : "SkillRivalLevel");
            // The level table is keyed by the card's level group and the level from the match
            // info, so both must be present for the value to be found.
            string effectTxt = takeData.Take("SkillLevelTableData", "EffectValue", groupId, level);
            string endTxt = "%up!";
            return memberTxt + effectTxt + endTxt;
        }


    }

    /// <summary>
    /// Reads the fever end time string and parses it with ConvertApiDataToDateTime.
    /// </summary>
    private DateTime GetRemainTime()
    {
        string dateData = takeData.Take("PlayerGameInfo", "G2FeverEndTime");
        return ConvertApiDataToDateTime(dateData);
    }
    /// <summary>
    /// Calls the end API at most once per scene, wrapping it in rank and money snapshots; if the
    /// audition has become unplayable it shows a dialog and never returns.
    /// </summary>
    private IEnumerator IfNotAlready_DoAPI_g2End()
    {
        // 最後の試合終了したらなっても、useUnityが１に更新されるケースにおいては、再呼び出しを防ぐ必要がある
        if (isNotAlready_g2EndAPI)
        {
            yield break;
        }
        // Set before the call starts, so a second caller that arrives while the request is still
        // running also returns at once.
        isNotAlready_g2EndAPI = true;

        preApi_UserRank = takeData.TakeInt("PlayerBasicInfo", "RankInfo", "Rank");
        // The stored rank progress is divided by 100 for a fraction. Example: 4550 becomes 45.5.
        preApi_UserRankRate = takeData.TakeInt("PlayerBasicInfo", "RankInfo", "RankExpStatus") / 100f;
        preApi_ObtainPiece = takeData.TakeInt("PlayerBasicInfo", "Money1");

        APICall Caller = TotalDataManager.Instance.CallAPI;

        // Type code 2 marks the call as coming from a resumed scene and 1 from a normally finished
        // one.
        int typeCode = isResumption ? 2 : 1;

        yield return StartCoroutine(Caller.CallAuditionEndAPI(typeCode));

        // When the flag is 1, the dialog's OK button loads the Home scene.
        bool isUnPlayable = takeData.TakeInt("AuditionEndInfo", "FlagUnplayable") == 1;
        if (isUnPlayable)
        {
            ErrorWinInfo WindowInfo = new ErrorWinInfo(false);
            WindowInfo.titleText = "確認";
            WindowInfo.wintext = "対戦途中のオーディションは\n時間切れのため無効になりました";

            WindowInfo.Button1IsPink = true;
            WindowInfo.Button1Text = "OK";
            WindowInfo.func1 = () =>
            {
                SingletonMonoBehaviour<LoadSceneDataManager>.Instance.LoadScene("Home");
                return;
            };

            SingletonMonoBehaviour<ErrorManager>.Instance.InstanceWindow().SetWindow(WindowInfo);


            // A condition that is never true, so this coroutine (and everything waiting on it)
            // stops here until the scene change ends it.
            yield return new WaitUntil(() =>
            {
                return false;
            });
        }

        // Taken after the call so the result screen can show how rank and money changed.
        aftApi_UserRank = takeData.TakeInt("PlayerBasicInfo", "RankInfo", "Rank");
        aftApi_UserRankRate = takeData.TakeInt("PlayerBasicInfo", "RankInfo", "RankExpStatus") / 100f;
        aftApi_ObtainPiece = takeData.TakeInt("PlayerBasicInfo", "Money1");

        Debug.Log("ユーザランク。前：" + preApi_UserRank + ", 後:" + aftApi_UserRank);
        Debug.Log("所持ピース。  前：" + preApi_ObtainPiece + ", 後:" + aftApi_ObtainPiece);


    }
    /// <summary>
    /// The flag comes from the start API data and is compared as the string "1".
    /// </summary>
    private bool IsStaminaLack()
    {
        bool isStaminaLack = takeData.Take("AuditionStartInfo", "FlagNoStamina") == "1";
        return isStaminaLack;
    }
    private void OpenStaminaLackWin()
    {
        staminaLackWindow.gameObject.SetActive(true);
    }
    /// <summary>
    /// Handler for the stamina window's OK button; it leaves for the studio scene.
    /// </summary>
    public void OnOk_StaminaLackWin()
    {
        SingletonMonoBehaviour<LoadSceneDataManager>.Instance.LoadScene("Studio");
    }


    /// <summary>
    /// Runs the card list API call and waits for it to finish.
    /// </summary>
    private IEnumerator DoAPI_cardList()
    {
        APICall caller = TotalDataManager.Instance.CallAPI;
        yield return StartCoroutine(caller.CallCardListAPI());
        yield return null;
    }

    /// <summary>
    /// A negative league or episode id from the settings selects the inspector debug ids instead,
    /// then the start API runs with the chosen ids.
    /// </summary>
    private IEnumerator DoAPI_AuditionStart()
    {
        // デバッグの場合、APIの設定が異常なので修正する
        bool isDebug = leagueID < 0 || episodeID < 0;
        if (isDebug)
        {
            leagueID = debugLeagueId;
            episodeID = debugEpisodeId;
            partyID = debugPartyNo;
            rivalID = debugRivalNo;
        }

        Debug.Log("leagueID：" + leagueID + ", episodeID:" + episodeID + ",partyID:" + partyID + ", rivalID" + rivalID);

        yield return StartCoroutine(AuditionDataManager.Instance.CallAuditionStartAPI(leagueID, episodeID, partyID, rivalID));

        // A closed league shows a dialog naming the last league and, as in the end API path, waits
        // forever until OK loads Home.
        bool isLeagueClosed = takeData.TakeInt("AuditionStartInfo", "FlagLeagueClosed") == 1;
        if (isLeagueClosed)
        {
            ErrorWinInfo WindowInfo = new ErrorWinInfo(false);
            WindowInfo.titleText = "確認";
            int lastLeagueID = takeData.TakeInt("EtudeListStatusInfo", "LastLeagueID");
            string dispDesc = "[" + takeData.Take("G2LeagueTableData", "LeagueName", lastLeagueID.ToString()) + "]" + "は終了しました";
            WindowInfo.wintext = dispDesc;
            WindowInfo.Button1IsPink = true;
            WindowInfo.Button1Text = "OK";
            WindowInfo.func1 = () =>
            {
                SingletonMonoBehaviour<LoadSceneDataManager>.Instance.LoadScene("Home");
                return;
            };

            SingletonMonoBehaviour<ErrorManager>.Instance.InstanceWindow().SetWindow(WindowInfo);


            yield return new WaitUntil(() =>
            {
                return false;
            });
        }
        yield return null;
    }

    /// <summary>
    /// Loads the clip, plays it as a voice and yields until the audio manager's completion callback
    /// fires.
    /// </summary>
    public IEnumerator PlayVoiceCo(string fileName)
    {
        bool isVoiceFinish = false;
        AudioClip target = null;

        SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObject(fileName, (obj) =>
        {
            target = (AudioClip)obj;
            SingletonMonoBehaviour<AudioManager>.Instance.PlayVoice(target, () =>
            {
                isVoiceFinish = true;
            });
        }, false);

        yield return new WaitUntil(() => isVoiceFinish);

        Debug.Log("ボイスの再生完了。fileName：" + fileName);
        yield return null;
    }

    /// <summary>
    /// Caps the shown streak at four digits. Example: 12345 displays as 9999, while 9999 stays as
    /// it is.
    /// </summary>
    private int GetRoundDownSeriesVictory()
    {
        var value = seriesVictoryCount >= 10000 ? 9999 : seriesVictoryCount;
        return value;
    }


    /// <summary>
    /// Same cap applied to the final streak from GetFinalSeriesWin.
    /// </summary>
    public int GetRoundDownSeriesVictory_final()
    {
        var value = seriesVictoryCount_final >= 10000 ? 9999 : seriesVictoryCount_final;
        return value;
    }


    /// <summary>
    /// Registers a label and fills it at once with the current count, without changing the count
    /// itself.
    /// </summary>
    public void AddSeriesVictoryText(Text txt)
    {
        txtSeriesVictory.Add(txt);
        UpdateSeriesVictory(true, true);
    }

    /// <summary>
    /// With isOnlyAdd false, a win adds one and a loss resets to 0; every registered label is then
    /// refreshed and the battle window repositions its streak display.
    /// </summary>
    public void UpdateSeriesVictory(bool isWin, bool isOnlyAdd = false)
    {
        // 連勝終わりは無視
        if (!isOnlyAdd)
        {
            if (isWin)
            {
                seriesVictoryCount++;
            }
            else
            {
                seriesVictoryCount = 0;
            }
            Debug.Log("連勝数：" + seriesVictoryCount);
        }
        for (int i = 0; i < txtSeriesVictory.Count; i++)
        {
            txtSeriesVictory[i].text = GetRoundDownSeriesVictory().ToString();
        }

        // Runs even when only a label was added, so the layout follows the text length.
        buttleWindow.UpdateSeriesWinPos();

    }

    /// <summary>
    /// Labels added here are overwritten by CountDownText on every tick.
    /// </summary>
    public void AddCountDownText(Text txt)
    {
        txtCountDown.Add(txt);
    }
    //リアルタイムで計算するカウントダウンでは、負荷がかかるので、１回呼び出しておく
    private void UpdateRemainTime()
    {
        // Caches the parsed end time once, so the per-second loop only does a subtraction instead
        // of parsing again.
        var remainTime = GetRemainTime();
        winningEndDate = remainTime;

        // Each call starts another countdown loop over the same labels.
        StartCoroutine(CountDownText());
    }

    /// <summary>
    /// Every second writes the remaining fever time as mm:ss to all countdown labels, showing 00:00
    /// once it has passed; the loop never exits on its own.
    /// </summary>
    private IEnumerator CountDownText()
    {
        string remainTimeStr;
        bool isEndFever;
        TimeSpan TimeSpan_MinusOneSec = new TimeSpan(0, 0, -1);
        while (true)
        {
            yield return new WaitForSeconds(1f);

            TimeSpan remainTS = winningEndDate - System.DateTime.Now;
            isEndFever = remainTS < TimeSpan.Zero;

            // Only the Minutes and Seconds parts are shown. Example: 1 h 5 min 3 s remaining
            // displays as "05:03".
            remainTimeStr = isEndFever ? "00:00" : remainTS.Minutes.ToString("00") + ":" + remainTS.Seconds.ToString("00");

            for (int i = 0; i < txtCountDown.Count; i++)
            {
                txtCountDown[i].text = remainTimeStr;
            }
            // True only on a tick where the end time passed less than one second ago, so
            // EndSeriesWin runs on that tick and not on the later ones.
            bool isJustEnd = isEndFever && remainTS > TimeSpan_MinusOneSec;
            if (isJustEnd)
            {
                EndSeriesWin();
            }
        }
    }

    /// <summary>
    /// Clears the fever state, lets the battle window redraw its streak display, and stops the
    /// fever video and music.
    /// </summary>
    public void EndSeriesWin()
    {
        Debug.LogError("連勝終わり2！：");
        feverStatusCode = 0;
        buttleWindow.DispSeriesWin();
        StopSeriesWinEff();
    }

    /// <summary>
    /// Marks the card list for a reload, clears the G2 ready flag, and loads the studio scene.
    /// </summary>
    public void GoStudioScene()
    {
        SetCallCardListAPI();
        AuditionDataManager.Instance.SetG2ReadyAPIFlag(0);     // g2EndAPIの結果で相手一覧が上書きされたので、スタジオで取り直す
        SingletonMonoBehaviour<LoadSceneDataManager>.Instance.LoadScene("Studio");
    }


    /// <summary>
    /// Sets the card list flag to true on every call.
    /// </summary>
    private void SetCallCardListAPI()
    {
        Debug.Log("TODO:カードを入手した場合のみ、trueにする");
        LoadSceneDataManager.Instance.callCardListApi = true;
    }
}
