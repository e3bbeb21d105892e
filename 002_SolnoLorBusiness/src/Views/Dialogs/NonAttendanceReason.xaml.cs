/*
 * Code-behind for a MahApps Metro dialog window; the only code shown is a constructor that builds
 * the layout declared in XAML through InitializeComponent, nothing more.
 */
using log4net;
using MahApps.Metro.Controls;
using System.IO.Ports;
using System.Windows;
using System.Windows.Controls;
using VOUI.Controls;
using SolnoLor.Business.Common;
using SolnoLor.Business.DTO;
using SolnoLor.Business.Services;
using SolnoLor.Business.Services.MTGInfo;

namespace SolnoLor.Business.Views.Dialogs
{
    /// <summary>
    /// NonAttendanceReason.xaml 的交互逻辑
    /// </summary>
    public partial class NonAttendanceReason : MetroWindow
    {
        public NonAttendanceReason()
        {
            InitializeComponent();
        }
    }
}
