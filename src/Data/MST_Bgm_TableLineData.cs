/*
 * Holds one parsed row of the BGM table. MST_Bgm_Table builds one per CSV data row and hands the
 * line to the base ParseLineAndLinkData. LinkData then moves each cell in Items into a field by
 * matching the primitive name at the same position. Rows with Status 0 are skipped by the table,
 * and the rest are stored under GetBgmID.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Data
{
// 배경 BGM 테이블
// 웹에서 파싱된 CSV 테이블의 데이터가 들어가는 곳
public class MST_Bgm_TableLineData : TableLine
{
	private int BgmID;				// ID
	private int Status;				// 상태
	private string FileName;		// 파일명
	private string JPNName;			// 일본어

	public MST_Bgm_TableLineData()
	{
		// Sets ID and Status to 0 and both names to empty, so a column missing from the CSV header
		// leaves that value at these defaults.
		Refresh();
	}

	// 파싱된 데이터 체크용
	public string Print()
	{
		// Logs and returns the fields in order, each followed by a comma; for example, ID 5,
		// status 1, "bgm05" and "x" give ">> 5,1,bgm05,x,".
		string result = string.Empty;

		result = ">> ";
		result += this.BgmID + ",";
		result += this.Status + ",";
		result += this.FileName + ",";
		result += this.JPNName + ",";

		Debug.Log(result);
		return result;
	}

	public void Refresh()
	{
		this.BgmID = 0;
		this.Status = 0;
		this.FileName = string.Empty;
		this.JPNName = string.Empty;
	}

	// 파싱된 데이터들을 Primitives에 있는 이름으로
	public override int LinkData(List<TablePrimitive> Primitives)
	{
		int i = 0;
		// The index i selects both the primitive and its cell, so cell order must follow the order
		// of Primitives.
		for (i = 0; i < Primitives.Count; ++i)
		{
			switch (Primitives[i].Name)
			{
				case "BgmID":		this.BgmID = this.Items[i].Take<int>(); break;
				case "Status":		this.Status = this.Items[i].Take<int>(); break;
				case "FileName":	this.FileName = this.Items[i].Take<string>(); break;
				case "JPNName":		this.JPNName = this.Items[i].Take<string>(); break;
				// "Unknown" primitives, which the BGM table adds for unrecognised headers, land
				// here and keep their cells unused.
				default:											break;
			}
		}
		// Always 0; this method reports no failure of its own.
		return 0;
	}

	// BGM ID - set,get
	public void SetBgmID(int inBgmID)
	{
		this.BgmID = inBgmID;
	}

	public int GetBgmID()
	{
		return this.BgmID;
	}

	// 상태 - set,get
	public void SetStatus(int inStatus)
	{
		this.Status = inStatus;
	}

	public int GetStatus()
	{
		return this.Status;
	}

	// 파일명 - set,get
	public void SetFileName(string inFileName)
	{
		this.FileName = inFileName;
	}

	public string GetFileName()
	{
		return this.FileName;
	}

	// 일본어 - set,get
	public void SetJPNName(string inJPNName)
	{
		this.JPNName = inJPNName;
	}

	public string GetJPNName()
	{
		return this.JPNName;
	}
}
}
