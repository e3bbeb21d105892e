/*
 * Reads and writes per-meeting shareholder rows in a SQLite database: merged holdings combined
 * with credit account holdings, avoided voters per motion, rows of implication_holder_table and
 * non_min_holder_table, and imported network voting data to be removed. Each read binds its
 * parameters, runs DBService.Query and maps the DataSet to ChoiceHolderCntEntity objects through
 * ModelHandler, returning null on the branch Utility.JudgeDs selects. Each write packs its
 * statements into TransactionStruct objects for one DBService.ExecuteSqlTran call and then returns
 * true. The class keeps no state besides a logger; the meeting comes from the passed entity except
 * where Context.currentMeetingID is read.
 */
using System;
using System.Data;
using SolnoLor.Business.Entity.Dialogs;
using SolnoLor.Business.Common;
using System.Collections.Generic;
using VOCore.Services;
using SolnoLor.Business.Services;
using System.Data.SQLite;
using System.Collections.ObjectModel;
using SolnoLor.Business.Entity.SingleTable;
using log4net;

namespace SolnoLor.Business.DAO.Dialogs
{
    /// <summary>
    /// 添加股东
    /// </summary>
    public class ChoiceHolderDAO
    {
        /// <summary>
        /// Obtained for typeof(BusinessModule) rather than for this class, so entries from every
        /// method here are written under that logger's name; the field is public and readonly, so
        /// outside code can read it but cannot replace it.
        /// </summary>
        public readonly ILog m_Logger = LogManager.GetLogger(typeof(BusinessModule));

        /// <summary>
        /// 加载合并股东表列表
        /// </summary>
        /// <param name="entity">股东实体对象</param>
        /// <returns>返回合并股东列表对象</returns>
        public ObservableCollection<ChoiceHolderCntEntity> LoadMergeHolderList(ChoiceHolderCntEntity entity)
        {
            // The start message and the matching end message bracket the query; the end message is
            // identical in both branches below, so the log alone does not tell whether null or a
            // filled list was returned.
            m_Logger.Info("读取合并股东信息表信息 开始");
            // Only meeting_id is taken from the entity; the single @meeting_id parameter is used
            // by both halves of the UNION, so every other field of the entity has no effect on the
            // result.
            SQLiteParameter[] args = new SQLiteParameter[] { 
                                            new SQLiteParameter("@meeting_id", entity.meeting_id)                    
                                    };

            #region SQL
            // Merges two sources: merge_holding_info_table rows tagged number_id 0 and
            // credit_detail_table rows tagged number_id 1. In a UNION ALL the column names come
            // from the first SELECT, so credit_account_name lands in holder_name and
            // credit_account_code in min_security_account, while credit rows get A_B_distinguish 0
            // and NULL ratio, telephone and postal code. Sorting on number_id first puts all
            // merged rows ahead of credit rows, and LIMIT 0,100 caps the combined list: with 120
            // merged rows and 5 credit rows, only the 100 largest merged holdings come back and no
            // credit row does.
            string sql = @"
                                           SELECT  tb1.meeting_id 
		                                          ,tb1.holder_name
		                                          ,tb1.certificate_id
		                                          ,tb1.A_B_distinguish
		                                          ,tb1.min_security_account
		                                          ,tb1.holding_cnt
		                                          ,tb1.holding_cnt_ratio
		                                          ,tb1.current_address
		                                          ,tb1.telephone
		                                          ,tb1.postal_code
		                                          ,tb1.number_id
                                            FROM(
	                                              SELECT mhit.meeting_id AS meeting_id       
                                                        ,mhit.holder_name AS holder_name
                                                        ,mhit.certificate_id AS certificate_id
                                                        ,mhit.a_b_distinguish AS A_B_distinguish
                                                        ,mhit.min_security_account AS min_security_account
                                                        ,mhit.holding_cnt AS holding_cnt
                                                        ,mhit.holding_cnt_ratio AS holding_cnt_ratio
                                                        ,mhit.current_address AS current_address
                                                        ,mhit.telephone AS telephone
                                                        ,mhit.postal_code AS postal_code
				                                        ,0 AS number_id
			                                        FROM merge_holding_info_table mhit
		                                           WHERE mhit.meeting_id  = @meeting_id
                                               UNION ALL 
                                                  SELECT cdt.meeting_id AS meeting_id
		                                                ,cdt.credit_account_name AS credit_account_name
			                                            ,cdt.certificate_id AS certificate_id
			                                            ,0 AS A_B_distinguish  
			                                            ,cdt.credit_account_code AS min_security_account
			                                            ,cdt.credit_holding_cnt AS holding_cnt
                                                        ,null AS holding_cnt_ratio
                                                        ,cdt.current_address AS current_address
                                                        ,null AS telephone
                                                        ,null AS postal_code
			                                            ,1 AS number_id
                                                    FROM credit_detail_table cdt
		                                           WHERE cdt.meeting_id  = @meeting_id
		                                         ) AS tb1
		                                        ORDER BY tb1.number_id ASC
		                                                ,tb1.holding_cnt DESC		  
                                                   LIMIT 0,100
                                        ";
            #endregion

            // DBService.Query receives the SQL and the bound parameters together, so the meeting
            // id is passed as a value rather than spliced into the SQL text.
            DataSet ds = DBService.Query(sql, args);
            // Whatever condition Utility.JudgeDs tests, a true result yields null rather than an
            // empty collection, so every caller has to check for null before iterating; the same
            // JudgeDs-then-FillModel pattern closes every loader in this class.
            if (Utility.JudgeDs(ds))
            {
                m_Logger.Info("读取合并股东信息表信息 结束");
                // This null is the only null the method itself produces; the list in the other
                // branch comes from ModelHandler.
                return null;
            }
            else
            {
                m_Logger.Info("读取合并股东信息表信息 结束");
                // Otherwise ModelHandler builds the ObservableCollection from the DataSet; the
                // column names it receives are those of the outer SELECT, including
                // A_B_distinguish in that letter case and the synthetic number_id.
                return ModelHandler<ChoiceHolderCntEntity>.FillModel(ds);
            }
        }

