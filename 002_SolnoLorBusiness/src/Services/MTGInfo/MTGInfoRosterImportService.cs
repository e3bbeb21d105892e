/*
 * Imports up to three roster files for the current meeting. Each supplied path is checked for its
 * extension or name pattern and for whether the file is in use, then read into a DataTable. A flag
 * string records the market and which of the files were supplied. That flag is stored in
 * Context.sHABFlg and passed, with the tables and paths, to MTGInfoComImportService.dbfDataMerge.
 * The outcome is reported through ref errorFlg: 0 for success and 1 for any failure. Validation
 * failures show a message and return early.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows;
using VOCore.Services;
using SolnoLor.Business.Common;
using SolnoLor.Business.DAO.MTGInfo;
using SolnoLor.Business.Entity.SingleTable;

namespace SolnoLor.Business.Services.MTGInfo
{
    /// <summary>
    /// FoxPro文件导入处理类
    /// </summary>
    public class MTGInfoRosterImportService
    {
        #region 变量定义

        /// <summary>
        /// 导入画面DAO
        /// </summary>
        MTGInfoRosterImportDAO dao = new MTGInfoRosterImportDAO();

        /// <summary>
        /// The merge and the writing of the read tables are delegated to this service.
        /// </summary>
        MTGInfoComImportService comService = new MTGInfoComImportService();

        /// <summary>
        /// 取得log处理类
        /// </summary>
        public readonly log4net.ILog m_Logger = log4net.LogManager.GetLogger(typeof(BusinessModule));

        #endregion

        /// <summary>
        /// 导入文件处理
        /// </summary>
        /// <param name="FileAPath">A股FileA股东文件物理路径</param>
        /// <param name="FileBPath">A股FileB股东文件物理路径</param>
        /// <param name="FileCPath">A股FileC股东文件物理路径</param>
        /// <param name="_im">文件操作类</param>
        /// <param name="errorFlg">导入结果 0：正常 1：异常</param>
        /// <param name="window">画面</param>
        public void ImportFile(string FileAPath, string FileBPath, string FileCPath, ImportService _im, ref int errorFlg, Window window)
        {

            // An empty or null path skips that file: its DataTable stays new and empty, and its
            // letter is left out of the flag.
            m_Logger.Info("导入处理 开始");
            // 设置DBF表
            DataTable dtA = new DataTable();
            DataTable dtB = new DataTable();
            DataTable dtC = new DataTable();

            // 取得导入信息 判断是否是沪市文件
            globleInfoEntity globleEntity = dao.getGlobleinfo();

            // 取得上海和深证的区分
            string strABFlg = "";

            #region 验证文件是否打开

            // 验证文件是否打开
            m_Logger.Info("验证文件是否打开 开始");
            // A file passes if its extension is .dbf or its last three characters match this
            // pattern. The first character is a digit, "|" or a–c, the second is 0–3 and the third
            // is a digit, so a name ending "a15" is accepted. A path shorter than three characters
            // makes Remove throw, and the catch below reports E0015.
            string reg = @"^[0-9|a-c][0-3][0-9]";
            try
            {
                // A股大会 FileA文件存在
                if (!string.IsNullOrEmpty(FileAPath))
                {
                    if (!System.IO.Path.GetExtension(FileAPath).ToLower().Equals(".dbf") && !System.Text.RegularExpressions.Regex.IsMatch(FileAPath.Remove(0, FileAPath.Length - 3), reg))
                    {
                        Common.Utility.showMessageAsync(MessageInfo.getMessageInfo("E0015"));
                        errorFlg = 1;
                        return;
                    }
                    // A file that is already in use is rejected with E0011, which shows the name
                    // after the last backslash.
                    if (ComFileOpenVerify.FileIsUsed(FileAPath))
                    {
                        string[] arrPath = FileAPath.Split('\\');
                        Common.Utility.showMessageAsync(MessageInfo.getMessageInfo("E0011", new string[] { arrPath[arrPath.Length - 1] }));
                        errorFlg = 1;
                        return;
                    }
                    // DB文件转换成DataTable
                    dtA = _im.ReadDBF(FileAPath);
                    // The letters build up in A, B, C order, so supplying only the first and third
                    // files gives "AC".
                    strABFlg = "A";
                }
                // A股大会 FileB文件存在
                if (!string.IsNullOrEmpty(FileBPath))
                {
                    if (!System.IO.Path.GetExtension(FileBPath).ToLower().Equals(".dbf") && !System.Text.RegularExpressions.Regex.IsMatch(FileBPath.Remove(0, FileBPath.Length - 3), reg))
                    {
                        Common.Utility.showMessageAsync(MessageInfo.getMessageInfo("E0015"));
                        errorFlg = 1;
                        return;
                    }
                    if (ComFileOpenVerify.FileIsUsed(FileBPath))
                    {
                        string[] arrPath = FileBPath.Split('\\');
                        Common.Utility.showMessageAsync(MessageInfo.getMessageInfo("E0011", new string[] { arrPath[arrPath.Length - 1] }));
                        errorFlg = 1;
                        return;
                    }
                    // DB文件转换成DataTable
                    dtB = _im.ReadDBF(FileBPath);
                    strABFlg += "B";
                }
                // A股大会 FileC文件存在
                if (!string.IsNullOrEmpty(FileCPath))
                {
                    if (!System.IO.Path.GetExtension(FileCPath).ToLower().Equals(".dbf")  && !System.Text.RegularExpressions.Regex.IsMatch(FileCPath.Remove(0, FileCPath.Length - 3), reg))
                    {
                        Common.Utility.showMessageAsync(MessageInfo.getMessageInfo("E0015"));
                        errorFlg = 1;
                        return;
                    }
                    if (ComFileOpenVerify.FileIsUsed(FileCPath))
                    {
                        string[] arrPath = FileCPath.Split('\\');
                        Common.Utility.showMessageAsync(MessageInfo.getMessageInfo("E0011", new string[] { arrPath[arrPath.Length - 1] }));
                        errorFlg = 1;
                        return;
                    }
                    // DB文件转换成DataTable
                    dtC = _im.ReadDBF(FileCPath);
                    strABFlg += "C";
                }
                m_Logger.Info("验证文件是否打开 结束");
            }
            catch
            {
                // Any exception during validation or reading, including one from ReadDBF, is
                // reported as E0015 with errorFlg 1.
                Common.Utility.showMessageAsync(MessageInfo.getMessageInfo("E0015"));
                errorFlg = 1;
                return;
            }
            #endregion

            // 判断深沪AB股区分
            if (globleEntity.s_h_distinguish == 0)
            {
                // s_h_distinguish 0 adds the prefix "s" and any other value adds "h", so "h" with
                // the first two files gives "hAB".
                strABFlg = "s" + strABFlg;
            }
            else
            {
                strABFlg = "h" + strABFlg;
            }
            // 存入区分
            Context.sHABFlg = strABFlg;
            m_Logger.Info(string.Format("深沪AB股区分:{0}", strABFlg));

            // 导入结果
            errorFlg = comService.dbfDataMerge(dtA, dtB, dtC, FileAPath, FileBPath, FileCPath, Context.currentMeetingID, strABFlg, window);

            // Context.sHABFlg has already been set at this point, even if the merge fails. Any
            // nonzero merge result is reduced to 1.
            if (errorFlg != 0)
            {
                errorFlg = 1;
                return;
            }

            m_Logger.Info("导入处理 结束");
            errorFlg = 0;
            return;
        }
    }
}
