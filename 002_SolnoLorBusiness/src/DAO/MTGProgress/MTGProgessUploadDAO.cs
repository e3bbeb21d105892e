/*
 * Reads meeting and motion tallies from the local SQLite database and shapes them into entities
 * and DTOs for a progress upload. Each query method binds SQLiteParameter values and runs one
 * statement through DBService.Query. When Utility.JudgeDs(ds) is true it returns a newly
 * constructed entity; otherwise it maps the DataSet with ModelHandler.FillModel and returns the
 * first mapped object. Only GetUploadMeetingDataDB takes the meeting id as an argument; every
 * other method reads Context.currentMeetingID, so that shared state must be set before they run.
 * Several queries drop holders with the same LEFT JOIN plus create_user IS NULL pattern.
 * GetUploadAttendMeetingDataFromDB combines the two list builders at the end into one attendee
 * DTO.
 */
namespace SolnoLor.Business.DAO.MTGProgress
{
    using log4net;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using VOCore.Services;
    using SolnoLor.Business;
    using SolnoLor.Business.Common;
    using SolnoLor.Business.DTO.MTGProgress;
    using SolnoLor.Business.Entity.MTGProgress;
    using SolnoLor.Business.Entity.SingleTable;
    using SolnoLor.Business.Services;
    using System.Data.SQLite;
    
    /// <summary>
    /// Keeps no state besides the logger, so any instance behaves the same. Each public method
    /// issues its own DBService.Query call and depends on no earlier call, apart from needing
    /// Context.currentMeetingID to be set.
    /// </summary>
    public class MTGProgessUploadDAO
    {
        /// <summary>
        /// The logger is requested for typeof(BusinessModule) rather than for this class, so its
        /// entries are filed under that type's logger name. It is public and readonly, so other
        /// code can write through it but cannot replace it.
        /// </summary>
        public readonly ILog m_Logger = log4net.LogManager.GetLogger(typeof(BusinessModule));

