/*
 * Collects the current meeting's results in two forms: a list of per-motion vote-count DTOs read
 * through MTGProgressMeetingResultDAO, and per-sheet DataSets for an Excel export. exportExcelFile
 * clears the shared _htExcelSheetPageAndContents store and runs each sheet's make method in a
 * fixed order. It updates the wait-dialog title and logs after each sheet, and only then writes
 * the workbook to the given path. The first sheet bundles five statistics tables. One of them is
 * built here row by row according to Context.a_b_distinguish (A shares only, B shares only, or
 * both). Any exception during export becomes a message box and a false result.
 */
using VOUI.Controls;
using log4net;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using SolnoLor.Business.Common;
using SolnoLor.Business.Common.ComWaitting;
using static SolnoLor.Business.Common.Constant;
using SolnoLor.Business.DAO.MTGProgress;
using SolnoLor.Business.DTO.MTGProgress;
using SolnoLor.Business.Entity.SingleTable;

namespace SolnoLor.Business.Services.MTGProgress
{
    /// <summary>
    /// 会议进度管理 会议结果
    /// </summary>
    public partial class MTGProgressMeetingResultService
    {
        /// <summary>
        /// 取得所有会议决议信息list
        /// </summary>
        public List<MTGProgressMeetingResultDTO> getMeetingMontionResultInfo()
        {
            // The empty-list return and the normal return both log the same end message, so every
            // call logs one start and one end.
            m_Logger.Info("会议结果 取得会议结果信息 开始");
            List<MTGProgressMeetingResultDTO> lstMtgProgressMeetingResult = new List<MTGProgressMeetingResultDTO>();
            MTGProgressMeetingResultDTO dtoMtgProgressMeetingResult;
            // One DAO instance serves every query in the loop, and every query is scoped to
            // Context.currentMeetingID.
            MTGProgressMeetingResultDAO daoMTGProgressMeetingResult = new MTGProgressMeetingResultDAO();

            // 取得所有会议决议内容信息
            System.Collections.ObjectModel.ObservableCollection<motionInfoEntity> lstMotionInfoEntity = daoMTGProgressMeetingResult.getAllMotionInfoList(Context.currentMeetingID);

            // 如果会议决议数据为空，返回null。
            if (lstMotionInfoEntity != null && lstMotionInfoEntity.Count > 0)
            {
                // Each motion gets exactly one DTO. Vote-count fields are strings so that cases
                // without a count can show as empty text instead of zero. Branch order matters:
                // need_vote is tested before motion_type, so a type-2 motion with need_vote 0 is
                // blanked whatever its father_motion_id.
                foreach (motionInfoEntity item in lstMotionInfoEntity)
                {
                    dtoMtgProgressMeetingResult = new MTGProgressMeetingResultDTO();
                    // These fields are copied straight from the entity. need_vote and motion_type
                    // are compared as decimals below, and motion_type is cast to int when passed
                    // to the DAO.
                    dtoMtgProgressMeetingResult.motion_no = item.motion_no;
                    dtoMtgProgressMeetingResult.motion_name = item.motion_name;
                    dtoMtgProgressMeetingResult.motion_id = item.motion_id;
                    dtoMtgProgressMeetingResult.father_motion_id = item.father_motion_id;
                    dtoMtgProgressMeetingResult.motion_type = item.motion_type;
                    dtoMtgProgressMeetingResult.min_holder_independent_cnt = item.min_holder_independent_cnt;
                    dtoMtgProgressMeetingResult.need_vote = item.need_vote;

                    // 该决议不需要采集表决结果，则“赞成投票数、反对投票数、弃权投票数、有效投票数”都显示为空
                    if (dtoMtgProgressMeetingResult.need_vote == (decimal)0)
                    {
                        // All ten count fields are blanked: yes, no, waive, effective and
                        // ratio-base counts, plus the same five for small and medium holders.
                        dtoMtgProgressMeetingResult.vote_status_yes_cnt = "";
                        dtoMtgProgressMeetingResult.vote_status_no_cnt = "";
                        dtoMtgProgressMeetingResult.vote_status_waive_cnt = "";
                        dtoMtgProgressMeetingResult.effective_vote_cnt = "";
                        dtoMtgProgressMeetingResult.effective_vote_cnt_compute_ratio = "";
                        dtoMtgProgressMeetingResult.min_holder_vote_status_yes_cnt = "";
                        dtoMtgProgressMeetingResult.min_holder_vote_status_no_cnt = "";
                        dtoMtgProgressMeetingResult.min_holder_vote_status_waive_cnt = "";
                        dtoMtgProgressMeetingResult.min_holder_effective_vote_cnt = "";
                        dtoMtgProgressMeetingResult.min_holder_effective_vote_cnt_compute_ratio = "";
                    }
                    else if (dtoMtgProgressMeetingResult.motion_type == (decimal)2)
                    {
                        // Within motion_type 2, a motion with no father_motion_id shows all ten
                        // fields blank. One that has a parent gets counts, and its parent id is
                        // passed to the effective-count queries.
                        if (string.IsNullOrEmpty(dtoMtgProgressMeetingResult.father_motion_id))
                        {
                            dtoMtgProgressMeetingResult.vote_status_yes_cnt = "";
                            dtoMtgProgressMeetingResult.vote_status_no_cnt = "";
                            dtoMtgProgressMeetingResult.vote_status_waive_cnt = "";
                            dtoMtgProgressMeetingResult.effective_vote_cnt = "";
                            dtoMtgProgressMeetingResult.effective_vote_cnt_compute_ratio = "";
                            dtoMtgProgressMeetingResult.min_holder_vote_status_yes_cnt = "";
                            dtoMtgProgressMeetingResult.min_holder_vote_status_no_cnt = "";
                            dtoMtgProgressMeetingResult.min_holder_vote_status_waive_cnt = "";
                            dtoMtgProgressMeetingResult.min_holder_effective_vote_cnt = "";
                            dtoMtgProgressMeetingResult.min_holder_effective_vote_cnt_compute_ratio = "";
                        }
                        else
                        {
                            // Only the yes count is queried here, and no and waive stay empty. The
                            // effective count is queried twice with identical arguments except the
                            // last flag: true fills effective_vote_cnt and false fills
                            // effective_vote_cnt_compute_ratio. With the small and medium holder
                            // queries, this makes six DAO calls for such a motion.
                            dtoMtgProgressMeetingResult.vote_status_yes_cnt = daoMTGProgressMeetingResult.getVoteResultCnt(Context.currentMeetingID, dtoMtgProgressMeetingResult.motion_id, (int)Constant.VOTE_STATUS.VOTE_STATUS_YES, (int)dtoMtgProgressMeetingResult.motion_type);
                            dtoMtgProgressMeetingResult.vote_status_no_cnt = "";
                            dtoMtgProgressMeetingResult.vote_status_waive_cnt = "";
                            dtoMtgProgressMeetingResult.effective_vote_cnt = daoMTGProgressMeetingResult.getEffectiveVoteCnt(Context.currentMeetingID, dtoMtgProgressMeetingResult.father_motion_id, dtoMtgProgressMeetingResult.motion_id, (int)dtoMtgProgressMeetingResult.motion_type, true);
                            dtoMtgProgressMeetingResult.effective_vote_cnt_compute_ratio = daoMTGProgressMeetingResult.getEffectiveVoteCnt(Context.currentMeetingID, dtoMtgProgressMeetingResult.father_motion_id, dtoMtgProgressMeetingResult.motion_id, (int)dtoMtgProgressMeetingResult.motion_type, false);
                            // The small and medium holder figures mirror the all-holder ones
                            // above. They use the BySmallAndMediumShare DAO methods with the same
                            // arguments and the same true/false split.
                            dtoMtgProgressMeetingResult.min_holder_vote_status_yes_cnt = daoMTGProgressMeetingResult.getVoteResultCntBySmallAndMediumShare(Context.currentMeetingID, dtoMtgProgressMeetingResult.motion_id, (int)Constant.VOTE_STATUS.VOTE_STATUS_YES, (int)dtoMtgProgressMeetingResult.motion_type);
                            dtoMtgProgressMeetingResult.min_holder_vote_status_no_cnt = "";
                            dtoMtgProgressMeetingResult.min_holder_vote_status_waive_cnt = "";
                            dtoMtgProgressMeetingResult.min_holder_effective_vote_cnt = daoMTGProgressMeetingResult.getEffectiveVoteCntBySmallAndMediumShare(Context.currentMeetingID, dtoMtgProgressMeetingResult.father_motion_id, dtoMtgProgressMeetingResult.motion_id, (int)dtoMtgProgressMeetingResult.motion_type, true);
                            dtoMtgProgressMeetingResult.min_holder_effective_vote_cnt_compute_ratio = daoMTGProgressMeetingResult.getEffectiveVoteCntBySmallAndMediumShare(Context.currentMeetingID, dtoMtgProgressMeetingResult.father_motion_id, dtoMtgProgressMeetingResult.motion_id, (int)dtoMtgProgressMeetingResult.motion_type, false);
                        }

                    }
                    else
                    {
                        // Every other motion that needs a vote gets one DAO call each for yes, no
                        // and waive, using the matching VOTE_STATUS value. It also gets the
                        // effective count with flag true, and its ratio-base field stays empty.
                        // That is eight DAO calls per motion, so total queries grow linearly with
                        // the motion count.
                        dtoMtgProgressMeetingResult.vote_status_yes_cnt = daoMTGProgressMeetingResult.getVoteResultCnt(Context.currentMeetingID, dtoMtgProgressMeetingResult.motion_id, (int)Constant.VOTE_STATUS.VOTE_STATUS_YES, (int)dtoMtgProgressMeetingResult.motion_type);
                        dtoMtgProgressMeetingResult.vote_status_no_cnt = daoMTGProgressMeetingResult.getVoteResultCnt(Context.currentMeetingID, dtoMtgProgressMeetingResult.motion_id, (int)Constant.VOTE_STATUS.VOTE_STATUS_NO, (int)dtoMtgProgressMeetingResult.motion_type);
                        dtoMtgProgressMeetingResult.vote_status_waive_cnt = daoMTGProgressMeetingResult.getVoteResultCnt(Context.currentMeetingID, dtoMtgProgressMeetingResult.motion_id, (int)Constant.VOTE_STATUS.VOTE_STATUS_WAIVE, (int)dtoMtgProgressMeetingResult.motion_type);
                        dtoMtgProgressMeetingResult.effective_vote_cnt = daoMTGProgressMeetingResult.getEffectiveVoteCnt(Context.currentMeetingID, dtoMtgProgressMeetingResult.father_motion_id, dtoMtgProgressMeetingResult.motion_id, (int)dtoMtgProgressMeetingResult.motion_type, true);
                        dtoMtgProgressMeetingResult.effective_vote_cnt_compute_ratio = "";
                        dtoMtgProgressMeetingResult.min_holder_vote_status_yes_cnt = daoMTGProgressMeetingResult.getVoteResultCntBySmallAndMediumShare(Context.currentMeetingID, dtoMtgProgressMeetingResult.motion_id, (int)Constant.VOTE_STATUS.VOTE_STATUS_YES, (int)dtoMtgProgressMeetingResult.motion_type);
                        dtoMtgProgressMeetingResult.min_holder_vote_status_no_cnt = daoMTGProgressMeetingResult.getVoteResultCntBySmallAndMediumShare(Context.currentMeetingID, dtoMtgProgressMeetingResult.motion_id, (int)Constant.VOTE_STATUS.VOTE_STATUS_NO, (int)dtoMtgProgressMeetingResult.motion_type);
                        dtoMtgProgressMeetingResult.min_holder_vote_status_waive_cnt = daoMTGProgressMeetingResult.getVoteResultCntBySmallAndMediumShare(Context.currentMeetingID, dtoMtgProgressMeetingResult.motion_id, (int)Constant.VOTE_STATUS.VOTE_STATUS_WAIVE, (int)dtoMtgProgressMeetingResult.motion_type);
                        dtoMtgProgressMeetingResult.min_holder_effective_vote_cnt = daoMTGProgressMeetingResult.getEffectiveVoteCntBySmallAndMediumShare(Context.currentMeetingID, dtoMtgProgressMeetingResult.father_motion_id, dtoMtgProgressMeetingResult.motion_id, (int)dtoMtgProgressMeetingResult.motion_type, true);
                        dtoMtgProgressMeetingResult.min_holder_effective_vote_cnt_compute_ratio = "";
                    }

                    // Every branch above falls through to this Add, so the list holds one DTO per
                    // motion in the order the DAO returned them.
                    lstMtgProgressMeetingResult.Add(dtoMtgProgressMeetingResult);
                }
            }
            else
            {
                // A null or empty motion list yields null, not an empty list, so callers must
                // null-check the result before iterating.
                m_Logger.Info("会议结果 取得会议结果信息 结束");
                return null;
            }
            
            m_Logger.Info("会议结果 取得会议结果信息 结束");
            return lstMtgProgressMeetingResult;
        }

