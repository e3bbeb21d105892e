/*
 * Drives the on-site vote entry screen. It loads a holder list and a statistics table through the
 * injected service, searches holders, opens a ticket-entry dialog for the selected row, marks rows
 * as collective or ordinary accounts, agrees all rows at once, exports the on-site vote file and
 * moves the meeting on to the network vote step. The service fills the backing fields _holderList
 * and _totalList by reference, so each loader raises PropertyChanged itself after the call. Every
 * action that changes data ends by reloading both the holder list, with an empty filter, and the
 * statistics table, so the grid shows what the service now holds.
 */
using Prism.Commands;
using System.Collections.ObjectModel;
using VOUI.Controls;
using System.Windows;
using System.Linq;
using System.Windows.Controls;
using System;
using MessageBoxButton = VOUI.Controls.MessageBoxButton;
using MessageBoxResult = VOUI.Controls.MessageBoxResult;

using SolnoLor.Business.Common;
using static SolnoLor.Business.Common.Constant;
using SolnoLor.Business.Common.Services;
using SolnoLor.Business.Entity.SingleTable;
using SolnoLor.Business.DTO.MTGProgress;
using SolnoLor.Business.Views.Dialogs;
using SolnoLor.Business.ViewModels.Dialogs;
using SolnoLor.Business.Services;

namespace SolnoLor.Business.ViewModels.MTGProgress
{
    /// <summary>
    /// 现场表决 界面ViewModel Class
    /// </summary>
    public class MTGProgressVoteInputViewModel : ViewModelBase
    {
        /// <summary>
        /// 点击 Ticket弹出框时的存储窗口
        /// </summary>
        private Window window;
        /// <summary>
        /// 现场表决 界面数据处理Service
        /// </summary>
        MTGProgressVoteInputService _voteInputService;

        #region 血缘关系表的高度设定 IntTotalHeight
        // 血缘关系表的高度
        private int _intTotalHeight;
        /// <summary>
        /// Set only by getTotalInfo: 70 when A and B shares are not merged and 171 when they are.
        /// Unlike the other properties here, its setter raises no change notification.
        /// </summary>
        public int IntTotalHeight { get { return _intTotalHeight; } set { _intTotalHeight = value; } }
        #endregion 血缘关系表的高度设定 IntTotalHeight

        #region 现场表决添加行间高度 int类型 intRowHeight
        private int _intRowHeight;
        /// <summary>
        /// 现场表决添加行间高度
        /// </summary>
        public int intRowHeight
        {
            get
            {
                return _intRowHeight;
            }
            set
            {
                // getTotalInfo sets this to 49 when A and B are not merged and 50 when they are.
                SetProperty(ref _intRowHeight, value);
            }
        }
        #endregion 现场表决添加行间高度 int类型 intRowHeight

        #region 股东列表 HolderList
        /// <summary>
        /// 股东列表
        /// </summary>
        private ObservableCollection<MTGProgressVoteInputDTO> _holderList;
        /// <summary>
        /// The service replaces or fills _holderList through a ref parameter, which bypasses this
        /// setter, so callers raise "HolderList" explicitly afterwards.
        /// </summary>
        public ObservableCollection<MTGProgressVoteInputDTO> HolderList
        {
            get
            {
                return _holderList;
            }
            set
            {
                SetProperty(ref _holderList, value);
            }
        }
        #endregion 股东列表 HolderList

        #region 统计表 TotalList
        /// <summary>
        /// 统计表
        /// </summary>
        private ObservableCollection<MTGProgressVoteInputDTO> _totalList;
        /// <summary>
        /// Filled by the service through a ref to _totalList. exportTxtEvent reads its last row as
        /// the totals row.
        /// </summary>
        public ObservableCollection<MTGProgressVoteInputDTO> TotalList
        {
            get
            {
                return _totalList;
            }
            set
            {
                SetProperty(ref _totalList, value);
            }
        }
        #endregion 统计表 TotalList

