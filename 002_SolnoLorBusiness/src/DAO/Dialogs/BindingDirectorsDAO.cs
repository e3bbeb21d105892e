/*
 * Supports binding rows of directors_info_table to holder records of a meeting, and clearing a
 * meeting's network-vote data. The readers list director rows whose if_matching is '0' or NULL,
 * plus candidate holders from merge_holding_info_table grouped per certificate_id and holder_name
 * and matched to a director by name. saveBindingDirectorsInfo then marks each chosen director row
 * as matched, stores its certificate_id and removes the same holder from non_min_holder_table. Two
 * count checks look for network-vote rows of Context.currentMeetingID, and delNetAllDatas removes
 * a meeting's rows from five tables in one list.
 */
using log4net;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SQLite;
using System.Data;
using NPOI.HSSF.UserModel;

namespace SolnoLor.Business.DAO.Dialogs
{
    /// <summary>
    /// Holds no state other than its logger; every method works from its arguments or from
    /// Business.Common.Context.
    /// </summary>
    public class BindingDirectorsDAO
    {
        /// <summary>
        /// Filed under the BusinessModule type's logger name, as in AddMandataryDAO.
        /// </summary>
        public readonly ILog m_Logger = LogManager.GetLogger(typeof(BusinessModule));

        /// <summary>
        /// 取得会议id对应的未匹配董监高信息列表
        /// </summary>
        /// <param name="meetingId">会议Id</param>
        /// <returns>返回会议Id对应的未匹配董监高信息列表</returns>
        public ObservableCollection<Entity.SingleTable.directorsInfoEntity> getNotBindingDirectorsInfoList(string meetingId)
        {

            // Lists the meeting's directors not yet bound, ordered by number_id. An if_matching of
            // '0' and NULL are both treated as unbound.
            m_Logger.Info("取得会议id对应的未匹配董监高信息列表 开始");

            //根据meetingId查询未匹配的董监高信息列表
            string sql = @" 
                                  SELECT
                                        directors_id
                                       ,number_id
                                       ,directors_name
                                       ,certificate_id
                                       ,directors_position
                                   FROM
                                        directors_info_table
                                  WHERE
                                        meeting_id = @meeting_id
                                    AND (   if_matching = '0'
                                         OR if_matching is NULL )
                               ORDER BY
                                        number_id
                               ";
            SQLiteParameter[] parameters = new SQLiteParameter[]{ 
                new SQLiteParameter("@meeting_id",meetingId)
            };
            DataSet ds = VOCore.Services.DBService.Query(sql, parameters);
            // When JudgeDs returns true, the method returns null instead of an empty collection.
            if (SolnoLor.Business.Common.Utility.JudgeDs(ds))
            {
                m_Logger.Info("取得会议id对应的未匹配董监高信息列表 结束");
                return null;
            }


            m_Logger.Info("取得会议id对应的未匹配董监高信息列表 结束");

            // meeting_id is not among the selected columns, so the rows handed to FillModel carry
            // no meeting value.
            return Services.ModelHandler<Entity.SingleTable.directorsInfoEntity>.FillModel(ds);
        }

