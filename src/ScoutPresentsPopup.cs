/*
 * Two seconds after Open is called, this activates its own object, passes the window to
 * PublicMethodStory's popup-open call and then runs the caller's callback.
 */
using System;
using UniRx;
using UnityEngine;

public class ScoutPresentsPopup : MonoBehaviour
{
    /// <summary>
    /// モーダルの実体
    /// </summary>
    [SerializeField] private GameObject window;

    /// <summary>
    /// 外部から開く命令
    /// </summary>
    public void Open(Action openCompleted)
    {
        // Each call starts its own timer.
        Observable.Timer(TimeSpan.FromSeconds(2)).Subscribe(_ =>
        {
            gameObject.SetActive(true);
            PublicMethodStory.SetPopUpOpen(window);

            // The callback may be null.
            openCompleted?.Invoke();
        });
    }
    /// <summary>
    /// 外部から閉じる命令
    /// </summary>
    public void Close()
    {
        PublicMethodStory.SetPopUpClose(window, null);
    }
}
