/*
 * Turns the stored motions of a shareholder meeting into the rows shown on the meeting information
 * screen, and saves the minority-shareholder separate-count choices made there. loadMotionInfo
 * reads every motion of a meeting once and emits each top-level motion followed by its descendants
 * through the recursive makeChildrenMotionInfo. It uses hasNeedVoteChildrenMotion to decide
 * whether avoidance voters can be edited for that branch. The avoid-voter methods fill, refresh or
 * delete avoidance voters per motion, and saveMinHolderIndependentCntToMotionInfo writes back only
 * rows whose checkbox was shown, so the visibility set while loading decides what gets saved.
 */
using log4net;
using System.Collections.ObjectModel;
using System.Windows;
using SolnoLor.Business.Common;
using SolnoLor.Business.DAO.MTGInfo;
using SolnoLor.Business.DTO.MTGInfo;
using SolnoLor.Business.Entity.MTGInfo;

namespace SolnoLor.Business.Services.MTGInfo
{
    /// <summary>
    /// 股东大会基础信息模块议案相关处理
    /// </summary>
    public class MTGInfoMotionInfoService
    {
        /// <summary>
        /// log4Netの記録
        /// </summary>
        public readonly ILog m_Logger = LogManager.GetLogger(typeof(BusinessModule));

        /// <summary>
        /// 会議情報議案情報リスト取出し
        /// </summary>
        /// <param name="meetingId">会议ID</param>
        /// <param name="motionInfoDTOList">议案信息DTO列表</param>
        public void loadMotionInfo(string meetingId, ref ObservableCollection<MTGInfoMotionInfoDTO> motionInfoDTOList)
        {
            this.m_Logger.Info("取得议案信息列表处理 开始");
            // One DAO instance per call serves the main list and, for mutex motions, the mutex
            // lookups.
            MTGInfoMotionInfoDAO motionInfoDAO = new MTGInfoMotionInfoDAO();
            // 取得议案信息表中的议案信息
            ObservableCollection<MTGInfoMotionInfoEntity> motionInfoList = motionInfoDAO.GetMotionInfoList(meetingId);

            // A null or empty list leaves motionInfoDTOList as it was; rows are appended and never
            // cleared, so callers pass an empty collection to avoid duplicates.
            if (motionInfoList != null && motionInfoList.Count > 0)
            {
                // 取得主议案ID为空的主议案信息
                foreach (MTGInfoMotionInfoEntity motionInfo in motionInfoList)
                {
                    // 判断主议案ID是否为空
                    if (string.IsNullOrEmpty(motionInfo.father_motion_id))
                    {
                        // Only top-level motions are converted here; child rows are skipped in
                        // this loop and picked up through makeChildrenMotionInfo.
                        MTGInfoMotionInfoDTO motionInfoDTO = new MTGInfoMotionInfoDTO();
                        motionInfoDTO.motion_id = motionInfo.motion_id;
                        motionInfoDTO.motion_no = motionInfo.motion_no;
                        motionInfoDTO.motion_name = motionInfo.motion_name;
                        motionInfoDTO.need_vote = motionInfo.need_vote;
                        motionInfoDTO.need_vote_name = motionInfo.need_vote_name;
                        motionInfoDTO.motion_type_name = motionInfo.motion_type_name;
                        // decimal.ToInt32 drops any fractional part and throws OverflowException
                        // outside the int range.
                        motionInfoDTO.motion_type = decimal.ToInt32(motionInfo.motion_type);

                        // 判断是否说明回避表决人

                        if (motionInfo.has_avoid_voters.Equals("1"))
                        {
                            // Only the string "1" counts as having avoidance voters, and a null
                            // has_avoid_voters would throw on Equals.
                            motionInfoDTO.has_avoid_voters = true;
                        }
                        else
                        {
                            motionInfoDTO.has_avoid_voters = false;
                        }

                        // 判断孩子议案是否有需要进行表决的情况
                        if (this.hasNeedVoteChildrenMotion(motionInfoList, motionInfoDTO))
                        {
                            // The avoidance voter control is enabled and shown when this motion or
                            // any descendant needs a vote; otherwise it is hidden but still keeps
                            // its layout space.
                            motionInfoDTO.avoid_voters_enabled = true;
                            motionInfoDTO.avoid_voters_visibility = Visibility.Visible;
                        }
                        else
                        {
                            motionInfoDTO.avoid_voters_enabled = false;
                            motionInfoDTO.avoid_voters_visibility = Visibility.Hidden;
                        }

                        // These defaults are reset here so the mutex branch and the cumulative
                        // branch below can overwrite them.
                        motionInfoDTO.remark = "";
                        motionInfoDTO.mutex_motion_visibility = Visibility.Collapsed;

                        // 判断是否互斥议案
                        if (motionInfo.mutex_motion == 1)
                        {
                            // This mutex remark is replaced below when the motion is also
                            // cumulative.
                            motionInfoDTO.remark = "互斥议案";
                            motionInfoDTO.mutex_motion_visibility = Visibility.Visible;

                            // 取得该议案对应的互斥议案列表
                            ObservableCollection<MTGInfoMotionInfoEntity> mutexMotionInfoList = motionInfoDAO.GetMutexMotionInfoList(meetingId, motionInfo.motion_id);
                            // Mutex partners are fetched by a separate query for each mutex motion
                            // and carry only name and number, which is enough for display.
                            if (mutexMotionInfoList != null && mutexMotionInfoList.Count > 0)
                            {
                                foreach (MTGInfoMotionInfoEntity mutexMotionInfo in mutexMotionInfoList)
                                {
                                    MTGInfoMotionInfoDTO mutexMotionInfoDTO = new MTGInfoMotionInfoDTO();
                                    mutexMotionInfoDTO.motion_name = mutexMotionInfo.motion_name;
                                    mutexMotionInfoDTO.motion_no = mutexMotionInfo.motion_no;

                                    // 添加互斥议案信息DTO到互斥议案信息列表
                                    motionInfoDTO.MutexMotionInfoList.Add(mutexMotionInfoDTO);
                                }
                            }
                        }

                        // Only 1 maps to checked; any other stored value, such as 0 or 2, reads as
                        // unchecked.
                        if (motionInfo.min_holder_independent_cnt == 1)
                        {
                            motionInfoDTO.min_holder_independent_cnt = true;
                        }
                        else
                        {
                            motionInfoDTO.min_holder_independent_cnt = false;
                        }

                        // The separate-count checkbox is shown only for motions with need_vote 1,
                        // and this visibility also decides whether
                        // saveMinHolderIndependentCntToMotionInfo writes the row back.
                        if (motionInfo.need_vote == 1)
                        {
                            motionInfoDTO.min_holder_independent_cnt_visibility = Visibility.Visible;
                        }
                        else
                        {
                            motionInfoDTO.min_holder_independent_cnt_visibility = Visibility.Collapsed;
                        }

                        // Cumulative motions override the values above: the need-vote label is
                        // cleared, and the remark becomes the number of people to elect, replacing
                        // any mutex remark. The checkbox is shown even when need_vote is not 1;
                        // for example, select_person_num 3 gives the remark 应选3人.
                        if (decimal.ToInt32(motionInfo.motion_type) == (int)Constant.MotionType.Cumulative)
                        {
                            motionInfoDTO.need_vote_name = "";
                            motionInfoDTO.remark = string.Format("应选{0}人", motionInfo.select_person_num.ToString());
                            motionInfoDTO.min_holder_independent_cnt_visibility = Visibility.Visible;
                        }

                        // Top-level motions sit at level 0, and makeChildrenMotionInfo numbers
                        // their children from this value.
                        motionInfoDTO.level = 0;

                        // 添加DTO中的基础议案信息
                        motionInfoDTOList.Add(motionInfoDTO);

                        // 创建议案信息DTO列表
                        this.makeChildrenMotionInfo(motionInfoList, motionInfoDTO, ref motionInfoDTOList);
                    }
                }
            }
            this.m_Logger.Info("取得议案信息列表处理 结束");
        }