        /// <summary>
        /// 保存 绑定的董监高信息列表
        /// </summary>
        /// <param name="directorsInfoList">已绑定的董监高股东信息列表</param>
        public void saveBindingDirectorsInfo(ObservableCollection<Entity.SingleTable.directorsInfoEntity> directorsInfoList)
        {

            // For each director, queues an UPDATE that sets if_matching to '1' and copies the
            // entity's certificate_id onto the director row. It then queues a DELETE of the
            // non_min_holder_table row whose holder_name equals the director's name and whose
            // certificate_id and meeting_id match. For example, two entities produce four
            // statements in the order update, delete, update, delete.
            m_Logger.Info("保存 绑定的董监高信息列表 开始");

            List<VOCore.Services.TransactionStruct> list = new List<VOCore.Services.TransactionStruct>();

            //更新董监高表的绑定状态并补入股东代码
            string sql = @" 
                                  UPDATE
                                        directors_info_table
                                     SET
                                        if_matching = '1'
                                       ,certificate_id = @certificate_id
                                       ,update_user = @update_user
                                       ,update_time = strftime('%Y-%m-%d %H:%M:%f','now','localtime')
                                   WHERE
                                        meeting_id = @meeting_id
                                    AND directors_id = @directors_id
                               ";

            // The director's name is bound as @holder_name, so a holder leaves
            // non_min_holder_table only when its name is spelled exactly as in
            // directors_info_table.
            string deleteSql = @" 
                                  DELETE
                                    FROM
                                        non_min_holder_table
                                   WHERE
                                        holder_name = @holder_name
                                    AND certificate_id = @certificate_id
                                    AND meeting_id = @meeting_id
                               ";

            //遍历绑定的董监高信息List 
            foreach (Entity.SingleTable.directorsInfoEntity de in directorsInfoList)
            {
                //循环取得查询sql的参数、保存sql的参数
                SQLiteParameter[] parameters = new SQLiteParameter[]{ 
                                                                      new SQLiteParameter("@meeting_id",de.meeting_id),
                                                                      new SQLiteParameter("@directors_id",de.directors_id),
                                                                      new SQLiteParameter("@holder_name",de.directors_name),
                                                                      new SQLiteParameter("@certificate_id",de.certificate_id),
                                                                      new SQLiteParameter("@update_user",Business.Common.Context.username)
};

                // One parameter array, built anew for each director, is given to both the UPDATE
                // and the DELETE of that director.
                VOCore.Services.TransactionStruct transUpdate = new VOCore.Services.TransactionStruct(sql, parameters);
                list.Add(transUpdate);

                // Each DELETE is queued right after its UPDATE, so each director's pair stays
                // together in the list.
                VOCore.Services.TransactionStruct transDelete = new VOCore.Services.TransactionStruct(deleteSql, parameters);
                list.Add(transDelete);
            }

            //如果list中的数量大于0，进行保存，否则不进行保存
            if (list.Count > 0)
            {
                // An empty list sends nothing, while a null list throws at the foreach before this
                // point. The list goes to excuteTransNoCommit, not to the ExecuteSqlTran the other
                // write methods use.
                VOCore.Services.DBService.excuteTransNoCommit(list);
            }

            m_Logger.Info("保存 绑定的董监高信息列表 结束");
        }

        /// <summary>
        /// 取得会议id对应的疑似董监高股东信息列表
        /// </summary>
        /// <param name="meetingId">会议Id</param>
        /// <returns>返回会议Id对应的疑似董监高股东信息</returns>
        public ObservableCollection<Entity.Dialogs.BindingDirectorsEntity> getSuspectDirectorsHoldingInfoList(string meetingId)
        {
            // Builds candidate holders for all unbound directors of the meeting. The inner query
            // groups merge_holding_info_table by certificate_id and holder_name, comma-joins the
            // a_b_distinguish display names and the distinct min_security_account values, and sums
            // holding_cnt. For example, one holder with rows of 100 and 50 under two codes becomes
            // one candidate with holding_cnt 150 and both names joined.
            m_Logger.Info("取得会议id对应的疑似董监高股东信息列表 开始");

            //根据会议ID查询出未匹配的疑似董监高股东信息
            string sql = @" 
                                  SELECT
                                         tbl.a_b_distinguish
                                        ,tbl.holder_name
                                        ,tbl.min_security_account
                                        ,tbl.certificate_id
                                        ,tbl.holding_cnt
                                    FROM 
                                         directors_info_table dit
                               LEFT JOIN (
                                         SELECT
                                               mhit.meeting_id
                                              ,GROUP_CONCAT(distinguish_common_code.project_name) a_b_distinguish
                                              ,mhit.holder_name
                                              ,GROUP_CONCAT(DISTINCT mhit.min_security_account) min_security_account
                                              ,mhit.certificate_id
                                              ,SUM(mhit.holding_cnt) holding_cnt
                                          FROM 
                                               merge_holding_info_table mhit
                                     LEFT JOIN common_code distinguish_common_code
                                            ON mhit.a_b_distinguish = distinguish_common_code.project_code
                                           AND distinguish_common_code.classify_code = '1'
                                         WHERE 
                                               mhit.meeting_id = @meeting_id
                                        GROUP BY
                                               mhit.certificate_id
                                              ,mhit.holder_name
                                         ) tbl
                                      ON tbl.holder_name = dit.directors_name
                                     AND tbl.meeting_id = dit.meeting_id
                                   WHERE tbl.meeting_id = @meeting_id
                                     AND (   dit.if_matching IS NULL
                                          OR dit.if_matching = '0')
                                GROUP BY tbl.certificate_id
                                        ,tbl.holder_name
                                ORDER BY tbl.holding_cnt DESC
                                        ,tbl.holder_name
                                        ,tbl.certificate_id
                                        ,tbl.a_b_distinguish
                               ";
            // common_code rows with classify_code '1' supply the display names; a code with no
            // entry yields NULL, which GROUP_CONCAT skips. The WHERE on tbl.meeting_id drops
            // directors that have no same-named holder, despite the LEFT JOIN. The outer GROUP BY
            // merges the repeated rows that arise when two unbound directors share a name.
            SQLiteParameter[] parameters = new SQLiteParameter[]{ 
                new SQLiteParameter("@meeting_id",meetingId)
            };

            DataSet ds = VOCore.Services.DBService.Query(sql, parameters);
            if (SolnoLor.Business.Common.Utility.JudgeDs(ds))
            {
                m_Logger.Info("取得会议id对应的疑似董监高股东信息列表 结束");
                return null;
            }

            m_Logger.Info("取得会议id对应的疑似董监高股东信息列表 结束");

            // Rows come back sorted by summed holding_cnt descending, then by name, certificate_id
            // and the joined a_b_distinguish text.
            return Services.ModelHandler<Entity.Dialogs.BindingDirectorsEntity>.FillModel(ds);
        }

