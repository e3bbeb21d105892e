/*
 * Settable holder record for a meeting carrying a decimal if_live_net value, which defaults to 0
 * until set, plus audit strings.
 */
namespace SolnoLor.Business.Entity.SingleTable
{
    public class liveNetConflictManageEntity
    {
        public string meeting_id { get; set; }

        public string holder_name { get; set; }

        public string certificate_id { get; set; }

        public   decimal  if_live_net { get; set; }

        public string update_user { get; set; }

        public string update_time { get; set; }

        public string create_user { get; set; }

        public string create_time { get; set; }
    }
}
