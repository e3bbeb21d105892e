/*
 * Reads and saves the full network vote breakdown of one motion in a meeting: agree, oppose,
 * waiver and not-vote counts for each of the a, b, net_min_holder and all groups, sixteen counts
 * in all. getVoteNetInfo joins motion_info_table to motion_net_count_detail_table to return the
 * motion's number, name and type with those sixteen counts. setVoteNetInfo asks getmotionNetCount
 * whether a detail row already exists, then inserts or updates that row inside a DBService
 * transaction. It returns 1 on success, or 0 after a rollback. getHoldingInfo reads the meeting's
 * a and b totals from holding_total_info_table. The detail table is shared with
 * VoteTotalNetAccumulativeDAO, which writes only the agree counts of the same rows.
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
    class VoteTotalNetInputDAO
    {
        /// <summary>
        /// 表示议案累计投票数目的数据
        /// </summary>
        /// <param name="meetingId">会议id</param>
        /// <param name="motionId">议案id</param>
        /// <returns>议案累计投票数目的数据</returns>
        public VoteTotalNetInputEntity getVoteNetInfo(string meetingId, string motionId)
        {
 
            
            // Both ids are bound as named parameters rather than placed into the SQL text.
            SQLiteParameter[] param ={
                                     new SQLiteParameter("@meeting_id", meetingId),
                                     new SQLiteParameter("@motion_id", motionId)
                                 };

            // The left table is motion_info_table, but both filters are on the detail table. A row
            // comes back only when the motion row and its detail row both exist for this meeting
            // and motion.
            DataSet ds = DBService.Query(@"
                                      SELECT						
                                             mot.motion_no				
                                            ,mot.motion_name
                                            ,mot.motion_type		
                                            ,net.a_net_agree_cnt
                                            ,net.a_net_oppose_cnt		
                                            ,net.a_net_waiver_cnt	    
                                            ,net.a_net_not_vote_cnt
                                            ,net.b_net_agree_cnt
                                            ,net.b_net_oppose_cnt
                                            ,net.b_net_waiver_cnt
                                            ,net.b_net_not_vote_cnt
                                            ,net.net_min_holder_agree_cnt
                                            ,net.net_min_holder_oppose_cnt
                                            ,net.net_min_holder_waiver_cnt
                                            ,net.net_min_holder_not_vote_cnt
                                            ,net.all_net_agree_cnt
                                            ,net.all_net_oppose_cnt
                                            ,net.all_net_waiver_cnt
                                            ,net.all_net_not_vote_cnt
                                       FROM						
                                            motion_info_table mot
                                  LEFT JOIN
                                            motion_net_count_detail_table net
                                         ON 
                                            mot.meeting_id = net.meeting_id
                                        AND
                                            mot.motion_id = net.motion_id
                                      WHERE
                                            net.meeting_id = @meeting_id
                                        AND
                                            net.motion_id = @motion_id", param);

            // Null reaches the caller when Utility.JudgeDs returns true for the result.
            if (Utility.JudgeDs(ds)) return null;


            // The whole result is mapped into entities and only the first is returned. A second
            // row with the same meeting and motion would be ignored.
            return ModelHandler<VoteTotalNetInputEntity>.FillModel(ds).ElementAt(0);

        }

        /// <summary>
        /// 针对累计投票数的记录
        /// </summary>
        /// <param name="voteInput">对放大镜进行操作的数据</param>
        /// <param name="param">对放大镜弹出框进行的操作记录</param>
        /// <returns>int值，成功或者失败</returns>
        public int setVoteNetInfo(VoteTotalNetInputEntity voteInput, MTGProgressNetworkVoteParamDTO param)
        {

     
            // This lookup happens before beginTrans and outside the try block, and its result
            // alone decides between insert and update. An exception from it propagates to the
            // caller instead of producing 0.
            VoteTotalNetInputEntity motionNetCount = getmotionNetCount(param.meeting_id, param.motion_id);

            try
            {
                // The transaction opened here is either committed or rolled back further down.
                // Nothing between here and the commit is kept if any step throws.
                DBService.beginTrans();
                
                // Only one statement is queued, but excuteTransNoCommit takes a list of
                // TransactionStruct entries, so it is wrapped in one.
                List<TransactionStruct> tsList = new List<TransactionStruct>();

                // Twenty parameters: the two ids, the sixteen counts taken from voteInput, and
                // update_user and create_user both set to Context.username. The same array serves
                // the insert and the update. The update has no @create_user placeholder, so the
                // creator recorded at insert time stays as it is.
                SQLiteParameter[] param1 ={
                                     new SQLiteParameter("@meeting_id", param.meeting_id),
                                     new SQLiteParameter("@motion_id", param.motion_id),
                                      
                                     new SQLiteParameter("@a_net_agree_cnt", voteInput.a_net_agree_cnt),
                                     new SQLiteParameter("@a_net_oppose_cnt", voteInput.a_net_oppose_cnt),
                                     new SQLiteParameter("@a_net_waiver_cnt", voteInput.a_net_waiver_cnt),
                                     new SQLiteParameter("@a_net_not_vote_cnt", voteInput.a_net_not_vote_cnt),
                                     new SQLiteParameter("@b_net_agree_cnt",voteInput.b_net_agree_cnt),
                                     new SQLiteParameter("@b_net_oppose_cnt",voteInput.b_net_oppose_cnt),
                                     new SQLiteParameter("@b_net_waiver_cnt",voteInput.b_net_waiver_cnt),
                                     new SQLiteParameter("@b_net_not_vote_cnt",voteInput.b_net_not_vote_cnt),
                                     new SQLiteParameter("@net_min_holder_agree_cnt",voteInput.net_min_holder_agree_cnt),
                                     new SQLiteParameter("@net_min_holder_oppose_cnt",voteInput.net_min_holder_oppose_cnt),
                                     new SQLiteParameter("@net_min_holder_waiver_cnt",voteInput.net_min_holder_waiver_cnt),
                                     new SQLiteParameter("@net_min_holder_not_vote_cnt",voteInput.net_min_holder_not_vote_cnt),
                                     new SQLiteParameter("@all_net_agree_cnt", voteInput.all_net_agree_cnt),
                                     new SQLiteParameter("@all_net_oppose_cnt", voteInput.all_net_oppose_cnt),
                                     new SQLiteParameter("@all_net_waiver_cnt", voteInput.all_net_waiver_cnt),
                                     new SQLiteParameter("@all_net_not_vote_cnt", voteInput.all_net_not_vote_cnt),
                                     new SQLiteParameter("@update_user",Context.username),
                                    
                                     new SQLiteParameter("@create_user",Context.username)
                                     
                                 };


                // Writes all sixteen counts along with the ids and both user columns. The column
                // list and the values list must stay in the same order, because each column takes
                // the value in the matching position.
                string insSql = @"insert into 
                              motion_net_count_detail_table 
                                                        (meeting_id
                                                            ,motion_id
                                                            ,a_net_agree_cnt
                                                            ,a_net_oppose_cnt
                                                            ,a_net_waiver_cnt
                                                            ,a_net_not_vote_cnt
                                                            ,b_net_agree_cnt
                                                            ,b_net_oppose_cnt
                                                            ,b_net_waiver_cnt
                                                            ,b_net_not_vote_cnt
                                                            ,net_min_holder_agree_cnt
                                                            ,net_min_holder_oppose_cnt
                                                            ,net_min_holder_waiver_cnt
                                                            ,net_min_holder_not_vote_cnt
                                                            ,all_net_agree_cnt
                                                            ,all_net_oppose_cnt
                                                            ,all_net_waiver_cnt
                                                            ,all_net_not_vote_cnt
                                                            ,update_user  
                                                            ,create_user)
                                                         values
                                                         (@meeting_id
                                                            ,@motion_id
                                                            ,@a_net_agree_cnt
                                                            ,@a_net_oppose_cnt
                                                            ,@a_net_waiver_cnt
                                                            ,@a_net_not_vote_cnt
                                                            ,@b_net_agree_cnt
                                                            ,@b_net_oppose_cnt
                                                            ,@b_net_waiver_cnt
                                                            ,@b_net_not_vote_cnt
                                                            ,@net_min_holder_agree_cnt
                                                            ,@net_min_holder_oppose_cnt
                                                            ,@net_min_holder_waiver_cnt
                                                            ,@net_min_holder_not_vote_cnt
                                                            ,@all_net_agree_cnt
                                                            ,@all_net_oppose_cnt
                                                            ,@all_net_waiver_cnt
                                                            ,@all_net_not_vote_cnt
                                                            ,@update_user  
                                                            ,@create_user)";

                // Overwrites all sixteen counts and update_user for the existing row. This also
                // replaces any agree counts previously saved by VoteTotalNetAccumulativeDAO for
                // the same meeting and motion.
                string upSql = @"UPDATE 
                                                        motion_net_count_detail_table 
                                                    SET
                                                        a_net_agree_cnt = @a_net_agree_cnt
                                                        ,a_net_oppose_cnt = @a_net_oppose_cnt
                                                        ,a_net_waiver_cnt = @a_net_waiver_cnt
                                                        ,a_net_not_vote_cnt = @a_net_not_vote_cnt
                                                        ,b_net_agree_cnt = @b_net_agree_cnt
                                                        ,b_net_oppose_cnt = @b_net_oppose_cnt
                                                        ,b_net_waiver_cnt = @b_net_waiver_cnt
                                                        ,b_net_not_vote_cnt = @b_net_not_vote_cnt
                                                        ,net_min_holder_agree_cnt = @net_min_holder_agree_cnt
                                                        ,net_min_holder_oppose_cnt = @net_min_holder_oppose_cnt
                                                        ,net_min_holder_waiver_cnt = @net_min_holder_waiver_cnt
                                                        ,net_min_holder_not_vote_cnt = @net_min_holder_not_vote_cnt
                                                        ,all_net_agree_cnt = @all_net_agree_cnt
                                                        ,all_net_oppose_cnt = @all_net_oppose_cnt
                                                        ,all_net_waiver_cnt = @all_net_waiver_cnt
                                                        ,all_net_not_vote_cnt = @all_net_not_vote_cnt
                                                        ,update_user = @update_user
                                                    WHERE
                                                        meeting_id = @meeting_id
                                                    AND
                                                        motion_id = @motion_id";
                // A null lookup result selects the insert; any non-null result selects the update.
                // Example: the first save for a motion creates its detail row, and each later save
                // for the same meeting and motion rewrites it.
                if (motionNetCount == null )
                {
                    tsList.Add(new TransactionStruct(insSql,param1));
                }
                else
                {
                    tsList.Add(new TransactionStruct(upSql, param1));
                }

                // The statement runs without committing, and commitTrans then makes it permanent.
                // 1 is returned only after both steps finish without throwing.
                DBService.excuteTransNoCommit(tsList);
                DBService.commitTrans();
                return 1; //0 fail/1 success
            }
            catch
            {
                // Any exception after beginTrans, whether from the statement or the commit, is
                // absorbed here. The pending change is rolled back, and the caller sees 0 with no
                // error detail.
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
        public VoteTotalNetInputEntity getmotionNetCount(string meetingId, string motionId)
        {

            string sql = "";
            // Only motion_id is selected because the caller needs to know whether the row exists,
            // not its counts. The returned entity therefore holds no vote numbers and should not
            // be used as a source of them.
            sql = @"   SELECT								
		                        motion_id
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

            // Just the first row is mapped; if more than one row exists for the pair, the others
            // are ignored.
            DataRow r = ds.Tables[0].Rows[0];

            return ModelHandler<VoteTotalNetInputEntity>.FillModel(r);
        }

        /// <summary>
        /// Returns the a and b total counts stored for the meeting in holding_total_info_table,
        /// reading only the first row. Returns null when Utility.JudgeDs returns true for the
        /// result.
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


            // The meeting id is the only filter, since holding_total_info_table is queried per
            // meeting with no motion id.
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
