/*
 * Builds the text of an HTML email message for a client to open. BuildContent writes the fixed
 * headers, the current date and the subject, then a blank line and the body. EncodeQuotedPrintable
 * encodes the body from its UTF-8 bytes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;

namespace TalraLio.Module.Tasks.Helpers
{
    [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1121:UseBuiltInTypeAlias", Justification = "Legacy code.")]
    internal class EmailFileHelper
        : IEmailFileHelper
    {
        /// <summary>
        /// X-Unsent marks the message as a draft, so mail clients open it for editing instead of as
        /// received mail.
        /// </summary>
        private static IReadOnlyDictionary<string, string> staticHeaders =
            new Dictionary<string, string>()
            {
                { "X-Unsent", "1" },
                { "MIME-Version", "1.0" },
                { "Content-Type", "text/html; charset=utf-8" },
                { "Content-Transfer-Encoding", "quoted-printable" },
            };

        public string BuildContent(string subject, string bodyHtml)
        {
            if (subject == null)
            {
                subject = string.Empty;
            }

            // A null subject becomes empty, but the body is required.
            if (string.IsNullOrEmpty(bodyHtml))
            {
                throw new ArgumentException($"'{nameof(bodyHtml)}' cannot be null or empty", nameof(bodyHtml));
            }

            var eml = new StringBuilder();

            staticHeaders.ToList().ForEach(h => eml.AppendLine(h.Key + ": " + h.Value));
            // The "R" format writes the RFC 1123 form of the date, in GMT.
            eml.AppendLine($"Date: {DateTimeOffset.Now:R}");
            eml.AppendLine("Subject: " + subject);
            // The blank line ends the headers; the body is encoded as quoted-printable, as the
            // headers declare.
            eml.AppendLine();

            eml.AppendLine(EncodeQuotedPrintable(bodyHtml));
            return eml.ToString();
        }

        private static string EncodeQuotedPrintable(string text)
        {
            var result = new StringBuilder();
            var lineLength = 0;
            // CRLF is first reduced to LF so each break is one byte, which writes
            // Environment.NewLine and restarts the line count.
            foreach (var b in Encoding.UTF8.GetBytes(text.Replace("\r\n", "\n")))
            {
                if (b == (byte)'\n')
                {
                    result.Append(Environment.NewLine);
                    lineLength = 0;
                    continue;
                }

                // Bytes 33 to 126 pass through except '='; all others, including space, become
                // "=XX", e.g. space gives "=20" and "é" gives "=C3=A9".
                var token = b >= 33 && b <= 126 && b != (byte)'=' ? ((char)b).ToString() : "=" + b.ToString("X2");
                // A soft break is added before a token that would push the line past 75
                // characters, so a line plus its trailing "=" stays within 76.
                if (lineLength + token.Length > 75)
                {
                    result.Append("=" + Environment.NewLine);
                    lineLength = 0;
                }

                result.Append(token);
                lineLength += token.Length;
            }

            return result.ToString();
        }
    }
}
