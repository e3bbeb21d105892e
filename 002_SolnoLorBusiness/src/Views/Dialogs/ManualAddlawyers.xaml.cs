using MahApps.Metro.Controls;
using Microsoft.Practices.Unity;
using log4net;
using System.Windows;
using SolnoLor.Business.DataService;
using SolnoLor.Business.DataService.Interface.Meetinginformation.VoteManage;
using SolnoLor.Business.DataService.Interface.SysManage;
using SolnoLor.Business.Helper;
using SolnoLor.Business.Models;
using SolnoLor.Business.ViewModels.HolderManage;
using SolnoLor.Business.ViewModels.Meetinginformation;
using SolnoLor.Business.Views.Dialogs.Meetinginformation.ConveneManage;

namespace SolnoLor.Business.Views.Dialogs
{
    /// <summary>
    /// ManualAddlawyers.xaml 的交互逻辑
    /// </summary>
    public partial class ManualAddlawyers : MetroWindow
    {
        /// <summary>
        /// Entry window for two lawyers, each with two text fields, plus save and cancel; only the
        /// XAML is loaded here.
        /// </summary>
        public ManualAddlawyers()
        {
            InitializeComponent();
        }
    }
}
