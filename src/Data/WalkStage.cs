/*
 * Holds one walk stage's ID and status, plus its obtained item IDs stored as a comma-separated
 * string and turned into an integer list on demand.
 */
using System;
using System.Collections.Generic;
using fentaNor;
using UnityEngine;

namespace Data
{
    public class WalkStage
    {

        private int StageID;
		private int StageStatus;
        private string ObtainedItemIDs;
		private List<int> ObtainedItemIDsList;

        public WalkStage(int ID)
        {
            // The list is created before Refresh, which clears it, and StageID is assigned after
            // Refresh, which zeroes it.
            this.ObtainedItemIDsList = new List<int>();
			Refresh();
			StageID = ID;
        }

        public int LinkCSV()
        {
            return 0;
        }

		public void Refresh()
		{
			this.StageID = 0;
			this.StageStatus = 0;
            this.ObtainedItemIDs = string.Empty;
            this.ObtainedItemIDsList.Clear();

		}

        public void SetStageID(int inStageID)
        {
            this.StageID = inStageID;
        }
        public int GetStageID()
         {
            return this.StageID;
         }
        public void SetStageStatus(int inStageStatus)
        {
            this.StageStatus = inStageStatus;
        }
        public int GetStageStatus()
        {
            return this.StageStatus;
        }
        public void SetObtainedItemIDs(string inObtainedItemIDs)
        {
            this.ObtainedItemIDs = inObtainedItemIDs;
        }
        public string GetObtainedItemIDs()
        {
            return this.ObtainedItemIDs;
        }
        public void ComputeObtainedItemIDsList()
        {
            this.ObtainedItemIDsList.Clear();
            if (!String.IsNullOrEmpty(this.ObtainedItemIDs))
            {
                // Entries that do not parse are skipped, so "3,x,7" gives [3, 7]; int.TryParse
                // also accepts surrounding spaces, so "3, 7" gives [3, 7].
                string[] g3_item = this.ObtainedItemIDs.Split(',');

                for (int i = 0; i < g3_item.Length; i++)
                {
                    int m;

                    if (int.TryParse(g3_item[i], out m))
                    {
                        this.ObtainedItemIDsList.Add(m);
                    }
                }
            }
        }
        public List<int> GetObtainedItemIDsList()
        {
            // Reparses the string on every call and refills the same list object, so a list
            // obtained earlier changes as well.
            ComputeObtainedItemIDsList();
            return this.ObtainedItemIDsList;
        }
	}
}
