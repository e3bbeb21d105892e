/*
 * Loads a meeting's basic record from meeting_info_table and checks whether merged shareholding
 * rows were imported for a meeting. Both methods bind the meeting id as @meeting_id, query through
 * DBService, test the DataSet with Utility.JudgeDs, and write start and end messages through
 * m_Logger.
 */
using System;
using log4net;                              // ILog
using System.Data;                          // DataSet
using System.Data.SQLite;                   // SQLiteParameter
using VOCore.Services;                      // DBService
using SolnoLor.Business.Entity.SingleTable;
using SolnoLor.Business.Services;   // ModelHandler

namespace SolnoLor.Business.DAO.MTGInfo
{
    public class MTGInfoBasicInfoDAO
    {
        #region 成员
        /// <summary>
        /// The logger is obtained for the BusinessModule type, so messages appear under that
        /// logger's name instead of this class's.
        /// </summary>
        public readonly ILog m_Logger = LogManager.GetLogger(typeof(BusinessModule));

        #endregion
    
        /// <summary>
        /// 获取会议基本信息
        /// </summary>
        /// <param name="meeting_id">会议ID</param>
        /// <returns>会议基本信息</returns>
        public meetingInfoEntity getBaseInfo(string meeting_id)
        {
            m_Logger.Info("会议基本信息 取得会议基本信息 开始");
            DataSet userInfoDS;

            string strSql = "";

            // SQL文
            strSql 
                = @"    
                        SELECT								
		                         MIT.conven_date				
		                        ,MIT.conven_datetime				
		                        ,MIT.plan_time		
		                        ,MIT.notice_time				
		                        ,MIT.a_register_date		
		                        ,MIT.b_register_date						
		                        ,MIT.conven_place					
		                        ,MIT.meeting_contacts			
		                        ,MIT.recorder						
		                        ,MIT.vote_counter					
		                        ,MIT.scrutiteer				
		                        ,MIT.convener						
		                        ,MIT.persenter					
                        FROM 								
		                        meeting_info_table MIT						
                        WHERE 								
		                        MIT.meeting_id = @meeting_id
                    ";

            SQLiteParameter[] sqlParams = new SQLiteParameter[]
            {
                new SQLiteParameter("@meeting_id",meeting_id)
            };

             userInfoDS = DBService.Query(strSql, sqlParams);

             // When JudgeDs returns true the method returns null before writing the end log line.
             if (Business.Common.Utility.JudgeDs(userInfoDS))
             {
                 return null;
             }

             // Only the first row is mapped; if meeting_info_table holds several rows for one
             // meeting_id, the rest are ignored.
             DataRow dr = userInfoDS.Tables[0].Rows[0];

            m_Logger.Info("会议基本信息 取得会议基本信息 结束");
            return ModelHandler<meetingInfoEntity>.FillModel(dr);
        }


        /// <summary>
        /// 取得导入数据
        /// </summary>
        /// <param name="sMeetingId">会议ID</param>
        /// <returns>导入检查是否通过</returns>
        public bool getImportHolderCnt(string sMeetingId)
        {
            m_Logger.Info("会议基本信息 取得导入股东数量 开始");
            DataSet userInfoDS;

            // COUNT(mhit.certificate_id) skips rows whose certificate_id is null, so such imported
            // rows do not count toward the result.
            string strSql = "";

            // SQL文
            strSql
                = @"
                        SELECT COUNT(mhit.certificate_id) AS holderCnt
                          FROM merge_holding_info_table mhit  
                         WHERE mhit.meeting_id = @meeting_id
                    ";

            SQLiteParameter[] sqlParams = new SQLiteParameter[]
            {
                new SQLiteParameter("@meeting_id",sMeetingId)
            };

            userInfoDS = DBService.Query(strSql, sqlParams);

            if (Business.Common.Utility.JudgeDs(userInfoDS))
            {
                m_Logger.Info("会议基本信息 取得导入股东数量 结束");
                return false;
            }

            // The single count cell is converted with Convert.ToDecimal. A count of 0 returns
            // false and any positive count, such as 35, returns true, so the method answers
            // whether import data exists, not how much.
            if (Convert.ToDecimal(userInfoDS.Tables[0].Rows[0][0]) == 0)
            {
                m_Logger.Info("会议基本信息 取得导入股东数量 结束");
                return false;
            }

            m_Logger.Info("会议基本信息 取得导入股东数量 结束");
            return true;
        }
    }
}
