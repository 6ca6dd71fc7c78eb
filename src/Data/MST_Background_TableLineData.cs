/*
 * Holds one parsed row of the background table. MST_Background_Table creates one per CSV data row
 * and passes the raw line and its Primitives to the base ParseLineAndLinkData. LinkData copies
 * each parsed cell in Items into a field, chosen by the primitive name at the same index. The
 * table then drops rows whose Status is 0 and keys the rest by GetBackgroundID.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Data
{
// 배경설정 테이블
// 웹에서 파싱된 CSV 테이블의 데이터가 들어가는 곳
public class MST_Background_TableLineData : TableLine
{
	private int BackgroundID;		// ID
	private int Status;				// 상태
	private string FileName;		// 파일명
	private string JPNName;			// 일본어

	/// <summary>
	/// Starts from zero numbers and empty strings, so a field whose column is absent from the
	/// header keeps these defaults.
	/// </summary>
	public MST_Background_TableLineData()
	{
		Refresh();
	}

	// 파싱된 데이터 체크용
	public string Print()
	{
		// For ID 3, status 1, file "bg03" and an empty Japanese name, the logged and returned text
		// is ">> 3,1,bg03,," with a trailing comma.
		string result = string.Empty;

		result = ">> ";
		result += this.BackgroundID + ",";
		result += this.Status + ",";
		result += this.FileName + ",";
		result += this.JPNName + ",";

		Debug.Log(result);
		return result;
	}


	public void Refresh()
	{
		this.BackgroundID = 0;
		this.Status = 0;
		this.FileName = string.Empty;
		this.JPNName = string.Empty;
	}

	// 파싱된 데이터들을 Primitives에 있는 이름으로
	public override int LinkData(List<TablePrimitive> Primitives)
	{
		int i = 0;
		// Primitives[i] and Items[i] are paired by index, so Items needs at least as many entries
		// as Primitives.
		for (i = 0; i < Primitives.Count; ++i)
		{
			switch (Primitives[i].Name)
			{
				case "BackgroundID":	this.BackgroundID = this.Items[i].Take<int>(); break;
				case "Status":			this.Status = this.Items[i].Take<int>(); break;
				case "FileName":		this.FileName = this.Items[i].Take<string>(); break;
				case "JPNName":			this.JPNName = this.Items[i].Take<string>(); break;
				// Primitives with other names are passed over, and nothing is stored for them.
				default:												break;
			}
		}
		// Returns 0 in every case; it adds no failure code of its own.
		return 0;
	}

	// 배경ID - set,get
	public void SetBackgroundID(int inBackgroundID)
	{
		this.BackgroundID = inBackgroundID;
	}

	public int GetBackgroundID()
	{
		return this.BackgroundID;
	}

	// 상태 - set,get
	public void SetStatus(int inStatus)
	{
		this.Status = inStatus;
	}

	/// <summary>
	/// The table treats 0 as an unused row and skips it.
	/// </summary>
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
