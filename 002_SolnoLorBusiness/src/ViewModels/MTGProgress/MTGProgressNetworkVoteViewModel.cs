/*
 * View model for the network vote totals screen. It holds one totals record (_voteTotalNet) and a
 * per-motion list (_voteTotalNetDTOList), both filled by reference through
 * MTGProgressNetworkVoteService.loadMotionInfo and rebuilt after almost every action. Because the
 * backing fields are written directly rather than through the properties, each rebuild is followed
 * by a RaisePropertyChanged so bindings pick up the new objects. Lost-focus commands push one
 * edited field through the service and then reload. Tab switches and gotoNext run
 * MenuCntChangeCheck, which validates, saves, compares against the stored record and asks for
 * confirmation before allowing tab 1. Modal popups and the PopCloseRefreshEvent subscription drive
 * further reloads.
 */
using log4net;
using Prism.Commands;
using Prism.Interactivity.InteractionRequest;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using SolnoLor.Business.Common;
using SolnoLor.Business.Common.Services;
using SolnoLor.Business.Converters.Framework;
using SolnoLor.Business.DAO.MTGProgress;
using SolnoLor.Business.DTO.MTGProgress;
using SolnoLor.Business.Services.MTGProgress;
using SolnoLor.Business.ViewModels.Dialogs;
using SolnoLor.Business.Views.Dialogs;

namespace SolnoLor.Business.ViewModels.MTGProgress
{
    /// <summary>
    /// 股东大会进行中(会议进程>表决统计>网络投票统计画面用ViewModel)
    /// </summary>
    public class MTGProgressNetworkVoteViewModel : ViewModelBase
    {
        //弹出画面
        internal Window window;

        //DAO
        MTGProgressNetworkVoteDAO dao = new MTGProgressNetworkVoteDAO();

        //Service
        private MTGProgressNetworkVoteService service;

        //DTOList 表决统计详细用DTOList
        private ObservableCollection<MTGProgressNetworkVoteDTO> _voteTotalNetDTOList;
        //Tab选择索引
        private int selected_index;
        
        /// <summary>
        /// 网络投票统计Pop跳转Command
        /// </summary>
        public DelegateCommand<string> ViewDetails { get; private set; }

        /// <summary>
        /// 表决统计详细DTOList
        /// </summary>
        public ObservableCollection<MTGProgressNetworkVoteDTO> voteTotalNetDTOList
        {
            // SetProperty stores the value and raises PropertyChanged only when the new value
            // differs from the old one.
            set { SetProperty(ref _voteTotalNetDTOList, value); }
            get { return _voteTotalNetDTOList; }
        }
        
        /// <summary>
        /// Tab选择索引
        /// </summary>
        public int Selected_Index
        {
            get { return selected_index; }
            set { SetProperty(ref selected_index, value); }
        }
        
        private MTGProgressNetworkVoteDTO _voteTotalNet;
        public MTGProgressNetworkVoteDTO voteTotalNet
        {
            set {
                SetProperty(ref _voteTotalNet, value);
                // Prism's SetProperty stays silent when the same reference is assigned again, so
                // this second raise notifies bindings even in that case.
                RaisePropertyChanged("voteTotalNet");
            }
            get { return _voteTotalNet; }
        }

        private string _netAVisCommand;
        public string netAVisCommand
        {
            set { SetProperty(ref _netAVisCommand, value); }
            get { return _netAVisCommand; }
        }
        private string _netBVisCommand;
        public string netBVisCommand
        {
            set { SetProperty(ref _netBVisCommand, value); }
            get { return _netBVisCommand; }
        }
        private string _minAVisCommand;
        public string minAVisCommand
        {
            set { SetProperty(ref _minAVisCommand, value); }
            get { return _minAVisCommand; }
        }
        private string _minBVisCommand;
        public string minBVisCommand
        {
            set { SetProperty(ref _minBVisCommand, value); }
            get { return _minBVisCommand; }
        }

