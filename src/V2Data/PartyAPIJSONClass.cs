/*
 * Holds one party's type, number, name and card IDs in public fields. The constructor copies a
 * list of card IDs into an array and leaves the array null when the list is null or empty.
 */
using Data;
using System.Collections.Generic;
using UnityEngine;

namespace V2Data
{
    public class PartyAPIJSONClass
    {
        public int partyTypeCode;
        public int partyNo;
        public string partyName;
        public int[] myCardId;

        public PartyAPIJSONClass(int PartyTypeCode, int PartyNo,string PartyName, List<int> CardUIDList)
        {
            partyTypeCode = PartyTypeCode;
            partyNo = PartyNo;
            partyName = PartyName;
            // A null list and an empty list both leave myCardId null, never an empty array.
            myCardId = null;
            if (CardUIDList != null)
            {
                if (CardUIDList.Count != 0)
                {
                    myCardId = new int[CardUIDList.Count];
                    for (int i = 0; i <CardUIDList.Count; i++)
                    {
                        myCardId[i] = CardUIDList[i];
                    }
                }
            }
        }
    }
}
