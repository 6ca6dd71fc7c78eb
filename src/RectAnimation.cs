/*
 * Animates one square: Init tilts it 45 degrees and shrinks it to nothing, and Play grows it after
 * a delay, holds it for that same delay, then shrinks it with the caller's ease while its image
 * fades in.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


#pragma warning disable 0618
public class RectAnimation : MonoBehaviour {

    #region public
    Image img;
    public Ease easeType_scale;
    public Ease easeType_rotation;
    public float duration_scale;
    public float duration_rotation;
    #endregion

    #region init
    void Awake()
    {
        img = GetComponent<Image>();
    }

    [ContextMenu("Init")]
    public void Init()
    {
        transform.localEulerAngles = 45 * Vector3.forward;
        transform.localScale = Vector3.zero;
    }

    #endregion

    #region play

    [ContextMenu("Play")]
    public void Play(float delay, Ease ease_out)
    {
        // With delay 0.3 and duration_scale 1, the square is full size at 1.3 s, starts shrinking
        // at 1.6 s and is gone at 2.6 s.
        DOVirtual.DelayedCall(delay, () => {
            transform.DOScale(new Vector3(1, 1, 1), duration_scale).SetEase(easeType_scale).OnComplete(() => {
                DOVirtual.DelayedCall(delay, () => {
                    transform.DOScale(Vector3.zero, duration_scale).SetEase(ease_out);
                });
            });
            img.DOFade(1, 1);
        });
    }
    #endregion
}
