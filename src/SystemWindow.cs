/*
 * Opens a window by scaling it up from zero and closes it by fading its CanvasGroup out. Input is
 * blocked while either tween runs, and an optional callback runs when each one ends.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// システムウィンドウの動作処理
/// </summary>
# pragma warning disable IDE1006
[RequireComponent(typeof(CanvasGroup))]
public class SystemWindow : MonoBehaviour
{
    [SerializeField]
    private Transform _windowObject;

    /// <summary>
    /// Fetched lazily by Open or Close, so either can be the first call.
    /// </summary>
    private CanvasGroup _canvas;

    /// <summary>開きます</summary>
    public void Open()
    {
        // Calls the callback overload with null.
        Open(null);
    }


    /// <summary>開きます</summary>
    public void Open(UnityEngine.Events.UnityAction finishAction = null)
    {
        if (_canvas == null){
            _canvas = GetComponent<CanvasGroup>();
        }
        if (_windowObject == null){
            // With no window object assigned, this GameObject's own transform is scaled.
            _windowObject = this.transform;
        }
        
        // Input stays off while the 0.1 s scale-up runs, and comes back on in OnComplete.
        _canvas.interactable = false;
        _windowObject.localScale = Vector2.zero;
        gameObject.SetActive(true);
        _windowObject.DOScale(Vector2.one, 0.1f).OnComplete(() => {
            _canvas.interactable = true;
            if (finishAction != null)
            {
                finishAction();
            }
        });
    }

    /// <summary>閉じます</summary>
    public void Close()
    {
        Close(null);
    }


    /// <summary>閉じます</summary>
    public void Close(UnityEngine.Events.UnityAction finishAction = null)
    {
        if (_canvas == null){
            _canvas = GetComponent<CanvasGroup>();
        }
        
        _canvas.interactable = false;
        // After the fade the object is hidden, then alpha is reset to 1 and input re-enabled. Open
        // never touches alpha, so without this reset a reopened window would stay invisible.
        _canvas.DOFade(0, 0.1f).OnComplete(() => {
            gameObject.SetActive(false);
            _canvas.interactable = true;
            _canvas.alpha = 1f;
            if (finishAction != null)
            {
                finishAction();
            }
        });
    }
}
