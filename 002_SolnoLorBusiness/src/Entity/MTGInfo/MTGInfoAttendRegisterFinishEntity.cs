namespace SolnoLor.Business.Entity.MTGInfo
{
    /// <summary>
    /// 参加者登録
    /// </summary>
    public class MTGInfoAttendRegisterFinishEntity
    {

        /// <summary>
        /// a上门参加人数
        /// </summary>
        public long a_preAttend_personCnt { get; set; }

        /// <summary>
        /// a上门参加总数
        /// </summary>
        public long a_preAttend_totalCnt { get; set; }

        /// <summary>
        /// a=股本总数
        /// </summary>
        public decimal a_totalCnt { get; set; }

        /// <summary>
        /// 比率
        /// </summary>
        public double a_preAttend_totalRatio { get; set; }

        /// <summary>
        ///B股上门参加人数
        /// </summary>
        public long b_preAttend_personCnt { get; set; }
        /// <summary>
        /// B股上门参加总数
        /// </summary>
        public long b_preAttend_totalCnt { get; set; }

        /// <summary>
        /// B股股本总数
        /// </summary>
        public decimal b_totalCnt { get; set; }

        /// <summary>
        /// B股比率
        /// </summary>
        public double b_preAttend_totalRatio { get; set; }

        /// <summary>
        /// Only one combined A and B field; the combined share total and ratio are not held here.
        /// </summary>
        public long ab_preAttend_personCnt { get; set; }
    }
}
