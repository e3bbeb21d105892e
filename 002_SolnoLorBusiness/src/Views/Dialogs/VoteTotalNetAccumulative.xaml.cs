using System.Windows;
using MahApps.Metro.Controls;
using System.Windows.Controls;
using log4net;

namespace SolnoLor.Business.Views.Dialogs
{
    /// <summary>
    /// VoteTotalNetAccumulative.xaml 的交互逻辑
    /// </summary>
    public partial class VoteTotalNetAccumulative : MetroWindow
    {
        public VoteTotalNetAccumulative()
        {
            // Builds the window from its XAML; keep any added code after this.
            InitializeComponent();
            // Leaving a text box runs the view model's refresh command held in the box's Tag.
            AddHandler(LostFocusEvent, new System.Windows.RoutedEventHandler((s, e) =>
                ((e.OriginalSource as System.Windows.FrameworkElement)?.Tag as System.Windows.Input.ICommand)?.Execute(null)));
        }
    }
}
