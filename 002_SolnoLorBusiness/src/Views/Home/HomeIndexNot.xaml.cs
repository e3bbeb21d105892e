namespace SolnoLor.Business.Views.Home
{
    /// <summary>
    /// Interaction logic for HomeIndexNot.xaml
    /// </summary>
    public partial class HomeIndexNot : System.Windows.Controls.UserControl
    {
        public HomeIndexNot()
        {
            InitializeComponent();
        }
    }
}
