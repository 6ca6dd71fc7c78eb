/*
 * Toggles a window together with an optional curtain Image. WindowEnable and WindowDisable switch
 * this component and the curtain's Image component, while WindowTurnOn and WindowTurnOff activate
 * or deactivate both GameObjects. A null WindowCurtain is skipped, so a window without a curtain
 * works on its own.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UIControl
{
    public class WindowControl : MonoBehaviour
    {

        public Image WindowCurtain;

        public void WindowEnable()
        {
            this.enabled = true;

            if (WindowCurtain != null)
            {
                WindowCurtain.enabled = true;
            }
        }

        public void WindowDisable()
        {
            this.enabled = false;

            if (WindowCurtain != null)
            {
                WindowCurtain.enabled = false;
            }
        }

        public void WindowTurnOn()
        {
            this.gameObject.SetActive(true);

            if (WindowCurtain != null)
            {
                WindowCurtain.gameObject.SetActive(true);
            }
        }

        public void WindowTurnOff()
        {
            this.gameObject.SetActive(false);

            if (WindowCurtain != null)
            {
                WindowCurtain.gameObject.SetActive(false);
            }
        }
    }
}
