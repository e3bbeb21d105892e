/*
 * Shows the imported credit-shareholder roster with its count and record date, and filters it by
 * search text. Initializing loads the full data. The search command either reloads it, for empty
 * text, or replaces the list and count with matching rows. In both paths the service writes the
 * backing fields by ref, so the code raises change notification itself afterwards.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Forms;
using Microsoft.Win32;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using Prism.Commands;
using SolnoLor.Business.Common;
using SolnoLor.Business.Common.Services;
using SolnoLor.Business.DTO.Dialogs;
using SolnoLor.Business.Services.Dialogs;
using SolnoLor.Business.Validations;
using SolnoLor.Business.Converters;
using System.Data.SqlClient;
using SolnoLor.Business.Converters.Framework;
using NPOI.OpenXmlFormats.Dml;
using System.Security.Cryptography.X509Certificates;
using VOUI.Controls;
using VOCore.Services;

namespace SolnoLor.Business.ViewModels.Dialogs
{
    class LookCreditRosterViewModel : ViewModelBase
    {
        #region 属性
        /// <summary>
        /// 初始化时表格
        /// </summary>
        private ObservableCollection<LookCreditRosterDTO> _CreditContacts;
        public ObservableCollection<LookCreditRosterDTO> CreditContacts
        {
            get { return _CreditContacts; }
            set { SetProperty(ref _CreditContacts, value); }
        }

        /// <summary>
        /// 导入人数
        /// </summary>
        private string _CreditCount;
        public string CreditCount
        {
            get { return _CreditCount; }
            set { SetProperty(ref _CreditCount, value); }
        }

        /// <summary>
        /// 导入日期
        /// </summary>
        private string _RecordDate;
        public string RecordDate
        {
            get { return _RecordDate; }
            set { SetProperty(ref _RecordDate, value); }
        }

        /// <summary>
        /// 检索框值
        /// </summary>
        private string _textBoxs;
        public string textBoxs
        {
            get { return _textBoxs; }
            set { SetProperty(ref _textBoxs, value); }
        }
        #endregion

        #region 命令
        /// <summary>
        /// 检索
        /// </summary>
        public DelegateCommand<string> TextBoxSearchButtonCmd
        {
            get;
            private set;
        }

        /// <summary>
        /// 关闭
        /// </summary>
        public DelegateCommand closeCmd
        {
            get;
            private set;
        }
        #endregion

        #region 事件
        /// <summary>
        /// 初期加载数据
        /// </summary>
        public void Initializing()
        {
            // Must be called after construction; the constructor only creates commands, so
            // CreditContacts stays null until this runs.
            setImportInfo();
        }
        #endregion

        /// <summary>
        /// One service instance serves both the full load and every search.
        /// </summary>
        LookCreditRosterService service = new LookCreditRosterService();
        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public LookCreditRosterViewModel()
        {
            //点击取消
            closeCmd = new DelegateCommand(close);

            //点击检索
            TextBoxSearchButtonCmd = new DelegateCommand<string>(TextBoxSearchButton);
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        private void setImportInfo()
        {
            m_Logger.Info(string.Format("初期数据展示 开始"));

            // These ref writes bypass SetProperty, so the three RaisePropertyChanged calls below
            // are the only change notifications for these values.
            service.setImportInfoData(ref _CreditContacts, ref _CreditCount, ref _RecordDate);

            m_Logger.Info(string.Format("初期数据展示 结束"));
            RaisePropertyChanged("CreditContacts");
            RaisePropertyChanged("CreditCount");
            RaisePropertyChanged("RecordDate");
        }

        /// <summary>
        /// 按条件进行检索
        /// </summary>
        /// <param name="text"></param>
        private void TextBoxSearchButton(string text)
        {
            m_Logger.Info(string.Format("检索功能执行 条件为：{0}", text));
            // Null or empty text shows E0006 and reloads the whole roster instead of searching.
            // Whitespace-only text passes this check, e.g. "  " is trimmed to "" and searched.
            if (string.IsNullOrEmpty(text))
            {
                Utility.ShowMessage(MessageInfo.getMessageInfo("E0006"));
                setImportInfo();
                return;
            }

            // A search changes only the count and the list; RecordDate keeps the value from the
            // last full load.
            service.getSearchData(text.Trim(), ref _CreditCount, ref _CreditContacts);

            RaisePropertyChanged("CreditCount");
            RaisePropertyChanged("CreditContacts");
        }
        #endregion
        /// <summary>
        /// 关闭
        /// </summary>
        private void close()
        {
            Utility.CloseWin(this);
        }
    }
}
