/*
 * Pairs an API Task with a file name and has no behaviour of its own.
 */
namespace TalraLio.Module.Tasks.Models
{
    using Client.API.Model;

    internal class DocumentInfo
    {
        public Task Task { get; set; }

        public string FileName { get; set; }
    }
}
