namespace SolnoLor.Business.DTO.Dialogs
{
    /// <summary>
    /// 投票明细一览画面
    /// </summary>
    public class VoteDetailDTO
    {
        /// <summary>
        /// 会议Id
        /// </summary>
        public string meeting_id { get; set; }

        /// <summary>
        /// 议案ID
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
        /// 议案类型
        /// </summary>
        public int motion_type { get; set; }

        /// <summary>
        /// 证券帐户
        /// </summary>
        public string security_account { get; set; }

        /// <summary>
        /// 股东姓名
        /// </summary>
        public string holder_name { get; set; }

        /// <summary>
        /// 股东/代理人证件号码
        /// </summary>
        public string certificate_id { get; set; }

        /// <summary>
        /// AB股区分
        /// </summary>
        public string a_b_distinguish { get; set; }

        /// <summary>
        /// 出席会议次数
        /// </summary>
        public string attend_cnt { get; set; }

        /// <summary>
        /// 投票权
        /// </summary>
        public decimal vote_count { get; set; }

        /// <summary>
        /// 投票结果
        /// </summary>
        public string vote_result { get; set; }

        /// <summary>
        /// 投票方式
        /// </summary>
        public string vote_mode { get; set; }

        /// <summary>
        /// 弃权票数
        /// </summary>
        public decimal non_vote_cnt { get; set; }

        /// <summary>
        /// 投票状态
        /// </summary>
        public string vote_status { get; set; }

        /// <summary>
        /// 投票时间
        /// </summary>
        public string vote_time { get; set; }

        /// <summary>
        /// 是否中小投资者
        /// </summary>
        public bool is_view_min_holder { get; set; }

        /// <summary>
        /// 选择的投票状态
        /// </summary>
        public string selectVoteStatus { get; set; }
    }
}
