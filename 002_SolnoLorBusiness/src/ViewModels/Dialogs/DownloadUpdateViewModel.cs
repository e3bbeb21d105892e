/*
 * Drives the download-update dialog. Initializing fills the version number and update text. The
 * update command swaps the buttons, shows the progress bar, runs the download on a task and acts
 * on its integer result. Progress arrives through UpdateProgressChangedEvent, subscribed in the
 * constructor, and is written to downloadPercent on the UI dispatcher. The not-update command
 * publishes UpdateProgressCanceledEvent and closes the dialog.
 */
using System;
using System.Windows;
using Prism.Commands;
using SolnoLor.Business.Common;
using SolnoLor.Business.Common.Services;
using SolnoLor.Business.Converters.Framework;
using SolnoLor.Business.Services.Dialogs;
using System.Reflection;
using System.Threading.Tasks;
using VOUI.Controls;

namespace SolnoLor.Business.ViewModels.Dialogs
{
    public class DownloadUpdateViewModel : ViewModelBase
    {
        #region Property
        /// <summary>
        /// 版本号
        /// </summary>
        private String _BuildNo;

        public String BuildNo
        {
            get
            {
                return _BuildNo;
            }
            set
            {
                SetProperty(ref _BuildNo, value);
            }
        }

        /// <summary>
        /// 更新内容
        /// </summary>
        private String _UpdateContent;

        public String UpdateContent
        {
            get
            {
                return _UpdateContent;
            }
            set
            {
                SetProperty(ref _UpdateContent, value);
            }
        }

        /// <summary>
        /// 画面关闭可否?
        /// </summary>
        private Boolean _CloseStatus;

        public Boolean CloseStatus
        {
            get { return _CloseStatus; }
            set { SetProperty(ref _CloseStatus, value); }
        }

        /// <summary>
        /// 开始更新按钮显示?
        /// </summary>
        private String _UpdateVis;

        public String UpdateVis
        {
            get { return _UpdateVis; }
            set { SetProperty(ref _UpdateVis, value); }
        }

        /// <summary>
        /// 暂不更新按钮显示?
        /// </summary>
        private String _NotUpdateVis;

        public String NotUpdateVis
        {
            get { return _NotUpdateVis; }
            set { SetProperty(ref _NotUpdateVis, value); }
        }

        /// <summary>
        /// 进度条显示?
        /// </summary>
        private String _ProBarVis;

        public String ProBarVis
        {
            get { return _ProBarVis; }
            set { SetProperty(ref _ProBarVis, value); }
        }

        /// <summary>
        /// downloadPercent
        /// </summary>
        private String _downloadPercent;
        public String downloadPercent
        {
            get { return _downloadPercent; }
            set { SetProperty(ref _downloadPercent, value); }
        }
        #endregion

        #region Command

        /// <summary>
        /// Update
        /// </summary>
        public DelegateCommand UpdateButton { get; private set; }

        /// <summary>
        /// NotUpdate
        /// </summary>
        public DelegateCommand NotUpdateButton { get; private set; }
        #endregion


        DownloadUpdateService service = new DownloadUpdateService();
        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public DownloadUpdateViewModel()
        {
            // Initially only the start button is visible; the not-update button and the progress
            // bar stay hidden until update runs.
            UpdateVis = "Visible";

            NotUpdateVis = "Hidden";

            ProBarVis = "Hidden";

            CloseStatus = true;

            UpdateButton = new DelegateCommand(update);

            NotUpdateButton = new DelegateCommand(notUpdate);

            // Subscribed here so progress published while a download runs reaches ProgressChanged.
            EventAggregator.GetEvent<UpdateProgressChangedEvent>().Subscribe(ProgressChanged);
        }

        private void ProgressChanged(float obj)
        {
            // The float becomes text with the current culture and no format, e.g. 42.5 becomes
            // "42.5"; no percent sign is added here.
            string str = obj.ToString();
            UpdateProgress(str);
        }

        /// <summary>
        /// 按钮方法
        /// </summary>
        private async void update()
        {
            // While downloading, the start button is hidden and the not-update button shown, so a
            // running download can be cancelled through the cancel event.
            CloseStatus = false;

            UpdateVis = "Hidden";

            NotUpdateVis = "Visible";

            ProBarVis = "Visible";

            // Start schedules LoadEventAsync on the current task scheduler, and the await resumes
            // this method once it returns a result code.
            var task = new Task<int>(LoadEventAsync);
            task.Start();
            var returnResult = await task;
            // Result codes: 1 shuts the application down, -2 shows E0023 and closes the dialog,
            // and -1 leaves the dialog as it is; any other value also falls through with no
            // action.
            switch (returnResult)
            {
                case 1:
                    Application.Current.Shutdown();
                    break;
                case -1:
                    break;
                case -2:
                    Utility.ShowMessage(MessageInfo.getMessageInfo("E0023"));
                    Utility.CloseWin(this);
                    break;
            }
        }

        private int LoadEventAsync()
        {
            // config.ini is looked up in the folder of the executing assembly, found by cutting
            // the assembly path at its last backslash; the UPDATE_URL key of the CONFIG section
            // gives the download address, with an empty default.
            string configPath = System.Reflection.Assembly.GetExecutingAssembly().Location;
            configPath = configPath.Substring(0, configPath.LastIndexOf('\\'));
            string sUpdateUrl = ComReadIniFile.readMessageIni("CONFIG", "UPDATE_URL", "", configPath + "\\config.ini");
            // The package goes to a fixed local zip path, and the service's integer result is
            // passed straight back to update.
            int intResult = service.setUpdateContent("C:\\MIVALIN\\Update\\SolnoLor_Windows_Update.zip", sUpdateUrl);
            return intResult;
        }
        #endregion

        #region 暂不更新
        /// <summary>
        /// 按钮方法
        /// </summary>
        public void notUpdate()
        {
            // Publishing first means subscribers receive the cancellation before Utility.CloseWin
            // is called.
            EventAggregator.GetEvent<UpdateProgressCanceledEvent>().Publish(true);
            Utility.CloseWin(this);
        }
        #endregion

        #region Method
        /// <summary>
        /// Sets the version number and update text that the dialog shows; it is called by whoever
        /// opens the dialog.
        /// </summary>
        public void Initializing(string sVersionNo, string sUpdateContent)
        {
            BuildNo = sVersionNo;
            UpdateContent = sUpdateContent;
            RaisePropertyChanged("BuildNo");
            RaisePropertyChanged("UpdateContent");
        }

        /// <summary>
        /// 设置进度值
        /// </summary>
        /// <param name="_downloadPercent"></param>
        private void UpdateProgress(string _downloadPercent)
        {
            //主线程使用  
            Application.Current.Dispatcher.Invoke(
             (Action)(() =>
               {
                   // Dispatcher.Invoke runs this assignment on the UI thread and blocks the caller
                   // until it is done, so progress events raised on another thread can set the
                   // bound property.
                   this.downloadPercent = _downloadPercent;
               }
             ));

        }
        #endregion


    }

}
