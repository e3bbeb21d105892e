/*
 * Data access for importing a meeting's shareholder roster into SQLite through DBService. The read
 * methods run a parameterized SELECT, map the DataSet with ModelHandler and return the first
 * entity or the whole collection, or null when Utility.JudgeDs returns true for the result. The
 * write methods collect TransactionStruct entries (SQL plus parameters) into a list and hand the
 * list to DBService in one call; the replace-style writes queue a DELETE for the meeting before
 * their inserts, so each call replaces that meeting's rows instead of adding to them. Six write
 * methods use excuteTransNoCommit, while updateMergeHoldingInfo and deleteHoldingTotalInfo use
 * ExecuteSqlTran. selectMergeHoldingInfo derives large-holder rows from the merged holdings and
 * the share totals, in the shape that insertRosterBigHolder stores. The meeting id comes from an
 * argument in most methods but from Context.currentMeetingID in the credit and big-holder inserts,
 * and user stamps always come from Context.username.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.Windows;
using VOCore.Services;
using SolnoLor.Business.Common;
using SolnoLor.Business.Entity.SingleTable;
using SolnoLor.Business.Services;
using log4net;

namespace SolnoLor.Business.DAO.MTGInfo
{
    /// <summary>
    /// 征集委托人名册DAO
    /// </summary>
    public class MTGInfoRosterImportDAO : ViewModelBase
    {
        /// <summary>
        /// 导入进度条
        /// </summary>
        public KeyValuePair<decimal, decimal> process { get; set; }

        /// <summary>
        /// 得到股本信息
        /// </summary>
        /// <returns>股本信息</returns>
        public globleInfoEntity getGlobleinfo()
        {
            // Reads the A and B codes, their abbreviations and s_h_distinguish from globle_info
            // with no WHERE clause, so the method depends on the first mapped row being the
            // settings row it needs.
            string sql = @"SELECT a_code 
                                                          ,b_code
                                                          ,a_abbreviation
                                                          ,b_abbreviation
                                                          ,s_h_distinguish
                                                     FROM globle_info";

            // Runs without parameters through DBService.Query; getGlobleinfoTrans below sends the
            // same SQL through QueryTrans instead.
            var dsRes = DBService.Query(sql);
            // When Utility.JudgeDs returns true for the result set, the caller gets null instead
            // of an entity, so every caller must null-check before reading the codes.
            if (Utility.JudgeDs(dsRes))
            {
                return null;
            }

            // ModelHandler maps every returned row to a globleInfoEntity; ElementAt(0) keeps the
            // first and ignores any further rows.
            var globleInfoList = ModelHandler<globleInfoEntity>.FillModel(dsRes).ElementAt(0);

            return globleInfoList;

        }

        /// <summary>
        /// 得到股本信息(事务)
        /// </summary>
        internal globleInfoEntity getGlobleinfoTrans()
        {
            // Same SQL as getGlobleinfo; only the DBService entry point differs.
            string sql = @"SELECT a_code 
                                                          ,b_code
                                                          ,a_abbreviation
                                                          ,b_abbreviation
                                                          ,s_h_distinguish
                                                     FROM globle_info";

            // QueryTrans takes a parameter array even when the SQL has no placeholders, so an
            // empty SQLiteParameter array is passed here.
            var dsRes = DBService.QueryTrans(sql, new SQLiteParameter[0]);
            // Same empty-result rule as getGlobleinfo: null whenever Utility.JudgeDs returns true.
            if (Utility.JudgeDs(dsRes))
            {
                return null;
            }

            // Only the first mapped row is returned.
            var globleInfoList = ModelHandler<globleInfoEntity>.FillModel(dsRes).ElementAt(0);

            return globleInfoList;
        }

        /// <summary>
        /// 取得特定会议出席代表明细信息
        /// </summary>
        /// <param name="id">会议Id</param> 
        public mergeHoldingInfoEntity getMergeHoldingInfo(string id, string gdmc, string zjdm, string abflg)
        {
            // The four named parameters form the lookup key: meeting, holder name, certificate id
            // and the a_b_distinguish flag. Unlike insertMergeHoldingInfo, nothing is trimmed
            // here, so an argument with surrounding spaces will not match a value that was stored
            // trimmed.
            SQLiteParameter[] parameterStruct = new SQLiteParameter[4];
            parameterStruct[0] = new SQLiteParameter("@meeting_id", id);
            parameterStruct[1] = new SQLiteParameter("@holder_name", gdmc);
            parameterStruct[2] = new SQLiteParameter("@certificate_id", zjdm);
            parameterStruct[3] = new SQLiteParameter("@a_b_distinguish", abflg);


            // Every one of the four columns must match exactly for a row to come back.
            string sql = @"SELECT * FROM merge_holding_info_table 
                                                         WHERE meeting_id = @meeting_id 
                                                         AND holder_name = @holder_name 
                                                         AND certificate_id = @certificate_id 
                                                         AND a_b_distinguish = @a_b_distinguish";

            // Runs the query through the plain Query path with the four parameters bound by name.
            var dsRes = DBService.Query(sql, parameterStruct);
            // Null is returned when Utility.JudgeDs returns true, which callers can use to tell
            // whether the key exists yet.
            if (Utility.JudgeDs(dsRes))
            {
                return null;
            }

            // The first matching row is returned; because there is no ORDER BY, which row comes
            // first is up to SQLite if the key is not unique.
            var OutmeetingInfoList = ModelHandler<mergeHoldingInfoEntity>.FillModel(dsRes).ElementAt(0);

            return OutmeetingInfoList;
        }


        /// <summary>
        /// 合并列表插入
        /// </summary>
        public void insertMergeHoldingInfo(string id, string abflg, List<mergeHoldingInfoEntity> mergeinfoList)
        {
            // Builds one batch: a delete of every row for this meeting and A/B flag, then one
            // insert per list entry. The call therefore replaces that side's merged list. For
            // example, a list of 3 entries gives a batch of 4 statements with the delete first.
            List<TransactionStruct> transStructList = new List<TransactionStruct>();

            // 清除旧的代理人信息
            SQLiteParameter[] parameterStructD = new SQLiteParameter[2];
            // Only the flag is trimmed, both here and in every insert, so the delete and the
            // inserts use the same key value; the meeting id is used as passed.
            parameterStructD[0] = new SQLiteParameter("@meeting_id", id);
            parameterStructD[1] = new SQLiteParameter("@a_b_distinguish", abflg.Trim());
            string strSqlD = @"delete from merge_holding_info_table where meeting_id = @meeting_id and a_b_distinguish = @a_b_distinguish";
            // The delete is queued ahead of the inserts, which is what keeps it from removing the
            // rows that this same batch adds.
            transStructList.Add(new TransactionStruct(strSqlD, parameterStructD));


            // An empty list still produces a batch holding only the delete, which clears the
            // meeting's merged rows for this flag.
            for (int i = 0; i < mergeinfoList.Count; i++)
            {
                //part 执行插入
                SQLiteParameter[] parameterStruct = new SQLiteParameter[12];
                parameterStruct[0] = new SQLiteParameter("@meeting_id", id);
                // Trim is called on holder_name, certificate_id, min_security_account,
                // current_address, telephone and postal_code of every entry. A null in any of them
                // throws NullReferenceException while the list is still being built, before any
                // statement is sent.
                parameterStruct[1] = new SQLiteParameter("@holder_name", mergeinfoList.ElementAt(i).holder_name.Trim());
                parameterStruct[2] = new SQLiteParameter("@certificate_id", mergeinfoList.ElementAt(i).certificate_id.Trim());
                parameterStruct[3] = new SQLiteParameter("@a_b_distinguish", abflg.Trim());
                parameterStruct[4] = new SQLiteParameter("@min_security_account", mergeinfoList.ElementAt(i).min_security_account.Trim());
                // The holding count and ratio are bound as the entity holds them, with no
                // conversion.
                parameterStruct[5] = new SQLiteParameter("@holding_cnt", mergeinfoList.ElementAt(i).holding_cnt);
                parameterStruct[6] = new SQLiteParameter("@holding_cnt_ratio", mergeinfoList.ElementAt(i).holding_cnt_ratio);
                parameterStruct[7] = new SQLiteParameter("@current_address", mergeinfoList.ElementAt(i).current_address.Trim());
                parameterStruct[8] = new SQLiteParameter("@telephone", mergeinfoList.ElementAt(i).telephone.Trim());
                parameterStruct[9] = new SQLiteParameter("@postal_code", mergeinfoList.ElementAt(i).postal_code.Trim());
                // Both the update and the create user come from Context.username; the two
                // timestamps are produced by SQLite inside the statement.
                parameterStruct[10] = new SQLiteParameter("@update_user", Context.username);
                parameterStruct[11] = new SQLiteParameter("@create_user", Context.username);

                // Both timestamps use strftime with 'localtime', which gives local time with %f
                // seconds to three decimals. Both are evaluated in the same statement.
                string strSql = @"insert into 
                              merge_holding_info_table 
                                                        (meeting_id
                                                            ,holder_name
                                                            ,certificate_id
                                                            ,a_b_distinguish
                                                            ,min_security_account
                                                            ,holding_cnt
                                                            ,holding_cnt_ratio
                                                            ,current_address
                                                            ,telephone
                                                            ,postal_code
                                                            ,update_user
                                                            ,update_time
                                                            ,create_user
                                                            ,create_time)
                                                         values
                                                         (@meeting_id
                                                            ,@holder_name
                                                            ,@certificate_id
                                                            ,@a_b_distinguish
                                                            ,@min_security_account
                                                            ,@holding_cnt
                                                            ,@holding_cnt_ratio
                                                            ,@current_address
                                                            ,@telephone
                                                            ,@postal_code
                                                            ,@update_user
                                                            ,strftime('%Y-%m-%d %H:%M:%f','now','localtime')
                                                            ,@create_user
                                                            ,strftime('%Y-%m-%d %H:%M:%f','now','localtime'))";
                // Each row gets its own parameter array and statement. After the loop, the whole
                // list, delete included, goes to DBService.excuteTransNoCommit in a single call.
                transStructList.Add(new TransactionStruct(strSql, parameterStruct));
            }

            //part 事务处理
            DBService.excuteTransNoCommit(transStructList);

        }

        /// <summary>
        /// 得到合并股东信息数据数量
        /// </summary>
        internal ObservableCollection<mergeHoldingInfoEntity> getMergeInfoDataCount(string currentMeetingID)
        {
            // Only holder_name is selected, so the returned entities carry just that column from
            // the database. The collection's Count is the number of merged rows for the meeting.
            SQLiteParameter[] parameterStruct = new SQLiteParameter[1];
            parameterStruct[0] = new SQLiteParameter("@meeting_id", currentMeetingID);
            // There is no a_b_distinguish filter, so rows with the A flag and rows with the B flag
            // are returned together.
            DataSet ds = DBService.Query(@"SELECT holder_name FROM merge_holding_info_table 
                                                         WHERE meeting_id = @meeting_id", parameterStruct);
            // Returns null rather than an empty collection when Utility.JudgeDs returns true, so a
            // caller reading Count must check for null first.
            if (Utility.JudgeDs(ds))
            {
                return null;
            }
            // All rows are mapped here, not only the first.
            ObservableCollection<mergeHoldingInfoEntity> result = ModelHandler<mergeHoldingInfoEntity>.FillModel(ds);

            return result;
        }

        /// <summary>
        /// 更新合并股东信息
        /// </summary>
        public void updateMergeHoldingInfo(string id, string name, string certificateId, string sABFlg, mergeHoldingInfoEntity mergeHoldinginfo)
        {
            // Updates one merged row in place, keyed by meeting, holder name, certificate id and
            // A/B flag. The key columns are never changed, and nothing is inserted if no row
            // matches.
            List<TransactionStruct> transStructList = new List<TransactionStruct>();

            SQLiteParameter[] parameterStruct = new SQLiteParameter[11];
            parameterStruct[0] = new SQLiteParameter("@meeting_id", id);
            parameterStruct[1] = new SQLiteParameter("@holder_name", name);
            parameterStruct[2] = new SQLiteParameter("@certificate_id", certificateId);
            parameterStruct[3] = new SQLiteParameter("@a_b_distinguish", sABFlg);
            parameterStruct[4] = new SQLiteParameter("@min_security_account", mergeHoldinginfo.min_security_account);
            parameterStruct[5] = new SQLiteParameter("@holding_cnt", mergeHoldinginfo.holding_cnt);
            // The placeholder is spelled @holding_cnt_radio; the UPDATE below uses that same
            // spelling for the holding_cnt_ratio column, so the value binds by name.
            parameterStruct[6] = new SQLiteParameter("@holding_cnt_radio", mergeHoldinginfo.holding_cnt_ratio);
            parameterStruct[7] = new SQLiteParameter("@current_address", mergeHoldinginfo.current_address);
            parameterStruct[8] = new SQLiteParameter("@telephone", mergeHoldinginfo.telephone);
            parameterStruct[9] = new SQLiteParameter("@postal_code", mergeHoldinginfo.postal_code);
            // Only update_user is written, so create_user and create_time keep the values the
            // insert gave them.
            parameterStruct[10] = new SQLiteParameter("@update_user", Context.username);

            // Sets the six data columns plus the update stamp. meeting_id, holder_name,
            // certificate_id and a_b_distinguish appear only in the WHERE clause.
            string strSql = @"UPDATE
                                                            merge_holding_info_table 
                                                         SET
                                                            min_security_account = @min_security_account
                                                            ,holding_cnt = @holding_cnt
                                                            ,holding_cnt_ratio = @holding_cnt_radio
                                                            ,current_address = @current_address
                                                            ,telephone = @telephone
                                                            ,postal_code = @postal_code
                                                            ,update_user = @update_user
                                                            ,update_time = strftime('%Y-%m-%d %H:%M:%f','now','localtime')
                                                         WHERE
                                                            meeting_id = @meeting_id
                                                         AND
                                                            holder_name = @holder_name
                                                         AND
                                                            certificate_id = @certificate_id
                                                         AND
                                                            a_b_distinguish = @a_b_distinguish";

            // A one-statement list, sent through DBService.ExecuteSqlTran rather than the
            // excuteTransNoCommit path that the replace-style inserts use.
            transStructList.Add(new TransactionStruct(strSql, parameterStruct));

            //事务处理
            DBService.ExecuteSqlTran(transStructList);
        }

        /// <summary>
        /// 委托人Path记录查询
        /// </summary>
        /// <param name="id">会议Id</param> 
        public rosterPathEntity selectRosterPath(string id)
        {
            // Looks up the stored A and B roster file paths for one meeting.
            SQLiteParameter[] parameterStruct = new SQLiteParameter[1];
            parameterStruct[0] = new SQLiteParameter("@meeting_id", id);

            string sql = @"SELECT * FROM roster_path_table 
                                                         WHERE meeting_id = @meeting_id";


            // The query filters on meeting_id only.
            var dsRes = DBService.Query(sql, parameterStruct);
            // Null means Utility.JudgeDs returned true, for example when no path record has been
            // saved for the meeting.
            if (Utility.JudgeDs(dsRes))
            {
                return null;
            }

            // Returns the first row. insertRosterPath deletes the meeting's rows before inserting
            // one, so after it runs the meeting has a single row here.
            var OutmeetingInfoList = ModelHandler<rosterPathEntity>.FillModel(dsRes).ElementAt(0);

            return OutmeetingInfoList;
        }

        /// <summary>
        /// 委托人名册插入
        /// </summary>
        public void insertRosterPath(string FileAPath, string FileBPath, string id)
        {

            // Replace pattern: delete every roster_path_table row for the meeting, then insert one
            // row holding both the A and B paths.
            List<TransactionStruct> transStructList = new List<TransactionStruct>();

            // The delete gets its own one-parameter array, separate from the insert's five.
            SQLiteParameter[] parameterStructD = new SQLiteParameter[1];
            parameterStructD[0] = new SQLiteParameter("@meeting_id", id);
            string strSqlD = @"DELETE FROM 
                                    roster_path_table 
                              WHERE 
                                    meeting_id = @meeting_id";
            // The delete is queued first so that the insert which follows survives.
            transStructList.Add(new TransactionStruct(strSqlD, parameterStructD));


            //part 执行插入
            SQLiteParameter[] parameterStruct = new SQLiteParameter[5];
            parameterStruct[0] = new SQLiteParameter("@meeting_id", id);
            // Both paths are stored exactly as passed, with no checks in this method.
            parameterStruct[1] = new SQLiteParameter("@a_import_roster_url", FileAPath);
            parameterStruct[2] = new SQLiteParameter("@b_import_roster_url", FileBPath);
            parameterStruct[3] = new SQLiteParameter("@update_user", Context.username);
            parameterStruct[4] = new SQLiteParameter("@create_user", Context.username);

            // Writes one row with both paths, the user names and SQLite-generated local
            // timestamps.
            string strSql = @"INSERT INTO 
                                    roster_path_table 
                                    (meeting_id
                                    ,a_import_roster_url 
                                    ,b_import_roster_url
                                    ,update_user
                                    ,update_time
                                    ,create_user    
                                    ,create_time)
                              VALUES 
                                    (@meeting_id
                                    ,@a_import_roster_url 
                                    ,@b_import_roster_url
                                    ,@update_user
                                    ,strftime('%Y-%m-%d %H:%M:%f','now','localtime')
                                    ,@create_user    
                                    ,strftime('%Y-%m-%d %H:%M:%f','now','localtime'))";
            // The two-statement list is then passed to excuteTransNoCommit.
            transStructList.Add(new TransactionStruct(strSql, parameterStruct));

            //part 事务处理
            DBService.excuteTransNoCommit(transStructList);

        }

        /// <summary>
        /// 委托人股本信息查询
        /// </summary>
        /// <param name="id">会议Id</param> 
        public holdingTotalInfoEntity selectHoldingTotalInfo(string id)
        {
            // Reads the share-total row for a meeting, with A and B figures side by side.
            SQLiteParameter[] parameterStruct = new SQLiteParameter[1];
            parameterStruct[0] = new SQLiteParameter("@meeting_id", id);

            string sql = @"SELECT * FROM holding_total_info_table WHERE meeting_id = @meeting_id";

            // The query filters on meeting_id only.
            var dsRes = DBService.Query(sql, parameterStruct);
            // Null when Utility.JudgeDs returns true, for example when no totals have been
            // imported for the meeting.
            if (Utility.JudgeDs(dsRes))
            {
                return null;
            }

            // First row only; insertHoldingTotalInfo deletes before inserting, which leaves one
            // row per meeting.
            var OutmeetingInfoList = ModelHandler<holdingTotalInfoEntity>.FillModel(dsRes).ElementAt(0);

            return OutmeetingInfoList;
        }

        /// <summary>
        /// 委托人股本信息插入
        /// </summary>
        public void insertHoldingTotalInfo(string id, holdingTotalInfoEntity holdingTotal)
        {
            // Replaces the meeting's share totals: a delete followed by an insert of one row
            // carrying the A-side and B-side figures.
            List<TransactionStruct> transStructList = new List<TransactionStruct>();

            // One 17-entry array serves both the delete and the insert.
            SQLiteParameter[] parameterStruct = new SQLiteParameter[17];
            parameterStruct[0] = new SQLiteParameter("@meeting_id", id);
            // Entries 1 to 7 are the A-side date, total, holding and account counts.
            parameterStruct[1] = new SQLiteParameter("@a_authorized_date", holdingTotal.a_authorized_date);
            parameterStruct[2] = new SQLiteParameter("@a_total_cnt", holdingTotal.a_total_cnt);
            parameterStruct[3] = new SQLiteParameter("@a_natural_personal_holding_cnt", holdingTotal.a_natural_personal_holding_cnt);
            parameterStruct[4] = new SQLiteParameter("@a_organization_holding_cnt", holdingTotal.a_organization_holding_cnt);
            parameterStruct[5] = new SQLiteParameter("@a_account_cnt", holdingTotal.a_account_cnt);
            parameterStruct[6] = new SQLiteParameter("@a_natural_personal_account_cnt", holdingTotal.a_natural_personal_account_cnt);
            parameterStruct[7] = new SQLiteParameter("@a_organization_account_cnt", holdingTotal.a_organization_account_cnt);
            // Entries 8 to 14 repeat the same seven figures for the B side.
            parameterStruct[8] = new SQLiteParameter("@b_authorized_date", holdingTotal.b_authorized_date);
            parameterStruct[9] = new SQLiteParameter("@b_total_cnt", holdingTotal.b_total_cnt);
            parameterStruct[10] = new SQLiteParameter("@b_natural_personal_holding_cnt", holdingTotal.b_natural_personal_holding_cnt);
            parameterStruct[11] = new SQLiteParameter("@b_organization_holding_cnt", holdingTotal.b_organization_holding_cnt);
            parameterStruct[12] = new SQLiteParameter("@b_account_cnt", holdingTotal.b_account_cnt);
            parameterStruct[13] = new SQLiteParameter("@b_natural_personal_account_cnt", holdingTotal.b_natural_personal_account_cnt);
            parameterStruct[14] = new SQLiteParameter("@b_organization_account_cnt", holdingTotal.b_organization_account_cnt);
            // The update and create user are the same name, taken from Context.username.
            parameterStruct[15] = new SQLiteParameter("@update_user", Context.username);
            parameterStruct[16] = new SQLiteParameter("@create_user", Context.username);

            // 清除旧的股本信息
            string strSqlD = @"DELETE FROM holding_total_info_table where meeting_id = @meeting_id";
            // The delete reuses the full array. Its SQL names only @meeting_id, so the other
            // sixteen bound values play no part in that statement.
            transStructList.Add(new TransactionStruct(strSqlD, parameterStruct));

            // The insert uses every entry of the array, plus two SQLite-generated local
            // timestamps.
            string strSql = @"INSERT INTO
                                                            holding_total_info_table 
                                                            (meeting_id
                                                            ,a_authorized_date 
                                                            ,a_total_cnt
                                                            ,a_natural_personal_holding_cnt
                                                            ,a_organization_holding_cnt
                                                            ,a_account_cnt
                                                            ,a_natural_personal_account_cnt
                                                            ,a_organization_account_cnt
                                                            ,b_authorized_date 
                                                            ,b_total_cnt
                                                            ,b_natural_personal_holding_cnt
                                                            ,b_organization_holding_cnt
                                                            ,b_account_cnt
                                                            ,b_natural_personal_account_cnt
                                                            ,b_organization_account_cnt
                                                            ,update_user
                                                            ,update_time
                                                            ,create_user
                                                            ,create_time)
                                                           VALUES
                                                            (@meeting_id
                                                            ,@a_authorized_date 
                                                            ,@a_total_cnt
                                                            ,@a_natural_personal_holding_cnt
                                                            ,@a_organization_holding_cnt
                                                            ,@a_account_cnt
                                                            ,@a_natural_personal_account_cnt
                                                            ,@a_organization_account_cnt
                                                            ,@b_authorized_date 
                                                            ,@b_total_cnt
                                                            ,@b_natural_personal_holding_cnt
                                                            ,@b_organization_holding_cnt
                                                            ,@b_account_cnt
                                                            ,@b_natural_personal_account_cnt
                                                            ,@b_organization_account_cnt
                                                            ,@update_user
                                                            ,strftime('%Y-%m-%d %H:%M:%f','now','localtime')
                                                            ,@create_user
                                                            ,strftime('%Y-%m-%d %H:%M:%f','now','localtime'))";
            // Queued after the delete; both statements then go to excuteTransNoCommit together.
            transStructList.Add(new TransactionStruct(strSql, parameterStruct));

            //part 事务处理
            DBService.excuteTransNoCommit(transStructList);

        }

        /// <summary>
        /// 信用明细表数据导入
        /// </summary>
        internal void insertCreditDetailInfo(List<creditDetailEntity> creditInfoListC)
        {
            // Replaces the credit-account detail rows for the current meeting: one delete, then
            // one insert per list entry.
            List<TransactionStruct> transStructList = new List<TransactionStruct>();

            // 清除旧的信用账户信息
            SQLiteParameter[] parameterStructD = new SQLiteParameter[1];
            // The meeting id comes from Context.currentMeetingID, not from an argument, so Context
            // must already point at the right meeting before this runs.
            parameterStructD[0] = new SQLiteParameter("@meeting_id", Context.currentMeetingID);
            string strSqlD = @"DELETE FROM credit_detail_Table WHERE meeting_id = @meeting_id";
            transStructList.Add(new TransactionStruct(strSqlD, parameterStructD));


            // With an empty list only the delete is queued, which clears the meeting's credit
            // rows.
            for (int i = 0; i < creditInfoListC.Count(); i++)
            {
                //part 执行插入
                SQLiteParameter[] parameterStruct = new SQLiteParameter[13];
                // Each insert also takes its meeting id from Context.currentMeetingID, the same
                // value the delete used.
                parameterStruct[0] = new SQLiteParameter("@meeting_id", Context.currentMeetingID);
                // row_no is stored as supplied on the entity; no numbering is produced here.
                parameterStruct[1] = new SQLiteParameter("@row_no", creditInfoListC[i].row_no);
                parameterStruct[2] = new SQLiteParameter("@credit_account_name", creditInfoListC[i].credit_account_name);
                // record_date is third in the array but last in the column list. Parameters match
                // by name, so the order of the array does not matter.
                parameterStruct[3] = new SQLiteParameter("@record_date", creditInfoListC[i].record_date);
                parameterStruct[4] = new SQLiteParameter("@certificate_id", creditInfoListC[i].certificate_id);
                parameterStruct[5] = new SQLiteParameter("@credit_account_code", creditInfoListC[i].credit_account_code);
                parameterStruct[6] = new SQLiteParameter("@securities_name", creditInfoListC[i].securities_name);
                parameterStruct[7] = new SQLiteParameter("@securities_code", creditInfoListC[i].securities_code);
                parameterStruct[8] = new SQLiteParameter("@freeze_holding_cnt", creditInfoListC[i].freeze_holding_cnt);
                parameterStruct[9] = new SQLiteParameter("@current_address", creditInfoListC[i].current_address);
                parameterStruct[10] = new SQLiteParameter("@credit_holding_cnt", creditInfoListC[i].credit_holding_cnt);
                parameterStruct[11] = new SQLiteParameter("@update_user", Context.username);
                parameterStruct[12] = new SQLiteParameter("@create_user", Context.username);


                // Values are not trimmed here, unlike the merged-holding insert.
                string strSql = @"INSERT INTO
                                            credit_detail_Table 
                                                           (meeting_id
                                                           ,row_no
                                                           ,credit_account_name
                                                           ,certificate_id
                                                           ,credit_account_code
                                                           ,securities_name
                                                           ,securities_code
                                                           ,freeze_holding_cnt
                                                           ,current_address
                                                           ,credit_holding_cnt
                                                           ,record_date
                                                           ,update_user
                                                           ,update_time
                                                           ,create_user
                                                           ,create_time)
                                                           VALUES
                                                           (@meeting_id
                                                           ,@row_no
                                                           ,@credit_account_name
                                                           ,@certificate_id
                                                           ,@credit_account_code
                                                           ,@securities_name
                                                           ,@securities_code
                                                           ,@freeze_holding_cnt
                                                           ,@current_address
                                                           ,@credit_holding_cnt
                                                           ,@record_date
                                                           ,@update_user
                                                           ,strftime('%Y-%m-%d %H:%M:%f','now','localtime')
                                                           ,@create_user
                                                           ,strftime('%Y-%m-%d %H:%M:%f','now','localtime'))";
                // Each statement is queued; after the loop the list goes to excuteTransNoCommit in
                // a single call.
                transStructList.Add(new TransactionStruct(strSql, parameterStruct));
            }

            //part 事务处理
            DBService.excuteTransNoCommit(transStructList);
        }


        /// <summary>
        /// 删除特定会议委托人股本信息
        /// </summary>
        /// <param name="id">会议Id</param> 
        public void deleteHoldingTotalInfo(string id)
        {

            // Deletes a meeting's share-total row on its own, as a one-statement list sent through
            // ExecuteSqlTran.
            List<TransactionStruct> transStructList = new List<TransactionStruct>();

            SQLiteParameter[] parameterStructD = new SQLiteParameter[1];
            parameterStructD[0] = new SQLiteParameter("@meeting_id", id);
            // This is the same delete that insertHoldingTotalInfo queues before its insert.
            string strSqlD = @"DELETE FROM holding_total_info_table WHERE meeting_id = @meeting_id";
            transStructList.Add(new TransactionStruct(strSqlD, parameterStructD));

            DBService.ExecuteSqlTran(transStructList);
        }

        /// <summary>
        /// 删除委托人相关数据
        /// </summary>
        public void deleteSomeTable(string id)
        {
            // Clears eight tables of meeting-dependent data in one list, keyed only by meeting id,
            // and inserts nothing afterwards.
            List<TransactionStruct> transStructList = new List<TransactionStruct>();

            // 清除旧的代理人信息
            SQLiteParameter[] parameterStructD = new SQLiteParameter[1];
            // One parameter array is shared by all eight statements, since each needs only
            // @meeting_id.
            parameterStructD[0] = new SQLiteParameter("@meeting_id", id);
            string strSqlD = @"DELETE FROM implication_holder_table WHERE meeting_id = @meeting_id";
            transStructList.Add(new TransactionStruct(strSqlD, parameterStructD));

            // 清除旧的委托人信息
            string strSql2 = @"DELETE FROM holder_vote_detail_table WHERE meeting_id = @meeting_id";
            transStructList.Add(new TransactionStruct(strSql2, parameterStructD));

            // 清除旧的征集投票对象信息
            string strSql3 = @"DELETE FROM avoid_voter_table WHERE meeting_id = @meeting_id";
            transStructList.Add(new TransactionStruct(strSql3, parameterStructD));

            // 清除旧的委托书合计
            string strSql5 = @"DELETE FROM mandatary_info_table WHERE meeting_id = @meeting_id";
            transStructList.Add(new TransactionStruct(strSql5, parameterStructD));

            // 清除旧的非最新合计
            string strSqlR0 = @"DELETE FROM motion_net_count_detail_table WHERE meeting_id = @meeting_id";
            transStructList.Add(new TransactionStruct(strSqlR0, parameterStructD));

            // 清除旧的委托人大股东
            string strSqlRN = @"DELETE FROM roster_big_holder_table WHERE meeting_id = @meeting_id";
            // roster_big_holder_table is also the table that insertRosterBigHolder refills after
            // its own delete.
            transStructList.Add(new TransactionStruct(strSqlRN, parameterStructD));

            // 清除旧的网络投票人
            string strSqlRO = @"DELETE FROM network_vote_info_table WHERE meeting_id = @meeting_id";
            transStructList.Add(new TransactionStruct(strSqlRO, parameterStructD));

            // 清除旧的非最新明细
            string strSqlRD = @"DELETE FROM non_min_holder_table WHERE meeting_id = @meeting_id";
            transStructList.Add(new TransactionStruct(strSqlRD, parameterStructD));

            // All eight deletes are sent in one call to excuteTransNoCommit; afterwards those
            // tables hold no rows for the meeting.
            DBService.excuteTransNoCommit(transStructList);
        }

        /// <summary>
        /// 取得合并股东信息
        /// </summary>
        /// <param name="id">会议Id</param> 
        public mergeHoldingInfoEntity getMergeInfoData(string id)
        {
            // Fetches one merged row for the meeting, for example to see whether any exist.
            SQLiteParameter[] parameterStruct = new SQLiteParameter[1];
            parameterStruct[0] = new SQLiteParameter("@meeting_id", id);
            // limit 1 with no ORDER BY and no A/B filter, so which row comes back is not fixed.
            DataSet ds = DBService.Query(@"SELECT * FROM merge_holding_info_table 
                                                         WHERE meeting_id = @meeting_id limit 1", parameterStruct);
            // Null when Utility.JudgeDs returns true.
            if (Utility.JudgeDs(ds))
            {
                return null;
            }
            ObservableCollection<mergeHoldingInfoEntity> result = ModelHandler<mergeHoldingInfoEntity>.FillModel(ds);

            // The collection holds at most one entity because of limit 1.
            return result.ElementAt(0);
        }

        /// <summary>
        /// 取得大股东合并股东信息
        /// </summary>
        /// <param name="meeting">会议Id</param> 
        public ObservableCollection<rosterBigHolderEntity> selectMergeHoldingInfo(string meeting)
        {
            // Builds the large-holder list for one meeting, read through QueryTrans.
            SQLiteParameter[] parameterStruct = new SQLiteParameter[1];
            parameterStruct[0] = new SQLiteParameter("@meeting_id", meeting);
            // The subquery sums holding_cnt per meeting, holder name and certificate id, so a
            // holder's A and B rows add together. The outer query joins the sums to the meeting's
            // totals and computes a percentage of A plus B. For example, 600 + 300 = 900 against
            // totals of 10000 + 6000 gives 900 * 100.0 / 16000 = 5.625, which passes > 5, while
            // 800 gives exactly 5.0 and is dropped. The factor 100.0 forces real division; integer
            // math would give 5 for both.
            DataSet ds = DBService.QueryTrans(@"SELECT mhit_sub.meeting_id
                                                               ,mhit_sub.holder_name      
                                                               ,mhit_sub.certificate_id
                                                               ,mhit_sub.holding_cnt
                                                               ,mhit_sub.holding_cnt * 100.0 / (htit.a_total_cnt + htit.b_total_cnt) AS holding_cnt_ratio
                                                           FROM holding_total_info_table htit  
                                                          INNER JOIN (
                                                                      SELECT mhit.meeting_id
                                                                            ,mhit.holder_name         
                                                                            ,mhit.certificate_id
                                                                            ,SUM(mhit.holding_cnt) AS holding_cnt
                                                                        FROM merge_holding_info_table mhit
                                                                       GROUP BY mhit.meeting_id 
                                                                               ,mhit.holder_name         
                                                                               ,mhit.certificate_id
                                                                     ) mhit_sub           
                                                             ON htit.meeting_id = mhit_sub.meeting_id
                                                          WHERE holding_cnt_ratio > 5
                                                            AND htit.meeting_id = @meeting_id", parameterStruct);
            // With no holding_total_info_table row the inner join returns nothing. A zero A+B
            // total makes the SQLite division yield NULL, which fails > 5. Either way the method
            // can return null here.
            if (Utility.JudgeDs(ds))
            {
                return null;
            }
            // Each entity carries meeting_id, holder_name, certificate_id, the summed holding_cnt
            // and the computed ratio.
            ObservableCollection<rosterBigHolderEntity> result = ModelHandler<rosterBigHolderEntity>.FillModel(ds);

            return result;
        }

        /// <summary>
        /// 插入委托人大股东
        /// </summary>
        public void insertRosterBigHolder(ObservableCollection<rosterBigHolderEntity> rosterEntity)
        {

            // Replaces roster_big_holder_table rows for the current meeting with the given
            // collection, which has the shape that selectMergeHoldingInfo returns.
            List<TransactionStruct> transStructList = new List<TransactionStruct>();

            //part　清除旧的委托人大股东
            SQLiteParameter[] parameterStructD = new SQLiteParameter[1];
            // Both the delete and the inserts use Context.currentMeetingID; any meeting_id on the
            // entities is ignored.
            parameterStructD[0] = new SQLiteParameter("@meeting_id", Context.currentMeetingID);
            string strSqlD = @"DELETE FROM roster_big_holder_table WHERE meeting_id = @meeting_id";
            transStructList.Add(new TransactionStruct(strSqlD, parameterStructD));

            // An empty collection leaves only the delete. A null collection makes Count() throw
            // ArgumentNullException, so the null returned by selectMergeHoldingInfo cannot be
            // passed straight in.
            for (int i = 0; i < rosterEntity.Count(); i++)
            {
                //part 执行插入
                SQLiteParameter[] parameterStruct = new SQLiteParameter[7];
                parameterStruct[0] = new SQLiteParameter("@meeting_id", Context.currentMeetingID);
                parameterStruct[1] = new SQLiteParameter("@holder_name", rosterEntity[i].holder_name);
                parameterStruct[2] = new SQLiteParameter("@certificate_id", rosterEntity[i].certificate_id);
                parameterStruct[3] = new SQLiteParameter("@holding_cnt", rosterEntity[i].holding_cnt);
                // The ratio is stored as it arrives, for example 5.625 from the computation above.
                parameterStruct[4] = new SQLiteParameter("@holding_cnt_ratio", rosterEntity[i].holding_cnt_ratio);
                parameterStruct[5] = new SQLiteParameter("@update_user", Context.username);
                parameterStruct[6] = new SQLiteParameter("@create_user", Context.username);

                // Inserts one row per holder with SQLite-generated local timestamps.
                string strSql = @"insert into 
                              roster_big_holder_table 
                                                        (meeting_id
                                                            ,holder_name
                                                            ,certificate_id
                                                            ,holding_cnt
                                                            ,holding_cnt_ratio
                                                            ,update_user
                                                            ,update_time
                                                            ,create_user
                                                            ,create_time)
                                                         values
                                                         (@meeting_id
                                                            ,@holder_name
                                                            ,@certificate_id
                                                            ,@holding_cnt
                                                            ,@holding_cnt_ratio
                                                            ,@update_user
                                                            ,strftime('%Y-%m-%d %H:%M:%f','now','localtime')
                                                            ,@create_user
                                                            ,strftime('%Y-%m-%d %H:%M:%f','now','localtime'))";
                // Each statement is queued; the full list goes to excuteTransNoCommit after the
                // loop.
                transStructList.Add(new TransactionStruct(strSql, parameterStruct));
            }


            //part 事务处理
            DBService.excuteTransNoCommit(transStructList);

        }

        /// <summary>
        /// 会议信息查询
        /// </summary>
        /// <param name="id">会议Id</param> 
        public meetingInfoEntity selectMeetingInfo(string id)
        {
            // Reads only the A and B register dates for a meeting.
            SQLiteParameter[] parameterStruct = new SQLiteParameter[1];
            parameterStruct[0] = new SQLiteParameter("@meeting_id", id);

            // Only those two columns are selected, so other meetingInfoEntity properties are not
            // filled from this query.
            string sql = @"SELECT a_register_date,b_register_date FROM meeting_info_table 
                                                         WHERE meeting_id = @meeting_id";

            var dsRes = DBService.Query(sql, parameterStruct);
            // Null when Utility.JudgeDs returns true, for example when the meeting id is not
            // found.
            if (Utility.JudgeDs(dsRes))
            {
                return null;
            }

            // Returns the first mapped row.
            var OutmeetingInfoList = ModelHandler<meetingInfoEntity>.FillModel(dsRes).ElementAt(0);

            return OutmeetingInfoList;
        }
    }
}
