/*
 * Turns sections of audition API replies into data objects and stores them in the shared
 * AuditionDataManager singleton. Rival lists are rebuilt on each parse and keyed by rival number,
 * and each rival holds its cards keyed by card number. Single matches are appended to the
 * manager's match list, and final results then update five of those records by index. The parsers
 * return 1 when a required section prints as empty text and 0 when they run to completion. Scalar
 * fields are read through TryReadSingleDataInteger and TryReadSingleDataString, with the field
 * name passed as a label. Derived classes such as AuditionEndAPI and AuditionReadyAPI set the
 * endpoint name and call these parsers from their callbacks.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using fentaNor;
using Data;
using SimpleJSON;

namespace Network
{
	public class AuditionBaseAPI : StudioBaseAPI
	{
		/// <summary>
		/// Passes the owning MonoBehaviour to the base and sets the UID header type, which the
		/// derived classes set again.
		/// </summary>
		public AuditionBaseAPI(MonoBehaviour master) : base(master)
		{
			Header = APIHeader.UID;
		}

        /// <summary>
        /// Replaces the manager's rivals with those in the "rival" array after calling ClearRivals.
        /// When a rivalNo repeats, the first entry wins and later ones are logged and skipped; for
        /// example, rivalNo values 1, 2, 1 store two rivals. Cards inside each rival are handled
        /// the same way, so a repeated cardNo keeps only its first card.
        /// </summary>
        public int ParseRival(JSONNode data)
        {
            if (string.IsNullOrEmpty(data.ToString()))
            {
                Debug.Log("<color=Red>g2 API Error: match data lost! </color>");
                return 1;
            }

            if (string.IsNullOrEmpty(data["rival"].ToString()))
            {
                Debug.Log("<color=Red>g2 API Error: match data lost! </color>");
                return 1;
            }

            // Clearing happens only after both emptiness checks pass, so an empty reply returns 1
            // without calling ClearRivals.
            SingletonMonoBehaviour<AuditionDataManager>.Instance.ClearRivals();


            int RivalNo, CardNo;
            Data.RivalData Rd = null;
            Data.RivalCardData Rcd = null;

            if (!string.IsNullOrEmpty(data["rival"].ToString()))
            {

                foreach (JSONNode rivalDatum in data["rival"].AsArray)
                {
                    RivalNo = TryReadSingleDataInteger(rivalDatum["rivalNo"], "rivalNo");
                    if (SingletonMonoBehaviour<AuditionDataManager>.Instance.Rivals.TryGetValue(RivalNo, out Rd))
                    {
                        Debug.Log("<color=Red>g2ReadyAPI Warning: The Rival no repeated now at no=" + RivalNo + " ! </color>");
                        continue;
                    }

                    // The new object is added first and then fetched back, so every setter below
                    // writes into the stored instance.
                    SingletonMonoBehaviour<AuditionDataManager>.Instance.Rivals.Add(RivalNo, new Data.RivalData());
                    Rd = SingletonMonoBehaviour<AuditionDataManager>.Instance.Rivals[RivalNo];
                    Rd.SetRivalNo(RivalNo);
                    Rd.SetRivalUserName(TryReadSingleDataString(rivalDatum["rUserName"], "rUserName"));
                    Rd.SetRivalUserRank(TryReadSingleDataInteger(rivalDatum["rUserRank"], "rUserRank"));
                    Rd.SetRivalLeagueClass(TryReadSingleDataInteger(rivalDatum["rLeagueClass"], "rLeagueClass"));
                    Rd.SetRivalGroupCode(TryReadSingleDataInteger(rivalDatum["rGroupCode"], "rGroupCode"));

                    // A rival without a rivalCard section is still stored, with no cards.
                    if (!string.IsNullOrEmpty(rivalDatum["rivalCard"].ToString()))
                    {
                        foreach (JSONNode rivalCardDatum in rivalDatum["rivalCard"].AsArray)
                        {
                            CardNo = TryReadSingleDataInteger(rivalCardDatum["cardNo"], "cardNo");
                            if (Rd.Cards.TryGetValue(CardNo, out Rcd))
                            {
                                Debug.Log("<color=Red>g2ReadyAPI Warning: The Rival card no repeated now at rival no=" + RivalNo + "and cardno=" + CardNo + " ! </color>");
                                continue;
                            }

                            Rd.Cards.Add(CardNo, new Data.RivalCardData());
                            Rcd = Rd.Cards[CardNo];
                            Rcd.SetNo(CardNo);
                            Rcd.SetCardID(TryReadSingleDataInteger(rivalCardDatum["rCharacterCardId"], "rCharacterCardId"));
                            Rcd.SetSkillLevel(TryReadSingleDataInteger(rivalCardDatum["rSkillLevel"], "rSkillLevel"));
                            Rcd.SetParam1Prac(TryReadSingleDataInteger(rivalCardDatum["rParamPrac_1"], "rParamPrac_1"));
                            Rcd.SetParam2Prac(TryReadSingleDataInteger(rivalCardDatum["rParamPrac_2"], "rParamPrac_2"));
                            Rcd.SetParam3Prac(TryReadSingleDataInteger(rivalCardDatum["rParamPrac_3"], "rParamPrac_3"));
                            Rcd.SetCVLessonCount(TryReadSingleDataInteger(rivalCardDatum["rCvLessonCount"], "rCvLessonCount"));
                        }

                    }
                
                }

            }

            return 0;
        }

        /// <summary>
        /// Works like ParseRival, but "rival" is a single object rather than an array, so at most
        /// one rival is stored. It returns 1 instead of skipping when that rival number is already
        /// present, and it does not read rGroupCode.
        /// </summary>
        public int ParseRivalForEndAPI(JSONNode data)
        {
            if (string.IsNullOrEmpty(data.ToString()))
            {
                Debug.Log("<color=Red>g2 API Error: match data lost! </color>");
                return 1;
            }

            if (string.IsNullOrEmpty(data["rival"].ToString()))
            {
                Debug.Log("<color=Red>g2 API Error: match data lost! </color>");
                return 1;
            }

            SingletonMonoBehaviour<AuditionDataManager>.Instance.ClearRivals();


            int RivalNo, CardNo;
            Data.RivalData Rd = null;
            Data.RivalCardData Rcd = null;

            if (!string.IsNullOrEmpty(data["rival"].ToString()))
            {
                var rivalDatum = data["rival"];

                RivalNo = TryReadSingleDataInteger(rivalDatum["rivalNo"], "rivalNo");
                if (SingletonMonoBehaviour<AuditionDataManager>.Instance.Rivals.TryGetValue(RivalNo, out Rd))
                {
                    Debug.Log("<color=Red>g2ReadyAPI Warning: The Rival no repeated now at no=" + RivalNo + " ! </color>");
                    return 1;
                }

                SingletonMonoBehaviour<AuditionDataManager>.Instance.Rivals.Add(RivalNo, new Data.RivalData());
                Rd = SingletonMonoBehaviour<AuditionDataManager>.Instance.Rivals[RivalNo];
                Rd.SetRivalNo(RivalNo);
                Rd.SetRivalUserName(TryReadSingleDataString(rivalDatum["rUserName"], "rUserName"));
                Rd.SetRivalUserRank(TryReadSingleDataInteger(rivalDatum["rUserRank"], "rUserRank"));
                Rd.SetRivalLeagueClass(TryReadSingleDataInteger(rivalDatum["rLeagueClass"], "rLeagueClass"));

                if (!string.IsNullOrEmpty(rivalDatum["rivalCard"].ToString()))
                {
                    foreach (JSONNode rivalCardDatum in rivalDatum["rivalCard"].AsArray)
                    {
                        CardNo = TryReadSingleDataInteger(rivalCardDatum["cardNo"], "cardNo");
                        if (Rd.Cards.TryGetValue(CardNo, out Rcd))
                        {
                            Debug.Log("<color=Red>g2ReadyAPI Warning: The Rival card no repeated now at rival no=" + RivalNo + "and cardno=" + CardNo + " ! </color>");
                            continue;
                        }

                        Rd.Cards.Add(CardNo, new Data.RivalCardData());
                        Rcd = Rd.Cards[CardNo];
                        Rcd.SetNo(CardNo);
                        Rcd.SetCardID(TryReadSingleDataInteger(rivalCardDatum["rCharacterCardId"], "rCharacterCardId"));
                        Rcd.SetSkillLevel(TryReadSingleDataInteger(rivalCardDatum["rSkillLevel"], "rSkillLevel"));
                        Rcd.SetParam1Prac(TryReadSingleDataInteger(rivalCardDatum["rParamPrac_1"], "rParamPrac_1"));
                        Rcd.SetParam2Prac(TryReadSingleDataInteger(rivalCardDatum["rParamPrac_2"], "rParamPrac_2"));
                        Rcd.SetParam3Prac(TryReadSingleDataInteger(rivalCardDatum["rParamPrac_3"], "rParamPrac_3"));
                        Rcd.SetCVLessonCount(TryReadSingleDataInteger(rivalCardDatum["rCvLessonCount"], "rCvLessonCount"));
                    }

                }

            }

            return 0;
        }



        /// <summary>
        /// Copies three parameters per party slot from an object whose keys are 1-based slot
        /// numbers. It writes into the caller's existing array elements, so every slot that a key
        /// names must already hold an object. Key "1" fills PartyParams[0]. With a three-element
        /// array, key "4" becomes index 3 and key "0" becomes -1; both are logged and skipped, as
        /// are keys that are not integers. Slots with no key keep their old values.
        /// </summary>
        public int ParseWholeParams(JSONNode data, Data.Params[] PartyParams)
        {

            if (string.IsNullOrEmpty(data.ToString()))
            {
                Debug.Log("<color=Red>g2 API Error: whole party param data lost! </color>");
                return 1;
            }

            JSONNode json = null;
            int index = -1;
            Data.Params cur = null;
            foreach (string key in data.KeyofChilds)
            {


                if (!int.TryParse(key, out index))
                {
                    Debug.Log("<color=Red>g2 API Error: Wrong IndexName!" + key + "</color>");
                    continue;
                }

                json = data[key];
                // Converts the 1-based key to a 0-based array index before the range check.
                index--;

                if (index >= 0 && index < PartyParams.Length)
                {
                    cur = PartyParams[index];
                    cur.SetParam1(TryReadSingleDataInteger(json["1"], "PartyParams[" + index + "]_1"));
                    cur.SetParam2(TryReadSingleDataInteger(json["2"], "PartyParams[" + index + "]_2"));
                    cur.SetParam3(TryReadSingleDataInteger(json["3"], "PartyParams[" + index + "]_3"));

                }
                else
                {
                    Debug.Log("<color=Red>g2 API Error: Illegal Index number!" + index + "</color>");
                    continue;
                }



            }

            return 0;
        }

        /// <summary>
        /// Builds one match record and appends it to the manager's match list, so a match's
        /// position in that list follows the order of calls. Nothing is cleared here.
        /// </summary>
        public int ParseSingleMatch(JSONNode data)
        {
            if (string.IsNullOrEmpty(data.ToString()))
            {
                Debug.Log("<color=Red>g2 API Error: match data lost! </color>");
                return 1;
            }

            Data.AuditionMatchData amd = null;
            Data.Params singleParam = null;

            amd = new Data.AuditionMatchData();

            int temp1 = 0;
            int temp2 = 0;

            temp1 = TryReadSingleDataInteger(data["upAndDown"]["mUpFlag"], "mUpFlag");
            temp2 = TryReadSingleDataInteger(data["upAndDown"]["mDownFlag"], "mDownFlag");

            // The up flag is tested first. Up flag 1 gives 1, otherwise down flag 1 gives 2,
            // otherwise 0; both flags at 1 give 1, and mUpFlag 0 with mDownFlag 1 gives 2.
            if (temp1 == 1)
            {
                amd.SetMyUpDown(1);
            }
            else if (temp2 == 1)
            {
                amd.SetMyUpDown(2);
            }
            else
            {
                amd.SetMyUpDown(0);
            }

            temp1 = TryReadSingleDataInteger(data["upAndDown"]["rUpFlag"], "rUpFlag");
            temp2 = TryReadSingleDataInteger(data["upAndDown"]["rDownFlag"], "rDownFlag");
            if (temp1 == 1)
            {
                amd.SetRivalUpDown(1);
            }
            else if (temp2 == 1)
            {
                amd.SetRivalUpDown(2);
            }
            else
            {
                amd.SetRivalUpDown(0);
            }
            // In each mParam and rParam object, keys "1" to "3" map to the Param1 to Param3
            // setters; the checkpoint and skill sections below follow the same layout.
            amd.SetMyParam_UD_Param1(TryReadSingleDataInteger(data["upAndDown"]["mParam"]["1"], "upAndDown_mParam_1"));
            amd.SetMyParam_UD_Param2(TryReadSingleDataInteger(data["upAndDown"]["mParam"]["2"], "upAndDown_mParam_2"));
            amd.SetMyParam_UD_Param3(TryReadSingleDataInteger(data["upAndDown"]["mParam"]["3"], "upAndDown_mParam_3"));
            amd.SetRivalParam_UD_Param1(TryReadSingleDataInteger(data["upAndDown"]["rParam"]["1"], "upAndDown_rParam_1"));
            amd.SetRivalParam_UD_Param2(TryReadSingleDataInteger(data["upAndDown"]["rParam"]["2"], "upAndDown_rParam_2"));
            amd.SetRivalParam_UD_Param3(TryReadSingleDataInteger(data["upAndDown"]["rParam"]["3"], "upAndDown_rParam_3"));


            amd.SetCheckPointID(TryReadSingleDataInteger(data["checkPoint"]["cpId"], "cpId"));
            amd.SetMyParam_CP_Param1(TryReadSingleDataInteger(data["checkPoint"]["mParam"]["1"], "checkPoint_mParam_1"));
            amd.SetMyParam_CP_Param2(TryReadSingleDataInteger(data["checkPoint"]["mParam"]["2"], "checkPoint_mParam_2"));
            amd.SetMyParam_CP_Param3(TryReadSingleDataInteger(data["checkPoint"]["mParam"]["3"], "checkPoint_mParam_3"));
            amd.SetRivalParam_CP_Param1(TryReadSingleDataInteger(data["checkPoint"]["rParam"]["1"], "checkPoint_rParam_1"));
            amd.SetRivalParam_CP_Param2(TryReadSingleDataInteger(data["checkPoint"]["rParam"]["2"], "checkPoint_rParam_2"));
            amd.SetRivalParam_CP_Param3(TryReadSingleDataInteger(data["checkPoint"]["rParam"]["3"], "checkPoint_rParam_3"));

            amd.SetSkillMyCardID(TryReadSingleDataInteger(data["skill"]["mCharacterCardId"], "mCharacterCardId"));
            amd.SetSkillMySkillLevel(TryReadSingleDataInteger(data["skill"]["mSkillLevel"], "mSkillLevel"));
            amd.SetSkillRivalCardID(TryReadSingleDataInteger(data["skill"]["rCharacterCardId"], "rCharacterCardId"));
            amd.SetSkillRivalLevel(TryReadSingleDataInteger(data["skill"]["rSkillLevel"], "rSkillLevel"));
            amd.SetMyParam_Skill_Param1(TryReadSingleDataInteger(data["skill"]["mParam"]["1"], "skill_mParam_1"));
            amd.SetMyParam_Skill_Param2(TryReadSingleDataInteger(data["skill"]["mParam"]["2"], "skill_mParam_2"));
            amd.SetMyParam_Skill_Param3(TryReadSingleDataInteger(data["skill"]["mParam"]["3"], "skill_mParam_3"));
            amd.SetRivalParam_Skill_Param1(TryReadSingleDataInteger(data["skill"]["rParam"]["1"], "skill_rParam_1"));
            amd.SetRivalParam_Skill_Param2(TryReadSingleDataInteger(data["skill"]["rParam"]["2"], "skill_rParam_2"));
            amd.SetRivalParam_Skill_Param3(TryReadSingleDataInteger(data["skill"]["rParam"]["3"], "skill_rParam_3"));

            // Each cast entry adds one card id and one parameter set in the same order, so the two
            // lists stay index-aligned. The array is read only when CheckJsonDataNullOrEmpty
            // returns 0.
            if (!string.IsNullOrEmpty(data["friendshipCast"].ToString()))
            {
                if (CheckJsonDataNullOrEmpty(data["friendshipCast"]) == 0)
                {
                    foreach (JSONNode castDatum in data["friendshipCast"].AsArray)
                    {
                        amd.AddFriendshipCastUIDList(TryReadSingleDataInteger(castDatum["castMyCardId"], "castMyCardId"));
                        singleParam = new Data.Params();
                        singleParam.SetParam1(TryReadSingleDataInteger(castDatum["mParam"]["1"], "frCast_param_1"));
                        singleParam.SetParam2(TryReadSingleDataInteger(castDatum["mParam"]["2"], "frCast_param_2"));
                        singleParam.SetParam3(TryReadSingleDataInteger(castDatum["mParam"]["3"], "frCast_param_3"));
                        amd.MyParam_Friendship_Add(singleParam);
                    }
                }

            }

            amd.SetMatchEvalCode(TryReadSingleDataInteger(data["matchEvalCode"], "matchEvalCode"));

            // Appended at the end of the list, so callers that rely on match indexes must call
            // this once per match, in order.
            SingletonMonoBehaviour<AuditionDataManager>.Instance.Matches.Add(amd);

            return 0;
        }

        /// <summary>
        /// Writes final results into five match records, reading keys "1" to "5" of "match", so key
        /// "3" updates the record at index 2. Five records are visited whatever the reply holds.
        /// When GetMatchData returns null for an index, a new record is appended and then fetched
        /// again through GetMatchData at that same index.
        /// </summary>
        public int ParseMatchFinalResult(JSONNode data)
        {
            if (string.IsNullOrEmpty(data.ToString()))
            {
                Debug.Log("<color=Red>g2 API Error: match data lost! </color>");
                return 1;
            }

            if (string.IsNullOrEmpty(data["match"].ToString()))
            {
                Debug.Log("<color=Red>g2 API Error: match data lost! </color>");
                return 1;
            }

            Data.AuditionMatchData amd = null;
            int temp = 0;
            for (int i = 0; i < 5; ++i)
            {

                amd = SingletonMonoBehaviour<AuditionDataManager>.Instance.GetMatchData(i);
                if (amd == null)
                {
                    amd = new Data.AuditionMatchData();
                    SingletonMonoBehaviour<AuditionDataManager>.Instance.Matches.Add(amd);
                    amd = SingletonMonoBehaviour<AuditionDataManager>.Instance.GetMatchData(i);
                }

                amd.SetMatchEvalCode(TryReadSingleDataInteger(data["match"][(i + 1).ToString()]["matchEvalCode"], "matchEvalCode"));
                amd.SetLeaguePointUp(TryReadSingleDataInteger(data["match"][(i + 1).ToString()]["leaguePointUp"], "leaguePointUp"));
                // The class-up list is emptied before it is refilled, so a repeated call replaces
                // it; the offreco list below is appended to with no clear before it.
                amd.ClearLeagueClassUpList();
                if (CheckJsonDataNullOrEmpty(data["match"][(i + 1).ToString()]["leagueClassUp"]) == 0)
                {
                    foreach (JSONNode leagueClassUpDatum in data["match"][(i + 1).ToString()]["leagueClassUp"].AsArray)
                    {
                        // Entries are converted through their string form, and those that are not
                        // integers are dropped without logging.
                        if (int.TryParse(leagueClassUpDatum, out temp))
                            amd.AddLeagueClassUpList(temp);
                    }
                }
                amd.SetIntimacyUp(TryReadSingleDataInteger(data["match"][(i + 1).ToString()]["intimacyUp"], "intimacyUp"));
                if (CheckJsonDataNullOrEmpty(data["match"][(i + 1).ToString()]["offrecoUp"]) == 0)
                {
                    foreach (JSONNode offrecoUpDatum in data["match"][(i + 1).ToString()]["offrecoUp"].AsArray)
                    {
                        if (int.TryParse(offrecoUpDatum, out temp))
                            amd.AddOffrecoUpList(temp);
                    }
                }

            }
            return 0;
        }
    }
}
