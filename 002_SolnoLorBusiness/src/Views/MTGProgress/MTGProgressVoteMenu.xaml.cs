namespace SolnoLor.Business.Views.MTGProgress
{
    /// <summary>
    /// Interaction logic for MTGProgressVoteMenu.xaml
    /// </summary>
    public partial class MTGProgressVoteMenu : System.Windows.Controls.UserControl
    {
        public MTGProgressVoteMenu()
        {
            InitializeComponent();
        }
    }
}
