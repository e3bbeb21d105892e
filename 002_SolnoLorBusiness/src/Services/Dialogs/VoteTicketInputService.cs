/*
 * Backs the shareholder vote-entry dialog: it loads one shareholder's details and the meeting's
 * motions into display rows, applies bulk agree and abstain actions, checks the entered votes,
 * saves them, and steps to the next shareholder. A caller first runs getHolderInfo and
 * getMotionList, because they create the shared dao field, fill Context.rootNodeMotion with the
 * motion tree and take the resultList snapshot, and the later methods read all three. Each save or
 * next-holder request first runs checkMotion, which marks bad rows through WarningFalg and builds
 * the text of warnErrorInfo. Only when that text is empty does the code go on to clear
 * network-imported votes, read vote_cnt_flag and write the rows through saveMotion. Results reach
 * the caller through ref parameters and integer return codes, not through exceptions.
 */
#region

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using log4net;
using Prism.Mvvm;
using SolnoLor.Business.Common;
using static SolnoLor.Business.Common.Constant;
using SolnoLor.Business.Common.Services;
using SolnoLor.Business.DAO.Dialogs;
using SolnoLor.Business.DTO.Dialogs;
using SolnoLor.Business.DTO.MTGProgress;
using SolnoLor.Business.Entity.Dialogs;

#endregion

namespace SolnoLor.Business.Services.Dialogs
{
    public class VoteTicketInputService : BindableBase
    {
        /// <summary>
        /// The logger is obtained for the BusinessModule type, so every message written here
        /// appears under that module's logger name.
        /// </summary>
        public readonly ILog m_Logger = LogManager.GetLogger(typeof(BusinessModule));
        /// <summary>
        /// Only getHolderInfo and getMotionList assign a new DAO here. saveMotionInfo,
        /// saveAndNextMotion, getNextMotion and saveMotion use the field without creating one, so
        /// one of the two load methods must have run on this instance before any save or navigation
        /// call.
        /// </summary>
        private VoteTicketInputDAO dao;

        /// <summary>
        /// Holds field-by-field copies of the rows, taken after loading and again after each
        /// save-and-next. Edits made through the grid's own list do not reach these copies, and
        /// checkClose compares the two lists position by position.
        /// </summary>
        private ObservableCollection<VoteTicketInputDTO> resultList;

        /// <summary>
        /// Holds one tally per cumulative parent motion. checkMotion recreates it on every call and
        /// reads it only within that same call.
        /// </summary>
        private ObservableCollection<CumulativeSelectPersonDTO> cumulativeResultList;

        #region 获取股东信息

        /// <summary>
        ///     获取股东信息
        /// </summary>
        /// <returns></returns>
        public int getHolderInfo(ref VoteTicketInputDTO holderInfo, MTGProgressVoteInputDTO _param)
        {
            // The method returns -1 when the DAO finds no holder for the name, certificate id, A/B
            // class and meeting. In that case holderInfo is left as a new empty DTO. Otherwise it
            // returns 0 with holderInfo filled in. The mandatary query runs whether or not the
            // holder lookup succeeds.
            m_Logger.Info("获取股东信息 开始");
            dao = new VoteTicketInputDAO();
            // The ref parameter gets a fresh object, so the object the caller held before is left
            // unchanged and nothing from the previous holder carries over.
            holderInfo = new VoteTicketInputDTO();
            var holderInfoParam = new VoteTicketInputEntity();
            var mandataryInfo = new ObservableCollection<VoteTicketInputEntity>();
            holderInfoParam.holder_name = _param.holder_name;
            holderInfoParam.certificate_id = _param.certificate_id;
            holderInfoParam.a_b_distinguish = _param.a_b_distinguish;
            holderInfoParam.meeting_id = _param.meeting_id;
            var holderInfoList = dao.getHolderInfo(holderInfoParam);
            mandataryInfo = dao.getMandataryInfo(holderInfoParam);

            if (holderInfoList != null)
            {
                holderInfo.holder_name = holderInfoList.holder_name;
                holderInfo.certificate_id = holderInfoList.certificate_id;
                holderInfo.min_security_account = holderInfoList.min_security_account;
                holderInfo.a_b_distinguish = holderInfoList.a_b_distinguish;
                holderInfo.a_b_distinguish_name = _param.a_b_distinguish_name;
                // The attended share count is kept as grouped text, e.g. 1234567 becomes
                // "1,234,567". Later code reads it back with decimal.Parse, whose default number
                // style accepts the group separator.
                holderInfo.attend_cnt = holderInfoList.attend_cnt.ToString("#,##0");
                holderInfo.if_collection_account = holderInfoList.if_collection_account;
                // Class 0 is measured against a_total_cnt and class 1 against b_total_cnt. A row
                // with any other class value leaves attend_cnt_ratio unset.
                if (holderInfoList.a_b_distinguish == 0)
                {
                    // When the class total is zero, the literal "0.00%" is used instead of
                    // dividing, because decimal division by zero throws DivideByZeroException.
                    if (0 == holderInfoList.a_total_cnt)
                    {
                        holderInfo.attend_cnt_ratio = "0.00%";
                    }
                    else
                    {
                        // Multiplying by 100 before dividing gives a percentage directly. For
                        // example, 1,500 attended out of 20,000 gives 150,000 / 20,000 = 7.5,
                        // which rounds to 7.50 and displays as "7.50%".
                        holderInfo.attend_cnt_ratio =
                            Math.Round(
                                Convert.ToDecimal(holderInfoList.attend_cnt*100)/
                                Convert.ToDecimal(holderInfoList.a_total_cnt), 2).ToString("#0.00") + "%";
                    }
                }
                else if (holderInfoList.a_b_distinguish == 1)
                {
                    // This is the same zero guard as for class 0, applied to the B-class total.
                    if (0 == holderInfoList.b_total_cnt)
                    {
                        holderInfo.attend_cnt_ratio = "0.00%";
                    }
                    else
                    {
                        holderInfo.attend_cnt_ratio =
                            Math.Round(
                                Convert.ToDecimal(holderInfoList.attend_cnt*100)/
                                Convert.ToDecimal(holderInfoList.b_total_cnt), 2).ToString("#0.00") + "%";
                    }
                }
                holderInfo.vote_id = holderInfoList.vote_id;

                #region 拼接委托人姓名及身份证号

                // When there are several mandataries, only the first is shown, with " 等" appended.
                // The certificate stays null when the first one has none, so the suffix never
                // appears on its own.
                if (mandataryInfo != null && mandataryInfo.Count > 1)
                {
                    holderInfo.mandatary_name = mandataryInfo[0].mandatary_name + " 等";
                    if (mandataryInfo[0].mandatary_certificate == null)
                    {
                        holderInfo.mandatary_certificate = null;
                    }
                    else
                    {
                        holderInfo.mandatary_certificate = mandataryInfo[0].mandatary_certificate + " 等";
                    }
                }
                else if (mandataryInfo == null)
                {
                    // When the query returns no collection at all, both mandatary fields are
                    // cleared.
                    holderInfo.mandatary_name = null;
                    holderInfo.mandatary_certificate = null;
                }
                else
                {
                    // This branch covers exactly one mandatary and also an empty non-null
                    // collection. With an empty collection, mandataryInfo[0] throws
                    // ArgumentOutOfRangeException.
                    holderInfo.mandatary_name = mandataryInfo[0].mandatary_name;
                    holderInfo.mandatary_certificate = mandataryInfo[0].mandatary_certificate;
                }

                #endregion
            }
            else
            {
                // On a failed lookup the same end message is logged before returning -1, so start
                // and end log lines stay paired.
                m_Logger.Info("获取股东信息 结束");
                return -1;
            }
            m_Logger.Info("获取股东信息 结束");
            return 0;
        }

        #endregion

        #region 获取议案信息

