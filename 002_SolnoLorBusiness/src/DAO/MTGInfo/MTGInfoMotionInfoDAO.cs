/*
 * Reads and updates the motion data of one meeting: motions with their code-table names,
 * avoid-voter lists, mutex groups, and the per-motion independent small-holder counting flag. Each
 * list read runs parameterised SQL through DBService.Query and returns null when Utility.JudgeDs
 * returns true. Otherwise it maps rows into MTGInfoMotionInfoEntity, so one entity type carries
 * different columns depending on the query. Deletes go through ExecuteSql and return its result.
 * The flag update batches one statement per motion into a single excuteTransNoCommit call. Rows
 * from GetMotionAndChildMotionAvoidVoteInfoList carry exactly the fields that
 * DeleteHolderVoteDetail matches on.
 */
using log4net;
using SolnoLor.Business.Common;
using SolnoLor.Business.Entity;
using SolnoLor.Business.Entity.MTGInfo;
using SolnoLor.Business.Services;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SQLite;
using VOCore.Services;

namespace SolnoLor.Business.DAO.MTGInfo
{
    /// <summary>
    /// 议案管理类
    /// </summary>
    public class MTGInfoMotionInfoDAO
    {
        /// <summary>
        /// The logger is keyed to BusinessModule, as in HomeIndexDAO, so entries appear under that
        /// logger's name.
        /// </summary>
        public readonly ILog m_Logger = LogManager.GetLogger(typeof(BusinessModule));

        /// <summary>
        /// 取得会议id对应的议案信息列表
        /// </summary>
        /// <param name="meetingId">会议ID</param>
        /// <returns>会议id对应的议案信息列表</returns>
        public ObservableCollection<MTGInfoMotionInfoEntity> GetMotionInfoList(string meetingId)
        {
            m_Logger.Info("取得会议id对应的议案信息列表 开始");

            #region sql

            // Returns every motion of the meeting in bill_no_sort order. IFNULL turns a NULL
            // father_motion_id into '' so top-level motions carry an empty string. The need_vote
            // and motion_type names come from common_code rows with classify_code 3 and 2; the
            // LEFT JOINs keep a motion whose code has no entry, with a NULL name. The subquery
            // counts non-null holder_name values per motion. has_avoid_voters is '1' only when
            // that count is above zero; a motion without avoid_voter_table rows gets NULL from the
            // join, so the test is not true and it falls to '0'.
            var sql = @" 
                                  SELECT
                                      IFNULL(mit.father_motion_id, '') father_motion_id
                                     ,mit.motion_id
                                     ,mit.motion_no
                                     ,mit.motion_name
                                     ,mit.need_vote
                                     ,need_vote_common_code.project_name   need_vote_name
                                     ,mit.motion_type
                                     ,motion_type_common_code.project_name motion_type_name
                                     ,CASE WHEN (avoid_voter.avoid_voters > 0) THEN '1'
                                           ELSE '0' END has_avoid_voters
                                     ,mit.mutex_motion
                                     ,mit.select_person_num
                                     ,mit.min_holder_independent_cnt
                                  FROM
                                      motion_info_table mit
                                  LEFT JOIN common_code need_vote_common_code
                                         ON need_vote_common_code.classify_code = 3
                                        AND need_vote_common_code.project_code = mit.need_vote
                                  LEFT JOIN common_code motion_type_common_code
                                         ON motion_type_common_code.classify_code = 2
                                        AND motion_type_common_code.project_code = mit.motion_type
                                  LEFT JOIN ( SELECT
                                                  meeting_id
                                                 ,motion_id
                                                 ,COUNT(holder_name) avoid_voters
                                              FROM
                                                  avoid_voter_table
                                             WHERE
                                                  meeting_id = @meeting_id
                                             GROUP BY
                                                   meeting_id
                                                  ,motion_id ) avoid_voter
                                         ON mit.meeting_id = avoid_voter.meeting_id
                                        AND mit.motion_id = avoid_voter.motion_id 
                                  WHERE
                                      mit.meeting_id = @meeting_id
                                  ORDER BY
                                      mit.bill_no_sort ASC 
                               ";

            #endregion

            // The one @meeting_id parameter feeds both the outer WHERE and the avoid-voter
            // subquery.
            var sqlparams = new[]
            {
                new SQLiteParameter("@meeting_id", meetingId)
            };

            DataSet ds = DBService.Query(sql, sqlparams);
            // JudgeDs-true yields null, not an empty collection; the end log line is written on
            // both paths.
            if (Utility.JudgeDs(ds))
            {
                m_Logger.Info("取得会议id对应的议案信息列表 结束");
                return null;
            }

            m_Logger.Info("取得会议id对应的议案信息列表 结束");
            return ModelHandler<MTGInfoMotionInfoEntity>.FillModel(ds);
        }

