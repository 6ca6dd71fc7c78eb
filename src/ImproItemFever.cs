/*
 * Shows the fever gauge effect of an item. Init writes the notice, and
 * WhiteUpdateBlinkingInformation sets the current fill plus a blinking bar for the increase.
 * CleanUp switches to the completed message, hides the blinking bar and animates the base bar up
 * to the scene manager's fever icon fill through FadeImageFloat.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ImproItemFever : MonoBehaviour
{
    [SerializeField]
    Text[] _updateTextInformation;

    [SerializeField]
    Image[] _availableImages;

    [SerializeField]
    GameObject _title;

    //させたらFEVER状態増加させるもの
    public void Init()
    {
        string m_passedFeverGauge = IFCode.ColorStartPink + "FEVERゲージ</color>";
        _updateTextInformation[0].text = m_passedFeverGauge + "が上昇します";
    }

    public void CleanUp()
    {
        _title.SetActive(false);
        string m_passedFeverGauge = IFCode.ColorStartPink + "FEVERゲージ</color>";
        _updateTextInformation[0].text = m_passedFeverGauge + IFCode.ColorStartBlack + "が上昇しました！</color>";
        _availableImages[1].gameObject.SetActive(false);
        // The target is read from feverCombineIcon at this moment, so that icon must already hold
        // the new fill.
        StartCoroutine(FadeImageFloat(_availableImages[0], _availableImages[0].fillAmount, ImproSceneManager.Instance.feverCombineIcon.fillAmount, 0.5f));
    }

    /// <summary>
    /// Plays a sound, then interpolates fillAmount linearly over time seconds by Time.time, checked
    /// at each frame end. The final step snaps to end.
    /// </summary>
    IEnumerator FadeImageFloat(Image _img, float start, float end, float time)
    {
        ImproSceneManager.Instance.PlaySubParaUpSE();
        _img.fillAmount = start;
        float startTime = Time.time;
        float deltaValue = end - start;

        float time_difference = 0f;

        while (time_difference < time) // animate while the duration has not ended
        {
            yield return new WaitForEndOfFrame();

            time_difference = Time.time - startTime; // keep track of the time changed so far

            if (time_difference > 0) // only animate when the difference is greater than 0
            {
                float progress = time_difference / time;
                float value = start + deltaValue * progress; // update the value based on the progress of the animation

                // make sure the value doesn't go past the target
                if (time_difference >= time)
                {
                    value = end;
                }

                _img.fillAmount = value;
            }
        }
    }

    public void WhiteUpdateBlinkingInformation(ref float _maxStamina, ref float _current, ref float _increaseAmount)
    {
        //今の値を代入
        float current = _current;

        // The fraction of the gauge per unit. For example, a max of 200 gives 0.005, so an
        // increase of 50 shows 0.25.
        float m_value_summary = 1f / _maxStamina;

        float inboundVal = m_value_summary * _increaseAmount;

        float m_current = current;

        Debug.Log("my measuring stick " + m_value_summary);
        Debug.Log("check if over " + inboundVal);
        Debug.Log("current filler " + m_current);

        // Only the increase, not current plus increase, sets the blinking bar, capped at full.
        // _current goes straight into the base bar as a fill fraction.
        if(inboundVal >= 1f)
        {
            _availableImages[1].fillAmount = 1f;
            _availableImages[0].fillAmount = m_current;
        }
        else
        {
            _availableImages[1].fillAmount = inboundVal;
            _availableImages[0].fillAmount = m_current;
        }
        // With -1 loops the blink runs until the tween is killed.
        _availableImages[1].DOFade(0, 0.7f).SetLoops(-1, LoopType.Yoyo);

    }
}
