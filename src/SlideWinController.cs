/*
 * Shows a modal slideshow of sprites loaded by name over a tinted curtain, then runs a callback
 * once it closes. Initialize opens the window at the first slide and asks the resource manager to
 * load every named sprite, with SetSlides as the completion. SwipeIndex moves between slides and
 * toggles the arrow and close buttons, and CloseWin fades everything out, hides it and invokes the
 * callback. The shared close flag gates SwipeIndex, SetSlides and CloseWin, so a load that
 * finishes after closing changes nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using AudioSystem;
using DG.Tweening;
using fentaNor;
using V2Load;


public class SlideWinController : fentaNor.SingletonMonoBehaviour<SlideWinController> {

    [SerializeField]
    private CanvasGroup main_win;

    [SerializeField]
    private Image black_cur;

    /// <summary>
    /// Alpha starts at 0 so Initialize can fade the curtain up to curtainAlpha.
    /// </summary>
    Color curtainColor = new Color(22.0f / 255.0f, 45.0f / 255.0f, 56.0f / 255.0f, 0);
    float curtainAlpha = 0.49803922f;

    /// <summary>
    /// Starts true, so the window counts as closed until Initialize gets a non-empty list.
    /// </summary>
    bool close = true;

    private List<string> slide_names;

    [SerializeField]
    Image main_slide;
    [SerializeField]
    GameObject close_button;
    [SerializeField]
    GameObject left_butt;
    [SerializeField]
    GameObject rigth_butt;

    int index;

    /// <summary>
    /// Replaced on each Initialize, so only the latest caller's callback runs.
    /// </summary>
    UnityAction Callback;

    public void Initialize(List<string> slide_n, UnityAction callback) {

        Callback = callback ;

        // An empty or null list goes straight to CloseWin. If the window is not open, the
        // callback is invoked directly instead, because CloseWin would return early.
        if (slide_n == null || slide_n.Count == 0) {
            if (close) {
                if (Callback != null) {
                    Callback.Invoke();
                }
                return;
            }
            CloseWin();
            return;
        } else {
            close = false;
        }

        slide_names = slide_n;

        gameObject.SetActive(true);
        main_win.gameObject.SetActive(true);
        black_cur.gameObject.SetActive(true);

        left_butt.SetActive(false);
        rigth_butt.SetActive(true);
        close_button.SetActive(false);

        black_cur.color = curtainColor;
        black_cur.DOFade(curtainAlpha, 0.35f);

        main_win.alpha = 0f;
        index = 0;

        V2ResourceManager.Instance.GetObject("menu_open_se", (obj) => AudioManager.Instance.PlaySe((AudioClip)obj), false);

        V2ResourceManager.Instance.LoadAllSpritesbyList(0, slide_names, SetSlides);
    }

    public void SwipeIndex(int i) {
        if (close) { return; }
        
        V2ResourceManager.Instance.GetObject("slide_se", (obj) => AudioManager.Instance.PlaySe((AudioClip)obj), false);

        // With three slides last is 2: a swipe of +5 from 1 clamps to 2 and shows the close
        // button, while -1 from 0 clamps to 0.
        index += i;

        if (index < 0 || index == 0) {
            index = 0;
        } else {
            left_butt.SetActive(true);
        }

        int last = slide_names.Count - 1;
        if (index >= last) {
            index = last;

            // Once shown, the close button stays visible until CloseWin hides it.
            close_button.SetActive(true);
        } else {
            rigth_butt.SetActive(true);
        }

        SetSlides();
        if (index == 0) { left_butt.SetActive(false); } else if (index == last) { rigth_butt.SetActive(false); }
    }

    void SetSlides() {
        if (close) { return; }

        // Stops a running fade so rapid swipes don't stack tweens; set_ind pins the slide chosen
        // by this call.
        main_win.DOKill();

        int set_ind = index;
        main_win.DOFade(0, 0.2f).OnComplete(() => {
            main_slide.sprite = V2ResourceManager.Instance.GetSprite(slide_names[set_ind]);
            if (main_slide.sprite) {
                main_slide.SetNativeSize();
            }
            main_win.DOFade(1, 0.35f);
        });
    }

    public void CloseWin() {
        if (close) { return; }
        close = true;

        V2ResourceManager.Instance.GetObject("cancel_se", (obj) => AudioManager.Instance.PlaySe((AudioClip)obj), false);

        black_cur.DOFade(0, 0.3f);
        // Deactivation and the callback wait for the fade to finish.
        main_win.DOFade(0, 0.3f).OnComplete(() => {
            gameObject.SetActive(false);
            main_win.gameObject.SetActive(false);
            black_cur.gameObject.SetActive(false);

            rigth_butt.SetActive(false);
            left_butt.SetActive(false);
            close_button.SetActive(false);

            if (Callback != null) {
                Callback.Invoke();
            }
        });
    }
}
