/*
 * Builds the rows of the network vote detail dialog. getNetVoteDetailList runs one of two DAO
 * queries, for minority holders or for all holders, and maps each NetVoteDetailEntity to a
 * NetVoteDetailDTO with display text for share class, counts and vote result. setStatusToDto then
 * rewrites vote_status into a Chinese label and sets is_valid. It depends on vote_status already
 * holding the numeric status as text. getMotionType reads the motion type from the in-memory
 * motion tree in Context, not from the DAO. The DTO list goes back both through the ref parameter
 * and as the return value, and both refer to the same new collection.
 */
using System;
using System.Collections.ObjectModel;
using SolnoLor.Business.Common;

namespace SolnoLor.Business.Services.Dialogs
{
    /// <summary>
    /// 表决明细（网络）弹窗的业务逻辑处理类。
    /// </summary>
    public class NetVoteDetailService
    {
        /// <summary>
        /// 日志管理
        /// </summary>
        public readonly log4net.ILog m_Logger = log4net.LogManager.GetLogger(typeof(BusinessModule));

        /// <summary>
        /// Holds the entities from the most recent getNetVoteDetailList call; each call replaces
        /// it.
        /// </summary>
        private ObservableCollection<SolnoLor.Business.Entity.Dialogs.NetVoteDetailEntity> NetVoteDetailHolderList;

        /// <summary>
        /// 取得议案id对应的议案类型
        /// </summary>
        /// <param name="motionId"></param>
        /// <returns></returns>
        public int getMotionType(string motionId)
        {
            m_Logger.Info("表决明细（网络）弹窗 - 取得议案id对应的议案类型 开始");
            // Looks the motion up in the tree held by Context.rootNodeMotion, so that tree must be
            // loaded before this is called. decimal.ToInt32 truncates the decimal motion_type
            // toward zero.
            SolnoLor.Business.Common.Services.MotionTreeNode motionNode =
                SolnoLor.Business.Common.Context.rootNodeMotion.findNodeById(motionId);
            m_Logger.Info("表决明细（网络）弹窗 - 取得议案id对应的议案类型 结束");
            return decimal.ToInt32(motionNode.info.motion_type);
        }

