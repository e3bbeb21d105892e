/*
 * Runs the vote ticket print dialog. After Initializing, it either waits for the user to enter how
 * many blank tickets to print or, for holder tickets, starts printing the selected holders at
 * once. In both cases a thread-pool Task loops over the copies or holders. For each ticket it
 * builds a report data set with one row per motion from the vote ticket list and prints it on A4
 * to the chosen printer through a Crystal Reports template. Progress and cancellation travel
 * through the Prism event aggregator: the loop publishes a percentage that is moved to the UI
 * thread, and the cancel button publishes true on DataProcessingEvent, setting a flag the loop
 * checks before each item. The loop's result code of 0, 1 or -1 picks the message shown in the
 * result panel.
 */
using VOUI.Controls;
using CrystalDecisions.CrystalReports.Engine;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using SolnoLor.Business.Common;
using SolnoLor.Business.Common.Services;
using SolnoLor.Business.Converters.Framework;
using SolnoLor.Business.DTO.Common;
using SolnoLor.Business.DTO.Reports;
using SolnoLor.Business.Reports.MTGProgress;
using SolnoLor.Business.ReportsDataSet.MTGProgress;
using MessageBoxButton = VOUI.Controls.MessageBoxButton;

namespace SolnoLor.Business.ViewModels.Dialogs
{
    /// <summary>
    /// 打印表决票 画面名前空间
    /// </summary>
    public class PrintBlankVoteTicketsViewModel : ViewModelBase
    {
        #region  私有变量

        /// <summary>
        /// 表决票一览
        /// </summary>
        private List<ReportsVoteTicketDTO> _voteTicketDTOList;

        /// <summary>
        /// 互斥议案信息
        /// </summary>
        private string _mutex_motion_info;

        /// <summary>
        /// 打印机名字
        /// </summary>
        private string _printerName;

        /// <summary>
        /// 股东列表
        /// </summary>
        private List<ComGetPrintInfoDTO> _holderList;

        /// <summary>
        /// 被执行标记(空白页)
        /// </summary>
        private bool _blDoFlg;

        /// <summary>
        /// 被打印数量
        /// </summary>
        private int _iNumber;
        
        /// <summary>
        /// 打印终止命令(True:终止)
        /// </summary>
        private bool _blOverFlg;

        /// <summary>
        /// 显示空白页打印面板
        /// </summary>
        private string _IsShowPrintBlankPanel;

        /// <summary>
        /// 显示空白页打印进度面板
        /// </summary>
        private string _IsShowPrintProgressPanel;

        /// <summary>
        /// 显示空白页打印结果面板
        /// </summary>
        private string _IsShowPrintInfoPanel;

        /// <summary>
        /// 空白页打印信息
        /// </summary>
        private string _PrintInfo;

        /// <summary>
        /// 下载文件大小
        /// </summary>
        private string _downloadPercent;

        /// <summary>
        /// 进度条
        /// </summary>
        private string _ProBarVis;

        #endregion

        #region  双向绑定变量定义

        /// <summary>
        /// 显示空白页打印面板
        /// </summary>
        public string IsShowPrintBlankPanel
        {
            // The three panel properties and ProBarVis hold visibility names as strings ("Visible"
            // or "Hidden"), and every place that changes panels sets exactly one of the three
            // panels to "Visible".
            get
            {
                return _IsShowPrintBlankPanel;
            }
            set
            {
                SetProperty(ref _IsShowPrintBlankPanel, value, "IsShowPrintBlankPanel");
            }
        }

        /// <summary>
        /// 显示空白页打印进度面板
        /// </summary>
        public string IsShowPrintProgressPanel
        {
            get
            {
                return _IsShowPrintProgressPanel;
            }
            set
            {
                SetProperty(ref _IsShowPrintProgressPanel, value, "IsShowPrintProgressPanel");
            }
        }

        /// <summary>
        /// 显示空白页打印结果面板
        /// </summary>
        public string IsShowPrintInfoPanel
        {
            get
            {
                return _IsShowPrintInfoPanel;
            }
            set
            {
                SetProperty(ref _IsShowPrintInfoPanel, value, "IsShowPrintInfoPanel");
            }
        }

        /// <summary>
        /// 空白页打印信息
        /// </summary>
        public string PrintInfo
        {
            get
            {
                return _PrintInfo;
            }
            set
            {
                SetProperty(ref _PrintInfo, value, "PrintInfo");
            }
        }

