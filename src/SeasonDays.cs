/*
 * Static date checks that turn a date string into numeric day codes, with 0 meaning no match. Each
 * check reduces the date through ToParseDate to a year or a four-digit month-day key and compares
 * it with fixed keys. The movable special days come from GetType6Date and GetType7Date, which
 * choose a key by year. IfTodayIsCharaBirthday differs: it takes an already reduced month-day key,
 * not a full date, and returns a list.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using fentaNor;
using UniRx;

public class SeasonDays : MonoBehaviour
{
	/// <summary>
	/// Keys in the form produced by ToParseDate.ParseDateToYYYYMMDD; IfTodayIsDownload returns 1 if
	/// any entry equals the parsed date.
	/// </summary>
	private static string[] Download10M = new string[] { string.Empty };

	public static int IfTodayIsReleaseDay(string date)
	{
		string year = ToParseDate.ParseDateToYear(date);
		string monthDay = ToParseDate.ParseDateToMMdd4(date);
		// Gives years since 2018, but only on 0816: a 2021 date with key 0816 returns 3. Any other
		// day, or a year that int.Parse rejects, returns 0.
		int releaseYear = 2018;
		if (monthDay == "0816")
		{
			try
			{
				int currentYear = int.Parse(year);
				int result = currentYear - releaseYear;
				return result;
			}
			catch (Exception)
			{
				int result = 0;
				return result;
			}
		}
		return 0;
	}

	public static int IfTodayIsDownload(string date)
	{
		string today = ToParseDate.ParseDateToYYYYMMDD(date);
		for (int i = 0; i < Download10M.Length; i++)
		{
			if (today == Download10M[i])
			{
				return 1;
			}
		}
		return 0;
	}

	public static int IfTodayIsSpecial(string date)
	{
		string year = ToParseDate.ParseDateToYear(date);
		string monthDay = ToParseDate.ParseDateToMMdd4(date);
		// The checks run in order and the first match wins, so a fixed key that equals a year's
		// type 6 or type 7 key returns the earlier code.
		if (monthDay == "0101")
		{
			return 1;
		}
		if (monthDay == "0214")
		{
			return 2;
		}
		if (monthDay == "0314")
		{
			return 3;
		}
		if (monthDay == "0401")
		{
			return 4;
		}
		if (monthDay == "0503")
		{
			return 5;
		}
		if (monthDay == GetType6Date(year))
		{
			return 6;
		}
		if (monthDay == GetType7Date(year))
		{
			return 7;
		}
		if (monthDay == "0707")
		{
			return 8;
		}
		// Three consecutive days, 0813 through 0815, all return 9.
		if (monthDay == "0813" || monthDay == "0814" || monthDay == "0815")
		{
			return 9;
		}
		if (monthDay == "1031")
		{
			return 10;
		}
		if (monthDay == "1123")
		{
			return 11;
		}
		if (monthDay == "1225")
		{
			return 12;
		}
		if (monthDay == "1231")
		{
			return 13;
		}
		return 0;
	}

	public static string GetType6Date(string Year)
	{
		switch (Year)
		{
		case "2018":
		{
			return "0603";
		}
		case "2019":
		{
			return "0602";
		}
		case "2020":
		{
			return "0607";
		}
		// Years other than 2018 to 2020 fall back to 0603.
		default:
		{
			return "0603";
		}
		}
	}

	public static string GetType7Date(string Year)
	{
		switch (Year)
		{
		case "2018":
		{
			return "0716";
		}
		case "2019":
		{
			return "0715";
		}
		case "2020":
		{
			return "0720";
		}
		default:
		{
			// For years other than 2018 to 2020 this is the same key as GetType6Date's default, so
			// IfTodayIsSpecial returns 6 on that day and 7 never occurs in those years.
			return "0603";
		}
		}
	}

	public static List<int> IfTodayIsCharaBirthday(string date)
	{
		List<int> list = new List<int>();
		// The argument is compared directly as a month-day key. One key can give several IDs, for
		// example 0422 gives [11, 15]. A key with no match gives an empty list, never null.
		switch (date)
		{
		case "0101":
			list.Add(1);
			break;
		case "1201":
			list.Add(2);
			break;
		case "0612":
			list.Add(3);
			break;
		case "0530":
			list.Add(4);
			break;
		case "0127":
			list.Add(5);
			break;
		case "1212":
			list.Add(6);
			break;
		case "1109":
			list.Add(7);
			break;
		case "1015":
			list.Add(8);
			break;
		case "0222":
			list.Add(9);
			break;
		case "1206":
			list.Add(10);
			break;
		case "0422":
			list.Add(11);
			list.Add(15);
			break;
		case "0217":
			list.Add(12);
			break;
		case "0327":
			list.Add(13);
			break;
		case "1031":
			list.Add(14);
			break;
		case "0802":
			list.Add(16);
			break;
		case "0606":
			list.Add(17);
			break;
		case "0703":
			list.Add(18);
			break;
		case "0412":
			list.Add(19);
			break;
		case "0912":
			list.Add(20);
			break;
		case "0504":
			list.Add(21);
			break;
		case "1001":
			list.Add(22);
			break;
		case "0616":
			list.Add(23);
			break;
		case "0725":
			list.Add(24);
			break;
		case "1122":
			list.Add(25);
			break;
		case "0711":
			list.Add(26);
			break;
		case "0306":
			list.Add(27);
			break;
		case "0923":
			list.Add(28);
			break;
		case "0808":
			list.Add(29);
			break;
		case "0314":
			list.Add(30);
			break;
		}
		return list;
	}
}
