/*
 * Loads, recalculates and saves the network-vote share counts for one motion. The counts are split
 * into A shares, B shares, minority holders and network totals, and each group has agree, oppose,
 * waiver and not-voted counts with a ratio beside each. setVoteTotalNetInitialize fills a
 * VoteTotalNetInputDTO from the row that dao reads, then recomputes every ratio against the share
 * totals carried in MTGProgressNetworkVoteParamDTO. The update methods re-derive ratios after each
 * edit and rebuild the total column from A plus B. The eight d*CntData fields carry state between
 * these calls, so one instance must serve the whole sequence. The two save methods strip percent
 * signs, check the vote sums against the limits in the parameter object and write through dao.
 */
using System;
using System.Collections.ObjectModel;
using SolnoLor.Business.DTO;
using SolnoLor.Business.Entity;
using SolnoLor.Business.DAO;
using SolnoLor.Business.Common;
using SolnoLor.Business.DTO.Dialogs;
using SolnoLor.Business.Entity.Dialogs;
using SolnoLor.Business.DAO.Dialogs;
using SolnoLor.Business.Entity.SingleTable;
using VOUI.Controls;
using SolnoLor.Business.DTO.MTGProgress;
using SolnoLor.Business.Common.Services;

namespace SolnoLor.Business.Services.Dialogs
{
    /// <summary>
    /// Holds per-dialog state: the dao, the entity last loaded or built, and eight text snapshots
    /// of the A and B counts. Every update method compares the current counts with snapshots
    /// recorded by earlier calls on this same instance. A fresh instance has null snapshots, so the
    /// first changed count it sees always triggers a re-sum of the total column.
    /// </summary>
    class VoteTotalNetInputService
    {
        /// <summary>
        /// Used to read the stored network-vote row by meeting and motion, to read holding totals
        /// by meeting, and to write the edited row. It is created once per service instance.
        /// </summary>
        private VoteTotalNetInputDAO dao = new VoteTotalNetInputDAO();
        /// <summary>
        /// Shared slot. setVoteTotalNetInitialize overwrites it with the row from dao, which may be
        /// null. Both save methods replace it with a new entity built from the DTO before passing
        /// it to dao.setVoteNetInfo. Its initial value is always replaced before it is read.
        /// </summary>
        private VoteTotalNetInputEntity entity = new VoteTotalNetInputEntity();
        /// <summary>
        /// Snapshot of the A-share agree count as text. setVoteTotalNetInitialize sets it from the
        /// loaded DTO, and it is reset from decimal.ToString() whenever the agree total is
        /// re-summed. Example: snapshots "100" (A) and "50" (B); the user changes A to 120; "120"
        /// differs from "100", so all_net_agree_cnt becomes 170 and this becomes "120".
        /// </summary>
        private String dACntData;
        /// <summary>
        /// B-share counterpart of dACntData for agree counts. A change in either one is enough to
        /// rebuild all_net_agree_cnt from A plus B.
        /// </summary>
        private String dBCntData;
        /// <summary>
        /// Snapshot of the A oppose count. It is compared in updateOpposeData and
        /// updateVoteTotalNetInitialize to decide whether all_net_oppose_cnt is re-summed.
        /// </summary>
        private String dAoCntData;
        /// <summary>
        /// Snapshot of the B oppose count, paired with dAoCntData. Both are rewritten together
        /// whenever the oppose total is rebuilt.
        /// </summary>
        private String dBoCntData;
        /// <summary>
        /// Snapshot of the A waiver count. updateWaiverData and updateVoteTotalNetInitialize use it
        /// to detect a change before rebuilding all_net_waiver_cnt.
        /// </summary>
        private String dAwCntData;
        /// <summary>
        /// Snapshot of the B waiver count, paired with dAwCntData. It is stored as decimal text
        /// after each re-sum.
        /// </summary>
        private String dBwCntData;
        /// <summary>
        /// Snapshot of the A not-voted count. updateNotData and updateVoteTotalNetInitialize read
        /// it before deciding to rebuild all_net_not_vote_cnt.
        /// </summary>
        private String dAnCntData;
        /// <summary>
        /// Snapshot of the B not-voted count, paired with dAnCntData. If no stored row was found at
        /// load time, it keeps its earlier value (null on a new instance).
        /// </summary>
        private String dBnCntData;
        /// <summary>
        /// 网络创建投票合计獲取数方法
        /// </summary>
        /// <param name="param">传入参数</param>
        /// <param name="voteInputDTO">返回参数</param>
        public void setVoteTotalNetInitialize(MTGProgressNetworkVoteParamDTO param, ref VoteTotalNetInputDTO voteInputDTO)
        {
            // Whatever DTO the caller passed by ref is discarded, so the dialog always receives a
            // new object. Every count, every ratio and all three motion fields are assigned before
            // the method returns.
            voteInputDTO = new VoteTotalNetInputDTO();
            //区分
            if (!Context.a_b_distinguish.Equals(2.ToString()))
            {
                // Any a_b_distinguish value other than "2" disables both per-class input boxes and
                // greys their background. In modes "0" and "1", the update methods copy the typed
                // total into the A or B column instead.
                voteInputDTO.sBackgroundColor = "#f7f7f7";//文本框背景颜色
                voteInputDTO.bDataAEnabled = false; //A股
                voteInputDTO.bDataBEnabled = false;//B股
            }
            else {
                // Only mode "2" leaves A and B editable with a white background. The user then
                // types each class separately, and the update methods sum them into the total
                // column.
                voteInputDTO.sBackgroundColor = "#ffffff";//文本框背景颜色
                voteInputDTO.bDataAEnabled = true;  //A股
                voteInputDTO.bDataBEnabled = true;  //B股
            }

            // Looks up the stored row for the current meeting, taken from Context, and this
            // motion; motion_id is passed as text. A null result means nothing has been saved for
            // the motion yet, and the blank branch runs.
            entity = dao.getVoteNetInfo(Context.currentMeetingID, param.motion_id.ToString());

            if (entity == null)
            {
                // Counts start null so the boxes show empty. Every ratio is the string "0" because
                // the percentage step at the end of the method calls double.Parse on all sixteen
                // ratios and needs a number. "0" comes out as zero percent with four decimals. The
                // snapshot fields are not touched on this path.
                voteInputDTO.a_net_agree_cnt = null;//A股赞成数
                voteInputDTO.a_net_agree_cnt_ratio = "0";//A股赞成数比例
                voteInputDTO.a_net_not_vote_cnt = null;//A股未投票数
                voteInputDTO.a_net_not_vote_cnt_ratio = "0";//A股未投票数比例
                voteInputDTO.a_net_oppose_cnt = null;//A股反对数
                voteInputDTO.a_net_oppose_cnt_ratio = "0";//A股反对数比例
                voteInputDTO.a_net_waiver_cnt = null;//A股弃权数
                voteInputDTO.a_net_waiver_cnt_ratio = "0";//A股弃权数比例
                voteInputDTO.b_net_agree_cnt = null;//B股赞成数
                voteInputDTO.b_net_agree_cnt_ratio = "0";//B股赞成数比例
                voteInputDTO.b_net_not_vote_cnt = null;//B股未投票数
                voteInputDTO.b_net_not_vote_cnt_ratio = "0";//B股未投票数比例
                voteInputDTO.b_net_oppose_cnt = null;//B股反对数
                voteInputDTO.b_net_oppose_cnt_ratio = "0";//B股反对数比例
                voteInputDTO.b_net_waiver_cnt = null;//B股弃权数
                voteInputDTO.b_net_waiver_cnt_ratio = "0";//B股弃权数比例
                voteInputDTO.net_min_holder_agree_cnt = null;//网络小股东赞成数
                voteInputDTO.net_min_holder_agree_cnt_ratio = "0";//网络小股东赞成数比例
                voteInputDTO.net_min_holder_not_vote_cnt = null;//网络小股东未投票数
                voteInputDTO.net_min_holder_not_vote_cnt_ratio = "0";//网络小股东未投票数比例
                voteInputDTO.net_min_holder_oppose_cnt = null;//网络小股东反对数
                voteInputDTO.net_min_holder_oppose_cnt_ratio = "0";//网络小股东反对数比例
                voteInputDTO.net_min_holder_waiver_cnt = null;//网络小股东弃权数
                voteInputDTO.net_min_holder_waiver_cnt_ratio = "0";//网络小股东弃权数比例
                voteInputDTO.all_net_agree_cnt = null;//网络合计赞成数
                voteInputDTO.all_net_agree_cnt_ratio = "0";//网络合计赞成数比例
                voteInputDTO.all_net_not_vote_cnt = null;//网络合计未投票数
                voteInputDTO.all_net_not_vote_cnt_ratio = "0";//网络合计未投票数比例
                voteInputDTO.all_net_oppose_cnt = null;//网络合计反对数
                voteInputDTO.all_net_oppose_cnt_ratio = "0";//网络合计反对数比例
                voteInputDTO.all_net_waiver_cnt = null;//网络合计弃权数
                voteInputDTO.all_net_waiver_cnt_ratio = "0";//网络合计弃权数比例
            }
            else
            {
                // Counts and ratios are first copied from the stored row as text. Each copied
                // ratio is then overwritten by the recalculation below, so only the counts survive
                // from the database unchanged. Stored ratios therefore never reach the screen
                // directly.
                voteInputDTO.a_net_agree_cnt = entity.a_net_agree_cnt.ToString();
                voteInputDTO.a_net_agree_cnt_ratio = entity.a_net_agree_cnt_ratio.ToString();
                voteInputDTO.a_net_oppose_cnt = entity.a_net_oppose_cnt.ToString();
                voteInputDTO.a_net_oppose_cnt_ratio = entity.a_net_oppose_cnt_ratio.ToString();
                voteInputDTO.a_net_waiver_cnt = entity.a_net_waiver_cnt.ToString();
                voteInputDTO.a_net_waiver_cnt_ratio = entity.a_net_waiver_cnt_ratio.ToString();
                voteInputDTO.a_net_not_vote_cnt = entity.a_net_not_vote_cnt.ToString();
                voteInputDTO.a_net_not_vote_cnt_ratio = entity.a_net_not_vote_cnt_ratio.ToString();
                voteInputDTO.b_net_agree_cnt = entity.b_net_agree_cnt.ToString();
                voteInputDTO.b_net_agree_cnt_ratio = entity.b_net_agree_cnt_ratio.ToString();
                voteInputDTO.b_net_oppose_cnt = entity.b_net_oppose_cnt.ToString();
                voteInputDTO.b_net_oppose_cnt_ratio = entity.b_net_oppose_cnt_ratio.ToString();
                voteInputDTO.b_net_waiver_cnt = entity.b_net_waiver_cnt.ToString();
                voteInputDTO.b_net_waiver_cnt_ratio = entity.b_net_waiver_cnt_ratio.ToString();
                voteInputDTO.b_net_not_vote_cnt = entity.b_net_not_vote_cnt.ToString();
                voteInputDTO.b_net_not_vote_cnt_ratio = entity.b_net_not_vote_cnt_ratio.ToString();
                voteInputDTO.net_min_holder_agree_cnt = entity.net_min_holder_agree_cnt.ToString();
                voteInputDTO.net_min_holder_agree_cnt_ratio = entity.net_min_holder_agree_cnt_ratio.ToString();
                voteInputDTO.net_min_holder_oppose_cnt = entity.net_min_holder_oppose_cnt.ToString();
                voteInputDTO.net_min_holder_oppose_cnt_ratio = entity.net_min_holder_oppose_cnt_ratio.ToString();
                voteInputDTO.net_min_holder_waiver_cnt = entity.net_min_holder_waiver_cnt.ToString();
                voteInputDTO.net_min_holder_waiver_cnt_ratio = entity.net_min_holder_waiver_cnt_ratio.ToString();
                voteInputDTO.net_min_holder_not_vote_cnt = entity.net_min_holder_not_vote_cnt.ToString();
                voteInputDTO.net_min_holder_not_vote_cnt_ratio = entity.net_min_holder_not_vote_cnt_ratio.ToString();
                voteInputDTO.all_net_agree_cnt = entity.all_net_agree_cnt.ToString();
                voteInputDTO.all_net_agree_cnt_ratio = entity.all_net_agree_cnt_ratio.ToString();
                voteInputDTO.all_net_oppose_cnt = entity.all_net_oppose_cnt.ToString();
                voteInputDTO.all_net_oppose_cnt_ratio = entity.all_net_oppose_cnt_ratio.ToString();
                voteInputDTO.all_net_waiver_cnt = entity.all_net_waiver_cnt.ToString();
                voteInputDTO.all_net_waiver_cnt_ratio = entity.all_net_waiver_cnt_ratio.ToString();
                voteInputDTO.all_net_not_vote_cnt = entity.all_net_not_vote_cnt.ToString();
                voteInputDTO.all_net_not_vote_cnt_ratio = entity.all_net_not_vote_cnt_ratio.ToString();

                //======上次退出清空后，重新打开计算比率
                //A股赞成数
                dACntData = voteInputDTO.a_net_agree_cnt;
                // The A-share total is read once from the parameter object and shared by all four
                // A ratios. Each ratio is count divided by this total, rounded to six places with
                // Math.Round's default midpoint-to-even rule. Example: 1234 of 5000 shares gives
                // 0.2468, which is shown later as 24.6800 percent.
                decimal decimalA_1 = ComDecisNullServices.getStringData(param.a_network_vote_shares_cnt);
                // An empty count or the exact text "0" gives ratio "0" without dividing. Any other
                // spelling of zero falls through to the division branch instead.
                if (String.IsNullOrEmpty(voteInputDTO.a_net_agree_cnt) ||
                        voteInputDTO.a_net_agree_cnt == "0")
                {
                    // The ratio is kept as the plain string "0" rather than null so that the later
                    // double.Parse in the percentage step succeeds.
                    voteInputDTO.a_net_agree_cnt_ratio = "0";
                }
                else if (decimalA_1 != 0)
                {
                    //动态修改比率
                    voteInputDTO.a_net_agree_cnt_ratio = Math.Round(ComDecisNullServices.getStringData(dACntData) /
                            decimalA_1, 6).ToString();
                }
                else
                {
                    // Decimal division by zero throws DivideByZeroException, so a zero A total
                    // yields ratio "0" rather than dividing.
                    voteInputDTO.a_net_agree_cnt_ratio = "0";
                }

                //A股反对数
                dAoCntData = voteInputDTO.a_net_oppose_cnt;
                // Same rule as the A agree ratio, divided by the same A total. The oppose snapshot
                // is recorded just before this so that later update calls can tell whether the A
                // oppose value changed.
                if (String.IsNullOrEmpty(voteInputDTO.a_net_oppose_cnt) ||
                        voteInputDTO.a_net_oppose_cnt == "0")
                {
                    voteInputDTO.a_net_oppose_cnt_ratio = "0";
                }
                else if (decimalA_1 != 0)
                {
                    //动态修改比率
                    voteInputDTO.a_net_oppose_cnt_ratio = Math.Round(ComDecisNullServices.getStringData(dAoCntData) /
                            decimalA_1, 6).ToString();
                }
                else
                {
                    voteInputDTO.a_net_oppose_cnt_ratio = "0";
                }

                //A股弃权数
                dAwCntData = voteInputDTO.a_net_waiver_cnt;
                // A waiver ratio: empty or "0" gives "0", a non-zero A total gives count over
                // total rounded to six places, and a zero total gives "0".
                if (String.IsNullOrEmpty(voteInputDTO.a_net_waiver_cnt) ||
                        voteInputDTO.a_net_waiver_cnt == "0")
                {
                    voteInputDTO.a_net_waiver_cnt_ratio = "0";
                }
                else if (decimalA_1 != 0)
                {
                    //动态修改比率
                    voteInputDTO.a_net_waiver_cnt_ratio = Math.Round(ComDecisNullServices.getStringData(dAwCntData) /
                            decimalA_1, 6).ToString();
                }
                else
                {
                    voteInputDTO.a_net_waiver_cnt_ratio = "0";
                }

                //A股未投票数
                dAnCntData = voteInputDTO.a_net_not_vote_cnt;
                // A not-voted ratio uses the same A total as the other three A ratios. Its
                // snapshot, dAnCntData, is also set just above from the loaded text.
                if (String.IsNullOrEmpty(voteInputDTO.a_net_not_vote_cnt) ||
                        voteInputDTO.a_net_not_vote_cnt == "0")
                {
                    voteInputDTO.a_net_not_vote_cnt_ratio = "0";
                }
                else if (decimalA_1 != 0)
                {
                    //动态修改比率
                    voteInputDTO.a_net_not_vote_cnt_ratio = Math.Round(ComDecisNullServices.getStringData(dAnCntData) /
                            decimalA_1, 6).ToString();
                }
                else
                {
                    voteInputDTO.a_net_not_vote_cnt_ratio = "0";
                }

                //B股赞成数
                dBCntData = voteInputDTO.b_net_agree_cnt;
                // The B-share total is read once and shared by the four B ratios. B counts are
                // divided only by this value, never by the A or network totals. Example: 200 of
                // 800 B shares gives 0.25, shown as 25.0000 percent.
                decimal decimalB_1 = ComDecisNullServices.getStringData(param.b_network_vote_shares_cnt);
                // Empty or literal "0" B agree counts skip the division, matching the A blocks.
                if (String.IsNullOrEmpty(voteInputDTO.b_net_agree_cnt) ||
                        voteInputDTO.b_net_agree_cnt == "0")
                {
                    voteInputDTO.b_net_agree_cnt_ratio = "0";
                }
                else if (decimalB_1 != 0)
                {
                    //动态修改比率
                    voteInputDTO.b_net_agree_cnt_ratio = Math.Round(ComDecisNullServices.getStringData(dBCntData) /
                            decimalB_1, 6).ToString();
                }
                else
                {
                    voteInputDTO.b_net_agree_cnt_ratio = "0";
                }

                //B股反对数
                dBoCntData = voteInputDTO.b_net_oppose_cnt;
                // B oppose ratio, same three-way choice: empty or "0", non-zero divisor, zero
                // divisor.
                if (String.IsNullOrEmpty(voteInputDTO.b_net_oppose_cnt) ||
                        voteInputDTO.b_net_oppose_cnt == "0")
                {
                    voteInputDTO.b_net_oppose_cnt_ratio = "0";
                }
                else if (decimalB_1 != 0)
                {
                    //动态修改比率
                    voteInputDTO.b_net_oppose_cnt_ratio = Math.Round(ComDecisNullServices.getStringData(dBoCntData) /
                            decimalB_1, 6).ToString();
                }
                else
                {
                    voteInputDTO.b_net_oppose_cnt_ratio = "0";
                }

                //B股弃权数
                dBwCntData = voteInputDTO.b_net_waiver_cnt;
                // B waiver ratio against the same B total. Its snapshot dBwCntData is set just
                // before this.
                if (String.IsNullOrEmpty(voteInputDTO.b_net_waiver_cnt) ||
                        voteInputDTO.b_net_waiver_cnt == "0")
                {
                    voteInputDTO.b_net_waiver_cnt_ratio = "0";
                }
                else if (decimalB_1 != 0)
                {
                    //动态修改比率
                    voteInputDTO.b_net_waiver_cnt_ratio = Math.Round(ComDecisNullServices.getStringData(dBwCntData) /
                            decimalB_1, 6).ToString();
                }
                else
                {
                    voteInputDTO.b_net_waiver_cnt_ratio = "0";
                }

                //B股未投票数
                dBnCntData = voteInputDTO.b_net_not_vote_cnt;
                // B not-voted ratio. After this block all eight A and B snapshots have been
                // refreshed from the loaded row.
                if (String.IsNullOrEmpty(voteInputDTO.b_net_not_vote_cnt) ||
                        voteInputDTO.b_net_not_vote_cnt == "0")
                {
                    voteInputDTO.b_net_not_vote_cnt_ratio = "0";
                }
                else if (decimalB_1 != 0)
                {
                    //动态修改比率
                    voteInputDTO.b_net_not_vote_cnt_ratio = Math.Round(ComDecisNullServices.getStringData(dBnCntData) /
                            decimalB_1, 6).ToString();
                }
                else
                {
                    voteInputDTO.b_net_not_vote_cnt_ratio = "0";
                }

                //网络小股东赞成数
                decimal decimalNet_Min_Holder_Agree_Cnt = ComDecisNullServices.getStringData(voteInputDTO.net_min_holder_agree_cnt);
                // Minority-holder ratios divide by min_holder_vote_shares_cnt, not by the A or B
                // totals. The count is converted before the empty check, so the conversion runs
                // even when the ratio ends up "0". Minority counts have no snapshot fields and
                // never feed the total column.
                decimal decimalMin_Holder_Vote_Shares_Cnt = ComDecisNullServices.getStringData(param.min_holder_vote_shares_cnt);
                // Empty or "0" minority agree counts give ratio "0". Otherwise the ratio is the
                // converted count over the minority total, or "0" if that total is zero.
                if (String.IsNullOrEmpty(voteInputDTO.net_min_holder_agree_cnt) ||
                        voteInputDTO.net_min_holder_agree_cnt == "0")
                {
                    voteInputDTO.net_min_holder_agree_cnt_ratio = "0";
                }
                else if (decimalMin_Holder_Vote_Shares_Cnt != 0)
                {
                    //动态修改比率
                    voteInputDTO.net_min_holder_agree_cnt_ratio = Math.Round(decimalNet_Min_Holder_Agree_Cnt /
                            decimalMin_Holder_Vote_Shares_Cnt, 6).ToString();
                }
                else
                {
                    voteInputDTO.net_min_holder_agree_cnt_ratio = "0";
                }

                //网络小股东反对数
                decimal decimalNet_Min_Holder_Oppose_Cnt = ComDecisNullServices.getStringData(voteInputDTO.net_min_holder_oppose_cnt);
                // Minority oppose ratio, reusing the minority total read for the agree ratio.
                if (String.IsNullOrEmpty(voteInputDTO.net_min_holder_oppose_cnt) ||
                        voteInputDTO.net_min_holder_oppose_cnt == "0")
                {
                    voteInputDTO.net_min_holder_oppose_cnt_ratio = "0";
                }
                else if (decimalMin_Holder_Vote_Shares_Cnt != 0)
                {
                    //动态修改比率
                    voteInputDTO.net_min_holder_oppose_cnt_ratio = Math.Round(decimalNet_Min_Holder_Oppose_Cnt /
                            decimalMin_Holder_Vote_Shares_Cnt, 6).ToString();
                }
                else
                {
                    voteInputDTO.net_min_holder_oppose_cnt_ratio = "0";
                }

                //网络小股东弃数
                decimal decimalNet_Min_Holder_Waiver_Cnt = ComDecisNullServices.getStringData(voteInputDTO.net_min_holder_waiver_cnt);
                // Minority waiver ratio. The same three outcomes apply: "0" for an empty count, a
                // six-place quotient, or "0" for a zero divisor.
                if (String.IsNullOrEmpty(voteInputDTO.net_min_holder_waiver_cnt) ||
                        voteInputDTO.net_min_holder_waiver_cnt == "0")
                {
                    voteInputDTO.net_min_holder_waiver_cnt_ratio = "0";
                }
                else if (decimalMin_Holder_Vote_Shares_Cnt != 0)
                {
                    //动态修改比率
                    voteInputDTO.net_min_holder_waiver_cnt_ratio = Math.Round(decimalNet_Min_Holder_Waiver_Cnt /
                            decimalMin_Holder_Vote_Shares_Cnt, 6).ToString();
                }
                else
                {
                    voteInputDTO.net_min_holder_waiver_cnt_ratio = "0";
                }

                //网络小股东未投票数
                decimal decimalNet_Min_Holder_Not_Vote_Cnt = ComDecisNullServices.getStringData(voteInputDTO.net_min_holder_not_vote_cnt);
                // Minority not-voted ratio, the last of the four minority ratios recomputed on
                // load.
                if (String.IsNullOrEmpty(voteInputDTO.net_min_holder_not_vote_cnt) ||
                        voteInputDTO.net_min_holder_not_vote_cnt == "0")
                {
                    voteInputDTO.net_min_holder_not_vote_cnt_ratio = "0";
                }
                else if (decimalMin_Holder_Vote_Shares_Cnt != 0)
                {
                    //动态修改比率
                    voteInputDTO.net_min_holder_not_vote_cnt_ratio = Math.Round(decimalNet_Min_Holder_Not_Vote_Cnt /
                            decimalMin_Holder_Vote_Shares_Cnt, 6).ToString();
                }
                else
                {
                    voteInputDTO.net_min_holder_not_vote_cnt_ratio = "0";
                }

                //网络合计赞成数
                decimal decimalNet_Vote_Shares_Cnt = ComDecisNullServices.getStringData(param.network_vote_shares_cnt);
                // Total-column ratios divide by network_vote_shares_cnt. Here the zero-divisor
                // test comes first in the condition, but the outcome matches the per-class blocks:
                // a zero total, an empty count or a literal "0" all yield "0". On load the total
                // counts are used as stored and are not re-summed from A and B.
                if (decimalNet_Vote_Shares_Cnt == 0 ||
                        String.IsNullOrEmpty(voteInputDTO.all_net_agree_cnt) ||
                        voteInputDTO.all_net_agree_cnt == "0")
                {
                    //网络股合计赞成数比率为默认值
                    voteInputDTO.all_net_agree_cnt_ratio = "0";
                }
                else
                {
                    // Converted only inside the else branch, where the count is known to be
                    // non-empty and not "0". Example: 3000 agree out of 9000 network shares gives
                    // 0.333333 after six-place rounding, later shown as 33.3333 percent.
                    decimal decimalAllNetAgreeCnt = ComDecisNullServices.getStringData(voteInputDTO.all_net_agree_cnt);
                    //网络股合计赞成数比率
                    voteInputDTO.all_net_agree_cnt_ratio = Math.Round(decimalAllNetAgreeCnt /
                            decimalNet_Vote_Shares_Cnt, 6).ToString();
                }

                //网络合计反对数
                if (decimalNet_Vote_Shares_Cnt == 0 ||
                        String.IsNullOrEmpty(voteInputDTO.all_net_oppose_cnt) ||
                        voteInputDTO.all_net_oppose_cnt == "0")
                {
                    //网络股合计反对数比率为默认值
                    voteInputDTO.all_net_oppose_cnt_ratio = "0";
                }
                else
                {
                    decimal decimalAllNetOpposeCnt = ComDecisNullServices.getStringData(voteInputDTO.all_net_oppose_cnt);
                    //网络股合计反对数比率
                    voteInputDTO.all_net_oppose_cnt_ratio = Math.Round(decimalAllNetOpposeCnt /
                            decimalNet_Vote_Shares_Cnt, 6).ToString();
                }

                //网络合计弃权数
                if (decimalNet_Vote_Shares_Cnt == 0 ||
                        String.IsNullOrEmpty(voteInputDTO.all_net_waiver_cnt) ||
                        voteInputDTO.all_net_waiver_cnt == "0")
                {
                    //网络股合计弃权数比率为默认值
                    voteInputDTO.all_net_waiver_cnt_ratio = "0";
                }
                else
                {
                    decimal decimalAllNetWaiverCnt = ComDecisNullServices.getStringData(voteInputDTO.all_net_waiver_cnt);
                    //网络股合计弃权数比率
                    voteInputDTO.all_net_waiver_cnt_ratio = Math.Round(decimalAllNetWaiverCnt /
                            decimalNet_Vote_Shares_Cnt, 6).ToString();
                }

                //网络合计未投票数
                if (decimalNet_Vote_Shares_Cnt == 0 ||
                        String.IsNullOrEmpty(voteInputDTO.all_net_not_vote_cnt) ||
                        voteInputDTO.all_net_not_vote_cnt == "0")
                {
                    //网络股合计未投票数比率为默认值
                    voteInputDTO.all_net_not_vote_cnt_ratio = "0";
                }
                else
                {
                    decimal decimalAllNetNotVoteCnt = ComDecisNullServices.getStringData(voteInputDTO.all_net_not_vote_cnt);
                    //网络股合计未投票数比率
                    voteInputDTO.all_net_not_vote_cnt_ratio = Math.Round(decimalAllNetNotVoteCnt /
                            decimalNet_Vote_Shares_Cnt, 6).ToString();
                }

                //=================
            }

            //百分化处理（4位小数）
            //A股赞成股
            voteInputDTO.a_net_agree_cnt_ratio =
                    string.Format("{0:P4}", double.Parse(voteInputDTO.a_net_agree_cnt_ratio));
            //A股未投票数
            voteInputDTO.a_net_not_vote_cnt_ratio =
                    string.Format("{0:P4}", double.Parse(voteInputDTO.a_net_not_vote_cnt_ratio));
            //A股反对数
            voteInputDTO.a_net_oppose_cnt_ratio =
                    string.Format("{0:P4}", double.Parse(voteInputDTO.a_net_oppose_cnt_ratio));
            //A股弃权数
            voteInputDTO.a_net_waiver_cnt_ratio =
                    string.Format("{0:P4}", double.Parse(voteInputDTO.a_net_waiver_cnt_ratio));
            //B股赞成股
            voteInputDTO.b_net_agree_cnt_ratio =
                    string.Format("{0:P4}", double.Parse(voteInputDTO.b_net_agree_cnt_ratio));
            //B股未投票数
            voteInputDTO.b_net_not_vote_cnt_ratio =
                    string.Format("{0:P4}", double.Parse(voteInputDTO.b_net_not_vote_cnt_ratio));
            //B股反对数
            voteInputDTO.b_net_oppose_cnt_ratio =
                    string.Format("{0:P4}", double.Parse(voteInputDTO.b_net_oppose_cnt_ratio));
            //B股弃权数
            voteInputDTO.b_net_waiver_cnt_ratio =
                    string.Format("{0:P4}", double.Parse(voteInputDTO.b_net_waiver_cnt_ratio));
            //网络股合计赞成股
            voteInputDTO.all_net_agree_cnt_ratio =
                    string.Format("{0:P4}", double.Parse(voteInputDTO.all_net_agree_cnt_ratio));
            //网络股合计未投票数
            voteInputDTO.all_net_not_vote_cnt_ratio =
                    string.Format("{0:P4}", double.Parse(voteInputDTO.all_net_not_vote_cnt_ratio));
            //网络股合计反对数
            voteInputDTO.all_net_oppose_cnt_ratio =
                    string.Format("{0:P4}", double.Parse(voteInputDTO.all_net_oppose_cnt_ratio));
            //网络股股合计弃权数
            voteInputDTO.all_net_waiver_cnt_ratio =
                    string.Format("{0:P4}", double.Parse(voteInputDTO.all_net_waiver_cnt_ratio));
            //网络股小股东赞成数
            voteInputDTO.net_min_holder_agree_cnt_ratio =
                    string.Format("{0:P4}", double.Parse(voteInputDTO.net_min_holder_agree_cnt_ratio));
            //网络股小股东未投票数
            voteInputDTO.net_min_holder_not_vote_cnt_ratio =
                    string.Format("{0:P4}", double.Parse(voteInputDTO.net_min_holder_not_vote_cnt_ratio));
            //网络股小股东反对数
            voteInputDTO.net_min_holder_oppose_cnt_ratio =
                    string.Format("{0:P4}", double.Parse(voteInputDTO.net_min_holder_oppose_cnt_ratio));
            //网络股股小股东弃权数
            voteInputDTO.net_min_holder_waiver_cnt_ratio =
                    string.Format("{0:P4}", double.Parse(voteInputDTO.net_min_holder_waiver_cnt_ratio));

            //画面参数设定
            //议案名
            voteInputDTO.motion_name = param.motion_name;
            // Motion name and number pass through from the caller's parameters unchanged. Both
            // save methods copy them back into the entity.
            voteInputDTO.motion_no = param.motion_no;

            // motion_type arrives as text and is parsed with decimal.Parse, so a null or
            // non-numeric value throws here. The parsed number is compared with the General and
            // Special enum values to choose the display label.
            if (decimal.Parse(param.motion_type) == (int)Constant.MotionType.General)
            {
                voteInputDTO.motion_type = "普通议案";
            }
            else if (decimal.Parse(param.motion_type) == (int)Constant.MotionType.Special)
            {
                voteInputDTO.motion_type = "特别议案";
            }
            else
            {
                // Any value that is neither General nor Special gets the cumulative label. The
                // save methods reverse this by mapping any label other than the first two to
                // MotionType.Cumulative, so load and save stay consistent.
                voteInputDTO.motion_type = "累计议案";
            }
        }

