/*
 * Turns one CSV row into typed values. TableBase.GetToken splits a quoted, comma-separated line
 * into fields. TableLine.ParseLine builds one TableItem per primitive, checks the field count and
 * has each item parse its field by type, and subclasses override LinkData to copy the items into
 * named fields. ParseLineAndLinkData runs these two steps in order, and 0 means success and 1
 * failure throughout.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using System.Linq;
using System.Globalization;
using System.Runtime.Serialization.Formatters.Binary;

namespace Data
{
	public class TableLine : TableBase
	{
		public List<TableItem> Items;

		public TableLine()
		{
			Items = new List<TableItem>();
		}

		/// <summary>
		/// Rebuilds Items so that index i matches Primitives[i] and each item knows the type it
		/// must parse.
		/// </summary>
		public void InitializeItemByPrimitives(List<TablePrimitive> Primitives)
		{
			Items.Clear();
			for (int count = 0; count < Primitives.Count; count++)
			{
				Items.Add(new TableItem(Primitives[count].Type));
			}
		}

		/// <summary>
		/// Stops before LinkData when parsing fails, so a subclass never reads items from a
		/// rejected line; otherwise the LinkData result is returned unchanged.
		/// </summary>
		public int ParseLineAndLinkData(List<TablePrimitive> Primitives, string input)
		{
			int parseResult;
			parseResult = ParseLine(Primitives, input);
			if (parseResult == 1)
			{
				Debug.Log("<color=\"Red\">ParseLineAndLinkData.ParseLine Failed </color>");
				return 1;
			}
			parseResult = LinkData(Primitives);
			return parseResult;
		}

		public void LinkFail()
		{
			Debug.Log("<color=\"Red\">TableLineData.LinkData Failed item count not enough </color>");
		}

		/// <summary>
		/// The base version reports failure; each table line type overrides it.
		/// </summary>
		public virtual int LinkData(List<TablePrimitive> Primitives)
		{
			return 1;
		}

		/// <summary>
		/// TableLineData 안의 Items에 Input 라인을 연결한다.
		/// 라인 안에 들어가 있는 string을 Type에 맞게 Row Data안의 Item에 연결한다.
		/// </summary>
		/// <param name="Primitives">Items와 mapping된 declare</param>
		/// <param name="input">데이터가 하나의 두중</param>
		/// <returns>잘 읽어오면 0, 문제가 있으면 1</returns>
		public int ParseLine(List<TablePrimitive> Primitives, string input)
		{
			// 테이블 데이터로 받은 필드들만 담은 variable(Items)을 불러온다.
			InitializeItemByPrimitives(Primitives);
			
			// Items are rebuilt before the empty check, so even a rejected line leaves one fresh
			// item per primitive.
			if (string.IsNullOrEmpty(input))
			{
				Debug.Log("<color=\"Red\">TableLine.ParseLine Failed: null Line</color>");
				return 1;
			}

			// input을 "," 단위로 잘라서 token 배열에 넣는다(여러 개의 필드)
			string[] token = GetToken(input, Primitives.Count);
			// The column count is passed as the padding count so GetToken can fill every empty
			// field. Any mismatch, such as 8 primitives against 9 tokens, rejects the line and
			// logs the primitive names.
			if (Primitives.Count != token.Length)
			{
				Debug.Log("<color=\"Red\">TableLine.ParseLine Failed: PrimitiveCount(" + Primitives.Count + ") != input token count(" + token.Length + ")</color>");
				Debug.Log("Check input:" + input);
				Debug.Log("Check Primitives");
				for (int primitivecount = 0; primitivecount < Primitives.Count; primitivecount++)
				{
					Debug.Log(Primitives[primitivecount].Name);
				}
				return 1;
			}

			// Items are parsed in column order, and the first failing field rejects the whole
			// line, leaving later items at their defaults.
			for (int testcount = 0; testcount < Primitives.Count; testcount++ )
			{
				if (Items[testcount].Parse(token[testcount], Items[testcount].Type) == 1)
				{
					Debug.Log("<color=\"Red\">TableLine.ParseLine parse item[" + token[testcount] +"] at ("+testcount+")th item with type("+Items[testcount].Type+")Failed: break. data[" + input + "]</color>");
					return 1;
				}
			}

			return 0;
		}

		/// <summary>
		/// Joins each item's value as text with a trailing comma. It indexes Primitives by item
		/// position, so Primitives must be at least as long as Items.
		/// </summary>
		public string AllItem(List<TablePrimitive> Primitives)
		{
			string result = string.Empty;

			for (int count = 0; count < Items.Count; count++)
			{
				result += Items[count].TakeStringByType(Primitives[count].Type) + ",";
			}

			return result;
		}
		
	}

	/// <summary>
	/// Holds one field value. Parse sets only the member that matches Type, and the others keep
	/// their constructor defaults.
	/// </summary>
	public class TableItem
	{
		public TableDataType Type;

		public List<int> ItemIntegerGroup;
		public string ItemString;
		public int ItemInteger;
		public float ItemFloat;

		public TableItem(TableDataType type)
		{
			Type = type;

			ItemString = string.Empty;
			ItemInteger = 0;
			ItemFloat = 0.0f;
			ItemIntegerGroup = new List<int>();
		}

		/// <summary>
		/// Empty input fails for Integer and Float, gives an empty list for an integer group and
		/// gives an empty string for String.
		/// </summary>
		public int Parse(string input, TableDataType type)
		{
			if (string.IsNullOrEmpty(input) && type != TableDataType.String )
			{
				if (type == TableDataType.IntergerGroup)
				{
					ItemIntegerGroup.Clear();
					return 0;
				}

				Debug.Log("<color=\"Red\">TableItem.Parse Failed: null input when type != string or IntegerGroup</color>");
				return 1;
			}

			switch (type)
			{
			case TableDataType.Integer:
				// int.TryParse without a culture uses the current culture; a failed parse leaves
				// ItemInteger at 0.
				return int.TryParse(input, out ItemInteger) ? 0 : 1;

			case TableDataType.Float:
				// Floats are read with the invariant culture and may contain thousands separators,
				// so 1,234.5 gives 1234.5.
				return float.TryParse(input, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out ItemFloat) ? 0 : 1;

			case TableDataType.String:
				if (string.IsNullOrEmpty(input))
				{
					ItemString = string.Empty;
					return 0;
				}

				string[] tmp;
				string tmp2 = string.Empty;
				// Every <endl> marker left by CleanNewLinesInCacheContent becomes '\n', so
				// a<endl>b gives a, a newline, then b.
				tmp = input.Split(new string[] { "<endl>" }, System.StringSplitOptions.None);
				for (int i = 0; i < tmp.Length; i++)
				{
					tmp2 += tmp[i];
					if (i < tmp.Length - 1)
					{
						tmp2 += '\n';
					}
				}
				ItemString = tmp2;


				return 0;

			case TableDataType.IntergerGroup:
				ItemIntegerGroup.Clear();
				if (string.IsNullOrEmpty(input))
				{
					return 1;
				}

				string[] subString;
				// Values are added up to the first part that is not an integer, and the result
				// still counts as success: 1,2,x,4 gives [1, 2].
				subString = input.Split(',');
				//vector에 포문까지 큰 의미는 없지만 parse 확인용으로 사용.
				int Result;
				for (int i = 0; i < subString.Length; i++)
				{
					if (int.TryParse(subString[i], out Result))
					{
						ItemIntegerGroup.Add(Result);
					}
					else
					{
						break;
					}
				}
				return 0;
			default:
				return 1;
			}
		}

		/// <summary>
		/// Picks the member by the requested type alone, not by Type, so asking for int on a String
		/// item returns 0; any other type gives default(T).
		/// </summary>
		public T Take<T>()
		{
			if (typeof(T) == typeof( int ))
			{
				return (T)(object)ItemInteger;
			}
			if (typeof(T) == typeof( float ))
			{
				return (T)(object)ItemFloat;
			}
			if (typeof(T) == typeof( string ))
			{
				return (T)(object)ItemString;
			}
			if (typeof(T) == typeof( List<int> ) )
			{
				return (T)(object)ItemIntegerGroup;
			}

			// Return default value if T does not match the values above
			return default(T);
		}

		/// <summary>
		/// IntergerGroup and any other unlisted type give the text ERROR, and Float uses the
		/// current culture's format.
		/// </summary>
		public string TakeStringByType(TableDataType type)
		{
			switch(type)
			{
			case TableDataType.Integer:
				return ItemInteger.ToString();
			case TableDataType.Float:
				return ItemFloat.ToString();
			case TableDataType.String:
				return ItemString.ToString();
			}
			return "ERROR";
		}
	}

	public class TableBase
	{
		public TableBase()
		{
		}

		/// <summary>
		/// Each pass turns non-overlapping ,, pairs into ,"",, so a run of empty fields needs
		/// several passes. With PossibleNullCount 4, "1",,,"x" becomes "1","","","x". Splitting on
		/// "," between quotes keeps commas inside a field, and all remaining quotes are then
		/// removed, giving the tokens 1, empty, empty, x. Fields are expected to be quoted.
		/// </summary>
		public string[] GetToken(string input, int PossibleNullCount = 0)
		{
			string[] outputStrings = null;
			string modified = input;

			for (int count = 0; count < PossibleNullCount; count++)
			{
				modified = modified.Replace(",,", ",\"\",");
			}
			
			outputStrings = modified.Split(new string[] { "\",\"" }, System.StringSplitOptions.None);
			for (int count = 0; count < outputStrings.Length; count++)
			{
				outputStrings[count] = outputStrings[count].Replace("\"", string.Empty);
			}
			return outputStrings;
		}
	}
}
