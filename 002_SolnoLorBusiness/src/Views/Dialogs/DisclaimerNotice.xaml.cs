using System.IO;
using System.Windows;
using System.Windows.Documents;
using Unity;
using SolnoLor.Business.ViewModels;
using SolnoLor.Business.ViewModels.Dialogs;
using VOUI.Controls;
using System.Windows.Controls;
using VOCore;

namespace SolnoLor.Business.Views.Dialogs
{
    /// <summary>
    /// DisclaimerNotice.xaml 的交互逻辑
    /// </summary>
    public partial class DisclaimerNotice : MahApps.Metro.Controls.MetroWindow
    {
        /// <summary>
        /// Disclaimer window: shows the RTF file at the view model's Disclaimer_Path, when it is
        /// there, above a cancel button in the bottom-right corner.
        /// </summary>
        public DisclaimerNotice()
        {
            InitializeComponent();
            string path = ((DisclaimerNoticeViewModel)DataContext).Disclaimer_Path;
            if (File.Exists(path))
            {
                using (FileStream stream = File.OpenRead(path))
                {
                    FlowDocument document = richTextBox.Document;
                    new TextRange(document.ContentStart, document.ContentEnd).Load(stream, DataFormats.Rtf);
                }
            }
        }
    }
}
