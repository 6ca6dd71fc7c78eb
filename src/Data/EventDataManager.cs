/*
 * Keeps event reward and ranking entries in dictionaries and runs the coroutines that request
 * them. Both Call methods build a fresh API caller around this manager, reset its outgoing data,
 * and wait for the request in a coroutine started on this MonoBehaviour. RefreshReward and
 * RefreshRanking just empty the dictionaries. RankingForm and PlayerIndex are plain values stored
 * alongside them.
 */
using UnityEngine;
using fentaNor;
using System.Collections;
using System.Collections.Generic;
using Network;

namespace Data{
    /// <summary>
    /// This class option for Event Table
    /// </summary>
    public class EventDataManager : SingletonMonoBehaviour<EventDataManager>
    {
		public	Dictionary<int, EventReward> 	EventRewards;
        public  Dictionary<int, Top50>          Top50s;
        public  Dictionary<int, Top50>          EventRankings;
        public  int                             RankingForm;
        public  int                             PlayerIndex;

        /// <summary>
        /// The three dictionaries are created before the Refresh calls, which would fail on null
        /// otherwise. RankingForm and PlayerIndex keep the int default of 0.
        /// </summary>
        public EventDataManager()
        {
			EventRewards  = new System.Collections.Generic.Dictionary<int, EventReward>();
            Top50s = new Dictionary<int, Top50>();
            EventRankings = new Dictionary<int, Top50>();
            RefreshReward();
            RefreshRanking();
        }

        public EventDataManager GetSelf()
        {
            return(this);
        }

        public void RefreshReward()
        {
            EventRewards.Clear();
        }

        public void RefreshRanking()
        {
            Top50s.Clear();
            EventRankings.Clear();
        }

        public IEnumerator CallEventRewardAPI(TextController tc = null)
        {
            EventRewardAPI Caller = new EventRewardAPI(GetSelf());
            Caller.RenewDataSentToAPIServer();
            // The request coroutine runs on this component, and the text below is written only
            // after it completes.
            yield return(StartCoroutine(Caller.CallAPIProcess(0)));
			
            // The TextController is optional; when one is passed, it receives the caller's
            // DebugMessage.
            if(null != tc){
                tc.SetText(Caller.DebugMessage);
            }
        }

        public IEnumerator CallEventRankingAPI(TextController tc = null)
        {
            EventRankingAPI Caller = new EventRankingAPI(GetSelf());
            Caller.RenewDataSentToAPIServer();
            yield return(StartCoroutine(Caller.CallAPIProcess(0)));
			
            if(null != tc){
                tc.SetText(Caller.DebugMessage);
            }
        }

        public void SetRankingForm(int inRankingForm)
        {
            RankingForm = inRankingForm;
        }

        public int GetRankingForm()
        {
            return(RankingForm);
        }

        public void SetPlayerIndex(int inPlayerIndex)
        {
            PlayerIndex = inPlayerIndex;
        }

        public int GetPlayerIndex()
        {
            return(PlayerIndex);
        }
    }
}
