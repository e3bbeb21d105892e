/*
 * Supports maintaining the list of non-small holders for a meeting. Directors from
 * directors_info_table and manually added holders from non_min_holder_table are listed together;
 * single entries can be removed or unmatched, and network vote data can be checked for and wiped.
 * Each write builds a list of TransactionStruct entries and hands it to DBService.ExecuteSqlTran,
 * while reads go through DBService.Query. The existence checks and the list read take values from
 * Context (current meeting ID, share class), whereas the writes take the meeting ID as an
 * argument.
 */
using System.Data;
using System.Data.SQLite;
using System.Collections.ObjectModel;
using log4net;
using VOCore.Services;
using SolnoLor.Business.Common;
using SolnoLor.Business.Entity.Dialogs;
using SolnoLor.Business.Services;

namespace SolnoLor.Business.DAO.Dialogs
{
    /// <summary>
    /// 非中小股东维护数据库访问类
    /// </summary>
    public class NonMinShareMaintainDAO
    {
        public readonly ILog m_Logger = LogManager.GetLogger(typeof(BusinessModule));

        /// <summary>
        /// 取得非中小股东列表
        /// </summary>
        /// <param name="meeting_id">会议ID</param>
        /// <returns>列表实体对象</returns>
        public ObservableCollection<NonMinShareMaintainEntity> getNonMinShareMaintainList(string meeting_id, string sSearchContents)
        {
            m_Logger.Info("设置非中小股东 取得非中小股东列表 开始");

            // The outer query wraps a UNION ALL so that search and sort apply to directors and
            // non-small holders alike. Directors always carry a_b_distinguish 3, and their
            // if_matching defaults to 0. Non-small holders carry a null directors_id, if_matching
            // 2 and number_id 99999999, which sorts them after directors under ORDER BY number_id
            // ASC. Holdings and ratios default to 0 when no value is found.
            string sSql = "";
            // For directors, holdings are summed over all share-class rows in
            // merge_holding_info_table with the same meeting, name and certificate. The ratio is
            // that row's own ratio when one class matched, and is recomputed across both classes
            // when two matched. For example, 300 A and 200 B shares with totals 8000 and 2000 give
            // ROUND(500*100.0/10000, 4) = 5.0. With no matching rows the count is 0, the CASE
            // gives null and the outer IFNULL shows 0. A meeting without a
            // holding_total_info_table row produces no aggregate, so its directors also show 0.
            sSql = @"
                        SELECT tbl.directors_id
                              ,tbl.holder_name       
                              ,tbl.certificate_id
                              ,tbl.min_security_account
                              ,IFNULL(tbl.holding_cnt,0) AS holding_cnt      
                              ,IFNULL(tbl.holding_cnt_ratio,0.0000) AS holding_cnt_ratio
                              ,tbl.directors_position      
                              ,tbl.directors_identity
                              ,tbl.if_matching      
                              ,tbl.number_id      
                              ,tbl.create_time
                              ,tbl.a_b_distinguish
                          FROM (
                                SELECT dit.directors_id
                                      ,dit.directors_name AS holder_name
                                      ,dit.certificate_id              
                                      ,mhit.min_security_account 
                                      ,mhit.holding_cnt      
                                      ,mhit.holding_cnt_ratio
                                      ,dit.directors_position      
                                      ,dit.directors_identity
                                      ,IFNULL(dit.if_matching,0) AS if_matching      
                                      ,dit.number_id      
                                      ,dit.create_time
                                      ,3 AS a_b_distinguish     -- 董监高不分AB股，3表示AB股以外，自定义的
                                  FROM directors_info_table dit  
                                  LEFT JOIN ( -- 子查询中，先统计董监高股东的AB股总持股和比例
                                              SELECT dit_sub.meeting_id              
                                                    ,dit_sub.directors_name AS holder_name                   
                                                    ,dit_sub.certificate_id                    
                                                    ,MIN(mhit_sub.min_security_account) AS min_security_account
                                                    ,SUM(IFNULL(mhit_sub.holding_cnt,0)) AS holding_cnt                                  
                                                    ,CASE COUNT(mhit_sub.a_b_distinguish)           -- 用于实现AB股合并显示，A/B股分开显示持股比例   
                                                          WHEN 1 THEN                               -- Count为1表示A/B股
                                                                 mhit_sub.holding_cnt_ratio
                                                          WHEN 2 THEN                               -- Count为2表示AB股
                                                                 ROUND(SUM(IFNULL(mhit_sub.holding_cnt,0))*100.0/(IFNULL(htit_sub.a_total_cnt,0) + IFNULL(htit_sub.b_total_cnt,0)),4)        
                                                     END 
                                                     AS holding_cnt_ratio
                                                FROM directors_info_table dit_sub              
                                                LEFT JOIN merge_holding_info_table mhit_sub
                                                  ON dit_sub.meeting_id = mhit_sub.meeting_id
                                                 AND dit_sub.directors_name = mhit_sub.holder_name    
                                                 AND dit_sub.certificate_id = mhit_sub.certificate_id                 
                                               INNER JOIN holding_total_info_table htit_sub               
                                                  ON dit_sub.meeting_id = htit_sub.meeting_id
                                               GROUP BY dit_sub.meeting_id 
                                                       ,dit_sub.directors_name
                                                       ,dit_sub.certificate_id
                                            ) mhit
                                    ON dit.meeting_id = mhit.meeting_id
                                   AND dit.directors_name = mhit.holder_name    
                                   AND dit.certificate_id = mhit.certificate_id   
                                 WHERE dit.meeting_id = @meeting_id

                                UNION ALL 

                                SELECT null AS directors_id
                                      ,nmht.holder_name
                                      ,nmht.certificate_id      
                                      ,mhit2.min_security_account 
                                      ,mhit2.holding_cnt      
                                      ,mhit2.holding_cnt_ratio
                                      ,null AS directors_position      
                                      ,null AS directors_identity      
                                      ,2 AS if_matching             -- 一致行动人没有匹配处理，2表示匹配以外，自定义的
                                      ,99999999 AS number_id        -- 用于排序，董监高排在一致行动人前面
                                      ,nmht.create_time
                                      ,nmht.a_b_distinguish
                                  FROM non_min_holder_table nmht   
                                 INNER JOIN merge_holding_info_table mhit2    
                                    ON nmht.meeting_id = mhit2.meeting_id    
                                   AND nmht.holder_name = mhit2.holder_name
                                   AND nmht.certificate_id = mhit2.certificate_id
                                   AND nmht.a_b_distinguish = mhit2.a_b_distinguish
                            ";

            //分A/B股表示
            if (Context.a_b_distinguish == "0")
            {
                // The share-class condition is appended to the ON clause of the non-small holder
                // join, before its WHERE. With Context.a_b_distinguish "0" or "1", only that class
                // of non-small holders is listed; any other value lists both. The director branch
                // is never filtered by class.
                sSql += @"   AND mhit2.a_b_distinguish = 0             ";
            }
            else if (Context.a_b_distinguish == "1")
            {
                sSql += @"   AND mhit2.a_b_distinguish = 1             ";
            }
            // This closes the union and names it tbl; the search and ORDER BY below refer to tbl's
            // columns.
            sSql += @"
                                 WHERE nmht.meeting_id = @meeting_id
                                ) AS tbl
                           ";


            //判断是否有查询条件
            if (!string.IsNullOrEmpty(sSearchContents))
            {
                // Search text matches as a substring of name, certificate or minimum security
                // account. It is bound as a parameter and concatenated with '%' in SQL, so '%' or
                // '_' in the text also act as LIKE wildcards.
                sSql += @"
                                   WHERE (
                                           tbl.holder_name LIKE '%' || @search_contents || '%'
                                           OR tbl.certificate_id LIKE '%' || @search_contents || '%'
                                           OR tbl.min_security_account LIKE '%' || @search_contents || '%'
                                         ) 
                               ";
            }

            // Directors come in number_id order ahead of non-small holders, with larger holdings
            // first within an equal number_id.
            sSql += @"
                                ORDER BY tbl.number_id ASC
                                        ,tbl.holding_cnt DESC
                           ";
            DataSet ds;
            SQLiteParameter[] sqlParams;
            // The parameter set mirrors the search condition: @search_contents is bound only when
            // its WHERE clause was appended.
            if (!string.IsNullOrEmpty(sSearchContents))
            {
                sqlParams = new SQLiteParameter[]
                {
                    new SQLiteParameter("@meeting_id",meeting_id),
                    new SQLiteParameter("@search_contents",sSearchContents)
                };
            }
            else
            {
                sqlParams = new SQLiteParameter[]
                {
                    new SQLiteParameter("@meeting_id",meeting_id)
                };
            }
            ds = DBService.Query(sSql, sqlParams);

            // On this path null is returned without the end log line.
            if (Utility.JudgeDs(ds))
            {
                return null;
            }

            m_Logger.Info("设置非中小股东 取得非中小股东列表 结束");
            return ModelHandler<NonMinShareMaintainEntity>.FillModel(ds);
        }

