/*
 * Sends post ID lists to the post list and like endpoints and reads back like counts.
 * CallTwiListAPI keeps the requested IDs in postIDList, and GetLikedCount later looks each one up
 * in TwiPosts, so the list call must come first.
 */
using System.Collections;
using System.Collections.Generic;
using fentaNor;
using Network;

namespace Data
{
    public class TwiineDataManager : SingletonMonoBehaviour<TwiineDataManager>
    {
        public Dictionary<int, TwiPostData> TwiPosts = new Dictionary<int, TwiPostData>();
        public List<int> postIDList;
        public List<int> likedCount;

        public TwiineDataManager Getself()
        {
            return this;
        }

        public IEnumerator CallTwiListAPI(List<int> PostIDList, TextController tc = null)
        {
            TwiListAPI Caller = new TwiListAPI(this);

            Caller.RenewDataSentToAPIServer();
            Caller.AddDataListSentByIntegerList("postIdList", PostIDList);
            postIDList = PostIDList;

            // API
            yield return StartCoroutine(Caller.CallAPIProcess());

            if (null != tc)
            {
                tc.SetText(Caller.DebugMessage);
            }
        }

        /// <summary>
        /// Sends two separate ID lists under their own keys and leaves postIDList unchanged.
        /// </summary>
        public IEnumerator CallTwiLikeAPI(List<int> PostIDList_1, List<int> PostIDList_2, TextController tc = null)
        {
            TwiLikeAPI Caller = new TwiLikeAPI(this);
            Caller.RenewDataSentToAPIServer();
            Caller.AddDataListSentByIntegerList("postIdList_1", PostIDList_1);
            Caller.AddDataListSentByIntegerList("postIdList_2", PostIDList_2);

            // API
            yield return StartCoroutine(Caller.CallAPIProcess());

            if (null != tc)
            {
                tc.SetText(Caller.DebugMessage);
            }
        }

        /// <summary>
        /// Builds a new list on each call, in postIDList order; it throws if postIDList is still
        /// null or if an ID has no entry in TwiPosts.
        /// </summary>
        public List<int> GetLikedCount()
        {
            likedCount = new List<int>();
            foreach (var postID in postIDList)
            {
                likedCount.Add(TwiPosts[postID].GetLikedCount());
            }
            return likedCount;
        }
    }
}
