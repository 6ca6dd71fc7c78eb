/*
 * Shows this CanvasGroup at full alpha when dispChangeBtn is clicked, then fades it out over
 * duration. The button stays disabled until the fade finishes, so it cannot restart a fade that is
 * still running.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// キャンバスのAlpha値を調整するスクリプト
/// </summary>
[RequireComponent(typeof(CanvasGroup))]
public class CanvasAlphaChanger : MonoBehaviour
{

    CanvasGroup canvasGroup;
    [SerializeField]
    float duration;

    [SerializeField]
    Button dispChangeBtn;
    Image dispChangeBtnImg;


	// Use this for initialization
	void Start ()
    {
        Debug.Log("CanvasAlphaChanger 作動します");
        canvasGroup = GetComponent<CanvasGroup>();
        // dispChangeBtn must carry an Image, because its raycastTarget is toggled together with
        // interactable.
        dispChangeBtnImg = dispChangeBtn.GetComponent<Image>();

        dispChangeBtn.onClick.AddListener(() =>
        {
            ChangeAlphaOne();
            GraduallyFadeOut();
        });
    }


    // （自身がキャンバス群の）Alpha値を１にする
    void ChangeAlphaOne()
    {
        // DOTweeenのアニメーションを途中で止める
        DOTween.Kill(this);

        // Alpha値を１に設定
        canvasGroup.alpha = 1f;
        canvasGroup.interactable = true;

        // dispChangeBtnを押せなくする
        dispChangeBtn.interactable = false;
        // クリックも無効化する
        dispChangeBtnImg.raycastTarget = false;
    }

    // （自身がキャンバス群の）Alpha値を徐々に下げ、ゼロにする
    void GraduallyFadeOut()
    {
        // DOTweeenのアニメーションを途中で止める
        DOTween.Kill(this);

        // InQuad keeps the group nearly opaque at first and speeds the fade toward the end. The
        // group still accepts input until the fade completes.
        canvasGroup.DOFade(0f, duration).SetEase(Ease.InQuad).OnComplete(()=>
        {
            canvasGroup.interactable = false;

            // ディスプレイ表示ボタンを押せるようにする
            dispChangeBtn.interactable = true;
            // クリックを再び有効化
            dispChangeBtnImg.raycastTarget = true;
        });
    }
}
