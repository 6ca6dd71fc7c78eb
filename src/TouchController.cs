/*
 * Publishes the per-frame movement of the first touch through public fields and keeps a moving
 * flag raised briefly after the finger stops. Each Moved frame stores the pixel delta and resets
 * an idle counter; the delta fields keep their last values after movement ends.
 */
using UnityEngine;

public class TouchController : BaseObjectController {

    public float Delta_Movement_X;
    public float Delta_Movement_Y;
    public int Flag_Is_Moving;

    Vector2 TouchWorldPosition;
    int DelayMargin = 3;
    int count;

    // Use this for initialization
    void Start () {
        Flag_Is_Moving = 0;
        Delta_Movement_X = 0;
        Delta_Movement_Y = 0;
    }

    // Update is called once per frame
    void Update () {
        //タッチ中
        if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Moved) {
            //タッチの情報を見る
            Touch touch = Input.GetTouch(0);

            Delta_Movement_X = touch.deltaPosition.x;
            Delta_Movement_Y = touch.deltaPosition.y;

            //タッチ位置のワールド座標
            TouchWorldPosition = Camera.main.ScreenToWorldPoint(touch.position);
            Physics2D.Raycast(TouchWorldPosition, Camera.main.transform.forward);

            // Any move sets the flag and restarts the idle count.
            Flag_Is_Moving = 1;
            count = 0;
        } else if (Flag_Is_Moving == 1) {
            // With DelayMargin 3 the flag drops on the fourth frame without movement: count goes
            // 1, 2, 3, and the next frame clears it.
            if (count < DelayMargin) {
                count++;
            } else {
                count = 0;
                Flag_Is_Moving = 0;
            }
        } else {
            count = 0;
        }
    }
}
