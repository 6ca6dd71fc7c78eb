/*
 * Plays the leader-skill cut-in as a set of DOTween animations that all start together. Two images
 * fill in and out, and a slide panel enters and leaves with a shake of the our panel in between. A
 * right-side image and the link-skill icon panel enter from the right and leave again.
 * Open_OurLeaderSkill is a coroutine that starts these tweens, waits a fixed total time and then
 * hides its GameObject, so a caller can yield on it to know when the cut-in is over. A static
 * Instance exposes the one live component.
 */
using AuditionSceneExtensions;
using fentaNor;
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class AuditionLeaderSkill : MonoBehaviour
{
    public static AuditionLeaderSkill Instance;

    #region SerializeFields
    [SerializeField] RectTransform our;
    [SerializeField] RectTransform rival;
    [SerializeField] float shakeTime;
    [SerializeField] float shakeAmount;

    [SerializeField] Image upToDown;
    [SerializeField] float upToDownTime_Open;
    [SerializeField] float upToDownTime_Wait;
    [SerializeField] float upToDownTime_Close;
    [SerializeField] Image leftToRight;
    [SerializeField] float leftToRightTime_Open;
    [SerializeField] float leftToRightTime_Wait;
    [SerializeField] float leftToRightTime_Close;
    [SerializeField] RectTransform leftToRightSlide;
    [SerializeField] float leftToRightSlideTime_Open;
    [SerializeField] float leftToRightSlideTime_Wait;
    [SerializeField] float leftToRightSlideTime_Close;

    [SerializeField] Image RightToLeft;
    [SerializeField] float RightToLeftTime_Open;
    [SerializeField] float RightToLeftTime_Wait;
    [SerializeField] float RightToLeftTime_Close;
    [SerializeField] float TotalTeamEffectTime;

    [SerializeField] RectTransform linkSkillIconPnl;
    [SerializeField] AuditionLinkSkillIcon linkSkillIcon_prefab;
    public float linkSkillIconSpacing;
    #endregion

    void Awake()
    {
        // The first instance to wake becomes Instance; any later one destroys only this component
        // and leaves its GameObject in place.
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(this);
        }
    }

    public void Initialize()
    {
    }

    public IEnumerator Open_OurLeaderSkill()
    {
        // None of the tweens started below are awaited; each chain runs on its own timing.
        ChangeFillAmount(upToDown, upToDownTime_Open, upToDownTime_Wait, upToDownTime_Close);
        ChangeFillAmount(leftToRight, leftToRightTime_Open, leftToRightTime_Wait, leftToRightTime_Close);

        leftToRightSlide.MoveFromLeft(leftToRightSlideTime_Open, Ease.OutCubic, 0, () =>
        {
            // The base height is read from the local position, which the shake also moves,
            // so the panel comes to rest where it started.
            var posY = our.localPosition.y;
            // The shake runs four legs: with shakeAmount 10 and shakeTime 0.1, the panel goes to
            // posY+10 in 0.1s, to posY-10 in 0.2s, back to posY+10 in 0.2s and to posY in 0.1s,
            // 0.6s in all.
            our.DOLocalMoveY(posY + shakeAmount, shakeTime)
               .OnComplete(() =>
               {
                   our.DOLocalMoveY(posY - shakeAmount, shakeTime * 2)
                      .OnComplete(() =>
                      {
                          our.DOLocalMoveY(posY + shakeAmount, shakeTime * 2)
                             .OnComplete(() =>
                             {
                                 our.DOLocalMoveY(posY, shakeTime);
                             });
                      });
               });
            leftToRightSlide.MoveToLeft(leftToRightSlideTime_Wait, Ease.InCubic, leftToRightSlideTime_Close, null);
        });

        RightToLeft.GetComponent<RectTransform>().MoveFromRight(RightToLeftTime_Open, Ease.OutCubic, 0, () =>
        {
            RightToLeft.GetComponent<RectTransform>().MoveToRight(RightToLeftTime_Close, Ease.InCubic, RightToLeftTime_Wait, null);
        });
        linkSkillIconPnl.MoveFromRight(RightToLeftTime_Open, Ease.OutCubic, 0, () =>
        {
            linkSkillIconPnl.MoveToRight(RightToLeftTime_Close, Ease.InCubic, RightToLeftTime_Wait, null);
        });
        // TotalTeamEffectTime has to cover the longest chain above, because the object is
        // deactivated at this point whether or not the tweens have finished.
        yield return new WaitForSeconds(TotalTeamEffectTime);

        gameObject.SetActive(false);
    }

    void ChangeFillAmount(Image image, float openTime, float waitTime, float closeTime)
    {
        Debug.Log("FillAmount処理します！image:" + image.gameObject.name);
        // Fills from the current amount to 1 over openTime, holds for waitTime, then empties to 0
        // over closeTime. With 0.3, 1 and 0.3, the image is full after 0.3s and empty again at
        // 1.6s.
        DOTween.To(() =>
                   {
                       return image.fillAmount;
                   },
                   x => image.fillAmount = x,
                   1, openTime).OnComplete(() => {
                       DOVirtual.DelayedCall(waitTime, () =>
                       {
                           DOTween.To(() =>
                                      {
                                          return image.fillAmount;
                                      },
                                      x => image.fillAmount = x,
                                      0, closeTime);
                       });
                   });
    }

    public void Close()
    {
    }

    public void OnOKTouch()
    {
    }
}
