/*
 * Animates a UI image with DOTween. It sways three times, jumps once, then flips edge-on to swap
 * to the angry sprite and flips again to swap back to the normal sprite. Start builds and plays
 * this chain. OnBtnTap finishes any running chain before building a fresh one.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

/// <summary>
/// DOTweenアセット練習
/// 練習１　屋内　センはユラユラ動きながらジャンプ
/// </summary>
public class Practice_DOTween : MonoBehaviour
{
    //初動にかかる時間
    [Header("〇 全般")]
    [SerializeField] private float startDelay;

    [SerializeField] private Sprite nomalFaceSprite;
    [SerializeField] private Sprite angrySprite;

    //画像差し替えのスタートディレイ
    [SerializeField] private float faceChangeDelay;

    private RectTransform rect;
    private Sequence sequence;

    //木の葉がユラユラ揺れる動き
    [Header("〇 揺れる動き")]
    [SerializeField] private Vector3 slope_rotation;
    [SerializeField] private float slope_duration;

    //ジャンプ
    [Header("〇 ジャンプ")]
    [SerializeField] private float jump_power;
    [SerializeField] private float jump_duration;

    [Header("〇 画像切り替え")]
    [SerializeField] private float change_duration;
    /// <summary>
    /// A Y rotation of 90 degrees turns the image edge-on, which hides the sprite swap.
    /// </summary>
    private Vector3 vecY90 = new Vector3(0, 90f, 0);

    private void Start()
    {
        rect = GetComponent<RectTransform>();

        PlayDance();
    }

    private void PlayDance()
    {
        sequence = DOTween.Sequence()
            .Append(GetSequence_Dance(rect).SetLoops(3))
            .Append(GetSequence_Jump(rect))
            .Append(GetSequence_FaceChange(rect, angrySprite, 0))
            .Append(GetSequence_FaceChange(rect, nomalFaceSprite, faceChangeDelay))
            .SetDelay(startDelay)
            .Play();
    }

    private Sequence GetSequence_Dance(RectTransform rect)
    {
        // One sway tilts to slope_rotation, swings through to the opposite tilt over twice the
        // time, and returns to zero, taking four slope_durations in all. With a duration of 0.5,
        // one pass takes 2 seconds and the three loops take 6.
        Sequence _seq = DOTween.Sequence()
                            .Append(rect.DOLocalRotate(slope_rotation, slope_duration).SetEase(Ease.InOutCirc))
                            .Append(rect.DOLocalRotate(slope_rotation * -1, slope_duration * 2).SetEase(Ease.InOutCirc))
                            .Append(rect.DOLocalRotate(Vector3.zero, slope_duration).SetEase(Ease.InOutCirc))
                            ;

        return _seq;
    }

    private Sequence GetSequence_Jump(RectTransform rect)
    {
        // The base height is read when the chain is built. The sways only rotate, so the image
        // lands back at the same y.
        float nomalPos = rect.localPosition.y;
        Sequence _seq = DOTween.Sequence()
                            .Append(rect.DOLocalMoveY(nomalPos + jump_power, jump_duration).SetEase(Ease.OutCirc))
                            .Append(rect.DOLocalMoveY(nomalPos, jump_duration).SetEase(Ease.InCirc))
                            ;
        return _seq;
    }

    private Sequence GetSequence_FaceChange(RectTransform rect, Sprite sp, float delayTime)
    {
        Sequence _seq = DOTween.Sequence()
                            .SetDelay(delayTime)
                            .Append(rect.DORotate(vecY90, change_duration).SetEase(Ease.Linear))
                            .AppendCallback(() => { rect.GetComponent<Image>().sprite = sp; })
                            .Append(rect.DORotate(Vector3.zero, change_duration).SetEase(Ease.Linear))
                            ;
        return _seq;
    }

    /// <summary>
    /// ボタン連続タップで実行
    /// </summary>
    public void OnBtnTap()
    {
        //シーケンスが残っていたら削除
        sequence.Complete();

        // Completing first leaves the old chain at its end state, with rotation at zero and the
        // image at its base height, so the new jump reads the right y.
        PlayDance();
    }
}
