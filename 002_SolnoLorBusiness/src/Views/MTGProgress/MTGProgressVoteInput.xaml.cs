namespace SolnoLor.Business.Views.MTGProgress
{
    /// <summary>
    /// Interaction logic for MTGProgressVoteInput.xaml
    /// </summary>
    public partial class MTGProgressVoteInput : System.Windows.Controls.UserControl
    {
        public MTGProgressVoteInput()
        {
            InitializeComponent();
        }
    }
}
