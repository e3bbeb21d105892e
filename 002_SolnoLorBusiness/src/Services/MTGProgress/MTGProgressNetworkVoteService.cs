/*
 * Backs a meeting's network-vote screen: it loads stored network and minority-holder vote totals,
 * recalculates them as A and B share inputs change, builds the per-motion list with entry status
 * and ratios, checks input before submit, and writes totals back. setVoteTotalNetData seeds
 * private snapshot fields that the update methods later compare against, so it must run before
 * them on the same instance. loadMotionInfo emits top-level motions and recurses through
 * makeChildrenMotionInfo to place each child right after its parent. Every branch reads shared
 * Context state: the current meeting, the A/B share mode and the motion tree.
 */
using log4net;
using System;
using System.Collections.ObjectModel;
using SolnoLor.Business.Common;
using SolnoLor.Business.Common.Services;
using VOUI.Controls;
using SolnoLor.Business.DAO.MTGProgress;
using SolnoLor.Business.DTO.MTGProgress;
using SolnoLor.Business.Entity.Dialogs;
using SolnoLor.Business.Entity.MTGProgress;
using SolnoLor.Business.Entity.SingleTable;

namespace SolnoLor.Business.Services.MTGProgress
{
    /// <summary>
    /// Snapshots live per instance, so a new instance starts every one at zero, and its first
    /// update call treats any nonzero A or B input as a change.
    /// </summary>
    public class MTGProgressNetworkVoteService
    {
        /// <summary>
        /// The logger takes its name from BusinessModule rather than from this class, so its
        /// entries fall under that module's log category.
        /// </summary>
        public readonly ILog m_Logger = LogManager.GetLogger(typeof(BusinessModule));

        /// <summary>
        /// Every method uses this DAO except loadMotionInfo, which creates its own local instance;
        /// makeChildrenMotionInfo, which loadMotionInfo calls, still goes through this field.
        /// </summary>
        private MTGProgressNetworkVoteDAO dao = new MTGProgressNetworkVoteDAO();

        #region socket-实时更新自动算
        //定义公共遍历实时特殊处理
        private decimal AnetCnt;//网络历史总股数
        /// <summary>
        /// Each B field mirrors the A field above it for the B share class. The pairs are compared
        /// together, so a change in either class triggers recomputation of the combined total.
        /// </summary>
        private decimal BnetCnt;
        private decimal AnetPeo;//网络历史总人数
        private decimal BnetPeo;
        /// <summary>
        /// The ratio snapshots are written only by setVoteTotalNetData; the update methods
        /// recompute ratios from counts instead of comparing them.
        /// </summary>
        private decimal AnetRatio;//网络投票比例
        private decimal BnetRatio;

        /// <summary>
        /// Minority-holder snapshots are read and refreshed only by updateNetworkVoteMin; the
        /// network snapshots above serve updateNetworkVote.
        /// </summary>
        private decimal AminCnt;//中小股东
        private decimal BminCnt;
        private decimal AminPeo;
        private decimal BminPeo;
        private decimal AminRatio;
        private decimal BminRatio;

        //接收websocket对象
        public void setVoteTotalNetData(ref MTGProgressNetworkVoteDTO voteTotalNet)
        {
            // The caller's reference is replaced with a new DTO, so any object the caller held
            // before is left untouched and every field starts from the DTO's defaults.
            voteTotalNet = new MTGProgressNetworkVoteDTO();
            // Reads by Context.currentMeetingID. There is no meeting-id parameter, so the context
            // must already point at the meeting being shown.
            networkVoteInfoEntity netGet = dao.getNetworkVoteInfo(Context.currentMeetingID);
            if (netGet != null)
            {
                voteTotalNet.a_network_vote_shares_cnt = netGet.a_network_vote_shares_cnt.ToString();
                voteTotalNet.a_network_vote_holder_cnt = netGet.a_network_vote_holder_cnt.ToString();
                // Ratios are rounded to four decimals before conversion, e.g. 12.345678 becomes
                // "12.3457"; counts are converted unrounded.
                voteTotalNet.a_network_vote_ratio = Math.Round(netGet.a_network_vote_ratio, 4).ToString();
                voteTotalNet.b_network_vote_shares_cnt = netGet.b_network_vote_shares_cnt.ToString();
                voteTotalNet.b_network_vote_holder_cnt = netGet.b_network_vote_holder_cnt.ToString();
                voteTotalNet.b_network_vote_ratio = Math.Round(netGet.b_network_vote_ratio, 4).ToString();
                // The combined totals are copied as stored, not recomputed from the A and B
                // values.
                voteTotalNet.network_vote_shares_cnt = netGet.network_vote_shares_cnt.ToString();
                voteTotalNet.network_vote_holder_cnt = netGet.network_vote_holder_cnt.ToString();
                voteTotalNet.network_vote_ratio = Math.Round(netGet.network_vote_ratio, 4).ToString();
                voteTotalNet.a_min_holder_vote_shares_cnt = netGet.a_min_holder_vote_shares_cnt.ToString();
                voteTotalNet.a_min_holder_vote_holder_cnt = netGet.a_min_holder_vote_holder_cnt.ToString();
                voteTotalNet.a_min_holder_vote_ratio = Math.Round(netGet.a_min_holder_vote_ratio, 4).ToString();
                voteTotalNet.b_min_holder_vote_shares_cnt = netGet.b_min_holder_vote_shares_cnt.ToString();
                voteTotalNet.b_min_holder_vote_holder_cnt = netGet.b_min_holder_vote_holder_cnt.ToString();
                voteTotalNet.b_min_holder_vote_ratio = Math.Round(netGet.b_min_holder_vote_ratio, 4).ToString();
                voteTotalNet.min_holder_vote_shares_cnt = netGet.min_holder_vote_shares_cnt.ToString();
                voteTotalNet.min_holder_vote_holder_cnt = netGet.min_holder_vote_holder_cnt.ToString();
                voteTotalNet.min_holder_vote_ratio = Math.Round(netGet.min_holder_vote_ratio, 4).ToString();
                //websocket特殊处理【公共遍历，用来判断修改或者保存接收值的变化】
                AnetCnt = ComDecisNullServices.getStringData(voteTotalNet.a_network_vote_shares_cnt);
                BnetCnt = ComDecisNullServices.getStringData(voteTotalNet.b_network_vote_shares_cnt);
                AnetPeo = ComDecisNullServices.getStringData(voteTotalNet.a_network_vote_holder_cnt);
                BnetPeo = ComDecisNullServices.getStringData(voteTotalNet.b_network_vote_holder_cnt);
                AnetRatio = ComDecisNullServices.getStringData(voteTotalNet.a_network_vote_ratio);
                BnetRatio = ComDecisNullServices.getStringData(voteTotalNet.b_network_vote_ratio);
                AminCnt = ComDecisNullServices.getStringData(voteTotalNet.a_min_holder_vote_shares_cnt);
                BminCnt = ComDecisNullServices.getStringData(voteTotalNet.b_min_holder_vote_shares_cnt);
                AminPeo = ComDecisNullServices.getStringData(voteTotalNet.a_min_holder_vote_holder_cnt);
                BminPeo = ComDecisNullServices.getStringData(voteTotalNet.b_min_holder_vote_holder_cnt);
                AminRatio = ComDecisNullServices.getStringData(voteTotalNet.a_min_holder_vote_ratio);
                BminRatio = ComDecisNullServices.getStringData(voteTotalNet.b_min_holder_vote_ratio);
            }
            else
            {
                // With no stored row, counts are null and ratios are "0.0000". The snapshot fields
                // are not touched in this branch, so they keep whatever a previous call left, or
                // zero on a fresh instance.
                voteTotalNet.a_network_vote_shares_cnt = null;
                voteTotalNet.a_network_vote_holder_cnt = null;
                voteTotalNet.a_network_vote_ratio = "0.0000";
                voteTotalNet.b_network_vote_shares_cnt = null;
                voteTotalNet.b_network_vote_holder_cnt = null;
                voteTotalNet.b_network_vote_ratio = "0.0000";
                voteTotalNet.network_vote_shares_cnt = null;
                voteTotalNet.network_vote_holder_cnt = null;
                voteTotalNet.network_vote_ratio = "0.0000";
                voteTotalNet.a_min_holder_vote_shares_cnt = null;
                voteTotalNet.a_min_holder_vote_holder_cnt = null;
                voteTotalNet.a_min_holder_vote_ratio = "0.0000";
                voteTotalNet.b_min_holder_vote_shares_cnt = null;
                voteTotalNet.b_min_holder_vote_holder_cnt = null;
                voteTotalNet.b_min_holder_vote_ratio = "0.0000";
                voteTotalNet.min_holder_vote_shares_cnt = null;
                voteTotalNet.min_holder_vote_holder_cnt = null;
                voteTotalNet.min_holder_vote_ratio = "0.0000";
            }
            // Compares the configured mode string with the enum value's hash code as text; for an
            // int-backed enum that hash is its numeric value. Only the combined A+B mode shows the
            // separate A and B rows.
            if (Context.a_b_distinguish.Equals(AShareType.AB_Type.ALL_Distinguish.GetHashCode().ToString()))
            {
                voteTotalNet.netAVisFlg = "Visible";
                voteTotalNet.netBVisFlg = "Visible";
                voteTotalNet.minAVisFlg = "Visible";
                voteTotalNet.minBVisFlg = "Visible";
            }
            else
            {
                // In single-class modes the per-class rows collapse, and entityFormatManage and
                // updateNetWorkVoteInfo fill that class's fields from the totals instead.
                voteTotalNet.netAVisFlg = "Collapsed";
                voteTotalNet.netBVisFlg = "Collapsed";
                voteTotalNet.minAVisFlg = "Collapsed";
                voteTotalNet.minBVisFlg = "Collapsed";
            }
        }
        #endregion

