/*
 * Builds the attendance summary tables and the minority-holder counts for the meeting-result
 * sheet, always for the meeting in Context.currentMeetingID. The three summary builders (net,
 * live, live-and-net) share one shape: each makes a four-column DataTable and adds rows according
 * to Context.a_b_distinguish. Mode "0" adds one A-share row, "1" one B-share row, and "2" a
 * combined row followed by A and B rows. For each row, a person count and a holding count come
 * from this class's helpers, and the holding is then turned into a percentage of the class's total
 * shares by getHolderOrMandataryHoldingRatio. The minority-holder count method is separate: it
 * maps a sheet part, a vote channel and a share class onto one of two DAO queries.
 */
using log4net;
using Prism.Mvvm;
using SolnoLor.Business.Common;
using static SolnoLor.Business.Common.Constant;
using SolnoLor.Business.DAO.MTGProgress;
using System.Data;

namespace SolnoLor.Business.Services.MTGProgress
{
    public partial class MTGProgressMeetingResultService
    {
        /// <summary>
        /// 取得中小股东人数
        /// </summary>
        /// <param name="excelPart"></param>
        /// <param name="abType"></param>
        /// <param name="voteKbn"></param>
        /// <returns></returns>
        public decimal getMinHolderOrMandataryPersonCnt(ExcelDataTablesOfSheetNo1 excelPart, A_B_SHARES_TYPE abType, VOTE_HOLDER_KBN voteKbn)
        {
            // Start and end messages are logged as a pair, so an end message missing from the log
            // points to a DAO failure in between.
            this.m_Logger.Info("会议结果 取得中小股东人数 开始");
            // new decimal() is zero, so zero is returned whenever excelPart, voteKbn or abType
            // matches no branch below.
            decimal rtnInt = new decimal();
            // A new DAO is created on every call, so no connection or cached result is shared
            // between calls.
            MTGProgressMeetingResultDAO pMTGMeetingResDAO = new MTGProgressMeetingResultDAO();
            // Only these two sheet parts are handled, and each picks its own DAO query. Inside
            // each part the nested checks pass abType and voteKbn through unchanged, so each leaf
            // equals a direct call with the caller's values, limited to the three listed vote
            // kinds and three share classes.
            if (excelPart == ExcelDataTablesOfSheetNo1.SummaryMinHolderNoContainCooperatorAndDirectors)
            {
                // VOTE_ALL, VOTE_LIVE and VOTE_NET are the only vote kinds matched; any other
                // value leaves the result at zero.
                if (voteKbn == VOTE_HOLDER_KBN.VOTE_ALL)
                {
                    if (abType == A_B_SHARES_TYPE.A_B_SHARES)
                    {
                        // A_B_SHARES is passed as a share class of its own, so the DAO returns the
                        // combined count rather than this method adding the A and B results.
                        rtnInt = pMTGMeetingResDAO.getMinHolderOrMandataryPersonCntNoContainCooperatorAndDirectors(Context.currentMeetingID, A_B_SHARES_TYPE.A_B_SHARES, VOTE_HOLDER_KBN.VOTE_ALL);
                    }
                    else if (abType == A_B_SHARES_TYPE.A_SHARES)
                    {
                        rtnInt = pMTGMeetingResDAO.getMinHolderOrMandataryPersonCntNoContainCooperatorAndDirectors(Context.currentMeetingID, A_B_SHARES_TYPE.A_SHARES, VOTE_HOLDER_KBN.VOTE_ALL);
                    }
                    else if (abType == A_B_SHARES_TYPE.B_SHARES)
                    {
                        rtnInt = pMTGMeetingResDAO.getMinHolderOrMandataryPersonCntNoContainCooperatorAndDirectors(Context.currentMeetingID, A_B_SHARES_TYPE.B_SHARES, VOTE_HOLDER_KBN.VOTE_ALL);
                    }
                }
                else if (voteKbn == VOTE_HOLDER_KBN.VOTE_LIVE)
                {
                    if (abType == A_B_SHARES_TYPE.A_B_SHARES)
                    {
                        rtnInt = pMTGMeetingResDAO.getMinHolderOrMandataryPersonCntNoContainCooperatorAndDirectors(Context.currentMeetingID, A_B_SHARES_TYPE.A_B_SHARES, VOTE_HOLDER_KBN.VOTE_LIVE);
                    }
                    else if (abType == A_B_SHARES_TYPE.A_SHARES)
                    {
                        rtnInt = pMTGMeetingResDAO.getMinHolderOrMandataryPersonCntNoContainCooperatorAndDirectors(Context.currentMeetingID, A_B_SHARES_TYPE.A_SHARES, VOTE_HOLDER_KBN.VOTE_LIVE);
                    }
                    else if (abType == A_B_SHARES_TYPE.B_SHARES)
                    {
                        rtnInt = pMTGMeetingResDAO.getMinHolderOrMandataryPersonCntNoContainCooperatorAndDirectors(Context.currentMeetingID, A_B_SHARES_TYPE.B_SHARES, VOTE_HOLDER_KBN.VOTE_LIVE);
                    }
                }
                else if (voteKbn == VOTE_HOLDER_KBN.VOTE_NET)
                {
                    if (abType == A_B_SHARES_TYPE.A_B_SHARES)
                    {
                        rtnInt = pMTGMeetingResDAO.getMinHolderOrMandataryPersonCntNoContainCooperatorAndDirectors(Context.currentMeetingID, A_B_SHARES_TYPE.A_B_SHARES, VOTE_HOLDER_KBN.VOTE_NET);
                    }
                    else if (abType == A_B_SHARES_TYPE.A_SHARES)
                    {
                        rtnInt = pMTGMeetingResDAO.getMinHolderOrMandataryPersonCntNoContainCooperatorAndDirectors(Context.currentMeetingID, A_B_SHARES_TYPE.A_SHARES, VOTE_HOLDER_KBN.VOTE_NET);
                    }
                    else if (abType == A_B_SHARES_TYPE.B_SHARES)
                    {
                        rtnInt = pMTGMeetingResDAO.getMinHolderOrMandataryPersonCntNoContainCooperatorAndDirectors(Context.currentMeetingID, A_B_SHARES_TYPE.B_SHARES, VOTE_HOLDER_KBN.VOTE_NET);
                    }
                }
            }
            else if (excelPart == ExcelDataTablesOfSheetNo1.SummaryMinHolderNoContainCooperator)
            {
                // Same dispatch as the branch above, but it uses the query without the directors
                // condition. For example, VOTE_NET with A_SHARES ends at the call passing
                // (meeting, A_SHARES, VOTE_NET).
                if (voteKbn == VOTE_HOLDER_KBN.VOTE_ALL)
                {
                    if (abType == A_B_SHARES_TYPE.A_B_SHARES)
                    {
                        rtnInt = pMTGMeetingResDAO.getMinHolderOrMandataryPersonCntNoContainCooperator(Context.currentMeetingID, A_B_SHARES_TYPE.A_B_SHARES, VOTE_HOLDER_KBN.VOTE_ALL);
                    }
                    else if (abType == A_B_SHARES_TYPE.A_SHARES)
                    {
                        rtnInt = pMTGMeetingResDAO.getMinHolderOrMandataryPersonCntNoContainCooperator(Context.currentMeetingID, A_B_SHARES_TYPE.A_SHARES, VOTE_HOLDER_KBN.VOTE_ALL);
                    }
                    else if (abType == A_B_SHARES_TYPE.B_SHARES)
                    {
                        rtnInt = pMTGMeetingResDAO.getMinHolderOrMandataryPersonCntNoContainCooperator(Context.currentMeetingID, A_B_SHARES_TYPE.B_SHARES, VOTE_HOLDER_KBN.VOTE_ALL);
                    }
                }
                else if (voteKbn == VOTE_HOLDER_KBN.VOTE_LIVE)
                {
                    // For live votes, the three share classes map one to one onto the DAO's abType
                    // argument.
                    if (abType == A_B_SHARES_TYPE.A_B_SHARES)
                    {
                        rtnInt = pMTGMeetingResDAO.getMinHolderOrMandataryPersonCntNoContainCooperator(Context.currentMeetingID, A_B_SHARES_TYPE.A_B_SHARES, VOTE_HOLDER_KBN.VOTE_LIVE);
                    }
                    else if (abType == A_B_SHARES_TYPE.A_SHARES)
                    {
                        rtnInt = pMTGMeetingResDAO.getMinHolderOrMandataryPersonCntNoContainCooperator(Context.currentMeetingID, A_B_SHARES_TYPE.A_SHARES, VOTE_HOLDER_KBN.VOTE_LIVE);
                    }
                    else if (abType == A_B_SHARES_TYPE.B_SHARES)
                    {
                        rtnInt = pMTGMeetingResDAO.getMinHolderOrMandataryPersonCntNoContainCooperator(Context.currentMeetingID, A_B_SHARES_TYPE.B_SHARES, VOTE_HOLDER_KBN.VOTE_LIVE);
                    }
                }
                else if (voteKbn == VOTE_HOLDER_KBN.VOTE_NET)
                {
                    // Net votes follow the same mapping. An abType outside the three checked
                    // values falls through with zero.
                    if (abType == A_B_SHARES_TYPE.A_B_SHARES)
                    {
                        rtnInt = pMTGMeetingResDAO.getMinHolderOrMandataryPersonCntNoContainCooperator(Context.currentMeetingID, A_B_SHARES_TYPE.A_B_SHARES, VOTE_HOLDER_KBN.VOTE_NET);
                    }
                    else if (abType == A_B_SHARES_TYPE.A_SHARES)
                    {
                        rtnInt = pMTGMeetingResDAO.getMinHolderOrMandataryPersonCntNoContainCooperator(Context.currentMeetingID, A_B_SHARES_TYPE.A_SHARES, VOTE_HOLDER_KBN.VOTE_NET);
                    }
                    else if (abType == A_B_SHARES_TYPE.B_SHARES)
                    {
                        rtnInt = pMTGMeetingResDAO.getMinHolderOrMandataryPersonCntNoContainCooperator(Context.currentMeetingID, A_B_SHARES_TYPE.B_SHARES, VOTE_HOLDER_KBN.VOTE_NET);
                    }
                }
            }
            // The end message is logged on every path that returns, including the ones that return
            // zero.
            this.m_Logger.Info("会议结果 取得中小股东人数 结束");
            // The count is returned as a raw decimal; formatting is left to the caller.
            return rtnInt;
        }

