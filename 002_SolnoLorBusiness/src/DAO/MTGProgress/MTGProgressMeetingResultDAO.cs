/*
 * Computes shareholder-meeting result figures (share counts and head counts per motion, share type
 * and voting channel) from a SQLite database reached through VOCore.Services.DBService. Each
 * public method runs on its own: it binds the meeting id, and where needed a motion id or an A/B
 * share type, as named SQLiteParameter values, runs one or more aggregate SELECTs, reads Rows[0]
 * of the first table and converts the column text with Convert.ToDecimal. Live figures come from
 * implication_holder_table and holder_vote_detail_table; network figures come from
 * network_vote_info_table, motion_net_count_detail_table or network_voters_table, and the two are
 * added where both are wanted. Cumulative motions take a separate branch that ignores the vote
 * status and can multiply effective shares by the parent motion's select_person_num. Apart from
 * the logger the class keeps no state, so calls need no particular order.
 */
namespace SolnoLor.Business.DAO.MTGProgress
{
    using log4net;
    using Newtonsoft.Json.Linq;
    using System;
    using System.Data;
    using System.Data.SQLite;
    using SolnoLor.Business.Common;
    using SolnoLor.Business.Entity.MTGProgress;
    using SolnoLor.Business.Services;

    /// <summary>
    /// Stateless data-access class: no method caches or remembers a previous result, so one
    /// instance can answer calls for any number of meetings and motions, and two calls with the
    /// same arguments run the same queries again.
    /// </summary>
    public class MTGProgressMeetingResultDAO
    {
        /// <summary>
        /// Logger obtained for the BusinessModule type rather than for this class, so its entries
        /// are filed under that type's logger name. Each method writes an Info start message
        /// through it, and an end message on the paths that reach the end-of-method log call.
        /// </summary>
        public readonly ILog m_Logger = LogManager.GetLogger(typeof(BusinessModule));

        #region 会议结果取得

        /// <summary>
        /// Returns every motion of the meeting as motionInfoEntity objects built by
        /// ModelHandler.FillModel from the result DataSet. When Utility.JudgeDs flags the result
        /// the method returns null, not an empty collection, so callers must check for null before
        /// binding or iterating; on that path the end log message is not written.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<SolnoLor.Business.Entity.SingleTable.motionInfoEntity> getAllMotionInfoList(string sMeetingId)
        {
            this.m_Logger.Info("会议结果 取得会议全部议案信息 开始");

            // 返回值
            DataSet rslDataSet;

            string sSql = "";

            // Only these seven columns are selected. Ordering by bill_no_sort rather than by
            // motion_no or motion_id sets the order of the returned collection, and a meeting id
            // with no motions leaves the result to the JudgeDs check below.
            sSql = @"
                        SELECT
                             mit.motion_id
                            ,mit.father_motion_id
                            ,mit.motion_no
                            ,mit.motion_name
                            ,mit.motion_type
                            ,mit.need_vote
                            ,mit.min_holder_independent_cnt
                        FROM 
                             motion_info_table mit
                        WHERE 
                             mit.meeting_id = @meeting_id
                        ORDER BY 
                             mit.bill_no_sort ASC
                    ";

            // The meeting id is bound as a named parameter, so its text never becomes part of the
            // SQL statement and quotes in an id cannot change the query.
            SQLiteParameter[] spa = new SQLiteParameter[] { 
                 new SQLiteParameter("@meeting_id", sMeetingId)
            };

            // Query runs the statement with the bound parameters and returns a DataSet whose first
            // table holds the motion rows in bill_no_sort order.
            rslDataSet = VOCore.Services.DBService.Query(sSql, spa);
            // A true result from Utility.JudgeDs ends the method with null before FillModel is
            // reached.
            if (Utility.JudgeDs(rslDataSet)) { return null; }

            this.m_Logger.Info("会议结果 取得会议全部议案信息 结束");

            // 返回查询结果
            return ModelHandler<SolnoLor.Business.Entity.SingleTable.motionInfoEntity>.FillModel(rslDataSet);
        }

        /// <summary>
        /// 取得议案投票股数(不区分AB股)
        /// </summary>
        /// <param name="sMeetingId"></param>
        /// <param name="sMotionId"></param>
        /// <returns></returns>
        public string getVoteResultCnt(string sMeetingId, string sMotionId, int iVoteStatus, int iMotionType)
        {
            // Adds the live shares from holder_vote_detail_table and the network shares from
            // motion_net_count_detail_table for one motion, with A and B shares together, and
            // returns the sum as a decimal string. Cumulative motions ignore iVoteStatus and
            // always use the combined vote column plus the network agree column. Other motions
            // read agree, oppose or waiver columns chosen by iVoteStatus. A missing or empty part
            // counts as zero instead of failing the call.
            this.m_Logger.Info("会议结果 取得议案投票股数(不区分AB股) 开始");

            // 返回值
            DataSet rslDataSet;
            DataRow rslRow;
            decimal didAccount;
            decimal netAccount;
            decimal rslValue;

            // Cumulative motions are detected by comparing the integer motion type with the
            // Cumulative enum member; any other value, including unknown ones, takes the
            // per-status branch below.
            if (iMotionType == (int)Constant.MotionType.Cumulative)
            {
                // 股东账户议案合并表决权数
                SQLiteParameter[] spa = new SQLiteParameter[] { 
                    new SQLiteParameter("@meeting_id", sMeetingId),
                    new SQLiteParameter("@motion_id", sMotionId),
                };

                // Sums sum_motion_holder_vote_cnt over the motion's vote rows. The LEFT JOIN keeps
                // a conflict record only when its if_live_net is 1 or 2, and the create_user IS
                // NULL filter then drops every vote row that found such a record, so those
                // holders' live votes are left out. The inner IFNULL treats a NULL column as 0,
                // and the outer one turns an empty SUM into 0.
                rslDataSet = VOCore.Services.DBService.Query(@"
                            SELECT IFNULL(SUM(IFNULL(hvdt.sum_motion_holder_vote_cnt,0)),0) AS sum_motion_holder_vote_cnt
                              FROM holder_vote_detail_table hvdt 
                              LEFT JOIN live_net_conflict_manage_table lncmt
                                ON hvdt.meeting_id = lncmt.meeting_id    
                               AND hvdt.holder_name = lncmt.holder_name   
                               AND hvdt.certificate_id = lncmt.certificate_id   
                               AND (lncmt.if_live_net = 1 OR lncmt.if_live_net = 2)
                             WHERE hvdt.meeting_id = @meeting_id 
                               AND hvdt.motion_id = @motion_id
                               AND lncmt.create_user IS NULL
                        ",
                        spa);

                // When Utility.JudgeDs flags the DataSet, the live part falls back to zero and the
                // network part is still read, so the method returns the network figure alone
                // rather than failing.
                if (Utility.JudgeDs(rslDataSet))
                {
                    didAccount = 0;
                }
                else
                {

                    // An aggregate SELECT without GROUP BY gives exactly one row, so Rows[0] is
                    // that single row when a table is present.
                    rslRow = rslDataSet.Tables[0].Rows[0];
                    // A DBNull value turns into an empty string through ToString, and
                    // Convert.ToDecimal throws on empty text, so this check maps a NULL column to
                    // zero before any conversion is tried.
                    if (string.IsNullOrEmpty(rslRow["sum_motion_holder_vote_cnt"].ToString()))
                    {
                        didAccount = 0;
                    }
                    else
                    {
                        // The value is converted through its string form; Convert.ToDecimal parses
                        // that text with the current culture, and decimal keeps large share totals
                        // exact where double could round them.
                        didAccount = Convert.ToDecimal(rslRow["sum_motion_holder_vote_cnt"].ToString());
                    }
                }

                // 议案网络投票股数
                rslDataSet = VOCore.Services.DBService.Query(@"
                            SELECT IFNULL(mncdt.all_net_agree_cnt,0) AS all_net_agree_cnt
                              FROM motion_net_count_detail_table mncdt  
                             WHERE mncdt.meeting_id = @meeting_id 
                               AND mncdt.motion_id = @motion_id
                        ",
                        spa);

                // The network statement reads one motion_net_count_detail_table row for the
                // meeting and motion; with no row JudgeDs decides the fallback, and with several
                // rows only Rows[0] is used. Only all_net_agree_cnt is selected because the
                // cumulative path ignores the vote status.
                if (Utility.JudgeDs(rslDataSet))
                {
                    netAccount = 0;
                }
                else
                {

                    // The network row is read the same way as the live row: empty text becomes
                    // zero, anything else goes through Convert.ToDecimal.
                    rslRow = rslDataSet.Tables[0].Rows[0];
                    if (string.IsNullOrEmpty(rslRow["all_net_agree_cnt"].ToString()))
                    {
                        netAccount = 0;
                    }
                    else
                    {
                        netAccount = Convert.ToDecimal(rslRow["all_net_agree_cnt"].ToString());
                    }
                }

                // Example: live combined votes 1500 plus network agree count 600 gives 2100, and
                // ToString returns "2100". Any fractional digits stored in the source columns
                // carry through into the string.
                rslValue = didAccount + netAccount;

                // Returning here skips the end log message, which only the non-cumulative branch
                // writes.
                return rslValue.ToString();
            }
            else
            {
                // 股东账户议案权数
                SQLiteParameter[] spa = new SQLiteParameter[] { 
                    new SQLiteParameter("@meeting_id", sMeetingId),
                    new SQLiteParameter("@motion_id", sMotionId)
                };

                // All three live totals are fetched in one statement, and iVoteStatus only decides
                // which column is read afterwards. The same conflict exclusion as the cumulative
                // query applies, so a holder with a conflict record whose if_live_net is 1 or 2
                // adds nothing to any of the three sums.
                rslDataSet = VOCore.Services.DBService.Query(@"
                            SELECT IFNULL(SUM(IFNULL(hvdt.holder_account_agree_cnt,0)),0) AS holder_account_agree_cnt
                                  ,IFNULL(SUM(IFNULL(hvdt.holder_account_oppose_cnt,0)),0) AS holder_account_oppose_cnt       
                                  ,IFNULL(SUM(IFNULL(hvdt.holder_account_waiver_cnt,0)),0) AS holder_account_waiver_cnt       
                              FROM holder_vote_detail_table hvdt 
                              LEFT JOIN live_net_conflict_manage_table lncmt
                                ON hvdt.meeting_id = lncmt.meeting_id    
                               AND hvdt.holder_name = lncmt.holder_name   
                               AND hvdt.certificate_id = lncmt.certificate_id   
                               AND (lncmt.if_live_net = 1 OR lncmt.if_live_net = 2) 
                             WHERE hvdt.meeting_id = @meeting_id 
                               AND hvdt.motion_id = @motion_id      
                               AND lncmt.create_user IS NULL
                        ",
                        spa);

                // A flagged live result gives zero for the live part whatever the vote status is.
                if (Utility.JudgeDs(rslDataSet))
                {
                    didAccount = 0;
                }
                else
                {

                    rslRow = rslDataSet.Tables[0].Rows[0];
                    // The status is compared as an integer with VOTE_STATUS_YES, then
                    // VOTE_STATUS_NO; every other value, including an unexpected one, falls
                    // through to the waiver column.
                    if (iVoteStatus == (int)Constant.VOTE_STATUS.VOTE_STATUS_YES)
                    {
                        if (string.IsNullOrEmpty(rslRow["holder_account_agree_cnt"].ToString()))
                        {
                            didAccount = 0;
                        }
                        else
                        {
                            didAccount = Convert.ToDecimal(rslRow["holder_account_agree_cnt"].ToString());
                        }
                    }
                    else if (iVoteStatus == (int)Constant.VOTE_STATUS.VOTE_STATUS_NO)
                    {
                        if (string.IsNullOrEmpty(rslRow["holder_account_oppose_cnt"].ToString()))
                        {
                            didAccount = 0;
                        }
                        else
                        {
                            didAccount = Convert.ToDecimal(rslRow["holder_account_oppose_cnt"].ToString());
                        }
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(rslRow["holder_account_waiver_cnt"].ToString()))
                        {
                            didAccount = 0;
                        }
                        else
                        {
                            didAccount = Convert.ToDecimal(rslRow["holder_account_waiver_cnt"].ToString());
                        }
                    }
                }

                // 议案网络投票股数
                rslDataSet = VOCore.Services.DBService.Query(@"
                            SELECT IFNULL(mncdt.all_net_agree_cnt,0) AS all_net_agree_cnt
                                  ,IFNULL(mncdt.all_net_oppose_cnt,0) AS all_net_oppose_cnt
                                  ,IFNULL(mncdt.all_net_waiver_cnt,0) AS all_net_waiver_cnt
                              FROM motion_net_count_detail_table mncdt  
                             WHERE mncdt.meeting_id = @meeting_id 
                               AND mncdt.motion_id = @motion_id
                        ",
                        spa);

                // A flagged network result makes netAccount zero, so the sum below then equals the
                // live figure alone.
                if (Utility.JudgeDs(rslDataSet))
                {
                    netAccount = 0;
                }
                else
                {

                    rslRow = rslDataSet.Tables[0].Rows[0];
                    // The network side uses the same status mapping as the live side: YES reads
                    // all_net_agree_cnt, NO reads all_net_oppose_cnt and any other status reads
                    // all_net_waiver_cnt.
                    if (iVoteStatus == (int)Constant.VOTE_STATUS.VOTE_STATUS_YES)
                    {
                        if (string.IsNullOrEmpty(rslRow["all_net_agree_cnt"].ToString()))
                        {
                            netAccount = 0;
                        }
                        else
                        {
                            netAccount = Convert.ToDecimal(rslRow["all_net_agree_cnt"].ToString());
                        }
                    }
                    else if (iVoteStatus == (int)Constant.VOTE_STATUS.VOTE_STATUS_NO)
                    {
                        if (string.IsNullOrEmpty(rslRow["all_net_oppose_cnt"].ToString()))
                        {
                            netAccount = 0;
                        }
                        else
                        {
                            netAccount = Convert.ToDecimal(rslRow["all_net_oppose_cnt"].ToString());
                        }
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(rslRow["all_net_waiver_cnt"].ToString()))
                        {
                            netAccount = 0;
                        }
                        else
                        {
                            netAccount = Convert.ToDecimal(rslRow["all_net_waiver_cnt"].ToString());
                        }
                    }
                }

                // Example: status NO, live oppose sum 300, network oppose count 120, result 420,
                // returned as "420".
                rslValue = didAccount + netAccount;

                // The string is built before the end log message, so the message is written only
                // after the whole value is ready.
                string strRslValue = rslValue.ToString();

                this.m_Logger.Info("会议结果 取得议案投票股数(不区分AB股) 结束");

