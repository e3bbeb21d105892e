/*
 * Drives the top bar of a window: it labels the signed-in user, opens three modal dialogs owned by
 * the hosting window, and switches that window between normal and maximized size when the bar is
 * double-clicked with the left button.
 */
using System.Windows;
using System.Windows.Input;
using SolnoLor.Business.Common;
using SolnoLor.Business.Views.Dialogs;

namespace SolnoLor.Business.Views
{
    /// <summary>
    /// Interaction logic for TopPanelView.xaml
    /// </summary>
    public partial class TopPanelView : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// The label shows the signed-in user: the real name when the start gave one, else the
        /// account.
        /// </summary>
        public TopPanelView()
        {
            // Must run first, because the label field is created by the XAML and stays null until
            // InitializeComponent has run.
            InitializeComponent();
            label.Content = string.IsNullOrEmpty(Context.userRealName) ? Context.username : Context.userRealName;
        }

        private void PersonalCenter_Click(object sender, RoutedEventArgs e)
        {
            // Making the hosting window the Owner keeps the dialog above it, and ShowDialog blocks
            // here until the dialog closes; the next two handlers work the same way.
            new PersonalCenter { Owner = Window.GetWindow(this) }.ShowDialog();
        }

        private void ChatOnline_Click(object sender, RoutedEventArgs e)
        {
            new ChatOnline { Owner = Window.GetWindow(this) }.ShowDialog();
        }

        private void DisclaimerNotice_Click(object sender, RoutedEventArgs e)
        {
            new DisclaimerNotice { Owner = Window.GetWindow(this) }.ShowDialog();
        }

        private void UserControl_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
            {
                var win = System.Windows.Window.GetWindow(this);
                // Only Normal and Maximized swap, so a minimized window is left as it is.
                switch (win.WindowState)
                {
                    case System.Windows.WindowState.Normal:
                        win.WindowState = System.Windows.WindowState.Maximized;
                        break;
                    case System.Windows.WindowState.Maximized:
                        win.WindowState = System.Windows.WindowState.Normal;
                        break;
                    default:
                        break;
                }
            }
        }

        private void Button_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount >= 2)
                e.Handled = true;
        }
    }
}
