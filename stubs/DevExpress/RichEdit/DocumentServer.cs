// Stand-in for DevExpress.RichEdit.v19.2.Core (DevExpress.XtraRichEdit: RichEditDocumentServer, DocumentFormat, the
// API.Native document model, Export.Html options): a small word-processing model of paragraphs with list levels that
// reads and writes RTF, HTML and .docx, finds and replaces text, and exports plain PDF. Written from the calls in
// TalraLio's parts 066 and 068.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using DevExpress.XtraRichEdit.API.Native;
using DevExpress.XtraRichEdit.Export.Html;

namespace DevExpress.XtraRichEdit
{
    public enum DocumentFormat { Undefined, PlainText, Rtf, Html, OpenXml }

    public class HtmlDocumentExporterOptions
    {
        public CssPropertiesExportType CssPropertiesExportType { get; set; } = CssPropertiesExportType.Style;
    }

    public class ExportOptions
    {
        public HtmlDocumentExporterOptions Html { get; } = new HtmlDocumentExporterOptions();
    }

    public class RichEditDocumentServerOptions
    {
        public ExportOptions Export { get; } = new ExportOptions();
    }

    public class RichEditDocumentServer : IDisposable
    {
        private Document _document = new Document();

        public Document Document => _document;
        public RichEditDocumentServerOptions Options { get; } = new RichEditDocumentServerOptions();

        public string HtmlText
        {
            get => _document.HtmlText;
            set { _document = HtmlFormat.Read(value ?? string.Empty); _document.Server = this; }
        }

        public void LoadDocument(string fileName) => LoadDocument(fileName, FormatOf(fileName));

        public void LoadDocument(string fileName, DocumentFormat format)
        {
            using (var s = File.OpenRead(fileName)) LoadDocument(s, format);
        }

        public void LoadDocument(Stream stream, DocumentFormat format)
        {
            var ms = new MemoryStream();
            stream.CopyTo(ms);
            var bytes = ms.ToArray();
            switch (format)
            {
                // RTF bytes are always decoded as Windows-1252, whatever code page the file
                // declares, whereas DevExpress honours the declared code page.
                case DocumentFormat.Rtf: _document = RtfFormat.Read(Encoding.GetEncoding(1252).GetString(bytes)); break;
                case DocumentFormat.Html: _document = HtmlFormat.Read(Encoding.UTF8.GetString(bytes)); break;
                case DocumentFormat.OpenXml: _document = DocxFormat.Read(bytes); break;
                default: _document = Document.FromText(Encoding.UTF8.GetString(bytes)); break;
            }
            _document.Server = this;
        }

        public void SaveDocument(string fileName, DocumentFormat format)
        {
            using (var s = File.Create(fileName)) SaveDocument(s, format);
        }

        public void SaveDocument(Stream stream, DocumentFormat format)
        {
            byte[] bytes;
            switch (format)
            {
                case DocumentFormat.Rtf: bytes = Encoding.ASCII.GetBytes(_document.RtfText); break;
                case DocumentFormat.Html: bytes = Encoding.UTF8.GetBytes(_document.HtmlText); break;
                case DocumentFormat.OpenXml: bytes = DocxFormat.Write(_document); break;
                default: bytes = Encoding.UTF8.GetBytes(_document.Text); break;
            }
            stream.Write(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// Only the paragraph text with list markers reaches the PDF. Fonts, bold, italic, images
        /// and the document's page layout are not rendered, unlike DevExpress's PDF export.
        /// </summary>
        public void ExportToPdf(Stream stream) => PdfFormat.Write(_document, stream);

        private static DocumentFormat FormatOf(string fileName)
        {
            switch (Path.GetExtension(fileName)?.ToLowerInvariant())
            {
                case ".docx": case ".dotx": case ".docm": case ".dotm": return DocumentFormat.OpenXml;
                // A .doc file is parsed as RTF here, while DevExpress reads it as the binary .doc
                // format; any extension not listed is loaded as plain UTF-8 text.
                case ".rtf": case ".doc": return DocumentFormat.Rtf;
                case ".htm": case ".html": return DocumentFormat.Html;
                default: return DocumentFormat.PlainText;
            }
        }

        public void Dispose() { }
    }
}

namespace DevExpress.XtraRichEdit.Export.Html
{
    public enum CssPropertiesExportType { Style, Link, Inline }
}

namespace DevExpress.XtraRichEdit.Services
{
    // Named by a using directive in part 066; nothing of it is called.
    internal static class NamespaceAnchor { }
}

namespace DevExpress.XtraRichEdit.API.Native
{
    public enum SearchOptions { None = 0, CaseSensitive = 1, WholeWord = 2 }
    public enum InsertOptions { KeepSourceFormatting, MatchDestinationFormatting }
    public enum NumberingFormat { Decimal, Bullet, LowerLetter, UpperLetter, LowerRoman, UpperRoman, None }

