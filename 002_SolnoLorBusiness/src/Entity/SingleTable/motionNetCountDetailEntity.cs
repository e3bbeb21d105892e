/*
 * Settable per-motion tally record for a meeting, with four groups of decimal counts (a_net,
 * b_net, net_min_holder, all_net), each split into agree, oppose, waiver and not-vote.
 */
namespace SolnoLor.Business.Entity.SingleTable
{
    /// <summary>
    /// 議案現場網絡統計表
    /// </summary>
    public class motionNetCountDetailEntity
    {

        public string motion_id { get; set; }
        public string meeting_id { get; set; }
        public decimal a_net_agree_cnt { get; set; }
        public decimal a_net_oppose_cnt { get; set; }
        public decimal a_net_waiver_cnt { get; set; }
        public decimal a_net_not_vote_cnt { get; set; }
        public decimal b_net_agree_cnt { get; set; }
        public decimal b_net_oppose_cnt { get; set; }
        public decimal b_net_waiver_cnt { get; set; }
        public decimal b_net_not_vote_cnt { get; set; }
        public decimal net_min_holder_agree_cnt { get; set; }
        public decimal net_min_holder_oppose_cnt { get; set; }
        public decimal net_min_holder_waiver_cnt { get; set; }
        public decimal net_min_holder_not_vote_cnt { get; set; }
        /// <summary>
        /// Stored values, not computed: the class does not add a_net and b_net into all_net, so a
        /// row with 300 and 200 agree holds whatever all_net_agree_cnt is assigned, not 500 by
        /// itself.
        /// </summary>
        public decimal all_net_agree_cnt { get; set; }
        public decimal all_net_oppose_cnt { get; set; }
        public decimal all_net_waiver_cnt { get; set; }
        public decimal all_net_not_vote_cnt { get; set; }
        public string update_user { get; set; }
	    public string update_time { get; set; }
	    public string create_user { get; set; }
        public string create_time { get; set; }

    }
}
