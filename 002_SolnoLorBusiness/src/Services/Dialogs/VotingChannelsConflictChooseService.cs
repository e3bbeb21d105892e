/*
 * Prepares and filters the tables for a dialog where account holders' votes are split between
 * on-site and network channels, then saves the choices and derived network voting figures.
 * setImportSuccessful and setImportExpired load the valid and invalid imported-vote rows and build
 * a display status for each row. They hand back each table together with a cache reference to the
 * same list, plus the filter options and the current selections. The two search methods later
 * narrow a fresh copy of a cache by those selections. motion_Count is set during
 * setImportSuccessful and read by selectImportSuccessfulInfoList, so loading must come before
 * searching. The remaining methods check that every conflict row has a channel chosen and store
 * network vote ratios and per-motion net counts.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using SolnoLor.Business.Common;
using SolnoLor.Business.DAO.Dialogs;
using SolnoLor.Business.DTO.Dialogs;
using SolnoLor.Business.Entity.SingleTable;

namespace SolnoLor.Business.Services.Dialogs
{
    /// <summary>
    /// 现场网络渠道选择
    /// </summary>
    class VotingChannelsConflictChooseService : ViewModelBase
    {
        /// <summary>
        /// DAO(现场网络渠道选择)
        /// </summary>
        VotingChannelsConflictChooseDAO dao = new VotingChannelsConflictChooseDAO();
        /// <summary>
        /// 检索条件-联接表用的议案数
        /// </summary>
        private int motion_Count;

        #region 外部接口

        /// <summary>
        /// 画面初始化数据-联机投票情况
        /// </summary>
        /// <param name="voteModeList">投票方式加了全部行的</param>
        /// <param name="aBDistinguishList">A/B股加了全部行的</param>
        /// <param name="motionList">议案加了全部行的</param>
        /// <param name="voteModeInfoList">投票方式</param>
        /// <param name="aBDistinguishInfoList">A/B股</param>
        /// <param name="motionInfoList">议案</param>
        /// <param name="importSuccessfulInfoList">理论有效</param>
        /// <param name="importSuccessfulInfoALLList">理论有效一览表格缓存</param>
        /// <param name="textBoxText">检索框</param>
        internal void setImportSuccessful(ref List<string> voteModeList, ref List<string> aBDistinguishList, ref List<string> motionList,
            ref List<string> voteModeInfoList, ref List<string> aBDistinguishInfoList, ref List<string> motionInfoList, ref List<VotingChannelsConflictChooseImportSuccessfulDTO> importSuccessfulInfoList, ref List<VotingChannelsConflictChooseImportSuccessfulDTO> importSuccessfulInfoALLList, ref string textBoxText)
        {
            //投票方式加了全部行的
            voteModeList = new List<string>();
            // The option list and the selection list start with the same two modes. The search
            // treats a selection of exactly two as "all selected", so adding a mode here also
            // requires changing that count check.
            voteModeList.Add("互联网投票");
            voteModeList.Add("交易系统投票");
            //投票方式
            voteModeInfoList = new List<string>();
            voteModeInfoList.Add("互联网投票");
            voteModeInfoList.Add("交易系统投票");
            //A/B股加了全部行的
            aBDistinguishList = new List<string>();
            // The same pairing applies to A/B shares: a selection count of 2 in the search means
            // no A/B filter is applied.
            aBDistinguishList.Add("A股");
            aBDistinguishList.Add("B股");
            //A/B股
            aBDistinguishInfoList = new List<string>();
            aBDistinguishInfoList.Add("A股");
            aBDistinguishInfoList.Add("B股");
            //根据会议id查询议案索引编号
            ObservableCollection<motionInfoEntity> motionListOld = this.dao.selectALLMotion();
            //议案加了全部行的
            motionList = new List<string>();
            //议案
            motionInfoList = new List<string>();
            // When the motion query returns null, both motion lists stay empty and motion_Count
            // keeps its earlier value, which is zero on a new instance.
            if (motionListOld != null)
            {
                // motion_Count counts every motion returned, including those whose motion_no is
                // null and so never reach the option list. The search compares the selection size
                // against it to detect "all selected". For example, three motions with one
                // unnumbered give two options and a count of three, so selecting both options
                // still runs the motion filter.
                motion_Count = motionListOld.Count();
                for (int i = 0; i < motionListOld.Count(); i++)
                {
                    if (motionListOld[i].motion_no != null)
                    {
                        motionList.Add(motionListOld[i].motion_no);
                    }
                }
                // The selection starts as a separate list holding every numbered motion, so later
                // changes to the selection leave motionList unchanged.
                motionInfoList.AddRange(motionList);
            }
            //根据会议ID查询理论有效
            if (dao.selectImportSuccessfulInfo() == null)
            {
                importSuccessfulInfoList = new List<VotingChannelsConflictChooseImportSuccessfulDTO>();
            }
            else
            {
                // The DAO query runs again here to get the rows, as a separate call from the one
                // used in the null check above.
                importSuccessfulInfoList = dao.selectImportSuccessfulInfo().ToList();
            }

            //检索框
            textBoxText = string.Empty;
            //判断是否是集合帐户
            for (int i = 0; i < importSuccessfulInfoList.Count(); i++)
            {
                //集合帐户时编辑投票状况
                if (importSuccessfulInfoList[i].if_collection_account == Decimal.One)
                {
                    // For a collection account the status is rebuilt from the three counts, so any
                    // stored vote_status is replaced. Each count is formatted with "N0", which
                    // gives group separators from the current culture and no decimals. Only
                    // non-zero counts are included; for example, an oppose count of 5000 alone
                    // gives "反对5,000股".
                    string voteStatus = "";
                    string voteStatusAgree = "同意" + string.Format("{0:N0}", importSuccessfulInfoList[i].collection_account_agree_cnt) + "股,";
                    string voteStatusOppose = "反对" + string.Format("{0:N0}", importSuccessfulInfoList[i].collection_account_oppose_cnt) + "股,";
                    string voteStatusWaiver = "弃权" + string.Format("{0:N0}", importSuccessfulInfoList[i].collection_account_waiver_cnt) + "股,";
                    if (importSuccessfulInfoList[i].collection_account_agree_cnt != Decimal.Zero)
                    {
                        voteStatus = voteStatus + voteStatusAgree;
                    }
                    if (importSuccessfulInfoList[i].collection_account_oppose_cnt != Decimal.Zero)
                    {
                        voteStatus = voteStatus + voteStatusOppose;
                    }
                    if (importSuccessfulInfoList[i].collection_account_waiver_cnt != Decimal.Zero)
                    {
                        voteStatus = voteStatus + voteStatusWaiver;
                    }
                    // Drop the trailing comma left by the last part appended. For example, agree
                    // 1,000 and waiver 200 become "同意1,000股,弃权200股". When all three counts are
                    // zero the status stays empty.
                    voteStatus = voteStatus.TrimEnd(',');
                    importSuccessfulInfoList[i].vote_status = voteStatus;
                }
                else
                {
                    //非集合帐户
                    if (string.IsNullOrEmpty(importSuccessfulInfoList[i].vote_status))
                    {
                        // Other accounts keep their stored status, and only a null or empty one is
                        // shown as "--".
                        importSuccessfulInfoList[i].vote_status = "--";
                    }
                }
                if (string.IsNullOrEmpty(importSuccessfulInfoList[i].vote_mode))
                {
                    // An empty vote mode is shown as "--", and this replaced value is what the
                    // later search compares against.
                    importSuccessfulInfoList[i].vote_mode = "--";
                }
                //查询结果中，每行增加纵向序号列以区别各行。
                importSuccessfulInfoList[i].sort_no = (i + 1).ToString();
            }
            //模糊查询用的一览表格缓存。
            importSuccessfulInfoALLList = importSuccessfulInfoList;
        }

        /// <summary>
        /// 画面初始化数据-理论无效
        /// </summary>
        /// <param name="InvalidTicketReasonList">无效原因加了全部行的</param>
        /// <param name="InvalidTicketReasonInfoList">无效原因</param>
        /// <param name="importExpiredInfoList">无效一览表格</param>
        /// <param name="importExpiredInfoALLList">无效一览表格缓存</param>
        internal void setImportExpired(ref List<string> InvalidTicketReasonList, ref List<string> InvalidTicketReasonInfoList, ref List<VotingChannelsConflictChooseImportSuccessfulDTO> importExpiredInfoList, ref List<VotingChannelsConflictChooseImportSuccessfulDTO> importExpiredInfoALLList)
        {
            //无效原因加了全部行的
            InvalidTicketReasonList = new List<string>();
            // These four reasons define the full set. selectImportExpiredInfoList treats a
            // selection of exactly 4 as "all selected", so changing this list means changing that
            // number too.
            InvalidTicketReasonList.Add("重复投票");
            InvalidTicketReasonList.Add("本地设置关联股东冲突");
            InvalidTicketReasonList.Add("累计投票制议案总票数大于出席股数");
            InvalidTicketReasonList.Add("累计投票制议案超过应选人数");
            //无效原因
            InvalidTicketReasonInfoList = new List<string>();
            // The selection starts as a separate copy holding every reason.
            InvalidTicketReasonInfoList.AddRange(InvalidTicketReasonList);
            //根据会议ID查询理论无效
            if (dao.selectImportExpiredInfo() == null)
            {
                // A null query result becomes an empty table, so the loop below and the callers
                // see zero rows instead of null.
                importExpiredInfoList = new List<VotingChannelsConflictChooseImportSuccessfulDTO>();
            }
            else
            {
                importExpiredInfoList = dao.selectImportExpiredInfo().ToList();
            }
            //判断是否是集合帐户
            for (int i = 0; i < importExpiredInfoList.Count(); i++)
            {
                // Collection accounts get the same status rules as the valid table: only non-zero
                // counts, formatted with N0 and joined by commas.
                if (importExpiredInfoList[i].if_collection_account == Decimal.One)
                {
                    string vote_status = "";
                    string vote_status_agree = "同意" + string.Format("{0:N0}", importExpiredInfoList[i].collection_account_agree_cnt) + "股,";
                    string vote_status_oppose = "反对" + string.Format("{0:N0}", importExpiredInfoList[i].collection_account_oppose_cnt) + "股,";
                    string vote_status_waiver = "弃权" + string.Format("{0:N0}", importExpiredInfoList[i].collection_account_waiver_cnt) + "股,";
                    if (importExpiredInfoList[i].collection_account_agree_cnt != Decimal.Zero)
                    {
                        vote_status = vote_status + vote_status_agree;
                    }
                    if (importExpiredInfoList[i].collection_account_oppose_cnt != Decimal.Zero)
                    {
                        vote_status = vote_status + vote_status_oppose;
                    }
                    if (importExpiredInfoList[i].collection_account_waiver_cnt != Decimal.Zero)
                    {
                        vote_status = vote_status + vote_status_waiver;
                    }
                    // Same trailing-comma trim as on the valid list. It likewise leaves the status
                    // empty when all counts are zero.
                    vote_status = vote_status.TrimEnd(',');
                    importExpiredInfoList[i].vote_status = vote_status;
                }
                else
                {
                    if (string.IsNullOrEmpty(importExpiredInfoList[i].vote_status))
                    {
                        importExpiredInfoList[i].vote_status = "--";
                    }
                }
                if (string.IsNullOrEmpty(importExpiredInfoList[i].vote_mode))
                {
                    importExpiredInfoList[i].vote_mode = "--";
                }
                //查询结果中，每行增加纵向序号列以区别各行。
                importExpiredInfoList[i].sort_no = (i + 1).ToString();
            }
            //模糊查询用的一览表格缓存。
            importExpiredInfoALLList = importExpiredInfoList;
        }

        /// <summary>
        /// 确定按钮-现场/网络入力完成设置检查
        /// </summary>
        /// <param name="votingChannelsConflictChooseMainList"></param>
        /// <returns></returns>
        internal int allSelectedCheck(ObservableCollection<VotingChannelsConflictChooseMainDTO> votingChannelsConflictChooseMainList)
        {
            // The result codes are 2 when a list is given and the update reports 0, returned at
            // once without the completeness check. The code is 1 when any conflict row still has
            // no channel chosen. Otherwise it is 0, which includes a null list with a null query
            // result.
            m_Logger.Info(string.Format("现场网络渠道选择-点击确定按钮 检索是否全部入力完成"));
            //不是null-更新现场网络渠道选择标识
            if (votingChannelsConflictChooseMainList != null)
            {
                m_Logger.Info(string.Format("现场网络渠道选择-点击确定按钮 入力内容全部完成 更新现场网络渠道选择标识 开始"));
                // The update runs before the query below, so the completeness check reads the rows
                // after this save step.
                if (dao.updateLiveNet(votingChannelsConflictChooseMainList) == 0)
                {
                    return 2;
                }
                m_Logger.Info(string.Format("现场网络渠道选择-点击确定按钮 入力内容全部完成 更新现场网络渠道选择标识 结束"));
            }
            //根据会议ID,查询协议在会人员出席信息-单账户投票
            ObservableCollection<VotingChannelsConflictChooseLiveVoteDetailDTO> votingChannelsConflictChooseLiveVoteDetailDTOList = dao.selectLiveNetConflictManage();
            //不是null-现场投票表格则判断是否选择了账户的现场还是网络
            if (votingChannelsConflictChooseLiveVoteDetailDTOList != null)
            {
                //是否有未选择的行
                bool isVote = false;
                //判断是否选择了现场还是网络
                if (votingChannelsConflictChooseLiveVoteDetailDTOList != null)
                {
                    //账户是否是空值
                    foreach (var tmp in votingChannelsConflictChooseLiveVoteDetailDTOList)
                    {
                        //账户为空时赋值为true
                        if (string.IsNullOrEmpty(tmp.if_live_net))
                        {
                            // One row without if_live_net is enough to return 1. Later rows cannot
                            // change the flag back.
                            isVote = true;
                        }
                    }
                }
                if (isVote)
                {
                    return 1;
                }
            }
            // Either no conflict rows were found or every row has a channel set.
            return 0;
        }

        /// <summary>
        /// 检索按钮-查询理论有效表格
        /// </summary>
        /// <param name="voteModeInfoList">投票方式</param>
        /// <param name="aBDistinguishInfoList">A/B股</param>
        /// <param name="motionInfoList">议案</param>
        /// <param name="textBoxText">检索框</param>
        /// <param name="importSuccessfulInfoALLList">理论有效一览表格缓存</param>
        /// <param name="importSuccessfulInfoList">理论有效一览表格</param>
        internal void selectImportSuccessfulInfoList(List<string> voteModeInfoList, List<string> aBDistinguishInfoList, List<string> motionInfoList, string textBoxText, List<VotingChannelsConflictChooseImportSuccessfulDTO> importSuccessfulInfoALLList, ref List<VotingChannelsConflictChooseImportSuccessfulDTO> importSuccessfulInfoList)
        {
            //初始化检索后的表格
            importSuccessfulInfoList = new List<VotingChannelsConflictChooseImportSuccessfulDTO>();
            // The search fills a new list from the cache, so narrowing it never removes rows from
            // the cache. The row objects are shared, though, so the renumbering at the end also
            // rewrites sort_no on cached rows.
            importSuccessfulInfoList.AddRange(importSuccessfulInfoALLList);
            //投票方式
            if (voteModeInfoList.Count() != 0 && voteModeInfoList.Count() != 2)
            {
                // With one mode selected, only rows whose vote_mode equals it are kept. The query
                // pairs each row with each selection entry, so a row is listed once for every
                // entry it matches.
                importSuccessfulInfoList = (from im in importSuccessfulInfoList
                                            from string vm in voteModeInfoList
                                            where im.vote_mode == vm
                                            select im).ToList();
            }
            else if (voteModeInfoList.Count() == 0)
            {
                // With no mode selected, only rows whose vote_mode is an empty string are kept.
                importSuccessfulInfoList = (from im in importSuccessfulInfoList where im.vote_mode == "" select im).ToList();
            }
            //A/B股
            if (aBDistinguishInfoList.Count() != 0 && aBDistinguishInfoList.Count() != 2)
            {
                // A/B filtering follows the vote-mode rule: one entry filters by a_b_distinguish,
                // two entries pass every row, and none keeps rows with an empty value.
                importSuccessfulInfoList = (from im in importSuccessfulInfoList
                                            from string ab in aBDistinguishInfoList
                                            where im.a_b_distinguish == ab
                                            select im).ToList();
            }
            else if (aBDistinguishInfoList.Count() == 0)
            {
                importSuccessfulInfoList = (from im in importSuccessfulInfoList where im.a_b_distinguish == "" select im).ToList();
            }
            //议案
            if (motionInfoList.Count() != 0 && motionInfoList.Count() != motion_Count)
            {
                // A selection smaller than motion_Count filters by issue_number against each
                // selected motion. A selection equal to it passes every row.
                importSuccessfulInfoList = (from im in importSuccessfulInfoList
                                            from string mo in motionInfoList
                                            where im.issue_number == mo
                                            select im).ToList();
            }
            else if (motionInfoList.Count() == 0)
            {
                // With no motion selected, only rows with an empty issue_number remain.
                importSuccessfulInfoList = (from im in importSuccessfulInfoList where im.issue_number == "" select im).ToList();
            }
            //检索
            m_Logger.Info(string.Format("点击检索按钮-根据条件检索 检索文本框条件：{0}", textBoxText));
            // The text filter runs after the three list filters. It keeps rows whose holder_name
            // or certificate_id contains the text, and string.Contains compares ordinally, so case
            // must match. Null or empty text skips this step.
            if (!string.IsNullOrEmpty(textBoxText))
            {
                importSuccessfulInfoList = (from im in importSuccessfulInfoList where im.holder_name.Contains(textBoxText) || im.certificate_id.Contains(textBoxText) select im).ToList();
            }

            //查询结果中，每行增加纵向序号列以区别各行。
            for (int i = 0; i < importSuccessfulInfoList.Count(); i++)
            {
                // The filtered rows are renumbered from 1 in their current order; for example,
                // rows numbered 2 and 5 before filtering become 1 and 2.
                importSuccessfulInfoList[i].sort_no = (i + 1).ToString();
            }
        }

        /// <summary>
        /// 检索按钮-查询理论无效表格
        /// </summary>
        /// <param name="invalidTicketReasonInfoList">无效原因</param>
        /// <param name="importExpiredInfoALLList">理论无效一览表格缓存</param>
        /// <param name="importExpiredInfoList">理论无效一览表格</param>
        internal void selectImportExpiredInfoList(List<string> invalidTicketReasonInfoList, List<VotingChannelsConflictChooseImportSuccessfulDTO> importExpiredInfoALLList, ref List<VotingChannelsConflictChooseImportSuccessfulDTO> importExpiredInfoList)
        {
            //初始化检索后的表格
            importExpiredInfoList = new List<VotingChannelsConflictChooseImportSuccessfulDTO>();
            // The search starts from a copy of the invalid-row cache. This method does not
            // renumber sort_no afterwards, so rows keep the numbers set at load.
            importExpiredInfoList.AddRange(importExpiredInfoALLList);
            //无效原因
            if (invalidTicketReasonInfoList.Count() != 0 && invalidTicketReasonInfoList.Count() != 4)
            {
                // A selection of one to three reasons keeps rows whose invalid_ticket_reason
                // equals a selected entry. Four passes every row.
                importExpiredInfoList = (from im in importExpiredInfoList
                                         from string inInfo in invalidTicketReasonInfoList
                                         where im.invalid_ticket_reason == inInfo
                                         select im).ToList();
            }
            else if (invalidTicketReasonInfoList.Count() == 0)
            {
                importExpiredInfoList = (from im in importExpiredInfoList
                                         from string inInfo in invalidTicketReasonInfoList
                                         where im.invalid_ticket_reason == "--"
                                         select im).ToList();
            }
        }

        /// <summary>
        /// 取消按钮-清空检索初始化
        /// </summary>
        /// <param name="voteModeInfoList">投票方式</param>
        /// <param name="aBDistinguishInfoList">A/B股</param>
        /// <param name="motionList">议案一览</param>
        /// <param name="motionInfoList">议案信息</param>
        /// <param name="textBoxText">检索框</param>
        internal void emptyRetrieveData(ref List<string> voteModeInfoList, ref List<string> aBDistinguishInfoList, List<string> motionList, ref List<string> motionInfoList, ref string textBoxText)
        {
            //投票方式
            voteModeInfoList = new List<string>();
            // Resets the selections to every option, matching the state setImportSuccessful starts
            // with, and clears the search text.
            voteModeInfoList.Add("互联网投票");
            voteModeInfoList.Add("交易系统投票");
            //A/B股
            aBDistinguishInfoList = new List<string>();
            aBDistinguishInfoList.Add("A股");
            aBDistinguishInfoList.Add("B股");
            //议案
            motionInfoList = new List<string>();
            // A new list is built from motionList, so later edits to the selection do not change
            // the option list passed in.
            motionInfoList.AddRange(motionList);
            //检索框
            textBoxText = string.Empty;
        }

        /// <summary>
        /// 确定按钮-提交网络投票信息
        /// </summary>
        public void submitNetworkVoteInfo()
        {
            // Ratios are percentages of total holdings, rounded to four decimal places. For
            // example, 2,500 network-voted A shares out of 10,000 A shares give 25. Each quotient
            // is turned into a double through ToString and Double.Parse before rounding.
            NetworkVoteInfoDTO networkVoteInfo = dao.getNetworkVoteInfo();
            holdingTotalInfoEntity holdingTotalInfo = dao.selectHoldingTotalInfo();
            // 计算A股票的比率
            if (holdingTotalInfo.a_total_cnt != 0)
            {
                // This runs only for a non-zero A total, so the division never has a zero divisor.
                // A zero total sets both A ratios to 0 below.
                networkVoteInfo.a_network_vote_ratio = Math.Round(
                    Double.Parse(((networkVoteInfo.a_network_vote_shares_cnt * 100) / holdingTotalInfo.a_total_cnt).ToString()), 4);
                networkVoteInfo.a_min_holder_vote_ratio = Math.Round(
                    Double.Parse(((networkVoteInfo.a_min_holder_vote_shares_cnt * 100) / holdingTotalInfo.a_total_cnt).ToString()), 4);
            }
            else
            {
                networkVoteInfo.a_network_vote_ratio = 0;
                networkVoteInfo.a_min_holder_vote_ratio = 0;
            }
            // 计算B股票的比率
            if (holdingTotalInfo.b_total_cnt != 0)
            {
                // B ratios follow the same rule, using the B total as the divisor.
                networkVoteInfo.b_network_vote_ratio = Math.Round(
                    Double.Parse(((networkVoteInfo.b_network_vote_shares_cnt * 100) / holdingTotalInfo.b_total_cnt).ToString()), 4);
                networkVoteInfo.b_min_holder_vote_ratio = Math.Round(
                    Double.Parse(((networkVoteInfo.b_min_holder_vote_shares_cnt * 100) / holdingTotalInfo.b_total_cnt).ToString()), 4);
            }
            else
            {
                networkVoteInfo.b_network_vote_ratio = 0;
                networkVoteInfo.b_min_holder_vote_ratio = 0;
            }
            // 计算股票的比率
            if ((holdingTotalInfo.a_total_cnt != 0) || (holdingTotalInfo.b_total_cnt != 0))
            {
                // The combined ratios divide by the sum of the A and B totals. Requiring at least
                // one total to be non-zero keeps that sum above zero for non-negative counts; for
                // example, 3,000 shares over 8,000 A plus 4,000 B give 25.
                networkVoteInfo.network_vote_ratio = Math.Round(
                    Double.Parse(
                    ((networkVoteInfo.network_vote_shares_cnt * 100) / (holdingTotalInfo.a_total_cnt +
                    holdingTotalInfo.b_total_cnt)).ToString()), 4);
                networkVoteInfo.min_holder_vote_ratio = Math.Round(
                    Double.Parse(
                    ((networkVoteInfo.min_holder_vote_shares_cnt * 100) / (holdingTotalInfo.a_total_cnt +
                    holdingTotalInfo.b_total_cnt)).ToString()), 4);
            }
            else
            {
                // With both totals at zero, the combined ratios are stored as 0 and no division
                // takes place.
                networkVoteInfo.network_vote_ratio = 0;
                networkVoteInfo.min_holder_vote_ratio = 0;
            }
            // The record is saved with all six ratios filled in, together with the share counts
            // read at the start.
            dao.insertNetworkVoteInfo(networkVoteInfo);
        }

        /// <summary>
        /// 点击确定按钮-提交议案网络投票统计明细
        /// </summary>
        public void submitMotionNetCountDetail()
        {
            // Builds one net-count detail per motion returned here and saves them together.
            ObservableCollection<motionInfoEntity> motionInfoList = dao.selectVoteMotion();

            List<MotionNetCountDetailDTO> motionNetCountDetailDto = new List<MotionNetCountDetailDTO>();
            if (motionInfoList != null)
            {
                // 按序列循环批处理
                for (int i = 0; i < motionInfoList.Count(); i++)
                {
                    MotionNetCountDetailDTO motionNetCountDetailList = new MotionNetCountDetailDTO();
                    motionNetCountDetailList = dao.selectMotionNetCountDetail(motionInfoList[i].motion_id);
                    // Every detail gets meeting_id from Context.currentMeetingID and motion_id
                    // from the current motion, replacing whatever values the DAO returned for
                    // those fields.
                    motionNetCountDetailList.meeting_id = Context.currentMeetingID;
                    motionNetCountDetailList.motion_id = motionInfoList[i].motion_id;
                    motionNetCountDetailDto.Add(motionNetCountDetailList);
                }
                // A single batch insert runs after the loop. A null motion result inserts nothing,
                // and an empty result passes an empty list.
                dao.insertMotionNetCountDetail(motionNetCountDetailDto);
            }
        }

        /// <summary>
        /// 取消按钮-是否设置为全部现场投票
        /// </summary>
        /// <param name="votingChannelsConflictChooseMainList"></param>
        internal int clickCancelCheck(ObservableCollection<VotingChannelsConflictChooseMainDTO> votingChannelsConflictChooseMainList)
        {
            //根据会议ID,查询协议在会人员出席信息-单账户投票
            ObservableCollection<VotingChannelsConflictChooseLiveVoteDetailDTO> votingChannelsConflictChooseLiveVoteDetailDTOList = dao.selectLiveNetConflictManage();
            // The result is 1 only when conflict rows exist and no saved choice list was given. A
            // null or empty query result, or a given list, gives 0.
            if (votingChannelsConflictChooseLiveVoteDetailDTOList != null && votingChannelsConflictChooseMainList == null && votingChannelsConflictChooseLiveVoteDetailDTOList.Count() > 0)
            {
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// 确定按钮-回显上次保存表格
        /// </summary>
        internal int SelectTabPage()
        {
            //根据会议ID,查询协议在会人员出席信息-单账户投票
            ObservableCollection<VotingChannelsConflictChooseLiveVoteDetailDTO> votingChannelsConflictChooseLiveVoteDetailDTOList = dao.selectLiveNetConflictManage();
            // The result is 1 whenever the query returns a collection, even an empty one. Only a
            // null result gives 0.
            if (votingChannelsConflictChooseLiveVoteDetailDTOList != null)
            {
                return 1;
            }
            return 0;
        }
        #endregion
    }
}
