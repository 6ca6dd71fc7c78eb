/*
 * Shows or hides its own object, which serves as a cover frame while going back.
 */
using UnityEngine;

/// <summary>戻るボタン押下時のなめらか感を出すフレーム</summary>
public class TmpCurtain : MonoBehaviour {
    public TmpCurtain() {
    }

    /// <summary>フレームを表示する</summary>
    public void ShowCurtain() {
        gameObject.SetActive(true);
    }

    /// <summary>フレームを非表示にする</summary>
    public void HideCurtain() {
        gameObject.SetActive(false);
    }
}
