/*
 * Moves a content object sideways with the mouse while a drag is on, then turns the distance moved
 * into a page step of -1, 0 or +1 for NewStudioSnap. BeginDrag records the start x, EndDrag or
 * StopDrag record the end x, and the next Update sends the step once.
 */
using UnityEngine;
public class NewDrag : MonoBehaviour {
    
    public GameObject Content;
    public NewStudioSnap _PageChange;

    private bool dragged;
    private bool dragendded;
    private Vector3 contentPos;
    private float startPosX;
    private float endPosX;
    private float thretholdDistX;
    private int addition;

    private void Start() {
        dragged = false;
        dragendded = false;
        // Copied once, so later changes to ThresholdDistX are not seen.
        thretholdDistX = _PageChange.ThresholdDistX;
        addition = 0;
    }

    public void BeginDrag() {
        dragged = true;
        startPosX = Content.transform.localPosition.x;
    }

    public void EndDrag() {
        dragged = false;
        dragendded = true;
        endPosX = Content.transform.localPosition.x;
    }

    public void StopDrag() {
        dragged = false;
        dragendded = true;
        // End equals start, so the next Update sends a step of 0.
        endPosX = startPosX;
    }

    private void Update() {
   
        if (dragged) {
            contentPos = Content.transform.localPosition;
            // Mouse X delta times 10 local units per frame.
            contentPos.x += Input.GetAxis("Mouse X") * 10;
            Content.transform.localPosition = contentPos;
        }
        else if (dragendded) {
            // Threshold 100: start 0, end -150 gives +1; end 150 gives -1; anything within 100
            // gives 0.
            addition = startPosX - endPosX > thretholdDistX ? 1 : (startPosX - endPosX < thretholdDistX * (-1) ? -1 : 0);
            _PageChange.ChangePage(addition);
            dragendded = false;
        }
    }
}
