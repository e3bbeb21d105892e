namespace SolnoLor.Business.Entity.MTGProgress
{
    /// <summary>
    /// 现场表决总数合计（同意、反对、弃权）
    /// </summary>
    public class MTGProgressVoteTotalLiveEntity
    {
        /// <summary>
        /// 同意票数
        /// </summary>
        public long agree_cnt { get; set; }
        /// <summary>
        /// 反对票数
        /// </summary>
        public long oppose_cnt { get; set; }
        /// <summary>
        /// 弃权票数
        /// </summary>
        public long waiver_cnt { get; set; }
        /// <summary>
        /// 审计回避
        /// </summary>
        public long avoid_cnt { get; set; }
        /// <summary>
        /// 总计票数
        /// </summary>
        public long sum_vote_cnt { get; set; }
        /// <summary>
        /// 出席股份数
        /// </summary>
        public long attend_share_cnt { get; set; }
        /// <summary>
        /// 出席人数
        /// </summary>
        public long attend_person_cnt { get; set; }
    }
}