        /// <summary>
        /// 下载文件大小
        /// </summary>
        public string downloadPercent
        {
            get
            {
                return _downloadPercent;
            }
            set
            {
                // Holds the unrounded text of the latest percentage, for example about 33.3 for
                // the first of three holders; it is set on the UI thread by UpdateProgress.
                SetProperty(ref _downloadPercent, value, "downloadPercent");
            }
        }

        /// <summary>
        /// 进度条
        /// </summary>
        public string ProBarVis
        {
            get
            {
                return _ProBarVis;
            }
            set
            {
                // Shown together with the progress panel, and hidden again whenever the
                // blank-count panel or a result panel is shown.
                SetProperty(ref _ProBarVis, value, "ProBarVis");
            }
        }
        #endregion

        #region  按鈕Command 定义

        /// <summary>
        /// 取消按钮处理
        /// </summary>
        public DelegateCommand CancelCommand { get; private set; }

        /// <summary>
        /// 打印按钮命令
        /// </summary>
        public DelegateCommand<string> PrintCommand { get; private set; }

        /// <summary>
        /// 打印中的取消按钮命令
        /// </summary>
        public DelegateCommand PrintProgressCancelCommand { get; private set; }

        /// <summary>
        /// 确认消息按钮命令
        /// </summary>
        public DelegateCommand OkCommand { get; private set; }

        #endregion

        #region 公开方法

        /// <summary>
        /// 打印表决票 初期化
        /// </summary>
        public void Initializing(string printerName, string mutex_motion_info, List<ReportsVoteTicketDTO> voteTicketDTOList, bool blDoFlg, List<ComGetPrintInfoDTO> holderList)
        {
            // Must be called after construction and before use, because the print methods read the
            // printer, motion list, mutex text and holder list stored here. With blDoFlg true only
            // the count panel shows, and nothing prints until PrintCommand runs. With false, the
            // progress panel shows and the selected holders start printing immediately.
            m_Logger.Info("打印表决票 初期化 开始");

            _printerName = printerName;
            _mutex_motion_info = mutex_motion_info;
            _voteTicketDTOList = voteTicketDTOList;
            _blDoFlg = blDoFlg;
            _holderList = holderList;

            // 空白页的情况
            if (_blDoFlg)
            {
                // 显示对应面板
                IsShowPrintBlankPanel = "Visible";
                IsShowPrintProgressPanel = "Hidden";
                IsShowPrintInfoPanel = "Hidden";

                // 隐藏下载文件百分比对应的进度条
                ProBarVis = "Hidden";
            }
            else // 表决票的情况
            {
                // 显示对应面板
                ProBarVis = "Visible";
                IsShowPrintProgressPanel = "Visible";
                IsShowPrintBlankPanel = "Hidden";
                // PrintVoteTickets is async void, so Initializing returns once the background task
                // has started, and the result panel appears later, when the task ends.
                IsShowPrintInfoPanel = "Hidden";

                // 打印表决票事件
                PrintVoteTickets();
            }
        }

        #endregion

        #region  私有方法

        /// <summary>
        /// 初始化(构造函数)
        /// </summary>
        public PrintBlankVoteTicketsViewModel()
        {
            // Subscribe with only an action uses Prism's publisher-thread default, so
            // ProcessTerminated and ProgressChanged run on whichever thread publishes; during
            // printing that is the worker task.
            m_Logger.Info("打印表决票 构造函数 开始");

            //注册当前事件的处理
            CancelCommand = new DelegateCommand(CancelEvent);
            PrintCommand = new DelegateCommand<string>(PrintBlankVoteTicketsEvent);
            PrintProgressCancelCommand = new DelegateCommand(PrintProgressCancelEvent);
            OkCommand = new DelegateCommand(OkEvent);

            // 数据处理中的画面内各种按钮的处理设定
            EventAggregator.GetEvent<DataProcessingEvent>().Subscribe(ProcessTerminated);

            // 进度条事件注册
            EventAggregator.GetEvent<UpdateProgressChangedEvent>().Subscribe(ProgressChanged);
        }

        /// <summary>
        /// 进度条事件
        /// </summary>
        /// <param name="obj"></param>
        private void ProgressChanged(float obj)
        {
            // Called on the worker thread during printing, so the value is handed to
            // UpdateProgress to be applied on the UI thread.
            var downloadPercent = obj.ToString();
            UpdateProgress(downloadPercent);
        }