        #region 进度表数据上传
        /// <summary>
        /// 获取进度表数据上传基础数据
        /// </summary>
        public MTGProgressUploadEntity GetUploadMeetingDataDB(string meetingId)
        {
            // Produces one row for the meeting. Holder totals come from holding_total_info_table,
            // joined to five derived tables (mhit, iht, iht1, iht2, nvit) that are keyed or
            // grouped by meeting_id. Every join is LEFT, so a meeting with a
            // holding_total_info_table row still yields a row when a derived table has nothing for
            // it, and those columns are then NULL.
            m_Logger.Info("获取参会股东信息数据 开始");

            // The parameter appears only in the outer WHERE. The derived tables aggregate every
            // meeting in the database, and the join on meeting_id then keeps the one that matches.
            SQLiteParameter[] p = {
                                  new SQLiteParameter("@meeting_id",meetingId)
                              };

            // Each rate adds 0.0 so that SQLite divides as real numbers. Integer division would
            // truncate: 300 live shares over an a_total_cnt of 1200 gives 0.25 only because of the
            // 0.0, and would give 0 without it. The min rates divide by IFNULL(a_total_cnt,0) +
            // IFNULL(b_total_cnt,0), so a missing B total still leaves the A total as the divisor.
            // When that divisor is 0, or a numerator is NULL, SQLite returns NULL for the rate.
            string sql = @"
                                                    SELECT
                                                           htit.meeting_id AS meetingId
                                                          ,htit.a_total_cnt AS aHolderNum
                                                          ,htit.b_total_cnt AS bHolderNum
                                                          ,mhit.minHolderNum AS minHolderNum
                                                          ,iht.aLiveAttendance AS aLiveAttendance  
                                                          ,nvit.aNetAttendance AS aNetAttendance  
                                                          ,iht1.bLiveAttendance AS bLiveAttendance  
                                                          ,nvit.bNetAttendance AS bNetAttendance  
                                                          ,iht2.minLiveAttendance AS minLiveAttendance  
                                                          ,nvit.minNetAttendance AS minNetAttendance  
                                                          ,iht.aLiveHolderNum AS aLiveHolderNum
                                                          ,nvit.aNetHolderNum AS aNetHolderNum  
                                                          ,iht1.bLiveHolderNum AS bLiveHolderNum  
                                                          ,nvit.bNetHolderNum AS bNetHolderNum  
                                                          ,iht2.minLiveHolderNum AS minLiveHolderNum  
                                                          ,nvit.minNetHolderNum AS minNetHolderNum  
                                                          ,(iht.aLiveHolderNum+0.0)/htit.a_total_cnt AS aLiveHolderRates
                                                          ,(nvit.aNetHolderNum+0.0)/htit.a_total_cnt AS aNetHolderRates
                                                          ,(iht1.bLiveHolderNum+0.0)/htit.b_total_cnt AS bLiveHolderRates  
                                                          ,(nvit.bNetHolderNum+0.0)/htit.b_total_cnt AS bNetHolderRates
                                                          ,(iht2.minLiveHolderNum+0.0)/(IFNULL(htit.a_total_cnt,0) + IFNULL(htit.b_total_cnt,0)) AS minLiveHolderRates
                                                          ,(nvit.minNetHolderNum+0.0)/(IFNULL(htit.a_total_cnt,0) + IFNULL(htit.b_total_cnt,0)) AS minNetHolderRates
                                                    FROM 
                                                          holding_total_info_table htit      
                                               LEFT JOIN 
                                                         (SELECT t.meeting_id
                                                                ,SUM(IFNULL(t.holding_cnt,0)) minHolderNum 
                                                            FROM merge_holding_info_table t 
                                                       LEFT JOIN non_min_holder_table nmht
                                                              ON nmht.meeting_id = t.meeting_id  
                                                             AND nmht.holder_name = t.holder_name
                                                             AND nmht.certificate_id = t.certificate_id
                                                             AND nmht.a_b_distinguish = t.a_b_distinguish
                                                       LEFT JOIN directors_info_table dit
                                                              ON dit.meeting_id = t.meeting_id  
                                                             AND dit.directors_name = t.holder_name
                                                             AND dit.certificate_id = t.certificate_id
                                                       LEFT JOIN roster_big_holder_table rbht 
                                                              ON t.meeting_id = rbht.meeting_id
                                                             AND t.holder_name = rbht.holder_name
                                                             AND t.certificate_id = rbht.certificate_id
                                                           WHERE nmht.create_user IS NULL
                                                             AND dit.create_user IS NULL
                                                             AND rbht.create_user IS NULL
                                                        GROUP BY t.meeting_id ) mhit
                                                              ON htit.meeting_id = mhit.meeting_id  
                                               LEFT JOIN    
                                                         (SELECT t1.meeting_id 
                                                                ,COUNT(t1.certificate_id) aLiveAttendance
		      	                                                ,SUM(IFNULL(t1.attend_cnt,0)) aLiveHolderNum 			
                                                            FROM implication_holder_table t1
                                                       LEFT JOIN live_net_conflict_manage_table lncmt
                                                              ON t1.meeting_id = lncmt.meeting_id    
                                                             AND t1.holder_name = lncmt.holder_name   
                                                             AND t1.certificate_id = lncmt.certificate_id   
                                                             AND (lncmt.if_live_net = 1 OR lncmt.if_live_net = 2) 
                                                           WHERE (t1.attend_type = 1 OR t1.attend_type = 2) 
                                                             AND t1.a_b_distinguish = 0
                                                             AND lncmt.create_user IS NULL 
                                                        GROUP BY t1.meeting_id ) iht     
                                                              ON htit.meeting_id = iht.meeting_id
                                               LEFT JOIN    
                                                         (SELECT t2.meeting_id 
                                                                ,t2.a_network_vote_holder_cnt aNetAttendance 
			                                                    ,t2.b_network_vote_holder_cnt bNetAttendance
			                                                    ,t2.min_holder_vote_holder_cnt minNetAttendance 
			                                                    ,t2.a_network_vote_shares_cnt aNetHolderNum 
		    	                                                ,t2.b_network_vote_shares_cnt bNetHolderNum 
			                                                    ,t2.min_holder_vote_shares_cnt minNetHolderNum 
                                                            FROM network_vote_info_table t2) nvit     
                                                              ON htit.meeting_id = nvit.meeting_id 
                                               LEFT JOIN    
                                                         (SELECT t3.meeting_id 
                                                                ,COUNT(t3.certificate_id) bLiveAttendance 
			                                                    ,SUM(IFNULL(t3.attend_cnt,0)) bLiveHolderNum
                                                            FROM implication_holder_table t3 
                                                       LEFT JOIN live_net_conflict_manage_table lncmt
                                                              ON t3.meeting_id = lncmt.meeting_id    
                                                             AND t3.holder_name = lncmt.holder_name   
                                                             AND t3.certificate_id = lncmt.certificate_id   
                                                             AND (lncmt.if_live_net = 1 OR lncmt.if_live_net = 2)
                                                           WHERE (t3.attend_type = 1 OR t3.attend_type = 2) 
                                                             AND t3.a_b_distinguish = 1
                                                             AND lncmt.create_user IS NULL  
                                                        GROUP BY t3.meeting_id ) iht1     
                                                              ON htit.meeting_id = iht1.meeting_id 
                                               LEFT JOIN    
                                                         (SELECT t4.meeting_id 
                                                                ,COUNT(t4.certificate_id) minLiveAttendance 
			                                                    ,SUM(IFNULL(t4.attend_cnt,0)) minLiveHolderNum
                                                            FROM implication_holder_table t4 
                                                       LEFT JOIN non_min_holder_table nmht
                                                              ON nmht.meeting_id = t4.meeting_id  
                                                             AND nmht.holder_name = t4.holder_name
                                                             AND nmht.certificate_id = t4.certificate_id
                                                             AND nmht.a_b_distinguish = t4.a_b_distinguish
                                                       LEFT JOIN directors_info_table dit
                                                              ON dit.meeting_id = t4.meeting_id  
                                                             AND dit.directors_name = t4.holder_name
                                                             AND dit.certificate_id = t4.certificate_id
                                                       LEFT JOIN roster_big_holder_table rbht 
                                                              ON t4.meeting_id = rbht.meeting_id
                                                             AND t4.holder_name = rbht.holder_name
                                                             AND t4.certificate_id = rbht.certificate_id
                                                       LEFT JOIN live_net_conflict_manage_table lncmt
                                                              ON t4.meeting_id = lncmt.meeting_id    
                                                             AND t4.holder_name = lncmt.holder_name   
                                                             AND t4.certificate_id = lncmt.certificate_id   
                                                             AND (lncmt.if_live_net = 1 OR lncmt.if_live_net = 2)
                                                           WHERE (t4.attend_type = 1 OR t4.attend_type = 2)
                                                             AND nmht.create_user IS NULL
                                                             AND dit.create_user IS NULL
                                                             AND rbht.create_user IS NULL
                                                             AND lncmt.create_user IS NULL
                                                        GROUP BY t4.meeting_id ) iht2     
                                                              ON htit.meeting_id = iht2.meeting_id 
                                                    WHERE 
                                                          htit.meeting_id = @meeting_id
                                        ";
            // How the derived tables work: mhit sums holding_cnt from merge_holding_info_table,
            // skipping holders matched in non_min_holder_table, directors_info_table or
            // roster_big_holder_table. iht and iht1 count and sum rows with attend_type 1 or 2 and
            // a_b_distinguish 0 or 1, skipping conflict entries flagged 1 or 2. iht2 applies both
            // exclusions with no class filter. Exclusion works by LEFT JOIN plus create_user IS
            // NULL: a row is dropped when it matches an entry whose create_user is not NULL.
            System.Data.DataSet ds = DBService.Query(sql,p);

            // When Utility.JudgeDs(ds) is true, the caller gets a new entity with its default
            // property values, not null. A null check therefore cannot tell this fallback apart
            // from real data.
            if (Utility.JudgeDs(ds))
            {
                return new MTGProgressUploadEntity();
            }

            // Reached only on the mapped path. The start message is logged on both paths, but the
            // end message is written only here; the same holds in every query method below.
            m_Logger.Info("获取参会股东信息数据 结束");
            // nvit is joined without aggregation, so several network_vote_info_table rows for one
            // meeting would produce several result rows. ElementAt(0) keeps only the first of
            // them.
            return ModelHandler<MTGProgressUploadEntity>.FillModel(ds).ElementAt(0);
        }

