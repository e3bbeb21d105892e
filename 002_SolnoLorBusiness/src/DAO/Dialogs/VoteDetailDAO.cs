/*
 * Builds the vote detail lists for one motion of a meeting by merging network votes from
 * net_vote_detail_table with on-site votes from holder_vote_detail_table into one result with
 * identically named columns. Both methods build the same two-branch UNION query. In it, a live_net
 * value taken from live_net_conflict_manage_table (99 when the holder has no row there) decides
 * which branch a holder's rows may come from, and an a_b_distinguish filter is added except when
 * the argument is "2". getAllMinHolderVoteDetailsInfoList adds three left joins that drop holders
 * found in the director, big-holder roster or non-minority tables. Each method returns null when
 * Utility.JudgeDs flags the DataSet, otherwise entities mapped by ModelHandler.
 */
using log4net;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using VOCore.Services;
using SolnoLor.Business.Common;
using SolnoLor.Business.Entity.Dialogs;
using SolnoLor.Business.Services;
using System.Data.SQLite;

namespace SolnoLor.Business.DAO.Dialogs
{
    /// <summary>
    /// 表决明细（全部）弹窗  DAO  
    /// </summary>
    public class VoteDetailDAO
    {
        //log4net日志数据
        public readonly ILog m_Logger = log4net.LogManager.GetLogger(typeof(BusinessModule));

