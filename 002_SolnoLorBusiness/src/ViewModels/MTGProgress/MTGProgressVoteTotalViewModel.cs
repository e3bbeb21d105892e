/*
 * Backs a vote-statistics tab for the current meeting. It turns the A and B share checkboxes into
 * a share-class code, fills two bound lists through MTGProgressVoteTotalService (attendance totals
 * and per-motion vote totals), and opens a modal detail window for a chosen motion. The
 * constructor sets the checkbox state from Context.a_b_distinguish before any command can run.
 * Load, search and small-holder search all end in LoadVoteTotalData, which reads the checkboxes at
 * call time, so the checkbox state must be set before it runs.
 */
using Prism.Commands;
using System;
using System.Data.SQLite;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Collections.ObjectModel;
using SolnoLor.Business.Common;
using SolnoLor.Business.DataAccess.Repositories;
using SolnoLor.Business.DTO.MTGProgress;
using SolnoLor.Business.Services.MTGProgress;
using SolnoLor.Business.DTO.Dialogs;
using SolnoLor.Business.ViewModels.Dialogs;
using SolnoLor.Business.Views.Dialogs;
using SolnoLor.Business.Services.Dialogs;
using SolnoLor.Business.DTO.Common;

namespace SolnoLor.Business.ViewModels.MTGProgress
{
    /// <summary>
    /// 表决统计-全（标签）的统计信息列表表决
    /// </summary>
    public class MTGProgressVoteTotalViewModel : ViewModelBase
    {
        /// <summary>
        /// Assigned only in the constructor; every load passes Context.currentMeetingID to this
        /// service.
        /// </summary>
        private MTGProgressVoteTotalService _voteTotalService;

        /// <summary>
        /// A和B选框的显示状态
        /// </summary>
        private Visibility _ab_visiblity;
        /// <summary>
        /// Visible only when the constructor finds the context code equal to S; A and B collapse
        /// it.
        /// </summary>
        public Visibility AB_Visiblity
        {
            get { return _ab_visiblity; }
            set { SetProperty(ref _ab_visiblity, value, "AB_Visiblity"); }
        }

        /// <summary>
        /// A和B选框的Enabled状态
        /// </summary>
        private bool _ab_enabled_state;
        /// <summary>
        /// The constructor sets this true only for S, SearchVoteTotal sets it true and
        /// SearchVoteTotalMinHolder sets it false.
        /// </summary>
        public bool AB_Enabled_State
        {
            get { return _ab_enabled_state; }
            set { SetProperty(ref _ab_enabled_state, value, "AB_Enabled_State"); }
        }

        /// <summary>
        /// A股选框的选中状态
        /// </summary>
        private bool _a_checked_state;
        /// <summary>
        /// Combined with B_Checked_State to pick the share-class code in both LoadVoteTotalData and
        /// ShowVoteDetailDialog.
        /// </summary>
        public bool A_Checked_State
        {
            get { return _a_checked_state; }
            set { SetProperty(ref _a_checked_state, value, "A_Checked_State"); }
        }

        /// <summary>
        /// B选框的选中状态
        /// </summary>
        private bool _b_checked_state;
        public bool B_Checked_State
        {
            get { return _b_checked_state; }
            set { SetProperty(ref _b_checked_state, value, "B_Checked_State"); }
        }

        /// <summary>
        /// 中小股东选框的选中状态
        /// </summary>
        private bool _view_min_holder_state;
        /// <summary>
        /// Passed on as min_holder_flag to the per-motion list only; the attendance totals ignore
        /// it.
        /// </summary>
        public bool View_Min_Holder_State
        {
            get { return _view_min_holder_state; }
            set { SetProperty(ref _view_min_holder_state, value, "View_Min_Holder_State"); }
        }

        /// <summary>
        /// 列表信息：出席会议的股东参与表决情况信息-网络和现场的统计 
        /// </summary>
        private ObservableCollection<MTGProgressVoteTotalDTO> _attendHolderTotalList;
        /// <summary>
        /// MakeAttendHolderTotalList replaces the backing field directly and then raises the change
        /// notification itself.
        /// </summary>
        public ObservableCollection<MTGProgressVoteTotalDTO> attendHolderTotalList
        {
            get { return _attendHolderTotalList; }
            set { SetProperty(ref _attendHolderTotalList, value, "attendHolderTotalList"); }
        }

