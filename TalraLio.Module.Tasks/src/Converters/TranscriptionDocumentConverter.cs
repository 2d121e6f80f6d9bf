/*
 * Converts transcriptions between RTF and HTML with a DevExpress RichEditDocumentServer.
 * ConvertToHtml loads RTF, exports HTML with inline CSS and returns only the trimmed inner HTML of
 * the body. ConvertToRtf loads HTML and returns RTF, or a minimal empty RTF document for blank
 * input.
 */
using DevExpress.XtraRichEdit;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Text;
using DevExpress.XtraRichEdit.Export.Html;
using HtmlAgilityPack;

namespace TalraLio.Module.Tasks.Converters
{
	[ExcludeFromCodeCoverage]
	internal class TranscriptionDocumentConverter : ITranscriptionDocumentConverter
	{
		public string ConvertToHtml(string transcription)
		{
			using var doc = new RichEditDocumentServer();
			var memoryStream = GenerateStream(transcription);
			doc.LoadDocument(memoryStream, DevExpress.XtraRichEdit.DocumentFormat.Rtf);
			doc.Options.Export.Html.CssPropertiesExportType = CssPropertiesExportType.Inline;

			HtmlDocument html = new HtmlDocument();
			html.LoadHtml(doc.Document.HtmlText);

			return html.DocumentNode.SelectSingleNode("//body").InnerHtml.Trim();
		}

		public string ConvertToRtf(string html)
		{
			using var doc = new RichEditDocumentServer();
			if (string.IsNullOrWhiteSpace(html))
			{
				return "{\\rtf1\\ansi}";
			}

			doc.HtmlText = html;
			return doc.Document.RtfText;
		}

		private MemoryStream GenerateStream(string transcription)
		{
			// Encodes with Encoding.Default, the system default encoding.
			return new MemoryStream(Encoding.Default.GetBytes(transcription));
		}
	}
}
