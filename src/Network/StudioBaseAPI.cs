/*
 * Parses studio responses and writes league, occurrence and episode data into the EtudeDataManager
 * and AuditionDataManager singletons. Both league parsers treat a league value of "0" as no league
 * and store -1 for the ID and the point, and the end variant can write to AuditionDataManager's
 * old-value fields instead. ParsePuReData handles occurrence data for EtudeDataManager.
 * ParseEpisodeData walks the episode array, creates episodes by ID, copies event ranking data for
 * high IDs and can rebuild stages. ParseSingleEpisodeDataForEndAPI reads one episode ID for the
 * final or old audition record.
 */
using System;
using UnityEngine;
using Data;

namespace Network
{
    public class StudioBaseAPI : BaseAPI
    {
        /// <summary>
        /// conts to eps id
        /// </summary>
        private const int typeEvent = 15;

        public StudioBaseAPI(MonoBehaviour master) : base(master)
        {
            // No APIName is set here.
            Header = APIHeader.UID;
        }

        /// <summary>
        /// leagueに対する処理
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public Int32 ParseLeagueData(SimpleJSON.JSONNode data)
        {
            //■■■■■Status■■■■■
            if (string.IsNullOrEmpty(data.ToString()))
            {
                Debug.Log("<color=Red>g2 API Error: match data lost! </color>");
                return 1;
            }

            // Both checks return 1 with the same log text, so the log does not show which part was
            // missing.
            if (string.IsNullOrEmpty(data["league"].ToString()))
            {
                Debug.Log("<color=Red>g2 API Error: match data lost! </color>");
                return 1;
            }

            // The comparison matches only when league converts to the plain string "0". In that
            // case the ID and point become -1, while lastLeagueId and lastClassRewardId keep their
            // previous values.
            if (0 == string.Compare("0", data["league"]))
            {
                fentaNor.SingletonMonoBehaviour<Data.EtudeDataManager>.Instance.SetLeagueID(-1);
                fentaNor.SingletonMonoBehaviour<Data.EtudeDataManager>.Instance.SetLeaguePoint(-1);
            }
            else
            {
                //■■■■■league■■■■■
                fentaNor.SingletonMonoBehaviour<Data.EtudeDataManager>.Instance.SetLeagueID(TryReadSingleDataInteger((string)data["league"]["leagueId"], "leagueId"));
                // lastLeagueId and lastClassRewardId are read only by this parser; the end variant
                // takes just the ID and the point.
                fentaNor.SingletonMonoBehaviour<Data.EtudeDataManager>.Instance.SetLastLeagueID(TryReadSingleDataInteger((string)data["league"]["lastLeagueId"], "lastLeagueId"));
                fentaNor.SingletonMonoBehaviour<Data.EtudeDataManager>.Instance.SetLastClassRewardID(TryReadSingleDataInteger((string)data["league"]["lastClassRewardId"], "lastClassRewardId"));
                fentaNor.SingletonMonoBehaviour<Data.EtudeDataManager>.Instance.SetLeaguePoint(TryReadSingleDataInteger((string)data["league"]["leaguePoint"], "leaguePoint"));
            }

            return 0;

        }