        /// <summary>
        /// A_B：议案股东回避数据
        /// </summary>
        /// <param name="motionID">议案ID</param>
        /// <param name="AB_Distinguish">A股B股标识</param>
        /// <returns></returns>
        public MTGProgressUploadAvoidDataEntity A_BMotionAvoidDateDB(string motionID, int AB_Distinguish)
        {
            // Totals the avoid_voter_table rows for one motion of the current meeting. It returns
            // the number of certificate ids as avoidPersonNum and the sum of attend_cnt from the
            // matching implication_holder_table row as avoidHolderNum.
            m_Logger.Info("获取议案下A股、B股回避股数、A股、B股回避人数 开始");

            // @a_b_distinguish is bound on every call, even when the class filter below is not
            // appended to the SQL.
            SQLiteParameter[] p = {
                                  new SQLiteParameter("@meeting_id",Context.currentMeetingID),
                                  new SQLiteParameter("@motion_id",motionID),
                                  new SQLiteParameter("@a_b_distinguish",AB_Distinguish)
                              };
            // t2 is LEFT JOINed, yet WHERE t2.sign = 1 still drops avoid rows that have no
            // matching holder, because their sign is NULL. With no GROUP BY the query returns
            // exactly one row. If nothing matches, COUNT gives 0 but SUM gives NULL, because
            // IFNULL wraps the column, not the sum.
            string sql = @"
                                    SELECT SUM(IFNULL(t2.attend_cnt, 0)) AS avoidHolderNum
                                          ,COUNT(t1.certificate_id) AS avoidPersonNum
                                      FROM avoid_voter_table t1
                                 LEFT JOIN implication_holder_table t2
                                        ON t1.a_b_distinguish = t2.a_b_distinguish
                                       AND t1.meeting_id = t2.meeting_id
                                       AND t1.holder_name = t2.holder_name
                                       AND t1.certificate_id = t2.certificate_id
                                     WHERE t1.meeting_id = @meeting_id
                                       AND t1.motion_id = @motion_id 
                                       AND t2.sign = 1
                            ";
            // Only 0 and 1 narrow the result to one share class. Any other value, for example 2,
            // sums both classes together. The clause is appended to the end of the string, which
            // works only while the statement ends in its WHERE clause.
            if (AB_Distinguish == 0 || AB_Distinguish == 1)
            {
                sql += @"               and t1.a_b_distinguish = @a_b_distinguish    ";
            }
            // The parameter array is the same with or without the appended filter; only the SQL
            // text changes between the class-filtered and the combined form.
            System.Data.DataSet ds = DBService.Query(sql, p);

            if (Utility.JudgeDs(ds))
            {
                return new MTGProgressUploadAvoidDataEntity();
            }

            m_Logger.Info("获取议案下A股、B股回避股数、A股、B股回避人数 结束");
            return ModelHandler<MTGProgressUploadAvoidDataEntity>.FillModel(ds).ElementAt(0);
        }

