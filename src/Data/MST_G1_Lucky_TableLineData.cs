using Data;
using System.Collections.Generic;
using fentaNor;
using UnityEngine;

namespace Data
{
    /// <summary>
    /// One parsed row of the lucky-draw CSV. Fields are filled by LinkData from primitives whose
    /// names must match the case labels exactly. No table class for this file appears alongside it,
    /// so the header-to-name mapping lives elsewhere.
    /// </summary>
    public class MST_G1_Lucky_TableLineData : TableLine
    {
        private int LuckyID = default;
        private int LuckyGroupID = default;
        private int SequenceNo = default;
        private int Status = default;
        private int OccurRate = default;
        private int SuccessRate = default;
        private int CostTypeCode = default;
        private int CostCount = default;
        private int SPCostCount = default;
        private int ReturnTypeCode = default;
        private int ReturnID = default;
        private int ReturnCount = default;
        private int FailureReturnID = default;
        
        public MST_G1_Lucky_TableLineData()
        {
            Refresh();
        }

        /// <summary>
        /// Builds a comma-joined dump prefixed with "&gt;&gt; " and logs it. The trailing comma
        /// after the last field is intentional padding, not an empty column.
        /// </summary>
        public string Print()
        {
            string Str = string.Empty;
            Str = ">> ";
            Str += LuckyID + ",";
            Str += LuckyGroupID + ",";
            Str += SequenceNo + ",";
            Str += Status + ",";
            Str += OccurRate + ",";
            Str += SuccessRate + ",";
            Str += CostTypeCode + ",";
            Str += CostCount + ",";
            Str += SPCostCount + ",";
            Str += ReturnTypeCode + ",";
            Str += ReturnID + ",";
            Str += ReturnCount + ",";
            Str += FailureReturnID + ",";

            Debug.Log(Str);

            return Str;
        }

        /// <summary>
        /// Resets fields to zero. Status is not cleared here, unlike the other line classes, so a
        /// reused instance keeps its previous Status.
        /// </summary>
        public void Refresh()
        {
            LuckyID = 0;
            LuckyGroupID = 0;
            SequenceNo = 0;
            OccurRate = 0;
            SuccessRate = 0;
            CostTypeCode = 0;
            CostCount = 0;
            SPCostCount = 0;
            ReturnTypeCode = 0;
            ReturnID = 0;
            ReturnCount = 0;
            FailureReturnID = 0;
        }

        /// <summary>
        /// Primitives and Items are matched by index i, so the header order set up by the table
        /// must match the item order produced when the line was parsed. Unknown names are ignored.
        /// It always returns 0.
        /// </summary>
        public override int LinkData(List<TablePrimitive> Primitives)
        {
            int i = 0;

            for (i = 0; i < Primitives.Count; i++)
            {
                switch (Primitives[i].Name)
                {
                    // Take<int> is used for every field. If a CSV column holds text, the
                    // conversion behaviour is whatever Take does for that type.
                    case "LuckyID": LuckyID = Items[i].Take<int>(); break;
                    case "LuckyGroupID": LuckyGroupID = Items[i].Take<int>(); break;
                    case "SequenceNo": SequenceNo = Items[i].Take<int>(); break;
                    case "Status": Status = Items[i].Take<int>(); break;
                    case "OccurRate": OccurRate = Items[i].Take<int>(); break;
                    case "SuccessRate": SuccessRate = Items[i].Take<int>(); break;
                    case "CostTypeCode": CostTypeCode = Items[i].Take<int>(); break;
                    case "CostCount": CostCount = Items[i].Take<int>(); break;
                    case "SPCostCount": SPCostCount = Items[i].Take<int>(); break;
                    case "ReturnTypeCode": ReturnTypeCode = Items[i].Take<int>(); break;
                    case "ReturnID": ReturnID = Items[i].Take<int>(); break;
                    case "ReturnCount": ReturnCount = Items[i].Take<int>(); break;
                    case "FailureReturnID": FailureReturnID = Items[i].Take<int>(); break;
                    default: break;
                }
            }

            return 0;
        }

        public void SetLuckyID(int inLuckyID)
        {
            LuckyID = inLuckyID;
        }
        public int GetLuckyID()
        {
            return LuckyID;
        }
        public void SetLuckyGroupID(int inLuckyGroupID)
        {
            LuckyGroupID = inLuckyGroupID;
        }
        public int GetLuckyGroupID()
        {
            return LuckyGroupID;
        }
        public void SetSequenceNo(int inSequenceNo)
        {
            SequenceNo = inSequenceNo;
        }
        public int GetSequenceNo()
        {
            return SequenceNo;
        }
        public void SetStatus(int inStatus)
        {
            Status = inStatus;
        }
        public int GetStatus()
        {
            return Status;
        }
        public void SetOccurRate(int inOccurRate)
        {
            OccurRate = inOccurRate;
        }
        public int GetOccurRate()
        {
            return OccurRate;
        }
        public void SetSuccessRate(int inSuccessRate)
        {
            SuccessRate = inSuccessRate;
        }
        public int GetSuccessRate()
        {
            return SuccessRate;
        }
        public void SetCostTypeCode(int inCostTypeCode)
        {
            CostTypeCode = inCostTypeCode;
        }
        public int GetCostTypeCode()
        {
            return CostTypeCode;
        }
        public void SetCostCount(int inCostCount)
        {
            CostCount = inCostCount;
        }
        public int GetCostCount()
        {
            return CostCount;
        }
        //! SP
        public void SetSPCostCount(int inSPCostCount)
        {
            SPCostCount = inSPCostCount;
        }
        public int GetSPCostCount()
        {
            return SPCostCount;
        }
        public void SetReturnTypeCode(int inReturnTypeCode)
        {
            ReturnTypeCode = inReturnTypeCode;
        }
        public int GetReturnTypeCode()
        {
            return ReturnTypeCode;
        }
        public void SetReturnID(int inReturnID)
        {
            ReturnID = inReturnID;
        }
        public int GetReturnID()
        {
            return ReturnID;
        }
        public void SetReturnCount(int inReturnCount)
        {
            ReturnCount = inReturnCount;
        }
        public int GetReturnCount()
        {
            return ReturnCount;
        }
        public void SetFailureReturnID(int inFailureReturnID)
        {
            FailureReturnID = inFailureReturnID;
        }
        public int GetFailureReturnID()
        {
            return FailureReturnID;
        }
    }
}
