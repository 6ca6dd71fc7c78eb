/*
 * Runs the audition-end effect: four groups of RectAnimation squares pop in one group after
 * another, while two bands and a character image grow and fade in, and after finishTime every
 * child Image fades out. Start gathers the squares under bunch1 to bunch4. Init hides every child
 * Image and copies this component's ease and duration settings into each square. Play launches one
 * coroutine per group plus one for the character. Start has to run before PlaySequence, or the
 * group lists are still empty and no squares play.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using DG.Tweening;
using UnityEngine.UI;

/// <summary>
/// オーディション終了演出
/// </summary>


#pragma warning disable 0618

public class AuditionEstimationAnimator : MonoBehaviour {
	#region public

	[Header("四角たち")]
    public Ease easeType_scale;
	public Ease easeType_scale_out;
	public Ease easeType_rotation;

    public GameObject bunch1;
    public GameObject bunch2;
    public GameObject bunch3;
    public GameObject bunch4;

    [Header("文字")]
    public Image bg;
    public Image bg2;
    public Image character;

    public AnimationCurve scaleY;
    public AnimationCurve fadeY;
    public AnimationCurve characterScale;
    public AnimationCurve bgScale;
    public AnimationCurve characterFade;
    #endregion

    #region private
    /// <summary>
    /// Replaced in Start by the RectAnimation children of the matching bunch object.
    /// </summary>
    List<RectAnimation> rects1 = new List<RectAnimation>();
    List<RectAnimation> rects2 = new List<RectAnimation>();
    List<RectAnimation> rects3 = new List<RectAnimation>();
    List<RectAnimation> rects4 = new List<RectAnimation>();


    public float duration_scale = 1f;
    public float duration_rotation = 1f;
    /// <summary>
    /// Upper bound of the random per-square delay drawn in PlayRect, not a delay for a whole group.
    /// </summary>
    public float delay = 0.5f;

    /// <summary>
    /// Group k (0 to 3) starts bunch_offset + k * bunch_interval seconds after Play; with the
    /// defaults 0.5 and 0.2 that is 0.5, 0.7, 0.9 and 1.1 s.
    /// </summary>
    public float bunch_interval = 0.2f;
    public float bunch_offset = 0.5f;

    public float duration_character = 1.5f;

    public float finishTime = 3.0f;

    /// <summary>
    /// Initial X scale of both bands; Init sets their Y scale to 0 so they open vertically toward
    /// 1.
    /// </summary>
    public float obi_init_scale = 1.1f;

    public float delay_character = 0.5f;
    #endregion


	#region public method
    void Start()
    {
        rects1 = new List<RectAnimation>(bunch1.GetComponentsInChildren<RectAnimation>());
        rects2 = new List<RectAnimation>(bunch2.GetComponentsInChildren<RectAnimation>());
        rects3 = new List<RectAnimation>(bunch3.GetComponentsInChildren<RectAnimation>());
        rects4 = new List<RectAnimation>(bunch4.GetComponentsInChildren<RectAnimation>());
    }

    [ContextMenu("PlaySequence")]
    public void PlaySequence()
    {
        Init();
        Play();
        // The fade-out timer counts from this call, so with finishTime 3 the fade starts 3 s after
        // PlaySequence, whether or not the groups have finished.
        StartCoroutine(fadeoutAll(finishTime));
    }
    private IEnumerator fadeoutAll(float delay)
    {
        yield return new WaitForSeconds(delay);
        FadeoutAll();
    }
    [ContextMenu("Init")]
    void Init()
    {
        List<Image> imgs = new List<Image>(GetComponentsInChildren<Image>());
        foreach (Image rec in imgs)
        {
            // Sets alpha directly so that squares, bands and character are all hidden before any
            // tween runs; RectAnimation later fades its own image back to 1.
            rec.color = new Color(rec.color.r, rec.color.g, rec.color.b, 0);
        }
        foreach (RectAnimation rec in rects1)
        {
            rec.Init();
            // These settings must be copied before Play, because RectAnimation.Play reads
            // duration_scale and easeType_scale when its tweens start.
            rec.easeType_scale = easeType_scale;
            rec.easeType_rotation = easeType_rotation;
            rec.duration_scale = duration_scale;
            rec.duration_rotation = duration_rotation;
        }
        foreach (RectAnimation rec in rects2)
        {
            rec.Init();
            rec.easeType_scale = easeType_scale;
            rec.easeType_rotation = easeType_rotation;
            rec.duration_scale = duration_scale;
            rec.duration_rotation = duration_rotation;
        }
        foreach (RectAnimation rec in rects3)
        {
            rec.Init();
            rec.easeType_scale = easeType_scale;
            rec.easeType_rotation = easeType_rotation;
            rec.duration_scale = duration_scale;
            rec.duration_rotation = duration_rotation;
        }
        foreach (RectAnimation rec in rects4)
        {
            rec.Init();
            rec.easeType_scale = easeType_scale;
            rec.easeType_rotation = easeType_rotation;
            rec.duration_scale = duration_scale;
            rec.duration_rotation = duration_rotation;
        }
        bg.DOFade(0, 0);
        bg.transform.DOScale(new Vector3(obi_init_scale,0,1), 0);
        bg2.DOFade(0, 0);
        bg2.transform.DOScale(new Vector3(obi_init_scale, 0, 1), 0);
        character.DOFade(0, 0);
        character.transform.DOScale(Vector3.zero, 0);
    }

    [ContextMenu("Play")]
    void Play()
    {
        StartCoroutine(PlayRect(bunch_offset, rects1));
        StartCoroutine(PlayRect(bunch_offset + bunch_interval, rects2));
        StartCoroutine(PlayRect(bunch_offset + bunch_interval * 2, rects3));
        StartCoroutine(PlayRect(bunch_offset + bunch_interval * 3, rects4));

        StartCoroutine(PlayCharacter(delay_character));
    }

    IEnumerator PlayRect(float delay, List<RectAnimation> li)
    {
        yield return new WaitForSeconds(delay);
        foreach (RectAnimation rec in li)
        {
            // this.delay selects the field, because the parameter of the same name is the group
            // start time. Each square gets its own random wait between 0 and that field, which
            // RectAnimation uses both before growing and before shrinking.
            float r = Random.Range(0, this.delay);
            rec.Play(r,easeType_scale_out);
        }
    }

    IEnumerator PlayCharacter(float delay)
    {
        yield return new WaitForSeconds(delay);
        bg.DOFade(1, 1.5f);
        bg.transform.DOScale(Vector3.one, duration_character).SetEase(bgScale);
        bg2.transform.DOScale(Vector3.one, duration_character).SetEase(bgScale);
        bg2.DOFade(1, duration_character);
        character.DOFade(1, duration_character).SetEase(characterFade);
        // When the character finishes scaling, bg2 stretches to three times its height over 1 s
        // while fading out, leaving bg behind the character.
        character.transform.DOScale(Vector3.one, duration_character).SetEase(characterScale).OnComplete(() =>
        {
            bg2.transform.DOScaleY(3,1).SetEase(scaleY);
            bg2.DOFade(0, 1).SetEase(fadeY);
        });
    }

    [ContextMenu("FadeoutAll")]
    public void FadeoutAll()
    {
        // Child Images are collected at call time, so the fade reaches every Image currently under
        // this object.
        List<Image> imgs = new List<Image>(GetComponentsInChildren<Image>());
        foreach (Image rec in imgs)
        {
            rec.DOFade(0, 1);
        }
    }
    #endregion
}
