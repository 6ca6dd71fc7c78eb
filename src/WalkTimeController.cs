/*
 * Holds walk timing helpers: GetSecond turns a timestamp string into seconds of the day, and
 * GetSystemTime reads the current local date.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;

public class WalkTimeController : MonoBehaviour
{
    public APIController APIcontroll;
    public WalkSelection WalkSelect;
    public WalkGameController WalkGameControl;
    public Slider TimeLine;
    public Text MinuteText, SecondText;
    public GameObject MinuteObject, SecondObject;
    public bool IsGetTimeOver;
    private string StartTime;
    private string EndTime;
    private string NowTime;
    private float RestTime;
    private int Minute;
    private int Second;
    private float PlusTime;
    private float TotalTime;

    IEnumerator GetStartEndTime()
    {
        Debug.Log("GETTIME IN!!!!");
        yield break;
    }

    public int GetSecond(string Temp)
    {
        // Fixed offsets: characters 11–12 are the hour, 14–15 the minute and 17–18 the second, as
        // in yyyy-MM-dd HH:mm:ss. Example: 12, 34 and 56 give 43200 + 2040 + 56 = 45296. A string
        // shorter than 19 characters throws from Substring, and non-digits throw from Int32.Parse.
        int GetHour = System.Int32.Parse(Temp.Substring(11, 2));
        int GetMinute = System.Int32.Parse(Temp.Substring(14, 2));
        int GetSecond = System.Int32.Parse(Temp.Substring(17, 2));
        int HourToSecond = GetHour * 3600 + GetMinute * 60 + GetSecond;
        Debug.Log(" Hour: " + GetHour);
        Debug.Log(" Minute: " + GetMinute);
        Debug.Log(" Second: " + GetSecond);
        return HourToSecond;
    }

    public void GetSystemTime()
    {
        DateTime dateTime;
        dateTime = new DateTime();
        dateTime = DateTime.Now;

        int year = dateTime.Year;
    }
}
