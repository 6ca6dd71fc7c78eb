using System;
using System.Collections.Generic;
using UnityEngine;

namespace Data
{
//배경설정(구 탈의신) 관련 테이블의 매니저
public class MST_Background_Table : BaseTableData
{
	
	// CSV의 모든 줄의 데이터가 들어감
	public Dictionary<int, MST_Background_TableLineData> MST_Background_TableData;

	// 부모 생성자 호출
	public MST_Background_Table(MonoBehaviour master) : base(master)
	{
		// 파일명
		FileName = "mst_background.csv";
		// CSVURL is expected to hold the base path already. The file name is appended to it once,
		// here.
		CSVURL += FileName;

		// 생성
		MST_Background_TableData = new Dictionary<int, MST_Background_TableLineData>();
	}

	public void Refresh()
	{
		MST_Background_TableData.Clear();
	}

	public MST_Background_TableLineData GetBackgroundDataByID(int ID)
	{
		MST_Background_TableLineData result;

		if (MST_Background_TableData.TryGetValue(ID, out result))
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
			switch (header[i])
			{
				case "row_id":		AddPrimitive(TableDataType.Integer, "BackgroundID"); break;
				case "status_code":	AddPrimitive(TableDataType.Integer, "Status"); break;
				case "name":		AddPrimitive(TableDataType.String, "FileName"); break;
				case "jpn_name":	AddPrimitive(TableDataType.String, "JPNName"); break;
			}
		}	
	}

	// csv로 부터 받은 정보 파싱
	public override void ParseAllLines()
	{
		// Clears first so that a reload replaces the data rather than merging into it.
		MST_Background_TableData.Clear();

		MST_Background_TableLineData temp; 
		int ResultCode = 0;

		string[] HEADER = GetToken(RowData[0], 0);	// 가장 최상단 행 = 헤더, Token화(CSV데이터 할당) > 파싱.
		SetupPrimitives(HEADER);	// 파싱 메소드 SetupPrimitives 호출

		for (int i = 1; i < RowData.Length; ++i)	// 가장 상단 행을 제외한 이후 행을 읽음.
		{
			temp = new MST_Background_TableLineData();

			// RowData의 라인을 파싱함.
			ResultCode = temp.ParseLineAndLinkData(Primitives, RowData[i]);	

			// A short row stops the whole parse. Rows already added stay in the table and later
			// rows are never read.
			if (1 == ResultCode)
			{
				Debug.Log("<color=\"Red\">MST_Background_Table.ParseAllLines Failed item count not enough </color>");
				return;
			}

			// 사용하지 않는 파일 체크..
			if (0 == temp.GetStatus()) continue;

			// 파싱한 데이터 Dictionary에 저장
			MST_Background_TableData.Add(temp.GetBackgroundID(), temp);
		}
	}

	// 콘솔에 테이블에 로딩 된 정보를 확인하는 메서드
	public string[] Print()
	{
		// Only logs. It always returns null.
		string[] result = null;
		Debug.Log(FileName + "-Total Check, now[" + MST_Background_TableData.Count + "] parsed," + "[" + RowData.Length + "] row :");

		foreach (MST_Background_TableLineData X in MST_Background_TableData.Values)
		{
			X.Print();
		}
		return result;
	}
}
}
