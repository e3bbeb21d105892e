namespace SolnoLor.Business.Views.Dialogs
{
    /// <summary>
    /// Interaction logic for BindingDirectors.xaml
    /// </summary>
    public partial class BindingDirectors : MahApps.Metro.Controls.MetroWindow
    {
        public BindingDirectors()
        {
            InitializeComponent();
        }
    }
}
