namespace SolnoLor.Business.DTO.MTGProgress
{
    /// <summary>
    /// 股东大会表决结果统计 参数
    /// </summary>
    public class MTGProgressVoteTotalDTO
    {
        /// <summary>
        /// Row-level flag for the totals tree, same role as level in the other vote DTOs.
        /// </summary>
        public int level { get; set; }
        /// <summary>
        /// 议案id
        /// </summary>
        public string motion_id { get; set; }
        /// <summary>
        /// 议案序号
        /// </summary>
        public string motion_no { get; set; }
        /// <summary>
        /// 议案名称
        /// </summary>
        public string motion_name { get; set; }

        /// <summary>
        /// 是否累计投票
        /// </summary>
        public string motion_type { get; set; }

        /// <summary>
        /// 需要统计股数的块(0:不需要 1:需要)
        /// </summary>
        public string need_vote_flag { get; set; }

        /// <summary>
        /// 有效表决股数
        /// </summary>
        public string vote_shares_cnt { get; set; }
        /// <summary>
        /// 赞成股数
        /// </summary>
        public string agree_cnt { get; set; }
        /// <summary>
        /// 赞成％
        /// </summary>
        public string agree_ratio { get; set; }
        /// <summary>
        /// 反对股数
        /// </summary>
        public string oppose_cnt { get; set; }
        /// <summary>
        /// 反对％
        /// </summary>
        public string oppose_ratio { get; set; }
        /// <summary>
        /// 弃权股数
        /// </summary>
        public string waiver_cnt { get; set; }
        /// <summary>
        /// 弃权％
        /// </summary>
        public string waiver_ratio { get; set; }
        /// <summary>
        /// 回避股数
        /// </summary>
        public string avoid_voter_cnt { get; set; }
        /// <summary>
        /// 回避股权占比
        /// </summary>
        public string avoid_voter_ratio { get; set; }

        /// <summary>
        /// 出席股东（包括股权代理人）总股数（单位：股）
        /// </summary>
        public string attendTotalCnt_title { get; set; }

        /// <summary>
        /// Value that goes with attendTotalCnt_title; each *_title property holds the caption shown
        /// beside its value.
        /// </summary>
        public string attendTotalCnt { get; set; }

        /// <summary>
        /// 出席股东（包括股权代理人）人数
        /// </summary>
        public string attendPersonCnt_title { get; set; }
        public string attendPersonCnt { get; set; }
        /// <summary>
        /// 总股数占有表决权股本比例（A、B股分开）
        /// </summary>
        public string attendTotalRatio_title { get; set; }
        public string attendTotalRatio { get; set; }
    }

    /// <summary>
    /// 股东大会表决结果统计 网络投票时使用
    /// </summary>
    public class MTGProgressVoteTotalNetDTO
    {
        /// <summary>
        /// Online variant: carries not_vote_cnt and not_vote_ratio in place of the on-site
        /// avoid-voter counts.
        /// </summary>
        public int level { get; set; }
        /// <summary>
        /// 议案id
        /// </summary>
        public string motion_id { get; set; }
        /// <summary>
        /// 议案序号
        /// </summary>
        public string motion_no { get; set; }
        /// <summary>
        /// 议案名称
        /// </summary>
        public string motion_name { get; set; }

        /// <summary>
        /// 是否累计投票
        /// </summary>
        public string motion_type { get; set; }

        /// <summary>
        /// 需要统计股数的块(0:不需要 1:需要)
        /// </summary>
        public string need_vote_flag { get; set; }

        /// <summary>
        /// 有效表决股数
        /// </summary>
        public string vote_shares_cnt { get; set; }
        /// <summary>
        /// 赞成股数
        /// </summary>
        public string agree_cnt { get; set; }
        /// <summary>
        /// 赞成％
        /// </summary>
        public string agree_ratio { get; set; }
        /// <summary>
        /// 反对股数
        /// </summary>
        public string oppose_cnt { get; set; }
        /// <summary>
        /// 反对％
        /// </summary>
        public string oppose_ratio { get; set; }
        /// <summary>
        /// 弃权股数
        /// </summary>
        public string waiver_cnt { get; set; }
        /// <summary>
        /// 弃权％
        /// </summary>
        public string waiver_ratio { get; set; }

