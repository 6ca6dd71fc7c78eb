/*
 * Holds one achievement row as six integer fields, each with a Set/Get pair. The constructor calls
 * Refresh so every field starts at 0. LinkData copies values from the inherited Items list by
 * matching primitive names, and Print emits the row as a debug line.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Data
{
    public class MST_G1_Achievement_TableLineData : TableLine
    {
        private int ID;
        private int GroupID;
        private int No;
        private int Status;
        private int EvaluationCode;
        private int RewardID;

        public MST_G1_Achievement_TableLineData()
        {
            Refresh();
        }
    
        /// <summary>
        /// Every value, including the last, is followed by a comma, as in '&gt;&gt;
        /// 5,2,1,1,0,300,'. The string is logged and also returned.
        /// </summary>
        public string Print()
        {
            string retString = "";

            retString = ">> ";
            retString += ID + ",";
            retString += GroupID + ",";
            retString += No + ",";
            retString += Status + ",";
            retString += EvaluationCode + ",";
            retString += RewardID + ",";

            Debug.Log(retString);

            return retString;
        }

        public void Refresh()
        {
            ID = 0;
            GroupID = 0;
            No = 0;
            Status = 0;
            EvaluationCode = 0;
            RewardID = 0;
        }

        /// <summary>
        /// Items[i] is read for Primitives[i], so both lists must share one order. Unmatched names
        /// are skipped, and fields without a column keep the 0 set by Refresh. Always returns 0.
        /// </summary>
        public override int LinkData(List<TablePrimitive> Primitives)
        {
            int i;


            for (i = 0; i < Primitives.Count; i++)
            {
                switch (Primitives[i].Name)
                {
	                case "ID" : ID = Items[i].Take<int>();break;

                    case "GroupID": GroupID = Items[i].Take<int>(); break;

                    case "No": No = Items[i].Take<int>(); break;
	                
	                case "Status" : Status = Items[i].Take<int>();break;

                    case "EvaluationCode": EvaluationCode = Items[i].Take<int>(); break;

                    case "RewardID": RewardID = Items[i].Take<int>(); break;
                
                    default: break;
                }
            }
            return 0;
        }
 

        /* Set, Get ... */
        public void		SetID(int inID){ ID = inID; }
        public int		GetID(){return ID;}

        public void     SetGroupID(int inGroupID) { GroupID = inGroupID; }
        public int      GetGroupID() { return GroupID; }

        public void		SetNo(int inNo){ No = inNo; }
        public int		GetNo(){return No;}

        public void		SetStatus(int inStatus){ Status = inStatus; }
        public int		GetStatus(){return Status;}

        public void     SetEvaluationCode(int inEvaluationCode) { EvaluationCode = inEvaluationCode; }
        public int      GetEvaluationCode() { return EvaluationCode; }

        public void		SetRewardID(int inRewardID){ RewardID = inRewardID; }
        public int		GetRewardID(){return RewardID;}
   
    }
}
