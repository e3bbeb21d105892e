/*
 * Computes on-site voting and attendance totals for a meeting and reads its stored A/B share
 * totals. GetMotionVoteInfo and GetMeetingAttendInfo fill placeholders {0}, {1} and {2} in a SQL
 * template with String.Format. A true min_holder_flg adds three exclusion joins and their null
 * checks. An a_b_distinguish of "0" or "1" adds a share-class filter, and any other value adds
 * none. Both methods count only holders with attend_type '1' or '2' that are not flagged in
 * live_net_conflict_manage_table. Rows are mapped with ModelHandler, and null is returned when
 * Utility.JudgeDs returns true.
 */
using System;
using System.Data;                          // DataSet
using System.Data.SQLite;                   // SQLiteParameter
using VOCore.Services;                      // DBService
using log4net;                              // ILog
using SolnoLor.Business.Entity.MTGProgress;
using SolnoLor.Business.Services;
using SolnoLor.Business.Entity.SingleTable;
using SolnoLor.Business.Common;

namespace SolnoLor.Business.DAO.MTGProgress
{
    public class MTGProgressVoteTotalLiveDAO
    {
        #region 成员
        /// <summary>
        /// Logger obtained for the BusinessModule type, so messages are written under that logger's
        /// name, not this class's.
        /// </summary>
        public readonly ILog m_Logger = LogManager.GetLogger(typeof(BusinessModule));

        #endregion

