/*
 * Handles the attend-registration step when no attending holder is registered yet. One command
 * opens the holder picker dialog, and the other skips straight to on-site sign-in. Both read
 * Context.currentMeetingID, so a meeting must be selected before either command runs. The skip
 * path also records meeting progress before it navigates.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Prism.Commands;
using Prism.Regions;
using SolnoLor.Business.Common;
using SolnoLor.Business.Views.Dialogs;
using SolnoLor.Business.DTO.Dialogs;
using SolnoLor.Business.Services;
using static SolnoLor.Business.Common.Constant;
using SolnoLor.Business.Common.Services;
using SolnoLor.Business.ViewModels.Dialogs;

namespace SolnoLor.Business.ViewModels.MTGInfo
{
    public class MTGInfoAttendRegisterNotViewModel : ViewModelBase
    {
        /// <summary>
        /// 申请并签到按钮执行的命令
        /// </summary>
        public DelegateCommand RegisterNotCommand { get; private set; }
        /// <summary>
        /// 跳过签到按钮执行的命令
        /// </summary>
        public DelegateCommand PassCommand { get; private set; }
        public MTGInfoAttendRegisterNotViewModel()
        {
            this.RegisterNotCommand = new DelegateCommand(AttendRegisterNotEvent);
            this.PassCommand = new DelegateCommand(PassSkipEvent);
        }
        /// <summary>
        /// 添加参会股东
        /// </summary>
        public void AttendRegisterNotEvent()
        {
            m_Logger.Info("添加参会股东事件处理 开始");
            ChoiceHolder win = new ChoiceHolder();

            ChoiceHolderDTO dto = new ChoiceHolderDTO();
            // The picker is scoped to the current meeting and opened in the Attend_holder_no mode,
            // which is passed with the DTO to the dialog's view model before the window is shown.
            dto.meeting_id = Context.currentMeetingID;
            ((ChoiceHolderViewModel)win.DataContext).Initializing(dto, SELECT_HOLDER_FROM.Attend_holder_no);
            //显示当前窗体的父窗体为活动窗体
            win.Owner = Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive);
            // ShowDialog blocks until the picker closes, so the end log entry is written only
            // after the dialog is dismissed.
            win.ShowDialog();
            m_Logger.Info("添加参会股东事件处理 结束");
        }
        /// <summary>
        /// 跳过现场签到
        /// </summary>
        private void PassSkipEvent()
        {
            m_Logger.Info("跳过---现场签到处理 开始");
            ComProcessServices comProcessService = new ComProcessServices();
            //更新会议进度
            comProcessService.updateMeetingProcess(Context.currentMeetingID, MEETING_PROCESS.LIVE_SIGN, true);
            // LIVE_SIGN progress is saved before leaving. The content region is switched to the
            // progress container first, and only then is the progress view region pointed at the
            // live sign-in view.
            RegionManager.RequestNavigate("ContentRegion", "MTGProgressContainer");

            RegionManager.RequestNavigate("MTGProgressViewRegion", "MTGProgressLiveSign");
            m_Logger.Info("跳过---现场签到处理 结束");
        }
    }
}
