namespace SolnoLor.Business.DTO.Reports
{
    /// <summary>
    /// 表决票
    /// </summary>
    public class ReportsVoteTicketDTO
    {
        /// <summary>
        /// 议案序号
        /// </summary>
        public string motion_no { get; set; }
        /// <summary>
        /// 议案名称
        /// </summary>
        public string motion_name { get; set; }
        /// <summary>
        /// 通过标准
        /// </summary>
        public string need_vote { get; set; }
        /// <summary>
        /// 总议案ID
        /// </summary>
        public string father_motion_id { get; set; }
        /// <summary>
        /// 议案类型
        /// </summary>
        public string motion_type { get; set; }
        /// <summary>
        /// 累积投票议案显示信息
        /// </summary>
        public string cumulation_motion_show_info { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string remark { get; set; }
    }
}