        /// <summary>
        /// 加载合并非中小股表股东列表
        /// </summary>
        /// <param name="entity">股东实体对象</param>
        /// <returns>返回合并股东列表对象</returns>
        public ObservableCollection<ChoiceHolderCntEntity> LoadMergeNotMinHolderList(ChoiceHolderCntEntity entity)
        {
            // Same start and end log texts as LoadMergeHolderList, so log lines from the two
            // methods cannot be told apart.
            m_Logger.Info("读取合并股东信息表信息 开始");
            // As in LoadMergeHolderList, entity.meeting_id is the only value read, and it is bound
            // into both the merged branch and the credit branch of the union.
            SQLiteParameter[] args = new SQLiteParameter[] { 
                                            new SQLiteParameter("@meeting_id", entity.meeting_id)                    
                                    };
            #region SQL
            // Same two-part union, ordering and 100-row cap as LoadMergeHolderList, plus one
            // column, directorsflg. Each merged row is LEFT JOINed to directors_info_table on
            // meeting_id, holder_name = directors_name and certificate_id, and takes that row's
            // create_user; with no matching director the value is NULL, and credit rows always
            // carry NULL. Because a join can multiply rows, a holder matching two director rows
            // appears twice, both copies counting toward the LIMIT, while a director with no
            // merged holding never appears at all.
            string sql = @"  
                                                      SELECT tb1.meeting_id 
		                                                    ,tb1.holder_name
		                                                    ,tb1.certificate_id
		                                                    ,tb1.A_B_distinguish
		                                                    ,tb1.min_security_account
		                                                    ,tb1.holding_cnt
		                                                    ,tb1.holding_cnt_ratio
		                                                    ,tb1.current_address
		                                                    ,tb1.telephone
		                                                    ,tb1.postal_code
		                                                    ,tb1.number_id
		                                                    ,tb1.directorsflg
	                                                FROM(
	                                                       SELECT mhit.meeting_id AS meeting_id       
                                                                 ,mhit.holder_name AS holder_name
                                                                 ,mhit.certificate_id AS certificate_id
                                                                 ,mhit.a_b_distinguish AS A_B_distinguish
                                                                 ,mhit.min_security_account AS min_security_account
                                                                 ,mhit.holding_cnt AS holding_cnt
                                                                 ,mhit.holding_cnt_ratio AS holding_cnt_ratio
                                                                 ,mhit.current_address AS current_address
                                                                 ,mhit.telephone AS telephone
                                                                 ,mhit.postal_code AS postal_code
				                                                 ,0 AS number_id
				                                                 ,dit.create_user as directorsflg
			                                                 FROM merge_holding_info_table mhit
	                                                    LEFT JOIN directors_info_table dit  
                                                               ON mhit.meeting_id = dit.meeting_id    
                                                              AND mhit.holder_name = dit.directors_name   
                                                              AND mhit.certificate_id = dit.certificate_id  
		                                                    WHERE mhit.meeting_id  = @meeting_id		   
                                                        UNION ALL 
                                                           SELECT cdt.meeting_id AS meeting_id
		                                                         ,cdt.credit_account_name AS credit_account_name
			                                                     ,cdt.certificate_id AS certificate_id
			                                                     ,0 AS A_B_distinguish  
			                                                     ,cdt.credit_account_code AS min_security_account
			                                                     ,cdt.credit_holding_cnt AS holding_cnt
                                                                 ,null AS holding_cnt_ratio
                                                                 ,cdt.current_address AS current_address
                                                                 ,null AS telephone
                                                                 ,null AS postal_code
			                                                     ,1 AS number_id
				                                                 ,null as directorsflg
                                                             FROM credit_detail_table cdt
		                                                    WHERE cdt.meeting_id  = @meeting_id
		                                                ) AS tb1
		                                         ORDER BY tb1.number_id ASC
		                                                 ,tb1.holding_cnt DESC		  
                                                    LIMIT 0,100
                                        ";
            #endregion
            // Runs the query; results follow the same null-or-list rule as LoadMergeHolderList, so
            // the extra directorsflg column is the only difference a caller sees.
            DataSet ds = DBService.Query(sql, args);
            if (Utility.JudgeDs(ds))
            {
                m_Logger.Info("读取合并股东信息表信息 结束");
                // Null again on the JudgeDs branch, so callers of this method and of
                // LoadMergeHolderList can share the same null check.
                return null;
            }
            else
            {
                m_Logger.Info("读取合并股东信息表信息 结束");
                // The mapped entities carry directorsflg in addition to the fields
                // LoadMergeHolderList returns; it is NULL for credit rows and for holders without
                // a director match.
                return ModelHandler<ChoiceHolderCntEntity>.FillModel(ds);
            }
        }

        /// <summary>
        /// 加载回避表决人列表
        /// </summary>
        /// <param name="avoidEntity">回避表决人实体对象</param>
        /// <returns>返回回避表决人列表对象</returns>
        public ObservableCollection<ChoiceHolderCntEntity> LoadAvoidVoterList(ChoiceHolderCntEntity avoidEntity)
        {
            m_Logger.Info("读取回避表决人信息 开始");
            // Unlike the merged-list loaders, both meeting_id and motion_id are bound, so the list
            // is scoped to one motion of one meeting.
            SQLiteParameter[] args = new SQLiteParameter[] { 
                                            new SQLiteParameter("@meeting_id", avoidEntity.meeting_id)  ,
                                            new SQLiteParameter("@motion_id", avoidEntity.motion_id)                    
                                    };

            #region SQL
            // Reads avoid_voter_table directly, with no join, returning holder columns of the kind
            // InsertAvoidVoter writes plus update_user and update_time. There is no credit-account
            // branch here, so every row is an avoided voter of that motion. Rows are ordered by
            // holding_cnt descending and cut at 100, so a motion with 130 avoided voters returns
            // the 100 largest holdings and leaves out the 30 smallest.
            string sql = @"
                                                         SELECT meeting_id 
                                                               ,motion_id       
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
                                                           FROM avoid_voter_table
                                                          WHERE meeting_id  = @meeting_id
                                                            AND motion_id = @motion_id
                                                       ORDER BY holding_cnt DESC
                                                          LIMIT 0,100  
                                                     ";
            #endregion

            DataSet ds = DBService.Query(sql, args);
            // A true result from Utility.JudgeDs again means null, not an empty list.
            if (Utility.JudgeDs(ds))
            {
                m_Logger.Info("读取回避表决人信息 结束");
                return null;
            }
            else
            {
                m_Logger.Info("读取回避表决人信息 结束");
                return ModelHandler<ChoiceHolderCntEntity>.FillModel(ds);
            }
        }


