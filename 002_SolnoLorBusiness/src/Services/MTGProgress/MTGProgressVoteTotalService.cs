/*
 * Computes the vote statistics rows and attendance summary rows for a meeting, combining on-site
 * figures from MTGProgressVoteTotalLiveDAO with network-vote figures from
 * MTGProgressVoteTotalNetDAO. loadMotionVoteInfoList first stores the share-class code, the
 * small-holder flag and the on-site and network attending share totals in private properties. It
 * then walks the motion tree in Context.rootNodeMotion depth-first, with makeMotionVoteInfoList as
 * the per-node callback. That callback reads the stored values to build one formatted row per
 * motion, so it relies on the load having set them, and every new load overwrites them.
 * makeAttendInfoList works on its own and appends an all-holder attendance row and a small-holder
 * attendance row to the caller's list.
 */
using System;
using System.Collections.ObjectModel;
using log4net;
using SolnoLor.Business.DAO.MTGProgress;
using SolnoLor.Business.DTO.MTGProgress;
using SolnoLor.Business.Common.Services;
using SolnoLor.Business.Entity.MTGProgress;
using SolnoLor.Business.Entity.SingleTable;
using SolnoLor.Business.Common;

namespace SolnoLor.Business.Services.MTGProgress
{
    public class MTGProgressVoteTotalService
    {
        public readonly ILog m_Logger = LogManager.GetLogger(typeof(BusinessModule));

        /// <summary>
        /// 现场总股数
        /// </summary>
        private long m_live_attend_cnt
        {
            // Set by loadMotionVoteInfoList before the traversal and read for every motion as the
            // on-site share base of its total vote count.
            get;
            set;
        }

        /// <summary>
        /// 网络总股数
        /// </summary>
        private decimal? m_net_attend_cnt
        {
            // Nullable in type, but loadMotionVoteInfoList stores 0 when the network record or its
            // field is missing.
            get;
            set;
        }

        /// <summary>
        /// A/B股区分
        /// </summary>
        private string m_a_b_distinguish
        {
            // Holds the code passed to loadMotionVoteInfoList: "0" selects A-share fields, "1"
            // B-share fields, and anything else the combined fields.
            get;
            set;
        }

        /// <summary>
        /// 是否包含持股数3你以下股东
        /// </summary>
        private bool m_minHolderFlg
        {
            // When true, the per-motion network counts come from the net_min_holder fields, and
            // the flag is also passed to both on-site queries.
            get;
            set;
        }

        /// <summary>
        /// 表决统计列表
        /// </summary>
        private ObservableCollection<MTGProgressVoteTotalDTO> m_motionVoteInfoDTOList
        {
            // Rebuilt on every load and filled by makeMotionVoteInfoList; this same instance is
            // handed back to the caller.
            get;
            set;
        }

