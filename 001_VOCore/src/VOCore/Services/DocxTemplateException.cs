using System;

namespace VOCore.Services
{
    /// <summary>
    /// Thrown by WordOpenXmlFactory when a template cannot be opened, filled or saved.
    /// </summary>
    public class DocxTemplateException : Exception
    {
        public DocxTemplateException(string message) : base(message)
        {
        }
    }
}
