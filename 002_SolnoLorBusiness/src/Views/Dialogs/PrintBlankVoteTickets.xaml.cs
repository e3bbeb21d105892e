/*
 * Code-behind for a MahApps Metro dialog window; the constructor shown only builds its
 * XAML-defined layout via InitializeComponent.
 */
using MahApps.Metro.Controls;
using System.Windows;
using System.Windows.Controls;
using SolnoLor.Business.Services.MTGInfo;
using VOUI.Controls;
using SolnoLor.Business.Common;
using log4net;

namespace SolnoLor.Business.Views.Dialogs
{
    /// <summary>
    /// PrintBlankVoteTickets.xaml 的交互逻辑
    /// </summary>
    public partial class PrintBlankVoteTickets : MetroWindow
    {
        public PrintBlankVoteTickets()
        {
            InitializeComponent();
        }
    }
}
