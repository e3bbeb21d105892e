/*
 * Extracts a zip archive with SharpZipLib's FastZip.
 */
using ICSharpCode.SharpZipLib.Zip;

namespace SolnoLor.Business.Common
{
    /// <summary>
    /// 压缩文件处理（SharpZipLib）
    /// </summary>
    public static class SharpZip
    {
        /// <summary>
        /// 将zip文件解压到指定目录（目录不存在时作成，同名文件覆盖）。
        /// 不是zip文件（如RAR）或密码错误时抛出异常
        /// </summary>
        /// <param name="zipPath">zip文件路径</param>
        /// <param name="targetDir">解压目录</param>
        /// <param name="password">解压密码（没有时为null）</param>
        public static void DecomparessFile(string zipPath, string targetDir, string password = null)
        {
            FastZip fastZip = new FastZip();
            // A null password opens archives that have none.
            fastZip.Password = password;
            // Empty folders in the archive are recreated too.
            fastZip.CreateEmptyDirectories = true;
            // A null file filter extracts every entry.
            fastZip.ExtractZip(zipPath, targetDir, null);
        }
    }
}