        #region button禁用
        /// <summary>
        /// 画面检查
        /// </summary>
        /// <returns></returns>
        public int submitVoteNetInfo(string id, MTGProgressNetworkVoteDTO voteTotalNet, ObservableCollection<MTGProgressNetworkVoteDTO> voteTotalNetList)
        {
            m_Logger.Info("画面必入力项检测 开始");
            networkVoteInfoEntity networkVote = new networkVoteInfoEntity();
            // Returns 1 when total shares or total holders are empty or the total ratio is null,
            // and 0 otherwise. The ratio is tested for null only, so an empty ratio string passes.
            if (string.IsNullOrEmpty(voteTotalNet.network_vote_shares_cnt) ||
                 string.IsNullOrEmpty(voteTotalNet.network_vote_holder_cnt) ||
                 voteTotalNet.network_vote_ratio == null
                )
            {
                m_Logger.Info("画面必入力项检测 错误");
                return 1;
            }
            m_Logger.Info("画面必入力项检测 结束");
            return 0;
        }

        /// <summary>
        /// 画面发布检查
        /// </summary>
        /// <param name="id"></param>
        /// <param name="voteTotalNet"></param>
        /// <param name="voteTotalNetList"></param>
        /// <returns></returns>
        public int submitVoteNetInfoMontion(string id, MTGProgressNetworkVoteDTO voteTotalNet, ObservableCollection<MTGProgressNetworkVoteDTO> voteTotalNetList)
        {
            // Result codes: 2 when required totals are missing (the same test for which
            // submitVoteNetInfo returns 1), 1 when at least one motion is unentered and the user
            // answered the dialog with OK or Cancel, and 0 otherwise.
            int flag = 0;
            if (string.IsNullOrEmpty(voteTotalNet.network_vote_shares_cnt) ||
                 string.IsNullOrEmpty(voteTotalNet.network_vote_holder_cnt) ||
                 voteTotalNet.network_vote_ratio == null
                )
            {
                m_Logger.Info("画面必入力项检测 错误");
                return 2;
            }
            m_Logger.Info("画面是否存在未录入项 开始");
            // Scans the whole list without stopping early. flag only records whether any row has
            // vote_entry_state_flg 1, the not-entered state set while loading. Rows at 0
            // (top-level cumulative or not votable) and rows at 2 or 3 do not count.
            for (int i = 0; i < voteTotalNetList.Count; i++)
            {
                if (voteTotalNetList[i].vote_entry_state_flg == 1)
                {
                    flag = 1;
                }
            }
            if (flag == 1)
            {
                // The question text comes from MessageInfo under code Q0009 and is shown with OK
                // and Cancel buttons.
                MessageBoxResult result = Utility.ShowMessage(MessageInfo.getMessageInfo("Q0009"),
                     MessageBoxButton.OKCancel, okTooltip: "操作提示", okContent: "确认", cancelContent: "取消",
                      yesContent: "是", noContent: "否"
                    );
                // OK and Cancel both return 1, so either answer gives the caller the same code;
                // any other result falls through to 0.
                if (result.Equals(MessageBoxResult.Cancel)||result.Equals(MessageBoxResult.OK))
                {
                    return 1;
                }
            }
            m_Logger.Info("画面是否存在未录入项 结束");
            return 0;
        }
        #endregion

