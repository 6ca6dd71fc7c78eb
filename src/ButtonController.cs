/*
 * Wraps a UI Image, taken from the same GameObject in Awake, with helpers that swap its sprite,
 * show or hide the object and set or animate only its alpha channel. Each fade activates the
 * object first and then yields on color_a_change, which clamps both ends to 0..1, sets the start
 * alpha at once and waits for a linear DOTween fade to finish.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using fentaNor;
using DG.Tweening;


public class ButtonController : MonoBehaviour
{
    public Image img;


    private void Awake()
    {
        img = GetComponent<Image>();
    }

    /// <summary>
    /// Pixels whose alpha is below the threshold stop receiving clicks.
    /// </summary>
    public void set_alpha_aware(float AlphaThreshold = 0.1f)
    {
        img.alphaHitTestMinimumThreshold = AlphaThreshold;
    }

    /// <summary>
    /// A null sprite leaves the current one in place.
    /// </summary>
    public void SetImage(Sprite sp = null)
    {
        if (null != sp)
        {
            img.sprite = sp;
        }

    }

    public Sprite GetImage()
    {
        return img.sprite;
    }

    public void SetInvisible()
    {
        this.gameObject.SetActive(false);
        img.color = new Color(img.color.r, img.color.g, img.color.b, 0);
    }

    public void SetVisible()
    {

        img.color = new Color(img.color.r, img.color.g, img.color.b, 1);
        this.gameObject.SetActive(true);
    }

    public void SetTrans(float Target)
    {
        this.gameObject.SetActive(true);
        img.color = new Color(img.color.r, img.color.g, img.color.b, Target);
    }
    public IEnumerator FadeInPartly(float target, float fadetime = 1)
    {
        this.gameObject.SetActive(true);
        yield return StartCoroutine(color_a_change(0, target, fadetime));
        yield break;
    }

    public IEnumerator FadeOutFromCurrent(float fadetime = 1)
    {
        this.gameObject.SetActive(true);
        yield return StartCoroutine(color_a_change(img.color.a, 0, fadetime));
        yield break;
    }

    /// <summary>
    /// Starts from fully transparent whatever the current alpha is.
    /// </summary>
    public IEnumerator FadeIn(float fadetime = 1)
    {
        this.gameObject.SetActive(true);
        yield return StartCoroutine(color_a_change(0, 1, fadetime));
        yield break;
    }

    /// <summary>
    /// Jumps to full alpha before fading, unlike FadeOutFromCurrent.
    /// </summary>
    public IEnumerator FadeOut(float fadetime = 1)
    {
        this.gameObject.SetActive(true);
        yield return StartCoroutine(color_a_change(1, 0, fadetime));

    }

    public IEnumerator color_a_change(float source, float target, float Time)
    {
        bool end = false;
        if (target > 1)
        {
            target = 1;
        }
        if (target < 0)
        {
            target = 0;
        }
        if (source > 1)
        {
            source = 1;
        }
        if (source < 0)
        {
            source = 0;
        }
        img.color = new Color(img.color.r, img.color.g, img.color.b, source);
        // The completion callback sets end, and the loop below yields once per frame until then;
        // for example source 1.3 and target -0.2 become a fade from 1 to 0.
        img.DOFade(target, Time).SetEase(Ease.Linear).OnComplete(() => { end = true; });
        while (!end)
        {
            yield return null;
        }


    }




}
