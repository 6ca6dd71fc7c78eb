using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using V2Load;

using DG.Tweening;
using UniRx;

/// <summary>
/// Class Name: ImproItemParams
/// Description: UI Manupulation Behavior for showing indivisual stuffs
/// </summary>
public class ImproItemParams : MonoBehaviour
{
    /// <summary>
    /// Import the character sprites
    /// </summary>
    [SerializeField] private Image m_characterImg;
    [SerializeField] private GameObject m_title;
    [SerializeField] private GameObject[] m_params;
    /// <summary>
    /// 0 bursthup, 1 numberbase , 2 PlusMax , 3 Arrow
    /// </summary>
    [SerializeField] private Text[] m_displayText;
    [SerializeField] private Image[] m_filler;
    [SerializeField]private Image[] m_whiteGlower;
    [SerializeField] private Text[] m_currentValue;
    [SerializeField]
    private RectTransform[] m_burshupMove;
    [SerializeField] cardFrameFactory factoryFrame;

    /// <summary>
    /// Zero = VO
    /// 1 = AC
    /// 2 = SE
    /// </summary>
    /// <param name="_currentParam"></param>
    /// <param name="_sentData"></param>
    public void Init(ref int _currentParam , ref string[] _sentData)
    {
        // The index picks which stat row to show: 0, 1 or 2, matching the cases in CleanUp.
        m_params[_currentParam].SetActive(true);
        for (int i = 0; i < m_displayText.Length; i++)
        {
            // _sentData must hold at least as many entries as m_displayText.
            m_displayText[i].text = _sentData[i].ToString();
        }

        var frame = Instantiate(factoryFrame, m_characterImg.GetComponent<RectTransform>());
        var rarity = ImproCardDadaFrame.Instance.charRarity;
        /// <summary>
        /// create frames
        /// erase item populated over
        /// </summary>
        frame.CreateFrame(rarity);
        frame.EraseDiamonds(rarity);

        /// <summary>
        /// GET CHARACTER CARD SPRITE AND SET THE BUILDING BASED
        ///ON THE CHARACTER RARITY
        /// </summary>
        string result = "card_icon_" + ImproCardDadaFrame.Instance.cardId + ImproCardDadaFrame.Instance.GetClassUpImage();
        V2ResourceManager.Instance.GetSprite(result, delegate (Sprite jon) {
            m_characterImg.sprite = jon;
        }, false);
    }
    /// <summary>
    /// will be called depending on which of the index will be first to be called in
    /// Delegate
    /// </summary>
    /// <param name="_current"></param>
    /// <param name="_max"></param>
    public void Filler(ref int _current , ref int _max ,ref int _currentParam)
    {
        // _max of zero gives an infinite or NaN fill, which Image clamps or misdraws.
        m_filler[_currentParam].fillAmount = (float)_current / (float)_max;
        m_currentValue[_currentParam].text = _current.ToString();
    }
    public void WhiteFiller(ref int _achieve , ref int _max, ref int _currentParam)
    {
        m_whiteGlower[_currentParam].fillAmount = (float)_achieve / (float)_max;
        // The white bar blinks forever once started.
        m_whiteGlower[_currentParam].DOFade(0, .5f).SetLoops(-1, LoopType.Yoyo);
    }
    private void setAchieveParam(ref string pinkAchieve)
    {
        // Wraps the value in pink rich-text tags, so m_displayText[1] no longer parses as a number
        // afterwards; CleanUp reads it before calling this.
        m_displayText[1].text =IFCode.ColorStartPink + pinkAchieve + "</color>";
    }
    private IEnumerator FadeImageFloat(Image _img , float start , float end , float time)
    {
        ImproSceneManager.Instance.PlaySubParaUpSE();

        _img.fillAmount = start;
        var startTime = Time.time;
        var deltaValue = end - start;
        float time_difference = 0;
        // Interpolates linearly on Time.time over the given duration and snaps to the end value on
        // the last step, so timeScale affects it.
        while(time_difference < time)
        {
            yield return new WaitForEndOfFrame();
            time_difference = Time.time - startTime;/// calculates frame by frame of the function time
            if(time_difference > 0)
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
    public void CleanUp()
    {
        // Read before setAchieveParam rewrites this text with colour tags; the text must be plain
        // numeric at this point.
        var currentEnding = float.Parse(m_displayText[1].text.ToString());
        var getparameterToChange = ImproSceneManager.Instance.currentParam;

        m_burshupMove[0].localPosition = new Vector2(-67, 40);
        m_burshupMove[1].localPosition = new Vector2(-67, -13);
        m_burshupMove[2].localPosition = new Vector2(47, 40);

        // Any parameter index other than 0 to 2 leaves the maximum at zero, which makes the later
        // division infinite and the fill clamp to 1.
        float setMaxValue = 0;
        switch (getparameterToChange)
        {
            case 0:
                setMaxValue = ImproCardDadaFrame.Instance.voPlusMax;
                break;
            case 1:
                setMaxValue = ImproCardDadaFrame.Instance.acPlusMax;
                break;
            case 2:
                setMaxValue = ImproCardDadaFrame.Instance.sePlusMax;
                break;
            default:
                break;
        }
        m_title.SetActive(false);
        m_displayText[2].gameObject.SetActive(false);
        bool getResult;
        // True when the room left below the maximum is smaller than the gain shown in
        // m_displayText[2], e.g. max 500, base 450, gain 80: 50 < 80, so the maximum is shown.
        if (setMaxValue - int.Parse(m_displayText[1].text.ToString()) < int.Parse(m_displayText[2].text.ToString()))
        {
            getResult = true;
        }else
        {
            getResult = false;
        }
        
        if (getResult == true )
        {
            /// <summary>
            /// achievement is greater than the max value it must
            /// be possible to find distance of that
           /// </summary>
            var nominateMax = ((int)setMaxValue).ToString();
            setAchieveParam(ref nominateMax);
            m_currentValue[getparameterToChange].text = nominateMax;
        }
        else
        {
            var getValue = m_displayText[1].text.ToString();
            setAchieveParam(ref getValue);
            m_currentValue[getparameterToChange].text = getValue;
        }
        // Clamped so the bar never passes full; e.g. 600 of a 500 maximum still fills to 1.
        float getFill = currentEnding / setMaxValue;
        if (getFill >= 1)
        {
            getFill = 1;
        }
        StartCoroutine(FadeImageFloat(m_filler[getparameterToChange], m_filler[getparameterToChange].fillAmount, getFill, .5f));
    }
}
