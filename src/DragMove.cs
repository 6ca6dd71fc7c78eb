/*
 * Lets the player drag 2D objects. Every frame, while the first touch is moving, it raycasts at
 * the touch's world point and shifts the collider it hits by the finger's pixel movement.
 * MouseDrag snaps this sprite to the cursor while the left button is held over it.
 */
using UnityEngine;
using DG.Tweening;

public class DragMove : MonoBehaviour
{
    private Vector2 TouchWorldPosition;
    /// <summary>
    /// Turns touch pixels into movement: a 100-pixel drag shifts the hit object by 1.5 units.
    /// </summary>
    private float Speed = 0.015f;

    private void Update()
    {
        TouchDrag();
    }

    public void MouseDrag()
    {
        Vector2 MouseWorldPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        bool OverSprite = GetComponent<SpriteRenderer>().bounds.Contains(MouseWorldPosition);
        if (OverSprite)
        {
            Debug.Log(" OverSprite : " + OverSprite);
            if (Input.GetMouseButton(0))
            {
                transform.localPosition = new Vector3(Camera.main.ScreenToWorldPoint(Input.mousePosition).x, Camera.main.ScreenToWorldPoint(Input.mousePosition).y, 0);
            }
        }
    }

    public void TouchDrag()
    {
        if(Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);
            if(touch.phase == TouchPhase.Moved)
            {
                TouchWorldPosition = Camera.main.ScreenToWorldPoint(touch.position);
                // The ray runs along the camera's forward axis, and the moved object can be any
                // collider hit, not only this one.
                RaycastHit2D hit = Physics2D.Raycast(TouchWorldPosition, Camera.main.transform.forward);
                if (hit.collider != null)
                {
                    GameObject GameObj = hit.transform.gameObject;
                    GameObj.transform.Translate(touch.deltaPosition * Speed);
                }
            }
        }
    }
}
