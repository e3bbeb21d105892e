// Stand-in for the DocxFactory native library (not served): the merger that fills a compiled
// template (.dfw, here a .docx package). An item is the block content (paragraphs, tables) covered
// by a bookmark named after it; a field is written in the item's text as {fieldName}, within one run.
// The output is built by pasting items one after another.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;

namespace DocxFactory
{
    public class WordProcessingMerger
    {
        private static readonly Regex Field = new Regex(@"\{(\w+)\}");

        private byte[] m_Template;
        private Dictionary<string, List<OpenXmlElement>> m_Items;
        private readonly Dictionary<string, Dictionary<string, string>> m_Clipboard = new Dictionary<string, Dictionary<string, string>>();
        private readonly List<OpenXmlElement> m_Pasted = new List<OpenXmlElement>();

        public void Load(string dfwPath)
        {
            byte[] template = File.ReadAllBytes(dfwPath);
            using (MemoryStream stream = new MemoryStream(template))
            using (WordprocessingDocument doc = WordprocessingDocument.Open(stream, false))
            {
                m_Items = ReadItems(doc.MainDocumentPart.Document.Body);
            }
            m_Template = template;
            m_Clipboard.Clear();
            m_Pasted.Clear();
        }

        public void SetClipboardValue(string item, string field, string value)
        {
            Dictionary<string, string> values;
            if (!m_Clipboard.TryGetValue(item, out values))
            {
                values = new Dictionary<string, string>();
                m_Clipboard[item] = values;
            }
            values[field] = value;
        }

        /// <summary>
        /// Appends a copy of the item with its clipboard values in its fields (a field without a
        /// value comes out empty), then clears that item's clipboard.
        /// </summary>
        public void Paste(string item)
        {
            List<OpenXmlElement> blocks;
            if (m_Items == null || !m_Items.TryGetValue(item, out blocks))
            {
                throw new ArgumentException("DocxFactory: item \"" + item + "\" is not in the template");
            }
            Dictionary<string, string> values;
            m_Clipboard.TryGetValue(item, out values);
            foreach (OpenXmlElement block in blocks)
            {
                OpenXmlElement copy = block.CloneNode(true);
                foreach (Text text in copy.Descendants<Text>())
                {
                    text.Text = Field.Replace(text.Text, m =>
                    {
                        string value;
                        return values != null && values.TryGetValue(m.Groups[1].Value, out value) ? value ?? "" : "";
                    });
                    text.Space = SpaceProcessingModeValues.Preserve;
                }
                m_Pasted.Add(copy);
            }
            m_Clipboard.Remove(item);
        }

        /// <summary>Writes a .docx: the template's parts and section settings, with the pasted items as body.</summary>
        public void Save(string path)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                stream.Write(m_Template, 0, m_Template.Length);
                using (WordprocessingDocument doc = WordprocessingDocument.Open(stream, true))
                {
                    Body body = doc.MainDocumentPart.Document.Body;
                    SectionProperties section = body.Elements<SectionProperties>().LastOrDefault();
                    if (section != null) section.Remove();
                    body.RemoveAllChildren();
                    foreach (OpenXmlElement block in m_Pasted) body.AppendChild(block.CloneNode(true));
                    if (section != null) body.AppendChild(section);
                    doc.MainDocumentPart.Document.Save();
                }
                File.WriteAllBytes(path, stream.ToArray());
            }
        }

        /// <summary>
        /// Each bookmark (except Word's own hidden "_" ones) names an item: copies of the body's
        /// paragraphs and tables from the one holding its start to the one holding its end, without
        /// the bookmarks.
        /// </summary>
        internal static Dictionary<string, List<OpenXmlElement>> ReadItems(Body body)
        {
            Dictionary<string, List<OpenXmlElement>> items = new Dictionary<string, List<OpenXmlElement>>();
            List<OpenXmlElement> blocks = body.ChildElements.ToList();
            foreach (BookmarkStart start in body.Descendants<BookmarkStart>())
            {
                string name = start.Name == null ? null : start.Name.Value;
                if (string.IsNullOrEmpty(name) || name.StartsWith("_")) continue;
                BookmarkEnd end = body.Descendants<BookmarkEnd>().FirstOrDefault(e => e.Id != null && start.Id != null && e.Id.Value == start.Id.Value);
                if (end == null) throw new InvalidDataException("item \"" + name + "\" has no bookmark end");
                int first = blocks.IndexOf(BlockOf(start, body));
                int last = blocks.IndexOf(BlockOf(end, body));
                List<OpenXmlElement> item = new List<OpenXmlElement>();
                for (int i = first; i <= last; i++)
                {
                    if (!(blocks[i] is Paragraph || blocks[i] is Table)) continue;
                    OpenXmlElement copy = blocks[i].CloneNode(true);
                    foreach (OpenXmlElement mark in copy.Descendants().Where(d => d is BookmarkStart || d is BookmarkEnd).ToList()) mark.Remove();
                    item.Add(copy);
                }
                items[name] = item;
            }
            return items;
        }

        private static OpenXmlElement BlockOf(OpenXmlElement element, Body body)
        {
            while (element.Parent != body) element = element.Parent;
            return element;
        }
    }
}
