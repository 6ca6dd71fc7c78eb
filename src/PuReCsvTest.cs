#pragma warning disable 168
#pragma warning disable 219
using UnityEngine;
using fentaNor;
using Data;

/// <summary>
/// OnBtnTap reads TotalDataManager.Instance and its table properties with no null checks, so those
/// must be set up before it is called.
/// </summary>
public class PuReCsvTest : MonoBehaviour
{
    /// <summary>
    /// Every call reprints all rows of all four tables, so the output grows with table size. For
    /// example, 2 Pu_Re rows, 3 Pu_Re_A rows, 1 Pu_Re_Chara row and 4 Pu_Re_Com rows give 2×35 +
    /// 3×7 + 1×33 + 4×12 = 172 log lines.
    /// </summary>
    public void OnBtnTap()
    {
        //------------------
        //Pu_Re
        //------------------
        MST_Event_PU_RE_Table table = TotalDataManager.Instance.Table_Event_Pu_Re;
        // AllData supplies the rows to walk; if it is empty the loop body never runs and nothing
        // is logged for this table.
        var list = table.AllData;
        for (int i = 0; i < list.Count; i++)
        {
            // Rows are then looked up by their row_id rather than by the loop index i, so what is
            // printed is whatever LineData returns for that id.
            int rowNumber = list[i].row_id;
            // Each label is joined to the field value by string concatenation, which turns a null
            // field into an empty string. A missing text value therefore prints as the bare label,
            // and non-string fields are printed through their ToString.
            Debug.Log("Pu_Re.row_id：" + table.LineData(rowNumber).row_id);
            Debug.Log("Pu_Re.event_id：" + table.LineData(rowNumber).event_id);
            Debug.Log("Pu_Re.pu_re_type_code：" + table.LineData(rowNumber).pu_re_type_code);
            Debug.Log("Pu_Re.status_code：" + table.LineData(rowNumber).status_code);
            Debug.Log("Pu_Re.pu_re_name：" + table.LineData(rowNumber).pu_re_name);
            Debug.Log("Pu_Re.element_code：" + table.LineData(rowNumber).element_code);
            Debug.Log("Pu_Re.success_hurdle：" + table.LineData(rowNumber).success_hurdle);
            Debug.Log("Pu_Re.event_point_up：" + table.LineData(rowNumber).event_point_up);
            Debug.Log("Pu_Re.pu_re_occur_rate_4：" + table.LineData(rowNumber).pu_re_occur_rate_4);
            Debug.Log("Pu_Re.occurrence_image_filename：" + table.LineData(rowNumber).occurrence_image_filename);
            Debug.Log("Pu_Re.occurrence_voice_filename：" + table.LineData(rowNumber).occurrence_voice_filename);
            Debug.Log("Pu_Re.occurrence_display_text：" + table.LineData(rowNumber).occurrence_display_text);
            Debug.Log("Pu_Re.start_voice_filename：" + table.LineData(rowNumber).start_voice_filename);
            Debug.Log("Pu_Re.start_display_text" + table.LineData(rowNumber).start_display_text);
            Debug.Log("Pu_Re.start_one_man_display_text：" + table.LineData(rowNumber).start_one_man_display_text);
            Debug.Log("Pu_Re.question_display_text：" + table.LineData(rowNumber).question_display_text);
            // The q_one_man fields come in five numbered groups of display text, face code and
            // emotion code, printed group by group from 1 to 5.
            Debug.Log("Pu_Re.q_one_man_display_text_1：" + table.LineData(rowNumber).q_one_man_display_text_1);
            Debug.Log("Pu_Re.q_one_man_face_code_1：" + table.LineData(rowNumber).q_one_man_face_code_1);
            Debug.Log("Pu_Re.q_one_man_emotion_code_1：" + table.LineData(rowNumber).q_one_man_emotion_code_1);
            Debug.Log("Pu_Re.q_one_man_display_text_2：" + table.LineData(rowNumber).q_one_man_display_text_2);
            Debug.Log("Pu_Re.q_one_man_face_code_2：" + table.LineData(rowNumber).q_one_man_face_code_2);
            Debug.Log("Pu_Re.q_one_man_emotion_code_2：" + table.LineData(rowNumber).q_one_man_emotion_code_2);
            Debug.Log("Pu_Re.q_one_man_display_text_3：" + table.LineData(rowNumber).q_one_man_display_text_3);
            Debug.Log("Pu_Re.q_one_man_face_code_3：" + table.LineData(rowNumber).q_one_man_face_code_3);
            Debug.Log("Pu_Re.q_one_man_emotion_code_3：" + table.LineData(rowNumber).q_one_man_emotion_code_3);
            Debug.Log("Pu_Re.q_one_man_display_text_4：" + table.LineData(rowNumber).q_one_man_display_text_4);
            Debug.Log("Pu_Re.q_one_man_face_code_4：" + table.LineData(rowNumber).q_one_man_face_code_4);
            Debug.Log("Pu_Re.q_one_man_emotion_code_4：" + table.LineData(rowNumber).q_one_man_emotion_code_4);
            Debug.Log("Pu_Re.q_one_man_display_text_5：" + table.LineData(rowNumber).q_one_man_display_text_5);
            Debug.Log("Pu_Re.q_one_man_face_code_5：" + table.LineData(rowNumber).q_one_man_face_code_5);
            Debug.Log("Pu_Re.q_one_man_emotion_code_5：" + table.LineData(rowNumber).q_one_man_emotion_code_5);
            Debug.Log("Pu_Re.end_voice_filename：" + table.LineData(rowNumber).end_voice_filename);
            Debug.Log("Pu_Re.end_display_text" + table.LineData(rowNumber).end_display_text);
            Debug.Log("Pu_Re.success_voice_filename：" + table.LineData(rowNumber).success_voice_filename);
            // This is the 35th and last field per Pu_Re row; the fields are listed by hand, so a
            // new column only appears in the output if a line like these is added.
            Debug.Log("Pu_Re.failure_voice_filename：" + table.LineData(rowNumber).failure_voice_filename);
        }

        //------------------
        //Pu_Re_A
        //------------------
        MST_Event_PU_RE_A_Table table2 = TotalDataManager.Instance.Table_Event_Pu_Re_A;
        // Same pattern as the Pu_Re loop, here with seven fields per row. The loop variable i and
        // the local rowNumber are scoped to each loop, so reusing the names across the four blocks
        // does not clash.
        var list2 = table2.AllData;
        for (int i = 0; i < list2.Count; i++)
        {
            int rowNumber = list2[i].row_id;
            Debug.Log("Pu_Re_A.row_id：" + table2.LineData(rowNumber).row_id);
            Debug.Log("Pu_Re_A.pu_re_q_id：" + table2.LineData(rowNumber).pu_re_q_id);
            Debug.Log("Pu_Re_A.character_id：" + table2.LineData(rowNumber).character_id);
            Debug.Log("Pu_Re_A.status_code：" + table2.LineData(rowNumber).status_code);
            Debug.Log("Pu_Re_A.answer_display_text：" + table2.LineData(rowNumber).answer_display_text);
            Debug.Log("Pu_Re_A.face_code：" + table2.LineData(rowNumber).face_code);
            Debug.Log("Pu_Re_A.emotion_code：" + table2.LineData(rowNumber).emotion_code);
        }

        //------------------
        //Pu_Re_Chara
        //------------------
        MST_Event_PU_RE_CHARA_Table table3 = TotalDataManager.Instance.Table_Event_Pu_Re_Chara;
        // Pu_Re_Chara rows carry a support text plus ten numbered groups of answer text, face code
        // and emotion code, which gives 33 logged fields per row.
        var list3 = table3.AllData;
        for (int i = 0; i < list3.Count; i++)
        {
            int rowNumber = list3[i].row_id;
            Debug.Log("Pu_Re_Chara.row_id：" + table3.LineData(rowNumber).row_id);
            Debug.Log("Pu_Re_Chara.status_code：" + table3.LineData(rowNumber).status_code);
            Debug.Log("Pu_Re_Chara.support_display_text：" + table3.LineData(rowNumber).support_display_text);
            // Groups are printed in order from 1 through 10, with the display text first, then the
            // face code, then the emotion code.
            Debug.Log("Pu_Re_Chara.a_display_text_1：" + table3.LineData(rowNumber).a_display_text_1);
            Debug.Log("Pu_Re_Chara.a_face_code_1：" + table3.LineData(rowNumber).a_face_code_1);
            Debug.Log("Pu_Re_Chara.a_emotion_code_1：" + table3.LineData(rowNumber).a_emotion_code_1);
            Debug.Log("Pu_Re_Chara.a_display_text_2：" + table3.LineData(rowNumber).a_display_text_2);
            Debug.Log("Pu_Re_Chara.a_face_code_2：" + table3.LineData(rowNumber).a_face_code_2);
            Debug.Log("Pu_Re_Chara.a_emotion_code_2：" + table3.LineData(rowNumber).a_emotion_code_2);
            Debug.Log("Pu_Re_Chara.a_display_text_3：" + table3.LineData(rowNumber).a_display_text_3);
            Debug.Log("Pu_Re_Chara.a_face_code_3：" + table3.LineData(rowNumber).a_face_code_3);
            Debug.Log("Pu_Re_Chara.a_emotion_code_3：" + table3.LineData(rowNumber).a_emotion_code_3);
            Debug.Log("Pu_Re_Chara.a_display_text_4：" + table3.LineData(rowNumber).a_display_text_4);
            Debug.Log("Pu_Re_Chara.a_face_code_4：" + table3.LineData(rowNumber).a_face_code_4);
            Debug.Log("Pu_Re_Chara.a_emotion_code_4：" + table3.LineData(rowNumber).a_emotion_code_4);
            Debug.Log("Pu_Re_Chara.a_display_text_5：" + table3.LineData(rowNumber).a_display_text_5);
            Debug.Log("Pu_Re_Chara.a_face_code_5：" + table3.LineData(rowNumber).a_face_code_5);
            Debug.Log("Pu_Re_Chara.a_emotion_code_5：" + table3.LineData(rowNumber).a_emotion_code_5);
            Debug.Log("Pu_Re_Chara.a_display_text_6：" + table3.LineData(rowNumber).a_display_text_6);
            Debug.Log("Pu_Re_Chara.a_face_code_6：" + table3.LineData(rowNumber).a_face_code_6);
            Debug.Log("Pu_Re_Chara.a_emotion_code_6：" + table3.LineData(rowNumber).a_emotion_code_6);
            Debug.Log("Pu_Re_Chara.a_display_text_7：" + table3.LineData(rowNumber).a_display_text_7);
            Debug.Log("Pu_Re_Chara.a_face_code_7：" + table3.LineData(rowNumber).a_face_code_7);
            Debug.Log("Pu_Re_Chara.a_emotion_code_7：" + table3.LineData(rowNumber).a_emotion_code_7);
            Debug.Log("Pu_Re_Chara.a_display_text_8：" + table3.LineData(rowNumber).a_display_text_8);
            Debug.Log("Pu_Re_Chara.a_face_code_8：" + table3.LineData(rowNumber).a_face_code_8);
            Debug.Log("Pu_Re_Chara.a_emotion_code_8：" + table3.LineData(rowNumber).a_emotion_code_8);
            Debug.Log("Pu_Re_Chara.a_display_text_9：" + table3.LineData(rowNumber).a_display_text_9);
            Debug.Log("Pu_Re_Chara.a_face_code_9：" + table3.LineData(rowNumber).a_face_code_9);
            Debug.Log("Pu_Re_Chara.a_emotion_code_9：" + table3.LineData(rowNumber).a_emotion_code_9);
            Debug.Log("Pu_Re_Chara.a_display_text_10：" + table3.LineData(rowNumber).a_display_text_10);
            Debug.Log("Pu_Re_Chara.a_face_code_10：" + table3.LineData(rowNumber).a_face_code_10);
            Debug.Log("Pu_Re_Chara.a_emotion_code_10：" + table3.LineData(rowNumber).a_emotion_code_10);
        }
      
        //------------------
        //Pu_Re_Com
        //------------------
        MST_Event_PU_RE_COM_Table table4 = TotalDataManager.Instance.Table_Event_Pu_Re_Com;
        // The last table has the plainest rows: row_id, status_code and ten question texts, which
        // gives twelve log lines per row.
        var list4 = table4.AllData;
        for (int i = 0; i < list4.Count; i++)
        {
            // As in the other loops, LineData is called again for every field, so the lookup runs
            // twelve times per row here.
            int rowNumber = list4[i].row_id;
            Debug.Log("Pu_Re_Com.row_id：" + table4.LineData(rowNumber).row_id);
            Debug.Log("Pu_Re_Com.status_code：" + table4.LineData(rowNumber).status_code);
            Debug.Log("Pu_Re_Com.q_display_text_1：" + table4.LineData(rowNumber).q_display_text_1);
            Debug.Log("Pu_Re_Com.q_display_text_2：" + table4.LineData(rowNumber).q_display_text_2);
            Debug.Log("Pu_Re_Com.q_display_text_3：" + table4.LineData(rowNumber).q_display_text_3);
            Debug.Log("Pu_Re_Com.q_display_text_4：" + table4.LineData(rowNumber).q_display_text_4);
            Debug.Log("Pu_Re_Com.q_display_text_5：" + table4.LineData(rowNumber).q_display_text_5);
            Debug.Log("Pu_Re_Com.q_display_text_6：" + table4.LineData(rowNumber).q_display_text_6);
            Debug.Log("Pu_Re_Com.q_display_text_7：" + table4.LineData(rowNumber).q_display_text_7);
            Debug.Log("Pu_Re_Com.q_display_text_8：" + table4.LineData(rowNumber).q_display_text_8);
            Debug.Log("Pu_Re_Com.q_display_text_9：" + table4.LineData(rowNumber).q_display_text_9);
            Debug.Log("Pu_Re_Com.q_display_text_10：" + table4.LineData(rowNumber).q_display_text_10);
        }
    }
}