        /// <summary>
        /// 根据meeting_id和director_id查询董监高绑定列表的结果
        /// </summary>
        /// <param name="meetingId">会议Id</param>
        /// <param name="directorId">董监高Id</param>
        /// <returns>返回查询到的董监高绑定列表</returns>
        public ObservableCollection<Entity.SingleTable.directorsInfoEntity> getNotBindingDirectorsInfoList(string meetingId, string directorId)
        {
            // Returns the same columns as the one-argument overload, but for one directors_id and
            // with no if_matching filter, so a row already bound is returned too.
            m_Logger.Info("取得会议id和董监高id对应的未匹配董监高信息列表 开始");

            string sql = @" 
                                  SELECT
                                        directors_id
                                       ,number_id
                                       ,directors_name
                                       ,certificate_id
                                       ,directors_position
                                   FROM
                                        directors_info_table
                                  WHERE
                                        meeting_id = @meeting_id
                                    AND directors_id = @directors_id
                               ";
            SQLiteParameter[] parameters = new SQLiteParameter[]{ 
                new SQLiteParameter("@meeting_id",meetingId),
                new SQLiteParameter("@directors_id",directorId)
            };
            DataSet ds = VOCore.Services.DBService.Query(sql, parameters);
            if (SolnoLor.Business.Common.Utility.JudgeDs(ds))
            {
                m_Logger.Info("取得会议id和董监高id对应的未匹配董监高信息列表 结束");
                return null;
            }

            m_Logger.Info("取得会议id和董监高id对应的未匹配董监高信息列表 结束");

            // Returns null under the JudgeDs check, otherwise one entity per matching row.
            return Services.ModelHandler<Entity.SingleTable.directorsInfoEntity>.FillModel(ds);
        }