        /// <summary>
        /// Bound enable flag; it is true only when dao.selectNetVoteDetail returns a non-null
        /// result, and it is recomputed in refreshEvent.
        /// </summary>
        private bool _ViewIsEnabled;
        public bool ViewIsEnabled
        {
            set { SetProperty(ref _ViewIsEnabled, value); }
            get { return _ViewIsEnabled; }
        }

        /// <summary>
        /// 编辑录入SubmitCommand
        /// </summary>
        public InteractionRequest<INotification> VoteNetCommand { get; set; }

        /// <summary>
        /// 网络投票Cammand
        /// </summary>
        public DelegateCommand loseFocusRefresh { get; private set; }

        /// <summary>
        /// 网络投票通过Cammand
        /// </summary>
        public DelegateCommand loseFocusRefreshMin { get; private set; }

        /// <summary>
        /// 网络投票Cammand
        /// </summary>
        public DelegateCommand loseFocusCntRefresh { get; private set; }

        /// <summary>
        /// 网络投票通过Cammand
        /// </summary>
        public DelegateCommand loseFocusCntRefreshMin { get; private set; }

        /// <summary>
        /// 下一步Command
        /// </summary>
        public DelegateCommand NextStepCommand { get; private set; }

        /// <summary>
        /// 数据确认Command
        /// </summary>
        public DelegateCommand NextCommand { get; private set; }

        /// <summary>
        /// 数据导入Command
        /// </summary>
        public DelegateCommand ImportCommand { get; private set; }

        /// <summary>
        /// 在线投票管理
        /// </summary>
        public DelegateCommand viewCommand { get; private set; }

        /// <summary>
        /// Tab切换Command
        /// </summary>
        public DelegateCommand<SelectionChangedEventArgs> TabSwitchCommand { get; private set; }

        /// <summary>
        /// 初始化 网络投票统计画面ViewModel
        /// </summary>
        /// <param name="_service">网络投票统计Service</param>
        public MTGProgressNetworkVoteViewModel(MTGProgressNetworkVoteService _service)
        {
            // Sets the enable flag from the DAO before the service is stored, since this check
            // uses only the DAO.
            if (dao.selectNetVoteDetail() != null)
            {
                ViewIsEnabled = true;
            }
            else
            {
                ViewIsEnabled = false;
            }
            service = _service;
            // Fills _voteTotalNet by reference first, because loadMotionInfo below receives that
            // same record together with the list.
            service.setVoteTotalNetData(ref this._voteTotalNet);
            // A fresh collection has to exist before loadMotionInfo fills it by reference; since
            // the field is assigned directly, the explicit notification below is what refreshes
            // the binding.
            _voteTotalNetDTOList = new ObservableCollection<MTGProgressNetworkVoteDTO>();
            service.loadMotionInfo(Context.currentMeetingID, ref _voteTotalNetDTOList, ref this._voteTotalNet);
            //网络投票统计画面详细List设置
            RaisePropertyChanged("voteTotalNetDTOList");
            // Each command below is bound to one private or public handler of this class, and no
            // command has a CanExecute condition.
            VoteNetCommand = new InteractionRequest<INotification>();
            ViewDetails = new DelegateCommand<string>(this.ShowDetailsDialog);
            loseFocusRefresh = new DelegateCommand(this.LostFocus);
            loseFocusRefreshMin = new DelegateCommand(this.LostFocusMin);
            loseFocusCntRefresh = new DelegateCommand(this.LostFocusCnt);
            loseFocusCntRefreshMin = new DelegateCommand(this.LostFocusCntMin);
            NextStepCommand = new DelegateCommand(this.gotoNextStep);
            NextCommand = new DelegateCommand(this.gotoNext);
            ImportCommand = new DelegateCommand(this.Import);
            viewCommand = new DelegateCommand(this.View);
            TabSwitchCommand = new DelegateCommand<SelectionChangedEventArgs>(this.TabSwitchEvents);
            //弹出画面的关闭事件
            EventAggregator.GetEvent<PopCloseRefreshEvent>().Subscribe(this.refreshEvent);
        }