        /// <summary>
        /// 取得会议id对应的所有父议案的回避表决人员信息列表
        /// </summary>
        /// <param name="meetingId">会议ID</param>
        /// <returns>会议id对应的所有父议案的回避表决人员信息列表</returns>
        public ObservableCollection<MTGInfoMotionInfoEntity> GetAvoidVoterList(string meetingId)
        {
            m_Logger.Info("取得会议id对应的所有父议案的回避表决人员信息列表 开始");

            #region sql

            // The INNER JOIN keeps only motions with at least one avoid voter, and GROUP_CONCAT
            // joins their holder names into one comma-separated value. The outer WHERE has no
            // meeting filter of its own; other meetings' motions drop out because the join
            // requires mit.meeting_id to equal the subquery's meeting_id, fixed to @meeting_id.
            // Only parent motions are listed, where father_motion_id is NULL or ''.
            var sql = @" 
                                  SELECT
                                        mit.motion_no
                                       ,mit.motion_name
                                       ,avoid_voter.avoid_personnel
                                       ,mit.motion_id
                                    FROM
                                       motion_info_table mit
                              INNER JOIN ( SELECT
                                                  meeting_id
                                                 ,motion_id
                                                 ,GROUP_CONCAT(holder_name) avoid_personnel
                                             FROM
                                                  avoid_voter_table
                                            WHERE
                                                  meeting_id = @meeting_id
                                         GROUP BY
                                                  meeting_id
                                                 ,motion_id ) avoid_voter
                                          ON mit.meeting_id = avoid_voter.meeting_id
                                         AND mit.motion_id = avoid_voter.motion_id
                                   WHERE
                                        mit.father_motion_id IS NULL
                                     OR mit.father_motion_id = ''
                                  ORDER BY
                                        mit.bill_no_sort ASC
                               ";

            #endregion

            var sqlparams = new[]
            {
                new SQLiteParameter("@meeting_id", meetingId)
            };

            DataSet ds = DBService.Query(sql, sqlparams);
            if (Utility.JudgeDs(ds))
            {
                m_Logger.Info("取得会议id对应的所有父议案的回避表决人员信息列表 结束");
                return null;
            }

            m_Logger.Info("取得会议id对应的所有父议案的回避表决人员信息列表 结束");
            return ModelHandler<MTGInfoMotionInfoEntity>.FillModel(ds);
        }