        /// <summary>
        /// 加载议案列表
        /// </summary>
        /// <param name="meetingId">会议ID</param>
        /// <param name="motionInfoDTOList">加载出的DTO集合</param>
        public void loadMotionInfo(string meetingId, ref ObservableCollection<MTGProgressNetworkVoteDTO> motionInfoDTOList, ref MTGProgressNetworkVoteDTO voteTotalNetDTO)
        {
            // need_vote is compared with this 1 to decide whether a motion is put to a network
            // vote; children make the same test against decimal.One.
            int mincnt = 1;
            MTGProgressNetworkVoteDAO dao = new MTGProgressNetworkVoteDAO();
            // Loads the motions by the meetingId argument, while each row's vote data below is
            // read by Context.currentMeetingID, so both must name the same meeting.
            ObservableCollection<MTGProgressNetworkVoteEntity> motionInfoEntityList = dao.GetMotionInfoList(meetingId);
            // A null or empty list leaves motionInfoDTOList unchanged: no rows are cleared or
            // added.
            if (motionInfoEntityList != null && motionInfoEntityList.Count > 0)
            {
                m_Logger.Info("网络表决_数据库读取成功!");
                foreach (MTGProgressNetworkVoteEntity motionInfoEntity in motionInfoEntityList)
                {
                    VoteTotalNetInputEntity entity = new VoteTotalNetInputEntity();
                    // This loop handles only motions without a father id. Every child is reached
                    // through makeChildrenMotionInfo, so an entity whose father id names no loaded
                    // motion never appears in the list.
                    if (string.IsNullOrEmpty(motionInfoEntity.father_motion_id))
                    {
                        MTGProgressNetworkVoteDTO motionInfoDTO = new MTGProgressNetworkVoteDTO();
                        motionInfoDTO.level = 0;
                        motionInfoDTO.motion_id = motionInfoEntity.motion_id;
                        motionInfoDTO.motion_no = motionInfoEntity.motion_no;
                        motionInfoDTO.motion_name = motionInfoEntity.motion_name;
                        motionInfoDTO.motion_type_name = motionInfoEntity.motion_type_name;
                        // motion_type is a decimal on the entity and is truncated to int for
                        // comparison with Constant.MotionType.
                        motionInfoDTO.motion_type = decimal.ToInt32(motionInfoEntity.motion_type);
                        motionInfoDTO.agree_cnt = motionInfoEntity.agree_cnt.ToString();
                        motionInfoDTO.oppose_cnt = motionInfoEntity.oppose_cnt.ToString();
                        motionInfoDTO.waiver_cnt = motionInfoEntity.waiver_cnt.ToString();
                        motionInfoDTO.not_vote_cnt = motionInfoEntity.not_vote_cnt.ToString();
                        // A null result here is treated the same as a row whose vote fields are
                        // all null: the motion counts as not entered.
                        entity = dao.getVoteNetInfo(Context.currentMeetingID, motionInfoDTO.motion_id);
                        #region 定状态
                            // A top-level cumulative motion gets no totals or status: counts are
                            // blanked, the button is disabled and the flag is 0, so it never
                            // triggers the unentered-motion prompt. Its children are still built
                            // and carry their own status.
                            if (motionInfoDTO.motion_type == (int)Constant.MotionType.Cumulative)
                        {
                            motionInfoDTO.button_Enabled = false;
                            // Blank strings, not "--", set a top-level cumulative row apart from a
                            // motion that is not put to network vote.
                            motionInfoDTO.vote_shares_cnt = "";
                            motionInfoDTO.need_vote_shares_cnt = "";
                            motionInfoDTO.vote_entry_state = "--";
                            motionInfoDTO.vote_entry_state_tip = "";
                            motionInfoDTO.vote_entry_state_flg = 0;
                            motionInfoDTO.agree_cnt = "";
                            motionInfoDTO.agree_ratio = "";
                            motionInfoDTO.oppose_cnt = "";
                            motionInfoDTO.oppose_ratio = "";
                            motionInfoDTO.waiver_cnt = "";
                            motionInfoDTO.waiver_ratio = "";
                            motionInfoDTO.not_vote_cnt = "";
                            motionInfoDTO.not_vote_cnt_ratio = "";
                        }
                        else
                        {
                            // Entry state is three-way over the vote fields that matter for the
                            // mode. Mode A reads the a_net, minority and all_net groups, mode B
                            // swaps in b_net, and any other mode needs all four groups. All null
                            // or no row gives 1 (not entered), all present gives 2 (entered), and
                            // any mix gives 3 (continue entering).
                            if (Context.a_b_distinguish.Equals(AShareType.AB_Type.A_Distinguish.GetHashCode().ToString()))
                            {
                                // Example in mode A: agree, oppose, waiver and not-vote filled for
                                // a_net and all_net but minority fields empty is neither all null
                                // nor all present, so the row gets flag 3.
                                if (entity == null ||
                                    (entity.a_net_agree_cnt == null && entity.a_net_not_vote_cnt == null &&
                                    entity.a_net_oppose_cnt == null && entity.a_net_waiver_cnt == null &&
                                    entity.net_min_holder_agree_cnt == null && entity.net_min_holder_not_vote_cnt == null &&
                                    entity.net_min_holder_oppose_cnt == null && entity.net_min_holder_waiver_cnt == null &&
                                     entity.all_net_agree_cnt == null && entity.all_net_not_vote_cnt == null &&
                                     entity.all_net_oppose_cnt == null && entity.all_net_waiver_cnt == null)
                                    )
                                {
                                    motionInfoDTO.vote_entry_state_flg = 1;
                                    // States 1 and 2 share the same label and differ only in
                                    // tooltip and flag; state 3 has its own label.
                                    motionInfoDTO.vote_entry_state = " 录入";
                                    motionInfoDTO.vote_entry_state_tip = "此议案未录入";
                                }
                                else if (entity.a_net_agree_cnt != null && entity.a_net_not_vote_cnt != null &&
                                    entity.a_net_oppose_cnt != null && entity.a_net_waiver_cnt != null &&
                                    entity.net_min_holder_agree_cnt != null && entity.net_min_holder_not_vote_cnt != null &&
                                    entity.net_min_holder_oppose_cnt != null && entity.net_min_holder_waiver_cnt != null &&
                                     entity.all_net_agree_cnt != null && entity.all_net_not_vote_cnt != null &&
                                     entity.all_net_oppose_cnt != null && entity.all_net_waiver_cnt != null)
                                {
                                    motionInfoDTO.vote_entry_state_flg = 2;
                                    motionInfoDTO.vote_entry_state = " 录入";
                                    motionInfoDTO.vote_entry_state_tip = "此议案已录入";
                                }
                                else
                                {
                                    motionInfoDTO.vote_entry_state_flg = 3;
                                    motionInfoDTO.vote_entry_state = " 继续录入";
                                    motionInfoDTO.vote_entry_state_tip = "此议案可继续录入";
                                }
                            }
                            else if (Context.a_b_distinguish.Equals(AShareType.AB_Type.B_Distinguish.GetHashCode().ToString()))
                            {
                                // Mode B applies the same three states, with the b_net group in
                                // place of a_net.
                                if (entity == null ||
                                    (entity.b_net_agree_cnt == null && entity.b_net_not_vote_cnt == null &&
                                    entity.b_net_oppose_cnt == null && entity.b_net_waiver_cnt == null &&
                                    entity.net_min_holder_agree_cnt == null && entity.net_min_holder_not_vote_cnt == null &&
                                    entity.net_min_holder_oppose_cnt == null && entity.net_min_holder_waiver_cnt == null &&
                                     entity.all_net_agree_cnt == null && entity.all_net_not_vote_cnt == null &&
                                     entity.all_net_oppose_cnt == null && entity.all_net_waiver_cnt == null)
                                    )
                                {
                                    motionInfoDTO.vote_entry_state_flg = 1;
                                    motionInfoDTO.vote_entry_state = " 录入";
                                    motionInfoDTO.vote_entry_state_tip = "此议案未录入";
                                }
                                else if (entity.b_net_agree_cnt != null && entity.b_net_not_vote_cnt != null &&
                                    entity.b_net_oppose_cnt != null && entity.b_net_waiver_cnt != null &&
                                    entity.net_min_holder_agree_cnt != null && entity.net_min_holder_not_vote_cnt != null &&
                                    entity.net_min_holder_oppose_cnt != null && entity.net_min_holder_waiver_cnt != null &&
                                     entity.all_net_agree_cnt != null && entity.all_net_not_vote_cnt != null &&
                                     entity.all_net_oppose_cnt != null && entity.all_net_waiver_cnt != null)
                                {
                                    motionInfoDTO.vote_entry_state_flg = 2;
                                    motionInfoDTO.vote_entry_state = " 录入";
                                    motionInfoDTO.vote_entry_state_tip = "此议案已录入";
                                }
                                else
                                {
                                    motionInfoDTO.vote_entry_state_flg = 3;
                                    motionInfoDTO.vote_entry_state = " 继续录入";
                                    motionInfoDTO.vote_entry_state_tip = "此议案可继续录入";
                                }
                            }
                            else
                            {
                                // This fallback covers the combined mode and any other mode
                                // string, and requires the A and B groups together.
                                if (entity == null ||
                                    (entity.a_net_agree_cnt == null && entity.a_net_not_vote_cnt == null &&
                                    entity.a_net_oppose_cnt == null && entity.a_net_waiver_cnt == null &&
                                    entity.b_net_agree_cnt == null && entity.b_net_not_vote_cnt == null &&
                                    entity.b_net_oppose_cnt == null && entity.b_net_waiver_cnt == null &&
                                    entity.net_min_holder_agree_cnt == null && entity.net_min_holder_not_vote_cnt == null &&
                                    entity.net_min_holder_oppose_cnt == null && entity.net_min_holder_waiver_cnt == null &&
                                     entity.all_net_agree_cnt == null && entity.all_net_not_vote_cnt == null &&
                                     entity.all_net_oppose_cnt == null && entity.all_net_waiver_cnt == null)
                                    )
                                {
                                    motionInfoDTO.vote_entry_state_flg = 1;
                                    motionInfoDTO.vote_entry_state = " 录入";
                                    motionInfoDTO.vote_entry_state_tip = "此议案未录入";
                                }
                                else if (entity.a_net_agree_cnt != null && entity.a_net_not_vote_cnt != null &&
                                    entity.a_net_oppose_cnt != null && entity.a_net_waiver_cnt != null &&
                                    entity.b_net_agree_cnt != null && entity.b_net_not_vote_cnt != null &&
                                    entity.b_net_oppose_cnt != null && entity.b_net_waiver_cnt != null &&
                                    entity.net_min_holder_agree_cnt != null && entity.net_min_holder_not_vote_cnt != null &&
                                    entity.net_min_holder_oppose_cnt != null && entity.net_min_holder_waiver_cnt != null &&
                                     entity.all_net_agree_cnt != null && entity.all_net_not_vote_cnt != null &&
                                     entity.all_net_oppose_cnt != null && entity.all_net_waiver_cnt != null)
                                {
                                    motionInfoDTO.vote_entry_state_flg = 2;
                                    motionInfoDTO.vote_entry_state = " 录入";
                                    motionInfoDTO.vote_entry_state_tip = "此议案已录入";
                                }
                                else
                                {
                                    motionInfoDTO.vote_entry_state_flg = 3;
                                    motionInfoDTO.vote_entry_state = " 继续录入";
                                    motionInfoDTO.vote_entry_state_tip = "此议案可继续录入";
                                }
                            }

                            // need_vote comes from the in-memory motion tree, not the database
                            // row. A null need_vote fails the lifted comparison with 1, so the
                            // motion is shown as not votable. findNodeById is dereferenced
                            // directly, so every loaded motion id must exist in
                            // Context.rootNodeMotion.
                            decimal? s = Context.rootNodeMotion.findNodeById(motionInfoEntity.motion_id).info.need_vote;
                            // Every motion fetches the same DAO share count, which is the
                            // denominator for each vote ratio below.
                            motionInfoDTO.vote_shares_cnt = dao.getVoteSharesCnt();
                            if (s == mincnt)//投某议案是否投所有股东，是则内页输入框股数为所有
                            {
                                motionInfoDTO.button_Enabled = true;//网络投票按钮启用
                                // Parsed from the raw DAO string before formatting, so the DAO
                                // must return numeric text here.
                                decimal personCount = decimal.Parse(motionInfoDTO.vote_shares_cnt);
                                // Display values use thousands separators (N0), e.g. 1234567
                                // becomes "1,234,567". need_vote_shares_cnt copies the same
                                // figure.
                                motionInfoDTO.vote_shares_cnt = string.Format("{0:N0}", ComDecisNullServices.getStringData(motionInfoDTO.vote_shares_cnt));
                                motionInfoDTO.need_vote_shares_cnt = motionInfoDTO.vote_shares_cnt;
                                // agree_cnt is formatted before the ratio is computed, so the
                                // double.Parse below reads text with group separators; its default
                                // number style accepts the current culture's separators.
                                motionInfoDTO.agree_cnt = string.Format("{0:N0}", decimal.Parse(motionInfoDTO.agree_cnt));
                                // Worked example: 250,000 agree out of 1,000,000 shares gives
                                // 250000*100/1000000 = 25, shown as "25.0000%". If the share count
                                // is zero, the double division yields infinity or NaN instead of
                                // throwing, the text is not "0", and the personCount check then
                                // selects "0.0000%". A ratio that rounds to 0 also takes this
                                // branch.
                                if (Math.Round((double.Parse(motionInfoDTO.agree_cnt) * 100) / double.Parse(personCount.ToString()), 4).ToString().Equals("0") ||
                                    personCount == decimal.Zero)
                                {
                                    motionInfoDTO.agree_ratio = "0.0000%";
                                }
                                else
                                {
                                    motionInfoDTO.agree_ratio = Math.Round((double.Parse(motionInfoDTO.agree_cnt) * 100) / double.Parse(personCount.ToString()), 4).ToString("#0.0000") + "%";
                                }
                                motionInfoDTO.oppose_cnt = string.Format("{0:N0}", decimal.Parse(motionInfoDTO.oppose_cnt));
                                if (Math.Round((double.Parse(motionInfoDTO.oppose_cnt) * 100) / double.Parse(personCount.ToString()), 4).ToString().Equals("0") ||
                                    personCount == decimal.Zero)
                                {
                                    motionInfoDTO.oppose_ratio = "0.0000%";
                                }
                                else
                                {
                                    motionInfoDTO.oppose_ratio = Math.Round((double.Parse(motionInfoDTO.oppose_cnt) * 100) / double.Parse(personCount.ToString()), 4).ToString("#0.0000") + "%";
                                }
                                motionInfoDTO.waiver_cnt = string.Format("{0:N0}", decimal.Parse(motionInfoDTO.waiver_cnt));
                                if (Math.Round((double.Parse(motionInfoDTO.waiver_cnt) * 100) / double.Parse(personCount.ToString()), 4).ToString().Equals("0") ||
                                    personCount == decimal.Zero)
                                {
                                    motionInfoDTO.waiver_ratio = "0.0000%";
                                }
                                else
                                {
                                    motionInfoDTO.waiver_ratio = Math.Round((double.Parse(motionInfoDTO.waiver_cnt) * 100) / double.Parse(personCount.ToString()), 4).ToString("#0.0000") + "%";
                                }
                                // Not-vote uses the same denominator as the other three, so the
                                // four ratios sum to about 100% only when the four counts add up
                                // to the share total.
                                motionInfoDTO.not_vote_cnt = string.Format("{0:N0}", decimal.Parse(motionInfoDTO.not_vote_cnt));
                                if (Math.Round((double.Parse(motionInfoDTO.not_vote_cnt) * 100) / double.Parse(personCount.ToString()), 4).ToString().Equals("0") ||
                                    personCount == decimal.Zero)
                                {
                                    motionInfoDTO.not_vote_cnt_ratio = "0.0000%";
                                }
                                else
                                {
                                    motionInfoDTO.not_vote_cnt_ratio = Math.Round((double.Parse(motionInfoDTO.not_vote_cnt) * 100) / double.Parse(personCount.ToString()), 4).ToString("#0.0000") + "%";

                                }
                            }
                            else
                            {
                                // Not put to network vote: every figure shows "--", and resetting
                                // the flag to 0 overrides the status chosen above, so the motion
                                // does not count as unentered in submitVoteNetInfoMontion.
                                motionInfoDTO.button_Enabled = false;//网络投票按钮禁用
                                motionInfoDTO.vote_shares_cnt = "--";
                                motionInfoDTO.need_vote_shares_cnt = "--";
                                motionInfoDTO.vote_entry_state = "--";
                                motionInfoDTO.vote_entry_state_tip = "";
                                motionInfoDTO.vote_entry_state_flg = 0;
                                motionInfoDTO.agree_cnt = "--";
                                motionInfoDTO.agree_ratio = "--";
                                motionInfoDTO.oppose_cnt = "--";
                                motionInfoDTO.oppose_ratio = "--";
                                motionInfoDTO.waiver_cnt = "--";
                                motionInfoDTO.waiver_ratio = "--";
                                motionInfoDTO.not_vote_cnt = "--";
                                motionInfoDTO.not_vote_cnt_ratio = "--";
                            }
                        }
                        #endregion
                        // The parent is added before recursing, so each motion's subtree sits
                        // directly beneath it. The result is a depth-first list in which level
                        // grows by one per generation.
                        motionInfoDTOList.Add(motionInfoDTO);
                        // The recursion searches the same motionInfoEntityList again for rows that
                        // name this motion as their father.
                        makeChildrenMotionInfo(meetingId, motionInfoEntityList, motionInfoDTO, ref motionInfoDTOList, ref voteTotalNetDTO);
                    }
                }
            }


        }
        /// <summary>
        /// 表示格式化整理
        /// </summary>
        /// <param name="voteTotalNet"></param>
        /// <returns></returns>
        internal MTGProgressNetworkVoteDTO entityFormatManage(MTGProgressNetworkVoteDTO voteTotalNetLocal)
        {
            // Normalises the totals DTO for the current mode and returns the same object it was
            // given. In mode A (A/H) the A fields are refilled from the totals, in mode B the B
            // fields are, and in the combined mode each class field is passed through
            // Utility.FrameCntCharConversion in place. Ratios are copied as they stand.
            if (Context.a_b_distinguish.Equals(AShareType.AB_Type.A_Distinguish.GetHashCode().ToString()))//A/H
            {
                // The class fields are filled from the totals before the totals themselves are
                // converted at the end, so both pass through FrameCntCharConversion once from the
                // same input.
                voteTotalNetLocal.a_network_vote_shares_cnt = Utility.FrameCntCharConversion(voteTotalNetLocal.network_vote_shares_cnt);
                voteTotalNetLocal.a_network_vote_holder_cnt = Utility.FrameCntCharConversion(voteTotalNetLocal.network_vote_holder_cnt);
                voteTotalNetLocal.a_network_vote_ratio = voteTotalNetLocal.network_vote_ratio;
                voteTotalNetLocal.a_min_holder_vote_shares_cnt = Utility.FrameCntCharConversion(voteTotalNetLocal.min_holder_vote_shares_cnt);
                voteTotalNetLocal.a_min_holder_vote_holder_cnt = Utility.FrameCntCharConversion(voteTotalNetLocal.min_holder_vote_holder_cnt);
                voteTotalNetLocal.a_min_holder_vote_ratio = voteTotalNetLocal.min_holder_vote_ratio;
            }
            else if (Context.a_b_distinguish.Equals(AShareType.AB_Type.B_Distinguish.GetHashCode().ToString()))//B
            {
                voteTotalNetLocal.b_network_vote_shares_cnt = Utility.FrameCntCharConversion(voteTotalNetLocal.network_vote_shares_cnt);
                voteTotalNetLocal.b_network_vote_holder_cnt = Utility.FrameCntCharConversion(voteTotalNetLocal.network_vote_holder_cnt);
                voteTotalNetLocal.b_network_vote_ratio = voteTotalNetLocal.network_vote_ratio;
                voteTotalNetLocal.b_min_holder_vote_shares_cnt = Utility.FrameCntCharConversion(voteTotalNetLocal.min_holder_vote_shares_cnt);
                voteTotalNetLocal.b_min_holder_vote_holder_cnt = Utility.FrameCntCharConversion(voteTotalNetLocal.min_holder_vote_holder_cnt);
                voteTotalNetLocal.b_min_holder_vote_ratio = voteTotalNetLocal.min_holder_vote_ratio;
            }
            else//A+B
            {
                voteTotalNetLocal.a_network_vote_shares_cnt = Utility.FrameCntCharConversion(voteTotalNetLocal.a_network_vote_shares_cnt);
                voteTotalNetLocal.a_network_vote_holder_cnt = Utility.FrameCntCharConversion(voteTotalNetLocal.a_network_vote_holder_cnt);
                voteTotalNetLocal.a_network_vote_ratio = voteTotalNetLocal.a_network_vote_ratio;
                voteTotalNetLocal.a_min_holder_vote_shares_cnt = Utility.FrameCntCharConversion(voteTotalNetLocal.a_min_holder_vote_shares_cnt);
                voteTotalNetLocal.a_min_holder_vote_holder_cnt = Utility.FrameCntCharConversion(voteTotalNetLocal.a_min_holder_vote_holder_cnt);
                voteTotalNetLocal.a_min_holder_vote_ratio = voteTotalNetLocal.a_min_holder_vote_ratio;
                voteTotalNetLocal.b_network_vote_shares_cnt = Utility.FrameCntCharConversion(voteTotalNetLocal.b_network_vote_shares_cnt);
                voteTotalNetLocal.b_network_vote_holder_cnt = Utility.FrameCntCharConversion(voteTotalNetLocal.b_network_vote_holder_cnt);
                voteTotalNetLocal.b_network_vote_ratio = voteTotalNetLocal.b_network_vote_ratio;
                voteTotalNetLocal.b_min_holder_vote_shares_cnt = Utility.FrameCntCharConversion(voteTotalNetLocal.b_min_holder_vote_shares_cnt);
                voteTotalNetLocal.b_min_holder_vote_holder_cnt = Utility.FrameCntCharConversion(voteTotalNetLocal.b_min_holder_vote_holder_cnt);
                voteTotalNetLocal.b_min_holder_vote_ratio = voteTotalNetLocal.b_min_holder_vote_ratio;
            }
            // Totals are converted in every mode. Ratios are left alone here, unlike
            // updateNetWorkVoteInfo, which also strips "%".
            voteTotalNetLocal.network_vote_shares_cnt = Utility.FrameCntCharConversion(voteTotalNetLocal.network_vote_shares_cnt);
            voteTotalNetLocal.network_vote_holder_cnt = Utility.FrameCntCharConversion(voteTotalNetLocal.network_vote_holder_cnt);
            voteTotalNetLocal.min_holder_vote_shares_cnt = Utility.FrameCntCharConversion(voteTotalNetLocal.min_holder_vote_shares_cnt);
            voteTotalNetLocal.min_holder_vote_holder_cnt = Utility.FrameCntCharConversion(voteTotalNetLocal.min_holder_vote_holder_cnt);
            return voteTotalNetLocal;
        }
        /// <summary>
        /// 还原
        /// </summary>
        /// <param name="currentMeetingID"></param>
        /// <param name="voteTotalNet"></param>
        internal void reductionVoteTotalNet(string currentMeetingID, ref MTGProgressNetworkVoteDTO voteTotalNet)
        {
            // Reloads with selectNetworkVote, a different DAO call from the getNetworkVoteInfo
            // used by setVoteTotalNetData. Ratios are not rounded, the missing-row fallback uses
            // "" and "0" instead of null and "0.0000", and neither the snapshot fields nor the
            // visibility flags are touched.
            networkVoteInfoEntity netGet = dao.selectNetworkVote(currentMeetingID);
            if (netGet != null)
            {
                // Writes into the caller's existing object instead of replacing it, so
                // voteTotalNet must not be null and other holders of the same DTO see the restored
                // values.
                voteTotalNet.a_network_vote_shares_cnt = netGet.a_network_vote_shares_cnt.ToString();
                voteTotalNet.a_network_vote_holder_cnt = netGet.a_network_vote_holder_cnt.ToString();
                voteTotalNet.a_network_vote_ratio = netGet.a_network_vote_ratio.ToString();
                voteTotalNet.b_network_vote_shares_cnt = netGet.b_network_vote_shares_cnt.ToString();
                voteTotalNet.b_network_vote_holder_cnt = netGet.b_network_vote_holder_cnt.ToString();
                voteTotalNet.b_network_vote_ratio = netGet.b_network_vote_ratio.ToString();
                voteTotalNet.network_vote_shares_cnt = netGet.network_vote_shares_cnt.ToString();
                voteTotalNet.network_vote_holder_cnt = netGet.network_vote_holder_cnt.ToString();
                voteTotalNet.network_vote_ratio = netGet.network_vote_ratio.ToString();
                voteTotalNet.a_min_holder_vote_shares_cnt = netGet.a_min_holder_vote_shares_cnt.ToString();
                voteTotalNet.a_min_holder_vote_holder_cnt = netGet.a_min_holder_vote_holder_cnt.ToString();
                voteTotalNet.a_min_holder_vote_ratio = netGet.a_min_holder_vote_ratio.ToString();
                voteTotalNet.b_min_holder_vote_shares_cnt = netGet.b_min_holder_vote_shares_cnt.ToString();
                voteTotalNet.b_min_holder_vote_holder_cnt = netGet.b_min_holder_vote_holder_cnt.ToString();
                voteTotalNet.b_min_holder_vote_ratio = netGet.b_min_holder_vote_ratio.ToString();
                voteTotalNet.min_holder_vote_shares_cnt = netGet.min_holder_vote_shares_cnt.ToString();
                voteTotalNet.min_holder_vote_holder_cnt = netGet.min_holder_vote_holder_cnt.ToString();
                voteTotalNet.min_holder_vote_ratio = netGet.min_holder_vote_ratio.ToString();
            }
            else
            {
                voteTotalNet.a_network_vote_shares_cnt = "";
                voteTotalNet.a_network_vote_holder_cnt = "";
                voteTotalNet.a_network_vote_ratio = "0";
                voteTotalNet.b_network_vote_shares_cnt = "";
                voteTotalNet.b_network_vote_holder_cnt = "";
                voteTotalNet.b_network_vote_ratio = "0";
                voteTotalNet.network_vote_shares_cnt = "";
                voteTotalNet.network_vote_holder_cnt = "";
                voteTotalNet.network_vote_ratio = "0";
                voteTotalNet.a_min_holder_vote_shares_cnt = "";
                voteTotalNet.a_min_holder_vote_holder_cnt = "";
                voteTotalNet.a_min_holder_vote_ratio = "0";
                voteTotalNet.b_min_holder_vote_shares_cnt = "";
                voteTotalNet.b_min_holder_vote_holder_cnt = "";
                voteTotalNet.b_min_holder_vote_ratio = "0";
                voteTotalNet.min_holder_vote_shares_cnt = "";
                voteTotalNet.min_holder_vote_holder_cnt = "";
                voteTotalNet.min_holder_vote_ratio = "0";
            }
        }
        /// <summary>
        /// 修改网络投票数据
        /// </summary>
        /// <param name="voteTotalNet"></param>
        public void updateNetWorkVoteInfo(int logo, MTGProgressNetworkVoteDTO voteTotalNet)
        {
            motionNetCountDetailEntity detailVote = new motionNetCountDetailEntity();
            //去掉前面的所有“，”--转化逗号
            if (Context.a_b_distinguish.Equals(AShareType.AB_Type.A_Distinguish.GetHashCode().ToString()))//A/H
            {
                // Modes A and B copy the entered totals into that class's fields so the stored
                // class columns match the totals; the combined mode instead converts each class
                // field as entered.
                voteTotalNet.a_network_vote_shares_cnt = Utility.FrameCntCharConversion(voteTotalNet.network_vote_shares_cnt);
                voteTotalNet.a_network_vote_holder_cnt = Utility.FrameCntCharConversion(voteTotalNet.network_vote_holder_cnt);
                // Ratios lose their "%" sign before saving, e.g. "12.3457%" becomes "12.3457".
                // Replace needs a non-null ratio; the submit checks reject a null
                // network_vote_ratio.
                voteTotalNet.a_network_vote_ratio = voteTotalNet.network_vote_ratio.Replace("%", "");
                voteTotalNet.a_min_holder_vote_shares_cnt = Utility.FrameCntCharConversion(voteTotalNet.min_holder_vote_shares_cnt);
                voteTotalNet.a_min_holder_vote_holder_cnt = Utility.FrameCntCharConversion(voteTotalNet.min_holder_vote_holder_cnt);
                voteTotalNet.a_min_holder_vote_ratio = voteTotalNet.min_holder_vote_ratio.Replace("%", "");
            }
            else if (Context.a_b_distinguish.Equals(AShareType.AB_Type.B_Distinguish.GetHashCode().ToString()))//B
            {
                voteTotalNet.b_network_vote_shares_cnt = Utility.FrameCntCharConversion(voteTotalNet.network_vote_shares_cnt);
                voteTotalNet.b_network_vote_holder_cnt = Utility.FrameCntCharConversion(voteTotalNet.network_vote_holder_cnt);
                voteTotalNet.b_network_vote_ratio = voteTotalNet.network_vote_ratio.Replace("%", "");
                voteTotalNet.b_min_holder_vote_shares_cnt = Utility.FrameCntCharConversion(voteTotalNet.min_holder_vote_shares_cnt);
                voteTotalNet.b_min_holder_vote_holder_cnt = Utility.FrameCntCharConversion(voteTotalNet.min_holder_vote_holder_cnt);
                voteTotalNet.b_min_holder_vote_ratio = voteTotalNet.min_holder_vote_ratio.Replace("%", "");
            }
            else//A+B
            {
                voteTotalNet.a_network_vote_shares_cnt = Utility.FrameCntCharConversion(voteTotalNet.a_network_vote_shares_cnt);
                voteTotalNet.a_network_vote_holder_cnt = Utility.FrameCntCharConversion(voteTotalNet.a_network_vote_holder_cnt);
                voteTotalNet.a_network_vote_ratio = voteTotalNet.a_network_vote_ratio.Replace("%", "");
                voteTotalNet.a_min_holder_vote_shares_cnt = Utility.FrameCntCharConversion(voteTotalNet.a_min_holder_vote_shares_cnt);
                voteTotalNet.a_min_holder_vote_holder_cnt = Utility.FrameCntCharConversion(voteTotalNet.a_min_holder_vote_holder_cnt);
                voteTotalNet.a_min_holder_vote_ratio = voteTotalNet.a_min_holder_vote_ratio.Replace("%", "");
                voteTotalNet.b_network_vote_shares_cnt = Utility.FrameCntCharConversion(voteTotalNet.b_network_vote_shares_cnt);
                voteTotalNet.b_network_vote_holder_cnt = Utility.FrameCntCharConversion(voteTotalNet.b_network_vote_holder_cnt);
                voteTotalNet.b_network_vote_ratio = voteTotalNet.b_network_vote_ratio.Replace("%", "");
                voteTotalNet.b_min_holder_vote_shares_cnt = Utility.FrameCntCharConversion(voteTotalNet.b_min_holder_vote_shares_cnt);
                voteTotalNet.b_min_holder_vote_holder_cnt = Utility.FrameCntCharConversion(voteTotalNet.b_min_holder_vote_holder_cnt);
                voteTotalNet.b_min_holder_vote_ratio = voteTotalNet.b_min_holder_vote_ratio.Replace("%", "");
            }
            // The DTO is changed in place, so after this call the caller's object holds the
            // converted strings instead of the formatted display values.
            voteTotalNet.network_vote_shares_cnt = Utility.FrameCntCharConversion(voteTotalNet.network_vote_shares_cnt);
            voteTotalNet.network_vote_holder_cnt = Utility.FrameCntCharConversion(voteTotalNet.network_vote_holder_cnt);
            voteTotalNet.min_holder_vote_shares_cnt = Utility.FrameCntCharConversion(voteTotalNet.min_holder_vote_shares_cnt);
            voteTotalNet.min_holder_vote_holder_cnt = Utility.FrameCntCharConversion(voteTotalNet.min_holder_vote_holder_cnt);

            // Totals are written before the per-motion net count details are updated with logo; no
            // meeting id is passed to either call.
            dao.updateNetworkVote(voteTotalNet);
            dao.updateMotionNetCountDetailALL(logo);
        }

