using SolnoLor.Business.ViewModels.Home;

namespace SolnoLor.Business.Views.Home
{
    /// <summary>
    /// Interaction logic for MeetingLoadingScreen.xaml
    /// </summary>
    public partial class MeetingLoadingScreen : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// The meeting in Context.currentMeetingID is loaded each time the page is shown (the
        /// region keeps the page, so opening another meeting shows it again); the retry button
        /// loads it again.
        /// </summary>
        public MeetingLoadingScreen()
        {
            InitializeComponent();
            Loaded += (sender, e) => ((MeetingLoadingScreenViewModel)DataContext).LoadCommand.Execute(null);
        }
    }
}
