/*
 * Builds a Word report of meeting motion results from a template and saves it to a caller-chosen
 * path. It walks the motion list once, in list order, and writes one or more template blocks per
 * motion: a name line, then counts and percentages for the whole meeting and, where flagged, for
 * minority holders. Child motions of the cumulative type are queued while their group is read, and
 * their minority-holder rows are written as one batch when the next top-level motion starts or
 * after the last item. The two locals `j` and `lstMotion` carry that pending group across loop
 * iterations, so the order of the source list decides which rows get grouped.
 */
using System;
using System.Collections.Generic;
using log4net;
using Newtonsoft.Json;
using SolnoLor.Business.DTO.MTGProgress;
using VOCore.Services;
using System.Collections;
using SolnoLor.Business.Common;
using System.Windows;
using System.Xaml;
using System.Windows.Controls;
using VOUI.Controls;
using System.Collections.Concurrent;
using Unity;
using CrystalDecisions.CrystalReports.Engine;
using NPOI.HSSF.UserModel;
using NPOI.XSSF.UserModel;
using CrystalDecisions.Shared;
using NPOI.SS.UserModel;
using System.Data.SQLite;

using System.IO.Compression;
using System.Net.NetworkInformation;
using System.Windows.Media.Animation;

namespace SolnoLor.Business.Services.MTGProgress
{
    public partial class MTGProgressMeetingResultService
    {

        /// <summary>
        /// 埋点日志对象
        /// </summary>
        public readonly ILog m_Logger = LogManager.GetLogger(typeof(BusinessModule));
        private Hashtable _htExcelSheetPageAndContents = new Hashtable();

        #region 导出Word