        /// <summary>
        /// 网络投票总数检查
        /// </summary>
        /// <param name="voteTotalNet"></param>
        public int networkVoteInfoCheck(ref MTGProgressNetworkVoteDTO voteTotalNet, networkVoteInfoEntity entity)
        {
            // Compares the screen totals with the stored row. Returns 0 when nothing changed or no
            // row is stored, 1 when both the network and minority share totals differ, 2 when only
            // the network total differs, and 3 when only the minority total differs. A stored null
            // minority total with a non-empty screen value counts as a minority change.
            int flag = 0;
            //计算总数检查
            if (entity == null)
            {
                return flag;
            }
            // Example: stored network 1000 with no minority value. A screen network of "1200" with
            // minority "300" gives 1; a screen network of "1000" with minority "300" gives 3.
            if (entity.min_holder_vote_shares_cnt == null && !string.IsNullOrEmpty(voteTotalNet.min_holder_vote_shares_cnt))
            {
                //中小数据库为空，内页不为空
                if (decimal.Parse(voteTotalNet.network_vote_shares_cnt) != entity.network_vote_shares_cnt)
                {
                    flag = 1;
                }
                else
                {
                    flag = 3;
                }
            }
            else
            {
                // Example: with stored 1000 and 200, a screen of "1000" and "250" skips the first
                // two tests and gives 3, and a screen of "1100" and "200" gives 2.
                if (decimal.Parse(voteTotalNet.network_vote_shares_cnt) != entity.network_vote_shares_cnt &&
                    ComDecisNullServices.getStringDataIn(voteTotalNet.min_holder_vote_shares_cnt) != entity.min_holder_vote_shares_cnt)
                {
                    flag = 1;
                }
                else if (decimal.Parse(voteTotalNet.network_vote_shares_cnt) != entity.network_vote_shares_cnt)
                {
                    flag = 2;
                }
                else
                {
                    if (ComDecisNullServices.getStringDataIn(voteTotalNet.min_holder_vote_shares_cnt) != entity.min_holder_vote_shares_cnt)
                    {
                        flag = 3;
                    }
                }
            }
            return flag;
        }

