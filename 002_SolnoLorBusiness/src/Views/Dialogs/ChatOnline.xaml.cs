/*
 * Hosts a WebBrowser in a MetroWindow and opens the address from the ChatOnlineViewModel data
 * context once the window has loaded. Before each navigation, it reaches the browser's underlying
 * ActiveX object through a non-public field and sets its Silent property so that script errors
 * raise no dialogs. A message hook on the browser catches WM_CLOSE sent through the hosted page
 * and closes this window instead.
 */
using MahApps.Metro.Controls;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Navigation;
using System.Reflection;
using Unity;
using SolnoLor.Business.ViewModels.Dialogs;

namespace SolnoLor.Business.Views.Dialogs
{
    /// <summary>
    /// ChatOnline.xaml 的交互逻辑
    /// </summary>
    public partial class ChatOnline : MetroWindow
    {
        public ChatOnline()
        {
            InitializeComponent();
            this.webBrowser.Navigating += new NavigatingCancelEventHandler(webBrowser_Navigating);
            this.webBrowser.MessageHook += new HwndSourceHook(webBrowser_MessageHook);
            // WebBrowser.Source can't be bound, so the page is opened here, once the window is up.
            this.Loaded += (sender, e) =>
            {
                // The cast throws if DataContext is not a ChatOnlineViewModel, and a null or empty
                // contactUrl leaves the browser blank.
                string url = ((ChatOnlineViewModel)DataContext).contactUrl;
                if (!string.IsNullOrEmpty(url))
                {
                    this.webBrowser.Navigate(url);
                }
            };
        }
        void webBrowser_Navigating(object sender, NavigatingCancelEventArgs e)
        {
            SuppressScriptErrors(this.webBrowser, true);
        }

        public void SuppressScriptErrors(WebBrowser webBrowser, bool Hide)
        {
            // The method reads the private _axIWebBrowser2 field by reflection and returns quietly
            // if the field or its value is null, for example before the ActiveX object exists.
            FieldInfo fi = typeof(WebBrowser).GetField("_axIWebBrowser2",
            BindingFlags.Instance | BindingFlags.NonPublic);
            if (fi == null)
                return;
            object browser = fi.GetValue(webBrowser);
            if (browser == null)
                return;
            browser.GetType().InvokeMember("Silent",
            BindingFlags.SetProperty, null, browser, new object[] { Hide });
        }

        private IntPtr webBrowser_MessageHook(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == 0x10)    //WM_CLOSE
            {
                // Marking the message handled stops the browser's own processing of it, and
                // closing the window disposes of the browser along with it.
                handled = true;
                this.Close();
            }
            return IntPtr.Zero;
        }


        private void MetroWindow_Closed(object sender, EventArgs e)
        {
        }
    }
}
