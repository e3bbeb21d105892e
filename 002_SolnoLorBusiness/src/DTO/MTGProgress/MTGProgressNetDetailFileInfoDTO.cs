namespace SolnoLor.Business.DTO.MTGProgress
{
    /// <summary>
    /// One row per imported online-vote file; file_id is the key that each imported vote detail row
    /// carries in its own file_id, and a_b_flg keeps the file to A or B shares.
    /// </summary>
    public class MTGProgressNetDetailFileInfoDTO
    {
        /// <summary>
        /// 文件ID
        /// </summary>
        public decimal file_id { get; set; }
        /// <summary>
        /// 文件名称
        /// </summary>
        public string file_name { get; set; }
        /// <summary>
        /// A/B股标识
        /// </summary>
        public decimal a_b_flg { get; set; }
        /// <summary>
        /// 数据来源
        /// </summary>
        public decimal file_type { get; set; }
        /// <summary>
        /// 导入份数
        /// </summary>
        public decimal file_number { get; set; }
        /// <summary>
        /// 文件地址
        /// </summary>
        public string file_url { get; set; }
        /// <summary>
        /// 导入时间
        /// </summary>
        public string import_time { get; set; }
    }
}
