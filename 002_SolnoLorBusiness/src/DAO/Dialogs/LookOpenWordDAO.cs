/*
 * Reads summary figures for one meeting from the SQLite store: the meeting's name, how many
 * distinct holders attend or are entrusted, the shares those holders hold, and the total share
 * capital. Each method binds the meeting id as @meeting_id, runs one query through DBService and
 * converts the first cell of the result, with log lines around the call. The methods share no
 * state and can be called in any order.
 */
using System.Data;
using System.Linq;
using VOCore.Services;
using SolnoLor.Business.Common;
using log4net;
using System.Data.SQLite;

namespace SolnoLor.Business.DAO.Dialogs
{
    /// <summary>
    /// 查看开场白外观逻辑
    /// </summary>
    public class LookOpenWordDAO
    {
        #region 日志
        /// <summary>
        /// The logger is named after BusinessModule rather than this class, so these entries appear
        /// with the business module's other messages.
        /// </summary>
        public readonly ILog m_Logger = LogManager.GetLogger(typeof(BusinessModule));
        #endregion

        /// <summary>
        /// 获取会议名称
        /// </summary>
        /// <param name="meetingId"></param>
        /// <returns></returns>
        public string getMeetingName(string meetingId)
        {
            m_Logger.Info("获取会议名称 开始");
            string strSQL = "";
            strSQL = @"
                        SELECT mit.meeting_name
                          FROM meeting_info_table mit  
                         WHERE mit.meeting_id = @meeting_id
                    ";
            SQLiteParameter[] parameters =
            {
                       new SQLiteParameter("@meeting_id",meetingId)
            };
            DataSet dsInfo = DBService.Query(strSQL, parameters);
            m_Logger.Info("获取会议名称 结束");
            // The first cell of the first row is read with no empty check, so the meeting must
            // already exist in meeting_info_table.
            return dsInfo.Tables[0].Rows[0][0].ToString();
        }

        /// <summary>
        /// 获取干系股东表出席与委托人数
        /// </summary>
        /// <param name="meetingId"></param>
        /// <returns></returns>
        public long getHolderNumber(string meetingId)
        {
            m_Logger.Info("获取干系股东表出席与委托人数 开始");
            // The inner DISTINCT collapses rows that share a holder name and certificate id, so a
            // holder with two rows (for example with different a_b_distinguish values) counts
            // once; attend_type 1 or 2 selects the attending and entrusted rows.
            string strSQL = @"
                                    SELECT 
                                          COUNT(*) AS holder_Cnt
                                      FROM	         
                                          (SELECT DISTINCT holder_name,certificate_id
                                             FROM implication_holder_table
                                             WHERE 
                                                  (
                                                    attend_type = 1 	
                                                    OR attend_type = 2 
                                                   ) 		                     
                                               AND meeting_id = @meeting_id
                                          ) iht1     
                                ";
            SQLiteParameter[] parameters =
            {
                       new SQLiteParameter("@meeting_id",meetingId)
            };
            object dsInfo = DBService.GetSingle(strSQL, parameters);
            m_Logger.Info("获取干系股东表出席与委托人数 结束");
            // COUNT(*) over the subquery returns exactly one row even when nothing matches, so
            // parsing yields 0 for a meeting with no such holders.
            return long.Parse(dsInfo.ToString());
        }

        /// <summary>
        /// 获取干系股东表出席股数
        /// </summary>
        /// <param name="meetingId"></param>
        /// <returns></returns>
        public long getHolderCnt(string meetingId)
        {
            m_Logger.Info("获取干系股东表出席股数 开始");
            // Unlike the holder count, this sums attend_cnt over every matching row without
            // de-duplication; IFNULL turns the NULL that SUM gives over no rows into 0, so
            // long.Parse receives a number.
            string strSQL = @"
                                SELECT IFNULL(SUM(iht.attend_cnt),0) AS sCount		
                                  FROM implication_holder_table iht 
                                 WHERE iht.meeting_id = @meeting_id
                                   AND(
                                       iht.attend_type = 1 
                                       OR iht.attend_type = 2
                                      )
                    ";
            SQLiteParameter[] parameters =
            {
                       new SQLiteParameter("@meeting_id",meetingId)
            };

            object dsInfo = DBService.GetSingle(strSQL, parameters);
            m_Logger.Info("获取干系股东表出席股数 结束");
            return long.Parse(dsInfo.ToString());
        }

        /// <summary>
        /// 获取股东合计信息表 总股本
        /// </summary>
        /// <param name="meetingId"></param>
        /// <returns></returns>
        public string getTotalCnt(string meetingId)
        {
            m_Logger.Info("获取股东合计信息表 总股本 开始");
            string strSQL = "";
            // Both share classes are added with IFNULL, so a missing class counts as 0:
            // a_total_cnt 1000 with a NULL b_total_cnt gives 1000. The separate class columns are
            // selected, but only the sum is returned.
            strSQL = @"
                             SELECT	IFNULL(htit.a_total_cnt,0)  + IFNULL(htit.b_total_cnt,0) AS totalCnt		    	    	
                                   ,IFNULL(htit.a_total_cnt,0)							
		                           ,IFNULL(htit.b_total_cnt,0)							
                               FROM holding_total_info_table htit 							
                              WHERE htit.meeting_id = @meeting_id	
                    ";
            SQLiteParameter[] parameters =
            {
                       new SQLiteParameter("@meeting_id",meetingId)
            };
            DataSet dsInfo = DBService.Query(strSQL, parameters);
            
            // Callers must handle null, which comes back when Utility.JudgeDs flags the result
            // set; otherwise the sum from the first row is returned in string form.
            if (Utility.JudgeDs(dsInfo))
            {
                m_Logger.Info("获取股东合计信息表 总股本 结束");
                return null;
            }
            m_Logger.Info("获取股东合计信息表 总股本 结束");
            var row = dsInfo.Tables[0].Rows[0];
            string totalCnt = row.ItemArray.ElementAt(0).ToString();
            m_Logger.Info("获取股东合计信息表 总股本 结束");
            return totalCnt;
        }
    }
}