        /// <summary>
        ///     获取议案信息
        /// </summary>
        /// <returns></returns>
        public int getMotionList(ref ObservableCollection<VoteTicketInputDTO> motionList, MTGProgressVoteInputDTO _param,
            ref VoteTicketInputDTO holderInfo)
        {
            // In this method, motion type 2 is handled as a cumulative election and type 1,
            // together with Constant.MotionType.General, as an ordinary motion. Value 3 is written
            // into Vote_status for rows that have no recorded vote. Other methods declare locals
            // with the same names but different values.
            int Type_Y = 2, Type_N = 1, Type_Q = 3;
            m_Logger.Info("获取议案信息 开始");
            dao = new VoteTicketInputDAO();
            motionList = new ObservableCollection<VoteTicketInputDTO>();
            resultList = new ObservableCollection<VoteTicketInputDTO>();
            var motionInfoParam = new VoteTicketInputEntity();

            var rootNode = new MotionTreeNode();
            // This rebuilds the motion tree for Context.currentMeetingID, not _param.meeting_id,
            // and stores it globally. checkMotion and its cumulative pass look rows up by
            // motion_id in this tree, so validation depends on this call having run.
            Context.rootNodeMotion = rootNode.createMotionTree(Context.currentMeetingID);
            motionInfoParam.holder_name = _param.holder_name;
            motionInfoParam.certificate_id = _param.certificate_id;
            motionInfoParam.a_b_distinguish = _param.a_b_distinguish;
            motionInfoParam.meeting_id = _param.meeting_id;
            // The DAO returns one row per motion of the meeting, carrying this holder's recorded
            // counts and void flag. A null or empty result ends the method with -1.
            var motionInfoList = dao.getMotionList(motionInfoParam);

            if (motionInfoList != null && motionInfoList.Count > 0)
            {
                foreach (var motionInfo in motionInfoList)
                {
                    var motionInfoObj = new VoteTicketInputDTO();
                    motionInfoObj.motion_id = motionInfo.motion_id;
                    motionInfoObj.motion_name = motionInfo.motion_name;
                    motionInfoObj.motion_no = motionInfo.motion_no;
                    motionInfoObj.motion_type = motionInfo.motion_type;
                    // Only top-level motions (empty father_motion_id) get a type name, so child
                    // rows show none.
                    if (string.IsNullOrEmpty(motionInfo.father_motion_id))
                    {
                        motionInfoObj.motion_type_name = motionInfo.motion_type_name;
                    }
                    motionInfoObj.father_motion_id = motionInfo.father_motion_id;
                    motionInfoObj.need_vote = motionInfo.need_vote;
                    motionInfoObj.mutex_motion = motionInfo.mutex_motion;
                    motionInfoObj.select_person_num = motionInfo.select_person_num;
                    motionInfoObj.Sum_motion_holder_vote_cnt = motionInfo.sum_motion_holder_vote_cnt.ToString();
                    motionInfoObj.Holder_account_agree_cnt = motionInfo.holder_account_agree_cnt.ToString();
                    motionInfoObj.Holder_account_oppose_cnt = motionInfo.holder_account_oppose_cnt.ToString();
                    motionInfoObj.Holder_account_waiver_cnt = motionInfo.holder_account_waiver_cnt.ToString();
                    motionInfoObj.if_collection_account = motionInfo.if_collection_account;
                    motionInfoObj.attend_cnt = motionInfo.attend_cnt.ToString("#,##0");
                    motionInfoObj.aVoidFlag = motionInfo.aVoidFlag;
                    // Every row starts as not flagged. checkMotion later sets this to false on
                    // rows it rejects.
                    motionInfoObj.WarningFalg = true;
                    // 议案类型
                    if ((motionInfo.need_vote == 0) &&
                        (motionInfo.motion_type != Type_Y))
                    {
                        // The branches are tried in order. A row that needs no vote and is not
                        // cumulative gets "0". Ordinary and General rows get "1", "3" or "5". A
                        // cumulative parent gets "4" and a cumulative child gets "2", or "3" when
                        // voided. Cumulative rows reach their branch even when need_vote is 0.
                        // Rows of any other type keep motion_type_flag unset.
                        motionInfoObj.motion_type_flag = (0).ToString();
                    }
                    else if ((motionInfo.motion_type == Type_N) ||
                             (motionInfo.motion_type == (int)Constant.MotionType.General))
                    {
                        if (motionInfo.if_collection_account == 0)
                        {
                            // This applies to a non-voided, non-collection ordinary row. If all
                            // four stored counts render as empty text, Vote_status becomes 3, the
                            // value checkMotion reports as not yet entered. Otherwise the stored
                            // vote_status is shown.
                            if (string.IsNullOrEmpty(motionInfo.aVoidFlag))
                            {
                                if ((string.IsNullOrEmpty((motionInfo.holder_account_agree_cnt).ToString())) &&
                                    (string.IsNullOrEmpty((motionInfo.holder_account_oppose_cnt).ToString())) &&
                                    (string.IsNullOrEmpty((motionInfo.holder_account_waiver_cnt).ToString())) &&
                                    (string.IsNullOrEmpty((motionInfo.sum_motion_holder_vote_cnt).ToString())))
                                {
                                    motionInfoObj.Vote_status = Type_Q;
                                }
                                else
                                {
                                    motionInfoObj.Vote_status = motionInfo.vote_status;
                                }
                                motionInfoObj.motion_type_flag = (1).ToString();
                            }
                            else
                            {
                                motionInfoObj.motion_type_flag = 3.ToString();
                            }
                        }
                        else
                        {
                            // Collection-account rows get "5" by default, and a non-empty void
                            // flag overrides this to "3".
                            motionInfoObj.motion_type_flag = 5.ToString();
                            if (!string.IsNullOrEmpty(motionInfo.aVoidFlag))
                            {
                                motionInfoObj.motion_type_flag = (3).ToString();
                            }
                        }
                    }
                    else if ((motionInfo.motion_type == Type_Y))
                    {
                        if (string.IsNullOrEmpty(motionInfo.father_motion_id))
                        {
                            motionInfoObj.motion_type_flag = (4).ToString();
                            // For a cumulative parent, the ballots left equal the holder's
                            // attended shares times the number of seats, minus what its children
                            // already carry. For example, "1,000" × 3 = 3,000, and children
                            // holding 1,200 and 800 leave "剩余票数：1,000". This reads
                            // holderInfo.attend_cnt, so getHolderInfo must have filled holderInfo
                            // first.
                            var motionVoteIsTrue = decimal.Parse(holderInfo.attend_cnt)*
                                                   motionInfo.select_person_num;
                            decimal motionMaxValue = 0;
                            // Children are found by scanning the whole result for a matching
                            // father_motion_id, so their position in the list does not matter
                            // here. Children with an empty count add nothing.
                            foreach (var motionMaxVote in motionInfoList)
                            {
                                if (motionInfo.motion_id.Equals(motionMaxVote.father_motion_id))
                                {
                                    // 避免非法字符抛异常
                                    if (
                                        string.IsNullOrEmpty(motionMaxVote.sum_motion_holder_vote_cnt.ToString()))
                                    {
                                        motionMaxValue += 0;
                                    }
                                    else
                                    {
                                        motionMaxValue +=
                                            decimal.Parse(motionMaxVote.sum_motion_holder_vote_cnt.ToString());
                                    }
                                }
                            }

                            // When the children exceed the cap, the difference is negative and
                            // formats with a minus sign, e.g. 3,000 − 3,300 gives "-300".
                            // Surplus_cnt_flag is set to 0 in every case here, whereas
                            // changeMotionList sets 1 for an overrun.
                            if (motionVoteIsTrue == motionMaxValue)
                            {
                                motionInfoObj.SurplusCnt = "剩余票数：0";
                            }
                            else
                            {
                                motionInfoObj.SurplusCnt = "剩余票数：" + (motionVoteIsTrue - motionMaxValue).ToString("#,##0");
                            }
                            motionInfoObj.Surplus_cnt_flag = 0;
                        }
                        else if (string.IsNullOrEmpty(motionInfo.aVoidFlag))
                        {
                            // A child of a cumulative motion that is not voided is marked "2". Its
                            // count is entered per candidate and summed against the parent's cap.
                            motionInfoObj.motion_type_flag = (2).ToString();
                        }
                        else
                        {
                            motionInfoObj.motion_type_flag = (3).ToString();
                        }
                    }
                    motionList.Add(motionInfoObj);
                }
                // 为了不改变数据更改的样式而创建这个对象
                if (motionList.Count > 0)
                {
                    foreach (var motion in motionList)
                    {
                        // These snapshot rows are separate objects, so later grid edits leave them
                        // unchanged. The snapshot does not include the SurplusCnt fields, which
                        // checkClose does not compare.
                        var voteTicketInputObj = new VoteTicketInputDTO();
                        voteTicketInputObj.motion_id = motion.motion_id;
                        voteTicketInputObj.motion_name = motion.motion_name;
                        voteTicketInputObj.motion_no = motion.motion_no;
                        voteTicketInputObj.motion_type = motion.motion_type;
                        voteTicketInputObj.motion_type_name = motion.motion_type_name;
                        voteTicketInputObj.father_motion_id = motion.father_motion_id;
                        voteTicketInputObj.need_vote = motion.need_vote;
                        voteTicketInputObj.mutex_motion = motion.mutex_motion;
                        voteTicketInputObj.select_person_num = motion.select_person_num;
                        voteTicketInputObj.Sum_motion_holder_vote_cnt = motion.Sum_motion_holder_vote_cnt.ToString();
                        voteTicketInputObj.Holder_account_agree_cnt = motion.Holder_account_agree_cnt.ToString();
                        voteTicketInputObj.Holder_account_oppose_cnt = motion.Holder_account_oppose_cnt.ToString();
                        voteTicketInputObj.Holder_account_waiver_cnt = motion.Holder_account_waiver_cnt.ToString();
                        voteTicketInputObj.if_collection_account = motion.if_collection_account;
                        voteTicketInputObj.motion_type_flag = motion.motion_type_flag;
                        voteTicketInputObj.Vote_status = motion.Vote_status;
                        voteTicketInputObj.aVoidFlag = motion.aVoidFlag;
                        voteTicketInputObj.WarningFalg = motion.WarningFalg;
                        voteTicketInputObj.attend_cnt = motion.attend_cnt;
                        resultList.Add(voteTicketInputObj);
                    }
                }
            }
            else
            {
                // When no motions come back, the method returns -1. motionList and resultList are
                // then left as new empty collections.
                m_Logger.Info("获取议案信息 结束");
                return -1;
            }
            m_Logger.Info("获取议案信息 结束");
            return 0;
        }

        #endregion

        #region 点击全部同意，修改DataGrid显示状态

