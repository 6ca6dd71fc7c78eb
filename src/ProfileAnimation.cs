/*
 * Plays the profile panel's intro and outro animations. FadeInProfile resets every image to a
 * start colour and offset position, then builds one DOTween sequence that fades the panel in and
 * slides and tints the parts into place. FadeOutProfile kills that sequence, fades the panel out,
 * and only deactivates the panel and re-enables the close button once the fade finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using fentaNor;

public class ProfileAnimation : MonoBehaviour
{
    public Image HeaderImage;
    public Image IconImage;
    public Image FollowImage;
    public Image FollowedImage;
    public Image BirthImage;
    public Image PlaceImage;
    public CanvasGroup ProfileCG;
    public Button CloseButton;

    private Sequence seq;
    private Sequence seq2;

    /// <summary>
    /// Each Ini/End pair is a start and end local position. Header and icon move only on Y, 20
    /// units down. The four info images move 13 units left and 13 down.
    /// </summary>
    private Vector2 HeaderIniPos = new Vector2(0f, 220f);
    private float HeaderEndPosY = 200f;
    private Vector2 IconIniPos = new Vector2(-395f, 110f);
    private float IconEndPosY = 90f;
    private Vector2 FollowIniPos = new Vector2(-372f, -15);
    private Vector2 FollowEndPos = new Vector2(-385f, -28);
    private Vector2 FollowedIniPos = new Vector2(-77f, -15);
    private Vector2 FollowedEndPos = new Vector2(-90f, -28);
    private Vector2 BirthIniPos = new Vector2(233f, -15);
    private Vector2 BirthEndPos = new Vector2(220f, -28);
    private Vector2 PlaceIniPos = new Vector2(233f, 43f);
    private Vector2 PlaceEndPos = new Vector2(220f, 30f);
    private Color transparent = new Color(1, 1, 1, 0);
    private Color translucent = new Color(1, 1, 1, 0.3f);

    public void FadeInProfile()
    {
        // Every value is reset before the sequence is built. That way a fade that was killed
        // halfway through leaves no leftover alpha or offset the next time the panel opens.
        ProfileCG.alpha = 0;

        HeaderImage.color = translucent;
        IconImage.color = translucent;
        FollowImage.color = transparent;
        FollowedImage.color = transparent;
        BirthImage.color = transparent;
        PlaceImage.color = transparent;

        HeaderImage.transform.localPosition = HeaderIniPos;
        IconImage.transform.localPosition = IconIniPos;
        FollowImage.transform.localPosition = FollowIniPos;
        FollowedImage.transform.localPosition = FollowedIniPos;
        BirthImage.transform.localPosition = BirthIniPos;
        PlaceImage.transform.localPosition = PlaceIniPos;

        seq = DOTween.Sequence();
    
        // Timeline: the panel fades over 0–0.5 s. The icon moves over 0.5–1.2 s and tints over
        // 0.5–1.5 s. The header moves over 0.2–0.8 s and tints over 0.2–1.2 s. The four info
        // images move over 0.5–1.0 s and tint over 0.5–1.5 s. The whole sequence lasts 1.5 s.
        seq.Append(ProfileCG.DOFade(1, 0.5f));

        seq.Append(IconImage.transform.DOLocalMoveY(IconEndPosY, 0.7f));
        seq.Join(IconImage.DOColor(Color.white, 1f));

        // Insert places a tween at an absolute time, and each following Join starts at that same
        // time. That is why the header tint begins at 0.2 s and not at the end of the icon move.
        seq.Insert(0.2f, HeaderImage.transform.DOLocalMoveY(HeaderEndPosY, 0.6f));
        seq.Join(HeaderImage.DOColor(Color.white, 1f));
      
        seq.Insert(0.5f, FollowImage.transform.DOLocalMove(FollowEndPos, 0.5f));
        seq.Join(FollowImage.DOColor(Color.white, 1f));
        seq.Join(FollowedImage.transform.DOLocalMove(FollowedEndPos, 0.5f));
        seq.Join(FollowedImage.DOColor(Color.white, 1f));
        seq.Join(BirthImage.transform.DOLocalMove(BirthEndPos, 0.5f));
        seq.Join(BirthImage.DOColor(Color.white, 1f));
        seq.Join(PlaceImage.transform.DOLocalMove(PlaceEndPos, 0.5f));
        seq.Join(PlaceImage.DOColor(Color.white, 1f));
    }

    public void KillSequence()
    {
        seq.Kill();
    }

    public void FadeOutProfile()
    {
        // Kills the intro first, so the fade-in cannot keep raising the alpha while the fade-out
        // lowers it.
        KillSequence();
        // The close button stays disabled until EndAnimation. This blocks repeat clicks during the
        // 0.5 s fade.
        CloseButton.interactable = false;
        SingletonMonoBehaviour<TwiSEController>.Instance.PlayTapSound();
        seq2 = DOTween.Sequence();
        seq2.Append(ProfileCG.DOFade(0, 0.5f));

        seq2.OnComplete(() => {
            EndAnimation();
        });

    }

    /// <summary>
    /// Runs only from seq2's OnComplete. The panel is deactivated after its alpha reaches 0, not
    /// before.
    /// </summary>
    void EndAnimation()
    {
        CloseButton.interactable = true;
        ProfileCG.gameObject.SetActive(false);
        
    }
}
