/*
 * Renders one segment of notice content as a row. The segment's first character selects the kind:
 * title, section heading, banner image, link button or plain text. Each kind shows its own child
 * object, hides the others and sets the LayoutElement minimum height that the parent layout uses
 * to size the row. Text between braces is wrapped in rich-text color tags using SpecialColor.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using V2Load;
using fentaNor;

public class NotificationDetailElement : MonoBehaviour
{
    [SerializeField] Text NormalText;
    [SerializeField] Image Title;
    [SerializeField] Text TitleText;
    [SerializeField] Image Meisai;
    [SerializeField] Text MeisaiText;
    [SerializeField] Image BannerImage;
    [SerializeField] Image UrlButton;
    [SerializeField] Text UrlButtonText;
    LayoutElement layout;
    string URL;
    /// <summary>
    /// Color applied to text written between '{' and '}'.
    /// </summary>
    public string SpecialColor = "#ff1558";

    public void DataSet(string text)
    {
        string style = "<color=" + SpecialColor + ">";
        // For example, "a{b}c" becomes "a<color=SpecialColor>b</color>c" with the field's value
        // inserted.
        string convertStr = text.Replace("{", style).Replace("}", "</color>");

        // Reading the first character needs a non-empty string; NotificationDetailCtrl's splitting
        // never passes one.
        switch (convertStr[0])
        {
            case '$':
                // Replace removes every '$' in the text, not only the leading marker.
                TitleText.text = convertStr.Replace("$", string.Empty);

                Title.gameObject.SetActive(true);
                Meisai.gameObject.SetActive(false);
                BannerImage.gameObject.SetActive(false);
                UrlButton.gameObject.SetActive(false);
                NormalText.text = string.Empty;

                // The LayoutElement is looked up on first use and then cached.
                if (layout == null)
                    layout = GetComponent<LayoutElement>();
                layout.minHeight = 60f;
                break;
            case '%':
                MeisaiText.text = convertStr.Replace("%", string.Empty);

                Title.gameObject.SetActive(false);
                Meisai.gameObject.SetActive(true);
                BannerImage.gameObject.SetActive(false);
                UrlButton.gameObject.SetActive(false);
                NormalText.text = string.Empty;

                if (layout == null)
                    layout = GetComponent<LayoutElement>();
                layout.minHeight = 40f;
                break;
            case '&':
                // The rest of the segment is the resource path. The image stays hidden until a
                // sprite arrives.
                string path = convertStr.Replace("&", string.Empty);
                BannerImage.gameObject.SetActive(false);
                var BannerImageImg = BannerImage.GetComponent<Image>();
                SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite(path, (Sprite) =>
                {
                    if (layout == null) layout = GetComponent<LayoutElement>();

                    // The row collapses to zero height when the load returned no sprite.
                    if (Sprite == null)
                    {
                        Title.gameObject.SetActive(false);
                        Meisai.gameObject.SetActive(false);
                        BannerImage.gameObject.SetActive(false);
                        UrlButton.gameObject.SetActive(false);
                        NormalText.text = string.Empty;

                        layout.minHeight = 0f;
                        return;
                    }

                    BannerImage.sprite = Sprite;
                    BannerImage.gameObject.SetActive(true);

                    // The image is set to its native size. Any width over 900 is then scaled down,
                    // keeping the aspect ratio: for example, 1800x600 gives a factor of 0.5, so
                    // 900x300, and the row's minimum height becomes 300.
                    BannerImageImg.SetNativeSize();
                    if (BannerImageImg.rectTransform.sizeDelta.x > 900)
                    {
                        float pm = BannerImageImg.rectTransform.sizeDelta.x;
                        float keisu = 900 / pm;
                        BannerImageImg.rectTransform.sizeDelta = new Vector2(
                            BannerImageImg.rectTransform.sizeDelta.x * keisu,
                            BannerImageImg.rectTransform.sizeDelta.y * keisu);
                    }
                    layout.minHeight = BannerImageImg.rectTransform.sizeDelta.y;
                }, false);

                // These run straight after the sprite request, whenever the callback itself fires.
                Title.gameObject.SetActive(false);
                Meisai.gameObject.SetActive(false);
                UrlButton.gameObject.SetActive(false);
                NormalText.text = string.Empty;

                break;
            case '^':
                convertStr = convertStr.Replace("^", string.Empty);
                // Expects "label,address". The text before the first comma labels the button, and
                // the second piece is stored as URL for WebPageOpen, so a comma is required.
                var format = convertStr.Split(',');
                UrlButtonText.text = format[0];

                Title.gameObject.SetActive(false);
                Meisai.gameObject.SetActive(false);
                BannerImage.gameObject.SetActive(false);
                UrlButton.gameObject.SetActive(true);
                NormalText.text = string.Empty;

                if (layout == null)
                    layout = GetComponent<LayoutElement>();
                URL = format[1];
                layout.minHeight = 70f;
                break;
            default:
                NormalText.text = convertStr;

                Title.gameObject.SetActive(false);
                Meisai.gameObject.SetActive(false);
                BannerImage.gameObject.SetActive(false);
                UrlButton.gameObject.SetActive(false);

                if (layout == null)
                    layout = GetComponent<LayoutElement>();
                // Rows are reused, so zero clears any minimum height left by an earlier kind.
                layout.minHeight = 0f;
                break;
        }
    }

    public void WebPageOpen()
    {
        // Opens the address stored by the last '^' segment given to this row.
        Application.OpenURL(URL);
    }
}