        /// <summary>
        /// 加载表决统计-全部表决统计列表
        /// </summary>
        /// <param name="motionInfoDTOList"></param>
        public void loadMotionVoteInfoList(string meetingId, string a_b_distinguish,  bool minHolderFlg, ref ObservableCollection<MTGProgressVoteTotalDTO> motionInfoDTOList)
        {
            m_Logger.Info("加载表决统计-全部表决统计列表 开始");
            // 找出A/B股的区分
            if (!string.IsNullOrEmpty(a_b_distinguish))
            {
                // A null or empty code skips everything and leaves motionInfoDTOList untouched.
                // Otherwise these values are kept on the instance because the traversal callback
                // receives only the node.
                m_a_b_distinguish = a_b_distinguish;
                m_minHolderFlg = minHolderFlg;

                // 取得现场出席情况信息
                MTGProgressVoteTotalLiveDAO dao = new MTGProgressVoteTotalLiveDAO();

                // On-site attending shares for the chosen class and flag, read once here and
                // reused for every motion.
                m_live_attend_cnt = dao.GetMeetingAttendInfo(meetingId, a_b_distinguish, minHolderFlg).attend_share_cnt;

                // 取得网络会议投票信息
                MTGProgressVoteTotalNetDAO netDAO = new MTGProgressVoteTotalNetDAO();

                // Network vote totals for the whole meeting. A null record is tolerated below
                // through ?. and ?? 0, which turn it into 0.
                networkVoteInfoEntity totalVoteInfoEntity = netDAO.GetNetMeetingVoteInfo(meetingId);

                // These branches pick the network share total. Code "0" uses the a_ fields, "1"
                // the b_ fields and any other code the unprefixed fields, each in a small-holder
                // or full variant.
                if (a_b_distinguish.Equals(0.ToString()))
                {
                    if (minHolderFlg)
                    {
                        m_net_attend_cnt = totalVoteInfoEntity?.a_min_holder_vote_shares_cnt ?? 0;
                    }
                    else
                    {
                        m_net_attend_cnt = totalVoteInfoEntity?.a_network_vote_shares_cnt ?? 0;
                    }
                }
                else if (a_b_distinguish.Equals(1.ToString()))
                {
                    if (minHolderFlg)
                    {
                        m_net_attend_cnt = totalVoteInfoEntity?.b_min_holder_vote_shares_cnt ?? 0;
                    }
                    else
                    {
                        m_net_attend_cnt = totalVoteInfoEntity?.b_network_vote_shares_cnt ?? 0;
                    }
                }
                else
                {
                    if (minHolderFlg)
                    {
                        m_net_attend_cnt = totalVoteInfoEntity?.min_holder_vote_shares_cnt ?? 0;
                    }
                    else
                    {
                        m_net_attend_cnt = totalVoteInfoEntity?.network_vote_shares_cnt ?? 0;
                    }
                }

                if (m_net_attend_cnt == null)
                {
                    m_net_attend_cnt = 0;
                }

                // A fresh list on every call, so rows from a previous load are never carried over.
                m_motionVoteInfoDTOList = new ObservableCollection<MTGProgressVoteTotalDTO>();

                // 对全部议案进行一次深度优先遍历(为了槽作各议案DTO对象的显示做准备)
                MotionTreeNode.OneStepTravers onestepOp = new MotionTreeNode.OneStepTravers(makeMotionVoteInfoList);

                // Rows are appended in the order depthtraverse visits the nodes, and that is the
                // order the caller receives.
                Context.rootNodeMotion.depthtraverse(onestepOp, null);

                // 把已经深度遍历优先顺序排序好的表决统计列表传出
                motionInfoDTOList = m_motionVoteInfoDTOList;
            }
            m_Logger.Info("加载表决统计-全部表决统计列表 结束");
        }

