/*
 * Holds one row of the mst_event_pu_re_2_chara table, tying a pu_re_2_id and a character_id to one
 * display text and one voice filename.
 */
namespace Data
{
    public class MST_Event_PU_RE_2_CHARA_Data : MasterBase
    {
        public int row_id {get; private set;}
        public int pu_re_2_id {get; private set;}
        public int character_id {get; private set;}
        public int status_code {get; private set;}
        public string pu_re_2_display_text {get; private set;}
        public string pu_re_2_voice_filename {get; private set;}
    }
}
