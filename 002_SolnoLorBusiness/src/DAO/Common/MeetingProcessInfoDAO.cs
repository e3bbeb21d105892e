/*
 * Writes a meeting's progress stage to meeting_process_info_table. The stage is stored as its
 * integer value, along with the current user and a local timestamp, through DBService.ExecuteSql.
 */
using System.Data.SQLite;
using log4net;
using VOCore.Services;
using SolnoLor.Business.Common;

namespace SolnoLor.Business.DAO.Common
{
    /// <summary>
    /// 会议进度表DAO
    /// </summary>
    public class MeetingProcessInfoDAO
    {
        public readonly ILog m_Logger = LogManager.GetLogger(typeof(BusinessModule));

        /// <summary>
        /// 更新会议进度（自动提交；进度行在会议追加时已作成）
        /// </summary>
        /// <param name="meetingId">会议ID</param>
        /// <param name="process">会议进度</param>
        public void updateMeetingProcessInfoTable(string meetingId, Constant.MEETING_PROCESS process)
        {
            m_Logger.Info("更新会议进度 " + process);

            // Only the row whose meeting_id matches is changed. With no matching row, the UPDATE
            // affects nothing and no row is created. The update time is SQLite local time with
            // fractional seconds.
            string sql = @"UPDATE meeting_process_info_table
                              SET meeting_process = @meeting_process
                                 ,update_user = @update_user
                                 ,update_time = strftime('%Y-%m-%d %H:%M:%f','now','localtime')
                            WHERE meeting_id = @meeting_id";

            // The enum is cast to int, so its number is stored, not its name. Context.username is
            // read at the moment of the call.
            SQLiteParameter[] paramArr = new SQLiteParameter[]
                    {
                        new SQLiteParameter("@meeting_process", (int)process),
                        new SQLiteParameter("@update_user", Context.username),
                        new SQLiteParameter("@meeting_id", meetingId)
                    };

            DBService.ExecuteSql(sql, paramArr);
        }
    }
}
