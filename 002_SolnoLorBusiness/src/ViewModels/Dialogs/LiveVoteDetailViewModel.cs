/*
 * Shows the on-site vote detail rows of one motion and filters them by ballot status. Initializing
 * must run first: it stores the passed DTO in param, reads the motion's number and name from the
 * motion tree, has the service fill the full list, builds the four status options with all of them
 * selected, and then filters. The full list in voteDetailDTOList is not changed by the filter,
 * while disVoteDetailDTOList is cleared and refilled on each pass. Assigning a new
 * SelectedItemList reruns the filter and the footer count.
 */
using Prism.Commands;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using SolnoLor.Business.Common;
using SolnoLor.Business.Common.Services;
using SolnoLor.Business.DTO.Dialogs;
using SolnoLor.Business.Services.Dialogs;

namespace SolnoLor.Business.ViewModels.Dialogs
{
    /// <summary>
    /// 议案表决明细-现场Dialog
    /// </summary>
    public class LiveVoteDetailViewModel : ViewModelBase
    {

        /// <summary>
        /// 页面传输参数
        /// </summary>
        public LiveVoteDetailDTO param;

        /// <summary>
        /// 单例
        /// </summary>
        private LiveVoteDetailService _service;

        private string _title;
        /// <summary>
        /// 页面TOP - 主标题
        /// </summary>
        public string title
        {
            get
            {
                return _title;
            }
            set
            {
                SetProperty(ref _title, value);
            }
        }

        /// <summary>
        /// 页面TOP - 议案编号
        /// </summary>
        private string _motion_no;
        public string motion_no
        {
            get
            {
                return _motion_no;
            }
            set
            {
                SetProperty(ref _motion_no, value);
            }
        }

        /// <summary>
        /// 页面TOP - 议案名称
        /// </summary>
        private string _motion_name;
        public string motion_name
        {
            get
            {
                return _motion_name;
            }
            set
            {
                SetProperty(ref _motion_name, value);
            }
        }

        /// <summary>
        /// 议案表决明细列表（现场）
        /// </summary>
        private ObservableCollection<LiveVoteDetailDTO> _voteDetailDTOList;
        /// <summary>
        /// Holds every row the service returned for the motion; searchSelectVoteDetail only reads
        /// it, so the filter can be rerun from the same data.
        /// </summary>
        public ObservableCollection<LiveVoteDetailDTO> voteDetailDTOList
        {
            get
            {
                return _voteDetailDTOList;
            }
            set
            {
                SetProperty(ref _voteDetailDTOList, value);
            }
        }

        /// <summary>
        /// 显示议案表决明细列表（现场）
        /// </summary>
        private ObservableCollection<LiveVoteDetailDTO> _disVoteDetailDTOList;
        /// <summary>
        /// Holds only the rows that pass the current status filter; the footer count is taken from
        /// this list, not from the full one.
        /// </summary>
        public ObservableCollection<LiveVoteDetailDTO> disVoteDetailDTOList
        {
            get
            {
                return _disVoteDetailDTOList;
            }
            set
            {
                SetProperty(ref _disVoteDetailDTOList, value);
            }
        }

        /// <summary>
        /// 选票状态下拉框
        /// </summary>
        private List<string> _itemList;
        public List<string> ItemList
        {
            get
            {
                return _itemList;
            }
            set
            {
                SetProperty(ref _itemList, value);
            }
        }

        /// <summary>
        /// 选中的选票状态
        /// </summary>
        private List<string> _selectedItemList;
        public List<string> SelectedItemList
        {
            get
            {
                return _selectedItemList;
            }
            set
            {
                SetProperty(ref _selectedItemList, value);
                // Filtering runs right after the value is stored, so it happens only when a new
                // list is assigned to the property, not when the existing list is changed in
                // place.
                searchSelectVoteDetail(value);
            }
        }

        /// <summary>
        /// 页脚 - 显示数据条数
        /// </summary>
        private string _showDataCount;
        public string showDataCount
        {
            get
            {
                return _showDataCount;
            }
            set
            {
                SetProperty(ref _showDataCount, value);
            }
        }

