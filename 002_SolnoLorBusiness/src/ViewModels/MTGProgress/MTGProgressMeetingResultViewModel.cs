/*
 * View model for a meeting-result screen that exports the current meeting's results to an Excel or
 * Word file named after the meeting by default. The constructor reads the meeting name from the
 * shared Context using the current meeting ID. The Excel export asks for a path, then runs the
 * service call on a BackgroundWorker while a wait dialog is shown. The path, owner window and
 * success flag pass between the handlers through instance fields. The Word export calls its
 * service method directly. Both offer to open the saved file when the export succeeds.
 */
using Prism.Commands;
using VOCore.Services;
using System;
namespace SolnoLor.Business.ViewModels.MTGProgress
{
    using Common;
    using Common.ComWaitting;
    using Entity.SingleTable;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Linq;
    using System.Windows;
    using VOUI.Controls;
    using SolnoLor.Business.Services.MTGProgress;
    using MessageBoxButton = VOUI.Controls.MessageBoxButton;
    using MessageBoxResult = VOUI.Controls.MessageBoxResult;
    public class MTGProgressMeetingResultViewModel : ViewModelBase
    {
        public DelegateCommand ExportExcelCmd { get; private set; }
        public DelegateCommand ExportWordCmd { get; private set; }
        public DelegateCommand NextFormCmd { get; private set; }

        private string currentMeetingName = "";

        private IDialogService _ds;
        private MTGProgressMeetingResultService _meetingResultService;

        public MTGProgressMeetingResultViewModel(MTGProgressMeetingResultService service, IDialogService ds)
        {
            m_Logger.Info("会议结果 构造函数 开始");
            _ds = ds;
            _meetingResultService = service;

            //会议名称(导出文件名要带上)
            var meetingName =
                    Context.meetinginfo.SingleOrDefault(i => i.Key == Context.currentMeetingID);
            currentMeetingName = meetingName.Value.meeting_name;

            //命令
            ExportExcelCmd = new DelegateCommand(this.exportExcelEvent);
            ExportWordCmd = new DelegateCommand(this.exportWordEvent);
            NextFormCmd = new DelegateCommand(this.ArchivingYDEvent);
        }

        /// <summary>
        /// Shared with the worker and completion handlers, so each field must be set before
        /// RunWorkerAsync is called.
        /// </summary>
        Window window = null;
        string selectedPath = null;
        public void exportExcelEvent()
        {
            m_Logger.Info("会议结果 导出Excel事件 开始");
            // The active window becomes the wait dialog's owner and is passed to the export
            // service; if no window is active this stays null.
            window = System.Windows.Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive);

            selectedPath = _ds.SaveSingleFileDialog(null, "Excel 表格|*.xlsx", currentMeetingName);

            // An empty or null path means the save dialog was closed without choosing a file.
            if (string.IsNullOrEmpty(selectedPath))
            {
                return;
            }

            // The dialog service reports a failed overwrite by returning the literal "error"
            // instead of a path.
            if ("error".Equals(selectedPath))//覆盖保存时的异常
            {
                Utility.ShowMessage(MessageInfo.getMessageInfo("I0004"), MessageBoxButton.OK, "温馨提示", "确认", "取消", "是", "否");
                return;
            }

            try
            {
                BackgroundWorker BackWorker = new BackgroundWorker() { WorkerReportsProgress = false, WorkerSupportsCancellation = true };
                BackWorker.DoWork += new DoWorkEventHandler(this.backWork_Start);
                BackWorker.RunWorkerCompleted
                    += new RunWorkerCompletedEventHandler(this.backWork_RunWorkerCompletedStart);
                // The worker is started before the wait dialog is shown; the completion handler is
                // what closes that dialog.
                BackWorker.RunWorkerAsync();

                WaittingDlgHelper.ShowWaitDialog(window, "Excel文件导出开始...", "", "", 5, 280, 0, 12);

            }
            catch
            {
                m_Logger.Info(string.Format("异步加载画面-内存无法取到"));
            }

        }

        /// <summary>
        /// Written on the worker thread in backWork_Start and read in the completion handler, which
        /// runs only after DoWork has finished.
        /// </summary>
        bool bRet = false;//Sheet创建成功标识
        private void backWork_Start(object sender, DoWorkEventArgs e)
        {
            bRet = _meetingResultService.exportExcelFile(selectedPath, window);
        }


        private void backWork_RunWorkerCompletedStart(object sender, RunWorkerCompletedEventArgs e)
        {
            // The dialog is closed whether or not the export succeeded; a failed export shows no
            // message here.
            WaittingDlgHelper.CloseWaitDialog(window);

            if (bRet)
            {
                var msgResult = Utility.ShowMessage(MessageInfo.getMessageInfo("I0005"), MessageBoxButton.OKCancel, "温馨提示", "打开文件", "取消", "是", "否");
                // Only an OK answer opens the file, with the program the shell associates with its
                // extension.
                if (msgResult.Equals(MessageBoxResult.Cancel))//取消
                {
                    return;
                }
                else if (msgResult.Equals(MessageBoxResult.OK))//打开文件
                {
                    Process.Start(selectedPath);
                }
            }
        }

        public void exportWordEvent()
        {
            m_Logger.Info("会议结果 导出Word事件 开始");

            string selectedWordPath = _ds.SaveWordFileDialog(null, "Word 文档|*.docx", currentMeetingName);
            if (string.IsNullOrEmpty(selectedWordPath))
            {
                return;
            }

            if ("error".Equals(selectedWordPath))//覆盖保存时的异常
            {
                Utility.ShowMessage(MessageInfo.getMessageInfo("I0004"), MessageBoxButton.OK, "温馨提示", "确认", "取消", "是", "否");
                return;
            }

            // Unlike the Excel path, this runs on the calling thread with no wait dialog.
            bool isSuc = _meetingResultService.exportWordFile(selectedWordPath);

            if (isSuc)
            {
                var msgResult = Utility.ShowMessage(MessageInfo.getMessageInfo("I0005"), MessageBoxButton.OKCancel, "温馨提示", "打开文件", "取消", "是", "否");
                if (msgResult.Equals(MessageBoxResult.Cancel)) //取消
                {
                    return;
                }
                else if (msgResult.Equals(MessageBoxResult.OK))//打开文件
                {
                    Process.Start(selectedWordPath);
                }
            }
        }

        /// <summary>
        /// Bound to NextFormCmd; at present it only writes a log entry.
        /// </summary>
        public void ArchivingYDEvent()
        {
            m_Logger.Info("会议结果 归档至易董事件 开始");
        }

    }
}