        /// <summary>
        /// 加载全部干系股东表列表
        /// </summary>
        /// <param name="HolderNotEntity">全部干系股东对象</param>
        /// <returns>返回全部干系股东表列表</returns>
        public ObservableCollection<ChoiceHolderCntEntity> LoadImplicationList(ChoiceHolderCntEntity HolderNotEntity)
        {
            m_Logger.Info("读取全部干系股东表信息 开始");
            // Only meeting_id filters the rows; pre_registration, attend_type and vote_id are
            // returned but not used as conditions here.
            SQLiteParameter[] args = new SQLiteParameter[] { 
                                            new SQLiteParameter("@meeting_id", HolderNotEntity.meeting_id)                
                                    };

            #region SQL
            // Returns implication_holder_table rows for the meeting, including attendance fields
            // (attend_cnt, sign, pre_registration, attend_type, vote_id) that the merged-list
            // queries don't carry. Sorting by holding_cnt descending with LIMIT 100 means a
            // meeting with 150 such holders yields only the 100 largest; unlike the merged-list
            // queries there is no number_id and no credit-account branch.
            string sql = @"
                                                         SELECT meeting_id       
                                                               ,holder_name
                                                               ,certificate_id
                                                               ,a_b_distinguish
                                                               ,min_security_account       
                                                               ,holding_cnt
                                                               ,holding_cnt_ratio
                                                               ,attend_cnt
                                                               ,sign
                                                               ,pre_registration      
                                                               ,attend_type
                                                               ,vote_id
                                                               ,current_address
                                                               ,telephone
                                                               ,postal_code      
                                                               ,update_user
                                                               ,update_time
                                                           FROM implication_holder_table
                                                          WHERE meeting_id  = @meeting_id
                                                       ORDER BY holding_cnt DESC
                                                          LIMIT 0,100  
                                                      ";
            #endregion

            DataSet ds = DBService.Query(sql, args);
            // As in the other loaders, callers receive null on the Utility.JudgeDs branch and a
            // mapped list otherwise; the attendance columns selected above travel into the
            // entities alongside the holder fields.
            if (Utility.JudgeDs(ds))
            {
                m_Logger.Info("读取全部干系股东表信息 结束");
                return null;
            }
            else
            {
                m_Logger.Info("读取全部干系股东表信息 结束");
                return ModelHandler<ChoiceHolderCntEntity>.FillModel(ds);
            }


            
        }

        /// <summary>
        /// 加载预登记：1：已登记 干系股东表列表
        /// </summary>
        /// <param name="HolderNotEntity">预登记：1：已登记 干系股东对象</param>
        /// <returns>返回预登记：1：已登记 干系股东表列表</returns>
        public ObservableCollection<ChoiceHolderCntEntity> LoadRegisterImplicationList(ChoiceHolderCntEntity HolderNotEntity)
        {
            m_Logger.Info("加载右侧已选择数据列表 读取 预登记：1：已登记 干系股东表信息 开始");
            SQLiteParameter[] args = new SQLiteParameter[] { 
                                            new SQLiteParameter("@meeting_id", HolderNotEntity.meeting_id)                
                                    };
            #region SQL
            // Identical to LoadImplicationList except for the condition pre_registration = 1, so
            // it returns only the pre-registered subset; a row whose pre_registration is 0 or NULL
            // is left out. The 100-row cap is applied after that filter, so 40 pre-registered
            // holders among 300 implicated ones all come back.
            string sql = @"
                                                             SELECT meeting_id       
                                                                   ,holder_name
                                                                   ,certificate_id
                                                                   ,a_b_distinguish
                                                                   ,min_security_account       
                                                                   ,holding_cnt
                                                                   ,holding_cnt_ratio
                                                                   ,attend_cnt
                                                                   ,sign
                                                                   ,pre_registration      
                                                                   ,attend_type
                                                                   ,vote_id
                                                                   ,current_address
                                                                   ,telephone
                                                                   ,postal_code      
                                                                   ,update_user
                                                                   ,update_time
                                                               FROM implication_holder_table
                                                              WHERE meeting_id  = @meeting_id
                                                                AND pre_registration = 1
                                                           ORDER BY holding_cnt DESC
                                                              LIMIT 0,100  
                                                      ";
            #endregion

            DataSet ds = DBService.Query(sql, args);
            // Null on the Utility.JudgeDs branch; otherwise the filtered rows are mapped into
            // entities.
            if (Utility.JudgeDs(ds))
            {
                m_Logger.Info("加载右侧已选择数据列表 读取 预登记：1：已登记 干系股东表信息 结束");
                return null;
            }
            else
            {
                m_Logger.Info("加载右侧已选择数据列表 读取 预登记：1：已登记 干系股东表信息 结束");
                return ModelHandler<ChoiceHolderCntEntity>.FillModel(ds);
            }
        }

        /// <summary>
        /// 加载非中小股表列表
        /// </summary>
        /// <param name="HolderNotEntity">全部干系股东对象</param>
        /// <returns>返回非中小股表列表</returns>
        public ObservableCollection<ChoiceHolderCntEntity> LoadNotMinHolderList(ChoiceHolderCntEntity HolderNotEntity)
        {
            m_Logger.Info("读取全部干系股东表信息 开始");
            SQLiteParameter[] args = new SQLiteParameter[] { 
                                            new SQLiteParameter("@meeting_id", HolderNotEntity.meeting_id)                
                                    };
            #region SQL
            // Starts from non_min_holder_table, which InsertNotMinHolder fills with just the key
            // columns and audit fields, and LEFT JOINs merge_holding_info_table on holder_name,
            // certificate_id, a_b_distinguish and meeting_id to bring in min_security_account and
            // holding_cnt. a_b_distinguish is selected from the joined table, so a non_min row
            // with no merged match returns NULL for it as well as for the account and count. There
            // is no ORDER BY and no LIMIT, so every matching row is returned in whatever order
            // SQLite produces.
            string sql = @"
                                                      SELECT
                                                             nmht.meeting_id
                                                            ,nmht.holder_name
                                                            ,nmht.certificate_id      
                                                            ,mhit.a_b_distinguish
                                                            ,mhit.min_security_account
                                                            ,mhit.holding_cnt    
                                                       FROM non_min_holder_table nmht
                                                  LEFT JOIN merge_holding_info_table mhit
                                                         ON mhit.holder_name = nmht.holder_name
                                                        AND mhit.certificate_id = nmht.certificate_id 
                                                        AND mhit.a_b_distinguish = nmht.a_b_distinguish       
                                                        AND mhit.meeting_id = nmht.meeting_id  
                                                      WHERE nmht.meeting_id =@meeting_id     
                                                        ";
            #endregion

            DataSet ds = DBService.Query(sql, args);
            // Null on the Utility.JudgeDs branch, otherwise a list in unspecified order.
            if (Utility.JudgeDs(ds))
            {
                m_Logger.Info("读取全部干系股东表信息 结束");
                return null;
            }
            else
            {
                m_Logger.Info("读取全部干系股东表信息 结束");
                return ModelHandler<ChoiceHolderCntEntity>.FillModel(ds);
            }
        }

