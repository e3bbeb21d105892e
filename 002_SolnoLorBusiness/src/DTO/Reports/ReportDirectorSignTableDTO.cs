namespace SolnoLor.Business.DTO.Reports
{
    /// <summary>
    /// 董监高签到表
    /// </summary>
    public class ReportDirectorSignTableDTO
    {
        /// <summary>
        /// 序号
        /// </summary>
        public string number_id { get; set; }
        /// <summary>
        /// 董监高姓名
        /// </summary>
        public string directors_name { get; set; }
        /// <summary>
        /// 身份证件号码
        /// </summary>
        public string certificate_id { get; set; }
        /// <summary>
        /// 董监高职位
        /// </summary>
        public string directors_position { get; set; }
        /// <summary>
        /// 董监高身份
        /// </summary>
        public string directors_identity { get; set; }
        /// <summary>
        /// 持股数
        /// </summary>
        public string holding_cnt { get; set; }
        /// <summary>
        /// 持有比例
        /// </summary>
        public string holding_cnt_ratio { get; set; }
    }
}
