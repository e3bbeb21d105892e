/*
 * Builds the meeting-result Excel workbook for the current meeting from content stored in
 * _htExcelSheetPageAndContents. makeNetVoteResultsByAOrBData reads every motion through
 * MTGProgressMeetingResultDAO, turns the network vote counts for one share class into formatted
 * counts and percentage ratios, and stores the result as a DataTable under key 10 or 11.
 * exportDataToExcelFile walks keys 1 to 5, or 1 to 11 when Context.a_b_distinguish is "2". It maps
 * each key to a sheet name, title and merge width, and adds a sheet for every key whose content is
 * not null. Key 1 must hold a DataSet, whose tables addExcelSheetNo1 stacks as sections on one
 * summary sheet, and the other keys must hold single DataTables. So the content must be stored
 * before the export runs, which writes the finished workbook to disk.
 */
using log4net;
using CommonServiceLocator;
using Unity;
using Newtonsoft.Json.Linq;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using NPOI.XSSF.UserModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SQLite;
using System.Drawing;
using System.IO;
using System.Windows.Media;
using SolnoLor.Business.Common;
using SolnoLor.Business.DAO.MTGProgress;
using SolnoLor.Business.DataAccess;
using SolnoLor.Business.DTO.MTGProgress;
using SolnoLor.Business.Entity.SingleTable;
using SolnoLor.Business.ViewModels.MTGProgress;
using NPOI.SS.UserModel.Charts;
using System.IO.Compression;

