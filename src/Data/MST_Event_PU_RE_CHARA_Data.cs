/*
 * Loads the student information table for the special student council test event and finds rows by
 * row_id through the shared TotalDataManager.Instance.Table_Event_Pu_Re_Chara list. The row class
 * is partial, so its columns can be spread over more than one declaration. MasterBase logs any CSV
 * column that has no matching property.
 */
using System.Collections.Generic;
using UnityEngine;
using fentaNor;

namespace Data
{
    //========================================================
    // 「特殊生徒会テスト」生徒情報
    //========================================================
    // マスターテーブル
    public class MST_Event_PU_RE_CHARA_Table : MasterTable<MST_Event_PU_RE_CHARA_Data>
    {
        public const string FileName = "mst_event_pu_re_chara";

        // コンストラクタ: MST_Event_PU_RE_CHARA_Table
        public MST_Event_PU_RE_CHARA_Table() { }

        // F: Load
        public void Load(UnityEngine.Events.UnityAction callback)
        {
            Load(FileName, callback);
        }

        // 検索
        public MST_Event_PU_RE_CHARA_Data LineData(int row_id)
        {
            // Linear scan in file order. The first row whose row_id matches is returned; otherwise
            // the miss is logged and null is returned.
            List<MST_Event_PU_RE_CHARA_Data> allDatas = TotalDataManager.Instance.Table_Event_Pu_Re_Chara.AllData;

            for (int i = 0; i < allDatas.Count; i++)
            {
                if (allDatas[i].row_id == row_id)
                {
                    return allDatas[i];
                }
            }

            Debug.LogError("指定された row_id のデータが見つかりません。row_id:" + row_id);
            return null;
        }
    }

    // 実際のデータ
    public partial class MST_Event_PU_RE_CHARA_Data : MasterBase
    {
        public MST_Event_PU_RE_CHARA_Data() { }

        /// <summary>
        /// Set by MasterBase reflection from the CSV column named character_id.
        /// </summary>
        public int character_id  { get; private set; }
        public int release_scenario_id     { get; private set; }
    }
}
