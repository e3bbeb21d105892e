/*
 * Reads meeting data from local SQLite tables and manages the per-meeting progress row. Meeting
 * lists are filtered by Context.companycode. Single meetings are looked up by ID. Both are mapped
 * to objects through ModelHandler. The lowercase loadcurrentMeetingProgress inserts a progress row
 * with value "0" when the query finds none, and LoadcurrentMeetingProgress then reads that row's
 * meeting_process. The insert must therefore run first, or the read has no row to take.
 */
using log4net;
using SolnoLor.Business.DTO.Home;
using SolnoLor.Business.Services;
using System.Collections.ObjectModel;
using System.Data.SQLite;
using VOCore.Services;
using SolnoLor.Business.Entity.SingleTable;
using System.Data;
using System;
using SolnoLor.Business.Common;

namespace SolnoLor.Business.DAO.Home
{
    public class HomeIndexDAO
    {
        /// <summary>
        /// The logger is obtained for the BusinessModule type, so entries from this DAO appear
        /// under that logger's name, not this class's.
        /// </summary>
        public readonly ILog m_Logger = LogManager.GetLogger(typeof(BusinessModule));

        /// <summary>
        /// 取得会议信息列表
        /// </summary>
        /// <returns>会议信息列表</returns>
        public ObservableCollection<MeetingInfoDTO> LoadMeetingInfoList()
        {
            #region sql
            // Only meetings of the company in Context.companycode are returned, and sorting
            // conven_date descending puts the latest convened meetings first.
            var sql = "SELECT * FROM meeting_info_table where company_code = @company_code order by conven_date desc";
            #endregion

            var sqlparams = new[]
            {
                new SQLiteParameter("@company_code", Context.companycode)
            };

            DataSet ds = DBService.Query(sql, sqlparams);

            // When Utility.JudgeDs returns true the caller gets null rather than an empty
            // collection, so callers must check for null before binding or iterating.
            if (Utility.JudgeDs(ds))
            {
                return null;
            }

            return ModelHandler<MeetingInfoDTO>.FillModel(ds);
        }

        public meetingInfoEntity GetMeetingInfoByID(int meeting_id)
        {
            #region sql
            var sql = "SELECT * FROM meeting_info_table where meeting_id = @meeting_id";
            #endregion

            var sqlparams = new[]
            {
                new SQLiteParameter("@meeting_id", meeting_id)
            };

            DataSet ds = DBService.Query(sql, sqlparams);

            if (Utility.JudgeDs(ds))
            {
                return null;
            }

            // Only the first row is mapped, since meeting_id is used as the key of a single
            // meeting.
            DataRow dr = ds.Tables[0].Rows[0];

            return ModelHandler<meetingInfoEntity>.FillModel(dr);
        }

        /// <summary>
        /// 确认会议进程，不存在时追加
        /// </summary>
        /// <returns>处理结果</returns>
        public bool loadcurrentMeetingProgress(string meeting_id)
        {
            #region sql
            var sql = "SELECT * FROM meeting_process_info_table where meeting_id = @meeting_id";
            #endregion

            var sqlparams = new[]
            {
                new SQLiteParameter("@meeting_id", meeting_id)
            };

            DataSet ds = DBService.Query(sql, sqlparams);

            // The JudgeDs-true branch is treated as "no progress row yet" and adds a fresh one;
            // otherwise the existing row and its current progress are left as they are.
            if (Utility.JudgeDs(ds))
            {
                AddcurrentMeetingProgress(meeting_id);
                m_Logger.Info("会议进程表_追加完成");
            }
            else
            {
                m_Logger.Info("会议进程表_无需追加");
            }

            // The result is true on both branches, so it does not tell the caller whether a row
            // was added.
            return true;
        }

        /// <summary>
        /// 追加会议进程
        /// </summary>
        private void AddcurrentMeetingProgress(string meeting_id)
        {
            #region sql
            // Both timestamps are produced by SQLite's strftime with 'localtime', giving the
            // device's local time with seconds to three decimals (%f), not a value passed in from
            // C#.
            var sql = @"insert into
                                                            meeting_process_info_table 
                                                                    (meeting_id,
                                                                    meeting_process,
                                                                    update_user,
                                                                    update_time,
                                                                    create_user,
                                                                    create_time) 
                                                            values
                                                                    (@meeting_id,
                                                                    @meeting_process,
                                                                    @update_user,
                                                                    strftime('%Y-%m-%d %H:%M:%f','now','localtime'),
                                                                    @create_user,
                                                                    strftime('%Y-%m-%d %H:%M:%f','now','localtime'))";
            #endregion

            var sqlparams = new[]
            {
                new SQLiteParameter("@meeting_id", meeting_id),
                new SQLiteParameter("@meeting_process", "0"),
                new SQLiteParameter("@update_user", Context.username),
                new SQLiteParameter("@create_user", Context.username)
            };

            DBService.ExecuteSql(sql, sqlparams);

            return;
        }

        /// <summary>
        /// 取得会议进程
        /// </summary>
        /// <returns>会议进程</returns>
        public Decimal LoadcurrentMeetingProgress(string meeting_id)
        {
            #region sql
            var sql = "SELECT meeting_process FROM meeting_process_info_table where meeting_id = @meeting_id";
            #endregion

            var sqlparams = new[]
            {
                new SQLiteParameter("@meeting_id", meeting_id)
            };

            DataSet ds = DBService.Query(sql, sqlparams);

            // Rows[0] is taken without a check, so this relies on a progress row already existing
            // for meeting_id, as loadcurrentMeetingProgress ensures; with no row the indexer
            // throws.
            return ModelHandler<meetingProcessInfoEntity>.FillModel(ds.Tables[0].Rows[0]).meeting_process;
        }
    }
}
