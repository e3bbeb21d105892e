using System.Collections.Generic;

namespace SolnoLor.Business.DTO.Dialogs
{
    /// <summary>
    /// A holder involved in a voting-channel conflict, with that holder's online motion details.
    /// The class is internal to this assembly, and netDetailImportList is null until assigned.
    /// </summary>
    class VotingChannelsConflictChooseDTO
    {
        /// <summary>
        /// 股东姓名
        /// </summary>
        public string holder_name { get; set; }

        /// <summary>
        /// 证件号
        /// </summary>
        public string certificate_id { get; set; }

        /// <summary>
        /// A、B股区分
        /// </summary>
        public decimal a_b_distinguish { get; set; }

        /// <summary>
        /// 投票人类型
        /// </summary>
        public decimal voter_identification { get; set; }

        /// <summary>
        /// 参会次数
        /// </summary>
        public decimal attend_cnt { get; set; }

        /// <summary>
        /// 网络议案详细内容
        /// </summary>
        public List<VotingChannelsConflictChooseMotionDTO> netDetailImportList { get; set; }
    }
}
