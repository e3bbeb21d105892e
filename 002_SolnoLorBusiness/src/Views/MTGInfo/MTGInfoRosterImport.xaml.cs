namespace SolnoLor.Business.Views.MTGInfo
{
    /// <summary>
    /// Interaction logic for MTGInfoRosterImport.xaml
    /// </summary>
    public partial class MTGInfoRosterImport : System.Windows.Controls.UserControl
    {
        public MTGInfoRosterImport()
        {
            InitializeComponent();
        }
    }
}
