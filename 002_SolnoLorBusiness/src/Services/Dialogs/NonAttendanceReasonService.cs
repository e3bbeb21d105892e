/*
 * Reads and saves a director's non-attendance reason for a meeting through NonAttendanceReasonDAO.
 * getSaveReason hands the reason back through its ref string. SaveReason writes the string the
 * caller passes by ref.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using SolnoLor.Business.Entity.SingleTable;

namespace SolnoLor.Business.Services.Dialogs
{
    /// <summary>
    /// 未出席原因的业务逻辑处理类。
    /// </summary>
    public class NonAttendanceReasonService
    {
        /// <summary>
        /// 日志管理
        /// </summary>
        public readonly log4net.ILog m_Logger = log4net.LogManager.GetLogger(typeof(BusinessModule));

        /// <summary>
        /// Holds the rows from the most recent getSaveReason query; each call replaces it.
        /// </summary>
        private ObservableCollection<SolnoLor.Business.Entity.SingleTable.directorsInfoEntity> NonAttendanceList;

        /// <summary>
        /// 未出席原因读取处理
        /// </summary>
        /// <param name="meetingId"></param>
        /// <param name="param"></param>
        /// <param name="NonAttendance"></param>
        public int getSaveReason(String meetingId, SolnoLor.Business.DTO.Dialogs.NonAttendanceReasonDTO param, ref String NonAttendance)
        {
            m_Logger.Info("董监高读取列表处理 开始");
            SolnoLor.Business.DAO.Dialogs.NonAttendanceReasonDAO nonAttendanceReasonDAO = new SolnoLor.Business.DAO.Dialogs.NonAttendanceReasonDAO();
            // Cleared first, so the caller gets an empty string when the query returns null or no
            // rows.
            NonAttendance = "";
            NonAttendanceList = new ObservableCollection<Business.Entity.SingleTable.directorsInfoEntity>();

            int count = 0;

            SolnoLor.Business.Entity.SingleTable.directorsInfoEntity directorsInfo = new SolnoLor.Business.Entity.SingleTable.directorsInfoEntity();
            // The query key is an entity built from the DTO's directors_id and non_attendance, and
            // both values reach the DAO.
            directorsInfo.directors_id = param.directors_id;
            directorsInfo.non_attendance = param.non_attendance;
            NonAttendanceList = nonAttendanceReasonDAO.getNonAttendanceList(meetingId, directorsInfo);
            if (NonAttendanceList != null && NonAttendanceList.Count > 0)
            {
                // When several rows come back, only the first row's reason is used.
                NonAttendance = NonAttendanceList.ElementAt(0).non_attendance;
            }
            m_Logger.Info("董监高读取列表处理 结束");
            return count;
        }

        /// <summary>
        /// 未出席原因保存处理
        /// </summary>
        /// <param name="meetingId"></param>
        /// <param name="param"></param>
        /// <param name="NonAttendance"></param>
        public void SaveReason(String meetingId, SolnoLor.Business.DTO.Dialogs.NonAttendanceReasonDTO param,ref String NonAttendance)
        {
            m_Logger.Info("董监高未出席原因保存处理 开始");
            SolnoLor.Business.DAO.Dialogs.NonAttendanceReasonDAO nonAttendanceReasonDAO = new SolnoLor.Business.DAO.Dialogs.NonAttendanceReasonDAO();
            
            SolnoLor.Business.Entity.SingleTable.directorsInfoEntity directorsInfo = new SolnoLor.Business.Entity.SingleTable.directorsInfoEntity();
            directorsInfo.directors_id = param.directors_id;
            // The saved reason comes from the ref argument, not from param.non_attendance. The ref
            // value is only read here and is never reassigned.
            directorsInfo.non_attendance = NonAttendance;
            nonAttendanceReasonDAO.updateDirectorReason(meetingId, directorsInfo);
            m_Logger.Info("董监高未出席原因保存处理 结束");
        }
    }
}
