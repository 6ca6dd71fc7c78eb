/*
 * Animates a result screen. Heart gauges fill in 1000-point segments for the intimacy gained, and
 * three stat gauges fill while their numbers count up and then flash. StartAnimation is the entry
 * point. AddIntimacy and MoveHeart call each other through tween completion callbacks, one segment
 * per round.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using UniRx;

public class PresentResultAnimation : MonoBehaviour
{
    public Image[] HeartGage;
    public Image[] HeartGageMax;
    public GameObject[] Heart;
    public Image VoiceGage, ActGage, SenseGage;
    public Text VoiceText, ActText, SenseText;
    private int animatedVoice, animatedAct, animatedSense;
    float voiceAnimationSpan, actAnimationSpan, senseAnimationSpan;
    Sequence heartseq, heartsizeseq, voiceseq, actseq,senseseq,voicetextseq,acttextseq,sensetextseq;
    private Color DefaultColorPink = new Color (1f, 111f / 255f, 160f / 255f, 1f);
    /// <summary>
    /// param holds three triples of max, before and after: indices 0–2, 3–5 and 6–8. A stat
    /// animates only when after exceeds before. The gauge fills to after/max, and the text counts
    /// from before to after over (after−before)*2/max seconds; e.g. max 1000 going from 200 to 500
    /// takes 0.6 s.
    /// </summary>
    public void StartAnimation (int intimacybefore, int intimacyafter, int[] param) {
        Debug.Log ("endanimation:" + intimacybefore + ":" + intimacyafter + ":" + param[3] + ":" + param[4] + ":" + param[5]);
        if (intimacyafter > intimacybefore) {
            AddIntimacy (intimacyafter - intimacybefore, intimacybefore);
        }
        if (param[2] - param[1] > 0) {
            voiceAnimationSpan = ((float) param[2] - (float) param[1]) * 2 / (float) param[0];
            animatedVoice = 0;
            voiceseq = DOTween.Sequence ();
            voiceseq.Append (VoiceGage.DOFillAmount ((float) param[2] / (float) param[0], voiceAnimationSpan));
            DOTween.To (() => animatedVoice, n => animatedVoice = n, (param[2] - param[1]), voiceAnimationSpan).OnUpdate (() => { VoiceText.text = (param[1] + animatedVoice).ToString (); }).OnComplete (() => {FlashVoiceText();});
        }
        if (param[5] - param[4] > 0) {
            actAnimationSpan = ((float) param[5] - (float) param[4]) * 2 / (float) param[3];
            animatedAct = 0;
            actseq = DOTween.Sequence ();
            actseq.Append (ActGage.DOFillAmount ((float) param[5] / (float) param[3], actAnimationSpan));
            DOTween.To (() => animatedAct, n => animatedAct = n, (param[5] - param[4]), actAnimationSpan).OnUpdate (() => { ActText.text = (param[4] + animatedAct).ToString (); }).OnComplete (() => {FlashActText();});
        }
        if (param[8] - param[7] > 0) {
            senseAnimationSpan = ((float) param[8] - (float) param[7]) * 2 / (float) param[6];
            animatedSense = 0;
            senseseq = DOTween.Sequence ();
            senseseq.Append (SenseGage.DOFillAmount ((float) param[8] / (float) param[6], senseAnimationSpan));
            DOTween.To (() => animatedSense, n => animatedSense = n, (param[8] - param[7]), senseAnimationSpan).OnUpdate (() => { SenseText.text = (param[7] + animatedSense).ToString (); }).OnComplete (() => {FlashSenseText();});
        }
    }
    /// <summary>
    /// Fills the segment HeartGage[startintimacy/1000] at 2000 points per second, capped at that
    /// segment's end, then passes the rest to MoveHeart. E.g. start 1800, add 500: 800+500 exceeds
    /// 1000, so addnum is 200, gauge 1 fills to 1.0 in 0.1 s, and MoveHeart(300, 2000) follows.
    /// </summary>
    void AddIntimacy (int addition, int startintimacy) {
        int addnum = (addition + startintimacy % 1000 > 1000) ? (1000 - startintimacy % 1000) : addition;
        float anispan = ((float) addnum) / 2000;
        heartseq = DOTween.Sequence ();
        heartseq.Append (HeartGage[startintimacy / 1000].DOFillAmount ((float) (addnum + startintimacy % 1000) / 1000, anispan));
        heartseq.OnComplete (() => MoveHeart (addition - addnum, startintimacy + addnum));
    }
    /// <summary>
    /// At an exact multiple of 1000 the filled segment switches to its full image and its heart
    /// pulses to 1.3× and back over 0.4 s. Any remainder fills the next segment; e.g. 300 starting
    /// from 2000 fills gauge 2 to 0.3.
    /// </summary>
    void MoveHeart (int remains, int endintimacy) {
        if (endintimacy % 1000 == 0) {
            HeartGage[endintimacy / 1000 - 1].fillAmount = 0;
            HeartGageMax[endintimacy / 1000 - 1].fillAmount = 1;
            heartsizeseq = DOTween.Sequence ();
            heartsizeseq.Append (Heart[endintimacy / 1000 - 1].transform.DOScale (Vector3.one * 1.3f, 0.2f));
            heartsizeseq.Append (Heart[endintimacy / 1000 - 1].transform.DOScale (Vector3.one, 0.2f));
        }
        if (remains > 0) {
            AddIntimacy (remains, endintimacy);
        }
    }
    /// <summary>
    /// Goes yellow over 0.1 s, holds for 0.1 s, then returns to the default pink over 0.1 s; the
    /// act and sense versions do the same.
    /// </summary>
    void FlashVoiceText () {
        voicetextseq = DOTween.Sequence();
        voicetextseq.Append(VoiceText.DOColor(Color.yellow, 0.1f));
        voicetextseq.Append(VoiceText.DOColor(DefaultColorPink, 0.1f).SetDelay(0.1f));
    }
    void FlashActText () {
        acttextseq = DOTween.Sequence();
        acttextseq.Append(ActText.DOColor(Color.yellow, 0.1f));
        acttextseq.Append(ActText.DOColor(DefaultColorPink, 0.1f).SetDelay(0.1f));
    }
    void FlashSenseText () {
        sensetextseq = DOTween.Sequence();
        sensetextseq.Append(SenseText.DOColor(Color.yellow, 0.1f));
        sensetextseq.Append(SenseText.DOColor(DefaultColorPink, 0.1f).SetDelay(0.1f));
    }

}
