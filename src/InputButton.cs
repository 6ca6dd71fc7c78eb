/*
 * Enables the name input field and gives it focus when the pencil icon is clicked, so typing can
 * start right away.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>ユニット名変更欄の鉛筆アイコンをクリックした時の処理</summary>
public class InputButton : MonoBehaviour {
    public InputField inputfield;
    private Text text;
    public InputButton() {
    }

    public void OnClick() {
        inputfield.enabled = true;
        inputfield.Select();
    }
}