        /// <summary>
        /// 取得全部表决明细信息列表包括现场，网络
        /// </summary>
        /// <param name="meetingId"></param>
        /// <param name="motionId"></param>
        /// <param name="a_b_distinguish"></param>
        /// <returns></returns>
        public ObservableCollection<VoteDetailEntity> getAllVoteDetailsInfoList(string meetingId, string motionId, string a_b_distinguish)
        {
            m_Logger.Info("表决明细（全部）弹窗 - 取得全部表决明细信息列表包括现场，网络 开始");

            // Network branch: the agree, oppose and waiver counts come from the
            // collection_account_* columns. vote_result is the common_code project_name for
            // classify_code '11' matching nvdt.vote_status, and is NULL when no code matches.
            // vote_mode falls back to 99 when NULL. Both live_net and the vote_status alias carry
            // the conflict table's if_live_net, not nvdt.vote_status. Only rows with
            // if_invalid_ticket = 0 pass, and SQLite lets the WHERE clause refer to the live_net
            // alias.
            string strSql = @"          SELECT * FROM ( 
                                            SELECT 
                                                   nvdt.min_security_account AS security_account
                                                  ,nvdt.holder_name AS holder_name
                                                  ,nvdt.certificate_id AS certificate_id
                                                  ,nvdt.a_b_distinguish AS a_b_distinguish
                                                  ,nvdt.attend_cnt AS attend_cnt
                                                  ,nvdt.if_collection_account AS if_collection_account
                                                  ,mit.motion_type AS motion_type
                                                  ,nvdt.vote_count AS vote_count
                                                  ,nvdt.collection_account_agree_cnt AS agree_cnt 
                                                  ,nvdt.collection_account_oppose_cnt AS oppose_cnt
                                                  ,nvdt.collection_account_waiver_cnt AS waiver_cnt
                                                  ,vscd.project_name AS vote_result
                                                  ,IFNULL(lncmt.if_live_net, 99) AS live_net
                                                  ,IFNULL(lncmt.if_live_net, 99) AS vote_status
                                                  ,nvdt.non_vote_cnt AS non_vote_cnt
                                                  ,nvdt.vote_time AS vote_time
                                                  ,IFNULL(nvdt.vote_mode,99) AS vote_mode
                                              FROM
                                                   net_vote_detail_table nvdt
                                        INNER JOIN motion_info_table mit
                                                ON mit.meeting_id = nvdt.meeting_id
                                               AND mit.motion_id = nvdt.motion_id
                                         LEFT JOIN common_code vscd
                                                ON vscd.classify_code = '11'
                                               AND vscd.project_code = nvdt.vote_status
                                         LEFT JOIN live_net_conflict_manage_table lncmt
                                                ON lncmt.meeting_id = nvdt.meeting_id
                                               AND lncmt.holder_name = nvdt.holder_name
                                               AND lncmt.certificate_id = nvdt.certificate_id
                                             WHERE
                                                   nvdt.meeting_id = @meeting_id
                                               AND nvdt.motion_id = @motion_id
                                               AND nvdt.if_invalid_ticket = 0
                                               AND live_net != 0
                                               AND live_net != 2  
                 ";
            // Any value other than "2" adds an exact a_b_distinguish match to this branch. "2"
            // leaves the clause out, so rows of every a_b_distinguish value come back. The same
            // test is repeated for the on-site branch, so both branches are always filtered alike.
            if (!"2".Equals(a_b_distinguish))
            {
                strSql += " AND nvdt.a_b_distinguish = @a_b_distinguish";
            }

            // UNION rather than UNION ALL, so a row identical in every column appears once. The
            // live_net tests of the two branches split holders: a conflict value of 0 keeps only
            // on-site rows, 1 keeps only network rows, 2 keeps neither, and 99 (no conflict row)
            // keeps both.
            strSql += " UNION ";

            // The INNER JOIN drops any on-site vote without an implication_holder_table row on all
            // four keys; attend_cnt and if_collection_account come from that row. vote_count
            // depends on motion_type: '0' or '1' gives attend_cnt, '2' gives
            // sum_motion_holder_vote_cnt, and any other value gives NULL. For example, motion_type
            // '2' with a sum of 30000 and attend_cnt 10000 reports 30000. non_vote_cnt and
            // vote_mode are constant 0, and vote_time is the row's update_time.
            strSql += @"
                                        SELECT 
                                              hvdt.security_account AS security_account
                                             ,hvdt.holder_name AS holder_name
                                             ,hvdt.certificate_id AS certificate_id
                                             ,hvdt.a_b_distinguish AS a_b_distinguish
                                             ,iht.attend_cnt AS attend_cnt
                                             ,iht.if_collection_account AS if_collection_account
                                             ,mit.motion_type AS motion_type
                                             ,(CASE mit.motion_type 
                                                    WHEN '0' THEN iht.attend_cnt
                                                    WHEN '1' THEN iht.attend_cnt
                                                    WHEN '2' THEN hvdt.sum_motion_holder_vote_cnt
                                              END) AS vote_count
                                             ,hvdt.holder_account_agree_cnt AS agree_cnt
                                             ,hvdt.holder_account_oppose_cnt AS oppose_cnt
                                             ,hvdt.holder_account_waiver_cnt AS waiver_cnt
                                             ,vscd.project_name AS vote_result
                                             ,IFNULL(lncmt.if_live_net, 99) AS live_net
                                             ,IFNULL(lncmt.if_live_net, 99) AS vote_status
                                             ,0 AS non_vote_cnt
                                             ,hvdt.update_time AS vote_time
                                             ,0 AS vote_mode
                                         FROM
                                              holder_vote_detail_table hvdt
                                   INNER JOIN motion_info_table mit
                                           ON mit.meeting_id = hvdt.meeting_id
                                          AND mit.motion_id = hvdt.motion_id
                                   INNER JOIN implication_holder_table iht
                                           ON iht.meeting_id = hvdt.meeting_id
                                          AND iht.holder_name = hvdt.holder_name
                                          AND iht.certificate_id = hvdt.certificate_id
                                          AND iht.a_b_distinguish = hvdt.a_b_distinguish
                                    LEFT JOIN common_code vscd
                                           ON vscd.classify_code = '11'
                                          AND vscd.project_code = hvdt.vote_status
                                    LEFT JOIN live_net_conflict_manage_table lncmt
                                           ON lncmt.meeting_id = hvdt.meeting_id
                                          AND lncmt.holder_name = hvdt.holder_name
                                          AND lncmt.certificate_id = hvdt.certificate_id
                                        WHERE
                                              hvdt.meeting_id = @meeting_id
                                          AND hvdt.motion_id = @motion_id
                                          AND live_net != 1
                                          AND live_net != 2 
                        ";
            // Same a_b_distinguish rule as the network branch; the literal above ends in a space,
            // so the appended clause stays separate from the previous condition.
            if (!"2".Equals(a_b_distinguish))
            {
                strSql += " AND hvdt.a_b_distinguish = @a_b_distinguish";
            }
            // The union is wrapped in a subquery so ORDER BY sorts the merged rows:
            // a_b_distinguish ascending, then newest vote_time first, then security_account
            // ascending. Network rows supply min_security_account under that alias.
            strSql += @"  
                                   ) tbl
                                   ORDER BY a_b_distinguish ASC
                                           ,vote_time DESC  
                                           ,security_account ASC  
                                     ";

