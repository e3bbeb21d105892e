/*
 * Loads every live and online vote detail of one motion once into a private list, and shows only
 * the rows whose statuses match the status filter. Initializing fills that list through the
 * service before it sets the filter, because the SelectedItemList setter refilters at once and
 * would otherwise filter an empty list. Replacing the selection is the only way the shown list and
 * its count change.
 */
using Prism.Commands;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using SolnoLor.Business.Common;
using SolnoLor.Business.Common.Services;
using SolnoLor.Business.DTO.Dialogs;
using SolnoLor.Business.Services.Dialogs;

namespace SolnoLor.Business.ViewModels.Dialogs
{
    /// <summary>
    /// 议案表决明细-全部（现场+网络）Dialog
    /// </summary>
    public class AllVoteDetailViewModel : ViewModelBase
    {
        /// <summary>
        /// 页面传输参数
        /// </summary>
        public VoteDetailDTO param;

        private VoteDetailService _service;

        /// <summary>
        /// Full result of the service call, filled in place by ref. disVoteDetailDTOList holds the
        /// filtered copy that the view shows.
        /// </summary>
        private ObservableCollection<VoteDetailDTO> _voteDetailDTOList = new ObservableCollection<VoteDetailDTO>();

        private string _title;
        /// <summary>
        /// 页面TOP - 主标题
        /// </summary>
        public string title
        {
            get { return _title; }
            set { SetProperty(ref _title, value); }
        }

        private string _motion_no;
        /// <summary>
        /// 页面TOP - 议案编号
        /// </summary>
        public string motion_no
        {
            get { return _motion_no; }
            set { SetProperty(ref _motion_no, value); }
        }

        private string _motion_name;
        /// <summary>
        /// 页面TOP - 议案名称
        /// </summary>
        public string motion_name
        {
            get { return _motion_name; }
            set { SetProperty(ref _motion_name, value); }
        }

        private ObservableCollection<VoteDetailDTO> _disVoteDetailDTOList = new ObservableCollection<VoteDetailDTO>();
        /// <summary>
        /// 显示议案表决明细列表（全部）
        /// </summary>
        public ObservableCollection<VoteDetailDTO> disVoteDetailDTOList
        {
            get { return _disVoteDetailDTOList; }
            set { SetProperty(ref _disVoteDetailDTOList, value); }
        }

        private List<string> _itemList;
        /// <summary>
        /// 选票状态下拉框
        /// </summary>
        public List<string> ItemList
        {
            get { return _itemList; }
            set { SetProperty(ref _itemList, value); }
        }

        private List<string> _selectedItemList;
        /// <summary>
        /// 选中的选票状态；变更时重新筛选显示列表
        /// </summary>
        public List<string> SelectedItemList
        {
            get { return _selectedItemList; }
            set
            {
                // The field is stored before filtering. The filter runs even when an equal list is
                // assigned again, because the call does not depend on SetProperty's result.
                SetProperty(ref _selectedItemList, value);
                searchSelectVoteDetail(value);
            }
        }

        private string _showDataCount;
        /// <summary>
        /// 页脚 - 显示数据条数
        /// </summary>
        public string showDataCount
        {
            get { return _showDataCount; }
            set { SetProperty(ref _showDataCount, value); }
        }

        /// <summary>
        /// 关闭弹窗 - 命令
        /// </summary>
        public DelegateCommand CloseDialogCommand { get; private set; }

        public AllVoteDetailViewModel(VoteDetailService service)
        {
            _service = service;
            CloseDialogCommand = new DelegateCommand(() => Utility.CloseWin(this));
        }

        /// <summary>
        /// 表决明细（全部）弹窗 - 初始化：议案信息、明细列表、状态下拉框（全部选中）
        /// </summary>
        public void Initializing(VoteDetailDTO _param)
        {
            m_Logger.Info("表决明细（全部）弹窗 - 初始化表决明细窗口 开始");
            param = _param;
            title = "议案表决明细（全部）";

            // The motion number and name come from the in-memory motion tree, not from the detail
            // rows.
            MotionTreeNode motionTreeNode = Context.rootNodeMotion.findNodeById(param.motion_id);
            motion_no = motionTreeNode.info.motion_no;
            motion_name = motionTreeNode.info.motion_name;

            _service.getAllVoteDetailList(Context.currentMeetingID, param.motion_id, param.a_b_distinguish, param.is_view_min_holder, ref _voteDetailDTOList);

            // 未投票的默认值：普通/特别议案为弃权，累积投票议案为0票
            int type = _service.getMotionType(param.motion_id);
            // Motion types 0 and 1 take the general not-voted text; every other type takes the
            // cumulative one.
            ItemList = new List<string> { Constant.VOTE_NORMAL_TEXT, type == 0 || type == 1 ? Constant.VOTE_NOT_GENERAL_TEXT : Constant.VOTE_NOT_CUMULATIVE_TEXT };
            // This is a copy of ItemList, so every status starts selected and all loaded rows are
            // shown at first.
            SelectedItemList = new List<string>(ItemList);
            m_Logger.Info("表决明细（全部）弹窗 - 初始化表决明细窗口 结束");
        }

        /// <summary>
        /// 显示含有任一选中状态的明细（一行可有多个以逗号分隔的状态）
        /// </summary>
        private void searchSelectVoteDetail(List<string> selectedItemList)
        {
            // Status parts are compared exactly, with no trimming. An empty selection shows no
            // rows.
            disVoteDetailDTOList = new ObservableCollection<VoteDetailDTO>(
                _voteDetailDTOList.Where(dto => dto.vote_status.Split(',').Any(status => selectedItemList.Contains(status))));
            // The count gets group separators. For example, 1234 rows give 共1,234条 under a culture
            // that uses commas.
            showDataCount = "共" + string.Format("{0:N0}", disVoteDetailDTOList.Count) + "条";
        }
    }
}
