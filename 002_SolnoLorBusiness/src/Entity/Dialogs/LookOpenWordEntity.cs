namespace SolnoLor.Business.Entity.Dialogs
{
    /// <summary>
    /// 查看公开征集投票说明书实体类（用以查询出会议相关数据）
    /// </summary>
    public class LookOpenWordEntity
    {
        /// <summary>
        /// 会议Id
        /// </summary>
        public string meeting_id { get; set; }
        /// <summary>
        /// 会议名称
        /// </summary>
        public string meeting_name { get; set; }
        /// <summary>
        /// 股东数
        /// </summary>
        public long holder_number { get; set; }
        /// <summary>
        /// 持有数量
        /// </summary>
        public string holder_Cnt { get; set; }


    }
}
