/*
 * Shows one modal wait dialog over a WPF window and closes it later, running each step through
 * that window's dispatcher. ShowWaitDialog first closes any dialog already open. It then disables
 * the owner by its Win32 handle and blocks in ShowDialog. The shared static action re-enables the
 * owner, closes the dialog, clears the field and runs the registered callbacks. ShowDialog runs a
 * nested message loop, so close requests sent through Invoke from other threads are still handled
 * while it is open.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Interop;
using System.Windows;

namespace SolnoLor.Business.Common.ComWaitting
{
    public class WaittingDlgHelper
    {
        /// <summary>
        /// The single shared dialog; null means none is shown, which IsWaitAlive reports.
        /// </summary>
        private static WaittingDlg _WatitDlg;
        /// <summary>
        /// Callbacks run on every close, even when no dialog was open.
        /// </summary>
        private static CloseWaitDialogCallBack _CallBack;
        [DllImport("user32.dll", SetLastError = true)]
        private static extern Int32 GetWindowLong(IntPtr hwnd, Int32 index);
        [DllImport("user32.dll")]
        private static extern bool EnableWindow(IntPtr hWnd, bool bEnable);
        public static bool IsWaitAlive
        {
            get { return _WatitDlg != null; }
        }
        public static void ShowWaitDialog(Window win, string sWaittingInfo = "", string sWindowColor = "", 
            string sDlgBorderColor = "", int nBorderWidth = 5,int nWidth = 0, int nHeight = 0,int FontSize = 12)
        {
            // Invoke is synchronous, so the caller stays blocked until the dialog is closed.
            win.Dispatcher.Invoke(() =>
            {
                // Closing the earlier dialog first keeps at most one open.
                if (_WatitDlg != null)
                {
                    _WatitDlg.Close();
                    _WatitDlg = null;
                }
                IntPtr hHandle = new WindowInteropHelper(win).Handle;
                _WatitDlg = new WaittingDlg(sWaittingInfo, sWindowColor, sDlgBorderColor,
                 nBorderWidth, nWidth, nHeight, FontSize);
                _WatitDlg.Owner = win;
                _WatitDlg.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                _WatitDlg.ShowInTaskbar = false;
                new WindowInteropHelper((Window)_WatitDlg);
                EnableWindow(hHandle, false);
                // Blocks here until action closes the dialog.
                _WatitDlg.ShowDialog();
            });
        }
        public static Action action = () =>
        {
            if (_WatitDlg != null)
            {
                // ShowDialog re-enables only the windows it disabled itself, not the owner that
                // ShowWaitDialog disabled by its handle.
                EnableWindow(new WindowInteropHelper(_WatitDlg.Owner).Handle, true);
                _WatitDlg.Close();
                _WatitDlg = null;
            }
            if (_CallBack != null)
            {
                _CallBack();
            }
        };
        public static void CloseWaitDialog(Window win)
        {
            win.Dispatcher.Invoke(action);
        }
        public static void SetWaitDialogTitle(Window win, string strTitle = "")
        {
            win.Dispatcher.Invoke(() =>
            {
                // An empty title leaves the current text unchanged.
                if ((_WatitDlg != null) && (strTitle != ""))
                {
                    _WatitDlg.sWaittingInfo = strTitle;
                }
            });
        }
        public delegate void CloseWaitDialogCallBack();
        public static void SetWaitDialogCloseCallBack(CloseWaitDialogCallBack CallBackMethod)
        {
            // Registrations accumulate, so adding the same method twice runs it twice per close.
            _CallBack += CallBackMethod;
        }
    }
}
