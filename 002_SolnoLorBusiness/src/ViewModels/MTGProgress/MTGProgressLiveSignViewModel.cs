/*
 * Runs the live sign-in screen for the current meeting: attendance totals, signed-in holders,
 * directors and supervisors, and lawyers. Each of these lives in a collection that the service
 * fills by ref, and this class then announces it with RaisePropertyChanged. Grid commands act on
 * the DataGrid's selected row or on the rows ticked through SelectedRow. Holder changes end with
 * loadHolders, which reapplies the current SearchText filter. Holder edits can go through
 * confirmDelNetData, which deletes imported network vote data once the user agrees, and through a
 * second prompt when entered ballots would be removed. Dialogs open modally, so the reloads that
 * follow them see their changes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Prism.Commands;
using MessageBoxButton = VOUI.Controls.MessageBoxButton;
using MessageBoxResult = VOUI.Controls.MessageBoxResult;
using SolnoLor.Business.Common;
using SolnoLor.Business.Common.Services;
using SolnoLor.Business.Converters.Framework;
using SolnoLor.Business.DTO.Common;
using SolnoLor.Business.DTO.Dialogs;
using SolnoLor.Business.DTO.MTGProgress;
using SolnoLor.Business.Services.MTGProgress;
using SolnoLor.Business.ViewModels.Dialogs;
using SolnoLor.Business.Views.Dialogs;
using static SolnoLor.Business.Common.Constant;

namespace SolnoLor.Business.ViewModels.MTGProgress
{
    /// <summary>
    /// 现场签到画面ViewModel：出席合计、签到股东（添加、读卡、批量出席、修改、删除、委托人）、
    /// 董监高出席、律师、签到表/表决票预览、下一步
    /// </summary>
    public class MTGProgressLiveSignViewModel : ViewModelBase
    {
        // 修改已投票股东时的确认信息
        private const string DEL_VOTE_CONFIRM = "该股东已录入表决票，修改后将删除其表决票，是否继续？";

        /// <summary>
        /// 出席方式（common_code 10）
        /// </summary>
        public static List<KeyValuePair<int, string>> AttendTypeList { get; } = new List<KeyValuePair<int, string>>
        {
            new KeyValuePair<int, string>((int)ATTEND_TYPE.ATTEND_NO, "未出席"),
            new KeyValuePair<int, string>((int)ATTEND_TYPE.LIVE, "现场出席"),
            new KeyValuePair<int, string>((int)ATTEND_TYPE.ENTRUST, "委托出席")
        };

        /// <summary>
        /// 董监高出席状态（common_code 14）
        /// </summary>
        public static List<KeyValuePair<int, string>> AttendStatusList { get; } = new List<KeyValuePair<int, string>>
        {
            new KeyValuePair<int, string>((int)ATTEND_STATUS.ATTEND_YES, "出席"),
            new KeyValuePair<int, string>((int)ATTEND_STATUS.COMMUNICATION, "通讯方式出席"),
            new KeyValuePair<int, string>((int)ATTEND_STATUS.ATTEND_NO, "缺席"),
            new KeyValuePair<int, string>((int)ATTEND_STATUS.NON_FEEDBACK, "未反馈")
        };

        /// <summary>
        /// Injected service behind the lists and most of the updates on this screen.
        /// </summary>
        private MTGProgressLiveSignService _service;

        private ObservableCollection<MTGProgressLiveSignDTO> _attendTotalList;
        private ObservableCollection<MTGProgressLiveSignDTO> _signHolderList;
        private ObservableCollection<MTGProgressLiveSignDTO> _directorsList;
        private ObservableCollection<MTGProgressLiveSignDTO> _lawyersList;
        /// <summary>
        /// Bound search text, read by loadHolders rather than passed as a command parameter.
        /// </summary>
        private string _searchText;
        /// <summary>
        /// Summary text with the attending count. It is set through its property, so unlike the
        /// lists it notifies by itself.
        /// </summary>
        private string _directorsInfo;
        private string _lawyersInfo;

        public ObservableCollection<MTGProgressLiveSignDTO> AttendTotalList { get { return _attendTotalList; } set { SetProperty(ref _attendTotalList, value); } }
        public ObservableCollection<MTGProgressLiveSignDTO> SignHolderList { get { return _signHolderList; } set { SetProperty(ref _signHolderList, value); } }
        public ObservableCollection<MTGProgressLiveSignDTO> DirectorsList { get { return _directorsList; } set { SetProperty(ref _directorsList, value); } }
        public ObservableCollection<MTGProgressLiveSignDTO> LawyersList { get { return _lawyersList; } set { SetProperty(ref _lawyersList, value); } }
        public string SearchText { get { return _searchText; } set { SetProperty(ref _searchText, value); } }
        public string DirectorsInfo { get { return _directorsInfo; } set { SetProperty(ref _directorsInfo, value); } }
        public string LawyersInfo { get { return _lawyersInfo; } set { SetProperty(ref _lawyersInfo, value); } }

        public DelegateCommand SearchCommand { get; private set; }
        public DelegateCommand AddHolderCommand { get; private set; }
        public DelegateCommand AddHolderByCardReaderCommand { get; private set; }
        public DelegateCommand BatchAttendanceCommand { get; private set; }
        public DelegateCommand<DataGrid> SaveHolderCommand { get; private set; }
        public DelegateCommand<DataGrid> CollectionCommand { get; private set; }
        public DelegateCommand<DataGrid> DeleteHolderCommand { get; private set; }
        public DelegateCommand<DataGrid> AddMandataryCommand { get; private set; }
        public DelegateCommand<DataGrid> SaveDirectorCommand { get; private set; }
        public DelegateCommand SetAllLiveToDirectorsCommand { get; private set; }
        public DelegateCommand<DataGrid> NonAttendanceReasonCommand { get; private set; }
        public DelegateCommand AddLawyerCommand { get; private set; }
        public DelegateCommand<DataGrid> DeleteLawyerCommand { get; private set; }
        public DelegateCommand<string> PreviewCommand { get; private set; }
        public DelegateCommand<DataGrid> PreviewVoteTicketCommand { get; private set; }
        public DelegateCommand<string> BatchPrintTicketsCommand { get; private set; }
        public DelegateCommand ViewMeetingStartWordsCommand { get; private set; }
        public DelegateCommand NextCommand { get; private set; }

        /// <summary>
        /// 构造函数：画面各列表加载
        /// </summary>
        public MTGProgressLiveSignViewModel(MTGProgressLiveSignService service)
        {
            _service = service;
            SearchCommand = new DelegateCommand(loadHolders);
            AddHolderCommand = new DelegateCommand(addHolderEvent);
            AddHolderByCardReaderCommand = new DelegateCommand(addHolderByCardReaderEvent);
            BatchAttendanceCommand = new DelegateCommand(batchAttendanceEvent);
            SaveHolderCommand = new DelegateCommand<DataGrid>(saveHolderEvent);
            CollectionCommand = new DelegateCommand<DataGrid>(collectionEvent);
            DeleteHolderCommand = new DelegateCommand<DataGrid>(deleteHolderEvent);
            AddMandataryCommand = new DelegateCommand<DataGrid>(addMandataryEvent);
            SaveDirectorCommand = new DelegateCommand<DataGrid>(saveDirectorEvent);
            SetAllLiveToDirectorsCommand = new DelegateCommand(setAllLiveToDirectorsEvent);
            NonAttendanceReasonCommand = new DelegateCommand<DataGrid>(nonAttendanceReasonEvent);
            AddLawyerCommand = new DelegateCommand(addLawyerEvent);
            DeleteLawyerCommand = new DelegateCommand<DataGrid>(deleteLawyerEvent);
            // The string parameter must match a REPORT_PREVIEW_TYPE member name exactly, since
            // Enum.Parse throws for any other value. These previews receive no row data.
            PreviewCommand = new DelegateCommand<string>(type => openPreview((REPORT_PREVIEW_TYPE)Enum.Parse(typeof(REPORT_PREVIEW_TYPE), type), null));
            // Runs only when a row is selected, and that row is handed to the preview as the
            // holder whose vote table is shown.
            PreviewVoteTicketCommand = new DelegateCommand<DataGrid>(dg => { if (dg.SelectedItem != null) openPreview(REPORT_PREVIEW_TYPE.VOTE_TABLE, dg.SelectedItem); });
            BatchPrintTicketsCommand = new DelegateCommand<string>(batchPrintTicketsEvent);
            ViewMeetingStartWordsCommand = new DelegateCommand(viewMeetingStartWordsEvent);
            NextCommand = new DelegateCommand(nextEvent);

            // All three sections load before the page is shown. Afterwards directors are reloaded
            // by their own commands and after adding holders, and lawyers only by their own
            // commands.
            loadHolders();
            loadDirectors();
            loadLawyers();
        }

        #region 签到股东

        /// <summary>
        /// 合计及签到股东列表（有检索内容时按检索内容）
        /// </summary>
        private void loadHolders()
        {
            // Totals take no search text, so a filter only narrows the list below them.
            _service.loadAttendTotalInfo(ref _attendTotalList);
            RaisePropertyChanged("AttendTotalList");
            // Whitespace-only text counts as no search; otherwise the trimmed text filters the
            // list. Because edits call this method, the filter stays in place after each save or
            // delete.
            if (string.IsNullOrWhiteSpace(SearchText))
            {
                _service.loadSignHolderList(ref _signHolderList);
            }
            else
            {
                _service.searchSignHoldersList(ref _signHolderList, SearchText.Trim());
            }
            RaisePropertyChanged("SignHolderList");
        }

        /// <summary>
        /// 从名册添加出席股东
        /// </summary>
        private void addHolderEvent()
        {
            ChoiceHolder win = new ChoiceHolder();
            ChoiceHolderDTO dto = new ChoiceHolderDTO();
            dto.meeting_id = Context.currentMeetingID;
            ((ChoiceHolderViewModel)win.DataContext).Initializing(dto, SELECT_HOLDER_FROM.Live_sign);
            showDialog(win);
            // Directors are reloaded as well as the holders once the picker closes.
            loadHolders();
            loadDirectors();
        }

        /// <summary>
        /// 读取身份证签到
        /// </summary>
        private void addHolderByCardReaderEvent()
        {
            ReadPersonInfoByIdCard win = new ReadPersonInfoByIdCard();
            ((ReadPersonInfoByIdCardViewModel)win.DataContext).Initializing((int)READ_IDCARD_FLG.READ_IDCARD_FLG_LIVESIGN);
            showDialog(win);
            loadHolders();
        }

        /// <summary>
        /// 勾选的未出席股东批量设为现场出席
        /// </summary>
        private void batchAttendanceEvent()
        {
            // Only ticked rows that are still not attending qualify. For example, three ticked
            // rows, one of them already live, give a list of two.
            List<MTGProgressLiveSignDTO> selected = SignHolderList.Where(x => x.SelectedRow && x.attend_type == (int)ATTEND_TYPE.ATTEND_NO).ToList();
            // With nothing selected the method returns before any prompt. Declining the
            // network-data prompt also stops it and leaves that data in place.
            if (selected.Count == 0 || !confirmDelNetData())
            {
                return;
            }
            // 服务按各行的出席方式更新
            selected.ForEach(x => x.attend_type = (int)ATTEND_TYPE.LIVE);
            // The full SignHolderList is passed, not just the selection; the qualifying rows
            // already carry LIVE from the line above.
            _service.batchUpdateSignHolderAttendTypeToLive(SignHolderList);
            // The reload replaces the in-memory edits with the stored values.
            loadHolders();
        }

        /// <summary>
        /// 保存选中行的出席方式、出席股数
        /// </summary>
        private void saveHolderEvent(DataGrid dg)
        {
            MTGProgressLiveSignDTO dto = dg.SelectedItem as MTGProgressLiveSignDTO;
            if (dto == null)
            {
                return;
            }
            // The edited count is normalized by FrameCntCharConversion, with null treated as an
            // empty string. The same converted text goes to the change check below.
            string sAttendCnt = Utility.FrameCntCharConversion(dto.attend_cnt ?? "");
            decimal attendCnt;
            // Accepts only a whole number from 1 up to holding_cnt. With 1000 shares held, "0",
            // "12.5" and "1200" fail, while "1000" passes.
            if (!decimal.TryParse(sAttendCnt, out attendCnt) || attendCnt <= 0 || attendCnt != decimal.Truncate(attendCnt) || attendCnt > dto.holding_cnt)
            {
                Utility.ShowMessage("出席股数须为不超过持股数的正整数！");
                // The reload throws away the rejected edit in the grid.
                loadHolders();
                return;
            }
            // Each check compares the row with the stored data, and a result of 0 is taken as a
            // change. If neither changed, the save ends without any prompt.
            bool typeChanged = _service.checkAttendTypeChangeStatus(dto.holder_name, dto.certificate_id, dto.a_b_distinguish_hid, dto.attend_type.ToString()) == 0;
            bool cntChanged = _service.checkAttendCntChangeStatus(dto.holder_name, dto.certificate_id, dto.a_b_distinguish_hid, sAttendCnt) == 0;
            if (!typeChanged && !cntChanged)
            {
                return;
            }
            // 取消出席或修改出席股数时，已录入的表决票作废
            bool delVote = (cntChanged || dto.attend_type == (int)ATTEND_TYPE.ATTEND_NO)
                && _service.getCollectionStatus(dto.holder_name, dto.certificate_id, dto.a_b_distinguish_hid);
            // && binds before ||, so the save stops when the network-data prompt is declined, or
            // when ballots would be removed and the answer is not Yes. The network-data prompt
            // comes first, so its deletion has already happened if the ballot prompt is then
            // declined.
            if (!confirmDelNetData() || delVote && Utility.ShowMessage(DEL_VOTE_CONFIRM, MessageBoxButton.YesNo) != MessageBoxResult.Yes)
            {
                loadHolders();
                return;
            }
            // Type and count are saved independently, so one save may do both. With delVote, the
            // ballot-removing variant runs after the plain type update.
            if (typeChanged)
            {
                _service.updateSignHolderAttendType(dg);
                if (delVote)
                {
                    _service.updateSignHolderAttendTypeAndDelVoteInfo(dg);
                }
            }
            // A changed count uses the ballot-removing update only when delVote holds, and the
            // plain count update otherwise.
            if (cntChanged && delVote)
            {
                _service.updateHolderAttendCntAndDelVoteInfo(dg);
            }
            else if (cntChanged)
            {
                _service.updateHolderAttendCnt(dg);
            }
            loadHolders();
        }

        /// <summary>
        /// 选中行设为/取消集合类账户
        /// </summary>
        private void collectionEvent(DataGrid dg)
        {
            MTGProgressLiveSignDTO dto = dg.SelectedItem as MTGProgressLiveSignDTO;
            if (dto == null)
            {
                return;
            }
            // When getCollectionStatus returns true, the user must answer Yes to the ballot
            // warning before the flag changes.
            if (_service.getCollectionStatus(dto.holder_name, dto.certificate_id, dto.a_b_distinguish_hid)
                && Utility.ShowMessage(DEL_VOTE_CONFIRM, MessageBoxButton.YesNo) != MessageBoxResult.Yes)
            {
                return;
            }
            // Passes the opposite of the current flag: 0 when the row is a collection account now,
            // 1 when it is not.
            _service.UpdateCollectionStatus(dto.holder_name, dto.certificate_id, dto.a_b_distinguish_hid, dto.if_collection_account ? 0 : 1);
            loadHolders();
        }

        /// <summary>
        /// 删除选中的签到股东
        /// </summary>
        private void deleteHolderEvent(DataGrid dg)
        {
            MTGProgressLiveSignDTO dto = dg.SelectedItem as MTGProgressLiveSignDTO;
            if (dto == null)
            {
                return;
            }
            // A status of 1 asks Q0018 first. Declining it returns before the network-data prompt,
            // so that data stays untouched.
            if (DeleteAttendService.checkDelHolderStatus(dto.holder_name, dto.certificate_id, dto.a_b_distinguish_hid) == 1
                && Utility.ShowMessage(MessageInfo.getMessageInfo("Q0018"), MessageBoxButton.OKCancel) != MessageBoxResult.OK)
            {
                return;
            }
            if (!confirmDelNetData())
            {
                return;
            }
            // deleteSignHolderInfo receives the grid and the list field, and loadHolders then
            // refreshes both the list and the totals.
            _service.deleteSignHolderInfo(dg, ref _signHolderList);
            loadHolders();
        }

        /// <summary>
        /// 委托出席股东的委托人维护
        /// </summary>
        private void addMandataryEvent(DataGrid dg)
        {
            MTGProgressLiveSignDTO dto = dg.SelectedItem as MTGProgressLiveSignDTO;
            // Only rows attending by proxy can have a mandatary; other attendance types, or no
            // selection, do nothing.
            if (dto == null || dto.attend_type != (int)ATTEND_TYPE.ENTRUST)
            {
                return;
            }
            AddMandatary win = new AddMandatary();
            AddMandataryDTO param = new AddMandataryDTO();
            param.meeting_id = Context.currentMeetingID;
            param.holder_name = dto.holder_name;
            param.certificate_id = dto.certificate_id;
            // The hidden A/B marker is converted to decimal for the dialog's DTO.
            param.a_b_distinguish = Convert.ToDecimal(dto.a_b_distinguish_hid);
            ((AddMandataryViewModel)win.DataContext).Initializing(param);
            // Nothing on this screen is reloaded after the mandatary dialog closes.
            showDialog(win);
        }

        /// <summary>
        /// 已导入网络投票数据时，确认后删除
        /// </summary>
        private bool confirmDelNetData()
        {
            // With no network data, returns true without a prompt. No returns false and deletes
            // nothing; Yes deletes the data and returns true. Callers continue only on true.
            if (!_service.getNetDatasExist())
            {
                return true;
            }
            if (Utility.ShowMessage(MessageInfo.getMessageInfo("Q0033"), MessageBoxButton.YesNo) != MessageBoxResult.Yes)
            {
                return false;
            }
            _service.delNetData();
            return true;
        }

        #endregion

        #region 董监高、律师

        private void loadDirectors()
        {
            // The list field is filled by ref, so its change is raised here. DirectorsInfo
            // notifies through its setter and shows the attending count between the label and the
            // unit.
            _service.loadDirectorsList(ref _directorsList);
            RaisePropertyChanged("DirectorsList");
            DirectorsInfo = "出席董监高：" + _service.loadAttendDirectorsCount() + "人";
        }

        private void loadLawyers()
        {
            _service.loadLawyersList(ref _lawyersList);
            RaisePropertyChanged("LawyersList");
            LawyersInfo = "出席律师：" + _service.loadAttendLawyersCount() + "人";
        }

        /// <summary>
        /// 保存选中董监高的出席状态
        /// </summary>
        private void saveDirectorEvent(DataGrid dg)
        {
            MTGProgressLiveSignDTO dto = dg.SelectedItem as MTGProgressLiveSignDTO;
            if (dto == null)
            {
                return;
            }
            // Saves the status held by the grid's selected row, keyed by directors_id, then
            // reloads the list and the count.
            _service.updateDirectorAttendStatus(dto.directors_id, dto.attend_status);
            loadDirectors();
        }

        private void setAllLiveToDirectorsEvent()
        {
            // A single service call sets the live status, and the reload shows the result and the
            // updated count.
            _service.setDirectorAttendStatusToLive();
            loadDirectors();
        }

        /// <summary>
        /// 缺席董监高的未出席原因
        /// </summary>
        private void nonAttendanceReasonEvent(DataGrid dg)
        {
            MTGProgressLiveSignDTO dto = dg.SelectedItem as MTGProgressLiveSignDTO;
            // Proceeds only when the row's AbsentReasonVisibilityStatus is exactly the string
            // "Visible"; any other value, or no selection, does nothing.
            if (dto == null || dto.AbsentReasonVisibilityStatus != "Visible")
            {
                return;
            }
            NonAttendanceReason win = new NonAttendanceReason();
            NonAttendanceReasonDTO param = new NonAttendanceReasonDTO();
            param.meeting_id = Context.currentMeetingID;
            param.directors_id = dto.directors_id;
            ((NonAttendanceReasonViewModel)win.DataContext).Initializing(param);
            showDialog(win);
        }

        private void addLawyerEvent()
        {
            // The lawyer dialog opens without any initialization, and the lawyer list and count
            // reload after it closes.
            showDialog(new ManualAddlawyers());
            loadLawyers();
        }

        private void deleteLawyerEvent(DataGrid dg)
        {
            if (dg.SelectedItem == null)
            {
                return;
            }
            // The service receives the grid and the list field, and loadLawyers then refreshes
            // both the list and the count.
            _service.deleteAttendLawyerInfo(dg, ref _lawyersList);
            loadLawyers();
        }

        #endregion

        /// <summary>
        /// 签到表、董监高签到表、表决票（空白或选中股东）预览打印
        /// </summary>
        private void openPreview(REPORT_PREVIEW_TYPE type, object udata)
        {
            m_Logger.Info("现场签到 预览 " + type);
            // udata is null for whole-table previews and is the selected holder row for a single
            // vote table.
            PreviewTable win = new PreviewTable(type, udata);
            showDialog(win);
        }

        /// <summary>
        /// 批量打印表决票到默认打印机："1" 空白表决票，否则勾选的出席股东的表决票
        /// </summary>
        private void batchPrintTicketsEvent(string blank)
        {
            // Only the exact string "1" selects blank tickets; any other value, null included,
            // prints tickets for ticked holders.
            bool blDoFlg = blank == "1";
            // 表决票的出席股数印的是holding_cnt，这里传出席股数
            List<ComGetPrintInfoDTO> holders = SignHolderList.Where(x => x.SelectedRow && x.attend_type != (int)ATTEND_TYPE.ATTEND_NO)
                .Select(x => new ComGetPrintInfoDTO { SelectedRow = true, holder_name = x.holder_name, certificate_id = x.certificate_id,
                    a_b_distinguish = x.a_b_distinguish_hid, min_security_account = x.min_security_account, holding_cnt = x.attend_cnt }).ToList();
            // In holder mode with no ticked attending rows, the method returns silently. Blank
            // mode opens the dialog even when the list is empty, and still passes any rows that
            // were ticked.
            if (!blDoFlg && holders.Count == 0)
            {
                return;
            }
            m_Logger.Info("现场签到 批量打印表决票 " + holders.Count);
            // The default printer's name comes from a new PrinterSettings. Motion and vote data
            // are fetched at click time and passed in together with the mode flag and the holders.
            PrintBlankVoteTickets win = new PrintBlankVoteTickets();
            ((PrintBlankVoteTicketsViewModel)win.DataContext).Initializing(new System.Drawing.Printing.PrinterSettings().PrinterName,
                ComGetPrintInfoServices.getMutexMotionInfo(), ComGetPrintInfoServices.getVoteDataList(), blDoFlg, holders);
            showDialog(win);
        }

        /// <summary>
        /// 会议开场白
        /// </summary>
        private void viewMeetingStartWordsEvent()
        {
            LookOpenWord win = new LookOpenWord();
            ((LookOpenWordViewModel)win.DataContext).Initializing();
            showDialog(win);
        }

        /// <summary>
        /// 下一步：现场表决
        /// </summary>
        private void nextEvent()
        {
            new ComProcessServices().updateMeetingProcess(Context.currentMeetingID, MEETING_PROCESS.VOTE_INPUT, true);
            // The stage is saved first and then published as a decimal (enum to int to decimal)
            // for subscribers; only after that is the vote-input view requested.
            EventAggregator.GetEvent<NowProgressChangedEvent>().Publish((decimal)(int)MEETING_PROCESS.VOTE_INPUT);
            RegionManager.RequestNavigate("MTGProgressViewRegion", "MTGProgressVoteInput");
        }

        private static void showDialog(Window win)
        {
            // Owner is the active window, or null if none is active. ShowDialog blocks, which is
            // why callers can reload right after this returns.
            win.Owner = Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive);
            win.ShowDialog();
        }
    }
}
