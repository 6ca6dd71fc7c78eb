/*
 * Pans and zooms a map background by moving and scaling BGRectTransform every frame. Update always
 * checks for a two-finger pinch, then pans with single-touch deltas or with the left mouse button,
 * chosen by IsTouch. Each path shares Movement, the background's local position, and BGScale, and
 * each change clamps Movement to ±XMax and ±YMax, which widen as the scale grows. Pinch and the
 * buttons use different scale floors and bound formulas, so the bounds depend on which zoom ran
 * last.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MapController : MonoBehaviour
{
    public RectTransform BGRectTransform;

    public bool IsTouch;

    public float ZoomSpeed = 0.005f;
    /// <summary>
    /// Starts at 0, so until a zoom runs the map cannot pan horizontally.
    /// </summary>
    private float XMax;
    private float YMax = 226;         // 背景移動の範囲
    public Camera MainCamera;
    public float DiatanceFromCamera = 20f;

    Vector3 LastChange, MousePosition, MouseScreenToWorld;

    bool ISmove;

    Vector3 StartPosition, ChangePosition, Movement;

    public float MouseSensity = 3f;

    /// <summary>
    /// Starting scale, equal to the pinch floor; the zoom buttons use a floor of 0.67.
    /// </summary>
    float BGScale = 0.625f;

    void OnEnable ()
	{
        // Resyncs Movement from the transform so panning continues from wherever the background
        // now sits.
        Movement = BGRectTransform.localPosition;
    }



    void Update()
    {
        PinchOut();

        if(IsTouch)
        {
            MapSwipeTouch();
        }
        else
        {
            MapSwipeMouse();
        }
    }

    public void PinchOut()
    {

        if (Input.touchCount == 2)
        {
            // 画面に触れている２本の指を取得する
            Touch t1 = Input.GetTouch(0);
            Touch t2 = Input.GetTouch(1);

            Vector2 t1_Before = t1.position - t1.deltaPosition;
            Vector2 t2_Before = t2.position - t2.deltaPosition;

            float oldTouchDistance = (t1_Before - t2_Before).magnitude;
            float currentTouchDistance = (t1.position - t2.position).magnitude;

            // Positive when the fingers move closer. Example: spreading from 200 to 300 pixels
            // gives −100, so BGScale rises by 100 × 0.005 = 0.5 before clamping.
            float distance = oldTouchDistance - currentTouchDistance;

            BGScale += -distance * ZoomSpeed;
            BGScale = Mathf.Clamp(BGScale, 0.625f, 1f);

            // At BGScale 1, XMax = 0.375 × 1024 = 384 and YMax = 226 + 0.375 × 942 = 579.25; at
            // 0.625 the map can move only vertically, by up to 226.
            XMax = (BGScale - 0.625f) * 1024;
            YMax = 226 + (BGScale - 0.625f) * 942;


            // The current position is re-clamped because zooming out shrinks the bounds.
            Movement.x = Mathf.Clamp(Movement.x, -XMax, XMax);
            Movement.y = Mathf.Clamp(Movement.y, -YMax, YMax);

            BGRectTransform.localPosition = Movement;
            BGRectTransform.localScale = new Vector3(BGScale, BGScale, BGScale);
        }
    }

    public void SizeChangePlus()
    {
        // One press changes the scale by 100 × ZoomSpeed, 0.5 at the default, so a single press
        // from the floor reaches the cap of 1.
        BGScale += 100 * ZoomSpeed;
        BGScale = Mathf.Clamp(BGScale, 0.67f, 1f);

        // At scale 1, XMax = 0.33 × 975 = 321.75 and YMax = 124 + 0.33 × 721 = 361.93.
        XMax = (BGScale - 0.67f) * 975;
        YMax = 124 + (BGScale - 0.67f) * 721;


        Movement.x = Mathf.Clamp(Movement.x, -XMax, XMax);
        Movement.y = Mathf.Clamp(Movement.y, -YMax, YMax);

        BGRectTransform.localPosition = Movement;
        BGRectTransform.localScale = new Vector3(BGScale, BGScale, BGScale);
    }

    public void SizeChangeMinus()
    {
        // One press from 1 drops to 0.5, which clamps to 0.67 and leaves XMax 0 and YMax 124.
        BGScale -= 100 * ZoomSpeed;
        BGScale = Mathf.Clamp(BGScale, 0.67f, 1f);

        XMax = (BGScale - 0.67f) * 975;
        YMax = 124 + (BGScale - 0.67f) * 721;


        Movement.x = Mathf.Clamp(Movement.x, -XMax, XMax);
        Movement.y = Mathf.Clamp(Movement.y, -YMax, YMax);

        BGRectTransform.localPosition = Movement;
        BGRectTransform.localScale = new Vector3(BGScale, BGScale, BGScale);
    }


    private void GetMousePosition()
    {
        MousePosition = Input.mousePosition;
        // Giving z a depth makes ScreenToWorldPoint return a point on a plane that far from the
        // camera instead of at the camera position.
        MousePosition.z = DiatanceFromCamera;
        MouseScreenToWorld = MainCamera.ScreenToWorldPoint(MousePosition);
    }

    public void MapSwipeMouse()
    {
        if (Input.GetMouseButtonDown(0))
        {
            ISmove = true;
            GetMousePosition();
            StartPosition = MouseScreenToWorld;
            // Zeroing LastChange at the press makes the first move frame apply the full offset
            // from the press point.
            LastChange = Vector3.zero;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            ISmove = false;
        }

        // Mouse dragging pauses while two or more touches are down, so it does not act during a
        // pinch.
        if (ISmove && Input.GetMouseButton(0) && Input.touchCount < 2)
        {
            GetMousePosition();
            // Measured from the press point; only the change since the last frame is added to
            // Movement.
            ChangePosition = MouseScreenToWorld - StartPosition;

            if (LastChange != ChangePosition)
            {
                // The world-space change is scaled by MouseSensity and applied as a local
                // position; a 2-unit move at sensitivity 3 shifts the map by 6.
                Movement = Movement + ((ChangePosition - LastChange) * MouseSensity);

                Movement.x = Mathf.Clamp(Movement.x, -XMax, XMax);
                Movement.y = Mathf.Clamp(Movement.y, -YMax, YMax);

                BGRectTransform.localPosition = Movement;

                LastChange = ChangePosition;
            }
        }
    }

    public void MapSwipeTouch()
    {
        // Phases are read only while exactly one finger is down, so lifting one finger of a pinch
        // leaves ISmove as it was.
        if (Input.touchCount == 1)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began) //0 タッチを開始した：ドラッグ開始　指が画面にタッチした最初のフレームのみ
            {
                ISmove = true;
            }
            else if (Input.GetTouch(0).phase == TouchPhase.Canceled || Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                ISmove = false;
            }
        }

        if (ISmove && Input.touchCount == 1)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Moved) //1  タッチ中：指を動かしている間 位置が変化しなくても動いていればon paused はtrue moveはnone
            {

                // Touch deltas are in screen pixels, unlike the mouse path's world units, so
                // MouseSensity scales two different units.
                Movement = Movement + (Vector3)Input.GetTouch(0).deltaPosition * MouseSensity;

                Movement.x = Mathf.Clamp(Movement.x, -XMax, XMax);
                Movement.y = Mathf.Clamp(Movement.y, -YMax, YMax);

                BGRectTransform.localPosition = Movement;

            }
        }
    }
}
