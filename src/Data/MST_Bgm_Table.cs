using System;
using System.Collections.Generic;
using UnityEngine;

namespace Data
{
//배경 BGM 테이블의 매니저
public class MST_Bgm_Table : BaseTableData
{
	// CSV의 모든 줄의 데이터가 들어감
	public Dictionary<int, MST_Bgm_TableLineData> MST_Bgm_TableData;

	public MST_Bgm_Table(MonoBehaviour master) : base(master)
	{
		// 파일명
		FileName = "mst_bgm.csv";
		// Appends the file name to the base CSVURL that the parent holds.
		CSVURL += FileName;

		// 생성
		MST_Bgm_TableData = new Dictionary<int, MST_Bgm_TableLineData>();
	}

	public void Refresh()
	{
		MST_Bgm_TableData.Clear();
	}

	public MST_Bgm_TableLineData GetDataByID(int ID)
	{
		MST_Bgm_TableLineData result;

		if (MST_Bgm_TableData.TryGetValue(ID, out result))
		{
			return result;
		}
		else
		{
			return null;
		}
	}

	// 데이터의 바인딩 정보 셋팅(매핑 시키기)
	public override void SetupPrimitives(string[] header)
	{
		base.ClearPrimitive();
		for (int i = 0; i < header.Length; i++)
		{
			// Matches headers by name, so the columns can be in any order. Unrecognised headers
			// get a String "Unknown" primitive, so cells stay in step with the header.
			switch (header[i])
			{
				case "row_id":		AddPrimitive(TableDataType.Integer, "BgmID"); break;
				case "status_code":	AddPrimitive(TableDataType.Integer, "Status"); break;
				case "name":		AddPrimitive(TableDataType.String, "FileName"); break;
				case "jpn_name":	AddPrimitive(TableDataType.String, "JPNName"); break;
				default:			AddPrimitive(TableDataType.String, "Unknown"); break;
			}
		}
	}

	// csv로 부터 받은 정보 파싱
	public override void ParseAllLines()
	{
		// Clears first, so reparsing replaces the table rather than adding to it.
		MST_Bgm_TableData.Clear();

		MST_Bgm_TableLineData temp;
		int ResultCode = 0;

		string[] HEADER = GetToken(RowData[0], 0);  	// 가장 최상단 행 = 헤더, Token화(CSV데이터 할당) > 파싱.
		SetupPrimitives(HEADER);        	// 파싱 메소드 SetupPrimitives 호출

		for(int i = 1; i < RowData.Length; ++i)     	// 가장 상단 행을 제외한 이후 행을 읽음.
		{
			temp = new MST_Bgm_TableLineData();

			// RowData의 라인을 파싱함.
			ResultCode = temp.ParseLineAndLinkData(Primitives, RowData[i]);

			// A short row aborts the parse and leaves the rows loaded so far.
			if(1 == ResultCode)
			{
				Debug.Log("<color=\"Red\">MST_Bgm_Table.ParseAllLines Failed item count not enough </color>");
				return;
			}

			// 사용하지 않는 파일 체크..
			if(0 == temp.GetStatus()) continue;

			// 파싱한 데이터 Dictionary에 저장
			MST_Bgm_TableData.Add(temp.GetBgmID(), temp);
		}
	}

	// 콘솔에 테이블에 로딩 된 정보를 확인하는 메서드
	public string[] Print()
	{
		string[] result = null;
		// Only logs. It always returns null.
		Debug.Log(FileName + "-Total Check, now[" + MST_Bgm_TableData.Count + "] parsed," + "[" + RowData.Length + "] row :");

		foreach(MST_Bgm_TableLineData X in MST_Bgm_TableData.Values)
			X.Print();

		return result;
	}
}
}
