/*
 * Switches between the post list or detail view and the profile view, and remembers which one
 * opened the profile so that Back returns there. Opening the profile also replays two intros: a
 * staggered fade-and-slide of five character buttons, and a fade of the unit button group.
 */
using UnityEngine;
using DG.Tweening;
using fentaNor;

public class ProfileBackButton : MonoBehaviour
{
    public GameObject PostList;
    public GameObject Detail;
    public GameObject Profile;
    /// <summary>
    /// Set by MoveToProfile and read by Back. It must be set before Back is called, or Back
    /// restores the detail view by default.
    /// </summary>
    bool fromList;

    public CanvasGroup[] CharaButtons;
    public CanvasGroup UnitButtonCG;

    private DG.Tweening.Sequence seq;
    private DG.Tweening.Sequence seq2;

    Vector2[] IniPos =
    {
        new Vector2(-170, 160),
        new Vector2(330, 160),
        new Vector2(-170, -30),
        new Vector2(330, -30),
        new Vector2(-170, -220)
    };

    /// <summary>
    /// Each EndPos is its IniPos shifted down by 10 units, so every button settles slightly lower
    /// as it fades in.
    /// </summary>
    Vector2[] EndPos =
    {
        new Vector2(-170, 150),
        new Vector2(330, 150),
        new Vector2(-170, -40),
        new Vector2(330, -40),
        new Vector2(-170, -230)
    };

    public void MoveToProfile(bool fromlist)
    {
        fromList = fromlist;
        if (fromlist)
        {
            PostList.SetActive(false);
        }
        else
        {
            Detail.SetActive(false);
        }
        SingletonMonoBehaviour<TwiSEController>.Instance.PlayTapSound();
        Profile.SetActive(true);
        StartUnitButtonAnimation();
        StartAnimation();
    }

    public void Back()
    {
        Profile.SetActive(false);
        SingletonMonoBehaviour<TwiSEController>.Instance.PlayTapSound();
        if (fromList) {
            PostList.SetActive(true);
            // After showing the previous view, TwiineManager fades that view's buttons back in.
            SingletonMonoBehaviour<TwiineManager>.Instance.FadeInListButtons();
        } 
        else
        {
            Detail.SetActive(true);
            SingletonMonoBehaviour<TwiineManager>.Instance.FadeInDetailButtons();
        }

    }

    public void StartAnimation()
    {

        // The fixed count of 5 assumes CharaButtons, IniPos and EndPos each hold at least five
        // entries.
        for(int i = 0; i < 5; i++)
        {
            CharaButtons[i].alpha = 0;
            CharaButtons[i].transform.localPosition = IniPos[i];
        }

        // Kills any earlier sequence, so reopening the profile mid-animation does not leave two
        // tweens fighting over the same buttons.
        if(seq != null)
        {
            seq.Kill();
        }
        seq = DOTween.Sequence();

        seq.Append(CharaButtons[0].DOFade(1, 1));
        seq.Join(CharaButtons[0].transform.DOLocalMove(EndPos[0], 0.7f));


        // Button i starts at 0.2·i s, so the starts are 0, 0.2, 0.4, 0.6 and 0.8 s. Each fade
        // lasts 1 s and each move 0.7 s, so the last button finishes at 1.8 s.
        for (int i = 1; i < 5; i++)
        {
            seq.Insert(0.2f * i, CharaButtons[i].DOFade(1, 1));
            seq.Join(CharaButtons[i].transform.DOLocalMove(EndPos[i], 0.7f));
        }
     
    }

    void StartUnitButtonAnimation()
    {
        if(seq2 != null)
        {
            seq2.Kill();
        }
        UnitButtonCG.alpha = 0;

        seq2 = DOTween.Sequence();

        seq2.Append(UnitButtonCG.DOFade(1, 0.7f));
    }

}
