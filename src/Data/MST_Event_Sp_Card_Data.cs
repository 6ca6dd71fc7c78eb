/*
 * Holds one row linking an event_id to a character_card_id, with a status code and an sp_up_rate
 * value.
 */
namespace Data
{
    public class MST_Event_Sp_Card_Data : MasterBase
    {
        public int row_id {get; private set;}
        public int event_id {get; private set;}
        public int character_card_id {get; private set;}
        public int status_code {get; private set;}
        public int sp_up_rate {get; private set;}
    }
}
