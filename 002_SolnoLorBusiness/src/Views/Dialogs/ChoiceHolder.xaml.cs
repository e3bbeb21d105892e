/*
 * Code-behind for a MetroWindow whose grid swallows key presses made while exactly one modifier
 * key is held down.
 */
using System.Windows;
using System.Windows.Input;
using Unity;
using SolnoLor.Business.ViewModels;
using VOUI.Controls;
using System.Windows.Controls;
using VOCore;

namespace SolnoLor.Business.Views.Dialogs
{
    /// <summary>
    /// ChoiceHolder.xaml 的交互逻辑
    /// </summary>
    public partial class ChoiceHolder : MahApps.Metro.Controls.MetroWindow
    {
        public ChoiceHolder()
        {
            InitializeComponent();
        }

        private void dataGrid_KeyDown(object sender, KeyEventArgs e)
        {
            // The equality tests match only a single modifier, so a combination such as Ctrl+Shift
            // fails every test and goes to base.OnKeyDown, just as keys pressed without modifiers
            // do.
            if (Keyboard.Modifiers == ModifierKeys.Alt
               || Keyboard.Modifiers == ModifierKeys.Control
               || Keyboard.Modifiers == ModifierKeys.Windows
               || Keyboard.Modifiers == ModifierKeys.Shift)
            {
                e.Handled = true;
            }
            else
            {
                base.OnKeyDown(e);
            }
        }
    }
}
