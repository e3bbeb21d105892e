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
            // Leaving a text box runs the view model's refresh command held in the box's Tag.
            AddHandler(LostFocusEvent, new System.Windows.RoutedEventHandler((s, e) =>
                ((e.OriginalSource as System.Windows.FrameworkElement)?.Tag as System.Windows.Input.ICommand)?.Execute(null)));
        }
    }
}
