/*
 * Backs the meeting list page, and the constructor does all of the loading. It allows exit, fills
 * the meeting list through HomeIndexService by ref, unlocks meetings, and then copies each meeting
 * into the shared Context.meetinginfo, but only on a zero result and only when that map is empty.
 * The result decides which command exists: 0 creates StartProgressCommand, -2 creates
 * NoMeetingCommand, and any other value leaves both null. StartProgress stores the chosen id in
 * Context.currentMeetingID, the value MeetingLoadingScreenViewModel works on, and then navigates.
 */
using log4net;
using Prism.Commands;
using Prism.Regions;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using SolnoLor.Business.Common;
using SolnoLor.Business.Common.Services;
using SolnoLor.Business.Converters.Framework;
using SolnoLor.Business.DTO.Home;
using SolnoLor.Business.Entity.SingleTable;
using SolnoLor.Business.Services.Home;

namespace SolnoLor.Business.ViewModels.Home
{
    public class HomeIndexViewModel : ViewModelBase
    {
        #region 私有变量

        /// 【变量】会议列表
        private List<MeetingInfoDTO> _currentMeeting;

        public string HTTPresponse;


        #endregion

        #region 公共属性

        /// 【变量】会议列表
        public List<MeetingInfoDTO> currentMeeting
        {
            get
            {
                return _currentMeeting;
            }
            set
            {
                SetProperty(ref _currentMeeting, value);
            }
        }
        /// 会议列表按钮方法
        public DelegateCommand<string> StartProgressCommand { get; private set; }

        /// 无会议按钮方法
        public DelegateCommand NoMeetingCommand { get; private set; }

        #endregion

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public HomeIndexViewModel(HomeIndexService service)
        {
            // 允许退出
            EventAggregator.GetEvent<ExitEnabledEvent>().Publish(true);

            // 获取网络端数据
            int result = service.loadcurrentMeeting(ref this._currentMeeting);

            // 解锁会议
            Utility.UnlockMeetingOnExit();

            // The list was written by ref straight into the backing field, so no change
            // notification is raised for currentMeeting here.
            if (result == 0)
            {
                // Context is filled only once. When it already holds entries, the fetched list is
                // not merged in, and a later visit keeps the entries from the first load.
                if (Context.meetinginfo.Count == 0)
                {
                    foreach (MeetingInfoDTO dto in this.currentMeeting)
                    {
                        // 加载会议信息到上下文
                        Context.meetinginfo.Add(dto.meeting_id, (meetingInfoEntity)dto);
                    }
                    m_Logger.Info("会议列表_上下文加载完成");
                }
                m_Logger.Info("会议列表加载完成");

                // 表示跳转到“开始进程画面”
                this.StartProgressCommand = new DelegateCommand<string>(this.StartProgress);
            }
            // 本地/网络无对应会议
            else if (result == -2)
            {
                // 显示- 暂无会议
                this.NoMeetingCommand = new DelegateCommand(this.NoMeeting);
            }
        }
        #endregion

        #region 公共方法

        /// <summary>
        /// 暂无会议Page
        /// </summary>
        void NoMeeting()
        {
            this.RegionManager.RequestNavigate("ContentRegion", "HomeIndexNot");
        }

        /// <summary>
        /// 开始开会
        /// </summary>
        /// <param name="meeting_id"></param>
        void StartProgress(string meeting_id)
        {
            ComProcessServices service = new ComProcessServices();

            // 设置当前会议ID
            Context.currentMeetingID = meeting_id;

            // Clears the data-processing flag before navigating. The loading screen's LoadEvent
            // sets it to true again when its load starts.
            EventAggregator.GetEvent<DataProcessingEvent>().Publish(false);
            
            this.RegionManager.RequestNavigate("ContentRegion", "MeetingLoadingScreen");
        }

        #endregion
    }
}
