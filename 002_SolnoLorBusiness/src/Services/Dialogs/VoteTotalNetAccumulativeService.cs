/*
 * Backs a network-vote tally dialog for one motion. It loads stored agree counts and works out
 * each count's share of its base as a percentage string. It also re-tallies edited counts, checks
 * totals against a limit scaled by select_person_num, saves them and finds the next enabled
 * motion. setVoteTotalNetInitialize must run first on an instance, because it records the A and B
 * agree counts in dACntData and dBCntData. The two update methods compare against those values to
 * decide whether to rebuild the combined total from A plus B. Counts travel as strings in the DTO,
 * and ratios are decimals rounded to six places, shown with the P4 format and stripped of the
 * percent sign on save.
 */
using System;
using System.Collections.ObjectModel;

using SolnoLor.Business.Common;
using SolnoLor.Business.Common.Services;
using SolnoLor.Business.DAO;
using SolnoLor.Business.DAO.Dialogs;

using SolnoLor.Business.DTO;
using SolnoLor.Business.Entity;
using SolnoLor.Business.Entity.Dialogs;
using SolnoLor.Business.Entity.SingleTable;

using SolnoLor.Business.DTO.MTGProgress;
using SolnoLor.Business.DTO.Dialogs;

using VOUI.Controls;

namespace SolnoLor.Business.Services.Dialogs
{
    /// <summary>
    /// The DAO, the last loaded or built entity and the two baseline counts live on the instance,
    /// so calls on the same instance see each other's results.
    /// </summary>
    class VoteTotalNetAccumulativeService
    {
        VoteTotalNetAccumulativeDAO dao = new VoteTotalNetAccumulativeDAO();

        /// <summary>
        /// Replaced by the load in setVoteTotalNetInitialize and rebuilt from the DTO on each save;
        /// the initial empty entity is not read before one of those assignments.
        /// </summary>
        VoteTotalNetAccumulativeEntity entity = new VoteTotalNetAccumulativeEntity();

        /// <summary>
        /// Baseline A agree count as a string. It is set when a stored record is loaded and
        /// replaced whenever an update rebuilds the total, and is compared with the current A count
        /// to detect edits.
        /// </summary>
        private string dACntData;
        /// <summary>
        /// Baseline B agree count, kept in step with dACntData under the same rules.
        /// </summary>
        private string dBCntData;

