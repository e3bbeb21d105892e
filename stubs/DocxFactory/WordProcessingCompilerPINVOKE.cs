// Stand-in for the DocxFactory native library (not served): the template compiler behind the SWIG
// binding that VOCore's DocxFactory.WordProcessingCompiler calls. A compiled template (.dfw) here is
// a checked .docx package: the source is either a .docx or a plain WordprocessingML document.xml.
// Items are bookmarks over block content and fields are {fieldName} texts (see WordProcessingMerger).
using System;
using System.IO;
using DocumentFormat.OpenXml.Packaging;

namespace DocxFactory
{
    public static class WordProcessingCompilerPINVOKE
    {
        /// <summary>
        /// Writes dstFileName from srcFileName. Errors are not thrown but recorded in
        /// SWIGPendingException, as the native call does; a failed compile leaves no .dfw behind.
        /// </summary>
        public static void Compile(string srcFileName, string dstFileName)
        {
            try
            {
                byte[] src = File.ReadAllBytes(srcFileName);
                if (src.Length > 1 && src[0] == 'P' && src[1] == 'K')
                {
                    File.WriteAllBytes(dstFileName, src);
                }
                else
                {
                    // A plain XML source is the main document part itself.
                    using (WordprocessingDocument doc = WordprocessingDocument.Create(dstFileName, DocumentFormat.OpenXml.WordprocessingDocumentType.Document))
                    using (MemoryStream stream = new MemoryStream(src))
                    {
                        doc.AddMainDocumentPart().FeedData(stream);
                    }
                }

                using (WordprocessingDocument doc = WordprocessingDocument.Open(dstFileName, false))
                {
                    if (WordProcessingMerger.ReadItems(doc.MainDocumentPart.Document.Body).Count == 0)
                    {
                        throw new InvalidDataException("no item (bookmark) found");
                    }
                }
            }
            catch (Exception ex)
            {
                if (File.Exists(dstFileName)) File.Delete(dstFileName);
                SWIGPendingException.Set(new Exception("DocxFactory: cannot compile " + srcFileName + ": " + ex.Message, ex));
            }
        }

        /// <summary>The error recorded by the last Compile on this thread, until retrieved.</summary>
        public class SWIGPendingException
        {
            [ThreadStatic]
            private static Exception pending;

            public static bool Pending
            {
                get { return pending != null; }
            }

            public static Exception Retrieve()
            {
                Exception ex = pending;
                pending = null;
                return ex;
            }

            internal static void Set(Exception ex)
            {
                pending = ex;
            }
        }
    }
}