        /// <summary>
        /// 创建DTO层议案信息列表
        /// </summary>
        /// <param name="motionInfoEntityList">议案信息Entity列表</param>
        /// <param name="fatherMotionInfoDTO">主议案信息DTO</param>
        /// <param name="motionInfoDTOList">议案信息DTO列表</param>
        private void makeChildrenMotionInfo(
            ObservableCollection<MTGInfoMotionInfoEntity> motionInfoEntityList,
            MTGInfoMotionInfoDTO fatherMotionInfoDTO,
            ref ObservableCollection<MTGInfoMotionInfoDTO> motionInfoDTOList)
        {
            // Scans the whole entity list for rows whose father_motion_id equals this DTO's
            // motion_id. Each match is appended at parent level plus one and recursed into before
            // the next sibling, so the output is depth-first: with A on top, A1 and A2 under A and
            // A1a under A1, the rows come out A, A1, A1a, A2. Siblings keep the DAO's order.
            this.m_Logger.Info("作成孩子议案信息处理 开始");
            // 根据孩子议案信息Entity列表中的主议案ID、主议案DTO中的议案ID来判断是否属于孩子议案
            foreach (MTGInfoMotionInfoEntity motionInfoEntity in motionInfoEntityList)
            {
                if (!string.IsNullOrEmpty(motionInfoEntity.father_motion_id))
                {
                    MTGInfoMotionInfoDTO childrenMotionInfoDTO = new MTGInfoMotionInfoDTO();
                    // Top-level entities never reach this test because rows without a father ID
                    // are skipped above; fatherMotionInfoDTO.motion_id must be non-null for
                    // Equals.
                    if (fatherMotionInfoDTO.motion_id.Equals(motionInfoEntity.father_motion_id))
                    {
                        childrenMotionInfoDTO.motion_id = motionInfoEntity.motion_id;
                        childrenMotionInfoDTO.motion_no = motionInfoEntity.motion_no;
                        childrenMotionInfoDTO.motion_name = motionInfoEntity.motion_name;
                        childrenMotionInfoDTO.need_vote = motionInfoEntity.need_vote;
                        childrenMotionInfoDTO.need_vote_name = motionInfoEntity.need_vote_name;
                        // Children show no type name, but the type still goes into motion_type for
                        // the cumulative check below.
                        childrenMotionInfoDTO.motion_type_name = "";
                        childrenMotionInfoDTO.motion_type = decimal.ToInt32(motionInfoEntity.motion_type);

                        if (motionInfoEntity.has_avoid_voters.Equals("1"))
                        {
                            childrenMotionInfoDTO.has_avoid_voters = true;
                        }
                        else
                        {
                            childrenMotionInfoDTO.has_avoid_voters = false;
                        }
                        childrenMotionInfoDTO.remark = "";
                        // Children never get mutex details or partner lists, whatever their
                        // mutex_motion value.
                        childrenMotionInfoDTO.mutex_motion_visibility = Visibility.Collapsed;
                        childrenMotionInfoDTO.level = fatherMotionInfoDTO.level + 1;

                        if (motionInfoEntity.min_holder_independent_cnt == 1)
                        {
                            childrenMotionInfoDTO.min_holder_independent_cnt = true;
                        }
                        else
                        {
                            childrenMotionInfoDTO.min_holder_independent_cnt = false;
                        }

                        if (motionInfoEntity.need_vote == 1)
                        {
                            childrenMotionInfoDTO.min_holder_independent_cnt_visibility = Visibility.Visible;
                        }
                        else
                        {
                            childrenMotionInfoDTO.min_holder_independent_cnt_visibility = Visibility.Collapsed;
                        }

                        // Unlike top-level cumulative motions, cumulative children hide the
                        // checkbox, so their separate-count setting is never saved.
                        if (decimal.ToInt32(childrenMotionInfoDTO.motion_type) == (int)Constant.MotionType.Cumulative)
                        {
                            childrenMotionInfoDTO.min_holder_independent_cnt_visibility = Visibility.Collapsed;
                        }

                        // 添加孩子议案信息DTO到议案信息DTO列表
                        motionInfoDTOList.Add(childrenMotionInfoDTO);

                        // 进行孩子议案信息的再次循环
                        this.makeChildrenMotionInfo(motionInfoEntityList, childrenMotionInfoDTO, ref motionInfoDTOList);
                    }
                }
            }
            this.m_Logger.Info("作成孩子议案信息处理 结束");
        }