        /// <summary>
        /// min：议案股东回避数据
        /// </summary>
        /// <param name="motionID">议案ID</param>
        /// <returns></returns>
        public MTGProgressUploadAvoidDataEntity MinMotionAvoidDateDB(string motionID)
        {
            // Sums attend_cnt of the avoiding holders for one motion. It counts only holders that
            // have an implication_holder_table row in the same share class with sign 1. Anyone
            // matched in non_min_holder_table, directors_info_table or roster_big_holder_table is
            // left out.
            m_Logger.Info("获取议案下中小股回避股数 开始");

            SQLiteParameter[] p = {
                                  new SQLiteParameter("@meeting_id",Context.currentMeetingID),
                                  new SQLiteParameter("@motion_id",motionID)                                  
                              };
            // IFNULL around the SUM makes the no-match result 0, not NULL as in
            // A_BMotionAvoidDateDB. Only avoidHolderNum is selected. The directors and roster
            // joins ignore a_b_distinguish, so one listing there excludes the holder in both
            // classes. The non-min join matches per class.
            string sql = @"
                            SELECT IFNULL(SUM(iht.attend_cnt),0) AS avoidHolderNum
                              FROM avoid_voter_table avt  
                        INNER JOIN implication_holder_table iht 
                                ON avt.meeting_id = iht.meeting_id
                               AND avt.holder_name = iht.holder_name    
                               AND avt.certificate_id = iht.certificate_id   
                               AND avt.a_b_distinguish = iht.a_b_distinguish
                         LEFT JOIN non_min_holder_table nmht
                                ON nmht.meeting_id = iht.meeting_id  
                               AND nmht.holder_name = iht.holder_name
                               AND nmht.certificate_id = iht.certificate_id
                               AND nmht.a_b_distinguish = iht.a_b_distinguish
                         LEFT JOIN directors_info_table dit
                                ON dit.meeting_id = iht.meeting_id  
                               AND dit.directors_name = iht.holder_name
                               AND dit.certificate_id = iht.certificate_id
                         LEFT JOIN roster_big_holder_table rbht 
                                ON iht.meeting_id = rbht.meeting_id
                               AND iht.holder_name = rbht.holder_name
                               AND iht.certificate_id = rbht.certificate_id
                             WHERE avt.meeting_id = @meeting_id 
                               AND avt.motion_id = @motion_id
                               AND nmht.create_user IS NULL
                               AND dit.create_user IS NULL
                               AND rbht.create_user IS NULL
                               AND iht.sign = 1
                            ";
            System.Data.DataSet ds = DBService.Query(sql, p);

            if (Utility.JudgeDs(ds))
            {
                return new MTGProgressUploadAvoidDataEntity();
            }

            m_Logger.Info("获取议案下中小股回避股数 结束");
            return ModelHandler<MTGProgressUploadAvoidDataEntity>.FillModel(ds).ElementAt(0);
        }

