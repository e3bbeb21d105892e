/*
 * Drives the statistics screen for network votes of the current meeting, calling
 * MTGProgressVoteTotalNetService and the NetVoteDetail dialog. The constructor turns
 * Context.a_b_distinguish into the starting A and B check flags and the visibility of the checks.
 * Every command that reloads ends in LoadNetVoteData, which converts the flags back into a group
 * code. It then fetches the upper attendance totals first and the per-motion vote list second. No
 * flag for an empty result is kept, and the detail window lives only in a local variable.
 */
using Prism.Commands;
using System;
using System.Windows;
using System.Linq;
using System.Threading.Tasks;
using SolnoLor.Business.Common;
using SolnoLor.Business.Services.MTGProgress;
using System.Collections.ObjectModel;
using SolnoLor.Business.DTO.MTGProgress;
using SolnoLor.Business.Views.Dialogs;
using SolnoLor.Business.DTO.Dialogs;
using SolnoLor.Business.ViewModels.Dialogs;

namespace SolnoLor.Business.ViewModels.MTGProgress
{
    public class MTGProgressVoteTotalNetViewModel : ViewModelBase
    {
        //現場表決チェックボタン表示制御
        private System.Windows.Visibility _ab_visiblity;
        /// <summary>
        /// Shown only for meeting code "2". It collapses for "0" and "1" and keeps its default,
        /// Visible, for any other value.
        /// </summary>
        public System.Windows.Visibility AB_Visiblity
        {
            get { return _ab_visiblity; }
            set { SetProperty(ref _ab_visiblity, value); }
        }
        //現場（チェック）ボタン初期検索活性非活性フラグプロパティ
        private bool _ab_enabled_state;
        public bool AB_Enabled_State
        {
            get { return _ab_enabled_state; }
            set { SetProperty(ref _ab_enabled_state, value); }
        }
        //現場（チェック）ボタン初期選択フラグプロパティ
        private bool _a_checked_state;
        /// <summary>
        /// The A and B flags map to a group code: A and B gives "2", A alone gives "0", B alone
        /// gives "1", and none gives an empty string.
        /// </summary>
        public bool A_Checked_State
        {
            get { return _a_checked_state; }
            set { SetProperty(ref _a_checked_state, value); }
        }
        //現場（反対）ボタン初期選択フラグプロパティ
        private bool _b_checked_state;
        public bool B_Checked_State
        {
            get { return _b_checked_state; }
            set { SetProperty(ref _b_checked_state, value); }
        }
        //中小株主初期選択フラグプロパティ
        private bool _view_min_holder_state;
        /// <summary>
        /// Starts false. It feeds the per-motion list request and the dialog's is_view_min_holder,
        /// but never the attendance list.
        /// </summary>
        public bool View_Min_Holder_State
        {
            get { return _view_min_holder_state; }
            set { SetProperty(ref _view_min_holder_state, value); }
        }
        //「現場表決の統計情報一覧」コレクション
        private ObservableCollection<MTGProgressVoteTotalNetDTO> _attendHolderTotalList;
        public ObservableCollection<MTGProgressVoteTotalNetDTO> attendHolderTotalList
        {
            get { return _attendHolderTotalList; }
            set { SetProperty(ref _attendHolderTotalList, value); }
        }

        //「会議進捗管理」で得た、当該会議の ID を持つシェアホルダーがサービスの戻り値として得た、
        //決定権を持つネット表決の採決情報一覧のコレクションを管理するプロパティです。
        private ObservableCollection<MTGProgressVoteTotalNetDTO> _netVoteInfoDTOList;
        /// <summary>
        /// Replaced with a new collection on every load rather than updated in place, so bindings
        /// depend on the change notice raised after each fetch.
        /// </summary>
        public ObservableCollection<MTGProgressVoteTotalNetDTO> netVoteInfoDTOList
        {
            get { return _netVoteInfoDTOList; }
            set { SetProperty(ref _netVoteInfoDTOList, value); }
        }

        //非同期用
        private bool _isBusy;

        /// <summary>
        /// True from the start of Loaded until its task returns.
        /// </summary>
        public bool isBusy
        {
            get { return _isBusy; }
            set { SetProperty<bool>(ref _isBusy, value); }
        }

        //Commands
        public DelegateCommand LoadCommand { get; private set; }
        public DelegateCommand SearchCommand { get; private set; }
        public DelegateCommand SearchMinHolderCommand { get; private set; }
        public DelegateCommand<string> VoteDetailCommand { get; private set; }

        /// <summary>
        /// Set once in the constructor and used by both list builders.
        /// </summary>
        private SolnoLor.Business.Services.MTGProgress.MTGProgressVoteTotalNetService _voteTotalNetService;

