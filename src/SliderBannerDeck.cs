using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A looping banner of items (the decks, the stages) that slides one item a step; MiddleNumber is the item in
/// the middle slot. Each item sits ItemWidth from its neighbour, the middle one at x 0, the others wrapping
/// round; OnChange runs after each slide (the deck and stage views that follow the banner).
/// </summary>
public class SliderBannerDeck : MonoBehaviour
{
    public RectTransform[] Items;
    public float ItemWidth = 300f;
    public float Duration = 0.3f;
    public int MiddleNumber;
    public UnityEvent OnChange = new UnityEvent();

    /// <summary>Slides the banner by move items (negative: to the left) and shows the new middle.</summary>
    public void LeftRightChange(int move)
    {
        int count = Items.Length;
        if (count == 0)
        {
            return;
        }
        MiddleNumber = ((MiddleNumber + move) % count + count) % count;
        for (int i = 0; i < count; i++)
        {
            // The offset of item i from the middle, wrapped into -count/2 .. count/2.
            int offset = ((i - MiddleNumber) % count + count + count / 2) % count - count / 2;
            Items[i].DOLocalMoveX(offset * ItemWidth, Duration);
        }
        OnChange.Invoke();
    }
}
