/*
 * Two request classes rebuild event tables in EventDataManager from a reply. EventRankingAPI
 * refreshes the ranking, then fills Top50s from the top50 array and EventRankings from the
 * player's own ranking block. EventRewardAPI refreshes the rewards and fills EventRewards from
 * rankRewards. Both key each dictionary by the entry's 1-based position in its array and skip keys
 * that are already present. Their debug text overwrites DebugMessage with what those dictionaries
 * hold.
 */
using fentaNor;
using Data;
using SimpleJSON;
using UnityEngine;

namespace Network
{
    public class EventRankingAPI : BaseAPI
    {
        public EventRankingAPI(MonoBehaviour master) : base(master)
        {
            Header = APIHeader.UID;
            APIName = "eventRankingAPI";
        }
        /// <summary>
        /// Assigns rather than appends, so earlier debug text is discarded. It lists Top50s and
        /// then EventRankings, one entry per line.
        /// </summary>
        public override void SetDebugMessage()
        {
            DebugMessage = "Get EventRankingAPI infomation/ Also renew PlayerData with UID :"
                + SingletonMonoBehaviour<TotalDataManager>.Instance
                .playerdatamanager.GetPlayerUID() + " \n";
            DebugMessage += "Test EventReward Part:";
            DebugMessage += "\n";
            foreach (Top50 currTop50 in SingletonMonoBehaviour<EventDataManager>.Instance.Top50s.Values)
            {
                DebugMessage += "NickName:[" + currTop50.GetNickName() + "]:";
                DebugMessage += ",CharacterCardID:(" + currTop50.GetCharacterCardID() + ")";
                DebugMessage += ",ClassUpDesignFlag:(" + currTop50.GetClassUpDesignFlag() + ")";
                DebugMessage += ",Rank:(" + currTop50.GetRank() + ")";
                DebugMessage += ",TotalEventPoint:(" + currTop50.GetTotalEventPoint() + ")";
                DebugMessage += ",Comment:(" + currTop50.GetComment() + ")";
                DebugMessage += ",TitleID:(" + currTop50.GetTitleID() + ")";
                DebugMessage += "\n";
            }

            DebugMessage += "NickName:[" + SingletonMonoBehaviour<EventDataManager>.Instance.GetRankingForm() + "]:";
            DebugMessage += "NickName:[" + SingletonMonoBehaviour<EventDataManager>.Instance.GetPlayerIndex() + "]:";
            foreach (Top50 currTop50 in SingletonMonoBehaviour<EventDataManager>.Instance.EventRankings.Values)
            {
                DebugMessage += "NickName:[" + currTop50.GetNickName() + "]:";
                DebugMessage += ",CharacterCardID:(" + currTop50.GetCharacterCardID() + ")";
                DebugMessage += ",ClassUpDesignFlag:(" + currTop50.GetClassUpDesignFlag() + ")";
                DebugMessage += ",Rank:(" + currTop50.GetRank() + ")";
                DebugMessage += ",TotalEventPoint:(" + currTop50.GetTotalEventPoint() + ")";
                DebugMessage += ",Comment:(" + currTop50.GetComment() + ")";
                DebugMessage += ",TitleID:(" + currTop50.GetTitleID() + ")";
                DebugMessage += "\n";
            }

        }

