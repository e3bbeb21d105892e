using MahApps.Metro.Controls;
using Microsoft.Practices.Unity;
using System.Windows;
using System.Windows.Controls;
using SolnoLor.Business.DataService;
using SolnoLor.Business.DataService.Interface.Meetinginformation.VoteManage;
using SolnoLor.Business.DataService.Interface.SysManage;
using SolnoLor.Business.Helper;
using SolnoLor.Business.Models;
using SolnoLor.Business.ViewModels.Meetinginformation.ScreenManage;

namespace SolnoLor.Business.Views.Dialogs
{
    /// <summary>
    /// NetDetailImport.xaml 的交互逻辑
    /// </summary>
    public partial class NetDetailImport : MetroWindow
    {
        /// <summary>
        /// Window for importing online vote details into a grid; the code-behind only loads the
        /// XAML.
        /// </summary>
        public NetDetailImport()
        {
            InitializeComponent();
        }
    }
}
