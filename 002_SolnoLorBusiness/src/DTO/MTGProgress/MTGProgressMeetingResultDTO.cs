using Prism.Mvvm;

namespace SolnoLor.Business.DTO.MTGProgress
{
    /// <summary>
    /// 表决结果
    /// </summary>
    public class MTGProgressMeetingResultDTO : BindableBase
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
        /// 表决内容
        /// </summary>
        public string motion_result_contents { get; set; }
        /// <summary>
        /// Carries no notification despite the BindableBase base: every property here is a plain
        /// auto-property, so a bound view sees only the values present when the row is assigned.
        /// </summary>
        public string motion_id { get; set; }
        /// <summary>
        /// Links a sub-motion to its parent motion; the counts and ratios on this row are strings,
        /// so they reach the view already formatted and are not summed again.
        /// </summary>
        public string father_motion_id { get; set; }
        /// <summary>
        /// 议案类型
        /// </summary>
        public decimal motion_type { get; set; }
        /// <summary>
        /// 通过标准
        /// </summary>
        public decimal need_vote { get; set; }
        /// <summary>
        /// 同意票数
        /// </summary>
        public string vote_status_yes_cnt { get; set; }
        /// <summary>
        /// 同意占比
        /// </summary>
        public string vote_status_yes_ratio { get; set; }
        /// <summary>
        /// 反对票数
        /// </summary>
        public string vote_status_no_cnt { get; set; }
        /// <summary>
        /// 反对占比
        /// </summary>
        public string vote_status_no_ratio { get; set; }
        /// <summary>
        /// 弃权票数
        /// </summary>
        public string vote_status_waive_cnt { get; set; }
        /// <summary>
        /// 弃权占比
        /// </summary>
        public string vote_status_waive_ratio { get; set; }
        /// <summary>
        /// 有效票数
        /// </summary>
        public string effective_vote_cnt { get; set; }
        /// <summary>
        /// 有效票数占比
        /// </summary>
        public string effective_vote_cnt_compute_ratio { get; set; }
        /// <summary>
        /// 审计回避
        /// </summary>
        public string avoid_vote_cnt { get; set; }
        /// <summary>
        /// 表决结果
        /// </summary>
        public string vote_result { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string vote_remark { get; set; }

        /// <summary>
        /// 表决权限
        /// </summary>
        public decimal min_holder_independent_cnt { get; set; }
        /// <summary>
        /// 同意票数
        /// </summary>
        public string min_holder_vote_status_yes_cnt { get; set; }
        /// <summary>
        /// 同意占比
        /// </summary>
        public string min_holder_vote_status_yes_ratio { get; set; }
        /// <summary>
        /// 反对票数
        /// </summary>
        public string min_holder_vote_status_no_cnt { get; set; }
        /// <summary>
        /// 反对占比
        /// </summary>
        public string min_holder_vote_status_no_ratio { get; set; }
        /// <summary>
        /// 弃权票数
        /// </summary>
        public string min_holder_vote_status_waive_cnt { get; set; }
        /// <summary>
        /// 弃权占比
        /// </summary>
        public string min_holder_vote_status_waive_ratio { get; set; }
        /// <summary>
        ///  有效票数
        /// </summary>
        public string min_holder_effective_vote_cnt { get; set; }
        /// <summary>
        /// 有效票数占比
        /// </summary>
        public string min_holder_effective_vote_cnt_compute_ratio { get; set; }


    }
}
