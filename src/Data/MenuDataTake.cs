/*
 * Answers string queries about master table rows for backgrounds, BGM, player titles and voices.
 * The table is chosen by the inherited TypeCode and the field by Arg1. Take parses Arg2 as an
 * integer, and for some voice queries also Arg3 and Arg4, then looks the row up through the
 * TotalDataManager singleton and returns the chosen field as a string. A failed parse returns
 * Error_IntParamterFailed's result, a missing row returns Error_CSVTable_Error_WithIntegerParam's
 * result, and an unmatched TypeCode or Arg1 ends in a null return. The voice field map is a static
 * dictionary built on first use and shared by every instance.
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
    /// <summary>
    /// Its only declared field is static, so all instances share the same voice field map and
    /// differ only in what BasicDataTake gives them.
    /// </summary>
    public class MenuDataTake : BasicDataTake
    {
        /// <summary>
        /// Maps the voice field names accepted in Arg1 to the case numbers of the VoiceTableData
        /// field switch. It stays null until the first voice field query that finds a row with a
        /// non-null Arg1, then holds eleven entries for the rest of the process.
        /// </summary>
        private static Dictionary<string, int> MenuList;
        /// <summary>
        /// LinkData is empty here, so construction does no lookups; every table access happens
        /// inside Take at call time.
        /// </summary>
        public MenuDataTake(){
            this.LinkData();
        }
        public void LinkData(){
        }
        /// <summary>
        /// Returns the requested value as a string, an error helper's result, or null. Arg1 names
        /// the field or query and Arg2 is usually a row ID; Arg5 is never read. Tables are reached
        /// through the TotalDataManager singleton on each call, so they must be loaded before Take
        /// runs.
        /// </summary>
        public override string Take(string Arg1 = null, string Arg2 = null, string Arg3 = null, string Arg4 = null, string Arg5 = null ){
            // Shared by the ID-based branches; a failed parse returns before its value is used.
            int Param1_int = 0;
            switch(this.TypeCode){
                case "BackgroundTableData":{
                    // A null or non-numeric Arg2 makes TryParse fail, so the error result comes
                    // back before any table access; Arg2 "12" looks up background 12.
                    if ( false == Int32.TryParse(Arg2, out Param1_int) ){ return Error_IntParamterFailed(); }
                    MST_Background_TableLineData CurrentData = null;
                    CurrentData = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Backgrounds.GetBackgroundDataByID(Param1_int);
                    if ( null == CurrentData ){ return Error_CSVTable_Error_WithIntegerParam(Param1_int); }
                    // A null or unknown Arg1 matches no case and leads to the null return at the
                    // end of Take.
                    switch(Arg1){
                        case "BackgroundID": return CurrentData.GetBackgroundID().ToString();
                        case "Status": return CurrentData.GetStatus().ToString();
                        case "FileName": return CurrentData.GetFileName().ToString();
                        case "JPNName": return CurrentData.GetJPNName().ToString();
                        default: break;
                    }
                    break;
                } // BackgroundTableData
                // Same flow as the background branch, with the row found through
                // Table_Bgms.GetDataByID and the ID field named BgmID.
                case "BgmTableData":{
                    if ( false == Int32.TryParse(Arg2, out Param1_int) ){ return Error_IntParamterFailed(); }
                    MST_Bgm_TableLineData CurrentData = null;
                    CurrentData = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Bgms.GetDataByID(Param1_int);
                    if ( null == CurrentData ){ return Error_CSVTable_Error_WithIntegerParam(Param1_int); }
                    switch(Arg1){
                        case "BgmID": return CurrentData.GetBgmID().ToString();
                        case "Status": return CurrentData.GetStatus().ToString();
                        case "FileName": return CurrentData.GetFileName().ToString();
                        case "JPNName": return CurrentData.GetJPNName().ToString();
                        default: break;
                    }
                    break;
                } // BgmTableData
                case "PlayerTitleTableData":{
                    // TotalCount is checked before Arg2 is parsed, so a count query needs no ID; a
                    // null Arg1 compares unequal and falls through to the ID path.
                    if ( 0 == String.Compare ("TotalCount", Arg1) ){
                        return SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Player_Titles.GetTotalCount().ToString();
                    }
                    if ( false == Int32.TryParse(Arg2, out Param1_int) ){ return Error_IntParamterFailed(); }
                    MST_Player_Title_TableLineData CurrentData = null;

                    CurrentData = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Player_Titles.GetTitleDataByID(Param1_int);
                    if ( null == CurrentData ){ return Error_CSVTable_Error_WithIntegerParam(Param1_int); }
                    switch(Arg1){
                        case "ID": return CurrentData.GetID().ToString();
                        case "Status": return CurrentData.GetStatus().ToString();
                        case "TypeCode": return CurrentData.GetTypeCode().ToString();
                        case "Name": return CurrentData.GetName().ToString();
                        case "Description": return CurrentData.GetDescription().ToString();
                        case "RewardID": return CurrentData.GetRewardID().ToString();
                        default: break;
                    }
                    break;
                } // PlayerTitleTableData
                // Arg1 picks either a total count, one of five search queries that each parse
                // their own integer arguments, or, when none of those match, a field of the row
                // whose ID is in Arg2. The checks run in order and each matched query returns, so
                // a query name never reaches the field map.
                case "VoiceTableData":{
                    if ( 0 == String.Compare ("TotalCount", Arg1) ){
                        return SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Voices.GetTotalCount().ToString();
                    }
                    MST_Voice_TableLineData CurrentData = null;

                    if ( 0 == String.Compare ("VoiceID", Arg1) ){
                        int TypeCode_Int = 0;
                        int Param1_Int = 0;
                        int Param2_Int = 0;
                        // Arg2 is the voice type code, Arg3 and Arg4 the two parameters; all three
                        // must parse or the lookup is skipped.
                        if ( false == Int32.TryParse(Arg2, out TypeCode_Int) ){ return Error_IntParamterFailed(); }
                        if ( false == Int32.TryParse(Arg3, out Param1_Int) ){ return Error_IntParamterFailed(); }
                        if ( false == Int32.TryParse(Arg4, out Param2_Int) ){ return Error_IntParamterFailed(); }
                        CurrentData = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Voices.GetDataByTypeAndParams(TypeCode_Int, Param1_Int, Param2_Int);
                        // When no row matches, the error helper is called for each parameter, but
                        // only the result of the final call, made with the type code, is returned.
                        if ( null == CurrentData ){
                            Error_CSVTable_Error_WithIntegerParam(Param1_Int);
                            Error_CSVTable_Error_WithIntegerParam(Param2_Int);
                            return Error_CSVTable_Error_WithIntegerParam(TypeCode_Int); 
                        }
                        return CurrentData.GetID().ToString();
                    }
                    if ( 0 == String.Compare ("VoiceIDByParam3AndOrderNo", Arg1) ){
                        int TypeCode_Int = 0;
                        int Param3_Int = 0;
                        int OrderNo_Int = 0;
                        if ( false == Int32.TryParse(Arg2, out TypeCode_Int) ){ return Error_IntParamterFailed(); }
                        if ( false == Int32.TryParse(Arg3, out Param3_Int) ){ return Error_IntParamterFailed(); }
                        if ( false == Int32.TryParse(Arg4, out OrderNo_Int) ){ return Error_IntParamterFailed(); }
                        // Here Arg3 carries the third parameter and Arg4 the order number, both
                        // passed with the type code from Arg2.
                        CurrentData = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Voices.GetDataByParamAndOrder(TypeCode_Int, Param3_Int, OrderNo_Int);
                        if ( null == CurrentData ){
                            Error_CSVTable_Error_WithIntegerParam(OrderNo_Int);
                            Error_CSVTable_Error_WithIntegerParam(Param3_Int);
                            return Error_CSVTable_Error_WithIntegerParam(TypeCode_Int); 
                        }
                        return CurrentData.GetID().ToString();
                    }
                    if ( 0 == String.Compare ("VoiceIDByParam1AndParam3", Arg1) ){
                        int TypeCode_Int = 0;
                        int Param1_Int = 0;
                        int Param3_Int = 0;
                        if ( false == Int32.TryParse(Arg2, out TypeCode_Int) ){ return Error_IntParamterFailed(); }
                        if ( false == Int32.TryParse(Arg3, out Param1_Int) ){ return Error_IntParamterFailed(); }
                        if ( false == Int32.TryParse(Arg4, out Param3_Int) ){ return Error_IntParamterFailed(); }
                        CurrentData = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Voices.GetDataByParam1AndParam3(TypeCode_Int, Param1_Int, Param3_Int);
                        if ( null == CurrentData ){
                            Error_CSVTable_Error_WithIntegerParam(Param1_Int);
                            Error_CSVTable_Error_WithIntegerParam(Param3_Int);
                            return Error_CSVTable_Error_WithIntegerParam(TypeCode_Int);
                        }
                        return CurrentData.GetID().ToString();
                    }
                    if ( 0 == String.Compare ("VoiceIDByParam3", Arg1) ){
                        int TypeCode_Int = 0;
                        int Param3_Int = 0;
                        // Only two integers are needed, the type code in Arg2 and the third
                        // parameter in Arg3; Arg4 is ignored.
                        if ( false == Int32.TryParse(Arg2, out TypeCode_Int) ){ return Error_IntParamterFailed(); }
                        if ( false == Int32.TryParse(Arg3, out Param3_Int) ){ return Error_IntParamterFailed(); }
                        CurrentData = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Voices.GetDataByParam3(TypeCode_Int, Param3_Int);
                        if ( null == CurrentData ){
                            Error_CSVTable_Error_WithIntegerParam(Param3_Int);
                            return Error_CSVTable_Error_WithIntegerParam(TypeCode_Int); 
                        }
                        return CurrentData.GetID().ToString();
                    }
                    if ( 0 == String.Compare ("VoiceCount", Arg1) ){
                        int TypeCode_Int = 0;
                        int Param1_Int = 0;
                        if ( false == Int32.TryParse(Arg2, out TypeCode_Int) ){ return Error_IntParamterFailed(); }
                        if ( false == Int32.TryParse(Arg3, out Param1_Int) ){ return Error_IntParamterFailed(); }
                        // Returns a count, not a row ID, and has no not-found branch: whatever the
                        // count method gives is turned into a string.
                        return SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Voices.GetDataCountByTypeAndParam1(TypeCode_Int, Param1_Int).ToString();
                    }
                    // Fallback path: Arg2 is a voice row ID and Arg1 names a field from the map
                    // below.
                    if ( false == Int32.TryParse(Arg2, out Param1_int) ){ return Error_IntParamterFailed(); }

                    CurrentData = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Voices.GetDataByID(Param1_int);
                    if ( null == CurrentData ){ return Error_CSVTable_Error_WithIntegerParam(Param1_int); }
                    // TryGetValue throws on a null key, so a null Arg1 skips the map and ends in
                    // the null return.
                    if ( null != Arg1) {
                        // Built on the first pass through here and kept for the life of the
                        // process; the capacity of 11 matches the number of entries added.
                        if ( null == MenuList) {
                            MenuList = new Dictionary<string, int>(11);
                            MenuList.Add("ID", 0);
                            MenuList.Add("Status", 1);
                            MenuList.Add("VoiceTypeCode", 2);
                            MenuList.Add("FileNameParam1", 3);
                            MenuList.Add("FileNameParam2", 4);
                            MenuList.Add("VoiceTypeParam1", 5);
                            MenuList.Add("VoiceTypeParam2", 6);
                            MenuList.Add("VoiceTypeParam3", 7);
                            MenuList.Add("DisplayText", 8);
                            MenuList.Add("OrderNo", 9);
                            MenuList.Add("FileName", 10);
                        }
                        int value = 0;
                        // Unknown names skip the switch and reach the null return. FileNameParam1
                        // and FileNameParam2 (cases 3 and 4) call the same getters as
                        // VoiceTypeParam1 and VoiceTypeParam2 (cases 5 and 6).
                        if (MenuList.TryGetValue(Arg1, out value)) {
                            switch (value) {
                                case 0: return CurrentData.GetID().ToString();
                                case 1: return CurrentData.GetStatus().ToString();
                                case 2: return CurrentData.GetVoiceTypeCode().ToString();
                                case 3: return CurrentData.GetVoiceTypeParam1().ToString();
                                case 4: return CurrentData.GetVoiceTypeParam2().ToString();
                                case 5: return CurrentData.GetVoiceTypeParam1().ToString();
                                case 6: return CurrentData.GetVoiceTypeParam2().ToString();
                                case 7: return CurrentData.GetVoiceTypeParam3().ToString();
                                case 8: return CurrentData.GetDisplayText().ToString();
                                case 9: return CurrentData.GetOrderNo().ToString();
                                // FileName is not read from the row: Constant_Table builds it from
                                // the row's type code and its first two type parameters.
                                case 10: return Constant_Table.GetVoiceFileNameByCodeAndParams(CurrentData.GetVoiceTypeCode(), CurrentData.GetVoiceTypeParam1(), CurrentData.GetVoiceTypeParam2());
                            }
                        }
                    }
                    break;
                } // VoiceTableData
                default: break;
            }            

            // Reached when TypeCode matches no branch or a branch's Arg1 matches no field; callers
            // get null rather than an error string.
            return null;
        }

    }
}
