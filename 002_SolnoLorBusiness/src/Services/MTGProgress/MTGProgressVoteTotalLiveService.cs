/*
 * Builds the rows of the on-site vote statistics view: one row per motion in the shared motion
 * tree, plus a two-row attendance summary. loadMotionVoteInfoList stores the class code, the
 * small-holder flag and the attending share count in instance fields. It then walks
 * Context.rootNodeMotion with makeMotionVoteInfoList as the per-node callback. The callback reads
 * those fields, queries each motion's on-site tallies and appends a formatted row to a list that
 * is handed back through the ref parameter. makeAttendInfoList shares no state with the other two:
 * it picks an issued-share base by class code and formats total and small-holder attendance
 * against it.
 */
using log4net;
using System;
using System.Collections.ObjectModel;
using SolnoLor.Business.Common;
using SolnoLor.Business.Common.Services;
using SolnoLor.Business.DAO.MTGProgress;
using SolnoLor.Business.DAO.SingleTable;
using SolnoLor.Business.DTO.MTGProgress;
using SolnoLor.Business.Entity.MTGProgress;
using SolnoLor.Business.Entity.SingleTable;

namespace SolnoLor.Business.Services.MTGProgress
{
    /// <summary>
    /// 会议进度管理-表决统计-现场表决 Service
    /// </summary>
    public class MTGProgressVoteTotalLiveService
    {
        /// <summary>
        /// The logger is obtained for the BusinessModule type, not for this class, so these entries
        /// are logged under that type's name.
        /// </summary>
        public readonly ILog m_Logger = LogManager.GetLogger(typeof(BusinessModule));
        /// <summary>
        /// Shares attending under the current class code and flag. loadMotionVoteInfoList sets it
        /// before the tree walk, and makeMotionVoteInfoList subtracts each motion's avoided shares
        /// from it.
        /// </summary>
        private long m_attend_cnt { get; set; }
        /// <summary>
        /// Saved by loadMotionVoteInfoList because the traversal callback receives only a node and
        /// still needs the code to pass to the per-motion query.
        /// </summary>
        private string m_a_b_distinguish { get; set; }
        /// <summary>
        /// Set together with m_a_b_distinguish and passed unchanged to both the attendance query
        /// and the per-motion query.
        /// </summary>
        private bool m_minHolderFlg { get; set; }
        /// <summary>
        /// Rebuilt on each load. The callback appends to it in traversal order, and this same
        /// instance is handed to the caller.
        /// </summary>
        private ObservableCollection<MTGProgressVoteTotalLiveDTO> m_motionVoteInfoDTOList { get; set; }

        // ==========================================
        //               public method
        // ==========================================
        /// <summary>
        /// 議案表決情報一覧取得
        /// </summary>
        /// <param name="meetingId">会议ID</param>
        /// <param name="motionVoteInfoDTOList">議案表決情報一覧</param>
        public void loadMotionVoteInfoList(string meetingId, string a_b_distinguish ,bool minHolderFlg, ref ObservableCollection<MTGProgressVoteTotalLiveDTO> motionVoteInfoDTOList)
        {
            // A null or empty class code skips all work, so the caller's list is left exactly as
            // it was passed in.
            m_Logger.Info("加载表决统计-现场表决统计列表 开始");
            // 参加会议信息取得
            if (!String.IsNullOrEmpty(a_b_distinguish))
            {
                // Both fields must be set before depthtraverse runs, because
                // makeMotionVoteInfoList reads them for every node.
                m_a_b_distinguish = a_b_distinguish;
                m_minHolderFlg = minHolderFlg;
                MTGProgressVoteTotalLiveDAO anHistoryPersonDAO = new MTGProgressVoteTotalLiveDAO();
                // Only one attendance query runs per load. Its attend_share_cnt is the base for
                // every motion's percentages.
                MTGProgressVoteTotalLiveEntity attendEntity = anHistoryPersonDAO.GetMeetingAttendInfo(meetingId, a_b_distinguish ,minHolderFlg);
                m_attend_cnt = attendEntity.attend_share_cnt;
                // 議案表決情報一覧取得
                m_motionVoteInfoDTOList = new ObservableCollection<MTGProgressVoteTotalLiveDTO>();
                // makeMotionVoteInfoList is wrapped as the per-node callback. It receives only the
                // node, which is why the parameters above were copied into fields.
                MotionTreeNode.OneStepTravers travers = new MotionTreeNode.OneStepTravers(makeMotionVoteInfoList);
                // The walk starts at the shared root in Context. A node without motionID yields no
                // row, so the root contributes nothing.
                Context.rootNodeMotion.depthtraverse(travers, null);
                // The caller's reference now points at the list built here, replacing whatever it
                // referred to before.
                motionVoteInfoDTOList = m_motionVoteInfoDTOList;
            }
            m_Logger.Info("加载表决统计-现场表决统计列表 结束");
        }

