/*
 * A Button whose clickable area is a diamond around its own position, with a width set by
 * diagonal.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonRangeEditor : Button , ICanvasRaycastFilter
{
    [SerializeField]
    private int ButtonType = 1;

    [SerializeField]
    private float diagonal = 230;

    public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
    {
        switch (ButtonType)
        {
            case 1://タッチ可能範囲:菱形
                float distX = Mathf.Abs(this.transform.position.x - sp.x);//中心からの距離(x)
                float distY = Mathf.Abs(this.transform.position.y - sp.y);//中心からの距離(y)

                // A point counts when the x and y distances add up to at most half the diagonal.
                // With 230, a point 100 across and 15 up gives 115, so it counts. Any ButtonType
                // other than 1 rejects every point.
                return (distX + distY) <= (diagonal / 2);
        }
        return false;
    }
}
