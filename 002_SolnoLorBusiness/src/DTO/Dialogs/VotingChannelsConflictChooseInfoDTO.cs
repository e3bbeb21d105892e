namespace SolnoLor.Business.DTO.Dialogs
{
    /// <summary>
    /// One holder's vote on one motion, identified by issue and sub-issue number. The nullable
    /// members mean the source may have no value. Per-account counts are nullable and stay null for
    /// rows without them.
    /// </summary>
    internal class VotingChannelsConflictChooseInfoDTO
    {
        /// <summary>
        /// 股东姓名
        /// </summary>
        public string holder_name { get; set; }

        /// <summary>
        /// 证件号
        /// </summary>
        public string certificate_id { get; set; }

        /// <summary>
        /// A、B股区分
        /// </summary>
        public decimal a_b_distinguish { get; set; }

        /// <summary>
        /// 投票人类型
        /// </summary>
        public decimal voter_identification { get; set; }

        /// <summary>
        /// 参会次数
        /// </summary>
        public decimal attend_cnt { get; set; }

        /// <summary>
        /// 表决时间
        /// </summary>
        public string vote_time { get; set; }

        /// <summary>
        /// 一级序号
        /// </summary>
        public string issue_number { get; set; }

        /// <summary>
        /// 二级序号
        /// </summary>
        public string sub_issue_number { get; set; }

        /// <summary>
        /// 投票数
        /// </summary>
        public decimal vote_count { get; set; }

        /// <summary>
        /// 表决结果
        /// </summary>
        public decimal? vote_result { get; set; }

        /// <summary>
        /// 股东账户赞成数
        /// </summary>
        public decimal? holder_account_agree_cnt { get; set; }

        /// <summary>
        /// 股东账户反对数
        /// </summary>
        public decimal? holder_account_oppose_cnt { get; set; }

        /// <summary>
        /// 股东账户弃权数
        /// </summary>
        public decimal? holder_account_waiver_cnt { get; set; }

        /// <summary>
        /// 是否为集合账户
        /// </summary>
        public decimal? collection_account_flg { get; set; }
    }

    /// <summary>
    /// Carries a single string flag for live versus online voting. The shown code gives no meaning
    /// to its values.
    /// </summary>
    public class VotingChannelsConflictChooseLiveVoteDetailDTO
    {
        public string if_live_net { get; set; }
    }
}
