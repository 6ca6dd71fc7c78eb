/*
 * One selectable background entry that stores its list index and background ID, passes both to a
 * registered callback on click, and then shows its own highlight frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class BackGroundButton : MonoBehaviour
{
    public GameObject Frame;

    [SerializeField]
    int bgNo;
    [SerializeField]
    int bgID;

    UnityEngine.Events.UnityAction<int, int> _clickAction;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void OnClick()
    {
        // The callback runs before the frame is shown, so a callback that hides the current
        // selection's frame still leaves this button's frame visible.
        if (_clickAction != null)
            _clickAction(bgNo, bgID);

        Frame.SetActive(true);
    }

    public void HideFrame()
    {
        Frame.SetActive(false);
    }

    public void SetInfo(int bgno, int bgiD)
    {
        bgNo = bgno;
        bgID = bgiD;
    }

    public void SetClickAction(UnityEngine.Events.UnityAction<int, int> action)
    {
        _clickAction = action;
    }
}
