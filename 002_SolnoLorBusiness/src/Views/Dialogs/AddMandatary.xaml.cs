using System.Windows;
using Microsoft.Practices.Unity;
using SolnoLor.Business.DataService;
using SolnoLor.Business.DataService.Interface.SysManage;
using SolnoLor.Business.ViewModels;
using VOUI.Controls;
using SolnoLor.Business.Helper;
using SolnoLor.Business.ViewModels.HolderManage;
using System.Windows.Controls;
using VOCore;
using SolnoLor.Business.ViewModels.Meetinginformation.ScreenManage;
using SolnoLor.Business.DataService.Interface.Meetinginformation;
using VOUI.Converters;
using VOUI.Helpers;
using SolnoLor.Business.Models;

namespace SolnoLor.Business.Views.Dialogs
{
    /// <summary>
    /// AddMandatary.xaml 的交互逻辑
    /// </summary>
    public partial class AddMandatary : MahApps.Metro.Controls.MetroWindow
    {
        /// <summary>
        /// Shell window only: the code-behind adds no logic, so everything shown comes from the
        /// XAML, which lays out two data grids, an add row, a text box and save and cancel buttons.
        /// </summary>
        public AddMandatary()
        {
            InitializeComponent();
        }
    }
}
