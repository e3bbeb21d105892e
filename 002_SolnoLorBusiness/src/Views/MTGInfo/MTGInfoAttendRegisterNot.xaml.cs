/*
 * A user control with no logic in code behind; its constructor just builds the page from XAML.
 */
namespace SolnoLor.Business.Views.MTGInfo
{
    /// <summary>
    /// Interaction logic for MTGInfoAttendRegisterNot.xaml
    /// </summary>
    public partial class MTGInfoAttendRegisterNot : System.Windows.Controls.UserControl
    {
        public MTGInfoAttendRegisterNot()
        {
            InitializeComponent();
        }
    }
}
