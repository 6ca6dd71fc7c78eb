/*
 * Opens the dorm expansion dialog. It compares the player's Money3 balance with a fixed cost and
 * shows either the confirm frame or the shortage frame.
 */
using UnityEngine;
using Data;
using UnityEngine.UI;

public class DormExPandButton : MonoBehaviour
{

    public GameObject DormExpandFrame;
    public GameObject ExpandFrame;
    public GameObject ShortageFrame;
    public GameObject ResultFrame;
    public Text CurrentCS1;
    public Text CurrentCS2;
    public Text CS1;
    public Text CS2;


    private int crownStar;
    private int postCrownStar;
    private int cost;

    // Start is called before the first frame update
    void Start()
    {
        // The cost is set in Start, so OnClick must run after Start.
        cost = 50;
    }

    public void OnClick()
    {
        crownStar = TotalDataManager.Instance.TakeData.TakeInt("PlayerBasicInfo","Money3");
        // The balance after paying decides the frame: 60 gives 10 and the confirm frame; exactly
        // 50 gives 0 and is still allowed; 30 gives -20 and the shortage frame.
        postCrownStar = crownStar - cost;

        DormExpandFrame.SetActive(true);
        if (postCrownStar >= 0)
        {
            ExpandFrame.SetActive(true);
            CurrentCS1.text = crownStar.ToString();
            CS1.text = postCrownStar.ToString();
        } else
        {
            ShortageFrame.SetActive(true);
            CurrentCS2.text = crownStar.ToString();
            CS2.text = postCrownStar.ToString();
        }
    }


    /// <summary>
    /// Only swaps the confirm frame for the result frame; no balance change is made here.
    /// </summary>
    public void ExpandOKButtonOnClick()
    {
        ExpandFrame.SetActive(false);
        ResultFrame.SetActive(true);
    }

}