        /// <summary>
        /// 网络创建投票合计中，更新赞成数清空按键控制方法
        /// </summary>
        /// <param name="param">传入参数</param>
        /// <param name="voteInputDTO">返回参数</param>
        public void updateVoteTotalNetInitialize(MTGProgressNetworkVoteParamDTO param,
                ref VoteTotalNetInputDTO voteInputDTO)
        {
            //如果为空新建并初始化
            if (voteInputDTO == null)
            {
                // With no DTO yet, a blank one is built: null counts and motion fields, and "0"
                // for every ratio. None of the recalculation runs, and the shared percentage step
                // at the end turns the sixteen "0" ratios into zero percent. The snapshot fields
                // are not touched on this path.
                voteInputDTO = new VoteTotalNetInputDTO();

                voteInputDTO.motion_name = null;//议案名
                voteInputDTO.motion_no = null;//议案号
                voteInputDTO.motion_type = null;//议案类型
                voteInputDTO.a_net_agree_cnt = null;//A股赞成数
                voteInputDTO.a_net_agree_cnt_ratio = "0";//A股赞成数比例
                voteInputDTO.a_net_not_vote_cnt = null;//A股未投票数
                voteInputDTO.a_net_not_vote_cnt_ratio = "0";//A股未投票数比例
                voteInputDTO.a_net_oppose_cnt = null;//A股反对数
                voteInputDTO.a_net_oppose_cnt_ratio = "0";//A股反对数比例
                voteInputDTO.a_net_waiver_cnt = null;//A股弃权数
                voteInputDTO.a_net_waiver_cnt_ratio = "0";//A股弃权数比例
                voteInputDTO.b_net_agree_cnt = null;//B股赞成数
                voteInputDTO.b_net_agree_cnt_ratio = "0";//B股赞成数比例
                voteInputDTO.b_net_not_vote_cnt = null;//B股未投票数
                voteInputDTO.b_net_not_vote_cnt_ratio = "0";//B股未投票数比例
                voteInputDTO.b_net_oppose_cnt = null;//B股反对数
                voteInputDTO.b_net_oppose_cnt_ratio = "0";//B股反对数比例
                voteInputDTO.b_net_waiver_cnt = null;//B股弃权数
                voteInputDTO.b_net_waiver_cnt_ratio = "0";//B股弃权数比例
                voteInputDTO.net_min_holder_agree_cnt = null;//网络小股东赞成数
                voteInputDTO.net_min_holder_agree_cnt_ratio = "0";//网络小股东赞成数比例
                voteInputDTO.net_min_holder_not_vote_cnt = null;//网络小股东未投票数
                voteInputDTO.net_min_holder_not_vote_cnt_ratio = "0";//网络小股东未投票数比例
                voteInputDTO.net_min_holder_oppose_cnt = null;//网络小股东反对数
                voteInputDTO.net_min_holder_oppose_cnt_ratio = "0";//网络小股东反对数比例
                voteInputDTO.net_min_holder_waiver_cnt = null;//网络小股东弃权数
                voteInputDTO.net_min_holder_waiver_cnt_ratio = "0";//网络小股东弃权数比例
                voteInputDTO.all_net_agree_cnt = null;//网络合计赞成数
                voteInputDTO.all_net_agree_cnt_ratio = "0";//网络合计赞成数比例
                voteInputDTO.all_net_not_vote_cnt = null;//网络合计未投票数
                voteInputDTO.all_net_not_vote_cnt_ratio = "0";//网络合计未投票数比例
                voteInputDTO.all_net_oppose_cnt = null;//网络合计反对数
                voteInputDTO.all_net_oppose_cnt_ratio = "0";//网络合计反对数比例
                voteInputDTO.all_net_waiver_cnt = null;//网络合计弃权数
                voteInputDTO.all_net_waiver_cnt_ratio = "0";//网络合计弃权数比例
            }
            else
            {

                // In single-class modes the user types only into the total column. Mode "0" copies
                // all four totals into the A column and mode "1" into the B column, so the
                // per-class ratios and the A-plus-B re-sum below use the same figures. Any other
                // mode keeps the hand-entered A and B values.
                if (Context.a_b_distinguish.Equals(0.ToString()))
                {
                    //A股
                    //A合计赞成数与合计赞成数一致
                    voteInputDTO.a_net_agree_cnt = voteInputDTO.all_net_agree_cnt;
                    //A合计未投票数与合计未投票数一致
                    voteInputDTO.a_net_not_vote_cnt = voteInputDTO.all_net_not_vote_cnt;
                    //A合计反对数与合计反对数数一致
                    voteInputDTO.a_net_oppose_cnt = voteInputDTO.all_net_oppose_cnt;
                    //A合计弃权数与合计弃权数数一致
                    voteInputDTO.a_net_waiver_cnt = voteInputDTO.all_net_waiver_cnt;
                }
                else if (Context.a_b_distinguish.Equals(1.ToString()))
                {
                    //B股
                    //B合计赞成数与合计赞成数一致
                    voteInputDTO.b_net_agree_cnt = voteInputDTO.all_net_agree_cnt;
                    //B合计未投票数与合计未投票数一致
                    voteInputDTO.b_net_not_vote_cnt = voteInputDTO.all_net_not_vote_cnt;
                    //B合计反对数与合计反对数数一致
                    voteInputDTO.b_net_oppose_cnt = voteInputDTO.all_net_oppose_cnt;
                    //B合计弃权数与合计弃权数数一致
                    voteInputDTO.b_net_waiver_cnt = voteInputDTO.all_net_waiver_cnt;
                }

                //A股赞成数
                //清空赞成数时会将手动输入影响的比例清零
                //A股赞成数
                decimal decimalA_1 = ComDecisNullServices.getStringData(voteInputDTO.a_net_agree_cnt);
                // Every ratio is recomputed from the DTO's current counts and the parameter
                // totals, never from previously shown text, which is why clearing a count resets
                // its ratio to "0". The A total is re-read separately in each of the four A
                // blocks, but it is the same parameter value each time.
                decimal decimalA_2 = ComDecisNullServices.getStringData(param.a_network_vote_shares_cnt);
                // Empty or literal "0" A agree counts give ratio "0". Any other value is divided
                // by the A total when that total is non-zero.
                if (String.IsNullOrEmpty(voteInputDTO.a_net_agree_cnt) ||
                        voteInputDTO.a_net_agree_cnt == "0")
                {
                    voteInputDTO.a_net_agree_cnt_ratio = "0";
                }
                else if (decimalA_2 != 0)
                {
                    //动态修改比率
                    voteInputDTO.a_net_agree_cnt_ratio = Math.Round(decimalA_1 /
                            decimalA_2, 6).ToString();
                }
                else
                {
                    //当网络股A股的股本总数为零时
                    voteInputDTO.a_net_agree_cnt_ratio = "0";
                }

                //A股反对数
                //清空反对数时会将手动输入影响的比例清零
                decimal decimalA_3 = ComDecisNullServices.getStringData(voteInputDTO.a_net_oppose_cnt);
                decimal decimalA_4 = ComDecisNullServices.getStringData(param.a_network_vote_shares_cnt);
                // A oppose follows the same order: empty check, then divisor check, then division
                // rounded to six places.
                if (String.IsNullOrEmpty(voteInputDTO.a_net_oppose_cnt) ||
                        voteInputDTO.a_net_oppose_cnt == "0")
                {
                    voteInputDTO.a_net_oppose_cnt_ratio = "0";
                }
                else if (decimalA_4 != 0)
                {
                    //动态修改比率
                    voteInputDTO.a_net_oppose_cnt_ratio = Math.Round(decimalA_3 /
                            decimalA_4, 6).ToString();
                }
                else
                {
                    //当网络股A股的股本总数为零时
                    voteInputDTO.a_net_oppose_cnt_ratio = "0";
                }

                //A股弃权数
                //清空弃权数时会将手动输入影响的比例清零
                decimal decimalA_5 = ComDecisNullServices.getStringData(voteInputDTO.a_net_waiver_cnt);
                decimal decimalA_6 = ComDecisNullServices.getStringData(param.a_network_vote_shares_cnt);
                // A waiver ratio. A zero A total yields "0" instead of throwing on decimal
                // division.
                if (String.IsNullOrEmpty(voteInputDTO.a_net_waiver_cnt) ||
                        voteInputDTO.a_net_waiver_cnt == "0")
                {
                    voteInputDTO.a_net_waiver_cnt_ratio = "0";
                }
                else if (decimalA_6 != 0)
                {
                    //动态修改比率
                    voteInputDTO.a_net_waiver_cnt_ratio = Math.Round(decimalA_5 /
                            decimalA_6, 6).ToString();
                }
                else
                {
                    //当网络股A股的股本总数为零时
                    voteInputDTO.a_net_waiver_cnt_ratio = "0";
                }

                //A股未投票数
                //清空弃权数时会将手动输入影响的比例清零
                decimal decimalA_7 = ComDecisNullServices.getStringData(voteInputDTO.a_net_not_vote_cnt);
                decimal decimalA_8 = ComDecisNullServices.getStringData(param.a_network_vote_shares_cnt);
                // A not-voted ratio. In modes "0" and "1" this count may have just been copied
                // from the total column above.
                if (String.IsNullOrEmpty(voteInputDTO.a_net_not_vote_cnt) ||
                        voteInputDTO.a_net_not_vote_cnt == "0")
                {
                    voteInputDTO.a_net_not_vote_cnt_ratio = "0";
                }
                else if (decimalA_8 != 0)
                {
                    //动态修改比率
                    voteInputDTO.a_net_not_vote_cnt_ratio = Math.Round(decimalA_7 /
                            decimalA_8, 6).ToString();
                }
                else
                {
                    //当网络股A股的股本总数为零时
                    voteInputDTO.a_net_not_vote_cnt_ratio = "0";
                }
                //B股赞成数
                //清空赞成数时会将手动输入影响的比例清零
                //B股赞成数
                decimal decimalB_1 = ComDecisNullServices.getStringData(voteInputDTO.b_net_agree_cnt);
                // The B ratios mirror the A ones, using b_network_vote_shares_cnt as the divisor.
                // Example: 150 of 600 B shares gives 0.25.
                decimal decimalB_2 = ComDecisNullServices.getStringData(param.b_network_vote_shares_cnt);
                if (String.IsNullOrEmpty(voteInputDTO.b_net_agree_cnt) ||
                        voteInputDTO.b_net_agree_cnt == "0")
                {
                    voteInputDTO.b_net_agree_cnt_ratio = "0";
                }
                else if (decimalB_2 != 0)
                {
                    //动态修改比率
                    voteInputDTO.b_net_agree_cnt_ratio = Math.Round(decimalB_1 /
                            decimalB_2, 6).ToString();
                }
                else
                {
                    //当网络股B股的股本总数为零时
                    voteInputDTO.b_net_agree_cnt_ratio = "0";
                }

                //B股反对数
                //清空反对数时会将手动输入影响的比例清零
                decimal decimalB_3 = ComDecisNullServices.getStringData(voteInputDTO.b_net_oppose_cnt);
                decimal decimalB_4 = ComDecisNullServices.getStringData(param.b_network_vote_shares_cnt);
                // B oppose ratio against the B total.
                if (String.IsNullOrEmpty(voteInputDTO.b_net_oppose_cnt) ||
                        voteInputDTO.b_net_oppose_cnt == "0")
                {
                    voteInputDTO.b_net_oppose_cnt_ratio = "0";
                }
                else if (decimalB_4 != 0)
                {
                    //动态修改比率
                    voteInputDTO.b_net_oppose_cnt_ratio = Math.Round(decimalB_3 /
                            decimalB_4, 6).ToString();
                }
                else
                {
                    //当网络股B股的股本总数为零时
                    voteInputDTO.b_net_oppose_cnt_ratio = "0";
                }

                //B股弃权数
                //清空弃权数时会将手动输入影响的比例清零
                decimal decimalB_5 = ComDecisNullServices.getStringData(voteInputDTO.b_net_waiver_cnt);
                decimal decimalB_6 = ComDecisNullServices.getStringData(param.b_network_vote_shares_cnt);
                // B waiver ratio against the B total.
                if (String.IsNullOrEmpty(voteInputDTO.b_net_waiver_cnt) ||
                        voteInputDTO.b_net_waiver_cnt == "0")
                {
                    voteInputDTO.b_net_waiver_cnt_ratio = "0";
                }
                else if (decimalB_6 != 0)
                {
                    //动态修改比率
                    voteInputDTO.b_net_waiver_cnt_ratio = Math.Round(decimalB_5 /
                            decimalB_6, 6).ToString();
                }
                else
                {
                    //当网络股B股的股本总数为零时
                    voteInputDTO.b_net_waiver_cnt_ratio = "0";
                }

                //B股未投票数
                //清空弃权数时会将手动输入影响的比例清零
                decimal decimalB_7 = ComDecisNullServices.getStringData(voteInputDTO.b_net_not_vote_cnt);
                decimal decimalB_8 = ComDecisNullServices.getStringData(param.b_network_vote_shares_cnt);
                // B not-voted ratio, the last per-class ratio before the minority blocks.
                if (String.IsNullOrEmpty(voteInputDTO.b_net_not_vote_cnt) ||
                        voteInputDTO.b_net_not_vote_cnt == "0")
                {
                    voteInputDTO.b_net_not_vote_cnt_ratio = "0";
                }
                else if (decimalB_8 != 0)
                {
                    //动态修改比率
                    voteInputDTO.b_net_not_vote_cnt_ratio = Math.Round(decimalB_7 /
                            decimalB_8, 6).ToString();
                }
                else
                {
                    //当网络股B股的股本总数为零时
                    voteInputDTO.b_net_not_vote_cnt_ratio = "0";
                }

                //网络小股东
                //清空赞成数时会将手动输入影响的比例清零
                //网络小股东赞成数
                if (String.IsNullOrEmpty(voteInputDTO.net_min_holder_agree_cnt) ||
                        voteInputDTO.net_min_holder_agree_cnt == "0")
                {
                    voteInputDTO.net_min_holder_agree_cnt_ratio = "0";
                }
                else
                {
                    // For minority holders, both the count and the divisor are converted only when
                    // the count is non-empty and not "0". The ratio is count over
                    // min_holder_vote_shares_cnt, and a zero divisor maps to "0".
                    decimal decimalMin_Agree_Cnt =
                            ComDecisNullServices.getStringData(voteInputDTO.net_min_holder_agree_cnt);
                    decimal decimalMin_Holder_Vote_Shares_Cnt =
                            ComDecisNullServices.getStringData(param.min_holder_vote_shares_cnt);
                    if (decimalMin_Holder_Vote_Shares_Cnt != 0)
                    {
                        //动态修改比率
                        voteInputDTO.net_min_holder_agree_cnt_ratio = Math.Round(decimalMin_Agree_Cnt /
                                decimalMin_Holder_Vote_Shares_Cnt, 6).ToString();
                    }
                    else
                    {
                        //当网络小股东股股本总数为零时
                        voteInputDTO.net_min_holder_agree_cnt_ratio = "0";
                    }
                }

                //网络小股东反对数
                //清空反对数时会将手动输入影响的比例清零
                if (String.IsNullOrEmpty(voteInputDTO.net_min_holder_oppose_cnt) ||
                        voteInputDTO.net_min_holder_oppose_cnt == "0")
                {
                    voteInputDTO.net_min_holder_oppose_cnt_ratio = "0";
                }
                else
                {
                    // Minority oppose ratio. The minority total is converted again inside this
                    // block, with the same value as before.
                    decimal decimalMin_Oppose_Cnt =
                            ComDecisNullServices.getStringData(voteInputDTO.net_min_holder_oppose_cnt);
                    decimal decimalMin_Holder_Vote_Shares_Cnt =
                            ComDecisNullServices.getStringData(param.min_holder_vote_shares_cnt);
                    if (decimalMin_Holder_Vote_Shares_Cnt != 0)
                    {
                        //动态修改比率
                        voteInputDTO.net_min_holder_oppose_cnt_ratio = Math.Round(decimalMin_Oppose_Cnt /
                                decimalMin_Holder_Vote_Shares_Cnt, 6).ToString();
                    }
                    else
                    {
                        //当网络小股东股股本总数为零时
                        voteInputDTO.net_min_holder_oppose_cnt_ratio = "0";
                    }
                }

                //网络小股东弃权数
                //清空弃权数时会将手动输入影响的比例清零
                if (String.IsNullOrEmpty(voteInputDTO.net_min_holder_waiver_cnt) ||
                        voteInputDTO.net_min_holder_waiver_cnt == "0")
                {
                    voteInputDTO.net_min_holder_waiver_cnt_ratio = "0";
                }
                else
                {
                    // Minority waiver ratio. A minority total of zero leaves the ratio at "0".
                    decimal decimalMin_Waiver_Cnt =
                            ComDecisNullServices.getStringData(voteInputDTO.net_min_holder_waiver_cnt);
                    decimal decimalMin_Holder_Vote_Shares_Cnt =
                            ComDecisNullServices.getStringData(param.min_holder_vote_shares_cnt);
                    if (decimalMin_Holder_Vote_Shares_Cnt != 0)
                    {
                        //动态修改比率
                        voteInputDTO.net_min_holder_waiver_cnt_ratio = Math.Round(decimalMin_Waiver_Cnt /
                                decimalMin_Holder_Vote_Shares_Cnt, 6).ToString();
                    }
                    else
                    {
                        //当网络小股东股股本总数为零时
                        voteInputDTO.net_min_holder_waiver_cnt_ratio = "0";
                    }
                }
                //网络小股东未投票数
                //清空弃权数时会将手动输入影响的比例清零
                if (String.IsNullOrEmpty(voteInputDTO.net_min_holder_not_vote_cnt) ||
                        voteInputDTO.net_min_holder_not_vote_cnt == "0")
                {
                    voteInputDTO.net_min_holder_not_vote_cnt_ratio = "0";
                }
                else
                {
                    // Minority not-voted ratio. Minority counts are never copied from, or summed
                    // into, the total column.
                    decimal decimalMin_Not_Vote_Cnt =
                            ComDecisNullServices.getStringData(voteInputDTO.net_min_holder_not_vote_cnt);
                    decimal decimalMin_Holder_Vote_Shares_Cnt =
                            ComDecisNullServices.getStringData(param.min_holder_vote_shares_cnt);
                    if (decimalMin_Holder_Vote_Shares_Cnt != 0)
                    {
                        //动态修改比率
                        voteInputDTO.net_min_holder_not_vote_cnt_ratio = Math.Round(decimalMin_Not_Vote_Cnt /
                                decimalMin_Holder_Vote_Shares_Cnt, 6).ToString();
                    }
                    else
                    {
                        //当网络小股东股股本总数为零时
                        voteInputDTO.net_min_holder_not_vote_cnt_ratio = "0";
                    }
                }

                //1020修正 解决实际正确显示计票总数时，显示合计赞成数不正确的问题 begin
                if (ComDecisNullServices.getStringData(voteInputDTO.a_net_agree_cnt).ToString() != dACntData
                    || ComDecisNullServices.getStringData(voteInputDTO.b_net_agree_cnt).ToString() != dBCntData)
                {
                    // The agree total is rebuilt only if A or B differs from its snapshot and at
                    // least one of the two boxes is non-empty. When both are empty, the total
                    // keeps whatever was typed into it and the snapshots stay as they were. Both
                    // sides of the comparison come from getStringData(...).ToString(), so the
                    // check is made on converted values.
                    if (!String.IsNullOrEmpty(voteInputDTO.a_net_agree_cnt) || !String.IsNullOrEmpty(voteInputDTO.b_net_agree_cnt))
                    {
                        decimal dcA1 = ComDecisNullServices.getStringData(voteInputDTO.a_net_agree_cnt);
                        decimal dcB1 = ComDecisNullServices.getStringData(voteInputDTO.b_net_agree_cnt);

                        // The sum of the converted A and B values is written back as decimal text.
                        // It replaces any value typed directly into the total column whenever a
                        // class count has changed. Example: A 120 and B 50 give "170".
                        voteInputDTO.all_net_agree_cnt = (ComDecisNullServices.getStringData(voteInputDTO.a_net_agree_cnt) + ComDecisNullServices.getStringData(voteInputDTO.b_net_agree_cnt)).ToString();
                        // Snapshots store the converted text, the same form used on the left of
                        // the comparison. An untouched entry therefore compares equal on the next
                        // call and leaves the total alone.
                        dACntData = dcA1.ToString();
                        dBCntData = dcB1.ToString();
                    }
                }

                // Same change test and re-sum for oppose counts, using dAoCntData and dBoCntData.
                if (ComDecisNullServices.getStringData(voteInputDTO.a_net_oppose_cnt).ToString() != dAoCntData
                    || ComDecisNullServices.getStringData(voteInputDTO.b_net_oppose_cnt).ToString() != dBoCntData)
                {
                    if (!String.IsNullOrEmpty(voteInputDTO.a_net_oppose_cnt) || !String.IsNullOrEmpty(voteInputDTO.b_net_oppose_cnt))
                    {
                        decimal dcA2 = ComDecisNullServices.getStringData(voteInputDTO.a_net_oppose_cnt);
                        decimal dcB2 = ComDecisNullServices.getStringData(voteInputDTO.b_net_oppose_cnt);

                        // The oppose total becomes A plus B. Its ratio is recomputed further down,
                        // after this sum.
                        voteInputDTO.all_net_oppose_cnt = (ComDecisNullServices.getStringData(voteInputDTO.a_net_oppose_cnt) + ComDecisNullServices.getStringData(voteInputDTO.b_net_oppose_cnt)).ToString();
                        dAoCntData = dcA2.ToString();
                        dBoCntData = dcB2.ToString();
                    }
                }

                // Waiver counts: the total is rebuilt from A plus B only when either class value
                // differs from its snapshot.
                if (ComDecisNullServices.getStringData(voteInputDTO.a_net_waiver_cnt).ToString() != dAwCntData
                    || ComDecisNullServices.getStringData(voteInputDTO.b_net_waiver_cnt).ToString() != dBwCntData)
                {
                    if (!String.IsNullOrEmpty(voteInputDTO.a_net_waiver_cnt) || !String.IsNullOrEmpty(voteInputDTO.b_net_waiver_cnt))
                    {
                        decimal dcA3 = ComDecisNullServices.getStringData(voteInputDTO.a_net_waiver_cnt);
                        decimal dcB3 = ComDecisNullServices.getStringData(voteInputDTO.b_net_waiver_cnt);

                        // The waiver total is overwritten with the converted A plus B sum, and
                        // then both waiver snapshots are refreshed.
                        voteInputDTO.all_net_waiver_cnt = (ComDecisNullServices.getStringData(voteInputDTO.a_net_waiver_cnt) + ComDecisNullServices.getStringData(voteInputDTO.b_net_waiver_cnt)).ToString();
                        dAwCntData = dcA3.ToString();
                        dBwCntData = dcB3.ToString();
                    }
                }

                // Not-voted counts use the same rule. In mode "0", A was just copied from the
                // total, so a re-sum adds the converted B value to it.
                if (ComDecisNullServices.getStringData(voteInputDTO.a_net_not_vote_cnt).ToString() != dAnCntData
                    || ComDecisNullServices.getStringData(voteInputDTO.b_net_not_vote_cnt).ToString() != dBnCntData)
                {
                    if (!String.IsNullOrEmpty(voteInputDTO.a_net_not_vote_cnt) || !String.IsNullOrEmpty(voteInputDTO.b_net_not_vote_cnt))
                    {
                        decimal dcA4 = ComDecisNullServices.getStringData(voteInputDTO.a_net_not_vote_cnt);
                        decimal dcB4 = ComDecisNullServices.getStringData(voteInputDTO.b_net_not_vote_cnt);

                        // The not-voted total becomes A plus B as decimal text. Its snapshots are
                        // updated to match.
                        voteInputDTO.all_net_not_vote_cnt = (ComDecisNullServices.getStringData(voteInputDTO.a_net_not_vote_cnt) + ComDecisNullServices.getStringData(voteInputDTO.b_net_not_vote_cnt)).ToString();
                        dAnCntData = dcA4.ToString();
                        dBnCntData = dcB4.ToString();
                    }
                }
                //1020修正 end

                //网络股合计赞成数
                decimal decimalNetVoteSharesCnt = ComDecisNullServices.getStringData(param.network_vote_shares_cnt);
                // The total ratios are computed after the re-sums above so they reflect the new
                // totals; moving these blocks earlier would leave ratios for the old totals. A
                // zero network total, an empty count or "0" gives "0".
                if (decimalNetVoteSharesCnt == 0 ||
                        String.IsNullOrEmpty(voteInputDTO.all_net_agree_cnt) ||
                        voteInputDTO.all_net_agree_cnt == "0")
                {
                    //网络股合计赞成数比率为默认值
                    voteInputDTO.all_net_agree_cnt_ratio = "0";
                }
                else
                {
                    // Example: a re-summed total of 170 out of 1000 network shares gives 0.17,
                    // shown as 17.0000 percent.
                    decimal decimalAllNetAgreeCnt = ComDecisNullServices.getStringData(voteInputDTO.all_net_agree_cnt);
                    //网络股合计赞成数比率
                    voteInputDTO.all_net_agree_cnt_ratio = Math.Round(decimalAllNetAgreeCnt /
                            decimalNetVoteSharesCnt, 6).ToString();
                }

                //网络股合计反对数
                if (decimalNetVoteSharesCnt == 0 ||
                        String.IsNullOrEmpty(voteInputDTO.all_net_oppose_cnt) ||
                        voteInputDTO.all_net_oppose_cnt == "0")
                {
                    //网络股合计反对数比率为默认值
                    voteInputDTO.all_net_oppose_cnt_ratio = "0";
                }
                else
                {
                    // Oppose total ratio against network_vote_shares_cnt, rounded to six places.
                    decimal decimalAllNetOpposeCnt = ComDecisNullServices.getStringData(voteInputDTO.all_net_oppose_cnt);
                    //网络股合计反对数比率
                    voteInputDTO.all_net_oppose_cnt_ratio = Math.Round(decimalAllNetOpposeCnt /
                            decimalNetVoteSharesCnt, 6).ToString();
                }

                //网络股合计弃权数
                if (decimalNetVoteSharesCnt == 0 ||
                        String.IsNullOrEmpty(voteInputDTO.all_net_waiver_cnt) ||
                        voteInputDTO.all_net_waiver_cnt == "0")
                {
                    //网络股合计弃权数比率为默认值
                    voteInputDTO.all_net_waiver_cnt_ratio = "0";
                }
                else
                {
                    // Waiver total ratio against the same network total.
                    decimal decimalAllNetWaiverCnt = ComDecisNullServices.getStringData(voteInputDTO.all_net_waiver_cnt);
                    //网络股合计弃权数比率
                    voteInputDTO.all_net_waiver_cnt_ratio = Math.Round(decimalAllNetWaiverCnt /
                            decimalNetVoteSharesCnt, 6).ToString();
                }

                //网络股合计未投票数
                if (decimalNetVoteSharesCnt == 0 ||
                        String.IsNullOrEmpty(voteInputDTO.all_net_not_vote_cnt) ||
                        voteInputDTO.all_net_not_vote_cnt == "0")
                {
                    //网络股合计未投票数比率为默认值
                    voteInputDTO.all_net_not_vote_cnt_ratio = "0";
                }
                else
                {
                    // Not-voted total ratio. After this block all sixteen ratios are fresh
                    // six-place fractions, ready for percentage formatting.
                    decimal decimalAllNetNotVoteCnt = ComDecisNullServices.getStringData(voteInputDTO.all_net_not_vote_cnt);
                    //网络股合计未投票数比率
                    voteInputDTO.all_net_not_vote_cnt_ratio = Math.Round(decimalAllNetNotVoteCnt /
                            decimalNetVoteSharesCnt, 6).ToString();
                }

            }

            //百分化处理（4位小数）
            //A股赞成股
            voteInputDTO.a_net_agree_cnt_ratio =
                    string.Format("{0:P4}", double.Parse(voteInputDTO.a_net_agree_cnt_ratio));
            //A股未投票数
            voteInputDTO.a_net_not_vote_cnt_ratio =
                    string.Format("{0:P4}", double.Parse(voteInputDTO.a_net_not_vote_cnt_ratio));
            //A股反对数
            voteInputDTO.a_net_oppose_cnt_ratio =
                    string.Format("{0:P4}", double.Parse(voteInputDTO.a_net_oppose_cnt_ratio));
            //A股弃权数
            voteInputDTO.a_net_waiver_cnt_ratio =
                    string.Format("{0:P4}", double.Parse(voteInputDTO.a_net_waiver_cnt_ratio));
            //B股赞成股
            voteInputDTO.b_net_agree_cnt_ratio =
                    string.Format("{0:P4}", double.Parse(voteInputDTO.b_net_agree_cnt_ratio));
            //B股未投票数
            voteInputDTO.b_net_not_vote_cnt_ratio =
                    string.Format("{0:P4}", double.Parse(voteInputDTO.b_net_not_vote_cnt_ratio));
            //B股反对数
            voteInputDTO.b_net_oppose_cnt_ratio =
                    string.Format("{0:P4}", double.Parse(voteInputDTO.b_net_oppose_cnt_ratio));
            //B股弃权数
            voteInputDTO.b_net_waiver_cnt_ratio =
                    string.Format("{0:P4}", double.Parse(voteInputDTO.b_net_waiver_cnt_ratio));
            //网络股合计赞成股
            voteInputDTO.all_net_agree_cnt_ratio =
                    string.Format("{0:P4}", double.Parse(voteInputDTO.all_net_agree_cnt_ratio));
            //网络股合计未投票数
            voteInputDTO.all_net_not_vote_cnt_ratio =
                    string.Format("{0:P4}", double.Parse(voteInputDTO.all_net_not_vote_cnt_ratio));
            //网络股合计反对数
            voteInputDTO.all_net_oppose_cnt_ratio =
                    string.Format("{0:P4}", double.Parse(voteInputDTO.all_net_oppose_cnt_ratio));
            //网络股股合计弃权数
            voteInputDTO.all_net_waiver_cnt_ratio =
                    string.Format("{0:P4}", double.Parse(voteInputDTO.all_net_waiver_cnt_ratio));
            //网络股小股东赞成数
            voteInputDTO.net_min_holder_agree_cnt_ratio =
                    string.Format("{0:P4}", double.Parse(voteInputDTO.net_min_holder_agree_cnt_ratio));
            //网络股小股东未投票数
            voteInputDTO.net_min_holder_not_vote_cnt_ratio =
                    string.Format("{0:P4}", double.Parse(voteInputDTO.net_min_holder_not_vote_cnt_ratio));
            //网络股小股东反对数
            voteInputDTO.net_min_holder_oppose_cnt_ratio =
                    string.Format("{0:P4}", double.Parse(voteInputDTO.net_min_holder_oppose_cnt_ratio));
            //网络股股小股东弃权数
            voteInputDTO.net_min_holder_waiver_cnt_ratio =
                    string.Format("{0:P4}", double.Parse(voteInputDTO.net_min_holder_waiver_cnt_ratio));
        }