        /// <summary>
        ///     点击全部同意，修改DataGrid显示状态
        /// </summary>
        /// <returns></returns>
        public int updateAggreeStatus(ref ObservableCollection<VoteTicketInputDTO> motionList)
        {
            // Here Type_Y is 1, and it serves both as the motion type that is compared and as the
            // Vote_status that is written.
            int Type_Y = 1;
            m_Logger.Info("点击全部同意修改显示状态 开始");

            var motionCount = motionList.Count;
            // An empty list returns -1 without touching anything.
            if (motionCount > 0)
            {
                for (var i = 0; i < motionCount; i++)
                {
                    #region 是否互斥的议案

                    // For non-collection rows, only non-mutex rows of type 1 or General get
                    // Vote_status 1. Mutex rows are left alone, so the bulk action never puts two
                    // agreements into one mutex group. Cumulative and other types are skipped.
                    if (motionList.ElementAt(i).if_collection_account == 0)
                    {
                        if (motionList.ElementAt(i).mutex_motion == 0)
                        {
                            if ((motionList.ElementAt(i).motion_type != Type_Y)
                                && (motionList.ElementAt(i).motion_type != (int)Constant.MotionType.General))
                            {
                                continue;
                            }
                            motionList.ElementAt(i).Vote_status = Type_Y;
                        }
                    }
                    else
                    {
                        if (motionList.ElementAt(i).mutex_motion == 0)
                        {
                            if ((motionList.ElementAt(i).motion_type != Type_Y)
                                && (motionList.ElementAt(i).motion_type != (int)Constant.MotionType.General))
                            {
                                continue;
                            }
                            // On a collection account, all attended shares go to agree and the
                            // other two counts become "0", so the three add up to attend_cnt as
                            // checkMotion requires. For example, "10,000" gives agree "10,000".
                            // The agree text keeps its commas, and saveMotion removes them before
                            // parsing.
                            motionList.ElementAt(i).Holder_account_agree_cnt = motionList.ElementAt(i).attend_cnt;
                            motionList.ElementAt(i).Holder_account_oppose_cnt = "0";
                            motionList.ElementAt(i).Holder_account_waiver_cnt = "0";
                        }
                    }

                    #endregion
                }
            }
            else
            {
                m_Logger.Info("点击全部同意修改显示状态 结束");
                return -1;
            }
            m_Logger.Info("点击全部同意修改显示状态 结束");
            return 0;
        }

        #endregion

        #region 点击全部弃权，修改DataGrid显示状态

        /// <summary>
        ///     点击全部弃权，修改DataGrid显示状态
        /// </summary>
        /// <returns></returns>
        public int updateWaiverStatus(ref ObservableCollection<VoteTicketInputDTO> motionList)
        {
            // Type_Y 1 is the motion type being matched. Type_q 2 is the Vote_status written for
            // abstention.
            int Type_Y = 1, Type_q = 2;
            m_Logger.Info("点击全部弃权修改显示状态 开始");

            var motionCount = motionList.Count;
            if (motionCount > 0)
            {
                for (var i = 0; i < motionCount; i++)
                {
                    #region 是否互斥的议案

                    if (motionList.ElementAt(i).if_collection_account == 0)
                    {
                        // On a non-collection account, every type-1 or General row, mutex or not,
                        // gets Vote_status 2. Every other row, including cumulative parents and
                        // children, has Sum_motion_holder_vote_cnt set to "0".
                        if ((motionList.ElementAt(i).motion_type == Type_Y)
                            || (motionList.ElementAt(i).motion_type == (int)Constant.MotionType.General))
                        {
                            motionList.ElementAt(i).Vote_status = Type_q;
                            continue;
                        }
                        motionList.ElementAt(i).Sum_motion_holder_vote_cnt = "0";
                    }
                    else
                    {
                        // On a collection account, only non-mutex rows change. Ordinary rows get
                        // all three counts at "0", which checkMotion accepts because a total of
                        // zero is exempt from the equals-attendance test. Other rows get Sum "0".
                        if (motionList.ElementAt(i).mutex_motion == 0)
                        {
                            if ((motionList.ElementAt(i).motion_type == Type_Y)
                                || (motionList.ElementAt(i).motion_type == (int)Constant.MotionType.General))
                            {
                                motionList.ElementAt(i).Holder_account_agree_cnt = "0";
                                motionList.ElementAt(i).Holder_account_oppose_cnt = "0";
                                motionList.ElementAt(i).Holder_account_waiver_cnt = "0";
                                continue;
                            }
                            motionList.ElementAt(i).Sum_motion_holder_vote_cnt = "0";
                        }
                    }

                    #endregion
                }
            }
            else
            {
                m_Logger.Info("点击全部弃权修改显示状态 结束");
                return -1;
            }
            m_Logger.Info("点击全部弃权修改显示状态 结束");
            return 0;
        }

        #endregion

        #region 保存议案信息

        /// <summary>
        ///     保存议案信息
        /// </summary>
        /// <returns></returns>
        public int saveMotionInfo(ref ObservableCollection<VoteTicketInputDTO> motionList,
            ref VoteTicketInputDTO holderInfo, MTGProgressVoteInputDTO _param, ref string warnErrorInfo,
            ref string imageShowFlag)
        {
            m_Logger.Info("保存议案信息 开始");

            // Return codes: 2 means checkMotion produced a message, 1 means the user declined to
            // remove network-imported data, 0 means the rows were saved, and -1 means the insert
            // failed. Validation runs before any database work, so rejected input changes nothing.
            checkMotion(ref motionList, ref holderInfo, ref warnErrorInfo, ref imageShowFlag);

            if (!string.IsNullOrEmpty(warnErrorInfo))
            {
                m_Logger.Info("录入信息不正确，提示错误");
                return 2;
            }
            // Each checkMotion call sets this to Visible, so it is set back to Hidden once no
            // message was produced.
            imageShowFlag = "Hidden";

            #region 现场录入校验是否存在网络导入未删除

            // If network-imported vote rows exist for the current meeting, the user must confirm.
            // Confirming deletes those rows and resets the meeting progress before the on-site
            // votes are written. Answering No or Cancel stops without saving.
            if (selectAllNetDatas() == 1)
            {
                var result = Common.Utility.ShowMessage(Common.MessageInfo.getMessageInfo("Q0033"), VOUI.Controls.MessageBoxButton.YesNo,
                       "温馨提示", "确认", "取消", "是", "否");
                if (result == VOUI.Controls.MessageBoxResult.No || result == VOUI.Controls.MessageBoxResult.Cancel)
                {
                    return 1;
                }
                delNetDatas(MEETING_PROCESS.VOTE_INPUT);
            }

            #endregion

            #region 查询当前股东和A/B股类别是否已经录过表决信息

            // This must run before saveMotion, which copies _param.vote_cnt_flag onto rows whose
            // motion already has a recorded vote for this holder and class.
            var checkCntInfo = dao.checkCnt(_param.meeting_id, holderInfo.holder_name,
                holderInfo.certificate_id, holderInfo.a_b_distinguish);
            _param.vote_cnt_flag = checkCntInfo.vote_cnt_flag;

            #endregion

            // saveMotion's boolean becomes 0 or -1. Either way the end message is logged.
            if (saveMotion(ref motionList, ref holderInfo, _param))
            {
                m_Logger.Info("保存议案信息 结束");
                return 0;
            }
            m_Logger.Info("保存议案信息 结束");
            return -1;
        }

        #endregion

        #region 点击保存并录入下一条

        /// <summary>
        ///     点击保存并录入下一条
        /// </summary>
        /// <returns></returns>
        public int saveAndNextMotion(ref ObservableCollection<VoteTicketInputDTO> motionList,
            ref VoteTicketInputDTO holderInfo, MTGProgressVoteInputDTO _param, ref string warnErrorInfo,
            ref string imageShowFlag, ref MTGProgressVoteInputDTO nextHolderInfo)
        {
            m_Logger.Info("点击保存并录入下一条 开始");
            // Return codes: -1 means invalid input, a failed save, or no holder list. 4 means the
            // user declined the deletion. 0 means saved and the current holder is the last one. 2
            // means saved, with nextHolderInfo filled for the caller to load.
            checkMotion(ref motionList, ref holderInfo, ref warnErrorInfo, ref imageShowFlag);
            if (string.IsNullOrEmpty(warnErrorInfo))
            {
                m_Logger.Info("保存议案信息 开始");
                imageShowFlag = "Hidden";

                #region 现场录入校验是否存在网络导入未删除

                if (selectAllNetDatas() == 1)
                {
                    var result = Common.Utility.ShowMessage(Common.MessageInfo.getMessageInfo("Q0033"), VOUI.Controls.MessageBoxButton.YesNo,
                          "温馨提示", "确认", "取消", "是", "否");
                    if (result == VOUI.Controls.MessageBoxResult.No || result == VOUI.Controls.MessageBoxResult.Cancel)
                    {
                        return 4;
                    }
                    // This is the same confirm-and-delete step as in saveMotionInfo, but a refusal
                    // returns 4 here so the caller can tell the two paths apart.
                    delNetDatas(MEETING_PROCESS.VOTE_INPUT);
                }

                #endregion

                #region 查询当前股东和A/B股类别是否已经录过表决信息

                var checkCntInfo = dao.checkCnt(_param.meeting_id, holderInfo.holder_name,
                    holderInfo.certificate_id, holderInfo.a_b_distinguish);
                _param.vote_cnt_flag = checkCntInfo.vote_cnt_flag;

                #endregion

                var saveInfoFlag = saveMotion(ref motionList, ref holderInfo, _param);
                // The snapshot is rebuilt from the rows just submitted, whether the save succeeded
                // or not. A later checkClose then compares against what was sent. attend_cnt and
                // the surplus fields are not part of this copy.
                resultList = new ObservableCollection<VoteTicketInputDTO>();
                if (motionList.Count > 0)
                {
                    foreach (var motion in motionList)
                    {
                        var motionTemp = new VoteTicketInputDTO();
                        motionTemp.motion_id = motion.motion_id;
                        motionTemp.motion_name = motion.motion_name;
                        motionTemp.motion_no = motion.motion_no;
                        motionTemp.motion_type = motion.motion_type;
                        motionTemp.motion_type_name = motion.motion_type_name;
                        motionTemp.father_motion_id = motion.father_motion_id;
                        motionTemp.need_vote = motion.need_vote;
                        motionTemp.mutex_motion = motion.mutex_motion;
                        motionTemp.select_person_num = motion.select_person_num;
                        motionTemp.Sum_motion_holder_vote_cnt = motion.Sum_motion_holder_vote_cnt.ToString();
                        motionTemp.Holder_account_agree_cnt = motion.Holder_account_agree_cnt.ToString();
                        motionTemp.Holder_account_oppose_cnt = motion.Holder_account_oppose_cnt.ToString();
                        motionTemp.Holder_account_waiver_cnt = motion.Holder_account_waiver_cnt.ToString();
                        motionTemp.if_collection_account = motion.if_collection_account;
                        motionTemp.motion_type_flag = motion.motion_type_flag;
                        motionTemp.Vote_status = motion.Vote_status;
                        motionTemp.aVoidFlag = motion.aVoidFlag;
                        motionTemp.WarningFalg = motion.WarningFalg;
                        resultList.Add(motionTemp);
                    }
                }
                if (saveInfoFlag)
                {
                    m_Logger.Info("保存议案信息成功");
                    // 默认取下标的的值
                    var indexValue = 0;
                    // 获取下一条股东信息
                    var nextHolderInfoList = dao.getNextHolderInfo(_param.meeting_id);
                    // The current holder is located by name, certificate id and A/B class, and the
                    // entry after it is the next holder. For example, with five holders and the
                    // current one at index 2, index 3 is returned. At index 4 the method returns 0
                    // and nextHolderInfo is left unchanged.
                    if (nextHolderInfoList != null && nextHolderInfoList.Count > 0)
                    {
                        m_Logger.Info("获取下一条股东信息 开始");
                        for (var i = 0; i < nextHolderInfoList.Count; i++)
                        {
                            if ((nextHolderInfoList.ElementAt(i).holder_name == _param.holder_name) &&
                                (nextHolderInfoList.ElementAt(i).certificate_id == _param.certificate_id) &&
                                (nextHolderInfoList.ElementAt(i).a_b_distinguish == _param.a_b_distinguish))
                            {
                                if (i == (nextHolderInfoList.Count - 1))
                                {
                                    return 0;
                                }
                                // If the current holder is not in the list, indexValue stays 0 and
                                // the first holder in the list is offered.
                                indexValue = i + 1;
                                break;
                            }
                        }
                        // The caller's reference is replaced with a new DTO holding only the
                        // fields needed to load the next holder's data.
                        nextHolderInfo = new MTGProgressVoteInputDTO();
                        nextHolderInfo.holder_name = nextHolderInfoList.ElementAt(indexValue).holder_name;
                        nextHolderInfo.certificate_id = nextHolderInfoList.ElementAt(indexValue).certificate_id;
                        nextHolderInfo.a_b_distinguish = nextHolderInfoList.ElementAt(indexValue).a_b_distinguish;
                        nextHolderInfo.a_b_distinguish_name = nextHolderInfoList.ElementAt(indexValue).a_b_distinguish_name;
                        nextHolderInfo.vote_cnt_flag = nextHolderInfoList.ElementAt(indexValue).vote_cnt_flag;
                        m_Logger.Info("获取下一条股东信息 结束");
                        return 2;
                    }
                    m_Logger.Info("获取下一条股东信息失败");
                    // A save that succeeded but found no holder list still returns -1, the same
                    // code as a failed save.
                    return -1;
                }
                m_Logger.Info("保存议案信息失败");
                return -1;
            }
            m_Logger.Info("录入的信息有错误");
            return -1;
        }

