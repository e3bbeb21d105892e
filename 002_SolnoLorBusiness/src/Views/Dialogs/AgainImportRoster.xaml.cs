/*
 * Code-behind for a MetroWindow dialog whose constructor only builds the XAML-declared content; no
 * event handlers or state live here.
 */
using System.Windows;
using Unity;
using SolnoLor.Business.ViewModels;
using VOUI.Controls;
using System.Windows.Controls;
using VOCore;

namespace SolnoLor.Business.Views.Dialogs
{
    /// <summary>
    /// AgainImportRoster.xaml 的交互逻辑
    /// </summary>
    public partial class AgainImportRoster : MahApps.Metro.Controls.MetroWindow
    {
        public AgainImportRoster()
        {
            // Builds the window from its XAML markup; named elements do not exist before this call
            // returns.
            InitializeComponent();
        }
    }
}