        /// <summary>
        /// 更新未投票数
        /// </summary>
        /// <param name="param">传入参数</param>
        /// <param name="voteInputDTO">返回参数</param>
        public void updateNotData(MTGProgressNetworkVoteParamDTO param, ref VoteTotalNetInputDTO voteInputDTO)
        {
            //区分
            if (Context.a_b_distinguish.Equals(0.ToString()))
            {
                //A股
                //A合计未投票数与合计未投票数一致
                voteInputDTO.a_net_not_vote_cnt = voteInputDTO.all_net_not_vote_cnt;
            }
            else if (Context.a_b_distinguish.Equals(1.ToString()))
            {
                //B股
                //B合计未投票数与合计未投票数一致
                voteInputDTO.b_net_not_vote_cnt = voteInputDTO.all_net_not_vote_cnt;
            }

            //A股未投票数
            //清空弃权数时会将手动输入影响的比例清零
            decimal decimalA_7 = ComDecisNullServices.getStringData(voteInputDTO.a_net_not_vote_cnt);
            // Handles an edit to a not-voted field. It mirrors the total into A or B in modes "0"
            // and "1", recomputes the A and B not-voted ratios, re-sums the total if A or B
            // changed, then recomputes the total's ratio. The DTO is used without a null check.
            // The other thirteen ratio fields keep their existing text, which is already in
            // percent form.
            decimal decimalA_8 = ComDecisNullServices.getStringData(param.a_network_vote_shares_cnt);
            // Empty or "0" A not-voted count gives ratio "0". Otherwise the count is divided by
            // the A total, or the ratio is "0" if that total is zero.
            if (String.IsNullOrEmpty(voteInputDTO.a_net_not_vote_cnt) ||
                    voteInputDTO.a_net_not_vote_cnt == "0")
            {
                voteInputDTO.a_net_not_vote_cnt_ratio = "0";
            }
            else if (decimalA_8 != 0)
            {
                //动态修改比率
                voteInputDTO.a_net_not_vote_cnt_ratio = Math.Round(decimalA_7 /
                        decimalA_8, 6).ToString();
            }
            else
            {
                //当网络股A股的股本总数为零时
                voteInputDTO.a_net_not_vote_cnt_ratio = "0";
            }

            //B股未投票数
            //清空弃权数时会将手动输入影响的比例清零
            decimal decimalB_7 = ComDecisNullServices.getStringData(voteInputDTO.b_net_not_vote_cnt);
            // B not-voted ratio against the B total. Example: 40 of 400 B shares gives 0.1.
            decimal decimalB_8 = ComDecisNullServices.getStringData(param.b_network_vote_shares_cnt);
            if (String.IsNullOrEmpty(voteInputDTO.b_net_not_vote_cnt) ||
                    voteInputDTO.b_net_not_vote_cnt == "0")
            {
                voteInputDTO.b_net_not_vote_cnt_ratio = "0";
            }
            else if (decimalB_8 != 0)
            {
                //动态修改比率
                voteInputDTO.b_net_not_vote_cnt_ratio = Math.Round(decimalB_7 /
                        decimalB_8, 6).ToString();
            }
            else
            {
                //当网络股B股的股本总数为零时
                voteInputDTO.b_net_not_vote_cnt_ratio = "0";
            }

            //1020修正 解决实际正确显示计票总数时，显示合计赞成数不正确的问题 begin
            if (ComDecisNullServices.getStringData(voteInputDTO.a_net_not_vote_cnt).ToString() != dAnCntData
                || ComDecisNullServices.getStringData(voteInputDTO.b_net_not_vote_cnt).ToString() != dBnCntData)
            {
                // Uses the same snapshot pair as updateVoteTotalNetInitialize and
                // setVoteTotalNetInitialize, so whichever method last re-summed the not-voted
                // total decides what counts as a change here. If both A and B are empty, the total
                // is left untouched.
                if (!String.IsNullOrEmpty(voteInputDTO.a_net_not_vote_cnt) || !String.IsNullOrEmpty(voteInputDTO.b_net_not_vote_cnt))
                {
                    decimal dcA4 = ComDecisNullServices.getStringData(voteInputDTO.a_net_not_vote_cnt);
                    decimal dcB4 = ComDecisNullServices.getStringData(voteInputDTO.b_net_not_vote_cnt);

                    // The not-voted total becomes the converted A plus B value, and both snapshots
                    // are refreshed below.
                    voteInputDTO.all_net_not_vote_cnt = (ComDecisNullServices.getStringData(voteInputDTO.a_net_not_vote_cnt) + ComDecisNullServices.getStringData(voteInputDTO.b_net_not_vote_cnt)).ToString();
                    dAnCntData = dcA4.ToString();
                    dBnCntData = dcB4.ToString();
                }
            }
            //1020修正 end

            //网络股合计未投票数
            //清空弃权数时会将手动输入影响的比例清零
            decimal decimalNetVoteSharesCnt = ComDecisNullServices.getStringData(param.network_vote_shares_cnt);
            // The total not-voted ratio is computed after the re-sum so it matches the rebuilt
            // total. A zero network total gives "0".
            if (decimalNetVoteSharesCnt == 0 ||
                    String.IsNullOrEmpty(voteInputDTO.all_net_not_vote_cnt) ||
                    voteInputDTO.all_net_not_vote_cnt == "0")
            {
                //网络股合计弃权数比率为默认值
                voteInputDTO.all_net_not_vote_cnt_ratio = "0";
            }
            else
            {
                // Despite its name, this local holds the converted not-voted total. Only
                // all_net_not_vote_cnt_ratio is written from it.
                decimal decimalAllNetWaiverCnt = ComDecisNullServices.getStringData(voteInputDTO.all_net_not_vote_cnt);
                //网络股合计弃权数比率
                voteInputDTO.all_net_not_vote_cnt_ratio = Math.Round(decimalAllNetWaiverCnt /
                        decimalNetVoteSharesCnt, 6).ToString();
            }

            //百分化处理（4位小数）
            //A股未投票数
            voteInputDTO.a_net_not_vote_cnt_ratio =
                    string.Format("{0:P4}", double.Parse(voteInputDTO.a_net_not_vote_cnt_ratio));
            //B股未投票数
            voteInputDTO.b_net_not_vote_cnt_ratio =
                    string.Format("{0:P4}", double.Parse(voteInputDTO.b_net_not_vote_cnt_ratio));
            //网络股合计未投票数
            voteInputDTO.all_net_not_vote_cnt_ratio =
                    string.Format("{0:P4}", double.Parse(voteInputDTO.all_net_not_vote_cnt_ratio));
        }

