/*
 * Keeps the friend list, a selection of friend IDs and a search ID, sends friend requests through
 * API caller objects, and orders the list for display. This manager is not a MonoBehaviour, so
 * each Call coroutine builds its caller around the TotalDataManager instance and starts the
 * request on that component. Sorting depends on LINQ OrderBy being stable: each later sort becomes
 * the primary order, and earlier sorts only break its ties. Each sort swaps in a new list, so a
 * list reference taken earlier is not re-sorted.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using fentaNor;
using Network;

namespace Data{
    public class FriendDataManager
    {
        private List<FriendData> Friends;
        private List<string> SelectedFriendIDs;
        private string SearchID;

        /// <summary>
        /// The two Initialize calls allocate the lists that the Refresh calls then clear, so this
        /// order must stay. SearchID ends up null.
        /// </summary>
        public FriendDataManager()
        {
            Initialize();
            Initialize_Setting();
            Refresh();
            Refresh_Setting();
        }

        public FriendDataManager GetSelf()
        {
            return(this);
        }

        /// <summary>
        /// Fields are added after RenewDataSentToAPIServer. The coroutine then waits until the
        /// request completes and copies the caller's DebugMessage into tc when one is given.
        /// </summary>
        public IEnumerator CallFriendAPI(int FriendStatus, TextController tc = null)
        {
            TotalDataManager TDM = TotalDataManager.Instance;
            FriendAPI Caller = new FriendAPI(TDM.GetSelf());
            Caller.RenewDataSentToAPIServer();
            Caller.InstallDataSentfriendAPI(FriendStatus, GetSelf());

            yield return(TDM.StartCoroutine(Caller.CallAPIProcess(0)));
			
            if(null != tc){
                tc.SetText(Caller.DebugMessage);
            }
        }

        public IEnumerator CallFriendSearchAPI(int TypeCode, TextController tc = null)
        {
            TotalDataManager TDM = TotalDataManager.Instance;
            FriendSearchAPI Caller = new FriendSearchAPI(TDM.GetSelf());
            Caller.RenewDataSentToAPIServer();
            string FriendID = string.Empty;

            // typeCode and friendId are both always sent. friendId is the stored search ID for
            // code 2 and an empty string otherwise. After Refresh_Setting, that search ID is null
            // until SetSearchID runs.
            Caller.AddDataSentToAPIServerInt("typeCode", TypeCode);

            if(TypeCode == 2)// 2 : Searching by ID
            {
                FriendID = GetSearchID();
                Caller.AddDataSentToAPIServer("friendId", FriendID);
            }
            else
            {
                Caller.AddDataSentToAPIServer("friendId", string.Empty);
            }

            yield return(TDM.StartCoroutine(Caller.CallAPIProcess(0)));

            if(null != tc){
                tc.SetText(Caller.DebugMessage);
            }
        }

        /// <summary>
        /// Sends the given IDs as one list field named friendIdList; the List overload below does
        /// the same for a List&lt;string&gt;.
        /// </summary>
        public IEnumerator CallFriendGiftAPI(string[] IDList, TextController tc = null)
        {
            TotalDataManager TDM = TotalDataManager.Instance;
            FriendGiftAPI Caller = new FriendGiftAPI(TDM.GetSelf());
            Caller.RenewDataSentToAPIServer();

            Caller.AddDataListSentByStringList("friendIdList", IDList);

            yield return(TDM.StartCoroutine(Caller.CallAPIProcess(0)));

            if(null != tc){
                tc.SetText(Caller.DebugMessage);
            }
        }

        public IEnumerator CallFriendGiftAPI(List<string> IDList, TextController tc = null)
        {
            TotalDataManager TDM = TotalDataManager.Instance;
            FriendGiftAPI Caller = new FriendGiftAPI(TDM.GetSelf());
            Caller.RenewDataSentToAPIServer();

            Caller.AddDataListSentByStringList("friendIdList", IDList);

            yield return(TDM.StartCoroutine(Caller.CallAPIProcess(0)));

            if(null != tc){
                tc.SetText(Caller.DebugMessage);
            }
        }

        /// <summary>
        /// A null friend is dropped, but duplicates are not checked, so the same ID can appear
        /// twice.
        /// </summary>
        public void AddFriend(FriendData Friend)
        {
            if(null == Friend){
                return;
            }

            Friends.Add(Friend);
        }

        public void Refresh()
        {
            Friends.Clear();
        }

        public void Initialize()
        {
            Friends = new List<FriendData>();
        }

        public List<FriendData> GetFriends()
        {
            return(Friends);
        }

        public void AddSelectedFriendID(string ID)
        {
            SelectedFriendIDs.Add(ID);
        }

        public void Initialize_Setting()
        {
            SelectedFriendIDs = new List<string>();
        }

        /// <summary>
        /// Clears only the selection and search state; Refresh resets the friend list itself.
        /// </summary>
        public void Refresh_Setting()
        {
            SelectedFriendIDs.Clear();
            SearchID = null;
        }

        public List<string> GetSelectedFriendIDs()
        {
            return(SelectedFriendIDs);
        }

        public void SetSearchID(string inSearchID)
        {
            SearchID = inSearchID;
        }

        public string GetSearchID()
        {
            return(SearchID);
        }

        /// <summary>
        /// Scans the list in order and returns the first friend whose ID string.Compare finds
        /// equal, or null when none matches.
        /// </summary>
        public FriendData GetFriendByID(string ID)
        {
            for(int i = 0; i < Friends.Count; i++)
            {
                if(0 == string.Compare(ID, Friends[i].GetFriendID()))
                {
                    return(Friends[i]);
                }
            }
            return(null);
        }

        /// <summary>
        /// Time fields are compared as strings in descending order, not parsed as dates. The card
        /// and character keys call the master-table lookups, so a friend with no card or no row
        /// sorts by -1, ahead of larger IDs. Rarity leaves the list unchanged.
        /// </summary>
        public void BaseSortByType(FriendDataSortType Type)
        {
            switch (Type)
            {
                case FriendDataSortType.FriendID:
                    Friends = Friends.OrderBy(o => o.GetFriendID()).ToList();
                    break;
                case FriendDataSortType.LoginTime:
                    Friends = Friends.OrderByDescending(o => o.GetLoginTime()).ToList();
                    break;
                case FriendDataSortType.FriendOKTime:
                    Friends = Friends.OrderByDescending(o => o.GetFriendOKTime()).ToList();
                    break;
                case FriendDataSortType.Rank:
                    Friends = Friends.OrderBy(o => o.GetRank()).ToList();
                    break;
                case FriendDataSortType.CardID:
                    Friends = Friends.OrderBy(o => o.GetCardID()).ToList();
                    break;
                case FriendDataSortType.CharaID:
                    Friends = Friends.OrderBy(o => o.GetCharaID()).ToList();
                    break;
                case FriendDataSortType.Rarity:
                    break;
            }
        }

        /// <summary>
        /// Sorts by friend ID and then, stably, by login time descending. The newest login comes
        /// first, and equal times stay in ID order.
        /// </summary>
        public void DefaultSort()
        {
            BaseSortByType(FriendDataSortType.FriendID);
            BaseSortByType(FriendDataSortType.LoginTime);
        }

        /// <summary>
        /// Starts from DefaultSort and then layers more sorts, with the last one as the primary
        /// key. For Rank, friends ranked 5, 2 and 2 end up ordered 2, 2, 5; the two rank-2 friends
        /// keep the newer FriendOKTime first and then the lower friend ID.
        /// </summary>
        public List<FriendData> GetSortedFriendList(FriendDataSortType Type)
        {
            DefaultSort();

            switch (Type)
            {
                case FriendDataSortType.FriendID:
                    BaseSortByType(Type);
                    break;
                case FriendDataSortType.FriendOKTime:
                    BaseSortByType(FriendDataSortType.FriendID);
                    BaseSortByType(Type);
                    break;
                case FriendDataSortType.LoginTime:
                    BaseSortByType(FriendDataSortType.FriendID);
                    BaseSortByType(FriendDataSortType.FriendOKTime);
                    BaseSortByType(Type);
                    break;
                case FriendDataSortType.Rank:
                    BaseSortByType(FriendDataSortType.FriendID);
                    BaseSortByType(FriendDataSortType.FriendOKTime);
                    BaseSortByType(Type);
                    break;
                // CardID and CharaID add nothing here, so they return the DefaultSort order.
                case FriendDataSortType.CardID:
                    break;
                case FriendDataSortType.CharaID:
                    break;
                case FriendDataSortType.Rarity:
                    // Because the final Rarity pass changes nothing, this case ends ordered by
                    // character ID, with ties broken by card ID, then FriendOKTime descending,
                    // then friend ID.
                    BaseSortByType(FriendDataSortType.FriendID);
                    BaseSortByType(FriendDataSortType.FriendOKTime);
                    BaseSortByType(FriendDataSortType.CardID);
                    BaseSortByType(FriendDataSortType.CharaID);
                    BaseSortByType(Type);
                    break;
            }
            // Returns the internal list itself, so callers see the stored order and can change it.
            return Friends;
        }

        public int GetFriendsCount()
        {
            return(Friends.Count);
        }
    }
}
