/*
 * Imports network-vote detail spreadsheets for the current meeting. Files picked in a dialog are
 * added to the caller's lists. Archives are then extracted and each .xls name is validated, and
 * the rows are parsed into per-record DTOs that are sorted, grouped by voter and motion, and
 * checked for conflicting, excessive or avoided votes. Filler records are added for motions left
 * unvoted, and everything is written in one transaction. ImportMain runs these steps in a fixed
 * order, because grouping relies on the sort and the checks rely on the grouping, and it publishes
 * progress percentages between them. A stop event sets closeFlg through CloseEvent, and each step
 * reports failure as an integer code that ImportMain passes back unchanged, 0 meaning success.
 */
using Prism.Events;
using System;
using System.Collections.Generic;
using System.IO;
using System.Data;
using System.Linq;
using SolnoLor.Business.Common;
using SolnoLor.Business.DAO.Dialogs;
using SolnoLor.Business.DTO.Dialogs;
using SolnoLor.Business.DTO.MTGProgress;
using SolnoLor.Business.Entity.SingleTable;
using SolnoLor.Business.Views.Dialogs;
using SolnoLor.Business.ViewModels.Dialogs;
using SolnoLor.Business.Entity.MTGProgress;
using SolnoLor.Business.Converters.Framework;
using System.Text.RegularExpressions;
using System.Collections.ObjectModel;
using System.Windows;
using VOCore.Services;
using SolnoLor.Business.Entity.MTGInfo;
using System.Globalization;
using VOUI.Controls;
using SolnoLor.Business.Common.Services;


namespace SolnoLor.Business.Services.Dialogs
{
    /// <summary>
    /// 网络投票导入
    /// </summary>
    class NetDetailImportService : ViewModelBase
    {
        /// <summary>
        /// 导入At_Vote窗体
        /// </summary>
        private Window window;

        /// <summary>
        /// 网络投票导入创建数据库访问对象
        /// </summary>
        private NetDetailImportDAO dao = new NetDetailImportDAO();

        /// <summary>
        /// 用来判断导入是否被中断的标志量
        /// </summary>
        private bool closeFlg;

        /// <summary>
        /// 网络投票名册数字大小的正则常量
        /// </summary>
        private string number = @"\d+";

        /// <summary>
        /// 设置导入文件列表
        /// </summary>
        /// <param name="_ds"></param>
        /// <param name="FileUrlList"></param>
        /// <param name="fileDataInfo"></param>
        /// <returns></returns>
        internal int setFileUrlList(IDialogService _ds, ref List<string> FileUrlList, ref ObservableCollection<MTGProgressNetDetailFileInfoDTO> fileDataInfo)
        {

            // Returns 2 when the file dialog yields no list, 1 when a chosen file is held open
            // elsewhere (its bare name is left in Context.FileOpenInfo for the caller), and 0
            // otherwise. FileUrlList and fileDataInfo belong to the caller and are only appended
            // to, so repeated calls add to earlier selections.
            m_Logger.Info("选择文件窗体 开始");
            // 获取选择的文件
            List<string> tmpUrlList = _ds.ExecuteMultiFileDialog(null, "XLS文件与ZIP文件|*.xls;*.zip|XLS文件|*.xls|ZIP文件|*.zip");

            if (tmpUrlList == null)
            {
                return 2;
            }

            foreach (var url in tmpUrlList)
            {
                // 报警被打开的文件
                if (ComFileOpenVerify.FileIsUsed(url))
                {
                    Context.FileOpenInfo = Path.GetFileNameWithoutExtension(url);
                    return 1;
                }
                // 追加选择的原本不存在的文件
                int count = FileUrlList.Where(f => Path.GetFileNameWithoutExtension(f).Equals(Path.GetFileNameWithoutExtension(url))).Count();

                // A path carrying the other share class's marker ends the loop. For an A-share
                // meeting a path containing "-B", and for a B-share meeting one containing "-A",
                // leaves the foreach, so that file and every later selected one are not added
                // while 0 is still returned.
                if (Context.a_b_distinguish == ((int)Constant.A_B_SHARES_TYPE.A_SHARES).ToString())
                {
                    if (url.Contains("-B"))
                    {
                        break;
                    }
                }
                else if (
                    Context.a_b_distinguish == ((int)Constant.A_B_SHARES_TYPE.B_SHARES).ToString())
                {
                    if (url.Contains("-A"))
                    {
                        break;
                    }
                }
                // count is the number of listed paths whose name without extension equals this
                // one, so a.xls and a.zip count as the same entry. Only a new name is added,
                // together with a display row holding the full file name and the current time.
                if (count == 0)
                {
                    FileUrlList.Add(url);
                    MTGProgressNetDetailFileInfoDTO mpdti = new MTGProgressNetDetailFileInfoDTO();
                    mpdti.file_name = System.IO.Path.GetFileName(url);
                    mpdti.import_time = DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss");
                    fileDataInfo.Add(mpdti);
                }
            }
            m_Logger.Info(string.Format("选择文件窗体 结束 选择了{0}个文件", FileUrlList.Count()));
            return 0;
        }

        /// <summary>
        /// 导入预处理
        /// </summary>
        /// <param name="_im"></param>
        /// <param name="fileUrlList"></param>
        /// <param name="ndisList"></param>
        /// <param name="ndicList"></param>
        /// <returns></returns>
        public int ImportMain(ImportService _im, List<string> fileUrlList, ref List<MTGProgressNetDetailImportShareDTO> ndisList, ref List<NetDetailImportConflictDTO> ndicList)
        {

            // The two ref lists are replaced here, so whatever the caller passed in is discarded.
            // On success ndisList holds the grouped voters and ndicList the conflict rows that
            // were saved. The other lists are working sets that the steps below fill and read.
            List<MTGProgressNetDetailFileInfoDTO> dtoList = new List<MTGProgressNetDetailFileInfoDTO>();
            ndisList = new List<MTGProgressNetDetailImportShareDTO>();
            List<MTGProgressNetDetailImportDTO> entityList = new List<MTGProgressNetDetailImportDTO>();
            ndicList = new List<NetDetailImportConflictDTO>();
            List<holderVoteDetailEntity> hvList = new List<holderVoteDetailEntity>();
            List<motionInfoEntity> miList = new List<motionInfoEntity>();
            List<AvoidVoterDTO> avList = new List<AvoidVoterDTO>();

            int result = 0;
            m_Logger.Info("文件预处理部分 开始");
            // setImport builds one descriptor per .xls. analyzeDbfData turns rows into records and
            // loads the avoid-voter, motion and existing vote lists. detailDataSort orders the
            // records so dbfDataModule can group adjacent ones, and dbfDataCheck then marks
            // invalid votes inside the groups. repairVoteCheck adds filler records and conflicts
            // last, before saving.
            result = this.setImport(_im, fileUrlList, dtoList);
            // Progress uses fixed percentages: 5 after preprocessing, then a few points per tick
            // while rows are parsed, then 28, 41, 46, 68, 97 and finally 100 after a successful
            // save.
            EventAggregator.GetEvent<UpdateProgressChangedEvent>().Publish(5.0f);

            m_Logger.Info("文件预处理部分 结束");
            if (result != 0)
            {
                return result;
            }

            m_Logger.Info("文件明细解析部分 开始");
            result = this.analyzeDbfData(_im, dtoList, ref entityList, ref avList, ref miList, ref hvList);
            if (result != 0)
            {
                return result;
            }
            // Subscribing CloseEvent lets a StopMotionImportEvent set closeFlg. When the flag is
            // set, the import returns 9 before the next step starts, and the same
            // subscribe-and-check pattern repeats between all later steps.
            EventAggregator.GetEvent<StopMotionImportEvent>().Subscribe(this.CloseEvent);
            if (this.closeFlg)
            {
                return 9;
            }
            EventAggregator.GetEvent<UpdateProgressChangedEvent>().Publish(28.0f);
            m_Logger.Info("文件明细解析部分 结束");

            this.detailDataSort(ref entityList);
            EventAggregator.GetEvent<UpdateProgressChangedEvent>().Publish(41.0f);

            EventAggregator.GetEvent<StopMotionImportEvent>().Subscribe(this.CloseEvent);
            if (this.closeFlg)
            {
                return 9;
            }
            m_Logger.Info("数据模块化部分 开始");
            this.dbfDataModule(entityList, ref ndisList);
            EventAggregator.GetEvent<UpdateProgressChangedEvent>().Publish(46.0f);

            EventAggregator.GetEvent<StopMotionImportEvent>().Subscribe(this.CloseEvent);
            if (this.closeFlg)
            {
                return 9;
            }
            m_Logger.Info("数据模块化部分 结束");

            m_Logger.Info("争议票检查部分 开始");
            // dbfDataCheck edits the grouped records in place and returns the same list instance
            // it was given.
            ndisList = this.dbfDataCheck(ndisList, ref entityList, avList);
            m_Logger.Info("争议票检查部分 结束");

            EventAggregator.GetEvent<UpdateProgressChangedEvent>().Publish(68.0f);

            EventAggregator.GetEvent<StopMotionImportEvent>().Subscribe(this.CloseEvent);
            if (this.closeFlg)
            {
                return 9;
            }
            m_Logger.Info("投票人检查部分 开始");
            // 决议投主体检查
            this.repairVoteCheck(ndisList, ref entityList, ref ndicList, avList, miList, hvList);
            m_Logger.Info("投票人检查部分 结束");

            EventAggregator.GetEvent<UpdateProgressChangedEvent>().Publish(97.0f);

            EventAggregator.GetEvent<StopMotionImportEvent>().Subscribe(this.CloseEvent);
            if (this.closeFlg)
            {
                return 9;
            }
            // A failed save is rolled back and ends the import with code 1 before 100% progress.
            result = saveDBManage(ndisList, ndicList);
            if (result != 0)
            {
                return result;
            }

            // A stop received at this point still returns 9, even though saveDBManage has already
            // committed the data.
            EventAggregator.GetEvent<UpdateProgressChangedEvent>().Publish(100.0f);
            EventAggregator.GetEvent<StopMotionImportEvent>().Subscribe(this.CloseEvent);
            if (this.closeFlg)
            {
                return 9;
            }
            return result;
        }

