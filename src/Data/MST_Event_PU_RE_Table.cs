/*
 * Loads the mst_event_pu_re rows through the inherited loader and finds one row either by row_id
 * or by event_id plus pu_re_type_code. Both lookups scan the TotalDataManager singleton's table.
 */
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine;
using fentaNor;

namespace Data
{
    public class MST_Event_PU_RE_Table : MasterTable<MST_Event_PU_RE_Data>
    {
        public const string FileName = "mst_event_pu_re"; // ファイル名
        
        public MST_Event_PU_RE_Table()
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
        /// The first row with the row_id wins; on a miss it logs an error and returns null.
        /// </summary>
        public MST_Event_PU_RE_Data LineData(int row_id)
        {
            List<MST_Event_PU_RE_Data> datas = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Event_Pu_Re.AllData;
            for(int i = 0; i < datas.Count; i++) {
                if(datas[i].row_id == row_id) return datas[i];
            }
            Debug.LogError("指定された row_id のデータが見つかりません。row_id:" + row_id);
            return null;
        }
        
        
        /// <summary>
        /// Both fields must match the same row; for example, event 5 with type 2 returns the first
        /// row holding both, or null after an error log if none does.
        /// </summary>
        public MST_Event_PU_RE_Data LineData(int event_id, int pu_re_type_code)
        {
            List<MST_Event_PU_RE_Data> datas = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Event_Pu_Re.AllData;
            for(int i = 0; i < datas.Count; i++) {
                if(datas[i].event_id == event_id && datas[i].pu_re_type_code == pu_re_type_code) return datas[i];
            }
            Debug.LogError("指定された event_id と pu_re_type_code のデータが見つかりません。event_id:" + event_id + ", pu_re_type_code:" + pu_re_type_code);
            return null;
        }
    }
}