        /// <summary>
        /// 列表信息：参加会议的股东对各议案的表决情况
        /// </summary>
        private ObservableCollection<MTGProgressVoteTotalDTO> _voteTotalDTOList;
        /// <summary>
        /// MakeVoteTotalList assigns through this setter, lets the service fill the field by ref,
        /// then raises the notification again.
        /// </summary>
        public ObservableCollection<MTGProgressVoteTotalDTO> voteTotalDTOList
        {
            get { return _voteTotalDTOList; }
            set { SetProperty(ref _voteTotalDTOList, value, "voteTotalDTOList"); }
        }

        /// <summary>
        /// 加载标志
        /// </summary>
        private bool _isBusy;
        /// <summary>
        /// Set true when Loaded starts and cleared after the load task returns 0.
        /// </summary>
        public bool isBusy
        {
            get
            {
                return _isBusy;
            }
            set
            {
                SetProperty(ref _isBusy, value, "isBusy");
            }
        }

        /// <summary>
        /// 初始加载命令
        /// </summary>
        public DelegateCommand LoadCommand { get; private set; }

        /// <summary>
        /// 检索命令
        /// </summary>
        public DelegateCommand SearchCommand { get; private set; }

        /// <summary>
        /// 检索中小股东命令
        /// </summary>
        public DelegateCommand SearchMinHolderCommand { get; private set; }

        /// <summary>
        /// 表决明细命令
        /// </summary>
        public DelegateCommand<string> VoteDetailCommand { get; private set; }

        /// <summary>
        /// 构造
        /// </summary>
        public MTGProgressVoteTotalViewModel(MTGProgressVoteTotalService service)
        {
            this.m_Logger.Info("表决统计-全部（标签）的统计信息列表初始加载 开始");

            // If the context code matches none of S, A or B, the checkbox properties keep their
            // default values: Visibility.Visible and all flags false.
            _voteTotalService = service;

            // A-B视图区分为S
            if (Context.a_b_distinguish.Equals(((int)ConstFile.AB_VIEW_DISTINGUISH.S).ToString()))
            {
                // A和B选框显示
                AB_Visiblity = Visibility.Visible;
                // A、B选框都选中
                A_Checked_State = true;
                B_Checked_State = true;
                // A和B选框可操作
                AB_Enabled_State = true;
            }//A-B视图区分为A
            else if (Context.a_b_distinguish.Equals(((int)ConstFile.AB_VIEW_DISTINGUISH.A).ToString()))
            {
                // A和B选框不显示
                AB_Visiblity = Visibility.Collapsed;
                // A选框选中
                A_Checked_State = true;
                // B选框不选中
                B_Checked_State = false;
                // A和B选框不可操作
                AB_Enabled_State = false;
            }//A-B视图区分为B
            else if (Context.a_b_distinguish.Equals(((int)ConstFile.AB_VIEW_DISTINGUISH.B).ToString()))
            {
                // A和B选框不显示
                AB_Visiblity = Visibility.Collapsed;
                // A选框不选中
                A_Checked_State =false;
                // B选框选中
                B_Checked_State = true;
                // A和B选框不可操作
                AB_Enabled_State = false;
            }

            // 中小股东选框 不选中
            View_Min_Holder_State = false;

            // Created after the checkbox state is set. None has a can-execute condition, so each
            // can always run.
            this.LoadCommand = new DelegateCommand(this.Loaded);

            this.SearchCommand = new DelegateCommand(this.SearchVoteTotal);

            this.SearchMinHolderCommand = new DelegateCommand(this.SearchVoteTotalMinHolder);

            // The command parameter is the motion id handed to the detail dialog.
            this.VoteDetailCommand = new DelegateCommand<string>(this.ShowVoteDetailDialog);

            this.m_Logger.Info("表决统计-全部（标签）的统计信息列表初始加载 结束"); 
        }

        /// <summary>
        /// 初始化
        /// </summary>
        private async void Loaded()
        {
            this.isBusy = true;

            // A cold task is built from LoadedAsync and must be started explicitly, or the await
            // would never finish.
            Task<int> loadTask = new Task<int>(this.LoadedAsync);

            loadTask.Start();

            // The await resumes on the calling context, so isBusy is changed from the caller's
            // thread.
            int rslt = await loadTask;

            if (rslt == 0)
            {
                this.isBusy = false;
            }
        }

