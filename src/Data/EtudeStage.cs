/*
 * Holds one stage's progress and turns a comma-separated mission string into a list of mission
 * numbers. ArchievedMissionNo is the raw text and ArchievedMissions is the parsed list. The two
 * match only after ComputeAchievedMissions runs, because SetArchievedMissionNo alone leaves the
 * list as it was. GetHighScoreEvaluation looks the stage up in the G1 stage table held by
 * TotalDataManager and lets that row grade the stored high score.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Network;

namespace Data{
    public class EtudeStage
    {
        public int StageID;
        /// <summary>
        /// The server's stageStatus: 1 once the stage is open and its progress is sent.
        /// </summary>
        public enum StageStatus { FIXED = 1 }
        public int StageStatusCode;
        public int EpisodeID;
        public int Proficiency;
        public int ClearCount;
        public int HighScore;
        public String ArchievedMissionNo;
        public List<int> ArchievedMissions;
		
        public EtudeStage(){
            StageID  = 0;
            StageStatusCode = 0;
            EpisodeID  = 0;
            Proficiency  = 0;
            ClearCount  = 0;
            HighScore  = 0;
            ArchievedMissionNo = String.Empty;
            ArchievedMissions = new List<int>();
        }
        
        /// <summary>
        /// Rebuilds the list from scratch on each call: it clears the list, splits the text on
        /// commas and parses each non-empty piece. For example, "3,,7," gives [3, 7], and a null or
        /// empty string gives an empty list. A non-numeric piece such as "x" makes Int32.Parse
        /// throw, which leaves only the numbers parsed before it.
        /// </summary>
        public void ComputeAchievedMissions()
        {
            ArchievedMissions.Clear();
            if(!string.IsNullOrEmpty(ArchievedMissionNo)){
                string[] Parts = ArchievedMissionNo.Split(',');
                for(int i = 0; i < Parts.Length; i++){
                    if(!string.IsNullOrEmpty(Parts[i])){
                        ArchievedMissions.Add(Int32.Parse(Parts[i]));
                    }
                }
            }
        }

        public void SetStageID(int inStageID){
            StageID = inStageID;
        }
        public int GetStageID( ){
            return(StageID);
        }
		
        public void SetStageStatus(int inStageStatus){
            StageStatusCode = inStageStatus;
        }
        public int GetStageStatus( ){
            return(StageStatusCode);
        }
		
        public void SetEpisodeID(int inEpisodeID){
            EpisodeID = inEpisodeID;
        }
        public int GetEpisodeID( ){
            return(EpisodeID);
        }
		
        public void SetProficiency(int inProficiency){
            Proficiency = inProficiency;
        }
        public int GetProficiency( ){
            return(Proficiency);
        }
		
        public void SetClearCount(int inClearCount){
            ClearCount = inClearCount;
        }
        public int GetClearCount( ){
            return(ClearCount);
        }
		
        public void SetHighScore(int inHighScore){
            HighScore = inHighScore;
        }
        public int GetHighScore( ){
            return(HighScore);
        }
		
        public string GetHighScoreEvaluation()
        {
            string Result = "C";
            TotalDataManager TDM = TotalDataManager.Instance;
            MST_G1_Stage_TableLineData G1StageData = null;
            // Returns "?" when the stage ID has no row in the table. Otherwise the row's grading
            // decides the letter, so the initial "C" is never returned.
            G1StageData = TDM.Table_G1Stages.GetG1StageDataByID(GetStageID());
            if(null == G1StageData)
            {
                Result = "?";
                return(Result);
            }
            Result = G1StageData.GetScoreEvaluationByScore(GetHighScore());
            return(Result);
        }
		
        public void SetArchievedMissionNo(String inArchievedMissionNo){
            ArchievedMissionNo = inArchievedMissionNo;
        }
        public String GetArchievedMissionNo( ){
            return(ArchievedMissionNo);
        }

        /// <summary>
        /// Returns the live list rather than a copy, so a caller that adds to it changes this stage
        /// directly.
        /// </summary>
        public List<int> GetArchievedMissions(){
            return ArchievedMissions;
        }
        
        /// <summary>
        /// Appends without touching ArchievedMissionNo and keeps duplicates; the next
        /// ComputeAchievedMissions call discards anything added this way.
        /// </summary>
        public void AddArchievedMissions(int missionNo){
            ArchievedMissions.Add(missionNo);
        }

        /// <summary>
        /// Returns the mission number at position x as text, or null when x is outside 0..Count-1.
        /// With the list [3, 7], x = 1 gives "7" and x = 2 gives null.
        /// </summary>
        public String GetArchievedMission(int x){
            if (x >= 0 && x < ArchievedMissions.Count) {
                return ArchievedMissions[x].ToString ();
            } else {
                return null;
            }
        }

        public int GetArchievedMissionCount(){
            return ArchievedMissions.Count;
        }
    }
}
