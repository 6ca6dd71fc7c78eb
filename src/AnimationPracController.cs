/*
 * Builds a DOTween sequence for a reward effect. It shows a panel, turns on star and note
 * particles at set times, spins and pulses the note, then hides all three objects again.
 */
using UnityEngine;
using DG.Tweening;

public class AnimationPracController : MonoBehaviour
{
    public GameObject StarParticle;
    public GameObject NoteParticle;
    public GameObject Panel;

    private Sequence seq;
    private Sequence seq2;

    public void StartAnimation()
    {
        //パーティクル表示 + ノート回転 + ろぐらむ拡大＆戻し
        //parent
        seq = DOTween.Sequence();

        // The panel callback is prepended, so it fires at the very start before any inserted or
        // appended step.
        seq.PrependCallback(() =>
        {
            Panel.SetActive(true);
        });

        seq.InsertCallback(1, () =>
            {
                StarParticle.SetActive(true);
            }
        );

        seq.InsertCallback(1.5f, () =>
        {
            NoteParticle.SetActive(true);
        }
        );

        seq.Append
            (
                NoteParticle.transform.DORotate(new Vector3(75, 180, 360), 1, RotateMode.FastBeyond360).SetDelay(1)
            );

        seq.Append
           (
               NoteParticle.transform.DOScale(new Vector3(1.5f, 1.5f, 1.5f), 0.5f)
           );
       

        seq.Append
            (
                NoteParticle.transform.DOScale(new Vector3(0f, 0f, 0f), 0.5f).SetDelay(0.5f)
            );

        // A zero-duration scale back to 1 leaves the note at normal size, so a later run does not
        // start from scale 0.
        seq.Append
            (
                NoteParticle.transform.DOScale(new Vector3(1f, 1f,1f), 0).SetDelay(1)
            );

        // These appended callbacks run in order after the last scale step: star, then note, then
        // panel.
        seq.AppendCallback(() =>
            {
                StarParticle.SetActive(false);
            }
        );

        seq.AppendCallback(() =>
        {
            NoteParticle.SetActive(false);
        }
        );

        seq.AppendCallback(() =>
        {
            Panel.SetActive(false);
        }
        );

    }

}
