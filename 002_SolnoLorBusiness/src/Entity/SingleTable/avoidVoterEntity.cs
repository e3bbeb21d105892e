/*
 * Settable holder record scoped to a meeting and a motion; apart from motion_id its members match
 * mergeHoldingInfoEntity by name and type, so moving between the two is a one-to-one copy plus or
 * minus motion_id.
 */
namespace SolnoLor.Business.Entity.SingleTable
{
    public class avoidVoterEntity
    {
        public string holder_name { get; set; }

        public string certificate_id { get; set; }

        public   decimal  a_b_distinguish { get; set; }

        public string meeting_id { get; set; }

        public string motion_id { get; set; }

        public string min_security_account { get; set; }

        public decimal holding_cnt { get; set; }

        public double holding_cnt_ratio { get; set; }

        public string current_address { get; set; }

        public string telephone { get; set; }

        public string postal_code { get; set; }

        public string update_user { get; set; }

        public string update_time { get; set; }

        public string create_user { get; set; }

        public string create_time { get; set; }
    }
}
