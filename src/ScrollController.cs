/*
 * Shows 500 random-height rows using six pooled prefab instances under MiddleSpace, with two
 * spacer rects filling the rest of the height. Start builds the pool and the rows, records per-row
 * positions and sizes the spacers. ChangeViewArea then finds the new top row from the content
 * offset, and ChangePostPos reorders and resizes pool objects and resets both spacers from
 * contentHeight.
 */
using UnityEngine;
using System.Collections.Generic;




public class ScrollController : MonoBehaviour {

    /// <summary>
    /// Row data indexed by row number; id equals the index.
    /// </summary>
    private List<Expobj> Expobjs;
    /// <summary>
    /// Top row from the previous view change; starts at 0.
    /// </summary>
    private int upperRow;
    private float contentposY;
    [SerializeField]
    private int upperRowTmp;
    public int RowCount;
    private float contentHeight;  //Contentの高さ
    
    /// <summary>
    /// Pool of six instances; row i is drawn by instance i % 6.
    /// </summary>
    private GameObject[] ExpObjects;
    public GameObject ExpObjectPrefab;
    private ExpObject[] _expObjects;  //Expobject格納配列
    public RectTransform upperSpace;
    public RectTransform lowerSpace;
    public RectTransform ContentRect;
    public RectTransform MiddleSpace;


    void Start()
    {
        Expobjs = new List<Expobj>();
        ExpObjects = new GameObject[6];
        _expObjects = new ExpObject[6];
        for (int i = 0; i < 6; i++) //表示する要素区画数
        {
            ExpObjects[i] = Instantiate(ExpObjectPrefab, MiddleSpace);
            _expObjects[i] = ExpObjects[i].GetComponent<ExpObject>();
            _expObjects[i].SetInfo(i);
        }

        RowCount = 500;
        for (int i = 0; i < RowCount; i++)
        {
            Expobj Exp = new Expobj();
            Exp.id = i;
            Exp.ht = Random.Range(130f, 400f);
            Expobjs.Add(Exp);
        }
        for (int i = 0; i < 6; i++)
        {
            ExpObjects[i].GetComponent<RectTransform>().sizeDelta = new Vector2(1200, Expobjs[i].ht);
        }

        // Starts at row 0's centre; each step adds half of two neighbouring heights, so
        // upperPosY[i] is row i+1's centre: heights 200, 300 give 100 + 250 = 350.
        var UpPos = Expobjs[0].ht / 2f;
        
        for (int i = 0; i < Expobjs.Count - 6; i++)
        {
            Expobjs[i].upperPosY = UpPos + (Expobjs[i].ht + Expobjs[i + 1].ht) / 2f;
            UpPos = Expobjs[i].upperPosY;


        }
        for (int i = 0; i < 10; i++)
        {
            float hh = 0f;
            for (int j = 0; j < i; j++)
            {
                hh = hh + Expobjs[j].ht;
            }

            Debug.Log(hh + "qqqq");
        }
        

        //Contentのサイズ計算
        ChangeContentHeight();
        
        //上下の空サイズ決定
        var lower = contentHeight - Expobjs[0].ht - Expobjs[1].ht - Expobjs[2].ht - Expobjs[3].ht - Expobjs[4].ht - Expobjs[5].ht;

        // Upper spacer starts empty; lower spacer takes all height below the first six rows.
        ChangeSpaceSize(0, lower);
    }

    //表示入れ替え
    //一定量スクロールしたらUpper RectTransformサイズ変更 上にオブジェクト回す
    public void ChangeViewArea()
    {
        contentposY = ContentRect.localPosition.y;
        
        // First row whose upperPosY exceeds the content offset becomes the new top; if none does,
        // upperRowTmp keeps its last value.
        foreach (var expobj in Expobjs)
        {
           if(expobj.upperPosY > contentposY){
                upperRowTmp = expobj.id;
                break;
            }
        }
        if (upperRowTmp > upperRow)
        {
            ChangePostPos(upperRow, upperRowTmp, true);
            
            upperRow = upperRowTmp;
        }
        else if (upperRowTmp < upperRow)
        {
            ChangePostPos(upperRow, upperRowTmp, false);

            upperRow = upperRowTmp;
        }
        
    }


    private void ChangePostPos(int upperrowbefore, int upperrowafter, bool increased) //increased = true 増加 = false 減少
    {
        if (increased)
        {
            // Runs only for moves of six rows or fewer; each row leaving the top gives its
            // instance to row i+6 at the bottom, e.g. top 0 to 2 sends instances 0 and 1 last with
            // rows 6 and 7's heights.
            if (upperrowafter <= upperrowbefore + 6) //増加
            {
                for (int i = upperrowbefore; i < upperrowafter; i++)
                {
                    ExpObjects[i % 6].transform.SetAsLastSibling();
                    ExpObjects[i % 6].GetComponent<RectTransform>().sizeDelta = new Vector2(1200, Expobjs[i + 6].ht);
                    
                    
                }
            }
            
        }

        if (!increased)
        {
            if (upperrowbefore <= upperrowafter + 6) //減少
            {
                // Rows entering from above reuse instance i % 6, moved to the front in descending
                // order.
                for (int i = upperrowbefore - 1; i >= upperrowafter; i--)
                {
                    ExpObjects[i % 6].transform.SetAsFirstSibling();
                    ExpObjects[i % 6].GetComponent<RectTransform>().sizeDelta = new Vector2(1200, Expobjs[i].ht);
                }
            }
        }

        //upperSpaceサイズ変更
        float upper = 0f;
        if (upperrowafter == 0)
        {
            upper = 0f;
        }
        else
        {
            // The new top row's centre minus half its height is its top edge, the summed height of
            // all rows above it.
            upper = Expobjs[upperrowafter - 1].upperPosY - Expobjs[upperrowafter].ht / 2f;
        }

        float tmp = 0f;
        for (int i = 0; i < 6; i++)
        {
            tmp += Expobjs[upperrowafter + i].ht;
        }
        //lowerSpace 再サイズ量は、Content長さ ー upperSpace(EXPObject高さ)
        float lower = contentHeight - upper - tmp;
        ChangeSpaceSize(upper, lower);

    }

    private void ChangeSpaceSize(float upper, float lower){
        upperSpace.sizeDelta = new Vector2(0f, upper);
        lowerSpace.sizeDelta = new Vector2(0f, lower);

    }

    /// <summary>
    /// Sum of all row heights; both spacer sizes are derived from it.
    /// </summary>
    private void ChangeContentHeight()
    {
        contentHeight = 0f;
        for (int i = 0; i < RowCount; i++)
        {
            contentHeight += Expobjs[i].ht;
        }
    }



}
public class Expobj //表示要素情報
{
    public int id { get; set; }
    public float ht { get; set; }
    public float upperPosY { get; set; }
}
