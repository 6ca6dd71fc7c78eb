/*
 * Holds one row of the mst_event_pu_re table: the event and type code it belongs to, a character
 * and an element, hurdle and point values, image, voice and text assets for each stage, five
 * one_man text slots, and pu_re_2 rate and point columns.
 */
namespace Data
{
    public class MST_Event_PU_RE_Data : MasterBase
    {
        public int row_id {get; private set;}
        /// <summary>
        /// Together with pu_re_type_code, this is the key that
        /// MST_Event_PU_RE_Table.LineData(event_id, pu_re_type_code) searches on, and that lookup
        /// returns only the first row for each pair.
        /// </summary>
        public int event_id {get; private set;}
        public int pu_re_type_code {get; private set;}
        public int status_code {get; private set;}
        public string pu_re_name {get; private set;}
        public int mc_character_id {get; private set;}
        public int element_code {get; private set;}
        public int success_hurdle {get; private set;}
        public int event_point_up {get; private set;}
        public int pu_re_occur_rate_4 {get; private set;}
        public string occurrence_image_filename {get; private set;}
        public string occurrence_voice_filename {get; private set;}
        public string occurrence_display_text {get; private set;}
        public string start_voice_filename {get; private set;}
        public string start_display_text {get; private set;}
        public string start_one_man_display_text {get; private set;}
        public string question_display_text {get; private set;}
        /// <summary>
        /// Five numbered slots, each a display text with a face code and an emotion code, tied
        /// together only by their shared suffix.
        /// </summary>
        public string q_one_man_display_text_1 {get; private set;}
        public int q_one_man_face_code_1 {get; private set;}
        public int q_one_man_emotion_code_1 {get; private set;}
        public string q_one_man_display_text_2 {get; private set;}
        public int q_one_man_face_code_2 {get; private set;}
        public int q_one_man_emotion_code_2 {get; private set;}
        public string q_one_man_display_text_3 {get; private set;}
        public int q_one_man_face_code_3 {get; private set;}
        public int q_one_man_emotion_code_3 {get; private set;}
        public string q_one_man_display_text_4 {get; private set;}
        public int q_one_man_face_code_4 {get; private set;}
        public int q_one_man_emotion_code_4 {get; private set;}
        public string q_one_man_display_text_5 {get; private set;}
        public int q_one_man_face_code_5 {get; private set;}
        public int q_one_man_emotion_code_5 {get; private set;}
        public string end_voice_filename {get; private set;}
        public string end_display_text {get; private set;}
        public string success_voice_filename {get; private set;}
        public string failure_voice_filename {get; private set;}
        /// <summary>
        /// Rates and point values are stored as the row's raw ints; nothing here scales, bounds or
        /// sums them.
        /// </summary>
        public int pu_re_2_occur_rate {get; private set;}
        public int pu_re_2_event_point_up_1 {get; private set;}
        public int pu_re_2_event_point_up_2 {get; private set;}
        public int pu_re_2_event_point_up_3 {get; private set;}
    }
}
