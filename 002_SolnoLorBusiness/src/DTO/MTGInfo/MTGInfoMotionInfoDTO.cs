using Prism.Mvvm;
using global::System.Collections.ObjectModel;
using global::System.Windows;

namespace SolnoLor.Business.DTO.MTGInfo
{
    /// <summary>
    /// 股东大会-议案一览
    /// </summary>
    public class MTGInfoMotionInfoDTO : BindableBase
    {
        /// <summary>
        /// 等级 1:议案分组,2:议案
        /// </summary>
        public int level { get; set; }

        /// <summary>
        /// 议案序号
        /// </summary>
        public string motion_no { get; set; }

        /// <summary>
        /// 议案名称
        /// </summary>
        public string motion_name { get; set; }

        /// <summary>
        /// 需要统计股数的块flag 0:不需要 1:需要
        /// </summary>
        public decimal need_vote { get; set; }

        /// <summary>
        /// 需要统计股数的块
        /// </summary>
        public string need_vote_name { get; set; }

        /// <summary>
        /// 是否累计投票 0:不是 1：是
        /// </summary>
        public int motion_type { get; set; }

        /// <summary>
        /// 是否累计投票
        /// </summary>
        public string motion_type_name { get; set; }

        /// <summary>
        /// Notifies so the avoid-voter controls react when the checkbox changes.
        /// </summary>
        private bool _has_avoid_voters;
        /// <summary>
        /// 选中行是否有回避人 0:无 1：有
        /// </summary>
        public bool has_avoid_voters
        {
            get { return _has_avoid_voters; }
            set { SetProperty(ref _has_avoid_voters, value); }
        }

        /// <summary>
        /// 回避人是否可编辑
        /// </summary>
        public bool avoid_voters_enabled { get; set; }

        /// <summary>
        /// 回避人是否可见
        /// </summary>
        public Visibility avoid_voters_visibility { get; set; }

        /// <summary>
        /// 中小投资者票数统计，0:否 1 是
        /// </summary>
        public bool min_holder_independent_cnt { get; set; }

        /// <summary>
        /// 中小投资者票数统计是否可见
        /// </summary>
        public Visibility min_holder_independent_cnt_visibility { get; set; }

        /// <summary>
        /// 表决意见备注
        /// </summary>
        public string remark { get; set; }

        /// <summary>
        /// 议案id
        /// </summary>
        public string motion_id { get; set; }

        /// <summary>
        /// 回避人员
        /// </summary>
        private string _avoid_personnel;
        /// <summary>
        /// Notifies so text typed after picking avoid voters reaches the view.
        /// </summary>
        public string avoid_personnel
        {
            get { return _avoid_personnel; }
            set { SetProperty(ref _avoid_personnel, value); }
        }

        /// <summary>
        /// 互斥议案部分是否可见
        /// </summary>
        public Visibility mutex_motion_visibility { get; set; }

        /// <summary>
        /// 互斥议案DTO集合
        /// </summary>
        private ObservableCollection<MTGInfoMotionInfoDTO> _mutexMotionInfoList = new ObservableCollection<MTGInfoMotionInfoDTO>();
        /// <summary>
        /// Read-only; mutually exclusive motions are added into this one instance.
        /// </summary>
        public ObservableCollection<MTGInfoMotionInfoDTO> MutexMotionInfoList
        {
            get { return _mutexMotionInfoList; }
        }
    }
}
