using Prism.Mvvm;
using System.Collections.Generic;

namespace SolnoLor.Business.DTO.Dialogs
{
    /// <summary>
    /// Cumulative-vote selection state for one parent motion. The sub-motion ids and indexes are
    /// parallel lists, and both start null until assigned.
    /// </summary>
    public class CumulativeSelectPersonDTO : BindableBase
    { /// <summary>
      /// 累积投票的父议案Id
      /// </summary>
        public string father_motion_id { get; set; }

        /// <summary>
        /// 累积投票的父议案note
        /// </summary>
        public string father_motion_note { get; set; }

        /// <summary>
        /// 子议案序号
        /// </summary>
        public List<string> subMotion_id { get; set; }

        /// <summary>
        /// 子议案Idx
        /// </summary>
        public List<int> subMotion_index { get; set; }

        /// <summary>
        /// 子议案已投票数
        /// </summary>
        public decimal subMotion_vote_cnt { get; set; }

        /// <summary>
        /// 该股东可投数
        /// </summary>
        public decimal select_person_num { get; set; }

        /// <summary>
        /// 选人结果
        /// </summary>
        public bool result_selet_person { get; set; }
    }
}