        /// <summary>
        /// 延迟到设置保存时，才删除非中小股东（除董监高外）
        /// </summary>
        /// <param name="sMeetingId"></param>
        /// <param name="sHolderName"></param>
        /// <param name="sCertificateId"></param>
        public void delNoMinHolderInfo(string sMeetingId, string sHolderName, string sCertificateId, string sA_b_distinguish)
        {
            m_Logger.Info("设置非中小股东 删除非中小股东（除董监高外） 开始");

            // Deletes only the non_min_holder_table row for this meeting, holder name, certificate
            // and share class. directors_info_table is not touched, so directors leave the list
            // only through setToNoMateStatus.
            string sSql = "";
            //存放sql字符串组
            var sqlStringArr = new System.Collections.Generic.List<VOCore.Services.TransactionStruct>();

            //非中小股东
            sSql = @"
                        DELETE FROM non_min_holder_table
                         WHERE meeting_id = @meeting_id
                           AND holder_name = @holder_name 
                           AND certificate_id = @certificate_id
                           AND a_b_distinguish = @a_b_distinguish
                    ";


            SQLiteParameter[] sqlParams = new SQLiteParameter[]
            {
                new SQLiteParameter("@meeting_id",sMeetingId),
                new SQLiteParameter("@holder_name",sHolderName),
                new SQLiteParameter("@certificate_id",sCertificateId),
                new SQLiteParameter("@a_b_distinguish",sA_b_distinguish)
            };

            // The statement is queued as a one-entry list and run by DBService.ExecuteSqlTran; a
            // key that matches nothing deletes nothing.
            TransactionStruct ts = new TransactionStruct(sSql, sqlParams);

            sqlStringArr.Add(ts);

            //执行
            DBService.ExecuteSqlTran(sqlStringArr);

            m_Logger.Info("设置非中小股东 删除非中小股东（除董监高外） 结束");
        }

