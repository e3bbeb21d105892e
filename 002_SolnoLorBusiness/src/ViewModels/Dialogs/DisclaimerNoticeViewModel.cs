/*
 * Gives the disclaimer dialog the full path of the disclaimer RTF file, built from the folder of
 * the executing assembly, and a cancel command that closes the dialog.
 */
using Prism.Commands;
using SolnoLor.Business.Common;

namespace SolnoLor.Business.ViewModels.Dialogs
{
    public class DisclaimerNoticeViewModel : ViewModelBase
    {
        /// <summary>
        /// 免责申明路径
        /// </summary>
        public string Disclaimer_Path { get; set; }

        /// <summary>
        /// 取消按钮
        /// </summary>
        public DelegateCommand CancelCommand { get; private set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        public DisclaimerNoticeViewModel()
        {
            string configPath = System.Reflection.Assembly.GetExecutingAssembly().Location;
            // Cutting at the last backslash keeps only the folder, e.g. C:\App\Bin\X.dll becomes
            // C:\App\Bin, and the file name is appended after a new separator.
            configPath = configPath.Substring(0, configPath.LastIndexOf('\\'));

            Disclaimer_Path = configPath + "\\股东大会现场服务工具免责申明.rtf";
            m_Logger.Info("免责申明 构造函数 开始");

            CancelCommand = new DelegateCommand(Cancel);
        }

        /// <summary>
        /// 关闭免责申明画面
        /// </summary>
        private void Cancel()
        {
            Utility.CloseWin(this);
        }

    }
}
