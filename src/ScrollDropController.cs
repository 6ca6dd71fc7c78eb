/*
 * Reveals drop-item images as a completion slider rises. Start precomputes evenly spaced slider
 * thresholds for each of three item types. OnCompleteSliderValue then shows the next hidden image
 * of each type whose threshold the slider has reached.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollDropController : MonoBehaviour
{
    public DropItemClass[] DropItem;
    public int[] ItemAmountMax;
    public Slider CompleteSlider;
    [SerializeField]
    private int[] ItemAmountNow;
    private int i, j;

    private float[,] ItemAmountAppearLine = new float[3, 5];
    private float TempSliderValue;

    // Use this for initialization
    void Start () {
        for (i = 0; i < 3; i++)
        {
            for (j = 0; j < ItemAmountMax[i]; j++)
            {
                // Thresholds are percentages of the slider: with ItemAmountMax 4 they are 25, 50,
                // 75 and 100. The table has room for at most five per type.
                ItemAmountAppearLine[i, j] = (float)((j + 1) * 100) / ItemAmountMax[i];
            }
        }
    }
	
	public void OnCompleteSliderValue ()
    {
        TempSliderValue = CompleteSlider.value;
        for (i = 0; i < 3; i++)
        {
            // Each call reveals at most one image per type, so a jump past several thresholds
            // shows them over several calls.
            if (ItemAmountNow[i] < ItemAmountMax[i] && TempSliderValue >= ItemAmountAppearLine[i, ItemAmountNow[i]])
            {
                DropItem[i].DropItemImage[ItemAmountNow[i]].SetActive(true);
                ItemAmountNow[i]++;
            }
        }
    }
}