        /// <summary>
        /// 导入预处理
        /// </summary>
        /// <param name="im"></param>
        /// <param name="fileUrlList"></param>
        /// <param name="dtoList"></param>
        /// <returns></returns>
        public int setImport(ImportService im, List<string> fileUrlList, List<MTGProgressNetDetailFileInfoDTO> dtoList)
        {
            // Gathers .xls paths, taken directly or extracted from zip archives, checks every file
            // name and appends one descriptor per file to dtoList. Returns 7 when extraction fails
            // or no .xls remains, 2 on repeated names, 1 or 3 on name mismatches, and 0 otherwise.
            List<string> fileNameList = new List<string>();

            List<string> tmpList = new List<string>();

            // 将zip文件解压至C:\MIVALIN\TMP\ZIP\
            for (int i = 0; i < fileUrlList.Count(); i++)
            {
                if (".zip".Equals(System.IO.Path.GetExtension(fileUrlList[i]).ToLower()))
                {
                    m_Logger.Info(string.Format("文件预处理 导入Zip文件：{0}", fileUrlList[i]));

                    DateTime dateTime = DateTime.Now;
                    string date = dateTime.ToString("yyyyMMddhhmmssffff");

                    // Each archive gets its own folder named from the current time down to
                    // ten-thousandths of a second, so archives holding equal inner names do not
                    // overwrite each other. The folders sit under C:\MIVALIN\TMP\, which
                    // analyzeDbfData clears through deleteFile after a full parse.
                    string decompressionPath = @"C:\MIVALIN\TMP\ZIP\" + date + @"\";
                    try
                    {
                        // Any extraction failure, whatever its cause, ends preprocessing with 7.
                        SharpZip.DecomparessFile(fileUrlList[i], decompressionPath);
                    }
                    catch
                    {
                        m_Logger.Info("文件预处理 导入Zip文件 错误信息：解压缩文件出现异常（不支持RAR）");
                        return 7;
                    }

                    // Directory.GetFiles without a search option lists only the top folder, so
                    // .xls files in subfolders of an archive are not picked up. The extension test
                    // ignores case.
                    string[] strFile = Directory.GetFiles(decompressionPath);
                    foreach (string file in strFile)
                    {
                        if (".xls".Equals(System.IO.Path.GetExtension(file).ToLower()))
                        {
                            tmpList.Add(file);
                        }
                    }
                }
                else if (".xls".Equals(System.IO.Path.GetExtension(fileUrlList[i]).ToLower()))
                {
                    m_Logger.Info(string.Format("文件预处理 导入Xls文件：{0}", fileUrlList[i]));
                    tmpList.Add(fileUrlList[i]);
                }
            }

            if (tmpList.Count == 0)
            {
                return 7;
            }

            for (int i = 0; i < tmpList.Count(); i++)
            {
                fileNameList.Add(System.IO.Path.GetFileName(tmpList[i]));
            }

            // 检查文件名重复
            m_Logger.Info("文件预处理 检查文件名重复Check 开始");
            // Names are compared with their extension, across directly chosen and extracted files.
            // A file chosen directly and also found inside a zip therefore counts as a repeat.
            // Example: x.xls, x.xls and y.xls give 2 distinct names out of 3, so 2 is returned.
            int dis = fileNameList.Distinct().Count();
            if (dis < fileNameList.Count())
            {
                return 2;
            }
            m_Logger.Info("文件预处理 检查文件名重复Check 结束");

            m_Logger.Info("文件预处理 提取文件信息 开始");
            // 循环处理所选的每一个文件
            for (int i = 0; i < tmpList.Count(); i++)
            {
                // 文件名
                string tmp = "";
                MTGProgressNetDetailFileInfoDTO dto = new MTGProgressNetDetailFileInfoDTO();
                tmp = System.IO.Path.GetFileNameWithoutExtension(tmpList[i]);
                dto.file_name = tmp;

                // 公司简称检查
                if (!Context.companyCodeTest.Contains(Context.companycode))
                {
                    // The name checks run only when the current company code is not in
                    // Context.companyCodeTest. The text before the first '(' must equal
                    // Context.companySimpleName, and a name without '(' fails with 1.
                    if (tmp.Contains("("))
                    {
                        if (Context.companySimpleName != tmp.Substring(0, tmp.IndexOf("(")))
                        {
                            m_Logger.Info("文件预处理 提取文件信息 错误信息：文件简称不匹配");
                            return 1;
                        }
                    }
                    else
                    {
                        m_Logger.Info("文件预处理 提取文件信息 错误信息：文件名称错误，匹配不到'（'。");
                        return 1;
                    }

                    // 公司代码检查
                    if (tmp.Contains("-"))
                    {
                        // The first run of digits in the text before the first '-' must equal the
                        // company code, else 3 is returned. Example: for a name like
                        // Abc(123456)-A..., the prefix is Abc(123456) and the match is 123456.
                        if (Context.companycode != Regex.Match(tmp.Substring(0, tmp.IndexOf('-')), number).ToString())
                        {
                            m_Logger.Info("文件预处理 提取文件信息 错误信息：文件代码不匹配");
                            return 3;
                        }
                    }
                    else
                    {
                        m_Logger.Info("文件预处理 提取文件信息 错误信息：文件名称错误，匹配不到'-'。");
                        return 1;
                    }
                }

                // AB股种类
                if (tmp.Contains("-A"))
                {
                    // "-A" is tested before "-B", so a name containing both counts as A and gets
                    // a_b_flg 0. A B-share name gets 1, and a name with neither marker fails with
                    // 1.
                    dto.a_b_flg = 0;
                }
                else if (tmp.Contains("-B"))
                {
                    dto.a_b_flg = 1;
                }
                else
                {
                    m_Logger.Info("文件预处理 提取文件信息 错误信息：文件名称错误，匹配不到AB股区分。");
                    return 1;
                }

                // 议案区分
                if (tmp.Contains("普通议题"))
                {
                    // The topic kind decides how analyzeDbfData reads the file: an ordinary topic
                    // gets file_type 0 and a cumulative topic 2. A name matching neither fails
                    // with 1.
                    dto.file_type = 0;
                }
                else if (tmp.Contains("累计议题"))
                {
                    dto.file_type = 2;
                }
                else
                {
                    m_Logger.Info("文件预处理 提取文件信息 错误信息：文件名称错误，匹配不到议案类型。");
                    return 1;
                }
                // file_url keeps the full path, either the extracted copy or the original, for
                // ReadDBF. file_name is the bare name used in messages and stored as each record's
                // file_source.
                dto.file_url = tmpList[i];
                DateTime dateTime = DateTime.Now;
                dto.import_time = dateTime.ToString("yyyy-MM-dd hh:mm:ss");

                dtoList.Add(dto);
                m_Logger.Info(string.Format("文件预处理 提取文件信息 处理文件：{0}", tmp));

            }
            dtoList = dtoList.OrderBy(dt => dt.a_b_flg).ThenBy(dt => dt.file_type).ThenBy(dt => dt.file_name).ToList();

            m_Logger.Info(string.Format("文件预处理 处理后文件个数：{0}", dtoList.Count()));

            m_Logger.Info("文件预处理 提取文件信息 结束");
            return 0;
        }

