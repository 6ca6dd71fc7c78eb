/*
 * Holds one row of a checkpoint table as seven integer fields. The constructor zeroes every field
 * through Refresh. LinkData then copies values from the base class's Items by matching each
 * primitive's name. Print formats the fields for the log.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Data
{
	public class MST_G2_CP_TableLineData : TableLine
	{

		/// <summary>
		/// Every field is 0 until Refresh or LinkData runs, and it stays 0 when its column is
		/// absent from the primitive list.
		/// </summary>
		int	CheckPointID;
		int	CPGroupID;
		int	SequenceNo;
		int	Status;
		int	ParamCode;
		int	CPRateTypeCode;
		int	AppearanceRate;

		public		MST_G2_CP_TableLineData()
		{
			Refresh();
		}

		/// <summary>
		/// Builds "&gt;&gt; " followed by each field and a trailing comma, in declaration order.
		/// For example, 1,2,3,1,5,6,7 gives "&gt;&gt; 1,2,3,1,5,6,7,". The string is logged and
		/// also returned.
		/// </summary>
		public		string	Print()
		{
			string	s = string.Empty;
	
			s = ">> ";
			s = s + CheckPointID + ",";
			s = s + CPGroupID + ",";
			s = s + SequenceNo + ",";
			s = s + Status + ",";
			s = s + ParamCode + ",";
			s = s + CPRateTypeCode + ",";
			s = s + AppearanceRate + ",";

			UnityEngine.Debug.Log(s);

			return s;
		}

		/// <summary>
		/// Resets all seven fields to 0. The constructor uses it so that a fresh row starts from
		/// known values.
		/// </summary>
		public		void		Refresh()
		{
			CheckPointID = 0;
			CPGroupID = 0;
			SequenceNo = 0;
			Status = 0;
			ParamCode = 0;
			CPRateTypeCode = 0;
			AppearanceRate = 0;
		}	

		/// <summary>
		/// Reads Items[i] at the same index as Primitives[i], so it relies on Items being in
		/// primitive order. A primitive whose name matches no case is skipped, and its field keeps
		/// its previous value. The method returns 0 whatever it reads.
		/// </summary>
		override public		int		LinkData(List<TablePrimitive> Primitives)
		{
			int	i = 0;
			
			for( i = 0 ; i < Primitives.Count;i++)
			{
				switch(Primitives[i].Name)
				{
					case "CheckPointID":
						CheckPointID = Items[i].Take<int>();
						break;
					case "CPGroupID":
						CPGroupID = Items[i].Take<int>();
						break;
					case "SequenceNo":
						SequenceNo = Items[i].Take<int>();
						break;
					case "Status":
						Status = Items[i].Take<int>();
						break;
					case "ParamCode":
						ParamCode = Items[i].Take<int>();
						break;
					case "CPRateTypeCode":
						CPRateTypeCode = Items[i].Take<int>();
						break;
					case "AppearanceRate":
						AppearanceRate = Items[i].Take<int>();
						break;
				}
			}

			return	0;
		}			

		public	void SetCheckPointID(int inCheckPointID)
		{
			CheckPointID = inCheckPointID;
		}

		public	int	GetCheckPointID()
		{
			return	CheckPointID;
		}



		public	void SetCPGroupID(int inCPGroupID)
		{
			CPGroupID = inCPGroupID;
		}

		public	int	GetCPGroupID()
		{
			return	CPGroupID;
		}



		public	void SetSequenceNo(int inSequenceNo)
		{
			SequenceNo = inSequenceNo;
		}

		public	int	GetSequenceNo()
		{
			return	SequenceNo;
		}



		public	void SetStatus(int inStatus)
		{
			Status = inStatus;
		}

		public	int	GetStatus()
		{
			return	Status;
		}



		public	void SetParamCode(int inParamCode)
		{
			ParamCode = inParamCode;
		}

		public	int	GetParamCode()
		{
			return	ParamCode;
		}



		public	void SetCPRateTypeCode(int inCPRateTypeCode)
		{
			CPRateTypeCode = inCPRateTypeCode;
		}

		public	int	GetCPRateTypeCode()
		{
			return	CPRateTypeCode;
		}



		public	void SetAppearanceRate(int inAppearanceRate)
		{
			AppearanceRate = inAppearanceRate;
		}

		public	int	GetAppearanceRate()
		{
			return	AppearanceRate;
		}

	};
}