        #region Bound
        /// <summary>
        /// 放弃监票
        /// </summary>
        private string _isSseVisibility;
        /// <summary>
        /// Holds a WPF Visibility name as a string and is bound by the view. The constructor
        /// chooses the value.
        /// </summary>
        public string IsSseVisibility
        {
            get
            {
                return _isSseVisibility;
            }
            set
            {
                SetProperty<string>(ref this._isSseVisibility, value, "IsSseVisibility");
            }
        }

        /// <summary>
        /// 搜索按钮响应事件
        /// </summary>
        public DelegateCommand<string> textBoxSearchButtonCmd
        {
            get;
            private set;
        }
        /// <summary>
        /// 回车按钮响应事件
        /// </summary>
        public DelegateCommand<string> textBoxEnterButtonCmd
        {
            get;
            private set;
        }
        /// <summary>
        /// 弹出框输入表决票 登陆响应事件
        /// </summary>
        public DelegateCommand<DataGrid> openVoteTicketInputPopCmd
        {
            get;
            private set;
        }
        /// <summary>
        /// 游离股东信息按钮响应事件
        /// </summary>
        public DelegateCommand nextCmd
        {
            get;
            private set;
        }
        /// <summary>
        /// 设置为集合类账户
        /// </summary>
        public DelegateCommand<DataGrid> SetAsCollectionVoterCmd
        {
            get;
            private set;
        }
        /// <summary>
        /// 设置为普通类账户
        /// </summary>
        public DelegateCommand<DataGrid> UnSetAsCollectionVoterCmd
        {
            get;
            private set;
        }
        /// <summary>
        /// 导出文本
        /// </summary>
        public DelegateCommand exportTxtCmd
        {
            get;
            private set;
        }
        /// <summary>
        /// 导出Excel
        /// </summary>
        public DelegateCommand exportExcelCmd
        {
            get;
            private set;
        }
        /// <summary>
        /// 一键同意
        /// </summary>
        public DelegateCommand allAgreeCmd
        {
            get;
            private set;
        }
        /// <summary>
        /// 现场表决 界面ViewModel 构造函数
        /// </summary>
        /// <param name="service">现场表决 界面数据处理Service</param>
        public MTGProgressVoteInputViewModel(MTGProgressVoteInputService service)
        {
            // Only 1 ("Visible") and 0 ("Collapsed") are handled, and any other value leaves
            // IsSseVisibility null. Further on, the service is stored before the two initial loads
            // because both call it; the first holder load uses an empty filter.
            if (Context.s_h_distinguish == 1)
            {
                this.IsSseVisibility = "Visible";
            }
            else if (Context.s_h_distinguish == 0)
            {
                this.IsSseVisibility = "Collapsed";
            }

            /* View层数据关联设定 start */
            //搜索按钮响应事件
            this.textBoxSearchButtonCmd = new DelegateCommand<string>(this.searchEvent);
            //回车按钮响应事件
            this.textBoxEnterButtonCmd = new DelegateCommand<string>(this.enterEvent);
            //弹出框输入表决票
            this.openVoteTicketInputPopCmd = new DelegateCommand<DataGrid>(this.openVoteTicketInputPopEvent);
            //集合类账户设置事件
            this.SetAsCollectionVoterCmd = new DelegateCommand<DataGrid>(this.setAsCollectionVoterEvent);
            //取消集合类账户设置事件
            this.UnSetAsCollectionVoterCmd = new DelegateCommand<DataGrid>(this.unSetAsCollectionVoterEvent);
            //导出事件
            this.exportTxtCmd = new DelegateCommand(this.exportTxtEvent);
            //导出Excel 事件
            this.exportExcelCmd = new DelegateCommand(this.exportExcelEvent);
            //游离股东信息按钮响应事件
            this.nextCmd = new DelegateCommand(this.nextEvent);
            // 表决页面一键同意
            this.allAgreeCmd = new DelegateCommand(this.allAgreeEvent);
            /* View层数据关联设定 end */
            this._voteInputService = service;
            //统计表加载
            this.getTotalInfo();
            //股东列表查询
            this.getVoteInputHolderList("");
        }
        #endregion Bound