        /// <summary>
        /// 更新下载进度
        /// </summary>
        /// <param name="_downloadPercent"></param>
        private void UpdateProgress(string _downloadPercent)
        {
            // Dispatcher.Invoke is synchronous: the worker waits until the UI thread has set
            // downloadPercent, so updates are applied in order before the next ticket starts.
            Application.Current.Dispatcher.Invoke(() =>
            {
                downloadPercent = _downloadPercent;
            });
        }

        /// <summary>
        /// 确认消息按钮事件
        /// </summary>
        private void OkEvent()
        {
            m_Logger.Info("打印表决票 确认消息按钮事件 开始");

            // Closes the dialog once a result message has been shown.
            Utility.CloseWin(this);
        }

        /// <summary>
        /// 打印中的取消按钮事件
        /// </summary>
        private void PrintProgressCancelEvent()
        {
            m_Logger.Info("打印表决票 打印中的取消按钮事件 开始");

            // Publishes only true. The loops see it through ProcessTerminated setting _blOverFlg
            // and stop before the next item, so a ticket already being printed still finishes.
            EventAggregator.GetEvent<DataProcessingEvent>().Publish(true);
        }

        /// <summary>
        /// 打印终止命令设定
        /// </summary>
        /// <param name="obj"></param>
        private void ProcessTerminated(bool obj)
        {
            m_Logger.Info("打印表决票 打印终止命令设定 开始");

            // Receives true from the cancel button and false from the resets before and after each
            // run, so _blOverFlg holds the last value published.
            _blOverFlg = obj;
        }

        /// <summary>
        /// 打印空白页取消按钮处理事件
        /// </summary>
        private void CancelEvent()
        {
            m_Logger.Info("打印表决票 打印空白页取消按钮处理事件 开始");
            // Closes the dialog, unlike PrintProgressCancelCommand, which stops printing without
            // closing.
            Utility.CloseWin(this);
        }

        /// <summary>
        /// 打印表决票事件
        /// </summary>
        private async void PrintVoteTickets()
        {
            // Publishing false first clears an earlier cancel; a leftover true would make the loop
            // return 0 before printing anything.
            m_Logger.Info("打印表决票 打印表决票事件 开始");

            // 打印终止命令设定
            EventAggregator.GetEvent<DataProcessingEvent>().Publish(false);

            // return variable
            int returnValue = 0;

            // The loop runs on a thread-pool Task so the UI stays responsive; after the await,
            // execution is back on the UI thread and can set the panel properties directly.
            Task<int> task = new Task<int>(printVotesEventAsync);
            task.Start();
            // Result codes: 0 means the loop saw the cancel flag, 1 means it reached the end of
            // the holder list, and -1 means an exception was thrown while counting or printing.
            returnValue = await task;

            // 根据执行的结果，显示页面                            
            switch (returnValue)
            {
                // 用户手动中断
                case 0:

                    IsShowPrintInfoPanel = "Visible";
                    IsShowPrintProgressPanel = "Hidden";
                    IsShowPrintBlankPanel = "Hidden";
                    ProBarVis = "Hidden";

                    PrintInfo = "打印处理被手动终止！";
                    break;
                // 执行成功
                case 1:

                    IsShowPrintInfoPanel = "Visible";
                    IsShowPrintProgressPanel = "Hidden";
                    IsShowPrintBlankPanel = "Hidden";
                    ProBarVis = "Hidden";

                    PrintInfo = "打印成功！";
                    break;
                // 执行失败
                default:
                    // Any value other than 0 or 1 lands here; printVotesEventAsync produces only
                    // -1 besides those two.
                    IsShowPrintInfoPanel = "Visible";
                    IsShowPrintProgressPanel = "Hidden";
                    IsShowPrintBlankPanel = "Hidden";
                    ProBarVis = "Hidden";

                    PrintInfo = "打印异常终了！";
                    break;
            }

            // 重启用所有的按钮
            EventAggregator.GetEvent<DataProcessingEvent>().Publish(false);
        }

