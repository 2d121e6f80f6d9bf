/*
 * Keeps the JSON and PDF MIME type strings in one place so callers share one spelling.
 */
namespace TalraLio.Module.Tasks
{
    static class MimeTypes
    {
        public static string Json {
            get {
                return "application/json";
            }
        }

        public static string Pdf {
            get {
                return "application/pdf";
            }
        }
    }
}
