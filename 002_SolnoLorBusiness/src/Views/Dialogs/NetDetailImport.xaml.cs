/*
 * Code-behind for a MetroWindow dialog whose constructor only builds its XAML-declared content,
 * with no handlers defined in code.
 */
using MahApps.Metro.Controls;
using Unity;
using System.Windows;
using System.Windows.Controls;

namespace SolnoLor.Business.Views.Dialogs
{
    /// <summary>
    /// NetDetailImport.xaml 的交互逻辑
    /// </summary>
    public partial class NetDetailImport : MetroWindow
    {
        public NetDetailImport()
        {
            InitializeComponent();
        }
    }
}
