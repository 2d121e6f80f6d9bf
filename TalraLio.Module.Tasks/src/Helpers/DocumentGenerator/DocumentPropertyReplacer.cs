/*
 * Fills DOCPROPERTY fields in an Open XML element tree with dictionary values, and separately
 * writes an HTML transcript into a Word file through DevExpress RichEdit. The property path first
 * replaces single-element simple fields, then complex fields spread over begin, separate and end
 * runs in a paragraph. Both passes share name extraction and run building, and a missing value
 * becomes empty text. The transcript path loads the file and rewrites nested ordered-list styles
 * in the HTML. It marks list items holding only non-breaking-space spans, inserts the HTML at
 * every tag occurrence, tidies list paragraphs and saves back to the same path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using HtmlAgilityPack;
using DevExpress.XtraRichEdit;
using System.Text.RegularExpressions;
using DevExpress.XtraRichEdit.API.Native;
using DevExpress.XtraRichEdit.Services;
using Document = DevExpress.XtraRichEdit.API.Native.Document;
using Paragraph = DocumentFormat.OpenXml.Wordprocessing.Paragraph;

namespace TalraLio.Module.Tasks.Helpers.DocumentGenerator
{
    internal class DocumentPropertyReplacer : IDocumentPropertyReplacer
    {
        private const string DOCPROPERTY = "DOCPROPERTY";
        private const string INSTR = "instr";
        private const string INSTRTEXT = "instrText";
        private const string FLDSIMPLE = "fldSimple";
        private const string FLDCODE = "fldCode";
        /// <summary>
        /// Written into list items whose only children are non-breaking-space spans, so those
        /// paragraphs can be found and deleted after the HTML is inserted.
        /// </summary>
        private const string EmptyTextPlaceholder = "#Empty_Text_Placeholder#";
        private const string BulletFontName = "Segoe UI Symbol";
        private const string BulletStringValue = "•";

        /// <summary>
        /// Picked by ordered-list nesting depth modulo 3: depth 0 gives decimal, 1 lower-alpha, 2
        /// lower-roman, and 3 wraps back to decimal.
        /// </summary>
        private readonly string[] _orderedListStyles = new string[] { "decimal", "lower-alpha", "lower-roman" };

        public void ReplaceDocumentProperties(OpenXmlElement root, IDictionary<string, string> properties)
        {
            // A null root changes nothing; properties is read only once a DOCPROPERTY name has
            // been extracted.
            if (root == null)
                return;

            // Simple fields keep their instruction in one attribute, while complex fields spread
            // it over several runs, so each kind needs its own pass.
            ReplaceFldSimpleByLocalName(root, properties);
            ReplaceComplexFields(root, properties);
        }

        public void ReplaceDocumentTranscript(string documentPath, string transcriptData, string transcriptTag)
        {
            if (documentPath == null)
                throw new ArgumentNullException(nameof(documentPath));

            using (var server = new RichEditDocumentServer())
            {
                // The document is loaded from documentPath and later saved over the same path.
                server.LoadDocument(documentPath);
                var document = server.Document;
                DocumentRange[] markers = document.FindAll(transcriptTag, SearchOptions.None);
                // With no tag occurrence the method returns before the try block, so the file is
                // not rewritten.
                if (markers == null || markers.Length == 0)
                    return;

                try
                {
                    // The finally block ends the update and saves even when an insertion or the
                    // post-processing throws.
                    document.BeginUpdate();
                    // The HTML is preprocessed once, and the same string is inserted at every
                    // marker.
                    string processedHtml = ProcessTranscriptDataBeforeInsert(transcriptData);

                    // Walking from the last marker to the first means each edit lies after every
                    // range still to be handled, so their stored positions stay valid.
                    for (int i = markers.Length - 1; i >= 0; i--)
                    {
                        var range = markers[i];

                        document.Delete(range);
                        // The deleted marker's start becomes the insertion point, so the HTML
                        // appears exactly where the tag text was.
                        document.InsertHtmlText(range.Start, processedHtml, InsertOptions.KeepSourceFormatting);
                    }

                    // This runs over every paragraph in the document, so list paragraphs that were
                    // not part of the inserted HTML are adjusted too.
                    ProcessTranscriptDataAfterInsert(document);
                }
                finally
                {
                    document.EndUpdate();
                    server.SaveDocument(documentPath, DevExpress.XtraRichEdit.DocumentFormat.OpenXml);
                }
            }
        }

        private void ReplaceFldSimpleByLocalName(
            OpenXmlElement root,
            IDictionary<string, string> values)
        {
            // Matching on LocalName ignores the namespace. ToList takes a snapshot because the
            // loop removes matched elements from the tree.
            var fldSimples = root.Descendants().Where(e => e.LocalName == FLDSIMPLE).ToList();
            foreach (var fld in fldSimples)
            {
                var instr = GetAttributeValue(fld, INSTR);
                if (string.IsNullOrWhiteSpace(instr) ||
                    !ContainsDocProperty(instr))
                    continue;

                var propName = ExtractDocPropertyName(instr);
                if (propName == null)
                    continue;

                var replacement = GetReplacementValue(values, propName);
                // Formatting is copied from the first RunProperties inside the field; when none is
                // found, the new run is unformatted.
                var firstRun = fld.Descendants<RunProperties>().FirstOrDefault();
                var newRun = CreateRunWithText(replacement, firstRun);

                // The new run takes the field's place, and the whole field with its cached result
                // text is removed.
                fld.InsertBeforeSelf(newRun);
                fld.Remove();
            }
        }

        private void ReplaceComplexFields(
            OpenXmlElement root,
            IDictionary<string, string> values)
        {
            // Only runs that are direct children of each paragraph are scanned.
            var paragraphs = root.Descendants<Paragraph>().ToList();
            foreach (var paragraph in paragraphs)
            {
                var runs = paragraph.Elements<Run>().ToList();
                if (runs.Count == 0) continue;

                for (int i = 0; i < runs.Count; i++)
                {
                    if (!IsFieldChar(runs[i], FieldCharValues.Begin))
                        continue;

                    int beginIndex = i;
                    int? separateIndex = null;
                    int? endIndex = null;
                    var sb = new List<string>();

                    // Instruction text is gathered from instrText, instr or fldCode elements
                    // between Begin and End. A nested Begin is not tracked, so the first End
                    // reached closes the scan.
                    for (int j = i + 1; j < runs.Count; j++)
                    {
                        if (IsFieldChar(runs[j], FieldCharValues.Separate))
                        {
                            separateIndex = j;
                            continue;
                        }
                        if (IsFieldChar(runs[j], FieldCharValues.End))
                        {
                            endIndex = j;
                            break;
                        }

                        foreach (var innerEl in runs[j].Descendants())
                        {
                            if (innerEl.LocalName == INSTRTEXT ||
                                innerEl.LocalName == INSTR ||
                                innerEl.LocalName == FLDCODE)
                            {
                                var text = innerEl.InnerText;
                                if (!string.IsNullOrEmpty(text))
                                    sb.Add(text);
                            }
                        }
                    }

                    // A Begin with no End later in the paragraph stops work on that paragraph
                    // entirely.
                    if (endIndex == null)
                        break;

                    // Instruction pieces split across runs are joined; for example, " DOCPROPERTY
                    // " and "\"Client\" " form one instruction string.
                    var instr = string.Concat(sb);

                    if (!ContainsDocProperty(instr))
                    {
                        // A field that is not a DOCPROPERTY is left intact; i jumps to its End,
                        // and the loop's increment moves past it.
                        i = endIndex.Value;
                        continue;
                    }

                    var propName = ExtractDocPropertyName(instr);
                    if (propName == null)
                    {
                        i = endIndex.Value;
                        continue;
                    }

                    var replacement = GetReplacementValue(values, propName);
                    RunProperties templateProps = null;
                    // The result run just after Separate supplies the formatting if at least one
                    // run lies before End. With begin 2, separate 4 and end 6, run 5 is used. With
                    // separate 4 and end 5, 5 <= 4 fails, so the Begin run is used.
                    if (separateIndex != null && separateIndex.Value + 1 <= endIndex.Value - 1)
                        templateProps = runs[separateIndex.Value + 1].RunProperties;
                    else
                        templateProps = runs[beginIndex].RunProperties;

                    var newRun = CreateRunWithText(replacement, templateProps);

                    runs[beginIndex].InsertBeforeSelf(newRun);
                    // Every run from Begin through End is removed, including the field's old
                    // displayed result.
                    for (int k = beginIndex; k <= endIndex.Value; k++)
                        runs[k].Remove();

                    //refresh runs after modification
                    runs = paragraph.Elements<Run>().ToList();
                    // After the refresh the new run sits at beginIndex, so the loop's increment
                    // continues with the run that followed the old field.
                    i = beginIndex;
                }
            }
        }

        private string GetAttributeValue(OpenXmlElement element, string localName)
        {
            var attr = element.GetAttributes()
                              .FirstOrDefault(x => x.LocalName == localName);
            // OpenXmlAttribute is a struct, so when the attribute is missing FirstOrDefault yields
            // a default with a null Value; missing and empty both return null.
            if (!string.IsNullOrEmpty(attr.Value))
                return attr.Value;

            return null;
        }

        private bool ContainsDocProperty(string instr)
        {
            // This is a loose, case-insensitive substring test; ExtractDocPropertyName then
            // applies the word-bounded match.
            return instr.IndexOf(DOCPROPERTY, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        private bool IsFieldChar(Run run, FieldCharValues type)
        {
            var fc = run.GetFirstChild<FieldChar>();
            // Only the run's first FieldChar child is checked; a run without one yields false
            // through the null propagation.
            return fc?.FieldCharType?.Value == type;
        }

        private string ExtractDocPropertyName(string instr)
        {
            if (string.IsNullOrWhiteSpace(instr))
                return null;

            // Whitespace is collapsed because instructions joined from several runs may contain
            // line breaks or repeated spaces.
            var normalized = System.Text.RegularExpressions.Regex.Replace(instr, @"\s+", " ").Trim();
            // Pattern: DOCPROPERTY "Name" or DOCPROPERTY Name (no quotes) up to next backslash or whitespace
            var match = System.Text.RegularExpressions.Regex.Match(
                normalized,
                @"(?i)\bDOCPROPERTY\b\s+(""(?:[^""]|"""")*""|\S+)");
            if (!match.Success)
                return null;

            // The first group is either a quoted name or the next non-space token, e.g. "\"Client
            // Name\"" from `DOCPROPERTY "Client Name" \* MERGEFORMAT`.
            var name = match.Groups[1].Value.Trim();
            // Quotes are stripped only when the token both starts and ends with one, so "\"Client
            // Name\"" becomes Client Name.
            if (name.Length >= 2 && name.StartsWith("\"") && name.EndsWith("\""))
                name = name.Substring(1, name.Length - 2);

            // Strip trailing switches (e.g. MyProp\* MERGEFORMAT)
            var backslashIdx = name.IndexOf('\\');
            // An unquoted token can carry a switch, e.g. Client\* is cut to Client.
            if (backslashIdx >= 0)
                name = name.Substring(0, backslashIdx);
            name = name.Trim();

            // `DOCPROPERTY \* MERGEFORMAT` captures \*, which is cut to an empty name; null is
            // then returned and the caller leaves the field alone.
            if (!string.IsNullOrEmpty(name))
                return name;

            return null;
        }

        private static string GetReplacementValue(IDictionary<string, string> values, string propName)
        {
            // A missing key or a null value both become an empty string, so the field's text
            // disappears but the run is still inserted.
            values.TryGetValue(propName, out var value);
            return value ?? string.Empty;
        }

        private Run CreateRunWithText(string text, RunProperties templateRunProps)
        {
            var newRun = new Run();

            // A deep clone is used because one element can have only one parent, and the template
            // stays with the field being removed.
            if (templateRunProps != null)
                newRun.RunProperties =
                    (RunProperties)templateRunProps.CloneNode(true);

            // Line endings are normalized to "\n" first, so "A\r\nB" becomes Text "A", a Break,
            // then Text "B".
            string[] lines = (text ?? string.Empty)
                            .Replace("\r\n", "\n")
                            .Replace("\r", "\n")
                            .Split(new[] { '\n' });

            for (int i = 0; i < lines.Length; i++)
            {
                if (i > 0)
                    newRun.AppendChild(new DocumentFormat.OpenXml.Wordprocessing.Break());

                // Preserve keeps leading and trailing spaces of each line in the saved XML.
                newRun.AppendChild(new Text(lines[i]) { Space = SpaceProcessingModeValues.Preserve });
            }

            return newRun;
        }

        private string ProcessTranscriptDataBeforeInsert(string transcriptData)
        {
            // Null or empty data yields an empty string, so the markers are deleted with nothing
            // inserted.
            if (String.IsNullOrEmpty(transcriptData)) return String.Empty;

            var htmlDocument = new HtmlDocument();
            htmlDocument.LoadHtml(transcriptData);

            /*This section ensures correct list styles are assigned to nested ordered lists.
            Each nested ordered list is given a different style: 1. 2. 3. a. b. c. i. ii. iii. and then they continue as 1. 2. 3. etc. */
            var orderedListNodes = htmlDocument.DocumentNode.SelectNodes("//ol");
            if (orderedListNodes != null)
            {
                foreach (var olNode in orderedListNodes)
                {
                    int depth = 0;
                    // Depth counts only ancestor ol elements; an intervening ul or li does not add
                    // to it.
                    for (var parent = olNode.ParentNode; parent != null; parent = parent.ParentNode)
                    {
                        if (parent.Name.Equals("ol", StringComparison.OrdinalIgnoreCase)) 
                            depth++;
                    }
                    string style = _orderedListStyles[depth % _orderedListStyles.Length];
                    string currentStyle = olNode.GetAttributeValue("style", "");
                    // Any existing list-style-type is removed and the chosen one placed first. At
                    // depth 1, "color:red; list-style-type:disc;" becomes
                    // "list-style-type:lower-alpha; color:red;".
                    string newStyle = Regex.Replace(currentStyle, @"list-style-type\s*:\s*[^;]+;?", "");
                    newStyle = $"list-style-type:{style}; {newStyle}".Trim();
                    olNode.SetAttributeValue("style", newStyle);
                }
            }

            //This block removes only "list-style-type" properties orphaned from conversion process, while preserving other styles (bold/italic/indent/etc.)
            var htmlNodes = htmlDocument.DocumentNode.SelectNodes("//li");
            if (htmlNodes != null)
            {
                foreach (var node in htmlNodes.ToArray())
                {
                    // Every list-style-type declaration is stripped from li elements; if nothing
                    // else is left, the style attribute is removed entirely.
                    string style = node.GetAttributeValue("style", "");
                    if (!string.IsNullOrEmpty(style))
                    {
                        string newStyle = Regex.Replace(style, @"list-style-type\s*:\s*[^;]+;?", "").Trim();
                        if (string.IsNullOrEmpty(newStyle))
                            node.Attributes.Remove("style");
                        else
                            node.SetAttributeValue("style", newStyle);
                    }

                    // Only element children are counted, so text nodes directly inside the li do
                    // not stop the placeholder from being written.
                    var allChildNodeNames = node.ChildNodes.Where(n =>
                        n.NodeType == HtmlAgilityPack.HtmlNodeType.Element).ToList();
                    var spaceEntityChildNodeNames = allChildNodeNames.Where(n =>
                        n.Name.Equals("span", StringComparison.OrdinalIgnoreCase) && n.InnerHtml.Trim() == "&nbsp;").ToList();

                    /*If every child node of an <li> is a <span> with the empty text, iterate through each of
                     * the spaces and replace their inner HTML with a placeholder*/
                    if (spaceEntityChildNodeNames.Count > 0 && allChildNodeNames.Count == spaceEntityChildNodeNames.Count)
                    {
                        foreach (var childSpace in spaceEntityChildNodeNames)
                        {
                            childSpace.InnerHtml = EmptyTextPlaceholder;
                        }
                    }
                }
            }

            // The whole parsed document is serialized back, including the style and placeholder
            // edits.
            return htmlDocument.DocumentNode.OuterHtml;
        }

        private void ProcessTranscriptDataAfterInsert(Document document)
        {
            // Going backwards means deleting a paragraph shifts only indices that have already
            // been handled.
            for (int paragraphCounter = document.Paragraphs.Count - 1;
                paragraphCounter >= 0;
                paragraphCounter--)
            {
                var paragraph = document.Paragraphs[paragraphCounter];
                if (!paragraph.IsInList) 
                    continue;

                // ListIndex selects the numbering list and ListLevel its level; the formatting
                // below is set on that level definition, not on the paragraph itself.
                var paragraphInList = document.NumberingLists[paragraph.ListIndex];
                int listLevelIndex = paragraph.ListLevel;
                var listLevel = paragraphInList.Levels[listLevelIndex];

                //If paragraph contains a placeholder for empty text, delete it instead of keeping it empty to preserve autonumbering
                if (ShouldRemoveParagraph(document, paragraph))
                {
                    document.Delete(paragraph.Range);
                }
                else
                {
                    /*If keeping the paragraph and it is a bullet point paragraph, change the font and style of the bullet point to match HTML rendering.*/
                    listLevel.CharacterProperties.FontSize = 12F;
                    listLevel.CharacterProperties.Italic = false;
                    // Size 12 and non-italic apply to numbered and bullet levels alike; only
                    // bullet levels also get the glyph and font change.
                    if (listLevel.NumberingFormat == DevExpress.XtraRichEdit.API.Native.NumberingFormat.Bullet)
                    {
                        listLevel.DisplayFormatString = BulletStringValue;
                        listLevel.CharacterProperties.FontName = BulletFontName;
                    }
                }
            }
        }
        private bool ShouldRemoveParagraph(Document doc, DevExpress.XtraRichEdit.API.Native.Paragraph p)
        {
            string text = doc.GetText(p.Range);
            // Blank or whitespace-only paragraphs are kept. Otherwise a paragraph is removed when
            // its text contains the placeholder anywhere.
            if (string.IsNullOrWhiteSpace(text)) 
                return false;
            return text.Contains(EmptyTextPlaceholder);
        }
    }
}
