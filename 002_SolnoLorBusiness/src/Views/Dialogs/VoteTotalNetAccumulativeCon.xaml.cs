using System.Windows;
using MahApps.Metro.Controls;
using System.Windows.Controls;
using log4net;

namespace SolnoLor.Business.Views.Dialogs
{
    /// <summary>
    /// VoteTotalNetAccumulativeCon.xaml 的交互逻辑
    /// </summary>
    public partial class VoteTotalNetAccumulativeCon : MetroWindow
    {
        public VoteTotalNetAccumulativeCon()
        {
            // Loads the XAML first; named elements cannot be used before this returns.
            InitializeComponent();
        }
    }
}
