/*
 * Answers string queries about character pairs: fields of a pair row, a bonus derived from the
 * pair's compatibility, stage-based totals from both characters, and the pair ID for two character
 * IDs or for two owned card UIDs. Take picks the branch by TypeCode and the field by Arg1, and
 * each branch stores the pair row it looks up in the PairTableData field. Lookups by character
 * pass the smaller character ID first. Parse failures and missing rows or cards return an error
 * helper's result, and unmatched names return null.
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
    public class PairDataTake : BasicDataTake
    {
        /// <summary>
        /// Per-instance holder for the pair row found by the current call; each branch assigns it
        /// before reading it.
        /// </summary>
        MST_Character_Pair_TableLineData PairTableData = null;
        /// <summary>
        /// Static map from pair field names to switch cases, built with nine entries on first use
        /// and shared by every instance.
        /// </summary>
        private static Dictionary<string, int> PairList;
        public PairDataTake(){
            this.LinkData();
        }
        public void LinkData(){
        }
        public override string Take(string Arg1 = null, string Arg2 = null, string Arg3 = null, string Arg4 = null, string Arg5 = null ){
            int Param1_int = 0;
            int Param2_int = 0;
            switch(this.TypeCode){
                case "PairInfo":{
                    // Arg2 is the pair ID. The field is cleared first so a failed lookup leaves
                    // null rather than the previous pair.
                    if ( false == Int32.TryParse(Arg2, out Param1_int) ){ return Error_IntParamterFailed(); }
                    this.PairTableData = null;
                    this.PairTableData = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_CharacterPairs.GetPairDataByID(Param1_int);
                    if ( null == this.PairTableData ){ return Error_DataParseFailedByIntParamter(Param1_int);}
                    // A null Arg1 would make TryGetValue throw, so it goes straight to the null
                    // return.
                    if ( null != Arg1) {
                        int PlayerStage = 0;
                        MST_Character_TableLineData C1 = null;
                        MST_Character_TableLineData C2 = null;
                        int Compatibility = 0;
                        int value;
                        if ( null == PairList) {
                            PairList = new Dictionary<string, int>(9);
                            PairList.Add("PairID", 0);
                            PairList.Add("CharacterID1", 1);
                            PairList.Add("CharacterID2", 2);
                            PairList.Add("StatusCode", 3);
                            PairList.Add("PairName", 4);
                            PairList.Add("Compatibility", 5);
                            PairList.Add("PairBonus", 6);
                            PairList.Add("CharaCompatibilityOnStage", 7);
                            PairList.Add("TotalBonusOnStage", 8);
                        }
                        if (PairList.TryGetValue(Arg1, out value)) {
                            switch (value) {
                                case 0: return this.PairTableData.GetPairID().ToString();
                                case 1: return this.PairTableData.GetCharacterID1().ToString();
                                case 2: return this.PairTableData.GetCharacterID2().ToString();
                                case 3: return this.PairTableData.GetStatusCode().ToString();
                                case 4: return this.PairTableData.GetPairName().ToString();
                                case 5: return this.PairTableData.GetCompatibility().ToString();
                                // Maps compatibility 1 to 5 onto -30, -15, 0, +15 and +30 in steps
                                // of 15; any other value gives 0, so compatibility 2 returns
                                // "-15".
                                case 6: {
                                    int Base = this.PairTableData.GetCompatibility();
                                    int PairBonus = 0;

                                    switch(Base){
                                        case 1: { PairBonus = -15 - 15; break;}
                                        case 2: { PairBonus = -15; break;}
                                        case 3: { PairBonus = 0; break;}
                                        case 4: { PairBonus = 15; break;}
                                        case 5: { PairBonus = 15 + 15; break;}
                                        default:{ PairBonus = 0; break;}
                                    }

                                    return PairBonus.ToString();
                                    }
                                // Arg3 is the player stage and is parsed only for the two
                                // stage-based fields, so the other fields ignore it.
                                case 7: {
                                    if ( false == Int32.TryParse(Arg3, out PlayerStage) ){ return Error_IntParamterFailed(); }
                                    // Both characters are read from the character table; if the
                                    // first is missing, the error for its ID is returned before
                                    // the second is looked up.
                                    C1 = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Characters.GetCharacterDataByID(PairTableData.GetCharacterID1());
                                    if ( null == C1 ){ return Error_CSVTable_Error_WithIntegerParam(PairTableData.GetCharacterID1());}
                                    C2 = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Characters.GetCharacterDataByID(PairTableData.GetCharacterID2());
                                    if ( null == C2 ){ return Error_CSVTable_Error_WithIntegerParam(PairTableData.GetCharacterID2());}

                                    Compatibility = 0;
                                    // The result is the sum of the two characters' compatibility
                                    // at that stage, so values 2 and 1 give "3".
                                    Compatibility += C1.GetG3StageCompatibility(PlayerStage);
                                    Compatibility += C2.GetG3StageCompatibility(PlayerStage);
                                    return Compatibility.ToString();}
                                // Combines case 6's table with case 7's sum: the compatibility
                                // bonus plus five times the stage sum. With compatibility 4 (+15)
                                // and stage values 2 and 1, the result is 15 + 5 * 3 = 30.
                                case 8: {
                                    if ( false == Int32.TryParse(Arg3, out PlayerStage) ){ return Error_IntParamterFailed(); }
                                    C1 = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Characters.GetCharacterDataByID(PairTableData.GetCharacterID1());
                                    if ( null == C1 ){ return Error_CSVTable_Error_WithIntegerParam(PairTableData.GetCharacterID1());}
                                    C2 = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Characters.GetCharacterDataByID(PairTableData.GetCharacterID2());
                                    if ( null == C2 ){ return Error_CSVTable_Error_WithIntegerParam(PairTableData.GetCharacterID2());}

                                    Compatibility = 0;
                                    Compatibility += C1.GetG3StageCompatibility(PlayerStage);
                                    Compatibility += C2.GetG3StageCompatibility(PlayerStage);

                                    int Base = this.PairTableData.GetCompatibility();
                                    int FinalBonus = 0;

                                    switch(Base){
                                        case 1: { FinalBonus = -15 - 15; break;}
                                        case 2: { FinalBonus = -15; break;}
                                        case 3: { FinalBonus = 0; break;}
                                        case 4: { FinalBonus = 15; break;}
                                        case 5: { FinalBonus = 15 + 15;; break;}
                                        default:{ FinalBonus = 0; break;}
                                    }

                                    FinalBonus = FinalBonus + 5 * Compatibility;
                                    return FinalBonus.ToString();
                                    }
                            }
                        }
                    }
                    break;
                } // PairInfo
                case "PairInfoByCharaID":{
                    if ( false == Int32.TryParse(Arg2, out Param1_int) ){ return Error_IntParamterFailed(); }
                    if ( false == Int32.TryParse(Arg3, out Param2_int) ){ return Error_IntParamterFailed(); }
                    int A1 = 0;
                    int A2 = 0;

                    // Orders the IDs so the lookup gets the smaller one first: Arg2 7 with Arg3 3
                    // and Arg2 3 with Arg3 7 both query (3, 7). Equal IDs pass through unchanged.
                    if ( Param1_int <= Param2_int ){
                        A1 = Param1_int;
                        A2 = Param2_int;
                    }else{
                        A1 = Param2_int;
                        A2 = Param1_int;
                    }

                    PairTableData = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_CharacterPairs.GetPairDataByPairCharaIDs(A1, A2);
                    // The error reports only Arg2's value, whichever ID was passed first to the
                    // lookup.
                    if ( null == PairTableData ){ return Error_DataParseFailedByIntParamter(Param1_int);}

                    switch(Arg1){
                        case "PairID": return this.PairTableData.GetPairID().ToString();
                        default: break;
                    }                
                    break;
                } // PairInfoByCharaID
                case "PairInfoByCardUID":{
                    // Arg2 and Arg3 are card UIDs of the player's cards, resolved through
                    // MemberDataManager rather than through the master tables.
                    if ( false == Int32.TryParse(Arg2, out Param1_int) ){ return Error_IntParamterFailed(); }
                    if ( false == Int32.TryParse(Arg3, out Param2_int) ){ return Error_IntParamterFailed(); }

                    int uid1 = Param1_int;
                    int uid2 = Param2_int;

                    // 查找对应的卡牌对象
                    CardData card1 = SingletonMonoBehaviour<MemberDataManager>.Instance.GetCard(uid1);
                    CardData card2 = SingletonMonoBehaviour<MemberDataManager>.Instance.GetCard(uid2);

                    if (card1 == null) { return Error_DataParseFailedByIntParamter(uid1); }
                    if (card2 == null) { return Error_DataParseFailedByIntParamter(uid2); }

                    // Each card's card ID leads to its card table row, which gives the character
                    // ID; both steps must succeed for each card.
                    var C1 = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Cards.GetCardDataByCardID( card1.GetCardID() );
                    var C2 = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Cards.GetCardDataByCardID( card2.GetCardID() );

                    if (C1 == null) { return Error_DataParseFailedByIntParamter(card1.GetCardID()); }
                    if (C2 == null) { return Error_DataParseFailedByIntParamter(card2.GetCardID()); }

                    int CharaID1 = C1.GetCharaID();
                    int CharaID2 = C2.GetCharaID();

                    // Applies the same smaller-first order as the character-ID branch, so the two
                    // cards can be given in either order.
                    if ( CharaID1 > CharaID2 ){
                        int temp = CharaID1;
                        CharaID1 = CharaID2;
                        CharaID2 = temp;
                    }

                    PairTableData = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_CharacterPairs.GetPairDataByPairCharaIDs(CharaID1, CharaID2);
                    // The helper is called for both character IDs, and the result of the call with
                    // the larger ID is returned.
                    if ( null == PairTableData ) { 
                        Error_DataParseFailedByIntParamter(CharaID1);
                        return Error_DataParseFailedByIntParamter(CharaID2);
                    }

                    switch(Arg1){
                        case "PairID": return this.PairTableData.GetPairID().ToString();
                        default: break;
                    }                
                    break;
                } // PairInfoByCardUID
                default: break;
            }            

            // Reached when TypeCode matches no branch or Arg1 names no known field.
            return null;
        }

    }
}