namespace SolnoLor.Business.Services.MTGProgress
{
    /// <summary>
    /// 处理"会议进度-会议结果"的Service类
    /// </summary>
    public partial class MTGProgressMeetingResultService
    {
        /// <summary>
        /// 网络表决结果（A/B股）
        /// </summary>
        /// <param name="iA_BKbn"></param>
        private void makeNetVoteResultsByAOrBData(int iA_BKbn)
        {
            // 共通Log
            m_Logger.Info("会议结果 【网络表决结果A或B股】sheet数据做成 开始");

            // Builds the sheet in two passes. The first pass fills one DTO per motion with raw
            // counts and finished ratio strings. The second copies them into a DataTable and adds
            // thousand separators to the counts. The table becomes the content of the A-share
            // sheet when iA_BKbn is 0 and of the B-share sheet for any other value.
            System.Data.DataTable dt = new System.Data.DataTable();
            // DataTable 用的行
            System.Data.DataRow dr;
            // 全议案网络汇总表数据集
            List<MTGProgressMeetingResultDTO> lstMeetingResult = new List<MTGProgressMeetingResultDTO>();
            // 具体单个议案数据
            MTGProgressMeetingResultDTO eachMotionData;
            // DAO
            MTGProgressMeetingResultDAO meetingResultDAO = new MTGProgressMeetingResultDAO();
            // 议案数据集
            ObservableCollection<motionInfoEntity> motionInfoEntityList = new ObservableCollection<motionInfoEntity>();
            // 所有议案数据（含决议事项和议案）
            motionInfoEntityList = meetingResultDAO.getAllMotionInfoList(Context.currentMeetingID);

            // 遍历每条议案
            foreach (var eachData in motionInfoEntityList)
            {
                // Each branch below assigns every DTO field that the row loop reads, as a value,
                // as "--" or as an empty string.
                eachMotionData = new MTGProgressMeetingResultDTO();
                // 议案编号
                eachMotionData.motion_no = eachData.motion_no;
                // 议案名称
                eachMotionData.motion_name = eachData.motion_name;

                // 该议案不需要表决
                if (eachData.need_vote == 0)
                {
                    // Motions that are not voted on get "--" in every count and ratio. The row
                    // loop tests for "--" and copies it as text instead of parsing it as a number.
                    eachMotionData.effective_vote_cnt = "--";                                           // 有效投票总数
                    eachMotionData.vote_status_yes_cnt = "--";
                    eachMotionData.vote_status_yes_ratio = "--";
                    eachMotionData.vote_status_no_cnt = "--";
                    eachMotionData.vote_status_no_ratio = "--";
                    eachMotionData.vote_status_waive_cnt = "--";
                    eachMotionData.vote_status_waive_ratio = "--";
                    eachMotionData.vote_remark = "该议案不表决";
                }
                // 该议案需要表决    
                else
                {
                    // 获取网络有效表决票数(议案级)
                    eachMotionData.effective_vote_cnt = meetingResultDAO.getNetEffectiveVoteCntByAOrB(
                                                                                                Context.currentMeetingID,
                                                                                                eachData.father_motion_id,
                                                                                                eachData.motion_id,
                                                                                                (int)eachData.motion_type, iA_BKbn, true);
                    // The same count is fetched again with the last argument false. For cumulative
                    // motions (type 2), this second value is the denominator of the approval
                    // ratio. The value with true is the one shown in the "可表决股数" column.
                    eachMotionData.effective_vote_cnt_compute_ratio = meetingResultDAO.getNetEffectiveVoteCntByAOrB(
                                                                                                Context.currentMeetingID,
                                                                                                eachData.father_motion_id,
                                                                                                eachData.motion_id,
                                                                                                (int)eachData.motion_type, iA_BKbn, false);

                    // 如果议案为累计议案
                    if (eachData.motion_type == (int)Constant.MotionType.Cumulative)
                    {
                        // 获取有效表决票数（从议案汇总结果表中读取）（投票结果：1赞成）
                        eachMotionData.vote_status_yes_cnt = meetingResultDAO.getNetVoteResultCntByAOrB(Context.currentMeetingID, eachData.motion_id, 1, (int)eachData.motion_type, iA_BKbn);

                        // 同意 
                        if (eachMotionData.effective_vote_cnt_compute_ratio == "0" || String.IsNullOrEmpty(eachMotionData.effective_vote_cnt_compute_ratio))
                        {
                            // An empty or "0" denominator shows a zero ratio here, while the
                            // approval count fetched above is still displayed.
                            eachMotionData.vote_status_yes_ratio = "0.0000%";
                        }
                        else
                        {
                            // Example: 1,234 approving shares over a denominator of 5,000 gives
                            // 1234 * 100 / 5000 = 24.68, which is rounded to four places and shown
                            // as "24.6800%". Math.Round on decimal rounds midpoints to even. A
                            // count that is not a numeric string makes Convert.ToDecimal throw and
                            // ends the whole sheet build.
                            eachMotionData.vote_status_yes_ratio = Math.Round((Convert.ToDecimal(eachMotionData.vote_status_yes_cnt) * 100 / Convert.ToDecimal(eachMotionData.effective_vote_cnt_compute_ratio)), 4).ToString("#0.0000") + "%";
                        }
                        // 反对
                        eachMotionData.vote_status_no_cnt = ""; ;
                        // Cumulative motions report only approval. Against and abstain stay as empty
                        // strings, and the row-building loop copies them unchanged.
                        eachMotionData.vote_status_no_ratio = "";
                        // 弃权
                        eachMotionData.vote_status_waive_cnt = "";
                        eachMotionData.vote_status_waive_ratio = "";
                        // Cumulative motions carry no remark. Only motions that are not voted on
                        // get a remark text.
                        eachMotionData.vote_remark = "";
                    }
                    // 如果议案为非累计议案
                    else
                    {
                        // 同意 
                        eachMotionData.vote_status_yes_cnt = meetingResultDAO.getNetVoteResultCntByAOrB(Context.currentMeetingID, eachData.motion_id, 1, (int)eachData.motion_type, iA_BKbn);
                        // Other motions divide by the displayed effective count. A "0" or
                        // empty value gives "0.0000%" instead of a division by zero.
                        if (eachMotionData.effective_vote_cnt == "0" || String.IsNullOrEmpty(eachMotionData.effective_vote_cnt))
                        {
                            eachMotionData.vote_status_yes_ratio = "0.0000%";
                        }
                        else
                        {
                            // Same formula as for cumulative motions, but divided by
                            // effective_vote_cnt. For example, 2,000 of 8,000 shares gives 25 and
                            // "25.0000%".
                            eachMotionData.vote_status_yes_ratio = Math.Round((Convert.ToDecimal(eachMotionData.vote_status_yes_cnt) * 100 / Convert.ToDecimal(eachMotionData.effective_vote_cnt)), 4).ToString("#0.0000") + "%";
                        }

                        // 反对 
                        eachMotionData.vote_status_no_cnt = meetingResultDAO.getNetVoteResultCntByAOrB(Context.currentMeetingID, eachData.motion_id, 0, (int)eachData.motion_type, iA_BKbn);
                        // The DAO call above passes result code 0 for against votes, where 1 was
                        // passed for approval and 2 is passed for abstain. The zero or empty guard
                        // uses the same denominator as approval.
                        if (eachMotionData.effective_vote_cnt == "0" || String.IsNullOrEmpty(eachMotionData.effective_vote_cnt))
                        {
                            eachMotionData.vote_status_no_ratio = "0.0000%";
                        }
                        else
                        {
                            // Example: 300 against out of 8,000 gives 3.75, shown as "3.7500%".
                            eachMotionData.vote_status_no_ratio = Math.Round((Convert.ToDecimal(eachMotionData.vote_status_no_cnt) * 100 / Convert.ToDecimal(eachMotionData.effective_vote_cnt)), 4).ToString("#0.0000") + "%";
                        }

                        // 弃权 
                        eachMotionData.vote_status_waive_cnt = meetingResultDAO.getNetVoteResultCntByAOrB(Context.currentMeetingID, eachData.motion_id, 2, (int)eachData.motion_type, iA_BKbn);
                        if (eachMotionData.effective_vote_cnt == "0" || String.IsNullOrEmpty(eachMotionData.effective_vote_cnt))
                        {
                            eachMotionData.vote_status_waive_ratio = "0.0000%";
                        }
                        else
                        {
                            // Example: 1 abstaining share out of 3 gives 33.3333…, which rounds to
                            // "33.3333%".
                            eachMotionData.vote_status_waive_ratio = Math.Round((Convert.ToDecimal(eachMotionData.vote_status_waive_cnt) * 100 / Convert.ToDecimal(eachMotionData.effective_vote_cnt)), 4).ToString("#0.0000") + "%";
                        }
                        // 备注
                        eachMotionData.vote_remark = "";
                    }

                }
                // Rows keep the order in which getAllMotionInfoList returns the motions, and the
                // sheet shows them in that order.
                lstMeetingResult.Add(eachMotionData);
            }

            // Columns added by name alone are string columns, so every cell holds text. The names
            // are also the keys used to fill each row below, so renaming a column means changing
            // both places. There are ten columns, ordinals 0 to 9, which matches the merge range
            // of 9 that the export gives the network vote sheets.
            dt.Columns.Add("议案编号");
            dt.Columns.Add("议案名称");
            dt.Columns.Add("可表决股数");
            dt.Columns.Add("同意");
            dt.Columns.Add("同意比例");
            dt.Columns.Add("反对");
            dt.Columns.Add("反对比例");
            dt.Columns.Add("弃权");
            dt.Columns.Add("弃权比例");
            dt.Columns.Add("备注");

            // Second pass: copies the DTO fields into rows and reformats only the values that are
            // real numbers.
            foreach (var modelInfo in lstMeetingResult)
            {
                // 给DataTable的行赋值
                dr = dt.NewRow();
                dr["议案编号"] = modelInfo.motion_no;
                dr["议案名称"] = modelInfo.motion_name;

                // "--" placeholders and empty strings pass through unchanged, because
                // Convert.ToDecimal would throw on them. Any other value is treated as a numeric
                // string.
                if (modelInfo.effective_vote_cnt == "--" || String.IsNullOrEmpty(modelInfo.effective_vote_cnt))
                {
                    dr["可表决股数"] = modelInfo.effective_vote_cnt;
                }
                else
                {
                    // Example: "1234567" becomes "1,234,567". The "#,##0" pattern shows no
                    // decimals, so any fractional part is rounded away in the display.
                    dr["可表决股数"] = Convert.ToDecimal(modelInfo.effective_vote_cnt).ToString("#,##0");
                }

                //判断模型中的值是否是-即表示该议案对于A/B股是否填写了是否需要表决标记
                if (modelInfo.vote_status_yes_cnt == "--" || String.IsNullOrEmpty(modelInfo.vote_status_yes_cnt))
                {
                    // Cumulative motions reach this branch with an empty string and unvoted
                    // motions with "--". Both are kept as text.
                    dr["同意"] = modelInfo.vote_status_yes_cnt;
                }
                else
                {
                    dr["同意"] = Convert.ToDecimal(modelInfo.vote_status_yes_cnt).ToString("#,##0");
                }

                // Ratios were fully formatted in the first pass, so they are copied without
                // change.
                dr["同意比例"] = modelInfo.vote_status_yes_ratio;

                //判断模型中的值是否是-即表示该议案对于A/B股是否填写了是否需要表决标记
                if (modelInfo.vote_status_no_cnt == "--" || String.IsNullOrEmpty(modelInfo.vote_status_no_cnt))
                {
                    dr["反对"] = modelInfo.vote_status_no_cnt;
                }
                else
                {
                    // Only non-cumulative voted motions reach this branch, because cumulative ones
                    // left the against count empty.
                    dr["反对"] = Convert.ToDecimal(modelInfo.vote_status_no_cnt).ToString("#,##0");
                }
                dr["反对比例"] = modelInfo.vote_status_no_ratio;

                //判断模型中的值是否是-即表示该议案对于A/B股是否填写了是否需要表决标记
                if (modelInfo.vote_status_waive_cnt == "--" || String.IsNullOrEmpty(modelInfo.vote_status_waive_cnt))
                {
                    dr["弃权"] = modelInfo.vote_status_waive_cnt;
                }
                else
                {
                    // Same thousand-separator formatting as the approval and against counts.
                    dr["弃权"] = Convert.ToDecimal(modelInfo.vote_status_waive_cnt).ToString("#,##0");
                }
                dr["弃权比例"] = modelInfo.vote_status_waive_ratio;

                // The remark is either empty or the not-voted text set in the first pass.
                dr["备注"] = modelInfo.vote_remark;

                // 增加行数据
                dt.Rows.Add(dr);
            }
            // Key 10 feeds the "A股网络表决结果" sheet and key 11 the "B股网络表决结果" sheet in
            // exportDataToExcelFile.
            if (iA_BKbn == 0)
            {
                _htExcelSheetPageAndContents.Add(10, dt);
            }
            else
            {
                _htExcelSheetPageAndContents.Add(11, dt);
            }
            m_Logger.Info("会议结果 【网络表决结果A或B股】sheet数据做成 结束");
        }

