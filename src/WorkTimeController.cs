/*
 * Runs a repeating countdown from minuteMax:secondMax, decrementing once a second and writing
 * minutes and seconds as two-digit text. After reaching 0:00 it starts again from the maximum.
 */
using UnityEngine;
using UnityEngine.UI;

public class WorkTimeController : MonoBehaviour {
    public int minute, second;
    public int minuteMax, secondMax;
    public Text minuteText, secondText;

    float now;

    // Use this for initialization
    void Start () {
        Init();
    }

    void Init ()
    {
        minute = minuteMax;
        second = secondMax;
    }

    void TextChange (int time_count , ref Text time_text)
    {
        // Pads single digits with a leading zero: 7 shows as 07, while 12 stays 12.
        if (time_count < 10)
        {
            time_text.text = "0" + time_count;
        }
        else
        {
            time_text.text = string.Empty + time_count;
        }
    }
	
	// Update is called once per frame
	void Update () {
        // The reset happens on the frame after 0:00 is reached, and the text keeps showing 00:00
        // until the next tick writes the maximum minus one second.
        if (minute == 0 && second == 0)
            Init();
        // Ticks once a second, at most once per frame.
        if (Time.time - now >= 1f)
        {
            now = Time.time;
            second--;
            if (second < 0)
            {
                second = 59;
                --minute;
            }

            TextChange(second, ref secondText);
            TextChange(minute, ref minuteText);
        }
    }
}