        /// <summary>
        /// 下一步处理
        /// </summary>
        public void gotoNextStep()
        {
            m_Logger.Info("下一步处理 开始");
            // Status 1 returns without a message, status 2 shows E0009 and moves back to tab 0,
            // and any other value completes the step and navigates away.
            int submitStatus = service.submitVoteNetInfoMontion(Context.currentMeetingID,voteTotalNet,voteTotalNetDTOList);
            if (submitStatus == 1)
            {
                return;
            }
            else if(submitStatus == 2)
            {
                Utility.ShowMessage(MessageInfo.getMessageInfo("E0009"), VOUI.Controls.MessageBoxButton.Ok, "温馨提示", "确认", "取消", "是", "否");
                // The backing field is written directly, so the explicit raise on the next line is
                // what moves the bound TabControl.
                selected_index = 0;
                RaisePropertyChanged("Selected_Index");
            }else{
                ComProcessServices com = new ComProcessServices();
                // Marks the VOTE_TOTAL meeting process step as done before navigating to
                // MTGProgressVoteMenu inside MTGProgressViewRegion.
                com.updateMeetingProcess(Context.currentMeetingID, Constant.MEETING_PROCESS.VOTE_TOTAL, true);
                RegionManager.RequestNavigate("MTGProgressViewRegion", "MTGProgressVoteMenu");
                m_Logger.Info("下一步处理 结束");
                m_Logger.Info("表决统计画面跳转 成功");
            }
        }

        /// <summary>
        /// 下一步处理
        /// </summary>
        public void gotoNext()
        {
            m_Logger.Info("下一步处理 开始");
            ComProcessServices com = new ComProcessServices();
            // A result of 1 stops here with E0009. Otherwise MenuCntChangeCheck, which calls
            // submitVoteNetInfo again, decides the tab: 0 from it selects tab 1, and 1 keeps tab
            // 0.
            int check = service.submitVoteNetInfo(Context.currentMeetingID, voteTotalNet,voteTotalNetDTOList);
            if (check == 1)
            {
                Utility.ShowMessage(MessageInfo.getMessageInfo("E0009"), VOUI.Controls.MessageBoxButton.Ok, "温馨提示", "确认", "取消", "是", "否");
                selected_index = 0;
                RaisePropertyChanged("Selected_Index");
            }
            else if (MenuCntChangeCheck() == 0)
            {
                selected_index = 1;
                RaisePropertyChanged("Selected_Index");
            }
            else {
                selected_index = 0;
                RaisePropertyChanged("Selected_Index");
            }
        }

