/*
 * Supports removing a holder who signed in: one method reads the holder's sign column, and the
 * other deletes that holder's live data and the meeting's network voting data in one
 * ExecuteSqlTran call. The two methods share only the logger, so a caller that needs the status
 * has to read it before deleting, because the delete removes the row it comes from.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using log4net;
using VOCore.Services;
using SolnoLor.Business.Common;
using SolnoLor.Business.Entity.SingleTable;
using SolnoLor.Business.Services;

namespace SolnoLor.Business.DAO.Common
{
    public class DelAttendHolderDAO
    {
        // Option框架ログ出力クラス宣言用
        public readonly log4net.ILog m_Logger = LogManager.GetLogger(typeof(BusinessModule));
        
        /// <summary>
        /// 取得删除股东签到和表决票状态
        /// </summary>
        public implicationHolderEntity getHolderStatus(
            string sMeetingId
            , string sHolderName
            , string sCertificateId
            , string sA_B_Distinguish
        )
        {
            // Selects only the sign column for the holder keyed by meeting, name, certificate and
            // A/B flag, so the returned entity carries nothing else from this query.
            m_Logger.Info("取得删除股东签到和表决票状态 开始");

            SQLiteParameter[] paramArr;
            string sql = "";

            sql = @"    
                        SELECT iht.sign
                          FROM implication_holder_table iht  
                         WHERE iht.meeting_id = @meeting_id 
                           AND iht.holder_name = @holder_name   
                           AND iht.certificate_id = @certificate_id   
                           AND iht.a_b_distinguish = @a_b_distinguish
                    ";

            paramArr = new SQLiteParameter[] 
                    { 
                        new SQLiteParameter("@meeting_id", sMeetingId),
                        new SQLiteParameter("@holder_name", sHolderName),
                        new SQLiteParameter("@certificate_id", sCertificateId),
                        new SQLiteParameter("@a_b_distinguish", sA_B_Distinguish)
                    };

            DataSet ds = VOCore.Services.DBService.Query(sql, paramArr);

            // 取得数据为空
            if (Utility.JudgeDs(ds))
            {

                // Null signals that no sign-in row matched, so callers must test for it before
                // reading sign.
                return null;
            }

            // If the key matches more than one row, only the first row is turned into the entity.
            DataRow row = ds.Tables[0].Rows[0];

            m_Logger.Info("取得删除股东签到和表决票状态 结束");

            return ModelHandler<implicationHolderEntity>.FillModel(row);
        }


        /// <summary>
        /// 删除指定股东信息 对应signType:3
        /// </summary>
        public void delAttendLiveHolderInfoAndNetDatas(
            string sHolder_name
            , string sCertificate_id
            , string sA_b_distinguish
            , string sMeeting_id
        )
        {
            // The statements are only collected here, then handed to ExecuteSqlTran in one call,
            // in the order they were added to transList.
            m_Logger.Info("共通删除 开始");

            TransactionStruct trans;
            List<TransactionStruct> transList = new List<TransactionStruct>();

            // One parameter array serves every statement; the last five statements reference only
            // @meeting_id out of the four names.
            SQLiteParameter[] paramArr = new SQLiteParameter[]{
                        
                        new SQLiteParameter("@holder_name", sHolder_name),
                        new SQLiteParameter("@certificate_id", sCertificate_id),
                        new SQLiteParameter("@a_b_distinguish", sA_b_distinguish),
                        new SQLiteParameter("@meeting_id", sMeeting_id)
                    };

            /************ 实际投票表里的删除 ********/
            // 服务器代理人投票表里的删除 记录集id:1
            trans = new TransactionStruct(
                                    @"  
                        delete from holder_vote_detail_table
                              where holder_name = @holder_name 
                                and certificate_id = @certificate_id
                                and a_b_distinguish = @a_b_distinguish
                                and meeting_id = @meeting_id
                    ", paramArr
                    );

            // This delete and the next two use the full four-part holder key, so they remove only
            // this holder's live vote details, proxy rows and sign-in row.
            transList.Add(trans);
            /************ 统计用表里的删除 ********/

            // 手动代理授权人投票表里的删除 记录集id:3
            trans = new TransactionStruct(
                                    @"  
                        delete from mandatary_info_table
                              where holder_name = @holder_name 
                                and certificate_id = @certificate_id
                                and a_b_distinguish = @a_b_distinguish
                                and meeting_id = @meeting_id 
                    ", paramArr
                    );

            transList.Add(trans);

            // 签到信息表里的删除 记录集id:4
            trans = new TransactionStruct(
                                    @"  
                        delete from implication_holder_table
                              where holder_name = @holder_name 
                                and certificate_id = @certificate_id
                                and a_b_distinguish = @a_b_distinguish
                                and meeting_id = @meeting_id
                    ", paramArr
                    );

            transList.Add(trans);


            // 会前互斥里的删除
            trans = new TransactionStruct(@"
                        DELETE FROM motion_net_count_detail_table
                         WHERE meeting_id = @meeting_id
                    ", paramArr);
            // This statement and the four after it filter on meeting_id alone, so they clear the
            // rows of every holder in the meeting from these network tables, not just the rows of
            // the holder being removed.
            transList.Add(trans);

            // 会前互斥里的删除
            trans = new TransactionStruct(@"
                        DELETE FROM network_vote_info_table
                         WHERE meeting_id = @meeting_id
                    ", paramArr);
            transList.Add(trans);

            // 会前互斥里的删除
            trans = new TransactionStruct(@"
                        DELETE FROM net_vote_detail_table
                         WHERE meeting_id = @meeting_id
                    ", paramArr);
            transList.Add(trans);

            // 会前互斥里的删除
            trans = new TransactionStruct(@"
                        DELETE FROM live_net_conflict_manage_table
                         WHERE meeting_id = @meeting_id
                    ", paramArr);
            transList.Add(trans);

            // 会前互斥里的删除
            trans = new TransactionStruct(@"
                        DELETE FROM network_voters_table
                         WHERE meeting_id = @meeting_id
                    ", paramArr);
            transList.Add(trans);

            // 执行
            VOCore.Services.DBService.ExecuteSqlTran(transList);

            // This line runs only when ExecuteSqlTran returns without throwing, so it marks a
            // finished batch.
            m_Logger.Info("共通删除 结束");
        }
    }
}
