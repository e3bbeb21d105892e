namespace SolnoLor.Business.Entity.Dialogs
{
    /// <summary>
    /// （非最低持股数维护）
    /// </summary>
    public class NonMinShareMaintainEntity
    {
        /// <summary>
        /// 董监高ID (P000000017-董监高股东)
        /// </summary>
        public string directors_id { get; set; }
        /// <summary>
        /// 股东姓名
        /// </summary>
        public string holder_name { get; set; }
        /// <summary>
        /// 身份证件号码
        /// </summary>
        public string certificate_id { get; set; }

        /// <summary>
        /// A/B股标识
        /// </summary>
        public decimal a_b_distinguish { get; set; }
        /// <summary>
        /// 最低持有证券账户
        /// </summary>
        public string min_security_account { get; set; }

        /// <summary>
        /// 持股数
        /// </summary>
        public long holding_cnt { get; set; }

        /// <summary>
        /// 持有比例
        /// </summary>
        public double holding_cnt_ratio { get; set; }

        /// <summary>
        /// 董监高职位
        /// </summary>
        public string directors_position { get; set; }
        /// <summary>
        /// 董监高身份
        /// </summary>
        public string directors_identity { get;set;}
        /// <summary>
        /// 是否匹配到明细
        /// </summary>
        public long if_matching { get;set;}
    }
}
