/*
 * Tracks two meeting stages: the stage the meeting has reached and the stage the progress screen
 * is showing. Events raised elsewhere keep both values up to date. The constructor loads its
 * starting state from the shared Context and subscribes to three events. Navigate maps a view name
 * to a stage, publishes that stage and loads the view into the progress region. Because this
 * instance also listens for that event, its own NowProgressChanged handler runs as well.
 */
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;
using System;
using System.Linq;
using SolnoLor.Business.Common;
using SolnoLor.Business.Converters.Framework;
using SolnoLor.Business.Entity.SingleTable;
using static SolnoLor.Business.Common.Constant;

namespace SolnoLor.Business.ViewModels.MTGProgress
{
    /// <summary>
    /// 会议进度
    /// </summary>
    public class MTGProgressContainerViewModel:ViewModelBase
    {
        private string _currentMeetingName;
        public string currentMeetingName
        {
            get { return _currentMeetingName; }
            set { SetProperty(ref _currentMeetingName, value); }
        }

        private MEETING_PROCESS _currentMeetingProgress;
        public MEETING_PROCESS currentMeetingProgress
        {
            get { return _currentMeetingProgress; }
            set { SetProperty(ref _currentMeetingProgress, value); }
        }

        private MEETING_PROCESS _nowMeetingProgress;
        public MEETING_PROCESS nowMeetingProgress
        {
            get { return _nowMeetingProgress; }
            set { SetProperty(ref _nowMeetingProgress, value); }
        }

        private bool _isProcessing;
        public bool isProcessing
        {
            get { return _isProcessing; }
            set { SetProperty(ref _isProcessing, value); }
        }
        /// <summary>
        /// 执行导航
        /// </summary>
        public DelegateCommand<String> NavigateCommand { get; private set; }

        public MTGProgressContainerViewModel()
        {
            // The view model starts as busy and on the live-sign stage until DataProcessingEvent
            // or NowProgressChangedEvent reports otherwise; the reached stage is read from Context
            // only once, here.
            isProcessing = true;
            nowMeetingProgress = MEETING_PROCESS.LIVE_SIGN;
            var meetingInfo= Context.meetinginfo.SingleOrDefault(i => i.Key == Context.currentMeetingID);//获取基本信息
            currentMeetingName = meetingInfo.Value.meeting_name;
            currentMeetingProgress = Context.currentMeetingProcess;
            EventAggregator.GetEvent<ProgressChangedEvent>().Subscribe(ProgressChanged);
            EventAggregator.GetEvent<NowProgressChangedEvent>().Subscribe(NowProgressChanged);
            EventAggregator.GetEvent<DataProcessingEvent>().Subscribe(ProcessChanged);
            NavigateCommand = new DelegateCommand<string>(Navigate);
        }

        /// <summary>
        /// The payload is inverted, so a true payload means processing has finished and sets
        /// isProcessing to false.
        /// </summary>
        private void ProcessChanged(bool obj)
        {
            isProcessing = !obj;
        }

        private void ProgressChanged(decimal obj)
        {
            // Event payloads are decimals, and the cast to int truncates toward zero, so 3.9
            // becomes stage value 3. RaisePropertyChanged repeats the notification because
            // SetProperty raises nothing when the value has not changed.
            currentMeetingProgress = (MEETING_PROCESS)((int)obj);
            RaisePropertyChanged("currentMeetingProgress");
        }
        private void NowProgressChanged(decimal obj)
        {
            // Uses the same decimal-to-stage conversion as ProgressChanged, but for the stage
            // currently on screen.
            nowMeetingProgress= (MEETING_PROCESS)((int)obj);
            RaisePropertyChanged("nowMeetingProgress");
        }
        private void Navigate(String navigatePath)
        {
            if (navigatePath != null)
            {
                Constant.MEETING_PROCESS obj;
                // For example, "MTGProgressVoteMenu" maps to VOTE_TOTAL. An unknown name falls
                // back to LIVE_SIGN but is still passed unchanged to RequestNavigate.
                switch (navigatePath)
                {
                    case "MTGProgressLiveSign":
                        obj = Constant.MEETING_PROCESS.LIVE_SIGN;
                        break;
                    case "MTGProgressVoteInput":
                        obj = Constant.MEETING_PROCESS.VOTE_INPUT;
                        break;
                    case "MTGProgressNetworkVote":
                        obj = Constant.MEETING_PROCESS.NETWORK_VOTE;
                        break;
                    case "MTGProgressVoteMenu":
                        obj = Constant.MEETING_PROCESS.VOTE_TOTAL;
                        break;
                    default:
                        obj = Constant.MEETING_PROCESS.LIVE_SIGN;
                        break;
                }
              
                // The stage is sent as a decimal to match the event's payload type; since this
                // instance is subscribed, nowMeetingProgress updates through NowProgressChanged.
                this.EventAggregator.GetEvent<NowProgressChangedEvent>().Publish((decimal)(int)obj);
                this.RegionManager.RequestNavigate("MTGProgressViewRegion", new Uri(navigatePath, UriKind.Relative));
            }
        }
    }
    
}
