/*
 * Holds one row of the event master table: an id, a status code, open, close and ranking-end times
 * kept as raw strings, two names and a repeat point value.
 */
namespace Data
{
    public class MST_Event_Data : MasterBase
    {
        public int row_id {get; private set;}
        public int status_code {get; private set;}
        public string opened_time {get; private set;}
        public string closed_time {get; private set;}
        public string ranking_end_time {get; private set;}
        public string event_name {get; private set;}
        public string event_point_name {get; private set;}
        public int repeat_point {get; private set;}
    }
}
