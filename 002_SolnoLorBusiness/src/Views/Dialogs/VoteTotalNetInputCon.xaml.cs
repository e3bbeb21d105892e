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
            // Leaving a text box runs the view model's refresh command held in the box's Tag.
            AddHandler(LostFocusEvent, new System.Windows.RoutedEventHandler((s, e) =>
                ((e.OriginalSource as System.Windows.FrameworkElement)?.Tag as System.Windows.Input.ICommand)?.Execute(null)));
        }
    }
}
