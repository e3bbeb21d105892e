namespace SolnoLor.Business.DTO.Dialogs
{
    /// <summary>
    /// Online-vote totals split into A share, B share and combined, each also counted for small and
    /// medium investors. Ratios are doubles. Counts are longs and default to 0.
    /// </summary>
    public class NetworkVoteInfoDTO
    {
        /// <summary>
        /// A股网络投票股份数
        /// </summary>
        public long a_network_vote_shares_cnt { get; set; }

        /// <summary>
        /// A股网络投票股东数
        /// </summary>
        public long a_network_vote_holder_cnt { get; set; }

        /// <summary>
        /// A股网络投票比例
        /// </summary>
        public double a_network_vote_ratio { get; set; }

        /// <summary>
        /// b股网络投票股份数
        /// </summary>
        public long b_network_vote_shares_cnt { get; set; }

        /// <summary>
        /// b股网络投票股东数
        /// </summary>
        public long b_network_vote_holder_cnt { get; set; }

        /// <summary>
        /// b股网络投票比例
        /// </summary>
        public double b_network_vote_ratio { get; set; }

        /// <summary>
        /// A+b股网络投票股份数
        /// </summary>
        public long network_vote_shares_cnt { get; set; }

        /// <summary>
        /// A+b股网络投票股东数
        /// </summary>
        public long network_vote_holder_cnt { get; set; }

        /// <summary>
        /// A+b股网络投票比例
        /// </summary>
        public double network_vote_ratio { get; set; }

        /// <summary>
        /// A股网络投票股份数（中小投资者）
        /// </summary>
        public long a_min_holder_vote_shares_cnt { get; set; }

        /// <summary>
        /// A股网络投票股东数（中小投资者）
        /// </summary>
        public long a_min_holder_vote_holder_cnt { get; set; }

        /// <summary>
        /// A股网络投票比例（中小投资者）
        /// </summary>
        public double a_min_holder_vote_ratio { get; set; }

        /// <summary>
        /// b股网络投票股份数（中小投资者）
        /// </summary>
        public long b_min_holder_vote_shares_cnt { get; set; }

        /// <summary>
        /// b股网络投票股东数（中小投资者）
        /// </summary>
        public long b_min_holder_vote_holder_cnt { get; set; }

        /// <summary>
        /// b股网络投票比例（中小投资者）
        /// </summary>
        public double b_min_holder_vote_ratio { get; set; }

        /// <summary>
        /// A+b股网络投票股份数（中小投资者）
        /// </summary>
        public long min_holder_vote_shares_cnt { get; set; }

        /// <summary>
        /// A+b股网络投票股东数（中小投资者）
        /// </summary>
        public long min_holder_vote_holder_cnt { get; set; }

        /// <summary>
        /// A+b股网络投票比例（中小投资者）
        /// </summary>
        public double min_holder_vote_ratio { get; set; }
    }
}
