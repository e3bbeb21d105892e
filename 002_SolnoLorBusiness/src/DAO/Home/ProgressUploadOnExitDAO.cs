/*
 * Collects local meeting progress values and converts them into UploadMeetingProgressOnExitDTO
 * items. GetMeetingProgressFromDB covers every meeting of the current company, and
 * GetMeetingProgressFromDBSingle covers only Context.currentMeetingID. Both run the same join and
 * map the rows to meetingProcessInfoEntity through ModelHandler. They then copy meeting_id and an
 * integer string of meeting_process into each DTO before Utility.setEntityNullProperty is applied.
 * When JudgeDs returns true the result is an empty list, not null.
 */
using SolnoLor.Business.Common;
using SolnoLor.Business.DTO.Home;
using SolnoLor.Business.Entity.SingleTable;
using SolnoLor.Business.Services;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using VOCore.Services;

namespace SolnoLor.Business.DAO.Home
{
    /// <summary>
    /// 会议进度上载处理类
    /// </summary>
    public class ProgressUploadOnExitDAO
    {
        /// <summary>
        /// 从数据库汇总获取会议进度数据
        /// </summary>
        /// <returns></returns>
        public  List<UploadMeetingProgressOnExitDTO> GetMeetingProgressFromDB()
        {
            #region sql

            // Although written as a LEFT JOIN, the WHERE test on m.company_code drops progress
            // rows with no matching meeting, because their m columns are NULL and NULL never
            // equals the parameter.
            var sql = @"SELECT p.meeting_id,meeting_process FROM meeting_process_info_table p
                                    LEFT JOIN meeting_info_table m 
                                    ON p.meeting_id = m.meeting_id 
                                    WHERE m.company_code = @company_code";

            #endregion
            var sqlparams = new[]
            {
                new SQLiteParameter("@company_code",Context.companycode)
            };

            var ds = DBService.Query(sql, sqlparams);

            if (Utility.JudgeDs(ds))
            {
                // Returning an empty list rather than null lets callers loop over the result
                // without a null check.
                return new List<UploadMeetingProgressOnExitDTO>();
            }

            var meetingProgressInfoList = ModelHandler<meetingProcessInfoEntity>.FillModel(ds);

            List<UploadMeetingProgressOnExitDTO> list = new List<UploadMeetingProgressOnExitDTO>();

            foreach (var item in meetingProgressInfoList)
            {
                UploadMeetingProgressOnExitDTO meetingProgress = new UploadMeetingProgressOnExitDTO();

                meetingProgress.meetingId = item.meeting_id;
                // Convert.ToInt32 on a Decimal rounds to the nearest integer with halves going to
                // the even value, so 3 becomes "3" and 2.5 becomes "2".
                meetingProgress.localStatus = Convert.ToInt32(item.meeting_process).ToString();
                Utility.setEntityNullProperty(ref meetingProgress);
                list.Add(meetingProgress);
            }

            return list;
        }

        /// <summary>
        /// 从数据库汇总获取指定会议进度数据
        /// </summary>
        /// <returns></returns>
        public List<UploadMeetingProgressOnExitDTO> GetMeetingProgressFromDBSingle()
        {
            #region sql

            // Same join as GetMeetingProgressFromDB with an extra filter on
            // Context.currentMeetingID, so only rows for that one meeting can be returned.
            var sql = @"SELECT p.meeting_id,meeting_process FROM meeting_process_info_table p
                                    LEFT JOIN meeting_info_table m 
                                    ON p.meeting_id = m.meeting_id 
                                    WHERE m.company_code = @company_code AND p.meeting_id = @meeting_id";

            #endregion
            var sqlparams = new[]
            {
                new SQLiteParameter("@company_code",Context.companycode),
                new SQLiteParameter("@meeting_id",Context.currentMeetingID)

            };

            var ds = DBService.Query(sql, sqlparams);

            if (Utility.JudgeDs(ds))
            {
                return new List<UploadMeetingProgressOnExitDTO>();
            }

            var meetingProgressInfoList = ModelHandler<meetingProcessInfoEntity>.FillModel(ds);

            List<UploadMeetingProgressOnExitDTO> list = new List<UploadMeetingProgressOnExitDTO>();

            foreach (var item in meetingProgressInfoList)
            {
                UploadMeetingProgressOnExitDTO meetingProgress = new UploadMeetingProgressOnExitDTO();

                meetingProgress.meetingId = item.meeting_id;
                meetingProgress.localStatus = Convert.ToInt32(item.meeting_process).ToString();
                Utility.setEntityNullProperty(ref meetingProgress);
                list.Add(meetingProgress);
            }

            return list;
        }

    }
}
