/*
 * Each frame, checks whether the left mouse button is held over this object's GUITexture and, if
 * so, sets onTouch and sends OnTouchPad to the main camera.
 */
using UnityEngine;

public class RtGUI : MonoBehaviour
{

    public bool onTouch = false;

    Camera cam;
    void Start()
    {
        cam = Camera.main;
    }

    // Update is called once per frame
    void Update()
    {
        // Reset every frame, so onTouch is true only in frames that have a hit.
        onTouch = false;

        // 左クリックが押されたかどうか
        if (Input.GetMouseButton(0))
        {
            //GUIに触れたかどうか
            if (GetComponent<GUITexture>().HitTest(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0)))
            {
                onTouch = true;
                cam.SendMessage("OnTouchPad");
            }
        }
    }
}
