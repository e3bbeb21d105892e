using System;

namespace SolnoLor.Business.Entity.MTGProgress
{
    /// <summary>
    /// 进度管理--网络投票统计页面Model
    /// </summary>
    internal class MTGProgressNetworkVoteEntity
    {
        /// <summary>
        /// Holds the network-vote figures for one motion of one meeting. The A, B and AB groups are
        /// nullable, so a group with no data stays null rather than zero.
        /// </summary>
        public string meeting_id { get; set; }
        /// <summary>
        /// A_网投总股份
        /// </summary>
        public decimal? a_network_vote_shares_cnt { get; set; }
        /// <summary>
        /// A_网投股东数
        /// </summary>
        public decimal? a_network_vote_holder_cnt { get; set; }
        /// <summary>
        /// A_网投占比
        /// </summary>
        public double? a_network_vote_ratio { get; set; }
        /// <summary>
        /// B_网投总股份
        /// </summary>
        public decimal? b_network_vote_shares_cnt { get; set; }
        /// <summary>
        /// B_网投股东数
        /// </summary>
        public decimal? b_network_vote_holder_cnt { get; set; }
        /// <summary>
        /// B_网投占比
        /// </summary>
        public double? b_network_vote_ratio { get; set; }
        /// <summary>
        /// AB_网投总股份
        /// </summary>
        public decimal? network_vote_shares_cnt { get; set; }
        /// <summary>
        /// AB_网投股东数
        /// </summary>
        public decimal? network_vote_holder_cnt { get; set; }
        /// <summary>
        /// AB_网投占比
        /// </summary>
        public double? network_vote_ratio { get; set; }
        /// <summary>
        /// A_中小投A计票股份
        /// </summary>
        public decimal? a_min_holder_vote_shares_cnt { get; set; }
        /// <summary>
        /// A_中小投A股东数
        /// </summary>
        public decimal? a_min_holder_vote_holder_cnt { get; set; }
        /// <summary>
        /// A_中小投A占比
        /// </summary>
        public double? a_min_holder_vote_ratio { get; set; }
        /// <summary>
        /// B_中小投B计票股份
        /// </summary>
        public decimal? b_min_holder_vote_shares_cnt { get; set; }
        /// <summary>
        /// B_中小投B股东数
        /// </summary>
        public decimal? b_min_holder_vote_holder_cnt { get; set; }
        /// <summary>
        /// B_中小投B占比
        /// </summary>
        public double? b_min_holder_vote_ratio { get; set; }
        /// <summary>
        /// AB_中小投计票股份
        /// </summary>
        public decimal? min_holder_vote_shares_cnt { get; set; }
        /// <summary>
        /// AB_中小投计票股东数
        /// </summary>
        public decimal? min_holder_vote_holder_cnt { get; set; }
        /// <summary>
        /// AB_中小投计票占比
        /// </summary>
        public double? min_holder_vote_ratio { get; set; }

        /// <summary>
        /// 更新人
        /// </summary>
        public string update_user { get; set; }
        /// <summary>
        /// 更新时间
        /// </summary>
        public DateTime update_time { get; set; }
        /// <summary>
        /// 新建人
        /// </summary>
        public string create_user { get; set; }
        /// <summary>
        /// 新建时间
        /// </summary>
        public DateTime create_time { get; set; }
        /// <summary>
        /// 议案ID
        /// </summary>
        public string father_motion_id { get; set; }
        /// <summary>
        /// 回执ID
        /// </summary>
        public string motion_id { get; set; }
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
        public decimal motion_type { get; set; }
        /// <summary>
        /// 议案类型（显示的内容）
        /// </summary>
        public string motion_type_name { get; set; }
        /// <summary>
        /// 当选人数
        /// </summary>
        public decimal select_person_num { get; set; }
        /// <summary>
        ///  国库明细参与统计的股东份额
        /// </summary>
        public long attend_cnt { set; get; }
        /// <summary>
        ///  同意票数
        /// </summary>
        public long agree_cnt { set; get; }
        /// <summary>
        ///  反对票数
        /// </summary>
        public long oppose_cnt { set; get; }
        /// <summary>
        ///  弃权票数
        /// </summary>
        public long waiver_cnt { set; get; }
        /// <summary>
        ///  未投票
        /// </summary>
        public long not_vote_cnt { set; get; }
        /// <summary>
        /// These four strings travel with the row so the page can show or hide the A, B and
        /// minority-holder columns per motion; they are strings, not booleans, so whatever reads
        /// them must compare text.
        /// </summary>
        public string netAVisFlg { get; set; }
        public string netBVisFlg { get; set; }
        public string minAVisFlg { get; set; }
        public string minBVisFlg { get; set; }

    }
}
