/*
 * Loads the mst_event_sp_card rows through the inherited loader and fetches one by row_id from the
 * TotalDataManager singleton's table.
 */
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine;
using fentaNor;

namespace Data
{
    public class MST_Event_Sp_Card_Table : MasterTable<MST_Event_Sp_Card_Data>
    {
        public const string FileName = "mst_event_sp_card"; // ファイル名
        
        public MST_Event_Sp_Card_Table()
        {
        }
    
        /// <summary>
        /// csvからデータを読み、callbackを呼ぶ。
        /// </summary>
        public void Load( UnityAction callback )
        {
            Load( FileName, callback );
        }

        /// <summary>
        /// Scans in list order and returns the first row_id match; a miss logs an error and yields
        /// null.
        /// </summary>
        public MST_Event_Sp_Card_Data LineData(int row_id)
        {
            List<MST_Event_Sp_Card_Data> datas = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Event_Sp_Cards.AllData;
            for(int i = 0; i < datas.Count; i++) {
                if(datas[i].row_id == row_id) return datas[i];
            }
            Debug.LogError("指定された row_id のデータが見つかりません。row_id:" + row_id);
            return null;
        }
        
    }
}