        /// <summary>
        /// 取得网络出席情况汇总
        /// </summary>
        /// <returns></returns>
        public DataTable getSummaryNetDataTable()
        {
            // The logged label names the net attendance table, which makes it easy to tell apart
            // from the live and combined builders in the log.
            this.m_Logger.Info("会议结果 取得网络出席情况汇总 开始");
            // Columns are untyped string columns. The same header texts are used as row keys
            // below, so renaming a column means changing its key in every row assignment too.
            DataTable rtnDt = new DataTable();
            rtnDt.Columns.Add("统计内容");
            rtnDt.Columns.Add("参加表决的股东及股东授权代理人（人数）");
            rtnDt.Columns.Add("所代表的股份数量总数（股数）");
            rtnDt.Columns.Add("所代表的股份比例（占各自类别股本比例）");

            // One DataRow variable is reused: each NewRow result is filled and added before the
            // variable is reassigned.
            DataRow VoteHolderInfo;

            // a_b_distinguish is compared as a string. Any value other than "0", "1" or "2"
            // returns the table with its columns and no rows.
            if (Context.a_b_distinguish == "0")
            {
                // The order matters only for the ratio, which is derived from the holding count
                // fetched just before it.
                decimal dclPersonCnt = getHolderOrMandataryPersonCnt(ExcelDataTablesOfSheetNo1.SummaryNet, A_B_SHARES_TYPE.A_SHARES);
                decimal dclHoldingCnt = getHolderOrMandataryHoldingCnt(ExcelDataTablesOfSheetNo1.SummaryNet, A_B_SHARES_TYPE.A_SHARES);
                string strHoldingRatio = getHolderOrMandataryHoldingRatio(dclHoldingCnt, A_B_SHARES_TYPE.A_SHARES);

                VoteHolderInfo = rtnDt.NewRow();
                // The first column holds a fixed label that names the row. Only the mode "2"
                // sub-rows use the "of which A/B" labels.
                VoteHolderInfo["统计内容"] = "网络投票的总体情况";
                // The "#,##0" format gives no decimals and culture group separators, e.g. 1234567
                // becomes "1,234,567" under a comma-grouping culture.
                VoteHolderInfo["参加表决的股东及股东授权代理人（人数）"] = dclPersonCnt.ToString("#,##0");
                VoteHolderInfo["所代表的股份数量总数（股数）"] = dclHoldingCnt.ToString("#,##0");
                // The ratio arrives already formatted with its "%" sign, so it is stored as is.
                VoteHolderInfo["所代表的股份比例（占各自类别股本比例）"] = strHoldingRatio;
                rtnDt.Rows.Add(VoteHolderInfo);
            }
            else if (Context.a_b_distinguish == "1")
            {
                // In mode "1" only B shares are queried, and the single row still carries the
                // overall label.
                decimal dclPersonCnt = getHolderOrMandataryPersonCnt(ExcelDataTablesOfSheetNo1.SummaryNet, A_B_SHARES_TYPE.B_SHARES);
                decimal dclHoldingCnt = getHolderOrMandataryHoldingCnt(ExcelDataTablesOfSheetNo1.SummaryNet, A_B_SHARES_TYPE.B_SHARES);
                string strHoldingRatio = getHolderOrMandataryHoldingRatio(dclHoldingCnt, A_B_SHARES_TYPE.B_SHARES);

                VoteHolderInfo = rtnDt.NewRow();
                VoteHolderInfo["统计内容"] = "网络投票的总体情况";
                VoteHolderInfo["参加表决的股东及股东授权代理人（人数）"] = dclPersonCnt.ToString("#,##0");
                VoteHolderInfo["所代表的股份数量总数（股数）"] = dclHoldingCnt.ToString("#,##0");
                VoteHolderInfo["所代表的股份比例（占各自类别股本比例）"] = strHoldingRatio;
                rtnDt.Rows.Add(VoteHolderInfo);
            }
            else if (Context.a_b_distinguish == "2")
            {
                // In mode "2" the combined A_B_SHARES row is added first, so it appears above the
                // A and B breakdown rows in the table.
                decimal dclPersonCnt = getHolderOrMandataryPersonCnt(ExcelDataTablesOfSheetNo1.SummaryNet, A_B_SHARES_TYPE.A_B_SHARES);
                decimal dclHoldingCnt = getHolderOrMandataryHoldingCnt(ExcelDataTablesOfSheetNo1.SummaryNet, A_B_SHARES_TYPE.A_B_SHARES);
                string strHoldingRatio = getHolderOrMandataryHoldingRatio(dclHoldingCnt, A_B_SHARES_TYPE.A_B_SHARES);

                VoteHolderInfo = rtnDt.NewRow();
                VoteHolderInfo["统计内容"] = "网络投票的总体情况";
                VoteHolderInfo["参加表决的股东及股东授权代理人（人数）"] = dclPersonCnt.ToString("#,##0");
                VoteHolderInfo["所代表的股份数量总数（股数）"] = dclHoldingCnt.ToString("#,##0");
                VoteHolderInfo["所代表的股份比例（占各自类别股本比例）"] = strHoldingRatio;
                rtnDt.Rows.Add(VoteHolderInfo);

                // The locals are reused for the A-share row. Each value is fetched again rather
                // than derived from the combined row.
                dclPersonCnt = getHolderOrMandataryPersonCnt(ExcelDataTablesOfSheetNo1.SummaryNet, A_B_SHARES_TYPE.A_SHARES);
                dclHoldingCnt = getHolderOrMandataryHoldingCnt(ExcelDataTablesOfSheetNo1.SummaryNet, A_B_SHARES_TYPE.A_SHARES);
                strHoldingRatio = getHolderOrMandataryHoldingRatio(dclHoldingCnt, A_B_SHARES_TYPE.A_SHARES);

                VoteHolderInfo = rtnDt.NewRow();
                // This label marks the row as the A-share part of the combined total above.
                VoteHolderInfo["统计内容"] = "其中：A股股东及股东授权代理人";
                VoteHolderInfo["参加表决的股东及股东授权代理人（人数）"] = dclPersonCnt.ToString("#,##0");
                VoteHolderInfo["所代表的股份数量总数（股数）"] = dclHoldingCnt.ToString("#,##0");
                VoteHolderInfo["所代表的股份比例（占各自类别股本比例）"] = strHoldingRatio;
                rtnDt.Rows.Add(VoteHolderInfo);

                // The B-share row is added last. The combined row comes from its own query and is
                // never checked against A plus B.
                dclPersonCnt = getHolderOrMandataryPersonCnt(ExcelDataTablesOfSheetNo1.SummaryNet, A_B_SHARES_TYPE.B_SHARES);
                dclHoldingCnt = getHolderOrMandataryHoldingCnt(ExcelDataTablesOfSheetNo1.SummaryNet, A_B_SHARES_TYPE.B_SHARES);
                strHoldingRatio = getHolderOrMandataryHoldingRatio(dclHoldingCnt, A_B_SHARES_TYPE.B_SHARES);

                VoteHolderInfo = rtnDt.NewRow();
                VoteHolderInfo["统计内容"] = "其中：B股股东及股东授权代理人";
                VoteHolderInfo["参加表决的股东及股东授权代理人（人数）"] = dclPersonCnt.ToString("#,##0");
                VoteHolderInfo["所代表的股份数量总数（股数）"] = dclHoldingCnt.ToString("#,##0");
                VoteHolderInfo["所代表的股份比例（占各自类别股本比例）"] = strHoldingRatio;
                rtnDt.Rows.Add(VoteHolderInfo);
            }
            // The table is returned even when no mode matched, so callers always get the four
            // columns.
            this.m_Logger.Info("会议结果 取得网络出席情况汇总 结束");
            return rtnDt;
        }