        /// <summary>
        /// 根据模糊查询条件获得数据列表
        /// </summary>
        /// <param name="searchEntity">检索条件实体对象</param>
        /// <param name="searchContents">检索内容</param>
        /// <returns>返回股东列表对象</returns>
        public ObservableCollection<ChoiceHolderCntEntity> getChoiceListBySearch(ChoiceHolderCntEntity searchEntity, string searchContents)
        {
            // The same start and end log texts are used by getNotMinChoiceListBySearch, so the two
            // searches log alike.
            m_Logger.Info("检索取得股东信息列表 开始");
            // A null searchContents is replaced by an empty string, so the pattern becomes '%%',
            // which matches any non-NULL text; the filter then keeps every row where at least one
            // of the three searched columns is non-NULL.
            SQLiteParameter[] args = new SQLiteParameter[] { 
                                            new SQLiteParameter("@meeting_id", searchEntity.meeting_id),
                                            new SQLiteParameter("@search_contents", searchContents ?? "")
                                         };
            #region SQL
            // Uses the same merged-plus-credit union as LoadMergeHolderList, then keeps rows whose
            // holder_name, certificate_id or min_security_account contains the search text.
            // Because the text is concatenated between '%' signs, any '%' or '_' typed by the user
            // acts as a wildcard, and SQLite's LIKE ignores ASCII letter case by default. For a
            // search of '600', a merged holder whose account contains '600' and a credit row whose
            // credit_account_code contains it both match. Ordering adds A_B_distinguish between
            // number_id and holding_cnt, and there is no LIMIT, unlike the unfiltered loaders.
            string sql = @"
                                                SELECT tb1.meeting_id 
                                                      ,tb1.holder_name
                                                      ,tb1.certificate_id
                                                      ,tb1.A_B_distinguish
                                                      ,tb1.min_security_account
                                                      ,tb1.holding_cnt
                                                      ,tb1.holding_cnt_ratio
                                                      ,tb1.current_address
                                                      ,tb1.telephone
                                                      ,tb1.postal_code
                                                      ,tb1.number_id

                                                 FROM(
                                                       SELECT mhit.meeting_id AS meeting_id       
                                                             ,mhit.holder_name AS holder_name
                                                             ,mhit.certificate_id AS certificate_id
                                                             ,mhit.a_b_distinguish AS A_B_distinguish
                                                             ,mhit.min_security_account AS min_security_account
                                                             ,mhit.holding_cnt AS holding_cnt
                                                             ,mhit.holding_cnt_ratio AS holding_cnt_ratio
                                                             ,mhit.current_address AS current_address
                                                             ,mhit.telephone AS telephone
                                                             ,mhit.postal_code AS postal_code
                                                             ,0 AS number_id
                                                         FROM merge_holding_info_table mhit
                                                        WHERE mhit.meeting_id  = @meeting_id
                                                    UNION ALL 
                                                       SELECT cdt.meeting_id AS meeting_id
                                                             ,cdt.credit_account_name AS credit_account_name
                                                             ,cdt.certificate_id AS certificate_id
                                                             ,0 AS A_B_distinguish  
                                                             ,cdt.credit_account_code AS min_security_account
                                                             ,cdt.credit_holding_cnt AS holding_cnt
                                                             ,null AS holding_cnt_ratio
                                                             ,cdt.current_address AS current_address
                                                             ,null AS telephone
                                                             ,null AS postal_code
                                                             ,1 AS number_id
                                                         FROM credit_detail_table cdt
                                                        WHERE cdt.meeting_id  = @meeting_id
                                                      ) AS tb1
	                                                 WHERE(
                                                             tb1.holder_name LIKE '%' || @search_contents || '%'
                                                             OR tb1.certificate_id LIKE '%' || @search_contents || '%'
                                                             OR tb1.min_security_account LIKE '%' || @search_contents || '%'
                                                            )	
                                                     ORDER BY tb1.number_id ASC
	                                                         ,tb1.A_B_distinguish ASC
                                                             ,tb1.holding_cnt DESC		
                                                        ";
            #endregion

            DataSet ds = DBService.Query(sql, args);
            // Result handling matches the loaders: null on the Utility.JudgeDs branch, a list
            // otherwise, with no cap on its size.
            if (Utility.JudgeDs(ds))
            {
                m_Logger.Info("检索取得股东信息列表 结束");
                return null;
            }
            else
            {
                m_Logger.Info("检索取得股东信息列表 结束");
                return ModelHandler<ChoiceHolderCntEntity>.FillModel(ds);
            }
        }

        /// <summary>
        /// 根据模糊查询条件获得非中小股表数据列表
        /// </summary>
        /// <param name="searchEntity">检索条件实体对象</param>
        /// <param name="searchContents">检索内容</param>
        /// <returns>返回股东列表对象</returns>
        public ObservableCollection<ChoiceHolderCntEntity> getNotMinChoiceListBySearch(ChoiceHolderCntEntity searchEntity, string searchContents)
        {
            m_Logger.Info("检索取得股东信息列表 开始");
            // Binds the same two parameters as getChoiceListBySearch, with the same null-to-empty
            // substitution for the search text.
            SQLiteParameter[] args = new SQLiteParameter[] { 
                                            new SQLiteParameter("@meeting_id", searchEntity.meeting_id),
                                            new SQLiteParameter("@search_contents", searchContents ?? "")
                                         };

            #region SQL
            // Applies the search filter and three-key ordering of getChoiceListBySearch to the
            // union that also carries directorsflg from the directors_info_table LEFT JOIN; merged
            // holders with a director match get that row's create_user, everyone else NULL.
            // directorsflg is not one of the searched columns, so it never causes a match by
            // itself. Without a LIMIT every match is returned, and a holder joined to two director
            // rows still appears twice.
            string sql = @"
                                                      SELECT tb1.meeting_id  
		                                                    ,tb1.holder_name 
		                                                    ,tb1.certificate_id 
                                                            ,tb1.A_B_distinguish
                                                            ,tb1.min_security_account 
                                                            ,tb1.holding_cnt 
                                                            ,tb1.holding_cnt_ratio 
                                                            ,tb1.current_address 
                                                            ,tb1.telephone 
                                                            ,tb1.postal_code 
                                                            ,tb1.number_id 
                                                            ,tb1.directorsflg 
           
                                                    FROM( 
                                                          SELECT mhit.meeting_id AS meeting_id        
                                                                ,mhit.holder_name AS holder_name 
                                                                ,mhit.certificate_id AS certificate_id 
                                                                ,mhit.a_b_distinguish AS A_B_distinguish 
                                                                ,mhit.min_security_account AS min_security_account 
                                                                ,mhit.holding_cnt AS holding_cnt 
                                                                ,mhit.holding_cnt_ratio AS holding_cnt_ratio 
                                                                ,mhit.current_address AS current_address 
                                                                ,mhit.telephone AS telephone 
                                                                ,mhit.postal_code AS postal_code 
                                                                ,0 AS number_id 
                                                                ,dit.create_user as directorsflg 
                                                            FROM merge_holding_info_table mhit 
                                                       LEFT JOIN directors_info_table dit   
                                                              ON mhit.meeting_id = dit.meeting_id     
                                                             AND mhit.holder_name = dit.directors_name    
                                                             AND mhit.certificate_id = dit.certificate_id   
                                                           WHERE mhit.meeting_id  = @meeting_id		    
                                                       UNION ALL  
                                                          SELECT cdt.meeting_id AS meeting_id 
                                                                ,cdt.credit_account_name AS credit_account_name 
                                                                ,cdt.certificate_id AS certificate_id 
                                                                ,0 AS A_B_distinguish   
                                                                ,cdt.credit_account_code AS min_security_account 
                                                                ,cdt.credit_holding_cnt AS holding_cnt 
                                                                ,null AS holding_cnt_ratio 
                                                                ,cdt.current_address AS current_address 
                                                                ,null AS telephone 
                                                                ,null AS postal_code 
		                                                        ,1 AS number_id
                                                                ,null as directorsflg 
                                                            FROM credit_detail_table cdt 
                                                           WHERE cdt.meeting_id  = @meeting_id 
                                                       ) AS tb1 
			                                      WHERE(
					                                    tb1.holder_name LIKE '%' || @search_contents || '%'
					                                    OR tb1.certificate_id LIKE '%' || @search_contents || '%'
					                                    OR tb1.min_security_account LIKE '%' || @search_contents || '%'
				                                       )		 
                                               ORDER BY tb1.number_id ASC
				                                       ,tb1.A_B_distinguish ASC				 
			                                           ,tb1.holding_cnt DESC 	
                                                        ";
            #endregion

            DataSet ds = DBService.Query(sql, args);
            // Null on the Utility.JudgeDs branch; otherwise the matched rows, directorsflg
            // included, are mapped into entities.
            if (Utility.JudgeDs(ds))
            {
                m_Logger.Info("检索取得股东信息列表 结束");
                return null;
            }
            else
            {
                m_Logger.Info("检索取得股东信息列表 结束");
                return ModelHandler<ChoiceHolderCntEntity>.FillModel(ds);
            }
        }

