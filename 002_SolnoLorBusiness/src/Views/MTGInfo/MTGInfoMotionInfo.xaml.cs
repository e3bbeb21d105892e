namespace SolnoLor.Business.Views.MTGInfo
{
    /// <summary>
    /// Interaction logic for MTGInfoMotionInfo.xaml
    /// </summary>
    public partial class MTGInfoMotionInfo : System.Windows.Controls.UserControl
    {
        public MTGInfoMotionInfo()
        {
            InitializeComponent();
        }
    }
}
