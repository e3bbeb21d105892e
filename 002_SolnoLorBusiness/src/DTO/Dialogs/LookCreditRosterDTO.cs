namespace SolnoLor.Business.DTO.Dialogs
{
    /// <summary>
    /// 持股变动名册查询DTO
    /// </summary>
    public class LookCreditRosterDTO
    {
        /// <summary>
        /// 
        /// 行号
        /// 
        /// </summary>
        public int row_no { get; set; }
        /// <summary>
        /// 
        /// 信用账户姓名
        /// 
        /// </summary>
        public string credit_account_name { get; set; }
        /// <summary>
        /// 
        /// 证件号
        /// 
        /// </summary>
        public string certificate_id { get; set; }
        /// <summary>
        /// 
        /// 信用账户
        /// 
        /// </summary>
        public string credit_account_code { get; set; }
        /// <summary>
        /// 
        /// 证券公司
        /// 
        /// </summary>
        public string securities_name { get; set; }
        /// <summary>
        /// 
        /// 持股数
        /// 
        /// </summary>
        public decimal credit_holding_cnt { get; set; }
        /// <summary>
        /// 
        /// 建档时间
        /// 
        /// </summary>
        public string create_time { get; set; }

        /// <summary>
        /// 
        /// 重点股东名称清单持股日期
        /// 
        /// </summary>
        public string record_date { get; set; }
    }
}