        /// <summary>
        /// 延迟到设置保存时，才把董监高匹配状态改为0
        /// </summary>
        /// <param name="sDirectorsId"></param>
        public void setToNoMateStatus(string sMeetingId, string sDirectorsId)
        {
            m_Logger.Info("设置非中小股东 取消匹配 开始");

            // Clearing certificate_id together with setting if_matching = 0 breaks every join that
            // matches directors on certificate_id, since NULL never equals a value. The director's
            // holdings then show as 0 in the list above, and the small and medium holder live vote
            // query no longer excludes that holder through the directors table.
            string sSql = "";
            //存放sql字符串组
            var sqlStringArr = new System.Collections.Generic.List<VOCore.Services.TransactionStruct>();

            //取消匹配
            sSql = @"
                        UPDATE directors_info_table
                           SET certificate_id = null   
                              ,if_matching = 0     
                              ,update_user = @update_user
                              ,update_time = strftime('%Y-%m-%d %H:%M:%f','now','localtime')     
                         WHERE meeting_id = @meeting_id 
                           AND directors_id = @directors_id
                    ";

            // update_user is taken from Context.username; the timestamp uses local time with
            // fractional seconds.
            SQLiteParameter[] sqlParams = new SQLiteParameter[]
            {
                new SQLiteParameter("@meeting_id",sMeetingId),
                new SQLiteParameter("@directors_id",sDirectorsId),
                 new SQLiteParameter("@update_user",Context.username)
            };

            TransactionStruct ts = new TransactionStruct(sSql, sqlParams);

            sqlStringArr.Add(ts);

            //执行
            DBService.ExecuteSqlTran(sqlStringArr);

            m_Logger.Info("设置非中小股东 取消匹配 结束");
        }

