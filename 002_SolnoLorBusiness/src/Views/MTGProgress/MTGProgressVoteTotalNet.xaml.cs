/*
 * A user control that asks its view model to load the network vote totals whenever it is shown.
 */
using SolnoLor.Business.ViewModels.MTGProgress;

namespace SolnoLor.Business.Views.MTGProgress
{
    /// <summary>
    /// Interaction logic for MTGProgressVoteTotalNet.xaml
    /// </summary>
    public partial class MTGProgressVoteTotalNet : System.Windows.Controls.UserControl
    {
        public MTGProgressVoteTotalNet()
        {
            InitializeComponent();
            // Loaded fires again each time the view is put back into the visual tree, so the
            // totals reload each time. DataContext must already be a
            // MTGProgressVoteTotalNetViewModel, or the cast throws.
            Loaded += (s, e) => ((MTGProgressVoteTotalNetViewModel)DataContext).LoadCommand.Execute(null);
        }
    }
}
