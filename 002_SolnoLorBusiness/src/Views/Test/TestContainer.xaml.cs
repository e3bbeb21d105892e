/*
 * Code-behind for a WPF user control that only loads the layout declared in its XAML.
 */
using Prism.Regions;
using System.Windows;
using System.Windows.Controls;
using SolnoLor.Business.ViewModels.Test;

namespace SolnoLor.Business.Views.Test
{
    /// <summary>
    /// TestContainer.xaml
    /// </summary>
    public partial class TestContainer : System.Windows.Controls.UserControl
    {
        public TestContainer()
        {
            // Creates the controls declared in the markup.
            InitializeComponent();
        }
    }
}
