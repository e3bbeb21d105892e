namespace SolnoLor.Business.Views.Home
{
    /// <summary>
    /// Interaction logic for HomeIndex.xaml
    /// </summary>
    public partial class HomeIndex : System.Windows.Controls.UserControl
    {
        public HomeIndex()
        {
            InitializeComponent();
        }
    }
}
