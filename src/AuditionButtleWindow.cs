/*
 * Drives the battle window for one audition match as a chain of coroutines. WindowFlow runs an
 * intro phase (Flow_Init), then SubFlow, which runs the up/down phase (Flow_UpDown) and then the
 * checkpoint phase (Flow_CheckPoint). The isSkipButtleWin flag ends each phase, whether it is set
 * when the phase finishes or set from outside to skip it. All per-match data is read from
 * AuditionSceneManager at the index matchNum, and UpdateParam animates the three parameter texts
 * per side from their displayed values. CalcTotal and UpdateTotal are public coroutines that merge
 * the parameter rows into a total and refresh it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using fentaNor;

/// <summary>
/// オーディションの対戦ウィンドウ
/// </summary>
public class AuditionButtleWindow : MonoBehaviour {
    /// <summary>
    /// Cached scene manager, assigned in WindowFlow and DispSeriesWin; SetWinLoseIcon reads
    /// matchNum through it, so one of those must have run first.
    /// </summary>
    private AuditionSceneManager manager = null;
    /// <summary>
    /// Shown only while WindowFlow is running its phases and hidden again when it finishes.
    /// </summary>
    [SerializeField] private Button skipBtn = null;
    /// <summary>
    /// Shared completion flag: a phase coroutine sets it to true when it ends, and WindowFlow waits
    /// on it and then resets it to false before starting the next phase. Setting it from outside
    /// through the property ends the current phase early.
    /// </summary>
    private bool _isSkipButtleWin = false;
    public bool isSkipButtleWin {
        get { return _isSkipButtleWin; }
        set { _isSkipButtleWin = value; }
    }

    [Header("〇対戦ごとの初期化")]
    [SerializeField] private S3UIChild buttlesBg = null;
    [SerializeField] private CanvasGroup cgBase = null;
    [SerializeField] private Image imgTake = null;
    /// <summary>
    /// Indexed directly by matchNum, so it needs at least as many entries as there are matches.
    /// </summary>
    [SerializeField] private Sprite[] spTakeNum = null;
    [SerializeField] private Image imgOurChara = null;
    [SerializeField] private Image imgRivChara = null;
    [SerializeField] private Text txtOurCardCharaName = null;
    [SerializeField] private Text txtRivCardCharaName = null;
    [SerializeField] private Text txtRemainTime = null;

    [Header("〇UpDown")]
    [SerializeField] private Image imgOurUpdown = null;
    [SerializeField] private Image imgRivUpdown = null;
    [SerializeField] private Sprite sprUp = null;
    [SerializeField] private Sprite sprDown = null;

    [Header("〇CP")]
    [SerializeField] private CPContentAnimation cpAnimation = null;

    [SerializeField] private Text[] ourParam = null;
    /// <summary>
    /// One fader per parameter index (0 to 2), matching ourParam; UpdateParam shows the signed
    /// change on it.
    /// </summary>
    [SerializeField] private AuditionUIFadeMover[] ourParamFader = null; //増減テキスト
    [SerializeField] private Text[] rivParam = null;
    [SerializeField] private AuditionUIFadeMover[] rivParamFader = null; //増減テキスト

    [SerializeField] private Image imgFeverStatus = null;
    /// <summary>
    /// Indexed by feverStatusCode - 1, so code 1 picks element 0 and code 2 picks element 1.
    /// </summary>
    [SerializeField] private Sprite[] sprFeverType = null; //01:ライブ, 02: 称号
    [SerializeField] private Text countDownText = null; //カウントダウンテキスト
    /// <summary>
    /// One win/lose icon per match, indexed by matchNum in SetWinLoseIcon.
    /// </summary>
    [SerializeField] private Image[] imgClystal = null;
    [SerializeField] private Sprite sprWinCly = null;
    [SerializeField] private Sprite sprLoseCly = null;
    [SerializeField] private Text txtSeriesWinCount = null;
    [SerializeField] private Text txtSeriesWinsTxt = null;
    [SerializeField] private RectTransform countRect = null;
    [SerializeField] private RectTransform winsRect = null;
    /// <summary>
    /// Local positions used by UpdateSeriesWinPos: the start pair is for counts of up to three
    /// characters, and the digit4 pair is for longer counts.
    /// </summary>
    Vector3 startPos_WinCount = new Vector2(-114.2f, 47.8f);
    Vector3 startPos_WinsText = new Vector2(40.0f, 44.2f);
    Vector3 digit4Pos_WinCount = new Vector2(-27.9f, 62.3f);
    Vector3 digit4Pos_WinsText = new Vector2(0.0f, 27.4f);

    [Header("〇パラメータ合算")]
    [SerializeField] private CanvasGroup[] ourParams = null;
    [SerializeField] private GameObject ourTotalParent = null;
    [SerializeField] private GameObject ourTotalPar = null;
    [SerializeField] private Text ourTotalTxt = null;
    [SerializeField] private RectTransform ourTogatherPos = null;
    [SerializeField] private CanvasGroup[] rivParams = null;
    [SerializeField] private GameObject rivTotalParent = null;
    [SerializeField] private GameObject rivTotalPar = null;
    [SerializeField] private Text rivTotalTxt = null;
    [SerializeField] private RectTransform rivTogatherPos = null;

    /// <summary>
    /// Length of the merge animation in CalcTotal; it also sets when the score-up sound stops and
    /// when the cut-in sound starts.
    /// </summary>
    [SerializeField] private float dura_TotalMove = 0.0f;
    /// <summary>
    /// Pause after the total appears in CalcTotal and after the refresh in UpdateTotal.
    /// </summary>
    [SerializeField] private float dura_TotalUpdate = 0.0f;

    /// <summary>
    /// プレイ中の音声List
    /// </summary>
    List<AudioSource> plaingSource = new List<AudioSource>();

    /// <summary>
    /// Kept so WindowFlow can stop it directly, because stopping SubFlow does not stop coroutines
    /// that SubFlow started with StartCoroutine.
    /// </summary>
    private Coroutine upDownCo = null;
    private Coroutine checkPointCo = null;

    /// <summary>
    /// ウィンドウの流れ
    /// </summary>
    public IEnumerator WindowFlow() {
        // Resolved here on each run, because every phase coroutine below reads manager.matchNum.
        manager = SingletonMonoBehaviour<AuditionSceneManager>.Instance;
        plaingSource.Clear();
        gameObject.SetActive(true);
        AddCountDownText(); //カウントダウンテキストを追加

        // Reset before Flow_Init starts so that a value left over from an earlier match cannot end
        // the intro at once.
        isSkipButtleWin = false;
        skipBtn.gameObject.SetActive(true);
        Coroutine initCo = StartCoroutine(Flow_Init());
        yield return new WaitUntil(() => isSkipButtleWin);

        isSkipButtleWin = false;
        // Stops the instance started above, whether it is still running or has already ended.
        StopCoroutine(initCo);
        // Stops the sources in plaingSource so the intro audio does not overlap the phases that
        // follow.
        StopVoices();

        Coroutine subCo = StartCoroutine(SubFlow());
        yield return new WaitUntil(() => isSkipButtleWin);

        //スキップボタン押下によるskipも考慮するため完全終了のためここでも停止処理実行
        isSkipButtleWin = false;
        // Reached either when SubFlow has set the flag at its end or when a skip set it early; in
        // the skip case the phases below are still running, so they are stopped here.
        StopCoroutine(subCo);
        //イベント単位での終了はここで余計な要素も止める
        if (upDownCo != null) StopCoroutine(upDownCo);
        if (checkPointCo != null) StopCoroutine(checkPointCo);
        upDownCo = null;
        checkPointCo = null;
        // Called after the coroutines are stopped, so the checkpoint animation reaches its
        // AnimComplete state even when Flow_CheckPoint was cut short.
        cpAnimation.AnimComplete();
        skipBtn.gameObject.SetActive(false);
        yield return null;
    }

    /// <summary>
    /// Runs the up/down phase and the checkpoint phase strictly in order by yielding each one's
    /// Coroutine, then sets the shared flag to release WindowFlow.
    /// </summary>
    private IEnumerator SubFlow() {
        upDownCo = StartCoroutine(Flow_UpDown());
        yield return upDownCo;
        checkPointCo = StartCoroutine(Flow_CheckPoint());
        yield return checkPointCo;
        isSkipButtleWin = true;
    }

    private void StopVoices() {
        foreach (AudioSource source in plaingSource) {
            SingletonMonoBehaviour<AudioSystem.AudioManager>.Instance.StopVoice(source);
        }
    }

    /// <summary>
    /// 対戦ごとの初期化
    /// </summary>
    private IEnumerator Flow_Init() {
        // Background, fade-in, remaining time, series text and fever display are set up only for
        // the first match (matchNum 0); later matches reuse what is already on screen.
        if (manager.matchNum == 0) {
            buttlesBg.Open();
        }

        if (manager.matchNum == 0) {
            cgBase.DOFade(1.0f, 0.2f);
        }

        if (manager.matchNum == 0) {
            txtRemainTime.text = "12:23";
        }

        //対戦数表示
        if (manager.matchNum == 0) {
            manager.AddSeriesVictoryText(txtSeriesWinCount);
        }

        //勝利回数表示処理
        if (manager.matchNum == 0) {
            DispSeriesWin();
        }

        // From here on, every match refreshes the take number, the totals area, both characters
        // and their parameters.
        imgTake.sprite = spTakeNum[manager.matchNum];

        // Restores the per-parameter rows that CalcTotal hid and hides the totals again, before
        // the new match's values are written.
        InitTotalDisp();

        string ourFileName = manager.ourMember[manager.matchNum].fileName_Sozai;
        // Uses the overload that returns the sprite directly, so the image is assigned before Open
        // is called.
        imgOurChara.sprite = SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite(ourFileName);
        imgOurChara.GetComponent<S3UIChild>().Open();
        string rivFileName = manager.rivalMember[manager.matchNum].fileName_Sozai;
        imgRivChara.sprite = SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite(rivFileName);
        imgRivChara.GetComponent<S3UIChild>().Open();

        string ourCardName = manager.ourMember[manager.matchNum].cardName;
        string ourCharaName = manager.ourMember[manager.matchNum].charaName;
        string rivCardName = manager.rivalMember[manager.matchNum].cardName;
        string rivCharaName = manager.rivalMember[manager.matchNum].charaName;
        // Produces text such as "[CardA] CharaB": the card name in brackets, a space, then the
        // character name.
        txtOurCardCharaName.text = "[" + ourCardName + "] " + ourCharaName;
        txtRivCardCharaName.text = "[" + rivCardName + "] " + rivCharaName;

        //パラメータ初期化
        InitParam();

        string fileName = "inout_se";
        manager.PlaySe(fileName);

        bool ourVoiceFin = false;
        //自陣アイドルの基本攻撃コール
        int ourCharaId = manager.ourMember[manager.matchNum].charaId;
        string ourVoiceFile = AudioSystem.AudioManager.GetVoiceFileName(AudioSystem.CueID.Audition, ourCharaId, 1);
        // Both the load and the playback report back through callbacks; ourVoiceFin becomes true
        // only when the playback-finished callback runs.
        SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetObject(ourVoiceFile, (Object obj) => {
            SingletonMonoBehaviour<AudioSystem.AudioManager>.Instance.PlayVoice((AudioClip)obj, () => {
                ourVoiceFin = true;
            });
        });

        // The intro waits for the whole voice line unless the flag is set from outside first.
        yield return new WaitUntil(() => ourVoiceFin);
        ourVoiceFin = false;

        // Signals WindowFlow that the intro has finished.
        isSkipButtleWin = true;
        yield return null;
    }

    /// <summary>
    /// 好調・不調の反映
    /// </summary>
    private IEnumerator Flow_UpDown() {
        // upDown 0 means no change and shows nothing, 1 means up, and any other nonzero value
        // means down.
        int ourType = manager.ourMember[manager.matchNum].upDown;
        int rivType = manager.rivalMember[manager.matchNum].upDown;

        if (ourType != 0) {
            bool isUp = (ourType == 1) ? true : false;
            imgOurUpdown.sprite = (isUp) ? sprUp : sprDown;
            imgOurUpdown.GetComponent<AuditionUIFadeMover>().FadeMove(isUp);
            string seFile = (isUp) ? "audition_tokui_se" : "audition_hutokui_se";
            // Only our side's up/down plays a sound effect; the rival's shows only the icon.
            manager.PlaySe(seFile);
        }

        if (rivType != 0) {
            bool isUp = (rivType == 1) ? true : false;
            imgRivUpdown.sprite = (isUp) ? sprUp : sprDown;
            imgRivUpdown.GetComponent<AuditionUIFadeMover>().FadeMove(isUp);
        }

        // The param_UpDown values are the final values to display, not deltas; UpdateParam works
        // out the shown change from the current text.
        UpdateParam(true, 0, manager.ourMember[manager.matchNum].param_UpDown_1);
        UpdateParam(true, 1, manager.ourMember[manager.matchNum].param_UpDown_2);
        UpdateParam(true, 2, manager.ourMember[manager.matchNum].param_UpDown_3);
        UpdateParam(false, 0, manager.rivalMember[manager.matchNum].param_UpDown_1);
        UpdateParam(false, 1, manager.rivalMember[manager.matchNum].param_UpDown_2);
        UpdateParam(false, 2, manager.rivalMember[manager.matchNum].param_UpDown_3);

        // Matches the one-second count tween in UpdateParam, so the phase ends after the numbers
        // settle.
        yield return new WaitForSeconds(1.0f);
        yield return null;
    }

    /// <summary>
    /// チェックポイント
    /// </summary>
    private IEnumerator Flow_CheckPoint() {
        // cpRateType 0 means flat; otherwise the level is cpRateType - 1, so 3 gives level 2. In
        // the flat case cpLevel is -1.
        bool isFlat = (manager.cpRateType[manager.matchNum] == 0) ? true : false;
        int cpLevel = manager.cpRateType[manager.matchNum] - 1; //0～3

        if (isFlat) { //フラット
            cpAnimation.type = CPContentAnimation.JewelryType.Fl;
        } else { //要素
            // The parameter code is cast straight to the enum, so its values must line up with the
            // JewelryType members.
            cpAnimation.type = (CPContentAnimation.JewelryType)manager.cpParamType[manager.matchNum];
            cpAnimation.level = cpLevel;
        }

        cpAnimation.PlaySequence();
        yield return new WaitForSeconds(0.8f);
        string seFileName = string.Empty;

        //チェック前SE
        switch (cpLevel) {
            case 0:
                seFileName = "audition_check4_se";
                break;
            case 1:
                seFileName = "audition_check1_se";
                break;
            case 2:
                seFileName = "audition_check2_se";
                break;
            case 3:
                seFileName = "audition_check3_se";
                break;
            default:
                seFileName = "audition_check4_se";
                break;
        }
        manager.PlaySe(seFileName);
        // The parameters change only after the animation has had 0.8 s and the sound 1.4 s more,
        // 2.2 s after PlaySequence in total.
        yield return new WaitForSeconds(1.4f);

        //パラメータを反映させる
        UpdateParam(true, 0, manager.ourMember[manager.matchNum].param_CP_1);
        UpdateParam(true, 1, manager.ourMember[manager.matchNum].param_CP_2);
        UpdateParam(true, 2, manager.ourMember[manager.matchNum].param_CP_3);
        UpdateParam(false, 0, manager.rivalMember[manager.matchNum].param_CP_1);
        UpdateParam(false, 1, manager.rivalMember[manager.matchNum].param_CP_2);
        UpdateParam(false, 2, manager.rivalMember[manager.matchNum].param_CP_3);

        yield return new WaitForSeconds(0.0f);
        yield return null;
    }

    /// <summary>
    /// 基礎パラメータ反映
    /// </summary>
    private void InitParam() {
        // "#,##0" adds group separators and always shows at least one digit: 12345 becomes
        // "12,345" and 0 becomes "0".
        ourParam[0].text = string.Format("{0:#,##0}", manager.ourMember[manager.matchNum].param_Basic_1);
        ourParam[1].text = string.Format("{0:#,##0}", manager.ourMember[manager.matchNum].param_Basic_2);
        ourParam[2].text = string.Format("{0:#,##0}", manager.ourMember[manager.matchNum].param_Basic_3);
        rivParam[0].text = string.Format("{0:#,##0}", manager.rivalMember[manager.matchNum].param_Basic_1);
        rivParam[1].text = string.Format("{0:#,##0}", manager.rivalMember[manager.matchNum].param_Basic_2);
        rivParam[2].text = string.Format("{0:#,##0}", manager.rivalMember[manager.matchNum].param_Basic_3);
    }

    /// <summary>
    /// 基礎パラメータ加算
    /// </summary>
    /// <param name="isOur">自陣？</param>
    /// <param name="paramType">パラメータ種類</param>
    /// <param name="endValue">反映後の値</param>
    public void UpdateParam(bool isOur, int paramType, int endValue) {
        // paramType must be 0 to 2 to index the text and fader arrays; isOur selects our side or
        // the rival's.
        Text txtTarget = (isOur) ? ourParam[paramType] : rivParam[paramType];
        AuditionUIFadeMover fadeScript = (isOur) ? ourParamFader[paramType] : rivParamFader[paramType];
        // Reads the start value back from the screen by removing commas, so the text must hold
        // only an integer in the "#,##0" format written here or by InitParam.
        int startNum = int.Parse(txtTarget.text.Replace(",", string.Empty));

        // Counts the text from startNum to endValue over one second, re-applying the same grouping
        // format on each step.
        DOTween.To(() => startNum, (int it) => txtTarget.text = string.Format("{0:#,##0}", it), endValue, 1.0f);
        // For example, 1,200 to 1,500 shows "+300" with FadeMove(true), and 1,200 to 1,000 shows
        // "-200" (the sign comes from ToString) with FadeMove(false). An unchanged value shows no
        // indicator.
        int plusValue = endValue - startNum;
        bool isPlus = (plusValue == 0) ? false : true;
        if (isPlus) {
            bool isFall = (plusValue < 0) ? true : false;
            fadeScript.GetComponent<Text>().text = ((isFall) ? string.Empty : "+") + plusValue.ToString();
            fadeScript.FadeMove(!isFall);
        }
    }

    /// <summary>
    /// カウントダウン追加
    /// </summary>
    private void AddCountDownText() {
        // Hands the countdown text to the manager, which fills it in.
        manager.AddCountDownText(countDownText);
    }

    /// <summary>
    /// 連勝数 or フィーバ率表示
    /// </summary>
    public void DispSeriesWin() {
        // Fetches the manager itself so this can be called outside WindowFlow.
        manager = SingletonMonoBehaviour<AuditionSceneManager>.Instance;
        int feverType = manager.feverStatusCode;

        // A feverStatusCode above 0 shows the fever icon and the countdown and hides both
        // series-win texts; 0 or below does the reverse.
        bool isFever = feverType > 0;
        if (isFever) imgFeverStatus.sprite = sprFeverType[feverType - 1];

        imgFeverStatus.gameObject.SetActive(isFever);
        txtSeriesWinCount.gameObject.SetActive(!isFever);
        txtSeriesWinsTxt.gameObject.SetActive(!isFever);
        countDownText.gameObject.SetActive(isFever);
    }

    /// <summary>
    /// 勝敗アイコンを置く
    /// </summary>
    public void SetWinLoseIcon(bool isWin) {
        // Uses the current matchNum, so each match fills its own icon slot.
        Image cly = imgClystal[manager.matchNum];
        cly.sprite = (isWin) ? sprWinCly : sprLoseCly;
        cly.GetComponent<S3UIChild>().Open();
        string fileName = (isWin) ? "audition_win_se" : "audition_lose_se";
        // The sound clip is loaded asynchronously and played in the callback, so it may start
        // after the icon opens.
        SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetObject(fileName, (Object obj) => SingletonMonoBehaviour<AudioSystem.AudioManager>.Instance.PlaySe((AudioClip)obj));
    }

    //連勝数位置補正
    public void UpdateSeriesWinPos() {
        // Counts characters, not the numeric value: "999" keeps the start positions and "1000"
        // moves to the four-digit positions.
        bool isFourDigit = txtSeriesWinCount.text.Length > 3;
        countRect.localPosition = (isFourDigit) ? digit4Pos_WinCount : startPos_WinCount;
        winsRect.localPosition = (isFourDigit) ? digit4Pos_WinsText: startPos_WinsText;
    }

    /// <summary>
    /// Before this yields, every parameter group on both sides slides to its side's gather point
    /// and fades out, then the totals are shown. It then waits dura_TotalUpdate.
    /// </summary>
    public IEnumerator CalcTotal(int ourTotal, int rivTotal) {
        string fileName1 = "scoreup_se";
        AudioSource audioSource = null;
        // audioSource is assigned only when the load callback runs; the delayed StopSe below uses
        // whatever it holds at that moment.
        SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetObject(fileName1, (Object obj) => audioSource = SingletonMonoBehaviour<AudioSystem.AudioManager>.Instance.PlaySe((AudioClip)obj));
        DOVirtual.DelayedCall(dura_TotalMove, () => SingletonMonoBehaviour<AudioSystem.AudioManager>.Instance.StopSe(audioSource));

        string fileName2 = "cutin_se";
        // The cut-in sound is timed to start as the merge ends, dura_TotalMove after the clip
        // finishes loading.
        SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetObject(fileName2, (Object obj) => DOVirtual.DelayedCall(dura_TotalMove, () => SingletonMonoBehaviour<AudioSystem.AudioManager>.Instance.PlaySe((AudioClip)obj)));

        //左
        bool isOurTogather = false;
        for(int i = 0; i < ourParams.Length; i++) {
            CanvasGroup cGroup = ourParams[i];
            RectTransform rect = ourParams[i].GetComponent<RectTransform>();
            Vector3 startPos = rect.localPosition;
            rect.DOLocalMoveX(ourTogatherPos.localPosition.x, dura_TotalMove);
            // On completion each group is hidden, and its position and alpha are restored so that
            // InitTotalDisp can show it unchanged next match. Every completion rewrites the same
            // total text.
            cGroup.DOFade(0.0f, dura_TotalMove).OnComplete(() => {
                isOurTogather = true;
                rect.gameObject.SetActive(false);
                rect.localPosition = startPos;
                cGroup.alpha = 1.0f;
                ourTotalTxt.text = string.Format("{0:#,##0}", ourTotal);
                ourTotalParent.SetActive(true);
                ourTotalPar.SetActive(true);
            });
        }

        bool isRivTogather = false;
        //右
        for(int i = 0; i < rivParams.Length; i++) {
            CanvasGroup cGroup = rivParams[i];
            RectTransform rect = rivParams[i].GetComponent<RectTransform>();
            Vector3 startPos = rect.localPosition;
            rect.DOLocalMoveX(rivTogatherPos.localPosition.x, dura_TotalMove);
            cGroup.DOFade(0.0f, dura_TotalMove).OnComplete(() => {
                isRivTogather = true;
                rect.gameObject.SetActive(false);
                rect.localPosition = startPos;
                cGroup.alpha = 1.0f;
                rivTotalTxt.text = string.Format("{0:#,##0}", rivTotal);
                rivTotalParent.SetActive(true);
                rivTotalPar.SetActive(true);
            });
        }

        // Each side's flag is set only from an OnComplete callback, so each side needs at least
        // one group for this wait to end.
        yield return new WaitUntil(() => isOurTogather && isRivTogather);
        yield return new WaitForSeconds(dura_TotalUpdate);
        yield return null;
    }

    /// <summary>
    /// Refreshes only our side's total, for example after a later bonus, with the same delayed
    /// cut-in sound as CalcTotal.
    /// </summary>
    public IEnumerator UpdateTotal(int ourTotal) {
        string fileName2 = "cutin_se";
        SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetObject(fileName2, (Object obj) => DOVirtual.DelayedCall(dura_TotalMove, () => SingletonMonoBehaviour<AudioSystem.AudioManager>.Instance.PlaySe((AudioClip)obj)));

        // Turning it off and then on makes it go through its enable step again, so whatever runs
        // on activation starts over.
        ourTotalPar.SetActive(false);
        ourTotalPar.SetActive(true);
        // Plain ToString writes 12345 without grouping, unlike the "#,##0" format used in
        // CalcTotal.
        ourTotalTxt.text = ourTotal.ToString();

        yield return new WaitForSeconds(dura_TotalUpdate);
    }

    /// <summary>
    /// Reverses the final state of CalcTotal: the individual rows are shown and both total
    /// containers are hidden.
    /// </summary>
    private void InitTotalDisp() {
        for (int i = 0; i < ourParams.Length; i++) {
            ourParams[i].gameObject.SetActive(true);
        }
        ourTotalParent.SetActive(false);
        for (int i = 0; i < rivParams.Length; i++) {
            rivParams[i].gameObject.SetActive(true);
        }
        rivTotalParent.SetActive(false);
    }
}
