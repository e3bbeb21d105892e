/*
 * Code-behind for a WPF user control that adds no behaviour; all of its appearance comes from the
 * paired XAML.
 */
using Unity;
using Prism.Events;
using Prism.Regions;
using Prism.Unity;
using System.Windows.Controls;
using SolnoLor.Business.Common;
using SolnoLor.Business.ViewModels.MTGProgress;

namespace SolnoLor.Business.Views.MTGProgress
{
    /// <summary>
    /// MTGProgressLiveSign.xaml
    /// </summary>
    public partial class MTGProgressLiveSign : System.Windows.Controls.UserControl
    {
        public MTGProgressLiveSign()
        {
            // Loads the XAML-defined content, so the control shows nothing without this call.
            InitializeComponent();
        }



    }

}
