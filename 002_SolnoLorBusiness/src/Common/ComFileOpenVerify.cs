/*
 * Tells whether another process holds a file open by trying to open it exclusively.
 */
using System.IO;

namespace SolnoLor.Business.Common
{
    /// <summary>
    /// 文件打开状态检查
    /// </summary>
    public static class ComFileOpenVerify
    {
        /// <summary>
        /// 文件是否被其他程序打开（不能独占打开时为true；文件不存在时为false）
        /// </summary>
        public static bool FileIsUsed(string path)
        {
            if (!File.Exists(path))
            {
                return false;
            }
            try
            {
                // FileShare.None fails with IOException while any other handle is open; the stream
                // closes at once.
                using (new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.None))
                {
                }
                return false;
            }
            catch (IOException)
            {
                return true;
            }
        }
    }
}