        /// <summary>
        /// 递归方法，子议案添加到集合中
        /// </summary>
        /// <param name="currentMotionNode">父节点对象</param>
        /// <param name="motionInfoDTOList">加载出的DTO集合</param>
        private void makeChildrenMotionInfo(
            string meetingId,
            ObservableCollection<MTGProgressNetworkVoteEntity> motionInfoEntityList,
            MTGProgressNetworkVoteDTO fatherMotionInfoDTO,
            ref ObservableCollection<MTGProgressNetworkVoteDTO> motionInfoDTOList,
            ref MTGProgressNetworkVoteDTO voteTotalNetDTO)
        {
            // Scans the entire entity list on every call, so a tree of n motions costs about n
            // scans of n rows. Recursion stops at a motion with no children, so father ids are
            // expected to form a tree.
            foreach (MTGProgressNetworkVoteEntity motionInfoEntity in motionInfoEntityList)
            {
                VoteTotalNetInputEntity entity = new VoteTotalNetInputEntity();
                MTGProgressNetworkVoteDTO motionInfoDTO = new MTGProgressNetworkVoteDTO();
                // Matches only rows whose father id equals this parent's id; siblings appear in
                // the order of the DAO list.
                if (!string.IsNullOrEmpty(motionInfoEntity.father_motion_id) && fatherMotionInfoDTO.motion_id.Equals(motionInfoEntity.father_motion_id))
                {
                    #region 加载基本信息
                    // level counts generations below the top-level motion, which has level 0, so a
                    // grandchild gets 2.
                    motionInfoDTO.level = fatherMotionInfoDTO.level + 1;
                    motionInfoDTO.motion_id = motionInfoEntity.motion_id;
                    motionInfoDTO.motion_no = motionInfoEntity.motion_no;
                    motionInfoDTO.motion_name = motionInfoEntity.motion_name;
                    // Type and type name come from the parent, not from the child row, so a whole
                    // subtree is treated as cumulative or not according to its top-level motion.
                    motionInfoDTO.motion_type_name = fatherMotionInfoDTO.motion_type_name;
                    motionInfoDTO.motion_type = fatherMotionInfoDTO.motion_type;
                    motionInfoDTO.agree_cnt = motionInfoEntity.agree_cnt.ToString();
                    motionInfoDTO.oppose_cnt = motionInfoEntity.oppose_cnt.ToString();
                    motionInfoDTO.waiver_cnt = motionInfoEntity.waiver_cnt.ToString();
                    motionInfoDTO.not_vote_cnt = motionInfoEntity.not_vote_cnt.ToString();
                    #endregion
                    entity = dao.getVoteNetInfo(Context.currentMeetingID, motionInfoDTO.motion_id);
                    #region 定状态
                    // Cumulative children show only agree figures: the oppose, waiver and not-vote
                    // columns are "--", and entry status looks at the agree fields alone.
                    if (motionInfoDTO.motion_type == (int)Constant.MotionType.Cumulative)//累计议案
                    {
                        motionInfoDTO.oppose_cnt = "--";
                        motionInfoDTO.waiver_cnt = "--";
                        motionInfoDTO.not_vote_cnt = "--";
                        motionInfoDTO.oppose_ratio = "--";
                        motionInfoDTO.waiver_ratio = "--";
                        motionInfoDTO.not_vote_cnt_ratio = "--";
                        if (Context.a_b_distinguish.Equals(AShareType.AB_Type.A_Distinguish.GetHashCode().ToString()))
                        {
                            // In mode A, no row or no agree value in any of the a_net, minority
                            // and all_net groups gives 1, all three present gives 2, and any mix
                            // gives 3. Mode B swaps in b_net, and other modes require both A and
                            // B.
                            if (entity == null || (entity.a_net_agree_cnt == null &&
                                entity.net_min_holder_agree_cnt == null &&
                                entity.all_net_agree_cnt == null)
                                )
                            {
                                motionInfoDTO.vote_entry_state_flg = 1;
                                motionInfoDTO.vote_entry_state = " 录入";
                                motionInfoDTO.vote_entry_state_tip = "此议案未录入";
                            }
                            else if (entity.a_net_agree_cnt != null &&
                                 entity.net_min_holder_agree_cnt != null &&
                                  entity.all_net_agree_cnt != null
                                 )
                            {
                                motionInfoDTO.vote_entry_state_flg = 2;
                                motionInfoDTO.vote_entry_state = " 录入";
                                motionInfoDTO.vote_entry_state_tip = "此议案已录入";
                            }
                            else
                            {
                                motionInfoDTO.vote_entry_state_flg = 3;
                                motionInfoDTO.vote_entry_state = " 继续录入";
                                motionInfoDTO.vote_entry_state_tip = "此议案可继续录入";
                            }
                        }
                        else if (Context.a_b_distinguish.Equals(AShareType.AB_Type.B_Distinguish.GetHashCode().ToString()))
                        {
                            if (entity == null || (entity.b_net_agree_cnt == null &&
                                 entity.net_min_holder_agree_cnt == null &&
                                  entity.all_net_agree_cnt == null)
                                 )
                            {
                                motionInfoDTO.vote_entry_state_flg = 1;
                                motionInfoDTO.vote_entry_state = " 录入";
                                motionInfoDTO.vote_entry_state_tip = "此议案未录入";
                            }
                            else if (entity.b_net_agree_cnt != null &&
                                 entity.net_min_holder_agree_cnt != null &&
                                  entity.all_net_agree_cnt != null
                                 )
                            {
                                motionInfoDTO.vote_entry_state_flg = 2;
                                motionInfoDTO.vote_entry_state = " 录入";
                                motionInfoDTO.vote_entry_state_tip = "此议案已录入";
                            }
                            else
                            {
                                motionInfoDTO.vote_entry_state_flg = 3;
                                motionInfoDTO.vote_entry_state = " 继续录入";
                                motionInfoDTO.vote_entry_state_tip = "此议案可继续录入";
                            }
                        }
                        else
                        {
                            if (entity == null ||
                                    (entity.a_net_agree_cnt == null &&
                                     entity.b_net_agree_cnt == null &&
                                     entity.net_min_holder_agree_cnt == null &&
                                      entity.all_net_agree_cnt == null)
                                 )
                            {
                                motionInfoDTO.vote_entry_state_flg = 1;
                                motionInfoDTO.vote_entry_state = " 录入";
                                motionInfoDTO.vote_entry_state_tip = "此议案未录入";
                            }
                            else if (entity.a_net_agree_cnt != null &&
                                 entity.b_net_agree_cnt != null &&
                                  entity.net_min_holder_agree_cnt != null &&
                                  entity.all_net_agree_cnt != null
                                 )
                            {
                                motionInfoDTO.vote_entry_state_flg = 2;
                                motionInfoDTO.vote_entry_state = " 录入";
                                motionInfoDTO.vote_entry_state_tip = "此议案已录入";
                            }
                            else
                            {
                                motionInfoDTO.vote_entry_state_flg = 3;
                                motionInfoDTO.vote_entry_state = " 继续录入";
                                motionInfoDTO.vote_entry_state_tip = "此议案可继续录入";
                            }

                        }

                    }
                    else
                    {
                        // Non-cumulative children use the same four-field status rules as
                        // top-level motions.
                        if (Context.a_b_distinguish.Equals(AShareType.AB_Type.A_Distinguish.GetHashCode().ToString()))
                        {
                            if (entity == null  ||
                                (entity.a_net_agree_cnt == null && entity.a_net_not_vote_cnt == null &&
                                entity.a_net_oppose_cnt == null && entity.a_net_waiver_cnt == null &&
                                entity.net_min_holder_agree_cnt == null && entity.net_min_holder_not_vote_cnt == null &&
                                entity.net_min_holder_oppose_cnt == null && entity.net_min_holder_waiver_cnt == null &&
                                 entity.all_net_agree_cnt == null && entity.all_net_not_vote_cnt == null &&
                                 entity.all_net_oppose_cnt == null && entity.all_net_waiver_cnt == null)
                               )
                            {
                                motionInfoDTO.vote_entry_state_flg = 1;
                                motionInfoDTO.vote_entry_state = " 录入";
                                motionInfoDTO.vote_entry_state_tip = "此议案未录入";
                            }
                            else if (entity.a_net_agree_cnt != null && entity.a_net_not_vote_cnt != null &&
                                entity.a_net_oppose_cnt != null && entity.a_net_waiver_cnt != null &&
                                entity.net_min_holder_agree_cnt != null && entity.net_min_holder_not_vote_cnt != null &&
                                entity.net_min_holder_oppose_cnt != null && entity.net_min_holder_waiver_cnt != null &&
                                 entity.all_net_agree_cnt != null && entity.all_net_not_vote_cnt != null &&
                                 entity.all_net_oppose_cnt != null && entity.all_net_waiver_cnt != null)
                            {
                                motionInfoDTO.vote_entry_state_flg = 2;
                                motionInfoDTO.vote_entry_state = " 录入";
                                motionInfoDTO.vote_entry_state_tip = "此议案已录入";
                            }
                            else
                            {
                                motionInfoDTO.vote_entry_state_flg = 3;
                                motionInfoDTO.vote_entry_state = " 继续录入";
                                motionInfoDTO.vote_entry_state_tip = "此议案可继续录入";
                            }
                        }
                        else if (Context.a_b_distinguish.Equals(AShareType.AB_Type.B_Distinguish.GetHashCode().ToString()))
                        {
                            if (entity == null ||
                                (entity.b_net_agree_cnt == null && entity.b_net_not_vote_cnt == null &&
                                entity.b_net_oppose_cnt == null && entity.b_net_waiver_cnt == null &&
                                entity.net_min_holder_agree_cnt == null && entity.net_min_holder_not_vote_cnt == null &&
                                entity.net_min_holder_oppose_cnt == null && entity.net_min_holder_waiver_cnt == null &&
                                 entity.all_net_agree_cnt == null && entity.all_net_not_vote_cnt == null &&
                                 entity.all_net_oppose_cnt == null && entity.all_net_waiver_cnt == null)
                               )
                            {
                                motionInfoDTO.vote_entry_state_flg = 1;
                                motionInfoDTO.vote_entry_state = " 录入";
                                motionInfoDTO.vote_entry_state_tip = "此议案未录入";
                            }
                            else if (entity.b_net_agree_cnt != null && entity.b_net_not_vote_cnt != null &&
                                entity.b_net_oppose_cnt != null && entity.b_net_waiver_cnt != null &&
                                entity.net_min_holder_agree_cnt != null && entity.net_min_holder_not_vote_cnt != null &&
                                entity.net_min_holder_oppose_cnt != null && entity.net_min_holder_waiver_cnt != null &&
                                 entity.all_net_agree_cnt != null && entity.all_net_not_vote_cnt != null &&
                                 entity.all_net_oppose_cnt != null && entity.all_net_waiver_cnt != null)
                            {
                                motionInfoDTO.vote_entry_state_flg = 2;
                                motionInfoDTO.vote_entry_state = " 录入";
                                motionInfoDTO.vote_entry_state_tip = "此议案已录入";
                            }
                            else
                            {
                                motionInfoDTO.vote_entry_state_flg = 3;
                                motionInfoDTO.vote_entry_state = " 继续录入";
                                motionInfoDTO.vote_entry_state_tip = "此议案可继续录入";
                            }
                        }
                        else
                        {
                            if (entity == null ||
                                (entity.a_net_agree_cnt == null && entity.a_net_not_vote_cnt == null &&
                                entity.a_net_oppose_cnt == null && entity.a_net_waiver_cnt == null &&
                                entity.b_net_agree_cnt == null && entity.b_net_not_vote_cnt == null &&
                                entity.b_net_oppose_cnt == null && entity.b_net_waiver_cnt == null &&
                                entity.net_min_holder_agree_cnt == null && entity.net_min_holder_not_vote_cnt == null &&
                                entity.net_min_holder_oppose_cnt == null && entity.net_min_holder_waiver_cnt == null &&
                                 entity.all_net_agree_cnt == null && entity.all_net_not_vote_cnt == null &&
                                 entity.all_net_oppose_cnt == null && entity.all_net_waiver_cnt == null)
                               )
                            {
                                motionInfoDTO.vote_entry_state_flg = 1;
                                motionInfoDTO.vote_entry_state = " 录入";
                                motionInfoDTO.vote_entry_state_tip = "此议案未录入";
                            }
                            else if (entity.a_net_agree_cnt != null && entity.a_net_not_vote_cnt != null &&
                                entity.a_net_oppose_cnt != null && entity.a_net_waiver_cnt != null &&
                                entity.b_net_agree_cnt != null && entity.b_net_not_vote_cnt != null &&
                                entity.b_net_oppose_cnt != null && entity.b_net_waiver_cnt != null &&
                                entity.net_min_holder_agree_cnt != null && entity.net_min_holder_not_vote_cnt != null &&
                                entity.net_min_holder_oppose_cnt != null && entity.net_min_holder_waiver_cnt != null &&
                                 entity.all_net_agree_cnt != null && entity.all_net_not_vote_cnt != null &&
                                 entity.all_net_oppose_cnt != null && entity.all_net_waiver_cnt != null)
                            {
                                motionInfoDTO.vote_entry_state_flg = 2;
                                motionInfoDTO.vote_entry_state = " 录入";
                                motionInfoDTO.vote_entry_state_tip = "此议案已录入";
                            }
                            else
                            {
                                motionInfoDTO.vote_entry_state_flg = 3;
                                motionInfoDTO.vote_entry_state = " 继续录入";
                                motionInfoDTO.vote_entry_state_tip = "此议案可继续录入";
                            }

                        }
                    }
                    // This is the same need_vote test used for top-level motions, written against
                    // decimal.One; a null need_vote leads to the not-votable branch.
                    decimal? s = Context.rootNodeMotion.findNodeById(motionInfoEntity.motion_id).info.need_vote;
                    motionInfoDTO.vote_shares_cnt = dao.getVoteSharesCnt();
                    if (s == decimal.One)//投某议案是否投所有股东，是则内页输入框股数为所有
                    {
                        motionInfoDTO.button_Enabled = true;//网络投票按钮启用
                        if (motionInfoDTO.motion_type == (int)Constant.MotionType.Cumulative)
                        {
                            // The candidate count comes from the top-level parent's
                            // select_person_num, so every child of one cumulative motion shares
                            // it.
                            decimal personCount = Context.rootNodeMotion.findNodeById(motionInfoEntity.motion_id).findTopParentMotion().info.select_person_num;
                            // Required shares are shares times candidates, e.g. 1,000,000 shares
                            // and 3 candidates give 3000000, shown as "3,000,000". Commas are
                            // removed first so the count parses.
                            decimal need = ComDecisNullServices.getStringData(motionInfoDTO.vote_shares_cnt.Replace(",", "")) * personCount;
                            motionInfoDTO.need_vote_shares_cnt = string.Format("{0:N0}", need);
                            // netRatio stays 0 when the share count is zero, so no division
                            // happens. Otherwise agree is divided by the plain share count rather
                            // than by need, e.g. 600,000 agree on 1,000,000 shares gives
                            // "60.0000%".
                            double netRatio = 0;
                            if (decimal.Parse(motionInfoDTO.vote_shares_cnt.Replace(",", "")) != decimal.Zero)
                            {
                                netRatio = Math.Round((double.Parse(motionInfoDTO.agree_cnt) * 100) / double.Parse(motionInfoDTO.vote_shares_cnt.Replace(",", "")), 4);
                            }
                            motionInfoDTO.agree_ratio = Math.Round(netRatio, 4).ToString("#0.0000") + "%";
                            // agree_cnt is formatted only after the ratio is computed, so the
                            // parse above reads the unformatted number.
                            motionInfoDTO.agree_cnt = string.Format("{0:N0}", decimal.Parse(motionInfoDTO.agree_cnt));
                            motionInfoDTO.oppose_cnt = "--";
                            motionInfoDTO.oppose_ratio = "--";
                            motionInfoDTO.waiver_cnt = "--";
                            motionInfoDTO.waiver_ratio = "--";
                            motionInfoDTO.not_vote_cnt = "--";
                            motionInfoDTO.not_vote_cnt_ratio = "--";
                        }
                        else
                        {
                            // Here the share count is formatted first and parsed back, which
                            // relies on decimal.Parse accepting group separators, e.g. "1,000,000"
                            // parses to 1000000.
                            motionInfoDTO.vote_shares_cnt = string.Format("{0:N0}", ComDecisNullServices.getStringData(motionInfoDTO.vote_shares_cnt));
                            decimal personCount = decimal.Parse(motionInfoDTO.vote_shares_cnt);
                            motionInfoDTO.need_vote_shares_cnt = string.Format("{0:N0}", personCount);
                            motionInfoDTO.agree_cnt = string.Format("{0:N0}", decimal.Parse(motionInfoDTO.agree_cnt));
                            if (Math.Round((double.Parse(motionInfoDTO.agree_cnt) * 100) / double.Parse(personCount.ToString()), 4).ToString().Equals("0") ||
                                personCount == decimal.Zero)
                            {
                                motionInfoDTO.agree_ratio = "0.0000%";
                            }
                            else
                            {
                                // The divisor is the share text with separators removed, the same
                                // value as personCount, so results match the top-level
                                // calculation.
                                motionInfoDTO.agree_ratio = Math.Round((double.Parse(motionInfoDTO.agree_cnt) * 100) / double.Parse(motionInfoDTO.vote_shares_cnt.Replace(",", "")), 4).ToString("#0.0000") + "%";
                            }
                            motionInfoDTO.oppose_cnt = string.Format("{0:N0}", decimal.Parse(motionInfoDTO.oppose_cnt));
                            if (Math.Round((double.Parse(motionInfoDTO.oppose_cnt) * 100) / double.Parse(personCount.ToString()), 4).ToString().Equals("0") ||
                                personCount == decimal.Zero)
                            {
                                motionInfoDTO.oppose_ratio = "0.0000%";
                            }
                            else
                            {
                                motionInfoDTO.oppose_ratio = Math.Round((double.Parse(motionInfoDTO.oppose_cnt) * 100) / double.Parse(motionInfoDTO.vote_shares_cnt.Replace(",", "")), 4).ToString("#0.0000") + "%";
                            }
                            motionInfoDTO.waiver_cnt = string.Format("{0:N0}", decimal.Parse(motionInfoDTO.waiver_cnt));
                            if (Math.Round((double.Parse(motionInfoDTO.waiver_cnt) * 100) / double.Parse(personCount.ToString()), 4).ToString().Equals("0") ||
                                personCount == decimal.Zero)
                            {
                                motionInfoDTO.waiver_ratio = "0.0000%";
                            }
                            else
                            {
                                motionInfoDTO.waiver_ratio = Math.Round((double.Parse(motionInfoDTO.waiver_cnt) * 100) / double.Parse(motionInfoDTO.vote_shares_cnt.Replace(",", "")), 4).ToString("#0.0000") + "%";
                            }
                            motionInfoDTO.not_vote_cnt = string.Format("{0:N0}", decimal.Parse(motionInfoDTO.not_vote_cnt));
                            if (Math.Round((double.Parse(motionInfoDTO.not_vote_cnt) * 100) / double.Parse(personCount.ToString()), 4).ToString().Equals("0") ||
                                personCount == decimal.Zero)
                            {
                                motionInfoDTO.not_vote_cnt_ratio = "0.0000%";
                            }
                            else
                            {
                                motionInfoDTO.not_vote_cnt_ratio = Math.Round((double.Parse(motionInfoDTO.not_vote_cnt) * 100) / double.Parse(motionInfoDTO.vote_shares_cnt.Replace(",", "")), 4).ToString("#0.0000") + "%";
                            }
                        }
                    }
                    else
                    {
                        // Not put to network vote: flag 0 replaces any status set above, so the
                        // child is not counted as unentered.
                        motionInfoDTO.button_Enabled = false;//网络投票按钮禁用
                        motionInfoDTO.vote_shares_cnt = "--";
                        motionInfoDTO.need_vote_shares_cnt = "--";
                        motionInfoDTO.vote_entry_state = "--";
                        motionInfoDTO.vote_entry_state_tip = "";
                        motionInfoDTO.vote_entry_state_flg = 0;
                        motionInfoDTO.agree_cnt = "--";
                        motionInfoDTO.agree_ratio = "--";
                        motionInfoDTO.oppose_cnt = "--";
                        motionInfoDTO.oppose_ratio = "--";
                        motionInfoDTO.waiver_cnt = "--";
                        motionInfoDTO.waiver_ratio = "--";
                        motionInfoDTO.not_vote_cnt = "--";
                        motionInfoDTO.not_vote_cnt_ratio = "--";

                    }
                    #endregion

                    // Each child is appended before its own children are searched, which keeps the
                    // depth-first order that loadMotionInfo starts.
                    motionInfoDTOList.Add(motionInfoDTO);
                    makeChildrenMotionInfo(meetingId, motionInfoEntityList, motionInfoDTO, ref motionInfoDTOList, ref voteTotalNetDTO);
                }
            }


        }


