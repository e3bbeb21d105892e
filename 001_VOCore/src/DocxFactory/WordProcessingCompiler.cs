/*
 * Passes the source and destination file names to a native compile call, then throws any exception
 * the native side left pending.
 */
namespace DocxFactory
{
    public class WordProcessingCompiler
    {
        public static void Compile(string p_srcFileName, string p_dstFileName)
        {
            WordProcessingCompilerPINVOKE.Compile(p_srcFileName, p_dstFileName);
            if (WordProcessingCompilerPINVOKE.SWIGPendingException.Pending) throw WordProcessingCompilerPINVOKE.SWIGPendingException.Retrieve();
        }
    }
}
