/*
 * Loads the mst_event_pu_re_com rows through the inherited loader and looks one up by row_id in
 * the TotalDataManager singleton's copy of the table.
 */
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine;
using fentaNor;

namespace Data
{
    public class MST_Event_PU_RE_COM_Table : MasterTable<MST_Event_PU_RE_COM_Data>
    {
        public const string FileName = "mst_event_pu_re_com"; // ファイル名
        
        public MST_Event_PU_RE_COM_Table()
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
        /// Returns the first row in list order whose row_id matches; a miss logs an error and
        /// returns null, so each caller must check the result.
        /// </summary>
        public MST_Event_PU_RE_COM_Data LineData(int row_id)
        {
            List<MST_Event_PU_RE_COM_Data> datas = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Event_Pu_Re_Com.AllData;
            for(int i = 0; i < datas.Count; i++) {
                if(datas[i].row_id == row_id) return datas[i];
            }
            Debug.LogError("指定された row_id のデータが見つかりません。row_id:" + row_id);
            return null;
        }
        
    }
}
