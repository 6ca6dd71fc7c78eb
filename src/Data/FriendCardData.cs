/*
 * Stores one friend's card as a card ID and a CV lesson count, both private ints. The constructor
 * calls Refresh, so both start at 0, and Refresh can reset an instance for reuse.
 */
using UnityEngine;

namespace Data{
    public class FriendCardData
    {
        private int CardID;
        private int CVLessonCount;

        public FriendCardData()
        {
            Refresh();
        }

        public void Refresh()
        {
            CardID = 0;
            CVLessonCount = 0;
        }

        public void SetCardID(int inCardID)
        {
            CardID = inCardID;
        }
        public int GetCardID()
        {
            return(CardID);
        }

        public void SetCVLessonCount(int inCVLessonCount)
        {
            CVLessonCount = inCVLessonCount;
        }
        public int GetCVLessonCount()
        {
            return(CVLessonCount);
        }
    }
}
