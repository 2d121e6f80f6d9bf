// Stand-in for DevExpress.RichEdit.v19.2.Core's importers and exporters: RTF, HTML and .docx (WordprocessingML through
// System.IO.Packaging) to and from the paragraph model, and a plain-text PDF writer.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using DevExpress.XtraRichEdit.API.Native;
using DevExpress.XtraRichEdit.Export.Html;

namespace DevExpress.XtraRichEdit
{
    internal static class ListText
    {
        /// <summary>The marker a list paragraph shows ("•", "3.", "b.", "iv.").</summary>
        public static string Marker(Document d, Paragraph p, int number)
        {
            var level = d.NumberingLists.ElementAtOrDefault(p.ListIndex)?.Levels.ElementAtOrDefault(p.ListLevel);
            if (level == null || level.NumberingFormat == NumberingFormat.Bullet) return level?.DisplayFormatString ?? "\u2022";
            string n;
            switch (level.NumberingFormat)
            {
                case NumberingFormat.LowerLetter: n = ((char)('a' + (number - 1) % 26)).ToString(); break;
                case NumberingFormat.UpperLetter: n = ((char)('A' + (number - 1) % 26)).ToString(); break;
                case NumberingFormat.LowerRoman: n = Roman(number).ToLowerInvariant(); break;
                case NumberingFormat.UpperRoman: n = Roman(number); break;
                default: n = number.ToString(CultureInfo.InvariantCulture); break;
            }
            // DisplayFormatString is used only for bullets, and a numbered level always shows its
            // own number and a dot. For example, the second item at level 1 under format
            // "{0}.{1}." prints "2." here rather than "1.2." as DevExpress would.
            return n + ".";
        }

        private static string Roman(int n)
        {
            var s = new StringBuilder();
            foreach (var (v, r) in new[] { (1000, "M"), (900, "CM"), (500, "D"), (400, "CD"), (100, "C"), (90, "XC"), (50, "L"), (40, "XL"), (10, "X"), (9, "IX"), (5, "V"), (4, "IV"), (1, "I") })
                while (n >= v) { s.Append(r); n -= v; }
            return s.ToString();
        }

        /// <summary>Each paragraph with its list number (1-based per list and level, reset when a shallower level intervenes).</summary>
        public static IEnumerable<(Paragraph p, int number)> Numbered(Document d)
        {
            var counters = new Dictionary<(int, int), int>();
            foreach (var p in d.Paragraphs)
            {
                if (!p.IsInList) { yield return (p, 0); continue; }
                foreach (var k in counters.Keys.Where(k => k.Item1 == p.ListIndex && k.Item2 > p.ListLevel).ToList()) counters.Remove(k);
                counters.TryGetValue((p.ListIndex, p.ListLevel), out var n);
                counters[(p.ListIndex, p.ListLevel)] = ++n;
                yield return (p, n);
            }
        }
    }

    internal static class HtmlFormat
    {
        private static readonly Regex Token = new Regex(@"<!--.*?-->|<(/?)([a-zA-Z][a-zA-Z0-9]*)([^>]*)>|([^<]+)", RegexOptions.Singleline);
        private static readonly HashSet<string> Blocks = new HashSet<string> { "p", "div", "h1", "h2", "h3", "h4", "h5", "h6", "li", "ul", "ol", "table", "tr", "blockquote" };

