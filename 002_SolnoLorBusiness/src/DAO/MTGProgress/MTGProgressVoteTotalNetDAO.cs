/*
 * Reads network-vote figures for a meeting: share totals in network_vote_info_table, per-motion
 * counts in motion_net_count_detail_table, and a count of valid rows in net_vote_detail_table. The
 * row-reading methods bind their ids and run DBService.Query. They return null when
 * Utility.JudgeDs returns true, and otherwise map the first row with ModelHandler.
 * GetNetMotionVoteValidCount builds its SQL like the on-site vote queries, filling {0}, {1} and
 * {2} from min_holder_flg and a_b_distinguish, and returns a scalar count.
 */
using System;
using log4net;                              // ILog
using System.Data.SQLite;                   // SQLiteParameter
using System.Data;                          // DataSet
using VOCore.Services;                      // DBService
using SolnoLor.Business.Entity.SingleTable;
using SolnoLor.Business.Services;
using SolnoLor.Business.Common;

namespace SolnoLor.Business.DAO.MTGProgress
{
    class MTGProgressVoteTotalNetDAO
    {
        #region 成员
        /// <summary>
        /// Logger obtained for the BusinessModule type, so messages carry that logger's name.
        /// </summary>
        public readonly ILog m_Logger = LogManager.GetLogger(typeof(BusinessModule));

        #endregion

        /// <summary>
        /// GetNetMeetingVoteInfo
        /// </summary>
        public networkVoteInfoEntity GetNetMeetingVoteInfo(string meetingId)
        {
            // Six share-count columns are selected, each aliased to its own name.
            // getNetHoldingTotalInfo reads the same table with SELECT * into the same entity type.
            m_Logger.Info("取得会议id对应的网络表决信息 开始");

            // SQL文
            string sSql = @" 
                                SELECT
                                       a_network_vote_shares_cnt  a_network_vote_shares_cnt
                                      ,b_network_vote_shares_cnt  b_network_vote_shares_cnt
                                      ,network_vote_shares_cnt    network_vote_shares_cnt
                                      ,a_min_holder_vote_shares_cnt  a_min_holder_vote_shares_cnt
                                      ,b_min_holder_vote_shares_cnt  b_min_holder_vote_shares_cnt
                                      ,min_holder_vote_shares_cnt    min_holder_vote_shares_cnt
                                  FROM
                                       network_vote_info_table
                                 WHERE
                                       meeting_id = @meeting_id
                               ";

            // 参数集合
            SQLiteParameter[] sqlParams = new SQLiteParameter[]
                {
                    new SQLiteParameter("@meeting_id", meetingId)
                };

            // A true result from Utility.JudgeDs makes the method return null, so callers must
            // handle a missing network vote record.
            DataSet ds = DBService.Query(sSql, sqlParams);

            // 非空判断
            if (Utility.JudgeDs(ds))
            {
                m_Logger.Info("取得会议id对应的网络表决信息 结束");
                return null;
            }

            m_Logger.Info("取得会议id对应的网络表决信息 结束");
            // Only the first row for the meeting is mapped; the SQL does not limit the table to
            // one row per meeting.
            return ModelHandler<networkVoteInfoEntity>.FillModel(ds.Tables[0].Rows[0]);
        }

        /// <summary>
        /// Returns the stored agree, oppose, waiver and not-voted counts for class A, class B,
        /// small holders and all holders for one motion of one meeting. Both ids must match, and
        /// null is returned when Utility.JudgeDs returns true.
        /// </summary>
        public motionNetCountDetailEntity GetNetMotionVoteInfo(string meetingId,string motionId)
        {
            m_Logger.Info("取得会议id和议案id对应的网络投票信息 开始");

            // SQL文
            string sSql = @"
                                SELECT
                                       a_net_agree_cnt    a_net_agree_cnt
                                      ,a_net_oppose_cnt   a_net_oppose_cnt
                                      ,a_net_waiver_cnt   a_net_waiver_cnt
                                      ,a_net_not_vote_cnt a_net_not_vote_cnt
                                      ,b_net_agree_cnt    b_net_agree_cnt
                                      ,b_net_oppose_cnt   b_net_oppose_cnt
                                      ,b_net_waiver_cnt   b_net_waiver_cnt
                                      ,b_net_not_vote_cnt b_net_not_vote_cnt
                                      ,net_min_holder_agree_cnt    net_min_holder_agree_cnt
                                      ,net_min_holder_oppose_cnt   net_min_holder_oppose_cnt
                                      ,net_min_holder_waiver_cnt   net_min_holder_waiver_cnt
                                      ,net_min_holder_not_vote_cnt net_min_holder_not_vote_cnt
                                      ,all_net_agree_cnt    all_net_agree_cnt
                                      ,all_net_oppose_cnt   all_net_oppose_cnt
                                      ,all_net_waiver_cnt   all_net_waiver_cnt
                                      ,all_net_not_vote_cnt all_net_not_vote_cnt
                                 FROM
                                      motion_net_count_detail_table
                                WHERE
                                      motion_id = @motion_id 
                                  AND meeting_id = @meeting_id 
                               ";

            // 参数集合
            SQLiteParameter[] sqlParams = new SQLiteParameter[]
                {
                    new SQLiteParameter("@meeting_id", meetingId),
                    new SQLiteParameter("@motion_id", motionId)
                };

            DataSet ds = DBService.Query(sSql, sqlParams);

            // 非空判断
            if (Utility.JudgeDs(ds))
            {
                m_Logger.Info("取得会议id和议案id对应的网络投票信息 结束");
                return null;
            }

            m_Logger.Info("取得会议id和议案id对应的网络投票信息 结束");
            // When several rows share the motion and meeting ids, only the first is mapped.
            return ModelHandler<motionNetCountDetailEntity>.FillModel(ds.Tables[0].Rows[0]);
        }