        /// <summary>
        /// 取得回避表决人列表
        /// </summary>
        /// <param name="meetingId">会议ID</param>
        /// <param name="avoidVotersDTOList">回避表决人DTO列表</param>
        public void loadAvoidVoters(string meetingId, ref ObservableCollection<MTGInfoMotionInfoDTO> avoidVotersDTOList)
        {
            // Appends one row per avoidance-voter record of the meeting without clearing the
            // target collection.
            this.m_Logger.Info("取得回避表决人列表处理 开始");
            MTGInfoMotionInfoDAO motionInfoDAO = new MTGInfoMotionInfoDAO();
            // 取得回避表决人列表
            ObservableCollection<MTGInfoMotionInfoEntity> avoidVotersList = motionInfoDAO.GetAvoidVoterList(meetingId);

            if (avoidVotersList != null && avoidVotersList.Count > 0)
            {
                foreach (MTGInfoMotionInfoEntity avoidVoters in avoidVotersList)
                {
                    // Only ID, name, number and voters are filled; the other DTO fields keep their
                    // defaults.
                    MTGInfoMotionInfoDTO avoidVotersDTO = new MTGInfoMotionInfoDTO();
                    avoidVotersDTO.motion_id = avoidVoters.motion_id;
                    avoidVotersDTO.motion_name = avoidVoters.motion_name;
                    avoidVotersDTO.motion_no = avoidVoters.motion_no;

                    // Null or empty names are copied as they are; otherwise each ASCII comma
                    // becomes a full-width semicolon for display, so "X,Y" shows as "X；Y".
                    if (string.IsNullOrEmpty(avoidVoters.avoid_personnel))
                    {
                        avoidVotersDTO.avoid_personnel = avoidVoters.avoid_personnel;
                    }
                    else
                    {
                        avoidVotersDTO.avoid_personnel = avoidVoters.avoid_personnel.Replace(",", "；");
                    }

                    avoidVotersDTOList.Add(avoidVotersDTO);
                }
            }
            this.m_Logger.Info("取得回避表决人列表处理 结束");
        }

