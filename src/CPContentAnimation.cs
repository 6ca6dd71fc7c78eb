/*
 * Animates one checkpoint jewel. The starting jewel image flips away while a second image flips
 * in, showing a sprite chosen by type and level. At the same time a pipe shader's _Y value sweeps
 * from YStart to YEnd, and a backlight particle of the matching type plays. Init restores the
 * start pose. PlaySequence calls Init and then starts the pipe and checkpoint coroutines, each
 * after its own delay. Tweens started along the way are collected in movingTweener so that
 * AnimComplete can jump them all to their end state.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CPContentAnimation : MonoBehaviour
{
    /// <summary>
    /// Index into the check_ sprite arrays, 0 to 2; the Fl type ignores it.
    /// </summary>
    [Range(0f, 2f)]
    public int level;
    [Header("宝石関連")]
    public Image initImage;
    public Image targetImage;
    public Sprite initSpr;
    /// <summary>
    /// Sprite the target image will show. ChangeCheckpointImg sets it and Play applies it.
    /// </summary>
    private Sprite changeSpr;

    [Header("真ん中のパイプ")]
    public Image gradation;
    public float YStart;

    [Header("パイプのグラデーション")]
    public Texture gradation_Vo;
    public Texture gradation_Ac;
    public Texture gradation_Se;
    public Texture gradation_Fl;

    [Header("後光")]
    public ParticleSystem backlight_Vo;
    public ParticleSystem backlight_Ac;
    public ParticleSystem backlight_Se;
    public ParticleSystem backlight_Fl;
    public JewelryType type = JewelryType.Vo;
    public float cpCrossFadeDuration = 1f;
    public float cpTimeDelay = 0.5f;
    public float pipeTimeDelay = 0.5f;
    public float pipeTimeAnim = 0.5f;
    public float YEnd = 1f;
    [Header("チェックポイント")]
    public Sprite[] check_Vo = new Sprite[3];
    public Sprite[] check_Ac = new Sprite[3];
    public Sprite[] check_Se = new Sprite[3];
    public Sprite[] check_Fl = new Sprite[1];

    /// <summary>
    /// Grows with every Init and Play call until AnimComplete clears it.
    /// </summary>
    private List<DG.Tweening.Tweener> movingTweener = new List<DG.Tweening.Tweener>();

    private void Start()
    {
        Init();
    }

    // この再生はダミーとして使用。本命はPlaySequence
    [ContextMenu("Init")]
    public void Init()
    {
        ChangeGradationImg(type);
        ChangeCheckpointImg(level);
        initImage.sprite = initSpr;
        // A zero-length fade that makes the starting jewel fully opaque again.
        movingTweener.Add(initImage.DOFade(1f, 0f));
        initImage.gameObject.SetActive(true);
        initImage.sprite = initSpr;

        initImage.GetComponent<RectTransform>().localEulerAngles = new Vector3(0f, 0f, 0f);

        // The target starts invisible, and its sprite is dropped once that fade completes.
        movingTweener.Add(targetImage.DOFade(0f, 0f).OnComplete(() =>
        {
            targetImage.sprite = null;
        }));

        // Turned 180 degrees about Y so it faces away. Play turns it back to 0 while the start
        // image turns to -180, which gives the flip.
        targetImage.GetComponent<RectTransform>().localEulerAngles = new Vector3(0f, -180f, 0f);
    }

    [ContextMenu("PlaySequence")]
    public void PlaySequence()
    {
        // ダミー再生　つまり初期化
        Init();

        // 下パイプのアニメーション再生
        StartCoroutine("AnimatePipe");

        // チェックポイントのアニメーション再生
        StartCoroutine("AnimateCP");
    }

    // DOTweeenのアニメーションを再開次第終了することにした。
    public void AnimComplete()
    {
        Debug.Log("停止します！：movingTweener.Count:" + movingTweener.Count);
        for (int i = 0; i < movingTweener.Count; i++)
        {
            // 現在アクティブなtweenをすべて完了状態にする(完了状態＞停止状態)
            movingTweener[i].Complete();
        }
        // いたずらに増えないようにする
        movingTweener.Clear();
    }

    IEnumerator AnimatePipe()
    {
        yield return new WaitForSeconds(pipeTimeDelay);
        // y lives in the closure: the tween writes it, and OnUpdate pushes it into the material on
        // each step.
        float y = YStart;
        Material mat = gradation.material;

        // Set before the tween starts so the material begins at YStart.
        mat.SetFloat("_Y", y);

        var tweener =
            DG.Tweening.DOTween.To(() =>
            {
                return y;
            },
            (n) =>
            {
                y = n;
            },
            YEnd,
            pipeTimeAnim)
            .OnUpdate(() =>
            {
                mat.SetFloat("_Y", y);
            });

        movingTweener.Add(tweener);
    }

    IEnumerator AnimateCP()
    {
        yield return new WaitForSeconds(cpTimeDelay);
        // Play adds its own 0.7 second delay, so the flip starts cpTimeDelay plus 0.7 seconds
        // after PlaySequence.
        Play();

        switch (type)
        {
            case JewelryType.Vo:
                backlight_Vo.Play();
                break;
            case JewelryType.Ac:
                backlight_Ac.Play();
                break;
            case JewelryType.Se:
                backlight_Se.Play();
                break;
            case JewelryType.Fl:
                backlight_Fl.Play();
                break;
        }
    }

    public void ChangeGradationImg(JewelryType t)
    {
        Debug.Log("t:" + t);
        switch (t)
        {
            case JewelryType.Vo:
                gradation.material.SetTexture("_BackTex", gradation_Vo);
                break;
            case JewelryType.Ac:
                gradation.material.SetTexture("_BackTex", gradation_Ac);
                break;
            case JewelryType.Se:
                gradation.material.SetTexture("_BackTex", gradation_Se);
                break;
            case JewelryType.Fl:
                gradation.material.SetTexture("_BackTex", gradation_Fl);
                break;
        }
    }

    public void ChangeCheckpointImg(int level)
    {
        Debug.Log("level：" + level);
        // Switches on the type field, not on a parameter. Level indexes the 3-entry arrays, while
        // Fl takes entry 0. Example: type Ac with level 2 gives check_Ac[2].
        switch (type)
        {
            case JewelryType.Vo:
                changeSpr = check_Vo[level];
                break;
            case JewelryType.Ac:
                changeSpr = check_Ac[level];
                break;
            case JewelryType.Se:
                changeSpr = check_Se[level];
                break;
            case JewelryType.Fl:
                changeSpr = check_Fl[0];
                break;
        }
    }

    [ContextMenu("Play")]
    public void Play()
    {
        // Fixed 0.7 second delay before the crossfade and rotation begin.
        DOVirtual.DelayedCall(0.7f, () =>
        {
            movingTweener.Add(initImage.DOFade(0f, cpCrossFadeDuration));
            movingTweener.Add(targetImage.DOFade(1f, cpCrossFadeDuration));

            // The sprite is swapped as the fades start, while the target is still transparent.
            targetImage.sprite = changeSpr;
            RectTransform initRect = initImage.GetComponent<RectTransform>();
            RectTransform targetRect = targetImage.GetComponent<RectTransform>();
            movingTweener.Add(initRect.DORotate(new Vector3(0f, -180f), cpCrossFadeDuration, RotateMode.FastBeyond360));
            movingTweener.Add(targetRect.DORotate(new Vector3(0f, 0f), cpCrossFadeDuration, RotateMode.FastBeyond360));
        });
    }

    /// <summary>
    /// Declaration order gives Fl 0, Vo 1, Ac 2 and Se 3.
    /// </summary>
    public enum JewelryType { Fl, Vo, Ac, Se }
}
