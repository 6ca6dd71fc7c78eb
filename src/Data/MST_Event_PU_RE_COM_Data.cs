/*
 * Holds one row of ten question display texts numbered 1 to 10, with an id and a status code. Each
 * slot is a separate property, so code reads them by name rather than by index.
 */
namespace Data
{
    public class MST_Event_PU_RE_COM_Data : MasterBase
    {
        public int row_id {get; private set;}
        public int status_code {get; private set;}
        public string q_display_text_1 {get; private set;}
        public string q_display_text_2 {get; private set;}
        public string q_display_text_3 {get; private set;}
        public string q_display_text_4 {get; private set;}
        public string q_display_text_5 {get; private set;}
        public string q_display_text_6 {get; private set;}
        public string q_display_text_7 {get; private set;}
        public string q_display_text_8 {get; private set;}
        public string q_display_text_9 {get; private set;}
        public string q_display_text_10 {get; private set;}
    }
}