        /// <summary>
        /// Only text, line breaks and list structure survive. Inline formatting and images are
        /// dropped, and each table row's cells run together into one paragraph, whereas DevExpress
        /// keeps character and paragraph formatting and tables.
        /// </summary>
        public static Document Read(string html)
        {
            var d = new Document();
            d.Paragraphs.Clear();
            var text = new StringBuilder();
            var lists = new Stack<string>();
            var listIndex = -1;
            int skip = 0;
            bool inLi = false;
            Paragraph pendingLi = null;

            void Flush(bool force)
            {
                var t = Regex.Replace(text.ToString(), @"[ \t\r\n]+", " ").Trim(' ');
                text.Clear();
                if (t.Length == 0 && !force && pendingLi == null) return;
                var p = pendingLi ?? new Paragraph(d);
                p.Text = t.Replace("\u000b ", "\u000b").Replace(" \u000b", "\u000b");
                d.Paragraphs.Add(p);
                pendingLi = null;
            }

            foreach (Match m in Token.Matches(html))
            {
                if (m.Value.StartsWith("<!--")) continue;
                if (m.Groups[4].Success) { if (skip == 0) text.Append(WebUtility.HtmlDecode(m.Groups[4].Value)); continue; }
                var closing = m.Groups[1].Value == "/";
                var tag = m.Groups[2].Value.ToLowerInvariant();
                if (tag == "head" || tag == "style" || tag == "script" || tag == "title") { skip += closing ? -1 : 1; continue; }
                if (tag == "br") { text.Append('\u000b'); continue; }
                if (!Blocks.Contains(tag)) continue;

                if (tag == "ul" || tag == "ol")
                {
                    if (text.Length > 0 || pendingLi != null) Flush(false);
                    if (closing) { if (lists.Count > 0) lists.Pop(); continue; }
                    var style = Regex.Match(m.Groups[3].Value, @"list-style-type\s*:\s*([a-z-]+)").Groups[1].Value;
                    var format = tag == "ul" ? NumberingFormat.Bullet
                        : style == "lower-alpha" || style == "lower-latin" ? NumberingFormat.LowerLetter
                        : style == "upper-alpha" || style == "upper-latin" ? NumberingFormat.UpperLetter
                        : style == "lower-roman" ? NumberingFormat.LowerRoman
                        : style == "upper-roman" ? NumberingFormat.UpperRoman : NumberingFormat.Decimal;
                    if (lists.Count == 0) { d.NumberingLists.Add(new NumberingList(format)); listIndex = d.NumberingLists.Count - 1; }
                    var level = d.NumberingLists[listIndex].Levels[Math.Min(lists.Count, 8)];
                    level.NumberingFormat = format;
                    level.DisplayFormatString = format == NumberingFormat.Bullet ? "\u2022" : "{" + lists.Count + "}.";
                    lists.Push(tag);
                    continue;
                }

                if (tag == "li")
                {
                    if (text.Length > 0 || pendingLi != null) Flush(false);
                    if (!closing && lists.Count > 0) pendingLi = new Paragraph(d) { ListIndex = listIndex, ListLevel = Math.Min(lists.Count - 1, 8) };
                    inLi = !closing;
                    continue;
                }

                if (text.Length > 0 || pendingLi != null || closing) Flush(closing && !inLi);
            }
            if (text.Length > 0 || pendingLi != null) Flush(false);
            if (d.Paragraphs.Count == 0) d.Paragraphs.Add(new Paragraph(d));
            return d;
        }