        /// <summary>
        /// 编辑录入Pop画面显示
        /// </summary>
        private void ShowDetailsDialog(string motionId)
        {
            m_Logger.Info("编辑录入Pop画面跳转 开始");
            // The node is looked up by motionId separately for every field below, and the parent
            // values come from its top-level ancestor.
            decimal? motion_type = Context.rootNodeMotion.findNodeById(motionId).info.motion_type;
            // Totals are passed as strings after going through ComDecisNullServices.getStringData,
            // so the dialogs receive text versions of the current record's values.
            var dtoParam = new MTGProgressNetworkVoteParamDTO
            {
                meeting_id = Context.currentMeetingID,
                motion_id = motionId,
                motion_father_name = Context.rootNodeMotion.findNodeById(motionId).findTopParentMotion().info.motion_name,//获取根节点的节点名称即为父名
                motion_father_no = Context.rootNodeMotion.findNodeById(motionId).findTopParentMotion().info.motion_no,
                motion_name = Context.rootNodeMotion.findNodeById(motionId).info.motion_name,
                motion_no  = Context.rootNodeMotion.findNodeById(motionId).info.motion_no,
                motion_type = Context.rootNodeMotion.findNodeById(motionId).info.motion_type.ToString(),
                a_network_vote_shares_cnt = ComDecisNullServices.getStringData(_voteTotalNet.a_network_vote_shares_cnt).ToString(),
                a_min_holder_vote_shares_cnt = ComDecisNullServices.getStringData(_voteTotalNet.a_min_holder_vote_shares_cnt).ToString(),
                b_network_vote_shares_cnt = ComDecisNullServices.getStringData(_voteTotalNet.b_network_vote_shares_cnt).ToString(),
                b_min_holder_vote_shares_cnt = ComDecisNullServices.getStringData(_voteTotalNet.b_min_holder_vote_shares_cnt).ToString(),
                network_vote_shares_cnt = ComDecisNullServices.getStringData(_voteTotalNet.network_vote_shares_cnt).ToString(),
                min_holder_vote_shares_cnt = ComDecisNullServices.getStringData(_voteTotalNet.min_holder_vote_shares_cnt).ToString(),
            };
                // With "0" the A-side fields are overwritten with the combined totals, and with
                // "1" the B-side fields are. For example, with "0" and network_vote_shares_cnt
                // "500", a_network_vote_shares_cnt becomes "500". Any other value leaves both
                // sides as read from _voteTotalNet.
                if (Context.a_b_distinguish.Equals("0"))
                {
                    dtoParam.a_network_vote_shares_cnt = ComDecisNullServices.getStringData(dtoParam.network_vote_shares_cnt).ToString();
                    dtoParam.a_min_holder_vote_shares_cnt = ComDecisNullServices.getStringData(dtoParam.min_holder_vote_shares_cnt).ToString();
                }
                else if (Context.a_b_distinguish.Equals("1"))
                {
                    dtoParam.b_network_vote_shares_cnt = ComDecisNullServices.getStringData(dtoParam.network_vote_shares_cnt).ToString();
                    dtoParam.b_min_holder_vote_shares_cnt = ComDecisNullServices.getStringData(dtoParam.min_holder_vote_shares_cnt).ToString();
                }
             
                // Types 0 and 1 (special) open the normal entry dialog, and type 2 (accumulative)
                // opens the accumulative one. With "2" the A/B-split dialog is used, otherwise the
                // combined (Con) dialog.
                if (motion_type == (int)Constant.MotionType.General || motion_type == (int)Constant.MotionType.Special)
                {
                    // Whichever of the four dialogs is chosen, its view model's Initializing
                    // receives the same dtoParam and the current list.
                    if (Context.a_b_distinguish.Equals("2"))
                    {
                        window = new VoteTotalNetInput();
                        ((VoteTotalNetInputViewModel)window.DataContext).Initializing(dtoParam, voteTotalNetDTOList);
                    }
                    else
                    {
                        window = new VoteTotalNetInputCon();
                        ((VoteTotalNetInputConViewModel)window.DataContext).Initializing(dtoParam, voteTotalNetDTOList);
                        
                    }
                }
                else if (motion_type == (int)Constant.MotionType.Cumulative)
                {
                    if (Context.a_b_distinguish.Equals("2"))
                    {
                        window = new VoteTotalNetAccumulative();
                        ((VoteTotalNetAccumulativeViewModel)window.DataContext).Initializing(dtoParam, voteTotalNetDTOList);
                    }
                    else
                    {
                        window = new VoteTotalNetAccumulativeCon();
                        ((VoteTotalNetAccumulativeConViewModel)window.DataContext).Initializing(dtoParam, voteTotalNetDTOList);
                    }
                }
                m_Logger.Info("编辑录入Pop画面跳转 结束");
                // The owner is the currently active application window; if none is active,
                // SingleOrDefault gives null and the dialog opens without an owner.
                window.Owner = System.Windows.Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive);
                // ShowDialog blocks until the popup closes, so the reload below sees whatever the
                // dialog saved.
                window.ShowDialog();
            
      
            // Rebuilds the list and totals from the service after the dialog so the grid reflects
            // its edits.
            _voteTotalNetDTOList = new ObservableCollection<MTGProgressNetworkVoteDTO>();
            service.loadMotionInfo(Context.currentMeetingID, ref _voteTotalNetDTOList, ref this._voteTotalNet);
            //网络投票统计画面详细List设置
            RaisePropertyChanged("voteTotalNetDTOList");
        }

        /// <summary>
        /// Lost焦点事件（网络投票）
        /// </summary>
        private void LostFocus()
        {
            // The four lost-focus handlers differ only in which service update they call. Each one
            // updates _voteTotalNet by reference, notifies, and then rebuilds the whole list.
            service.updateNetworkVote(ref this._voteTotalNet);
            RaisePropertyChanged("voteTotalNet");

            _voteTotalNetDTOList = new ObservableCollection<MTGProgressNetworkVoteDTO>();
            service.loadMotionInfo(Context.currentMeetingID, ref _voteTotalNetDTOList, ref this._voteTotalNet);
            RaisePropertyChanged("voteTotalNetDTOList");
        }

