/*
 * Makes a GUITexture act as a page button: a left click inside it calls the book's TurnPageUp or
 * TurnPageDown, or quits the application when isClose is set. Non-close buttons turn fully
 * transparent at the end they point to but still take clicks, which the book then refuses at that
 * bound.
 */
using UnityEngine;

public class GUIButton : MonoBehaviour {
    [HideInInspector]
    public bool isClose =false;
    public Book3D book;

    public bool pageUp = true;

    private Color colorN;
    private Color alphaZero;
	// Use this for initialization
	void Start () {
        colorN = GetComponent<GUITexture>().color;
        // Same colour with zero alpha, used to hide the button at the first or last page.
        alphaZero = new Color(colorN.r, colorN.g, colorN.b, 0);
	}

	// Update is called once per frame
	void Update () {
        if (!isClose)
            CheckUIAlpha();
        if (Input.GetMouseButtonDown(0))
        {
            // HitTest takes screen coordinates, which Input.mousePosition supplies directly.
            if (GetComponent<GUITexture>().HitTest(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0)))
            {
                if (isClose)
                {
                    Application.Quit();
                    return;
                }
                if (pageUp)
                    book.TurnPageUp();
                else
                    book.TurnPageDown();
            }
        }
	}

    void CheckUIAlpha()
    {
        if (pageUp)
        {
            if (book.currentIndex == 0)
            {
                GetComponent<GUITexture>().color = alphaZero;
            }
            else
            {
                GetComponent<GUITexture>().color = colorN;
            }
        }
        else //page down
        {
            if (book.currentIndex == book.pages.Length - 1)
            {
                GetComponent<GUITexture>().color = alphaZero;
            }
            else
            {
                GetComponent<GUITexture>().color = colorN;
            }
        }
    }

}
