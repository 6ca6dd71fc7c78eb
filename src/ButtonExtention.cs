using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// A Button that also tells a long press: onLongPress fires once the pointer has been held down for
/// longPressTime, onLongPressExit when it is released or leaves after that. onClick stays the
/// Button's own and fires on every click, long or not.
/// </summary>
public class ButtonExtention : Button, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
    public float longPressTime = 0.5f;
    public UnityEvent onLongPress = new UnityEvent();
    public UnityEvent onLongPressExit = new UnityEvent();

    private bool isDown;
    private bool isLongPress;
    private float downTime;

    void Update()
    {
        if (isDown && !isLongPress && Time.time - downTime >= longPressTime)
        {
            isLongPress = true;
            onLongPress.Invoke();
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        isDown = true;
        isLongPress = false;
        downTime = Time.time;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        Release();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        Release();
    }

    private void Release()
    {
        isDown = false;
        if (isLongPress)
        {
            isLongPress = false;
            onLongPressExit.Invoke();
        }
    }
}
