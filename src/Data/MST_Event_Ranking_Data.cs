/*
 * Holds one ranking row of an event: its event_id, a sequence number, a status code, a ranking
 * border and a ranking reward id.
 */
namespace Data
{
    public class MST_Event_Ranking_Data : MasterBase
    {
        public int row_id {get; private set;}
        public int event_id {get; private set;}
        public int sequence_no {get; private set;}
        public int status_code {get; private set;}
        public int ranking_border {get; private set;}
        public int ranking_reward_id {get; private set;}
    }
}
