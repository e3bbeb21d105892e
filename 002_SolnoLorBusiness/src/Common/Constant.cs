/*
 * Holds the shared codes, flags and display strings of the business layer. It has numeric enums
 * whose values are stored and compared as integers, Chinese text constants shown to users, fixed
 * working folders, and the sheet and table numbering that the Excel summary import and export
 * depend on. Every member sits on Constant as a nested enum, constant or static field, so callers
 * reach them as Constant.X without an instance. MessageInfo reads message text and collection
 * accounts from ini files in the executing assembly's folder, filling numbered placeholders in
 * messages. Many members take implicit values, so an enum value often depends on every member
 * listed above it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SolnoLor.Business.Common
{
    /// <summary>
    /// 
    /// 公司代码定义类
    /// 1：分A股B股区分①②
    /// 2：显示议案显示①②
    /// 3：是否需要表决①②
    /// 7: 会议状态
    /// 8：列席人员签到 是否已签到
    /// 9：列席人员是否预登记
    /// 10：列席出席方式
    /// 11：已投出否
    /// 14：出席状态
    /// 15：本埠否
    /// 16：票数统计 已统计，未统计
    /// 17：会议进度
    /// 18：选举方式
    /// </summary>
    public class Constant
    {
        /// <summary>
        /// The constructor sets nothing; each member is a constant, a static field or a nested
        /// type, so an instance carries no state of its own.
        /// </summary>
        public Constant()
        {

        }
        #region 公司代码
        /// <summary>
        /// Members without an explicit value take the previous value plus one. COM_CODE_NEED_VOTE
        /// is 3 and COM_CODE_MUTEX_MOTION is 4. After the jump to 7 the run continues to
        /// COM_CODE_VOTE_STATUS at 11, and after 14 it ends at COM_CODE_LAWYER_CHANGE_FLAG at 19.
        /// Inserting a member mid-run shifts every later implicit number.
        /// </summary>
        public enum ComCodeType
        {
            /// <summary>
            /// 1：A:股B股区分
            /// </summary>
            COM_CODE_A_B_DISTINGUISH = 1,
            /// <summary>
            /// 2：议案类型
            /// </summary>
            COM_CODE_MOTION = 2,
            /// <summary>
            /// 3：是否需要表决①②
            /// </summary>
            COM_CODE_NEED_VOTE,
            /// <summary>
            /// 4：是否议题
            /// </summary>
            COM_CODE_MUTEX_MOTION,
            /// <summary>
            /// 7: 会议状态
            /// </summary>
            COM_CODE_MEETING_STATUS = 7,
            /// <summary>
            /// 8：是否已签到 是否已签到
            /// </summary>
            COM_CODE_SIGN,
            /// <summary>
            /// 9：是否预登记
            /// </summary>
            COM_CODE_PRE_REGISTRATION,
            /// <summary>
            /// 10：列席出席方式
            /// </summary>
            COM_CODE_ATTEND_TYPE,
            /// <summary>
            /// 11：投票状态
            /// </summary>
            COM_CODE_VOTE_STATUS,
            /// <summary>
            /// 14：出席状态
            /// </summary>
            COM_CODE_ATTEND_STATUS = 14,
            /// <summary>
            /// 15：本埠否
            /// </summary>
            COM_CODE_S_H_DISTINGUISH,
            /// <summary>
            /// 16：已统计否
            /// </summary>
            COM_CODE_VOTE_RESULT,
            /// <summary>
            /// 17：会议进度
            /// </summary>
            COM_CODE_MEETING_PROCESS,
            /// <summary>
            /// 18：选举方式
            /// </summary>
            COM_CODE_ELECTION_TYPE,
            /// <summary>
            /// 19：律所是否变更
            /// </summary>
            COM_CODE_LAWYER_CHANGE_FLAG
        }
        #endregion
        #region ID定义
        /// <summary>
        /// Each value is written out, running without gaps from 1 to 37. The UI group ends at 21,
        /// RP covers 22–26, UI_COM 27–29 and NET 30–37, so reordering lines does not change any
        /// number.
        /// </summary>
        public enum FunctionID
        {
            SHMTG_UI_001 = 1,
            SHMTG_UI_002 = 2,
            SHMTG_UI_003 = 3,
            SHMTG_UI_004 = 4,
            SHMTG_UI_005 = 5,
            SHMTG_UI_006 = 6,
            SHMTG_UI_007 = 7,
            SHMTG_UI_008 = 8,
            SHMTG_UI_009 = 9,
            SHMTG_UI_010 = 10,
            SHMTG_UI_011 = 11,
            SHMTG_UI_012 = 12,
            SHMTG_UI_013 = 13,
            SHMTG_UI_014 = 14,
            SHMTG_UI_015 = 15,
            SHMTG_UI_016 = 16,
            SHMTG_UI_017 = 17,
            SHMTG_UI_018 = 18,
            SHMTG_UI_019 = 19,
            SHMTG_UI_020 = 20,
            SHMTG_UI_021 = 21,
            SHMTG_RP_001 = 22,
            SHMTG_RP_002 = 23,
            SHMTG_RP_003 = 24,
            SHMTG_RP_004 = 25,
            SHMTG_RP_005 = 26,
            SHMTG_UI_COM_001 = 27,
            SHMTG_UI_COM_002 = 28,
            SHMTG_UI_COM_003 = 29,
            SHMTG_NET_001 = 30,
            SHMTG_NET_002 = 31,
            SHMTG_NET_003 = 32,
            SHMTG_NET_004 = 33,
            SHMTG_NET_005 = 34,
            SHMTG_NET_006 = 35,
            SHMTG_NET_007 = 36,
            SHMTG_NET_008 = 37
        }
        #endregion

        #region 会议基本信息类
        /// <summary>
        /// 会议状态
        /// </summary>
        public enum MEETING_STATUS
        {
            /// <summary>
            /// Implicit numbering gives MEETING_ESTABLISH 0 through MEETING_FILE_FINISH 5, in
            /// listed order.
            /// </summary>
            MEETING_ESTABLISH = 0,
            MEETING_APPROVE,
            MEETING_NOTICE,
            MEETING_CONVENE,
            MEETING_FILE,
            MEETING_FILE_FINISH
        }
        /// <summary>
        /// 会议进度
        /// </summary>
        public enum MEETING_PROCESS
        {
            /// <summary>
            /// Values rise in listed order with gaps, so a numeric comparison follows the sequence.
            /// NETWORK_VOTE at 225 fits between VOTE_INPUT at 220 and VOTE_TOTAL at 230 without
            /// renumbering its neighbours.
            /// </summary>
            NOTSTARTED = 0,

            BASIC_INFO = 110,

            ROSTER_IMPORT = 120,

            MOTION_INFO = 130,

            ATTEND_REGISTER = 140,

            LIVE_SIGN = 210,

            VOTE_INPUT = 220,

            NETWORK_VOTE = 225,

            VOTE_TOTAL = 230
        }

        public enum ELECTION_TYPE
        {
            EQUAL_ELECTION,
            DIFFERENCE_ELECTION
        }
        /// <summary>
        /// 重复议案 是否重复
        /// </summary>
        public enum MutexMotion
        {
            General,
            Mutex
        }
        public enum MotionType
        {
            /// <summary>
            /// General is 0, Special 1 and Cumulative 2; of these only the cumulative and general
            /// kinds have display text in the constants below.
            /// </summary>
            General,
            Special,
            Cumulative
        }

        /// <summary>
        /// 议题类型 显示值
        /// </summary>
        public const string MOTION_TYPE_CUMULATIVE = "累计议题";
        public const string MOTION_TYPE_GENERAL = "普通议题";

        /// <summary>
        /// 签到flg
        /// </summary>
        public enum SIGN
        {
            SIGN_NO,
            SIGN_YES

        }

        /// <summary>
        /// 预登记flg
        /// </summary>
        public enum PRE_REGISTRATION
        {
            REGISTER_NO,
            REGISTER_YES
        }

        /// <summary>
        /// 出席方式类别区分
        /// </summary>
        public enum ATTEND_TYPE
        {
            ATTEND_NO,
            LIVE,
            ENTRUST
        }

        /// <summary>
        /// 是否需要表决
        /// </summary>
        public enum NEED_VOTE
        {
            NEED_NO,
            NEED_YES
        }

        /// <summary>
        /// 出席区分
        /// </summary>
        public enum ATTEND_STATUS
        {
            /// <summary>
            /// ATTEND_NO is pinned to 3, so NON_FEEDBACK becomes 4 and no member takes the value 2.
            /// </summary>
            ATTEND_YES,
            COMMUNICATION,
            ATTEND_NO = 3,
            NON_FEEDBACK
        }

        /// <summary>
        /// A·B股区分
        /// </summary>
        public enum A_B_SHARES_TYPE
        {
            /// <summary>
            /// A_SHARES is 0, B_SHARES 1 and A_B_SHARES 2; the text constants below are separate
            /// strings and no code here links them to these numbers.
            /// </summary>
            A_SHARES,
            B_SHARES,
            A_B_SHARES
        }
        /// <summary>
        /// A·B股区分
        /// (页面DB描述叫a_b_distinguish，但是存储的都是数字类型)
        /// </summary>
        public const string A_SHARES_TEXT = "A股";
        public const string B_SHARES_TEXT = "B股";
        public const string A_B_SHARES_TEXT = "AB股";
        /// <summary>
        /// 本埠区分
        /// </summary>
        public enum S_H_DISTINGUISH
        {
            S_CITY,
            H_CITY
        }
        /// <summary>
        /// 最小股东独立董事（0：否，1：是）
        /// </summary>
        public enum MIN_HOLDER_INDEPENDENT_CNT
        {
            independent_cnt_no,
            independent_cnt_yes
        }

        /// <summary>
        /// 律所是否变更
        /// </summary>
        public enum LAWYER_CHANGE_FLAG
        {
            UNCHANGED,
            CHANGED
        }
        /// <summary>
        /// 有效票标记
        /// </summary>
        public enum IF_INVALID_TICKET
        {
            NORMAL_TICKET,
            INVALID_TICKET
        }
        /// <summary>
        /// 是否代为修改标记
        /// </summary>
        public enum IF_REPAIR_TICKET
        {
            repair_ticket_no,
            repair_ticket_yes
        }

        /// <summary>
        /// 是否集计账户
        /// </summary>
        public enum COLLECTION_ACCOUNT_FLAG
        {
            NO_COLLECTION,
            YES_COLLECTION
        }
        #endregion

        #region 投票信息
        /// <summary>
        /// 投H股小股东模式类别区分
        /// </summary>
        public enum VOTE_HOLDER_KBN
        {
            VOTE_LIVE,
            VOTE_NET,
            VOTE_ALL
        }

        /// <summary>
        /// 投票方式 存储值
        /// </summary>
        public enum VOTE_MODE_FLAG
        {
            /// <summary>
            /// LIVE_VOTE is 0, NETWORK_VOTE 1 and TRADE_SYSTEM_VOTE 2, the same order as the
            /// display strings VOTE_LIVE, VOTE_NETWORK and VOTE_TRADE_SYSTEM further down.
            /// </summary>
            LIVE_VOTE,
            NETWORK_VOTE,
            TRADE_SYSTEM_VOTE
        }
        /// <summary>
        /// 投票方式 显示值
        /// </summary>
        public const string VOTE_ALL_STATUS_TEXT = "全部状态";
        public const string VOTE_NORMAL_TEXT = "正常票";
        public const string VOTE_SELECTED_LIVE_VALID_TEXT = "以现场为准的表决票";
        public const string VOTE_SELECTED_NET_INVALID_TEXT = "以网络为准的无效票";
        public const string VOTE_SELECTED_LIVE_INVALID_TEXT = "以现场为准的无效票";
        public const string VOTE_SELECTED_NET_VALID_TEXT = "以网络为准的表决票";
        public const string VOTE_SELECTED_INVALID_TEXT = "选择为无效票";
        public const string VOTE_NOT_GENERAL_TEXT = "未投票默认弃权";
        public const string VOTE_NOT_CUMULATIVE_TEXT = "未投票默认0票";
        /// <summary>
        /// 投票方式 显示值
        /// </summary>
        public const string VOTE_LIVE = "现场投票";
        public const string VOTE_NETWORK = "互联网投票";
        public const string VOTE_TRADE_SYSTEM = "交易系统投票";//现场/互联网/交易系统

        /// <summary>
        /// 有效票标记
        /// </summary>
        public enum VOTE_RESULT
        {
            COUNT_NO,
            COUNT_YES
        }

        public enum VOTER_IDENTIFICATION
        {
            INVALID_VOTER,
            EFFECTIVE_VOTER
        }

        public enum VOTE_STATUS
        {
            /// <summary>
            /// Values run 0 to 3, so a stored 0 means not voted and 3 is the not-selected state.
            /// </summary>
            VOTE_STATUS_NO,
            VOTE_STATUS_YES,
            VOTE_STATUS_WAIVE,
            VOTE_STATUS_NOTSELECT
        }

        public enum INVALID_reason
        {
            repeat_vote,
            local_shareholders_conflict,
            cumulative_exceed_attend_cnt,
            cumulative_exceed_select_person
        }
        public enum IF_LIVE_NET
        {
            live,
            network,
            all_discarded
        }
        public enum IF_MATCHING
        {
            matching_no,
            matching_yes,
            matching_del
        }

        #endregion

        #region　出席代理汇总表Excel
        /// <summary>
        /// 出席代理汇总表中的DataSet里的DataTable（等于Excel中的Sheet1，DataTable需要放在DataSet对象的Tables属性，要遍历Excel的Sheet1，则是遍历Tables属性）
        /// PS:此枚举要求跟DataSet对象的Tables属性的DataTable的顺序一致，对Excel的ID值赋值
        /// 出席代理汇总表使用：
        /// 此枚举和类ExcelSheetNameNo互相关联，重要！！！
        /// </summary>
        public enum ExcelDataTablesOfSheetNo1
        {
            //Sheet1：出席代理汇总表
            //以下所有的DataTable（第1-5个），都是Sheet1（出席代理汇总表excel的Sheet1）中的DataTable
            SummaryLiveAndNet = 1, // 现场和现场外会议的出席和投票信息
            /// <summary>
            /// Numbering starts at 1, while DataSet.Tables is indexed from 0, so mapping a member
            /// to a table position has to allow for that offset.
            /// </summary>
            SummaryLive = 2, //现场会议的出席和投票信息
            SummaryNet = 3, //现场外会议的出席和投票信息
            SummaryMinHolderNoContainCooperatorAndDirectors = 4, //最小股东但是不含关系人和董事的出席和投票信息
            SummaryMinHolderNoContainCooperator = 5 //最小股东但是不含关系人的出席和投票信息
        }

        /// <summary>
        /// Excel汇总文件中的Sheet到导入Excel程序的抽象映射类型
        /// 此Excel程序一个Excel只能导入一个Sheet，所以这个Sheet只列出来需要导入程序中的Sheet
        /// 枚举、后台Excel程序的注入顺序、列表选择的导入顺序，三者必须一致
        /// 对应到FunctionID中的代号
        /// </summary>
        public enum ExcelSheetNameNo
        {
            //Excel汇总文件的ExcelSheet页码和各个Sheet代表的含义(1、2、4为常规类型 3为小股东类型 5为H股类型)
            SummaryVoteTotalResults = 1,    // 表决票总计  列表中的sheet1
            /// <summary>
            /// Only the first member is explicit. SummaryVoteResults is 2,
            /// SmallAndMediumShareholdersVoteResults 3, LiveVoteResults 4 and NetVoteResults 5. The
            /// A/B-mode members take 6 to 11 and SummaryAttendanceAndVoting 12. The sheet numbers
            /// in the trailing notes differ from these values.
            /// </summary>
            SummaryVoteResults,             // A/B 票汇总  列表中的sheet5
            SmallAndMediumShareholdersVoteResults, //小股东表决总计    列表中的sheet3
            LiveVoteResults,              // 现场投票结果 列表中sheet2
            NetVoteResults,               // 网络/交易系统投票结果 列表中sheet4
            SummaryVoteResultsByA,        // A 股投票总计（A股模式）
            SummaryVoteResultsByB,        // B 股投票总计（B股模式）
            LiveVoteResultsByA,           // 现场A股投票结果（A股模式）
            LiveVoteResultsByB,           // 现场B股投票结果（B股模式）
            NetVoteResultsByA,            // 网络/交易系统A股投票结果（A股模式）
            NetVoteResultsByB,            // 网络/交易系统B股投票结果（B股模式）
            SummaryAttendanceAndVoting    // 出席代理汇总表
        }
        /// <summary>
        /// 出席代理汇总表导出使用
        /// 这个Excel根据不同的类型导入到导入窗口的不同的Sheet中
        /// Excel导出程序调用导出接口要用到，枚举的顺序不能改动
        /// </summary>
        public enum ExcelSheetType
        {
            /// <summary>
            /// Values 1 to 5 line up by number with the first five ExcelSheetNameNo members: 1
            /// total, 2 A/B summary, 3 small holders, 4 live and 5 network.
            /// </summary>
            AllSummaryVoteResultsType = 1,  // 表决票总计 
            AOrBSummaryVoteResultsType = 2, // A/B股汇总票
            SmallAndMediumShareholdersVoteResultsType = 3,//小股东表决总计
            LiveVoteResultsType = 4, // 现场投票结果
            NetVoteResultsType = 5     // 网络/交易系统投票结果
        }
        #endregion

        #region 临时
        /// <summary>
        /// ＰＣ端用
        /// </summary>
        public const string CONFIG_PATH = @"C:\MIVALIN\Config\";
        /// <summary>
        /// These folders are absolute and fixed, and each ends in a backslash so a file name can be
        /// appended directly.
        /// </summary>
        public const string DB_PATH = @"C:\MIVALIN\DB\";
        public const string DOC_PATH = @"C:\MIVALIN\Doc\";
        public const string LOG_PATH = @"C:\MIVALIN\Log\";
        public const string UPDATE_PATH = @"C:\MIVALIN\Update\";
        public const string TMP_PATH = @"C:\MIVALIN\TMP\";
        public const string UPDATE_NAME = @"SolnoLor_Windows_Update.zip";
        /// <summary>
        /// 生成指示灯目录
        /// </summary>
        public const string LIVE_EXP_DIR = @"C:\MIVALIN\EXPORT\";

        //官网url地址
        public static string YD_HOME_PAGE = Context.enterpriseUrl + "/login";
        /// <summary>
        /// Unlike the const strings, these are mutable static fields. The home-page value above is
        /// built once, when Constant's static fields are initialised, from Context.enterpriseUrl as
        /// it stands then. A later change to enterpriseUrl is not reflected, and a null URL at that
        /// moment yields just "/login".
        /// </summary>
        public static string YD_REG_PAGE = "http://www.vendor.example/trial.html";
        
        /// <summary>
        /// Template\ is appended straight to the application base directory, with no separator
        /// inserted between them.
        /// </summary>
        public static string TEMPLATE_PATH = AppDomain.CurrentDomain.BaseDirectory + @"Template\";


        /// <summary>
        /// 供应商支持公司
        /// </summary>
        public static string COMPANY_SUPPORT = "示例信息科技有限公司";

        #endregion

        #region 身份证读取
        public enum READ_IDCARD_FLG
        {
            READ_IDCARD_FLG_LIVESIGN,
            READ_IDCARD_FLG_ADDMANDATARY
        }
        /// <summary>
        /// RESULT_OK is 0, so a zero result means success and any value from 1 to 4 is one of the
        /// failure kinds.
        /// </summary>
        public enum READ_IDCARD_RESULT_KBN
        {
            /// <summary>
            /// 正常读取
            /// </summary>
            RESULT_OK,
            /// <summary>
            /// 驱动程序未下载
            /// </summary>
            NO_DRIVER_ERROR,
            /// <summary>
            /// 读卡失败
            /// </summary>
            NO_CARD_ERROR,
            /// <summary>
            /// 读卡失败
            /// </summary>
            ISNOT_IDCARD_ERROR,
            /// <summary>
            /// 读卡失败
            /// </summary>
            READ_IDCARD_ERROR
        }

        public enum DATE_FORMAT_TYPE
        {
            FORMAT_TYPE_POINT,
            FORMAT_TYPE_SLASH,
            FORMAT_TYPE_HOR_LINE
        }
        #endregion

        #region 打印信号表
        public enum PRINT_SIGNAL_TABLE_PAGENO_SHOWFLG
        {
            /// <summary>
            /// Zero hides the page number and 1 shows it, so the value can be stored directly as a
            /// 0/1 flag.
            /// </summary>
            PageNo_hidden = 0,
            PageNo_visible = 1,

        }

        #endregion

        /// <summary>
        /// Utility.showMessageAsync的按钮：确认 / 是否
        /// </summary>
        public enum MESSAGE_BUTTONS
        {
            CONFIRM,
            YESNO
        }
    }

    public class MessageInfo
    {
        /// <summary>
        /// Looks up sMsgId in the MESSAGE section of Msg.ini in the assembly's folder, then fills
        /// numbered placeholders from params. For "Meeting {&amp;1} has {&amp;2} motions" with
        /// params ("M1", "3") the result is "Meeting M1 has 3 motions". Placeholders without a
        /// matching argument stay as written, and surplus arguments are ignored.
        /// </summary>
        public static string getMessageInfo(string sMsgId, params string[] param)
        {
            string AppFolder = System.Reflection.Assembly.GetExecutingAssembly().Location;
            // The folder is taken by cutting the assembly path at its last backslash, so it has no
            // trailing separator and the ini name is appended with one.
            AppFolder = AppFolder.Substring(0, AppFolder.LastIndexOf('\\'));
            string sMsgInfo = ComReadIniFile.readMessageIni("MESSAGE", sMsgId, "", AppFolder + "\\Msg.ini");
            // Replacement goes from the first argument upward, so text inserted for {&1} that
            // itself contains {&2} is replaced again on the next pass.
            for (int i = 0; i < param.Count(); i++)
            {
                string symbol = "{&" + (i + 1).ToString() + "}";
                sMsgInfo = sMsgInfo.Replace(symbol, param.ElementAt<string>(i));
            }
            return sMsgInfo;
        }

        /// <summary>
        /// 取得LocalFile中的集计账户
        /// </summary>
        /// <returns></returns>
        public static List<string> getCollectionAccount()
        {
            string AppFolder = System.Reflection.Assembly.GetExecutingAssembly().Location;
            AppFolder = AppFolder.Substring(0, AppFolder.LastIndexOf('\\'));
            List<string> colAccount = new List<string>();
            // A single '#'-separated value is read from config.ini beside the assembly; the list
            // created above is simply replaced by the split result.
            string readValue = ComReadIniFile.readMessageIni("COLLECTIONACCOUNT", "COLLECTION_ACCOUNT", "", AppFolder + "\\config.ini");
            // "1001#1002" gives ["1001", "1002"]. An empty value gives a list holding one empty
            // string, and a trailing '#' adds an empty last entry.
            colAccount = readValue.Split('#').ToList<string>();
            return colAccount;
        }

    }
}
