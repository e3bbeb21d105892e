/*
 * Backs a dialog that lists one motion's network vote details, filtered by vote status.
 * Initializing must be called after construction. It stores the parameters, reads the motion
 * number and name from Context.rootNodeMotion and loads every detail row into _voteDetailDTOList.
 * It then builds the status options with all of them selected and runs the first filter. Any later
 * assignment to SelectedItemList filters again, writing the matching rows into
 * disVoteDetailDTOList along with a count label.
 */
namespace SolnoLor.Business.ViewModels.Dialogs
{
    using Business.Common;
    using Business.Common.Services;
    using Business.DTO.Dialogs;
    using Business.Services;
    using Business.Services.Dialogs;
    using Prism.Commands;
    using Prism.Regions;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Windows;

    public class NetVoteDetailViewModel : ViewModelBase
    {
        /// <summary>
        /// 所有传参。
        /// a_b_distinguish:"AH" A,H全部股东。"A"A股股东。"H"H股股东。
        /// is_view_min_holder:是否查看前10大股东表决明细。
        /// motion_id:议案id
        /// </summary>

        public NetVoteDetailDTO param;

        /// <summary>
        /// 服务层实例
        /// </summary>
        NetVoteDetailService _service;

        private string _title;
        private string _motion_no;
        private string _motion_name;
        private ObservableCollection<NetVoteDetailDTO> _voteDetailDTOList;
        private ObservableCollection<NetVoteDetailDTO> _disVoteDetailDTOList;
        private List<string> _itemList;
        private List<string> _selectedItemList;
        private string _showDataCount;

        public DelegateCommand CloseDialogCommand { get; private set; }

        public string title
        {
            get { return _title; }
            set { SetProperty(ref _title, value, "title"); }
        }
        public string motion_no
        {
            get { return _motion_no; }
            set { SetProperty(ref _motion_no, value, "motion_no"); }
        }
        public string motion_name
        {
            get { return _motion_name; }
            set { SetProperty(ref _motion_name, value, "motion_name"); }
        }

        /// <summary>
        /// 列表显示所需的数据
        /// </summary>
        public ObservableCollection<NetVoteDetailDTO> voteDetailDTOList
        {
            get { return _voteDetailDTOList; }
            set { SetProperty(ref this._voteDetailDTOList, value, "voteDetailDTOList"); }
        }
        public ObservableCollection<NetVoteDetailDTO> disVoteDetailDTOList
        {
            get { return _disVoteDetailDTOList; }
            set { SetProperty(ref this._disVoteDetailDTOList, value, "disVoteDetailDTOList"); }
        }

        /// <summary>
        /// 下拉选择框中的项目列表
        /// </summary>
        public List<string> ItemList
        {
            get { return _itemList; }
            set { SetProperty(ref this._itemList, value, "ItemList"); }
        }

        /// <summary>
        /// 下拉选择框中选择的项目
        /// </summary>
        public List<string> SelectedItemList
        {
            get { return _selectedItemList; }
            // The filter runs on every assignment, even when SetProperty finds the value
            // unchanged, and it reads _voteDetailDTOList, so Initializing must have run first.
            set { SetProperty(ref this._selectedItemList, value, "SelectedItemList"); searchSelectVoteDetail(value); }
        }

