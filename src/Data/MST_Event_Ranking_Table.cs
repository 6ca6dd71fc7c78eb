/*
 * Loads the mst_event_ranking rows and answers per-event questions by scanning the
 * TotalDataManager singleton's table: a row by row_id, how many rows an event has, and the first
 * row_id of an event.
 */
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine;
using fentaNor;

namespace Data
{
    public class MST_Event_Ranking_Table : MasterTable<MST_Event_Ranking_Data>
    {
        public const string FileName = "mst_event_ranking"; // ファイル名
        
        public MST_Event_Ranking_Table()
        {
        }
    
        /// <summary>
        /// csvからデータを読み、callbackを呼ぶ。
        /// </summary>
        public void Load( UnityAction callback )
        {
            Load( FileName, callback );
        }

        public MST_Event_Ranking_Data LineData(int row_id)
        {
            List<MST_Event_Ranking_Data> datas = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Event_Rankings.AllData;
            for(int i = 0; i < datas.Count; i++) {
                if(datas[i].row_id == row_id) return datas[i];
            }
            Debug.LogError("指定された row_id のデータが見つかりません。row_id:" + row_id);
            return null;
        }
        
        /// <summary>
        /// Counts the rows whose event_id matches; an event with no rows gives 0, and no error is
        /// logged.
        /// </summary>
        public int getEventRankCount(int event_id)
        {
            List<MST_Event_Ranking_Data> datas = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Event_Rankings.AllData;

            int count = 0;
            for(int i = 0; i < datas.Count; i++) {
                if(datas[i].event_id == event_id) count ++;
            }
            
            return count;
        }
        
        /// <summary>
        /// Returns the row_id of the first matching row in list order, or 0 if none; for an event
        /// stored as row_ids 11, 12, 13 it gives 11, which is the lowest only if AllData keeps that
        /// order.
        /// </summary>
        public int getEventRankStartID(int event_id)
        {
            List<MST_Event_Ranking_Data> datas = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Event_Rankings.AllData;
            
            for(int i = 0; i < datas.Count; i++) {
                if(datas[i].event_id == event_id) return datas[i].row_id;
            }

            return 0;
        }
    }
}
