/*
 * Reads and writes one meeting's on-site sign-in data in SQLite: directors' attendance, attending
 * lawyers, shareholders' attendance type and attending share counts, and imported online vote
 * data. Each method builds an SQL string with named parameters filtered by meeting_id. A
 * shareholder row is addressed by holder_name, certificate_id and a_b_distinguish together. Reads
 * go through DBService.Query and either map the rows with ModelHandler or read one cell of the
 * first row. Writes are either batched as TransactionStruct lists into DBService.ExecuteSqlTran or
 * sent singly through excuteTransNoCommit. Besides its logger the class holds no state;
 * update_user comes from Context.username, and the two network-data checks read
 * Context.currentMeetingID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SQLite;
using VOCore.Services;
using log4net;
using SolnoLor.Business.Common;
using SolnoLor.Business.Entity.Reports;
using SolnoLor.Business.Services;
using SolnoLor.Business.Entity.SingleTable;
using System.Data;
using System.Collections.ObjectModel;
using SolnoLor.Business.Entity.MTGProgress;

namespace SolnoLor.Business.DAO.MTGProgress
{
    /// <summary>
    /// Apart from the logger, no method depends on an earlier call on the same instance.
    /// getHolderAttendTypeBef, getBefChangeAttendCnt and getBefChangeSignStatus read attend_type or
    /// attend_cnt as currently stored. They return the value from before a change only if they are
    /// called before the matching update method overwrites that column in place.
    /// </summary>
    public class MTGProgressLiveSignDAO
    {
        /// <summary>
        /// The logger is looked up with typeof(BusinessModule), not this class, so these start and
        /// end entries appear under that logger's name. Each method logs a start entry before its
        /// query. Methods that return null after a JudgeDs check skip the end entry, except
        /// getABPersonInfo.
        /// </summary>
        public readonly ILog m_Logger = LogManager.GetLogger(typeof(BusinessModule));

        /// <summary>
        /// 取得出席董监高人数
        /// </summary>
        /// <param name="sMeetingId"></param>
        /// <returns></returns>
        public string getAttendDirectorsCount(string sMeetingId)
        {
            m_Logger.Info("现场签到 取得出席董监高人数 开始");

            string sSql = "";
            // Only directors whose attend_status is 0 or 1 are counted; any other status is left
            // out. setDirectorAttendStatusToLive writes 0, so after it runs every director of the
            // meeting is counted here.
            sSql = @"
                        SELECT		
		                        COUNT(dit.directors_id) AS directors_Cnt					
                        FROM  							
		                        directors_info_table dit				
                        WHERE 							
		                        dit.meeting_id = @meeting_id	
                        AND		(dit.attend_status = 0 OR dit.attend_status = 1)	
                    ";

            SQLiteParameter[] paraArry = new SQLiteParameter[] { new SQLiteParameter("@meeting_id", sMeetingId), 
                                                               };
            // COUNT with no GROUP BY always yields exactly one row, even when nothing matches, so
            // Rows[0] exists and zero matches gives "0". The count is returned as text, for
            // example "3", not as a number.
            string sAttendDirectorsCount = VOCore.Services.DBService.Query(sSql, paraArry).Tables[0].Rows[0]["directors_Cnt"].ToString();

            m_Logger.Info("现场签到 取得出席董监高人数 结束");

            return sAttendDirectorsCount;
        }

        /// <summary>
        /// 取得出席董监高信息列表
        /// </summary>
        /// <param name="sMeetingId"></param>
        /// <returns></returns>
        public ObservableCollection<directorsInfoEntity> getAttendDirectorsList(string sMeetingId)
        {
            m_Logger.Info("现场签到 取得出席董监高信息列表 开始");

            string sSql = "";
            // Unlike getAttendDirectorsCount, this query applies no attend_status filter, so the
            // list can be longer than that count. Rows come back in number_id order.
            sSql = @"
                        SELECT		
						                         dit.directors_id				
						                        ,dit.directors_name			
						                        ,dit.directors_position			
						                        ,dit.directors_identity			
						                        ,dit.attend_status
    						,dit.number_id
                        FROM					
						                        directors_info_table dit 			
                        WHERE 					
						                        dit.meeting_id = @meeting_id				
                        ORDER BY					
						                        dit.number_id ASC
                    ";

            DataSet getMTGDs;
            SQLiteParameter[] paraArry = new SQLiteParameter[] { new SQLiteParameter("@meeting_id", sMeetingId), 
                                                               };
            getMTGDs = VOCore.Services.DBService.Query(sSql, paraArry);
            // When Utility.JudgeDs reports true for the result set, the method returns null
            // instead of an empty collection, so callers have to check for null before binding or
            // iterating.
            if (Utility.JudgeDs(getMTGDs)) return null;

            m_Logger.Info("现场签到 取得出席董监高信息列表 结束");

            return ModelHandler<directorsInfoEntity>.FillModel(getMTGDs);
        }

        /// <summary>
        /// 取得出席律师列表 现场签到
        /// </summary>
        /// <param name="sMeetingId"></param>
        /// <returns></returns>
        public ObservableCollection<lawyerEntity> getAttendLawyersList(string sMeetingId)
        {
            m_Logger.Info("现场签到 取得出席律师列表 开始");

            string sSql = "";
            // Lawyers of the meeting are listed in client_lawyer_id order. The list has no status
            // column, so every stored lawyer row for the meeting appears.
            sSql = @"
                        SELECT		
						                         lt.client_lawyer_id				
						                        ,lt.lawyer_name			
						                        ,lt.lawyer_company		
                        FROM					
						                        lawyer_table lt 				
                        WHERE 					
						                        lt.meeting_id = @meeting_id
                        ORDER BY					
						                        lt.client_lawyer_id	
                    ";

            DataSet getMTGDs;
            SQLiteParameter[] paraArry = new SQLiteParameter[] { new SQLiteParameter("@meeting_id", sMeetingId), 
                                                               };
            getMTGDs = VOCore.Services.DBService.Query(sSql, paraArry);
            // The same JudgeDs check as the director list applies: the caller receives null, not
            // an empty collection, when the check reports true.
            if (Utility.JudgeDs(getMTGDs)) return null;

            m_Logger.Info("现场签到 取得出席律师列表 结束");

            return ModelHandler<lawyerEntity>.FillModel(getMTGDs);
        }

        /// <summary>
        /// 取得出席律师数
        /// </summary>
        /// <param name="sMeetingId"></param>
        /// <returns></returns>
        public string getAttendLawyersCount(string sMeetingId)
        {
            m_Logger.Info("现场签到 取得出席律师数 开始");

            string sSql = "";
            // The count has no status filter, so for the same meeting it matches the number of
            // rows getAttendLawyersList returns.
            sSql = @"
                        SELECT		
		                        COUNT(lt.client_lawyer_id) AS lawyers_Cnt					
                        FROM  							
		                        lawyer_table lt				
                        WHERE 							
		                        lt.meeting_id = @meeting_id	
                    ";

            SQLiteParameter[] paraArry = new SQLiteParameter[] { new SQLiteParameter("@meeting_id", sMeetingId), 
                                                               };
            // As with the director count, the aggregate always gives one row, so Rows[0] is
            // present and a meeting with no lawyers yields "0".
            string sAttendLawyersCount = VOCore.Services.DBService.Query(sSql, paraArry).Tables[0].Rows[0]["lawyers_Cnt"].ToString();

            m_Logger.Info("现场签到 取得出席律师数 结束");

            return sAttendLawyersCount;
        }

        /// <summary>
        /// 删除出席律师信息
        /// </summary>
        /// <param name="sMeetingId"></param>
        /// <param name="sLawyerId"></param>
        public void deleteLawyerInfo(string sMeetingId, string sLawyerId)
        {
            m_Logger.Info("现场签到 删除出席律师信息 开始");

            string sSql = "";
            List<TransactionStruct> lTransaction = new List<TransactionStruct>();
            // The row is matched on both meeting_id and client_lawyer_id, so a lawyer id belonging
            // to another meeting deletes nothing here.
            sSql = @"
                        DELETE FROM				
		                    lawyer_table		
                        WHERE				
		                    meeting_id = @meeting_id
                        AND	client_lawyer_id = @lawyer_id					
                    ";

            SQLiteParameter[] paraArry = new SQLiteParameter[] { new SQLiteParameter("@meeting_id", sMeetingId), 
                                                                 new SQLiteParameter("@lawyer_id", sLawyerId) };

            // A single-statement batch, passed through ExecuteSqlTran like the multi-statement
            // writes elsewhere in the class.
            TransactionStruct transaction = new TransactionStruct(sSql, paraArry);
            lTransaction.Add(transaction);

            VOCore.Services.DBService.ExecuteSqlTran(lTransaction);

            m_Logger.Info("现场签到 删除出席律师信息 结束");
        }

        /// <summary>
        /// 修改律师变更标示
        /// </summary>
        /// <param name="meeting_id"></param>
        public void updateLawyerFlg(string meeting_id)
        {
            m_Logger.Info("现场签到 修改律师变更标示 开始");

            string sSql = "";
            List<TransactionStruct> lTrans = new List<TransactionStruct>();

            // The flag is always set to 1; nothing in this class sets it back. The same statement
            // stamps the editing user and a local timestamp whose seconds carry a fractional part
            // (%f).
            sSql = @"
                        UPDATE meeting_info_table
                        SET lawyer_change_flag = 1
                           ,update_user = @update_user   
                           ,update_time = strftime('%Y-%m-%d %H:%M:%f','now','localtime')
                        WHERE meeting_id = @meeting_id
                    ";

            // update_user is read from Context.username at call time, so whoever is logged in when
            // the method runs is recorded.
            SQLiteParameter[] paraArry = new SQLiteParameter[] { new SQLiteParameter("@meeting_id", meeting_id), 
                                                                 new SQLiteParameter("@update_user", Context.username) };

            TransactionStruct transaction = new TransactionStruct(sSql, paraArry);
            lTrans.Add(transaction);

            VOCore.Services.DBService.ExecuteSqlTran(lTrans);

            m_Logger.Info("现场签到 修改律师变更标示 结束");
        }

        /// <summary>
        /// 取得A股出席总股本信息
        /// </summary>
        /// <param name="meeting_id"></param>
        /// <returns></returns>
        public MTGProgressLiveSignEntity getASharesTotalInfo(string meeting_id)
        {
            m_Logger.Info("现场签到 取得A股出席总股本信息 开始");

            DataSet dsA_Shares;
            DataRow drA_Shares;

            string sSql = "";
            // Class 0 of a_b_distinguish is summed here; getBSharesTotalInfo repeats this for
            // class 1. Only attend_type 1 or 2 counts as attending, the same two values that
            // updateHolderAttendType maps to SIGN_YES. The holder filters sit in the ON clause of
            // the LEFT JOIN, not in WHERE. So the holding_total_info_table row survives with no
            // attending holder: COUNT gives 0 and IFNULL turns the NULL sum into 0.
            sSql = @"    
                         SELECT                                                  
                                COUNT(iht.certificate_id) AS a_attend_personCnt           
                               ,IFNULL(SUM(iht.attend_cnt),0) AS a_attend_totalCnt
                               ,htit.a_total_cnt AS a_totalCnt
                               ,ROUND(IFNULL(SUM(iht.attend_cnt),0)*100.0/htit.a_total_cnt,4) AS a_attend_totalRatio
                           FROM
                                holding_total_info_table htit
                           LEFT JOIN
                                implication_holder_table iht
                             ON	htit.meeting_id = iht.meeting_id
                            AND iht.a_b_distinguish = 0	
                            AND (iht.attend_type = 1    
                                 OR iht.attend_type = 2)
                          WHERE
                                htit.meeting_id = @meeting_id
                    ";

            SQLiteParameter[] paraArry = new SQLiteParameter[] { new SQLiteParameter("@meeting_id", meeting_id) };
            dsA_Shares = VOCore.Services.DBService.Query(sSql, paraArry);

            // When JudgeDs reports true the method returns null. Otherwise only the first row is
            // mapped, which carries the whole aggregate because the query has no GROUP BY.
            if (Utility.JudgeDs(dsA_Shares)) return null;
            drA_Shares = dsA_Shares.Tables[0].Rows[0];

            m_Logger.Info("现场签到 取得A股出席总股本信息 结束");

            return ModelHandler<MTGProgressLiveSignEntity>.FillModel(drA_Shares);
        }

        /// <summary>
        /// 取得B股出席总股本信息
        /// </summary>
        /// <param name="meeting_id"></param>
        /// <returns></returns>
        public MTGProgressLiveSignEntity getBSharesTotalInfo(string meeting_id)
        {
            m_Logger.Info("现场签到 取得B股出席总股本信息 开始");

            DataSet dsBShares;
            DataRow drBShares;

            string sSql = "";
            // The same aggregate as getASharesTotalInfo, but filtered on a_b_distinguish = 1 and
            // divided by b_total_cnt. Any change to the attend_type rule or to rounding has to be
            // made in both queries to keep the A and B figures comparable.
            sSql = @"    
                        SELECT                                                  
                              COUNT(iht.certificate_id) AS b_attend_personCnt           
                             ,IFNULL(SUM(iht.attend_cnt),0) AS b_attend_totalCnt
                             ,htit.b_total_cnt AS b_totalCnt
                             ,ROUND(IFNULL(SUM(iht.attend_cnt),0)*100.0/htit.b_total_cnt,4) AS b_attend_totalRatio
                         FROM
                              holding_total_info_table htit
                         LEFT JOIN
                              implication_holder_table iht
                           ON	htit.meeting_id = iht.meeting_id
                          AND iht.a_b_distinguish = 1	
                          AND (iht.attend_type = 1    
                               OR iht.attend_type = 2)
                        WHERE
                              htit.meeting_id = @meeting_id
                    ";

            SQLiteParameter[] paraArry = new SQLiteParameter[] { new SQLiteParameter("@meeting_id", meeting_id) };
            dsBShares = VOCore.Services.DBService.Query(sSql, paraArry);

            // Same handling as the A query: null when JudgeDs reports true, otherwise the single
            // aggregate row is mapped into a MTGProgressLiveSignEntity.
            if (Utility.JudgeDs(dsBShares)) return null;
            drBShares = dsBShares.Tables[0].Rows[0];

            m_Logger.Info("现场签到 取得B股出席总股本信息 结束");

            return ModelHandler<MTGProgressLiveSignEntity>.FillModel(drBShares);
        }

        /// <summary>
        /// 取得AB股合计人数
        /// </summary>
        /// <param name="meetingId"></param>
        /// <returns></returns>
        public MTGProgressLiveSignEntity getABPersonInfo(string meetingId)
        {
            m_Logger.Info("现场签到 获取AB股相关信息 开始");

            SQLiteParameter[] paraArry = new SQLiteParameter[] { new SQLiteParameter("@meeting_id", meetingId) };
            // The inner DISTINCT on holder_name and certificate_id drops a_b_distinguish, so a
            // holder attending with both A and B rows counts once. Example: holder X has an A row
            // and a B row, holder Y only an A row, both with attend_type 1. The A count is 2 and
            // the B count is 1, but this query returns 2.
            DataSet getData = VOCore.Services.DBService.Query(@" 
                                SELECT 
                                      COUNT(*) AS ab_attend_personCnt
                                  FROM	         
                                      (SELECT DISTINCT holder_name,certificate_id
                                         FROM implication_holder_table
                                         WHERE 
                                              (
                                                attend_type = 1 	
                                                OR attend_type = 2 
                                               ) 		                     
                                           AND meeting_id = @meeting_id) iht1 
                              ", paraArry);

            if (Utility.JudgeDs(getData)) 
            {
                m_Logger.Info("现场签到 获取AB股相关信息 结束");
                return null;
            }

            m_Logger.Info("现场签到 获取AB股相关信息 结束");

            // FillModel produces a collection, and ElementAt(0) takes its first entry. Only
            // ab_attend_personCnt is filled by this query; other properties of the entity keep
            // whatever ModelHandler leaves for absent columns.
            return ModelHandler<MTGProgressLiveSignEntity>.FillModel(getData).ElementAt(0);
        }

        /// <summary>
        /// 取得现场签到列表
        /// </summary>
        /// <param name="meeting_id"></param>
        /// <returns></returns>
        public ObservableCollection<implicationHolderEntity> getSignHolderList(string meeting_id)
        {
            m_Logger.Info("现场签到 取得签到股东列表 开始");

            string sSql = "";
            // All holder rows of the meeting are returned, whatever their attend_type. They are
            // ordered with class 0 before class 1, and within each class the largest holding_cnt
            // first.
            sSql = @"
                        SELECT		
                             iht.holder_name				
                            ,iht.certificate_id
                            ,iht.a_b_distinguish		
                            ,iht.min_security_account
                            ,iht.holding_cnt		
                            ,iht.attend_cnt    
                            ,iht.attend_type
                            ,iht.if_collection_account
                        FROM					
                             implication_holder_table iht				
                        WHERE 					
                             iht.meeting_id = @meeting_id					
                        ORDER BY
                             iht.a_b_distinguish ASC						
                            ,iht.holding_cnt DESC
                    ";

            DataSet getMTGDs;
            SQLiteParameter[] paraArry = new SQLiteParameter[] { new SQLiteParameter("@meeting_id", meeting_id), 
                                                               };
            getMTGDs = VOCore.Services.DBService.Query(sSql, paraArry);
            if (Utility.JudgeDs(getMTGDs)) return null;

            m_Logger.Info("现场签到 取得签到股东列表 结束");

            return ModelHandler<implicationHolderEntity>.FillModel(getMTGDs);
        }

        /// <summary>
        /// 取得现场签到列表
        /// </summary>
        /// <param name="meeting_id"></param>
        /// <param name="searchContents"></param>
        /// <returns></returns>
        public ObservableCollection<implicationHolderEntity> getSignHolderListBySearch(string meeting_id, string searchContents)
        {
            m_Logger.Info("现场签到 检索股东列表信息 开始");

            string sSql = "";
            // A row matches when the search text occurs anywhere in holder_name, certificate_id or
            // min_security_account. SQLite LIKE ignores case for ASCII letters by default. A NULL
            // column makes its own test NULL, so it only drops out of that OR branch. The ordering
            // is the same as getSignHolderList, so a filtered view keeps the unfiltered order.
            sSql = @"
                        SELECT		
                             iht.holder_name				
                            ,iht.certificate_id
                            ,iht.a_b_distinguish		
                            ,iht.min_security_account
                            ,iht.holding_cnt		
                            ,iht.attend_cnt    
                            ,iht.attend_type   
                            ,iht.if_collection_account
                        FROM					
                            implication_holder_table iht				
                        WHERE 					
                            iht.meeting_id = @meeting_id						
                        AND (
                               iht.holder_name LIKE '%' || @search_contents || '%'
                               OR iht.certificate_id LIKE '%' || @search_contents || '%'
                               OR iht.min_security_account LIKE '%' || @search_contents || '%'                       
                            )	
                        ORDER BY
                            iht.a_b_distinguish ASC						
                           ,iht.holding_cnt DESC
                    ";

            DataSet getMTGDs;
            // A null search is bound as an empty string. The pattern then becomes '%%', which
            // matches every row where at least one of the three columns is not NULL.
            SQLiteParameter[] paraArry = new SQLiteParameter[] { new SQLiteParameter("@meeting_id", meeting_id), 
                                                                 new SQLiteParameter("@search_contents", searchContents ?? ""),
                                                               };
            getMTGDs = VOCore.Services.DBService.Query(sSql, paraArry);
            if (Utility.JudgeDs(getMTGDs)) return null;

            m_Logger.Info("现场签到 检索股东列表信息 结束");

            return ModelHandler<implicationHolderEntity>.FillModel(getMTGDs);
        }

        /// <summary>
        /// 删除委托人数据
        /// </summary>
        /// <param name="entity"></param>
        public void deleteMandataryData(implicationHolderEntity entity)
        {
            m_Logger.Info("现场签到 删除委托人数据 开始");

            // These four values form the key that identifies one holder's row for one share class.
            // They must match the values stored for that holder, since the DELETE compares them
            // with plain equality.
            SQLiteParameter[] paraArry = new SQLiteParameter[] 
            {
                new SQLiteParameter("@meeting_id",entity.meeting_id),
                new SQLiteParameter("@holder_name",entity.holder_name),
                new SQLiteParameter("@certificate_id",entity.certificate_id),
                new SQLiteParameter("@a_b_distinguish",entity.a_b_distinguish)
            };

            // Unlike the batched writes that build a TransactionStruct list for ExecuteSqlTran,
            // this statement goes straight to excuteTransNoCommit. updateHolderAttendType uses the
            // same call.
            VOCore.Services.DBService.excuteTransNoCommit(
                        @"
                        DELETE FROM 										
		                    mandatary_info_table						
                        WHERE				
		                    meeting_id = @meeting_id							
                        AND	holder_name = @holder_name								
                        AND	certificate_id = @certificate_id									
                        AND	a_b_distinguish = @a_b_distinguish										
                    ", paraArry);

            m_Logger.Info("现场签到 删除委托人数据 结束");
        }

        /// <summary>
        /// 更新股东出席方式
        /// </summary>
        /// <param name="entity"></param>
        public void updateHolderAttendType(implicationHolderEntity entity)
        {
            m_Logger.Info("现场签到 更新股东出席方式 开始");

            string sSign = "";
            // attend_type 1 or 2 stores SIGN_YES in the sign column; every other value, including
            // 0, stores SIGN_NO. The enum is converted to its integer and then to text before
            // binding. updateHolderAttendTypeAndDelVoteInfo repeats this rule, so the two must
            // change together.
            if (entity.attend_type == 1 || entity.attend_type == 2)
            {
                sSign = Convert.ToInt32(Constant.SIGN.SIGN_YES).ToString();
            }
            else
            {
                sSign = Convert.ToInt32(Constant.SIGN.SIGN_NO).ToString();
            }

            string sSql = "";
            // attend_type and sign are written in one statement, so they cannot disagree for the
            // row. Holder votes are left untouched here, unlike in
            // updateHolderAttendTypeAndDelVoteInfo.
            sSql = @"
                        UPDATE
                            implication_holder_table
                        SET
                            attend_type = @attend_type
                           ,sign = @sign 
                           ,update_user = @update_user      
                           ,update_time = strftime('%Y-%m-%d %H:%M:%f','now','localtime')   
                        WHERE 
                            meeting_id = @meeting_id								
                        AND	holder_name = @holder_name								
                        AND	certificate_id = @certificate_id									
                        AND	a_b_distinguish = @a_b_distinguish	
                    ";

            SQLiteParameter[] paraArry = new SQLiteParameter[] 
            {
                new SQLiteParameter("@meeting_id",entity.meeting_id),
                new SQLiteParameter("@holder_name",entity.holder_name),
                new SQLiteParameter("@certificate_id",entity.certificate_id),
                new SQLiteParameter("@a_b_distinguish",entity.a_b_distinguish),
                new SQLiteParameter("@attend_type",entity.attend_type),
                new SQLiteParameter("@sign",sSign),
                new SQLiteParameter("@update_user", Context.username)
            };

            // Sent through excuteTransNoCommit like deleteMandataryData, not through an
            // ExecuteSqlTran batch.
            VOCore.Services.DBService.excuteTransNoCommit(sSql, paraArry);

            m_Logger.Info("现场签到 更新股东出席方式 结束");
        }


        /// <summary>
        /// 更新股东出席方式 和 删除已投票信息 
        /// </summary>
        /// <param name="entity"></param>
        public void updateHolderAttendTypeAndDelVoteInfo(implicationHolderEntity entity)
        {
            m_Logger.Info("现场签到 更新股东出席方式，并删除已投票信息 开始");

            string sSign = "";

            List<TransactionStruct> listTrans = new List<TransactionStruct>();

            // This is the same attend_type to sign mapping as in updateHolderAttendType; keep both
            // in step.
            if (entity.attend_type == 1 || entity.attend_type == 2)
            {
                sSign = Convert.ToInt32(Constant.SIGN.SIGN_YES).ToString();
            }
            else
            {
                sSign = Convert.ToInt32(Constant.SIGN.SIGN_NO).ToString();
            }

            // One parameter array is bound to both statements below. The DELETE refers only to the
            // four key parameters; attend_type, sign and update_user are used only by the UPDATE.
            SQLiteParameter[] paraArry = new SQLiteParameter[] 
            {
                new SQLiteParameter("@meeting_id",entity.meeting_id),
                new SQLiteParameter("@holder_name",entity.holder_name),
                new SQLiteParameter("@certificate_id",entity.certificate_id),
                new SQLiteParameter("@a_b_distinguish",entity.a_b_distinguish),
                new SQLiteParameter("@attend_type",entity.attend_type),
                new SQLiteParameter("@sign",sSign),
                new SQLiteParameter("@update_user", Context.username)
            };

            TransactionStruct transaction;

            // The attendance update is queued first and the vote deletion second. Both match the
            // same four-column key, so they affect the same holder and share class.
            transaction = new TransactionStruct(@"
                        UPDATE
                            implication_holder_table
                        SET
                            attend_type = @attend_type
                           ,sign = @sign 
                           ,update_user = @update_user      
                           ,update_time = strftime('%Y-%m-%d %H:%M:%f','now','localtime')   
                        WHERE 
                            meeting_id = @meeting_id								
                        AND	holder_name = @holder_name								
                        AND	certificate_id = @certificate_id									
                        AND	a_b_distinguish = @a_b_distinguish	
                    ", paraArry);
            listTrans.Add(transaction);

            // All of this holder's rows in holder_vote_detail_table for this share class are
            // removed. Any vote recorded under the old attendance type is gone once the batch
            // runs.
            transaction = new TransactionStruct(@"
                        DELETE FROM holder_vote_detail_table
                         WHERE meeting_id = @meeting_id
                           AND holder_name = @holder_name  
                           AND certificate_id = @certificate_id  
                           AND a_b_distinguish = @a_b_distinguish
                    ", paraArry);
            listTrans.Add(transaction);

            // Both statements go to ExecuteSqlTran in a single call as one list, rather than as
            // two separate calls.
            VOCore.Services.DBService.ExecuteSqlTran(listTrans);

            m_Logger.Info("现场签到 更新股东出席方式，并删除已投票信息 结束");
        }

        /// <summary>
        /// 取得修改前出席股东的出席方式
        /// </summary>
        /// <param name="entity"></param>
        public decimal getHolderAttendTypeBef(implicationHolderEntity entity)
        {
            m_Logger.Info("现场签到 取得修改前出席股东的出席方式 开始");

            string sSql = "";
            // The query returns the stored attend_type for one holder row, keyed by the
            // four-column key.
            sSql = @"
                        SELECT		 
                            iht.attend_type
                        FROM					
                            implication_holder_table iht				
                        WHERE 					
                            iht.meeting_id = @meeting_id     
                        AND	iht.holder_name = @holder_name								
                        AND	iht.certificate_id = @certificate_id									
                        AND	iht.a_b_distinguish = @a_b_distinguish	
                    ";

            SQLiteParameter[] paraArry = new SQLiteParameter[] 
            {
                new SQLiteParameter("@meeting_id",entity.meeting_id),
                new SQLiteParameter("@holder_name",entity.holder_name),
                new SQLiteParameter("@certificate_id",entity.certificate_id),
                new SQLiteParameter("@a_b_distinguish",entity.a_b_distinguish)
            };

            // The query has no aggregate, so Rows[0] exists only if the holder row is present;
            // with no match, indexing the row collection throws. Convert.ToDecimal throws if the
            // stored attend_type is NULL, since a DBNull value cannot be converted.
            decimal attend_type = Convert.ToDecimal(VOCore.Services.DBService.Query(sSql, paraArry).Tables[0].Rows[0][0]);

            m_Logger.Info("现场签到 取得修改前出席股东的出席方式 结束");

            return attend_type;
        }

        /// <summary>
        /// 更新出席董监高出席状态 
        /// </summary>
        /// <param name="sMeetingId"></param>
        /// <param name="sDirectorsId"></param>
        /// <param name="iAttendStatus"></param>
        public void updateDirectorAttendStatus(string sMeetingId, string sDirectorsId, int iAttendStatus)
        {
            m_Logger.Info("现场签到 更新出席董监高出席状态 开始");

            string sSql = "";
            List<TransactionStruct> lTransaction = new List<TransactionStruct>();
            // Only the one director matching both meeting_id and directors_id is updated. The
            // caller chooses iAttendStatus; getAttendDirectorsCount counts only statuses 0 and 1.
            sSql = @"
                        UPDATE 						
		                    directors_info_table					
                        SET
                            attend_status = @attend_status
                           ,update_user = @update_user      
                           ,update_time = strftime('%Y-%m-%d %H:%M:%f','now','localtime')  
                        WHERE					
		                    meeting_id = @meeting_id								
                        AND	directors_id = @directors_id																					
                    ";

            SQLiteParameter[] paraArry = new SQLiteParameter[] { new SQLiteParameter("@meeting_id", sMeetingId), 
                                                                 new SQLiteParameter("@directors_id", sDirectorsId), 
                                                                 new SQLiteParameter("@attend_status", iAttendStatus),
                                                                 new SQLiteParameter("@update_user", Context.username),
                                                               };

            TransactionStruct transaction = new TransactionStruct(sSql, paraArry);
            lTransaction.Add(transaction);

            VOCore.Services.DBService.ExecuteSqlTran(lTransaction);

            m_Logger.Info("现场签到 更新出席董监高出席状态 结束");
        }

        /// <summary>
        /// 设置所有董监高为出席 
        /// </summary>
        /// <param name="sMeetingId"></param>
        public void setDirectorAttendStatusToLive(string sMeetingId)
        {
            m_Logger.Info("现场签到 设置所有董监高为出席 开始");

            string sSql = "";
            List<TransactionStruct> lTransaction = new List<TransactionStruct>();
            // With no directors_id condition, every director row of the meeting is updated in one
            // statement.
            sSql = @"
                        UPDATE 						
		                    directors_info_table					
                        SET
                            attend_status = @attend_status
                           ,update_user = @update_user      
                           ,update_time = strftime('%Y-%m-%d %H:%M:%f','now','localtime')  
                        WHERE					
		                    meeting_id = @meeting_id																										
                    ";

            // The status is bound as the text "0", while updateDirectorAttendStatus binds an int.
            // 0 is one of the two statuses getAttendDirectorsCount treats as attending.
            SQLiteParameter[] paraArry = new SQLiteParameter[] { new SQLiteParameter("@meeting_id", sMeetingId), 
                                                                 new SQLiteParameter("@attend_status", "0"),
                                                                 new SQLiteParameter("@update_user", Context.username),
                                                               };

            TransactionStruct transaction = new TransactionStruct(sSql, paraArry);
            lTransaction.Add(transaction);

            VOCore.Services.DBService.ExecuteSqlTran(lTransaction);

            m_Logger.Info("现场签到 设置所有董监高为出席 结束");
        }

        /// <summary>
        /// 更新参会股东出席股数和删除已投票信息
        /// </summary>
        /// <param name="sMeetingId"></param>
        /// <param name="sHolderName"></param>
        /// <param name="sCertificateId"></param>
        /// <param name="sA_B_Distinguish"></param>
        /// <param name="sAttend_Cnt"></param>
        public void updateHolderAttendCntAndDelVoteInfo(string sMeetingId, string sHolderName, string sCertificateId, string sA_B_Distinguish, string sAttend_Cnt)
        {
            m_Logger.Info("现场签到 更新参会股东出席股数，并删除已投票信息 开始");

            List<TransactionStruct> lTransaction = new List<TransactionStruct>();
            // Every value, including attend_cnt and a_b_distinguish, is bound as a string supplied
            // by the caller. The same array feeds both the UPDATE and the DELETE below.
            SQLiteParameter[] paraArry = new SQLiteParameter[] { new SQLiteParameter("@meeting_id", sMeetingId), 
                                                                 new SQLiteParameter("@holder_name", sHolderName), 
                                                                 new SQLiteParameter("@certificate_id", sCertificateId),
                                                                 new SQLiteParameter("@a_b_distinguish", sA_B_Distinguish),
                                                                 new SQLiteParameter("@attend_cnt", sAttend_Cnt),
                                                                 new SQLiteParameter("@update_user", Context.username),
                                                               };

            TransactionStruct transaction;

            // The new attending share count replaces the stored one. getBefChangeAttendCnt
            // therefore has to be called before this method if the old value is needed.
            transaction = new TransactionStruct(@"
                        UPDATE
                            implication_holder_table
                        SET
                            attend_cnt = @attend_cnt
                           ,update_user = @update_user      
                           ,update_time = strftime('%Y-%m-%d %H:%M:%f','now','localtime') 	
                        WHERE
                            meeting_id = @meeting_id
                        AND	holder_name = @holder_name								
                        AND	certificate_id = @certificate_id									
                        AND	a_b_distinguish = @a_b_distinguish						
                    ", paraArry);
            lTransaction.Add(transaction);

            // This holder's recorded votes for this share class are deleted in the same batch as
            // the share-count change.
            transaction = new TransactionStruct(@"
                        DELETE FROM holder_vote_detail_table
                         WHERE meeting_id = @meeting_id
                           AND holder_name = @holder_name  
                           AND certificate_id = @certificate_id  
                           AND a_b_distinguish = @a_b_distinguish
                    ", paraArry);
            lTransaction.Add(transaction);

            // Both statements are handed to ExecuteSqlTran together in one call.
            VOCore.Services.DBService.ExecuteSqlTran(lTransaction);

            m_Logger.Info("现场签到 更新参会股东出席股数，并删除已投票信息 结束");
        }

        /// <summary>
        /// 更新参会股东出席股数
        /// </summary>
        /// <param name="sMeetingId"></param>
        /// <param name="sHolderName"></param>
        /// <param name="sCertificateId"></param>
        /// <param name="sA_B_Distinguish"></param>
        /// <param name="sAttend_Cnt"></param>
        public void updateHolderAttendCnt(string sMeetingId, string sHolderName, string sCertificateId, string sA_B_Distinguish, string sAttend_Cnt)
        {
            m_Logger.Info("现场签到 更新参会股东出席股数 开始");

            List<TransactionStruct> lTransaction = new List<TransactionStruct>();
            SQLiteParameter[] paraArry = new SQLiteParameter[] { new SQLiteParameter("@meeting_id", sMeetingId), 
                                                                 new SQLiteParameter("@holder_name", sHolderName), 
                                                                 new SQLiteParameter("@certificate_id", sCertificateId),
                                                                 new SQLiteParameter("@a_b_distinguish", sA_B_Distinguish),
                                                                 new SQLiteParameter("@attend_cnt", sAttend_Cnt),
                                                                 new SQLiteParameter("@update_user", Context.username),
                                                               };

            TransactionStruct transaction;

            // The same UPDATE as in updateHolderAttendCntAndDelVoteInfo, but without the DELETE on
            // holder_vote_detail_table, so existing vote rows are kept. The caller picks between
            // the two methods.
            transaction = new TransactionStruct(@"
                        UPDATE
                            implication_holder_table
                        SET
                            attend_cnt = @attend_cnt
                           ,update_user = @update_user      
                           ,update_time = strftime('%Y-%m-%d %H:%M:%f','now','localtime') 	
                        WHERE
                            meeting_id = @meeting_id
                        AND	holder_name = @holder_name								
                        AND	certificate_id = @certificate_id									
                        AND	a_b_distinguish = @a_b_distinguish						
                    ", paraArry);
            lTransaction.Add(transaction);

            VOCore.Services.DBService.ExecuteSqlTran(lTransaction);

            m_Logger.Info("现场签到 更新参会股东出席股数 结束");
        }

        /// <summary>
        /// 判断股东是否已投票
        /// </summary>
        /// <param name="sMeetingId"></param>
        /// <param name="sHolderName"></param>
        /// <param name="sCertificateId"></param>
        /// <param name="sA_B_Distinguish"></param>
        /// <returns></returns>
        public int checkCollectionStatus(string sMeetingId, string sHolderName, string sCertificateId, string sA_B_Distinguish)
        {
            m_Logger.Info("现场签到 判断股东是否已投票 开始");

            string sSql = "";
            // The query counts vote rows for one holder and share class. A result of 0 means
            // nothing is stored in holder_vote_detail_table for that key, and any positive value
            // means at least one row exists.
            sSql = @"
                        SELECT COUNT(meeting_id) AS voteCount
                          FROM holder_vote_detail_table hvdt  
                         WHERE hvdt.meeting_id = @meeting_id
                           AND hvdt.certificate_id = @certificate_id 
                           AND hvdt.holder_name = @holder_name   
                           AND hvdt.a_b_distinguish = @a_b_distinguish
                    ";

            SQLiteParameter[] paraArry = new SQLiteParameter[] { 
                                                                    new SQLiteParameter("@meeting_id", sMeetingId),
                                                                    new SQLiteParameter("@holder_name", sHolderName), 
                                                                    new SQLiteParameter("@certificate_id", sCertificateId),
                                                                    new SQLiteParameter("@a_b_distinguish", sA_B_Distinguish)
                                                               };
            // Parameters are bound by name, so their order in the array need not follow the SQL.
            // The single aggregate row always exists, and its text is parsed to int.
            int voteCount = int.Parse(VOCore.Services.DBService.Query(sSql, paraArry).Tables[0].Rows[0]["voteCount"].ToString());

            m_Logger.Info("现场签到 判断股东是否已投票 结束");

            return voteCount;
        }

        /// <summary>
        /// 预出席登记 改变集合类状态，并删除股东已投票
        /// </summary>
        /// <param name="sMeetingId"></param>
        /// <param name="sHolderName"></param>
        /// <param name="sCertificateId"></param>
        /// <param name="sA_B_Distinguish"></param>
        /// <param name="iIf_collection_account"></param>
        public void updateCollectionTypeAndDeleteHolderVote(string sMeetingId, string sHolderName, string sCertificateId, string sA_B_Distinguish, int iIf_collection_account)
        {
            m_Logger.Info("预出席登记 改变集合类状态，并删除股东已投票 开始");

            List<TransactionStruct> lTransaction = new List<TransactionStruct>();
            // The collection flag arrives as an int. Like the other holder writes, the same
            // parameter array serves both statements.
            SQLiteParameter[] paraArry = new SQLiteParameter[] { new SQLiteParameter("@meeting_id", sMeetingId), 
                                                                 new SQLiteParameter("@holder_name", sHolderName), 
                                                                 new SQLiteParameter("@certificate_id", sCertificateId),
                                                                 new SQLiteParameter("@a_b_distinguish", sA_B_Distinguish),
                                                                 new SQLiteParameter("@if_collection_account", iIf_collection_account),
                                                                 new SQLiteParameter("@update_user", Context.username),
                                                               };

            TransactionStruct transaction;

            // Only if_collection_account and the audit columns change; attend_type and attend_cnt
            // are left as stored.
            transaction = new TransactionStruct(@"
                        UPDATE implication_holder_table
                           SET if_collection_account = @if_collection_account
                              ,update_user = @update_user   
                              ,update_time = strftime('%Y-%m-%d %H:%M:%f','now','localtime')   
                         WHERE meeting_id = @meeting_id 
                           AND holder_name = @holder_name   
                           AND certificate_id = @certificate_id   
                           AND a_b_distinguish = @a_b_distinguish
                    ", paraArry);
            lTransaction.Add(transaction);

            // The holder's vote rows for this share class are deleted alongside the flag change.
            transaction = new TransactionStruct(@"
                        DELETE FROM holder_vote_detail_table
                         WHERE meeting_id = @meeting_id
                           AND holder_name = @holder_name  
                           AND certificate_id = @certificate_id  
                           AND a_b_distinguish = @a_b_distinguish
                    ", paraArry);
            lTransaction.Add(transaction);

            // The flag update and the vote deletion are passed together in one ExecuteSqlTran
            // call.
            VOCore.Services.DBService.ExecuteSqlTran(lTransaction);

            m_Logger.Info("预出席登记 改变集合类状态，并删除股东已投票 结束");
        }

        /// <summary>
        /// 取得出席股数改变状态
        /// </summary>
        /// <param name="sMeetingId"></param>
        /// <param name="sHolderName"></param>
        /// <param name="sCertificateId"></param>
        /// <param name="sA_B_Distinguish"></param>
        /// <param name="sAttend_cnt"></param>
        /// <returns></returns>
        public int getAttendCntChangeStatus(string sMeetingId, string sHolderName, string sCertificateId, string sA_B_Distinguish, string sAttend_cnt)
        {
            m_Logger.Info("现场签到 取得出席股数改变状态 开始");

            string sSql = "";
            // The query counts holder rows whose stored attend_cnt equals the value passed in.
            // Example: with 5000 stored, passing "5000" returns 1 (unchanged) and passing "4000"
            // returns 0. A missing holder row also returns 0, so 0 alone does not tell whether the
            // count changed or the row was not found.
            sSql = @"
                        SELECT COUNT(iht.meeting_id) AS existCount
                          FROM implication_holder_table iht  
                         WHERE iht.meeting_id = @meeting_id
                           AND iht.certificate_id = @certificate_id 
                           AND iht.holder_name = @holder_name   
                           AND iht.a_b_distinguish = @a_b_distinguish
                           AND iht.attend_cnt = @attend_cnt
                    ";

            SQLiteParameter[] paraArry = new SQLiteParameter[] { 
                                                                    new SQLiteParameter("@meeting_id", sMeetingId),
                                                                    new SQLiteParameter("@holder_name", sHolderName), 
                                                                    new SQLiteParameter("@certificate_id", sCertificateId),
                                                                    new SQLiteParameter("@a_b_distinguish", sA_B_Distinguish),
                                                                    new SQLiteParameter("@attend_cnt", sAttend_cnt)

                                                               };
            // The COUNT always yields one row, so Rows[0] is present and int.Parse receives a
            // digit string.
            int changeCount = int.Parse(VOCore.Services.DBService.Query(sSql, paraArry).Tables[0].Rows[0]["existCount"].ToString());

            m_Logger.Info("现场签到 取得出席股数改变状态 结束");

            return changeCount;
        }

        /// <summary>
        /// 判断股东出席方式是否变化
        /// </summary>
        /// <param name="sMeetingId"></param>
        /// <param name="sHolderName"></param>
        /// <param name="sCertificateId"></param>
        /// <param name="sA_B_Distinguish"></param>
        /// <param name="sAttend_type"></param>
        /// <returns></returns>
        public int getAttendTypeChangeStatus(string sMeetingId, string sHolderName, string sCertificateId, string sA_B_Distinguish, string sAttend_type)
        {
            m_Logger.Info("现场签到 判断股东出席方式是否变化 开始");

            string sSql = "";
            // This is the same existence test as getAttendCntChangeStatus, applied to attend_type.
            // The result is 1 when the stored type equals sAttend_type and 0 when it differs or
            // the holder row is missing.
            sSql = @"
                        SELECT COUNT(iht.meeting_id) AS existCount
                          FROM implication_holder_table iht  
                         WHERE iht.meeting_id = @meeting_id
                           AND iht.certificate_id = @certificate_id 
                           AND iht.holder_name = @holder_name   
                           AND iht.a_b_distinguish = @a_b_distinguish
                           AND iht.attend_type = @attend_type
                    ";

            SQLiteParameter[] paraArry = new SQLiteParameter[] { 
                                                                    new SQLiteParameter("@meeting_id", sMeetingId),
                                                                    new SQLiteParameter("@holder_name", sHolderName), 
                                                                    new SQLiteParameter("@certificate_id", sCertificateId),
                                                                    new SQLiteParameter("@a_b_distinguish", sA_B_Distinguish),
                                                                    new SQLiteParameter("@attend_type", sAttend_type)

                                                               };
            // The single aggregate row is parsed to int, as in getAttendCntChangeStatus.
            int changeCount = int.Parse(VOCore.Services.DBService.Query(sSql, paraArry).Tables[0].Rows[0]["existCount"].ToString());

            m_Logger.Info("现场签到 判断股东出席方式是否变化 结束");

            return changeCount;
        }

        /// <summary>
        /// 取得修改前的出席股数
        /// </summary>
        /// <param name="sMeetingId"></param>
        /// <param name="sHolderName"></param>
        /// <param name="sCertificateId"></param>
        /// <param name="sA_B_Distinguish"></param>
        /// <returns></returns>
        public decimal getBefChangeAttendCnt(string sMeetingId, string sHolderName, string sCertificateId, string sA_B_Distinguish)
        {
            m_Logger.Info("现场签到 取得修改前的出席股数 开始");

            string sSql = "";
            // The query reads the stored attend_cnt for one holder row. It has no aggregate, so it
            // depends on that row existing.
            sSql = @"
                        SELECT iht.attend_cnt
                          FROM implication_holder_table iht  
                         WHERE iht.meeting_id = @meeting_id
                           AND iht.certificate_id = @certificate_id 
                           AND iht.holder_name = @holder_name   
                           AND iht.a_b_distinguish = @a_b_distinguish
                    ";

            SQLiteParameter[] paraArry = new SQLiteParameter[] { 
                                                                    new SQLiteParameter("@meeting_id", sMeetingId),
                                                                    new SQLiteParameter("@holder_name", sHolderName), 
                                                                    new SQLiteParameter("@certificate_id", sCertificateId),
                                                                    new SQLiteParameter("@a_b_distinguish", sA_B_Distinguish)

                                                               };
            // The cell is turned into text and parsed. With no matching row, indexing Rows[0]
            // throws. A NULL attend_cnt becomes an empty string, on which decimal.Parse throws.
            decimal attend_cnt = decimal.Parse(VOCore.Services.DBService.Query(sSql, paraArry).Tables[0].Rows[0]["attend_cnt"].ToString());

            m_Logger.Info("现场签到 取得修改前的出席股数 结束");

            return attend_cnt;
        }

        /// <summary>
        /// 取得原有的出席状态
        /// </summary>
        /// <param name="sMeetingId"></param>
        /// <param name="sHolder_name"></param>
        /// <param name="sCertificate_id"></param>
        /// <param name="sA_B_distinguish"></param>
        /// <returns></returns>
        public int getBefChangeSignStatus(string sMeetingId, string sHolder_name, string sCertificate_id, string sA_B_distinguish)
        {
            m_Logger.Info("现场签到 取得原有的出席状态 开始");

            string sSql = "";
            // It reads the same attend_type column as getHolderAttendTypeBef, but takes loose
            // string arguments instead of an entity.
            sSql = @"
                        SELECT iht.attend_type
                          FROM implication_holder_table iht  
                         WHERE iht.meeting_id = @meeting_id
                           AND iht.certificate_id = @certificate_id 
                           AND iht.holder_name = @holder_name   
                           AND iht.a_b_distinguish = @a_b_distinguish
                    ";

            SQLiteParameter[] paraArry = new SQLiteParameter[] { 
                                                                    new SQLiteParameter("@meeting_id", sMeetingId),
                                                                    new SQLiteParameter("@holder_name", sHolder_name), 
                                                                    new SQLiteParameter("@certificate_id", sCertificate_id),
                                                                    new SQLiteParameter("@a_b_distinguish", sA_B_distinguish)

                                                               };
            // This returns int via int.Parse, while getHolderAttendTypeBef returns decimal via
            // Convert.ToDecimal. The row-existence precondition is the same.
            int attend_type = int.Parse(VOCore.Services.DBService.Query(sSql, paraArry).Tables[0].Rows[0]["attend_type"].ToString());

            m_Logger.Info("现场签到 取得原有的出席状态 结束");

            return attend_type;
        }

        /// <summary>
        /// 删除网络导入数据
        /// </summary>
        /// <param name="sMeetingId"></param>
        public void delNetDatas(string sMeetingId)
        {
            m_Logger.Info("现场签到 删除网络导入数据 开始");

            List<TransactionStruct> lTransaction = new List<TransactionStruct>();
            SQLiteParameter[] paraArry = new SQLiteParameter[] { new SQLiteParameter("@meeting_id", sMeetingId), };
            TransactionStruct transaction;

            // All five deletes are scoped to this meeting only and share one parameter array,
            // which carries just @meeting_id.
            transaction = new TransactionStruct(@"
                        DELETE FROM motion_net_count_detail_table
                         WHERE meeting_id = @meeting_id
                    ", paraArry);
            lTransaction.Add(transaction);

            transaction = new TransactionStruct(@"
                        DELETE FROM network_vote_info_table
                         WHERE meeting_id = @meeting_id
                    ", paraArry);
            lTransaction.Add(transaction);

            transaction = new TransactionStruct(@"
                        DELETE FROM net_vote_detail_table
                         WHERE meeting_id = @meeting_id
                    ", paraArry);
            lTransaction.Add(transaction);

            transaction = new TransactionStruct(@"
                        DELETE FROM live_net_conflict_manage_table
                         WHERE meeting_id = @meeting_id
                    ", paraArry);
            lTransaction.Add(transaction);

            transaction = new TransactionStruct(@"
                        DELETE FROM network_voters_table
                         WHERE meeting_id = @meeting_id
                    ", paraArry);
            lTransaction.Add(transaction);

            // All five DELETE statements reach ExecuteSqlTran in one list, so they are submitted
            // together.
            VOCore.Services.DBService.ExecuteSqlTran(lTransaction);

            m_Logger.Info("现场签到 删除网络导入数据 结束");
        }

        /// <summary>
        /// 是否存在网络导入明细
        /// </summary>
        /// <returns></returns>
        public bool isExistNetDataDetail()
        {
            m_Logger.Info("现场签到 是否存在网络导入明细 开始");

            string sSql = "";
            // The result counts detail rows of net_vote_detail_table for the meeting.
            sSql = @"
                        SELECT COUNT(nvdt.meeting_id) AS detailCount
                          FROM net_vote_detail_table nvdt  
                         WHERE nvdt.meeting_id = @meeting_id
                    ";

            // The meeting id comes from Context.currentMeetingID, not from an argument, so it must
            // be set to the intended meeting before the call.
            SQLiteParameter[] paraArry = new SQLiteParameter[] { new SQLiteParameter("@meeting_id", Context.currentMeetingID), };
            int count = int.Parse(VOCore.Services.DBService.Query(sSql, paraArry).Tables[0].Rows[0]["detailCount"].ToString());
            // Any positive count returns true; zero returns false. Both paths write the same end
            // log entry.
            if (count > 0)
            {
                m_Logger.Info("现场签到 是否存在网络导入明细 结束");
                return true;
            }

            m_Logger.Info("现场签到 是否存在网络导入明细 结束");
            return false;
        }

        /// <summary>
        /// 是否存在网络输入总数
        /// </summary>
        /// <returns></returns>
        public bool isExistNetDataTotal()
        {
            m_Logger.Info("现场签到 是否存在网络输入总数 开始");

            string sSql = "";
            // This is the same check as isExistNetDataDetail, run against network_vote_info_table
            // instead of the detail table.
            sSql = @"
                        SELECT COUNT(nvit.meeting_id) AS dataCount
                          FROM network_vote_info_table nvit  
                         WHERE nvit.meeting_id = @meeting_id
                    ";

            // Again the meeting id comes from Context.currentMeetingID rather than a parameter.
            SQLiteParameter[] paraArry = new SQLiteParameter[] { new SQLiteParameter("@meeting_id", Context.currentMeetingID), };
            int count = int.Parse(VOCore.Services.DBService.Query(sSql, paraArry).Tables[0].Rows[0]["dataCount"].ToString());
            if (count > 0)
            {
                m_Logger.Info("现场签到 是否存在网络输入总数 结束");
                return true;
            }

            m_Logger.Info("现场签到 是否存在网络输入总数 结束");
            return false;
        }
        
        /// <summary>
        /// 取得董监高列表
        /// </summary>
        /// <param name="meeting_id"></param>
        /// <returns></returns>
        public ObservableCollection<ReportDirectorSignTableEntity> getDirectorsList(string meeting_id)
        {
            m_Logger.Info("现场签到 取得董监高列表 开始");

            string sSql = "";
            // Directors are matched to holdings by name and certificate_id, comparing
            // directors_name with holder_name. In the subquery, a director with no row in
            // merge_holding_info_table gets COUNT 0, which fits no WHEN branch. That director
            // therefore shows holding_cnt 0 (the sum of IFNULL zeros) and a NULL ratio. Because
            // holding_total_info_table is INNER JOINed, a meeting with no total row contributes
            // nothing to the subquery, and the outer LEFT JOIN then leaves both holding columns
            // NULL.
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

            DataSet getMTGDs;
            SQLiteParameter[] paraArry = new SQLiteParameter[] { new SQLiteParameter("@meeting_id", meeting_id), 
                                                               };
            getMTGDs = VOCore.Services.DBService.Query(sSql, paraArry);
            // As with the other list reads, a JudgeDs result of true returns null. Otherwise every
            // director of the meeting is mapped in number_id order, including those without
            // holdings.
            if (Utility.JudgeDs(getMTGDs)) return null;

            m_Logger.Info("现场签到 取得董监高列表 结束");

            return ModelHandler<ReportDirectorSignTableEntity>.FillModel(getMTGDs);
        }
    }
}
