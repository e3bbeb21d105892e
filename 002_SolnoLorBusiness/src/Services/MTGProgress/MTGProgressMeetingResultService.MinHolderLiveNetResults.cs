/*
 * Builds the table data for three sheets of the meeting-result Excel workbook: small and medium
 * shareholder vote results, on-site vote results and online vote results. Each method reads the
 * current meeting's motion list through one MTGProgressMeetingResultDAO and fills one
 * MTGProgressMeetingResultDTO per motion with count and percentage strings. It then copies the DTO
 * list into a new DataTable with Chinese column headers. Each stores its table in the shared
 * _htExcelSheetPageAndContents under a fixed sheet key (3, 4 or 5). All three read
 * Context.currentMeetingID, so the meeting must be selected before any of them runs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using SolnoLor.Business.Common;
using SolnoLor.Business.DAO.MTGProgress;
using SolnoLor.Business.DTO.MTGProgress;
using SolnoLor.Business.Entity.SingleTable;

namespace SolnoLor.Business.Services.MTGProgress
{
    /// <summary>
    /// 会议进程 会议结果业务处理类
    /// </summary>
    public partial class MTGProgressMeetingResultService
    {
        /// <summary>
        /// 会议结果excel 【中小股东表决结果】sheet数据做成
        /// </summary>
        private void makeSmallAndMediumShareholdersVoteResultsData()
        {
            // Paired with the end log at the bottom of the method. If a DAO call or a decimal
            // conversion throws in between, only this start message is written and nothing is
            // stored under key 3.
            m_Logger.Info("会议结果 【中小股东表决结果】sheet数据做成 开始");

            // The table stays empty until every DTO has been computed. Columns added with only a
            // name get the default string type, so every cell holds text, including the formatted
            // counts and percentages.
            DataTable dataTable = new DataTable();
            // One row variable is reused for every motion; each pass of the second loop assigns it
            // a fresh row from NewRow before filling it.
            DataRow dr;
            // This list separates the two passes. The first loop fills one DTO per motion in the
            // order getAllMotionInfoList returns them, and the second loop turns each DTO into a
            // row, so sheet row order follows that motion order.
            List<MTGProgressMeetingResultDTO> listSmallAndMediumShareholdersVoteResults = new List<MTGProgressMeetingResultDTO>();
            MTGProgressMeetingResultDTO smallAndMediumShareholdersVoteResultsDTO;
            // A single DAO instance serves every query in this method, and every query is keyed by
            // Context.currentMeetingID plus the motion's own ids.
            MTGProgressMeetingResultDAO mtgProgressMeetingResultDAO = new MTGProgressMeetingResultDAO();

            // 议案表中取得会议结果list
            foreach (motionInfoEntity entity in mtgProgressMeetingResultDAO.getAllMotionInfoList(Context.currentMeetingID))
            {
                // A fresh DTO per motion, so no value from the previous motion can carry over.
                // Only the fields assigned on the branch taken below are filled.
                smallAndMediumShareholdersVoteResultsDTO = new MTGProgressMeetingResultDTO();
                smallAndMediumShareholdersVoteResultsDTO.motion_no = entity.motion_no;
                smallAndMediumShareholdersVoteResultsDTO.motion_name = entity.motion_name;

                // 如果不表决 全部统一显示“--”，备注显示“该议案不表决”
                if (entity.need_vote == 0)
                {
                    // A motion with need_vote 0 triggers no further DAO query. Every count and
                    // ratio becomes "--", which the second pass writes into the cell unchanged
                    // instead of number-formatting it, and the remark column carries the not-voted
                    // text.
                    smallAndMediumShareholdersVoteResultsDTO.avoid_vote_cnt = "--";
                    smallAndMediumShareholdersVoteResultsDTO.effective_vote_cnt = "--";
                    smallAndMediumShareholdersVoteResultsDTO.vote_status_yes_cnt = "--";
                    smallAndMediumShareholdersVoteResultsDTO.vote_status_yes_ratio = "--";
                    smallAndMediumShareholdersVoteResultsDTO.vote_status_no_cnt = "--";
                    smallAndMediumShareholdersVoteResultsDTO.vote_status_no_ratio = "--";
                    smallAndMediumShareholdersVoteResultsDTO.vote_status_waive_cnt = "--";
                    smallAndMediumShareholdersVoteResultsDTO.vote_status_waive_ratio = "--";
                    smallAndMediumShareholdersVoteResultsDTO.vote_remark = "该议案不表决";
                }
                else
                {
                    // 关联股东持股数(减)
                    decimal avoidCnt = mtgProgressMeetingResultDAO.getAvoidVoteCntBySmallAndMediumShare(Context.currentMeetingID, entity.motion_id);
                    // Zero related-shareholder shares are shown as "--" rather than 0. A non-zero
                    // decimal is stored as plain text, e.g. 1500 becomes "1500", and the second
                    // pass later groups it as "1,500".
                    if (avoidCnt == 0)
                    {
                        smallAndMediumShareholdersVoteResultsDTO.avoid_vote_cnt = "--";
                    }
                    else
                    {
                        smallAndMediumShareholdersVoteResultsDTO.avoid_vote_cnt = avoidCnt.ToString();
                    }

                    // 可表决股数
                    smallAndMediumShareholdersVoteResultsDTO.effective_vote_cnt = mtgProgressMeetingResultDAO.getEffectiveVoteCntBySmallAndMediumShare(Context.currentMeetingID, entity.father_motion_id, entity.motion_id, (int)entity.motion_type, true);

                    // This is the same effective-count query called with its last argument false,
                    // and the result is kept in a separate field. Only the cumulative branch below
                    // uses it, as the ratio denominator. The displayed 可表决股数 is always the true
                    // variant in effective_vote_cnt, whichever branch runs.
                    smallAndMediumShareholdersVoteResultsDTO.effective_vote_cnt_compute_ratio = mtgProgressMeetingResultDAO.getEffectiveVoteCntBySmallAndMediumShare(Context.currentMeetingID, entity.father_motion_id, entity.motion_id, (int)entity.motion_type, false);

                    // Cumulative motions get only the 同意 count (DAO status argument 1) and its
                    // ratio. 反对, 弃权 and the remark are set to empty strings, which the second pass
                    // writes as blank cells without attempting a decimal conversion.
                    if (entity.motion_type == (int)Constant.MotionType.Cumulative)
                    {
                        // 同意
                        smallAndMediumShareholdersVoteResultsDTO.vote_status_yes_cnt = mtgProgressMeetingResultDAO.getVoteResultCntBySmallAndMediumShare(Context.currentMeetingID, entity.motion_id, 1, (int)entity.motion_type);

                        // 同意比例
                        if (smallAndMediumShareholdersVoteResultsDTO.effective_vote_cnt_compute_ratio == "0"
                               || String.IsNullOrEmpty(smallAndMediumShareholdersVoteResultsDTO.effective_vote_cnt_compute_ratio))
                        {
                            // This guards the division. When the denominator text is exactly "0",
                            // or null or empty, the ratio is written as "0.0000%" and no division
                            // is attempted. The check is a string comparison, so it matches the
                            // literal "0" only.
                            smallAndMediumShareholdersVoteResultsDTO.vote_status_yes_ratio = "0.0000%";
                        }
                        else
                        {
                            // Ratio = yes count × 100 ÷ effective_vote_cnt_compute_ratio, rounded
                            // to 4 places with Math.Round's default to-even midpoint rule. The
                            // "#0.0000" format then forces four decimals and at least one integer
                            // digit. Example: yes "1000" over "3000" gives 33.3333…, written as
                            // "33.3333%"; yes "5" over "1000" gives 0.5, written as "0.5000%".
                            smallAndMediumShareholdersVoteResultsDTO.vote_status_yes_ratio = System.Math.Round(System.Convert.ToDecimal(smallAndMediumShareholdersVoteResultsDTO.vote_status_yes_cnt) * 100 / System.Convert.ToDecimal(smallAndMediumShareholdersVoteResultsDTO.effective_vote_cnt_compute_ratio), 4).ToString("#0.0000") + "%";
                        }

                        // 反对
                        smallAndMediumShareholdersVoteResultsDTO.vote_status_no_cnt = "";

                        // 反对比例
                        smallAndMediumShareholdersVoteResultsDTO.vote_status_no_ratio = "";

                        // 弃权
                        smallAndMediumShareholdersVoteResultsDTO.vote_status_waive_cnt = "";

                        // 弃权比例
                        smallAndMediumShareholdersVoteResultsDTO.vote_status_waive_ratio = "";

                        // 备注
                        smallAndMediumShareholdersVoteResultsDTO.vote_remark = "";
                    }
                    else
                    {
                        // 同意
                        smallAndMediumShareholdersVoteResultsDTO.vote_status_yes_cnt = mtgProgressMeetingResultDAO.getVoteResultCntBySmallAndMediumShare(Context.currentMeetingID, entity.motion_id, 1, (int)entity.motion_type);

                        // 同意比例
                        if (smallAndMediumShareholdersVoteResultsDTO.effective_vote_cnt == "0"
                               || String.IsNullOrEmpty(smallAndMediumShareholdersVoteResultsDTO.effective_vote_cnt))
                        {
                            // Non-cumulative motions divide by the displayed effective_vote_cnt,
                            // not by effective_vote_cnt_compute_ratio. The same zero/empty guard
                            // is repeated before each of the three ratios.
                            smallAndMediumShareholdersVoteResultsDTO.vote_status_yes_ratio = "0.0000%";
                        }
                        else
                        {
                            // The 同意 count comes from the DAO with status argument 1; the same
                            // call with 0 gives 反对 and with 2 gives 弃权. Example: yes "600",
                            // effective "800": 600 × 100 ÷ 800 = 75, written as "75.0000%".
                            smallAndMediumShareholdersVoteResultsDTO.vote_status_yes_ratio = System.Math.Round(System.Convert.ToDecimal(smallAndMediumShareholdersVoteResultsDTO.vote_status_yes_cnt) * 100 / System.Convert.ToDecimal(smallAndMediumShareholdersVoteResultsDTO.effective_vote_cnt), 4).ToString("#0.0000") + "%";
                        }

                        // 反对
                        smallAndMediumShareholdersVoteResultsDTO.vote_status_no_cnt = mtgProgressMeetingResultDAO.getVoteResultCntBySmallAndMediumShare(Context.currentMeetingID, entity.motion_id, 0, (int)entity.motion_type);

                        // 反对比例
                        if (smallAndMediumShareholdersVoteResultsDTO.effective_vote_cnt == "0"
                               || String.IsNullOrEmpty(smallAndMediumShareholdersVoteResultsDTO.effective_vote_cnt))
                        {
                            // The same guard as for 同意: a "0" or empty effective count yields
                            // "0.0000%" for 反对 instead of a division.
                            smallAndMediumShareholdersVoteResultsDTO.vote_status_no_ratio = "0.0000%";
                        }
                        else
                        {
                            // Each ratio is computed and rounded on its own, so the three
                            // percentages need not sum to exactly 100.0000%. For example, counts
                            // 1, 1 and 1 out of 3 give 33.3333% each, 99.9999% in total.
                            smallAndMediumShareholdersVoteResultsDTO.vote_status_no_ratio = System.Math.Round(System.Convert.ToDecimal(smallAndMediumShareholdersVoteResultsDTO.vote_status_no_cnt) * 100 / System.Convert.ToDecimal(smallAndMediumShareholdersVoteResultsDTO.effective_vote_cnt), 4).ToString("#0.0000") + "%";
                        }

                        // 弃权
                        smallAndMediumShareholdersVoteResultsDTO.vote_status_waive_cnt = mtgProgressMeetingResultDAO.getVoteResultCntBySmallAndMediumShare(Context.currentMeetingID, entity.motion_id, 2, (int)entity.motion_type);

                        // 弃权比例
                        if (smallAndMediumShareholdersVoteResultsDTO.effective_vote_cnt == "0"
                               || String.IsNullOrEmpty(smallAndMediumShareholdersVoteResultsDTO.effective_vote_cnt))
                        {
                            // The guard for the 弃权 ratio matches the ones above, so all three
                            // ratios fall back to "0.0000%" together when the effective count is
                            // "0" or empty.
                            smallAndMediumShareholdersVoteResultsDTO.vote_status_waive_ratio = "0.0000%";
                        }
                        else
                        {
                            // Convert.ToDecimal parses the count strings the DAO returned, using
                            // the current culture. A count that is not numeric text makes this
                            // line throw, and the method stops before the sheet is stored.
                            smallAndMediumShareholdersVoteResultsDTO.vote_status_waive_ratio = System.Math.Round(System.Convert.ToDecimal(smallAndMediumShareholdersVoteResultsDTO.vote_status_waive_cnt) * 100 / System.Convert.ToDecimal(smallAndMediumShareholdersVoteResultsDTO.effective_vote_cnt), 4).ToString("#0.0000") + "%";
                        }

                        // 备注
                        smallAndMediumShareholdersVoteResultsDTO.vote_remark = "";
                    }
                }

                // Every motion, whether voted or not, adds exactly one DTO and therefore one sheet
                // row.
                listSmallAndMediumShareholdersVoteResults.Add(smallAndMediumShareholdersVoteResultsDTO);
            }

            #region excel 【中小股东表决结果】sheetData

            // Eleven columns, in display order. These header strings are also the keys used when
            // each row is filled below, so renaming one here needs the same change in the row
            // assignments.
            dataTable.Columns.Add("议案编号");
            dataTable.Columns.Add("议案名称");
            dataTable.Columns.Add("关联股东持股数(减)");
            dataTable.Columns.Add("可表决股数");
            dataTable.Columns.Add("同意");
            dataTable.Columns.Add("同意比例");
            dataTable.Columns.Add("反对");
            dataTable.Columns.Add("反对比例");
            dataTable.Columns.Add("弃权");
            dataTable.Columns.Add("弃权比例");
            dataTable.Columns.Add("备注");

            // The second pass converts each DTO's text into display text; it runs no query.
            foreach (MTGProgressMeetingResultDTO smallAndMediumShareholdersVoteResultsDTOItem in
                     listSmallAndMediumShareholdersVoteResults)
            {
                dr = dataTable.NewRow();
                dr["议案编号"] = smallAndMediumShareholdersVoteResultsDTOItem.motion_no;
                dr["议案名称"] = smallAndMediumShareholdersVoteResultsDTOItem.motion_name;
                // A "--" placeholder or an empty string goes into the cell as it is. Any other
                // value is parsed back to decimal and reformatted with "#,##0", which adds group
                // separators and rounds away the fraction. Example: "1234567.6" becomes
                // "1,234,568".
                if (smallAndMediumShareholdersVoteResultsDTOItem.avoid_vote_cnt == "--"
                    || string.IsNullOrEmpty(smallAndMediumShareholdersVoteResultsDTOItem.avoid_vote_cnt))
                {
                    dr["关联股东持股数(减)"] =
                        smallAndMediumShareholdersVoteResultsDTOItem.avoid_vote_cnt;
                }
                else
                {
                    dr["关联股东持股数(减)"] =
                        System.Convert.ToDecimal(smallAndMediumShareholdersVoteResultsDTOItem.avoid_vote_cnt)
                            .ToString("#,##0");
                }

                // The effective count follows the same rule: "--" passes through, and numeric text
                // is grouped, e.g. "2000000" becomes "2,000,000".
                if (smallAndMediumShareholdersVoteResultsDTOItem.effective_vote_cnt == "--"
                    || string.IsNullOrEmpty(smallAndMediumShareholdersVoteResultsDTOItem.effective_vote_cnt))
                {
                    dr["可表决股数"] =
                        smallAndMediumShareholdersVoteResultsDTOItem.effective_vote_cnt;
                }
                else
                {
                    dr["可表决股数"] =
                        System.Convert.ToDecimal(smallAndMediumShareholdersVoteResultsDTOItem.effective_vote_cnt)
                            .ToString("#,##0");
                }

                // The 同意 count is empty only when its source was empty; otherwise it is grouped
                // like the other counts.
                if (smallAndMediumShareholdersVoteResultsDTOItem.vote_status_yes_cnt == "--"
                    || string.IsNullOrEmpty(smallAndMediumShareholdersVoteResultsDTOItem.vote_status_yes_cnt))
                {
                    dr["同意"] =
                        smallAndMediumShareholdersVoteResultsDTOItem.vote_status_yes_cnt;
                }
                else
                {
                    dr["同意"] =
                        System.Convert.ToDecimal(smallAndMediumShareholdersVoteResultsDTOItem.vote_status_yes_cnt)
                            .ToString("#,##0");
                }

                // Ratios were already formatted as percentage text in the first pass, so they are
                // copied as they are.
                dr["同意比例"] =
                    smallAndMediumShareholdersVoteResultsDTOItem.vote_status_yes_ratio;

                // For cumulative motions the 反对 count is "", so this branch writes a blank cell
                // and skips the conversion, which would fail on empty text.
                if (smallAndMediumShareholdersVoteResultsDTOItem.vote_status_no_cnt == "--"
                    || string.IsNullOrEmpty(smallAndMediumShareholdersVoteResultsDTOItem.vote_status_no_cnt))
                {
                    dr["反对"] =
                        smallAndMediumShareholdersVoteResultsDTOItem.vote_status_no_cnt;
                }
                else
                {
                    dr["反对"] =
                        System.Convert.ToDecimal(smallAndMediumShareholdersVoteResultsDTOItem.vote_status_no_cnt)
                            .ToString("#,##0");
                }

                dr["反对比例"] =
                    smallAndMediumShareholdersVoteResultsDTOItem.vote_status_no_ratio;

                // The 弃权 count takes the same pass-through or grouping path as 反对.
                if (smallAndMediumShareholdersVoteResultsDTOItem.vote_status_waive_cnt == "--"
                    || string.IsNullOrEmpty(smallAndMediumShareholdersVoteResultsDTOItem.vote_status_waive_cnt))
                {
                    dr["弃权"] =
                        smallAndMediumShareholdersVoteResultsDTOItem.vote_status_waive_cnt;
                }
                else
                {
                    dr["弃权"] =
                        System.Convert.ToDecimal(smallAndMediumShareholdersVoteResultsDTOItem.vote_status_waive_cnt)
                            .ToString("#,##0");
                }

                dr["弃权比例"] =
                    smallAndMediumShareholdersVoteResultsDTOItem.vote_status_waive_ratio;
                // The remark is either the not-voted text or an empty string.
                dr["备注"] =
                    smallAndMediumShareholdersVoteResultsDTOItem.vote_remark;

                // NewRow only creates a row that matches the schema; the row joins the table only
                // through this Add.
                dataTable.Rows.Add(dr);
            }

            // Stores the finished table under key 3, the sheet slot this method fills.
            // makeLiveVoteResultsData uses 4 and makeNetVoteResultsData uses 5.
            _htExcelSheetPageAndContents.Add(3, dataTable);

            #endregion

            // Reached only when every motion was processed and the table was stored.
            m_Logger.Info("会议结果 【中小股东表决结果】sheet数据做成 结束");
        }

        /// <summary>
        /// 会议结果excel 【现场表决结果】sheet数据做成
        /// </summary>
        private void makeLiveVoteResultsData()
        {
            // Same two-pass layout as the small and medium shareholder sheet, but the
            // related-share, effective and vote counts come from getAvoidVoteCnt,
            // getLiveEffectiveVoteCnt and getLiveVoteResultCnt, and the table is stored under key
            // 4.
            m_Logger.Info("会议结果 【现场表决结果】sheet数据做成 开始");

            DataTable dataTable = new DataTable();
            DataRow dr;
            // Holds one DTO per motion, in the order getAllMotionInfoList returns them, until the
            // table is built.
            List<MTGProgressMeetingResultDTO> listLiveVoteResults = new List<MTGProgressMeetingResultDTO>();
            MTGProgressMeetingResultDTO liveVoteResultsDTO;
            MTGProgressMeetingResultDAO mtgProgressMeetingResultDAO = new MTGProgressMeetingResultDAO();

            // 议案表中取得会议结果list
            foreach (motionInfoEntity entity in mtgProgressMeetingResultDAO.getAllMotionInfoList(Context.currentMeetingID))
            {
                liveVoteResultsDTO = new MTGProgressMeetingResultDTO();
                liveVoteResultsDTO.motion_no = entity.motion_no;
                liveVoteResultsDTO.motion_name = entity.motion_name;

                // Motions not put to a vote get "--" in every figure, trigger no count queries,
                // and carry the not-voted remark.
                if (entity.need_vote == 0)
                {
                    liveVoteResultsDTO.avoid_vote_cnt = "--";
                    liveVoteResultsDTO.effective_vote_cnt = "--";
                    liveVoteResultsDTO.vote_status_yes_cnt = "--";
                    liveVoteResultsDTO.vote_status_yes_ratio = "--";
                    liveVoteResultsDTO.vote_status_no_cnt = "--";
                    liveVoteResultsDTO.vote_status_no_ratio = "--";
                    liveVoteResultsDTO.vote_status_waive_cnt = "--";
                    liveVoteResultsDTO.vote_status_waive_ratio = "--";
                    liveVoteResultsDTO.vote_remark = "该议案不表决";
                }
                else
                {
                    // 关联股东持股数(减)
                    decimal avoidCnt = mtgProgressMeetingResultDAO.getAvoidVoteCnt(Context.currentMeetingID, entity.motion_id);
                    // Uses getAvoidVoteCnt rather than the small and medium shareholder variant.
                    // Zero again displays as "--", and a non-zero value is kept as unformatted
                    // decimal text.
                    if (avoidCnt == 0)
                    {
                        liveVoteResultsDTO.avoid_vote_cnt = "--";
                    }
                    else
                    {
                        liveVoteResultsDTO.avoid_vote_cnt = avoidCnt.ToString();
                    }

                    // 可表决股数
                    liveVoteResultsDTO.effective_vote_cnt = mtgProgressMeetingResultDAO.getLiveEffectiveVoteCnt(Context.currentMeetingID, entity.father_motion_id, entity.motion_id, (int)entity.motion_type, true);

                    // The false-argument variant of the effective count, kept separately; only the
                    // cumulative branch divides by it.
                    liveVoteResultsDTO.effective_vote_cnt_compute_ratio = mtgProgressMeetingResultDAO.getLiveEffectiveVoteCnt(Context.currentMeetingID, entity.father_motion_id, entity.motion_id, (int)entity.motion_type, false);

                    // Cumulative motions fill only 同意 and its ratio; the other vote columns are
                    // set to empty strings so the second pass leaves them blank.
                    if (entity.motion_type == (int)Constant.MotionType.Cumulative)
                    {
                        // 同意
                        liveVoteResultsDTO.vote_status_yes_cnt = mtgProgressMeetingResultDAO.getLiveVoteResultCnt(Context.currentMeetingID, entity.motion_id, 1, (int)entity.motion_type);

                        // 同意比例
                        if (liveVoteResultsDTO.effective_vote_cnt_compute_ratio == "0"
                            || String.IsNullOrEmpty(liveVoteResultsDTO.effective_vote_cnt_compute_ratio))
                        {
                            // A "0" or empty denominator yields "0.0000%" rather than a division
                            // by zero.
                            liveVoteResultsDTO.vote_status_yes_ratio = "0.0000%";
                        }
                        else
                        {
                            // Example: yes "250" over a compute-ratio value of "1000": 250 × 100 ÷
                            // 1000 = 25, written as "25.0000%".
                            liveVoteResultsDTO.vote_status_yes_ratio = System.Math.Round(System.Convert.ToDecimal(liveVoteResultsDTO.vote_status_yes_cnt) * 100 / System.Convert.ToDecimal(liveVoteResultsDTO.effective_vote_cnt_compute_ratio), 4).ToString("#0.0000") + "%";
                        }

                        // 反对
                        liveVoteResultsDTO.vote_status_no_cnt = "";

                        // 反对比例
                        liveVoteResultsDTO.vote_status_no_ratio = "";

                        // 弃权
                        liveVoteResultsDTO.vote_status_waive_cnt = "";

                        // 弃权比例
                        liveVoteResultsDTO.vote_status_waive_ratio = "";

                        liveVoteResultsDTO.vote_result = "";

                        // 备注
                        liveVoteResultsDTO.vote_remark = "";
                    }
                    else
                    {
                        // 同意
                        liveVoteResultsDTO.vote_status_yes_cnt = mtgProgressMeetingResultDAO.getLiveVoteResultCnt(Context.currentMeetingID, entity.motion_id, 1, (int)entity.motion_type);

                        // 同意比例
                        if (liveVoteResultsDTO.effective_vote_cnt == "0" || String.IsNullOrEmpty(liveVoteResultsDTO.effective_vote_cnt))
                        {
                            // For non-cumulative motions the denominator is the displayed
                            // effective_vote_cnt, checked for "0" or empty before each ratio.
                            liveVoteResultsDTO.vote_status_yes_ratio = "0.0000%";
                        }
                        else
                        {
                            // 同意 uses status argument 1, 反对 uses 0 and 弃权 uses 2. Each result is
                            // text that is parsed here with Convert.ToDecimal before dividing.
                            liveVoteResultsDTO.vote_status_yes_ratio = System.Math.Round(System.Convert.ToDecimal(liveVoteResultsDTO.vote_status_yes_cnt) * 100 / System.Convert.ToDecimal(liveVoteResultsDTO.effective_vote_cnt), 4).ToString("#0.0000") + "%";
                        }

                        // 反对
                        liveVoteResultsDTO.vote_status_no_cnt = mtgProgressMeetingResultDAO.getLiveVoteResultCnt(Context.currentMeetingID, entity.motion_id, 0, (int)entity.motion_type);

                        // 反对比例
                        if (liveVoteResultsDTO.effective_vote_cnt == "0" || String.IsNullOrEmpty(liveVoteResultsDTO.effective_vote_cnt))
                        {
                            // The guard repeated for 反对, written as "0.0000%" when no effective
                            // count exists.
                            liveVoteResultsDTO.vote_status_no_ratio = "0.0000%";
                        }
                        else
                        {
                            // Example: no "3" over effective "7": 300 ÷ 7 = 42.857142…, rounded to
                            // 42.8571 and written as "42.8571%".
                            liveVoteResultsDTO.vote_status_no_ratio = System.Math.Round(System.Convert.ToDecimal(liveVoteResultsDTO.vote_status_no_cnt) * 100 / System.Convert.ToDecimal(liveVoteResultsDTO.effective_vote_cnt), 4).ToString("#0.0000") + "%";
                        }

                        // 弃权
                        liveVoteResultsDTO.vote_status_waive_cnt = mtgProgressMeetingResultDAO.getLiveVoteResultCnt(Context.currentMeetingID, entity.motion_id, 2, (int)entity.motion_type);

                        // 弃权比例
                        if (liveVoteResultsDTO.effective_vote_cnt == "0" || String.IsNullOrEmpty(liveVoteResultsDTO.effective_vote_cnt))
                        {
                            // The guard repeated for 弃权.
                            liveVoteResultsDTO.vote_status_waive_ratio = "0.0000%";
                        }
                        else
                        {
                            // Rounded independently of the other two ratios, so their sum can
                            // differ from 100.0000% in the last place.
                            liveVoteResultsDTO.vote_status_waive_ratio = System.Math.Round(System.Convert.ToDecimal(liveVoteResultsDTO.vote_status_waive_cnt) * 100 / System.Convert.ToDecimal(liveVoteResultsDTO.effective_vote_cnt), 4).ToString("#0.0000") + "%";
                        }

                        // 备注
                        liveVoteResultsDTO.vote_remark = "";
                    }
                }

                // One DTO per motion, appended in query order.
                listLiveVoteResults.Add(liveVoteResultsDTO);
            }

            #region excel 【现场表决结果】sheetData

            // Same eleven headers as the small and medium shareholder sheet; each row assignment
            // below must use these exact strings as keys.
            dataTable.Columns.Add("议案编号");
            dataTable.Columns.Add("议案名称");
            dataTable.Columns.Add("关联股东持股数(减)");
            dataTable.Columns.Add("可表决股数");
            dataTable.Columns.Add("同意");
            dataTable.Columns.Add("同意比例");
            dataTable.Columns.Add("反对");
            dataTable.Columns.Add("反对比例");
            dataTable.Columns.Add("弃权");
            dataTable.Columns.Add("弃权比例");
            dataTable.Columns.Add("备注");

            // Converts each DTO into a row, copying placeholders and formatting numeric counts.
            foreach (MTGProgressMeetingResultDTO liveVoteResultsDTOItem in listLiveVoteResults)
            {
                dr = dataTable.NewRow();
                dr["议案编号"] = liveVoteResultsDTOItem.motion_no;
                dr["议案名称"] = liveVoteResultsDTOItem.motion_name;

                // "--" and empty values pass through unchanged; numeric text is reformatted with
                // "#,##0", e.g. "98765" becomes "98,765".
                if (liveVoteResultsDTOItem.avoid_vote_cnt == "--"
                    || string.IsNullOrEmpty(liveVoteResultsDTOItem.avoid_vote_cnt))
                {
                    dr["关联股东持股数(减)"] = liveVoteResultsDTOItem.avoid_vote_cnt;
                }
                else
                {
                    dr["关联股东持股数(减)"] = System.Convert.ToDecimal(liveVoteResultsDTOItem.avoid_vote_cnt).ToString("#,##0");
                }

                // The effective count uses the same pass-through or grouping rule.
                if (liveVoteResultsDTOItem.effective_vote_cnt == "--"
                    || string.IsNullOrEmpty(liveVoteResultsDTOItem.effective_vote_cnt))
                {
                    dr["可表决股数"] = liveVoteResultsDTOItem.effective_vote_cnt;
                }
                else
                {
                    dr["可表决股数"] = System.Convert.ToDecimal(liveVoteResultsDTOItem.effective_vote_cnt).ToString("#,##0");
                }

                // 同意 is numeric text for every voted motion, so it always takes the grouping
                // branch there.
                if (liveVoteResultsDTOItem.vote_status_yes_cnt == "--"
                    || string.IsNullOrEmpty(liveVoteResultsDTOItem.vote_status_yes_cnt))
                {
                    dr["同意"] = liveVoteResultsDTOItem.vote_status_yes_cnt;
                }
                else
                {
                    dr["同意"] = System.Convert.ToDecimal(liveVoteResultsDTOItem.vote_status_yes_cnt).ToString("#,##0");
                }

                // This ratio is already "n.nnnn%" text, "0.0000%" or "--", so no conversion is
                // needed.
                dr["同意比例"] = liveVoteResultsDTOItem.vote_status_yes_ratio;

                // For cumulative motions this is "", which the empty check routes around
                // Convert.ToDecimal.
                if (liveVoteResultsDTOItem.vote_status_no_cnt == "--"
                    || string.IsNullOrEmpty(liveVoteResultsDTOItem.vote_status_no_cnt))
                {
                    dr["反对"] = liveVoteResultsDTOItem.vote_status_no_cnt;
                }
                else
                {
                    dr["反对"] = System.Convert.ToDecimal(liveVoteResultsDTOItem.vote_status_no_cnt).ToString("#,##0");
                }

                dr["反对比例"] = liveVoteResultsDTOItem.vote_status_no_ratio;

                // 弃权 follows the same rule as 反对.
                if (liveVoteResultsDTOItem.vote_status_waive_cnt == "--"
                    || string.IsNullOrEmpty(liveVoteResultsDTOItem.vote_status_waive_cnt))
                {
                    dr["弃权"] = liveVoteResultsDTOItem.vote_status_waive_cnt;
                }
                else
                {
                    dr["弃权"] = System.Convert.ToDecimal(liveVoteResultsDTOItem.vote_status_waive_cnt).ToString("#,##0");
                }

                // Ratio and remark are copied verbatim; both were final text after the first pass.
                dr["弃权比例"] = liveVoteResultsDTOItem.vote_status_waive_ratio;
                dr["备注"] = liveVoteResultsDTOItem.vote_remark;

                // The row joins the table only here, after every column is set.
                dataTable.Rows.Add(dr);
            }

            // Key 4 is the on-site results sheet slot, distinct from the keys 3 and 5 used by the
            // sibling methods.
            _htExcelSheetPageAndContents.Add(4, dataTable);

            #endregion

            // Logged only after the table has been stored under key 4.
            m_Logger.Info("会议结果 【现场表决结果】sheet数据做成 结束");
        }

        /// <summary>
        /// 会议结果excel 【网络表决结果】sheet数据做成
        /// </summary>
        private void makeNetVoteResultsData()
        {
            // Same two-pass layout again, with figures from getNetEffectiveVoteCnt and
            // getNetVoteResultCnt. There is no related-shareholder step, so this sheet has one
            // column fewer, and its table is stored under key 5.
            m_Logger.Info("会议结果 【网络表决结果】sheet数据做成 开始");

            DataTable dataTable = new DataTable();
            DataRow dr;
            List<MTGProgressMeetingResultDTO> listNetVoteResults = new List<MTGProgressMeetingResultDTO>();
            MTGProgressMeetingResultDTO netVoteResultsDTO;
            MTGProgressMeetingResultDAO mtgProgressMeetingResultDAO = new MTGProgressMeetingResultDAO();

            // 议案表中取得会议结果list
            foreach (motionInfoEntity entity in mtgProgressMeetingResultDAO.getAllMotionInfoList(Context.currentMeetingID))
            {
                netVoteResultsDTO = new MTGProgressMeetingResultDTO();
                netVoteResultsDTO.motion_no = entity.motion_no;
                netVoteResultsDTO.motion_name = entity.motion_name;

                // A not-voted motion gets "--" in every displayed figure. avoid_vote_cnt is not
                // set here because this sheet has no column for it.
                if (entity.need_vote == 0)
                {
                    netVoteResultsDTO.effective_vote_cnt = "--";
                    netVoteResultsDTO.vote_status_yes_cnt = "--";
                    netVoteResultsDTO.vote_status_yes_ratio = "--";
                    netVoteResultsDTO.vote_status_no_cnt = "--";
                    netVoteResultsDTO.vote_status_no_ratio = "--";
                    netVoteResultsDTO.vote_status_waive_cnt = "--";
                    netVoteResultsDTO.vote_status_waive_ratio = "--";
                    netVoteResultsDTO.vote_result = "--";
                    netVoteResultsDTO.vote_remark = "该议案不表决";
                }
                else
                {
                    // 可表决股数
                    netVoteResultsDTO.effective_vote_cnt = mtgProgressMeetingResultDAO.getNetEffectiveVoteCnt(Context.currentMeetingID, entity.father_motion_id, entity.motion_id, (int)entity.motion_type, true);

                    // The false-argument effective count, used only as the cumulative-ratio
                    // denominator below.
                    netVoteResultsDTO.effective_vote_cnt_compute_ratio = mtgProgressMeetingResultDAO.getNetEffectiveVoteCnt(Context.currentMeetingID, entity.father_motion_id, entity.motion_id, (int)entity.motion_type, false);

                    // Cumulative motions report only 同意 and its ratio; 反对, 弃权 and the remark
                    // become empty strings.
                    if (entity.motion_type == (int)Constant.MotionType.Cumulative)
                    {
                        // 同意
                        netVoteResultsDTO.vote_status_yes_cnt = mtgProgressMeetingResultDAO.getNetVoteResultCnt(Context.currentMeetingID, entity.motion_id, 1, (int)entity.motion_type);

                        // 同意比例
                        if (netVoteResultsDTO.effective_vote_cnt_compute_ratio == "0"
                            || String.IsNullOrEmpty(netVoteResultsDTO.effective_vote_cnt_compute_ratio))
                        {
                            // A "0" or empty denominator gives "0.0000%" instead of a division.
                            netVoteResultsDTO.vote_status_yes_ratio = "0.0000%";
                        }
                        else
                        {
                            // Example: yes "12" over "48": 1200 ÷ 48 = 25, written as "25.0000%".
                            netVoteResultsDTO.vote_status_yes_ratio = System.Math.Round(System.Convert.ToDecimal(netVoteResultsDTO.vote_status_yes_cnt) * 100 / System.Convert.ToDecimal(netVoteResultsDTO.effective_vote_cnt_compute_ratio), 4).ToString("#0.0000") + "%";
                        }

                        // 反对
                        netVoteResultsDTO.vote_status_no_cnt = "";

                        // 反对比例
                        netVoteResultsDTO.vote_status_no_ratio = "";

                        // 弃权
                        netVoteResultsDTO.vote_status_waive_cnt = "";

                        // 弃权比例
                        netVoteResultsDTO.vote_status_waive_ratio = "";

                        netVoteResultsDTO.vote_result = "";

                        // 备注
                        netVoteResultsDTO.vote_remark = "";
                    }
                    else
                    {
                        // 同意
                        netVoteResultsDTO.vote_status_yes_cnt = mtgProgressMeetingResultDAO.getNetVoteResultCnt(Context.currentMeetingID, entity.motion_id, 1, (int)entity.motion_type);

                        // 同意比例
                        if (netVoteResultsDTO.effective_vote_cnt == "0" || String.IsNullOrEmpty(netVoteResultsDTO.effective_vote_cnt))
                        {
                            // Non-cumulative motions divide by the displayed effective_vote_cnt
                            // after the same zero/empty check.
                            netVoteResultsDTO.vote_status_yes_ratio = "0.0000%";
                        }
                        else
                        {
                            // Status argument 1 selects 同意; the calls below pass 0 for 反对 and 2
                            // for 弃权.
                            netVoteResultsDTO.vote_status_yes_ratio = System.Math.Round(System.Convert.ToDecimal(netVoteResultsDTO.vote_status_yes_cnt) * 100 / System.Convert.ToDecimal(netVoteResultsDTO.effective_vote_cnt), 4).ToString("#0.0000") + "%";
                        }

                        // 反对
                        netVoteResultsDTO.vote_status_no_cnt = mtgProgressMeetingResultDAO.getNetVoteResultCnt(Context.currentMeetingID, entity.motion_id, 0, (int)entity.motion_type);

                        // 反对比例
                        if (netVoteResultsDTO.effective_vote_cnt == "0" || String.IsNullOrEmpty(netVoteResultsDTO.effective_vote_cnt))
                        {
                            netVoteResultsDTO.vote_status_no_ratio = "0.0000%";
                        }
                        else
                        {
                            // Example: no "1" over effective "3": 100 ÷ 3 = 33.3333…, written as
                            // "33.3333%".
                            netVoteResultsDTO.vote_status_no_ratio = System.Math.Round(System.Convert.ToDecimal(netVoteResultsDTO.vote_status_no_cnt) * 100 / System.Convert.ToDecimal(netVoteResultsDTO.effective_vote_cnt), 4).ToString("#0.0000") + "%";
                        }

                        // 弃权
                        netVoteResultsDTO.vote_status_waive_cnt = mtgProgressMeetingResultDAO.getNetVoteResultCnt(Context.currentMeetingID, entity.motion_id, 2, (int)entity.motion_type);

                        // 弃权比例
                        if (netVoteResultsDTO.effective_vote_cnt == "0" || String.IsNullOrEmpty(netVoteResultsDTO.effective_vote_cnt))
                        {
                            netVoteResultsDTO.vote_status_waive_ratio = "0.0000%";
                        }
                        else
                        {
                            // Computed the same way as the other two ratios, so the three can
                            // total 99.9999% or 100.0001% because of rounding.
                            netVoteResultsDTO.vote_status_waive_ratio = System.Math.Round(System.Convert.ToDecimal(netVoteResultsDTO.vote_status_waive_cnt) * 100 / System.Convert.ToDecimal(netVoteResultsDTO.effective_vote_cnt), 4).ToString("#0.0000") + "%";
                        }

                        // 备注
                        netVoteResultsDTO.vote_remark = "";
                    }
                }

                // Every motion yields one DTO and later one row.
                listNetVoteResults.Add(netVoteResultsDTO);
            }

            #region excel 【网络表决结果】sheetData

            // Ten columns: the same headers as the other two sheets minus 关联股东持股数(减). The row code
            // below must not assign that missing column.
            dataTable.Columns.Add("议案编号");
            dataTable.Columns.Add("议案名称");
            dataTable.Columns.Add("可表决股数");
            dataTable.Columns.Add("同意");
            dataTable.Columns.Add("同意比例");
            dataTable.Columns.Add("反对");
            dataTable.Columns.Add("反对比例");
            dataTable.Columns.Add("弃权");
            dataTable.Columns.Add("弃权比例");
            dataTable.Columns.Add("备注");

            // Builds one row per DTO, in motion order.
            foreach (MTGProgressMeetingResultDTO netVoteResultsDTOItem in listNetVoteResults)
            {
                dr = dataTable.NewRow();
                dr["议案编号"] = netVoteResultsDTOItem.motion_no;
                dr["议案名称"] = netVoteResultsDTOItem.motion_name;

                // "--" and empty pass through; numeric text is grouped with "#,##0", e.g.
                // "5000000" becomes "5,000,000".
                if (netVoteResultsDTOItem.effective_vote_cnt == "--"
                    || string.IsNullOrEmpty(netVoteResultsDTOItem.effective_vote_cnt))
                {
                    dr["可表决股数"] = netVoteResultsDTOItem.effective_vote_cnt;
                }
                else
                {
                    dr["可表决股数"] = System.Convert.ToDecimal(netVoteResultsDTOItem.effective_vote_cnt).ToString("#,##0");
                }

                // 同意 follows the same pass-through or grouping rule.
                if (netVoteResultsDTOItem.vote_status_yes_cnt == "--"
                    || string.IsNullOrEmpty(netVoteResultsDTOItem.vote_status_yes_cnt))
                {
                    dr["同意"] = netVoteResultsDTOItem.vote_status_yes_cnt;
                }
                else
                {
                    dr["同意"] = System.Convert.ToDecimal(netVoteResultsDTOItem.vote_status_yes_cnt).ToString("#,##0");
                }

                // Already formatted percentage text, copied as it is.
                dr["同意比例"] = netVoteResultsDTOItem.vote_status_yes_ratio;

                // Blank for cumulative motions; the empty check keeps the empty string away from
                // Convert.ToDecimal.
                if (netVoteResultsDTOItem.vote_status_no_cnt == "--"
                    || string.IsNullOrEmpty(netVoteResultsDTOItem.vote_status_no_cnt))
                {
                    dr["反对"] = netVoteResultsDTOItem.vote_status_no_cnt;
                }
                else
                {
                    dr["反对"] = System.Convert.ToDecimal(netVoteResultsDTOItem.vote_status_no_cnt).ToString("#,##0");
                }

                dr["反对比例"] = netVoteResultsDTOItem.vote_status_no_ratio;

                // 弃权 uses the same rule as 反对.
                if (netVoteResultsDTOItem.vote_status_waive_cnt == "--"
                    || string.IsNullOrEmpty(netVoteResultsDTOItem.vote_status_waive_cnt))
                {
                    dr["弃权"] = netVoteResultsDTOItem.vote_status_waive_cnt;
                }
                else
                {
                    dr["弃权"] = System.Convert.ToDecimal(netVoteResultsDTOItem.vote_status_waive_cnt).ToString("#,##0");
                }

                dr["弃权比例"] = netVoteResultsDTOItem.vote_status_waive_ratio;
                // The remark is either the not-voted text or empty.
                dr["备注"] = netVoteResultsDTOItem.vote_remark;

                dataTable.Rows.Add(dr);
            }

            // Key 5 holds the online results sheet.
            _htExcelSheetPageAndContents.Add(5, dataTable);

            #endregion

            // Written only when the sheet was built and stored without an exception.
            m_Logger.Info("会议结果 【网络表决结果】sheet数据做成 结束");
        }
    }
}
