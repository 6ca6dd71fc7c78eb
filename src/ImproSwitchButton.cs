/*
 * Flips a button between selected and unselected on each click, optionally swapping its sprite,
 * and raises IsSelectEvent or NotSelectEvent for the new state.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ImproSwitchButton : MonoBehaviour
{
    [Header("Main")]
    public Button MainButton;
    public bool IsSelect;
    [Header("SpriteChange")]
    public bool SpriteChangeIsPermit;
    public Sprite Selected;
    public Sprite Unselected;



    public UnityEvent IsSelectEvent = new UnityEvent();
    public UnityEvent NotSelectEvent = new UnityEvent();

    // Start is called before the first frame update
    void Start()
    {

    }

    public void ButtonOnClick()
    {
        IsSelect = !IsSelect;
        // The sprite follows the new IsSelect value only when SpriteChangeIsPermit is set; the
        // events fire either way, after any sprite change.
        if (SpriteChangeIsPermit && IsSelect == true)
        {
            MainButton.image.sprite = Selected;
        }
        else if (SpriteChangeIsPermit && IsSelect == false)
        {
            MainButton.image.sprite = Unselected;
        }
        if (IsSelect == true)
            IsSelectFun();
        else
            NotSelectFun();
    }

    private void IsSelectFun()
    {
        IsSelectEvent.Invoke();
    }

    private void NotSelectFun()
    {
        NotSelectEvent.Invoke();
    }
}