        /// <summary>
        /// 更新弃权数
        /// </summary>
        /// <param name="param">传入参数</param>
        /// <param name="voteInputDTO">返回参数</param>
        public void updateWaiverData(MTGProgressNetworkVoteParamDTO param, ref VoteTotalNetInputDTO voteInputDTO)
        {
            //区分
            if (Context.a_b_distinguish.Equals(0.ToString()))
            {
                //A股
                //A合计弃权数与合计弃权数一致
                voteInputDTO.a_net_waiver_cnt = voteInputDTO.all_net_waiver_cnt;
            }
            else if (Context.a_b_distinguish.Equals(1.ToString()))
            {
                //B股
                //B合计弃权数与合计弃权数一致
                voteInputDTO.b_net_waiver_cnt = voteInputDTO.all_net_waiver_cnt;
            }

            //A股弃权数
            //清空弃权数时会将手动输入影响的比例清零
            decimal decimalA_5 = ComDecisNullServices.getStringData(voteInputDTO.a_net_waiver_cnt);
            // Handles an edit to a waiver field. The steps match updateNotData: mirror the total
            // into A or B by mode, recompute the A and B ratios, re-sum the total if a class value
            // changed, and recompute the total ratio. Only the three waiver ratios are reformatted
            // as percentages; the others keep their current text.
            decimal decimalA_6 = ComDecisNullServices.getStringData(param.a_network_vote_shares_cnt);
            if (String.IsNullOrEmpty(voteInputDTO.a_net_waiver_cnt) ||
                    voteInputDTO.a_net_waiver_cnt == "0")
            {
                voteInputDTO.a_net_waiver_cnt_ratio = "0";
            }
            else if (decimalA_6 != 0)
            {
                //动态修改比率
                voteInputDTO.a_net_waiver_cnt_ratio = Math.Round(decimalA_5 /
                        decimalA_6, 6).ToString();
            }
            else
            {
                //当网络股A股的股本总数为零时
                voteInputDTO.a_net_waiver_cnt_ratio = "0";
            }

            //B股弃权数
            //清空弃权数时会将手动输入影响的比例清零
            decimal decimalB_5 = ComDecisNullServices.getStringData(voteInputDTO.b_net_waiver_cnt);
            decimal decimalB_6 = ComDecisNullServices.getStringData(param.b_network_vote_shares_cnt);
            // B waiver ratio. It is "0" for an empty count, "0" for a zero B total, and count over
            // total otherwise.
            if (String.IsNullOrEmpty(voteInputDTO.b_net_waiver_cnt) ||
                    voteInputDTO.b_net_waiver_cnt == "0")
            {
                voteInputDTO.b_net_waiver_cnt_ratio = "0";
            }
            else if (decimalB_6 != 0)
            {
                //动态修改比率
                voteInputDTO.b_net_waiver_cnt_ratio = Math.Round(decimalB_5 /
                        decimalB_6, 6).ToString();
            }
            else
            {
                //当网络股B股的股本总数为零时
                voteInputDTO.b_net_waiver_cnt_ratio = "0";
            }

            //1020修正 解决实际正确显示计票总数时，显示合计赞成数不正确的问题 begin
            if (ComDecisNullServices.getStringData(voteInputDTO.a_net_waiver_cnt).ToString() != dAwCntData
                || ComDecisNullServices.getStringData(voteInputDTO.b_net_waiver_cnt).ToString() != dBwCntData)
            {
                // Rebuilds all_net_waiver_cnt only when A or B differs from its snapshot and at
                // least one box has a value.
                if (!String.IsNullOrEmpty(voteInputDTO.a_net_waiver_cnt) || !String.IsNullOrEmpty(voteInputDTO.b_net_waiver_cnt))
                {
                    decimal dcA3 = ComDecisNullServices.getStringData(voteInputDTO.a_net_waiver_cnt);
                    decimal dcB3 = ComDecisNullServices.getStringData(voteInputDTO.b_net_waiver_cnt);

                    // Example: snapshots "30" and "10"; B changes to 20; the total becomes 50 and
                    // the B snapshot becomes "20".
                    voteInputDTO.all_net_waiver_cnt = (ComDecisNullServices.getStringData(voteInputDTO.a_net_waiver_cnt) + ComDecisNullServices.getStringData(voteInputDTO.b_net_waiver_cnt)).ToString();
                    dAwCntData = dcA3.ToString();
                    dBwCntData = dcB3.ToString();
                }
            }
            //1020修正 end

            //网络股合计弃权数
            //清空弃权数时会将手动输入影响的比例清零
            decimal decimalNetVoteSharesCnt = ComDecisNullServices.getStringData(param.network_vote_shares_cnt);
            // Total waiver ratio over network_vote_shares_cnt, computed after any re-sum.
            if (decimalNetVoteSharesCnt == 0 ||
                    String.IsNullOrEmpty(voteInputDTO.all_net_waiver_cnt) ||
                    voteInputDTO.all_net_waiver_cnt == "0")
            {
                //网络股合计弃权数比率为默认值
                voteInputDTO.all_net_waiver_cnt_ratio = "0";
            }
            else
            {
                // Converted only when the total is non-empty, not "0", and the network total is
                // non-zero, so the division cannot hit zero.
                decimal decimalAllNetWaiverCnt = ComDecisNullServices.getStringData(voteInputDTO.all_net_waiver_cnt);
                //网络股合计弃权数比率
                voteInputDTO.all_net_waiver_cnt_ratio = Math.Round(decimalAllNetWaiverCnt /
                        decimalNetVoteSharesCnt, 6).ToString();
            }

            //百分化处理（4位小数）
            //A股弃权数
            voteInputDTO.a_net_waiver_cnt_ratio =
                    string.Format("{0:P4}", double.Parse(voteInputDTO.a_net_waiver_cnt_ratio));
            //B股弃权数
            voteInputDTO.b_net_waiver_cnt_ratio =
                    string.Format("{0:P4}", double.Parse(voteInputDTO.b_net_waiver_cnt_ratio));
            //网络股合计弃权数
            voteInputDTO.all_net_waiver_cnt_ratio =
                    string.Format("{0:P4}", double.Parse(voteInputDTO.all_net_waiver_cnt_ratio));
        }

