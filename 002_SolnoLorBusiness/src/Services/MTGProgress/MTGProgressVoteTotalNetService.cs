/*
 * Builds the rows of the online vote statistics view: one row per motion in the shared motion tree
 * and a two-row online attendance summary. loadMotionVoteInfoList reads the meeting's online vote
 * totals and picks one share count as the percentage base, by class code and small-holder flag. It
 * stores that base with the code and flag in instance fields, then walks Context.rootNodeMotion
 * with makeMotionVoteInfoList as the callback. For each motion, the callback fetches online
 * tallies, selects the agree, oppose, waiver and not-voted counts that match the stored code and
 * flag, and appends a formatted row to the list returned through the ref parameter.
 * makeAttendInfoList uses none of those fields and formats counts and ratios that the data layer
 * already supplies.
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
    /// 会议进度管理-表决统计-网络表决 Service
    /// </summary>
    public class MTGProgressVoteTotalNetService
    {
        /// <summary>
        /// Logged under the BusinessModule type's name, not this class's.
        /// </summary>
        public readonly ILog m_Logger = LogManager.GetLogger(typeof(BusinessModule));
        /// <summary>
        /// Online share base for every ratio. It is nullable because the entity fields it is copied
        /// from may be null, but loadMotionVoteInfoList forces it to 0 before the walk.
        /// </summary>
        private Nullable<decimal> m_net_attend_cnt { get; set; }
        /// <summary>
        /// Kept for the callback, which uses the code and flag to choose which tally fields to read
        /// for each motion.
        /// </summary>
        private string m_a_b_distinguish { get; set; }
        private bool m_minHolderFlg { get; set; }
        /// <summary>
        /// Rebuilt on each load; the callback appends rows in traversal order, and this instance is
        /// handed to the caller.
        /// </summary>
        private ObservableCollection<MTGProgressVoteTotalNetDTO> m_motionVoteInfoDTOList { get; set; }

        // ==========================================
        //               public method
        // ==========================================
        /// <summary>
        /// 議案表決情報一覧取得
        /// </summary>
        /// <param name="meetingId">会议ID</param>
        /// <param name="a_b_distinguish">A/B股区分</param>
        /// <param name="motionInfoDTOList">議案情報一覧</param>
        public void loadMotionVoteInfoList(string meetingId, string a_b_distinguish ,bool minHolderFlg, ref ObservableCollection<MTGProgressVoteTotalNetDTO> motionInfoDTOList)
        {
            // A null or empty code loads nothing and leaves the caller's list untouched.
            m_Logger.Info("加载表决统计-网络表决统计列表 开始");
            if (!String.IsNullOrEmpty(a_b_distinguish))
            {
                // Both fields must be set before the walk, because the callback reads them for
                // every motion.
                m_a_b_distinguish = a_b_distinguish;
                m_minHolderFlg = minHolderFlg;
                // This DAO runs a single meeting-level query per load. The per-motion queries run
                // in the callback, each with its own DAO instance.
                MTGProgressVoteTotalNetDAO voteTotalNetDAO = new MTGProgressVoteTotalNetDAO();
                // 网络投票股份总数取得
                networkVoteInfoEntity networkVoteInfo = voteTotalNetDAO.GetNetMeetingVoteInfo(meetingId);

                // Code "0" reads the A fields, "1" reads the B fields, and any other non-empty
                // value falls through to the combined fields. The small-holder base is always the
                // combined one, as the small-holder counts are.
                if (a_b_distinguish.Equals("0"))
                {
                    if (minHolderFlg)
                    {
                        // A missing entity yields a base of 0, the same as a null field would.
                        m_net_attend_cnt = networkVoteInfo == null ? m_net_attend_cnt = 0 : networkVoteInfo.min_holder_vote_shares_cnt;
                    }
                    else
                    {
                        // This base pairs with the a_net_ tallies that the callback reads for code
                        // "0" without the flag, so the numerator and the denominator come from the
                        // same class.
                        m_net_attend_cnt = networkVoteInfo == null ? m_net_attend_cnt = 0 : networkVoteInfo.a_network_vote_shares_cnt;
                    }
                }
                else if (a_b_distinguish.Equals("1"))
                {
                    if (minHolderFlg)
                    {
                        m_net_attend_cnt = networkVoteInfo == null ? m_net_attend_cnt = 0 : networkVoteInfo.min_holder_vote_shares_cnt;
                    }
                    else
                    {
                        // Pairs with the b_net_ tallies that the callback reads for code "1"
                        // without the flag.
                        m_net_attend_cnt = networkVoteInfo == null ? m_net_attend_cnt = 0 : networkVoteInfo.b_network_vote_shares_cnt;
                    }
                }
                else
                {
                    if (minHolderFlg)
                    {
                        m_net_attend_cnt = networkVoteInfo == null ? m_net_attend_cnt = 0 : networkVoteInfo.min_holder_vote_shares_cnt;
                    }
                    else
                    {
                        // Pairs with the all_net_ tallies that the callback reads for any other
                        // code without the flag.
                        m_net_attend_cnt = networkVoteInfo == null ? m_net_attend_cnt = 0 : networkVoteInfo.network_vote_shares_cnt;
                    }
                }

                // The chosen entity field may itself be null. Forcing 0 here lets the callback
                // convert the base without a null check.
                if (m_net_attend_cnt == null)
                {
                    m_net_attend_cnt = 0;
                }
                // 議案表決情報一覧取得
                m_motionVoteInfoDTOList = new ObservableCollection<MTGProgressVoteTotalNetDTO>();
                
                // makeMotionVoteInfoList gets only the node, so it reads the base, code and flag
                // from the fields set above.
                MotionTreeNode.OneStepTravers travers = new MotionTreeNode.OneStepTravers(makeMotionVoteInfoList);
                // Starts at the shared root in Context. A node without motionID adds no row, so
                // the root contributes nothing.
                Context.rootNodeMotion.depthtraverse(travers, null);
                // The caller's reference now points at the list built during this walk.
                motionInfoDTOList = m_motionVoteInfoDTOList;
            }
            m_Logger.Info("加载表决统计-网络表决统计列表 结束");
        }

        /// <summary>
        /// 議案表決情報一覧取得
        /// </summary>
        /// <param name="node">tree结点对象</param>
        /// <returns>是否需要继续循环</returns>
        private int makeMotionVoteInfoList(MotionTreeNode node)
        {
            // Runs once per visited node, so these log lines repeat for every node, the root
            // included.
            m_Logger.Info("作成网络表决议案统计信息 开始");
            // Stays 0 for a node without motionID and becomes NUMBER_ONE once a row is added;
            // depthtraverse receives it.
            int retNum = 0;
            // 根节点跳过，直接调用子节点
            if (node.motionID != null)
            {
                // Identity columns are filled for every row; the branches below decide the
                // statistics.
                MTGProgressVoteTotalNetDTO voteDTO = new MTGProgressVoteTotalNetDTO();
                // 議案Level                
                voteDTO.level = node.level;
                // 議案ID
                voteDTO.motion_id = node.info.motion_id;
                // 議案番号
                voteDTO.motion_no = node.info.motion_no;
                // 議案名称
                voteDTO.motion_name = node.info.motion_name;


                // A level-0 motion of type NUMBER_TWO shows only its number and name. Type
                // NUMBER_TWO motions below it go through the cumulative branch further down.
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
                    // 未投票人数
                    voteDTO.not_vote_cnt = string.Empty;
                    // 未投票率
                    voteDTO.not_vote_ratio = string.Empty;
                }
                else
                {
                    // 種類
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
                        // 未投票人数
                        voteDTO.not_vote_cnt = "--";
                        // 未投票率
                        voteDTO.not_vote_ratio = "--";
                    }
                    else
                    {
                        //取得会议网络表决统计信息
                        MTGProgressVoteTotalNetDAO voteTotalNetDAO = new MTGProgressVoteTotalNetDAO();
                        // 网络议案情报取得
                        motionNetCountDetailEntity motionVoteNetCount = voteTotalNetDAO.GetNetMotionVoteInfo(node.info.meeting_id, node.info.motion_id);
                        // All four counts are assigned on every path below, so the formatting code
                        // always has values.
                        decimal dcAgreeCnt, dcOpposeCnt, dcWaiverCnt,dcNotVoteCnt;
                        // With no online tally record for this motion, every count is 0, which
                        // prints as 0 and 0 percent.
                        if (motionVoteNetCount == null)
                        {
                            dcAgreeCnt = 0;
                            dcOpposeCnt = 0;
                            dcWaiverCnt = 0;
                            dcNotVoteCnt = 0;
                        }
                        else if (m_a_b_distinguish.Equals("0"))
                        {
                            // Under each code, the flag chooses between the net_min_holder_
                            // tallies, which are the same fields for every code, and that code's
                            // own class tallies.
                            if (m_minHolderFlg)
                            {
                                dcAgreeCnt = motionVoteNetCount.net_min_holder_agree_cnt;
                                dcOpposeCnt = motionVoteNetCount.net_min_holder_oppose_cnt;
                                dcWaiverCnt = motionVoteNetCount.net_min_holder_waiver_cnt;
                                dcNotVoteCnt = motionVoteNetCount.net_min_holder_not_vote_cnt;
                            }
                            else
                            {
                                dcAgreeCnt = motionVoteNetCount.a_net_agree_cnt;
                                dcOpposeCnt = motionVoteNetCount.a_net_oppose_cnt;
                                dcWaiverCnt = motionVoteNetCount.a_net_waiver_cnt;
                                dcNotVoteCnt = motionVoteNetCount.a_net_not_vote_cnt;
                            }
                        }
                        else if (m_a_b_distinguish.Equals("1"))
                        {
                            if (m_minHolderFlg)
                            {
                                dcAgreeCnt = motionVoteNetCount.net_min_holder_agree_cnt;
                                dcOpposeCnt = motionVoteNetCount.net_min_holder_oppose_cnt;
                                dcWaiverCnt = motionVoteNetCount.net_min_holder_waiver_cnt;
                                dcNotVoteCnt = motionVoteNetCount.net_min_holder_not_vote_cnt;
                            }
                            else
                            {
                                dcAgreeCnt = motionVoteNetCount.b_net_agree_cnt;
                                dcOpposeCnt = motionVoteNetCount.b_net_oppose_cnt;
                                dcWaiverCnt = motionVoteNetCount.b_net_waiver_cnt;
                                dcNotVoteCnt = motionVoteNetCount.b_net_not_vote_cnt;
                            }
                        }
                        else
                        {
                            // Any code other than "0" and "1", such as "2", reads the all_net_
                            // tallies, matching the combined base chosen in
                            // loadMotionVoteInfoList.
                            if (m_minHolderFlg)
                            {
                                dcAgreeCnt = motionVoteNetCount.net_min_holder_agree_cnt;
                                dcOpposeCnt = motionVoteNetCount.net_min_holder_oppose_cnt;
                                dcWaiverCnt = motionVoteNetCount.net_min_holder_waiver_cnt;
                                dcNotVoteCnt = motionVoteNetCount.net_min_holder_not_vote_cnt;
                            }
                            else
                            {
                                dcAgreeCnt = motionVoteNetCount.all_net_agree_cnt;
                                dcOpposeCnt = motionVoteNetCount.all_net_oppose_cnt;
                                dcWaiverCnt = motionVoteNetCount.all_net_waiver_cnt;
                                dcNotVoteCnt = motionVoteNetCount.all_net_not_vote_cnt;
                            }
                        }
                        // 是否需表决
                        if (voteTotalNetDAO.GetNetMotionVoteValidCount(node.info.meeting_id, node.info.motion_id,m_a_b_distinguish ,m_minHolderFlg) > 0)
                        {
                            // Unlike the on-site view, the flag comes from the valid-count query
                            // for this motion, code and small-holder flag. The statistics below
                            // are filled whether it is True or False.
                            voteDTO.need_vote_flag = "True";
                        }
                        else
                        {
                            voteDTO.need_vote_flag = "False";
                        }

                        // The base is converted to a long through its string form, so the text
                        // must have no decimal part. Values such as 12.5 or 1000.00 would make
                        // long.Parse throw a FormatException.
                        long attend_share_cnt = long.Parse(m_net_attend_cnt.ToString());

                        // For cumulative motions, the share total is the base times the top
                        // parent's select_person_num: 5,000 shares with 3 seats gives 15,000. Only
                        // agree is shown; the other columns get "--". Other motions show all four
                        // counts, each divided by the base: with 5,000 shares, 3,000 agree, 1,500
                        // oppose, 400 waive and 100 not voted give 60, 30, 8 and 2 percent. This
                        // base is not reduced by avoided shares.
                        if (decimal.ToInt32(node.info.motion_type) == MotionTreeNode.NUMBER_TWO)
                        {
                            // 议案类型为累积议案时
                            decimal selectNum = node.findTopParentMotion().info.select_person_num;

                            // 股数计
                            voteDTO.vote_shares_cnt = string.Format("{0:N0}", attend_share_cnt * selectNum);
                            // 赞成人数
                            voteDTO.agree_cnt = string.Format("{0:N0}", dcAgreeCnt);
                            // 赞成率
                            if (attend_share_cnt == 0)
                            {
                                // A zero base, from a missing or zero online total, prints 0
                                // instead of dividing by zero.
                                voteDTO.agree_ratio = string.Format("{0:P4}", decimal.Zero);
                            }
                            else
                            {
                                // The agree count is divided by the base, not by the multiplied
                                // total shown beside it: 2,500 over 5,000 is 0.5, printed as
                                // 50.0000 percent by P4 after rounding to 6 places.
                                voteDTO.agree_ratio = string.Format("{0:P4}", Math.Round(dcAgreeCnt / attend_share_cnt, 6));
                            }
 
                            // 反对人数
                            voteDTO.oppose_cnt = "--";
                            // 反对率
                            voteDTO.oppose_ratio = "--";
                            // 弃权人数
                            voteDTO.waiver_cnt = "--";
                            // 弃权率
                            voteDTO.waiver_ratio = "--";
                            // 未投票人数
                            voteDTO.not_vote_cnt = "--";
                            // 未投票率
                            voteDTO.not_vote_ratio = "--";
                        }
                        else
                        {
                            // 股数计  
                            voteDTO.vote_shares_cnt = string.Format("{0:N0}", attend_share_cnt);
                            // 赞成人数
                            voteDTO.agree_cnt = string.Format("{0:N0}", dcAgreeCnt);
                            // 反对人数
                            voteDTO.oppose_cnt = string.Format("{0:N0}", dcOpposeCnt); ;
                            // 弃权人数
                            voteDTO.waiver_cnt = string.Format("{0:N0}", dcWaiverCnt); ;
                            // 未投票人数
                            voteDTO.not_vote_cnt = string.Format("{0:N0}", dcNotVoteCnt); ;

                            // 网络投票股份总数为0时处理
                            if (attend_share_cnt == 0)
                            {
                                // 赞成率
                                voteDTO.agree_ratio = string.Format("{0:P4}", decimal.Zero);
                                // 反对率
                                voteDTO.oppose_ratio = string.Format("{0:P4}", decimal.Zero);
                                // 弃权率
                                voteDTO.waiver_ratio = string.Format("{0:P4}", decimal.Zero);
                                // 未投票率
                                voteDTO.not_vote_ratio = string.Format("{0:P4}", decimal.Zero);
                            }
                            else
                            {
                                // 赞成率
                                voteDTO.agree_ratio = string.Format("{0:P4}", Math.Round(dcAgreeCnt / attend_share_cnt, 6));
                                // 反对率
                                voteDTO.oppose_ratio = string.Format("{0:P4}", Math.Round(dcOpposeCnt / attend_share_cnt, 6));
                                // 弃权率
                                voteDTO.waiver_ratio = string.Format("{0:P4}", Math.Round(dcWaiverCnt / attend_share_cnt, 6));
                                // 未投票率
                                voteDTO.not_vote_ratio = string.Format("{0:P4}", Math.Round(dcNotVoteCnt / attend_share_cnt, 6));
                            }
                        }
                    }
                }

                // Exactly one row is added for each node with a motionID, whichever branch ran.
                m_motionVoteInfoDTOList.Add(voteDTO);

                retNum = MTGProgressStatisticsConstan.NUMBER_ONE;
            }
            m_Logger.Info("作成网络表决议案统计信息 结束");
            // Only separates a node without motionID (0) from a motion node (NUMBER_ONE).
            return retNum;
        }

        ///  <summary>
        ///  作成参加会议信息一览
        ///  </summary>
        ///  <param name="meetingId">meetingId</param>
        ///  <param name="a_b_distinguish">A/B股区分</param>
        ///  <param name="attendInfoDTOList">参加会议票数一览信息</param>
        public void makeAttendInfoList(string meetingId, string a_b_distinguish, ref ObservableCollection<MTGProgressVoteTotalNetDTO> attendInfoDTOList)
        {
            // a_b_distinguish must not be null, since Equals is called on it below. This summary
            // reads getNetHoldingTotalInfo, a different query from the one loadMotionVoteInfoList
            // uses for its base.
            MTGProgressVoteTotalNetDAO voteTotalNetDAO = new MTGProgressVoteTotalNetDAO();
            // 会议网络投票信息取得
            networkVoteInfoEntity netEntity = voteTotalNetDAO.getNetHoldingTotalInfo(meetingId);


            // -------------出席总计-------------
            // 股份数总和
            Nullable<decimal> attend_share_cnt;
            // 股东人数总和
            Nullable<decimal> attend_person_cnt;
            // 出席比例
            double attend_ratio;
            // -------------中小股东出席小计-------------
            // 中小股东股份数总和
            Nullable<decimal> miniority_share_cnt;
            // 中小股东股东人数总和
            Nullable<decimal> miniority_person_cnt;
            // 中小股东出席比例
            double miniority_ratio;

            // 全部股东
            if (a_b_distinguish.Equals("0"))
            {
                // 股份数总和
                attend_share_cnt = netEntity.a_network_vote_shares_cnt;
                // 股东人数总和
                attend_person_cnt = netEntity.a_network_vote_holder_cnt;
                // 出席比例
                attend_ratio = netEntity.a_network_vote_ratio;
                // 中小股东股份数总和
                miniority_share_cnt = netEntity.a_min_holder_vote_shares_cnt;
                // 中小股东股东人数总和
                miniority_person_cnt = netEntity.a_min_holder_vote_holder_cnt;
                // 中小股东出席比例
                miniority_ratio = netEntity.a_min_holder_vote_ratio;
            }
            // 中小股东
            else if (a_b_distinguish.Equals("1"))
            {
                // 股份数总和
                attend_share_cnt = netEntity.b_network_vote_shares_cnt;
                // 股东人数总和
                attend_person_cnt = netEntity.b_network_vote_holder_cnt;
                // 出席比例
                attend_ratio = netEntity.b_network_vote_ratio;
                // 中小股东股份数总和
                miniority_share_cnt = netEntity.b_min_holder_vote_shares_cnt;
                // 中小股东股东人数总和
                miniority_person_cnt = netEntity.b_min_holder_vote_holder_cnt;
                // 中小股东出席比例
                miniority_ratio = netEntity.b_min_holder_vote_ratio;
            }
            // 全部股东・中小股东
            else if (a_b_distinguish.Equals("2"))
            {
                // 股份数总和
                attend_share_cnt = netEntity.network_vote_shares_cnt;
                // 股东人数总和
                attend_person_cnt = netEntity.network_vote_holder_cnt;
                // 出席比例
                attend_ratio = netEntity.network_vote_ratio;
                // 中小股东股份数总和
                miniority_share_cnt = netEntity.min_holder_vote_shares_cnt;
                // 中小股东股东人数总和
                miniority_person_cnt = netEntity.min_holder_vote_holder_cnt;
                // 中小股东出席比例
                miniority_ratio = netEntity.min_holder_vote_ratio;
            }
            else
            {
                // 股份数总和
                attend_share_cnt = 0;
                // 股东人数总和
                attend_person_cnt = 0;
                // 出席比例
                attend_ratio = 0;
                // 中小股东股份数总和
                miniority_share_cnt = 0;
                // 中小股东股东人数总和
                miniority_person_cnt = 0;
                // 中小股东出席比例
                miniority_ratio = 0;
            }

            // ---------出席总计---------
            MTGProgressVoteTotalNetDTO attendTotal = new MTGProgressVoteTotalNetDTO();
            // Titles are set in every case so the labels always appear. For a non-empty code other
            // than "0", "1" and "2", the fallback above left every value at 0, so this row shows
            // 0, 0 and 0.0000%.
            attendTotal.attendTotalCnt_title = "出席总股数";
            attendTotal.attendPersonCnt_title = "出席总人数";
            attendTotal.attendTotalRatio_title = "出席比例";
            // 没有选择股东种类的情况下，表示不查询
            if (string.IsNullOrEmpty(a_b_distinguish))
            {
                // An empty code also reached the zero fallback, but no class was chosen, so the
                // values are left blank.
                attendTotal.attendTotalCnt = string.Empty;
                attendTotal.attendPersonCnt = string.Empty;
                attendTotal.attendTotalRatio = string.Empty;
            }
            else
            {
                // 出席总计部分
                if (!attend_share_cnt.HasValue)
                {
                    // A null count shows "0" rather than an empty cell.
                    attendTotal.attendTotalCnt = "0";
                }
                else
                {
                    // The value is turned into text and parsed back as a decimal, then "#,##0"
                    // groups thousands and rounds off decimals: 1234567 becomes 1,234,567 with the
                    // current culture's separator.
                    attendTotal.attendTotalCnt = decimal.Parse(attend_share_cnt.ToString()).ToString("#,##0");
                }
                if (!attend_person_cnt.HasValue)
                {
                    attendTotal.attendPersonCnt = "0";
                }
                else
                {
                    attendTotal.attendPersonCnt = decimal.Parse(attend_person_cnt.ToString()).ToString("#,##0");
                }
                
                // The ratio comes precomputed from the entity as a double and is printed as
                // stored, without scaling or a zero check. A stored 12.5 prints as 12.5000%.
                attendTotal.attendTotalRatio = attend_ratio.ToString("#0.0000") + "%";
            }
            // The total row is appended first, after any rows the list already holds.
            attendInfoDTOList.Add(attendTotal);

            // ---------中小股东出席小计---------
            MTGProgressVoteTotalNetDTO attendMinimity = new MTGProgressVoteTotalNetDTO();
            // Under codes "0" and "1", this row uses that code's own small-holder fields.
            // loadMotionVoteInfoList instead uses the combined small-holder base for every code.
            attendMinimity.attendTotalCnt_title = "中小股东出席股数";
            attendMinimity.attendPersonCnt_title = "中小股东出席人数";
            attendMinimity.attendTotalRatio_title = "中小股东出席比例";

            // 没有选择股东种类的情况下，表示不查询
            if (string.IsNullOrEmpty(a_b_distinguish))
            {
                attendMinimity.attendTotalCnt = string.Empty;
                attendMinimity.attendPersonCnt = string.Empty;
                attendMinimity.attendTotalRatio = string.Empty;
            }
            else
            {
                // 中小股东出席部分
                if (!miniority_share_cnt.HasValue)
                {
                    attendMinimity.attendTotalCnt = "0";
                }
                else
                {
                    // Same string round trip and "#,##0" formatting as the total row.
                    attendMinimity.attendTotalCnt = decimal.Parse(miniority_share_cnt.ToString()).ToString("#,##0");
                }
                if (!miniority_person_cnt.HasValue)
                {
                    attendMinimity.attendPersonCnt = "0";
                }
                else
                {
                    attendMinimity.attendPersonCnt = decimal.Parse(miniority_person_cnt.ToString()).ToString("#,##0");
                }
                // Printed as stored with four decimals and "%", like the total ratio.
                attendMinimity.attendTotalRatio = miniority_ratio.ToString("#0.0000") + "%";
            }
            // The small-holder row always follows the total row, so each call adds exactly two
            // rows.
            attendInfoDTOList.Add(attendMinimity);
        }

    }
}
