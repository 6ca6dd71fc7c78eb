/*
 * Dumps three master tables to the Unity log when its handler runs: for each of the pu_re_2_chara,
 * twi_chara and twi_post tables, it logs the row count and then every column of every row. Each
 * column is re-fetched through LineData by row_id rather than read from the list entry, so the
 * output exercises the lookup as well as the loaded data.
 */
using UnityEngine;
using System.Collections.Generic;
using Data;
using fentaNor;

public class test2 : MonoBehaviour {

	public void OnBtnTap(){
		//コラボイベントPURECHARA(mst_event_pu_re_2_chara)
		MST_Event_PU_RE_2_CHARA_Table tbl_test = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Event_Pu_Re_2_Chara;
		// The loop takes its row_ids from the same singleton table object that LineData searches.
		List<MST_Event_PU_RE_2_CHARA_Data> test_datas = tbl_test.AllData;

		Debug.Log("test_Event_Pu_Re_2_Chara_AllData.Count：" + test_datas.Count);

		for(int i = 0; i < test_datas.Count; i++){
			// Each column calls LineData again, and each call scans the whole list, so n rows cost
			// about n × n × column-count comparisons. With duplicate row_ids, every call returns
			// the first such row, so a later duplicate's own values are never logged.
			int r_id = test_datas[i].row_id;
			Debug.Log("Event_Pu_Re_2_Chara.row_id:" + tbl_test.LineData(r_id).row_id );
			Debug.Log("Event_Pu_Re_2_Chara.pu_re_2_id:" + tbl_test.LineData(r_id).pu_re_2_id );
			Debug.Log("Event_Pu_Re_2_Chara.character_id:" + tbl_test.LineData(r_id).character_id );
			Debug.Log("Event_Pu_Re_2_Chara.status_code:" + tbl_test.LineData(r_id).status_code );
			Debug.Log("Event_Pu_Re_2_Chara.pu_re_2_display_text:" + tbl_test.LineData(r_id).pu_re_2_display_text );
			Debug.Log("Event_Pu_Re_2_Chara.pu_re_2_voice_filename:" + tbl_test.LineData(r_id).pu_re_2_voice_filename );
		}

		//ツイキャキャラテーブル(mst_twi_chara)
		MST_Twi_Chara_Table tbl_ChaTwi = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Twi_Chara;
		List<MST_Twi_Chara_Data> chaTwi_datas = tbl_ChaTwi.AllData;
		Debug.Log("Twi_Chara_AllData.Count：" + chaTwi_datas.Count);
		for(int i = 0; i < chaTwi_datas.Count; i++)
		{
			int r_id = chaTwi_datas[i].row_id;
			Debug.Log("Twi_Chara.row_id：" + tbl_ChaTwi.LineData(r_id).row_id );
			Debug.Log("Twi_Chara.status_code" + tbl_ChaTwi.LineData(r_id).status_code );
			Debug.Log("Twi_Chara.account_name" + tbl_ChaTwi.LineData(r_id).account_name );
			Debug.Log("Twi_Chara.account_id" + tbl_ChaTwi.LineData(r_id).account_id );
			Debug.Log("Twi_Chara.icon_filename" + tbl_ChaTwi.LineData(r_id).icon_filename );
			Debug.Log("Twi_Chara.header_filename" + tbl_ChaTwi.LineData(r_id).header_filename );
			Debug.Log("Twi_Chara.profile" + tbl_ChaTwi.LineData(r_id).profile );
			Debug.Log("Twi_Chara.account_address" + tbl_ChaTwi.LineData(r_id).account_address );
			Debug.Log("Twi_Chara.account_birthday" + tbl_ChaTwi.LineData(r_id).account_birthday );
			Debug.Log("Twi_Chara.follow_count" + tbl_ChaTwi.LineData(r_id).follow_count );
			Debug.Log("Twi_Chara.followed_count" + tbl_ChaTwi.LineData(r_id).followed_count );
		}

		//ツイキャ投稿テーブル(mst_twi_post)
		MST_Twi_Post_Table tbl_postTwi = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Twi_Post;
		List<MST_Twi_Post_Data> postTwi_datas = tbl_postTwi.AllData;
		Debug.Log("Twi_Post_AllData.Count：" + postTwi_datas.Count);
		for(int i = 0; i < postTwi_datas.Count; i++)
		{
			int r_id = postTwi_datas[i].row_id;
			Debug.Log("Twi_Post.row_id：" + tbl_postTwi.LineData(r_id).row_id );
			Debug.Log("Twi_Post.status_code" + tbl_postTwi.LineData(r_id).status_code );
			Debug.Log("Twi_Post.parent_post_id" + tbl_postTwi.LineData(r_id).parent_post_id );
			Debug.Log("Twi_Post.replyto_post_id" + tbl_postTwi.LineData(r_id).replyto_post_id );
			Debug.Log("Twi_Post.character_id" + tbl_postTwi.LineData(r_id).character_id );
			Debug.Log("Twi_Post.post_time" + tbl_postTwi.LineData(r_id).post_time );
			Debug.Log("Twi_Post.post_content" + tbl_postTwi.LineData(r_id).post_content );
			Debug.Log("Twi_Post.attached_filename_1" + tbl_postTwi.LineData(r_id).attached_filename_1 );
			Debug.Log("Twi_Post.attached_filename_2" + tbl_postTwi.LineData(r_id).attached_filename_2 );
			Debug.Log("Twi_Post.attached_filename_3" + tbl_postTwi.LineData(r_id).attached_filename_3 );
			Debug.Log("Twi_Post.attached_filename_4" + tbl_postTwi.LineData(r_id).attached_filename_4 );
		}
	}
	
}
