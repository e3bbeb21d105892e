/*
 * Code-behind for a MahApps Metro dialog window; the constructor shown only builds the
 * XAML-defined layout via InitializeComponent and adds no logic of its own.
 */
using log4net;
using MahApps.Metro.Controls;
using System.Windows;
using System.Windows.Controls;
using VOUI.Controls;
using SolnoLor.Business.Common;
using SolnoLor.Business.DTO.MTGProgress;
using SolnoLor.Business.Services.MTGProgress;
namespace SolnoLor.Business.Views.Dialogs
{
    /// <summary>
    /// NetVoteDetail.xaml 的交互逻辑
    /// </summary>
    public partial class NetVoteDetail : MetroWindow
    {
        public NetVoteDetail()
        {
            InitializeComponent();
        }
    }
}
