/*
 * Renders a shareholder meeting's motion results as formatted text in the rtbMeetingResult box
 * when the control is built. showMeetingRsult takes the rows returned by
 * MTGProgressMeetingResultService in order. It treats a row with an empty father_motion_id as a
 * parent motion and any other row as a sub-motion of the group opened by the latest parent row,
 * without checking which parent it names. Title and result paragraphs are collected in one Section
 * that is attached to the document at the end, and every printed number comes from editRunContents
 * as a dash-underlined run. Cumulative sub-motions are buffered and, for a qualifying parent, get
 * a minority-holder summary once the next parent row or the end of the list is reached.
 */
using System.Windows.Controls;
using SolnoLor.Business.DTO.MTGProgress;
using SolnoLor.Business.Common;
using SolnoLor.Business.Services.MTGProgress;
using System.Windows;
using System;
using System.Collections.Generic;
using System.Windows.Documents;
using System.Windows.Media;

namespace SolnoLor.Business.Views.MTGProgress
{
    /// <summary>
    /// 股东大会进程-会议结果
    /// </summary>
    public partial class MTGProgressMeetingResult : UserControl
    {
        /// <summary>
        /// One service instance per control; showMeetingRsult is its only user here and calls it
        /// once per rendering to get the ordered result rows.
        /// </summary>
        private MTGProgressMeetingResultService _service = new MTGProgressMeetingResultService();

        /// <summary>
        /// Builds the XAML tree and renders the results immediately, so the text is fixed at
        /// construction unless showMeetingRsult is called again later.
        /// </summary>
        public MTGProgressMeetingResult()
        {
            // Must run before showMeetingRsult, because the style resources and rtbMeetingResult
            // it uses come from the XAML.
            InitializeComponent();


            //显示会议结果信息
            showMeetingRsult();
        }

