using SolnoLor.Business.ViewModels.Dialogs;

namespace SolnoLor.Business.Views.Dialogs
{
    /// <summary>
    /// Interaction logic for VotingChannelsConflictChoose.xaml
    /// </summary>
    public partial class VotingChannelsConflictChoose : MahApps.Metro.Controls.MetroWindow
    {
        public VotingChannelsConflictChoose()
        {
            InitializeComponent();
            // However the window closes, the screen behind it reloads.
            Closed += (s, e) => ((VotingChannelsConflictChooseViewModel)DataContext).Closed();
        }
    }
}
