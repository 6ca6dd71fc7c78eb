/*
 * Shows a stamina bar for one of two stamina kinds, chosen by
 * ImproSceneManager.Instance._shareluckyValue being 6 or 7, with a blinking overlay for the amount
 * restored. Init fills the texts, and WhiteUpdateBlinkingInformation sets the bar and glow from
 * numbers. UpdateStamniaInformation hides the glow and animates the bar toward the restored share
 * of the maximum, reading that maximum from the player data store into _maxStamina. CleanUpResult
 * rewrites and moves the texts for the result layout.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Class Name: ImproItemStamina
/// Description: UI Manupulation Behavior for showing indivisual stuffs
/// </summary>
public class ImproItemStamina : MonoBehaviour
{
    [SerializeField] private Text[] _updateTextInformation;
    [SerializeField] private Image _fillerImage;
    [SerializeField] private Image _glowingEffect;
    [SerializeField] private RectTransform _nothappywiththisArrow;
    /// <summary>
    /// Only UpdateStamniaInformation sets this; WhiteUpdateBlinkingInformation takes its own
    /// parameter of the same name, which hides this field.
    /// </summary>
    private int _maxStamina;
    [SerializeField]
    private GameObject _title;

    /// <summary>
    /// Initailize and assign informations from the other script
    /// </summary>
    /// <param name="_passingInformation"></param>
    public void Init(ref string[] _passingInformation)
    {
        for (int i = 0; i < _passingInformation.Length; i++)
        {
            _updateTextInformation[i].text = _passingInformation[i];
        }
    }
    public void UpdateStamniaInformation()
    {
        _glowingEffect.gameObject.SetActive(false);
        // For any value other than 6 or 7 the field keeps its earlier value, which is 0 before the
        // first assignment.
        if(ImproSceneManager.Instance._shareluckyValue == 6)
        {
            _maxStamina = ImproSceneManager.Instance.takeData.TakeInt("PlayerGameInfo", "G1StaminaMax");
        }else if(ImproSceneManager.Instance._shareluckyValue == 7)
        {
            _maxStamina = ImproSceneManager.Instance.takeData.TakeInt("PlayerGameInfo", "G2StaminaMax");
        }
        Debug.Log("max stami " + _maxStamina);
        var measureLineFill = 1f / _maxStamina;
        Debug.Log("measure stick " + measureLineFill);
        // The target fill is staminaIncreasedBy divided by the maximum: a max of 50 and an
        // increase of 20 give 0.02 * 20 = 0.4; results of 1 or more are capped at a full bar.
        var revelation = measureLineFill * ImproSceneManager.Instance.staminaIncreasedBy;
        if (revelation >= 1)
        {
            StartCoroutine(FadeImageFloat(_fillerImage, _fillerImage.fillAmount, 1, .5f));
        }
        else
        {
            StartCoroutine(FadeImageFloat(_fillerImage, _fillerImage.fillAmount, revelation, .5f));
        }

    }
    public IEnumerator FadeImageFloat(Image _img, float start, float end, float time)
    {
        ImproSceneManager.Instance.PlaySubParaUpSE();

        _img.fillAmount = start;
        var startTime = Time.time;
        var deltaValue = end - start;
        float time_difference = 0;
        while (time_difference < time)
        {
            // Waits until the end of each frame, so the first change shows a frame after the start
            // value is set; the loop stops once the elapsed time reaches the duration.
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
    public void CleanUpResult()
    {
        _title.SetActive(false);

        var nominateStamina = string.Empty;
        if(ImproSceneManager.Instance._shareluckyValue == 6)
        {
            // IP for value 6 and AP for 7; any other value leaves only the fixed message in text
            // 2.
            nominateStamina = IFCode.ColorStartPink + "IP" + "</color>";
        }else if(ImproSceneManager.Instance._shareluckyValue == 7)
        {
            nominateStamina = IFCode.ColorStartPink + "AP" + "</color>";
        }
        var staminanstring = IFCode.ColorStartBlack + "が回復しました！" + "</color>";
        _updateTextInformation[2].text = nominateStamina + staminanstring;
        var getString = _updateTextInformation[1].text.ToString();
        string tropField = string.Empty;
        string cutMeClose = string.Empty;
        // Same split at the first slash as the rank display: "35/50" becomes a pink "35" followed
        // by "/50". Without a slash the whole text comes before a trailing slash. Nothing is
        // parsed here, so non-numeric text is kept as it is.
        for (int i = 0; i < getString.Length; i++)
        {
            if (getString[i] != ('/'))
            {
                tropField += getString[i];
            }
            else if (getString[i] == '/')
            {
                for (int j = i + 1; j < getString.Length; j++)
                {
                    cutMeClose += getString[j];
                }
                break;
            }
        }
        var enapslingulate = IFCode.ColorStartPink + tropField + "</color>";
        _updateTextInformation[1].text = enapslingulate + "/" + cutMeClose;
                
         //----move the text Dialogs
        _updateTextInformation[0].GetComponent<RectTransform>().localPosition = new Vector2(-83, -21);
        _updateTextInformation[1].GetComponent<RectTransform>().localPosition = new Vector2(106, -21);
        _updateTextInformation[2].GetComponent<RectTransform>().localPosition = new Vector2(12.5f, -51);
        _nothappywiththisArrow.localPosition = new Vector2(12.2f, -19.7f);
    }
    /// <summary>
    ///  parsed data for achieve and current for measurment of 
    /// filler image and also for the calulation of glowing effects
    /// </summary>
    /// <param name="_maxStamina"></param>
    /// <param name="_current"></param>
    public void WhiteUpdateBlinkingInformation(ref float _maxStamina, ref int _current)
    {
        Debug.Log("stamina current " + _current);
        // The glow shows only the restored amount, not current plus restored: max 100, restore 30
        // and current 40 give a glow of 0.3 and a bar of 0.4.
        float _glowEffectFillerAmount = ImproSceneManager.Instance.staminaIncreasedBy / _maxStamina;
        float _currentFillerAmount = _current / _maxStamina;
        _glowingEffect.fillAmount = _glowEffectFillerAmount;
        Debug.Log("checkIfOver1:" + _glowEffectFillerAmount + "  _glowingEffect.fillAmount "+ _glowingEffect.fillAmount
            + " currentFiller "+ _currentFillerAmount, this);
        _fillerImage.fillAmount = _currentFillerAmount;
        // Fades out and back every 0.7 seconds until UpdateStamniaInformation hides the glow.
        _glowingEffect.DOFade(0, .7f).SetLoops(-1, LoopType.Yoyo);
    }
}