        /// <summary>
        /// A_B: 普通，特殊议案：现场数据
        /// </summary>
        /// <param name="motionID">议案ID</param>
        /// <param name="AB_Distinguish">A股B股标识</param>
        /// <returns></returns>
        public MTGProgressUploadLiveSharesDataEntity A_BGetMotionLiveHolder(string motionID, int AB_Distinguish)
        {
            // Sums agree, oppose and waiver counts from holder_vote_detail_table for one motion.
            // Holders with a live_net_conflict_manage_table entry flagged 1 or 2 are skipped. The
            // if_live_net test sits in the ON clause, so entries with other flags never match and
            // never exclude anyone.
            m_Logger.Info("普通，特殊议案：A股B股现场 同意反对弃权票数 开始");

            SQLiteParameter[] p = {
                                  new SQLiteParameter("@meeting_id",Context.currentMeetingID),
                                  new SQLiteParameter("@motion_id",motionID),
                                  new SQLiteParameter("@a_b_distinguish",AB_Distinguish)                                  
                              };
            // This query does not join implication_holder_table, so no sign or attend_type filter
            // applies. Each SUM wraps IFNULL around the column, not the total, so a motion with no
            // vote rows yields a single row of NULL sums.
            string sql = @"                         
                                    SELECT 
                                           SUM(IFNULL(t1.holder_account_agree_cnt,0)) AS AgreeHolder
                                          ,SUM(IFNULL(t1.holder_account_oppose_cnt,0)) AS OpposeHolder
                                          ,SUM(IFNULL(t1.holder_account_waiver_cnt,0)) AS WaiverHolder
                                      FROM holder_vote_detail_table t1
                                 LEFT JOIN live_net_conflict_manage_table lncmt
                                        ON t1.meeting_id = lncmt.meeting_id    
                                       AND t1.holder_name = lncmt.holder_name   
                                       AND t1.certificate_id = lncmt.certificate_id   
                                       AND (lncmt.if_live_net = 1 OR lncmt.if_live_net = 2)
                                     WHERE t1.meeting_id = @meeting_id 
                                       AND t1.motion_id = @motion_id 
                                       AND lncmt.create_user IS NULL 
                        ";

            // As in A_BMotionAvoidDateDB, values other than 0 and 1 combine both classes. For
            // example, passing 2 adds A and B agree counts into one AgreeHolder.
            if (AB_Distinguish == 0 || AB_Distinguish == 1)
            {
                sql += " and t1.a_b_distinguish = @a_b_distinguish   ";
            }

            System.Data.DataSet ds = DBService.Query(sql, p);

            if (Utility.JudgeDs(ds))
            {
                return new MTGProgressUploadLiveSharesDataEntity();
            }

            m_Logger.Info("普通，特殊议案：A股B股现场 同意反对弃权票数 结束");
            return ModelHandler<MTGProgressUploadLiveSharesDataEntity>.FillModel(ds).ElementAt(0);
        }

        /// <summary>
        /// Min: 普通，特殊议案：现场数据
        /// </summary>
        /// <param name="motionID">议案ID</param>
        /// <returns></returns>
        public MTGProgressUploadLiveSharesDataEntity MinGetMotionLiveHolder(string motionID)
        {
            // Computes the same three vote sums as A_BGetMotionLiveHolder, but only for vote rows
            // that have an implication_holder_table row in the same class. The non-min, director,
            // roster and live/net conflict exclusions all apply.
            m_Logger.Info("普通，特殊议案：中小股现场 同意反对弃权票数 开始");

            SQLiteParameter[] p = {
                                  new SQLiteParameter("@meeting_id",Context.currentMeetingID),
                                  new SQLiteParameter("@motion_id",motionID)                                  
                              };
            // The INNER JOIN drops vote detail rows with no matching holder. No sign filter
            // applies here, unlike MinMotionAvoidDateDB. The exclusion joins are keyed on iht
            // rather than hvdt, which gives the same result, because the inner join already makes
            // meeting, name and certificate equal.
            string sql = @"
                                        SELECT SUM(IFNULL(hvdt.holder_account_agree_cnt,0)) AS AgreeHolder
                                              ,SUM(IFNULL(hvdt.holder_account_oppose_cnt,0)) AS OpposeHolder
                                              ,SUM(IFNULL(hvdt.holder_account_waiver_cnt,0)) AS WaiverHolder
                                          FROM holder_vote_detail_table hvdt  
                                         INNER JOIN implication_holder_table iht 
                                            ON hvdt.meeting_id = iht.meeting_id
                                           AND hvdt.holder_name = iht.holder_name    
                                           AND hvdt.certificate_id = iht.certificate_id   
                                           AND hvdt.a_b_distinguish = iht.a_b_distinguish
                                          LEFT JOIN non_min_holder_table nmht
                                            ON nmht.meeting_id = iht.meeting_id  
                                           AND nmht.holder_name = iht.holder_name
                                           AND nmht.certificate_id = iht.certificate_id
                                           AND nmht.a_b_distinguish = iht.a_b_distinguish
                                          LEFT JOIN directors_info_table dit
                                            ON dit.meeting_id = iht.meeting_id  
                                           AND dit.directors_name = iht.holder_name
                                           AND dit.certificate_id = iht.certificate_id
                                          LEFT JOIN roster_big_holder_table rbht 
                                            ON iht.meeting_id = rbht.meeting_id
                                           AND iht.holder_name = rbht.holder_name
                                           AND iht.certificate_id = rbht.certificate_id
                                          LEFT JOIN live_net_conflict_manage_table lncmt
                                            ON iht.meeting_id = lncmt.meeting_id    
                                           AND iht.holder_name = lncmt.holder_name   
                                           AND iht.certificate_id = lncmt.certificate_id   
                                           AND (lncmt.if_live_net = 1 OR lncmt.if_live_net = 2)
                                         WHERE hvdt.meeting_id = @meeting_id 
                                           AND hvdt.motion_id = @motion_id
                                           AND nmht.create_user IS NULL
                                           AND dit.create_user IS NULL
                                           AND rbht.create_user IS NULL
                                           AND lncmt.create_user IS NULL
                            ";
            // With no GROUP BY the aggregate returns one row even when every vote row is excluded,
            // in which case the three sums are NULL.
            System.Data.DataSet ds = DBService.Query(sql, p);
            if (Utility.JudgeDs(ds))
            {
                return new MTGProgressUploadLiveSharesDataEntity();
            }

            m_Logger.Info("普通，特殊议案：中小股现场 同意反对弃权票数 结束");
            return ModelHandler<MTGProgressUploadLiveSharesDataEntity>.FillModel(ds).ElementAt(0);
        }

