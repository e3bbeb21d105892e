/*
 * Backs the meeting-result menu. It exports results to an Excel or Word file whose path comes from
 * the dialog service, and it archives the meeting data through the upload service. Excel export
 * and upload run on a BackgroundWorker while a wait dialog covers the active window. Each worker
 * hands its result back through a field (bRet or sErrMsg), which the completion handler reads
 * after it closes the wait dialog. Word export runs synchronously on the calling thread. The
 * current meeting's name, looked up once in the constructor, is the default file name in both save
 * dialogs.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using Prism.Commands;
using System.Windows.Input;
using VOUI.Controls;
using System.Windows;
using System.Security.Cryptography;
using VOCore.Services;
using System.Diagnostics;
using System.Windows.Controls;
using System.ComponentModel;
using NPOI.HSSF.Util;
using NPOI.SS.UserModel;
using NPOI.HSSF.UserModel;
using NPOI.XSSF.UserModel;
using NPOI.SS.Util;
using NPOI.XSSF.Util;
using NPOI.Util;
using MessageBoxButton = VOUI.Controls.MessageBoxButton;
using MessageBoxResult = VOUI.Controls.MessageBoxResult;
using Window = System.Windows.Window;

using SolnoLor.Business.Common;
using static SolnoLor.Business.Common.Constant;
using SolnoLor.Business.DTO.MTGProgress;
using SolnoLor.Business.Entity.SingleTable;
using SolnoLor.Business.Services;
using SolnoLor.Business.Views.Dialogs;
using SolnoLor.Business.ViewModels.Dialogs;
using SolnoLor.Business.Common.ComWaitting;
using SolnoLor.Business.Services.MTGProgress;
using SolnoLor.Business.Common.Services;

namespace SolnoLor.Business.ViewModels.MTGProgress
{
    /// <summary>
    /// 现场表决菜单 ViewModel Class
    /// </summary>
    public class MTGProgressVoteMenuViewModel : ViewModelBase
    {
        #region 意向录入菜单选中
        private int selected_index = 0;
        /// <summary>
        /// Bound selected index of the menu. The constructor sets the backing field directly, so
        /// that initial 0 raises no notification.
        /// </summary>
        public int Selected_Index
        {
            get
            {
                return this.selected_index;
            }
            set
            {
                SetProperty(ref this.selected_index, value);
            }
        }
        #endregion 意向录入菜单选中

        #region 字段
        /// <summary>
        /// 当前活动窗口
        /// </summary>
        private Window window;
        /// <summary>
        /// 选择的Excel保存路径
        /// </summary>
        private string selectedPath;
        /// <summary>
        /// 对话框Service
        /// </summary>
        private IDialogService _ds;
        /// <summary>
        /// Excel导出结果
        /// </summary>
        private bool bRet;
        /// <summary>
        /// 归档错误信息
        /// </summary>
        private string sErrMsg;
        /// <summary>
        /// 会议结果Service
        /// </summary>
        private MTGProgressMeetingResultService meetingResultService;
        /// <summary>
        /// 归档Service
        /// </summary>
        private MTGProgressUploadService UpService;
        #endregion 字段

        #region Bind
        public DelegateCommand ExportExcelCmd
        {
            get;
            private set;
        }
        public DelegateCommand ExportWordCmd
        {
            get;
            private set;
        }
        public DelegateCommand ArchivingYDCmd
        {
            get;
            private set;
        }
        /// <summary>
        /// Filled in the constructor and passed as the default file name to both save dialogs.
        /// </summary>
        private string currentMeetingName = "";
        #endregion

        #region 构造函数 MTGProgressVoteMenuViewModel
        /// <summary>
        /// 现场表决菜单 ViewModel Class 构造函数
        /// </summary>
        /// <param name="ds">IDialogService</param>
        public MTGProgressVoteMenuViewModel(IDialogService ds)
        {
            // 现场会议结果统计
            this.meetingResultService = new MTGProgressMeetingResultService();

            this._ds = ds;
            // 归档至易董按钮事件
            this.UpService = new MTGProgressUploadService();
            /* View层数据关联设定 start */
            //向Excel导出按钮
            this.ExportExcelCmd = new DelegateCommand(this.exportExcelEvent);
            //向Word导出按钮
            this.ExportWordCmd = new DelegateCommand(this.exportWordEvent);
            //归档至易董按钮事件
            this.ArchivingYDCmd = new DelegateCommand(this.ArchivingYDEvent);
            /* View层数据关联设定 end */
            KeyValuePair<string, meetingInfoEntity> meetInfo = Context.meetinginfo.SingleOrDefault(i => i.Key == Context.currentMeetingID);
            // The current meeting must be in Context.meetinginfo. With no match, SingleOrDefault
            // yields a default pair whose Value is null, and this line throws.
            currentMeetingName = meetInfo.Value.meeting_name;
            // 会议结果菜单栏默认选中结果导出
            this.selected_index = 0;
        }
        #endregion 构造函数 MTGProgressVoteMenuViewModel


        #region 向Excel导出bind事件 ExportExcelEvent
        /// <summary>
        /// Excel表格导出按钮响应
        /// </summary>
        public void exportExcelEvent()
        {
            m_Logger.Info("会议结果 导出Excel事件 开始");
            // Stored in a field so that the worker and the completion handler use the same window,
            // both for the export call and for closing the wait dialog.
            this.window = Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive);
            selectedPath = _ds.SaveSingleFileDialog(null, "Excel 表格|*.xlsx", currentMeetingName);//弹出保存excel文件路径窗口
            // A null or empty path returns without exporting. The dialog service's "error" result
            // shows I0004 instead.
            if (string.IsNullOrEmpty(selectedPath))
            {
                return;
            }
            if ("error".Equals(selectedPath))
            {
                Utility.ShowMessage(MessageInfo.getMessageInfo("I0004"));//Excel导出异常，请联系系统管理员进行处理。
                return;
            }
            
            try
            {
                // DoWork runs the export off the UI thread. RunWorkerCompleted is raised back on
                // the UI thread when the worker is started from it, which is where the wait dialog
                // is closed.
                BackgroundWorker worker = new BackgroundWorker();
                worker.WorkerReportsProgress = false;
                worker.WorkerSupportsCancellation = true;
                worker.DoWork += new DoWorkEventHandler(backWork_Start);
                worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backWork_RunWorkerCompletedStart);
                worker.RunWorkerAsync();
                // The wait dialog is shown after RunWorkerAsync, and it is closed only by the
                // completion handler.
                WaittingDlgHelper.ShowWaitDialog(window, "Excel文件导出开始...", "", "", 5, 320, 0, 14);
            }
            catch
            {
                m_Logger.Info(string.Format("异步加载画面-内存无法取到"));
            }
       }
        /// <summary>
        /// バックワーク 開始
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void backWork_Start(object sender, DoWorkEventArgs e)
        {
            //异步的方式进行文档的导出操作
            bRet = meetingResultService.exportExcelFile(selectedPath, window);

        }
        /// <summary>
        /// バックワーク 終了
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void backWork_RunWorkerCompletedStart(object sender, RunWorkerCompletedEventArgs e)
        {
            // bRet was set by backWork_Start. When it is false, nothing further is shown; OK opens
            // the saved workbook with its default program.
            WaittingDlgHelper.CloseWaitDialog(window);
            if (bRet)
            {
                var dialogResult = Utility.ShowMessage(MessageInfo.getMessageInfo("I0005"), MessageBoxButton.OKCancel, "温馨提示", "打开文件"); //Excel文件已经导出完成，是否需要打开?
                if (dialogResult.Equals(MessageBoxResult.Cancel))
                    return;
                else if (dialogResult.Equals(MessageBoxResult.OK))
                    Process.Start(selectedPath);
            }
        }
        #endregion 向Excel导出bind事件 ExportExcelEvent

        #region 向Word导出 bind事件-exportWordEvent
        /// <summary>
        /// 向Word导出 bind事件
        /// </summary>
        public void exportWordEvent()
        {
            m_Logger.Info("会议结果 导出Word事件 开始");
            //获得保存地址
            string filePath = _ds.SaveWordFileDialog(null, "Word 文档|*.docx", currentMeetingName);
            if (string.IsNullOrEmpty(filePath))
            {
                return;
            }
            if ("error".Equals(filePath))
            {
                Utility.ShowMessage(MessageInfo.getMessageInfo("I0004"));//Excel导出异常，请联系系统管理员进行处理。
                return;
            }
            
            // Runs on the calling thread with no wait dialog, and afterwards reuses the same I0005
            // prompt as the Excel export.
            if (meetingResultService.exportWordFile(filePath))
            {
                var dialogResult = Utility.ShowMessage(MessageInfo.getMessageInfo("I0005"), MessageBoxButton.OKCancel, "温馨提示", "打开文件"); //Excel文件已经导出完成，是否需要打开?
                if (dialogResult.Equals(MessageBoxResult.Cancel))
                    return;
                else if (dialogResult.Equals(MessageBoxResult.OK))
                    Process.Start(filePath);
            }
        }
        #endregion 向Word导出 bind事件 exportWordEvent

        #region 归档至易董的操作
        /// <summary>
        /// 归档至易董
        /// </summary>
        public void ArchivingYDEvent() {
            m_Logger.Info("会议结果 归档至易董事件 开始");
            MTGProgressUploadService serUp = new MTGProgressUploadService();

                // Captured for doUploadData and for closing the wait dialog in the completion
                // handler.
                this.window = Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive);
                //归档至易董的时候，出现等待
                try
                {
                    BackgroundWorker worker = new BackgroundWorker();
                    worker.WorkerReportsProgress = false;
                    worker.WorkerSupportsCancellation = true;
                    worker.DoWork += new DoWorkEventHandler(UploadWork_Start);
                    worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(UploadWork_RunWorkerCompletedStart);
                    worker.RunWorkerAsync();
                    WaittingDlgHelper.ShowWaitDialog(window, "正在执行归档至易董...", "", "", 5, 280, 0, 14);
                }
                catch
                {
                    m_Logger.Info(string.Format("异步加载画面-内存无法取到"));
                }
        }
        /// <summary>
        /// バックワーク 開始
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UploadWork_Start(object sender, DoWorkEventArgs e)
        {
            // doUploadData returns an error text. A null or empty result means the upload
            // succeeded.
            sErrMsg = UpService.doUploadData(window);

        }
        /// <summary>
        /// バックワーク 終了
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UploadWork_RunWorkerCompletedStart(object sender, RunWorkerCompletedEventArgs e)
        {

            WaittingDlgHelper.CloseWaitDialog(window);
            // An upload that throws (no connection, a reply that is not JSON) ends here with
            // e.Error set and sErrMsg unset: it failed.
            if (e.Error != null)
            {
                sErrMsg = e.Error.GetBaseException().Message;
            }
            // Success shows I0024. Otherwise I0025 is shown with the error text appended.
            if (string.IsNullOrEmpty(sErrMsg))//成功
            {
                Utility.ShowMessage(MessageInfo.getMessageInfo("I0024"));
            }
            else {
                Utility.ShowMessage(MessageInfo.getMessageInfo("I0025") + sErrMsg);
            }
        }
    #endregion 归档至易董的操作
    }

}