        /// <summary>
        /// 取得表决明细列表
        /// </summary>
        /// <param name="meetingId"></param>
        /// <param name="motionId"></param>
        /// <param name="a_b_distinguish"></param>
        /// <param name="isMinHolder">true：网络投票中小股东 false:网络投票全部股东</param>
        /// <param name="voteDetailDTOList"></param>
        /// <returns></returns>
        public ObservableCollection<SolnoLor.Business.DTO.Dialogs.NetVoteDetailDTO> getNetVoteDetailList(
            String meetingId, String motionId, String a_b_distinguish, bool isMinHolder, ref ObservableCollection<SolnoLor.Business.DTO.Dialogs.NetVoteDetailDTO> voteDetailDTOList)
        {
            m_Logger.Info("表决明细（网络）弹窗 - 取得表决明细列表 开始");
            // The caller's collection is replaced, not cleared, so a view bound to the old
            // instance must bind to the returned one. When the DAO result is null, the caller
            // still gets this empty list.
            voteDetailDTOList = new ObservableCollection<SolnoLor.Business.DTO.Dialogs.NetVoteDetailDTO>();
            SolnoLor.Business.Common.Services.MotionTreeNode motionNode = SolnoLor.Business.Common.Context.rootNodeMotion.findNodeById(motionId);
            SolnoLor.Business.DAO.Dialogs.NetVoteDetailDAO netVoteDetailDAO = new SolnoLor.Business.DAO.Dialogs.NetVoteDetailDAO();
            NetVoteDetailHolderList = new ObservableCollection<SolnoLor.Business.Entity.Dialogs.NetVoteDetailEntity>();
            // isMinHolder picks the minority-holder query or the all-holder query; both take the
            // same meeting, motion and A/B filter.
            if (isMinHolder)
            {
                NetVoteDetailHolderList = netVoteDetailDAO.getNetMinHolderVoteDetailsInfoList(meetingId, motionId, a_b_distinguish);
            }
            else
            {
                NetVoteDetailHolderList = netVoteDetailDAO.getNetVoteDetailsInfoList(meetingId, motionId, a_b_distinguish);
            }

            // A null DAO result ends the method early and returns the empty list created above.
            if (NetVoteDetailHolderList == null)
            {
                m_Logger.Info("表决明细（全部）弹窗 - 取得表决明细列表 结束");
                return voteDetailDTOList;
            }

            foreach (SolnoLor.Business.Entity.Dialogs.NetVoteDetailEntity netVoteDetailEntity in NetVoteDetailHolderList)
            {
                SolnoLor.Business.DTO.Dialogs.NetVoteDetailDTO netVoteDetailDto = new SolnoLor.Business.DTO.Dialogs.NetVoteDetailDTO();
                netVoteDetailDto.holder_name = netVoteDetailEntity.holder_name;
                netVoteDetailDto.security_account = netVoteDetailEntity.security_account;
                netVoteDetailDto.certificate_id = netVoteDetailEntity.certificate_id;
                // Every value other than 0 is shown as B share.
                if (netVoteDetailEntity.a_b_distinguish == 0)
                {
                    netVoteDetailDto.a_b_distinguish = "A股";
                }
                else
                {
                    netVoteDetailDto.a_b_distinguish = "B股";
                }
                // N0 formats with the current culture's group separator and no decimals; under
                // comma grouping, 1234567 becomes 1,234,567.
                netVoteDetailDto.attend_cnt = string.Format("{0:N0}",netVoteDetailEntity.attend_cnt);
                // For cumulative motions the result column is only the formatted vote count. For
                // other motions the text depends on whether the row is a collection account.
                if (netVoteDetailEntity.motion_type == (int)Constant.MotionType.Cumulative)
                {
                    netVoteDetailDto.vote_count = netVoteDetailEntity.vote_count;
                    netVoteDetailDto.vote_result = string.Format("{0:N0}", netVoteDetailEntity.vote_count);
                }
                else
                {
                    netVoteDetailDto.vote_count = netVoteDetailEntity.vote_count;
                    // A collection account's result is built from each non-zero count, in the
                    // fixed order agree, oppose, abstain, not voted, joined by "; ". For example,
                    // agree 1000, oppose 0, abstain 200 and not voted 50 give 同意1,000股; 弃权200股;
                    // 未表决50股. If all four counts are zero, the result stays empty.
                    if (netVoteDetailEntity.if_collection_account == 1)
                    {
                        netVoteDetailDto.vote_result = string.Empty;
                        String sagree = string.Empty;
                        String soppose = string.Empty;
                        String swaiver = string.Empty;
                        String snonvote = string.Empty;
                        if (!decimal.Equals(netVoteDetailEntity.agree_cnt, 0))
                        {
                            sagree = "同意" + string.Format("{0:N0}", netVoteDetailEntity.agree_cnt) + "股";
                            netVoteDetailDto.vote_result = sagree;
                        }
                        if (!decimal.Equals(netVoteDetailEntity.oppose_cnt, 0))
                        {
                            soppose = "反对" + string.Format("{0:N0}", netVoteDetailEntity.oppose_cnt) + "股";
                            // An empty result means this is the first part; otherwise the
                            // separator is put in front.
                            if (netVoteDetailDto.vote_result.Equals(string.Empty))
                            {
                                netVoteDetailDto.vote_result = soppose;
                            }
                            else
                            {
                                netVoteDetailDto.vote_result = netVoteDetailDto.vote_result + "; " + soppose;
                            }
                        }
                        if (!decimal.Equals(netVoteDetailEntity.waiver_cnt, 0))
                        {
                            swaiver = "弃权" + string.Format("{0:N0}", netVoteDetailEntity.waiver_cnt) + "股";
                            if (netVoteDetailDto.vote_result.Equals(string.Empty))
                            {
                                netVoteDetailDto.vote_result = swaiver;
                            }
                            else
                            {
                                netVoteDetailDto.vote_result = netVoteDetailDto.vote_result + "; " + swaiver;
                            }
                        }
                        if (!decimal.Equals(netVoteDetailEntity.non_vote_cnt, 0))
                        {
                            snonvote = "未表决" + string.Format("{0:N0}", netVoteDetailEntity.non_vote_cnt) + "股";
                            if (netVoteDetailDto.vote_result.Equals(string.Empty))
                            {
                                netVoteDetailDto.vote_result = snonvote;
                            }
                            else
                            {
                                netVoteDetailDto.vote_result = netVoteDetailDto.vote_result + "; " + snonvote;
                            }
                        }
                    }
                    else
                    {
                        // Rows that are not collection accounts show the result text exactly as
                        // stored on the entity.
                        netVoteDetailDto.vote_result = netVoteDetailEntity.vote_result;
                    }
                }
                // The numeric status is stored as text first. setStatusToDto compares against this
                // text ("0", "2") and appends to it, so this line must stay before that call.
                netVoteDetailDto.vote_status = netVoteDetailEntity.vote_status.ToString();
                netVoteDetailDto.non_vote_cnt = netVoteDetailEntity.non_vote_cnt;
                // Keeps only the first 19 characters of vote_time. The string must have at least
                // 19 characters, otherwise Substring throws ArgumentOutOfRangeException.
                netVoteDetailDto.vote_time = netVoteDetailEntity.vote_time.Substring(0, 19);
                setStatusToDto(ref netVoteDetailDto, netVoteDetailEntity);
                voteDetailDTOList.Add(netVoteDetailDto);
            }
            m_Logger.Info("表决明细（全部）弹窗 - 取得表决明细列表 结束");
            return voteDetailDTOList;
        }