        #endregion

        #region 获取下一条股东的所有议案信息

        /// <summary>
        ///     获取下一条股东的所有议案信息
        /// </summary>
        /// <returns></returns>
        public int getNextMotion(ref ObservableCollection<VoteTicketInputDTO> motionList,
            ref VoteTicketInputDTO holderInfo, MTGProgressVoteInputDTO _param, ref string warnErrorInfo,
            ref string imageShowFlag, ref MTGProgressVoteInputDTO nextHolderInfo)
        {
            m_Logger.Info("获取下一条股东信息 开始");
            // Moving on without saving still runs the full validation, so any entered row that
            // breaks a rule blocks navigation. The return codes match saveAndNextMotion: 0 for the
            // last holder, 2 with nextHolderInfo filled, and -1 otherwise.
            checkMotion(ref motionList, ref holderInfo, ref warnErrorInfo, ref imageShowFlag);
            if (string.IsNullOrEmpty(warnErrorInfo))
            {
                imageShowFlag = "Hidden";

                // 默认取下标的的值
                var indexValue = 0;
                // 获取下一条股东信息
                var nextHolderInfoList = dao.getNextHolderInfo(_param.meeting_id);
                if (nextHolderInfoList != null && nextHolderInfoList.Count > 0)
                {
                    for (var i = 0; i < nextHolderInfoList.Count; i++)
                    {
                        if ((nextHolderInfoList.ElementAt(i).holder_name == _param.holder_name) &&
                            (nextHolderInfoList.ElementAt(i).certificate_id == _param.certificate_id) &&
                            (nextHolderInfoList.ElementAt(i).a_b_distinguish == _param.a_b_distinguish))
                        {
                            if (i == (nextHolderInfoList.Count - 1))
                            {
                                return 0;
                            }
                            indexValue = i + 1;
                            break;
                        }
                    }
                    nextHolderInfo = new MTGProgressVoteInputDTO();
                    nextHolderInfo.holder_name = nextHolderInfoList.ElementAt(indexValue).holder_name;
                    nextHolderInfo.certificate_id = nextHolderInfoList.ElementAt(indexValue).certificate_id;
                    nextHolderInfo.a_b_distinguish = nextHolderInfoList.ElementAt(indexValue).a_b_distinguish;
                    nextHolderInfo.a_b_distinguish_name = nextHolderInfoList.ElementAt(indexValue).a_b_distinguish_name;
                    nextHolderInfo.vote_cnt_flag = nextHolderInfoList.ElementAt(indexValue).vote_cnt_flag;
                    m_Logger.Info("获取下一条股东信息 结束");
                    return 2;
                }
                m_Logger.Info("获取下一条股东信息失败");
                return -1;
            }
            m_Logger.Info("录入的信息有错误");
            return -1;
        }

        #endregion

        #region 校验议案录入信息

