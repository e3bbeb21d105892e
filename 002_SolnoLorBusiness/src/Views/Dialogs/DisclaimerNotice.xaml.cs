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

namespace SolnoLor.Business.Views.Dialogs
{
    /// <summary>
    /// DisclaimerNotice.xaml 的交互逻辑
    /// </summary>
    public partial class DisclaimerNotice : MahApps.Metro.Controls.MetroWindow
    {
        /// <summary>
        /// Disclaimer window; the code-behind holds no logic, and the XAML gives it a single cancel
        /// button in the bottom-right corner.
        /// </summary>
        public DisclaimerNotice()
        {
            InitializeComponent();
        }
    }
}
