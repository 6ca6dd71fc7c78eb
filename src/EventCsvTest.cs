/*
 * Prints every row of the event ranking table to the Unity console when the button is tapped. For
 * each entry in AllData it takes the row_id and looks the row up again through LineData before
 * logging its id, event, sequence, status, border and reward fields.
 */
using UnityEngine;
using Data;
using fentaNor;

public class EventCsvTest : MonoBehaviour
{
    public void OnBtnTap()
    {
        var ranking = TotalDataManager.Instance.Table_Event_Rankings;   //ランキング

        var msts = ranking.AllData;

        for (int i = 0; i < msts.Count; i++)
        {
            var row = msts[i].row_id;

            Debug.Log("ranking.row_id：" + ranking.LineData(row).row_id);

            Debug.Log("ranking.event_id：" + ranking.LineData(row).event_id);

            Debug.Log("ranking.sequence_no" + ranking.LineData(row).sequence_no);

            Debug.Log("ranking.status_code" + ranking.LineData(row).status_code);

            Debug.Log("ranking.ranking_border" + ranking.LineData(row).ranking_border);

            Debug.Log("ranking.ranking_reward_id" + ranking.LineData(row).ranking_reward_id);
        }

    }
}