        /// <summary>
        /// 取得会议id、董监高姓名对应的疑似董监高股东信息
        /// </summary>
        /// <param name="meetingId">会议Id</param>
        /// <param name="directorName">董监高姓名</param>
        /// <returns>返回会议id、董监高姓名对应的疑似董监高股东信息</returns>
        public ObservableCollection<Entity.Dialogs.BindingDirectorsEntity> getSuspectDirectorsHoldingInfoList(string meetingId, string directorName)
        {
            // Builds candidate holders for one director name, using the same per certificate_id
            // and holder_name grouping as the one-argument overload, restricted to that name. Any
            // certificate_id already bound to a director of that name with if_matching '1' is
            // excluded. For example, if the name is bound under certificate C1 and also holds
            // under C2, only the C2 group is returned.
            m_Logger.Info("取得会议id和董监高姓名对应的疑似董监高股东信息列表 开始");

            //根据会议ID和董监高姓名查询出未匹配的疑似董监高股东信息
            string sql = @" 
                                 SELECT
                                        tbl.a_b_distinguish
                                       ,tbl.holder_name
                                       ,tbl.min_security_account
                                       ,tbl.certificate_id
                                       ,tbl.holding_cnt
                                   FROM (
                                         SELECT
                                               mhit.meeting_id
                                              ,GROUP_CONCAT(distinguish_common_code.project_name) a_b_distinguish
                                              ,mhit.holder_name
                                              ,GROUP_CONCAT(DISTINCT mhit.min_security_account) min_security_account
                                              ,mhit.certificate_id
                                              ,SUM(mhit.holding_cnt) holding_cnt
                                          FROM 
                                               merge_holding_info_table mhit
                                     LEFT JOIN common_code distinguish_common_code
                                            ON mhit.a_b_distinguish = distinguish_common_code.project_code
                                           AND distinguish_common_code.classify_code = '1'
                                         WHERE 
                                               mhit.meeting_id = @meeting_id
                                        GROUP BY
                                               mhit.certificate_id
                                              ,mhit.holder_name
                                         ) tbl
                                  WHERE
                                        tbl.holder_name = @directors_name
                                    AND tbl.meeting_id = @meeting_id
                                    AND tbl.certificate_id NOT IN (
                                                                     SELECT
                                                                            dit.certificate_id
                                                                       FROM 
                                                                            directors_info_table dit
                                                                      WHERE
                                                                            dit.directors_name = @directors_name
                                                                        AND dit.if_matching = '1'
                                                                        AND dit.meeting_id = @meeting_id )
                               ";
            // The name is bound once and used both in the holder filter and inside the NOT IN
            // subquery.
            SQLiteParameter[] parameters = new SQLiteParameter[]{ 
                new SQLiteParameter("@directors_name",directorName),
                new SQLiteParameter("@meeting_id",meetingId)
            };

            DataSet ds = VOCore.Services.DBService.Query(sql, parameters);
            if (SolnoLor.Business.Common.Utility.JudgeDs(ds))
            {
                m_Logger.Info("取得会议id和董监高姓名对应的疑似董监高股东信息列表 结束");
                return null;
            }

            m_Logger.Info("取得会议id和董监高姓名对应的疑似董监高股东信息列表 结束");

            // The query has no ORDER BY, so rows come back in whatever order SQLite yields.
            return Services.ModelHandler<Entity.Dialogs.BindingDirectorsEntity>.FillModel(ds);
        }

        /// <summary>
        /// 取得股东已经绑定的董监高数量
        /// </summary>
        /// <param name="meetingId">会议ID</param>
        /// <param name="certificate_id">持有人证件号码</param>
        /// <param name="holder_name">持有人姓名</param>
        /// <returns>股东已经绑定的董监高数量</returns>
        public long getBindingDirectorsCount(string meetingId, string certificate_id, string holder_name)
        {
            // Counts director rows with if_matching 1 in the meeting whose directors_name and
            // certificate_id equal the given holder's; zero means the holder is bound to no
            // director.
            m_Logger.Info("取得股东已经绑定的董监高数量 开始");

            string sql = @" 
                                  SELECT
                                        COUNT(*)
                                   FROM
                                        directors_info_table
                                  WHERE
                                        certificate_id = @certificate_id
                                    AND directors_name = @holder_name
                                    AND if_matching = 1
                                    AND meeting_id = @meeting_id
                               ";
            SQLiteParameter[] parameters = new SQLiteParameter[]{ 
                new SQLiteParameter("@meeting_id",meetingId),
                new SQLiteParameter("@certificate_id",certificate_id),
                new SQLiteParameter("@holder_name",holder_name)
            };

            var res = VOCore.Services.DBService.GetSingle(sql, parameters);

            m_Logger.Info("取得股东已经绑定的董监高数量 结束");

            // COUNT(*) always yields one value, which long.Parse converts without a null check.
            return long.Parse(res.ToString());
        }

        /// <summary>
        /// 匹配董监高 是否存在网络导入明细
        /// </summary>
        /// <returns></returns>
        public bool isExistNetDataDetail()
        {
            // Reports whether net_vote_detail_table holds any row for the meeting. The meeting
            // comes from Context.currentMeetingID, not an argument, so the check follows whichever
            // meeting is current.
            m_Logger.Info("匹配董监高 是否存在网络导入明细 开始");

            string sql = "";
            sql = @"
                        SELECT COUNT(nvdt.meeting_id) AS detailCount
                          FROM net_vote_detail_table nvdt  
                         WHERE nvdt.meeting_id = @meeting_id
                    ";
            SQLiteParameter[] parameters = new SQLiteParameter[]{
                new SQLiteParameter("@meeting_id",Business.Common.Context.currentMeetingID)
            };

            DataSet ds = VOCore.Services.DBService.Query(sql, parameters);
            // COUNT returns one row even when nothing matches, so Rows[0] always exists. The
            // parsed count decides the result, and 0 gives false.
            if( int.Parse(ds.Tables[0].Rows[0]["detailCount"].ToString()) > 0 )
            {
                m_Logger.Info("匹配董监高 是否存在网络导入明细 结束");
                return true;
            }

            m_Logger.Info("匹配董监高 是否存在网络导入明细 结束");

            return false;
        }