        /// <summary>
        /// 执行打印表决票的异步处理
        /// </summary>
        private int printVotesEventAsync()
        {
            // Counts the selected holders first so the percentage is based on them, then prints
            // one ticket per selected holder in list order.
            m_Logger.Info("打印表决票 执行打印表决票的异步处理 开始");

            // 进度条
            float dPercent = 0;

            // 计数器
            long long_Flag = 1;

            // 选中的对象计数
            long long_Count = 0;

            try
            {
                // 选中的对象计数计算
                foreach (var voteInfo in _holderList)
                {
                    if (voteInfo.SelectedRow)
                    {
                        long_Count++;
                    }
                }

                // 选中的对象一览做ループ
                foreach (var voteInfo in _holderList)
                {
                    // 如果没有被强制取消
                    if (!_blOverFlg)
                    {
                        // 只执行被选中的对象
                        if (voteInfo.SelectedRow)
                        {
                            // 进度条表示百分比
                            dPercent = long_Flag * Convert.ToSingle(100) / long_Count;
                            // Progress is published before each ticket prints. With 3 selected
                            // holders, long_Flag runs 1, 2, 3 and the values are about 33.3, 66.7
                            // and 100; unselected rows do not advance it. With no row selected,
                            // the division is never reached.
                            EventAggregator.GetEvent<UpdateProgressChangedEvent>().Publish(dPercent);

                            // 表决票打印
                            printVoteTicketReport(
                                                  voteInfo.holder_name
                                                , voteInfo.certificate_id
                                                , voteInfo.min_security_account
                                                , voteInfo.holding_cnt
                                                , voteInfo.a_b_distinguish
                                                );

                            long_Flag++;
                        }
                    }
                    else
                    {
                        // The flag is checked for every row, selected or not; a cancel during the
                        // last row's ticket is never seen, and the result is still 1.
                        return 0;
                    }
                }
                // Reaching the end of the list counts as success even when nothing was printed.
                return 1;
            }
            catch (Exception)
            {
                // Any exception, including one from a null holder list or a failed print, is
                // turned into -1; tickets printed before it are not undone.
                return -1;
            }
        }

        /// <summary>
        /// 执行打印表决票处理
        /// </summary>
        public void printVoteTicketReport(
                                    string  sHolder_name //股东名称
                                  , string  sCertificate_id //证件编号
                                  , string  sMin_security_account  //证券账号
                                  , string  sAttend_cnt     //出席股数（持股数累加）
                                  , string  sA_b_distinguish_hid //A股/B股 标识(0或1)
                                 )
        {
            // Builds and prints one holder's ticket. The holder id, meeting name and attendance
            // texts come from ComGetPrintInfoServices, and each motion in _voteTicketDTOList adds
            // one row carrying the same holder fields, so a meeting with 5 motions gives a 5-row
            // data set.
            m_Logger.Info("打印表决票 执行打印表决票处理 开始");

            // 会议参加者编辑处理
            string sAttendManner = "",
                  sRealAttend = "";

            // 张数（出席了几个会议）
            string sAttend_num;

            // 股东编号
            string sHolder_id;

            // 会议名称
            string sMeeting_name = "";

            // 表决票数据集实例化
            MTGProgressVoteTicketDataSet ds = new MTGProgressVoteTicketDataSet();

            // 股东编号获取
            sHolder_id = ComGetPrintInfoServices.getVoteId(
                                                           sHolder_name
                                                         , sCertificate_id
                                                         , sA_b_distinguish_hid);

            // 会议名称获取
            sMeeting_name = ComGetPrintInfoServices.getMeetingName();

            // 会议参加者获取（包含股东代理人）
            ComGetPrintInfoServices.getMandataryInfos(
                                                      sHolder_name
                                                    , sCertificate_id
                                                    , sA_b_distinguish_hid
                                                    , ref sAttendManner
                                                    , ref sRealAttend);

            // 设置表决票数据集的具体值
            foreach (var voteTicketDTO in _voteTicketDTOList)
            {
                // The arguments follow the data table's column order; the date is today's in
                // yyyy/MM/dd form, and the mutex motion text is the same on every row.
                ds.VoteTicketDataTable.AddVoteTicketDataTableRow(
                                                                Context.companyfullname
                                                                , sMeeting_name
                                                                , sHolder_name
                                                                , sMin_security_account
                                                                , sCertificate_id
                                                                , sAttend_cnt
                                                                , voteTicketDTO.motion_no
                                                                , voteTicketDTO.motion_name
                                                                , voteTicketDTO.need_vote
                                                                , voteTicketDTO.motion_type
                                                                , voteTicketDTO.cumulation_motion_show_info
                                                                , _mutex_motion_info
                                                                , DateTime.Now.ToString("yyyy/MM/dd")
                                                                , sHolder_id
                                                                , voteTicketDTO.remark
                                                                , sAttendManner
                                                                , sRealAttend);
            }

            // 创建报表实例
            ReportDocument myDataSet = new MTGProgressVoteTicketReport();
            // Starts as null so the finally block can tell whether the template report was created
            // before a failure.
            ReportDocument voteTicketReport = null;
            try
            {
                // 报表模板路径
                var strPath = Constant.TEMPLATE_PATH + "MTGProgressVoteTicketReport.rpt";

                m_Logger.Info("打印表决票 打印表决票模板路径：" + strPath);
                m_Logger.Info("打印表决票 打印机名：" + _printerName);

                // The compiled report class also receives the data set, but the printing below
                // uses the report loaded from the template file under TEMPLATE_PATH.
                myDataSet.SetDataSource(ds);

                // 初期化报表
                voteTicketReport = new ReportDocument();
                // Load reads the .rpt file at run time, so the printed layout follows the file in
                // the template folder; if loading fails, the exception ends the print loop with
                // -1.
                voteTicketReport.Load(strPath);
                voteTicketReport.SetDataSource(ds);

                // 设定打印机
                voteTicketReport.PrintOptions.PrinterName = _printerName;

                // 打印机纸张大小设定(默认是A4)
                voteTicketReport.PrintOptions.PaperSize = CrystalDecisions.Shared.PaperSize.PaperA4;

                // 纸张方向(默认)
                voteTicketReport.PrintOptions.PaperOrientation = CrystalDecisions.Shared.PaperOrientation.DefaultPaperOrientation;

                // Prints one uncollated copy; start and end page 0 ask Crystal Reports for all
                // pages.
                voteTicketReport.PrintToPrinter(1, false, 0, 0);
            }
            finally
            {
                // Both report documents are closed and disposed even when loading or printing
                // throws, and the exception still reaches the calling loop.
                if (voteTicketReport != null)
                {
                    voteTicketReport.Close();
                    voteTicketReport.Dispose();
                }
                myDataSet.Close();
                myDataSet.Dispose();
            }
        }