        //コンストラクタ
        public MTGProgressVoteTotalNetViewModel(SolnoLor.Business.Services.MTGProgress.MTGProgressVoteTotalNetService service)
        {
            // The branches below must stay in step with LoadNetVoteData's mapping, so that the
            // first load sends the same code Context holds. A null Context.a_b_distinguish would
            // throw at Equals.
            m_Logger.Info("表决统计-网络表决（标签）的统计信息列表初始加载 开始");
            //表決状況のサービス
            _voteTotalNetService = service;

            //Ａ・Ｂグループ判定
            if (Context.a_b_distinguish.Equals("2"))
            {
                //Ａ・Ｂ区分判定が2の場合

                //現場チェックボタン表示
                AB_Visiblity = Visibility.Visible;

                //現場選択可起動
                A_Checked_State = true;
                //現場反対選択可起動
                B_Checked_State = true;
                //現場検索ボタン活性化
                AB_Enabled_State = true;
            }
            else if (Context.a_b_distinguish.Equals("0"))
            {
                //Ａ・Ｂ区分判定が0の場合

                //現場チェックボタン非表示
                AB_Visiblity = Visibility.Collapsed;

                //現場選択可起動
                A_Checked_State = true;
                //現場反対選択不可
                B_Checked_State = false;
                //現場検索ボタン非活性化
                AB_Enabled_State = false;
            }
            else if (Context.a_b_distinguish.Equals("1"))
            {
                //Ａ・Ｂ区分判定が1の場合

                //現場チェックボタン非表示
                AB_Visiblity = Visibility.Collapsed;

                //現場選択不可起動
                A_Checked_State = false;
                //現場反対選択可
                B_Checked_State = true;
                //現場検索ボタン非活性
                AB_Enabled_State = false;
            }

            //中小株主選択不可
            View_Min_Holder_State = false;
            // Commands
            this.LoadCommand = new DelegateCommand(Loaded);
            // Commands other than Load work on the calling thread without touching isBusy.
            this.SearchCommand = new DelegateCommand(SearchVoteTotal);
            this.SearchMinHolderCommand = new DelegateCommand(SearchVoteTotalMinHolder);
            this.VoteDetailCommand = new DelegateCommand<string>(ShowVoteDetailDialog);

            m_Logger.Info("表决统计-网络表决（标签）的统计信息列表初始加载 结束");
        }
        private async void Loaded()
        {
            isBusy = true;
            // The task is created cold and started explicitly, so LoadedAsync runs on a
            // thread-pool thread.
            Task<int> _t = new Task<int>(LoadedAsync);
            _t.Start();

            // The returned count is always 0, so isBusy always goes back to false after the load.
            int _count = await _t;
            if (_count == 0) isBusy = false;
        }

        private int LoadedAsync()
        {
            int count = 0;

            // The service calls and collection swaps are sent back to the UI thread through
            // Dispatcher.Invoke, and the worker waits for them to finish.
            Application.Current.Dispatcher.Invoke(() =>
            {
                LoadNetVoteData();
            });

            return count;
        }

        //引数として選択された会議IDのリストデータを、サービスに渡して、その戻り値を再度作成した上で返します。
        private void LoadNetVoteData()
        {
            // The group code is worked out again from the check flags on every call. For example,
            // only B checked gives "1". Attendance totals are built first, then the vote list,
            // which is the only one to get min_holder_flag.
            m_Logger.Info("表决统计-网络表决的统计信息列表加载 开始");
            string a_b_distinguish = string.Empty;
            bool min_holder_flag = false;

            if (_a_checked_state)
            {
                if (_b_checked_state)
                {
                    //現場Ａ・Ｂグループの合計データを表示
                    a_b_distinguish = "2";
                }
                else
                {
                    //現場Ａグループのデータを表示
                    a_b_distinguish = "0";
                }
            }
            else if (_b_checked_state)
            {
                //現場Ｂグループのデータを表示
                a_b_distinguish = "1";
            }
            else
            {
                //a_b_distinguish省略
                a_b_distinguish = string.Empty;
            }

            //中小株主チェックボックスがチェックされている時
            if (_view_min_holder_state)
            {
                min_holder_flag = true;
            }

            //現場表決の統計情報一覧（上部）の作成
            MakeAttendHolderTotalList(a_b_distinguish);
            //現場表決の統計情報一覧（下部）の作成
            MakeVoteTotalList(a_b_distinguish, min_holder_flag);
            m_Logger.Info("表决统计-网络表决的统计信息列表加载 结束");
        }

        //取締役選挙の統計情報列表の作成
        private void MakeVoteTotalList(string a_b_distinguish, bool min_holder_flag)
        {
            m_Logger.Info("表决统计-网络表决的统计信息列表作成 开始");
            // Assigning the field skips SetProperty, and the service may fill this collection or
            // swap it through the ref argument. That is why the notice for netVoteInfoDTOList is
            // raised by hand once the service returns.
            _netVoteInfoDTOList = new ObservableCollection<MTGProgressVoteTotalNetDTO>();

            //Serviceから取締役選挙の統計情報一覧を取得
            _voteTotalNetService.loadMotionVoteInfoList(Context.currentMeetingID, a_b_distinguish, min_holder_flag, ref _netVoteInfoDTOList);

            //プロパティの変更を通知　// 検索するたびに必要
            base.RaisePropertyChanged("netVoteInfoDTOList");

            m_Logger.Info("表决统计-网络表决的统计信息列表作成 结束");
        }

