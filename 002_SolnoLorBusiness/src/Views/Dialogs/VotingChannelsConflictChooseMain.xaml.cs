/*
 * A user control whose code behind only calls InitializeComponent, which builds the control from
 * its XAML.
 */
namespace SolnoLor.Business.Views.Dialogs
{
    /// <summary>
    /// Interaction logic for VotingChannelsConflictChooseMain.xaml
    /// </summary>
    public partial class VotingChannelsConflictChooseMain : System.Windows.Controls.UserControl
    {
        public VotingChannelsConflictChooseMain()
        {
            InitializeComponent();
        }
    }
}
