/*
 * Reads and writes the network-vote records of a shareholder meeting in a SQLite database through
 * DBService. Three tables are involved: a per-meeting summary row in network_vote_info_table,
 * per-motion network counts in motion_net_count_detail_table, and A/B share totals in
 * holding_total_info_table. The DataSet-based reads run a parameterized query, return null when
 * Utility.JudgeDs rejects the DataSet, and map rows with ModelHandler<T>.FillModel, keeping only
 * the first row when one entity is expected. Writes wrap a single statement in a TransactionStruct
 * list and pass it to DBService.ExecuteSqlTran. Some methods take the meeting ID as an argument
 * while others read the shared Context.currentMeetingID, and Context.username stamps the audit
 * columns, so Context must be set before those methods run.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using SolnoLor.Business.Common;
using System.Data;
using System.Data.SQLite;
using VOCore.Services;
using SolnoLor.Business.Services;
using SolnoLor.Business.Entity.SingleTable;
using SolnoLor.Business.Entity.MTGProgress;
using SolnoLor.Business.DTO.MTGProgress;
using SolnoLor.Business.Entity.Dialogs;

namespace SolnoLor.Business.DAO.MTGProgress
{
    /// <summary>
    /// Holds no fields, so every call goes straight to the database and two instances behave the
    /// same; with no access modifier the class is internal to its assembly.
    /// </summary>
    class MTGProgressNetworkVoteDAO
    {
        /// <summary>
        /// 查询网络投票数据
        /// </summary>
        /// <param name="id">会议ID</param>
        public networkVoteInfoEntity getNetworkVoteInfo(string id)
        {
            // The meeting ID is bound by name to @meeting_id, so it is matched as a value and
            // never becomes part of the SQL text; a null or unknown ID simply matches no row.
            SQLiteParameter[] parameters =
               {
                   new SQLiteParameter("@meeting_id", id)
                  
               };

            // Selects eighteen summary columns: shares, holder count and ratio for A shares, B
            // shares and the total, first for all network voters and then for the min_holder
            // group.
            string strSql = @"SELECT a_network_vote_shares_cnt 
                                                          ,a_network_vote_holder_cnt
                                                          ,a_network_vote_ratio
                                                          ,b_network_vote_shares_cnt 
                                                          ,b_network_vote_holder_cnt
                                                          ,b_network_vote_ratio
                                                          ,network_vote_shares_cnt
                                                          ,network_vote_holder_cnt
                                                          ,network_vote_ratio
                                                          ,a_min_holder_vote_shares_cnt
                                                          ,a_min_holder_vote_holder_cnt
                                                          ,a_min_holder_vote_ratio
                                                          ,b_min_holder_vote_shares_cnt
                                                          ,b_min_holder_vote_holder_cnt
                                                          ,b_min_holder_vote_ratio
                                                          ,min_holder_vote_shares_cnt
                                                          ,min_holder_vote_holder_cnt
                                                          ,min_holder_vote_ratio
                                                     FROM network_vote_info_table
                                                    WHERE meeting_id = @meeting_id";

            // DBService.Query runs the parameterized SELECT and hands back a DataSet, which
            // JudgeDs checks and FillModel turns into entities.
            DataSet ds = DBService.Query(strSql, parameters);

            // When Utility.JudgeDs(ds) is true the caller gets null instead of an entity, so every
            // caller has to check for null before touching the fields.
            if (Utility.JudgeDs(ds)) { return null; }

            // Only the first row is returned; further rows with the same meeting_id are dropped,
            // and because the query has no ORDER BY, SQLite does not promise which row comes
            // first.
            return ModelHandler<networkVoteInfoEntity>.FillModel(ds).ElementAt(0);
        }


        /// <summary>
        /// 删除网络投票概要情报
        /// </summary>
        /// <param name="id">会议ID</param>
        public void deleteNetworkVoteInfoTable(string id)
        {
            // The lone DELETE still goes into a one-item TransactionStruct list because
            // DBService.ExecuteSqlTran takes a list of statements rather than a single one.
            List<TransactionStruct> transactionList = new List<TransactionStruct>();

            // The name must match @meeting_id in the DELETE text below, since SQLite binds
            // parameters by name and an unmatched placeholder is left without a value.
            SQLiteParameter[] parameters =
               {
                   new SQLiteParameter("@meeting_id", id)
                  
               };
            //DELETE
            string sql = "DELETE FROM network_vote_info_table WHERE meeting_id = @meeting_id";
            // Removes every summary row that has this meeting_id, not just one; when the meeting
            // has no row the DELETE affects zero rows and is not an error.
            transactionList.Add(new TransactionStruct(sql, parameters));

            DBService.ExecuteSqlTran(transactionList);
        }

       /// <summary>
        /// 将网络投票概要情报数据添加到数据表
        /// </summary>
        /// <param name="id">会议ID</param>
        /// <param name="voteTotalNet">投票总数信息实体</param>
        public void insertNetworkVoteInfoTable(string id,networkVoteInfoEntity voteTotalNet)
        {
            // Adds a new summary row without removing any existing one, so calling
            // deleteNetworkVoteInfoTable first keeps the meeting at one row unless the table's own
            // constraints reject the duplicate.
            List<TransactionStruct> transactionList = new List<TransactionStruct>();
            // Each property of voteTotalNet is bound as it stands; the ratios are stored exactly
            // as passed and are not recomputed from the share counts here. voteTotalNet must not
            // be null, because every property is read while building the array. Both audit users
            // come from Context.username, so they are identical on insert.
            SQLiteParameter[] parameters =
              {

                   new SQLiteParameter("@meeting_id", id),                                   // 会议ID
                   new SQLiteParameter("@a_network_vote_shares_cnt",                        // A股 实际参加股数合计
                       voteTotalNet.a_network_vote_shares_cnt),
                   new SQLiteParameter("@a_network_vote_holder_cnt",                        // A股 实际参加人数合计
                       voteTotalNet.a_network_vote_holder_cnt),
                   new SQLiteParameter("@a_network_vote_ratio",                             // A股 持股比例
                       voteTotalNet.a_network_vote_ratio),
                   new SQLiteParameter("@b_network_vote_shares_cnt",                        // B股 实际参加股数合计
                       voteTotalNet.b_network_vote_shares_cnt),
                   new SQLiteParameter("@b_network_vote_holder_cnt",                        // B股 实际参加人数合计
                       voteTotalNet.b_network_vote_holder_cnt),
                   new SQLiteParameter("@b_network_vote_ratio",                             // B股 持股比例
                       voteTotalNet.b_network_vote_ratio), 
                   new SQLiteParameter("@network_vote_shares_cnt",                        // 总 实际参加股数合计
                       voteTotalNet.network_vote_shares_cnt),
                   new SQLiteParameter("@network_vote_holder_cnt",                        // 总 实际参加人数合计
                       voteTotalNet.network_vote_holder_cnt),
                   new SQLiteParameter("@network_vote_ratio",                             //  持股比例
                       voteTotalNet.network_vote_ratio),
                   new SQLiteParameter("@a_min_holder_vote_shares_cnt",                     // A股 中小股东参加股数合计
                       voteTotalNet.a_min_holder_vote_shares_cnt),
                   new SQLiteParameter("@a_min_holder_vote_holder_cnt",                     // A股 中小股东参加人数合计
                       voteTotalNet.a_min_holder_vote_holder_cnt),
                   new SQLiteParameter("@a_min_holder_vote_ratio",                          // A股 持股比例
                       voteTotalNet.a_min_holder_vote_ratio),
                   new SQLiteParameter("@b_min_holder_vote_shares_cnt",                     // B股 中小股东参加股数合计
                       voteTotalNet.b_min_holder_vote_shares_cnt),                       
                   new SQLiteParameter("@b_min_holder_vote_holder_cnt",                     // B股 中小股东参加人数合计
                       voteTotalNet.b_min_holder_vote_holder_cnt),
                   new SQLiteParameter("@b_min_holder_vote_ratio",                          // B股 持股比例
                       voteTotalNet.b_min_holder_vote_ratio), 
                   new SQLiteParameter("@min_holder_vote_shares_cnt",                     // 总 中小股东参加股数合计
                       voteTotalNet.min_holder_vote_shares_cnt),
                   new SQLiteParameter("@min_holder_vote_holder_cnt",                     // 总 中小股东参加人数合计
                       voteTotalNet.min_holder_vote_holder_cnt),
                   new SQLiteParameter("@min_holder_vote_ratio",                          // 总 持股比例
                       voteTotalNet.min_holder_vote_ratio),                      
                   new SQLiteParameter("@update_user", Context.username),
                   new SQLiteParameter("@create_user", Context.username)
               };

            // update_time and create_time are not parameters: strftime with 'now' and 'localtime'
            // stamps them at execution in the database host's local time, as year-month-day then
            // hours:minutes:seconds, with %f adding three decimal places of seconds.
            string sql = @"INSERT INTO
                                                            network_vote_info_table 
                                                            (meeting_id
                                                            ,a_network_vote_shares_cnt
                                                            ,a_network_vote_holder_cnt 
                                                            ,a_network_vote_ratio
                                                            ,b_network_vote_shares_cnt 
                                                            ,b_network_vote_holder_cnt 
                                                            ,b_network_vote_ratio
                                                            ,network_vote_shares_cnt
                                                            ,network_vote_holder_cnt
                                                            ,network_vote_ratio
                                                            ,a_min_holder_vote_shares_cnt
                                                            ,a_min_holder_vote_holder_cnt
                                                            ,a_min_holder_vote_ratio
                                                            ,b_min_holder_vote_shares_cnt
                                                            ,b_min_holder_vote_holder_cnt
                                                            ,b_min_holder_vote_ratio
                                                            ,min_holder_vote_shares_cnt    
                                                            ,min_holder_vote_holder_cnt                                                      
                                                            ,min_holder_vote_ratio
                                                            ,update_user
                                                            ,update_time
                                                            ,create_user
                                                            ,create_time)
                                                           VALUES
                                                            (@meeting_id
                                                            ,@a_network_vote_shares_cnt
                                                            ,@a_network_vote_holder_cnt 
                                                            ,@a_network_vote_ratio
                                                            ,@b_network_vote_shares_cnt 
                                                            ,@b_network_vote_holder_cnt 
                                                            ,@b_network_vote_ratio
                                                            ,@network_vote_shares_cnt
                                                            ,@network_vote_holder_cnt
                                                            ,@network_vote_ratio
                                                            ,@a_min_holder_vote_shares_cnt
                                                            ,@a_min_holder_vote_holder_cnt
                                                            ,@a_min_holder_vote_ratio
                                                            ,@b_min_holder_vote_shares_cnt
                                                            ,@b_min_holder_vote_holder_cnt
                                                            ,@b_min_holder_vote_ratio
                                                            ,@min_holder_vote_shares_cnt  
                                                            ,@min_holder_vote_holder_cnt  
                                                            ,@min_holder_vote_ratio
                                                            ,@update_user
                                                            ,strftime('%Y-%m-%d %H:%M:%f','now','localtime')
                                                            ,@create_user
                                                            ,strftime('%Y-%m-%d %H:%M:%f','now','localtime'))";

            // The SQL text and its parameter array travel together in one TransactionStruct; this
            // list holds only the insert.
            transactionList.Add(new TransactionStruct(sql, parameters));

            DBService.ExecuteSqlTran(transactionList);
        }

        /// <summary>
        /// 查询网络投票明细数据
        /// </summary>
        internal ObservableCollection<netVoteDetailEntity> selectNetVoteDetail()
        {
            // The meeting comes from the shared Context.currentMeetingID rather than an argument,
            // so the result follows whichever meeting is current when the call is made.
            SQLiteParameter[] parameters =
               {
                   new SQLiteParameter("@meeting_id", Context.currentMeetingID)
                  
               };

            // Only meeting_id is selected, so each returned netVoteDetailEntity carries just that
            // column and shows which detail rows exist for the meeting, not their contents.
            string strSql = @"
                                      SELECT meeting_id
                                        FROM net_vote_detail_table
                                       WHERE meeting_id = @meeting_id";

            DataSet ds = DBService.Query(strSql, parameters);

            // Null, not an empty collection, comes back when Utility.JudgeDs(ds) is true, so
            // callers must test for null rather than Count == 0.
            if (Utility.JudgeDs(ds)) { return null; }

            // The whole collection from FillModel is returned, unlike the single-entity readers
            // that keep only ElementAt(0).
            return ModelHandler<netVoteDetailEntity>.FillModel(ds);
        }

        /// <summary>
        /// 查询网络投票明细数据
        /// </summary>
        /// <param name="meetingId">会议ID</param>
        /// <returns></returns>
        public ObservableCollection<MTGProgressNetworkVoteEntity> GetMotionInfoList(string meetingId)
        {
            #region sql
            // Yields one row per motion of the meeting with its network totals. The LEFT JOIN to
            // motion_net_count_detail_table keeps motions that have no count row yet, and IFNULL
            // turns their missing totals into 0 and a missing father_motion_id into an empty
            // string; a motion with no count row therefore comes back with agree_cnt, oppose_cnt,
            // waiver_cnt and not_vote_cnt all 0. Only the all_net_* totals are read, aliased to
            // the shorter names, and rows are sorted by bill_no_sort ascending.
            string strSql = @"         SELECT
                                                 IFNULL(mit.father_motion_id, '') father_motion_id
                                                ,mit.motion_id
                                                ,mit.motion_no
                                                ,mit.bill_no_sort
                                                ,mit.motion_name
                                                ,mit.motion_type
                                                ,IFNULL(mncdt.all_net_agree_cnt, 0) agree_cnt
                                                ,IFNULL(mncdt.all_net_oppose_cnt, 0) oppose_cnt
                                                ,IFNULL(mncdt.all_net_waiver_cnt, 0)  waiver_cnt
                                                ,IFNULL(mncdt.all_net_not_vote_cnt, 0)  not_vote_cnt
                                            FROM
                                                 motion_info_table mit
                                            LEFT JOIN motion_net_count_detail_table mncdt
                                                   ON mit.meeting_id = mncdt.meeting_id
                                                  AND mit.motion_id = mncdt.motion_id
                                            LEFT JOIN network_vote_info_table nvit
                                                   ON mit.meeting_id = nvit.meeting_id
                                            WHERE
                                                 mit.meeting_id = @meeting_id 
                                            ORDER BY
                                                 mit.bill_no_sort ASC";
            #endregion
            // meetingId is passed in rather than read from Context, so this reader works for any
            // meeting the caller names.
            SQLiteParameter[] parameters =
               {
                   new SQLiteParameter("@meeting_id", meetingId)
               };

            DataSet ds = DBService.Query(strSql, parameters);            

            // As in the other readers, null rather than an empty collection is returned when
            // JudgeDs(ds) is true.
            if (Utility.JudgeDs(ds)) { return null; }


            return ModelHandler<MTGProgressNetworkVoteEntity>.FillModel(ds);
        }

        /// <summary>
        /// 查询持股总数信息
        /// </summary>
        /// <returns>A股、B股持股总数</returns>
        public holdingTotalInfoEntity selectHoldingTotalInfo(string currentMeetingID)
        {
            // Reads the A-share and B-share totals stored for the given meeting; this class stores
            // ratios exactly as passed and never divides by these totals itself.
            SQLiteParameter[] parameters =
               {
                   new SQLiteParameter("@meeting_id", currentMeetingID)
               };

            string strSql = @"SELECT a_total_cnt
                                                         ,b_total_cnt
                                                     FROM holding_total_info_table
                                                    WHERE meeting_id = @meeting_id";

            DataSet ds = DBService.Query(strSql, parameters);

            if (Utility.JudgeDs(ds)) { return null; }

            // Only the first matching row is returned; any others for the same meeting are
            // dropped.
            return ModelHandler<holdingTotalInfoEntity>.FillModel(ds).ElementAt(0);
        }

        /// <summary>
        /// Loads one motion's number, name and type together with its network counts split four
        /// ways, A shares, B shares, the min_holder group and the all_net totals, each as agree,
        /// oppose, waiver and not vote.
        /// </summary>
        public VoteTotalNetInputEntity getVoteNetInfo(string currentMeetingID, string motionid)
        {
            // Both keys are bound by name; if either is unknown or null, the WHERE clause finds no
            // row.
            SQLiteParameter[] parameters =
               {
                   new SQLiteParameter("@meeting_id", currentMeetingID),
                   new SQLiteParameter("@motion_id", motionid) 
               };

            // The WHERE clause filters on net.meeting_id and net.motion_id, so a result row exists
            // only when motion_net_count_detail_table has a row for this motion; otherwise the
            // DataSet has no row. Counts are read without IFNULL, so a NULL column in an existing
            // row stays NULL, unlike GetMotionInfoList, which maps such values to 0.
            string strSql = @"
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
                                            net.motion_id = @motion_id";

            DataSet ds = DBService.Query(strSql, parameters);

            if (Utility.JudgeDs(ds)) { return null; }

            // If the meeting and motion pair matches more than one row, only the first is
            // returned.
            return ModelHandler<VoteTotalNetInputEntity>.FillModel(ds).ElementAt(0);
        }

        /// <summary>
        /// 更新网络投票录入总数
        /// </summary>
        /// <param name="voteTotalNet"></param>
        public void updateNetworkVote(MTGProgressNetworkVoteDTO voteTotalNet)
        {
            // Writes the summary for the current meeting from a DTO rather than an entity; the
            // meeting ID comes from Context.currentMeetingID, not from the DTO.
            List<TransactionStruct> transactionList = new List<TransactionStruct>();
            // The parameter list mirrors the one in insertNetworkVoteInfoTable, so a new summary
            // column has to be added to both arrays and to both column lists.
            SQLiteParameter[] parameters =
              {

                   new SQLiteParameter("@meeting_id", Context.currentMeetingID),                                   // 会议ID
                   new SQLiteParameter("@a_network_vote_shares_cnt",                        // A股 实际参加股数合计
                       voteTotalNet.a_network_vote_shares_cnt),
                   new SQLiteParameter("@a_network_vote_holder_cnt",                        // A股 实际参加人数合计
                       voteTotalNet.a_network_vote_holder_cnt),
                   new SQLiteParameter("@a_network_vote_ratio",                             // A股 持股比例
                       voteTotalNet.a_network_vote_ratio),
                   new SQLiteParameter("@b_network_vote_shares_cnt",                        // B股 实际参加股数合计
                       voteTotalNet.b_network_vote_shares_cnt),
                   new SQLiteParameter("@b_network_vote_holder_cnt",                        // B股 实际参加人数合计
                       voteTotalNet.b_network_vote_holder_cnt),
                   new SQLiteParameter("@b_network_vote_ratio",                             // B股 持股比例
                       voteTotalNet.b_network_vote_ratio), 
                   new SQLiteParameter("@network_vote_shares_cnt",                        // 总 实际参加股数合计
                       voteTotalNet.network_vote_shares_cnt),
                   new SQLiteParameter("@network_vote_holder_cnt",                        // 总 实际参加人数合计
                       voteTotalNet.network_vote_holder_cnt),
                   new SQLiteParameter("@network_vote_ratio",                             //  持股比例
                       voteTotalNet.network_vote_ratio),
                   new SQLiteParameter("@a_min_holder_vote_shares_cnt",                     // A股 中小股东参加股数合计
                       voteTotalNet.a_min_holder_vote_shares_cnt),
                   new SQLiteParameter("@a_min_holder_vote_holder_cnt",                     // A股 中小股东参加人数合计
                       voteTotalNet.a_min_holder_vote_holder_cnt),
                   new SQLiteParameter("@a_min_holder_vote_ratio",                          // A股 持股比例
                       voteTotalNet.a_min_holder_vote_ratio),
                   new SQLiteParameter("@b_min_holder_vote_shares_cnt",                     // B股 中小股东参加股数合计
                       voteTotalNet.b_min_holder_vote_shares_cnt),                       
                   new SQLiteParameter("@b_min_holder_vote_holder_cnt",                     // B股 中小股东参加人数合计
                       voteTotalNet.b_min_holder_vote_holder_cnt),
                   new SQLiteParameter("@b_min_holder_vote_ratio",                          // B股 持股比例
                       voteTotalNet.b_min_holder_vote_ratio), 
                   new SQLiteParameter("@min_holder_vote_shares_cnt",                     // 总 中小股东参加股数合计
                       voteTotalNet.min_holder_vote_shares_cnt),
                   new SQLiteParameter("@min_holder_vote_holder_cnt",                     // 总 中小股东参加人数合计
                       voteTotalNet.min_holder_vote_holder_cnt),
                   new SQLiteParameter("@min_holder_vote_ratio",                          // 总 持股比例
                       voteTotalNet.min_holder_vote_ratio),                      
                   new SQLiteParameter("@update_user", Context.username),
                   new SQLiteParameter("@create_user", Context.username)
               };

            // REPLACE INTO works as an upsert. If the new row collides with a UNIQUE or PRIMARY
            // KEY constraint, SQLite deletes the old row and inserts this one, so create_user and
            // create_time are rewritten to the current user and time as well. If nothing collides,
            // another row is added, and the single-entity readers above then return whichever row
            // comes first.
            string sql = @"
                                 REPLACE INTO network_vote_info_table
                                 (
                                      meeting_id
                                      ,a_network_vote_shares_cnt
                                      ,a_network_vote_holder_cnt
                                      ,a_network_vote_ratio
                                      ,b_network_vote_shares_cnt
                                      ,b_network_vote_holder_cnt
                                      ,b_network_vote_ratio
                                      ,network_vote_shares_cnt
                                      ,network_vote_holder_cnt
                                      ,network_vote_ratio
                                      ,a_min_holder_vote_shares_cnt
                                      ,a_min_holder_vote_holder_cnt
                                      ,a_min_holder_vote_ratio
                                      ,b_min_holder_vote_shares_cnt
                                      ,b_min_holder_vote_holder_cnt
                                      ,b_min_holder_vote_ratio
                                      ,min_holder_vote_shares_cnt
                                      ,min_holder_vote_holder_cnt
                                      ,min_holder_vote_ratio
                                      ,update_user
                                      ,update_time
                                      ,create_user
                                      ,create_time
                                 )VALUES(
                                      @meeting_id
                                     ,@a_network_vote_shares_cnt
                                     ,@a_network_vote_holder_cnt
                                     ,@a_network_vote_ratio
                                     ,@b_network_vote_shares_cnt
                                     ,@b_network_vote_holder_cnt
                                     ,@b_network_vote_ratio
                                     ,@network_vote_shares_cnt
                                     ,@network_vote_holder_cnt
                                     ,@network_vote_ratio
                                     ,@a_min_holder_vote_shares_cnt
                                     ,@a_min_holder_vote_holder_cnt
                                     ,@a_min_holder_vote_ratio
                                     ,@b_min_holder_vote_shares_cnt
                                     ,@b_min_holder_vote_holder_cnt
                                     ,@b_min_holder_vote_ratio
                                     ,@min_holder_vote_shares_cnt
                                     ,@min_holder_vote_holder_cnt
                                     ,@min_holder_vote_ratio
                                     ,@update_user
                                     ,strftime('%Y-%m-%d %H:%M:%f','now','localtime')
                                     ,@create_user
                                     ,strftime('%Y-%m-%d %H:%M:%f','now','localtime')
                                 )
                                ";

            transactionList.Add(new TransactionStruct(sql, parameters));

            DBService.ExecuteSqlTran(transactionList);
        }

        /// <summary>
        /// 更新网络投票统计明细
        /// </summary>
        /// <param name="logo">统计分类。1,普通投票统计。2,为说明董事议案统计。3,董事选举累积投票统计</param>
        public void updateMotionNetCountDetailALL(int logo)
        {
            // Clears stored network counts for every motion of the current meeting; logo picks
            // which group of columns is reset, and update_user and update_time are stamped either
            // way.
            List<TransactionStruct> transactionList = new List<TransactionStruct>();

            string sql = "";
            // logo 1 resets all sixteen count columns: A shares, B shares, the net_min_holder
            // group and the all_net totals, four each (agree, oppose, waiver, not vote).
            if (logo == 1)
            {
                // Each count parameter is given a null value, which System.Data.SQLite binds as
                // SQL NULL, so the columns become NULL rather than 0. Afterwards GetMotionInfoList
                // shows them as 0 through IFNULL, while getVoteNetInfo hands back the nulls.
                SQLiteParameter[] parameters =
              {
                   new SQLiteParameter("@meeting_id", Context.currentMeetingID),                                   // 会议ID
                   new SQLiteParameter("@a_net_agree_cnt", null),                        // 议案带入赞成票数量
                   new SQLiteParameter("@a_net_oppose_cnt", null),                       // 议案带入反对票数量
                   new SQLiteParameter("@a_net_waiver_cnt", null),                       // 议案带入弃权票数量
                   new SQLiteParameter("@a_net_not_vote_cnt", null),                     // 议案带入未投票数量
                   new SQLiteParameter("@b_net_agree_cnt", null),                        // 议案带入赞成票数量
                   new SQLiteParameter("@b_net_oppose_cnt", null),                       // 议案带入反对票数量
                   new SQLiteParameter("@b_net_waiver_cnt", null),                       // 议案带入弃权票数量
                   new SQLiteParameter("@b_net_not_vote_cnt", null),                     // 议案带入未投票数量
                   new SQLiteParameter("@net_min_holder_agree_cnt", null),                        // 议案带入赞成票数量
                   new SQLiteParameter("@net_min_holder_oppose_cnt", null),                       // 议案带入反对票数量
                   new SQLiteParameter("@net_min_holder_waiver_cnt", null),                       // 议案带入弃权票数量
                   new SQLiteParameter("@net_min_holder_not_vote_cnt", null),                     // 议案带入未投票数量
                   new SQLiteParameter("@all_net_agree_cnt", null),                        // 议案带入赞成票数量
                   new SQLiteParameter("@all_net_oppose_cnt", null),                       // 议案带入反对票数量
                   new SQLiteParameter("@all_net_waiver_cnt", null),                       // 议案带入弃权票数量
                   new SQLiteParameter("@all_net_not_vote_cnt", null),                     // 议案带入未投票数量
                   new SQLiteParameter("@update_user", Context.username)
               };
                // The WHERE clause holds only meeting_id, so every motion row of the meeting is
                // cleared in this one statement.
                sql = @"UPDATE                                                                                                                             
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
                                                            ,update_time = strftime('%Y-%m-%d %H:%M:%f','now','localtime')
                                                         WHERE
                                                            meeting_id = @meeting_id";
                transactionList.Add(new TransactionStruct(sql, parameters));

            }
            else if (logo == 2)
            {


                // logo 2 resets the twelve A, B and all_net count columns and leaves the four
                // net_min_holder columns untouched, so counts for that group survive this call.
                SQLiteParameter[] parameters =
              {
                   new SQLiteParameter("@meeting_id", Context.currentMeetingID),                                   // 会议ID
                   new SQLiteParameter("@a_net_agree_cnt", null),                        // 议案带入赞成票数量
                   new SQLiteParameter("@a_net_oppose_cnt", null),                       // 议案带入反对票数量
                   new SQLiteParameter("@a_net_waiver_cnt", null),                       // 议案带入弃权票数量
                   new SQLiteParameter("@a_net_not_vote_cnt", null),                     // 议案带入未投票数量
                   new SQLiteParameter("@b_net_agree_cnt", null),                        // 议案带入赞成票数量
                   new SQLiteParameter("@b_net_oppose_cnt", null),                       // 议案带入反对票数量
                   new SQLiteParameter("@b_net_waiver_cnt", null),                       // 议案带入弃权票数量
                   new SQLiteParameter("@b_net_not_vote_cnt", null),                     // 议案带入未投票数量
                   new SQLiteParameter("@all_net_agree_cnt", null),                        // 议案带入赞成票数量
                   new SQLiteParameter("@all_net_oppose_cnt", null),                       // 议案带入反对票数量
                   new SQLiteParameter("@all_net_waiver_cnt", null),                       // 议案带入弃权票数量
                   new SQLiteParameter("@all_net_not_vote_cnt", null),                     // 议案带入未投票数量
                   new SQLiteParameter("@update_user", Context.username)
               };
                // Same statement as the logo 1 branch without the net_min_holder assignments;
                // every @name in the SET list needs a parameter of the same name in the array
                // above.
                sql = @"UPDATE                                                                                                                             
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
                                                            ,all_net_agree_cnt = @all_net_agree_cnt
                                                            ,all_net_oppose_cnt = @all_net_oppose_cnt
                                                            ,all_net_waiver_cnt = @all_net_waiver_cnt
                                                            ,all_net_not_vote_cnt = @all_net_not_vote_cnt
                                                            ,update_user = @update_user
                                                            ,update_time = strftime('%Y-%m-%d %H:%M:%f','now','localtime')
                                                         WHERE
                                                            meeting_id = @meeting_id";
                transactionList.Add(new TransactionStruct(sql, parameters));
            }
            else if (logo == 3)
            {
                // logo 3 resets only the four net_min_holder columns and keeps the A, B and
                // all_net counts.
                SQLiteParameter[] parameters =
              {
                   new SQLiteParameter("@meeting_id", Context.currentMeetingID),                                   // 会议ID
                   new SQLiteParameter("@net_min_holder_agree_cnt", null),                        // 议案带入赞成票数量
                   new SQLiteParameter("@net_min_holder_oppose_cnt", null),                       // 议案带入反对票数量
                   new SQLiteParameter("@net_min_holder_waiver_cnt", null),                       // 议案带入弃权票数量
                   new SQLiteParameter("@net_min_holder_not_vote_cnt", null),                     // 议案带入未投票数量
                   new SQLiteParameter("@update_user", Context.username)
               };
                sql = @"UPDATE                                                                                                                             
                                                            motion_net_count_detail_table 
                                                         SET
                                                            net_min_holder_agree_cnt = @net_min_holder_agree_cnt
                                                            ,net_min_holder_oppose_cnt = @net_min_holder_oppose_cnt
                                                            ,net_min_holder_waiver_cnt = @net_min_holder_waiver_cnt
                                                            ,net_min_holder_not_vote_cnt = @net_min_holder_not_vote_cnt
                                                            ,update_user = @update_user
                                                            ,update_time = strftime('%Y-%m-%d %H:%M:%f','now','localtime')
                                                         WHERE
                                                            meeting_id = @meeting_id";

                transactionList.Add(new TransactionStruct(sql, parameters));
            }




            // For any logo other than 1, 2 or 3 no statement is added, and the empty list is still
            // passed to ExecuteSqlTran, so no UPDATE is issued.
            DBService.ExecuteSqlTran(transactionList);
        }

        /// <summary>
        /// 查询网络投票明细数据
        /// </summary>
        /// <param name="meetingId">会议ID</param>
        internal networkVoteInfoEntity selectNetworkVote(string meetingId)
        {
            // Reads the same eighteen summary columns as getNetworkVoteInfo from the same table,
            // and applies the same rules: null when JudgeDs rejects the DataSet, otherwise the
            // first row.
            SQLiteParameter[] parameters =
               {
                   new SQLiteParameter("@meeting_id", meetingId)
               };

            string strSql = @"
                                      SELECT						
                                            a_network_vote_shares_cnt
                                            ,a_network_vote_holder_cnt
                                            ,a_network_vote_ratio
                                            ,b_network_vote_shares_cnt
                                            ,b_network_vote_holder_cnt
                                            ,b_network_vote_ratio
                                            ,network_vote_shares_cnt
                                            ,network_vote_holder_cnt
                                            ,network_vote_ratio
                                            ,a_min_holder_vote_shares_cnt
                                            ,a_min_holder_vote_holder_cnt
                                            ,a_min_holder_vote_ratio
                                            ,b_min_holder_vote_shares_cnt
                                            ,b_min_holder_vote_holder_cnt
                                            ,b_min_holder_vote_ratio
                                            ,min_holder_vote_shares_cnt
                                            ,min_holder_vote_holder_cnt
                                            ,min_holder_vote_ratio
                                       FROM						
                                            network_vote_info_table
                                      WHERE
                                            meeting_id = @meeting_id";

            DataSet ds = DBService.Query(strSql, parameters);

            if (Utility.JudgeDs(ds)) { return null; }

            return ModelHandler<networkVoteInfoEntity>.FillModel(ds).ElementAt(0);
        }


        /// <summary>
        /// Returns the total network-vote share count of the current meeting as display text rather
        /// than a number.
        /// </summary>
        internal string getVoteSharesCnt()
        {
            // The meeting comes from the shared Context.currentMeetingID, so the figure follows
            // whichever meeting is current when the call is made.
            SQLiteParameter[] parameters =
               {
                   new SQLiteParameter("@meeting_id", Context.currentMeetingID)
               };

            // IFNULL maps a NULL network_vote_shares_cnt in an existing row to 0, so decimal.Parse
            // below gets a number even when the column was never filled.
            string strSql = @"SELECT 
                                IFNULL(network_vote_shares_cnt,0) AS network_vote_shares_cnt
                              FROM
                                network_vote_info_table
                              WHERE meeting_id = @meeting_id";

            // A null result from DBService.GetSingle skips the formatting and falls through to the
            // literal "0".
            if (DBService.GetSingle(strSql, parameters) != null)
            {
                // The value is turned to text, parsed as a decimal under the current culture, and
                // formatted with N0, which adds group separators and shows no decimal places. With
                // en-US settings 1234567 becomes "1,234,567", and a fractional value such as
                // 1234.5 is rounded to a whole number.
                return string.Format("{0:N0}", decimal.Parse(DBService.GetSingle(strSql, parameters).ToString()));
            }

            // Plain "0" matches what N0 would give for a zero value, so callers see the same text
            // either way.
            return "0";
        }
    }
}
