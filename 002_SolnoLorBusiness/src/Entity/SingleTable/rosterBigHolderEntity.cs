/*
 * Settable holder row for a meeting with a long holding count, a double ratio that the class does
 * not compute from it, and audit strings.
 */
namespace SolnoLor.Business.Entity.SingleTable
{
    public class rosterBigHolderEntity
    {
        public string meeting_id { get; set; }

        public string holder_name { get; set; }

        public string certificate_id { get; set; }

        public   long  holding_cnt { get; set; }

        public double holding_cnt_ratio { get; set; }

        public string update_user { get; set; }

        public string update_time { get; set; }

        public string create_user { get; set; }

        public string create_time { get; set; }
    }
}
