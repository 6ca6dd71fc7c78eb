/*
 * Shows the small house background at a given index after hiding every entry, and leaves the
 * shared Character object visible.
 */
using UnityEngine;
using UnityEngine.UI;

public class HomeAreaController : MonoBehaviour
{
    public GameObject Character;

    public GameObject[] SmallBackground = new GameObject[9]; // 小さい家の背景


    public void SetSmallBackground(int Index)
    {
        for (int i = 0; i < SmallBackground.Length; i++)
        {
            SmallBackground[i].SetActive(false);
            Character.SetActive(false);
        }
        // Index must lie in 0..Length-1; because every entry was hidden first, only the chosen
        // background stays active.
        SmallBackground[Index].SetActive(true);
        Character.SetActive(true);
    }
}
