/*
 * Converts HTML to RTF with a DevExpress RichEditDocumentServer. A new server is created and
 * disposed for each call, so nothing carries over between conversions.
 */
using System.Diagnostics.CodeAnalysis;
using DevExpress.XtraRichEdit;

namespace Talralio.Client.Module.Healthcare.Helpers
{
    public interface IRtfConverter
    {
        string ConvertToRtf(string html);
    }
    [ExcludeFromCodeCoverage]
    public class RtfConverter : IRtfConverter
    {
        public string ConvertToRtf(string html)
        {
            using (var richEditDocumentServer = new RichEditDocumentServer())
            {
                richEditDocumentServer.HtmlText = html;
                return richEditDocumentServer.Document.RtfText;
            }
        }
    }
}
