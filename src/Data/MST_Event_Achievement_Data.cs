/*
 * Loads the event achievement master table from its CSV file and answers lookups over its rows.
 * Load passes the file name to the generic MasterTable loader, which fills the row list. Every
 * lookup here reads that list back through TotalDataManager.Instance.Table_Event_Achievement and
 * scans it in file order, so the first matching row wins and later rows with the same key are
 * shadowed. A row lookup with a missing key is logged and returns null, and the event ID search
 * logs and returns 1. The count and start-ID helpers return 0 without logging.
 */
using System.Collections.Generic;
using UnityEngine;
using fentaNor;

namespace Data
{
    #region イベント制覇報酬マスターテーブル
    public class MST_Event_Achievement_Table : MasterTable<MST_Event_Achievement_Data>
    {
        /// <summary>
        /// Base name only; MasterTable.Load appends .csv and puts it under the network cache path.
        /// </summary>
        public const string FileName = "mst_event_achievement";

        // コンストラクタ: MST_Event_Achievement_Table
        public MST_Event_Achievement_Table() { }

        // F: Load
        public void Load(UnityEngine.Events.UnityAction callback)
        {
            // Hands off to the protected MasterTable.Load; the callback runs after the rows have
            // been parsed into AllData.
            Load(FileName, callback);
        }

        // 検索
        public MST_Event_Achievement_Data LineData(int row_id)
        {
            // Precondition: the shared table must have finished loading, since AllData stays null
            // until MasterTable.Parse has run once.
            List<MST_Event_Achievement_Data> allDatas = TotalDataManager.Instance.Table_Event_Achievement.AllData;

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
        /// Both fields must match in the same row: (3, 2) finds only a row whose
        /// release_scenario_id is 3 and release_story_no is 2.
        /// </summary>
        public MST_Event_Achievement_Data LineData(int release_scenario_id, int release_story_no)
        {
            List<MST_Event_Achievement_Data> allDatas = TotalDataManager.Instance.Table_Event_Achievement.AllData;

            for (int i = 0; i < allDatas.Count; i++)
            {
                if (allDatas[i].release_scenario_id == release_scenario_id && allDatas[i].release_story_no == release_story_no)
                {
                    return allDatas[i];
                }
            }

            Debug.LogError("指定された release_scenario_id, story_no のデータなし。release_scenario_id:" + release_scenario_id + ", release_story_no:" + release_story_no);
            return null;
        }


        // releaseIDに対応するイベントIDを取得する
        public int SearchEventID(int release_scenario_id)
        {
            List<MST_Event_Achievement_Data> allDatas = TotalDataManager.Instance.Table_Event_Achievement.AllData;
			
            for (int i = 0; i < allDatas.Count; i++)
            {
                if (allDatas[i].release_scenario_id == release_scenario_id)
                {
                    return allDatas[i].event_id;
                }
            }

            Debug.LogError("指定された release_scenario_id のデータなし。release_scenario_id:" + release_scenario_id);
            // Returns 1 after logging when no row has this release_scenario_id.
            return 1;
        }

        // イベントIDから、該当するデータ数を取得する
        public int getEventItemCount(int event_id)
        {
            List<MST_Event_Achievement_Data> allDatas = TotalDataManager.Instance.Table_Event_Achievement.AllData;

            // Counts every row carrying event_id; an unknown ID gives 0 and logs nothing.
            int count = 0;
            for (int i = 0; i < allDatas.Count; i++)
            {
                if (allDatas[i].event_id == event_id)
                {
                    count++;
                }
            }

            return count;
        }
		
		// イベントIDからアイテムの先頭row_idを取得する
		public int getEventItemStartID(int event_id)
        {
            List<MST_Event_Achievement_Data> allDatas = TotalDataManager.Instance.Table_Event_Achievement.AllData;

            for (int i = 0; i < allDatas.Count; i++)
            {
                if (allDatas[i].event_id == event_id)
                {
					// The first matching row in file order is used, so this is the lowest row_id
					// only when the CSV is sorted that way.
					return allDatas[i].row_id;
                }
            }

            // 0 means no row has this event_id.
            return 0;
        }
    }
	
    // 実際のデータ
    public class MST_Event_Achievement_Data : MasterBase
    {
        public MST_Event_Achievement_Data(){}

		/// <summary>
		/// Each property is filled by MasterBase.SetField from the CSV column of the same name,
		/// which reaches the private setter by reflection.
		/// </summary>
		public int row_id                 { get; private set; }
		public int event_id               { get; private set; }
		public int sequence_no            { get; private set; }
		public int status_code            { get; private set; }
		public int achieved_event_point   { get; private set; }
		public int release_scenario_id    { get; private set; }
		public int release_story_no       { get; private set; }
		public int reward_id              { get; private set; }
    }
	#endregion
}
