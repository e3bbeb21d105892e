/*
 * Reads and updates a meeting's pre-registration attendance data in SQLite. It covers A-share and
 * B-share totals and ratios, a count of distinct holders across both share classes, lists of
 * pre-registered, searched and all holders, director holdings, and whether imported network vote
 * data exists. Every method builds parameterized SQL, runs it with DBService.Query or
 * DBService.ExecuteSqlTran, and turns the rows into entities with ModelHandler. Most methods take
 * the meeting id as an argument, but the two network-data checks read Context.currentMeetingID.
 * The one writing method, updateCollectionTypeAndDeleteHolderVote, changes a holder's collection
 * flag and deletes the vote detail rows that checkCollectionStatus counts.
 */
using log4net;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.Windows;
using System.Collections.ObjectModel;
using VOCore.Services;

using SolnoLor.Business.Common;
using SolnoLor.Business.Entity;
using SolnoLor.Business.Services;

using SolnoLor.Business.Entity.SingleTable;
using SolnoLor.Business.Entity.MTGInfo;
using SolnoLor.Business.Entity.Reports;

namespace SolnoLor.Business.DAO.MTGInfo
{
    /// <summary>
    /// 预出席登记处理画面用Dao
    /// </summary>
    public class MTGInfoAttendRegisterFinishDao
    {
        /// <summary>
        /// 取得A股预出席信息
        /// </summary>
        /// <returns>A股预出席信息</returns>  
        public MTGInfoAttendRegisterFinishEntity getASharesTotalInfo(string meeting_id)
        {
            this.m_Logger.Info("预出席登记 取得A股预出席总数信息 开始");
            DataSet mDataSet;
            string sSql = "";
            DataRow mDataRow;

            // The aggregate has no GROUP BY, so the query returns one row. COUNT skips NULL
            // certificate ids, so with no pre-registered A-share holders the count is 0, and
            // IFNULL turns the NULL SUM into 0. The holder filters are in the ON clause, so
            // htit.a_total_cnt is still returned when no holder matches. Multiplying by 100.0
            // forces real division: 1500 held against an a_total_cnt of 100000 gives
            // 1500*100.0/100000 = 1.5, rounded to 4 places, where integer division would give 0.
            // If a_total_cnt is 0, SQLite returns NULL for the ratio.
            sSql = @"    SELECT                                                  
                                COUNT(iht.certificate_id) AS a_preAttend_personCnt           
                               ,IFNULL(SUM(iht.holding_cnt),0) AS a_preAttend_totalCnt
                               ,htit.a_total_cnt AS a_totalCnt
                               ,ROUND(IFNULL(SUM(iht.holding_cnt),0)*100.0/htit.a_total_cnt,4) AS a_preAttend_totalRatio
                           FROM
                                holding_total_info_table htit
                           LEFT JOIN
                                implication_holder_table iht
                             ON	htit.meeting_id = iht.meeting_id
                            AND iht.a_b_distinguish = 0	
                            AND iht.pre_registration = 1
                          WHERE
                                htit.meeting_id = @meeting_id
                    ";

            // The meeting id is bound as a named parameter rather than pasted into the SQL text.
            SQLiteParameter[] p ={ 
                                    new SQLiteParameter("@meeting_id", meeting_id)
                                 };
            mDataSet = DBService.Query(sSql, p);

            // When Utility.JudgeDs returns true, the result is treated as unusable and null is
            // returned without the end log line, so callers must handle a null entity.
            if (Utility.JudgeDs(mDataSet)) return null;

            // Only the first row is read; the single aggregate row carries the aliased columns
            // that FillModel maps onto the entity.
            mDataRow = mDataSet.Tables[0].Rows[0];

            this.m_Logger.Info("预出席登记 取得A股预出席总数信息 结束");
            return ModelHandler<MTGInfoAttendRegisterFinishEntity>.FillModel(mDataRow);
        }

