using System.Collections.Generic;
using fentaNor;
using UnityEngine;

namespace Data
{
    /// <summary>
    /// One program row. RareFlag is kept as an int, not a bool, so any nonzero value is left for
    /// callers to interpret.
    /// </summary>
    public class MST_G1_Program_TableLineData : TableLine
    {
        private int ProgramID = default;                             //!< 番組ID
        private int Status = default;
        private string ProgramName = default;                        //!< 番組名
        private int RareFlag = default;                              //!< レア番組かどうか

        public MST_G1_Program_TableLineData()
        {
            //constructer
            Refresh();
        }

        /// <summary>
        /// The name is concatenated as-is. A name containing commas makes the log line ambiguous.
        /// </summary>
        public string Print()
        {
            string Str = string.Empty;
            Str = ">> ";
            Str += ProgramID + ",";
            Str += Status + ",";
            Str += ProgramName + ",";
            Str += RareFlag + ",";

            Debug.Log(Str);

            return Str;
        }

        /// <summary>
        /// Sets the name to an empty string rather than null, so Print and GetProgramName never
        /// yield null unless a null is assigned afterwards.
        /// </summary>
        public void Refresh()
        {
            ProgramID = 0;                             //!< 番組ID
            Status = 0;
            ProgramName = string.Empty;                       //!< 番組名
            RareFlag = 0;                              //!< レア番組かどうか
        }

        /// <summary>
        /// Field order follows Primitives, not declaration order. An unmatched name leaves the
        /// default value.
        /// </summary>
        public override int LinkData(List<TablePrimitive> Primitives)
        {
            int i = 0;

            for (i = 0; i < Primitives.Count; i++)
            {
                switch (Primitives[i].Name)
                {
                    case "ProgramID": ProgramID = Items[i].Take<int>(); break;
                    case "Status": Status = Items[i].Take<int>(); break;
                    case "ProgramName": ProgramName = Items[i].Take<string>(); break;
                    case "RareFlag": RareFlag = Items[i].Take<int>(); break;
                    default: break;
                }
            }

            return 0;
        }

        //! 番組ID
        public void SetProgramID(int inProgramID)
        {
            ProgramID = inProgramID;
        }
        //! 番組ID
        public int GetProgramID()
        {
            return ProgramID;
        }
        public void SetStatus(int inStatus)
        {
            Status = inStatus;
        }
        public int GetStatus()
        {
            return Status;
        }
        //! 番組名
        public void SetProgramName(string inProgramName)
        {
            ProgramName = inProgramName;
        }
        //! 番組名
        public string GetProgramName()
        {
            return ProgramName;
        }
        //! レア番組かどうか
        public void SetRareFlag(int inRareFlag)
        {
            RareFlag = inRareFlag;
        }
        //! レア番組かどうか
        public int GetRareFlag()
        {
            return RareFlag;
        }
    }
}
