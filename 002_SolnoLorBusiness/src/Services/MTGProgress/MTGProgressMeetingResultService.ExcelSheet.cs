/*
 * Turns meeting vote results into formatted Excel sheets using NPOI. addExcelSheet writes any
 * DataTable into a new sheet of a shared workbook: a merged title in row 0, column names in row 1,
 * data from row 2, then one blank row and a row of signature labels. Column widths come from the
 * longest GBK byte length per column, and cell styles depend on column position, the sheet type
 * and, for type 1, the row's "表决结果" value. makeLiveVoteResultsByAOrBData asks the DAO for each
 * motion's on-site counts for one share class, formats counts and percentages as strings, and
 * stores the finished string table in _htExcelSheetPageAndContents under key 8 or 9.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using log4net;
using NPOI.XSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using System.Text;
using System.Data;
using System.Windows.Controls;
using SolnoLor.Business.DAO.MTGProgress;
using SolnoLor.Business.DTO.MTGProgress;
using SolnoLor.Business.Entity.SingleTable;
using SolnoLor.Business.Common;

namespace SolnoLor.Business.Services.MTGProgress
{
    public partial class MTGProgressMeetingResultService
    {
        /// <summary>
        /// 设置收集在该页中的所有数据
        /// </summary>
        /// <param name="workbook"></param>
        /// <param name="dtSource"></param>
        /// <param name="sSheetName"></param>
        /// <param name="sSheetTitle"></param>
        public void addExcelSheet(ref XSSFWorkbook workbook, DataTable dtSource, string sSheetName, string sSheetTitle, int iMergeRange,int iSheetType)
        {
            m_Logger.Info("会议结果 添加sheet页，并添加样式 开始");
            XSSFSheet sheet = (XSSFSheet)workbook.CreateSheet(sSheetName);
            //  字体样式
            XSSFFont font1 = (XSSFFont)workbook.CreateFont();
            // font1 is the regular 11 pt body font, font2 and font4 are the same bold 11 pt font
            // as separate objects (header cells and signature labels), and font3 is the bold 16 pt
            // title font.
            font1.FontHeightInPoints = 11;
            font1.FontName = "微软雅黑";

            XSSFFont font2 = (XSSFFont)workbook.CreateFont();
            font2.FontHeightInPoints = 11;
            font2.Boldweight = (short)NPOI.SS.UserModel.FontBoldWeight.Bold;
            font2.FontName = "微软雅黑";

            XSSFFont font3 = (XSSFFont)workbook.CreateFont();
            font3.FontHeightInPoints = 16;
            font3.Boldweight = (short)NPOI.SS.UserModel.FontBoldWeight.Bold;
            font3.FontName = "微软雅黑";

            XSSFFont font4 = (XSSFFont)workbook.CreateFont();
            font4.FontHeightInPoints = 11;
            font4.Boldweight = (short)NPOI.SS.UserModel.FontBoldWeight.Bold;
            font4.FontName = "微软雅黑";

            //  单元格样式
            XSSFCellStyle cellStyle1 = (XSSFCellStyle)workbook.CreateCellStyle();
            // Header style for row 1: bold, centered, thin borders and a solid light grey fill.
            cellStyle1.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center;
            cellStyle1.VerticalAlignment = VerticalAlignment.Center;
            cellStyle1.SetFont(font2);
            cellStyle1.BorderTop = NPOI.SS.UserModel.BorderStyle.Thin;
            cellStyle1.BorderBottom = NPOI.SS.UserModel.BorderStyle.Thin;
            cellStyle1.BorderLeft = NPOI.SS.UserModel.BorderStyle.Thin;
            cellStyle1.BorderRight = NPOI.SS.UserModel.BorderStyle.Thin;
            cellStyle1.SetFillForegroundColor(new XSSFColor(System.Drawing.Color.FromArgb(255, 237, 237, 237)));
            cellStyle1.FillPattern = NPOI.SS.UserModel.FillPattern.SolidForeground;

            // Green-filled centered body style, used for column 0 and, unless the sheet type is 5,
            // for column 2.
            XSSFCellStyle cellStyle1_1 = (XSSFCellStyle)workbook.CreateCellStyle();
            cellStyle1_1.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center;
            cellStyle1_1.VerticalAlignment = VerticalAlignment.Center;
            cellStyle1_1.SetFont(font1);
            cellStyle1_1.BorderTop = NPOI.SS.UserModel.BorderStyle.Thin;
            cellStyle1_1.BorderBottom = NPOI.SS.UserModel.BorderStyle.Thin;
            cellStyle1_1.BorderLeft = NPOI.SS.UserModel.BorderStyle.Thin;
            cellStyle1_1.BorderRight = NPOI.SS.UserModel.BorderStyle.Thin;
            cellStyle1_1.SetFillForegroundColor(new XSSFColor(System.Drawing.Color.FromArgb(255, 226, 239, 218)));
            cellStyle1_1.FillPattern = NPOI.SS.UserModel.FillPattern.SolidForeground;

            // Same green fill but left-aligned with wrapping, used for column 1 so long motion
            // names break inside the cell.
            XSSFCellStyle cellStyle1_2 = (XSSFCellStyle)workbook.CreateCellStyle();
            cellStyle1_2.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Left;
            cellStyle1_2.VerticalAlignment = VerticalAlignment.Center;
            cellStyle1_2.SetFont(font1);
            cellStyle1_2.BorderTop = NPOI.SS.UserModel.BorderStyle.Thin;
            cellStyle1_2.BorderBottom = NPOI.SS.UserModel.BorderStyle.Thin;
            cellStyle1_2.BorderLeft = NPOI.SS.UserModel.BorderStyle.Thin;
            cellStyle1_2.BorderRight = NPOI.SS.UserModel.BorderStyle.Thin;
            cellStyle1_2.SetFillForegroundColor(new XSSFColor(System.Drawing.Color.FromArgb(255, 226, 239, 218)));
            cellStyle1_2.FillPattern = NPOI.SS.UserModel.FillPattern.SolidForeground;
            cellStyle1_2.WrapText = true;

            // Bordered centered body style without a fill, the default for columns from 3 on.
            XSSFCellStyle cellStyle1_3 = (XSSFCellStyle)workbook.CreateCellStyle();
            cellStyle1_3.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center;
            cellStyle1_3.VerticalAlignment = VerticalAlignment.Center;
            cellStyle1_3.SetFont(font1);
            cellStyle1_3.BorderTop = NPOI.SS.UserModel.BorderStyle.Thin;
            cellStyle1_3.BorderBottom = NPOI.SS.UserModel.BorderStyle.Thin;
            cellStyle1_3.BorderLeft = NPOI.SS.UserModel.BorderStyle.Thin;
            cellStyle1_3.BorderRight = NPOI.SS.UserModel.BorderStyle.Thin;

            // Orange-filled variant of the plain body style; only type 1 sheets use it, for rows
            // whose "表决结果" is "不通过".
            XSSFCellStyle cellStyle1_4 = (XSSFCellStyle)workbook.CreateCellStyle();
            cellStyle1_4.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center;
            cellStyle1_4.VerticalAlignment = VerticalAlignment.Center;
            cellStyle1_4.SetFont(font1);
            cellStyle1_4.BorderTop = NPOI.SS.UserModel.BorderStyle.Thin;
            cellStyle1_4.BorderBottom = NPOI.SS.UserModel.BorderStyle.Thin;
            cellStyle1_4.BorderLeft = NPOI.SS.UserModel.BorderStyle.Thin;
            cellStyle1_4.BorderRight = NPOI.SS.UserModel.BorderStyle.Thin;
            cellStyle1_4.SetFillForegroundColor(new XSSFColor(System.Drawing.Color.FromArgb(255, 249, 203, 173)));
            cellStyle1_4.FillPattern = NPOI.SS.UserModel.FillPattern.SolidForeground;


            // cellStyle2 centers the 16 pt title, cellStyle3 centers the bold signature labels,
            // and cellStyle4 carries only the yyyy-mm-dd number format with no borders or fill.
            XSSFCellStyle cellStyle2 = (XSSFCellStyle)workbook.CreateCellStyle();
            cellStyle2.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center;
            cellStyle2.VerticalAlignment = VerticalAlignment.Center;
            cellStyle2.SetFont(font3);
            XSSFCellStyle cellStyle3 = (XSSFCellStyle)workbook.CreateCellStyle();
            cellStyle3.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center;
            cellStyle3.VerticalAlignment = VerticalAlignment.Center;
            cellStyle3.SetFont(font4);
            XSSFCellStyle cellStyle4 = (XSSFCellStyle)workbook.CreateCellStyle();
            XSSFDataFormat fmt = (XSSFDataFormat)workbook.CreateDataFormat();
            cellStyle4.DataFormat = fmt.GetFormat("yyyy-mm-dd");
            //所有列宽度设置
            int[] columnWithBytes = new int[dtSource.Columns.Count];
            foreach (DataColumn col in dtSource.Columns)
            {
                // Widths are measured in code page 936 (GBK) bytes, so a Chinese character counts
                // as 2 and an ASCII character as 1; the header name sets the starting width for
                // each column.
                columnWithBytes[col.Ordinal] = Encoding.GetEncoding(936).GetBytes(col.ColumnName.ToString()).Length;
            }
            // Every cell's string form can widen its column; DBNull becomes an empty string and so
            // never widens anything.
            for (int rowIndex = 0; rowIndex < dtSource.Rows.Count; rowIndex++)
            {
                for (int colIndex = 0; colIndex < dtSource.Columns.Count; colIndex++)
                {
                    int iCellValueLength = Encoding.GetEncoding(936).GetBytes(dtSource.Rows[rowIndex][colIndex].ToString()).Length;
                    if (iCellValueLength > columnWithBytes[colIndex])
                    {
                        columnWithBytes[colIndex] = iCellValueLength;
                    }
                }
            }
            //设置标题
            sheet.AddMergedRegion(new CellRangeAddress(0, 0, 0, iMergeRange));
            XSSFRow titleRow = (XSSFRow)sheet.CreateRow(0);
            // Heights are in twentieths of a point, so 640 makes the row 32 pt tall.
            titleRow.Height = 640;
            titleRow.CreateCell(0).SetCellValue(sSheetTitle);
            titleRow.GetCell(0).CellStyle = cellStyle2;
            m_Logger.Info("会议结果 导出Excel数据设置");
            // Row 0 is the title, so table content starts at row 1; the header is written on the
            // first pass only, which means an empty table gets no header row and keeps default
            // column widths.
            int iRowLoop = 1;
            foreach (DataRow dataRow in dtSource.Rows)
            {
                if (iRowLoop == 1)
                {
                    XSSFRow headerRow = (XSSFRow)sheet.CreateRow(iRowLoop);
                    headerRow.Height = 640;
                    foreach (DataColumn column in dtSource.Columns)
                    {
                        headerRow.CreateCell(column.Ordinal).SetCellValue(column.ColumnName);
                        headerRow.GetCell(column.Ordinal).CellStyle = cellStyle1;
                        // Widths are in 1/256 of a character, with 5 characters of padding and a
                        // cap of 76 characters; for example "同意比例" is 8 bytes, so its width is (8
                        // + 5) * 256 = 3328, while a 100-byte column is capped at 256 * 76 =
                        // 19456.
                        if ((columnWithBytes[column.Ordinal] + 5) * 256 >= 256 * 76)
                        {
                            sheet.SetColumnWidth(column.Ordinal, 256 * 76);
                        }
                        else
                        {
                            sheet.SetColumnWidth(column.Ordinal, (columnWithBytes[column.Ordinal] + 5) * 256);
                        }
                    }
                    // After the header the first data row goes to row 2, and each later DataRow
                    // takes the next row.
                    iRowLoop = 2;
                }
                XSSFRow dataRow1 = (XSSFRow)sheet.CreateRow(iRowLoop);
                foreach (DataColumn column in dtSource.Columns)
                {
                    XSSFCell newCell1 = (XSSFCell)dataRow1.CreateCell(column.Ordinal);
                    // Styles are picked by column position, not name, so the table's column order
                    // decides which columns get the green fill and which wrap.
                    if (column.Ordinal == 0)
                    {
                        newCell1.CellStyle = cellStyle1_1;
                    }
                    else if (column.Ordinal == 1)
                    {
                        newCell1.CellStyle = cellStyle1_2;
                    }
                    else if(column.Ordinal == 2)
                    {
                        // Sheet type 5 shows column 2 unfilled; every other type gives it the
                        // green fill like column 0.
                        if (iSheetType == 5)
                        {
                            newCell1.CellStyle = cellStyle1_3;
                        }
                        else
                        {
                            newCell1.CellStyle = cellStyle1_1;
                        }
                       
                    }
                    else
                    {
                        if (iSheetType == 1)
                        {
                            // For type 1 sheets the table must have a column named "表决结果", because
                            // the DataRow indexer throws on an unknown column name; any other
                            // value keeps the plain style.
                            if (dataRow["表决结果"].ToString() == "不通过")
                            {
                                newCell1.CellStyle = cellStyle1_4;
                            }
                            else
                            {
                                newCell1.CellStyle = cellStyle1_3;
                            }
                        }
                        else
                        {
                            newCell1.CellStyle = cellStyle1_3;
                        }
                        
                    }

                    // The value goes through its string form first, and each typed branch below
                    // parses it back.
                    string drValue = dataRow[column].ToString();

                    // Only rows whose "议案名称" text has at most 80 characters get a fixed 32 pt
                    // height; for longer names the height is left unset.
                    if(column.ToString() == "议案名称" && drValue.Length <= 80)
                    {
                        dataRow1.Height = 640;
                    }

                    // Tables built with DataColumnCollection.Add(string) have string columns, so
                    // makeLiveVoteResultsByAOrBData's tables always take the first branch.
                    switch (column.DataType.ToString())
                    {
                        case "System.String"://字符串类型
                            newCell1.SetCellValue(drValue);
                            break;
                        case "System.DateTime"://日期类型
                            DateTime dateV;
                            // A value that fails to parse leaves DateTime.MinValue, which is still
                            // written.
                            DateTime.TryParse(drValue, out dateV);
                            newCell1.SetCellValue(dateV);

                            // This replaces the position-based style, so date cells lose their
                            // borders and fill and keep only the date format.
                            newCell1.CellStyle = cellStyle4;//格式化显示
                            break;
                        case "System.Boolean"://布尔型
                            bool boolV = false;
                            // Anything other than "True" or "False", ignoring case, is written as
                            // false.
                            bool.TryParse(drValue, out boolV);
                            newCell1.SetCellValue(boolV);
                            break;
                        case "System.Int16"://整型
                        case "System.Int32":
                        case "System.Int64":
                        case "System.Byte":
                            long intV = 0;
                            // Integer values are parsed as long, so Int64 values keep their full
                            // range. A value that fails TryParse is written as 0.
                            long.TryParse(drValue, out intV);
                            newCell1.SetCellValue(intV);
                            break;
                        case "System.Decimal"://浮点型
                        case "System.Double":
                            double doubV = 0;
                            // A value that fails to parse is written as 0.
                            double.TryParse(drValue, out doubV);
                            newCell1.SetCellValue(doubV);
                            break;
                        case "System.DBNull"://空值处理
                            newCell1.SetCellValue("");
                            break;
                        default:
                            // Types with no case, such as Guid or TimeSpan, produce an empty cell
                            // instead of their text.
                            newCell1.SetCellValue("");
                            break;
                    }
                }
                iRowLoop++;
            }
            // iRowLoop is already the first free row after the data, so adding 1 leaves one blank
            // row; with three data rows in rows 2 to 4, iRowLoop is 5 and the labels go to row 6.
            int iEndRow = iRowLoop += 1;

            XSSFRow titleRow1 = (XSSFRow)sheet.CreateRow(iEndRow);
            titleRow1.Height = 640;
            // The three signature labels go in columns 0, 3 and 6 regardless of how many columns
            // the table has.
            titleRow1.CreateCell(0).SetCellValue("监票人签字：");
            titleRow1.GetCell(0).CellStyle = cellStyle3;

            titleRow1.CreateCell(3).SetCellValue("计票人签字：");
            titleRow1.GetCell(3).CellStyle = cellStyle3;

            titleRow1.CreateCell(6).SetCellValue("律师签字：");
            titleRow1.GetCell(6).CellStyle = cellStyle3;
            m_Logger.Info("会议结果 添加sheet页 结束");
        }

        /// <summary>
        /// 【现场表决结果-A股或B股】sheet数据做成
        /// </summary>
        public void makeLiveVoteResultsByAOrBData(int iA_BKbn)
        {
            m_Logger.Info("会议结果 【现场表决结果A或B股】sheet数据做成 开始");
            // The table's columns are added without a type, so every cell holds a preformatted
            // string.
            DataTable dt = new DataTable();
            DataRow dr;
            List<MTGProgressMeetingResultDTO> lMeetingResultDTO = new List<MTGProgressMeetingResultDTO>();
            MTGProgressMeetingResultDTO dto_record;
            MTGProgressMeetingResultDAO dao_meetingResult = new MTGProgressMeetingResultDAO();
            ObservableCollection<motionInfoEntity> lst_motionList = new ObservableCollection<motionInfoEntity>();
            // Each motion of the current meeting becomes one DTO and then one table row, in the
            // order the DAO returns them.
            lst_motionList = dao_meetingResult.getAllMotionInfoList(Context.currentMeetingID);
            decimal dAvoidVote;
            foreach (motionInfoEntity motionInfo in lst_motionList)
            {
                dto_record = new MTGProgressMeetingResultDTO();
                dto_record.motion_no = motionInfo.motion_no;
                dto_record.motion_name = motionInfo.motion_name;
                // A motion that is not voted on gets "--" in every count and ratio plus a remark,
                // and skips all vote queries.
                if (motionInfo.need_vote == 0)
                {

                    dto_record.avoid_vote_cnt = "--";
                    dto_record.effective_vote_cnt = "--";
                    dto_record.vote_status_yes_cnt = "--";
                    dto_record.vote_status_yes_ratio = "--";
                    dto_record.vote_status_no_cnt = "--";
                    dto_record.vote_status_no_ratio = "--";
                    dto_record.vote_status_waive_cnt = "--";
                    dto_record.vote_status_waive_ratio = "--";
                    dto_record.vote_remark = "该议案不表决";
                    lMeetingResultDTO.Add(dto_record);
                    continue;
                }

                // A zero related-shareholder count is shown as "--" rather than 0.
                dAvoidVote = dao_meetingResult.getAvoidVoteCntByAOrB(Context.currentMeetingID, motionInfo.motion_id, iA_BKbn);
                if (dAvoidVote == 0)
                {
                    dto_record.avoid_vote_cnt = "--";
                }
                else
                {
                    dto_record.avoid_vote_cnt = dAvoidVote.ToString();
                }
                // The same DAO call runs twice, differing only in its last flag: the true result
                // is shown in the table, and the false result is the divisor used for
                // cumulative-vote ratios.
                dto_record.effective_vote_cnt = dao_meetingResult.getLiveEffectiveVoteCntByAOrB(Context.currentMeetingID, motionInfo.father_motion_id, motionInfo.motion_id, (int)motionInfo.motion_type, iA_BKbn,true);
                dto_record.effective_vote_cnt_compute_ratio = dao_meetingResult.getLiveEffectiveVoteCntByAOrB(Context.currentMeetingID, motionInfo.father_motion_id, motionInfo.motion_id, (int)motionInfo.motion_type, iA_BKbn, false);
                // Cumulative motions report only a yes count and its ratio; the no, abstain,
                // result and remark fields are blank.
                if (motionInfo.motion_type == (int)Constant.MotionType.Cumulative)
                {
                    dto_record.vote_status_yes_cnt = dao_meetingResult.getLiveVoteResultCntByAOrB(Context.currentMeetingID, motionInfo.motion_id, 1, (int)motionInfo.motion_type,iA_BKbn);
                    // A divisor of "0" or empty gives "0.0000%" instead of a division by zero.
                    if (dto_record.effective_vote_cnt_compute_ratio == "0" || string.IsNullOrEmpty(dto_record.effective_vote_cnt_compute_ratio))
                    {
                        dto_record.vote_status_yes_ratio = "0.0000%";
                    }
                    else
                    {
                        // The ratio is yes * 100 / divisor rounded to four places; for example
                        // 1234 yes out of 5000 gives 24.68, shown as "24.6800%".
                        dto_record.vote_status_yes_ratio = Math.Round(Convert.ToDecimal(dto_record.vote_status_yes_cnt) * 100 / Convert.ToDecimal(dto_record.effective_vote_cnt_compute_ratio), 4).ToString("#0.0000") + "%";
                    }
                    dto_record.vote_status_no_cnt = "";
                    dto_record.vote_status_no_ratio = "";
                    dto_record.vote_status_waive_cnt = "";
                    dto_record.vote_status_waive_ratio = "";
                    dto_record.vote_result = "";
                    dto_record.vote_remark = "";
                }
                else
                {
                    // The last-but-two DAO argument selects the vote status: 1 fills the yes
                    // count, 0 the no count and 2 the abstain count.
                    dto_record.vote_status_yes_cnt = dao_meetingResult.getLiveVoteResultCntByAOrB(Context.currentMeetingID, motionInfo.motion_id, 1, (int)motionInfo.motion_type, iA_BKbn);

                    // Non-cumulative ratios divide by the displayed effective count, not the ratio
                    // variant; each of the three ratios repeats the same zero and empty guard.
                    if (dto_record.effective_vote_cnt == "0" || string.IsNullOrEmpty(dto_record.effective_vote_cnt))
                    {
                        dto_record.vote_status_yes_ratio = "0.0000%";
                    }
                    else
                    {
                        dto_record.vote_status_yes_ratio = Math.Round(Convert.ToDecimal(dto_record.vote_status_yes_cnt) * 100 / Convert.ToDecimal(dto_record.effective_vote_cnt), 4).ToString("#0.0000") + "%";
                    }

                    dto_record.vote_status_no_cnt = dao_meetingResult.getLiveVoteResultCntByAOrB(Context.currentMeetingID, motionInfo.motion_id, 0, (int)motionInfo.motion_type, iA_BKbn);

                    if (dto_record.effective_vote_cnt == "0" || string.IsNullOrEmpty(dto_record.effective_vote_cnt))
                    {
                        dto_record.vote_status_no_ratio = "0.0000%";
                    }
                    else
                    {
                        dto_record.vote_status_no_ratio = Math.Round(Convert.ToDecimal(dto_record.vote_status_no_cnt) * 100 / Convert.ToDecimal(dto_record.effective_vote_cnt), 4).ToString("#0.0000") + "%";
                    }

                    dto_record.vote_status_waive_cnt = dao_meetingResult.getLiveVoteResultCntByAOrB(Context.currentMeetingID, motionInfo.motion_id, 2, (int)motionInfo.motion_type,iA_BKbn);
                    if (dto_record.effective_vote_cnt == "0" || string.IsNullOrEmpty(dto_record.effective_vote_cnt))
                    {
                        dto_record.vote_status_waive_ratio = "0.0000%";
                    }
                    else
                    {
                        dto_record.vote_status_waive_ratio = Math.Round(Convert.ToDecimal(dto_record.vote_status_waive_cnt) * 100 / Convert.ToDecimal(dto_record.effective_vote_cnt), 4).ToString("#0.0000") + "%";
                    }
                    dto_record.vote_remark = "";
                }
                lMeetingResultDTO.Add(dto_record);
            }

            // These names are the sheet's header texts, and their order sets the column positions
            // that addExcelSheet styles by index.
            dt.Columns.Add("议案编号");
            dt.Columns.Add("议案名称");
            dt.Columns.Add("关联股东持股数(减)");
            dt.Columns.Add("可表决股数");
            dt.Columns.Add("同意");
            dt.Columns.Add("同意比例");
            dt.Columns.Add("反对");
            dt.Columns.Add("反对比例");
            dt.Columns.Add("弃权");
            dt.Columns.Add("弃权比例");
            dt.Columns.Add("备注");

            foreach (MTGProgressMeetingResultDTO item in lMeetingResultDTO)
            {

                dr = dt.NewRow();
                dr["议案编号"] = item.motion_no;
                dr["议案名称"] = item.motion_name;
                // "--" and empty values are copied as they are; any other count must be numeric,
                // because Convert.ToDecimal throws on other text.
                if (item.avoid_vote_cnt == "--" || string.IsNullOrEmpty(item.avoid_vote_cnt))
                {
                    dr["关联股东持股数(减)"] = item.avoid_vote_cnt;
                }
                else
                {
                    // "#,##0" adds thousands separators and rounds away decimals, so 1234567
                    // becomes "1,234,567".
                    dr["关联股东持股数(减)"] = Convert.ToDecimal(item.avoid_vote_cnt).ToString("#,##0"); ;
                }
                if (item.effective_vote_cnt == "--" || string.IsNullOrEmpty(item.effective_vote_cnt))
                {
                    dr["可表决股数"] = item.effective_vote_cnt;
                }
                else
                {
                    dr["可表决股数"] = Convert.ToDecimal(item.effective_vote_cnt).ToString("#,##0");
                }
                if (item.vote_status_yes_cnt == "--" || string.IsNullOrEmpty(item.vote_status_yes_cnt))
                {
                    dr["同意"] = item.vote_status_yes_cnt;
                }
                else
                {
                    dr["同意"] = Convert.ToDecimal(item.vote_status_yes_cnt).ToString("#,##0");
                }

                // Ratios are already formatted percentage strings and are copied unchanged.
                dr["同意比例"] = item.vote_status_yes_ratio;
                if (item.vote_status_no_cnt == "--" || string.IsNullOrEmpty(item.vote_status_no_cnt))
                {
                    dr["反对"] = item.vote_status_no_cnt;
                }
                else
                {
                    dr["反对"] = Convert.ToDecimal(item.vote_status_no_cnt).ToString("#,##0");
                }

                dr["反对比例"] = item.vote_status_no_ratio;
                if (item.vote_status_waive_cnt == "--" || string.IsNullOrEmpty(item.vote_status_waive_cnt))
                {
                    dr["弃权"] = item.vote_status_waive_cnt;
                }
                else
                {
                    dr["弃权"] = Convert.ToDecimal(item.vote_status_waive_cnt).ToString("#,##0");
                }

                dr["弃权比例"] = item.vote_status_waive_ratio;
                dr["备注"] = item.vote_remark;

                dt.Rows.Add(dr);
            }
            // The share-class flag picks the storage key: 0 stores the table under 8, and any
            // other value stores it under 9.
            if (iA_BKbn == 0)
            {
                _htExcelSheetPageAndContents.Add(8, dt);
            }
            else
            {
                _htExcelSheetPageAndContents.Add(9, dt);
            }
            m_Logger.Info("会议结果 【现场表决结果A或B股】sheet数据做成 结束");
        }
    }
}
