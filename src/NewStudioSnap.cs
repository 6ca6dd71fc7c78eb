/*
 * Runs a horizontal page carousel: a drag on this RectTransform, once it ends, becomes a one-page
 * step left or right, and Update slides Content toward that page's stored position. Start builds
 * the target positions, and in the non-restricted mode it also moves the last page to the left of
 * page 0 so the pages wrap around. After each move, ChangeTargetPos places the new page's
 * neighbours on either side of it. TargetPos, PagePos and currentPage are shared by every method.
 * Content must start at the position that page 0 is shown from.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class NewStudioSnap : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public GameObject[] page;
    public GameObject Content;

    //---pagechange---
    float startPosX;
    /// <summary>
    /// Only OnEndDrag uses these values to measure the swipe.
    /// </summary>
    float endPosX;
    private float DragDistX;

    /// <summary>
    /// Lerp factor from 0 to 1. Each frame in motion adds Decelerate to it, and it is reset to 0
    /// when a move finishes.
    /// </summary>
    private float moveTime;
    /// <summary>
    /// Fixed step per frame, taken once in ChangePage. With standardTime 10 and deltaTime 0.016 it
    /// is 0.16, so a move takes about 7 frames.
    /// </summary>
    private float Decelerate;
    //----------------

    private int pageCount;
    private int pageAddition;
    private int targetPage;

    public int currentPage;
    private bool isMoving;

    public float ThresholdDistX = 300.0f;
    public float pageDistance = 1000.0f;
    public float standardTime = 10.0f;

    private Vector2 localPos = Vector2.zero;

    [SerializeField] private Vector3[] TargetPos;
    private Vector3 initScrollPos;
    private Vector3 startPos;

    [SerializeField] private Vector3[] PagePos;
    [SerializeField] private Vector3[] InitPagePos;

    /// <summary>
    /// In restricted mode the pages form a straight line with no wrap, and ChangeTargetPos is never
    /// called.
    /// </summary>
    [SerializeField] private bool isRestricted;

    // Start is called before the first frame update
    void Start()
    {
        isMoving = false;
        pageAddition = 0;
        moveTime = 0.0f;

        pageCount = page.Length;
        currentPage = 0;

        initScrollPos = Content.transform.localPosition;

        TargetPos = new Vector3[pageCount];

        // Needs at least one page, because the last index is written here. With 4 pages,
        // pageDistance 1000 and a start x of 0, the content targets are 0, -1000, -2000 and +1000,
        // and page 3 is moved to page 0's x minus 1000.
        if(!isRestricted)
        {
            PagePos = new Vector3[pageCount];
            InitPagePos = new Vector3[pageCount];

            for (int i = 0; i < pageCount-1; i++)
            {
                TargetPos[i] = new Vector3(initScrollPos.x - pageDistance * i, initScrollPos.y, initScrollPos.z);
                PagePos[i] = page[i].transform.localPosition;
                InitPagePos[i] = PagePos[i];
            }
            TargetPos[pageCount-1] = new Vector3(initScrollPos.x + pageDistance, initScrollPos.y, initScrollPos.z);
            float temp = PagePos[0].x - pageDistance;
            PagePos[pageCount-1] = page[pageCount-1].transform.localPosition;
            PagePos[pageCount-1].x = temp;
            page[pageCount - 1].transform.localPosition = PagePos[pageCount-1];
            InitPagePos[pageCount-1] = PagePos[pageCount-1];
        }
        else
        {
            for (int i = 0; i < pageCount; i++)
            {
                TargetPos[i] = new Vector3(initScrollPos.x - pageDistance * i, initScrollPos.y, initScrollPos.z);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(isMoving)
        {
            moveTime += Decelerate;

            Content.transform.localPosition = Vector3.Lerp(startPos, TargetPos[targetPage], moveTime);

            // Vector3.Lerp clamps t at 1, so overshooting on the last frame still lands exactly on
            // the target.
            if(moveTime>=1.0f)
            {
                currentPage = targetPage;
                moveTime = 0.0f;
                if(!isRestricted)
                ChangeTargetPos(currentPage);
                isMoving = false;
            }
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        RectTransformUtility.ScreenPointToLocalPointInRectangle(this.GetComponent<RectTransform>(), eventData.position, Camera.main, out localPos);
        startPosX = localPos.x;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        RectTransformUtility.ScreenPointToLocalPointInRectangle(this.GetComponent<RectTransform>(), eventData.position, Camera.main, out localPos);
        endPosX = localPos.x;

        DragDistX = startPosX - endPosX;

        // A positive distance means the finger moved left, which gives the next page. For example,
        // start 400 and end 0 give 400, which is over 300, so the step is +1. A distance of
        // exactly ±300 counts as 0, and the content snaps back to the current page.
        pageAddition = (DragDistX > ThresholdDistX) ? 1 : ((DragDistX < ThresholdDistX * -1.0f) ? -1 : 0);

        ChangePage(pageAddition);
    }

    public void OnDrag(PointerEventData eventData)
    {
        
    }

    public void ChangePage(int pageAddition)
    {
        // The wrap below only handles a single step, so it assumes pageAddition is -1, 0 or 1.
        targetPage = currentPage + pageAddition;

        if (targetPage < 0)
        {
            targetPage = pageCount - 1;
        }
        else if (targetPage == pageCount)
        {
            targetPage = 0;
        }
        Debug.Log(currentPage + " " + targetPage);

        Decelerate = Mathf.Min(standardTime * Time.deltaTime, 1.0f);

        // Starts from wherever Content is now, so a new swipe during a move smoothly redirects it.
        // targetPage is still counted from the old currentPage.
        startPos = Content.transform.localPosition;
        isMoving = true;
    }

    /// <summary>
    /// With 4 pages and centre 3 at content x +1000, page 2 is placed 1000 to the left of page 3
    /// and page 0 1000 to its right. Their content targets become +2000 and 0.
    /// </summary>
    private void ChangeTargetPos(int centerPage)
    {
        float temp = PagePos[centerPage].x;

        PagePos[(((centerPage - 1) + pageCount) % pageCount)].x = temp - pageDistance;
        page[(((centerPage - 1) + pageCount) % pageCount)].transform.localPosition = PagePos[(((centerPage - 1) + pageCount) % pageCount)];

        PagePos[((centerPage + 1) % pageCount)].x = temp + pageDistance;
        page[((centerPage + 1) % pageCount)].transform.localPosition = PagePos[((centerPage + 1) % pageCount)];

        temp = TargetPos[currentPage].x;

        TargetPos[(((centerPage - 1) + pageCount) % pageCount)].x = temp + pageDistance;

        TargetPos[((centerPage + 1) % pageCount)].x = temp - pageDistance;
        
    }

    /// <summary>
    /// Restores the page layout and targets that Start built. currentPage and the Content position
    /// are not touched.
    /// </summary>
    public void ResetContentPos()
    {
        for(int i=0; i<pageCount; i++)
        {
            PagePos[i] = InitPagePos[i];
            page[i].transform.localPosition = PagePos[i];
        }

        for (int i = 0; i < pageCount - 1; i++)
        {
            TargetPos[i] = new Vector3(initScrollPos.x - pageDistance * i, initScrollPos.y, initScrollPos.z);
        }
        TargetPos[pageCount - 1] = new Vector3(initScrollPos.x + pageDistance, initScrollPos.y, initScrollPos.z);
    }
}
