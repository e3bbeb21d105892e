/*
 * Adds a manually entered lawyer to a meeting and marks the meeting's lawyer list as changed.
 * getClientLawyerId reads the highest client_lawyer_id stored for the meeting.
 * insertManualAddLawyer writes the new lawyer row with the current user and local timestamps.
 * updateLawyerChangeFlag sets lawyer_change_flag to 1 on the meeting row. Both writes are passed
 * to DBService.ExecuteSqlTran as a list of TransactionStruct statements.
 */
using System;
using System.Collections.Generic;
using log4net;
using VOCore.Services;
using SolnoLor.Business.Common;
using SolnoLor.Business.Entity.SingleTable;

namespace SolnoLor.Business.DAO.Dialogs
{
    public class ManualAddlawyersDAO
    {
        #region 日志
        /// <summary>
        /// The logger is named after BusinessModule rather than this class, so its messages are
        /// grouped with the module's.
        /// </summary>
        public readonly ILog m_Logger = LogManager.GetLogger(typeof(BusinessModule));
        #endregion

        /// <summary>
        /// 查询数据库中律师表 的最大 内部律师identity类型 变量 ：ClientId
        /// </summary>
        /// <param name="meetingId"></param>
        /// 会议id
        /// <param name="entity"></param>
        /// 律师表实体
        /// <returns></returns>
        public string getClientLawyerId(string meetingId, lawyerEntity entity)
        {
            m_Logger.Info("查询数据库律师表中内部id 开始");
            string strSQL = "";

            // MAX returns one row even when the meeting has no lawyers. Its value is then NULL,
            // and DBNull.ToString gives an empty string, so callers receive "" rather than an
            // exception and must handle that case before using the value.
            strSQL = @"
                            SELECT MAX(client_lawyer_id) AS ClientId
                              FROM lawyer_table  
                             WHERE meeting_id  = @meeting_id 
                    ";
            System.Data.SQLite.SQLiteParameter[] parameters =
            {
                       new System.Data.SQLite.SQLiteParameter("@meeting_id",meetingId)
            };

            String ClientId = DBService.Query(strSQL, parameters).Tables[0].Rows[0]["ClientId"].ToString();
            m_Logger.Info("查询数据库律师表中内部id 结束");
            return ClientId;
        }

        /// <summary>
        /// 把新的数据插入到数据库中 律师表
        /// </summary>
        /// <param name="meetingId"></param>
        /// <param name="entity"></param>
        /// <returns></returns>
        public bool insertManualAddLawyer(string meetingId, lawyerEntity entity)
        {
            m_Logger.Info("把新的数据插入到数据库中 律师表 开始");
            List<TransactionStruct> list = new List<TransactionStruct>();
            // Both update_user and create_user come from Context.username, so the creating user
            // and the last updating user are the same for a new row.
            System.Data.SQLite.SQLiteParameter[] parameters =
            {
                      new System.Data.SQLite.SQLiteParameter("@meeting_id",meetingId)
                     ,new System.Data.SQLite.SQLiteParameter("@client_lawyer_id",entity.client_lawyer_id)
                     ,new System.Data.SQLite.SQLiteParameter("@lawyer_id",entity.lawyer_id)
                     ,new System.Data.SQLite.SQLiteParameter("@lawyer_name",entity.lawyer_name)
                     ,new System.Data.SQLite.SQLiteParameter("@lawyer_company",entity.lawyer_company)
                     ,new System.Data.SQLite.SQLiteParameter("@update_user",Context.username)
                     ,new System.Data.SQLite.SQLiteParameter("@create_user",Context.username)
            };
            // SQLite produces the timestamps itself: strftime with %f gives seconds with
            // milliseconds, as in HH:MM:SS.SSS, in local time. The clock therefore comes from the
            // machine running SQLite, not from any value in the entity.
            TransactionStruct trans = new TransactionStruct(@"
                                         INSERT INTO lawyer_table(
                                                     meeting_id  
                                                    ,client_lawyer_id
                                                    ,lawyer_id 
                                                    ,lawyer_name 
                                                    ,lawyer_company
                                                    ,update_user
                                                    ,update_time
                                                    ,create_user
                                                    ,create_time
                                            )VALUES(                              
                                                     @meeting_id  
                                                    ,@client_lawyer_id          
                                                    ,@lawyer_id 
                                                    ,@lawyer_name   
                                                    ,@lawyer_company
                                                    ,@update_user
                                                    ,strftime('%Y-%m-%d %H:%M:%f','now','localtime') 
                                                    ,@create_user
                                                    ,strftime('%Y-%m-%d %H:%M:%f','now','localtime'))          
                                ", parameters);
            list.Add(trans);
            // A one-statement list still goes through ExecuteSqlTran. True is returned whenever
            // that call returns, so the result does not report how many rows were written.
            DBService.ExecuteSqlTran(list);
            m_Logger.Info("把新的数据插入到数据库中 律师表 结束");
            return true;
        }

        /// <summary>
        /// 把律师变动标识修改为1：已改变 会议信息表
        /// </summary>
        /// <param name="meetingId"></param>
        /// <returns></returns>
        public bool updateLawyerChangeFlag(string meetingId)
        {
            m_Logger.Info("把律师变动标识修改为1：已改变 会议信息表 开始");
            List<TransactionStruct> list = new List<TransactionStruct>();
            System.Data.SQLite.SQLiteParameter[] parameters =
            {
                      new System.Data.SQLite.SQLiteParameter("@meeting_id",meetingId)
                     ,new System.Data.SQLite.SQLiteParameter("@update_user",Context.username)
            };
            // Sets the flag to 1 on every row with this meeting id and stamps update_user and
            // update_time. If no row matches, nothing changes and the method still returns true.
            TransactionStruct trans = new TransactionStruct(@" 
                                    UPDATE meeting_info_table
                                       SET lawyer_change_flag = 1
                                          ,update_user = @update_user                                
                                          ,update_time = strftime('%Y-%m-%d %H:%M:%f','now','localtime')      
                                     WHERE meeting_id = @meeting_id
                                    ", parameters);
            list.Add(trans);
            DBService.ExecuteSqlTran(list);
            m_Logger.Info("把律师变动标识修改为1：已改变 会议信息表 结束");
            return true;
        }
    }
}