        /// <summary>
        /// Returns true once the template has been filled and saved to `selectPath`. It returns
        /// false after showing a message box if any step throws. No exception escapes to the
        /// caller.
        /// </summary>
        public bool exportWordFile(String selectPath)
        {
            m_Logger.Info("会议结果 导出Word 开始");

            try
            {
                // Holds the cumulative child motions read since the last top-level motion. Their
                // minority-holder rows can only be written once the group ends, which happens at
                // the next top-level item or after the loop.
                List<MTGProgressMeetingResultDTO> lstMotion = new List<MTGProgressMeetingResultDTO>();
                // Flush flag for `lstMotion`. It is set only by a top-level cumulative motion that
                // is not voted on, which copies its `min_holder_independent_cnt` into it. A flush
                // happens only when it equals 1.
                int j = 0;

                // Placeholder-to-value map handed to the table-style `setText` overload. It is
                // re-created for each motion.
                Dictionary<string, string> m_Dic;

                // Shared factory instance: the template path and every block written below go into
                // that single instance, and `save` at the end writes them out.
                WordFactory wordFactory = WordFactory.getInstance();
                string path = Constant.TEMPLATE_PATH + "exportWordMeetingResultTemplate.dfw"; //会议结果模板路径
                m_Logger.Info("会议结果 导出word会议结果模板路径：" + path);
                // The template setup, every motion block and the save all happen inside this
                // branch.
                if (!string.IsNullOrEmpty(path))
                {
                    wordFactory.setTemplatePath(path);
                    // The two heading blocks are written before any motion, so they come first in
                    // the call order.
                    wordFactory.Paste("title");
                    wordFactory.Paste("title1");

                    // Grouping is by position only: `father_motion_id` is tested for emptiness and
                    // never compared to a parent id. Each parent's children must therefore
                    // directly follow it in this list.
                    List<MTGProgressMeetingResultDTO> lstMeetingResult = getMeetingMontionResultInfo();
                    //表决意见
                    foreach (var item in lstMeetingResult)
                    {
                        // A new map per motion keeps values from the previous motion out of this
                        // one's table.
                        m_Dic = new Dictionary<string, string>();
                        // An empty or null parent id marks a top-level motion, and reaching one
                        // closes the previous group.
                        if (string.IsNullOrEmpty(item.father_motion_id))
                        {
                            // Writes the queued cumulative children of the previous group under
                            // one minority-holder heading. This runs only when that group's parent
                            // was a no-vote cumulative motion with `min_holder_independent_cnt`
                            // equal to 1. For example, parent P (cnt 1) followed by children C1
                            // and C2, then top-level motion Q: the C1 and C2 minority rows are
                            // written here, before Q's name.
                            if (j == 1 && lstMotion.Count > 0)
                            {
                                //中小股东
                                wordFactory.setText("minHolderTitle", "minHolderTitle", "中小股东表决情况：");
                                foreach (var itemMin in lstMotion)
                                {
                                    if (string.IsNullOrEmpty(itemMin.motion_no))
                                    {
                                        wordFactory.setText("motionName", "motionName", itemMin.motion_name);
                                    }
                                    else
                                    {
                                        wordFactory.setText("motionName", "motionName", itemMin.motion_no + "、" + itemMin.motion_name);
                                    }

                                    // Uses the minority-holder yes count, not the overall one,
                                    // under the same `c*` keys the cumulative block uses.
                                    m_Dic["cAgreeCnt"] = Convert.ToDecimal(itemMin.min_holder_vote_status_yes_cnt).ToString("#,##0");

                                    // An empty or zero minority effective count gives the plain
                                    // string "0", not "0.0000". This branch never divides.
                                    if (string.IsNullOrEmpty(itemMin.min_holder_effective_vote_cnt))
                                    {
                                        m_Dic["cAgreeRatio"] = "0";
                                    }
                                    else if (Convert.ToDecimal(itemMin.min_holder_effective_vote_cnt) == 0)
                                    {
                                        m_Dic["cAgreeRatio"] = "0";
                                    }
                                    else
                                    {
                                        // The test above checks `min_holder_effective_vote_cnt`,
                                        // but the divisor is
                                        // `min_holder_effective_vote_cnt_compute_ratio`. If that
                                        // divisor is zero, a DivideByZeroException goes to the
                                        // catch and the export returns false. Example: yes 300,
                                        // divisor 1200 gives 25.0000.
                                        m_Dic["cAgreeRatio"] = Math.Round(Convert.ToDecimal(itemMin.min_holder_vote_status_yes_cnt) * 100 / Convert.ToDecimal(itemMin.min_holder_effective_vote_cnt_compute_ratio), 4).ToString("#0.0000");
                                    }


                                    // The same map is reused for every queued child. Each
                                    // iteration overwrites both keys before this call.
                                    wordFactory.setText("minHolderCumulative", m_Dic);
                                }

                            }
                            // Resetting here, flushed or not, stops the same group being written
                            // again by a later flush or by the check after the loop.
                            j = 0;
                            // Running this after the flush check means the queue always starts
                            // empty for the group that follows.
                            lstMotion.Clear();


                            // Voted motions get the full agree/oppose/waive table. Any other
                            // `need_vote` value goes to the name-only branch below.
                            if (item.need_vote == 1)
                            {
                                // The motion number, when present, is joined to the name with "、".
                                // Otherwise the name is written alone.
                                if (string.IsNullOrEmpty(item.motion_no))
                                {
                                    wordFactory.setText("motionName", "motionName", item.motion_name);
                                }
                                else
                                {
                                    wordFactory.setText("motionName", "motionName", item.motion_no + "、" + item.motion_name);
                                }

                                // Counts are converted to decimal and formatted with group
                                // separators and no decimals. For example, 1234567 becomes
                                // "1,234,567" under a comma-grouping culture.
                                m_Dic["sAgreeCnt"] = Convert.ToDecimal(item.vote_status_yes_cnt).ToString("#,##0");
                                if (string.IsNullOrEmpty(item.effective_vote_cnt))
                                {
                                    m_Dic["sAgreeRatio"] = "0";
                                }
                                else if (Convert.ToDecimal(item.effective_vote_cnt) == 0)
                                {
                                    m_Dic["sAgreeRatio"] = "0";
                                }
                                else
                                {
                                    // Percentage = count × 100 ÷ effective count, rounded to 4
                                    // places with the decimal default (to-even) rounding. For
                                    // example, yes 750 of effective 1000 gives "75.0000", and 1 of
                                    // 3 gives "33.3333".
                                    m_Dic["sAgreeRatio"] = Math.Round(Convert.ToDecimal(item.vote_status_yes_cnt) * 100 / Convert.ToDecimal(item.effective_vote_cnt), 4).ToString("#0.0000");
                                }

                                m_Dic["sOpposeCnt"] = Convert.ToDecimal(item.vote_status_no_cnt).ToString("#,##0");
                                if (string.IsNullOrEmpty(item.effective_vote_cnt))
                                {
                                    m_Dic["sOpposeRatio"] = "0";
                                }
                                else if (Convert.ToDecimal(item.effective_vote_cnt) == 0)
                                {
                                    m_Dic["sOpposeRatio"] = "0";
                                }
                                else
                                {
                                    m_Dic["sOpposeRatio"] = Math.Round(Convert.ToDecimal(item.vote_status_no_cnt) * 100 / Convert.ToDecimal(item.effective_vote_cnt), 4).ToString("#0.0000");
                                }

                                m_Dic["sWaiverCnt"] = Convert.ToDecimal(item.vote_status_waive_cnt).ToString("#,##0");
                                if (string.IsNullOrEmpty(item.effective_vote_cnt))
                                {
                                    m_Dic["sWaiverRatio"] = "0";
                                }
                                else if (Convert.ToDecimal(item.effective_vote_cnt) == 0)
                                {
                                    m_Dic["sWaiverRatio"] = "0";
                                }
                                else
                                {
                                    m_Dic["sWaiverRatio"] = Math.Round(Convert.ToDecimal(item.vote_status_waive_cnt) * 100 / Convert.ToDecimal(item.effective_vote_cnt), 4).ToString("#0.0000");
                                }

                                // The three counts and three ratios fill the overall result block
                                // for this motion.
                                wordFactory.setText("special", m_Dic);

                                //中小股东
                                if (item.min_holder_independent_cnt == 1)
                                {
                                    // The minority-holder table is written only when the flag is
                                    // exactly 1.
                                    wordFactory.setText("minHolderTitle", "minHolderTitle", "中小股东表决情况：");

                                    // These keys overwrite the overall values already in `m_Dic`.
                                    // The map now holds only minority-holder figures for the
                                    // `minHolderSpecial` block.
                                    m_Dic["sAgreeCnt"] = Convert.ToDecimal(item.min_holder_vote_status_yes_cnt).ToString("#,##0");
                                    if (string.IsNullOrEmpty(item.min_holder_effective_vote_cnt))
                                    {
                                        m_Dic["sAgreeRatio"] = "0";
                                    }
                                    else if (Convert.ToDecimal(item.min_holder_effective_vote_cnt) == 0)
                                    {
                                        m_Dic["sAgreeRatio"] = "0";
                                    }
                                    else
                                    {
                                        m_Dic["sAgreeRatio"] = Math.Round(Convert.ToDecimal(item.min_holder_vote_status_yes_cnt) * 100 / Convert.ToDecimal(item.min_holder_effective_vote_cnt), 4).ToString("#0.0000");
                                    }

                                    m_Dic["sOpposeCnt"] = Convert.ToDecimal(item.min_holder_vote_status_no_cnt).ToString("#,##0");
                                    if (string.IsNullOrEmpty(item.min_holder_effective_vote_cnt))
                                    {
                                        m_Dic["sOpposeRatio"] = "0";
                                    }
                                    else if (Convert.ToDecimal(item.min_holder_effective_vote_cnt) == 0)
                                    {
                                        m_Dic["sOpposeRatio"] = "0";
                                    }
                                    else
                                    {
                                        m_Dic["sOpposeRatio"] = Math.Round(Convert.ToDecimal(item.min_holder_vote_status_no_cnt) * 100 / Convert.ToDecimal(item.min_holder_effective_vote_cnt), 4).ToString("#0.0000");
                                    }
                                    m_Dic["sWaiverCnt"] = Convert.ToDecimal(item.min_holder_vote_status_waive_cnt).ToString("#,##0");
                                    if (string.IsNullOrEmpty(item.min_holder_effective_vote_cnt))
                                    {
                                        m_Dic["sWaiverRatio"] = "0";
                                    }
                                    else if (Convert.ToDecimal(item.min_holder_effective_vote_cnt) == 0)
                                    {
                                        m_Dic["sWaiverRatio"] = "0";
                                    }
                                    else
                                    {
                                        // Same formula as the overall ratios, using
                                        // minority-holder counts over
                                        // `min_holder_effective_vote_cnt`. Example: waive 20 of
                                        // 400 gives "5.0000".
                                        m_Dic["sWaiverRatio"] = Math.Round(Convert.ToDecimal(item.min_holder_vote_status_waive_cnt) * 100 / Convert.ToDecimal(item.min_holder_effective_vote_cnt), 4).ToString("#0.0000");
                                    }

                                    wordFactory.setText("minHolderSpecial", m_Dic);
                                }

                               
                            }
                            else
                            {
                                if (string.IsNullOrEmpty(item.motion_no))
                                {
                                    // A motion that is not voted on gets only its name line with a
                                    // fixed no-vote suffix. No counts are written for it.
                                    wordFactory.setText("motionName", "motionName", item.motion_name + "（不表决议案）");
                                }
                                else
                                {
                                    wordFactory.setText("motionName", "motionName", item.motion_no + "、" + item.motion_name + "（不表决议案）");
                                }

                                //中小股东
                                if (item.motion_type == (int)Constant.MotionType.Cumulative)
                                {
                                    // A no-vote cumulative parent arms the batch flush for the
                                    // children that follow. Any value other than 1 leaves the
                                    // flush off, but the children are still queued.
                                    j = (int)item.min_holder_independent_cnt;
                                }
                            }
                        }
                        else if (item.motion_type == (int)Constant.MotionType.Cumulative)
                        {
                            /////累计投票议案直接当做子制议案
                            if (string.IsNullOrEmpty(item.motion_no))
                            {
                                wordFactory.setText("motionName", "motionName", item.motion_name);
                            }
                            else
                            {
                                wordFactory.setText("motionName", "motionName", item.motion_no + "、" + item.motion_name);
                            }
                            // A cumulative child writes only its agree count and ratio into the
                            // `cumulative` block. No oppose or waive figures are written for it.
                            m_Dic["cAgreeCnt"] = Convert.ToDecimal(item.vote_status_yes_cnt).ToString("#,##0");
                            if (string.IsNullOrEmpty(item.effective_vote_cnt))
                            {
                                m_Dic["cAgreeRatio"] = "0";
                            }
                            else if (Convert.ToDecimal(item.effective_vote_cnt) == 0)
                            {
                                m_Dic["cAgreeRatio"] = "0";
                            }
                            else
                            {
                                // As in the minority case, the guard checks `effective_vote_cnt`
                                // while the divisor is `effective_vote_cnt_compute_ratio`.
                                // Example: yes 500, divisor 2000 gives "25.0000".
                                m_Dic["cAgreeRatio"] = Math.Round(Convert.ToDecimal(item.vote_status_yes_cnt) * 100 / Convert.ToDecimal(item.effective_vote_cnt_compute_ratio), 4).ToString("#0.0000");
                            }

                            wordFactory.setText("cumulative", m_Dic);
                            // The child is queued whatever `j` holds. A queue that is not flushed
                            // is simply cleared at the next top-level motion.
                            lstMotion.Add(item);
                        }
                        else
                        {
                            // A child of any other type gets the same overall and minority tables
                            // as a top-level voted motion. It does not touch `j` or the queue, so
                            // it can sit between cumulative children without closing their group.
                            if (item.need_vote == 1)
                            {
                                if (string.IsNullOrEmpty(item.motion_no))
                                {
                                    wordFactory.setText("motionName", "motionName", item.motion_name);
                                }
                                else
                                {
                                    wordFactory.setText("motionName", "motionName", item.motion_no + "、" + item.motion_name);
                                }

                                m_Dic["sAgreeCnt"] = Convert.ToDecimal(item.vote_status_yes_cnt).ToString("#,##0");
                                if (string.IsNullOrEmpty(item.effective_vote_cnt))
                                {
                                    m_Dic["sAgreeRatio"] = "0";
                                }
                                else if (Convert.ToDecimal(item.effective_vote_cnt) == 0)
                                {
                                    m_Dic["sAgreeRatio"] = "0";
                                }
                                else
                                {
                                    m_Dic["sAgreeRatio"] = Math.Round(Convert.ToDecimal(item.vote_status_yes_cnt) * 100 / Convert.ToDecimal(item.effective_vote_cnt), 4).ToString("#0.0000");
                                }

                                m_Dic["sOpposeCnt"] = Convert.ToDecimal(item.vote_status_no_cnt).ToString("#,##0");
                                if (string.IsNullOrEmpty(item.effective_vote_cnt))
                                {
                                    m_Dic["sOpposeRatio"] = "0";
                                }
                                else if (Convert.ToDecimal(item.effective_vote_cnt) == 0)
                                {
                                    m_Dic["sOpposeRatio"] = "0";
                                }
                                else
                                {
                                    m_Dic["sOpposeRatio"] = Math.Round(Convert.ToDecimal(item.vote_status_no_cnt) * 100 / Convert.ToDecimal(item.effective_vote_cnt), 4).ToString("#0.0000");
                                }

                                m_Dic["sWaiverCnt"] = Convert.ToDecimal(item.vote_status_waive_cnt).ToString("#,##0");
                                if (string.IsNullOrEmpty(item.effective_vote_cnt))
                                {
                                    m_Dic["sWaiverRatio"] = "0";
                                }
                                else if (Convert.ToDecimal(item.effective_vote_cnt) == 0)
                                {
                                    m_Dic["sWaiverRatio"] = "0";
                                }
                                else
                                {
                                    m_Dic["sWaiverRatio"] = Math.Round(Convert.ToDecimal(item.vote_status_waive_cnt) * 100 / Convert.ToDecimal(item.effective_vote_cnt), 4).ToString("#0.0000");
                                }

                                // Writes this child's overall table before any minority-holder
                                // table, matching the top-level order.
                                wordFactory.setText("special", m_Dic);


                                //中小股东
                                if (item.min_holder_independent_cnt == 1)
                                {
                                    wordFactory.setText("minHolderTitle", "minHolderTitle", "中小股东表决情况：");

                                    // Again overwrites the `s*` keys so the minority block does
                                    // not reuse the overall figures.
                                    m_Dic["sAgreeCnt"] = Convert.ToDecimal(item.min_holder_vote_status_yes_cnt).ToString("#,##0");
                                    if (string.IsNullOrEmpty(item.min_holder_effective_vote_cnt))
                                    {
                                        m_Dic["sAgreeRatio"] = "0";
                                    }
                                    else if (Convert.ToDecimal(item.min_holder_effective_vote_cnt) == 0)
                                    {
                                        m_Dic["sAgreeRatio"] = "0";
                                    }
                                    else
                                    {
                                        m_Dic["sAgreeRatio"] = Math.Round(Convert.ToDecimal(item.min_holder_vote_status_yes_cnt) * 100 / Convert.ToDecimal(item.min_holder_effective_vote_cnt), 4).ToString("#0.0000");
                                    }

                                    m_Dic["sOpposeCnt"] = Convert.ToDecimal(item.min_holder_vote_status_no_cnt).ToString("#,##0");
                                    if (string.IsNullOrEmpty(item.min_holder_effective_vote_cnt))
                                    {
                                        m_Dic["sOpposeRatio"] = "0";
                                    }
                                    else if (Convert.ToDecimal(item.min_holder_effective_vote_cnt) == 0)
                                    {
                                        m_Dic["sOpposeRatio"] = "0";
                                    }
                                    else
                                    {
                                        m_Dic["sOpposeRatio"] = Math.Round(Convert.ToDecimal(item.min_holder_vote_status_no_cnt) * 100 / Convert.ToDecimal(item.min_holder_effective_vote_cnt), 4).ToString("#0.0000");
                                    }
                                    m_Dic["sWaiverCnt"] = Convert.ToDecimal(item.min_holder_vote_status_waive_cnt).ToString("#,##0");
                                    if (string.IsNullOrEmpty(item.min_holder_effective_vote_cnt))
                                    {
                                        m_Dic["sWaiverRatio"] = "0";
                                    }
                                    else if (Convert.ToDecimal(item.min_holder_effective_vote_cnt) == 0)
                                    {
                                        m_Dic["sWaiverRatio"] = "0";
                                    }
                                    else
                                    {
                                        m_Dic["sWaiverRatio"] = Math.Round(Convert.ToDecimal(item.min_holder_vote_status_waive_cnt) * 100 / Convert.ToDecimal(item.min_holder_effective_vote_cnt), 4).ToString("#0.0000");
                                    }

                                    wordFactory.setText("minHolderSpecial", m_Dic);
                                }
                            }
                            else
                            {
                                // A child that is not voted on only gets its name with the no-vote
                                // suffix. Unlike the top-level case, it never arms `j`.
                                if (string.IsNullOrEmpty(item.motion_no))
                                {
                                    wordFactory.setText("motionName", "motionName", item.motion_name + "（不表决议案）");
                                }
                                else
                                {
                                    wordFactory.setText("motionName", "motionName", item.motion_no + "、" + item.motion_name + "（不表决议案）");
                                }
                            }
                        }
                    }
                    // The last group has no later top-level motion to trigger its flush. Without
                    // this check, its minority-holder rows would be lost.
                    if (j == 1 && lstMotion.Count > 0)
                    {

                        // A fresh map, because `m_Dic` still refers to the last loop item's map.
                        m_Dic = new Dictionary<string, string>();
                        //中小股东
                        wordFactory.setText("minHolderTitle", "minHolderTitle", "中小股东表决情况：");
                        foreach (var itemMin in lstMotion)
                        {
                            if (string.IsNullOrEmpty(itemMin.motion_no))
                            {
                                wordFactory.setText("motionName", "motionName", itemMin.motion_name);
                            }
                            else
                            {
                                wordFactory.setText("motionName", "motionName", itemMin.motion_no + "、" + itemMin.motion_name);
                            }

                            m_Dic["cAgreeCnt"] = Convert.ToDecimal(itemMin.min_holder_vote_status_yes_cnt).ToString("#,##0");

                            if (string.IsNullOrEmpty(itemMin.min_holder_effective_vote_cnt))
                            {
                                m_Dic["cAgreeRatio"] = "0";
                            }
                            else if (Convert.ToDecimal(itemMin.min_holder_effective_vote_cnt) == 0)
                            {
                                m_Dic["cAgreeRatio"] = "0";
                            }
                            else
                            {
                                // Same calculation as the in-loop flush: the guard uses
                                // `min_holder_effective_vote_cnt`, and the divisor is the
                                // `_compute_ratio` field.
                                m_Dic["cAgreeRatio"] = Math.Round(Convert.ToDecimal(itemMin.min_holder_vote_status_yes_cnt) * 100 / Convert.ToDecimal(itemMin.min_holder_effective_vote_cnt_compute_ratio), 4).ToString("#0.0000");
                            }

                            wordFactory.setText("minHolderCumulative", m_Dic);
                        }
                        // Clears the pending state after the final flush, the same way the in-loop
                        // reset does.
                        j = 0;
                        lstMotion.Clear();
                    }

                    // Saving happens only after every block has been written. An exception before
                    // this point means nothing is saved.
                    wordFactory.save(selectPath);
                }

                m_Logger.Info("会议结果 导出Word 结束");
                return true;
            }
            catch (Exception ex)
            {
                // Any failure lands here, for example a non-numeric count in `Convert.ToDecimal`
                // or a zero divisor. The exception text is passed as the argument to message
                // "I0006".
                string[] strArgs = { ex.Message };
                Utility.ShowMessage(MessageInfo.getMessageInfo("I0006", strArgs), VOUI.Controls.MessageBoxButton.OKCancel, "温馨提示", "确认", "取消", "是", "否");

                m_Logger.Info("会议结果 导出Word 异常结束");
                // The false return tells the caller the export failed. The message box has already
                // been shown by then.
                return false;
            }
        }
        #endregion
    }
}
