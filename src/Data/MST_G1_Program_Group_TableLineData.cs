using System.Collections.Generic;
using fentaNor;
using UnityEngine;

namespace Data
{
    /// <summary>
    /// One stage-to-program offer row. It links a StageID to a ProgramID with a SequenceNo and
    /// AppearanceRate.
    /// </summary>
    public class MST_G1_Program_Group_TableLineData : TableLine
    {

        private int ProgramGroupID = default;                        //!< ID
        private int StageID = default;                               //!< ID
        private int SequenceNo = default;
        private int Status = default;
        private int ProgramID = default;                             //!< ID
        private int AppearanceRate = default;

        public MST_G1_Program_Group_TableLineData()
        {
            Refresh();
        }

        /// <summary>
        /// Logs and returns the fields in declaration order, each followed by a comma.
        /// </summary>
        public string Print()
        {
            string Str = string.Empty;
            Str = ">> ";
            Str += ProgramGroupID + ",";
            Str += StageID + ",";
            Str += SequenceNo + ",";
            Str += Status + ",";
            Str += ProgramID + ",";
            Str += AppearanceRate + ",";

            Debug.Log(Str);

            return Str;
        }

        /// <summary>
        /// Zeroes every field, Status included, so a fresh row counts as a Status 0 row until
        /// LinkData sets it.
        /// </summary>
        public void Refresh()
        {
            ProgramGroupID = 0;                        //!< ID
            StageID = 0;                               //!< ID
            SequenceNo = 0;
            Status = 0;
            ProgramID = 0;                             //!< ID
            AppearanceRate = 0;
        }

        /// <summary>
        /// Primitive index i must line up with Items index i. Names must equal those set up by the
        /// table's SetupPrimitives, or the field silently stays 0.
        /// </summary>
        public override int LinkData(List<TablePrimitive> Primitives)
        {
            int i = 0;

            for (i = 0; i < Primitives.Count; i++)
            {
                switch (Primitives[i].Name)
                {
                    case "ProgramGroupID": ProgramGroupID = Items[i].Take<int>(); break;
                    case "StageID": StageID = Items[i].Take<int>(); break;
                    case "SequenceNo": SequenceNo = Items[i].Take<int>(); break;
                    case "Status": Status = Items[i].Take<int>(); break;
                    case "ProgramID": ProgramID = Items[i].Take<int>(); break;
                    case "AppearanceRate": AppearanceRate = Items[i].Take<int>(); break;
                    default: break;
                }
            }

            return 0;
        }

        //! ID
        public void SetProgramGroupID(int inProgramGroupID)
        {
            ProgramGroupID = inProgramGroupID;
        }
        //! ID
        public int GetProgramGroupID()
        {
            return ProgramGroupID;
        }
        //! ID
        public void SetStageID(int inStageID)
        {
            StageID = inStageID;
        }
        //! ID
        public int GetStageID()
        {
            return StageID;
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
        //! ID
        public void SetProgramID(int inProgramID)
        {
            ProgramID = inProgramID;
        }
        //! ID
        public int GetProgramID()
        {
            return ProgramID;
        }
        public void SetAppearanceRate(int inAppearanceRate)
        {
            AppearanceRate = inAppearanceRate;
        }
        public int GetAppearanceRate()
        {
            return AppearanceRate;
        }
    }
}
