/*
 * Code-behind for a MahApps Metro dialog window whose constructor only loads its XAML layout
 * through InitializeComponent.
 */
using MahApps.Metro.Controls;
using System.Windows;
using System.Windows.Controls;

namespace SolnoLor.Business.Views.Dialogs
{
    /// <summary>
    /// NonMinShareMaintain.xaml 的交互逻辑
    /// </summary>
    public partial class NonMinShareMaintain : MetroWindow
    {
        public NonMinShareMaintain()
        {
            InitializeComponent();
        }
    }
}
