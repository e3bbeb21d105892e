using SolnoLor.Business.ViewModels.MTGInfo;

namespace SolnoLor.Business.Views.MTGInfo
{
    /// <summary>
    /// Interaction logic for MTGInfoMotionInfo.xaml
    /// </summary>
    public partial class MTGInfoMotionInfo : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// The view model loads nothing itself: its LoadCommand runs when the page is loaded.
        /// </summary>
        public MTGInfoMotionInfo()
        {
            InitializeComponent();
            Loaded += (sender, e) => ((MTGInfoMotionInfoViewModel)DataContext).LoadCommand.Execute(null);
        }
    }
}