        /// <summary>
        /// 作成议案统计信息
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        private int makeMotionVoteInfoList(MotionTreeNode node)
        {
            m_Logger.Info("作成议案统计信息 开始");
            int midifying = 0;
            // A node without a motionID adds no row and returns 0. A node with one adds exactly
            // one row and returns 1.
            if (node.motionID != null)
            {
                MTGProgressVoteTotalDTO voteTotalDTO = new MTGProgressVoteTotalDTO();

                // 缩进级数
                voteTotalDTO.level = node.level;

                // 议案ID
                voteTotalDTO.motion_id = node.info.motion_id;

                // 议案号
                voteTotalDTO.motion_no = node.info.motion_no;

                // 议案名
                voteTotalDTO.motion_name = node.info.motion_name;
                // 暂时没有选举信息。
                if ((0 == node.level) && (2 == Decimal.ToInt32(node.info.motion_type)))
                {
                    // A top-level node of motion_type 2 is shown as a heading row: it is not
                    // votable and every count and ratio is blank.
                    voteTotalDTO.need_vote_flag = "False";
                    voteTotalDTO.motion_type = string.Empty;
                    voteTotalDTO.vote_shares_cnt = string.Empty;
                    voteTotalDTO.agree_cnt = string.Empty;
                    voteTotalDTO.agree_ratio = string.Empty;
                    voteTotalDTO.oppose_cnt = string.Empty;
                    voteTotalDTO.oppose_ratio = string.Empty;
                    voteTotalDTO.waiver_cnt = string.Empty;
                    voteTotalDTO.waiver_ratio = string.Empty;
                    voteTotalDTO.avoid_voter_cnt = string.Empty;
                    voteTotalDTO.avoid_voter_ratio = string.Empty;
                }
                else
                {
                    // 议案种类名
                    voteTotalDTO.motion_type = node.info.motion_type_name;

                    // 是否需要投票
                    if (Decimal.ToInt32(node.info.need_vote) == 0)
                    {
                        // A motion that needs no vote keeps its type name but shows "--" in every
                        // count and ratio.
                        voteTotalDTO.need_vote_flag = "False";
                        voteTotalDTO.vote_shares_cnt = "--";
                        voteTotalDTO.agree_cnt = "--";
                        voteTotalDTO.agree_ratio = "--";
                        voteTotalDTO.oppose_cnt = "--";
                        voteTotalDTO.oppose_ratio = "--";
                        voteTotalDTO.waiver_cnt = "--";
                        voteTotalDTO.waiver_ratio = "--";
                        voteTotalDTO.avoid_voter_cnt = "--";
                        voteTotalDTO.avoid_voter_ratio = "--";
                    }
                    else
                    {
                        // 取得网络会议投票信息
                        MTGProgressVoteTotalNetDAO netDAO = new MTGProgressVoteTotalNetDAO();
                        // 网络投票结果.赞成反对弃权
                        motionNetCountDetailEntity netMotionCountInfo = netDAO.GetNetMotionVoteInfo(node.info.meeting_id, node.info.motion_id);

                        decimal net_agree_cnt;
                        decimal net_oppose_cnt;
                        decimal net_waiver_cnt;
                        // With no network record for this motion, the network agree, oppose and
                        // waiver counts are zero and only on-site votes count.
                        if (netMotionCountInfo == null)
                        {
                            net_agree_cnt = 0;
                            net_oppose_cnt = 0;
                            net_waiver_cnt = 0;
                        }
                        else
                        {
                            // Code "0" uses the a_net_ counts, "1" the b_net_ counts and any other
                            // code the all_net_ counts. Whenever the small-holder flag is set, the
                            // net_min_holder counts are used whatever the code.
                            if (m_a_b_distinguish.Equals(0.ToString()))
                            {
                                if (m_minHolderFlg)
                                {
                                    net_agree_cnt = netMotionCountInfo.net_min_holder_agree_cnt;
                                    net_oppose_cnt = netMotionCountInfo.net_min_holder_oppose_cnt;
                                    net_waiver_cnt = netMotionCountInfo.net_min_holder_waiver_cnt;
                                }
                                else
                                {
                                    net_agree_cnt = netMotionCountInfo.a_net_agree_cnt;
                                    net_oppose_cnt = netMotionCountInfo.a_net_oppose_cnt;
                                    net_waiver_cnt = netMotionCountInfo.a_net_waiver_cnt;
                                }
                            }
                            else if (m_a_b_distinguish.Equals(1.ToString()))
                            {
                                if (m_minHolderFlg)
                                {
                                    net_agree_cnt = netMotionCountInfo.net_min_holder_agree_cnt;
                                    net_oppose_cnt = netMotionCountInfo.net_min_holder_oppose_cnt;
                                    net_waiver_cnt = netMotionCountInfo.net_min_holder_waiver_cnt;
                                }
                                else
                                {
                                    net_agree_cnt = netMotionCountInfo.b_net_agree_cnt;
                                    net_oppose_cnt = netMotionCountInfo.b_net_oppose_cnt;
                                    net_waiver_cnt = netMotionCountInfo.b_net_waiver_cnt;
                                }
                            }
                            else
                            {
                                if (m_minHolderFlg)
                                {
                                    net_agree_cnt = netMotionCountInfo.net_min_holder_agree_cnt;
                                    net_oppose_cnt = netMotionCountInfo.net_min_holder_oppose_cnt;
                                    net_waiver_cnt = netMotionCountInfo.net_min_holder_waiver_cnt;
                                }
                                else
                                {
                                    net_agree_cnt = netMotionCountInfo.all_net_agree_cnt;
                                    net_oppose_cnt = netMotionCountInfo.all_net_oppose_cnt;
                                    net_waiver_cnt = netMotionCountInfo.all_net_waiver_cnt;
                                }
                            }
                        }

                        // 取得现场会议投票信息
                        MTGProgressVoteTotalLiveDAO liveDAO = new MTGProgressVoteTotalLiveDAO();
                        // 现场投票结果赞成反对数
                        MTGProgressVoteTotalLiveEntity liveMotionCountInfo = liveDAO.GetMotionVoteInfo(node.info.meeting_id, node.info.motion_id, m_a_b_distinguish, m_minHolderFlg);
                        //  总表决票数
                        long netTotalVoteShareCnt = m_live_attend_cnt - liveMotionCountInfo.avoid_cnt + long.Parse(m_net_attend_cnt.ToString());
                        //  需要投票
                        voteTotalDTO.need_vote_flag = "True";
                        // 是否为累积投票选举董事
                        if (2 == Decimal.ToInt32(node.info.motion_type))
                        {
                            // The total vote count above is on-site attending shares minus this
                            // motion's avoided shares plus network attending shares, for example
                            // 1,000,000 − 50,000 + 200,000 = 1,150,000. For a type 2 motion below
                            // the top level, the shown total is that figure times
                            // select_person_num of the topmost parent motion, for example
                            // 1,150,000 × 3 = 3,450,000.
                            Decimal select_person_num = node.findTopParentMotion().info.select_person_num;
                            // 总表决票数
                            voteTotalDTO.vote_shares_cnt = string.Format("{0:N0}", netTotalVoteShareCnt * select_person_num);
                            // 赞成
                            voteTotalDTO.agree_cnt = string.Format("{0:N0}", liveMotionCountInfo.sum_vote_cnt + net_agree_cnt);
                            // 赞成率
                            if( netTotalVoteShareCnt == 0)
                            {
                                // A zero total shows a 0 rate instead of dividing by zero. P4
                                // places the percent sign according to the current culture.
                                voteTotalDTO.agree_ratio = string.Format("{0:P4}", Decimal.Zero);
                            }
                            else
                            {
                                // This agree rate divides on-site sum_vote_cnt plus network agrees
                                // by the unmultiplied total, rounded to 6 places before P4 shows
                                // 4. For example, (800,000 + 100,000) / 1,150,000 = 0.782609 is
                                // shown as 78.2609%. The oppose, waiver and avoid columns then
                                // show "--".
                                voteTotalDTO.agree_ratio = string.Format("{0:P4}", Math.Round((liveMotionCountInfo.sum_vote_cnt + net_agree_cnt) / netTotalVoteShareCnt, 6));
                            }
                            
                            // 反对
                            voteTotalDTO.oppose_cnt = "--";
                            // 反对率
                            voteTotalDTO.oppose_ratio = "--";
                            // 弃权
                            voteTotalDTO.waiver_cnt = "--";
                            // 弃权率
                            voteTotalDTO.waiver_ratio = "--";
                            // 回避
                            voteTotalDTO.avoid_voter_cnt = "--";
                            // 回避率
                            voteTotalDTO.avoid_voter_ratio = "--";
                        }
                        else
                        {
                            // 总表决票数
                            voteTotalDTO.vote_shares_cnt = string.Format("{0:N0}", netTotalVoteShareCnt);
                            // 赞成
                            voteTotalDTO.agree_cnt = string.Format("{0:N0}", liveMotionCountInfo.agree_cnt + net_agree_cnt);
                            // 反对
                            voteTotalDTO.oppose_cnt = string.Format("{0:N0}", liveMotionCountInfo.oppose_cnt + net_oppose_cnt);
                            // 弃权
                            voteTotalDTO.waiver_cnt = string.Format("{0:N0}", liveMotionCountInfo.waiver_cnt + net_waiver_cnt);

                            // 赞成率
                            if( netTotalVoteShareCnt == 0)
                            {
                                // A zero total gives a 0 rate for agree, oppose and waiver rather
                                // than dividing by zero.
                                voteTotalDTO.agree_ratio = string.Format("{0:P4}", Decimal.Zero);
                                // 反对率
                                voteTotalDTO.oppose_ratio = string.Format("{0:P4}", Decimal.Zero);

                                // 弃权率
                                voteTotalDTO.waiver_ratio = string.Format("{0:P4}", Decimal.Zero);
                            }
                            else
                            {
                                // Each rate is (on-site + network count) / total vote count,
                                // rounded to 6 places. For example, agree (700,000 + 150,000) /
                                // 1,150,000 = 0.739130 is shown as 73.9130%.
                                voteTotalDTO.agree_ratio = string.Format("{0:P4}", Math.Round((liveMotionCountInfo.agree_cnt + net_agree_cnt) / netTotalVoteShareCnt, 6));
                                // 反对率
                                voteTotalDTO.oppose_ratio = string.Format("{0:P4}", Math.Round((liveMotionCountInfo.oppose_cnt + net_oppose_cnt) / netTotalVoteShareCnt, 6));

                                // 弃权率
                                voteTotalDTO.waiver_ratio = string.Format("{0:P4}", Math.Round((liveMotionCountInfo.waiver_cnt + net_waiver_cnt) / netTotalVoteShareCnt, 6));
                            }

                            // 回避
                            voteTotalDTO.avoid_voter_cnt = string.Format("{0:N0}", liveMotionCountInfo.avoid_cnt);

                            // The avoid rate divides by on-site plus network attending shares
                            // without subtracting avoided shares. For example, 50,000 / 1,200,000
                            // = 0.041667 is shown as 4.1667%, and a zero denominator gives 0.
                            if (Decimal.Zero == m_live_attend_cnt + m_net_attend_cnt)
                            {
                                // 回避率
                                voteTotalDTO.avoid_voter_ratio = string.Format("{0:P4}", Decimal.Zero);
                            }
                            else
                            {
                                // 回避率
                                voteTotalDTO.avoid_voter_ratio = string.Format("{0:P4}", Math.Round((decimal)liveMotionCountInfo.avoid_cnt / (m_live_attend_cnt + long.Parse(m_net_attend_cnt.ToString())), 6));
                            }
                        }
                    }
                }

                // Heading, no-vote and counted rows all end up here, in traversal order.
                m_motionVoteInfoDTOList.Add(voteTotalDTO);
                midifying = 1;
            }
            m_Logger.Info("作成议案统计信息 结束");
            return midifying;
        }

