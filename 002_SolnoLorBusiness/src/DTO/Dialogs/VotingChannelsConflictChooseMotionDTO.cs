/*
 * Internal, so visible only inside this assembly. Unlike the other DTOs, a_b_distinguish and
 * vote_count are decimal here, and vote_result is nullable so a row can lack a result.
 */
namespace SolnoLor.Business.DTO.Dialogs
{
    internal class VotingChannelsConflictChooseMotionDTO
    {
        public string holder_name { get; set; }

        public string certificate_id { get; set; }

        public decimal a_b_distinguish { get; set; }

        public string vote_time { get; set; }

        public string motion_no { get; set; }

        public string motion_id { get; set; }

        public string motion_name { get; set; }

        public decimal vote_count { get; set; }

        public decimal? vote_result { get; set; }
    }
}
