/*
 * Shows exactly one Hole object, chosen by mapping the banner deck's middle number through
 * CurrentStage.
 */
using UnityEngine;
public class StageHoleController : MonoBehaviour
{
    public SliderBannerDeck Banner;
    private int Index;
    /// <summary>
    /// MiddleNumber 4 gives CurrentStage[4] = 2, so Hole[2] is shown; MiddleNumber must be 0 to 5.
    /// </summary>
    private int[] CurrentStage = new int[] { 1, 2, 0, 1, 2, 0 };
    public GameObject[] Hole = new GameObject[3];

    public void SelectChange()
    {
        for (int i = 0; i < Hole.Length; i++)           //loop through your objects list
        {
            Hole[i].SetActive(false);
        }
        Index = CurrentStage[Banner.MiddleNumber];
        Hole[Index].SetActive(true);
    }
}
