/*
 * Reads meeting data for printing from the SQLite store: the meeting's motions, its groups of
 * mutex motions, a signed-in holder's vote_id, the meeting name and one holder's proxies. Each
 * method builds a parameterised query, runs it through VOCore.Services.DBService.Query and shapes
 * the DataSet into entities, strings or a string list. The methods share only the logger, so they
 * can be called in any order. The collection and list readers return null rather than an empty
 * result when the JudgeDs check flags the DataSet, while the two string readers read the first row
 * directly.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SQLite;
using log4net;
using SolnoLor.Business.Common;
using SolnoLor.Business.Entity.SingleTable;
using SolnoLor.Business.Services;

namespace SolnoLor.Business.DAO.Common
{
    internal class ComGetPrintInfoDAO
    {
        // Option框架ログ出力クラス宣言用
        public readonly log4net.ILog m_Logger = LogManager.GetLogger(typeof(BusinessModule));

        /// <summary>
        /// 取得会议全部议案信息
        /// </summary>
        /// <returns>会议全部议案信息</returns>
        public ObservableCollection<motionInfoEntity> getAllMotionInfoList(string sMeetingId)
        {
            // Motions come back in bill_no_sort order, which is not necessarily motion_no order,
            // so printed lists follow the sort column.
            m_Logger.Info("共通打印 取得会议全部议案信息 开始");

            DataSet ds;
            SQLiteParameter[] paramArr;
            string sql = "";

            sql = @"
                        SELECT
                             mit.motion_id
                            ,mit.father_motion_id
                            ,mit.motion_no
                            ,mit.motion_name
                            ,mit.motion_type
                            ,mit.need_vote
                            ,mit.mutex_motion
                            ,mit.select_person_num
                        FROM 
                             motion_info_table mit
                        WHERE 
                             mit.meeting_id = @meeting_id
                        ORDER BY 
                             mit.bill_no_sort ASC
                    ";

            paramArr = new SQLiteParameter[] 
                        { 
                            new SQLiteParameter("@meeting_id", sMeetingId)
                        };

            ds = VOCore.Services.DBService.Query(sql, paramArr);


            // 取得数据为空
            if (Utility.JudgeDs(ds))
            {

                // Callers receive null here, not an empty collection, and the closing log line is
                // not written on this path.
                return null;
            }


            m_Logger.Info("共通打印 取得会议全部议案信息 结束");

            // Only the eight columns selected above are queried, so any other property of
            // motionInfoEntity gets nothing from this query.
            return ModelHandler<motionInfoEntity>.FillModel(ds);
        }

        /// <summary>
        /// 取得互斥议案信息
        /// </summary>
        /// <returns>取得互斥议案信息</returns>
        public List<string> getMutexMotionInfo(string sMeetingId)
        {
            // SQLite gives no guaranteed order to the numbers inside a group_concat string, and
            // the query sets no order between groups either.
            m_Logger.Info("共通打印 取得互斥议案信息 开始");

            List<string> result = new List<string>();

            DataSet ds;
            SQLiteParameter[] paramArr;
            string sql = "";
            // Each result row is one mutex group, with its motion numbers joined by commas, for
            // example "1,3". The meeting filter sits in WHERE before grouping by group_id, so it
            // tests mmt.meeting_id on every joined row.
            sql = @"
                        SELECT						 
                              group_concat(mit.motion_no) as motionNos
                        FROM						
                              mutex_motion_table mmt		
                        INNER JOIN motion_info_table mit
                           ON mmt.meeting_id = mit.meeting_id  
                          AND mmt.motion_id = mit.motion_id
                        WHERE						
                              mmt.meeting_id = @meeting_id 	
                        GROUP BY mmt.group_id
                    ";

            paramArr = new SQLiteParameter[] 
                        { 
                            new SQLiteParameter("@meeting_id", sMeetingId)
                        };

            ds = VOCore.Services.DBService.Query(sql, paramArr);


            // 取得数据为空
            if (Utility.JudgeDs(ds))
            {
                m_Logger.Info("共通打印 取得互斥议案信息 结束");
                // The empty list built above is dropped on this path, so callers must test for
                // null rather than for Count == 0.
                return null;
            }


            foreach (DataRow row in ds.Tables[0].Rows)
            {
                // A DBNull motionNos value would be added as an empty string, because
                // DBNull.ToString() returns "".
                result.Add(row["motionNos"].ToString());

            }

            m_Logger.Info("共通打印 取得互斥议案信息 结束");

            return result;
        }

        /// <summary>
        /// 取得签到股东投票编号
        /// </summary>
        /// <returns>取得签到股东投票编号</returns>
        public string getSignHolderVoteId(
            string sMeetingId
            , string sHolderName
            , string sCertificateId
            , string sA_B_Distinguish
            )
        {
            // The holder is keyed by meeting, name, certificate and A/B flag, and all four must
            // match one implication_holder_table row.
            m_Logger.Info("共通打印 取得签到股东投票编号 开始");

            SQLiteParameter[] paramArr;
            string sql = "";

            sql = @"
                        SELECT						 
                            iht.vote_id
                        FROM						
                            implication_holder_table iht					
                        WHERE 						
                            iht.meeting_id = @meeting_id     
                        AND	iht.holder_name = @holder_name								
                        AND	iht.certificate_id = @certificate_id								
                        AND	iht.a_b_distinguish = @a_b_distinguish	
                    ";

            paramArr = new SQLiteParameter[] 
                        { 
                            new SQLiteParameter("@meeting_id", sMeetingId),
                            new SQLiteParameter("@holder_name", sHolderName),
                            new SQLiteParameter("@certificate_id", sCertificateId),
                            new SQLiteParameter("@a_b_distinguish", sA_B_Distinguish),
                        };

            // Reads the first cell of the first row with no emptiness check, so with no matching
            // row Rows[0] throws, with several rows only the first vote_id is used, and a DBNull
            // vote_id becomes an empty string.
            string sResult = VOCore.Services.DBService.Query(sql, paramArr).Tables[0].Rows[0][0].ToString();

            m_Logger.Info("共通打印 取得签到股东投票编号 结束");

            return sResult;
        }

        
        /// <summary>
        /// 取得会议名称
        /// </summary>
        /// <returns>会议名称</returns>
        public string getMeetingName(string sMeetingId)
        {
            m_Logger.Info("共通打印 取得会议名称 开始");

            string sql = "";

            sql = @"
                        SELECT
                               mit.meeting_name
                          FROM meeting_info_table mit  
                         WHERE mit.meeting_id = @meeting_id
                    ";

            SQLiteParameter[] paramArr = new SQLiteParameter[] 
                { 
                    new SQLiteParameter("@meeting_id", sMeetingId)
                };

            DataSet ds = VOCore.Services.DBService.Query(sql, paramArr);

            m_Logger.Info("共通打印 取得会议名称 结束");

            // The meeting must exist, because Rows[0] throws on an empty result before any name is
            // returned.
            return ds.Tables[0].Rows[0][0].ToString();

        }


        /// <summary>
        /// 取得受托人信息
        /// </summary>
        /// <returns>受托人信息</returns>
        public ObservableCollection<mandataryInfoEntity> getMandataryInfoList(
            string sMeetingId
            , string sHolderName
            , string sCertificateId
            , string sA_B_Distinguish
        )
        {
            // Proxies are matched on the same four-part holder key as the sign-in row and come
            // back in ascending mandatary_id order.
            m_Logger.Info("共通打印 取得会议名称 开始");

            string sql = "";

            sql = @"
                        SELECT mit.mandatary_name
                              ,mit.mandatary_certificate
                          FROM mandatary_info_table mit  
                         WHERE mit.meeting_id = @meeting_id
                           AND mit.holder_name = @holder_name
                           AND mit.certificate_id = @certificate_id
                           AND mit.a_b_distinguish = @a_b_distinguish   
                         ORDER BY mit.mandatary_id ASC
                    ";

            DataSet ds;
            SQLiteParameter[] paramArr = new SQLiteParameter[] 
                { 
                    new SQLiteParameter("@meeting_id", sMeetingId),
                    new SQLiteParameter("@holder_name", sHolderName),
                    new SQLiteParameter("@certificate_id", sCertificateId),
                    new SQLiteParameter("@a_b_distinguish", sA_B_Distinguish)
                };

            ds = VOCore.Services.DBService.Query(sql, paramArr);



            // 取得数据为空
            if (Utility.JudgeDs(ds))
            {

                // Null rather than an empty collection tells the caller that the holder has no
                // proxy rows.
                return null;
            }

            return ModelHandler<mandataryInfoEntity>.FillModel(ds);

        }
    }
}