        /// <summary>
        /// 删除回避表决人表原有数据
        /// </summary>
        /// <param name="DelAvoid">回避表决人实体对象</param>
        /// <returns>处理结果</returns>
        public bool DeleteAvoidVoter(ChoiceHolderCntEntity DelAvoid)
        {
            m_Logger.Info("删除回避表决人原有数据 开始");
            // The list holds a single statement here; the list form is what
            // DBService.ExecuteSqlTran takes.
            List<TransactionStruct> ListTransaction = new List<TransactionStruct>();

            // All five identifying values come from the entity: holder_name, certificate_id,
            // a_b_distinguish, meeting_id and motion_id. These are the same columns
            // InsertAvoidVoter writes as keys, so one call removes that holder's avoided-voter
            // rows for one motion only, leaving the holder's rows for other motions of the meeting
            // untouched.
            SQLiteParameter[] args = new SQLiteParameter[] { 
                                                                new SQLiteParameter("@holder_name", DelAvoid.holder_name),
                                                                new SQLiteParameter("@certificate_id", DelAvoid.certificate_id),
                                                                new SQLiteParameter("@a_b_distinguish", DelAvoid.a_b_distinguish),
                                                                new SQLiteParameter("@meeting_id", DelAvoid.meeting_id),
                                                                new SQLiteParameter("@motion_id", DelAvoid.motion_id)

                                                           };
            #region SQL
            // Every condition is an equality test, so a key bound as NULL matches no row (NULL =
            // NULL is not true in SQL) and nothing is deleted.
            string DelAvoidVoterSql = @"  
                                DELETE FROM avoid_voter_table
                                      WHERE holder_name = @holder_name 
                                        AND certificate_id = @certificate_id
                                        AND a_b_distinguish = @a_b_distinguish
                                        AND meeting_id = @meeting_id
                                        AND motion_id = @motion_id
                                ";
            #endregion
            // TransactionStruct pairs the SQL text with its parameter array so ExecuteSqlTran
            // receives both together.
            TransactionStruct t = new TransactionStruct(DelAvoidVoterSql, args);
            ListTransaction.Add(t);

            // If ExecuteSqlTran throws, the exception propagates and neither the end log line nor
            // the return below is reached.
            DBService.ExecuteSqlTran(ListTransaction);
            m_Logger.Info("删除回避表决人原有数据 结束");
            // True is returned whenever ExecuteSqlTran returns, even when no row matched; it does
            // not report a count of deleted rows.
            return true;
        }

        /// <summary>
        /// 删除股东投票明细表原有数据
        /// </summary>
        /// <param name="DelVoteDetail">股东投票明细表</param>
        /// <returns>处理结果</returns>
        public bool DeleteHolderDetail(holderVoteDetailEntity DelVoteDetail)
        {
            m_Logger.Info("删除股东投票明细表 开始");
            List<TransactionStruct> ListTransaction = new List<TransactionStruct>();
            // Identifies rows of holder_vote_detail_table by holder_name, certificate_id,
            // a_b_distinguish, motion_id and meeting_id, taken from a holderVoteDetailEntity
            // rather than a ChoiceHolderCntEntity.
            SQLiteParameter[] args = new SQLiteParameter[] { 
                                                                new SQLiteParameter("@holder_name", DelVoteDetail.holder_name),
                                                                new SQLiteParameter("@certificate_id", DelVoteDetail.certificate_id),
                                                                new SQLiteParameter("@a_b_distinguish", DelVoteDetail.a_b_distinguish),
                                                                new SQLiteParameter("@motion_id", DelVoteDetail.motion_id),
                                                                new SQLiteParameter("@meeting_id", DelVoteDetail.meeting_id)
                                                           };
            #region SQL
            // Deletes the vote detail for one holder on one motion; that holder's details for
            // other motions remain. As with the other deletes, a key bound as NULL makes the WHERE
            // false and removes nothing.
            string DelHolderDetailSql = @"  
                            DELETE FROM holder_vote_detail_table
                                  WHERE holder_name = @holder_name 
                                    AND certificate_id = @certificate_id
                                    AND a_b_distinguish = @a_b_distinguish
                                    AND motion_id = @motion_id
                                    AND meeting_id = @meeting_id
                            ";
            #endregion
            // Wrapped the same way as the avoided-voter delete: one TransactionStruct holding the
            // SQL and its five parameters.
            TransactionStruct t = new TransactionStruct(DelHolderDetailSql, args);
            ListTransaction.Add(t);

            // Executed as a one-item list through DBService.ExecuteSqlTran; an exception from it
            // skips the end log and the return.
            DBService.ExecuteSqlTran(ListTransaction);
            m_Logger.Info("删除股东投票明细表 结束");
            // True means only that execution returned, not that a row existed.
            return true;
        }

