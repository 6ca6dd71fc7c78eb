/*
 * Loads a CSV table from a local cache file and hands it to subclass parsing. Load builds the
 * cache path from FileName and passes LoadFromCache as the callback to the resource manager's
 * GetText_IfHashDiff. LoadFromCache reads the file, normalises its line breaks, splits it into
 * RowData, then calls the overridable ParseAllLines before invoking the caller's callback.
 * Subclasses set FileName and fill Primitives from the header row through SetupPrimitives and
 * AddPrimitive. TableLine objects later read Primitives to type each column.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.Events;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

namespace Data
{
	public class BaseTableData : TableBase
	{
		public string CSVURL = string.Empty;

		public List<TablePrimitive> Primitives;
		public string[] RowData;
		public string FileName;

		public MonoBehaviour Master;

		public BaseTableData(MonoBehaviour master)
		{
			Master = master;
			Primitives = new List<TablePrimitive>();
			RowData = null;

			CSVURL = Util.TableUrl;
		}

		public void AddPrimitive(TableDataType type, string name)
		{
			Primitives.Add(new TablePrimitive(type, name));
		}

		public void ClearPrimitive()
		{
			Primitives.Clear();
		}

		/// <summary>
		/// 테이블 첫줄의 데이터가 한줄로 들어온다.
		/// 테이블이 가지고 있는 데이터들을 미리 지정해둔다.
		/// </summary>
		/// <param name="header"></param>
		public virtual void SetupPrimitives(string[] header)
		{
		}

		public void Load(UnityAction callback)
		{
			string cachepath = fentaNor.SingletonMonoBehaviour<Network.NetworkManager>.Instance.pathmanager.NetworkGetCachePath() + FileName;
			fentaNor.SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetText_IfHashDiff(FileName, () =>
			{
				LoadFromCache(cachepath, callback);
			});
		}

		/// <summary>
		/// Every CR, LF or CRLF becomes an &lt;endl&gt; marker. A real '\n' is restored only where
		/// the marker sits between a closing and an opening quote, so row breaks survive while
		/// breaks inside a quoted field stay as markers that TableItem.Parse later turns back into
		/// '\n'. Example: "1","x"\r\n"2","y" becomes "1","x"&lt;endl&gt;"2","y" and then
		/// "1","x"\n"2","y".
		/// </summary>
		private string CleanNewLinesInCacheContent(string cache)
		{
			string threedown = cache;
			threedown = threedown.Replace("\r\n", "<endl>");
			threedown = threedown.Replace("\n\r", "<endl>");
			threedown = threedown.Replace("\n", "<endl>");
			threedown = threedown.Replace("\r", "<endl>");
			threedown = threedown.Replace("\"<endl>\"", "\"\n\"");
			threedown = threedown.Replace("\"<endl>\n", "\"\n");
			return threedown;
		}

		private void LoadFromCache(string cache, UnityAction callback)
		{
			try
			{
				string csvDataText = System.IO.File.ReadAllText(cache);
				string cleanStr = CleanNewLinesInCacheContent(csvDataText);

				RowData = cleanStr.Split('\n');
				// A file that ends in a line break leaves the last row ending in "<endl> with no
				// opening quote after it, so the marker is stripped here to keep the final field
				// intact.
				RowData[RowData.Length - 1] = RowData[RowData.Length - 1].Replace("\"<endl>", "\"");

				ParseAllLines();
				callback();
			}
			catch(System.Exception e)
			{
				// Any exception from reading, parsing or the callback itself ends up here and is
				// only logged; after a read or parse failure the callback is not run.
				Debug.LogError("CSV from cache fail load : " + e);
			}
		}

		public virtual void ParseAllLines()
		{
		// Override 해서 쓰자..
		}

	}
}
