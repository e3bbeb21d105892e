/*
 * Shows account and company details in the personal center dialog. The constructor copies the
 * company code, short name and full name, the user's real name and user name, and the version
 * number from Context, plus the support text from Constant, into bindable properties. The values
 * are read once, at construction, so later changes to Context show only in a new instance.
 */
using SolnoLor.Business.Common;

namespace SolnoLor.Business.ViewModels.Dialogs
{
    /// <summary>
    /// 个人中心画面名前空间
    /// </summary> 
    public class PersonalCenterViewModel : ViewModelBase
    {
        #region  私有变量

        /// <summary>
        /// 公司代码
        /// </summary>
        private string _companyCode;

        /// <summary>
        /// 公司简称
        /// </summary>
        private string _companyShortName;

        /// <summary>
        /// 公司名称
        /// </summary>
        private string _companyName;

        /// <summary>
        /// 操作用户姓名
        /// </summary>
        private string _userName;

        /// <summary>
        /// 操作用户账号
        /// </summary>
        private string _userAccount;

        /// <summary>
        /// 软件版本
        /// </summary>
        private string _softwareVersion;

        /// <summary>
        /// 公司支持
        /// </summary>
        private string _companySupport;

        #endregion

        #region  双向绑定变量定义

        /// <summary>
        /// 公司代码
        /// </summary>
        public string companyCode
        {
            // Each property follows the same pattern: the getter returns its backing field, and
            // the setter calls SetProperty with the property's name as a string, which must match
            // the property name exactly for bound views to get the update.
            get
            {
                return _companyCode;
            }
            set
            {
                SetProperty(ref _companyCode, value, "companyCode");
            }
        }

        /// <summary>
        /// 公司简称
        /// </summary>
        public string companyShortName
        {
            get
            {
                return _companyShortName;
            }
            set
            {
                SetProperty(ref _companyShortName, value, "companyShortName");
            }
        }

        /// <summary>
        /// 公司名称
        /// </summary>
        public string companyName
        {
            get
            {
                return _companyName;
            }
            set
            {
                // Filled from Context.companyfullname, the same value the vote ticket reports
                // print as the company name.
                SetProperty(ref _companyName, value, "companyName");
            }
        }

        /// <summary>
        /// 操作用户姓名
        /// </summary>
        public string userName
        {
            get
            {
                return _userName;
            }
            set
            {
                // Holds Context.userRealName, while userAccount holds Context.username.
                SetProperty(ref _userName, value, "userName");
            }
        }

        /// <summary>
        /// 操作用户账号
        /// </summary>
        public string userAccount
        {
            get
            {
                return _userAccount;
            }
            set
            {
                SetProperty(ref _userAccount, value, "userAccount");
            }
        }

        /// <summary>
        /// 软件版本
        /// </summary>
        public string softwareVersion
        {
            get
            {
                return _softwareVersion;
            }
            set
            {
                SetProperty(ref _softwareVersion, value, "softwareVersion");
            }
        }

        /// <summary>
        /// 公司支持
        /// </summary>
        public string companySupport
        {
            get
            {
                return _companySupport;
            }
            set
            {
                // Filled from Constant.COMPANY_SUPPORT rather than from the session data in
                // Context.
                SetProperty(ref _companySupport, value, "companySupport");
            }
        }

        #endregion

        /// <summary>
        /// 初始化(构造函数)
        /// </summary>
        public PersonalCenterViewModel()
        {
            // 公司代码
            companyCode = Context.companycode;
            // 公司简称
            companyShortName = Context.companySimpleName;
            // 公司名称
            companyName = Context.companyfullname;
            // 操作用户姓名
            userName = Context.userRealName;
            // 操作用户账号
            userAccount = Context.username;
            // 软件版本
            softwareVersion = Context.curVerNo;
            // 公司支持
            companySupport = Constant.COMPANY_SUPPORT;
        }
    }
}
