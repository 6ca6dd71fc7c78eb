/*
 * Holds one party: its ID, type, number, name, five card slots and sub-card UIDs, plus link IDs
 * derived from the characters in its slots. UpdateLinkID resolves each slot value to a card
 * through MemberDataManager, then to a character ID through the card master table. It passes the
 * whole character list to the character link table to get the link IDs. Any failed step leaves
 * LinkIDs null, and the link accessors then report zero links.
 */
using System.Collections.Generic;

using fentaNor;
using Data;
// Debug
using UnityEngine;

namespace V2Data
{
    public class PartyData
    {
        // members
        private int UID;
        private int TypeCode;
        private int No;
        private string Name;
        /// <summary>
        /// Refresh gives five slots, all starting at 0.
        /// </summary>
        private int[] CardID;
        // class members
        public List<int> SubCardUIDs;
        public List<int> LinkIDs;

        public PartyData(int uid = -1)
        {
            // Created before Refresh runs, because Refresh clears it.
            SubCardUIDs = new List<int>();
            LinkIDs = null;
            Refresh();
            UID = uid;
        }

        public int GetCardsCount()
        {
            return CardID.Length;
        }

        public void UpdateLinkID()
        {
            // Slots are resolved in order. A slot value that MemberDataManager does not resolve
            // stops the whole update.
            int[] CharaIDs = new int[CardID.Length];
            for (int i = 0; i < CardID.Length; i++)
            {
                CardData Card = MemberDataManager.Instance.GetCard(CardID[i]);
                // Get Chara ID from CardData
                if (Card==null)
                {
                    Debug.Log("<color=\"Red\">xxxxxx UpdateLinkID Failed xxxxxx UID=" + CardID[i] + " </color>");
                    // LinkIDs is set to null rather than left with its previous value, so a party
                    // with an unresolved slot reports zero links.
                    LinkIDs = null;
                    return;
                }
                MST_Character_Card_TableLineData CardInfo = TotalDataManager.Instance.Table_Cards.GetCardDataByCardID(Card.GetCardID());
                if (CardInfo == null)
                {
                    Debug.Log("<color=\"Red\">xxxxxx UpdateLinkID Failed xxxxxx CardID=" + Card.GetCardID() + " </color>");
                    LinkIDs = null;
                    return;
                }
                CharaIDs[i] = CardInfo.GetCharaID();

            }
            string sDebugString = "Debug UpdateLinkID:";
            for (int i = 0; i < CharaIDs.Length; i++)
            {
                sDebugString += CharaIDs[i] + ",";
			}
			Debug.Log(sDebugString);
            // Gets one character ID per slot, in slot order.
            LinkIDs = TotalDataManager.Instance.Table_Character_Links.GetLinkIDsByCharaIDs(CharaIDs);
		}

        public int GetLinkIDCount()
        {
            if (LinkIDs == null)
                return (0);
            else
                return (LinkIDs.Count);
        }
        
        public int GetLinkID(int x)
        {
            if (LinkIDs == null)
                return (0);
            if (x >= 0 && x < LinkIDs.Count)
            {
                return LinkIDs[x];
            }
            return (0); // should return 0 link if none is found.
        }

        // Refresh
        public void Refresh()
        {
            UID = 0;
            TypeCode = 0;
            No = 0;
            Name = string.Empty;
            CardID = new int[5];
            for (int i=0; i<5; i++)
            {
                CardID[i] = 0;
            }
            SubCardUIDs.Clear();
            // Refresh also drops the links, so UpdateLinkID has to run again once the slots are
            // filled.
            LinkIDs = null;
        }

        // Get/Set Functions
        #region Access Func
        public void SetUID(int inUID) { UID = inUID; }
        public int GetUID() { return UID; }
        public void SetTypeCode(int inTypeCode) { TypeCode = inTypeCode; }
        public int GetTypeCode() { return TypeCode; }
        public void SetNo(int inNo) { No = inNo; }
        public int GetNo() { return No; }
        public void SetName(string inName) { Name = inName; }
        public string GetName() { return Name; }
        /// <summary>
        /// pos must be 0 to 4; any other value throws IndexOutOfRangeException, while GetCardID
        /// returns 0 for the same out-of-range index.
        /// </summary>
        public void SetCardID(int inCardID, int pos) { CardID[pos] = inCardID; }
        public int GetCardID(int x)
        {
            if (x >= 0 && x < CardID.Length)
            {
                return CardID[x];
            }
            return (0); // should return 0 link if none is found.
        }
        public List<int> GetSubCardUIDs() { return SubCardUIDs; }
        public int GetSubCardUIDsCount() { return SubCardUIDs.Count; }
        /// <summary>
        /// Returns the UID as text, or null for an index outside the list.
        /// </summary>
        public string GetSubCardUIDByPos(int x)
        {
            if (x >= 0 && x < SubCardUIDs.Count)
            {
                return SubCardUIDs[x].ToString();
            }
            return null;
        }
        #endregion
    }
}