        public static string Write(Document d, CssPropertiesExportType css)
        {
            var s = new StringBuilder("<html><head><meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\"></head><body>");
            var open = new List<string>();
            var openList = -1;
            // Style and Link give the same output with no stylesheet, and Inline only adds zero
            // margins. DevExpress writes a style block for Style, a linked stylesheet for Link and
            // full inline styles for Inline.
            var inline = css == CssPropertiesExportType.Inline ? " style=\"margin-top:0pt;margin-bottom:0pt;\"" : string.Empty;
            foreach (var p in d.Paragraphs)
            {
                var depth = p.IsInList ? p.ListLevel + 1 : 0;
                if (p.IsInList && p.ListIndex != openList) { while (open.Count > 0) { s.Append("</" + open[open.Count - 1] + ">"); open.RemoveAt(open.Count - 1); } openList = p.ListIndex; }
                while (open.Count > depth) { s.Append("</" + open[open.Count - 1] + ">"); open.RemoveAt(open.Count - 1); }
                while (open.Count < depth)
                {
                    var level = d.NumberingLists.ElementAtOrDefault(p.ListIndex)?.Levels.ElementAtOrDefault(open.Count);
                    var tag = level == null || level.NumberingFormat == NumberingFormat.Bullet ? "ul" : "ol";
                    // Only lower-letter and lower-roman levels get a list-style-type, so
                    // upper-letter and upper-roman lists are written as plain ordered lists and
                    // come back as decimal when this HTML is read again.
                    var type = level?.NumberingFormat == NumberingFormat.LowerLetter ? "lower-alpha" : level?.NumberingFormat == NumberingFormat.LowerRoman ? "lower-roman" : null;
                    s.Append("<" + tag + (type != null ? " style=\"list-style-type:" + type + ";\"" : string.Empty) + ">");
                    open.Add(tag);
                }
                var body = WebUtility.HtmlEncode(p.Text).Replace("\u000b", "<br/>").Replace("\t", "&#9;");
                s.Append(depth > 0 ? "<li" + inline + ">" + body + "</li>" : "<p" + inline + ">" + (body.Length == 0 ? "&nbsp;" : body) + "</p>");
            }
            for (var i = open.Count - 1; i >= 0; i--) s.Append("</" + open[i] + ">");
            return s.Append("</body></html>").ToString();
        }
    }

    internal static class RtfFormat
    {
        private static readonly HashSet<string> Skipped = new HashSet<string> { "fonttbl", "colortbl", "stylesheet", "info", "listtable", "listoverridetable", "pict", "header", "footer", "listtext", "pntext", "generator", "xmlnstbl", "themedata", "latentstyles", "datastore", "rsidtbl" };

        /// <summary>
        /// Character formatting, fonts, pictures and the list table are all skipped, so every \ls
        /// list comes in as a bullet list whatever numbering the file defines, unlike DevExpress's
        /// RTF importer.
        /// </summary>
        public static Document Read(string rtf)
        {
            var d = new Document();
            d.Paragraphs.Clear();
            var text = new StringBuilder();
            var skipDepth = new Stack<bool>();
            var skipping = false;
            int ucSkip = 0, listIndex = -1, listLevel = 0;
            var listMap = new Dictionary<int, int>();

            void EndParagraph()
            {
                d.Paragraphs.Add(new Paragraph(d) { Text = text.ToString(), ListIndex = listIndex, ListLevel = listLevel });
                text.Clear();
            }

            for (var i = 0; i < rtf.Length; i++)
            {
                var c = rtf[i];
                if (c == '{') { skipDepth.Push(skipping); continue; }
                if (c == '}') { skipping = skipDepth.Count > 0 && skipDepth.Pop(); continue; }
                if (c == '\r' || c == '\n') continue;
                if (c != '\\') { if (!skipping) { if (ucSkip > 0) ucSkip--; else text.Append(c); } continue; }
                if (i + 1 >= rtf.Length) break;
                var n = rtf[i + 1];
                if (n == '\\' || n == '{' || n == '}') { if (!skipping) text.Append(n); i++; continue; }
                if (n == '~') { if (!skipping) text.Append('\u00a0'); i++; continue; }
                if (n == '*') { skipping = true; i++; continue; }
                if (n == '\'')
                {
                    if (i + 3 < rtf.Length && !skipping)
                    {
                        var b = byte.Parse(rtf.Substring(i + 2, 2), NumberStyles.HexNumber);
                        if (ucSkip > 0) ucSkip--; else text.Append(Encoding.GetEncoding(1252).GetString(new[] { b }));
                    }
                    i += 3;
                    continue;
                }
                var m = Regex.Match(rtf.Substring(i + 1, Math.Min(40, rtf.Length - i - 1)), @"^([a-zA-Z]+)(-?\d+)? ?");
                if (!m.Success) { i++; continue; }
                i += m.Length;
                var word = m.Groups[1].Value;
                var arg = m.Groups[2].Success ? int.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture) : (int?)null;
                if (Skipped.Contains(word)) { skipping = true; continue; }
                if (skipping) continue;
                switch (word)
                {
                    case "par": EndParagraph(); break;
                    case "pard": listIndex = -1; listLevel = 0; break;
                    case "line": text.Append('\u000b'); break;
                    case "tab": text.Append('\t'); break;
                    case "bullet": text.Append('\u2022'); break;
                    case "u": text.Append((char)(arg < 0 ? arg + 65536 : arg ?? 63)); ucSkip = 1; break;
                    case "ls":
                        if (!listMap.TryGetValue(arg ?? 0, out listIndex)) { d.NumberingLists.Add(new NumberingList(NumberingFormat.Bullet)); listIndex = listMap[arg ?? 0] = d.NumberingLists.Count - 1; }
                        break;
                    case "ilvl": listLevel = arg ?? 0; break;
                }
            }
            if (text.Length > 0 || d.Paragraphs.Count == 0) EndParagraph();
            return d;
        }

