/*
 * Wraps the Text on the same GameObject for setting content, colour and alpha, and fades alpha in
 * 20 timed steps through color_a_change. Each Fade coroutine first sets time_period_color_change
 * to its duration divided by 20 and then runs color_a_change, so the step period is shared state
 * that the most recent fade call overwrites.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TextController : MonoBehaviour {

    public Text txt;

    const int number_of_clips = 20;
    const float time_clip = 0.01f;
    const float time_smallclip = 0.0025f;
    /// <summary>
    /// Default step period, replaced by every Fade call before the fade starts.
    /// </summary>
    float time_period_color_change = 0.025f;

    void Awake()
    {
        txt = this.GetComponent<Text>();
    }

    /// <summary>
    /// A null argument leaves the text unchanged; only a non-null empty string clears it.
    /// </summary>
    public void SetText(string tt = null)
    {
        if (!string.IsNullOrEmpty(tt))
        {
            txt.text = tt;
        }
        else if (string.Compare(tt, string.Empty) == 0)
        {
            txt.text = string.Empty;
        }
    }

    public string GetText(){
        return txt.text;
    }


    public IEnumerator FadeIn(float fadetime = 1f)
    {
        time_period_color_change = fadetime / number_of_clips;
        yield return StartCoroutine(color_a_change(0f, 1f));
    }

    public IEnumerator FadeOut(float fadetime = 1f)
    {
        time_period_color_change = fadetime / number_of_clips;
        yield return StartCoroutine(color_a_change(1f, 0f));
    }

    public void SetInvisible(){
        txt.color = new Color(txt.color.r, txt.color.g, txt.color.b, 0);
    }

    public void SetVisible()
    {
        txt.color = new Color(txt.color.r, txt.color.g, txt.color.b, 1);
    }

    public void SetTrans(float Target)
    {
        txt.color = new Color(txt.color.r, txt.color.g, txt.color.b, Target);
    }

    /// <summary>
    /// テキストの色を指定
    /// </summary>
    public void SetColor(float r, float g, float b, float a)
    {
        txt.color = new Color(r,g,b,a);
    }

    /// <summary>
    /// テキストの色をキャスト灰色に指定
    /// </summary>
    public void SetS3Color()
    {
        txt.color = new Color(0.3686f, 0.3686f, 0.3686f, 1f);
    }


    public IEnumerator FadeInPartly(float target, float fadetime = 1f)
    {
        time_period_color_change = fadetime / number_of_clips;
        yield return StartCoroutine(color_a_change(0f, target));
    }

    public IEnumerator FadeOutFromCurrent(float fadetime = 1f)
    {
        time_period_color_change = fadetime / number_of_clips;
        // Starts from the text's current alpha, so a partly faded text fades out from where it is.
        yield return StartCoroutine(color_a_change(txt.color.a, 0f));
    }


    public IEnumerator color_a_change(float source, float target)
    {
        if (target > 1f)
        {
            target = 1f;
        }
        if (target < 0f)
        {
            target = 0f;
        }
        if (source > 1f)
        {
            source = 1f;
        }
        if (source < 0f)
        {
            source = 0f;
        }

        // Alpha jumps to the clamped source first, so a fade-in from 0 hides already visible text
        // at once.
        txt.color = new Color(txt.color.r, txt.color.g, txt.color.b, source);

        // Example: a fade from 0 to 1 gives clip 0.05; with a 1-second fade each step waits 1 / 20
        // = 0.05 seconds.
        float clip = (target - source) / number_of_clips;
        if (target > source)
        {
            while (txt.color.a <= target)
            {
                txt.color = new Color(txt.color.r, txt.color.g, txt.color.b, txt.color.a + clip);
                yield return new WaitForSeconds(time_period_color_change);
            }
            if (txt.color.a > 1f)
            {
                txt.color = new Color(txt.color.r, txt.color.g, txt.color.b, 1f);
            }
        }
        else
        {
            // Equal source and target land in this branch, where the loop does not run; a fade-out
            // stops at the first step at or below target, and a negative result is lifted to 0
            // below.
            while (txt.color.a > target)
            {
                txt.color = new Color(txt.color.r, txt.color.g, txt.color.b, txt.color.a + clip);
                yield return new WaitForSeconds(time_period_color_change);
            }
            if (txt.color.a < 0f)
            {
                txt.color = new Color(txt.color.r, txt.color.g, txt.color.b, 0f);
            }
        }
    }
}
