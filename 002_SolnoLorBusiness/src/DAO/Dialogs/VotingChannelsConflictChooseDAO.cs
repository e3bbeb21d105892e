/*
 * Reads and writes one meeting's network-vote data in SQLite. Every statement is scoped to
 * Context.currentMeetingID, which each method reads at the moment it is called. Each query method
 * runs a single parameterized SELECT through DBService.Query and returns null whenever
 * Utility.JudgeDs returns true; otherwise ModelHandler.FillModel maps the rows into an
 * ObservableCollection or a single DTO. The rows in live_net_conflict_manage_table, which
 * updateLiveNet edits, steer most of the other queries: the network totals count a holder only
 * when that holder's conflict row has if_live_net = 1 or when there is no conflict row at all. The
 * three int-returning writers queue TransactionStruct statements between beginTrans and
 * commitTrans, then return 1, or call rollbackTrans and return 0.
 */
using System.Collections.ObjectModel;
using System.Linq;
using VOCore;
using VOCore.Services;
using SolnoLor.Business.Services;
using SolnoLor.Business.Common;
using SolnoLor.Business.DTO.Dialogs;
using SolnoLor.Business.Entity.SingleTable;
using System.Collections.Generic;
using System.Data.SQLite;

namespace SolnoLor.Business.DAO.Dialogs
{
    /// <summary>
    /// The class has no fields, so each call depends only on its argument, on
    /// Context.currentMeetingID, on Context.username and on the database. The types line up in
    /// pairs. getNetworkVoteInfo returns the NetworkVoteInfoDTO that insertNetworkVoteInfo stores.
    /// selectMotionNetCountDetail returns one MotionNetCountDetailDTO per motion_id, and
    /// insertMotionNetCountDetail takes a list of that same type.
    /// </summary>
    internal class VotingChannelsConflictChooseDAO
    {
        /// <summary>
        /// 在直播/网络投票时间冲突的标签页中读取数据
        /// </summary>
        internal ObservableCollection<VotingChannelsConflictChooseLiveVoteDetailDTO> selectLiveNetConflictManage()
        {
            #region 参数

            // The meeting id is the only parameter. It is read from Context when the array is
            // built, so changing the current meeting before the call changes which conflict rows
            // come back.
            var param = new SQLiteParameter[]{
                                                 new SQLiteParameter("@meeting_id",Context.currentMeetingID)
                                             };

            #endregion

            #region SQL

            // Returns one row for each conflict record of the meeting, and selects only
            // if_live_net. In SQLite, CAST to VARCHAR(20) gives the value text affinity, so a
            // stored 1 reaches FillModel as the string '1'; a NULL stays NULL. No ORDER BY is
            // given, so the rows arrive in whatever order SQLite produces.
            var dsLiveNetConflictManage = DBService.Query(@"
                                      SELECT CAST(if_live_net AS VARCHAR(20)) AS if_live_net
                                        FROM live_net_conflict_manage_table 
                                        WHERE meeting_id = @meeting_id", param);
            // Callers get null, not an empty collection, whenever Utility.JudgeDs returns true for
            // this result. They must test for null before binding or iterating.
            if (Utility.JudgeDs(dsLiveNetConflictManage))
            { return null; }

            #endregion

            // Each row becomes one DTO. if_live_net is the only column the SELECT supplies, so
            // every other property of the DTO receives nothing from this query.
            return ModelHandler<VotingChannelsConflictChooseLiveVoteDetailDTO>
                                 .FillModel(dsLiveNetConflictManage);
        }

        /// <summary>
        /// 读取该届会议的所有的议案
        /// </summary>
        internal ObservableCollection<motionInfoEntity> selectALLMotion()
        {
            #region 参数

            // The only filter is the meeting id, taken from Context at call time.
            var param = new SQLiteParameter[]{
                                                 new SQLiteParameter("@meeting_id",Context.currentMeetingID)
                                             };

            #endregion

            #region SQL

            // SELECT * passes every column of motion_info_table to FillModel, so a column added to
            // the table reaches motionInfoEntity without any change here. Rows are filtered by
            // meeting alone; selectVoteMotion additionally requires need_vote = 1. With no ORDER
            // BY, the order of the motions is whatever SQLite returns.
            var dsAllMotion = DBService.Query(@"
                                      SELECT *
                                        FROM motion_info_table
                                       WHERE meeting_id = @meeting_id", param);
            // Returns null when Utility.JudgeDs returns true. A caller that loops over the motions
            // has to test for this first.
            if (Utility.JudgeDs(dsAllMotion))
            { return null; }

            #endregion

            // Each motion_info_table row becomes one motionInfoEntity, in the order the rows were
            // read.
            return ModelHandler<motionInfoEntity>
                                 .FillModel(dsAllMotion);
        }

        /// <summary>
        /// 在表1中查询网络投票成功的数据
        /// </summary>
        internal ObservableCollection<VotingChannelsConflictChooseImportSuccessfulDTO> selectImportSuccessfulInfo()
        {
            #region 参数

            // a_b_distinguish is reused as the alias for the display name taken from common_code.
            // The raw class code therefore travels separately as sort_a_b_distinguish, and the
            // ORDER BY uses that column. The rows are grouped by holder and certificate, then
            // sorted numerically by issue and sub-issue, then by class code. Only network rows
            // that are not invalid tickets and have no entry in the conflict table appear here.
            var param = new SQLiteParameter[]{
                                                 new SQLiteParameter("@meeting_id",Context.currentMeetingID)
                                             };

            #endregion

            #region SQL

            // Reads the valid network-vote detail rows (if_invalid_ticket = 0) of holders who have
            // no conflict entry. The LEFT JOIN to lv, together with lv.create_user IS NULL, keeps
            // rows whose match has a null create_user, and that includes every holder with no
            // conflict row. Three common_code joins turn codes into names under classify_code '1',
            // '11' and '21'; an unmatched code gives NULL and does not drop the row. An issue or
            // sub-issue number of 0 is shown as '--', while the sort_ columns stay numeric, so 2
            // sorts before 10, not after it as text would.
            var dsImportSuccessfulInfo = DBService.Query(@"
                                      SELECT nd.holder_name
                                              ,nd.certificate_id
                                              ,cca.project_name AS a_b_distinguish   
                                              ,nd.a_b_distinguish AS sort_a_b_distinguish 
                                              ,(case nd.issue_number
                                               WHEN 0 THEN '--'
                                               ELSE nd.issue_number END) AS issue_number
                                              ,(case nd.sub_issue_number
                                               WHEN 0 THEN '--'
                                               ELSE nd.sub_issue_number END) AS sub_issue_number 
                                              ,CAST(nd.issue_number AS double) AS sort_issue_number
                                              ,CAST(nd.sub_issue_number AS double) AS sort_sub_issue_number
                                              ,nd.attend_cnt 
                                              ,nd.vote_count
                                              ,ccvs.project_name AS vote_status        
                                              ,ccvm.project_name AS vote_mode        
                                              ,nd.collection_account_agree_cnt
                                              ,nd.collection_account_oppose_cnt
                                              ,nd.collection_account_waiver_cnt
                                              ,nd.if_collection_account
                                              ,nd.vote_time
                                          FROM net_vote_detail_table nd
                                          LEFT JOIN live_net_conflict_manage_table lv    
                                          ON nd.meeting_id = lv.meeting_id   
                                          AND nd.holder_name = lv.holder_name
                                          AND nd.certificate_id = lv.certificate_id                                            
                                          LEFT JOIN common_code cca
                                          ON cca.classify_code = '1'
                                          AND cca.project_code = nd.a_b_distinguish                                        
                                          LEFT JOIN common_code ccvs
                                          ON ccvs.classify_code = '11'
                                          AND ccvs.project_code = nd.vote_status                                        
                                          LEFT JOIN common_code ccvm
                                          ON ccvm.classify_code = '21'
                                          AND ccvm.project_code = nd.vote_mode
                                          WHERE nd.meeting_id = @meeting_id    
                                          AND lv.create_user is null
                                          AND nd.if_invalid_ticket = 0
                                          ORDER BY nd.holder_name,nd.certificate_id,sort_issue_number,sort_sub_issue_number,sort_a_b_distinguish", param);
            // Returns null when Utility.JudgeDs returns true, for example when the caller is
            // reading a meeting where every holder already has a conflict row.
            if (Utility.JudgeDs(dsImportSuccessfulInfo))
            { return null; }

            #endregion

            // FillModel receives the rows in ORDER BY order, so the collection keeps the holder,
            // certificate, issue, sub-issue and class sequence without further sorting.
            return ModelHandler<VotingChannelsConflictChooseImportSuccessfulDTO>
                                 .FillModel(dsImportSuccessfulInfo);
        }

        /// <summary>
        /// 在表1中查询网络投票过期的数据
        /// </summary>
        internal ObservableCollection<VotingChannelsConflictChooseImportSuccessfulDTO> selectImportExpiredInfo()
        {
            #region 参数

            // Mirrors selectImportSuccessfulInfo, with two changes. It keeps only rows flagged
            // if_invalid_ticket = 1, and it adds a translated invalid_ticket_reason. It selects no
            // sort_a_b_distinguish, and it orders by holder_name, issue and sub-issue only. Within
            // one holder, rows from different certificates or classes are therefore ordered purely
            // by issue numbers. The result maps into the same DTO type as the valid-ticket list.
            var param = new SQLiteParameter[]{
                                                 new SQLiteParameter("@meeting_id",Context.currentMeetingID)
                                             };

            #endregion

            #region SQL

            // The invalid-ticket reason code is looked up under classify_code '26'. IFNULL turns a
            // missing code, or a code with no lookup row, into '--'. The vote status name and the
            // vote mode name have no such wrapper and stay NULL when unmatched. The same
            // lv.create_user IS NULL condition applies, so holders with a conflict row whose
            // create_user is set are left out.
            var dsImportExpiredInfo = DBService.Query(@"
                                      SELECT nd.holder_name
                                              ,nd.certificate_id
                                              ,cca.project_name AS a_b_distinguish        
                                              ,(case nd.issue_number
                                               WHEN 0 THEN '--'
                                               ELSE nd.issue_number END) AS issue_number
                                              ,(case nd.sub_issue_number
                                               WHEN 0 THEN '--'
                                               ELSE nd.sub_issue_number END) AS sub_issue_number 
                                              ,CAST(nd.issue_number AS double) AS sort_issue_number
                                              ,CAST(nd.sub_issue_number AS double) AS sort_sub_issue_number
                                              ,nd.attend_cnt 
                                              ,nd.vote_count
                                              ,ccvs.project_name AS vote_status        
                                              ,ccvm.project_name AS vote_mode        
                                              ,nd.collection_account_agree_cnt
                                              ,nd.collection_account_oppose_cnt
                                              ,nd.collection_account_waiver_cnt
                                              ,nd.if_collection_account
                                              ,nd.vote_time                                              
                                              ,IFNULL(ccitr.project_name,'--') AS invalid_ticket_reason
                                          FROM net_vote_detail_table nd
                                          LEFT JOIN live_net_conflict_manage_table lv    
                                          ON nd.meeting_id = lv.meeting_id   
                                          AND nd.holder_name = lv.holder_name
                                          AND nd.certificate_id = lv.certificate_id                                            
                                          LEFT JOIN common_code cca
                                          ON cca.classify_code = '1'
                                          AND cca.project_code = nd.a_b_distinguish                                        
                                          LEFT JOIN common_code ccvs
                                          ON ccvs.classify_code = '11'
                                          AND ccvs.project_code = nd.vote_status                                        
                                          LEFT JOIN common_code ccvm
                                          ON ccvm.classify_code = '21'
                                          AND ccvm.project_code = nd.vote_mode
                                          LEFT JOIN common_code ccitr
                                          ON ccitr.classify_code = '26'
                                          AND ccitr.project_code = nd.invalid_ticket_reason
                                          WHERE nd.meeting_id = @meeting_id    
                                          AND lv.create_user is null
                                          AND nd.if_invalid_ticket = 1
                                          ORDER BY nd.holder_name,sort_issue_number,sort_sub_issue_number", param);
            // Returns null when Utility.JudgeDs returns true, which callers must handle separately
            // from the valid-ticket list.
            if (Utility.JudgeDs(dsImportExpiredInfo))
            { return null; }

            #endregion

            // Uses the same DTO type as the valid-ticket list. Properties the SELECT does not
            // supply, such as the sort class code, get nothing from this query, while
            // invalid_ticket_reason is filled only here.
            return ModelHandler<VotingChannelsConflictChooseImportSuccessfulDTO>
                                 .FillModel(dsImportExpiredInfo);
        }

        /// <summary>
        /// 修改网络投票和直播冲突的表
        /// </summary>
        internal int updateLiveNet(ObservableCollection<VotingChannelsConflictChooseMainDTO> votingChannelsConflictChooseMainList)
        {
            // Returns 1 after commitTrans and 0 when anything inside the try throws. That includes
            // a null list, where the LINQ Count() call throws, and a failing UPDATE. The exception
            // is swallowed, so the caller sees only the int.
            try
            {
                // The transaction is opened before the loop so that every UPDATE queued below runs
                // inside it. excuteTransNoCommit leaves committing to the explicit commitTrans
                // call that follows it.
                DBService.beginTrans();

                // Stays 0 until commitTrans has returned. The failure path returns its own literal
                // 0 from the catch.
                var result = 0;
                // Statements are gathered first and run in a single excuteTransNoCommit call, so
                // the order of the DTOs in the list is the order in which the UPDATEs execute.
                var tranList = new List<TransactionStruct>();
                // An empty list queues nothing. The transaction still begins and commits, and the
                // method returns 1 without touching any row.
                for (int i = 0; i < votingChannelsConflictChooseMainList.Count(); i++)
                {
                    #region 参数

                    // Each DTO supplies its own holder_name, certificate_id and chosen
                    // if_live_net. The meeting id and the acting user come from Context and are
                    // the same for every row. A new parameter array is built on each iteration, so
                    // every queued statement keeps its own values.
                    var param = new SQLiteParameter[]{
                                                 new SQLiteParameter("@meeting_id",Context.currentMeetingID)
                                                 ,new SQLiteParameter("@holder_name",votingChannelsConflictChooseMainList[i].holder_name)
                                                 ,new SQLiteParameter("@certificate_id",votingChannelsConflictChooseMainList[i].certificate_id)
                                                 ,new SQLiteParameter("@if_live_net",votingChannelsConflictChooseMainList[i].if_live_net)
                                                 ,new SQLiteParameter("@update_user",Context.username)
                                             };

                    #endregion

                    #region SQL
                    // This only updates; it never inserts. A DTO whose meeting, holder and
                    // certificate match no conflict row changes nothing, so those rows must
                    // already exist. All rows sharing that key take the same if_live_net.
                    // update_time comes from SQLite's local clock, and %f gives seconds with
                    // milliseconds, such as 05.123.
                    var sql = @"UPDATE 
                                                        live_net_conflict_manage_table                                                                                     
                                                    SET
                                                        if_live_net = @if_live_net
                                                        ,update_user = @update_user
                                                        ,update_time = strftime('%Y-%m-%d %H:%M:%f','now','localtime')
                                                    WHERE
                                                        meeting_id = @meeting_id
                                                      AND
                                                        holder_name = @holder_name
                                                      AND
                                                        certificate_id = @certificate_id";
                    #endregion

                    // TransactionStruct pairs the SQL text with its parameter array. Nothing
                    // reaches the database until excuteTransNoCommit runs the list.
                    tranList.Add(new TransactionStruct(sql, param));
                }

                // Runs every queued UPDATE inside the open transaction. An exception from any one
                // of them jumps to the catch before commitTrans is reached.
                DBService.excuteTransNoCommit(tranList);

                // Reached only if every UPDATE ran without throwing. A statement that matched zero
                // rows does not throw, so it still counts as success here.
                DBService.commitTrans();

                // Marks success only after the commit. The value says nothing about how many rows
                // were actually changed.
                result = 1;

                return result;
            }
            catch
            {
                // Any exception leads here, whether it came from reading the list, building
                // parameters or executing. rollbackTrans is called for the transaction begun above
                // before 0 is returned.
                DBService.rollbackTrans();
                // The caller cannot tell a null list apart from a database error; both produce 0.
                return 0;
            }
        }

        /// <summary>
        /// 删除表1中该届会议的数据
        /// </summary>
        internal void deleteNetVoteDetail()
        {
            // Clears the meeting's imported network data from three tables: the vote detail rows,
            // the voter list and the conflict choices. Because the conflict rows go as well, any
            // later data for this meeting starts with no conflict entries. The other queries in
            // this class treat a holder with no conflict entry as counted in the network totals
            // and as listed in the import views.
            var tranList = new List<TransactionStruct>();

            #region 参数

            // All three DELETEs share this one parameter array, since each of them needs only
            // @meeting_id.
            var param = new SQLiteParameter[]{
                                                 new SQLiteParameter("@meeting_id",Context.currentMeetingID)
                                             };

            #endregion

            #region SQL

            // The DELETEs are queued in this order: vote details, then voters, then conflict
            // choices. ExecuteSqlTran receives them in that order.
            var sql1 = "DELETE FROM net_vote_detail_table WHERE meeting_id = @meeting_id";
            tranList.Add(new TransactionStruct(sql1, param));
            var sql2 = "DELETE FROM network_voters_table WHERE meeting_id = @meeting_id";
            // Removing the voters as well leaves getNetworkVoteInfo with no rows for the meeting,
            // so its counts drop to 0.
            tranList.Add(new TransactionStruct(sql2, param));
            var sql3 = "DELETE FROM live_net_conflict_manage_table WHERE meeting_id = @meeting_id";
            // Without this step, leftover conflict choices would still be applied by key to any
            // holders loaded later with the same name and certificate.
            tranList.Add(new TransactionStruct(sql3, param));

            #endregion

            // Hands all three statements to ExecuteSqlTran in a single call. There is no try/catch
            // and no return value, so unlike the int-returning writers, any failure is left to
            // ExecuteSqlTran and to the caller.
            DBService.ExecuteSqlTran(tranList);
        }

        /// <summary>
        /// 获取网络投票情况
        /// </summary>
        internal NetworkVoteInfoDTO getNetworkVoteInfo()
        {
            #region 参数

            // Builds the participation summary from network_voters_table rows with
            // voter_identification = 1 whose conflict row has if_live_net = 1 or is absent. Blocks
            // A and B sum attend_cnt and count rows for class 0 and class 1. Block C counts
            // distinct (holder_name, certificate_id) pairs across both classes: a holder with one
            // class-0 row and one class-1 row gives ACount 1, BCount 1 and TotalCount 1. Shares
            // add as ACnt + BCnt, but the holder total comes from C, not ACount + BCount. The
            // ratio fields are not selected.
            var param = new SQLiteParameter[]{
                                                 new SQLiteParameter("@meeting_id",Context.currentMeetingID)
                                             };

            #endregion

            #region SQL

            // Blocks D, E and F repeat A, B and C for holders outside three tables. Each of
            // non_min_holder_table (matched on class too), directors_info_table (directors_name
            // against holder_name) and roster_big_holder_table is LEFT JOINed, and a row is kept
            // only where every joined create_user is null. Each block is an aggregate without an
            // outer GROUP BY, so it yields one row, and the comma join yields one row in total.
            // SUM over no rows gives NULL, which is why IFNULL is applied: with no qualifying
            // voters, every column is 0.
            var networkVoteInfo = DBService.Query(@"
                                     SELECT 
                                               IFNULL (A.ACnt, 0) AS a_network_vote_shares_cnt, 
                                               IFNULL (A.ACount, 0) AS a_network_vote_holder_cnt, 
                                               IFNULL (B.BCnt, 0) AS b_network_vote_shares_cnt, 
                                               IFNULL (B.BCount, 0) AS b_network_vote_holder_cnt, 
                                               IFNULL (A.ACnt, 0) + IFNULL (B.BCnt, 0) AS network_vote_shares_cnt, 
                                               IFNULL (C.TotalCount, 0) AS network_vote_holder_cnt, 
                                               IFNULL (D.MinACnt, 0) AS a_min_holder_vote_shares_cnt, 
                                               IFNULL (D.MinACount, 0) AS a_min_holder_vote_holder_cnt, 
                                               IFNULL (E.MinBCnt, 0) AS b_min_holder_vote_shares_cnt, 
                                               IFNULL (E.MinBCount, 0) AS b_min_holder_vote_holder_cnt, 
                                               IFNULL (D.MinACnt, 0) + IFNULL (E.MinBCnt, 0) AS min_holder_vote_shares_cnt, 
                                               IFNULL (F.MinTotalCount, 0) AS min_holder_vote_holder_cnt
                                        FROM   (SELECT 
                                                       SUM (nv.attend_cnt) AS ACnt, 
                                                       COUNT (*) AS ACount
                                                FROM   
                                                       network_voters_table nv
                                           LEFT JOIN   live_net_conflict_manage_table lnc
                                                  ON   nv.meeting_id = lnc.meeting_id
                                                 AND   nv.holder_name = lnc.holder_name
                                                 AND   nv.certificate_id = lnc.certificate_id
                                               WHERE   
                                                       nv.a_b_distinguish = 0
                                                 AND   nv.voter_identification = 1
                                                 AND  (    lnc.if_live_net = 1
                                                       OR  lnc.if_live_net IS NULL)
                                                 AND   nv.meeting_id = @meeting_id) A,
                                               (SELECT 
                                                       SUM (nv.attend_cnt) AS BCnt, 
                                                       COUNT (*) AS BCount
                                                FROM   
                                                       network_voters_table nv
                                           LEFT JOIN   live_net_conflict_manage_table lnc 
                                                  ON   nv.meeting_id = lnc.meeting_id
                                                 AND   nv.holder_name = lnc.holder_name
                                                 AND   nv.certificate_id = lnc.certificate_id
                                                WHERE  
                                                       nv.a_b_distinguish = 1
                                                  AND  nv.voter_identification = 1
                                                  AND (    lnc.if_live_net = 1
                                                       OR  lnc.if_live_net IS NULL)
                                                  AND  nv.meeting_id = @meeting_id) B,
                                               (SELECT 
                                                       COUNT (*) AS TotalCount
                                                  FROM (SELECT 
                                                               nv.holder_name, 
                                                               nv.certificate_id
                                                        FROM   
                                                               network_voters_table nv
                                                   LEFT JOIN   live_net_conflict_manage_table lnc 
                                                          ON   nv.meeting_id = lnc.meeting_id
                                                         AND   nv.holder_name = lnc.holder_name
                                                         AND   nv.certificate_id = lnc.certificate_id
                                                        WHERE  
                                                               nv.voter_identification = 1
                                                          AND (    lnc.if_live_net = 1
                                                               OR  lnc.if_live_net IS NULL)
                                                          AND  nv.meeting_id = @meeting_id
                                                     GROUP BY  nv.holder_name, 
                                                               nv.certificate_id)) C,
                                               (SELECT 
                                                       SUM (nv.attend_cnt) AS MinACnt, 
                                                       COUNT (*) AS MinACount
                                                FROM   
                                                       network_voters_table nv
                                           LEFT JOIN   non_min_holder_table nmht
                                                  ON   nmht.meeting_id = nv.meeting_id
                                                 AND   nmht.holder_name = nv.holder_name
                                                 AND   nmht.certificate_id = nv.certificate_id
                                                 AND   nmht.a_b_distinguish = nv.a_b_distinguish
                                           LEFT JOIN   directors_info_table dit 
                                                  ON   dit.meeting_id = nv.meeting_id
                                                 AND   dit.directors_name = nv.holder_name
                                                 AND   dit.certificate_id = nv.certificate_id
                                           LEFT JOIN   roster_big_holder_table rbht
                                                  ON   nv.meeting_id = rbht.meeting_id
                                                 AND   nv.holder_name = rbht.holder_name
                                                 AND   nv.certificate_id = rbht.certificate_id
                                           LEFT JOIN   live_net_conflict_manage_table lncmt 
                                                  ON   nv.meeting_id = lncmt.meeting_id
                                                 AND   nv.holder_name = lncmt.holder_name
                                                 AND   nv.certificate_id = lncmt.certificate_id
                                                WHERE  
                                                       nv.meeting_id = @meeting_id
                                                  AND  nmht.create_user IS NULL
                                                  AND  dit.create_user IS NULL
                                                  AND  rbht.create_user IS NULL
                                                 AND  (    lncmt.if_live_net = 1
                                                       OR  lncmt.if_live_net IS NULL)
                                                  AND  nv.voter_identification = 1
                                                  AND  nv.a_b_distinguish = 0) D,
                                               (SELECT 
                                                       SUM (nv.attend_cnt) AS MinBCnt, 
                                                       COUNT (*) AS MinBCount
                                                FROM   
                                                       network_voters_table nv
                                           LEFT JOIN   non_min_holder_table nmht 
                                                  ON   nmht.meeting_id = nv.meeting_id
                                                 AND   nmht.holder_name = nv.holder_name
                                                 AND   nmht.certificate_id = nv.certificate_id
                                                 AND   nmht.a_b_distinguish = nv.a_b_distinguish
                                           LEFT JOIN   directors_info_table dit 
                                                  ON   dit.meeting_id = nv.meeting_id
                                                 AND   dit.directors_name = nv.holder_name
                                                 AND   dit.certificate_id = nv.certificate_id
                                           LEFT JOIN   roster_big_holder_table rbht 
                                                  ON   nv.meeting_id = rbht.meeting_id
                                                 AND   nv.holder_name = rbht.holder_name
                                                 AND   nv.certificate_id = rbht.certificate_id
                                           LEFT JOIN   live_net_conflict_manage_table lncmt 
                                                  ON   nv.meeting_id = lncmt.meeting_id
                                                 AND   nv.holder_name = lncmt.holder_name
                                                 AND   nv.certificate_id = lncmt.certificate_id
                                                WHERE  
                                                       nv.meeting_id = @meeting_id
                                                  AND  nmht.create_user IS NULL
                                                  AND  dit.create_user IS NULL
                                                  AND  rbht.create_user IS NULL
                                                 AND  (    lncmt.if_live_net = 1
                                                       OR  lncmt.if_live_net IS NULL)
                                                  AND  nv.voter_identification = 1
                                                  AND  nv.a_b_distinguish = 1) E,
                                               (SELECT 
                                                        COUNT (*) AS MinTotalCount
                                                  FROM (SELECT 
                                                               nv.holder_name, 
                                                               nv.certificate_id
                                                        FROM   
                                                               network_voters_table nv
                                                   LEFT JOIN   non_min_holder_table nmht 
                                                          ON   nmht.meeting_id = nv.meeting_id
                                                         AND   nmht.holder_name = nv.holder_name
                                                         AND   nmht.certificate_id = nv.certificate_id
                                                         AND   nmht.a_b_distinguish = nv.a_b_distinguish
                                                   LEFT JOIN   directors_info_table dit 
                                                          ON   dit.meeting_id = nv.meeting_id
                                                         AND   dit.directors_name = nv.holder_name
                                                         AND   dit.certificate_id = nv.certificate_id
                                                   LEFT JOIN   roster_big_holder_table rbht 
                                                          ON   nv.meeting_id = rbht.meeting_id
                                                         AND   nv.holder_name = rbht.holder_name
                                                         AND   nv.certificate_id = rbht.certificate_id
                                                   LEFT JOIN   live_net_conflict_manage_table lncmt 
                                                          ON   nv.meeting_id = lncmt.meeting_id
                                                         AND   nv.holder_name = lncmt.holder_name
                                                         AND   nv.certificate_id = lncmt.certificate_id
                                                       WHERE  
                                                              nv.meeting_id = @meeting_id
                                                         AND  nmht.create_user IS NULL
                                                         AND  dit.create_user IS NULL
                                                         AND  rbht.create_user IS NULL
                                                         AND  (    lncmt.if_live_net = 1
                                                               OR  lncmt.if_live_net IS NULL)
                                                         AND  nv.voter_identification = 1
                                                    GROUP BY  nv.holder_name, 
                                                              nv.certificate_id)) F", param);
            // The query yields one row even when there are no voters, with every column 0. A null
            // return here therefore depends only on what Utility.JudgeDs reports for that one-row
            // result.
            if (Utility.JudgeDs(networkVoteInfo))
            { return null; }

            #endregion

            // ElementAt(0) takes that single row. The ratio properties of the DTO get nothing from
            // this query, and insertNetworkVoteInfo stores whatever values they hold when it is
            // called.
            return ModelHandler<NetworkVoteInfoDTO>
                                 .FillModel(networkVoteInfo).ElementAt(0);
        }

        /// <summary>
        /// 读取总股本信息
        /// </summary>
        internal holdingTotalInfoEntity selectHoldingTotalInfo()
        {
            #region 参数

            // Reads a_total_cnt and b_total_cnt, the two share totals held in
            // holding_total_info_table for the current meeting.
            var param = new SQLiteParameter[]{
                                                 new SQLiteParameter("@meeting_id",Context.currentMeetingID)
                                             };

            #endregion

            #region SQL

            // There is no ORDER BY or LIMIT. If the table holds several rows for the meeting, all
            // of them are mapped, and only the first in SQLite's returned order is used.
            var dsHoldingTotalInfo = DBService.Query(@"
                                      SELECT a_total_cnt
                                             ,b_total_cnt
                                        FROM holding_total_info_table
                                       WHERE meeting_id = @meeting_id", param);
            // Callers receive null whenever Utility.JudgeDs returns true, and must check for it
            // before reading either total.
            if (Utility.JudgeDs(dsHoldingTotalInfo))
            { return null; }

            #endregion

            // Only the first mapped row becomes the result; any further rows for the meeting are
            // discarded.
            return ModelHandler<holdingTotalInfoEntity>.FillModel(dsHoldingTotalInfo).ElementAt(0);
        }

        /// <summary>
        /// 插入同屏接收的网络投票数据到表格network_vote_info_table
        /// </summary>
        internal int insertNetworkVoteInfo(NetworkVoteInfoDTO nviEntity)
        {
            // Replaces the meeting's stored summary: the existing network_vote_info_table rows for
            // the meeting are deleted, and one row built from nviEntity is inserted. Both
            // statements run in the same transaction. Counts and ratios are stored exactly as the
            // DTO holds them, and nothing is recomputed here. The method returns 1 after commit,
            // or 0 after rollbackTrans when anything throws.
            try
            {
                // The transaction is begun before the parameters are built. An exception while
                // reading nviEntity, such as one caused by a null argument, therefore still goes
                // through the catch and rollbackTrans.
                DBService.beginTrans();

                #region
                // This list holds just two statements, the DELETE first. After commit, the only
                // summary row left for the meeting is the one inserted by this call.
                var tranList = new List<TransactionStruct>();

                #region 参数

                // One parameter array serves both statements, and the DELETE uses only
                // @meeting_id. update_user and create_user both take Context.username, so the
                // recorded creator is whoever performed this replacement, whatever an earlier row
                // held.
                var param = new SQLiteParameter[]{
                                                 new SQLiteParameter("@meeting_id",Context.currentMeetingID)
                                                 ,new SQLiteParameter("@a_network_vote_shares_cnt",nviEntity.a_network_vote_shares_cnt)
                                                 ,new SQLiteParameter("@a_network_vote_holder_cnt",nviEntity.a_network_vote_holder_cnt)
                                                 ,new SQLiteParameter("@a_network_vote_ratio",nviEntity.a_network_vote_ratio)
                                                 ,new SQLiteParameter("@b_network_vote_shares_cnt",nviEntity.b_network_vote_shares_cnt)
                                                 ,new SQLiteParameter("@b_network_vote_holder_cnt",nviEntity.b_network_vote_holder_cnt)
                                                 ,new SQLiteParameter("@b_network_vote_ratio",nviEntity.b_network_vote_ratio)
                                                 ,new SQLiteParameter("@network_vote_shares_cnt",nviEntity.network_vote_shares_cnt)
                                                 ,new SQLiteParameter("@network_vote_holder_cnt",nviEntity.network_vote_holder_cnt)
                                                 ,new SQLiteParameter("@network_vote_ratio",nviEntity.network_vote_ratio)
                                                 ,new SQLiteParameter("@a_min_holder_vote_shares_cnt",nviEntity.a_min_holder_vote_shares_cnt)
                                                 ,new SQLiteParameter("@a_min_holder_vote_holder_cnt",nviEntity.a_min_holder_vote_holder_cnt)
                                                 ,new SQLiteParameter("@a_min_holder_vote_ratio",nviEntity.a_min_holder_vote_ratio)
                                                 ,new SQLiteParameter("@b_min_holder_vote_shares_cnt",nviEntity.b_min_holder_vote_shares_cnt)
                                                 ,new SQLiteParameter("@b_min_holder_vote_holder_cnt",nviEntity.b_min_holder_vote_holder_cnt)
                                                 ,new SQLiteParameter("@b_min_holder_vote_ratio",nviEntity.b_min_holder_vote_ratio)
                                                 ,new SQLiteParameter("@min_holder_vote_shares_cnt",nviEntity.min_holder_vote_shares_cnt)
                                                 ,new SQLiteParameter("@min_holder_vote_holder_cnt",nviEntity.min_holder_vote_holder_cnt)
                                                 ,new SQLiteParameter("@min_holder_vote_ratio",nviEntity.min_holder_vote_ratio)
                                                 ,new SQLiteParameter("@update_user",Context.username)
                                                  ,new SQLiteParameter("@create_user",Context.username)
                                             };

                #endregion

                #region SQL
                // Deletes by meeting id only, removing every earlier summary row for this meeting
                // before the new one is inserted.
                var sql1 = "delete from network_vote_info_table where meeting_id = @meeting_id";
                // Queued first, so it runs before the insert within the same transaction.
                tranList.Add(new TransactionStruct(sql1, param));

                // Each value comes from the parameter of the same name. update_time and
                // create_time come from SQLite's local clock, formatted with %f to milliseconds.
                // Within one statement SQLite evaluates 'now' once, so both columns carry the same
                // moment.
                var sql2 = @"insert into 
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
                                                            ,create_user
                                                            ,update_user  
                                                            ,update_time
                                                            ,create_user
                                                            ,create_time)
                                                         values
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
                                                            ,@create_user
                                                            ,@update_user  
                                                            ,strftime('%Y-%m-%d %H:%M:%f','now','localtime')
                                                            ,@create_user
                                                            ,strftime('%Y-%m-%d %H:%M:%f','now','localtime'))";

                // Queued after the DELETE; the list order is the order in which the statements
                // execute.
                tranList.Add(new TransactionStruct(sql2, param));

                #endregion

                #endregion

                // Runs the DELETE and then the INSERT inside the open transaction. An exception
                // from either one skips commitTrans and goes to the catch.
                DBService.excuteTransNoCommit(tranList);

                // Reached only when both statements ran; the replacement becomes visible from this
                // point.
                DBService.commitTrans();

                // Success is reported without a row count; 1 means both statements executed and
                // the commit returned.
                return 1;
            }
            catch
            {
                // Reached on any exception. rollbackTrans is called for the DELETE and the INSERT
                // together.
                DBService.rollbackTrans();
                // The exception is not passed on, so the caller cannot tell a bad argument from a
                // database error.
                return 0;
            }
        }

        /// <summary>
        /// 获取同屏网络投票的议案的统计数据
        /// </summary>
        internal MotionNetCountDetailDTO selectMotionNetCountDetail(string motion_id)
        {
            #region 参数

            // Tallies one motion's network votes for the current meeting. The query selects no
            // motion_id, while insertMotionNetCountDetail reads one from each DTO. The waiver
            // columns already include not-voted shares: 300 waived and 50 not voted give
            // a_net_waiver_cnt = 350, and a_net_not_vote_cnt = 50. The all_net_ columns add the
            // class-0 and class-1 blocks. The net_min_holder_ columns add the MinA and MinB
            // blocks, which use the same three exclusion joins as getNetworkVoteInfo.
            var param = new SQLiteParameter[]{
                                                 new SQLiteParameter("@meeting_id",Context.currentMeetingID)
                                                 ,new SQLiteParameter("@motion_id",motion_id)
                                             };

            #endregion

            #region SQL

            // Every block reads net_vote_detail_table with if_invalid_ticket = 0 and keeps rows
            // whose conflict row has if_live_net = 1 or is absent. The agree and oppose blocks
            // also require if_repair_ticket = 0; the waiver and not-vote blocks do not. A row with
            // if_collection_account 0 adds vote_count to the block matching its vote_status: 1 for
            // agree, 0 for oppose, 2 for waiver. A row with if_collection_account 1 adds its split
            // columns instead. For example, splits of 100, 20 and 5 with vote_status NULL add 100
            // to agree, 20 to oppose and 5 to waiver.
            var motionNetCountDetail = DBService.Query(@"
                                                SELECT 
                                                        IFNULL (Aagree.a_net_agree_cnt, 0) AS a_net_agree_cnt, 
                                                        IFNULL (Aoppose.a_net_oppose_cnt, 0) AS a_net_oppose_cnt, 
                                                        IFNULL (Awaiver.a_net_waiver_cnt, 0)+ IFNULL (Anot.a_net_not_vote_cnt, 0) AS a_net_waiver_cnt, 
                                                        IFNULL (Anot.a_net_not_vote_cnt, 0) AS a_net_not_vote_cnt, 
                                                        IFNULL (Bagree.b_net_agree_cnt, 0) AS b_net_agree_cnt, 
                                                        IFNULL (Boppose.b_net_oppose_cnt, 0) AS b_net_oppose_cnt, 
                                                        IFNULL (Bwaiver.b_net_waiver_cnt, 0) + IFNULL (Bnot.b_net_not_vote_cnt, 0) AS b_net_waiver_cnt, 
                                                        IFNULL (Bnot.b_net_not_vote_cnt, 0) AS b_net_not_vote_cnt, 
                                                        IFNULL (MinAagree.a_min_holder_agree_cnt, 0) + IFNULL (MinBagree.b_min_holder_agree_cnt, 0) AS net_min_holder_agree_cnt, 
                                                        IFNULL (MinAoppose.a_min_holder_oppose_cnt, 0) + IFNULL (MinBoppose.b_min_holder_oppose_cnt, 0) AS net_min_holder_oppose_cnt, 
                                                        IFNULL (MinAwaiver.a_min_holder_waiver_cnt, 0) + IFNULL (MinBwaiver.b_min_holder_waiver_cnt, 0) + IFNULL (MinANot.a_min_holder_not_vote_cnt, 0) + IFNULL (MinBNot.b_min_holder_not_vote_cnt, 0) AS net_min_holder_waiver_cnt, 
                                                        IFNULL (MinANot.a_min_holder_not_vote_cnt, 0) + IFNULL (MinBNot.b_min_holder_not_vote_cnt, 0) AS net_min_holder_not_vote_cnt, 
                                                        IFNULL (Aagree.a_net_agree_cnt, 0) + IFNULL (Bagree.b_net_agree_cnt, 0) AS all_net_agree_cnt, 
                                                        IFNULL (Aoppose.a_net_oppose_cnt, 0) + IFNULL (Boppose.b_net_oppose_cnt, 0) AS all_net_oppose_cnt, 
                                                        IFNULL (Awaiver.a_net_waiver_cnt, 0) + IFNULL (Bwaiver.b_net_waiver_cnt, 0) + IFNULL (Anot.a_net_not_vote_cnt, 0) + IFNULL (Bnot.b_net_not_vote_cnt, 0) AS all_net_waiver_cnt, 
                                                        IFNULL (Anot.a_net_not_vote_cnt, 0) + IFNULL (Bnot.b_net_not_vote_cnt, 0) AS all_net_not_vote_cnt
                                                FROM   (SELECT SUM (a_net_agree_cnt) AS a_net_agree_cnt
                                                        FROM   (SELECT CASE nv.if_collection_account WHEN 0 THEN IFNULL (nv.vote_count, 0) WHEN 1 THEN IFNULL (nv.collection_account_agree_cnt, 0) ELSE IFNULL (nv.collection_account_agree_cnt, 0) END AS a_net_agree_cnt
                                                                FROM   net_vote_detail_table nv
                                                                        LEFT JOIN live_net_conflict_manage_table lnc ON nv.meeting_id = lnc.meeting_id
                                                                        AND nv.holder_name = lnc.holder_name
                                                                        AND nv.certificate_id = lnc.certificate_id
                                                                WHERE  nv.a_b_distinguish = 0
                                                                        AND (lnc.if_live_net = 1
                                                                        OR  lnc.if_live_net IS NULL)
                                                                        AND nv.meeting_id = @meeting_id
                                                                        AND nv.motion_id = @motion_id
                                                                        AND nv.if_repair_ticket = 0
                                                                        AND nv.if_invalid_ticket = 0
                                                                        AND (nv.vote_status = 1
                                                                        OR  nv.vote_status IS NULL))) Aagree,
                                                        (SELECT SUM (a_net_oppose_cnt) AS a_net_oppose_cnt
                                                        FROM   (SELECT CASE nv.if_collection_account WHEN 0 THEN IFNULL (nv.vote_count, 0) WHEN 1 THEN IFNULL (nv.collection_account_oppose_cnt, 0) ELSE 0 END AS a_net_oppose_cnt
                                                                FROM   net_vote_detail_table nv
                                                                        LEFT JOIN live_net_conflict_manage_table lnc ON nv.meeting_id = lnc.meeting_id
                                                                        AND nv.holder_name = lnc.holder_name
                                                                        AND nv.certificate_id = lnc.certificate_id
                                                                WHERE  nv.a_b_distinguish = 0
                                                                        AND (lnc.if_live_net = 1
                                                                        OR  lnc.if_live_net IS NULL)
                                                                        AND nv.meeting_id = @meeting_id
                                                                        AND nv.motion_id = @motion_id
                                                                        AND nv.if_repair_ticket = 0
                                                                        AND nv.if_invalid_ticket = 0
                                                                        AND (nv.vote_status = 0
                                                                        OR  nv.vote_status IS NULL))) Aoppose,
                                                        (SELECT SUM (a_net_waiver_cnt) AS a_net_waiver_cnt
                                                        FROM   (SELECT CASE nv.if_collection_account WHEN 0 THEN IFNULL (nv.vote_count, 0) WHEN 1 THEN IFNULL (nv.collection_account_waiver_cnt, 0) ELSE 0 END AS a_net_waiver_cnt
                                                                FROM   net_vote_detail_table nv
                                                                        LEFT JOIN live_net_conflict_manage_table lnc ON nv.meeting_id = lnc.meeting_id
                                                                        AND nv.holder_name = lnc.holder_name
                                                                        AND nv.certificate_id = lnc.certificate_id
                                                                WHERE  nv.a_b_distinguish = 0
                                                                        AND (lnc.if_live_net = 1
                                                                        OR  lnc.if_live_net IS NULL)
                                                                        AND nv.meeting_id = @meeting_id
                                                                        AND nv.motion_id = @motion_id
                                                                        AND nv.if_invalid_ticket = 0
                                                                        AND (nv.vote_status = 2
                                                                        OR  nv.vote_status IS NULL))) Awaiver,
                                                        (SELECT SUM (a_net_not_vote_cnt) AS a_net_not_vote_cnt
                                                        FROM   (SELECT IFNULL(nv.non_vote_cnt,0) AS a_net_not_vote_cnt
                                                                FROM   net_vote_detail_table nv
                                                                        LEFT JOIN live_net_conflict_manage_table lnc ON nv.meeting_id = lnc.meeting_id
                                                                        AND nv.holder_name = lnc.holder_name
                                                                        AND nv.certificate_id = lnc.certificate_id
                                                                WHERE  nv.a_b_distinguish = 0
                                                                        AND nv.if_invalid_ticket = 0
                                                                        AND (lnc.if_live_net = 1
                                                                        OR  lnc.if_live_net IS NULL)
                                                                        AND nv.meeting_id = @meeting_id
                                                                        AND nv.motion_id = @motion_id)) Anot,
                                                        (SELECT SUM (b_net_agree_cnt) AS b_net_agree_cnt
                                                        FROM   (SELECT CASE nv.if_collection_account WHEN 0 THEN IFNULL (nv.vote_count, 0) ELSE IFNULL (nv.collection_account_agree_cnt, 0) END AS b_net_agree_cnt
                                                                FROM   net_vote_detail_table nv
                                                                        LEFT JOIN live_net_conflict_manage_table lnc ON nv.meeting_id = lnc.meeting_id
                                                                        AND nv.holder_name = lnc.holder_name
                                                                        AND nv.certificate_id = lnc.certificate_id
                                                                WHERE  nv.a_b_distinguish = 1
                                                                        AND (lnc.if_live_net = 1
                                                                        OR  lnc.if_live_net IS NULL)
                                                                        AND nv.meeting_id = @meeting_id
                                                                        AND nv.motion_id = @motion_id
                                                                        AND nv.if_repair_ticket = 0
                                                                        AND nv.if_invalid_ticket = 0
                                                                        AND (nv.vote_status = 1
                                                                        OR  nv.vote_status IS NULL))) Bagree,
                                                        (SELECT SUM (b_net_oppose_cnt) AS b_net_oppose_cnt
                                                        FROM   (SELECT CASE nv.if_collection_account WHEN 0 THEN IFNULL (nv.vote_count, 0) WHEN 1 THEN IFNULL (nv.collection_account_oppose_cnt, 0) ELSE 0 END AS b_net_oppose_cnt
                                                                FROM   net_vote_detail_table nv
                                                                        LEFT JOIN live_net_conflict_manage_table lnc ON nv.meeting_id = lnc.meeting_id
                                                                        AND nv.holder_name = lnc.holder_name
                                                                        AND nv.certificate_id = lnc.certificate_id
                                                                WHERE  nv.a_b_distinguish = 1
                                                                        AND (lnc.if_live_net = 1
                                                                        OR  lnc.if_live_net IS NULL)
                                                                        AND nv.meeting_id = @meeting_id
                                                                        AND nv.motion_id = @motion_id
                                                                        AND nv.if_repair_ticket = 0
                                                                        AND nv.if_invalid_ticket = 0
                                                                        AND (nv.vote_status = 0
                                                                        OR  nv.vote_status IS NULL))) Boppose,
                                                        (SELECT SUM (b_net_waiver_cnt) AS b_net_waiver_cnt
                                                        FROM   (SELECT CASE nv.if_collection_account WHEN 0 THEN IFNULL (nv.vote_count, 0) WHEN 1 THEN IFNULL (nv.collection_account_waiver_cnt, 0) ELSE 0 END AS b_net_waiver_cnt
                                                                FROM   net_vote_detail_table nv
                                                                        LEFT JOIN live_net_conflict_manage_table lnc ON nv.meeting_id = lnc.meeting_id
                                                                        AND nv.holder_name = lnc.holder_name
                                                                        AND nv.certificate_id = lnc.certificate_id
                                                                WHERE  nv.a_b_distinguish = 1
                                                                        AND nv.if_invalid_ticket = 0
                                                                        AND (lnc.if_live_net = 1
                                                                        OR  lnc.if_live_net IS NULL)
                                                                        AND nv.meeting_id = @meeting_id
                                                                        AND nv.motion_id = @motion_id
                                                                        AND (nv.vote_status = 2
                                                                        OR  nv.vote_status IS NULL))) Bwaiver,
                                                        (SELECT SUM (b_net_not_vote_cnt) AS b_net_not_vote_cnt
                                                        FROM   (SELECT IFNULL(non_vote_cnt,0) AS b_net_not_vote_cnt
                                                                FROM   net_vote_detail_table nv
                                                                        LEFT JOIN live_net_conflict_manage_table lnc ON nv.meeting_id = lnc.meeting_id
                                                                        AND nv.holder_name = lnc.holder_name
                                                                        AND nv.certificate_id = lnc.certificate_id
                                                                WHERE  nv.a_b_distinguish = 1
                                                                        AND nv.if_invalid_ticket = 0
                                                                        AND (lnc.if_live_net = 1
                                                                        OR  lnc.if_live_net IS NULL)
                                                                        AND nv.meeting_id = @meeting_id
                                                                        AND nv.motion_id = @motion_id)) Bnot,
                                                        (SELECT SUM (a_min_holder_agree_cnt) AS a_min_holder_agree_cnt
                                                        FROM   (SELECT CASE nv.if_collection_account WHEN 0 THEN IFNULL (nv.vote_count, 0) ELSE IFNULL (collection_account_agree_cnt, 0) END AS a_min_holder_agree_cnt
                                                                FROM   net_vote_detail_table nv
                                                                        LEFT JOIN non_min_holder_table nmht ON nmht.meeting_id = nv.meeting_id
                                                                        AND nmht.holder_name = nv.holder_name
                                                                        AND nmht.certificate_id = nv.certificate_id
                                                                        AND nmht.a_b_distinguish = nv.a_b_distinguish
                                                                        LEFT JOIN directors_info_table dit ON dit.meeting_id = nv.meeting_id
                                                                        AND dit.directors_name = nv.holder_name
                                                                        AND dit.certificate_id = nv.certificate_id
                                                                        LEFT JOIN roster_big_holder_table rbht ON nv.meeting_id = rbht.meeting_id
                                                                        AND nv.holder_name = rbht.holder_name
                                                                        AND nv.certificate_id = rbht.certificate_id
                                                                        LEFT JOIN live_net_conflict_manage_table lncmt ON nv.meeting_id = lncmt.meeting_id
                                                                        AND nv.holder_name = lncmt.holder_name
                                                                        AND nv.certificate_id = lncmt.certificate_id
                                                                WHERE  nv.meeting_id = @meeting_id
                                                                        AND nv.motion_id = @motion_id
                                                                        AND nmht.create_user IS NULL
                                                                        AND dit.create_user IS NULL
                                                                        AND rbht.create_user IS NULL
                                                                        AND (lncmt.if_live_net = 1
                                                                        OR  lncmt.if_live_net IS NULL)
                                                                        AND nv.a_b_distinguish = 0
                                                                        AND nv.if_repair_ticket = 0
                                                                        AND nv.if_invalid_ticket = 0
                                                                        AND (nv.vote_status = 1
                                                                        OR  nv.vote_status IS NULL))) MinAagree,
                                                        (SELECT SUM (a_min_holder_oppose_cnt) AS a_min_holder_oppose_cnt
                                                        FROM   (SELECT CASE nv.if_collection_account WHEN 0 THEN IFNULL (nv.vote_count, 0) WHEN 1 THEN IFNULL (collection_account_oppose_cnt, 0) ELSE 0 END AS a_min_holder_oppose_cnt
                                                                FROM   net_vote_detail_table nv
                                                                        LEFT JOIN non_min_holder_table nmht ON nmht.meeting_id = nv.meeting_id
                                                                        AND nmht.holder_name = nv.holder_name
                                                                        AND nmht.certificate_id = nv.certificate_id
                                                                        AND nmht.a_b_distinguish = nv.a_b_distinguish
                                                                        LEFT JOIN directors_info_table dit ON dit.meeting_id = nv.meeting_id
                                                                        AND dit.directors_name = nv.holder_name
                                                                        AND dit.certificate_id = nv.certificate_id
                                                                        LEFT JOIN roster_big_holder_table rbht ON nv.meeting_id = rbht.meeting_id
                                                                        AND nv.holder_name = rbht.holder_name
                                                                        AND nv.certificate_id = rbht.certificate_id
                                                                        LEFT JOIN live_net_conflict_manage_table lncmt ON nv.meeting_id = lncmt.meeting_id
                                                                        AND nv.holder_name = lncmt.holder_name
                                                                        AND nv.certificate_id = lncmt.certificate_id
                                                                WHERE  nv.meeting_id = @meeting_id
                                                                        AND nv.motion_id = @motion_id
                                                                        AND nmht.create_user IS NULL
                                                                        AND dit.create_user IS NULL
                                                                        AND rbht.create_user IS NULL
                                                                        AND (lncmt.if_live_net = 1
                                                                        OR  lncmt.if_live_net IS NULL)
                                                                        AND nv.a_b_distinguish = 0
                                                                        AND nv.if_repair_ticket = 0
                                                                        AND nv.if_invalid_ticket = 0
                                                                        AND (nv.vote_status = 0
                                                                        OR  nv.vote_status IS NULL))) MinAoppose,
                                                        (SELECT SUM (a_min_holder_waiver_cnt) AS a_min_holder_waiver_cnt
                                                        FROM   (SELECT CASE nv.if_collection_account WHEN 0 THEN IFNULL (nv.vote_count, 0) WHEN 1 THEN IFNULL (collection_account_waiver_cnt, 0) ELSE 0 END AS a_min_holder_waiver_cnt
                                                                FROM   net_vote_detail_table nv
                                                                        LEFT JOIN non_min_holder_table nmht ON nmht.meeting_id = nv.meeting_id
                                                                        AND nmht.holder_name = nv.holder_name
                                                                        AND nmht.certificate_id = nv.certificate_id
                                                                        AND nmht.a_b_distinguish = nv.a_b_distinguish
                                                                        LEFT JOIN directors_info_table dit ON dit.meeting_id = nv.meeting_id
                                                                        AND dit.directors_name = nv.holder_name
                                                                        AND dit.certificate_id = nv.certificate_id
                                                                        LEFT JOIN roster_big_holder_table rbht ON nv.meeting_id = rbht.meeting_id
                                                                        AND nv.holder_name = rbht.holder_name
                                                                        AND nv.certificate_id = rbht.certificate_id
                                                                        LEFT JOIN live_net_conflict_manage_table lncmt ON nv.meeting_id = lncmt.meeting_id
                                                                        AND nv.holder_name = lncmt.holder_name
                                                                        AND nv.certificate_id = lncmt.certificate_id
                                                                WHERE  nv.meeting_id = @meeting_id
                                                                        AND nv.motion_id = @motion_id
                                                                        AND nmht.create_user IS NULL
                                                                        AND dit.create_user IS NULL
                                                                        AND rbht.create_user IS NULL
                                                                        AND (lncmt.if_live_net = 1
                                                                        OR  lncmt.if_live_net IS NULL)
                                                                        AND nv.if_invalid_ticket = 0
                                                                        AND nv.a_b_distinguish = 0
                                                                        AND (nv.vote_status = 2
                                                                        OR  nv.vote_status IS NULL))) MinAwaiver,
                                                        (SELECT SUM (a_min_holder_not_vote_cnt) AS a_min_holder_not_vote_cnt
                                                        FROM   (SELECT IFNULL(non_vote_cnt,0) AS a_min_holder_not_vote_cnt
                                                                FROM   net_vote_detail_table nv
                                                                        LEFT JOIN non_min_holder_table nmht ON nmht.meeting_id = nv.meeting_id
                                                                        AND nmht.holder_name = nv.holder_name
                                                                        AND nmht.certificate_id = nv.certificate_id
                                                                        AND nmht.a_b_distinguish = nv.a_b_distinguish
                                                                        LEFT JOIN directors_info_table dit ON dit.meeting_id = nv.meeting_id
                                                                        AND dit.directors_name = nv.holder_name
                                                                        AND dit.certificate_id = nv.certificate_id
                                                                        LEFT JOIN roster_big_holder_table rbht ON nv.meeting_id = rbht.meeting_id
                                                                        AND nv.holder_name = rbht.holder_name
                                                                        AND nv.certificate_id = rbht.certificate_id
                                                                        LEFT JOIN live_net_conflict_manage_table lncmt ON nv.meeting_id = lncmt.meeting_id
                                                                        AND nv.holder_name = lncmt.holder_name
                                                                        AND nv.certificate_id = lncmt.certificate_id
                                                                WHERE  nv.meeting_id = @meeting_id
                                                                        AND nv.motion_id = @motion_id
                                                                        AND nmht.create_user IS NULL
                                                                        AND dit.create_user IS NULL
                                                                        AND rbht.create_user IS NULL
                                                                        AND (lncmt.if_live_net = 1
                                                                        OR  lncmt.if_live_net IS NULL)
                                                                        AND nv.if_invalid_ticket = 0
                                                                        AND nv.a_b_distinguish = 0)) MinANot,
                                                        (SELECT SUM (b_min_holder_agree_cnt) AS b_min_holder_agree_cnt
                                                        FROM   (SELECT CASE nv.if_collection_account WHEN 0 THEN IFNULL (nv.vote_count, 0) ELSE IFNULL (collection_account_agree_cnt, 0) END AS b_min_holder_agree_cnt
                                                                FROM   net_vote_detail_table nv
                                                                        LEFT JOIN non_min_holder_table nmht ON nmht.meeting_id = nv.meeting_id
                                                                        AND nmht.holder_name = nv.holder_name
                                                                        AND nmht.certificate_id = nv.certificate_id
                                                                        AND nmht.a_b_distinguish = nv.a_b_distinguish
                                                                        LEFT JOIN directors_info_table dit ON dit.meeting_id = nv.meeting_id
                                                                        AND dit.directors_name = nv.holder_name
                                                                        AND dit.certificate_id = nv.certificate_id
                                                                        LEFT JOIN roster_big_holder_table rbht ON nv.meeting_id = rbht.meeting_id
                                                                        AND nv.holder_name = rbht.holder_name
                                                                        AND nv.certificate_id = rbht.certificate_id
                                                                        LEFT JOIN live_net_conflict_manage_table lncmt ON nv.meeting_id = lncmt.meeting_id
                                                                        AND nv.holder_name = lncmt.holder_name
                                                                        AND nv.certificate_id = lncmt.certificate_id
                                                                WHERE  nv.meeting_id = @meeting_id
                                                                        AND nv.motion_id = @motion_id
                                                                        AND nmht.create_user IS NULL
                                                                        AND dit.create_user IS NULL
                                                                        AND rbht.create_user IS NULL
                                                                        AND (lncmt.if_live_net = 1
                                                                        OR  lncmt.if_live_net IS NULL)
                                                                        AND nv.a_b_distinguish = 1
                                                                        AND nv.if_repair_ticket = 0
                                                                        AND nv.if_invalid_ticket = 0
                                                                        AND (nv.vote_status = 1
                                                                        OR  nv.vote_status IS NULL))) MinBagree,
                                                        (SELECT SUM (b_min_holder_oppose_cnt) AS b_min_holder_oppose_cnt
                                                        FROM   (SELECT CASE nv.if_collection_account WHEN 0 THEN IFNULL (nv.vote_count, 0) WHEN 1 THEN IFNULL (collection_account_oppose_cnt, 0) ELSE 0 END AS b_min_holder_oppose_cnt
                                                                FROM   net_vote_detail_table nv
                                                                        LEFT JOIN non_min_holder_table nmht ON nmht.meeting_id = nv.meeting_id
                                                                        AND nmht.holder_name = nv.holder_name
                                                                        AND nmht.certificate_id = nv.certificate_id
                                                                        AND nmht.a_b_distinguish = nv.a_b_distinguish
                                                                        LEFT JOIN directors_info_table dit ON dit.meeting_id = nv.meeting_id
                                                                        AND dit.directors_name = nv.holder_name
                                                                        AND dit.certificate_id = nv.certificate_id
                                                                        LEFT JOIN roster_big_holder_table rbht ON nv.meeting_id = rbht.meeting_id
                                                                        AND nv.holder_name = rbht.holder_name
                                                                        AND nv.certificate_id = rbht.certificate_id
                                                                        LEFT JOIN live_net_conflict_manage_table lncmt ON nv.meeting_id = lncmt.meeting_id
                                                                        AND nv.holder_name = lncmt.holder_name
                                                                        AND nv.certificate_id = lncmt.certificate_id
                                                                WHERE  nv.meeting_id = @meeting_id
                                                                        AND nv.motion_id = @motion_id
                                                                        AND nmht.create_user IS NULL
                                                                        AND dit.create_user IS NULL
                                                                        AND rbht.create_user IS NULL
                                                                        AND (lncmt.if_live_net = 1
                                                                        OR  lncmt.if_live_net IS NULL)
                                                                        AND nv.a_b_distinguish = 1
                                                                        AND nv.if_repair_ticket = 0
                                                                        AND nv.if_invalid_ticket = 0
                                                                        AND (nv.vote_status = 0
                                                                        OR  nv.vote_status IS NULL))) MinBoppose,
                                                        (SELECT SUM (b_min_holder_waiver_cnt) AS b_min_holder_waiver_cnt
                                                        FROM   (SELECT CASE nv.if_collection_account WHEN 0 THEN IFNULL (nv.vote_count, 0) WHEN 1 THEN IFNULL (collection_account_waiver_cnt, 0) ELSE 0 END AS b_min_holder_waiver_cnt
                                                                FROM   net_vote_detail_table nv
                                                                        LEFT JOIN non_min_holder_table nmht ON nmht.meeting_id = nv.meeting_id
                                                                        AND nmht.holder_name = nv.holder_name
                                                                        AND nmht.certificate_id = nv.certificate_id
                                                                        AND nmht.a_b_distinguish = nv.a_b_distinguish
                                                                        LEFT JOIN directors_info_table dit ON dit.meeting_id = nv.meeting_id
                                                                        AND dit.directors_name = nv.holder_name
                                                                        AND dit.certificate_id = nv.certificate_id
                                                                        LEFT JOIN roster_big_holder_table rbht ON nv.meeting_id = rbht.meeting_id
                                                                        AND nv.holder_name = rbht.holder_name
                                                                        AND nv.certificate_id = rbht.certificate_id
                                                                        LEFT JOIN live_net_conflict_manage_table lncmt ON nv.meeting_id = lncmt.meeting_id
                                                                        AND nv.holder_name = lncmt.holder_name
                                                                        AND nv.certificate_id = lncmt.certificate_id
                                                                WHERE  nv.meeting_id = @meeting_id
                                                                        AND nv.motion_id = @motion_id
                                                                        AND nmht.create_user IS NULL
                                                                        AND dit.create_user IS NULL
                                                                        AND rbht.create_user IS NULL
                                                                        AND (lncmt.if_live_net = 1
                                                                        OR  lncmt.if_live_net IS NULL)
                                                                        AND nv.if_invalid_ticket = 0
                                                                        AND nv.a_b_distinguish = 1
                                                                        AND (nv.vote_status = 2
                                                                        OR  nv.vote_status IS NULL))) MinBwaiver,
                                                        (SELECT SUM (b_min_holder_not_vote_cnt) AS b_min_holder_not_vote_cnt
                                                        FROM   (SELECT IFNULL(non_vote_cnt,0) AS b_min_holder_not_vote_cnt
                                                                FROM   net_vote_detail_table nv
                                                                        LEFT JOIN non_min_holder_table nmht ON nmht.meeting_id = nv.meeting_id
                                                                        AND nmht.holder_name = nv.holder_name
                                                                        AND nmht.certificate_id = nv.certificate_id
                                                                        AND nmht.a_b_distinguish = nv.a_b_distinguish
                                                                        LEFT JOIN directors_info_table dit ON dit.meeting_id = nv.meeting_id
                                                                        AND dit.directors_name = nv.holder_name
                                                                        AND dit.certificate_id = nv.certificate_id
                                                                        LEFT JOIN roster_big_holder_table rbht ON nv.meeting_id = rbht.meeting_id
                                                                        AND nv.holder_name = rbht.holder_name
                                                                        AND nv.certificate_id = rbht.certificate_id
                                                                        LEFT JOIN live_net_conflict_manage_table lncmt ON nv.meeting_id = lncmt.meeting_id
                                                                        AND nv.holder_name = lncmt.holder_name
                                                                        AND nv.certificate_id = lncmt.certificate_id
                                                                WHERE  nv.meeting_id = @meeting_id
                                                                        AND nv.motion_id = @motion_id
                                                                        AND nmht.create_user IS NULL
                                                                        AND dit.create_user IS NULL
                                                                        AND rbht.create_user IS NULL
                                                                        AND (lncmt.if_live_net = 1
                                                                        OR  lncmt.if_live_net IS NULL)
                                                                        AND nv.if_invalid_ticket = 0
                                                                        AND nv.a_b_distinguish = 1)) MinBNot", param);
            // Every block is an ungrouped SUM wrapped in IFNULL, so a motion_id with no vote rows
            // still yields one row of zeros. Any other if_collection_account value makes the agree
            // blocks fall to ELSE and use collection_account_agree_cnt, while the oppose and
            // waiver blocks add 0. The not-vote blocks sum non_vote_cnt whatever the vote_status
            // is.
            if (Utility.JudgeDs(motionNetCountDetail))
            { return null; }

            #endregion

            // Takes that single row. Every count in it is a plain sum of shares, with no ratio or
            // percentage computed.
            return ModelHandler<MotionNetCountDetailDTO>
                                 .FillModel(motionNetCountDetail).ElementAt(0);
        }

        /// <summary>
        /// 读取所有的需要表决的议案的数据
        /// </summary>
        internal ObservableCollection<motionInfoEntity> selectVoteMotion()
        {
            #region 参数

            // Differs from selectALLMotion only by adding need_vote = 1, so motions that are not
            // put to a vote are left out.
            var param = new SQLiteParameter[]{
                                                 new SQLiteParameter("@meeting_id",Context.currentMeetingID)
                                             };

            #endregion

            #region SQL

            // A need_vote stored as anything other than 1, NULL included, excludes the motion.
            // SELECT * again passes every column to motionInfoEntity.
            var dsAllMotion = DBService.Query(@"
                                      SELECT *
                                        FROM motion_info_table
                                       WHERE meeting_id = @meeting_id
                                         AND need_vote = 1"
                , param);
            // Returns null when Utility.JudgeDs returns true, for example for a meeting with no
            // motion put to a vote.
            if (Utility.JudgeDs(dsAllMotion))
            { return null; }

            #endregion

            // The rows are mapped in SQLite's returned order, since there is no ORDER BY.
            return ModelHandler<motionInfoEntity>
                                 .FillModel(dsAllMotion);
        }

        /// <summary>
        /// 插入表决的数据结果到motion_net_count_detail_table
        /// </summary>
        internal int insertMotionNetCountDetail(List<MotionNetCountDetailDTO> motionNetentityList)
        {
            // Replaces every stored per-motion network tally for the meeting with the given list.
            // One DELETE by meeting runs first, then one INSERT per DTO, all in one transaction.
            // Any motion absent from the list has no row after commit. The method returns 1 after
            // commit, or 0 after rollbackTrans.
            try
            {
                // The transaction is begun before the list is read, so a null list fails inside
                // the try and goes through rollbackTrans.
                DBService.beginTrans();


                #region
                // Holds the DELETE followed by the inserts, in list order.
                var tranList = new List<TransactionStruct>();

                #region 参数

                // This array is used by the DELETE only; each insert builds its own array below.
                var param = new SQLiteParameter[]{
                                                 new SQLiteParameter("@meeting_id",Context.currentMeetingID)
                                             };
                #endregion

                #region SQL
                // Clears the rows of every motion of the meeting, not only those in the list.
                var sql1 = "delete from motion_net_count_detail_table where meeting_id = @meeting_id";
                // Queued first, so the inserts that follow never sit alongside the previous
                // tallies.
                tranList.Add(new TransactionStruct(sql1, param));

                // An empty list leaves only the DELETE, so the commit clears the meeting's tallies
                // and the method still returns 1. Each entry adds one INSERT, so two entries with
                // the same motion_id produce two INSERT statements.
                for (int i = 0; i < motionNetentityList.Count(); i++)
                {
                    #region 参数

                    // Values are copied straight from the DTO, including the waiver columns that
                    // selectMotionNetCountDetail has already summed with the not-voted shares. No
                    // totals are recomputed here. motion_id must already be set on each DTO,
                    // because that query does not select it.
                    var param1 = new SQLiteParameter[]{
                                                 new SQLiteParameter("@meeting_id",Context.currentMeetingID)
                                                 ,new SQLiteParameter("@motion_id",motionNetentityList[i].motion_id)
                                                 ,new SQLiteParameter("@a_net_agree_cnt",motionNetentityList[i].a_net_agree_cnt)
                                                 ,new SQLiteParameter("@a_net_oppose_cnt",motionNetentityList[i].a_net_oppose_cnt)
                                                 ,new SQLiteParameter("@a_net_waiver_cnt",motionNetentityList[i].a_net_waiver_cnt)
                                                 ,new SQLiteParameter("@a_net_not_vote_cnt",motionNetentityList[i].a_net_not_vote_cnt)
                                                 ,new SQLiteParameter("@b_net_agree_cnt",motionNetentityList[i].b_net_agree_cnt)
                                                 ,new SQLiteParameter("@b_net_oppose_cnt",motionNetentityList[i].b_net_oppose_cnt)
                                                 ,new SQLiteParameter("@b_net_waiver_cnt",motionNetentityList[i].b_net_waiver_cnt)
                                                 ,new SQLiteParameter("@b_net_not_vote_cnt",motionNetentityList[i].b_net_not_vote_cnt)
                                                 ,new SQLiteParameter("@net_min_holder_agree_cnt",motionNetentityList[i].net_min_holder_agree_cnt)
                                                 ,new SQLiteParameter("@net_min_holder_oppose_cnt",motionNetentityList[i].net_min_holder_oppose_cnt)
                                                 ,new SQLiteParameter("@net_min_holder_waiver_cnt",motionNetentityList[i].net_min_holder_waiver_cnt)
                                                 ,new SQLiteParameter("@net_min_holder_not_vote_cnt",motionNetentityList[i].net_min_holder_not_vote_cnt)
                                                 ,new SQLiteParameter("@all_net_agree_cnt",motionNetentityList[i].all_net_agree_cnt)
                                                 ,new SQLiteParameter("@all_net_oppose_cnt",motionNetentityList[i].all_net_oppose_cnt)
                                                 ,new SQLiteParameter("@all_net_waiver_cnt",motionNetentityList[i].all_net_waiver_cnt)
                                                 ,new SQLiteParameter("@all_net_not_vote_cnt",motionNetentityList[i].all_net_not_vote_cnt)
                                                 ,new SQLiteParameter("@update_user",Context.username)
                                                  ,new SQLiteParameter("@create_user",Context.username)
                                             };

                    #endregion

                    // update_time and create_time are stamped from SQLite's local clock when each
                    // insert executes, with %f giving milliseconds. Both user columns take
                    // Context.username.
                    var sql2 = @"insert into 
                                    motion_net_count_detail_table
                                                        (
                                                           meeting_id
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
                                                           ,update_time
                                                           ,create_user
                                                           ,create_time)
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
                                                           ,strftime('%Y-%m-%d %H:%M:%f','now','localtime')
                                                           ,@create_user
                                                           ,strftime('%Y-%m-%d %H:%M:%f','now','localtime'))";

                    // Each insert keeps its own parameter array, so later iterations do not change
                    // the values bound to statements queued earlier.
                    tranList.Add(new TransactionStruct(sql2, param1));
                }
                #endregion
                #endregion

                // Runs the queued statements in order inside the open transaction: the DELETE
                // first, then each insert.
                DBService.excuteTransNoCommit(tranList);

                // Reached only when the DELETE and every insert ran without an exception.
                DBService.commitTrans();

                // Returns 1 whatever the number of inserts, including zero.
                return 1;
            }
            catch
            {
                // Reached on any exception, whether from a null list, a DTO read or a statement.
                // rollbackTrans is called for the whole queued batch, DELETE included.
                DBService.rollbackTrans();
                // The exception is swallowed, so the caller learns only that nothing was saved,
                // not why.
                return 0;
            }
        }
    }
}