        /// <summary>
        /// 设置dto实体状态栏中文显示
        /// </summary>
        /// <param name="netVoteDetailDto"></param>
        /// <param name="netVoteDetailEntity"></param>
        public void setStatusToDto(ref SolnoLor.Business.DTO.Dialogs.NetVoteDetailDTO netVoteDetailDto, SolnoLor.Business.Entity.Dialogs.NetVoteDetailEntity netVoteDetailEntity)
        {
            // 有效表决票及缺席股票
            if ((netVoteDetailEntity.vote_status == 99 || netVoteDetailEntity.vote_status == 1) )
            {
                // The blocks below run one after another, and later ones overwrite or append to
                // the label and is_valid, so their order decides the result. With status 99 or 1
                // and no unvoted shares, the label becomes 正常票 and the row is valid. Status 1 then
                // gets ,以网络为准的表决票 appended further down, giving 正常票,以网络为准的表决票.
                if (netVoteDetailEntity.non_vote_cnt == 0)
                {
                    netVoteDetailDto.vote_status = "正常票";
                    netVoteDetailDto.is_valid = true;
                }
            }

            // 集合投票部分表决
            if (netVoteDetailEntity.non_vote_cnt > 0 && netVoteDetailEntity.motion_type == (int)Constant.MotionType.Cumulative)
            {
                if ((netVoteDetailEntity.vote_status == 99 || netVoteDetailEntity.vote_status == 1))
                {
                    // For a cumulative motion with unvoted shares, the label says unvoted shares
                    // count as zero votes. Statuses other than 99 and 1 get no 正常票 prefix.
                    // is_valid is set true here, but the status 0 and 2 blocks below can reset it.
                    netVoteDetailDto.vote_status = "正常票,未投票默认0票";
                }
                else
                {
                    netVoteDetailDto.vote_status = "未投票默认0票";
                }
                netVoteDetailDto.is_valid = true;
            }

            // 部分表决
            if (netVoteDetailEntity.non_vote_cnt > 0 && netVoteDetailEntity.motion_type != (int)Constant.MotionType.Cumulative)
            {
                if ((netVoteDetailEntity.vote_status == 99 || netVoteDetailEntity.vote_status == 1))
                {
                    // For a non-cumulative motion, unvoted shares are labelled as defaulting to
                    // abstain, with the same prefix rule as the cumulative case.
                    netVoteDetailDto.vote_status = "正常票,未投票默认弃权";
                }
                else
                {
                    netVoteDetailDto.vote_status = "未投票默认弃权";
                }
                netVoteDetailDto.is_valid = true;
            }

            // 有效表决票
            if ( netVoteDetailEntity.vote_status == 1 )
            {
                // Status 1 always appends this suffix to whatever label the blocks above produced.
                netVoteDetailDto.vote_status = netVoteDetailDto.vote_status + ",以网络为准的表决票";
                netVoteDetailDto.is_valid = true;
            }
            
            if (netVoteDetailEntity.vote_status == 0)
            {
                // A label still equal to "0" means no earlier block rewrote it, which happens when
                // non_vote_cnt is 0. Example: status 0 with 30 unvoted shares on a non-cumulative
                // motion ends as 未投票默认弃权,以现场为准的无效票.
                if(netVoteDetailDto.vote_status == "0")
                {
                    netVoteDetailDto.vote_status = "以现场为准的无效票";
                }
                else
                {
                    netVoteDetailDto.vote_status = netVoteDetailDto.vote_status + ",以现场为准的无效票";
                }
                // Statuses 0 and 2 always end invalid, overriding the true set by the partial-vote
                // blocks.
                netVoteDetailDto.is_valid = false;
            }
            if (netVoteDetailEntity.vote_status == 2)
            {
                // Same pattern as status 0: a bare "2" is replaced and any other label gets the
                // suffix. A status none of the blocks handle, with no unvoted shares, keeps its
                // numeric text, and its is_valid is left as the DTO already had it.
                if (netVoteDetailDto.vote_status == "2")
                {
                    netVoteDetailDto.vote_status = "选择为无效票";
                }
                else
                {
                    netVoteDetailDto.vote_status = netVoteDetailDto.vote_status + ",选择为无效票";
                }
                netVoteDetailDto.is_valid = false;
            }
        }
    }
}
