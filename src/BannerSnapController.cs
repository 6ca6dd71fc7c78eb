using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A banner of pages side by side in a ScrollRect (the off-record story's units, one a page).
/// toStart shows the page Startpage: every page is as wide as the view, so page n sits n widths
/// from the first.
/// </summary>
public class BannerSnapController : MonoBehaviour
{
    public ScrollRect ItemScrollRect;
    [HideInInspector]
    public int Startpage = 0;
    [HideInInspector]
    public int NowPage = 0;

    public void toStart()
    {
        NowPage = Startpage;
        float Width = ItemScrollRect.GetComponent<RectTransform>().rect.width;
        ItemScrollRect.content.anchoredPosition = new Vector2(-NowPage * Width, ItemScrollRect.content.anchoredPosition.y);
    }
}
