/*
 * Code-behind for a MahApps Metro window that builds its XAML layout and lets the user drag the
 * window by pressing the left mouse button on it.
 */
using log4net;
using MahApps.Metro.Controls;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SolnoLor.Business.Views.Dialogs
{
    /// <summary>
    /// PersonalCenter.xaml 的交互逻辑
    /// </summary>
    public partial class PersonalCenter : MetroWindow
    {
        public PersonalCenter()
        {
            InitializeComponent();
        }

        private void personalCenter_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // DragMove throws InvalidOperationException when the left button is no longer
                // down; the empty catch discards that and any other exception from the drag.
                this.DragMove();
            }
            catch (Exception)
            {
            }
        }
    }
}
