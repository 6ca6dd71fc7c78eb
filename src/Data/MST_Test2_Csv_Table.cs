/*
 * Loads MST_Test2_Csv_Data rows from the csv named mst_test_csv through the inherited loader, and
 * offers no lookup by row_id.
 */
using UnityEngine.Events;
using UnityEngine;
using fentaNor;

namespace Data
{
    //テスト
    public class MST_Test2_Csv_Table : MasterTable<MST_Test2_Csv_Data>
    {
        private static readonly string FileName = "mst_test_csv";

        public MST_Test2_Csv_Table()
        {
        }
    
        /// <summary>
        /// csvからデータを読み、callbackを呼ぶ。
        /// </summary>
        public void Load( UnityAction callback )
        {
            Load( FileName, callback );
        }
    }
}