        #region socket-实时保存自动算公共遍历和计算

        //中小的股东数自动算
        public void updateNetworkVoteMin(ref MTGProgressNetworkVoteDTO voteTotalNet)
        {
            // The A and B holding totals fetched here are the denominators for every ratio in this
            // method.
            holdingTotalInfoEntity hold = dao.selectHoldingTotalInfo(Context.currentMeetingID);
            // Recomputes the minority total only when the A or B share input differs from its
            // snapshot, then refreshes both snapshots so the next call compares against the values
            // just used.
            if (ComDecisNullServices.getStringData(voteTotalNet.a_min_holder_vote_shares_cnt) != AminCnt
               || ComDecisNullServices.getStringData(voteTotalNet.b_min_holder_vote_shares_cnt) != BminCnt
               )
            {
                // Example: A 800,000 and B 434,567 give a total of 1234567. With holdings of
                // 8,000,000 + 2,000,000 the quotient 0.1234567 is rounded to 0.123457, then
                // multiplied by 100 and rounded to four places to give "12.3457". A whole result
                // such as 5 is written as "5", because the double is formatted without fixed
                // decimals.
                voteTotalNet.min_holder_vote_shares_cnt = (ComDecisNullServices.getStringData(voteTotalNet.a_min_holder_vote_shares_cnt) +
                    ComDecisNullServices.getStringData(voteTotalNet.b_min_holder_vote_shares_cnt)).ToString();
                // Guards the division: when both holdings are zero, the ratio becomes "0.0000".
                if (hold.a_total_cnt + hold.b_total_cnt != decimal.Zero)
                {
                    voteTotalNet.min_holder_vote_ratio = (Math.Round(ComDecisNullServices.getStringData(voteTotalNet.min_holder_vote_shares_cnt) / (hold.a_total_cnt + hold.b_total_cnt), 6)).ToString();
                    voteTotalNet.min_holder_vote_ratio = (Math.Round(ComDecisNullServices.getStringDataDou(voteTotalNet.min_holder_vote_ratio) * 100, 4)).ToString();
                }
                else
                {
                    voteTotalNet.min_holder_vote_ratio = "0.0000";
                }
                AminCnt = ComDecisNullServices.getStringData(voteTotalNet.a_min_holder_vote_shares_cnt);
                BminCnt = ComDecisNullServices.getStringData(voteTotalNet.b_min_holder_vote_shares_cnt);
            }
            // Holder counts are summed the same way but have no ratio, so only the two holder
            // snapshots change.
            if (ComDecisNullServices.getStringData(voteTotalNet.a_min_holder_vote_holder_cnt) != AminPeo
               || ComDecisNullServices.getStringData(voteTotalNet.b_min_holder_vote_holder_cnt) != BminPeo
              )
            {
                voteTotalNet.min_holder_vote_holder_cnt = (ComDecisNullServices.getStringData(voteTotalNet.a_min_holder_vote_holder_cnt) + ComDecisNullServices.getStringData(voteTotalNet.b_min_holder_vote_holder_cnt)).ToString();
                AminPeo = ComDecisNullServices.getStringData(voteTotalNet.a_min_holder_vote_holder_cnt);
                BminPeo = ComDecisNullServices.getStringData(voteTotalNet.b_min_holder_vote_holder_cnt);
            }
            // Per-class ratios are recomputed on every call, whether or not anything changed, each
            // against its own class holding, e.g. 300,000 A shares over 8,000,000 A shares held
            // give "3.75".
            if (hold.a_total_cnt != decimal.Zero)
            {
                voteTotalNet.a_min_holder_vote_ratio = (Math.Round(ComDecisNullServices.getStringData(voteTotalNet.a_min_holder_vote_shares_cnt) / hold.a_total_cnt, 6)).ToString();
                voteTotalNet.a_min_holder_vote_ratio = (Math.Round(ComDecisNullServices.getStringDataDou(voteTotalNet.a_min_holder_vote_ratio) * 100, 4)).ToString();
            }
            else
            {
                voteTotalNet.a_min_holder_vote_ratio = "0.0000";
            }
            if (hold.b_total_cnt != decimal.Zero)
            {
                voteTotalNet.b_min_holder_vote_ratio = (Math.Round(ComDecisNullServices.getStringData(voteTotalNet.b_min_holder_vote_shares_cnt) / hold.b_total_cnt, 6)).ToString();
                voteTotalNet.b_min_holder_vote_ratio = (Math.Round(ComDecisNullServices.getStringDataDou(voteTotalNet.b_min_holder_vote_ratio) * 100, 4)).ToString();
            }
            else
            {
                voteTotalNet.b_min_holder_vote_ratio = "0.0000";
            }
        }

