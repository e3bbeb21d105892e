/*
 * Builds the vote-summary data for a meeting-result workbook and supplies share and head counts
 * for its summary sheet. The two public methods pick a data-access query by report section (live,
 * net, or both) and share class, and return zero when no branch matches. The two private builders
 * read every motion of the current meeting, query per-motion counts, and turn them into display
 * strings with percentage ratios; the whole-meeting builder also adds a pass or fail verdict. Each
 * builder then copies its rows into a DataTable stored in _htExcelSheetPageAndContents under a
 * sheet number. Every query is scoped by Context.currentMeetingID, so it must be set before any of
 * these methods run.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using SolnoLor.Business.Common;
using static SolnoLor.Business.Common.Constant;
using SolnoLor.Business.Common.Function.Excel.NPOIExcel;
using SolnoLor.Business.DAO.MTGProgress;
using SolnoLor.Business.DTO.Common;
using SolnoLor.Business.DTO.MTGProgress;
using SolnoLor.Business.Entity.SingleTable;

namespace SolnoLor.Business.Services.MTGProgress
{
    public partial class MTGProgressMeetingResultService
    {
        /// <summary>
        /// 通过会议ID，取得现场+网络持所代表的股份数量总数（股数）
        /// </summary>
        /// <param name="excelPart">Excel的表名</param>
        /// <param name="abType">Excel的股份分类</param>
        /// <returns>所代表的股份数量总数</returns>
        public decimal getHolderOrMandataryHoldingCnt(ExcelDataTablesOfSheetNo1 excelPart, A_B_SHARES_TYPE abType)
        {
            m_Logger.Info("会议结果 取得所代表的股份数量总数（股数） 开始");
            // The total starts at zero and stays zero when excelPart is not one of the three
            // summary sections or abType is not one of the three share types, so an unhandled
            // combination returns 0 rather than raising an error.
            decimal llTotalCnt = 0;
            MTGProgressMeetingResultDAO DAO = new MTGProgressMeetingResultDAO();
            if (excelPart == ExcelDataTablesOfSheetNo1.SummaryLiveAndNet)
            {
                // Each inner branch passes on the same share type it tested. The result is
                // therefore the section's query called with abType itself, whenever abType is
                // A_SHARES, B_SHARES or A_B_SHARES.
                if (abType == A_B_SHARES_TYPE.A_SHARES)
                {
                    llTotalCnt = DAO.getLiveAndNetHoldingCnt(Context.currentMeetingID, A_B_SHARES_TYPE.A_SHARES);
                }
                else if (abType == A_B_SHARES_TYPE.B_SHARES)
                {
                    llTotalCnt = DAO.getLiveAndNetHoldingCnt(Context.currentMeetingID, A_B_SHARES_TYPE.B_SHARES);
                }
                else if (abType == A_B_SHARES_TYPE.A_B_SHARES)
                {
                    llTotalCnt = DAO.getLiveAndNetHoldingCnt(Context.currentMeetingID, A_B_SHARES_TYPE.A_B_SHARES);
                }
            }
            else if (excelPart == ExcelDataTablesOfSheetNo1.SummaryLive)
            {
                // The live-only section uses the live holding query with the same share-type
                // mapping as above.
                if (abType == A_B_SHARES_TYPE.A_SHARES)
                {
                    llTotalCnt = DAO.getLiveHoldingCnt(Context.currentMeetingID, A_B_SHARES_TYPE.A_SHARES);
                }
                else if (abType == A_B_SHARES_TYPE.B_SHARES)
                {
                    llTotalCnt = DAO.getLiveHoldingCnt(Context.currentMeetingID, A_B_SHARES_TYPE.B_SHARES);
                }
                else if (abType == A_B_SHARES_TYPE.A_B_SHARES)
                {
                    llTotalCnt = DAO.getLiveHoldingCnt(Context.currentMeetingID, A_B_SHARES_TYPE.A_B_SHARES);
                }
            }
            else if (excelPart == ExcelDataTablesOfSheetNo1.SummaryNet)
            {
                // The net-only section uses the net holding query with the same share-type
                // mapping.
                if (abType == A_B_SHARES_TYPE.A_SHARES)
                {
                    llTotalCnt = DAO.getNetHoldingCnt(Context.currentMeetingID, A_B_SHARES_TYPE.A_SHARES);
                }
                else if (abType == A_B_SHARES_TYPE.B_SHARES)
                {
                    llTotalCnt = DAO.getNetHoldingCnt(Context.currentMeetingID, A_B_SHARES_TYPE.B_SHARES);
                }
                else if (abType == A_B_SHARES_TYPE.A_B_SHARES)
                {
                    llTotalCnt = DAO.getNetHoldingCnt(Context.currentMeetingID, A_B_SHARES_TYPE.A_B_SHARES);
                }
            }
            m_Logger.Info("会议结果 取得所代表的股份数量总数（股数） 结束");
            return llTotalCnt;
        }

        /// <summary>
        /// 通过会议ID，取得现场+网络持所代表的股份数量总数（人数）
        /// </summary>
        /// <param name="excelPart">Excel的表名</param>
        /// <param name="abType">Excel的股份分类</param>
        /// <returns>所代表的股份数量总数（人数）</returns>
        public decimal getHolderOrMandataryPersonCnt(ExcelDataTablesOfSheetNo1 excelPart, A_B_SHARES_TYPE abType)
        {
            m_Logger.Info("会议结果 取得参加表决的股东及股东授权代理人（人数） 开始");
            // The method has the same branch structure as the holding count, but calls the
            // person-count queries. The head count is returned as a decimal and defaults to 0 for
            // any unmatched section or share type.
            decimal llTotalCnt = 0;
            MTGProgressMeetingResultDAO DAO = new MTGProgressMeetingResultDAO();
            if (excelPart == ExcelDataTablesOfSheetNo1.SummaryLiveAndNet)
            {
                if (abType == A_B_SHARES_TYPE.A_SHARES)
                {
                    llTotalCnt = DAO.getLiveAndNetPersonCnt(Context.currentMeetingID, A_B_SHARES_TYPE.A_SHARES);
                }
                else if (abType == A_B_SHARES_TYPE.B_SHARES)
                {
                    llTotalCnt = DAO.getLiveAndNetPersonCnt(Context.currentMeetingID, A_B_SHARES_TYPE.B_SHARES);
                }
                else if (abType == A_B_SHARES_TYPE.A_B_SHARES)
                {
                    llTotalCnt = DAO.getLiveAndNetPersonCnt(Context.currentMeetingID, A_B_SHARES_TYPE.A_B_SHARES);
                }
            }
            else if (excelPart == ExcelDataTablesOfSheetNo1.SummaryLive)
            {
                if (abType == A_B_SHARES_TYPE.A_SHARES)
                {
                    llTotalCnt = DAO.getLivePersonCnt(Context.currentMeetingID, A_B_SHARES_TYPE.A_SHARES);
                }
                else if (abType == A_B_SHARES_TYPE.B_SHARES)
                {
                    llTotalCnt = DAO.getLivePersonCnt(Context.currentMeetingID, A_B_SHARES_TYPE.B_SHARES);
                }
                else if (abType == A_B_SHARES_TYPE.A_B_SHARES)
                {
                    llTotalCnt = DAO.getLivePersonCnt(Context.currentMeetingID, A_B_SHARES_TYPE.A_B_SHARES);
                }
            }
            else if (excelPart == ExcelDataTablesOfSheetNo1.SummaryNet)
            {
                if (abType == A_B_SHARES_TYPE.A_SHARES)
                {
                    llTotalCnt = DAO.getNetPersonCnt(Context.currentMeetingID, A_B_SHARES_TYPE.A_SHARES);
                }
                else if (abType == A_B_SHARES_TYPE.B_SHARES)
                {
                    llTotalCnt = DAO.getNetPersonCnt(Context.currentMeetingID, A_B_SHARES_TYPE.B_SHARES);
                }
                else if (abType == A_B_SHARES_TYPE.A_B_SHARES)
                {
                    llTotalCnt = DAO.getNetPersonCnt(Context.currentMeetingID, A_B_SHARES_TYPE.A_B_SHARES);
                }
            }
            m_Logger.Info("会议结果 取得参加表决的股东及股东授权代理人（人数） 结束");
            return llTotalCnt;
        }

        //该方法通过调用后台函数完成数据整理
        /// <summary>
        /// 【汇总表决结果】sheet数据做成
        /// </summary>
        private void makeSummaryVoteResultsData()
        {
            m_Logger.Info("会议结果 【汇总表决结果】sheet数据做成 开始");

            // The method works in two passes: the first builds one DTO of display strings per
            // motion, and the second formats those strings into rows of this table.
            DataTable dtAll = new DataTable();
            DataRow dtRowAll;

            List<MTGProgressMeetingResultDTO> lstMeetingResult = new List<MTGProgressMeetingResultDTO>();
            MTGProgressMeetingResultDTO entity;
            MTGProgressMeetingResultDAO DAO = new MTGProgressMeetingResultDAO();

            ObservableCollection<motionInfoEntity> meetingInfoList = new ObservableCollection<motionInfoEntity>();

            //从“议案信息表 meetingInfo ” 表中取得特定会议的所有议案
            meetingInfoList = DAO.getAllMotionInfoList(Context.currentMeetingID);
            decimal llAvoidVoteCnt;

            // VoteStatusYesRatio is assigned and read only in the non-cumulative branch, where it
            // drives the pass or fail verdict.
            decimal VoteStatusYesRatio;
            foreach (motionInfoEntity meetingInfoEntity in meetingInfoList)
            {
                // Each motion gets a fresh DTO, and its number and name are copied whether or not
                // it is voted on.
                entity = new MTGProgressMeetingResultDTO();
                entity.motion_no = meetingInfoEntity.motion_no;
                entity.motion_name = meetingInfoEntity.motion_name;

                //无需表决的议案，没有那些数据
                if (meetingInfoEntity.need_vote == 0)
                {
                    // For a motion that is not voted on, every figure is "--". The second pass
                    // recognises "--" and copies it unformatted instead of parsing it as a number.
                    entity.avoid_vote_cnt = "--";
                    entity.effective_vote_cnt = "--";
                    entity.vote_status_yes_cnt = "--";
                    entity.vote_status_yes_ratio = "--";
                    entity.vote_status_no_cnt = "--";
                    entity.vote_status_no_ratio = "--";
                    entity.vote_status_waive_cnt = "--";
                    entity.vote_status_waive_ratio = "--";
                    entity.vote_result = "--";
                    entity.vote_remark = "该议案不表决";
                }
                else
                {
                    //押出议案了的持股数量，当议案是非累积投票议案就是关联股东的持股数
                    llAvoidVoteCnt = DAO.getAvoidVoteCnt(Context.currentMeetingID, meetingInfoEntity.motion_id);
                    // A zero withheld count is shown as "--" rather than 0. A non-zero count is
                    // kept as a plain decimal string and gets thousands separators in the second
                    // pass.
                    if (llAvoidVoteCnt == 0)
                    {
                        entity.avoid_vote_cnt = "--";
                    }
                    else
                    {
                        entity.avoid_vote_cnt = llAvoidVoteCnt.ToString();
                    }

                    //此处需要计算【有效表决股数】
                    entity.effective_vote_cnt = DAO.getEffectiveVoteCnt(Context.currentMeetingID, meetingInfoEntity.father_motion_id, meetingInfoEntity.motion_id, (int)meetingInfoEntity.motion_type, true);

                    //此处需要计算【有效表决股数】
                    entity.effective_vote_cnt_compute_ratio = DAO.getEffectiveVoteCnt(Context.currentMeetingID, meetingInfoEntity.father_motion_id, meetingInfoEntity.motion_id, (int)meetingInfoEntity.motion_type, false);
                    // Two effective counts are fetched above, one with the last argument true and
                    // one with false. The true one fills the 可表决股数 column for every voting motion,
                    // while only cumulative motions divide by the false one when computing the yes
                    // ratio.
                    if (meetingInfoEntity.motion_type == (int)Constant.MotionType.Cumulative)
                    {
                        // A cumulative motion gets only a yes count and yes ratio. Its no, waive,
                        // result and remark fields are set to empty strings, so those cells stay
                        // blank and no verdict is given.
                        entity.vote_status_yes_cnt = DAO.getVoteResultCnt(Context.currentMeetingID, meetingInfoEntity.motion_id, 1, (int)meetingInfoEntity.motion_type);
                        // A divisor of "0" or an empty string gives "0.0000%" directly, which
                        // avoids a DivideByZeroException from decimal division.
                        if ((entity.effective_vote_cnt_compute_ratio == "0") || (string.IsNullOrEmpty(entity.effective_vote_cnt_compute_ratio)))
                        {
                            entity.vote_status_yes_ratio = "0.0000%";
                        }
                        else
                        {
                            // For example, yes "2500000" over "10000000" gives 2500000 * 100 /
                            // 10000000 = 25. Math.Round to 4 places leaves 25, and "#0.0000"
                            // renders it as "25.0000%".
                            entity.vote_status_yes_ratio = (Math.Round(Convert.ToDecimal(entity.vote_status_yes_cnt) * 100 / Convert.ToDecimal(entity.effective_vote_cnt_compute_ratio), 4)).ToString("#0.0000") + "%";
                        }
                        entity.vote_status_no_cnt = "";
                        entity.vote_status_no_ratio = "";
                        entity.vote_status_waive_cnt = "";
                        entity.vote_status_waive_ratio = "";
                        entity.vote_result = "";
                        entity.vote_remark = "";
                    }
                    else
                    {
                        // Non-cumulative motions fetch the yes, no and waive counts by passing 1,
                        // 0 and 2 as the third argument. All three ratios divide by
                        // effective_vote_cnt.
                        entity.vote_status_yes_cnt = DAO.getVoteResultCnt(Context.currentMeetingID, meetingInfoEntity.motion_id, 1, (int)meetingInfoEntity.motion_type);
                        if ((entity.effective_vote_cnt == "0") || (string.IsNullOrEmpty(entity.effective_vote_cnt)))
                        {
                            entity.vote_status_yes_ratio = "0.0000%";
                            // Setting the ratio to 0 here makes a motion with no eligible shares
                            // fail under either threshold, because 0 > 50 and 0 >= 66.67 are both
                            // false.
                            VoteStatusYesRatio = 0;
                        }
                        else
                        {
                            // For example, 1 yes out of 3 eligible gives 33.3333..., which rounds
                            // to 33.3333 and displays as "33.3333%". Math.Round on decimal rounds
                            // exact halves to the even digit by default.
                            entity.vote_status_yes_ratio = (Math.Round(Convert.ToDecimal(entity.vote_status_yes_cnt) * 100 / Convert.ToDecimal(entity.effective_vote_cnt), 4)).ToString("#0.0000") + "%";
                            // This recomputes the figure as a decimal for the pass test. It is not
                            // rounded, so the pass or fail decision uses the exact ratio rather
                            // than the 4-place figure shown on the sheet.
                            VoteStatusYesRatio = Convert.ToDecimal(entity.vote_status_yes_cnt) * 100 / Convert.ToDecimal(entity.effective_vote_cnt);
                        }

                        // The no ratio uses the same zero guard and 4-place rounding as the yes
                        // ratio, but it plays no part in the verdict.
                        entity.vote_status_no_cnt = DAO.getVoteResultCnt(Context.currentMeetingID, meetingInfoEntity.motion_id, 0, (int)meetingInfoEntity.motion_type);
                        if ((entity.effective_vote_cnt == "0") || (string.IsNullOrEmpty(entity.effective_vote_cnt)))
                        {
                            entity.vote_status_no_ratio = "0.0000%";
                        }
                        else
                        {
                            entity.vote_status_no_ratio = (Math.Round(Convert.ToDecimal(entity.vote_status_no_cnt) * 100 / Convert.ToDecimal(entity.effective_vote_cnt), 4)).ToString("#0.0000") + "%";
                        }

                        // The three ratios are rounded independently, so their displayed sum can
                        // miss 100%. With yes, no and waive at 1 each out of 3, each shows
                        // 33.3333%, which totals 99.9999%.
                        entity.vote_status_waive_cnt = DAO.getVoteResultCnt(Context.currentMeetingID, meetingInfoEntity.motion_id, 2, (int)meetingInfoEntity.motion_type);
                        if ((entity.effective_vote_cnt == "0") || (string.IsNullOrEmpty(entity.effective_vote_cnt)))
                        {
                            entity.vote_status_waive_ratio = "0.0000%";
                        }
                        else
                        {
                            entity.vote_status_waive_ratio = (Math.Round(Convert.ToDecimal(entity.vote_status_waive_cnt) * 100 / Convert.ToDecimal(entity.effective_vote_cnt), 4)).ToString("#0.0000") + "%";
                        }

                        // The verdict threshold depends on motion_type: General motions use the
                        // simple-majority test, and any other non-cumulative type uses the
                        // two-thirds test.
                        if (meetingInfoEntity.motion_type == (int)Constant.MotionType.General)//普通议案
                        {
                            // A type 0 motion passes only when the unrounded yes ratio is strictly
                            // above 50, so exactly half fails. No rounding happens first: 5,000,001
                            // yes out of 10,000,000 eligible is 50.00001%, which passes even though
                            // the sheet shows 50.0000%.
                            if (VoteStatusYesRatio > Convert.ToDecimal(50))
                            {
                                entity.vote_result = "通过";
                            }
                            else
                            {
                                entity.vote_result = "不通过";
                            }
                        }
                        else
                        {
                            // The pass line for motions other than type 0 is two thirds or more,
                            // checked on the unrounded ratio. For example, 2 of 3 eligible shares
                            // voting for is exactly two thirds and passes, while 66.66665% fails
                            // although the sheet shows 66.6667%.
                            if (VoteStatusYesRatio >= Convert.ToDecimal(200) / 3)
                            {
                                entity.vote_result = "通过";
                            }
                            else
                            {
                                entity.vote_result = "不通过";
                            }
                        }
                        // Voting non-cumulative motions carry an empty remark; only non-voting
                        // motions get the fixed remark text.
                        entity.vote_remark = "";
                    }
                }

                // Rows keep the order in which getAllMotionInfoList returned the motions.
                lstMeetingResult.Add(entity);
            }

            //加入【议案序号】栏目
            dtAll.Columns.Add("议案编号");
            //加入【议案名称】栏目
            dtAll.Columns.Add("议案名称");
            //加入【关联股东持股数(减)】栏目
            dtAll.Columns.Add("关联股东持股数(减)");
            //加入【可表决股数】栏目
            dtAll.Columns.Add("可表决股数");
            //加入【同意(股数)】栏目
            dtAll.Columns.Add("同意");
            //加入【同意比例(股数)】栏目
            dtAll.Columns.Add("同意比例");
            //加入【反对(股数)】栏目
            dtAll.Columns.Add("反对");
            //加入【反对比例(股数)】栏目
            dtAll.Columns.Add("反对比例");
            //加入【弃权票数(股数)】栏目
            dtAll.Columns.Add("弃权");
            //加入【弃权比例(股数)】栏目
            dtAll.Columns.Add("弃权比例");
            //加入【表决结果(股数)】栏目
            dtAll.Columns.Add("表决结果");
            //加入【备注(股数)】栏目
            dtAll.Columns.Add("备注");


            //取得议案信息
            foreach (MTGProgressMeetingResultDTO item in lstMeetingResult)
            {
                // A count field that is "--" or empty is copied as is. Any other value is parsed
                // and formatted with "#,##0", so "1234567" becomes "1,234,567".
                dtRowAll = dtAll.NewRow();
                dtRowAll["议案编号"] = item.motion_no;
                dtRowAll["议案名称"] = item.motion_name;
                if ((item.avoid_vote_cnt == "--") || (string.IsNullOrEmpty(item.avoid_vote_cnt)))
                {
                    dtRowAll["关联股东持股数(减)"] = item.avoid_vote_cnt;
                }
                else
                {
                    // Convert.ToDecimal throws FormatException on a non-numeric string. Only "--"
                    // and empty values are skipped, so every other count coming from the DAO must
                    // parse as a number.
                    dtRowAll["关联股东持股数(减)"] = Convert.ToDecimal(item.avoid_vote_cnt).ToString("#,##0");
                }
                if ((item.effective_vote_cnt == "--") || (string.IsNullOrEmpty(item.effective_vote_cnt)))
                {
                    dtRowAll["可表决股数"] = item.effective_vote_cnt;
                }
                else
                {
                    dtRowAll["可表决股数"] = Convert.ToDecimal(item.effective_vote_cnt).ToString("#,##0");
                }
                if ((item.vote_status_yes_cnt == "--") || (string.IsNullOrEmpty(item.vote_status_yes_cnt)))
                {
                    dtRowAll["同意"] = item.vote_status_yes_cnt;
                }
                else
                {
                    dtRowAll["同意"] = Convert.ToDecimal(item.vote_status_yes_cnt).ToString("#,##0");
                }
                // Ratio fields are already formatted strings with a trailing "%" and are copied
                // unchanged.
                dtRowAll["同意比例"] = item.vote_status_yes_ratio;
                if ((item.vote_status_no_cnt == "--") || (string.IsNullOrEmpty(item.vote_status_no_cnt)))
                {
                    dtRowAll["反对"] = item.vote_status_no_cnt;
                }
                else
                {
                    dtRowAll["反对"] = Convert.ToDecimal(item.vote_status_no_cnt).ToString("#,##0");
                }
                dtRowAll["反对比例"] = item.vote_status_no_ratio;
                if ((item.vote_status_waive_cnt == "--") || (string.IsNullOrEmpty(item.vote_status_waive_cnt)))
                {
                    dtRowAll["弃权"] = item.vote_status_waive_cnt;
                }
                else
                {
                    dtRowAll["弃权"] = Convert.ToDecimal(item.vote_status_waive_cnt).ToString("#,##0");
                }
                dtRowAll["弃权比例"] = item.vote_status_waive_ratio;
                // The result is "通过" or "不通过" for non-cumulative motions, empty for cumulative
                // ones, and "--" for motions not voted on.
                dtRowAll["表决结果"] = item.vote_result;
                dtRowAll["备注"] = item.vote_remark;
                dtAll.Rows.Add(dtRowAll);
            }
            // The finished table becomes the content of sheet No2.
            _htExcelSheetPageAndContents.Add((int)ExcelSheetNo.No2, dtAll);
            m_Logger.Info("会议结果 【汇总表决结果】sheet数据做成 结束");
        }

        //该方法通过调用后台函数完成数据整理
        /// <summary>
        /// 【汇总表决结果A或B股】sheet数据做成
        /// </summary>
        /// <param name="iA_BKbn">股份类型 0：A股，1：B股</param>
        private void makeSummaryVoteResultsByAOrBData(int iA_BKbn)
        {
            // This follows the same two-pass build as the whole-meeting sheet, but every count
            // query also receives iA_BKbn to restrict it to one share class. This sheet has no
            // verdict and no 表决结果 column.
            m_Logger.Info("会议结果 【汇总表决结果A或B股】sheet数据做成 开始");

            DataTable dtAll = new DataTable();
            DataRow dtRowAll;

            List<MTGProgressMeetingResultDTO> lstMeetingResult = new List<MTGProgressMeetingResultDTO>();
            MTGProgressMeetingResultDTO entity;
            MTGProgressMeetingResultDAO DAO = new MTGProgressMeetingResultDAO();

            ObservableCollection<motionInfoEntity> meetingInfoList = new ObservableCollection<motionInfoEntity>();

            //从“议案信息表 meetingInfo ” 表中取得特定会议的所有议案
            meetingInfoList = DAO.getAllMotionInfoList(Context.currentMeetingID);
            decimal llAvoidVoteCnt;
            foreach (motionInfoEntity meetingInfoEntity in meetingInfoList)
            {
                entity = new MTGProgressMeetingResultDTO();
                entity.motion_no = meetingInfoEntity.motion_no;
                entity.motion_name = meetingInfoEntity.motion_name;

                //无需表决的议案，没有那些数据
                if (meetingInfoEntity.need_vote == 0)
                {
                    // Unlike the whole-meeting builder, this branch leaves vote_result unset;
                    // nothing here reads it, because the table has no result column.
                    entity.avoid_vote_cnt = "--";
                    entity.effective_vote_cnt = "--";
                    entity.vote_status_yes_cnt = "--";
                    entity.vote_status_yes_ratio = "--";
                    entity.vote_status_no_cnt = "--";
                    entity.vote_status_no_ratio = "--";
                    entity.vote_status_waive_cnt = "--";
                    entity.vote_status_waive_ratio = "--";
                    entity.vote_remark = "该议案不表决";
                }
                else
                {
                    //押出议案了的持股数量，当议案是非累积投票议案就是关联股东的持股数
                    llAvoidVoteCnt = DAO.getAvoidVoteCntByAOrB(Context.currentMeetingID, meetingInfoEntity.motion_id, iA_BKbn);
                    // A zero withheld count for this share class is shown as "--", the same as on
                    // the whole-meeting sheet.
                    if (llAvoidVoteCnt == 0)
                    {
                        entity.avoid_vote_cnt = "--";
                    }
                    else
                    {
                        entity.avoid_vote_cnt = llAvoidVoteCnt.ToString();
                    }

                    //此处需要计算【有效表决股数】
                    entity.effective_vote_cnt = DAO.getEffectiveVoteCntByAOrB(Context.currentMeetingID, meetingInfoEntity.father_motion_id, meetingInfoEntity.motion_id, (int)meetingInfoEntity.motion_type, iA_BKbn, true);

                    //此处需要计算【有效表决股数】
                    entity.effective_vote_cnt_compute_ratio = DAO.getEffectiveVoteCntByAOrB(Context.currentMeetingID, meetingInfoEntity.father_motion_id, meetingInfoEntity.motion_id, (int)meetingInfoEntity.motion_type, iA_BKbn, false);
                    // For cumulative motions, the yes ratio divides by the count fetched with
                    // false, and the other fields are blanked, matching the whole-meeting sheet.
                    if (meetingInfoEntity.motion_type == (int)Constant.MotionType.Cumulative)
                    {
                        entity.vote_status_yes_cnt = DAO.getVoteResultCntByAOrB(Context.currentMeetingID, meetingInfoEntity.motion_id, 1, (int)meetingInfoEntity.motion_type, iA_BKbn);
                        if ((entity.effective_vote_cnt_compute_ratio == "0") || (string.IsNullOrEmpty(entity.effective_vote_cnt_compute_ratio)))
                        {
                            entity.vote_status_yes_ratio = "0.0000%";
                        }
                        else
                        {
                            entity.vote_status_yes_ratio = (Math.Round(Convert.ToDecimal(entity.vote_status_yes_cnt) * 100 / Convert.ToDecimal(entity.effective_vote_cnt_compute_ratio), 4)).ToString("#0.0000") + "%";
                        }
                        entity.vote_status_no_cnt = "";
                        entity.vote_status_no_ratio = "";
                        entity.vote_status_waive_cnt = "";
                        entity.vote_status_waive_ratio = "";
                        entity.vote_result = "";
                        entity.vote_remark = "";
                    }
                    else
                    {
                        // No unrounded ratio is kept here, since this sheet makes no pass or fail
                        // decision.
                        entity.vote_status_yes_cnt = DAO.getVoteResultCntByAOrB(Context.currentMeetingID, meetingInfoEntity.motion_id, 1, (int)meetingInfoEntity.motion_type, iA_BKbn);
                        if ((entity.effective_vote_cnt == "0") || (string.IsNullOrEmpty(entity.effective_vote_cnt)))
                        {
                            entity.vote_status_yes_ratio = "0.0000%";

                        }
                        else
                        {
                            entity.vote_status_yes_ratio = (Math.Round(Convert.ToDecimal(entity.vote_status_yes_cnt) * 100 / Convert.ToDecimal(entity.effective_vote_cnt), 4)).ToString("#0.0000") + "%";

                        }

                        // The no count and ratio use the same zero guard and rounding as the
                        // whole-meeting sheet, limited to this share class.
                        entity.vote_status_no_cnt = DAO.getVoteResultCntByAOrB(Context.currentMeetingID, meetingInfoEntity.motion_id, 0, (int)meetingInfoEntity.motion_type, iA_BKbn);
                        if ((entity.effective_vote_cnt == "0") || (string.IsNullOrEmpty(entity.effective_vote_cnt)))
                        {
                            entity.vote_status_no_ratio = "0.0000%";
                        }
                        else
                        {
                            entity.vote_status_no_ratio = (Math.Round(Convert.ToDecimal(entity.vote_status_no_cnt) * 100 / Convert.ToDecimal(entity.effective_vote_cnt), 4)).ToString("#0.0000") + "%";
                        }

                        // The waive count uses third argument 2, as on the whole-meeting sheet.
                        entity.vote_status_waive_cnt = DAO.getVoteResultCntByAOrB(Context.currentMeetingID, meetingInfoEntity.motion_id, 2, (int)meetingInfoEntity.motion_type, iA_BKbn);
                        if ((entity.effective_vote_cnt == "0") || (string.IsNullOrEmpty(entity.effective_vote_cnt)))
                        {
                            entity.vote_status_waive_ratio = "0.0000%";
                        }
                        else
                        {
                            entity.vote_status_waive_ratio = (Math.Round(Convert.ToDecimal(entity.vote_status_waive_cnt) * 100 / Convert.ToDecimal(entity.effective_vote_cnt), 4)).ToString("#0.0000") + "%";
                        }

                        entity.vote_remark = "";
                    }
                }

                lstMeetingResult.Add(entity);
            }

            //加入【议案序号】栏目
            dtAll.Columns.Add("议案编号");
            //加入【议案名称】栏目
            dtAll.Columns.Add("议案名称");
            //加入【关联股东持股数(减)】栏目
            dtAll.Columns.Add("关联股东持股数(减)");
            //加入【可表决股数】栏目
            dtAll.Columns.Add("可表决股数");
            //加入【同意(股数)】栏目
            dtAll.Columns.Add("同意");
            //加入【同意比例(股数)】栏目
            dtAll.Columns.Add("同意比例");
            //加入【反对(股数)】栏目
            dtAll.Columns.Add("反对");
            //加入【反对比例(股数)】栏目
            dtAll.Columns.Add("反对比例");
            //加入【弃权票数(股数)】栏目
            dtAll.Columns.Add("弃权");
            //加入【弃权比例(股数)】栏目
            dtAll.Columns.Add("弃权比例");
            //加入【备注(股数)】栏目
            dtAll.Columns.Add("备注");


            //取得议案信息
            foreach (MTGProgressMeetingResultDTO item in lstMeetingResult)
            {
                // Formatting matches the whole-meeting sheet: "--" and empty values pass through,
                // and numeric counts get thousands separators.
                dtRowAll = dtAll.NewRow();
                dtRowAll["议案编号"] = item.motion_no;
                dtRowAll["议案名称"] = item.motion_name;
                if ((item.avoid_vote_cnt == "--") || (string.IsNullOrEmpty(item.avoid_vote_cnt)))
                {
                    dtRowAll["关联股东持股数(减)"] = item.avoid_vote_cnt;
                }
                else
                {
                    dtRowAll["关联股东持股数(减)"] = Convert.ToDecimal(item.avoid_vote_cnt).ToString("#,##0");
                }
                if ((item.effective_vote_cnt == "--") || (string.IsNullOrEmpty(item.effective_vote_cnt)))
                {
                    dtRowAll["可表决股数"] = item.effective_vote_cnt;
                }
                else
                {
                    dtRowAll["可表决股数"] = Convert.ToDecimal(item.effective_vote_cnt).ToString("#,##0");
                }
                if ((item.vote_status_yes_cnt == "--") || (string.IsNullOrEmpty(item.vote_status_yes_cnt)))
                {
                    dtRowAll["同意"] = item.vote_status_yes_cnt;
                }
                else
                {
                    dtRowAll["同意"] = Convert.ToDecimal(item.vote_status_yes_cnt).ToString("#,##0");
                }
                dtRowAll["同意比例"] = item.vote_status_yes_ratio;
                if ((item.vote_status_no_cnt == "--") || (string.IsNullOrEmpty(item.vote_status_no_cnt)))
                {
                    dtRowAll["反对"] = item.vote_status_no_cnt;
                }
                else
                {
                    dtRowAll["反对"] = Convert.ToDecimal(item.vote_status_no_cnt).ToString("#,##0");
                }
                dtRowAll["反对比例"] = item.vote_status_no_ratio;
                if ((item.vote_status_waive_cnt == "--") || (string.IsNullOrEmpty(item.vote_status_waive_cnt)))
                {
                    dtRowAll["弃权"] = item.vote_status_waive_cnt;
                }
                else
                {
                    dtRowAll["弃权"] = Convert.ToDecimal(item.vote_status_waive_cnt).ToString("#,##0");
                }
                dtRowAll["弃权比例"] = item.vote_status_waive_ratio;
                dtRowAll["备注"] = item.vote_remark;
                dtAll.Rows.Add(dtRowAll);
            }


            // A value of 0 stores the table as sheet No6. Any other value, not only 1, stores it
            // as sheet No7.
            if (iA_BKbn == 0)
            {
                _htExcelSheetPageAndContents.Add((int)ExcelSheetNo.No6,
                dtAll);
            }
            else
            {
                _htExcelSheetPageAndContents.Add((int)ExcelSheetNo.No7,
                    dtAll);
            }
            m_Logger.Info("会议结果 【汇总表决结果A或B股】sheet数据做成 结束");


        }
    }
}