        /// <summary>
        /// 取得B股预出席信息
        /// </summary>
        /// <returns>B股预出席信息</returns> 
        public MTGInfoAttendRegisterFinishEntity getBSharesTotalInfo(string meeting_id)
        {
            this.m_Logger.Info("预出席登记 取得B股预出席总数信息 开始");
            DataSet mDataSet;
            string sSql = "";
            DataRow mDataRow;

            // This has the same shape as the A-share query, but it joins holders with
            // a_b_distinguish = 1 and divides by b_total_cnt, so the row carries the b_ columns
            // instead. The A and B totals therefore come back as two separate entities from two
            // calls.
            sSql = @"    SELECT                                                  
                                COUNT(iht.certificate_id) AS b_preAttend_personCnt           
                               ,IFNULL(SUM(iht.holding_cnt),0) AS b_preAttend_totalCnt
                               ,htit.b_total_cnt AS b_totalCnt
                               ,ROUND(IFNULL(SUM(iht.holding_cnt),0)*100.0/htit.b_total_cnt,4) AS b_preAttend_totalRatio
                           FROM
                                holding_total_info_table htit
                           LEFT JOIN
                                implication_holder_table iht
                             ON	htit.meeting_id = iht.meeting_id
                            AND iht.a_b_distinguish = 1	
                            AND iht.pre_registration = 1
                          WHERE
                                htit.meeting_id = @meeting_id
                    ";

            SQLiteParameter[] p ={ 
                                    new SQLiteParameter("@meeting_id", meeting_id)
                                 };
            mDataSet = DBService.Query(sSql, p);

            // A true result from Utility.JudgeDs returns null here as well, skipping the end log
            // line.
            if (Utility.JudgeDs(mDataSet)) return null;

            mDataRow = mDataSet.Tables[0].Rows[0];

            this.m_Logger.Info("预出席登记 取得B股预出席总数信息 结束");
            return ModelHandler<MTGInfoAttendRegisterFinishEntity>.FillModel(mDataRow);
        }


