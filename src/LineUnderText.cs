/*
 * Draws an underline beneath a UI Text by creating a child Image on first use, sized from the
 * text's character count and font size. DrawLine and ChangeColor both run the one-time setup
 * lazily; DrawLine then re-measures the width, and ChangeColor reapplies either the text colour or
 * the fixed colour.
 */
using UnityEngine;
using UnityEngine.UI;

public class LineUnderText : MonoBehaviour {
    public Sprite Line; //線に使う画像
    	private GameObject UnderLine; //子として作る線
    [SerializeField] private Color LineColor;
    [SerializeField] private bool sameToTextColor = false;
    [SerializeField][Range(0.0f,2.0f)] float linePosY = 1.0f; //線の高さ
    [SerializeField] private float lineWeight = 2f; //線の太さ
    [SerializeField] [Range(0.0f,2.0f)] private float lineLengthRate = 1.0f; // 線の長さ倍率
    private RectTransform lineRect; //線の矩形
    private Text txt; //アタッチされた文字
    /// <summary>
    /// Guards Initialize so only one child line is created, whichever public method runs first.
    /// </summary>
    private bool isInitialized = false; //do once

    private void Initialize() {
        txt = gameObject.GetComponent<Text>();
        int txtFontSize = txt.fontSize;

        UnderLine = new GameObject(); //子線を作る
        // Adding an Image also gives the object a RectTransform, which the width step below reads.
        UnderLine.AddComponent<Image>(); //GameObjectのままだとカラー変更などできないのでImageを追加
        UnderLine.GetComponent<Image>().sprite = Line; //画像の指定;

        if(sameToTextColor == true){
            UnderLine.GetComponent<Image>().color = txt.color;
        }
        else {
            UnderLine.GetComponent<Image>().color = LineColor;
        }
        UnderLine.transform.parent = gameObject.transform;//線の親オブジェをテキストに
        UnderLine.transform.localPosition = new Vector3(0.0f,linePosY * -0.5f * txtFontSize,0f); //ローカル位置の調整
        UnderLine.transform.localScale = new Vector3(1,1,1); //スケール

        lineRect = UnderLine.GetComponent<RectTransform>(); //線の矩形情報を取得
        // Width is characters × font size × rate × 0.8, so three characters at size 20 and rate 1
        // give 48.
        lineRect.sizeDelta = new Vector2(txt.text.Length * txt.fontSize * lineLengthRate * 0.8f,lineWeight); //幅調整

        isInitialized = true;
    }

    public void DrawLine(){
        if (!isInitialized)
            Initialize();

        lineRect.sizeDelta = new Vector2(txt.text.Length * txt.fontSize * lineLengthRate * 0.8f , lineWeight); //調整
    }

    public void ChangeColor(){
        if (!isInitialized)
            Initialize();
        if(sameToTextColor == true){
            UnderLine.GetComponent<Image>().color = txt.color;
        }
        else {
            UnderLine.GetComponent<Image>().color = LineColor;
        }
    }

}
