/*
 * Builds the rows of the on-site vote detail dialog. getLiveVoteDetailList runs either the
 * small-holder or the full DAO query, then turns each LiveVoteDetailEntity into a
 * LiveVoteDetailDTO of display strings and hands the status wording to setStatusToDto. Motion data
 * comes from the shared Context.rootNodeMotion tree, which getMotionType also reads, so the motion
 * id must exist there. The fetched entities are kept in a field that each call overwrites.
 */
using System.Collections.ObjectModel;
using log4net;
using SolnoLor.Business.Common;
using SolnoLor.Business.DAO.Dialogs;
using SolnoLor.Business.DTO.Dialogs;
using SolnoLor.Business.Entity.Dialogs;

namespace SolnoLor.Business.Services.Dialogs
{
    public class LiveVoteDetailService
    {
        public readonly ILog m_Logger = LogManager.GetLogger(typeof (BusinessModule));

        /// <summary>
        /// Holds the entity list from the most recent getLiveVoteDetailList call and is replaced on
        /// every call.
        /// </summary>
        ObservableCollection<LiveVoteDetailEntity> LiveVoteDetailHolderList;

        /// <summary>
        /// Looks up the motion node by id and converts its decimal motion_type to int.
        /// decimal.ToInt32 drops any fraction and throws OverflowException outside the Int32 range.
        /// </summary>
        public int getMotionType(string motionId)
        {
            var root = Context.rootNodeMotion.findNodeById(motionId);
            return decimal.ToInt32(root.info.motion_type);
        }

