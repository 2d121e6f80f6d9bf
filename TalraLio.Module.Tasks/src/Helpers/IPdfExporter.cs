/*
 * Declares converting the document at a file path into PDF bytes.
 */
namespace TalraLio.Module.Tasks.Helpers
{
    internal interface IPdfExporter
    {
        byte[] ConvertToPdf(string documentPath);
    }
}
