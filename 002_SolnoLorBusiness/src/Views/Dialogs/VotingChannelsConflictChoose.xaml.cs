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
        }
    }
}
