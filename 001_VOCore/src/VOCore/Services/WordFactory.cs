using System.Collections.Generic;
using DocxFactory;

namespace VOCore.Services
{
    /// <summary>
    /// Builds a Word document from a DocxFactory template (.dfw): items are pasted one after another
    /// in call order. One instance for the program; setTemplatePath starts a new document, so calls
    /// from one export to save must not overlap with another export.
    /// </summary>
    public class WordFactory
    {
        private static WordFactory instance;

        private WordProcessingMerger merger;

        private WordFactory()
        {
        }

        public static WordFactory getInstance()
        {
            if (instance == null)
            {
                instance = new WordFactory();
            }
            return instance;
        }

        public void setTemplatePath(string path)
        {
            merger = new WordProcessingMerger();
            merger.Load(path);
        }

        /// <summary>Pastes the item as the template has it.</summary>
        public void Paste(string item)
        {
            merger.Paste(item);
        }

        /// <summary>Fills one field of the item and pastes it.</summary>
        public void setText(string item, string field, string value)
        {
            merger.SetClipboardValue(item, field, value);
            merger.Paste(item);
        }

        /// <summary>Fills the item's fields from the dictionary (field name to value) and pastes it.</summary>
        public void setText(string item, Dictionary<string, string> fieldValues)
        {
            foreach (KeyValuePair<string, string> fieldValue in fieldValues)
            {
                merger.SetClipboardValue(item, fieldValue.Key, fieldValue.Value);
            }
            merger.Paste(item);
        }

        public void save(string path)
        {
            merger.Save(path);
        }
    }
}
