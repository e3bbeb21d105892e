/*
 * Drives the roster import page, where up to three files are picked for A shares, B shares and a
 * credit roster and then imported together. Each pick stores its path and sets ButtonEnabled from
 * whether an A or B path is set, and the credit pick also counts its own path. The credit file can
 * be picked only after A or B. Import asks for overwrite confirmation, captures the active window
 * and runs the import on a BackgroundWorker behind a wait dialog. It then checks errorFlg and the
 * merged row count before navigating to the after-import page. errorFlg and window are the state
 * shared between Import and the worker handlers.
 */
using log4net;
using Prism.Commands;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using VOCore.Services;
using SolnoLor.Business.Common;
using SolnoLor.Business.Common.ComWaitting;
using SolnoLor.Business.Common.Services;
using SolnoLor.Business.Converters.Framework;
using SolnoLor.Business.DAO.MTGInfo;
using SolnoLor.Business.Entity.SingleTable;
using SolnoLor.Business.Services.MTGInfo;
using VOUI.Controls;

namespace SolnoLor.Business.ViewModels.MTGInfo
{
    public class MTGInfoRosterImportViewModel : ViewModelBase
    {
        /// 【变量】发生错误标示
        private int errorFlg;

        /// 【变量】初始Window 
        private Window window;

        #region 私有变量

        /// FileA路径
        private string _FileAPath;

        /// FileB路径
        private string _FileBPath;

        /// FileC路径
        private string _FileCPath;

        /// Button可用性状态
        private bool _ButtonEnabled;

        /// A股上传按钮可用性状态
        private string _btnAEnabled;

        /// B股上传按钮可用性状态
        private string _btnBEnabled;

        /// 默认显示等待窗口联动属性
        private bool _isBusy;

        /// 默认显示默认状态联动属性
        private bool _isNotBusy;

        /// 默认显示等待窗口Text联动属性
        private string _isBusyText;

        /// 对话框服务
        private VOCore.Services.IDialogService _ds;

        /// 导入服务
        private VOCore.Services.ImportService _im;

        #endregion

        #region 公共属性

        /// 选择文件按钮方法
        public DelegateCommand FileACommand { get; private set; }

        /// 选择文件按钮方法
        public DelegateCommand FileBCommand { get; private set; }

        /// 选择文件按钮方法
        public DelegateCommand FileCCommand { get; private set; }

        /// 导入按钮方法
        public DelegateCommand ImportFile { get; private set; }

        /// FileA属性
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

        /// FileBPath属性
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

        /// FileCPath属性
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

        /// Button可用性属性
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

        /// A股上传按钮可用性属性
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

        /// B股上传按钮可用性属性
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

        /// 默认显示等待窗口联动属性
        public bool isBusy
        {
            get
            {
                return _isBusy;
            }
            set
            {
                SetProperty(ref _isBusy, value);
            }
        }

        /// 默认显示默认状态联动属性
        public bool isNotBusy
        {
            get
            {
                return _isNotBusy;
            }
            set
            {
                SetProperty(ref _isNotBusy, value);
            }
        }

        /// 默认显示等待窗口Text联动属性
        public string isBusyText
        {
            get
            {
                return _isBusyText;
            }
            set
            {
                SetProperty(ref _isBusyText, value);
            }
        }

        #endregion

        #region 私有成员

        /// <summary>
        /// Created once per view model. The service runs the import on the worker thread, and the
        /// DAO counts merged rows afterwards on the UI thread.
        /// </summary>
        private MTGInfoComImportService comService = new MTGInfoComImportService();
        private MTGInfoRosterImportService service = new MTGInfoRosterImportService();
        private MTGInfoRosterImportDAO dao = new MTGInfoRosterImportDAO();