        /// <summary>
        /// 关闭弹窗 - 命令
        /// </summary>
        public DelegateCommand CloseDialogCommand { get; private set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="service">LiveVoteDetailService</param>
        public LiveVoteDetailViewModel(LiveVoteDetailService service)
        {
            // 单例
            this._service = service;

            // 关闭窗口
            CloseDialogCommand = new DelegateCommand(this.CloseDialog);
        }

        #region Function List


        /// <summary>
        /// 关闭当前窗口处理
        /// </summary>
        private void CloseDialog()
        {

            Utility.CloseWin(this);
        }

        #endregion

        /// <summary>
        /// 表决明细（现场）弹窗 - 初始化表决明细窗口
        /// </summary>
        /// <param name="_param">页面画面传入参数（画面传入共通类）</param>
        public void Initializing(LiveVoteDetailDTO _param)
        {
            m_Logger.Info("表决明细（现场）弹窗 - 初始化表决明细窗口 开始");
            // param must be stored before the loaders below, because LiveVoteDetailList and
            // makeVoteStatusItemList both read motion_id from it.
            param = _param;

            // 页面TOP - 主标题显示
            title = "议案表决明细（现场表决）";

            // 待检索的表决明细列表（初始化用）
            _voteDetailDTOList = new ObservableCollection<LiveVoteDetailDTO>();

            // 待显示的表决明细列表
            _disVoteDetailDTOList = new ObservableCollection<LiveVoteDetailDTO>();

            // 议案表决明细列表（现场）
            LiveVoteDetailList();

            // 选票状态下拉框制作
            makeVoteStatusItemList();

            // 根据选中的选票状态检索现场投票明细
            searchSelectVoteDetail(ItemList);

            // The lists and the status options are assigned through their backing fields, which
            // send no change notice, so the view is told here. The filter call just above passes
            // ItemList, which holds all four options, so every row with a known status shows at
            // start.
            RaisePropertyChanged("motion_no");
            RaisePropertyChanged("motion_name");
            RaisePropertyChanged("disVoteDetailDTOList");

            m_Logger.Info("表决明细（现场）弹窗 - 初始化表决明细窗口 结束");
        }

        /// <summary>
        /// 表决明细（现场）弹窗 - 取得所有投票明细
        /// </summary>
        private void LiveVoteDetailList()
        {
            m_Logger.Info("表决明细（现场）弹窗 - 取得所有投票明细 开始");

            // Looks up the motion by param.motion_id in the shared motion tree to fill the header.
            // The service then fills the backing field by reference with rows for the current
            // meeting, that motion, and the a_b_distinguish and is_view_min_holder values from
            // param.
            MotionTreeNode motionTreeNode = Context.rootNodeMotion.findNodeById(param.motion_id);
            motion_no = motionTreeNode.info.motion_no;
            motion_name = motionTreeNode.info.motion_name;

            // 议案表决明细列表（现场）
            _service.getLiveVoteDetailList(Context.currentMeetingID, param.motion_id, param.a_b_distinguish, param.is_view_min_holder, ref _voteDetailDTOList);

            m_Logger.Info("表决明细（现场）弹窗 - 取得所有投票明细 结束");
        }

        /// <summary>
        /// 表决明细（现场）弹窗 - 选票状态下拉框制作
        /// </summary>
        private void makeVoteStatusItemList()
        {

            _service.getMotionType(param.motion_id);

            // 选票状态下拉框
            _itemList = new List<string>();

            // 选中的选票状态
            _selectedItemList = new List<string>();

            // The option texts double as filter keys: searchSelectVoteDetail compares them with
            // the pieces of each row's vote_status, so any change here has to match both the
            // branches there and the status texts in the data.
            _itemList.Add("正常票");
            _itemList.Add("以现场为准的表决票");
            _itemList.Add("以网络为准的无效票");
            _itemList.Add("选择为无效票");

            // Selecting every option at start matches the Initializing call that filters with
            // ItemList, so the dropdown and the shown rows agree.
            _selectedItemList.Add("正常票");
            _selectedItemList.Add("以现场为准的表决票");
            _selectedItemList.Add("以网络为准的无效票");
            _selectedItemList.Add("选择为无效票");

            // Both lists were assigned through their fields, so the bindings are refreshed by
            // hand.
            RaisePropertyChanged("ItemList");
            RaisePropertyChanged("SelectedItemList");
        }

        /// <summary>
        /// 表决明细（现场）弹窗 - 根据选中的选票状态检索现场投票明细
        /// </summary>
        /// <param name="selectedItemList">选中的选票状态列表</param>
        private void searchSelectVoteDetail(List<string> selectedItemList)
        {
            m_Logger.Info("表决明细（现场）弹窗 - 根据选中的选票状态检索现场投票明细 开始");

            // Collects the recognised labels into one string, each with a leading comma, and
            // ignores any other text. For example, choosing the first and last option gives
            // ",正常票,选择为无效票", and the Substring(1) below drops the first comma.
            string selectedItemName = string.Empty;

            // 制作明细表中vote_status查询条件
            foreach (string item in selectedItemList)
            {

                if ("正常票".Equals(item))
                {
                    selectedItemName += ",正常票";
                }
                else if ("以现场为准的表决票".Equals(item))
                {
                    selectedItemName += ",以现场为准的表决票";
                }
                else if ("以网络为准的无效票".Equals(item))
                {
                    selectedItemName += ",以网络为准的无效票";
                }
                else if ("选择为无效票".Equals(item))
                {
                    selectedItemName += ",选择为无效票";
                }
            }

            // With no recognised label the string stays empty, and Substring(1) on an empty string
            // would throw, so it is only trimmed when it has content.
            if (selectedItemName.Length > 0)
            {
                selectedItemName = selectedItemName.Substring(1);
            }

            // 清空显示“议案表决明细列表（现场）”
            disVoteDetailDTOList.Clear();

            // A row's vote_status can hold several statuses separated by commas. The row is kept
            // when any piece occurs inside the joined selection string, which is a substring test
            // and not an exact match per label. The break stops after the first hit, so each row
            // is added once. For example, a row "正常票,选择为无效票" is shown when only "选择为无效票" is
            // selected.
            foreach (LiveVoteDetailDTO motion_voteDetailDTO in voteDetailDTOList)
            {

                foreach (string votestatus in motion_voteDetailDTO.vote_status.Split(','))
                {

                    if (selectedItemName.Contains(votestatus))
                    {
                        // 添加到显示“议案表决明细列表（现场）”
                        disVoteDetailDTOList.Add(motion_voteDetailDTO);
                        break;
                    }

                }

            }

            // N0 formats the count with group separators and no decimals under the current
            // culture; for example, 1234 becomes 1,234, which is then wrapped in the count label.
            showDataCount = "共" + string.Format("{0:N0}", _disVoteDetailDTOList.Count) + "条";
            RaisePropertyChanged("showDataCount");
            // The shown collection is the same object refilled, so its own add and clear events
            // update the grid; this raise also notifies bindings on the property itself.
            RaisePropertyChanged("disVoteDetailDTOList");

            m_Logger.Info("表决明细（现场）弹窗 - 根据选中的选票状态检索现场投票明细 结束");
        }
    }
}
