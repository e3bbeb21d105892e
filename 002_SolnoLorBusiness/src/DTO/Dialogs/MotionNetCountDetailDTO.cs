namespace SolnoLor.Business.DTO.Dialogs
{
    /// <summary>
    /// Online-vote counts for one motion, split by A share, B share, small and medium investors and
    /// all holders. Each is a long and defaults to 0 when the source supplies no value.
    /// </summary>
    public class MotionNetCountDetailDTO
    {
        /// <summary>
        /// 议案ID
        /// </summary>
        public string motion_id { get; set; }
        /// <summary>
        /// 会议ID
        /// </summary>
        public string meeting_id { get; set; }
        /// <summary>
        /// A股网络赞成票数
        /// </summary>
        public long a_net_agree_cnt { get; set; }
        /// <summary>
        /// A股网络反对票数
        /// </summary>
        public long a_net_oppose_cnt { get; set; }
        /// <summary>
        /// A股网络弃权票数
        /// </summary>
        public long a_net_waiver_cnt { get; set; }
        /// <summary>
        /// A股网络未投票数
        /// </summary>
        public long a_net_not_vote_cnt { get; set; }
        /// <summary>
        /// B股网络赞成票数
        /// </summary>
        public long b_net_agree_cnt { get; set; }
        /// <summary>
        /// B股网络反对票数
        /// </summary>
        public long b_net_oppose_cnt { get; set; }
        /// <summary>
        /// B股网络弃权票数
        /// </summary>
        public long b_net_waiver_cnt { get; set; }
        /// <summary>
        /// B股网络未投票数
        /// </summary>
        public long b_net_not_vote_cnt { get; set; }
        /// <summary>
        /// 中小投资者网络赞成数
        /// </summary>
        public long net_min_holder_agree_cnt { get; set; }
        /// <summary>
        /// 中小投资者网络反对数
        /// </summary>
        public long net_min_holder_oppose_cnt { get; set; }
        /// <summary>
        /// 中小投资者网络弃权数
        /// </summary>
        public long net_min_holder_waiver_cnt { get; set; }
        /// <summary>
        /// 中小投资者网络未投票数
        /// </summary>
        public long net_min_holder_not_vote_cnt { get; set; }
        /// <summary>
        /// 全体网络赞成数
        /// </summary>
        public long all_net_agree_cnt { get; set; }
        /// <summary>
        /// 全体网络反对数
        /// </summary>
        public long all_net_oppose_cnt { get; set; }
        /// <summary>
        /// 全体网络弃权数
        /// </summary>
        public long all_net_waiver_cnt { get; set; }
        /// <summary>
        /// 全体网络未投票数
        /// </summary>
        public long all_net_not_vote_cnt { get; set; }
    }
}