        /// <summary>
        /// 取得现场出席情况汇总
        /// </summary>
        /// <returns></returns>
        public DataTable getSummaryLiveDataTable()
        {
            // Same construction as the net table, but every query uses the SummaryLive part.
            this.m_Logger.Info("会议结果 取得现场出席情况汇总 开始");
            DataTable rtnDt = new DataTable();
            // The column texts match the net and combined tables exactly, so all three tables
            // share one layout.
            rtnDt.Columns.Add("统计内容");
            rtnDt.Columns.Add("参加表决的股东及股东授权代理人（人数）");
            rtnDt.Columns.Add("所代表的股份数量总数（股数）");
            rtnDt.Columns.Add("所代表的股份比例（占各自类别股本比例）");

            DataRow VoteHolderInfo;

            // Mode "0" uses A shares only, and its single row is labelled as the overall live
            // attendance.
            if (Context.a_b_distinguish == "0")
            {
                // The person count and holding count are both taken for SummaryLive, so they
                // describe the same live attendance group.
                decimal dclPersonCnt = getHolderOrMandataryPersonCnt(ExcelDataTablesOfSheetNo1.SummaryLive, A_B_SHARES_TYPE.A_SHARES);
                decimal dclHoldingCnt = getHolderOrMandataryHoldingCnt(ExcelDataTablesOfSheetNo1.SummaryLive, A_B_SHARES_TYPE.A_SHARES);
                string strHoldingRatio = getHolderOrMandataryHoldingRatio(dclHoldingCnt, A_B_SHARES_TYPE.A_SHARES);

                VoteHolderInfo = rtnDt.NewRow();
                // This is the only text that differs from the net table's mode "0" row.
                VoteHolderInfo["统计内容"] = "参加现场会议的总体情况";
                VoteHolderInfo["参加表决的股东及股东授权代理人（人数）"] = dclPersonCnt.ToString("#,##0");
                VoteHolderInfo["所代表的股份数量总数（股数）"] = dclHoldingCnt.ToString("#,##0");
                VoteHolderInfo["所代表的股份比例（占各自类别股本比例）"] = strHoldingRatio;
                rtnDt.Rows.Add(VoteHolderInfo);
            }
            else if (Context.a_b_distinguish == "1")
            {
                // Mode "1" queries B shares for all three values.
                decimal dclPersonCnt = getHolderOrMandataryPersonCnt(ExcelDataTablesOfSheetNo1.SummaryLive, A_B_SHARES_TYPE.B_SHARES);
                decimal dclHoldingCnt = getHolderOrMandataryHoldingCnt(ExcelDataTablesOfSheetNo1.SummaryLive, A_B_SHARES_TYPE.B_SHARES);
                string strHoldingRatio = getHolderOrMandataryHoldingRatio(dclHoldingCnt, A_B_SHARES_TYPE.B_SHARES);

                VoteHolderInfo = rtnDt.NewRow();
                VoteHolderInfo["统计内容"] = "参加现场会议的总体情况";
                VoteHolderInfo["参加表决的股东及股东授权代理人（人数）"] = dclPersonCnt.ToString("#,##0");
                VoteHolderInfo["所代表的股份数量总数（股数）"] = dclHoldingCnt.ToString("#,##0");
                VoteHolderInfo["所代表的股份比例（占各自类别股本比例）"] = strHoldingRatio;
                rtnDt.Rows.Add(VoteHolderInfo);
            }
            else if (Context.a_b_distinguish == "2")
            {
                // As in the net table, mode "2" yields three rows: combined, then A, then B.
                decimal dclPersonCnt = getHolderOrMandataryPersonCnt(ExcelDataTablesOfSheetNo1.SummaryLive, A_B_SHARES_TYPE.A_B_SHARES);
                decimal dclHoldingCnt = getHolderOrMandataryHoldingCnt(ExcelDataTablesOfSheetNo1.SummaryLive, A_B_SHARES_TYPE.A_B_SHARES);
                string strHoldingRatio = getHolderOrMandataryHoldingRatio(dclHoldingCnt, A_B_SHARES_TYPE.A_B_SHARES);

                VoteHolderInfo = rtnDt.NewRow();
                VoteHolderInfo["统计内容"] = "参加现场会议的总体情况";
                VoteHolderInfo["参加表决的股东及股东授权代理人（人数）"] = dclPersonCnt.ToString("#,##0");
                VoteHolderInfo["所代表的股份数量总数（股数）"] = dclHoldingCnt.ToString("#,##0");
                VoteHolderInfo["所代表的股份比例（占各自类别股本比例）"] = strHoldingRatio;
                rtnDt.Rows.Add(VoteHolderInfo);

                // The A-share figures overwrite the combined ones only after the combined row has
                // been added.
                dclPersonCnt = getHolderOrMandataryPersonCnt(ExcelDataTablesOfSheetNo1.SummaryLive, A_B_SHARES_TYPE.A_SHARES);
                dclHoldingCnt = getHolderOrMandataryHoldingCnt(ExcelDataTablesOfSheetNo1.SummaryLive, A_B_SHARES_TYPE.A_SHARES);
                strHoldingRatio = getHolderOrMandataryHoldingRatio(dclHoldingCnt, A_B_SHARES_TYPE.A_SHARES);

                VoteHolderInfo = rtnDt.NewRow();
                // The breakdown labels are the same in all three tables. Only the first row's
                // label names the attendance channel.
                VoteHolderInfo["统计内容"] = "其中：A股股东及股东授权代理人";
                VoteHolderInfo["参加表决的股东及股东授权代理人（人数）"] = dclPersonCnt.ToString("#,##0");
                VoteHolderInfo["所代表的股份数量总数（股数）"] = dclHoldingCnt.ToString("#,##0");
                VoteHolderInfo["所代表的股份比例（占各自类别股本比例）"] = strHoldingRatio;
                rtnDt.Rows.Add(VoteHolderInfo);

                // The B-share ratio uses the B-share total as its denominator, so the combined, A
                // and B percentages do not have to add up.
                dclPersonCnt = getHolderOrMandataryPersonCnt(ExcelDataTablesOfSheetNo1.SummaryLive, A_B_SHARES_TYPE.B_SHARES);
                dclHoldingCnt = getHolderOrMandataryHoldingCnt(ExcelDataTablesOfSheetNo1.SummaryLive, A_B_SHARES_TYPE.B_SHARES);
                strHoldingRatio = getHolderOrMandataryHoldingRatio(dclHoldingCnt, A_B_SHARES_TYPE.B_SHARES);

                VoteHolderInfo = rtnDt.NewRow();
                VoteHolderInfo["统计内容"] = "其中：B股股东及股东授权代理人";
                VoteHolderInfo["参加表决的股东及股东授权代理人（人数）"] = dclPersonCnt.ToString("#,##0");
                VoteHolderInfo["所代表的股份数量总数（股数）"] = dclHoldingCnt.ToString("#,##0");
                VoteHolderInfo["所代表的股份比例（占各自类别股本比例）"] = strHoldingRatio;
                rtnDt.Rows.Add(VoteHolderInfo);
            }
            // The end of the live table build is logged before the table is returned.
            this.m_Logger.Info("会议结果 取得现场出席情况汇总 结束");
            return rtnDt;
        }

