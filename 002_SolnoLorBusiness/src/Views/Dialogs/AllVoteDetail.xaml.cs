/*
 * Code-behind for a MetroWindow dialog that only builds its XAML-declared content in the
 * constructor and holds no state of its own.
 */
using System.Windows;
using Unity;
using SolnoLor.Business.ViewModels;
using VOUI.Controls;
using System.Windows.Controls;
using VOCore;

namespace SolnoLor.Business.Views.Dialogs
{
    /// <summary>
    /// AllVoteDetail.xaml 的交互逻辑
    /// </summary>
    public partial class AllVoteDetail : MahApps.Metro.Controls.MetroWindow
    {
        public AllVoteDetail()
        {
            // Creates the elements declared in the XAML; this call must come before any code that
            // touches them.
            InitializeComponent();
        }
    }
}
