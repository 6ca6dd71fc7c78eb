/*
 * Runs the audition result screen as a chain of coroutines that WindowFlow awaits in order: shared
 * backgrounds, BGM and fever icons, then the member panels, result panel one and result panel two.
 * WindowFlow also caches TotalDataManager's TakeData, which both result panels read, so they
 * depend on it running first. Panel one animates the player rank bar, shows piece totals and
 * builds merged reward items. Panel two shows series wins plus unit, league and class progress.
 * Each panel ends by waiting until its public skip flag becomes true. Each AuditionResultMember
 * reads the public sprite fields.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections.Generic;
using DG.Tweening;
using V2Load;
using Effect;
using Data;
using AudioSystem;

public class AuditionResult : MonoBehaviour
{
    [SerializeField]
    private AuditionResultMember[] member;                  // アタシたちのステータス
    [SerializeField]
    private float wait_nextMemberInit;                      // 次のメンバーを初期化する時間
    private TotalDataTake takeData;                         // 戦歴

    [Header("〇リザルト共通部分")]
    [SerializeField]
    private S3UIChild bg2;                                  // 背景２（下層）
    [SerializeField]
    private S3UIChild bg3;                                  // 背景３（上層）
    /// <summary>
    /// Indexed by member slot in AuditionResultMember, so each array needs an entry for every
    /// member panel.
    /// </summary>
    public Sprite[] sprTakeN_win;
    public Sprite[] sprTakeN_lose;
    public Sprite sprMemberFrame_win;
    public Sprite sprMemberFrame_lose;
    /// <summary>
    /// Indexed by match evaluation code minus 2 in AuditionResultMember, so code 2 uses entry 0.
    /// </summary>
    public Sprite[] sprExtraWin;

    [SerializeField]
    private GameObject pnlResult1;                          // 表示系統.リザルトパネル1（メンバー）

    [SerializeField]
    private Text txtUserRank;                               // プレイヤーのランク
    [SerializeField]
    private Text txtObtainPiece;                          // 獲得したピース
    [SerializeField]
    private Text txtGetPiece;                               // 獲得したピースの増加分
    [SerializeField]
    private AuditionDropItem dropItemPrefab;                // 共通報酬のプレハブ
    [SerializeField]
    private Button skipBtn_Member;                          // 思い出パート用のスキップボタン

    [SerializeField]
    private Image rankBar;                                  // プレイヤーのランク経験値バー
    [SerializeField]
    private GameObject rankUpParent;                        // マスターランクの表示系統
    [SerializeField]
    private RankUpWinEffect rankUpWinEffect;                // マスターランクの表示用プレハブ

    [SerializeField] private Button skipBtn_Result2;                 // リザルト２パートのスキップ

    [SerializeField] private GameObject pnlResult2;      // リザルトパネル２(ゲーム報酬)
    [SerializeField] private GameObject seriesCountObj;  // 連勝おめ
    [SerializeField] private Text txtSeriesCount;        // 連勝おめ
    /// <summary>
    /// Seconds for a full empty-to-full sweep of the rank bar; partial moves take that time scaled
    /// by the distance, so 0.4 s over half the bar is 0.2 s.
    /// </summary>
    [SerializeField] private float dura_moveZeroToOne = 0.4f;   // ゲージがゼロまで戻る＆ゼロから増える秒数
    [SerializeField] private Image imgLeagueIcon;        // リーグアイコン
    [SerializeField] private Image imgUnitLogo;          // ユニットロゴ
    [SerializeField] private Text txtUnitRank;           // ユニットランク
    [SerializeField] private Text txtUnitExp;            // ユニット経験値
    [SerializeField] private Text txtUpUnitExp;          // ユニット経験値の増加分
    [SerializeField] private Image imgUnitExpRate;       // ユニット経験値の割合
    [SerializeField] private Image imgClassIcon;         // クラスのアイコン
    [SerializeField] private Image imgClassExpRate;      // クラスポイントの割合
    [SerializeField] private Text txtClassExp;           // クラスポイント
    [SerializeField] private Text txtUpClassExp;         // クラスポイントの増加分
    [SerializeField] private Text feverRemainTime;       // フィーバーの残り時間
    [SerializeField] private GameObject iconSteady;      // スティーディのアイコン
    [SerializeField] private GameObject iconGroovy;      // グルーヴィのアイコン
    [SerializeField] private GameObject iconEuphoria;    // ユーフォリアのアイコン

    [SerializeField] private Image imgTakara;            // 宝箱画像
    /// <summary>
    /// Indexed directly by the rival's drop group code in Result1Flow.
    /// </summary>
    [SerializeField] private Sprite[] sprTakara;         // 宝箱スプライト

    public bool skipResult { get; set; }

    public bool isResultTime { get; set; }

    public IEnumerator WindowFlow()
    {
        gameObject.SetActive(true);
        takeData = TotalDataManager.Instance.TakeData;
        isResultTime = true;

        // Each step is awaited, so a panel starts only after the previous one has finished,
        // including its wait on a skip flag.
        yield return StartCoroutine(CommonFlow());
        yield return StartCoroutine(MemberFlow());                                          // メンバー情報
        yield return StartCoroutine(Result1Flow());                                         // リザルト1（メンバー情報＋贈る人）
        yield return StartCoroutine(Result2Flow());                                         // リザルト2（プレイヤー情報）
        yield return null;
    }

    private IEnumerator CommonFlow()
    {
        bg2.Open();
        bg3.Open();
        AuditionSceneManager.Instance.StartBGM("result_bgm");
        SetExtraWinIcon();
        yield return null;
    }

    // ----------------------------------------------------------------------------
    // 思い出
    // ----------------------------------------------------------------------------

    private IEnumerator MemberFlow()
    {

        for (int i = 0; i < member.Length; i++)
        {
            member[i].Initialize(i);
            // The wait also runs after the last member, which delays result panel one by the same
            // amount.
            yield return new WaitForSeconds(wait_nextMemberInit);                       // 最初の生成は、各人ではやらない
        }
        yield return null;
    }

    /// <summary>
    /// Setting this to true ends result panel one; Result1Flow clears it both before and after
    /// waiting, so an earlier press does not skip ahead.
    /// </summary>
    public bool skip_Member { get; set; }

    // ----------------------------------------------------------------------------
    // リザルト１（プレイヤー情報）
    // ----------------------------------------------------------------------------
    private IEnumerator Result1Flow()
    {
        AuditionSceneManager manager = AuditionSceneManager.Instance;

        int preRank = manager.preApi_UserRank;                                                                       // プレイヤーランク 
        float preRate = manager.preApi_UserRankRate;                                                                 // プレイヤーランクの％
        int aftRank = manager.aftApi_UserRank;                                                                       // 終了後のプレイヤーランク
        float aftRate = manager.aftApi_UserRankRate;                                                                 // 終了後のプレイヤーランクの％
        txtUserRank.text = preRank.ToString();
        // Started without waiting, so the bar animates while the pieces and rewards below are
        // filled in; OpenRankUp runs after the bar's first fill.
        StartCoroutine(MoveRankBar(preRate, aftRate, aftRank - preRank, () => { OpenRankUp(preRank, aftRank, txtUserRank); }));

        // The format adds thousands separators, so 12345 is shown as 12,345; the next line shows
        // the gain as the after total minus the before total.
        txtObtainPiece.text = string.Format("{0:#,##0}", manager.aftApi_ObtainPiece);                                                                      //フォーマットで文字を表す
        txtGetPiece.text = "+" + string.Format("{0:#,##0}", (manager.aftApi_ObtainPiece - manager.preApi_ObtainPiece));

        var fileName = "item_open_se";               
        V2ResourceManager.Instance.GetObject(fileName, (Object obj) => { AudioManager.Instance.PlaySe((AudioClip)obj); });

        // 選んだ相手により、報酬が変わる
        var rivalNo = AuditionDataManager.Instance.Rivals.Keys.First();   // 結果（g2EndAPI）の相手：再開時は設定が残っていない
        var dropGroupCode = AuditionDataManager.Instance.Rivals[rivalNo].GetRivalGroupCode();     // 報酬グループ
        Debug.Log("rivalNo：" + rivalNo + ", dropGroupCode:" + dropGroupCode);

        Debug.Log("あああああああああ");
        imgTakara.sprite = sprTakara[dropGroupCode];            // 宝箱スプライトの変更

        var changedItemList = new Dictionary<string, AuditionGetItem>();
        Debug.Log("AuditionDataManager.Instance.ResultDropGroups.Count:" + AuditionDataManager.Instance.ResultDropGroups.Count);
        // The lookup uses i + 1, so groups are expected under indices 1 through Count.
        for (int i = 0; i < AuditionDataManager.Instance.ResultDropGroups.Count; i++)
        {
            var data = AuditionDataManager.Instance.ResultDropGroups[i + 1];
            var dropGroupId = data.GroupID;                                                                              // 報酬の種類
            Debug.Log("dropGroupId:" + dropGroupId);
            var dropCount = data.ResultDropNoList.Count;                                                                 // 報酬の個数
            Debug.Log("dropCount:" + dropCount);
            for (int j = 0; j < dropCount; j++)
            {
                var sequence_no = data.ResultDropNoList[j];
                // Each drop's type, target and count come from the drop table, looked up by the
                // group ID and that sequence number.
                var drop_type_code = takeData.TakeInt("DropTableDataByGroupIDandNo", "DropTypeCode", dropGroupId.ToString(), sequence_no.ToString());
                var tgt_id = takeData.TakeInt("DropTableDataByGroupIDandNo", "TargetID", dropGroupId.ToString(), sequence_no.ToString());
                var count = takeData.TakeInt("DropTableDataByGroupIDandNo", "TargetCount", dropGroupId.ToString(), sequence_no.ToString());

                Debug.Log("dropGroupId:" + dropGroupId + ", sequence_no:" + sequence_no );

                var getItem = new AuditionGetItem();
                getItem.drop_type_code = drop_type_code;
                getItem.tgt_id = tgt_id;
                getItem.count = count;

                // Type code 0 marks a miss and produces no item.
                if (getItem.drop_type_code == 0)
                {
                    Debug.Log("はずれです");
                }
                else
                {
                    // Drops with the same type and target share one key, so their counts are
                    // summed into the first item: two drops of type 3, target 10 with counts 5 and
                    // 2 become one entry with count 7.
                    var key = getItem.drop_type_code + "_" + getItem.tgt_id;
                    if (changedItemList.ContainsKey(key))
                    {
                        changedItemList[key].count += getItem.count;
                    }
                    else
                    {
                        changedItemList.Add(key, getItem);
                    }
                }
            }
        }
        // One reward object is created per merged key; each copies dropItemPrefab and is placed
        // under that object's own parent, with worldPositionStays false so its layout comes from
        // the parent.
        foreach (var pair in changedItemList)
        {
            var go = Instantiate(dropItemPrefab);
            go.transform.SetParent(dropItemPrefab.transform.parent, false);
            go.Initialize(pair.Value);
        }

        pnlResult1.SetActive(true);
        skip_Member = false;
        skipBtn_Member.gameObject.SetActive(true);
        // Blocks until skip_Member is set; the flag is then cleared and the button hidden before
        // panel two starts.
        yield return new WaitUntil(() => skip_Member);
        skip_Member = false;
        skipBtn_Member.gameObject.SetActive(false);
        yield return null;
    }

    // バーのアニメーション演出
    private IEnumerator MoveRankBar(float startRate, float endRate, int rankUpCount, UnityAction callBack_RankUp)
    {
        Debug.Log("startRate：" + startRate);
        Debug.Log("endRate" + endRate);
        Debug.Log("rankUpCount" + rankUpCount);

        var fileName = "scoreup_se";
        AudioSource scoreUpAudio = new AudioSource();
        V2ResourceManager.Instance.GetObject(fileName, (Object obj) => { scoreUpAudio = AudioManager.Instance.PlaySe((AudioClip)obj); });

        rankBar.fillAmount = startRate;
        // One pass per rank gained: each pass fills the bar from its current value to full and
        // then resets it to zero. With startRate 0.3 and 0.4 s per full bar, the first pass takes
        // 0.28 s and later passes 0.4 s. With no rank gain the loop is skipped.
        for (var i = 0; i < rankUpCount; i++)
        {
            var isFinish = false;
            var moveTime = (1f - rankBar.fillAmount) * dura_moveZeroToOne;                      // デフォは0.4秒で動く設定
            DOTween.To(() => rankBar.fillAmount, it => rankBar.fillAmount = it, 1f, moveTime).
                OnComplete(() =>
                {
                    rankBar.fillAmount = 0f;                                                    // バーの最初へ戻す
                    isFinish = true;                                                           // 最後まで行ききった
                });
            yield return new WaitUntil(() => isFinish);
            // Only the first completed fill triggers the rank-up callback, so gaining several
            // ranks still produces one rank-up display.
            if (i == 0)
            {
                // ランクアップしたら
                callBack_RankUp?.Invoke();
            }
        }

        // After the loop the bar runs to endRate from zero, or from startRate if no rank was
        // gained; this tween is not awaited, and its completion stops the score-up sound.
        var moveTime2 = (endRate - rankBar.fillAmount) * dura_moveZeroToOne;                      // デフォは0.4秒で動く設定
        DOTween.To(() => rankBar.fillAmount, it => rankBar.fillAmount = it, endRate, moveTime2)
            .OnComplete(() =>
            {
                AudioManager.Instance.StopSe(scoreUpAudio);
            });

        yield return null;
    }

    // ランクアップの見た目を上書き
    private void OpenRankUp(int preRank, int aftRank, Text txtRank)
    {
        Debug.Log("preRank" + preRank + ", aftRank:" + aftRank);
        txtRank.text = preRank.ToString();
        // Only an actual increase creates the rank-up effect; its completion callback replaces the
        // old rank text with aftRank.
        if (aftRank - preRank > 0)
        {
            // RankUPの文字を用意
            RankUpWinEffect.RankUpInfo rankUpInfo = new RankUpWinEffect.RankUpInfo(preRank, aftRank);
            RankUpWinEffect rankUpObj = Instantiate(rankUpWinEffect);
            rankUpObj.transform.SetParent(rankUpParent.transform, false);
            rankUpObj.GetComponent<RectTransform>().localScale = Vector3.one;
            rankUpObj.Init(
                    rankUpInfo,
                    () =>
                    {
                        txtRank.text = aftRank.ToString();
                    }
            );
        }
    }


    // ----------------------------------------------------------------------------
    // リザルト２（プレイヤー情報）
    // ----------------------------------------------------------------------------

    public bool skip_Result2 { get; set; }

    private IEnumerator Result2Flow()
    {
        int seriesCount = AuditionSceneManager.Instance.GetRoundDownSeriesVictory_final();
        // A count of zero hides the series-win block entirely.
        seriesCountObj.SetActive(seriesCount == 0 ? false : true);
        txtSeriesCount.text = seriesCount.ToString();

        pnlResult1.SetActive(false);
        pnlResult2.SetActive(true);

        // ユニットロゴ
        int episodeID = takeData.TakeInt("AuditionEndInfo", "EpisodeIDOld");
        string unitLogoFileName = "unit_logo_" + episodeID;
        Debug.Log("episodeID" + episodeID);
        Debug.Log("unitLogoFileName" + unitLogoFileName);

        // Each image stays transparent until its sprite loads; the load callback assigns the
        // sprite and makes it opaque, and the league and class icons below follow the same
        // pattern.
        imgUnitLogo.color = Color.clear;
        V2ResourceManager.Instance.GetSprite(unitLogoFileName, (Sprite obj) => { imgUnitLogo.color = Color.white; imgUnitLogo.sprite = obj; });

        // ユニットランク
        int unitRank = takeData.TakeInt("PlayerBasicInfo", "UnitRankInfo", "Rank", episodeID.ToString());
        txtUnitRank.text = unitRank.ToString();

        // ユニット経験値
        int unitExpNow = takeData.TakeInt("PlayerBasicInfo", "UnitRankInfo", "RankExpFromStart", episodeID.ToString());
        int unitExpNext = takeData.TakeInt("PlayerBasicInfo", "UnitRankInfo", "RankExpToEnd", episodeID.ToString());
        txtUnitExp.text = unitExpNow.ToString() + "/" + unitExpNext.ToString();

        int upUnitExp = takeData.TakeInt("AuditionEndInfo", "PlayerUnitExpUp");
        txtUpUnitExp.text = "+" + upUnitExp.ToString();

        // ユニットゲージ
        int unitRankRate = takeData.TakeInt("PlayerBasicInfo", "UnitRankInfo", "RankExpStatus", episodeID.ToString());
        // The status is a percentage, so 45 fills the gauge to 0.45; the class gauge below uses
        // the same scale.
        imgUnitExpRate.fillAmount = (float)unitRankRate / 100f;

        // リーグ名
        int leagueID = takeData.TakeInt("EtudeListStatusInfo", "LeagueID");
        string leagueIconFileName = "audition_league_name_" + leagueID;
        Debug.Log("リーグID：" + leagueID);
        Debug.Log("リーグアイコン名：" + leagueIconFileName);

        imgLeagueIcon.color = Color.clear;
        V2ResourceManager.Instance.GetSprite(leagueIconFileName, (Sprite obj) => { imgLeagueIcon.color = Color.white; imgLeagueIcon.sprite = obj; imgLeagueIcon.gameObject.SetActive(true); });

        // クラスアイコン
        int classNo = takeData.TakeInt("EtudeListStatusInfo", "ClassInfo", "Class");
        string classFileName = "audition_league_icon_" + classNo;
        Debug.Log("クラスNo：" + classFileName);
        Debug.Log("classFileName" + classFileName);

        imgClassIcon.color = Color.clear;
        V2ResourceManager.Instance.GetSprite(classFileName, (Sprite obj) => { imgClassIcon.color = Color.white; imgClassIcon.sprite = obj; });

        // クラスポイントゲージ
        int classExpRate = takeData.TakeInt("AuditionEndInfo", "NewClassInfo", "ClassPointStatus");
        imgClassExpRate.fillAmount = (float)classExpRate / 100f;

        // クラスポイント
        int classPointNewNow = takeData.TakeInt("AuditionEndInfo", "NewClassInfo", "ClassPointFromStart");
        int classPointNewToEnd = takeData.TakeInt("AuditionEndInfo", "NewClassInfo", "ClassPointToEnd");
        txtClassExp.text = classPointNewNow + "/" + classPointNewToEnd;

        int classPointOldTotal = takeData.TakeInt("AuditionEndInfo", "LeaguePointOld");
        int classPointNewTotal = takeData.TakeInt("AuditionEndInfo", "LeaguePointNew");
        // The gain shown is total league points after minus before, not taken from the class point
        // values on the line above.
        txtUpClassExp.text = "+" + (classPointNewTotal - classPointOldTotal);

        // チュートリアル
        yield return StartCoroutine(AuditionSceneManager.Instance.Check_Result_Tutorial());

        // Cleared before and after the wait, like skip_Member, so only a press during this panel
        // ends it.
        skip_Result2 = false;
        skipBtn_Result2.gameObject.SetActive(true);
        yield return new WaitUntil(() => skip_Result2);
        skip_Result2 = false;
        skipBtn_Result2.gameObject.SetActive(false);

        yield break;
    }

    // フィーバー状態のアイコン更新
    private void SetExtraWinIcon()
    {
        // Codes 1 to 3 each show exactly one fever icon, and code 0 hides the remaining-time text;
        // the text is passed to AddCountDownText in every case.
        int feverCode = AuditionSceneManager.Instance.feverStatusCode;
        iconSteady.SetActive(feverCode == 1);
        iconGroovy.SetActive(feverCode == 2);
        iconEuphoria.SetActive(feverCode == 3);
        feverRemainTime.gameObject.SetActive(feverCode == 0 ? false : true);
        AuditionSceneManager.Instance.AddCountDownText(feverRemainTime);
    }
}