        /// <summary>
        /// 初始化网络投票统计（累计投票制）页面
        /// </summary>
        /// <param name="param"></param>
        /// <param name="voteInputDTO"></param>
        public void setVoteTotalNetInitialize(MTGProgressNetworkVoteParamDTO param, ref VoteTotalNetAccumulativeDTO voteInputDTO)
        {
            // The ref parameter is replaced with a fresh DTO, so whatever the caller passed in is
            // discarded.
            voteInputDTO = new VoteTotalNetAccumulativeDTO();

            //页面背景色设置
            if (!Context.a_b_distinguish.Equals(2.ToString()))
            {
                voteInputDTO.sBackgroundColor = "#f7f7f7";
                voteInputDTO.bDataAEnabled = false;
                voteInputDTO.bDataBEnabled = false;
            }
            else
            {
                voteInputDTO.sBackgroundColor = "#ffffff";
                voteInputDTO.bDataAEnabled = true;
                voteInputDTO.bDataBEnabled = true;
            }

            //按照会议ID和议案ID检索
            entity = dao.getVoteNetInfo(Context.currentMeetingID, param.motion_id.ToString());
            // With no stored record the counts stay null and the ratios start as "0.0000", which
            // the P4 formatting further down turns into a zero percentage. dACntData and dBCntData
            // keep whatever they held before.
            if (entity == null)
            {
                voteInputDTO.a_net_agree_cnt = null;
                voteInputDTO.a_net_agree_cnt_ratio = "0.0000";

                voteInputDTO.b_net_agree_cnt = null;
                voteInputDTO.b_net_agree_cnt_ratio = "0.0000";

                voteInputDTO.net_min_holder_agree_cnt = null;
                voteInputDTO.net_min_holder_agree_cnt_ratio = "0.0000";

                voteInputDTO.all_net_agree_cnt = null;
                voteInputDTO.all_net_agree_cnt_ratio = "0.0000";

            }
            else
            {
                voteInputDTO.motion_name = param.motion_name;                   //议案名称
                voteInputDTO.a_net_agree_cnt = entity.a_net_agree_cnt.ToString();                                   //同意数
                voteInputDTO.a_net_agree_cnt_ratio = entity.a_net_agree_cnt_ratio.ToString();                       //同意比率
                voteInputDTO.b_net_agree_cnt = entity.b_net_agree_cnt.ToString();                                   //B股同意数
                voteInputDTO.b_net_agree_cnt_ratio = entity.b_net_agree_cnt_ratio.ToString();                       //B股同意比率
                voteInputDTO.net_min_holder_agree_cnt = entity.net_min_holder_agree_cnt.ToString();                                   //中小投资者同意数
                voteInputDTO.net_min_holder_agree_cnt_ratio = entity.net_min_holder_agree_cnt_ratio.ToString();                       //中小投资者同意比率
                voteInputDTO.all_net_agree_cnt = entity.all_net_agree_cnt.ToString();               //网络投票股份总数
                voteInputDTO.all_net_agree_cnt_ratio = entity.all_net_agree_cnt_ratio.ToString();     //占表决权总数的比例
                // Record the loaded A count as the baseline before deriving its ratio. The stored
                // ratios copied above are all recomputed below from the counts and the bases in
                // param.
                dACntData = voteInputDTO.a_net_agree_cnt;
                //网络经投票权数比
                decimal tempA = ComDecisNullServices.getStringData(param.a_network_vote_shares_cnt);
                // An empty or literal "0" count and a zero base both give "0", so no division by
                // zero occurs. Example: a count of 1500 over an a_network_vote_shares_cnt of 6000
                // gives 0.25, later shown with P4 as 25.0000 percent.
                if (string.IsNullOrEmpty(voteInputDTO.a_net_agree_cnt) || voteInputDTO.a_net_agree_cnt == "0")
                {
                    voteInputDTO.a_net_agree_cnt_ratio = "0";
                }
                else if (tempA != 0)
                {
                    voteInputDTO.a_net_agree_cnt_ratio = Math.Round(ComDecisNullServices.getStringData(dACntData) / tempA, 6).ToString();
                }
                else
                {
                    voteInputDTO.a_net_agree_cnt_ratio = "0";
                }
                // Same rule for B, with b_network_vote_shares_cnt as the base.
                dBCntData = voteInputDTO.b_net_agree_cnt;
                //网络经投票权数比
                decimal tempB = ComDecisNullServices.getStringData(param.b_network_vote_shares_cnt);
                if (string.IsNullOrEmpty(voteInputDTO.b_net_agree_cnt) || voteInputDTO.b_net_agree_cnt == "0")
                {
                    voteInputDTO.b_net_agree_cnt_ratio = "0";
                }
                else if (tempB != 0)
                {
                    voteInputDTO.b_net_agree_cnt_ratio = Math.Round(ComDecisNullServices.getStringData(dBCntData) / tempB, 6).ToString();
                }
                else
                {
                    voteInputDTO.b_net_agree_cnt_ratio = "0";
                }
                // min is converted before the emptiness check, but it is only used when the count
                // is non-empty and minBase is non-zero.
                decimal min = ComDecisNullServices.getStringData(voteInputDTO.net_min_holder_agree_cnt);
                decimal minBase = ComDecisNullServices.getStringData(param.min_holder_vote_shares_cnt);
                //中小投资者网络投票股数占比
                if (string.IsNullOrEmpty(voteInputDTO.net_min_holder_agree_cnt) || voteInputDTO.net_min_holder_agree_cnt == "0")
                {
                    voteInputDTO.net_min_holder_agree_cnt_ratio = "0";
                }
                else if (minBase != 0)
                {
                    voteInputDTO.net_min_holder_agree_cnt_ratio = Math.Round(min / minBase, 6).ToString();
                }
                else
                {
                    voteInputDTO.net_min_holder_agree_cnt_ratio = "0";
                }

                // The combined ratio uses network_vote_shares_cnt as its base and checks for a
                // zero base first. Example: 2,400,000 over 8,000,000 rounds to 0.3.
                decimal baseCnt = ComDecisNullServices.getStringData(param.network_vote_shares_cnt);

                //网络投票合计占比
                if (baseCnt == 0 ||
                    string.IsNullOrEmpty(voteInputDTO.all_net_agree_cnt) ||
                    voteInputDTO.all_net_agree_cnt == "0")
                {
                    voteInputDTO.all_net_agree_cnt_ratio = "0";
                }
                else
                {
                    decimal numPerson = ComDecisNullServices.getStringData(voteInputDTO.all_net_agree_cnt);
                    voteInputDTO.all_net_agree_cnt_ratio = Math.Round(numPerson / baseCnt, 6).ToString();
                }
            }

            // These header fields are copied in both branches, so a motion without stored results
            // still shows its name and numbering.
            voteInputDTO.motion_name = param.motion_name;                           //议案名称
            voteInputDTO.motion_father_name = param.motion_father_name;             //议案父议案名称
            voteInputDTO.motion_no = param.motion_no;                               //议案序号
            voteInputDTO.motion_father_no = param.motion_father_no;                 //父议案序号
            // Every ratio is a plain decimal string at this point in either branch. Each is parsed
            // back with double.Parse, and P4 multiplies it by 100 and keeps four decimals, e.g.
            // 0.123456 becomes 12.3456 percent in the current culture's layout.
            voteInputDTO.b_net_agree_cnt_ratio = string.Format("{0:P4}", double.Parse(voteInputDTO.b_net_agree_cnt_ratio));                       //B股同意比例
            voteInputDTO.a_net_agree_cnt_ratio = string.Format("{0:P4}", double.Parse(voteInputDTO.a_net_agree_cnt_ratio));                       //同意比例
            voteInputDTO.net_min_holder_agree_cnt_ratio = string.Format("{0:P4}", double.Parse(voteInputDTO.net_min_holder_agree_cnt_ratio));                     //中小投资者网络投票股数占比
            voteInputDTO.all_net_agree_cnt_ratio = string.Format("{0:P4}", double.Parse(voteInputDTO.all_net_agree_cnt_ratio));                     //网络投票占本次会议表决权总股本（或总票数）的比例

            //画面议案类型区分
            if (decimal.Parse(param.motion_type) == (int)Constant.MotionType.General)
            {
                // motion_type is parsed as a decimal, which throws a FormatException on
                // non-numeric text, and codes matching neither General nor Special fall to the
                // cumulative label. Both save methods map these exact label strings back to the
                // enum, so the labels here and there must match.
                voteInputDTO.motion_type = "普通议案";
            }
            else if (decimal.Parse(param.motion_type) == (int)Constant.MotionType.Special)
            {
                voteInputDTO.motion_type = "特别议案";
            }
            else
            {
                voteInputDTO.motion_type = "累计议案";
            }
        }