        //网络的总数自动算
        //网络的总比例自动
        public void updateNetworkVote(ref MTGProgressNetworkVoteDTO voteTotalNet)
        {
            // Same scheme as updateNetworkVoteMin, applied to the network totals: A+B shares and
            // holders are re-summed only when they differ from the AnetCnt/BnetCnt and
            // AnetPeo/BnetPeo snapshots, while the per-class ratios are always recomputed.
            holdingTotalInfoEntity hold = dao.selectHoldingTotalInfo(Context.currentMeetingID);
            if (ComDecisNullServices.getStringData(voteTotalNet.a_network_vote_shares_cnt) != AnetCnt
               || ComDecisNullServices.getStringData(voteTotalNet.b_network_vote_shares_cnt) != BnetCnt
              )
            {
                // A 700,000 and B 300,000 give "1000000"; the sum is written without thousands
                // separators.
                voteTotalNet.network_vote_shares_cnt = (ComDecisNullServices.getStringData(voteTotalNet.a_network_vote_shares_cnt) + ComDecisNullServices.getStringData(voteTotalNet.b_network_vote_shares_cnt)).ToString();
                if (hold.a_total_cnt + hold.b_total_cnt != decimal.Zero)
                {
                    // Two-step rounding: six places on the decimal quotient, then four on the
                    // percentage, e.g. 1,234,567 of 10,000,000 gives 0.123457 and then "12.3457".
                    voteTotalNet.network_vote_ratio = (Math.Round(ComDecisNullServices.getStringData(voteTotalNet.network_vote_shares_cnt) / (hold.a_total_cnt + hold.b_total_cnt), 6)).ToString();
                    voteTotalNet.network_vote_ratio = (Math.Round(ComDecisNullServices.getStringDataDou(voteTotalNet.network_vote_ratio) * 100, 4)).ToString();
                }
                else
                {
                    voteTotalNet.network_vote_ratio = "0.0000";
                }
                // Snapshots are refreshed only inside the changed branch, so when the A and B
                // inputs are unchanged, a total edited directly keeps its value.
                AnetCnt = ComDecisNullServices.getStringData(voteTotalNet.a_network_vote_shares_cnt);
                BnetCnt = ComDecisNullServices.getStringData(voteTotalNet.b_network_vote_shares_cnt);
            }
            if (ComDecisNullServices.getStringData(voteTotalNet.a_network_vote_holder_cnt) != AnetPeo
               || ComDecisNullServices.getStringData(voteTotalNet.b_network_vote_holder_cnt) != BnetPeo
              )
            {
                voteTotalNet.network_vote_holder_cnt = (ComDecisNullServices.getStringData(voteTotalNet.a_network_vote_holder_cnt) + ComDecisNullServices.getStringData(voteTotalNet.b_network_vote_holder_cnt)).ToString();
                AnetPeo = ComDecisNullServices.getStringData(voteTotalNet.a_network_vote_holder_cnt);
                BnetPeo = ComDecisNullServices.getStringData(voteTotalNet.b_network_vote_holder_cnt);
            }
            // Each class ratio uses only its own holding, so with zero A holdings the A ratio
            // reads "0.0000" while the combined ratio can still be nonzero.
            if (hold.a_total_cnt != decimal.Zero)
            {
                voteTotalNet.a_network_vote_ratio = (Math.Round(ComDecisNullServices.getStringData(voteTotalNet.a_network_vote_shares_cnt) / hold.a_total_cnt, 6)).ToString();
                voteTotalNet.a_network_vote_ratio = (Math.Round(ComDecisNullServices.getStringDataDou(voteTotalNet.a_network_vote_ratio) * 100, 4)).ToString();
            }
            else
            {
                voteTotalNet.a_network_vote_ratio = "0.0000";
            }
            if (hold.b_total_cnt != decimal.Zero)
            {
                voteTotalNet.b_network_vote_ratio = (Math.Round(ComDecisNullServices.getStringData(voteTotalNet.b_network_vote_shares_cnt) / hold.b_total_cnt, 6)).ToString();
                voteTotalNet.b_network_vote_ratio = (Math.Round(ComDecisNullServices.getStringDataDou(voteTotalNet.b_network_vote_ratio) * 100, 4)).ToString();
            }
            else
            {
                voteTotalNet.b_network_vote_ratio = "0.0000";
            }
        }