        /// <summary>
        /// 累计议案:A股B股现场
        /// </summary>
        /// <param name="motionID">议案ID</param>
        /// <param name="AB_Distinguish">A股B股标识</param>
        /// <returns></returns>
        public MTGProgressUploadLiveSharesDataEntity A_BCumulativeTotalLiveHolder(string motionID, int AB_Distinguish)
        {
            // Sums sum_motion_holder_vote_cnt for the motion into LiveHolder. It uses the same
            // conflict exclusion and the same optional 0/1 class filter as A_BGetMotionLiveHolder.
            // The agree, oppose and waiver columns are not selected, so only LiveHolder comes from
            // the query.
            m_Logger.Info("累计议案：A股B股现场 同意反对弃权票数 开始");

            SQLiteParameter[] p = {
                                  new SQLiteParameter("@meeting_id",Context.currentMeetingID),
                                  new SQLiteParameter("@motion_id",motionID),
                                  new SQLiteParameter("@a_b_distinguish",AB_Distinguish)                                  
                              };
            string sql = @"
                                        SELECT 
                                               SUM(IFNULL(t1.sum_motion_holder_vote_cnt,0)) AS LiveHolder
                                          from holder_vote_detail_table t1
                                     LEFT JOIN live_net_conflict_manage_table lncmt
                                            ON t1.meeting_id = lncmt.meeting_id    
                                           AND t1.holder_name = lncmt.holder_name   
                                           AND t1.certificate_id = lncmt.certificate_id   
                                           AND (lncmt.if_live_net = 1 OR lncmt.if_live_net = 2)
                                         WHERE t1.meeting_id = @meeting_id 
                                           AND t1.motion_id = @motion_id
                                           AND lncmt.create_user IS NULL
                           ";

            // The same 0/1 rule applies: any other value sums both share classes into one
            // LiveHolder figure.
            if (AB_Distinguish == 0 || AB_Distinguish == 1)
            {
                sql += " and t1.a_b_distinguish = @a_b_distinguish   ";
            }

            System.Data.DataSet ds = DBService.Query(sql, p);

            if (Utility.JudgeDs(ds))
            {
                return new MTGProgressUploadLiveSharesDataEntity();
            }

            m_Logger.Info("累计议案：A股B股现场 同意反对弃权票数 结束");
            return ModelHandler<MTGProgressUploadLiveSharesDataEntity>.FillModel(ds).ElementAt(0);
        }

