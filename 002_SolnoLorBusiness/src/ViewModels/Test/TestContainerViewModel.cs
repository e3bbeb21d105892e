/*
 * Drives a test screen that opens individual dialogs and moves between the meeting screens. Most
 * dialog commands create a window, cast its DataContext to the matching view model, call
 * Initializing with fixed sample data and then show the window modally. The vote-ticket command
 * instead raises an interaction request for the view to display. Both navigation commands go
 * through Navigate2, which reads a comma-separated container and sub-view name, fills the shell
 * and inner regions, and records a matching stage in Context.currentMeetingProcess.
 */
using Prism.Commands;
using Prism.Events;
using Prism.Interactivity.InteractionRequest;
using Prism.Mvvm;
using Prism.Regions;
using System;
using System.Windows;
using System.Windows.Controls;
using SolnoLor.Business.Common;
using SolnoLor.Business.DTO.Dialogs;
using SolnoLor.Business.ViewModels.Dialogs;
using SolnoLor.Business.Views.Dialogs;
using SolnoLor.Business.Views.MTGInfo;

namespace SolnoLor.Business.ViewModels.Test
{
    public class TestContainerViewModel : BindableBase
    {
        /// <summary>
        /// Holds the dialog opened by the most recent dialog command; each of those commands
        /// overwrites it.
        /// </summary>
        Window window;
        private readonly IRegionManager _regionManager;
        
        private string _message;
        /// <summary>
        /// 执行导航命令
        /// </summary>
        public DelegateCommand<String> NavigateCommand { get; private set; }
        /// <summary>
        /// 执行导航命令
        /// </summary>
        public DelegateCommand<String> Navigate2Command { get; private set; }
        /// <summary>
        /// 查看打开的文件
        /// </summary>
        public DelegateCommand LookOpenWordCommand { get; set; }

        /// <summary>
        /// 需要再次导入
        /// </summary>
        public InteractionRequest<INotification> AgainImportRequest { get; set; }

        /// <summary>
        /// 需要再次导入
        /// </summary>
        public DelegateCommand AgainImportCommand { get; set; }
        /// <summary>
        /// 添加委托人委托状Dialog调用Dialog用
        /// </summary>
        public InteractionRequest<INotification> AddMandataryRequest { get; set; }
        /// <summary>
        /// 添加委托人委托状Dialog调用Dialog用
        /// </summary>
        public DelegateCommand AddMandataryCommand { get; set; }
        /// <summary>
        /// 表决票录入Dialog调用Dialog用
        /// </summary>
        public InteractionRequest<INotification> VoteTicketInputRequest { get; set; }
        /// <summary>
        /// 表决票录入Dialog调用Dialog用
        /// </summary>
        public DelegateCommand VoteTicketInputCommand { get; set; }
        /// <summary>
        /// 选择出席股东Dialog
        /// </summary>
        public DelegateCommand ChoiceHolderCommand { get; set; }
        /// <summary>
        /// 手动添加律师
        /// </summary>
        public DelegateCommand ManualAddlawyersCommand { get; set; }
        /// <summary>
        /// 未出席原因
        /// </summary>
        public DelegateCommand NonAttendanceReasonCommand { get; set; }
        /// <summary>
        /// 用来显示字符串
        /// </summary>
        public String Message
        {
            get { return _message; }
            set { SetProperty(ref _message, value); }
        }
        /// <summary>
        /// Both navigation commands are bound to Navigate2, so either one accepts the
        /// comma-separated "container,view" form.
        /// </summary>
        public TestContainerViewModel(IRegionManager regionManager)
        {
            _regionManager = regionManager;
            NavigateCommand = new DelegateCommand<String>(Navigate2);
            Navigate2Command = new DelegateCommand<String>(Navigate2);
            LookOpenWordCommand = new DelegateCommand(LookOpenWordPopup);
            AgainImportRequest = new InteractionRequest<INotification>();
            AgainImportCommand= new DelegateCommand(AgainImportPop);
            AddMandataryRequest = new InteractionRequest<INotification>();
            VoteTicketInputRequest = new InteractionRequest<INotification>();
            VoteTicketInputCommand  = new DelegateCommand(VoteTicketInputPop);
            ChoiceHolderCommand = new DelegateCommand(ChoiceHolderPop);
            ManualAddlawyersCommand  = new DelegateCommand(ManualAddlawyersPop);
            NonAttendanceReasonCommand  = new DelegateCommand(NonAttendanceReasonPop);
        }

