/*
 * Wraps the mst_event_pu_re_2_chara rows, loading them through the inherited MasterTable loader
 * and finding one row either by row_id or by the pu_re_2_id and character_id pair. Both lookups
 * read the TotalDataManager singleton's table rather than necessarily this object's rows.
 */
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine;
using fentaNor;

namespace Data
{
    public class MST_Event_PU_RE_2_CHARA_Table : MasterTable<MST_Event_PU_RE_2_CHARA_Data>
    {
        public const string FileName = "mst_event_pu_re_2_chara"; // ファイル名
        
        public MST_Event_PU_RE_2_CHARA_Table()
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
        /// Linear scan in list order where the first row with a matching row_id wins; no match logs
        /// an error and returns null, so callers must check for null.
        /// </summary>
        public MST_Event_PU_RE_2_CHARA_Data LineData(int row_id)
        {
            List<MST_Event_PU_RE_2_CHARA_Data> datas = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Event_Pu_Re_2_Chara.AllData;
            for(int i = 0; i < datas.Count; i++) {
                if(datas[i].row_id == row_id) return datas[i];
            }
            Debug.LogError("指定された row_id のデータが見つかりません。row_id:" + row_id);
            return null;
        }
        
        /// <summary>
        /// Both ids must match on the same row; for example (2, 7) returns the first row with
        /// pu_re_2_id 2 and character_id 7, or null after logging.
        /// </summary>
        public MST_Event_PU_RE_2_CHARA_Data LineData(int pu_re_2_id, int character_id)
        {
            List<MST_Event_PU_RE_2_CHARA_Data> datas = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Event_Pu_Re_2_Chara.AllData;
            for(int i = 0; i < datas.Count; i++) {
                if(datas[i].pu_re_2_id == pu_re_2_id && datas[i].character_id == character_id) return datas[i];
            }
            Debug.LogError("指定された pu_re_2_id と character_id のデータが見つかりません。pu_re_2_id:" + pu_re_2_id+ ", character_id:" + character_id);
            return null;
        }
    }
}
