/*
 * Swipeable horizontal pager. A drag past ThresholdDistX becomes a one-page step, ChangePage picks
 * the wrapped target and records the start position, and Update lerps Content toward that page's
 * stored target over several frames. When the move ends, Update moves the page indicator point
 * and, for contentType 1, recalculates card parameters. In unrestricted mode it also shifts the
 * neighbouring pages and their targets around the new page, so paging can loop endlessly.
 * currentPage, targetPage, TargetPos and PagePos are shared by all of these, and the curtain stays
 * up for the whole move.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using fentaNor;
using V2Load;
using AudioSystem;

//ページの内容がカードの時どう変更されるか
public class PageChange : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler {

    public GameObject[] page;

    public GameObject Content;

    public GameObject[] point;

    //target
    [SerializeField]
    private Vector3[] TargetPos;          //目的地

    //タッチによる移動時
    private Vector3 initScrollPos;        //初期座標（実際にはContentの座標）
    private Vector3 startPos;             //現在の座標
    [SerializeField]
    private Vector3[] PagePos;            //ページの座標
    [SerializeField]
    private Vector3[] InitPagePos;        //初期座標（ページ）

    //ドラッグ制御
    private float startPosX;              //ドラッグ開始時のX座標
    private float endPosX;                //終了時のX座標
    private float DragDistX;              //ドラッグ距離
    public float ThresholdDistX = 300.0f; //ドラッグしきい値
    private Vector2 localPos = Vector2.zero;

    //コンテンツごとの処理を振り分ける変数
    [SerializeField]
    private int contentType;

    //フラグ
    [SerializeField]
    private bool isRestricted;

    //移動時間、時間振り分け要数
    private float moveTime;
    public float pageDistance = 1000.0f;
    public float standardTime = 10.0f;
    private float Decelerate;

    //ページ数、目的地のページ、現在のページ
    private int pageCount;
    private int pageAddition;
    private int targetPage;
    public int currentPage;

    private bool isMoving;            //移動中かどうか

    //カード編集ディレクター
    public UnitEditor _unitEditor;
    public CardListDirector _CardListDirector;

    //Curtain
    public TmpCurtain _tmpCurtain;
    private bool curtainShown;

    private void Awake()
    {


        //フラグ初期化
        isMoving = false;
        pageAddition = 0;
        moveTime = 0;

        //ページ数取得
        pageCount = page.Length;

        //current初期化
        currentPage = 0;

        //初期の座標
        initScrollPos = Content.transform.localPosition;

        //Targetの座標を初期化
        TargetPos = new Vector3[pageCount];

        //ページネーションが無限になるならtargetを調整、無限ならしない
        if(isRestricted == false)
        {
            PagePos = new Vector3[pageCount];
            InitPagePos = new Vector3[pageCount];

            //pageCountの初期化
            for(int i = 0; i < pageCount - 1; i++)
            {
                // Page i sits pageDistance × i to the right, so Content moves left by that much to
                // show it; with pageDistance 1000 and a start x of 0, page 2's target is -2000.
                TargetPos[i] = new Vector3(initScrollPos.x - pageDistance * i, initScrollPos.y, initScrollPos.z);
                PagePos[i] = page[i].transform.localPosition;
                InitPagePos[i] = PagePos[i];
            }

            //pageCountの初期化
            //ページネーション無限時の処理
            TargetPos[pageCount - 1] = new Vector3(initScrollPos.x + pageDistance, initScrollPos.y, initScrollPos.z);
            float test = PagePos[0].x - pageDistance;
            PagePos[pageCount - 1] = page[pageCount - 1].transform.localPosition;
            PagePos[pageCount - 1].x = test;
            page[pageCount - 1].transform.localPosition = PagePos[pageCount - 1];
            InitPagePos[pageCount - 1] = PagePos[pageCount - 1];
        }
        else
        {
            for(int i = 0 ; i < pageCount; i++)
            {
                TargetPos[i] = new Vector3(initScrollPos.x - pageDistance * i, initScrollPos.y, initScrollPos.z);
            }
        }


    }

    void Update ()
    {
        if(isMoving == true)
        {
            if (!curtainShown)
            {
                _tmpCurtain.ShowCurtain();

                curtainShown = true;
            }

            //時間を足す
            moveTime = moveTime + Decelerate;

            //現在の座標をターゲットに向けて変更
            Content.transform.localPosition = Vector3.Lerp(startPos, TargetPos[targetPage], moveTime);

            //もし移動終了フラグが下がったなら
            if(moveTime >= 1.0f)
            {
                //currentを更新、ポイント変更
                currentPage = targetPage;

                ChangePoint(currentPage);
                //パラメーター計算
                if(contentType == 1)
                {
                    _CardListDirector.UnitParamCalc();
                }


                //移動時間を初期化し、プレイヤー位置を更新
                moveTime = 0;

                if(isRestricted == false)
                {
                    // Runs after currentPage is updated, since ChangeTargetPos reads TargetPos at
                    // currentPage as the centre.
                    ChangeTargetPos(currentPage);
                }

                isMoving = false;

                _tmpCurtain.HideCurtain();
                curtainShown = false;

            }

        }

    }

    //ドラッグ開始時の処理
    public void OnBeginDrag(PointerEventData eventData)
    {
        RectTransformUtility.ScreenPointToLocalPointInRectangle(this.GetComponent<RectTransform>(), eventData.position, Camera.main,out localPos);
        startPosX = localPos.x;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        RectTransformUtility.ScreenPointToLocalPointInRectangle(this.GetComponent<RectTransform>(), eventData.position, Camera.main,out localPos);
        endPosX = localPos.x;

        //ドラッグの距離を算出
        DragDistX = startPosX - endPosX;

        //ドラッグ距離がしきい値を超えていたら
        pageAddition = (DragDistX > ThresholdDistX) ? 1 : ((DragDistX < ThresholdDistX * -1.0f) ? -1 : 0);

        //改ページ処理
        ChangePage(pageAddition, true); // Assume this is a manual swipe, so play the sound.

    }

    public void OnDrag(PointerEventData eventData)
    {
    }

    //ポイント移動処理
    //pageはポイントを変えなければいけないページ
    public void ChangePoint(int pageNo)
    {

        //ポイントをすべて消す
        foreach(GameObject go in point)
        {
            // Hides every point first so only the one for pageNo stays active; point needs an
            // entry for each page index.
            go.SetActive(false);
        }

        //ポイントを表示する
        point[pageNo].SetActive(true);

    }

    //ページ変更処理
    // pageAddition = 変更するページ数
    public void ChangePageStudio(int pageAddition)
    {
        ChangePage(pageAddition, true);
    }

    public void ChangePage(int pageAddition, bool playSound)
    {
        //目的地のページ
        targetPage = currentPage + pageAddition;

        //targetの値補正。
        if(targetPage < 0)
        {
            targetPage = pageCount - 1;
        }
        else if(targetPage == pageCount)
        {
            targetPage = 0;
        }

        if (contentType == 1)
        {
            _unitEditor.ChangeUnitNoByTarget(targetPage);

            //ページが変わる時のみスワイプ音を鳴らす
            if (pageAddition != 0 && playSound)
            {
                // The clip arrives through the PlaySwipeSound callback rather than as a return
                // value.
                V2ResourceManager.Instance.GetObject(
                    "slide_se",
                    PlaySwipeSound,
                    false
                );
            }
        }
        
        //デバッグ表示
        Debug.Log(currentPage + " " + targetPage);

        //デセレーション　100分の1秒ごとに*Time.DeltaTim
        //実際1秒動くなら1で調整
        Decelerate = Mathf.Min(standardTime * Time.deltaTime,1.0f);

        //現在位置更新
        startPos = Content.transform.localPosition;

        //移動フラグを上げる
        isMoving = true;

    } // End method ChangePage.

    // Function to PlaySwipeSound based on UnityAction<Object> defined in V2ResourceManager.
    private static void PlaySwipeSound(UnityEngine.Object obj)
    {
        AudioManager.Instance.PlaySe((AudioClip)obj, null);
    }

    //初期化時にぴょんとページを移動するメソッド
    public void SetPageInStudio(int pageAddition)
    {
        // Jumps straight to the target without animation or curtain, then updates the indicator,
        // card parameters and neighbour layout as a finished move would.
        Debug.Log(currentPage + " " + targetPage);
        //目的地のページ
        targetPage = currentPage + pageAddition;

        //targetの値補正。
        if(targetPage < 0)
        {
            targetPage = pageCount - 1;
        }
        else if(targetPage == pageCount)
        {
            targetPage = 0;
        }

        _unitEditor.ChangeUnitNo(pageAddition);

        Debug.Log(currentPage + " " + targetPage);

        //現在位置更新
        Content.transform.localPosition = TargetPos[targetPage];
        Debug.Log("targetpos: " + TargetPos[targetPage]);

        //currentを更新、ポイント変更
        currentPage = targetPage;

        ChangePoint(currentPage);

        _CardListDirector.UnitParamCalc();
        ChangeTargetPos(currentPage);

    }


    //無限スクロール用のメソッド
    //contentの初期化のためのページ名を引数として、ページの場所を定める
    private void ChangeTargetPos(int centerPage)
    {
        //最も近くの場所に持ってくる
        float test = PagePos[centerPage].x;
        // Pages on either side of the centre are moved next to it; with 3 pages, distance 1000 and
        // page 1 at x 1000, page 0 goes to 0 and page 2 to 2000.
        PagePos[(centerPage - 1 + pageCount) % pageCount].x = test - pageDistance;
        page[(centerPage - 1 + pageCount) % pageCount].transform.localPosition = PagePos[(centerPage - 1 + pageCount) % pageCount];
        PagePos[(centerPage + 1) % pageCount].x = test + pageDistance;
        page[(centerPage + 1) % pageCount].transform.localPosition = PagePos[(centerPage + 1) % pageCount];

        test = TargetPos[currentPage].x;

        // Matching targets: if page 1's target is -1000, page 0 gets 0 and page 2 gets -2000. With
        // two pages both neighbours are the same page, and the second write puts it on the right.
        TargetPos[(centerPage - 1 + pageCount) % pageCount].x = test + pageDistance;
        TargetPos[(centerPage + 1) % pageCount].x = test - pageDistance;
    }

    //座標初期化メソッド
    public void ResetContentPos()
    {
        // Restores the starting layout of pages and targets that Awake built for looping mode.
        for(int i = 0 ; i < pageCount; i++)
        {
            PagePos[i] = InitPagePos[i];
            page[i].transform.localPosition = PagePos[i];
        }

        //pageCountの初期化
        for(int i = 0; i < pageCount - 1; i++)
        {
            TargetPos[i] = new Vector3(initScrollPos.x - pageDistance * i, initScrollPos.y, initScrollPos.z);
        }

        TargetPos[pageCount - 1] = new Vector3(initScrollPos.x + pageDistance, initScrollPos.y, initScrollPos.z);


    }

} // End class PageChange.
