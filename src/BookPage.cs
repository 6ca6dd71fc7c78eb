/*
 * Animates one page mesh by rotating its vertices about the local z axis through the object's
 * origin, folding either half away or back. Start sorts the vertices by quadrant into two sets of
 * lists, one for left-half turns and a mirrored one for right-half turns. It records for each
 * vertex the angle it must sweep, then pre-folds pages not marked first. Open and Close calls from
 * Book3D pick a direction, clear the four state flags to mark the page as turning and may move the
 * book's currentIndex. Each Update then steps LeftPageMove or RightPageMove until vertices reach
 * their end, when flags are set again, book events are raised and the page is shown or hidden.
 */
using UnityEngine;
using System.Collections.Generic;

public class BookPage : MonoBehaviour {

    /// <summary>
    /// Each working list holds vertices animated during a turn and pairs with an Init list of
    /// copies in the same order, used to snap vertices back to their starting position once they
    /// have unfolded. Lists without 2 serve left-half turns; the 2 lists serve right-half turns
    /// with the halves swapped.
    /// </summary>
    List<vertexID> _leftsideVts = new List<vertexID>();
    List<vertexID> _leftsideInitVts = new List<vertexID>();
    List<vertexID> _leftUpsideVts = new List<vertexID>();
    List<vertexID> _leftUpsideInitVts = new List<vertexID>();
    List<vertexID> _rightsideVts = new List<vertexID>();
    List<vertexID> _rightsideInitVts = new List<vertexID>();
    List<vertexID> _rightUpsideVts = new List<vertexID>();
    List<vertexID> _rightUpsideInitVts = new List<vertexID>();

    List<vertexID> _leftside2Vts = new List<vertexID>();
    List<vertexID> _leftside2InitVts = new List<vertexID>();
    List<vertexID> _leftUpside2Vts = new List<vertexID>();
    List<vertexID> _leftUpside2InitVts = new List<vertexID>();
    List<vertexID> _rightside2Vts = new List<vertexID>();
    List<vertexID> _rightside2InitVts = new List<vertexID>();
    List<vertexID> _rightUpside2Vts = new List<vertexID>();
    List<vertexID> _rightUpside2InitVts = new List<vertexID>();

    /// <summary>
    /// Margin for deciding a fold is complete: a closing vertex counts as done once angleDiff is
    /// within this much of angleOffset.
    /// </summary>
    float avoidFlickAngleOffset;

    /// <summary>
    /// Direction for each half: 1 folds it away, raising angleOffset toward angleDiff, and -1
    /// unfolds it back toward zero.
    /// </summary>
    int leftPageOpenning = 1;
    int rightPageOpenning = 1;
    /// <summary>
    /// Each vertex moves turnSpeed*angleDiff/180 degrees per frame, so every vertex covers its own
    /// sweep in the same number of frames; with book speed 2 at 60 fps this is about 1.67, so a 135
    /// degree vertex moves 1.25 degrees per frame.
    /// </summary>
    float turnSpeed
    { 
        get{
            return _myBook.turnSpeed * Time.deltaTime * 50;}
    }

    /// <summary>
    /// These four flags are the page state; Open/Close calls clear all four while the page
    /// animates, and Book3D reads all-false as turning.
    /// </summary>
    [HideInInspector]
    public bool leftPageClosed = true;
    [HideInInspector]
    public bool rightPageClosed = false;    
    [HideInInspector]
    public bool leftPageOpened = false;
    [HideInInspector]
    public bool rightPageOpened = false;
    
    /// <summary>
    /// Open/Close calls set one of these and clear the other, so Update runs only one Move method
    /// at a time.
    /// </summary>
    bool doLeftPage = false;
    bool doRightPage = false;

    /// <summary>
    /// Closing multiplies some vertices' x and y by 1 minus this (0.99 by default) each frame;
    /// opening multiplies by 1 plus this.
    /// </summary>
    [HideInInspector]
    public float pageScaleIntensity = 0.01f; //0 means no scale offset

    public bool isFirstPage = false;

    [HideInInspector]
    public Book3D _myBook;

