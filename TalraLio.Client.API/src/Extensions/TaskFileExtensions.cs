using System.IO;
using TalraLio.Api.Files.Client.Models;
using TalraLio.Client.API.Data.Model;

namespace TalraLio.Client.API.Extensions
{
    /// <summary>
    /// The files API's metadata for a cached task file: its id, name and extension (from the
    /// file path), owning task, type and version.
    /// </summary>
    internal static class TaskFileExtensions
    {
        public static FileMetadataModel ToAPIFileMetaData(this TaskFile file)
        {
            return new FileMetadataModel
            {
                FileId = file.Id,
                FileName = string.IsNullOrEmpty(file.FilePath) ? null : Path.GetFileName(file.FilePath),
                Extension = string.IsNullOrEmpty(file.FilePath) ? null : Path.GetExtension(file.FilePath),
                OwnerId = file.TaskId,
                FileType = file.Type,
                Version = file.Version
            };
        }
    }
}
