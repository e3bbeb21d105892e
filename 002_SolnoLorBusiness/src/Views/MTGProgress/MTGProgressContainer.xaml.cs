/*
 * Code-behind for a WPF user control whose constructor only loads the markup that defines its
 * content.
 */
using Prism.Mvvm;
using Prism.Regions;
using System.Windows.Controls;
using Unity;
using SolnoLor.Business.Common;
using SolnoLor.Business.ViewModels.MTGProgress;

namespace SolnoLor.Business.Views.MTGProgress
{
    /// <summary>
    /// MTGProgressContainer.xaml 的交互逻辑
    /// </summary>
    public partial class MTGProgressContainer : System.Windows.Controls.UserControl
    {
        public MTGProgressContainer()
        {
            // Builds the visual tree and bindings from the paired XAML when the control is
            // created.
            InitializeComponent();
        }
    }
}
