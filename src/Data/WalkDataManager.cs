/*
 * Keeps the state of the walk feature: stage records keyed by stage ID, a sortable list of stage
 * IDs, and the rewards of the last walk result. Each Call…API coroutine builds a new API caller
 * bound to this manager, resets its outgoing data, adds its parameters, runs it to completion and
 * can show its debug text. The Refresh methods reset groups of fields, and RefreshTotal, run by
 * the constructor, resets all of them. A count of previously obtained items is kept in PlayerPrefs
 * instead, so it outlives the session.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using fentaNor;
using Network;

namespace Data
{
	public class WalkDataManager : SingletonMonoBehaviour<WalkDataManager>
    {
        /// <summary>
        /// Keyed by stage ID; RefreshBasic clears it together with SortedStageIDList.
        /// </summary>
        public Dictionary<int, WalkStage> Stages;
		/// <summary>
		/// Not kept in order automatically; call SortStageIDList after filling it.
		/// </summary>
		public List<int> SortedStageIDList;
        public string LastOpenSceneTime;

        public int LevelExpUp;
        public List<int> PlayerRankUpList;
        public int Money1Up;

        public int AddedClearPairID;

        public List<int> ResultDropNoList;
        public List<int> AddedObtainedItemIDList;

        /// <summary>
        /// The lists are created before RefreshTotal, because RefreshBasic and RefreshEnd call
        /// Clear on them and would throw on null.
        /// </summary>
        public WalkDataManager()
        {
            Stages = new Dictionary<int, WalkStage>();
            this.SortedStageIDList = new List<int>();
            this.ResultDropNoList = new List<int>();
            this.AddedObtainedItemIDList = new List<int>();

            this.PlayerRankUpList = new List<int>();

            RefreshTotal();
        }

        public WalkDataManager GetSelf()
        {
            return this;
        }

        /// <summary>
        /// Stored as a string and saved to disk at once; GetG3PreviousObtainedItemCount parses it
        /// back.
        /// </summary>
        public void SetG3PreviousObtainedItemCount(string G3PreviousObtainedItemCount)
        {
            PlayerPrefs.SetString("G3PreviousObtainedItemCount", G3PreviousObtainedItemCount);
            PlayerPrefs.Save();
        }
        public int GetG3PreviousObtainedItemCount()
        {
            // Defaults to "0" when the key is missing. A stored "12" returns 12, and an empty or
            // non-numeric value such as "abc" returns 0.
            string value = PlayerPrefs.GetString("G3PreviousObtainedItemCount", "0");

            // processing
            if (string.IsNullOrEmpty(value))
            {
                return 0;
            }
            else
            {
                int ret_value = 0;
                return (int.TryParse(value, out ret_value)) ? ret_value : 0;
            }
        }

        /// <summary>
        /// walk/pair
        /// </summary>
        public IEnumerator CallWalkPairAPI(int[] CardUID, TextController tc = null)
        {
            WalkPairAPI Caller = new WalkPairAPI(this);

            Caller.RenewDataSentToAPIServer();

            // This overload passes an array; the List overload below sends the same key and is
            // otherwise identical.
            Caller.AddDataListSentByIntegerList("myCardId", CardUID);

            // API
            yield return StartCoroutine(Caller.CallAPIProcess());

            if (null != tc)
            {
                tc.SetText(Caller.DebugMessage);
            }
        }
        public IEnumerator CallWalkPairAPI(List<int> CardUID, TextController tc = null)
        {
            WalkPairAPI Caller = new WalkPairAPI(this);

            Caller.RenewDataSentToAPIServer();

            Caller.AddDataListSentByIntegerList("myCardId", CardUID);

            // API
            yield return StartCoroutine(Caller.CallAPIProcess());

            if (null != tc)
            {
                tc.SetText(Caller.DebugMessage);
            }
        }

        /// <summary>
        /// walk/list
        /// </summary>
        public IEnumerator CallWalkListAPI(TextController tc = null)
        {
            // Builds a caller bound to this manager and adds no parameters before sending.
            WalkListAPI Caller = new WalkListAPI(this);
            Caller.RenewDataSentToAPIServer();

            // API
            yield return StartCoroutine(Caller.CallAPIProcess());

            if (null != tc)
            {
                tc.SetText(Caller.DebugMessage);
            }
        }
        public IEnumerator CallWalkListAPI(int CardUID1, int CardUID2, int IsInScene = 0, TextController tc = null) 
        {
            WalkListAPI Caller = new WalkListAPI(this);
            Caller.RenewDataSentToAPIServer();

            // API
            yield return StartCoroutine(Caller.CallAPIProcess());

            if (null != tc)
            {
                tc.SetText(Caller.DebugMessage);
            }
        }

        /// <summary>
        /// walk/start
        /// </summary>
        public IEnumerator CallWalkStartAPI(int CardUID1, int CardUID2, int StageID, TextController tc = null)
        {
            WalkStartAPI Caller = new WalkStartAPI(this);
            Caller.RenewDataSentToAPIServer();

            Caller.AddDataSentToAPIServerInt("stageId", StageID);

            // API
            yield return StartCoroutine(Caller.CallAPIProcess());

            if (null != tc)
            {
                tc.SetText(Caller.DebugMessage);
            }
        }
        public IEnumerator CallWalkStartAPI(int StageID, TextController tc = null)
        {
            WalkStartAPI Caller = new WalkStartAPI(this);
            Caller.RenewDataSentToAPIServer();
            Caller.AddDataSentToAPIServerInt("stageId", StageID);

            // API
            yield return StartCoroutine(Caller.CallAPIProcess());

            if (null != tc)
            {
                tc.SetText(Caller.DebugMessage);
            }
        }

        /// <summary>
        /// walk/end
        /// </summary>
        public IEnumerator CallWalkEndAPI(int TypeCode, TextController tc = null)
        {
            WalkEndAPI Caller = new WalkEndAPI(this);
            Caller.RenewDataSentToAPIServer();

            Caller.AddDataSentToAPIServerInt("typeCode", TypeCode);

            // API
            yield return StartCoroutine(Caller.CallAPIProcess());

            if (null != tc)
            {
                tc.SetText(Caller.DebugMessage);
            }
        }

        /// <summary>
        /// List&lt;int&gt;.Sort sorts ascending in place, so anyone holding this list sees the new
        /// order.
        /// </summary>
        public void SortStageIDList()
        {
            SortedStageIDList.Sort();
        }

		/// <summary>
		/// The groups touch disjoint fields, so the order of these calls does not change the
		/// result.
		/// </summary>
		public void RefreshTotal()
        {
			RefreshBasic ();
            RefreshList();
            RefreshStart();
            RefreshEnd();
		}

        public void RefreshBasic()
        {
            Stages.Clear();
            SortedStageIDList.Clear();
        }

        public void RefreshList()
        {
            this.LastOpenSceneTime = String.Empty;
        }

        public void RefreshStart()
        {

        }

        

        /// <summary>
        /// Clears every reward result of the last walk: counts go to 0 and lists are emptied in
        /// place, so references handed out by the getters see them empty too.
        /// </summary>
        public void RefreshEnd()
        {
            this.AddedClearPairID = 0;
            this.ResultDropNoList.Clear();
            this.AddedObtainedItemIDList.Clear();
            this.LevelExpUp = 0;
            this.PlayerRankUpList.Clear();
            this.Money1Up = 0;
        }

        public void SetLevelExpUp(int inLevelExpUp) 
        {
            this.LevelExpUp = inLevelExpUp;
        }
        public int GetLevelExpUp()
        {
            return this.LevelExpUp;
        }

        public void SetMoney1Up(int inMoney1Up)
        {
            this.Money1Up = inMoney1Up;
        }
        public int GetMoney1Up()
        {
            return this.Money1Up;
        }

        public void SetAddedClearPairID(int inAddedClearPairID)
        {
            this.AddedClearPairID = inAddedClearPairID;
        }
        public int GetAddedClearPairID()
        {
            return this.AddedClearPairID;
        }
        
        /// <summary>
        /// Returns the stored list itself, so changes made by a caller change this manager's data.
        /// </summary>
        public List<int> GetResultDropNoList()
        {
            return this.ResultDropNoList;
        }
        public int GetResultDropNoCount()
        {
            return this.ResultDropNoList.Count;
        }
        /// <summary>
        /// Index guard: for a list of 3, x from 0 to 2 returns the number as text, and anything
        /// else, including -1 or 3, returns null instead of throwing.
        /// </summary>
        public string GetResultDropNo(int x)
        {

            if (x >= 0 && x < this.ResultDropNoList.Count)
            {
                return this.ResultDropNoList[x].ToString();
            }

            return null;
        }

        public List<int> GetAddedObtainedItemIDList()
        {
            return this.AddedObtainedItemIDList;
        }
        public int GetAddedObtainedItemIDCount()
        {
            return this.AddedObtainedItemIDList.Count;
        }
        /// <summary>
        /// Same guard as GetResultDropNo, applied to the obtained item list.
        /// </summary>
        public string GetAddedObtainedItemID(int x)
        {
            if (x >= 0 && x < this.AddedObtainedItemIDList.Count)
            {
                return this.AddedObtainedItemIDList[x].ToString();
            }
            return null;
        }
        public List<int> GetPlayerRankUpList()
        {
            return this.PlayerRankUpList;
        }
        public int GetPlayerRankUpCount()
        {
           // Logs the count with Unity rich-text color before returning it.
           Debug.Log("<color=\"yellow\"> Walk GetPlayerRankUpCount:" + this.PlayerRankUpList.Count + "</color>");
            return this.PlayerRankUpList.Count;
        }
        /// <summary>
        /// Returns null on an out-of-range index, as the other indexed getters do.
        /// </summary>
        public string GetPlayerRankUp(int x)
        {
            if (x >= 0 && x < this.PlayerRankUpList.Count)
            {
                return this.PlayerRankUpList[x].ToString();
            }
            return null;
        }

    }
}