        /// <summary>
        /// pureに対する処理
        /// </summary>
        /// <param name="data"></param>
        public void ParsePuReData(SimpleJSON.JSONNode data)
        {
            //■■■■■Status■■■■■
            if (CheckJsonDataNullOrEmpty(data["occurredPuRe"]) == 1)
            {
                // A result of 1 means occurredPuRe is absent: the flag becomes 0, and type, level,
                // deposit and hurdle keep their previous values.
                Debug.Log("<color=Red>g1 API PuRe Error: PuRe発生してない! </color>");
                //発生したポイントPUreがないのケース
                fentaNor.SingletonMonoBehaviour<Data.EtudeDataManager>.Instance.SetPureOccuredFlag(0);

                // The end time is overwritten with a fixed literal string, whereas the start
                // endpoint leaves the end time alone when nothing occurred.
                fentaNor.SingletonMonoBehaviour<Data.EtudeDataManager>.Instance.SetEndTime("1018-10-17 16:46:13");
            }
            else
            {
                // When the section is present, flag 1 and all five fields are taken from the
                // response.
                fentaNor.SingletonMonoBehaviour<Data.EtudeDataManager>.Instance.SetPureOccuredFlag(1);

                fentaNor.SingletonMonoBehaviour<Data.EtudeDataManager>.Instance.SetTypeCode(TryReadSingleDataInteger((string)data["occurredPuRe"]["typeCode"], "typeCode"));
                fentaNor.SingletonMonoBehaviour<Data.EtudeDataManager>.Instance.SetEndTime(TryReadSingleDataString((string)data["occurredPuRe"]["endTime"], "endTime"));
                fentaNor.SingletonMonoBehaviour<Data.EtudeDataManager>.Instance.SetLevel(TryReadSingleDataInteger((string)data["occurredPuRe"]["level"], "level"));
                fentaNor.SingletonMonoBehaviour<Data.EtudeDataManager>.Instance.SetDeposit(TryReadSingleDataInteger((string)data["occurredPuRe"]["deposit"], "deposit"));
                fentaNor.SingletonMonoBehaviour<Data.EtudeDataManager>.Instance.SetSuccessHurdle(TryReadSingleDataInteger((string)data["occurredPuRe"]["successHurdle"], "successHurdle"));
            }
        }


        /// <summary>
        /// Uses the same emptiness checks and "0" rule as ParseLeagueData but reads only the league
        /// ID and point. FlagOLD 0, the default, writes to EtudeDataManager, and any other value
        /// writes to AuditionDataManager's old-value fields. The method returns 1 on missing data
        /// and 0 otherwise.
        /// </summary>
        public int ParseLeagueDataforEndAPI(SimpleJSON.JSONNode data, int FlagOLD = 0)
        {
            //■■■■■Status■■■■■
            if (string.IsNullOrEmpty(data.ToString()))
            {
                Debug.Log("<color=Red>g2 API Error: match data lost! </color>");
                return 1;
            }

            if (string.IsNullOrEmpty(data["league"].ToString()))
            {
                Debug.Log("<color=Red>g2 API Error: match data lost! </color>");
                return 1;
            }

            // Any nonzero FlagOLD, not only 1, takes the old-value branch.
            if (FlagOLD == 0)
            {
                if (0 == string.Compare("0", data["league"]))
                {
                    fentaNor.SingletonMonoBehaviour<Data.EtudeDataManager>.Instance.SetLeagueID(-1);
                    fentaNor.SingletonMonoBehaviour<Data.EtudeDataManager>.Instance.SetLeaguePoint(-1);
                }
                else
                {
                    //■■■■■league■■■■■
                    fentaNor.SingletonMonoBehaviour<Data.EtudeDataManager>.Instance.SetLeagueID(TryReadSingleDataInteger((string)data["league"]["leagueId"], "leagueId"));
                    fentaNor.SingletonMonoBehaviour<Data.EtudeDataManager>.Instance.SetLeaguePoint(TryReadSingleDataInteger((string)data["league"]["leaguePoint"], "leaguePoint"));
                }
            }
            else
            {
                if (0 == string.Compare("0", data["league"]))
                {
                    fentaNor.SingletonMonoBehaviour<Data.AuditionDataManager>.Instance.SetLeagueIDOld(-1);
                    fentaNor.SingletonMonoBehaviour<Data.AuditionDataManager>.Instance.SetLeaguePointOld(-1);
                }
                else
                {
                    //■■■■■league■■■■■
                    fentaNor.SingletonMonoBehaviour<Data.AuditionDataManager>.Instance.SetLeagueIDOld(TryReadSingleDataInteger((string)data["league"]["leagueId"], "leagueId"));
                    fentaNor.SingletonMonoBehaviour<Data.AuditionDataManager>.Instance.SetLeaguePointOld(TryReadSingleDataInteger((string)data["league"]["leaguePoint"], "leaguePoint"));
                }
            }

            return 0;

        }

