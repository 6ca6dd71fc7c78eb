/*
 * Holds one friend's profile: IDs, a status, time strings, ranks, a six-slot per-unit rank array
 * and a list of cards. Initialize must run before Refresh, because Refresh writes into the array
 * and the list that Initialize creates; the constructor calls them in that order. GetCardID and
 * GetCharaID resolve the first card through the card master table in TotalDataManager. Both return
 * -1 when there is no card or no matching row.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using fentaNor;
using Network;

namespace Data{
    public class FriendData
    {
        private string FriendID;
        private int FriendDispStatus;
        private string FriendApplyTime;
        private string FriendOKTime;
        private int IPSentFlag;
        private	string LoginTime;
        private	string NickName;
        private	string Comment;
        private int Title;
        private	int Rank;
        /// <summary>
        /// Six slots addressed by a 1-based unit ID; SetURank and GetURank shift the index down by
        /// one.
        /// </summary>
        private	int[] URank;
        private	List<FriendCardData> Cards;

        public FriendData()
        {
            // The order matters: Refresh loops over URank and clears Cards, and both would be null
            // before Initialize allocates them.
            Initialize();
            Refresh();
        }

        public void AddCard(FriendCardData Card)
        {
            // A null card is ignored, so the list holds only real entries.
            if(null == Card)
            {
                return;
            }
            Cards.Add(Card);
        }

        public void Refresh()
        {
            FriendID = string.Empty;
            FriendDispStatus = 0;
            FriendApplyTime = string.Empty;
            FriendOKTime = string.Empty;
            IPSentFlag = 0;
            LoginTime = string.Empty;
            NickName = string.Empty;
            Comment = string.Empty;
            Title = 0;
            Rank = 0;
            // Zeroes the existing array in place instead of reallocating it, so its length stays
            // 6.
            for(int i = 0; i < URank.Length; i++)
            {
                URank[i] = 0;
            }
            Cards.Clear();
        }

        public void Initialize()
        {
            URank = new int[6];
            Cards = new List<FriendCardData>();
        }

        /// <summary>
        /// Only the first card counts. The ID comes from the looked-up table row, so a card ID
        /// missing from the master table gives -1 even when a card exists.
        /// </summary>
        public int GetCardID()
        {
            MST_Character_Card_TableLineData CardData = null;
            TotalDataManager TDM = null;

            if(Cards.Count <= 0)
            {
                return(-1);
            }

            TDM = TotalDataManager.Instance;

            CardData = TDM.Table_Cards.GetCardDataByCardID(Cards[0].GetCardID());
            if(null == CardData)
            {
                return(-1);
            }

            return(CardData.GetCardID());
        }

        /// <summary>
        /// Does the same lookup as GetCardID but returns the character ID from the first card's
        /// table row, or -1 when there is no card or no row.
        /// </summary>
        public int GetCharaID()
        {
            MST_Character_Card_TableLineData CardData = null;
            TotalDataManager TDM = null;

            if(Cards.Count <= 0)
            {
                return(-1);
            }

            TDM = TotalDataManager.Instance;

            CardData = TDM.Table_Cards.GetCardDataByCardID(Cards[0].GetCardID());
            if(null == CardData)
            {
                return(-1);
            }

            return(CardData.GetCharaID());
        }

        public void SetFriendID(string inFriendID)
        {
            FriendID = inFriendID;
        }
        public string GetFriendID()
        {
            return(FriendID);
        }

        public void SetFriendDispStatus(int inFriendDispStatus)
        {
            FriendDispStatus = inFriendDispStatus;
        }
        public int GetFriendDispStatus()
        {
            return(FriendDispStatus);
        }

        public void SetFriendApplyTime(string inFriendApplyTime)
        {
            FriendApplyTime = inFriendApplyTime;
        }
        public string GetFriendApplyTime()
        {
            return(FriendApplyTime);
        }

        public void SetFriendOKTime(string inFriendOKTime)
        {
            FriendOKTime = inFriendOKTime;
        }
        public string GetFriendOKTime()
        {
            return(FriendOKTime);
        }

        public void SetIPSentFlag(int inIPSentFlag)
        {
            IPSentFlag = inIPSentFlag;
        }
        public int GetIPSentFlag()
        {
            return(IPSentFlag);
        }

        public void SetLoginTime(string inLoginTime)
        {
            LoginTime = inLoginTime;
        }
        public string GetLoginTime()
        {
            return(LoginTime);
        }

        public void SetNickName(string inNickName)
        {
            NickName = inNickName;
        }
        public string GetNickName()
        {
            return(NickName);
        }

        public void SetComment(string inComment)
        {
            Comment = inComment;
        }
        public string GetComment()
        {
            return(Comment);
        }

        public void SetTitle(int inTitle)
        {
            Title = inTitle;
        }

        public int GetTitle()
        {
            return(Title);
        }

        public void SetRank(int inRank)
        {
            Rank = inRank;
        }
        public int GetRank()
        {
            return(Rank);
        }

        public void SetURank(int UnitID, int Input)
        {
            // UnitID 1 maps to slot 0 and UnitID 6 to slot 5. A value of 0, 7 or anything else
            // outside 1..6 is silently ignored.
            int Pos = UnitID - 1;
            if(0 > Pos || URank.Length <= Pos)
            {
                return;
            }
            URank[Pos] = Input;
        }

        /// <summary>
        /// Returns the rank as text, or null for a unit ID outside 1..6. With UnitID 3 and a stored
        /// rank of 12, it returns "12".
        /// </summary>
        public string GetURank(int UnitID)
        {
            int Pos = UnitID - 1;
            if(0 > Pos || URank.Length <= Pos)
            {
                return(null);
            }
            return(URank[Pos].ToString());
        }

        public int GetCardCount()
        {
            return(Cards.Count);
        }

        /// <summary>
        /// Returns null for a position outside 0..Count-1 instead of throwing.
        /// </summary>
        public FriendCardData GetCard(int pos)
        {
            if(0 > pos || Cards.Count <= pos)
            {
                return(null);
            }
            return(Cards[pos]);
        }
    }
}
