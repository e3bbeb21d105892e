/*
 * Backs a dialog that collects files for a network vote detail import, lets the user remove them,
 * runs the import off the UI thread and reports the outcome. The chosen files live in two parallel
 * lists: FileUrlList holds full paths for the import, and FileDataInfo holds the rows bound to the
 * grid. NetDetailImportService fills both lists through ref in setChooseFile and later consumes
 * the paths in ImportMain. start turns the import's integer result into a message and resets the
 * button and progress-bar state. Progress and title text arrive through event-aggregator
 * subscriptions and are marshalled onto the UI dispatcher.
 */
namespace SolnoLor.Business.ViewModels.Dialogs
{
    using Business.Common;
    using Business.Common.Services;
    using Business.Converters.Framework;
    using Business.DTO.MTGProgress;
    using Business.Services;
    using Business.Services.Dialogs;
    using Business.ViewModels;
    using log4net;
    using log4net.Config;
    using CommonServiceLocator;
    using Unity;
    using Prism.Commands;
    using Prism.Events;
    using Prism.Regions;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Media.Animation;
    using VOCore.Services;
    using SolnoLor.Business.Converters;

    public class NetDetailImportViewModel : ViewModelBase
    {
        /// <summary>
        /// Holds a visibility name as text; this class only ever sets "Hidden" or "Visible".
        /// </summary>
        private string _ProBarVis;

        public DelegateCommand ChooseFile { get; private set; }

        private IDialogService _ds;

        private ImportService _im;

        /// <summary>
        /// Full paths of the chosen files, passed by ref to setFileUrlList and ImportMain;
        /// deleteEvent matches entries against grid rows by file name alone.
        /// </summary>
        private List<string> FileUrlList;

        public DelegateCommand StartAnalysisCommand { get; private set; }

        public DelegateCommand CloseCommand { get; private set; }

        public DelegateCommand<System.Windows.Controls.DataGrid> DeleteCommand { get; private set; }
        
        private ObservableCollection<MTGProgressNetDetailFileInfoDTO> _FileDataInfo;

        private string _downloadPercent;
        private string _title;
        private bool _CloseStatus;
        private bool _CanelEnabled;
        private bool _StartAnalysisEnabled;

        /// <summary>
        /// A single service instance is shared by file choosing, the import, temp-folder cleanup
        /// and the follow-up conflict step.
        /// </summary>
        NetDetailImportService service = new NetDetailImportService();

        /// <summary>
        /// Start stays disabled until at least one file is listed, and the progress bar starts
        /// hidden.
        /// </summary>
        public NetDetailImportViewModel(IDialogService ds, ImportService im)
        {
            _ds = ds;
            _im = im;
            FileUrlList = new List<string>();
            ChooseFile = new DelegateCommand(setChooseFile);
            CloseCommand = new DelegateCommand(close);
            DeleteCommand = new DelegateCommand<System.Windows.Controls.DataGrid>(deleteEvent);
            StartAnalysisCommand = new DelegateCommand(start);
            FileDataInfo = new ObservableCollection<MTGProgressNetDetailFileInfoDTO>();
            ProBarVis = "Hidden";
            CloseStatus = true;
            CanelEnabled = true;
            StartAnalysisEnabled = false;
            // The progress events may be published while the import task runs, so both handlers go
            // through the dispatcher.
            this.EventAggregator.GetEvent<UpdateProgressChangedEvent>().Subscribe(ProgressChanged);
            this.EventAggregator.GetEvent<UpdateProgressTextEvent>().Subscribe(UpdateProgress);
        }

        /// <summary>
        /// 选择文件处理
        /// </summary>
        private void setChooseFile()
        {
            m_Logger.Info(string.Format("导入网络投票明细-选择文件 开始"));

            // The backing field is passed rather than the property, so changes made by the service
            // raise no notification of their own; RaisePropertyChanged at the end covers that, but
            // flag 1 and flag 2 return before it runs.
            int flag = service.setFileUrlList(_ds, ref FileUrlList, ref _FileDataInfo);

            // This is evaluated before the flag is checked, so the Start button matches the row
            // count on every path, including error returns.
            if (_FileDataInfo.Count > 0)
            {
                StartAnalysisEnabled = true;
            }
            else
            {
                StartAnalysisEnabled = false;
            }

            // The log text for flag 1 describes a file that is still held open; the message adds
            // Context.FileOpenInfo to E0036.
            if (flag == 1)
            {
                m_Logger.Info(string.Format("导入网络投票明细-选择文件 结束 发生错误：文件正被占用"));
                Common.Utility.ShowMessage(Common.MessageInfo.getMessageInfo("E0036", Common.Context.FileOpenInfo), VOUI.Controls.MessageBoxButton.OK, "温馨提示", "确认", "取消", "是", "否");
                return;
            }
            else if (flag == 2)
            {
                // Flag 2 leaves quietly, with no log entry and no message.
                return;
            }

            m_Logger.Info(string.Format("导入网络投票明细-选择文件 结束"));
            RaisePropertyChanged("FileDataInfo");
        }

