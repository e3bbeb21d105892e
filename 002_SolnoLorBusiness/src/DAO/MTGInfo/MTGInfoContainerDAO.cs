/*
 * Counts the rows of implication_holder_table that belong to one meeting and have a non-null
 * certificate_id, and returns the figure as a long.
 */
using System.Data;                          // DataSet
using System.Data.SQLite;                   // SQLiteParameter
using VOCore.Services;                      // DBService
using SolnoLor.Business.Services;   // ModelHandler

namespace SolnoLor.Business.DAO.MTGInfo
{
    class MTGInfoContainerDAO
    {
        /// <summary>
        /// getHolderCount
        /// </summary>
        /// <param name="meetingId">会议id</param>
        /// <returns>会议导入的股东数据条数</returns>
        public long getImplicationHolderCount(string meetingId)
        {
            // SQL文
            string sSql = @"
                        SELECT
                               COUNT(iht.certificate_id) AS holder_Cnt
                          FROM
                               implication_holder_table iht
                         WHERE 
                               iht.meeting_id = @meeting_id 
                    ";

            // 参数
            SQLiteParameter[] sqlParams = new SQLiteParameter[]
            {
                new SQLiteParameter("@meeting_id", meetingId)
            };

            // GetSingle's value is converted through its string form with long.Parse. Because
            // COUNT always returns one row, a meeting with no rows yields 0 instead of an empty
            // result.
            return long.Parse(DBService.GetSingle(sSql, sqlParams).ToString());
        }
    }
}
