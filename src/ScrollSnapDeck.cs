using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A row of pages (the studio's episodes) that the finger drags sideways and that snaps to the nearest page
/// when the drag ends. The pages sit in the child "Image/Container", PageWidth apart; CurrentPage is the page
/// shown (0 the first).
/// </summary>
public class ScrollSnapDeck : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public int PageCount = 6;
    public float PageWidth = 1000f;
    public float SnapDuration = 0.3f;
    public int CurrentPage;

    private RectTransform container;
    private float startPointerX;
    private float startContainerX;

    private RectTransform Container
    {
        get
        {
            if (container == null)
            {
                container = transform.Find("Image").Find("Container").GetComponent<RectTransform>();
            }
            return container;
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        startPointerX = eventData.position.x;
        startContainerX = Container.anchoredPosition.x;
    }

    public void OnDrag(PointerEventData eventData)
    {
        Container.anchoredPosition = new Vector2(startContainerX + eventData.position.x - startPointerX, Container.anchoredPosition.y);
    }

    /// <summary>The page nearest to where the drag left the row becomes the current one.</summary>
    public void OnEndDrag(PointerEventData eventData)
    {
        OnDrag(eventData);
        CurrentPage = Mathf.Clamp(Mathf.RoundToInt(-Container.anchoredPosition.x / PageWidth), 0, PageCount - 1);
        Container.DOAnchorPosX(-CurrentPage * PageWidth, SnapDuration);
    }
}
