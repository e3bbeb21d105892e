namespace SolnoLor.Business.Views.Dialogs
{
    /// <summary>
    /// Interaction logic for DownloadUpdate.xaml
    /// </summary>
    public partial class DownloadUpdate : MahApps.Metro.Controls.MetroWindow
    {
        public DownloadUpdate()
        {
            InitializeComponent();
        }
    }
}
