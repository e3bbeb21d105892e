namespace SolnoLor.Business.Views.MTGInfo
{
    /// <summary>
    /// Interaction logic for MTGInfoBasicInfo.xaml
    /// </summary>
    public partial class MTGInfoBasicInfo : System.Windows.Controls.UserControl
    {
        public MTGInfoBasicInfo()
        {
            InitializeComponent();
        }
    }
}
