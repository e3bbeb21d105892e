namespace SolnoLor.Business.Entity.Dialogs
{
    /// <summary>
    /// 现场签到
    /// </summary>
    public class LiveVoteDetailEntity
    {
        /// <summary>
        /// 证券账户
        /// </summary>
        public string security_account { get; set; }
        /// <summary>
        /// 股东姓名
        /// </summary>
        public string holder_name { get; set; }
        /// <summary>
        /// 身份证件号码
        /// </summary>
        public string certificate_id { get; set; }
        /// <summary>
        ///  A/B股标识
        /// </summary>
        public decimal a_b_distinguish { get; set; }
        /// <summary>
        /// 参与股份
        /// </summary>
        public decimal attend_cnt { get; set; }
        /// <summary>
        /// 是否为归集账户
        /// </summary>
        public decimal if_collection_account { get; set; }
        /// <summary>
        /// 投票类型
        /// </summary>
        public decimal motion_type { get; set; }
        /// <summary>
        /// 投票数
        /// </summary>
        public decimal vote_count { get; set; }
        /// <summary>
        /// 产生同意票数
        /// </summary>
        public decimal agree_cnt { get; set; }
        /// <summary>
        /// 产生反对票数
        /// </summary>
        public decimal oppose_cnt { get; set; }
        /// <summary>
        /// 产生弃权票数
        /// </summary>
        public decimal waiver_cnt { get; set; }
        /// <summary>
        /// 表决内容
        /// </summary>
        public string vote_result { get; set; }
        /// <summary>
        /// 票种类型
        /// </summary>
        public long vote_status { get; set; }
        /// <summary>
        /// 表决时间
        /// </summary>
        public string vote_time { get; set; }
    }
}