        /// <summary>
        /// The method runs in three stages. First it clears every WarningFalg. Then it walks the
        /// rows once, filling five warning lists. Finally, when nothing is missing, it counts the
        /// cumulative children that received votes, and it joins all findings into warnErrorInfo.
        /// Voided rows are skipped in every check. An empty warnErrorInfo afterwards means the
        /// input passed.
        /// </summary>
        private void checkMotion(ref ObservableCollection<VoteTicketInputDTO> motionList,
            ref VoteTicketInputDTO holderInfo, ref string warnErrorInfo, ref string imageShowFlag)
        {
            int Type_Y = 2, Type_N = 1, Type_Q = 3;
            m_Logger.Info("校验页面输入表决信息是否正确 开始");

            #region 校验页面输入表决信息是否正确

            // 累积议案已录入的表决数合计
            decimal sumLiJiValue = 0;
            // 累积议案可投票数上限（股东股数乘以应选人数）
            decimal maxLiJiValue = 0;
            // These track the cumulative parent currently being walked. fatherMotionId and
            // checkFlag hold its id and number, and indexFlag holds its row. endFalg lists the row
            // indices to flag as comma-separated text. The summing depends on each parent's
            // children following it directly in the list.
            var fatherMotionId = "";
            var checkFlag = "";
            var indexFlag = 0;
            var endFalg = "";

            cumulativeResultList = new ObservableCollection<CumulativeSelectPersonDTO>();
            List<VoteTicketInputDTO> motionWarningList = new List<VoteTicketInputDTO>();
            List<VoteTicketInputDTO> motionLiJiWarningList = new List<VoteTicketInputDTO>();
            // 用来存储是否互斥存在两个赞成票
            List<VoteTicketInputDTO> warningMutexMotionList = new List<VoteTicketInputDTO>();
            // 用来存储集合账户录入表决数据不等于出席股数的议案
            List<VoteTicketInputDTO> motionCollectWarningList = new List<VoteTicketInputDTO>();
            // 用来存储集合人验证模式下是否互斥存在两个赞成票
            List<VoteTicketInputDTO> warningCollectMutexMotionList = new List<VoteTicketInputDTO>();

            for (var j = 0; j < motionList.Count; j++)
            {
                // Flags are cleared before checking, so a row fixed since the last call no longer
                // shows as wrong.
                motionList.ElementAt(j).WarningFalg = true;
            }
            for (var i = 0; i < motionList.Count; i++)
            {
                var warningInfo = new VoteTicketInputDTO();
                // The node comes from the tree built in getMotionList. When a motion is not in the
                // tree, the mutex checks below are skipped for that row.
                var node = Context.rootNodeMotion.findNodeById(motionList.ElementAt(i).motion_id);
                #region 投票数是否符合规则
                // 撤回议案不参与判断
                if (string.IsNullOrEmpty(motionList.ElementAt(i).aVoidFlag))
                {
                    #region 议案累积选举

                    if (motionList.ElementAt(i).motion_type == Type_Y)
                    {
                        if (string.IsNullOrEmpty(motionList.ElementAt(i).father_motion_id))
                        {
                            // 获取股东股数乘以应选人数
                            maxLiJiValue = decimal.Parse(holderInfo.attend_cnt)*
                                           motionList.ElementAt(i).select_person_num;
                            fatherMotionId = motionList.ElementAt(i).motion_id;
                            checkFlag = motionList.ElementAt(i).motion_no;
                            indexFlag = i;
                            // The list starts with the index just after the parent, taken to be
                            // its first child. For a parent at row 4, endFalg starts as "5".
                            endFalg = (i + 1).ToString();
                            // 初始化累加议案表决数
                            sumLiJiValue = 0;
                        }
                        else if (
                            (motionList.ElementAt(i).father_motion_id)
                                .Equals(fatherMotionId))
                        {
                            // 判断所投票数是否不符合规则
                            if (string.IsNullOrEmpty(
                                motionList.ElementAt(i).Sum_motion_holder_vote_cnt))
                            {
                                // A child with no count is reported as missing votes and adds
                                // nothing to the sum. Its index can still be in endFalg if it is
                                // the first child.
                                warningInfo.warningInfo = motionList.ElementAt(i).motion_no;
                                motionList.ElementAt(i).WarningFalg = false;
                                motionWarningList.Add(warningInfo);
                            }
                            else
                            {
                                sumLiJiValue +=
                                    decimal.Parse(
                                        motionList.ElementAt(i).Sum_motion_holder_vote_cnt);
                                // The first child's index is already in endFalg, so it is not
                                // appended again. For example, children at rows 5, 6 and 7 produce
                                // "5,6,7".
                                if (i != indexFlag + 1)
                                {
                                    endFalg = endFalg + "," + i.ToString();
                                }
                            }
                        }
                        // 累积议案的最后一个子议案时判断合计数
                        if (((i + 1) == (motionList.Count))
                            || string.IsNullOrEmpty(motionList.ElementAt(i + 1).father_motion_id)
                            || !motionList.ElementAt(i + 1).father_motion_id.Equals(fatherMotionId))
                        {
                            // This fires on the last row of a parent's block: either no row
                            // follows, or the next row is top-level, or the next row belongs to
                            // another parent. The length test comes first, so ElementAt(i + 1) is
                            // never read past the end. A parent with no children also lands here,
                            // with a sum of 0.
                            m_Logger.Info("判断累积投票数是否正确 开始");
                            // Only an overrun is rejected; a total below the cap passes. For
                            // example, a cap of 3,000 with 1,800 + 1,500 = 3,300 flags every row
                            // in endFalg and records the parent's motion_no.
                            if ((sumLiJiValue < 0) || (sumLiJiValue > maxLiJiValue))
                            {
                                var arr = endFalg.Split(',');
                                for (var k = 0; k < arr.Length; k++)
                                {
                                    motionList.ElementAt(int.Parse(arr[k])).WarningFalg = false;
                                }
                                warningInfo = new VoteTicketInputDTO();
                                warningInfo.warningInfo = checkFlag;
                                motionLiJiWarningList.Add(warningInfo);
                            }
                            m_Logger.Info("判断累积投票数是否正确 结束");
                        }
                    }
                    #endregion
                    else if ((motionList.ElementAt(i).motion_type == Type_N) ||
                             motionList.ElementAt(i).motion_type == (int)Constant.MotionType.General)
                    {
                        // Ordinary and General motions are checked only when need_vote is 1. Rows
                        // that need no vote pass untouched.
                        if (motionList.ElementAt(i).need_vote == 1)
                        {
                            // 判断互斥议案中出现两个以上同意
                            if (motionList.ElementAt(i).if_collection_account == 0)
                            {
                                // Vote_status 3 is the value getMotionList gives an unvoted row,
                                // so it is reported as missing votes.
                                if (motionList.ElementAt(i).Vote_status == Type_Q)
                                {
                                    warningInfo.warningInfo = motionList.ElementAt(i).motion_no;
                                    motionList.ElementAt(i).WarningFalg = false;
                                    motionWarningList.Add(warningInfo);
                                }
                                else if (motionList.ElementAt(i).mutex_motion == 1)
                                {
                                    // This collects the Vote_status values of the mutex group's
                                    // members as concatenated text. The number of "1" characters
                                    // in it decides whether more than one member was agreed to.
                                    var groupMotionNo = "";
                                    if (node != null)
                                    {
                                        var mutexGroupMotionIdList = node.info.mutex_group_motion_id_list;
                                        if (mutexGroupMotionIdList.Count > 0)
                                        {
                                            warningInfo.group_id = node.info.group_id;
                                            // A group is evaluated in full from whichever member
                                            // row comes first. A group already reported is not
                                            // evaluated again. A group with no violation is
                                            // re-evaluated at each member, with the same outcome.
                                            if (
                                                !warningMutexMotionList.Exists(
                                                    delegate(VoteTicketInputDTO list) { return list.group_id == node.info.group_id; }))
                                            {
                                                #region 记录页面行数
                                                string rowNumStr = "";
                                                // 避免两个互斥议案被重复录入
                                                foreach (var mutexGroupMotionMO in mutexGroupMotionIdList)
                                                {
                                                    for (var j = 0; j < motionList.Count; j++)
                                                    {
                                                        if (motionList.ElementAt(j).motion_id ==
                                                            mutexGroupMotionMO)
                                                        {
                                                            // Members still at status 3 (not entered) are left
                                                            // out of both the status text and the list of rows
                                                            // to flag.
                                                            if (
                                                                (motionList.ElementAt(j)
                                                                    .Vote_status) !=
                                                                Type_Q)
                                                            {
                                                                groupMotionNo = groupMotionNo +
                                                                                motionList.ElementAt(j)
                                                                                    .Vote_status;
                                                                rowNumStr = rowNumStr + "," + j;
                                                            }
                                                        }
                                                    }
                                                }
                                                var intIndex = 0;
                                                // This counts the "1" characters by cutting the text
                                                // after each one. For example, statuses 1, 2 and 1
                                                // give "121", which contains two "1"s, so the group
                                                // is reported.
                                                while (groupMotionNo.IndexOf("1") >= 0)
                                                {
                                                    groupMotionNo = groupMotionNo.Substring(
                                                        groupMotionNo.IndexOf("1") + "1".Length);
                                                    intIndex++;
                                                }
                                                // When two or more members are agreed, every entered
                                                // member of the group is flagged, including the ones
                                                // that were not agreed, and each one's motion_no is
                                                // appended.
                                                if (intIndex >= 2)
                                                {
                                                    m_Logger.Info("判断互斥议案中出现两个以上同意 开始");
                                                    var arr = rowNumStr.Split(',');
                                                    for (var h = 0; h < arr.Length; h++)
                                                    {
                                                        if (!string.IsNullOrEmpty(arr[h]))
                                                        {
                                                            motionList.ElementAt(int.Parse(arr[h])).WarningFalg = false;
                                                            // warningInfo.warningInfo starts out null, so the
                                                            // result begins with a comma, e.g. ",3,4". The
                                                            // message stage splits on commas and drops the empty
                                                            // pieces.
                                                            warningInfo.warningInfo = warningInfo.warningInfo + "," +
                                                                motionList.ElementAt(int.Parse(arr[h])).motion_no;
                                                        }
                                                    }

                                                    warningInfo.group_id = node.info.group_id;
                                                    warningMutexMotionList.Add(warningInfo);
                                                    m_Logger.Info("判断互斥议案中出现两个以上同意 结束");
                                                }

                                                #endregion
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // On a collection account, all three counts must be filled in. Any
                                // empty one is reported as missing votes.
                                if (
                                    (string.IsNullOrEmpty(motionList.ElementAt(i).Holder_account_agree_cnt)) ||
                                    (string.IsNullOrEmpty(motionList.ElementAt(i).Holder_account_oppose_cnt)) ||
                                    (string.IsNullOrEmpty(motionList.ElementAt(i).Holder_account_waiver_cnt)))
                                {
                                    warningInfo.warningInfo = motionList.ElementAt(i).motion_no;
                                    motionList.ElementAt(i).WarningFalg = false;
                                    motionWarningList.Add(warningInfo);
                                }
                                else if(motionList.ElementAt(i).mutex_motion == 1)
                                {
                                    if (node != null)
                                    {
                                        var mutexGroupMotionIdList = node.info.mutex_group_motion_id_list;
                                        if (mutexGroupMotionIdList.Count > 0)
                                        {
                                            warningInfo.group_id = node.info.group_id;
                                            // For a collection account's mutex group, the sum of
                                            // all three counts over the members that have every
                                            // count filled must equal the attended shares of the
                                            // first matched member. For example, with 10,000
                                            // attended, 4,000 and 6,000 pass, while 4,000 and
                                            // 5,000 fail.
                                            decimal totalAttendCnt = 0;
                                            decimal value = 0;
                                            if (
                                                !warningCollectMutexMotionList.Exists(
                                                    delegate(VoteTicketInputDTO list) { return list.group_id == node.info.group_id; }))
                                            {
                                                #region 记录页面行数

                                                string rowNumStr = "";
                                                // 避免两个互斥议案被重复录入
                                                foreach (var mutexGroupMotionMO in mutexGroupMotionIdList)
                                                {
                                                    for (var j = 0; j < motionList.Count; j++)
                                                    {
                                                        if (motionList.ElementAt(j).motion_id ==
                                                            mutexGroupMotionMO)
                                                        {
                                                            // 添加非空判断 避免录入过程中撤销，录入记录行数和录入总股数不一致
                                                            // 议案集合账户互斥下表决信息汇总暂定为表决股数乘以股东股数
                                                            if (!string.IsNullOrEmpty(motionList.ElementAt(j).Holder_account_agree_cnt) &&
                                                                !string.IsNullOrEmpty(motionList.ElementAt(j).Holder_account_oppose_cnt) &&
                                                                !string.IsNullOrEmpty(motionList.ElementAt(j).Holder_account_waiver_cnt))
                                                            {
                                                                value = value + decimal.Parse(motionList.ElementAt(j).Holder_account_agree_cnt) +
                                                                    decimal.Parse(motionList.ElementAt(j).Holder_account_oppose_cnt) +
                                                                    decimal.Parse(motionList.ElementAt(j).Holder_account_waiver_cnt);
                                                                rowNumStr = rowNumStr + "," + j;
                                                            }
                                                            // 取此互斥议案的第一条股数
                                                            if (totalAttendCnt == 0)
                                                            {
                                                                // The attended count comes from the first member
                                                                // found in mutex-list order, even if that member's
                                                                // counts are empty. A member whose count reads 0 is
                                                                // passed over for the next one.
                                                                totalAttendCnt = decimal.Parse(motionList.ElementAt(j).attend_cnt);
                                                            }
                                                        }
                                                    }
                                                }
                                                
                                                // This is an inequality written as two comparisons.
                                                // Unlike the non-mutex case below, a group total of
                                                // zero is rejected here unless the attended count is
                                                // also zero.
                                                if (value > totalAttendCnt || value < totalAttendCnt)
                                                {
                                                    m_Logger.Info("判断集合类账户互斥议案票数不等于出席股数 开始");
                                                    var arr = rowNumStr.Split(',');
                                                    for (var h = 0; h < arr.Length; h++)
                                                    {
                                                        if (!string.IsNullOrEmpty(arr[h]))
                                                        {
                                                            motionList.ElementAt(int.Parse(arr[h])).WarningFalg = false;
                                                            warningInfo.warningInfo = warningInfo.warningInfo + "," +
                                                                motionList.ElementAt(int.Parse(arr[h])).motion_no;
                                                        }
                                                    }

                                                    warningInfo.group_id = node.info.group_id;
                                                    warningCollectMutexMotionList.Add(warningInfo);
                                                    m_Logger.Info("判断集合类账户互斥议案票数不等于出席股数 结束");
                                                }
                                                #endregion
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // For a non-mutex collection row, the three counts must add up
                                    // exactly to attend_cnt. For example, with 10,000 attended,
                                    // 6,000 + 3,000 + 500 = 9,500 is reported. A total of 0 is
                                    // exempt, which is what updateWaiverStatus produces.
                                    decimal value =
                                        decimal.Parse(motionList.ElementAt(i).Holder_account_agree_cnt) +
                                        decimal.Parse(motionList.ElementAt(i).Holder_account_oppose_cnt) +
                                        decimal.Parse(motionList.ElementAt(i).Holder_account_waiver_cnt);
                                    // 判断集合账户投票数是否不符合规则
                                    if ((value > decimal.Parse(motionList.ElementAt(i).attend_cnt)) ||
                                        (value < decimal.Parse(motionList.ElementAt(i).attend_cnt)))
                                    {
                                        if (value != 0)
                                        {
                                            warningInfo.warningInfo = motionList.ElementAt(i).motion_no;
                                            motionList.ElementAt(i).WarningFalg = false;
                                            motionCollectWarningList.Add(warningInfo);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                #endregion
            }

            #region 拼接错误信息

            // 1.拼接并获取错误信息
            // 2.拼接录入表决信息错误和累积议案合计投票量不正确
            warnErrorInfo = "";
            // The condition contains both motionWarningList.Count > 0 and motionWarningList.Count
            // == 0, so the block is entered on every call and imageShowFlag becomes Visible. The
            // public callers set it back to Hidden when warnErrorInfo comes out empty.
            if ((motionWarningList.Count > 0) || (motionLiJiWarningList.Count > 0) || (warningMutexMotionList.Count > 0)
                || (motionCollectWarningList.Count > 0) || (cumulativeResultList.Count > 0) || (motionWarningList.Count == 0)
                || (warningCollectMutexMotionList.Count > 0))
            {
                m_Logger.Info("拼接错误信息 开始");
                imageShowFlag = "Visible";
                if (motionWarningList.Count > 0)
                {
                    m_Logger.Info("拼接录入表决信息为空错误信息 开始");
                    StringBuilder checkBoxList = new StringBuilder();
                    foreach (var motionInfo in motionWarningList)
                    {
                        checkBoxList.Append("、").Append(motionInfo.warningInfo);
                    }
                    // This drops the leading "、" added before the first number, so "、1、3" becomes
                    // "1、3".
                    checkBoxList.Remove(0, 1);
                    warnErrorInfo = "● 议案" + checkBoxList + "未录入表决数据，请检查！";
                    m_Logger.Info("拼接录入表决信息为空错误信息 结束");
                }

                #region 累积选举 计算投票数是否超过应投票数

                // The seat-count check runs only when no row was missing votes. This means the
                // message at 951 and the one at 1055 are never both produced, and the empty counts
                // flagged in the first pass never reach decimal.Parse.
                if (motionWarningList.Count == 0)
                {
                    for (int j = 0; j < motionList.Count; j++)
                    {
                        var rootNode = Context.rootNodeMotion.findNodeById(motionList.ElementAt(j).motion_id);
                        if (string.IsNullOrEmpty(motionList.ElementAt(j).aVoidFlag))
                        {
                            if (motionList.ElementAt(j).motion_type == Type_Y)
                            {
                                var parentMotionId = motionList.ElementAt(j).father_motion_id;
                                if (!string.IsNullOrEmpty(parentMotionId))
                                {
                                    CumulativeSelectPersonDTO cumulativeSelectPersonObj;

                                    #region 避免重复计算累积议案投票数 由cumulativeResultList集合给予控制
                                    // Each parent id gets exactly one entry in
                                    // cumulativeResultList. A later sibling increments the
                                    // existing tally. The first sibling creates the entry, taking
                                    // the motion number and seat count from the top-level parent
                                    // in the motion tree.
                                    if (
                                        cumulativeResultList.Count(e => e.father_motion_id == parentMotionId) ==
                                        1)
                                    {
                                        var index = cumulativeResultList.IndexOf(
                                            cumulativeResultList.Where(
                                                list => list.father_motion_id == parentMotionId)
                                                .FirstOrDefault());
                                        cumulativeSelectPersonObj = cumulativeResultList.ElementAt(index);
                                        if (decimal.Parse(
                                            motionList.ElementAt(j).Sum_motion_holder_vote_cnt) >
                                            0)
                                        {
                                            // Only children given more than zero ballots count
                                            // towards the number of candidates voted for.
                                            cumulativeSelectPersonObj.subMotion_vote_cnt++;
                                        }
                                    }
                                    else
                                    {
                                        cumulativeSelectPersonObj = new CumulativeSelectPersonDTO();
                                        cumulativeSelectPersonObj.father_motion_id =
                                            motionList.ElementAt(j).father_motion_id;
                                        cumulativeSelectPersonObj.father_motion_note =
                                            rootNode.findTopParentMotion().info.motion_no;
                                        cumulativeSelectPersonObj.select_person_num =
                                            rootNode.findTopParentMotion().info.select_person_num;
                                        cumulativeSelectPersonObj.result_selet_person = true;
                                        cumulativeSelectPersonObj.subMotion_id = new List<string>();
                                        cumulativeSelectPersonObj.subMotion_index = new List<int>();
                                        if (
                                            decimal.Parse(
                                                motionList.ElementAt(j).Sum_motion_holder_vote_cnt) >
                                            0)
                                        {
                                            cumulativeSelectPersonObj.subMotion_vote_cnt = 1;
                                        }
                                        else
                                        {
                                            cumulativeSelectPersonObj.subMotion_vote_cnt = 0;
                                        }
                                        cumulativeResultList.Add(cumulativeSelectPersonObj);
                                    }

                                    #endregion

                                    // Each child's row index is kept so that every sibling can be
                                    // flagged if the parent fails.
                                    cumulativeSelectPersonObj.subMotion_index.Add(j);
                                    cumulativeSelectPersonObj.subMotion_id.Add(motionList.ElementAt(j).motion_id);
                                    // 投票的子议案数超过应选人数时报错
                                    if (cumulativeSelectPersonObj.subMotion_vote_cnt >
                                        cumulativeSelectPersonObj.select_person_num)
                                    {
                                        cumulativeSelectPersonObj.result_selet_person = false;
                                    }
                                }
                            }
                        }
                    }

                    if (cumulativeResultList.Count > 0)
                    {
                        m_Logger.Info("投票数量超过应选人数 开始");
                        StringBuilder checkBoxList = null;
                        for (var i = 0; i < cumulativeResultList.Count(); i++)
                        {
                            if (!cumulativeResultList.ElementAt(i).result_selet_person)
                            {
                                // The first failing parent is appended without a separator and
                                // later ones with "、", so no trimming is needed.
                                if (checkBoxList == null)
                                {
                                    checkBoxList = new StringBuilder();
                                    checkBoxList.Append(cumulativeResultList.ElementAt(i).father_motion_note);
                                }
                                else
                                {
                                    checkBoxList.Append("、").Append(cumulativeResultList.ElementAt(i).father_motion_note);
                                }

                                for (int k = 0; k < cumulativeResultList.ElementAt(i).subMotion_index.Count; k++)
                                {
                                    motionList.ElementAt(cumulativeResultList.ElementAt(i).subMotion_index.ElementAt(k)).WarningFalg = false;
                                }
                            }
                        }
                        if (checkBoxList != null)
                        {
                            // This assigns rather than appends. That is safe because this branch
                            // runs only when the missing-votes message was not produced and
                            // warnErrorInfo is still empty.
                            warnErrorInfo = "● 议案" + checkBoxList + "投票数量超过应选人数，请检查！";
                        }
                        m_Logger.Info("投票数量超过应选人数 结束");
                    }
                }

                #endregion

                // From here on, each finding is added as its own bulleted sentence. Every message
                // after the first is preceded by "\r\n". The order is: collection totals,
                // cumulative sums, mutex agreements, then collection mutex totals.
                if (motionCollectWarningList.Count > 0)
                {
                    m_Logger.Info("拼接录入表决数据不等于出席股数 开始");
                    for (var i = 0; i < motionCollectWarningList.Count; i++)
                    {
                        if (string.IsNullOrEmpty(warnErrorInfo))
                        {
                            warnErrorInfo = "● 议案" + motionCollectWarningList.ElementAt(i).warningInfo +
                                            "录入表决数据不等于出席股数，请检查！";
                        }
                        else
                        {
                            warnErrorInfo = warnErrorInfo + "\r\n● 议案" + motionCollectWarningList.ElementAt(i).warningInfo +
                                            "录入表决数据不等于出席股数，请检查！";
                        }
                    }
                    m_Logger.Info("拼接录入表决数据不等于出席股数 结束");
                }
                if (motionLiJiWarningList.Count > 0)
                {
                    m_Logger.Info("拼接录入表决信息累积议案合计投票量不正确信息 开始");
                    for (var i = 0; i < motionLiJiWarningList.Count; i++)
                    {
                        if (string.IsNullOrEmpty(warnErrorInfo))
                        {
                            warnErrorInfo = "● 议案" + motionLiJiWarningList.ElementAt(i).warningInfo + "表决票数量录入有误，请检查！";
                        }
                        else
                        {
                            warnErrorInfo = warnErrorInfo + "\r\n● 议案" + motionLiJiWarningList.ElementAt(i).warningInfo + "表决票数量录入有误，请检查！";
                        }
                    }
                    m_Logger.Info("拼接录入表决信息累积议案合计投票量不正确信息 结束");
                }
                if (warningMutexMotionList.Count > 0)
                {
                    m_Logger.Info("拼接录入表决信息互斥议案出现两个以上同意错误信息 开始");
                    for (var i = 0; i < warningMutexMotionList.Count; i++)
                    {
                        var checkBoxList = new StringBuilder();
                        if (!string.IsNullOrEmpty(warningMutexMotionList.ElementAt(i).warningInfo))
                        {
                            // Splitting ",3,4" yields an empty first piece, which is skipped. The
                            // remaining numbers are joined with "、".
                            var arr = warningMutexMotionList.ElementAt(i).warningInfo.Split(',');
                            for (var k = 0; k < arr.Length; k++)
                            {
                                if (!string.IsNullOrEmpty(arr[k]))
                                {
                                    checkBoxList.Append("、").Append(arr[k]);
                                }
                            }
                            // This removes the separator added before the first motion number.
                            checkBoxList.Remove(0, 1);
                            if (string.IsNullOrEmpty(warnErrorInfo))
                            {
                                warnErrorInfo = "● 议案" + checkBoxList + "为互斥议案，不能同时投同意票，请检查！";
                            }
                            else
                            {
                                warnErrorInfo = warnErrorInfo + "\r\n● 议案" + checkBoxList + "为互斥议案，不能同时投同意票，请检查！";
                            }
                        }
                    }
                    m_Logger.Info("拼接录入表决信息互斥议案出现两个以上同意错误信息 结束");
                }
                if (warningCollectMutexMotionList.Count > 0)
                {
                    m_Logger.Info("拼接录入表决信息集合类账户互斥议案出现不等于出席股数错误信息 开始");
                    for (var i = 0; i < warningCollectMutexMotionList.Count; i++)
                    {
                        var checkBoxList = new StringBuilder();
                        if (!string.IsNullOrEmpty(warningCollectMutexMotionList.ElementAt(i).warningInfo))
                        {
                            var arr = warningCollectMutexMotionList.ElementAt(i).warningInfo.Split(',');
                            for (var k = 0; k < arr.Length; k++)
                            {
                                if (!string.IsNullOrEmpty(arr[k]))
                                {
                                    checkBoxList.Append("、").Append(arr[k]);
                                }
                            }
                            // This is the same trimming as for the agree-mutex message.
                            checkBoxList.Remove(0, 1);
                            if (string.IsNullOrEmpty(warnErrorInfo))
                            {
                                warnErrorInfo = "● 议案" + checkBoxList + "为互斥议案，所投票数不等于出席股数，请检查！";
                            }
                            else
                            {
                                warnErrorInfo = warnErrorInfo + "\r\n● 议案" + checkBoxList + "为互斥议案，所投票数不等于出席股数，请检查！";
                            }
                        }
                    }
                    m_Logger.Info("拼接录入表决信息集合类账户互斥议案出现不等于出席股数错误信息 结束");
                }
            }

            #endregion

            #endregion

            m_Logger.Info("校验页面输入表决信息是否正确 结束");
        }

        #endregion

        #region 保存议案信息

        /// <summary>
        ///     保存议案信息
        /// </summary>
        /// <returns></returns>
        private bool saveMotion(ref ObservableCollection<VoteTicketInputDTO> motionList,
            ref VoteTicketInputDTO holderInfo, MTGProgressVoteInputDTO _param)
        {
            // Here Type_Y 2 is the cumulative type and Type_N 1 the ordinary type, matching
            // getMotionList and checkMotion. Only rows that need a vote and are not voided are
            // written; all others are skipped.
            int Type_Y = 2, Type_N = 1;
            m_Logger.Info("保存议案信息 开始");
            var addMotionList = new ObservableCollection<VoteTicketInputEntity>();
            // 新增
            for (var i = 0; i < motionList.Count; i++)
            {
                var saveMotionObj = new VoteTicketInputEntity();

                #region 是需要表决的议案，将需要新增的表决插入到addMotionList集合中

                if ((motionList.ElementAt(i).need_vote == 1) && (string.IsNullOrEmpty(motionList.ElementAt(i).aVoidFlag)))
                {
                    saveMotionObj.meeting_id = _param.meeting_id;
                    saveMotionObj.holder_name = holderInfo.holder_name;
                    saveMotionObj.if_collection_account = holderInfo.if_collection_account;
                    saveMotionObj.certificate_id = holderInfo.certificate_id;
                    saveMotionObj.a_b_distinguish = holderInfo.a_b_distinguish;
                    saveMotionObj.security_account = holderInfo.min_security_account;
                    saveMotionObj.motion_id = motionList.ElementAt(i).motion_id;
                    // Cumulative rows and collection-account rows are stored with a null
                    // vote_status, because their counts carry the vote.
                    if ((motionList.ElementAt(i).motion_type == Type_Y)
                        || (motionList.ElementAt(i).if_collection_account == 1))
                    {
                        saveMotionObj.vote_status = null;
                    }
                    else
                    {
                        saveMotionObj.vote_status = motionList.ElementAt(i).Vote_status;
                    }
                    // Ordinary rows and cumulative parents store 0 here. Only cumulative children
                    // store their entered ballots, with commas removed first, so "1,200" is stored
                    // as 1200.
                    if ((motionList.ElementAt(i).motion_type == Type_N)
                        || (motionList.ElementAt(i).motion_type == (int)Constant.MotionType.General)
                        || ((motionList.ElementAt(i).motion_type == Type_Y)
                            && string.IsNullOrEmpty(motionList.ElementAt(i).father_motion_id)))
                        //如果是普通议案或者累积父议案则为0
                    {
                        saveMotionObj.sum_motion_holder_vote_cnt = 0;
                    }
                    else
                    {
                        saveMotionObj.sum_motion_holder_vote_cnt =
                            decimal.Parse(motionList.ElementAt(i).Sum_motion_holder_vote_cnt.Replace(",", ""));
                    }
                    if ((motionList.ElementAt(i).motion_type == Type_Y)
                        || (motionList.ElementAt(i).if_collection_account == 0))
                    {
                        if (motionList.ElementAt(i).motion_type == Type_Y)
                        {
                            saveMotionObj.holder_account_agree_cnt = 0;
                            saveMotionObj.holder_account_oppose_cnt = 0;
                            saveMotionObj.holder_account_waiver_cnt = 0;
                        }
                        else
                        {
                            // For a non-collection ordinary row, the status decides which count
                            // receives all the attended shares: 0 goes to oppose, 1 to agree and 2
                            // to waiver. For example, status 1 with "10,000" attended stores agree
                            // 10000. Any other status leaves the three counts unassigned.
                            if (saveMotionObj.vote_status == 0)
                            {
                                saveMotionObj.holder_account_agree_cnt = 0;
                                saveMotionObj.holder_account_oppose_cnt =
                                    decimal.Parse(motionList.ElementAt(i).attend_cnt);
                                saveMotionObj.holder_account_waiver_cnt = 0;
                            }
                            else if (saveMotionObj.vote_status == 1)
                            {
                                saveMotionObj.holder_account_agree_cnt =
                                    decimal.Parse(motionList.ElementAt(i).attend_cnt);
                                saveMotionObj.holder_account_oppose_cnt = 0;
                                saveMotionObj.holder_account_waiver_cnt = 0;
                            }
                            else if (saveMotionObj.vote_status == 2)
                            {
                                saveMotionObj.holder_account_agree_cnt = 0;
                                saveMotionObj.holder_account_oppose_cnt = 0;
                                saveMotionObj.holder_account_waiver_cnt =
                                    decimal.Parse(motionList.ElementAt(i).attend_cnt);
                            }
                        }
                    }
                    else
                    {
                        if (motionList.ElementAt(i).motion_type == Type_Y)
                        {
                            saveMotionObj.holder_account_agree_cnt = 0;
                            saveMotionObj.holder_account_oppose_cnt = 0;
                            saveMotionObj.holder_account_waiver_cnt = 0;
                        }
                        else
                        {
                            // Collection-account ordinary rows store the three entered counts,
                            // with grouping commas removed before parsing.
                            saveMotionObj.holder_account_agree_cnt =
                                decimal.Parse(motionList.ElementAt(i).Holder_account_agree_cnt.Replace(",", ""));
                            saveMotionObj.holder_account_oppose_cnt =
                                decimal.Parse(motionList.ElementAt(i).Holder_account_oppose_cnt.Replace(",", ""));
                            saveMotionObj.holder_account_waiver_cnt =
                                decimal.Parse(motionList.ElementAt(i).Holder_account_waiver_cnt.Replace(",", ""));
                        }
                    }
                    saveMotionObj.update_user = Context.username;
                    saveMotionObj.create_user = Context.username;

                    #region 查询当前股东和A/B股类别是否已经录过表决信息

                    // This re-reads this holder's stored rows to find whether the motion already
                    // has a vote. A non-empty vote_status_name or any non-empty count makes
                    // vateCntFalg non-zero. The value is only tested against zero, and the query
                    // runs once per saved row.
                    var checkMotionVoteList = dao.getMotionList(saveMotionObj);
                    int vateCntFalg = 0;
                    foreach (var checkMotionVote in checkMotionVoteList)
                    {
                        if (checkMotionVote.motion_id == saveMotionObj.motion_id)
                        {
                            // 撤销撤成功的附加条件为vote_status_name有值
                            if (!string.IsNullOrEmpty(checkMotionVote.vote_status_name))
                            {
                                vateCntFalg = checkMotionVoteList.Count;
                                break;
                            }
                            // 避免本表已添加数据时录入vote_cnt_flag清零
                            if ((string.IsNullOrEmpty(checkMotionVote.holder_account_agree_cnt.ToString())) &&
                                (string.IsNullOrEmpty(checkMotionVote.holder_account_oppose_cnt.ToString())) &&
                                (string.IsNullOrEmpty(checkMotionVote.holder_account_waiver_cnt.ToString())) &&
                                (string.IsNullOrEmpty(checkMotionVote.sum_motion_holder_vote_cnt.ToString())))
                            {
                                continue;
                            }
                            vateCntFalg = checkMotionVoteList.Count;
                            break;
                        }
                    }
                    // Motions without an existing vote are written with vote_cnt_flag 0. The
                    // others take the flag that saveMotionInfo or saveAndNextMotion read through
                    // checkCnt.
                    if (vateCntFalg == 0)
                    {
                        saveMotionObj.vote_cnt_flag = 0;
                    }
                    else
                    {
                        saveMotionObj.vote_cnt_flag = _param.vote_cnt_flag;
                    }
                    #endregion

                    addMotionList.Add(saveMotionObj);
                }

                #endregion
            }

            #region 查询当前股东信息

            var queryHolderObj = new VoteTicketInputEntity();
            queryHolderObj.holder_name = holderInfo.holder_name;
            queryHolderObj.certificate_id = holderInfo.certificate_id;
            queryHolderObj.a_b_distinguish = holderInfo.a_b_distinguish;
            queryHolderObj.meeting_id = _param.meeting_id;
            dao.getHolderInfo(queryHolderObj);

            #endregion

            m_Logger.Info("保存议案信息 结束");
            // All collected rows go to the DAO in a single call, and its boolean is the method's
            // result. An empty collection is still passed on.
            return dao.insertVoteDetail(addMotionList);
        }

        #endregion

        #region 校验点击关闭是否有信息更改

        /// <summary>
        ///     校验点击关闭是否有信息更改
        /// </summary>
        /// <returns></returns>
        public int checkClose(ref ObservableCollection<VoteTicketInputDTO> motionList)
        {
            // In this method, motion types 1 and 0 are compared by Vote_status and the agree,
            // oppose and abstain counts, and type 2 by cumulative count. Rows of other types count
            // as changed. The method returns 0 when nothing differs and -1 otherwise.
            int Type_Y = 1, Type_Q = 2;
            m_Logger.Info("校验点击关闭是否有信息更改 开始");
            // Rows are matched to resultList by position, so both lists must be in the same order
            // and resultList must have at least as many rows. An empty motionList returns 0. Text
            // is compared exactly, so "1,000" and "1000" count as different.
            var endFlag = 0;
            for (var i = 0; i < motionList.Count; i++)
            {
                if ((((motionList.ElementAt(i).motion_type == Type_Y)
                      || (motionList.ElementAt(i).motion_type == (int)Constant.MotionType.General))
                     && ((motionList.ElementAt(i).Vote_status == resultList.ElementAt(i).Vote_status))
                     && (motionList.ElementAt(i).Holder_account_agree_cnt == resultList.ElementAt(i).Holder_account_agree_cnt)
                     && (motionList.ElementAt(i).Holder_account_oppose_cnt == resultList.ElementAt(i).Holder_account_oppose_cnt)
                     && (motionList.ElementAt(i).Holder_account_waiver_cnt == resultList.ElementAt(i).Holder_account_waiver_cnt))
                    || ((motionList.ElementAt(i).motion_type == Type_Q)
                        && ((motionList.ElementAt(i).Sum_motion_holder_vote_cnt ==
                             resultList.ElementAt(i).Sum_motion_holder_vote_cnt))))
                {
                    endFlag = 0;
                }
                else
                {
                    endFlag = -1;
                    break;
                }
            }
            m_Logger.Info("校验点击关闭是否有信息更改 结束");
            return endFlag;
        }

        #endregion

        #region 议案累积选举修改议案信息显示状态

        /// <summary>
        ///     议案累积选举修改议案信息显示状态
        /// </summary>
        /// <returns></returns>
        public void changeMotionList(ref ObservableCollection<VoteTicketInputDTO> motionList, VoteTicketInputDTO motionInfo
            , ref VoteTicketInputDTO holderInfo)
        {
            // The method is meant for a cumulative child whose count has changed. It re-sums every
            // row sharing that child's father_motion_id, including the child itself when the child
            // is in motionList.
            decimal sum = 0;
            #region 计算累计议案的累计总数

            for (var i = 0; i < motionList.Count; i++)
            {
                if ((!string.IsNullOrEmpty((motionList.ElementAt(i)).father_motion_id))
                    && (!string.IsNullOrEmpty(motionInfo.father_motion_id)) &&
                    (motionInfo.father_motion_id.Equals(
                        (motionList.ElementAt(i)).father_motion_id)))
                {
                    // 避免非法字符抛异常
                    if (
                        string.IsNullOrEmpty(
                            motionList.ElementAt(i).Sum_motion_holder_vote_cnt))
                    {
                        // An empty count adds nothing, so a partly filled group still produces a
                        // remaining figure.
                        sum += 0;
                    }
                    else
                    {
                        sum +=
                            decimal.Parse(motionList.ElementAt(i).Sum_motion_holder_vote_cnt);
                    }
                }
            }

            #endregion

            #region 修改页面提示信息

            // The parent must be present in motionList. If it is not, IndexOf returns -1 and
            // ElementAt throws ArgumentOutOfRangeException.
            var i_list = motionList.IndexOf(
                motionList.Where(list => list.motion_id == motionInfo.father_motion_id).FirstOrDefault());

            // The cap is attended shares times seats. For example, "1,000" × 3 gives 3,000.
            var motionMaxValue = decimal.Parse(holderInfo.attend_cnt)*
                                 motionList.ElementAt(i_list).select_person_num;
            var surplus = "";
            // An equal total shows "0". Under the cap, the remainder shows with flag 0. Over the
            // cap, the result is negative, e.g. 3,000 − 3,300 gives "-300", and flag 1 marks the
            // overrun.
            if (motionMaxValue == sum)
            {
                surplus = "0";
                motionList.ElementAt(i_list).Surplus_cnt_flag = 0;
            }
            else
            {
                surplus = (motionMaxValue - sum).ToString("#,##0");
                if(motionMaxValue > sum)
                {
                    motionList.ElementAt(i_list).Surplus_cnt_flag = 0;
                }
                else
                {
                    motionList.ElementAt(i_list).Surplus_cnt_flag = 1;
                }
            }
            motionList.ElementAt(i_list).SurplusCnt = "剩余票数：" + surplus;
            #endregion
        }

        #endregion

        #region 删除网络导入数据，并更新会议进度

        /// <summary>
        /// 删除网络导入数据，并更新会议进度
        /// </summary>
        public void delNetDatas(MEETING_PROCESS MeetingProcess)
        {
            m_Logger.Info("现场表决票录入 删除网络导入数据，并更新会议进度 开始");
            // 现场表决票录入，一旦第一次提交就删除网络导入信息，防止混乱
            var voteInputDAO = new VoteTicketInputDAO();
            // This deletes all network-imported vote data for Context.currentMeetingID. It does
            // not use any dialog parameter.
            voteInputDAO.delNetAllDatas(Context.currentMeetingID);

            //进度处在网络投票管理或者网络投票统计时，要重置会议进度，避免混乱
            if (Context.currentMeetingProcess >
                Common.Constant.MEETING_PROCESS.NETWORK_VOTE)
            {
                // This runs only when the stored progress is past NETWORK_VOTE. It sets the saved
                // progress back to NETWORK_VOTE and then updates the UI progress to the stage the
                // caller passes in.
                var services = new ComProcessServices();
                services.updateMeetingProcess(Context.currentMeetingID, Common.Constant.MEETING_PROCESS.NETWORK_VOTE, false);
                services.updateUIMeetingProcess(Context.currentMeetingID, MeetingProcess);
            }
            m_Logger.Info("现场表决票录入 删除网络导入数据，并更新会议进度 结束");
        }

        #endregion

        #region 查询网络导入数据

        /// <summary>
        /// 查询网络导入数据
        /// </summary>
        public int selectAllNetDatas()
        {
            // This returns 1 when any network-imported motion rows exist for the current meeting,
            // and 0 for a null or empty result. The save paths use it to decide whether to ask
            // before deleting.
            m_Logger.Info("现场表决票录入 查询网络导入数据 开始");
            var netMotionList = new ObservableCollection<VoteTicketInputEntity>();
            var voteInputDAO = new VoteTicketInputDAO();
            netMotionList = voteInputDAO.selectNetMotionAllDatas(Context.currentMeetingID);
            if (netMotionList != null && netMotionList.Count > 0)
            {
                m_Logger.Info("现场表决票录入 查询网络导入数据 结束");
                return 1;
            }
            else
            {
                m_Logger.Info("现场表决票录入 查询网络导入数据 结束");
                return 0;
            }
        }

        #endregion
    }
}
