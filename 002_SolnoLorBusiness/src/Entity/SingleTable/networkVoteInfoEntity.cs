/*
 * Settable per-meeting summary with six groups (a_network, b_network, network, a_min_holder,
 * b_min_holder, min_holder), each a nullable shares count, a nullable holder count and a double
 * ratio. The counts can be null to mean unset, but the ratios cannot, so an unset ratio reads 0.0
 * just like a real zero.
 */
using System;

namespace SolnoLor.Business.Entity.SingleTable
{
    public class networkVoteInfoEntity
    {
        public string meeting_id { get; set; }

        public Nullable<decimal> a_network_vote_shares_cnt { get; set; }
        public Nullable<decimal> a_network_vote_holder_cnt { get; set; }
        public double a_network_vote_ratio { get; set; }
        public Nullable<decimal> b_network_vote_shares_cnt { get; set; }
        public Nullable<decimal> b_network_vote_holder_cnt { get; set; }
        public double b_network_vote_ratio { get; set; }
        /// <summary>
        /// Not derived from the a_ and b_ members; nothing here adds them, so each total holds only
        /// what is assigned.
        /// </summary>
        public Nullable<decimal> network_vote_shares_cnt { get; set; }
        public Nullable<decimal> network_vote_holder_cnt { get; set; }
        public double network_vote_ratio { get; set; }
        public Nullable<decimal> a_min_holder_vote_shares_cnt { get; set; }
        public Nullable<decimal> a_min_holder_vote_holder_cnt { get; set; }
        public double a_min_holder_vote_ratio { get; set; }
        public Nullable<decimal> b_min_holder_vote_shares_cnt { get; set; }
        public Nullable<decimal> b_min_holder_vote_holder_cnt { get; set; }
        public double b_min_holder_vote_ratio { get; set; }
        public Nullable<decimal> min_holder_vote_shares_cnt { get; set; }
        public Nullable<decimal> min_holder_vote_holder_cnt { get; set; }
        public double min_holder_vote_ratio { get; set; }
        public string update_user { get; set; }
        public string update_time { get; set; }
        public string create_user { get; set; }
        public string create_time { get; set; }
    }
}
