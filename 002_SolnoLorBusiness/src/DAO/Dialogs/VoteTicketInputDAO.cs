/*
 * Backs vote ticket entry for one meeting. It finds attending holders, reads a holder's details,
 * entrusted agents and per-motion voting rows, resolves mutually exclusive motions, saves votes
 * and clears imported network voting data. A holder is identified throughout by meeting_id,
 * holder_name, certificate_id and a_b_distinguish, and each query binds these values as SQLite
 * parameters. Reads go through DBService.Query and map rows into VoteTicketInputEntity via
 * ModelHandler, returning null when Utility.JudgeDs flags the result. The vote_cnt_flag count
 * produced by getNextHolderInfo and checkCnt is the value insertVoteDetail uses to choose between
 * inserting and updating a holder's vote rows.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using VOCore.Services;
using SolnoLor.Business.Common;
using SolnoLor.Business.Entity.Dialogs;
using SolnoLor.Business.Services;
using log4net;
using System.Data.SQLite;
using Prism.Mvvm;

namespace SolnoLor.Business.DAO.Dialogs
{
    /// <summary>
    /// Derives from Prism's BindableBase, which supplies INotifyPropertyChanged support.
    /// </summary>
    public class VoteTicketInputDAO: BindableBase
    {
        #region 日志
        /// <summary>
        /// The logger is named after BusinessModule rather than this class, so entries are grouped
        /// under the module's logger.
        /// </summary>
        public readonly ILog m_Logger = LogManager.GetLogger(typeof(BusinessModule));
        #endregion
        /// <summary>
        /// 获取股东信息
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        public VoteTicketInputEntity getHolderInfo(VoteTicketInputEntity entity)
        {
            m_Logger.Info("获取股东信息 开始");
            // The totals table is joined on meeting only, so a matched holder row carries the
            // meeting's a_total_cnt and b_total_cnt. With no totals row, those two columns are
            // NULL and the holder row is still returned.
            string strSQL = @"       SELECT iht.holder_name
                                              ,iht.certificate_id      
                                              ,iht.a_b_distinguish
                                              ,iht.min_security_account      
                                              ,iht.attend_cnt  
                                              ,htit.a_total_cnt
                                              ,htit.b_total_cnt  
                                              ,iht.vote_id
                                              ,iht.if_collection_account
                                         FROM implication_holder_table iht
                                    LEFT JOIN holding_total_info_table htit
                                           ON htit.meeting_id = iht.meeting_id 
                                        WHERE iht.holder_name =@holder_name   
                                          AND iht.certificate_id =@certificate_id  
                                          AND iht.a_b_distinguish =@a_b_distinguish                     
                                          AND iht.meeting_id =@meeting_id  
                                    ";
            // The four values form the holder key, bound by name, so each name must match its @
            // placeholder in the SQL exactly.
            SQLiteParameter[] parameters =
            {
                       new SQLiteParameter("@holder_name",entity.holder_name)
                      ,new SQLiteParameter("@certificate_id",entity.certificate_id)
                      ,new SQLiteParameter("@a_b_distinguish",entity.a_b_distinguish)
                      ,new SQLiteParameter("@meeting_id",entity.meeting_id)
            };
            DataSet dsInfo = DBService.Query(strSQL, parameters);
            // Only the first matching row is mapped. Null means Utility.JudgeDs flagged the
            // result, and callers must check for it before use.
            if (Utility.JudgeDs(dsInfo))
            {
                m_Logger.Info("获取股东信息 结束");
                return null;
            }
            var row = dsInfo.Tables[0].Rows[0];
            m_Logger.Info("获取股东信息 结束");
            return ModelHandler <VoteTicketInputEntity>.FillModel(row);
        }


        /// <summary>
        /// 获取被委托人信息
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        public ObservableCollection<VoteTicketInputEntity> getMandataryInfo(VoteTicketInputEntity entity)
        {
            m_Logger.Info("获取被委托人信息 开始");
            // The parameters are built before the query text here, but they bind the same four key
            // values as getHolderInfo.
            SQLiteParameter[] parameters =
            {
                       new SQLiteParameter("@holder_name",entity.holder_name)
                      ,new SQLiteParameter("@certificate_id",entity.certificate_id)
                      ,new SQLiteParameter("@a_b_distinguish",entity.a_b_distinguish)
                      ,new SQLiteParameter("@meeting_id",entity.meeting_id)
            };
            // Although it is written as a LEFT JOIN, the WHERE conditions on iht columns keep only
            // the mandataries whose holder row matches all four key values. Mandataries of other
            // holders or meetings therefore never appear. Results are ordered by mandatary_id
            // ascending.
            DataSet dsm = DBService.Query(@"
                                                  SELECT 
                                                         mit.mandatary_name
                                                        ,mit.mandatary_certificate                                  
                                                    FROM mandatary_info_table mit        
                                               LEFT JOIN implication_holder_table iht
                                                      ON iht.meeting_id = mit.meeting_id 
                                                     AND iht.holder_name =mit.holder_name   
                                                     AND iht.certificate_id =mit.certificate_id  
                                                     AND iht.a_b_distinguish =mit.a_b_distinguish  
                                                   WHERE iht.holder_name =@holder_name   
                                                     AND iht.certificate_id =@certificate_id  
                                                     AND iht.a_b_distinguish =@a_b_distinguish                     
                                                     AND iht.meeting_id =@meeting_id  
                                                ORDER BY mit.mandatary_id ASC    
                                        ", parameters);

            if (Utility.JudgeDs(dsm))
            {
                m_Logger.Info("获取被委托人信息 结束");
                return null;
            }
            m_Logger.Info("获取被委托人信息 结束");
            return ModelHandler<VoteTicketInputEntity>.FillModel(dsm);
        }

        /// <summary>
        /// 获取议案信息
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        public ObservableCollection<VoteTicketInputEntity> getMotionList(VoteTicketInputEntity entity)
        {
            m_Logger.Info("获取议案信息 开始");
            // Produces one row per motion of the meeting for the given holder. The holder filter
            // in WHERE narrows the implication_holder_table join to that holder, and the later
            // LEFT JOINs add data only where it exists. aVoidFlag holds the holder's
            // certificate_id when the holder appears in avoid_voter_table for that motion and is
            // NULL otherwise. The hvdt vote columns are NULL for motions with no recorded vote
            // yet. Type and status names come from common_code under the classify codes shown, and
            // motions are ordered by bill_no_sort.
            string strSQL = @"     
                                      SELECT mit.motion_id
                                            ,mit.father_motion_id       
                                            ,mit.motion_no     
                                            ,mit.motion_name      
                                            ,mit.motion_type
                                            ,mtCode.project_name   AS motion_type_name     
                                            ,mit.select_person_num      
                                            ,mit.need_vote                  
                                            ,mit.mutex_motion
                                            ,avt.certificate_id AS aVoidFlag
                                            ,hvdt.security_account
                                            ,hvdt.vote_status                             
                                            ,hvdt.sum_motion_holder_vote_cnt
                                            ,hvdt.holder_account_agree_cnt
                                            ,hvdt.holder_account_oppose_cnt
                                            ,hvdt.holder_account_waiver_cnt
                                            ,iht.if_collection_account
                                            ,hvdtCode.project_name AS vote_status_name
                                            ,iht.attend_cnt
                                        FROM motion_info_table mit  
                                   LEFT JOIN common_code mtCode
                                          ON mtCode.project_code = mit.motion_type
                                         AND mtCode.classify_code = 2
                                   LEFT JOIN implication_holder_table iht 
                                          ON iht.meeting_id = mit.meeting_id
                                   LEFT JOIN avoid_voter_table avt  
                                          ON avt.motion_id = mit.motion_id         
                                         AND avt.holder_name = iht.holder_name        
                                         AND avt.certificate_id = iht.certificate_id      
                                         AND avt.a_b_distinguish = iht.a_b_distinguish       
                                         AND avt.meeting_id = mit.meeting_id 
                                   LEFT JOIN holder_vote_detail_table hvdt          
                                          ON hvdt.motion_id = mit.motion_id         
                                         AND hvdt.holder_name = iht.holder_name        
                                         AND hvdt.certificate_id = iht.certificate_id      
                                         AND hvdt.a_b_distinguish = iht.a_b_distinguish       
                                         AND hvdt.meeting_id = mit.meeting_id 
                                   LEFT JOIN common_code hvdtCode
                                          ON hvdtCode.project_code = hvdt.vote_status
                                         AND hvdtCode.classify_code = 11    
                                       WHERE mit.meeting_id =@meeting_id
                                         AND iht.holder_name = @holder_name        
                                         AND iht.certificate_id = @certificate_id        
                                         AND iht.a_b_distinguish = @a_b_distinguish
                                    ORDER BY mit.bill_no_sort ASC                                       
                    ";
            SQLiteParameter[] parameters =
            {
                       new SQLiteParameter("@holder_name",entity.holder_name)
                      ,new SQLiteParameter("@certificate_id",entity.certificate_id)
                      ,new SQLiteParameter("@a_b_distinguish",entity.a_b_distinguish)
                      ,new SQLiteParameter("@meeting_id",entity.meeting_id)
            };
            DataSet dsm = DBService.Query(strSQL, parameters);

            // Null, not an empty collection, is returned when JudgeDs flags the result.
            if (Utility.JudgeDs(dsm))
            {
                m_Logger.Info("获取议案信息 结束");
                return null;
            }
            m_Logger.Info("获取议案信息 结束");
            return ModelHandler<VoteTicketInputEntity>.FillModel(dsm);
        }
        /// <summary>
        /// 获取互斥议案信息
        /// </summary>
        /// <param name="meeting_id"></param>
        /// <param name="motion_id"></param>
        /// <returns></returns>
        public ObservableCollection<VoteTicketInputEntity> getMutexMotionList(string meeting_id, string motion_id)
        {
            m_Logger.Info("获取互斥议案信息 开始");
            // The inner query finds the mutex groups that contain the given motion. The outer join
            // then lists every motion of this meeting in those groups, and that list includes the
            // given motion itself.
            string strSQL = @"    SELECT mmt.group_id
                                           ,mmt.motion_id 
                                       FROM (SELECT mmt.group_id       
                                                   ,mmt.motion_id
                                               FROM mutex_motion_table mmt
                                          LEFT JOIN motion_info_table mit
                                                 ON mit.motion_id = mmt.motion_id
                                              WHERE mmt.meeting_id = @meeting_id
                                                AND mmt.motion_id =@motion_id) m1
                                  LEFT JOIN mutex_motion_table mmt
                                         ON mmt.group_id = m1.group_id
                                        AND mmt.meeting_id = @meeting_id    				";
            SQLiteParameter[] parameters =
            {
                       new SQLiteParameter("@meeting_id",meeting_id)
                      ,new SQLiteParameter("@motion_id",motion_id)
            };
            DataSet dsm = DBService.Query(strSQL, parameters);

            // A motion in no mutex group gives an empty inner query, so the result has no rows and
            // reaches this check. A motion in two groups returns the members of both groups, and a
            // motion that belongs to both is listed once per group.
            if (Utility.JudgeDs(dsm))
            {
                m_Logger.Info("获取互斥议案信息 结束");
                return null;
            }
            m_Logger.Info("获取互斥议案信息 结束");
            return ModelHandler<VoteTicketInputEntity>.FillModel(dsm);
        }


        /// <summary>
        /// Saves one vote row per entity for the holder's motions. Each entity's vote_cnt_flag
        /// chooses the statement: 0 means the holder has no rows in holder_vote_detail_table yet,
        /// so a full row is inserted. Any other value updates the existing row found by meeting,
        /// holder, certificate, class and motion. All statements are collected first and passed
        /// together to ExecuteSqlTran, and true is returned once that call returns.
        /// </summary>
        public bool insertVoteDetail(ObservableCollection<VoteTicketInputEntity> entityList)
        {
            m_Logger.Info("股东投票明细表中插入数据 开始");
            List<TransactionStruct> list = new List<TransactionStruct>();
            foreach (VoteTicketInputEntity entity in entityList)
            {
                // vote_cnt_flag counts the holder's vote rows across all motions (see
                // getNextHolderInfo and checkCnt). Once any vote row exists for the holder, each
                // of that holder's entities takes the update branch.
                if(entity.vote_cnt_flag == 0)
                {

                    // The users come from each entity's update_user and create_user, so callers
                    // must fill those fields before saving.
                    SQLiteParameter[] parameters =
                    {
                                              new SQLiteParameter("@meeting_id",entity.meeting_id)
                                             ,new SQLiteParameter("@holder_name",entity.holder_name)
                                             ,new SQLiteParameter("@certificate_id",entity.certificate_id)                                                                                          
                                             ,new SQLiteParameter("@a_b_distinguish",entity.a_b_distinguish)
                                             ,new SQLiteParameter("@security_account",entity.security_account)
                                             ,new SQLiteParameter("@motion_id",entity.motion_id)
                                             ,new SQLiteParameter("@vote_status",entity.vote_status)
                                             ,new SQLiteParameter("@sum_motion_holder_vote_cnt",entity.sum_motion_holder_vote_cnt)
                                             ,new SQLiteParameter("@holder_account_agree_cnt",entity.holder_account_agree_cnt)
                                             ,new SQLiteParameter("@holder_account_oppose_cnt",entity.holder_account_oppose_cnt)
                                             ,new SQLiteParameter("@holder_account_waiver_cnt",entity.holder_account_waiver_cnt)                                               
                                             ,new SQLiteParameter("@if_collection_account",entity.if_collection_account)
                                             ,new SQLiteParameter("@update_user",entity.update_user)
                                             ,new SQLiteParameter("@create_user",entity.create_user)
                    };
                    // The INSERT has no column list, so the sixteen values must follow the column
                    // order of holder_vote_detail_table exactly. That order is: key fields,
                    // security account, motion, status and counts, collection-account flag, then
                    // update user and time, then create user and time.
                    TransactionStruct trans = new TransactionStruct(@" insert into holder_vote_detail_table 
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
                    list.Add(trans);
                }
                else
                {
                    // The update binds no security_account or create_user, so security account and
                    // creation fields keep their inserted values. Only status, counts, collection
                    // flag and update fields change.
                    SQLiteParameter[] parameterss =
                    {
                                              new SQLiteParameter("@meeting_id",entity.meeting_id)
                                             ,new SQLiteParameter("@holder_name",entity.holder_name)
                                             ,new SQLiteParameter("@certificate_id",entity.certificate_id)                                                                                          
                                             ,new SQLiteParameter("@a_b_distinguish",entity.a_b_distinguish)
                                             ,new SQLiteParameter("@motion_id",entity.motion_id)
                                             ,new SQLiteParameter("@vote_status",entity.vote_status)
                                             ,new SQLiteParameter("@sum_motion_holder_vote_cnt",entity.sum_motion_holder_vote_cnt)
                                             ,new SQLiteParameter("@holder_account_agree_cnt",entity.holder_account_agree_cnt)
                                             ,new SQLiteParameter("@holder_account_oppose_cnt",entity.holder_account_oppose_cnt)
                                             ,new SQLiteParameter("@holder_account_waiver_cnt",entity.holder_account_waiver_cnt)                                               
                                             ,new SQLiteParameter("@if_collection_account",entity.if_collection_account)
                                             ,new SQLiteParameter("@update_user",entity.update_user)
                    };
                    // The WHERE clause uses the full five-part key, so each statement touches only
                    // this holder's row for this one motion.
                    TransactionStruct transs = new TransactionStruct(@"          UPDATE holder_vote_detail_table
                                                      SET vote_status = @vote_status
                                                         ,sum_motion_holder_vote_cnt =@sum_motion_holder_vote_cnt
                                                         ,holder_account_agree_cnt =@holder_account_agree_cnt
                                                         ,holder_account_oppose_cnt =@holder_account_oppose_cnt
                                                         ,holder_account_waiver_cnt =@holder_account_waiver_cnt 
                                                         ,if_collection_account =@if_collection_account
                                                         ,update_time = strftime('%Y-%m-%d %H:%M:%f','now','localtime')
                                                         ,update_user = @update_user
                                                    WHERE meeting_id =@meeting_id      
                                                      AND holder_name = @holder_name        
                                                      AND certificate_id = @certificate_id        
                                                      AND a_b_distinguish = @a_b_distinguish 
                                                      AND motion_id = @motion_id                                            ", parameterss);
                    list.Add(transs);
                }
            }

            // An empty entityList still reaches ExecuteSqlTran, with an empty statement list.
            DBService.ExecuteSqlTran(list);
            m_Logger.Info("股东投票明细表中插入数据 结束");
            return true;
        }

        /// <summary>
        /// 获取下一个股东信息
        /// </summary>
        /// <param name="meetingId"></param>
        /// <returns></returns>
        public ObservableCollection<VoteTicketInputEntity> getNextHolderInfo(string meetingId)
        {
            m_Logger.Info("获取下一个股东信息 开始");
            // Lists each holder of the meeting with attend_type 1 or 2, sorted by a_b_distinguish
            // and then vote_id. The grouped subquery counts vote detail rows per holder key, and
            // ifnull turns a missing group into 0. For example, a holder with rows for three
            // motions gets vote_cnt_flag 3, and a holder with no rows yet gets 0.
            string strSQL = @"   SELECT iht.holder_name  
                                          ,iht.certificate_id
                                          ,iht.a_b_distinguish
                                          ,abCode.project_name AS a_b_distinguish_name
                                          ,ifnull(hvdt.hvCount, 0) AS vote_cnt_flag
                                          ,iht.if_collection_account
                                      FROM implication_holder_table iht
                                 LEFT JOIN common_code abCode
                                        ON abCode.project_code = iht.a_b_distinguish
                                       AND abCode.classify_code = 1
                                LEFT JOIN (SELECT COUNT(*) as hvCount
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
                                     WHERE iht.meeting_id = @meeting_id
                                       AND (   iht.attend_type = 1
                                            OR iht.attend_type = 2)
                                  ORDER BY iht.a_b_distinguish ASC
                                         , iht.vote_id ASC                                         ";
            SQLiteParameter[] parameters =
            {
                new SQLiteParameter("@meeting_id", meetingId)
            };
            DataSet dsInfo = DBService.Query(strSQL, parameters);

            if (Utility.JudgeDs(dsInfo))
            {
                m_Logger.Info("获取下一个股东信息 结束");
                return null;
            }
            m_Logger.Info("获取下一个股东信息 结束");
            return ModelHandler<VoteTicketInputEntity>.FillModel(dsInfo);
        }

        /// <summary>
        /// 获取该股东计票信息
        /// </summary>
        /// <param name="sMeetingId"></param>
        public VoteTicketInputEntity checkCnt(String sMeetingId, String sHolderName, String sCertificateId, decimal dABdistinguish)
        {
            m_Logger.Info("获取该股东计票信息 开始");
            // COUNT(*) always yields exactly one row, so the value is the number of vote detail
            // rows stored for this holder across all motions, 0 when there are none. It is aliased
            // to the name of the entity field that insertVoteDetail tests.
            String strSQL = @"SELECT ifnull(COUNT(*),0) AS vote_cnt_flag
                                   FROM holder_vote_detail_table hv                                             
                                  WHERE hv.holder_name = @holder_name
                                    AND hv.meeting_id = @meeting_id
                                    AND hv.certificate_id = @certificate_id
                                    AND hv.a_b_distinguish = @a_b_distinguish    ";

            SQLiteParameter[] sqlParams = 
            {
                                         new SQLiteParameter("@meeting_id",sMeetingId)
                                        ,new SQLiteParameter("@holder_name",sHolderName)
                                        ,new SQLiteParameter("@certificate_id",sCertificateId)
                                        ,new SQLiteParameter("@a_b_distinguish",dABdistinguish)
            };
            DataSet dsCnt = DBService.Query(strSQL, sqlParams);
            var row = dsCnt.Tables[0].Rows[0];
            if (Utility.JudgeDs(dsCnt))
            {
                m_Logger.Info("获取该股东计票信息 结束");
                return null;
            }
            m_Logger.Info("获取该股东计票信息 结束");
            // Only vote_cnt_flag is selected, so it is the only value this query supplies to the
            // returned entity.
            return ModelHandler<VoteTicketInputEntity>.FillModel(row);
        }

        /// <summary>
        /// 查询网络投票统计信息
        /// </summary>
        /// <param name="sMeetingId"></param>
        public ObservableCollection<VoteTicketInputEntity> selectNetMotionAllDatas(String sMeetingId)
        {
            m_Logger.Info("现场表决票录入 查询议案网络统计明细表 开始");

            SQLiteParameter[] sqlParams = 
            {
                new SQLiteParameter("@meeting_id",sMeetingId)
            };
            // SELECT * passes every column of network_vote_info_table to ModelHandler, so adding
            // or renaming columns in that table changes what is handed to the mapping.
            DataSet dsInfo = DBService.Query(
                                                    @"
                                                    SELECT * FROM network_vote_info_table
                                                     WHERE meeting_id = @meeting_id
                                        ", sqlParams);
            // Callers get null, not an empty collection, when JudgeDs flags the result, and must
            // test for it before iterating.
            if (Utility.JudgeDs(dsInfo))
            {
                m_Logger.Info("现场表决票录入 查询议案网络统计明细表 开始");
                return null;
            }

            m_Logger.Info("现场表决票录入 查询议案网络统计明细表 结束");
            return ModelHandler<VoteTicketInputEntity>.FillModel(dsInfo);
        }

        /// <summary>
        /// 删除网络投票统计相关数据
        /// </summary>
        /// <param name="sMeetingId"></param>
        public void delNetAllDatas(String sMeetingId)
        {
            m_Logger.Info("现场表决票录入 删除网络导入数据 开始");
            // Clears all imported network voting data for the meeting. Five DELETE statements, one
            // per table, are queued in list order and sent in a single ExecuteSqlTran call.
            List<TransactionStruct> list = new List<TransactionStruct>();
            // The same parameter array is passed to all five statements, and each statement binds
            // only @meeting_id.
            SQLiteParameter[] sqlParams = 
            {
                new SQLiteParameter("@meeting_id",sMeetingId)
            };

            TransactionStruct trans;
            // Each delete filters by meeting_id alone, so rows of other meetings are untouched,
            // and a meeting with no network data deletes nothing.
            trans = new TransactionStruct(@"
                        DELETE FROM motion_net_count_detail_table
                         WHERE meeting_id = @meeting_id
                    ", sqlParams);
            list.Add(trans);

            trans = new TransactionStruct(@"
                        DELETE FROM network_vote_info_table
                         WHERE meeting_id = @meeting_id
                    ", sqlParams);
            list.Add(trans);

            trans = new TransactionStruct(@"
                        DELETE FROM net_vote_detail_table
                         WHERE meeting_id = @meeting_id
                    ", sqlParams);
            list.Add(trans);

            trans = new TransactionStruct(@"
                        DELETE FROM live_net_conflict_manage_table
                         WHERE meeting_id = @meeting_id
                    ", sqlParams);
            list.Add(trans);

            trans = new TransactionStruct(@"
                        DELETE FROM network_voters_table
                         WHERE meeting_id = @meeting_id
                    ", sqlParams);
            list.Add(trans);

            // Nothing is returned; callers learn of completion only when this call returns.
            DBService.ExecuteSqlTran(list);
            m_Logger.Info("现场表决票录入 删除网络导入数据 结束");
        }
    }
}