	// Use this for initialization
	void Start () 
    {
        // Takes the book from the static instance set in Book3D.Awake, and builds both vertex sets
        // before pre-folding because InitLeftPageClose rotates vertices listed by PrepareLeftPage.
        _myBook = Book3D._instance;
        PrepareLeftPage();
        PrepareRightPage();
        InitLeftPageClose();
	}
	
	// Update is called once per frame
	void Update () 
    {
        LeftPageMove();
        RightPageMove();
	}

    /// <summary>
    /// Adding the transform position to both sides cancels out, so the tests are just the signs of
    /// local x and y: x &lt; 0 is the left half, y &gt; 0 the upper part. Vertices with x exactly 0
    /// go into no list and never move; y exactly 0 counts as lower. Two vertexID objects are made
    /// per vertex so the Init copy keeps the start position while the working copy carries angle
    /// and scale state.
    /// </summary>
    void PrepareLeftPage()
    {
        Mesh m = GetComponent<MeshFilter>().mesh;
        Vector3[] vertices = m.vertices;
        _leftUpsideVts.Clear();
        _leftUpsideInitVts.Clear();
        _leftsideVts.Clear();
        _leftsideInitVts.Clear();
        _rightUpsideVts.Clear();
        _rightUpsideInitVts.Clear();
        _rightsideVts.Clear();
        _rightsideInitVts.Clear();
        int k = 0;
        for (int i = 0; i < vertices.Length;i++)
        {
            vertexID vidL = new vertexID();
            vidL.id = k;
            vidL.vertex = new Vector3(vertices[i].x, vertices[i].y, vertices[i].z);
            vertexID vidLInit = new vertexID();
            vidLInit.id = k;
            vidLInit.vertex = new Vector3(vertices[i].x, vertices[i].y, vertices[i].z);
            
            //it's the left page
            if (transform.position.x + vertices[i].x < transform.position.x)
            {
                //it's the left page upside
                if (vertices[i].y + transform.position.y > transform.position.y)
                {
                    _leftUpsideVts.Add(vidL);
                    _leftUpsideInitVts.Add(vidLInit);
                }
                else //it's the left down part
                {
                    _leftsideVts.Add(vidL);
                    _leftsideInitVts.Add(vidLInit);
                }
                // For an upper-left vertex this equals its polar angle, so rotating by -angleDiff
                // lays it on the positive x axis; (-1, 1) gives atan2(1, 1) = 45, plus 90 = 135
                // degrees.
                vidL.angleDiff = Mathf.Atan2(Mathf.Abs(vidL.vertex.x), Mathf.Abs(vidL.vertex.y)) * 180/Mathf.PI + 90f;
            }
            //it's the right page
            if (transform.position.x + vertices[i].x > transform.position.x)
            {
                //it's the right page upside
                if (vertices[i].y + transform.position.y > transform.position.y)
                {
                    _rightUpsideVts.Add(vidL);
                    _rightUpsideInitVts.Add(vidLInit);
                }
                else //it's the right down part
                {
                    _rightsideVts.Add(vidL);
                    _rightsideInitVts.Add(vidLInit);
                }
                // Here angleDiff is the angle from the x axis; (1, 1) gives 45, and rotating by
                // -45 also lands it on the positive x axis.
                vidL.angleDiff = Mathf.Atan2(Mathf.Abs(vidL.vertex.y), Mathf.Abs(vidL.vertex.x)) * 180/Mathf.PI;

            }
            k++;
        }
    }