        /// <summary>
        /// 删除非中小股原有数据
        /// </summary>
        /// <param name="DelNotMinHolder">非中小股数据</param>
        /// <returns>处理结果</returns>
        public bool DeleteNotMinHolder(ChoiceHolderCntEntity DelNotMinHolder)
        {
            m_Logger.Info("删除非中小股表原有数据 开始");
            List<TransactionStruct> ListTransaction = new List<TransactionStruct>();

            // Four keys, without motion_id: non_min_holder_table is not split by motion, so this
            // removes the holder's entry for the whole meeting. The keys match the columns
            // InsertNotMinHolder writes and the join columns LoadNotMinHolderList uses, so a
            // removed entry also disappears from that list.
            SQLiteParameter[] args = new SQLiteParameter[] { 
                                                                new SQLiteParameter("@holder_name", DelNotMinHolder.holder_name),
                                                                new SQLiteParameter("@certificate_id", DelNotMinHolder.certificate_id),
                                                                new SQLiteParameter("@meeting_id", DelNotMinHolder.meeting_id),
                                                                new SQLiteParameter("@a_b_distinguish", DelNotMinHolder.a_b_distinguish)
                                                           };
            #region SQL
            // All four equality conditions must match; rows for the same holder under another
            // a_b_distinguish value are kept.
            string DelAvoidVoterSql = @"  
                                DELETE FROM non_min_holder_table
                                      WHERE holder_name = @holder_name 
                                        AND certificate_id = @certificate_id
                                        AND meeting_id = @meeting_id
                                        AND a_b_distinguish = @a_b_distinguish
                                ";
            #endregion
            TransactionStruct t = new TransactionStruct(DelAvoidVoterSql, args);
            ListTransaction.Add(t);

            // Runs the single delete through ExecuteSqlTran and then reports true regardless of
            // how many rows were removed.
            DBService.ExecuteSqlTran(ListTransaction);
            m_Logger.Info("删除非中小股表原有数据 结束");
            return true;
        }




        /// <summary>
        /// 保存该行信息到回避表决人数据库
        /// </summary>
        /// <param name="avoidEntity">回避表决人实体对象</param>
        /// <returns>处理结果</returns>
        public bool InsertAvoidVoter(ChoiceHolderCntEntity avoidEntity)
        {
            m_Logger.Info("保存到回避表决人数据库 开始");
            List<TransactionStruct> ListTransaction = new List<TransactionStruct>();

            // Holder data comes from the entity, while update_user and create_user are both set
            // from Context.username, so the row records whoever is logged in at insert time rather
            // than any user field of the entity.
            SQLiteParameter[] args = new SQLiteParameter[] { 
                                                                new SQLiteParameter("@holder_name", avoidEntity.holder_name),
                                                                new SQLiteParameter("@certificate_id", avoidEntity.certificate_id),
                                                                new SQLiteParameter("@meeting_id", avoidEntity.meeting_id),
                                                                new SQLiteParameter("@motion_id", avoidEntity.motion_id),
                                                                new SQLiteParameter("@a_b_distinguish", avoidEntity.a_b_distinguish),
                                                                new SQLiteParameter("@min_security_account",avoidEntity.min_security_account),
                                                                new SQLiteParameter("@holding_cnt",avoidEntity.holding_cnt),
                                                                new SQLiteParameter("@holding_cnt_ratio",avoidEntity.holding_cnt_ratio),
                                                                new SQLiteParameter("@current_address",avoidEntity.current_address),
                                                                new SQLiteParameter("@telephone",avoidEntity.telephone),
                                                                new SQLiteParameter("@postal_code",avoidEntity.postal_code),
                                                                new SQLiteParameter("@update_user",Context.username),
                                                                new SQLiteParameter("@create_user",Context.username)
                                                           };
            #region SQL
            // Inserts one avoid_voter_table row without checking for an existing one, so calling
            // it twice for the same holder and motion stores two rows unless the table's own
            // constraints reject the second. update_time and create_time are both produced by
            // SQLite's strftime in local time; %f gives seconds with three decimal places, so the
            // stamps reach millisecond resolution as text.
            string InsertAvoidVoterSql = @"
                                        INSERT INTO avoid_voter_table(
                                                     holder_name   
                                                    ,certificate_id 
                                                    ,meeting_id 
                                                    ,motion_id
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
                                                    ,create_time
                                            )VALUES(                              
                                                     @holder_name                
                                                    ,@certificate_id 
                                                    ,@meeting_id  
                                                    ,@motion_id 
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
                                                    ,strftime('%Y-%m-%d %H:%M:%f','now','localtime'))
                                ";
            #endregion

            // The insert and its thirteen parameters travel together in one TransactionStruct.
            TransactionStruct t = new TransactionStruct(InsertAvoidVoterSql, args);
            ListTransaction.Add(t);

            // One-item list to ExecuteSqlTran; an exception there propagates to the caller and
            // skips the end log.
            DBService.ExecuteSqlTran(ListTransaction);
            m_Logger.Info("保存到回避表决人数据库 结束");
            // The only return is true, reached once execution returns; failures surface only as
            // exceptions.
            return true;
        }

