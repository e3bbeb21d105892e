/*
 * Backs the update-version dialog, whose only command, not updating, publishes
 * UpdateProgressCanceledEvent with true and then closes the dialog. The constructor sets both
 * visibility strings to "Visible" and CloseStatus to true, and nothing in this class changes them
 * afterwards.
 */
using Prism.Commands;
using System;
using System.Windows;
using SolnoLor.Business.Common;
using SolnoLor.Business.Converters.Framework;

namespace SolnoLor.Business.ViewModels.Dialogs
{
    public class DownloadUpdateVersionViewModel : ViewModelBase
    {
        #region Property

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
        /// 进度条展示?
        /// </summary>
        private String _NotUpdateVis;
        public String NotUpdateVis
        {
            get { return _NotUpdateVis; }
            set { SetProperty(ref _NotUpdateVis, value); }
        }

        /// <summary>
        /// 进度条非展示?
        /// </summary>
        private String _uploadTextNoVis;
        public String uploadTextNoVis
        {
            get { return _uploadTextNoVis; }
            set { SetProperty(ref _uploadTextNoVis, value); }
        }
        #endregion

        #region Command

        /// <summary>
        /// 暂不更新
        /// </summary>
        public DelegateCommand NotUpdateButton { get; private set; }
        #endregion

        #region 构造函数
        /// <summary>
        /// 更新版本构造函数
        /// </summary>
        public DownloadUpdateVersionViewModel()
        {
            // Visibility is held as plain strings such as "Visible" rather than as a Visibility
            // value.
            NotUpdateVis = "Visible";

            uploadTextNoVis = "Visible";

            // CloseStatus starts true here and stays true, unlike the download dialog's update
            // path, which sets it to false.
            CloseStatus = true;

            NotUpdateButton = new DelegateCommand(notUpdate);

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

    }
}
