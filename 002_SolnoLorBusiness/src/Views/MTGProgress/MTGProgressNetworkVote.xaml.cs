using System.Windows;
using System.Windows.Input;
using SolnoLor.Business.ViewModels.MTGProgress;

namespace SolnoLor.Business.Views.MTGProgress
{
    /// <summary>
    /// Interaction logic for MTGProgressNetworkVote.xaml
    /// </summary>
    public partial class MTGProgressNetworkVote : System.Windows.Controls.UserControl
    {
        public MTGProgressNetworkVote()
        {
            InitializeComponent();
            // Leaving a text box runs the view model's refresh command held in the box's Tag.
            AddHandler(LostFocusEvent, new RoutedEventHandler((s, e) =>
                ((e.OriginalSource as FrameworkElement)?.Tag as ICommand)?.Execute(null)));
            tabControl.SelectionChanged += (s, e) => ((MTGProgressNetworkVoteViewModel)DataContext).TabSwitchCommand.Execute(e);
        }
    }
}
