/*
 * Builds the archive of the current meeting and uploads it to the enterprise server in three HTTP
 * posts. doUploadData drives the run: getUploadData first reads meeting totals through
 * HolderAttendMeetingInfo, which fills an MTGProgressUploadEntity by ref; getMotionData then
 * reuses that entity for per-motion holder counts, and the DAO supplies the attendance DTO. Each
 * upload method serializes its DTO with Json.NET, posts it with Context.accessToken through a
 * matching Compile method, parses the JSON reply and returns 0 or -3. The upload methods share the
 * HTTPresponse property and write error text into the caller's message, so the text doUploadData
 * returns comes from the last failing step that wrote one.
 */
using System;
using System.Collections.Generic;
using System.Text;
using SolnoLor.Business.Common;
using SolnoLor.Business.DTO.MTGProgress;
using Newtonsoft.Json.Linq;
using VOCore.Services;
using SolnoLor.Business.Entity.MTGProgress;
using SolnoLor.Business.DAO.MTGProgress;
using System.Windows;
using SolnoLor.Business.Common.ComWaitting;
using System.Windows.Threading;
using SolnoLor.Business.Common.Services;

namespace SolnoLor.Business.Services.MTGProgress
{
    /// <summary>
    /// Keeps state per instance across a run: the last reply text, the last error message and the
    /// last meeting DTO; an instance reused for a second run starts from the values the previous
    /// run left.
    /// </summary>
    public class MTGProgressUploadService
    {
        /// <summary>
        /// The logger is keyed on BusinessModule, so these entries appear under that logger name
        /// rather than under this class.
        /// </summary>
        public readonly log4net.ILog m_Logger = log4net.LogManager.GetLogger(typeof(BusinessModule));
        /// <summary>
        /// Receives error text from every upload step by ref; doUploadData reads it only when at
        /// least one step has failed.
        /// </summary>
        public string _errMsg = "";
        /// <summary>
        /// Set by HolderAttendMeetingInfo on each call and also returned from it, so it refers to
        /// the most recently built meeting DTO.
        /// </summary>
        private MTGProgressUploadMeetingDTO dto;
        /// <summary>
        /// Overwritten by each upload method with its raw reply, or null when the post returned
        /// empty text; after doUploadData it holds the reply of the attendance upload.
        /// </summary>
        public string HTTPresponse { get; private set; }
        /// <summary>
        /// 执行归档操作
        /// </summary>
        /// <param name="window">父级依附窗口</param>
        /// <returns></returns>
        public string doUploadData(Window window)
        {
            // These start as empty objects, but getUploadData replaces all three through ref, so
            // their initial contents are never uploaded.
            MTGProgressUploadMeetingDTO meetingDTO = new MTGProgressUploadMeetingDTO();
            List<MTGProgressUploadBillDataDTO> billDataDTO = new List<MTGProgressUploadBillDataDTO>(); ;
            MTGProgressUploadAttendMeetingDTO attendMeetingDTO = new MTGProgressUploadAttendMeetingDTO();

            //1.组装归档数据（会议、议案及出席）
            getUploadData(ref  meetingDTO, ref billDataDTO, ref attendMeetingDTO);

            //2.上传会议出席
            int flag = uploadMeetingInfo(meetingDTO, ref _errMsg);
            //3.上传议案统计
            WaittingDlgHelper.SetWaitDialogTitle(window, "归档参会股东信息...");
            // The uploads run one after another and none is skipped when an earlier one fails;
            // each keeps its own flag so the final check can require all three.
            int billDataflag = uploadBillData(billDataDTO, ref _errMsg);
            //4.上传董监高等及律师出席情况
            WaittingDlgHelper.SetWaitDialogTitle(window, "归档议案数据统计信息...");
            // This step writes into the same _errMsg as the bill step, so its failure text
            // replaces any message the earlier steps left.
            int attendflag = uploadAttendMeetingInfo(attendMeetingDTO, ref _errMsg);

            // This title is set after all three posts have returned.
            WaittingDlgHelper.SetWaitDialogTitle(window, "归档董监高及律师出席信息...");


            // Success means every step returned 0. With flags 0, -3, 0 the method returns _errMsg,
            // which then holds the bill step's server message or its network failure text.
            if (flag == 0 && billDataflag == 0 && attendflag == 0)
            {
                // An empty string, not null, tells the caller that every part of the archive was
                // accepted.
                return "";
            }
            else
            {
                return _errMsg;
            }
        }
        
        /// <summary>
        /// 1.组装归档数据（会议、议案及出席）
        /// </summary>
        /// <param name="meetingDTO"></param>
        /// <param name="billDataDTO"></param>
        /// <param name="attendMeetingDTO"></param>
        /// <returns></returns>
        public int getUploadData(ref MTGProgressUploadMeetingDTO meetingDTO, ref List<MTGProgressUploadBillDataDTO> billDataDTO, ref MTGProgressUploadAttendMeetingDTO attendMeetingDTO)
        {
            // Never changed, so the method always returns 0.
            int flag = 0;
            // Passed by ref so HolderAttendMeetingInfo can replace it with the entity read from
            // the database; getMotionData must run after that call because it reads holder totals
            // from this same replaced entity.
            MTGProgressUploadEntity entity = new MTGProgressUploadEntity();
            MTGProgessUploadDAO dao = new MTGProgessUploadDAO();
            //归档会议数据
            meetingDTO = HolderAttendMeetingInfo(ref entity);
            m_Logger.Info("归档_组装会议数据_完成");
            //归档议案数据
            billDataDTO = getMotionData(ref entity);
            m_Logger.Info("归档_组装议案数据_完成");
            //归档董监高数据
            attendMeetingDTO = dao.GetUploadAttendMeetingDataFromDB();
            m_Logger.Info("归档_组装董监高律数据_完成");
            return flag;
        }

