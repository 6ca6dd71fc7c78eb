using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class MoveOnClickM : MonoBehaviour
{
    private RectTransform rect;

    private Sequence sequence;
    /// <summary>
    /// With the defaults of 3 and 1, these are added to the world-space target computed in Move2
    /// rather than applied as distances from the current position.
    /// </summary>
    float MoveX = 3;    //ボタンが移動するX座標の長さを示す
    float MoveY = 1;　//ボタンが移動するY座標の長さを示す
    float moveTime = 1.5f;  //ボタンが移動するのにかかる時間の長さを示す
    private Image image;
    private Image image1;
    private Image image2;
    private Image image3;
    private Image image4;
    private Vector3 location;
    private Vector3 world;
    private Button ButtonNow;
    private GameObject ParticleDrag;
    private IEnumerator coroutine;
    private GameObject WorkAward;

    /// <summary>
    /// This is the wobble amplitude around Z. Move swings to +10 degrees, then to -10 over twice
    /// slope_duration, then back, so the wobble takes 0.15 + 0.3 + 0.15 seconds before the 0.5
    /// second scale step.
    /// </summary>
    Vector3 slope_rotation = new Vector3(0, 0, 10);
    float slope_duration = 0.15f;


    void Awake()
    {
        rect = GetComponent<RectTransform>();
        // Each Find path must exist under this object. A missing child makes Find return null, and
        // the .gameObject access then throws during Awake.
        image = rect.Find("Image").gameObject.GetComponent<Image>();
        image1 = rect.Find("Slider/Background").gameObject.GetComponent<Image>();
        image2 = rect.Find("Slider/Fill Area/Fill").gameObject.GetComponent<Image>();
        image3 = rect.Find("Syosai").gameObject.GetComponent<Image>();
        image4 = rect.Find("Syosai/Image").gameObject.GetComponent<Image>();
        ParticleDrag = rect.Find("Particle System").gameObject;
        // This object is looked up three parents above the button, so the button must sit at that
        // depth in the hierarchy.
        WorkAward = rect.parent.parent.parent.Find("MissionAward").gameObject;

        // The position is captured once, before any tween moves the button, so Move2 computes its
        // target from the starting position.
        location = rect.transform.localPosition;
        ButtonNow = gameObject.GetComponent<Button>();

        ButtonNow.onClick.AddListener(() =>
        {
            OnClick();
        });

    }
    public void OnClick()
    {
        coroutine = Todo1();
        StartCoroutine(coroutine);
    }

    /// <summary>
    /// ミッション獲得アニメーション制作
    /// </summary>
    IEnumerator Todo1()
    {
        sequence = Move(rect, image, MoveX, MoveY, moveTime);
        sequence.Play();

        while (!sequence.IsPlaying())
        {
            sequence.Complete();
        }

        // The listeners are removed before the first yield, so later clicks no longer reach
        // OnClick and cannot restart the animation.
        RemoveBtnAction();

        yield return sequence.WaitForCompletion();

        ParticleDrag.SetActive(true);
        //ぷるぷる演出を待機
        yield return new WaitForSeconds(1f);

        sequence = Move2(rect, image, MoveX, MoveY, moveTime);
        sequence.Play();

        while (!sequence.IsPlaying())
        {
            sequence.Complete();
        }

        yield return sequence.WaitForCompletion();
        
        // The object is activated only after the slide-and-fade has finished.
        WorkAward.SetActive(true);
        yield return new WaitForSeconds(0.1f);
    }

    /// <summary>
    /// ほんわり余韻を残す演出
    /// </summary>
    public Sequence Move(RectTransform rect, Image image, float MoveX, float MoveY, float moveTime)
    {
        //Append：順を追って、行いたい演出をセットしていく

        var sequence = DOTween.Sequence()
                        .Append(rect.DOLocalRotate(slope_rotation, slope_duration).SetEase(Ease.OutCubic))                 //右に傾く
                        .Append(rect.DOLocalRotate(slope_rotation * -1f, slope_duration * 2).SetEase(Ease.InOutCubic))     //左に傾く
                        .Append(rect.DOLocalRotate(Vector3.zero, slope_duration).SetEase(Ease.InCubic))                     //ゼロベクトルに戻す
                        .Append(rect.DOScale(Vector3.one, 0.5f).SetEase(Ease.InCubic));                                      //元の大きさに戻す

        return sequence;
    }

    public Sequence Move2(RectTransform rect, Image image, float MoveX, float MoveY, float moveTime)
    {
        float x = this.location.x;
        float y = this.location.y;

        // The targets mix the cached local position with world-space DOMoveX and DOMoveY. With
        // local x = 100 and y = 140, the button heads to world X (100 + 200) / 60 + 3 = 8 and
        // world Y 140 / 70 + 1 = 3 over moveTime.
        var sequence = DOTween.Sequence()
                        .Append(rect.DOMoveX((x + 200) / 60f + MoveX, moveTime).SetEase(Ease.Linear))          //座標変更
                        .Join(rect.DOMoveY((y) / 70f + MoveY, moveTime).SetEase(Ease.Linear))                  //座標変更
                        .Join(image.DOFade(0.1f, moveTime).SetEase(Ease.Linear))                                //だんだん透明に
                        .Join(image1.DOFade(0.1f, moveTime).SetEase(Ease.Linear))                               //だんだん透明に
                        .Join(image2.DOFade(0.1f, moveTime).SetEase(Ease.Linear))                               //だんだん透明に
                        .Join(image3.DOFade(0.1f, moveTime).SetEase(Ease.Linear))                               //だんだん透明に
                        .Join(image4.DOFade(0.1f, moveTime).SetEase(Ease.Linear));                              //だんだん透明に

        return sequence;
    }

    //ボタンのAddListnerの全解除
    private void RemoveBtnAction()
    {
        ButtonNow.onClick.RemoveAllListeners();
    }
}
