/*
 * Stores one reward border as a ranking ID paired with a point threshold, both private behind a
 * setter and getter. The constructor runs Refresh first, which zeroes both, and then stores the
 * given ID. A new instance therefore has BorderPoint 0 until SetBorderPoint is called.
 */
using UnityEngine;

namespace Data{
    //Event Reward Table
    public class EventReward
    {
        private int EventRankingID;
        private int BorderPoint;

        //constructor
        public EventReward(int ID)
        {
            Refresh();
            EventRankingID = ID;
        }

        //Call Refresh
        public void Refresh()
        {
            EventRankingID = 0;
            BorderPoint = 0;
        }

        //Setter EventRankingID
        public void SetEventRankingID(int inEventRankingID)
        {
            EventRankingID = inEventRankingID;
        }

        //Getter EventRankingID
        public int GetEventRankingID()
        {
            return (EventRankingID);
        }

        //Setter BorderPoint
        public void SetBorderPoint(int inBorderPoint)
        {
            BorderPoint = inBorderPoint;
        }

        //Getter BorderPoint
        public int GetBorderPoint()
        {
            return (BorderPoint);
        }
    }
}
