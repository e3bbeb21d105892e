/*
 * Code-behind for a MetroWindow dialog that builds its XAML content and wires a rich text box
 * TextChanged handler that takes no action.
 */
using MahApps.Metro.Controls;
using System.Windows;
using System.Windows.Controls;

namespace SolnoLor.Business.Views.Dialogs
{
    /// <summary>
    /// LookOpenWord.xaml 的交互逻辑
    /// </summary>
    public partial class LookOpenWord : MetroWindow
    {
        public LookOpenWord()
        {
            InitializeComponent();
        }
        private void richTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {

        }
    }
}