    /// <summary>
    /// Mirror of PrepareLeftPage for turning the right half over: right-half vertices fill the left
    /// 2-lists with the +90 formula and left-half vertices fill the right 2-lists, and
    /// RightPageMove rotates the opposite way.
    /// </summary>
    void PrepareRightPage()
    {
        Mesh m = GetComponent<MeshFilter>().mesh;
        Vector3[] vertices = m.vertices;
        _leftUpside2Vts.Clear();
        _leftUpside2InitVts.Clear();
        _leftside2Vts.Clear();
        _leftside2InitVts.Clear();
        _rightUpside2Vts.Clear();
        _rightUpside2InitVts.Clear();
        _rightside2Vts.Clear();
        _rightside2InitVts.Clear();
        int k = 0;
        for (int i = 0; i < vertices.Length; i++)
        {
            vertexID vidL = new vertexID();
            vidL.id = k;
            vidL.vertex = new Vector3(vertices[i].x, vertices[i].y, vertices[i].z);
            vertexID vidLInit = new vertexID();
            vidLInit.id = k;
            vidLInit.vertex = new Vector3(vertices[i].x, vertices[i].y, vertices[i].z);

            //it's the left page
            if (transform.position.x + vertices[i].x < transform.position.x)
            {
                //it's the left page upside
                if (vertices[i].y + transform.position.y > transform.position.y)
                {
                    _rightUpside2Vts.Add(vidL);
                    _rightUpside2InitVts.Add(vidLInit);
                }
                else //it's the left down part
                {
                    _rightside2Vts.Add(vidL);
                    _rightside2InitVts.Add(vidLInit);
                }
                // Upper-left (-1, 1) gives 45 here, and a +45 rotation puts it on the negative x
                // axis.
                vidL.angleDiff = Mathf.Atan2(Mathf.Abs(vidL.vertex.y), Mathf.Abs(vidL.vertex.x)) * 180/Mathf.PI;
            }
            //it's the right page
            if (transform.position.x + vertices[i].x > transform.position.x)
            {
                //it's the right page upside
                if (vertices[i].y + transform.position.y > transform.position.y)
                {
                    _leftUpside2Vts.Add(vidL);
                    _leftUpside2InitVts.Add(vidLInit);
                }
                else //it's the right down part
                {
                    _leftside2Vts.Add(vidL);
                    _leftside2InitVts.Add(vidLInit);
                }
                // Upper-right (1, 1) gives 45 + 90 = 135, and a +135 rotation also puts it on the
                // negative x axis.
                vidL.angleDiff = Mathf.Atan2(Mathf.Abs(vidL.vertex.x), Mathf.Abs(vidL.vertex.y)) * 180/Mathf.PI + 90f;
            }
            k++;
        }
    }

