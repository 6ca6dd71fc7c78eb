/*
 * Plays a staged mask animation and then fades in a result panel. AnimationBegin scales MainMask
 * up and then OtherMask[0]; its completion starts AnimationEnd, which scales OtherMask[1] while
 * EndTitile scales and rotates. That completion waits DelayToResult before fading Result in and
 * MainMask out. While IsChanging is true, Update counter-scales Child so it keeps its on-screen
 * size as MainMask grows, and setting TestSwitch in the inspector starts the sequence once.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ImproBeginAnimation : MonoBehaviour
{
    public GameObject[] OtherMask = new GameObject[3];
    [Header("Main")]
    [SerializeField] public GameObject MainMask;
    [SerializeField] public GameObject EndTitile;
    public GameObject Child;
    public float FinalSize;
    public float ScaleUpTime;
    public bool TestSwitch;
    public bool IsChanging;
    public float[] OtherMaskFinalSize = new float[3];
    public float[] OtherMaskScaleUpTime = new float[3];
    public float[] OtherMaskDelayTime = new float[3];
    [Header("Result")]
    public CanvasGroup Result;
    public float ResultFadeInTime;
    public float DelayToResult;
    [Header("Test")]
    public float DelayTime;
    // Use this for initialization
    void Start()
    {

    }

    public void AnimationBegin()
    {
        Sequence Sequence = DOTween.Sequence();
        IsChanging = true;
        Sequence.Append(MainMask.transform.DOScale(FinalSize, ScaleUpTime));
        // The callback runs once MainMask reaches FinalSize, which stops Update's counter-scaling
        // of Child.
        Sequence.AppendCallback(ChangeIsOver);

        // Append returns the Sequence itself, so SetDelay here delays the whole sequence rather
        // than only the OtherMask[0] tween.
        Sequence.Append(OtherMask[0].transform.DOScale(OtherMaskFinalSize[0], OtherMaskScaleUpTime[0])).SetDelay(OtherMaskDelayTime[0]);
        Sequence.OnComplete(AnimationEnd);
    }
    private void AnimationEnd()
    {
        Sequence Sequence = DOTween.Sequence();
        Sequence.Append(OtherMask[1].transform.DOScale(OtherMaskFinalSize[1], OtherMaskScaleUpTime[1]));
        Sequence.Join(EndTitile.transform.DOScale(OtherMaskFinalSize[2], OtherMaskScaleUpTime[2]));
        // Again the delay applies to the whole second sequence; the index 2 entries of the mask
        // arrays drive EndTitile, not a mask.
        Sequence.Join(EndTitile.transform.DOLocalRotate(new Vector3(0f, 0f, -45f), OtherMaskScaleUpTime[2], RotateMode.Fast)).SetDelay(OtherMaskDelayTime[2]);
        Sequence.OnComplete(ImproEnd);
    }
    private void ImproEnd()
    {
        StartCoroutine(ImproEndIE());
    }
    private System.Collections.IEnumerator ImproEndIE()
    {
        yield return new WaitForSeconds(DelayToResult);
        Result.gameObject.SetActive(true);
        Result.DOFade(1f, ResultFadeInTime);
        MainMask.gameObject.GetComponent<CanvasGroup>().DOFade(0f, ResultFadeInTime);
    }
    private void ChangeIsOver()
    {
        IsChanging = false;
    }
    void Update()
    {
        if(TestSwitch)
        {
            TestSwitch = false;
            AnimationBegin();
        }
        if(IsChanging)
        {
            var NowScale = MainMask.transform.localScale.x;
            if (NowScale > 0f)
            {
                // Example: with MainMask at scale 4, Child is set to 0.25, so their product stays
                // 1. The check skips scale 0, which would divide by zero.
                Child.transform.localScale = new Vector3(1f / NowScale, 1f / NowScale, 1f / NowScale);
            }
        }
    }
}