        /// <summary>
        /// The window's DataContext must already be a LookOpenWordViewModel, or the cast throws
        /// InvalidCastException. Initializing runs before ShowDialog so the dialog opens with its
        /// state prepared.
        /// </summary>
        private void LookOpenWordPopup()
        {
            window = new LookOpenWord();
            LookOpenWordViewModel LookOpenWordViewModel = (LookOpenWordViewModel)window.DataContext;
            LookOpenWordViewModel.Initializing();
            window.ShowDialog();
        }
        private void AgainImportPop()
        {
            // Follows the same create, cast, initialize and show sequence as LookOpenWordPopup,
            // here for the re-import roster dialog.
            window = new AgainImportRoster();
            AgainImportRosterViewModel ViewModel = (AgainImportRosterViewModel)window.DataContext;
            ViewModel.Initializing();
            window.ShowDialog();
        }
        private void VoteTicketInputPop()
        {
            // No window is created here; the view bound to VoteTicketInputRequest shows the popup
            // using this title and content.
            this.VoteTicketInputRequest.Raise(new Notification { Title = "录入表决票", Content = "Custom Popup Message " });
        }
        private void ChoiceHolderPop()
        {
            window = new ChoiceHolder();
            ChoiceHolderDTO ch = new ChoiceHolderDTO();
            ch.motion_id = "001";//将哪个议案
            ChoiceHolderViewModel viewModel = (ChoiceHolderViewModel)window.DataContext;
            // Passes the fixed motion id together with the Attend_holder_finish source, so the
            // holder chooser opens in that selection mode.
            viewModel.Initializing(ch, SELECT_HOLDER_FROM.Attend_holder_finish);
            window.ShowDialog();
        }
        private void ManualAddlawyersPop()
        {
            // This dialog is shown exactly as constructed, with no Initializing step.
            window = new ManualAddlawyers();
            window.ShowDialog();
        }

        private void NonAttendanceReasonPop()
        {
            window = new NonAttendanceReason();
            NonAttendanceReasonDTO nonAttendanceReasonDTO = new NonAttendanceReasonDTO();
            // directors_id is the only field set on the DTO before it is handed to Initializing.
            nonAttendanceReasonDTO.directors_id = "1";
            NonAttendanceReasonViewModel ViewModel = (NonAttendanceReasonViewModel)window.DataContext;
            ViewModel.Initializing(nonAttendanceReasonDTO);
            window.ShowDialog();
        }

        /// <summary>
        /// Sends a single view name straight to ContentRegion and leaves Context untouched.
        /// </summary>
        private void Navigate(String navigatePath)
        {
            if (navigatePath != null)
                _regionManager.RequestNavigate("ContentRegion", navigatePath);
        }

        private void Navigate2(String obj)
        {
            if (obj != null)
            {
                // For example, "2,MTGProgressVoteInput" splits into the container key "2" and the
                // sub-view "MTGProgressVoteInput"; any parts after the second are ignored.
                string[] arr = obj.Split(',');
                string str = arr[0];
                if (arr.Length > 1)
                {
                    String str2 = arr[1];

                    // The container may be given by name or by number. The shell region is
                    // navigated before the inner region inside it, and the stage is then set to
                    // BASIC_INFO. A first part that matches neither container does nothing.
                    if (str == "MTGInfoContainer" || str == "1")
                    {
                        _regionManager.RequestNavigate("ContentRegion", "MTGInfoContainer");
                        _regionManager.RequestNavigate("MTGInfoViewRegion", str2);
                        Context.currentMeetingProcess = Constant.MEETING_PROCESS.BASIC_INFO;
                    }
                    else if (str == "MTGProgressContainer" || str == "2")
                    {
                        _regionManager.RequestNavigate("ContentRegion", "MTGProgressContainer");
                        _regionManager.RequestNavigate("MTGProgressViewRegion", str2);
                        // The progress screen always starts at LIVE_SIGN, whichever sub-view was
                        // requested.
                        Context.currentMeetingProcess = Constant.MEETING_PROCESS.LIVE_SIGN;
                    }
                }
                else
                {
                    // A lone name such as "MTGInfoContainer" loads only the shell region and
                    // resets the stage to NOTSTARTED.
                    _regionManager.RequestNavigate("ContentRegion", str);
                    Context.currentMeetingProcess = Constant.MEETING_PROCESS.NOTSTARTED;
                }
            }
        }


    }
}
