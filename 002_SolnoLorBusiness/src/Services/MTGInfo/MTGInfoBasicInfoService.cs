/*
 * Builds the meeting overview for Context.currentMeetingID. getBaseInfo reads one meeting record
 * through MTGInfoBasicInfoDAO and copies each text field into a fresh MTGInfoBasicInfoDTO, writing
 * "--" in place of null or empty values. The planned duration goes through getTimeByFormat, which
 * turns it into an hours-and-minutes phrase. getImportHolderStatus passes on the DAO's yes/no
 * answer about imported shareholders for the same meeting. Both public methods and the formatter
 * log start and end entries.
 */
using System;
using log4net;
using SolnoLor.Business.DAO.MTGInfo;
using SolnoLor.Business.DTO.MTGInfo;
using SolnoLor.Business.Entity.SingleTable;

namespace SolnoLor.Business.Services.MTGInfo
{
    public class MTGInfoBasicInfoService
    {
        /// <summary>
        /// Uses the BusinessModule logger category, not one named after this service.
        /// </summary>
        public readonly ILog m_Logger = LogManager.GetLogger(typeof(BusinessModule));
        /// <summary>
        /// 取得会议基本信息
        /// </summary>
        /// <param name="basicInfoDTO"></param>
        /// <returns></returns>
        public void getBaseInfo(ref MTGInfoBasicInfoDTO basicInfoDTO)
        {
            m_Logger.Info("会议基本信息 取得会议基本信息 开始");
            MTGInfoBasicInfoDAO dao = new MTGInfoBasicInfoDAO();
            // The caller's DTO is always replaced by a new one, so anything set on it before the
            // call is lost. If the DAO finds no record, the new DTO keeps its default values and
            // gets no "--" placeholders.
            basicInfoDTO = new MTGInfoBasicInfoDTO();
            meetingInfoEntity entity = dao.getBaseInfo(Common.Context.currentMeetingID);
            if (entity != null)
            {
                //会议计划召开日期
                if (string.IsNullOrEmpty(entity.conven_date))
                {
                    // Null or empty dates, times and names are all shown as "--". The same pattern
                    // repeats for every field below except the planned duration.
                    basicInfoDTO.conven_date = "--";
                }
                else
                {
                    basicInfoDTO.conven_date = entity.conven_date;
                }

                //会议计划召开时间
                if (string.IsNullOrEmpty(entity.conven_datetime))
                {
                    basicInfoDTO.conven_datetime = "--";
                }
                else
                {
                    basicInfoDTO.conven_datetime = entity.conven_datetime;
                }

                //计划用时
                basicInfoDTO.plan_time = getTimeByFormat(entity.plan_time);

                //通知时间
                if (string.IsNullOrEmpty(entity.notice_time))
                {
                    basicInfoDTO.notice_time = "--";
                }
                else
                {
                    basicInfoDTO.notice_time = entity.notice_time;
                }

                //A股股权登记日
                if (string.IsNullOrEmpty(entity.a_register_date))
                {
                    basicInfoDTO.a_register_date = "--";
                }
                else
                {
                    basicInfoDTO.a_register_date = entity.a_register_date;
                }

                //B股股权登记日
                if (string.IsNullOrEmpty(entity.b_register_date))
                {
                    basicInfoDTO.b_register_date = "--";
                }
                else
                {
                    basicInfoDTO.b_register_date = entity.b_register_date;
                }

                //会议地点
                if (string.IsNullOrEmpty(entity.conven_place))
                {
                    basicInfoDTO.conven_place = "--";
                }
                else
                {
                    basicInfoDTO.conven_place = entity.conven_place;
                }

                //会议联系人
                if (string.IsNullOrEmpty(entity.meeting_contacts))
                {
                    basicInfoDTO.meeting_contacts = "--";
                }
                else
                {
                    basicInfoDTO.meeting_contacts = entity.meeting_contacts;
                }

                //记录人
                if (string.IsNullOrEmpty(entity.recorder))
                {
                    basicInfoDTO.recorder = "--";
                }
                else
                {
                    basicInfoDTO.recorder = entity.recorder;
                }

                //计票人
                if (string.IsNullOrEmpty(entity.vote_counter))
                {
                    basicInfoDTO.vote_counter = "--";
                }
                else
                {
                    basicInfoDTO.vote_counter = entity.vote_counter;
                }

                //监票人
                if (string.IsNullOrEmpty(entity.scrutiteer))
                {
                    basicInfoDTO.scrutiteer = "--";
                }
                else
                {
                    basicInfoDTO.scrutiteer = entity.scrutiteer;
                }

                //会议召集人
                if (string.IsNullOrEmpty(entity.convener))
                {
                    basicInfoDTO.convener = "--";
                }
                else
                {
                    basicInfoDTO.convener = entity.convener;
                }

                //会议主持人
                if (string.IsNullOrEmpty(entity.persenter))
                {
                    basicInfoDTO.persenter = "--";
                }
                else
                {
                    basicInfoDTO.persenter = entity.persenter;
                }
            }
            m_Logger.Info("会议基本信息 取得会议基本信息 结束");
        }
        
        /// <summary>
        /// 取得导入股东信息状态
        /// </summary>
        /// <returns></returns>
        public bool getImportHolderStatus()
        {
            m_Logger.Info("会议基本信息 取得导入股东信息状态 开始");
            MTGInfoBasicInfoDAO dao = new MTGInfoBasicInfoDAO();
            // The DAO already answers with a bool, so the flag is passed through unchanged.
            bool flag = dao.getImportHolderCnt(Common.Context.currentMeetingID);
            m_Logger.Info("会议基本信息 取得导入股东信息状态 结束");
            return flag;
        }

        /// <summary>
        /// 计划用时-时间设置
        /// </summary>
        /// <param name="sTime"></param>
        /// <returns></returns>
        private string getTimeByFormat(string sTime)
        {
            m_Logger.Info("会议基本信息 计划用时字段时间格式设置 开始");
            string retTime = "";
            // Null, empty, 00:00 and 0:0 all mean no duration was set and give 未设置时间. Other
            // all-zero forms such as 00:0 fall through to the split below and return an empty
            // string.
            if (string.IsNullOrEmpty(sTime) || sTime.Equals("00:00") || sTime.Equals("0:0"))
            {
                retTime = "未设置时间";
            }
            else if (sTime.Contains(":"))
            {
                // Only the first two parts are read: 02:30 splits into 02 and 30 and gives
                // 2小时30分钟. A value without a colon, such as 90, returns an empty string.
                string[] timeSpan = sTime.Split(':');

                // Zero hours are left out, so 0:45 gives 45分钟. Convert.ToInt32 drops leading zeros
                // and throws FormatException on a part that is not a number.
                if (!timeSpan[0].Equals("00") && !timeSpan[0].Equals("0"))
                {
                    retTime += Convert.ToInt32(timeSpan[0]).ToString() + "小时";
                }
                // Zero minutes are left out, so 1:00 gives 1小时.
                if (!timeSpan[1].Equals("00") && !timeSpan[1].Equals("0"))
                {
                    retTime += Convert.ToInt32(timeSpan[1]).ToString() + "分钟";
                }
            }
            m_Logger.Info("会议基本信息 计划用时字段时间格式设置 结束");
            return retTime;
        }
        
    }
}