        //採決種類別の統計情報列表の作成上部
        private void MakeAttendHolderTotalList(string a_b_distinguish)
        {
            m_Logger.Info("表决统计-网络表决的合计信息列表作成 开始");
            // Gets a fresh collection, filled by the service through ref and announced by name
            // afterwards. Only the group code is passed, without the min-holder flag.
            _attendHolderTotalList = new ObservableCollection<MTGProgressVoteTotalNetDTO>();

            //Serviceから採決種類別統計情報一覧を取得
            _voteTotalNetService.makeAttendInfoList(Context.currentMeetingID, a_b_distinguish, ref _attendHolderTotalList);

            //プロパティの変更を通知　// 検索するたびに必要
            base.RaisePropertyChanged("attendHolderTotalList");
            m_Logger.Info("表决统计-网络表决的合计信息列表作成 结束");
        }

        //リフレッシュメソッド。
        private void SearchVoteTotal()
        {
            // Turns the group checks back on, then reloads with the current A, B and min-holder
            // choices.
            m_Logger.Info("表决统计-网络表决（标签）的统计信息列表检索 开始");
            //現場検索ボタン活性化
            AB_Enabled_State = true;

            LoadNetVoteData();
            m_Logger.Info("表决统计-网络表决（标签）的统计信息列表检索 结束");
        }

        //リフレッシュメソッド。中小株主
        private void SearchVoteTotalMinHolder()
        {
            // This method reads the backing fields, which always hold the same values as the
            // properties.
            m_Logger.Info("表决统计-网络表决（标签）的统计信息列表（中小股东）检索 开始");
            //チェックボタン解除時
            if (_a_checked_state == false)
            {
                // A is checked again only when the meeting code includes group A ("2" or "0"). So
                // under code "1" an unchecked A stays unchecked.
                if (Context.a_b_distinguish.Equals("2") || Context.a_b_distinguish.Equals("0"))
                {
                    //現場Ａ選択可起動
                    A_Checked_State = true;
                }
            }

            if (_b_checked_state == false)
            {
                // B is checked again only for codes "2" and "1". Under "0", B keeps its current
                // value.
                if (Context.a_b_distinguish.Equals("2") || Context.a_b_distinguish.Equals("1"))
                {
                    //現場Ｂ選択可起動
                    B_Checked_State = true;
                }
            }
            // The checks remain disabled until SearchCommand enables them again, and the reload
            // uses the restored flags.
            AB_Enabled_State = false;
            LoadNetVoteData();
            m_Logger.Info("表决统计-网络表决（标签）的统计信息列表（中小股东）检索 结束");
        }

        //取締役選挙の統計情報一覧の明細（㋪の詳細）表示
        private void ShowVoteDetailDialog(string motionId)
        {
            // A new NetVoteDetail window is created on every call and held only in this local
            // variable.
            m_Logger.Info("表决统计-全部（标签）显示表决明细（网络表决）窗体 开始");
            //表決統計-ネット表決明細画面
            NetVoteDetail voteDetailNetVoteWindow = new NetVoteDetail();

            // The meeting ID, the motion ID and the same group-code mapping as the lists make up
            // the dialog's input.
            NetVoteDetailDTO netVoteDetailDTO = new NetVoteDetailDTO();
            netVoteDetailDTO.meeting_id = Context.currentMeetingID;
            netVoteDetailDTO.motion_id = motionId;
            //Ａ・Ｂ区分
            if (_a_checked_state)
            {
                if (_b_checked_state)
                {
                    //現場Ａ・Ｂグループの合計データを表示
                    netVoteDetailDTO.a_b_distinguish = "2";
                }
                else
                {
                    //現場Ａグループのデータを表示
                    netVoteDetailDTO.a_b_distinguish = "0";
                }
            }
            else if (_b_checked_state)
            {
                //現場Ｂグループのデータを表示
                netVoteDetailDTO.a_b_distinguish = "1";
            }
            else
            {
                //a_b_distinguish省略
                netVoteDetailDTO.a_b_distinguish = string.Empty;

            }
            //中小株主
            if (_view_min_holder_state)
            {
                netVoteDetailDTO.is_view_min_holder = true;
            }
            else
            {
                netVoteDetailDTO.is_view_min_holder = false;
            }
            // The window's DataContext has to be a NetVoteDetailViewModel for this cast to work.
            // Initializing is called before the window is shown.
            NetVoteDetailViewModel netVoteDetailViewModel = (NetVoteDetailViewModel)voteDetailNetVoteWindow.DataContext;
            netVoteDetailViewModel.Initializing(netVoteDetailDTO);

            voteDetailNetVoteWindow.Owner = Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive);
            // The owner set above is the single active window, or null when none is active.
            // ShowDialog blocks until the user closes the detail window.
            voteDetailNetVoteWindow.ShowDialog();
            m_Logger.Info("表决统计-全部（标签）显示表决明细（网络表决）窗体 结束");
        }
    }
}
