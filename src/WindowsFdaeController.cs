/*
 * Fades the whole window in through its CanvasGroup each time it is enabled. CloseWindow fades it
 * out over 0.4 seconds and then deactivates it.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

[RequireComponent(typeof(CanvasGroup))]
public class WindowsFdaeController : MonoBehaviour
{

    void OnEnable()
    {
        OpenWindow();
    }

    public void OpenWindow()
    {
        GetComponent<CanvasGroup>().alpha = 0;
        GetComponent<CanvasGroup>().DOFade(1,0.4f).SetEase(Ease.InOutQuart);
    }

    public void CloseWindow()
    {
        GetComponent<CanvasGroup>().DOFade(0, 0.4f).SetEase(Ease.InOutQuart).OnComplete(() =>
        {
            this.gameObject.SetActive(false);
        });
    }
}
