/*
 * Holds one row of the league class table: seven integers filled by LinkData, which matches names
 * set up by MST_G2_League_Class_Table.SetupPrimitives. GetWeightedID gives the combined
 * group-and-class key that the table uses to sort and look up rows.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Data
{
	public class MST_G2_League_Class_TableLineData : TableLine
	{

		int	LeagueClassID;
		int	ClassGroupID;
		int	Class;
		int	Status;
		int	ClassStartPoint;
		int	ClassUpRewardID;
		int	LastClassRewardID;

		/// <summary>
		/// This constructor does not call Refresh, but every field is an int, so each one still
		/// starts at 0.
		/// </summary>
		public		MST_G2_League_Class_TableLineData()
		{
		}

		/// <summary>
		/// Unlike the other row types, this one writes no trailing comma. For example, it gives
		/// "&gt;&gt; 11,1,2,1,100,5,0".
		/// </summary>
		public		string	Print()
		{
			string	s = string.Empty;
	
			s = ">> " + LeagueClassID + "," + ClassGroupID + "," + Class + "," + Status + "," + ClassStartPoint + "," + ClassUpRewardID + "," + LastClassRewardID;

			Debug.Log(s);

			return s;
		}

		/// <summary>
		/// Resets all seven fields to 0 so the object can be reused.
		/// </summary>
		public		void		Refresh()
		{
			LeagueClassID = 0;
			ClassGroupID = 0;
			Class = 0;
			Status = 0;
			ClassStartPoint = 0;
			ClassUpRewardID = 0;
			LastClassRewardID = 0;
		}	

		/// <summary>
		/// Reads Items[i] at the same index as Primitives[i]. Unmatched names are skipped, and
		/// their fields keep their previous values. The method always returns 0.
		/// </summary>
		override public		int		LinkData(List<TablePrimitive> Primitives)
		{
			int	i = 0;
			
			for( i = 0 ; i < Primitives.Count;i++)
			{
				switch(Primitives[i].Name)
				{
					case "LeagueClassID":
						LeagueClassID = Items[i].Take<int>();
						break;
					case "ClassGroupID":
						ClassGroupID = Items[i].Take<int>();
						break;
					case "Class":
						// Filled from the primitive named "Class", which the table maps from the
						// sequence_no column.
						Class = Items[i].Take<int>();
						break;
					case "Status":
						Status = Items[i].Take<int>();
						break;
					case "ClassStartPoint":
						ClassStartPoint = Items[i].Take<int>();
						break;
					case "ClassUpRewardID":
						ClassUpRewardID = Items[i].Take<int>();
						break;
					case "LastClassRewardID":
						LastClassRewardID = Items[i].Take<int>();
						break;
				}
			}

			return	0;
		}			

		public	void SetLeagueClassID(int inLeagueClassID)
		{
			LeagueClassID = inLeagueClassID;
		}

		public	int	GetLeagueClassID()
		{
			return	LeagueClassID;
		}



		public	void SetClassGroupID(int inClassGroupID)
		{
			ClassGroupID = inClassGroupID;
		}

		public	int	GetClassGroupID()
		{
			return	ClassGroupID;
		}



		public	void SetClass(int inClass)
		{
			Class = inClass;
		}

		public	int	GetClass()
		{
			return	Class;
		}



		public	void SetStatus(int inStatus)
		{
			Status = inStatus;
		}

		public	int	GetStatus()
		{
			return	Status;
		}



		public	void SetClassStartPoint(int inClassStartPoint)
		{
			ClassStartPoint = inClassStartPoint;
		}

		public	int	GetClassStartPoint()
		{
			return	ClassStartPoint;
		}



		public	void SetClassUpRewardID(int inClassUpRewardID)
		{
			ClassUpRewardID = inClassUpRewardID;
		}

		public	int	GetClassUpRewardID()
		{
			return	ClassUpRewardID;
		}



		public	void SetLastClassRewardID(int inLastClassRewardID)
		{
			LastClassRewardID = inLastClassRewardID;
		}

		public	int	GetLastClassRewardID()
		{
			return	LastClassRewardID;
		}


		/// <summary>
		/// Combines group and class into one sortable key. For example, group 3 and class 12 give
		/// 3012. The key is unique only while Class stays in 0..999: group 1 with class 1000 would
		/// equal group 2 with class 0. It must match MST_G2_League_Class_Table.CreateWeightedID.
		/// </summary>
		public int GetWeightedID()
		{
			return ClassGroupID * 1000 + Class;
		}
	};
}