        /// <summary>
        /// 匹配董监高 是否存在网络输入总数
        /// </summary>
        /// <returns></returns>
        public bool isExistNetDataTotal()
        {
            // Makes the same check as isExistNetDataDetail against network_vote_info_table, again
            // scoped by Context.currentMeetingID.
            m_Logger.Info("匹配董监高 是否存在网络输入总数 开始");

            string sql = "";
            sql = @"
                        SELECT COUNT(nvit.meeting_id) AS dataCount
                          FROM network_vote_info_table nvit  
                         WHERE nvit.meeting_id = @meeting_id
                    ";
            SQLiteParameter[] parameters = new SQLiteParameter[]{
                new SQLiteParameter("@meeting_id",Business.Common.Context.currentMeetingID)
            };

            DataSet ds = VOCore.Services.DBService.Query(sql, parameters);
            // The dataCount alias is read back from the single row COUNT always produces.
            if (int.Parse(ds.Tables[0].Rows[0]["dataCount"].ToString()) > 0)
            {
                m_Logger.Info("匹配董监高 是否存在网络输入总数 结束");
                return true;
            }

            m_Logger.Info("匹配董监高 是否存在网络输入总数 结束");

            return false;
        }

        /// <summary>
        /// 匹配董监高 删除网络导入数据
        /// </summary>
        /// <param name="sMeetingId"></param>
        public void delNetAllDatas(string sMeetingId)
        {
            // Clears the meeting's network-vote data from motion_net_count_detail_table,
            // network_vote_info_table, net_vote_detail_table, live_net_conflict_manage_table and
            // network_voters_table, in that order. It uses the sMeetingId argument, not
            // Context.currentMeetingID as the two checks above do.
            m_Logger.Info("匹配董监高 删除网络导入数据 开始");

            List<VOCore.Services.TransactionStruct> list = new List<VOCore.Services.TransactionStruct>();

            VOCore.Services.TransactionStruct transDelete;

            // One parameter array is reused by all five statements, because each filters only on
            // meeting_id.
            SQLiteParameter[] parameters = new SQLiteParameter[]{
                new SQLiteParameter("@meeting_id",sMeetingId)
            };

            //删除网络投票权重统计明细
            transDelete = new VOCore.Services.TransactionStruct(@"
                        DELETE FROM motion_net_count_detail_table
                         WHERE meeting_id = @meeting_id
                    ", parameters);
            list.Add(transDelete);

            //删除网络表决总数表
            transDelete = new VOCore.Services.TransactionStruct(@"
                        DELETE FROM network_vote_info_table
                         WHERE meeting_id = @meeting_id
                    ", parameters);
            list.Add(transDelete);

            //删除网络输入明细表
            transDelete = new VOCore.Services.TransactionStruct(@"
                        DELETE FROM net_vote_detail_table
                         WHERE meeting_id = @meeting_id
                    ", parameters);
            list.Add(transDelete);

            //删除网络冲突管理表
            transDelete = new VOCore.Services.TransactionStruct(@"
                        DELETE FROM live_net_conflict_manage_table
                         WHERE meeting_id = @meeting_id
                    ", parameters);
            list.Add(transDelete);

            // 删除网络投票股东表
            transDelete = new VOCore.Services.TransactionStruct(@"
                        DELETE FROM network_voters_table
                         WHERE meeting_id = @meeting_id
                    ", parameters);
            list.Add(transDelete);

            // All five deletes go to ExecuteSqlTran as one list. A table with no rows for the
            // meeting is left unchanged, and the method returns no row counts.
            VOCore.Services.DBService.ExecuteSqlTran(list);

            m_Logger.Info("匹配董监高 删除网络导入数据 结束");
        }
    }
}