        /// <summary>
        ///     表决明细（现场）弹窗-取得现场表决明细列表
        /// </summary>
        /// <param name="meetingId">会议ID</param>
        /// <param name="motionId">议案ID</param>
        /// <param name="a_b_distinguish">A/B股区分标志</param>
        /// <param name="isMinHolder">是否展示小股东</param>
        /// <returns>现场表决明细列表</returns>
        public ObservableCollection<LiveVoteDetailDTO> getLiveVoteDetailList(string meetingId,
            string motionId, string a_b_distinguish, bool isMinHolder,
            ref ObservableCollection<LiveVoteDetailDTO> voteDetailDTOList)
        {
            m_Logger.Info("表决明细（现场）弹窗 - " + "取得现场表决明细列表" + " 开始");
            // The caller's ref variable is replaced by this new collection, which is also the
            // return value, so both hold the same rows. When the DAO result is null, it is
            // returned empty.
            voteDetailDTOList = new ObservableCollection<LiveVoteDetailDTO>();

            // The node is used only for cumulative motions, to reach the top parent's
            // select_person_num.
            var node = Context.rootNodeMotion.findNodeById(motionId);

            LiveVoteDetailDAO dao = new LiveVoteDetailDAO();
            LiveVoteDetailHolderList = new ObservableCollection<LiveVoteDetailEntity>();
            // isMinHolder chooses the small-holder query. The empty collection created just above
            // is always replaced by the DAO result.
            if (isMinHolder)
                LiveVoteDetailHolderList = dao.getLiveMinHolderVoteDetailsInfoList(meetingId, motionId, a_b_distinguish);
            else
                LiveVoteDetailHolderList = dao.getLiveVoteDetailsInfoList(meetingId, motionId, a_b_distinguish);
            if (LiveVoteDetailHolderList == null)
            {
                m_Logger.Info("表决明细（现场）弹窗 - " + "取得现场表决明细列表" + " 结束");
                return voteDetailDTOList;
            }
            foreach (LiveVoteDetailEntity liveVoteDetailEntity in LiveVoteDetailHolderList)
            {
                // Counts are formatted with "N0", which gives group separators and no decimals
                // according to the current culture, e.g. 1234567 becomes "1,234,567".
                LiveVoteDetailDTO voteDetailDTO = new LiveVoteDetailDTO();

                //股东姓名
                voteDetailDTO.holder_name = liveVoteDetailEntity.holder_name;

                //股东帐户
                voteDetailDTO.security_account = liveVoteDetailEntity.security_account;

                //证件号
                voteDetailDTO.certificate_id = liveVoteDetailEntity.certificate_id;

                //A/B股
                if (liveVoteDetailEntity.a_b_distinguish == 0)
                {
                    // Entity value 0 is shown as A shares, and any other value falls to B shares.
                    voteDetailDTO.a_b_distinguish = "A股";
                }
                else
                {
                    voteDetailDTO.a_b_distinguish = "B股";
                }

                //出席股数
                voteDetailDTO.attend_cnt = string.Format("{0:N0}", liveVoteDetailEntity.attend_cnt);
                //表决股数
                if (liveVoteDetailEntity.motion_type == (int)Constant.MotionType.Cumulative)
                {
                    //-- 获取累积投票议案可投票股份数
                    decimal select_person_num = node.findTopParentMotion().info.select_person_num;
                    //表决股数(accumulative_vote叠加)
                    voteDetailDTO.vote_count =
                        string.Format("{0:N0}", liveVoteDetailEntity.attend_cnt*select_person_num);
                    //投票结果
                    voteDetailDTO.vote_result = string.Format("{0:N0}", liveVoteDetailEntity.vote_count);
                }
                else
                {
                    // Outside cumulative motions, voted shares equal attended shares. In the
                    // cumulative branch above they are attend_cnt times the top motion's
                    // select_person_num, e.g. 1000 × 3 gives "3,000", and vote_result shows the
                    // entity's vote_count.
                    voteDetailDTO.vote_count = string.Format("{0:N0}", liveVoteDetailEntity.attend_cnt);
                    //投票结果
                    //    只有是合并账户或合并下挂账户，才重新组织投票结果
                    if (liveVoteDetailEntity.if_collection_account == 1)
                    {
                        // For collection accounts the result is rebuilt from the three counts.
                        // Zero counts are skipped and the rest are joined with "; ", so agree 500,
                        // oppose 0 and waiver 200 give "同意500股; 弃权200股". If all three are zero,
                        // the result stays empty.
                        voteDetailDTO.vote_result = string.Empty;
                        string strAgree = string.Empty;
                        string strOppose = string.Empty;
                        string strWaver = string.Empty;
                        if (!decimal.Equals(liveVoteDetailEntity.agree_cnt, 0))
                        {
                            strAgree = "同意" + string.Format("{0:N0}", liveVoteDetailEntity.agree_cnt) + "股";
                            voteDetailDTO.vote_result = strAgree;
                        }
                        if (!decimal.Equals(liveVoteDetailEntity.oppose_cnt, 0))
                        {
                            strOppose = "反对" + string.Format("{0:N0}", liveVoteDetailEntity.oppose_cnt) + "股";
                            // An empty result means no earlier part was written, so the separator
                            // is added only between parts.
                            if (voteDetailDTO.vote_result.Equals(string.Empty))
                                voteDetailDTO.vote_result = strOppose;
                            else
                                voteDetailDTO.vote_result += "; " + strOppose;
                        }
                        if (!decimal.Equals(liveVoteDetailEntity.waiver_cnt, 0))
                        {
                            strWaver = "弃权" + string.Format("{0:N0}", liveVoteDetailEntity.waiver_cnt) + "股";
                            if (voteDetailDTO.vote_result.Equals(string.Empty))
                                voteDetailDTO.vote_result = strWaver;
                            else
                                voteDetailDTO.vote_result += "; " + strWaver;
                        }
                    }
                    else
                    {
                        // Other accounts show the entity's own vote_result text unchanged.
                        voteDetailDTO.vote_result = liveVoteDetailEntity.vote_result;
                    }
                }

                //投票状态
                voteDetailDTO.vote_status = liveVoteDetailEntity.vote_status.ToString();

                //投票时间
                voteDetailDTO.vote_time = liveVoteDetailEntity.vote_time.Substring(0, 19);

                //设定股东授权书状态
                setStatusToDto(ref voteDetailDTO, liveVoteDetailEntity);

                // vote_status holds the raw number as text until setStatusToDto overwrites it for
                // known codes. vote_time is cut to its first 19 characters, so it must be at least
                // that long.
                voteDetailDTOList.Add(voteDetailDTO);
            }
            m_Logger.Info("表决明细（现场）弹窗 - " + "取得现场表决明细列表" + " 结束");
            return voteDetailDTOList;
        }

        public void setStatusToDto(ref LiveVoteDetailDTO liveVoteDetailDto,
            LiveVoteDetailEntity liveVoteDetailEntity)
        {
            // Codes 99 and 0 both become normal valid votes. Code 0 then gets the on-site suffix
            // from the next check, so the order of these two ifs matters. Codes 1 and 2 become
            // invalid votes. Any other code keeps its numeric text and leaves is_valid as it was.
            if (liveVoteDetailEntity.vote_status == 99 || liveVoteDetailEntity.vote_status == 0)
            {
                liveVoteDetailDto.vote_status = "正常票";
                liveVoteDetailDto.is_valid = true;
            }
            if (liveVoteDetailEntity.vote_status == 0)
            {
                liveVoteDetailDto.vote_status += ",以现场为准的表决票";
                liveVoteDetailDto.is_valid = true;
            }
            if (liveVoteDetailEntity.vote_status == 1)
            {
                liveVoteDetailDto.vote_status = "以网络为准的无效票";
                liveVoteDetailDto.is_valid = false;
            }
            if (liveVoteDetailEntity.vote_status == 2)
            {
                liveVoteDetailDto.vote_status = "选择为无效票";
                liveVoteDetailDto.is_valid = false;
            }
        }
    }
}