        //中小股东比例自动算
        public void updateNetworkVoteCntMin(ref MTGProgressNetworkVoteDTO voteTotalNet)
        {
            // Recomputes only the minority ratio from the minority total as it stands, without
            // summing the A and B fields or touching the snapshots, so an edited total keeps its
            // value and only its ratio follows it.
            holdingTotalInfoEntity hold = dao.selectHoldingTotalInfo(Context.currentMeetingID);
            if (hold.a_total_cnt + hold.b_total_cnt != decimal.Zero)
            {
                voteTotalNet.min_holder_vote_ratio = (Math.Round(ComDecisNullServices.getStringData(voteTotalNet.min_holder_vote_shares_cnt) / (hold.a_total_cnt + hold.b_total_cnt), 6)).ToString();
                voteTotalNet.min_holder_vote_ratio = (Math.Round(ComDecisNullServices.getStringDataDou(voteTotalNet.min_holder_vote_ratio) * 100, 4)).ToString();
            }
            else
            {
                voteTotalNet.min_holder_vote_ratio = "0.0000";
            }
        }
        /// <summary>
        /// 网络投票总数比例计算
        /// </summary>
        /// <param name="voteTotalNet"></param>
        public void updateNetworkVoteCnt(ref MTGProgressNetworkVoteDTO voteTotalNet)
        {
            // Network-total counterpart of updateNetworkVoteCntMin, with the same fallback to
            // "0.0000" when both holdings are zero.
            holdingTotalInfoEntity hold = dao.selectHoldingTotalInfo(Context.currentMeetingID);
            if (hold.a_total_cnt + hold.b_total_cnt != decimal.Zero)
            {
                voteTotalNet.network_vote_ratio = (Math.Round(ComDecisNullServices.getStringData(voteTotalNet.network_vote_shares_cnt) / (hold.a_total_cnt + hold.b_total_cnt), 6)).ToString();
                voteTotalNet.network_vote_ratio = (Math.Round(ComDecisNullServices.getStringDataDou(voteTotalNet.network_vote_ratio) * 100, 4)).ToString();
            }
            else
            {
                voteTotalNet.network_vote_ratio = "0.0000";
            }
        }

        #endregion

    }
}
