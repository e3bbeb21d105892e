/*
 * A user control with no logic in code behind; InitializeComponent builds the whole page from its
 * XAML.
 */
namespace SolnoLor.Business.Views.MTGInfo
{
    /// <summary>
    /// Interaction logic for MTGInfoAttendRegisterFinish.xaml
    /// </summary>
    public partial class MTGInfoAttendRegisterFinish : System.Windows.Controls.UserControl
    {
        public MTGInfoAttendRegisterFinish()
        {
            InitializeComponent();
        }
    }
}
