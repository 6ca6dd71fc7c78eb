/*
 * Holds one parsed row of an episode master table as private fields, each with a Set/Get pair.
 * LinkData fills the fields from the inherited Items list by matching each TablePrimitive name, so
 * it relies on Primitives and Items sharing one order. Refresh blanks all twenty fields, and Print
 * joins sixteen of them into one debug line that it logs and returns.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Data
{
    public class MST_Episode_TableLineData : TableLine
    {
        /// <summary>
        /// Integer fields start at 0, which is also what Refresh restores and what a field keeps
        /// when no primitive names it.
        /// </summary>
        private int EpisodeID = 0;
        private int Status = 0;
        private string OpenedTime;
        private string ClosedTime;
        private int TypeCode = 0;
        private int WeekCode = 0;
        private int EventID = 0;
        private string EpisodeName;
        private int GroupCode = 0;
        private int G2RankExpUp = 0;
        private int G2UnitRankExpUp = 0;
        private int G2Money1Up = 0;
        private int G2IntimacyUp = 0;
        private int G2CPGroupID = 0;
        private int G2ResultDropID = 0;
        /// <summary>
        /// G2ResultDropID1 to G2ResultDropID4 are filled by LinkData and have accessors, but they
        /// are not part of the Print line.
        /// </summary>
        private int G2ResultDropID1 = 0;
        private int G2ResultDropID2 = 0;
        private int G2ResultDropID3 = 0;
        private int G2ResultDropID4 = 0;
        private int G2ResultDropDrawingCount = 0;

        /// <summary>
        /// The constructor does not call Refresh, so OpenedTime, ClosedTime and EpisodeName stay
        /// null until LinkData or Refresh sets them.
        /// </summary>
        public MST_Episode_TableLineData() { }

        /// <summary>
        /// Builds a '&gt;&gt; '-prefixed, comma-separated line in declaration order, leaving out
        /// G2ResultDropID1 to 4. It writes the line to the Unity console and returns the same
        /// string. Null strings concatenate as empty text.
        /// </summary>
        public string Print()
        {
            string a;
            a = ">> " + EpisodeID + "," + Status + "," + OpenedTime + "," + ClosedTime + "," + TypeCode + "," + WeekCode + "," + EventID + "," + EpisodeName + "," + GroupCode + "," + G2RankExpUp + "," + G2UnitRankExpUp + "," + G2Money1Up + "," + G2IntimacyUp + "," + G2CPGroupID + "," + G2ResultDropID + "," + G2ResultDropDrawingCount;

            Debug.Log(a);
            return a;
        }

        /// <summary>
        /// Sets integers to 0 and strings to the empty string, so after this call the string
        /// getters return empty text rather than null.
        /// </summary>
        public void Refresh()
        {
            EpisodeID = 0;
            Status = 0;
            OpenedTime = "";
            ClosedTime = "";
            TypeCode = 0;
            WeekCode = 0;
            EventID = 0;
            EpisodeName = "";
            GroupCode = 0;
            G2RankExpUp = 0;
            G2UnitRankExpUp = 0;
            G2Money1Up = 0;
            G2IntimacyUp = 0;
            G2CPGroupID = 0;
            G2ResultDropID = 0;
            G2ResultDropID1 = 0;
            G2ResultDropID2 = 0;
            G2ResultDropID3 = 0;
            G2ResultDropID4 = 0;
            G2ResultDropDrawingCount = 0;
        }

        /// <summary>
        /// For each index i, reads Items[i] as an int or a string, depending on which field
        /// Primitives[i].Name selects. For example, with primitives [EpisodeID, EpisodeName],
        /// Items[0] feeds EpisodeID and Items[1] feeds EpisodeName.
        /// </summary>
        public override int LinkData(List<TablePrimitive> Primitives)
        {
            int i;


            for (i = 0; i < Primitives.Count; i++)
            {
                // Unlisted names fall to default and are ignored. If a name appears twice, the
                // later item overwrites the earlier value.
                switch (Primitives[i].Name)
                {
                    case "EpisodeID": EpisodeID = Items[i].Take<int>(); break;
                    case "Status": Status = Items[i].Take<int>(); break;
                    case "OpenedTime": OpenedTime = Items[i].Take<string>(); break;
                    case "ClosedTime": ClosedTime = Items[i].Take<string>(); break;
                    case "TypeCode": TypeCode = Items[i].Take<int>(); break;
                    case "WeekCode": WeekCode = Items[i].Take<int>(); break;
                    case "EventID": EventID = Items[i].Take<int>(); break;
                    case "EpisodeName": EpisodeName = Items[i].Take<string>(); break;
                    case "GroupCode": GroupCode = Items[i].Take<int>(); break;
                    case "G2RankExpUp": G2RankExpUp = Items[i].Take<int>(); break;
                    case "G2UnitRankExpUp": G2UnitRankExpUp = Items[i].Take<int>(); break;
                    case "G2Money1Up": G2Money1Up = Items[i].Take<int>(); break;
                    case "G2IntimacyUp": G2IntimacyUp = Items[i].Take<int>(); break;
                    case "G2CPGroupID": G2CPGroupID = Items[i].Take<int>(); break;
                    case "G2ResultDropID": G2ResultDropID = Items[i].Take<int>(); break;
                    case "G2ResultDropID1": G2ResultDropID1 = Items[i].Take<int>(); break;
                    case "G2ResultDropID2": G2ResultDropID2 = Items[i].Take<int>(); break;
                    case "G2ResultDropID3": G2ResultDropID3 = Items[i].Take<int>(); break;
                    case "G2ResultDropID4": G2ResultDropID4 = Items[i].Take<int>(); break;
                    case "G2ResultDropDrawingCount": G2ResultDropDrawingCount = Items[i].Take<int>(); break;
                    default: break;
                }
            }
            // Always returns 0, whatever primitives were matched or skipped.
            return 0;
        }

        /* Set, Get ... */
        public void SetEpisodeID(int inEpisodeID) { EpisodeID = inEpisodeID; }
        /// <summary>
        /// These accessors read or overwrite one field each without checks. A later LinkData or
        /// Refresh replaces any value set through them.
        /// </summary>
        public int GetEpisodeID() { return EpisodeID; }

        public void SetStatus(int inStatus) { Status = inStatus; }
        public int GetStatus() { return Status; }

        public void SetOpenedTime(string inOpenedTime) { OpenedTime = inOpenedTime; }
        public string GetOpenedTime() { return OpenedTime; }

        public void SetClosedTime(string inClosedTime) { ClosedTime = inClosedTime; }
        public string GetClosedTime() { return ClosedTime; }

        public void SetTypeCode(int inTypeCode) { TypeCode = inTypeCode; }
        public int GetTypeCode() { return TypeCode; }

        public void SetWeekCode(int inWeekCode) { WeekCode = inWeekCode; }
        public int GetWeekCode() { return WeekCode; }

        public void SetEventID(int inEventID) { EventID = inEventID; }
        public int GetEventID() { return EventID; }

        public void SetEpisodeName(string inEpisodeName) { EpisodeName = inEpisodeName; }
        public string GetEpisodeName() { return EpisodeName; }

        public void SetGroupCode(int inGroupCode) { GroupCode = inGroupCode; }
        public int GetGroupCode() { return GroupCode; }

        public void SetG2RankExpUp(int inG2RankExpUp) { G2RankExpUp = inG2RankExpUp; }
        public int GetG2RankExpUp() { return G2RankExpUp; }

        public void SetG2UnitRankExpUp(int inG2UnitRankExpUp) { G2UnitRankExpUp = inG2UnitRankExpUp; }
        public int GetG2UnitRankExpUp() { return G2UnitRankExpUp; }

        public void SetG2Money1Up(int inG2Money1Up) { G2Money1Up = inG2Money1Up; }
        public int GetG2Money1Up() { return G2Money1Up; }

        public void SetG2IntimacyUp(int inG2IntimacyUp) { G2IntimacyUp = inG2IntimacyUp; }
        public int GetG2IntimacyUp() { return G2IntimacyUp; }

        public void SetG2CPGroupID(int inG2CPGroupID) { G2CPGroupID = inG2CPGroupID; }
        public int GetG2CPGroupID() { return G2CPGroupID; }

        public void SetG2ResultDropID(int inG2ResultDropID) { G2ResultDropID = inG2ResultDropID; }
        public int GetG2ResultDropID() { return G2ResultDropID; }

        public void SetG2ResultDropID1(int inG2ResultDropID1) { G2ResultDropID1 = inG2ResultDropID1; }
        public int GetG2ResultDropID1() { return G2ResultDropID1; }

        public void SetG2ResultDropID2(int inG2ResultDropID2) { G2ResultDropID2 = inG2ResultDropID2; }
        public int GetG2ResultDropID2() { return G2ResultDropID2; }

        public void SetG2ResultDropID3(int inG2ResultDropID3) { G2ResultDropID3 = inG2ResultDropID3; }
        public int GetG2ResultDropID3() { return G2ResultDropID3; }

        public void SetG2ResultDropID4(int inG2ResultDropID4) { G2ResultDropID4 = inG2ResultDropID4; }
        public int GetG2ResultDropID4() { return G2ResultDropID4; }

        public void SetG2ResultDropDrawingCount(int inG2ResultDropDrawingCount) { G2ResultDropDrawingCount = inG2ResultDropDrawingCount; }
        public int GetG2ResultDropDrawingCount() { return G2ResultDropDrawingCount; }
    }
}
