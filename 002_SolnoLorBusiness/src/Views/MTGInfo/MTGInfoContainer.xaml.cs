namespace SolnoLor.Business.Views.MTGInfo
{
    /// <summary>
    /// Interaction logic for MTGInfoContainer.xaml
    /// </summary>
    public partial class MTGInfoContainer : System.Windows.Controls.UserControl
    {
        public MTGInfoContainer()
        {
            InitializeComponent();
        }
    }
}
