/*
 * Declares two conversions: transcription text to HTML, and HTML to RTF.
 */
namespace TalraLio.Module.Tasks.Converters
{
    internal interface ITranscriptionDocumentConverter
    {
        string ConvertToHtml(string transcription);

        string ConvertToRtf(string html);
    }
}