            // Three named parameters serve both branches; @meeting_id and @motion_id each appear
            // twice in the text, and @a_b_distinguish is in the array even when the clause was not
            // added.
            SQLiteParameter[] parameters = {
                                           new SQLiteParameter("@meeting_id",meetingId),
                                           new SQLiteParameter("@motion_id",motionId),
                                           new SQLiteParameter("@a_b_distinguish",a_b_distinguish)
                                        };
            DataSet ds = DBService.Query(strSql, parameters);

            // When Utility.JudgeDs returns true the caller gets null rather than an empty
            // collection; unlike getHolderListByMeeting, the end log line is written on this path
            // as well.
            if (Utility.JudgeDs(ds))
            {
                m_Logger.Info("表决明细（全部）弹窗 - 取得全部表决明细信息列表包括现场，网络 结束");
                return null;
            }

            m_Logger.Info("表决明细（全部）弹窗 - 取得全部表决明细信息列表包括现场，网络 结束");
            // Otherwise ModelHandler maps each merged row onto a VoteDetailEntity, with the column
            // aliases above naming the values.
            return ModelHandler<VoteDetailEntity>.FillModel(ds);
        }

        /// <summary>
        /// 取得全部中小股表决明细信息列表包括现场，网络
        /// </summary>
        /// <param name="meetingId"></param>
        /// <param name="motionId"></param>
        /// <param name="a_b_distinguish"></param>
        /// <returns></returns>
        public ObservableCollection<VoteDetailEntity> getAllMinHolderVoteDetailsInfoList(string meetingId, string motionId, string a_b_distinguish)
        {
            m_Logger.Info("表决明细（全部）弹窗 - 取得全部中小股表决明细信息列表包括现场，网络 开始");

            // Same network branch as getAllVoteDetailsInfoList, plus three LEFT JOINs on meeting,
            // name and certificate. directors_info_table matches holder_name against
            // directors_name. The create_user IS NULL tests turn the joins into exclusions: a vote
            // row stays only if each join finds no row, or finds one whose create_user is NULL. A
            // holder present in roster_big_holder_table with a create_user set is therefore
            // dropped.
            string strSql = @"          SELECT * FROM ( 
                                            SELECT 
                                                   nvdt.min_security_account AS security_account
                                                  ,nvdt.holder_name AS holder_name
                                                  ,nvdt.certificate_id AS certificate_id
                                                  ,nvdt.a_b_distinguish AS a_b_distinguish
                                                  ,nvdt.attend_cnt AS attend_cnt
                                                  ,nvdt.if_collection_account AS if_collection_account
                                                  ,mit.motion_type AS motion_type
                                                  ,nvdt.vote_count AS vote_count
                                                  ,nvdt.collection_account_agree_cnt AS agree_cnt 
                                                  ,nvdt.collection_account_oppose_cnt AS oppose_cnt
                                                  ,nvdt.collection_account_waiver_cnt AS waiver_cnt
                                                  ,vscd.project_name AS vote_result
                                                  ,IFNULL(lncmt.if_live_net, 99) AS live_net 
                                                  ,IFNULL(lncmt.if_live_net, 99) AS vote_status
                                                  ,nvdt.non_vote_cnt AS non_vote_cnt
                                                  ,nvdt.vote_time AS vote_time
                                                  ,IFNULL(nvdt.vote_mode,99) AS vote_mode
                                              FROM
                                                   net_vote_detail_table nvdt
                                        INNER JOIN motion_info_table mit
                                                ON mit.meeting_id = nvdt.meeting_id
                                               AND mit.motion_id = nvdt.motion_id
                                         LEFT JOIN common_code vscd
                                                ON vscd.classify_code = '11'
                                               AND vscd.project_code = nvdt.vote_status
                                         LEFT JOIN live_net_conflict_manage_table lncmt
                                                ON lncmt.meeting_id = nvdt.meeting_id
                                               AND lncmt.holder_name = nvdt.holder_name
                                               AND lncmt.certificate_id = nvdt.certificate_id
                                         LEFT JOIN directors_info_table dit
                                                ON dit.meeting_id = nvdt.meeting_id
                                               AND dit.directors_name = nvdt.holder_name
                                               AND dit.certificate_id = nvdt.certificate_id
                                         LEFT JOIN roster_big_holder_table rbht
                                                ON rbht.meeting_id = nvdt.meeting_id
                                               AND rbht.holder_name = nvdt.holder_name
                                               AND rbht.certificate_id = nvdt.certificate_id
                                         LEFT JOIN non_min_holder_table nmht
                                                ON nmht.meeting_id = nvdt.meeting_id
                                               AND nmht.holder_name = nvdt.holder_name
                                               AND nmht.certificate_id = nvdt.certificate_id
                                             WHERE
                                                   dit.create_user IS NULL
                                               AND rbht.create_user IS NULL
                                               AND nmht.create_user IS NULL
                                               AND nvdt.meeting_id = @meeting_id
                                               AND nvdt.motion_id = @motion_id
                                               AND nvdt.if_invalid_ticket = 0
                                               AND live_net != 0
                                               AND live_net != 2  
                 ";
            // As in the unfiltered list, "2" means no a_b_distinguish restriction and any other
            // value must match exactly.
            if (!"2".Equals(a_b_distinguish))
            {
                strSql += " AND nvdt.a_b_distinguish = @a_b_distinguish";
            }

            // UNION removes fully identical rows. The live_net conditions split holders between
            // the branches exactly as in getAllVoteDetailsInfoList.
            strSql += " UNION ";

            // On-site branch with the same three exclusion joins and create_user IS NULL tests, so
            // a holder is removed from both branches consistently. vote_count uses the same
            // motion_type CASE, and the INNER JOIN to implication_holder_table still drops votes
            // with no matching holder row.
            strSql += @"
                                        SELECT 
                                              hvdt.security_account AS security_account
                                             ,hvdt.holder_name AS holder_name
                                             ,hvdt.certificate_id AS certificate_id
                                             ,hvdt.a_b_distinguish AS a_b_distinguish
                                             ,iht.attend_cnt AS attend_cnt
                                             ,iht.if_collection_account AS if_collection_account
                                             ,mit.motion_type AS motion_type
                                             ,(CASE mit.motion_type 
                                                    WHEN '0' THEN iht.attend_cnt
                                                    WHEN '1' THEN iht.attend_cnt
                                                    WHEN '2' THEN hvdt.sum_motion_holder_vote_cnt
                                              END) AS vote_count
                                             ,hvdt.holder_account_agree_cnt AS agree_cnt
                                             ,hvdt.holder_account_oppose_cnt AS oppose_cnt
                                             ,hvdt.holder_account_waiver_cnt AS waiver_cnt
                                             ,vscd.project_name AS vote_result
                                             ,IFNULL(lncmt.if_live_net, 99) AS live_net 
                                             ,IFNULL(lncmt.if_live_net, 99) AS vote_status
                                             ,0 AS non_vote_cnt
                                             ,hvdt.update_time AS vote_time
                                             ,0 AS vote_mode
                                         FROM
                                              holder_vote_detail_table hvdt
                                   INNER JOIN motion_info_table mit
                                           ON mit.meeting_id = hvdt.meeting_id
                                          AND mit.motion_id = hvdt.motion_id
                                   INNER JOIN implication_holder_table iht
                                           ON iht.meeting_id = hvdt.meeting_id
                                          AND iht.holder_name = hvdt.holder_name
                                          AND iht.certificate_id = hvdt.certificate_id
                                          AND iht.a_b_distinguish = hvdt.a_b_distinguish
                                    LEFT JOIN common_code vscd
                                           ON vscd.classify_code = '11'
                                          AND vscd.project_code = hvdt.vote_status
                                    LEFT JOIN live_net_conflict_manage_table lncmt
                                           ON lncmt.meeting_id = hvdt.meeting_id
                                          AND lncmt.holder_name = hvdt.holder_name
                                          AND lncmt.certificate_id = hvdt.certificate_id
                                    LEFT JOIN directors_info_table dit
                                           ON dit.meeting_id = hvdt.meeting_id
                                          AND dit.directors_name = hvdt.holder_name
                                          AND dit.certificate_id = hvdt.certificate_id
                                    LEFT JOIN roster_big_holder_table rbht
                                           ON rbht.meeting_id = hvdt.meeting_id
                                          AND rbht.holder_name = hvdt.holder_name
                                          AND rbht.certificate_id = hvdt.certificate_id
                                    LEFT JOIN non_min_holder_table nmht
                                           ON nmht.meeting_id = hvdt.meeting_id
                                          AND nmht.holder_name = hvdt.holder_name
                                          AND nmht.certificate_id = hvdt.certificate_id
                                        WHERE
                                              dit.create_user IS NULL
                                          AND rbht.create_user IS NULL
                                          AND nmht.create_user IS NULL
                                          AND hvdt.meeting_id = @meeting_id
                                          AND hvdt.motion_id = @motion_id
                                          AND live_net != 1 
                                          AND live_net != 2 ";
            // The preceding literal ends with a space, keeping the appended a_b_distinguish clause
            // apart from the live_net condition.
            if (!"2".Equals(a_b_distinguish))
            {
                strSql += " AND hvdt.a_b_distinguish = @a_b_distinguish";
            }
            // Sorting is the same as in the unfiltered list, so both dialogs order rows
            // identically.
            strSql += @"  
                                        ) tbl
                                        ORDER BY a_b_distinguish ASC
                                                ,vote_time DESC  
                                                ,security_account ASC  
                                     ";

            // @meeting_id and @motion_id are each used in both branches, and @a_b_distinguish is
            // bound whether or not the clause was added.
            SQLiteParameter[] parameters = {
                                           new SQLiteParameter("@meeting_id",meetingId),
                                           new SQLiteParameter("@motion_id",motionId),
                                           new SQLiteParameter("@a_b_distinguish",a_b_distinguish)
            };
            DataSet ds = DBService.Query(strSql, parameters);

            // An empty result, as judged by Utility.JudgeDs, yields null after the end log line;
            // callers must handle null.
            if (Utility.JudgeDs(ds))
            {
                m_Logger.Info("表决明细（全部）弹窗 - 取得全部中小股表决明细信息列表包括现场，网络 结束");
                return null;
            }

            m_Logger.Info("表决明细（全部）弹窗 - 取得全部中小股表决明细信息列表包括现场，网络 结束");
            // Rows that survive the exclusions are mapped onto VoteDetailEntity by ModelHandler,
            // in the order set by the ORDER BY.
            return ModelHandler<VoteDetailEntity>.FillModel(ds);
        }
    }
}
