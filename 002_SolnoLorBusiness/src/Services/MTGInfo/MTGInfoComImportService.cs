/*
 * Imports a meeting's shareholder roster tables, already loaded into DataTables, into the database
 * inside one transaction. dbfDataMerge loads the saved meeting, roster-path and total records. It
 * then uses the lowercase market letter in sABFlg to pick the Shenzhen parsers (A, B and credit)
 * or the Shanghai parsers (A and credit), and the uppercase letters A, B and C to pick which
 * tables are actually parsed. Each parser checks the issuer and the registration date in the
 * table's first row, maps columns by name, and turns detail rows into entities. It then sorts
 * them, merges repeated holders and inserts them. Parsers that are skipped copy the saved values
 * instead. Share totals are collected in the shared holdinginfo field and written at the end,
 * along with the roster paths and big-holder rows. A throw anywhere rolls everything back, and the
 * errorFlg value the parsers set picks the message and the return code. getShareholderAorB is
 * independent and only decides which upload buttons to hide.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
using SolnoLor.Business.Common;
using SolnoLor.Business.DAO.MTGInfo;
using SolnoLor.Business.Common.ComWaitting;
using SolnoLor.Business.Common.Services;
using SolnoLor.Business.Entity.SingleTable;
using VOUI.Controls;
using System.Globalization;
using MessageBoxResult = VOUI.Controls.MessageBoxResult;

namespace SolnoLor.Business.Services.MTGInfo
{
    /// <summary>
    /// ComBean类
    /// </summary>
    class MTGInfoComImportService : ViewModelBase
    {
        /// <summary>
        /// 数据操作
        /// </summary>
        private MTGInfoRosterImportDAO dao = new MTGInfoRosterImportDAO();

        // A股B股標識
        private ComABFlgServices comABFlg = new ComABFlgServices();
        /// <summary>
        /// Scratch entity that the holder loops reassign for every row. Each list entry is a fresh
        /// object, so after a parse this field only refers to the last row read.
        /// </summary>
        private mergeHoldingInfoEntity mergeinfo = new mergeHoldingInfoEntity();
        /// <summary>
        /// Share totals for the import. The A-side fields are set by ShenZhenAFile or
        /// ShangHaiAFile, either parsed or copied from the saved record. The B-side fields are set
        /// by ShenZhenBFile. dbfDataMerge writes the whole object with insertHoldingTotalInfo. The
        /// field lives as long as the service instance and is not recreated per call, so any field
        /// no parser writes keeps its earlier value.
        /// </summary>
        private holdingTotalInfoEntity holdinginfo = new holdingTotalInfoEntity();
        /// <summary>
        /// 错误标志
        /// </summary>
        private int errorFlg = 0;

        /// <summary>
        /// A,B股根据A,B标识进行Button显示隐藏
        /// </summary>
        /// <returns></returns>
        public void getShareholderAorB(ref string btnAButton, ref string btnBButton)
        {
            // The method only ever sets a ref argument to "Collapsed". A button that none of the
            // branches touches keeps the value the caller passed in, so the caller's initial value
            // acts as the default visibility.
            m_Logger.Info("上传名册按钮Check 开始");
            // Only s_h_distinguish is read from this global row, and only in the A&B branch.
            globleInfoEntity department = dao.getGlobleinfo();
            // 根据过滤[代码]返回不同的标识
            Constant.A_B_SHARES_TYPE A_B_type = comABFlg.getCompanyABFlg(false);

            // Three cases follow from the company flag. A&B hides the B button only when
            // s_h_distinguish is 1. A-only hides the B button. B-only hides the A button. Any
            // other flag value hides nothing.
            if (A_B_type.Equals(Constant.A_B_SHARES_TYPE.A_B_SHARES))  //A&B股
            {
                // Any other s_h_distinguish value leaves both buttons as passed in, so both
                // uploads stay offered.
                if (department.s_h_distinguish == 1)
                {
                    //B股名册,B股按钮  不可见
                    btnBButton = "Collapsed";
                }

            }

            else if (A_B_type.Equals(Constant.A_B_SHARES_TYPE.A_SHARES))
            {
                // A股，B股按钮 不可见
                btnBButton = "Collapsed";
            }
            else if (A_B_type.Equals(Constant.A_B_SHARES_TYPE.B_SHARES))
            {

                //B股，A股按钮 不可见
                btnAButton = "Collapsed";
            }
            m_Logger.Info("上传名册按钮Check 结束");
        }

        /// <summary>
        /// DBF数据合併
        /// </summary>
        /// <param name="dataTableA"></param>
        /// <param name="dataTableB"></param>
        ///<param name="id"></param>
        /// <param name="sABFlg"></param>
        public int dbfDataMerge(DataTable dataTableA, DataTable dataTableB, DataTable dataTableC, string FileAPath, string FileBPath, string FileCPath, string id, string sABFlg, Window window)
        {
            // Each of dataTableA/B/C pairs with FileAPath/FileBPath/FileCPath. id is the meeting
            // whose saved records are read and rewritten. window may be null, in which case no
            // wait-dialog titles are set. The return value is errorFlg: 0 on success, 2 for a name
            // mismatch, 3 when the user rejects a date mismatch, 4 for a Shanghai code mismatch,
            // and 6 for everything else.
            m_Logger.Info(string.Format("DBF文件解析开始 会议ID:{0},AB股标识:{1}", id, sABFlg));

            List<mergeHoldingInfoEntity> mergeHoldingInfoListA = new List<mergeHoldingInfoEntity>();
            List<mergeHoldingInfoEntity> mergeHoldingInfoListB = new List<mergeHoldingInfoEntity>();

            // These four saved records are read before the transaction starts. roster and hoding
            // may be null; the parsers check that before copying from them into the halves that
            // are not re-imported.
            globleInfoEntity globleinfo = dao.getGlobleinfo();
            holdingTotalInfoEntity hoding = dao.selectHoldingTotalInfo(id);
            rosterPathEntity roster = dao.selectRosterPath(id);
            meetingInfoEntity meetingInfo = dao.selectMeetingInfo(id);

            // Reset on every call so a code from an earlier call on this instance is not reported
            // again. The parsers set it just before throwing. It stays 0 when the exception comes
            // from parsing, an index lookup or the database, and the catch block then turns that 0
            // into 6.
            errorFlg = 0;
            m_Logger.Info(string.Format("系统表 A股简称：{0},B股简称：{1},A股CODE：{2},B股CODE：{3}", globleinfo.a_abbreviation, globleinfo.b_abbreviation, globleinfo.a_code, globleinfo.b_code));
            try
            {
                // 开启事务
                VOCore.Services.DBService.beginTrans();
                // A new A or B path means the meeting's holdings are rebuilt, so deleteSomeTable
                // runs inside the transaction before any insert. A throw later in the call rolls
                // back this delete as well. A call with only a credit path does not run the
                // delete.
                if (!string.IsNullOrEmpty(FileAPath) || !string.IsNullOrEmpty(FileBPath))
                {
                    dao.deleteSomeTable(id);
                }
                // Contains is case-sensitive. Lowercase "s" or "h" picks the market, and uppercase
                // "A", "B" and "C" are tested inside the parsers. A flag holding both "s" and "h"
                // takes the Shenzhen branch. A flag holding neither parses nothing, but the
                // storage step below still runs when a path is given.
                if (sABFlg.Contains("s"))// 深市文件
                {
                    m_Logger.Info("深市文件解析开始");
                    // The paths go by ref so that a skipped half can take the path saved in
                    // roster, and insertRosterPath below then writes the same path back. The order
                    // is A, then B, then credit; a throw in the A parser means B and credit are
                    // never parsed.
                    ShenZhenAFile(id, sABFlg, ref FileAPath, dataTableA, roster, globleinfo, hoding, mergeHoldingInfoListA, meetingInfo, window);
                    ShenZhenBFile(id, sABFlg, ref FileBPath, dataTableB, roster, globleinfo, hoding, mergeHoldingInfoListB, meetingInfo, window);
                    ShenZhenCreditFile(id, sABFlg, ref FileCPath, dataTableC, window);
                    m_Logger.Info("深市文件解析结束");
                }

                else if (sABFlg.Contains("h"))// 沪市文件
                {
                    m_Logger.Info("沪市文件解析开始");
                    // The Shanghai branch parses only the A table and the credit table.
                    // dataTableB, FileBPath and mergeHoldingInfoListB are not passed to it.
                    ShangHaiAFile(id, sABFlg, FileAPath, dataTableA, roster, globleinfo, hoding, mergeHoldingInfoListA, meetingInfo, window);
                    ShangHaiCreditFile(id, sABFlg, ref FileCPath, dataTableC, window);
                    m_Logger.Info("沪市文件解析结束");
                }

                if (window != null)
                {
                    // Progress titles are shown only when a window was given. Each parser updates
                    // the title the same way before it starts.
                    WaittingDlgHelper.SetWaitDialogTitle(window, "正在进行：数据存储中..");
                }

                //DBF文件合并信息插入名册表
                if (!string.IsNullOrEmpty(FileAPath) || !string.IsNullOrEmpty(FileBPath))
                {
                    dao.insertRosterPath(FileAPath, FileBPath, id);
                    // At this point holdinginfo holds the A and B halves, each either parsed from
                    // its table or copied from hoding.
                    dao.insertHoldingTotalInfo(id, this.holdinginfo);
                    m_Logger.Info("名册大股东数据处理—开始");
                    // The big-holder rows are read back from the holdings inserted earlier in this
                    // same transaction. The query uses Context.currentMeetingID rather than the id
                    // argument, so both must name the same meeting for the rows to match this
                    // import.
                    ObservableCollection<rosterBigHolderEntity> rosterEntity = dao.selectMergeHoldingInfo(Context.currentMeetingID);
                    // A null result inserts nothing and only logs the end of the step.
                    if (rosterEntity != null)
                    {
                        dao.insertRosterBigHolder(rosterEntity);
                        m_Logger.Info(string.Format("名册大股东数据处理—结束 总计：{0}条", rosterEntity.Count()));
                    }
                    else
                    {
                        m_Logger.Info("名册大股东数据处理—结束");
                    }
                }

                // 提交事务
                VOCore.Services.DBService.commitTrans();
            }
            catch
            {
                // The catch block maps errorFlg to a message. Flags 1, 2 and 4 each have their own
                // message. Flag 3 shows nothing, because the user has just answered the date
                // question.
                if (errorFlg == 1)
                {
                    Utility.showMessageAsync(MessageInfo.getMessageInfo("E0010"), Constant.MESSAGE_BUTTONS.CONFIRM, "温馨提示");
                }
                else if (errorFlg == 2)
                {
                    Utility.showMessageAsync(MessageInfo.getMessageInfo("E0031"), Constant.MESSAGE_BUTTONS.CONFIRM, "温馨提示");
                }
                else if (errorFlg == 3)
                {
                }
                else if (errorFlg == 4)
                {
                    // Flag 4 comes only from ShangHaiAFile, when the security code in the first
                    // row does not match a_code.
                    Utility.showMessageAsync(MessageInfo.getMessageInfo("E0032"), Constant.MESSAGE_BUTTONS.CONFIRM, "温馨提示");
                }
                else
                {
                    // Flag 5, set by either credit parser for an unknown column layout, lands
                    // here. So does 0, left by an unexpected exception. Both are reported as 6
                    // with E0015. For example, an empty dataTableA fails at Rows[0] while the flag
                    // is still 0, so the caller gets 6.
                    errorFlg = 6;
                    Utility.showMessageAsync(MessageInfo.getMessageInfo("E0015"), Constant.MESSAGE_BUTTONS.CONFIRM, "温馨提示");
                }
                // Rollback runs after the message call. It undoes the delete and every insert made
                // so far in this call.
                VOCore.Services.DBService.rollbackTrans();
                // Every failure returns a nonzero code, while a successful run returns the 0 set
                // at the start.
                return errorFlg;
            }
            m_Logger.Info(string.Format("DBF文件解析结束 会议ID:{0},AB股标识:{1}", id, sABFlg));
            // 返回成功
            return errorFlg;
        }

        /// <summary>
        /// Row 0 of a Shenzhen A table is a summary row that carries the company name, the register
        /// date and the totals. Rows 1 onward are holders. When "A" is absent from sABFlg, the else
        /// branch restores the saved path and A totals instead of parsing.
        /// </summary>
        private void ShenZhenAFile(string id, string sABFlg, ref string FileAPath, DataTable dataTableA, rosterPathEntity roster, globleInfoEntity globleinfo, holdingTotalInfoEntity hoding, List<mergeHoldingInfoEntity> mergeHoldingInfoListA, meetingInfoEntity meetingInfo, Window window)
        {
            // 深市A股文件
            if (sABFlg.Contains("A"))
            {
                if (window != null)
                {
                    WaittingDlgHelper.SetWaitDialogTitle(window, "正在进行：深市A股文件解析中..");
                }
                m_Logger.Info("深市A股文件解析开始");
                // The company short name is read by position (column 11 of row 0), not by column
                // name, so the table's column order matters here.
                string ssimc = dataTableA.Rows[0][11].ToString();
                m_Logger.Info("深市A股文件解析公司简称：" + ssimc);
                // 测试用公司无视简称
                if (!Context.companyCodeTest.Contains(Context.companycode) && !Utility.ToDBC(ssimc.Trim()).Equals(Utility.ToDBC(globleinfo.a_abbreviation.Trim())))
                {
                    // A mismatch throws with flag 2. Both sides are trimmed and passed through
                    // Utility.ToDBC before the comparison. The check is skipped entirely when
                    // Context.companyCodeTest contains Context.companycode.
                    m_Logger.Info("深市A股文件错误");
                    errorFlg = 2;
                    throw new Exception();
                }

                // CHECK股权登记日
                for (int i = 0; i < dataTableA.Columns.Count; i++)
                {
                    // The check runs only when the table has a DHHM column and the meeting has an
                    // A register date; otherwise no date check is made. In row 0 the DHHM column
                    // carries the register date, which is also what a_authorized_date is read from
                    // below.
                    if (dataTableA.Columns[i].ColumnName == "DHHM" && meetingInfo.a_register_date != null)
                    {
                        //.net获取日期,取得DBF文件登记日
                        DateTime meetingRegDate = DateTime.ParseExact(meetingInfo.a_register_date.Replace("-", "").Replace("/", ""), "yyyyMMdd", CultureInfo.CurrentCulture);
                        // Removing "-" and "/" lets yyyy-MM-dd, yyyy/MM/dd and yyyyMMdd all parse
                        // with the one pattern. A value that is not eight digits after stripping
                        // throws FormatException, which ends as flag 6.
                        DateTime dbfVerifyDate = DateTime.ParseExact(dataTableA.Rows[0][i].ToString().Trim().Replace("-", "").Replace("/", ""), "yyyyMMdd", CultureInfo.CurrentCulture);
                        TimeSpan diffDay = meetingRegDate - dbfVerifyDate;
                        // Both values parse to midnight, so Days is nonzero whenever the calendar
                        // days differ, whether the file date is earlier or later.
                        if (diffDay.Days != 0)
                        {
                            MessageBoxResult returnStr = Utility.showMessageAsync(MessageInfo.getMessageInfo("Q0024"), Constant.MESSAGE_BUTTONS.YESNO, "温馨提示");
                            // The question asks whether to choose the roster file again. An answer
                            // of No leaves the loop and lets the import go on with the mismatched
                            // date; Yes, or a closed dialog, aborts with flag 3.
                            if (returnStr.Equals(MessageBoxResult.No))
                            {
                                break;
                            }
                            // Flag 3 makes dbfDataMerge roll back without showing another message.
                            errorFlg = 3;
                            throw new Exception();
                        }
                    }
                }


                // colIdx maps the ten recognised column names to their positions, and other
                // columns are ignored. If a needed name is absent, the first lookup of it throws
                // KeyNotFoundException, which ends as flag 6.
                Dictionary<string, int> colIdx = new Dictionary<string, int>();
                for (int i = 0; i < dataTableA.Columns.Count; i++)
                {
                    m_Logger.Info("深市A股文件名册列头：" + dataTableA.Columns[i].ColumnName);
                    //登记总户数
                    if (dataTableA.Columns[i].ColumnName == "YMTH")
                    {
                        colIdx.Add("YMTH", i);
                    }
                    //帐户名称
                    else if (dataTableA.Columns[i].ColumnName == "ZQZHMC")
                    {
                        colIdx.Add("ZQZHMC", i);
                    }
                    //证件代码
                    else if (dataTableA.Columns[i].ColumnName == "ZJDM")
                    {
                        colIdx.Add("ZJDM", i);
                    }
                    //证券账户
                    else if (dataTableA.Columns[i].ColumnName == "ZQZH")
                    {
                        colIdx.Add("ZQZH", i);
                    }
                    //持股数量
                    else if (dataTableA.Columns[i].ColumnName == "CGSL")
                    {
                        colIdx.Add("CGSL", i);
                    }
                    //持股比例
                    else if (dataTableA.Columns[i].ColumnName == "CGBL")
                    {
                        colIdx.Add("CGBL", i);
                    }
                    //通讯地址
                    else if (dataTableA.Columns[i].ColumnName == "TXDZ")
                    {
                        colIdx.Add("TXDZ", i);
                    }
                    //电话
                    else if (dataTableA.Columns[i].ColumnName == "DHHM")
                    {
                        colIdx.Add("DHHM", i);
                    }
                    //邮政编码
                    else if (dataTableA.Columns[i].ColumnName == "YZBM")
                    {
                        colIdx.Add("YZBM", i);
                    }
                    //多于百分之一股东数量
                    else if (dataTableA.Columns[i].ColumnName == "DJGS")
                    {
                        colIdx.Add("DJGS", i);
                    }
                }
                //登记总户数
                holdinginfo.a_account_cnt = decimal.Parse(dataTableA.Rows[0][colIdx["YMTH"]].ToString());
                //股权登记日
                holdinginfo.a_authorized_date = dataTableA.Rows[0][colIdx["DHHM"]].ToString().Trim();
                // All totals come from summary row 0: YMTH is the total number of accounts, ZQZH
                // the organisation account count, CGSL the total shares and DJGS the organisation
                // shares. With YMTH 1000, ZQZH 40, CGSL 5000000 and DJGS 3000000, natural-person
                // accounts are 960 and their holding is 2000000, organisations are 40 and 3000000,
                // and the total is 5000000. The natural-account subtraction uses int.Parse, which
                // rejects a decimal point that decimal.Parse accepts.
                m_Logger.Info("深市A股文件解析股权登记日：" + holdinginfo.a_authorized_date);
                //自然人户户数 = 登记总户数 – 证券账户
                holdinginfo.a_natural_personal_account_cnt = int.Parse(dataTableA.Rows[0][colIdx["YMTH"]].ToString()) - int.Parse(dataTableA.Rows[0][colIdx["ZQZH"]].ToString());
                //自然人户持股数=表格持股数 – 多于百分之一股东数量
                holdinginfo.a_natural_personal_holding_cnt = decimal.Parse(dataTableA.Rows[0][colIdx["CGSL"]].ToString()) - decimal.Parse(dataTableA.Rows[0][colIdx["DJGS"]].ToString());
                // 机构户户数 = 证券账户
                holdinginfo.a_organization_account_cnt = decimal.Parse(dataTableA.Rows[0][colIdx["ZQZH"]].ToString());
                //机构户持股数=多于百分之一股东数量
                holdinginfo.a_organization_holding_cnt = decimal.Parse(dataTableA.Rows[0][colIdx["DJGS"]].ToString());
                //总股本 = 持股数量总和
                holdinginfo.a_total_cnt = decimal.Parse(dataTableA.Rows[0][colIdx["CGSL"]].ToString());

                m_Logger.Info("深市A股文件按字段取出 开始");
                // The loop runs to Count - 2 and reads row i + 1, so row 0 never becomes a holder.
                // A table with only the summary row inserts an empty list.
                for (int i = 0; i < dataTableA.Rows.Count - 1; i++)
                {
                    mergeinfo = new mergeHoldingInfoEntity();
                    // "#" and "*" are stripped before the sort and merge, so names differing only
                    // by those marks count as one holder. certificate_id is not trimmed, while the
                    // account is, so trailing spaces in the certificate keep otherwise equal rows
                    // apart.
                    mergeinfo.holder_name = dataTableA.Rows[i + 1][colIdx["ZQZHMC"]].ToString().Replace("#", "").Replace("*", "").Trim();
                    mergeinfo.certificate_id = dataTableA.Rows[i + 1][colIdx["ZJDM"]].ToString();
                    mergeinfo.min_security_account = dataTableA.Rows[i + 1][colIdx["ZQZH"]].ToString().Trim();
                    mergeinfo.holding_cnt = decimal.Parse(dataTableA.Rows[i + 1][colIdx["CGSL"]].ToString());
                    // Both the count and the ratio parse with the current culture. A blank cell
                    // throws FormatException and ends as flag 6.
                    mergeinfo.holding_cnt_ratio = double.Parse(dataTableA.Rows[i + 1][colIdx["CGBL"]].ToString());
                    mergeinfo.current_address = dataTableA.Rows[i + 1][colIdx["TXDZ"]].ToString();
                    mergeinfo.telephone = dataTableA.Rows[i + 1][colIdx["DHHM"]].ToString();
                    mergeinfo.postal_code = dataTableA.Rows[i + 1][colIdx["YZBM"]].ToString();
                    mergeHoldingInfoListA.Add(mergeinfo);
                }
                m_Logger.Info("深市A股文件按字段取出 结束");
                m_Logger.Info("深市A股文件排序去重 开始");
                //排序--去重
                mergeHoldingInfoListA = mergeHoldingInfoListA.OrderBy(mA => mA.holder_name)
                                                             .ThenBy(mA => mA.certificate_id)
                                                             .ThenBy(mA => mA.min_security_account).ToList();
                // After sorting, rows with the same holder_name and certificate_id sit next to
                // each other. Each neighbour pair with equal values is folded into the first row,
                // adding both holding_cnt and holding_cnt_ratio. Rows that differ only by account
                // therefore merge. For example, three sorted rows for one holder with 100, 200 and
                // 300 shares become one row with 600.
                for (int i = 0; i < mergeHoldingInfoListA.Count() - 1; i++)
                {
                    if (mergeHoldingInfoListA.ElementAt(i + 1).holder_name.Equals(mergeHoldingInfoListA.ElementAt(i).holder_name)
                        && mergeHoldingInfoListA.ElementAt(i + 1).certificate_id.Equals(mergeHoldingInfoListA.ElementAt(i).certificate_id))
                    {
                        mergeHoldingInfoListA.ElementAt(i).holding_cnt = mergeHoldingInfoListA.ElementAt(i).holding_cnt + mergeHoldingInfoListA.ElementAt(i + 1).holding_cnt;
                        mergeHoldingInfoListA.ElementAt(i).holding_cnt_ratio = mergeHoldingInfoListA.ElementAt(i).holding_cnt_ratio + mergeHoldingInfoListA.ElementAt(i + 1).holding_cnt_ratio;
                        mergeHoldingInfoListA.RemoveAt(i + 1);
                        // The i-- cancels the loop's i++, so the merged row is compared again with
                        // its new neighbour. That is how a third or fourth repeat gets folded in;
                        // at i = 0 the index goes to -1 and back to 0.
                        i--;
                    }
                }
                m_Logger.Info("深市A股文件排序去重 结束");
                m_Logger.Info(String.Format("深市A股文件数据插入数据库 开始 去重后总共{0}{1}", mergeHoldingInfoListA.Count().ToString(), "条数据"));
                // The "0" type code marks these rows as A shares, and the B parser uses "1".
                dao.insertMergeHoldingInfo(id, "0", mergeHoldingInfoListA); // 0：A股
                m_Logger.Info("深市A股文件数据插入数据库 结束");
            }
            else
            {
                // A was not imported this time. The saved A path is restored so insertRosterPath
                // keeps it, and the saved A totals are copied so insertHoldingTotalInfo writes
                // them unchanged.
                if (roster != null)
                {
                    FileAPath = roster.a_import_roster_url;
                }
                // When no saved total exists, the A fields of holdinginfo keep whatever this
                // instance last held.
                if (hoding != null)
                {
                    holdinginfo.a_account_cnt = hoding.a_account_cnt;
                    holdinginfo.a_authorized_date = hoding.a_authorized_date;
                    holdinginfo.a_natural_personal_account_cnt = hoding.a_natural_personal_account_cnt;
                    holdinginfo.a_natural_personal_holding_cnt = hoding.a_natural_personal_holding_cnt;
                    holdinginfo.a_organization_account_cnt = hoding.a_organization_account_cnt;
                    holdinginfo.a_organization_holding_cnt = hoding.a_organization_holding_cnt;
                    holdinginfo.a_total_cnt = hoding.a_total_cnt;
                }
            }
        }
        /// <summary>
        /// Runs only when sABFlg contains "C". It recognises one of two column layouts by name,
        /// reads the list date from row 0, and turns rows 1 onward into credit entries. These are
        /// merged per holder and inserted.
        /// </summary>
        private void ShenZhenCreditFile(string id, string sABFlg, ref string FileCreditPath, DataTable dataTableC, Window window)
        {
            if (!sABFlg.Contains("C"))
            {
                return;
            }
            if (window != null)
            {
                WaittingDlgHelper.SetWaitDialogTitle(window, "正在进行：深市信用文件解析中..");
            }
            Dictionary<string, int> colIdx = new Dictionary<string, int>();
            // A null table leaves colIdx empty, so neither layout matches and the method throws
            // with flag 5.
            if (dataTableC != null)
            {
                for (int i = 0; i < dataTableC.Columns.Count; i++)
                {
                    m_Logger.Info("深市信用文件名册列头：" + dataTableC.Columns[i].ColumnName);
                    // Every column is registered under its own name, unlike the holder parsers,
                    // which keep only the names they know.
                    colIdx.Add(dataTableC.Columns[i].ColumnName, i);
                }
            }
            // The first layout is tested before the second, so a table holding both name sets is
            // read with the first layout.
            List<creditDetailEntity> creditDetailList = new List<creditDetailEntity>();
            //融资融券标识
            if (colIdx.Keys.Contains("XYZQMC") &&
                colIdx.Keys.Contains("XYZQZH") &&
                colIdx.Keys.Contains("XYZHZJDM") &&
                colIdx.Keys.Contains("CGSL") &&
                colIdx.Keys.Contains("DJGS") &&
                colIdx.Keys.Contains("HZZQZHMC"))
            {
                // Rows start at 1 because row 0 supplies the list date rather than a holder.
                for (int i = 1; i < dataTableC.Rows.Count; i++)
                {
                    creditDetailEntity creditDetailEntity = new creditDetailEntity();
                    creditDetailEntity.credit_account_name = dataTableC.Rows[i][colIdx["XYZQMC"]].ToString().Replace("#", "").Replace("*", "").Trim();
                    creditDetailEntity.certificate_id = dataTableC.Rows[i][colIdx["XYZHZJDM"]].ToString().Trim();
                    creditDetailEntity.credit_account_code = dataTableC.Rows[i][colIdx["XYZQZH"]].ToString().Trim();
                    creditDetailEntity.securities_name = dataTableC.Rows[i][colIdx["HZZQZHMC"]].ToString().ToString().Replace("#", "").Replace("*", "").Trim();
                    creditDetailEntity.credit_holding_cnt = decimal.Parse(dataTableC.Rows[i][colIdx["CGSL"]].ToString());
                    // 融资融券账户信息清单登记日
                    creditDetailEntity.record_date = dataTableC.Rows[0][colIdx["TXDZ"]].ToString().Trim();
                    creditDetailList.Add(creditDetailEntity);
                }
            }
            //投资者信用账户标识
            else if (colIdx.Keys.Contains("TZZXYZHMC") &&
                 colIdx.Keys.Contains("TZZZJHM") &&
                 colIdx.Keys.Contains("TZZXYZH") &&
                 colIdx.Keys.Contains("TZZCGSL") &&
                 colIdx.Keys.Contains("QSXYZHMC"))
            {
                // In the second layout the date comes from TZZDHHM in row 0, which is not among
                // the names checked above, so a table without it throws KeyNotFoundException and
                // ends as flag 6.
                for (int i = 1; i < dataTableC.Rows.Count; i++)
                {
                    creditDetailEntity creditDetailEntity = new creditDetailEntity();
                    creditDetailEntity.credit_account_name = dataTableC.Rows[i][colIdx["TZZXYZHMC"]].ToString().Replace("#", "").Replace("*", "").Trim();
                    creditDetailEntity.certificate_id = dataTableC.Rows[i][colIdx["TZZZJHM"]].ToString().Trim();
                    creditDetailEntity.credit_account_code = dataTableC.Rows[i][colIdx["TZZXYZH"]].ToString().Trim();
                    creditDetailEntity.securities_name = dataTableC.Rows[i][colIdx["QSXYZHMC"]].ToString().ToString().Replace("#", "").Replace("*", "").Trim();
                    creditDetailEntity.credit_holding_cnt = decimal.Parse(dataTableC.Rows[i][colIdx["TZZCGSL"]].ToString());
                    // 投资者信用账户信息清单登记日
                    creditDetailEntity.record_date = dataTableC.Rows[0][colIdx["TZZDHHM"]].ToString().Trim();
                    creditDetailList.Add(creditDetailEntity);
                }
            }
            else
            {
                // An unrecognised layout throws with flag 5. dbfDataMerge has no message for 5, so
                // it is reported as 6.
                m_Logger.Info("深市信用文件错误");
                errorFlg = 5;
                throw new Exception();
            }
            //排序--去重
            creditDetailList = creditDetailList.OrderBy(mC => mC.credit_account_name)
                                               .ThenBy(mC => mC.certificate_id)
                                               .ThenBy(mC => mC.credit_account_code).ToList();
            // Same sort-and-fold as the holder lists, written with i - 1 and i. Only
            // credit_holding_cnt is added up. For example, two entries for one name and
            // certificate with 1000 and 500 become one entry with 1500.
            for (int i = 1; i < creditDetailList.Count(); i++)
            {
                if (creditDetailList.ElementAt(i - 1).credit_account_name.Equals(creditDetailList.ElementAt(i).credit_account_name)
                    && creditDetailList.ElementAt(i - 1).certificate_id.Equals(creditDetailList.ElementAt(i).certificate_id))
                {
                    creditDetailList.ElementAt(i - 1).credit_holding_cnt = creditDetailList.ElementAt(i - 1).credit_holding_cnt + creditDetailList.ElementAt(i).credit_holding_cnt;
                    creditDetailList.Remove(creditDetailList.ElementAt(i));
                    // The i-- re-checks the same position after the removal, so a run of three or
                    // more equal entries folds into one.
                    i--;
                }
            }
            m_Logger.Info("深市信用文件排序去重 结束");
            m_Logger.Info(String.Format("深市信用文件数据插入数据库 开始 去重后总共{0}{1}", creditDetailList.Count().ToString(), "条数据"));
            // The credit list is inserted without the meeting id.
            dao.insertCreditDetailInfo(creditDetailList);
            m_Logger.Info("深市信用文件数据插入数据库 结束");
        }
        /// <summary>
        /// Runs only when sABFlg contains "C". It requires seven named columns, else it throws flag
        /// 5. Only rows whose SJLX is "801" become credit entries, and these are merged per holder
        /// and inserted the same way as the Shenzhen credit list.
        /// </summary>
        private void ShangHaiCreditFile(string id, string sABFlg, ref string FileCPath, DataTable dataTableC, Window window)
        {
            if (!sABFlg.Contains("C"))
            {
                return;
            }
            if (window != null)
            {
                WaittingDlgHelper.SetWaitDialogTitle(window, "正在进行：沪市信用文件解析中..");
            }
            Dictionary<string, int> colIdx = new Dictionary<string, int>();
            // A null table leaves colIdx empty, so the column check below fails with flag 5.
            if (dataTableC != null)
            {
                for (int i = 0; i < dataTableC.Columns.Count; i++)
                {
                    m_Logger.Info("沪市信用文件名册列头：" + dataTableC.Columns[i].ColumnName);
                    colIdx.Add(dataTableC.Columns[i].ColumnName, i);
                }
            }
            // 验证系统是否存在请求参数
            if (!colIdx.Keys.Contains("ZQZJDBZHMC") ||
                !colIdx.Keys.Contains("TZZQDBZHMC") ||
                !colIdx.Keys.Contains("TZZQDBZH") ||
                !colIdx.Keys.Contains("ZQMX") ||
                !colIdx.Keys.Contains("ZJHM") ||
                !colIdx.Keys.Contains("DJ") ||
                !colIdx.Keys.Contains("SJLX"))
            {
                m_Logger.Info("沪市信用文件错误");
                errorFlg = 5;
                throw new Exception();
            }
            // The list date comes from QYDJR in row 0, which is not among the seven names checked,
            // so a table lacking it throws KeyNotFoundException on the first 801 row and ends as
            // flag 6.
            List<creditDetailEntity> creditDetailList = new List<creditDetailEntity>();
            for (int i = 1; i < dataTableC.Rows.Count; i++)
            {
                // SJLX is compared without Trim, unlike the record type in ShangHaiAFile, so a
                // padded "801" is skipped.
                if ("801".Equals(dataTableC.Rows[i][colIdx["SJLX"]].ToString()))
                {
                    creditDetailEntity creditDetailEntity = new creditDetailEntity();
                    creditDetailEntity.credit_account_name = dataTableC.Rows[i][colIdx["TZZQDBZHMC"]].ToString().Replace("#", "").Replace("*", "").Trim();
                    creditDetailEntity.certificate_id = dataTableC.Rows[i][colIdx["ZJHM"]].ToString().Trim();
                    creditDetailEntity.credit_account_code = dataTableC.Rows[i][colIdx["TZZQDBZH"]].ToString().Trim();
                    creditDetailEntity.securities_name = dataTableC.Rows[i][colIdx["ZQZJDBZHMC"]].ToString().ToString().Replace("#", "").Replace("*", "").Trim();
                    creditDetailEntity.credit_holding_cnt = decimal.Parse(dataTableC.Rows[i][colIdx["ZQMX"]].ToString());
                    // 融资融券账户信息清单登记日
                    creditDetailEntity.record_date = dataTableC.Rows[0][colIdx["QYDJR"]].ToString().Trim();
                    // The yyyyMMdd value is rewritten as yyyy-MM-dd; a value that is not exactly
                    // eight digits throws FormatException, which ends as flag 6. Shenzhen credit
                    // dates are stored as read, without this reformatting.
                    creditDetailEntity.record_date = DateTime.ParseExact(creditDetailEntity.record_date, "yyyyMMdd", CultureInfo.CurrentCulture).ToString("yyyy-MM-dd");

                    creditDetailList.Add(creditDetailEntity);
                }
            }
            //排序--去重
            creditDetailList = creditDetailList.OrderBy(mC => mC.credit_account_name)
                                               .ThenBy(mC => mC.certificate_id)
                                               .ThenBy(mC => mC.credit_account_code).ToList();
            // Entries with the same name and certificate fold together by adding
            // credit_holding_cnt, with i-- re-checking the merged position.
            for (int i = 1; i < creditDetailList.Count(); i++)
            {
                if (creditDetailList.ElementAt(i - 1).credit_account_name.Equals(creditDetailList.ElementAt(i).credit_account_name)
                    && creditDetailList.ElementAt(i - 1).certificate_id.Equals(creditDetailList.ElementAt(i).certificate_id))
                {
                    creditDetailList.ElementAt(i - 1).credit_holding_cnt = creditDetailList.ElementAt(i - 1).credit_holding_cnt + creditDetailList.ElementAt(i).credit_holding_cnt;
                    creditDetailList.Remove(creditDetailList.ElementAt(i));
                    i--;
                }
            }
            m_Logger.Info("沪市信用文件排序去重 结束");
            m_Logger.Info(String.Format("沪市信用文件数据插入数据库 开始 去重后总共{0}{1}", creditDetailList.Count().ToString(), "条数据"));
            dao.insertCreditDetailInfo(creditDetailList);
            m_Logger.Info("沪市信用文件数据插入数据库 结束");
        }
        /// <summary>
        /// Mirrors ShenZhenAFile for the B table. It compares column 11 of row 0 with
        /// b_abbreviation, asks Q0025 on a date mismatch, stores B fields in holdinginfo and
        /// inserts with type "1". When "B" is absent, it restores the saved B path and totals.
        /// </summary>
        private void ShenZhenBFile(string id, string sABFlg, ref string FileBPath, DataTable dataTableB, rosterPathEntity roster, globleInfoEntity globleinfo, holdingTotalInfoEntity hoding, List<mergeHoldingInfoEntity> mergeHoldingInfoListB, meetingInfoEntity meetingInfo, Window window)
        {
            // 深市B股文件
            if (sABFlg.Contains("B"))
            {
                if (window != null)
                {
                    WaittingDlgHelper.SetWaitDialogTitle(window, "正在进行：深市B股文件解析中..");
                }
                string ssimc = dataTableB.Rows[0][11].ToString();
                m_Logger.Info("深市B股文件解析公司简称：" + ssimc);
                // A mismatch throws with flag 2. As in the A parser, the check is skipped for
                // codes in Context.companyCodeTest.
                if (!Context.companyCodeTest.Contains(Context.companycode) && !Utility.ToDBC(ssimc.Trim()).Equals(Utility.ToDBC(globleinfo.b_abbreviation.Trim())))
                {
                    errorFlg = 2;
                    throw new Exception();
                }

                // CHECK股权登记日
                for (int i = 0; i < dataTableB.Columns.Count; i++)
                {
                    // The date is checked only when a DHHM column exists and the meeting has a B
                    // register date.
                    if (dataTableB.Columns[i].ColumnName == "DHHM" && meetingInfo.b_register_date != null)
                    {
                        //.net获取日期,取得DBF文件登记日
                        DateTime meetingRegDate = DateTime.ParseExact(meetingInfo.b_register_date.Replace("-", "").Replace("/", ""), "yyyyMMdd", CultureInfo.CurrentCulture);
                        DateTime dbfVerifyDate = DateTime.ParseExact(dataTableB.Rows[0][i].ToString().Trim().Replace("-", "").Replace("/", ""), "yyyyMMdd", CultureInfo.CurrentCulture);
                        TimeSpan diffDay = meetingRegDate - dbfVerifyDate;
                        if (diffDay.Days != 0)
                        {
                            // No keeps the mismatched date and goes on. Any other answer throws
                            // with flag 3.
                            MessageBoxResult returnStr = Utility.showMessageAsync(MessageInfo.getMessageInfo("Q0025"), Constant.MESSAGE_BUTTONS.YESNO, "温馨提示");
                            if (returnStr.Equals(MessageBoxResult.No))
                            {
                                break;
                            }
                            errorFlg = 3;
                            throw new Exception();
                        }
                    }
                }

                m_Logger.Info("深市B股文件按字段取出 开始");
                // Same ten-name mapping as the A parser. A missing name throws
                // KeyNotFoundException at its first lookup.
                Dictionary<string, int> colIdx = new Dictionary<string, int>();
                for (int i = 0; i < dataTableB.Columns.Count; i++)
                {
                    m_Logger.Info("深市B股文件名册列头：" + dataTableB.Columns[i].ColumnName);
                    //登记总户数
                    if (dataTableB.Columns[i].ColumnName == "YMTH")
                    {
                        colIdx.Add("YMTH", i);
                    }
                    //帐户名称
                    else if (dataTableB.Columns[i].ColumnName == "ZQZHMC")
                    {
                        colIdx.Add("ZQZHMC", i);
                    }
                    //证件代码
                    else if (dataTableB.Columns[i].ColumnName == "ZJDM")
                    {
                        colIdx.Add("ZJDM", i);
                    }
                    //证券账户
                    else if (dataTableB.Columns[i].ColumnName == "ZQZH")
                    {
                        colIdx.Add("ZQZH", i);
                    }
                    //持股数量
                    else if (dataTableB.Columns[i].ColumnName == "CGSL")
                    {
                        colIdx.Add("CGSL", i);
                    }
                    //持股比例
                    else if (dataTableB.Columns[i].ColumnName == "CGBL")
                    {
                        colIdx.Add("CGBL", i);
                    }
                    //通讯地址
                    else if (dataTableB.Columns[i].ColumnName == "TXDZ")
                    {
                        colIdx.Add("TXDZ", i);
                    }
                    //电话
                    else if (dataTableB.Columns[i].ColumnName == "DHHM")
                    {
                        colIdx.Add("DHHM", i);
                    }
                    //邮政编码
                    else if (dataTableB.Columns[i].ColumnName == "YZBM")
                    {
                        colIdx.Add("YZBM", i);
                    }
                    //多于百分之一股东数量
                    else if (dataTableB.Columns[i].ColumnName == "DJGS")
                    {
                        colIdx.Add("DJGS", i);
                    }
                }

                //登记总户数
                holdinginfo.b_account_cnt = decimal.Parse(dataTableB.Rows[0][colIdx["YMTH"]].ToString());
                //股权登记日
                holdinginfo.b_authorized_date = dataTableB.Rows[0][colIdx["DHHM"]].ToString().Trim();
                m_Logger.Info("深市B股文件解析股权登记日：" + holdinginfo.b_authorized_date);
                //自然人户户数 = 登记总户数 – 证券账户
                holdinginfo.b_natural_personal_account_cnt = int.Parse(dataTableB.Rows[0][colIdx["YMTH"]].ToString()) - int.Parse(dataTableB.Rows[0][colIdx["ZQZH"]].ToString());
                //自然人户持股数=表格持股数 – 多于百分之一股东数量
                holdinginfo.b_natural_personal_holding_cnt = decimal.Parse(dataTableB.Rows[0][colIdx["CGSL"]].ToString()) - decimal.Parse(dataTableB.Rows[0][colIdx["DJGS"]].ToString());
                // 机构户户数 = 证券账户
                holdinginfo.b_organization_account_cnt = decimal.Parse(dataTableB.Rows[0][colIdx["ZQZH"]].ToString());
                //机构户持股数=多于百分之一股东数量
                holdinginfo.b_organization_holding_cnt = decimal.Parse(dataTableB.Rows[0][colIdx["DJGS"]].ToString());
                //总股本 = 持股数量总和
                holdinginfo.b_total_cnt = decimal.Parse(dataTableB.Rows[0][colIdx["CGSL"]].ToString());
                // Every row is visited, but the i > 0 test keeps row 0 out of the list, which
                // gives the same result as the A parser's offset loop. The entity created for row
                // 0 is discarded.
                for (int i = 0; i < dataTableB.Rows.Count; i++)
                {
                    mergeinfo = new mergeHoldingInfoEntity();
                    if (i > 0)
                    {
                        mergeinfo.holder_name = dataTableB.Rows[i][colIdx["ZQZHMC"]].ToString().Replace("#", "").Replace("*", "").Trim();
                        mergeinfo.certificate_id = dataTableB.Rows[i][colIdx["ZJDM"]].ToString();
                        mergeinfo.min_security_account = dataTableB.Rows[i][colIdx["ZQZH"]].ToString().Trim();
                        mergeinfo.holding_cnt = decimal.Parse(dataTableB.Rows[i][colIdx["CGSL"]].ToString());
                        mergeinfo.holding_cnt_ratio = double.Parse(dataTableB.Rows[i][colIdx["CGBL"]].ToString());
                        mergeinfo.current_address = dataTableB.Rows[i][colIdx["TXDZ"]].ToString();
                        mergeinfo.telephone = dataTableB.Rows[i][colIdx["DHHM"]].ToString();
                        mergeinfo.postal_code = dataTableB.Rows[i][colIdx["YZBM"]].ToString();
                        mergeHoldingInfoListB.Add(mergeinfo);
                    }
                }
                m_Logger.Info("深市B股文件按字段取出 结束");
                m_Logger.Info("深市B股文件排序去重 开始");
                //排序--去重
                mergeHoldingInfoListB = mergeHoldingInfoListB.OrderBy(mB => mB.holder_name)
                                                             .ThenBy(mB => mB.certificate_id)
                                                             .ThenBy(mB => mB.min_security_account).ToList();
                // Same sort-and-fold as the A list: equal name and certificate add up holding_cnt
                // and holding_cnt_ratio, and i-- re-checks the merged row.
                for (int i = 0; i < mergeHoldingInfoListB.Count() - 1; i++)
                {
                    if (mergeHoldingInfoListB.ElementAt(i + 1).holder_name.Equals(mergeHoldingInfoListB.ElementAt(i).holder_name)
                        && mergeHoldingInfoListB.ElementAt(i + 1).certificate_id.Equals(mergeHoldingInfoListB.ElementAt(i).certificate_id))
                    {
                        mergeHoldingInfoListB.ElementAt(i).holding_cnt = mergeHoldingInfoListB.ElementAt(i).holding_cnt + mergeHoldingInfoListB.ElementAt(i + 1).holding_cnt;
                        mergeHoldingInfoListB.ElementAt(i).holding_cnt_ratio = mergeHoldingInfoListB.ElementAt(i).holding_cnt_ratio + mergeHoldingInfoListB.ElementAt(i + 1).holding_cnt_ratio;
                        mergeHoldingInfoListB.RemoveAt(i + 1);
                        i--;
                    }
                }
                m_Logger.Info("深市B股文件排序去重 结束");
                m_Logger.Info(String.Format("深市B股文件数据插入数据库 开始 去重后总共{0}{1}", mergeHoldingInfoListB.Count().ToString(), "条数据"));
                dao.insertMergeHoldingInfo(id, "1", mergeHoldingInfoListB); // 1：B股
                m_Logger.Info("深市B股文件数据插入数据库 结束");
            }
            else
            {
                // B was not imported, so the saved B path and totals are restored for the final
                // writes.
                if (roster != null)
                {
                    FileBPath = roster.b_import_roster_url;
                }
                if (hoding != null)
                {
                    holdinginfo.b_account_cnt = hoding.b_account_cnt;
                    holdinginfo.b_authorized_date = hoding.b_authorized_date;
                    holdinginfo.b_natural_personal_account_cnt = hoding.b_natural_personal_account_cnt;
                    holdinginfo.b_natural_personal_holding_cnt = hoding.b_natural_personal_holding_cnt;
                    holdinginfo.b_organization_account_cnt = hoding.b_organization_account_cnt;
                    holdinginfo.b_organization_holding_cnt = hoding.b_organization_holding_cnt;
                    holdinginfo.b_total_cnt = hoding.b_total_cnt;
                }
            }
        }
        /// <summary>
        /// A Shanghai A table mixes record types in column 0: "801" rows are holders and "802"
        /// carries the totals. Row 0 column 2 must match a_code, else it throws flag 4. When "A" is
        /// absent, only the saved A totals are copied into holdinginfo.
        /// </summary>
        private void ShangHaiAFile(string id, string sABFlg, string FileAPath, DataTable dataTableA, rosterPathEntity roster, globleInfoEntity globleinfo, holdingTotalInfoEntity hoding, List<mergeHoldingInfoEntity> mergeHoldingInfoListA, meetingInfoEntity meetingInfo, Window window)
        {
            // 沪市A股文件
            if (sABFlg.Contains("A"))
            {
                if (window != null)
                {
                    WaittingDlgHelper.SetWaitDialogTitle(window, "正在进行：沪市A股文件解析中..");
                }
                m_Logger.Info("沪市A股文件解析开始");
                // The security code is read by position (column 2 of row 0), not by column name.
                string ssimc = dataTableA.Rows[0][2].ToString();
                m_Logger.Info("沪市A股文件解析证券代码：" + ssimc);
                if (!Context.companyCodeTest.Contains(Context.companycode) && !Utility.ToDBC(ssimc.Trim()).Equals(Utility.ToDBC(globleinfo.a_code.Trim())))
                {
                    m_Logger.Info("沪市A股文件错误");
                    errorFlg = 4;
                    throw new Exception();
                }

                // CHECK股权登记日
                for (int i = 0; i < dataTableA.Columns.Count; i++)
                {
                    // The date is checked against the QYDJR column in row 0 and uses the same
                    // Q0024 question as the Shenzhen A check.
                    if (dataTableA.Columns[i].ColumnName == "QYDJR" && meetingInfo.a_register_date != null)
                    {
                        //.net获取日期,取得DBF文件登记日
                        DateTime meetingRegDate = DateTime.ParseExact(meetingInfo.a_register_date.Replace("-", "").Replace("/", ""), "yyyyMMdd", CultureInfo.CurrentCulture);
                        DateTime dbfVerifyDate = DateTime.ParseExact(dataTableA.Rows[0][i].ToString().Trim().Replace("-", "").Replace("/", ""), "yyyyMMdd", CultureInfo.CurrentCulture);
                        TimeSpan diffDay = meetingRegDate - dbfVerifyDate;
                        if (diffDay.Days != 0)
                        {
                            MessageBoxResult returnStr = Utility.showMessageAsync(MessageInfo.getMessageInfo("Q0024"), Constant.MESSAGE_BUTTONS.YESNO, "温馨提示");
                            if (returnStr.Equals(MessageBoxResult.No))
                            {
                                break;
                            }
                            errorFlg = 3;
                            throw new Exception();
                        }
                    }
                }
                m_Logger.Info("沪市A股文件按字段取出 开始");
                // colIdx maps the fifteen recognised names. A holder or total row that needs a
                // missing name throws KeyNotFoundException, which ends as flag 6.
                Dictionary<string, int> colIdx = new Dictionary<string, int>();
                for (int i = 0; i < dataTableA.Columns.Count; i++)
                {
                    m_Logger.Info("沪市A股文件名册列头：" + dataTableA.Columns[i].ColumnName);
                    //股权登记日
                    if (dataTableA.Columns[i].ColumnName == "QYDJR")
                    {
                        colIdx.Add("QYDJR", i);
                    }
                    //持有人名称
                    else if (dataTableA.Columns[i].ColumnName == "CYRMC")
                    {
                        colIdx.Add("CYRMC", i);
                    }
                    //证券账户号码
                    else if (dataTableA.Columns[i].ColumnName == "ZQZHHM")
                    {
                        colIdx.Add("ZQZHHM", i);
                    }
                    //证件号码
                    else if (dataTableA.Columns[i].ColumnName == "ZJHM")
                    {
                        colIdx.Add("ZJHM", i);
                    }
                    //持有数量
                    else if (dataTableA.Columns[i].ColumnName == "CYSL")
                    {
                        colIdx.Add("CYSL", i);
                    }
                    //持有比例
                    else if (dataTableA.Columns[i].ColumnName == "CYBL")
                    {
                        colIdx.Add("CYBL", i);
                    }
                    //通讯地址
                    else if (dataTableA.Columns[i].ColumnName == "TXDZ")
                    {
                        colIdx.Add("TXDZ", i);
                    }
                    //联系电话
                    else if (dataTableA.Columns[i].ColumnName == "LXDH")
                    {
                        colIdx.Add("LXDH", i);
                    }
                    //邮政编码
                    else if (dataTableA.Columns[i].ColumnName == "YZBM")
                    {
                        colIdx.Add("YZBM", i);
                    }
                    //证券总数量
                    else if (dataTableA.Columns[i].ColumnName == "ZQZSL")
                    {
                        colIdx.Add("ZQZSL", i);
                    }
                    //前100名个人持有合计
                    else if (dataTableA.Columns[i].ColumnName == "QZGRCYHJ")
                    {
                        colIdx.Add("QZGRCYHJ", i);
                    }
                    //机构持有合计
                    else if (dataTableA.Columns[i].ColumnName == "JGCYHJ")
                    {
                        colIdx.Add("JGCYHJ", i);
                    }
                    //证号数
                    else if (dataTableA.Columns[i].ColumnName == "ZHS")
                    {
                        colIdx.Add("ZHS", i);
                    }
                    //前100名个人户合计
                    else if (dataTableA.Columns[i].ColumnName == "QZGRHSHJ")
                    {
                        colIdx.Add("QZGRHSHJ", i);
                    }
                    //机构户合计
                    else if (dataTableA.Columns[i].ColumnName == "JGHSHJ")
                    {
                        colIdx.Add("JGHSHJ", i);
                    }
                }

                // The loop starts at row 0, because the record type, not the position, decides
                // what each row is. Rows of any type other than "801" or "802" are ignored.
                for (int i = 0; i < dataTableA.Rows.Count; i++)
                {
                    mergeinfo = new mergeHoldingInfoEntity();
                    if ("801".Equals(dataTableA.Rows[i][0].ToString().Trim()))
                    {
                        // Names have "#" and "*" removed before the merge, as in the Shenzhen
                        // parsers; certificate_id is kept untrimmed.
                        mergeinfo.holder_name = dataTableA.Rows[i][colIdx["CYRMC"]].ToString().Replace("#", "").Replace("*", "").Trim();
                        mergeinfo.certificate_id = dataTableA.Rows[i][colIdx["ZJHM"]].ToString();
                        mergeinfo.min_security_account = dataTableA.Rows[i][colIdx["ZQZHHM"]].ToString().Trim();
                        mergeinfo.holding_cnt = decimal.Parse(dataTableA.Rows[i][colIdx["CYSL"]].ToString());
                        mergeinfo.holding_cnt_ratio = double.Parse(dataTableA.Rows[i][colIdx["CYBL"]].ToString());
                        mergeinfo.current_address = dataTableA.Rows[i][colIdx["TXDZ"]].ToString();
                        mergeinfo.telephone = dataTableA.Rows[i][colIdx["LXDH"]].ToString();
                        mergeinfo.postal_code = dataTableA.Rows[i][colIdx["YZBM"]].ToString();
                        mergeHoldingInfoListA.Add(mergeinfo);
                    }
                    else if ("802".Equals(dataTableA.Rows[i][0].ToString().Trim()))
                    {
                        //登记总户数
                        holdinginfo.a_account_cnt = decimal.Parse(dataTableA.Rows[i][colIdx["ZHS"]].ToString());
                        //股权登记日
                        holdinginfo.a_authorized_date = dataTableA.Rows[i][colIdx["QYDJR"]].ToString().Trim();
                        m_Logger.Info("沪市A股文件解析股权登记日：" + holdinginfo.a_authorized_date);
                        //自然人户户数 = 前100名个人户合计
                        holdinginfo.a_natural_personal_account_cnt = long.Parse(dataTableA.Rows[i][colIdx["QZGRHSHJ"]].ToString());
                        //自然人户持股数=前100名个人持有合计
                        holdinginfo.a_natural_personal_holding_cnt = decimal.Parse(dataTableA.Rows[i][colIdx["QZGRCYHJ"]].ToString());
                        // 机构户户数 = 机构户合计
                        holdinginfo.a_organization_account_cnt = decimal.Parse(dataTableA.Rows[i][colIdx["JGHSHJ"]].ToString());
                        //机构户持股数=机构持有合计
                        holdinginfo.a_organization_holding_cnt = decimal.Parse(dataTableA.Rows[i][colIdx["JGCYHJ"]].ToString());
                        //总股本 = 证券总数量
                        holdinginfo.a_total_cnt = decimal.Parse(dataTableA.Rows[i][colIdx["ZQZSL"]].ToString());

                    }
                }
                m_Logger.Info("沪市A股文件按字段取出 结束");
                m_Logger.Info("沪市A股文件排序去重 开始");
                //排序--去重
                mergeHoldingInfoListA = mergeHoldingInfoListA.OrderBy(mA => mA.holder_name)
                                                             .ThenBy(mA => mA.certificate_id)
                                                             .ThenBy(mA => mA.min_security_account).ToList();
                // Same sort-and-fold: adjacent rows with equal name and certificate add their
                // counts and ratios, and i-- re-checks the merged row.
                for (int i = 0; i < mergeHoldingInfoListA.Count() - 1; i++)
                {
                    if (mergeHoldingInfoListA.ElementAt(i + 1).holder_name.Equals(mergeHoldingInfoListA.ElementAt(i).holder_name)
                        && mergeHoldingInfoListA.ElementAt(i + 1).certificate_id.Equals(mergeHoldingInfoListA.ElementAt(i).certificate_id))
                    {
                        mergeHoldingInfoListA.ElementAt(i).holding_cnt = mergeHoldingInfoListA.ElementAt(i).holding_cnt + mergeHoldingInfoListA.ElementAt(i + 1).holding_cnt;
                        mergeHoldingInfoListA.ElementAt(i).holding_cnt_ratio = mergeHoldingInfoListA.ElementAt(i).holding_cnt_ratio + mergeHoldingInfoListA.ElementAt(i + 1).holding_cnt_ratio;
                        mergeHoldingInfoListA.RemoveAt(i + 1);
                        i--;
                    }
                }
                m_Logger.Info("沪市A股文件排序去重 结束");
                m_Logger.Info(String.Format("沪市A股文件数据插入数据库 开始 去重后总共{0}{1}", mergeHoldingInfoListA.Count().ToString(), "条数据"));
                // Inserted as type "0", the same A code the Shenzhen A parser uses.
                dao.insertMergeHoldingInfo(id, "0", mergeHoldingInfoListA); // 0：A股
                m_Logger.Info("沪市A股文件数据插入数据库 结束");
            }
            else
            {
                if (roster != null)
                {
                    FileAPath = roster.a_import_roster_url;
                }
                // The saved A totals are copied into holdinginfo so the final total insert keeps
                // them.
                if (hoding != null)
                {
                    holdinginfo.a_account_cnt = hoding.a_account_cnt;
                    holdinginfo.a_authorized_date = hoding.a_authorized_date;
                    holdinginfo.a_natural_personal_account_cnt = hoding.a_natural_personal_account_cnt;
                    holdinginfo.a_natural_personal_holding_cnt = hoding.a_natural_personal_holding_cnt;
                    holdinginfo.a_organization_account_cnt = hoding.a_organization_account_cnt;
                    holdinginfo.a_organization_holding_cnt = hoding.a_organization_holding_cnt;
                    holdinginfo.a_total_cnt = hoding.a_total_cnt;
                }
            }
        }
    }
}