        /// <summary>
        /// 取得会议id和议案id对应的回避人员信息列表
        /// </summary>
        /// <param name="meetingId">会议ID</param>
        /// <param name="motionId">议案ID</param>
        /// <returns>会议id和议案id对应的回避人员信息列表</returns>
        public ObservableCollection<MTGInfoMotionInfoEntity> GetMotionAvoidVoterList(string meetingId, string motionId)
        {
            m_Logger.Info("取得会议id和议案id对应的回避人员信息列表 开始");

            #region sql

            // The subquery aggregates without GROUP BY, so it always yields exactly one row. With
            // no matching avoid voter, its meeting_id and motion_id are NULL, the INNER JOIN
            // matches nothing and the result is empty. With matches, the result is one row for the
            // requested motion holding all names.
            var sql = @" 
                                  SELECT
                                      mit.motion_no
                                     ,mit.motion_name
                                     ,avoid_voter.avoid_personnel
                                     ,mit.motion_id
                                  FROM
                                      motion_info_table mit
                                  INNER JOIN ( SELECT
                                                    meeting_id
                                                   ,motion_id
                                                   ,GROUP_CONCAT(holder_name) avoid_personnel
                                               FROM
                                                    avoid_voter_table
                                               WHERE
                                                    meeting_id = @meeting_id
                                                AND motion_id = @motion_id ) avoid_voter
                                          ON mit.meeting_id = avoid_voter.meeting_id
                                         AND mit.motion_id = avoid_voter.motion_id
                                  ORDER BY
                                      mit.bill_no_sort ASC
                               ";

            #endregion

            var sqlparams = new[]
            {
                new SQLiteParameter("@meeting_id", meetingId),
                new SQLiteParameter("@motion_id", motionId)
            };

            DataSet ds = DBService.Query(sql, sqlparams);
            if (Utility.JudgeDs(ds))
            {
                m_Logger.Info("取得会议id和议案id对应的回避人员信息列表 结束");
                return null;
            }

            m_Logger.Info("取得会议id和议案id对应的回避人员信息列表 结束");
            return ModelHandler<MTGInfoMotionInfoEntity>.FillModel(ds);
        }

        /// <summary>
        /// 删除会议id和议案id对应的回避表决人员信息
        /// </summary>
        /// <param name="meetingId">会议ID</param>
        /// <param name="motionId">议案ID</param>
        /// <returns>影响行数</returns>
        public int DeleteAvoidVoters(string meetingId, string motionId)
        {
            m_Logger.Info("删除会议id和议案id对应的回避表决人员信息 开始");

            #region sql

            // Only rows stored under this exact motion_id are removed; avoid voters of its child
            // motions, kept under their own motion_id, stay.
            var sql = @" 
                                  DELETE
                                  FROM
                                      avoid_voter_table
                                  WHERE
                                       meeting_id = @meeting_id
                                   AND motion_id = @motion_id
                               ";

            #endregion

            var sqlparams = new[]
            {
                new SQLiteParameter("@meeting_id", meetingId),
                new SQLiteParameter("@motion_id", motionId)
            };

            var rtn = DBService.ExecuteSql(sql, sqlparams);

            m_Logger.Info("删除会议id和议案id对应的回避表决人员信息 结束");

            return rtn;
        }

        /// <summary>
        /// 取得会议id和议案id对应的互斥议案信息列表
        /// </summary>
        /// <param name="meetingId">会议ID</param>
        /// <param name="motionId">议案ID</param>
        /// <returns>会议id和议案id对应的互斥议案信息列表</returns>
        public ObservableCollection<MTGInfoMotionInfoEntity> GetMutexMotionInfoList(string meetingId, string motionId)
        {
            m_Logger.Info("取得会议id和议案id对应的互斥议案信息列表 开始");

            #region SQl

            // The self-join on group_id lists every motion that shares a mutex group with
            // @motion_id, including that motion itself, because its own row also matches its
            // group. A motion with no mutex_motion_table row gives an empty result. The last LEFT
            // JOIN keeps group members that have no motion_info_table row, with NULL number and
            // name.
            var sql = @" 
                                  SELECT
                                       mit.motion_no
                                      ,mit.motion_name
                                  FROM
                                       mutex_motion_table main_mmt
                                  LEFT JOIN
                                       mutex_motion_table other_mmt
                                    ON main_mmt.meeting_id = other_mmt.meeting_id
                                   AND main_mmt.group_id = other_mmt.group_id
                                  LEFT JOIN
                                       motion_info_table mit
                                    ON mit.meeting_id = other_mmt.meeting_id
                                   AND mit.motion_id = other_mmt.motion_id
                                  WHERE
                                       main_mmt.meeting_id = @meeting_id
                                   AND main_mmt.motion_id = @motion_id
                              ORDER BY mit.bill_no_sort ASC 
                               ";

            #endregion

            var sqlparams = new[]
            {
                new SQLiteParameter("@meeting_id", meetingId),
                new SQLiteParameter("@motion_id", motionId)
            };

            DataSet ds = DBService.Query(sql, sqlparams);
            if (Utility.JudgeDs(ds))
            {
                m_Logger.Info("取得会议id和议案id对应的互斥议案信息列表 结束");
                return null;
            }

            m_Logger.Info("取得会议id和议案id对应的互斥议案信息列表 结束");
            return ModelHandler<MTGInfoMotionInfoEntity>.FillModel(ds);
        }