        /// <summary>
        /// Lost焦点事件（网络投票通过）
        /// </summary>
        private void LostFocusMin()
        {
            // Same flow as LostFocus, but through updateNetworkVoteMin.
            service.updateNetworkVoteMin(ref this._voteTotalNet);
            RaisePropertyChanged("voteTotalNet");

            _voteTotalNetDTOList = new ObservableCollection<MTGProgressNetworkVoteDTO>();
            service.loadMotionInfo(Context.currentMeetingID, ref _voteTotalNetDTOList, ref this._voteTotalNet);
            RaisePropertyChanged("voteTotalNetDTOList");
        }

        /// <summary>
        /// Lost焦点事件（网络投票通过）
        /// </summary>
        private void LostFocusCnt()
        {
            // Same flow as LostFocus, but through updateNetworkVoteCnt.
            service.updateNetworkVoteCnt(ref this._voteTotalNet);
            RaisePropertyChanged("voteTotalNet");

            _voteTotalNetDTOList = new ObservableCollection<MTGProgressNetworkVoteDTO>();
            service.loadMotionInfo(Context.currentMeetingID, ref _voteTotalNetDTOList, ref this._voteTotalNet);
            RaisePropertyChanged("voteTotalNetDTOList");
        }

        /// <summary>
        /// Lost焦点事件（网络投票通过）
        /// </summary>
        private void LostFocusCntMin()
        {
            // Same flow as LostFocus, but through updateNetworkVoteCntMin.
            service.updateNetworkVoteCntMin(ref this._voteTotalNet);
            RaisePropertyChanged("voteTotalNet");

            _voteTotalNetDTOList = new ObservableCollection<MTGProgressNetworkVoteDTO>();
            service.loadMotionInfo(Context.currentMeetingID, ref _voteTotalNetDTOList, ref this._voteTotalNet);
            RaisePropertyChanged("voteTotalNetDTOList");
        }


