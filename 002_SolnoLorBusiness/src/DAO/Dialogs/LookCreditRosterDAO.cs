/*
 * Reads the credit-account roster kept in credit_detail_Table for one meeting, either the whole
 * list or only the rows that match a search text, and turns the rows into LookCreditRosterDTO
 * collections through ModelHandler. Both queries bind their inputs as SQLite parameters and sort
 * by credit_holding_cnt, largest first. When Utility.JudgeDs(ds) is true they return null instead
 * of a collection, so callers must handle null.
 */
using System.Collections.ObjectModel;
using System.Data;
using System.Windows;
using VOCore.Services;
using SolnoLor.Business.Common;
using SolnoLor.Business.DTO.Dialogs;
using SolnoLor.Business.Services;
using System.Data.SQLite;
using SolnoLor.Business.Entity.SingleTable;
using SolnoLor.Business.DTO.MTGProgress;
using SolnoLor.Business.Entity.Dialogs;
using SolnoLor.Business.Entity.MTGProgress;

namespace SolnoLor.Business.DAO.Dialogs
{
    class LookCreditRosterDAO
    {
        /// <summary>
        /// 查询导入后信用账号信息
        /// </summary>
        /// <returns></returns>
        public ObservableCollection<LookCreditRosterDTO> getAfterImportCreditInfo(string meetingid)
        {
            // The full roster also selects create_time and record_date, which the search query in
            // getSearchInfo does not read.
            string sql = "";
            sql = @"
                    SELECT
                        credit_account_name                                                
                       ,certificate_id                                                     
                       ,credit_account_code                                                
                       ,securities_name                                                    
                       ,credit_holding_cnt                                                 
                       ,create_time                                                        
                       ,record_date                                                        
                    FROM   
                        credit_detail_Table  
                    WHERE
                         meeting_id = @meeting_id 
                    ORDER BY
                        credit_holding_cnt DESC";
            SQLiteParameter[] parameters = new SQLiteParameter[] { 
                new SQLiteParameter("@meeting_id",meetingid)
            };
            DataSet ds = DBService.Query(sql, parameters);
            // A true result from Utility.JudgeDs gives null rather than an empty collection.
            if (Utility.JudgeDs(ds))
            {
                return null;
            }
            else
            {
                return ModelHandler<LookCreditRosterDTO>.FillModel(ds);
            }
        }

        /// <summary>
        /// 查询搜索匹配信用户信息
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public ObservableCollection<LookCreditRosterDTO> getSearchInfo(string meetingid, string text)
        {
            string sql = "";
            // The text is matched as a substring against name, certificate id and securities name,
            // built with SQLite's || operator. For example, "12" matches any certificate id
            // containing "12". An empty text gives the pattern '%%', which matches every non-null
            // value, so the whole roster of the meeting comes back. A '%' or '_' typed by the user
            // acts as a LIKE wildcard.
            sql = @"SELECT 
                        credit_account_name
                       ,certificate_id                 
                       ,credit_account_code 
                       ,securities_name
                       ,credit_holding_cnt 
                    FROM 
                        credit_detail_Table
                    WHERE 
                        (credit_account_name like '%' || @text || '%' OR certificate_id like '%' || @text || '%' OR securities_name like '%' || @text || '%' ) 
                    AND 
                        meeting_id = @meeting_id
                    ORDER BY
                        credit_holding_cnt DESC";
            SQLiteParameter[] parameters = new SQLiteParameter[] { 
                new SQLiteParameter("@meeting_id",meetingid),
                new SQLiteParameter("@text",text ?? "")
            };
            DataSet ds = DBService.Query(sql, parameters);
            if (Utility.JudgeDs(ds))
            {
                return null;
            }
            else
            {
                return ModelHandler<LookCreditRosterDTO>.FillModel(ds);
            }
        }
    }
}
