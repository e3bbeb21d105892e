/*
 * Builds the rows of the all-channel vote detail dialog. It runs one of two DAO queries and maps
 * each VoteDetailEntity to a VoteDetailDTO with share class, count and result text, plus a
 * vote_mode label for the voting channel. setStatusToDto writes only a label and stops at the
 * first case that applies. It sets no validity flag and treats status 0 like 99 and 1.
 * getMotionType reads the type from the motion tree in Context.
 */
using System;
using System.Collections.ObjectModel;
using SolnoLor.Business.DTO.Dialogs;
using SolnoLor.Business.Common;
using SolnoLor.Business.Common.Services;

namespace SolnoLor.Business.Services.Dialogs
{
    /// <summary>
    /// 表决明细（全部）弹窗的业务逻辑处理类。
    /// </summary>
    public class VoteDetailService
    {
        /// <summary>
        /// 日志管理
        /// </summary>
        public readonly log4net.ILog m_Logger = log4net.LogManager.GetLogger(typeof(BusinessModule));

        /// <summary>
        /// Holds the entities from the most recent getAllVoteDetailList call; each call replaces
        /// it.
        /// </summary>
        private ObservableCollection<SolnoLor.Business.Entity.Dialogs.VoteDetailEntity> AllVoteDetailHolderList;