        /// <summary>
        /// 取得现场和网络出席情况汇总
        /// </summary>
        /// <returns></returns>
        public DataTable getSummaryLiveAndNetDataTable()
        {
            // Same construction again, with the SummaryLiveAndNet part passed to each helper.
            this.m_Logger.Info("会议结果 取得现场和网络出席情况汇总 开始");
            DataTable rtnDt = new DataTable();
            rtnDt.Columns.Add("统计内容");
            rtnDt.Columns.Add("参加表决的股东及股东授权代理人（人数）");
            rtnDt.Columns.Add("所代表的股份数量总数（股数）");
            rtnDt.Columns.Add("所代表的股份比例（占各自类别股本比例）");

            DataRow VoteHolderInfo;

            // The mode values have the same meaning here as in the live and net builders.
            if (Context.a_b_distinguish == "0")
            {
                // SummaryLiveAndNet lets the helpers count live and net attendance together for
                // the A shares.
                decimal dclPersonCnt = getHolderOrMandataryPersonCnt(ExcelDataTablesOfSheetNo1.SummaryLiveAndNet, A_B_SHARES_TYPE.A_SHARES);
                decimal dclHoldingCnt = getHolderOrMandataryHoldingCnt(ExcelDataTablesOfSheetNo1.SummaryLiveAndNet, A_B_SHARES_TYPE.A_SHARES);
                string strHoldingRatio = getHolderOrMandataryHoldingRatio(dclHoldingCnt, A_B_SHARES_TYPE.A_SHARES);

                VoteHolderInfo = rtnDt.NewRow();
                // This label names the combined live-and-net total. The breakdown rows below reuse
                // the shared labels.
                VoteHolderInfo["统计内容"] = "现场和网络参加投票表决的总体情况";
                VoteHolderInfo["参加表决的股东及股东授权代理人（人数）"] = dclPersonCnt.ToString("#,##0");
                VoteHolderInfo["所代表的股份数量总数（股数）"] = dclHoldingCnt.ToString("#,##0");
                VoteHolderInfo["所代表的股份比例（占各自类别股本比例）"] = strHoldingRatio;
                rtnDt.Rows.Add(VoteHolderInfo);
            }
            else if (Context.a_b_distinguish == "1")
            {
                // Mode "1" again gives one B-share row carrying the overall label.
                decimal dclPersonCnt = getHolderOrMandataryPersonCnt(ExcelDataTablesOfSheetNo1.SummaryLiveAndNet, A_B_SHARES_TYPE.B_SHARES);
                decimal dclHoldingCnt = getHolderOrMandataryHoldingCnt(ExcelDataTablesOfSheetNo1.SummaryLiveAndNet, A_B_SHARES_TYPE.B_SHARES);
                string strHoldingRatio = getHolderOrMandataryHoldingRatio(dclHoldingCnt, A_B_SHARES_TYPE.B_SHARES);

                VoteHolderInfo = rtnDt.NewRow();
                VoteHolderInfo["统计内容"] = "现场和网络参加投票表决的总体情况";
                VoteHolderInfo["参加表决的股东及股东授权代理人（人数）"] = dclPersonCnt.ToString("#,##0");
                VoteHolderInfo["所代表的股份数量总数（股数）"] = dclHoldingCnt.ToString("#,##0");
                VoteHolderInfo["所代表的股份比例（占各自类别股本比例）"] = strHoldingRatio;
                rtnDt.Rows.Add(VoteHolderInfo);
            }
            else if (Context.a_b_distinguish == "2")
            {
                // In mode "2", this table and the other two each make three ratio calls, and each
                // of those issues its own total-count query.
                decimal dclPersonCnt = getHolderOrMandataryPersonCnt(ExcelDataTablesOfSheetNo1.SummaryLiveAndNet, A_B_SHARES_TYPE.A_B_SHARES);
                decimal dclHoldingCnt = getHolderOrMandataryHoldingCnt(ExcelDataTablesOfSheetNo1.SummaryLiveAndNet, A_B_SHARES_TYPE.A_B_SHARES);
                string strHoldingRatio = getHolderOrMandataryHoldingRatio(dclHoldingCnt, A_B_SHARES_TYPE.A_B_SHARES);

                VoteHolderInfo = rtnDt.NewRow();
                VoteHolderInfo["统计内容"] = "现场和网络参加投票表决的总体情况";
                VoteHolderInfo["参加表决的股东及股东授权代理人（人数）"] = dclPersonCnt.ToString("#,##0");
                VoteHolderInfo["所代表的股份数量总数（股数）"] = dclHoldingCnt.ToString("#,##0");
                VoteHolderInfo["所代表的股份比例（占各自类别股本比例）"] = strHoldingRatio;
                rtnDt.Rows.Add(VoteHolderInfo);

                // A-share values for the combined channel replace the totals held in the reused
                // locals.
                dclPersonCnt = getHolderOrMandataryPersonCnt(ExcelDataTablesOfSheetNo1.SummaryLiveAndNet, A_B_SHARES_TYPE.A_SHARES);
                dclHoldingCnt = getHolderOrMandataryHoldingCnt(ExcelDataTablesOfSheetNo1.SummaryLiveAndNet, A_B_SHARES_TYPE.A_SHARES);
                strHoldingRatio = getHolderOrMandataryHoldingRatio(dclHoldingCnt, A_B_SHARES_TYPE.A_SHARES);

                VoteHolderInfo = rtnDt.NewRow();
                VoteHolderInfo["统计内容"] = "其中：A股股东及股东授权代理人";
                VoteHolderInfo["参加表决的股东及股东授权代理人（人数）"] = dclPersonCnt.ToString("#,##0");
                VoteHolderInfo["所代表的股份数量总数（股数）"] = dclHoldingCnt.ToString("#,##0");
                VoteHolderInfo["所代表的股份比例（占各自类别股本比例）"] = strHoldingRatio;
                rtnDt.Rows.Add(VoteHolderInfo);

                // B-share values for the combined channel make the last row.
                dclPersonCnt = getHolderOrMandataryPersonCnt(ExcelDataTablesOfSheetNo1.SummaryLiveAndNet, A_B_SHARES_TYPE.B_SHARES);
                dclHoldingCnt = getHolderOrMandataryHoldingCnt(ExcelDataTablesOfSheetNo1.SummaryLiveAndNet, A_B_SHARES_TYPE.B_SHARES);
                strHoldingRatio = getHolderOrMandataryHoldingRatio(dclHoldingCnt, A_B_SHARES_TYPE.B_SHARES);

                VoteHolderInfo = rtnDt.NewRow();
                VoteHolderInfo["统计内容"] = "其中：B股股东及股东授权代理人";
                VoteHolderInfo["参加表决的股东及股东授权代理人（人数）"] = dclPersonCnt.ToString("#,##0");
                VoteHolderInfo["所代表的股份数量总数（股数）"] = dclHoldingCnt.ToString("#,##0");
                VoteHolderInfo["所代表的股份比例（占各自类别股本比例）"] = strHoldingRatio;
                rtnDt.Rows.Add(VoteHolderInfo);
            }
            // The finished combined table is returned with zero to three rows, depending on the
            // mode.
            this.m_Logger.Info("会议结果 取得现场和网络出席情况汇总 结束");
            return rtnDt;
        }