        #region 搜索按钮响应事件 enterEvent
        /// <summary>
        /// 点击回车键后股票名称匹配下拉框标签
        /// 选中列表某条名称传入系统进行搜索
        /// </summary>
        /// <param name="text">检索文字</param>
        public void enterEvent(string text)
        {
            // Same as searchEvent. getVoteInputHolderList trims the text, so a non-null string is
            // expected here.
            getVoteInputHolderList(text);
        }
        #endregion 搜索按钮响应事件 enterEvent

        #region 搜索按钮响应事件 searchEvent
        /// <summary>
        /// 点击搜索后股票名称匹配下拉框标签
        /// 选中列表某条名称传入系统进行搜索
        /// </summary>
        /// <param name="text">检索文字</param>
        public void searchEvent(string text)
        {
            getVoteInputHolderList(text);
        }
        #endregion 搜索按钮响应事件 searchEvent


        #region 设置集合类账户 setAsCollectionVoterEvent bind 设置集合类账户
        /// <summary>
        /// 设置为集合类账户
        /// </summary>
        private void setAsCollectionVoterEvent(DataGrid dgList)
        {
            m_Logger.Info("现场表决 设置集合类账户 开始");
            // With no selected row, the command does nothing and no reload happens.
            if (dgList.SelectedItem == null)
            {
                return;
            }
            var dialogResult = MessageBoxResult.Yes;
            string _holderName = (dgList.SelectedItem as MTGProgressVoteInputDTO).holder_name;
            string _certificateID = (dgList.SelectedItem as MTGProgressVoteInputDTO).certificate_id;
            // Holder name, certificate ID and the A/B value as a string together identify the
            // account in every service call of this handler.
            string _aborbDistinguish = (dgList.SelectedItem as MTGProgressVoteInputDTO).a_b_distinguish.ToString();
            // For an account that is not yet collective, status 1 is written without asking.
            if (_voteInputService.getCollectionStatus(_holderName, _certificateID, _aborbDistinguish))//集合类账户设置状态为已设置
            {
                dialogResult = Utility.ShowMessage(MessageInfo.getMessageInfo("Q0020"), MessageBoxButton.YesNo);//该账户已被设为集合类账户,是否取消设置为集合类账户？(是：仍设为集合类账户，否：取消设置为集合类账户)
                // No, or a closed dialog, writes status 0 to the service and clears the flag on the
                // matching row, and the reload below then rebuilds the list from the
                // service.
                if (MessageBoxResult.No == dialogResult || MessageBoxResult.Cancel == dialogResult)
                {
                    _voteInputService.UpdateCollectionStatus(_holderName, _certificateID, _aborbDistinguish, 0);
                    foreach (var voteInputDTO in _holderList)
                    {
                        if (voteInputDTO.holder_name.Equals(_holderName) && voteInputDTO.certificate_id.Equals(_certificateID) && voteInputDTO.a_b_distinguish_name.Equals(_aborbDistinguish))
                        {
                            voteInputDTO.if_collection_account = false;
                            RaisePropertyChanged("HolderList");
                            break;
                        }
                    }
                }
                else
                {
                    // Yes writes status 1 again, so the account stays collective.
                    _voteInputService.UpdateCollectionStatus(_holderName, _certificateID, _aborbDistinguish, 1);
                }
            }
            else
            {
                _voteInputService.UpdateCollectionStatus(_holderName, _certificateID, _aborbDistinguish, 1);
            }
            //更新股东列表
            getVoteInputHolderList("");
            //统计表更新
            getTotalInfo();
        }
        #endregion 设置集合类账户 setAsCollectionVoterEvent bind 设置集合类账户


