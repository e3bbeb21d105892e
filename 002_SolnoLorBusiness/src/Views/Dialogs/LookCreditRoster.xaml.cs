/*
 * Code-behind for a MetroWindow dialog whose constructor only builds its XAML-declared content,
 * with no handlers or fields defined here.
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
    /// LookCreditRoster.xaml 的交互逻辑
    /// </summary>
    public partial class LookCreditRoster : MahApps.Metro.Controls.MetroWindow
    {
        public LookCreditRoster()
        {
            // Creates the elements declared in the XAML; code that uses named elements must run
            // after this call.
            InitializeComponent();
        }
    }
}