        /// <summary>
        /// 导出Excel
        /// </summary>
        /// <param name="window"></param>
        /// <param name="sSavePath"></param>
        /// <returns></returns>
        public bool exportExcelFile(string sSavePath, Window window)
        {
            // Returns true only when every sheet was built and the file was written. window is
            // used only to update the wait dialog's title.
            m_Logger.Info("会议结果 导出Excel 开始");

            // 先清空所有保存的数据
            _htExcelSheetPageAndContents.Clear();

            // All sheet building and the file write share one try block, so an exception at any
            // step skips every later step. Sheets already built stay in the store until the next
            // export clears it.
            try
            {
                // [出席及表决情况汇总]sheet数据做成
                makeSummaryAttendanceAndVotingData();
                // Each title update follows the make call for the sheet it names, so the dialog
                // advances one sheet at a time as each finishes. These first five sheets are built
                // in every share mode.
                WaittingDlgHelper.SetWaitDialogTitle(window, "正在导出【出席及表决情况汇总】Sheet...");
                m_Logger.Info("会议结果 [出席及表决情况汇总]sheet完成");

                // [汇总表决结果]sheet数据做成
                makeSummaryVoteResultsData();
                WaittingDlgHelper.SetWaitDialogTitle(window, "正在导出【汇总表决结果】Sheet...");
                m_Logger.Info("会议结果 [汇总表决结果]sheet完成");

                // [中小股东表决情况汇总]sheet数据做成
                makeSmallAndMediumShareholdersVoteResultsData();
                WaittingDlgHelper.SetWaitDialogTitle(window, "正在导出【中小股东表决结果】Sheet...");
                m_Logger.Info("会议结果 [中小股东表决结果]sheet完成");

                // [现场表决结果]sheet数据做成
                makeLiveVoteResultsData();
                WaittingDlgHelper.SetWaitDialogTitle(window, "正在导出【现场表决结果】Sheet...");
                m_Logger.Info("会议结果 [现场表决结果]sheet完成");

                // [网络表决结果]sheet数据做成
                makeNetVoteResultsData();
                WaittingDlgHelper.SetWaitDialogTitle(window, "正在导出【网络表决结果】Sheet...");
                m_Logger.Info("会议结果 [网络表决结果]sheet完成");

                // A+B 股模式 下追加A股，B股的汇总、现场和网络表决结果Sheet
                if (Context.a_b_distinguish == ((int)A_B_SHARES_TYPE.A_B_SHARES).ToString())
                {
                    // [汇总表决结果A股]sheet数据做成
                    makeSummaryVoteResultsByAOrBData((int)A_B_SHARES_TYPE.A_SHARES);
                    // Only in A+B mode, which compares Context.a_b_distinguish with the enum's
                    // integer value as text, do six more sheets follow. They cover A then B for
                    // summary, live and net, giving eleven sheets instead of five.
                    WaittingDlgHelper.SetWaitDialogTitle(window, "正在导出【汇总表决结果A股】Sheet...");
                    m_Logger.Info("会议结果 [汇总表决结果A股]sheet完成");

                    // [汇总表决结果B股]sheet数据做成
                    makeSummaryVoteResultsByAOrBData((int)A_B_SHARES_TYPE.B_SHARES);
                    WaittingDlgHelper.SetWaitDialogTitle(window, "正在导出【汇总表决结果B股】Sheet...");
                    m_Logger.Info("会议结果 [汇总表决结果B股]sheet完成");

                    // [现场表决结果A股]sheet数据做成
                    makeLiveVoteResultsByAOrBData((int)A_B_SHARES_TYPE.A_SHARES);
                    WaittingDlgHelper.SetWaitDialogTitle(window, "正在导出【现场表决结果A股】Sheet...");
                    m_Logger.Info("会议结果 [现场表决结果A股]sheet完成");

                    // [现场表决结果B股]sheet数据做成
                    makeLiveVoteResultsByAOrBData((int)A_B_SHARES_TYPE.B_SHARES);
                    WaittingDlgHelper.SetWaitDialogTitle(window, "正在导出【现场表决结果B股】Sheet...");
                    m_Logger.Info("会议结果 [现场表决结果B股]sheet完成");

                    // [网络表决结果A股]sheet数据做成
                    makeNetVoteResultsByAOrBData((int)A_B_SHARES_TYPE.A_SHARES);
                    WaittingDlgHelper.SetWaitDialogTitle(window, "正在导出【网络表决结果A股】Sheet...");
                    m_Logger.Info("会议结果 [网络表决结果A股]sheet完成");

                    // [网络表决结果B股]sheet数据做成
                    makeNetVoteResultsByAOrBData((int)A_B_SHARES_TYPE.B_SHARES);
                    WaittingDlgHelper.SetWaitDialogTitle(window, "正在导出【网络表决结果B股】Sheet...");
                    m_Logger.Info("会议结果 [网络表决结果B股]sheet完成");
                }
                
                // 导出Excel文件
                exportDataToExcelFile(sSavePath);
                
                // Reached only when every make step and exportDataToExcelFile returned without
                // throwing.
                m_Logger.Info("会议结果 导出Excel 结束");
                return true;
            }
            catch (Exception ex)
            {
                // 会议结果的信息导出失败。
                string[] p = { ex.Message };
                // The exception message fills the single parameter of message I0006, so the user
                // sees the underlying error text inside the standard notice.
                Utility.ShowMessage(MessageInfo.getMessageInfo("I0006", p), VOUI.Controls.MessageBoxButton.OK, "温馨提示", "确认", "取消", "是", "否");
                m_Logger.Info("会议结果 导出Excel 异常结束");
                // The exception is not rethrown, so the caller learns of the failure only from
                // this false.
                return false;
            }
        }

