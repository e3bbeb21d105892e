namespace SolnoLor.Business.Views.Home
{
    /// <summary>
    /// Interaction logic for SplashScreen.xaml
    /// </summary>
    public partial class SplashScreen : System.Windows.Controls.UserControl
    {
        public SplashScreen()
        {
            InitializeComponent();
        }
    }
}
