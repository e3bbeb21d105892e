using SolnoLor.Business.ViewModels.MTGProgress;

namespace SolnoLor.Business.Views.MTGProgress
{
    /// <summary>
    /// 表决统计-全部（现场+网络）
    /// </summary>
    public partial class MTGProgressVoteTotal : System.Windows.Controls.UserControl
    {
        public MTGProgressVoteTotal()
        {
            InitializeComponent();
            // The totals are loaded each time the view is shown.
            Loaded += (sender, e) => ((MTGProgressVoteTotalViewModel)DataContext).LoadCommand.Execute(null);
        }
    }
}
