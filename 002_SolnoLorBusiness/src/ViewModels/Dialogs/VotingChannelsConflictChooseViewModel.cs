/*
 * Keeps two copies of each ticket list: a full one loaded once in Initializing, and a filtered one
 * bound to the view. The service rewrites the filtered copies through ref parameters, so each
 * change is followed by an explicit property-changed raise. Conflict rows arrive only through an
 * aggregator event from the embedded list, and the OK and Cancel buttons hand whatever was last
 * received to the service checks. Initializing must run before the search, clear or OK commands,
 * because it sets the mode and the full lists they read.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Prism.Commands;
using SolnoLor.Business.Common;
using SolnoLor.Business.Converters.Framework;
using SolnoLor.Business.DTO.Dialogs;
using SolnoLor.Business.Services.Dialogs;

namespace SolnoLor.Business.ViewModels.Dialogs
{
    /// <summary>
    /// 现场网络渠道选择画面用ViewModel: the live/online conflict list (embedded
    /// VotingChannelsConflictChooseMain), the valid and invalid online tickets with their filters,
    /// and OK, which saves the choices and commits the online totals of the meeting and motions.
    /// </summary>
    internal class VotingChannelsConflictChooseViewModel : ViewModelBase
    {
        /// <summary>
        /// Service(现场网络渠道选择)
        /// </summary>
        private VotingChannelsConflictChooseService service = new VotingChannelsConflictChooseService();

        /// <summary>
        /// "import": opened after an import; "view": opened from the online vote screen.
        /// </summary>
        private string mode;

        /// <summary>
        /// The conflict rows, once the embedded list reports that every row is chosen.
        /// </summary>
        private ObservableCollection<VotingChannelsConflictChooseMainDTO> conflictChooseList;

        /// <summary>
        /// Bound to the tab control. Setting it through Selected_Index switches the visible tab.
        /// </summary>
        private int selected_index;
        private List<string> _voteModeList;
        private List<string> _voteModeInfoList;
        private List<string> _aBDistinguishList;
        private List<string> _aBDistinguishInfoList;
        private List<string> _motionList;
        private List<string> _motionInfoList;
        private string _textBoxText;
        private List<VotingChannelsConflictChooseImportSuccessfulDTO> _importSuccessfulInfoList;
        /// <summary>
        /// Full valid-ticket list. Searches read from it and write the filtered rows into
        /// _importSuccessfulInfoList.
        /// </summary>
        private List<VotingChannelsConflictChooseImportSuccessfulDTO> importSuccessfulInfoALLList;
        private List<string> _invalidTicketReasonList;
        private List<string> _invalidTicketReasonInfoList;
        private List<VotingChannelsConflictChooseImportSuccessfulDTO> _importExpiredInfoList;
        /// <summary>
        /// Full invalid-ticket list. The reason filter reads from it and writes into
        /// _importExpiredInfoList.
        /// </summary>
        private List<VotingChannelsConflictChooseImportSuccessfulDTO> importExpiredInfoALLList;

        public DelegateCommand SearchCommand { get; private set; }
        public DelegateCommand EmptyCommand { get; private set; }
        public DelegateCommand AffirmCommand { get; private set; }
        public DelegateCommand CancelCommand { get; private set; }

        /// <summary>
        /// Tab选择索引(0:冲突 1:理论有效 2:理论无效)
        /// </summary>
        public int Selected_Index
        {
            get { return selected_index; }
            set { SetProperty(ref selected_index, value, "Selected_Index"); }
        }
        public List<string> voteModeList
        {
            get { return _voteModeList; }
            set { SetProperty(ref _voteModeList, value, "voteModeList"); }
        }
        public List<string> voteModeInfoList
        {
            get { return _voteModeInfoList; }
            set { SetProperty(ref _voteModeInfoList, value, "voteModeInfoList"); }
        }
        public List<string> aBDistinguishList
        {
            get { return _aBDistinguishList; }
            set { SetProperty(ref _aBDistinguishList, value, "aBDistinguishList"); }
        }
        public List<string> aBDistinguishInfoList
        {
            get { return _aBDistinguishInfoList; }
            set { SetProperty(ref _aBDistinguishInfoList, value, "aBDistinguishInfoList"); }
        }
        public List<string> motionList
        {
            get { return _motionList; }
            set { SetProperty(ref _motionList, value, "motionList"); }
        }
        public List<string> motionInfoList
        {
            get { return _motionInfoList; }
            set { SetProperty(ref _motionInfoList, value, "motionInfoList"); }
        }
        public string textBoxText
        {
            get { return _textBoxText; }
            set { SetProperty(ref _textBoxText, value, "textBoxText"); }
        }
        public List<VotingChannelsConflictChooseImportSuccessfulDTO> importSuccessfulInfoList
        {
            get { return _importSuccessfulInfoList; }
            set { SetProperty(ref _importSuccessfulInfoList, value, "importSuccessfulInfoList"); }
        }
        public List<string> invalidTicketReasonList
        {
            get { return _invalidTicketReasonList; }
            set { SetProperty(ref _invalidTicketReasonList, value, "invalidTicketReasonList"); }
        }

        /// <summary>
        /// 选择的无效原因: every new selection refilters the invalid tickets at once.
        /// </summary>
        public List<string> invalidTicketReasonInfoList
        {
            get { return _invalidTicketReasonInfoList; }
            set
            {
                SetProperty(ref _invalidTicketReasonInfoList, value, "invalidTicketReasonInfoList");
                // The service writes the backing field by ref, so SetProperty does not notify for
                // it and the change is raised by hand on the next line.
                service.selectImportExpiredInfoList(value, importExpiredInfoALLList, ref _importExpiredInfoList);
                RaisePropertyChanged("importExpiredInfoList");
            }
        }
        public List<VotingChannelsConflictChooseImportSuccessfulDTO> importExpiredInfoList
        {
            get { return _importExpiredInfoList; }
            set { SetProperty(ref _importExpiredInfoList, value, "importExpiredInfoList"); }
        }

        public VotingChannelsConflictChooseViewModel()
        {
            SearchCommand = new DelegateCommand(SearchEvent);
            EmptyCommand = new DelegateCommand(EmptyEvent);
            AffirmCommand = new DelegateCommand(AffirmEvent);
            CancelCommand = new DelegateCommand(CancelEvent);
            // The subscription lasts for the life of the view model. conflictChooseList stays null
            // until the embedded list publishes.
            EventAggregator.GetEvent<IsvotingChannelsConflictChooseAllSelectedEvent>().Subscribe(AllSelectedEvent);
        }

        /// <summary>
        /// 画面初始化
        /// </summary>
        /// <param name="_mode">"import" / "view"</param>
        public void Initializing(string _mode)
        {
            m_Logger.Info(string.Format("现场网络渠道选择-初始化 开始 {0}", _mode));
            mode = _mode;
            // Both loaders write the backing fields by ref and bypass the setters. No
            // notifications are sent and the invalid-reason setter does not refilter, so RaiseAll
            // follows.
            service.setImportSuccessful(ref _voteModeList, ref _aBDistinguishList, ref _motionList, ref _voteModeInfoList,
                ref _aBDistinguishInfoList, ref _motionInfoList, ref _importSuccessfulInfoList, ref importSuccessfulInfoALLList, ref _textBoxText);
            service.setImportExpired(ref _invalidTicketReasonList, ref _invalidTicketReasonInfoList, ref _importExpiredInfoList, ref importExpiredInfoALLList);
            RaiseAll();
            // The conflict tab opens first when there are conflict rows, else the valid tickets.
            Selected_Index = service.SelectTabPage() == 1 ? 0 : 1;
            m_Logger.Info("现场网络渠道选择-初始化 结束");
        }

        /// <summary>
        /// Raises every ref-filled property. Selected_Index is left out because it is always set
        /// through its setter.
        /// </summary>
        private void RaiseAll()
        {
            foreach (string name in new[] { "voteModeList", "voteModeInfoList", "aBDistinguishList", "aBDistinguishInfoList", "motionList",
                "motionInfoList", "textBoxText", "importSuccessfulInfoList", "invalidTicketReasonList", "invalidTicketReasonInfoList", "importExpiredInfoList" })
            {
                RaisePropertyChanged(name);
            }
        }

        private void AllSelectedEvent(ObservableCollection<VotingChannelsConflictChooseMainDTO> list)
        {
            // Only the reference is kept. Later edits to that same collection are seen by OK and
            // Cancel without another event.
            conflictChooseList = list;
        }

        /// <summary>
        /// 检索按钮-理论有效
        /// </summary>
        private void SearchEvent()
        {
            // Applies the vote mode, A/B, motion and text conditions together over the full
            // valid-ticket list.
            service.selectImportSuccessfulInfoList(voteModeInfoList, aBDistinguishInfoList, motionInfoList, textBoxText, importSuccessfulInfoALLList, ref _importSuccessfulInfoList);
            RaisePropertyChanged("importSuccessfulInfoList");
        }

        /// <summary>
        /// 清空按钮-检索条件初始化
        /// </summary>
        private void EmptyEvent()
        {
            // motionList is passed by value as input; the selections and text are reset by ref, so
            // RaiseAll must follow.
            service.emptyRetrieveData(ref _voteModeInfoList, ref _aBDistinguishInfoList, motionList, ref _motionInfoList, ref _textBoxText);
            RaiseAll();
            // Reruns the valid-ticket search with the reset conditions. The invalid-ticket list is
            // not refiltered here.
            SearchEvent();
        }

        /// <summary>
        /// 确定按钮: save the choices, then commit the online totals of the meeting and motions.
        /// </summary>
        private void AffirmEvent()
        {
            m_Logger.Info("现场网络渠道选择-确定 开始");
            // Check result 2 shows E0014 and stops, 1 means some conflict rows are undecided, and
            // any other value saves.
            int check = service.allSelectedCheck(conflictChooseList);
            if (check == 2)
            {
                Utility.ShowMessage(MessageInfo.getMessageInfo("E0014"));
                return;
            }
            if (check == 1)
            {
                // Flags the undecided rows in the embedded list.
                Selected_Index = 0;
                EventAggregator.GetEvent<IsListHasInvalidItemEvent>().Publish(true);
                Utility.ShowMessage(MessageInfo.getMessageInfo("E0045"));
                return;
            }
            // Choices are saved first and the motion totals second. The window closes only after
            // both calls return.
            service.submitNetworkVoteInfo();
            service.submitMotionNetCountDetail();
            m_Logger.Info("现场网络渠道选择-确定 结束");
            Utility.CloseWin(this);
        }

        /// <summary>
        /// 取消按钮: after an import, asks before leaving conflicts undecided.
        /// </summary>
        private void CancelEvent()
        {
            // Only import mode with a cancel check of 1 asks. Any answer other than Yes keeps the
            // window open, and view mode always closes at once.
            if ("import".Equals(mode) && service.clickCancelCheck(conflictChooseList) == 1
                && Utility.ShowMessage(MessageInfo.getMessageInfo("Q0040"), VOUI.Controls.MessageBoxButton.YesNo) != VOUI.Controls.MessageBoxResult.Yes)
            {
                return;
            }
            Utility.CloseWin(this);
        }

        /// <summary>
        /// Called by the window when it has closed: the online vote screen reloads.
        /// </summary>
        public void Closed()
        {
            // Has no mode check, so the refresh is published after both import and view openings.
            EventAggregator.GetEvent<PopCloseRefreshEvent>().Publish(true);
        }
    }
}
