/*
 * Reads shareholding rows for a meeting from merge_holding_info_table, and counts a meeting's rows
 * in credit_detail_Table. Each list method binds the meeting id as @meeting_id, runs the query
 * through DBService, and returns null when Utility.JudgeDs returns true. Otherwise it maps the
 * rows with ModelHandler<MTGInfoAfterImportDTO>.FillModel. selectCreditDetailTable takes its
 * meeting id from the shared Context.currentMeetingID instead of a parameter, so that value must
 * be set before it is called. The class keeps no state of its own.
 */
using log4net;                              // ILog
using System;
using System.Collections.ObjectModel;
using System.Data;                          // DataSet
using System.Data.SQLite;
using VOCore.Services;                      // DBService
using SolnoLor.Business.DTO.MTGInfo;
using SolnoLor.Business.Services;   // ModelHandler
using SolnoLor.Business.Common;     // Context

namespace SolnoLor.Business.DAO.MTGInfo
{
    class MTGInfoAfterImportDAO
    {
        /// <summary>
        /// 取得持股信息
        /// </summary>
        /// <returns>持股信息</returns>
        public ObservableCollection<MTGInfoAfterImportDTO> getAfterImportInfo(string id)
        {
            // SQL文
            string sSql = "";
            // Ordering by holding_cnt DESC before LIMIT 100 returns the 100 largest holdings of
            // the meeting; with 250 holders, the 150 smallest are left out.
            sSql 
                = @"
                        SELECT		
                            holder_name				
                            ,certificate_id
                            ,a_b_distinguish		
                            ,min_security_account
                            ,holding_cnt		
                        FROM						
                            merge_holding_info_table
                       WHERE 						
                            meeting_id = @meeting_id
                       ORDER BY
                            holding_cnt DESC
                        Limit 100";

            // 参数
            SQLiteParameter[] sqlParams = new SQLiteParameter[]
            {
                new SQLiteParameter("@meeting_id", id)
            };

            DataSet ds = DBService.Query(sSql, sqlParams);

            // A true result from Utility.JudgeDs makes the method return null instead of an empty
            // collection, so callers must check for null.
            if (Utility.JudgeDs(ds))
            {
                return null;
            }

            return ModelHandler<MTGInfoAfterImportDTO>.FillModel(ds);
        }


        /// <summary>
        /// 检索处理
        /// </summary>
        /// <param name="id">会议ＩＤ</param>
        /// <param name="text">检索条件</param>
        /// <returns>检索结果集合</returns>
        public ObservableCollection<MTGInfoAfterImportDTO> getSearchInfo(string id,string text)
        {
            // SQL文
            string sSql = "";
            // Each of the three columns is matched with a contains pattern built inside SQL, so
            // for text "12" the pattern is '%12%'. Rows are sorted by a_b_distinguish and then by
            // holding_cnt descending, with no row limit, unlike getAfterImportInfo.
            sSql
                = @"SELECT 
                        holder_name	
                        ,certificate_id
                        ,a_b_distinguish 
                        ,min_security_account 
                        ,holding_cnt 
                    FROM 
                        merge_holding_info_table 
                    WHERE 
                        (holder_name like '%' || @search_text || '%' OR certificate_id like '%' || @search_text || '%' OR min_security_account like '%' || @search_text || '%' ) 
                    AND 
                        meeting_id = @meeting_id 
                    ORDER BY 
                        a_b_distinguish 
                        , holding_cnt DESC";
            DataSet ds;

            // A null text is bound as an empty string, which gives the pattern '%%'. That pattern
            // matches every row whose column is not null, so the search lists the whole meeting. A
            // % or _ inside text keeps its LIKE wildcard meaning.
            SQLiteParameter[] sqlParams = new SQLiteParameter[]
            {
                new SQLiteParameter("@meeting_id",id),
                new SQLiteParameter("@search_text", text ?? "")
            };

            ds = DBService.Query(sSql, sqlParams);

            if (Utility.JudgeDs(ds))
            {
                return null;
            }

            return ModelHandler<MTGInfoAfterImportDTO>.FillModel(ds);
        }

        /// <summary>
        /// 取得会议贷券信息
        /// </summary>
        internal bool selectCreditDetailTable()
        {
            
            // SQL文
            string sSql = "";
            // COUNT always yields one row, so GetSingle has a value to parse. The method only
            // answers whether at least one credit_detail_Table row exists for the current meeting.
            sSql
                = @"
                        SELECT		
                            COUNT(meeting_id)
                        FROM						
                            credit_detail_Table
                       WHERE 						
                            meeting_id = @meeting_id
                   ";

            // 参数
            SQLiteParameter[] sqlParams = new SQLiteParameter[]
            {
                new SQLiteParameter("@meeting_id", Context.currentMeetingID)
            };


            // The count is converted through its string form to Decimal: 0 gives false, and 1 or
            // more gives true.
            if (Decimal.Parse(DBService.GetSingle(sSql, sqlParams).ToString()) > 0)
            {
                 
                return true;
            }

            return false;
        }


        /// <summary>
        /// 取得持股信息
        /// </summary>
        /// <returns>持股信息</returns>
        public ObservableCollection<MTGInfoAfterImportDTO> getAfterImportInfoCount(string id)
        {
            // SQL文
            string sSql = "";
            // Only holder_name is selected, so FillModel has just that column to map. The sort
            // matches getSearchInfo and no limit is applied.
            sSql
                = @"
                        SELECT		
                            holder_name		
                        FROM						
                            merge_holding_info_table
                       WHERE 						
                            meeting_id = @meeting_id
                       ORDER BY
                            a_b_distinguish ,
                            holding_cnt DESC
                  ";

            // 参数
            SQLiteParameter[] sqlParams = new SQLiteParameter[]
            {
                new SQLiteParameter("@meeting_id", id)
            };

            DataSet ds = DBService.Query(sSql, sqlParams);

            if (Utility.JudgeDs(ds))
            {
                return null;
            }

            return ModelHandler<MTGInfoAfterImportDTO>.FillModel(ds);
        }

    }
}