    /// <summary>
    /// Reads the mesh vertices once, updates three lists in place and writes them back once.
    /// Closing adds a step to angleOffset and rotates by minus that step; opening subtracts it and
    /// rotates by plus, so angleOffset tracks how far each vertex has turned.
    /// </summary>
    void LeftPageMove()
    {
        if (doLeftPage == false || doRightPage == true)
            return;

        Mesh m = GetComponent<MeshFilter>().mesh;
        Vector3[] vertices = m.vertices;

        int k = 0;
        foreach (vertexID vertex in _leftsideVts)
        {
            if (vertex.angleDiff > vertex.angleOffset && leftPageOpenning > 0)
            {
                vertex.angleOffset += turnSpeed * vertex.angleDiff / 180.0f;
                // Clamping keeps the offset within 0 to angleDiff even when the last step
                // overshoots, so unfolding later starts from exactly angleDiff.
                vertex.angleOffset = Mathf.Clamp(vertex.angleOffset, 0, vertex.angleDiff);
                vertices[vertex.id] = Quaternion.AngleAxis(turnSpeed *-vertex.angleDiff / 180.0f, Vector3.forward) * vertices[vertex.id];
            }
            if (leftPageOpenning < 0)
            {
                if (vertex.angleOffset > 0)
                {
                    vertex.angleOffset -= turnSpeed * vertex.angleDiff / 180.0f;
                    vertex.angleOffset = Mathf.Clamp(vertex.angleOffset, 0, vertex.angleDiff);
                    vertices[vertex.id] = Quaternion.AngleAxis(turnSpeed * vertex.angleDiff / 180.0f, Vector3.forward) * vertices[vertex.id];
                }
               else if (vertices[vertex.id] != _leftsideInitVts[k].vertex)
                {
                    vertices[vertex.id] = _leftsideInitVts[k].vertex;
                }

            }
            k++;
        }

        int l = 0;
        foreach (vertexID vertex in _rightUpsideVts)
        {
            if (vertex.angleDiff > vertex.angleOffset && leftPageOpenning > 0)
            {
                vertex.angleOffset += turnSpeed * vertex.angleDiff / 180.0f;
                vertex.angleOffset = Mathf.Clamp(vertex.angleOffset, 0, vertex.angleDiff);
                vertices[vertex.id] = Quaternion.AngleAxis(turnSpeed * -vertex.angleDiff / 180.0f, Vector3.forward) * vertices[vertex.id];
                //Scaling
                if (vertex.angleDiff >= 45)
                {
                    vertex.scaleOffset = 1 - pageScaleIntensity;
                    vertices[vertex.id] = Vector3.Scale(vertices[vertex.id], new Vector3(vertex.scaleOffset, vertex.scaleOffset, 1));
                }
                // Closing vertices are held at y = 0 or above.
                if (vertices[vertex.id].y < 0)
                    vertices[vertex.id].y = 0;
            }
            if (leftPageOpenning < 0)
            {
                if (vertex.angleOffset > 0)
                {
                    vertex.angleOffset -= turnSpeed * vertex.angleDiff / 180.0f;
                    vertex.angleOffset = Mathf.Clamp(vertex.angleOffset, 0, vertex.angleDiff);
                    vertices[vertex.id] = Quaternion.AngleAxis(turnSpeed * vertex.angleDiff / 180.0f, Vector3.forward) * vertices[vertex.id];
                    //Scaling
                    if (vertex.angleDiff >= 45 && vertex.scaleOffset != 1)
                    {
                        vertex.scaleOffset = 1 + pageScaleIntensity;
                        vertices[vertex.id] = Vector3.Scale(vertices[vertex.id], new Vector3(vertex.scaleOffset, vertex.scaleOffset, 1));
                    }
                }
                else if (vertices[vertex.id] != _rightUpsideInitVts[l].vertex)// avoided position[] when page open/close
                {
                    vertices[vertex.id] = _rightUpsideInitVts[l].vertex;
                }

            }
            l++;
        }


        int j = 0;
        foreach (vertexID vertex in _leftUpsideVts)
        {
            if (leftPageOpenning > 0)
            {
                // This list also decides completion: since all vertices advance proportionally, a
                // vertex reaching its end marks the whole fold as done.
                if (vertex.angleDiff > vertex.angleOffset + avoidFlickAngleOffset)
                {
                    vertex.angleOffset += turnSpeed * vertex.angleDiff / 180.0f;
                    vertex.angleOffset = Mathf.Clamp(vertex.angleOffset, 0, vertex.angleDiff);
                    vertices[vertex.id] = Quaternion.AngleAxis(turnSpeed * -vertex.angleDiff / 180.0f, Vector3.forward) * vertices[vertex.id];
                    //Scaling
                    if (vertex.angleDiff <= 135)
                    {
                        vertex.scaleOffset = 1 - pageScaleIntensity;
                        vertices[vertex.id] = Vector3.Scale(vertices[vertex.id], new Vector3(vertex.scaleOffset, vertex.scaleOffset, 1));
                    }
                    if (vertices[vertex.id].y < 0)
                        vertices[vertex.id].y = 0;
                }
                else
                {
                    // Events fire once, since leftPageClosed is set right after; currentIndex has
                    // already been decremented by the neighbour's OpenRightPage, so turning back
                    // from page 3 raises PageOpened(2) and PageClosed(3).
                    if (leftPageClosed == false)
                    {
                        _myBook.PageOpened(_myBook.currentIndex);
                        if (_myBook.currentIndex < _myBook.pages.Length)
                        _myBook.PageClosed(_myBook.currentIndex + 1);
                    }
                    leftPageClosed = true;
                    leftPageOpened = false;
                    // Hiding the folded page also stops its Update until it is activated again.
                    gameObject.SetActive(false);
                }
            }
            if (leftPageOpenning < 0)
            {
                if (vertex.angleOffset > 0)
                {

                    vertex.angleOffset -= turnSpeed * vertex.angleDiff / 180.0f;
                    vertex.angleOffset = Mathf.Clamp(vertex.angleOffset, 0, vertex.angleDiff);
                    vertices[vertex.id] = Quaternion.AngleAxis(turnSpeed * vertex.angleDiff / 180.0f, Vector3.forward) * vertices[vertex.id];
                    //Scaling
                    if (vertex.angleDiff <= 135 && vertex.scaleOffset != 1)
                    {
                        vertex.scaleOffset = 1 + pageScaleIntensity;
                        vertices[vertex.id] = Vector3.Scale(vertices[vertex.id], new Vector3(vertex.scaleOffset, vertex.scaleOffset, 1));
                    }
                }
                else {
                    // When unfolding ends, each vertex snaps to its stored position and the page
                    // is marked open on its left side, which lets Book3D start another turn.
                    if (vertices[vertex.id] != _leftUpsideInitVts[j].vertex)// avoided position[] when page open/close
                    {
                        vertices[vertex.id] = _leftUpsideInitVts[j].vertex;
                    }
                    leftPageClosed = false;
                    leftPageOpened= true;
                    gameObject.SetActive(true);
                }
            }
            j++;
        }

        // Mesh.vertices returns a copy, so the edited array must be assigned back; normals are
        // recomputed so lighting follows the bent surface.
        m.vertices = vertices;
        m.RecalculateNormals();
        m.RecalculateBounds();
    }

