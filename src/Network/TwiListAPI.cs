/*
 * Defines the UID-headed twiListAPI request; its callback copies each post's liked count from the
 * response into the shared TwiPosts dictionary, keyed by the IDs already held in postIDList.
 */
using UnityEngine;
using fentaNor;
using Data;
using SimpleJSON;

namespace Network
{
    public class TwiListAPI : TwiineBaseAPI
    {
        private TwiPostData _twiPostData = null;
        public TwiListAPI(MonoBehaviour master) : base(master)
        {
            this.Header = APIHeader.UID;
            this.APIName = "twiListAPI";
        }

        public override void APICallback(JSONNode data)
        {
            if (this.CheckJsonDataNullOrEmpty(data["post"]) == 0)
            {
                JSONNode postarray = data["post"];
                Debug.LogError(postarray.ToString());
                // The loop runs over postIDList, not over the response, so the i-th response entry
                // is paired with the i-th stored ID; a missing dictionary entry is first created
                // with TwiPostData(-1).
                for (int i = 0; i < TwiineDataManager.Instance.postIDList.Count; i++)
                {
                    if (!TwiineDataManager.Instance.TwiPosts.ContainsKey(TwiineDataManager.Instance.postIDList[i]))
                    {
                        TwiineDataManager.Instance.TwiPosts.Add(TwiineDataManager.Instance.postIDList[i], new TwiPostData(-1));
                    }
                    _twiPostData = TwiineDataManager.Instance.TwiPosts[TwiineDataManager.Instance.postIDList[i]];
                    _twiPostData.SetLikedCount(TryReadSingleDataInteger(postarray[i]["likedCount"], "likedCount"));
                }
                
            }
            

        }

    }
}