    public class DocumentPosition
    {
        internal DocumentPosition(int offset) { ToInt = offset; }
        /// <summary>
        /// ToInt is a property in this stub, whereas DevExpress exposes it as a ToInt() method.
        /// </summary>
        public int ToInt { get; }
        public override string ToString() => ToInt.ToString();
    }

    public class DocumentRange
    {
        internal DocumentRange(int start, int length) { Start = new DocumentPosition(start); End = new DocumentPosition(start + length); Length = length; }
        public DocumentPosition Start { get; }
        public DocumentPosition End { get; }
        public int Length { get; }
    }

    public class CharacterProperties
    {
        public float? FontSize { get; set; }
        public bool? Italic { get; set; }
        public bool? Bold { get; set; }
        public string FontName { get; set; }
    }

    public class ListLevel
    {
        public NumberingFormat NumberingFormat { get; set; } = NumberingFormat.Bullet;
        public string DisplayFormatString { get; set; }
        public CharacterProperties CharacterProperties { get; } = new CharacterProperties();
    }

    public class NumberingList
    {
        internal NumberingList(NumberingFormat format)
        {
            for (var i = 0; i < 9; i++)
                Levels.Add(new ListLevel { NumberingFormat = format, DisplayFormatString = format == NumberingFormat.Bullet ? "\u2022" : "{" + i + "}." });
        }

        public IList<ListLevel> Levels { get; } = new List<ListLevel>();
    }

    public class Paragraph
    {
        internal Paragraph(Document owner) { Owner = owner; }
        internal Document Owner;
        internal string Text = string.Empty;
        /// <summary>The paragraph as read from a .docx, written back unchanged while its text is unchanged.</summary>
        internal System.Xml.Linq.XElement Source;
        internal string SourceText;

        public bool IsInList => ListIndex >= 0;
        public int ListIndex { get; set; } = -1;
        public int ListLevel { get; set; }

        public DocumentRange Range
        {
            get
            {
                var start = Owner.StartOf(this);
                return new DocumentRange(start, Text.Length + 1);
            }
        }
    }

    public class ParagraphCollection : List<Paragraph> { }

    /// <summary>The document: paragraphs, each followed by a paragraph mark (one position).</summary>
    public class Document
    {
        internal RichEditDocumentServer Server;
        internal readonly ParagraphCollection Items = new ParagraphCollection();
        internal DocxFormat.Package Package;
        private int _updates;

        public Document() { Items.Add(new Paragraph(this)); }

        internal static Document FromText(string text)
        {
            var d = new Document();
            d.Items.Clear();
            foreach (var line in text.Replace("\r\n", "\n").Split('\n')) d.Items.Add(new Paragraph(d) { Text = line });
            return d;
        }

        public ParagraphCollection Paragraphs => Items;
        public List<NumberingList> NumberingLists { get; } = new List<NumberingList>();

        internal string Text => string.Join("\n", Items.Select(p => p.Text));
        public string HtmlText => HtmlFormat.Write(this, Server?.Options.Export.Html.CssPropertiesExportType ?? CssPropertiesExportType.Style);
        public string RtfText => RtfFormat.Write(this);

