/*
 * Drives a book made of BookPage objects: arrow keys or TurnPageUp/TurnPageDown start a turn by
 * telling the current page to fold one half away and a neighbouring page to unfold. Pages report
 * finished folds back through PageOpened and PageClosed, which raise the static opened and closed
 * events. currentIndex is shared with the pages, which move it during the neighbour's open call,
 * so the current page's close call must come first. No new turn starts while any page is
 * mid-animation.
 */
using UnityEngine;

public class Book3D : MonoBehaviour {
    /// <summary>
    /// Set in Awake so each page can reach the book from its own Start.
    /// </summary>
    public static Book3D _instance;

    public delegate void PageFinishedEvent(int page);
    public static event PageFinishedEvent OnPageOpenedEvent;
    public static event PageFinishedEvent OnPageClosedEvent;

    public BookPage[] pages;

    /// <summary>
    /// BookPage.OpenLeftPage increments this and OpenRightPage decrements it, so it changes as soon
    /// as a turn starts rather than when the animation ends.
    /// </summary>
    public int currentIndex = 0;
    /// <summary>
    /// Each page multiplies this by Time.deltaTime*50; with 2, a fold takes about 180/(2*50) = 1.8
    /// seconds at any frame rate.
    /// </summary>
    public float turnSpeed = 2.0f;


    void Awake()
    {
        _instance = this;
    }

	void Start () 
    {
        if (pages != null)
        {
            // Every page gets a back reference to this book, and all but the one marked first are
            // hidden.
            foreach (BookPage page in pages)
            {
                page._myBook = this;
                if (!page.isFirstPage)
                    page.gameObject.active = false;
            }
        }
        //Test
        OnPageOpenedEvent += new PageFinishedEvent(TestOpened);
        OnPageClosedEvent += new PageFinishedEvent(TestClosed);

    }
	
	// Update is called once per frame
	void Update () 
    {
        // Stepping back: page currentIndex folds its left half, then page currentIndex-1 unfolds
        // its right half and decrements currentIndex inside OpenRightPage.
        if (Input.GetKeyDown(KeyCode.LeftArrow) && CheckNotPageTurning())
        {
            if (currentIndex > 0)
            {
                //left
                if (currentIndex >= 0)
                {
                    pages[currentIndex].gameObject.active = true;
                    pages[currentIndex].CloseLeftPage();
                }
                //right
                if (currentIndex - 1 >= 0)
                {
                    pages[currentIndex - 1].gameObject.active = true;
                    pages[currentIndex - 1].OpenRightPage();
                }
            }
            else
                return;
            
        }
        // Stepping forward: the current page closes its right half first, then the next page opens
        // its left half and increments currentIndex; with the calls swapped, the close would hit
        // the wrong page.
        if (Input.GetKeyDown(KeyCode.RightArrow) && CheckNotPageTurning())
        {
            if (currentIndex < pages.Length - 1)
            {
                if (currentIndex >= 0)
                {
                    pages[currentIndex].gameObject.active = true;
                    pages[currentIndex].CloseRightPage();
                }

                if (currentIndex + 1 < pages.Length)
                {
                    pages[currentIndex + 1].gameObject.active = true;
                    pages[currentIndex + 1].OpenLeftPage();
                }
            }
            else
                return;
        }
    }
    /// <summary>
    /// A page is mid-turn exactly when an Open/Close call has cleared all four of its flags and its
    /// Move method has not yet set one again, so a single such page blocks new turns.
    /// </summary>
    bool CheckNotPageTurning()
    {
        if (currentIndex >= 0)
        {
            for (int i = 0; i < pages.Length; i++)
            {
                if (pages[i].leftPageClosed == false && pages[i].leftPageOpened == false && pages[i].rightPageClosed == false && pages[i].rightPageOpened == false)
                    return false;
            }
        }
        return true;
    }

    public void TurnPageUp()
    {
        if (CheckNotPageTurning() && currentIndex > 0)
        {
            //left
            if (currentIndex >= 0)
            {
                pages[currentIndex].gameObject.active = true;
                pages[currentIndex].CloseLeftPage();
            }
            //right
            if (currentIndex - 1 >= 0)
            {
                pages[currentIndex - 1].gameObject.active = true;
                pages[currentIndex - 1].OpenRightPage();
            }
            // The sound plays only when the turn actually starts.
            GetComponent<AudioSource>().Play();
        }
    }

    public void TurnPageDown()
    {
        if (CheckNotPageTurning() && currentIndex < pages.Length - 1)
        {
            if (currentIndex >= 0)
            {
                pages[currentIndex].gameObject.active = true;
                pages[currentIndex].CloseRightPage();
            }
            if (currentIndex + 1 < pages.Length)
            {
                pages[currentIndex + 1].gameObject.active = true;
                pages[currentIndex + 1].OpenLeftPage();
            }
            GetComponent<AudioSource>().Play();
        }
    }

    /// <summary>
    /// Called by a page when a fold finishes; after a forward turn from page 2, currentIndex is
    /// already 3, so the page raises PageClosed(2) and PageOpened(3).
    /// </summary>
    public void PageOpened(int index)
    {
        if (OnPageOpenedEvent != null)
            OnPageOpenedEvent(index);
    }
    //calls from book page
    public void PageClosed(int index)
    {
        if (OnPageClosedEvent != null)
            OnPageClosedEvent(index);
    }

    /// <summary>
    /// Logs one-based page numbers, so index 0 prints as "Page1".
    /// </summary>
    void TestOpened(int id)
    {
        Debug.Log("Page" + (id +1) + " Opened");
    }

    void TestClosed(int id)
    {
        Debug.Log("Page" + (id+1) + " Closed");
    }

}