        /// <summary>
        /// 初始化
        /// </summary>
        private int LoadedAsync()
        {
            // rslt is never changed, so the caller always sees 0. The real work is
            // Dispatcher.Invoke, which blocks this worker until LoadVoteTotalData has run on the
            // UI thread. It must run there because it replaces bound collections and reads the
            // checkbox properties.
            int rslt = 0;

            // 表决统计的统计信息列表加载
            Application.Current.Dispatcher.Invoke(
                () =>
                {
                    // 表决统计的统计信息列表加载
                    this.LoadVoteTotalData();
                });

            return rslt;
        }

        /// <summary>
        /// 表决统计的统计信息列表加载
        /// </summary>       
        private void LoadVoteTotalData()
        {
            this.m_Logger.Info("表决统计-全部的统计信息列表加载 开始");

            // Mapping: both checked gives the S code, only A gives A, only B gives B, and neither
            // gives an empty string. The empty string is passed to the service unchanged.
            string distinguish = string.Empty;

            // 判断股份类型
            if (this.A_Checked_State)
            {
                // A+B股
                if (this.B_Checked_State)
                {
                    distinguish = ((int)ConstFile.AB_VIEW_DISTINGUISH.S).ToString();
                }// A股
                else
                {
                    distinguish = ((int)ConstFile.AB_VIEW_DISTINGUISH.A).ToString();
                }

            }// B股
            else if (this.B_Checked_State)
            {
                distinguish = ((int)ConstFile.AB_VIEW_DISTINGUISH.B).ToString();
            }// 表示全部的0
            else
            {
                distinguish = string.Empty;
            }

            // 见面中小股东
            bool min_holder_flag = false;
            // Mirrors View_Min_Holder_State at call time.
            if (this.View_Min_Holder_State)
            {
                min_holder_flag = true;
            }

            // 表决统计-表决统计列表的合计数据生成
            this.MakeAttendHolderTotalList(distinguish);

            // 表决统计-表决统计列表生成
            this.MakeVoteTotalList(distinguish, min_holder_flag);

            // Attendance totals are rebuilt first, then the per-motion list. Each step raises its
            // own change notification.
            this.m_Logger.Info("表决统计-全部的统计信息列表加载 结束");
        }

        /// <summary>
        /// 表决统计-各个议案的表决统计列表数据生成
        /// </summary>
        /// <param name="a_b_distinguish"></param>
        /// <param name="min_holder_flag"></param>
        private void MakeVoteTotalList(string a_b_distinguish, bool min_holder_flag)
        {
            this.m_Logger.Info("表决统计-全部的统计信息列表作成 开始");

            // 议案表决统计
            voteTotalDTOList = new ObservableCollection<MTGProgressVoteTotalDTO>();

            // The fresh empty collection is passed by ref, so the service may fill it or replace
            // it. The later RaisePropertyChanged makes the view pick up whichever instance the
            // field holds afterwards.
            this._voteTotalService.loadMotionVoteInfoList(Context.currentMeetingID, a_b_distinguish, min_holder_flag, ref this._voteTotalDTOList);


            // 更新画面上的议案表决统计列表
            RaisePropertyChanged("voteTotalDTOList");

            this.m_Logger.Info("表决统计-全部的统计信息列表作成 结束");
        }

        /// <summary>
        /// 出席会议的股东参与表决情况信息-表决统计列表的合计数据生成
        /// </summary>
        /// <param name="a_b_distinguish"></param>
        private void MakeAttendHolderTotalList(string a_b_distinguish)
        {
            this.m_Logger.Info("表决统计-全部表决的合计信息列表作成 开始"); 

            // 议案表决统计
            _attendHolderTotalList = new ObservableCollection<MTGProgressVoteTotalDTO>();

            // Only the share-class code is sent here; there is no small-holder flag, so the
            // attendance totals do not change when that checkbox is toggled.
            this._voteTotalService.makeAttendInfoList(Context.currentMeetingID, a_b_distinguish, ref this._attendHolderTotalList);


            // 更新画面上的议案表决统计列表
            RaisePropertyChanged("attendHolderTotalList");

            this.m_Logger.Info("表决统计-全部表决的合计信息列表作成 结束"); 
        }

