/*
 * Code-behind for a MahApps MetroWindow dialog; its constructor only builds the content declared
 * in the XAML, with no code-side logic.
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
    /// AddMandatary.xaml 的交互逻辑
    /// </summary>
    public partial class AddMandatary : MahApps.Metro.Controls.MetroWindow
    {
        public AddMandatary()
        {
            // InitializeComponent creates the XAML-named elements, so any constructor code added
            // later must come after this call.
            InitializeComponent();
        }
    }
}
