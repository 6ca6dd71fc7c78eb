/*
 * Counts a stroll down from MinuteTotal:SecondTotal once per second, shows the remaining minutes
 * and seconds, and fills a 0 to 100 slider with the elapsed share. At 0:00 it hides StrollStatus
 * and shows HouseReturn, and it repeats this on every following frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class StrollCompleteGageController : MonoBehaviour {
    [SerializeField]
    private int MinuteNow;
    [SerializeField]
    private int SecondNow;
    [SerializeField]
    private int TimeTotal;
    [SerializeField]
    private int TimeNow;
    float now;
    public Text MinuteText;
    public Text SecondText;
    public int MinuteTotal;
    public int SecondTotal;
    public Slider mainSlider;
    public GameObject StrollStatus;
    public GameObject HouseReturn;

    // Use this for initialization
    void Start () {
        TimeTotal = MinuteTotal * 60 + SecondTotal;
        MinuteNow = MinuteTotal;
        SecondNow = SecondTotal;
    }
	
	// Update is called once per frame
	void Update () {
        if (SecondNow == 0 && MinuteNow == 0)
        {
            StrollStatus.SetActive(false);
            HouseReturn.SetActive(true);
        }
        else
        {
            // Elapsed time is taken before the decrement below, so the slider lags one tick: for
            // 1:30 (90 s), the first tick sets 0 and the next about 1.1.
            TimeNow = TimeTotal - (MinuteNow * 60 + SecondNow);
            if (Time.time - now >= 1)
            {
                now = Time.time;
                SecondNow--;
                if (SecondNow < 0)
                {
                    SecondNow = 59;
                    MinuteNow--;
                }
                mainSlider.value = TimeNow * 100f / TimeTotal;
            }
            // Text is rewritten every frame without zero padding, so five seconds shows as 5.
            MinuteText.text = MinuteNow.ToString();
            SecondText.text = SecondNow.ToString();
        }
    }
}
