namespace SolnoLor.Business.DTO.Dialogs
{
    /// <summary>
    /// 填写网络投票明细导入 冲突提示
    /// </summary>
    public class NetDetailImportConflictDTO
    {
        /// <summary>
        /// 会议ID
        /// </summary>
        public string meeting_id { get; set; }

        /// <summary>
        /// 股东姓名
        /// </summary>
        public string holder_name { get; set; }

        /// <summary>
        /// 股东/代理人证件号码
        /// </summary>
        public string certificate_id { get; set; }

        /// <summary>
        /// 冲突Id
        /// </summary>
        public decimal? conflict_id { get; set; }
    }
}
