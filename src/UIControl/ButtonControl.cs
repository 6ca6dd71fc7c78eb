/*
 * Holds a replaceable click callback for a button-like object, plus methods that enable the
 * component or activate its GameObject. Start installs a placeholder callback that only logs, so
 * set_click_callback must run after Start to take effect; click marks the button clicked and
 * invokes whatever callback is current.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;


namespace UIControl
{
	/// <summary>
	/// UIコントローラー。
	/// </summary>
    public class ButtonControl : MonoBehaviour
    {
        public UnityAction callback;

        public bool ButtonisClicked;

        public void ButtonEnable()
        {
            // Enabling changes only this component; ButtonTurnOn and ButtonTurnOff toggle the
            // whole GameObject.
            this.enabled = true;
        }

        public void ButtonDisable()
        {
            this.enabled = false;
        }

        public void ButtonTurnOn()
        {
            this.gameObject.SetActive(true);
        }

        public void ButtonTurnOff()
        {
            this.gameObject.SetActive(false);
        }


        // Start is called before the first frame update
        void Start()
        {
            callback = new UnityAction(ButtonFakeClickAction);
            ButtonisClicked = false;
        }

        void ButtonFakeClickAction()
        {
            Debug.Log("There is no Callback assigned to this Button Yet");
        }

        public void set_click_callback(UnityAction call)
        {
            callback = call;
        }

        public void click()
        {
            // Once set, ButtonisClicked stays true; only Start resets it.
            ButtonisClicked = true;
            callback();
        }
    }
}