        #region 方法
        /// <summary>
        /// 显示会议结果信息
        /// </summary>
        public void showMeetingRsult()
        {
            // A resource that is missing or is not a Style gives null through "as", and assigning
            // a null Style leaves a paragraph with default formatting instead of failing.
            Style titleStyle = this.Resources["VoBigTitleStyle"] as Style;
            Style titleStyleSdbl = this.Resources["VoSmallTitleStyle"] as Style;
            Style titleStyleZxgd = this.Resources["VoMinHolderTitleStyle"] as Style;
            Style contentsStyle = this.Resources["VoContentStyle"] as Style;

            // The empty list is only a placeholder; the service result replaces it before it is
            // read.
            List<MTGProgressMeetingResultDTO> proposal_result_infos = new List<MTGProgressMeetingResultDTO>();
            // h_paragraph and title are reused for every block appended below; each block gets a
            // fresh Paragraph before it is filled.
            Paragraph h_paragraph;
            string title;
            Section section;
            // sub_motion_info holds the cumulative sub-motions seen since the last parent row, and
            // hitSubMotionFLG is 1 only when that parent was a non-voting cumulative motion with
            // the minority flag set. Both carry state across loop iterations and are consumed when
            // the next parent row arrives or after the loop.
            List<MTGProgressMeetingResultDTO> sub_motion_info = new List<MTGProgressMeetingResultDTO>();
            int hitSubMotionFLG = 0;

            //清空显示文档
            rtbMeetingResult.Document.Blocks.Clear();
            //取得议案投票信息
            proposal_result_infos = _service.getMeetingMontionResultInfo();
            // A meeting without motions gives null: nothing to show.
            if (proposal_result_infos == null)
            {
                // The document was cleared just before the fetch, so leaving here shows an empty
                // box rather than results from an earlier call.
                return;
            }
            //设置显示区域
            section = new Section();
            //取得议案结果信息
            foreach (MTGProgressMeetingResultDTO bll in proposal_result_infos)
            {
                

                //判断是否议案
                if (string.IsNullOrEmpty(bll.father_motion_id))
                {
                    //判断是否需要添加子议案信息

                    if (hitSubMotionFLG == 1 && sub_motion_info.Count > 0)
                    {
                        //中小股东统计
                        title = "     中小股东表决情况：";
                        // A parent row closes the previous group. If that group's parent asked for
                        // a minority breakdown, the buffered cumulative sub-motions are listed
                        // again under one minority heading, after all their own result lines.
                        h_paragraph = new Paragraph(new Run(title));
                        h_paragraph.Style = titleStyleZxgd;
                        h_paragraph.Padding = new System.Windows.Thickness(0, 12, 0, 0);
                        section.Blocks.Add(h_paragraph);
                        //逐个显示子议案投票结果
                        foreach (MTGProgressMeetingResultDTO ss in sub_motion_info)
                        {
                            //子议案名称
                            if (string.IsNullOrEmpty(ss.motion_no) == true)
                            {
                                // A motion without a number shows its name alone; otherwise the
                                // number and name are joined by "、", e.g. motion_no "1.01" and
                                // name "Elect director" give "1.01、Elect director".
                                title = ss.motion_name;
                            }
                            else
                            {
                                title = ss.motion_no + "、" + ss.motion_name;
                            }
                            h_paragraph = new Paragraph(new Run(title));
                            h_paragraph.Style = titleStyleSdbl;
                            section.Blocks.Add(h_paragraph);
                            //同意、反对、弃权
                            h_paragraph = new Paragraph();
                            //--同意
                            h_paragraph.Inlines.Add(editRunContents("      同意", false));
                            //同意股份数
                            h_paragraph.Inlines.Add(editRunContents(Convert.ToDecimal(ss.min_holder_vote_status_yes_cnt).ToString("#,##0"), true));
                            // Cumulative sub-motions print only the yes count and its share; no
                            // against or abstain figures appear in this block.
                            h_paragraph.Inlines.Add(editRunContents("股，占中小股东有效表决权股份的", false));
                            //同意占比
                            if (string.IsNullOrEmpty(ss.min_holder_effective_vote_cnt))
                            {
                                // An empty denominator prints a bare "0" instead of a four-decimal
                                // value, so "0" and "0.0000" mean different things on screen.
                                h_paragraph.Inlines.Add(editRunContents("0", true));
                            }
                            else if (Convert.ToDecimal(ss.min_holder_effective_vote_cnt) == 0)
                            {
                                h_paragraph.Inlines.Add(editRunContents("0", true));
                            }
                            else
                            {
                                // The share is yes × 100 divided by
                                // min_holder_effective_vote_cnt_compute_ratio, rounded to 4
                                // places, so yes 300 over a divisor of 1200 gives 25 and prints
                                // "25.0000". The guards above test min_holder_effective_vote_cnt,
                                // not this divisor.
                                h_paragraph.Inlines.Add(editRunContents(Math.Round((Convert.ToDecimal(ss.min_holder_vote_status_yes_cnt) * 100) / Convert.ToDecimal(ss.min_holder_effective_vote_cnt_compute_ratio), 4).ToString("#0.0000"), true));
                            }
                            h_paragraph.Inlines.Add(editRunContents("%。", false));
                            //内容样式
                            h_paragraph.Style = contentsStyle;
                            section.Blocks.Add(h_paragraph);
                        }
                    }
                    //重置子议案信息
                    hitSubMotionFLG = 0;
                    // Clearing here prevents the same group from being printed again at the next
                    // parent or after the loop. Sub-motions buffered under a parent whose flag was
                    // not 1 are simply dropped at this point.
                    sub_motion_info.Clear();
                  

                    // need_vote 1 prints the full yes, against and abstain result for the parent.
                    // Any other value takes the non-voting branch, which prints only the title.
                    if (bll.need_vote == 1)
                    {
                        //需要对父议案表决
                        if (string.IsNullOrEmpty(bll.motion_no) == true)
                        {
                            title = bll.motion_name;
                        }
                        else
                        {
                            title = bll.motion_no + "、" + bll.motion_name;
                        }
                        //父议案名称
                        h_paragraph = new Paragraph(new Run(title));
                        h_paragraph.Style = titleStyle;
                        // The 12-unit top padding separates each parent motion from the block
                        // above it. Sub-motion titles get no padding, so they stay visually
                        // attached to their parent.
                        h_paragraph.Padding = new System.Windows.Thickness(0, 12, 0, 0);
                        section.Blocks.Add(h_paragraph);

                        //同意、反对、弃权
                        h_paragraph = new Paragraph();
                        //--同意
                        h_paragraph.Inlines.Add(editRunContents("      同意", false));
                        //同意股份数
                        h_paragraph.Inlines.Add(editRunContents(Convert.ToDecimal(bll.vote_status_yes_cnt).ToString("#,##0"), true));
                        // The count just added goes through Convert.ToDecimal and "#,##0", so
                        // 1234567 prints as 1,234,567 with the current culture's group separator
                        // and no decimals. A value that Convert.ToDecimal cannot parse throws and
                        // stops the rendering partway.
                        h_paragraph.Inlines.Add(editRunContents("股，占有效表决权股份的", false));
                        //同意占比
                        if (string.IsNullOrEmpty(bll.effective_vote_cnt))
                        {
                            h_paragraph.Inlines.Add(editRunContents("0", true));
                        }
                        else if (Convert.ToDecimal(bll.effective_vote_cnt) == 0)
                        {
                            h_paragraph.Inlines.Add(editRunContents("0", true));
                        }
                        else
                        {
                            // All three shares of a parent use effective_vote_cnt as the
                            // denominator. For example, yes 1,500 of 2,000 effective shares gives
                            // 1500 × 100 / 2000 = 75, printed as "75.0000", and 1 of 3 prints
                            // "33.3333".
                            h_paragraph.Inlines.Add(editRunContents(Math.Round((Convert.ToDecimal(bll.vote_status_yes_cnt) * 100) / Convert.ToDecimal(bll.effective_vote_cnt), 4).ToString("#0.0000"), true));
                        }
                        // Each label run carries the punctuation and the next label, so the
                        // finished sentence reads "同意 n 股，占…的 p%；反对 …" with the numbers as
                        // separate underlined runs.
                        h_paragraph.Inlines.Add(editRunContents("%；反对", false));
                        //--反对
                        h_paragraph.Inlines.Add(editRunContents(Convert.ToDecimal(bll.vote_status_no_cnt).ToString("#,##0"), true));
                        h_paragraph.Inlines.Add(editRunContents("股，占有效表决权股份的", false));
                        //反对占比
                        if (string.IsNullOrEmpty(bll.effective_vote_cnt))
                        {
                            h_paragraph.Inlines.Add(editRunContents("0", true));
                        }
                        else if (Convert.ToDecimal(bll.effective_vote_cnt) == 0)
                        {
                            h_paragraph.Inlines.Add(editRunContents("0", true));
                        }
                        else
                        {
                            // The against share reuses the same empty and zero checks and the same
                            // denominator as the yes share.
                            h_paragraph.Inlines.Add(editRunContents(Math.Round((Convert.ToDecimal(bll.vote_status_no_cnt) * 100) / Convert.ToDecimal(bll.effective_vote_cnt), 4).ToString("#0.0000"), true));
                        }
                        h_paragraph.Inlines.Add(editRunContents("%；弃权", false));

                        //--弃权
                        h_paragraph.Inlines.Add(editRunContents(Convert.ToDecimal(bll.vote_status_waive_cnt).ToString("#,##0"), true));
                        h_paragraph.Inlines.Add(editRunContents("股，占有效表决权股份的", false));
                        //弃权占比
                        if (string.IsNullOrEmpty(bll.effective_vote_cnt))
                        {
                            h_paragraph.Inlines.Add(editRunContents("0", true));
                        }
                        else if (Convert.ToDecimal(bll.effective_vote_cnt) == 0)
                        {
                            h_paragraph.Inlines.Add(editRunContents("0", true));
                        }
                        else
                        {
                            // Abstentions are computed independently, so the three shares need not
                            // sum to exactly 100 after rounding to 4 places.
                            h_paragraph.Inlines.Add(editRunContents(Math.Round((Convert.ToDecimal(bll.vote_status_waive_cnt) * 100) / Convert.ToDecimal(bll.effective_vote_cnt), 4).ToString("#0.0000"), true));
                        }
                        h_paragraph.Inlines.Add(editRunContents("%。", false));
                        //内容样式
                        h_paragraph.Style = contentsStyle;
                        // Only the Paragraph style is set; label runs inherit it, while number
                        // runs carry their own VoFontStyle from editRunContents.
                        section.Blocks.Add(h_paragraph);
                        //是否中小股东类型
                        if (bll.min_holder_independent_cnt == 1)
                        {
                            //中小股东统计
                            title = "     中小股东表决情况：";
                            // The minority-holder breakdown is added only when
                            // min_holder_independent_cnt equals 1; any other value prints the
                            // overall result alone.
                            h_paragraph = new Paragraph(new Run(title));
                            h_paragraph.Style = titleStyleZxgd;
                            h_paragraph.Padding = new System.Windows.Thickness(0, 12, 0, 0);
                            section.Blocks.Add(h_paragraph);

                            //同意、反对、弃权
                            h_paragraph = new Paragraph();
                            //--同意
                            h_paragraph.Inlines.Add(editRunContents("      同意", false));
                            //同意股份数
                            h_paragraph.Inlines.Add(editRunContents(Convert.ToDecimal(bll.min_holder_vote_status_yes_cnt).ToString("#,##0"), true));
                            h_paragraph.Inlines.Add(editRunContents("股，占中小股东有效表决权股份的", false));
                            //同意占比
                            if (string.IsNullOrEmpty(bll.min_holder_effective_vote_cnt))
                            {
                                h_paragraph.Inlines.Add(editRunContents("0", true));
                            }
                            else if (Convert.ToDecimal(bll.min_holder_effective_vote_cnt) == 0)
                            {
                                h_paragraph.Inlines.Add(editRunContents("0", true));
                            }
                            else
                            {
                                // For an ordinary motion the minority shares divide by
                                // min_holder_effective_vote_cnt itself, unlike the cumulative
                                // blocks, which divide by the _compute_ratio field.
                                h_paragraph.Inlines.Add(editRunContents(Math.Round((Convert.ToDecimal(bll.min_holder_vote_status_yes_cnt) * 100) / Convert.ToDecimal(bll.min_holder_effective_vote_cnt), 4).ToString("#0.0000"), true));
                            }
                            h_paragraph.Inlines.Add(editRunContents("%；反对", false));
                            //--反对
                            h_paragraph.Inlines.Add(editRunContents(Convert.ToDecimal(bll.min_holder_vote_status_no_cnt).ToString("#,##0"), true));
                            h_paragraph.Inlines.Add(editRunContents("股，占中小股东有效表决权股份的", false));
                            //反对占比
                            if (string.IsNullOrEmpty(bll.min_holder_effective_vote_cnt))
                            {
                                h_paragraph.Inlines.Add(editRunContents("0", true));
                            }
                            else if (Convert.ToDecimal(bll.min_holder_effective_vote_cnt) == 0)
                            {
                                h_paragraph.Inlines.Add(editRunContents("0", true));
                            }
                            else
                            {
                                h_paragraph.Inlines.Add(editRunContents(Math.Round((Convert.ToDecimal(bll.min_holder_vote_status_no_cnt) * 100) / Convert.ToDecimal(bll.min_holder_effective_vote_cnt), 4).ToString("#0.0000"), true));
                            }
                            h_paragraph.Inlines.Add(editRunContents("%；弃权", false));

                            //--弃权
                            h_paragraph.Inlines.Add(editRunContents(Convert.ToDecimal(bll.min_holder_vote_status_waive_cnt).ToString("#,##0"), true));
                            h_paragraph.Inlines.Add(editRunContents("股，占中小股东有效表决权股份的", false));
                            //弃权占比
                            if (string.IsNullOrEmpty(bll.min_holder_effective_vote_cnt))
                            {
                                h_paragraph.Inlines.Add(editRunContents("0", true));
                            }
                            else if (Convert.ToDecimal(bll.min_holder_effective_vote_cnt) == 0)
                            {
                                h_paragraph.Inlines.Add(editRunContents("0", true));
                            }
                            else
                            {
                                h_paragraph.Inlines.Add(editRunContents(Math.Round((Convert.ToDecimal(bll.min_holder_vote_status_waive_cnt) * 100) / Convert.ToDecimal(bll.min_holder_effective_vote_cnt), 4).ToString("#0.0000"), true));
                            }
                            // The minority paragraph mirrors the overall one but uses the
                            // min_holder_ counts and the "中小股东" wording in every label.
                            h_paragraph.Inlines.Add(editRunContents("%。", false));
                            //内容样式
                            h_paragraph.Style = contentsStyle;
                            section.Blocks.Add(h_paragraph);
                        }
                    }
                    else
                    {
                        //对父议案不需要表决
                        if (string.IsNullOrEmpty(bll.motion_no) == true)
                        {
                            // A non-voting parent prints its title only; its results, if any, come
                            // from its sub-motions.
                            title = bll.motion_name;
                        }
                        else
                        {
                            title = bll.motion_no + "、" + bll.motion_name;
                        }
                        // The suffix marks the motion as not voted on, so the reader knows why no
                        // figures follow the title.
                        title = title + "（不表决议案）";

                        //父议案名称
                        h_paragraph = new Paragraph(new Run(title));
                        h_paragraph.Style = titleStyle;
                        h_paragraph.Padding = new System.Windows.Thickness(0, 12, 0, 0);
                        section.Blocks.Add(h_paragraph);
                        //是否存在子议案投票信息
                        if (bll.motion_type == (int)Constant.MotionType.Cumulative)
                        {
                            // Only a non-voting cumulative parent can arm the deferred minority
                            // summary, by copying its own minority value into the flag. Every
                            // other parent leaves it at the 0 set above, so later cumulative
                            // sub-motions are buffered but never summarised.
                            hitSubMotionFLG = (int)bll.min_holder_independent_cnt;
                        }
                    }
                }
                else
                {
                    //判断议案类型
                    if (bll.motion_type == (int)Constant.MotionType.Cumulative)
                    {
                        // A cumulative sub-motion is printed at once with its overall yes result
                        // and is also buffered for the minority summary shown at the end of its
                        // group.
                        if (string.IsNullOrEmpty(bll.motion_no) == true)
                        {
                            title = bll.motion_name;
                        }
                        else
                        {
                            title = bll.motion_no + "、" + bll.motion_name;
                        }
                        //子议案名称
                        h_paragraph = new Paragraph(new Run(title));
                        // Sub-motion titles use the smaller title style and no top padding, which
                        // visually nests them under the parent.
                        h_paragraph.Style = titleStyleSdbl;
                        section.Blocks.Add(h_paragraph);
                        //同意、反对、弃权
                        h_paragraph = new Paragraph();
                        //--同意
                        h_paragraph.Inlines.Add(editRunContents("      同意", false));
                        //同意股份数
                        h_paragraph.Inlines.Add(editRunContents(Convert.ToDecimal(bll.vote_status_yes_cnt).ToString("#,##0"), true));
                        h_paragraph.Inlines.Add(editRunContents("股，占有效表决权股份的", false));
                        //同意占比
                        if (string.IsNullOrEmpty(bll.effective_vote_cnt))
                        {
                            h_paragraph.Inlines.Add(editRunContents("0", true));
                        }
                        else if (Convert.ToDecimal(bll.effective_vote_cnt) == 0)
                        {
                            h_paragraph.Inlines.Add(editRunContents("0", true));
                        }
                        else
                        {
                            // The overall share here divides by effective_vote_cnt_compute_ratio,
                            // e.g. yes 800 over a divisor of 3200 gives 25, printed as "25.0000".
                            // The guards above test effective_vote_cnt instead.
                            h_paragraph.Inlines.Add(editRunContents(Math.Round((Convert.ToDecimal(bll.vote_status_yes_cnt) * 100) / Convert.ToDecimal(bll.effective_vote_cnt_compute_ratio), 4).ToString("#0.0000"), true));
                        }
                        h_paragraph.Inlines.Add(editRunContents("%。", false));
                        //内容样式
                        h_paragraph.Style = contentsStyle;
                        // The row is buffered whether or not the flag is set. It is printed again
                        // only if the group's parent set hitSubMotionFLG to 1.
                        section.Blocks.Add(h_paragraph);
                        //向子议案集合中登录
                        sub_motion_info.Add(bll);
                    }
                    else
                    {
                        // A non-cumulative sub-motion is laid out like a voting parent, with yes,
                        // against and abstain shares over effective_vote_cnt. Only the title style
                        // and padding differ.
                        if (bll.need_vote == 1)
                        {
                            //需要对子议案表决
                            if (string.IsNullOrEmpty(bll.motion_no) == true)
                            {
                                title = bll.motion_name;
                            }
                            else
                            {
                                title = bll.motion_no + "、" + bll.motion_name;
                            }
                            //子议案名称
                            h_paragraph = new Paragraph(new Run(title));
                            // The smaller sub-motion title style is applied with no extra padding,
                            // unlike a parent title.
                            h_paragraph.Style = titleStyleSdbl;
                            section.Blocks.Add(h_paragraph);
                            //同意、反对、弃权
                            h_paragraph = new Paragraph();
                            //--同意
                            h_paragraph.Inlines.Add(editRunContents("      同意", false));
                            //同意股份数
                            h_paragraph.Inlines.Add(editRunContents(Convert.ToDecimal(bll.vote_status_yes_cnt).ToString("#,##0"), true));
                            h_paragraph.Inlines.Add(editRunContents("股，占有效表决权股份的", false));
                            //同意占比
                            if (string.IsNullOrEmpty(bll.effective_vote_cnt))
                            {
                                h_paragraph.Inlines.Add(editRunContents("0", true));
                            }
                            else if (Convert.ToDecimal(bll.effective_vote_cnt) == 0)
                            {
                                h_paragraph.Inlines.Add(editRunContents("0", true));
                            }
                            else
                            {
                                h_paragraph.Inlines.Add(editRunContents(Math.Round((Convert.ToDecimal(bll.vote_status_yes_cnt) * 100) / Convert.ToDecimal(bll.effective_vote_cnt), 4).ToString("#0.0000"), true));
                            }
                            h_paragraph.Inlines.Add(editRunContents("%；反对", false));
                            //--反对
                            h_paragraph.Inlines.Add(editRunContents(Convert.ToDecimal(bll.vote_status_no_cnt).ToString("#,##0"), true));
                            h_paragraph.Inlines.Add(editRunContents("股，占有效表决权股份的", false));
                            //反对占比
                            if (string.IsNullOrEmpty(bll.effective_vote_cnt))
                            {
                                h_paragraph.Inlines.Add(editRunContents("0", true));
                            }
                            else if (Convert.ToDecimal(bll.effective_vote_cnt) == 0)
                            {
                                h_paragraph.Inlines.Add(editRunContents("0", true));
                            }
                            else
                            {
                                h_paragraph.Inlines.Add(editRunContents(Math.Round((Convert.ToDecimal(bll.vote_status_no_cnt) * 100) / Convert.ToDecimal(bll.effective_vote_cnt), 4).ToString("#0.0000"), true));
                            }
                            h_paragraph.Inlines.Add(editRunContents("%；弃权", false));

                            //--弃权
                            h_paragraph.Inlines.Add(editRunContents(Convert.ToDecimal(bll.vote_status_waive_cnt).ToString("#,##0"), true));
                            h_paragraph.Inlines.Add(editRunContents("股，占有效表决权股份的", false));
                            //弃权占比
                            if (string.IsNullOrEmpty(bll.effective_vote_cnt))
                            {
                                h_paragraph.Inlines.Add(editRunContents("0", true));
                            }
                            else if (Convert.ToDecimal(bll.effective_vote_cnt) == 0)
                            {
                                h_paragraph.Inlines.Add(editRunContents("0", true));
                            }
                            else
                            {
                                h_paragraph.Inlines.Add(editRunContents(Math.Round((Convert.ToDecimal(bll.vote_status_waive_cnt) * 100) / Convert.ToDecimal(bll.effective_vote_cnt), 4).ToString("#0.0000"), true));
                            }
                            h_paragraph.Inlines.Add(editRunContents("%。", false));
                            //内容样式
                            h_paragraph.Style = contentsStyle;
                            section.Blocks.Add(h_paragraph);
                            //是否中小股东类型
                            if (bll.min_holder_independent_cnt == 1)
                            {
                                //中小股东统计
                                title = "     中小股东表决情况：";
                                // This per-sub-motion minority block appears directly under its
                                // own result, unlike cumulative sub-motions, whose minority lines
                                // are grouped after the whole group.
                                h_paragraph = new Paragraph(new Run(title));
                                h_paragraph.Style = titleStyleZxgd;
                                h_paragraph.Padding = new System.Windows.Thickness(0, 12, 0, 0);
                                section.Blocks.Add(h_paragraph);

                                //同意、反对、弃权
                                h_paragraph = new Paragraph();
                                //--同意
                                h_paragraph.Inlines.Add(editRunContents("      同意", false));
                                //同意股份数
                                h_paragraph.Inlines.Add(editRunContents(Convert.ToDecimal(bll.min_holder_vote_status_yes_cnt).ToString("#,##0"), true));
                                h_paragraph.Inlines.Add(editRunContents("股，占中小股东有效表决权股份的", false));
                                //同意占比
                                if (string.IsNullOrEmpty(bll.min_holder_effective_vote_cnt))
                                {
                                    h_paragraph.Inlines.Add(editRunContents("0", true));
                                }
                                else if (Convert.ToDecimal(bll.min_holder_effective_vote_cnt) == 0)
                                {
                                    h_paragraph.Inlines.Add(editRunContents("0", true));
                                }
                                else
                                {
                                    h_paragraph.Inlines.Add(editRunContents(Math.Round((Convert.ToDecimal(bll.min_holder_vote_status_yes_cnt) * 100) / Convert.ToDecimal(bll.min_holder_effective_vote_cnt), 4).ToString("#0.0000"), true));
                                }
                                h_paragraph.Inlines.Add(editRunContents("%；反对", false));
                                //--反对
                                h_paragraph.Inlines.Add(editRunContents(Convert.ToDecimal(bll.min_holder_vote_status_no_cnt).ToString("#,##0"), true));
                                h_paragraph.Inlines.Add(editRunContents("股，占中小股东有效表决权股份的", false));
                                //反对占比
                                if (string.IsNullOrEmpty(bll.min_holder_effective_vote_cnt))
                                {
                                    h_paragraph.Inlines.Add(editRunContents("0", true));
                                }
                                else if (Convert.ToDecimal(bll.min_holder_effective_vote_cnt) == 0)
                                {
                                    h_paragraph.Inlines.Add(editRunContents("0", true));
                                }
                                else
                                {
                                    h_paragraph.Inlines.Add(editRunContents(Math.Round((Convert.ToDecimal(bll.min_holder_vote_status_no_cnt) * 100) / Convert.ToDecimal(bll.min_holder_effective_vote_cnt), 4).ToString("#0.0000"), true));
                                }
                                h_paragraph.Inlines.Add(editRunContents("%；弃权", false));

                                //--弃权
                                h_paragraph.Inlines.Add(editRunContents(Convert.ToDecimal(bll.min_holder_vote_status_waive_cnt).ToString("#,##0"), true));
                                h_paragraph.Inlines.Add(editRunContents("股，占中小股东有效表决权股份的", false));
                                //弃权占比
                                if (string.IsNullOrEmpty(bll.min_holder_effective_vote_cnt))
                                {
                                    h_paragraph.Inlines.Add(editRunContents("0", true));
                                }
                                else if (Convert.ToDecimal(bll.min_holder_effective_vote_cnt) == 0)
                                {
                                    h_paragraph.Inlines.Add(editRunContents("0", true));
                                }
                                else
                                {
                                    h_paragraph.Inlines.Add(editRunContents(Math.Round((Convert.ToDecimal(bll.min_holder_vote_status_waive_cnt) * 100) / Convert.ToDecimal(bll.min_holder_effective_vote_cnt), 4).ToString("#0.0000"), true));
                                }
                                h_paragraph.Inlines.Add(editRunContents("%。", false));
                                //内容样式
                                h_paragraph.Style = contentsStyle;
                                // The minority paragraph gets the same content style as the
                                // overall result above it.
                                section.Blocks.Add(h_paragraph);
                            }
                        }
                        else
                        {
                            //对子议案不需要表决
                            if (string.IsNullOrEmpty(bll.motion_no) == true)
                            {
                                // A non-voting sub-motion contributes only its title line, marked
                                // with the same suffix as a non-voting parent.
                                title = bll.motion_name;
                            }
                            else
                            {
                                title = bll.motion_no + "、" + bll.motion_name;
                            }
                            title = title + "（不表决议案）";

                            //子议案名称
                            h_paragraph = new Paragraph(new Run(title));
                            h_paragraph.Style = titleStyleSdbl;
                            section.Blocks.Add(h_paragraph);
                        }
                    }

                }
            }

            //判断是否需要添加子议案信息
            if (hitSubMotionFLG == 1 && sub_motion_info.Count > 0)
            {
                //中小股东统计
                title = "     中小股东表决情况：";
                // The last group has no following parent row to trigger the flush inside the loop,
                // so its pending minority summary is emitted here with the same layout.
                h_paragraph = new Paragraph(new Run(title));
                h_paragraph.Style = titleStyleZxgd;
                h_paragraph.Padding = new System.Windows.Thickness(0, 12, 0, 0);
                section.Blocks.Add(h_paragraph);
                //逐个显示子议案投票结果
                foreach (MTGProgressMeetingResultDTO ss in sub_motion_info)
                {
                    //子议案名称
                    if (string.IsNullOrEmpty(ss.motion_no) == true)
                    {
                        title = ss.motion_name;
                    }
                    else
                    {
                        title = ss.motion_no + "、" + ss.motion_name;
                    }
                    h_paragraph = new Paragraph(new Run(title));
                    h_paragraph.Style = titleStyleSdbl;
                    section.Blocks.Add(h_paragraph);
                    //同意、反对、弃权
                    h_paragraph = new Paragraph();
                    //--同意
                    h_paragraph.Inlines.Add(editRunContents("      同意", false));
                    //同意股份数
                    h_paragraph.Inlines.Add(editRunContents(Convert.ToDecimal(ss.min_holder_vote_status_yes_cnt).ToString("#,##0"), true));
                    h_paragraph.Inlines.Add(editRunContents("股，占中小股东有效表决权股份的", false));
                    //同意占比
                    if (string.IsNullOrEmpty(ss.min_holder_effective_vote_cnt))
                    {
                        h_paragraph.Inlines.Add(editRunContents("0", true));
                    }
                    else if (Convert.ToDecimal(ss.min_holder_effective_vote_cnt) == 0)
                    {
                        h_paragraph.Inlines.Add(editRunContents("0", true));
                    }
                    else
                    {
                        // The share is computed the same way as in the in-loop flush: min_holder
                        // yes × 100 over min_holder_effective_vote_cnt_compute_ratio, rounded to 4
                        // places.
                        h_paragraph.Inlines.Add(editRunContents(Math.Round((Convert.ToDecimal(ss.min_holder_vote_status_yes_cnt) * 100) / Convert.ToDecimal(ss.min_holder_effective_vote_cnt_compute_ratio), 4).ToString("#0.0000"), true));
                    }
                    h_paragraph.Inlines.Add(editRunContents("%。", false));
                    //内容样式
                    h_paragraph.Style = contentsStyle;
                    section.Blocks.Add(h_paragraph);
                }
                //重置子议案信息
                hitSubMotionFLG = 0;
                // Resetting here leaves the buffer and flag in the same empty state as at the
                // start of the method.
                sub_motion_info.Clear();
            }

            //显示div
            rtbMeetingResult.Document.Blocks.Add(section);
            // The Section is attached in one step after all paragraphs are built. The padding puts
            // 10 units on the left and right and 12 units on the top and bottom around the whole
            // text.
            rtbMeetingResult.Padding = new System.Windows.Thickness(10, 12, 10, 12);
        }

