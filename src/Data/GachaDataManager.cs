/*
 * Keeps gacha entries keyed by ID, a map of title IDs and draw results, and runs the coroutines
 * that request the gacha list or start a draw. Readers copy dictionary values into fresh lists and
 * order them on demand. Title IDs are ordered by value, a title's entries by master-table sequence
 * number, and results by their order value. Position-based getters return null for an index
 * outside the ordered list. Refresh and ClearTotalGachaes clear the same two maps but keep
 * results, while RefreshResultOnly clears just the results.
 */
using UnityEngine;
using fentaNor;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Network;

namespace Data{
    public class GachaDataManager : SingletonMonoBehaviour<GachaDataManager>
    {
        public Dictionary<int, GachaData> TotalGachaes;
        public Dictionary<int, int> TotalTitleIDs;
        public Dictionary<int, GachaResult> GachaResults;

        /// <summary>
        /// Allocates the three dictionaries, which every other method assumes exist.
        /// </summary>
        public GachaDataManager()
        {
            Initialize();
        }

        public GachaDataManager GetSelf()
        {
            return(this);
        }

        public void ClearTotalGachaes()
        {
            TotalGachaes.Clear();
            TotalTitleIDs.Clear();
        }

        public void Refresh()
        {
            TotalGachaes.Clear();
            TotalTitleIDs.Clear();
        }

        public void RefreshResultOnly()
        {
            GachaResults.Clear();
        }

        /// <summary>
        /// Builds the caller around this manager and waits on this component for its request. The
        /// optional text then shows the caller's DebugMessage.
        /// </summary>
        public IEnumerator CallGachaListAPI(TextController tc = null)
        {
            GachaListAPI Caller = new GachaListAPI(GetSelf());
            Caller.RenewDataSentToAPIServer();
            yield return(StartCoroutine(Caller.CallAPIProcess(0)));

            if(null != tc){
                tc.SetText(Caller.DebugMessage);
            }
        }

        /// <summary>
        /// Both IDs are added as integer fields after the reset. The coroutine then waits for the
        /// request before writing the optional debug text.
        /// </summary>
        public IEnumerator CallGachaStartAPI(int GachaTitleID, int GachaID, TextController tc = null)
        {
            GachaStartAPI Caller = new GachaStartAPI(GetSelf());
            Caller.RenewDataSentToAPIServer();
            Caller.AddDataSentToAPIServerInt("gachaTitleId", GachaTitleID);
            Caller.AddDataSentToAPIServerInt("gachaId", GachaID);
            yield return(StartCoroutine(Caller.CallAPIProcess(0)));

            if(null != tc){
                tc.SetText(Caller.DebugMessage);
            }
        }

        public void Initialize()
        {
            TotalGachaes = new Dictionary<int, GachaData>();
            TotalTitleIDs = new Dictionary<int, int>();
            GachaResults = new Dictionary<int, GachaResult>();
        }

        public int GetGachaTitleIDCount()
        {
            return TotalTitleIDs.Count;
        }

        /// <summary>
        /// Sorts the map's values rather than its keys, so dictionary order has no effect. With the
        /// values {30, 10, 20}, Pos 0 gives "10" and Pos 3 gives null.
        /// </summary>
        public string GetGachaTitleIDByPos(int Pos)
        {
            List<int> GachaTitleIDList = new List<int>();
            foreach (int x in TotalTitleIDs.Values)
            {
                GachaTitleIDList.Add(x);
            }
            GachaTitleIDList = GachaTitleIDList.OrderBy(o => o).ToList();

            if(Pos < 0 || Pos >= GachaTitleIDList.Count)
            {
                return null;
            }

            return GachaTitleIDList[Pos].ToString();
        }

        /// <summary>
        /// Builds a new list on each call, in dictionary enumeration order, so adding to or
        /// removing from it leaves the stored map unchanged.
        /// </summary>
        public List<GachaData> GetTotalGachaes()
        {
            List<GachaData> GachaDataList = new List<GachaData>();
            GachaDataList.Clear();

            foreach (GachaData Data in TotalGachaes.Values)
            {
                GachaDataList.Add(Data);
            }

            return GachaDataList;
        }

        public List<GachaData> GetTotalGachaesByTitleID(int x)
        {
            List<GachaData> GachaDataList = new List<GachaData>();
            GachaDataList.Clear();

            foreach (GachaData Data in TotalGachaes.Values)
            {
                if(Data.GetGachaTitleID() == x)
                {
                    GachaDataList.Add(Data);
                }
            }
            return GachaDataList;
        }

        public GachaData GetGachaByGachaID(int ID)
        {
            GachaData Data = null;
            if (false == TotalGachaes.TryGetValue(ID, out Data))
            {
                return null;
            }

            return Data;
        }

        public int GetGachaCount()
        {
            return TotalGachaes.Count;
        }

        /// <summary>
        /// Counts every entry with this title, including entries that have no master-table row,
        /// which GetGachaWithTitleIDAndPos skips. The count can therefore be larger than the number
        /// of positions that return an entry.
        /// </summary>
        public int GetGachaCountWithTitleID(int TitleID)
        {
            int Count = 0;
            foreach (GachaData Gacha in TotalGachaes.Values)
            {
                if(TitleID == Gacha.GetGachaTitleID())
                {
                    Count++;
                }
            }
            return Count;
        }

        /// <summary>
        /// Positions cover this title's entries in ascending order of master sequence number. For
        /// sequence numbers 3, 1 and 2, Pos 0 is the entry with 1.
        /// </summary>
        public GachaData GetGachaWithTitleIDAndPos(int TitleID, int Pos)
        {
            List<GachaData> GachaDataList = new List<GachaData>();
            MST_Gacha_TableLineData MstGacha = null;

            GachaDataList.Clear();
            foreach (GachaData Data in TotalGachaes.Values)
            {
                MstGacha = TotalDataManager.Instance.Table_Gachaes.GetGachaDataByID(Data.GetGachaID());
                if(null == MstGacha)
                {
                    continue;
                }
                // The sequence number is stored on every entry that has a row, including entries
                // of other titles, before the title filter is applied.
                Data.SetTmpSequenceNo(MstGacha.GetSequenceNo());

                if(TitleID == Data.GetGachaTitleID())
                {
                    GachaDataList.Add(Data);
                }
            }

            // OrderBy is stable, so entries with equal sequence numbers keep their dictionary
            // enumeration order.
            GachaDataList = GachaDataList.OrderBy(o => o.GetTmpSequenceNo()).ToList();

            if(Pos < 0 || Pos >= GachaDataList.Count)
            {
                return null;
            }


            return GachaDataList[Pos];
        }

        public int GetGachaResultCount()
        {
            return GachaResults.Count;
        }

        /// <summary>
        /// Results are ordered by GetOrder, ascending, on each call; a Pos outside 0..Count-1
        /// returns null.
        /// </summary>
        public GachaResult GetGachaResultCountWithPos(int Pos)
        {
            List<GachaResult> GachaResultList = new List<GachaResult>();
            GachaResultList.Clear();
            foreach(GachaResult Data in GachaResults.Values)
            {
                GachaResultList.Add(Data);
            }
            GachaResultList = GachaResultList.OrderBy(o => o.GetOrder()).ToList();

            if(Pos < 0 || Pos >= GachaResultList.Count)
            {
                return null;
            }

            return GachaResultList[Pos];
        }
    }
}
