using System.Windows;
using Unity;
using SolnoLor.Business.ViewModels;
using VOUI.Controls;
using System.Windows.Controls;
using VOCore;

namespace SolnoLor.Business.Views.Dialogs
{
    /// <summary>
    /// DisclaimerNotice.xaml 的交互逻辑
    /// </summary>
    public partial class DisclaimerNotice : MahApps.Metro.Controls.MetroWindow
    {
        /// <summary>
        /// Disclaimer window; the code-behind holds no logic, and the XAML gives it a single cancel
        /// button in the bottom-right corner.
        /// </summary>
        public DisclaimerNotice()
        {
            InitializeComponent();
        }
    }
}
