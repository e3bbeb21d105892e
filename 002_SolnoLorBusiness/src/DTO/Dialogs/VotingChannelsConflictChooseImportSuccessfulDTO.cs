namespace SolnoLor.Business.DTO.Dialogs
{
    /// <summary>
    /// One imported online vote row. Despite its comment, vote_count holds a decimal count. The
    /// three collection counts apply when if_collection_account marks a collection account.
    /// </summary>
    class VotingChannelsConflictChooseImportSuccessfulDTO
    {
        /// <summary>
        /// 议案表里的sort_no
        /// </summary>
        public string sort_no { get; set; }

        /// <summary>
        /// 股东姓名
        /// </summary>
        public string holder_name { get; set; }

        /// <summary>
        /// 账户号
        /// </summary>
        public string holder_code { get; set; }

        /// <summary>
        /// 证件号
        /// </summary>
        public string certificate_id { get; set; }

        /// <summary>
        /// A、B股区分
        /// </summary>
        public string a_b_distinguish { get; set; }

        /// <summary>
        /// 一级议案序号
        /// </summary>
        public string issue_number { get; set; }

        /// <summary>
        /// 二级议案序号
        /// </summary>
        public string sub_issue_number { get; set; }

        /// <summary>
        /// 出席次数
        /// </summary>
        public decimal attend_cnt { get; set; }

        /// <summary>
        /// 议案类型
        /// </summary>
        public decimal vote_count { get; set; }

        /// <summary>
        /// 投票状态
        /// </summary>
        public string vote_status { get; set; }

        /// <summary>
        /// 投票方式
        /// </summary>
        public string vote_mode { get; set; }

        /// <summary>
        /// 投票时间
        /// </summary>
        public string vote_time { get; set; }

        /// <summary>
        /// 失效原因
        /// </summary>
        public string invalid_ticket_reason { get; set; }

        /// <summary>
        /// 集合赞成数
        /// </summary>
        public decimal collection_account_agree_cnt { get; set; }

        /// <summary>
        /// 集合反对数
        /// </summary>
        public decimal collection_account_oppose_cnt { get; set; }

        /// <summary>
        /// 集合弃权数
        /// </summary>
        public decimal collection_account_waiver_cnt { get; set; }

        /// <summary>
        /// 是否为集合账户
        /// </summary>
        public decimal if_collection_account { get; set; }
    }
}
