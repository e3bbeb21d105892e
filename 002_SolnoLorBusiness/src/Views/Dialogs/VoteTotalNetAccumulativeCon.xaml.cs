using System.Windows;
using MahApps.Metro.Controls;
using System.Windows.Controls;
using log4net;

namespace SolnoLor.Business.Views.Dialogs
{
    /// <summary>
    /// VoteTotalNetAccumulativeCon.xaml 的交互逻辑
    /// </summary>
    public partial class VoteTotalNetAccumulativeCon : MetroWindow
    {
        public VoteTotalNetAccumulativeCon()
        {
            // Loads the XAML first; named elements cannot be used before this returns.
            InitializeComponent();
            // Leaving a text box runs the view model's refresh command held in the box's Tag.
            AddHandler(LostFocusEvent, new System.Windows.RoutedEventHandler((s, e) =>
                ((e.OriginalSource as System.Windows.FrameworkElement)?.Tag as System.Windows.Input.ICommand)?.Execute(null)));
        }
    }
}