        public string showDataCount
        {
            get { return _showDataCount; }
            set
            {
                SetProperty(ref this._showDataCount, value, "showDataCount");
            }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="service">服务层实例</param>
        public NetVoteDetailViewModel(NetVoteDetailService service)
        {
            m_Logger.Info("表决明细（网络）弹窗 - 构造函数 开始");

            _service = service;
            CloseDialogCommand = new DelegateCommand(CloseDialogEvent);

            m_Logger.Info("表决明细（网络）弹窗 - 构造函数 结束");
        }

        /// <summary>
        /// 关闭弹窗事件
        /// </summary>
        private void CloseDialogEvent()
        {
            Common.Utility.CloseWin(this);
        }

        /// <summary>
        /// 初始化网络表决明细窗口
        /// </summary>
        /// <param name="_param"></param>
        public void Initializing(NetVoteDetailDTO _param)
        {
            m_Logger.Info("表决明细（网络）弹窗 - 初始化网络表决明细窗口 开始");
            
            param = _param;

            title = "议案表决明细（网络表决）";

            // Both collections are created through their backing fields, so no PropertyChanged is
            // raised for them here; the filter raises it for disVoteDetailDTOList.
            _voteDetailDTOList = new ObservableCollection<NetVoteDetailDTO>();
            _disVoteDetailDTOList = new ObservableCollection<NetVoteDetailDTO>(); 
            NetVoteDetailList();

            makeVoteStatusItemList();
            searchSelectVoteDetail(ItemList);

            m_Logger.Info("表决明细（网络）弹窗 - 初始化网络表决明细窗口 结束");
        }

        /// <summary>
        /// 取得所有的投票明细
        /// </summary>
        private void NetVoteDetailList()
        {
            m_Logger.Info("表决明细（网络）弹窗 - 取得所有投票明细 开始");

            MotionTreeNode votedMotion = Common.Context.rootNodeMotion.findNodeById(param.motion_id);

            motion_no = votedMotion.info.motion_no;
            motion_name = votedMotion.info.motion_name;

            // The full list is passed by ref and the service fills or replaces it for the current
            // meeting, motion, share class and top-holder flag.
            _service.getNetVoteDetailList(Common.Context.currentMeetingID, param.motion_id, param.a_b_distinguish, param.is_view_min_holder, ref _voteDetailDTOList);
            
            m_Logger.Info("表决明细（网络）弹窗 - 取得所有投票明细 结束");
        }

        /// <summary>
        /// 作成状态列表用数据
        /// </summary>
        private void makeVoteStatusItemList()
        {
            m_Logger.Info("表决明细（网络）弹窗 - 作成状态列表用数据 开始");

            // The motion type picks which not-voted option is offered: the abstain label for types
            // 0 and 1, and the zero-vote label for any other type. Every option starts selected.
            int type = _service.getMotionType(param.motion_id);

            // Writing the backing fields skips the SelectedItemList setter, so no filter runs
            // until Initializing calls it explicitly with the two notifications below.
            _itemList = new List<string>();
            _selectedItemList = new List<string>();

            _itemList.Add("正常票");
            _selectedItemList.Add("正常票");

            if (type == 0 || type == 1)
            {
                _itemList.Add("未投票默认弃权");
                _selectedItemList.Add("未投票默认弃权");
            }
            else
            {
                _itemList.Add("未投票默认0票");
                _selectedItemList.Add("未投票默认0票");
            }

            _itemList.Add("以网络为准的表决票");
            _selectedItemList.Add("以网络为准的表决票");
            _itemList.Add("以现场为准的无效票");
            _selectedItemList.Add("以现场为准的无效票");
            _itemList.Add("选择为无效票");
            _selectedItemList.Add("选择为无效票");

            RaisePropertyChanged("ItemList");
            RaisePropertyChanged("SelectedItemList");
            
            m_Logger.Info("表决明细（网络）弹窗 - 作成状态列表用数据 结束");
        }

        /// <summary>
        /// 根据选中的选票状态检索投票明细
        /// </summary>
        private void searchSelectVoteDetail(List<string> selectedItemList)
        {
            m_Logger.Info("表决明细（网络）弹窗 - 根据选中的选票状态检索网络投票明细 开始");

            //转换选择的内容数据
            string str = string.Empty;

            // Only the six known labels are copied, each with a leading comma; unknown items are
            // ignored. For example, selecting normal votes and chosen-invalid votes gives
            // ",正常票,选择为无效票".
            foreach (string item in selectedItemList)
            {
                if ("正常票".Equals(item))
                {
                    str += ",正常票";
                }

                if ("未投票默认弃权".Equals(item))
                {
                    str += ",未投票默认弃权";
                }

                if ("未投票默认0票".Equals(item))
                {
                    str += ",未投票默认0票";
                }

                if ("以网络为准的表决票".Equals(item))
                {
                    str += ",以网络为准的表决票";
                }

                if ("以现场为准的无效票".Equals(item))
                {
                    str += ",以现场为准的无效票";
                }

                if ("选择为无效票".Equals(item))
                {
                    str += ",选择为无效票";
                }
            }

            //去除最前面的逗号
            if (str.Length > 0)
            {
                // Dropping the first character removes the leading comma; an empty selection stays
                // empty.
                str = str.Substring(1);
            }

            _disVoteDetailDTOList.Clear();

            foreach (NetVoteDetailDTO dto in _voteDetailDTOList)
            {
                // A row's vote_status may hold several comma-separated statuses, and the row is
                // kept if any of them matches. Contains is a substring test on the joined text, so
                // a part also matches when it sits inside a longer label, and an empty part
                // matches any text.
                foreach (string s in dto.vote_status.Split(','))
                {
                    if (str.Contains(s))
                    {
                        _disVoteDetailDTOList.Add(dto);
                        // break makes sure a row is added at most once, even when several of its
                        // statuses match.
                        break;
                    }
                }
            }

            // N0 adds the current culture's group separators, so with comma grouping 1234 rows
            // show as 共1,234条.
            showDataCount = "共" + string.Format("{0:N0}",_disVoteDetailDTOList.Count) + "条";
            RaisePropertyChanged("showDataCount");
            RaisePropertyChanged("disVoteDetailDTOList");

            m_Logger.Info("表决明细（网络）弹窗 - 根据选中的选票状态检索网络投票明细 结束");
        }
    }
}