        /// <summary>
        /// 保存该行信息到干系股东表数据库
        /// </summary>
        /// <param name="holderEntity">干系股东对象</param>
        /// <returns>处理结果</returns>
        public bool InsertLiveSign(ChoiceHolderCntEntity holderEntity)
        {
            m_Logger.Info("保存到干系股东表数据库 开始");
            List<TransactionStruct> ListTransaction = new List<TransactionStruct>();

            // Binds 18 parameters: sixteen holder and attendance fields from the entity, including
            // if_collection_account and vote_id, plus update_user and create_user from
            // Context.username.
            SQLiteParameter[] args = new SQLiteParameter[] { 
                                                                new SQLiteParameter("@holder_name", holderEntity.holder_name),
                                                                new SQLiteParameter("@certificate_id", holderEntity.certificate_id),
                                                                new SQLiteParameter("@meeting_id", holderEntity.meeting_id),
                                                                new SQLiteParameter("@a_b_distinguish", holderEntity.a_b_distinguish),
                                                                new SQLiteParameter("@if_collection_account", holderEntity.if_collection_account),
                                                                new SQLiteParameter("@min_security_account", holderEntity.min_security_account),
                                                                new SQLiteParameter("@holding_cnt", holderEntity.holding_cnt),
                                                                new SQLiteParameter("@holding_cnt_ratio",holderEntity.holding_cnt_ratio),
                                                                new SQLiteParameter("@attend_cnt",holderEntity.attend_cnt),
                                                                new SQLiteParameter("@sign",holderEntity.sign),
                                                                new SQLiteParameter("@pre_registration",holderEntity.pre_registration),
                                                                new SQLiteParameter("@attend_type",holderEntity.attend_type),
                                                                new SQLiteParameter("@vote_id",holderEntity.vote_id),
                                                                new SQLiteParameter("@current_address",holderEntity.current_address),
                                                                new SQLiteParameter("@telephone",holderEntity.telephone),
                                                                new SQLiteParameter("@postal_code",holderEntity.postal_code),
                                                                new SQLiteParameter("@update_user",Context.username),
                                                                new SQLiteParameter("@create_user",Context.username)
                                                           };
            #region SQL
            // Writes one implication_holder_table row with both timestamps generated by SQLite in
            // local time. vote_id is stored exactly as supplied by the entity; this method does
            // not call getVoteId, so assigning a number is left to the caller. The
            // pre_registration value written here decides whether the row appears in
            // LoadRegisterImplicationList, which keeps only value 1. if_collection_account is
            // written, but none of the loaders in this class select it back.
            string InsertLiveSignSql = @"
                                    INSERT INTO implication_holder_table(
                                                 holder_name   
                                                ,certificate_id 
                                                ,meeting_id 
                                                ,a_b_distinguish
                                                ,if_collection_account
                                                ,min_security_account 
                                                ,holding_cnt
                                                ,holding_cnt_ratio
                                                ,attend_cnt
                                                ,sign
                                                ,pre_registration       
                                                ,attend_type
                                                ,vote_id
                                                ,current_address
                                                ,telephone
                                                ,postal_code       
                                                ,update_user
                                                ,update_time
                                                ,create_user
                                                ,create_time
                                        )VALUES(                              
                                                 @holder_name                
                                                ,@certificate_id 
                                                ,@meeting_id 
                                                ,@a_b_distinguish
                                                ,@if_collection_account
                                                ,@min_security_account 
                                                ,@holding_cnt
                                                ,@holding_cnt_ratio
                                                ,@attend_cnt
                                                ,@sign
                                                ,@pre_registration
                                                ,@attend_type
                                                ,@vote_id
                                                ,@current_address
                                                ,@telephone
                                                ,@postal_code     
                                                ,@update_user
                                                ,strftime('%Y-%m-%d %H:%M:%f','now','localtime')    
                                                ,@create_user
                                                ,strftime('%Y-%m-%d %H:%M:%f','now','localtime'))
                                ";
            #endregion
            TransactionStruct t = new TransactionStruct(InsertLiveSignSql, args);
            ListTransaction.Add(t);

            // Single-statement execution through ExecuteSqlTran, then an unconditional true; no
            // duplicate check is made before the insert.
            DBService.ExecuteSqlTran(ListTransaction);
            m_Logger.Info("保存到干系股东表数据库 结束");
            return true;
        }

        /// <summary>
        /// 保存该行信息到非中小股数据库
        /// </summary>
        /// <param name="NotMinCntEntity">非中小股对象</param>
        /// <returns>处理结果</returns>
        public bool InsertNotMinHolder(ChoiceHolderCntEntity NotMinCntEntity)
        {
            m_Logger.Info("保存到非中小股表数据库 开始");
            List<TransactionStruct> ListTransaction = new List<TransactionStruct>();

            // Only the four key fields are taken from the entity; holding details are not copied,
            // and LoadNotMinHolderList later recovers them by joining merge_holding_info_table on
            // these same four columns. A holder whose merged row changes afterwards therefore
            // shows the current merged values, not values from insert time.
            SQLiteParameter[] args = new SQLiteParameter[] { 
                                                                new SQLiteParameter("@holder_name", NotMinCntEntity.holder_name),
                                                                new SQLiteParameter("@certificate_id", NotMinCntEntity.certificate_id),
                                                                new SQLiteParameter("@meeting_id", NotMinCntEntity.meeting_id),
                                                                new SQLiteParameter("@a_b_distinguish", NotMinCntEntity.a_b_distinguish),
                                                                new SQLiteParameter("@update_user",Context.username),
                                                                new SQLiteParameter("@create_user",Context.username)
                                                           };
            #region SQL
            // Stores the key columns plus audit users and two strftime local-time stamps with
            // fractional seconds; pairs with DeleteNotMinHolder, which removes by the same four
            // keys.
            string Sql = @"
                                         INSERT INTO non_min_holder_table(
                                                     holder_name   
                                                    ,certificate_id 
                                                    ,meeting_id 
                                                    ,a_b_distinguish       
                                                    ,update_user
                                                    ,update_time
                                                    ,create_user
                                                    ,create_time
                                            )VALUES(                              
                                                     @holder_name                
                                                    ,@certificate_id 
                                                    ,@meeting_id  
                                                    ,@a_b_distinguish     
                                                    ,@update_user
                                                    ,strftime('%Y-%m-%d %H:%M:%f','now','localtime')
                                                    ,@create_user
                                                    ,strftime('%Y-%m-%d %H:%M:%f','now','localtime'))
                                ";
            #endregion
            TransactionStruct t = new TransactionStruct(Sql, args);
            ListTransaction.Add(t);

            // Executed as a one-item list; the true returned below only means no exception was
            // thrown.
            DBService.ExecuteSqlTran(ListTransaction);
            m_Logger.Info("保存到非中小股表数据库 结束");
            return true;
        }

        /// <summary>
        /// 查询数据库干系股东表中获取编号最大值
        /// </summary>
        /// <param name="meetingId">会议编号（key）</param>
        /// <returns>返回看看股东编号最大值</returns>
        public string getVoteId(String meetingId, decimal a_b_distinguish)
        {
            m_Logger.Info("查询数据库干系股东表中获取编号最大值 开始");
            string sql = "";
            // MAX is scoped to one meeting and one a_b_distinguish value, so each value keeps its
            // own highest vote_id: with vote_id 3 and 7 stored under a_b_distinguish 1 and 12
            // under 2, a call for 1 returns 7. The method writes nothing, so a number derived from
            // the result shows up here only after a row carrying it, such as one stored by
            // InsertLiveSign, exists in implication_holder_table.
            sql = @"
                        SELECT MAX(vote_id) AS VoteId
                          FROM implication_holder_table  
                         WHERE meeting_id  = @meeting_id 
                           AND a_b_distinguish = @a_b_distinguish
                    ";
            // Unlike the other readers, this takes the meeting id as a plain string and
            // a_b_distinguish as a decimal instead of an entity.
            SQLiteParameter[] args = new SQLiteParameter[] { 
                                            new SQLiteParameter("@meeting_id", meetingId),
                                            new SQLiteParameter("@a_b_distinguish", a_b_distinguish)
                                         };
            // An aggregate without GROUP BY always yields exactly one row, so Tables[0].Rows[0]
            // exists even when nothing matches; MAX is then NULL, the cell holds DBNull.Value, and
            // its ToString gives an empty string, so callers get an empty string rather than null
            // when no holder of that meeting and value has a vote_id.
            String no = DBService.Query(sql, args).Tables[0].Rows[0]["VoteId"].ToString();
            // Written only when the query and the row lookup succeed; an exception from either
            // skips it.
            m_Logger.Info("查询数据库干系股东表中获取编号最大值 结束");
            return no;
        }