        /// <summary>
        /// Saves the dialog values and returns the voteTotalList index of the next motion whose
        /// button is enabled, or -1 when a limit check fails before saving. With no later enabled
        /// motion the result equals voteTotalList.Count, and if the current motion is absent it is
        /// Count + 1. Any value at or above Count therefore means there is no next motion. A Flg of
        /// 1 suppresses only the success message.
        /// </summary>
        public int setVoteTotalInputNextInfo(VoteTotalNetAccumulativeDTO voteInputDTO, MTGProgressNetworkVoteParamDTO param, ObservableCollection<MTGProgressNetworkVoteDTO> voteTotalList,int Flg)
        {
            holdingTotalInfoEntity holdEntity = new holdingTotalInfoEntity();
            holdEntity = dao.getHoldingInfo(param.meeting_id);
            // A new entity replaces the field, so the DTO alone supplies the saved values and
            // nothing from the earlier load is reused.
            entity = new VoteTotalNetAccumulativeEntity();
            entity.motion_name = voteInputDTO.motion_name;                 //议案名称
            entity.motion_no = voteInputDTO.motion_no;
            // The label text set by setVoteTotalNetInitialize is turned back into the motion type
            // code; any other text, including null, maps to Cumulative.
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

            entity.a_net_agree_cnt = ComDecisNullServices.getStringDataIn(voteInputDTO.a_net_agree_cnt);       //同意数
            // Ratio strings arrive as P4 text, so the percent sign is removed before conversion.
            // The number left is in percent units, e.g. 25.0000 rather than 0.25.
            entity.a_net_agree_cnt_ratio = ComDecisNullServices.getStringDataIn(voteInputDTO.a_net_agree_cnt_ratio.Replace("%", ""));    //同意比率
            entity.b_net_agree_cnt = ComDecisNullServices.getStringDataIn(voteInputDTO.b_net_agree_cnt);       //B股同意数
            entity.b_net_agree_cnt_ratio = ComDecisNullServices.getStringDataIn(voteInputDTO.b_net_agree_cnt_ratio.Replace("%", ""));    //B股同意比率
            entity.net_min_holder_agree_cnt = ComDecisNullServices.getStringDataIn(voteInputDTO.net_min_holder_agree_cnt);       //中小投资者同意数
            entity.net_min_holder_agree_cnt_ratio = ComDecisNullServices.getStringDataIn(voteInputDTO.net_min_holder_agree_cnt_ratio.Replace("%", "")); ;    //中小投资者同意比率
            entity.all_net_agree_cnt = ComDecisNullServices.getStringDataIn(voteInputDTO.all_net_agree_cnt);          //网络投票股份总数
            entity.all_net_agree_cnt_ratio = ComDecisNullServices.getStringDataIn(voteInputDTO.all_net_agree_cnt_ratio.Replace("%", ""));    //占表决权总数的比例

            // The limit multiplier is select_person_num of the top-level parent of this motion in
            // the motion tree held in Context. Example: 1,000,000 network vote shares with a
            // select_person_num of 3 allows an all-net agree total of up to 3,000,000. A total of
            // 3,000,001 shows E0016 and returns -1 without saving.
            decimal baseAllCnt = Context.rootNodeMotion.findNodeById(param.motion_id).findTopParentMotion().info.select_person_num;
            decimal  allTp = ComDecisNullServices.getDecimalDataIn(entity.all_net_agree_cnt);
            if (allTp > ComDecisNullServices.getStringDataIn(param.network_vote_shares_cnt) * baseAllCnt)
            {
                Utility.ShowMessage(MessageInfo.getMessageInfo("E0016"));
                return -1;
            }
            decimal minTp = ComDecisNullServices.getDecimalDataIn(entity.net_min_holder_agree_cnt);
            // The minority-holder count gets the same multiplier against
            // min_holder_vote_shares_cnt and fails with E0018.
            if (minTp > ComDecisNullServices.getStringDataIn(param.min_holder_vote_shares_cnt) * baseAllCnt)
            {
                Utility.ShowMessage(MessageInfo.getMessageInfo("E0018"));
                return -1;
            }
         
            // A result of 1 counts as success. Any other value shows E0014, but the method still
            // goes on to compute the next index.
            long ret = dao.setVoteNetInfo(entity, param);
            if (ret == 1)
            {
                if (Flg != 1)
                {
                    Utility.ShowMessage(MessageInfo.getMessageInfo("I0010"));
                }
            }
            else
            {
                Utility.ShowMessage(MessageInfo.getMessageInfo("E0014"));
            }

            //===下一个议案序号=start====
            int index = 0;
            // Linear search for the current motion by id; if it is absent, index ends at Count.
            for (; index < voteTotalList.Count; index++)
            {
                if (voteTotalList[index].motion_id == param.motion_id)
                    break;
            }


            // Scan forward from the following row for the first enabled button. Example: with five
            // rows, the current motion at 1, row 2 disabled and row 3 enabled, the result is 3.
            int i = index + 1;   // 下一个议案index
            for (; i < voteTotalList.Count; i++)
            {
                if (voteTotalList[i].button_Enabled)
                {
                    break;
                }
            }
            //===下一个议案序号=end====
            return i;
        }
        /// <summary>
        /// Saves without navigating. Returns 1 when the user answers Yes to Q0014 for an all-empty
        /// form or when a limit check fails, and 2 when the user answers No. Returns 0 after a save
        /// attempt, whether or not the DAO reported success.
        /// </summary>
        public int setVoteTotalInputInfo(VoteTotalNetAccumulativeDTO voteInputDTO, MTGProgressNetworkVoteParamDTO param)
        {
            holdingTotalInfoEntity holdEntity = new holdingTotalInfoEntity();
            holdEntity = dao.getHoldingInfo(param.meeting_id);
            // All four counts empty means there is nothing to save; the question is asked and
            // nothing reaches the DAO on either answer.
            if (string.IsNullOrEmpty(voteInputDTO.a_net_agree_cnt)
                && string.IsNullOrEmpty(voteInputDTO.b_net_agree_cnt)
                && string.IsNullOrEmpty(voteInputDTO.net_min_holder_agree_cnt)
                && string.IsNullOrEmpty(voteInputDTO.all_net_agree_cnt))
            {
                MessageBoxResult result = Utility.ShowMessage(MessageInfo.getMessageInfo("Q0014"), MessageBoxButton.YesNo);
                if (result.Equals(MessageBoxResult.Yes))
                {
                    return 1;
                }
                else
                {
                    return 2;
                }

            }

            entity = new VoteTotalNetAccumulativeEntity();
            entity.motion_name = voteInputDTO.motion_name;                 //议案名称
            entity.motion_no = voteInputDTO.motion_no;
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

            entity.a_net_agree_cnt = ComDecisNullServices.getStringDataIn(voteInputDTO.a_net_agree_cnt);       //同意数
            entity.a_net_agree_cnt_ratio = ComDecisNullServices.getStringDataIn(voteInputDTO.a_net_agree_cnt_ratio.Replace("%", ""));    //同意比率
            entity.b_net_agree_cnt = ComDecisNullServices.getStringDataIn(voteInputDTO.b_net_agree_cnt);       //B股同意数
            entity.b_net_agree_cnt_ratio = ComDecisNullServices.getStringDataIn(voteInputDTO.b_net_agree_cnt_ratio.Replace("%", ""));    //B股同意比率
            entity.net_min_holder_agree_cnt = ComDecisNullServices.getStringDataIn(voteInputDTO.net_min_holder_agree_cnt);       //中小投资者同意数
            entity.net_min_holder_agree_cnt_ratio = ComDecisNullServices.getStringDataIn(voteInputDTO.net_min_holder_agree_cnt_ratio.Replace("%", "")); ;    //中小投资者同意比率
            entity.all_net_agree_cnt = ComDecisNullServices.getStringDataIn(voteInputDTO.all_net_agree_cnt);          //网络投票股份总数
            entity.all_net_agree_cnt_ratio = ComDecisNullServices.getStringDataIn(voteInputDTO.all_net_agree_cnt_ratio.Replace("%", ""));    //占表决权总数的比例

            // Same multiplier limits as the navigating save, but failures return 1 instead of -1.
            decimal baseAllCnt = Context.rootNodeMotion.findNodeById(param.motion_id).findTopParentMotion().info.select_person_num;
            decimal allTp = ComDecisNullServices.getDecimalDataIn(entity.all_net_agree_cnt);
            if (allTp > ComDecisNullServices.getStringDataIn(param.network_vote_shares_cnt) * baseAllCnt)
            {
                Utility.ShowMessage(MessageInfo.getMessageInfo("E0016"));
                return 1;
            }
            decimal minTp = ComDecisNullServices.getDecimalDataIn(entity.net_min_holder_agree_cnt);
            if (minTp > ComDecisNullServices.getStringDataIn(param.min_holder_vote_shares_cnt) * baseAllCnt)
            {
                Utility.ShowMessage(MessageInfo.getMessageInfo("E0018"));
                return 1;
            }

            long ret = dao.setVoteNetInfo(entity, param);
            if (ret == 1)
            {
                Utility.ShowMessage(MessageInfo.getMessageInfo("I0010"));
            }
            else
            {
                Utility.ShowMessage(MessageInfo.getMessageInfo("E0014"));
            }

            return 0;
        }
        /// <summary>
        /// Recomputes the ratios after counts are edited, updating the DTO in place. A null DTO is
        /// replaced with empty counts and plain "0" ratios, which, unlike the loaded case, are not
        /// passed through P4.
        /// </summary>
        public void updateVoteTotalNetInitialize(MTGProgressNetworkVoteParamDTO param,
            ref VoteTotalNetAccumulativeDTO voteInputDTO)
        {
            if (voteInputDTO == null)
            {
                voteInputDTO = new VoteTotalNetAccumulativeDTO();

                voteInputDTO.a_net_agree_cnt = null;
                voteInputDTO.a_net_agree_cnt_ratio = "0";

                voteInputDTO.b_net_agree_cnt = null;
                voteInputDTO.b_net_agree_cnt_ratio = "0";

                voteInputDTO.net_min_holder_agree_cnt = null;
                voteInputDTO.net_min_holder_agree_cnt_ratio = "0";

                voteInputDTO.all_net_agree_cnt = null;
                voteInputDTO.all_net_agree_cnt_ratio = "0";
            }
            else
            {
                // Mode "0" mirrors the total into the A count and mode "1" into B. Other modes,
                // such as "2", keep A and B as entered and may rebuild the total from them below.
                if (Context.a_b_distinguish.Equals(0.ToString()))
                {
                    voteInputDTO.a_net_agree_cnt = voteInputDTO.all_net_agree_cnt;
                }
                else if (Context.a_b_distinguish.Equals(1.ToString()))
                {
                    voteInputDTO.b_net_agree_cnt = voteInputDTO.all_net_agree_cnt;
                }
                // 根据获取条件，刷新统计后同意数
                decimal tempA = ComDecisNullServices.getStringData(voteInputDTO.a_net_agree_cnt);
                //网络经投票权数比
                decimal tempAbase = ComDecisNullServices.getStringData(param.a_network_vote_shares_cnt);
                // Ratio rules match the initial load: an empty or "0" count or a zero base yields
                // "0"; otherwise the ratio is count over base rounded to six places.
                if (string.IsNullOrEmpty(voteInputDTO.a_net_agree_cnt) || voteInputDTO.a_net_agree_cnt == "0")
                {
                    voteInputDTO.a_net_agree_cnt_ratio = "0";
                }
                else if (tempAbase != 0)
                {
                    voteInputDTO.a_net_agree_cnt_ratio = Math.Round(tempA / tempAbase, 6).ToString();
                }
                else
                {
                    voteInputDTO.a_net_agree_cnt_ratio = "0";
                }

                decimal tempB = ComDecisNullServices.getStringData(voteInputDTO.b_net_agree_cnt);
                decimal tempBbase = ComDecisNullServices.getStringData(param.b_network_vote_shares_cnt);
                //网络经投票权数比
                if (string.IsNullOrEmpty(voteInputDTO.b_net_agree_cnt) || voteInputDTO.b_net_agree_cnt == "0")
                {
                    voteInputDTO.b_net_agree_cnt_ratio = "0";
                }
                else if (tempBbase != 0)
                {
                    voteInputDTO.b_net_agree_cnt_ratio = Math.Round(tempB / tempBbase, 6).ToString();
                }
                else
                {
                    voteInputDTO.b_net_agree_cnt_ratio = "0";
                }
                // Here the emptiness check comes first, so the minority-holder values are
                // converted only when a count is present.
                if (string.IsNullOrEmpty(voteInputDTO.net_min_holder_agree_cnt) || voteInputDTO.net_min_holder_agree_cnt == "0")
                {
                    voteInputDTO.net_min_holder_agree_cnt_ratio = "0";
                }
                else
                {
                    decimal minCount = ComDecisNullServices.getStringData(voteInputDTO.net_min_holder_agree_cnt);
                    decimal minBase = ComDecisNullServices.getStringData(param.min_holder_vote_shares_cnt);
                    //中小投资者网络投票股数占比
                    if (minBase != 0)
                    {
                        voteInputDTO.net_min_holder_agree_cnt_ratio = Math.Round(minCount / minBase, 6).ToString();
                    }
                    else
                    {
                        voteInputDTO.net_min_holder_agree_cnt_ratio = "0";
                    }
                }
                // The total is rebuilt only when A or B differs from its baseline and at least one
                // is non-empty, and the baselines then move to the new values. Example: with
                // baselines 100 and 50 and A edited to 120, the total becomes 170 and the
                // baselines 120 and 50. A later call with the same counts leaves a hand-edited
                // total alone.
                if (ComDecisNullServices.getStringData(voteInputDTO.a_net_agree_cnt).ToString() != dACntData || ComDecisNullServices.getStringData(voteInputDTO.b_net_agree_cnt).ToString() != dBCntData)
                {
                    if (!string.IsNullOrEmpty(voteInputDTO.a_net_agree_cnt) || !string.IsNullOrEmpty(voteInputDTO.b_net_agree_cnt))
                    {
                        decimal temaps = ComDecisNullServices.getStringData(voteInputDTO.a_net_agree_cnt);
                        decimal tembps = ComDecisNullServices.getStringData(voteInputDTO.b_net_agree_cnt);
                        voteInputDTO.all_net_agree_cnt = (ComDecisNullServices.getStringData(voteInputDTO.a_net_agree_cnt) + ComDecisNullServices.getStringData(voteInputDTO.b_net_agree_cnt)).ToString();
                        dACntData = temaps.ToString();
                        dBCntData = tembps.ToString();
                    }

                }

                // The combined ratio is computed after any rebuild, so it reflects the new total.
                decimal baseCnt = ComDecisNullServices.getStringData(param.network_vote_shares_cnt);

                //网络投票合计占比
                if (baseCnt == 0 ||
                    string.IsNullOrEmpty(voteInputDTO.all_net_agree_cnt) ||
                    voteInputDTO.all_net_agree_cnt == "0")
                {
                    voteInputDTO.all_net_agree_cnt_ratio = "0";
                }
                else
                {
                    decimal numPerson = ComDecisNullServices.getStringData(voteInputDTO.all_net_agree_cnt);
                    voteInputDTO.all_net_agree_cnt_ratio = Math.Round(numPerson / baseCnt, 6).ToString();
                }

                // All four ratios are decimal strings at this point and are shown as P4
                // percentages.
                voteInputDTO.b_net_agree_cnt_ratio = string.Format("{0:P4}", double.Parse(voteInputDTO.b_net_agree_cnt_ratio));                       //B股同意比例
                voteInputDTO.a_net_agree_cnt_ratio = string.Format("{0:P4}", double.Parse(voteInputDTO.a_net_agree_cnt_ratio));                       //同意比例
                voteInputDTO.net_min_holder_agree_cnt_ratio = string.Format("{0:P4}", double.Parse(voteInputDTO.net_min_holder_agree_cnt_ratio));                     //中小投资者网络投票股数占比
                voteInputDTO.all_net_agree_cnt_ratio = string.Format("{0:P4}", double.Parse(voteInputDTO.all_net_agree_cnt_ratio));                     //网络投票占本次会议表决权总股本（或总票数）的比例
            }
        }

