/*
 * Settable holder record for a meeting with holding count, ratio and contact fields; its members
 * equal avoidVoterEntity's by name and type except that motion_id is absent, so nothing here ties
 * a row to a motion.
 */
namespace SolnoLor.Business.Entity.SingleTable
{
    public class mergeHoldingInfoEntity
    {
        public string meeting_id { get; set; }

        public string holder_name { get; set; }

        public string certificate_id { get; set; }

        public   decimal  a_b_distinguish { get; set; }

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
