/*
 * Plays the result sequence after one audition match and then hides itself. WindowFlow is the
 * entry coroutine: it activates the object, caches the AuditionSceneManager instance, resets state
 * through Init, reads the current match's matchEvalCode to decide win or loss, updates the battle
 * window icon and the series tally, and runs WinCo or LoseCo to the end before deactivating. Each
 * branch loads and plays a voice, then waits on isSkipWinWin, which the voice's end callback or
 * outside code sets. WinCo adds ExtraWinCo for eval codes above 1, and LoseCo ends the winning
 * series.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using AudioSystem;
using UniRx;
using V2Load;

public class AuditionWinOrLoseWindow : MonoBehaviour
{
    /// <summary>
    /// Cached at the start of each WindowFlow. WinCo, ExtraWinCo and LoseCo read
    /// ourMember[matchNum] through it, so WindowFlow must run before them.
    /// </summary>
    AuditionSceneManager manager;

    [SerializeField]
    S3Audition.WinEffect winEffect;
    [SerializeField]
    Button skipBtn;

    [Header("〇勝ち")]
    [SerializeField]
    S3UIChild win_curtain;
    [SerializeField]
    S3UIChild win_obi;
    AudioSource winAudio;
    /// <summary>
    /// Gate for both voice waits. It is set by the voice-finished callbacks while skipBtn is shown,
    /// and it is public so other code can set it to skip ahead. Init clears it, and so does the
    /// code after each wait.
    /// </summary>
    public bool isSkipWinWin { get; set; }

    [Header("〇特殊勝利演出")]
    [SerializeField]
    float wait_extraWin;
    [SerializeField]
    float duration_extraWin;
    [SerializeField]
    float wait_playSe;
    [SerializeField]
    S3UIChild win_reverseCurtain;
    [SerializeField]
    AuditionEstimationAnimator excellent;
    [SerializeField]
    AuditionEstimationAnimator fantastic;
    [SerializeField]
    BrilliantAnimator brilliant;

    [Header("〇負け")]
    AudioSource loseAudio;

    public IEnumerator WindowFlow()
    {
        gameObject.SetActive(true);
        manager = AuditionSceneManager.Instance;
        Init();

        // Any positive eval code counts as a win, and 0 or below is a loss. Values 2 to 4 also
        // select a special win effect in ExtraWinCo.
        bool isWin = (manager.ourMember[manager.matchNum].matchEvalCode > 0);

        AuditionSceneManager.Instance.buttleWindow.SetWinLoseIcon(isWin);

        AuditionSceneManager.Instance.UpdateSeriesVictory(isWin, false);


        if (isWin)
        {
            yield return StartCoroutine(WinCo());
        }
        else
        {
            yield return StartCoroutine(LoseCo());
        }

        gameObject.SetActive(false);
        yield return null;
    }

    void Init()
    {
        // フラグ初期化
        win_reverseCurtain.gameObject.SetActive(false);
        isSkipWinWin = false;
        skipBtn.gameObject.SetActive(true);

        // 全コルーチン停止
        StopCoroutine(WinCo());
        StopCoroutine(ExtraWinCo());
        StopCoroutine(LoseCo());
    }

    IEnumerator WinCo()
    {
        // 味方側超カッコイイライトの準備
        winEffect.PlayLeftWin();

        // 味方側のボイス再生
        int ourCharaId = manager.ourMember[manager.matchNum].charaId;
        string ourWinVoiceFile = AudioManager.GetVoiceFileName(540, ourCharaId, 1);

        V2ResourceManager.Instance.GetObject(ourWinVoiceFile, (obj) => 
        {
            winAudio = AudioManager.Instance.PlayVoice((AudioClip)obj, () =>
            {
                // Finishing the voice releases the wait only while skipBtn is still shown.
                if (skipBtn.gameObject.activeSelf)
                {
                    isSkipWinWin = true;
                }
            });
        });
        


        // Polled every frame. The voice is loaded through a callback, so this wait also covers the
        // load time.
        yield return new WaitUntil(()=>isSkipWinWin);

        // Cleared so that a later wait on the same flag starts closed.
        isSkipWinWin = false;

        AudioManager.Instance.StopVoice(winAudio);

        // 連勝中＝特殊勝利演出有り
        int evalCode = manager.ourMember[manager.matchNum].matchEvalCode;
        // Example: matchEvalCode 3 sets isExtraWin, and ExtraWinCo then plays the fantastic
        // effect.
        bool isExtraWin = (evalCode > 1) ? true : false;

        if (isExtraWin)
        {
            // 特殊勝利演出（超カッコよくするやーつ）
            yield return StartCoroutine(ExtraWinCo());

            // Runs after ExtraWinCo has finished, so the reversed curtain opened there closes
            // before the normal curtain.
            win_reverseCurtain.Close();
        }
        
        // カーテン戻す
        win_curtain.Close();

        yield return null;
    }

    IEnumerator ExtraWinCo()
    {
        // Re-reads the code itself, so the body is skipped for a code of 1 or less.
        int evalCode = manager.ourMember[manager.matchNum].matchEvalCode;

        // 連勝中＝特殊勝利演出有り
        bool isExtraWin = (evalCode > 1) ? true : false;

        if (isExtraWin)
        {
            // 反転カーテン
            StartCoroutine(win_reverseCurtain.OpenCoroutine());

            yield return new WaitForSeconds(wait_extraWin);

            // Excellent 文字
            string seFileName = string.Empty;
            switch (evalCode)
            {
                case 2:
                    excellent.PlaySequence();
                    seFileName = "audition_excellent_se";
                    break;
                case 3:
                    fantastic.PlaySequence();
                    seFileName = "audition_fantastic_se";
                    break;
                case 4:
                    brilliant.PlaySequence();
                    seFileName = "audition_brillant_se";
                    break;
                default:
                    Debug.LogError("勝利演出番号がおかしい");
                    break;
            }

            // SE
            StartCoroutine(PlaySe(seFileName));

            // PlaySe runs alongside this wait, so its sound starts wait_playSe seconds into this
            // duration.
            yield return new WaitForSeconds(duration_extraWin);
        }

        yield return null;
    }

    IEnumerator PlaySe(string fileName)
    {
        yield return new WaitForSeconds(wait_playSe);

        V2ResourceManager.Instance.GetObject(fileName, (obj) =>
        {
            AudioManager.Instance.PlaySe((AudioClip)obj);
        });
    }

    IEnumerator LoseCo()
    {
        // 敵側超カッコイイライトの準備
        winEffect.PlayRightWin();

        // 敵側のボイス再生
        int ourCharaId = manager.ourMember[manager.matchNum].charaId;
        string ourLoseVoiceFile = AudioManager.GetVoiceFileName(541, ourCharaId, 1);

        V2ResourceManager.Instance.GetObject(ourLoseVoiceFile, (obj) =>
        {
            loseAudio = AudioManager.Instance.PlayVoice((AudioClip)obj, () =>
            {
                if(skipBtn.gameObject.activeSelf)
                {
                    isSkipWinWin = true;
                }
            });
        });

        yield return new WaitUntil(() => isSkipWinWin);

        isSkipWinWin = false;

        AudioManager.Instance.StopVoice(loseAudio);

        // Hidden after the loss wait, so a voice callback that fires later cannot set the flag
        // again.
        skipBtn.gameObject.SetActive(false);

        Debug.LogError("連勝終わり！：");
        // Ends the series after a loss; UpdateSeriesVictory has already received the result in
        // WindowFlow.
        manager.EndSeriesWin();

        yield return null;
    }


}
