using System.Collections.Generic;
using UnityEngine;

namespace Data
{
    /// <summary>
    /// One row of mst_gacha_step.csv, filled by LinkData from the primitive list built in
    /// MST_Gacha_Step_Table.SetupPrimitives.
    /// </summary>
    public class MST_Gacha_Step_TableLineData : TableLine
    {
        private int GachaStepID;
        private int GachaStepGroupID;
        private int SequenceNo;
        private int Status;
        private int StepPrivilegeCode;
        private int StepPrivilegePRM1;
        private int StepPrivilegePRM2;
        private int StepPrivilegePRM3;
        private string AddedFilename;

        /// <summary>
        /// Starts every field at 0 or an empty string so columns absent from the header keep those
        /// values.
        /// </summary>
        public MST_Gacha_Step_TableLineData()
        {
            Refresh();
        }

        /// <summary>
        /// Fields are joined in declaration order with a trailing comma, not in the CSV's column
        /// order.
        /// </summary>
        public string Print()
        {
            string debugStr = string.Empty;

            debugStr = ">> ";
            debugStr = debugStr + GachaStepID + ",";
            debugStr = debugStr + GachaStepGroupID + ",";
            debugStr = debugStr + SequenceNo + ",";
            debugStr = debugStr + Status + ",";
            debugStr = debugStr + StepPrivilegeCode + ",";
            debugStr = debugStr + StepPrivilegePRM1 + ",";
            debugStr = debugStr + StepPrivilegePRM2 + ",";
            debugStr = debugStr + StepPrivilegePRM3 + ",";
            debugStr = debugStr + AddedFilename + ",";

            Debug.Log(debugStr);

            return debugStr;
        }

        /// <summary>
        /// Resets to defaults; a status of 0 here means the row would be treated as inactive by the
        /// table.
        /// </summary>
        public void Refresh()
        {
            GachaStepID = 0;
            GachaStepGroupID = 0;
            SequenceNo = 0;
            Status = 0;
            StepPrivilegeCode = 0;
            StepPrivilegePRM1 = 0;
            StepPrivilegePRM2 = 0;
            StepPrivilegePRM3 = 0;
            AddedFilename = string.Empty;
        }

        /// <summary>
        /// Items is indexed by primitive position, so this relies on the table's primitive list
        /// being built from the same header as the row being read.
        /// </summary>
        public override int LinkData(List<TablePrimitive> Primitives)
        {
            int index = 0;
            for (index = 0; index < Primitives.Count; ++index)
            {
                // The names matched here must equal the names given in SetupPrimitives exactly; a
                // mismatch leaves the field at its default silently.
                switch (Primitives[index].Name)
                {
                    case "GachaStepID":
                        this.GachaStepID = Items[index].Take<int>();
                        break;
                    case "GachaStepGroupID":
                        this.GachaStepGroupID = Items[index].Take<int>();
                        break;
                    case "SequenceNo":
                        this.SequenceNo = Items[index].Take<int>();
                        break;
                    case "Status":
                        this.Status = Items[index].Take<int>();
                        break;
                    case "StepPrivilegeCode":
                        this.StepPrivilegeCode = Items[index].Take<int>();
                        break;
                    case "StepPrivilegePRM1":
                        this.StepPrivilegePRM1 = Items[index].Take<int>();
                        break;
                    case "StepPrivilegePRM2":
                        this.StepPrivilegePRM2 = Items[index].Take<int>();
                        break;
                    case "StepPrivilegePRM3":
                        this.StepPrivilegePRM3 = Items[index].Take<int>();
                        break;
                    case "AddedFilename":
                        this.AddedFilename = Items[index].Take<string>();
                        break;
                    default: break;
                }
            }
            // Always returns 0; the short-row failure checked by the table comes from
            // ParseLineAndLinkData, not from here.
            return 0;
        }


        public void SetGachaStepID(int inGachaStepID){	 GachaStepID = inGachaStepID; }
        public int GetGachaStepID(){	 return GachaStepID; }

        public void SetGachaStepGroupID(int inGachaStepGroupID){	 GachaStepGroupID = inGachaStepGroupID; }
        public int GetGachaStepGroupID(){	 return GachaStepGroupID; }

        public void SetSequenceNo(int inSequenceNo){	 SequenceNo = inSequenceNo; }
        public int GetSequenceNo(){	 return SequenceNo; }

        public void SetStatus(int inStatus){	 Status = inStatus; }
        public int GetStatus(){	 return Status; }

        public void SetStepPrivilegeCode(int inStepPrivilegeCode){	 StepPrivilegeCode = inStepPrivilegeCode; }
        public int GetStepPrivilegeCode(){	 return StepPrivilegeCode; }

        public void SetStepPrivilegePRM1(int inStepPrivilegePRM1){	 StepPrivilegePRM1 = inStepPrivilegePRM1; }
        public int GetStepPrivilegePRM1(){	 return StepPrivilegePRM1; }

        public void SetStepPrivilegePRM2(int inStepPrivilegePRM2){	 StepPrivilegePRM2 = inStepPrivilegePRM2; }
        public int GetStepPrivilegePRM2(){	 return StepPrivilegePRM2; }

        public void SetStepPrivilegePRM3(int inStepPrivilegePRM3){	 StepPrivilegePRM3 = inStepPrivilegePRM3; }
        public int GetStepPrivilegePRM3(){	 return StepPrivilegePRM3; }

        public void SetAddedFilename(string inAddedFilename){	 AddedFilename = inAddedFilename; }
        public string GetAddedFilename(){	 return AddedFilename; }

    }
}
