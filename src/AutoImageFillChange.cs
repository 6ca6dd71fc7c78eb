/*
 * Drives an Image's fillAmount every frame. With JustPlus it fills to 1 and stops. With
 * PlusDelayMinus it fills to 1, waits DelayTime, then drains to 0. OnEnable rearms the filling but
 * does not reset fillAmount, so filling resumes from wherever it was left.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.EventSystems;

public class AutoImageFillChange : MonoBehaviour
{
    //Imageのfillamount値を変更するスクリプト
    public bool PlusPermit;
    public bool MinusPermit;
    public float PlusSpeed;
    public float MinusSpeed;
    public Image MainImage;
    public bool PlusDelayMinus;
    public bool JustPlus;
    public float DelayTime;

    void OnEnable()
    {
        PlusPermit = false;
        MinusPermit = false;
        if (PlusDelayMinus == true || JustPlus == true)
        {
            PlusPermit = true;
        }
    }


    void Start()
    {

    }

    /// <summary>
    /// A Kind of 0 is the only value that does anything: after DelayTime it starts the drain.
    /// </summary>
    IEnumerator Delay(int Kind)
    {
        yield return new WaitForSeconds(DelayTime);
        if (Kind == 0)
        {
            MinusPermit = true;
        }
    }


    void Update()
    {
        // Speeds are added per frame, so the timing depends on the frame rate. Filling runs only
        // while fillAmount is below 1.
        if (PlusPermit == true && MainImage.fillAmount < 1)
        {
            MainImage.fillAmount += PlusSpeed;

            if (MainImage.fillAmount >= 1 && JustPlus == true)
            {
                PlusPermit = false;
            }
            if (MainImage.fillAmount >= 1 && PlusDelayMinus == true)
            {
                //バーの経験値が上がりきったら
                PlusPermit = false;
                StartCoroutine("Delay", 0);
            }

        }
        if (MinusPermit == true && MainImage.fillAmount > 0)
        {
            MainImage.fillAmount -= MinusSpeed;
        }
    }
}