        /// <summary>
        /// [出席及表决情况汇总]sheet数据做成
        /// </summary>
        private void makeSummaryAttendanceAndVotingData()
        {
            // Builds the first sheet's content: five statistics tables collected into one DataSet
            // and stored under key 1 of the shared store.
            m_Logger.Info("会议结果 【出席及表决情况汇总】sheet数据做成 开始");

            // dataset中保存有5个datatable
            DataSet dataSetTables = new DataSet();
            DataTable testTable = new DataTable();
            DataTable testTable2 = new DataTable();
            DataTable testTable3 = new DataTable();
            DataTable testTable4 = new DataTable();
            DataTable testTable5 = new DataTable();

            // 现场及网络投票总体情况
            testTable = getSummaryLiveAndNetDataTable();

            // 现场股东参会情况
            testTable2 = getSummaryLiveDataTable();

            // 网络股东参会情况
            testTable3 = getSummaryNetDataTable();

            // 中小股东参会情况（不包含一致行动人以及董监高）
            testTable4 = getSummaryMinHolderNoContainCooperatorAndDirectorsDataTable();

            // 中小股东参会情况（不包含一致行动人以及董监高,但是包含董监事）
            testTable5 = getSummaryMinHolderNoContainCooperatorDataTable();

            // Tables are added in the order they should appear, and the DataSet keeps that order
            // in its Tables collection. Unnamed tables get default names from the collection. A
            // DataTable can belong to only one DataSet, so each getter must return a table not
            // held elsewhere; the getter below always creates a new one.
            dataSetTables.Tables.Add(testTable);
            dataSetTables.Tables.Add(testTable2);
            dataSetTables.Tables.Add(testTable3);
            // The fourth and fifth tables come from two different small and medium holder getters.
            // The fifth is produced by getSummaryMinHolderNoContainCooperatorDataTable below.
            dataSetTables.Tables.Add(testTable4);
            dataSetTables.Tables.Add(testTable5);

            // exportExcelFile clears the store before calling this, so key 1 is added once per
            // export.
            _htExcelSheetPageAndContents.Add(1, dataSetTables);

            m_Logger.Info("会议结果 【出席及表决情况汇总】sheet数据做成 结束");
        }

