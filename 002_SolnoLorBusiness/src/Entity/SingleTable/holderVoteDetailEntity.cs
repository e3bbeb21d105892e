/*
 * Settable per-account vote record carrying meeting, holder, certificate, motion and account
 * members along with the vote counts.
 */
namespace SolnoLor.Business.Entity.SingleTable
{
    public class holderVoteDetailEntity
    {
        public string meeting_id { get; set; }

        public string holder_name { get; set; }

        public string certificate_id { get; set; }

        public decimal a_b_distinguish { get; set; }

        public string motion_id { get; set; }

        public string security_account { get; set; }

        public decimal vote_status { get; set; }

        public decimal sum_motion_holder_vote_cnt { get; set; }

        /// <summary>
        /// Non-nullable decimals, so an absent count reads as 0; MTGProgressVoteInputEntity's
        /// same-named members are decimal? and need null resolved before they are assigned here.
        /// </summary>
        public decimal holder_account_agree_cnt { get; set; }

        public decimal holder_account_oppose_cnt { get; set; }

        public decimal holder_account_waiver_cnt { get; set; }

        public decimal if_collection_account { get; set; }

        public string update_user { get; set; }

        public string update_time { get; set; }

        public string create_user { get; set; }

        public string create_time { get; set; }
    }
}
