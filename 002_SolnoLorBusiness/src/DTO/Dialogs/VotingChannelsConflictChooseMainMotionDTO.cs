/*
 * Plain record for one motion that holds live and net statuses, situations, counts and
 * collection-account figures side by side, without change notification. Counts are Int64, the two
 * if_collection_account values are decimal, and the situation fields are object-typed.
 */
using System;
using Prism.Mvvm;

namespace SolnoLor.Business.DTO.Dialogs
{
    public class VotingChannelsConflictChooseMainMotionDTO
    {

        public string motion_no { get; set; }

        public string motion_name { get; set; }

        public string a_b_distinguish { get; set; }

        public string live_vote_status { get; set; }

        public string net_vote_status { get; set; }

        /// <summary>
        /// Typed as object, so a reader must check or cast the runtime type, and null is allowed.
        /// </summary>
        public object live_vote_situation { get; set; }

        public object net_vote_situation { get; set; }

        public string vote_time { get; set; }

        public Int64 collection_account_agree_cnt { get; set; }

        public Int64 collection_account_oppose_cnt { get; set; }

        public Int64 collection_account_waiver_cnt { get; set; }

        public Int64 net_collection_account_agree_cnt { get; set; }

        public Int64 net_collection_account_oppose_cnt { get; set; }

        public Int64 net_collection_account_waiver_cnt { get; set; }

        public decimal live_if_collection_account { get; set; }

        public decimal net_if_collection_account { get; set; }

        public Int64 live_vote_count { get; set; }

        public Int64 net_vote_count { get; set; }
    }
}
