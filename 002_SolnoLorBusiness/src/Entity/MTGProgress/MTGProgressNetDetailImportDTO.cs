using log4net;
using CommonServiceLocator;
using Newtonsoft.Json;
using Prism.Mvvm;
using SolnoLor.Business.DTO.Dialogs;

namespace SolnoLor.Business.Entity.MTGProgress
{
    /// <summary>
    /// 网投实体
    /// </summary>
    public class MTGProgressNetDetailImportDTO
    {
        /// <summary>
        /// 所属届次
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
        /// 最低股东证券账户
        /// </summary>
        public string min_security_account { get; set; }
        /// <summary>
        /// 网投份额
        /// </summary>
        public decimal attend_cnt { get; set; }
        /// <summary>
        /// 表决时间
        /// </summary>
        public string vote_time { get; set; }
        /// <summary>
        /// 序号
        /// </summary>
        public string total_father_motion_no { get; set; }
        /// <summary>
        /// 议案序号
        /// </summary>
        public string motion_no { get; set; }
        /// <summary>
        /// 议案ID
        /// </summary>
        public string motion_id { get; set; }
        /// <summary>
        /// 投票方式
        /// </summary>
        public decimal? vote_mode { get; set; }
        /// <summary>
        /// 投票数
        /// </summary>
        public decimal vote_count { get; set; }
        /// <summary>
        /// 表决内容
        /// </summary>
        public decimal? vote_result { get; set; }
        /// <summary>
        /// 文件ID
        /// </summary>
        public decimal file_id { get; set; }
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
        /// 没有投票的次数（用以判断都是没有投票的次数）
        /// </summary>
        public decimal non_vote_cnt { get; set; }
        /// <summary>
        /// 是否为归集账户
        /// </summary>
        public decimal? collection_account_flg { get; set; }
        /// <summary>
        /// 无效标识
        /// </summary>
        public SolnoLor.Business.Common.Constant.IF_INVALID_TICKET discard_vote_flg { get; set; }
        /// <summary>
        /// 无效原因
        /// </summary>
        public decimal? discard_vote_cause { get; set; }
        /// <summary>
        /// 修订标识
        /// </summary>
        public SolnoLor.Business.Common.Constant.IF_REPAIR_TICKET repair_vote_flg { get; set; }
        /// <summary>
        /// 议案类型
        /// </summary>
        public decimal motion_type { get; set; }
        /// <summary>
        /// 类别
        /// </summary>
        public decimal voter_identification { get; set; }
        /// <summary>
        /// 股东文件来源
        /// </summary>
        public string file_source { get; set; }
    }
}
