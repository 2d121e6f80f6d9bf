/*
 * Holds a created email file's path and name.
 */
namespace TalraLio.Client.API.Services.Models
{
    public class EmailFileCreationResult
    {
        public string FilePath { get; set; }

        public string FileName { get; set; }
    }
}
