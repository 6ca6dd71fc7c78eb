/*
 * Keeps a running total of selected cards. Other scripts write +1 or -1 into CountChange, and
 * Update adds it to Count, clears it and refreshes the label.
 */
using UnityEngine;
using UnityEngine.UI;

public class CardSelectCount : MonoBehaviour
{
    public int CountChange;
    public Text CountText;
    public int Count;
    private int i;
    public CardSelectCount()
    {
    }
    private void Start()
    {
        Count = 0;
        CountChange = 0;
    }
    private void Update()
    {
        if (CountChange != 0)
        {
            Count += CountChange;
            CountChange = 0;
            CountText.text = string.Empty + Count;
        }
    }
}