        #region 组装数据

        /// <summary>
        /// 1.组装会议父数据
        /// </summary>
        public MTGProgressUploadMeetingDTO HolderAttendMeetingInfo(ref MTGProgressUploadEntity MTGUploadEntity)
        {
            // The read is keyed on the global Context.currentMeetingID, so the archive covers
            // whichever meeting is current when this runs.
            string meetingId = Context.currentMeetingID;
            MTGProgessUploadDAO dao = new MTGProgessUploadDAO();
            // Replaces the caller's entity through ref; getMotionData depends on this replaced
            // instance, not on the one the caller created.
            MTGUploadEntity = dao.GetUploadMeetingDataDB(meetingId);

            dto = new MTGProgressUploadMeetingDTO();
            // When the DAO returns null no field is assigned here and the caller's entity becomes
            // null as well, which getMotionData cannot work with.
            if (MTGUploadEntity != null)
            {

                dto.meetingId = meetingId;
                dto.aHolderNum = MTGUploadEntity.aHolderNum.ToString();
                dto.bHolderNum = MTGUploadEntity.bHolderNum.ToString();
                dto.minHolderNum = MTGUploadEntity.minHolderNum.ToString();

                dto.aLiveAttendance = MTGUploadEntity.aLiveAttendance.ToString();
                dto.aNetAttendance = MTGUploadEntity.aNetAttendance.ToString();
                dto.bLiveAttendance = MTGUploadEntity.bLiveAttendance.ToString();
                dto.bNetAttendance = MTGUploadEntity.bNetAttendance.ToString();
                dto.minLiveAttendance = MTGUploadEntity.minLiveAttendance.ToString();
                dto.minNetAttendance = MTGUploadEntity.minNetAttendance.ToString();

                dto.aLiveHolderNum = MTGUploadEntity.aLiveHolderNum.ToString();
                dto.aNetHolderNum = MTGUploadEntity.aNetHolderNum.ToString();
                dto.bLiveHolderNum = MTGUploadEntity.bLiveHolderNum.ToString();
                dto.bNetHolderNum = MTGUploadEntity.bNetHolderNum.ToString();
                dto.minLiveHolderNum = MTGUploadEntity.minLiveHolderNum.ToString();
                dto.minNetHolderNum = MTGUploadEntity.minNetHolderNum.ToString();

                // Rates are turned into percentages rounded to four places: a rate of 0.123456
                // becomes 12.3456 and is written as "12.3456", and the "#0.0000" format keeps the
                // leading zero, so 0.005 becomes "0.5000". Math.Round rounds midpoints to even by
                // default.
                dto.aLiveHolderRates = Math.Round(MTGUploadEntity.aLiveHolderRates * 100, 4).ToString("#0.0000");
                dto.aNetHolderRates = Math.Round(MTGUploadEntity.aNetHolderRates * 100, 4).ToString("#0.0000");
                dto.bLiveHolderRates = Math.Round(MTGUploadEntity.bLiveHolderRates * 100, 4).ToString("#0.0000");
                dto.bNetHolderRates = Math.Round(MTGUploadEntity.bNetHolderRates * 100, 4).ToString("#0.0000");
                dto.minLiveHolderRates = Math.Round(MTGUploadEntity.minLiveHolderRates * 100, 4).ToString("#0.0000");
                dto.minNetHolderRates = Math.Round(MTGUploadEntity.minNetHolderRates * 100, 4).ToString("#0.0000");

            }

            // Passed to Utility.setEntityNullProperty whether or not the entity was found, after
            // every assignment above has run.
            Utility.setEntityNullProperty<MTGProgressUploadMeetingDTO>(ref dto);
            return dto;
        }