        /// <summary>
        /// 作成議案表決情報一覧
        /// </summary>
        /// <param name="node">tree结点对象</param>
        /// <returns>是否需要继续循环</returns>
        private int makeMotionVoteInfoList(MotionTreeNode node)
        {
            // Runs once per visited node, so these two log lines appear for every node, the root
            // included.
            m_Logger.Info("作成现场表决的议案统计信息 开始");
            // Stays 0 for a node without motionID and becomes NUMBER_ONE once a row has been
            // added.
            int retNum = 0;
            // 根节点跳过，直接调用子节点
            if (node.motionID != null)
            {

                // Identity columns are filled for every row; the branch below decides which
                // statistics follow.
                MTGProgressVoteTotalLiveDTO voteDTO = new MTGProgressVoteTotalLiveDTO();
                //Motion level
                voteDTO.level = node.level;
                // 议案ID
                voteDTO.motion_id = node.info.motion_id;
                // 议案号
                voteDTO.motion_no = node.info.motion_no;
                // 议案名称
                voteDTO.motion_name = node.info.motion_name;

                // A level-0 motion of type NUMBER_TWO gets blank statistics and an empty type
                // column, so its row shows only number and name. Type NUMBER_TWO motions below
                // level 0 reach the cumulative branch further down.
                if (node.level == 0 && decimal.ToInt32(node.info.motion_type) == MotionTreeNode.NUMBER_TWO)
                {
                    // 是否需表决
                    voteDTO.need_vote_flag = "False";
                    // 种类
                    voteDTO.motion_type = string.Empty;
                    // 股数计
                    voteDTO.vote_shares_cnt = string.Empty;
                    // 赞成人数
                    voteDTO.agree_cnt = string.Empty;
                    // 赞成率
                    voteDTO.agree_ratio = string.Empty;
                    // 反对人数
                    voteDTO.oppose_cnt = string.Empty;
                    // 反对率
                    voteDTO.oppose_ratio = string.Empty;
                    // 弃权人数
                    voteDTO.waiver_cnt = string.Empty;
                    // 弃权率
                    voteDTO.waiver_ratio = string.Empty;
                    // 回避人数
                    voteDTO.avoid_voter_cnt = string.Empty;
                    // 回避率
                    voteDTO.avoid_voter_ratio = string.Empty;
                }
                else
                {
                    // 种类
                    voteDTO.motion_type = node.info.motion_type_name;

                    // 是否需要投票
                    if (decimal.ToInt32(node.info.need_vote) == MTGProgressStatisticsConstan.NUMBER_ZERO)
                    {
                        // 是否需表决
                        voteDTO.need_vote_flag = "False";
                        // 股数计
                        voteDTO.vote_shares_cnt = "--";
                        // 赞成人数
                        voteDTO.agree_cnt = "--";
                        // 赞成率
                        voteDTO.agree_ratio = "--";
                        // 反对人数
                        voteDTO.oppose_cnt = "--";
                        // 反对率
                        voteDTO.oppose_ratio = "--";
                        // 弃权人数
                        voteDTO.waiver_cnt = "--";
                        // 弃权率
                        voteDTO.waiver_ratio = "--";
                        // 回避人数
                        voteDTO.avoid_voter_cnt = "--";
                        // 回避率
                        voteDTO.avoid_voter_ratio = "--";
                    }
                    else
                    {
                        //取得参加会议股东人数
                        MTGProgressVoteTotalLiveDAO anHistoryPersonDAO = new MTGProgressVoteTotalLiveDAO();
                        // 现场议案表决信息取得
                        MTGProgressVoteTotalLiveEntity sitEntity = anHistoryPersonDAO.GetMotionVoteInfo(node.info.meeting_id,
                                                                                   node.info.motion_id, m_a_b_distinguish, m_minHolderFlg);

                        // 现场参加票数
                        long attend_share_cnt = m_attend_cnt - sitEntity.avoid_cnt;

                        // 是否需表决
                        voteDTO.need_vote_flag = "True";
                        
                        // The base used from here on is m_attend_cnt minus this motion's avoided
                        // shares: 1,000 attending with 200 avoided gives 800. A cumulative
                        // motion's share total is that base times the top parent's
                        // select_person_num, and only agree is counted, so the other columns show
                        // "--".
                        if (decimal.ToInt32(node.info.motion_type) == MotionTreeNode.NUMBER_TWO)
                        {
                            // 议案类型为累积议案时
                            decimal selectNum = node.findTopParentMotion().info.select_person_num;
                            // 股数计
                            voteDTO.vote_shares_cnt = string.Format("{0:N0}", attend_share_cnt * selectNum);
                            // 赞成人数
                            voteDTO.agree_cnt = string.Format("{0:N0}", sitEntity.sum_vote_cnt);
                            // 赞成率
                            if (attend_share_cnt == 0)
                            {
                                // A zero base gives 0 instead of dividing by zero. This happens
                                // when nobody attended or when all attending shares avoided the
                                // motion.
                                voteDTO.agree_ratio = string.Format("{0:P4}", decimal.Zero);
                            }
                            else
                            {
                                // sum_vote_cnt is divided by the reduced base, not by the
                                // multiplied total shown beside it: 400 over 800 is 0.5, printed
                                // as 50.0000 percent by P4. Rounding to 6 places first matches the
                                // four decimals P4 prints.
                                voteDTO.agree_ratio = string.Format("{0:P4}", Math.Round(Convert.ToDecimal(sitEntity.sum_vote_cnt) / attend_share_cnt, 6));
                            }
                            // 反对人数
                            voteDTO.oppose_cnt = "--";
                            // 反对率
                            voteDTO.oppose_ratio = "--";
                            // 弃权人数
                            voteDTO.waiver_cnt = "--";
                            // 弃权率
                            voteDTO.waiver_ratio = "--";
                            // 回避人数
                            voteDTO.avoid_voter_cnt = "--";
                            // 回避率
                            voteDTO.avoid_voter_ratio = "--";
                        }
                        else
                        {
                            // 股数计
                            voteDTO.vote_shares_cnt = string.Format("{0:N0}", attend_share_cnt);
                            // 赞成人数
                            voteDTO.agree_cnt = string.Format("{0:N0}", sitEntity.agree_cnt);
                            // 反对人数
                            voteDTO.oppose_cnt = string.Format("{0:N0}", sitEntity.oppose_cnt); ;
                            // 弃权人数
                            voteDTO.waiver_cnt = string.Format("{0:N0}", sitEntity.waiver_cnt); ;
                            // 赞成率
                            if (attend_share_cnt == 0)
                            {
                                // Same zero-base guard for ordinary motions, covering all three
                                // ratios. Otherwise each count is divided by the reduced base:
                                // with 800 shares, 600 agree, 150 oppose and 50 waive give 75,
                                // 18.75 and 6.25 percent.
                                voteDTO.agree_ratio = string.Format("{0:P4}", decimal.Zero);
                                voteDTO.oppose_ratio = string.Format("{0:P4}", decimal.Zero);
                                voteDTO.waiver_ratio = string.Format("{0:P4}", decimal.Zero);
                            }
                            else
                            {
                                // 赞成率
                                voteDTO.agree_ratio = string.Format("{0:P4}", Math.Round(Convert.ToDecimal(sitEntity.agree_cnt) / attend_share_cnt, 6));
                                // 反对率
                                voteDTO.oppose_ratio = string.Format("{0:P4}", Math.Round(Convert.ToDecimal(sitEntity.oppose_cnt) / attend_share_cnt, 6));
                                // 弃权率
                                voteDTO.waiver_ratio = string.Format("{0:P4}", Math.Round(Convert.ToDecimal(sitEntity.waiver_cnt) / attend_share_cnt, 6));
                            }
                            // 回避人数
                            voteDTO.avoid_voter_cnt = string.Format("{0:N0}", sitEntity.avoid_cnt); ;
                            // 回避率
                            if (m_attend_cnt == 0)
                            {
                                // The avoided ratio divides by the full m_attend_cnt, because
                                // avoided shares are already removed from the reduced base. Only
                                // m_attend_cnt being zero needs guarding here.
                                voteDTO.avoid_voter_ratio = string.Format("{0:P4}", decimal.Zero);
                            }
                            else
                            {
                                // With 1,000 attending and 200 avoided this is 0.2, printed as
                                // 20.0000 percent.
                                voteDTO.avoid_voter_ratio = string.Format("{0:P4}", Math.Round(Convert.ToDecimal(sitEntity.avoid_cnt) / m_attend_cnt, 6));
                            }
                        }
                    }
                }

                // Every node with a motionID adds exactly one row, whichever branch ran, so the
                // rows follow the traversal order of the tree.
                m_motionVoteInfoDTOList.Add(voteDTO);
                retNum = MTGProgressStatisticsConstan.NUMBER_ONE;
            }
            m_Logger.Info("作成现场表决的议案统计信息 结束");
            // The value goes back to depthtraverse. Here it only separates a node without motionID
            // (0) from a motion node (NUMBER_ONE).
            return retNum;
        }

