/*
 * Loads the answer table for the special student council test event and finds answer rows by
 * row_id or by a question and character pair. Rows come from the shared
 * TotalDataManager.Instance.Table_Event_Pu_Re_A list that MasterTable fills from the CSV. Each
 * lookup returns the first match in file order, or logs the miss and returns null.
 */
using System.Collections.Generic;
using UnityEngine;
using fentaNor;

namespace Data
{
    //========================================================
    // 「特殊生徒会テスト」回答
    //========================================================
	// マスターテーブル
    public class MST_Event_PU_RE_A_Table : MasterTable<MST_Event_PU_RE_A_Data>
    {
        /// <summary>
        /// Becomes mst_event_pu_re_a.csv under the network cache path once MasterTable.Load appends
        /// the extension.
        /// </summary>
        public const string FileName = "mst_event_pu_re_a";

        // コンストラクタ: MST_Event_PU_RE_A_Table
        public MST_Event_PU_RE_A_Table() { }

        // F: Load
        public void Load(UnityEngine.Events.UnityAction callback)
        {
            Load(FileName, callback);
        }

        // 検索
        public MST_Event_PU_RE_A_Data LineData(int row_id)
        {
            List<MST_Event_PU_RE_A_Data> allDatas = TotalDataManager.Instance.Table_Event_Pu_Re_A.AllData;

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
        /// <summary>
        /// Both IDs must match in one row. If the pair is absent the miss is logged and null is
        /// returned, so callers must null-check before reading answer_display_text.
        /// </summary>
        public MST_Event_PU_RE_A_Data LineData(int pu_re_q_id, int character_id)
        {
            List<MST_Event_PU_RE_A_Data> allDatas = TotalDataManager.Instance.Table_Event_Pu_Re_A.AllData;

            for (int i = 0; i < allDatas.Count; i++)
            {
                if (allDatas[i].pu_re_q_id == pu_re_q_id && allDatas[i].character_id == character_id)
                {
                    return allDatas[i];
                }
            }

            Debug.LogError("指定された pu_re_q_id と character_id のデータが見つかりません。pu_re_q_id:" + pu_re_q_id + ", character_id:" + character_id);
            return null;
        }
    }
	
    // 実際のデータ
    public class MST_Event_PU_RE_A_Data : MasterBase
    {
        public MST_Event_PU_RE_A_Data() { }

        public int row_id              { get; private set; }
        public int pu_re_q_id          { get; private set; }
        public int character_id        { get; private set; }
        public int status_code         { get; private set; }
        /// <summary>
        /// Text cells can hold commas and line breaks; MasterTable.Parse turns its placeholders
        /// back into these before this property is set.
        /// </summary>
        public string answer_display_text   { get; private set; }
        public int face_code           { get; private set; }
        public int emotion_code        { get; private set; }
    }
}