        /// <summary>
        /// 解析Dbf文件数据
        /// </summary>
        /// <param name="im"></param>
        /// <param name="dtoList"></param>
        /// <param name="entityList"></param>
        /// <param name="avList"></param>
        /// <param name="miList"></param>
        /// <param name="hvList"></param>
        /// <returns></returns>
        private int analyzeDbfData(ImportService im, List<MTGProgressNetDetailFileInfoDTO> dtoList, ref List<MTGProgressNetDetailImportDTO> entityList
            , ref List<AvoidVoterDTO> avList, ref List<motionInfoEntity> miList, ref List<holderVoteDetailEntity> hvList)
        {
            // 是否是名册转换错误
            bool isMotion = true;
            // isMotion picks the return code in the catch below. An exception thrown while it is
            // true gives 8: this covers the meeting lookup, reading and header handling, an empty
            // table, and each row's parsing up to its motion node lookup. An exception after a
            // row's node has been found gives 1.
            try
            {
                // 获取会议召开时间
                meetingInfoEntity mieti = dao.selectMeetinginfo(Context.currentMeetingID);
                int ratio = 0;
                // 进度计长
                int k = 20 / dtoList.Count();

                m_Logger.Info("文件明细解析 提取明细数据 开始");
                // 遍历所有文件
                for (int i = 0; i < dtoList.Count(); i++)
                {
                    // 加载文件
                    m_Logger.Info("文件明细解析 读取DBF 开始");
                    DataTable dt = im.ReadDBF(dtoList[i].file_url);
                    // 进度条计算标度
                    int m = dt.Rows.Count / k;
                    m_Logger.Info("文件明细解析 读取DBF 结束");

                    // 区分存储判断条件量
                    m_Logger.Info("文件明细解析 锁定列头 开始");
                    // hmp maps each column header to its index so rows can be read by name.
                    // Dictionary.Add throws on a repeated header, which ends in the catch.
                    Dictionary<string, int> hmp = new Dictionary<string, int>();
                    //  遍历列头
                    for (int k1 = 0; k1 < dt.Columns.Count; k1++)
                    {
                        hmp.Add(dt.Columns[k1].ColumnName, k1);
                    }
                    m_Logger.Info("文件明细解析 锁定列头 结束");

                    // 累计文件时的列头
                    if (dtoList[i].file_type == 2)
                    {
                        // Cumulative files must provide 表决股份, while ordinary files need 表决数 and
                        // 表决结果. The other eight headers are common to both, and a missing header
                        // returns 4.
                        if (!hmp.Keys.Contains("股东代码") || !hmp.Keys.Contains("股东姓名") || !hmp.Keys.Contains("股东证件号")
                            || !hmp.Keys.Contains("出席股数") || !hmp.Keys.Contains("表决股份")
                            || !hmp.Keys.Contains("议题号") || !hmp.Keys.Contains("子议题号")
                            || !hmp.Keys.Contains("表决方式") || !hmp.Keys.Contains("表决时间"))
                        {
                            m_Logger.Info("文件明细解析 根据列头判断文件是否正确 错误信息:累计文件列头不正确");
                            return 4;
                        }
                    }
                    // 普通文件时的列头
                    else
                    {
                        if (!hmp.Keys.Contains("股东代码") || !hmp.Keys.Contains("股东姓名") || !hmp.Keys.Contains("股东证件号")
                            || !hmp.Keys.Contains("出席股数") || !hmp.Keys.Contains("表决数")
                            || !hmp.Keys.Contains("议题号") || !hmp.Keys.Contains("子议题号")
                            || !hmp.Keys.Contains("表决结果") || !hmp.Keys.Contains("表决方式") || !hmp.Keys.Contains("表决时间"))
                        {
                            m_Logger.Info("文件明细解析 根据列头判断文件是否正确 错误信息:普特文件列头不正确");
                            return 4;
                        }
                    }
                    

                    string voteTime = "";
                    // Only the first row's vote time is compared with the meeting date; later rows
                    // are not checked. An empty value returns 4.
                    if (dt.Rows[0][hmp["表决时间"]] != null)
                    {
                        voteTime = dt.Rows[0][hmp["表决时间"]].ToString();
                    }
                    else
                    {
                        m_Logger.Info("文件明细解析 名册时间与会议召开时间判断 错误信息：匹配不到表决时间");
                        return 1;
                    }
                    
                    m_Logger.Info(string.Format("文件明细解析 文件明细部分表决时间：{0}", voteTime));
                    if ("".Equals(voteTime) || null == voteTime)
                    {
                        m_Logger.Info("文件明细解析 名册时间与会议召开时间判断 错误信息：表决时间为空");
                        return 4;
                    }
                    m_Logger.Info(string.Format("文件明细解析 当前的会议召开时间：{0}", mieti.conven_date));
                    // 差值判断
                    if (!string.IsNullOrEmpty(mieti.conven_date))
                    {
                        // When the meeting has no conven_date, the comparison is skipped.
                        // Otherwise separators are stripped so both dates parse as yyyyMMdd; for
                        // the vote time colons are removed too and only the part before the first
                        // space is kept. days is the meeting date minus the vote date, so a vote
                        // on the meeting day (0) or the day before (1) passes, and any other gap
                        // asks the user.
                        DateTime meetingTime = DateTime.ParseExact(mieti.conven_date.Replace("-", "").Replace("/", ""), "yyyyMMdd", CultureInfo.CurrentCulture);
                        DateTime fileVoteTime = DateTime.ParseExact(voteTime.Replace("-", "").Replace("/", "").Replace(":", "").Split(' ')[0], "yyyyMMdd", CultureInfo.CurrentCulture);
                        TimeSpan days = meetingTime.Subtract(fileVoteTime);
                        if (days.Days != 1 && days.Days != 0)
                        {
                            VOUI.Controls.MessageBoxResult res = Utility.showMessageAsync(MessageInfo.getMessageInfo("Q0022", dtoList[i].file_name),
                                                                    VOUI.Controls.MessageBoxButton.YesNo, "温馨提示", "确认", "取消", "是", "否");
                            // With the dialog's answer, Cancel or Yes ends the import with 6. Any
                            // other answer continues with this file.
                            if (res.Equals(VOUI.Controls.MessageBoxResult.Cancel) || res.Equals(VOUI.Controls.MessageBoxResult.Yes))
                            {
                                m_Logger.Info("文件明细解析 名册时间与会议召开时间判断 错误信息：时间差大于一天且选择了否");
                                return 6;
                            }
                        }

                    }
                    m_Logger.Info("文件明细解析 名册时间与会议召开时间判断 结束");

                    // 名册数据保存至内存（账号相同且议题号相同）
                    m_Logger.Info("文件明细解析 名册数据保存至内存 开始");
                    for (int j = 0; j < dt.Rows.Count; j++)
                    {
                        isMotion = true;
                        // The stop flag is checked before every row, so a stop request ends
                        // parsing mid-file with 9.
                        EventAggregator.GetEvent<StopMotionImportEvent>().Subscribe(this.CloseEvent);
                        if (this.closeFlg)
                        {
                            return 9;
                        }
                        MTGProgressNetDetailImportDTO entity = new MTGProgressNetDetailImportDTO();
                        entity.meeting_id = Context.currentMeetingID;
                        // Text fields are trimmed. Holder name, certificate id and the
                        // descriptor's share class later form the voter key for grouping,
                        // avoid-voter matching and conflict lookups.
                        entity.holder_name = dt.Rows[j][hmp["股东姓名"]].ToString().Trim();
                        entity.certificate_id = dt.Rows[j][hmp["股东证件号"]].ToString().Trim();
                        entity.a_b_distinguish = dtoList[i].a_b_flg;
                        entity.min_security_account = dt.Rows[j][hmp["股东代码"]].ToString().Trim();
                        entity.attend_cnt = decimal.Parse(dt.Rows[j][hmp["出席股数"]].ToString().Trim());
                        entity.vote_time = dt.Rows[j][hmp["表决时间"]].ToString().Trim();
                        // 保存相关的议案小议案节点
                        MTGInfoMotionInfoNodeEntity no;
                        if (dtoList[i].file_type == 2)
                        {
                            // Motion numbers come from the integer codes, scaled by 0.001 and
                            // formatted with two decimals. Cumulative files use 子议题号 and ordinary
                            // files use 议题号. Example: 3000 gives "3.00" and 3010 gives "3.01".
                            no = Context.rootNodeMotion.findNodeByMotionNO((double.Parse(dt.Rows[j][hmp["子议题号"]].ToString()) * 0.001).ToString("F2")).info;
                        }
                        else
                        {
                            no = Context.rootNodeMotion.findNodeByMotionNO((double.Parse(dt.Rows[j][hmp["议题号"]].ToString()) * 0.001).ToString("F2")).info;
                        }

                        // From here on, a failure in this row returns 1 instead of 8.
                        isMotion = false;

                        // 将节点相关信息存储
                        entity.motion_type = no.motion_type;
                        entity.motion_id = no.motion_id;

                        // 累计投票场合
                        if (entity.motion_type == (int)Constant.MotionType.Cumulative)
                        {
                            // The branch follows the node's motion_type, not the file's type. A
                            // cumulative row has no agree, oppose or abstain result: its 表决股份
                            // becomes both vote_count and the agree count, 议题号 gives the parent
                            // number and 子议题号 the sub-motion number.
                            entity.vote_result = null;
                            entity.holder_account_oppose_cnt = null;
                            entity.holder_account_waiver_cnt = null;
                            entity.holder_account_agree_cnt = decimal.Parse(dt.Rows[j][hmp["表决股份"]].ToString().Trim());
                            entity.vote_count = decimal.Parse(dt.Rows[j][hmp["表决股份"]].ToString().Trim());
                            entity.total_father_motion_no = (double.Parse(dt.Rows[j][hmp["议题号"]].ToString()) * 0.001).ToString("F2");
                            entity.motion_no = (double.Parse(dt.Rows[j][hmp["子议题号"]].ToString()) * 0.001).ToString("F2");
                        }
                        // 累计投票以外的场合
                        else
                        {
                            // Ordinary rows keep the whole motion number in total_father_motion_no
                            // and use "0" as motion_no, so sorting and grouping see one key per
                            // motion. 表决数 becomes vote_count.
                            entity.vote_count = decimal.Parse(dt.Rows[j][hmp["表决数"]].ToString().Trim());
                            entity.total_father_motion_no = (double.Parse(dt.Rows[j][hmp["议题号"]].ToString()) * 0.001).ToString("F2");
                            entity.motion_no = "0";

                            // 同意文件名记入
                            if (dt.Rows[j][hmp["表决结果"]].ToString().Trim('\0').Trim() == "同意")
                            {
                                // NUL characters and whitespace are trimmed before comparing. A
                                // plain result maps to vote_result 1 for 同意, 0 for 反对 and 2 for
                                // 弃权, each with collection_account_flg 0. A result matching none
                                // of the four forms leaves vote_result and the per-choice counts
                                // unset.
                                entity.vote_result = 1;
                                entity.collection_account_flg = 0;
                            }
                            // 反对文件名记入
                            else if (dt.Rows[j][hmp["表决结果"]].ToString().Trim('\0').Trim() == "反对")
                            {
                                entity.vote_result = 0;
                                entity.collection_account_flg = 0;
                            }
                            // 弃权文件名记入
                            else if (dt.Rows[j][hmp["表决结果"]].ToString().Trim('\0').Trim() == "弃权")
                            {
                                entity.vote_result = 2;
                                entity.collection_account_flg = 0;
                            }
                            // 集合记入
                            else if (dt.Rows[j][hmp["表决结果"]].ToString().Trim('\0').Trim().Contains("股"))
                            {
                                // A result containing 股 holds a count per choice. It is split on 股
                                // and the piece after the last 股 is ignored; the first run of
                                // digits in each piece goes to the count named in it. Example:
                                // 同意100股反对50股 splits into 同意100, 反对50 and an empty tail, giving
                                // agree 100 and oppose 50, with waiver left null.
                                entity.vote_result = null;
                                entity.collection_account_flg = 1;
                                string[] result = dt.Rows[j][hmp["表决结果"]].ToString().Trim('\0').Trim().Split('股');
                                for (int count = 0; count < result.Count() - 1; count++)
                                {
                                    if (result[count].Contains("同意"))
                                    {
                                        entity.holder_account_agree_cnt = decimal.Parse(Regex.Match(result[count], number).ToString());
                                    }
                                    else if (result[count].Contains("反对"))
                                    {
                                        entity.holder_account_oppose_cnt = decimal.Parse(Regex.Match(result[count], number).ToString());
                                    }
                                    else if (result[count].Contains("弃权"))
                                    {
                                        entity.holder_account_waiver_cnt = decimal.Parse(Regex.Match(result[count], number).ToString());
                                    }
                                }
                            }
                        }
                        // 有现场投票
                        if (dt.Rows[j][hmp["表决方式"]].ToString().Trim('\0').Trim() == "现场投票")
                        {
                            // Any row marked 现场投票 ends the import with 5. 互联网投票 sets vote_mode 1
                            // and 交易系统投票 sets 2; any other text leaves vote_mode unset.
                            m_Logger.Info("文件明细解析 存在现场投票场合");
                            return 5;
                        }
                        // 网络方式判断
                        else if (dt.Rows[j][hmp["表决方式"]].ToString().Trim('\0').Trim() == "互联网投票")
                        {
                            entity.vote_mode = 1;
                        }
                        // 交易系统投票
                        else if (dt.Rows[j][hmp["表决方式"]].ToString().Trim('\0').Trim() == "交易系统投票")
                        {
                            entity.vote_mode = 2;
                        }

                        // Every parsed row starts as a normal, non-repair vote. dbfDataCheck may
                        // later mark it invalid, and repairVoteCheck adds the repair records.
                        entity.file_id = dtoList[i].file_id;
                        entity.discard_vote_flg = Constant.IF_INVALID_TICKET.NORMAL_TICKET;
                        entity.discard_vote_cause = null;
                        entity.repair_vote_flg = Constant.IF_REPAIR_TICKET.repair_ticket_no;

                        entity.file_source = dtoList[i].file_name;

                        entityList.Add(entity);
                        // 进度计算
                        if (j >= m)
                        {
                            // m doubles after each tick, so ticks come at rows m, 2m, 4m and so
                            // on. Each tick adds one point to a ratio kept across files, and the
                            // value published is 5 plus ratio. Example: m = 50 ticks at rows 50,
                            // 100, 200 and 400.
                            ratio++;
                            m = m + m;
                            EventAggregator.GetEvent<UpdateProgressChangedEvent>().Publish(5 + ratio);
                        }
                    }
                    m_Logger.Info("文件明细解析 名册数据保存至内存 结束");
                }
                m_Logger.Info("文件明细解析 取得回避表决人时点");
                // These lookups run after all files are read. Each DAO method is called twice,
                // once for the null test and once for the list, and a null result leaves the
                // caller's empty list in place.
                if (dao.selectAvoidVoter(Context.currentMeetingID)!=null)
                {
                    avList = dao.selectAvoidVoter(Context.currentMeetingID).ToList();
                }
                m_Logger.Info("文件明细解析 取得议案信息时点");
                if (dao.selectMotionInfo(Context.currentMeetingID)!=null)
                {
                    miList = dao.selectMotionInfo(Context.currentMeetingID).ToList();
                }
                m_Logger.Info("文件明细解析 取得股东投票明细时点");
                if (dao.selectHolderVoteDetail(Context.currentMeetingID)!=null)
                {
                    hvList = dao.selectHolderVoteDetail(Context.currentMeetingID).ToList();
                }
                
                // Clearing C:\MIVALIN\TMP\ also removes the folders made for extracted archives.
                // It runs only after every file was parsed, because each early return skips it.
                deleteFile(@"C:\MIVALIN\TMP\");
            }
            // 名册转换时可能产生错误
            catch
            {
                if (isMotion)
                {
                    return 8;
                }
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// 数据按投票人排序
        /// </summary>
        /// <param name="entityList"></param>
        private void detailDataSort(ref List<MTGProgressNetDetailImportDTO> entityList)
        {
            m_Logger.Info(string.Format("文件明细数据排序 开始 共：{0}条数据", entityList.Count()));
            // The order brings all records of one holder together, by share class, name and
            // certificate id, then by motion numbers, then by vote time and mode. dbfDataModule
            // depends on this because it only merges adjacent records. Motion numbers are compared
            // as strings.
            entityList = entityList.OrderBy(et => et.a_b_distinguish)
                .ThenBy(et => et.holder_name)
                .ThenBy(et => et.certificate_id)
                .ThenBy(et => et.total_father_motion_no)
                .ThenBy(et => et.motion_no)
                .ThenBy(et => et.vote_time)
                .ThenBy(et => et.vote_mode).ToList();
            m_Logger.Info("文件明细数据排序 结束");
        }

        /// <summary>
        /// 数据模块化
        /// </summary>
        /// <param name="entityList"></param>
        /// <param name="ndisList"></param>
        private void dbfDataModule(List<MTGProgressNetDetailImportDTO> entityList, ref List<MTGProgressNetDetailImportShareDTO> ndisList)
        {
            // Walks the sorted records once. It builds one share DTO per run of records with the
            // same name, certificate id and share class, and within it one NetDetailImportDTO per
            // run of the same parent and sub-motion numbers; ndis and ndi point at the current
            // groups. Example: records (P, 1.00), (P, 1.00), (P, 2.00), (Q, 1.00) give two voters,
            // the first holding groups of two and one records.
            MTGProgressNetDetailImportShareDTO ndis = null;
            NetDetailImportDTO ndi = null;

            m_Logger.Info(string.Format("数据模块化 数据解析 开始 共：{0}条数据", entityList.Count()));
            for (int i = 0; i < entityList.Count(); i++)
            {
                // The first record, and every change of holder, opens a new voter group. Its
                // attend_cnt comes from that record and voter_identification starts at 1;
                // repairVoteCheck sets it to 0 for voters with no valid vote.
                if (i == 0)
                {
                    ndis = new MTGProgressNetDetailImportShareDTO();
                    ndis.holder_name = entityList[i].holder_name;
                    ndis.certificate_id = entityList[i].certificate_id;
                    ndis.a_b_distinguish = entityList[i].a_b_distinguish;
                    ndis.voter_identification = 1;
                    ndis.attend_cnt = entityList[i].attend_cnt;
                    ndis.ndiList = new List<NetDetailImportDTO>();
                    ndi = new NetDetailImportDTO();
                    // The group's motion_no is the sub-motion number for cumulative motions and
                    // the whole motion number otherwise. This is the value that the avoid-voter
                    // and motion lists are compared with later.
                    if (entityList[i].motion_type == (int)Constant.MotionType.Cumulative)
                    {
                        ndi.motion_no = entityList[i].motion_no;
                    }
                    else
                    {
                        ndi.motion_no = entityList[i].total_father_motion_no;
                    }
                    ndi.mniList = new List<MTGProgressNetDetailImportDTO>();
                    ndi.mniList.Add(entityList[i]);
                    ndis.ndiList.Add(ndi);
                    ndisList.Add(ndis);
                }
                else if (entityList[i].holder_name.Equals(entityList[i - 1].holder_name)
                    && entityList[i].certificate_id.Equals(entityList[i - 1].certificate_id)
                    && entityList[i].a_b_distinguish == entityList[i - 1].a_b_distinguish)
                {
                    // Only the two number fields are compared, so records that differ just in vote
                    // time or mode fall into the same motion group, where dbfDataCheck handles the
                    // repeats.
                    if (entityList[i].motion_no == entityList[i - 1].motion_no && entityList[i].total_father_motion_no == entityList[i - 1].total_father_motion_no)
                    {
                        ndis.ndiList[ndis.ndiList.Count - 1].mniList.Add(entityList[i]);
                    }
                    else
                    {
                        ndi = new NetDetailImportDTO();
                        if (entityList[i].motion_type == (int)Constant.MotionType.Cumulative)
                        {
                            ndi.motion_no = entityList[i].motion_no;
                        }
                        else
                        {
                            ndi.motion_no = entityList[i].total_father_motion_no;
                        }
                        ndi.mniList = new List<MTGProgressNetDetailImportDTO>();
                        ndi.mniList.Add(entityList[i]);
                        ndis.ndiList.Add(ndi);
                    }
                }
                else
                {
                    ndis = new MTGProgressNetDetailImportShareDTO();
                    ndis.holder_name = entityList[i].holder_name;
                    ndis.certificate_id = entityList[i].certificate_id;
                    ndis.a_b_distinguish = entityList[i].a_b_distinguish;
                    ndis.voter_identification = 1;
                    ndis.attend_cnt = entityList[i].attend_cnt;
                    ndis.ndiList = new List<NetDetailImportDTO>();
                    ndi = new NetDetailImportDTO();
                    if (entityList[i].motion_type == (int)Constant.MotionType.Cumulative)
                    {
                        ndi.motion_no = entityList[i].motion_no;
                    }
                    else
                    {
                        ndi.motion_no = entityList[i].total_father_motion_no;
                    }
                    ndi.mniList = new List<MTGProgressNetDetailImportDTO>();
                    ndi.mniList.Add(entityList[i]);
                    ndis.ndiList.Add(ndi);
                    ndisList.Add(ndis);
                }
            }
            m_Logger.Info(string.Format("数据模块化 数据解析 结束 共：{0}条数据", ndisList.Count()));
        }

        /// <summary>
        /// 数据识别
        /// </summary>
        /// <param name="ndisList"></param>
        /// <param name="entityList"></param>
        /// <param name="avList"></param>
        /// <returns></returns>
        private List<MTGProgressNetDetailImportShareDTO> dbfDataCheck(List<MTGProgressNetDetailImportShareDTO> ndisList, ref List<MTGProgressNetDetailImportDTO> entityList, List<AvoidVoterDTO> avList)
        {
            // Works per voter and then per motion group, mostly on the first record of each group.
            // Repeated votes are reduced to one record, avoided motions are marked invalid with
            // cause 1, and cumulative sub-motions under one parent are checked together against
            // seats times attend_cnt. ndisList is edited in place.
            m_Logger.Info("争议票检查 数据逐条检查 开始");
            // 一人每种账户
            for (int k = 0; k < ndisList.Count; k++)
            {
                // These values track the current cumulative parent: subscribe holds the indexes of
                // its sub-motion groups, voteCountSum the shares cast, urlCount the sub-motions
                // voted on, totalNumSum the parent's select_person_num and subCount the shares
                // allowed. totalNo holds the parent number, and a change in it resets the others.
                List<int> subscribe = null;
                decimal voteCountSum = 0;
                decimal urlCount = 0;
                decimal totalNumSum = 0;
                decimal subCount = 0;
                decimal? discardVoteCause = null;

                string totalNo = "";
                // 一议题（累计时为总议题）
                for (int i = 0; i < ndisList[k].ndiList.Count; i++)
                {
                    decimal holderAccountAgreeCnt = 0;
                    decimal holderAccountOpposeCnt = 0;
                    decimal holderAccountWaiverCnt = 0;

                    // Records whose vote_mode differs from the group's first record are marked
                    // invalid with cause 0, so only the first record's channel counts. Example:
                    // internet, trading system, internet keeps the first and third records valid.
                    for (int j = 1; j < ndisList[k].ndiList[i].mniList.Count; j++)
                    {
                        // 按网络投票方式归类
                        if (ndisList[k].ndiList[i].mniList[j].vote_mode != ndisList[k].ndiList[i].mniList[0].vote_mode)
                        {
                            ndisList[k].ndiList[i].mniList[j].discard_vote_flg = Constant.IF_INVALID_TICKET.INVALID_TICKET;
                            ndisList[k].ndiList[i].mniList[j].discard_vote_cause = 0;
                        }
                    }
                    // 按网络投票方式归类后存在不同场合
                    if (ndisList[k].ndiList[i].mniList.Where(nd => nd.discard_vote_flg == Constant.IF_INVALID_TICKET.NORMAL_TICKET).Count() > 1)
                    {
                        // 同意、反对、弃权归类
                        for (int j = 0; j < ndisList[k].ndiList[i].mniList.Count; j++)
                        {
                            // When several valid records remain, they are merged into the first
                            // one. Aggregate records add their per-choice counts, plain ones add
                            // vote_count to their choice, and each valid record after the first is
                            // removed, with j stepping back so the next record is not skipped.
                            // Invalid records stay in the list.
                            if (ndisList[k].ndiList[i].mniList[j].discard_vote_flg != Constant.IF_INVALID_TICKET.INVALID_TICKET)
                            {
                                if (ndisList[k].ndiList[i].mniList[j].vote_result == null)
                                {
                                    holderAccountAgreeCnt += ComDecisNullServices.getDecimalDataIn(ndisList[k].ndiList[i].mniList[j].holder_account_agree_cnt);
                                    holderAccountOpposeCnt += ComDecisNullServices.getDecimalDataIn(ndisList[k].ndiList[i].mniList[j].holder_account_oppose_cnt);
                                    holderAccountWaiverCnt += ComDecisNullServices.getDecimalDataIn(ndisList[k].ndiList[i].mniList[j].holder_account_waiver_cnt);
                                }
                                else if (ndisList[k].ndiList[i].mniList[j].vote_result == 1)
                                {
                                    holderAccountAgreeCnt += ndisList[k].ndiList[i].mniList[j].vote_count;
                                }
                                else if (ndisList[k].ndiList[i].mniList[j].vote_result == 0)
                                {
                                    holderAccountOpposeCnt += ndisList[k].ndiList[i].mniList[j].vote_count;
                                }
                                else if (ndisList[k].ndiList[i].mniList[j].vote_result == 2)
                                {
                                    holderAccountWaiverCnt += ndisList[k].ndiList[i].mniList[j].vote_count;
                                }
                                
                                // 将合并后的记录删除
                                if (j > 0)
                                {
                                    ndisList[k].ndiList[i].mniList.RemoveAt(j);
                                    j--;
                                }
                            }
                            // After merging, the first record becomes an aggregate record holding
                            // the summed counts. Its vote_count is the agree total for cumulative
                            // motions and 0 otherwise. These lines run on every pass, so the last
                            // pass leaves the final totals.
                            ndisList[k].ndiList[i].mniList[0].holder_account_agree_cnt = holderAccountAgreeCnt;
                            ndisList[k].ndiList[i].mniList[0].holder_account_oppose_cnt = holderAccountOpposeCnt;
                            ndisList[k].ndiList[i].mniList[0].holder_account_waiver_cnt = holderAccountWaiverCnt;
                            ndisList[k].ndiList[i].mniList[0].collection_account_flg = 1;
                            ndisList[k].ndiList[i].mniList[0].vote_result = null;
                            ndisList[k].ndiList[i].mniList[0].vote_count = ndisList[k].ndiList[i].mniList[0].motion_type == (int)Constant.MotionType.Cumulative ? holderAccountAgreeCnt : 0;
                        }
                        // Shares not cast become non_vote_cnt. Example: attend 200 with agree 100
                        // and oppose 50 gives non_vote_cnt 50. When the sums reach attend_cnt,
                        // nothing is set.
                        if ((holderAccountAgreeCnt + holderAccountOpposeCnt + holderAccountWaiverCnt) < ndisList[k].ndiList[i].mniList[0].attend_cnt)
                        {
                            ndisList[k].ndiList[i].mniList[0].non_vote_cnt = ndisList[k].ndiList[i].mniList[0].attend_cnt - (holderAccountAgreeCnt + holderAccountOpposeCnt + holderAccountWaiverCnt);
                        }
                    }
                    else
                    {
                        // 如果有同意反对弃权记录则改为集合记录
                        if (ndisList[k].ndiList[i].mniList[0].vote_result == null)
                        {
                            // A single aggregate or cumulative record gets non_vote_cnt equal to
                            // attend_cnt minus its three counts.
                            holderAccountAgreeCnt = ComDecisNullServices.getDecimalDataIn(ndisList[k].ndiList[i].mniList[0].holder_account_agree_cnt);
                            holderAccountOpposeCnt = ComDecisNullServices.getDecimalDataIn(ndisList[k].ndiList[i].mniList[0].holder_account_oppose_cnt);
                            holderAccountWaiverCnt = ComDecisNullServices.getDecimalDataIn(ndisList[k].ndiList[i].mniList[0].holder_account_waiver_cnt);
                            ndisList[k].ndiList[i].mniList[0].non_vote_cnt = ndisList[k].ndiList[i].mniList[0].attend_cnt - (holderAccountAgreeCnt + holderAccountOpposeCnt + holderAccountWaiverCnt);
                        }
                        else if (ndisList[k].ndiList[i].mniList[0].vote_count < ndisList[k].ndiList[i].mniList[0].attend_cnt)
                        {
                            // A single plain vote that covers fewer shares than attend_cnt is
                            // turned into an aggregate record. Example: attend 1000 with agree 600
                            // gives agree_cnt 600, non_vote_cnt 400, collection_account_flg 1 and
                            // vote_result null. A vote covering all shares stays plain.
                            if (ndisList[k].ndiList[i].mniList[0].vote_result == 1)
                            {
                                ndisList[k].ndiList[i].mniList[0].holder_account_agree_cnt = ndisList[k].ndiList[i].mniList[0].vote_count;
                            }
                            else if (ndisList[k].ndiList[i].mniList[0].vote_result == 0)
                            {
                                ndisList[k].ndiList[i].mniList[0].holder_account_oppose_cnt = ndisList[k].ndiList[i].mniList[0].vote_count;
                            }
                            else if (ndisList[k].ndiList[i].mniList[0].vote_result == 2)
                            {
                                ndisList[k].ndiList[i].mniList[0].holder_account_waiver_cnt = ndisList[k].ndiList[i].mniList[0].vote_count;
                            }
                            ndisList[k].ndiList[i].mniList[0].non_vote_cnt = ndisList[k].ndiList[i].mniList[0].attend_cnt - ndisList[k].ndiList[i].mniList[0].vote_count;
                            ndisList[k].ndiList[i].mniList[0].collection_account_flg = 1;
                            ndisList[k].ndiList[i].mniList[0].vote_result = null;
                        }
                    }

                    // 回避表决判断
                    if (avList.Where(av => av.holder_name == ndisList[k].holder_name
                        && av.certificate_id == ndisList[k].certificate_id
                        && av.a_b_distinguish == ndisList[k].a_b_distinguish
                        && av.motion_no == ndisList[k].ndiList[i].motion_no).Count() > 0)
                    {
                        // A voter listed for avoidance on this motion, matched by name,
                        // certificate id, share class and group motion number, has the group's
                        // first record marked invalid with cause 1. The cumulative tally below is
                        // skipped for that group.
                        ndisList[k].ndiList[i].mniList[0].discard_vote_flg = Constant.IF_INVALID_TICKET.INVALID_TICKET;
                        ndisList[k].ndiList[i].mniList[0].discard_vote_cause = 1;
                    }
                    // 根据股东账户进行议案表决数检查
                    else
                    {
                        // 将累计投票类表决票表决数统计累积至本次，再取得议案总表决权数
                        if (ndisList[k].ndiList[i].mniList[0].motion_type == (int)Constant.MotionType.Cumulative)
                        {
                            // A new parent number restarts the tally. The first sub-motion's
                            // shares start the sum, urlCount starts at 1, and the allowance is the
                            // parent node's select_person_num (0 when no node is found) times
                            // attend_cnt. Later sub-motions add their shares, and count as one
                            // more sub-motion when they received any, until a cause is found.
                            if (ndisList[k].ndiList[i].mniList[0].total_father_motion_no != totalNo)
                            {
                                subscribe = new List<int>();
                                voteCountSum = ndisList[k].ndiList[i].mniList[0].vote_count;
                                urlCount = 1;
                                totalNo = ndisList[k].ndiList[i].mniList[0].total_father_motion_no;
                                totalNumSum = Context.rootNodeMotion.findNodeByMotionNO(ndisList[k].ndiList[i].mniList[0].total_father_motion_no) == null ? 0 : Context.rootNodeMotion.findNodeByMotionNO(ndisList[k].ndiList[i].mniList[0].total_father_motion_no).info.select_person_num;
                                subCount = totalNumSum * ndisList[k].ndiList[i].mniList[0].attend_cnt;
                                discardVoteCause = null;
                            }
                            else if (discardVoteCause == null)
                            {
                                voteCountSum += ndisList[k].ndiList[i].mniList[0].vote_count;
                                if (ndisList[k].ndiList[i].mniList[0].vote_count != 0)
                                {
                                    urlCount += 1;
                                }
                            }

                            // Voting on more sub-motions than there are seats gives cause 3, and
                            // exceeding the share allowance gives cause 2, which wins when both
                            // hold. Example: 3 seats and attend 100 allow 300 shares; votes of
                            // 150, 100 and 80 sum to 330, giving cause 2.
                            if (urlCount > totalNumSum)
                            {
                                discardVoteCause = 3;
                            }
                            if (voteCountSum > subCount)
                            {
                                discardVoteCause = 2;
                            }

                            subscribe.Add(i);

                            // At the last sub-motion of a parent, found by the next group's parent
                            // number or by the end of the list, the first record of every
                            // collected group is marked invalid with the found cause. One excess
                            // therefore voids the whole parent's votes.
                            if ((i != ndisList[k].ndiList.Count - 1 && ndisList[k].ndiList[i + 1].mniList[0].total_father_motion_no != totalNo) || i == ndisList[k].ndiList.Count - 1)
                            {
                                if (subscribe != null && discardVoteCause != null)
                                {
                                    for (int j = 0; j < subscribe.Count; j++)
                                    {
                                        ndisList[k].ndiList[subscribe[j]].mniList[0].discard_vote_flg = Constant.IF_INVALID_TICKET.INVALID_TICKET;
                                        ndisList[k].ndiList[subscribe[j]].mniList[0].discard_vote_cause = ComDecisNullServices.getDecimalDataIn(discardVoteCause);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            m_Logger.Info("争议票检查 数据逐条检查 结束");
            return ndisList;
        }

        /// <summary>
        /// 议案投票人差异检查
        /// </summary>
        /// <param name="ndisList"></param>
        /// <param name="entityList"></param>
        /// <param name="ndicList"></param>
        /// <param name="avList"></param>
        /// <param name="miList"></param>
        /// <param name="hvList"></param>
        private void repairVoteCheck(List<MTGProgressNetDetailImportShareDTO> ndisList, ref List<MTGProgressNetDetailImportDTO> entityList, ref List<NetDetailImportConflictDTO> ndicList
            , List<AvoidVoterDTO> avList, List<motionInfoEntity> miList, List<holderVoteDetailEntity> hvList)
        {
            // For each voter, the first group whose first record is valid supplies attend_cnt and
            // the security account, and voters without one get voter_identification 0. The others
            // are checked against existing holder vote details for conflicts. Unless they appear
            // in the avoid list at all, they also receive filler repair records for motions they
            // did not vote on that need a vote.
            NetDetailImportConflictDTO ndic = new NetDetailImportConflictDTO();
            List<holderVoteDetailEntity> hvdeList = new List<holderVoteDetailEntity>();
            List<motionInfoEntity> miList0 = new List<motionInfoEntity>();
            // All filler records made in one run share this timestamp, written in 24-hour format.
            string nowTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            m_Logger.Info("投票人检查 投票人遍历 开始");
            // 遍历股东投票意向
            for (int i = 0; i < ndisList.Count(); i++)
            {
                int flg = 0;

                MTGProgressNetDetailImportDTO voterInfo = new MTGProgressNetDetailImportDTO();
                // 有无票（账号相同）
                for (int j = 0; j < ndisList[i].ndiList.Count; j++)
                {
                    // 有效票
                    if (ndisList[i].ndiList[j].mniList[0].discard_vote_flg == Constant.IF_INVALID_TICKET.NORMAL_TICKET)
                    {
                        voterInfo.attend_cnt = ndisList[i].ndiList[j].mniList[0].attend_cnt;
                        voterInfo.min_security_account = ndisList[i].ndiList[j].mniList[0].min_security_account;
                        flg = 1;
                        break;
                    }
                }

                if (flg == 1)
                {
                    // 投票人原本信息是否在简略投票人名单中存在(存在的场合股东要特意写在备注中)
                    hvdeList = hvList.Where(hl => hl.holder_name == ndisList[i].holder_name
                        && hl.certificate_id == ndisList[i].certificate_id
                        && hl.a_b_distinguish == ndisList[i].a_b_distinguish).ToList();

                    // An existing vote detail with the same name, certificate id and share class
                    // adds one conflict row for the voter, taken from the first match, with
                    // conflict_id left null.
                    if (hvdeList.Count > 0)
                    {
                        ndic = new NetDetailImportConflictDTO();
                        ndic.meeting_id = Context.currentMeetingID;
                        ndic.holder_name = hvdeList[0].holder_name;
                        ndic.certificate_id = hvdeList[0].certificate_id;
                        ndic.conflict_id = null;

                        ndicList.Add(ndic);
                    }

                    // miList1 starts as a copy of all motions. For each voted group, the first
                    // motion with the same number is removed, which leaves the motions this voter
                    // has no group for.
                    miList0 = new List<motionInfoEntity>();
                    List<motionInfoEntity> miList1 = new List<motionInfoEntity>();
                    // 议案信息转至miList1
                    for (int j = 0; j < miList.Count(); j++)
                    {
                        miList1.Add(miList[j]);
                    }
                    // 除去名册中出现过的议案号
                    for (int j = 0; j < ndisList[i].ndiList.Count(); j++)
                    {
                        for (int k = 0; k < miList1.Count(); k++)
                        {
                            if (miList1[k].motion_no == ndisList[i].ndiList[j].motion_no)
                            {
                                miList1.Remove(miList1[k]);
                                k--;
                                break;
                            }
                        }
                    }

                    // 投票人表决有效性的验证
                    if (avList.Count <= 0 || avList.Where(av => av.holder_name == ndisList[i].holder_name && av.certificate_id == ndisList[i].certificate_id && av.a_b_distinguish == ndisList[i].a_b_distinguish).Count() <= 0)
                    {
                        // 添加需要投票的议案
                        miList0 = miList1.Where(ml => ml.need_vote == 1 && ml.motion_no != ndisList[i].ndiList[0].motion_no).ToList();

                        for (int j = 0; j < miList0.Count(); j++)
                        {
                            MTGProgressNetDetailImportDTO entity = new MTGProgressNetDetailImportDTO();
                            entity.meeting_id = Context.currentMeetingID;
                            entity.holder_name = ndisList[i].holder_name;
                            entity.certificate_id = ndisList[i].certificate_id;
                            entity.a_b_distinguish = ndisList[i].a_b_distinguish;
                            entity.min_security_account = voterInfo.min_security_account;
                            entity.attend_cnt = voterInfo.attend_cnt;
                            entity.vote_time = nowTime;
                            entity.vote_mode = null;
                            // Filler records take their motion type from the motion tree. A
                            // cumulative sub-motion gets its parent's number, zero shares and no
                            // result. Any other motion gets its own number as parent, "0" as sub
                            // number and an abstain result (2), with vote_count and non_vote_cnt
                            // both equal to attend_cnt.
                            if (Context.rootNodeMotion.findNodeByMotionNO(miList0[j].motion_no).info.motion_type == (int)Constant.MotionType.Cumulative)
                            {
                                entity.total_father_motion_no = Context.rootNodeMotion.findNodeByMotionNO(miList0[j].motion_no).parentNode.info.motion_no;
                                entity.motion_no = miList0[j].motion_no;
                                entity.vote_count = 0;
                                entity.non_vote_cnt = 0;
                                entity.vote_result = null;
                            }
                            else
                            {
                                entity.total_father_motion_no = miList0[j].motion_no;
                                entity.motion_no = "0";
                                entity.vote_count = entity.attend_cnt;
                                entity.non_vote_cnt = entity.attend_cnt;
                                entity.vote_result = 2;
                            }

                            entity.motion_id = Context.rootNodeMotion.findNodeByMotionNO(miList0[j].motion_no).info.motion_id;
                            entity.collection_account_flg = null;
                            entity.holder_account_agree_cnt = null;
                            entity.holder_account_oppose_cnt = null;
                            entity.holder_account_waiver_cnt = null;

                            entity.discard_vote_cause = null;
                            entity.discard_vote_flg = Constant.IF_INVALID_TICKET.NORMAL_TICKET;
                            // repair_ticket_yes sets these apart from parsed rows. Each filler
                            // goes into a new group of its own appended to the voter, so
                            // saveDBManage receives it together with the voter's other groups.
                            entity.repair_vote_flg = Constant.IF_REPAIR_TICKET.repair_ticket_yes;
                            entity.motion_type = Context.rootNodeMotion.findNodeByMotionNO(miList0[j].motion_no).info.motion_type;

                            NetDetailImportDTO ndi = new NetDetailImportDTO();
                            ndi.mniList = new List<MTGProgressNetDetailImportDTO>();
                            ndi.motion_no = miList0[j].motion_no;
                            ndi.mniList.Add(entity);

                            ndisList[i].ndiList.Add(ndi);
                        }
                    }
                }
                // 无有效票
                else
                {
                    ndisList[i].voter_identification = 0;
                }
            }
            m_Logger.Info("投票人检查 投票人遍历 结束");
        }

        /// <summary>
        /// 定制保存数据到数据库的模式
        /// </summary>
        /// <param name="ndisList"></param>
        /// <param name="ndicList"></param>
        private int saveDBManage(List<MTGProgressNetDetailImportShareDTO> ndisList, List<NetDetailImportConflictDTO> ndicList)
        {
            try
            {
                // Existing network vote data is deleted and the new details, conflicts and voters
                // are written in one transaction. On any failure everything is rolled back and 1 is
                // returned.
                DBService.beginTrans();
                dao.deleteNetworkVoteInfo();
                dao.insertNetVoteDetail(ndisList);
                dao.insertLiveNetConflictManage(ndicList);
                dao.insertNetworkVoters(ndisList);
                DBService.commitTrans();
            }
            catch
            {
                DBService.rollbackTrans();
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// 清除tmp
        /// </summary>
        public void deleteFile(string fileUrlConstant)
        {
            // The last character of the path is dropped before use, so the argument must end with
            // a separator. Example: C:\MIVALIN\TMP\ becomes C:\MIVALIN\TMP, which is deleted with
            // all its contents and then recreated empty.
            DirectoryInfo folder = new DirectoryInfo(fileUrlConstant.Substring(0, fileUrlConstant.Count() - 1));
            folder.Delete(true);
            Directory.CreateDirectory(fileUrlConstant.Substring(0, fileUrlConstant.Count() - 1));
        }

        /// <summary>
        /// Creates the conflict-choice window and initializes its view model for the import case.
        /// It sets the active window as owner (null when none is active), keeps the window in the
        /// window field and blocks in ShowDialog until the window closes.
        /// </summary>
        public void toVotingChannelsConflictChoose()
        {
            window = new VotingChannelsConflictChoose();
            ((VotingChannelsConflictChooseViewModel)window.DataContext).Initializing("import");
            window.Owner = Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive);
            window.ShowDialog();
        }

        /// <summary>
        /// 释放之后给waitfor传值
        /// </summary>
        /// <param name="flg"></param>
        public void CloseEvent(bool flg)
        {
            // Stores the stop event's payload. ImportMain and analyzeDbfData return 9 at their
            // next check when it is true.
            closeFlg = flg;
        }
    }
}
