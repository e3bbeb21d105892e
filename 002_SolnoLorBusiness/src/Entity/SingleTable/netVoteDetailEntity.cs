/*
 * Settable per-account network vote row for a motion, with mode, count, collection-account counts,
 * ticket flags and audit strings. Only vote_status is nullable, so it alone can tell unset apart
 * from 0; the using directive lets Nullable<decimal> be written unqualified.
 */
using System;

namespace SolnoLor.Business.Entity.SingleTable
{
    /// <summary>
    /// 网络投票明细表
    /// </summary>
    public class netVoteDetailEntity
    {
        public string meeting_id { get; set; }
        public string motion_id { get; set; }
        public string holder_name { get; set; }
        public string certificate_id { get; set; }
        public decimal a_b_distinguish { get; set; }
        public string min_security_account { get; set; }
        public decimal attend_cnt { get; set; }
        public string vote_time { get; set; }
        public string issue_number { get; set; }
        public string sub_issue_number { get; set; }
        public decimal vote_mode { get; set; }
        public decimal vote_count { get; set; }
        /// <summary>
        /// Copying into the Dialogs NetVoteDetailEntity, whose vote_status is a long, needs both a
        /// null decision and a cast, e.g. null mapped to 0 and 1m cast to 1.
        /// </summary>
        public Nullable<decimal> vote_status { get; set; }
        public string file_source { get; set; }
        public decimal collection_account_agree_cnt { get; set; }
        public decimal collection_account_oppose_cnt { get; set; }
        public decimal collection_account_waiver_cnt { get; set; }
        public decimal non_vote_cnt { get; set; }
        public decimal if_collection_account { get; set; }
        public decimal if_invalid_ticket { get; set; }
        public decimal invalid_ticket_reason { get; set; }
        public decimal if_repair_ticket { get; set; }
        public string update_user { get; set; }
        public string update_time { get; set; }
        public string create_user { get; set; }
        public string create_time { get; set; }
    }
}