        /// <summary>
        /// 添加股东删除网络导入数据
        /// </summary>
        /// <param name="sMeetingId">会议id</param>
        public void delNetAllDatas(string sMeetingId)
        {            
            m_Logger.Info("添加股东 删除网络导入数据 开始");

            // Collects five DELETE statements so that one ExecuteSqlTran call runs them together.
            List<TransactionStruct> ListTransaction = new List<TransactionStruct>();
            TransactionStruct TS;
            // A single parameter array is shared by all five statements, since each filters only
            // by @meeting_id.
            SQLiteParameter[] args = new SQLiteParameter[] {                                                              
                                    new SQLiteParameter("@meeting_id", sMeetingId)
                                  };

            #region motion_net_count_detail_table
            // The list runs in this order: motion_net_count_detail_table, network_vote_info_table,
            // net_vote_detail_table, live_net_conflict_manage_table, network_voters_table. Each
            // statement removes every row of its table for the given meeting with no other
            // condition, so other meetings' network data stays in place.
            string Sql = @"
                        DELETE FROM motion_net_count_detail_table
                         WHERE meeting_id = @meeting_id
                    ";

            // TS is reassigned for each statement, and each assignment creates a new
            // TransactionStruct, so the list ends with five distinct entries.
            TS = new TransactionStruct(Sql, args);
            ListTransaction.Add(TS);
            #endregion

            #region network_vote_info_table
            // Clearing network_vote_info_table makes isExistNetDataTotal report false afterwards
            // when Context.currentMeetingID equals the id passed here.
            Sql = @"
                        DELETE FROM network_vote_info_table
                         WHERE meeting_id = @meeting_id
                    ";

            TS = new TransactionStruct(Sql, args);
            ListTransaction.Add(TS);
            #endregion

            #region net_vote_detail_table
            // Clearing net_vote_detail_table likewise makes isExistNetDataDetail report false
            // afterwards for that same meeting id.
            Sql = @"
                        DELETE FROM net_vote_detail_table
                         WHERE meeting_id = @meeting_id
                    ";

            TS = new TransactionStruct(Sql, args);
            ListTransaction.Add(TS);
            #endregion
          
            #region live_net_conflict_manage_table
            Sql = @"
                        DELETE FROM live_net_conflict_manage_table
                         WHERE meeting_id = @meeting_id
                    ";

            TS = new TransactionStruct(Sql, args);
            ListTransaction.Add(TS);
            #endregion

            #region network_voters_table
            // The last statement clears network_voters_table; another table would need its own
            // TransactionStruct appended before the ExecuteSqlTran call below.
            Sql = @"
                        DELETE FROM network_voters_table
                         WHERE meeting_id = @meeting_id
                    ";

            TS = new TransactionStruct(Sql, args);
            ListTransaction.Add(TS);
            #endregion

            // All five statements are handed over in one call; nothing is returned, and an
            // exception from ExecuteSqlTran skips the end log line.
            DBService.ExecuteSqlTran(ListTransaction);
            m_Logger.Info("添加股东 删除网络导入数据 结束");
        }

        /// <summary>
        /// 判断网络导入明细是否存在
        /// </summary>
        public Boolean isExistNetDataDetail()
        {
            m_Logger.Info("添加股东 是否存在网络导入明细 开始");
            string Sql = "";
            // COUNT(nvdt.meeting_id) skips NULLs, but the WHERE clause already requires meeting_id
            // to equal the parameter, so it counts every matching row.
            Sql = @"
                        SELECT COUNT(nvdt.meeting_id) AS detailCount
                          FROM net_vote_detail_table nvdt  
                         WHERE nvdt.meeting_id = @meeting_id
                    ";
            // The meeting comes from Context.currentMeetingID instead of an argument, so the
            // answer always concerns the meeting currently held in Context; checking another
            // meeting would mean changing Context first.
            SQLiteParameter[] args = new SQLiteParameter[] { 
                                            new SQLiteParameter("@meeting_id", Context.currentMeetingID)
                                         };
            // COUNT always returns one row, so Rows[0] is present; its value is formatted and
            // parsed back to int, and any count above zero, such as 1 or 250, yields true, while 0
            // yields false.
            if (int.Parse(DBService.Query(Sql, args).Tables[0].Rows[0]["detailCount"].ToString()) > 0)
            {
                m_Logger.Info("添加股东 是否存在网络导入明细 结束");
                return true;
            }
            else
            {
                m_Logger.Info("添加股东 是否存在网络导入明细 结束");
                return false;
            }            
        }

        /// <summary>
        /// 判断网络输入总数是否存在
        /// </summary>
        public Boolean isExistNetDataTotal()
        {
            m_Logger.Info("添加股东 是否存在网络输入总数 开始");
            string Sql = "";
            // Same counting approach as isExistNetDataDetail, applied to network_vote_info_table.
            Sql = @"
                        SELECT COUNT(nvit.meeting_id) AS dataCount
                          FROM network_vote_info_table nvit  
                         WHERE nvit.meeting_id = @meeting_id
                    ";
            // Again scoped to Context.currentMeetingID, which must be the meeting id
            // delNetAllDatas was given for this check to turn false after a cleanup.
            SQLiteParameter[] args = new SQLiteParameter[] { 
                                            new SQLiteParameter("@meeting_id", Context.currentMeetingID)
                                         };
            // A count of zero gives false and any positive count gives true, with identical end
            // logging in both branches.
            if (int.Parse(DBService.Query(Sql, args).Tables[0].Rows[0]["dataCount"].ToString()) > 0)
            {
                m_Logger.Info("添加股东 是否存在网络输入总数 结束");
                return true;
            }
            else
            {
                m_Logger.Info("添加股东 是否存在网络输入总数 结束");
                return false;
            }            
        }

    }
}