        /// <summary>
        /// 取得所代表的股份比例（占各自类别股本比例）
        /// </summary>
        /// <param name="dclHoldingCnt"></param>
        /// <param name="abType"></param>
        /// <returns></returns>
        public string getHolderOrMandataryHoldingRatio(decimal dclHoldingCnt, A_B_SHARES_TYPE abType)
        {
            // Called once for every summary row, so this message appears up to three times per
            // table.
            this.m_Logger.Info("会议结果 取得所代表的股份比例（占各自类别股本比例） 开始");
            // "0.0000%" is the default result and also the value returned when the class total is
            // zero.
            string rtnStr = "0.0000%";
            decimal totalCnt = new decimal();
            // A fresh DAO is made for each ratio, so the class total is queried again on every
            // call.
            MTGProgressMeetingResultDAO pMTGMeetingResDAO = new MTGProgressMeetingResultDAO();
            // The denominator is the total share count for this meeting and share class. For
            // A_B_SHARES the DAO supplies the combined total.
            totalCnt = pMTGMeetingResDAO.getTotalCnt(Context.currentMeetingID, abType);
            // The zero guard matters because double division by zero does not throw; without it
            // the text would be an infinity or NaN value followed by "%".
            if (totalCnt == 0.0000M)
            {
                rtnStr = "0.0000%";
            }
            else
            {
                // Both decimals are turned into doubles through their string form, and the holding
                // is multiplied by 100 before dividing. For example, 1234567 of 10000000 gives
                // 12.34567, which "#0.0000" writes as "12.3457%"; 5 of 10000 gives "0.0500%",
                // since the format keeps one integer digit.
                rtnStr = (double.Parse(dclHoldingCnt.ToString()) * 100 / double.Parse(totalCnt.ToString())).ToString("#0.0000") + "%";
            }
            this.m_Logger.Info("会议结果 取得所代表的股份比例（占各自类别股本比例） 结束");
            // Callers store this string directly in the ratio column without reformatting it.
            return rtnStr;
        }
    }
}