        #region 设置为普通类账户 unSetAsCollectionVoterEvent bind 设置为普通类账户
        /// <summary>
        /// 设置为普通类账户
        /// </summary>
        private void unSetAsCollectionVoterEvent(DataGrid dgList)
        {
            // Mirror of setAsCollectionVoterEvent. The target status here is 0, and it is reached
            // either without a prompt or through the No branch.
            m_Logger.Info("现场表决 不设置集合类账户 开始");
            if (dgList.SelectedItem == null)
            {
                return;
            }
            var dialogResult = MessageBoxResult.Yes;
            string _holderName = (dgList.SelectedItem as MTGProgressVoteInputDTO).holder_name;
            string _certificateID = (dgList.SelectedItem as MTGProgressVoteInputDTO).certificate_id;
            string _aborbDistinguish = (dgList.SelectedItem as MTGProgressVoteInputDTO).a_b_distinguish.ToString();
            // As Q0020 says, Yes keeps the account collective (the local row keeps its flag), and
            // No, or a closed dialog, writes status 0, as in the set handler.
            if (_voteInputService.getCollectionStatus(_holderName, _certificateID, _aborbDistinguish))//集合类账户设置状态为已设置
            {
                dialogResult = Utility.ShowMessage(MessageInfo.getMessageInfo("Q0020"), MessageBoxButton.YesNo);//该账户已被设为集合类账户,是否取消设置为集合类账户？(是：仍设为集合类账户，否：取消设置为集合类账户)
                // Yes writes nothing to the service and only sets the local row's flag back to
                // true. The reload at the end then rebuilds the list from the service.
                if (MessageBoxResult.Yes == dialogResult)
                {
                    foreach (var voteInputDTO in _holderList)
                    {
                        if (voteInputDTO.holder_name.Equals(_holderName) && voteInputDTO.certificate_id.Equals(_certificateID) && voteInputDTO.a_b_distinguish_name.Equals(_aborbDistinguish))
                        {
                            voteInputDTO.if_collection_account = true;
                            RaisePropertyChanged("HolderList");
                            break;
                        }
                    }
                }
                else
                {
                    _voteInputService.UpdateCollectionStatus(_holderName, _certificateID, _aborbDistinguish, 0);
                }
            }
            else
            {
                // An account that is not collective is written as status 0 without a prompt.
                _voteInputService.UpdateCollectionStatus(_holderName, _certificateID, _aborbDistinguish, 0);
            }
            //更新股东列表
            getVoteInputHolderList("");
            //统计表更新
            getTotalInfo();
        }
        #endregion 设置为普通类账户 unSetAsCollectionVoterEvent bind 设置为普通类账户
        /// <summary>
        /// 统计表的数据更新
        /// </summary>
        public void getTotalInfo()
        {
            // The service fills _totalList by reference and returns a flag. The row and table
            // heights change only when the flag is 0; otherwise they keep their previous values.
            int _statsTotalblflag = _voteInputService.getTotalInfo(ref _totalList);
            RaisePropertyChanged("TotalList");
            if (_statsTotalblflag == 0)
            {
                // Context.a_b_distinguish is compared as a string. "0" or "1" gives row height 49
                // and table height 70. Any other value, including null, falls through to 50 and
                // 171.
                if (Context.a_b_distinguish == 0.ToString() || Context.a_b_distinguish == 1.ToString())/* 此时没有AB合并 */
                {
                    this.intRowHeight = 49;
                    this.IntTotalHeight = 70; // 血缘关系AB没有合并的情况下 添加统计表高度 70
                    return;
                }
                //此时AB存在合并
                this.intRowHeight = 50;
                this.IntTotalHeight = 171; // 血缘关系AB合并的情况下 添加统计表高度 171
            }
        }