        /// <summary>
        /// The counter is only kept. Edits take effect at once and EndUpdate triggers nothing,
        /// whereas DevExpress holds back layout and change notifications until the outermost
        /// EndUpdate.
        /// </summary>
        public void BeginUpdate() => _updates++;
        public void EndUpdate() { if (_updates > 0) _updates--; }

        internal int StartOf(Paragraph p)
        {
            var at = 0;
            foreach (var q in Items) { if (q == p) return at; at += q.Text.Length + 1; }
            throw new ArgumentException("The paragraph is not in this document.");
        }

        private (int index, int offset) Locate(int position)
        {
            var at = 0;
            for (var i = 0; i < Items.Count; i++)
            {
                if (position <= at + Items[i].Text.Length) return (i, position - at);
                at += Items[i].Text.Length + 1;
            }
            return (Items.Count - 1, Items[Items.Count - 1].Text.Length);
        }

        public DocumentRange[] FindAll(string text, SearchOptions options)
        {
            var found = new List<DocumentRange>();
            if (string.IsNullOrEmpty(text)) return found.ToArray();
            var comparison = options.HasFlag(SearchOptions.CaseSensitive) ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            var all = Text;
            for (var i = all.IndexOf(text, comparison); i >= 0; i = all.IndexOf(text, i + text.Length, comparison))
            {
                if (options.HasFlag(SearchOptions.WholeWord) &&
                    ((i > 0 && char.IsLetterOrDigit(all[i - 1])) || (i + text.Length < all.Length && char.IsLetterOrDigit(all[i + text.Length])))) continue;
                found.Add(new DocumentRange(i, text.Length));
            }
            return found.ToArray();
        }

        public string GetText(DocumentRange range)
        {
            var all = Text + "\n";
            var start = Math.Max(0, Math.Min(range.Start.ToInt, all.Length));
            return all.Substring(start, Math.Min(range.Length, all.Length - start)).Replace("\n", "\r\n");
        }

        public void Delete(DocumentRange range)
        {
            var (first, from) = Locate(range.Start.ToInt);
            var (last, to) = Locate(range.Start.ToInt + range.Length);
            if (range.Start.ToInt + range.Length > StartOf(Items[last]) + Items[last].Text.Length && last + 1 < Items.Count)
            {
                last++;
                to = 0;
            }
            var head = Items[first];
            var tail = Items[last];
            head.Text = head.Text.Substring(0, from) + tail.Text.Substring(Math.Min(to, tail.Text.Length));
            if (first != last && from == 0 && tail.IsInList) { head.ListIndex = tail.ListIndex; head.ListLevel = tail.ListLevel; }
            Items.RemoveRange(first + 1, last - first);
            if (Items.Count == 0) Items.Add(new Paragraph(this));
        }

        public void InsertText(DocumentPosition position, string text)
        {
            var (i, offset) = Locate(position.ToInt);
            Items[i].Text = Items[i].Text.Insert(offset, text ?? string.Empty);
        }

        /// <summary>Splits the paragraph at the position and puts the HTML's paragraphs (with their lists) in between.</summary>
        public void InsertHtmlText(DocumentPosition position, string html, InsertOptions options)
        {
            var inserted = HtmlFormat.Read(html ?? string.Empty);
            var listBase = NumberingLists.Count;
            NumberingLists.AddRange(inserted.NumberingLists);
            var (i, offset) = Locate(position.ToInt);
            var target = Items[i];
            var after = target.Text.Substring(offset);
            target.Text = target.Text.Substring(0, offset);
            var added = inserted.Items.Select(p => new Paragraph(this) { Text = p.Text, ListIndex = p.IsInList ? p.ListIndex + listBase : -1, ListLevel = p.ListLevel }).ToList();
            if (added.Count == 0) { target.Text += after; return; }
            var first = added[0];
            target.Text += first.Text;
            if (first.IsInList && offset == 0) { target.ListIndex = first.ListIndex; target.ListLevel = first.ListLevel; }
            var rest = added.Skip(1).ToList();
            var last = rest.Count > 0 ? rest[rest.Count - 1] : target;
            last.Text += after;
            Items.InsertRange(i + 1, rest);
        }
    }
}
