/*
 * Holds one row of the stage table: IDs, status, open and close times and text as strings, plus
 * integer reward and cost values. LinkData fills the fields by matching the names set in
 * MST_G3_Stage_Table.SetupPrimitives. The constructor first resets every field through Refresh.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Data
{
	public class MST_G3_Stage_TableLineData : TableLine
	{
		/// <summary>
		/// The dictionary key in MST_G3_Stage_Table. It stays 0 if the header lacks row_id.
		/// </summary>
		int	StageID;
		/// <summary>
		/// Only rows where this is nonzero are kept by the table.
		/// </summary>
		int	Status;
		/// <summary>
		/// Both time fields hold the raw column text. They are empty until LinkData sets them, and
		/// nothing here parses them.
		/// </summary>
		string	OpenedTime;
		string	ClosedTime;
		/// <summary>
		/// Read from key_scenario_id and key_story_no as plain integers.
		/// </summary>
		int	KeyScenarioID;
		int	KeyStoryNo;
		/// <summary>
		/// Filled from the stage_name and stage_desc columns.
		/// </summary>
		string	StageName;
		string	StageDescription;
		/// <summary>
		/// Read from the required_minutes column.
		/// </summary>
		int	RequiredMinutes;
		int	RankExpUp;
		/// <summary>
		/// Read from the money1_up_min and money1_up_max columns. The values are stored as given,
		/// and neither is checked against the other.
		/// </summary>
		int	Money1UpMin;
		int	Money1UpMax;
		int	CardLevelExpUp;
		int	IntimacyUp;
		/// <summary>
		/// Read from the result_drop_id and result_drop_drawing_count columns.
		/// </summary>
		int	ResultDropID;
		int	ResultDropDrawingCount;

		public		MST_G3_Stage_TableLineData()
		{
			Refresh();
		}

		/// <summary>
		/// Writes all sixteen fields in declaration order, each followed by a comma. Text fields
		/// are written as-is, so a comma inside a name or description makes the logged line
		/// ambiguous. The string is logged and returned.
		/// </summary>
		public		string	Print()
		{
			string	s = string.Empty;
	
			s = ">> ";
			s = s + StageID + ",";
			s = s + Status + ",";
			s = s + OpenedTime + ",";
			s = s + ClosedTime + ",";
			s = s + KeyScenarioID + ",";
			s = s + KeyStoryNo + ",";
			s = s + StageName + ",";
			s = s + StageDescription + ",";
			s = s + RequiredMinutes + ",";
			s = s + RankExpUp + ",";
			s = s + Money1UpMin + ",";
			s = s + Money1UpMax + ",";
			s = s + CardLevelExpUp + ",";
			s = s + IntimacyUp + ",";
			s = s + ResultDropID + ",";
			s = s + ResultDropDrawingCount + ",";

			Debug.Log(s);

			return s;
		}

		/// <summary>
		/// Sets integers to 0 and strings to empty rather than null, so a column missing from the
		/// header leaves a usable default.
		/// </summary>
		public		void		Refresh()
		{
			StageID = 0;
			Status = 0;
			OpenedTime = string.Empty;
			ClosedTime = string.Empty;
			KeyScenarioID = 0;
			KeyStoryNo = 0;
			StageName = string.Empty;
			StageDescription = string.Empty;
			RequiredMinutes = 0;
			RankExpUp = 0;
			Money1UpMin = 0;
			Money1UpMax = 0;
			CardLevelExpUp = 0;
			IntimacyUp = 0;
			ResultDropID = 0;
			ResultDropDrawingCount = 0;
		}	

		/// <summary>
		/// Reads Items[i] at the same index as Primitives[i], so Items must follow primitive order.
		/// Text fields use Take&lt;string&gt; and the rest use Take&lt;int&gt;. A name without a
		/// case is skipped, leaving its field unchanged. The method always returns 0.
		/// </summary>
		override public		int		LinkData(List<TablePrimitive> Primitives)
		{
			int	i = 0;
			
			for( i = 0 ; i < Primitives.Count;i++)
			{
				switch(Primitives[i].Name)
				{
					case "StageID":
						StageID = Items[i].Take<int>();
						break;
					case "Status":
						Status = Items[i].Take<int>();
						break;
					case "OpenedTime":
						// The time string is kept exactly as taken from the column.
						OpenedTime = Items[i].Take<string>();
						break;
					case "ClosedTime":
						ClosedTime = Items[i].Take<string>();
						break;
					case "KeyScenarioID":
						KeyScenarioID = Items[i].Take<int>();
						break;
					case "KeyStoryNo":
						KeyStoryNo = Items[i].Take<int>();
						break;
					case "StageName":
						StageName = Items[i].Take<string>();
						break;
					case "StageDescription":
						StageDescription = Items[i].Take<string>();
						break;
					case "RequiredMinutes":
						RequiredMinutes = Items[i].Take<int>();
						break;
					case "RankExpUp":
						RankExpUp = Items[i].Take<int>();
						break;
					case "Money1UpMin":
						// The min and max columns are copied independently, so their relation
						// depends only on the CSV.
						Money1UpMin = Items[i].Take<int>();
						break;
					case "Money1UpMax":
						Money1UpMax = Items[i].Take<int>();
						break;
					case "CardLevelExpUp":
						CardLevelExpUp = Items[i].Take<int>();
						break;
					case "IntimacyUp":
						IntimacyUp = Items[i].Take<int>();
						break;
					case "ResultDropID":
						ResultDropID = Items[i].Take<int>();
						break;
					case "ResultDropDrawingCount":
						ResultDropDrawingCount = Items[i].Take<int>();
						break;
				}
			}

			return	0;
		}			

		/// <summary>
		/// Changing the ID on a row already in the table's dictionary does not move its dictionary
		/// key.
		/// </summary>
		public	void SetStageID(int inStageID)
		{
			StageID = inStageID;
		}

		public	int	GetStageID()
		{
			return	StageID;
		}



		/// <summary>
		/// Setting Status here has no effect on whether the table keeps the row, because that check
		/// happens only during ParseAllLines.
		/// </summary>
		public	void SetStatus(int inStatus)
		{
			Status = inStatus;
		}

		public	int	GetStatus()
		{
			return	Status;
		}



		public	void SetOpenedTime(string inOpenedTime)
		{
			OpenedTime = inOpenedTime;
		}

		public	string	GetOpenedTime()
		{
			return	OpenedTime;
		}



		public	void SetClosedTime(string inClosedTime)
		{
			ClosedTime = inClosedTime;
		}

		public	string	GetClosedTime()
		{
			return	ClosedTime;
		}



		public	void SetKeyScenarioID(int inKeyScenarioID)
		{
			KeyScenarioID = inKeyScenarioID;
		}

		public	int	GetKeyScenarioID()
		{
			return	KeyScenarioID;
		}



		public	void SetKeyStoryNo(int inKeyStoryNo)
		{
			KeyStoryNo = inKeyStoryNo;
		}

		public	int	GetKeyStoryNo()
		{
			return	KeyStoryNo;
		}



		public	void SetStageName(string inStageName)
		{
			StageName = inStageName;
		}

		public	string	GetStageName()
		{
			return	StageName;
		}



		public	void SetStageDescription(string inStageDescription)
		{
			StageDescription = inStageDescription;
		}

		public	string	GetStageDescription()
		{
			return	StageDescription;
		}



		public	void SetRequiredMinutes(int inRequiredMinutes)
		{
			RequiredMinutes = inRequiredMinutes;
		}

		public	int	GetRequiredMinutes()
		{
			return	RequiredMinutes;
		}



		public	void SetRankExpUp(int inRankExpUp)
		{
			RankExpUp = inRankExpUp;
		}

		public	int	GetRankExpUp()
		{
			return	RankExpUp;
		}



		public	void SetMoney1UpMin(int inMoney1UpMin)
		{
			Money1UpMin = inMoney1UpMin;
		}

		public	int	GetMoney1UpMin()
		{
			return	Money1UpMin;
		}



		public	void SetMoney1UpMax(int inMoney1UpMax)
		{
			Money1UpMax = inMoney1UpMax;
		}

		public	int	GetMoney1UpMax()
		{
			return	Money1UpMax;
		}



		public	void SetCardLevelExpUp(int inCardLevelExpUp)
		{
			CardLevelExpUp = inCardLevelExpUp;
		}

		public	int	GetCardLevelExpUp()
		{
			return	CardLevelExpUp;
		}



		public	void SetIntimacyUp(int inIntimacyUp)
		{
			IntimacyUp = inIntimacyUp;
		}

		public	int	GetIntimacyUp()
		{
			return	IntimacyUp;
		}



		public	void SetResultDropID(int inResultDropID)
		{
			ResultDropID = inResultDropID;
		}

		public	int	GetResultDropID()
		{
			return	ResultDropID;
		}



		public	void SetResultDropDrawingCount(int inResultDropDrawingCount)
		{
			ResultDropDrawingCount = inResultDropDrawingCount;
		}

		public	int	GetResultDropDrawingCount()
		{
			return	ResultDropDrawingCount;
		}

	};
}
