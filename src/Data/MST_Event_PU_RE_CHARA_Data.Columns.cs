/*
 * Holds one row of fixed-position text columns: a support text, ten a_ slots that each pair a
 * display text with a face code and an emotion code, and nine pu_re_2 slots that each pair a
 * display text with a voice filename.
 */
namespace Data
{
    public partial class MST_Event_PU_RE_CHARA_Data : MasterBase
    {
        public int row_id {get; private set;}
        public int status_code {get; private set;}
        public string support_display_text {get; private set;}
        /// <summary>
        /// Slots 1 to 10 repeat the same text, face code, emotion code order, and the numeric
        /// suffix is the only link between a slot's three values, so adding a slot means adding all
        /// three properties with the same number.
        /// </summary>
        public string a_display_text_1 {get; private set;}
        /// <summary>
        /// Face and emotion codes are plain ints; nothing here maps them to meanings or checks
        /// their range.
        /// </summary>
        public int a_face_code_1 {get; private set;}
        public int a_emotion_code_1 {get; private set;}
        public string a_display_text_2 {get; private set;}
        public int a_face_code_2 {get; private set;}
        public int a_emotion_code_2 {get; private set;}
        public string a_display_text_3 {get; private set;}
        public int a_face_code_3 {get; private set;}
        public int a_emotion_code_3 {get; private set;}
        public string a_display_text_4 {get; private set;}
        public int a_face_code_4 {get; private set;}
        public int a_emotion_code_4 {get; private set;}
        public string a_display_text_5 {get; private set;}
        public int a_face_code_5 {get; private set;}
        public int a_emotion_code_5 {get; private set;}
        public string a_display_text_6 {get; private set;}
        public int a_face_code_6 {get; private set;}
        public int a_emotion_code_6 {get; private set;}
        public string a_display_text_7 {get; private set;}
        public int a_face_code_7 {get; private set;}
        public int a_emotion_code_7 {get; private set;}
        public string a_display_text_8 {get; private set;}
        public int a_face_code_8 {get; private set;}
        public int a_emotion_code_8 {get; private set;}
        public string a_display_text_9 {get; private set;}
        public int a_face_code_9 {get; private set;}
        public int a_emotion_code_9 {get; private set;}
        public string a_display_text_10 {get; private set;}
        public int a_face_code_10 {get; private set;}
        public int a_emotion_code_10 {get; private set;}
        /// <summary>
        /// Nine numbered text and voice filename pairs, the same two column kinds that
        /// MST_Event_PU_RE_2_CHARA_Data holds as a single pair per row; this class has no tenth
        /// pair.
        /// </summary>
        public string pu_re_2_display_text_1 {get; private set;}
        public string pu_re_2_voice_filename_1 {get; private set;}
        public string pu_re_2_display_text_2 {get; private set;}
        public string pu_re_2_voice_filename_2 {get; private set;}
        public string pu_re_2_display_text_3 {get; private set;}
        public string pu_re_2_voice_filename_3 {get; private set;}
        public string pu_re_2_display_text_4 {get; private set;}
        public string pu_re_2_voice_filename_4 {get; private set;}
        public string pu_re_2_display_text_5 {get; private set;}
        public string pu_re_2_voice_filename_5 {get; private set;}
        public string pu_re_2_display_text_6 {get; private set;}
        public string pu_re_2_voice_filename_6 {get; private set;}
        public string pu_re_2_display_text_7 {get; private set;}
        public string pu_re_2_voice_filename_7 {get; private set;}
        public string pu_re_2_display_text_8 {get; private set;}
        public string pu_re_2_voice_filename_8 {get; private set;}
        public string pu_re_2_display_text_9 {get; private set;}
        public string pu_re_2_voice_filename_9 {get; private set;}
    }
}
