/*
 * Settable per-account record of one holder's network vote, with agree, oppose, waiver and
 * non-vote counts held side by side and not reconciled by the class.
 */
namespace SolnoLor.Business.Entity.Dialogs
{
    /// <summary>
    /// 网络投票明细Entity
    /// </summary>
    public class NetVoteDetailEntity
    {
        public string security_account { get; set; }
        public string holder_name { get; set; }
        public string certificate_id { get; set; }
        public decimal a_b_distinguish { get; set; }
        public decimal attend_cnt { get; set; }
        public decimal if_collection_account { get; set; }
        public decimal motion_type { get; set; }
        public decimal agree_cnt { get; set; }
        public decimal oppose_cnt { get; set; }
        public decimal waiver_cnt { get; set; }
        public string vote_result { get; set; }
        /// <summary>
        /// A long, while the SingleTable netVoteDetailEntity's vote_status is decimal?, so copying
        /// from it needs a null decision and a cast.
        /// </summary>
        public long vote_status { get; set; }
        public string vote_time { get; set; }
        public decimal vote_count { get; set; }
        public decimal non_vote_cnt { get; set; }

    }
}