        /// <summary>
        /// 取得会议id和议案id对应的回避表决人数量
        /// </summary>
        /// <param name="meetingId">会议ID</param>
        /// <param name="motionId">议案ID</param>
        /// <returns>会议id和议案id对应的回避表决人数量</returns>
        public long GetMotionAvoidVoterCount(string meetingId, string motionId)
        {
            m_Logger.Info("取得会议id和议案id对应的回避表决人数量 开始");

            #region SQL

            // COUNT(certificate_id) skips rows whose certificate_id is NULL. With no matching
            // rows, the aggregate still returns one row holding 0.
            var sql = @" 
                                  SELECT
                                       COUNT(avt.certificate_id) count
                                    FROM
                                       avoid_voter_table avt
                                   WHERE
                                        avt.meeting_id = @meeting_id
                                    AND avt.motion_id = @motion_id
                               ";

            #endregion

            var sqlparams = new[]
            {
                new SQLiteParameter("@meeting_id", meetingId),
                new SQLiteParameter("@motion_id", motionId)
            };

            object rtn = DBService.GetSingle(sql, sqlparams);

            m_Logger.Info("取得会议id和议案id对应的回避表决人数量 结束");

            // The scalar is parsed through its string form, so a COUNT of 3 comes back as 3L.
            return long.Parse(rtn.ToString());
        }

        /// <summary>
        /// 取得会议id和议案id以及所有子议案对应的回避表决人信息列表
        /// </summary>
        /// <param name="meetingId">会议ID</param>
        /// <param name="motionId">议案ID</param>
        /// <returns>会议id和议案id对应的回避表决人信息列表</returns>
        public ObservableCollection<MTGInfoMotionInfoEntity> GetMotionAndChildMotionAvoidVoteInfoList(string meetingId, string motionId)
        {
            m_Logger.Info("取得会议id和议案id以及所有子议案对应的回避表决人信息列表 开始");

            #region sql

            // The CTE starts from @motion_id and repeatedly adds motions whose father_motion_id is
            // already in the tree, within the same meeting. Example: motion A with children A1 and
            // A2, where A1 has child A1a, gives the tree A, A1, A2, A1a. The LEFT JOIN then yields
            // one row per avoid voter of each tree motion. A motion with none gives one row with
            // NULL certificate_id, holder_name and a_b_distinguish. An unknown motion_id leaves
            // the tree and the result empty.
            var sql = @" 
                                    WITH
                                        motion_info_table_tree AS(
                                            SELECT meeting_id
                                                  ,motion_id
                                              FROM motion_info_table
                                             WHERE meeting_id = @meeting_id
                                               AND motion_id = @motion_id
                                            UNION ALL
                                            SELECT mit.meeting_id
                                                  ,mit.motion_id
                                              FROM motion_info_table_tree tree
                                        INNER JOIN motion_info_table mit
                                                ON tree.motion_id = mit.father_motion_id
                                               AND tree.meeting_id = mit.meeting_id
                                        )
                                    SELECT
                                           motion_tree.meeting_id
                                          ,motion_tree.motion_id
                                          ,avt.certificate_id
                                          ,avt.holder_name
                                          ,avt.a_b_distinguish
                                      FROM
                                           motion_info_table_tree motion_tree
                                 LEFT JOIN avoid_voter_table avt
                                        ON motion_tree.meeting_id = avt.meeting_id
                                       AND motion_tree.motion_id = avt.motion_id
                               ";

            #endregion

            var sqlparams = new[]
            {
                new SQLiteParameter("@meeting_id", meetingId),
                new SQLiteParameter("@motion_id", motionId)
            };

            DataSet ds = DBService.Query(sql, sqlparams);
            if (Utility.JudgeDs(ds))
            {
                m_Logger.Info("取得会议id和议案id以及所有子议案对应的回避表决人信息列表 结束");
                return null;
            }

            m_Logger.Info("取得会议id和议案id以及所有子议案对应的回避表决人信息列表 结束");
            return ModelHandler<MTGInfoMotionInfoEntity>.FillModel(ds);
        }

