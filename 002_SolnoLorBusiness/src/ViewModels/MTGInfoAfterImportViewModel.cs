/*
 * Backs the page shown after a roster import. On construction a single service call writes the
 * holder list, the holder count text and whether the credit roster button is enabled. A search
 * narrows only the list and the count, and an empty search reloads the initial state. The
 * re-import dialog is followed by the same reload, so the page then shows the new roster. Moving
 * on records the motion-information step for the current meeting and then navigates the same
 * region to the motions page.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Prism.Commands;
using SolnoLor.Business.Common;
using SolnoLor.Business.Common.Services;
using SolnoLor.Business.DTO.MTGInfo;
using SolnoLor.Business.Services.MTGInfo;
using SolnoLor.Business.ViewModels.Dialogs;
using SolnoLor.Business.Views.Dialogs;
using static SolnoLor.Business.Common.Constant;

namespace SolnoLor.Business.ViewModels
{
    /// <summary>
    /// View model of the imported roster page: the 100 largest holders, a search, the holder
    /// count, the credit roster and re-import dialogs, and the step on to the motions page.
    /// </summary>
    public class MTGInfoAfterImportViewModel : ViewModelBase
    {
        #region 私有变量

        /// <summary>
        /// Created here rather than injected, so each instance of this view model has its own
        /// service.
        /// </summary>
        private MTGInfoAfterImportService service = new MTGInfoAfterImportService();

        private ObservableCollection<MTGInfoAfterImportDTO> _Contacts;

        private string _HolderCount;

        private bool _ViewEnabled;

        #endregion

        #region 公共属性

        /// 股东信息一览
        public ObservableCollection<MTGInfoAfterImportDTO> Contacts
        {
            get { return _Contacts; }
            set { SetProperty(ref _Contacts, value); }
        }

        /// 股东数据条数
        public string HolderCount
        {
            get { return _HolderCount; }
            set { SetProperty(ref _HolderCount, value); }
        }

        /// 信用名册按钮可用性（已导入信用名册时）
        public bool ViewEnabled
        {
            get { return _ViewEnabled; }
            set { SetProperty(ref _ViewEnabled, value); }
        }

        /// 检索
        public DelegateCommand<string> TextBoxSearchButtonCmd { get; private set; }

        /// 查看信用名册
        public DelegateCommand LookCreditCmd { get; private set; }

        /// 重新导入名册
        public DelegateCommand AgainImportCmd { get; private set; }

        /// 下一步
        public DelegateCommand NextCmd { get; private set; }

        #endregion

        /// <summary>
        /// 构造函数
        /// </summary>
        public MTGInfoAfterImportViewModel()
        {
            TextBoxSearchButtonCmd = new DelegateCommand<string>(search);
            LookCreditCmd = new DelegateCommand(lookCredit);
            AgainImportCmd = new DelegateCommand(againImport);
            NextCmd = new DelegateCommand(next);

            // Runs at construction, so the page has data before the bindings first read it.
            setImportInfo();
        }

        /// <summary>
        /// 初期数据展示
        /// </summary>
        private void setImportInfo()
        {
            // The service fills the backing fields by ref, so the bindings are raised here.
            service.setImportInfoData(ref _HolderCount, ref _Contacts, ref _ViewEnabled);
            RaisePropertyChanged("Contacts");
            RaisePropertyChanged("HolderCount");
            RaisePropertyChanged("ViewEnabled");
        }

        /// <summary>
        /// 检索（空白时恢复初期一览）
        /// </summary>
        private void search(string text)
        {
            // The raw text is logged before trimming, blank input included.
            m_Logger.Info(string.Format("导入名册检索 条件为：{0}", text));
            // Blank or whitespace text restores all three values through setImportInfo. A real
            // search refreshes only the list and the count, so ViewEnabled keeps its value.
            if (string.IsNullOrEmpty(text) || text.Trim().Length == 0)
            {
                setImportInfo();
                return;
            }
            service.getSearchData(text.Trim(), ref _HolderCount, ref _Contacts);
            RaisePropertyChanged("Contacts");
            RaisePropertyChanged("HolderCount");
        }

        /// <summary>
        /// 查看信用名册
        /// </summary>
        private void lookCredit()
        {
            LookCreditRoster win = new LookCreditRoster();
            ((LookCreditRosterViewModel)win.DataContext).Initializing();
            win.Owner = Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive);
            // ShowDialog blocks until the viewer closes, and nothing is reloaded afterwards.
            win.ShowDialog();
        }

        /// <summary>
        /// 重新导入名册，关闭后刷新一览
        /// </summary>
        private void againImport()
        {
            AgainImportRoster win = new AgainImportRoster();
            ((AgainImportRosterViewModel)win.DataContext).Initializing();
            win.Owner = Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive);
            win.ShowDialog();
            // Runs only after the modal dialog closes, so a new import replaces the list, the
            // count and the button state.
            setImportInfo();
        }

        /// <summary>
        /// 下一步：记录议案信息进度，跳转议案信息画面
        /// </summary>
        private void next()
        {
            m_Logger.Info("导入名册 下一步 开始");
            ComProcessServices comProcessService = new ComProcessServices();
            // Progress is written before navigating, so the meeting is already recorded at the
            // motion-information step when the page changes.
            comProcessService.updateMeetingProcess(Context.currentMeetingID, MEETING_PROCESS.MOTION_INFO, true);
            RegionManager.RequestNavigate("MTGInfoViewRegion", "MTGInfoMotionInfo");
            m_Logger.Info("导入名册 下一步 结束");
        }
    }
}
