using System.Collections.Generic;
using UnityEngine;

namespace Data
{
    /// <summary>
    /// One row of mst_gacha_title.csv; the six group and rate pairs are kept as separate fields,
    /// not as an array.
    /// </summary>
    public class MST_Gacha_Title_TableLineData : TableLine
    {
        private int GachaTitleID;
        private int Status;
        private string OpenedTime;
        private string ClosedTime;
        private int GachaReturnGroupID1;
        private int GachaReturnGroupRate1;
        private int GachaReturnGroupID2;
        private int GachaReturnGroupRate2;
        private int GachaReturnGroupID3;
        private int GachaReturnGroupRate3;
        private int GachaReturnGroupID4;
        private int GachaReturnGroupRate4;
        private int GachaReturnGroupID5;
        private int GachaReturnGroupRate5;
        private int GachaReturnGroupID6;
        private int GachaReturnGroupRate6;
        private string TabFileName;
        private string BgFileName;
        private string DetailFileName;

        /// <summary>
        /// Columns missing from the header keep the 0 and empty-string defaults from Refresh.
        /// </summary>
        public MST_Gacha_Title_TableLineData()
        {
            Refresh();
        }

        /// <summary>
        /// Output follows field declaration order with a trailing comma, so it can differ from the
        /// file's column order.
        /// </summary>
        public string Print()
        {
            string debugStr = string.Empty;

            debugStr = ">> ";
            debugStr = debugStr + GachaTitleID + ",";
            debugStr = debugStr + Status + ",";
            debugStr = debugStr + OpenedTime + ",";
            debugStr = debugStr + ClosedTime + ",";
            debugStr = debugStr + GachaReturnGroupID1 + ",";
            debugStr = debugStr + GachaReturnGroupRate1 + ",";
            debugStr = debugStr + GachaReturnGroupID2 + ",";
            debugStr = debugStr + GachaReturnGroupRate2 + ",";
            debugStr = debugStr + GachaReturnGroupID3 + ",";
            debugStr = debugStr + GachaReturnGroupRate3 + ",";
            debugStr = debugStr + GachaReturnGroupID4 + ",";
            debugStr = debugStr + GachaReturnGroupRate4 + ",";
            debugStr = debugStr + GachaReturnGroupID5 + ",";
            debugStr = debugStr + GachaReturnGroupRate5 + ",";
            debugStr = debugStr + GachaReturnGroupID6 + ",";
            debugStr = debugStr + GachaReturnGroupRate6 + ",";
            debugStr = debugStr + TabFileName + ",";
            debugStr = debugStr + BgFileName + ",";
            debugStr = debugStr + DetailFileName + ",";

            Debug.Log(debugStr);

            return debugStr;
        }

        /// <summary>
        /// Time and file name fields reset to empty strings, not null, so readers get an empty
        /// string for absent columns.
        /// </summary>
        public void Refresh()
        {
            GachaTitleID = 0;
            Status = 0;
            OpenedTime = string.Empty;
            ClosedTime = string.Empty;
            GachaReturnGroupID1 = 0;
            GachaReturnGroupRate1 = 0;
            GachaReturnGroupID2 = 0;
            GachaReturnGroupRate2 = 0;
            GachaReturnGroupID3 = 0;
            GachaReturnGroupRate3 = 0;
            GachaReturnGroupID4 = 0;
            GachaReturnGroupRate4 = 0;
            GachaReturnGroupID5 = 0;
            GachaReturnGroupRate5 = 0;
            GachaReturnGroupID6 = 0;
            GachaReturnGroupRate6 = 0;
            TabFileName = string.Empty;
            BgFileName = string.Empty;
            DetailFileName = string.Empty;
        }

        /// <summary>
        /// Item indexes are primitive indexes, valid only when the primitives were built from this
        /// row's header.
        /// </summary>
        public override int LinkData(List<TablePrimitive> Primitives)
        {
            int index = 0;
            for (index = 0; index < Primitives.Count; ++index)
            {
                // Names here must match MST_Gacha_Title_Table.SetupPrimitives exactly; a mismatch
                // leaves the field at its default silently.
                switch (Primitives[index].Name)
                {
                    case "GachaTitleID":
                        GachaTitleID = Items[index].Take<int>();
                        break;
                    case "Status":
                        Status = Items[index].Take<int>();
                        break;
                    case "OpenedTime":
                        // Kept as the raw cell text; no date parsing happens here.
                        OpenedTime = Items[index].Take<string>();
                        break;
                    case "ClosedTime":
                        ClosedTime = Items[index].Take<string>();
                        break;
                    // Pairs are filled independently, so an id can be set while its rate stays 0
                    // if only one of the two columns exists.
                    case "GachaReturnGroupID1":
                        GachaReturnGroupID1 = Items[index].Take<int>();
                        break;
                    case "GachaReturnGroupRate1":
                        GachaReturnGroupRate1 = Items[index].Take<int>();
                        break;
                    case "GachaReturnGroupID2":
                        GachaReturnGroupID2 = Items[index].Take<int>();
                        break;
                    case "GachaReturnGroupRate2":
                        GachaReturnGroupRate2 = Items[index].Take<int>();
                        break;
                    case "GachaReturnGroupID3":
                        GachaReturnGroupID3 = Items[index].Take<int>();
                        break;
                    case "GachaReturnGroupRate3":
                        GachaReturnGroupRate3 = Items[index].Take<int>();
                        break;
                    case "GachaReturnGroupID4":
                        GachaReturnGroupID4 = Items[index].Take<int>();
                        break;
                    case "GachaReturnGroupRate4":
                        GachaReturnGroupRate4 = Items[index].Take<int>();
                        break;
                    case "GachaReturnGroupID5":
                        GachaReturnGroupID5 = Items[index].Take<int>();
                        break;
                    case "GachaReturnGroupRate5":
                        GachaReturnGroupRate5 = Items[index].Take<int>();
                        break;
                    case "GachaReturnGroupID6":
                        GachaReturnGroupID6 = Items[index].Take<int>();
                        break;
                    case "GachaReturnGroupRate6":
                        GachaReturnGroupRate6 = Items[index].Take<int>();
                        break;
                    case "TabFileName":
                        TabFileName = Items[index].Take<string>();
                        break;
                    case "BgFileName":
                        BgFileName = Items[index].Take<string>();
                        break;
                    case "DetailFileName":
                        DetailFileName = Items[index].Take<string>();
                        break;
                    default: break;
                }
            }
            // Always 0; short rows are caught by ParseLineAndLinkData before this runs.
            return 0;
        }


