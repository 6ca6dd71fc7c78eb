/*
 * When Unity resets this component, logs the RectTransform's position as 51 minus the position in
 * percent of the size; x 20 at width 200 gives 41.
 */
using UnityEngine;

public class CheckPosRate : MonoBehaviour
{
    public CheckPosRate()
    {
    }
    private void Reset()
    {
        RectTransform rect = base.GetComponent<RectTransform>();
        float x = rect.sizeDelta.x;
        float y = rect.sizeDelta.y;
        float rateX = 51f - (rect.localPosition.x * 100f / x);
        Debug.Log("rateX" + rateX);
        float rateY = 51f - (rect.localPosition.y * 100f / y);
        Debug.Log("rateY" + rateY);
    }
}
