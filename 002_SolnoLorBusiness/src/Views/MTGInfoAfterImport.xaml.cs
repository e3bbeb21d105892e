/*
 * Code-behind for a WPF user control with no logic of its own; it only builds the view declared in
 * its XAML.
 */
using Prism.Events;
using Prism.Regions;
using Prism.Unity;
using System.Windows;
using System.Windows.Controls;
using SolnoLor.Business.Common;
using SolnoLor.Business.ViewModels.MTGInfo;

namespace SolnoLor.Business.Views
{
    /// <summary>
    /// MTGInfoAfterImport.xaml 的交互逻辑
    /// </summary>
    public partial class MTGInfoAfterImport : System.Windows.Controls.UserControl
    {
        public MTGInfoAfterImport()
        {
            // Creates the elements declared in the XAML, so the control renders empty without this
            // call.
            InitializeComponent();
        }
    }
}