        /// <summary>
        /// Same recalculation as the non-null branch of updateVoteTotalNetInitialize, with three
        /// differences. The DTO must already exist, the minority-holder ratio is neither recomputed
        /// nor reformatted, and the total is rebuilt only when both A and B are non-empty.
        /// </summary>
        public void updateAgreeData(MTGProgressNetworkVoteParamDTO param,
         ref VoteTotalNetAccumulativeDTO voteInputDTO)
        {
            if (Context.a_b_distinguish.Equals(0.ToString()))
            {
                voteInputDTO.a_net_agree_cnt = voteInputDTO.all_net_agree_cnt;
            }
            else if (Context.a_b_distinguish.Equals(1.ToString()))
            {
                voteInputDTO.b_net_agree_cnt = voteInputDTO.all_net_agree_cnt;
            }
            // 根据获取条件，刷新统计后同意数
            decimal tempA = ComDecisNullServices.getStringData(voteInputDTO.a_net_agree_cnt);
            //网络经投票权数比
            decimal tempAbase = ComDecisNullServices.getStringData(param.a_network_vote_shares_cnt);
            if (string.IsNullOrEmpty(voteInputDTO.a_net_agree_cnt) || voteInputDTO.a_net_agree_cnt == "0")
            {
                voteInputDTO.a_net_agree_cnt_ratio = "0";
            }
            else if (tempAbase != 0)
            {
                voteInputDTO.a_net_agree_cnt_ratio = Math.Round(tempA / tempAbase, 6).ToString();
            }
            else
            {
                voteInputDTO.a_net_agree_cnt_ratio = "0";
            }

            decimal tempB = ComDecisNullServices.getStringData(voteInputDTO.b_net_agree_cnt);
            decimal tempBbase = ComDecisNullServices.getStringData(param.b_network_vote_shares_cnt);
            //网络经投票权数比
            if (string.IsNullOrEmpty(voteInputDTO.b_net_agree_cnt) || voteInputDTO.b_net_agree_cnt == "0")
            {
                voteInputDTO.b_net_agree_cnt_ratio = "0";
            }
            else if (tempBbase !=0)
            {
                voteInputDTO.b_net_agree_cnt_ratio = Math.Round(tempB / tempBbase, 6).ToString();
            }
            else
            {
                voteInputDTO.b_net_agree_cnt_ratio = "0";
            }

            // Because this check needs both counts, editing only A while B is empty changes the A
            // ratio but leaves the total and the baselines untouched.
            if (ComDecisNullServices.getStringData(voteInputDTO.a_net_agree_cnt).ToString() != dACntData || ComDecisNullServices.getStringData(voteInputDTO.b_net_agree_cnt).ToString() != dBCntData)
            {
                if (!string.IsNullOrEmpty(voteInputDTO.a_net_agree_cnt) && !string.IsNullOrEmpty(voteInputDTO.b_net_agree_cnt))
                {
                    decimal temaps = ComDecisNullServices.getStringData(voteInputDTO.a_net_agree_cnt);
                    decimal tembps = ComDecisNullServices.getStringData(voteInputDTO.b_net_agree_cnt);
                    voteInputDTO.all_net_agree_cnt = (ComDecisNullServices.getStringData(voteInputDTO.a_net_agree_cnt) + ComDecisNullServices.getStringData(voteInputDTO.b_net_agree_cnt)).ToString();
                    dACntData = temaps.ToString();
                    dBCntData = tembps.ToString();
                }

            }

            // Computed after the possible rebuild so the combined ratio uses the current total.
            decimal baseCnt = ComDecisNullServices.getStringData(param.network_vote_shares_cnt);

            //网络投票合计占比
            if (baseCnt == 0 ||
                string.IsNullOrEmpty(voteInputDTO.all_net_agree_cnt) ||
                voteInputDTO.all_net_agree_cnt == "0")
            {
                voteInputDTO.all_net_agree_cnt_ratio = "0";
            }
            else
            {
                decimal numPerson = ComDecisNullServices.getStringData(voteInputDTO.all_net_agree_cnt);
                voteInputDTO.all_net_agree_cnt_ratio = Math.Round(numPerson / baseCnt, 6).ToString();
            }

            // The minority-holder ratio keeps whatever text it already had.
            voteInputDTO.a_net_agree_cnt_ratio = string.Format("{0:P4}", double.Parse(voteInputDTO.a_net_agree_cnt_ratio));                       //同意比例
            voteInputDTO.b_net_agree_cnt_ratio = string.Format("{0:P4}", double.Parse(voteInputDTO.b_net_agree_cnt_ratio));                       //B股同意比例
            voteInputDTO.all_net_agree_cnt_ratio = string.Format("{0:P4}", double.Parse(voteInputDTO.all_net_agree_cnt_ratio));                     //网络投票占本次会议表决权总股本（或总票数）的比例
        }
    }
}