        /// <summary>
        /// 累计议案：中小股现场
        /// </summary>
        /// <param name="motionID">议案ID</param>
        /// <returns></returns>
        public MTGProgressUploadLiveSharesDataEntity MinCumulativeTotalLiveHolder(string motionID)
        {
            // Min-holder counterpart of A_BCumulativeTotalLiveHolder. It uses the joins and
            // exclusions of MinGetMotionLiveHolder but sums sum_motion_holder_vote_cnt into
            // LiveHolder.
            m_Logger.Info("累计议案：中小股现场 同意反对弃权票数 开始");

            SQLiteParameter[] p = {
                                  new SQLiteParameter("@meeting_id",Context.currentMeetingID),
                                  new SQLiteParameter("@motion_id",motionID)                                  
                              };
            // The inner join to implication_holder_table limits the sum to vote rows whose holder,
            // certificate and class match a holder row. There is no sign or attend_type condition.
            string sql = @"
                                SELECT SUM(IFNULL(hvdt.sum_motion_holder_vote_cnt,0)) AS LiveHolder
                                  FROM holder_vote_detail_table hvdt  
                                 INNER JOIN implication_holder_table iht 
                                    ON hvdt.meeting_id = iht.meeting_id
                                   AND hvdt.holder_name = iht.holder_name    
                                   AND hvdt.certificate_id = iht.certificate_id   
                                   AND hvdt.a_b_distinguish = iht.a_b_distinguish
                                  LEFT JOIN non_min_holder_table nmht
                                    ON nmht.meeting_id = iht.meeting_id  
                                   AND nmht.holder_name = iht.holder_name
                                   AND nmht.certificate_id = iht.certificate_id
                                   AND nmht.a_b_distinguish = iht.a_b_distinguish
                                  LEFT JOIN directors_info_table dit
                                    ON dit.meeting_id = iht.meeting_id  
                                   AND dit.directors_name = iht.holder_name
                                   AND dit.certificate_id = iht.certificate_id
                                  LEFT JOIN roster_big_holder_table rbht 
                                    ON iht.meeting_id = rbht.meeting_id
                                   AND iht.holder_name = rbht.holder_name
                                   AND iht.certificate_id = rbht.certificate_id
                                  LEFT JOIN live_net_conflict_manage_table lncmt
                                    ON iht.meeting_id = lncmt.meeting_id    
                                   AND iht.holder_name = lncmt.holder_name   
                                   AND iht.certificate_id = lncmt.certificate_id   
                                   AND (lncmt.if_live_net = 1 OR lncmt.if_live_net = 2)
                                 WHERE hvdt.meeting_id = @meeting_id 
                                   AND hvdt.motion_id = @motion_id
                                   AND nmht.create_user IS NULL
                                   AND dit.create_user IS NULL
                                   AND rbht.create_user IS NULL 
                                   AND lncmt.create_user IS NULL 
                          ";

            System.Data.DataSet ds = DBService.Query(sql, p);
            if (Utility.JudgeDs(ds))
            {
                return new MTGProgressUploadLiveSharesDataEntity();
            } 

            m_Logger.Info("累计议案：中小股现场 同意反对弃权票数 结束");
            return ModelHandler<MTGProgressUploadLiveSharesDataEntity>.FillModel(ds).ElementAt(0);
        }


        /// <summary>
        /// 查询 A股股票、B股股票、中小股 网络 同意反对弃权票数
        /// </summary>
        /// <param name="motionID"></param>
        public MTGProgressUploadBillDataEntity GetUploadMotionNetHolder(string motionID)
        {
            // Reads one motion's network tallies directly from motion_net_count_detail_table for
            // A, B, the min-holder group and all holders, without any aggregation.
            m_Logger.Info("A股B股中小股，网络，同意反对弃权票数 开始");

            SQLiteParameter[] p = {
                                  new SQLiteParameter("@meeting_id",Context.currentMeetingID),
                                  new SQLiteParameter("@motion_id",motionID)
                              };

            // IFNULL turns NULL columns of an existing row into 0. Because nothing is aggregated,
            // a motion with no row in the table yields an empty result set instead of a row of
            // defaults. Several rows for the same meeting and motion would all be returned, and
            // only the first is mapped below.
            string sql = @"
                                            select
                                                   IFNULL(t2.a_net_agree_cnt,0) as aNetAgreeHolderNum
                                                  ,IFNULL(t2.b_net_agree_cnt,0) as bNetAgreeHolderNum
                                                  ,IFNULL(t2.net_min_holder_agree_cnt,0) as minNetAgreeHolderNum
                                                  ,IFNULL(t2.a_net_oppose_cnt,0) as aNetOpposeHolderNum
                                                  ,IFNULL(t2.b_net_oppose_cnt,0) as bNetOpposeHolderNum
                                                  ,IFNULL(t2.net_min_holder_oppose_cnt,0) as minNetOpposeHolderNum
                                                  ,IFNULL(t2.a_net_waiver_cnt,0) as aNetAbstainHolderNum
                                                  ,IFNULL(t2.b_net_waiver_cnt,0) as bNetAbstainHolderNum
                                                  ,IFNULL(t2.net_min_holder_waiver_cnt,0) as minNetAbstainHolderNum 
                                                  ,IFNULL(t2.all_net_not_vote_cnt,0) as all_net_not_vote_cnt
                                                  ,IFNULL(t2.all_net_agree_cnt,0) as all_net_agree_cnt
                                                  ,IFNULL(t2.all_net_oppose_cnt,0) as all_net_oppose_cnt
                                                  ,IFNULL(t2.all_net_waiver_cnt,0) as all_net_waiver_cnt      
                                              from      
                                                   motion_net_count_detail_table t2           
                                             where 
                                                   t2.meeting_id = @meeting_id 
                                               and 
                                                   t2.motion_id = @motion_id     
                                                         ";

            System.Data.DataSet ds = DBService.Query(sql, p);

            if (Utility.JudgeDs(ds))
            {
                return new MTGProgressUploadBillDataEntity();
            }

            m_Logger.Info("A股B股中小股，网络，同意反对弃权票数 结束");
            return ModelHandler<MTGProgressUploadBillDataEntity>.FillModel(ds).ElementAt(0);
        } 
        #endregion