        /// <summary>
        /// 打印空白表决票
        /// </summary>
        private async void PrintBlankVoteTicketsEvent(string sNumber)
        {
            m_Logger.Info("打印表决票 打印空白票事件 开始");

            // An empty count, "0" and text that is not a whole number are rejected with I0015.
            if (string.IsNullOrEmpty(sNumber) || sNumber.Equals("0") || !int.TryParse(sNumber, out _iNumber))
            {
                // The panels are left as they are, so the user can enter a new count and try
                // again.
                Utility.ShowMessage(MessageInfo.getMessageInfo("I0015"), MessageBoxButton.OK);
                return;
            }

            // 显示对应面板
            ProBarVis = "Visible";
            // A count that parses, such as "-3" or "00", passes the check; the print loop then
            // runs zero times and the result is 1.
            IsShowPrintProgressPanel = "Visible";
            IsShowPrintInfoPanel = "Hidden";
            IsShowPrintBlankPanel = "Hidden";

            // 被打印的空白票数量设定
            _iNumber = Convert.ToInt32(sNumber);

            // 打印终止命令设定
            EventAggregator.GetEvent<DataProcessingEvent>().Publish(false);

            // 空白票打印
            // return variable
            int returnValue = 0;

            // Same run pattern as PrintVoteTickets: the false published above clears an earlier
            // cancel, the loop runs on a thread-pool Task, and the code after the await is back on
            // the UI thread.
            Task<int> task = new Task<int>(printBlankVotesEventAsync);
            task.Start();
            returnValue = await task;

            // 根据执行的结果，显示页面                            
            switch (returnValue)
            {
                // 用户手动中断
                case 0:

                    IsShowPrintInfoPanel = "Visible";
                    IsShowPrintProgressPanel = "Hidden";
                    IsShowPrintBlankPanel = "Hidden";
                    ProBarVis = "Hidden";

                    PrintInfo = "打印处理被手动终止！";
                    break;
                // 执行成功
                case 1:

                    IsShowPrintInfoPanel = "Visible";
                    IsShowPrintProgressPanel = "Hidden";
                    IsShowPrintBlankPanel = "Hidden";
                    ProBarVis = "Hidden";

                    PrintInfo = "打印成功！";
                    break;
                // 执行失败
                default:
                    // Covers -1, the only other value printBlankVotesEventAsync returns.
                    IsShowPrintInfoPanel = "Visible";
                    IsShowPrintProgressPanel = "Hidden";
                    IsShowPrintBlankPanel = "Hidden";
                    ProBarVis = "Hidden";

                    PrintInfo = "打印异常终了！";
                    break;
            }

            // 重启用所有的按钮
            EventAggregator.GetEvent<DataProcessingEvent>().Publish(false);
        }

