/*
 * Static helpers for UI objects, shared by the other scripts. They give null-guarded activation,
 * popup open and close animations, a button listener reset and colour-tagged logging. Opening a
 * popup plays the small tap sound, sets the popup to the shrunken scale IFCode.PopUpPercent,
 * activates it and tweens it up to full size over 0.5 seconds. Closing tweens it back down over
 * 0.2 seconds and only deactivates it once that tween completes.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System;

public class PublicMethodForAll : MonoBehaviour
{
    public static void SetActiveIfExists(GameObject Obj, bool Status)
    {
        if (Obj != null)
        {
            Obj.SetActive(Status);
        }
    }

    public static void SetPopUpOpen(GameObject Obj)
    {
        if (Obj != null)
        {
            SECtrl.TapSE_Small_Static();
            // The scale is set before activation so the first visible frame already shows the
            // shrunken size rather than a full-size flash.
            Obj.transform.localScale = new Vector3(IFCode.PopUpPercent, IFCode.PopUpPercent, 1f);
            SetActiveIfExists(Obj, true);
            Obj.transform.DOScale(1.0f, 0.5f).SetEase(Ease.OutCubic);
        }
        else
        {
            Debug.Log("NULL!");
        }
    }

    public static void SetPopUpClose(GameObject Obj, Action callback = null)
    {
        if (Obj != null)
        {
            // The callback replaces the cancel sound rather than adding to it, so a caller that
            // passes a callback must play any sound it wants itself.
            Obj.transform.DOScale(IFCode.PopUpPercent, 0.2f).SetEase(Ease.InCubic).OnComplete(() =>
            {
                SetActiveIfExists(Obj, false);
                if (callback != null)
                {
                    callback();
                }
                else
                {
                    SECtrl.TapSE_Cancel_Static();
                }
            });
        }
        else
        {
            Debug.Log("NULL!");
        }
    }

    public static void ResetButtonListeners(Button btn, Action callback=null)
    {
        if (btn != null)
        {
            // Reactivates the button and clears every earlier handler, so calling this repeatedly
            // never stacks click actions. A null callback leaves a visible button whose click does
            // nothing.
            btn.gameObject.SetActive(true);
            btn.onClick.RemoveAllListeners();
            btn.onClick.AddListener(() =>
            {
                if (callback != null)
                {
                    callback();
                }
            });
        }
        else
        {
            Debug.Log("NULL!");
        }
    }

    public static void DebugInt(int toDebugInt, string toDebugViewName = "DebugInt", int toDebugType = 1, string toDebugColor = "Cyan")
    {
        // Type 1 logs normally, 2 as a warning and 3 as an error; any other value logs nothing.
        // For example (5, "Hp") prints "<color=Cyan> Hp: 5 </color>".
        switch (toDebugType)
        {
            case 1://普通
                Debug.Log("<color=" + toDebugColor + "> " + toDebugViewName + ": " + toDebugInt + " </color>");
                break;

            case 2://關卡
                Debug.LogWarning("<color=" + toDebugColor + "> " + toDebugViewName + ": " + toDebugInt + " </color>");
                break;

            case 3://錯誤
                Debug.LogError("<color=" + toDebugColor + "> " + toDebugViewName + ": " + toDebugInt + " </color>");
                break;
        }
    }

    public static void DebugString(string toDebugString, string toDebugViewName = "DebugString", int toDebugType = 1, string toDebugColor = "Cyan")
    {
        // Same level selection and rich-text format as DebugInt, with a string in place of the
        // number.
        switch (toDebugType)
        {
            case 1://普通
                Debug.Log("<color=" + toDebugColor + "> " + toDebugViewName + ": " + toDebugString + " </color>");
                break;

            case 2://關卡
                Debug.LogWarning("<color=" + toDebugColor + "> " + toDebugViewName + ": " + toDebugString + " </color>");
                break;

            case 3://錯誤
                Debug.LogError("<color=" + toDebugColor + "> " + toDebugViewName + ": " + toDebugString + " </color>");
                break;
        }
    }
}
