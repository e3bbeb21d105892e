namespace SolnoLor.Business.Views.Dialogs
{
    /// <summary>
    /// Interaction logic for VoteTotalNetInput.xaml
    /// </summary>
    public partial class VoteTotalNetInput : MahApps.Metro.Controls.MetroWindow
    {
        public VoteTotalNetInput()
        {
            InitializeComponent();
        }
    }
}