        /// <summary>
        /// 根据议案ID取得回避表决人列表
        /// </summary>
        /// <param name="meetingId">会议ID</param>
        /// <param name="motionId">议案ID</param>
        /// <param name="avoidVotersDTOList">回避表决人DTO列表</param>
        public void loadAvoidVotersByMotionId(string meetingId, string motionId, ref ObservableCollection<MTGInfoMotionInfoDTO> avoidVotersDTOList)
        {
            // Refreshes the avoid_personnel text of rows already in avoidVotersDTOList for one
            // motion. It never adds or removes rows, so a motion absent from the list stays
            // absent.
            this.m_Logger.Info("取得议案id对应的回避表决人列表处理 开始");
            MTGInfoMotionInfoDAO motionInfoDAO = new MTGInfoMotionInfoDAO();
            // 取得回避表决人列表
            ObservableCollection<MTGInfoMotionInfoEntity> avoidVotersList = motionInfoDAO.GetMotionAvoidVoterList(meetingId, motionId);

            // 该议案存在回避表决人的情况
            if (avoidVotersList != null && avoidVotersList.Count > 0)
            {
                foreach (MTGInfoMotionInfoEntity avoidVoters in avoidVotersList)
                {
                    // For each returned record, the first list row with this motion_id is
                    // overwritten and the inner loop stops; with several records, the last
                    // record's text ends up in that row.
                    foreach (MTGInfoMotionInfoDTO avoidVotersDTO in avoidVotersDTOList)
                    {
                        // 判断是否为该议案的回避表决人信息
                        if (avoidVotersDTO.motion_id.Equals(motionId))
                        {
                            if (string.IsNullOrEmpty(avoidVoters.avoid_personnel))
                            {
                                avoidVotersDTO.avoid_personnel = avoidVoters.avoid_personnel;
                                break;
                            }

                            avoidVotersDTO.avoid_personnel = avoidVoters.avoid_personnel.Replace(",", "；");
                            break;
                        }
                    }
                }
            }
            else  // 该议案不存在回避表决人信息的情况
            {
                // With no records, the first matching row is blanked to an empty string, so a
                // motion whose voters were removed stops showing the old names.
                foreach (MTGInfoMotionInfoDTO avoidVotersDTO in avoidVotersDTOList)
                {
                    // 判断是否为该议案的回避表决人信息
                    if (avoidVotersDTO.motion_id.Equals(motionId))
                    {
                        avoidVotersDTO.avoid_personnel = "";
                        break;
                    }
                }
            }
            this.m_Logger.Info("取得议案id对应的回避表决人列表处理 结束");
        }