        /// <summary>
        /// 2.组装议案数据
        /// </summary>
        /// <param name="MTGUploadEntity"></param>
        /// <returns></returns>
        public List<MTGProgressUploadBillDataDTO> getMotionData(ref MTGProgressUploadEntity MTGUploadEntity)
        {
            // One DTO is produced for each node from getJuniors whose need_vote equals 1, so an
            // empty node list gives an empty result. Holder totals come from the entity filled by
            // HolderAttendMeetingInfo, and member accesses on it throw NullReferenceException when
            // that entity is null.
            List<MTGProgressUploadBillDataDTO> MTGUploadListmotionDTO = new List<MTGProgressUploadBillDataDTO>();
            List<MotionTreeNode> list = Context.rootNodeMotion.getJuniors();

            MTGProgessUploadDAO dao = new MTGProgessUploadDAO();
            foreach (MotionTreeNode node in list)
            {
                // Motions whose need_vote is anything other than 1 are skipped entirely and add no
                // DTO to the list.
                if (decimal.One == node.info.need_vote)
                {
                    MTGProgressUploadBillDataDTO motionDataDTO = new MTGProgressUploadBillDataDTO();
                    motionDataDTO.billId = node.info.motion_id;

                    // The second argument 0 or 1 selects the figures that later fill the a or b
                    // fields; the min figures come from separate DAO methods that take only the
                    // motion id.
                    MTGProgressUploadAvoidDataEntity aAvoidNumEntity = dao.A_BMotionAvoidDateDB(node.info.motion_id, 0);
                    MTGProgressUploadAvoidDataEntity bAvoidNumEntity = dao.A_BMotionAvoidDateDB(node.info.motion_id, 1);
                    MTGProgressUploadAvoidDataEntity minAvoidNumEntity = dao.MinMotionAvoidDateDB(node.info.motion_id);

                    // The agree, oppose and abstain entities for one class come from the same call
                    // with the same arguments; they differ only in which property (AgreeHolder,
                    // OpposeHolder or WaiverHolder) is read from them later.
                    MTGProgressUploadLiveSharesDataEntity LiveAgreeAEntity = dao.A_BGetMotionLiveHolder(node.info.motion_id, 0);
                    MTGProgressUploadLiveSharesDataEntity LiveOpposeAEntity = dao.A_BGetMotionLiveHolder(node.info.motion_id, 0);
                    MTGProgressUploadLiveSharesDataEntity LiveWaiverAEntity = dao.A_BGetMotionLiveHolder(node.info.motion_id, 0);

                    MTGProgressUploadLiveSharesDataEntity LiveAgreeBEntity = dao.A_BGetMotionLiveHolder(node.info.motion_id, 1);
                    MTGProgressUploadLiveSharesDataEntity LiveOpposeBEntity = dao.A_BGetMotionLiveHolder(node.info.motion_id, 1);
                    MTGProgressUploadLiveSharesDataEntity LiveWaiverBEntity = dao.A_BGetMotionLiveHolder(node.info.motion_id, 1);

                    MTGProgressUploadLiveSharesDataEntity LiveAgreeMinEntity = dao.MinGetMotionLiveHolder(node.info.motion_id);
                    MTGProgressUploadLiveSharesDataEntity LiveOpposeMinEntity = dao.MinGetMotionLiveHolder(node.info.motion_id);
                    MTGProgressUploadLiveSharesDataEntity LiveWaiverMinEntity = dao.MinGetMotionLiveHolder(node.info.motion_id);

                    // The cumulative totals are used only in the motion_type 2 branches, while the
                    // net entity feeds every motion type.
                    MTGProgressUploadLiveSharesDataEntity cumulativeTotalLiveA = dao.A_BCumulativeTotalLiveHolder(node.info.motion_id, 0);
                    MTGProgressUploadLiveSharesDataEntity cumulativeTotalLiveB = dao.A_BCumulativeTotalLiveHolder(node.info.motion_id, 1);
                    MTGProgressUploadLiveSharesDataEntity cumulativeTotalLiveMin = dao.MinCumulativeTotalLiveHolder(node.info.motion_id);

                    // All net counts for the a, b and min groups and the all_net_* totals used for
                    // the overall figures come from this one entity.
                    MTGProgressUploadBillDataEntity netEntity = dao.GetUploadMotionNetHolder(node.info.motion_id);



                    // Null is tolerated only in these copy steps; the may-vote and avoid-rate
                    // steps below read avoidHolderNum directly, so they need a non-null entity.
                    if (aAvoidNumEntity != null)
                    {
                        motionDataDTO.aAvoidHolderNum = 
                            aAvoidNumEntity.avoidHolderNum.ToString();
                        motionDataDTO.aAvoidPersonNum = 
                            aAvoidNumEntity.avoidPersonNum.ToString();
                    }
                    if (bAvoidNumEntity != null)
                    {
                        motionDataDTO.bAvoidHolderNum = 
                            bAvoidNumEntity.avoidHolderNum.ToString();
                        motionDataDTO.bAvoidPersonNum =
                            bAvoidNumEntity.avoidPersonNum.ToString();
                    }
                    if (minAvoidNumEntity != null)
                    {
                        minAvoidNumEntity.avoidHolderNum.ToString();
                    }

                    // motion_type 0 and 1 share the agree, oppose and abstain path, type 2 takes
                    // the cumulative branch, and any other type leaves the live vote fields
                    // unassigned here.
                    if (decimal.Zero == node.info.motion_type
                        || decimal.One == node.info.motion_type)
                    {
                        if (LiveAgreeAEntity != null)
                        {
                            motionDataDTO.aLiveAgreeHolderNum = 
                                LiveAgreeAEntity.AgreeHolder.ToString();
                        }
                        if (LiveOpposeAEntity != null)
                        {
                            motionDataDTO.aLiveOpposeHolderNum = 
                                LiveOpposeAEntity.OpposeHolder.ToString();
                        }
                        if (LiveWaiverAEntity != null)
                        {
                            motionDataDTO.aLiveAbstainHolderNum = 
                                LiveWaiverAEntity.WaiverHolder.ToString();
                        }
                        if (LiveAgreeBEntity != null)
                        {
                            motionDataDTO.bLiveAgreeHolderNum = 
                                LiveAgreeBEntity.AgreeHolder.ToString();
                        }
                        if (LiveOpposeBEntity != null)
                        {
                            motionDataDTO.bLiveOpposeHolderNum = 
                                LiveOpposeBEntity.OpposeHolder.ToString();
                        }
                        if (LiveWaiverBEntity != null)
                        {
                            motionDataDTO.bLiveAbstainHolderNum = 
                                LiveWaiverBEntity.WaiverHolder.ToString();
                        }
                        if (LiveAgreeMinEntity != null)
                        {
                            motionDataDTO.minLiveAgreeHolderNum =
                                LiveAgreeMinEntity.AgreeHolder.ToString();
                        }
                        if (LiveOpposeMinEntity != null)
                        {
                            motionDataDTO.minLiveOpposeHolderNum =
                                LiveOpposeMinEntity.OpposeHolder.ToString();
                        }
                        if (LiveWaiverMinEntity != null)
                        {
                            motionDataDTO.minLiveAbstainHolderNum =
                                LiveWaiverMinEntity.WaiverHolder.ToString();
                        }


                    }
                    else if (2 == node.info.motion_type)
                    {
                        // Under type 2 only an agree-style total exists, so each group's live
                        // cumulative holder count goes into its agree field.
                        if (cumulativeTotalLiveA != null)
                        {
                            motionDataDTO.aLiveAgreeHolderNum =
                                cumulativeTotalLiveA.LiveHolder.ToString();
                        }
                        if (cumulativeTotalLiveB != null)
                        {
                            motionDataDTO.bLiveAgreeHolderNum =
                                cumulativeTotalLiveB.LiveHolder.ToString();
                        }
                        if (cumulativeTotalLiveMin != null)
                        {
                            motionDataDTO.minLiveAgreeHolderNum =
                                cumulativeTotalLiveMin.LiveHolder.ToString();
                        }
                        //股东大会累计投票制对反对。弃权无意义，故直接设置0
                        motionDataDTO.aLiveOpposeHolderNum = "0";
                        motionDataDTO.aLiveAbstainHolderNum = "0";
                        motionDataDTO.bLiveOpposeHolderNum = "0";
                        motionDataDTO.bLiveAbstainHolderNum = "0";
                        motionDataDTO.minLiveOpposeHolderNum = "0";
                        motionDataDTO.minLiveAbstainHolderNum = "0";

                    }
                    // Net figures are copied for every motion type, so under type 2 the net oppose
                    // and abstain fields still carry the entity's values.
                    if (netEntity != null)
                    {
                        //总的投票数据
                        motionDataDTO.aNetAgreeHolderNum = netEntity.aNetAgreeHolderNum.ToString();
                        motionDataDTO.aNetOpposeHolderNum = netEntity.aNetOpposeHolderNum.ToString();
                        motionDataDTO.aNetAbstainHolderNum = netEntity.aNetAbstainHolderNum.ToString();

                        motionDataDTO.bNetAgreeHolderNum = netEntity.bNetAgreeHolderNum.ToString();
                        motionDataDTO.bNetOpposeHolderNum = netEntity.bNetOpposeHolderNum.ToString();
                        motionDataDTO.bNetAbstainHolderNum = netEntity.bNetAbstainHolderNum.ToString();

                        motionDataDTO.minNetAgreeHolderNum = netEntity.minNetAgreeHolderNum.ToString();
                        motionDataDTO.minNetOpposeHolderNum = netEntity.minNetOpposeHolderNum.ToString();
                        motionDataDTO.minNetAbstainHolderNum = netEntity.minNetAbstainHolderNum.ToString();
                    }

                    //应投票股东总数
                    if (decimal.Zero == node.info.motion_type || decimal.One == node.info.motion_type)
                    {
                        // Live may-vote is the live holder count minus avoiding holders, while net
                        // may-vote is not reduced by avoiders. Example: aLiveHolderNum 10 and
                        // avoidHolderNum 2 give "8", while aNetHolderNum 20 stays "20".
                        motionDataDTO.aLiveMayVoteHolderNum =
                            (MTGUploadEntity.aLiveHolderNum - aAvoidNumEntity.avoidHolderNum).ToString();
                        motionDataDTO.aNetMayVoteHolderNum =
                            (MTGUploadEntity.aNetHolderNum).ToString();

                        motionDataDTO.bLiveMayVoteHolderNum =
                            (MTGUploadEntity.bLiveHolderNum - bAvoidNumEntity.avoidHolderNum).ToString();
                        motionDataDTO.bNetMayVoteHolderNum =
                            (MTGUploadEntity.bNetHolderNum).ToString();

                        motionDataDTO.minLiveMayVoteHolderNum =
                            (MTGUploadEntity.minLiveHolderNum - minAvoidNumEntity.avoidHolderNum).ToString();
                        motionDataDTO.minNetMayVoteHolderNum =
                            (MTGUploadEntity.minNetHolderNum).ToString();
                    }
                    else if (2 == node.info.motion_type)
                    {
                        // For type 2 each count is multiplied by select_person_num of the parent
                        // node, so 8 live holders with select_person_num 3 give "24"; such a node
                        // must have a parentNode with info set.
                        motionDataDTO.aLiveMayVoteHolderNum =
                          ((MTGUploadEntity.aLiveHolderNum - aAvoidNumEntity.avoidHolderNum) * node.parentNode.info.select_person_num).ToString();
                        motionDataDTO.aNetMayVoteHolderNum =
                            (MTGUploadEntity.aNetHolderNum * node.parentNode.info.select_person_num).ToString();

                        motionDataDTO.bLiveMayVoteHolderNum =
                            ((MTGUploadEntity.bLiveHolderNum - bAvoidNumEntity.avoidHolderNum) * node.parentNode.info.select_person_num).ToString();
                        motionDataDTO.bNetMayVoteHolderNum =
                            (MTGUploadEntity.bNetHolderNum * node.parentNode.info.select_person_num).ToString();

                        motionDataDTO.minLiveMayVoteHolderNum =
                            ((MTGUploadEntity.minLiveHolderNum - minAvoidNumEntity.avoidHolderNum) * node.parentNode.info.select_person_num).ToString();
                        motionDataDTO.minNetMayVoteHolderNum =
                            (MTGUploadEntity.minNetHolderNum * node.parentNode.info.select_person_num).ToString();
                    }


                    //全部应投票
                    decimal mayVote =
                        MTGUploadEntity.aLiveHolderNum + MTGUploadEntity.bLiveHolderNum + MTGUploadEntity.aNetHolderNum + MTGUploadEntity.bNetHolderNum -
                            aAvoidNumEntity.avoidHolderNum - bAvoidNumEntity.avoidHolderNum;
                    // mayVote adds the a and b live and net holders and subtracts the a and b
                    // avoiders; the min figures are not part of it. Example: 10 + 5 + 20 + 3 - 2 -
                    // 1 = 35.
                    if (decimal.Zero == node.info.motion_type || decimal.One == node.info.motion_type)
                    {
                        // The totals below sum the a and b live counts with the all-net counts;
                        // abstain also adds all_net_not_vote_cnt, so net holders who cast no vote
                        // count as abstaining.
                        motionDataDTO.mayVoteHolderNum = mayVote.ToString();

                        //同意（现场或非累积，累积现场，网络的）
                        motionDataDTO.agreeHolderNum =
                            (LiveAgreeAEntity.AgreeHolder + LiveAgreeBEntity.AgreeHolder + netEntity.all_net_agree_cnt).ToString();

                        //反对
                        motionDataDTO.opposeHolderNum =
                             (LiveOpposeAEntity.OpposeHolder + LiveOpposeBEntity.OpposeHolder + netEntity.all_net_oppose_cnt).ToString();;

                        //弃权
                        motionDataDTO.abstainHolderNum = 
                            (LiveWaiverAEntity.WaiverHolder + LiveWaiverBEntity.WaiverHolder + netEntity.all_net_waiver_cnt + netEntity.all_net_not_vote_cnt).ToString();
                        // Dividing a decimal by a zero mayVote would throw DivideByZeroException,
                        // so all three rates are fixed at "0.0000" in that case.
                        if (decimal.Zero == mayVote)
                        {
                            motionDataDTO.agreeRates = "0.0000";
                            motionDataDTO.opposeRates = "0.0000";
                            motionDataDTO.abstainRates = "0.0000";
                        }
                        else
                        {
                            // Each total is parsed back from the string just written, so the rate
                            // is derived from exactly the uploaded count. Example: agree 28 with
                            // mayVote 35 gives 28 / 35 * 100 = 80, written as "80.0000".
                            motionDataDTO.agreeRates =
                                Math.Round((decimal.Parse(motionDataDTO.agreeHolderNum)) / mayVote * 100, 4).ToString("#0.0000");
                            motionDataDTO.opposeRates =
                                Math.Round((decimal.Parse(motionDataDTO.opposeHolderNum)) / mayVote * 100, 4).ToString("#0.0000");
                            motionDataDTO.abstainRates =
                                Math.Round((decimal.Parse(motionDataDTO.abstainHolderNum)) / mayVote * 100, 4).ToString("#0.0000");

                        } 
                    }
                    else if (2 == node.info.motion_type)
                    {
                        // For the reported total mayVote is multiplied by the parent's
                        // select_person_num: 35 with select_person_num 3 gives "105".
                        motionDataDTO.mayVoteHolderNum =
                            (mayVote * node.parentNode.info.select_person_num).ToString();

                        //同意（现场或非累积，累积现场，网络的）
                        motionDataDTO.agreeHolderNum =
                            (cumulativeTotalLiveA.LiveHolder + cumulativeTotalLiveB.LiveHolder + netEntity.all_net_agree_cnt).ToString();
                        // The guard tests mayVote, which is the divisor used by the agree rate
                        // below.
                        if (decimal.Zero == mayVote)
                        {
                            motionDataDTO.agreeRates = "0.0000";
                        }
                        else
                        {
                            motionDataDTO.agreeRates =
                                Math.Round((decimal.Parse(motionDataDTO.agreeHolderNum)) / mayVote * 100, 4).ToString("#0.0000");
                        }
                        // Oppose and abstain have no meaning under this type, so their totals and
                        // rates are fixed at zero.
                        motionDataDTO.opposeHolderNum = "0";
                        motionDataDTO.opposeRates = "0.0000";

                        motionDataDTO.abstainHolderNum = "0"; ;
                        motionDataDTO.abstainRates = "0.0000";
                    }


                    // Both a counts must be zero to skip the division; if only one is zero the sum
                    // is still positive. The decimal cast keeps decimal division: avoid 2 with 10
                    // live and 20 net gives 2 / 30 * 100, rounded to 6.6667.
                    if (MTGUploadEntity.aLiveHolderNum == 0 && MTGUploadEntity.aNetHolderNum == 0)
                    {
                        motionDataDTO.aAvoidRates = "0.0000";
                    }
                    else
                    {
                        motionDataDTO.aAvoidRates =
              Math.Round(((decimal)aAvoidNumEntity.avoidHolderNum / (MTGUploadEntity.aLiveHolderNum + MTGUploadEntity.aNetHolderNum) * 100), 4).ToString("#0.0000");
                    }

                    if (MTGUploadEntity.bLiveHolderNum == 0 && MTGUploadEntity.bNetHolderNum == 0)
                    {
                        motionDataDTO.bAvoidRates = "0.0000";
                    }
                    else
                    {
                        motionDataDTO.bAvoidRates =
              Math.Round(((decimal)bAvoidNumEntity.avoidHolderNum / (MTGUploadEntity.bLiveHolderNum + MTGUploadEntity.bNetHolderNum) * 100), 4).ToString("#0.0000");
                    }

                    // Live rates divide by the group's live holder count alone, not by mayVote,
                    // and go through double: 3 agreeing of 8 live gives 37.5 and "37.5000". A zero
                    // count yields "0.0000" before the type is examined, and a type outside 0, 1
                    // and 2 leaves these fields unassigned.
                    if (MTGUploadEntity.aLiveHolderNum == 0)
                    {
                        motionDataDTO.aLiveAgreeRates ="0.0000" ;
                        motionDataDTO.aLiveOpposeRates = "0.0000";
                        motionDataDTO.aLiveAbstainRates = "0.0000";
                    }
                    else if (2 == node.info.motion_type)
                    {
                        motionDataDTO.aLiveAgreeRates = Math.Round((double)cumulativeTotalLiveA.LiveHolder / MTGUploadEntity.aLiveHolderNum * 100, 4).ToString("#0.0000");
                        motionDataDTO.aLiveOpposeRates = "0.0000";
                        motionDataDTO.aLiveAbstainRates = "0.0000";
                    }
                    else if (0 == node.info.motion_type || 1 == node.info.motion_type)
                    {
                        motionDataDTO.aLiveAgreeRates = Math.Round((double)LiveAgreeAEntity.AgreeHolder / MTGUploadEntity.aLiveHolderNum * 100, 4).ToString("#0.0000");
                        motionDataDTO.aLiveOpposeRates = Math.Round((double)LiveOpposeAEntity.OpposeHolder / MTGUploadEntity.aLiveHolderNum * 100, 4).ToString("#0.0000");
                        motionDataDTO.aLiveAbstainRates = Math.Round((double)LiveWaiverAEntity.WaiverHolder / MTGUploadEntity.aLiveHolderNum * 100, 4).ToString("#0.0000");
                    }


                    // Net rates divide each net count of the group by its net holder count, with a
                    // zero count turned into "0.0000" as in the live case.
                    if (MTGUploadEntity.aNetHolderNum == 0)
                    {
                        motionDataDTO.aNetAgreeRates = "0.0000";
                        motionDataDTO.aNetOpposeRates = "0.0000";
                        motionDataDTO.aNetAbstainRates = "0.0000";
                    }
                    else
                    {
                        motionDataDTO.aNetAgreeRates = Math.Round(netEntity.aNetAgreeHolderNum / MTGUploadEntity.aNetHolderNum * 100, 4).ToString("#0.0000");
                        motionDataDTO.aNetOpposeRates = Math.Round(netEntity.aNetOpposeHolderNum / MTGUploadEntity.aNetHolderNum * 100, 4).ToString("#0.0000");
                        motionDataDTO.aNetAbstainRates = Math.Round(netEntity.aNetAbstainHolderNum / MTGUploadEntity.aNetHolderNum * 100, 4).ToString("#0.0000");
                    }

                    // Same pattern as the a group, using the b live count with the b entities and
                    // the type-2 cumulative total for b.
                    if (MTGUploadEntity.bLiveHolderNum == 0)
                    {
                        motionDataDTO.bLiveAgreeRates = "0.0000";
                        motionDataDTO.bLiveOpposeRates = "0.0000";
                        motionDataDTO.bLiveAbstainRates = "0.0000";
                    }
                    else if (2 == node.info.motion_type)
                    {
                        motionDataDTO.bLiveAgreeRates = Math.Round((double)cumulativeTotalLiveB.LiveHolder / MTGUploadEntity.bLiveHolderNum * 100, 4).ToString("#0.0000");
                        motionDataDTO.bLiveOpposeRates = "0.0000";
                        motionDataDTO.bLiveAbstainRates = "0.0000";
                    }
                    else if (0 == node.info.motion_type || 1 == node.info.motion_type)
                    {
                        motionDataDTO.bLiveAgreeRates = Math.Round((double)LiveAgreeBEntity.AgreeHolder / MTGUploadEntity.bLiveHolderNum * 100, 4).ToString("#0.0000");
                        motionDataDTO.bLiveOpposeRates = Math.Round((double)LiveOpposeBEntity.OpposeHolder / MTGUploadEntity.bLiveHolderNum * 100, 4).ToString("#0.0000");
                        motionDataDTO.bLiveAbstainRates = Math.Round((double)LiveWaiverBEntity.WaiverHolder / MTGUploadEntity.bLiveHolderNum * 100, 4).ToString("#0.0000");
                    }

                    if (MTGUploadEntity.bNetHolderNum == 0)
                    {
                        motionDataDTO.bNetAgreeRates = "0.0000";
                        motionDataDTO.bNetOpposeRates = "0.0000";
                        motionDataDTO.bNetAbstainRates = "0.0000";
                    }
                    else
                    {
                        motionDataDTO.bNetAgreeRates = Math.Round(netEntity.bNetAgreeHolderNum / MTGUploadEntity.bNetHolderNum * 100, 4).ToString("#0.0000");
                        motionDataDTO.bNetOpposeRates = Math.Round(netEntity.bNetOpposeHolderNum / MTGUploadEntity.bNetHolderNum * 100, 4).ToString("#0.0000");
                        motionDataDTO.bNetAbstainRates = Math.Round(netEntity.bNetAbstainHolderNum / MTGUploadEntity.bNetHolderNum * 100, 4).ToString("#0.0000");
                    }

                    // The min group follows the same zero guard and type split as a and b, using
                    // the min entities and the min cumulative total.
                    if (MTGUploadEntity.minLiveHolderNum == 0)
                    {
                        motionDataDTO.minLiveAgreeRates = "0.0000";
                        motionDataDTO.minLiveOpposeRates = "0.0000";
                        motionDataDTO.minLiveAbstainRates = "0.0000";
                    }
                    else if (2 == node.info.motion_type)
                    {
                        motionDataDTO.minLiveAgreeRates = Math.Round((double)cumulativeTotalLiveMin.LiveHolder / MTGUploadEntity.minLiveHolderNum * 100, 4).ToString("#0.0000");
                        motionDataDTO.minLiveOpposeRates = "0.0000";
                        motionDataDTO.minLiveAbstainRates = "0.0000";
                    }
                    else if (0 == node.info.motion_type || 1 == node.info.motion_type)
                    {
                        motionDataDTO.minLiveAgreeRates = Math.Round((double)LiveAgreeMinEntity.AgreeHolder / MTGUploadEntity.minLiveHolderNum * 100, 4).ToString("#0.0000");
                        motionDataDTO.minLiveOpposeRates = Math.Round((double)LiveOpposeMinEntity.OpposeHolder / MTGUploadEntity.minLiveHolderNum * 100, 4).ToString("#0.0000");
                        motionDataDTO.minLiveAbstainRates = Math.Round((double)LiveWaiverMinEntity.WaiverHolder / MTGUploadEntity.minLiveHolderNum * 100, 4).ToString("#0.0000");
                    }

                    if (MTGUploadEntity.minNetHolderNum == 0)
                    {
                        motionDataDTO.minNetAgreeRates = "0.0000";
                        motionDataDTO.minNetOpposeRates = "0.0000";
                        motionDataDTO.minNetAbstainRates = "0.0000";
                    }
                    else
                    {
                        motionDataDTO.minNetAgreeRates = Math.Round(netEntity.minNetAgreeHolderNum / MTGUploadEntity.minNetHolderNum * 100, 4).ToString("#0.0000");
                        motionDataDTO.minNetOpposeRates = Math.Round(netEntity.minNetOpposeHolderNum / MTGUploadEntity.minNetHolderNum * 100, 4).ToString("#0.0000");
                        motionDataDTO.minNetAbstainRates = Math.Round(netEntity.minNetAbstainHolderNum / MTGUploadEntity.minNetHolderNum * 100, 4).ToString("#0.0000");
                    }

                    // Called once per motion after every field has been assigned, just before the
                    // DTO joins the result list.
                    Utility.setEntityNullProperty<MTGProgressUploadBillDataDTO>(ref motionDataDTO);


                    // DTOs are added in the order getJuniors returned the nodes.
                    MTGUploadListmotionDTO.Add(motionDataDTO);
                }

            }
            return MTGUploadListmotionDTO;
        }