        /// <summary>
        /// 取得议案id对应的现场表决的投票信息
        /// </summary>
        /// <param name="meetingId">会议id</param>
        /// <param name="motionId">议案id</param>
        /// <param name="a_b_distinguish">A/B区分</param>
        /// <param name="min_holder_flg">中小股东区分</param>
        /// <returns>取得议案id对应的现场表决的投票信息</returns>
        public MTGProgressVoteTotalLiveEntity GetMotionVoteInfo(string meetingId, string motionId, string a_b_distinguish,bool min_holder_flg)
        {
            // The fragments defined next are substituted into the template. The LEFT JOINs reach
            // directors_info_table, roster_big_holder_table and non_min_holder_table on meeting,
            // name and certificate id, with non_min_holder_table also matched on a_b_distinguish.
            // The create_user IS NULL checks then keep only rows for which none of those joins
            // found a row with create_user set, which marks a holder as a small or medium holder
            // here.
            m_Logger.Info("取得议案id对应的现场表决的投票信息 开始");

            // SQL文--关联条件
            string sSqlMinHolder = @" 
                                               LEFT JOIN directors_info_table dit
                                                      ON dit.meeting_id = iht.meeting_id
                                                     AND dit.directors_name = iht.holder_name
                                                     AND dit.certificate_id = iht.certificate_id
                                               LEFT JOIN roster_big_holder_table rbht
                                                      ON rbht.meeting_id = iht.meeting_id
                                                     AND rbht.holder_name = iht.holder_name
                                                     AND rbht.certificate_id = iht.certificate_id
                                               LEFT JOIN non_min_holder_table nmht
                                                      ON nmht.meeting_id = iht.meeting_id
                                                     AND nmht.holder_name = iht.holder_name
                                                     AND nmht.certificate_id = iht.certificate_id
                                                     AND nmht.a_b_distinguish = iht.a_b_distinguish
                                            ";

            // 中小股东的条件
            string sSqlAndMinHolder = @"
                                               AND dit.create_user IS NULL
                                               AND rbht.create_user IS NULL
                                               AND nmht.create_user IS NULL
                                            ";

            // 避嫌人应出席股数 AB股明细
            string sSqlAndMinHolderA = " AND iht.a_b_distinguish = '0' ";
            // The template below cross-joins two aggregate subqueries that each return exactly one
            // row, so the result always has one row. avoid_voter_tbl sums attend_cnt of the
            // holders listed in avoid_voter_table for the motion who attended. vote_tbl sums
            // agree, oppose, waiver and total counts from holder_vote_detail_table for all
            // attending holders who voted on the motion. IFNULL turns the sum of an empty match
            // into 0. Both subqueries repeat {0}, {1} and {2}, so one Format call filters both
            // alike.
            string sSqlAndMinHolderB = " AND iht.a_b_distinguish = '1' ";

            // SQL文
            string sSql = @" SELECT
                                         vote_tbl.agree_cnt
                                        ,vote_tbl.oppose_cnt
                                        ,vote_tbl.waiver_cnt
                                        ,vote_tbl.sum_vote_cnt
                                        ,avoid_voter_tbl.attend_cnt avoid_cnt
                                    FROM 
                                        ( SELECT
                                                 IFNULL(SUM(iht.attend_cnt), 0) attend_cnt
                                            FROM 
                                                 avoid_voter_table avt
                                       LEFT JOIN live_net_conflict_manage_table lncmt
                                              ON lncmt.meeting_id = avt.meeting_id
                                             AND lncmt.holder_name = avt.holder_name
                                             AND lncmt.certificate_id = avt.certificate_id
                                      INNER JOIN implication_holder_table iht
                                              ON iht.meeting_id = avt.meeting_id
                                             AND (iht.attend_type = '1' OR iht.attend_type = '2')    -- 现场或委托出席
                                             AND iht.a_b_distinguish = avt.a_b_distinguish
                                             AND iht.holder_name = avt.holder_name
                                             AND iht.certificate_id = avt.certificate_id
                                                 {0} 
                                           WHERE
                                                 (lncmt.if_live_net IS NULL OR lncmt.if_live_net = 0)
                                                 {1}
                                                 {2}
                                             AND avt.motion_id = @motion_id
                                             AND avt.meeting_id = @meeting_id ) avoid_voter_tbl ,
                                        ( SELECT
                                                 IFNULL(SUM(hvdt.holder_account_oppose_cnt), 0)  AS oppose_cnt
                                                ,IFNULL(SUM(hvdt.holder_account_agree_cnt), 0)   AS agree_cnt
                                                ,IFNULL(SUM(hvdt.holder_account_waiver_cnt), 0)  AS waiver_cnt
                                                ,IFNULL(SUM(hvdt.sum_motion_holder_vote_cnt), 0) AS sum_vote_cnt
                                            FROM 
                                                 holder_vote_detail_table hvdt
                                       LEFT JOIN live_net_conflict_manage_table lncmt
                                              ON lncmt.meeting_id = hvdt.meeting_id
                                             AND lncmt.holder_name = hvdt.holder_name
                                             AND lncmt.certificate_id = hvdt.certificate_id
                                      INNER JOIN implication_holder_table iht
                                              ON (iht.attend_type = '1' OR iht.attend_type = '2')
                                             AND hvdt.meeting_id = iht.meeting_id
                                             AND hvdt.a_b_distinguish = iht.a_b_distinguish
                                             AND hvdt.holder_name = iht.holder_name
                                             AND hvdt.certificate_id = iht.certificate_id
                                                 {0} 
                                           WHERE
                                                 (lncmt.if_live_net IS NULL OR lncmt.if_live_net = 0)
                                                 {1}
                                                 {2}
                                             AND hvdt.motion_id = @motion_id
                                             AND hvdt.meeting_id = @meeting_id ) vote_tbl
                                   ";


            // 中小股东的场合
            if (min_holder_flg)
            {
                // a_b_distinguish is compared with "0" and "1" through Equals, so it must not be
                // null. A value such as "" or "2" falls through to the branch that applies no
                // share-class filter.
                if (a_b_distinguish.Equals(0.ToString()))
                {
                    // For min_holder_flg true and "0", {0} becomes the three LEFT JOINs placed
                    // after the implication_holder_table join, {1} the create_user IS NULL checks,
                    // and {2} " AND iht.a_b_distinguish = '0' ". The same text goes into both
                    // subqueries.
                    sSql = String.Format(sSql, sSqlMinHolder, sSqlAndMinHolder, sSqlAndMinHolderA);
                }
                else if(a_b_distinguish.Equals(1.ToString()))
                {
                    sSql = String.Format(sSql, sSqlMinHolder, sSqlAndMinHolder, sSqlAndMinHolderB);
                }
                else
                {
                    // 包含A/B股
                    sSql = String.Format(sSql, sSqlMinHolder, sSqlAndMinHolder, "");
                }
                
            }
            else
            {
                // 全体股东的场合
                if (a_b_distinguish.Equals(0.ToString()))
                {
                    // For all holders, {0} and {1} are emptied so no exclusion joins are added;
                    // with "0" only the share-class condition remains.
                    sSql = String.Format(sSql, "", "", sSqlAndMinHolderA);
                }
                else if (a_b_distinguish.Equals(1.ToString()))
                {
                    sSql = String.Format(sSql, "", "", sSqlAndMinHolderB);
                }
                else
                {
                    // 包含A/B股
                    sSql = String.Format(sSql, "", "", "");
                }
            }


            // 参数集合
            SQLiteParameter[] sqlParams = new SQLiteParameter[]
                {
                    new SQLiteParameter("@meeting_id", meetingId),
                    new SQLiteParameter("@motion_id", motionId)
                };

            // Both named parameters are bound once and used by both subqueries.
            DataSet ds = DBService.Query(sSql, sqlParams);

            // 非空判断
            if (Utility.JudgeDs(ds))
            {
                m_Logger.Info("取得议案id对应的现场表决的投票信息 结束");
                return null;
            }

            m_Logger.Info("取得议案id对应的现场表决的投票信息 结束");
            // Rows[0] is the single row made by the cross join of the two one-row aggregates. Its
            // agree_cnt, oppose_cnt, waiver_cnt, sum_vote_cnt and avoid_cnt columns are mapped
            // onto the entity.
            return ModelHandler<MTGProgressVoteTotalLiveEntity>.FillModel(ds.Tables[0].Rows[0]);

        }

