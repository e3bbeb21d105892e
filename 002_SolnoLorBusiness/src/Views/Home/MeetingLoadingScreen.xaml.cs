namespace SolnoLor.Business.Views.Home
{
    /// <summary>
    /// Interaction logic for MeetingLoadingScreen.xaml
    /// </summary>
    public partial class MeetingLoadingScreen : System.Windows.Controls.UserControl
    {
        public MeetingLoadingScreen()
        {
            InitializeComponent();
        }
    }
}