        #endregion

        #region 上传数据

        #region  1上传会议出席情况
        /// <summary>
        /// Returns 0 only when the reply parses and its success field is true; an empty reply or
        /// success false gives -3. eMsg is written only on failure, so a successful call leaves the
        /// caller's message as it was.
        /// </summary>
        public int uploadMeetingInfo(MTGProgressUploadMeetingDTO data, ref string eMsg)
        {
            MTGProgessUploadDAO dao = new MTGProgessUploadDAO();
            int flag = 0;
            // Stores the reply in the shared HTTPresponse, replacing whatever an earlier upload
            // left there.
            HTTPresponse = CompileMeetingInfoDataToYD(data);

            //处理网络返回信息
            if (HTTPresponse != null && HTTPresponse.Length > 0)
            {
                m_Logger.Info("参会股东信息_网络请求成功");

                // JObject.Parse throws on text that is not a JSON object, and nothing here catches
                // it, so such an exception propagates to doUploadData.
                JObject joResult = JObject.Parse(HTTPresponse);
                // The reply must carry a boolean success field; errorCode and errorMsg are read
                // only when it is false.
                if (joResult["success"].ToObject<bool>())
                {
                    m_Logger.Info("参会股东信息_数据上传成功");
                }
                else
                {
                    if (joResult == null)
                    {
                      
                        m_Logger.Info("参会股东信息_json解析失败，原文为" + HTTPresponse);
                    }
                    else
                    {
                        string errorCode = joResult["errorCode"].ToString();
                        string errorMsg = joResult["errorMsg"].ToString();

                        
                        m_Logger.Info("参会股东信息_网络请求接收失败，错误信息为" + errorCode + ":" + errorMsg);
                        // The server's message passes through Utility.convertBr before it reaches
                        // the caller.
                        eMsg = Utility.convertBr(errorMsg);
                    }
                    // -3 is set here when the server answered with success false. An empty or null
                    // response is handled by the else below.
                    flag = -3;


                }
            }
            else
            {
                // A fixed message stands in for server text when the post returned nothing.
                eMsg = "参会股东信息_网络请求失败";
                flag = -3;
            }
            return flag;
        }
        /// <summary>
        /// Sends the meeting DTO wrapped in a one-element list, so the posted data is a JSON array
        /// even for a single meeting. Returns the reply text, or null when it is empty, which
        /// uploadMeetingInfo treats as a network failure.
        /// </summary>
        public String CompileMeetingInfoDataToYD(MTGProgressUploadMeetingDTO data)
        {
            HTTPRequestService hpService = new HTTPRequestService();

            List<MTGProgressUploadMeetingDTO> list = new List<MTGProgressUploadMeetingDTO>();
            list.Add(data);
            Dictionary<string, string> requestData = new Dictionary<string, string>();

            // Json.NET serializes with its default settings here, and the full payload is logged
            // before it is sent.
            string dataJson = Newtonsoft.Json.JsonConvert.SerializeObject(list);
            m_Logger.Info("归档_序列化会议数据_完成，data=" + dataJson);
            requestData.Add("data", dataJson);
            // The form carries two fields, data and accessToken; the token is read from Context at
            // the moment of sending.
            requestData.Add("accessToken", Context.accessToken);

            // The endpoint path is appended to Context.enterpriseUrl, so that value must be set
            // before any upload runs.
            string wwwResult = Utility.HttpCheckPost(Context.enterpriseUrl + (@"/api/analyze/saveHolderAttendMeetingInfo"), requestData, Encoding.UTF8, 100000);
            // An empty reply becomes null so the caller's null-or-empty check treats both cases
            // alike.
            if (wwwResult.Length > 0)
            {

                return wwwResult;
            }

            return null;
        }
        #endregion