        /// <summary>
        /// EpisodeDataに対する処理
        /// EpisodeDataとStageDataはいっぺんに処理するかも
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public Int32 ParseEpisodeData(SimpleJSON.JSONNode data, int FlagUpdateEtudeOnly = 1)
        {
            //■■■■■Status■■■■■
            if (string.IsNullOrEmpty(data.ToString()))
            {
                Debug.Log("<color=Red>studio API Error: match data lost! </color>");
                return 1;
            }

            if (string.IsNullOrEmpty(data["episode"].ToString()))
            {
                Debug.Log("<color=Red>studio API Error: match data lost! </color>");
                return 1;
            }

            // With the default FlagUpdateEtudeOnly of 1, only episodes and the event fields are
            // updated; stages are cleared and rebuilt only when the caller passes 0.
            EtudeEpisode pepi = null;
            EtudeStage pesta = null;
            int readInt = -1;
            int ranking = -1;
            int rankingEnd = -1;
            string rankingEndTime = string.Empty;
            string closedTime = string.Empty;

            //1.clear all data
            if (FlagUpdateEtudeOnly == 0)
            {
                // Clearing happens only on the path that also rebuilds stages, so with the default
                // flag the existing episodes and stages are kept and only updated.
                fentaNor.SingletonMonoBehaviour<Data.EtudeDataManager>.Instance.ClearTotalEpisodesAndStages();
            }

            //■■■■■Status■■■■■
            if (CheckJsonDataNullOrEmpty(data["episode"]) == 0)
            {

                // Each array element is one episode, and all five fields are read before the ID
                // check.
                foreach (SimpleJSON.JSONNode iData in data["episode"].AsArray)
                {
                    readInt = TryReadSingleDataInteger((string)iData["episodeId"], "episodeId");
                    ranking = TryReadSingleDataInteger((string)iData["eventRanking"], "eventRanking");
                    rankingEnd = TryReadSingleDataInteger((string)iData["rankingEndFlag"], "rankingEndFlag");
                    rankingEndTime = TryReadSingleDataString((string)iData["rankingEndTime"], "rankingEndTime");
                    closedTime = TryReadSingleDataString((string)iData["closedTime"], "closedTime");

                    // A negative ID skips the whole element, including its event fields and
                    // stages.
                    if (readInt < 0)
                    {
                        Debug.Log("<color=Red>studio API Error: cannot get episode ID! :" + readInt + " </color>");
                        continue;
                    }
                    //5.Create IEpisodeData. or Get from SingletonMonoBehaviourClass
                    if (!fentaNor.SingletonMonoBehaviour<Data.EtudeDataManager>.Instance.TotalEpisodes.TryGetValue(readInt, out pepi))
                    {
                        // An episode is created the first time its ID is seen and reused
                        // afterwards.
                        pepi = new EtudeEpisode();
                        fentaNor.SingletonMonoBehaviour<Data.EtudeDataManager>.Instance.TotalEpisodes.Add(readInt, pepi);
                        pepi = fentaNor.SingletonMonoBehaviour<Data.EtudeDataManager>.Instance.TotalEpisodes[readInt];
                    }

                    // The ID is set in both cases, so the stored episode always matches its
                    // dictionary key.
                    pepi.SetEpisodeID(readInt);

                    // Event fields are held once in the manager rather than per episode, so the
                    // last qualifying episode in the array wins; for example, episodes 15 then 16
                    // leave 16's ranking stored.
                    if (readInt >= typeEvent)
                    {
                        fentaNor.SingletonMonoBehaviour<Data.EtudeDataManager>.Instance.SetEventRanking(ranking);
                        fentaNor.SingletonMonoBehaviour<Data.EtudeDataManager>.Instance.SetRankingEndFlag(rankingEnd);
                        fentaNor.SingletonMonoBehaviour<Data.EtudeDataManager>.Instance.SetRankingEndTime(rankingEndTime);
                        fentaNor.SingletonMonoBehaviour<Data.EtudeDataManager>.Instance.SetClosedTime(closedTime);
                    }

                    // With the default flag, each episode stops here and its stages are never
                    // read.
                    if (FlagUpdateEtudeOnly == 1)
                    {
                        continue;
                    }

                    if (CheckJsonDataNullOrEmpty(iData["stage"]) == 0)
                    {
                        // Each stage is a new object even when the episode already existed. It is
                        // added to the manager-wide map keyed by stage ID and also appended to the
                        // episode's list.
                        foreach (SimpleJSON.JSONNode sData in iData["stage"].AsArray)
                        {
                            //6.Create IStageData, And Add to Episode Data
                            pesta = new EtudeStage();

                            pesta.SetStageID(TryReadSingleDataInteger((string)sData["stageId"], "stageId"));

                            pesta.SetEpisodeID(pepi.GetEpisodeID());
                            pesta.SetStageStatus(TryReadSingleDataInteger((string)sData["stageStatus"], "stageStatus"));
                            // Proficiency, counts, score and missions are read only for stage
                            // status 1; other stages keep whatever a new EtudeStage holds.
                            if (pesta.GetStageStatus() == 1)
                            {
                                pesta.SetProficiency(TryReadSingleDataInteger((string)sData["proficiency"], "proficiency"));
                                pesta.SetClearCount(TryReadSingleDataInteger((string)sData["clearCount"], "clearCount"));
                                pesta.SetHighScore(TryReadSingleDataInteger((string)sData["highScore"], "highScore"));
                                //■■■■■Mission■■■■■
                                pesta.SetArchievedMissionNo(TryReadSingleDataString((string)sData["achievedMissionNoGroup"], "achievedMissionNoGroup"));
                                // Called after SetArchievedMissionNo, so it works from this
                                // stage's mission string.
                                pesta.ComputeAchievedMissions();
                            }

                            fentaNor.SingletonMonoBehaviour<Data.EtudeDataManager>.Instance.TotalEtudeStages.Add(pesta.GetStageID(), pesta);
                            pepi.Stages.Add(pesta);
                        }
                    }
                }
            }

            return 0;
        }


