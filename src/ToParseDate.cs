/*
 * Static date helpers that parse a string, falling back to the current local time, and derive
 * formatted fragments, a two-month index, a time-of-day bucket and a business-day string whose day
 * changes after 03:59:59.
 */
using System;
using UnityEngine;

public class ToParseDate : MonoBehaviour
{
    /// <summary>
    /// Appended to a date to build the cutoff; times at or before it belong to the previous
    /// business day.
    /// </summary>
    static string dateChangeDayTime = " 03:59:59";
	public static DateTime ParseDate(string date)
	{
		// Any parse failure yields DateTime.Now, so callers get the current time instead of an
		// exception.
		DateTime currentTime = DateTime.Now;
		try
		{
			currentTime = DateTime.Parse(date);
		}
		catch (System.Exception e)
		{
			currentTime = System.DateTime.Now;
		}
		return currentTime;
	}
    public static string ReturnBusinessDayYYYYMMDD(DateTime dateNow) {
        DateTime currentTime = DateTime.Now;
        string returnDateString = String.Empty;
        try {
            string moveForwardTimeString = dateNow.ToString("yyyy-MM-dd") + dateChangeDayTime;
            DateTime moveForwardTime = DateTime.Parse(moveForwardTimeString);
            // For example, 02:30 on a day returns the previous day's yyyyMMdd, and 04:00 returns
            // that same day.
            if (dateNow.CompareTo(moveForwardTime) <= 0) {
                returnDateString = dateNow.AddDays(-1).ToString("yyyyMMdd");
            }
            else {
                returnDateString = dateNow.ToString("yyyyMMdd");
            }
        }
        catch (System.Exception e) {
            // If the built cutoff string fails to parse, today's date is used.
            returnDateString = currentTime.ToString("yyyyMMdd");
        }
        return returnDateString;
    }

	public static string ParseDateToYYYYMMDD(string date)
	{
		return ParseDate(date).ToString("yyyyMMdd");
	}

	public static string ParseDateToYear(string date)
	{
		return ParseDateToYYYYMMDD(date).Substring(0, 4);
	}

	public static string ParseDateToMMdd4(string date)
	{
		// Characters 4 to 7 of yyyyMMdd are month and day, for example "0315".
		return ParseDateToYYYYMMDD(date).Substring(4, 4);
	}

	public static string ParseDateToMMdd5(string date)
	{
		// Skipping "yyyy/" leaves "MM/dd".
		return ParseDate(date).ToString("yyyy/MM/dd").Substring(5,5);
	}

	public static int ParseDateToMMInt(string date)
	{
		string IntString = ParseDateToYYYYMMDD(date).Substring(4, 2);
		int tempInt = 1;
		int ReturnInt = 1;
		try
		{
			tempInt = int.Parse(IntString);
			// Integer division maps pairs of months to 1 through 6: months 1 and 2 give 1, 3 and 4
			// give 2, and 11 and 12 give 6.
			ReturnInt = (tempInt + 1) / 2;
		}
		catch (System.Exception e)
		{
			ReturnInt = 1;
		}
		return ReturnInt;
	}

	public static int ParseDateToTimeInt(string date)
	{
		DateTime tempDate = ParseDate(date);
		int IntTime = tempDate.Hour;

		int ReturnInt = 0;
		// Hours 5 to 15 give 1, 16 to 18 give 2, and 19 to 4 give 3; Hour is always 0 to 23, so
		// default is never reached.
		switch (IntTime)
		{
			case 5:
			case 6:
			case 7:
			case 8:
			case 9:
			case 10:
			case 11:
			case 12:
			case 13:
			case 14:
			case 15:
				ReturnInt = 1;
				break;

			case 16:
			case 17:
			case 18:
				ReturnInt = 2;
				break;

			case 0:
			case 1:
			case 2:
			case 3:
			case 4:
			case 19:
			case 20:
			case 21:
			case 22:
			case 23:
				ReturnInt = 3;
				break;

			default:
				ReturnInt = 1;
				break;
		}
		return ReturnInt;
	}
}