        /// <summary>
        /// 取得议案id对应的议案类型
        /// </summary>
        /// <param name="motionId"></param>
        /// <returns></returns>
        public int getMotionType(string motionId)
        {
            m_Logger.Info("表决明细（全部）弹窗 - 取得议案id对应的议案类型 开始");
            // Looks the motion up in Context.rootNodeMotion, which must be loaded first.
            // decimal.ToInt32 truncates the type toward zero.
            MotionTreeNode motionNode = SolnoLor.Business.Common.Context.rootNodeMotion.findNodeById(motionId);
            m_Logger.Info("表决明细（全部）弹窗 - 取得议案id对应的议案类型 结束");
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
        public ObservableCollection<SolnoLor.Business.DTO.Dialogs.VoteDetailDTO> getAllVoteDetailList(
            String meetingId, String motionId, String a_b_distinguish, bool isMinHolder, ref ObservableCollection<SolnoLor.Business.DTO.Dialogs.VoteDetailDTO> voteDetailDTOList)
        {
            m_Logger.Info("表决明细（全部）弹窗 - 取得表决明细列表 开始");
            // The caller's collection is replaced, so a bound view must switch to the returned
            // instance. A null DAO result still yields this empty list.
            voteDetailDTOList = new ObservableCollection<SolnoLor.Business.DTO.Dialogs.VoteDetailDTO>();
            MotionTreeNode motionNode = SolnoLor.Business.Common.Context.rootNodeMotion.findNodeById(motionId);
            SolnoLor.Business.DAO.Dialogs.VoteDetailDAO voteDetailDAO = new SolnoLor.Business.DAO.Dialogs.VoteDetailDAO();
            AllVoteDetailHolderList = new ObservableCollection<SolnoLor.Business.Entity.Dialogs.VoteDetailEntity>();
            // isMinHolder picks the minority-holder query or the all-holder query, with the same
            // meeting, motion and A/B filter.
            if (isMinHolder)
            {
                AllVoteDetailHolderList = voteDetailDAO.getAllMinHolderVoteDetailsInfoList(meetingId, motionId, a_b_distinguish);
            }
            else
            {
                AllVoteDetailHolderList = voteDetailDAO.getAllVoteDetailsInfoList(meetingId, motionId, a_b_distinguish);
            }

            // A null DAO result returns the empty list at once.
            if (AllVoteDetailHolderList == null)
            {
                m_Logger.Info("表决明细（全部）弹窗 - 取得表决明细列表 结束");
                return voteDetailDTOList;
            }

            foreach (SolnoLor.Business.Entity.Dialogs.VoteDetailEntity voteDetailEntity in AllVoteDetailHolderList)
            {
                SolnoLor.Business.DTO.Dialogs.VoteDetailDTO voteDetailDto = new SolnoLor.Business.DTO.Dialogs.VoteDetailDTO();
                voteDetailDto.holder_name = voteDetailEntity.holder_name;
                voteDetailDto.security_account = voteDetailEntity.security_account;
                voteDetailDto.certificate_id = voteDetailEntity.certificate_id;
                // Every value other than 0 is shown as B share.
                if (voteDetailEntity.a_b_distinguish == 0)
                {
                    voteDetailDto.a_b_distinguish = "A股";
                }
                else
                {
                    voteDetailDto.a_b_distinguish = "B股";
                }
                // N0 gives whole numbers with the culture's group separator; under comma grouping,
                // 1234567 becomes 1,234,567.
                voteDetailDto.attend_cnt = string.Format("{0:N0}",voteDetailEntity.attend_cnt);
                if (voteDetailEntity.motion_type == (int)Constant.MotionType.Cumulative)
                {
                    // The explicit Decimal cast converts the entity's count for the DTO's decimal
                    // field. For cumulative motions the result text is just this count.
                    voteDetailDto.vote_count = (Decimal)voteDetailEntity.vote_count;
                    voteDetailDto.vote_result = string.Format("{0:N0}",voteDetailEntity.vote_count);
                }
                else
                {
                    voteDetailDto.vote_count = (Decimal)voteDetailEntity.vote_count;
                    // A collection account lists each non-zero count in the order agree, oppose,
                    // abstain, not voted, joined by "; ". For example, only oppose 500 gives
                    // 反对500股, and all four counts at zero leave the text empty. Other accounts
                    // show the entity's stored result text.
                    if (voteDetailEntity.if_collection_account == 1)
                    {
                        voteDetailDto.vote_result = string.Empty;
                        String sagree = string.Empty;
                        String soppose = string.Empty;
                        String swaiver = string.Empty;
                        String snonvote = string.Empty;
                        if (!decimal.Equals(voteDetailEntity.agree_cnt, 0))
                        {
                            sagree = "同意" + string.Format("{0:N0}",voteDetailEntity.agree_cnt) + "股";
                            voteDetailDto.vote_result = sagree;
                        }
                        if (!decimal.Equals(voteDetailEntity.oppose_cnt, 0))
                        {
                            soppose = "反对" + string.Format("{0:N0}",voteDetailEntity.oppose_cnt) + "股";
                            if (voteDetailDto.vote_result.Equals(string.Empty))
                            {
                                voteDetailDto.vote_result = soppose;
                            }
                            else
                            {
                                voteDetailDto.vote_result = voteDetailDto.vote_result + "; " + soppose;
                            }
                        }
                        if (!decimal.Equals(voteDetailEntity.waiver_cnt, 0))
                        {
                            swaiver = "弃权" + string.Format("{0:N0}",voteDetailEntity.waiver_cnt) + "股";
                            if (voteDetailDto.vote_result.Equals(string.Empty))
                            {
                                voteDetailDto.vote_result = swaiver;
                            }
                            else
                            {
                                voteDetailDto.vote_result = voteDetailDto.vote_result + "; " + swaiver;
                            }
                        }
                        if (!decimal.Equals(voteDetailEntity.non_vote_cnt, 0))
                        {
                            snonvote = "未表决" + string.Format("{0:N0}",voteDetailEntity.non_vote_cnt) + "股";
                            if (voteDetailDto.vote_result.Equals(string.Empty))
                            {
                                voteDetailDto.vote_result = snonvote;
                            }
                            else
                            {
                                voteDetailDto.vote_result = voteDetailDto.vote_result + "; " + snonvote;
                            }
                        }
                    }
                    else
                    {
                        voteDetailDto.vote_result = voteDetailEntity.vote_result;
                    }
                }
                // The numeric status text stays as the label when setStatusToDto matches no case;
                // status 2 with no unvoted shares stays "2".
                voteDetailDto.vote_status = voteDetailEntity.vote_status.ToString();
                voteDetailDto.non_vote_cnt = (Decimal)voteDetailEntity.non_vote_cnt;
                // vote_mode 0 is on-site, 1 or 99 is internet, and any other value is the trading
                // system.
                if (voteDetailEntity.vote_mode == 0) voteDetailDto.vote_mode = "现场投票";
                else if (voteDetailEntity.vote_mode == 1 || voteDetailEntity.vote_mode == 99) voteDetailDto.vote_mode = "互联网投票";
                else voteDetailDto.vote_mode = "交易系统投票";
                // vote_time must have at least 19 characters, otherwise Substring throws
                // ArgumentOutOfRangeException.
                voteDetailDto.vote_time = voteDetailEntity.vote_time.Substring(0, 19);
                setStatusToDto(ref voteDetailDto, voteDetailEntity);
                voteDetailDTOList.Add(voteDetailDto);
            }
            m_Logger.Info("表决明细（全部）弹窗 - 取得表决明细列表 结束");
            return voteDetailDTOList;
        }

        /// <summary>
        /// 设置dto实体状态栏中文显示
        /// </summary>
        /// <param name="voteDetailDto"></param>
        /// <param name="voteDetailEntity"></param>
        public void setStatusToDto(ref SolnoLor.Business.DTO.Dialogs.VoteDetailDTO voteDetailDto, SolnoLor.Business.Entity.Dialogs.VoteDetailEntity voteDetailEntity)
        {
            // 有效表决票及缺席股票
            if ((voteDetailEntity.vote_status == 99 || voteDetailEntity.vote_status == 0 || voteDetailEntity.vote_status == 1) )
            {
                // Status 99, 0 or 1 with no unvoted shares becomes 正常票 and returns at once, so the
                // later blocks never see it.
                if (voteDetailEntity.non_vote_cnt == 0)
                {
                    voteDetailDto.vote_status = "正常票";
                    return;
                }
            }

            // 集合投票部分表决
            if (voteDetailEntity.non_vote_cnt > 0 && voteDetailEntity.motion_type == (int)Constant.MotionType.Cumulative)
            {
                // For a cumulative motion with unvoted shares, the label says they count as zero
                // votes. Statuses 99, 0 and 1 also get the 正常票 prefix.
                if ((voteDetailEntity.vote_status == 99 || voteDetailEntity.vote_status == 0 || voteDetailEntity.vote_status == 1))
                {
                    voteDetailDto.vote_status = "正常票,未投票默认0票";
                }
                else
                {
                    voteDetailDto.vote_status = "未投票默认0票";
                }
                return ;
            }

            // 部分表决
            if (voteDetailEntity.non_vote_cnt > 0 && voteDetailEntity.motion_type != (int)Constant.MotionType.Cumulative)
            {
                // For a non-cumulative motion, unvoted shares default to abstain. Example: status
                // 2 with 100 unvoted shares gives 未投票默认弃权.
                if ((voteDetailEntity.vote_status == 99 || voteDetailEntity.vote_status == 0 || voteDetailEntity.vote_status == 1))
                {
                    voteDetailDto.vote_status = "正常票,未投票默认弃权";
                }
                else
                {
                    voteDetailDto.vote_status = "未投票默认弃权";
                }
                return ;
            }
        }
    }
}
