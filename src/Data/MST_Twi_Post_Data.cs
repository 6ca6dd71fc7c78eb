/*
 * Holds one post row: its status, two other post ids, a character_id, a post time kept as a
 * string, the content, and up to four attachment filenames in numbered slots.
 */
namespace Data
{
    public class MST_Twi_Post_Data : MasterBase
    {
        public int row_id {get; private set;}
        public int status_code {get; private set;}
        public int parent_post_id {get; private set;}
        public int replyto_post_id {get; private set;}
        public int character_id {get; private set;}
        public string post_time {get; private set;}
        public string post_content {get; private set;}
        public string attached_filename_1 {get; private set;}
        public string attached_filename_2 {get; private set;}
        public string attached_filename_3 {get; private set;}
        public string attached_filename_4 {get; private set;}
    }
}