        #region 列席董监高，律师上传
        /// <summary>
        /// 获取当前和会场列席董监高、律师数据
        /// </summary>
        /// <returns></returns>
        public MTGProgressUploadAttendMeetingDTO GetUploadAttendMeetingDataFromDB()
        {
            // Assembles the attendee upload: the person and lawyer lists built by the two methods
            // below, plus the meeting id and company code read from Context.
            MTGProgressUploadAttendMeetingDTO dto = new MTGProgressUploadAttendMeetingDTO();

            dto.personList = GetCurrentPersonListDataFromDB();

            dto.lawyerList = GetCurrentLawyerListDataFromDB();
                      
            // meetingId and companyCode are read from Context at call time, so they describe the
            // same current meeting that the two list queries just used.
            dto.meetingId = Context.currentMeetingID;

            dto.companyCode = Context.companycode;

            // setEntityNullProperty runs after every field is assigned, so it sees the final lists
            // and Context values. Each list item has already been passed through it as it was
            // built.
            Utility.setEntityNullProperty<MTGProgressUploadAttendMeetingDTO>(ref dto);

            return dto;
        }

        /// <summary>
        /// 从数据表查询人员列表
        /// </summary>
        public List<PersonList> GetCurrentPersonListDataFromDB()
        {
            // Maps every directors_info_table row of the current meeting to a PersonList entry.
            // When JudgeDs is true it returns an empty list, never null.
            SQLiteParameter[] p = {
                                  new SQLiteParameter("@meeting_id",Context.currentMeetingID)
                                  };

            // select * hands every column to FillModel for directorsInfoEntity; only directors_id,
            // attend_status and non_attendance are read below.
            DataSet ds = DBService.Query("select * from directors_info_table where meeting_id=@meeting_id", p);            

            if (Utility.JudgeDs(ds))
            {
                return new List<PersonList>();
            }

            List<PersonList> dtoPerson = new List<PersonList>();

            foreach (var item in ModelHandler<directorsInfoEntity>.FillModel(ds))
            {
                PersonList personList = new PersonList();
                personList.personId = item.directors_id;
                // attend_status 4 leaves attendWay null. Any other status becomes its string form;
                // for example, status 1 gives "1".
                if (item.attend_status != 4)
                {
                    personList.attendWay = item.attend_status.ToString();
                }
                else
                {
                    personList.attendWay = null;
                }
                // Only status 3 carries an absence reason, URL-encoded from non_attendance. For
                // example, status 3 gives attendWay "3" plus the encoded reason, status 4 gives
                // null for both, and status 1 gives "1" with no reason.
                if (item.attend_status != 3)
                {
                    personList.absenceReason = null;
                }
                else
                {
                    personList.absenceReason = Utility.UrlEncode(item.non_attendance);
                }                                              
                // Applied to each item before it is added, and applied again to the outer DTO by
                // GetUploadAttendMeetingDataFromDB.
                Utility.setEntityNullProperty<PersonList>(ref personList);
                dtoPerson.Add(personList);
            }
            return dtoPerson;
        }

        /// <summary>
        /// 从数据表查询律师列表
        /// </summary>
        public List<LawyerList> GetCurrentLawyerListDataFromDB()
        {
            // Maps every lawyer_table row of the current meeting to a LawyerList entry. When
            // JudgeDs is true it returns an empty list, not null.
            SQLiteParameter[] p = {
                                  new SQLiteParameter("@meeting_id",Context.currentMeetingID)
                                  };
            // Of the selected columns, only lawyer_id, lawyer_name and lawyer_company are read
            // below.
            DataSet ds = DBService.Query("select * from lawyer_table where meeting_id=@meeting_id", p);            

            if (Utility.JudgeDs(ds))
            {
                return new List<LawyerList>();
            }

            List<LawyerList> dtoLawyer = new List<LawyerList>();

            foreach (var item in ModelHandler<lawyerEntity>.FillModel(ds))
            {
                LawyerList lawyerList = new LawyerList();
                lawyerList.lawyerId = item.lawyer_id;
                // Name and company are URL-encoded before they are set, the same way a person's
                // absence reason is. The id is copied without encoding.
                lawyerList.personName = Utility.UrlEncode(item.lawyer_name);
                lawyerList.companyName = Utility.UrlEncode(item.lawyer_company);                
                Utility.setEntityNullProperty<LawyerList>(ref lawyerList);               
                dtoLawyer.Add(lawyerList);
            }
            return dtoLawyer;
        }
        #endregion
    }
}
