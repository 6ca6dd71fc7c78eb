/*
 * Plays the full-screen presentation for a perfect series win. WindowFlow hides the main audition
 * canvas and, unless the manager's final rounded-down series-victory count exceeds 4, ends the
 * series and stops. Otherwise it loads every member's cut-in sprite and waits for the load
 * callback. It then puts the first five sprites on the cards and opens the curtain and each card
 * in turn with a sound. Next it expands the white frame, plays the lead member's voice and the
 * perfect effect, and waits for the manager's win-background coroutine before fading and closing.
 * StartPerfect activates the object and runs WindowFlow on it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using V2Load;
using AudioSystem;

public class AuditionPerfectWindow : fentaNor.SingletonMonoBehaviour<AuditionPerfectWindow>
{
    [SerializeField]
    private float dura_seriesVictore;                  // 連勝演出経由のときの、登場演出時間
    [SerializeField]
    private float dura_notSeriesVictore;               // 通常の、Perfect枠登場演出時間
    [SerializeField]
    private GameObject mainCanvas;                     // オーディションメインキャンバス
    [SerializeField]
    private S3UIChild skipBg;                          // スキップ可能のシールド
    [SerializeField]
    private S3UIChild curtain;                         // カーテン
    [SerializeField]
    private S3UIChild card1;                           // カード１
    [SerializeField]
    private S3UIChild card2;                           // カード２
    [SerializeField]
    private S3UIChild card3;                           // カード３
    [SerializeField]
    private S3UIChild card4;                           // カード４
    [SerializeField]
    private S3UIChild card5;                           // カード５
    [SerializeField]
    private RectTransform whiteFrame;                  // 白枠
    /// <summary>
    /// This and the other wait_ fields are seconds handed to WaitForSeconds in WindowFlow, so each
    /// one delays every later step of the presentation by its value.
    /// </summary>
    [SerializeField]
    private float wait_WhiteFrame;                     // 白枠が出るまでの時間
    /// <summary>
    /// Also reused in WindowFlow as the duration of the white background's fade-out.
    /// </summary>
    [SerializeField]
    private float dura_whiteFrame;                     // 白枠が広がる演出時間
    [SerializeField]
    private float wait_WhiteFrameClose;                // 白枠が消え終わりそうな時間
    [SerializeField]
    private float wait_EffectStart;                    // パーフェクトの文字が始める時間
    [SerializeField]
    private AuditionPerfectEffecter perfectEffecter;   // パーフェクトの文字
    [SerializeField]
    private CanvasGroup whiteBase;                     // 白背景
    [SerializeField]
    private float wait_Close;                          // 演出終わるまでの時間

    // 連勝終わり
    public IEnumerator WindowFlow(bool isSeriesVictore)
    {
        var manager = AuditionSceneManager.Instance;
        gameObject.SetActive(true);
        mainCanvas.SetActive(false);                                                  // メインキャンバスを裏に回す

        // The count must be 5 or more; with a count of 4 or less the cards and effects are never
        // set up and the series is closed through EndSeriesWin.
        bool isPerfect = manager.GetRoundDownSeriesVictory_final() > 4;                // プレイデータ取得→Perfect勝利フラグ取得

        // Perfect演出じゃなかったらここで終了
        if (!isPerfect)
        {
            Debug.LogError("だれか負けたので連勝終わり！：");
            manager.EndSeriesWin();
            yield break;
        }
        manager.SetSeriesWinEff();

        // メンバーの画像名を取得してすべて読み込む
        var necessarySprites_name = new System.Collections.Generic.List<string>();
        // Names are collected for every member, but only indices 0 to 4 are later assigned to
        // cards, so ourMember needs at least five entries here.
        var iconNameCards = new string[manager.ourMember.Length];
        for (var a = 0; a < manager.ourMember.Length; a++)
        {
            iconNameCards[a] = manager.ourMember[a].fileName_CutIn;
            necessarySprites_name.Add(iconNameCards[a]);
        }

        // Set from the load callback; WaitUntil below polls it once per frame, so the card sprites
        // are read only after loading has reported completion.
        bool isFinishDL = false;
        V2ResourceManager.Instance.LoadAllSpritesbyList(0, necessarySprites_name, () => { isFinishDL = true; }, false, false);

        // ダウンロード終わるまでstop
        yield return new WaitUntil(() => isFinishDL);
       


        // カードの画像を入れ替える
        card1.GetComponent<Image>().sprite = V2ResourceManager.Instance.GetSprite(iconNameCards[0]);
        card2.GetComponent<Image>().sprite = V2ResourceManager.Instance.GetSprite(iconNameCards[1]);
        card3.GetComponent<Image>().sprite = V2ResourceManager.Instance.GetSprite(iconNameCards[2]);
        card4.GetComponent<Image>().sprite = V2ResourceManager.Instance.GetSprite(iconNameCards[3]);
        card5.GetComponent<Image>().sprite = V2ResourceManager.Instance.GetSprite(iconNameCards[4]);

        // カーテン開き
        yield return curtain.OpenCoroutine();

        PlaySe("inout_se");
        // Each OpenCoroutine is awaited, so the cards open strictly one after another; the sound
        // before each is requested by name and plays whenever its clip callback runs.
        yield return card1.OpenCoroutine();   // カードを順に開く
        PlaySe("inout_se");
        yield return card2.OpenCoroutine();
        PlaySe("inout_se");
        yield return card3.OpenCoroutine();
        PlaySe("inout_se");
        yield return card4.OpenCoroutine();
        PlaySe("inout_se");
        yield return card5.OpenCoroutine();

        yield return new WaitForSeconds(wait_WhiteFrame);                    // 白枠が展開される時間

        // Not awaited: the frame keeps growing while the voice, sound and wait_EffectStart delay
        // below proceed.
        EnlargeRect(whiteFrame, 20f, dura_whiteFrame);                        // 白枠の拡大演出
        // The voice always uses the first member's character ID.
        var ourCharaId = manager.ourMember[0].charaId;                                                    // パーフェクトボイス
        string perfectVoiceFile = AudioManager.GetVoiceFileName(550,ourCharaId, 1);                      //シーン番号、キャラID、カットイン確定演出番号
        
        // The voice is played inside the load callback rather than waited for here, so the flow
        // continues immediately.
        V2ResourceManager.Instance.GetObject(perfectVoiceFile, (UnityEngine.Object obj) => { AudioManager.Instance.PlayVoice((AudioClip)obj, () => { }); });
        PlaySe("audition_perfect_se");

        yield return new WaitForSeconds(wait_EffectStart);                   // パーフェクト演出が始まる時間
        perfectEffecter.PlaySequence();                                       // パーフェクト演出

        // Unlike the effecter and the white frame, this step is awaited, so the closing timers
        // start only after the win background has finished.
        yield return StartCoroutine(AuditionSceneManager.Instance.StartSeriesWinEff());     // 勝利背景表示

        yield return new WaitForSeconds(wait_WhiteFrameClose);               // 白枠が消え終わる時間
        // The fade is not awaited; wait_Close below decides how long it runs before the curtain
        // closes.
        whiteBase.DOFade(0f, dura_whiteFrame);                                // 白背景

        yield return new WaitForSeconds(wait_Close);                         // 演出が終わり切るまでの時間

        yield return curtain.CloseCoroutine();                                 // カーテンも閉まり切ったら
        gameObject.SetActive(false);                                            // コイツも消す
        yield return null;
    }

    private void PlaySe(string fileName)
    {
        // The sound plays when V2ResourceManager hands over the clip, and nothing waits for it.
        V2ResourceManager.Instance.GetObject(fileName, (UnityEngine.Object obj) => { AudioManager.Instance.PlaySe((AudioClip)obj); });
    }

    private void EnlargeRect(RectTransform rect, float rate, float duration)
    {
        // A zero-length tween snaps the rect to zero scale first; only in its completion callback
        // is the object shown and grown to rate times unit scale, so rate 20 reaches a 20x scale
        // after duration seconds.
        rect.DOScale(Vector3.zero, 0f).OnComplete(() =>
            {
                rect.gameObject.SetActive(true);
                var variSize = Vector3.one * rate;
                rect.DOScale(variSize, duration);
            }
        );
    }

    public void StartPerfect()
    {
        gameObject.SetActive(true);
        // Activation comes first because Unity cannot start a coroutine on an inactive object.
        StartCoroutine(WindowFlow(true));
    }
}
