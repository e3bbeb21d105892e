/*
 * Reads the net vote detail rows of one meeting and one motion for the network vote detail dialog
 * and maps them into NetVoteDetailEntity lists. Both queries join the motion type, turn the
 * vote_status code into a display name through common_code, and take if_live_net from the conflict
 * table, using 99 when a holder has no conflict row. The second query also drops holders listed as
 * directors, big holders or non-minority holders. Both skip invalid tickets and filter by
 * a_b_distinguish unless the value is "2". Both log a start and an end message and return null
 * when Utility.JudgeDs(ds) is true.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;

using SolnoLor.Business.Entity.Dialogs;
using VOCore.Services;
using System.Data.SQLite;
using SolnoLor.Business.Services;
using SolnoLor.Business.Common;

namespace SolnoLor.Business.DAO.Dialogs
{
    public class NetVoteDetailDAO
    {
        /// <summary>
        /// The logger is named after BusinessModule, not this class, so its messages appear under
        /// that logger's name and settings.
        /// </summary>
        public readonly log4net.ILog m_Logger = log4net.LogManager.GetLogger(typeof(BusinessModule));
        /// <summary>
        /// 查询会议id和议案id对应的网络表决明细信息列表(未导入网络投票信息前)
        /// </summary>
        /// <param name="meetingId">会议id</param>
        /// <returns>会议id和议案id对应的网络表决明细信息列表</returns>
        public ObservableCollection<NetVoteDetailEntity> getNetVoteDetailsInfoList(string meetingId, string motionId, string a_b_distinguish)
        {
            m_Logger.Info("表决明细（网络）弹窗 - 取得会议id和议案id对应的网络表决明细信息列表 开始");
            // The inner join drops any detail row whose motion has no matching motion_info_table
            // row. The LEFT JOIN to common_code (classify_code '11') gives a null vote_result when
            // the code has no entry. A holder with no row in live_net_conflict_manage_table gets
            // vote_status 99 through IFNULL. Only rows with if_invalid_ticket = 0 are listed.
            string tmp_sql = @"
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
                                                      ,nvdt.non_vote_cnt AS non_vote_cnt
                                                      ,vscd.project_name AS vote_result
                                                      ,IFNULL(lncmt.if_live_net, 99) AS vote_status 
                                                      ,nvdt.vote_time AS vote_time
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
                                ";
            // Any a_b_distinguish other than the string "2" adds an equality filter. "2" leaves
            // the filter out, so rows of every a_b_distinguish value come back, and the sort that
            // follows puts them in groups.
            if (!2.ToString().Equals(a_b_distinguish))
            {
                tmp_sql = tmp_sql + " AND nvdt.a_b_distinguish = @a_b_distinguish";
            }
            // 排序
            tmp_sql = tmp_sql + @" ORDER BY nvdt.a_b_distinguish ASC
                                               ,nvdt.vote_time DESC  
                                               ,nvdt.min_security_account ASC  ";

            // @a_b_distinguish is bound even when the filter above was not added to the SQL.
            SQLiteParameter[] parameters = new SQLiteParameter[] { 
                new SQLiteParameter("@meeting_id", meetingId), 
                new SQLiteParameter("@motion_id", motionId),
                new SQLiteParameter("@a_b_distinguish", a_b_distinguish)
            };
            DataSet ds = DBService.Query(tmp_sql, parameters);
            // A true result from Utility.JudgeDs gives null rather than an empty list; the end
            // message is logged on both paths.
            if (Utility.JudgeDs(ds))
            {
                m_Logger.Info("表决明细（网络）弹窗 - 取得会议id和议案id对应的网络表决明细信息列表 结束");
                return null;
            }
            else
            {
                m_Logger.Info("表决明细（网络）弹窗 - 取得会议id和议案id对应的网络表决明细信息列表 结束");
                return ModelHandler<NetVoteDetailEntity>.FillModel(ds);
            }
        }

        /// <summary>
        /// 查询会议id和议案id对应的中小股网络表决明细信息列表(未导入网络投票信息前)
        /// </summary>
        /// <param name="meetingId">会议id</param>
        /// <returns>会议id和议案id对应的网络表决明细信息列表</returns>
        public ObservableCollection<NetVoteDetailEntity> getNetMinHolderVoteDetailsInfoList(string meetingId, string motionId, string a_b_distinguish)
        {
            m_Logger.Info("表决明细（网络）弹窗 - 取得会议id和议案id对应的中小股网络表决明细信息列表 开始");
            // The three extra LEFT JOINs followed by "create_user IS NULL" keep only holders with
            // no matching row, on meeting, name and certificate id, in directors_info_table,
            // roster_big_holder_table or non_min_holder_table. For example, a holder found in
            // roster_big_holder_table has a non-null rbht.create_user and is removed. A matched
            // row with a null create_user would not exclude the holder.
            string tmp_sql = @"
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
                                                   ,nvdt.non_vote_cnt AS non_vote_cnt
                                                   ,vscd.project_name AS vote_result
                                                   ,IFNULL(lncmt.if_live_net, 99) AS vote_status 
                                                   ,nvdt.vote_time AS vote_time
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
                                ";
            // The rule for "2" is the same as in getNetVoteDetailsInfoList: "2" means no
            // a_b_distinguish filter, and any other value filters on an equal value.
            if (!2.ToString().Equals(a_b_distinguish))
            {
                tmp_sql = tmp_sql + " AND nvdt.a_b_distinguish = @a_b_distinguish";
            }
            // 排序
            tmp_sql = tmp_sql + @" ORDER BY nvdt.a_b_distinguish ASC
                                               ,nvdt.vote_time DESC  
                                               ,nvdt.min_security_account ASC   ";

            SQLiteParameter[] parameters = new SQLiteParameter[] { 
                new SQLiteParameter("@meeting_id", meetingId), 
                new SQLiteParameter("@motion_id", motionId),
                new SQLiteParameter("@a_b_distinguish", a_b_distinguish)
            };
            DataSet ds = DBService.Query(tmp_sql, parameters);
            // Null, not an empty list, is returned when Utility.JudgeDs(ds) is true, including
            // when every holder of the motion was excluded as a non-minority holder.
            if (Utility.JudgeDs(ds))
            {
                m_Logger.Info("表决明细（网络）弹窗 - 取得会议id和议案id对应的中小股网络表决明细信息列表 结束");
                return null;
            }
            else
            {
                m_Logger.Info("表决明细（网络）弹窗 - 取得会议id和议案id对应的中小股网络表决明细信息列表 结束");
                return ModelHandler<NetVoteDetailEntity>.FillModel(ds);
            }
        }
    }
}
