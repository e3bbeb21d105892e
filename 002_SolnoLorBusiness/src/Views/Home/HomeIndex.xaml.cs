using SolnoLor.Business.ViewModels.Home;

namespace SolnoLor.Business.Views.Home
{
    /// <summary>
    /// Interaction logic for HomeIndex.xaml
    /// </summary>
    public partial class HomeIndex : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// The view model loads the list when built and creates NoMeetingCommand only when there
        /// is no meeting; shown then, the page goes on to the no-meeting page.
        /// </summary>
        public HomeIndex()
        {
            InitializeComponent();
            Loaded += (sender, e) =>
            {
                HomeIndexViewModel viewModel = (HomeIndexViewModel)DataContext;
                if (viewModel.NoMeetingCommand != null)
                {
                    viewModel.NoMeetingCommand.Execute(null);
                }
            };
        }
    }
}
