/*
 * Plays the lesson result animation. Each of five number labels counts up from its before value to
 * its after value over one second, then flashes yellow and returns to pink. A newly gained heart
 * frame pops in and may trigger an UP marker, and the jewel at index cvcount pops in.
 * StartAnimation is the only entry point, and each part runs only when its after value is higher
 * than its before value. Each sequence is kept in a field, and the one-second count tweens are
 * fired without being stored.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class CVLessonResultAnimation : MonoBehaviour
{
    public Text ctText;
    public Text SkillText;
    public Text VoiceText;
    public Text ActText;
    public Text SenseText;
    int animatedct;
    int animatedSkill;
    int animatedVoice;
    int animatedAct;
    int animatedSense;
    public GameObject UP;
    public GameObject[] HeartFrames;
    public GameObject[] Jewels;
    /// <summary>
    /// The colour each label returns to after its yellow flash, so labels are expected to start out
    /// this pink.
    /// </summary>
    private Color DefaultColorPink = new Color(1, 111 / 255f, 160 / 255f, 1);
    private const float animationSpan = 1f;
    Sequence heartseq;
    Sequence upseq;
    Sequence ctseq;
    Sequence skillseq;
    Sequence voiceseq;
    Sequence actseq;
    Sequence senseseq;
    Sequence jewelseq;

    public void StartAnimation(int upperctbefore, int upperctafter, int heartsbefore, int heartsafter, int[] param, int cvcount)
    {
        // When the count did not rise, the label keeps whatever text it already had and no flash
        // is run.
        if (upperctafter > upperctbefore){
            ctText.text = upperctbefore.ToString();
            // The tween counts the gain from zero rather than the absolute value. For example,
            // before 3 and after 7 tweens 0 to 4, and the label shows 3 through 7.
            animatedct = 0;
            DOTween.To(() => animatedct, (n) => animatedct = n, upperctafter - upperctbefore, animationSpan)
                .OnUpdate(() =>
                {
                    ctText.text = (upperctbefore + animatedct).ToString();
                })
            .OnComplete(() =>
            {
                FlashctText();
            });
        }
            
        if (heartsafter > heartsbefore){
            // The frame index is heartsafter minus 2, so heartsafter 3 uses HeartFrames[1].
            // heartsafter must be at least 2, and HeartFrames needs at least heartsafter - 1
            // entries. The frame starts at zero scale so it grows in from nothing.
            HeartFrames[heartsafter - 2].transform.localScale = Vector3.zero;
            HeartFrames[heartsafter - 2].SetActive(true);
            heartseq = DOTween.Sequence();
            heartseq.Append(HeartFrames[heartsafter - 2].transform.DOScale(Vector3.one * 1.2f, 0.8f));
            // Runs after the 0.8 s growth to 1.2 and before the 0.2 s settle to normal size.
            // heartsbefore is passed on as the UP marker's position slot.
            heartseq.AppendCallback(() => ShowUP(cvcount == 4, heartsbefore));
            heartseq.Append(HeartFrames[heartsafter - 2].transform.DOScale(Vector3.one, 0.2f));
        }
            
        // param holds before/after pairs: [0],[1] skill, [2],[3] voice, [4],[5] act and [6],[7]
        // sense. It therefore needs at least eight entries.
        if (param[1] > param[0]){
            SkillText.text = param[0].ToString();
            animatedSkill = 0;
            DOTween.To(() => animatedSkill, (n) => animatedSkill = n, param[1] - param[0], animationSpan)
                .OnUpdate(() =>
                {
                    SkillText.text = (param[0] + animatedSkill).ToString();
                })
            .OnComplete(() =>
            {
                FlashSLText();
            });
        }
        if (param[3] > param[2]){
            VoiceText.text = param[2].ToString();
            animatedVoice = 0;
            DOTween.To(() => animatedVoice, (n) => animatedVoice = n, param[3] - param[2], animationSpan)
                .OnUpdate(() =>
                {
                    VoiceText.text = (param[2] + animatedVoice).ToString();
                })
            .OnComplete(() =>
            {
                FlashVoiceText();
            });
        }
        
        if (param[5] > param[4]){
            ActText.text = param[4].ToString();
            animatedAct = 0;
            DOTween.To(() => animatedAct, (n) => animatedAct = n, param[5] - param[4], animationSpan)
                .OnUpdate(() =>
                {
                    ActText.text = (param[4] + animatedAct).ToString();
                })
            .OnComplete(() =>
            {
                FlashActText();
            });
        }
        if (param[7] > param[6]){
            SenseText.text = param[6].ToString();
            animatedSense = 0;
            DOTween.To(() => animatedSense, (n) => animatedSense = n, param[7] - param[6], animationSpan)
                .OnUpdate(() =>
                {
                    SenseText.text = (param[6] + animatedSense).ToString();
                })
            .OnComplete(() =>
            {
                FlashSenseText();
            });
        }

        // The jewel is activated by a callback 0.6 s into the sequence, then scaled to 1.2 and
        // back to 1 in 0.2 s steps. This part runs on every call, and cvcount must be a valid
        // index into Jewels.
        jewelseq = DOTween.Sequence();
        jewelseq.InsertCallback(0.6f, () => Jewels[cvcount].SetActive(true));
        jewelseq.Append(Jewels[cvcount].transform.DOScale(Vector3.one * 1.2f, 0.2f));
        jewelseq.Append(Jewels[cvcount].transform.DOScale(Vector3.one, 0.2f));
    }

    private void FlashctText(){
        ctseq = DOTween.Sequence();
        ctseq.Append(ctText.DOColor(Color.yellow, 0.1f));
        // The delay holds the yellow for 0.1 s before fading back, so each flash lasts about 0.3
        // s.
        ctseq.Append(ctText.DOColor(DefaultColorPink, 0.1f).SetDelay(0.1f));
    }

    private void ShowUP(bool up, int rarity){
        // Only reached with up true, which StartAnimation passes only when cvcount is 4.
        if (up){
            // x moves 35 units per slot; rarity 2 gives x = 15. The marker then rises from y 23 to
            // y 33 over 0.5 s.
            UP.transform.localPosition = new Vector3(-55 + 35 * rarity, 23, 0);
            UP.SetActive(true);
            upseq = DOTween.Sequence();
            upseq.Append(UP.transform.DOLocalMoveY(33, 0.5f));
        }
    }
    private void FlashSLText(){
        skillseq = DOTween.Sequence();
        skillseq.Append(SkillText.DOColor(Color.yellow, 0.1f));
        skillseq.Append(SkillText.DOColor(DefaultColorPink, 0.1f).SetDelay(0.1f));
    }
    private void FlashVoiceText(){
        voiceseq = DOTween.Sequence();
        voiceseq.Append(VoiceText.DOColor(Color.yellow, 0.1f));
        voiceseq.Append(VoiceText.DOColor(DefaultColorPink, 0.1f).SetDelay(0.1f));
    }
    private void FlashActText(){
        actseq = DOTween.Sequence();
        actseq.Append(ActText.DOColor(Color.yellow, 0.1f));
        actseq.Append(ActText.DOColor(DefaultColorPink, 0.1f).SetDelay(0.1f));
    }
    private void FlashSenseText(){
        senseseq = DOTween.Sequence();
        senseseq.Append(SenseText.DOColor(Color.yellow, 0.1f));
        senseseq.Append(SenseText.DOColor(DefaultColorPink, 0.1f).SetDelay(0.1f));
    }
}
