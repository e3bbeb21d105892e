/*
 * Code-behind for a MahApps Metro dialog window; the constructor shown only builds its
 * XAML-defined layout through InitializeComponent and adds no behaviour here.
 */
using log4net;
using MahApps.Metro.Controls;
using System.Windows;
using System.Windows.Controls;
using SolnoLor.Business.Common;
using SolnoLor.Business.DTO.MTGProgress;
using SolnoLor.Business.Services.MTGProgress;
using VOUI.Controls;



namespace SolnoLor.Business.Views.Dialogs
{
    /// <summary>
    /// LiveVoteDetail.xaml 的交互逻辑
    /// </summary>
    public partial class LiveVoteDetail : MetroWindow
    {
        public LiveVoteDetail()
        {
            InitializeComponent();
        }
    }
}