        /// <summary>
        /// 數據导入Command
        /// </summary>
        private void Import()
        {
            // Opens the import dialog modally. This method itself reloads nothing afterwards, so
            // any refresh comes only through refreshEvent.
            window = new NetDetailImport();
            ((NetDetailImportViewModel)window.DataContext).Initializing();
            window.Owner = System.Windows.Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive);
            window.ShowDialog();
        }

        /// <summary>
        /// Tab切换事件
        /// </summary>
        /// <param name="e"></param>
        private void TabSwitchEvents(SelectionChangedEventArgs e)
        {
            // SelectionChanged is a routed event that also bubbles up from inner selectors such as
            // ComboBox or ListBox, so only changes raised by a TabControl are handled.
            if (e.Source is TabControl)
            {
                // Flushes the pending network-vote and pass-count edits through the service before
                // any check runs; the two Cnt handlers are not called here.
                LostFocus();
                LostFocusMin();
                // Only moving to tab 1 is guarded. Selecting tab 0 needs no check after the flush.
                if ((e.Source as TabControl).SelectedIndex == 1) {
                    if (MenuCntChangeCheck() == 0)
                    {
                        selected_index = 1;
                        RaisePropertyChanged("Selected_Index");
                    }
                    else {
                        selected_index = 0;
                        RaisePropertyChanged("Selected_Index");
                    }
                }
            }
        }

        /// <summary>
        /// 网络投票数变更判定
        /// </summary>
        /// <returns></returns>
        private int MenuCntChangeCheck()
        {
            // Returns 0 when tab 1 may be shown and 1 when it may not. A result of 1 from
            // submitVoteNetInfo shows E0009 and resets the tab before returning.
            if (service.submitVoteNetInfo(Context.currentMeetingID, voteTotalNet, voteTotalNetDTOList) == 1)
            {
                Utility.ShowMessage(MessageInfo.getMessageInfo("E0009"), VOUI.Controls.MessageBoxButton.Ok, "温馨提示", "确认", "取消", "是", "否");
                selected_index = 0;
                RaisePropertyChanged("Selected_Index");
                return 1;
            }
            // The stored record is read before the save below, so networkVoteInfoCheck compares
            // against the state that existed before this check.
            var oldEntity = dao.getNetworkVoteInfo(Context.currentMeetingID);
            var dto = new MTGProgressNetworkVoteDTO();
            dto = voteTotalNet;
            // The record is formatted by entityFormatManage and then written through the DAO
            // before the user is asked anything.
            dto = service.entityFormatManage(dto);
            dao.updateNetworkVote(dto);
            // A non-zero result marks a difference from oldEntity. That same value is passed to
            // updateNetWorkVoteInfo when the user confirms.
            int check = service.networkVoteInfoCheck(ref _voteTotalNet, oldEntity);
            if (check != 0)
            {
                VOUI.Controls.MessageBoxResult flag = Utility.ShowMessage(MessageInfo.getMessageInfo("Q0026"), VOUI.Controls.MessageBoxButton.YesNo, "温馨提示", "确认", "取消", "是", "否");
                // Answering No, or cancelling, runs reductionVoteTotalNet on the totals, notifies
                // and returns 1, which keeps the caller on tab 0.
                if (flag.Equals(VOUI.Controls.MessageBoxResult.No) || flag.Equals(VOUI.Controls.MessageBoxResult.Cancel))
                {
                    service.reductionVoteTotalNet(Context.currentMeetingID, ref this._voteTotalNet);
                    RaisePropertyChanged("voteTotalNet");
                    return 1;
                }
                else
                {
                    service.updateNetWorkVoteInfo(check, _voteTotalNet);
                }
            }
             // Reached when nothing differed or after the user confirmed. The totals go through
             // reductionVoteTotalNet again, and then the list and totals are reloaded.
             service.reductionVoteTotalNet(Context.currentMeetingID, ref this._voteTotalNet);
             RaisePropertyChanged("voteTotalNet");

            _voteTotalNetDTOList = new ObservableCollection<MTGProgressNetworkVoteDTO>();
            service.loadMotionInfo(Context.currentMeetingID, ref _voteTotalNetDTOList, ref this._voteTotalNet);
            RaisePropertyChanged("voteTotalNetDTOList");
            RaisePropertyChanged("voteTotalNet");
            
            // Success; the callers select tab 1 on this value.
            return 0;
        }
        /// <summary>
        /// 弹出画面的关闭事件
        /// </summary>
        /// <param name="closeBool">true:关闭による画面の関数実行　false:×による画面の関数実行</param>
        public void refreshEvent(bool closeBool)
        {
            // Only a close passed as true reloads anything; a false argument leaves the screen
            // unchanged.
            if (closeBool)
            {
                if (dao.selectNetVoteDetail() != null)
                {
                    ViewIsEnabled = true;
                }
                else
                {
                    ViewIsEnabled = false;
                }
                // Repeats the constructor's load sequence, with reductionVoteTotalNet inserted
                // before the list is rebuilt.
                service.setVoteTotalNetData(ref this._voteTotalNet);
                service.reductionVoteTotalNet(Context.currentMeetingID, ref this._voteTotalNet);
                RaisePropertyChanged("voteTotalNet");

                _voteTotalNetDTOList = new ObservableCollection<MTGProgressNetworkVoteDTO>();
                service.loadMotionInfo(Context.currentMeetingID, ref _voteTotalNetDTOList, ref this._voteTotalNet);
                RaisePropertyChanged("voteTotalNetDTOList");
                RaisePropertyChanged("voteTotalNet");
            }
        }
        /// <summary>
        /// 在线投票管理
        /// </summary>
        public void View()
        {
            // Opens the conflict-choice dialog modally with the mode string "view"; this method
            // does no reload after it closes.
            window = new VotingChannelsConflictChoose();
            ((VotingChannelsConflictChooseViewModel)window.DataContext).Initializing("view");
            window.Owner = System.Windows.Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive);
            window.ShowDialog();
        }

    }
}