        /// <summary>
        /// 执行打印空白表决票的异步处理
        /// </summary>
        private int printBlankVotesEventAsync()
        {
            // Prints _iNumber identical blank tickets. The percentage is i*100/_iNumber, so 4
            // copies publish 25, 50, 75 and 100, each before that copy prints.
            m_Logger.Info("打印表决票 打印空白票的异步处理 开始");

            // 进度条
            float dPercent = 0;

            try
            {
                // 被打印的份数
                for (int i = 1; i <= _iNumber; i++)
                {
                    // 如果没有被强制取消
                    if (!_blOverFlg)
                    {
                        // 进度条表示百分比
                        dPercent = i * Convert.ToSingle(100) / _iNumber;
                        EventAggregator.GetEvent<UpdateProgressChangedEvent>().Publish(dPercent);

                        // 打印空白表决票
                        printBlankVoteTicketReport();
                    }
                    else
                    {
                        // Checked before every copy, so a cancel stops the run before the next
                        // copy and reports 0; a cancel during the last copy still ends with 1.
                        return 0;
                    }
                }
                return 1;
            }
            catch (Exception)
            {
                // Any exception from building or printing a copy is reported as -1.
                return -1;
            }
        }

        /// <summary>
        /// 执行打印空白表决票
        /// </summary>
        public void printBlankVoteTicketReport()
        {
            // Uses the same template and printer settings as printVoteTicketReport, but the
            // holder, account, certificate, shares, holder id and attendance fields are empty
            // strings. The meeting name is fetched again for every copy.
            m_Logger.Info("打印表决票 执行打印空白表决票 开始");

            // 会议名称
            string sMeeting_name = "";

            // 会议名称获取
            sMeeting_name = ComGetPrintInfoServices.getMeetingName();

            // 表决票数据集实例化
            MTGProgressVoteTicketDataSet ds = new MTGProgressVoteTicketDataSet();

            // One row per motion, as for holder tickets.
            foreach (var voteTicketDTO in _voteTicketDTOList)
            {
                // 设定表决票数据集具体值
                ds.VoteTicketDataTable.AddVoteTicketDataTableRow(
                                                                  Context.companyfullname  //公司名称
                                                                , sMeeting_name //会议名称
                                                                , ""     //股东名称
                                                                , ""     //证券账号
                                                                , ""     //证件编号
                                                                , ""     //出席股数（持股数累加）
                                                                , voteTicketDTO.motion_no// 议案编号
                                                                , voteTicketDTO.motion_name // 议案名称
                                                                , voteTicketDTO.need_vote    // 是否需要投票
                                                                , voteTicketDTO.motion_type //议案种别
                                                                , voteTicketDTO.cumulation_motion_show_info     // 备注
                                                                , _mutex_motion_info                            // 互斥议案
                                                                , DateTime.Now.ToString("yyyy/MM/dd")           // 2019/09/10
                                                                , ""                                            // 股东编号
                                                                , voteTicketDTO.remark                          // 对应议案文件
                                                                , ""                                            // 会议参加者方式
                                                                , ""                                            // 实际参加者
                                                                );
            }

            // 创建报表实例
            ReportDocument myDataSet = new MTGProgressVoteTicketReport();
            ReportDocument voteTicketReport = null;
            try
            {
                // 表决票样式
                var strPath = Constant.TEMPLATE_PATH + "MTGProgressVoteTicketReport.rpt";
                m_Logger.Info("打印表决票 打印表决票模板路径：" + strPath);
                m_Logger.Info("打印表决票 打印机名：" + _printerName);
                myDataSet.SetDataSource(ds);

                // 初期化报表
                voteTicketReport = new ReportDocument();
                voteTicketReport.Load(strPath);
                voteTicketReport.SetDataSource(ds);

                // 设定打印机
                voteTicketReport.PrintOptions.PrinterName = _printerName;

                // 打印机纸张大小设定(默认是A4)
                voteTicketReport.PrintOptions.PaperSize = CrystalDecisions.Shared.PaperSize.PaperA4;

                // 纸张方向(默认)
                voteTicketReport.PrintOptions.PaperOrientation = CrystalDecisions.Shared.PaperOrientation.DefaultPaperOrientation;

                voteTicketReport.PrintToPrinter(1, false, 0, 0);
            }
            finally
            {
                // Both report documents are released here whether printing succeeded or threw, as
                // in printVoteTicketReport.
                if (voteTicketReport != null)
                {
                    voteTicketReport.Close();
                    voteTicketReport.Dispose();
                }
                myDataSet.Close();
                myDataSet.Dispose();
            }
        }

        #endregion
    }
}