        /// <summary>
        /// 编辑文字样式
        /// </summary>
        /// <param name="sContents">文字内容</param>
        /// <param name="blUnderLineFlg">下划线</param>
        /// <returns>Run</returns>
        public Run editRunContents(string sContents, bool blUnderLineFlg)
        {
            // Returns a new Run for one piece of text. Numbers (flag true) become padded,
            // dash-underlined runs with VoFontStyle; labels (flag false) become plain runs with no
            // style of their own.
            Run r;
            // The style is looked up on every call; a missing or non-Style resource gives null,
            // which leaves the underlined run unstyled.
            Style fontStyle = this.Resources["VoFontStyle"] as Style;
            //是否下划线
            if (blUnderLineFlg == true)
            {
                // Two spaces on each side stretch the underline past the digits, so "75.0000" is
                // drawn as a blank filled in on a form.
                r = new Run("  " + sContents + "  ");

                TextDecoration td = new TextDecoration();
                Pen p = new Pen();
                // A gradient from black to black paints as solid black. The 0.7 opacity makes the
                // dashes lighter than the text.
                p.Brush = new LinearGradientBrush(Colors.Black, Colors.Black, new Point(0, 0.5), new Point(1, 0.5));
                p.Brush.Opacity = 0.7;
                p.Thickness = 1;
                p.DashStyle = DashStyles.Dash;
                td.Pen = p;
                // With FontRecommended, the pen's Thickness of 1 scales with the font's own
                // recommended underline thickness instead of being a fixed size.
                td.PenThicknessUnit = TextDecorationUnit.FontRecommended;
                TextDecorationCollection myCollection = new TextDecorationCollection();
                myCollection.Add(td);
                // A new TextDecoration takes the default underline location, so the dashed line
                // sits under the text.
                r.TextDecorations = myCollection;

                // Only number runs get VoFontStyle; label runs take their look from the
                // paragraph's contentsStyle.
                r.Style = fontStyle;
            }
            else
            {
                // Label text is kept exactly as given, including its leading spaces, such as the
                // indentation before "同意".
                r = new Run(sContents);
            }


            //返回Run
            return r;
        }
        #endregion
    }
}