        /// <summary>
        /// 确认网络导入数据是否存在：
        /// ①教育米 和 Webex的表决结果明细数据已经导入；
        /// ②AYM的表决结果明细数据已经导入；
        /// ③网络导入数据输入总数据已经导入；              
        /// </summary>
        /// <returns></returns>
        public bool isExistNetDataDetail()
        {
            m_Logger.Info("设置非中小股东 是否存在网络导入明细 开始");

            // Only net_vote_detail_table is counted, and only for Context.currentMeetingID rather
            // than a passed-in ID.
            string sSql = "";
            int iDetailCount = 0;

            //①  教育米 或 Webex的明细数的
            sSql = @"
                        SELECT COUNT(nvdt.meeting_id) AS detailCount
                          FROM net_vote_detail_table nvdt  
                         WHERE nvdt.meeting_id = @meeting_id
                    ";
            SQLiteParameter[] sqlParams = new SQLiteParameter[]
            {
                                new SQLiteParameter("@meeting_id",Context.currentMeetingID)
            };
            // COUNT always returns one row, so Rows[0] exists even for a meeting with no data; the
            // result is true for one or more detail rows.
            iDetailCount = int.Parse(DBService.Query(sSql, sqlParams).Tables[0].Rows[0]["detailCount"].ToString());
            if (iDetailCount > 0)
            {
                m_Logger.Info("设置非中小股东 是否存在网络导入明细 结束");
                return true;
            }

            m_Logger.Info("设置非中小股东 是否存在网络导入明细 结束");
            return false;
        }

        /// <summary>
        /// 确认网络导入数据是否存在：
        /// ①教育米 和 Webex的表决结果明细数据已经导入；
        /// ②AYM的表决结果明细数据已经导入；
        /// ③网络导入数据输入总数据已经导入；              
        /// </summary>
        /// <returns></returns>
        public bool isExistNetDataTotal()
        {
            m_Logger.Info("设置非中小股东 是否存在网络输入总数 开始");

            // Same pattern as isExistNetDataDetail, counting network_vote_info_table rows for the
            // current meeting in Context.
            string sSql = "";
            int iDataCount = 0;


            //③  总数据输入的
            sSql = @"
                        SELECT COUNT(nvit.meeting_id) AS dataCount
                          FROM network_vote_info_table nvit  
                         WHERE nvit.meeting_id = @meeting_id
                    ";
            SQLiteParameter[] sqlParams = new SQLiteParameter[]
            {
                                new SQLiteParameter("@meeting_id",Context.currentMeetingID)
            };
            // True as soon as one total row exists for the meeting.
            iDataCount = int.Parse(DBService.Query(sSql, sqlParams).Tables[0].Rows[0]["dataCount"].ToString());
            if (iDataCount > 0)
            {
                m_Logger.Info("设置非中小股东 是否存在网络输入总数 结束");
                return true;
            }
            m_Logger.Info("设置非中小股东 是否存在网络输入总数 结束");
            return false;
        }
        /// <summary>
        /// 设置非中小股东界面确认保存前，把所有网络数据删除
        /// </summary>
        public void delNetAllDatas(string sMeetingId)
        {
            m_Logger.Info("设置非中小股东 删除网络导入数据 开始");

            // All five deletes share one parameter array bound to the given meeting ID, and go to
            // DBService.ExecuteSqlTran as one list in the order shown.
            TransactionStruct ts;
            var sqlStringArr = new System.Collections.Generic.List<VOCore.Services.TransactionStruct>();
            SQLiteParameter[] sqlParams = new SQLiteParameter[]
            {
                new SQLiteParameter("@meeting_id",sMeetingId)
            };


            ts = new TransactionStruct(@"
                        DELETE FROM motion_net_count_detail_table
                         WHERE meeting_id = @meeting_id
                    ", sqlParams);
            sqlStringArr.Add(ts);

            ts = new TransactionStruct(@"
                        DELETE FROM network_vote_info_table
                         WHERE meeting_id = @meeting_id
                    ", sqlParams);
            sqlStringArr.Add(ts);

            ts = new TransactionStruct(@"
                        DELETE FROM net_vote_detail_table
                         WHERE meeting_id = @meeting_id
                    ", sqlParams);
            sqlStringArr.Add(ts);

            // Removing the live/net conflict records makes the live vote detail queries fall back
            // to a vote_status of 99 for every vote row of this meeting.
            ts = new TransactionStruct(@"
                        DELETE FROM live_net_conflict_manage_table
                         WHERE meeting_id = @meeting_id
                    ", sqlParams);
            sqlStringArr.Add(ts);

            ts = new TransactionStruct(@"
                        DELETE FROM network_voters_table
                         WHERE meeting_id = @meeting_id
                    ", sqlParams);
            sqlStringArr.Add(ts);

            //执行
            DBService.ExecuteSqlTran(sqlStringArr);

            m_Logger.Info("设置非中小股东 删除网络导入数据 结束");
        }
    }
}