        #region 2上传议案数据
        /// <summary>
        /// Same contract as uploadMeetingInfo: 0 on success, -3 on an empty reply or success false,
        /// with eMsg written only on failure.
        /// </summary>
        public int uploadBillData(List<MTGProgressUploadBillDataDTO> data, ref string eMsg)
        {
            MTGProgessUploadDAO dao = new MTGProgessUploadDAO();
            int flag = 0;
            // Replaces the meeting reply in HTTPresponse with the bill reply.
            HTTPresponse = CompileBillDataToYD(data);

            //处理网络返回信息
            if (HTTPresponse != null && HTTPresponse.Length > 0)
            {
                m_Logger.Info("议案数据统计_网络请求成功");

                JObject joResult = JObject.Parse(HTTPresponse);
                if (joResult["success"].ToObject<bool>())
                {
                    m_Logger.Info("议案数据统计_数据上传成功");
                }
                else
                {
                    if (joResult == null)
                    {
                        m_Logger.Info("议案数据统计_json解析失败，原文为" + HTTPresponse);
                    }
                    else
                    {
                        string errorCode = joResult["errorCode"].ToString();
                        string errorMsg = joResult["errorMsg"].ToString();


                        m_Logger.Info("议案数据统计_网络请求接收失败，错误信息为" + errorCode + ":" + errorMsg);
                        eMsg = Utility.convertBr(errorMsg);
                    }
                    flag = -3;


                }
            }
            else
            {
                eMsg = "议案数据统计_网络请求失败";
                flag = -3;
            }
            return flag;
        }
        /// <summary>
        /// The list is serialized as it is, so a meeting with no motion needing a vote posts an
        /// empty JSON array.
        /// </summary>
        public String CompileBillDataToYD(List<MTGProgressUploadBillDataDTO> datalist)
        {
            HTTPRequestService hpService = new HTTPRequestService();
            Dictionary<string, string> requestData = new Dictionary<string, string>();

            string dataJson = Newtonsoft.Json.JsonConvert.SerializeObject(datalist);
            m_Logger.Info("归档_序列化议案数据_完成，data=" + dataJson);
            requestData.Add("data", dataJson);
            requestData.Add("accessToken", Context.accessToken);

            // Posts to the bill endpoint under the same base URL and with the same form fields as
            // the meeting upload.
            string wwwResult = Utility.HttpCheckPost(Context.enterpriseUrl + (@"/api/analyze/saveBillData"), requestData, Encoding.UTF8, 100000);
            if (wwwResult.Length > 0)
            {

                return wwwResult;
            }

            return null;
        }
        #endregion

