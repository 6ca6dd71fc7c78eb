/*
 * Logs every row of two master tables, taken from the TotalDataManager singleton, to the Unity
 * console when the button handler runs: first the character table, then the post table. For each
 * row it reads row_id from AllData, looks the row up again through LineData with that id, and logs
 * each column on its own line. The two brace blocks keep separate scopes, so both sections can use
 * the name table for tables of different types.
 */
using Data;
using UnityEngine;
using fentaNor;

public class TwiineCsvTest : MonoBehaviour
{

    public void OnBtnTap()
    {
        {
            // The character table comes from the singleton's Instance on each tap, so the data
            // manager must already exist and have its tables loaded.
            MST_Twi_Chara_Table table = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Twi_Chara;
            var chara_AllData = table.AllData;
            Debug.Log("chara_AllData.Count ：" + chara_AllData.Count);

            // If AllData is empty, only the count line is printed and the loop body never runs.
            for (int i = 0; i < chara_AllData.Count; i++)
            {
                // LineData is called again for each logged field, so every row costs eleven
                // lookups by this id.
                int rowId = chara_AllData[i].row_id;

                Debug.Log("chara.row_id：" + table.LineData(rowId).row_id);
                Debug.Log("chara.status_code :" + table.LineData(rowId).status_code);
                Debug.Log("chara.account_name :" + table.LineData(rowId).account_name);
                Debug.Log("chara.account_id :" + table.LineData(rowId).account_id);
                Debug.Log("chara.icon_filename :" + table.LineData(rowId).icon_filename);
                Debug.Log("chara.header_filename :" + table.LineData(rowId).header_filename);
                Debug.Log("chara.profile :" + table.LineData(rowId).profile);
                Debug.Log("chara.account_address :" + table.LineData(rowId).account_address);
                Debug.Log("chara.account_birthday :" + table.LineData(rowId).account_birthday);
                Debug.Log("chara.follow_count :" + table.LineData(rowId).follow_count);
                Debug.Log("chara.followed_count :" + table.LineData(rowId).followed_count);
			}
        }


        {
            // This block repeats the same count, id and LineData pattern for the post table.
            MST_Twi_Post_Table table = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Twi_Post;
            var post_AllData = table.AllData;
            Debug.Log("post_AllData.Count ：" + post_AllData.Count);

            for (int i = 0; i < post_AllData.Count; i++)
            {
                int rowId = post_AllData[i].row_id;

                Debug.Log("post.row_id ：" + table.LineData(rowId).row_id);
                Debug.Log("post.status_code ：" + table.LineData(rowId).status_code);
                Debug.Log("post.parent_post_id ：" + table.LineData(rowId).parent_post_id);
                Debug.Log("post.replyto_post_id ：" + table.LineData(rowId).replyto_post_id);
                Debug.Log("post.character_id ：" + table.LineData(rowId).character_id);
                Debug.Log("post.post_time ：" + table.LineData(rowId).post_time);
                Debug.Log("post.post_content ：" + table.LineData(rowId).post_content);
                Debug.Log("post.attached_filename_1 ：" + table.LineData(rowId).attached_filename_1);
                Debug.Log("post.attached_filename_2 ：" + table.LineData(rowId).attached_filename_2);
                Debug.Log("post.attached_filename_3 ：" + table.LineData(rowId).attached_filename_3);
                Debug.Log("post.attached_filename_4 ：" + table.LineData(rowId).attached_filename_4);
			}
        }
    }

}
