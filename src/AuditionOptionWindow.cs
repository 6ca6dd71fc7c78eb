/*
 * Toggles a speed-option panel. Each arrow tap slides a panel in or out. It then either shows the
 * main window at full alpha or fades it out, swapping whether the main window or the toggle button
 * accepts input.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class AuditionOptionWindow : MonoBehaviour
{
    public static AuditionOptionWindow Instance;

    [SerializeField] Button dispChangeBtn;
    [SerializeField] RectTransform mainWindow;
    CanvasGroup mainCanvasGroup;
    [SerializeField] float duration;
    Image dispChangeBtnImg;

    [SerializeField] RectTransform moveObj;
    [SerializeField] float moveDuration;
    bool isDispOption;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(this);
        }
    }

    void Start()
    {
        Initialize();
    }

    public void Initialize()
    {
        Debug.Log("CanvasAlphaChanger 作動します");
        mainCanvasGroup = mainWindow.GetComponent<CanvasGroup>();
        dispChangeBtnImg = dispChangeBtn.GetComponent<Image>();
        // Passing true fades in zero time, so the window starts hidden and non-interactive with
        // the toggle button enabled.
        GraduallyFadeOut(true);
    }

    public void OnArrowBtnTap()
    {
        isDispOption = !isDispOption;
        if (isDispOption)
        {
            OpenSpeedOption();
        }
        else
        {
            CloseSpeedOption();
        }
    }

    void OpenSpeedOption()
    {
        // Durations are multiplied by Time.timeScale because the tween runs on scaled time. At
        // timeScale 2, 0.3 × 2 = 0.6 scaled seconds still takes 0.3 real seconds.
        moveObj.DOLocalMoveX(-412, moveDuration * Time.timeScale);
        ChangeAlphaOne();
    }

    void CloseSpeedOption()
    {
        moveObj.DOLocalMoveX(-779, moveDuration * Time.timeScale);
        GraduallyFadeOut();
    }

    public void ChangeAlphaOne()
    {
        Debug.Log("ChangeAlphaOne() です。止めます");
        // Kills any running fade on the group first; otherwise that fade's completion could later
        // disable the window that is being shown.
        DOTween.Kill(mainCanvasGroup);
        mainCanvasGroup.alpha = 1;
        mainCanvasGroup.interactable = true;
        dispChangeBtn.interactable = false;
        dispChangeBtnImg.raycastTarget = false;
    }

    public void GraduallyFadeOut(bool isImmidate = false)
    {
        Debug.Log("GraduallyFadeOut始めます");
        DOTween.Kill(mainCanvasGroup);
        mainCanvasGroup.DOFade(0, isImmidate ? 0 : duration * Time.timeScale).SetEase(Ease.InQuad).OnComplete(() =>
        {
            mainCanvasGroup.interactable = false;
            dispChangeBtn.interactable = true;
            dispChangeBtnImg.raycastTarget = true;
        });
    }
}