        /// <summary>
        /// 表决统计-表决统计列表检索事件
        /// </summary>
        private void SearchVoteTotal()
        {
            this.m_Logger.Info("表决统计-全部（标签）的统计信息列表检索 开始"); 

            // Re-enables the A/B checkboxes that a small-holder search disabled, then reloads with
            // whatever boxes are currently ticked.
            this.AB_Enabled_State = true;

            // 表决统计-表决统计列表的检索
            LoadVoteTotalData();

            this.m_Logger.Info("表决统计-全部（标签）的统计信息列表检索 结束"); 
        }

        /// <summary>
        /// 表决统计-表决统计列表（中小股东）检索事件
        /// </summary>
        private void SearchVoteTotalMinHolder()
        {
            this.m_Logger.Info("表决统计-全部（标签）的统计信息列表（中小股东）检索 开始"); 

            // Re-ticks every share class the context allows before the reload. Example: context S
            // with only A ticked; B is forced on, so the reload uses the S code. Context A
            // re-ticks only A and leaves B as it is.
            if(!this.A_Checked_State)
            {
                if (Context.a_b_distinguish.Equals(((int)ConstFile.AB_VIEW_DISTINGUISH.S).ToString()) ||
                    Context.a_b_distinguish.Equals(((int)ConstFile.AB_VIEW_DISTINGUISH.A).ToString()))
                {
                    this.A_Checked_State = true;
                }
            }

            if (!this.B_Checked_State)
            {
                if (Context.a_b_distinguish.Equals(((int)ConstFile.AB_VIEW_DISTINGUISH.S).ToString()) ||
                    Context.a_b_distinguish.Equals(((int)ConstFile.AB_VIEW_DISTINGUISH.B).ToString()))
                {
                    this.B_Checked_State = true;
                }
            }

            // Locks the A/B checkboxes so the forced selection stays in place while the
            // small-holder view is shown.
            this.AB_Enabled_State = false;

            // 表决统计-表决统计列表的检索
            LoadVoteTotalData();

            this.m_Logger.Info("表决统计-全部（标签）的统计信息列表（中小股东）检索 结束"); 
        }

        /// <summary>
        /// 显示表决明细
        /// </summary>
        private void ShowVoteDetailDialog(string motionId)
        {
            this.m_Logger.Info("表决统计-全部（标签）显示表决明细窗体 开始"); 

            //新开一个表决统计——全部表决明细的画面
            AllVoteDetail detailWindow = new AllVoteDetail();

            // Carries the current meeting, the clicked motion and the current filters into the
            // detail window's view model.
            VoteDetailDTO allVoteDetailDTO = new VoteDetailDTO();
            allVoteDetailDTO.meeting_id = Context.currentMeetingID;

            allVoteDetailDTO.motion_id = motionId;

            // 两个都选中
            if (_a_checked_state)
            {
                if (_b_checked_state)
                {
                    allVoteDetailDTO.a_b_distinguish =  ((int)ConstFile.AB_VIEW_DISTINGUISH.S).ToString();
                } // A选中
                else
                {
                    allVoteDetailDTO.a_b_distinguish = ((int)ConstFile.AB_VIEW_DISTINGUISH.A).ToString();
                }

            }// B选中
            else if (_b_checked_state)
            {
                allVoteDetailDTO.a_b_distinguish = ((int)ConstFile.AB_VIEW_DISTINGUISH.B).ToString();
            }// 两个都不选中
            else
            {
                allVoteDetailDTO.a_b_distinguish = string.Empty;
            }

            // 中小流通股标志
            if (_view_min_holder_state)
            {
                // Copies the small-holder checkbox into the detail request.
                allVoteDetailDTO.is_view_min_holder = true;
            }
            else
            {
                allVoteDetailDTO.is_view_min_holder = false;
            }
                        
            //表决统计——全部表决明细画面数据加载
            ((AllVoteDetailViewModel)detailWindow.DataContext).Initializing(allVoteDetailDTO);

            // The owner is the currently active window, or null when no window is active. The
            // detail view model has already been initialised at this point, so its data is loaded
            // before the window appears.
            detailWindow.Owner = Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive);

            //模态窗口打开
            detailWindow.ShowDialog();

            // ShowDialog blocks until the detail window closes, so this end entry is logged only
            // after the user dismisses it.
            this.m_Logger.Info("表决统计-全部（标签）显示表决明细窗体 结束"); 
        }

    }
}
