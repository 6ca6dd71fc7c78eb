/*
 * Toggles this debug window on and off, reading the active state before the toggle so that setup
 * runs only when a hidden window is opened; setup just logs two messages.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugSpotTalkList : MonoBehaviour
{
    public void ChangeActivate()
    {
        bool isOpen = this.gameObject.activeSelf;

        this.gameObject.SetActive(!isOpen);
        //もし、開けるまえだったのなら
        if (isOpen == false)
        {
            // 初期化を行う
            OpenIntialize();
        }

    }

    private void OpenIntialize()
    {
        Debug.Log("スポットトーク一覧ウィンドウを開きました");
        Debug.Log("場所によるペアの一覧 と、ペアによる再生できるファイルの一覧を更新したい");
    }

}
