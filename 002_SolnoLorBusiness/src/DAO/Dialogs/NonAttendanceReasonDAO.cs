/*
 * Reads and writes the non_attendance text of a single director row in directors_info_table,
 * selected by meeting ID and directors_id. The read returns entities; the update records the
 * current user and local time alongside the new text.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using log4net;
using VOCore.Services;
using SolnoLor.Business.Common;
using SolnoLor.Business.Entity.SingleTable;
using SolnoLor.Business.Services;

namespace SolnoLor.Business.DAO.Dialogs
{
    /// <summary>
    /// 未出席原因数据库访问类
    /// </summary>
    public class NonAttendanceReasonDAO
    {
        /// <summary>
        /// Logged under the BusinessModule type, as in the other data access classes.
        /// </summary>
        public readonly ILog m_Logger = LogManager.GetLogger(typeof(BusinessModule));

        /// <summary>
        /// 获取未出席原因
        /// </summary>
        public ObservableCollection<directorsInfoEntity> getNonAttendanceList(string meetingId, directorsInfoEntity entity)
        {
            m_Logger.Info("获取未出席原因 开始");

            // entity is dereferenced for directors_id, so a null entity throws before any query
            // runs.
            SQLiteParameter[] sqlParams = new SQLiteParameter[]
            {
                new SQLiteParameter("@meeting_id",meetingId),
                new SQLiteParameter("@directors_id",entity.directors_id)
            };
            // Only non_attendance is selected, so it is the only column the rows supply when they
            // are filled into directorsInfoEntity objects. A matching row with a null reason still
            // yields one row.
            DataSet ds = DBService.Query(@"
                                        SELECT non_attendance
                                          FROM directors_info_table      
                                         WHERE meeting_id  = @meeting_id
                                           AND directors_id = @directors_id
                                        ", sqlParams);


            // Null, not an empty collection, comes back when Utility.JudgeDs returns true.
            if (Utility.JudgeDs(ds))
            {
                m_Logger.Info("获取未出席原因 结束");
                return null;
            }
            m_Logger.Info("获取未出席原因 结束");
            return ModelHandler<directorsInfoEntity>.FillModel(ds);
        }


        /// <summary>
        /// 列表中的未出席文本框值变更时，都即时更新到数据库中（中小股东和董监高对应的更新逻辑不同）。
        /// </summary>
        /// <param name="entity"></param>
        public Boolean updateDirectorReason(string meetingId, directorsInfoEntity entity)
        {
            m_Logger.Info("把新的数据插入到数据库中 董监高表 开始");
            List<TransactionStruct> transactionList = new List<TransactionStruct>();

            SQLiteParameter[] sqlParams;
            // update_user comes from Context.username, so it records whoever is logged in when the
            // text changes.
            sqlParams = new SQLiteParameter[]
            {
                new SQLiteParameter("@meeting_id",meetingId),
                new SQLiteParameter("@directors_id",entity.directors_id),
                new SQLiteParameter("@non_attendance",entity.non_attendance),
                new SQLiteParameter("@update_user",Context.username)
            };
            // The timestamp is local time with fractional seconds ('%f' gives SS.SSS). If no row
            // has this meeting_id and directors_id, the update changes nothing.
            TransactionStruct tStruct = new TransactionStruct(@"
                                        UPDATE directors_info_table
                                           SET non_attendance = @non_attendance
                                              ,update_user = @update_user                                
                                              ,update_time = strftime('%Y-%m-%d %H:%M:%f','now','localtime')      
                                         WHERE meeting_id = @meeting_id
                                           AND directors_id = @directors_id
                                    ", sqlParams);
            transactionList.Add(tStruct);



            DBService.ExecuteSqlTran(transactionList);
            m_Logger.Info("把新的数据插入到数据库中 董监高表 结束");

            // The result is true once ExecuteSqlTran returns, whether or not a row was updated.
            return true;
        }
    }
}
