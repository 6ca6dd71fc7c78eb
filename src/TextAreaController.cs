/*
 * Sizes a scroll view's content and text to the text's preferred height, plus padding.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextAreaController : MonoBehaviour
{
    public GameObject Txt;
    public GameObject Content;
    public GameObject ScrView;

    Text txt;
    float textAreaHeight;
    public float textAreaWidth = 760f;
    public float paddings = 60;

    // Start is called before the first frame update
    void Start()
    {

        txt = Txt.GetComponent<Text>();
        // Example: a preferred height of 300 with paddings 60 gives content 780 by 360, a text
        // rect 760 by 300, and a text y of -360.
        textAreaHeight = txt.preferredHeight;
        ContentSizeChange(textAreaHeight);

        txt.rectTransform.sizeDelta = new Vector2(textAreaWidth, textAreaHeight);

        // x is half the scroll view's width; y moves the text down by its own height plus the
        // padding.
        txt.rectTransform.localPosition = new Vector2(ScrView.GetComponent<RectTransform>().sizeDelta.x * 0.5f, textAreaHeight * -1 - paddings);
    }

    void ContentSizeChange(float height)
    {
        Content.GetComponent<RectTransform>().sizeDelta = new Vector2(textAreaWidth + 20, height + paddings);
    }
}