        /// <summary>
        /// 删除会议id和议案id对应的股东投票明细信息
        /// </summary>
        /// <param name="avoidVoteInfo">股东投票明细信息</param>
        /// <returns>影响行数</returns>
        public int DeleteHolderVoteDetail(MTGInfoMotionInfoEntity avoidVoteInfo)
        {
            m_Logger.Info("删除会议id和议案id对应的股东投票明细信息 开始");

            #region sql

            // All five columns must match, so only that holder's detail on that motion is removed.
            // A row from a tree motion without avoid voters carries NULLs, and "= NULL" is never
            // true in SQL, so nothing is deleted for it.
            var sql = @" 
                                  DELETE
                                    FROM
                                         holder_vote_detail_table
                                   WHERE
                                         meeting_id = @meeting_id
                                     AND motion_id = @motion_id
                                     AND certificate_id = @certificate_id
                                     AND holder_name = @holder_name
                                     AND a_b_distinguish = @a_b_distinguish
                               ";

            #endregion

            var sqlparams = new[]
            {
                new SQLiteParameter("@meeting_id", avoidVoteInfo.meeting_id),
                new SQLiteParameter("@motion_id", avoidVoteInfo.motion_id),
                new SQLiteParameter("@certificate_id", avoidVoteInfo.certificate_id),
                new SQLiteParameter("@holder_name", avoidVoteInfo.holder_name),
                new SQLiteParameter("@a_b_distinguish", avoidVoteInfo.a_b_distinguish)
            };

            var rtn = DBService.ExecuteSql(sql, sqlparams);

            m_Logger.Info("删除会议id和议案id对应的股东投票明细信息 结束");

            return rtn;
        }

        /// <summary>
        /// 更新会议id和议案id对应的 中小股东单独计票 状态
        /// </summary>
        /// <param name="motionInfoList">议案信息列表</param>
        public void UpdateMinHolderIndependentCntToMotionInfo(ObservableCollection<MTGInfoMotionInfoEntity> motionInfoList)
        {
            m_Logger.Info("更新会议id和议案id对应的 中小股东单独计票 状态 开始");

            // Statements are collected first and handed over together in one excuteTransNoCommit
            // call rather than run one by one.
            var transList = new List<TransactionStruct>();

            #region sql
            // update_time is set by SQLite in local time with fractional seconds; update_user
            // comes from Context.username for every row.
            var sql = @" 
                                  UPDATE
                                        motion_info_table
                                     SET
                                        min_holder_independent_cnt = @min_holder_independent_cnt
                                       ,update_user = @update_user
                                       ,update_time = strftime('%Y-%m-%d %H:%M:%f','now','localtime')
                                   WHERE
                                        meeting_id = @meeting_id
                                    AND motion_id = @motion_id
                                ";
            #endregion

            // The SQL text is shared and each motion gets its own parameter array. The meeting
            // comes from Context.currentMeetingID, not from the item, so the list must belong to
            // the current meeting.
            foreach (var item in motionInfoList)
            {
                #region sql

                var sqlparams = new[]
                {
                    new SQLiteParameter("@min_holder_independent_cnt", item.min_holder_independent_cnt),
                    new SQLiteParameter("@meeting_id", Context.currentMeetingID),
                    new SQLiteParameter("@motion_id", item.motion_id),
                    new SQLiteParameter("@update_user", Context.username)
                };

                #endregion

                var tranItem = new TransactionStruct(sql, sqlparams);

                transList.Add(tranItem);
            }

            // An empty list makes no database call at all.
            if (transList.Count > 0)
            {
                DBService.excuteTransNoCommit(transList);
            }

            m_Logger.Info("更新会议id和议案id对应的 中小股东单独计票 状态 结束");
        }
    }
}
