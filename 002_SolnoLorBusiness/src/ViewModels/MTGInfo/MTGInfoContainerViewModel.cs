/*
 * Hosts the meeting-information wizard. It shows the current meeting's name and progress and swaps
 * the step views inside MTGInfoViewRegion. State arrives through three aggregator events: overall
 * progress, the step currently on screen, and a processing flag. Navigate publishes the on-screen
 * step event itself, so the displayed step is updated through the same subscription that serves
 * other publishers. The attend and import commands each choose between two views by querying a
 * service or DAO for the current meeting.
 */
using Prism.Commands;
using Prism.Regions;
using System;
using SolnoLor.Business.Views.MTGInfo;
using SolnoLor.Business.Common;
using static SolnoLor.Business.Common.Constant;
using SolnoLor.Business.Converters.Framework;
using SolnoLor.Business.Services.MTGInfo;
using SolnoLor.Business.DAO.MTGInfo;
using System.Linq;
using SolnoLor.Business.DTO.MTGInfo;
using SolnoLor.Business.Entity.SingleTable;

namespace SolnoLor.Business.ViewModels.MTGInfo
{
    public class MTGInfoContainerViewModel : ViewModelBase
    {
        #region 成员变量
        /// <summary>
        /// 当前会议名称
        /// </summary>
        private String _currentMeetingName;

        /// <summary>
        /// 当前会议进度
        /// </summary>
        private MEETING_PROCESS _currentMeetingProgress;

        /// <summary>
        /// 当前画面进度
        /// </summary>
        private MEETING_PROCESS _nowMeetingProgress;

        /// <summary>
        /// 是否正在处理(载中)，用于按钮控制
        /// </summary>
        private bool _isProcessing;

        public String currentMeetingName
        {
            get { return _currentMeetingName; }
            set { SetProperty(ref this._currentMeetingName, value); }
        }

        public MEETING_PROCESS currentMeetingProgress
        {
            get { return _currentMeetingProgress; }
            set { SetProperty(ref this._currentMeetingProgress, value); }
        }

        public MEETING_PROCESS nowMeetingProgress
        {
            get { return _nowMeetingProgress; }
            set { SetProperty(ref this._nowMeetingProgress, value); }
        }

        /// <summary>
        /// Set to true at construction and afterwards only through ProcessChanged, which stores the
        /// inverse of the published flag.
        /// </summary>
        public bool isProcessing
        {
            get { return _isProcessing; }
            set { SetProperty(ref this._isProcessing, value); }
        }
        #endregion


        #region 命令
        public DelegateCommand<string> NavigateCommand { get; private set; }
        public DelegateCommand AttendNavigateCommand { get; private set; }
        public DelegateCommand ImportNavigateCommand { get; private set; }
        #endregion

        public MTGInfoContainerViewModel()
        {
            // Starts with isProcessing true and the on-screen step at BASIC_INFO until an event
            // reports otherwise.
            isProcessing = true;
            nowMeetingProgress = MEETING_PROCESS.BASIC_INFO;
            //根据meeting_id获取会议名称，绑定当前会议名称展示框
            var meetingInfo = Context.meetinginfo.SingleOrDefault(i => i.Key == Context.currentMeetingID);
            // Context.meetinginfo needs an entry for the current meeting ID: SingleOrDefault
            // yields a default pair when none matches, and its Value is read here without a check.
            currentMeetingName = meetingInfo.Value.meeting_name;
            currentMeetingProgress = Context.currentMeetingProcess;

            //进度数据更新
            this.EventAggregator.GetEvent<ProgressChangedEvent>().Subscribe(ProgressChanged);
            this.EventAggregator.GetEvent<NowProgressChangedEvent>().Subscribe(NowProgressChanged);
            //是否正在处理(载中)，用于按钮控制
            this.EventAggregator.GetEvent<DataProcessingEvent>().Subscribe(ProcessChanged);
            //事件绑定
            this.NavigateCommand        = new DelegateCommand<string>((navigatePath) => Navigate(navigatePath));
            this.AttendNavigateCommand  = new DelegateCommand(() => AttendNavigate());
            this.ImportNavigateCommand  = new DelegateCommand(() => ImportNavigate());
        }

        /// <summary>
        /// 是否正在处理(载中)处理
        /// </summary>
        /// <param name="obj"></param>
        private void ProcessChanged(bool obj)
        {
            // Inverts the published value: a DataProcessingEvent carrying true sets isProcessing
            // to false, and one carrying false sets it to true.
            isProcessing = ! obj;
        }

