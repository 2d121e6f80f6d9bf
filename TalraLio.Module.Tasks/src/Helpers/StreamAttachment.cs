/*
 * Wraps a named stream as an attachment with its own Id. The validation code fills FilePath with
 * the cache path after copying, and fills Size only when the stream is too large.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;

namespace TalraLio.Module.Tasks.Helpers
{
    [ExcludeFromCodeCoverage]
    public class StreamAttachment
    {
        public Guid Id { get; } = Guid.NewGuid();

        public StreamAttachment(string fileName, string extension, Stream stream)
        {
            FileName = fileName ?? throw new ArgumentNullException(nameof(fileName));
            Extension = extension ?? throw new ArgumentNullException(nameof(extension));
            Stream = stream ?? throw new ArgumentNullException(nameof(stream));
        }

        /// <summary>
        /// This class does not dispose the stream; that is left to whoever supplied it.
        /// </summary>
        public Stream Stream { get; }

        public string FileName { get; }

        public string Extension { get; }

        public string FilePath { get; set; }

        public long? Size { get; set; }
    }
}
