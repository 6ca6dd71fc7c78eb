/*
 * Plays a skill-activation flash on UI images. Init snaps two images to zero width and zero alpha
 * and sets the shadow to a thin, faint strip. Play then starts the particle system and widens and
 * fades in both images along the inspector curves over duration, and a coroutine brings in the
 * shadow. Init must run before Play, because Play only tweens toward end values and does not set
 * start values.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

using UnityEngine.UI;
/// <summary>
/// オーディションスキル発動時の演出を参考にして
/// </summary>
#pragma warning disable 0618
public class AuditionActivateSkillUI : MonoBehaviour
{

    #region private

    [SerializeField] private ParticleSystem ps;
    [SerializeField] private Image baseImg;
    [SerializeField] private Image baseAdditiveImg;
    [SerializeField] private Image shadow;

    public AnimationCurve easeType_scaleX;
    public AnimationCurve easeType_scaleZ;
    public AnimationCurve easeType_alpha_base;
    public AnimationCurve easeType_alpha_additive;
    [SerializeField] private float duration = 4.0f;
    [SerializeField] private float timeAppear = 0.5f;

    [Range(0f, 1f)]
    [SerializeField] private float maxShadowAlpha = 0.2f;
    [SerializeField] private float timeVanish = 1.0f;

    [Range(0, 3)]
    [SerializeField]
    float timeKeep;
    #endregion

    [ContextMenu("PlaySequence")]
    void PlaySequence()
    {
        Init();
        Play();
    }

    [ContextMenu("Init")]
    void Init()
    {
        // Zero-duration tweens apply the value at once, so the images start collapsed and
        // invisible.
        baseImg.transform.DOScaleX(0, 0);
        baseImg.DOFade(0, 0);
        baseAdditiveImg.transform.DOScaleX(0, 0);
        baseAdditiveImg.DOFade(0, 0);
        shadow.DOFade(0.1f,0);
        shadow.transform.localScale = new Vector3(0, 0.3f, 1);
    }

    [ContextMenu("Play")]
    void Play()
    {
        ps.Play();
        baseImg.transform.DOScaleX(1, duration).SetEase(easeType_scaleX);
        baseAdditiveImg.transform.DOScaleX(1, duration).SetEase(easeType_scaleX);
        baseAdditiveImg.transform.DOScaleZ(1, duration).SetEase(easeType_scaleZ);
        baseImg.DOFade(1, duration).SetEase(easeType_alpha_base);
        baseAdditiveImg.DOFade(1, duration).SetEase(easeType_alpha_additive);
        StartCoroutine(play());
    }
    /// <summary>
    /// Waits a fixed 1.1 seconds before the shadow starts. With timeAppear 0.5, the shadow reaches
    /// full width and peak alpha 1.6 s after Play and full height at 2.1 s, then fades out over
    /// timeVanish.
    /// </summary>
    IEnumerator play()
    {
        yield return new WaitForSeconds(1.1f);
        shadow.transform.DOScaleX(1, timeAppear).SetEase(Ease.InQuad);
        shadow.transform.DOScaleY(1, timeAppear * 2);
        shadow.DOFade(maxShadowAlpha, timeAppear).OnComplete(() =>
        {
            shadow.DOFade(0, timeVanish);
        });
    }
}