    /// <summary>
    /// Mirror of LeftPageMove for the right half over the 2-lists: closing rotates by plus the step
    /// and opening by minus.
    /// </summary>
    void RightPageMove()
    {
        if (doLeftPage == true || doRightPage == false)
            return;

        Mesh m = GetComponent<MeshFilter>().mesh;
        Vector3[] vertices = m.vertices;

        int k = 0;
        foreach (vertexID vertex in _leftside2Vts)
        {
            if (vertex.angleDiff > vertex.angleOffset&& rightPageOpenning > 0)
            {
                vertex.angleOffset += turnSpeed * vertex.angleDiff / 180.0f;
                vertex.angleOffset = Mathf.Clamp(vertex.angleOffset, 0, vertex.angleDiff);
                vertices[vertex.id] = Quaternion.AngleAxis(turnSpeed *vertex.angleDiff / 180.0f, Vector3.forward) * vertices[vertex.id];
            }
            if (rightPageOpenning < 0)
            {
                if (vertex.angleOffset > 0)
                {
                    vertex.angleOffset -= turnSpeed * vertex.angleDiff / 180.0f;
                    vertex.angleOffset = Mathf.Clamp(vertex.angleOffset, 0, vertex.angleDiff);
                    vertices[vertex.id] = Quaternion.AngleAxis(turnSpeed * -vertex.angleDiff / 180.0f, Vector3.forward) * vertices[vertex.id];
                }
                else if (vertices[vertex.id] != _leftside2InitVts[k].vertex)
                {
                    vertices[vertex.id] = _leftside2InitVts[k].vertex;
                }

            }
            k++;
        }

        int l = 0;
        foreach (vertexID vertex in _rightUpside2Vts)
        {
            if (vertex.angleDiff > vertex.angleOffset && rightPageOpenning > 0)
            {
                vertex.angleOffset += turnSpeed * vertex.angleDiff / 180.0f;
                vertex.angleOffset = Mathf.Clamp(vertex.angleOffset, 0, vertex.angleDiff);
                vertices[vertex.id] = Quaternion.AngleAxis(turnSpeed * vertex.angleDiff / 180.0f, Vector3.forward) * vertices[vertex.id];
                //Scaling
                if (vertex.angleDiff >= 45)
                {
                    vertex.scaleOffset = 1 - pageScaleIntensity;
                    vertices[vertex.id] = Vector3.Scale(vertices[vertex.id], new Vector3(vertex.scaleOffset, vertex.scaleOffset, 1));
                }
                if (vertices[vertex.id].y < 0)
                    vertices[vertex.id].y = 0;
            }
            if (rightPageOpenning < 0)
            {
                if (vertex.angleOffset > 0)
                {
                    vertex.angleOffset -= turnSpeed * vertex.angleDiff / 180.0f;
                    vertex.angleOffset = Mathf.Clamp(vertex.angleOffset, 0, vertex.angleDiff);
                    vertices[vertex.id] = Quaternion.AngleAxis(turnSpeed * -vertex.angleDiff / 180.0f, Vector3.forward) * vertices[vertex.id];
                    //Scaling
                    if (vertex.angleDiff >= 45 && vertex.scaleOffset != 1)
                    {
                        vertex.scaleOffset = 1 + pageScaleIntensity;
                        vertices[vertex.id] = Vector3.Scale(vertices[vertex.id], new Vector3(vertex.scaleOffset, vertex.scaleOffset, 1));
                    }
                }
                else if (vertices[vertex.id] != _rightUpside2InitVts[l].vertex)// avoided position[] when page open/close
                {
                    vertices[vertex.id] = _rightUpside2InitVts[l].vertex;
                }

            }
            l++;
        }

        int j = 0;
        foreach (vertexID vertex in _leftUpside2Vts)
        {
            if (rightPageOpenning > 0)
            {
                if (vertex.angleDiff > vertex.angleOffset + avoidFlickAngleOffset)
                {
                    vertex.angleOffset += turnSpeed * vertex.angleDiff / 180.0f;
                    vertex.angleOffset = Mathf.Clamp(vertex.angleOffset, 0, vertex.angleDiff);
                    vertices[vertex.id] = Quaternion.AngleAxis(turnSpeed * vertex.angleDiff / 180.0f, Vector3.forward) * vertices[vertex.id];
                    //Scaling
                    if (vertex.angleDiff <= 135)
                    {
                        vertex.scaleOffset = 1 - pageScaleIntensity;
                        vertices[vertex.id] = Vector3.Scale(vertices[vertex.id], new Vector3(vertex.scaleOffset, vertex.scaleOffset, 1));
                    }
                    if (vertices[vertex.id].y < 0)
                        vertices[vertex.id].y = 0;
                }
                else
                {
                    // currentIndex was already incremented by the next page's OpenLeftPage, so a
                    // forward turn from page 2 raises PageClosed(2) and PageOpened(3); the >= 1
                    // test avoids a negative index.
                    if (rightPageClosed == false)
                    {
                        if (_myBook.currentIndex >= 1)
                            _myBook.PageClosed(_myBook.currentIndex - 1);
                        _myBook.PageOpened(_myBook.currentIndex);
                    }
                    rightPageClosed = true;
                    rightPageOpened = false;
                    gameObject.SetActive(false);
                }
            }
            if (rightPageOpenning < 0)
            {
                // Unfolding stops once the offset falls to avoidFlickAngleOffset, then each vertex
                // snaps to its stored position and the right half is marked open.
                if (vertex.angleOffset > avoidFlickAngleOffset)
                {
                    vertex.angleOffset -= turnSpeed * vertex.angleDiff / 180.0f;
                    vertex.angleOffset = Mathf.Clamp(vertex.angleOffset, 0, vertex.angleDiff);
                    vertices[vertex.id] = Quaternion.AngleAxis(turnSpeed * -vertex.angleDiff / 180.0f, Vector3.forward) * vertices[vertex.id];
                    //Scaling
                    if (vertex.angleDiff < 135 && vertex.scaleOffset != 1)
                    {
                        vertex.scaleOffset = 1 + pageScaleIntensity;
                        vertices[vertex.id] = Vector3.Scale(vertices[vertex.id], new Vector3(vertex.scaleOffset, vertex.scaleOffset, 1));
                    }
                }
                else {
                    if (vertices[vertex.id] != _leftUpside2InitVts[j].vertex)// avoided position[] when page open/close
                    {
                        vertices[vertex.id] = _leftUpside2InitVts[j].vertex;
                    }
                    rightPageClosed = false;
                    rightPageOpened = true;
                    gameObject.SetActive(true);
                }
            }
            j++;
        }
        m.vertices = vertices;
        m.RecalculateNormals();
        m.RecalculateBounds();
    }

