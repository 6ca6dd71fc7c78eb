/*
 * Records UI drag gestures as viewport-space positions and integer flags that other code reads
 * through public fields. OnBeginDrag stores the start point, OnDrag keeps updating the current
 * point and its offset from that start, and OnEndDrag raises only the end flag.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DragController : BaseObjectController, IBeginDragHandler, IEndDragHandler, IDragHandler {

    //UI
    RectTransform SelfRect;

    //座標
    public Vector2 Position_Default;
    public Vector2 TouchedViewPosition;
    public Vector2 Position_BeforeDrag;

    public Vector2 Position_Difference;

    //ドラッグのフラグ
    public int Flag_Is_Dragged;
    public int Flag_Is_Drag_Begin;
    public int Flag_Is_Drag_End;

    /// <summary>
    /// Zeroes the three working vectors; Position_Default is left as it is.
    /// </summary>
    public void RefreshPosition()
    {
        TouchedViewPosition = new Vector2();
        Position_BeforeDrag = new Vector2();
        Position_Difference = new Vector2();
    }

    public void RefreshFlags(){
        Flag_Is_Dragged = 0;
        Flag_Is_Drag_Begin = 0;
        Flag_Is_Drag_End = 0;
    }
    // Use this for initialization
    public void Start () {
        RefreshFlags();
        // Start reads SelfRect, so it depends on Awake having cached the RectTransform first;
        // Position_Default holds the normalized pivot, not a screen position.
        Position_Default = SelfRect.pivot;
    }

    public void Awake(){
        SelfRect = this.gameObject.GetComponent<RectTransform>();
    }

    // Update is called once per frame
    public void Update () {

        //オブジェクトが非アクティブになるとリフレッシュ。
        if (!this.gameObject.activeSelf) {
            RefreshFlags();
        }

    }

    public void OnBeginDrag (PointerEventData EventData) {
        Flag_Is_Dragged = 0;
        Flag_Is_Drag_Begin = 1;
        Flag_Is_Drag_End = 0;

        //タッチした座標を取得
		Position_BeforeDrag = Camera.main.ScreenToViewportPoint(new Vector3(EventData.position.x,EventData.position.y,Mathf.Abs(Camera.main.transform.position.z)));
    }

    public void OnEndDrag (PointerEventData EventData) {
        Flag_Is_Dragged = 0;
        Flag_Is_Drag_Begin = 0;
        Flag_Is_Drag_End = 1;
    }

    public void OnDrag (PointerEventData EventData) {
        // Flag_Is_Drag_Begin stays 1 through the whole drag; only OnEndDrag clears it.
        Flag_Is_Dragged = 1;

        //タッチした現在の座標を取得
		TouchedViewPosition = Camera.main.ScreenToViewportPoint(new Vector3(EventData.position.x,EventData.position.y,Mathf.Abs(Camera.main.transform.position.z)));
		// Offset in viewport units, where 0 to 1 spans the screen: a drag from x 0.2 to x 0.5
		// gives 0.3.
		Position_Difference = TouchedViewPosition - Position_BeforeDrag;
    }
}