        /// <summary>
        /// 更新反对数
        /// </summary>
        /// <param name="param">传入参数</param>
        /// <param name="voteInputDTO">返回参数</param>
        public void updateOpposeData(MTGProgressNetworkVoteParamDTO param, ref VoteTotalNetInputDTO voteInputDTO)
        {
            //区分
            if (Context.a_b_distinguish.Equals(0.ToString()))
            {
                //A股
                //A合计反对数与合计反对数一致
                voteInputDTO.a_net_oppose_cnt = voteInputDTO.all_net_oppose_cnt;
            }
            else if (Context.a_b_distinguish.Equals(1.ToString()))
            {
                //B股
                //B合计反对数与合计反对数一致
                voteInputDTO.b_net_oppose_cnt = voteInputDTO.all_net_oppose_cnt;
            }

            //清空反对数时会将手动输入影响的比例清零
            //A股反对数
            decimal decimalA_3 = ComDecisNullServices.getStringData(voteInputDTO.a_net_oppose_cnt);
            // Handles an edit to an oppose field. It mirrors the total into A or B in modes "0"
            // and "1", then recomputes the A and B oppose ratios. The oppose total is re-summed
            // when a class value changed, and only the three oppose ratios are reformatted.
            decimal decimalA_4 = ComDecisNullServices.getStringData(param.a_network_vote_shares_cnt);
            if (String.IsNullOrEmpty(voteInputDTO.a_net_oppose_cnt) ||
                    voteInputDTO.a_net_oppose_cnt == "0")
            {
                voteInputDTO.a_net_oppose_cnt_ratio = "0";
            }
            else if (decimalA_4 != 0)
            {
                //动态修改比率
                voteInputDTO.a_net_oppose_cnt_ratio = Math.Round(decimalA_3 /
                        decimalA_4, 6).ToString();
            }
            else
            {
                //当网络股A股的股本总数为零时
                voteInputDTO.a_net_oppose_cnt_ratio = "0";
            }

            //B股反对数
            decimal decimalB_3 = ComDecisNullServices.getStringData(voteInputDTO.b_net_oppose_cnt);
            // B oppose ratio against b_network_vote_shares_cnt, rounded to six places.
            decimal decimalB_4 = ComDecisNullServices.getStringData(param.b_network_vote_shares_cnt);
            if (String.IsNullOrEmpty(voteInputDTO.b_net_oppose_cnt) ||
                    voteInputDTO.b_net_oppose_cnt == "0")
            {
                voteInputDTO.b_net_oppose_cnt_ratio = "0";
            }
            else if (decimalB_4 != 0)
            {
                //动态修改比率
                voteInputDTO.b_net_oppose_cnt_ratio = Math.Round(decimalB_3 /
                        decimalB_4, 6).ToString();
            }
            else
            {
                //当网络股B股的股本总数为零时
                voteInputDTO.b_net_oppose_cnt_ratio = "0";
            }

            //1020修正 解决实际正确显示计票总数时，显示合计赞成数不正确的问题 begin
            if (ComDecisNullServices.getStringData(voteInputDTO.a_net_oppose_cnt).ToString() != dAoCntData
                || ComDecisNullServices.getStringData(voteInputDTO.b_net_oppose_cnt).ToString() != dBoCntData)
            {
                // The oppose total is rebuilt from A plus B only after a change against dAoCntData
                // or dBoCntData, and only if A or B is non-empty.
                if (!String.IsNullOrEmpty(voteInputDTO.a_net_oppose_cnt) || !String.IsNullOrEmpty(voteInputDTO.b_net_oppose_cnt))
                {
                    decimal dcA2 = ComDecisNullServices.getStringData(voteInputDTO.a_net_oppose_cnt);
                    decimal dcB2 = ComDecisNullServices.getStringData(voteInputDTO.b_net_oppose_cnt);

                    // The sum replaces any hand-typed oppose total. The snapshots then record the
                    // converted A and B text.
                    voteInputDTO.all_net_oppose_cnt = (ComDecisNullServices.getStringData(voteInputDTO.a_net_oppose_cnt) + ComDecisNullServices.getStringData(voteInputDTO.b_net_oppose_cnt)).ToString();
                    dAoCntData = dcA2.ToString();
                    dBoCntData = dcB2.ToString();
                }
            }
            //1020修正 end

            //网络股合计反对数
            //清空反对数时会将手动输入影响的比例清零
            decimal decimalNetVoteSharesCnt = ComDecisNullServices.getStringData(param.network_vote_shares_cnt);
            // Total oppose ratio. A zero network total, an empty total or "0" all give "0".
            if (decimalNetVoteSharesCnt == 0 ||
                    String.IsNullOrEmpty(voteInputDTO.all_net_oppose_cnt) ||
                    voteInputDTO.all_net_oppose_cnt == "0")
            {
                //网络股合计反对数比率为默认值
                voteInputDTO.all_net_oppose_cnt_ratio = "0";
            }
            else
            {
                // Example: 250 oppose out of 1000 network shares gives 0.25, shown as 25.0000
                // percent.
                decimal decimalAllNetOpposeCnt = ComDecisNullServices.getStringData(voteInputDTO.all_net_oppose_cnt);
                //网络股合计反对数比率
                voteInputDTO.all_net_oppose_cnt_ratio = Math.Round(decimalAllNetOpposeCnt /
                        decimalNetVoteSharesCnt, 6).ToString();
            }
            //百分化处理（4位小数）（除状态控制除外）
            //A股反对数
            voteInputDTO.a_net_oppose_cnt_ratio =
                    string.Format("{0:P4}", double.Parse(voteInputDTO.a_net_oppose_cnt_ratio));
            //B股反对数
            voteInputDTO.b_net_oppose_cnt_ratio =
                    string.Format("{0:P4}", double.Parse(voteInputDTO.b_net_oppose_cnt_ratio));
            //网络股合计反对数
            voteInputDTO.all_net_oppose_cnt_ratio =
                    string.Format("{0:P4}", double.Parse(voteInputDTO.all_net_oppose_cnt_ratio));

        }

