/*
 * Code-behind for a MahApps Metro dialog window that only loads its XAML layout, adding no
 * handlers or state.
 */
using System.Windows;
using MahApps.Metro.Controls;
using System.Windows.Controls;
using SolnoLor.Business.Reports;
using SolnoLor.Business.Services;
using SolnoLor.Business.ViewModels.Dialogs;
using log4net;

namespace SolnoLor.Business.Views.Dialogs
{
    /// <summary>
    /// VoteDetail.xaml 的交互逻辑
    /// </summary>
    public partial class VoteDetail : MetroWindow
    {
         
        public VoteDetail()
        {
            // Builds the controls declared in the XAML, so it must run before any named element is
            // touched.
            InitializeComponent();

        }

         
    }
}
