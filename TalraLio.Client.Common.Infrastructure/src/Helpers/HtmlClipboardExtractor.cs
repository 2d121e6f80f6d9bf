using System;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace TalraLio.Client.Common.Infrastructure.Helpers
{
    /// <summary>
    /// Reads the HTML fragment out of the clipboard's HTML format ("CF_HTML"): a header of
    /// Name:Value lines (Version, StartHTML, EndHTML, StartFragment, EndFragment...) whose
    /// StartFragment/EndFragment values are byte offsets (UTF-8) into the whole data, with the
    /// fragment also marked by &lt;!--StartFragment--&gt; and &lt;!--EndFragment--&gt; comments.
    /// </summary>
    public static class HtmlClipboardExtractor
    {
        private const string StartFragmentComment = "<!--StartFragment-->";
        private const string EndFragmentComment = "<!--EndFragment-->";

        /// <summary>
        /// The fragment by the header's byte offsets when they are valid, else the text between
        /// the fragment comments, else the data unchanged (it is plain HTML without a header).
        /// </summary>
        public static string ExtractHtmlFragmentFromClipboardData(string clipboardData)
        {
            if (string.IsNullOrEmpty(clipboardData))
            {
                return string.Empty;
            }

            var start = ReadOffset(clipboardData, "StartFragment");
            var end = ReadOffset(clipboardData, "EndFragment");
            if (start.HasValue && end.HasValue)
            {
                var bytes = Encoding.UTF8.GetBytes(clipboardData);
                if (start.Value >= 0 && end.Value >= start.Value && end.Value <= bytes.Length)
                {
                    return Encoding.UTF8.GetString(bytes, start.Value, end.Value - start.Value);
                }
            }

            var startComment = clipboardData.IndexOf(StartFragmentComment, StringComparison.OrdinalIgnoreCase);
            if (startComment >= 0)
            {
                var fragmentStart = startComment + StartFragmentComment.Length;
                var endComment = clipboardData.IndexOf(EndFragmentComment, fragmentStart, StringComparison.OrdinalIgnoreCase);
                return endComment >= 0
                    ? clipboardData.Substring(fragmentStart, endComment - fragmentStart)
                    : clipboardData.Substring(fragmentStart);
            }

            return clipboardData;
        }

        private static int? ReadOffset(string clipboardData, string name)
        {
            var match = Regex.Match(clipboardData, "^" + name + @":\s*(-?\d+)\s*$", RegexOptions.Multiline);
            if (match.Success && int.TryParse(match.Groups[1].Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out var offset))
            {
                return offset;
            }

            return null;
        }
    }
}
