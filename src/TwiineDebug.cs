/*
 * Debug window that overrides TwiineManager's clock and can reset stored post progress. OnClickOK
 * turns the five input fields into one date-time string, stores it as the debug time, applies the
 * delete toggle, and marks the manager as being in debug mode.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using fentaNor;

public class TwiineDebug : MonoBehaviour
{
    public GameObject DebugWindow;
    public GameObject ErrorWindow;

    public Toggle toggleUseNow;
    public Toggle toggleDelete;

    public InputField inp_y;
    public InputField inp_m;
    public InputField inp_d;
    public InputField inp_h;
    public InputField inp_mn;

    public void OnClickDebugButton()
    {
        DebugWindow.SetActive(true);
    }

    public void OnClickOK()
    {
        // This is set before the input is parsed, so it stays changed even if parsing fails and
        // the method returns early.
        SingletonMonoBehaviour<TwiineManager>.Instance.usedebugTime = !toggleUseNow.isOn;
        DateTime datetime = new DateTime();
        if (!toggleUseNow.isOn)
        {

            string y = inp_y.text;
            string m = inp_m.text;
            string d = inp_d.text;
            string h = inp_h.text;
            string mn = inp_mn.text;

            // The text is assembled as "y/m/d h:mn:00", with seconds fixed at zero. It is parsed
            // with the current culture's rules. On failure, the error window is shown and the
            // delete and inDebug steps are skipped.
            if (DateTime.TryParse(y + "/" + m + "/" + d + " " + h + ":" + mn + ":" + "00", out datetime))
            {
                Debug.LogError("ok!" + datetime);
                SingletonMonoBehaviour<TwiineManager>.Instance.DebugTime = datetime;
            }
            else
            {
                ErrorWindow.SetActive(true);
                return;
            }
        }


        if (toggleDelete.isOn)
        {
            // Resets the stored last post ID to 0 and flags the manager as cleared.
            PlayerPrefs.SetInt("twi_lastpostid", 0);
            SingletonMonoBehaviour<TwiineManager>.Instance.cleared = true;
        }


        SingletonMonoBehaviour<TwiineManager>.Instance.inDebug = true;

        DebugWindow.SetActive(false);
    }

}