        #region 3上传董监高及律师等出席
        /// <summary>
        /// Same reply handling and return codes as the two other uploads, applied to the attendance
        /// endpoint.
        /// </summary>
        public int uploadAttendMeetingInfo(MTGProgressUploadAttendMeetingDTO data, ref string eMsg)
        {
            int flag = 0;
            HTTPresponse = CompileAttendMeetingInfoDataToYD(data);

            //处理网络返回信息
            if (HTTPresponse != null && HTTPresponse.Length > 0)
            {
                m_Logger.Info("董监高律出席情况_网络请求成功");

                JObject joResult = JObject.Parse(HTTPresponse);
                if (joResult["success"].ToObject<bool>())
                {
                    m_Logger.Info("董监高律出席情况_数据上传成功");
                }
                else
                {
                    if (joResult == null)
                    {
                        m_Logger.Info("董监高律出席情况_json解析失败，原文为" + HTTPresponse);
                    }
                    else
                    {
                        string errorCode = joResult["errorCode"].ToString();
                        string errorMsg = joResult["errorMsg"].ToString();


                        m_Logger.Info("董监高律出席情况_网络请求接收失败，错误信息为" + errorCode + ":" + errorMsg);
                        eMsg = Utility.convertBr(errorMsg);
                    }
                    flag = -3;


                }
            }
            else
            {
                eMsg = "董监高律出席情况_网络请求失败";
                flag = -3;
            }
            return flag;
        }
        /// <summary>
        /// Unlike the other two payloads, the attendance DTO is serialized on its own, so the data
        /// field holds a single JSON object rather than an array.
        /// </summary>
        public String CompileAttendMeetingInfoDataToYD(MTGProgressUploadAttendMeetingDTO data)
        {
            HTTPRequestService hpService = new HTTPRequestService();
            Dictionary<string, string> requestData = new Dictionary<string, string>();

            string dataJson = Newtonsoft.Json.JsonConvert.SerializeObject(data);
            m_Logger.Info("归档_序列化董监高律数据_完成，data=" + dataJson);
            requestData.Add("data", dataJson);
            requestData.Add("accessToken", Context.accessToken);

            string wwwResult = Utility.HttpCheckPost(Context.enterpriseUrl + (@"/api/analyze/saveAttendMeetingIfo"), requestData, Encoding.UTF8, 100000);
            // As in the other Compile methods, empty reply text is returned as null.
            if (wwwResult.Length > 0)
            {
                return wwwResult;
            }

            return null;
        }
        #endregion

        #endregion

    }
}
