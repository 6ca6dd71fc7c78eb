/*
 * Holds one parsed row of the voice table: seven integer fields and one display text.
 * ParseLineAndLinkData in TableLine first fills Items by column type. LinkData here then copies
 * each item into the field whose name matches the primitive at the same index; the remaining
 * members are field access and a debug dump.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;

namespace Data
{
	public class MST_Voice_TableLineData : TableLine
	{
		private int ID;
		private int Status;
		private int VoiceTypeCode;
		private int VoiceTypeParam1;
		private int VoiceTypeParam2;
		private int VoiceTypeParam3;
		private string DisplayText;
		private int OrderNo;

		/// <summary>
		/// Refresh gives every field a defined start value, including an empty rather than null
		/// DisplayText, which stays as is when the file has no display_text column.
		/// </summary>
		public MST_Voice_TableLineData()
		{
			Refresh();
		}

		public string Print()
		{
			string ret = string.Empty;
			ret = ">> ";
			ret += ID + ",";
			ret += Status + ",";
			ret += VoiceTypeCode + ",";
			ret += VoiceTypeParam1 + ",";
			ret += VoiceTypeParam2 + ",";
			ret += VoiceTypeParam3 + ",";
			ret += DisplayText + ",";
			ret += OrderNo + ",";
			Debug.Log(ret);
			return ret;
		}

		public void Refresh()
		{
			ID = 0;
			Status = 0;
			VoiceTypeCode = 0;
			VoiceTypeParam1 = 0;
			VoiceTypeParam2 = 0;
			VoiceTypeParam3 = 0;
			DisplayText = string.Empty;
			OrderNo = 0;
		}

		/// <summary>
		/// Relies on ParseLine having built Items from the same Primitives list, so Items[i] holds
		/// the value for Primitives[i]. Unmatched names are ignored and the result is always 0.
		/// </summary>
		public override int LinkData(List<TablePrimitive> Primitives)
		{
			int linkedItem = 0;
			// 테이블의 여러 필드중, 미리 정의해둔 타입에 맞는 필드만 골라서 클래스 멤버로 지정한다.
			for (linkedItem = 0; linkedItem < Primitives.Count; linkedItem++)
			{
				switch (Primitives[linkedItem].Name)
				{
				case "ID":
					ID = Items[linkedItem].Take<int>();
					break;
				case "Status":
					Status = Items[linkedItem].Take<int>();
					break;
				case "VoiceTypeCode":
					VoiceTypeCode = Items[linkedItem].Take<int>();
					break;
				case "VoiceTypeParam1":
					VoiceTypeParam1 = Items[linkedItem].Take<int>();
					break;
				case "VoiceTypeParam2":
					VoiceTypeParam2 = Items[linkedItem].Take<int>();
					break;
				case "VoiceTypeParam3":
					VoiceTypeParam3 = Items[linkedItem].Take<int>();
					break;
				case "DisplayText":
					// TableItem.Parse has already turned the text's <endl> markers into '\n'.
					DisplayText = Items[linkedItem].Take<string>();
					break;
				case "OrderNo":
					OrderNo = Items[linkedItem].Take<int>();
					break;
				}
			}
			return 0;
		}
		
		public void SetID( int inID ){ ID = inID; }
		public int GetID(){ return ID; }		
		public void SetStatus( int inStatus ){ Status = inStatus; }		
		public int GetStatus(){ return Status; }
		public void SetVoiceTypeCode( int inVoiceTypeCode ){ VoiceTypeCode = inVoiceTypeCode; }		
		public int GetVoiceTypeCode(){ return VoiceTypeCode; }
		public void SetVoiceTypeParam1( int inVoiceTypeParam1 ){ VoiceTypeParam1 = inVoiceTypeParam1; }		
		public int GetVoiceTypeParam1(){ return VoiceTypeParam1; }
		public void SetVoiceTypeParam2( int inVoiceTypeParam2 ){ VoiceTypeParam2 = inVoiceTypeParam2; }		
		public int GetVoiceTypeParam2(){ return VoiceTypeParam2; }
		public void SetVoiceTypeParam3( int inVoiceTypeParam3 ){ VoiceTypeParam3 = inVoiceTypeParam3; }		
		public int GetVoiceTypeParam3(){ return VoiceTypeParam3; }
		public void SetDisplayText( string inDisplayText ){ DisplayText = inDisplayText; }		
		public string GetDisplayText(){ return DisplayText; }
		public void SetOrderNo( int inOrderNo ){ OrderNo = inOrderNo; }		
		public int GetOrderNo(){ return OrderNo; }
	}
}
