/*
 * Plain record of one holder's vote on one motion, with no change notification. Counts, result,
 * status and time are kept as strings, motion_type is an int, and both bool flags default to
 * false.
 */
namespace SolnoLor.Business.DTO.Dialogs
{
    public class LiveVoteDetailDTO
    {
        public string meeting_id { get; set; }

        public string motion_id { get; set; }

        public string motion_no { get; set; }

        public string motion_name { get; set; }

        public int motion_type { get; set; }

        public string security_account { get; set; }

        public string holder_name { get; set; }

        public string certificate_id { get; set; }

        public string a_b_distinguish { get; set; }

        public string attend_cnt { get; set; }

        public string vote_count { get; set; }

        public string vote_result { get; set; }

        public string vote_status { get; set; }

        public string vote_time { get; set; }

        public bool is_view_min_holder { get; set; }

        public bool is_valid { get; set; }
    }
}
