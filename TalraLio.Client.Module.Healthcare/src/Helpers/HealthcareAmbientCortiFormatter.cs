/*
 * Renders ambient session output as HTML and guesses an audio file extension from its leading
 * bytes. GetDocumentHtml and GetNotesHtml both emit a style block first, then deserialize their
 * JSON input into the model types and write HTML-encoded markup whose class names match those
 * styles. If deserializing or formatting throws, the unchanged input string is returned instead of
 * HTML. No state is kept between calls, so the methods can be used in any order.
 */
using Talralio.Client.Module.Healthcare.Models;
using Newtonsoft.Json;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Net;
using System.Text;

namespace Talralio.Client.Module.Healthcare.Helpers
{
    public interface IHealthcareAmbientCortiFormatter
    {
        string DetectAudioExtension(ReadOnlyMemory<byte> header);
        
        string GetDocumentHtml(string document);
        
        string GetNotesHtml(string notes);
    }

    public class HealthcareAmbientCortiFormatter : IHealthcareAmbientCortiFormatter
    {
        /// <summary>
        /// Signatures are tried in order: RIFF…WAVE needs at least 12 bytes, an "ID3" tag needs 3,
        /// and an MPEG frame sync (0xFF, then a byte whose top three bits are set) needs 2.
        /// Anything else, including an empty span, gives ".bin". Example: header FF FB 90 gives
        /// ".mp3", because 0xFB &amp; 0xE0 == 0xE0.
        /// </summary>
        public string DetectAudioExtension(ReadOnlyMemory<byte> header)
        {
            var span = header.Span;

            // WAV : "RIFF" .... "WAVE"
            if (span.Length >= 12 &&
                span[0] == 0x52 && span[1] == 0x49 && span[2] == 0x46 && span[3] == 0x46 &&   // "RIFF"
                span[8] == 0x57 && span[9] == 0x41 && span[10] == 0x56 && span[11] == 0x45)     // "WAVE"
                return ".wav";

            // MP3 : "ID3"
            if (span.Length >= 3 &&
                span[0] == 0x49 && span[1] == 0x44 && span[2] == 0x33)
                return ".mp3";

            // MP3 : Frame sync
            if (span.Length >= 2 && span[0] == 0xFF && (span[1] & 0xE0) == 0xE0)
                return ".mp3";

            return ".bin";
        }

        /// <summary>
        /// The style block is written before the input is checked, so null or empty input still
        /// yields a non-empty, style-only string. A parse failure, or JSON null (a null object then
        /// throws on Sections), lands in the catch, which returns the raw input, so callers may get
        /// JSON rather than HTML.
        /// </summary>
        public string GetDocumentHtml(string document)
        {
            try
            {
                var sb = new StringBuilder();
                sb.AppendLine(GetStyleHeader());
                sb.AppendLine(GetDocumentStyles());
                sb.AppendLine(GetStyleFooter());

                if (!string.IsNullOrEmpty(document))
                {
                    sb.Append(FormatDocument(document));
                }

                return sb.ToString();
            }
            catch
            {
                return document;
            }
        }

        /// <summary>
        /// Same shape as GetDocumentHtml, using the note styles and FormatNotes. A failure returns
        /// the original notes string.
        /// </summary>
        public string GetNotesHtml(string notes)
        {
            try
            {
                var sb = new StringBuilder();
                sb.AppendLine(GetStyleHeader());
                sb.AppendLine(GetNoteStyles());
                sb.AppendLine(GetStyleFooter());

                if (!string.IsNullOrEmpty(notes))
                {
                    sb.Append(FormatNotes(notes));
                }

                return sb.ToString();
            }
            catch
            {
                return notes;
            }
        }

        /// <summary>
        /// A null Sections list gives an empty container. Every section writes its name div, and
        /// the text div is added only for non-empty text. Sections appear in JSON array order.
        /// </summary>
        private static string FormatDocument(string document)
        {
            var sb = new StringBuilder();
            var formattedDocument = JsonConvert.DeserializeObject<AmbientCortiDocument>(document);

            sb.AppendLine("<div class=\"doc-list-container\">");

            if (formattedDocument.Sections != null)
            {
                foreach (var section in formattedDocument.Sections)
                {
                    sb.AppendLine("  <div class=\"doc-list-item\">");
                    sb.AppendLine($"    <div class=\"name\">{WebUtility.HtmlEncode(section.Name)}</div>");
                    if (!string.IsNullOrEmpty(section.Text))
                    {
                        sb.AppendLine($"    <div>{WebUtility.HtmlEncode(section.Text)}</div>");
                    }
                    sb.AppendLine("  </div>");
                }
            }

            sb.AppendLine("</div>");

            return sb.ToString();
        }

        /// <summary>
        /// Expects a JSON array of notes. A JSON null gives a null list, which throws in the
        /// foreach, and GetNotesHtml's catch handles it. Times go through ToLocalTime and a fixed
        /// numeric pattern. Messages are HTML-encoded.
        /// </summary>
        private static string FormatNotes(string notes)
        {
            var sb = new StringBuilder();
            var formattedNotes = JsonConvert.DeserializeObject<System.Collections.Generic.List<AmbientCortiNote>>(notes);

            sb.AppendLine("<div class=\"note-list-container\">");

            foreach (var note in formattedNotes)
            {
                sb.AppendLine("  <div class=\"note-list-item\">");
                sb.AppendLine($"    <div class=\"time\">{note.Time.ToLocalTime():yyyy-MM-dd HH:mm:ss}</div>");
                sb.AppendLine($"    <div class=\"message\">{WebUtility.HtmlEncode(note.Message)}</div>");
                sb.AppendLine("  </div>");
            }

            sb.AppendLine("</div>");

            return sb.ToString();
        }

        /// <summary>
        /// Header and footer wrap the style rules that each public method writes between them.
        /// </summary>
        private static string GetStyleHeader() =>
            "<style>";

        private static string GetStyleFooter() =>
            "</style>";

        /// <summary>
        /// These rules target the doc-list-container, doc-list-item and name classes written by
        /// FormatDocument.
        /// </summary>
        private static string GetDocumentStyles()
        {
            var sb = new StringBuilder();

            sb.AppendLine(".doc-list-container { display: flex; flex-direction: column; }");
            sb.AppendLine(".doc-list-item { display: flex; flex-flow: column; padding-bottom: 10px; color: #000000; font-family: Arial, sans-serif; font-size: 12pt; line-height: 18px; font-weight: 400; }");
            sb.AppendLine(".name { color: #000000; font-family: 'Arial', sans-serif; font-weight: bold; font-size: 12pt; line-height: 18px; font-weight: 700; }");
            sb.AppendLine();

            return sb.ToString();
        }

        /// <summary>
        /// These rules target the classes written by FormatNotes.
        /// </summary>
        private static string GetNoteStyles()
        {
            var sb = new StringBuilder();

            sb.AppendLine(".note-list-container { display: flex; flex-direction: column; }");
            sb.AppendLine(".note-list-item { display: flex; flex-direction: column; padding: 10px 0; }");
            sb.AppendLine(".time { font-weight: bold; color: #555; font-size: 12pt; margin-bottom: 10px; font-family: Arial, sans-serif; }");
            sb.AppendLine(".message { padding-left: 10px; color: #000000; font-family: Arial, sans-serif; font-size: 12pt; line-height: 18px; font-weight: 400; }");

            return sb.ToString();
        }
    }
}
