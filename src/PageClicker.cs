/*
 * Turns the shared Book3D page up or down when this object is clicked, unless the right mouse
 * button is held.
 */
using UnityEngine;
using UnityEngine.UI;
public class PageClicker : MonoBehaviour
{
    bool onRightBt = false;
    /// <summary>
    /// True turns the page up; false turns it down.
    /// </summary>
    public bool PageUp = true;
    void Start()
    {

    }
    
    void OnMouseDown()
    {
        

        if (!onRightBt)
        {
            if (PageUp)
            {
                Book3D._instance.TurnPageUp();
            }
            else
            {
                Book3D._instance.TurnPageDown();

            }
        }
    }


    void Update()
    {
        // Refreshed every frame so that OnMouseDown can skip clicks made while the right button is
        // held.
        onRightBt = Input.GetMouseButton(1);
        
    }
}