        /// <summary>
        /// GetMeetingAttendInfo
        /// </summary>
        /// <param name="meetingId">会议id</param>
        /// <param name="a_b_distinguish">A/B区分</param>
        /// <param name="min_holder_flg">中小股东区分</param>
        /// <returns>取得会议id对应的出席信息</returns>
        public MTGProgressVoteTotalLiveEntity GetMeetingAttendInfo(string meetingId, string a_b_distinguish,bool min_holder_flg)
        {
            // The join and condition fragments defined next are the same as in GetMotionVoteInfo
            // and are substituted the same way.
            m_Logger.Info("取得会议id对应的出席信息 开始");

            // SQL文--关联条件
            string sSqlMinHolder = @" 
                                               LEFT JOIN directors_info_table dit
                                                      ON dit.meeting_id = iht.meeting_id
                                                     AND dit.directors_name = iht.holder_name
                                                     AND dit.certificate_id = iht.certificate_id
                                               LEFT JOIN roster_big_holder_table rbht
                                                      ON rbht.meeting_id = iht.meeting_id
                                                     AND rbht.holder_name = iht.holder_name
                                                     AND rbht.certificate_id = iht.certificate_id
                                               LEFT JOIN non_min_holder_table nmht
                                                      ON nmht.meeting_id = iht.meeting_id
                                                     AND nmht.holder_name = iht.holder_name
                                                     AND nmht.certificate_id = iht.certificate_id
                                                     AND nmht.a_b_distinguish = iht.a_b_distinguish
                                            ";

            // 中小股东的条件
            string sSqlAndMinHolder = @"
                                               AND dit.create_user IS NULL
                                               AND rbht.create_user IS NULL
                                               AND nmht.create_user IS NULL
                                            ";

            // AB股明细
            string sSqlAndMinHolderA = " AND iht.a_b_distinguish = '0' ";
            // The query sums attend_cnt and counts distinct certificate ids among attending
            // holders who appear in holder_vote_detail_table for the meeting on any motion. The
            // inner subquery is DISTINCT on name, certificate id and class. That way a holder with
            // vote rows for three motions joins once, instead of having attend_cnt added three
            // times. {0} falls between the conflict join and that inner join, and {1} and {2}
            // follow the attend_type test.
            string sSqlAndMinHolderB = " AND iht.a_b_distinguish = '1' ";

            // SQL文
            string sSql = @" 
                                SELECT
                                       IFNULL(SUM(iht.attend_cnt), 0) attend_share_cnt
                                      ,COUNT(DISTINCT iht.certificate_id) attend_person_cnt
                                  FROM
                                       implication_holder_table iht
                             LEFT JOIN live_net_conflict_manage_table lncmt
                                    ON lncmt.meeting_id = iht.meeting_id
                                   AND lncmt.holder_name = iht.holder_name
                                   AND lncmt.certificate_id = iht.certificate_id
                                       {0} 
                            INNER JOIN (
                                        SELECT
                                               distinct hvdt.holder_name
                                              ,hvdt.certificate_id
                                              ,hvdt.a_b_distinguish
                                          FROM
                                               holder_vote_detail_table hvdt
                                         WHERE
                                               hvdt.meeting_id = @meeting_id
                                       ) tbl
                                    ON tbl.holder_name = iht.holder_name
                                   AND tbl.certificate_id = iht.certificate_id
                                   AND tbl.a_b_distinguish = iht.a_b_distinguish
                                 WHERE
                                       (iht.attend_type = '1' OR iht.attend_type = '2')  -- 现场或委托出席
                                       {1} 
                                       {2}
                                   AND (lncmt.if_live_net IS NULL OR lncmt.if_live_net = 0)
                                   AND iht.meeting_id = @meeting_id
                               ";

            // 中小股东的场合
            if (min_holder_flg)
            {
                // As in GetMotionVoteInfo, a_b_distinguish must not be null, and values other than
                // "0" and "1" drop the share-class filter.
                if (a_b_distinguish.Equals(0.ToString()))
                {
                    // With "0" and min_holder_flg true, only class '0' holders absent from all
                    // three exclusion tables are summed and counted.
                    sSql = String.Format(sSql, sSqlMinHolder, sSqlAndMinHolder, sSqlAndMinHolderA);
                }
                else if (a_b_distinguish.Equals(1.ToString()))
                {
                    sSql = String.Format(sSql, sSqlMinHolder, sSqlAndMinHolder, sSqlAndMinHolderB);
                }
                else
                {
                    // 包含A/B股
                    sSql = String.Format(sSql, sSqlMinHolder, sSqlAndMinHolder, "");
                }

            }
            else
            {
                // 全体股东的场合
                if (a_b_distinguish.Equals(0.ToString()))
                {
                    // In the all-holders case {0} and {1} are empty, so no exclusion joins are
                    // added.
                    sSql = String.Format(sSql, "", "", sSqlAndMinHolderA);
                }
                else if (a_b_distinguish.Equals(1.ToString()))
                {
                    sSql = String.Format(sSql, "", "", sSqlAndMinHolderB);
                }
                else
                {
                    // 包含A/B股
                    sSql = String.Format(sSql, "", "", "");
                }
            }

            // 参数集合
            SQLiteParameter[] sqlParams = new SQLiteParameter[]
                {
                    new SQLiteParameter("@meeting_id", meetingId)
                };

            // attend_person_cnt counts distinct certificate ids, so with no class filter a
            // certificate with both '0' and '1' rows counts as one person, while both attend_cnt
            // values are summed.
            DataSet ds = DBService.Query(sSql, sqlParams);

            // 非空判断
            if (Utility.JudgeDs(ds))
            {
                return null;
            }

            // An aggregate without GROUP BY yields exactly one row, with zeros from IFNULL and
            // COUNT when nothing matches, so Rows[0] is that row.
            DataRow dr = ds.Tables[0].Rows[0];

            m_Logger.Info("取得会议id对应的出席信息 结束");
            return ModelHandler<MTGProgressVoteTotalLiveEntity>.FillModel(dr);

        }

