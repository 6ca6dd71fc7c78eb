using System.Collections.Generic;
using UnityEngine;


namespace Data
{
    /// <summary>
    /// One row of mst_gacha.csv; all numeric columns are read as int and AddedFileName as a string.
    /// </summary>
    public class MST_Gacha_TableLineData : TableLine
    {
        private int GachaID;
        private int GachaTitleID;
        private int SequenceNo;
        private int Status;
        private int CostTypeCode;
        private int CostID;
        private int CostCount;
        private int ReturnCount;
        private int GachaStepGroupID;
        private int LimitCount;
        private int TodayLimitCount;
        private int FixedGachaReturnGroupID;
        private string AddedFileName;

        /// <summary>
        /// Fields missing from the CSV header keep the 0 and empty-string defaults set here.
        /// </summary>
        public MST_Gacha_TableLineData()
        {
            Refresh();
        }

        /// <summary>
        /// Output follows field declaration order and ends with a comma.
        /// </summary>
        public string Print()
        {
            string debugStr = string.Empty;

            debugStr = ">> ";
            debugStr = debugStr + GachaID + ",";
            debugStr = debugStr + GachaTitleID + ",";
            debugStr = debugStr + SequenceNo + ",";
            debugStr = debugStr + Status + ",";
            debugStr = debugStr + CostTypeCode + ",";
            debugStr = debugStr + CostID + ",";
            debugStr = debugStr + CostCount + ",";
            debugStr = debugStr + ReturnCount + ",";
            debugStr = debugStr + GachaStepGroupID + ",";
            debugStr = debugStr + LimitCount + ",";
            debugStr = debugStr + TodayLimitCount + ",";
            debugStr = debugStr + FixedGachaReturnGroupID + ",";
            debugStr = debugStr + AddedFileName + ",";

            Debug.Log(debugStr);

            return debugStr;
        }

        /// <summary>
        /// Status returns to 0, which the table treats as an inactive row.
        /// </summary>
        public void Refresh()
        {
            GachaID = 0;
            GachaTitleID = 0;
            SequenceNo = 0;
            Status = 0;
            CostTypeCode = 0;
            CostID = 0;
            CostCount = 0;
            ReturnCount = 0;
            GachaStepGroupID = 0;
            LimitCount = 0;
            TodayLimitCount = 0;
            FixedGachaReturnGroupID = 0;
            AddedFileName = string.Empty;
        }

        /// <summary>
        /// Reads Items by the same index as Primitives, so both must come from the same header.
        /// </summary>
        public override int LinkData(List<TablePrimitive> Primitives)
        {

            int index = 0;
            for (index = 0; index < Primitives.Count; ++index)
            {

                // Case labels must match the primitive names in MST_Gacha_Table.SetupPrimitives
                // exactly, or the field stays at its default.
                switch (Primitives[index].Name)
                {
                    case "GachaID":
                        GachaID = Items[index].Take<int>();
                        break;
                    case "GachaTitleID":
                        GachaTitleID = Items[index].Take<int>();
                        break;
                    case "SequenceNo":
                        SequenceNo = Items[index].Take<int>();
                        break;
                    case "Status":
                        Status = Items[index].Take<int>();
                        break;
                    case "CostTypeCode":
                        CostTypeCode = Items[index].Take<int>();
                        break;
                    case "CostID":
                        CostID = Items[index].Take<int>();
                        break;
                    case "CostCount":
                        CostCount = Items[index].Take<int>();
                        break;
                    case "ReturnCount":
                        ReturnCount = Items[index].Take<int>();
                        break;
                    case "GachaStepGroupID":
                        GachaStepGroupID = Items[index].Take<int>();
                        break;
                    case "LimitCount":
                        LimitCount = Items[index].Take<int>();
                        break;
                    // Fed by the todays_limit_count column.
                    case "TodayLimitCount":
                        TodayLimitCount = Items[index].Take<int>();
                        break;
                    // Fed by the fixed_gacha_r_group_id column.
                    case "FixedGachaReturnGroupID":
                        FixedGachaReturnGroupID = Items[index].Take<int>();
                        break;
                    case "AddedFileName":
                        AddedFileName = Items[index].Take<string>();
                        break;
                    default: break;
                }
            }
            // Always 0; failure is reported by ParseLineAndLinkData.
            return 0;
        }

        public void SetGachaID(int inGachaID)
        {
            GachaID = inGachaID;
        }

        public int GetGachaID()
        {
            return GachaID;
        }

        public void SetGachaTitleID(int inGachaTitleID)
        {
            GachaTitleID = inGachaTitleID;
        }

        public int GetGachaTitleID()
        {
            return GachaTitleID;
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

        public void SetCostTypeCode(int inCostTypeCode)
        {
            CostTypeCode = inCostTypeCode;
        }

        public int GetCostTypeCode()
        {
            return CostTypeCode;
        }

        public void SetCostID(int inCostID)
        {
            CostID = inCostID;
        }

        public int GetCostID()
        {
            return CostID;
        }

        public void SetCostCount(int inCostCount)
        {
            CostCount = inCostCount;
        }

        public int GetCostCount()
        {
            return CostCount;
        }

        public void SetReturnCount(int inReturnCount)
        {
            ReturnCount = inReturnCount;
        }

        public int GetReturnCount()
        {
            return ReturnCount;
        }

        public void SetGachaStepGroupID(int inGachaStepGroupID)
        {
            GachaStepGroupID = inGachaStepGroupID;
        }

        public int GetGachaStepGroupID()
        {
            return GachaStepGroupID;
        }

        public void SetLimitCount(int inLimitCount)
        {
            LimitCount = inLimitCount;
        }

        public int GetLimitCount()
        {
            return LimitCount;
        }

        public void SetTodayLimitCount(int inTodayLimitCount)
        {
            TodayLimitCount = inTodayLimitCount;
        }

        public int GetTodayLimitCount()
        {
            return TodayLimitCount;
        }

        public void SetFixedGachaReturnGroupID(int inFixedGachaReturnGroupID)
        {
            FixedGachaReturnGroupID = inFixedGachaReturnGroupID;
        }

        public int GetFixedGachaReturnGroupID()
        {
            return FixedGachaReturnGroupID;
        }

        public void SetAddedFileName(string inAddedFileName)
        {
            AddedFileName = inAddedFileName;
        }

        public string GetAddedFileName()
        {
            return AddedFileName;
        }

    }
}
