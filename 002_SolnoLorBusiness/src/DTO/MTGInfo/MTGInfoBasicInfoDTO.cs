namespace SolnoLor.Business.DTO.MTGInfo
{
    /// <summary>
    /// 股东大会-基本信息
    /// </summary>
    public class MTGInfoBasicInfoDTO
    {
        /// <summary>
        /// 召开时间（日期）
        /// </summary>
        public string conven_date { get; set; }

        /// <summary>
        /// 联系电话
        /// </summary>
        public string meeting_contacts { get; set; }

        /// <summary>
        /// 召开时间（详细）
        /// </summary>
        public string conven_datetime { get; set; }

        /// <summary>
        /// 记录师
        /// </summary>
        public string recorder { get; set; }

        /// <summary>
        /// 计划开始时间
        /// </summary>
        public string plan_time { get; set; }

        /// <summary>
        /// 表决监票人
        /// </summary>
        public string vote_counter { get; set; }

        /// <summary>
        /// 到会通知时间
        /// </summary>
        public string notice_time { get; set; }

        /// <summary>
        /// 现场表决点票（人）
        /// </summary>
        public string scrutiteer { get; set; }

        /// <summary>
        /// A股登记截止时间
        /// </summary>
        public string a_register_date { get; set; }

        /// <summary>
        /// 召集人
        /// </summary>
        public string convener { get; set; }

        /// <summary>
        /// B股登记截止时间
        /// </summary>
        public string b_register_date { get; set; }

        /// <summary>
        /// 主持人
        /// </summary>
        public string persenter { get; set; }

        /// <summary>
        /// 召开地点
        /// </summary>
        public string conven_place { get; set; }

    }
}