        /// <summary>
        /// 取得中小股东投票情况(不包含一致行动人以及董监高)
        /// </summary>
        /// <returns>DataTable</returns>
        public DataTable getSummaryMinHolderNoContainCooperatorDataTable()
        {
            // Builds a four-column table of small and medium holder participation: label, person
            // count, shares held and share ratio, one row per statistic. The rows depend on
            // Context.a_b_distinguish: three rows for A only, three for B only, five for A+B. Any
            // other value leaves a table with columns but no rows.
            m_Logger.Info("会议结果 取得中小股东投票情况(不包含一致行动人以及董监高) 开始");

            // Column names double as the keys used when filling each row, so renaming a column
            // means renaming it in every assignment below.
            DataTable dataTable = new DataTable();
            dataTable.Columns.Add("统计内容");
            dataTable.Columns.Add("参加表决的股东及股东授权代理人（人数）");
            dataTable.Columns.Add("所代表的股份数量总数（股数）");
            dataTable.Columns.Add("所代表的股份比例（占各自类别股本比例）");
            // dataRow and the three value variables are reused for every row. Each row is computed
            // and added before the next one overwrites them.
            DataRow dataRow;
            decimal decPersonCnt;
            decimal decHoldingCnt;
            string strHoldingRatio;

            // 如果只发行A股
            if (Context.a_b_distinguish == ((int)A_B_SHARES_TYPE.A_SHARES).ToString())
            {
                // 现场及参加网络投票中小股东的总体情况(A股，全部投票人持股种类，全部持股数量里的中小股东人数)
                decPersonCnt = getMinHolderOrMandataryPersonCnt(ExcelDataTablesOfSheetNo1.SummaryMinHolderNoContainCooperator, A_B_SHARES_TYPE.A_SHARES, VOTE_HOLDER_KBN.VOTE_ALL);

                // 现场及参加网络投票中小股东的总体情况(A股，全部投票人持股种类，全部持股数量里的中小股东持股数量)
                decHoldingCnt = getMinHolderOrMandataryHoldingCnt(ExcelDataTablesOfSheetNo1.SummaryMinHolderNoContainCooperator, A_B_SHARES_TYPE.A_SHARES, VOTE_HOLDER_KBN.VOTE_ALL);

                // 现场及参加网络投票中小股东的总体情况(A股，全部投票人持股种类，全部持股数量里的中小股东持股占比)
                strHoldingRatio = getHolderOrMandataryHoldingRatio(decHoldingCnt, A_B_SHARES_TYPE.A_SHARES);

                // Counts use the "#,##0" format: group separators from the current culture and no
                // decimals. So 1234567 becomes "1,234,567", and a fractional 1234.5 rounds to
                // "1,235".
                dataRow = dataTable.NewRow();
                dataRow["统计内容"] = "现场及参加网络投票中小股东的总体情况";
                dataRow["参加表决的股东及股东授权代理人（人数）"] = decPersonCnt.ToString("#,##0");
                dataRow["所代表的股份数量总数（股数）"] = decHoldingCnt.ToString("#,##0");
                // The ratio arrives already formatted as a string from
                // getHolderOrMandataryHoldingRatio, computed from this row's holding count and the
                // share type passed with it.
                dataRow["所代表的股份比例（占各自类别股本比例）"] = strHoldingRatio;
                dataTable.Rows.Add(dataRow);

                // 现场投票的中小股东及股东授权代理人(A股，现场投票人持股种类，现场持股数量里的中小股东人数)
                decPersonCnt = getMinHolderOrMandataryPersonCnt(ExcelDataTablesOfSheetNo1.SummaryMinHolderNoContainCooperator, A_B_SHARES_TYPE.A_SHARES, VOTE_HOLDER_KBN.VOTE_LIVE);

                // 现场投票的中小股东及股东授权代理人(A股，现场投票人持股种类，现场持股数量里的中小股东持股数量)
                decHoldingCnt = getMinHolderOrMandataryHoldingCnt(ExcelDataTablesOfSheetNo1.SummaryMinHolderNoContainCooperator, A_B_SHARES_TYPE.A_SHARES, VOTE_HOLDER_KBN.VOTE_LIVE);

                // 现场投票的中小股东及股东授权代理人(A股，现场投票人持股种类，现场持股数量里的中小股东持股占比)
                strHoldingRatio = getHolderOrMandataryHoldingRatio(decHoldingCnt, A_B_SHARES_TYPE.A_SHARES);

                // This live-voting row uses VOTE_LIVE in both helper calls, with A_SHARES as in
                // the total row.
                dataRow = dataTable.NewRow();
                dataRow["统计内容"] = "现场投票的中小股东及股东授权代理人";
                dataRow["参加表决的股东及股东授权代理人（人数）"] = decPersonCnt.ToString("#,##0");
                dataRow["所代表的股份数量总数（股数）"] = decHoldingCnt.ToString("#,##0");
                dataRow["所代表的股份比例（占各自类别股本比例）"] = strHoldingRatio;
                dataTable.Rows.Add(dataRow);

                // 网络投票的中小股东及股东授权代理人(A股，网络投票人持股种类，网络持股数量里的中小股东人数)
                decPersonCnt = getMinHolderOrMandataryPersonCnt(ExcelDataTablesOfSheetNo1.SummaryMinHolderNoContainCooperator, A_B_SHARES_TYPE.A_SHARES, VOTE_HOLDER_KBN.VOTE_NET);

                // 网络投票的中小股东及股东授权代理人(A股，网络投票人持股种类，网络持股数量里的中小股东持股数量)
                decHoldingCnt = getMinHolderOrMandataryHoldingCnt(ExcelDataTablesOfSheetNo1.SummaryMinHolderNoContainCooperator, A_B_SHARES_TYPE.A_SHARES, VOTE_HOLDER_KBN.VOTE_NET);

                // 网络投票的中小股东及股东授权代理人(A股，网络投票人持股种类，网络持股数量里的中小股东持股占比)
                strHoldingRatio = getHolderOrMandataryHoldingRatio(decHoldingCnt, A_B_SHARES_TYPE.A_SHARES);

                // This net-voting row uses VOTE_NET, with the same share type as the rows above.
                dataRow = dataTable.NewRow();
                dataRow["统计内容"] = "网络投票的中小股东及股东授权代理人";
                dataRow["参加表决的股东及股东授权代理人（人数）"] = decPersonCnt.ToString("#,##0");
                dataRow["所代表的股份数量总数（股数）"] = decHoldingCnt.ToString("#,##0");
                dataRow["所代表的股份比例（占各自类别股本比例）"] = strHoldingRatio;
                dataTable.Rows.Add(dataRow);
            }
            // 如果只发行B股
            else if (Context.a_b_distinguish == ((int)A_B_SHARES_TYPE.B_SHARES).ToString())
            {
                // 现场及参加网络投票中小股东的总体情况(B股，全部投票人持股种类，全部持股数量里的中小股东人数)
                decPersonCnt = getMinHolderOrMandataryPersonCnt(ExcelDataTablesOfSheetNo1.SummaryMinHolderNoContainCooperator, A_B_SHARES_TYPE.B_SHARES, VOTE_HOLDER_KBN.VOTE_ALL);

                // 现场及参加网络投票中小股东的总体情况(B股，全部投票人持股种类，全部持股数量里的中小股东持股数量)
                decHoldingCnt = getMinHolderOrMandataryHoldingCnt(ExcelDataTablesOfSheetNo1.SummaryMinHolderNoContainCooperator, A_B_SHARES_TYPE.B_SHARES, VOTE_HOLDER_KBN.VOTE_ALL);

                // 现场及参加网络投票中小股东的总体情况(B股，全部投票人持股种类，全部持股数量里的中小股东持股占比)
                strHoldingRatio = getHolderOrMandataryHoldingRatio(decHoldingCnt, A_B_SHARES_TYPE.B_SHARES);

                // B-only mode repeats the A-only three-row layout, with B_SHARES passed to every
                // helper, including the ratio.
                dataRow = dataTable.NewRow();
                dataRow["统计内容"] = "现场及参加网络投票中小股东的总体情况";
                dataRow["参加表决的股东及股东授权代理人（人数）"] = decPersonCnt.ToString("#,##0");
                dataRow["所代表的股份数量总数（股数）"] = decHoldingCnt.ToString("#,##0");
                dataRow["所代表的股份比例（占各自类别股本比例）"] = strHoldingRatio;
                dataTable.Rows.Add(dataRow);

                // 现场投票的中小股东及股东授权代理人(B股，现场投票人持股种类，现场持股数量里的中小股东人数)
                decPersonCnt = getMinHolderOrMandataryPersonCnt(ExcelDataTablesOfSheetNo1.SummaryMinHolderNoContainCooperator, A_B_SHARES_TYPE.B_SHARES, VOTE_HOLDER_KBN.VOTE_LIVE);

                // 现场投票的中小股东及股东授权代理人(B股，现场投票人持股种类，现场持股数量里的中小股东持股数量)
                decHoldingCnt = getMinHolderOrMandataryHoldingCnt(ExcelDataTablesOfSheetNo1.SummaryMinHolderNoContainCooperator, A_B_SHARES_TYPE.B_SHARES, VOTE_HOLDER_KBN.VOTE_LIVE);

                // 现场投票的中小股东及股东授权代理人(B股，现场投票人持股种类，现场持股数量里的中小股东持股占比)
                strHoldingRatio = getHolderOrMandataryHoldingRatio(decHoldingCnt, A_B_SHARES_TYPE.B_SHARES);

                // This is the live row for B-only mode, using VOTE_LIVE with B_SHARES.
                dataRow = dataTable.NewRow();
                dataRow["统计内容"] = "现场投票的中小股东及股东授权代理人";
                dataRow["参加表决的股东及股东授权代理人（人数）"] = decPersonCnt.ToString("#,##0");
                dataRow["所代表的股份数量总数（股数）"] = decHoldingCnt.ToString("#,##0");
                dataRow["所代表的股份比例（占各自类别股本比例）"] = strHoldingRatio;
                dataTable.Rows.Add(dataRow);

                // 网络投票的中小股东及股东授权代理人(B股，网络投票人持股种类，网络持股数量里的中小股东人数)
                decPersonCnt = getMinHolderOrMandataryPersonCnt(ExcelDataTablesOfSheetNo1.SummaryMinHolderNoContainCooperator, A_B_SHARES_TYPE.B_SHARES, VOTE_HOLDER_KBN.VOTE_NET);

                // 网络投票的中小股东及股东授权代理人(B股，网络投票人持股种类，网络持股数量里的中小股东持股数量)
                decHoldingCnt = getMinHolderOrMandataryHoldingCnt(ExcelDataTablesOfSheetNo1.SummaryMinHolderNoContainCooperator, A_B_SHARES_TYPE.B_SHARES, VOTE_HOLDER_KBN.VOTE_NET);

                // 网络投票的中小股东及股东授权代理人(B股，网络投票人持股种类，网络持股数量里的中小股东持股占比)
                strHoldingRatio = getHolderOrMandataryHoldingRatio(decHoldingCnt, A_B_SHARES_TYPE.B_SHARES);

                // This is the net row for B-only mode, using VOTE_NET with B_SHARES.
                dataRow = dataTable.NewRow();
                dataRow["统计内容"] = "网络投票的中小股东及股东授权代理人";
                dataRow["参加表决的股东及股东授权代理人（人数）"] = decPersonCnt.ToString("#,##0");
                dataRow["所代表的股份数量总数（股数）"] = decHoldingCnt.ToString("#,##0");
                dataRow["所代表的股份比例（占各自类别股本比例）"] = strHoldingRatio;
                dataTable.Rows.Add(dataRow);
            }
            // 如果是A+B股
            else if (Context.a_b_distinguish == ((int)A_B_SHARES_TYPE.A_B_SHARES).ToString())
            {
                // 现场及参加网络投票中小股东的总体情况(A+B股，全部投票人持股种类，全部持股数量里的中小股东人数)
                decPersonCnt = getMinHolderOrMandataryPersonCnt(ExcelDataTablesOfSheetNo1.SummaryMinHolderNoContainCooperator, A_B_SHARES_TYPE.A_B_SHARES, VOTE_HOLDER_KBN.VOTE_ALL);

                // 现场及参加网络投票中小股东的总体情况(A+B股，全部投票人持股种类，全部持股数量里的中小股东持股数量)
                decHoldingCnt = getMinHolderOrMandataryHoldingCnt(ExcelDataTablesOfSheetNo1.SummaryMinHolderNoContainCooperator, A_B_SHARES_TYPE.A_B_SHARES, VOTE_HOLDER_KBN.VOTE_ALL);

                // 现场及参加网络投票中小股东的总体情况(A+B股，全部投票人持股种类，全部持股数量里的中小股东持股占比)
                strHoldingRatio = getHolderOrMandataryHoldingRatio(decHoldingCnt, A_B_SHARES_TYPE.A_B_SHARES);

                // A+B mode produces five rows: combined total, combined live, the live B-share
                // subset, combined net and the net B-share subset. No separate A-share subset row
                // is made. The combined rows pass A_B_SHARES to the counts and to the ratio.
                dataRow = dataTable.NewRow();
                dataRow["统计内容"] = "现场及参加网络投票中小股东的总体情况";
                dataRow["参加表决的股东及股东授权代理人（人数）"] = decPersonCnt.ToString("#,##0");
                dataRow["所代表的股份数量总数（股数）"] = decHoldingCnt.ToString("#,##0");
                dataRow["所代表的股份比例（占各自类别股本比例）"] = strHoldingRatio;
                dataTable.Rows.Add(dataRow);

                // 现场投票的中小股东及股东授权代理人(A+B股，现场投票人持股种类，现场持股数量里的中小股东人数)
                decPersonCnt = getMinHolderOrMandataryPersonCnt(ExcelDataTablesOfSheetNo1.SummaryMinHolderNoContainCooperator, A_B_SHARES_TYPE.A_B_SHARES, VOTE_HOLDER_KBN.VOTE_LIVE);

                // 现场投票的中小股东及股东授权代理人(A+B股，现场投票人持股种类，现场持股数量里的中小股东持股数量)
                decHoldingCnt = getMinHolderOrMandataryHoldingCnt(ExcelDataTablesOfSheetNo1.SummaryMinHolderNoContainCooperator, A_B_SHARES_TYPE.A_B_SHARES, VOTE_HOLDER_KBN.VOTE_LIVE);

                // 现场投票的中小股东及股东授权代理人(A+B股，现场投票人持股种类，现场持股数量里的中小股东持股占比)
                strHoldingRatio = getHolderOrMandataryHoldingRatio(decHoldingCnt, A_B_SHARES_TYPE.A_B_SHARES);

                // The combined live row uses A_B_SHARES. The B subset row that follows reuses the
                // same variables with B_SHARES.
                dataRow = dataTable.NewRow();
                dataRow["统计内容"] = "现场投票的中小股东及股东授权代理人";
                dataRow["参加表决的股东及股东授权代理人（人数）"] = decPersonCnt.ToString("#,##0");
                dataRow["所代表的股份数量总数（股数）"] = decHoldingCnt.ToString("#,##0");
                dataRow["所代表的股份比例（占各自类别股本比例）"] = strHoldingRatio;
                dataTable.Rows.Add(dataRow);

                // 现场投票的中小股东及股东授权代理人(B股，现场投票人持股种类，现场持股数量里的中小股东人数)
                decPersonCnt = getMinHolderOrMandataryPersonCnt(ExcelDataTablesOfSheetNo1.SummaryMinHolderNoContainCooperator, A_B_SHARES_TYPE.B_SHARES, VOTE_HOLDER_KBN.VOTE_LIVE);

                // 现场投票的中小股东及股东授权代理人(B股，现场投票人持股种类，现场持股数量里的中小股东持股数量)
                decHoldingCnt = getMinHolderOrMandataryHoldingCnt(ExcelDataTablesOfSheetNo1.SummaryMinHolderNoContainCooperator, A_B_SHARES_TYPE.B_SHARES, VOTE_HOLDER_KBN.VOTE_LIVE);

                // 现场投票的中小股东及股东授权代理人(B股，现场投票人持股种类，现场持股数量里的中小股东持股占比)
                strHoldingRatio = getHolderOrMandataryHoldingRatio(decHoldingCnt, A_B_SHARES_TYPE.B_SHARES);

                // This "其中" row holds the live figures restricted to B_SHARES and sits directly
                // under the combined live row. Its ratio is computed with B_SHARES, matching the
                // column's per-class ratio heading.
                dataRow = dataTable.NewRow();
                dataRow["统计内容"] = "其中：现场B股股东及股东授权代理人";
                dataRow["参加表决的股东及股东授权代理人（人数）"] = decPersonCnt.ToString("#,##0");
                dataRow["所代表的股份数量总数（股数）"] = decHoldingCnt.ToString("#,##0");
                dataRow["所代表的股份比例（占各自类别股本比例）"] = strHoldingRatio;
                dataTable.Rows.Add(dataRow);

                // 网络投票的中小股东及股东授权代理人(A+B股，网络投票人持股种类，网络持股数量里的中小股东人数)
                decPersonCnt = getMinHolderOrMandataryPersonCnt(ExcelDataTablesOfSheetNo1.SummaryMinHolderNoContainCooperator, A_B_SHARES_TYPE.A_B_SHARES, VOTE_HOLDER_KBN.VOTE_NET);

                // 网络投票的中小股东及股东授权代理人(A+B股，网络投票人持股种类，网络持股数量里的中小股东持股数量)
                decHoldingCnt = getMinHolderOrMandataryHoldingCnt(ExcelDataTablesOfSheetNo1.SummaryMinHolderNoContainCooperator, A_B_SHARES_TYPE.A_B_SHARES, VOTE_HOLDER_KBN.VOTE_NET);

                // 网络投票的中小股东及股东授权代理人(A+B股，网络投票人持股种类，网络持股数量里的中小股东持股占比)
                strHoldingRatio = getHolderOrMandataryHoldingRatio(decHoldingCnt, A_B_SHARES_TYPE.A_B_SHARES);

                // The combined net row uses A_B_SHARES in the same way as the combined live row.
                dataRow = dataTable.NewRow();
                dataRow["统计内容"] = "网络投票的中小股东及股东授权代理人";
                dataRow["参加表决的股东及股东授权代理人（人数）"] = decPersonCnt.ToString("#,##0");
                dataRow["所代表的股份数量总数（股数）"] = decHoldingCnt.ToString("#,##0");
                dataRow["所代表的股份比例（占各自类别股本比例）"] = strHoldingRatio;
                dataTable.Rows.Add(dataRow);

                // 网络投票的中小股东及股东授权代理人(B股，网络投票人持股种类，网络持股数量里的中小股东人数)
                decPersonCnt = getMinHolderOrMandataryPersonCnt(ExcelDataTablesOfSheetNo1.SummaryMinHolderNoContainCooperator, A_B_SHARES_TYPE.B_SHARES, VOTE_HOLDER_KBN.VOTE_NET);

                // 网络投票的中小股东及股东授权代理人(B股，网络投票人持股种类，网络持股数量里的中小股东持股数量)
                decHoldingCnt = getMinHolderOrMandataryHoldingCnt(ExcelDataTablesOfSheetNo1.SummaryMinHolderNoContainCooperator, A_B_SHARES_TYPE.B_SHARES, VOTE_HOLDER_KBN.VOTE_NET);

                // 网络投票的中小股东及股东授权代理人(B股，网络投票人持股种类，网络持股数量里的中小股东持股占比)
                strHoldingRatio = getHolderOrMandataryHoldingRatio(decHoldingCnt, A_B_SHARES_TYPE.B_SHARES);

                // This net B-share subset row pairs with the live subset row above: same helpers
                // with VOTE_NET and B_SHARES, placed right after the combined net row.
                dataRow = dataTable.NewRow();
                dataRow["统计内容"] = "其中：网络B股股东及股东授权代理人";
                dataRow["参加表决的股东及股东授权代理人（人数）"] = decPersonCnt.ToString("#,##0");
                dataRow["所代表的股份数量总数（股数）"] = decHoldingCnt.ToString("#,##0");
                dataRow["所代表的股份比例（占各自类别股本比例）"] = strHoldingRatio;
                dataTable.Rows.Add(dataRow);
            }

            m_Logger.Info("会议结果 取得中小股东投票情况(不包含一致行动人以及董监高) 结束");

            // A new table is returned on each call, so the caller can add it to a fresh DataSet on
            // every export.
            return dataTable;
        }
    }
}
