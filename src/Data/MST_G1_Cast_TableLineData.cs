/*
 * Holds one cast row: integer IDs, a status, an appearance rate, a rare flag and three parameter
 * bonuses, plus a name, three display texts and a background file name. LinkData fills these
 * fields from the inherited Items list by matching the primitive names built by
 * MST_G1_Cast_Table.SetupPrimitives. Print renders them as a debug line. The constructor runs
 * Refresh, which resets only some of the fields.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Data
{
    public class MST_G1_Cast_TableLineData : TableLine
    {
        private int CastID;
        private int ProgramID;
        private int SequenceNo;
        /// <summary>
        /// Status stays 0 after construction unless LinkData sets it. The table discards rows whose
        /// Status is 0.
        /// </summary>
        private int Status;
        private string CastName;
        private int AppearanceRate;
        private int RareFlag;
        private int Param1PlusUp;
        private int Param2PlusUp;
        private int Param3PlusUp;
        /// <summary>
        /// Refresh does not touch the three display texts or BgFileName, so they stay null until a
        /// matching column is linked.
        /// </summary>
        private string CastDisplayText1;
        private string CastDisplayText2;
        private string CastDisplayText3;
        private string BgFileName;

        public MST_G1_Cast_TableLineData()
        {
            Refresh();
        }

        /// <summary>
        /// Joins all fourteen fields in declaration order, each followed by a comma, then logs and
        /// returns the line. Null strings appear as empty text.
        /// </summary>
        public string Print()
        {
            string retString = "";

            retString = ">> ";
            retString += CastID + ",";
            retString += ProgramID + ",";
            retString += SequenceNo + ",";
            retString += Status + ",";
            retString += CastName + ",";
            retString += AppearanceRate + ",";
            retString += RareFlag + ",";
            retString += Param1PlusUp + ",";
            retString += Param2PlusUp + ",";
            retString += Param3PlusUp + ",";
            retString += CastDisplayText1 + ",";
            retString += CastDisplayText2 + ",";
            retString += CastDisplayText3 + ",";
            retString += BgFileName + ",";

            Debug.Log(retString);

            return retString;
        }

        /// <summary>
        /// Resets the IDs, sequence number, name, rate, rare flag and parameter bonuses. Status,
        /// the display texts and BgFileName keep their current values, so a reused instance carries
        /// them over.
        /// </summary>
        public void Refresh()
        {
            CastID = 0;
            ProgramID = 0;
            SequenceNo = 0;
            CastName = "";
            AppearanceRate = 0;
            RareFlag = 0;
            Param1PlusUp = 0;
            Param2PlusUp = 0;
            Param3PlusUp = 0;
        }

        /// <summary>
        /// Pairs Items[i] with Primitives[i] and converts each item by the field's type: int for
        /// numeric columns, string for the name, texts and file name. With primitives [CastID,
        /// CastName], Items[0] feeds CastID and Items[1] feeds CastName.
        /// </summary>
        public override int LinkData(List<TablePrimitive> Primitives)
        {
            int i;


            for (i = 0; i < Primitives.Count; i++)
            {
                switch (Primitives[i].Name)
                {
                    case "CastID": CastID = Items[i].Take<int>(); break;

                    case "ProgramID": ProgramID = Items[i].Take<int>(); break;

                    case "SequenceNo": SequenceNo = Items[i].Take<int>(); break;

                    case "Status": Status = Items[i].Take<int>(); break;

                    case "CastName": CastName = Items[i].Take<string>(); break;

                    case "AppearanceRate": AppearanceRate = Items[i].Take<int>(); break;

                    case "RareFlag": RareFlag = Items[i].Take<int>(); break;

                    case "Param1PlusUp": Param1PlusUp = Items[i].Take<int>(); break;

                    case "Param2PlusUp": Param2PlusUp = Items[i].Take<int>(); break;

                    case "Param3PlusUp": Param3PlusUp = Items[i].Take<int>(); break;

                    case "CastDisplayText1": CastDisplayText1 = Items[i].Take<string>(); break;

                    case "CastDisplayText2": CastDisplayText2 = Items[i].Take<string>(); break;

                    case "CastDisplayText3": CastDisplayText3 = Items[i].Take<string>(); break;

                    case "BgFileName": BgFileName = Items[i].Take<string>(); break;

                    default: break;
                }
            }
            // Always returns 0. Names not in the switch are skipped.
            return 0;
        }

        /* Set, Get ... */
        public void SetCastID(int inCastID) { CastID = inCastID; }
        /// <summary>
        /// These setters store values as given, with no range checks, and a later LinkData or
        /// Refresh overwrites them.
        /// </summary>
        public int GetCastID() { return CastID; }

        public void SetProgramID(int inProgramID) { ProgramID = inProgramID; }
        public int GetProgramID() { return ProgramID; }

        public void SetSequenceNo(int inSequenceNo) { SequenceNo = inSequenceNo; }
        public int GetSequenceNo() { return SequenceNo; }

        public void SetStatus(int inStatus) { Status = inStatus; }
        public int GetStatus() { return Status; }

        public void SetCastName(string inCastName) { CastName = inCastName; }
        public string GetCastName() { return CastName; }

        public void SetAppearanceRate(int inAppearanceRate) { AppearanceRate = inAppearanceRate; }
        public int GetAppearanceRate() { return AppearanceRate; }

        public void SetRareFlag(int inRareFlag) { RareFlag = inRareFlag; }
        public int GetRareFlag() { return RareFlag; }

        public void SetParam1PlusUp(int inParam1PlusUp) { Param1PlusUp = inParam1PlusUp; }
        public int GetParam1PlusUp() { return Param1PlusUp; }

        public void SetParam2PlusUp(int inParam2PlusUp) { Param2PlusUp = inParam2PlusUp; }
        public int GetParam2PlusUp() { return Param2PlusUp; }

        public void SetParam3PlusUp(int inParam3PlusUp) { Param3PlusUp = inParam3PlusUp; }
        public int GetParam3PlusUp() { return Param3PlusUp; }

        public void SetCastDisplayText1(string inCastDisplayText1) { CastDisplayText1 = inCastDisplayText1; }
        public string GetCastDisplayText1() { return CastDisplayText1; }

        public void SetCastDisplayText2(string inCastDisplayText2) { CastDisplayText2 = inCastDisplayText2; }
        public string GetCastDisplayText2() { return CastDisplayText2; }

        public void SetCastDisplayText3(string inCastDisplayText3) { CastDisplayText3 = inCastDisplayText3; }
        public string GetCastDisplayText3() { return CastDisplayText3; }

        public void SetBgFileName(string inBgFileName) { BgFileName = inBgFileName; }
        public string GetBgFileName() { return BgFileName; }

    }
}
