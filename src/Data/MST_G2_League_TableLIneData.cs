/*
 * Holds one row of the league table: ID, status, open and close times as raw strings, a name, a
 * class group and a link to another league ID. LinkData fills the fields by matching the names
 * that MST_G2_League_Table.SetupPrimitives assigns. The constructor first resets every field
 * through Refresh.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Data
{
	public class MST_G2_League_TableLineData : TableLine
	{
		int	LeagueID;
		int	Status;
		/// <summary>
		/// These initializers are overwritten by Refresh in the constructor. LeagueName has no
		/// initializer but also ends up empty.
		/// </summary>
		string	OpenedTime = string.Empty;
		string	ClosedTime = string.Empty;
		string	LeagueName;
		/// <summary>
		/// Used as a group ID in MST_G2_League_Class_Table lookups.
		/// </summary>
		int	ClassGroupID;
		int	LastLeagueID;


		public		MST_G2_League_TableLineData()
		{
			Refresh();
		}

		/// <summary>
		/// Writes each field in declaration order with a trailing comma, logs the string and
		/// returns it. An empty name shows as two commas in a row.
		/// </summary>
		public		string	Print()
		{
			string	s = string.Empty;
	
			 s= ">> ";
			s = s + LeagueID + ",";
			s = s + Status + ",";
			s = s + OpenedTime + ",";
			s = s + ClosedTime + ",";
			s = s + LeagueName + ",";
			s = s + ClassGroupID + ",";
			s = s + LastLeagueID + ",";

			Debug.Log(s);

			return s;
		}

		/// <summary>
		/// Strings reset to empty rather than null, so Print and callers see "" for missing text
		/// columns.
		/// </summary>
		public		void		Refresh()
		{
			LeagueID = 0;
			Status = 0;
			OpenedTime = string.Empty;
			ClosedTime = string.Empty;
			LeagueName = string.Empty;
			ClassGroupID = 0;
			LastLeagueID = 0;
		}	

		/// <summary>
		/// Reads Items[i] at the same index as Primitives[i]. int fields use Take&lt;int&gt;, and
		/// the time and name fields use Take&lt;string&gt;. Unmatched names are skipped, and the
		/// method always returns 0.
		/// </summary>
		override public		int		LinkData(List<TablePrimitive> Primitives)
		{
			int	i = 0;
			
			for( i = 0 ; i < Primitives.Count;i++)
			{
				switch(Primitives[i].Name)
				{
					case "LeagueID":
						LeagueID = Items[i].Take<int>();
						break;
					case "Status":
						Status = Items[i].Take<int>();
						break;
					case "OpenedTime":
						// The time is stored exactly as taken. Any date parsing is left to
						// callers.
						OpenedTime = Items[i].Take<string>();
						break;
					case "ClosedTime":
						ClosedTime = Items[i].Take<string>();
						break;
					case "LeagueName":
						LeagueName = Items[i].Take<string>();
						break;
					case "ClassGroupID":
						ClassGroupID = Items[i].Take<int>();
						break;
					case "LastLeagueID":
						LastLeagueID = Items[i].Take<int>();
						break;
				}
			}

			return	0;
		}			

		public	void SetLeagueID(int inLeagueID)
		{
			LeagueID = inLeagueID;
		}

		public	int	GetLeagueID()
		{
			return	LeagueID;
		}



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



		public	void SetLeagueName(string inLeagueName)
		{
			LeagueName = inLeagueName;
		}

		public	string	GetLeagueName()
		{
			return	LeagueName;
		}



		public	void SetClassGroupID(int inClassGroupID)
		{
			ClassGroupID = inClassGroupID;
		}

		public	int	GetClassGroupID()
		{
			return	ClassGroupID;
		}



		public	void SetLastLeagueID(int inLastLeagueID)
		{
			LastLeagueID = inLastLeagueID;
		}

		public	int	GetLastLeagueID()
		{
			return	LastLeagueID;
		}

	};
}
