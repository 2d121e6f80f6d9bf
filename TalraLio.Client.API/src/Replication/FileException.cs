using TalraLio.Client.API.Data.Model;
using TalraLio.Core;

namespace TalraLio.Client.API.Replication
{
    /// <summary>
    /// A task file could not be validated, read, uploaded or registered; carries the file so the
    /// upload processors can report which one failed.
    /// </summary>
    public class FileException : ApiException
    {
        public FileException(TaskFile file, ErrorCode errorCode)
            : this(file, errorCode, string.Empty)
        {
        }

        public FileException(TaskFile file, ErrorCode errorCode, string message)
            : base(errorCode, message)
        {
            File = file;
        }

        public TaskFile File { get; }
    }
}