    /// <summary>
    /// Pre-folds the page to the end state of a left-half close in one step: each vertex turns by
    /// its full -angleDiff with its offset set to angleDiff, so a later OpenLeftPage can unfold it.
    /// The first page stays flat and is only marked open.
    /// </summary>
    void InitLeftPageClose()
    {
        if (isFirstPage)
        {
            leftPageOpened = true;
            return;
        }

        Mesh m = GetComponent<MeshFilter>().mesh;
        Vector3[] vertices = m.vertices;
        foreach (vertexID vertex in _leftUpsideVts)
        {
            vertex.angleOffset = vertex.angleDiff;
            vertices[vertex.id] = Quaternion.AngleAxis(-vertex.angleDiff, Vector3.forward) * vertices[vertex.id];
            leftPageOpened = false;
            leftPageClosed = true;
            rightPageOpened = false;
            rightPageClosed = false;
        }
        foreach (vertexID vertex in _leftsideVts)
        {
            vertex.angleOffset = vertex.angleDiff;
            vertices[vertex.id] = Quaternion.AngleAxis(-vertex.angleDiff, Vector3.forward) * vertices[vertex.id];
        }
        foreach (vertexID vertex in _rightUpsideVts)
        {
            vertex.angleOffset = vertex.angleDiff;
            vertices[vertex.id] = Quaternion.AngleAxis(-vertex.angleDiff, Vector3.forward) * vertices[vertex.id];
        }

        m.vertices = vertices;
        m.RecalculateNormals();
        m.RecalculateBounds();
    }