        /// <summary>
        /// 更新赞成数
        /// </summary>
        /// <param name="param">传入参数</param>
        /// <param name="voteInputDTO">返回参数</param>
        public void updateAgreeData(MTGProgressNetworkVoteParamDTO param, ref VoteTotalNetInputDTO voteInputDTO)
        {
            //区分
            if (Context.a_b_distinguish.Equals(0.ToString()))
            {
                //A股
                //A合计赞成数与合计赞成数一致
                voteInputDTO.a_net_agree_cnt = voteInputDTO.all_net_agree_cnt;
            }
            else if (Context.a_b_distinguish.Equals(1.ToString()))
            {
                //B股
                //B合计赞成数与合计赞成数一致
                voteInputDTO.b_net_agree_cnt = voteInputDTO.all_net_agree_cnt;
            }

            //A股赞成数
            decimal decimalA_1 = ComDecisNullServices.getStringData(voteInputDTO.a_net_agree_cnt);
            // Handles an edit to an agree field. It mirrors the total into A or B by mode, then
            // recomputes the A and B agree ratios. The agree total is re-summed when a class value
            // changed, and only the three agree ratios are reformatted as percentages.
            decimal decimalA_2 = ComDecisNullServices.getStringData(param.a_network_vote_shares_cnt);
            if (String.IsNullOrEmpty(voteInputDTO.a_net_agree_cnt) ||
                    voteInputDTO.a_net_agree_cnt == "0")
            {
                voteInputDTO.a_net_agree_cnt_ratio = "0";
            }
            else if (decimalA_2 != 0)
            {
                //动态修改比率
                voteInputDTO.a_net_agree_cnt_ratio = Math.Round(decimalA_1 /
                        decimalA_2, 6).ToString();
            }
            else
            {
                //当网络股A股的股本总数为零时
                voteInputDTO.a_net_agree_cnt_ratio = "0";
            }

            //B股赞成数
            decimal decimalB_1 = ComDecisNullServices.getStringData(voteInputDTO.b_net_agree_cnt);
            // B agree ratio. In mode "1", the B count was just copied from the total column.
            decimal decimalB_2 = ComDecisNullServices.getStringData(param.b_network_vote_shares_cnt);
            if (String.IsNullOrEmpty(voteInputDTO.b_net_agree_cnt) ||
                    voteInputDTO.b_net_agree_cnt == "0")
            {
                voteInputDTO.b_net_agree_cnt_ratio = "0";
            }
            else if (decimalB_2 != 0)
            {
                //动态修改比率
                voteInputDTO.b_net_agree_cnt_ratio = Math.Round(decimalB_1 /
                        decimalB_2, 6).ToString();
            }
            else
            {
                //当网络股B股的股本总数为零时
                voteInputDTO.b_net_agree_cnt_ratio = "0";
            }

            //1020修正 解决实际正确显示计票总数时，显示合计赞成数不正确的问题 begin
            if (ComDecisNullServices.getStringData(voteInputDTO.a_net_agree_cnt).ToString() != dACntData
                || ComDecisNullServices.getStringData(voteInputDTO.b_net_agree_cnt).ToString() != dBCntData)
            {
                // The agree total is rebuilt only if A or B differs from dACntData or dBCntData
                // and at least one box is non-empty.
                if (!String.IsNullOrEmpty(voteInputDTO.a_net_agree_cnt) || !String.IsNullOrEmpty(voteInputDTO.b_net_agree_cnt))
                {
                    decimal dcA1 = ComDecisNullServices.getStringData(voteInputDTO.a_net_agree_cnt);
                    decimal dcB1 = ComDecisNullServices.getStringData(voteInputDTO.b_net_agree_cnt);

                    // The agree total becomes the converted A plus B value as decimal text,
                    // replacing any direct entry.
                    voteInputDTO.all_net_agree_cnt = (ComDecisNullServices.getStringData(voteInputDTO.a_net_agree_cnt) + ComDecisNullServices.getStringData(voteInputDTO.b_net_agree_cnt)).ToString();
                    dACntData = dcA1.ToString();
                    dBCntData = dcB1.ToString();
                }
            }
            //1020修正 end

            //网络股合计赞成数
            decimal decimalNetVoteSharesCnt = ComDecisNullServices.getStringData(param.network_vote_shares_cnt);
            // Total agree ratio, computed after the possible re-sum so it reflects the current
            // total.
            if (decimalNetVoteSharesCnt == 0 ||
                    String.IsNullOrEmpty(voteInputDTO.all_net_agree_cnt) ||
                    voteInputDTO.all_net_agree_cnt == "0")
            {
                //网络股合计赞成数比率为默认值
                voteInputDTO.all_net_agree_cnt_ratio = "0";
            }
            else
            {
                // Example: 600 agree out of 1000 network shares gives 0.6, shown as 60.0000
                // percent.
                decimal decimalAllNetAgreeCnt = ComDecisNullServices.getStringData(voteInputDTO.all_net_agree_cnt);
                //网络股合计赞成数比率
                voteInputDTO.all_net_agree_cnt_ratio = Math.Round(decimalAllNetAgreeCnt /
                        decimalNetVoteSharesCnt, 6).ToString();
            }

            //百分化处理（4位小数）（除状态控制除外）
            //A股赞成数
            voteInputDTO.a_net_agree_cnt_ratio =
                    string.Format("{0:P4}", double.Parse(voteInputDTO.a_net_agree_cnt_ratio));
            //B股赞成数
            voteInputDTO.b_net_agree_cnt_ratio =
                    string.Format("{0:P4}", double.Parse(voteInputDTO.b_net_agree_cnt_ratio));
            //网络股合计赞成数
            voteInputDTO.all_net_agree_cnt_ratio =
                    string.Format("{0:P4}", double.Parse(voteInputDTO.all_net_agree_cnt_ratio));
        }