        #endregion

        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        public MTGInfoRosterImportViewModel(VOCore.Services.IDialogService ds, VOCore.Services.ImportService im)
        {
            _ds = ds;
            _im = im;
            ButtonEnabled = false;
            isNotBusy = true;
            isBusy = false;

            // 显示上传按钮方法
            comService.getShareholderAorB(ref this._btnAEnabled, ref this._btnBEnabled);

            // btnAEnabled and btnBEnabled were just written by ref into their backing fields,
            // bypassing SetProperty, so no change notification is raised for them.
            FileACommand = new DelegateCommand(this.FileA);
            FileBCommand = new DelegateCommand(this.FileB);
            FileCCommand = new DelegateCommand(this.FileC);
            ImportFile = new DelegateCommand(this.Import);

            // Lets other code replace the wait text while an import runs. The handler only assigns
            // isBusyText.
            EventAggregator.GetEvent<ImportLoadTextDisplayEvent>().Subscribe(TextDisPlay);
        }

        #endregion

        #region 公共方法

        /// <summary>
        /// A股文件读取
        /// </summary>
        void FileA()
        {
            m_Logger.Info("A股上传名册按钮 Check 开始");

            // 提示【名册(A股).dbf】数据
            string outPath = this._ds.ExecuteSingleFileDialog(null, "所有文件|*.*|DBF文件|*.dbf");
            FileAPath = outPath;

            // Cancelling or clearing the A pick also drops the credit path, even when B is still
            // set.
            if (string.IsNullOrEmpty(FileAPath))
            {
                FileCPath = string.Empty;
            }

            // The import button stays enabled while either share roster is chosen. For example, A
            // empty and B set still leaves it enabled.
            if (!string.IsNullOrEmpty(FileAPath))
            {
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
        /// B股文件读取
        /// </summary>
        void FileB()
        {
            m_Logger.Info("B股上传名册按钮 Check 开始");

            // 提示【名册(B股).dbf】数据
            string outPath = this._ds.ExecuteSingleFileDialog(null, "所有文件|*.*|DBF文件|*.dbf");
            FileBPath = outPath;
            
            // Mirrors the A pick but leaves the credit path alone. Clearing B while A is empty
            // disables import even if a credit path remains.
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
        /// 信用文件读取
        /// </summary>
        void FileC()
        {
            // The credit roster is taken only together with a share roster. With both A and B
            // empty, the pick stops at message I0042 and the dialog never opens.
            if (string.IsNullOrEmpty(FileAPath) && string.IsNullOrEmpty(FileBPath))
            {
                Utility.ShowMessage(MessageInfo.getMessageInfo("I0042"));
                return;
            }

            m_Logger.Info("信用名册上传名册按钮 Check 开始");

            // 提示【名册(信用).dbf】数据
            string outPath = this._ds.ExecuteSingleFileDialog(null, "所有文件|*.*|DBF文件|*.dbf");
            FileCPath = outPath;
            
            // After the guard above, A or B is still set, so this pick leaves the import button
            // enabled whether or not a credit file was chosen.
            if (!string.IsNullOrEmpty(FileCPath))
            {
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

            m_Logger.Info("信用股上传名册按钮 Check 结束");
        }

        /// <summary>
        /// 导入文件
        /// </summary>
        void Import()
        {
            m_Logger.Info("点击导入后执行导入处理 开始");

            // DataProcessingEvent true is published before the confirm prompt; declining at
            // Q0010 publishes false again, as after the wait dialog.
            EventAggregator.GetEvent<DataProcessingEvent>().Publish(true);

            // The busy state is shown before the confirmation, so the page is locked during the
            // question. RaisePropertyChanged repeats the notification even when SetProperty saw no
            // change.
            this.isBusyText = "名册文件正在导入中,请稍后..";
            this.isBusy = true;
            this.isNotBusy = false;
            this.RaisePropertyChanged("isBusy");
            this.RaisePropertyChanged("isNotBusy");

            // 提示名册已存在重新覆盖
            VOUI.Controls.MessageBoxResult result = Utility.ShowMessage(MessageInfo.getMessageInfo("Q0010"), VOUI.Controls.MessageBoxButton.YesNo);
            // No or Cancel restores the busy state and the processing flag and returns without
            // importing. Any other answer goes on to the import.
            if (result.Equals(VOUI.Controls.MessageBoxResult.No) || result.Equals(VOUI.Controls.MessageBoxResult.Cancel))
            {
                this.isBusy = false;
                this.isNotBusy = true;
                this.RaisePropertyChanged("isBusy");
                this.RaisePropertyChanged("isNotBusy");
                EventAggregator.GetEvent<DataProcessingEvent>().Publish(false);
                return;
            }

            // 取得正在执行的window 取得正在处理的窗体
            // 解决：Dispatcher.Invoke()方法出错问题
            this.window = Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive);

            // 启动后台执行线程
            var work = new BackgroundWorker
            {
                // 线程是否报告进度
                WorkerReportsProgress = false,
                // 线程是否支持取消操作
                WorkerSupportsCancellation = true,
            };
            // DoWork runs on a thread-pool thread. RunWorkerCompleted is raised through the
            // synchronization context captured by RunWorkerAsync, which is the UI thread because
            // Import runs from a command.
            work.DoWork += new DoWorkEventHandler(backWork_DoWork);
            work.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backWork_RunWorkerCompleted);
            work.RunWorkerAsync();
            WaittingDlgHelper.ShowWaitDialog(this.window, "名册导入中..", "", "", 5, 320, 0, 18);

            // The processing flag is cleared on every outcome of the worker, before errorFlg is
            // checked.
            EventAggregator.GetEvent<DataProcessingEvent>().Publish(false);

            // errorFlg is set on every run: through ref by the import service (0 once the import
            // commits), or to 1 by the completed handler when the service throws.
            if (errorFlg != 0)
            {
                this.isBusy = false;
                this.isNotBusy = true;
                this.RaisePropertyChanged("isBusy");
                this.RaisePropertyChanged("isNotBusy");
                return;
            }

            // A null result and an empty list are both treated as no import result for
            // Context.currentMeetingID. The page stays put with the busy state removed, and only a
            // non-empty count navigates.
            var count = dao.getMergeInfoDataCount(Context.currentMeetingID);
            if (count == null)
            {
                this.isBusy = false;
                this.isNotBusy = true;
                this.RaisePropertyChanged("isBusy");
                this.RaisePropertyChanged("isNotBusy");
                return;
            }

            if (count.Count == 0)
            {
                this.isBusy = false;
                this.isNotBusy = true;
                this.RaisePropertyChanged("isBusy");
                this.RaisePropertyChanged("isNotBusy");
                return;
            }

            m_Logger.Info("点击导入后执行导入处理 结束");
            // 导入良好时跳转【再次上传画面】
            this.RegionManager.RequestNavigate("MTGInfoViewRegion", "MTGInfoAfterImport");
        }

        /// <summary>
        /// 后台处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void backWork_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on the worker thread. The three paths, the import service and the captured
            // window go to ImportFile, which writes errorFlg back by ref. Empty paths are passed
            // as they are.
            service.ImportFile(FileAPath, FileBPath, FileCPath, this._im, ref errorFlg, this.window);
        }

        /// <summary>
        /// 关闭等待窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void backWork_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs once the worker finishes, including when DoWork throws. Closing the dialog is
            // what lets Import continue; a thrown import counts as failed and is reported.
            WaittingDlgHelper.CloseWaitDialog(this.window);
            if (e.Error != null)
            {
                errorFlg = 1;
                Utility.ShowMessage(MessageInfo.getMessageInfo("E0010"));
            }
        }
        
        public void TextDisPlay(string text)
        {
            // Runs on the publisher's thread, because the subscription uses Prism's default thread
            // option.
            this.isBusyText = text;
        }

        #endregion
    }
}
