/*
 * Answers string-keyed queries about walk data as strings. The TypeCode chooses among three
 * groups: totals from WalkDataManager, one stage's status plus its master-table row and drops, and
 * timings built from the player's walk start, scheduled end and current time. Arg1 chooses the
 * value. Arg2, Arg3 and Arg4 carry indexes, IDs or a sub-field name, depending on the group. An
 * unknown TypeCode or Arg1, or a null Arg1, returns null. Numeric arguments that fail to parse
 * return the base class's error strings.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Data;

namespace Data
{
    public class WalkDataTake : BasicDataTake
    {
        /// <summary>
        /// Set once in the constructor through LinkData. The "Walk" queries read from this
        /// reference.
        /// </summary>
        private WalkDataManager Manager;
        /// <summary>
        /// Both stage fields are overwritten on each "WalkStage" query and hold only the most
        /// recent stage looked up.
        /// </summary>
        private WalkStage StageData;
        private MST_G3_Stage_TableLineData StageTableData;
        
        public WalkDataTake()
        {
            LinkData();
        }
        
        public void LinkData()
        {
            Manager = WalkDataManager.Instance.GetSelf();
        }


        /// <summary>
        /// Arguments are positional strings. Each branch parses only the ones it uses, so unused
        /// arguments may be null.
        /// </summary>
        public override string Take(string Arg1 = null, string Arg2 = null, string Arg3 = null,
            string Arg4 = null, string Arg5 = null)
        {
            switch (TypeCode)
            {
                case "Walk":
                    if (Arg1 != null)
                    {
                        int StageNo;
                        if (Arg1 == "StageCount")
                        {
                            StageNo = Manager.Stages.Count;
                            return StageNo.ToString();
                        }
                        if (Arg1 == "StageID")
                        {
                            // For "StageID", Arg2 is a position in SortedStageIDList, not an ID.
                            // Its bound is checked against Stages.Count.
                            if (!int.TryParse(Arg2, out StageNo))
                            {
                                return Error_IntParamterFailed();
                            }
                            // An out-of-range index in the "Walk" group returns null, not an error
                            // string.
                            if (StageNo < 0 || StageNo >= Manager.Stages.Count)
                            {
                                return null;
                            }
                            return Manager.SortedStageIDList[StageNo].ToString();
                        }
                        if (Arg1 == "G3PreviousObtainedItemCount")
                        {
                            return Manager.GetG3PreviousObtainedItemCount().ToString();
                        }
                        
                        if (Arg1 == "LevelExpUp")
                        {
                            return Manager.GetLevelExpUp().ToString();
                        }
                        
                        
                        if (Arg1 == "PlayerRankUpCount")
                        {
                            return Manager.GetPlayerRankUpList().Count.ToString();
                        }
                        // Each indexed getter here is paired with a "…Count" key, so callers can
                        // loop from 0 to Count-1 and index with Arg2.
                        if (Arg1 == "PlayerRankUp")
                        {
                            if (!int.TryParse(Arg2, out StageNo))
                            {
                                return Error_IntParamterFailed();
                            }
                            if (StageNo < 0 || StageNo >= Manager.GetPlayerRankUpList().Count)
                            {
                                return null;
                            }
                            return Manager.GetPlayerRankUpList()[StageNo].ToString();
                        }

                        if (Arg1 == "Money1Up")
                        {
                            return Manager.GetMoney1Up().ToString();
                        }

                        
                        if (Arg1 == "ResultDropNoCount")
                        {
                            return Manager.GetResultDropNoList().Count.ToString();
                        }
                        if (Arg1 == "ResultDropNo")
                        {
                            if (!int.TryParse(Arg2, out StageNo))
                            {
                                return Error_IntParamterFailed();
                            }
                            if (StageNo < 0 || StageNo >= Manager.GetResultDropNoList().Count)
                            {
                                return null;
                            }
                            return Manager.GetResultDropNoList()[StageNo].ToString();
                        }

                        
                        if (Arg1 == "AddedObtainedItemIDCount")
                        {
                            return Manager.GetAddedObtainedItemIDList().Count.ToString();
                        }
                        if (Arg1 == "AddedObtainedItemID")
                        {
                            if (!int.TryParse(Arg2, out StageNo))
                            {
                                return Error_IntParamterFailed();
                            }
                            if (StageNo < 0 || StageNo >= Manager.GetAddedObtainedItemIDList().Count)
                            {
                                return null;
                            }
                            return Manager.GetAddedObtainedItemIDList()[StageNo].ToString();
                        }
                    }
                    break;
                case "WalkStage":
                    int stageID;
                    // Arg2 is the stage ID. Both the runtime stage and its master-table row must
                    // exist before any Arg1 is checked, so an unknown ID returns an error even for
                    // an unknown key.
                    if (!int.TryParse(Arg2, out stageID))
                    {
                        return Error_IntParamterFailed();
                    }
                    if (!WalkDataManager.Instance.Stages.TryGetValue(stageID, out StageData))
                    {
                        return Error_DataParseFailedByIntParamter(stageID);
                    }
                    StageTableData = TotalDataManager.Instance.Table_G3Stages.GetStageDataByID(stageID);
                    if (StageTableData == null)
                    {
                        return Error_DataParseFailedByIntParamter(stageID);
                    }
                    
                    if (Arg1 != null)
                    {
                        int index;
                        if (Arg1 == "StageStatus")
                        {
                            index = StageData.GetStageStatus();
                            return index.ToString();
                        }
                        if (Arg1 == "ObtainedItemIDsCount")
                        {
                            index = StageData.GetObtainedItemIDsList().Count;
                            return index.ToString();
                        }
                        if (Arg1 == "ObtainedItemID")
                        {
                            // The stageID variable is reused here to hold Arg3 as an index into
                            // the obtained item list. Out of range, it returns the data error
                            // string, not null.
                            if (!int.TryParse(Arg3, out stageID))
                            {
                                return Error_IntParamterFailed();
                            }
                            List<int> ObtainedItems = StageData.GetObtainedItemIDsList();
                            if (stageID < 0 ||stageID >= ObtainedItems.Count)
                            {
                               return Error_DataParseFailedByIntParamter(stageID);
                            }
                            var nik = ObtainedItems[stageID];
                            return nik.ToString();
                        }

                        
                        if (Arg1 == "Status")
                        {
                            index = StageTableData.GetStatus();
                            return index.ToString();
                        }
                        if (Arg1 == "OpenedTime")
                        {
                            return StageTableData.GetOpenedTime().ToString();
                        }

                        if (Arg1 == "ClosedTime")
                        {
                            return StageTableData.GetClosedTime().ToString();
                        }
                        if (Arg1 == "KeyScenarioID")
                        {
                            index = StageTableData.GetKeyScenarioID();
                            return index.ToString();
                        }

                        
                        if (Arg1 == "KeyStoryNo")
                        {
                            index = StageTableData.GetKeyStoryNo();
                            return index.ToString();
                        }

                        
                        if (Arg1 == "StageName")
                        {
                            return StageTableData.GetStageName().ToString();
                        }

                        
                        if (Arg1 == "StageDescription")
                        {
                            return StageTableData.GetStageDescription().ToString();
                        }

                        
                        if (Arg1 == "RequiredMinutes")
                        {
                            index = StageTableData.GetRequiredMinutes();
                            return index.ToString();
                        }
                        
                        
                        if (Arg1 == "RankExpUp")
                        {
                            index = StageTableData.GetRankExpUp();
                            return index.ToString();
                        }

                        
                        if (Arg1 == "Money1UpMin")
                        {
                            index = StageTableData.GetMoney1UpMin();
                            return index.ToString();
                        }

                        
                        if (Arg1 == "Money1UpMax")
                        {
                            index = StageTableData.GetMoney1UpMax();
                            return index.ToString();
                        }

                        
                        if (Arg1 == "CardLevelExpUp")
                        {
                            index = StageTableData.GetCardLevelExpUp();
                            return index.ToString();
                        }

                        
                        if (Arg1 == "IntimacyUp")
                        {
                            index = StageTableData.GetIntimacyUp();
                            return index.ToString();
                        }
                        
                        
                        if (Arg1 == "ResultDropID")
                        {
                            index = StageTableData.GetResultDropID();
                            return index.ToString();
                        }

                        
                        if (Arg1 == "ResultDropDrawingCount")
                        {
                            index = StageTableData.GetResultDropDrawingCount();
                            return index.ToString();
                        }

                        
                        if (Arg1 == "PossibleResultDropCount")
                        {
                            // Counts every drop entry in the stage's drop group, not the number
                            // drawn per result; ResultDropDrawingCount gives that.
                            int DropGroupID = StageTableData.GetResultDropID();
                            int iiix = TotalDataManager.Instance.Table_Drops.GetDropDataListByDropGroupID(DropGroupID).Count;
                            return iiix.ToString();
                        }

                        // Arg4 is the drop number within the stage's drop group, and Arg3 names
                        // which drop field to return. An Arg3 not listed falls through to break
                        // and returns null.
                        if (Arg1 == "WalkStageDropInfo")
                        {
                            int DropGroupID = StageTableData.GetResultDropID();
                            MST_Drop_TableLineData ihhi = null;

                            int drawingNo = 0;
                            
                            if (!int.TryParse(Arg4, out drawingNo))
                            {
                                return Error_IntParamterFailed();
                            }

                            ihhi = TotalDataManager.Instance.Table_Drops.GetDropDataByDropGroupIDAndNo(DropGroupID, drawingNo);
                            if (ihhi == null)
                            {
                                return Error_DataParseFailedByIntParamter(drawingNo);
                            }

                            switch (Arg3)
                            {
                                case "SequenceNo":
                                    return ihhi.GetSequenceNo().ToString();
                                case "Status":
                                    return ihhi.GetStatus().ToString();
                                case "DropTypeCode":
                                    return ihhi.GetDropTypeCode().ToString();
                                case "TargetID":
                                    return ihhi.GetTargetID().ToString();
                                case "TargetCount":
                                    return ihhi.GetTargetCount().ToString();
                                case "TargetRate":
                                    return ihhi.GetTargetRate().ToString();
                            }
                        }
                    }
                    break;
                case "WalkTime":
                    // All three spans are recomputed on every "WalkTime" query: start to scheduled
                    // end, start to now, and now to scheduled end.
                    DataTimer AllTime = new DataTimer();
                    DataTimer PassedTime = new DataTimer();
                    DataTimer RemainingTime = new DataTimer();
                    AllTime.DiffString(TotalDataManager.Instance.playerdatamanager.GetG3StartTime(), TotalDataManager.Instance.playerdatamanager.GetG3ScheduledEndTime());
                    PassedTime.DiffString(TotalDataManager.Instance.playerdatamanager.GetG3StartTime(), TotalDataManager.Instance.playerdatamanager.GetNowTime());
                    RemainingTime.DiffString(TotalDataManager.Instance.playerdatamanager.GetNowTime(), TotalDataManager.Instance.playerdatamanager.GetG3ScheduledEndTime());

                    if (Arg1 != null)
                    {
                        int returnResult;
                        if (Arg1 == "PassedTimeState")
                        {
                            // The enum state is returned as its integer value, so callers compare
                            // numbers.
                            returnResult = (int)PassedTime.GetDiffResultState();
                            return returnResult.ToString();
                        }
                        if (Arg1 == "PassedTime")
                        {
                            return (PassedTime.GetDiffResultTime()).ToString();
                        }

                        
                        if (Arg1 == "RemainingTimeState")
                        {
                            return ((int)RemainingTime.GetDiffResultState()).ToString();
                        }
                        if (Arg1 == "RemainingTime")
                        {
                            return (RemainingTime.GetDiffResultTime()).ToString();
                        }

                        
                        if (Arg1 == "TotalTimeState")
                        {
                            return ((int)AllTime.GetDiffResultState()).ToString();
                        }
                        if (Arg1 == "TotalTime")
                        {
                            return (AllTime.GetDiffResultTime()).ToString();
                        }

                        if (Arg1 == "TimeProgress")
                        {
                            // Returns null when the passed span reports -1 or the total span is
                            // not positive. This keeps the division below away from zero.
                            if (PassedTime.ResultDiffString.GetTotalDiffSecondsWhole() == -1)
                            {
                                return null;
                            }

                            if (AllTime.ResultDiffString.GetTotalDiffSecondsWhole() <= 0)
                            {
                                return null;
                            }
                            
                            Debug.Log("Current Walk TimeProgress = " +( AllTime.ResultDiffString.GetTotalDiffSecondsWhole() == 0 ? 0 : 100 * PassedTime.ResultDiffString.GetTotalDiffSecondsWhole() / AllTime.ResultDiffString.GetTotalDiffSecondsWhole()).ToString());
                            
                            // The percentage uses integer division and is truncated. For example,
                            // 1800 passed seconds of a 3600-second total gives 100*1800/3600 = 50,
                            // and 1000 of 3600 gives 27.
                            return AllTime.ResultDiffString.GetTotalDiffSecondsWhole() == 0 ? null : (100 * PassedTime.ResultDiffString.GetTotalDiffSecondsWhole() / AllTime.ResultDiffString.GetTotalDiffSecondsWhole()).ToString();
                        }
                    }
                    break;
            }


            return null;
        }
    }
}