        /// <summary>
        /// 删除议案ID对应的回避表决人信息
        /// </summary>
        /// <param name="meetingId">会议ID</param>
        /// <param name="motionId">议案ID</param>
        public void deleteAvoidVoters(string meetingId, string motionId)
        {
            this.m_Logger.Info("删除议案id对应的回避表决人处理 开始");
            // 回避表决人相关的变量
            string avoidVotersMotionId = string.Empty;

            MTGInfoMotionInfoDAO motionInfoDAO = new MTGInfoMotionInfoDAO();
            // The DAO returns the motion together with its child motions, and avoidance voters are
            // deleted for each of them.
            ObservableCollection<MTGInfoMotionInfoEntity> motionAndChildrenMotionList = motionInfoDAO.GetMotionAndChildMotionAvoidVoteInfoList(meetingId, motionId);
            if (motionAndChildrenMotionList != null && motionAndChildrenMotionList.Count > 0)
            {
                // The skip only compares with the previous row, so repeated IDs are collapsed only
                // when rows of the same motion are adjacent; for example, A, A, B deletes A, then
                // B.
                foreach (MTGInfoMotionInfoEntity motion in motionAndChildrenMotionList)
                {
                    // 删除该议案ID对应的回避表决人
                    if (!avoidVotersMotionId.Equals(motion.motion_id))
                    {
                        // 调用删除回避表决人信息方法
                        motionInfoDAO.DeleteAvoidVoters(motion.meeting_id, motion.motion_id);
                        // Remembers the last deleted motion so the next row with the same ID is
                        // skipped.
                        avoidVotersMotionId = motion.motion_id;
                    }
                }
            }
            this.m_Logger.Info("删除议案id对应的回避表决人处理 结束");
        }

        /// <summary>
        /// 判断该议案是否存在回避表决人
        /// </summary>
        /// <param name="meetingId">会议ID</param>
        /// <param name="motionId">议案ID</param>
        /// <returns>判断结果:true：存在 false：不存在</returns>
        public bool motionHasAvoidVoter(string meetingId, string motionId)
        {
            this.m_Logger.Info("判断议案是否存在回避表决人的处理 开始");
            bool result = false;

            MTGInfoMotionInfoDAO motionInfoDAO = new MTGInfoMotionInfoDAO();

            // 取得该议案的回避表决总人数
            long avoidVotersCount = motionInfoDAO.GetMotionAvoidVoterCount(meetingId, motionId);
            // Any positive count means the motion has avoidance voters; 0 or a negative count
            // gives false.
            if (avoidVotersCount > 0)
            {
                result = true;
            }
            
            this.m_Logger.Info("判断议案是否存在回避表决人的处理 结束");
            return result;
        }

        /// <summary>
        /// 判断孩子议案是否有需要进行表决的情况
        /// </summary>
        /// <param name="motionInfoEntityList">议案信息Entity列表</param>
        /// <param name="fatherMotionInfoDTO">主议案信息DTO</param>
        /// <returns>判断结果:true：有需要表决的情况 false：没有需要表决的情况</returns>
        private bool hasNeedVoteChildrenMotion(ObservableCollection<MTGInfoMotionInfoEntity> motionInfoEntityList, MTGInfoMotionInfoDTO fatherMotionInfoDTO)
        {
            // Returns true when the given motion has need_vote 1 or any descendant does.
            this.m_Logger.Info("判断是否有孩子议案需要表决的处理 开始");
            bool needVoteFlg = false;

            // 判断父议案是否需要进行表决
            if (fatherMotionInfoDTO.need_vote == 1)
            {
                // A parent that needs a vote is enough on its own; the loop still runs, but the
                // result can only stay true from here.
                needVoteFlg = true;
            }

            foreach (MTGInfoMotionInfoEntity motionInfoEntity in motionInfoEntityList)
            {
                // 判断是否为孩子议案
                if (!string.IsNullOrEmpty(motionInfoEntity.father_motion_id))
                {
                    MTGInfoMotionInfoDTO childrenMotionInfoDTO = new MTGInfoMotionInfoDTO();
                    if (fatherMotionInfoDTO.motion_id.Equals(motionInfoEntity.father_motion_id))
                    {
                        // Only motion_id and need_vote are copied because the recursive call reads
                        // nothing else.
                        childrenMotionInfoDTO.motion_id = motionInfoEntity.motion_id;
                        childrenMotionInfoDTO.need_vote = motionInfoEntity.need_vote;

                        // 判断是否有需要表决的情况
                        if (decimal.ToInt32(motionInfoEntity.need_vote) == 1)
                        {
                            // A direct child with need_vote 1 settles the answer and stops the
                            // scan. Otherwise the child's own subtree is checked recursively and
                            // OR-ed in, so parent 0, child 0, grandchild 1 still gives true.
                            needVoteFlg = true;
                            break;
                        }

                        // 判断是否有需要表决的情况
                        needVoteFlg = this.hasNeedVoteChildrenMotion(motionInfoEntityList, childrenMotionInfoDTO) || needVoteFlg;
                    }
                }
            }
            this.m_Logger.Info("判断是否有孩子议案需要表决的处理 结束");
            return needVoteFlg;
        }

