/*
 * Tells a tap from a long press on a UI element. Pointer down records the time; Update fires
 * OnPress once if the pointer stays down longer than Interval, and pointer up fires OnClick only
 * if it comes sooner. Pointer up and exit both clear the state and fire OnRelease.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
public class PressController : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
    public UnityEvent OnPress = new UnityEvent();
    public UnityEvent OnRelease = new UnityEvent();
    public UnityEvent OnClick = new UnityEvent();
    public float Interval = 0.5f;

    private bool HadInvoke;
    private bool IsPointerDown;
    private float RecordTime;

    private void Update()
    {
        // Keeps OnPress from repeating until up or exit clears HadInvoke.
        if (HadInvoke)
        {
            return;
        }
        if (IsPointerDown && Time.time - RecordTime > this.Interval)
        {
            OnPress.Invoke();
            HadInvoke = true;
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        IsPointerDown = true;
        RecordTime = Time.time;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // Interval 0.5: release at 0.3 s fires OnClick; at 0.7 s OnPress has fired and no click
        // follows; at exactly 0.5 s neither fires.
        if (IsPointerDown && Time.time - RecordTime < this.Interval)
        {
            OnClick.Invoke();
        }
        IsPointerDown = false;
        HadInvoke = false;
        OnRelease.Invoke();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        // With IsPointerDown cleared, a later pointer up fires no OnClick; OnRelease fires here as
        // well as in OnPointerUp.
        IsPointerDown = false;
        HadInvoke = false;
        OnRelease.Invoke();
    }
}