        public static string Write(Document d)
        {
            var s = new StringBuilder(@"{\rtf1\ansi\ansicpg1252\deff0{\fonttbl{\f0\fswiss Calibri;}{\f1\fnil Symbol;}}\uc1 ");
            foreach (var (p, number) in ListText.Numbered(d))
            {
                s.Append(@"\pard\plain\f0\fs24 ");
                // Lists are written only as \ls and \ilvl numbers with the marker as \listtext
                // text. No \listtable or \listoverridetable is emitted, while DevExpress writes
                // those list definitions.
                if (p.IsInList) s.Append(@"\ls").Append(p.ListIndex + 1).Append(@"\ilvl").Append(p.ListLevel).Append(@"{\listtext ").Append(Escape(ListText.Marker(d, p, number))).Append(@"\tab}\li").Append(360 * (p.ListLevel + 1)).Append(' ');
                s.Append(Escape(p.Text)).Append(@"\par").Append("\r\n");
            }
            return s.Append('}').ToString();
        }

        private static string Escape(string text)
        {
            var s = new StringBuilder();
            foreach (var c in text)
            {
                if (c == '\\' || c == '{' || c == '}') s.Append('\\').Append(c);
                else if (c == '\t') s.Append(@"\tab ");
                else if (c == '\u000b') s.Append(@"\line ");
                else if (c > 127) s.Append(@"\u").Append(c > 32767 ? c - 65536 : c).Append('?');
                else s.Append(c);
            }
            return s.ToString();
        }
    }

    internal static class DocxFormat
    {
        private static readonly XNamespace W = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
        private static readonly Uri DocumentUri = new Uri("/word/document.xml", UriKind.Relative);
        private static readonly Uri NumberingUri = new Uri("/word/numbering.xml", UriKind.Relative);
        private const string DocumentType = "application/vnd.openxmlformats-officedocument.wordprocessingml.document.main+xml";
        private const string NumberingType = "application/vnd.openxmlformats-officedocument.wordprocessingml.numbering+xml";
        private const string OfficeDocumentRel = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument";
        private const string NumberingRel = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/numbering";

        /// <summary>The original file and, per list of the model, the numId it has in the file.</summary>
        internal sealed class Package
        {
            public byte[] Bytes;
            public XDocument Body;
            public readonly Dictionary<int, int> NumIds = new Dictionary<int, int>();
        }

        /// <summary>
        /// Only paragraphs directly under the body become model paragraphs. Tables and other body
        /// elements are not read as text, though Write copies those elements back unchanged.
        /// </summary>
        public static Document Read(byte[] bytes)
        {
            var d = new Document();
            d.Paragraphs.Clear();
            var package = new Package { Bytes = bytes };
            d.Package = package;
            using (var ms = new MemoryStream(bytes))
            using (var zip = System.IO.Packaging.Package.Open(ms, FileMode.Open, FileAccess.Read))
            {
                var part = zip.GetPart(DocumentUri);
                using (var s = part.GetStream()) package.Body = XDocument.Load(s);
                XDocument numbering = null;
                if (zip.PartExists(NumberingUri)) using (var s = zip.GetPart(NumberingUri).GetStream()) numbering = XDocument.Load(s);

                var listByNumId = new Dictionary<int, int>();
                foreach (var p in package.Body.Root.Element(W + "body").Elements(W + "p"))
                {
                    var para = new Paragraph(d) { Source = p, Text = TextOf(p) };
                    para.SourceText = para.Text;
                    var numPr = p.Element(W + "pPr")?.Element(W + "numPr");
                    var numId = (int?)numPr?.Element(W + "numId")?.Attribute(W + "val");
                    if (numId > 0)
                    {
                        if (!listByNumId.TryGetValue(numId.Value, out var index))
                        {
                            d.NumberingLists.Add(ReadList(numbering, numId.Value));
                            index = listByNumId[numId.Value] = d.NumberingLists.Count - 1;
                            package.NumIds[index] = numId.Value;
                        }
                        para.ListIndex = index;
                        para.ListLevel = (int?)numPr.Element(W + "ilvl")?.Attribute(W + "val") ?? 0;
                    }
                    d.Paragraphs.Add(para);
                }
            }
            if (d.Paragraphs.Count == 0) d.Paragraphs.Add(new Paragraph(d));
            return d;
        }

        private static string TextOf(XElement p)
        {
            var s = new StringBuilder();
            foreach (var e in p.Descendants())
            {
                if (e.Name == W + "t") s.Append(e.Value);
                else if (e.Name == W + "tab" && e.Parent?.Name == W + "r") s.Append('\t');
                else if (e.Name == W + "br" || e.Name == W + "cr") s.Append('\u000b');
            }
            return s.ToString();
        }

        private static XElement AbstractOf(XDocument numbering, int numId)
        {
            var abstractId = (string)numbering?.Root.Elements(W + "num").FirstOrDefault(n => (int?)n.Attribute(W + "numId") == numId)?.Element(W + "abstractNumId")?.Attribute(W + "val");
            return numbering?.Root.Elements(W + "abstractNum").FirstOrDefault(a => (string)a.Attribute(W + "abstractNumId") == abstractId);
        }

        private static NumberingList ReadList(XDocument numbering, int numId)
        {
            var list = new NumberingList(NumberingFormat.Bullet);
            var definition = AbstractOf(numbering, numId);
            if (definition == null) return list;
            foreach (var lvl in definition.Elements(W + "lvl"))
            {
                var i = (int?)lvl.Attribute(W + "ilvl") ?? 0;
                if (i < 0 || i >= list.Levels.Count) continue;
                var level = list.Levels[i];
                level.NumberingFormat = FormatOf((string)lvl.Element(W + "numFmt")?.Attribute(W + "val"));
                var lvlText = (string)lvl.Element(W + "lvlText")?.Attribute(W + "val") ?? string.Empty;
                level.DisplayFormatString = Regex.Replace(lvlText, @"%(\d)", x => "{" + (int.Parse(x.Groups[1].Value) - 1) + "}");
            }
            return list;
        }

        private static NumberingFormat FormatOf(string numFmt)
        {
            switch (numFmt)
            {
                case "bullet": return NumberingFormat.Bullet;
                case "lowerLetter": return NumberingFormat.LowerLetter;
                case "upperLetter": return NumberingFormat.UpperLetter;
                case "lowerRoman": return NumberingFormat.LowerRoman;
                case "upperRoman": return NumberingFormat.UpperRoman;
                case "none": return NumberingFormat.None;
                default: return NumberingFormat.Decimal;
            }
        }

        private static string NumFmtOf(NumberingFormat format) =>
            format == NumberingFormat.Bullet ? "bullet" : format == NumberingFormat.None ? "none" :
            format == NumberingFormat.Decimal ? "decimal" : char.ToLowerInvariant(format.ToString()[0]) + format.ToString().Substring(1);

        private static XElement LevelXml(int i, ListLevel level)
        {
            var rPr = new XElement(W + "rPr");
            if (level.CharacterProperties.FontName != null)
                rPr.Add(new XElement(W + "rFonts", new XAttribute(W + "ascii", level.CharacterProperties.FontName), new XAttribute(W + "hAnsi", level.CharacterProperties.FontName)));
            if (level.CharacterProperties.Italic == false) rPr.Add(new XElement(W + "i", new XAttribute(W + "val", "0")));
            if (level.CharacterProperties.Italic == true) rPr.Add(new XElement(W + "i"));
            if (level.CharacterProperties.FontSize.HasValue)
                rPr.Add(new XElement(W + "sz", new XAttribute(W + "val", (int)Math.Round(level.CharacterProperties.FontSize.Value * 2))));
            var text = Regex.Replace(level.DisplayFormatString ?? string.Empty, @"\{(\d)\}", x => "%" + (int.Parse(x.Groups[1].Value) + 1));
            // Every written level restarts at 1, with a fixed left indent of 720 twips per level
            // and a 360 hanging indent. For lists read from the file, this replaces whatever start
            // values and indents the file had, unlike DevExpress, which keeps them.
            return new XElement(W + "lvl", new XAttribute(W + "ilvl", i),
                new XElement(W + "start", new XAttribute(W + "val", 1)),
                new XElement(W + "numFmt", new XAttribute(W + "val", NumFmtOf(level.NumberingFormat))),
                new XElement(W + "lvlText", new XAttribute(W + "val", text)),
                new XElement(W + "lvlJc", new XAttribute(W + "val", "left")),
                new XElement(W + "pPr", new XElement(W + "ind", new XAttribute(W + "left", 720 * (i + 1)), new XAttribute(W + "hanging", 360))),
                rPr);
        }

        private static XElement ParagraphXml(Paragraph p, int numId)
        {
            if (p.Source != null && p.Text == p.SourceText && (numId > 0) == (p.Source.Element(W + "pPr")?.Element(W + "numPr") != null)) return new XElement(p.Source);
            var pPr = p.Source?.Element(W + "pPr") is XElement old ? new XElement(old) : new XElement(W + "pPr");
            pPr.Element(W + "numPr")?.Remove();
            if (numId > 0) pPr.AddFirst(new XElement(W + "numPr", new XElement(W + "ilvl", new XAttribute(W + "val", p.ListLevel)), new XElement(W + "numId", new XAttribute(W + "val", numId))));
            // Once a paragraph's text has changed, all its runs are replaced by one run that
            // carries the first run's formatting, so mixed bold or fonts within the paragraph are
            // lost; DevExpress keeps formatting per run.
            var run = new XElement(W + "r");
            if (p.Source?.Descendants(W + "rPr").FirstOrDefault(e => e.Parent?.Name == W + "r") is XElement rPr) run.Add(new XElement(rPr));
            var parts = Regex.Split(p.Text, "([\t\u000b])");
            foreach (var part in parts)
            {
                if (part == "\t") run.Add(new XElement(W + "tab"));
                else if (part == "\u000b") run.Add(new XElement(W + "br"));
                else if (part.Length > 0) run.Add(new XElement(W + "t", new XAttribute(XNamespace.Xml + "space", "preserve"), part));
            }
            var result = new XElement(W + "p");
            if (pPr.HasElements) result.Add(pPr);
            result.Add(run);
            return result;
        }

        public static byte[] Write(Document d)
        {
            var package = d.Package ?? new Package { Body = new XDocument(new XElement(W + "document", new XAttribute(XNamespace.Xmlns + "w", W), new XElement(W + "body"))) };
            var ms = new MemoryStream();
            if (package.Bytes != null) ms.Write(package.Bytes, 0, package.Bytes.Length);
            using (var zip = System.IO.Packaging.Package.Open(ms, package.Bytes != null ? FileMode.Open : FileMode.Create, FileAccess.ReadWrite))
            {
                var docPart = zip.PartExists(DocumentUri) ? zip.GetPart(DocumentUri) : zip.CreatePart(DocumentUri, DocumentType, CompressionOption.Normal);
                if (!zip.GetRelationshipsByType(OfficeDocumentRel).Any()) zip.CreateRelationship(DocumentUri, TargetMode.Internal, OfficeDocumentRel);

                XDocument numbering;
                if (zip.PartExists(NumberingUri)) using (var s = zip.GetPart(NumberingUri).GetStream()) numbering = XDocument.Load(s);
                else numbering = new XDocument(new XElement(W + "numbering", new XAttribute(XNamespace.Xmlns + "w", W)));

                // Lists: update the ones read from the file, add the new ones.
                var numIds = new Dictionary<int, int>(package.NumIds);
                var nextNum = numbering.Root.Elements(W + "num").Select(n => (int?)n.Attribute(W + "numId") ?? 0).DefaultIfEmpty(0).Max() + 1;
                var nextAbstract = numbering.Root.Elements(W + "abstractNum").Select(n => (int?)n.Attribute(W + "abstractNumId") ?? 0).DefaultIfEmpty(-1).Max() + 1;
                for (var i = 0; i < d.NumberingLists.Count; i++)
                {
                    var levels = d.NumberingLists[i].Levels.Select((level, n) => LevelXml(n, level)).ToList();
                    if (numIds.TryGetValue(i, out var numId) && AbstractOf(numbering, numId) is XElement existing)
                    {
                        existing.Elements(W + "lvl").Remove();
                        existing.Add(levels);
                        continue;
                    }
                    numbering.Root.Elements(W + "num").FirstOrDefault()?.AddBeforeSelf(new XElement(W + "abstractNum", new XAttribute(W + "abstractNumId", nextAbstract), levels));
                    if (!numbering.Root.Elements(W + "num").Any()) numbering.Root.Add(new XElement(W + "abstractNum", new XAttribute(W + "abstractNumId", nextAbstract), levels));
                    numbering.Root.Add(new XElement(W + "num", new XAttribute(W + "numId", nextNum), new XElement(W + "abstractNumId", new XAttribute(W + "val", nextAbstract))));
                    numIds[i] = nextNum++;
                    nextAbstract++;
                }

                // Body: original elements in place, the model's paragraphs where theirs stood.
                var body = package.Body.Root.Element(W + "body");
                var original = body.Elements().ToList();
                var output = new List<XElement>();
                var next = 0;
                void EmitUpTo(int end) { for (; next < end; next++) output.Add(ParagraphXml(d.Paragraphs[next], d.Paragraphs[next].IsInList && numIds.TryGetValue(d.Paragraphs[next].ListIndex, out var id) ? id : 0)); }
                foreach (var element in original)
                {
                    if (element.Name == W + "p")
                    {
                        var index = d.Paragraphs.FindIndex(next, p => p.Source == element);
                        if (index >= 0) EmitUpTo(index + 1);
                        continue;
                    }
                    if (element.Name == W + "sectPr") EmitUpTo(d.Paragraphs.Count);
                    output.Add(new XElement(element));
                }
                EmitUpTo(d.Paragraphs.Count);
                var written = new XDocument(package.Body);
                written.Root.Element(W + "body").ReplaceNodes(output);

                using (var s = docPart.GetStream(FileMode.Create, FileAccess.Write)) written.Save(s);
                if (d.NumberingLists.Count > 0 || zip.PartExists(NumberingUri))
                {
                    var numPart = zip.PartExists(NumberingUri) ? zip.GetPart(NumberingUri) : zip.CreatePart(NumberingUri, NumberingType, CompressionOption.Normal);
                    if (!docPart.GetRelationshipsByType(NumberingRel).Any()) docPart.CreateRelationship(new Uri("numbering.xml", UriKind.Relative), TargetMode.Internal, NumberingRel);
                    using (var s = numPart.GetStream(FileMode.Create, FileAccess.Write)) numbering.Save(s);
                }
            }
            return ms.ToArray();
        }
    }

    /// <summary>Writes the document's text, with list markers, as a plain A4 PDF in Helvetica.</summary>
    internal static class PdfFormat
    {
        private const int LinesPerPage = 60, CharsPerLine = 95;

        /// <summary>
        /// Lines are cut by character count rather than by measured glyph widths, and pages hold a
        /// fixed 60 lines. Helvetica is referenced, not embedded, and characters that Windows-1252
        /// cannot encode go through that encoding's fallback, unlike DevExpress's laid-out PDF.
        /// </summary>
        public static void Write(Document d, Stream stream)
        {
            var lines = new List<string>();
            foreach (var (p, number) in ListText.Numbered(d))
            {
                var indent = p.IsInList ? new string(' ', 4 * p.ListLevel) + ListText.Marker(d, p, number) + " " : string.Empty;
                foreach (var hard in p.Text.Replace('\t', ' ').Split('\u000b'))
                {
                    var rest = indent + hard;
                    do
                    {
                        // A line with no space in its first 96 characters is cut at 47, half of
                        // CharsPerLine, because LastIndexOf gives -1. For example, a 120-character
                        // word becomes pieces of 47, 47 and 26 characters.
                        var cut = rest.Length <= CharsPerLine ? rest.Length : Math.Max(rest.LastIndexOf(' ', CharsPerLine), CharsPerLine / 2);
                        lines.Add(rest.Substring(0, cut));
                        rest = rest.Substring(cut).TrimStart();
                    } while (rest.Length > 0);
                    indent = new string(' ', indent.Length);
                }
            }
            var pages = new List<List<string>>();
            for (var i = 0; i < Math.Max(1, lines.Count); i += LinesPerPage) pages.Add(lines.Skip(i).Take(LinesPerPage).ToList());

            var enc = Encoding.GetEncoding(1252);
            var objects = new List<byte[]>();
            var pageIds = Enumerable.Range(0, pages.Count).Select(i => 4 + 2 * i).ToList();
            objects.Add(enc.GetBytes("<< /Type /Catalog /Pages 2 0 R >>"));
            objects.Add(enc.GetBytes("<< /Type /Pages /Kids [" + string.Join(" ", pageIds.Select(id => id + " 0 R")) + "] /Count " + pages.Count + " >>"));
            objects.Add(enc.GetBytes("<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>"));
            foreach (var page in pages)
            {
                var content = new StringBuilder("BT /F1 10 Tf 12 TL 50 800 Td\n");
                foreach (var line in page) content.Append('(').Append(line.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)")).Append(") Tj T*\n");
                content.Append("ET");
                var body = enc.GetBytes(content.ToString());
                var id = 4 + 2 * pages.IndexOf(page);
                objects.Add(enc.GetBytes("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 3 0 R >> >> /Contents " + (id + 1) + " 0 R >>"));
                objects.Add(enc.GetBytes("<< /Length " + body.Length + " >>\nstream\n").Concat(body).Concat(enc.GetBytes("\nendstream")).ToArray());
            }

            var output = new MemoryStream();
            void Put(string s) { var b = enc.GetBytes(s); output.Write(b, 0, b.Length); }
            Put("%PDF-1.4\n");
            var offsets = new List<long>();
            for (var i = 0; i < objects.Count; i++)
            {
                offsets.Add(output.Position);
                Put((i + 1) + " 0 obj\n");
                output.Write(objects[i], 0, objects[i].Length);
                Put("\nendobj\n");
            }
            var xref = output.Position;
            Put("xref\n0 " + (objects.Count + 1) + "\n0000000000 65535 f \n");
            foreach (var o in offsets) Put(o.ToString("D10", CultureInfo.InvariantCulture) + " 00000 n \n");
            Put("trailer\n<< /Size " + (objects.Count + 1) + " /Root 1 0 R >>\nstartxref\n" + xref + "\n%%EOF\n");
            output.Position = 0;
            output.CopyTo(stream);
        }
    }
}
