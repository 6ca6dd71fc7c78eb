/*
 * Holds one test row: an id, a status code, five integer test_status columns, and a sixth
 * test_status column kept as a string.
 */
namespace Data
{
    public class MST_Test2_Csv_Data : MasterBase
    {
        public int row_id {get; private set;}
        public int status_code {get; private set;}
        public int test_status_1 {get; private set;}
        public int test_status_2 {get; private set;}
        public int test_status_3 {get; private set;}
        public int test_status_4 {get; private set;}
        public int test_status_5 {get; private set;}
        public string test_status_6 {get; private set;}
    }
}