        /// <summary>
        /// 网络中间参数设定保存方法
        /// </summary>
        /// <param name="voteInputDTO">传入参数</param>
        /// <param name="param">传入参数</param>
        /// <returns>操作结果0: 正常 1：异常 2：未输入时确认继续</returns>
        public int setVoteTotalInputInfo(VoteTotalNetInputDTO voteInputDTO,
                MTGProgressNetworkVoteParamDTO param)
        {
            //根据会议ID检索合计表信息
            holdingTotalInfoEntity holdTotalEntity = new holdingTotalInfoEntity();

            //会议ID
            holdTotalEntity = dao.getHoldingInfo(param.meeting_id);

            //所有数值均未输入时
            if (string.IsNullOrEmpty(voteInputDTO.a_net_agree_cnt)
                && string.IsNullOrEmpty(voteInputDTO.b_net_agree_cnt)
                && string.IsNullOrEmpty(voteInputDTO.net_min_holder_agree_cnt)
                && string.IsNullOrEmpty(voteInputDTO.a_net_not_vote_cnt)
                && string.IsNullOrEmpty(voteInputDTO.b_net_not_vote_cnt)
                && string.IsNullOrEmpty(voteInputDTO.net_min_holder_not_vote_cnt)
                && string.IsNullOrEmpty(voteInputDTO.a_net_oppose_cnt)
                && string.IsNullOrEmpty(voteInputDTO.b_net_oppose_cnt)
                && string.IsNullOrEmpty(voteInputDTO.net_min_holder_oppose_cnt)
                && string.IsNullOrEmpty(voteInputDTO.a_net_waiver_cnt)
                && string.IsNullOrEmpty(voteInputDTO.b_net_waiver_cnt)
                && string.IsNullOrEmpty(voteInputDTO.net_min_holder_waiver_cnt)

                && string.IsNullOrEmpty(voteInputDTO.all_net_agree_cnt)
                && string.IsNullOrEmpty(voteInputDTO.all_net_not_vote_cnt)
                && string.IsNullOrEmpty(voteInputDTO.all_net_oppose_cnt)
                && string.IsNullOrEmpty(voteInputDTO.all_net_waiver_cnt)
                )
            {
                //确认提示信息
                MessageBoxResult Podr = Utility.ShowMessage(MessageInfo.getMessageInfo("Q0014"), MessageBoxButton.YesNo, "温馨提示", "确认", "取消", "是", "否");
                // Reached only when all sixteen count fields (A, B, minority and totals) are null
                // or empty; ratios are not checked. Answering No returns 1 and any other answer
                // returns 2. Nothing is written in either case, so the caller decides what
                // continuing means.
                if (Podr.Equals(MessageBoxResult.No))
                {
                    // 1 matches the code returned for failed limit checks, so callers treat a
                    // declined prompt like an aborted save.
                    return 1;
                }
                else
                {
                    // 2 is returned only from this prompt and means the user chose to continue
                    // with nothing entered.
                    return 2;
                }
            }
            //更换实体
            entity = new VoteTotalNetInputEntity();
            // A new entity is built from the DTO and stored in the shared field, replacing the one
            // read at load time. Motion name and number are copied as shown.
            entity.motion_name = voteInputDTO.motion_name;
            entity.motion_no = voteInputDTO.motion_no;
            if ("普通议案".Equals(voteInputDTO.motion_type))
            {
                // The display label is mapped back to its MotionType value; any label that is
                // neither of the first two becomes Cumulative.
                entity.motion_type = (int)Constant.MotionType.General;
            }
            else if ("特别议案".Equals(voteInputDTO.motion_type))
            {
                entity.motion_type = (int)Constant.MotionType.Special;
            }
            else
            {
                entity.motion_type = (int)Constant.MotionType.Cumulative;
            }
            // Counts go through getStringDataIn as entered. Every "%" is removed from the ratios
            // first, so a displayed "24.6800%" is passed on as "24.6800", in percent units rather
            // than the six-place fraction computed earlier. Replace is called on every ratio, so
            // none may be null; the initialise methods always fill all sixteen.
            entity.a_net_agree_cnt = ComDecisNullServices.getStringDataIn(voteInputDTO.a_net_agree_cnt);
            entity.a_net_agree_cnt_ratio = ComDecisNullServices.getStringDataIn(voteInputDTO.a_net_agree_cnt_ratio.Replace("%", ""));
            entity.a_net_oppose_cnt = ComDecisNullServices.getStringDataIn(voteInputDTO.a_net_oppose_cnt);
            entity.a_net_oppose_cnt_ratio = ComDecisNullServices.getStringDataIn(voteInputDTO.a_net_oppose_cnt_ratio.Replace("%", ""));
            entity.a_net_waiver_cnt = ComDecisNullServices.getStringDataIn(voteInputDTO.a_net_waiver_cnt);
            entity.a_net_waiver_cnt_ratio = ComDecisNullServices.getStringDataIn(voteInputDTO.a_net_waiver_cnt_ratio.Replace("%", ""));
            entity.a_net_not_vote_cnt = ComDecisNullServices.getStringDataIn(voteInputDTO.a_net_not_vote_cnt);
            entity.a_net_not_vote_cnt_ratio = ComDecisNullServices.getStringDataIn(voteInputDTO.a_net_not_vote_cnt_ratio.Replace("%", ""));
            entity.b_net_agree_cnt = ComDecisNullServices.getStringDataIn(voteInputDTO.b_net_agree_cnt);
            entity.b_net_agree_cnt_ratio = ComDecisNullServices.getStringDataIn(voteInputDTO.b_net_agree_cnt_ratio.Replace("%", ""));
            entity.b_net_oppose_cnt = ComDecisNullServices.getStringDataIn(voteInputDTO.b_net_oppose_cnt);
            entity.b_net_oppose_cnt_ratio = ComDecisNullServices.getStringDataIn(voteInputDTO.b_net_oppose_cnt_ratio.Replace("%", ""));
            entity.b_net_waiver_cnt = ComDecisNullServices.getStringDataIn(voteInputDTO.b_net_waiver_cnt);
            entity.b_net_waiver_cnt_ratio = ComDecisNullServices.getStringDataIn(voteInputDTO.b_net_waiver_cnt_ratio.Replace("%", ""));
            entity.b_net_not_vote_cnt = ComDecisNullServices.getStringDataIn(voteInputDTO.b_net_not_vote_cnt);
            entity.b_net_not_vote_cnt_ratio = ComDecisNullServices.getStringDataIn(voteInputDTO.b_net_not_vote_cnt_ratio.Replace("%", ""));
            entity.net_min_holder_agree_cnt = ComDecisNullServices.getStringDataIn(voteInputDTO.net_min_holder_agree_cnt);
            entity.net_min_holder_agree_cnt_ratio = ComDecisNullServices.getStringDataIn(voteInputDTO.net_min_holder_agree_cnt_ratio.Replace("%", ""));
            entity.net_min_holder_oppose_cnt = ComDecisNullServices.getStringDataIn(voteInputDTO.net_min_holder_oppose_cnt);
            entity.net_min_holder_oppose_cnt_ratio = ComDecisNullServices.getStringDataIn(voteInputDTO.net_min_holder_oppose_cnt_ratio.Replace("%", ""));
            entity.net_min_holder_waiver_cnt = ComDecisNullServices.getStringDataIn(voteInputDTO.net_min_holder_waiver_cnt);
            entity.net_min_holder_waiver_cnt_ratio = ComDecisNullServices.getStringDataIn(voteInputDTO.net_min_holder_waiver_cnt_ratio.Replace("%", ""));
            entity.net_min_holder_not_vote_cnt = ComDecisNullServices.getStringDataIn(voteInputDTO.net_min_holder_not_vote_cnt);
            entity.net_min_holder_not_vote_cnt_ratio = ComDecisNullServices.getStringDataIn(voteInputDTO.net_min_holder_not_vote_cnt_ratio.Replace("%", ""));
            entity.all_net_agree_cnt = ComDecisNullServices.getStringDataIn(voteInputDTO.all_net_agree_cnt);
            entity.all_net_agree_cnt_ratio = ComDecisNullServices.getStringDataIn(voteInputDTO.all_net_agree_cnt_ratio.Replace("%", ""));
            entity.all_net_oppose_cnt = ComDecisNullServices.getStringDataIn(voteInputDTO.all_net_oppose_cnt);
            entity.all_net_oppose_cnt_ratio = ComDecisNullServices.getStringDataIn(voteInputDTO.all_net_oppose_cnt_ratio.Replace("%", ""));
            entity.all_net_waiver_cnt = ComDecisNullServices.getStringDataIn(voteInputDTO.all_net_waiver_cnt);
            entity.all_net_waiver_cnt_ratio = ComDecisNullServices.getStringDataIn(voteInputDTO.all_net_waiver_cnt_ratio.Replace("%", ""));
            entity.all_net_not_vote_cnt = ComDecisNullServices.getStringDataIn(voteInputDTO.all_net_not_vote_cnt);
            // Next, agree plus oppose plus waiver for the total column must not exceed
            // network_vote_shares_cnt, and the same sum for minority holders must not exceed
            // min_holder_vote_shares_cnt. Not-voted shares are left out of both sums. Example: a
            // limit of 1000 with 600, 300 and 200 gives 1100, so a message is shown and 1 is
            // returned before any write. A sum equal to the limit passes.
            entity.all_net_not_vote_cnt_ratio = ComDecisNullServices.getStringDataIn(voteInputDTO.all_net_not_vote_cnt_ratio.Replace("%", ""));

            //网络股合计投票股数大于网络投票股数时
            //弹出提示信息
            if ((ComDecisNullServices.getDecimalDataIn(entity.all_net_agree_cnt) +
                    ComDecisNullServices.getDecimalDataIn(entity.all_net_oppose_cnt) +
                    ComDecisNullServices.getDecimalDataIn(entity.all_net_waiver_cnt)) >
                    ComDecisNullServices.getStringDataIn(param.network_vote_shares_cnt))
            {
                //异常提示信息
                Utility.ShowMessage(MessageInfo.getMessageInfo("E0016"),
                                    MessageBoxButton.OK, "温馨提示", "确认", "取消", "是", "否");
                //强制中断
                return 1;
            }

            //网络小股东投票股数大于网络小股东合计可投票股数时
            //弹出提示信息
            if ((ComDecisNullServices.getDecimalDataIn(entity.net_min_holder_agree_cnt) +
                    ComDecisNullServices.getDecimalDataIn(entity.net_min_holder_oppose_cnt) +
                    ComDecisNullServices.getDecimalDataIn(entity.net_min_holder_waiver_cnt)) >
                    ComDecisNullServices.getStringDataIn(param.min_holder_vote_shares_cnt))
            {
                //异常提示信息
                Utility.ShowMessage(MessageInfo.getMessageInfo("E0018"),
                                    MessageBoxButton.OK, "温馨提示", "确认", "取消", "是", "否");
                //强制中断
                return 1;
            }

            //中间表保存
            if (dao.setVoteNetInfo(entity, param) == 1)
            {
                //正常提示信息
                Utility.ShowMessage(MessageInfo.getMessageInfo("I0010"), MessageBoxButton.OK, "温馨提示", "确认", "取消", "是", "否");
            }
            else
            {
                //异常提示信息
                Utility.ShowMessage(MessageInfo.getMessageInfo("E0014"), MessageBoxButton.OK, "温馨提示", "确认", "取消", "是", "否");
            }
            // 0 is returned whether or not dao.setVoteNetInfo reported 1. The outcome is shown
            // only through the I0010 or E0014 message, so the return value does not tell a
            // successful write from a failed one.
            return 0;
        }

