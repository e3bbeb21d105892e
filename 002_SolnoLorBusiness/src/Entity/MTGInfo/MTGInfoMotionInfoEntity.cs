namespace SolnoLor.Business.Entity.MTGInfo
{
    /// <summary>
    /// 议案信息
    /// </summary>
    public class MTGInfoMotionInfoEntity
    {
        /// <summary>
        /// 议案ID
        /// </summary>
        public string motion_id { get; set; }

        /// <summary>
        /// 母预案ID
        /// </summary>
        public string father_motion_id { get; set; }

        /// <summary>
        /// 议案编码
        /// </summary>
        public string motion_no { get; set; }

        /// <summary>
        /// 议案名称
        /// </summary>
        public string motion_name { get; set; }

        /// <summary>
        /// 议案类型"0：子议案，1：母议案"
        /// </summary>
        public decimal motion_type { get; set; }
        /// <summary>
        /// 议案类型名称
        /// </summary>
        public string motion_type_name { get; set; }
        /// <summary>
        /// 是否需要进行议案投票
        ///    1:非累积，2:累积，0:否
        /// </summary>
        public decimal need_vote { get; set; }

        /// <summary>
        /// 需要议案投票名称名称
        /// </summary>
        public string need_vote_name { get; set; }

        /// <summary>
        /// 是否存在回避表决议案
        ///    0:否，1:是
        /// </summary>
        public string has_avoid_voters { get; set; }

        /// <summary>
        /// 存在互斥议案标志位（公告是否有互斥议案）
        /// </summary>
        public decimal mutex_motion { get; set; }

        /// <summary>
        /// “议案人数”列数值   “议案选举人数”
        /// </summary>
        public decimal select_person_num { get; set; }

        /// <summary>
        /// 回避表决者清单
        /// </summary>
        public string avoid_personnel { get; set; }

        /// <summary>
        /// 股东大会ID
        /// </summary>
        public string meeting_id { get; set; }

        /// <summary>
        /// 持有人名称
        /// </summary>
        public string holder_name { get; set; }

        /// <summary>
        /// 证件号码
        /// </summary>
        public string certificate_id { get; set; }

        /// <summary>
        /// A/B股标识
        /// </summary>
        public decimal a_b_distinguish { get; set; }

        /// <summary>
        /// 中小投资者表决议案的独立计票持有人持股数
        /// </summary>
        public decimal min_holder_independent_cnt { get; set; }

    }
}
