/*
 * Drives the page that lists holders already pre-registered for the current meeting. It keeps the
 * holder list and the A/B share totals in two collections, which the service fills through their
 * backing fields. The constructor wires the commands and loads both collections, and each action
 * that changes data reloads what it touched; a blank search brings back the full load. Deleting
 * may first ask for confirmation when network vote data exists, and once no holder remains the
 * region goes back to the not-yet-registered page. Skipping records the live sign-in step and
 * moves the main content to the progress screens.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Prism.Commands;
using SolnoLor.Business.Common;
using SolnoLor.Business.Common.Services;
using SolnoLor.Business.DTO.Dialogs;
using SolnoLor.Business.DTO.MTGInfo;
using SolnoLor.Business.Services.MTGInfo;
using SolnoLor.Business.ViewModels.Dialogs;
using SolnoLor.Business.Views.Dialogs;
using static SolnoLor.Business.Common.Constant;

namespace SolnoLor.Business.ViewModels.MTGInfo
{
    /// <summary>
    /// Screen shown once holders are pre-registered: their list with search and delete, the A/B
    /// totals, adding holders through the holder-picker dialog, the non-minority holders dialog,
    /// and skipping to the live sign-in.
    /// </summary>
    public class MTGInfoAttendRegisterFinishViewModel : ViewModelBase
    {
        /// <summary>
        /// Service supplied through the constructor, which handles list loads, searches and
        /// deletes.
        /// </summary>
        private MTGInfoAttendRegisterFinishService _service;

        private ObservableCollection<MTGInfoAttendRegisterFinishDTO> _preAttendList;

        private ObservableCollection<MTGInfoAttendRegisterFinishDTO> _sharesTotalList;

        /// <summary>
        /// 预出席股东列表
        /// </summary>
        public ObservableCollection<MTGInfoAttendRegisterFinishDTO> PreAttendList
        {
            get { return _preAttendList; }
            set { SetProperty(ref _preAttendList, value); }
        }

        /// <summary>
        /// 合计部（A/B股）
        /// </summary>
        public ObservableCollection<MTGInfoAttendRegisterFinishDTO> SharesTotalList
        {
            get { return _sharesTotalList; }
            set { SetProperty(ref _sharesTotalList, value); }
        }

        /// 检索
        public DelegateCommand<string> TextBoxSearchButtonCmd { get; private set; }

        /// 删除行
        public DelegateCommand<DataGrid> DeleteHolderCmd { get; private set; }

        /// 添加参会股东
        public DelegateCommand RegisterCommand { get; private set; }

        /// 设置非中小股东
        public DelegateCommand NonMinShareCommand { get; private set; }

        /// 跳过现场签到
        public DelegateCommand PassCommand { get; private set; }

        public MTGInfoAttendRegisterFinishViewModel(MTGInfoAttendRegisterFinishService service)
        {
            _service = service;
            TextBoxSearchButtonCmd = new DelegateCommand<string>(search);
            DeleteHolderCmd = new DelegateCommand<DataGrid>(deleteHolder);
            RegisterCommand = new DelegateCommand(register);
            NonMinShareCommand = new DelegateCommand(nonMinShare);
            PassCommand = new DelegateCommand(pass);

            load();
        }

        /// <summary>
        /// 预出席股东列表和合计部的加载
        /// </summary>
        private void load()
        {
            // The fields are passed by ref, so the setters and their change notices are bypassed;
            // the two RaisePropertyChanged calls below are what refresh the bindings.
            _service.loadPreAttendList(ref _preAttendList);
            _service.loadSharesTotalInfo(ref _sharesTotalList);
            RaisePropertyChanged("PreAttendList");
            RaisePropertyChanged("SharesTotalList");
        }

        /// <summary>
        /// 检索（空白时恢复全部）
        /// </summary>
        private void search(string text)
        {
            // Null, empty or all-space text counts as no search, and load() restores the full list
            // and the totals. Otherwise only the list is replaced and the totals keep their
            // previous values.
            if (string.IsNullOrEmpty(text) || text.Trim().Length == 0)
            {
                load();
                return;
            }
            _service.searchPreAttendHoldersList(ref _preAttendList, text.Trim());
            RaisePropertyChanged("PreAttendList");
        }

        /// <summary>
        /// 删除选中的预出席股东（网络投票数据一并删除，需确认）
        /// </summary>
        private void deleteHolder(DataGrid dgList)
        {
            if (dgList.SelectedItem == null) return;
            // The prompt appears only when network vote data exists; with none, the delete
            // proceeds without asking. Any answer other than OK cancels the delete.
            if (_service.getNetDatasExist()
                && VOUI.Controls.MessageBoxResult.OK != Utility.ShowMessage(MessageInfo.getMessageInfo("Q0034"), VOUI.Controls.MessageBoxButton.OKCancel))
            {
                return;
            }
            _service.deleteAttendHolderInfo(dgList, ref _preAttendList);
            // Totals are reloaded because the removed holder's shares no longer count in the A/B
            // sums.
            _service.loadSharesTotalInfo(ref _sharesTotalList);
            RaisePropertyChanged("SharesTotalList");

            // 最后一人删除后回到未添加页面
            if (!new MTGInfoContainerService().hasImplicationHolder(Context.currentMeetingID))
            {
                RegionManager.RequestNavigate("MTGInfoViewRegion", "MTGInfoAttendRegisterNot");
            }
        }

        /// <summary>
        /// 添加参会股东
        /// </summary>
        private void register()
        {
            ChoiceHolder win = new ChoiceHolder();
            ChoiceHolderDTO dto = new ChoiceHolderDTO();
            dto.meeting_id = Context.currentMeetingID;
            ((ChoiceHolderViewModel)win.DataContext).Initializing(dto, SELECT_HOLDER_FROM.Attend_holder_finish);
            // Owner is the window that is active at the moment, or null when none is. ShowDialog
            // blocks, so load() runs only after the picker closes and picks up what it added.
            win.Owner = Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive);
            win.ShowDialog();
            load();
        }

        /// <summary>
        /// 设置非中小股东
        /// </summary>
        private void nonMinShare()
        {
            NonMinShareMaintain win = new NonMinShareMaintain();
            win.Owner = Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive);
            // Nothing on this page is reloaded after this dialog closes.
            win.ShowDialog();
        }

        /// <summary>
        /// 跳过---现场签到
        /// </summary>
        private void pass()
        {
            ComProcessServices comProcessService = new ComProcessServices();
            // The meeting's process is set to the live sign-in step before navigating. The
            // progress container goes into ContentRegion first, and the live sign-in view is then
            // requested for MTGProgressViewRegion.
            comProcessService.updateMeetingProcess(Context.currentMeetingID, MEETING_PROCESS.LIVE_SIGN, true);
            RegionManager.RequestNavigate("ContentRegion", "MTGProgressContainer");
            RegionManager.RequestNavigate("MTGProgressViewRegion", "MTGProgressLiveSign");
        }
    }
}
