using SolnoLor.Business.ViewModels.MTGProgress;

namespace SolnoLor.Business.Views.MTGProgress
{
    /// <summary>
    /// 表决统计-现场
    /// </summary>
    public partial class MTGProgressVoteTotalLive : System.Windows.Controls.UserControl
    {
        public MTGProgressVoteTotalLive()
        {
            InitializeComponent();
            // The totals are loaded each time the view is shown.
            Loaded += (sender, e) => ((MTGProgressVoteTotalLiveViewModel)DataContext).LoadCommand.Execute(null);
        }
    }
}
