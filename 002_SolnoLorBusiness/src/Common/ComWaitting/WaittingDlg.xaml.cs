/*
 * Builds a borderless waiting window whose colours, border, size and font come from the
 * constructor, with the message kept in textInfo.
 */
using System.Windows;
using System.Windows.Media;

namespace SolnoLor.Business.Common.ComWaitting
{
    /// <summary>
    /// 等待对话框：无边框窗口，显示等待信息
    /// </summary>
    public partial class WaittingDlg : Window
    {
        /// <summary>
        /// 颜色为空时用默认色，宽、高为0时按内容决定大小
        /// </summary>
        public WaittingDlg(string info, string windowColor, string borderColor, int borderWidth, int width, int height, int fontSize)
        {
            // Must run first, because borderMain and textInfo exist only after it.
            InitializeComponent();

            // Parses colour strings such as "#FF336699" or "White"; a string it cannot parse
            // throws.
            BrushConverter converter = new BrushConverter();
            if (!string.IsNullOrEmpty(windowColor))
            {
                borderMain.Background = (Brush)converter.ConvertFromString(windowColor);
            }
            if (!string.IsNullOrEmpty(borderColor))
            {
                borderMain.BorderBrush = (Brush)converter.ConvertFromString(borderColor);
            }
            borderMain.BorderThickness = new Thickness(borderWidth);

            // Width 300 with height 0 fixes the width and sizes the height to content; setting
            // both gives Manual, and setting neither keeps the XAML sizing.
            if (width > 0)
            {
                Width = width;
                SizeToContent = height > 0 ? SizeToContent.Manual : SizeToContent.Height;
            }
            if (height > 0)
            {
                Height = height;
                SizeToContent = width > 0 ? SizeToContent.Manual : SizeToContent.Width;
            }
            if (fontSize > 0)
            {
                textInfo.FontSize = fontSize;
            }
            sWaittingInfo = info;
        }

        /// <summary>
        /// 显示的等待信息
        /// </summary>
        public string sWaittingInfo
        {
            get { return textInfo.Text; }
            set { textInfo.Text = value; }
        }
    }
}
