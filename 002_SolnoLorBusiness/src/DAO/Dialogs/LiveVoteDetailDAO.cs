/*
 * Builds and runs the live-vote detail queries for one meeting and motion, returning one
 * LiveVoteDetailEntity per holder vote row. Both methods read holder_vote_detail_table joined to
 * the motion, the attending holder, a status code lookup and the live/net conflict record. The
 * second method adds three exclusion joins that drop holders listed as directors, big holders or
 * non-small holders. Each method appends an optional share-class filter and a fixed sort to its
 * SQL text, and builds a parameter array that matches the placeholders it used. Each returns null
 * instead of a collection when Utility.JudgeDs returns true for the result.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SQLite;
using log4net;
using VOCore.Services;
using SolnoLor.Business.Common;
using SolnoLor.Business.Entity.Dialogs;
using SolnoLor.Business.Services;

namespace SolnoLor.Business.DAO.Dialogs
{
    /// <summary>
    /// 现场表决明细页面数据库访问类
    /// </summary>
    public class LiveVoteDetailDAO
    {
        /// <summary>
        /// Logger is taken under the BusinessModule type, so these messages share that module's
        /// logger name rather than one named after this class.
        /// </summary>
        public readonly ILog m_Logger = LogManager.GetLogger(typeof(BusinessModule));

        /// <summary>
        /// 取得会议id和议案id对应的现场表决明细信息列表
        /// </summary>
        /// <param name="meetingId">会议ID</param>
        /// <param name="motionId">议案ID</param>
        /// <returns>持有人列表实体对象</returns>
        public ObservableCollection<LiveVoteDetailEntity> getLiveVoteDetailsInfoList(string meetingId, string motionId, String a_b_distinguish)
        {
            m_Logger.Info("取得会议id和议案id对应的现场表决明细信息列表 开始");

            // The INNER JOINs drop any vote row whose motion, or whose holder (matched on meeting,
            // name, certificate and share class), is missing from motion_info_table or
            // implication_holder_table. The two LEFT JOINs keep such rows: vote_result is null
            // when no code '11' entry matches the row's vote_status, and vote_status becomes 99
            // when the holder has no conflict record. The conflict record is matched without share
            // class, so one record applies to the holder's rows of every class.
            string sSql = @"
                                        SELECT 
                                              hvdt.security_account AS security_account
                                             ,hvdt.holder_name AS holder_name
                                             ,hvdt.certificate_id AS certificate_id
                                             ,hvdt.a_b_distinguish AS a_b_distinguish
                                             ,iht.attend_cnt AS attend_cnt
                                             ,iht.if_collection_account AS if_collection_account
                                             ,mit.motion_type AS motion_type
                                             ,hvdt.sum_motion_holder_vote_cnt AS vote_count
                                             ,hvdt.holder_account_agree_cnt AS agree_cnt
                                             ,hvdt.holder_account_oppose_cnt AS oppose_cnt
                                             ,hvdt.holder_account_waiver_cnt AS waiver_cnt
                                             ,vscd.project_name AS vote_result
                                             ,IFNULL(lncmt.if_live_net, 99) AS vote_status 
                                             ,hvdt.update_time AS vote_time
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
                               ";
            // Any value other than "2", including null, turns on the share-class filter; "2"
            // returns rows of all classes.
            bool filterShare = !"2".Equals(a_b_distinguish);
            if (filterShare)
            {
                // The clause is appended right after the motion condition, so its AND continues
                // the WHERE clause; it has to come before the ORDER BY added next.
                sSql = sSql + " AND hvdt.a_b_distinguish = @a_b_distinguish";
            }
            // Rows are grouped by share class, newest update first within a class, and security
            // account breaks ties between equal update times.
            sSql += " ORDER BY hvdt.a_b_distinguish ASC" +
                                        "          ,hvdt.update_time DESC " +
                                        "          ,hvdt.security_account ASC  ";

            SQLiteParameter[] sqlParams;
            // The same flag chooses the parameter set, so @a_b_distinguish is bound only when its
            // placeholder is in the SQL. For example, "0" yields three parameters and a filtered
            // query, while "2" yields two parameters and no filter.
            if (filterShare)
            {
                sqlParams = new SQLiteParameter[]
                {
                    new SQLiteParameter("@meeting_id",meetingId),
                    new SQLiteParameter("@motion_id",motionId),
                    new SQLiteParameter("@a_b_distinguish",a_b_distinguish)
                };
            }
            else
            {
                sqlParams = new SQLiteParameter[]
                {
                    new SQLiteParameter("@meeting_id",meetingId),
                    new SQLiteParameter("@motion_id",motionId)
                };
            }
            DataSet ds = DBService.Query(sSql, sqlParams);

            // When Utility.JudgeDs returns true the caller receives null, not an empty collection,
            // and must check for it.
            if (Utility.JudgeDs(ds))
            {
                m_Logger.Info("取得会议id和议案id对应的现场表决明细信息列表 结束");
                return null;
            }

            m_Logger.Info("取得会议id和议案id对应的现场表决明细信息列表 结束");
            // Otherwise the rows go to ModelHandler for mapping; the SQL aliases (vote_count,
            // agree_cnt, vote_time and so on) are the column names that mapping sees.
            return ModelHandler<LiveVoteDetailEntity>.FillModel(ds);
        }

        /// <summary>
        /// 取得会议id和议案id对应的中小股东的现场表决明细信息列表
        /// </summary>
        /// <param name="meetingId">会议ID</param>
        /// <param name="motionId">议案ID</param>
        /// <returns>持有人列表实体对象</returns>
        public ObservableCollection<LiveVoteDetailEntity> getLiveMinHolderVoteDetailsInfoList(string meetingId, string motionId, String a_b_distinguish)
        {
            m_Logger.Info("取得会议id和议案id对应的中小股东的现场表决明细信息列表 开始");

            // Same columns, joins, filter and sort as the full list, plus three LEFT JOINs used as
            // exclusions. A row survives only when none of directors_info_table (matched by
            // directors_name), roster_big_holder_table or non_min_holder_table yields a row with a
            // non-null create_user for that meeting, name and certificate. A director whose
            // certificate_id is null cannot match, so clearing it stops the directors table from
            // excluding that holder.
            string sSql = @"
                                       SELECT 
                                             hvdt.security_account AS security_account
                                            ,hvdt.holder_name AS holder_name
                                            ,hvdt.certificate_id AS certificate_id
                                            ,hvdt.a_b_distinguish AS a_b_distinguish
                                            ,iht.attend_cnt AS attend_cnt
                                            ,iht.if_collection_account AS if_collection_account
                                            ,mit.motion_type AS motion_type
                                            ,hvdt.sum_motion_holder_vote_cnt AS vote_count
                                            ,hvdt.holder_account_agree_cnt AS agree_cnt
                                            ,hvdt.holder_account_oppose_cnt AS oppose_cnt
                                            ,hvdt.holder_account_waiver_cnt AS waiver_cnt
                                            ,vscd.project_name AS vote_result
                                            ,IFNULL(lncmt.if_live_net, 99) AS vote_status 
                                            ,hvdt.update_time AS vote_time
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
                               ";
            // Follows the same "2" rule as the full list; the appended AND continues the WHERE
            // after the exclusion conditions.
            bool filterShare = !"2".Equals(a_b_distinguish);
            if (filterShare)
            {
                sSql = sSql + " AND hvdt.a_b_distinguish = @a_b_distinguish";
            }
            sSql += " ORDER BY hvdt.a_b_distinguish ASC" +
                                        "          ,hvdt.update_time DESC " +
                                        "          ,hvdt.security_account ASC  ";
            SQLiteParameter[] sqlParams;
            if (filterShare)
            {
                sqlParams = new SQLiteParameter[]
                {
                    new SQLiteParameter("@meeting_id",meetingId),
                    new SQLiteParameter("@motion_id",motionId),
                    new SQLiteParameter("@a_b_distinguish",a_b_distinguish)
                };
            }
            else
            {
                sqlParams = new SQLiteParameter[]
                {
                    new SQLiteParameter("@meeting_id",meetingId),
                    new SQLiteParameter("@motion_id",motionId)
                };
            }
            DataSet ds = DBService.Query(sSql, sqlParams);

            // Null is returned here too when Utility.JudgeDs returns true.
            if (Utility.JudgeDs(ds))
            {
                m_Logger.Info("取得会议id和议案id对应的中小股东的现场表决明细信息列表 结束");
                return null;
            }

            m_Logger.Info("取得会议id和议案id对应的中小股东的现场表决明细信息列表 结束");
            return ModelHandler<LiveVoteDetailEntity>.FillModel(ds);
        }
    }
}
