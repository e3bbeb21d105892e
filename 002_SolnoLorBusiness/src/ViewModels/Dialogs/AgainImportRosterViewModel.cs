/*
 * Runs a dialog where the user picks up to three roster files (A, B and credit) and then imports
 * them on a background worker. Each pick command stores a path and recomputes ButtonEnabled.
 * Import sets the busy flags and, when an A or B file is set, asks for confirmation and moves the
 * current meeting's process to the roster-import step. It then starts the worker and shows a wait
 * dialog on the active window. The worker hands the three paths, the import service and the
 * errorFlg field to the roster service; on completion the wait dialog is closed and an exception
 * sets errorFlg to 1. Import then either returns to idle on error or closes the dialog and reports
 * success.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Prism.Commands;
using VOCore.Services;
using SolnoLor.Business.Common;
using SolnoLor.Business.Common.Services;
using SolnoLor.Business.Converters.Framework;
using SolnoLor.Business.Services.MTGInfo;
using SolnoLor.Business.Common.ComWaitting;
using VOUI.Controls;

namespace SolnoLor.Business.ViewModels.Dialogs
{
    public class AgainImportRosterViewModel : ViewModelBase
    {
        #region 命令
        /// <summary>
        /// 点击文件设置
        /// </summary>
        public DelegateCommand FileACommand { get; private set; }
        public DelegateCommand FileBCommand { get; private set; }
        public DelegateCommand FileCCommand { get; private set; }

        /// <summary>
        /// 点击导入增补名册
        /// </summary>
        public DelegateCommand ImportFile { get; private set; }

        #endregion

        #region 属性

        // 错误变量值，0：正常，1：处理
        private int errorFlg = 0;

        /// <summary>
        /// window
        /// </summary>
        private Window window;
        /// <summary>
        /// A股件路径
        /// </summary>
        private string _FileAPath;
        public string FileAPath
        {
            get
            {
                return _FileAPath;
            }
            set
            {
                SetProperty(ref _FileAPath, value);
            }
        }

        /// <summary>
        /// B股件路径
        /// </summary>
        private string _FileBPath;
        public string FileBPath
        {
            get
            {
                return _FileBPath;
            }
            set
            {
                SetProperty(ref _FileBPath, value);
            }
        }


        /// <summary>
        /// 信用文件路径
        /// </summary>
        private string _FileCPath;
        public string FileCPath
        {
            get
            {
                return _FileCPath;
            }
            set
            {
                SetProperty(ref _FileCPath, value);
            }
        }

        /// <summary>
        /// 导入按钮可用/不可用状态标识，true可用，false不可用
        /// </summary>
        private bool _ButtonEnabled;
        public bool ButtonEnabled
        {
            get
            {
                return _ButtonEnabled;
            }
            set
            {
                SetProperty(ref _ButtonEnabled, value);
            }
        }


        /// <summary>
        /// btnAEnabled and btnBEnabled are strings; the constructor writes their backing fields by
        /// ref through the shareholder query rather than through these setters, so no change
        /// notification is raised for those two values.
        /// </summary>
        private string _btnAEnabled;
        public string btnAEnabled
        {
            get
            {
                return _btnAEnabled;
            }
            set
            {
                SetProperty(ref _btnAEnabled, value);
            }
        }

        private string _btnBEnabled;
        public string btnBEnabled
        {
            get
            {
                return _btnBEnabled;
            }
            set
            {
                SetProperty(ref _btnBEnabled, value);
            }
        }

        /// <summary>
        /// 导入中
        /// </summary>
        private bool _isNotBusy;

        /// <summary>
        /// 正在忙碌中?
        /// </summary>
        public bool isNotBusy
        {
            // Every place in this class that sets isNotBusy also sets isBusy to the opposite
            // value.
            get { return _isNotBusy; }
            set { SetProperty(ref _isNotBusy, value); }
        }

        /// <summary>
        /// 导入中
        /// </summary>
        private bool _isBusy;

        /// <summary>
        /// 正在忙碌中?
        /// </summary>
        public bool isBusy
        {
            get { return _isBusy; }
            set { SetProperty(ref _isBusy, value); }
        }

        /// <summary>
        /// 导入中
        /// </summary>
        private string _isBusyText;

        /// <summary>
        /// 导入中文本
        /// </summary>
        public string isBusyText
        {
            get { return _isBusyText; }
            set { SetProperty(ref _isBusyText, value); }
        }

        //处理中的对话框，点击确认按钮时显示
        private IDialogService _ds;
        //导入服务
        private ImportService _im;

        #endregion
        public void Initializing()
        {
        }

        /// <summary>
        /// comService is used only in the constructor and service only by the background worker;
        /// each view model instance creates its own pair.
        /// </summary>
        MTGInfoComImportService comService = new MTGInfoComImportService();
        MTGInfoRosterImportService service = new MTGInfoRosterImportService();
        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="ds"></param>
        /// <param name="im"></param>
        public AgainImportRosterViewModel(IDialogService ds, ImportService im)
        {
            _ds = ds;
            _im = im;

            // The import command starts disabled and not busy; ButtonEnabled only becomes true
            // after a file pick leaves at least one relevant path non-empty.
            ButtonEnabled = false;
            isNotBusy = true;
            isBusy = false;

            // 股东按钮否
            comService.getShareholderAorB(ref _btnAEnabled, ref _btnBEnabled);

            //点击添加A文件
            FileACommand = new DelegateCommand(FileA);

            //点击添加B文件
            FileBCommand = new DelegateCommand(FileB);

            //点击添加信用文件
            FileCCommand = new DelegateCommand(FileC);

            //点击导入名册文件
            ImportFile = new DelegateCommand(Import);
        }
        #endregion

        /// <summary>
        /// 点击按扭上传文件
        /// </summary>
        private void FileA()
        {
            m_Logger.Info("A股上传名册按钮 Check 开始");

            //点击按扭把文件名加到path上
            string path = _ds.ExecuteSingleFileDialog(null, "所有文件|*.*|DBF文件|*.dbf");
            // Whatever the dialog returns replaces FileAPath, so an empty result clears an earlier
            // A selection.
            FileAPath = path;

            //若文件名不为空则可用按钮
            if (!string.IsNullOrEmpty(FileAPath))
            {
                // Only the A and B paths are checked here, not the credit path. Example: with only
                // a credit file chosen, an A pick that returns empty gives A empty and B empty, so
                // ButtonEnabled becomes false.
                ButtonEnabled = true;
            }
            else if (!string.IsNullOrEmpty(FileBPath))
            {
                ButtonEnabled = true;
            }
            else
            {
                ButtonEnabled = false;
            }

            m_Logger.Info("A股上传名册按钮 Check 结束");
        }

        /// <summary>
        /// 点击按扭上传文件
        /// </summary>
        private void FileB()
        {
            m_Logger.Info("B股上传名册按钮 Check 开始");

            //点击按扭把文件名加到path上
            string path = _ds.ExecuteSingleFileDialog(null, "所有文件|*.*|DBF文件|*.dbf");
            // Mirrors FileA: the B result replaces FileBPath, and the button depends only on the B
            // and A paths.
            FileBPath = path;

            //若文件名不为空则可用按钮
            if (!string.IsNullOrEmpty(FileBPath))
            {
                ButtonEnabled = true;
            }
            else if (!string.IsNullOrEmpty(FileAPath))
            {
                ButtonEnabled = true;
            }
            else
            {
                ButtonEnabled = false;
            }

            m_Logger.Info("B股上传名册按钮 Check 结束");
        }

        /// <summary>
        /// 点击按扭上传文件
        /// </summary>
        private void FileC()
        {
            m_Logger.Info("信用股东上传名册按钮 Check 开始");

            //点击按扭把文件名加到path上
            string path = _ds.ExecuteSingleFileDialog(null, "所有文件|*.*|DBF文件|*.dbf");
            FileCPath = path;

            //若文件名不为空则可用按钮
            if (!string.IsNullOrEmpty(FileCPath))
            {
                // Here any of the three paths being non-empty enables the import button.
                ButtonEnabled = true;
            }
            else if (!string.IsNullOrEmpty(FileBPath) || !string.IsNullOrEmpty(FileAPath))
            {
                ButtonEnabled = true;
            }
            else
            {
                ButtonEnabled = false;
            }

            m_Logger.Info("信用上传名册按钮 Check 结束");
        }

        /// <summary>
        /// 点击导入按钮
        /// </summary>
        private void Import()
        {
            // The busy state is entered before the confirmation prompt, so every path that leaves
            // early must undo isBusy, isNotBusy and the published DataProcessingEvent, as both
            // returns below do.
            isBusyText = "名册文件正在导入中,请稍后..";
            isNotBusy = false;
            isBusy = true;
            RaisePropertyChanged("isBusy");
            RaisePropertyChanged("isNotBusy");
            EventAggregator.GetEvent<DataProcessingEvent>().Publish(true);

            // The prompt and the meeting-process update happen only when an A or B file is chosen;
            // with only a credit file the import starts without asking.
            if (!string.IsNullOrEmpty(FileAPath) || !string.IsNullOrEmpty(FileBPath))
            {
                VOUI.Controls.MessageBoxResult result1 = Utility.ShowMessage(MessageInfo.getMessageInfo("I0008"), VOUI.Controls.MessageBoxButton.OKCancel);

                // Cancel or No leaves the import unstarted and restores the idle state.
                if (result1.Equals(VOUI.Controls.MessageBoxResult.Cancel) || result1.Equals(VOUI.Controls.MessageBoxResult.No))
                {
                    isNotBusy = true;
                    isBusy = false;
                    RaisePropertyChanged("isBusy");
                    RaisePropertyChanged("isNotBusy");
                    EventAggregator.GetEvent<DataProcessingEvent>().Publish(false);
                    return;
                }
                else
                {
                    // On OK the current meeting's process is moved to the roster-import step
                    // before the worker starts reading any file.
                    ComProcessServices serviceProcess = new ComProcessServices();
                    // 更新会议流程
                    serviceProcess.updateMeetingProcess(Context.currentMeetingID, Constant.MEETING_PROCESS.ROSTER_IMPORT, false);
                }
            }

            m_Logger.Info("点击导入后执行导入处理 开始");

            // The window active at this moment is stored so the worker and the completion handler
            // use the same window for the wait dialog; it is null when no window is active.
            window = Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive);

            BackgroundWorker backWork = new BackgroundWorker
            {
                WorkerReportsProgress = false,
                WorkerSupportsCancellation = true
            };
            // Both handlers are attached before RunWorkerAsync so the completion callback is in
            // place before the work can finish.
            backWork.DoWork += backWork_DoWork;
            backWork.RunWorkerCompleted += backWork_RunWorkerCompleted;
            backWork.RunWorkerAsync();

            // 导入中窗体
            WaittingDlgHelper.ShowWaitDialog(window, "名册导入中..", "", "", 5, 320, 0, 18);

            m_Logger.Info("点击导入后执行导入处理 结束");

            // errorFlg is written by the roster service through ref and by the completion handler
            // when DoWork throws; a non-zero value keeps this dialog open and returns it to idle.
            if (errorFlg != 0)
            {
                isNotBusy = true;
                isBusy = false;
                RaisePropertyChanged("isBusy");
                RaisePropertyChanged("isNotBusy");
                EventAggregator.GetEvent<DataProcessingEvent>().Publish(false);
                return;
            }

            // On success the processing event is cleared, this dialog is closed and message I0007
            // is shown.
            EventAggregator.GetEvent<DataProcessingEvent>().Publish(false);
            // 导入完成，关闭状态窗口
            Utility.CloseWin(this);

            // 导入完成对话框
            if (errorFlg == 0)
            {
                Utility.ShowMessage(MessageInfo.getMessageInfo("I0007"));
            }
        }

        /// <summary>
        /// 再次导入名册-执行导入处理
        /// </summary>
        public void backWork_DoWork(object sender, DoWorkEventArgs e)
        {
            // 执行导入
            service.ImportFile(FileAPath, FileBPath, FileCPath, _im, ref errorFlg, window);
        }

        /// <summary>
        /// Runs once the worker finishes, whether ImportFile returned normally or threw; the wait
        /// dialog is closed first in both cases.
        /// </summary>
        public void backWork_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // An exception thrown in DoWork reaches only e.Error; it counts as a failed import and
            // is reported.
            WaittingDlgHelper.CloseWaitDialog(window);
            if (e.Error != null)
            {
                errorFlg = 1;
                Utility.ShowMessage(MessageInfo.getMessageInfo("E0010"));
            }
        }
    }
}
