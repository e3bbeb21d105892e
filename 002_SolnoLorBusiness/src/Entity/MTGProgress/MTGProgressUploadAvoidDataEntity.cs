namespace SolnoLor.Business.Entity.MTGProgress
{
    /// <summary>
    /// 顺序证券账户上传数据Model
    /// </summary>
    public class MTGProgressUploadAvoidDataEntity
    {
        /// <summary>
        /// 审计回避持股股东数
        /// </summary>
        public long avoidHolderNum { get; set; }
        /// <summary>
        /// 审计回避持股人数
        /// </summary>
        public long avoidPersonNum { get; set; }
    }
}