        /// <summary>
        /// 开始分析环境
        /// </summary>
        private async void start()
        {
            CanelEnabled = true;
            StartAnalysisEnabled = false;
            CloseStatus = false;
            ProBarVis = "Visible";
            // startAnalysisFile runs on a separate task so the window stays responsive while the
            // progress events update the bar.
            Task<int> task = new Task<int>(() => startAnalysisFile());
            task.Start();
            int i = await task;
            switch (i)
            {
                case 0:
                    CloseStatus = true;
                    StartAnalysisEnabled = true;
                    ProBarVis = "Hidden";
                    // On success the window is closed first, and only after that does the service
                    // move on to the conflict choice.
                    Common.Utility.CloseWin(this);
                    service.toVotingChannelsConflictChoose();
                    break;
                case 1:
                    CloseStatus = true;
                    StartAnalysisEnabled = true;
                    CanelEnabled = true;
                    ProBarVis = "Hidden";
                    m_Logger.Info(string.Format("网络文件导入主程序入口 退出 程序错误:明细解析过程出现错误被throws"));
                    Common.Utility.ShowMessage(Common.MessageInfo.getMessageInfo("E0026"), VOUI.Controls.MessageBoxButton.OK, "温馨提示", "确认", "取消", "是", "否");
                    break;
                case 2:
                    CloseStatus = true;
                    StartAnalysisEnabled = true;
                    CanelEnabled = true;
                    ProBarVis = "Hidden";
                    m_Logger.Info(string.Format("网络文件导入主程序入口 退出 程序错误:导入重复文件"));
                    Common.Utility.ShowMessage(Common.MessageInfo.getMessageInfo("E0027"), VOUI.Controls.MessageBoxButton.OK, "温馨提示", "确认", "取消", "是", "否");
                    break;
                case 3:
                    CloseStatus = true;
                    StartAnalysisEnabled = true;
                    CanelEnabled = true;
                    ProBarVis = "Hidden";
                    m_Logger.Info(string.Format("网络文件导入主程序入口 退出 程序错误:公司代码不匹配"));
                    Common.Utility.ShowMessage(Common.MessageInfo.getMessageInfo("E0028"), VOUI.Controls.MessageBoxButton.OK, "温馨提示", "确认", "取消", "是", "否");
                    break;
                case 4:
                    CloseStatus = true;
                    StartAnalysisEnabled = true;
                    CanelEnabled = true;
                    ProBarVis = "Hidden";
                    m_Logger.Info(string.Format("网络文件导入主程序入口 退出 程序错误:名册列头不匹配or表决时间为空"));
                    Common.Utility.ShowMessage(Common.MessageInfo.getMessageInfo("E0029"), VOUI.Controls.MessageBoxButton.OK, "温馨提示", "确认", "取消", "是", "否");
                    break;
                case 5:
                    CloseStatus = true;
                    StartAnalysisEnabled = true;
                    CanelEnabled = true;
                    ProBarVis = "Hidden";
                    m_Logger.Info(string.Format("网络文件导入主程序入口 退出 程序错误:数据中存在现场投票"));
                    Common.Utility.ShowMessage(Common.MessageInfo.getMessageInfo("E0030"), VOUI.Controls.MessageBoxButton.OK, "温馨提示", "确认", "取消", "是", "否");
                    break;
                case 7:
                    CloseStatus = true;
                    StartAnalysisEnabled = true;
                    CanelEnabled = true;
                    ProBarVis = "Hidden";
                    m_Logger.Info(string.Format("网络文件导入主程序入口 退出 程序错误:导入文件中没有有效数据"));
                    Common.Utility.ShowMessage(Common.MessageInfo.getMessageInfo("E0038"), VOUI.Controls.MessageBoxButton.OK, "温馨提示", "确认", "取消", "是", "否");
                     break;
                case 8:
                    CloseStatus = true;
                    StartAnalysisEnabled = true;
                    CanelEnabled = true;
                    ProBarVis = "Hidden";
                    m_Logger.Info(string.Format("网络文件导入主程序入口 退出 程序错误:会议议案与名册中议案不匹配"));
                    Common.Utility.ShowMessage(Common.MessageInfo.getMessageInfo("E0039"), VOUI.Controls.MessageBoxButton.OK, "温馨提示", "确认", "取消", "是", "否");
                    break;

                default:
                    CloseStatus = true;
                    StartAnalysisEnabled = true;
                    CanelEnabled = true;
                    ProBarVis = "Hidden";
                    m_Logger.Info(string.Format("网络文件导入主程序入口 退出 程序错误:用户手动取消导入网络数据"));
                    break;
            }
        }