        /// <summary>
        /// RefreshRanking runs before either dictionary is filled. The two counters i and j give
        /// the top-50 entries and the player's ranking entries independent keys, each starting at
        /// 1.
        /// </summary>
        public override void APICallback(JSONNode data)
        {
            int i = 0;
            int j = 0;
            SingletonMonoBehaviour<EventDataManager>.Instance.RefreshRanking();
            Top50 tempTop50;
            // Top50
            if (!string.IsNullOrEmpty(data["top50"].ToString()))
            {
                // This loop runs only when the string form of the top50 node is non-empty.
                foreach (JSONNode tempData in data["top50"].AsArray)
                {
                    // The counter rises before the lookup, so keys start at 1, and it rises even
                    // for a skipped entry; three entries map to keys 1, 2 and 3 whatever happens
                    // to each.
                    i++;
                    // A key already present in Top50s is logged and left as it is rather than
                    // overwritten.
                    if (SingletonMonoBehaviour<EventDataManager>.Instance.Top50s.TryGetValue(i, out tempTop50))
                    {
                        Debug.Log("<color=Red>EventRankingAPI Error: top50 with id[" + (string)tempData["top50"] + "(parse as [" + i + "] ) + ], ignore it </color>");
                        continue;
                    }
                    SingletonMonoBehaviour<EventDataManager>.Instance.Top50s.Add(i, new Top50());
                    tempTop50 = SingletonMonoBehaviour<EventDataManager>.Instance.Top50s[i];
                    // Each field is read by its JSON key through TryReadSingleDataString or
                    // TryReadSingleDataInteger; the title field is stored as the title ID.
                    tempTop50.SetNickName(TryReadSingleDataString((string)tempData["nickname"], "nickname"));
                    tempTop50.SetCharacterCardID(TryReadSingleDataInteger((string)tempData["characterCardId"], "characterCardId"));
                    tempTop50.SetClassUpDesignFlag(TryReadSingleDataInteger((string)tempData["classUpDesignFlag"], "classUpDesignFlag"));
                    tempTop50.SetRank(TryReadSingleDataInteger((string)tempData["rank"], "rank"));
                    tempTop50.SetTotalEventPoint(TryReadSingleDataInteger((string)tempData["totalEventPoint"], "totalEventPoint"));
                    tempTop50.SetComment(TryReadSingleDataString((string)tempData["comment"], "comment"));
                    tempTop50.SetTitleID(TryReadSingleDataInteger((string)tempData["title"], "title"));
                }
            }
            // The player's own block supplies rankingFrom (stored through SetRankingForm), the
            // player's index, and an eventRanking array. That array is handled like top50 but
            // keyed by j into EventRankings.
            if (!string.IsNullOrEmpty(data["myEventRankingInfo"].ToString()))
            {
                SingletonMonoBehaviour<EventDataManager>.Instance.SetRankingForm(
                TryReadSingleDataInteger((string)data["myEventRankingInfo"]["rankingFrom"], "rankingFrom")
                );
                SingletonMonoBehaviour<EventDataManager>.Instance.SetPlayerIndex(
                    TryReadSingleDataInteger((string)data["myEventRankingInfo"]["playerIndex"], "playerIndex")
                    );

                // Unlike top50, the eventRanking array gets no emptiness check of its own before
                // the loop.
                foreach (JSONNode tempData in data["myEventRankingInfo"]["eventRanking"].AsArray)
                {
                    j++;
                    // Same skip rule as for Top50s: an existing key j is logged and its entry
                    // kept.
                    if (SingletonMonoBehaviour<EventDataManager>.Instance.EventRankings.TryGetValue(j, out tempTop50))
                    {
                        Debug.Log("<color=Red>EventRewardAPI Error: eventRankings with id[" + (string)tempData["eventRanking"] + "(parse as [" + j + "] ) + ], ignore it </color>");
                        continue;
                    }

                    SingletonMonoBehaviour<EventDataManager>.Instance.EventRankings.Add(j, new Top50());
                    tempTop50 = SingletonMonoBehaviour<EventDataManager>.Instance.EventRankings[j];
                    tempTop50.SetNickName(TryReadSingleDataString((string)tempData["nickname"], "nickname"));
                    tempTop50.SetCharacterCardID(TryReadSingleDataInteger((string)tempData["characterCardId"], "characterCardId"));
                    tempTop50.SetClassUpDesignFlag(TryReadSingleDataInteger((string)tempData["classUpDesignFlag"], "classUpDesignFlag"));
                    tempTop50.SetRank(TryReadSingleDataInteger((string)tempData["rank"], "rank"));
                    tempTop50.SetTotalEventPoint(TryReadSingleDataInteger((string)tempData["totalEventPoint"], "totalEventPoint"));
                    tempTop50.SetComment(TryReadSingleDataString((string)tempData["comment"], "comment"));
                    tempTop50.SetTitleID(TryReadSingleDataInteger((string)tempData["title"], "title"));
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds the event reward tiers in EventRewards from the rankRewards array.
    /// </summary>
    public class EventRewardAPI : BaseAPI
    {
        public EventRewardAPI(MonoBehaviour master) : base(master)
        {
            Header = APIHeader.UID;
            APIName = "eventRewardAPI";
        }
        /// <summary>
        /// Overwrites DebugMessage with the player UID, followed by one line per stored reward
        /// showing its ranking ID and border point.
        /// </summary>
        public override void SetDebugMessage()
        {
            DebugMessage = "Get WalkListAPI infomation/ Also renew PlayerData with UID :"
                + SingletonMonoBehaviour<TotalDataManager>.Instance
                .playerdatamanager.GetPlayerUID() + " \n";

            DebugMessage += "Test EventReward Part:";
            DebugMessage += "\n";
            foreach (EventReward currRewards in SingletonMonoBehaviour<EventDataManager>.Instance.EventRewards.Values)
            {
                DebugMessage += "EventReardID:[" + currRewards.GetEventRankingID() + "]:";
                DebugMessage += ",BorderPoint:(" + currRewards.GetBorderPoint() + ")";
                DebugMessage += "\n";
            }
        }


        /// <summary>
        /// RefreshReward runs first. Each rankRewards entry becomes an EventReward constructed with
        /// its 1-based position, which is also its dictionary key.
        /// </summary>
        public override void APICallback(JSONNode data)
        {
            int i = 0;
            SingletonMonoBehaviour<EventDataManager>.Instance.RefreshReward();
            if (!string.IsNullOrEmpty(data["rankRewards"].ToString()))
            {
                EventReward tempReward;
                foreach (JSONNode tempData in data["rankRewards"].AsArray)
                {
                    i++;
                    // An existing key is logged and skipped, while the counter still advances.
                    if (SingletonMonoBehaviour<EventDataManager>.Instance.EventRewards.TryGetValue(i, out tempReward))
                    {
                        Debug.Log("<color=Red>EventRewardAPI Error: eventRanking with id[" + (string)tempData["eventRankingId"] + "(parse as [" + i + "] ) + ], ignore it </color>");
                        continue;
                    }

                    SingletonMonoBehaviour<EventDataManager>.Instance.EventRewards.Add(i, new EventReward(i));
                    tempReward = SingletonMonoBehaviour<EventDataManager>.Instance.EventRewards[i];
                    tempReward.SetBorderPoint(TryReadSingleDataInteger((string)tempData["eventRankingId"], "eventRankingId"));
                    tempReward.SetBorderPoint(TryReadSingleDataInteger((string)tempData["borderPoint"], "borderPoint"));

                }
            }

            // Rebuilds the debug text at the end, so it lists the rewards just parsed.
            SetDebugMessage();
        }
    }
}
