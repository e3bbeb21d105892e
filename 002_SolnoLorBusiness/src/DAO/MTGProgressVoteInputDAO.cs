/*
 * Reads and writes the data behind on-site vote entry for one meeting, using SQLite through
 * DBService with every meeting id and filter passed as a named parameter. The counting getters
 * (getAInfo, getBInfo, getABPersonInfo, getABholderCount) and the holder list share one filter:
 * attendance types 1 or 2, and no live_net_conflict_manage_table flag of 1 or 2, with a missing
 * flag read as 99. The readers map results into MTGProgressVoteInputEntity through ModelHandler,
 * and most of them return null when Utility.JudgeDs rejects the result. The writers queue
 * TransactionStruct statements and pass them to DBService.ExecuteSqlTran in one call.
 * holder_vote_detail_table is the table the vote-entry methods share: insertVoteDetail fills it,
 * the two delete methods clear it, and the readers count it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using VOCore.Services;
using System.Data.SQLite;
using SolnoLor.Business.Common;
using SolnoLor.Business.Entity;
using SolnoLor.Business.Services;

namespace SolnoLor.Business.DAO
{
    /// <summary>
    /// 进度关系数据表Dao
    /// </summary>
    public class MTGProgressVoteInputDAO
    {
        /// <summary>
        /// The logger is created for typeof(BusinessModule), not for this class, so these start and
        /// end messages come out under that module's logger name. It is public and readonly and is
        /// shared by every method here.
        /// </summary>
        public readonly log4net.ILog m_Logger = log4net.LogManager.GetLogger(typeof(BusinessModule));

        /// <summary>
        /// 获取A股相关信息
        /// </summary>
        /// <returns>A股相关信息</returns>
        public SolnoLor.Business.Entity.MTGProgressVoteInputEntity getAInfo(string meetingId)
        {
            // Every method logs a start message and an end message, and each return path logs its
            // own end message before returning.
            m_Logger.Info("获取A股相关信息 开始");
            // Counts A-share holders (a_b_distinguish = 0) who attend in person or by proxy
            // (attend_type 1 or 2) and sums their attend_cnt. The query has no GROUP BY, so SQLite
            // returns exactly one row even when nothing matches: COUNT gives 0 and SUM gives NULL,
            // which IFNULL turns into 0. The live_net alias can be used in WHERE in SQLite. A
            // holder with no conflict row gets 99 and stays in, while flags 1 or 2 drop the
            // holder. The WHERE filter on htit.meeting_id also removes holder rows that have no
            // holding_total_info_table match.
            string strSql = @" 
                                   SELECT IFNULL(COUNT(iht.certificate_id),0) AS a_attend_account 
                                         ,IFNULL(SUM(iht.attend_cnt),0) AS a_attend_cnt
                                         ,IFNULL(htit.a_total_cnt,0) AS a_total_cnt	
                                         ,ifnull(lncmt.if_live_net,99) AS live_net				
                                     FROM
                                          implication_holder_table iht
                                LEFT JOIN 
                                          holding_total_info_table htit
                                       ON 
                                          iht.meeting_id = htit.meeting_id	                           
                                LEFT JOIN live_net_conflict_manage_table lncmt  
                                       ON lncmt.meeting_id = iht.meeting_id         
                                      AND lncmt.holder_name = iht.holder_name
                                      AND lncmt.certificate_id = iht.certificate_id
                                    WHERE 
                                          htit.meeting_id = @meeting_id  
                                      AND 
                                          iht.a_b_distinguish = 0	          
                                      AND live_net != 1 AND live_net != 2	
                                      AND (
                                            iht.attend_type = 1 	
                                            OR iht.attend_type = 2 
                                          )                    
                                ";

            // The parameter is bound by name to @meeting_id, so the meeting id is never spliced
            // into the SQL text.
            SQLiteParameter[] parameters = {
			        new SQLiteParameter("@meeting_id",meetingId)};

            // a_total_cnt is a bare column inside an aggregate, so SQLite takes it from one
            // matching row. That is fine because every joined row carries the same meeting totals.
            // Example: three matching holders with attend_cnt 100, 200 and 50 give
            // a_attend_account 3 and a_attend_cnt 350.
            DataSet ds = DBService.Query(strSql, parameters);

            DataRow row = ds.Tables[0].Rows[0];
            if (Utility.JudgeDs(ds))
            {
                m_Logger.Info("获取A股相关信息 结束");
                return null;
            }
            else
            {
                m_Logger.Info("获取A股相关信息 结束");
                // This uses the FillModel overload that takes one DataRow and builds a single
                // entity from it. The other getters fill a collection and take its first element.
                return ModelHandler<MTGProgressVoteInputEntity>.FillModel(row);
            }
        }

        /// <summary>
        /// 获取B股相关信息
        /// </summary>
        /// <returns>B股相关信息</returns>
        public SolnoLor.Business.Entity.MTGProgressVoteInputEntity getBInfo(string meetingId)
        {
            m_Logger.Info("获取B股相关信息 开始");
            // This is the B-share version of the A-share query: the same joins and filters, but
            // with a_b_distinguish = 1 and results under the b_ column names. The aggregate again
            // yields one row, so an empty match comes back as zeros rather than no row.
            string strSql = @"  
                                   SELECT IFNULL(COUNT(iht.certificate_id),0) AS b_attend_account 
                                         ,IFNULL(SUM(iht.attend_cnt),0) AS b_attend_cnt
                                         ,IFNULL(htit.b_total_cnt,0) AS b_total_cnt	
                                         ,ifnull(lncmt.if_live_net,99) AS live_net				
                                     FROM
                                          implication_holder_table iht
                                LEFT JOIN 
                                          holding_total_info_table htit
                                       ON 
                                          iht.meeting_id = htit.meeting_id	                           
                                LEFT JOIN live_net_conflict_manage_table lncmt  
                                       ON lncmt.meeting_id = iht.meeting_id         
                                      AND lncmt.holder_name = iht.holder_name
                                      AND lncmt.certificate_id = iht.certificate_id
                                    WHERE 
                                          htit.meeting_id = @meeting_id
                                      AND 
                                          iht.a_b_distinguish = 1	          
                                      AND live_net != 1 AND live_net != 2	
                                      AND (
                                            iht.attend_type = 1 	
                                            OR iht.attend_type = 2 
                                          )        
                                ";

            // The parameter array is rebuilt on each call, so no parameter objects are shared
            // between queries.
            SQLiteParameter[] parameters = {
			        new SQLiteParameter("@meeting_id",meetingId)};

            DataSet ds = DBService.Query(strSql, parameters);
            // A true result from Utility.JudgeDs makes the caller receive null instead of an
            // entity. Callers must check for null before reading b_attend_account or b_attend_cnt.
            if (Utility.JudgeDs(ds))
            {
                m_Logger.Info("获取B股相关信息 结束");
                return null;
            }
            else
            {
                m_Logger.Info("获取B股相关信息 结束");
                // FillModel returns a collection here. ElementAt(0) takes the single aggregate
                // row.
                return ModelHandler<MTGProgressVoteInputEntity>.FillModel(ds).ElementAt(0);
            }
        }

        /// <summary>
        /// 获取AB股人数相关信息
        /// </summary>
        /// <returns>AB股人数相关信息</returns>
        public SolnoLor.Business.Entity.MTGProgressVoteInputEntity getABPersonInfo(string meetingId)
        {
            // Counts people rather than share lines. The inner SELECT DISTINCT over holder_name,
            // certificate_id and live_net collapses a holder's A and B rows into one. The conflict
            // join does not include a_b_distinguish, so both rows get the same live_net. Example:
            // a holder with one A row and one B row, both attend_type 1, adds 1 to
            // ab_attend_account, while getAInfo and getBInfo each count that holder once.
            m_Logger.Info("获取AB股相关信息 开始");

            SQLiteParameter[] parameters = {
			        new SQLiteParameter("@meeting_id",meetingId)};

            // The query filters on iht.meeting_id directly and does not join
            // holding_total_info_table, so the A and B totals are not read here.
            DataSet ds = DBService.Query(@"
                                    SELECT 
                                          COUNT(*) AS ab_attend_account
                                      FROM	         
                                          (
                                              SELECT DISTINCT iht.holder_name,iht.certificate_id      
                                                     ,IFNULL(lncmt.if_live_net,99) AS live_net				
                                                 FROM implication_holder_table iht        
                                            LEFT JOIN live_net_conflict_manage_table lncmt  
                                                   ON lncmt.meeting_id = iht.meeting_id         
                                                  AND lncmt.holder_name = iht.holder_name
                                                  AND lncmt.certificate_id = iht.certificate_id
                                                 WHERE 
                                                      (
                                                        iht.attend_type = 1 	
                                                        OR iht.attend_type = 2 
                                                       ) 	
                                                   AND live_net != 1 AND live_net != 2		                     
                                                   AND iht.meeting_id = @meeting_id
                                          ) iht1 
                              ", parameters);

            // COUNT(*) over the derived table gives one row, with 0 when nobody qualifies, before
            // JudgeDs decides between null and an entity.
            if (Utility.JudgeDs(ds))
            {
                m_Logger.Info("获取AB股相关信息 结束");
                return null;
            }
            else
            {
                m_Logger.Info("获取AB股相关信息 结束");
                return ModelHandler<MTGProgressVoteInputEntity>.FillModel(ds).ElementAt(0);
            }
        }

        /// <summary>
        /// 获取AB股已录入人数
        /// </summary>
        /// <returns>AB股人数相关信息</returns>
        public SolnoLor.Business.Entity.MTGProgressVoteInputEntity getABholderCount(string meetingId)
        {
            // Counts distinct holders who already have vote detail rows. A holder who entered
            // votes on five motions has five detail rows, but DISTINCT on name, certificate and
            // live_net reduces them to one.
            m_Logger.Info("获取AB股已录入人数 开始");

            SQLiteParameter[] parameters = {
			        new SQLiteParameter("@meeting_id",meetingId)};

            // The join to implication_holder_table matches on share class as well, so a detail row
            // only counts when the same holder has a holder row in the same class. The WHERE tests
            // on iht columns then remove detail rows that have no matching holder row, even though
            // the join is a LEFT JOIN.
            DataSet ds = DBService.Query(@"
                                     SELECT 
                                           COUNT(*) AS ab_holder_count
                                       FROM	         
                                           (
                                               SELECT DISTINCT hvdt.holder_name,hvdt.certificate_id      
                                                      ,IFNULL(lncmt.if_live_net,99) AS live_net				
                                                 FROM holder_vote_detail_table hvdt  
                                            LEFT JOIN implication_holder_table iht
                                                   ON iht.holder_name = hvdt.holder_name
                                                  AND iht.meeting_id = hvdt.meeting_id
                                                  AND iht.certificate_id = hvdt.certificate_id 
                                                  AND iht.a_b_distinguish = hvdt.a_b_distinguish      
                                            LEFT JOIN live_net_conflict_manage_table lncmt  
                                                   ON lncmt.meeting_id = iht.meeting_id         
                                                  AND lncmt.holder_name = iht.holder_name
                                                  AND lncmt.certificate_id = iht.certificate_id
                                                 WHERE 
                                                      (
                                                        iht.attend_type = 1 	
                                                        OR iht.attend_type = 2 
                                                       ) 	
                                                   AND live_net != 1 AND live_net != 2		                 
                                                   AND iht.meeting_id = @meeting_id
                                           ) iht1 
                              ", parameters);

            // A caller can compare ab_holder_count from this method with ab_attend_account from
            // getABPersonInfo, because both apply the same attendance and conflict filters. The
            // difference is the number of holders whose votes are not yet entered.
            if (Utility.JudgeDs(ds))
            {
                m_Logger.Info("获取AB股已录入人数 结束");
                return null;
            }
            else
            {
                m_Logger.Info("获取AB股已录入人数 结束");
                return ModelHandler<MTGProgressVoteInputEntity>.FillModel(ds).ElementAt(0);
            }
        }

        /// <summary>
        /// 获取表决录入股东列表
        /// </summary>
        /// <returns>数据列表</returns>
        public ObservableCollection<MTGProgressVoteInputEntity> getVoteInputHolder(string meetingId,string searchText)
        {
            // Builds the list of holders eligible for vote entry. The display names for share
            // class and attendance type come from common_code rows with classify_code 1 and 10.
            // vote_cnt_flag is the number of detail rows already stored for that holder and share
            // class, and it is 0 when none exist.
            m_Logger.Info("获取表决录入股东列表 开始");

            // The hvdt subquery groups vote rows by holder name, meeting, certificate and share
            // class before the join. Each holder row therefore picks up at most one count and is
            // not repeated once per voted motion.
            string sql = @"         SELECT iht.holder_name  
                                                ,iht.certificate_id     		
                                                ,iht.min_security_account
                                                ,iht.a_b_distinguish      									
                                                ,sub_code.project_name AS a_b_distinguish_name
                                                ,iht.holding_cnt  
                                                ,iht.holding_cnt_ratio  
                                                ,iht.attend_cnt     																		
                                                ,iht.attend_type
                                                ,sub_code1.project_name AS attend_type_name
                                                ,ifnull(hvdt.hvCount,0) AS vote_cnt_flag
                                                ,ifnull(lncmt.if_live_net,99) AS live_net
                                                ,iht.vote_id
                                                ,iht.if_collection_account
                                           FROM implication_holder_table iht
                                      LEFT JOIN common_code sub_code
                                             ON sub_code.project_code = iht.a_b_distinguish 
                                            AND sub_code.classify_code  = 1
                                      LEFT JOIN common_code sub_code1
                                             ON sub_code1.project_code = iht.attend_type 
                                            AND sub_code1.classify_code = 10
                                      LEFT JOIN live_net_conflict_manage_table lncmt  
                                             ON lncmt.meeting_id = iht.meeting_id         
                                            AND lncmt.holder_name = iht.holder_name
                                            AND lncmt.certificate_id = iht.certificate_id
                                      LEFT JOIN (SELECT COUNT(*)  as hvCount
                                                       ,hv.holder_name          
                                                       ,hv.meeting_id          
                                                       ,hv.certificate_id          
                                                       ,hv.a_b_distinguish
                                                   FROM holder_vote_detail_table hv
                                               GROUP BY hv.holder_name
                                                       ,hv.meeting_id
                                                       ,hv.certificate_id
                                                       ,hv.a_b_distinguish) hvdt   
                                             ON hvdt.holder_name = iht.holder_name
                                            AND hvdt.meeting_id = iht.meeting_id
                                            AND hvdt.certificate_id = iht.certificate_id 
                                            AND hvdt.a_b_distinguish = iht.a_b_distinguish  						
                                          WHERE 								
                                                iht.meeting_id = @meeting_id
                                            AND live_net != 1 AND live_net != 2	
                                            AND  (							
                                                  iht.attend_type = 1 								
                                                  OR iht.attend_type = 2	)                                   ";
            // The search clause is appended only when searchText has content, and it must come
            // before the ORDER BY added below. A null or empty search returns every eligible
            // holder.
            if (!string.IsNullOrEmpty(searchText))
            {
                // This is a substring match on name, certificate id or minimum security account.
                // Any % or _ typed by the user acts as a LIKE wildcard, and SQLite's LIKE ignores
                // case for ASCII letters by default.
                sql += @"  AND  (  								
                                                    iht.holder_name LIKE '%' || @search_text || '%'
                                                    OR iht.certificate_id LIKE '%' || @search_text || '%'
                                                    OR iht.min_security_account LIKE '%' || @search_text || '%'
	                                             )                                                              ";
            }


            // Rows are sorted by vote_id ascending. This is the order in which holders come back
            // to the caller.
            sql += "   ORDER BY iht.vote_id ASC	                        ";

            // @search_text is bound only when the clause that uses it was added, so the parameter
            // set always matches the placeholders in the final SQL.
            SQLiteParameter[] parameters = string.IsNullOrEmpty(searchText)
                ? new SQLiteParameter[] {
                    new SQLiteParameter("@meeting_id",meetingId)}
                : new SQLiteParameter[] {
                    new SQLiteParameter("@meeting_id",meetingId),
                    new SQLiteParameter("@search_text",searchText)};

            DataSet ds = DBService.Query(sql, parameters);

            if (Utility.JudgeDs(ds))
            {
                m_Logger.Info("获取表决录入股东列表 结束");
                return null;
            }
            else
            {
                m_Logger.Info("获取表决录入股东列表 结束");
                // The result is the whole filtered list as an ObservableCollection, or null when
                // JudgeDs rejects the result.
                return ModelHandler<MTGProgressVoteInputEntity>.FillModel(ds);
            }
        }

        /// <summary>
        /// 获取股东相关议案信息
        /// </summary>
        /// <returns>数据列表</returns>
        public ObservableCollection<MTGProgressVoteInputEntity> getHolderMotionInfo(string meetingId)
        {
            m_Logger.Info("获取股东相关议案信息 开始");
            // Pairs every motion with every attending holder (attend_type 1 or 2) of the meeting. For
            // example, 3 motions and 10 such holders give 30 rows, in bill_no_sort order.
            string sql = @" 
                                         SELECT 
                                               mit.motion_id        
                                              ,mit.motion_type     
                                              ,mit.need_vote          
                                              ,avt.certificate_id AS aVoidFlag   
                                              ,iht.holder_name
                                              ,iht.certificate_id
                                              ,iht.a_b_distinguish          
                                              ,iht.if_collection_account
                                              ,iht.min_security_account
                                              ,iht.attend_cnt
                                          FROM motion_info_table mit  
                                     LEFT JOIN implication_holder_table iht 
                                            ON iht.meeting_id = mit.meeting_id
                                     LEFT JOIN avoid_voter_table avt  
                                            ON avt.motion_id = mit.motion_id         
                                           AND avt.holder_name = iht.holder_name        
                                           AND avt.certificate_id = iht.certificate_id    
                                           AND avt.a_b_distinguish = iht.a_b_distinguish  
                                           AND avt.meeting_id = mit.meeting_id   
                                         WHERE mit.meeting_id =@meeting_id
                                           AND (iht.attend_type = 1 OR iht.attend_type = 2)
                                      ORDER BY mit.bill_no_sort ASC     
                                ";

            // Only the meeting id is bound. Every motion of that meeting is combined with that
            // meeting's attending holders.
            SQLiteParameter[] parameters = {
			        new SQLiteParameter("@meeting_id",meetingId)};

            DataSet ds = DBService.Query(sql, parameters);

            // aVoidFlag in each returned entity holds the avoid_voter_table certificate_id when
            // that holder is listed as excluded from that motion in that share class, and it is
            // null otherwise.
            if (Utility.JudgeDs(ds))
            {
                m_Logger.Info("获取股东相关议案信息 结束");
                return null;
            }
            else
            {
                m_Logger.Info("获取股东相关议案信息 结束");
                return ModelHandler<MTGProgressVoteInputEntity>.FillModel(ds);
            }
        }


        /// <summary>
        /// 现场表决 判断股东是否已投票
        /// </summary>
        /// <param name="sMeetingId">会议ID</param>
        /// <param name="sHolderName">股东姓名</param>
        /// <param name="sCertificateId">股东身份证</param>
        /// <param name="sA_B_Distinguish">AB股类型</param>
        /// <returns>状态</returns>
        public int checkCollectionStatus(string sMeetingId, string sHolderName, string sCertificateId, string sA_B_Distinguish)
        {
            // The result is a count of stored vote detail rows, not a status code. A return value
            // of 0 means nothing has been entered yet for that holder, meeting and share class.
            m_Logger.Info("现场表决 判断股东是否已投票 开始");

            string sql = "";

            // This query checks a single holder by meeting, certificate, name and share class.
            // Every stored motion vote for that combination adds 1 to voteCount.
            sql = @"
                        SELECT COUNT(meeting_id) AS voteCount
                          FROM holder_vote_detail_table hvdt  
                         WHERE hvdt.meeting_id = @meeting_id
                           AND hvdt.certificate_id = @certificate_id 
                           AND hvdt.holder_name = @holder_name   
                           AND hvdt.a_b_distinguish = @a_b_distinguish
                    ";

            SQLiteParameter[] parameters = {
			        new SQLiteParameter("@meeting_id",sMeetingId)
                             ,new SQLiteParameter("@holder_name",sHolderName)
                             ,new SQLiteParameter("@certificate_id",sCertificateId)
                             ,new SQLiteParameter("@a_b_distinguish",sA_B_Distinguish)
                                         };

            DataSet ds = DBService.Query(sql, parameters);

            // COUNT with no GROUP BY always yields one row, so Rows[0] exists. The count text is
            // parsed back into an int.
            int iResCnt = int.Parse(ds.Tables[0].Rows[0]["voteCount"].ToString());

            m_Logger.Info("现场表决 判断股东是否已投票 结束");

            return iResCnt;
        }

        /// <summary>
        /// 现场表决  改变集合类状态，并删除股东已投票
        /// </summary>
        /// <param name="sMeetingId">会议ID</param>
        /// <param name="sHolderName">股东姓名</param>
        /// <param name="sCertificateId">股东身份证</param>
        /// <param name="sA_B_Distinguish">AB股类型</param>
        /// <param name="iIf_collection_account">集合类状态</param>
        public void updateCollectionTypeAndDeleteHolderVote(string sMeetingId, string sHolderName, string sCertificateId, string sA_B_Distinguish, int iIf_collection_account)
        {
            // Changes a holder's collection-account setting and discards that holder's entered
            // votes for the share class together, so votes entered under the old setting do not
            // stay in the table.
            m_Logger.Info("现场表决 改变集合类状态，并删除股东已投票 开始");

            List<TransactionStruct> tsList = new List<TransactionStruct>();

            // Both statements below receive this one parameter array. The DELETE does not
            // reference @if_collection_account or @update_user.
            SQLiteParameter[] parameters = {
			        new SQLiteParameter("@meeting_id",sMeetingId),
                     new SQLiteParameter("@holder_name",sHolderName),
                     new SQLiteParameter("@certificate_id",sCertificateId),
                     new SQLiteParameter("@a_b_distinguish",sA_B_Distinguish),
                     new SQLiteParameter("@if_collection_account",iIf_collection_account),
                     new SQLiteParameter("@update_user",Context.username)
                                      };

            //更新 implication_holder_table 表
            TransactionStruct tsData = new TransactionStruct(@"
                        UPDATE implication_holder_table
                           SET if_collection_account = @if_collection_account
                              ,update_user = @update_user   
                              ,update_time = strftime('%Y-%m-%d %H:%M:%f','now','localtime')   
                         WHERE meeting_id = @meeting_id 
                           AND holder_name = @holder_name   
                           AND certificate_id = @certificate_id   
                           AND a_b_distinguish = @a_b_distinguish
                    ", parameters);

            tsList.Add(tsData);

            //删除 holder_vote_detail_table 表
            tsData = new TransactionStruct(@"
                        DELETE FROM holder_vote_detail_table
                         WHERE meeting_id = @meeting_id
                           AND holder_name = @holder_name  
                           AND certificate_id = @certificate_id  
                           AND a_b_distinguish = @a_b_distinguish
                    ", parameters);

            tsList.Add(tsData);

            // The UPDATE is queued before the DELETE, and both go to ExecuteSqlTran in one call.
            DBService.ExecuteSqlTran(tsList);

            m_Logger.Info("现场表决 改变集合类状态，并删除股东已投票 结束");
        }

        /// <summary>
        /// 获取议案信息
        /// </summary>
        /// <returns>议案信息</returns>
        public ObservableCollection<MTGProgressVoteInputEntity> getMotionList(string meetingId)
        {
            // Returns the meeting's motions in bill_no_sort order, including mutex_motion, which
            // is not read by getHolderMotionInfo.
            m_Logger.Info("现场表决 获取议案信息 开始");
            string strSql = @"
                                            SELECT 
                                                   motion_id
                                                  ,motion_type
                                                  ,mutex_motion
                                                  ,need_vote
                                              FROM motion_info_table
                                             WHERE meeting_id = @meeting_id
                                          ORDER BY bill_no_sort ASC 
                                ";

            SQLiteParameter[] parameters = {
			        new SQLiteParameter("@meeting_id",meetingId)};

            DataSet ds = DBService.Query(strSql, parameters);

            // With no motions, the caller gets null rather than an empty collection.
            if (Utility.JudgeDs(ds))
            {
                m_Logger.Info("现场表决 获取议案信息 结束");
                return null;
            }
            else
            {
                m_Logger.Info("现场表决 获取议案信息 结束");
                return ModelHandler<MTGProgressVoteInputEntity>.FillModel(ds);
            }
        }

        /// <summary>
        /// 删除股东投票明细表原有数据
        /// </summary>
        /// <param name="meetingId">会议ID</param>
        public void deleteHolderVoteDetail(string meetingId)
        {
            // Clears the entered votes of every holder in the meeting, while
            // updateCollectionTypeAndDeleteHolderVote clears only one holder's rows.
            m_Logger.Info("现场表决 删除股东投票明细表原有数据 开始");
            List<TransactionStruct> tsList = new List<TransactionStruct>();
            SQLiteParameter[] parameters = {
		    new SQLiteParameter("@meeting_id",meetingId)};

            // This is a single statement, but it still goes through the transaction list used by
            // the other writers.
            TransactionStruct tsPlan = new TransactionStruct(@"  
                                DELETE FROM holder_vote_detail_table
                                      WHERE meeting_id = @meeting_id
                                ", parameters);
            tsList.Add(tsPlan);

            DBService.ExecuteSqlTran(tsList);
            m_Logger.Info("现场表决 删除股东投票明细表原有数据 结束");
        }

        /// <summary>
        /// 股东投票明细表中插入数据
        /// </summary>
        /// <param name="savelist">投票明细列表</param>
        /// <returns>执行信息</returns>
        public Boolean insertVoteDetail(ObservableCollection<MTGProgressVoteInputEntity> savelist)
        {
            m_Logger.Info("现场表决 股东投票明细表中插入数据 开始");

            List<TransactionStruct> tsList = new List<TransactionStruct>();
            // Each entity becomes one INSERT, so one holder voting on three motions needs three
            // entities. An empty savelist produces an empty statement list.
            foreach (MTGProgressVoteInputEntity mtgEntity in savelist)
            {
                SQLiteParameter[] parameters = {
			        new SQLiteParameter("@meeting_id",mtgEntity.meeting_id),
                    new SQLiteParameter("@holder_name",mtgEntity.holder_name),
                    new SQLiteParameter("@certificate_id",mtgEntity.certificate_id),
                    new SQLiteParameter("@a_b_distinguish",mtgEntity.a_b_distinguish),
                    new SQLiteParameter("@security_account",mtgEntity.security_account),
                    new SQLiteParameter("@motion_id",mtgEntity.motion_id),
                    new SQLiteParameter("@vote_status",mtgEntity.vote_status),
                    new SQLiteParameter("@sum_motion_holder_vote_cnt",mtgEntity.sum_motion_holder_vote_cnt),
                    new SQLiteParameter("@holder_account_agree_cnt",mtgEntity.holder_account_agree_cnt),
                    new SQLiteParameter("@holder_account_oppose_cnt",mtgEntity.holder_account_oppose_cnt),
                    new SQLiteParameter("@holder_account_waiver_cnt",mtgEntity.holder_account_waiver_cnt),
                    new SQLiteParameter("@if_collection_account",mtgEntity.if_collection_account),
                    new SQLiteParameter("@update_user",mtgEntity.update_user),
                    new SQLiteParameter("@create_user",mtgEntity.create_user)
                };

                // The INSERT has no column list, so its 16 values must match the table's column
                // count and order. Both strftime values take the update_time and create_time
                // positions after update_user and create_user.
                TransactionStruct tsPlan = new TransactionStruct(@" insert into holder_vote_detail_table 
                                               values (@meeting_id   
                                                      ,@holder_name     
                                                      ,@certificate_id   
                                                      ,@a_b_distinguish 
                                                      ,@security_account   
                                                      ,@motion_id   
                                                      ,@vote_status   
                                                      ,@sum_motion_holder_vote_cnt
                                                      ,@holder_account_agree_cnt
                                                      ,@holder_account_oppose_cnt
                                                      ,@holder_account_waiver_cnt   
                                                      ,@if_collection_account 
                                                      ,@update_user  
                                                      ,strftime('%Y-%m-%d %H:%M:%f','now','localtime') 
                                                      ,@create_user       
                                                      ,strftime('%Y-%m-%d %H:%M:%f','now','localtime'))
                                     ", parameters);

                tsList.Add(tsPlan);
            }

            // All inserts are passed to ExecuteSqlTran in one call. The method returns true once
            // that call returns.
            DBService.ExecuteSqlTran(tsList);
            m_Logger.Info("现场表决 股东投票明细表中插入数据 结束");
            return true;
        }


        /// <summary>
        /// 取得现场表决投票明细处理
        /// </summary>
        /// <returns>数据列表</returns>
        public ObservableCollection<MTGProgressVoteInputEntity> getLiveVoteDetails(string meetingId, int a_b_shares_type)
        {

            // Lists entered vote rows for one share class, restricted to rows with
            // if_collection_account = 0.
            m_Logger.Info("取得现场表决投票明细处理 开始");

            // Rows are sorted by security_account and then by bill_no_sort, so each account's
            // votes appear together in motion order. Example: account X with votes on motions 1
            // and 2 gives two adjacent rows. A detail row whose motion is missing from
            // motion_info_table still appears, with a null motion_no and motion_type.
            string strSql = @"
                                SELECT 
                                        hvdt.security_account
                                       ,mit.motion_no
                                       ,mit.motion_type 
                                       ,hvdt.vote_status
                                       ,hvdt.sum_motion_holder_vote_cnt
                                  FROM 
                                        holder_vote_detail_table hvdt
                             LEFT JOIN  motion_info_table mit
                                    ON  mit.motion_id = hvdt.motion_id
                                   AND  mit.meeting_id = hvdt.meeting_id
                                 WHERE 
                                        hvdt.if_collection_account = 0
                                   AND  hvdt.a_b_distinguish = @a_b_distinguish
                                   AND  hvdt.meeting_id = @meeting_id
                              ORDER BY  hvdt.security_account
                                       ,mit.bill_no_sort
                                ";

            // a_b_shares_type is an int, but it is compared with the same a_b_distinguish column
            // that the other methods bind from strings.
            SQLiteParameter[] parameters = {
			        new SQLiteParameter("@meeting_id",meetingId),
                    new SQLiteParameter("@a_b_distinguish",a_b_shares_type)
                                           };

            DataSet ds = DBService.Query(strSql, parameters);

            if (Utility.JudgeDs(ds))
            {
                m_Logger.Info("取得现场表决投票明细处理 结束");
                // Unlike the other readers, this method returns an empty collection instead of
                // null, so callers can loop over the result directly.
                return new ObservableCollection<MTGProgressVoteInputEntity>();
            }
            else
            {
                m_Logger.Info("取得现场表决投票明细处理 结束");
                return ModelHandler<MTGProgressVoteInputEntity>.FillModel(ds);
            }
        }

        /// <summary>
        /// 现场表决 查询议案网络统计明细表
        /// </summary>
        /// <param name="sMeetingId">会议ID</param>
        /// <returns>统计结果</returns>
        public ObservableCollection<MTGProgressVoteInputEntity> selectNetMotionAllDatas(string sMeetingId)
        {
            m_Logger.Info("现场表决 查询议案网络统计明细表 开始");

            // SELECT * passes every column of network_vote_info_table for the meeting to
            // FillModel.
            string sql = @"
                                                    SELECT * FROM network_vote_info_table
                                                     WHERE meeting_id = @meeting_id
                                        ";

            SQLiteParameter[] parameters = {
			        new SQLiteParameter("@meeting_id",sMeetingId)};

            DataSet ds = DBService.Query(sql, parameters);

            if (Utility.JudgeDs(ds))
            {
                m_Logger.Info("现场表决 查询议案网络统计明细表 开始");
                return null;
            }
            else
            {
                m_Logger.Info("现场表决 查询议案网络统计明细表 结束");
                return ModelHandler<MTGProgressVoteInputEntity>.FillModel(ds);
            }
        }

        /// <summary>
        /// 现场表决 查询现场股东信息列表
        /// </summary>
        /// <param name="sMeetingId">会议ID</param>
        /// <returns>统计结果</returns>
        public ObservableCollection<MTGProgressVoteInputEntity> selectLiveVoteDetailAllDatas(string sMeetingId)
        {
            m_Logger.Info("现场表决 查询股东投票明细表数据 开始");

            // The query returns one row per detail row, not per holder. A holder with votes on
            // four motions appears four times, and holders with conflict flag 1 or 2 are left out.
            string sql = @"
                                            SELECT 
                                                   hvdt.holder_name
                                                  ,ifnull(lncmt.if_live_net,99) AS live_net
                                              FROM holder_vote_detail_table hvdt
                                         LEFT JOIN live_net_conflict_manage_table lncmt  
                                                ON lncmt.meeting_id = hvdt.meeting_id         
                                               AND lncmt.holder_name = hvdt.holder_name
                                               AND lncmt.certificate_id = hvdt.certificate_id
                                             WHERE hvdt.meeting_id = @meeting_id
                                               AND live_net != 1 AND live_net != 2	 
                                        ";

            SQLiteParameter[] parameters = {
			        new SQLiteParameter("@meeting_id",sMeetingId)};

            DataSet ds = DBService.Query(sql, parameters);

            if (Utility.JudgeDs(ds))
            {
                m_Logger.Info("现场表决 查询股东投票明细表数据 开始");
                return null;
            }
            else
            {
                m_Logger.Info("现场表决 查询股东投票明细表数据 结束");
                return ModelHandler<MTGProgressVoteInputEntity>.FillModel(ds);
            }
        }

        /// <summary>
        /// 现场表决,删除已导入的网络相关数据
        /// </summary>
        /// <param name="sMeetingId">会议ID</param>
        public void delNetAllDatas(string sMeetingId)
        {
            // Removes all network-vote data for the meeting from five tables in one ExecuteSqlTran
            // call. All five DELETE statements share the same parameter array.
            m_Logger.Info("现场表决票录入 删除网络导入数据 开始");

            List<TransactionStruct> tsList = new List<TransactionStruct>();

            SQLiteParameter[] parameters = {
			        new SQLiteParameter("@meeting_id",sMeetingId)
                                          };

            TransactionStruct tsData = new TransactionStruct(@"
                        DELETE FROM motion_net_count_detail_table
                         WHERE meeting_id = @meeting_id
                    ", parameters);

            tsList.Add(tsData);

            tsData = new TransactionStruct(@"
                        DELETE FROM network_vote_info_table
                         WHERE meeting_id = @meeting_id
                    ", parameters);

            tsList.Add(tsData);

            tsData = new TransactionStruct(@"
                        DELETE FROM net_vote_detail_table
                         WHERE meeting_id = @meeting_id
                    ", parameters);

            tsList.Add(tsData);

            // After the conflict table is cleared, every live_net lookup in this class falls back
            // to 99. Holders that were flagged 1 or 2 are then counted again by getAInfo,
            // getBInfo, getABPersonInfo, getABholderCount and getVoteInputHolder.
            tsData = new TransactionStruct(@"
                        DELETE FROM live_net_conflict_manage_table
                         WHERE meeting_id = @meeting_id
                    ", parameters);

            tsList.Add(tsData);

            tsData = new TransactionStruct(@"
                        DELETE FROM network_voters_table
                         WHERE meeting_id = @meeting_id
                    ", parameters);

            tsList.Add(tsData);

            // The five deletes are queued and submitted together in the order they were added.
            DBService.ExecuteSqlTran(tsList);

            m_Logger.Info("现场表决票录入 删除网络导入数据 结束");
        }
    }
}
