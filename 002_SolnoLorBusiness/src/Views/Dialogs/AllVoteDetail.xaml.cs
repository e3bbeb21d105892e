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
using SolnoLor.Business.Models;

namespace SolnoLor.Business.Views.Dialogs
{
    /// <summary>
    /// AllVoteDetail.xaml 的交互逻辑
    /// </summary>
    public partial class AllVoteDetail : MahApps.Metro.Controls.MetroWindow
    {
        /// <summary>
        /// Window for all votes on one motion; the code-behind holds no logic, and the labels, the
        /// state multi-select box and the grid are declared in the XAML.
        /// </summary>
        public AllVoteDetail()
        {
            InitializeComponent();
        }
    }
}
