/*
 * Answers string queries about the player's mission progress and about the mission and mission
 * title master tables, choosing the source by TypeCode and the field by Arg1. Progress queries go
 * through a MissionDataManager captured once in the constructor, while table queries reach
 * TotalDataManager's tables on each call. Integer arguments come from Arg2 and Arg3. Parse
 * failures return Error_IntParamterFailed's result, missing data returns
 * Error_DataParseFailedByIntParamter's result, and an unmatched TypeCode or Arg1 gives null. The
 * field map for mission table rows is static, built on first use and shared by every instance.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using fentaNor;
using UnityEngine.EventSystems;
using DG.Tweening;
using Data;
using V2Data;
using LitJson;

namespace Data{
    public class MissionDataTake : BasicDataTake{
        /// <summary>
        /// Set by LinkData during construction and not refreshed afterwards, so the
        /// TotalDataManager singleton and its missionDataManager must exist before an instance is
        /// created.
        /// </summary>
        private MissionDataManager Manager;
        /// <summary>
        /// Maps mission table field names to switch cases; it is built once with twelve entries the
        /// first time a row is found with a non-null Arg1.
        /// </summary>
        private static Dictionary<string, int> MissionDataGet;
        public MissionDataTake(){
            this.LinkData();
        }
        public void LinkData(){
            this.Manager = SingletonMonoBehaviour<TotalDataManager>.Instance.missionDataManager.GetSelf();
        }

        /// <summary>
        /// Category_int and MissionID_Int are shared by several branches, and each branch parses
        /// its own arguments into them before use.
        /// </summary>
        public override string Take(string Arg1 = null, string Arg2 = null, string Arg3 = null, string Arg4 = null, string Arg5 = null ){
            int Category_int = 0;
            int MissionID_Int = 0;
            switch(this.TypeCode){
                case "PlayerMissionInfo":{
                    switch(Arg1){
                        // Needs no numeric arguments and reads the achieved count straight from
                        // the captured manager.
                        case "AchievedCount": return Manager.GetAchievedCount().ToString();
                        default: break;
                    }
                    break;
                } // PlayerMissionInfo
                case "MissionInfo":{
                    switch(Arg1){
                        case "MissionCount":{ 
                            if ( false == Int32.TryParse(Arg2, out Category_int) ){ return Error_IntParamterFailed(); }
                            // Arg2 is the category. A null list from the manager is reported with
                            // the category number; otherwise the list's Count is returned, which
                            // is "0" for an empty list.
                            var CurrentArray = Manager.GetMissionSortedListByCategory(Category_int);
                            if ( null == CurrentArray ){ return Error_DataParseFailedByIntParamter(Category_int);}
                            return CurrentArray.Count.ToString();
                        }
                        case "MissionID":{ 
                            MissionData Target = null;
                            if ( false == Int32.TryParse(Arg2, out Category_int) ){ return Error_IntParamterFailed(); }
                            if ( false == Int32.TryParse(Arg3, out MissionID_Int) ){ return Error_IntParamterFailed(); }
                            // Arg3 is parsed into MissionID_Int but passed as the second argument
                            // of GetMissionByCategoryAndPos, its position parameter; the mission
                            // ID of the result is returned.
                            Target = Manager.GetMissionByCategoryAndPos(Category_int, MissionID_Int);
                            // On failure the helper is called with the Arg3 value first, and only
                            // the result of the category call is returned.
                            if ( null == Target ){ Error_DataParseFailedByIntParamter(MissionID_Int); return Error_DataParseFailedByIntParamter(Category_int);}
                            return Target.GetMissionID().ToString();
                        }
                        default: break;
                    }
                    
                    break;
                } // MissionInfo
                case "MissionStatusInfo":{
                    MissionData CurrentData = null;
                    // Both the category (Arg2) and the mission ID (Arg3) are parsed and looked up
                    // before Arg1 is examined, so a bad number or a missing mission fails even for
                    // an unknown field name.
                    if ( false == Int32.TryParse(Arg2, out Category_int) ){ return Error_IntParamterFailed(); }
                    if ( false == Int32.TryParse(Arg3, out MissionID_Int) ){ return Error_IntParamterFailed(); }
                    CurrentData = Manager.GetMissionByCategoryAndID(Category_int, MissionID_Int);
                    if ( null == CurrentData ){ Error_DataParseFailedByIntParamter(MissionID_Int); return Error_DataParseFailedByIntParamter(Category_int);}
                    switch(Arg1){
                        case "Category": return CurrentData.GetCategory().ToString();
                        case "TitleID": return CurrentData.GetTitleID().ToString();
                        case "ProgressParam": return CurrentData.GetProgressParam().ToString();
                        case "MissionStatus": return CurrentData.GetMissionStatus().ToString();
                        case "FixedRewardNo": return CurrentData.GetFixedRewardNo().ToString();
                        default: break;
                    }
                    break;
                } // MissionStatusInfo
                case "MissionTableData":{
                    int TitleID = 0;
                    // MissionCount reads Arg2 as a title ID and counts the missions under it; it
                    // is checked first, so it never goes through the per-row lookup below.
                    if ( 0 == String.Compare ("MissionCount", Arg1) ){
                        if ( false == Int32.TryParse(Arg2, out TitleID) ){ return Error_IntParamterFailed(); }
                        return  SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Missions.GetMissionCountByTitleID(TitleID).ToString();
                    }
                    // For every other name, Arg2 is a mission row ID.
                    if ( false == Int32.TryParse(Arg2, out MissionID_Int) ){ return Error_IntParamterFailed(); }
                    MST_Mission_TableLineData CurrentData = null;
                    CurrentData = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Missions.GetMissionDataByID(MissionID_Int);
                    if ( null == CurrentData ){ return Error_DataParseFailedByIntParamter(MissionID_Int);}
                    // The null check keeps TryGetValue from throwing; a null or unknown name ends
                    // at the null return.
                    if ( null != Arg1) {
                        if ( null == MissionDataGet) {
                            MissionDataGet = new Dictionary<string, int>(12);
                            MissionDataGet.Add("ID", 0);
                            MissionDataGet.Add("MissionTitleID", 1);
                            MissionDataGet.Add("SequenceNo", 2);
                            MissionDataGet.Add("Status", 3);
                            MissionDataGet.Add("MissionType", 4);
                            MissionDataGet.Add("Param1", 5);
                            MissionDataGet.Add("Param2", 6);
                            MissionDataGet.Add("Param3", 7);
                            MissionDataGet.Add("TargetProgressParam", 8);
                            MissionDataGet.Add("MissionName", 9);
                            MissionDataGet.Add("Description", 10);
                            MissionDataGet.Add("RewardID", 11);
                        }
                        int value = 0;
                        if (MissionDataGet.TryGetValue(Arg1, out value)) {
                            switch (value) {
                                case 0: return  CurrentData.GetID().ToString();
                                case 1: return CurrentData.GetMissionTitleID().ToString();
                                case 2: return CurrentData.GetSequenceNo().ToString();
                                case 3: return CurrentData.GetStatus().ToString();
                                case 4: return CurrentData.GetMissionType().ToString();
                                case 5: return CurrentData.GetParam1().ToString();
                                case 6: return CurrentData.GetParam2().ToString();
                                case 7: return CurrentData.GetParam3().ToString();
                                case 8: return CurrentData.GetTargetProgressParam().ToString();
                                case 9: return CurrentData.GetMissionName().ToString();
                                case 10: return CurrentData.GetDescription().ToString();
                                case 11: return CurrentData.GetRewardID().ToString();
                            }
                        }
                    }
                    break;
                } // MissionTableData
                case "MissionTitleTableData":{
                    int TitleID = 0;
                    // Arg2 is the title row ID; the time fields come back in their own ToString
                    // formatting.
                    if ( false == Int32.TryParse(Arg2, out TitleID) ){ return Error_IntParamterFailed(); } 
                    MST_Mission_Title_TableLineData CurrentData = null;
                    CurrentData = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Mission_Titles.GetMissionTitleDataByID(TitleID);
                    if ( null == CurrentData ){ return Error_DataParseFailedByIntParamter(TitleID);}
                    switch(Arg1){
                        case "ID": return CurrentData.GetID().ToString();
                        case "Status": return CurrentData.GetStatus().ToString();
                        case "OpenedTime": return CurrentData.GetOpenedTime().ToString();
                        case "ClosedTime": return CurrentData.GetClosedTime().ToString();
                        case "Category": return CurrentData.GetCategory().ToString();
                        case "EndTime": return CurrentData.GetEndTime().ToString();
                        default: break;
                    }
                    break;
                } // MissionTitleTableData
                default: break;
            }
            return null;
        }

    }
}
