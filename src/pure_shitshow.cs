/*
 * Plays a chained DOTween bubble animation. The big bubble grows first. When its tween starts, the
 * small bubble's tween starts after a 0.5s delay, and that in turn starts the mini bubble's. When
 * each bubble finishes growing, it scales toward 10.5 and its Image fades to zero after a 0.5s
 * delay.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class pure_shitshow : MonoBehaviour
{
    [SerializeField] private RectTransform m_bigBubble;
    [SerializeField] private RectTransform m_smallBubble;
    [SerializeField] private RectTransform m_miniBubble;

    public IEnumerator PlayAnimation()
    {
        // The big bubble scales to 1.5 over 2 seconds. OnStart fires as this tween begins, so the
        // smaller bubbles animate at the same time instead of waiting for it to finish.
        m_bigBubble.DOScale(1.5f, 2f).OnStart(() =>
        {
            m_smallBubble.DOScale(0.7f, 1.5f).SetDelay(0.5f).OnStart(() =>
            {
                m_miniBubble.DOScale(1f, 1.5f).OnStart(() =>
                {
                    // While the mini bubble grows to 1, its rotation is also tweened back to zero
                    // over 1 second.
                    m_miniBubble.DORotate(Vector2.zero, 1f);
                })
                .OnComplete(() =>
                {
                    m_miniBubble.DOScale(10.5f, 20.5f);
                    m_miniBubble.GetComponent<Image>().DOFade(0f, 0.5f).SetDelay(0.5f).OnStart(() =>
                    {
                        m_miniBubble.DOScale(10.5f, 3f);
                    });
                });
            })
            .OnComplete(() =>
            {
                m_smallBubble.DOScale(10.5f, 20.5f);
                m_smallBubble.GetComponent<Image>().DOFade(0f, 0.5f).SetDelay(0.5f).OnStart(() =>
                {
                    m_smallBubble.DOScale(10.5f, 3f);
                });
            });
        })
        .OnComplete(() =>
        {
            m_bigBubble.DOScale(10.5f, 20.5f);
            m_bigBubble.GetComponent<Image>().DOFade(0f, 0.5f).SetDelay(0.5f).OnStart(() =>
            {
                m_bigBubble.DOScale(10.5f, 3f);
            });
        });

        // The coroutine yields for a single frame and then ends, while the tweens keep running. A
        // caller that waits on it does not wait for the animation to finish.
        yield return null;
    }
}
