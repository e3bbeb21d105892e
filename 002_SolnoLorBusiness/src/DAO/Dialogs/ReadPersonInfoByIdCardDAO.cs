/*
 * Looks up a shareholder for one meeting by holder name plus certificate ID, and records their
 * sign-in in implication_holder_table. It reads the merged holding table, implication_holder_table
 * and credit_detail_table through DBService. The counting methods each run a COUNT query and read
 * the one row it returns. getHolderListByMeeting returns full merged-holding entities, and
 * updateSignTableByHolderInfo and insertSignTableByHolderInfo take such an entity as input and
 * write sign = 1 and attend_type = 1. The update changes nothing when no row matches its four
 * keys, and the insert makes no existence check, so getHolderCntBySignTable, keyed on the same
 * four values, is the count that tells the two cases apart.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using VOCore.Services;
using SolnoLor.Business.Entity.SingleTable;
using SolnoLor.Business.Services;
using SolnoLor.Business.Common;
using System.Data.SQLite;

namespace SolnoLor.Business.DAO.Dialogs
{
    /// <summary>
    /// 身份证读卡
    /// </summary>
    public class ReadPersonInfoByIdCardDAO
    {
        //log4net日志数据
        public readonly ILog m_Logger = log4net.LogManager.GetLogger(typeof(BusinessModule));

        /// <summary>
        /// 获得该股东在会议中人数
        /// </summary>
        /// <param name="sMeetingId"></param>
        /// <param name="sHolderName"></param>
        /// <param name="sCertificateId"></param>
        /// <returns></returns>
        public int getHolderCntAtMeeting(string sMeetingId, string sHolderName, string sCertificateId)
        {
            // Start and end log lines bracket every query here. They go to the logger named after
            // BusinessModule rather than this class, the same name VoteDetailDAO uses, so entries
            // from both DAOs appear under one logger.
            m_Logger.Info("身份证读卡 该股东在会议中人数 开始");
            string strSql = "";

            // Only meeting, holder name and certificate ID are matched, so rows for every
            // a_b_distinguish value are counted: a holder with two merged rows that differ only in
            // a_b_distinguish gives 2. The blank padding inside the string does not change the
            // SQL.
            strSql = "                             "
                    + "                        SELECT COUNT(mhit.holder_name) AS holderCnt                     "
                    + "                          FROM merge_holding_info_table mhit  "
                    + "                         WHERE mhit.meeting_id = @meeting_id "
                    + "                           AND mhit.holder_name = @holder_name   "
                    + "                           AND mhit.certificate_id = @certificate_id "
                    + "                    ";

            // The three values are bound as named parameters, not spliced into the text, so a
            // holder name containing a quote is still compared literally.
            SQLiteParameter[] parameters = {
                                               new SQLiteParameter("@meeting_id",sMeetingId),
                                               new SQLiteParameter("@holder_name",sHolderName),
                                               new SQLiteParameter("@certificate_id",sCertificateId)
                                           };
            DataSet ds = DBService.Query(strSql, parameters);
            // COUNT without GROUP BY always yields exactly one row, even when nothing matches, so
            // Rows[0] exists and reads 0 in that case. The value is turned into a string and then
            // parsed back to int.
            int iResult = Convert.ToInt32(ds.Tables[0].Rows[0]["holderCnt"].ToString());

            m_Logger.Info("身份证读卡 该股东在会议中人数 结束");
            return iResult;
        }

        /// <summary>
        /// 获得该股东在会议中出席数
        /// </summary>
        /// <param name="sMeetingId"></param>
        /// <param name="sHolderName"></param>
        /// <param name="sCertificateId"></param>
        /// <returns></returns>
        public int getSignHolderCnt(string sMeetingId, string sHolderName, string sCertificateId)
        {
            m_Logger.Info("身份证读卡 该股东在会议中出席数 开始");
            string strSql = "";

            // Counts only rows where both sign and attend_type are 1, which is the pair
            // updateSignTableByHolderInfo sets and insertSignTableByHolderInfo writes, so after
            // either call for this holder the row is included here. a_b_distinguish is not
            // filtered, so a holder signed under two a_b_distinguish values counts 2.
            strSql = "                             "
                   + "                        SELECT COUNT(iht.holder_name) AS holderCnt                     "
                   + "                          FROM implication_holder_table iht  "
                   + "                         WHERE iht.meeting_id = @meeting_id "
                   + "                           AND iht.holder_name = @holder_name   "
                   + "                           AND iht.certificate_id = @certificate_id   "
                   + "                           AND iht.sign = 1"
                   + "                           AND iht.attend_type = 1"
                   + "                    ";

            SQLiteParameter[] parameters = {
                                           new SQLiteParameter("@meeting_id",sMeetingId),
                                           new SQLiteParameter("@holder_name",sHolderName),
                                           new SQLiteParameter("@certificate_id",sCertificateId)
                                       };
            DataSet ds = DBService.Query(strSql, parameters);
            // Same single-row COUNT read as in getHolderCntAtMeeting; no match yields 0, not an
            // exception.
            int iResult = Convert.ToInt32(ds.Tables[0].Rows[0]["holderCnt"].ToString());

            m_Logger.Info("身份证读卡 该股东在会议中出席数 结束");
            return iResult;
        }

        /// <summary>
        /// 获得该股东在【股东名册合并表】中的记录
        /// </summary>
        /// <param name="sHolderName"></param>
        /// <param name="sCertificateId"></param>
        /// <param name="sMeetingId"></param>
        /// <returns></returns>
        public ObservableCollection<mergeHoldingInfoEntity> getHolderListByMeeting(string sMeetingId, string sHolderName, string sCertificateId)
        {
            m_Logger.Info("身份证读卡 取得该股东在合并股东表中的记录 开始");
            string strSql = "";
            // Returns one record per matching merged row. A holder with rows under several
            // a_b_distinguish values therefore yields several entities, and each carries the
            // a_b_distinguish that the update and insert use as a key.
            strSql = "                             "
                   + "                        SELECT mhit.meeting_id                     "
                   + "                              ,mhit.holder_name                    "
                   + "                              ,mhit.certificate_id                 "
                   + "                              ,mhit.a_b_distinguish                "
                   + "                              ,mhit.min_security_account           "
                   + "                              ,mhit.holding_cnt                   "
                   + "                              ,mhit.holding_cnt_ratio              "
                   + "                              ,mhit.current_address              "
                   + "                              ,mhit.telephone                     "
                   + "                              ,mhit.postal_code                  "
                   + "                          FROM merge_holding_info_table mhit  "
                   + "                         WHERE mhit.meeting_id = @meeting_id"
                   + "                           AND mhit.holder_name = @holder_name "
                   + "                           AND mhit.certificate_id = @certificate_id"
                   + "                    ";
            SQLiteParameter[] parameters = {
                                               new SQLiteParameter("@meeting_id",sMeetingId),
                                               new SQLiteParameter("@holder_name",sHolderName),
                                               new SQLiteParameter("@certificate_id",sCertificateId)
                                           };
            DataSet ds = DBService.Query(strSql, parameters);

            // When Utility.JudgeDs returns true the method returns null, not an empty collection,
            // and skips the end log line. Callers have to test for null before iterating.
            if (Utility.JudgeDs(ds))
            {
                return null;
            }
            m_Logger.Info("身份证读卡 取得该股东在合并股东表中的记录 结束");
            // Otherwise ModelHandler converts the DataSet rows into mergeHoldingInfoEntity
            // objects.
            return ModelHandler<mergeHoldingInfoEntity>.FillModel(ds);
        }

        /// <summary>
        /// 判断该干系股东在“干系股东表”中是否已经存在
        /// </summary>
        /// <param name="sMeetingId"></param>
        /// <param name="sHolderName"></param>
        /// <param name="sCertificateId"></param>
        /// <param name="iA_BFlg"></param>
        /// <returns></returns>
        public int getHolderCntBySignTable(string sMeetingId, string sHolderName, string sCertificateId, int iA_BFlg)
        {
            m_Logger.Info("身份证读卡 取得该股东在“干系股东表”中的记录个数 开始");
            string strSql = "";

            // Unlike getSignHolderCnt, this ignores sign and attend_type but adds a_b_distinguish.
            // It counts any row with exactly the four keys the update and insert use, so 0 means
            // the update would match nothing, and a value above 0 means an insert would add
            // another row with the same keys.
            strSql = "                             "
                   + "                        SELECT COUNT(iht.meeting_id) AS holderCnt             "
                   + "                          FROM implication_holder_table iht  "
                   + "                         WHERE iht.meeting_id = @meeting_id "
                   + "                           AND iht.holder_name = @holder_name   "
                   + "                           AND iht.certificate_id = @certificate_id      "
                   + "                           AND iht.a_b_distinguish = @a_b_distinguish"
                   + "                    ";
            SQLiteParameter[] parameters = {
                                               new SQLiteParameter("@meeting_id",sMeetingId),
                                               new SQLiteParameter("@holder_name",sHolderName),
                                               new SQLiteParameter("@certificate_id",sCertificateId),
                                               new SQLiteParameter("@a_b_distinguish",iA_BFlg)
                                           };
            // The single-row COUNT result is read below the same way as in the other counters.
            DataSet ds = DBService.Query(strSql, parameters);

            // 赋值
            int iResult = Convert.ToInt32(ds.Tables[0].Rows[0]["holderCnt"].ToString());

            m_Logger.Info("身份证读卡 取得该股东在“干系股东表”中的记录个数 结束");
            return iResult;
        }

        /// <summary>
        /// 更新干系股东表，根据合并股东表数据
        /// </summary>
        /// <param name="entity"></param>
        public void updateSignTableByHolderInfo(mergeHoldingInfoEntity entity)
        {
            // Marks existing implication_holder_table rows as signed: sign and attend_type both
            // become 1 and update_user is Context.username. update_time comes from SQLite's local
            // clock, where %f gives seconds with three decimal places, e.g. 08.123. attend_cnt,
            // holding_cnt and the other columns keep their stored values.
            m_Logger.Info("身份证读卡 更新干系股东表，根据合并股东表数据 开始");

            // SQL语句
            string strSql = "";

            //事务队列
            List<TransactionStruct> transactions = new List<TransactionStruct>();

            // 赋SQL值
            strSql = "                             "
                   + "                        UPDATE implication_holder_table"
                   + "                           SET sign = 1"
                   + "                              ,attend_type = 1"
                   + "                              ,update_user = @update_user   "
                   + "                              ,update_time = strftime('%Y-%m-%d %H:%M:%f','now','localtime') "
                   + "                         WHERE meeting_id = @meeting_id "
                   + "                           AND holder_name = @holder_name   "
                   + "                           AND certificate_id = @certificate_id   "
                   + "                           AND a_b_distinguish = @a_b_distinguish"
                   + "                    ";

            // The four WHERE values come from the entity. If no row has all four, the statement
            // affects zero rows, and nothing in this method checks the affected count.
            SQLiteParameter[] parameters2 = {
                                                new SQLiteParameter("@update_user",Context.username),
                                                new SQLiteParameter("@meeting_id",entity.meeting_id),
                                                new SQLiteParameter("@holder_name",entity.holder_name),
                                                new SQLiteParameter("@certificate_id",entity.certificate_id),
                                                new SQLiteParameter("@a_b_distinguish",entity.a_b_distinguish)
                                            };

            // The single statement goes to DBService.ExecuteSqlTran wrapped in a one-item
            // TransactionStruct list, the same path insertSignTableByHolderInfo uses.
            TransactionStruct excutePlanShell = new TransactionStruct(strSql, parameters2);
            transactions.Add(excutePlanShell);

            //************************事务执行Execute SqlTran*****************************
            DBService.ExecuteSqlTran(transactions);

            m_Logger.Info("身份证读卡 更新干系股东表，根据合并股东表数据 结束");
        }

        /// <summary>
        /// 添加一个干系股东表记录
        /// </summary>
        /// <param name="entity"></param>
        public void insertSignTableByHolderInfo(mergeHoldingInfoEntity entity)
        {
            // Adds a signed row built from a merged-holding entity without first checking for an
            // existing row. Calling it when getHolderCntBySignTable already returns more than 0
            // therefore adds a second row for the same four keys, unless the table itself refuses
            // it.
            m_Logger.Info("身份证读卡 插入干系股东表数据 开始");
            //事务队列
            List<TransactionStruct> transactions = new List<TransactionStruct>();

            // 赋值
            SQLiteParameter[] parameters = {
                                               new  SQLiteParameter("@holder_name",entity.holder_name),
                                               new  SQLiteParameter("@certificate_id",entity.certificate_id),
                                               new  SQLiteParameter("@meeting_id",entity.meeting_id),
                                               new  SQLiteParameter("@a_b_distinguish",entity.a_b_distinguish),
                                               new  SQLiteParameter("@if_collection_account",DbType.AnsiString),
                                               new  SQLiteParameter("@min_security_account",entity.min_security_account),
                                               new  SQLiteParameter("@holding_cnt",entity.holding_cnt),
                                               new  SQLiteParameter("@holding_cnt_ratio",entity.holding_cnt_ratio),
                                               new  SQLiteParameter("@attend_cnt",entity.holding_cnt),
                                               new  SQLiteParameter("@sign",1),
                                               new  SQLiteParameter("@pre_registration",DbType.AnsiString),
                                               new  SQLiteParameter("@attend_type",1),
                                               new  SQLiteParameter("@vote_id",null),
                                               new  SQLiteParameter("@current_address",entity.current_address),
                                               new  SQLiteParameter("@telephone",entity.telephone),
                                               new  SQLiteParameter("@postal_code",entity.postal_code),
                                               new  SQLiteParameter("@update_user",Context.username),
                                               new  SQLiteParameter("@create_user",Context.username)
                                           };

            // attend_cnt is filled from the entity's holding_cnt, so the whole holding counts as
            // attending: holding_cnt 12000 gives attend_cnt 12000. sign and attend_type are fixed
            // at 1, matching what the update writes. update_user and create_user are both
            // Context.username, and update_time and create_time both use the same strftime
            // expression, evaluated when the row is inserted.
            TransactionStruct excutePlanShell = new TransactionStruct(@"
                                    INSERT INTO implication_holder_table(
                                                 holder_name   
                                                ,certificate_id 
                                                ,meeting_id 
                                                ,a_b_distinguish
                                                ,if_collection_account
                                                ,min_security_account 
                                                ,holding_cnt
                                                ,holding_cnt_ratio
                                                ,attend_cnt
                                                ,sign
                                                ,pre_registration       
                                                ,attend_type
                                                ,vote_id
                                                ,current_address
                                                ,telephone
                                                ,postal_code       
                                                ,update_user
                                                ,update_time
                                                ,create_user
                                                ,create_time
                                        )VALUES(                              
                                                 @holder_name                
                                                ,@certificate_id 
                                                ,@meeting_id 
                                                ,@a_b_distinguish
                                                ,@if_collection_account
                                                ,@min_security_account 
                                                ,@holding_cnt
                                                ,@holding_cnt_ratio
                                                ,@attend_cnt
                                                ,@sign
                                                ,@pre_registration
                                                ,@attend_type
                                                ,@vote_id
                                                ,@current_address
                                                ,@telephone
                                                ,@postal_code     
                                                ,@update_user
                                                ,strftime('%Y-%m-%d %H:%M:%f','now','localtime')    
                                                ,@create_user
                                                ,strftime('%Y-%m-%d %H:%M:%f','now','localtime'))
                                ", parameters);

            // Like the update, the insert runs as a one-statement list through
            // DBService.ExecuteSqlTran.
            transactions.Add(excutePlanShell);

            //************************事务执行Execute SqlTran*****************************
            DBService.ExecuteSqlTran(transactions);

            m_Logger.Info("身份证读卡 插入干系股东表数据 结束");
        }

        /// <summary>
        /// 根据股东信息取得信用明细记录数
        /// </summary>
        /// <param name="sMeetingId"></param>
        /// <param name="sHolderName"></param>
        /// <param name="sCertificateId"></param>
        /// <returns></returns>
        public int getCreditDetailCntByHolderInfo(string sMeetingId, string sHolderName, string sCertificateId)
        {
            m_Logger.Info("身份证读卡 根据股东信息取得信用数据 开始");
            string strSql = "";

            // The holder name is compared with credit_account_name; credit_detail_table has no
            // holder_name column in this query. The count is aliased personCnt rather than
            // holderCnt, so the read below must use that name.
            strSql = "                             "
                   + "                        SELECT COUNT(cdt.certificate_id) AS personCnt"
                   + "                          FROM credit_detail_table cdt  "
                   + "                         WHERE cdt.meeting_id = @meeting_id"
                   + "                           AND cdt.credit_account_name = @credit_account_name   "
                   + "                           AND cdt.certificate_id = @certificate_id"
                   + "                    ";
            SQLiteParameter[] parameters = {
                                               new SQLiteParameter("@meeting_id",sMeetingId),
                                               new SQLiteParameter("@credit_account_name",sHolderName),
                                               new SQLiteParameter("@certificate_id",sCertificateId)
                                           };
            DataSet ds = DBService.Query(strSql, parameters);
            // int.Parse reads the one COUNT row; a holder with no credit detail rows for the
            // meeting gives 0.
            int iRet = int.Parse(ds.Tables[0].Rows[0]["personCnt"].ToString());
            m_Logger.Info("身份证读卡 根据股东信息取得信用数据 结束");
            return iRet;
        }
    }
}
