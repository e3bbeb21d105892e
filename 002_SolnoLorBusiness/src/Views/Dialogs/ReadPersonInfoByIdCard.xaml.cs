/*
 * Code-behind for a MahApps Metro dialog window; the constructor shown only builds the layout
 * declared in XAML through InitializeComponent.
 */
using MahApps.Metro.Controls;
using System.Windows;
using System.Windows.Controls;
using VOUI.Controls;
using SolnoLor.Business.Common;
using SolnoLor.Business.DTO.MTGProgress;
using SolnoLor.Business.Services.MTGProgress;

namespace SolnoLor.Business.Views.Dialogs
{
    /// <summary>
    /// ReadPersonInfoByIdCard.xaml 的交互逻辑
    /// </summary>
    public partial class ReadPersonInfoByIdCard : MetroWindow
    {
        public ReadPersonInfoByIdCard()
        {
            InitializeComponent();
        }
    }
}
