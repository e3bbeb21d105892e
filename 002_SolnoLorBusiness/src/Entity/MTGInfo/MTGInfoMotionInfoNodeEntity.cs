using System;
using System.Collections.Generic;

namespace SolnoLor.Business.Entity.MTGInfo
{
    /// <summary>
    /// 议案信息
    /// </summary>
    public class MTGInfoMotionInfoNodeEntity
    {
        /// <summary>
        /// 议案ID
        /// </summary>
        public string motion_id { get; set; }
        /// <summary>
        /// 股东大会ID
        /// </summary>
        public string meeting_id { get; set; }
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
        /// 议案类型
        /// </summary>
        public decimal motion_type { get; set; }
        /// <summary>
        /// The display text for motion_type.
        /// </summary>
        public string motion_type_name { get; set; }

        public decimal need_vote { get; set; }
        /// <summary>
        /// Nullable here, but a plain decimal in motionInfoEntity.
        /// </summary>
        public Nullable<decimal> mutex_motion { get; set; }
        /// <summary>
        /// 议案人数
        /// </summary>
        public decimal select_person_num { get; set; }
        /// <summary>
        /// 互斥议案组id
        /// </summary>
        public string group_id { get; set; }
        /// <summary>
        /// 互斥议案组中的议案列表
        /// </summary>
        public List<string> mutex_group_motion_id_list { get; set; }
    }
}
