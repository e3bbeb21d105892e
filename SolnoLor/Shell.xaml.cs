using System;
using System.ComponentModel;
using log4net;
using MahApps.Metro.Controls;
using Prism.Events;
using SolnoLor.Business.Converters.Framework;
using SolnoLor.Business.Services.Home;

namespace SolnoLor
{
    /// <summary>
    /// Main window holding the TopPanelRegion and ContentRegion. It may be closed only while the
    /// last ExitEnabledEvent said so, and uploads the meeting progress when it closes.
    /// </summary>
    public partial class Shell : MetroWindow
    {
        private static readonly ILog m_Logger = LogManager.GetLogger(typeof(Shell));
        private bool _exitEnabled = true;

        public Shell(IEventAggregator eventAggregator)
        {
            InitializeComponent();
            eventAggregator.GetEvent<ExitEnabledEvent>().Subscribe(enabled => _exitEnabled = enabled);
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            if (!_exitEnabled)
            {
                e.Cancel = true;
                return;
            }
            // A network failure must not keep the window open.
            try
            {
                new ProgressUploadOnExitService().doUploadProgress();
            }
            catch (Exception ex)
            {
                m_Logger.Error("退出时上传会议进程失败", ex);
            }
            base.OnClosing(e);
        }
    }
}
