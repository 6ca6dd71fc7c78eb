/*
 * Loads the voice CSV into a dictionary of voice rows keyed by row ID and answers lookups on it.
 * The base class reads and splits the file, then calls ParseAllLines. ParseAllLines builds
 * Primitives from the header row through SetupPrimitives, parses each later row into a
 * MST_Voice_TableLineData and keeps only rows whose status is not 0. The query methods scan all
 * stored rows, matching on voice type code plus one or two parameters or the order number.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine.Events;

namespace Data
{
	public class MST_Voice_Table : BaseTableData
	{
		public Dictionary<int, MST_Voice_TableLineData> MST_Voice_TableData;

		/// <summary>
		/// CSVURL starts from the base value and gets the file name appended; FileName also names
		/// the cache file that Load reads.
		/// </summary>
		public MST_Voice_Table( MonoBehaviour master ) :base( master )
		{
			FileName = "mst_voice.csv";
			CSVURL += FileName;
			MST_Voice_TableData = new Dictionary<int, MST_Voice_TableLineData>();
		}

		public void Refresh()
		{
			MST_Voice_TableData.Clear();

		}

		public int GetTotalCount()
		{
			return MST_Voice_TableData.Count;
		}

		public MST_Voice_TableLineData GetDataByID(int ID)
		{
			MST_Voice_TableLineData target;
			if (MST_Voice_TableData.TryGetValue(ID, out target))
			{
				return target;
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Linear scan that returns the first row matching all three values in the dictionary's
		/// enumeration order, or null when none match. The next three lookups work the same way
		/// with other field combinations.
		/// </summary>
		public MST_Voice_TableLineData GetDataByTypeAndParams(int Type, int Param1, int Param2)
		{
			foreach (MST_Voice_TableLineData data in MST_Voice_TableData.Values)
			{
				if ((Type == data.GetVoiceTypeCode()) && (Param1 == data.GetVoiceTypeParam1()) && (Param2 == data.GetVoiceTypeParam2()))
				{
					return data;
				}
			}
			return null;
		}
        public MST_Voice_TableLineData GetDataByParamAndOrder(int Type, int Param3,int OrderNo)
        {
            foreach (MST_Voice_TableLineData data in MST_Voice_TableData.Values)
            {
                if ((Type == data.GetVoiceTypeCode()) && (Param3 == data.GetVoiceTypeParam3()) && (OrderNo == data.GetOrderNo()))
                {
                    return data;
                }
            }
            return null;
        }

        public MST_Voice_TableLineData GetDataByParam1AndParam3(int Type, int Param1, int Param3)
        {
            foreach (MST_Voice_TableLineData data in MST_Voice_TableData.Values)
            {
                if ((Type == data.GetVoiceTypeCode()) && (Param1 == data.GetVoiceTypeParam1()) && (Param3 == data.GetVoiceTypeParam3()))
                {
                    return data;
                }
            }
            return null;
        }

        public MST_Voice_TableLineData GetDataByParam3(int Type, int Param3)
        {
            foreach (MST_Voice_TableLineData data in MST_Voice_TableData.Values)
            {
                if ((Type == data.GetVoiceTypeCode()) && (Param3 == data.GetVoiceTypeParam3()))
                {
                    return data;
                }
            }
            return null;
        }

        /// <summary>
        /// Counts matches instead of returning one, so it gives 0 for an empty table or when
        /// nothing matches.
        /// </summary>
        public int GetDataCountByTypeAndParam1(int Type, int Param1)
        {
            int result = 0;
            foreach (MST_Voice_TableLineData data in MST_Voice_TableData.Values)
            {
                if ((Type == data.GetVoiceTypeCode()) && (Param1 == data.GetVoiceTypeParam1()))
                {
                    result += 1;
                }
            }
            return result;
        }

        /// <summary>
        /// Maps CSV header names to the primitive names that MST_Voice_TableLineData.LinkData
        /// matches. A header not listed here adds no primitive, so a file with such a column yields
        /// more tokens than primitives on every row, and ParseLine rejects those rows.
        /// </summary>
        public override void SetupPrimitives(string[] header)
		{
			ClearPrimitive();
			for (int count = 0; count < header.Length; count++)
			{
				switch(header[count])
				{
				case "row_id":
					AddPrimitive(TableDataType.Integer, "ID");
					break;
				case "status_code":
					AddPrimitive(TableDataType.Integer, "Status");
					break;
				case "voice_type_code":
					AddPrimitive(TableDataType.Integer, "VoiceTypeCode");
					break;
				case "voice_type_prm_1":
					AddPrimitive(TableDataType.Integer, "VoiceTypeParam1");
					break;
				case "voice_type_prm_2":
					AddPrimitive(TableDataType.Integer, "VoiceTypeParam2");
					break;
				case "voice_type_prm_3":
					AddPrimitive(TableDataType.Integer, "VoiceTypeParam3");
					break;
				case "display_text":
					AddPrimitive(TableDataType.String, "DisplayText" );
					break;
				case "order_no":
					AddPrimitive(TableDataType.Integer, "OrderNo");
					break;
				}

			}
		}
			
		public override void ParseAllLines()
		{
			MST_Voice_TableData.Clear();
			
			MST_Voice_TableLineData data = null;
			int check = 0;

			// The header row is tokenised without null padding; every data row after it is parsed
			// against the primitives built from it.
			string[] RowHeader = GetToken(RowData[0]);
			SetupPrimitives(RowHeader);
			for (int count = 1; count < RowData.Length; count++)
			{
				data = new MST_Voice_TableLineData();
				check = data.ParseLineAndLinkData(Primitives, RowData[count]);

				// The first row that fails to parse, including an empty line, stops the whole
				// parse, and rows added before it stay in the dictionary.
				if (check == 1)
				{
					Debug.Log("<color=\"Red\">MST_Voice_Table.ParseAllLines Failed item count not enough </color>");
					return;
				}
 
 				if(data.GetStatus() == 0)
 				{
 					continue;
 				}
 
 				// Dictionary.Add throws on a duplicate ID. The exception escapes to LoadFromCache,
 				// which logs it and skips the callback.
 				MST_Voice_TableData.Add(data.GetID(), data);
			}
		}

		/// <summary>
		/// Logs the stored row count against RowData.Length, which also counts the header and
		/// skipped rows, then logs each row; the returned array is always null.
		/// </summary>
		public string[] Print()
		{
			string[] ret = null;
			Debug.Log(FileName + "-Total Check, now["+ MST_Voice_TableData.Count + "] parsed,[" + RowData.Length + "] row :" );

			foreach (MST_Voice_TableLineData data in MST_Voice_TableData.Values)
			{
				data.Print();
			}

			return ret;
		}

	}
}