        /// <summary>
        /// 将数据导出到Excel文件
        /// </summary>
        /// <param name="sPath">保存的文件路径</param>
        private void exportDataToExcelFile(String sPath)
        {
            // Sheets are added in key order from 1 upward, so the workbook tabs follow that order.
            // The file is written only after every sheet has been built in memory.
            m_Logger.Info("会议结果 导出数据到Excel文件 开始");

            System.Data.DataTable dt;
            System.Data.DataSet ds;

            // 创建新Excel工作簿
            XSSFWorkbook workbook = new XSSFWorkbook();

            String sSheetName = "";
            String sSheetTitle = "";
            int iMergeRange = 0;
            int iSheetType = 0;
            // Upper bound of the key loop, 5 or 11.
            int iSheetNum = 0;

            // Only when Context.a_b_distinguish is the string "2" are the six share-class sheets
            // (keys 6 to 11) added after the five common ones. Otherwise keys 6 to 11 are never
            // read, even if content is stored under them.
            if (Context.a_b_distinguish == 2.ToString())
            {
                iSheetNum = 11;
            }
            else
            {
                iSheetNum = 5;
            }

            for (int i = 1; i <= iSheetNum; i++)
            {
                // Each key fixes the sheet name, the title, the last column index that the title
                // merges to, and the sheet type passed on for DataTable sheets. These variables
                // carry over between iterations; case 1 leaves iSheetType at 0, and
                // addExcelSheetNo1 does not take it.
                switch (i)
                {
                    case 1:
                        sSheetName = "出席及表决情况汇总";
                        sSheetTitle = "出席及表决情况汇总";
                        // A merge to column 3 gives the summary sheet a four-column title, which
                        // matches the four styled title cells that addExcelSheetNo1 creates.
                        iMergeRange = 3;
                        break;
                    case 2:
                        sSheetName = "表决结果汇总";
                        sSheetTitle = "表决结果汇总（合并现场表决与网络表决）";
                        // A merge range of 11 spans columns 0 to 11, twelve columns in all.
                        iMergeRange = 11;
                        iSheetType = 1;
                        break;
                    case 3:
                        sSheetName = "中小股东表决结果";
                        sSheetTitle = "中小股东表决结果（合并现场表决与网络表决）";
                        iMergeRange = 10;
                        iSheetType = 3;
                        break;
                    case 4:
                        sSheetName = "现场表决结果";
                        sSheetTitle = "现场表决结果";
                        iMergeRange = 10;
                        iSheetType = 4;
                        break;
                    case 5:
                        sSheetName = "网络表决结果";
                        sSheetTitle = "网络表决结果";
                        // A merge range of 9 spans columns 0 to 9, the ten columns that
                        // makeNetVoteResultsByAOrBData builds. Keys 10 and 11 use the same range.
                        iMergeRange = 9;
                        iSheetType = 5;
                        break;
                    case 6:
                        sSheetName = "A股表决结果汇总";
                        sSheetTitle = "A股表决结果汇总（合并现场表决与网络表决）";
                        iMergeRange = 10;
                        iSheetType = 2;
                        break;
                    case 7:
                        sSheetName = "B股表决结果汇总";
                        sSheetTitle = "B股表决结果汇总（合并现场表决与网络表决）";
                        iMergeRange = 10;
                        iSheetType = 2;
                        break;
                    case 8:
                        sSheetName = "A股现场表决结果";
                        sSheetTitle = "A股现场表决结果";
                        iMergeRange = 10;
                        iSheetType = 4;
                        break;
                    case 9:
                        sSheetName = "B股现场表决结果";
                        sSheetTitle = "B股现场表决结果";
                        iMergeRange = 10;
                        iSheetType = 4;
                        break;
                    case 10:
                        sSheetName = "A股网络表决结果";
                        sSheetTitle = "A股网络表决结果";
                        iMergeRange = 9;
                        iSheetType = 5;
                        break;
                    case 11:
                        sSheetName = "B股网络表决结果";
                        sSheetTitle = "B股网络表决结果";
                        iMergeRange = 9;
                        iSheetType = 5;
                        break;
                }
                // Key 1 is cast to DataSet and every other key to DataTable. An entry of the other
                // type makes the cast throw InvalidCastException, while a null entry just skips
                // that sheet.
                if (i == 1)
                {
                    ds = (System.Data.DataSet)_htExcelSheetPageAndContents[i];
                    if (ds != null)
                    {
                        addExcelSheetNo1(ref workbook, ds, sSheetName, sSheetTitle, iMergeRange);
                    }
                }
                else
                {
                    dt = (System.Data.DataTable)_htExcelSheetPageAndContents[i];
                    if (dt != null)
                    {
                        addExcelSheet(ref workbook, dt, sSheetName, sSheetTitle, iMergeRange, iSheetType);
                    }
                }
            }

            // FileMode.Create replaces any existing file at sPath. The using block closes the
            // stream after NPOI writes the workbook into it.
            using (FileStream fileStream = new System.IO.FileStream(sPath, FileMode.Create, FileAccess.Write))
            {
                workbook.Write(fileStream);
            }

            m_Logger.Info("会议结果 导出数据到Excel文件 结束");
        }