        /// <summary>
        /// 将勾选的议案的中小股东单独计票状态更新到议案信息表中
        /// </summary>
        /// <param name="motionInfoDTOList">议案信息DTO列表</param>
        public void saveMinHolderIndependentCntToMotionInfo(ObservableCollection<MTGInfoMotionInfoDTO> motionInfoDTOList)
        {
            this.m_Logger.Info("议案信息表中的中小股东单独计票状态的更新处理 开始");
            // Builds one update row per shown checkbox, holding only motion_id and the value 1 or
            // 0; rows with a hidden or collapsed checkbox are not written at all.
            ObservableCollection<MTGInfoMotionInfoEntity> motionInfoEntityList = new ObservableCollection<MTGInfoMotionInfoEntity>();
            MTGInfoMotionInfoDAO motionInfoDAO = new MTGInfoMotionInfoDAO();

            // 创建中小股东单独计票更新数据
            foreach (MTGInfoMotionInfoDTO motionInfoDTO in motionInfoDTOList)
            {
                // 判断议案是否禁用对中小股东单独计票操作
                if (motionInfoDTO.min_holder_independent_cnt_visibility.Equals(Visibility.Visible))
                {
                    MTGInfoMotionInfoEntity motionInfoEntity = new MTGInfoMotionInfoEntity();
                    motionInfoEntity.motion_id = motionInfoDTO.motion_id;

                    // 判断议案是否勾选了中小股东单独计票
                    if (motionInfoDTO.min_holder_independent_cnt)
                    {
                        // Checked maps to 1 and unchecked to 0, matching how loadMotionInfo reads
                        // the column back.
                        motionInfoEntity.min_holder_independent_cnt = decimal.One;
                    }
                    else
                    {
                        motionInfoEntity.min_holder_independent_cnt = decimal.Zero;
                    }

                    // 添加议案Entity进议案列表
                    motionInfoEntityList.Add(motionInfoEntity);
                }
            }

            // 判断要更新的列表中是否有数据
            if(motionInfoEntityList.Count > 0)
            {
                //开始事务处理
                VOCore.Services.DBService.beginTrans();
                // All updates share one transaction, so either every row is saved or, on an
                // exception, none are.
                this.m_Logger.Info("更新议案信息表_开始事务处理");

                try
                {
                    // 执行更新中小股东单独计票为设置值
                    motionInfoDAO.UpdateMinHolderIndependentCntToMotionInfo(motionInfoEntityList);
                    this.m_Logger.Info("议案信息表更新完成");

                    // 提交事务处理
                    VOCore.Services.DBService.commitTrans();
                }
                catch (System.Exception e)
                {
                    // 回滚事务处理
                    VOCore.Services.DBService.rollbackTrans();

                    // 异常追加记录
                    this.m_Logger.Error("错误详情：" + e);
                    // The transaction is rolled back before rethrowing; the new exception keeps
                    // only the message, while the full original exception with its stack trace
                    // goes to the log.
                    throw new System.Exception(e.Message);
                }
            }
            // Reached without any database call when no row had a shown checkbox.
            this.m_Logger.Info("议案信息表中的中小股东单独计票状态的更新处理 结束");
        }
    }
}