        /// <summary>
        /// GetNetMotionVoteValidCount
        /// </summary>
        public long GetNetMotionVoteValidCount(string meetingId, string motionId,string a_b_distinguish,bool min_holder_flg)
        {
            // The fragments defined next mirror the on-site queries but join on nvdt. The
            // exclusion tables therefore match the network voter's name and certificate id, and
            // for non_min_holder_table also its share class.
            m_Logger.Info("取得会议id和议案id对应的有效网络投票明细条数 开始");

            // SQL文--关联条件
            string sSqlMinHolder = @" 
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
                                                     AND nmht.a_b_distinguish = nvdt.a_b_distinguish
                                            ";

            // 中小股东的条件
            string sSqlAndMinHolder = @"
                                               AND dit.create_user IS NULL
                                               AND rbht.create_user IS NULL
                                               AND nmht.create_user IS NULL
                                            ";

            // AB股明细
            string sSqlAndMinHolderA = " AND nvdt.a_b_distinguish = '0' ";
            // In the template, {0} sits right after FROM so the LEFT JOINs attach to nvdt, and {1}
            // and {2} follow the if_invalid_ticket = 0 test, which keeps only rows not marked
            // invalid. COUNT(nvdt.certificate_id) skips rows with a null certificate id.
            string sSqlAndMinHolderB = " AND nvdt.a_b_distinguish = '1' ";

            // SQL文
            string sSql = @"
                               SELECT
                                      COUNT(nvdt.certificate_id) as count
                                 FROM net_vote_detail_table nvdt
                                 {0} 
                                WHERE
                                      nvdt.if_invalid_ticket = 0
                                      {1}
                                      {2}
                                  AND nvdt.motion_id = @motion_id 
                                  AND nvdt.meeting_id = @meeting_id
                               ";


            // 中小股东的场合
            if (min_holder_flg)
            {
                // a_b_distinguish must be non-null for Equals. "0" and "1" add a class filter on
                // nvdt, and other values count both classes.
                if (a_b_distinguish.Equals(0.ToString()))
                {
                    // Example: min_holder_flg true with "0" counts valid class '0' detail rows for
                    // the motion whose holder has no row in any of the three exclusion tables.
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
                    // For all holders the exclusion joins and checks are left out, leaving only
                    // the class filter.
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

            object oCnt = DBService.GetSingle(sSql, sqlParams);

            m_Logger.Info("取得会议id和议案id对应的有效网络投票明细条数 结束");
            // The count is parsed from its string form with Int64.Parse; no matching rows gives 0
            // because COUNT always returns one row.
            return Int64.Parse(oCnt.ToString());
        }

        /// <summary>
        ///  GetNetHoldingInfo
        /// </summary>
        public networkVoteInfoEntity getNetHoldingTotalInfo(string meetingId)
        {
            // SELECT * reads every column of network_vote_info_table for the meeting.
            // GetNetMeetingVoteInfo reads the same table, with six named columns, into the same
            // entity type.
            m_Logger.Info("取得会议id对应的网络股东合计信息 开始");

            // SQL文
            string sSql = @" 
                                SELECT
                                       *
                                  FROM
                                       network_vote_info_table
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

            // Only the first matching row is mapped; when JudgeDs returns true the method returns
            // null without the end log line.
            DataRow dr = ds.Tables[0].Rows[0];

            m_Logger.Info("取得会议id对应的网络股东合计信息 结束");
            return ModelHandler<networkVoteInfoEntity>.FillModel(dr);
        }

    }
}
