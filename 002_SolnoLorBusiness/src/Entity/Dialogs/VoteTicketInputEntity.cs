using Prism.Mvvm;

namespace SolnoLor.Business.Entity.Dialogs
{
    /// <summary>
    /// One row of a ballot being entered. It derives from BindableBase but raises no change events
    /// itself, so edits made in code after binding do not refresh the view.
    /// </summary>
    public class VoteTicketInputEntity : BindableBase
    {
        /// <summary>
        /// 股东大会届次
        /// </summary>
        public string meeting_id { get; set; }
        /// <summary>
        /// 股东姓名
        /// </summary>
        public string holder_name { get; set; }
        /// <summary>
        /// 身份证件号码
        /// </summary>
        public string certificate_id { get; set; }
        /// <summary>
        /// A/B股标识
        /// </summary>
        public decimal a_b_distinguish { get; set; }
        /// <summary>
        /// 证券账户
        /// </summary>
        public string security_account { get; set; }
        /// <summary>
        /// A/B股标识名称
        /// </summary>
        public string a_b_distinguish_name { get; set; }
        /// <summary>
        /// 是否为归集账户
        /// </summary>
        public decimal if_collection_account { get; set; }
        /// <summary>
        /// 最低股东证券账户 （if_collection_account == 0时有值）
        /// </summary>
        public string min_security_account { get; set; }
        /// <summary>
        /// 参与股份
        /// </summary>
        public decimal attend_cnt { get; set; }
        /// <summary>
        /// 参与股份占比
        /// </summary>
        public double attend_cnt_ratio { get; set; }
        /// <summary>
        /// 表决权ID
        /// </summary>
        public string vote_id { get; set; }
        /// <summary>
        /// A股总股份
        /// </summary>
        public decimal a_total_cnt { get; set; }
        /// <summary>
        /// B股总股份
        /// </summary>
        public decimal b_total_cnt { get; set; }
        /// <summary>
        /// 议案ID
        /// </summary>
        public string motion_id { get; set; }
        /// <summary>
        /// 总议案ID
        /// </summary>
        public string father_motion_id { get; set; }
        /// <summary>
        /// 议案序号
        /// </summary>
        public string motion_no { get; set; }
        /// <summary>
        /// 议案名称
        /// </summary>
        public string motion_name { get; set; }
        /// <summary>
        /// 议案类型
        /// </summary>
        public decimal? motion_type { get; set; }
        /// <summary>
        /// 议案类型名称
        /// </summary>
        public string motion_type_name { get; set; }
        /// <summary>
        /// 总议案类型
        /// </summary>
        public decimal father_motion_type { get; set; }
        /// <summary>
        /// 总议案类型名称
        /// </summary>
        public string father_motion_type_name { get; set; }
        /// <summary>
        /// 通过标准
        /// </summary>
        public decimal need_vote { get; set; }
        /// <summary>
        /// 互斥议案
        /// </summary>
        public decimal mutex_motion { get; set; }
        /// <summary>
        /// 当选人数
        /// </summary>
        public decimal select_person_num { get; set; }
        /// <summary>
        /// 投票类型
        /// </summary>
        public decimal? vote_status { get; set; }
        /// <summary>
        /// 累计投票额度
        /// </summary>
        public decimal? sum_motion_holder_vote_cnt { get; set; }
        /// <summary>
        /// 股东账户项下的同意票数
        /// </summary>
        public decimal? holder_account_agree_cnt { get; set; }
        /// <summary>
        /// 股东账户项下的反对票数
        /// </summary>
        public decimal? holder_account_oppose_cnt { get; set; }
        /// <summary>
        /// 股东账户项下的弃权票数
        /// </summary>
        public decimal? holder_account_waiver_cnt { get; set; }
        /// <summary>
        /// 无效标志
        /// </summary>
        public string aVoidFlag { get; set; }
        /// <summary>
        /// 分组
        /// </summary>
        public string group_id { get; set; }
        /// <summary>
        /// 分组回执ID
        /// </summary>
        public string group_motion_id { get; set; }
        /// <summary>
        /// 修改人
        /// </summary>
        public string update_user { get; set; }
        /// <summary>
        /// 修改时间
        /// </summary>
        public string update_time { get; set; }
        /// <summary>
        /// 新建人
        /// </summary>
        public string create_user { get; set; }
        /// <summary>
        /// 新建时间
        /// </summary>
        public string create_time { get; set; }
        /// <summary>
        /// 统计有效票投票端标识
        /// </summary>
        public long vote_cnt_flag { get; set; }
        /// <summary>
        /// 代理人姓名
        /// </summary>
        public string mandatary_name { get; set; }
        /// <summary>
        /// 代理人身份证件号
        /// </summary>
        public string mandatary_certificate { get; set; }
        /// <summary>
        /// 是否有委托（如果没有委托为0，有且只有一条为1，否则为2）
        /// </summary>
        public long mandataryCnt { get; set; }

        /// <summary>
        /// Display text for vote_status, kept beside the nullable numeric code; the two are not
        /// tied together, so setting one leaves the other unchanged.
        /// </summary>
        public string vote_status_name { get; set; }
    }
}
