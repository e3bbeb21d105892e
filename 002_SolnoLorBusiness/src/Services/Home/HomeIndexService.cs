/*
 * Builds the home page's meeting list from the network meeting list held in Context. Each entry is
 * copied into a display DTO, given a lockFlag decided by a switch in config.ini beside the
 * assembly, and given a formatted convening-time label. The result replaces the caller's list,
 * sorted by conven_date from latest to earliest. The return code is 0 when meetings were loaded
 * and -2 when the shared list is null or empty; in that case the caller's list is left untouched.
 */
using log4net;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using SolnoLor.Business.Common;
using System.Linq;
using System.Collections.ObjectModel;

namespace SolnoLor.Business.Services.Home
{
    /// <summary>
    /// 首页相关处理
    /// </summary>
    public class HomeIndexService
    {
        public readonly ILog m_Logger = LogManager.GetLogger(typeof(BusinessModule));

        /// <summary>
        /// 加载正在召开中的会议内容
        /// </summary>
        /// <param name="currentMeeting">存储会议的列表</param>
        public int loadcurrentMeeting(ref List<DTO.Home.MeetingInfoDTO> currentMeeting)
        {
            int result = 0;

            #region 从ini中获取会议是否需要上锁
            string EXE_Path = System.Reflection.Assembly.GetExecutingAssembly().Location;
            // Cuts the assembly's file path back to its folder by dropping everything from the
            // last backslash, so config.ini is looked up next to the assembly.
            EXE_Path = EXE_Path.Substring(0, EXE_Path.LastIndexOf('\\'));
            var lockSwitch = ComReadIniFile.readMessageIni("SWITCH", "IS_MEETING_LOCKED", "", EXE_Path + @"\config.ini");
            #endregion

            var tmpMeeting = Context.netMeetingList;
            ObservableCollection<DTO.Home.MeetingInfoDTO> processedMeetingList = new ObservableCollection<DTO.Home.MeetingInfoDTO>();

            if (tmpMeeting != null && tmpMeeting.Count > 0)
            {
                foreach (DTO.Home.MeetingInfoNetDTO t in tmpMeeting)
                {
                    DTO.Home.MeetingInfoDTO newMeeting = new DTO.Home.MeetingInfoDTO();
                    newMeeting.meeting_id = t.meeting_id;
                    newMeeting.meeting_status = t.meeting_status;
                    newMeeting.meeting_name = t.meeting_name;
                    newMeeting.conven_date = t.conven_date;
                    newMeeting.conven_datetime = t.conven_datetime;
                    newMeeting.plan_time = t.plan_time;
                    newMeeting.a_register_date = t.a_register_date;
                    newMeeting.b_register_date = t.b_register_date;
                    newMeeting.notice_time = t.notice_time;
                    newMeeting.conven_place = t.conven_place;
                    newMeeting.meeting_contacts = t.meeting_contacts;
                    newMeeting.recorder = t.recorder;
                    newMeeting.vote_counter = t.vote_counter;
                    newMeeting.scrutiteer = t.scrutiteer;
                    newMeeting.convener = t.convener;
                    newMeeting.persenter = t.persenter;
                    newMeeting.version = t.version;
                    newMeeting.lockStatus = t.lockStatus;

                    #region 根据是否需要上锁判断lockFlag的赋值
                    // An empty or "true" switch makes the lock follow each meeting's lockStatus:
                    // "1" gives lockFlag false and anything else gives true. A "false" switch
                    // gives true for every meeting, and any other switch value leaves lockFlag at
                    // its default.
                    if (lockSwitch == "" || lockSwitch == "true")
                    {
                        if (newMeeting.lockStatus == "1")
                        {
                            newMeeting.lockFlag = false;
                        }
                        else
                        {
                            newMeeting.lockFlag = true;
                        }
                    }
                    else if (lockSwitch == "false")
                    {
                        newMeeting.lockFlag = true;
                    }
                    #endregion

                    // The label joins date and time with two spaces after a fixed prefix, so it is
                    // rebuilt on every load rather than stored.
                    newMeeting.conven_dt = "召开时间：" + t.conven_date + "  " + t.conven_datetime;
                    processedMeetingList.Add(newMeeting);
                }

                // Sorting happens once, after all entries are built; the ref parameter then points
                // at a new list object, not the one the caller passed in.
                currentMeeting = new List<DTO.Home.MeetingInfoDTO>(processedMeetingList.OrderByDescending(m => m.conven_date));
                this.m_Logger.Info("首页会议信息_网络会议列表读取成功");
            }
            else
            {
                // -2 tells the caller there were no network meetings to show.
                result = -2;
            }

            return result;
        }  

    }
}
