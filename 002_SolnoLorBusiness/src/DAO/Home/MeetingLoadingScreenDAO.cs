/*
 * Turns meeting data held in JSON tokens into a MeetingInfoNetDTO, and reads or clears local data
 * for the meeting in Context.currentMeetingID. Three of the four methods take the meeting ID from
 * that shared context rather than from a parameter, so it must be set before they are called. The
 * meeting lookup reports its outcome through a numeric code plus a ref argument. The merge-holding
 * delete is passed to excuteTransNoCommit.
 */
using log4net;
using SolnoLor.Business.Common;
using SolnoLor.Business.DTO.Home;
using SolnoLor.Business.Entity.SingleTable;
using SolnoLor.Business.Services;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using VOCore.Services;

namespace SolnoLor.Business.DAO.Home
{
    /// <summary>
    /// 核查会议持股数据更新的类
    /// </summary>
    class MeetingLoadingScreenDAO
    {
        /// <summary>
        /// 将网络取得的会议信息转换为会议信息DTO
        /// </summary>
        public MeetingInfoNetDTO saveNetMeetingDataByMeetingid(IList<JToken> results)
        {
            // One DTO is reused for every token, so each pass overwrites all fields and the result
            // holds the values of the last token only; an empty list gives a DTO with its default
            // field values.
            var meetingNetDTO = new MeetingInfoNetDTO();

            foreach (JToken result in results)
            {
                meetingNetDTO.meeting_id = Utility.GetMapStringValue(result, "meetingId");
                // meetingStatus goes through Convert.ToDecimal, so a non-numeric string here
                // throws a FormatException instead of leaving a default status.
                meetingNetDTO.meeting_status = Convert.ToDecimal(Utility.GetMapStringValue(result, "meetingStatus"));
                meetingNetDTO.meeting_name = Utility.GetMapStringValue(result, "meetingName");
                meetingNetDTO.conven_date = Utility.GetMapStringValue(result, "conveneDate");
                meetingNetDTO.conven_datetime = Utility.GetMapStringValue(result, "conveneTime");
                meetingNetDTO.plan_time = Utility.GetMapStringValue(result, "planUse");
                meetingNetDTO.a_register_date = Utility.GetMapStringValue(result, "aRegisterDate");
                meetingNetDTO.b_register_date = Utility.GetMapStringValue(result, "bRegisterDate");
                meetingNetDTO.notice_time = Utility.GetMapStringValue(result, "noticeTime");
                meetingNetDTO.conven_place = Utility.GetMapStringValue(result, "convenPlace");
                meetingNetDTO.meeting_contacts = Utility.GetMapStringValue(result, "meetingContacts");
                meetingNetDTO.recorder = Utility.GetMapStringValue(result, "recorder");
                meetingNetDTO.vote_counter = Utility.GetMapStringValue(result, "voteCounter");
                meetingNetDTO.scrutiteer = Utility.GetMapStringValue(result, "scrutiteer");
                meetingNetDTO.convener = Utility.GetMapStringValue(result, "convener");
                meetingNetDTO.persenter = Utility.GetMapStringValue(result, "persenter");
                meetingNetDTO.lockStatus = Utility.GetMapStringValue(result, "lockStatus");
                // version goes through Convert.ToInt32 on the string, so "3" becomes 3 while "3.0"
                // throws a FormatException.
                meetingNetDTO.version = Convert.ToInt32(Utility.GetMapStringValue(result, "version"));
            }
            return meetingNetDTO;

        }


        /// <summary>
        /// 根据会议ID取得会议信息
        /// </summary>
        /// <param name="MeetingInfoDB">会议信息实体</param>
        public int loadMeetingDataByMeetingid(ref meetingInfoEntity MeetingInfoDB)
        {
            // The meeting comes from Context.currentMeetingID; the incoming value of the ref
            // argument is never read and is always replaced.
            string meetingID = Context.currentMeetingID;

            DataSet ds;
            DataRow dr;

            // 会议信息检索
            string sqlMeetingInfo = "SELECT * FROM meeting_info_table WHERE meeting_id = @meeting_id";
            var sqlparamsMeetingInfo = new[]
            {
                new SQLiteParameter("@meeting_id", meetingID)
            };

            ds = DBService.QueryTrans(sqlMeetingInfo, sqlparamsMeetingInfo);
            // Return code -2 marks the JudgeDs-true case and sets the ref entity to null; 0 means
            // the entity was filled from the first returned row.
            if (Utility.JudgeDs(ds))
            {
                MeetingInfoDB = null;
                return -2;
            }

            dr = ds.Tables[0].Rows[0];
            MeetingInfoDB = ModelHandler<meetingInfoEntity>.FillModel(dr);

            return 0;
        }

        /// <summary>
        /// 清除会议统合持股数据
        /// </summary>
        public void ClearMeetingInfoFromMergeHoldingInfoTable()
        {
            // Every merge_holding_info_table row of the current meeting is removed, regardless of
            // holder.
            string meetingID = Context.currentMeetingID;

            #region sql
            var sql = "delete from merge_holding_info_table where meeting_id = @meeting_id";
            #endregion

            var sqlparams = new[]
            {
                new SQLiteParameter("@meeting_id", meetingID)
            };

            DBService.excuteTransNoCommit(sql, sqlparams);

            return;
        }

        /// <summary>
        /// 取得会议进程
        /// </summary>
        /// <returns>会议进程</returns>
        public Decimal LoadcurrentMeetingProgress()
        {
            string meetingID = Context.currentMeetingID;

            #region sql
            var sql = "SELECT meeting_process FROM meeting_process_info_table where meeting_id = @meeting_id";
            #endregion

            var sqlparams = new[]
            {
                new SQLiteParameter("@meeting_id", meetingID)
            };

            DataSet ds = DBService.Query(sql, sqlparams);

            // Same read as in HomeIndexDAO but keyed by Context.currentMeetingID; Rows[0] is taken
            // unchecked, so a progress row must already exist for the current meeting or the
            // indexer throws.
            return ModelHandler<meetingProcessInfoEntity>.FillModel(ds.Tables[0].Rows[0]).meeting_process;
        }
    }
}
