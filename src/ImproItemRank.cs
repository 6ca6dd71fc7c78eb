/*
 * Shows a rank progress bar with text fields and a blinking overlay for the points about to be
 * added. Init fills the texts from a string array, and WhiteUpdateBlinkingInformation sets the bar
 * and the glow from numbers. CleanUpCodeResult then rearranges the layout, colours the achieved
 * part of the "achieved/total" text pink, and animates the bar to its new fill through the
 * FadeImageFloat coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Class Name: ImproItemRank
/// Description: UI Manupulation Behavior for showing indivisual stuffs
/// </summary>
public class ImproItemRank : MonoBehaviour
{
    /// <summary>
    /// Index 2 must hold an "achieved/total" string, and CleanUpCodeResult also moves entries 0, 1
    /// and 4 and hides 3, so at least five texts are needed.
    /// </summary>
    [SerializeField]
    private Text[] _updateTextInformation;
    [SerializeField]
    private Image _fillerImage;
    [SerializeField]
    private Image _glowingEffect;
    [SerializeField]
    private Image _fillerBackground;
    [SerializeField]
    private RectTransform _rankImage;

    [SerializeField]
    private GameObject Title;
    public void Init(ref string[] _passingInformation)
    {
        // Copies by the length of the incoming array, so it must not be longer than
        // _updateTextInformation; any extra text fields keep their old text.
        for (int i = 0; i < _passingInformation.Length; i++)
        {
            _updateTextInformation[i].text = _passingInformation[i];
        }
    }
    public void CleanUpCodeResult()
    {
        Title.SetActive(false);
        gameObject.GetComponent<RectTransform>().localPosition = new Vector2(2,-12);
        var getString = _updateTextInformation[2].text.ToString();
        string tropField = string.Empty;
        string cutMeClose = string.Empty;
        // Splits at the first slash: "12/30" gives "12" before it and "30" after; text without a
        // slash all goes into tropField.
        for (int i = 0; i < getString.Length; i++)
        {
            if (getString[i] != ('/'))
            {
                tropField += getString[i];
            }
            else if(getString[i] == '/')
            {
                for (int j = i + 1; j < getString.Length; j++)
                {
                    cutMeClose += getString[j];
                }
                break;
            }
        }
        _updateTextInformation[2].text = IFCode.ColorStartPink + tropField + "</color>" + "/" + cutMeClose;

        Debug.Log("achieve cut "+ tropField);
        Debug.Log("total cut me "+ cutMeClose);

        /// <summary>
        /// move the filler bar ,glowing effect,rank number,and filter
        /// until texts
        /// </summary>

        _fillerImage.GetComponent<RectTransform>().localPosition = new Vector2(-2.5f, 15);
        _glowingEffect.GetComponent<RectTransform>().localPosition = new Vector2(-1.5f, 15);
        _fillerBackground.GetComponent<RectTransform>().localPosition = new Vector2(-1.5f, 15);

        _rankImage.localPosition = new Vector2(-50.5f, 52.5f);

        _updateTextInformation[0].GetComponent<RectTransform>().localPosition = new Vector2(-52, 73.5f);
        _updateTextInformation[1].GetComponent<RectTransform>().localPosition = new Vector2(-84, -22f);
        _updateTextInformation[2].GetComponent<RectTransform>().localPosition = new Vector2(134, -21f);
        _updateTextInformation[4].GetComponent<RectTransform>().localPosition = new Vector2(12.2f, -21.2f);
       

        _updateTextInformation[3].gameObject.SetActive(false);

        float _getfilValue;
        // Both halves go through int.Parse, so the text needs whole numbers on each side of the
        // slash. An achieved value at or above the total fills the bar; otherwise 12/30 gives 1/30
        // * 12 = 0.4.
        if (int.Parse(tropField) >= int.Parse(cutMeClose))
        {
            _getfilValue = 1;
        }
        else
        {
            float measureFiller = 1 / float.Parse(cutMeClose);
            _getfilValue = measureFiller * (float.Parse(tropField));
        }
        // Tweens from the bar's current fill, which WhiteUpdateBlinkingInformation set earlier.
        StartCoroutine(FadeImageFloat(_fillerImage,_fillerImage.fillAmount, _getfilValue, .5f));
    }
    private IEnumerator FadeImageFloat(Image _img, float start, float end, float time)
    {
        // The sound plays once when the animation starts, not on every frame.
        ImproSceneManager.Instance.PlaySubParaUpSE();

        _img.fillAmount = start;
        var startTime = Time.time;
        var deltaValue = end - start;
        float time_difference = 0;
        // Linear interpolation checked once per frame: going from 0.2 to 0.4 over 0.5 seconds
        // gives 0.3 after 0.25 seconds, and the last step snaps exactly to end.
        while (time_difference < time)
        {
            yield return new WaitForEndOfFrame();
            time_difference = Time.time - startTime;/// calculates frame by frame of the function time
            if (time_difference > 0)
            {
                var eval = time_difference / time;
                var assignValue = start + deltaValue * eval;
                if (time_difference >= time)
                {
                    assignValue = end;
                }
                _img.fillAmount = assignValue;
            }
        }
    }
    /// <summary>
    /// parsed data for achieve and current for measurment of 
    /// filler image and also for the calulation of glowing effects
    /// </summary>
    /// <param name="_maxStamina"></param>
    /// <param name="_current"></param>
    /// <param name="_achieve"></param>
    public void WhiteUpdateBlinkingInformation(ref float _maxStamina , ref int _current ,ref int _achieve)
    {
        var addedCurrentAchieve = _current + _achieve;
        // The int sum divided by a float gives a float: max 100, current 40 and achieve 15 make
        // the glow 0.55 and the bar 0.4, so the glow shows the gain beyond the bar.
        float _glowEffectFillerAmount = addedCurrentAchieve / _maxStamina;
        float _currentFillerAmount = _current / _maxStamina;
        _glowingEffect.fillAmount = _glowEffectFillerAmount;
        _fillerImage.fillAmount = _currentFillerAmount;
        // The glow fades out and back every 0.7 seconds without end.
        _glowingEffect.DOFade(0, .7f).SetLoops(-1, LoopType.Yoyo);
    }
}
