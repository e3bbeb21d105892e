using System.Windows;
using Microsoft.Practices.Unity;
using SolnoLor.Business.DataService;
using SolnoLor.Business.DataService.Interface.SysManage;
using SolnoLor.Business.ViewModels;
using VOUI.Controls;
using SolnoLor.Business.Helper;
using SolnoLor.Business.ViewModels.HolderManage;
using System.Windows.Controls;
using SolnoLor.Business.DataService.Interface.SysManage.UserManage;
using SolnoLor.Business.DataService.Interface.Meetinginformation;
using VOUI.Converters;
using VOUI.Helpers;
using VOCore;
using SolnoLor.Business.ViewModels.Meetinginformation.ScreenManage;
using SolnoLor.Business.ViewModels.Meetinginformation.TabletManage;
using SolnoLor.Business.ViewModels.SysManage.UserManage;
using SolnoLor.Business.DataService.Interface.Meetinginformation.VoteManage;
using SolnoLor.Business.Views.Dialogs.HolderManage;

namespace SolnoLor.Business.Views.Dialogs
{
    /// <summary>
    /// AgainImportRoster.xaml 的交互逻辑
    /// </summary>
    public partial class AgainImportRoster : MahApps.Metro.Controls.MetroWindow
    {
        /// <summary>
        /// Roster re-import window with three rows, each a label, path text box and button, plus a
        /// final button; no logic lives in the code-behind.
        /// </summary>
        public AgainImportRoster()
        {
            InitializeComponent();
        }
    }
}