        /// <summary>
        /// GetLiveHoldingInfo
        /// </summary>
        /// <param name="meetingId">会议id</param>
        /// <returns>取得会议id对应的现场股东合计信息</returns>
        public holdingTotalInfoEntity getLiveHoldingTotalInfo(string meetingId)
        {
            // Reads a_total_cnt and b_total_cnt from holding_total_info_table for the meeting,
            // with no filtering by holder or attendance.
            m_Logger.Info("取得会议id对应的现场股东合计信息 开始");

            // SQL文
            string sSql = @" 
                                SELECT
                                       a_total_cnt
                                      ,b_total_cnt
                                  FROM
                                       holding_total_info_table
                                 WHERE
                                       meeting_id = @meeting_id
                               ";

            // 参数集合
            SQLiteParameter[] sqlParams = new SQLiteParameter[]
                {
                    new SQLiteParameter("@meeting_id", meetingId)
                };

            DataSet ds = DBService.Query(sSql, sqlParams);

            // 非空判断
            if (Utility.JudgeDs(ds))
            {
                return null;
            }

            // Only the first row for the meeting is mapped onto holdingTotalInfoEntity; further
            // rows with the same meeting_id are ignored.
            DataRow dr = ds.Tables[0].Rows[0];

            m_Logger.Info("取得会议id对应的现场股东合计信息 结束");
            return ModelHandler<holdingTotalInfoEntity>.FillModel(dr);
        }
    }
}
