/*
 * Combines the animation steps attached to one GameObject into a DOTween sequence. The first
 * isoMainAnim component acts as the controller, and the others are subclass steps that override
 * the virtual hooks for their tween, start time, loop count and ID. PlayAnimation builds a
 * sequence from the steps whose ID matches and attaches the start and finish callbacks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;

public class isoMainAnim : MonoBehaviour
{
    [NonSerialized]
    public animationType m_selectedAnim;
    protected int m_animCount;
    List<isoMainAnim> m_animseq;

    Sequence seq;

    private void Awake()
    {
        // GetComponents includes this component; index 0 is removed as the controller, so the
        // controller must come first among the object's isoMainAnim components.
        m_animseq =new List<isoMainAnim>(gameObject.GetComponents<isoMainAnim>());
        m_animseq.RemoveAt(0);
        m_animCount = m_animseq.Count;
        for (int i = 0; i < m_animCount; i++) {
            m_animseq[i].SetInit();
        }
    }

    public IEnumerator PlayAnimation(string _id, UnityAction _start=null, UnityAction _finish=null)
    {
        seq = DOTween.Sequence();
        for (int i = 0; i < m_animCount; i++)
        {
            if (_id != m_animseq[i].GetAnimationID()) {
                continue;
            }
                

            // A step with a nonzero start time is inserted at that time, and one with 0 is
            // appended after what is already there. A negative loop count only builds the step's
            // tween and leaves it out of the sequence, so the sequence callbacks do not wait for
            // it.
            if (m_animseq[i].GetAnimationLoopCount() >= 0)
            {
                if (m_animseq[i].GetStartAnimationTime() != 0)
                    seq.Insert(m_animseq[i].GetStartAnimationTime(), m_animseq[i].GetAnimation());
                else
                {
                    seq.Append(m_animseq[i].GetAnimation());
                }
            }
            else
            {
                m_animseq[i].GetAnimation();
            }
        }
        seq.OnStart(() =>
        {
            if (_start != null)
                _start();
        })
        .OnComplete(() => 
        {
            if (_finish != null)
                _finish();
        });
        yield return null;
    }

    public void ResetAnim() {
        for (int i = 0; i < m_animCount; i++)
        {
            m_animseq[i].ResetAnimation();
        }
    }

    protected virtual Sequence GetAnimation() { return seq; }
    protected virtual void ResetAnimation() { }
    protected virtual float GetStartAnimationTime() { return 0.0f; }
    protected virtual int GetAnimationLoopCount() { return 0; }
    protected virtual string GetAnimationID() { return string.Empty; }
    protected virtual void SetInit() { }
    public enum animationType
    {
        Jump = 0, //ジャンプ
        Move, //移動　
        Scale, //拡縮
        Rotate, //回転
        Fade, //透明度
        Fill,
        Path,
        GroupFade
    };
}
