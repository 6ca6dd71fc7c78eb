/*
 * Pages a horizontal ScrollRect one item at a time, with dot indicators, previous and next
 * buttons, optional hold-to-repeat, drag and swipe snapping, and timed auto-advance. Awake wires
 * up the buttons. After that, a caller must run the NewItems coroutine, which clones the item and
 * dot templates up to ItemCount and then runs ToStart to lay out the pages, collect the dot images
 * and jump to Startpage. Update does nothing until ToStart sets IsStarted. Page moves go through
 * MovetoPage, which sets NowPageCount and TargetPosition; Update then eases Container toward that
 * target while refreshing the dots.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class BannerSnapCtrlNew : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler
{

        [Header("使い方")]
        [Header("①スクロールビューの中にPrefubをitemCount数だけ作る")]
        [Header("②イメージポイント用Prefubを一つ作る")]
        [Header("この2つのテンプレートをInspector用Prefubに放り込む")]
        [Space(20)]
        public int Startpage = 0;
        /// <summary>
        /// When true, Next on the last page wraps to the first and Previous on the first wraps to
        /// the last; when false, the page stays put and DoCheckButton hides the arrow at that end.
        /// </summary>
        public bool ReturnFirst = true;
        public GameObject PreviousButton = null;
        public GameObject NextButton = null;
        public Sprite SelectedPoint = null;
        public Sprite UnselectPoint = null;
        public Sprite SpecialPoint = null;
        public GameObject ItemScrollView = null;
        public GameObject ItemPrefab = null;
        private List<GameObject> ItemPrefabs;
        public GameObject PointPrefab = null;
        private List<GameObject> PointPrefabs;
        public bool IfOnlyOneThenHide = true;

        /// <summary>
        /// Read only in Awake, so it must be set before then for the long-press listeners to be
        /// added.
        /// </summary>
        public bool DoPressing = false;

        //タイマー
        public float ChangeByTime = 5.0f;

        /// <summary>
        /// Overwritten in SetPagePosition with the page width, so a drag of a full page or more
        /// never counts as a quick swipe.
        /// </summary>
        private int SwipeThresholdMax = 100;

        private ScrollRect ItemScrollRect;
        private RectTransform ItemRectTransform;
        private RectTransform Container;

        /// <summary>
        /// The Container anchoredPosition for each page, filled by SetPagePosition; the list index
        /// is the page number.
        /// </summary>
        private List<Vector2> PagePositions = new List<Vector2>();
        [HideInInspector]
        public int ItemCount = 10; //はじめにPrefubをitemCount数だけ作っていること
        public int NowPageCount;
        /// <summary>
        /// The page whose dot is currently shown as selected; it is -1 until the first
        /// SetPageSelection, so no dot gets reset on that first call.
        /// </summary>
        private int PrePageCount = -1;
        private bool IsMoving = false;
        private Vector2 TargetPosition;
        private bool IsDragging = false;
        private float StartTime;
        private Vector2 StartPosition;
        private List<Image> PointImages;

        /// <summary>
        /// Quick-swipe limits used by OnEndDrag, in seconds of unscaled time and units of
        /// horizontal travel.
        /// </summary>
        private float SwipeThresholdTime = 2;
        private int SwipeThresholdDistance = 100;
        /// <summary>
        /// Fraction of the remaining gap covered per second by Update's easing.
        /// </summary>
        private float DecelerationRate = 10;

        private bool PressingRight = false, PressingLeft = false;
        private System.DateTime ButtonDownTime;
        /// <summary>
        /// Seconds between repeated page steps while an arrow is held.
        /// </summary>
        private const float RESPAWN_TIME = 0.5f;

        /// <summary>
        /// Width of one page; SetPagePosition replaces it with the scroll view's rect width.
        /// </summary>
        public int Width = 374;

        private System.DateTime StartChangeTime;

        private bool IsStarted = false;

        // Use this for initialization
        void Awake()
    {
			// Container is the ScrollRect content whose children are the pages, and it is the
			// object that gets moved.
			ItemScrollRect = ItemScrollView.GetComponent<ScrollRect>();
			ItemRectTransform = ItemScrollView.GetComponent<RectTransform>();
			Container = ItemScrollRect.content;

			//なぜかInspectorで登録できない。。
			ButtonExtention NextButtonExtention = NextButton.GetComponent<ButtonExtention>();
			NextButtonExtention.onClick.RemoveAllListeners();
			NextButtonExtention.onClick.AddListener(NextScreenStop);
			ButtonExtention PreviousButtonExtention = PreviousButton.GetComponent<ButtonExtention>();
			PreviousButtonExtention.onClick.RemoveAllListeners();
			PreviousButtonExtention.onClick.AddListener(PreviousScreenStop);
			// A long press starts a repeat through the Long methods and release ends it through
			// the Stop2 methods; Update performs the actual steps.
			if(DoPressing == true){
				NextButtonExtention.onLongPress.AddListener(NextScreenLong);
				NextButtonExtention.onLongPressExit.AddListener(NextScreenStop2);
				PreviousButtonExtention.onLongPress.AddListener(PreviousScreenLong);
				PreviousButtonExtention.onLongPressExit.AddListener(PreviousScreenStop2);
			}

			// ItemCount is read here, before NewItems runs, so it must already hold the final
			// count for a single page to hide both arrows.
			if((IfOnlyOneThenHide == true) & (ItemCount <= 1)){
				PublicMethodStory.SetActiveIfExists(NextButton,false);
				PublicMethodStory.SetActiveIfExists(PreviousButton,false);
			}

    }
		void OnEnable(){
		}
    void Start()
    {
	}

		/// <summary>
		/// Order matters: PagePositions must exist before SetPage reads them, and PointImages
		/// before SetPageSelection indexes them. IsStarted is set last so Update only starts moving
		/// things after setup.
		/// </summary>
		private IEnumerator ToStart(){
				SetPagePosition();
				InitPageSelection();
				SetPage(Startpage);
				SetPageSelection(Startpage);
				StartChangeTime = System.DateTime.UtcNow;
				IsStarted = true;
				yield return null;
		}

    public void OnDisable()
    {
    }

    public void Update()
    {
        if(IsStarted == true){
        if (IsMoving)
        {
            // Exponential ease: each frame covers Rate of the remaining gap, capped at 1 so a long
            // frame lands on the target; for example 10 × 0.016 s gives 0.16.
            float Rate = Mathf.Min(DecelerationRate * Time.deltaTime, 1f);
            Container.anchoredPosition = Vector2.Lerp(Container.anchoredPosition, TargetPosition, Rate);
            // Snaps once within about 0.7 units (0.5 squared) and zeroes the ScrollRect velocity
            // so its inertia does not carry the content away again.
            if (Vector2.SqrMagnitude(Container.anchoredPosition - TargetPosition) < 0.5f)
            {
                Container.anchoredPosition = TargetPosition;
                IsMoving = false;
                ItemScrollRect.velocity = Vector2.zero;
            } else if ((NowPageCount == 0)&(!ReturnFirst)){
                PressingLeft = false;
            } else if ((NowPageCount == ItemCount-1)&(!ReturnFirst)){
                PressingRight = false;
            }
            // The dots follow whichever page is nearest during the animation, not only the target
            // page.
            SetPageSelection(GetNearestPage());
        }

        if (PressingRight){
            // Both directions share ButtonDownTime. It advances by exactly RESPAWN_TIME per step
            // instead of resetting to now, so steps keep a steady 0.5 s cadence, and after a
            // stalled frame one step fires per frame until it catches up.
            System.TimeSpan Diff = System.DateTime.UtcNow - ButtonDownTime;
            if (Diff >= System.TimeSpan.FromSeconds(RESPAWN_TIME))
            {
                NextScreen();
                ButtonDownTime = ButtonDownTime.Add( System.TimeSpan.FromSeconds( RESPAWN_TIME ) );
            }
        }

        if (PressingLeft){
            System.TimeSpan Diff = System.DateTime.UtcNow - ButtonDownTime;
            if (Diff >= System.TimeSpan.FromSeconds(RESPAWN_TIME))
            {
                PreviousScreen();
                ButtonDownTime = ButtonDownTime.Add( System.TimeSpan.FromSeconds( RESPAWN_TIME ) );
            }
        }

        // Auto-advance is off when ChangeByTime is zero or less, and paused while dragging.
        // NextScreen resets StartChangeTime, so the wait restarts after every step; with
        // ReturnFirst off on the last page, the page stays and only the timer restarts.
        if (ChangeByTime > 0 && !IsDragging){
            System.TimeSpan Diff = System.DateTime.UtcNow - StartChangeTime;
            if (Diff >= System.TimeSpan.FromSeconds(ChangeByTime))
            {
                NextScreen();
            }
        }
        }

    }

    public void SetPagePosition()
    {
        // The local Width is the whole strip, while this.Width is one page.
        int PositionX = 0;
        int Width = 0;
        int Height = 0;

			// Trace with page width 374 and ItemCount 3: the strip is 1122 wide, the children sit
			// at x -374, 0 and 374, and PagePositions are 374, 0 and -374. Integer division rounds
			// odd sizes down.
			this.Width = (int)ItemRectTransform.rect.width;
        PositionX = this.Width / 2;
        Width = this.Width * ItemCount;
		SwipeThresholdMax = this.Width;

        Vector2 size = new Vector2(Width, Height);
        Container.sizeDelta = size;
        Vector2 newPos = new Vector2(Width / 2, Height / 2);
        Container.anchoredPosition = newPos;

        PagePositions.Clear();
        for (int i = 0; i < ItemCount; i++)
        {
            // Requires Container to have at least ItemCount children; child i becomes page i.
            RectTransform child = Container.GetChild(i).GetComponent<RectTransform>();
            Vector2 childPos = new Vector2(i * this.Width - Width / 2 + PositionX, 0);
            child.anchoredPosition = childPos;
            // The content position for a page is the negation of that child's offset.
            PagePositions.Add(-childPos);
        }
    }

    public void SetPage(int pageCount)
    {
        // Jumps without animation, unlike MovetoPage; out-of-range pages are clamped, so 7 with 3
        // items becomes 2.
        pageCount = Mathf.Clamp(pageCount, 0, ItemCount - 1);
        TargetPosition = PagePositions[pageCount];
        Container.anchoredPosition = TargetPosition;
        NowPageCount = pageCount;
    }

    public void InitPageSelection()
    {
        // PointPrefabs comes from NewItems, so NewItems must have run first; dot i belongs to page
        // i.
        PointImages = new List<Image>();
        for (int i = 0; i < ItemCount; i++){
			Image image = PointPrefabs[i].GetComponent<Image>();
			PointImages.Add(image);
        }

    }

    public void SetPageSelection(int pageIndex)
    {
			// Skipping an unchanged page avoids reassigning sprites on every Update and OnDrag
			// call.
			if (PrePageCount == pageIndex)
					return;
			
			if (PrePageCount >= 0){
					PointImages [PrePageCount].sprite = UnselectPoint;
					// SetNativeSize resizes each dot to its sprite, so the selected and unselected
					// dots can differ in size.
					PointImages [PrePageCount].SetNativeSize ();
			}
			
			PointImages [pageIndex].sprite = SelectedPoint;
			PointImages[pageIndex].SetNativeSize();
			PrePageCount = pageIndex;
    }

    public void NextScreen()
    {
			// Every step, including one that stays put, updates the arrows and restarts the
			// auto-advance timer.
			if (NowPageCount == ItemCount - 1)
			{
					if (ReturnFirst)
					MovetoPage(0);
					else
					MovetoPage(NowPageCount);
			} else {
				MovetoPage(NowPageCount + 1);
			}
			DoCheckButton();
			StartChangeTime = System.DateTime.UtcNow;
    }

    public void PreviousScreen()
    {
			if (NowPageCount == 0)
			{
					if (ReturnFirst)
					MovetoPage(ItemCount - 1);
					else
					MovetoPage(NowPageCount);
			} else {
				MovetoPage(NowPageCount - 1);
			}
			DoCheckButton();
			StartChangeTime = System.DateTime.UtcNow;
    }

		public void NextScreenStop()
		{
			SECtrl.TapSE_Slide_Static();
			// A click that ends a hold-repeat only stops the repeat instead of stepping one more
			// page.
			if (!PressingRight) {
				NextScreen();
			} else {
				PressingRight = false;
			}
			DoCheckButton();
		}

		public void PreviousScreenStop()
		{
			SECtrl.TapSE_Slide_Static();
			if (!PressingLeft) {
				PreviousScreen();
			} else {
				PressingLeft = false;
			}
			DoCheckButton();
		}

		public void NextScreenStop2()
		{
			// Called when a long press ends; it stops the repeat without stepping.
			PressingRight = false;
			DoCheckButton();
		}

		public void PreviousScreenStop2()
		{
			PressingLeft = false;
			DoCheckButton();
		}

    public int GetNearestPage()
    {
        Vector2 currentPosition = Container.anchoredPosition;
        float nearestDistance = float.MaxValue;
        // Starting from NowPageCount means an empty PagePositions returns the current page; the
        // strict < sends a tie to the lower index.
        int nearestPage = NowPageCount;
        for (int i = 0; i < PagePositions.Count; i++)
        {
            float Distance = Vector2.SqrMagnitude(currentPosition - PagePositions[i]);
            if (Distance < nearestDistance)
            {
                nearestDistance = Distance;
                nearestPage = i;
            }
        }
        return nearestPage;
    }

    public void OnBeginDrag(PointerEventData EventData)
    {
        // Stops any easing so the finger controls the content; IsDragging stays false until the
        // first OnDrag records the start state.
        IsMoving = false;
        IsDragging = false;
		Debug.Log ("<color=\"yellow\"> OnBeginDrag</color>");
    }
    public void OnEndDrag(PointerEventData EventData)
    {
        if (IsDragging)
        {
            // A positive value means the content moved left, toward the next page.
            float MoveDistance = StartPosition.x - Container.anchoredPosition.x;
            // Dragging past either end steps the page, which wraps when ReturnFirst is on and
            // stays put otherwise.
            if (NowPageCount >= ItemCount-1 & MoveDistance > 0) {
                NextScreen();
            } else if (NowPageCount <= 0 & MoveDistance < 0) {
                PreviousScreen();
            } else if ((Time.unscaledTime - StartTime) < SwipeThresholdTime &&
                Mathf.Abs(MoveDistance) > SwipeThresholdDistance &&
                Mathf.Abs(MoveDistance) < SwipeThresholdMax)
            {
                // Quick-swipe example with width 374: 150 units in 0.5 s steps one page, while 60
                // units or 400 units falls through to snapping to the nearest page.
                if (MoveDistance > 0)
                {
                    NextScreen();
                }
                else
                {
                    PreviousScreen();
                }
            }
            else
            {
                // Slow or out-of-range drags settle on whichever page is closest.
                MovetoPage(GetNearestPage());
            }

			DoCheckButton();
            IsDragging = false;
			Debug.Log ("<color=\"yellow\"> OnEndDrag</color>");
        }
		else{
			Debug.Log ("<color=\"red\"> OnEndDrag</color>");
		}
    }
    public void OnDrag(PointerEventData EventData)
    {
        // The first OnDrag of a gesture records where and when it started, for use by OnEndDrag.
        if (!IsDragging)
        {
            IsDragging = true;
			Debug.Log ("<color=\"yellow\"> OnDrag</color>");
            StartTime = Time.unscaledTime;
            StartPosition = Container.anchoredPosition;
        }
        else
        {
            SetPageSelection(GetNearestPage());
        }
    }

    public void NextScreenLong()
    {
			// The first repeated step comes RESPAWN_TIME after this, driven by Update.
			PressingRight = true;
			ButtonDownTime = System.DateTime.UtcNow;
    }

    public void PreviousScreenLong()
    {
			PressingLeft = true;
			ButtonDownTime = System.DateTime.UtcNow;
    }

    /// <summary>
    /// This has an effect only when ReturnFirst is false. At either end it hides just one arrow
    /// and shows the other; both are shown on a middle page. With a single item, page 0 matches first, so
    /// Next stays visible.
    /// </summary>
    public void DoCheckButton()
    {
			if (!ReturnFirst) {
			if (NowPageCount == 0)
			{
			PublicMethodStory.SetActiveIfExists(PreviousButton,false);
			// Next is activated only when more than one item exists; with a single item its state
			// is left as it was, which Awake may already have hidden.
			if (ItemCount > 1) PublicMethodStory.SetActiveIfExists(NextButton,true);
			}
			else if (NowPageCount == ItemCount-1)
			{
			PublicMethodStory.SetActiveIfExists(NextButton,false);
			PublicMethodStory.SetActiveIfExists(PreviousButton,true);
			}
			else
			{
			PublicMethodStory.SetActiveIfExists(PreviousButton,true);
			PublicMethodStory.SetActiveIfExists(NextButton,true);
			}
			}

    }

    public void MovetoPage(int pageCount)
    {
        // Animated counterpart of SetPage: it only sets the target, and Update moves Container
        // there over later frames.
        pageCount = Mathf.Clamp(pageCount, 0, ItemCount - 1);
        TargetPosition = PagePositions[pageCount];
        IsMoving = true;
        NowPageCount = pageCount;
    }
			public IEnumerator NewItems(){
				ItemPrefabs = new List<GameObject> ();
				// The template itself is page 0 and dot 0; the loop adds ItemCount - 1 clones of
				// each.
				ItemPrefabs.Add(ItemPrefab);
				PointPrefabs = new List<GameObject> ();
				// Set before cloning so that every dot starts unselected.
				PointPrefab.GetComponent<Image> ().sprite = UnselectPoint;
				PointPrefabs.Add (PointPrefab);

				for (int i = 1; i < ItemCount; i++) {

					GameObject NewItem = Instantiate (ItemPrefab);
					// Clones are added under the template's parent, after its existing children.
					NewItem.transform.SetParent (ItemPrefab.transform.parent);
					NewItem.transform.localScale = new Vector3 (1, 1, 1);
					NewItem.transform.localPosition = new Vector3 (0, 0, 0);
					NewItem.gameObject.SetActive (true);
					ItemPrefabs.Add (NewItem);

					GameObject NewPoint = Instantiate (PointPrefab);
					NewPoint.transform.SetParent (PointPrefab.transform.parent);
					NewPoint.transform.localScale = new Vector3 (1, 1, 1);
					NewPoint.transform.localPosition = new Vector3 (0, 0, 0);
					NewPoint.gameObject.SetActive (true);
					PointPrefabs.Add (NewPoint);
				}
					yield return StartCoroutine(ToStart());
			}

			/// <summary>
			/// Restarts at page 0 with the existing items; no clones are made.
			/// </summary>
			public IEnumerator ToReStart(){
				Startpage = 0;
				StartChangeTime = System.DateTime.UtcNow;
				yield return StartCoroutine(ToStart());
			}

}
