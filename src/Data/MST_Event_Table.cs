/*
 * Loads the mst_event rows through the inherited loader and finds one by row_id in the
 * TotalDataManager singleton's copy of the table.
 */
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine;
using fentaNor;

namespace Data
{
    public class MST_Event_Table : MasterTable<MST_Event_Data>
    {
        public const string FileName = "mst_event"; // ファイル名

        public MST_Event_Table()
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
        /// The first match in list order wins; when none matches, it logs an error and returns
        /// null.
        /// </summary>
        public MST_Event_Data LineData(int row_id)
        {
            List<MST_Event_Data> datas = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Events.AllData;
            for(int i = 0; i < datas.Count; i++) {
                if(datas[i].row_id == row_id) return datas[i];
            }
            Debug.LogError("指定された row_id のデータが見つかりません。row_id:" + row_id);
            return null;
        }
    }
   
}
