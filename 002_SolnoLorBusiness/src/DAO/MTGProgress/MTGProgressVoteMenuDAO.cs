/*
 * Counts every row of network_vote_info_table for one meeting and returns the count as a long;
 * COUNT(*) includes rows regardless of null columns.
 */
using System;
using SolnoLor.Business.Services;    
using System.Data;                          // DataSet
using System.Data.SQLite;                   // SQLiteParameter
using VOCore.Services;                      // DBService
using SolnoLor.Business.Common;     // context
using log4net;                              // ILog
using SolnoLor.Business.Entity.MTGProgress;

namespace SolnoLor.Business.DAO.MTGProgress
{
    public class MTGProgressVoteMenuDAO
    {
        /// <summary>
        /// 取得会议id对应的网络投票表信息的个数
        /// </summary>
        /// <param name="meetingId">会议id</param>
        /// <returns>会议id对应的网络投票表信息的个数</returns>
        public long GetNetworkVoteInfoCount(string meetingId)
        {
            // SQL文
            string sSql = @" SELECT
                                       COUNT(*)
                                  FROM 
                                       network_vote_info_table
                                  WHERE
                                       meeting_id = @meeting_id";

            // 参数集合
            SQLiteParameter[] sqlParams = new SQLiteParameter[]
                {
                    new SQLiteParameter("@meeting_id", meetingId)
                };

            // The scalar from GetSingle is turned into text and parsed with Int64.Parse. A meeting
            // with no network vote rows returns 0, since COUNT(*) still produces a single row.
            return Int64.Parse(DBService.GetSingle(sSql, sqlParams).ToString());
        }
    }
}
