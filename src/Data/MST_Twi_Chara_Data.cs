/*
 * Holds one row of account details: a name, an id, icon and header image filenames, profile text,
 * address and birthday strings, and follow and followed counts as ints.
 */
namespace Data
{
    public class MST_Twi_Chara_Data : MasterBase
    {
        public int row_id {get; private set;}
        public int status_code {get; private set;}
        public string account_name {get; private set;}
        public string account_id {get; private set;}
        public string icon_filename {get; private set;}
        public string header_filename {get; private set;}
        public string profile {get; private set;}
        public string account_address {get; private set;}
        public string account_birthday {get; private set;}
        public int follow_count {get; private set;}
        public int followed_count {get; private set;}
    }
}