        public void SetGachaTitleID(int inGachaTitleID){	 GachaTitleID = inGachaTitleID; }
        public int GetGachaTitleID(){	 return GachaTitleID; }

        public void SetStatus(int inStatus){	 Status = inStatus; }
        public int GetStatus(){	 return Status; }

        /// <summary>
        /// Returns the raw text from the opened_time column.
        /// </summary>
        public void SetOpenedTime(string inOpenedTime){	 OpenedTime = inOpenedTime; }
        public string GetOpenedTime(){	 return OpenedTime; }

        public void SetClosedTime(string inClosedTime){	 ClosedTime = inClosedTime; }
        public string GetClosedTime(){	 return ClosedTime; }

        /// <summary>
        /// Each pair's rate belongs to the id with the same suffix; both come from separate
        /// columns.
        /// </summary>
        public void SetGachaReturnGroupID1(int inGachaReturnGroupID1){	 GachaReturnGroupID1 = inGachaReturnGroupID1; }
        public int GetGachaReturnGroupID1(){	 return GachaReturnGroupID1; }

        public void SetGachaReturnGroupRate1(int inGachaReturnGroupRate1){	 GachaReturnGroupRate1 = inGachaReturnGroupRate1; }
        public int GetGachaReturnGroupRate1(){	 return GachaReturnGroupRate1; }

        public void SetGachaReturnGroupID2(int inGachaReturnGroupID2){	 GachaReturnGroupID2 = inGachaReturnGroupID2; }
        public int GetGachaReturnGroupID2(){	 return GachaReturnGroupID2; }

        public void SetGachaReturnGroupRate2(int inGachaReturnGroupRate2){	 GachaReturnGroupRate2 = inGachaReturnGroupRate2; }
        public int GetGachaReturnGroupRate2(){	 return GachaReturnGroupRate2; }

        public void SetGachaReturnGroupID3(int inGachaReturnGroupID3){	 GachaReturnGroupID3 = inGachaReturnGroupID3; }
        public int GetGachaReturnGroupID3(){	 return GachaReturnGroupID3; }

        public void SetGachaReturnGroupRate3(int inGachaReturnGroupRate3){	 GachaReturnGroupRate3 = inGachaReturnGroupRate3; }
        public int GetGachaReturnGroupRate3(){	 return GachaReturnGroupRate3; }

        public void SetGachaReturnGroupID4(int inGachaReturnGroupID4){	 GachaReturnGroupID4 = inGachaReturnGroupID4; }
        public int GetGachaReturnGroupID4(){	 return GachaReturnGroupID4; }

        public void SetGachaReturnGroupRate4(int inGachaReturnGroupRate4){	 GachaReturnGroupRate4 = inGachaReturnGroupRate4; }
        public int GetGachaReturnGroupRate4(){	 return GachaReturnGroupRate4; }

        public void SetGachaReturnGroupID5(int inGachaReturnGroupID5){	 GachaReturnGroupID5 = inGachaReturnGroupID5; }
        public int GetGachaReturnGroupID5(){	 return GachaReturnGroupID5; }

        public void SetGachaReturnGroupRate5(int inGachaReturnGroupRate5){	 GachaReturnGroupRate5 = inGachaReturnGroupRate5; }
        public int GetGachaReturnGroupRate5(){	 return GachaReturnGroupRate5; }

        public void SetGachaReturnGroupID6(int inGachaReturnGroupID6){	 GachaReturnGroupID6 = inGachaReturnGroupID6; }
        public int GetGachaReturnGroupID6(){	 return GachaReturnGroupID6; }

        public void SetGachaReturnGroupRate6(int inGachaReturnGroupRate6){	 GachaReturnGroupRate6 = inGachaReturnGroupRate6; }
        public int GetGachaReturnGroupRate6(){	 return GachaReturnGroupRate6; }

        public void SetTabFileName(string inTabFileName){	 TabFileName = inTabFileName; }
        public string GetTabFileName(){	 return TabFileName; }

        public void SetBgFileName(string inBgFileName){	 BgFileName = inBgFileName; }
        public string GetBgFileName(){	 return BgFileName; }

        public void SetDetailFileName(string inDetailFileName){	 DetailFileName = inDetailFileName; }
        public string GetDetailFileName(){	 return DetailFileName; }

    }
}
