namespace SolnoLor.Business.Entity.MTGProgress
{
    /// <summary>
    /// 进度管理--现场签到Model
    /// </summary>
    public class MTGProgressLiveSignEntity
    {
        /// <summary>
        /// A_现场签到股东人数
        /// </summary>
        public long a_attend_personCnt { get; set; }
        /// <summary>
        /// A_现场签到份额
        /// </summary>
        public long a_attend_totalCnt { get; set; }
        /// <summary>
        /// A_股份总数合计
        /// </summary>
        public decimal a_totalCnt { get; set; }
        /// <summary>
        /// A_份额占比
        /// </summary>
        public double a_attend_totalRatio { get; set; }
        /// <summary>
        /// B_现场签到股东人数
        /// </summary>
        public long b_attend_personCnt { get; set; }
        /// <summary>
        /// B_现场签到份额
        /// </summary>
        public long b_attend_totalCnt { get; set; }
        /// <summary>
        /// B_股份总数合计
        /// </summary>
        public decimal b_totalCnt { get; set; }
        /// <summary>
        /// B_份额占比
        /// </summary>
        public double b_attend_totalRatio { get; set; }
        /// <summary>
        /// AB_现场签到股东人数
        /// </summary>
        public long ab_attend_personCnt { get; set; }

    }
}