        /// <summary>
        /// EpisodeDataに対する処理
        /// EpisodeDataとStageDataはいっぺんに処理するかも
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public Int32 ParseSingleEpisodeDataForEndAPI(SimpleJSON.JSONNode data, int FlagOLD = 0)
        {
            //■■■■■Status■■■■■
            if (string.IsNullOrEmpty(data.ToString()))
            {
                Debug.Log("<color=Red>studio API Error: match data lost! </color>");
                return 1;
            }

            if (string.IsNullOrEmpty(data["episode"].ToString()))
            {
                Debug.Log("<color=Red>studio API Error: match data lost! </color>");
                return 1;
            }

            if (FlagOLD == 0)
            {
                // With FlagOLD 0, the ID is recorded as the final episode only when it is already
                // in TotalEpisodes, and an unknown ID changes nothing. Here episode is a single
                // object, not an array.
                int readInt = -1;
                EtudeEpisode pepi = null;
                SimpleJSON.JSONNode sData = null;
                //■■■■■Status■■■■■
                sData = data["episode"]["episodeId"];
                readInt = TryReadSingleDataInteger((string)sData, "episodeId");
                //Check Episode
                if (fentaNor.SingletonMonoBehaviour<Data.EtudeDataManager>.Instance.TotalEpisodes.TryGetValue(readInt, out pepi)) {
                        fentaNor.SingletonMonoBehaviour<Data.AuditionDataManager>.Instance.SetFinalEpisodeID(readInt);
                    }
            }
            else
            {
                // Any other FlagOLD replaces EpisodeDataOld with a new episode that carries only
                // the ID, whether or not that ID is known.
                fentaNor.SingletonMonoBehaviour<Data.AuditionDataManager>.Instance.EpisodeDataOld = new EtudeEpisode();
                fentaNor.SingletonMonoBehaviour<Data.AuditionDataManager>.Instance.EpisodeDataOld.SetEpisodeID(TryReadSingleDataInteger((string)data["episode"]["episodeId"], "episodeId"));

            }
            // Returns 0 once the episode section exists, whether or not the ID matched.
            return 0;
        }

    }
}