        /// <summary>
        /// 网络中间参数设定保存方法
        /// </summary>
        /// <param name="voteInputDTO">传入参数</param>
        /// <param name="param">传入参数</param>
        /// <param name="voteTotalList">投票合计画面数据</param>
        /// <param name="Flg">0：没有弹出框1：弹出框</param>
        /// <returns>下一个可选行索引 -1：异常</returns>
        public int setVoteTotalInputNextInfo(VoteTotalNetInputDTO voteInputDTO,
                MTGProgressNetworkVoteParamDTO param, ObservableCollection<MTGProgressNetworkVoteDTO> voteTotalList, int Flg)
        {
            //根据会议ID检索合计表信息
            holdingTotalInfoEntity holdTotalEntity = new holdingTotalInfoEntity();

            //会议ID
            holdTotalEntity = dao.getHoldingInfo(param.meeting_id);

            //更换实体

            entity = new VoteTotalNetInputEntity();
            // This save has no all-empty prompt. It builds the entity the same way as
            // setVoteTotalInputInfo, runs the same two limit checks (returning -1 on failure),
            // writes, then chooses the row to select next in the caller's list.
            entity.motion_name = voteInputDTO.motion_name;
            entity.motion_no = voteInputDTO.motion_no;
            // Label-to-type mapping matches setVoteTotalInputInfo, with anything other than the
            // first two labels saved as Cumulative.
            if ("普通议案".Equals(voteInputDTO.motion_type))
            {
                entity.motion_type = (int)Constant.MotionType.General;
            }
            else if ("特别议案".Equals(voteInputDTO.motion_type))
            {
                entity.motion_type = (int)Constant.MotionType.Special;
            }
            else
            {
                entity.motion_type = (int)Constant.MotionType.Cumulative;
            }
            // Same conversion as the other save: counts pass through getStringDataIn, and ratios
            // lose their "%" signs first. A null ratio here would throw on Replace.
            entity.a_net_agree_cnt = ComDecisNullServices.getStringDataIn(voteInputDTO.a_net_agree_cnt);
            entity.a_net_agree_cnt_ratio = ComDecisNullServices.getStringDataIn(voteInputDTO.a_net_agree_cnt_ratio.Replace("%", ""));
            entity.a_net_oppose_cnt = ComDecisNullServices.getStringDataIn(voteInputDTO.a_net_oppose_cnt);
            entity.a_net_oppose_cnt_ratio = ComDecisNullServices.getStringDataIn(voteInputDTO.a_net_oppose_cnt_ratio.Replace("%", ""));
            entity.a_net_waiver_cnt = ComDecisNullServices.getStringDataIn(voteInputDTO.a_net_waiver_cnt);
            entity.a_net_waiver_cnt_ratio = ComDecisNullServices.getStringDataIn(voteInputDTO.a_net_waiver_cnt_ratio.Replace("%", ""));
            entity.a_net_not_vote_cnt = ComDecisNullServices.getStringDataIn(voteInputDTO.a_net_not_vote_cnt);
            entity.a_net_not_vote_cnt_ratio = ComDecisNullServices.getStringDataIn(voteInputDTO.a_net_not_vote_cnt_ratio.Replace("%", ""));
            entity.b_net_agree_cnt = ComDecisNullServices.getStringDataIn(voteInputDTO.b_net_agree_cnt);
            entity.b_net_agree_cnt_ratio = ComDecisNullServices.getStringDataIn(voteInputDTO.b_net_agree_cnt_ratio.Replace("%", ""));
            entity.b_net_oppose_cnt = ComDecisNullServices.getStringDataIn(voteInputDTO.b_net_oppose_cnt);
            entity.b_net_oppose_cnt_ratio = ComDecisNullServices.getStringDataIn(voteInputDTO.b_net_oppose_cnt_ratio.Replace("%", ""));
            entity.b_net_waiver_cnt = ComDecisNullServices.getStringDataIn(voteInputDTO.b_net_waiver_cnt);
            entity.b_net_waiver_cnt_ratio = ComDecisNullServices.getStringDataIn(voteInputDTO.b_net_waiver_cnt_ratio.Replace("%", ""));
            entity.b_net_not_vote_cnt = ComDecisNullServices.getStringDataIn(voteInputDTO.b_net_not_vote_cnt);
            entity.b_net_not_vote_cnt_ratio = ComDecisNullServices.getStringDataIn(voteInputDTO.b_net_not_vote_cnt_ratio.Replace("%", ""));
            entity.net_min_holder_agree_cnt = ComDecisNullServices.getStringDataIn(voteInputDTO.net_min_holder_agree_cnt);
            entity.net_min_holder_agree_cnt_ratio = ComDecisNullServices.getStringDataIn(voteInputDTO.net_min_holder_agree_cnt_ratio.Replace("%", ""));
            entity.net_min_holder_oppose_cnt = ComDecisNullServices.getStringDataIn(voteInputDTO.net_min_holder_oppose_cnt);
            entity.net_min_holder_oppose_cnt_ratio = ComDecisNullServices.getStringDataIn(voteInputDTO.net_min_holder_oppose_cnt_ratio.Replace("%", ""));
            entity.net_min_holder_waiver_cnt = ComDecisNullServices.getStringDataIn(voteInputDTO.net_min_holder_waiver_cnt);
            entity.net_min_holder_waiver_cnt_ratio = ComDecisNullServices.getStringDataIn(voteInputDTO.net_min_holder_waiver_cnt_ratio.Replace("%", ""));
            entity.net_min_holder_not_vote_cnt = ComDecisNullServices.getStringDataIn(voteInputDTO.net_min_holder_not_vote_cnt);
            entity.net_min_holder_not_vote_cnt_ratio = ComDecisNullServices.getStringDataIn(voteInputDTO.net_min_holder_not_vote_cnt_ratio.Replace("%", ""));
            entity.all_net_agree_cnt = ComDecisNullServices.getStringDataIn(voteInputDTO.all_net_agree_cnt);
            entity.all_net_agree_cnt_ratio = ComDecisNullServices.getStringDataIn(voteInputDTO.all_net_agree_cnt_ratio.Replace("%", ""));
            entity.all_net_oppose_cnt = ComDecisNullServices.getStringDataIn(voteInputDTO.all_net_oppose_cnt);
            entity.all_net_oppose_cnt_ratio = ComDecisNullServices.getStringDataIn(voteInputDTO.all_net_oppose_cnt_ratio.Replace("%", ""));
            entity.all_net_waiver_cnt = ComDecisNullServices.getStringDataIn(voteInputDTO.all_net_waiver_cnt);
            entity.all_net_waiver_cnt_ratio = ComDecisNullServices.getStringDataIn(voteInputDTO.all_net_waiver_cnt_ratio.Replace("%", ""));
            entity.all_net_not_vote_cnt = ComDecisNullServices.getStringDataIn(voteInputDTO.all_net_not_vote_cnt);
            entity.all_net_not_vote_cnt_ratio = ComDecisNullServices.getStringDataIn(voteInputDTO.all_net_not_vote_cnt_ratio.Replace("%", ""));

            //网络股合计投票股数大于网络投票股数时
            //弹出提示信息
            if ((ComDecisNullServices.getDecimalDataIn(entity.all_net_agree_cnt) +
                    ComDecisNullServices.getDecimalDataIn(entity.all_net_oppose_cnt) +
                    ComDecisNullServices.getDecimalDataIn(entity.all_net_waiver_cnt)) >
                    ComDecisNullServices.getStringDataIn(param.network_vote_shares_cnt))
            {
                //异常提示信息
                Utility.ShowMessage(MessageInfo.getMessageInfo("E0016"),
                                    MessageBoxButton.OK, "温馨提示", "确认", "取消", "是", "否");
                //强制中断
                return -1;
            }

            //网络小股东投票股数大于网络小股东合计可投票股数时
            //弹出提示信息
            if ((ComDecisNullServices.getDecimalDataIn(entity.net_min_holder_agree_cnt) +
                    ComDecisNullServices.getDecimalDataIn(entity.net_min_holder_oppose_cnt) +
                    ComDecisNullServices.getDecimalDataIn(entity.net_min_holder_waiver_cnt)) >
                    ComDecisNullServices.getStringDataIn(param.min_holder_vote_shares_cnt))
            {
                //异常提示信息
                Utility.ShowMessage(MessageInfo.getMessageInfo("E0018"),
                                    MessageBoxButton.OK, "温馨提示", "确认", "取消", "是", "否");
                //强制中断
                return -1;
            }

            //中间表保存
            if (dao.setVoteNetInfo(entity, param) == 1)
            {
                //正常提示信息
                if (Flg != 1)
                {
                    // Flg 1 suppresses only the success message, so moving to the next row needs
                    // no dialog. The E0014 message still appears on a failed write, and the method
                    // then goes on to return a row index.
                    Utility.ShowMessage(MessageInfo.getMessageInfo("I0010"), MessageBoxButton.OK, "温馨提示", "确认", "取消", "是", "否");
                }
            }
            else
            {
                //异常提示信息
                Utility.ShowMessage(MessageInfo.getMessageInfo("E0014"), MessageBoxButton.OK, "温馨提示", "确认", "取消", "是", "否");
            }
            //画面选择行索引修改
            int nSelectID = 0;
            // The first pass finds the row of the motion just saved. If no row matches, the loop
            // ends with nSelectID equal to Count.
            for (; nSelectID < voteTotalList.Count; nSelectID++)
            {
                // Each row's motion_id is compared with param.motion_id using ==, and the first
                // match wins.
                if (voteTotalList[nSelectID].motion_id == param.motion_id)
                {
                    break;
                }
            }
            // The search for the next row starts one past the saved row. If the motion was not
            // found, the index becomes Count + 1, the second loop does not run, and that value is
            // returned.
            nSelectID = nSelectID + 1;
            // Skips rows whose button_Enabled is not true. Example: five rows, saved motion at
            // index 1, rows 2 and 3 disabled, row 4 enabled: the result is 4. If row 4 is disabled
            // too, the result is 5, equal to Count.
            for (; nSelectID < voteTotalList.Count; nSelectID++)
            {
                if (voteTotalList[nSelectID].button_Enabled == true)
                {
                    break;
                }
            }
            // Any value at or beyond Count means there is no later enabled row, and the caller
            // must not index the list with it. -1 comes only from the limit checks above.
            return nSelectID;
        }
    }
}
