/*
 * Loads the mst_twi_chara rows through the inherited loader and fetches one by row_id from the
 * TotalDataManager singleton's table.
 */
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine;
using fentaNor;

namespace Data
{
    public class MST_Twi_Chara_Table : MasterTable<MST_Twi_Chara_Data>
    {
        public const string FileName = "mst_twi_chara"; // ファイル名
        
        public MST_Twi_Chara_Table()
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
        /// Returns the first row in list order with that row_id; a miss logs an error and returns
        /// null, which callers must check.
        /// </summary>
        public MST_Twi_Chara_Data LineData(int row_id)
        {
            List<MST_Twi_Chara_Data> datas = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Twi_Chara.AllData;
            for(int i = 0; i < datas.Count; i++) {
                if(datas[i].row_id == row_id) return datas[i];
            }
            Debug.LogError("指定された row_id のデータが見つかりません。row_id:" + row_id);
            return null;
        }
        
    }
}
