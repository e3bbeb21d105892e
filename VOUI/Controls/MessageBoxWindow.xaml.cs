/*
 * A modal message box. Show builds the window and picks the visible buttons from a
 * MessageBoxButton value. It stores each button's result in the button's Tag. It presets _result
 * to the close-without-click value before ShowDialog. Button_Click copies the clicked button's Tag
 * into _result and closes the window, so Show returns either that value or the preset one.
 */
using System.Windows;
using System.Windows.Controls;

namespace VOUI.Controls
{
    /// <summary>
    /// 消息框：显示消息与按钮，返回点击的按钮
    /// </summary>
    public partial class MessageBoxWindow : Window
    {
        /// <summary>
        /// Written by Show before ShowDialog and by Button_Click during it; Show reads it once the
        /// dialog has returned.
        /// </summary>
        private MessageBoxResult _result;

        public MessageBoxWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 显示模态消息框。未点按钮而关闭窗口时：只有确认按钮的返回Close，其余返回Cancel。
        /// </summary>
        public static MessageBoxResult Show(Window owner, string message, string title, MessageBoxButton button,
            string okTooltip, string okContent, string cancelContent, string yesContent, string noContent)
        {
            MessageBoxWindow win = new MessageBoxWindow();
            // WPF refuses an Owner that has never been shown, so a hidden or null owner is dropped
            // and the box centres on the screen.
            if (owner != null && owner.IsVisible)
            {
                win.Owner = owner;
            }
            else
            {
                win.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            }
            win.Title = title;
            win.txtMessage.Text = message;

            // For YesNoCancel, ok is false and yesNo and cancel are true, so Yes, No and Cancel
            // show and OK is collapsed.
            bool ok = button == MessageBoxButton.OK || button == MessageBoxButton.OKCancel;
            bool yesNo = button == MessageBoxButton.YesNo || button == MessageBoxButton.YesNoCancel;
            bool cancel = button == MessageBoxButton.OKCancel || button == MessageBoxButton.YesNoCancel;
            // Only a null text falls back to the English label; an empty string is kept and gives
            // a blank button.
            SetButton(win.btnOk, ok, okContent ?? "OK", MessageBoxResult.OK);
            SetButton(win.btnYes, yesNo, yesContent ?? "Yes", MessageBoxResult.Yes);
            SetButton(win.btnNo, yesNo, noContent ?? "No", MessageBoxResult.No);
            SetButton(win.btnCancel, cancel, cancelContent ?? "Cancel", MessageBoxResult.Cancel);
            // An empty tooltip text becomes null, so no empty tooltip appears.
            win.btnOk.ToolTip = string.IsNullOrEmpty(okTooltip) ? null : okTooltip;
            win.btnOk.IsDefault = ok;
            win.btnYes.IsDefault = yesNo;
            win.btnCancel.IsCancel = cancel;

            // With YesNo, closing the window by its title bar gives Cancel, even though no Cancel
            // button is shown.
            win._result = button == MessageBoxButton.OK ? MessageBoxResult.Close : MessageBoxResult.Cancel;
            win.ShowDialog();
            return win._result;
        }

        /// <summary>
        /// Collapsed buttons take no space. The Tag carries the result that Button_Click reads
        /// back.
        /// </summary>
        private static void SetButton(Button btn, bool visible, string content, MessageBoxResult result)
        {
            btn.Visibility = visible ? Visibility.Visible : Visibility.Collapsed;
            btn.Content = content;
            btn.Tag = result;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // The cast expects the sender's Tag to hold a MessageBoxResult put there by SetButton.
            _result = (MessageBoxResult)((Button)sender).Tag;
            Close();
        }
    }
}
