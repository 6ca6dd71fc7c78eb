/*
 * Drives a character panel with an experience gauge. Init writes the texts and builds a rarity
 * frame and card image from ImproCardDadaFrame. WhiteUpdate sets the current fill and a blinking
 * fill for the gain. CleanUp switches to the result layout and reads the "gained/max" text in text
 * 3 to animate the base bar, with FadeImageFloat doing the timed fill.
 */
using fentaNor;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using V2Load;

public class ImproItemCtExp : MonoBehaviour
{
    [SerializeField]
    Text[] _modifiableText;

    [SerializeField]
    Image[] _bars;

    [SerializeField]
    GameObject _title;

    [SerializeField]
    RectTransform[] _moveMeAtCleanUp;

    [SerializeField]
    Image _characterCard;

    [SerializeField]
    cardFrameFactory factoryFrame;

    public void Init(ref string[] _sentData)
    {

        // Loops over the text fields, so _sentData needs at least as many entries as
        // _modifiableText.
        for (int i = 0; i < _modifiableText.Length; i++)
        {
            _modifiableText[i].text = _sentData[i];
        }

        // The frame prefab is cloned as a child of the card image, then built and trimmed for the
        // character's rarity.
        cardFrameFactory m_card = GameObject.Instantiate(factoryFrame, _characterCard.GetComponent<RectTransform>());

        int m_classFrame = ImproCardDadaFrame.Instance.charRarity;

        m_card.CreateFrame(m_classFrame);

        m_card.EraseDiamonds(m_classFrame);

        // The sprite name is "card_icon_" followed by the card id and the suffix from
        // GetClassUpImage.
        string _card = "card_icon_" + ImproCardDadaFrame.Instance.cardId + ImproCardDadaFrame.Instance.GetClassUpImage();

        SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite(_card, (_) =>
        {
            _characterCard.sprite = _;
        }, false);

    }

    public void WhiteUpdate(ref int _current, ref int achieve, ref int max)
    {
        //現在のCtExpゲージ
        float m_update = (float)_current / (float)max;
        // Float division, so a current of 30 against a max of 60 fills half the bar. A max of 0
        // throws nothing but yields a non-finite fill.
        _bars[0].fillAmount = m_update;

        //もし取得量が、MAXよりも大きい場合

        if (achieve > max)
        {
            // A gain above max is capped at a full bar. For example, 45 of 60 fills 0.75 and 80 of
            // 60 fills 1; either way the bar blinks with an endless yoyo fade.
            _bars[1].fillAmount = 1;
            _bars[1].DOFade(0, 0.5f).SetLoops(-1, LoopType.Yoyo);
        }
        else
        {
            float m_getBar = (float)achieve / (float)max;
            _bars[1].fillAmount = m_getBar;
            _bars[1].DOFade(0, 0.5f).SetLoops(-1, LoopType.Yoyo);
        }
    }

    public void CleanUp()
    {
        _title.SetActive(false);
        _moveMeAtCleanUp[0].localPosition = new Vector2(0f, 55f);
        _moveMeAtCleanUp[1].localPosition = new Vector2(57f, -18f);
        _moveMeAtCleanUp[2].localPosition = new Vector2(-75f, -31f);
        _moveMeAtCleanUp[3].localPosition = new Vector2(-4f, -61f);

        //(前/後ろ)のデータを変更して欲しい
        //ここのコードなボロボロだなー
        string m_text = _modifiableText[3].text;
        string first = string.Empty;
        string second = string.Empty;

        // Splits text 3 at the first '/', turning "45/60" into "45" and "60". Without a '/' the
        // second part stays empty, and int.Parse below throws FormatException.
        for (int i = 0; i < m_text.Length; i++)
        {
            if (m_text[i] != '/')
            {
                first = first + m_text[i];
            }
            else if(m_text[i] == '/')
            {
                for (int j = i + 1; j < m_text.Length; j++)
                {
                    second = second + m_text[j];
                }
                break;
            }
        }

        // Only the part before the slash turns pink.
        _modifiableText[3].text = IFCode.ColorStartPink + first + "</color>/" + second;

        // A value above the maximum fills the bar completely; otherwise "45/60" animates the bar
        // to 0.75.
        if (int.Parse(first) > int.Parse(second))
        {
            StartCoroutine(FadeImageFloat(_bars[0], _bars[0].fillAmount, 1f, 0.5f));
            return;
        }

        float m_anim = float.Parse(first) / float.Parse(second);
        StartCoroutine(FadeImageFloat(_bars[0], _bars[0].fillAmount, m_anim, 0.5f));
        
    }

    /// <summary>
    /// Plays a sound, then moves fillAmount linearly from start to end over time seconds measured
    /// with Time.time, stepping once at each frame end. For example, going from 0.5 to 0.75 over
    /// 0.5 s gives 0.625 at 0.25 s. The last step snaps to end, so the bar lands exactly on the
    /// target.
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


}