        /// <summary>
        /// 获取AB股相关信息
        /// </summary>
        /// <returns>AB股预出席股东数</returns> 
        public MTGInfoAttendRegisterFinishEntity getABPersonInfo(string meetingId)
        {
            this.m_Logger.Info("预出席登记 获取AB股相关信息 开始");

            SQLiteParameter[] p1 = {   
                                    new SQLiteParameter("@meeting_id",meetingId)
                                 };
            // DISTINCT on holder_name plus certificate_id counts a holder once even if they hold
            // both A and B shares: rows (X, A), (X, B) and (Y, A) give 2. There is no
            // a_b_distinguish filter, so this count can be smaller than the A and B person counts
            // added together.
            DataSet mDataSet1 = DBService.Query(@" 
                                SELECT 
                                      COUNT(*) AS ab_preAttend_personCnt
                                  FROM	         
                                      (SELECT DISTINCT holder_name,certificate_id
                                         FROM implication_holder_table
                                        WHERE pre_registration = 1		                     
                                          AND meeting_id = @meeting_id) iht1 
                              ", p1);

            if (Utility.JudgeDs(mDataSet1))
            {
                this.m_Logger.Info("预出席登记 获取AB股相关信息 结束");
                return null;
            }

            this.m_Logger.Info("预出席登记 获取AB股相关信息 结束");
                // FillModel on the DataSet yields a collection, and ElementAt(0) takes the single
                // row from COUNT(*), which carries only ab_preAttend_personCnt.
                return ModelHandler<MTGInfoAttendRegisterFinishEntity>.FillModel(mDataSet1).ElementAt(0);

        }                   
        
        /// <summary>
        /// 取得预出席股东列表
        /// </summary>
        /// <returns>预出席股东列表</returns> 
        public ObservableCollection<implicationHolderEntity> getPreAttendList(string meeting_id)
        {
            this.m_Logger.Info("预出席登记 取得预出席股东列表 开始");
            string sSql = "";

            // Only holders with pre_registration = 1 for the meeting are returned. A shares (0)
            // come before B shares (1), and within each class the largest holdings come first.
            sSql = @"
                        SELECT						
                             iht.holder_name				
                            ,iht.certificate_id
                            ,iht.a_b_distinguish		
                            ,iht.min_security_account
                            ,iht.holding_cnt		
                            ,iht.holding_cnt_ratio	
                            ,iht.if_collection_account
                        FROM						
                             implication_holder_table iht				
                        WHERE 						
                             iht.meeting_id = @meeting_id				
                        AND	 iht.pre_registration = 1				
                        ORDER BY
                             iht.a_b_distinguish ASC						
                            ,iht.holding_cnt DESC
                    ";

            DataSet mDataSet;
            SQLiteParameter[] p ={ 
                                    new SQLiteParameter("@meeting_id", meeting_id)
                                 };
            mDataSet = DBService.Query(sSql, p);

            // Returns null instead of an empty collection when Utility.JudgeDs returns true.
            if (Utility.JudgeDs(mDataSet)) return null;

            this.m_Logger.Info("预出席登记 取得预出席股东列表 结束");
            // 返回List
            return ModelHandler<implicationHolderEntity>.FillModel(mDataSet);
        }

        /// <summary>
        /// 检索取得数据列表
        /// </summary>
        /// <returns>股东列表</returns> 
        public ObservableCollection<implicationHolderEntity> getPreAttendListBySearch(string meeting_id, string searchContents)
        {
            this.m_Logger.Info("预出席登记 检索取得数据列表 开始");
            string sSql = "";
            
            // Each pattern is '%' || @search_contents || '%', so the text can match anywhere in
            // the holder name, certificate id or minimum security account, and a match in any one
            // of the three is enough. SQLite LIKE ignores case for ASCII letters, and a % or _ in
            // the input acts as a wildcard. The ordering is the same as in getPreAttendList.
            sSql = @"
                        SELECT						
                             iht.holder_name				
                            ,iht.certificate_id
                            ,iht.a_b_distinguish		
                            ,iht.min_security_account
                            ,iht.holding_cnt		
                            ,iht.holding_cnt_ratio	
                            ,iht.if_collection_account    
                        FROM						
                            implication_holder_table iht				
                        WHERE 						
                            iht.meeting_id = @meeting_id			
                        AND	iht.pre_registration = 1			
                        AND (
                               iht.holder_name LIKE '%' || @search_contents || '%'
                               OR iht.certificate_id LIKE '%' || @search_contents || '%'
                               OR iht.min_security_account LIKE '%' || @search_contents || '%'                       
                            )	
                        ORDER BY
                            iht.a_b_distinguish ASC						
                           ,iht.holding_cnt DESC
                    ";

            DataSet mDataSet;
            // A null search string is sent as empty text, which makes each pattern '%%'. That
            // matches every non-null value, so the result equals the unfiltered pre-registered
            // list, except rows where all three searched columns are NULL.
            SQLiteParameter[] p ={ 
                                    new SQLiteParameter("@meeting_id", meeting_id)
                                  , new SQLiteParameter("@search_contents", searchContents ?? "")
                                 };
            mDataSet = DBService.Query(sSql, p);

            if (Utility.JudgeDs(mDataSet)) return null;

            this.m_Logger.Info("预出席登记 检索取得数据列表 结束");
            // 返回List
            return ModelHandler<implicationHolderEntity>.FillModel(mDataSet);
        }

        /// <summary>
        /// 判断股东是否已投票
        /// </summary>
        /// <param name="sA_B_Distinguish">A/B股区分,A股传" 0 ", B股传" 1 "</param>
        /// <returns>投票人数</returns> 
        public int checkCollectionStatus(string sMeetingId
                                       , string sHolderName
                                       , string sCertificateId
                                       , string sA_B_Distinguish)
        {
            this.m_Logger.Info("预出席登记 判断股东是否已投票 开始");
            string sSql = "";

            // The holder is matched on meeting, certificate id, name and A/B class together. COUNT
            // always yields exactly one row, so Rows[0] below exists even when the holder has no
            // votes.
            sSql = @"
                        SELECT COUNT(meeting_id) AS voteCount
                          FROM holder_vote_detail_table hvdt  
                         WHERE hvdt.meeting_id = @meeting_id
                           AND hvdt.certificate_id = @certificate_id 
                           AND hvdt.holder_name = @holder_name   
                           AND hvdt.a_b_distinguish = @a_b_distinguish
                    ";

            DataSet mDataSet;
            SQLiteParameter[] p ={ 
                                    new SQLiteParameter("@meeting_id", sMeetingId)
                                  , new SQLiteParameter("@holder_name", sHolderName)
                                  , new SQLiteParameter("@certificate_id", sCertificateId)
                                  , new SQLiteParameter("@a_b_distinguish", sA_B_Distinguish)
                                 };
            mDataSet = DBService.Query(sSql, p);

            // The value is a row count, not a 0/1 flag: a holder with three vote detail rows
            // returns 3, so only zero means no vote recorded.
            int statusVoteCount = int.Parse(mDataSet.Tables[0].Rows[0]["voteCount"].ToString());

            this.m_Logger.Info("预出席登记 判断股东是否已投票 结束");
            return statusVoteCount;
        }

        /// <summary>
        /// 更新集合状态
        /// </summary>
        /// <param name="iIf_collection_account">集合状态 0为不集合，1为集合</param>
        public void updateCollectionTypeAndDeleteHolderVote(string sMeetingId
                                                          , string sHolderName
                                                          , string sCertificateId
                                                          , string sA_B_Distinguish
                                                          , int iIf_collection_account)
        {
            this.m_Logger.Info("预出席登记 改变集合类状态，并删除股东已投票 开始");
            TransactionStruct mTransactionStruct;
            List<TransactionStruct> mTransactionStructList = new List<TransactionStruct>();
            // Both statements below use this one parameter array, and both match on the same four
            // key parameters.
            SQLiteParameter[] p ={ 
                                      new SQLiteParameter("@meeting_id", sMeetingId)
                                    , new SQLiteParameter("@holder_name", sHolderName)
                                    , new SQLiteParameter("@certificate_id", sCertificateId)
                                    , new SQLiteParameter("@a_b_distinguish", sA_B_Distinguish)
                                    , new SQLiteParameter("@if_collection_account", iIf_collection_account)
                                    , new SQLiteParameter("@update_user", Context.username)
                                 };

            // Sets the new collection flag and stamps update_user from Context.username.
            // update_time is set from the local clock with fractional seconds through strftime %f.
            mTransactionStruct = new TransactionStruct(@"
                        UPDATE implication_holder_table
                           SET if_collection_account = @if_collection_account
                              ,update_user = @update_user   
                              ,update_time = strftime('%Y-%m-%d %H:%M:%f','now','localtime')   
                         WHERE meeting_id = @meeting_id 
                           AND holder_name = @holder_name   
                           AND certificate_id = @certificate_id   
                           AND a_b_distinguish = @a_b_distinguish
                    ", p);
            mTransactionStructList.Add(mTransactionStruct);

            // The DELETE uses the same four key columns as the UPDATE, so after both run,
            // checkCollectionStatus for this holder returns 0.
            mTransactionStruct = new TransactionStruct(@"
                        DELETE FROM holder_vote_detail_table
                         WHERE meeting_id = @meeting_id
                           AND holder_name = @holder_name  
                           AND certificate_id = @certificate_id  
                           AND a_b_distinguish = @a_b_distinguish
                    ", p);
            mTransactionStructList.Add(mTransactionStruct);

            // Both statements go to DBService.ExecuteSqlTran as one list, update first and delete
            // second.
            DBService.ExecuteSqlTran(mTransactionStructList);

            this.m_Logger.Info("预出席登记 改变集合类状态，并删除股东已投票 结束");
        }


        /// <summary>
        /// 取得签到股东列表
        /// </summary>
        /// <returns>签到股东列表</returns> 
        public ObservableCollection<implicationHolderEntity> getSignHolderList(string meeting_id)
        {
            this.m_Logger.Info("预出席登记 取得签到股东列表 开始");
            string sSql = "";

            // Unlike the pre-registration lists, there is no pre_registration filter, so every
            // holder of the meeting is returned with attend_cnt and attend_type. Ordering by name
            // and then by class puts a holder's A and B rows next to each other.
            sSql = @"
                        SELECT						
                             iht.holder_name				
                            ,iht.certificate_id
                            ,iht.a_b_distinguish		
                            ,iht.min_security_account
                            ,iht.holding_cnt		
                            ,iht.attend_cnt    
                            ,iht.attend_type
                        FROM						
                             implication_holder_table iht				
                        WHERE 						
                             iht.meeting_id = @meeting_id					
                        ORDER BY
                             iht.holder_name ASC   
                            ,iht.a_b_distinguish ASC						
                    ";

            DataSet mDataSet;
            SQLiteParameter[] p ={ 
                                    new SQLiteParameter("@meeting_id", meeting_id)
                                 };
            mDataSet = DBService.Query(sSql, p);

            if (Utility.JudgeDs(mDataSet)) return null;

            this.m_Logger.Info("预出席登记 取得签到股东列表 结束");
            // 返回List
            return ModelHandler<implicationHolderEntity>.FillModel(mDataSet);
        }   
        
        /// <summary>
        /// 取得会议名称
        /// </summary>
        /// <returns>会议名称</returns>
        public string getMeetingName(string sMeetingId)
        {
            this.m_Logger.Info("预出席登记 取得会议名称 开始");
            string sSql = "";

            sSql = @"
                        SELECT
                               mit.meeting_name
                          FROM meeting_info_table mit  
                         WHERE mit.meeting_id = @meeting_id
                    ";

            DataSet mDataSet;
            SQLiteParameter[] p ={ 
                                    new SQLiteParameter("@meeting_id", sMeetingId)
                                 };
            mDataSet = DBService.Query(sSql, p);

            this.m_Logger.Info("预出席登记 取得会议名称 结束");
            // The meeting must exist, since Rows[0] is read without a JudgeDs check; the first
            // column, meeting_name, is returned as text.
            return mDataSet.Tables[0].Rows[0][0].ToString();
        }

        /// <summary>
        /// 是否存在网络导入信息明细
        /// </summary>
        /// <returns>true存在，false不存在</returns>
        public bool isExistNetDataDetail()
        {
            this.m_Logger.Info("预出席登记 是否存在网络导入明细 开始");

            string sSql;
            // Uses Context.currentMeetingID, the shared current meeting, not a passed-in id. Any
            // count of net_vote_detail_table rows above zero returns true.
            sSql = @"
                        SELECT COUNT(nvdt.meeting_id) AS detailCount
                          FROM net_vote_detail_table nvdt  
                         WHERE nvdt.meeting_id = @meeting_id
                    ";

            SQLiteParameter[] p ={ 
                                    new SQLiteParameter("@meeting_id",Context.currentMeetingID)
                                 };
            DataSet mDataSet;
            mDataSet = DBService.Query(sSql, p);


            if (int.Parse(mDataSet.Tables[0].Rows[0]["detailCount"].ToString()) > 0)
            {
                this.m_Logger.Info("预出席登记 是否存在网络导入明细 结束");
                return true;
            }

            this.m_Logger.Info("预出席登记 是否存在网络导入明细 结束");
            return false;
        }

        /// <summary>
        /// 是否存在网络导入信息总数
        /// </summary>
        /// <returns>true存在，false不存在</returns>
        public bool isExistNetDataTotal()
        {
            this.m_Logger.Info("预出席登记 是否存在网络输入总数 开始");

            string sSql;
            // This checks network_vote_info_table for the current meeting with the same rule: a
            // count above zero means true.
            sSql = @"
                        SELECT COUNT(nvit.meeting_id) AS dataCount
                          FROM network_vote_info_table nvit  
                         WHERE nvit.meeting_id = @meeting_id
                    ";

            SQLiteParameter[] p ={ 
                                    new SQLiteParameter("@meeting_id",Context.currentMeetingID)
                                 };
            DataSet mDataSet;
            mDataSet = DBService.Query(sSql, p);


            if (int.Parse(mDataSet.Tables[0].Rows[0]["dataCount"].ToString()) > 0)
            {
                this.m_Logger.Info("预出席登记 是否存在网络输入总数 结束");
                return true;
            }

            this.m_Logger.Info("预出席登记 是否存在网络输入总数 结束");
            return false;
        }

        /// <summary>
        /// 取得董监高列表
        /// </summary>
        /// <returns>董监高列表</returns> 
        public ObservableCollection<ReportDirectorSignTableEntity> getDirectorsList(string meeting_id)
        {
            this.m_Logger.Info("预出席登记 取得董监高列表 开始");
            string sSql = "";

            // The subquery sums each director's holdings from merge_holding_info_table by meeting,
            // name and certificate id. The count of a_b_distinguish picks the ratio: with one
            // class row the stored holding_cnt_ratio is used, and with two the combined holding is
            // divided by the A plus B totals. For example, 3000 + 1000 shares against 800000 +
            // 200000 gives 4000*100.0/1000000 = 0.4. A director with no merge rows gets a
            // holding_cnt of 0 and, because the CASE has no ELSE, a NULL ratio. Directors dropped
            // by the INNER JOIN still appear through the outer LEFT JOIN, with NULL holdings.
            sSql = @"
                        SELECT dit.number_id
                              ,dit.directors_name
                              ,dit.certificate_id               
                              ,dit.directors_position      
                              ,dit.directors_identity    
                              ,mhit.holding_cnt      
                              ,mhit.holding_cnt_ratio
                          FROM directors_info_table dit  
                          LEFT JOIN ( -- 子查询中，先统计董监高股东的AB股总持股和比例
                                      SELECT dit_sub.meeting_id              
                                            ,dit_sub.directors_name AS holder_name                   
                                            ,dit_sub.certificate_id                    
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
                         ORDER BY dit.number_id
                    ";

            DataSet mDataSet;
            SQLiteParameter[] p ={ 
                                    new SQLiteParameter("@meeting_id", meeting_id)
                                 };
            mDataSet = DBService.Query(sSql, p);

            // Returns null when Utility.JudgeDs returns true; otherwise the rows come back in
            // number_id order.
            if (Utility.JudgeDs(mDataSet)) return null;

            this.m_Logger.Info("预出席登记 取得董监高列表 结束");
            // 返回List
            return ModelHandler<ReportDirectorSignTableEntity>.FillModel(mDataSet);
        } 

        /// <summary>
        /// 记录日志所用
        /// </summary>
        public readonly ILog m_Logger = LogManager.GetLogger(typeof(BusinessModule));
    }
}