        /// <summary>
        /// 创建第一页EXcel格式sheet页
        /// </summary>
        /// <param name="workbook">excel工作簿实例</param>
        /// <param name="dsSource">excel数据</param>
        /// <param name="sSheetName">所添加的sheet页sheet名</param>
        /// <param name="sSheetTitle">所添加的sheet页sheet内表格的标题</param>
        /// <param name="iMergeRange">所添加的sheet页表格的合计单元格范围</param>
        /// 添加sheet页面
        public void addExcelSheetNo1(ref XSSFWorkbook workbook, System.Data.DataSet dsSource, String sSheetName, String sSheetTitle, int iMergeRange)
        {
            // Lays out the summary sheet from a DataSet. It writes a merged title row, then for
            // each table a merged heading row, a column-header row and the data rows, with an
            // empty merged row between tables, and ends with a signature row. Fonts and styles are
            // created once per call and shared by all cells, so their number does not grow with
            // the row count.
            m_Logger.Info("会议结果 添加sheet第一页，并添加样式 开始");

            // NPOI requires sheet names to be unique within the workbook.
            XSSFSheet sheet = (XSSFSheet)workbook.CreateSheet(sSheetName);//建立新Excel工作表

            // 创建行使用字体
            XSSFFont defaultFont = (XSSFFont)workbook.CreateFont();
            // Every font uses the same face at 11 points except the 16-point title font. headFont
            // and wordKeepFont have the same settings but are separate objects, so either can
            // change without affecting the other.
            defaultFont.FontHeightInPoints = 11;
            defaultFont.FontName = "微软雅黑";

            // 创建列标题使用字体
            XSSFFont headFont = (XSSFFont)workbook.CreateFont();
            headFont.FontHeightInPoints = 11;
            headFont.Boldweight = (short)FontBoldWeight.Bold;
            headFont.FontName = "微软雅黑";

            // 创建签字栏使用字体
            XSSFFont wordKeepFont = (XSSFFont)workbook.CreateFont();
            wordKeepFont.FontHeightInPoints = 11;
            wordKeepFont.Boldweight = (short)FontBoldWeight.Bold;
            wordKeepFont.FontName = "微软雅黑";

            // 创建标题使用字体
            XSSFFont titleFont = (XSSFFont)workbook.CreateFont();
            titleFont.FontHeightInPoints = 16;
            titleFont.Boldweight = (short)FontBoldWeight.Bold;
            titleFont.FontName = "微软雅黑";

            XSSFCellStyle titleStyle = (XSSFCellStyle)workbook.CreateCellStyle();
            titleStyle.Alignment = HorizontalAlignment.Center;
            titleStyle.VerticalAlignment = VerticalAlignment.Center;
            titleStyle.SetFont(titleFont);
            titleStyle.BorderTop = BorderStyle.Thin;
            titleStyle.BorderBottom = BorderStyle.Thin;
            titleStyle.BorderLeft = BorderStyle.Thin;
            titleStyle.BorderRight = BorderStyle.Thin;

            XSSFCellStyle headStyle = (XSSFCellStyle)workbook.CreateCellStyle();
            headStyle.Alignment = HorizontalAlignment.Center;
            headStyle.VerticalAlignment = VerticalAlignment.Center;
            headStyle.SetFont(headFont);
            headStyle.BorderTop = BorderStyle.Thin;
            headStyle.BorderBottom = BorderStyle.Thin;
            headStyle.BorderLeft = BorderStyle.Thin;
            headStyle.BorderRight = BorderStyle.Thin;
            // A light grey fill (RGB 237, 237, 237) marks the column-header row. It shows only
            // because FillPattern is set to SolidForeground below.
            headStyle.SetFillForegroundColor(new XSSFColor(System.Drawing.Color.FromArgb(255, 237, 237, 237)));
            headStyle.FillPattern = FillPattern.SolidForeground;

            XSSFCellStyle defaultStyle = (XSSFCellStyle)workbook.CreateCellStyle();
            defaultStyle.Alignment = HorizontalAlignment.Left;
            defaultStyle.VerticalAlignment = VerticalAlignment.Center;
            defaultStyle.SetFont(defaultFont);
            defaultStyle.BorderTop = BorderStyle.Thin;
            defaultStyle.BorderBottom = BorderStyle.Thin;
            defaultStyle.BorderLeft = BorderStyle.Thin;
            defaultStyle.BorderRight = BorderStyle.Thin;

            // Bold, bordered, left-aligned style, used for section headings and for the bold total
            // labels in the first data column.
            XSSFCellStyle defaultStyle2 = (XSSFCellStyle)workbook.CreateCellStyle();
            defaultStyle2.Alignment = HorizontalAlignment.Left;
            defaultStyle2.VerticalAlignment = VerticalAlignment.Center;
            defaultStyle2.SetFont(headFont);
            defaultStyle2.BorderTop = BorderStyle.Thin;
            defaultStyle2.BorderBottom = BorderStyle.Thin;
            defaultStyle2.BorderLeft = BorderStyle.Thin;
            defaultStyle2.BorderRight = BorderStyle.Thin;

            // Right alignment, used for every data column after the first.
            XSSFCellStyle defaultStyle3 = (XSSFCellStyle)workbook.CreateCellStyle();
            defaultStyle3.Alignment = HorizontalAlignment.Right;
            defaultStyle3.VerticalAlignment = VerticalAlignment.Center;
            defaultStyle3.SetFont(defaultFont);
            defaultStyle3.BorderTop = BorderStyle.Thin;
            defaultStyle3.BorderBottom = BorderStyle.Thin;
            defaultStyle3.BorderLeft = BorderStyle.Thin;
            defaultStyle3.BorderRight = BorderStyle.Thin;

            // The signature row style has no borders, unlike the table styles.
            XSSFCellStyle typeAlign = (XSSFCellStyle)workbook.CreateCellStyle();
            typeAlign.Alignment = HorizontalAlignment.Left;
            typeAlign.VerticalAlignment = VerticalAlignment.Center;
            typeAlign.SetFont(wordKeepFont);

            XSSFRow row0 = (XSSFRow)sheet.CreateRow(0);
            // Row height is in twentieths of a point, so 16 * 40 = 640 gives a 32-point row. Every
            // row on this sheet uses this height.
            row0.Height = 16 * 40;
            row0.CreateCell(0).SetCellValue(sSheetTitle);
            row0.GetCell(0).CellStyle = titleStyle;
            // Cells 0 to 3 get the bordered title style so the border covers the merged title when
            // iMergeRange is 3.
            row0.CreateCell(1).CellStyle = titleStyle;
            row0.CreateCell(2).CellStyle = titleStyle;
            row0.CreateCell(3).CellStyle = titleStyle;
            sheet.AddMergedRegion(new CellRangeAddress(0, 0, 0, iMergeRange));

            // iRow is the next free sheet row and only moves forward. i numbers the DataSet tables
            // from 1 and selects the section heading text.
            int iRow = 1;
            int i = 1;
            // 创建表头
            foreach (System.Data.DataTable dt in dsSource.Tables)
            {
                // Every table after the first is preceded by one empty merged row as a separator.
                if (i != 1)
                {
                    XSSFRow titleRow = (XSSFRow)sheet.CreateRow(iRow);
                    titleRow.Height = 16 * 40;
                    titleRow.CreateCell(0).CellStyle = defaultStyle2;
                    titleRow.CreateCell(1).CellStyle = defaultStyle2;
                    titleRow.CreateCell(2).CellStyle = defaultStyle2;
                    titleRow.CreateCell(3).CellStyle = defaultStyle2;
                    sheet.AddMergedRegion(new CellRangeAddress(iRow, iRow, 0, iMergeRange));
                    iRow++;
                }

                XSSFRow titleRow1 = (XSSFRow)sheet.CreateRow(iRow);
                titleRow1.Height = 16 * 40;



                // The section text depends only on the table's position in the DataSet, not on its
                // name.
                if (i == 1)
                {
                    titleRow1.CreateCell(0).SetCellValue("1、现场和网络出席情况");
                }
                else if (i == 2)
                {
                    titleRow1.CreateCell(0).SetCellValue("2、现场会议出席情况");
                }
                else if (i == 3)
                {
                    titleRow1.CreateCell(0).SetCellValue("3、网络投票情况");
                }
                else if (i == 4)
                {
                    titleRow1.CreateCell(0).SetCellValue("4、中小股东投票情况");
                }
                else if (i == 5)
                {
                    titleRow1.CreateCell(0).SetCellValue("5、单独或者合计持有公司5%以上股份的股东以外的其他股东出席会议的情况");
                }
                titleRow1.GetCell(0).CellStyle = defaultStyle2;
                titleRow1.CreateCell(1).CellStyle = defaultStyle2;
                titleRow1.CreateCell(2).CellStyle = defaultStyle2;
                titleRow1.CreateCell(3).CellStyle = defaultStyle2;

                // The heading is merged across the same column span as the sheet title.
                sheet.AddMergedRegion(new CellRangeAddress(iRow, iRow, 0, iMergeRange));
                iRow++;


                XSSFRow headerRow = (XSSFRow)sheet.CreateRow(iRow);//建立新行
                headerRow.Height = 16 * 40;
                foreach (System.Data.DataColumn column in dt.Columns)//列写入
                {
                    // Column names become the header text. Each column gets a width of 50 * 210 =
                    // 10,500 units of 1/256 of a character, about 41 characters.
                    headerRow.CreateCell(column.Ordinal).SetCellValue(column.ColumnName);
                    headerRow.GetCell(column.Ordinal).CellStyle = headStyle;

                    //设置列宽
                    sheet.SetColumnWidth(column.Ordinal, (int)(50 * 210));

                }
                iRow++;

                //写入DataTable的数据
                for (int j = 0; j < dt.Rows.Count; j++)
                {
                    XSSFRow dataRow = (XSSFRow)sheet.CreateRow(iRow);
                    foreach (System.Data.DataColumn column in dt.Columns)
                    {
                        var cell = (XSSFCell)dataRow.CreateCell(column.Ordinal);
                        if (column.Ordinal == 0)
                        {
                            // The first column reads the row's "统计内容" value, so every table in the
                            // DataSet must have a column of that name. Rows whose label is one of
                            // these six totals are shown bold, and other labels use the normal
                            // font.
                            if (dt.Rows[j]["统计内容"].ToString() == "现场和网络参加投票表决的总体情况" || dt.Rows[j]["统计内容"].ToString() == "参加现场会议的总体情况" || dt.Rows[j]["统计内容"].ToString() == "网络投票的总体情况"
                                || dt.Rows[j]["统计内容"].ToString() == "现场及参加网络投票中小股东的总体情况" || dt.Rows[j]["统计内容"].ToString() == "现场投票的中小股东及股东授权代理人" || dt.Rows[j]["统计内容"].ToString() == "网络投票的中小股东及股东授权代理人")
                            {
                                cell.CellStyle = defaultStyle2;
                            }
                            else
                            {
                                cell.CellStyle = defaultStyle;
                            }

                        }
                        else
                        {
                            cell.CellStyle = defaultStyle3;
                        }

                        // Values are turned into text first and then parsed back according to the
                        // column type. A DBNull in a numeric column therefore becomes "" and is
                        // written as 0.
                        string drValue = dt.Rows[j][column].ToString();
                        dataRow.Height = 16 * 40;
                        // DataType.ToString() gives the full type name, such as "System.String".
                        // Types not listed, such as DateTime, are written as empty text.
                        switch (column.DataType.ToString())
                        {
                            case "System.String"://字符串类型 
                                cell.SetCellValue(drValue);
                                break;
                            case "System.Boolean"://布尔型 
                                bool boolV = false;
                                // bool.TryParse accepts "True" and "False" in any letter case. Any
                                // other text writes false.
                                bool.TryParse(drValue, out boolV);
                                cell.SetCellValue(boolV);
                                break;
                            case "System.Int16"://整型 
                            case "System.Int32":
                            case "System.Int64":
                            case "System.Byte":
                                // Integer values are parsed as long, so Int64 values keep their
                                // full range. A value that fails TryParse is written as 0.
                                long intV = 0;
                                long.TryParse(drValue, out intV);
                                cell.SetCellValue(intV);
                                break;
                            case "System.Decimal"://浮点型 
                            case "System.Double":
                                double doubV = 0;
                                // Decimal values pass through double, so digits beyond double
                                // precision can be lost. A failed parse writes 0.
                                double.TryParse(drValue, out doubV);
                                cell.SetCellValue(doubV);
                                break;
                            case "System.DBNull"://空值处理 
                                cell.SetCellValue("");
                                break;
                            default:
                                cell.SetCellValue("");
                                break;
                        }
                    }
                    iRow++;
                }
                i++;
            }

            // Leaves one empty row after the last data row, then writes the three signature labels
            // in columns 0 to 2.
            int i1 = iRow = iRow + 1;

            // 写入签字栏
            XSSFRow footerRow = (XSSFRow)sheet.CreateRow(i1);
            footerRow.Height = 16 * 40;
            footerRow.CreateCell(0).SetCellValue("监票人签字：");
            footerRow.GetCell(0).CellStyle = typeAlign;
            footerRow.CreateCell(1).SetCellValue("计票人签字：");
            footerRow.GetCell(1).CellStyle = typeAlign;
            footerRow.CreateCell(2).SetCellValue("律师签字：");
            footerRow.GetCell(2).CellStyle = typeAlign;
            m_Logger.Info("会议结果 添加sheet第一页，并添加样式 结束");
        }
    }

}
