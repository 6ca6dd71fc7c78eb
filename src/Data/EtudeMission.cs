/*
 * Carries one mission record as seven integer fields, each public and each with its own setter and
 * getter that just copy the value. Nothing here checks ranges or links the fields. A new instance
 * starts with every field at 0 and keeps whatever a caller later stores.
 */
using UnityEngine;

namespace Data{
    public class EtudeMission
    {
        public int SequenceNo;
        public int MissionTypeCode;
        /// <summary>
        /// Stored as an int rather than a bool, so any value a caller sets is kept as given, not
        /// just 0 or 1.
        /// </summary>
        public int HiddenFlag;
        public int IndexID;
        public int IndexCount;
        /// <summary>
        /// The start and end values are independent ints, and nothing here requires the start to
        /// come before the end.
        /// </summary>
        public int IndexStartTime;
        public int IndexEndTime;
		
        public EtudeMission(){
            SequenceNo  = 0;
            MissionTypeCode  = 0;
            HiddenFlag  = 0;
            IndexID  = 0;
            IndexCount  = 0;
            IndexStartTime  = 0;
            IndexEndTime  = 0;
        }

        public void SetSequenceNo(int inSequenceNo){
            SequenceNo = inSequenceNo;
        }
        public int GetSequenceNo( ){
            return(SequenceNo);
        }
		
        public void SetMissionTypeCode(int inMissionTypeCode){
            MissionTypeCode = inMissionTypeCode;
        }
        public int GetMissionTypeCode( ){
            return(MissionTypeCode);
        }
		
        public void SetHiddenFlag(int inHiddenFlag){
            HiddenFlag = inHiddenFlag;
        }
        public int GetHiddenFlag( ){
            return(HiddenFlag);
        }
		
        public void SetIndexID(int inIndexID){
            IndexID = inIndexID;
        }
        public int GetIndexID( ){
            return(IndexID);
        }
		
        public void SetIndexCount(int inIndexCount){
            IndexCount = inIndexCount;
        }
        public int GetIndexCount( ){
            return(IndexCount);
        }
		
        public void SetIndexStartTime(int inIndexStartTime){
            IndexStartTime = inIndexStartTime;
        }
        public int GetIndexStartTime( ){
            return(IndexStartTime);
        }
		
        public void SetIndexEndTime(int inIndexEndTime){
            IndexEndTime = inIndexEndTime;
        }
        public int GetIndexEndTime( ){
            return(IndexEndTime);
        }
    }
}