    void InitRightPagClose()
    {
        if (isFirstPage)
        {
            rightPageOpened = true;
            return;
        }

        Mesh m = GetComponent<MeshFilter>().mesh;
        Vector3[] vertices = m.vertices;
        foreach (vertexID vertex in _leftUpside2Vts)
        {
            vertex.angleOffset = vertex.angleDiff;
            vertices[vertex.id] = Quaternion.AngleAxis(vertex.angleDiff, Vector3.forward) * vertices[vertex.id];
            leftPageOpened = false;
            leftPageClosed = false;
            rightPageOpened = false;
            rightPageClosed = true;
        }
        foreach (vertexID vertex in _leftside2Vts)
        {
            vertex.angleOffset = vertex.angleDiff;
            vertices[vertex.id] = Quaternion.AngleAxis(vertex.angleDiff, Vector3.forward) * vertices[vertex.id];
        }
        foreach (vertexID vertex in _rightUpside2Vts)
        {
            vertex.angleOffset = vertex.angleDiff;
            vertices[vertex.id] = Quaternion.AngleAxis(vertex.angleDiff, Vector3.forward) * vertices[vertex.id];
        }

        m.vertices = vertices;
        m.RecalculateNormals();
        m.RecalculateBounds();
    }

    /// <summary>
    /// Runs only when leftPageClosed, leftPageOpened or rightPageOpened is set, so a mid-turn page
    /// ignores it; clearing all four flags then marks the page as turning.
    /// </summary>
    public void OpenLeftPage()
    {
        if (isFirstPage)
            return;
        if (leftPageClosed || leftPageOpened || rightPageOpened)
        {
            leftPageOpenning = -1;
            doLeftPage = true;
            doRightPage = false;
            leftPageClosed = false;
            leftPageOpened = false;
            rightPageClosed = false;
            rightPageOpened = false;
            // Moves the book forward one page at the start of the turn; Book3D's order of calls
            // relies on this.
            if (_myBook != null && _myBook.currentIndex + 1 <= _myBook.pages.Length)
                _myBook.currentIndex++;
        }
    }

    /// <summary>
    /// Same guard and flag reset as OpenLeftPage, but folds the half away and leaves currentIndex
    /// unchanged.
    /// </summary>
    public void CloseLeftPage()
    {
        if (isFirstPage)
            return;
        if (leftPageClosed || leftPageOpened || rightPageOpened)
        {
            leftPageOpenning = 1;
            doLeftPage = true;
            doRightPage = false;
            leftPageClosed = false;
            leftPageOpened = false;
            rightPageClosed = false;
            rightPageOpened = false;
        }
    }

    /// <summary>
    /// Starts unfolding the right half and moves the book back one page, never below 0; unlike the
    /// left-half calls it also runs on the first page.
    /// </summary>
    public void OpenRightPage()
    {
        if (leftPageOpened || rightPageClosed|| rightPageOpened)
        {
            rightPageOpenning = -1;
            doLeftPage = false;
            doRightPage = true;
            leftPageClosed = false;
            leftPageOpened = false;
            rightPageClosed = false;
            rightPageOpened = false;
            if (_myBook != null && _myBook.currentIndex - 1 >= 0)
                _myBook.currentIndex--;
        }
    }

    /// <summary>
    /// Starts folding the right half away without touching currentIndex.
    /// </summary>
    public void CloseRightPage()
    {
        if (leftPageOpened || rightPageClosed || rightPageOpened)
        {
            rightPageOpenning = 1;
            doLeftPage = false;
            doRightPage = true;
            leftPageClosed = false;
            leftPageOpened = false;
            rightPageClosed = false;
            rightPageOpened = false;
        }
    }
}
