/*
 * Reads and saves the network agree tallies of one motion in a meeting, using SQLite through
 * DBService. getVoteNetInfo joins motion_info_table with motion_net_count_detail_table to return
 * the motion's number, name and type with four agree counts. setVoteNetInfo first calls
 * getmotionNetCount to see whether a detail row exists for the meeting and motion. It then runs
 * either an INSERT or an UPDATE inside a transaction and reports 1 or 0. getHoldingInfo separately
 * reads the meeting's a and b totals from holding_total_info_table, and each of the three readers
 * returns null when Utility.JudgeDs returns true for its result.
 */
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SQLite;
using SolnoLor.Business.Entity.Dialogs;
using SolnoLor.Business.DTO.Dialogs;
using SolnoLor.Business.Entity.SingleTable;
using SolnoLor.Business.Common;
using SolnoLor.Business.Services;
using VOCore.Services;
using SolnoLor.Business.DTO.MTGProgress;

namespace SolnoLor.Business.DAO.Dialogs
{
    /// <summary>
    /// 画面：累计投票的数据库操作
    /// </summary>
    class VoteTotalNetAccumulativeDAO
    {
        /// <summary>
        /// 表示议案累计投票数目的数据
        /// </summary>
        /// <param name="meetingId">会议id</param>
        /// <param name="motionId">议案id</param>
        /// <returns>议案累计投票数目的数据</returns>
        public VoteTotalNetAccumulativeEntity getVoteNetInfo(string meetingId, string motionId)
        {
 
            
            // Both ids are bound as named parameters, so their text is not spliced into the SQL.
            SQLiteParameter[] param ={
                                     new SQLiteParameter("@meeting_id", meetingId),
                                     new SQLiteParameter("@motion_id", motionId)
                                 };

            // The meeting filter is on the motion table but the motion filter is on the detail
            // table. A motion with no saved detail row therefore returns no row at all, rather
            // than a row with empty counts.
            DataSet ds = DBService.Query(@"
                                      SELECT						
                                             mot.motion_no				
                                            ,mot.motion_name
                                            ,mot.motion_type		
                                            ,net.a_net_agree_cnt
                                            ,net.b_net_agree_cnt
                                            ,net.net_min_holder_agree_cnt
                                            ,net.all_net_agree_cnt
                                       FROM						
                                            motion_info_table mot
                                  LEFT JOIN
                                            motion_net_count_detail_table net
                                         ON 
                                            mot.meeting_id = net.meeting_id
                                        AND
                                            mot.motion_id = net.motion_id
                                      WHERE
                                            mot.meeting_id = @meeting_id
                                        AND
                                            net.motion_id = @motion_id", param);

            // When Utility.JudgeDs returns true for the result, the caller gets null instead of an
            // entity.
            if (Utility.JudgeDs(ds)) return null;


            // FillModel maps the whole DataSet into a sequence of entities and only the first one
            // is returned. If the join yields several rows, the rest are dropped.
            return ModelHandler<VoteTotalNetAccumulativeEntity>.FillModel(ds).ElementAt(0);

        }

        /// <summary>
        /// 针对累计投票数的记录
        /// </summary>
        /// <param name="voteInputDTO">对放大镜进行操作的数据</param>
        /// <param name="param">对放大镜弹出框进行的操作记录</param>
        /// <returns>int值，成功或者失败</returns>
        public int setVoteNetInfo(VoteTotalNetAccumulativeEntity voteInputDTO ,MTGProgressNetworkVoteParamDTO param)
        {

     
            // The existence check runs before the transaction starts and outside the try block. An
            // exception thrown here reaches the caller instead of turning into a 0 result.
            VoteTotalNetAccumulativeDTO motionNetCount = getmotionNetCount(param.meeting_id, param.motion_id);

            try
            {
                // Everything from here to commitTrans runs in one transaction. Any exception up to
                // and including the commit lands in the catch, which rolls it back.
                DBService.beginTrans();
                
                List<TransactionStruct> tsList = new List<TransactionStruct>();

                // One parameter array serves whichever statement is chosen below. The update never
                // refers to @create_user, so on that path create_user keeps the value written when
                // the row was inserted.
                SQLiteParameter[] param1 ={
                                     new SQLiteParameter("@meeting_id", param.meeting_id),
                                     new SQLiteParameter("@motion_id", param.motion_id),
                                      
                                     new SQLiteParameter("@a_net_agree_cnt", voteInputDTO.a_net_agree_cnt),
                                     
                                     new SQLiteParameter("@b_net_agree_cnt",voteInputDTO.b_net_agree_cnt),
                     
                                     new SQLiteParameter("@net_min_holder_agree_cnt",voteInputDTO.net_min_holder_agree_cnt),
        
                                     new SQLiteParameter("@all_net_agree_cnt", voteInputDTO.all_net_agree_cnt),
                                         
                                     new SQLiteParameter("@update_user",Context.username),
                                    
                                     new SQLiteParameter("@create_user",Context.username)
                                     
                                 };


                // Only the four agree counts are written here. The oppose, waiver and not-vote
                // columns of motion_net_count_detail_table, which VoteTotalNetInputDAO also reads
                // and writes, are given no values by this insert.
                string insSql = @"insert into 
                              motion_net_count_detail_table 
                                                        (meeting_id
                                                            ,motion_id
                                                            ,a_net_agree_cnt
                                                            ,b_net_agree_cnt
                                                            ,net_min_holder_agree_cnt
                                                            ,all_net_agree_cnt
                                                            ,update_user  
                                                            ,create_user)
                                                         values
                                                         (@meeting_id
                                                            ,@motion_id
                                                            ,@a_net_agree_cnt
                                                            ,@b_net_agree_cnt
                                                            ,@net_min_holder_agree_cnt
                                                            ,@all_net_agree_cnt
                                                            ,@update_user  
                                                            ,@create_user)";

                // The update overwrites just the four agree counts and update_user, leaving every
                // other column of the row as it was.
                string upSql = @"UPDATE 
                                                        motion_net_count_detail_table 
                                                    SET
                                                        a_net_agree_cnt = @a_net_agree_cnt
                                                        ,b_net_agree_cnt = @b_net_agree_cnt
                                                        ,net_min_holder_agree_cnt = @net_min_holder_agree_cnt
                                                        ,all_net_agree_cnt = @all_net_agree_cnt
                                                        ,update_user = @update_user
                                                    WHERE
                                                        meeting_id = @meeting_id
                                                    AND
                                                        motion_id = @motion_id";
                // A null from getmotionNetCount means no row was found for this meeting and
                // motion, so the row is inserted; otherwise the existing row is updated. Example:
                // the first save for motion M in meeting G inserts, and a second save for the same
                // pair updates.
                if (motionNetCount == null )
                {
                    tsList.Add(new TransactionStruct(insSql,param1));
                }
                else
                {
                    tsList.Add(new TransactionStruct(upSql, param1));
                }

                // The queued statement is executed without committing, and commitTrans then makes
                // it permanent. The return of 1 is reached only if both succeed.
                DBService.excuteTransNoCommit(tsList);
                DBService.commitTrans();
                return 1; //0 fail/1 success
            }
            catch
            {
                // Any failure after beginTrans undoes the pending statement, and the caller
                // receives 0 rather than the exception.
                DBService.rollbackTrans();
                return 0;//트랜잭션 실패
            }
        }

        /// <summary>
        /// 累计投票的数据
        /// </summary>
        /// <param name="meetingId">会议id</param>
        /// <param name="motionId">议案id</param>
        /// <returns>累计投票的数据</returns>
        public VoteTotalNetAccumulativeDTO getmotionNetCount(string meetingId, string motionId)
        {

            string sql = "";
            // Only meeting_id is selected because the result serves as an existence check for the
            // meeting and motion pair. The returned model carries no counts.
            sql = @"   SELECT								
		                         meeting_id				
                        FROM 								
		                        motion_net_count_detail_table						
                        WHERE 								
		                        meeting_id = @meeting_id
                        AND
                                motion_id = @motion_id";


            SQLiteParameter[] param ={
                                     new SQLiteParameter("@meeting_id", meetingId),new SQLiteParameter("@motion_id",motionId)
                                 };

            DataSet ds = DBService.Query(sql, param);

            // A null here is what makes setVoteNetInfo choose the insert statement.
            if (Utility.JudgeDs(ds)) return null;

            // Only the first matching row is mapped.
            DataRow r = ds.Tables[0].Rows[0];

            return ModelHandler<VoteTotalNetAccumulativeDTO>.FillModel(r);
        }

        /// <summary>
        /// Reads the a and b total counts recorded for a meeting in holding_total_info_table, using
        /// only the first row. Returns null when Utility.JudgeDs returns true for the result.
        /// </summary>
        public holdingTotalInfoEntity getHoldingInfo(string meetingId)
        {
            string sql = "";
            sql = @"   SELECT								
		                        a_total_cnt
                                ,b_total_cnt
                        FROM 								
		                        holding_total_info_table						
                        WHERE 								
		                        meeting_id = @meeting_id";


            SQLiteParameter[] param ={
                                     new SQLiteParameter("@meeting_id", meetingId) 
                                 };


            DataSet ds = DBService.Query(sql, param);

            if (Utility.JudgeDs(ds)) return null;


            DataRow r = ds.Tables[0].Rows[0];

            return ModelHandler<holdingTotalInfoEntity>.FillModel(r);

        }


    }
}