        #region 弹出框输入表决票 openVoteTicketInputPopEvent bind输入表决票
        /// <summary>
        /// 弹出框输入表决票
        /// </summary>
        public void openVoteTicketInputPopEvent(DataGrid dgList)
        {
            // The service resolves the grid's selected row to a DTO and also receives _holderList
            // by reference.
            MTGProgressVoteInputDTO _voteInputDTO = _voteInputService.getHolderInfo(dgList, ref _holderList);
            // Each call creates a new dialog window. Its DataContext must be a
            // VoteTicketInputViewModel, which is initialized with the row before the window is
            // shown.
            this.window = new VoteTicketInput();
            (this.window.DataContext as VoteTicketInputViewModel).Initializing(_voteInputDTO);
            // The owner is the active window, or null when no window is active.
            this.window.Owner = Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive);
            // ShowDialog blocks until the dialog closes, so both refreshes below see the tickets
            // entered in it.
            window.ShowDialog();
            this.getTotalInfo();//刷新统计表
            this.getVoteInputHolderList("");//刷新股东列表
        }
        #endregion 弹出框输入表决票 openVoteTicketInputPopEvent bind输入表决票

        #region 游离股东页面查询 nextEvent bind 游离股东页面查询
        /// <summary>
        /// 游离股东页面查询
        /// </summary>
        public void nextEvent()
        {
            //检查游离股东数量
            int _count = _voteInputService.checkVoteInputHolder();
            // The service returns -1, 0 or a positive count. All three branches end the same way,
            // by setting the meeting process to NETWORK_VOTE and navigating the progress region to
            // the network vote view. They differ only in the confirmation: -1 asks Q0006, 0 asks
            // nothing, and a positive count asks Q0011. Any answer other than Yes leaves the page
            // without changes.
            if (_count == -1)
            {
                if (MessageBoxResult.Yes != Utility.ShowMessage(MessageInfo.getMessageInfo("Q0006"), MessageBoxButton.YesNo))
                {
                    return;
                }
                //更新会议进程
                var serviceIns = new ComProcessServices();
                // The meeting process is updated before navigation, so the next view opens with
                // the process already at the network vote step.
                serviceIns.updateMeetingProcess(Context.currentMeetingID, MEETING_PROCESS.NETWORK_VOTE, true);
                //保存完成后，跳转至网络投票统计
                RegionManager.RequestNavigate("MTGProgressViewRegion", "MTGProgressNetworkVote");
                return;
            }
            else if (_count == 0)//所有股票录入完毕
            {
                //更新会议进程
                var serviceIns = new ComProcessServices();
                serviceIns.updateMeetingProcess(Context.currentMeetingID, MEETING_PROCESS.NETWORK_VOTE, true);
                //保存完成后，跳转至网络投票统计 
                RegionManager.RequestNavigate("MTGProgressViewRegion", "MTGProgressNetworkVote");
                return;
            }
            else
            {
                if (MessageBoxResult.Yes != Utility.ShowMessage(MessageInfo.getMessageInfo("Q0011"), MessageBoxButton.YesNo))
                {
                    return;
                }
                //更新会议进程
                var serviceIns = new ComProcessServices();
                serviceIns.updateMeetingProcess(Context.currentMeetingID, MEETING_PROCESS.NETWORK_VOTE, true);
                //保存完成后，跳转至网络投票统计
                RegionManager.RequestNavigate("MTGProgressViewRegion", "MTGProgressNetworkVote");
            }
        }
        #endregion 游离股东页面查询 nextEvent bind 游离股东页面查询



