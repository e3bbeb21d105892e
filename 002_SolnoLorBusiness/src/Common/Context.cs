using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using SolnoLor.Business.DTO.Home;
using SolnoLor.Business.Common.Services;
using SolnoLor.Business.Entity.SingleTable;

namespace SolnoLor.Business.Common
{
    /// <summary>
    /// Every member is plain static storage that lasts for the whole process, with no locking. All
    /// screens read and write the same values, so switching account or meeting means overwriting
    /// them here.
    /// </summary>
    public static class Context
    {
        /// <summary>
        /// A股代码
        /// </summary>
        public static string a_code { get; set; }

        /// <summary>
        /// B股代码
        /// </summary>
        public static string b_code { get; set; }

        /// <summary>
        /// A股简称
        /// </summary>
        public static string a_abbreviation { get; set; }

        /// <summary>
        /// B股简称
        /// </summary>
        public static string b_abbreviation { get; set; }

        /// <summary>
        /// A股本埠否
        /// （S=1）
        /// </summary>
        public static decimal s_h_distinguish { get; set; }

        /// <summary>
        /// A/B股标志
        /// A和AB股 :0
        /// B单独上市:1
        /// </summary>
        public static string a_b_distinguish { get; set; }

        /// <summary>
        /// 用户名
        /// </summary>
        public static string username { get; set; }

        /// <summary>
        /// 企业编码
        /// </summary>
        public static string companycode { get; set; }

        /// <summary>
        /// 企业全称
        /// </summary>
        public static string companyfullname { get; set; }

        /// <summary>
        /// 域名
        /// controller 接口调用地址
        /// </summary>
        public static string enterpriseUrl { get; set; }

        /// <summary>
        ///<para>accessToke 自动生成的令牌 32位字符串</para> 
        /// </summary>
        public static string accessToken { get; set; }

        /// <summary>
        ///<para>refreshToke 刷新令牌 32位字符串</para> 
        /// </summary>
        public static string refreshToken { get; set; }

        /// <summary>
        /// 当前会议ID
        /// </summary>
        public static string currentMeetingID { get; set; }

        /// <summary>
        /// 当前会议进度
        /// </summary>
        public static Constant.MEETING_PROCESS currentMeetingProcess { get; set; }

        /// <summary>
        /// 云端地址
        /// </summary>
        public static string cloudUrl { get; set; }
        /// <summary>
        /// 帮助指南地址
        /// </summary>
        public static string guideUrl { get; set; }
        /// <summary>
        /// 联系方式地址
        /// </summary>
        public static string contactUrl { get; set; }
        /// <summary>
        /// 全局变量：公司代码（账户）集合
        /// </summary>
        public static string[] companyCodeTest { get; set; }
        /// <summary>
        /// 全局变量：公司代码（账户）的A/B股标志字典
        /// </summary>
        public static Dictionary<object, object> comABFlgTest { get; set; }

        /// <summary>
        /// 联网会议信息，关闭窗口时释放，避免切换账户后没有联网后使用切换前的账户取值显示 20170713
        /// </summary>
        public static ObservableCollection<MeetingInfoNetDTO> netMeetingList { get; set; }
        /// <summary>
        /// 全局变量：session值  会话
        /// </summary>
        private static Dictionary<string, object> _session;

        /// <summary>
        /// Created on first read, so callers never get null. There is no setter, so clearing goes
        /// through Clear. The indexer throws KeyNotFoundException for a missing key, and keys
        /// compare case-sensitively.
        /// </summary>
        public static Dictionary<string, object> session
        {
            get
            {
                if (_session == null)
                {
                    _session = new Dictionary<string, object>();
                }
                return _session;
            }
        }

        /// <summary>
        /// 全局变量：meetinginfo,缓存本地会议清单，会议查询时要用到meetingName 肯定已经缓存，减少查询
        /// </summary>
        private static Dictionary<string, meetingInfoEntity> _meetinginfo;
        /// <summary>
        /// Lazily created in the same way as session. Entries stay until they are removed
        /// explicitly.
        /// </summary>
        public static Dictionary<string, meetingInfoEntity> meetinginfo
        {
            get
            {
                if (_meetinginfo == null)
                {
                    _meetinginfo = new Dictionary<string, meetingInfoEntity>();
                }
                return _meetinginfo;
            }
        }

        /// <summary>
        /// 议案树的根节点
        /// </summary>
        public static MotionTreeNode rootNodeMotion { get; set; }


        /// <summary>
        /// 导入Excel和CSV文件的总数量
        /// </summary>
        public static Decimal totalNumber { get; set; }

        /// <summary>
        /// 导入Excel和CSV文件的总已经导入数量
        /// </summary>
        public static Decimal dataNumber { get; set; }

        public static string sHABFlg { get; set; }

        /// <summary>
        /// 当前版本号
        /// </summary>
        public static string curVerNo { get; set; }

        /// <summary>
        /// 更新版本号
        /// </summary>
        public static string sVersionNo { get; set; }

        /// <summary>
        /// 更新内容，换行使用“/r/n”
        /// </summary>
        public static string sUpdateContent { get; set; }
        /// <summary>
        /// 用户简称
        /// 显示在操作菜单上
        /// 使用名字的最后两个字符
        /// </summary>
        public static string companySimpleName { get; set; }
        /// <summary>
        /// 用户姓名
        /// 显示在操作菜单上
        /// 登陆使用的名称，具体是名字还是账户，根据使用场景确定
        /// 仅用于显示
        /// </summary>
        public static string userRealName { get; set; }


        /// <summary>
        /// app启动时的启动参数
        /// </summary>
        public static string[] startParam { get; set; }

        public static string passWord { get; set; }

        /// <summary>
        /// 是否首次打开文件
        /// </summary>
        public static string FileOpenInfo { get; set; }
    }
}
