/*
 * Code-behind for a MetroWindow dialog whose constructor only builds the XAML-declared content,
 * holding no state here.
 */
using MahApps.Metro.Controls;
using Unity;
using log4net;
using System.Windows;

namespace SolnoLor.Business.Views.Dialogs
{
    /// <summary>
    /// ManualAddlawyers.xaml 的交互逻辑
    /// </summary>
    public partial class ManualAddlawyers : MetroWindow
    {
        public ManualAddlawyers()
        {
            InitializeComponent();
        }
    }
}
