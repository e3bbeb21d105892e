using System.Windows;
using MahApps.Metro.Controls;
using System.Windows.Controls;
using SolnoLor.Business.Services;
using SolnoLor.Business.ViewModels.Dialogs;
using log4net;
namespace SolnoLor.Business.Views.Dialogs
{
    /// <summary>
    /// VoteTicketInput.xaml 的交互逻辑
    /// </summary>
    public partial class VoteTicketInput : MetroWindow
    {
        public VoteTicketInput()
        {
            // Must stay first: controls declared in the XAML do not exist before this call.
            InitializeComponent();
            // A vote count typed into a cumulative row recounts the votes left once the cell is left.
            dataGrid.CurrentCellChanged += (sender, e) => ((VoteTicketInputViewModel)DataContext).changeVoteCntCmd.Execute(dataGrid);
        }
    }
}