                return strRslValue;
            }
        }

        /// <summary>
        /// 取得有效表决股数
        /// </summary>
        /// <param name="sMeetingId"></param>
        /// <param name="sMotionId"></param>
        /// <returns></returns>
        public string getEffectiveVoteCnt(string sMeetingId, string sFatherMotionId, string sMotionId, int iMotionType, bool bComputeRatioFlg = true)
        {
            // Computes effective voting shares for a motion: shares of signed-in attendees, minus
            // shares of holders listed in avoid_voter_table for the motion, plus the meeting's
            // network vote shares. For cumulative motions the parent motion's select_person_num is
            // read and, when bComputeRatioFlg is true, both the live and network parts are
            // multiplied by it. The result is returned as a decimal string.
            this.m_Logger.Info("会议结果 取得有效表决股数 开始");

            // 返回值
            decimal rslValue;

            // 设置SQL查询语句
            DataSet rslDataSet;
            DataRow rslRow;
            decimal iEligiblePersonCnt;
            decimal attend_cnt;
            decimal netVoteSharesCnt;
            decimal avoidAttendCnt;

            // Only the cumulative branch looks at sFatherMotionId and bComputeRatioFlg; the other
            // branch uses sMotionId and ignores the flag.
            if (iMotionType == (int)Constant.MotionType.Cumulative)
            {
                // In this branch @motion_id is bound to sFatherMotionId, so both the
                // select_person_num lookup and the avoid-voter sum below are keyed by the parent
                // motion's id, and sMotionId is not read at all.
                SQLiteParameter[] spa = new SQLiteParameter[] { 
                    new SQLiteParameter("@meeting_id", sMeetingId),
                    new SQLiteParameter("@motion_id", sFatherMotionId),
                };

                // 议案对应可选人数
                rslDataSet = VOCore.Services.DBService.Query(@"
                            SELECT mit.select_person_num
                              FROM motion_info_table mit  
                             WHERE mit.meeting_id = @meeting_id
                               AND mit.motion_id = @motion_id
                        ",
                        spa);

                // If the parent motion row is missing or flagged, the multiplier becomes zero,
                // which makes the ratio result zero when bComputeRatioFlg is true.
                if (Utility.JudgeDs(rslDataSet))
                {
                    iEligiblePersonCnt = 0;
                }
                else
                {

                    // select_person_num is taken from the first matching row only; an empty or
                    // NULL value also gives a multiplier of zero.
                    rslRow = rslDataSet.Tables[0].Rows[0];
                    if (string.IsNullOrEmpty(rslRow["select_person_num"].ToString()))
                    {
                        iEligiblePersonCnt = 0;
                    }
                    else
                    {
                        iEligiblePersonCnt = Convert.ToDecimal(rslRow["select_person_num"].ToString());
                    }
                }

                // 议案出席总股数
                rslDataSet = VOCore.Services.DBService.Query(@"
                            SELECT IFNULL(SUM(iht.attend_cnt),0) AS sum_attend_cnt
                              FROM implication_holder_table iht    
                              LEFT JOIN live_net_conflict_manage_table lncmt
                                ON iht.meeting_id = lncmt.meeting_id    
                               AND iht.holder_name = lncmt.holder_name   
                               AND iht.certificate_id = lncmt.certificate_id   
                               AND (lncmt.if_live_net = 1 OR lncmt.if_live_net = 2)
                             WHERE iht.meeting_id = @meeting_id
                               AND iht.sign = 1   
                               AND lncmt.create_user IS NULL
                        ",
                        spa);

                // The attendance statement above sums attend_cnt of all signed-in (sign = 1)
                // holder rows of the meeting, not of one motion, after dropping holders with a
                // conflict record whose if_live_net is 1 or 2. Its IFNULL turns an empty match
                // into 0.
                if (Utility.JudgeDs(rslDataSet))
                {
                    attend_cnt = 0;
                }
                else
                {

                    rslRow = rslDataSet.Tables[0].Rows[0];
                    if (string.IsNullOrEmpty(rslRow["sum_attend_cnt"].ToString()))
                    {
                        attend_cnt = 0;
                    }
                    else
                    {
                        attend_cnt = Convert.ToDecimal(rslRow["sum_attend_cnt"].ToString());
                    }
                }

                // 议案网络投票股数
                rslDataSet = VOCore.Services.DBService.Query(@"
                            SELECT IFNULL(nvit.network_vote_shares_cnt,0) AS network_vote_shares_cnt
                              FROM network_vote_info_table nvit  
                             WHERE nvit.meeting_id = @meeting_id
                        ",
                        spa);

                // network_vote_shares_cnt is a meeting-level figure from network_vote_info_table,
                // so every motion of the meeting gets the same network part before any multiplier.
                if (Utility.JudgeDs(rslDataSet))
                {
                    netVoteSharesCnt = 0;
                }
                else
                {

                    rslRow = rslDataSet.Tables[0].Rows[0];
                    if (string.IsNullOrEmpty(rslRow["network_vote_shares_cnt"].ToString()))
                    {
                        netVoteSharesCnt = 0;
                    }
                    else
                    {
                        netVoteSharesCnt = Convert.ToDecimal(rslRow["network_vote_shares_cnt"].ToString());
                    }
                }

                // 取得回避出席股数
                rslDataSet = VOCore.Services.DBService.Query(@"
                            SELECT IFNULL(SUM(iht.attend_cnt),0) AS sum_avoid_attend_cnt
                              FROM avoid_voter_table avt  
                             INNER JOIN implication_holder_table iht 
                                ON avt.meeting_id = iht.meeting_id
                               AND avt.holder_name = iht.holder_name    
                               AND avt.certificate_id = iht.certificate_id   
                               AND avt.a_b_distinguish = iht.a_b_distinguish
                             WHERE avt.meeting_id = @meeting_id 
                               AND avt.motion_id = @motion_id
                               AND iht.sign = 1
                        ",
                        spa);

                // The avoidance statement joins avoid_voter_table to implication_holder_table on
                // meeting, name, certificate and A/B type, so a listed holder adds the attend_cnt
                // of signed-in rows only; a listed holder without a sign = 1 row adds nothing.
                if (Utility.JudgeDs(rslDataSet))
                {
                    avoidAttendCnt = 0;
                }
                else
                {

                    rslRow = rslDataSet.Tables[0].Rows[0];
                    if (string.IsNullOrEmpty(rslRow["sum_avoid_attend_cnt"].ToString()))
                    {
                        avoidAttendCnt = 0;
                    }
                    else
                    {
                        avoidAttendCnt = Convert.ToDecimal(rslRow["sum_avoid_attend_cnt"].ToString());
                    }
                }

                // bComputeRatioFlg chooses between votes weighted by select_person_num and plain
                // share counts; it defaults to true.
                if (bComputeRatioFlg)
                {
                    // Example: attendance 10000, avoidance 2000, network 3000, select_person_num
                    // 3: (10000 - 2000) x 3 + 3000 x 3 = 24000 + 9000 = 33000.
                    rslValue = ((attend_cnt - avoidAttendCnt) * iEligiblePersonCnt) + (netVoteSharesCnt * iEligiblePersonCnt);
                }
                else
                {
                    // Same example without the multiplier: (10000 - 2000) + 3000 = 11000.
                    rslValue = (attend_cnt - avoidAttendCnt) + netVoteSharesCnt;
                }
                
            }
            else
            {
                // Non-cumulative branch: @motion_id is the motion itself, no select_person_num is
                // read and bComputeRatioFlg has no effect.
                SQLiteParameter[] spa = new SQLiteParameter[] { 
                    new SQLiteParameter("@meeting_id", sMeetingId),
                    new SQLiteParameter("@motion_id", sMotionId),
                };

                // 议案出席总股数
                rslDataSet = VOCore.Services.DBService.Query(@"
                            SELECT IFNULL(SUM(iht.attend_cnt),0) AS sum_attend_cnt
                              FROM implication_holder_table iht  
                              LEFT JOIN live_net_conflict_manage_table lncmt
                                ON iht.meeting_id = lncmt.meeting_id    
                               AND iht.holder_name = lncmt.holder_name   
                               AND iht.certificate_id = lncmt.certificate_id   
                               AND (lncmt.if_live_net = 1 OR lncmt.if_live_net = 2)
                             WHERE iht.meeting_id = @meeting_id
                               AND iht.sign = 1
                               AND lncmt.create_user IS NULL
                        ",
                        spa);

                // The attendance sum here is the same meeting-wide, sign = 1, conflict-excluded
                // total as in the cumulative branch; only the avoidance statement depends on the
                // motion.
                if (Utility.JudgeDs(rslDataSet))
                {
                    attend_cnt = 0;
                }
                else
                {

                    rslRow = rslDataSet.Tables[0].Rows[0];
                    if (string.IsNullOrEmpty(rslRow["sum_attend_cnt"].ToString()))
                    {
                        attend_cnt = 0;
                    }
                    else
                    {
                        attend_cnt = Convert.ToDecimal(rslRow["sum_attend_cnt"].ToString());
                    }
                }

                // 议案网络投票股数
                rslDataSet = VOCore.Services.DBService.Query(@"
                            SELECT IFNULL(nvit.network_vote_shares_cnt,0) AS network_vote_shares_cnt
                              FROM network_vote_info_table nvit  
                             WHERE nvit.meeting_id = @meeting_id
                        ",
                        spa);

                // The network part again comes from the meeting-level network_vote_shares_cnt, so
                // it does not change from one motion to the next.
                if (Utility.JudgeDs(rslDataSet))
                {
                    netVoteSharesCnt = 0;
                }
                else
                {

                    rslRow = rslDataSet.Tables[0].Rows[0];
                    if (string.IsNullOrEmpty(rslRow["network_vote_shares_cnt"].ToString()))
                    {
                        netVoteSharesCnt = 0;
                    }
                    else
                    {
                        netVoteSharesCnt = Convert.ToDecimal(rslRow["network_vote_shares_cnt"].ToString());
                    }
                }

                // 取得回避出席股数
                rslDataSet = VOCore.Services.DBService.Query(@"
                            SELECT IFNULL(SUM(iht.attend_cnt),0) AS sum_avoid_attend_cnt
                              FROM avoid_voter_table avt  
                             INNER JOIN implication_holder_table iht 
                                ON avt.meeting_id = iht.meeting_id
                               AND avt.holder_name = iht.holder_name    
                               AND avt.certificate_id = iht.certificate_id   
                               AND avt.a_b_distinguish = iht.a_b_distinguish
                             WHERE avt.meeting_id = @meeting_id 
                               AND avt.motion_id = @motion_id
                               AND iht.sign = 1
                        ",
                        spa);

                // Avoidance is per motion: only avoid_voter_table rows for this motion id
                // contribute.
                if (Utility.JudgeDs(rslDataSet))
                {
                    avoidAttendCnt = 0;
                }
                else
                {

                    rslRow = rslDataSet.Tables[0].Rows[0];
                    if (string.IsNullOrEmpty(rslRow["sum_avoid_attend_cnt"].ToString()))
                    {
                        avoidAttendCnt = 0;
                    }
                    else
                    {
                        avoidAttendCnt = Convert.ToDecimal(rslRow["sum_avoid_attend_cnt"].ToString());
                    }
                }

                // Example: attendance 10000, avoidance 2000, network 3000 gives 11000, the same as
                // the unweighted cumulative result.
                rslValue = (attend_cnt - avoidAttendCnt) + netVoteSharesCnt;
            }

            this.m_Logger.Info("会议结果 取得有效表决股数 结束");

            // 返回查询结果
            return rslValue.ToString();
        }
        /// <summary>
        /// 取得回避表决股数
        /// </summary>
        /// <param name="sMeetingId"></param>
        /// <returns></returns>
        public decimal getAvoidVoteCnt(string sMeetingId, string sMotionId)
        {
            // Returns the motion's avoidance shares as a decimal for both share types together,
            // with the same join and sign = 1 rule the effective-vote methods use. The result is
            // zero when JudgeDs flags the result or the column is empty.
            this.m_Logger.Info("会议结果 取得回避表决股数 开始");

            // 返回值
            decimal rslValue;

            // 设置SQL查询语句
            string sSql;

            // Each avoid_voter_table row for the motion contributes the attend_cnt of the matching
            // signed-in implication_holder_table row with the same meeting, name, certificate and
            // A/B type; the IFNULL around SUM gives 0 when nobody is listed.
            sSql = @"
                        SELECT IFNULL(SUM(iht.attend_cnt),0) AS sum_avoid_attend_cnt
                          FROM avoid_voter_table avt  
                         INNER JOIN implication_holder_table iht 
                            ON avt.meeting_id = iht.meeting_id
                           AND avt.holder_name = iht.holder_name    
                           AND avt.certificate_id = iht.certificate_id   
                           AND avt.a_b_distinguish = iht.a_b_distinguish
                         WHERE avt.meeting_id = @meeting_id 
                           AND avt.motion_id = @motion_id
                           AND iht.sign = 1
                    ";


            // Both ids are bound by name, so the parameter order in the array does not matter to
            // the statement.
            SQLiteParameter[] spa = new SQLiteParameter[] { 
                 new SQLiteParameter("@meeting_id", sMeetingId),
                 new SQLiteParameter("@motion_id", sMotionId),
            };

            DataSet rslDataSet = VOCore.Services.DBService.Query(sSql, spa);

            // A flagged result gives zero, the same value an empty avoid list gives through
            // IFNULL.
            if (Utility.JudgeDs(rslDataSet)) { rslValue = 0; }
            else 
            {
                // The single aggregate row is read; ToString on a DBNull value would give an empty
                // string, which the next check maps to zero.
                DataRow rslRow = rslDataSet.Tables[0].Rows[0];
                if (string.IsNullOrEmpty(rslRow["sum_avoid_attend_cnt"].ToString()))
                {
                    rslValue = 0;
                }
                else
                {
                    rslValue = Convert.ToDecimal(rslRow["sum_avoid_attend_cnt"].ToString());
                }
            }

            this.m_Logger.Info("会议结果 取得回避表决股数 结束");

            // 返回查询结果
            return rslValue;
        }

        /// <summary>
        /// 取得A股或B股的回避表决股数
        /// </summary>
        /// <param name="sMeetingId"></param>
        /// <param name="iA_BKbn"></param>
        /// <returns></returns>
        public decimal getAvoidVoteCntByAOrB(string sMeetingId, string sMotionId, int iA_BKbn)
        {
            // Same avoidance sum as getAvoidVoteCnt, limited to one share type by comparing
            // avt.a_b_distinguish with the integer iA_BKbn.
            this.m_Logger.Info("会议结果 取得A股或B股的回避表决股数 开始");

            // 返回值
            decimal rslValue;

            // 设置SQL查询语句
            string sSql;

            // The extra filter is on avt.a_b_distinguish; because the join also matches
            // iht.a_b_distinguish, the joined holder rows are of the same type.
            sSql = @"
                        SELECT IFNULL(SUM(iht.attend_cnt),0) AS sum_avoid_attend_cnt
                          FROM avoid_voter_table avt  
                         INNER JOIN implication_holder_table iht 
                            ON avt.meeting_id = iht.meeting_id
                           AND avt.holder_name = iht.holder_name    
                           AND avt.certificate_id = iht.certificate_id   
                           AND avt.a_b_distinguish = iht.a_b_distinguish
                         WHERE avt.meeting_id = @meeting_id 
                           AND avt.motion_id = @motion_id
                           AND avt.a_b_distinguish = @a_b_distinguish 
                           AND iht.sign = 1
                    ";

            // iA_BKbn is bound as an int, so SQLite compares it with the stored a_b_distinguish as
            // a number.
            SQLiteParameter[] spa = new SQLiteParameter[] { 
                 new SQLiteParameter("@meeting_id", sMeetingId),
                 new SQLiteParameter("@motion_id", sMotionId),
                 new SQLiteParameter("@a_b_distinguish", iA_BKbn),
            };

            DataSet rslDataSet = VOCore.Services.DBService.Query(sSql, spa);

            // A flagged result or empty column gives zero for the requested type.
            if (Utility.JudgeDs(rslDataSet)) { rslValue = 0; }
            else
            {
                DataRow rslRow = rslDataSet.Tables[0].Rows[0];
                if (string.IsNullOrEmpty(rslRow["sum_avoid_attend_cnt"].ToString()))
                {
                    rslValue = 0;
                }
                else
                {
                    rslValue = Convert.ToDecimal(rslRow["sum_avoid_attend_cnt"].ToString());
                }
            }

            this.m_Logger.Info("会议结果 取得A股或B股的回避表决股数 结束");

            // 返回查询结果
            return rslValue;
        }

        /// <summary>
        /// 取得A或B股有效表决股数
        /// </summary>
        /// <param name="sMeetingId"></param>
        /// <param name="sMotionId"></param>
        /// <param name="iMotionType"></param>
        /// <param name="iA_BKbn"></param>
        /// <param name="bComputeRatioFlg"></param>
        /// <returns></returns>
        public string getEffectiveVoteCntByAOrB(string sMeetingId, string sFatherMotionId, string sMotionId, int iMotionType, int iA_BKbn, bool bComputeRatioFlg = true)
        {
            // A/B-restricted form of getEffectiveVoteCnt: attendance and avoidance are filtered by
            // a_b_distinguish, and the network share count is read from the a_ or b_ column of
            // network_vote_info_table. The cumulative weighting by the parent motion's
            // select_person_num and the bComputeRatioFlg switch work the same way as there.
            this.m_Logger.Info("会议结果 取得A或B股有效表决股数 开始");

            // 返回值
            decimal rslValue;

            // 设置SQL查询语句
            DataSet rslDataSet;
            DataRow rslRow;
            decimal iEligiblePersonCnt;
            decimal attend_cnt;
            decimal netVoteSharesCnt;
            decimal avoidAttendCnt;

            // Cumulative branch: all statements bind @motion_id to sFatherMotionId.
            if (iMotionType == (int)Constant.MotionType.Cumulative)
            {
                // @a_b_distinguish is added here so the attendance and avoidance statements can
                // filter on share type.
                SQLiteParameter[] spa = new SQLiteParameter[] { 
                    new SQLiteParameter("@meeting_id", sMeetingId),
                    new SQLiteParameter("@motion_id", sFatherMotionId),
                    new SQLiteParameter("@a_b_distinguish", iA_BKbn),
                };

                // 议案对应可选人数
                rslDataSet = VOCore.Services.DBService.Query(@"
                            SELECT mit.select_person_num
                              FROM motion_info_table mit  
                             WHERE mit.meeting_id = @meeting_id
                               AND mit.motion_id = @motion_id
                        ",
                        spa);

                // A missing parent motion row gives a zero multiplier, so a weighted result is
                // zero.
                if (Utility.JudgeDs(rslDataSet))
                {
                    iEligiblePersonCnt = 0;
                }
                else
                {

                    rslRow = rslDataSet.Tables[0].Rows[0];
                    if (string.IsNullOrEmpty(rslRow["select_person_num"].ToString()))
                    {
                        iEligiblePersonCnt = 0;
                    }
                    else
                    {
                        iEligiblePersonCnt = Convert.ToDecimal(rslRow["select_person_num"].ToString());
                    }
                }


                // 议案出席总股数
                rslDataSet = VOCore.Services.DBService.Query(@"
                            SELECT IFNULL(SUM(iht.attend_cnt),0) AS sum_attend_cnt
                              FROM implication_holder_table iht  
                              LEFT JOIN live_net_conflict_manage_table lncmt
                                ON iht.meeting_id = lncmt.meeting_id    
                               AND iht.holder_name = lncmt.holder_name   
                               AND iht.certificate_id = lncmt.certificate_id   
                               AND (lncmt.if_live_net = 1 OR lncmt.if_live_net = 2)
                             WHERE iht.meeting_id = @meeting_id
                               AND iht.sign = 1
                               AND iht.a_b_distinguish = @a_b_distinguish
                               AND lncmt.create_user IS NULL
                        ",
                        spa);

                // The attendance statement above adds iht.a_b_distinguish = @a_b_distinguish, so
                // only signed-in rows of the requested type are summed, still excluding holders
                // with a conflict record whose if_live_net is 1 or 2.
                if (Utility.JudgeDs(rslDataSet))
                {
                    attend_cnt = 0;
                }
                else
                {

                    rslRow = rslDataSet.Tables[0].Rows[0];
                    if (string.IsNullOrEmpty(rslRow["sum_attend_cnt"].ToString()))
                    {
                        attend_cnt = 0;
                    }
                    else
                    {
                        attend_cnt = Convert.ToDecimal(rslRow["sum_attend_cnt"].ToString());
                    }
                }

                // 议案网络投票股数
                rslDataSet = VOCore.Services.DBService.Query(@"
                            SELECT IFNULL(nvit.a_network_vote_shares_cnt,0) AS a_network_vote_shares_cnt
                                  ,IFNULL(nvit.b_network_vote_shares_cnt,0) AS b_network_vote_shares_cnt
                              FROM network_vote_info_table nvit  
                             WHERE nvit.meeting_id = @meeting_id
                        ",
                        spa);

                // Both per-type network columns are selected at once and the choice between them
                // is made in C# below.
                if (Utility.JudgeDs(rslDataSet))
                {
                    netVoteSharesCnt = 0;
                }
                else
                {

                    rslRow = rslDataSet.Tables[0].Rows[0];
                    // Only A_SHARES reads the a_ column; any other iA_BKbn value, including a
                    // combined type, reads b_network_vote_shares_cnt.
                    if (iA_BKbn == (int)Constant.A_B_SHARES_TYPE.A_SHARES)
                    {
                        if (string.IsNullOrEmpty(rslRow["a_network_vote_shares_cnt"].ToString()))
                        {
                            netVoteSharesCnt = 0;
                        }
                        else
                        {
                            netVoteSharesCnt = Convert.ToDecimal(rslRow["a_network_vote_shares_cnt"].ToString());
                        }
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(rslRow["b_network_vote_shares_cnt"].ToString()))
                        {
                            netVoteSharesCnt = 0;
                        }
                        else
                        {
                            netVoteSharesCnt = Convert.ToDecimal(rslRow["b_network_vote_shares_cnt"].ToString());
                        }
                    }
                }

                // 取得回避出席股数
                rslDataSet = VOCore.Services.DBService.Query(@"
                            SELECT IFNULL(SUM(iht.attend_cnt),0) AS sum_avoid_attend_cnt
                              FROM avoid_voter_table avt  
                             INNER JOIN implication_holder_table iht 
                                ON avt.meeting_id = iht.meeting_id
                               AND avt.holder_name = iht.holder_name    
                               AND avt.certificate_id = iht.certificate_id   
                               AND avt.a_b_distinguish = iht.a_b_distinguish
                             WHERE avt.meeting_id = @meeting_id 
                               AND avt.motion_id = @motion_id
                               AND avt.a_b_distinguish = @a_b_distinguish
                               AND iht.sign = 1
                        ",
                        spa);

                // The avoidance sum here is limited to the requested share type on both sides of
                // the join.
                if (Utility.JudgeDs(rslDataSet))
                {
                    avoidAttendCnt = 0;
                }
                else
                {

                    rslRow = rslDataSet.Tables[0].Rows[0];
                    if (string.IsNullOrEmpty(rslRow["sum_avoid_attend_cnt"].ToString()))
                    {
                        avoidAttendCnt = 0;
                    }
                    else
                    {
                        avoidAttendCnt = Convert.ToDecimal(rslRow["sum_avoid_attend_cnt"].ToString());
                    }
                }

                // The flag works as in getEffectiveVoteCnt: weighted by select_person_num when
                // true, plain shares when false.
                if (bComputeRatioFlg)
                {
                    // Example for A shares: attendance 6000, avoidance 1000, network A shares
                    // 2000, select_person_num 2: 5000 x 2 + 2000 x 2 = 14000.
                    rslValue = ((attend_cnt - avoidAttendCnt) * iEligiblePersonCnt) + (netVoteSharesCnt * iEligiblePersonCnt);
                }
                else
                {
                    // Same example unweighted: 6000 - 1000 + 2000 = 7000.
                    rslValue = attend_cnt - avoidAttendCnt + netVoteSharesCnt;
                }            
            }
            else
            {
                // Non-cumulative branch: @motion_id is the motion itself and bComputeRatioFlg is
                // not consulted.
                SQLiteParameter[] spa = new SQLiteParameter[] { 
                    new SQLiteParameter("@meeting_id", sMeetingId),
                    new SQLiteParameter("@motion_id", sMotionId),
                    new SQLiteParameter("@a_b_distinguish", iA_BKbn),
                };
                // 议案出席总股数
                rslDataSet = VOCore.Services.DBService.Query(@"
                            SELECT IFNULL(SUM(iht.attend_cnt),0) AS sum_attend_cnt
                              FROM implication_holder_table iht
                              LEFT JOIN live_net_conflict_manage_table lncmt
                                ON iht.meeting_id = lncmt.meeting_id    
                               AND iht.holder_name = lncmt.holder_name   
                               AND iht.certificate_id = lncmt.certificate_id   
                               AND (lncmt.if_live_net = 1 OR lncmt.if_live_net = 2)  
                             WHERE iht.meeting_id = @meeting_id
                               AND iht.sign = 1
                               AND iht.a_b_distinguish = @a_b_distinguish
                               AND lncmt.create_user IS NULL
                        ",
                        spa);

                // A flagged attendance result counts as zero shares for the type.
                if (Utility.JudgeDs(rslDataSet))
                {
                    attend_cnt = 0;
                }
                else
                {

                    rslRow = rslDataSet.Tables[0].Rows[0];
                    if (string.IsNullOrEmpty(rslRow["sum_attend_cnt"].ToString()))
                    {
                        attend_cnt = 0;
                    }
                    else
                    {
                        attend_cnt = Convert.ToDecimal(rslRow["sum_attend_cnt"].ToString());
                    }
                }

                // 议案网络投票股数
                rslDataSet = VOCore.Services.DBService.Query(@"
                            SELECT IFNULL(nvit.a_network_vote_shares_cnt,0) AS a_network_vote_shares_cnt
                                  ,IFNULL(nvit.b_network_vote_shares_cnt,0) AS b_network_vote_shares_cnt
                              FROM network_vote_info_table nvit  
                             WHERE nvit.meeting_id = @meeting_id
                        ",
                        spa);

                // The network part is read from the same meeting-level A/B columns as in the
                // cumulative branch.
                if (Utility.JudgeDs(rslDataSet))
                {
                    netVoteSharesCnt = 0;
                }
                else
                {

                    rslRow = rslDataSet.Tables[0].Rows[0];
                    // As above, any type other than A_SHARES reads the b_ column.
                    if (iA_BKbn == (int)Constant.A_B_SHARES_TYPE.A_SHARES)
                    {
                        if (string.IsNullOrEmpty(rslRow["a_network_vote_shares_cnt"].ToString()))
                        {
                            netVoteSharesCnt = 0;
                        }
                        else
                        {
                            netVoteSharesCnt = Convert.ToDecimal(rslRow["a_network_vote_shares_cnt"].ToString());
                        }
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(rslRow["b_network_vote_shares_cnt"].ToString()))
                        {
                            netVoteSharesCnt = 0;
                        }
                        else
                        {
                            netVoteSharesCnt = Convert.ToDecimal(rslRow["b_network_vote_shares_cnt"].ToString());
                        }
                    }
                }

                // 取得回避出席股数
                rslDataSet = VOCore.Services.DBService.Query(@"
                            SELECT IFNULL(SUM(iht.attend_cnt),0) AS sum_avoid_attend_cnt
                              FROM avoid_voter_table avt  
                             INNER JOIN implication_holder_table iht 
                                ON avt.meeting_id = iht.meeting_id
                               AND avt.holder_name = iht.holder_name    
                               AND avt.certificate_id = iht.certificate_id   
                               AND avt.a_b_distinguish = iht.a_b_distinguish
                             WHERE avt.meeting_id = @meeting_id 
                               AND avt.motion_id = @motion_id
                               AND avt.a_b_distinguish = @a_b_distinguish
                               AND iht.sign = 1
                        ",
                        spa);

                // Avoidance is limited to this motion and this share type.
                if (Utility.JudgeDs(rslDataSet))
                {
                    avoidAttendCnt = 0;
                }
                else
                {

                    rslRow = rslDataSet.Tables[0].Rows[0];
                    if (string.IsNullOrEmpty(rslRow["sum_avoid_attend_cnt"].ToString()))
                    {
                        avoidAttendCnt = 0;
                    }
                    else
                    {
                        avoidAttendCnt = Convert.ToDecimal(rslRow["sum_avoid_attend_cnt"].ToString());
                    }
                }

                // Example: B attendance 4000, B avoidance 500, B network 1200 gives 4700.
                rslValue = attend_cnt - avoidAttendCnt + netVoteSharesCnt;
            }
            this.m_Logger.Info("会议结果 取得A或B股有效表决股数 结束");

            // 返回查询结果
            return rslValue.ToString();
        }

        /// <summary>
        /// 取得A或B股的表决股数
        /// </summary>
        /// <param name="sMeetingId"></param>
        /// <param name="sMotionId"></param>
        /// <param name="iVoteStatus"></param>
        /// <param name="iMotionType"></param>
        /// <param name="iA_BKbn"></param>
        /// <returns></returns>
        public string getVoteResultCntByAOrB(string sMeetingId, string sMotionId, int iVoteStatus, int iMotionType, int iA_BKbn)
        {
            // A/B-restricted version of getVoteResultCnt: live sums are filtered by
            // hvdt.a_b_distinguish and network figures are read from the a_ or b_ prefixed columns
            // of motion_net_count_detail_table. Cumulative motions again ignore the vote status.
            this.m_Logger.Info("会议结果 取得A或B股的表决股数 开始");

            // 返回值
            DataSet rslDataSet;
            DataRow rslRow;
            decimal didAccount;
            decimal netAccount;
            decimal rslValue;

            // Cumulative check as elsewhere; the cumulative branch returns without writing the end
            // log message.
            if (iMotionType == (int)Constant.MotionType.Cumulative)
            {
                // 股东账户议案合并表决权数
                SQLiteParameter[] spa = new SQLiteParameter[] { 
                    new SQLiteParameter("@meeting_id", sMeetingId),
                    new SQLiteParameter("@motion_id", sMotionId),
                    new SQLiteParameter("@a_b_distinguish", iA_BKbn)
                };

                // Live combined votes of the requested type only, with the same conflict exclusion
                // as the share-type-independent query.
                rslDataSet = VOCore.Services.DBService.Query(@"
                            SELECT IFNULL(SUM(IFNULL(hvdt.sum_motion_holder_vote_cnt,0)),0) AS sum_motion_holder_vote_cnt
                              FROM holder_vote_detail_table hvdt  
                              LEFT JOIN live_net_conflict_manage_table lncmt
                                ON hvdt.meeting_id = lncmt.meeting_id    
                               AND hvdt.holder_name = lncmt.holder_name   
                               AND hvdt.certificate_id = lncmt.certificate_id   
                               AND (lncmt.if_live_net = 1 OR lncmt.if_live_net = 2)
                             WHERE hvdt.meeting_id = @meeting_id 
                               AND hvdt.motion_id = @motion_id
                               AND hvdt.a_b_distinguish = @a_b_distinguish
                               AND lncmt.create_user IS NULL
                        ",
                        spa);

                // A flagged live result counts as zero, and the network part is still added.
                if (Utility.JudgeDs(rslDataSet))
                {
                    didAccount = 0;
                }
                else
                {

                    // The single aggregate row is read; empty text from a NULL column maps to zero
                    // below.
                    rslRow = rslDataSet.Tables[0].Rows[0];
                    if (string.IsNullOrEmpty(rslRow["sum_motion_holder_vote_cnt"].ToString()))
                    {
                        didAccount = 0;
                    }
                    else
                    {
                        didAccount = Convert.ToDecimal(rslRow["sum_motion_holder_vote_cnt"].ToString());
                    }
                }

                // 议案网络投票股数
                rslDataSet = VOCore.Services.DBService.Query(@"
                            SELECT IFNULL(mncdt.a_net_agree_cnt,0) AS a_net_agree_cnt
                                  ,IFNULL(mncdt.b_net_agree_cnt,0) AS b_net_agree_cnt
                              FROM motion_net_count_detail_table mncdt  
                             WHERE mncdt.meeting_id = @meeting_id 
                               AND mncdt.motion_id = @motion_id
                        ",
                        spa);

                // A flagged network result counts as zero, leaving only the live part.
                if (Utility.JudgeDs(rslDataSet))
                {
                    netAccount = 0;
                }
                else
                {

                    rslRow = rslDataSet.Tables[0].Rows[0];
                    // The share type picks the network column in C#: A_SHARES reads
                    // a_net_agree_cnt and any other value reads b_net_agree_cnt.
                    if (iA_BKbn == (int)Constant.A_B_SHARES_TYPE.A_SHARES)
                    {
                        if (string.IsNullOrEmpty(rslRow["a_net_agree_cnt"].ToString()))
                        {
                            netAccount = 0;
                        }
                        else
                        {
                            netAccount = Convert.ToDecimal(rslRow["a_net_agree_cnt"].ToString());
                        }
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(rslRow["b_net_agree_cnt"].ToString()))
                        {
                            netAccount = 0;
                        }
                        else
                        {
                            netAccount = Convert.ToDecimal(rslRow["b_net_agree_cnt"].ToString());
                        }
                    }
                }

                // Example: A-share live combined votes 900 plus a_net_agree_cnt 300 gives 1200.
                rslValue = didAccount + netAccount;

                // Returning here skips the end log message for cumulative motions.
                return rslValue.ToString();
            }
            else
            {
                // 股东账户议案权数
                SQLiteParameter[] spa = new SQLiteParameter[] { 
                    new SQLiteParameter("@meeting_id", sMeetingId),
                    new SQLiteParameter("@motion_id", sMotionId),
                    new SQLiteParameter("@a_b_distinguish", iA_BKbn)
                };

                // The three live totals for the requested share type come back in one row;
                // iVoteStatus picks among them below.
                rslDataSet = VOCore.Services.DBService.Query(@"
                            SELECT IFNULL(SUM(IFNULL(hvdt.holder_account_agree_cnt,0)),0) AS holder_account_agree_cnt
                                  ,IFNULL(SUM(IFNULL(hvdt.holder_account_oppose_cnt,0)),0) AS holder_account_oppose_cnt       
                                  ,IFNULL(SUM(IFNULL(hvdt.holder_account_waiver_cnt,0)),0) AS holder_account_waiver_cnt       
                              FROM holder_vote_detail_table hvdt  
                              LEFT JOIN live_net_conflict_manage_table lncmt
                                ON hvdt.meeting_id = lncmt.meeting_id    
                               AND hvdt.holder_name = lncmt.holder_name   
                               AND hvdt.certificate_id = lncmt.certificate_id   
                               AND (lncmt.if_live_net = 1 OR lncmt.if_live_net = 2) 
                             WHERE hvdt.meeting_id = @meeting_id 
                               AND hvdt.motion_id = @motion_id   
                               AND hvdt.a_b_distinguish = @a_b_distinguish
                               AND lncmt.create_user IS NULL
                        ",
                        spa);

                // A flagged live result makes the live part zero for every status.
                if (Utility.JudgeDs(rslDataSet))
                {
                    didAccount = 0;
                }
                else
                {

                    rslRow = rslDataSet.Tables[0].Rows[0];
                    // YES reads the agree column, NO the oppose column, and every other status the
                    // waiver column.
                    if (iVoteStatus == (int)Constant.VOTE_STATUS.VOTE_STATUS_YES)
                    {
                        if (string.IsNullOrEmpty(rslRow["holder_account_agree_cnt"].ToString()))
                        {
                            didAccount = 0;
                        }
                        else
                        {
                            didAccount = Convert.ToDecimal(rslRow["holder_account_agree_cnt"].ToString());
                        }
                    }
                    else if (iVoteStatus == (int)Constant.VOTE_STATUS.VOTE_STATUS_NO)
                    {
                        if (string.IsNullOrEmpty(rslRow["holder_account_oppose_cnt"].ToString()))
                        {
                            didAccount = 0;
                        }
                        else
                        {
                            didAccount = Convert.ToDecimal(rslRow["holder_account_oppose_cnt"].ToString());
                        }
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(rslRow["holder_account_waiver_cnt"].ToString()))
                        {
                            didAccount = 0;
                        }
                        else
                        {
                            didAccount = Convert.ToDecimal(rslRow["holder_account_waiver_cnt"].ToString());
                        }
                    }
                }

                // 议案网络投票股数
                rslDataSet = VOCore.Services.DBService.Query(@"
                            SELECT IFNULL(mncdt.a_net_agree_cnt,0) AS a_net_agree_cnt
                                  ,IFNULL(mncdt.a_net_oppose_cnt,0) AS a_net_oppose_cnt
                                  ,IFNULL(mncdt.a_net_waiver_cnt,0) AS a_net_waiver_cnt
                                  ,IFNULL(mncdt.b_net_agree_cnt,0) AS b_net_agree_cnt
                                  ,IFNULL(mncdt.b_net_oppose_cnt,0) AS b_net_oppose_cnt
                                  ,IFNULL(mncdt.b_net_waiver_cnt,0) AS b_net_waiver_cnt
                              FROM motion_net_count_detail_table mncdt  
                             WHERE mncdt.meeting_id = @meeting_id 
                               AND mncdt.motion_id = @motion_id
                        ",
                        spa);

                // A flagged network result makes the network part zero.
                if (Utility.JudgeDs(rslDataSet))
                {
                    netAccount = 0;
                }
                else
                {

                    // Six network columns come back together and the pair of iVoteStatus and
                    // iA_BKbn picks one: for example NO with B shares reads b_net_oppose_cnt, and
                    // an unknown status with A shares reads a_net_waiver_cnt.
                    rslRow = rslDataSet.Tables[0].Rows[0];
                    if (iVoteStatus == (int)Constant.VOTE_STATUS.VOTE_STATUS_YES)
                    {
                        if (iA_BKbn == (int)Constant.A_B_SHARES_TYPE.A_SHARES)
                        {
                            if (string.IsNullOrEmpty(rslRow["a_net_agree_cnt"].ToString()))
                            {
                                netAccount = 0;
                            }
                            else
                            {
                                netAccount = Convert.ToDecimal(rslRow["a_net_agree_cnt"].ToString());
                            }
                        }
                        else
                        {
                            if (string.IsNullOrEmpty(rslRow["b_net_agree_cnt"].ToString()))
                            {
                                netAccount = 0;
                            }
                            else
                            {
                                netAccount = Convert.ToDecimal(rslRow["b_net_agree_cnt"].ToString());
                            }
                        }
                    }
                    else if (iVoteStatus == (int)Constant.VOTE_STATUS.VOTE_STATUS_NO)
                    {
                        if (iA_BKbn == (int)Constant.A_B_SHARES_TYPE.A_SHARES)
                        {
                            if (string.IsNullOrEmpty(rslRow["a_net_oppose_cnt"].ToString()))
                            {
                                netAccount = 0;
                            }
                            else
                            {
                                netAccount = Convert.ToDecimal(rslRow["a_net_oppose_cnt"].ToString());
                            }
                        }
                        else
                        {
                            if (string.IsNullOrEmpty(rslRow["b_net_oppose_cnt"].ToString()))
                            {
                                netAccount = 0;
                            }
                            else
                            {
                                netAccount = Convert.ToDecimal(rslRow["b_net_oppose_cnt"].ToString());
                            }
                        }
                    }
                    else
                    {
                        if (iA_BKbn == (int)Constant.A_B_SHARES_TYPE.A_SHARES)
                        {
                            if (string.IsNullOrEmpty(rslRow["a_net_waiver_cnt"].ToString()))
                            {
                                netAccount = 0;
                            }
                            else
                            {
                                netAccount = Convert.ToDecimal(rslRow["a_net_waiver_cnt"].ToString());
                            }
                        }
                        else
                        {
                            if (string.IsNullOrEmpty(rslRow["b_net_waiver_cnt"].ToString()))
                            {
                                netAccount = 0;
                            }
                            else
                            {
                                netAccount = Convert.ToDecimal(rslRow["b_net_waiver_cnt"].ToString());
                            }
                        }
                    }
                }

                // Example: status YES, B shares, live agree 700, b_net_agree_cnt 250, giving 950.
                rslValue = didAccount + netAccount;

                string strRslValue = rslValue.ToString();

                this.m_Logger.Info("会议结果 取得A或B股的表决股数 结束");

                return strRslValue;
            }  
        }

        /// <summary>
        /// 取得现场有效表决股数
        /// </summary>
        /// <param name="sMeetingId"></param>
        /// <param name="sMotionId"></param>
        /// <returns></returns>
        public string getLiveEffectiveVoteCnt(string sMeetingId, string sFatherMotionId, string sMotionId, int iMotionType, bool bComputeRatioFlg = true)
        {
            // Live-only effective shares: signed-in attendance minus avoidance, with no network
            // shares added. Cumulative motions read the parent motion's select_person_num and
            // multiply by it when bComputeRatioFlg is true.
            this.m_Logger.Info("会议结果 取得现场有效表决股数 开始");

            // 返回值
            decimal rslValue;

            // 设置SQL查询语句
            DataSet rslDataSet;
            DataRow rslRow;
            decimal iEligiblePersonCnt;
            decimal attend_cnt;
            decimal avoidAttendCnt;

            // The cumulative branch keys every statement by sFatherMotionId; the other branch uses
            // sMotionId.
            if (iMotionType == (int)Constant.MotionType.Cumulative)
            {
                // @motion_id is the parent motion here, for both the select_person_num lookup and
                // the avoidance sum.
                SQLiteParameter[] spa = new SQLiteParameter[] { 
                    new SQLiteParameter("@meeting_id", sMeetingId),
                    new SQLiteParameter("@motion_id", sFatherMotionId),
                };


                // 议案对应可选人数
                rslDataSet = VOCore.Services.DBService.Query(@"
                            SELECT mit.select_person_num
                              FROM motion_info_table mit  
                             WHERE mit.meeting_id = @meeting_id
                               AND mit.motion_id = @motion_id
                        ",
                        spa);

                // A missing or flagged parent row gives a zero multiplier.
                if (Utility.JudgeDs(rslDataSet))
                {
                    iEligiblePersonCnt = 0;
                }
                else
                {

                    rslRow = rslDataSet.Tables[0].Rows[0];
                    if (string.IsNullOrEmpty(rslRow["select_person_num"].ToString()))
                    {
                        iEligiblePersonCnt = 0;
                    }
                    else
                    {
                        iEligiblePersonCnt = Convert.ToDecimal(rslRow["select_person_num"].ToString());
                    }
                }

                // 议案出席总股数
                rslDataSet = VOCore.Services.DBService.Query(@"
                            SELECT IFNULL(SUM(iht.attend_cnt),0) AS sum_attend_cnt
                              FROM implication_holder_table iht 
                              LEFT JOIN live_net_conflict_manage_table lncmt
                                ON iht.meeting_id = lncmt.meeting_id    
                               AND iht.holder_name = lncmt.holder_name   
                               AND iht.certificate_id = lncmt.certificate_id   
                               AND (lncmt.if_live_net = 1 OR lncmt.if_live_net = 2) 
                             WHERE iht.meeting_id = @meeting_id
                               AND iht.sign = 1
                               AND lncmt.create_user IS NULL
                        ",
                        spa);

                // Attendance is the meeting-wide signed-in sum, with the same conflict exclusion
                // as in getEffectiveVoteCnt.
                if (Utility.JudgeDs(rslDataSet))
                {
                    attend_cnt = 0;
                }
                else
                {

                    rslRow = rslDataSet.Tables[0].Rows[0];
                    if (string.IsNullOrEmpty(rslRow["sum_attend_cnt"].ToString()))
                    {
                        attend_cnt = 0;
                    }
                    else
                    {
                        attend_cnt = Convert.ToDecimal(rslRow["sum_attend_cnt"].ToString());
                    }
                }

                // 取得回避出席股数
                rslDataSet = VOCore.Services.DBService.Query(@"
                            SELECT IFNULL(SUM(iht.attend_cnt),0) AS sum_avoid_attend_cnt
                              FROM avoid_voter_table avt  
                             INNER JOIN implication_holder_table iht 
                                ON avt.meeting_id = iht.meeting_id
                               AND avt.holder_name = iht.holder_name    
                               AND avt.certificate_id = iht.certificate_id   
                               AND avt.a_b_distinguish = iht.a_b_distinguish
                             WHERE avt.meeting_id = @meeting_id 
                               AND avt.motion_id = @motion_id
                               AND iht.sign = 1
                        ",
                        spa);

                // Avoidance uses the parent motion id bound above.
                if (Utility.JudgeDs(rslDataSet))
                {
                    avoidAttendCnt = 0;
                }
                else
                {

                    rslRow = rslDataSet.Tables[0].Rows[0];
                    if (string.IsNullOrEmpty(rslRow["sum_avoid_attend_cnt"].ToString()))
                    {
                        avoidAttendCnt = 0;
                    }
                    else
                    {
                        avoidAttendCnt = Convert.ToDecimal(rslRow["sum_avoid_attend_cnt"].ToString());
                    }
                }

                
                // Only this branch reads bComputeRatioFlg.
                if (bComputeRatioFlg)
                {
                    // Example: attendance 5000, avoidance 500, select_person_num 4: (5000 - 500) x
                    // 4 = 18000.
                    rslValue = (attend_cnt - avoidAttendCnt) * iEligiblePersonCnt;
                }
                else
                {
                    // Same example unweighted: 4500.
                    rslValue = attend_cnt - avoidAttendCnt;
                }
            }
            else
            {
                // Non-cumulative: only attendance and this motion's avoidance are read.
                SQLiteParameter[] spa = new SQLiteParameter[] { 
                    new SQLiteParameter("@meeting_id", sMeetingId),
                    new SQLiteParameter("@motion_id", sMotionId),
                };

                // 议案出席总股数
                rslDataSet = VOCore.Services.DBService.Query(@"
                            SELECT IFNULL(SUM(iht.attend_cnt),0) AS sum_attend_cnt
                              FROM implication_holder_table iht  
                              LEFT JOIN live_net_conflict_manage_table lncmt
                                ON iht.meeting_id = lncmt.meeting_id    
                               AND iht.holder_name = lncmt.holder_name   
                               AND iht.certificate_id = lncmt.certificate_id   
                               AND (lncmt.if_live_net = 1 OR lncmt.if_live_net = 2)
                             WHERE iht.meeting_id = @meeting_id
                               AND iht.sign = 1
                               AND lncmt.create_user IS NULL
                        ",
                        spa);

                // A flagged attendance result counts as zero.
                if (Utility.JudgeDs(rslDataSet))
                {
                    attend_cnt = 0;
                }
                else
                {

                    rslRow = rslDataSet.Tables[0].Rows[0];
                    if (string.IsNullOrEmpty(rslRow["sum_attend_cnt"].ToString()))
                    {
                        attend_cnt = 0;
                    }
                    else
                    {
                        attend_cnt = Convert.ToDecimal(rslRow["sum_attend_cnt"].ToString());
                    }
                }

      
                // 取得回避出席股数
                rslDataSet = VOCore.Services.DBService.Query(@"
                            SELECT IFNULL(SUM(iht.attend_cnt),0) AS sum_avoid_attend_cnt
                              FROM avoid_voter_table avt  
                             INNER JOIN implication_holder_table iht 
                                ON avt.meeting_id = iht.meeting_id
                               AND avt.holder_name = iht.holder_name    
                               AND avt.certificate_id = iht.certificate_id   
                               AND avt.a_b_distinguish = iht.a_b_distinguish
                             WHERE avt.meeting_id = @meeting_id 
                               AND avt.motion_id = @motion_id
                               AND iht.sign = 1
                        ",
                        spa);

                // Avoidance here is keyed by sMotionId.
                if (Utility.JudgeDs(rslDataSet))
                {
                    avoidAttendCnt = 0;
                }
                else
                {

                    rslRow = rslDataSet.Tables[0].Rows[0];
                    if (string.IsNullOrEmpty(rslRow["sum_avoid_attend_cnt"].ToString()))
                    {
                        avoidAttendCnt = 0;
                    }
                    else
                    {
                        avoidAttendCnt = Convert.ToDecimal(rslRow["sum_avoid_attend_cnt"].ToString());
                    }
                }

                // Example: attendance 5000, avoidance 500 gives 4500.
                rslValue = attend_cnt - avoidAttendCnt;
            }

            this.m_Logger.Info("会议结果 取得现场有效表决股数 结束");

            // 返回查询结果
            return rslValue.ToString();
        }

        /// <summary>
        /// 取得A或B股的现场表决股数
        /// </summary>
        /// <param name="sMeetingId"></param>
        /// <returns></returns>
        public string getLiveEffectiveVoteCntByAOrB(string sMeetingId, string sFatherMotionId, string sMotionId, int iMotionType, int iA_BKbn, bool bComputeRatioFlg = true)
        {
            // A/B-restricted live effective shares: attendance and avoidance both filter on
            // a_b_distinguish, and cumulative motions are weighted by the parent motion's
            // select_person_num when bComputeRatioFlg is true.
            this.m_Logger.Info("会议结果 取得A或B股的现场表决股数 开始");

            // 返回值
            decimal rslValue;

            // 设置SQL查询语句
            DataSet rslDataSet;
            DataRow rslRow;
            decimal iEligiblePersonCnt;
            decimal attend_cnt;
            decimal avoidAttendCnt;

            // The cumulative branch uses sFatherMotionId; the other branch uses sMotionId.
            if (iMotionType == (int)Constant.MotionType.Cumulative)
            {
                // @motion_id is bound to the parent motion id in this branch.
                SQLiteParameter[] spa = new SQLiteParameter[] { 
                    new SQLiteParameter("@meeting_id", sMeetingId),
                    new SQLiteParameter("@motion_id", sFatherMotionId),
                    new SQLiteParameter("a_b_distinguish", iA_BKbn),
                };

                // 议案对应可选人数
                rslDataSet = VOCore.Services.DBService.Query(@"
                            SELECT mit.select_person_num
                              FROM motion_info_table mit  
                             WHERE mit.meeting_id = @meeting_id
                               AND mit.motion_id = @motion_id
                        ",
                        spa);

                // A missing parent motion row gives a zero multiplier.
                if (Utility.JudgeDs(rslDataSet))
                {
                    iEligiblePersonCnt = 0;
                }
                else
                {

                    rslRow = rslDataSet.Tables[0].Rows[0];
                    if (string.IsNullOrEmpty(rslRow["select_person_num"].ToString()))
                    {
                        iEligiblePersonCnt = 0;
                    }
                    else
                    {
                        iEligiblePersonCnt = Convert.ToDecimal(rslRow["select_person_num"].ToString());
                    }
                }

                // 议案出席总股数
                rslDataSet = VOCore.Services.DBService.Query(@"
                            SELECT IFNULL(SUM(iht.attend_cnt),0) AS sum_attend_cnt
                              FROM implication_holder_table iht 
                              LEFT JOIN live_net_conflict_manage_table lncmt
                                ON iht.meeting_id = lncmt.meeting_id    
                               AND iht.holder_name = lncmt.holder_name   
                               AND iht.certificate_id = lncmt.certificate_id   
                               AND (lncmt.if_live_net = 1 OR lncmt.if_live_net = 2)     
                             WHERE iht.meeting_id = @meeting_id
                               AND iht.sign = 1
                               AND iht.a_b_distinguish = @a_b_distinguish
                               AND lncmt.create_user IS NULL
                        ",
                        spa);

                // The attendance sum is restricted by share type, sign = 1 and the conflict
                // exclusion.
                if (Utility.JudgeDs(rslDataSet))
                {
                    attend_cnt = 0;
                }
                else
                {

                    rslRow = rslDataSet.Tables[0].Rows[0];
                    if (string.IsNullOrEmpty(rslRow["sum_attend_cnt"].ToString()))
                    {
                        attend_cnt = 0;
                    }
                    else
                    {
                        attend_cnt = Convert.ToDecimal(rslRow["sum_attend_cnt"].ToString());
                    }
                }

                // 取得回避出席股数
                rslDataSet = VOCore.Services.DBService.Query(@"
                            SELECT IFNULL(SUM(iht.attend_cnt),0) AS sum_avoid_attend_cnt
                              FROM avoid_voter_table avt  
                             INNER JOIN implication_holder_table iht 
                                ON avt.meeting_id = iht.meeting_id
                               AND avt.holder_name = iht.holder_name    
                               AND avt.certificate_id = iht.certificate_id   
                               AND avt.a_b_distinguish = iht.a_b_distinguish
                             WHERE avt.meeting_id = @meeting_id 
                               AND avt.motion_id = @motion_id
                               AND avt.a_b_distinguish = @a_b_distinguish
                               AND iht.sign = 1
                        ",
                        spa);

                // Avoidance is keyed by the parent motion id and the share type.
                if (Utility.JudgeDs(rslDataSet))
                {
                    avoidAttendCnt = 0;
                }
                else
                {

                    rslRow = rslDataSet.Tables[0].Rows[0];
                    if (string.IsNullOrEmpty(rslRow["sum_avoid_attend_cnt"].ToString()))
                    {
                        avoidAttendCnt = 0;
                    }
                    else
                    {
                        avoidAttendCnt = Convert.ToDecimal(rslRow["sum_avoid_attend_cnt"].ToString());
                    }
                }

                // Weighted when true, plain shares when false.
                if (bComputeRatioFlg)
                {
                    // Example: A-share attendance 3000, A-share avoidance 200, select_person_num
                    // 5: 2800 x 5 = 14000.
                    rslValue = (attend_cnt - avoidAttendCnt) * iEligiblePersonCnt;
                }
                else
                {
                    // Same example unweighted: 2800.
                    rslValue = attend_cnt - avoidAttendCnt;
                }
            }
            else
            {
                // Non-cumulative: @motion_id is sMotionId and @a_b_distinguish is the requested
                // share type.
                SQLiteParameter[] spa = new SQLiteParameter[] { 
                    new SQLiteParameter("@meeting_id", sMeetingId),
                    new SQLiteParameter("@motion_id", sMotionId),
                    new SQLiteParameter("@a_b_distinguish", iA_BKbn),
                };

                // 议案出席总股数
                rslDataSet = VOCore.Services.DBService.Query(@"
                            SELECT IFNULL(SUM(iht.attend_cnt),0) AS sum_attend_cnt
                              FROM implication_holder_table iht  
                              LEFT JOIN live_net_conflict_manage_table lncmt
                                ON iht.meeting_id = lncmt.meeting_id    
                               AND iht.holder_name = lncmt.holder_name   
                               AND iht.certificate_id = lncmt.certificate_id   
                               AND (lncmt.if_live_net = 1 OR lncmt.if_live_net = 2)
                             WHERE iht.meeting_id = @meeting_id
                               AND iht.sign = 1
                               AND iht.a_b_distinguish = @a_b_distinguish
                               AND lncmt.create_user IS NULL
                        ",
                        spa);

                // A flagged attendance result counts as zero.
                if (Utility.JudgeDs(rslDataSet))
                {
                    attend_cnt = 0;
                }
                else
                {

                    rslRow = rslDataSet.Tables[0].Rows[0];
                    if (string.IsNullOrEmpty(rslRow["sum_attend_cnt"].ToString()))
                    {
                        attend_cnt = 0;
                    }
                    else
                    {
                        attend_cnt = Convert.ToDecimal(rslRow["sum_attend_cnt"].ToString());
                    }
                }

                // 取得回避出席股数
                rslDataSet = VOCore.Services.DBService.Query(@"
                            SELECT IFNULL(SUM(iht.attend_cnt),0) AS sum_avoid_attend_cnt
                              FROM avoid_voter_table avt  
                             INNER JOIN implication_holder_table iht 
                                ON avt.meeting_id = iht.meeting_id
                               AND avt.holder_name = iht.holder_name    
                               AND avt.certificate_id = iht.certificate_id   
                               AND avt.a_b_distinguish = iht.a_b_distinguish
                             WHERE avt.meeting_id = @meeting_id 
                               AND avt.motion_id = @motion_id
                               AND avt.a_b_distinguish = @a_b_distinguish
                               AND iht.sign = 1
                        ",
                        spa);

                // A flagged avoidance result counts as zero.
                if (Utility.JudgeDs(rslDataSet))
                {
                    avoidAttendCnt = 0;
                }
                else
                {

                    rslRow = rslDataSet.Tables[0].Rows[0];
                    if (string.IsNullOrEmpty(rslRow["sum_avoid_attend_cnt"].ToString()))
                    {
                        avoidAttendCnt = 0;
                    }
                    else
                    {
                        avoidAttendCnt = Convert.ToDecimal(rslRow["sum_avoid_attend_cnt"].ToString());
                    }
                }

                // Example: attendance 3000, avoidance 200 gives 2800.
                rslValue = attend_cnt - avoidAttendCnt;
            }

            this.m_Logger.Info("会议结果 取得A或B股的现场表决股数 结束");

            // 返回查询结果
            return rslValue.ToString();
        }

        /// <summary>
        /// 取得现场表决股数
        /// </summary>
        /// <param name="sMeetingId"></param>
        /// <param name="sMotionId"></param>
        /// <param name="iVoteStatus"></param>
        /// <param name="iMotionType"></param>
        /// <returns></returns>
        public string getLiveVoteResultCnt(string sMeetingId, string sMotionId, int iVoteStatus, int iMotionType)
        {
            // Live-only counterpart of getVoteResultCnt: returns the holder_vote_detail_table sum
            // alone, with no network figure added. Cumulative motions read the combined vote
            // column, and the others read the column chosen by iVoteStatus.
            this.m_Logger.Info("会议结果 取得现场表决股数 开始");

            // 返回值
            DataSet rslDataSet;
            DataRow rslRow;
            decimal didAccount;

            // Cumulative motions return early, before the end log message.
            if (iMotionType == (int)Constant.MotionType.Cumulative)
            {
                // 股东账户议案合并表决权数
                SQLiteParameter[] spa = new SQLiteParameter[] { 
                    new SQLiteParameter("@meeting_id", sMeetingId),
                    new SQLiteParameter("@motion_id", sMotionId),
                };

                // Live combined votes with conflict holders excluded; the IFNULL wrappers turn an
                // empty match into 0.
                rslDataSet = VOCore.Services.DBService.Query(@"
                            SELECT IFNULL(SUM(IFNULL(hvdt.sum_motion_holder_vote_cnt,0)),0) AS sum_motion_holder_vote_cnt
                              FROM holder_vote_detail_table hvdt  
                              LEFT JOIN live_net_conflict_manage_table lncmt
                                ON hvdt.meeting_id = lncmt.meeting_id    
                               AND hvdt.holder_name = lncmt.holder_name   
                               AND hvdt.certificate_id = lncmt.certificate_id   
                               AND (lncmt.if_live_net = 1 OR lncmt.if_live_net = 2)
                             WHERE hvdt.meeting_id = @meeting_id 
                               AND hvdt.motion_id = @motion_id
                               AND lncmt.create_user IS NULL
                        ",
                        spa);

                // A flagged result gives zero.
                if (Utility.JudgeDs(rslDataSet))
                {
                    didAccount = 0;
                }
                else
                {

                    rslRow = rslDataSet.Tables[0].Rows[0];
                    // Empty text from a NULL column maps to zero.
                    if (string.IsNullOrEmpty(rslRow["sum_motion_holder_vote_cnt"].ToString()))
                    {
                        didAccount = 0;
                    }
                    else
                    {
                        didAccount = Convert.ToDecimal(rslRow["sum_motion_holder_vote_cnt"].ToString());
                    }
                }

                // The string is returned directly, with no end log message.
                return didAccount.ToString();
            }
            else
            {
                // 股东账户议案权数
                SQLiteParameter[] spa = new SQLiteParameter[] { 
                    new SQLiteParameter("@meeting_id", sMeetingId),
                    new SQLiteParameter("@motion_id", sMotionId)
                };

                // The three live totals come back in one row and iVoteStatus picks one.
                rslDataSet = VOCore.Services.DBService.Query(@"
                            SELECT IFNULL(SUM(IFNULL(hvdt.holder_account_agree_cnt,0)),0) AS holder_account_agree_cnt
                                  ,IFNULL(SUM(IFNULL(hvdt.holder_account_oppose_cnt,0)),0) AS holder_account_oppose_cnt       
                                  ,IFNULL(SUM(IFNULL(hvdt.holder_account_waiver_cnt,0)),0) AS holder_account_waiver_cnt       
                              FROM holder_vote_detail_table hvdt  
                              LEFT JOIN live_net_conflict_manage_table lncmt
                                ON hvdt.meeting_id = lncmt.meeting_id    
                               AND hvdt.holder_name = lncmt.holder_name   
                               AND hvdt.certificate_id = lncmt.certificate_id   
                               AND (lncmt.if_live_net = 1 OR lncmt.if_live_net = 2)
                             WHERE hvdt.meeting_id = @meeting_id 
                               AND hvdt.motion_id = @motion_id   
                               AND lncmt.create_user IS NULL
                        ",
                        spa);

                if (Utility.JudgeDs(rslDataSet))
                {
                    didAccount = 0;
                }
                else
                {

                    rslRow = rslDataSet.Tables[0].Rows[0];
                    // YES reads agree, NO reads oppose, and any other status reads waiver.
                    if (iVoteStatus == (int)Constant.VOTE_STATUS.VOTE_STATUS_YES)
                    {
                        if (string.IsNullOrEmpty(rslRow["holder_account_agree_cnt"].ToString()))
                        {
                            didAccount = 0;
                        }
                        else
                        {
                            didAccount = Convert.ToDecimal(rslRow["holder_account_agree_cnt"].ToString());
                        }
                    }
                    else if (iVoteStatus == (int)Constant.VOTE_STATUS.VOTE_STATUS_NO)
                    {
                        if (string.IsNullOrEmpty(rslRow["holder_account_oppose_cnt"].ToString()))
                        {
                            didAccount = 0;
                        }
                        else
                        {
                            didAccount = Convert.ToDecimal(rslRow["holder_account_oppose_cnt"].ToString());
                        }
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(rslRow["holder_account_waiver_cnt"].ToString()))
                        {
                            didAccount = 0;
                        }
                        else
                        {
                            didAccount = Convert.ToDecimal(rslRow["holder_account_waiver_cnt"].ToString());
                        }
                    }
                }

                // Only the live figure is returned; network votes for the same motion come from
                // getNetVoteResultCnt.
                string strRslValue = didAccount.ToString();

                this.m_Logger.Info("会议结果 取得现场表决股数 结束");

                return strRslValue;
            }
        }

        /// <summary>
        /// 取得A股或B股的现场表决股数
        /// </summary>
        /// <param name="sMeetingId"></param>
        /// <param name="sMotionId"></param>
        /// <param name="iVoteStatus"></param>
        /// <param name="iMotionType"></param>
        /// <returns></returns>
        public string getLiveVoteResultCntByAOrB(string sMeetingId, string sMotionId, int iVoteStatus, int iMotionType, int iA_BKbn)
        {
            // A/B-restricted live vote totals: the same statements as getLiveVoteResultCnt plus a
            // filter on hvdt.a_b_distinguish.
            this.m_Logger.Info("会议结果 取得A或B股的现场表决股数 开始");

            // 返回值
            DataSet rslDataSet;
            DataRow rslRow;
            decimal didAccount;

            // The cumulative branch ignores iVoteStatus.
            if (iMotionType == (int)Constant.MotionType.Cumulative)
            {
                // 股东账户议案合并表决权数
                SQLiteParameter[] spa = new SQLiteParameter[] { 
                    new SQLiteParameter("@meeting_id", sMeetingId),
                    new SQLiteParameter("@motion_id", sMotionId),
                    new SQLiteParameter("@a_b_distinguish", iA_BKbn)
                };

                // Live combined votes for one share type, excluding conflict holders.
                rslDataSet = VOCore.Services.DBService.Query(@"
                            SELECT IFNULL(SUM(IFNULL(hvdt.sum_motion_holder_vote_cnt,0)),0) AS sum_motion_holder_vote_cnt
                              FROM holder_vote_detail_table hvdt  
                              LEFT JOIN live_net_conflict_manage_table lncmt
                                ON hvdt.meeting_id = lncmt.meeting_id    
                               AND hvdt.holder_name = lncmt.holder_name   
                               AND hvdt.certificate_id = lncmt.certificate_id   
                               AND (lncmt.if_live_net = 1 OR lncmt.if_live_net = 2)
                             WHERE hvdt.meeting_id = @meeting_id 
                               AND hvdt.motion_id = @motion_id
                               AND hvdt.a_b_distinguish = @a_b_distinguish
                               AND lncmt.create_user IS NULL
                        ",
                        spa);

                // A flagged result gives zero.
                if (Utility.JudgeDs(rslDataSet))
                {
                    didAccount = 0;
                }
                else
                {

                    rslRow = rslDataSet.Tables[0].Rows[0];
                    if (string.IsNullOrEmpty(rslRow["sum_motion_holder_vote_cnt"].ToString()))
                    {
                        didAccount = 0;
                    }
                    else
                    {
                        didAccount = Convert.ToDecimal(rslRow["sum_motion_holder_vote_cnt"].ToString());
                    }
                }

                // Returns without the end log message.
                return didAccount.ToString();
            }
            else
            {
                // 股东账户议案权数
                SQLiteParameter[] spa = new SQLiteParameter[] { 
                    new SQLiteParameter("@meeting_id", sMeetingId),
                    new SQLiteParameter("@motion_id", sMotionId),
                    new SQLiteParameter("@a_b_distinguish", iA_BKbn)
                };

                // The three per-status live totals for one share type come back in one row.
                rslDataSet = VOCore.Services.DBService.Query(@"
                            SELECT IFNULL(SUM(IFNULL(hvdt.holder_account_agree_cnt,0)),0) AS holder_account_agree_cnt
                                  ,IFNULL(SUM(IFNULL(hvdt.holder_account_oppose_cnt,0)),0) AS holder_account_oppose_cnt       
                                  ,IFNULL(SUM(IFNULL(hvdt.holder_account_waiver_cnt,0)),0) AS holder_account_waiver_cnt       
                              FROM holder_vote_detail_table hvdt  
                              LEFT JOIN live_net_conflict_manage_table lncmt
                                ON hvdt.meeting_id = lncmt.meeting_id    
                               AND hvdt.holder_name = lncmt.holder_name   
                               AND hvdt.certificate_id = lncmt.certificate_id   
                               AND (lncmt.if_live_net = 1 OR lncmt.if_live_net = 2)
                             WHERE hvdt.meeting_id = @meeting_id 
                               AND hvdt.motion_id = @motion_id
                               AND hvdt.a_b_distinguish = @a_b_distinguish   
                               AND lncmt.create_user IS NULL
                        ",
                        spa);

                if (Utility.JudgeDs(rslDataSet))
                {
                    didAccount = 0;
                }
                else
                {

                    rslRow = rslDataSet.Tables[0].Rows[0];
                    // Any status other than YES or NO reads the waiver total.
                    if (iVoteStatus == (int)Constant.VOTE_STATUS.VOTE_STATUS_YES)
                    {
                        if (string.IsNullOrEmpty(rslRow["holder_account_agree_cnt"].ToString()))
                        {
                            didAccount = 0;
                        }
                        else
                        {
                            didAccount = Convert.ToDecimal(rslRow["holder_account_agree_cnt"].ToString());
                        }
                    }
                    else if (iVoteStatus == (int)Constant.VOTE_STATUS.VOTE_STATUS_NO)
                    {
                        if (string.IsNullOrEmpty(rslRow["holder_account_oppose_cnt"].ToString()))
                        {
                            didAccount = 0;
                        }
                        else
                        {
                            didAccount = Convert.ToDecimal(rslRow["holder_account_oppose_cnt"].ToString());
                        }
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(rslRow["holder_account_waiver_cnt"].ToString()))
                        {
                            didAccount = 0;
                        }
                        else
                        {
                            didAccount = Convert.ToDecimal(rslRow["holder_account_waiver_cnt"].ToString());
                        }
                    }
                }

                // The decimal becomes the returned string, as in the other vote methods.
                string strRslValue = didAccount.ToString();

                this.m_Logger.Info("会议结果 取得A或B股的现场表决股数 结束");

                return strRslValue;
            }
        }

        /// <summary>
        /// 取得网络有效表决股数(不区分AB股)
        /// </summary>
        /// <param name="sMeetingId"></param>
        /// <param name="sMotionId"></param>
        /// <returns></returns>
        public string getNetEffectiveVoteCnt(string sMeetingId, string sFatherMotionId, string sMotionId, int iMotionType, bool bComputeRatioFlg = true)
        {
            // Network-only effective shares: the meeting-level network_vote_shares_cnt, multiplied
            // by the parent motion's select_person_num for cumulative motions when
            // bComputeRatioFlg is true. No avoidance is subtracted in either branch, so network
            // shares of avoiding holders stay in this figure.
            this.m_Logger.Info("会议结果 取得网络有效表决股数(不区分AB股) 开始");

            // 返回值
            decimal rslValue;

            // 设置SQL查询语句
            DataSet rslDataSet;
            DataRow rslRow;
            decimal iEligiblePersonCnt;
            decimal netVoteSharesCnt;

            // The cumulative branch keys the select_person_num lookup by sFatherMotionId.
            if (iMotionType == (int)Constant.MotionType.Cumulative)
            {
                // Binds the parent motion id for the motion_info_table lookup.
                SQLiteParameter[] spa = new SQLiteParameter[] { 
                    new SQLiteParameter("@meeting_id", sMeetingId),
                    new SQLiteParameter("@motion_id", sFatherMotionId),
                };

                // 议案对应可选人数
                rslDataSet = VOCore.Services.DBService.Query(@"
                            SELECT mit.select_person_num
                              FROM motion_info_table mit  
                             WHERE mit.meeting_id = @meeting_id
                               AND mit.motion_id = @motion_id
                        ",
                        spa);

                // A missing parent motion row gives a zero multiplier, so a weighted result is
                // zero.
                if (Utility.JudgeDs(rslDataSet))
                {
                    iEligiblePersonCnt = 0;
                }
                else
                {

                    rslRow = rslDataSet.Tables[0].Rows[0];
                    if (string.IsNullOrEmpty(rslRow["select_person_num"].ToString()))
                    {
                        iEligiblePersonCnt = 0;
                    }
                    else
                    {
                        iEligiblePersonCnt = Convert.ToDecimal(rslRow["select_person_num"].ToString());
                    }
                }

                // The network share figure depends only on the meeting, so all motions of a
                // meeting get the same base value.
                rslDataSet = VOCore.Services.DBService.Query(@"
                            SELECT IFNULL(nvit.network_vote_shares_cnt,0) AS network_vote_shares_cnt
                              FROM network_vote_info_table nvit  
                             WHERE nvit.meeting_id = @meeting_id
                        ",
                        spa);

                // A flagged network result counts as zero.
                if (Utility.JudgeDs(rslDataSet))
                {
                    netVoteSharesCnt = 0;
                }
                else
                {

                    rslRow = rslDataSet.Tables[0].Rows[0];
                    if (string.IsNullOrEmpty(rslRow["network_vote_shares_cnt"].ToString()))
                    {
                        netVoteSharesCnt = 0;
                    }
                    else
                    {
                        netVoteSharesCnt = Convert.ToDecimal(rslRow["network_vote_shares_cnt"].ToString());
                    }
                }

                // Only cumulative motions read the flag.
                if (bComputeRatioFlg)
                {
                    // Example: network shares 3000, select_person_num 3 gives 9000.
                    rslValue = netVoteSharesCnt * iEligiblePersonCnt;
                }
                else
                {
                    // Unweighted: 3000.
                    rslValue = netVoteSharesCnt;
                }
            }
            else
            {
                // Non-cumulative branch: the returned value is the meeting's network share total
                // itself.
                SQLiteParameter[] spa = new SQLiteParameter[] { 
                    new SQLiteParameter("@meeting_id", sMeetingId),
                    new SQLiteParameter("@motion_id", sMotionId),
                };

                // Same meeting-level statement as the cumulative branch.
                rslDataSet = VOCore.Services.DBService.Query(@"
                            SELECT IFNULL(nvit.network_vote_shares_cnt,0) AS network_vote_shares_cnt
                              FROM network_vote_info_table nvit  
                             WHERE nvit.meeting_id = @meeting_id
                        ",
                        spa);

                if (Utility.JudgeDs(rslDataSet))
                {
                    netVoteSharesCnt = 0;
                }
                else
                {

                    rslRow = rslDataSet.Tables[0].Rows[0];
                    if (string.IsNullOrEmpty(rslRow["network_vote_shares_cnt"].ToString()))
                    {
                        netVoteSharesCnt = 0;
                    }
                    else
                    {
                        netVoteSharesCnt = Convert.ToDecimal(rslRow["network_vote_shares_cnt"].ToString());
                    }
                }

                // No multiplier and no avoidance apply here.
                rslValue = netVoteSharesCnt;
            }
            this.m_Logger.Info("会议结果 取得网络有效表决股数(不区分AB股) 结束");

            // 返回查询结果
            return rslValue.ToString();
        }

        /// <summary>
        /// 取得议案网络投票股数(不区分AB股)
        /// </summary>
        /// <param name="sMeetingId"></param>
        /// <param name="sMotionId"></param>
        /// <param name="iVoteStatus"></param>
        /// <returns></returns>
        public string getNetVoteResultCnt(string sMeetingId, string sMotionId, int iVoteStatus, int iMotionType)
        {
            // Network-only vote totals for one motion from motion_net_count_detail_table, for A
            // and B shares together. Cumulative motions return the agree column whatever the
            // status is.
            this.m_Logger.Info("会议结果 取得议案网络投票股数(不区分AB股) 开始");

            // 返回值
            DataSet rslDataSet;
            DataRow rslRow;
            decimal netAccount;

            // Cumulative branch, returning before the end log message.
            if (iMotionType == (int)Constant.MotionType.Cumulative)
            {
                SQLiteParameter[] spa = new SQLiteParameter[] { 
                    new SQLiteParameter("@meeting_id", sMeetingId),
                    new SQLiteParameter("@motion_id", sMotionId),
                };

                // 议案网络投票股数
                rslDataSet = VOCore.Services.DBService.Query(@"
                            SELECT IFNULL(mncdt.all_net_agree_cnt,0) AS all_net_agree_cnt
                              FROM motion_net_count_detail_table mncdt  
                             WHERE mncdt.meeting_id = @meeting_id 
                               AND mncdt.motion_id = @motion_id
                        ",
                        spa);

                // A flagged result gives zero.
                if (Utility.JudgeDs(rslDataSet))
                {
                    netAccount = 0;
                }
                else
                {

                    rslRow = rslDataSet.Tables[0].Rows[0];
                    if (string.IsNullOrEmpty(rslRow["all_net_agree_cnt"].ToString()))
                    {
                        netAccount = 0;
                    }
                    else
                    {
                        netAccount = Convert.ToDecimal(rslRow["all_net_agree_cnt"].ToString());
                    }
                }

                // Returns without writing the end log message.
                return netAccount.ToString();
            }
            else
            {
                // The non-cumulative branch binds the same two ids.
                SQLiteParameter[] spa = new SQLiteParameter[] { 
                    new SQLiteParameter("@meeting_id", sMeetingId),
                    new SQLiteParameter("@motion_id", sMotionId),
                };

                // 议案网络投票股数
                rslDataSet = VOCore.Services.DBService.Query(@"
                            SELECT IFNULL(mncdt.all_net_agree_cnt,0) AS all_net_agree_cnt
                                  ,IFNULL(mncdt.all_net_oppose_cnt,0) AS all_net_oppose_cnt
                                  ,IFNULL(mncdt.all_net_waiver_cnt,0) AS all_net_waiver_cnt
                              FROM motion_net_count_detail_table mncdt  
                             WHERE mncdt.meeting_id = @meeting_id 
                               AND mncdt.motion_id = @motion_id
                        ",
                        spa);

                // A flagged result makes the network total zero for every status.
                if (Utility.JudgeDs(rslDataSet))
                {
                    netAccount = 0;
                }
                else
                {

                    rslRow = rslDataSet.Tables[0].Rows[0];
                    // YES maps to all_net_agree_cnt, NO to all_net_oppose_cnt, anything else to
                    // all_net_waiver_cnt.
                    if (iVoteStatus == (int)Constant.VOTE_STATUS.VOTE_STATUS_YES)
                    {
                        if (string.IsNullOrEmpty(rslRow["all_net_agree_cnt"].ToString()))
                        {
                            netAccount = 0;
                        }
                        else
                        {
                            netAccount = Convert.ToDecimal(rslRow["all_net_agree_cnt"].ToString());
                        }
                    }
                    else if (iVoteStatus == (int)Constant.VOTE_STATUS.VOTE_STATUS_NO)
                    {
                        if (string.IsNullOrEmpty(rslRow["all_net_oppose_cnt"].ToString()))
                        {
                            netAccount = 0;
                        }
                        else
                        {
                            netAccount = Convert.ToDecimal(rslRow["all_net_oppose_cnt"].ToString());
                        }
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(rslRow["all_net_waiver_cnt"].ToString()))
                        {
                            netAccount = 0;
                        }
                        else
                        {
                            netAccount = Convert.ToDecimal(rslRow["all_net_waiver_cnt"].ToString());
                        }
                    }
                }

                // The chosen network total becomes the returned string.
                string strRslValue = netAccount.ToString();

                this.m_Logger.Info("会议结果 取得议案网络投票股数(不区分AB股) 结束");

                return strRslValue;
            }
        }

        /// <summary>
        /// 取得A或B股的网络可表决股数
        /// </summary>
        /// <param name="sMeetingId"></param>
        /// <returns></returns>
        public string getNetEffectiveVoteCntByAOrB(string sMeetingId, string sFatherMotionId, string sMotionId, int iMotionType, int iA_BKbn, bool bComputeRatioFlg = true)
        {
            // A/B network effective shares: the a_ or b_ network share column of
            // network_vote_info_table, weighted by the parent motion's select_person_num for
            // cumulative motions when bComputeRatioFlg is true.
            this.m_Logger.Info("会议结果 取得A或B股的网络可表决股数 开始");

            // 返回值
            decimal rslValue;

            // 设置SQL查询语句
            DataSet rslDataSet;
            DataRow rslRow;
            decimal iEligiblePersonCnt;
            decimal netVoteSharesCnt;


            // Only the cumulative branch reads sFatherMotionId and the flag.
            if (iMotionType == (int)Constant.MotionType.Cumulative)
            {
                // @motion_id is the parent motion for the select_person_num lookup.
                SQLiteParameter[] spa = new SQLiteParameter[] { 
                    new SQLiteParameter("@meeting_id", sMeetingId),
                    new SQLiteParameter("@motion_id", sFatherMotionId),
                    new SQLiteParameter("@a_b_distinguish", iA_BKbn),
                };

                // 议案对应可选人数
                rslDataSet = VOCore.Services.DBService.Query(@"
                            SELECT mit.select_person_num
                              FROM motion_info_table mit  
                             WHERE mit.meeting_id = @meeting_id
                               AND mit.motion_id = @motion_id
                        ",
                        spa);

                // A missing parent row gives a zero multiplier.
                if (Utility.JudgeDs(rslDataSet))
                {
                    iEligiblePersonCnt = 0;
                }
                else
                {

                    rslRow = rslDataSet.Tables[0].Rows[0];
                    if (string.IsNullOrEmpty(rslRow["select_person_num"].ToString()))
                    {
                        iEligiblePersonCnt = 0;
                    }
                    else
                    {
                        iEligiblePersonCnt = Convert.ToDecimal(rslRow["select_person_num"].ToString());
                    }
                }

                // Both per-type network share columns are fetched and the choice is made below.
                rslDataSet = VOCore.Services.DBService.Query(@"
                            SELECT IFNULL(nvit.a_network_vote_shares_cnt,0) AS a_network_vote_shares_cnt
                                  ,IFNULL(nvit.b_network_vote_shares_cnt,0) AS b_network_vote_shares_cnt
                              FROM network_vote_info_table nvit  
                             WHERE nvit.meeting_id = @meeting_id
                        ",
                        spa);

                // A flagged result gives zero network shares.
                if (Utility.JudgeDs(rslDataSet))
                {
                    netVoteSharesCnt = 0;
                }
                else
                {

                    rslRow = rslDataSet.Tables[0].Rows[0];
                    // A_SHARES reads the a_ column and any other value reads the b_ column.
                    if (iA_BKbn == (int)Constant.A_B_SHARES_TYPE.A_SHARES)
                    {
                        if (string.IsNullOrEmpty(rslRow["a_network_vote_shares_cnt"].ToString()))
                        {
                            netVoteSharesCnt = 0;
                        }
                        else
                        {
                            netVoteSharesCnt = Convert.ToDecimal(rslRow["a_network_vote_shares_cnt"].ToString());
                        }
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(rslRow["b_network_vote_shares_cnt"].ToString()))
                        {
                            netVoteSharesCnt = 0;
                        }
                        else
                        {
                            netVoteSharesCnt = Convert.ToDecimal(rslRow["b_network_vote_shares_cnt"].ToString());
                        }
                    }
                }

                // Weighted when true.
                if (bComputeRatioFlg)
                {
                    // Example: B network shares 1500, select_person_num 2 gives 3000.
                    rslValue = netVoteSharesCnt * iEligiblePersonCnt;
                }
                else
                {
                    // Unweighted: 1500.
                    rslValue = netVoteSharesCnt;
                }
            }
            else
            {
                // Only the meeting id is bound because this branch reads nothing but the
                // meeting-level network_vote_info_table row.
                SQLiteParameter[] spa = new SQLiteParameter[] { 
                    new SQLiteParameter("@meeting_id", sMeetingId),
                };

                // The same two per-type columns as in the cumulative branch.
                rslDataSet = VOCore.Services.DBService.Query(@"
                            SELECT IFNULL(nvit.a_network_vote_shares_cnt,0) AS a_network_vote_shares_cnt
                                  ,IFNULL(nvit.b_network_vote_shares_cnt,0) AS b_network_vote_shares_cnt
                              FROM network_vote_info_table nvit  
                             WHERE nvit.meeting_id = @meeting_id
                        ",
                        spa);

                if (Utility.JudgeDs(rslDataSet))
                {
                    netVoteSharesCnt = 0;
                }
                else
                {

                    rslRow = rslDataSet.Tables[0].Rows[0];
                    // As above, non-A types read b_network_vote_shares_cnt.
                    if (iA_BKbn == (int)Constant.A_B_SHARES_TYPE.A_SHARES)
                    {
                        if (string.IsNullOrEmpty(rslRow["a_network_vote_shares_cnt"].ToString()))
                        {
                            netVoteSharesCnt = 0;
                        }
                        else
                        {
                            netVoteSharesCnt = Convert.ToDecimal(rslRow["a_network_vote_shares_cnt"].ToString());
                        }
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(rslRow["b_network_vote_shares_cnt"].ToString()))
                        {
                            netVoteSharesCnt = 0;
                        }
                        else
                        {
                            netVoteSharesCnt = Convert.ToDecimal(rslRow["b_network_vote_shares_cnt"].ToString());
                        }
                    }
                }

                // The per-type network share total is returned unchanged.
                rslValue = netVoteSharesCnt;
            }

            this.m_Logger.Info("会议结果 取得A或B股的网络可表决股数 结束");

            // 返回查询结果
            return rslValue.ToString();
        }

        /// <summary>
        /// 取得A或B股的网络表决股数
        /// </summary>
        /// <param name="sMeetingId"></param>
        /// <param name="sMotionId"></param>
        /// <param name="iVoteStatus"></param>
        /// <param name="iMotionType"></param>
        /// <returns></returns>
        public string getNetVoteResultCntByAOrB(string sMeetingId, string sMotionId, int iVoteStatus, int iMotionType, int iA_BKbn)
        {
            // A/B network vote totals for one motion: the share type chooses between the a_ and b_
            // columns of motion_net_count_detail_table, and for non-cumulative motions the vote
            // status picks agree, oppose or waiver.
            this.m_Logger.Info("会议结果 取得A或B股的网络表决股数 开始");

            // 返回值
            DataSet rslDataSet;
            DataRow rslRow;
            decimal netAccount;

            // Cumulative motions return before the end log message.
            if (iMotionType == (int)Constant.MotionType.Cumulative)
            {
                // No share-type parameter is bound; the A/B split is made by choosing columns in
                // C# rather than in SQL.
                SQLiteParameter[] spa = new SQLiteParameter[] { 
                    new SQLiteParameter("@meeting_id", sMeetingId),
                    new SQLiteParameter("@motion_id", sMotionId),
                };

                // 议案网络投票股数
                rslDataSet = VOCore.Services.DBService.Query(@"
                            SELECT IFNULL(mncdt.a_net_agree_cnt,0) AS a_net_agree_cnt
                                  ,IFNULL(mncdt.b_net_agree_cnt,0) AS b_net_agree_cnt
                              FROM motion_net_count_detail_table mncdt  
                             WHERE mncdt.meeting_id = @meeting_id 
                               AND mncdt.motion_id = @motion_id
                        ",
                        spa);

                // A flagged result gives zero.
                if (Utility.JudgeDs(rslDataSet))
                {
                    netAccount = 0;
                }
                else
                {

                    rslRow = rslDataSet.Tables[0].Rows[0];
                    // A_SHARES reads a_net_agree_cnt and any other type reads b_net_agree_cnt.
                    if (iA_BKbn == (int)Constant.A_B_SHARES_TYPE.A_SHARES)
                    {
                        if (string.IsNullOrEmpty(rslRow["a_net_agree_cnt"].ToString()))
                        {
                            netAccount = 0;
                        }
                        else
                        {
                            netAccount = Convert.ToDecimal(rslRow["a_net_agree_cnt"].ToString());
                        }
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(rslRow["b_net_agree_cnt"].ToString()))
                        {
                            netAccount = 0;
                        }
                        else
                        {
                            netAccount = Convert.ToDecimal(rslRow["b_net_agree_cnt"].ToString());
                        }
                    }
                }

                // Returns without writing the end log message.
                return netAccount.ToString();
            }
            else
            {
                // The non-cumulative branch binds the same two ids.
                SQLiteParameter[] spa = new SQLiteParameter[] { 
                    new SQLiteParameter("@meeting_id", sMeetingId),
                    new SQLiteParameter("@motion_id", sMotionId),
                };

                // 议案网络投票股数
                rslDataSet = VOCore.Services.DBService.Query(@"
                            SELECT IFNULL(mncdt.a_net_agree_cnt,0) AS a_net_agree_cnt
                                  ,IFNULL(mncdt.a_net_oppose_cnt,0) AS a_net_oppose_cnt
                                  ,IFNULL(mncdt.a_net_waiver_cnt,0) AS a_net_waiver_cnt
                                  ,IFNULL(mncdt.b_net_agree_cnt,0) AS b_net_agree_cnt
                                  ,IFNULL(mncdt.b_net_oppose_cnt,0) AS b_net_oppose_cnt
                                  ,IFNULL(mncdt.b_net_waiver_cnt,0) AS b_net_waiver_cnt
                              FROM motion_net_count_detail_table mncdt  
                             WHERE mncdt.meeting_id = @meeting_id 
                               AND mncdt.motion_id = @motion_id
                        ",
                        spa);

                // A flagged result makes the total zero.
                if (Utility.JudgeDs(rslDataSet))
                {
                    netAccount = 0;
                }
                else
                {

                    rslRow = rslDataSet.Tables[0].Rows[0];
                    // The outer check picks the status and the inner one the share type; six leaf
                    // cases read six different columns.
                    if (iVoteStatus == (int)Constant.VOTE_STATUS.VOTE_STATUS_YES)
                    {
                        // A shares read the a_ column here; any other type reads the b_ column.
                        if (iA_BKbn == (int)Constant.A_B_SHARES_TYPE.A_SHARES)
                        {
                            if (string.IsNullOrEmpty(rslRow["a_net_agree_cnt"].ToString()))
                            {
                                netAccount = 0;
                            }
                            else
                            {
                                netAccount = Convert.ToDecimal(rslRow["a_net_agree_cnt"].ToString());
                            }
                        }
                        else
                        {
                            if (string.IsNullOrEmpty(rslRow["b_net_agree_cnt"].ToString()))
                            {
                                netAccount = 0;
                            }
                            else
                            {
                                netAccount = Convert.ToDecimal(rslRow["b_net_agree_cnt"].ToString());
                            }
                        }
                    }
                    else if (iVoteStatus == (int)Constant.VOTE_STATUS.VOTE_STATUS_NO)
                    {
                        if (iA_BKbn == (int)Constant.A_B_SHARES_TYPE.A_SHARES)
                        {
                            if (string.IsNullOrEmpty(rslRow["a_net_oppose_cnt"].ToString()))
                            {
                                netAccount = 0;
                            }
                            else
                            {
                                netAccount = Convert.ToDecimal(rslRow["a_net_oppose_cnt"].ToString());
                            }
                        }
                        else
                        {
                            if (string.IsNullOrEmpty(rslRow["b_net_oppose_cnt"].ToString()))
                            {
                                netAccount = 0;
                            }
                            else
                            {
                                netAccount = Convert.ToDecimal(rslRow["b_net_oppose_cnt"].ToString());
                            }
                        }
                    }
                    else
                    {
                        if (iA_BKbn == (int)Constant.A_B_SHARES_TYPE.A_SHARES)
                        {
                            if (string.IsNullOrEmpty(rslRow["a_net_waiver_cnt"].ToString()))
                            {
                                netAccount = 0;
                            }
                            else
                            {
                                netAccount = Convert.ToDecimal(rslRow["a_net_waiver_cnt"].ToString());
                            }
                        }
                        else
                        {
                            if (string.IsNullOrEmpty(rslRow["b_net_waiver_cnt"].ToString()))
                            {
                                netAccount = 0;
                            }
                            else
                            {
                                netAccount = Convert.ToDecimal(rslRow["b_net_waiver_cnt"].ToString());
                            }
                        }
                    }
                }

                // The chosen network total becomes the returned string.
                string strRslValue = netAccount.ToString();

                this.m_Logger.Info("会议结果 取得A或B股的网络表决股数 结束");

                return strRslValue;
            }
        }


        /// <summary>
        /// 取得回避表决股数（中小股东用）
        /// </summary>
        /// <param name="sMeetingId"></param>
        /// <returns></returns>
        public decimal getAvoidVoteCntBySmallAndMediumShare(string sMeetingId, string sMotionId)
        {
            // Avoidance shares counted only for small and medium holders. An avoiding holder is
            // dropped when it matches non_min_holder_table on meeting, name, certificate and A/B
            // type, directors_info_table on meeting, directors_name and certificate, or
            // roster_big_holder_table on meeting, name and certificate. Returns a decimal, with
            // zero when nothing qualifies.
            this.m_Logger.Info("会议结果 取得回避表决股数（中小股东用） 开始");

            // 返回值
            decimal rslValue;

            // 设置SQL查询语句
            string sSql;

            // Each LEFT JOIN with a create_user IS NULL filter works as an exclusion: a holder
            // that finds a match in any of the three lists drops out of the sum, and one with no
            // match in all three stays.
            sSql = @"
                        SELECT IFNULL(SUM(iht.attend_cnt),0) AS sum_avoid_attend_cnt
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

            // Both ids are bound by name.
            SQLiteParameter[] spa = new SQLiteParameter[] { 
                 new SQLiteParameter("@meeting_id", sMeetingId),
                 new SQLiteParameter("@motion_id", sMotionId),
            };

            DataSet rslDataSet = VOCore.Services.DBService.Query(sSql, spa);

            // A flagged result gives zero avoidance shares.
            if (Utility.JudgeDs(rslDataSet)) { rslValue = 0; }
            else 
            {   
                DataRow rslRow = rslDataSet.Tables[0].Rows[0];
                if (string.IsNullOrEmpty(rslRow["sum_avoid_attend_cnt"].ToString()))
                {
                    rslValue = 0;
                }
                else 
                {
                    rslValue = Convert.ToDecimal(rslRow["sum_avoid_attend_cnt"].ToString());
                }
            }

            this.m_Logger.Info("会议结果 取得回避表决股数（中小股东用） 结束");

            // 返回查询结果
            return rslValue;
        }

        /// <summary>
        /// 取得中小股东有效表决股数
        /// </summary>
        /// <param name="sMeetingId"></param>
        /// <param name="sMotionId"></param>
        /// <returns></returns>
        public string getEffectiveVoteCntBySmallAndMediumShare(string sMeetingId, string sFatherMotionId, string sMotionId, int iMotionType, bool bComputeRatioFlg = true)
        {
            // Effective voting shares counted only for small and medium holders: signed-in
            // attendance and avoidance of holders found in none of the three exclusion tables,
            // plus the meeting-level min_holder_vote_shares_cnt for the network part. Cumulative
            // motions are weighted by the parent motion's select_person_num when bComputeRatioFlg
            // is true.
            this.m_Logger.Info("会议结果 取得中小股东有效表决股数 开始");

            // 返回值
            decimal rslValue;

            // 设置SQL查询语句
            DataSet rslDataSet;
            DataRow rslRow;
            decimal iEligiblePersonCnt;
            decimal attend_cnt;
            decimal netVoteSharesCnt;
            decimal avoidAttendCnt;

            // The cumulative branch keys the lookups by sFatherMotionId.
            if (iMotionType == (int)Constant.MotionType.Cumulative)
            {
                // @motion_id is the parent motion for select_person_num and avoidance.
                SQLiteParameter[] spa = new SQLiteParameter[] { 
                    new SQLiteParameter("@meeting_id", sMeetingId),
                    new SQLiteParameter("@motion_id", sFatherMotionId),
                };

                // 议案对应可选人数
                rslDataSet = VOCore.Services.DBService.Query(@"
                            SELECT mit.select_person_num
                              FROM motion_info_table mit  
                             WHERE mit.meeting_id = @meeting_id
                               AND mit.motion_id = @motion_id
                        ",
                        spa);

                // A missing parent row gives a zero multiplier.
                if (Utility.JudgeDs(rslDataSet))
                {
                    iEligiblePersonCnt = 0;
                }
                else
                {

                    rslRow = rslDataSet.Tables[0].Rows[0];
                    if (string.IsNullOrEmpty(rslRow["select_person_num"].ToString()))
                    {
                        iEligiblePersonCnt = 0;
                    }
                    else
                    {
                        iEligiblePersonCnt = Convert.ToDecimal(rslRow["select_person_num"].ToString());
                    }
                }

                // This attendance SUM has no IFNULL, so when no holder qualifies it returns NULL;
                // the IsNullOrEmpty check below then turns that into zero. Holders in any
                // exclusion table or with a conflict record whose if_live_net is 1 or 2 are left
                // out.
                rslDataSet = VOCore.Services.DBService.Query(@"
                            SELECT SUM(iht.attend_cnt) AS sum_attend_cnt
                              FROM implication_holder_table iht  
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
                             WHERE iht.meeting_id = @meeting_id
                               AND iht.sign = 1
                               AND nmht.create_user IS NULL
                               AND dit.create_user IS NULL
                               AND rbht.create_user IS NULL
                               AND lncmt.create_user IS NULL
                        ",
                        spa);

                // A flagged attendance result counts as zero.
                if (Utility.JudgeDs(rslDataSet))
                {
                    attend_cnt = 0;
                }
                else
                {

                    rslRow = rslDataSet.Tables[0].Rows[0];
                    if (string.IsNullOrEmpty(rslRow["sum_attend_cnt"].ToString()))
                    {
                        attend_cnt = 0;
                    }
                    else
                    {
                        attend_cnt = Convert.ToDecimal(rslRow["sum_attend_cnt"].ToString());
                    }
                }

                // 议案网络投票股数
                rslDataSet = VOCore.Services.DBService.Query(@"
                            SELECT IFNULL(nvit.min_holder_vote_shares_cnt,0) AS min_holder_vote_shares_cnt
                              FROM network_vote_info_table nvit  
                             WHERE nvit.meeting_id = @meeting_id
                        ",
                        spa);

                // The network part is the meeting-level min_holder_vote_shares_cnt, the same for
                // every motion of the meeting.
                if (Utility.JudgeDs(rslDataSet))
                {
                    netVoteSharesCnt = 0;
                }
                else
                {

                    rslRow = rslDataSet.Tables[0].Rows[0];
                    if (string.IsNullOrEmpty(rslRow["min_holder_vote_shares_cnt"].ToString()))
                    {
                        netVoteSharesCnt = 0;
                    }
                    else
                    {
                        netVoteSharesCnt = Convert.ToDecimal(rslRow["min_holder_vote_shares_cnt"].ToString());
                    }
                }

                // 取得回避出席股数
                rslDataSet = VOCore.Services.DBService.Query(@"
                            SELECT IFNULL(SUM(iht.attend_cnt),0) AS sum_avoid_attend_cnt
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
                        ",
                        spa);

                // The avoidance sum applies the same three exclusions as the attendance sum, but
                // not the conflict filter.
                if (Utility.JudgeDs(rslDataSet))
                {
                    avoidAttendCnt = 0;
                }
                else
                {

                    rslRow = rslDataSet.Tables[0].Rows[0];
                    if (string.IsNullOrEmpty(rslRow["sum_avoid_attend_cnt"].ToString()))
                    {
                        avoidAttendCnt = 0;
                    }
                    else
                    {
                        avoidAttendCnt = Convert.ToDecimal(rslRow["sum_avoid_attend_cnt"].ToString());
                    }
                }

                
                // Weighted when true.
                if (bComputeRatioFlg)
                {
                    // Example: small-holder attendance 4000, avoidance 400, network 1000,
                    // select_person_num 2: 3600 x 2 + 1000 x 2 = 9200.
                    rslValue = ((attend_cnt - avoidAttendCnt) * iEligiblePersonCnt) + (netVoteSharesCnt * iEligiblePersonCnt);
                }
                else
                {
                    // Same example unweighted: 4600.
                    rslValue = (attend_cnt - avoidAttendCnt) + netVoteSharesCnt;
                }         
            }
            else
            {
                // Non-cumulative branch: avoidance is keyed by sMotionId and no multiplier
                // applies.
                SQLiteParameter[] spa = new SQLiteParameter[] { 
                    new SQLiteParameter("@meeting_id", sMeetingId),
                    new SQLiteParameter("@motion_id", sMotionId),
                };

                // 议案出席总股数
                rslDataSet = VOCore.Services.DBService.Query(@"
                            SELECT IFNULL(SUM(iht.attend_cnt),0) AS sum_attend_cnt
                              FROM implication_holder_table iht  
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
                             WHERE iht.meeting_id = @meeting_id
                               AND iht.sign = 1
                               AND nmht.create_user IS NULL
                               AND dit.create_user IS NULL
                               AND rbht.create_user IS NULL
                               AND lncmt.create_user IS NULL
                        ",
                        spa);

                // Here the SUM is wrapped in IFNULL, so an empty match gives 0 directly.
                if (Utility.JudgeDs(rslDataSet))
                {
                    attend_cnt = 0;
                }
                else
                {

                    rslRow = rslDataSet.Tables[0].Rows[0];
                    if (string.IsNullOrEmpty(rslRow["sum_attend_cnt"].ToString()))
                    {
                        attend_cnt = 0;
                    }
                    else
                    {
                        attend_cnt = Convert.ToDecimal(rslRow["sum_attend_cnt"].ToString());
                    }
                }

                // 议案网络投票股数
                rslDataSet = VOCore.Services.DBService.Query(@"
                            SELECT IFNULL(nvit.min_holder_vote_shares_cnt,0) AS min_holder_vote_shares_cnt
                              FROM network_vote_info_table nvit  
                             WHERE nvit.meeting_id = @meeting_id
                        ",
                        spa);

                // A flagged network result counts as zero.
                if (Utility.JudgeDs(rslDataSet))
                {
                    netVoteSharesCnt = 0;
                }
                else
                {

                    rslRow = rslDataSet.Tables[0].Rows[0];
                    if (string.IsNullOrEmpty(rslRow["min_holder_vote_shares_cnt"].ToString()))
                    {
                        netVoteSharesCnt = 0;
                    }
                    else
                    {
                        netVoteSharesCnt = Convert.ToDecimal(rslRow["min_holder_vote_shares_cnt"].ToString());
                    }
                }

                // 取得回避出席股数
                rslDataSet = VOCore.Services.DBService.Query(@"
                            SELECT IFNULL(SUM(iht.attend_cnt),0) AS sum_avoid_attend_cnt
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
                        ",
                        spa);

                // A flagged avoidance result counts as zero.
                if (Utility.JudgeDs(rslDataSet))
                {
                    avoidAttendCnt = 0;
                }
                else
                {

                    rslRow = rslDataSet.Tables[0].Rows[0];
                    if (string.IsNullOrEmpty(rslRow["sum_avoid_attend_cnt"].ToString()))
                    {
                        avoidAttendCnt = 0;
                    }
                    else
                    {
                        avoidAttendCnt = Convert.ToDecimal(rslRow["sum_avoid_attend_cnt"].ToString());
                    }
                }
                // Example: attendance 4000, avoidance 400, network 1000 gives 4600.
                rslValue = (attend_cnt - avoidAttendCnt) + netVoteSharesCnt;
            }

            this.m_Logger.Info("会议结果 取得中小股东有效表决股数 结束");

            // 返回查询结果
            return rslValue.ToString();
        }

        /// <summary>
        /// 取得中小股东表决结果股数
        /// </summary>
        /// <param name="sMeetingId"></param>
        /// <param name="sMotionId"></param>
        /// <param name="iVoteStatus"></param>
        /// <param name="iMotionType"></param>
        /// <returns></returns>
        public string getVoteResultCntBySmallAndMediumShare(string sMeetingId, string sMotionId, int iVoteStatus, int iMotionType)
        {
            // Vote totals counted only for small and medium holders: live votes of holders found
            // in none of the three exclusion tables and with no conflict record whose if_live_net
            // is 1 or 2, plus the net_min_holder columns of motion_net_count_detail_table.
            // Cumulative motions ignore the vote status.
            this.m_Logger.Info("会议结果 取得中小股东表决结果股数 开始");

            // 返回值
            DataSet rslDataSet;
            DataRow rslRow;
            decimal didAccount;
            decimal netAccount;
            decimal rslValue;

            // Cumulative motions return before the end log message.
            if (iMotionType == (int)Constant.MotionType.Cumulative)
            {
                // 股东账户议案合并表决权数
                SQLiteParameter[] spa = new SQLiteParameter[] { 
                    new SQLiteParameter("@meeting_id", sMeetingId),
                    new SQLiteParameter("@motion_id", sMotionId),
                };

                // Vote rows are inner-joined to implication_holder_table on all four keys, so only
                // vote rows that have a holder row can count; the exclusion and conflict joins are
                // keyed off that holder row. No sign = 1 filter is applied here.
                rslDataSet = VOCore.Services.DBService.Query(@"
                            SELECT IFNULL(SUM(IFNULL(hvdt.sum_motion_holder_vote_cnt,0)),0) AS sum_motion_holder_vote_cnt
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
                        ",
                        spa);

                // A flagged live result gives zero.
                if (Utility.JudgeDs(rslDataSet))
                {
                    didAccount = 0;
                }
                else
                {

                    rslRow = rslDataSet.Tables[0].Rows[0];
                    if (string.IsNullOrEmpty(rslRow["sum_motion_holder_vote_cnt"].ToString()))
                    {
                        didAccount = 0;
                    }
                    else
                    {
                        didAccount = Convert.ToDecimal(rslRow["sum_motion_holder_vote_cnt"].ToString());
                    }
                }

                // 议案网络投票股数
                rslDataSet = VOCore.Services.DBService.Query(@"
                            SELECT IFNULL(mncdt.net_min_holder_agree_cnt,0) AS net_min_holder_agree_cnt
                              FROM motion_net_count_detail_table mncdt  
                             WHERE mncdt.meeting_id = @meeting_id 
                               AND mncdt.motion_id = @motion_id
                        ",
                        spa);

                // The network part uses net_min_holder_agree_cnt only, because cumulative motions
                // ignore the status.
                if (Utility.JudgeDs(rslDataSet))
                {
                    netAccount = 0;
                }
                else
                {

                    rslRow = rslDataSet.Tables[0].Rows[0];
                    if (string.IsNullOrEmpty(rslRow["net_min_holder_agree_cnt"].ToString()))
                    {
                        netAccount = 0;
                    }
                    else
                    {
                        netAccount = Convert.ToDecimal(rslRow["net_min_holder_agree_cnt"].ToString());
                    }
                }

                // Example: small-holder live combined votes 800 plus network 200 gives 1000.
                rslValue = didAccount + netAccount;

                // Returns without the end log message.
                return rslValue.ToString();
            }
            else
            {
                // 股东账户议案权数
                SQLiteParameter[] spa = new SQLiteParameter[] { 
                    new SQLiteParameter("@meeting_id", sMeetingId),
                    new SQLiteParameter("@motion_id", sMotionId)
                };

                // The three live small-holder totals come back together, with the same joins as
                // the cumulative statement.
                rslDataSet = VOCore.Services.DBService.Query(@"
                            SELECT IFNULL(SUM(IFNULL(hvdt.holder_account_agree_cnt,0)),0) AS holder_account_agree_cnt
                                  ,IFNULL(SUM(IFNULL(hvdt.holder_account_oppose_cnt,0)),0) AS holder_account_oppose_cnt       
                                  ,IFNULL(SUM(IFNULL(hvdt.holder_account_waiver_cnt,0)),0) AS holder_account_waiver_cnt  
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
                        ",
                        spa);

                // A flagged live result gives zero.
                if (Utility.JudgeDs(rslDataSet))
                {
                    didAccount = 0;
                }
                else
                {

                    rslRow = rslDataSet.Tables[0].Rows[0];
                    // YES reads agree, NO reads oppose, and any other status reads waiver.
                    if (iVoteStatus == (int)Constant.VOTE_STATUS.VOTE_STATUS_YES)
                    {
                        if (string.IsNullOrEmpty(rslRow["holder_account_agree_cnt"].ToString()))
                        {
                            didAccount = 0;
                        }
                        else
                        {
                            didAccount = Convert.ToDecimal(rslRow["holder_account_agree_cnt"].ToString());
                        }
                    }
                    else if (iVoteStatus == (int)Constant.VOTE_STATUS.VOTE_STATUS_NO)
                    {
                        if (string.IsNullOrEmpty(rslRow["holder_account_oppose_cnt"].ToString()))
                        {
                            didAccount = 0;
                        }
                        else
                        {
                            didAccount = Convert.ToDecimal(rslRow["holder_account_oppose_cnt"].ToString());
                        }
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(rslRow["holder_account_waiver_cnt"].ToString()))
                        {
                            didAccount = 0;
                        }
                        else
                        {
                            didAccount = Convert.ToDecimal(rslRow["holder_account_waiver_cnt"].ToString());
                        }
                    }
                }

                // 议案网络投票股数
                rslDataSet = VOCore.Services.DBService.Query(@"
                            SELECT IFNULL(mncdt.net_min_holder_agree_cnt,0) AS net_min_holder_agree_cnt
                                  ,IFNULL(mncdt.net_min_holder_oppose_cnt,0) AS net_min_holder_oppose_cnt
                                  ,IFNULL(mncdt.net_min_holder_waiver_cnt,0) AS net_min_holder_waiver_cnt
                              FROM motion_net_count_detail_table mncdt  
                             WHERE mncdt.meeting_id = @meeting_id 
                               AND mncdt.motion_id = @motion_id
                        ",
                        spa);

                // A flagged network result gives zero.
                if (Utility.JudgeDs(rslDataSet))
                {
                    netAccount = 0;
                }
                else
                {

                    rslRow = rslDataSet.Tables[0].Rows[0];
                    // The network status mapping mirrors the live one on the net_min_holder_*
                    // columns.
                    if (iVoteStatus == (int)Constant.VOTE_STATUS.VOTE_STATUS_YES)
                    {
                        if (string.IsNullOrEmpty(rslRow["net_min_holder_agree_cnt"].ToString()))
                        {
                            netAccount = 0;
                        }
                        else
                        {
                            netAccount = Convert.ToDecimal(rslRow["net_min_holder_agree_cnt"].ToString());
                        }
                    }
                    else if (iVoteStatus == (int)Constant.VOTE_STATUS.VOTE_STATUS_NO)
                    {
                        if (string.IsNullOrEmpty(rslRow["net_min_holder_oppose_cnt"].ToString()))
                        {
                            netAccount = 0;
                        }
                        else
                        {
                            netAccount = Convert.ToDecimal(rslRow["net_min_holder_oppose_cnt"].ToString());
                        }
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(rslRow["net_min_holder_waiver_cnt"].ToString()))
                        {
                            netAccount = 0;
                        }
                        else
                        {
                            netAccount = Convert.ToDecimal(rslRow["net_min_holder_waiver_cnt"].ToString());
                        }
                    }
                }

                // Example: status YES, live agree 500, network agree 150 gives 650.
                rslValue = didAccount + netAccount;

                string strRslValue = rslValue.ToString();

                this.m_Logger.Info("会议结果 取得中小股东表决结果股数 结束");

                return strRslValue;
            }        
        }

        /// <summary>
        /// 取得现场和网络的表决人数
        /// </summary>
        /// <param name="sMeetingId"></param>
        /// <returns></returns>
        public decimal getLiveAndNetPersonCnt(string sMeetingId, Constant.A_B_SHARES_TYPE abType)
        {
            // Number of voting persons: distinct signed-in live holders plus the network voter
            // count from network_vote_info_table, for A shares, B shares or both together.
            // Returned as a decimal.
            this.m_Logger.Info("会议结果 取得现场和网络的表决人数 开始");

            // 设置SQL查询语句
            string sSql = "";

            // The share type is bound as its integer value; only the per-type live statement
            // filters on it.
            SQLiteParameter[] spa = new SQLiteParameter[] { 
                 new SQLiteParameter("@meeting_id", sMeetingId),
                 new SQLiteParameter("@a_b_distinguish", (int)abType)
            };

            // For the combined type the distinct subquery ignores a_b_distinguish, so a holder
            // with both A and B rows counts as one person.
            if (abType == Constant.A_B_SHARES_TYPE.A_B_SHARES)
            {
                // Live holders are kept when their conflict record has if_live_net 0 or when they
                // have none. Because this LEFT JOIN does not filter if_live_net in its ON clause,
                // a holder with a record holding any other value drops out.
                sSql = @"
                            SELECT COUNT(*) AS livePersonCnt
                              FROM (
                                       SELECT DISTINCT iht.meeting_id
                                                      ,iht.holder_name
                                                      ,iht.certificate_id
                                         FROM implication_holder_table iht
                                        WHERE iht.meeting_id = @meeting_id
                                          AND iht.sign = 1
                                   ) sub_iht
                              LEFT JOIN live_net_conflict_manage_table lncmt  
                                ON sub_iht.meeting_id = lncmt.meeting_id    
                               AND sub_iht.holder_name = lncmt.holder_name   
                               AND sub_iht.certificate_id = lncmt.certificate_id
                             WHERE lncmt.if_live_net = 0 
                                OR lncmt.if_live_net IS NULL 
                        ";
            }
            else
            {
                // Per-type form: the subquery also filters on a_b_distinguish, so only holders of
                // that type are counted.
                sSql = @"
                            SELECT COUNT(*) AS livePersonCnt
                              FROM (
                                       SELECT DISTINCT iht.meeting_id
                                                      ,iht.holder_name
                                                      ,iht.certificate_id
                                         FROM implication_holder_table iht
                                        WHERE iht.meeting_id = @meeting_id
                                          AND iht.a_b_distinguish = @a_b_distinguish
                                          AND iht.sign = 1 
                                   ) sub_iht
                              LEFT JOIN live_net_conflict_manage_table lncmt  
                                ON sub_iht.meeting_id = lncmt.meeting_id    
                               AND sub_iht.holder_name = lncmt.holder_name   
                               AND sub_iht.certificate_id = lncmt.certificate_id
                             WHERE lncmt.if_live_net = 0 
                                OR lncmt.if_live_net IS NULL 
                        ";
            }

            // 执行查询
            DataSet rslDSLive = VOCore.Services.DBService.Query(sSql, spa);
            // No JudgeDs check is needed for this count: COUNT(*) with no GROUP BY always returns
            // exactly one row.
            DataRow rslRowLive = rslDSLive.Tables[0].Rows[0];
            decimal livePersonCnt = Convert.ToDecimal(rslRowLive["livePersonCnt"].ToString());

            // The three network head counts are selected together and the share type picks one.
            sSql = @"
                         SELECT IFNULL(nvit.a_network_vote_holder_cnt,0) AS a_network_vote_holder_cnt
                               ,IFNULL(nvit.b_network_vote_holder_cnt,0) AS b_network_vote_holder_cnt       
                               ,IFNULL(nvit.network_vote_holder_cnt,0) AS network_vote_holder_cnt
                           FROM network_vote_info_table nvit  
                          WHERE nvit.meeting_id = @meeting_id
                    ";

            // The same parameter array is passed again.
            DataSet rslDS = VOCore.Services.DBService.Query(sSql, spa);

            decimal networkPersonCnt;

            // A flagged network result counts as zero persons.
            if (Utility.JudgeDs(rslDS))
            {
                networkPersonCnt = 0;
            }
            else
            {
                DataRow rslRow = rslDS.Tables[0].Rows[0];
                // A_SHARES, B_SHARES and A_B_SHARES each read their own column.
                if (abType == Constant.A_B_SHARES_TYPE.A_SHARES)
                {
                    if (string.IsNullOrEmpty(rslRow["a_network_vote_holder_cnt"].ToString()))
                    {
                        networkPersonCnt = 0;
                    }
                    else
                    {
                        networkPersonCnt = Convert.ToDecimal(rslRow["a_network_vote_holder_cnt"].ToString());
                    }
                }
                else if (abType == Constant.A_B_SHARES_TYPE.B_SHARES)
                {
                    if (string.IsNullOrEmpty(rslRow["b_network_vote_holder_cnt"].ToString()))
                    {
                        networkPersonCnt = 0;
                    }
                    else
                    {
                        networkPersonCnt = Convert.ToDecimal(rslRow["b_network_vote_holder_cnt"].ToString());
                    }
                }
                else if (abType == Constant.A_B_SHARES_TYPE.A_B_SHARES)
                {
                    if (string.IsNullOrEmpty(rslRow["network_vote_holder_cnt"].ToString()))
                    {
                        networkPersonCnt = 0;
                    }
                    else
                    {
                        networkPersonCnt = Convert.ToDecimal(rslRow["network_vote_holder_cnt"].ToString());
                    }
                }
                else
                {
                    // Any other abType contributes no network persons.
                    networkPersonCnt = 0;
                }
            }

            // Example: 120 live persons plus 80 network persons gives 200.
            decimal rslValue = livePersonCnt + networkPersonCnt;

            this.m_Logger.Info("会议结果 取得现场和网络的表决人数 结束");

            // 返回查询结果
            return rslValue;
        }

        /// <summary>
        /// 取得现场和网络的表决股数
        /// </summary>
        /// <param name="sMeetingId"></param>
        /// <returns></returns>
        public decimal getLiveAndNetHoldingCnt(string sMeetingId, Constant.A_B_SHARES_TYPE abType)
        {
            // Voting shares of live and network holders: attend_cnt summed over signed-in holders
            // whose conflict record has if_live_net 0 or who have none, plus the network share
            // column for the requested type.
            this.m_Logger.Info("会议结果 取得现场和网络的表决股数 开始");

            // 设置SQL查询语句
            string sSql = "";

            SQLiteParameter[] spa = new SQLiteParameter[] { 
                 new SQLiteParameter("@meeting_id", sMeetingId),
                 new SQLiteParameter("@a_b_distinguish", (int)abType)
            };

            // The combined type sums both share types; the other types add the a_b_distinguish
            // filter.
            if (abType == Constant.A_B_SHARES_TYPE.A_B_SHARES)
            {
                // The rows are summed without DISTINCT, so each signed-in holder row adds its own
                // attend_cnt.
                sSql = @"
                            SELECT IFNULL(SUM(IFNULL(iht.attend_cnt,0)),0) AS sum_attend_cnt
                              FROM implication_holder_table iht
                              LEFT JOIN live_net_conflict_manage_table lncmt  
                                ON iht.meeting_id = lncmt.meeting_id    
                               AND iht.holder_name = lncmt.holder_name   
                               AND iht.certificate_id = lncmt.certificate_id    
                             WHERE iht.meeting_id = @meeting_id
                               AND iht.sign = 1
                               AND (lncmt.if_live_net = 0 
                                    OR lncmt.if_live_net IS NULL)
                        ";
            }
            else
            {
                // Per-type form of the same sum.
                sSql = @"
                            SELECT IFNULL(SUM(IFNULL(iht.attend_cnt,0)),0) AS sum_attend_cnt
                              FROM implication_holder_table iht
                              LEFT JOIN live_net_conflict_manage_table lncmt  
                                ON iht.meeting_id = lncmt.meeting_id    
                               AND iht.holder_name = lncmt.holder_name   
                               AND iht.certificate_id = lncmt.certificate_id   
                             WHERE iht.meeting_id = @meeting_id
                               AND iht.a_b_distinguish = @a_b_distinguish
                               AND iht.sign = 1 
                               AND (lncmt.if_live_net = 0 
                                    OR lncmt.if_live_net IS NULL)
                        ";
            }

            // 执行查询
            DataSet rslDSLive = VOCore.Services.DBService.Query(sSql, spa);
            // SUM wrapped in IFNULL always yields one non-null row, so Rows[0] and the conversion
            // succeed when nothing matches.
            DataRow rslRowLive = rslDSLive.Tables[0].Rows[0];
            // Despite its name, livePersonCnt holds a share sum here, not a head count.
            decimal livePersonCnt = Convert.ToDecimal(rslRowLive["sum_attend_cnt"].ToString());

            // 设置SQL查询语句
            sSql = @"
                         SELECT IFNULL(nvit.a_network_vote_shares_cnt,0) AS a_network_vote_shares_cnt
                               ,IFNULL(nvit.b_network_vote_shares_cnt,0) AS b_network_vote_shares_cnt       
                               ,IFNULL(nvit.network_vote_shares_cnt,0) AS network_vote_shares_cnt
                           FROM network_vote_info_table nvit  
                          WHERE nvit.meeting_id = @meeting_id
                    ";

            // The network share columns are read from the meeting-level row.
            DataSet rslDS = VOCore.Services.DBService.Query(sSql, spa);

            decimal networkPersonCnt;

            // A flagged result counts as zero network shares.
            if (Utility.JudgeDs(rslDS))
            {
                networkPersonCnt = 0;
            }
            else
            {
                DataRow rslRow = rslDS.Tables[0].Rows[0];
                // Each of the three handled share types reads its own column.
                if (abType == Constant.A_B_SHARES_TYPE.A_SHARES)
                {
                    if (string.IsNullOrEmpty(rslRow["a_network_vote_shares_cnt"].ToString()))
                    {
                        networkPersonCnt = 0;
                    }
                    else
                    {
                        networkPersonCnt = Convert.ToDecimal(rslRow["a_network_vote_shares_cnt"].ToString());
                    }
                }
                else if (abType == Constant.A_B_SHARES_TYPE.B_SHARES)
                {
                    if (string.IsNullOrEmpty(rslRow["b_network_vote_shares_cnt"].ToString()))
                    {
                        networkPersonCnt = 0;
                    }
                    else
                    {
                        networkPersonCnt = Convert.ToDecimal(rslRow["b_network_vote_shares_cnt"].ToString());
                    }
                }
                else if (abType == Constant.A_B_SHARES_TYPE.A_B_SHARES)
                {
                    if (string.IsNullOrEmpty(rslRow["network_vote_shares_cnt"].ToString()))
                    {
                        networkPersonCnt = 0;
                    }
                    else
                    {
                        networkPersonCnt = Convert.ToDecimal(rslRow["network_vote_shares_cnt"].ToString());
                    }
                }
                else
                {
                    // Any other abType contributes no network shares.
                    networkPersonCnt = 0;
                }
            }

            // Example: 600000 live shares plus 250000 network shares gives 850000.
            decimal rslValue = livePersonCnt + networkPersonCnt;

            this.m_Logger.Info("会议结果 取得现场和网络的表决股数 结束");

            // 返回查询结果
            return rslValue;
        }

        /// <summary>
        /// 取得总股本
        /// </summary>
        /// <param name="sMeetingId"></param>
        /// <returns></returns>
        public decimal getTotalCnt(string sMeetingId, Constant.A_B_SHARES_TYPE abType)
        {
            // Returns the total share capital from holding_total_info_table: A, B or both, chosen
            // by abType; any other value returns the initial 0.
            this.m_Logger.Info("会议结果 取得总股本 开始");

            // 返回值 
            decimal rslValue = 0;

            // 设置SQL查询语句
            string sSql;

            // 取总股本信息
            sSql = @"
                        SELECT IFNULL(htit.a_total_cnt,0) AS a_total_cnt
                              ,IFNULL(htit.b_total_cnt,0) AS b_total_cnt
                          FROM holding_total_info_table htit  
                         WHERE htit.meeting_id = @meeting_id
                    ";

            // Only the meeting id is needed here.
            SQLiteParameter[] spa = new SQLiteParameter[] { 
                 new SQLiteParameter("@meeting_id", sMeetingId)
            };

            // There is no JudgeDs check: a meeting without a holding_total_info_table row makes
            // Rows[0] throw, and if several rows match only the first is used.
            DataRow rslRow = VOCore.Services.DBService.Query(sSql, spa).Tables[0].Rows[0];
            // The IFNULL in the statement turns NULL totals into 0, so these conversions receive
            // numeric text.
            decimal aTotalCnt = Convert.ToDecimal(rslRow["a_total_cnt"].ToString());
            decimal bTotalCnt = Convert.ToDecimal(rslRow["b_total_cnt"].ToString());

            // The combined type adds both totals.
            if (abType == Constant.A_B_SHARES_TYPE.A_B_SHARES)
            {
                // Example: A total 800000000 plus B total 200000000 gives 1000000000.
                rslValue = aTotalCnt + bTotalCnt;
            }
            else if(abType == Constant.A_B_SHARES_TYPE.A_SHARES)
            {
                rslValue = aTotalCnt;
            }
            else if(abType == Constant.A_B_SHARES_TYPE.B_SHARES)
            {
                rslValue = bTotalCnt;
            }

            this.m_Logger.Info("会议结果 取得总股本 结束");

            // 返回查询结果
            return rslValue;
        }

        /// <summary>
        /// 取得现场的表决人数
        /// </summary>
        /// <param name="sMeetingId"></param>
        /// <returns></returns>
        public decimal getLivePersonCnt(string sMeetingId, Constant.A_B_SHARES_TYPE abType)
        {
            // Live head count only, using the same two statements as the live part of
            // getLiveAndNetPersonCnt.
            this.m_Logger.Info("会议结果 取得现场的表决人数 开始");

            // 设置SQL查询语句
            string sSql = "";

            // The share type is bound as an integer for the per-type statement.
            SQLiteParameter[] spa = new SQLiteParameter[] { 
                 new SQLiteParameter("@meeting_id", sMeetingId),
                 new SQLiteParameter("@a_b_distinguish", (int)abType)
            };

            // For the combined type holders are deduplicated across A and B.
            if (abType == Constant.A_B_SHARES_TYPE.A_B_SHARES)
            {
                // Keeps holders whose conflict record has if_live_net 0 or who have none.
                sSql = @"
                            SELECT COUNT(*) AS livePersonCnt
                              FROM (
                                       SELECT DISTINCT iht.meeting_id
                                                      ,iht.holder_name
                                                      ,iht.certificate_id
                                         FROM implication_holder_table iht
                                        WHERE iht.meeting_id = @meeting_id
                                          AND iht.sign = 1
                                   ) sub_iht
                              LEFT JOIN live_net_conflict_manage_table lncmt  
                                ON sub_iht.meeting_id = lncmt.meeting_id    
                               AND sub_iht.holder_name = lncmt.holder_name   
                               AND sub_iht.certificate_id = lncmt.certificate_id
                             WHERE lncmt.if_live_net = 0 
                                OR lncmt.if_live_net IS NULL 
                        ";
            }
            else
            {
                // The per-type form filters on a_b_distinguish.
                sSql = @"
                            SELECT COUNT(*) AS livePersonCnt
                              FROM (
                                       SELECT DISTINCT iht.meeting_id
                                                      ,iht.holder_name
                                                      ,iht.certificate_id
                                         FROM implication_holder_table iht
                                        WHERE iht.meeting_id = @meeting_id
                                          AND iht.a_b_distinguish = @a_b_distinguish
                                          AND iht.sign = 1
                                   ) sub_iht
                              LEFT JOIN live_net_conflict_manage_table lncmt  
                                ON sub_iht.meeting_id = lncmt.meeting_id    
                               AND sub_iht.holder_name = lncmt.holder_name   
                               AND sub_iht.certificate_id = lncmt.certificate_id
                             WHERE lncmt.if_live_net = 0 
                                OR lncmt.if_live_net IS NULL 
                        ";
            }

            // 执行查询
            DataSet rslDS = VOCore.Services.DBService.Query(sSql, spa);
            // COUNT(*) always yields one row, so no JudgeDs check is made.
            DataRow rslRow = rslDS.Tables[0].Rows[0];
            // The count text is converted to decimal to match the other result methods.
            decimal livePersonCnt = Convert.ToDecimal(rslRow["livePersonCnt"].ToString());

            this.m_Logger.Info("会议结果 取得现场和网络的表决人数 结束");

            // 返回查询结果
            return livePersonCnt;
        }

        /// <summary>
        /// 取得现场的表决股数
        /// </summary>
        /// <param name="sMeetingId"></param>
        /// <returns></returns>
        public decimal getLiveHoldingCnt(string sMeetingId, Constant.A_B_SHARES_TYPE abType)
        {
            // Live share count only: attend_cnt of signed-in holders whose conflict record has
            // if_live_net 0 or who have none, for one type or both.
            this.m_Logger.Info("会议结果 取得现场的表决股数 开始");

            // 设置SQL查询语句
            string sSql = "";

            SQLiteParameter[] spa = new SQLiteParameter[] { 
                 new SQLiteParameter("@meeting_id", sMeetingId),
                 new SQLiteParameter("@a_b_distinguish", (int)abType)
            };

            // The combined type skips the a_b_distinguish filter.
            if (abType == Constant.A_B_SHARES_TYPE.A_B_SHARES)
            {
                // Same summing rule as the live part of getLiveAndNetHoldingCnt.
                sSql = @"
                            SELECT IFNULL(SUM(IFNULL(iht.attend_cnt,0)),0) AS sum_attend_cnt
                              FROM implication_holder_table iht
                              LEFT JOIN live_net_conflict_manage_table lncmt  
                                ON iht.meeting_id = lncmt.meeting_id    
                               AND iht.holder_name = lncmt.holder_name   
                               AND iht.certificate_id = lncmt.certificate_id   
                             WHERE iht.meeting_id = @meeting_id
                               AND iht.sign = 1
                               AND (lncmt.if_live_net = 0 
                                    OR lncmt.if_live_net IS NULL)
                        ";
            }
            else
            {
                // Per-type form.
                sSql = @"
                            SELECT IFNULL(SUM(IFNULL(iht.attend_cnt,0)),0) AS sum_attend_cnt
                              FROM implication_holder_table iht
                              LEFT JOIN live_net_conflict_manage_table lncmt  
                                ON iht.meeting_id = lncmt.meeting_id    
                               AND iht.holder_name = lncmt.holder_name   
                               AND iht.certificate_id = lncmt.certificate_id    
                             WHERE iht.meeting_id = @meeting_id
                               AND iht.a_b_distinguish = @a_b_distinguish
                               AND iht.sign = 1
                               AND (lncmt.if_live_net = 0 
                                    OR lncmt.if_live_net IS NULL)
                        ";
            }

            // 执行查询
            DataSet rslDS = VOCore.Services.DBService.Query(sSql, spa);
            // SUM with IFNULL guarantees one non-null row.
            DataRow rslRow = rslDS.Tables[0].Rows[0];
            // The name livePersonCnt holds shares here.
            decimal livePersonCnt = Convert.ToDecimal(rslRow["sum_attend_cnt"].ToString());

            this.m_Logger.Info("会议结果 取得现场的表决股数 结束");

            // 返回查询结果
            return livePersonCnt;
        }

        /// <summary>
        /// 取得网络的表决人数
        /// </summary>
        /// <param name="sMeetingId"></param>
        /// <returns></returns>
        public decimal getNetPersonCnt(string sMeetingId, Constant.A_B_SHARES_TYPE abType)
        {
            // Network head count only, read from the per-type column of network_vote_info_table;
            // zero when JudgeDs flags the result, when the column is empty, or for an abType
            // outside the three handled.
            this.m_Logger.Info("会议结果 取得网络的表决人数 开始");

            // 设置SQL查询语句
            string sSql = "";

            // The three network head-count columns come back in one row.
            sSql = @"
                         SELECT IFNULL(nvit.a_network_vote_holder_cnt,0) AS a_network_vote_holder_cnt
                               ,IFNULL(nvit.b_network_vote_holder_cnt,0) AS b_network_vote_holder_cnt       
                               ,IFNULL(nvit.network_vote_holder_cnt,0) AS network_vote_holder_cnt
                           FROM network_vote_info_table nvit  
                          WHERE nvit.meeting_id = @meeting_id
                    ";

            SQLiteParameter[] spa = new SQLiteParameter[] { 
                 new SQLiteParameter("@meeting_id", sMeetingId),
                 new SQLiteParameter("@a_b_distinguish", (int)abType)
            };

            // Runs the meeting-level statement.
            DataSet rslDS = VOCore.Services.DBService.Query(sSql, spa);

            decimal networkPersonCnt;

            // A flagged result gives zero persons.
            if (Utility.JudgeDs(rslDS))
            {
                networkPersonCnt = 0;
            }
            else
            {
                DataRow rslRow = rslDS.Tables[0].Rows[0];
                // Each handled type reads its own column.
                if (abType == Constant.A_B_SHARES_TYPE.A_SHARES)
                {
                    if (string.IsNullOrEmpty(rslRow["a_network_vote_holder_cnt"].ToString()))
                    {
                        networkPersonCnt = 0;
                    }
                    else
                    {
                        networkPersonCnt = Convert.ToDecimal(rslRow["a_network_vote_holder_cnt"].ToString());
                    }
                }
                else if (abType == Constant.A_B_SHARES_TYPE.B_SHARES)
                {
                    if (string.IsNullOrEmpty(rslRow["b_network_vote_holder_cnt"].ToString()))
                    {
                        networkPersonCnt = 0;
                    }
                    else
                    {
                        networkPersonCnt = Convert.ToDecimal(rslRow["b_network_vote_holder_cnt"].ToString());
                    }
                }
                else if (abType == Constant.A_B_SHARES_TYPE.A_B_SHARES)
                {
                    if (string.IsNullOrEmpty(rslRow["network_vote_holder_cnt"].ToString()))
                    {
                        networkPersonCnt = 0;
                    }
                    else
                    {
                        networkPersonCnt = Convert.ToDecimal(rslRow["network_vote_holder_cnt"].ToString());
                    }
                }
                else
                {
                    // Unhandled types give zero.
                    networkPersonCnt = 0;
                }
            }

            this.m_Logger.Info("会议结果 取得现场和网络的表决人数 结束");

            // 返回查询结果
            return networkPersonCnt;
        }

        /// <summary>
        /// 取得网络的表决股数
        /// </summary>
        /// <param name="sMeetingId"></param>
        /// <returns></returns>
        public decimal getNetHoldingCnt(string sMeetingId, Constant.A_B_SHARES_TYPE abType)
        {
            // Network share count only, chosen by abType from network_vote_info_table, with the
            // same fallbacks as getNetPersonCnt.
            this.m_Logger.Info("会议结果 取得网络的表决股数 开始");

            // 设置SQL查询语句
            string sSql = "";

            // The three network share columns come back in one row.
            sSql = @"
                         SELECT IFNULL(nvit.a_network_vote_shares_cnt,0) AS a_network_vote_shares_cnt
                               ,IFNULL(nvit.b_network_vote_shares_cnt,0) AS b_network_vote_shares_cnt       
                               ,IFNULL(nvit.network_vote_shares_cnt,0) AS network_vote_shares_cnt
                           FROM network_vote_info_table nvit  
                          WHERE nvit.meeting_id = @meeting_id
                    ";

            SQLiteParameter[] spa = new SQLiteParameter[] { 
                 new SQLiteParameter("@meeting_id", sMeetingId),
                 new SQLiteParameter("@a_b_distinguish", (int)abType)
            };

            // Runs the meeting-level statement.
            DataSet rslDS = VOCore.Services.DBService.Query(sSql, spa);

            decimal networkPersonCnt;

            if (Utility.JudgeDs(rslDS))
            {
                networkPersonCnt = 0;
            }
            else
            {
                DataRow rslRow = rslDS.Tables[0].Rows[0];
                // Each handled type reads its own column; the name networkPersonCnt holds shares
                // here.
                if (abType == Constant.A_B_SHARES_TYPE.A_SHARES)
                {
                    if (string.IsNullOrEmpty(rslRow["a_network_vote_shares_cnt"].ToString()))
                    {
                        networkPersonCnt = 0;
                    }
                    else
                    {
                        networkPersonCnt = Convert.ToDecimal(rslRow["a_network_vote_shares_cnt"].ToString());
                    }
                }
                else if (abType == Constant.A_B_SHARES_TYPE.B_SHARES)
                {
                    if (string.IsNullOrEmpty(rslRow["b_network_vote_shares_cnt"].ToString()))
                    {
                        networkPersonCnt = 0;
                    }
                    else
                    {
                        networkPersonCnt = Convert.ToDecimal(rslRow["b_network_vote_shares_cnt"].ToString());
                    }
                }
                else if (abType == Constant.A_B_SHARES_TYPE.A_B_SHARES)
                {
                    if (string.IsNullOrEmpty(rslRow["network_vote_shares_cnt"].ToString()))
                    {
                        networkPersonCnt = 0;
                    }
                    else
                    {
                        networkPersonCnt = Convert.ToDecimal(rslRow["network_vote_shares_cnt"].ToString());
                    }
                }
                else
                {
                    // Unhandled types give zero shares.
                    networkPersonCnt = 0;
                }
            }

            this.m_Logger.Info("会议结果 取得网络的表决股数 结束");

            // 返回查询结果
            return networkPersonCnt;
        }

        /// <summary>
        /// 取得中小股东总人数(不包含一致行动人和董监高)
        /// </summary>
        /// <param name="sMeetingId"></param>
        /// <param name="abType"></param>
        /// <param name="voteKbn"></param>
        /// <returns></returns>
        public decimal getMinHolderOrMandataryPersonCntNoContainCooperatorAndDirectors(string sMeetingId, Constant.A_B_SHARES_TYPE abType, Constant.VOTE_HOLDER_KBN voteKbn)
        {
            // Counts small and medium holders, leaving out anyone matched in non_min_holder_table,
            // directors_info_table or roster_big_holder_table, for live, network or both by
            // voteKbn. Live heads come from implication_holder_table grouped by name and
            // certificate; network heads are the stored min_holder_*_holder_cnt columns of
            // network_vote_info_table. An unhandled voteKbn returns the initial 0.
            this.m_Logger.Info("会议结果 取得中小股东总人数(不包含一致行动人和董监高) 开始");

            // 返回值
            decimal rslValue = 0;

            // 设置SQL查询语句
            string sSql = "";
            string sSqlLiveAll = "";
            string sSqlLiveAOrB = "";
            string sSqlNet = "";
            DataSet rslDS;
            DataRow rslRow;
            decimal netPersonCnt;

            // The meeting id and the share type as an integer are bound for all statements.
            SQLiteParameter[] spa = new SQLiteParameter[] { 
                 new SQLiteParameter("@meeting_id", sMeetingId),
                 new SQLiteParameter("@a_b_distinguish", (int)abType)
            };

            // Grouping by holder_name and certificate_id makes a holder with both A and B rows
            // count once; the outer COUNT(*) counts those groups. The exclusion joins and the
            // conflict exclusion (if_live_net 1 or 2) drop holders before grouping.
            sSqlLiveAll = @"
                               SELECT COUNT(*) AS min_holder_cnt
                               FROM (  
                                       SELECT iht.holder_name
                                             ,iht.certificate_id
                                         FROM implication_holder_table iht  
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
                                        WHERE iht.meeting_id = @meeting_id
                                          AND iht.sign = 1   
                                          AND nmht.create_user IS NULL
                                          AND dit.create_user IS NULL
                                          AND rbht.create_user IS NULL
                                          AND lncmt.create_user IS NULL
                                        GROUP BY iht.holder_name 
                                                ,iht.certificate_id) T
                            ";

            // The per-type form adds a filter on a_b_distinguish before grouping.
            sSqlLiveAOrB = @"
                               SELECT COUNT(*) AS min_holder_cnt
                                 FROM (
                                       SELECT iht.holder_name
                                             ,iht.certificate_id
                                         FROM implication_holder_table iht  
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
                                        WHERE iht.meeting_id = @meeting_id 
                                          AND iht.a_b_distinguish = @a_b_distinguish
                                          AND iht.sign = 1   
                                          AND nmht.create_user IS NULL
                                          AND dit.create_user IS NULL
                                          AND rbht.create_user IS NULL
                                          AND lncmt.create_user IS NULL
                                        GROUP BY iht.holder_name
                                                ,iht.certificate_id) T
                            ";

            // The network side reads stored per-type small-holder head counts rather than counting
            // voter rows.
            sSqlNet = @"
                            SELECT IFNULL(nvit.a_min_holder_vote_holder_cnt,0) AS a_min_holder_vote_holder_cnt 
                                  ,IFNULL(nvit.b_min_holder_vote_holder_cnt,0) AS b_min_holder_vote_holder_cnt
                                  ,IFNULL(nvit.min_holder_vote_holder_cnt,0) AS min_holder_vote_holder_cnt
                              FROM network_vote_info_table nvit  
                             WHERE nvit.meeting_id = @meeting_id
                       ";

            // VOTE_ALL adds the live and network counts.
            if (voteKbn == Constant.VOTE_HOLDER_KBN.VOTE_ALL)
            {
                // Picks the combined or per-type live statement.
                if (abType == Constant.A_B_SHARES_TYPE.A_B_SHARES)
                {
                    sSql = sSqlLiveAll;
                }
                else
                {
                    sSql = sSqlLiveAOrB;
                }

                // 现场人数
                rslDS = VOCore.Services.DBService.Query(sSql, spa);
                // COUNT(*) over the grouped subquery always returns one row, even when no group
                // exists.
                rslRow = rslDS.Tables[0].Rows[0];
                // With no qualifying holder the count is 0.
                decimal livePersonCnt = Convert.ToDecimal(rslRow["min_holder_cnt"].ToString());

                // 网络人数
                sSql = sSqlNet;
                // The network statement runs with the same parameters.
                rslDS = VOCore.Services.DBService.Query(sSql, spa);

                // A flagged network result counts as zero persons.
                if (Utility.JudgeDs(rslDS))
                {
                    netPersonCnt = 0;
                }
                else
                {
                    rslRow = rslDS.Tables[0].Rows[0];
                    // The share type picks the a_, b_ or combined column.
                    if (abType == Constant.A_B_SHARES_TYPE.A_SHARES)
                    {
                        if (string.IsNullOrEmpty(rslRow["a_min_holder_vote_holder_cnt"].ToString()))
                        {
                            netPersonCnt = 0;
                        }
                        else
                        {
                            netPersonCnt = Convert.ToDecimal(rslRow["a_min_holder_vote_holder_cnt"].ToString());
                        }
                    }
                    else if (abType == Constant.A_B_SHARES_TYPE.B_SHARES)
                    {
                        if (string.IsNullOrEmpty(rslRow["b_min_holder_vote_holder_cnt"].ToString()))
                        {
                            netPersonCnt = 0;
                        }
                        else
                        {
                            netPersonCnt = Convert.ToDecimal(rslRow["b_min_holder_vote_holder_cnt"].ToString());
                        }
                    }
                    else if (abType == Constant.A_B_SHARES_TYPE.A_B_SHARES)
                    {
                        if (string.IsNullOrEmpty(rslRow["min_holder_vote_holder_cnt"].ToString()))
                        {
                            netPersonCnt = 0;
                        }
                        else
                        {
                            netPersonCnt = Convert.ToDecimal(rslRow["min_holder_vote_holder_cnt"].ToString());
                        }
                    }
                    else
                    {
                        netPersonCnt = 0;
                    }
                }

                // Example: 45 live small holders plus 130 network small holders gives 175.
                rslValue = livePersonCnt + netPersonCnt;
            }
            else if (voteKbn == Constant.VOTE_HOLDER_KBN.VOTE_LIVE)
            {
                // VOTE_LIVE returns the live count alone.
                if (abType == Constant.A_B_SHARES_TYPE.A_B_SHARES)
                {
                    sSql = sSqlLiveAll;
                }
                else
                {
                    sSql = sSqlLiveAOrB;
                }

                // One row is guaranteed by COUNT(*).
                rslDS = VOCore.Services.DBService.Query(sSql, spa);
                rslRow = rslDS.Tables[0].Rows[0];
                rslValue = Convert.ToDecimal(rslRow["min_holder_cnt"].ToString());
            }
            else if (voteKbn == Constant.VOTE_HOLDER_KBN.VOTE_NET)
            {
                // VOTE_NET returns the stored network count alone.
                sSql = sSqlNet;
                rslDS = VOCore.Services.DBService.Query(sSql, spa);

                if (Utility.JudgeDs(rslDS))
                {
                    netPersonCnt = 0;
                }
                else
                {
                    rslRow = rslDS.Tables[0].Rows[0];
                    if (abType == Constant.A_B_SHARES_TYPE.A_SHARES)
                    {
                        if (string.IsNullOrEmpty(rslRow["a_min_holder_vote_holder_cnt"].ToString()))
                        {
                            netPersonCnt = 0;
                        }
                        else
                        {
                            netPersonCnt = Convert.ToDecimal(rslRow["a_min_holder_vote_holder_cnt"].ToString());
                        }
                    }
                    else if (abType == Constant.A_B_SHARES_TYPE.B_SHARES)
                    {
                        if (string.IsNullOrEmpty(rslRow["b_min_holder_vote_holder_cnt"].ToString()))
                        {
                            netPersonCnt = 0;
                        }
                        else
                        {
                            netPersonCnt = Convert.ToDecimal(rslRow["b_min_holder_vote_holder_cnt"].ToString());
                        }
                    }
                    else if (abType == Constant.A_B_SHARES_TYPE.A_B_SHARES)
                    {
                        if (string.IsNullOrEmpty(rslRow["min_holder_vote_holder_cnt"].ToString()))
                        {
                            netPersonCnt = 0;
                        }
                        else
                        {
                            netPersonCnt = Convert.ToDecimal(rslRow["min_holder_vote_holder_cnt"].ToString());
                        }
                    }
                    else
                    {
                        netPersonCnt = 0;
                    }
                }

                // The network count becomes the result.
                rslValue = netPersonCnt;
            }

            this.m_Logger.Info("会议结果 取得中小股东总人数(不包含一致行动人和董监高) 结束");

            // 返回查询结果
            return rslValue;
        }

        /// <summary>
        /// 取得中小股东总股数(不包含一致行动人和董监高)
        /// </summary>
        /// <param name="sMeetingId"></param>
        /// <param name="abType"></param>
        /// <param name="voteKbn"></param>
        /// <returns></returns>
        public decimal getMinHolderOrMandataryHoldingCntNoContainCooperatorAndDirectors(string sMeetingId, Constant.A_B_SHARES_TYPE abType, Constant.VOTE_HOLDER_KBN voteKbn)
        {
            // Share total of small and medium holders, leaving out anyone matched in
            // non_min_holder_table, directors_info_table or roster_big_holder_table, for live,
            // network or both by voteKbn. Live shares are summed from implication_holder_table;
            // network shares are the stored min_holder_*_vote_shares_cnt columns. An unhandled
            // voteKbn returns 0.
            this.m_Logger.Info("会议结果 取得中小股东总股数(不包含一致行动人和董监高) 开始");

            // 返回值
            decimal rslValue = 0;

            // 设置SQL查询语句
            string sSql = "";
            string sSqlLiveAll = "";
            string sSqlLiveAOrB = "";
            string sSqlNet = "";
            DataSet rslDS;
            DataRow rslRow;
            decimal netHoldingCnt;

            // Both parameters are bound for every statement.
            SQLiteParameter[] spa = new SQLiteParameter[] { 
                 new SQLiteParameter("@meeting_id", sMeetingId),
                 new SQLiteParameter("@a_b_distinguish", (int)abType)
            };

            // Sums attend_cnt row by row with no grouping, so a holder's A and B rows both add
            // their shares; the conflict exclusion drops holders flagged if_live_net 1 or 2.
            sSqlLiveAll = @"
                            SELECT IFNULL(SUM(IFNULL(iht.attend_cnt,0)),0) AS min_holding_cnt
                              FROM implication_holder_table iht  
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
                             WHERE iht.meeting_id = @meeting_id
                               AND iht.sign = 1   
                               AND nmht.create_user IS NULL
                               AND dit.create_user IS NULL
                               AND rbht.create_user IS NULL
                               AND lncmt.create_user IS NULL
                          ";

            // Per-type form filtering on a_b_distinguish.
            sSqlLiveAOrB = @"
                                SELECT IFNULL(SUM(IFNULL(iht.attend_cnt,0)),0) AS min_holding_cnt
                                  FROM implication_holder_table iht  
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
                                 WHERE iht.meeting_id = @meeting_id 
                                   AND iht.a_b_distinguish = @a_b_distinguish
                                   AND iht.sign = 1   
                                   AND nmht.create_user IS NULL
                                   AND dit.create_user IS NULL
                                   AND rbht.create_user IS NULL
                                   AND lncmt.create_user IS NULL
                            ";

            // Stored per-type small-holder network share totals.
            sSqlNet = @"
                            SELECT IFNULL(nvit.a_min_holder_vote_shares_cnt,0) AS a_min_holder_vote_shares_cnt 
                                  ,IFNULL(nvit.b_min_holder_vote_shares_cnt,0) AS b_min_holder_vote_shares_cnt
                                  ,IFNULL(nvit.min_holder_vote_shares_cnt,0) AS min_holder_vote_shares_cnt
                              FROM network_vote_info_table nvit  
                             WHERE nvit.meeting_id = @meeting_id
                       ";

            // VOTE_ALL adds live and network shares.
            if (voteKbn == Constant.VOTE_HOLDER_KBN.VOTE_ALL)
            {
                if (abType == Constant.A_B_SHARES_TYPE.A_B_SHARES)
                {
                    sSql = sSqlLiveAll;
                }
                else
                {
                    sSql = sSqlLiveAOrB;
                }

                // 现场股数
                rslDS = VOCore.Services.DBService.Query(sSql, spa);
                // SUM with IFNULL always returns one non-null row.
                rslRow = rslDS.Tables[0].Rows[0];
                // Zero when no holder qualifies.
                decimal liveHoldingCnt = Convert.ToDecimal(rslRow["min_holding_cnt"].ToString());

                // 网络股数
                sSql = sSqlNet;
                // The network statement uses the same parameters.
                rslDS = VOCore.Services.DBService.Query(sSql, spa);

                if (Utility.JudgeDs(rslDS))
                {
                    netHoldingCnt = 0;
                }
                else
                {
                    rslRow = rslDS.Tables[0].Rows[0];
                    if (abType == Constant.A_B_SHARES_TYPE.A_SHARES)
                    {
                        if (string.IsNullOrEmpty(rslRow["a_min_holder_vote_shares_cnt"].ToString()))
                        {
                            netHoldingCnt = 0;
                        }
                        else
                        {
                            netHoldingCnt = Convert.ToDecimal(rslRow["a_min_holder_vote_shares_cnt"].ToString());
                        }
                    }
                    else if (abType == Constant.A_B_SHARES_TYPE.B_SHARES)
                    {
                        if (string.IsNullOrEmpty(rslRow["b_min_holder_vote_shares_cnt"].ToString()))
                        {
                            netHoldingCnt = 0;
                        }
                        else
                        {
                            netHoldingCnt = Convert.ToDecimal(rslRow["b_min_holder_vote_shares_cnt"].ToString());
                        }
                    }
                    else if (abType == Constant.A_B_SHARES_TYPE.A_B_SHARES)
                    {
                        if (string.IsNullOrEmpty(rslRow["min_holder_vote_shares_cnt"].ToString()))
                        {
                            netHoldingCnt = 0;
                        }
                        else
                        {
                            netHoldingCnt = Convert.ToDecimal(rslRow["min_holder_vote_shares_cnt"].ToString());
                        }
                    }
                    else
                    {
                        netHoldingCnt = 0;
                    }
                }

                // Example: 300000 live small-holder shares plus 120000 network shares gives
                // 420000.
                rslValue = liveHoldingCnt + netHoldingCnt;
            }
            else if (voteKbn == Constant.VOTE_HOLDER_KBN.VOTE_LIVE)
            {
                // VOTE_LIVE returns the live sum alone.
                if (abType == Constant.A_B_SHARES_TYPE.A_B_SHARES)
                {
                    sSql = sSqlLiveAll;
                }
                else
                {
                    sSql = sSqlLiveAOrB;
                }

                // One row is guaranteed by the aggregate.
                rslDS = VOCore.Services.DBService.Query(sSql, spa);
                rslRow = rslDS.Tables[0].Rows[0];
                rslValue = Convert.ToDecimal(rslRow["min_holding_cnt"].ToString());
            }
            else if (voteKbn == Constant.VOTE_HOLDER_KBN.VOTE_NET)
            {
                // VOTE_NET returns the stored network sum alone.
                sSql = sSqlNet;
                rslDS = VOCore.Services.DBService.Query(sSql, spa);

                if (Utility.JudgeDs(rslDS))
                {
                    netHoldingCnt = 0;
                }
                else
                {
                    rslRow = rslDS.Tables[0].Rows[0];
                    if (abType == Constant.A_B_SHARES_TYPE.A_SHARES)
                    {
                        if (string.IsNullOrEmpty(rslRow["a_min_holder_vote_shares_cnt"].ToString()))
                        {
                            netHoldingCnt = 0;
                        }
                        else
                        {
                            netHoldingCnt = Convert.ToDecimal(rslRow["a_min_holder_vote_shares_cnt"].ToString());
                        }
                    }
                    else if (abType == Constant.A_B_SHARES_TYPE.B_SHARES)
                    {
                        if (string.IsNullOrEmpty(rslRow["b_min_holder_vote_shares_cnt"].ToString()))
                        {
                            netHoldingCnt = 0;
                        }
                        else
                        {
                            netHoldingCnt = Convert.ToDecimal(rslRow["b_min_holder_vote_shares_cnt"].ToString());
                        }
                    }
                    else if (abType == Constant.A_B_SHARES_TYPE.A_B_SHARES)
                    {
                        if (string.IsNullOrEmpty(rslRow["min_holder_vote_shares_cnt"].ToString()))
                        {
                            netHoldingCnt = 0;
                        }
                        else
                        {
                            netHoldingCnt = Convert.ToDecimal(rslRow["min_holder_vote_shares_cnt"].ToString());
                        }
                    }
                    else
                    {
                        netHoldingCnt = 0;
                    }
                }

                // The network sum becomes the result.
                rslValue = netHoldingCnt;
            }

            this.m_Logger.Info("会议结果 取得中小股东总股数(不包含一致行动人和董监高) 结束");

            // 返回查询结果
            return rslValue;
        }

        /// <summary>
        /// 取得中小股东总人数(不包含一致行动人)
        /// </summary>
        /// <param name="sMeetingId"></param>
        /// <param name="abType"></param>
        /// <param name="voteKbn"></param>
        /// <returns></returns>
        public decimal getMinHolderOrMandataryPersonCntNoContainCooperator(string sMeetingId, Constant.A_B_SHARES_TYPE abType, Constant.VOTE_HOLDER_KBN voteKbn)
        {
            // Counts small and medium holders the same way as the director-excluding variant but
            // without the directors_info_table exclusion. Network heads are counted from
            // network_voters_table rows with voter_identification = 1 instead of a stored meeting
            // total. The live side drops holders flagged if_live_net 1 or 2 and the network side
            // keeps only those flagged 1 or with no record, so a holder flagged 0 counts only
            // live, one flagged 1 only on the network, and one flagged 2 on neither.
            this.m_Logger.Info("会议结果 取得中小股东总人数(不包含一致行动人) 开始");

            // 返回值
            decimal rslValue = 0;

            // 设置SQL查询语句
            string sSql = "";
            string sSqlLiveAll = "";
            string sSqlLiveAOrB = "";
            string sSqlNetAll = "";
            string sSqlNetAOrB = "";
            decimal netPersonCnt;

            // Both parameters are bound for every statement.
            SQLiteParameter[] spa = new SQLiteParameter[] { 
                 new SQLiteParameter("@meeting_id", sMeetingId),
                 new SQLiteParameter("@a_b_distinguish", (int)abType)
            };

            // Live heads are grouped by name and certificate, so A and B rows of one holder count
            // once.
            sSqlLiveAll = @"
                               SELECT COUNT(*) AS min_holder_cnt
                                 FROM (
                                       SELECT iht.holder_name
                                             ,iht.certificate_id
                                         FROM implication_holder_table iht  
                                         LEFT JOIN non_min_holder_table nmht
                                           ON nmht.meeting_id = iht.meeting_id  
                                          AND nmht.holder_name = iht.holder_name
                                          AND nmht.certificate_id = iht.certificate_id
                                          AND nmht.a_b_distinguish = iht.a_b_distinguish
                                         LEFT JOIN roster_big_holder_table rbht 
                                           ON iht.meeting_id = rbht.meeting_id
                                          AND iht.holder_name = rbht.holder_name
                                          AND iht.certificate_id = rbht.certificate_id
                                         LEFT JOIN live_net_conflict_manage_table lncmt
                                           ON iht.meeting_id = lncmt.meeting_id    
                                          AND iht.holder_name = lncmt.holder_name   
                                          AND iht.certificate_id = lncmt.certificate_id   
                                          AND (lncmt.if_live_net = 1 OR lncmt.if_live_net = 2)
                                        WHERE iht.meeting_id = @meeting_id
                                          AND iht.sign = 1   
                                          AND nmht.create_user IS NULL
                                          AND rbht.create_user IS NULL
                                          AND lncmt.create_user IS NULL
                                        GROUP BY iht.holder_name
                                                ,iht.certificate_id) T
                          ";

            // Per-type form filtering on a_b_distinguish before grouping.
            sSqlLiveAOrB = @"
                               SELECT COUNT(*) AS min_holder_cnt
                                 FROM (
                                       SELECT iht.holder_name
                                             ,iht.certificate_id     
                                         FROM implication_holder_table iht  
                                         LEFT JOIN non_min_holder_table nmht
                                           ON nmht.meeting_id = iht.meeting_id  
                                          AND nmht.holder_name = iht.holder_name
                                          AND nmht.certificate_id = iht.certificate_id
                                          AND nmht.a_b_distinguish = iht.a_b_distinguish
                                         LEFT JOIN roster_big_holder_table rbht 
                                           ON iht.meeting_id = rbht.meeting_id
                                          AND iht.holder_name = rbht.holder_name
                                          AND iht.certificate_id = rbht.certificate_id
                                         LEFT JOIN live_net_conflict_manage_table lncmt
                                           ON iht.meeting_id = lncmt.meeting_id    
                                          AND iht.holder_name = lncmt.holder_name   
                                          AND iht.certificate_id = lncmt.certificate_id   
                                          AND (lncmt.if_live_net = 1 OR lncmt.if_live_net = 2)
                                        WHERE iht.meeting_id = @meeting_id 
                                          AND iht.a_b_distinguish = @a_b_distinguish
                                          AND iht.sign = 1   
                                          AND nmht.create_user IS NULL
                                          AND rbht.create_user IS NULL
                                          AND lncmt.create_user IS NULL
                                        GROUP BY iht.holder_name 
                                                ,iht.certificate_id) T
                            ";

            // Network voters with voter_identification = 1 and no match in non_min_holder_table or
            // roster_big_holder_table, grouped by name and certificate so a holder with several
            // rows counts once.
            sSqlNetAll = @"
                              SELECT COUNT (*) AS MinNetPersonCnt
                                FROM (SELECT nv.holder_name, 
                                             nv.certificate_id
                                        FROM network_voters_table nv
                                   LEFT JOIN non_min_holder_table nmht 
                                          ON nmht.meeting_id = nv.meeting_id
                                         AND nmht.holder_name = nv.holder_name
                                         AND nmht.certificate_id = nv.certificate_id
                                         AND nmht.a_b_distinguish = nv.a_b_distinguish
                                   LEFT JOIN roster_big_holder_table rbht 
                                          ON nv.meeting_id = rbht.meeting_id
                                         AND nv.holder_name = rbht.holder_name
                                         AND nv.certificate_id = rbht.certificate_id
                                   LEFT JOIN live_net_conflict_manage_table lncmt 
                                          ON nv.meeting_id = lncmt.meeting_id
                                         AND nv.holder_name = lncmt.holder_name
                                         AND nv.certificate_id = lncmt.certificate_id
                                       WHERE nv.meeting_id = @meeting_id
                                         AND nmht.create_user IS NULL
                                         AND rbht.create_user IS NULL
                                         AND (lncmt.if_live_net = 1
                                              OR lncmt.if_live_net IS NULL)
                                         AND nv.voter_identification = 1
                                    GROUP BY nv.holder_name, 
                                             nv.certificate_id) T
                         ";

            // Per-type network form filtering nv.a_b_distinguish.
            sSqlNetAOrB = @"
                              SELECT COUNT (*) AS MinNetPersonCnt
                                FROM (SELECT nv.holder_name, 
                                             nv.certificate_id
                                        FROM network_voters_table nv
                                   LEFT JOIN non_min_holder_table nmht 
                                          ON nmht.meeting_id = nv.meeting_id
                                         AND nmht.holder_name = nv.holder_name
                                         AND nmht.certificate_id = nv.certificate_id
                                         AND nmht.a_b_distinguish = nv.a_b_distinguish
                                   LEFT JOIN roster_big_holder_table rbht 
                                          ON nv.meeting_id = rbht.meeting_id
                                         AND nv.holder_name = rbht.holder_name
                                         AND nv.certificate_id = rbht.certificate_id
                                   LEFT JOIN live_net_conflict_manage_table lncmt 
                                          ON nv.meeting_id = lncmt.meeting_id
                                         AND nv.holder_name = lncmt.holder_name
                                         AND nv.certificate_id = lncmt.certificate_id
                                       WHERE nv.meeting_id = @meeting_id
                                         AND nv.a_b_distinguish = @a_b_distinguish
                                         AND nmht.create_user IS NULL
                                         AND rbht.create_user IS NULL
                                         AND (lncmt.if_live_net = 1
                                              OR lncmt.if_live_net IS NULL)
                                         AND nv.voter_identification = 1
                                    GROUP BY nv.holder_name, 
                                             nv.certificate_id) T
                            ";

            // VOTE_ALL adds live and network head counts.
            if (voteKbn == Constant.VOTE_HOLDER_KBN.VOTE_ALL)
            {
                if (abType == Constant.A_B_SHARES_TYPE.A_B_SHARES)
                {
                    sSql = sSqlLiveAll;
                }
                else
                {
                    sSql = sSqlLiveAOrB;
                }

                // 现场人数
                decimal livePersonCnt = Convert.ToDecimal(VOCore.Services.DBService.Query(sSql, spa).Tables[0].Rows[0]["min_holder_cnt"].ToString());

                // The network statement is chosen by share type the same way as the live one.
                if (abType == Constant.A_B_SHARES_TYPE.A_B_SHARES)
                {
                    sSql = sSqlNetAll;
                }
                else
                {
                    sSql = sSqlNetAOrB;
                }

                // 网络人数
                netPersonCnt = Convert.ToDecimal(VOCore.Services.DBService.Query(sSql, spa).Tables[0].Rows[0]["MinNetPersonCnt"].ToString());

                // Example: 60 live persons plus 140 network persons gives 200.
                rslValue = livePersonCnt + netPersonCnt;
            }
            else if (voteKbn == Constant.VOTE_HOLDER_KBN.VOTE_LIVE)
            {
                // VOTE_LIVE returns the live count alone.
                if (abType == Constant.A_B_SHARES_TYPE.A_B_SHARES)
                {
                    sSql = sSqlLiveAll;
                }
                else
                {
                    sSql = sSqlLiveAOrB;
                }

                // COUNT(*) guarantees one row, so Rows[0] is read without a check.
                rslValue = Convert.ToDecimal(VOCore.Services.DBService.Query(sSql, spa).Tables[0].Rows[0]["min_holder_cnt"].ToString());
            }
            else if (voteKbn == Constant.VOTE_HOLDER_KBN.VOTE_NET)
            {
                // VOTE_NET returns the network count alone.
                if (abType == Constant.A_B_SHARES_TYPE.A_B_SHARES)
                {
                    sSql = sSqlNetAll;
                }
                else
                {
                    sSql = sSqlNetAOrB;
                }

                // One row from COUNT(*) again.
                netPersonCnt = Convert.ToDecimal(VOCore.Services.DBService.Query(sSql, spa).Tables[0].Rows[0]["MinNetPersonCnt"].ToString());

                // The network count becomes the result.
                rslValue = netPersonCnt;
            }

            this.m_Logger.Info("会议结果 取得中小股东总人数(不包含一致行动人) 结束");

            // 返回查询结果
            return rslValue;
        }

        /// <summary>
        /// 取得中小股东总股数(不包含一致行动人)
        /// </summary>
        /// <param name="sMeetingId"></param>
        /// <param name="abType"></param>
        /// <param name="voteKbn"></param>
        /// <returns></returns>
        public decimal getMinHolderOrMandataryHoldingCntNoContainCooperator(string sMeetingId, Constant.A_B_SHARES_TYPE abType, Constant.VOTE_HOLDER_KBN voteKbn)
        {
            // Share total of small and medium holders without the directors_info_table exclusion;
            // network shares are summed from network_voters_table rows with voter_identification =
            // 1. The live and network sides use the same complementary if_live_net rules as the
            // matching head-count method.
            this.m_Logger.Info("会议结果 取得中小股东总股数(不包含一致行动人) 开始");

            // 返回值
            decimal rslValue = 0;

            // 设置SQL查询语句
            string sSql = "";
            string sSqlLiveAll = "";
            string sSqlLiveAOrB = "";
            string sSqlNetAll = "";
            string sSqlNetAOrB = "";
            decimal netHoldingCnt;

            // Both parameters are bound for every statement.
            SQLiteParameter[] spa = new SQLiteParameter[] { 
                 new SQLiteParameter("@meeting_id", sMeetingId),
                 new SQLiteParameter("@a_b_distinguish", (int)abType)
            };

            // Live shares are summed without grouping, so both A and B rows of a holder add their
            // shares.
            sSqlLiveAll = @"
                            SELECT IFNULL(SUM(IFNULL(iht.attend_cnt,0)),0) AS min_holding_cnt
                              FROM implication_holder_table iht  
                              LEFT JOIN non_min_holder_table nmht
                                ON nmht.meeting_id = iht.meeting_id  
                               AND nmht.holder_name = iht.holder_name
                               AND nmht.certificate_id = iht.certificate_id
                               AND nmht.a_b_distinguish = iht.a_b_distinguish
                              LEFT JOIN roster_big_holder_table rbht 
                                ON iht.meeting_id = rbht.meeting_id
                               AND iht.holder_name = rbht.holder_name
                               AND iht.certificate_id = rbht.certificate_id
                              LEFT JOIN live_net_conflict_manage_table lncmt
                                ON iht.meeting_id = lncmt.meeting_id    
                               AND iht.holder_name = lncmt.holder_name   
                               AND iht.certificate_id = lncmt.certificate_id   
                               AND (lncmt.if_live_net = 1 OR lncmt.if_live_net = 2)
                             WHERE iht.meeting_id = @meeting_id
                               AND iht.sign = 1   
                               AND nmht.create_user IS NULL
                               AND rbht.create_user IS NULL
                               AND lncmt.create_user IS NULL
                          ";

            // Per-type form filtering on a_b_distinguish.
            sSqlLiveAOrB = @"
                                SELECT IFNULL(SUM(IFNULL(iht.attend_cnt,0)),0) AS min_holding_cnt
                                  FROM implication_holder_table iht  
                                  LEFT JOIN non_min_holder_table nmht
                                    ON nmht.meeting_id = iht.meeting_id  
                                   AND nmht.holder_name = iht.holder_name
                                   AND nmht.certificate_id = iht.certificate_id
                                   AND nmht.a_b_distinguish = iht.a_b_distinguish
                                  LEFT JOIN roster_big_holder_table rbht 
                                    ON iht.meeting_id = rbht.meeting_id
                                   AND iht.holder_name = rbht.holder_name
                                   AND iht.certificate_id = rbht.certificate_id
                                  LEFT JOIN live_net_conflict_manage_table lncmt
                                    ON iht.meeting_id = lncmt.meeting_id    
                                   AND iht.holder_name = lncmt.holder_name   
                                   AND iht.certificate_id = lncmt.certificate_id   
                                   AND (lncmt.if_live_net = 1 OR lncmt.if_live_net = 2)
                                 WHERE iht.meeting_id = @meeting_id 
                                   AND iht.a_b_distinguish = @a_b_distinguish
                                   AND iht.sign = 1   
                                   AND nmht.create_user IS NULL
                                   AND rbht.create_user IS NULL
                                   AND lncmt.create_user IS NULL
                            ";

            // Network shares are summed from voter rows, with NULL attend_cnt treated as 0 and an
            // empty match giving 0.
            sSqlNetAll = @"
                                SELECT IFNULL(SUM (IFNULL(nv.attend_cnt,0)),0) AS MinNetTotalCnt
                                  FROM network_voters_table nv
                             LEFT JOIN non_min_holder_table nmht
                                    ON nmht.meeting_id = nv.meeting_id
                                   AND nmht.holder_name = nv.holder_name
                                   AND nmht.certificate_id = nv.certificate_id
                                   AND nmht.a_b_distinguish = nv.a_b_distinguish
                             LEFT JOIN roster_big_holder_table rbht
                                    ON nv.meeting_id = rbht.meeting_id
                                   AND nv.holder_name = rbht.holder_name
                                   AND nv.certificate_id = rbht.certificate_id
                             LEFT JOIN live_net_conflict_manage_table lncmt 
                                    ON nv.meeting_id = lncmt.meeting_id
                                   AND nv.holder_name = lncmt.holder_name
                                   AND nv.certificate_id = lncmt.certificate_id
                                 WHERE nv.meeting_id = @meeting_id     
                                   AND nmht.create_user IS NULL
                                   AND rbht.create_user IS NULL
                                   AND (lncmt.if_live_net = 1
                                        OR lncmt.if_live_net IS NULL)
                                   AND nv.voter_identification = 1
                         ";

            // Per-type form of the network sum.
            sSqlNetAOrB = @"
                            SELECT IFNULL(SUM (IFNULL(nv.attend_cnt,0)),0) AS MinNetTotalCnt
                              FROM network_voters_table nv
                         LEFT JOIN non_min_holder_table nmht
                                ON nmht.meeting_id = nv.meeting_id
                               AND nmht.holder_name = nv.holder_name
                               AND nmht.certificate_id = nv.certificate_id
                               AND nmht.a_b_distinguish = nv.a_b_distinguish
                         LEFT JOIN roster_big_holder_table rbht
                                ON nv.meeting_id = rbht.meeting_id
                               AND nv.holder_name = rbht.holder_name
                               AND nv.certificate_id = rbht.certificate_id
                         LEFT JOIN live_net_conflict_manage_table lncmt 
                                ON nv.meeting_id = lncmt.meeting_id
                               AND nv.holder_name = lncmt.holder_name
                               AND nv.certificate_id = lncmt.certificate_id
                             WHERE nv.meeting_id = @meeting_id     
                               AND nv.a_b_distinguish = @a_b_distinguish
                               AND nmht.create_user IS NULL
                               AND rbht.create_user IS NULL
                               AND (lncmt.if_live_net = 1
                                    OR lncmt.if_live_net IS NULL)
                               AND nv.voter_identification = 1
                           ";

            // VOTE_ALL adds live and network shares.
            if (voteKbn == Constant.VOTE_HOLDER_KBN.VOTE_ALL)
            {
                if (abType == Constant.A_B_SHARES_TYPE.A_B_SHARES)
                {
                    sSql = sSqlLiveAll;
                }
                else
                {
                    sSql = sSqlLiveAOrB;
                }

                // 现场股数
                decimal liveHoldingCnt = Convert.ToDecimal(VOCore.Services.DBService.Query(sSql, spa).Tables[0].Rows[0]["min_holding_cnt"].ToString());

                // The network statement is chosen by share type.
                if (abType == Constant.A_B_SHARES_TYPE.A_B_SHARES)
                {
                    sSql = sSqlNetAll;
                }
                else
                {
                    sSql = sSqlNetAOrB;
                }

                // 网络股数
                netHoldingCnt = Convert.ToDecimal(VOCore.Services.DBService.Query(sSql, spa).Tables[0].Rows[0]["MinNetTotalCnt"].ToString());

                // Example: 250000 live shares plus 90000 network shares gives 340000.
                rslValue = liveHoldingCnt + netHoldingCnt;
            }
            else if (voteKbn == Constant.VOTE_HOLDER_KBN.VOTE_LIVE)
            {
                // VOTE_LIVE returns the live sum alone.
                if (abType == Constant.A_B_SHARES_TYPE.A_B_SHARES)
                {
                    sSql = sSqlLiveAll;
                }
                else
                {
                    sSql = sSqlLiveAOrB;
                }

                // The IFNULL-wrapped SUM always gives one non-null row.
                rslValue = Convert.ToDecimal(VOCore.Services.DBService.Query(sSql, spa).Tables[0].Rows[0]["min_holding_cnt"].ToString());
            }
            else if (voteKbn == Constant.VOTE_HOLDER_KBN.VOTE_NET)
            {
                // VOTE_NET returns the network sum alone.
                if (abType == Constant.A_B_SHARES_TYPE.A_B_SHARES)
                {
                    sSql = sSqlNetAll;
                }
                else
                {
                    sSql = sSqlNetAOrB;
                }

                // The network sum is read from the single aggregate row.
                netHoldingCnt = Convert.ToDecimal(VOCore.Services.DBService.Query(sSql, spa).Tables[0].Rows[0]["MinNetTotalCnt"].ToString());

                // The network sum becomes the result.
                rslValue = netHoldingCnt;
            }

            this.m_Logger.Info("会议结果 取得中小股东总股数(不包含一致行动人) 结束");

            // 返回查询结果
            return rslValue;
        }
        #endregion
    }
}
