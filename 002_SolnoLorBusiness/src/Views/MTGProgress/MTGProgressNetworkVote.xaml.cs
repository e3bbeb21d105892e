namespace SolnoLor.Business.Views.MTGProgress
{
    /// <summary>
    /// Interaction logic for MTGProgressNetworkVote.xaml
    /// </summary>
    public partial class MTGProgressNetworkVote : System.Windows.Controls.UserControl
    {
        public MTGProgressNetworkVote()
        {
            InitializeComponent();
        }
    }
}
