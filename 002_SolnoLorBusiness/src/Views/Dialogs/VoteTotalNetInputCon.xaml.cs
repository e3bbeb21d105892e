namespace SolnoLor.Business.Views.Dialogs
{
    /// <summary>
    /// Interaction logic for VoteTotalNetInputCon.xaml
    /// </summary>
    public partial class VoteTotalNetInputCon : MahApps.Metro.Controls.MetroWindow
    {
        public VoteTotalNetInputCon()
        {
            InitializeComponent();
        }
    }
}