        /// <summary>
        /// 有已登记参会股东时进入登记完成画面，否则进入未登记画面
        /// </summary>
        private void AttendNavigate()
        {
            MTGInfoContainerService mtgInfoSrvc = new MTGInfoContainerService();

            // Decided on each call by the service's hasImplicationHolder check for the current
            // meeting; GoNext in the motion step makes the same test.
            if (mtgInfoSrvc.hasImplicationHolder(Context.currentMeetingID))
            {
                RegionManager.RequestNavigate("MTGInfoViewRegion", "MTGInfoAttendRegisterFinish");
            }
            else
            {
                RegionManager.RequestNavigate("MTGInfoViewRegion", "MTGInfoAttendRegisterNot");
            }
        }

        /// <summary>
        /// 判断以下情况,
        /// 情况1：之前没有导入过股东名册--->进入选择股东名册导入方法窗口画面
        /// 情况2：如果导入过的话--->进入导入后参会股东名册画面
        /// </summary>
        private void ImportNavigate()
        {
            // Unlike the basic-info step, which asks its service for an import status, this branch
            // tests the DAO's merge data directly, and a null result leads to the import-method
            // view.
            MTGInfoRosterImportDAO rosterImportDAO = new MTGInfoRosterImportDAO();
            //导入过的话,但获取了得的原股东名册对象为空的时候，还是要进入选择股东名册导入方法窗口画面
            if (rosterImportDAO.getMergeInfoData(Context.currentMeetingID) == null)
            {
                    RegionManager.RequestNavigate("MTGInfoViewRegion", "MTGInfoRosterImport");
            }
            else
            {
                RegionManager.RequestNavigate("MTGInfoViewRegion", "MTGInfoAfterImport");
            }
        }

        /// <summary>
        /// 更新当前会议进度
        /// </summary>
        /// <param name="obj"></param>
        private void ProgressChanged(decimal obj)
        {
            // The decimal payload is truncated to int before the enum cast, so 4.9 maps to the
            // same step as 4. The explicit RaisePropertyChanged notifies bindings even when the
            // value is unchanged, a case in which SetProperty alone raises nothing.
            currentMeetingProgress = (MEETING_PROCESS)((int)obj);
            RaisePropertyChanged("currentMeetingProgress");
        }

        /// <summary>
        /// 更新当前画面进度
        /// </summary>
        /// <param name="obj"></param>
        private void NowProgressChanged(decimal obj)
        {
            // Same conversion as ProgressChanged; this handler also receives the step that
            // Navigate publishes.
            nowMeetingProgress = (MEETING_PROCESS)((int)obj);
            RaisePropertyChanged("nowMeetingProgress");
        }
        /// <summary>
        /// view跳转
        /// </summary>
        /// <param name="navigatePath"></param>
        private void Navigate(string navigatePath)
        {
            // A null path does nothing: no event is published and no navigation is requested.
            if (navigatePath != null)
            {
                MEETING_PROCESS state;
                // Maps the view name to its wizard step. Both roster views share ROSTER_IMPORT,
                // both attend-register views share ATTEND_REGISTER, and any other name falls back
                // to BASIC_INFO; for example, "MTGInfoAfterImport" publishes ROSTER_IMPORT.
                switch (navigatePath)
                {
                    case "MTGInfoBasicInfo":
                        state = MEETING_PROCESS.BASIC_INFO;
                        break;
                    case "MTGInfoRosterImport":
                        state = MEETING_PROCESS.ROSTER_IMPORT;
                        break;
                    case "MTGInfoMotionInfo":
                        state = MEETING_PROCESS.MOTION_INFO;
                        break;
                    case "MTGInfoAfterImport":
                        state = MEETING_PROCESS.ROSTER_IMPORT;
                        break;
                    case "MTGInfoAttendRegisterNot":
                        state = MEETING_PROCESS.ATTEND_REGISTER;
                        break;
                    case "MTGInfoAttendRegisterFinish":
                        state = MEETING_PROCESS.ATTEND_REGISTER;
                        break;
                    default:
                        state = MEETING_PROCESS.BASIC_INFO;
                        break;
                }

                // The step is published before navigating, so nowMeetingProgress changes through
                // this view model's own subscription before the view request is made. The path is
                // then passed on as a relative URI.
                this.EventAggregator.GetEvent<NowProgressChangedEvent>().Publish((decimal)state);
                this.RegionManager.RequestNavigate("MTGInfoViewRegion", new Uri(navigatePath, UriKind.Relative));
            }
        }
    }
}
