/*
 * Moves the meeting's recorded progress step forward and tells the UI about it.
 * updateMeetingProcess writes the step through MeetingProcessInfoDAO, copies it into the shared
 * Context.currentMeetingProcess, and publishes it as a decimal on two events.
 * updateUIMeetingProcess only publishes the current-step event and leaves the database and Context
 * unchanged.
 */
using SolnoLor.Business.Entity.Common;
using SolnoLor.Business.DAO.Common;
using SolnoLor.Business.Converters.Framework;
using SolnoLor.Business.Common.Services;

namespace SolnoLor.Business.Common.Services
{
    public class ComProcessServices : ViewModelBase
    {
        /// <summary>
        /// 更新股东大会进度
        /// </summary>
        /// <param name="id">股东大会标识</param>
        public void updateMeetingProcess(string id, Constant.MEETING_PROCESS meetingProcess, bool isCompareCurrentProcess = true)
        {
            MeetingProcessInfoDAO dao = new MeetingProcessInfoDAO();

            // With comparison on, progress only moves forward. A step that is not later than
            // Context.currentMeetingProcess is neither saved nor sent to the progress ring, but it
            // is still published as the step now shown.
            if (isCompareCurrentProcess)
            {
                if (Context.currentMeetingProcess < meetingProcess)
                {
                    dao.updateMeetingProcessInfoTable(id, meetingProcess);
                    // Context is set only after the DAO write returns, so a write that throws
                    // leaves the cached step as it was.
                    Context.currentMeetingProcess = meetingProcess;

                    // 框架显示圓形进度条
                    EventAggregator.GetEvent<ProgressChangedEvent>().Publish((decimal)meetingProcess);
                    EventAggregator.GetEvent<NowProgressChangedEvent>().Publish((decimal)meetingProcess);
                }
                else
                {
                    EventAggregator.GetEvent<NowProgressChangedEvent>().Publish((decimal)meetingProcess);
                }
            }
            else
            {
                // Without comparison the step is always written and cached, so an earlier step
                // overwrites a later one here.
                dao.updateMeetingProcessInfoTable(id, meetingProcess);
                Context.currentMeetingProcess = meetingProcess;

                // 框架显示圓形进度条
                EventAggregator.GetEvent<ProgressChangedEvent>().Publish((decimal)meetingProcess);
                EventAggregator.GetEvent<NowProgressChangedEvent>().Publish((decimal)meetingProcess);
            }
        }

        /// <summary>
        /// 更新UI进度界面
        /// </summary>
        /// <param name="meetingProcess"></param>
        public void updateUIMeetingProcess(string id, Constant.MEETING_PROCESS meetingProcess)
        {
            EventAggregator.GetEvent<NowProgressChangedEvent>().Publish((decimal)meetingProcess);
        }
    }
}