        #region 导出文本事件 exportTextEvent
        /// <summary>
        /// 导出文本按钮事件
        /// </summary>
        public void exportTxtEvent()
        {
            m_Logger.Info("导出现场上传文件事件 开始");
            /* 完成情况统计 */
            long _attendTotalAccount = long.Parse(TotalList.Last().attend_total_account, System.Globalization.NumberStyles.AllowThousands);
            long _tkpPersonNum = long.Parse(TotalList.Last().ticket_person_cnt, System.Globalization.NumberStyles.AllowThousands);
            string _sMsg = string.Empty;
            /* 表决票人数为0的情况下 */
            if (_tkpPersonNum == 0)
            {
                // No vote tickets at all: shows E0041 and exports nothing.
                _sMsg = MessageInfo.getMessageInfo("E0041");
                m_Logger.Info(_sMsg);
                Utility.ShowMessage(_sMsg);
                return;
            }
            #region 判断是否完成
            var dialogResult = MessageBoxResult.Yes;
            // Fewer tickets than attendees, for example 8 against 10, asks Q0035. Only Yes
            // continues to the export.
            if (_tkpPersonNum < _attendTotalAccount)
            {
                _sMsg = MessageInfo.getMessageInfo("Q0035");
                dialogResult = Utility.ShowMessage(_sMsg, MessageBoxButton.YesNo);
                if (dialogResult != MessageBoxResult.Yes) return;
                m_Logger.Info("存在未录入的表决票");
            }
            else if (_tkpPersonNum == _attendTotalAccount)
            {
                // With equal counts, the export still asks Q0035 when any holder row has
                // vote_cnt_flag other than 1. When there are more tickets than attendees, there is
                // no prompt at all.
                if (HolderList.Cast<MTGProgressVoteInputDTO>().Where(voteInputDTO => !(voteInputDTO.vote_cnt_flag == 1)).Count() > 0)
                {
                    _sMsg = MessageInfo.getMessageInfo("Q0035");
                    dialogResult = Utility.ShowMessage(_sMsg, MessageBoxButton.YesNo);
                    if (dialogResult != MessageBoxResult.Yes) return;
                    m_Logger.Info("存在议案未录入表决结果的表决票");
                }
            }
            #endregion

            // The service returns the written file paths. A non-empty result counts as success.
            var _filePath = _voteInputService.exportLiveVoteDetailsFile(Context.currentMeetingID); // 导出 .txt 文本文件保存路径 
            string[] _arrParams = { "现场表决文件" };
            if (_filePath.Count() > 0)
            {
                _sMsg = MessageInfo.getMessageInfo("I0036", _arrParams);
                // Three-button dialog: Yes opens every exported file with its default program, No
                // opens the export folder in Explorer, and Cancel does nothing.
                dialogResult = Utility.ShowMessage(_sMsg, MessageBoxButton.YesNoCancel, "温馨提示", "确认", "取消", "打开文件", "打开文件夹");
                if (dialogResult == MessageBoxResult.Yes)
                {
                    foreach (var item in _filePath)
                    {
                        System.Diagnostics.Process.Start(item);
                    }
                }
                else if (dialogResult == MessageBoxResult.No)
                {
                    System.Diagnostics.Process.Start("explorer.exe", "C:\\MIVALIN\\EXPORT\\");
                }
            }
            else
            {
                // No file was produced, so I0006 is shown with the same parameter.
                _sMsg = MessageInfo.getMessageInfo("I0006", _arrParams);
                Utility.ShowMessage(_sMsg);
            }
            m_Logger.Info("导出现场上传文件事件 结束");
        }
        #endregion 导出文本事件 exportTextEvent


        #region 导出Excel Bond
        public void exportExcelEvent()
        {
        }
        #endregion 导出Excel Bond

        #region 一键同意 bind
        public void allAgreeEvent()
        {
            // The service applies agreement to the list passed by reference. Both tables are then
            // reloaded from the service, so the screen shows its stored result.
            _voteInputService.oneKeyAgreement(ref this._holderList);
            this.getVoteInputHolderList("");
            this.getTotalInfo();
        }
        #endregion 一键同意 bind

        /// <summary>
        /// 股东列表加载
        /// </summary>
        /// <param name="text">检索文字</param>
        public void getVoteInputHolderList(string text)
        {
            // The filter is trimmed before the query. Zero means holders were found. The
            // notification is raised in either case, so an empty result also clears the grid, and
            // only the log line differs.
            int _nResult = _voteInputService.getVoteInputHolderList(ref _holderList, text.Trim());
            RaisePropertyChanged("HolderList");
            if (_nResult == 0)
            {
                m_Logger.Info("表决录入股东列表加载完成");
                return;
            }
            else
            {
                m_Logger.Info("未检索到股东信息");
                return;
            }
        }
    }
}