        ///  <summary>
        ///  作成参加会议信息一览
        ///  </summary>
        ///  <param name="meetingId">meetingId</param>
        ///  <param name="attendInfoDTOList">参加会议票数一览信息</param>
        public void makeAttendInfoList(string meetingId, string a_b_distinguish, ref ObservableCollection<MTGProgressVoteTotalLiveDTO> attendInfoDTOList)
        {
            // a_b_distinguish must not be null, since Equals is called on it below. An empty
            // string is accepted and produces rows with titles but blank values.
            MTGProgressVoteTotalLiveDAO voteTotalLiveDAO = new MTGProgressVoteTotalLiveDAO();
            // 取得会议持股情况汇总信息
            holdingTotalInfoEntity holdingEntity = voteTotalLiveDAO.getLiveHoldingTotalInfo(meetingId);

            // 发行股份总数
            decimal total_issue_share = 0;
            // 全部股东
            if (a_b_distinguish.Equals("0"))
            {
                // Code "0" uses a_total_cnt as the issued-share base and code "1" uses
                // b_total_cnt. Any code outside "0", "1" and "2" leaves the base at 0, which the
                // ratio branches then show as zero.
                total_issue_share = holdingEntity.a_total_cnt;
            }
            // 中小股东
            else if (a_b_distinguish.Equals("1"))
            {
                total_issue_share = holdingEntity.b_total_cnt;
            }
            // 全部股东・中小股东
            else if (a_b_distinguish.Equals("2"))
            {
                // Code "2" adds both totals, so attendance is compared against all issued shares.
                total_issue_share = holdingEntity.a_total_cnt + holdingEntity.b_total_cnt;
            }

            // =====================出席总计========================
            MTGProgressVoteTotalLiveEntity attendTotal = voteTotalLiveDAO.GetMeetingAttendInfo(meetingId, a_b_distinguish ,false);
            // Total-attendance row. The attendance query above passes false as the small-holder
            // flag, and it runs even for an empty code, although its values are then not shown.
            MTGProgressVoteTotalLiveDTO attendTotalDTO = new MTGProgressVoteTotalLiveDTO();
            // Titles are set in every case, so the labels appear even when the values are blank.
            attendTotalDTO.attendTotalCnt_title = "出席总股数";
            attendTotalDTO.attendPersonCnt_title = "出席总人数";
            attendTotalDTO.attendTotalRatio_title = "出席比例";

            // 没有选择股东种类的情况下，表示不查询
            if (string.IsNullOrEmpty(a_b_distinguish))
            {
                // An empty code means no class was chosen, so the row keeps its titles with empty
                // values.
                attendTotalDTO.attendTotalCnt = string.Empty;
                attendTotalDTO.attendPersonCnt = string.Empty;
                attendTotalDTO.attendTotalRatio = string.Empty;
            }
            else
            {
                // 出席总计部分
                attendTotalDTO.attendTotalCnt = attendTotal.attend_share_cnt.ToString("#,##0");
                // "#,##0" groups thousands and drops decimals: 1234567 becomes 1,234,567 with the
                // current culture's separator.
                attendTotalDTO.attendPersonCnt = attendTotal.attend_person_cnt.ToString("#,##0");
                // 发行股份数为0时，出席比例百分比为0.0000
                if (total_issue_share == 0)
                {
                    // A zero base, from a zero total or an unrecognised code, prints this fixed
                    // zero ratio instead of dividing.
                    attendTotalDTO.attendTotalRatio = "0.0000%";
                }
                else
                {
                    // The attending share count is scaled by NUMBER_ONE_HUNDRED, divided by the
                    // issued base, rounded to NUMBER_FOUR places, printed with four decimals and
                    // followed by STR_PERCENT.
                    attendTotalDTO.attendTotalRatio = Math.Round((attendTotal.attend_share_cnt * (MTGProgressStatisticsConstan.NUMBER_ONE_HUNDRED)) / total_issue_share, MTGProgressStatisticsConstan.NUMBER_FOUR).ToString("#0.0000") + MTGProgressStatisticsConstan.STR_PERCENT;
                }
            }
            // Rows are appended to whatever the list already holds: first the total row, then the
            // small-holder row.
            attendInfoDTOList.Add(attendTotalDTO);

            // =====================中小股东出席小计========================
            MTGProgressVoteTotalLiveEntity attendMinimity = voteTotalLiveDAO.GetMeetingAttendInfo(meetingId, a_b_distinguish, true);
            // The small-holder row repeats the total row's steps, with the small-holder flag set
            // to true.
            MTGProgressVoteTotalLiveDTO attendMinimityDTO = new MTGProgressVoteTotalLiveDTO();
            attendMinimityDTO.attendTotalCnt_title = "中小股东出席股数";
            attendMinimityDTO.attendPersonCnt_title = "中小股东出席人数";
            attendMinimityDTO.attendTotalRatio_title = "中小股东出席比例";
            
            // 没有选择股东种类的情况下，表示不查询
            if (string.IsNullOrEmpty(a_b_distinguish))
            {
                attendMinimityDTO.attendTotalCnt = string.Empty;
                attendMinimityDTO.attendPersonCnt = string.Empty;
                attendMinimityDTO.attendTotalRatio = string.Empty;
            }
            else
            {
                // 中小股东出席部分
                attendMinimityDTO.attendTotalCnt = attendMinimity.attend_share_cnt.ToString("#,##0");
                attendMinimityDTO.attendPersonCnt = attendMinimity.attend_person_cnt.ToString("#,##0");

                // 发行股份数为0时，出席比例百分比为0.0000
                if (total_issue_share == 0)
                {
                    attendMinimityDTO.attendTotalRatio = "0.0000%";
                }
                else
                {
                    // The small-holder ratio uses the same issued-share base as the total row, not
                    // a small-holder share total.
                    attendMinimityDTO.attendTotalRatio = Math.Round((attendMinimity.attend_share_cnt * (MTGProgressStatisticsConstan.NUMBER_ONE_HUNDRED)) / total_issue_share, MTGProgressStatisticsConstan.NUMBER_FOUR).ToString("#0.0000") + MTGProgressStatisticsConstan.STR_PERCENT;
                }
            }
            attendInfoDTOList.Add(attendMinimityDTO);
        }

    }
}