        /// <summary>
        /// 未投票及投票终端获取信息失败的本所股东账户所代表的股份数
        /// </summary>
        public string not_vote_cnt { get; set; }

        /// <summary>
        /// 未投票及投票终端获取信息失败的本所股东账户所代表的股份数比例
        /// </summary>
        public string not_vote_ratio { get; set; }
        /// <summary>
        /// 出席股东（包括股权代理人）总股数（单位：股）
        /// </summary>
        public string attendTotalCnt_title { get; set; }

        /// <summary>
        /// Value that goes with attendTotalCnt_title.
        /// </summary>
        public string attendTotalCnt { get; set; }

        /// <summary>
        /// 出席股东（包括股权代理人）人数
        /// </summary>
        public string attendPersonCnt_title { get; set; }
        public string attendPersonCnt { get; set; }
        /// <summary>
        /// 总股数占有表决权股本比例（A、B股分开）
        /// </summary>
        public string attendTotalRatio_title { get; set; }
        public string attendTotalRatio { get; set; }
    }

    /// <summary>
    /// 股东大会表决结果统计 参数，现场使用
    /// </summary>
    public class MTGProgressVoteTotalLiveDTO
    {
        /// <summary>
        /// On-site variant: same shape as MTGProgressVoteTotalDTO, including avoid-voter counts.
        /// </summary>
        public int level { get; set; }
        /// <summary>
        /// 议案id
        /// </summary>
        public string motion_id { get; set; }
        /// <summary>
        /// 议案序号
        /// </summary>
        public string motion_no { get; set; }
        /// <summary>
        /// 议案名称
        /// </summary>
        public string motion_name { get; set; }

        /// <summary>
        /// 是否累计投票
        /// </summary>
        public string motion_type { get; set; }

        /// <summary>
        /// 需要统计股数的块(0:不需要 1:需要)
        /// </summary>
        public string need_vote_flag { get; set; }

        /// <summary>
        /// 有效表决股数
        /// </summary>
        public string vote_shares_cnt { get; set; }
        /// <summary>
        /// 赞成股数
        /// </summary>
        public string agree_cnt { get; set; }
        /// <summary>
        /// 赞成％
        /// </summary>
        public string agree_ratio { get; set; }
        /// <summary>
        /// 反对股数
        /// </summary>
        public string oppose_cnt { get; set; }
        /// <summary>
        /// 反对％
        /// </summary>
        public string oppose_ratio { get; set; }
        /// <summary>
        /// 弃权股数
        /// </summary>
        public string waiver_cnt { get; set; }
        /// <summary>
        /// 弃权％
        /// </summary>
        public string waiver_ratio { get; set; }
        /// <summary>
        /// 回避股数
        /// </summary>
        public string avoid_voter_cnt { get; set; }
        /// <summary>
        /// 回避股权占比
        /// </summary>
        public string avoid_voter_ratio { get; set; }

        /// <summary>
        /// 出席股东（包括股权代理人）总股数（单位：股）
        /// </summary>
        public string attendTotalCnt_title { get; set; }

        /// <summary>
        /// Value that goes with attendTotalCnt_title.
        /// </summary>
        public string attendTotalCnt { get; set; }

        /// <summary>
        /// 出席股东（包括股权代理人）人数
        /// </summary>
        public string attendPersonCnt_title { get; set; }
        public string attendPersonCnt { get; set; }
        /// <summary>
        /// 总股数占有表决权股本比例（A、B股分开）
        /// </summary>
        public string attendTotalRatio_title { get; set; }
        public string attendTotalRatio { get; set; }
    }

}
