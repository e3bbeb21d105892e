// Stand-in for SAPBusinessObjects.WPF.Viewer.CrystalReportsViewer (SAP, not served): shows the
// report set on ViewerCore.ReportSource as text (the stand-in ReportDocument renders its data).
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace SAPBusinessObjects.WPF.Viewer
{
    public class CrystalReportsViewer : ContentControl
    {
        private readonly TextBox _text = new TextBox
        {
            IsReadOnly = true,
            FontFamily = new FontFamily("Consolas"),
            HorizontalScrollBarVisibility = ScrollBarVisibility.Auto,
            VerticalScrollBarVisibility = ScrollBarVisibility.Auto
        };

        public CrystalReportsViewer()
        {
            Content = _text;
            ViewerCore = new ViewerCore(this);
        }

        public ViewerCore ViewerCore { get; private set; }

        /// <summary>
        /// The window the viewer's own pop-ups belong to.
        /// </summary>
        public Window Owner { get; set; }

        internal void ShowReport(object report)
        {
            _text.Text = report == null ? string.Empty : report.ToString();
        }
    }
}
