using SolnoLor.Business.ViewModels.Home;

namespace SolnoLor.Business.Views.Home
{
    /// <summary>
    /// Interaction logic for SplashScreen.xaml
    /// </summary>
    public partial class SplashScreen : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// The start-up sync runs when the page is shown; the retry button runs it again.
        /// </summary>
        public SplashScreen()
        {
            InitializeComponent();
            Loaded += (sender, e) => ((SplashScreenViewModel)DataContext).LoadCommand.Execute(null);
        }
    }
}