        /// <summary>
        /// 统计会议出席信息
        /// </summary>
        /// <param name="attendInfoDTOList"></param>
        /// <param name="distinguish"></param> A_B股区分 "0"A股，"1"B股，"2"全部
        public void makeAttendInfoList(string meetingId, string a_b_distinguish, ref ObservableCollection<MTGProgressVoteTotalDTO> attendInfoDTOList)
        {
            // The code must not be null, because Equals is called on it below. "0", "1" and "2"
            // pick A, B or combined figures, and any other code, the empty string included, leaves
            // every figure at zero. The caller's list must already exist, since both rows are
            // appended to it.
            MTGProgressVoteTotalLiveDAO liveDAO = new MTGProgressVoteTotalLiveDAO();

            // Per-class total share counts from this record are the denominator of both attendance
            // ratios.
            holdingTotalInfoEntity holdingInfoEntity = liveDAO.getLiveHoldingTotalInfo(meetingId);

            // 取得网络会议出席信息
            MTGProgressVoteTotalNetDAO netDAO = new MTGProgressVoteTotalNetDAO();

            // Both rows take their network figures from this record: the network_vote fields feed
            // the all-holder row and the min_holder fields feed the small-holder row.
            networkVoteInfoEntity netEntity = netDAO.getNetHoldingTotalInfo(meetingId);

            // 总股数,现场股数,网络股数,现场人数,网络人数
            decimal total_cnt;
            decimal? live_share_cnt;
            decimal? net_share_cnt;
            decimal? live_holder_cnt;
            decimal? net_holder_cnt;
            if (a_b_distinguish.Equals(0.ToString()))
            {
                total_cnt = holdingInfoEntity.a_total_cnt;
                live_share_cnt = netEntity.a_network_vote_shares_cnt;
                live_holder_cnt = netEntity.a_network_vote_holder_cnt;
                net_share_cnt = netEntity.a_min_holder_vote_shares_cnt;
                net_holder_cnt = netEntity.a_min_holder_vote_holder_cnt;
            }
            else if (a_b_distinguish.Equals(1.ToString()))
            {
                total_cnt = holdingInfoEntity.b_total_cnt;
                live_share_cnt = netEntity.b_network_vote_shares_cnt;
                live_holder_cnt = netEntity.b_network_vote_holder_cnt;
                net_share_cnt = netEntity.b_min_holder_vote_shares_cnt;
                net_holder_cnt = netEntity.b_min_holder_vote_holder_cnt;
            }
            else if (a_b_distinguish.Equals(2.ToString()))
            {
                // Code "2" adds the A and B totals for the denominator and uses the unprefixed
                // network fields.
                total_cnt = holdingInfoEntity.a_total_cnt + holdingInfoEntity.b_total_cnt;
                live_share_cnt = netEntity.network_vote_shares_cnt;
                live_holder_cnt = netEntity.network_vote_holder_cnt;
                net_share_cnt = netEntity.min_holder_vote_shares_cnt;
                net_holder_cnt = netEntity.min_holder_vote_holder_cnt;
            }
            else
            {
                total_cnt = 0;
                live_share_cnt = 0;
                live_holder_cnt = 0;
                net_share_cnt = 0;
                net_holder_cnt = 0;
            }

            // 现场的总表决票数及人数（不包含持3股的）
            MTGProgressVoteTotalLiveEntity liveEntity = liveDAO.GetMeetingAttendInfo(meetingId, a_b_distinguish, false);
            // On-site attendance queried with false feeds the all-holder row. The second query,
            // with true, feeds the small-holder row.
            long live_attend_share_cnt = liveEntity.attend_share_cnt;
            long live_attend_person_cnt = liveEntity.attend_person_cnt;

            // 现场的总表决票数及人数（包含持3股的）
            MTGProgressVoteTotalLiveEntity liveEntityMin = liveDAO.GetMeetingAttendInfo(meetingId, a_b_distinguish, true);
            long live_person_attend_share_cnt = liveEntityMin.attend_share_cnt;
            long live_person_attend_person_cnt = liveEntityMin.attend_person_cnt;

            MTGProgressVoteTotalDTO attendInfoDTO = new MTGProgressVoteTotalDTO();
            attendInfoDTO.attendTotalCnt_title = "出席总股数";
            attendInfoDTO.attendPersonCnt_title = "出席总人数";
            attendInfoDTO.attendTotalRatio_title = "出席比例";
            // An empty code keeps the titles but blanks the values, so the row still appears.
            if (string.IsNullOrEmpty(a_b_distinguish))
            {
                attendInfoDTO.attendTotalCnt = string.Empty;
                attendInfoDTO.attendPersonCnt = string.Empty;
                attendInfoDTO.attendTotalRatio = string.Empty;
            }
            else
            {
                decimal attendTotalCnt;
                if (live_share_cnt == null)
                {
                    // A null network figure means only on-site values count. Otherwise the two are
                    // added; the sum is never null here, so parsing its text back gives the same
                    // decimal.
                    attendTotalCnt = (decimal)live_attend_share_cnt;
                }
                else
                {
                    attendTotalCnt = decimal.Parse(((decimal?)(live_share_cnt + (decimal)live_attend_share_cnt)).ToString());
                }

                decimal attendPersonCnt;
                if (live_holder_cnt == null)
                {
                    attendPersonCnt = (decimal)live_attend_person_cnt;
                }
                else
                {
                    attendPersonCnt = decimal.Parse(((decimal?)(live_holder_cnt + (decimal)live_attend_person_cnt)).ToString());
                }
                // #,##0 groups thousands and shows no decimals, so 1234567 becomes 1,234,567.
                attendInfoDTO.attendTotalCnt = attendTotalCnt.ToString("#,##0");
                attendInfoDTO.attendPersonCnt = attendPersonCnt.ToString("#,##0");
                if (total_cnt == Decimal.Zero)
                {
                    attendInfoDTO.attendTotalRatio = "0.0000%";
                }
                else
                {
                    // The ratio is attending shares × 100 / total, rounded to 4 places with a %
                    // sign added. For example, 3,000,000 × 100 / 10,000,000 gives 30.0000%, and a
                    // zero total shows 0.0000% directly.
                    attendInfoDTO.attendTotalRatio = Math.Round((attendTotalCnt * 100) / total_cnt, 4).ToString("#0.0000") + "%";
                }
            }
            attendInfoDTOList.Add(attendInfoDTO);
 
            // The small-holder row repeats the same steps with the min_holder network figures and
            // the on-site query made with true, over the same denominator.
            MTGProgressVoteTotalDTO attendInfoDTO_n = new MTGProgressVoteTotalDTO();
            attendInfoDTO_n.attendTotalCnt_title = "中小股东出席股数";
            attendInfoDTO_n.attendPersonCnt_title = "中小股东出席人数";
            attendInfoDTO_n.attendTotalRatio_title = "中小股东出席比例";
            if (string.IsNullOrEmpty(a_b_distinguish))
            {
                attendInfoDTO_n.attendTotalCnt = string.Empty;
                attendInfoDTO_n.attendPersonCnt = string.Empty;
                attendInfoDTO_n.attendTotalRatio = string.Empty;
            }
            else
            {
                decimal attendTotalCnt;
                if (net_share_cnt == null)
                {
                    attendTotalCnt = (decimal)live_person_attend_share_cnt;
                }
                else
                {
                    attendTotalCnt = decimal.Parse(((decimal?)(net_share_cnt + (decimal)live_person_attend_share_cnt)).ToString());
                }

                decimal attendPersonCnt;
                if (net_holder_cnt == null)
                {
                    attendPersonCnt = (decimal)live_person_attend_person_cnt;
                }
                else
                {
                    attendPersonCnt = decimal.Parse(((decimal?)(net_holder_cnt + (decimal)live_person_attend_person_cnt)).ToString());
                }
                attendInfoDTO_n.attendTotalCnt = attendTotalCnt.ToString("#,##0");
                attendInfoDTO_n.attendPersonCnt = attendPersonCnt.ToString("#,##0");
                if (total_cnt == Decimal.Zero)
                {
                    attendInfoDTO_n.attendTotalRatio = "0.0000%";
                }
                else
                {
                    attendInfoDTO_n.attendTotalRatio = Math.Round((attendTotalCnt * 100) / total_cnt, 4).ToString("#0.0000") + "%";
                }
            }
            attendInfoDTOList.Add(attendInfoDTO_n);
        }
    }
}
