/*
 * Plays a timed reveal effect on UI images with DOTween. PlaySequence first snaps every image to
 * its starting alpha and scale through Init, then Play starts coroutines that open the band, bring
 * in the character, start the particle system and play a sound, each after its own delay. A
 * further coroutine fades every child Image out after finishTime seconds. The particle system is
 * fetched in Start, so PlaySequence must run after Start. Nothing here kills tweens from an
 * earlier run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class BrilliantAnimator : MonoBehaviour
{
    //帯
    public Image bg;
    //帯（キラキラ＆画面全体）光

    public Image bg2;
    //帯（キラキラ）光１個目
    public Image bg2Rect1;
    //帯（キラキラ）光２個目
    public Image bg2Rect2;
    //帯
    public Image bg3;

    //キャラ
    public Image character;
    //キャラのグラデーション
    public Image character_grad;

    /// <summary>アニメーションの時間</summary>
    public float duration_character = 1.5f;
    /// <summary>背景の初期スケールが書かれたカーブ</summary>
    public AnimationCurve scaleY;
    /// <summary>背景のフェードに使われるカーブ</summary>
    public AnimationCurve fadeY;
    /// <summary>背景のスケールに使われるカーブ</summary>
    public AnimationCurve bgScale;
    /// <summary>キャラのスケールに使われるカーブ</summary>
    public AnimationCurve characterScale;
    /// <summary>キャラのフェードに使われるカーブ</summary>
    public AnimationCurve characterFade;

    /// <summary>開くアニメーションの時間</summary>
    public float duration_bg_open = 0.4f;
    /// <summary>光のアニメーションの時間</summary>
    public float duration_shining = 1f;
    /// <summary>キャラの登場タイミング</summary>
    public float delay_character = 0.5f;
    /// <summary>最後のフェードアウトタイミング</summary>
    public float finishTime = 3f;

    /// <summary>帯の登場タイミング</summary>
    public float obi_delay = 0.1f;
    /// <summary>帯の初期の大きさ</summary>
    public float obi_init_scale = 1.1f;

    /// <summary>
    /// Set in Start and played in Play, so the GameObject needs a ParticleSystem or Play fails.
    /// </summary>
    ParticleSystem ps;
    [Header("レインボー")]
    public float duration_rainbow = 1f;

    /// <summary>グラデーションの初期オフセット</summary>
    public float offset_start;
    public float offset_finish = 0.5f;

    [Header("音")]
    public AudioClip clip;
    /// <summary>
    /// Counted from Play, independently of delay_character, so the sound and the character entrance
    /// can be timed apart.
    /// </summary>
    public float audio_delay = 1.5f;

	void Start()
	{
        ps = GetComponent<ParticleSystem>();
	}

    [ContextMenu("PlaySequence")]
    public void PlaySequence()
    {
        Init();
        Play();
        // finishTime counts from this call. With the defaults, the fade-out starts at 3 s, after
        // the shine tween that runs from 1.5 s to 2.5 s.
        StartCoroutine(fadeoutAll(finishTime));
    }

    IEnumerator fadeoutAll(float delay)
    {
        yield return new WaitForSeconds(delay);

        FadeoutAll();
    }

    [ContextMenu("Init")]
    void Init()
    {
        //全体を0に
        bg.DOFade(0,0);
        bg2.DOFade(0,0);
        // The two shine rectangles stay opaque. They start at scale zero, so they appear by
        // growing rather than fading.
        bg2Rect1.DOFade(1,0);
        bg2Rect2.DOFade(1,0);
        bg3.DOFade(0,0);
        character.DOFade(0,0);
        character_grad.DOFade(0,0);

        // A Y scale of 0 flattens the character vertically. PlayCharacter later tweens it back to
        // full size.
        character.transform.DOScale(new Vector3(1, 0, 1), 0);
        character_grad.transform.DOScale(new Vector3(1, 0, 1), 0);

        character_grad.material.SetFloat("_ShinyOnlyFX_Pos_1", -1f);

        // This change is tweened, not instant. With the default 1.5 s duration, the offset reaches
        // offset_start 0.75 s after Init.
        character_grad.material.DOFloat(offset_start, "_PremadeGradients_Offset_1", duration_character / 2);
        
        // The band starts flat and slightly wider by obi_init_scale. obi_play then grows it to
        // scale one.
        bg.transform.DOScale(new Vector3(obi_init_scale, 0f, 1), 0);
        bg2Rect1.transform.DOScale(Vector3.zero, 0);
        bg2Rect2.transform.DOScale(Vector3.zero, 0);
        bg3.transform.DOScale(new Vector3(1, 1, 1), 0);

        bg2.material.SetFloat("_ShinyFX_Pos_1", -1f);
        bg2.material.SetFloat("_Generate_Pyramid_Size_1", 1f);
    }

    [ContextMenu("Play")]
    void Play()
    {
        StartCoroutine(PlayCharacter(delay_character));
        ps.Play();
        StartCoroutine(PlaySound());

        //帯を出す
        StartCoroutine(obi_play());

    }

    IEnumerator obi_play()
    {
        yield return new WaitForSeconds(obi_delay);

        // With the defaults, the band scales from 0.1 s to 1.6 s. It stays invisible until its
        // fade-in begins at 0.5 s.
        bg.transform.DOScale(Vector3.one, duration_character).SetEase(bgScale);
    }

    IEnumerator PlayCharacter(float delay)
    {
        yield return new WaitForSeconds(delay);

        bg.DOFade(1, duration_character);
        bg2.DOFade(1, duration_character);
        bg2Rect1.transform.DOScale(Vector3.one, duration_bg_open);
        bg2Rect2.transform.DOScale(Vector3.one, duration_bg_open);        
        bg3.DOFade(1, duration_character);

        bg2.material.DOFloat(0, "_Generate_Pyramid_Size_1", duration_character);

        character.DOFade(1, duration_character).SetEase(characterFade);
        character.transform.DOScale(Vector3.one, duration_character).SetEase(characterScale);
        character_grad.DOFade(1,duration_character).SetEase(characterFade);
        character_grad.transform.DOScale(Vector3.one, duration_character).SetEase(characterScale);


        //その後にキラキラ光らせる
        yield return new WaitForSeconds(1);

        // Starts one second after the character tweens, not after duration_character.
        bg2.material.DOFloat(1, "_ShinyFX_Pos_1", duration_shining);
    }

    [ContextMenu("FadeoutAll")]
    public void FadeoutAll()
    {
        // Also picks up this object's own Image. Every image found fades over one second, whether
        // or not it is one of the assigned fields.
        List<Image> images = new List<Image>(GetComponentsInChildren<Image>());

        foreach (var i in images)
        {
            i.DOFade(0, 1);
        }
    }

    IEnumerator PlaySound()
    {
        yield return new WaitForSeconds(audio_delay);

        // PlayOneShot lets this clip overlap other sounds on the same source instead of replacing
        // them.
        GetComponent<AudioSource>().PlayOneShot(clip);
    }
}