        /// <summary>
        /// Only ImportMain's integer code leaves this method; the exception and conflict lists it
        /// fills stay local. Any non-zero code also clears Constant.TMP_PATH before being returned
        /// unchanged for start to interpret.
        /// </summary>
        private int startAnalysisFile()
        {
            List<MTGProgressNetDetailImportShareDTO> exception = new List<MTGProgressNetDetailImportShareDTO>();
            List<DTO.Dialogs.NetDetailImportConflictDTO> conflict = new List<DTO.Dialogs.NetDetailImportConflictDTO>();

            m_Logger.Info(string.Format("网络文件导入主程序入口 进入"));
            int rs = service.ImportMain(_im, FileUrlList, ref exception, ref conflict);
            if (rs != 0)//导入失败时
            {
                ProBarVis = "Hidden";
                CloseStatus = true;
                service.deleteFile(Constant.TMP_PATH);
                return rs;
            }
            m_Logger.Info(string.Format("网络文件导入主程序入口 退出 无异常"));
            return 0;
        }

        /// <summary>
        /// 删除选中的文件
        /// </summary>
        /// <param name="dgList"></param>
        private void deleteEvent(DataGrid dgList)
        {
            m_Logger.Info(string.Format("导入网络投票明细-选择删除文件 开始"));

            // With nothing selected, the method returns with no change to either list.
            if (dgList.SelectedItem == null)
            {
                return;
            }

            string deleteFileName = (dgList.SelectedItem as MTGProgressNetDetailFileInfoDTO).file_name;
            m_Logger.Info(string.Format("导入网络投票明细-选择删除文件 删除文件：{0}", deleteFileName));


            // Iterating backwards keeps RemoveAt from skipping the element that shifts into the
            // freed slot.
            for (int i = this.FileDataInfo.Count() - 1; i >= 0; i--)
            {
                if (FileDataInfo[i].file_name == deleteFileName)
                {
                    
                    FileDataInfo.RemoveAt(i);
                }
            }

            // Matching is by file name only, so two paths such as C:\a\x.csv and D:\b\x.csv both
            // leave the list when the row x.csv is deleted; j-- recovers the index that the
            // removal shifted.
            for (int j = 0; j < FileUrlList.Count(); j++)
            {
                if (Path.GetFileName(FileUrlList[j]).Equals(deleteFileName))
                {
                    FileUrlList.Remove(FileUrlList[j]);
                    j--;
                }
            }

            // This uses the path count, while setChooseFile uses the grid row count.
            if (FileUrlList.Count > 0)
            {
                StartAnalysisEnabled = true;
            }
            else
            {
                StartAnalysisEnabled = false;
            }

            m_Logger.Info(string.Format("导入网络投票明细-选择删除文件 结束"));
            RaisePropertyChanged("FileDataInfo");
        }

        /// <summary>
        ///  绑定数据
        /// </summary>
        public ObservableCollection<MTGProgressNetDetailFileInfoDTO> FileDataInfo
        {
            get
            {
                return _FileDataInfo;
            }
            set
            {
                SetProperty(ref this._FileDataInfo, value,"FileDataInfo");
            }
        }

        /// <summary>
        /// The float is turned into text with its default culture-dependent ToString; 42.5f, for
        /// example, becomes "42.5".
        /// </summary>
        private void ProgressChanged(float obj)
        {
            string progress = obj.ToString();
            UpdatePercent(progress);
        }
        private void UpdatePercent(string _downloadPercent)
        {
            // Invoke is synchronous, so the publishing thread waits until the bound value is set
            // on the UI thread.
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() => {
                downloadPercent = _downloadPercent;
            }));
        }

        private void UpdateProgress(string _title)
        {
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() => {
                title = _title;
            }));
        }

        public string downloadPercent
        {
            get
            {
                return _downloadPercent;
            }
            set
            {
                SetProperty(ref this._downloadPercent, value, "downloadPercent");
            }
        }

        public string title
        {
            get
            {
                return _title;
            }
            set
            {
                SetProperty(ref this._title, value, "title");
            }
        }

        public bool CloseStatus
        {
            get { return _CloseStatus; }
            set { SetProperty(ref _CloseStatus, value,"CloseStatus"); }
        }

        public bool CanelEnabled
        {
            get { return _CanelEnabled; }
            set { SetProperty(ref _CanelEnabled, value,"CanelEnabled"); }
        }

        public bool StartAnalysisEnabled
        {
            get { return _StartAnalysisEnabled; }
            set { SetProperty(ref _StartAnalysisEnabled, value, "StartAnalysisEnabled"); }
        }

        /// <summary>
        /// 关闭按钮
        /// </summary>
        private void close()
        {
            // Subscribers to StopMotionImportEvent are told to stop before the window closes.
            this.EventAggregator.GetEvent<StopMotionImportEvent>().Publish(true);
            Common.Utility.CloseWin(this);
        }

        public string ProBarVis
        {
            get { return _ProBarVis; }
            set { SetProperty(ref this._ProBarVis, value, "ProBarVis"); }
        }

        /// <summary>
        /// No body; all setup happens in the constructor.
        /// </summary>
        public void Initializing()
        {
        }
    }
}
